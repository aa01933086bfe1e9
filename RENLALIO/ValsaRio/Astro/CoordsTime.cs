using System;
using System.Linq;

namespace RENLALIO.ValsaRio.Astro
{
    /// <summary>
    /// Converts between equatorial, horizontal, ecliptic, rectangular and screen coordinates and
    /// between calendar dates, Julian days and sidereal time. Angles are passed in as degrees, RA
    /// as hours, and converted to radians internally. The results depend on the observatory set
    /// through the Observatory property.
    /// </summary>
    public class CoordsTime
    {
        /*************** 
         * Internal variables
         *************/
        private const double degs=(180.0 / Math.PI);
        private const double rads=(Math.PI / 180.0);
        private const double pi2=2.0* Math.PI;
        private const double pid2=Math.PI / 2.0;
        /// <summary>
        /// Obliquity of the ecliptic at jd2000, in degrees. Ecliptic() adds the time-dependent
        /// polynomial to it.
        /// </summary>
        private const double eps2000=23.43929100036621; // Eps da eclitica JD 2451545.0
        private const double jd2000=2451545.0;
        /// <summary>
        /// One arc second in radians. Nutation() multiplies its arc-second coefficients by this
        /// factor.
        /// </summary>
        private const double secarc = (1.0 / 3600.0) * Math.PI / 180.0;
        /// <summary>
        /// Multiplies each aberration term in ApparentEquatorial. Its value is in radians, since
        /// the products are converted with degs afterwards.
        /// </summary>
        private const double abek = 9.936508321981392e-05;

        private ObservatoryLocation observatory;
        private double obsRefractionCor;
        private double obsHorizonDepression;
        /// <summary>
        /// Geocentric terms from SetObservatoryConst, used by Paralaxe. They must be recomputed
        /// whenever the observatory changes.
        /// </summary>
        private double obsRoSinPhi;
        private double obsRoCosPhi;

        // Camera angle considering with "normal" framing reference
        // angles are considered clockwise
        // ie: angle of 10 degrees counting clockwise relative to Id x axis, will draw
        // a line down from left to right
        // elements are split up to optimize processing.

        // in radians
        private double cosang;
        private double sinang;
        private double cameraAngle;

        /// <summary>
        /// Multiplies the y-screen terms in Screen2xy and xy2Screen, so a value of -1 mirrors the
        /// declination axis.
        /// </summary>
        private double invertDCAxis;

        private double arcSecPerPixelX;
        private double arcSecPerPixelY;

        public CoordsTime()
        {
            
            // The default camera angle is pi, so cosang = -1. Combined with the leading minus
            // signs in Screen2xy, this leaves the default mapping unrotated.
            cameraAngle = Math.PI;
            cosang = Math.Cos(cameraAngle);
            sinang = Math.Sin(cameraAngle);

            arcSecPerPixelY = 1.0;
            arcSecPerPixelX = 1.0;

            invertDCAxis=1.0;

            observatory = new ObservatoryLocation();

            // Must run after observatory is assigned, because it reads latitude, altitude,
            // pressure and temperature from it.
            SetObservatoryConst();

        }


        //*****************************
        // Position conversions

        /// <summary>
        /// Converts equatorial coordinates from, RA and DEC to horizontal coordinates
        /// Azimut and Altitude. Azimut and Altitude are given by reference.
        /// </summary>
        /// <param name="tdj">
        /// Julian day time
        /// </param>
        /// <param name="RA">
        /// Right Ascension in hours (hh.mm or hh:mm)
        /// </param>
        /// <param name="Dc">
        /// DECl angle in degrees.
        /// </param>
        /// <param name="Azimut">
        /// Azimut angle by reference
        /// </param>
        /// <param name="Altitude">
        /// Altitude angle by reference.
        /// </param>
        public void Equatorial2Horizontal(double tdj, double RA, double Dc,
                                            ref double Azimut, ref double Altitude)
        {

            double h, f, No, d, D;

            // Hour angle in hours, from local sidereal time. It is multiplied by 15 below to give
            // degrees.
            h = HourAngle(tdj, RA);

            f = rads * observatory.ObsLatitude;
            d = rads * Dc;
            D = rads * h * 15.0;

            Altitude = Math.Asin(Math.Sin(f) * Math.Sin(d) + Math.Cos(f) * Math.Cos(d) * Math.Cos(D));
            // The azimuth comes out measured from the south. It is shifted by 180 degrees further
            // down to become north-based.
            Azimut = Math.Atan2(Math.Sin(D), (Math.Cos(D) * Math.Sin(f) - Math.Tan(d) * Math.Cos(f)));


            Azimut = rmod(Azimut + pi2, pi2);

            // Fixing astronomical light deviation due the Earth's atmosphere (No)

            No = degs * Altitude;
            // The refraction formula in this branch blows up as altitude nears -5.11 degrees.
            // Below -1 degree a fixed correction is added instead.
            if (No > -1.0)
            {
                // Refraction in arc minutes, scaled by pressure and temperature. The result is
                // clamped so it cannot pass the zenith (pi/2).
                Altitude = Math.Min(pid2, Altitude + rads * obsRefractionCor * (1.02 / Math.Tan(rads * (No + 10.3 / (No + 5.11)))) / 60.0);
            }
            else
            {
                Altitude += 0.011284960986588528;
            }

            Altitude *= degs;
            // Converts the south-based azimuth to north-based, in the range 0..360. For example, 0
            // degrees from the south becomes 180 degrees.
            Azimut = rmod(Azimut * degs + 180.0, 360.0);

        }


