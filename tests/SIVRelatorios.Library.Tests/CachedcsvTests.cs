/*
 * Checks that Cachedcsv, once sited in a Container, creates a new csv report on each CreateReport
 * call, each given the cached component's own Site.
 */
using System.ComponentModel;
using SIVRelatorios.Library.ModeloRPT;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class CachedcsvTests
    {
        [Fact]
        public void CriaOModeloCsvNoSiteDoRelatorio()
        {
            using (Container container = new Container())
            {
                Cachedcsv cached = new Cachedcsv();
                container.Add(cached, "csv");

                Assert.IsType<csv>(cached.CreateReport());
                Assert.Same(cached.Site, cached.CreateReport().Site);
                Assert.NotSame(cached.CreateReport(), cached.CreateReport());
            }
        }
    }
}
