/*
 * Runs the invoice and article calls of ProfiKlient against the in-memory data, which is read once
 * and stays for the whole test run, so a confirmation made by one test is seen by every later one.
 * Each test therefore works on its own invoice. Only the receipt test confirms FV/2026/11/001, and
 * no test confirms FV/2026/11/002 with a valid PIN, because two tests expect it to stay
 * unreceived.
 */
using System.Linq;
using Xunit;

namespace ProfiBiznesWCF.Tests
{
    /// <summary>Invoice and article jobs, called with the contractor's PIN.</summary>
    public class FakturyTests : UslugaTest
    {
        /// <summary>
        /// Gives the numbers of the contractor's invoices that are not yet received, which is how
        /// the tests see what a confirmation changed.
        /// </summary>
        string[] Niepobrane(string fiks, string motonet, string pin)
        {
            return usluga.ZwrocNiepobraneFakturyPB(fiks, motonet, pin).Faktury.Select(f => f.Numer).ToArray();
        }

        [Fact]
        public void ZwrocNiepobraneFakturyPB_ZwracaFakturyKontrahenta()
        {
            var odp = usluga.ZwrocNiepobraneFakturyPB("F100", "5001", "1234");

            Assert.Equal("", odp.Blad);
            var f = odp.Faktury.Single(x => x.DokumentID == 102);
            Assert.Equal("FV/2026/11/002", f.Numer);
            Assert.Equal(58.50m, f.WartoscNetto);
            Assert.Equal(new System.DateTime(2026, 12, 4), f.TerminPlatnosci);
            Assert.DoesNotContain(odp.Faktury, x => x.DokumentID == 103);
        }

        [Fact]
        public void ZwrocPozycjeFakturyPB_ZwracaPozycjeZOznaczeniemVat()
        {
            var odp = usluga.ZwrocPozycjeFakturyPB("F100", "5001", "1234", 101);

            Assert.Equal(new[] { "P", "Z" }, odp.Pozycje.Select(p => p.OznaczenieVat));
            Assert.Equal(108.00m, odp.Pozycje[0].Cena);
            Assert.Equal(2m, odp.Pozycje[0].Ilosc);
        }

        [Fact]
        public void PotwierdzenieOdbioruFakturyPB_UsuwaZNiepobranych()
        {
            usluga.PotwierdzenieOdbioruFakturyPB("F100", "5001", "1234", "FV/2026/11/001");

            Assert.DoesNotContain("FV/2026/11/001", Niepobrane("F100", "5001", "1234"));
        }

        [Fact]
        public void ZwrocDaneArtykuluPB_ZwracaDaneLubBrak()
        {
            // 100004 is the article whose price becomes 29.25 for F100 in the order tests, since
            // 32.50 × 90 / 100 = 29.25.
            var odp = usluga.ZwrocDaneArtykuluPB("F100", "5001", "1234", "100004");

            Assert.False(odp.BrakArtykulu);
            Assert.Equal("W712/75", odp.Indeks);
            Assert.Equal(32.50m, odp.CenaDetaliczna);
            Assert.Equal(14, odp.ArtId);
            Assert.Equal(7, odp.RegeneracjaId);
            Assert.Equal("R", odp.Rodzaj);
            // The data layer answers a number it cannot find with "-2", and this assertion expects
            // that to come back as BrakArtykulu.
            Assert.True(usluga.ZwrocDaneArtykuluPB("F100", "5001", "1234", "999999").BrakArtykulu);
        }

        [Fact]
        public void FakturaInnegoKontrahenta_NieJestDostepna()
        {
            // F100's list never holds invoice 103. Positions are only returned when the invoice's
            // kontr_id matches the caller's, and the receipt update also filters on kontr_id, so
            // the confirmation below must leave FV/2026/11/003 unreceived for F200.
            Assert.Empty(usluga.ZwrocPozycjeFakturyPB("F100", "5001", "1234", 103).Pozycje);

            usluga.PotwierdzenieOdbioruFakturyPB("F100", "5001", "1234", "FV/2026/11/003");

            Assert.Contains("FV/2026/11/003", Niepobrane("F200", "5002", "2345"));
        }

        [Fact]
        public void ZlyPin_OdmawiaINicNieZmienia()
        {
            var odp = usluga.ZwrocDaneArtykuluPB("F100", "5001", "0000", "100001");
            // A wrong PIN must stop the call before any change, so FV/2026/11/002 still has to be
            // unreceived in the last assertion.
            usluga.PotwierdzenieOdbioruFakturyPB("F100", "5001", "-1", "FV/2026/11/002");

            Assert.False(odp.Autoryzacja);
            Assert.StartsWith("Błąd autoryzacji użytkownika.", odp.Blad);
            Assert.False(usluga.ZwrocNiepobraneFakturyPB("F100", "5001", "0000").Autoryzacja);
            Assert.Contains("FV/2026/11/002", Niepobrane("F100", "5001", "1234"));
        }
    }
}