        /// <summary>
        /// Converts Horizontal system angles (Altitude and Azimut) to Equatorial 
        /// system angles RA (right ascension) and DEC (declination). RA and DEC given
        /// by reference.
        /// </summary>
        /// <param name="tdj">
        /// Julian day time
        /// </param>
        /// <param name="Azimut">
        /// Azimut angle in degree
        /// </param>
        /// <param name="Altitude">
        /// Altitude angle in degree
        /// </param>
        /// <param name="RA">
        /// Right Ascension in hours
        /// </param>
        /// <param name="Dc">
        /// DECl in degrees
        /// </param>
        public void Horizontal2Equatorial(double tdj, double Azimut, double Altitude,
                                            ref double RA, ref double Dc)
        {


            double h, f, b, c;
            double ST;


            // The inverse of the +180 shift in Equatorial2Horizontal. The input azimuth is
            // north-based.
            Azimut = rmod(Azimut - 180.0, 360.0); // correction from N azimut referential to S
            Azimut = Azimut * rads;
            f = rads * observatory.ObsLatitude;
            b = (Azimut);
            c = (Altitude);
            Altitude *= rads;

            // Atmospheric refraction correction
            if (c > -0.3534193791)
            {
                // Removes refraction from the observed altitude. Here c is the altitude in degrees
                // before the correction.
                Altitude = Math.Min(pid2,
                            Altitude - (rads * obsRefractionCor * (1.0 / Math.Tan(rads * (c + 7.31 / (c + 4.4))))) / 60.0);

            }
            else
            {
                // The same constant that Equatorial2Horizontal adds below its cutoff, here
                // subtracted.
                Altitude -= 0.011284960986588528;
            }

            c = Altitude;

            Dc = Math.Asin(Math.Sin(f) * Math.Sin(c) - Math.Cos(f) * Math.Cos(c) * Math.Cos(b));

            h = Math.Atan2(Math.Sin(b), (Math.Cos(b) * Math.Sin(f) + Math.Tan(c) * Math.Cos(f)));

            // Brings the hour angle into 0..2pi, then converts it to hours (divide by 15).
            h = (degs * rmod(h + pi2, pi2) / 15.0);

            ST = SideralTime(tdj);

            RA = ST - h;
            if (RA < 0.0)
            {
                RA += 24.0;
            }

            Dc *= degs;

        }



        /// <summary>
        /// Converts equatorial celestial position (RA and DEC) to
        /// ecliptic position (ecliptic longitude and latitude). longitde and latitude
        /// are given by reference.
        /// </summary>
        /// <param name="tdj">
        /// Julian day time.
        /// </param>
        /// <param name="RA">
        /// Right Ascension in hours.
        /// </param>
        /// <param name="DC">
        /// DECL in degrees.
        /// </param>
        /// <param name="ecllongitude">
        /// Ecliptic longitude in degrees, given by reference.
        /// </param>
        /// <param name="ecllatitude">
        /// Ecliptic latitude in degreees, given be reference.
        /// </param>
        public void Equatorial2Ecliptic(double tdj, double RA, double DC,
            ref double ecllongitude, ref double ecllatitude)
        {
            double of, LO, LA;

            of = rads * Ecliptic(tdj);
            RA = RA * 15.0 * rads;
            DC = DC * rads;

            // Atan only covers -90..90 degrees. The quadrant is repaired below by comparing the
            // result with the RA.
            LO = Math.Atan(Math.Tan(RA) * Math.Cos(of)
                + (Math.Tan(DC) * Math.Sin(of) / Math.Cos(RA)));

            if (LO < 0.0)
            {
                LO = LO + pi2;
            }

            LO *= degs;

            double dLo;
            // Angle returns a value in -180..180 and this takes its absolute value, so dLo is
            // never negative. Only the > 90 test can ever fire.
            dLo = Math.Abs(Angle(LO, (RA * degs)));
            if (dLo < -90.0)
            {
                LO += 180.0;
            }
            // The result is more than 90 degrees from the RA, so it is in the opposite half-circle
            // and is flipped by 180.
            if (dLo > 90.0)
            {
                LO += 180.0;
            }

            if (LO > 360.0)
            {
                LO -= 360.0;
            }

            LA = (Math.Asin(Math.Sin(DC) * Math.Cos(of) - Math.Cos(DC) * Math.Sin(of) * Math.Sin(RA)));

            ecllongitude = LO;
            ecllatitude = LA * degs;
        }


        /// <summary>
        /// Converts celestial ecliptic position (longitude and latitude)
        /// to equatorial position (Right Ccention and Declination)
        /// </summary>
        /// <param name="tdj">
        /// Julian day time
        /// </param>
        /// <param name="ecllongitude">
        /// Ecliptic longitude in degrees
        /// </param>
        /// <param name="ecllatitude">
        /// Ecliptic latitude in degrees.
        /// </param>
        /// <param name="RA">
        /// Right CCension in hours.
        /// </param>
        /// <param name="DC">
        /// Decclination in degrees
        /// </param>
        public void Ecliptic2Equatorial(double tdj, double ecllongitude, double ecllatitude,
                    ref double RA, ref double DC)
        {
            double of, LO, LA;

            of = rads * Ecliptic(tdj);
            LO = ecllongitude * rads; 
            LA = ecllatitude * rads;

            // Same quadrant handling as in Equatorial2Ecliptic: Atan is folded, then corrected
            // against the longitude.
            RA = Math.Atan((Math.Tan(LO) * Math.Cos(of)) - 
                            (Math.Tan(LA) * Math.Sin(of) / Math.Cos(LO)));


            if (RA < 0.0)
            {
                RA = RA + pi2;
            }

            RA = RA * degs;

            double dRa;
            dRa=Math.Abs(Angle(degs*LO, RA));

            if (dRa < -90.0)
            { 
                RA = RA + 180.0; 
            } 
            if (dRa > 90.0) 
            { 
                RA = RA + 180.0;
            }

            if (RA > 360.0)
            {
                RA = RA - 360.0;
            }

            RA = RA / 15.0;

            DC = degs * (Math.Asin(Math.Sin(LA) * Math.Cos(of) +
                                Math.Cos(LA) * Math.Sin(of) * Math.Sin(LO)));
        }


