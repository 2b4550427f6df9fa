// Stand-in for the maker's database layer (see README.md): prices, VAT and substitutes.
using System;
using System.Collections.Generic;
using System.Data;
using SelroTro.MotoDB.Cls;
using SelroTro.Ogolne;

namespace SelroTro.MotoDB
{
    public class SVCeny
    {
        public void ZwrocCenyVatNew(List<CLZamowienie> lista_zam, DataRow dr_kontr)
        {
            lock (Baza.Zamek)
                foreach (var z in lista_zam)
                {
                    DataRow art = Baza.Artykul(z.NrMotonet);
                    if (art == null) continue;
                    z.CenaDetaliczna = art["cena_detal"].ToDecimal();
                    z.CenaKontrahent = Math.Round(z.CenaDetaliczna * (100 - dr_kontr["rabat"].ToDecimal()) / 100, 2, MidpointRounding.AwayFromZero);
                    z.Vat = art["vat"].ToDecimal();

                    DataRow zast = Baza.Artykul(art["nr_zast"].ToString());
                    if (zast == null) continue;
                    z.NrMotonetZast = zast["nr_motonet"].ToString();
                    z.PrefiksZast = zast["prefiks"].ToString();
                    z.IndeksZast = zast["indeks"].ToString();
                    z.NazwaZast = zast["nazwa"].ToString();
                }
        }
    }
}
