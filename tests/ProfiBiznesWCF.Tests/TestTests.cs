using ProfiBiznesWCF;
using Xunit;

namespace ProfiBiznesWCF.Tests
{
    /// <summary>Calls the service as its host joins it: the map once, then a new ProfiKlient per test.</summary>
    public abstract class UslugaTest
    {
        static UslugaTest()
        {
            AutomapBootstrap.InitializeMap();
        }

        protected readonly ProfiKlient usluga = new ProfiKlient();
    }

    public class TestTests : UslugaTest
    {
        [Fact]
        public void Test_ZwracaTekst()
        {
            Assert.Equal("Zażółć gęślą jaźń", usluga.Test("Zażółć gęślą jaźń"));
        }
    }
}
