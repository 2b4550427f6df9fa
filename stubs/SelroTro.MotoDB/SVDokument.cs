// Stand-in for the maker's database layer (see README.md): the contractor's invoices and their receipt.
using System.Data;
using System.Linq;

namespace SelroTro.MotoDB
{
    public class SVDokument
    {
        public DataTable ZwrocNoweFaktury(DataRow dr_kontr, string ip)
        {
            lock (Baza.Zamek)
                return Baza.Kopia("faktura", r => Kontrahenta(r, dr_kontr) && r["status_pob"].ToString() != "W");
        }

        public DataTable ZwrocPozycjeFakturyDostawcy(DataRow dr_kontr, int dokument_id)
        {
            string id = dokument_id.ToString();
            lock (Baza.Zamek)
            {
                bool kontrahenta = Baza.Wiersze("faktura").Any(r => Kontrahenta(r, dr_kontr) && r["doksp_id"].ToString() == id);
                return Baza.Kopia("faktura_poz", r => kontrahenta && r["doksp_id"].ToString() == id);
            }
        }

        public void PotwierdzenieOdbioruDokumentu(DataRow dr_kontr, string numer, string ip, string status)
        {
            lock (Baza.Zamek)
                foreach (var r in Baza.Wiersze("faktura").Where(r => Kontrahenta(r, dr_kontr) && r["numer"].ToString() == numer))
                    r["status_pob"] = status;
        }

        static bool Kontrahenta(DataRow faktura, DataRow dr_kontr)
        {
            return faktura["kontr_id"].ToString() == dr_kontr["kontr_id"].ToString();
        }
    }
}
