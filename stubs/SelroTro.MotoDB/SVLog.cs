// Stand-in for the maker's database layer (see README.md): the WS log, the error log and order confirmation.
using System;
using System.Collections.Generic;
using System.Linq;
using SelroTro.MotoDB.Cls;
using SelroTro.Ogolne;

namespace SelroTro.MotoDB
{
    public class SVLog
    {
        public void ZapiszPytanieWsLog(List<CLZamowienie> lista_zam, string pytanie, string odpowiedz, string metoda, int kontr_id, string ip, string nr_przekierowanego, string guid, string nazwa_serwera, string zrodlo = "")
        {
            lock (Baza.Zamek)
            {
                if (lista_zam == null)
                    Baza.Tabela("ws_log").Rows.Add(metoda, kontr_id, ip, guid, nr_przekierowanego, nazwa_serwera, zrodlo, pytanie, odpowiedz);
                else
                    foreach (var z in lista_zam)
                        z.WierszLogu = Baza.Tabela("ws_log").Rows.Add(metoda, kontr_id, ip, guid, nr_przekierowanego, nazwa_serwera, zrodlo, z.WierszPytanie, "");
            }
        }

        public void ZapiszOdpowiedzWsLog(List<CLZamowienie> lista_zam)
        {
            lock (Baza.Zamek)
                foreach (var z in lista_zam.Where(z => z.WierszLogu != null))
                    z.WierszLogu["odpowiedz"] = z.WierszOdpowiedz;
        }

        public void ZapiszPytOdpWsLog(List<string> pytanie, List<string> odpowiedz, string metoda, int kontr_id, string ip, string nr_przekierowanego, string guid, string nazwa_serwera, string zrodlo = "")
        {
            for (int i = 0; i < pytanie.Count; ++i)
                ZapiszPytanieWsLog(null, pytanie[i], odpowiedz[i], metoda, kontr_id, ip, nr_przekierowanego, guid, nazwa_serwera, zrodlo);
        }

        public void ZapiszBlad(string funkcja, string opis, Exception ex)
        {
            lock (Baza.Zamek)
                Baza.Tabela("blad_log").Rows.Add(funkcja, opis, ex.ToString());
            Console.Error.WriteLine(funkcja + " " + opis + ": " + ex.Message);
        }

        public List<string> PotwierdzZamowienie(string guid)
        {
            lock (Baza.Zamek)
                return Baza.Wiersze("zamowienie").Where(r => r["guid"].ToString() == guid)
                    .OrderBy(r => r["lp"].ToInt()).Select(r => r["odpowiedz"].ToString()).ToList();
        }
    }
}
