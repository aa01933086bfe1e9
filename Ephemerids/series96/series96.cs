using System;

namespace Ephemerids.series96
{
    /// <summary>
    /// Heliocentric planets from Keplerian mean elements and their rates, with the main mutual
    /// perturbations of Jupiter, Saturn and Uranus. Body 3 is the Earth-Moon barycentre. Results are
    /// rectangular J2000 equatorial coordinates in AU (and AU/day).
    /// </summary>
    public class series96
    {
        private const double rad = Math.PI / 180.0;
        // Obliquity of the J2000 ecliptic.
        private const double eps = 23.43928 * rad;
        /// <summary>
        /// a (AU), e, i, mean longitude, longitude of perihelion, longitude of node (degrees) on the
        /// J2000 ecliptic at J2000, then their rates per Julian century. Mercury to Mars, Neptune and
        /// Pluto: the published approximate elements fitted for 1800-2050. Jupiter, Saturn and Uranus:
        /// published mean elements of date with the precession in longitude taken out, which go with
        /// the perturbation terms in Plan96.
        /// </summary>
        private static readonly double[,] el = {
            { 0.38709927, 0.20563593, 7.00497902, 252.25032350, 77.45779628, 48.33076593, 0.00000037, 0.00001906, -0.00594749, 149472.67411175, 0.16047689, -0.12534081 },
            { 0.72333566, 0.00677672, 3.39467605, 181.97909950, 131.60246718, 76.67984255, 0.00000390, -0.00004107, -0.00078890, 58517.81538729, 0.00268329, -0.27769418 },
            { 1.00000261, 0.01671123, -0.00001531, 100.46457166, 102.93768193, 0.0, 0.00000562, -0.00004392, -0.01294668, 35999.37244981, 0.32327364, 0.0 },
            { 1.52371034, 0.09339410, 1.84969142, -4.55343205, -23.94362959, 49.55953891, 0.00001847, 0.00007882, -0.00813131, 19140.30268499, 0.44441088, -0.29257343 },
            { 5.20256, 0.04849801, 1.30299977, 34.35153679, 14.33190884, 100.45418417, 0.0, 0.00016323, -0.00568694, 3034.90595582, 0.21536966, -0.38548485 },
            { 9.55475, 0.05554599, 2.48859984, 50.07448948, 93.05732314, 113.66337849, 0.0, -0.00034695, -0.00394835, 1222.11382217, 0.56338717, -0.52381963 },
            { 19.18170998, 0.04731801, 0.77330003, 313.26979816, 170.66170946, 74.00046361, -0.00056614, 0.00027211, 0.00069398, 428.51530314, 0.23023899, -0.88614763 },
            { 30.06992276, 0.00859048, 1.77004347, -55.12002969, 44.96476227, 131.78422574, 0.00026291, 0.00005105, 0.00035372, 218.45945325, -0.32241464, -0.00508664 },
            { 39.48211675, 0.24882730, 17.14001206, 238.92903833, 224.06891629, 110.30393684, -0.00031596, 0.00005170, 0.00004818, 145.20780515, -0.04062942, -0.01183482 } };

        /// <summary>
        /// Position of planet ipla (1 Mercury ... 9 Pluto, 3 the Earth-Moon barycentre) in xp[0..2];
        /// with velocity set, the velocity in xp[3..5]. status is 1 for a body out of range, else 0.
        /// </summary>
        public void Plan96(double jd, int ipla, bool velocity, ref double[] xp, ref int status)
        {
            status = (ipla < 1 || ipla > 9) ? 1 : 0;
            if (status != 0) return;
            double t = (jd - 2451545.0) / 36525.0;
            double[] q = new double[6];
            for (int k = 0; k < 6; k++) q[k] = el[ipla - 1, k] + el[ipla - 1, k + 6] * t;
            double e = q[1], m = rad * (q[3] - q[4]), w = rad * (q[4] - q[5]), node = rad * q[5], inc = rad * q[2];
            double ea = m;
            for (int k = 0; k < 30; k++) ea -= (ea - e * Math.Sin(ea) - m) / (1.0 - e * Math.Cos(ea));
            double xv = q[0] * (Math.Cos(ea) - e), yv = q[0] * Math.Sqrt(1.0 - e * e) * Math.Sin(ea);
            double r = Math.Sqrt(xv * xv + yv * yv), u = Math.Atan2(yv, xv) + w;
            double lon = node + Math.Atan2(Math.Sin(u) * Math.Cos(inc), Math.Cos(u)), lat = Math.Asin(Math.Sin(u) * Math.Sin(inc));
            if (ipla >= 5 && ipla <= 7)
            {
                // Mean anomalies of Jupiter, Saturn and Uranus, and the largest terms of their
                // mutual perturbations, in degrees.
                double mj = M(4, t), ms = M(5, t), mu = M(6, t), dl, db = 0.0;
                if (ipla == 5)
                    dl = -0.332 * S(2 * mj - 5 * ms - 67.6) - 0.056 * S(2 * mj - 2 * ms + 21) + 0.042 * S(3 * mj - 5 * ms + 21)
                        - 0.036 * S(mj - 2 * ms) + 0.022 * S(mj - ms + 90) + 0.023 * S(2 * mj - 3 * ms + 52) - 0.016 * S(mj - 5 * ms - 69);
                else if (ipla == 6)
                {
                    dl = 0.812 * S(2 * mj - 5 * ms - 67.6) - 0.229 * S(2 * mj - 4 * ms + 88) + 0.119 * S(mj - 2 * ms - 3)
                        + 0.046 * S(2 * mj - 6 * ms - 69) + 0.014 * S(mj - 3 * ms + 32);
                    db = -0.020 * S(2 * mj - 4 * ms + 88) + 0.018 * S(2 * mj - 6 * ms - 49);
                }
                else
                    dl = 0.040 * S(ms - 2 * mu + 6) + 0.035 * S(ms - 3 * mu + 33) - 0.015 * S(mj - mu + 20);
                lon += rad * dl;
                lat += rad * db;
            }
            // Ecliptic to equatorial J2000.
            double x = r * Math.Cos(lat) * Math.Cos(lon), y = r * Math.Cos(lat) * Math.Sin(lon), z = r * Math.Sin(lat);
            xp[0] = x;
            xp[1] = y * Math.Cos(eps) - z * Math.Sin(eps);
            xp[2] = y * Math.Sin(eps) + z * Math.Cos(eps);
            if (velocity)
            {
                double[] a = new double[6], b = new double[6];
                Plan96(jd - 0.05, ipla, false, ref a, ref status);
                Plan96(jd + 0.05, ipla, false, ref b, ref status);
                for (int k = 0; k < 3; k++) xp[k + 3] = (b[k] - a[k]) / 0.1;
            }
        }

        /// <summary>
        /// Geocentric position of the Earth-Moon barycentre (AU, J2000 equatorial): the Moon's
        /// geocentric vector over 1 + Earth/Moon mass ratio. Plan96(3) minus this is the Earth.
        /// </summary>
        public void Earth96(double jd, ref double[] x)
        {
            double[] moon = new double[3];
            new elp82.elp82().ELP82B(jd, 0.0, ref moon, 0);
            for (int k = 0; k < 3; k++) x[k] = moon[k] / (1.0 + 81.30057) / 149597870.691;
        }

        private static double M(int i, double t)
        {
            return el[i, 3] - el[i, 4] + (el[i, 9] - el[i, 10]) * t;
        }

        private static double S(double deg)
        {
            return Math.Sin(rad * deg);
        }
    }
}
