/*
 * Keeps a right ascension and declination together with an observatory. Hour angle and horizontal
 * position are worked out by a private CoordsTime, and the Observatory setter keeps that helper on
 * the same site.
 */
using System;

namespace RENLALIO.ValsaRio.Astro
{
    /// <summary>
    /// A position in right ascension (hours) and declination (degrees) seen from an observatory.
    /// The conversions are CoordsTime's.
    /// </summary>
    public class EquatorialCoords
    {
        private CoordsTime ct = new CoordsTime();
        /// <summary>
        /// This default is not copied into ct. Until the setter runs, ct uses whatever location it
        /// was built with.
        /// </summary>
        private ObservatoryLocation observatory = new ObservatoryLocation();

        public EquatorialCoords() { }

        public EquatorialCoords(double ra, double dec)
        {
            RightAscension = ra;
            Declination = dec;
        }

        public double RightAscension { get; set; }
        public double Declination { get; set; }

        public ObservatoryLocation Observatory
        {
            get { return observatory; }
            set { observatory = value; ct.Observatory = value; }
        }

        public double GetHourAngle()
        {
            return GetHourAngle(DateTime.Now);
        }

        public double GetHourAngle(DateTime date)
        {
            return ct.HourAngle(ct.JulianDay(date), RightAscension);
        }

        public void GetHorizontalCoord(ref double azimut, ref double altitude)
        {
            // Calls JulianDay() with no date, so the result is for the moment of the call, unlike
            // GetHourAngle(date).
            ct.Equatorial2Horizontal(ct.JulianDay(), RightAscension, Declination, ref azimut, ref altitude);
        }
    }
}