        /// <summary>
        /// Converts from spherical coordinates and radius to rectangular XYZ.
        /// https://en.wikipedia.org/wiki/Cartesian_coordinate_system
        /// https://en.wikipedia.org/wiki/Spherical_coordinate_system
        /// </summary>
        /// <param name="X">
        /// Rectangular X value, given by reference.
        /// </param>
        /// <param name="Y">
        /// Rectangular Y value, given by reference.
        /// </param>
        /// <param name="Z">
        /// Rectangular Z value, given by reference.
        /// </param>
        /// <param name="RA">
        /// Right Ascension.
        /// </param>
        /// <param name="DC">
        /// Declniation
        /// </param>
        /// <param name="r">
        /// Radius.
        /// </param>
        public void Esferic2Rect(ref double X, ref double Y, ref double Z, double RA, double DC, double r)
        {
            RA = RA * 15.0 * rads;
            DC *= rads;

            X = r * (Math.Cos(RA) * Math.Cos(DC));
            Y = r * (Math.Sin(RA) * Math.Cos(DC));
            Z = r * Math.Sin(DC);
        }

        /// <summary>
        /// Converts from XYZ rectangular to spherical with RA and DEC.
        /// </summary>
        /// <param name="X">Rectangular X value</param>
        /// <param name="Y">Rectangular Y value</param>
        /// <param name="Z">Rectangular Z value</param>
        /// <param name="RA">Right Ascension, given by reference</param>
        /// <param name="DC">Declination, given by reference</param>
        /// <param name="r">Radius, given by reference</param>
        public void Rect2Esferic(double X, double Y, double Z, ref double RA, ref double DC, ref double r)
        {
            r = Math.Sqrt(X * X + Y * Y + Z * Z);
            // RA in hours. For example, Atan2 of -90 degrees becomes 270 degrees, which is 18 h.
            RA = rmod(degs * Math.Atan2(Y, X), 360.0) / 15.0;
            DC = degs * Math.Atan2(Z, Math.Sqrt(X * X + Y * Y));
        }


        /// <summary>
        /// Return the hour angle H given a RA position using 
        /// system time, also using TDJ Julian Day time.
        /// </summary>
        /// <param name="RA">Right Ascension</param>
        /// <returns>Hour angle</returns>
        public double HourAngle(double RA)
        {
            double JD;
            JD=JulianDay(); 

            return (HourAngle(JD, RA));
        }

        /// <summary>
        /// Return the hour angle H given a RA position using JDay
        /// </summary>
        /// <param name="day"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="hour"></param>
        /// <param name="RA"></param>
        /// <returns></returns>
        public double HourAngle(int day, int month, int year, double hour, double RA)
        {
            
            double JD;
            JD=JulianDay(day, month, year, hour); 

            return (HourAngle(JD, RA));

        }

        /// <summary>
        /// Returns the hour angle H given the 
        /// </summary>
        /// <param name="tdj"></param>
        /// <param name="RA"></param>
        /// <returns></returns>
        public double HourAngle(double tdj, double RA)
        {

            double TS;

            // Local sidereal time minus RA. It is wrapped into the range 0..24 h below.
            TS=SideralTime(tdj) - RA;

            while (TS < 0.0)
            {
                TS = TS + 24.0;
            }

            // After the loop TS is non-negative, so subtracting whole days leaves 0 <= TS < 24.
            return TS - (int)(TS / 24.0) * 24.0;
            
        }

        public double RAFromHourAngle(double tdj, double HA)
        {
        
            double RA;
        
            RA= SideralTime(tdj) - HA;

            while (RA < 0.0)
            {
                RA = RA + 24.0;
            }

            return RA - (int)(RA / 24.0) * 24.0;
            
        }
        //*****************************
        // Screen convertions

        /// <summary>
        /// Convert screen position to celestial equatorial position
        /// based on center RA and DEC and screen 
        /// </summary>
        /// <param name="xScreen">x screeen position</param>
        /// <param name="yScreen">y screen position</param>
        /// <param name="RaCenter">Center right ascenstion</param>
        /// <param name="DecCenter">Center Declination</param>
        /// <param name="RaScreen">Screen Right Ascenstion, given by reference</param> 
        /// <param name="DecScreen">Screnn declination, given by referece</param>
        public void Screen2Eq(double xScreen, double yScreen, 
                              double RaCenter, double DecCenter, 
                              ref double RaScreen, ref double DecScreen)
        {
            double xp, yp, ra1, dc1, ra2, dc2, dr, a;

            xp = 0;
            yp = 0;

            Screen2xy(xScreen, yScreen, ref xp, ref yp);

            // Screen2xy gives arc seconds. Dividing x by 54000 (3600 × 15) and then applying rads
            // gives radians of RA measured in hours times 15.
            ra1 = rads * xp / 54000.0;
            dc1 = rads * yp / 3600.0;

            // Angle of screen position

            dr = pid2 - Math.Sqrt(ra1 * ra1 + dc1 * dc1);
            a = Math.Atan2(ra1, dc1);

            dc1 = rads * DecCenter; // DecCenter 

            // Angle of celestial position
            dc2 = (Math.Asin(Math.Sin(dc1) * Math.Sin(dr) - Math.Cos(dc1) * Math.Cos(dr) * Math.Cos(a))) + 1.0E-09;
            ra2 = Math.Atan2(Math.Cos(dr) * Math.Sin(a), (Math.Cos(dc1) * Math.Sin(dr) + Math.Sin(dc1) * Math.Cos(dr) * Math.Cos(a)));

            ra1 = rads * RaCenter - ra2 - 1.0E-09f; // RaCenter

            // rmod wraps the value to 0..24 before it is used as hours.
            RaScreen = rmod(degs * ra1, 24.0);
            DecScreen = degs * dc2;

            if (DecScreen > 90.0)
            {
                DecScreen = 180.0 - DecScreen;
            }

        }

