using System;
using Ephemerids.Planets;
using RENLALIO.ValsaRio.Astro;

namespace Ephemerids.elp82
{
    /// <summary>
    /// Geocentric Moon from the lunar series in EphemerisData (the embedded elp82.dat): longitude,
    /// latitude and distance on the mean ecliptic and equinox of date, returned as J2000 equatorial
    /// rectangular coordinates in km.
    /// </summary>
    public class elp82
    {
        private const double rad = Math.PI / 180.0;
        private static EphemerisData data;
        private CoordsTime ct = new CoordsTime();

        /// <summary>
        /// Terms whose amplitude (arcseconds, or km for distance) is below deps are left out; 0 takes
        /// them all. status is kept for the caller's signature.
        /// </summary>
        public void ELP82B(double jd, double deps, ref double[] x, int status)
        {
            if (data == null)
            {
                EphemerisData d = new EphemerisData();
                d.Load(typeof(EphemerisData).Assembly.GetManifestResourceStream("Ephemerids.Planets.elp82.dat"));
                data = d;
            }
            double t = (jd - 2451545.0) / 36525.0, t2 = t * t, t3 = t2 * t, t4 = t3 * t;
            // Mean longitude of the Moon (equinox of date) and the Delaunay arguments D, l', l, F,
            // in degrees.
            double zeta = 218.3164477 + 481267.88123421 * t - 0.0015786 * t2 + t3 / 538841.0 - t4 / 65194000.0;
            double[] del = {
                297.8501921 + 445267.1114034 * t - 0.0018819 * t2 + t3 / 545868.0 - t4 / 113065000.0,
                357.5291092 + 35999.0502909 * t - 0.0001536 * t2 + t3 / 24490000.0,
                134.9633964 + 477198.8675055 * t + 0.0087414 * t2 + t3 / 69699.0 - t4 / 14712000.0,
                93.2720950 + 483202.0175233 * t - 0.0036539 * t2 - t3 / 3526000.0 + t4 / 863310000.0 };
            // Mean longitudes of Mercury to Neptune (J2000), then the arguments of series 10-15
            // (eight planets, D, l, F) and of series 16-21 (seven planets, D, l', l, F).
            double[] pl = { 252.250905517 + 149472.6746358 * t, 181.979800847 + 58517.8156760 * t,
                100.466450164 + 35999.3728544 * t, 355.433274628 + 19140.2993313 * t, 34.351483922 + 3034.9056746 * t,
                50.077471372 + 1222.1137943 * t, 314.055005114 + 428.4669983 * t, 304.348665486 + 218.4862002 * t };
            double[] argA = { pl[0], pl[1], pl[2], pl[3], pl[4], pl[5], pl[6], pl[7], del[0], del[2], del[3] };
            double[] argB = { pl[0], pl[1], pl[2], pl[3], pl[4], pl[5], pl[6], del[0], del[1], del[2], del[3] };
            // Eccentricity of the Earth's orbit relative to J2000: terms in l' scale with its power.
            double e = 1.0 - 0.002516 * t - 0.0000074 * t2;
            double[] s = new double[3];
            for (int n = 1; n <= 36; n++)
            {
                // Series 7-9, 13-15, 19-21 and 25-27 are multiplied by t, 34-36 by t squared.
                double tf = n >= 34 ? t2 : (n >= 7 && n <= 27 && (n - 7) % 6 < 3 ? t : 1.0);
                foreach (object o in data.Block(n))
                {
                    double a = 0.0, y = 0.0;
                    if (o is MainBin m)
                    {
                        a = m.A * Math.Pow(e, Math.Abs(m.ilu[1]));
                        for (int k = 0; k < 4; k++) y += m.ilu[k] * del[k];
                        if (n == 3) y += 90.0; // distance is a cosine series
                    }
                    else if (o is FigurBin f)
                    {
                        a = f.A;
                        y = f.O + f.iz * zeta;
                        for (int k = 0; k < 4; k++) y += f.ilu[k] * del[k];
                    }
                    else
                    {
                        PlanPerBin p = (PlanPerBin)o;
                        a = p.A;
                        y = p.theta;
                        for (int k = 0; k < 11; k++) y += p.ipla[k] * (n <= 15 ? argA[k] : argB[k]);
                    }
                    if (Math.Abs(a) < deps) continue;
                    s[(n - 1) % 3] += tf * a * Math.Sin(rad * (y % 360.0));
                }
            }
            // Ecliptic of date to equator of date (mean obliquity), then precessed to J2000.
            double lo = rad * (zeta % 360.0 + s[0] / 3600.0), la = rad * s[1] / 3600.0;
            double eps = rad * (23.4392911 - 0.0130042 * t - 1.64e-7 * t2 + 5.04e-7 * t3);
            double ra = Math.Atan2(Math.Sin(lo) * Math.Cos(eps) - Math.Tan(la) * Math.Sin(eps), Math.Cos(lo));
            double dc = Math.Asin(Math.Sin(la) * Math.Cos(eps) + Math.Cos(la) * Math.Sin(eps) * Math.Sin(lo));
            ct.Precession(jd, 2451545.0, ra / rad / 15.0, dc / rad, ref ra, ref dc);
            ct.Esferic2Rect(ref x[0], ref x[1], ref x[2], ra, dc, s[2]);
        }
    }
}
