// Stand-in for the maker's database layer (see README.md): placing an order, PH stock first, then MP.
using System;
using System.Collections.Generic;
using System.Data;
using SelroTro.MotoDB.Cls;
using SelroTro.Ogolne;

namespace SelroTro.MotoDB
{
    public class SVSprzedaz
    {
        public void ZlozZamowieniePH(List<CLZamowienie> lista_zam, DataRow dr_kontr, bool szczegol, string ip, string guid, string nr_przekierowanego, bool przekierowane)
        {
            lock (Baza.Zamek)
            {
                new SVCeny().ZwrocCenyVatNew(lista_zam, dr_kontr);
                foreach (var z in lista_zam)
                {
                    DataRow art = Baza.Artykul(z.NrMotonet);
                    if (art != null)
                    {
                        decimal stan_ph = art["stan_ph"].ToDecimal();
                        decimal stan_mp = art["stan_mp"].ToDecimal();
                        z.IloscZamowionaPH = Math.Min(z.IloscZamawiana, stan_ph);
                        z.IloscZamowionaMP = Math.Min(z.IloscZamawiana - z.IloscZamowionaPH, stan_mp);
                        z.IloscSprzedazna = z.IloscZamowionaPH + z.IloscZamowionaMP;
                        art["stan_ph"] = Baza.Liczba(stan_ph - z.IloscZamowionaPH);
                        art["stan_mp"] = Baza.Liczba(stan_mp - z.IloscZamowionaMP);
                    }
                }
                CLZamowienie.ZwrocListeZamowieniePH(lista_zam);
                foreach (var z in lista_zam)
                    Baza.Tabela("zamowienie").Rows.Add(guid, z.Lp, z.NrMotonet, z.WierszOdpowiedz);
            }
        }
    }
}