        public void Eq2xy(double RaScreen, double DecScreen,
                             double RaCenter, double DecCenter,
                             ref double x, ref double y)
        {
            double xp, arco;
            double sdec1, sdec2, cdec1, cdec2, srad;


            RaCenter *= (15.0 * rads);
            RaScreen *= (15.0 * rads);
            DecCenter *= rads;
            DecScreen *= rads;

            xp = RaCenter - RaScreen;

            sdec1 = Math.Sin(DecCenter);
            sdec2 = Math.Sin(DecScreen);
            cdec1 = Math.Cos(DecCenter);
            cdec2 = Math.Cos(DecScreen);

            srad = Math.Cos(xp);
            // The tiny bias keeps the argument of Acos just below 1 at the center. Dividing by
            // Sin(arco) afterwards still gives the limit of 1 instead of 0/0.
            arco = Math.Acos(sdec1 * sdec2 + cdec1 * cdec2 * srad - .000000000001);
            // Azimuthal equidistant scaling: arco/sin(arco) expands the projected offsets so the
            // radial distance is the true angular distance.
            arco /= Math.Sin(arco);
            // x and y are in arc seconds: degrees times 3600.
            x = degs * arco * cdec2 * Math.Sin(xp) * 3600.0;
            y = degs * arco * (sdec2 * cdec1 - cdec2 * sdec1 * srad) * 3600.0 ;
        }


        public void Screen2xy(double xScreen, double yScreen, ref double x, ref double y)
        {
            // Rotates by the camera angle and scales by arc seconds per pixel. The result is in
            // Screen2Eq's frame, whose y is the negative of Eq2xy's, so Screen2Eq and Eq2xy
            // followed by xy2Screen are the inverse pair.
            x = -xScreen * cosang * arcSecPerPixelX - yScreen * sinang * arcSecPerPixelY * invertDCAxis;
            y = -xScreen * sinang * arcSecPerPixelX + yScreen * cosang * arcSecPerPixelY * invertDCAxis;

        }

        public void xy2Screen(double x, double y, ref double xScreen, ref double yScreen)
        {
            // Takes Eq2xy's offsets, whose y is opposite to Screen2xy's. It is exact only when
            // invertDCAxis is +1 or -1.
            xScreen = -((x * cosang - y * sinang) / arcSecPerPixelX);
            yScreen = -((x * sinang + y * cosang) * invertDCAxis) / arcSecPerPixelY;

        }

        //**************************
        // Time and date conversions
        public double SideralTime(int day, int month, int year)
        {
            double jd0;
            jd0 = JulianDay(day, month, year, 0.0);
            return (SideralTime(jd0, 0.0));
        }

        public double SideralTime(int day, int month, int year, double hour)
        {

            double jd0;

            jd0 = JulianDay(day, month, year, 0.0);

            return (SideralTime(jd0, hour));

        }

        public double SideralTime(double JD)
        {

            double jd0;
            double hour;

            // Julian days start at noon. jd0 is the preceding 0h UT, so hour runs over 0..24.
            jd0 = Math.Floor(JD) + 0.5;
            hour = (JD - jd0) * 24.0;

            if (hour < 0.0)
            {
                jd0 -= 1.0;
                hour += 24.0;
            }

            return (SideralTime(jd0, hour));

        }

        public double SideralTime(double jd0, double hour)
        {

            double t, tt, ST;

            t = (jd0 - jd2000) / 36525.0;
            // Greenwich mean sidereal time at 0h UT, in degrees. t is Julian centuries from J2000.
            tt = 100.46061706542969 + (36000.76953125 * t) + (0.0003879329888150096 * t * t) - (t * t * t / 38710000);

            // Longitude is subtracted, so the code treats ObsLongitude as positive toward the
            // west. The factor 1.00273... converts UT hours to sidereal hours.
            ST = rmod(tt - observatory.ObsLongitude + 1.0027378797531128 * hour * 15.0, 360.0) / 15.0;
            return ST;

        }

        public double HourFromST(int day, int month, int year, double SidTime)
        {

            double t, tt, jd0;
            double Hora;

            jd0 = JulianDay(day, month, year, 0.0);
            t = (jd0 - jd2000) / 36525.0;
            tt = 100.46061706542969 + (36000.76953125 * t) + (0.0003879329888150096 * t * t) - (t * t * t / 38710000);

            // Inverts SideralTime(jd0, hour) for the given day. The result is UT hours in 0..24.
            Hora = rmod(((SidTime - rmod((tt - observatory.ObsLongitude), 360.0) / 15.0) / 1.0027378797531128), 24.0);

            return Hora;
        }



        /// <summary>
        /// Return Julian Day given a system time.
        /// </summary>
        /// <returns>
        /// Julian day time
        /// </returns>
        public double JulianDay(DateTime date)
        {
            // Converts to UTC first; a Kind of Unspecified is treated as local time. Milliseconds
            // are dropped.
            DateTime utcDate= date.ToUniversalTime();
            double hour;
            hour=utcDate.Hour + (utcDate.Minute / 60.0) + (utcDate.Second / 3600.0);
            return (JulianDay(utcDate.Day, utcDate.Month, utcDate.Year, hour));
        }

        public double JulianDay()
        {
            DateTime utcDate = DateTime.Now.ToUniversalTime();
            double hour;
            hour = utcDate.Hour + (utcDate.Minute / 60.0) + (utcDate.Second / 3600.0);
            return (JulianDay(utcDate.Day, utcDate.Month, utcDate.Year, hour));
        }

        public double JulianDay(int day, int month, int year, double hour)
        {
            int y, m;
            int A;

            // Utility
            y = year;
            m = month;

            // January and February count as months 13 and 14 of the previous year, so the leap day
            // falls at the end of the year.
            if (m <= 2)
            {
                y -= 1;
                m += 12;
            }
            else
            {
                y = year;
                m = month;
            }
            /* Considering Julian Calendar */
            if (((year * 10000) + (month * 100) + day) >= 15821015)
                A = 2 - (y / 100) + ((y / 100) / 4);
            else
                A = 0;

            // The 1720994.5 offset places the day start at midnight. For example, 1 January 2000
            // at 12 h gives 2451545.0.
            return (A + (int)(365.25f * y) + (int)(30.6001f * (m + 1)) + day + 1720994.5f + (hour / 24.0));

        }

