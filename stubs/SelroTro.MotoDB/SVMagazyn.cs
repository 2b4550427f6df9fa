// Stand-in for the maker's database layer (see README.md): stock.
using System.Collections.Generic;
using System.Data;
using SelroTro.MotoDB.Cls;
using SelroTro.Ogolne;

namespace SelroTro.MotoDB
{
    public class SVMagazyn
    {
        public void ZwrocStanNaMagazynieNew(List<CLZamowienie> lista_zam, DataRow dr_kontr)
        {
            lock (Baza.Zamek)
                foreach (var z in lista_zam)
                {
                    DataRow art = Baza.Artykul(z.NrMotonet);
                    if (art != null)
                        z.StanLokalnyPH = art["stan_ph"].ToDecimal();
                }
        }
    }
}
