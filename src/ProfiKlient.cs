/*
 * Implements the IProfiKlient operations: stock and price lookup, ordering, order confirmation by
 * GUID, invoice listing, invoice lines, invoice receipt confirmation and article data. Each
 * operation except Test first calls SprawdzAutoryzacjeKontrahenta from ProfiKlientBase and returns
 * as soon as that yields no customer row; the row is then handed to the database service classes.
 * The order operations build CLZamowienie lists, log the request, let the services work on the
 * lists, map them to contracts with AutoMapper and log the response. Failures are caught, written
 * to the reply's Blad where there is a reply, and logged through ZapiszWLoguBlad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using ProfiBiznesWCF.Contracts;
using SelroTro.MotoDB;
using SelroTro.MotoDB.Cls;
using SelroTro.Ogolne;
using System.ServiceModel.Activation;
using System.ServiceModel;

namespace ProfiBiznesWCF
{
    public class ProfiKlient : ProfiKlientBase, IProfiKlient 
    {
        #region StanCena
        /// <summary>
        /// Looks up stock and price for a list of article numbers without placing an order. Passing
        /// "-1" as the pin skips the PIN check, so only fiks and the customer number must match.
        /// Items keep the input order: Lp counts from 1 and WierszPytanie keeps the raw number,
        /// e.g. ["A","B"] gives A with Lp 1 and B with Lp 2.
        /// </summary>
        public StanCenaZamowienieOdpowiedz ZwrocStanCenyPB(string fiks, string nr_kontrahenta_motonet, List<string> lista_nr_motonet)
        {        
            StanCenaZamowienie[] wynik = null;
            StanCenaZamowienieOdpowiedz anwser = new StanCenaZamowienieOdpowiedz();

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, nr_kontrahenta_motonet, "-1", anwser);
                if (dr_kontr == null) return anwser;
                
                // The block status is copied onto every item and, at the end, onto the reply.
                string blokada_kontr = SprawdzBlokadeKontrahentaPH(dr_kontr);

                List<CLZamowienie> lista_zam = new List<CLZamowienie>();
                int idx=1;
                foreach (var nr_towaru in lista_nr_motonet)
                {
                    CLZamowienie z = new CLZamowienie();
                    z.NrMotonet = nr_towaru;
                    z.Blokada = blokada_kontr;
                    z.WierszPytanie = nr_towaru;
                    z.Lp = idx;
                    lista_zam.Add(z);
                    ++idx;
                }

                // kontr_id is parsed with int.Parse, so a non-numeric value throws and ends in the
                // catch below. The request is logged before the lookup, so it is recorded even if
                // the lookup fails.
                ZapiszPytanieWsLog(lista_zam, int.Parse(dr_kontr["kontr_id"].ToString()),"ZwrocStanCenyPB", "", "", "");

                PrzygotujListeStanCeny(lista_zam, dr_kontr);

                wynik = ZapakujStanCena(lista_zam);                

                ZapiszOdpowiedzWsLog(lista_zam);

                anwser.Blokada = blokada_kontr;
                anwser.ListaStanCenaZam = wynik;
                
            }
            catch (Exception ex)
            {
                // Blokada and ListaStanCenaZam are assigned only after every call that can throw,
                // so on failure the reply carries only the exception text.
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("ZwrocStanCenyPB fiks: " + fiks + " nrkl: " + nr_kontrahenta_motonet, ex);
            }

            return anwser;
        }
        
        /// <summary>
        /// Works on the items in place: both services receive the same list and the customer row,
        /// so whatever they set on its CLZamowienie objects is what ZapakujStanCena maps
        /// afterwards. Prices are requested before stock.
        /// </summary>
        private void PrzygotujListeStanCeny(List<CLZamowienie> lista_nr_motonet, DataRow dr_kontr)
        {            
            SVCeny ceny = new SVCeny();
            ceny.ZwrocCenyVatNew(lista_nr_motonet, dr_kontr);

            SVMagazyn magazyn = new SVMagazyn();
            magazyn.ZwrocStanNaMagazynieNew(lista_nr_motonet, dr_kontr); 
        }

        /// <summary>
        /// Uses the static configuration from AutomapBootstrap.InitializeMap: Stan comes from
        /// StanLokalnyPH, StawkaVat from Vat and IloscZamowiona from IloscZamowionaPH, while other
        /// members match by name. The resulting array keeps the list order.
        /// </summary>
        private StanCenaZamowienie[] ZapakujStanCena(List<CLZamowienie> lista_zam)
        {
            return AutoMapper.Mapper.Map<CLZamowienie[], StanCenaZamowienie[]>(lista_zam.ToArray());
        }

        #endregion StanCena

        /// <summary>
        /// Echoes its argument unchanged, with no authorization or logging.
        /// </summary>
        public string Test(string _tekst)
        {
            return _tekst;
        }

        #region ZamowienieTowarow

        /// <summary>
        /// Places an order from entries of the form "number|quantity" or "number|quantity|target".
        /// An entry whose first field is "GUID" supplies the order GUID instead of an item. For
        /// ["GUID|g1","A|2","B|1|X"], guid becomes "g1", A gets Lp 1 and B gets Lp 2 with Docelowo
        /// "X". If several GUID entries appear, the last one wins. An entry without a '|' has no
        /// second field, throws, and is reported by the catch.
        /// </summary>
        public StanCenaZamowienieOdpowiedz ZamowTowaryPB(string fiks, string nr_kontrahenta_motonet, List<string> lista_nr_motonet_ilosc)
        {
            StanCenaZamowienieOdpowiedz anwser = new StanCenaZamowienieOdpowiedz();
            bool szczegol = false;

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, nr_kontrahenta_motonet, "-1", anwser);
                if (dr_kontr == null) return anwser;
                
                int krid = int.Parse(dr_kontr["kontr_id"].ToString());

                SVKontrahent kont = new SVKontrahent();
                // The customer service is called directly rather than through
                // SprawdzBlokadeKontrahentaPH, because the szczegol flag it sets through ref is
                // later passed to ZlozZamowieniePH.
                string blokada_kontr = kont.ZwrocBlokadeKontrahentaPH(dr_kontr, ref szczegol);
                string guid = "";
                List<CLZamowienie> lista_zam = new List<CLZamowienie>();
                int idx = 1;

                for (int i = 0; i < lista_nr_motonet_ilosc.Count; ++i)
                {
                    string[] split = lista_nr_motonet_ilosc[i].Split('|');
                    if (split[0] != "GUID")
                    {
                        CLZamowienie z = new CLZamowienie();
                        z.NrMotonet = split[0];
                        // Docelowo is set only when exactly three fields are present, so an entry
                        // with four fields leaves it unset.
                        z.IloscZamawiana = split[1].ToDecimal();
                        z.Blokada = blokada_kontr;
                        if (split.Length == 3)
                            z.Docelowo = split[2];
                        lista_zam.Add(z);
                        // Lp is set after Add, which still works because the list holds this same
                        // object. Only item entries are counted, so a GUID entry takes no number.
                        z.Lp = idx++;
                        z.WierszPytanie = lista_nr_motonet_ilosc[i];
                    }
                    else
                        guid = split[1];
                }

                // The request is logged with the GUID and the source "PB" before either branch
                // runs, so it stays recorded even if placing the order then fails.
                ZapiszPytanieWsLog(lista_zam, krid, "ZamowTowaryPB", "", guid,"PB");

                // In this branch no order is placed: the reply gets local prices and stock, as in
                // ZwrocStanCenyPB, plus the block status.
                if (blokada_kontr.ContainsAny("Z|D")) //kontrahent ma status zablokowany lub docelowo
                {
                    //ceny i dostępność z lokalnego PH
                    PrzygotujListeStanCeny(lista_zam, dr_kontr);
                    anwser.ListaStanCenaZam = ZapakujStanCena(lista_zam);
                    
                    anwser.Blokada = blokada_kontr;
                    ZapiszOdpowiedzWsLog(lista_zam);                    
                }
                else
                {
                    //zapis zamówienia do lokalnego PH
                    SVSprzedaz sprz = new SVSprzedaz();
                    // Order placement receives the item list, the szczegol flag, the caller's IPv4
                    // address and the GUID. The same list is then mapped into the reply and logged
                    // as the response.
                    sprz.ZlozZamowieniePH(lista_zam, dr_kontr, szczegol, ZwrocAdresIP4(), guid, "", false);
                    anwser.ListaStanCenaZam = ZapakujStanCena(lista_zam);                    
                    ZapiszOdpowiedzWsLog(lista_zam);
                }

            }
            catch (Exception ex)
            {
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("ZamowTowaryPB fiks: " + fiks + " nrkl: " + nr_kontrahenta_motonet, ex);
            }
            return anwser;
        }
      
        #endregion Zamowienie

        #region PotwierdzenieZamowienia
        /// <summary>
        /// Looks up the lines recorded for an earlier order by its GUID and turns each one into a
        /// StanCenaZamowienie. The log stores the GUID as the question and the number of lines as
        /// the answer.
        /// </summary>
        public StanCenaZamowienieOdpowiedz PotwierdzZamowieniePB(string fiks, string nr_kontrahenta_motonet, string zamowienie_guid)
        {
            StanCenaZamowienieOdpowiedz anwser = new StanCenaZamowienieOdpowiedz();

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, nr_kontrahenta_motonet, "-1", anwser);
                if (dr_kontr == null) return anwser;

                SVLog log = new SVLog();
                var potwierdzenie = log.PotwierdzZamowienie(zamowienie_guid);
                List<string> l = new List<string>();
                List<string> r = new List<string>();
                l.Add(zamowienie_guid);
                r.Add(potwierdzenie.Count.ToString());
                ZapiszPytOdpWsLog(l, r, int.Parse(dr_kontr["kontr_id"].ToString()), "PotwierdzZamowieniePB", "", zamowienie_guid);

                List<StanCenaZamowienie> lista = new List<StanCenaZamowienie>();
                if (potwierdzenie.Count > 0)
                {
                    string blokada = "";
                    // The first line decides how every line is read. If it contains '|' and starts
                    // with 'Z' or 'D', that letter becomes blokada and all lines are parsed as
                    // stock-and-price lines; otherwise they are parsed as order lines. E.g. a
                    // first line "D|..." gives blokada "D".
                    if (potwierdzenie[0].IndexOf('|') != -1)
                        if (potwierdzenie[0][0] == 'Z' || potwierdzenie[0][0] == 'D')
                            blokada = potwierdzenie[0][0].ToString();

                    foreach (var s in potwierdzenie)
                        lista.Add(OdczytajOdpowiedzZamowienie(s, blokada));
                }
                // With no lines the reply gets an empty array, not a missing list.
                anwser.ListaStanCenaZam = lista.ToArray();
            }
            catch (Exception ex)
            {
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("PotwierdzZamowieniePB fiks: " + fiks + " nrkl: " + nr_kontrahenta_motonet, ex);
            }
            return anwser;
        }

        /// <summary>
        /// Parses an order line by position: 0 CenaDetaliczna, 1 CenaKontrahent, 2 StawkaVat, 3
        /// IloscZamowiona, 4 IloscZamowionaMP, 5 ignored, 6 IloscSprzedazna. An empty line yields a
        /// default object. A non-empty blokada hands the line to OdczytajOdpowiedzStanCena instead.
        /// Fewer than seven fields throw.
        /// </summary>
        private static StanCenaZamowienie OdczytajOdpowiedzZamowienie(string linia, string blokada)
        {
            StanCenaZamowienie s = new StanCenaZamowienie();
            if (linia != "")
            {
                if (blokada != "")
                {
                    return OdczytajOdpowiedzStanCena(linia);
                }
                string[] split = linia.Split('|');
                int i = 0;
                s.CenaDetaliczna    = split[i].ToDecimal();++i;
                s.CenaKontrahent    = split[i].ToDecimal(); ++i;
                s.StawkaVat         = split[i].ToDecimal(); ++i;
                s.IloscZamowiona    = split[i].ToDecimal(); ++i;
                s.IloscZamowionaMP  = split[i].ToDecimal(); ++i; 
                // Field 5 is skipped, so IloscSprzedazna is read from field 6.
                ++i;
                s.IloscSprzedazna   = split[i].ToDecimal(); ++i;
                
                s.NrMotonetZast     = "";
                s.PrefiksZast       = "";
                s.IndeksZast        = "";
                s.NazwaZast         = "";

                // After field 6, i is 7, so any eighth field starts the substitute block, which
                // must then supply fields 7 to 10. With exactly seven fields the substitute
                // members stay empty.
                if (split.Length > i)
                {
                    //znajduje się dodatkowo dane zastępczego
                    s.NrMotonetZast     = split[i]; ++i;
                    s.PrefiksZast       = split[i]; ++i;
                    s.IndeksZast        = split[i]; ++i;
                    s.NazwaZast         = split[i];
                }
            }
            return s;
        }

        /// <summary>
        /// Parses a stock-and-price line: 0 Stan, 1 CenaDetaliczna, 2 CenaKontrahent, 3 StawkaVat.
        /// A line longer than four fields must carry all four substitute fields at positions 4 to
        /// 7. An empty line gives a default object, and fewer than four fields throw.
        /// </summary>
        private static StanCenaZamowienie OdczytajOdpowiedzStanCena(string linia)
        {
            StanCenaZamowienie s = new StanCenaZamowienie();
            if (linia != "")
            {
                string[] split = linia.Split('|');
                int i = 0;
                s.Stan              = split[i].ToDecimal(); ++i;
                s.CenaDetaliczna    = split[i].ToDecimal(); ++i;
                s.CenaKontrahent    = split[i].ToDecimal(); ++i;
                s.StawkaVat         = split[i].ToDecimal(); ++i;
                
                s.NrMotonetZast     = "";
                s.PrefiksZast       = "";
                s.IndeksZast        = "";
                s.NazwaZast         = "";

                if (split.Length > i)
                {
                    //znajduje się dodatkowo dane zastępczego
                    s.NrMotonetZast     = split[i]; ++i;
                    s.PrefiksZast       = split[i]; ++i;
                    s.IndeksZast        = split[i]; ++i;
                    s.NazwaZast         = split[i];
                }
            }
            return s;
        }
        #endregion PotwierdzenieZamowienia

        #region NiepobraneFaktury        
        /// <summary>
        /// Lists invoices from the document service for an authorized customer, one
        /// NiepobranaFaktura per returned row. The client's PIN goes through PinDoWeryfikacji
        /// before the check, and the caller's IPv4 address is passed along with the request.
        /// </summary>
        public NiepobraneFakturyOdpowiedz ZwrocNiepobraneFakturyPB(string fiks, string motonet, string pin)
        {
            NiepobraneFakturyOdpowiedz anwser = new NiepobraneFakturyOdpowiedz();

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, motonet, PinDoWeryfikacji(pin), anwser);
                if (dr_kontr == null) return anwser;

                SVDokument dokument = new SVDokument();
                var nowe = dokument.ZwrocNoweFaktury(dr_kontr, ZwrocAdresIP4());

                List<NiepobranaFaktura> lista = new List<NiepobranaFaktura>();
                foreach (DataRow dr in nowe.Rows)
                {
                    NiepobranaFaktura f = new NiepobranaFaktura();
                    f.DokumentID        = dr["doksp_id"].ToInt();
                    f.Numer             = dr["numer"].ToString();
                    f.DataWystawienia   = dr["data_wystawienia"].ToDateTime();
                    f.TerminPlatnosci   = dr["termin_platnosci"].ToDateTime();
                    f.WartoscNetto      = dr["netto"].ToDecimal();
                    f.StatusPobrania    = dr["status_pob"].ToString();
                    lista.Add(f);
                }
                anwser.Faktury = lista.ToArray();
            }
            catch (Exception ex)
            {
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("ZwrocNiepobraneFakturyPB fiks: " + fiks + " nrkl: " + motonet, ex);
            }

            return anwser;
        }

        #endregion NiepobraneFaktury

        #region PozycjeFaktury
        /// <summary>
        /// Returns the lines of the invoice chosen by dokument_id for the authorized customer, with
        /// the PIN checked as in ZwrocNiepobraneFakturyPB.
        /// </summary>
        public PozycjeFakturyOdpowiedz ZwrocPozycjeFakturyPB(string fiks, string motonet, string pin, int dokument_id)
        {
            PozycjeFakturyOdpowiedz anwser = new PozycjeFakturyOdpowiedz();

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, motonet, PinDoWeryfikacji(pin), anwser);
                if (dr_kontr == null) return anwser;

                SVDokument dokument = new SVDokument();
                var pozycje = dokument.ZwrocPozycjeFakturyDostawcy(dr_kontr, dokument_id);

                List<PozycjaFaktury> lista = new List<PozycjaFaktury>();
                foreach (DataRow dr in pozycje.Rows)
                {
                    PozycjaFaktury p = new PozycjaFaktury();
                    p.PozId             = dr["poz_id"].ToInt();
                    p.RegId             = dr["reg_id"].ToInt();
                    p.Prefiks           = dr["prefiks"].ToString();
                    p.Indeks            = dr["indeks"].ToString();
                    p.Nazwa             = dr["nazwa"].ToString();
                    // The stored marking is reduced to two values: "Z" when it contains the letter
                    // z in either case, otherwise "P". E.g. "Z1" and "abz" give "Z", and "A1"
                    // gives "P".
                    p.OznaczenieVat     = dr["oznaczenie"].ToString().ToLower().IndexOf("z") != -1 ? "Z" : "P";
                    p.ProcentVat        = dr["procent_vat"].ToDecimal();
                    p.Ilosc             = dr["ilosc"].ToDecimal();
                    p.Cena              = dr["cena"].ToDecimal();
                    lista.Add(p);
                }
                anwser.Pozycje = lista.ToArray();
            }
            catch (Exception ex)
            {
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("ZwrocPozycjeFakturyPB fiks: " + fiks + " nrkl: " + motonet, ex);
            }

            return anwser;
        }
        #endregion PozycjeFaktury


        #region PotwierdzenieOdbiorFaktury
        /// <summary>
        /// Confirms receipt of the invoice with the given number. Null is passed for the reply, so
        /// an authorization failure just returns with nothing reported. Because the operation
        /// returns nothing, exceptions are only logged.
        /// </summary>
        public void PotwierdzenieOdbioruFakturyPB(string fiks, string motonet, string pin, string numer)
        {
            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, motonet, PinDoWeryfikacji(pin), null);
                if (dr_kontr == null) return;

                SVDokument dokument = new SVDokument();
                dokument.PotwierdzenieOdbioruDokumentu(dr_kontr, numer, ZwrocAdresIP4(), "W");
            }
            catch (Exception ex)
            {
                ZapiszWLoguBlad("PotwierdzenieOdbioruFakturyPB fiks: " + fiks + " nrkl: " + motonet, ex);
            }
        }
        #endregion PotwierdzenieOdbiorFaktury

        #region DaneArtykulu
        /// <summary>
        /// Fetches one article's data by sending a one-element request to the article service and
        /// reading the first answer line.
        /// </summary>
        public ArtykulDane ZwrocDaneArtykuluPB(string fiks, string motonet, string pin, string numerMotonet)
        {
            ArtykulDane anwser = new ArtykulDane();

            try
            {
                DataRow dr_kontr = SprawdzAutoryzacjeKontrahenta(fiks, motonet, PinDoWeryfikacji(pin), anwser);
                if (dr_kontr == null) return anwser;

                SVArtykul artykul = new SVArtykul();
                string[] wynik = artykul.ZwrocDaneArtykulu(new string[] { numerMotonet });
                string[] split = wynik[0].Split('|');
                
                // "-2" in the first field marks an unknown article, and only BrakArtykulu is set.
                // Otherwise the line must have at least eleven fields in the order read below; a
                // shorter line throws and is reported by the catch.
                if (split[0] == "-2")
                    anwser.BrakArtykulu = true;
                else
                {
                    anwser.Prefiks              = split[0];
                    anwser.Indeks               = split[1];
                    anwser.Nazwa                = split[2];
                    anwser.CenaDetaliczna       = split[3].ToDecimal();
                    anwser.NumerOryginalu       = split[4];
                    anwser.NumerDostawcy        = split[5];
                    anwser.NumerJednostkiMiaryMP= split[6].ToInt();
                    anwser.NumerStawkiVatMP     = split[7].ToInt();
                    anwser.ArtId                = split[8].ToInt();
                    anwser.RegeneracjaId        = split[9].ToInt();
                    anwser.Rodzaj               = split[10];
                }
                
            }
            catch (Exception ex)
            {
                anwser.Blad = ex.Message + " " + ex.StackTrace;
                ZapiszWLoguBlad("ZwrocDaneArtykuluPB fiks: " + fiks + " nrkl: " + motonet, ex);
            }

            return anwser;
        }


        #endregion DaneArtykulu

        /// <summary>
        /// The null that "-1" turns into is not "-1", so SprawdzAutoryzacjeKontrahenta still runs
        /// the comparison. The stored pin's ToString text never equals null, so that comparison
        /// fails.
        /// </summary>
        private static string PinDoWeryfikacji(string pin)
        {
            // "-1" oznacza wewnętrznie brak weryfikacji PIN; PIN od klienta zawsze jest sprawdzany
            return pin == "-1" ? null : pin;
        }
    }
}
