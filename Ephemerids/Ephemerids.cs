/*
 * Computes positions, distances, apparent sizes, phases and magnitudes of the Sun, Moon, planets,
 * comets and asteroids for a Julian date, and returns them in TPlanetData or TCometData objects.
 * The body methods build a geocentric rectangular vector: from series96 for the Sun and planets,
 * from elp82 for the Moon, or from orbital elements for comets and asteroids. They turn it into
 * J2000 right ascension in hours and declination in degrees. CoordsTime then precesses it to the
 * date, applies optional parallax and apparent-place corrections, and gives hour angle and
 * horizontal coordinates. SunRect caches the last solar vector, and Sun stores the solar ecliptic
 * longitude in Sollong, which the other body methods read for the apparent-place step.
 */
using System;
using System.Linq;
using RENLALIO.ValsaRio.Astro;
using Ephemerids.series96;
using Ephemerids.elp82;

namespace Ephemerids
{
    public class Ephemerids
    {
        /// <summary>
        /// Radians-to-degrees factor; rah below converts radians to hours (12/π), so an angle of π
        /// gives 12 h.
        /// </summary>
        private const double degs = 180.0 / Math.PI;
        private const double rads = Math.PI / 180.0;
        private const double rah = 12.0 / Math.PI;
        /// <summary>
        /// Same values as degs and rads; both pairs are used in the code below.
        /// </summary>
        private const double c_degs = 180.0 / Math.PI;
        private const double c_rads = Math.PI / 180.0;

        /// <summary>
        /// Parallax and apparent-place switches, set through the write-only properties below and
        /// read by each body method.
        /// </summary>
        private bool paralax, apparentpos, nutate;
        private double jd2000 = 2451545.0;
        private double jd1950 = 2433282.4235;
        private double jd1900 = 2415020.3135;
        /// <summary>
        /// Kilometres per astronomical unit; Moon divides its ELP distance in km by it to report
        /// distance in AU.
        /// </summary>
        private double km_au = 149597870.691;
        private double clight = 299792.458; // km/s
        private double pi2 = 2.0 * Math.PI;
        private double pi4 = 4.0 * Math.PI;
        private double pi = Math.PI;
        /// <summary>
        /// A distance multiplied by this factor is subtracted from a Julian date, so it gives days
        /// of light travel per unit of distance; SunRect subtracts it alone as a fixed offset.
        /// </summary>
        private double tlight = 0.005775518331089534;

        /// <summary>
        /// Both series objects are built once in the constructor and reused by every call.
        /// </summary>
        private series96.series96 ser;
        private elp82.elp82 luna;
        public bool Paralax { set { paralax = value; } }
        public bool ApparentPos { set { apparentpos = value; } }
        /// <summary>
        /// The observer location lives in the CoordsTime instance, so parallax, hour angle and
        /// horizontal coordinates all follow this setting.
        /// </summary>
        public ObservatoryLocation Observatory { get { return coordstime.Observatory; } set { coordstime.Observatory = value; } }
        private CoordsTime coordstime;

        public Ephemerids()
        {
            ser = new series96.series96();
            luna = new elp82.elp82();
            coordstime = new CoordsTime();
            apparentpos = false;
            paralax = false;
        }

