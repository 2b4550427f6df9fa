// Stand-in for the maker's database layer (see README.md): contractors.
using System.Data;

namespace SelroTro.MotoDB
{
    public class SVKontrahent
    {
        public DataTable ZaladujKontrahentaAktywny(string fiks, string motonet)
        {
            lock (Baza.Zamek)
                return Baza.Kopia("kontrahent", r => r["fiks"].ToString() == fiks && r["motonet"].ToString() == motonet && r["aktywny"].ToString() == "1");
        }

        public string ZwrocBlokadeKontrahentaPH(DataRow dr_kontr, ref bool szczegol)
        {
            szczegol = dr_kontr["szczegol"].ToString() == "1";
            return dr_kontr["blokada"].ToString();
        }
    }
}
