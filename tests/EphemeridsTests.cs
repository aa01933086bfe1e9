using System;
using NUnit.Framework;
using Ephemerids;
using RENLALIO.ValsaRio.Astro;

namespace MisaLix.Tests
{
    /// <summary>
    /// Apparent places (of date) are the worked examples of Meeus, Astronomical Algorithms, 2nd ed.
    /// (dates 0h TD); J2000 astrometric places are from an independent VSOP87/ELP-based ephemeris.
    /// </summary>
    public class EphemeridsTests
    {
        // Angular distance in arcminutes, RA in hours and Dec in degrees.
        private static double Sep(double ra1, double dc1, double ra2, double dc2)
        {
            double r = Math.PI / 180.0;
            double c = Math.Sin(dc1 * r) * Math.Sin(dc2 * r) + Math.Cos(dc1 * r) * Math.Cos(dc2 * r) * Math.Cos((ra1 - ra2) * 15.0 * r);
            return Math.Acos(Math.Min(1.0, c)) / r * 60.0;
        }

        [Test]
        public void MoonRaDecForTwoDates()
        {
            var eph = new Ephemerids.Ephemerids { ApparentPos = true };
            TPlanetData sun = null, moon = null;
            eph.Sun(2448724.5, ref sun); // 1992 April 12
            eph.Moon(2448724.5, ref moon);
            Assert.Less(Sep(moon.alpha, moon.delta, 134.688470 / 15.0, 13.768368), 0.5);
            Assert.AreEqual(368409.7, moon.distanceKm, 30.0);
            eph.Moon(2483939.5, ref moon); // 2088 September 10
            Assert.Less(Sep(moon.alphaJ2000, moon.deltaJ2000, 6.68827, 18.14004), 0.5);
        }

        [Test]
        public void PlanetRaDecForTwoDates()
        {
            var eph = new Ephemerids.Ephemerids { ApparentPos = true };
            TPlanetData sun = null, p = null;
            eph.Sun(2448976.5, ref sun); // Venus, 1992 December 20: 21h04m41.454s -18°53'16.84"
            eph.Planet(2, 2448976.5, ref p);
            Assert.Less(Sep(p.alpha, p.delta, 21.0 + 4.0 / 60 + 41.454 / 3600, -(18.0 + 53.0 / 60 + 16.84 / 3600)), 1.5);
            eph.Planet(6, 2419096.5, ref p); // Saturn, 1911 March 1
            Assert.Less(Sep(p.alphaJ2000, p.deltaJ2000, 2.15866, 10.66574), 3.2);
        }

        // Venus on 2001 January 27, 0h TD, at phase angle 95 degrees: V = -4.4 in NASA RP 1349
        // (Espenak, Twelve Year Planetary Ephemeris 1995-2006). That table runs about 0.1 fainter
        // than the program's formula (-4.40 at 1 AU and zero phase) at any phase.
        [Test]
        public void VenusMagnitude()
        {
            TPlanetData p = null;
            new Ephemerids.Ephemerids().Planet(2, 2451936.5, ref p);
            Assert.AreEqual(-4.4, p.magnitude, 0.15);
        }

        [Test]
        public void SunRaDec()
        {
            var eph = new Ephemerids.Ephemerids { ApparentPos = true };
            TPlanetData sun = null;
            eph.Sun(2448908.5, ref sun); // 1992 October 13: 13h13m31.4s -7°47'06"
            Assert.Less(Sep(sun.alpha, sun.delta, 13.0 + 13.0 / 60 + 31.4 / 3600, -(7.0 + 47.0 / 60 + 6.0 / 3600)), 1.0);
        }

        [Test]
        public void CometFromElementsUsesSunAndEarth()
        {
            // Comet Encke on 1990 October 6.0: 10h34m14.2s +19°09'31" (J2000).
            var orbit = new OrbitalElements { JD = 2448193.04502, equinox = 2000, e = 0.8502196, q = 2.2091404 * (1 - 0.8502196),
                i = 11.94524, node = 334.75006, peri = 186.23352, MH = 10, MG = 4 };
            var c = new TCometData();
            new Ephemerids.Ephemerids().CalcComet(2448170.5, orbit, ref c, true);
            Assert.Less(Sep(c.alphaJ2000, c.deltaJ2000, 158.558965 / 15.0, 19.158496), 1.0);
            // The light time moves the comet back, not the observer's clock.
            Assert.AreEqual(new CoordsTime().HourAngle(2448170.5, c.alpha), c.hourangle, 1e-6);
        }

        [Test]
        public void MoonParallaxIsAppliedOnce()
        {
            // Seen from the default site the Moon moves by its horizontal parallax times the
            // sine of its zenith distance.
            TPlanetData geo = null, topo = null;
            new Ephemerids.Ephemerids().Moon(2448724.5, ref geo);
            new Ephemerids.Ephemerids { Paralax = true }.Moon(2448724.5, ref topo);
            double hp = Math.Asin(6378.14 / geo.distanceKm) * 180 / Math.PI * 60;
            Assert.AreEqual(hp * Math.Sin((90 - geo.altitude) * Math.PI / 180), Sep(geo.alpha, geo.delta, topo.alpha, topo.delta), 1.0);
        }

        [Test]
        public void RiseCulminationSetOfAStar()
        {
            // A star at 2h46m55.7s +18°26'27" seen from 42°20'N 71°05'W on 1988 March 20: it
            // culminates when the local sidereal time equals its RA, and rises and sets 108.53°
            // of hour angle (altitude -0.5667°) before and after.
            var ct = new CoordsTime();
            ct.Observatory = new ObservatoryLocation { ObsLatitude = 42.3333, ObsLongitude = 71.0833 };
            double rise = 0, cul = 0, set = 0;
            ct.RiseCulminationSet(0, 2447240.5, 41.73129 / 15.0, 18.44092, ref rise, ref cul, ref set);
            Assert.AreEqual(12.4020, rise, 1.0 / 60);
            Assert.AreEqual(19.6178, cul, 1.0 / 60);
            Assert.AreEqual(2.8992, set, 1.0 / 60);
            // A star that never sets has a culmination and no rise or set.
            ct.RiseCulminationSet(0, 2447240.5, 2.5, 89.26, ref rise, ref cul, ref set);
            Assert.AreEqual(0.0, rise);
            Assert.AreEqual(0.0, set);
            Assert.AreNotEqual(0.0, cul);
        }

        [Test]
        public void DateFromJDRoundTripsJulianDay()
        {
            var ct = new CoordsTime();
            var when = new DateTime(2057, 7, 10, 23, 21, 42, DateTimeKind.Utc);
            double jd = ct.JulianDay(when);
            Assert.AreEqual(when.Ticks, ct.DateFromJD(jd).Ticks);
            int day = 0, month = 0, year = 0;
            double hour = 0;
            ct.DateFromJD(ct.JulianDay(29, 2, 2024, 18.5), ref day, ref month, ref year, ref hour);
            Assert.AreEqual(new[] { 29, 2, 2024 }, new[] { day, month, year });
            Assert.AreEqual(18.5, hour, 1e-6);
        }
    }
}
