/*
 * A two-sample pointing model is written relative to the current sidereal time and loaded. Each
 * corrected position must take the offset of its nearest sample. A malformed file must be rejected
 * while the model already loaded stays in force.
 */
using System;
using System.IO;
using NUnit.Framework;
using RENLALIO.ValsaRio.Astro;

namespace MisaLix.Tests
{
    public class PointingModelTests
    {
        // The signed difference of two right ascensions in hours, within ±12.
        internal static double RaDiff(double a, double b)
        {
            // Adding 36 keeps the dividend positive before the modulo. For example, a = 0.1 and b
            // = 23.9 give (0.1 - 23.9 + 36) % 24 - 12 = 12.2 - 12 = 0.2.
            return (a - b + 36.0) % 24.0 - 12.0;
        }

        [Test]
        public void CorrectsByTheNearestSampleAndKeepsTheModelOnABadFile()
        {
            var model = new TelescopePointingModel();
            var ct = new CoordsTime();
            DateTime t = new DateTime(2026, 1, 15, 22, 0, 0, DateTimeKind.Utc);
            double lst = ct.SideralTime(ct.JulianDay(t));
            string file = Path.GetTempFileName();
            // One sample on the meridian at Dec 10 (R.A. +0.1 h), one 3 h east at Dec 60 (Dec -2).
            File.WriteAllText(file, string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0} 10 {1} 10 2026-01-15T22:00:00Z\n{2} 58 {2} 60 2026-01-15T22:00:00Z\n",
                (lst + 0.1) % 24, lst, (lst + 3) % 24));
            Assert.IsTrue(model.LoadPointigModel(file));
            var near1 = new EquatorialCoords((lst + 0.5) % 24, 15);
            var near2 = new EquatorialCoords((lst + 2.5) % 24, 55);
            model.CorrectCoordinates(near1, t);
            model.CorrectCoordinates(near2, t);
            // near1 lies nearest the first sample, so it gains +0.1 h in R.A. and keeps Dec 15.
            // near2 lies nearest the second sample, so its R.A. is unchanged and its Dec drops by
            // 2 to 53.
            Assert.AreEqual(0.1, RaDiff(near1.RightAscension, lst + 0.5), 1e-6);
            Assert.AreEqual(15, near1.Declination, 1e-6);
            Assert.AreEqual(0, RaDiff(near2.RightAscension, lst + 2.5), 1e-6);
            Assert.AreEqual(53, near2.Declination, 1e-6);

            File.WriteAllText(file, "1 2 3\n");
            Assert.IsFalse(model.LoadPointigModel(file));
            File.Delete(file);
            var again = new EquatorialCoords((lst + 0.5) % 24, 15);
            model.CorrectCoordinates(again, t);
            // The same point still moves by +0.1 h after the file is rejected and deleted, so the
            // failed load did not clear the samples.
            Assert.AreEqual(0.1, RaDiff(again.RightAscension, lst + 0.5), 1e-6);
        }
    }
}
