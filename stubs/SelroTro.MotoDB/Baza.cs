// Stand-in for the maker's database layer (see README.md): its data, read once from the data file
// and kept in memory for the life of the process; Zamek keeps concurrent calls apart.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SelroTro.MotoDB
{
    internal static class Baza
    {
        internal static readonly object Zamek = new object();

        static readonly string[] Schemat =
        {
            "kontrahent:kontr_id,fiks,motonet,pin,aktywny,blokada,szczegol,rabat",
            "artykul:art_id,nr_motonet,prefiks,indeks,nazwa,cena_detal,vat,nr_oryginalu,nr_dostawcy,nr_jm_mp,nr_vat_mp,reg_id,rodzaj,nr_zast,stan_ph,stan_mp",
            "faktura:doksp_id,kontr_id,numer,data_wystawienia,termin_platnosci,netto,status_pob",
            "faktura_poz:poz_id,doksp_id,reg_id,prefiks,indeks,nazwa,oznaczenie,procent_vat,ilosc,cena",
            "ws_log:metoda,kontr_id,ip,guid,nr_przekierowanego,nazwa_serwera,zrodlo,pytanie,odpowiedz",
            "blad_log:funkcja,opis,wyjatek",
            "zamowienie:guid,lp,nr_motonet,odpowiedz"
        };

        static DataSet dane;

        internal static DataTable Tabela(string nazwa)
        {
            if (dane == null)
            {
                DataSet ds = new DataSet("MotoDB");
                foreach (var opis in Schemat)
                {
                    string[] split = opis.Split(':');
                    DataTable t = ds.Tables.Add(split[0]);
                    foreach (var kolumna in split[1].Split(','))
                        t.Columns.Add(kolumna);
                }
                string plik = ConfigurationManager.AppSettings.Get("plik_danych") ?? "MotoDB.xml";
                ds.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plik), XmlReadMode.IgnoreSchema);
                dane = ds;
            }
            return dane.Tables[nazwa];
        }

        internal static IEnumerable<DataRow> Wiersze(string tabela)
        {
            return Tabela(tabela).Rows.Cast<DataRow>();
        }

        internal static DataTable Kopia(string tabela, Func<DataRow, bool> warunek)
        {
            DataTable wynik = Tabela(tabela).Clone();
            foreach (var r in Wiersze(tabela).Where(warunek))
                wynik.ImportRow(r);
            return wynik;
        }

        internal static DataRow Artykul(string nr_motonet)
        {
            return Wiersze("artykul").FirstOrDefault(r => r["nr_motonet"].ToString() == nr_motonet);
        }

        internal static string Liczba(decimal wartosc)
        {
            return wartosc.ToString(CultureInfo.InvariantCulture);
        }
    }
}