        /// <summary>
        /// Conver a given Julian Day to a date in year, month, day, and universal hour.
        /// The parameters year, month, day, and hour are given by reference.
        /// </summary>
        /// <param name="JD">
        /// Julian day.
        /// </param>
        /// <param name="day">
        /// Day of a month.
        /// </param>
        /// <param name="month">
        /// Month of the year.
        /// </param>
        /// <param name="year">
        /// Year.
        /// </param>
        /// <param name="hour">
        /// Universal hour in hour decimal fraction, such as 12.5h means 12 hours 
        /// and 30 minutes.
        /// </param>
        public void DateFromJD(double JD, ref int day, ref int month, ref int year, ref double hour)
        {
            double A;
            double B, C, E, F;

            A = JD + 0.5;
            
            // 2299161 is the first Gregorian day, 1582-10-15. Earlier JDs skip the century
            // correction.
            bool gregorianCalendar = (int)A >= 2299161;

            A = JD + 32082.5;

            if (gregorianCalendar)
            {
                B = A + Math.Floor(A / 36525.0) - Math.Floor(A / 146100.0) - 38.0;
                if (JD >= 1830691.5)
                    B += 1.0;
                A += Math.Floor(B / 36525.0) - Math.Floor(B / 146100.0) - 38.0;
            }

            C = Math.Floor(A + 123.0);
            E = Math.Floor((C - 122.2) / 365.25);
            F = Math.Floor((C - Math.Floor(365.25 * E)) / 30.6001);

            month = (int)Math.Round(F - 1.0);
            
            if (month > 12)
                month -= 12;
            
            day = (int)Math.Round(C - Math.Floor(365.25 * E) - Math.Floor(30.6001 * F));
            year = (int)Math.Round(E + Math.Floor((F - 2.0) / 12.0) - 4800.0);
            // Hours since the preceding midnight, in the range 0..24.
            hour = (JD - Math.Floor(JD + 0.5) + 0.5) * 24.0;
        }

        /// <summary>
        /// Conver a given Julian Day to a date in year, month, day, and universal hour.
        /// </summary>
        /// <param name="JD">
        /// Julian day.
        /// </param>
        /// <returns>
        /// Date in DateFormat.
        /// </returns>
        public DateTime DateFromJD(double JD)
        {
            double A;
            double B, C, E, F;
            int day, month, year;
            double hour;

            A = JD + 0.5;

            bool gregorianCalendar = (int)A >= 2299161;

            A = JD + 32082.5;

            if (gregorianCalendar)
            {
                B = A + Math.Floor(A / 36525.0) - Math.Floor(A / 146100.0) - 38.0;
                if (JD >= 1830691.5)
                    B += 1.0;
                A += Math.Floor(B / 36525.0) - Math.Floor(B / 146100.0) - 38.0;
            }

            C = Math.Floor(A + 123.0);
            E = Math.Floor((C - 122.2) / 365.25);
            F = Math.Floor((C - Math.Floor(365.25 * E)) / 30.6001);

            month = (int)Math.Round(F - 1.0);

            if (month > 12)
                month -= 12;

            day = (int)Math.Round(C - Math.Floor(365.25 * E) - Math.Floor(30.6001 * F));
            year = (int)Math.Round(E + Math.Floor((F - 2.0) / 12.0) - 4800.0);
            hour = (JD - Math.Floor(JD + 0.5) + 0.5) * 24.0;

            // Rounded to the nearest second, so a JD from JulianDay gives its time back.
            // Throws if the year is outside 1..9999, which DateTime cannot hold.
            return (new DateTime(year, month, day).AddSeconds(Math.Round(hour * 3600.0)));

        }


        /***
         * 
         * Rise, culmination and set of a celestial object given its
         * position in equatorial coordinates RA and DEC, Julian day time
         * and the type of object:
         * 
         * oType: 0 - Stars
         *        1 - Sun
         *        2 - Moon
         *        
         * All times are given in hours in UTC time.
         * 
         ***/

