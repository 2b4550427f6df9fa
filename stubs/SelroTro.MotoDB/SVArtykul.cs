// Stand-in for the maker's database layer (see README.md): an article's data as one line.
using System.Data;
using System.Linq;

namespace SelroTro.MotoDB
{
    public class SVArtykul
    {
        static readonly string[] Pola = { "prefiks", "indeks", "nazwa", "cena_detal", "nr_oryginalu", "nr_dostawcy", "nr_jm_mp", "nr_vat_mp", "art_id", "reg_id", "rodzaj" };

        public string[] ZwrocDaneArtykulu(string[] lista_nr_motonet)
        {
            lock (Baza.Zamek)
                return lista_nr_motonet.Select(nr =>
                {
                    DataRow art = Baza.Artykul(nr);
                    return art == null ? "-2" : string.Join("|", Pola.Select(p => art[p].ToString()));
                }).ToArray();
        }
    }
}
