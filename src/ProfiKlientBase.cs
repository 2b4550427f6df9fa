/*
 * Shared helpers behind the ProfiKlient operations: customer authorization, customer block status,
 * request, response and error logging, and resolving the caller's IPv4 address. The attributes set
 * the WCF service namespace and attach AutomapServiceBehavior, so the AutoMapper map is built when
 * the host opens. They also require ASP.NET compatibility mode, which lets ZwrocAdresIP4 read
 * HttpContext.Current. Every helper creates its own service object per call, and the class keeps
 * no fields.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using ProfiBiznesWCF.Contracts;
using SelroTro.MotoDB;
using SelroTro.MotoDB.Cls;
using System.Net;
using System.Net.Sockets;
using System.Configuration;
using System.ServiceModel.Activation;
using System.ServiceModel;

namespace ProfiBiznesWCF
{
    [ServiceBehavior(Namespace = "http://service.example/")]
    [AutomapServiceBehavior]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class ProfiKlientBase
    {
        #region Metody pomocnicze - SVKontrahent
        /// <summary>
        /// Returns the block status but discards the szczegol flag; a caller that needs the flag
        /// calls ZwrocBlokadeKontrahentaPH itself.
        /// </summary>
        protected string SprawdzBlokadeKontrahentaPH(DataRow dr)
        {
            SVKontrahent k = new SVKontrahent();
            bool szczegol = false;
            return k.ZwrocBlokadeKontrahentaPH(dr, ref szczegol);
        }
        #endregion Metody pomocnicze

        #region Metody pomocnicze - SAP NET - Log
        /// <summary>
        /// Logs a request given as order items, tagged with the caller's IPv4 address, the method
        /// name, an optional forwarded number, the GUID and the source.
        /// </summary>
        protected void ZapiszPytanieWsLog(List<CLZamowienie> lista_zam, int kontr_id, string metoda, string nr_przekierowanego, string guid, string zrodlo)
        {
            SVLog log = new SVLog();
            string ip = ZwrocAdresIP4();

            log.ZapiszPytanieWsLog(lista_zam, "", "", metoda, kontr_id, ip, nr_przekierowanego, guid, "",zrodlo);
        }

        /// <summary>
        /// Logs a request given as plain question and answer text, with no item list and no source.
        /// </summary>
        protected void ZapiszPytanieWsLog(string pytanie, string odpowiedz, int kontr_id, string metoda, string nr_przekierowanego, string guid)
        {
            SVLog log = new SVLog();
            string ip = ZwrocAdresIP4();
            log.ZapiszPytanieWsLog(null, pytanie, odpowiedz, metoda, kontr_id, ip, nr_przekierowanego, guid,"");
        }

        /// <summary>
        /// Callers invoke this after mapping the reply. The list goes through
        /// CLZamowienie.ZwrocListeZamowieniePH before it is written as the response.
        /// </summary>
        protected void ZapiszOdpowiedzWsLog(List<CLZamowienie> lista_zam)
        {
            SVLog log = new SVLog();
            CLZamowienie.ZwrocListeZamowieniePH(lista_zam);
            log.ZapiszOdpowiedzWsLog(lista_zam);
        }

        protected void ZapiszPytOdpWsLog(List<string> pytanie, List<string> odpowiedz, int kontr_id, string metoda, string nr_przekierowanego, string guid)
        {
            SVLog log = new SVLog();
            string ip = ZwrocAdresIP4();
            log.ZapiszPytOdpWsLog(pytanie, odpowiedz, metoda, kontr_id, ip, nr_przekierowanego, guid, "");
        }
        /// <summary>
        /// Unlike the overload above, this one takes the IP and source from the caller. An empty ip
        /// falls back to ZwrocAdresIP4. The server name comes from the nazwa_serwera app setting,
        /// or "nieznany" when that setting is missing.
        /// </summary>
        protected void ZapiszPytOdpWsLog(List<string> pytanie, List<string> odpowiedz, int kontr_id, string metoda, string nr_przekierowanego, string guid, string ip, string zrodlo)
        {
            SVLog log = new SVLog();
            if (ip == "") ip = ZwrocAdresIP4();
            string nazwa_serwera = ConfigurationManager.AppSettings.Get("nazwa_serwera");
            if (nazwa_serwera == null) nazwa_serwera = "nieznany";

            log.ZapiszPytOdpWsLog(pytanie, odpowiedz, metoda, kontr_id, ip, nr_przekierowanego, guid, nazwa_serwera, zrodlo);
        }

        protected void ZapiszWLoguBlad(string funkcja, Exception ex)
        {
            SVLog log = new SVLog();
            log.ZapiszBlad(funkcja, "", ex);
        }

        protected void ZapiszWLoguBlad(string funkcja, string opis, Exception ex)
        {
            SVLog log = new SVLog();
            log.ZapiszBlad(funkcja, opis, ex);
        }

        /// <summary>
        /// Resolves an IPv4 address for logging. Inside a request, UserHostAddress is resolved
        /// through DNS and the first IPv4 result is taken; if there is none, the raw
        /// UserHostAddress is kept, so an IPv6 client keeps its IPv6 text. Outside a request, the
        /// first IPv4 address of this machine is used, or an empty string if it has none.
        /// </summary>
        protected string ZwrocAdresIP4()
        {
            string ip = string.Empty;

            if (HttpContext.Current != null)
            {
                foreach (IPAddress i in Dns.GetHostAddresses(HttpContext.Current.Request.UserHostAddress))
                {
                    if (i.AddressFamily == AddressFamily.InterNetwork)
                    {
                        ip = i.ToString();
                        break;
                    }
                }
                if (ip == string.Empty)
                    ip = HttpContext.Current.Request.UserHostAddress;
            }

            if (ip != string.Empty)
                return ip;

            foreach (IPAddress i in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (i.AddressFamily == AddressFamily.InterNetwork)
                {
                    ip = i.ToString();
                    break;
                }
            }

            return ip;
        }
        #endregion Metody pomocnicze - Log

        #region Metody pomocnicze - autoryzacja        
        /// <summary>
        /// Loads the customer through ZaladujKontrahentaAktywny and returns its first row, or null
        /// on failure. A pin of "-1" skips the PIN comparison, so only the row's existence matters.
        /// Any other value, null included, must equal the stored pin text. On failure, a non-null
        /// wynik gets an error message and Autoryzacja false; a null wynik makes the failure
        /// silent.
        /// </summary>
        internal DataRow SprawdzAutoryzacjeKontrahenta(string fiks, string motonet, string pin, BladAutoryzacja wynik)
        {            
            SVKontrahent k = new SVKontrahent();
            var dtKontrahent = k.ZaladujKontrahentaAktywny(fiks, motonet);            
            bool autoryzacjaKontr = true;
            if (pin != "-1")
                autoryzacjaKontr = (dtKontrahent.Rows.Count > 0 && dtKontrahent.Rows[0]["pin"].ToString() == pin);

            if (dtKontrahent.Rows.Count == 0 || autoryzacjaKontr == false)
            {
                if (wynik != null)
                {
                    wynik.Blad = "Błąd autoryzacji użytkownika. Fiks: " + fiks + " Nr kontrahenta: " + motonet;
                    wynik.Autoryzacja = false;
                }
                return null;
            }
            return dtKontrahent.Rows[0];
        }
        #endregion Metody pomocnicze - autoryzacja
    }
}
