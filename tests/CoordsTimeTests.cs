using NUnit.Framework;
using RENLALIO.ValsaRio.Astro;

namespace MisaLix.Tests
{
    public class CoordsTimeTests
    {
        [Test]
        public void JulianDayOfJ2000()
        {
            var ct = new CoordsTime();
            Assert.AreEqual(2451545.0, ct.JulianDay(1, 1, 2000, 12.0), 1e-6);
        }
    }
}