        /// <summary>
        /// Calculates rise, culmination, and set times in hours for an given object in celestial position (RA and DEC).
        /// </summary>
        /// <param name="typeobj">
        /// 0  = Stars times
        /// 1  = Sun Time
        /// 2  = Moon Time
        /// </param>
        /// <param name="tdj">
        /// Julian day time
        /// </param>
        /// <param name="RA">
        /// Right Ascension in hours
        /// </param>
        /// <param name="DC">
        /// DECl in degrees
        /// </param>
        /// <param name="rise">
        /// Rise time in hours.
        /// </param>
        /// <param name="culmination">
        /// Culmination time in hours
        /// </param>
        /// <param name="set">
        /// Set time in hours
        /// </param>
        public void RiseCulminationSet(int typeobj, double tdj, double RA, double DC, ref double rise, 
            ref double culmination, ref double set)
        {

            // Standard altitudes in degrees, indexed by typeobj: 0 = star, 1 = Sun, 2 = Moon. Any
            // other index throws.
            double[] elev = { -0.5667f, -0.8333f, 0.125 };

            int Ano = 0;
            int Mes = 0;
            int Dia = 0;
            double Hora = 0.0;

            // Only the date part is used, because the calculation is based on sidereal time at 0h
            // UT of that day.
            DateFromJD(tdj, ref Dia, ref Mes, ref Ano, ref Hora);

            double ST = rads * 15.0 * SideralTime(Dia, Mes, Ano); // Sideral time in Greenwich

            double Dec = DC * rads;
            double AR = RA * 15.0 * rads;
            double lat = observatory.ObsLatitude * rads;  // Latitude of observatory
            double phi;



            // Rise and Set time calculation

            double hc = elev[typeobj] * rads;
            double H = 0.0;

            // Cosine of the hour angle at which the object reaches altitude hc. A magnitude above
            // 1 means it never rises or never sets.
            double Cosha = ((Math.Sin(hc) - (Math.Sin(lat) * Math.Sin(Dec))) / (Math.Cos(lat) * Math.Cos(Dec)));

            if (Math.Abs(Cosha) <= 1.0)
            {

                H = Math.Acos(Cosha);

                {

                    double m0, m1, m2;
                    double dt, TH, A;

                    // The m values are day fractions: m0 is transit, m1 rise and m2 set. They are
                    // wrapped into 0..1 below.
                    m0 = (AR - ST) / pi2;
                    m1 = m0 - (H / pi2);
                    m2 = m0 + (H / pi2);

                    if (m0 < 0.0) m0 += 1.0;
                    if (m0 > 1.0) m0 -= 1.0;
                    if (m1 < 0.0) m1 += 1.0;
                    if (m1 > 1.0) m1 -= 1.0;
                    if (m2 < 0.0) m2 += 1.0;
                    if (m2 > 1.0) m2 -= 1.0;

                    // 6.3003882... is 2pi × 1.0027379, the sidereal angle gained per solar day in
                    // radians.
                    TH = (ST + (6.300388262557062 * m2));
                    A = TH - AR;

                    phi = (degs) * Math.Asin((Math.Sin(rads * observatory.ObsLatitude) * Math.Sin(Dec) +
                          Math.Cos(rads * observatory.ObsLatitude) * Math.Cos(Dec) * Math.Cos(A)));


                    // A one-step correction of m toward the exact moment the object reaches the
                    // standard altitude.
                    dt = (phi - elev[typeobj]) / ((360.0) * Math.Cos(Dec) * Math.Cos(rads * observatory.ObsLatitude) * Math.Sin(A));
                    // Set time
                    set = (m2 + dt) * 24.0;

                    TH = (ST + (6.300388262557062 * m0));
                    A = TH - AR;
                    dt = -(A / (pi2));

                    // Culmination time
                    culmination = rmod((m0 + dt) * 24.0 + 24, 24.0);

                    // Keeps culmination on the same side of the day as m0 before the final wrap.
                    if ((culmination < 10.0) && (m0 > 0.6))
                        culmination += 24.0;
                    

                    if ((culmination > 14.0) && (m0 < 0.4))
                        culmination -= 24.0;
                    

                    TH = (ST + (6.300388262557062 * m1));
                    A = TH - AR;

                    phi = (degs) * Math.Asin((Math.Sin(rads * observatory.ObsLatitude) * Math.Sin(Dec) +
                          Math.Cos(rads * observatory.ObsLatitude) * Math.Cos(Dec) * Math.Cos(A)));


                    dt = (phi - elev[typeobj]) / ((360.0) * Math.Cos(Dec) * Math.Cos(rads * observatory.ObsLatitude) * Math.Sin(A));
                    // Rise time
                    rise = (m1 + dt) * 24.0;
                }

            }
            else
            {

                set = 0.0;
                rise = 0.0;

                // With no crossing of hc, a declination on the same side as the latitude is
                // treated as never setting, so only a culmination is reported. The opposite case
                // is treated as never rising and everything stays 0. The comparison mixes Dec in
                // radians with latitude in degrees, but only the signs matter.
                if (Math.Sign(Dec) == Math.Sign(observatory.ObsLatitude))
                {
                    double m0;
                    double dt, TH, A;

                    m0 = (AR - ST) / pi2;
                    TH = (ST + (6.300388262557062 * m0));
                    A = TH - AR;


                    dt = -(A / (pi2));

                    culmination = rmod((m0 + dt) * 24.0 + 24, 24.0);


                }
                else
                {
                    culmination = 0.0;
                }

            }

            // All outputs are wrapped to 0..24 UT hours. A result of 0 is also the value used for
            // "no event".
            rise = rmod(rise, 24.0);
            set = rmod(set, 24.0);
            culmination = rmod(culmination, 24.0);
        }

        #region Observatory

        public ObservatoryLocation Observatory
        {
            // Assigning a new location recomputes the derived constants. Changing the fields of
            // the existing object does not.
            set
            {
                observatory = value;
                SetObservatoryConst();
            }
            get
            {
                return observatory;
            }
        }
        
        private void SetObservatoryConst()
        {
            double u;

            // 0.99664... is the polar-to-equatorial axis ratio of the Earth, and a is the
            // equatorial radius in meters. ObsAltitude is taken in meters.
            double F = 0.9966471791267395;
            double a = 6378140.0;

            u = rads * observatory.ObsLatitude;
            double fi = Math.Atan(F * Math.Tan(u));
            obsRoSinPhi = F * Math.Sin(fi) + observatory.ObsAltitude / a * Math.Sin(u);
            obsRoCosPhi = Math.Cos(fi) + observatory.ObsAltitude / a * Math.Cos(u);

            // Refraction scale factor: 1 at 1010 hPa and 10 °C.
            obsRefractionCor = (observatory.ObsPressure / 1010.0) * (283.0 / (273.0 + observatory.ObsTemperature));
            obsHorizonDepression = (-rads * Math.Sqrt(observatory.ObsAltitude) * 0.02930999919772148 + 0.011284960986588528);


        }




        #endregion
        #region Camera and Relief

  
        public double CameraAngle
        {
            get
            {
                return (cameraAngle);
            }
            set
            {
                // Cosine and sine are cached here, so the screen conversions must only read cosang
                // and sinang.
                cameraAngle = value;
                cosang = Math.Cos(cameraAngle);
                sinang = Math.Sin(cameraAngle);
            }
        }

         public double InvertDCAxis
        {
            get
            {
                return (invertDCAxis);
            }
            set
            {
                invertDCAxis = value;
            }
        }

        public double ArcSecPerPixelX
        {
            set
            {
                arcSecPerPixelX = value;
            }
        }

        public double ArcSecPerPixelY
        {
            set
            {
                arcSecPerPixelY = value;
            }
        }


        #endregion

        #region Paralaze and Refraction


