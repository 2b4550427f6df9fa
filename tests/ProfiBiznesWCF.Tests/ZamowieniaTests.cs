/*
 * Runs the stock, price and order calls of ProfiKlient on the in-memory data. Placing an order
 * lowers stock for the rest of the run and stores its answer lines under the GUID sent in the
 * "GUID|..." line, and PotwierdzZamowieniePB reads those lines back. Because the data is shared,
 * each ordering test uses its own article or contractor and its own GUID. The last test fakes an
 * HTTP request to check the client address.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

namespace ProfiBiznesWCF.Tests
{
    /// <summary>Stock, price, order and order-confirmation jobs on the stand-in's seed data.</summary>
    public class ZamowieniaTests : UslugaTest
    {
        [Fact]
        public void ZwrocStanCenyPB_ZwracaStanCenyIZamiennik()
        {
            var odp = usluga.ZwrocStanCenyPB("F100", "5001", new List<string> { "100002", "999999" });

            Assert.Equal("", odp.Blad);
            Assert.Equal("", odp.Blokada);
            var s = odp.ListaStanCenaZam[0];
            Assert.Equal(8m, s.Stan);
            Assert.Equal(249.99m, s.CenaDetaliczna);
            // The contractor price is the retail price less the rabat, rounded to cents away from
            // zero: with a rabat of 10, 249.99 × 90 / 100 = 224.991, which gives 224.99.
            Assert.Equal(224.99m, s.CenaKontrahent);
            Assert.Equal(23m, s.StawkaVat);
            Assert.Equal("100003", s.NrMotonetZast);
            Assert.Equal("Tarcza hamulcowa wentylowana", s.NazwaZast);
            // 999999 has no article row, so no price is set and the line keeps its default of 0.
            Assert.Equal(0m, odp.ListaStanCenaZam[1].CenaDetaliczna);
        }

        [Fact]
        public void ZamowTowaryPB_BierzeNajpierwZPHPotemZMP()
        {
            var odp = usluga.ZamowTowaryPB("F100", "5001", new List<string> { "100004|5", "GUID|zam-ph-mp" });

            Assert.Equal("", odp.Blad);
            var s = odp.ListaStanCenaZam[0];
            // PH gives min(5, PH stock) and MP covers the rest up to its own stock. A PH stock of
            // 2 gives 2 + 3 = 5, and PH stock falls to 0, as the last assertion reads back.
            Assert.Equal(2m, s.IloscZamowiona);
            Assert.Equal(3m, s.IloscZamowionaMP);
            Assert.Equal(5m, s.IloscSprzedazna);
            Assert.Equal(29.25m, s.CenaKontrahent);
            Assert.Equal(0m, usluga.ZwrocStanCenyPB("F100", "5001", new List<string> { "100004" }).ListaStanCenaZam[0].Stan);
        }

        [Fact]
        public void PotwierdzZamowieniePB_ZwracaLinieZamowienia()
        {
            usluga.ZamowTowaryPB("F100", "5001", new List<string> { "100001|3", "GUID|zam-potw" });

            var odp = usluga.PotwierdzZamowieniePB("F100", "5001", "zam-potw");

            Assert.Equal("", odp.Blad);
            var s = Assert.Single(odp.ListaStanCenaZam);
            Assert.Equal(3m, s.IloscZamowiona);
            Assert.Equal(3m, s.IloscSprzedazna);
            Assert.Equal(108m, s.CenaKontrahent);
            Assert.Empty(usluga.PotwierdzZamowieniePB("F100", "5001", "nieznany").ListaStanCenaZam);
        }

        [Fact]
        public void ZamowTowaryPB_ZablokowanyKontrahentNicNieZamawia()
        {
            var odp = usluga.ZamowTowaryPB("F200", "5002", new List<string> { "100003|2", "GUID|zam-zablok" });

            // Blokada Z still reports stock (6) but sells nothing: stock stays the same and no
            // line is stored under the GUID.
            Assert.Equal("Z", odp.Blokada);
            Assert.Equal(6m, odp.ListaStanCenaZam[0].Stan);
            Assert.Equal(0m, odp.ListaStanCenaZam[0].IloscSprzedazna);
            Assert.Equal(6m, usluga.ZwrocStanCenyPB("F200", "5002", new List<string> { "100003" }).ListaStanCenaZam[0].Stan);
            Assert.Empty(usluga.PotwierdzZamowieniePB("F200", "5002", "zam-zablok").ListaStanCenaZam);
        }

        [Fact]
        public void ZamowTowaryPB_LiniaBezIlosciDajeBlad()
        {
            // A line without a "|quantity" part must fail the call and store nothing.
            var odp = usluga.ZamowTowaryPB("F100", "5001", new List<string> { "100001", "GUID|zam-bez-ilosci" });

            Assert.NotEqual("", odp.Blad);
            Assert.Empty(usluga.PotwierdzZamowieniePB("F100", "5001", "zam-bez-ilosci").ListaStanCenaZam);
        }

        [Fact]
        public void Autoryzacja_OdmawiaNieznanemuINieaktywnemu()
        {
            // No F100 contractor has motonet 9999, and F300 fails the aktywny = "1" filter, so
            // both calls are refused.
            var nieznany = usluga.ZwrocStanCenyPB("F100", "9999", new List<string> { "100001" });
            var nieaktywny = usluga.ZamowTowaryPB("F300", "5003", new List<string> { "100001|1" });

            Assert.False(nieznany.Autoryzacja);
            Assert.StartsWith("Błąd autoryzacji użytkownika.", nieznany.Blad);
            Assert.False(nieaktywny.Autoryzacja);
            Assert.Null(nieaktywny.ListaStanCenaZam);
            Assert.False(usluga.PotwierdzZamowieniePB("F300", "5003", "zam-potw").Autoryzacja);
        }

        class KlientZAdresem : ProfiKlient
        {
            public string AdresKlienta() { return ZwrocAdresIP4(); }
        }

        class ZadanieIPv6 : SimpleWorkerRequest
        {
            public ZadanieIPv6() : base("ProfiKlient.svc", "", TextWriter.Null) { }
            public override string GetRemoteAddress() { return "::1"; }
        }

        [Fact]
        public void AdresKlientaIPv6_LogowanyJakoAdresKlienta()
        {
            // The fake request must not reach other tests, so the finally block clears it.
            HttpContext.Current = new HttpContext(new ZadanieIPv6());
            try
            {
                // The test expects the IPv6 address to come back unchanged, despite the method's
                // name.
                Assert.Equal("::1", new KlientZAdresem().AdresKlienta());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
