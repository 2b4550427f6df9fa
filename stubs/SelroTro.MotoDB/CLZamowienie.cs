// Stand-in for the maker's database layer (see README.md): one line of a stock, price or order call.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelroTro.Ogolne;

namespace SelroTro.MotoDB.Cls
{
    public class CLZamowienie
    {
        public string NrMotonet { get; set; }
        public string Blokada { get; set; }
        public string WierszPytanie { get; set; }
        public string WierszOdpowiedz { get; set; }
        public int Lp { get; set; }
        public decimal IloscZamawiana { get; set; }
        public string Docelowo { get; set; }

        public decimal StanLokalnyPH { get; set; }
        public decimal CenaDetaliczna { get; set; }
        public decimal CenaKontrahent { get; set; }
        public decimal Vat { get; set; }
        public decimal IloscZamowionaPH { get; set; }
        public decimal IloscZamowionaMP { get; set; }
        public decimal IloscSprzedazna { get; set; }

        public string NrMotonetZast { get; set; } = "";
        public string PrefiksZast { get; set; } = "";
        public string IndeksZast { get; set; } = "";
        public string NazwaZast { get; set; } = "";

        internal DataRow WierszLogu;

        public static void ZwrocListeZamowieniePH(List<CLZamowienie> lista_zam)
        {
            foreach (var z in lista_zam)
            {
                decimal[] pola = z.Blokada.ContainsAny("Z|D")
                    ? new[] { z.StanLokalnyPH, z.CenaDetaliczna, z.CenaKontrahent, z.Vat }
                    : new[] { z.CenaDetaliczna, z.CenaKontrahent, z.Vat, z.IloscZamowionaPH, z.IloscZamowionaMP, z.IloscZamawiana, z.IloscSprzedazna };
                z.WierszOdpowiedz = string.Join("|", pola.Select(Baza.Liczba));
                if (z.NrMotonetZast != "")
                    z.WierszOdpowiedz += "|" + string.Join("|", z.NrMotonetZast, z.PrefiksZast, z.IndeksZast, z.NazwaZast);
            }
        }
    }
}