        public void Sun(double t0, ref TPlanetData data) //astrometric geocentric position of the sun
        {
            // A fresh object replaces whatever the caller passed, so any field not set below keeps
            // its constructor default.
            data = new TPlanetData();
            // Astrometric mode also fills the SunRect cache, so CalcComet and CalcAsteroid calls
            // for the same t0 reuse this vector.
            SunRect(t0, true, ref data.x, ref data.y, ref data.z);
            data.distance = Math.Sqrt(data.x * data.x + data.y * data.y + data.z * data.z);
            data.alphaJ2000 = Math.Atan2(data.y, data.x);
            // Atan2 returns −π..π; adding 2π keeps right ascension in 0..2π before the conversion
            // to hours (degrees / 15).
            if (data.alphaJ2000 < 0.0) data.alphaJ2000 = data.alphaJ2000 + pi2;
            data.alphaJ2000 = data.alphaJ2000 * degs / 15.0;
            // Declination in degrees from z over the equatorial-plane radius; Atan is enough
            // because that radius is never negative.
            data.deltaJ2000 = degs * Math.Atan(data.z / Math.Sqrt(data.x * data.x + data.y * data.y));
            // Apparent diameter scales inversely with distance.
            data.diameter = 1919.26 / data.distance;
            coordstime.Precession(jd2000, t0, data.alphaJ2000, data.deltaJ2000, ref data.alpha, ref data.delta);
            double dist = 0.0;
            // Parallax overwrites alpha and delta in place; its distance factor is not used here.
            if (paralax) coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.distance, data.alpha, data.delta, ref data.alpha, ref data.delta, ref dist);
            coordstime.Equatorial2Ecliptic(t0, data.alpha, data.delta, ref data.eclipticlongitude, ref data.eclipticlatitude);
            // Copied only after Equatorial2Ecliptic has filled the longitude for this date.
            Sollong = data.eclipticlongitude;
            if (apparentpos) coordstime.ApparentEquatorial(t0, Sollong, ref data.alpha, ref data.delta);
            coordstime.Equatorial2Horizontal(t0, data.alpha, data.delta, ref data.azimut, ref data.altitude);
            data.hourangle = coordstime.HourAngle(t0, data.alpha);
            data.ipla = 0;
        }
        public void Moon(double t0, ref TPlanetData data) //ELP82B lunar ephemeris
        {
            data = new TPlanetData();
            int status = 0;
            double dist, t, m, f, l;
            double[] x = new double[3];
            
            double deps = 0.0;
            // ELP82B fills x with a geocentric rectangular vector that the code treats as
            // kilometres; distanceKm is its length.
            luna.ELP82B(t0, deps, ref x, status);
            data.distanceKm = Math.Sqrt(x[0] * x[0] + x[1] * x[1] + x[2] * x[2]);
            data.alphaJ2000 = Math.Atan2(x[1], x[0]);
            if (data.alphaJ2000 < 0.0) data.alphaJ2000 = data.alphaJ2000 + 2.0 * pi;
            data.alphaJ2000 = data.alphaJ2000 * rah;
            double R = Math.Sqrt(x[0] * x[0] + x[1] * x[1]);
            data.deltaJ2000 = degs * Math.Atan(x[2] / R);
            data.distance = data.distanceKm / km_au;
            // Angular diameter is inversely proportional to the distance in km.
            data.diameter = 7.169656E8 / data.distanceKm;
            // Julian centuries from JD 2415020.0; m, f and l are polynomial angles in this time,
            // with l reduced by rmod toward 0..360 degrees.
            t = (t0 - 2415020.0) / 36525.0;
            m = c_rads * (358.475833 + 35999.0498 * t - 0.00015 * t * t - 0.0000033 * t * t * t);
            f = c_rads * (296.104608 + 477198.8491 * t + 0.009192 * t * t + 0.0000144 * t * t * t);
            l = rmod(350.737486 + 445267.1142 * t - 0.001436 * t * t + 0.0000019 * t * t * t, 360.0);
            // The phase angle starts at 180 − l degrees and is then corrected by sine terms of f,
            // m and l. Adding 360 before rmod keeps the result in 0..360 while the sum is
            // positive.
            data.phase = 180.0 - l;
            // l is converted to radians only after the phase base has used it in degrees.
            l = c_rads * l;
            data.phase = rmod(data.phase - 6.289 * Math.Sin(f) + 2.1 * Math.Sin(m) - 1.274 * Math.Sin(2.0 * l - f)
                - 0.658 * Math.Sin(2.0 * l) - 0.214 * Math.Sin(2.0 * f) - 0.112 * Math.Sin(l) + 360.0, 360.0);
            data.magnitude = MoonMag(data.phase);
            // Illuminated fraction from the phase angle: 0° gives 1, 90° gives 0.5 and 180° gives
            // 0.
            data.illum = (1.0 + Math.Cos(c_rads * data.phase)) / 2.0;
            coordstime.Precession(jd2000, t0, data.alphaJ2000, data.deltaJ2000, ref data.alpha, ref data.delta);
            dist = 0.0;
            // The first Paralaxe call is used only for its distance ratio dist, since its
            // coordinates go to ta and td; diameter and both distances are rescaled by dist. The
            // second call passes data.distance / dist, the unscaled distance, so the position
            // correction starts from the same input as the first call.
            if (paralax)
            {
                double ta = 0.0, td = 0.0;
                coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.distance, data.alpha, data.delta, ref ta, ref td, ref dist);
                data.diameter = data.diameter / dist;
                data.distance = data.distance * dist;
                data.distanceKm = data.distanceKm * dist;
                coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.distance / dist, data.alpha, data.delta, ref data.alpha, ref data.delta, ref dist);
            }
            // Uses Sollong from the most recent Sun call.
            if (apparentpos) coordstime.ApparentEquatorial(t0, Sollong, ref data.alpha, ref data.delta);
            data.hourangle = coordstime.HourAngle(t0, data.alpha);
            coordstime.Equatorial2Horizontal(t0, data.alpha, data.delta, ref data.azimut, ref data.altitude);
            // ipla 3 makes TPlanetData.Name return the lunar name.
            data.ipla = 3;
        }
        /// <summary>
        /// Visual magnitude by linear interpolation in a 19-entry table spaced 10 degrees of phase
        /// angle from 0 to 180.
        /// </summary>
        private double MoonMag(double phase)
        {
            double[] mag = { -12.7, -12.4, -12.1, -11.8, -11.5, -11.2, -11.0, -10.8, -10.4, -10.0, -9.6, -9.2, -8.7, -8.2, -7.6, -6.7, -3.4, 0.0, 0.0 };
            int i1, ii, pmod;
            // The phase is rounded, shifted into 0..359 and folded about 180, so 330 and 30 both
            // give p = 30.
            int p = (int)((Math.Round(phase) + 360.0) % 360.0);
            if (p > 180) p = 360 - p;
            i1 = p / 10;
            pmod = p - 10 * i1;
            // ii is capped at 18 so that p = 180 (i1 = 18) reads the last entry. Example: phase 25
            // gives i1 = 2, pmod = 5, ii = 3 and magnitude −12.1 + 0.3·0.5 = −11.95.
            ii = Math.Min(18, i1 + 1);
            return mag[i1] + (mag[ii] - mag[i1]) * pmod / 10.0;
        }
        public void Planet(int ipla, double t0, ref TPlanetData data) //series96 planetary ephemeris of planet ipla
        {
            data = new TPlanetData();
            data.ipla = ipla;
            // Tables indexed by ipla − 1; the third slot is zero and is never read because ipla 3
            // is rejected below.
            double[] a = { 3.34, 8.41, 0, 4.68, 98.47, 83.33, 34.28, 36.56, 1.57 };
            double[] mag0 = { -0.42, -4.40, 0, -1.52, -9.40, -8.88, -7.19, -6.87, -1.0 };
            double[] xs = new double[3], xp = new double[6], xp2 = new double[3];
            double light, t, dist;
            int l, status = 0;
            double omeg = 0.0;
            // For an out-of-range value or 3, the method returns the fresh object with only ipla
            // set.
            if (ipla < 1 || ipla == 3 || ipla > 9) return;
            t = t0;
            // Geometric (non-astrometric) Sun vector; elong holds its length, the Earth–Sun side
            // of the phase triangle.
            SunRect(t, false, ref xs[0], ref xs[1], ref xs[2]);
            double phase;
            double elong = Math.Sqrt(xs[0] * xs[0] + xs[1] * xs[1] + xs[2] * xs[2]);
            // Plan96 gives the heliocentric planet vector, and adding the Sun vector makes it
            // geocentric; a nonzero status returns with data partly filled.
            ser.Plan96(t, ipla, false, ref xp, ref status);
            if (status != 0) return;
            for (l = 0; l < 3; l++) xp2[l] = xp[l] + xs[l];
            data.distance = Math.Sqrt(xp2[0] * xp2[0] + xp2[1] * xp2[1] + xp2[2] * xp2[2]);
            // dp is the Sun–planet distance, while distance is the Earth–planet distance.
            data.dp = Math.Sqrt(xp[0] * xp[0] + xp[1] * xp[1] + xp[2] * xp[2]);
            // One light-time step: the planet is re-evaluated at t − distance·tlight while the Sun
            // vector stays at t; distance and dp keep their unretarded values.
            light = t - data.distance * tlight;
            ser.Plan96(light, ipla, false, ref xp, ref status);
            if (status != 0) return;
            for (l = 0; l < 3; l++) xp2[l] = xp[l] + xs[l];
            data.alphaJ2000 = Math.Atan2(xp2[1], xp2[0]);
            if (data.alphaJ2000 < 0.0) data.alphaJ2000 = data.alphaJ2000 + pi2;
            data.alphaJ2000 = data.alphaJ2000 * rah;
            data.deltaJ2000 = degs * Math.Atan(xp2[2] / Math.Sqrt(xp2[0] * xp2[0] + xp2[1] * xp2[1]));
            // Ecliptic coordinates come from the J2000 right ascension and declination, before
            // precession.
            coordstime.Equatorial2Ecliptic(t0, data.alphaJ2000, data.deltaJ2000, ref data.eclipticlongitude, ref data.eclipticlatitude);
            coordstime.Precession(jd2000, t0, data.alphaJ2000, data.deltaJ2000, ref data.alpha, ref data.delta);
            double dist2 = 0.0;
            if (paralax) coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.distance, data.alpha, data.delta, ref data.alpha, ref data.delta, ref dist2);
            if (apparentpos) coordstime.ApparentEquatorial(t0, Sollong, ref data.alpha, ref data.delta);
            data.hourangle = coordstime.HourAngle(t0, data.alpha);
            coordstime.Equatorial2Horizontal(t0, data.alpha, data.delta, ref data.azimut, ref data.altitude);
            // Law of cosines in the Sun–Earth–planet triangle gives the cosine of the angle at the
            // planet. Example: dp = 1.5, distance = 0.5, elong = 1 gives (2.25 + 0.25 − 1) / 1.5 =
            // 1, so phase 0 and illum 1.
            data.phase = (data.dp * data.dp + data.distance * data.distance - elong * elong) / (2.0 * data.dp * data.distance);
            // The illuminated fraction is taken from the cosine before it becomes an angle in
            // degrees.
            data.illum = (1.0 + data.phase) / 2.0;
            data.phase = degs * Math.Acos(data.phase);
            dist = Math.Abs(rmod(pi4 + pi + omeg, pi2));
            phase = rmod(rads * data.eclipticlongitude + pi2, pi2);
            phase = rmod(dist - phase + pi2, pi2);
            if (phase > 0.0 && phase <= pi) data.phase = -data.phase;
            data.phase = Math.Abs(data.phase);
            // Diameter is twice the table value a divided by the geocentric distance.
            data.diameter = 2.0 * a[ipla - 1] / data.distance;
            // The table base magnitude plus 5·log10 of heliocentric times geocentric distance. The
            // switch adds a phase-angle term in degrees for ipla 1, 2, 4, 5 and 6, and nothing for
            // 7–9. Example: Mars (4) at phase 40 adds 0.016·40 = 0.64.
            data.magnitude = mag0[ipla - 1] + 5.0 * Math.Log10(data.dp * data.distance);
            double phaseabs = Math.Abs(data.phase);
            switch (ipla)
            {
                case 1:
                    data.magnitude = data.magnitude + phaseabs * (0.038 + phaseabs * (-0.000273 + phaseabs * 0.000002));
                    break;
                case 2:
                    data.magnitude = data.magnitude + phaseabs * (0.0009 + phaseabs * (0.000239 - phaseabs * 0.00000065));
                    break;
                case 4:
                    data.magnitude = data.magnitude + 0.016 * phaseabs;
                    break;
                case 5:
                    data.magnitude = data.magnitude + 0.005 * phaseabs;
                    break;
                case 6:
                    data.magnitude = data.magnitude + 0.044 * phaseabs;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Cache for SunRect: the last input time, the astrometric flag and the resulting vector.
        /// </summary>
        private double XSol, YSol, ZSol;
        private double SolT0;
        private bool Solastrometric;
        /// <summary>
        /// Solar ecliptic longitude written by Sun and read by the apparent-place step of Moon,
        /// Planet, CalcComet and CalcAsteroid; until Sun runs it is 0, so Sun should run first for
        /// the same date when ApparentPos is on.
        /// </summary>
        private double Sollong;

        /// <summary>
        /// Astrometric mode shifts evaluation back by the constant tlight, not by the actual Sun
        /// distance.
        /// </summary>
        public void SunRect(double t0, bool astrometric, ref double x, ref double y, ref double z)
        {
            double[] xs = new double[6];
            double[] sol = new double[4];
            double t;
            int status = 0;
            if (t0 == SolT0 && astrometric == Solastrometric) //compute distances only if last t0 changes
            {
                x = XSol;
                y = YSol;
                z = ZSol;
                return;
            }
            if (astrometric) t = t0 - tlight; else t = t0;
            ser.Plan96(t, 3, false, ref xs, ref status);
            // On a series error the outputs keep the caller's values and the cache is not updated.
            if (status != 0) return;
            ser.Earth96(t, ref sol);
            // Earth96 minus the body-3 Plan96 vector is returned as the Sun position; callers add
            // it to heliocentric vectors to get geocentric ones.
            for (int l = 0; l < 3; l++) xs[l] = sol[l] - xs[l];
            x = xs[0] ;
            y = xs[1];
            z = xs[2];
            // The cache is written only after a successful evaluation.
            Solastrometric = astrometric;
            SolT0 = t0;
            XSol = x;
            YSol = y;
            ZSol = z;
        }

        /// <summary>
        /// Comet position from perihelion distance q, e and perihelion time JD, then the same
        /// coordinate pipeline as Planet. The conic is chosen by e: below 1 elliptic, exactly 1
        /// parabolic, above 1 hyperbolic.
        /// </summary>
        public void CalcComet(double t0, OrbitalElements orbit, ref TCometData data, bool lightcorrection)
        {
            double r = 0.0;
            // Precesses the elements to 2000 if needed and fills Oa..Occ. OrbitalElements is a
            // class, so these changes persist on the caller's object; r is only scratch here.
            InitOrbitalElement(t0, ref orbit, ref r);
            double xs = 0.0, ys = 0.0, zs = 0.0;
            SunRect(t0, true, ref xs, ref ys, ref zs);
            double xc = 0.0, yc = 0.0, zc = 0.0;
            double nu = 0.0;
            if (orbit.e < 1.0) CalcElipticOrbit(t0, orbit, ref nu, ref r);
            else if (orbit.e == 1.0) CalcParabolicOrbit(t0, orbit, ref nu, ref r);
            else CalcHyperbolicOrbit(t0, orbit, ref nu, ref r);
            // Heliocentric equatorial coordinates, each an amplitude times sin(phase + argument of
            // perihelion + true anomaly), using values from InitOrbitalElement.
            xc = r * orbit.Oa * Math.Sin(orbit.Oaa + c_rads * orbit.peri + nu);
            yc = r * orbit.Ob * Math.Sin(orbit.Obb + c_rads * orbit.peri + nu);
            zc = r * orbit.Oc * Math.Sin(orbit.Occ + c_rads * orbit.peri + nu);
            // Delta is the Earth–comet distance: the comet vector plus the Sun vector.
            data.Delta = Math.Sqrt((xc + xs) * (xc + xs) + (yc + ys) * (yc + ys) + (zc + zs) * (zc + zs));
            if (lightcorrection)
            {
                // Moves t0 back by the light time for the orbit only. t0 is restored afterward,
                // so precession, hour angle and horizon coordinates use the observation time.
                double tobs = t0;
                // A single light-time step; the Sun vector stays at the observation time.
                t0 = t0 - data.Delta * tlight;
                if (orbit.e < 1.0) CalcElipticOrbit(t0, orbit, ref nu, ref r);
                else if (orbit.e == 1.0) CalcParabolicOrbit(t0, orbit, ref nu, ref r);
                else CalcHyperbolicOrbit(t0, orbit, ref nu, ref r);
                xc = r * orbit.Oa * Math.Sin(orbit.Oaa + c_rads * orbit.peri + nu);
                yc = r * orbit.Ob * Math.Sin(orbit.Obb + c_rads * orbit.peri + nu);
                zc = r * orbit.Oc * Math.Sin(orbit.Occ + c_rads * orbit.peri + nu);
                data.Delta = Math.Sqrt((xc + xs) * (xc + xs) + (yc + ys) * (yc + ys) + (zc + zs) * (zc + zs));
                t0 = tobs;
            }
            // distance and x, y, z are heliocentric; the angles below use the geocentric sum.
            data.distance = r;
            data.x = xc;
            data.y = yc;
            data.z = zc;
            double dist = Math.Atan2(yc + ys, xc + xs);
            data.alphaJ2000 = rmod(dist + pi2, pi2);
            // Angles stay in radians until the conversion block further down.
            data.deltaJ2000 = Math.Asin((zc + zs) / data.Delta);
            double psun = Math.Sqrt(xs * xs + ys * ys + zs * zs);
            // Elongation is the angle at Earth between Sun and comet, and phase the angle at the
            // comet, both by the law of cosines. When rounding pushes a cosine outside −1..1, the
            // value stays 0 instead of Acos returning NaN.
            double xx = (psun * psun + data.Delta * data.Delta - r * r) / (2.0 * psun * data.Delta);
            data.elongation = 0.0;
            if (Math.Abs(xx) <= 1.0) data.elongation = Math.Acos(xx);
            xx = (r * r + data.Delta * data.Delta - psun * psun) / (2.0 * r * data.Delta);
            data.phase = 0.0;
            if (Math.Abs(xx) <= 1.0) data.phase = Math.Acos(xx);
            // MH plus 5·log10 Delta plus 2.5·MG·log10 r. Example: MH 10, MG 4, Delta 1 and r 1
            // give 10.
            data.magnitude = orbit.MH + 5.0 * Math.Log10(data.Delta) + 2.5 * orbit.MG * Math.Log10(r);
            // Diameter and tail length both use max(0, 1 − ln r), so they drop to 0 once r ≥ e ≈
            // 2.718; the max terms on MH keep the divisors at least 1.
            data.diameter = Math.Max(0.0, 1.0 - Math.Log(r)) / Math.Max(1.0, orbit.MH - 2.0) * 30.0 / data.Delta;
            data.taillength = Math.Max(0.0, 1.0 - Math.Log(r)) / Math.Pow(Math.Max(1.0, orbit.MH), 1.5);
            // The tail tip is the comet position pushed outward from the Sun along its
            // heliocentric radius by taillength; its geocentric direction gives tailalpha and
            // taildelta.
            double xt = xc + data.taillength* xc / r;
            double yt = yc + data.taillength * yc / r;
            double zt = zc + data.taillength * zc / r;
            data.tailalpha = Math.Atan2(ys + yt, xs + xt);
            data.tailalpha = rmod(data.tailalpha + pi2, pi2);
            double DeltaTail = Math.Sqrt((xt + xs) * (xt + xs) + (yt + ys) * (yt + ys) + (zt + zs) * (zt + zs));
            data.taildelta = Math.Asin((zt + zs) / DeltaTail);

            // Converted to degrees and hours before precession, matching the units every
            // Precession call in this class receives.
            data.elongation = data.elongation * degs;
            data.phase = data.phase * degs;
            data.alphaJ2000 = data.alphaJ2000 * rah;
            data.tailalpha = data.tailalpha * rah;
            data.deltaJ2000 = data.deltaJ2000 * degs;
            data.taildelta = data.taildelta * degs;
            coordstime.Precession(jd2000, t0, data.alphaJ2000, data.deltaJ2000, ref data.alpha, ref data.delta);
            // The tail direction is precessed but gets no parallax or apparent-place correction.
            coordstime.Precession(jd2000, t0, data.tailalpha, data.taildelta, ref data.tailalpha, ref data.taildelta);
            double dist2 = 0.0;
            if (paralax) coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.Delta , data.alpha, data.delta, ref data.alpha, ref data.delta, ref dist2);
            if (apparentpos) coordstime.ApparentEquatorial(t0, Sollong, ref data.alpha, ref data.delta);
            data.hourangle = coordstime.HourAngle(t0, data.alpha);
            coordstime.Equatorial2Horizontal(t0, data.alpha, data.delta, ref data.azimut, ref data.altitude);
        }
        /// <summary>
        /// Elliptic orbit from semimajor axis a and mean anomaly M at epoch JD, with the H,G
        /// magnitude system. As in CalcComet, the light-time correction shifts only the orbit
        /// time; later steps use t0.
        /// </summary>
        public void CalcAsteroid(double t0, OrbitalElements orbit, ref TCometData data, bool lightcorrection)
        {
            double r = 0.0;
            double xs = 0.0, ys = 0.0, zs = 0.0;
            double xc = 0.0, yc = 0.0, zc = 0.0;
            InitOrbitalElement(t0, ref orbit, ref r);
            SunRect(t0, true, ref xs, ref ys, ref zs);
            // First geometry at t0; its geocentric distance below only sets the retarded time
            // tret.
            CalcAstGeom(t0, orbit, lightcorrection, ref xc, ref yc, ref zc, ref r);
            double deltax = Math.Sqrt((xc + xs) * (xc + xs) + (yc + ys) * (ys + yc) + (zc + zs) * (zc + zs));
            if (lightcorrection)
            {
                double tret = t0 - deltax * tlight;
                CalcAstGeom(tret, orbit, lightcorrection, ref xc, ref yc, ref zc, ref r);
            }
            data.distance = r;
            // Recomputed after the optional retarded evaluation, with the Sun vector still at t0.
            deltax = Math.Sqrt((xc + xs) * (xc + xs) + (ys + yc) * (ys + yc) + (zc + zs) * (zc + zs));
            data.Delta = deltax;
            double angle = Math.Atan2(ys + yc, xs + xc);
            data.alphaJ2000 = rmod(angle + pi2, pi2);
            data.deltaJ2000 = Math.Asin((zc + zs) / deltax);
            double psun = Math.Sqrt(xs * xs + ys * ys + zs * zs);
            // Elongation (angle at Earth) and phase angle (at the asteroid) by the law of cosines,
            // in radians until the end.
            data.elongation = Math.Acos((psun * psun + deltax * deltax - r * r) / (2.0 * psun * deltax));
            data.phase = Math.Acos((r * r + deltax * deltax - psun * psun) / (2.0 * r * deltax));
            // H,G magnitude system: Fi1 and Fi3 are both 1 at phase 0, so magnitude reduces to MH
            // + 5·log10(Delta·r). Example: Delta 1 and r 2 give MH + 1.505.
            double Fi1 = Math.Exp(-3.33 * Math.Pow(Math.Tan(data.phase / 2.0), 0.63));
            double Fi3 = Math.Exp(-1.87 * Math.Pow(Math.Tan(data.phase / 2.0), 1.22));
            data.magnitude = orbit.MH + 5.0 * Math.Log10(deltax * r) - 2.5 * Math.Log10((1.0 - orbit.MG) * Fi1 + orbit.MG * Fi3);
            data.alphaJ2000 = data.alphaJ2000 * rah;
            data.deltaJ2000 = data.deltaJ2000 * degs;
            coordstime.Precession(jd2000, t0, data.alphaJ2000, data.deltaJ2000, ref data.alpha, ref data.delta);
            double dist2 = 0.0;
            if (paralax) coordstime.Paralaxe(t0, t0, coordstime.SideralTime(t0), data.Delta, data.alpha, data.delta, ref data.alpha, ref data.delta, ref dist2);
            if (apparentpos) coordstime.ApparentEquatorial(t0, Sollong, ref data.alpha, ref data.delta);
            data.hourangle = coordstime.HourAngle(t0, data.alpha);
            coordstime.Equatorial2Horizontal(t0, data.alpha, data.delta, ref data.azimut, ref data.altitude);
            // Elongation and phase are converted last; the coordinate steps do not read them.
            data.elongation = data.elongation * degs;
            data.phase = data.phase * degs;
        }
        /// <summary>
        /// Precesses the elements to equinox 2000 once, then sets equinox to 2000 so later calls
        /// skip that step. It folds node, inclination and the ecliptic-to-equator angle into three
        /// amplitude/phase pairs.
        /// </summary>
        private void InitOrbitalElement(double t0, ref OrbitalElements orbit, ref double r)
        {
            if (orbit.equinox != 2000.0)
            {
                PrecessElem(ref orbit);
                orbit.equinox = 2000;
            }
            // Angle between ecliptic and equator in radians, used to rotate the ecliptic elements
            // into equatorial axes.
            double epsilonAW = 0.4090928042203897;
            double sinomega = Math.Sin(c_rads * orbit.node);
            double cosomega = Math.Cos(c_rads * orbit.node);
            double sineAW = Math.Sin(epsilonAW);
            double coseAW = Math.Cos(epsilonAW);
            double sini = Math.Sin(c_rads * orbit.i);
            double cosi = Math.Cos(c_rads * orbit.i);
            // Each coordinate is r(P·cos u + P'·sin u) with u = ω + ν. Writing P1 = Oa·sin Oaa and
            // P3 = Oa·cos Oaa turns it into the single term r·Oa·sin(Oaa + u) that callers use; Q
            // and R work the same way.
            double P1 = cosomega;
            double Q1 = sinomega * coseAW;
            double R1 = sinomega * sineAW;
            double P3 = -sinomega * cosi;
            double Q3 = cosomega * cosi * coseAW - sini * sineAW;
            // r holds the z coefficient here; callers overwrite it later with the orbital radius.
            r = cosomega * cosi * sineAW + sini * coseAW;
            orbit.Oaa = Math.Atan2(P1, P3);
            orbit.Obb = Math.Atan2(Q1, Q3);
            orbit.Occ = Math.Atan2(R1, r);
            orbit.Oa = Math.Sqrt(P1 * P1 + P3 * P3);
            orbit.Ob = Math.Sqrt(Q1 * Q1 + Q3 * Q3);
            orbit.Oc = Math.Sqrt(R1 * R1 + r * r);
        }

        /// <summary>
        /// a comes from q / (1 − e), and mean motion is the Gaussian constant over a^1.5 in radians
        /// per day; with JD as perihelion time, deltaM is the mean anomaly. Example: q = 0.5 and e
        /// = 0.5 give a = 1 and Mdot ≈ 0.0172 rad/day.
        /// </summary>
        private void CalcElipticOrbit(double jd, OrbitalElements orbit, ref double nu, ref double rs)
        {
            double a = orbit.q / (1.0 - orbit.e);
            double Mdot = 0.01720209895 / (a * Math.Sqrt(a));
            double deltaM = Mdot * (jd - orbit.JD);
            double xx = 0.0;
            Kepler(ref xx, ref orbit, deltaM, 1E-11);
            // True anomaly from eccentric anomaly via tan(ν/2) = √((1+e)/(1−e))·tan(E/2); the
            // positive denominator keeps ν/2 within −π/2..π/2.
            double a1 = Math.Sqrt(1.0 + orbit.e) * Math.Tan(xx / 2.0);
            double a2 = Math.Sqrt(1.0 - orbit.e);
            nu = 2.0 * Math.Atan2(a1, a2);
            // r = a(1 − e·cos E).
            rs = a * (1.0 - orbit.e * Math.Cos(xx));
        }
        /// <summary>
        /// Solves Barker's equation s³ + 3s = a for s = tan(ν/2) by Newton's method from 0; the
        /// update is s − (s³ + 3s − a)/(3s² + 3), simplified. At perihelion time a = 0, so s stays
        /// 0, ν = 0 and r = q.
        /// </summary>
        private void CalcParabolicOrbit(double jd, OrbitalElements orbit, ref double nu, ref double rs)
        {
            double a = 0.03649116245 * (jd - orbit.JD) / (orbit.q * Math.Sqrt(orbit.q));
            double xx = 0.0; //initial value
            double xxprev;
            do
            {
                xxprev = xx;
                xx = (2.0 * xxprev * xxprev * xxprev + a) / (3.0 * (xxprev * xxprev + 1.0));
            } while (Math.Abs(xx - xxprev) >= 1E-9);
            xxprev = xx;
            nu = 2.0 * Math.Atan(xxprev);
            rs = orbit.q * (1.0 + xxprev * xxprev);
        }
        /// <summary>
        /// Newton iteration on x = e^H for e·sinh H − H = deltaM, starting at 0.5; Abs inside Log
        /// keeps a negative intermediate iterate out of the logarithm.
        /// </summary>
        private void CalcHyperbolicOrbit(double jd, OrbitalElements orbit, ref double nu, ref double rs)
        {
            double a = orbit.q / Math.Abs(1.0 - orbit.e);
            double Mdot = 0.01720209895 / (a * Math.Sqrt(a));
            double deltaM = Mdot * (jd - orbit.JD);
            double xx = 0.5; //initial value
            double xxprev;
            do
            {
                xxprev = xx;
                xx = 2.0 * xxprev * (orbit.e - xxprev * (1.0 - deltaM - Math.Log(Math.Abs(xxprev)))) / (orbit.e * (xxprev * xxprev + 1.0) - 2.0 * xxprev);
            } while (Math.Abs(xx - xxprev) >= 1E-9);
            // (x² − 1)/(2x) is sinh H and (x² + 1)/(2x) is cosh H, so ν = atan2(√(e² − 1)·sinh H,
            // e − cosh H) and r = a(e·cosh H − 1).
            double a1 = Math.Sqrt(orbit.e * orbit.e - 1.0) * (xx * xx - 1) / (2.0 * xx);
            double a2 = orbit.e - (xx * xx + 1.0) / (2.0 * xx);
            nu = Math.Atan2(a1, a2);
            rs = a * (orbit.e * (xx * xx + 1.0) / (2.0 * xx) - 1.0);
        }

        /// <summary>
        /// Asteroid position at jd from a, mean anomaly M (degrees) at epoch JD and e, using the
        /// InitOrbitalElement amplitudes; rmod keeps the sign of the mean anomaly for dates before
        /// the epoch.
        /// </summary>
        private void CalcAstGeom(double jd, OrbitalElements orbit, bool lightcorrection, ref double xc, ref double yc, ref double zc, ref double r)
        {
            double a = orbit.a;
            double dn = 0.01720209895 / (a * Math.Sqrt(a));
            double dm = rmod(c_rads * orbit.M + dn * (jd - orbit.JD), 2.0 * Math.PI);
            double x = 0.0;
            // Kepler tolerance is 1e-11 with light correction and 1e-5 otherwise, both limited to
            // 20 steps.
            if (lightcorrection) Kepler(ref x, ref orbit, dm, 1E-11);
            else Kepler(ref x, ref orbit, dm, 0.00001);
            // x becomes tan(E/2); 2·atan(x) differs from E only by a multiple of 2π, so the cosine
            // in r equals cos E.
            x = Math.Tan(x / 2.0);
            double a1 = Math.Sqrt(1.0 + orbit.e) * x;
            double a2 = Math.Sqrt(1.0 - orbit.e);
            double nu = 2.0 * Math.Atan2(a1, a2);
            r = a * (1.0 - orbit.e * Math.Cos(2.0 * Math.Atan(x)));
            xc = r * orbit.Oa * Math.Sin(orbit.Oaa + c_rads * orbit.peri + nu);
            yc = r * orbit.Ob * Math.Sin(orbit.Obb + c_rads * orbit.peri + nu);
            zc = r * orbit.Oc * Math.Sin(orbit.Occ + c_rads * orbit.peri + nu);
        }
        /// <summary>
        /// Rotates inclination, node and argument of perihelion from orbit.equinox to 2000, in
        /// degrees and in place. centuries is (equinox − 1900)/1000 and T1 = 0.1 stands for 2000 on
        /// that scale, so T2 is the span to cross; equinox 1950 gives centuries = 0.05 and T2 =
        /// 0.05.
        /// </summary>
        public void PrecessElem(ref OrbitalElements orbit)
        {
            double centuries = (orbit.equinox - 1900.0) / 1000.0;
            double T1 = 0.1;
            double T2 = T1 - centuries;
            // theta, psit and zetat are in degrees: arcsecond polynomials divided by 3600, with
            // psit also holding a fixed degree offset.
            double theta = ((471.07 - 6.75 * centuries + 0.57 * centuries * centuries) * T2 + (-3.37 + 0.57 * centuries) * T2 * T2 + 0.05 * T2 * T2 * T2) / 3600.0;
            double psit = 173.950833 + (32869.0 * centuries + 56 * centuries * centuries - (8694.0 + 55 * centuries) * T2 + 3 * T2 * T2) / 3600.0;
            double zetat = psit + ((50256.41 + 222.29 * centuries + 0.26 * centuries * centuries) * T2 + (111.15 + 0.26 * centuries) * T2 * T2 + 0.1 * T2 * T2 * T2) / 3600.0;
            double inclin = rads * orbit.i;
            double node = rads * orbit.node;
            theta = rads * theta;
            zetat = rads * zetat;
            psit = rads * psit;
            // The RectToPol radius of (z, y) is the sine of the new inclination; a negative x, its
            // cosine, flips the result to 180 − i.
            double x = Math.Cos(inclin) * Math.Cos(theta) + Math.Sin(inclin) * Math.Sin(theta) * Math.Cos(node - psit);
            double y = Math.Sin(inclin) * Math.Sin(node - psit);
            double z = -Math.Sin(theta) * Math.Cos(inclin) + Math.Cos(theta) * Math.Sin(inclin) * Math.Cos(node - psit);
            double alpha = 0.0, r = 0.0;
            RectToPol(z, y, ref r, ref alpha);
            orbit.i = degs * Math.Asin(r);
            if (x < 0.0) orbit.i = 180.0 - orbit.i;
            // The node is the RectToPol angle plus zetat, not wrapped into 0..360.
            orbit.node = degs * (alpha + zetat);
            // The second pair gives the angle added to the argument of perihelion.
            y = -Math.Sin(theta) * Math.Sin(node - psit);
            z = Math.Sin(inclin) * Math.Cos(theta) - Math.Cos(inclin) * Math.Sin(theta) * Math.Cos(node - psit);
            RectToPol(z, y, ref r, ref alpha);
            orbit.peri = orbit.peri + degs * alpha;
        }

        /// <summary>
        /// Newton's method on E − e·sin E = m from E = m, stopping when the step falls below
        /// precision or after 20 steps. ex gets E in radians, and the result is true only if it
        /// stopped before the 20th step.
        /// </summary>
        private bool Kepler(ref double ex, ref OrbitalElements orbit, double m, double precision)
        {
            double e = orbit.e;
            ex = m;
            double deltae;
            int icont = 0, iconta = 20;
            do {
                deltae = (m + e * Math.Sin(ex) - ex) / (1.0 - orbit.e * Math.Cos(ex));
                ex = ex + deltae;
                icont++;
            } while (Math.Abs(deltae) >= precision && icont < iconta);
            return icont < iconta;
        }
        /// <summary>
        /// Remainder with truncation toward zero, so the sign follows x: rmod(370, 360) = 10 but
        /// rmod(−30, 360) = −30; callers add 360 or 2π first where they need a positive result.
        /// </summary>
        private double rmod(double x, double y)
        {
            return x - (int)(x / y) * y;
        }
        /// <summary>
        /// Polar radius and angle of (x, y); PrecessElem passes (z, y) to get an inclination sine
        /// and an angle.
        /// </summary>
        private void RectToPol(double x, double y, ref double r, ref double alpha)
        {
            r = Math.Sqrt(x * x + y * y);
            alpha = Math.Atan2(y, x);
        }
    }

    /// <summary>
    /// Result record for Sun, Moon and planets: alphaJ2000 in hours and deltaJ2000 in degrees;
    /// distanceKm is set only by Moon and dp, the heliocentric distance, only by Planet.
    /// </summary>
    public class TPlanetData
    {
        public int ipla;
        public double JD;
        public double x, y, z;
        public double alphaJ2000, deltaJ2000;
        public double alpha, delta, azimut, altitude;
        public double eclipticlongitude, eclipticlatitude;
        public double hourangle;
        public double distance, distanceKm;
        public double illum, phase, diameter, magnitude;
        public double dp;
        public TPlanetData()
        {
            // −1 means unset and makes Name return the empty string.
            ipla = -1;
            JD = 0.0;
            x = 0.0;
            y = 0.0;
            z = 0.0;
            alphaJ2000 = 0.0;
            deltaJ2000 = 0.0;
            alpha = 0.0;
            delta = 0.0;
            azimut = 0.0;
            altitude = 0.0;
            eclipticlongitude = 0.0;
            eclipticlatitude = 0.0;
            distance = 0.0;
            distanceKm = 0.0;
            illum = 0.0;
            phase = 0.0;
            diameter = 0.0;
            magnitude = 0.0;
            hourangle = 0.0;
            dp = 0.0;
        }
        /// <summary>
        /// Names keyed by ipla: 0 is set by Sun, 3 by Moon, and 1, 2 and 4–9 by Planet.
        /// </summary>
        public string Name
        {
            get
            {
                switch (ipla)
                {
                    case 0:
                        return "Sol";
                    case 1:
                        return "Mercurio";
                    case 2:
                        return "Venus";
                    case 3:
                        return "Luna";
                    case 4:
                        return "Marte";
                    case 5:
                        return "Júpiter";
                    case 6:
                        return "Saturno";
                    case 7:
                        return "Urano";
                    case 8:
                        return "Neptuno";
                    case 9:
                        return "Plutón";
                    default:
                        return "";
                }
            }
        }
    }
    /// <summary>
    /// Result record for CalcComet and CalcAsteroid: x, y, z and distance are heliocentric and
    /// Delta is geocentric; tail fields are set only by CalcComet, and neither method fills the
    /// ecliptic fields.
    /// </summary>
    public class TCometData
    {
        public string Name;
        public string ObjetType;
        public double JD;
        public double x, y, z;
        public double alpha, delta;
        public double alphaJ2000, deltaJ2000, azimut, altitude;
        public double eclipticlongitude, eclipticlatitude;
        public double hourangle;
        public double distance, Delta, elongation;
        public double phase, diameter, magnitude;
        public double taillength;
        public double tailalpha, taildelta;
        public TCometData()
        {
            JD = 0.0;
            x = 0.0;
            y = 0.0;
            z = 0.0;
            alpha = 0.0;
            delta = 0.0;
            alphaJ2000 = 0.0;
            deltaJ2000 = 0.0;
            azimut = 0.0;
            altitude = 0.0;
            eclipticlongitude = 0.0;
            eclipticlatitude = 0.0;
            distance = 0.0;
            Delta = 0.0;
            elongation = 0.0;
            phase = 0.0;
            diameter = 0.0;
            magnitude = 0.0;
            hourangle = 0.0;
            taillength = 0.0;
            tailalpha = 0.0;
            taildelta = 0.0;
        }
    }
    /// <summary>
    /// Input elements, with i, node and peri in degrees. CalcComet reads q, e and JD as perihelion
    /// time; CalcAsteroid reads a, M, e and JD as the epoch of M; MH and MG feed the magnitude
    /// formulas. Oaa..Oc are recomputed by InitOrbitalElement on each call.
    /// </summary>
    public class OrbitalElements
    {
        public string Name;
        public string ObjetType;
        public string ProvisionatlDesignation;
        public double JD, equinox, e, i, node, peri, MH, MG, q, a, M;
        public double Oaa, Obb, Occ, Oa, Ob, Oc;
        public OrbitalElements()
        {
            Name = "";
            ProvisionatlDesignation = "";
            // The default 0 is not 2000, so elements left at it are precessed as if referred to
            // equinox 0; set it before the first call.
            equinox = 0.0;
            e = 0.0;
            i = 0.0;
            node = 0.0;
            peri = 0.0;
            MH = 0.0;
            MG = 0.0;
            q = 0.0;
            a = 0.0;
            M = 0.0;
        }
    }
}