        public void Paralaxe(double JDref, double JDcur, double sideraltime,
         double dist, double ar1, double dc1,
         ref double ar, ref double dc, ref double q)
        {
            double u, X, nX, nY, nZ;
            // The Earth equatorial radius expressed in AU, so dist must be in AU and u is the
            // horizontal parallax sine.
            double k = 4.263451410224661e-05;

            // Paralaxe
            Precession(JDref, JDcur, ar1, dc1, ref ar1, ref dc1);

            X = rads * (sideraltime - ar1) * 15.0;
            dc1 = dc1 * rads;
            u = k / dist;


            nX = Math.Cos(dc1) * Math.Sin(X);
            nY = (Math.Cos(dc1) * Math.Cos(X)) - obsRoCosPhi * u;
            nZ = (Math.Sin(dc1) - (obsRoSinPhi * u));

            q = Math.Sqrt((nX * nX) + (nY * nY) + (nZ * nZ));
            // Topocentric RA, given as local sidereal time minus the topocentric hour angle. It is
            // wrapped to 0..24 h below.
            ar = degs * ((rads * sideraltime * 15.0) - Math.Atan2(nX, nY)) / 15.0;

            while (ar < 0.0)
            {
                ar = ar + 24.0;
            }
            ar = Range24(ar);
            dc = degs * Math.Asin(nZ / q);

            Precession(JDcur, JDref, ar, dc, ref ar, ref dc);
        }


        /// <summary>
        /// Calculates the precession from one date to another. 
        /// This calculation do not consider paralaxe and aberration.
        /// Notation and convertion according
        /// J. Meeus book "Astronomical Algorithms" page 133.
        /// </summary>
        /// <param name="ti">
        /// Initial julian day
        /// </param>
        /// <param name="tf">
        /// Julian day to precessed.
        /// </param>
        /// <param name="AR">
        /// Right ascension in hours, MM.mm
        /// </param>
        /// <param name="DC">
        /// Declination in degrees, gDD.dd
        /// </param>
        /// <param name="ARp">
        /// Corrected Right ascension.
        /// Out parameter.
        /// </param>
        /// <param name="DCp">
        /// Corrected Declination.
        /// Out parameter.
        /// </param>
        public void Precession(double ti, double tf, double AR, double DC, ref double ARp, ref double DCp)
        {

            // nao faz nada
            if (ti == tf)
            {
                ARp = AR;
                DCp = DC;
                return;
            }

            double T, t;
            double sinx, siny, sinap;

            double zeta, z, theta;

            AR = AR * 15.0 * rads;
            DC *= (rads);

            // T is the starting epoch and t is the interval, both in Julian centuries. Each angle
            // polynomial is in arc seconds.
            T = (ti - jd2000) / 36525.0;
            t = (tf - ti) / 36525.0;

            zeta = rads * ((2306.2181 + 1.39656 * T - 0.000139 * T * T) * t +
                (0.30188 - 0.000344 * T) * t * t + 0.017998 * t * t * t) / 3600.0;


            z = rads * ((2306.2181 + 1.39656 * T - 0.000139 * T * T) * t +
                (1.09468 + 0.000066 * T) * t * t + 0.018203 * t * t * t) / 3600.0;

            theta = rads * ((2004.3109 - 0.85330 * T - 0.000217 * T * T) * t -
                (0.42665 + 0.000217 * T) * t * t - 0.041833 * t * t * t) / 3600.0;

            sinx = Math.Cos(DC) * Math.Sin(AR + zeta);
            siny = Math.Cos(theta) * Math.Cos(DC) * Math.Cos(AR + zeta) - Math.Sin(theta) * Math.Sin(DC);
            sinap = (Math.Sin(theta) * Math.Cos(DC) * Math.Cos(AR + zeta) + Math.Cos(theta) * Math.Sin(DC));

            // Clamps the value into the domain of Asin, because rounding can push it past ±1.
            T = sinap;
            if (T > 1.0) T = 1.0;
            if (T < -1.0) T = -1.0;

            DCp = degs * Math.Asin(T);
            ARp = Math.Atan2(sinx, siny) + z;
            // Shifts the RA into 0..2pi and converts it to hours.
            ARp = (degs * rmod(ARp + pi2, pi2) / 15.0);
        }



        /// <summary>
        /// Calculates the apparent equatorial coordinates from
        /// the mean equatorial coordinates by applying nutation
        /// and abberation.
        /// Put the result in RA and DC.
        /// </summary>
        /// <param name="td0"></param>
        /// <param name="sunl"></param>
        /// <param name="ra"></param>
        /// <param name="dc"></param>
        public void ApparentEquatorial(double td0, double sunl, ref double ra, ref double dc)
        {
            double sin_ar = 0, cos_ar = 0, sin_dc = 0, cos_dc = 0;
            double sin_sunl = 0, cos_sunl = 0;
            double sin_abp = 0, cos_abp = 0;
            double sin_om = 0, cos_om = 0;
            double nutl = 0, nutd = 0;
            double abe = 0, abp = 0;
            double eps;

            double RA = 0, Dec = 0;

            double dalfa;
            double ddelta;

            Nutation(td0, ref nutl, ref nutd);
            Aberration(td0, ref abe, ref abp);
            eps = Ecliptic(td0);

            sincos(ra * 15 * rads, ref sin_ar, ref cos_ar);
            sincos(dc * rads, ref sin_dc, ref cos_dc);
            sincos(eps * rads, ref sin_om, ref cos_om);
            sincos(sunl * rads, ref sin_sunl, ref cos_sunl);
            sincos(abp, ref sin_abp, ref cos_abp);

            // Alfa zero point
            if (Math.Abs(dc) < 89.0)
            {
                dalfa = nutl * (cos_om + sin_om * sin_ar * Math.Tan(dc * rads)) -
                            nutd * (cos_ar * Math.Tan(dc * rads));

                ddelta = nutl * (sin_om) * (cos_ar) + nutd * sin_ar;

                ra += (degs * dalfa / 15.0);
                dc += (degs * ddelta);

            }
            else
            {

                // 1. Getting the ecliptic position ignoring Nutation
                Equatorial2Ecliptic(td0, ra, dc, ref RA, ref Dec);

                // 2. Applying nutation in the ecliptic coordinates          .
                RA += nutl;
                Dec += nutd;

                // 3. Getting back equatorial coordinates to apply abberation later.
                Ecliptic2Equatorial(td0, RA, Dec, ref ra, ref dc);
            }

            // Aberration correction time.
            double tg = Math.Tan(eps * rads);

            // Trigonometric terms computed before the nutation shift are reused here.
            dalfa = -abek * ((cos_ar * cos_sunl * cos_om) + (sin_ar * sin_sunl)) / cos_dc +
                                   (abe * abek * ((cos_ar * cos_abp * cos_om) + (sin_ar * sin_abp))) / cos_dc;

            ddelta = -abek * ((cos_sunl * cos_om) * (tg * cos_dc - sin_ar * sin_dc) + (cos_ar * sin_dc * sin_sunl))
                    + (abe * abek * (cos_abp * cos_om * (tg * cos_dc - sin_ar * sin_dc) + cos_ar * sin_dc * sin_abp));

            ra += (dalfa * degs) / 15.0;
            dc += (ddelta * degs);
        }

