using System;
using NUnit.Framework;
using RENLALIO.ValsaRio.Astro;

namespace MisaLix.Tests
{
    public class EquatorialCoordsTests
    {
        [Test]
        public void HourAngleAndHorizontalAgreeWithCoordsTime()
        {
            var site = new ObservatoryLocation { ObsLatitude = 40.4, ObsLongitude = 3.7 };
            var ec = new EquatorialCoords(6.75, -16.7) { Observatory = site };
            var ct = new CoordsTime { Observatory = site };

            var when = new DateTime(2026, 1, 15, 22, 0, 0, DateTimeKind.Utc);
            Assert.AreEqual(ct.HourAngle(ct.JulianDay(when), 6.75), ec.GetHourAngle(when), 1e-9);

            double az = 0, alt = 0, caz = 0, calt = 0;
            ec.GetHorizontalCoord(ref az, ref alt);
            ct.Equatorial2Horizontal(ct.JulianDay(), 6.75, -16.7, ref caz, ref calt);
            Assert.AreEqual(calt, alt, 0.01);
            Assert.AreEqual(caz, az, 0.01);
        }
    }
}