        /// <summary>
        /// Calculates the eccentricity of the Earth's orbit (abe) and the
        /// longitude of its perihelion (abp, in radians), used by the aberration
        /// correction.
        /// </summary>
        /// <param name="td0"></param>
        /// <param name="abe"></param>
        /// <param name="abp"></param>
        public void Aberration(double td0, ref double abe, ref double abp)
        {
            double T;

            T = (td0 - jd2000) / 36525.0;
            abe = 0.0167086161673069 - 4.203700154903345e-05 * T - 1.236000031212825e-07 * T * T;
            abp = rads * (102.93734741210938 + 1.7195299863815308 * T + 0.0004600000102072954 * T * T);
        }

        /// <summary>
        /// Calculates the nutl and nuto delta l and obliquity of the equatorial coordinates.
        /// </summary>
        /// <param name="td0"></param>
        /// <param name="nutl"></param>
        /// <param name="nuto"></param>
        public void Nutation(double td0, ref double nutl, ref double nuto)
        {

            double T;
            double Ohm;
            double l, Lua;

            T = (td0 - jd2000) / 36525.0;

            Ohm = rads * (125.04451751708984 - 1934.13623046875 * T);
            l = rads * (280.46649169921875 + 36000.76953125 * T);
            Lua = rads * (218.31649780273438 + 481267.875 * T);
            nutl = secarc * (-17.2 * Math.Sin(Ohm) - 1.32 * Math.Sin(2 * l) - 0.23 * Math.Sin(2 * Lua) +
                 0.21 * Math.Sin(2 * Ohm));
            nuto = secarc * (9.20 * Math.Cos(Ohm) + 0.57 * Math.Cos(2 * l) + 0.10 * Math.Cos(2 * Lua) -
                 0.09 * Math.Cos(2 * Ohm));

        }

        /// <summary>
        /// Based on Jean Meeus page 147
        /// Calculate the obliquity for the ecliptic given a julian day.
        /// Obliquity is in degrees.
        /// </summary>
        /// <param name="jdt"></param>
        /// <returns></returns>
        private double Ecliptic(double jdt)
        {
            double U;
            double eps;
            // U is in units of 10000 Julian years. The polynomial gives arc seconds, which the
            // division by 3600 turns into degrees.
            U = (jdt - jd2000) / 3652500.0;
            eps = eps2000 +
                (-4680.93 * U -
            1.55 * U * U +
            1999.25 * Math.Pow(U, 3) -
            51.38 * Math.Pow(U, 4) -
            249.67 * Math.Pow(U, 5) -
            39.05 * Math.Pow(U, 6) +
            7.12 * Math.Pow(U, 7) +
            27.87 * Math.Pow(U, 8) +
            5.79 * Math.Pow(U, 9) +
            2.45 * Math.Pow(U, 10)) / (3600.0);

            return eps;
        }

        /***
         * Angle between two coordinates (-180 .. 180)
         * Import from Ephemerides (Meeus)
         * 
         ***/
        /// <summary>
        /// Returns the angle between two points.
        /// </summary>
        /// <param name="gr1"></param>
        /// <param name="gr2"></param>
        /// <returns></returns>
        public double Angle(double gr1, double gr2)
        {
            double angle;
            double a, b;
            bool neg;

            neg = false;
            b = gr1;
            a = gr2;

            // Orders the inputs so angle = a - b is non-negative. neg restores the sign of gr2 -
            // gr1.
            if (a < b)
            {
                neg = true;
                angle = a;
                a = b;
                b = angle;
            }

            angle = a - b;

            // Takes the shorter way around the circle. For example, Angle(10, 350) gives 340,
            // which becomes 20, then -20 after the sign is restored.
            if (angle > 180.0)
                angle = 360.0 - angle;
            if (neg)
                angle = -angle;

            return angle;
        }

        /// <summary>
        /// Round n values for 360.
        /// </summary>
        /// <param name="n">
        /// value of degree of coordinates.
        /// </param>
        /// <returns>
        /// Round n for 360.
        /// </returns>
        public double Range360(double n)
        {
            // Truncating toward zero keeps the sign of n. For example, -30 stays -30 rather than
            // becoming 330.
            return n - ((int)(n / 360.0) * 360.0f);
        }


        /// <summary>
        /// Round n to a interva 0-24.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public double Range24(double n)
        {
            return n - ((int)(n / 24.0) * 24.0f);
        }


        /// <summary>
        /// From Meeus Ephemerides.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private double rmod(double x, double y)
        {
            // Truncated remainder, shifted to be non-negative when x < 0. The result is in [0, y)
            // for y > 0.
            x = x - (int)(x / y) * y;
            if (x < 0)
                x = x + y;

            return x;
        }


        private void sincos(double ang, ref double sin, ref double cos)
        {
            sin = Math.Sin(ang);
            cos = Math.Cos(ang);
        }

        #endregion
    }

}
