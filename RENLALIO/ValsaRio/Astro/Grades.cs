using System;

namespace RENLALIO.ValsaRio.Astro
{
    public static class Grades
    {
        /// <summary>
        /// Converts coordinates HH:MM:SS in degrees.
        /// </summary>
        /// <param name="HH">Hours.</param>
        /// <param name="MM">Minutes.</param>
        /// <param name="SS">Seconds.</param>
        /// <returns>Angle in degrees.</returns>
        public static double FromStrHHMMSS(string HH, string MM, string SS)
        {
            double hh = 0, mm = 0, ss = 0;
            if (IsNumeric(HH))
                hh = double.Parse(HH);
            if (IsNumeric(MM))
                mm = double.Parse(MM);
            if (IsNumeric(SS))
                ss = double.Parse(SS);
            // Example: "10","30","36" gives 10 + 0.5 + 0.01 = 10.51. A part that fails IsNumeric
            // counts as 0, so "-5" or "1.5" is silently dropped.
            return hh + (mm / 60) + (ss / 3600);
        }
        
        /// <summary>
        /// Converts degrees to string format ±DD¼MM'SS.s''
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <returns>Angle in string format ±DD¼MM'SS.s''.</returns>
        public static string ToString(double angle)
        {
            return ToString(angle, true, true, true, true, 0, "º", "'", "\"");
        }
        /// <summary>
        /// Converts degrees to string format ±DD¼MM'SS.s"" with N seconds after comma presition.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <param name="SecondsPresition">Seconds number after comma presition.</param>
        /// <returns>Angle in string format ±DD¼MM'SS.s""with N seconds after comma presition.</returns>
        public static string ToString(double angle, int SecondsPresition)
        {
            return ToString(angle, true, true, true, true, SecondsPresition, "º", "'", "''");
        }
        /// <summary>
        /// Converts degrees to string format ±DD%MM'SS.s”” with custom delimiters.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <param name="DegDelim">Degrees delimiter.</param>
        /// <param name="MinDelim">Minutes delimiter.</param>
        /// <param name="SecDelim">Seconds delimiter.</param>
        /// <returns>Angle in string format ±DD%MM'SS.s"" with custom delimiters.</returns>
        public static string ToString(double angle, string DegDelim, string MinDelim, string SecDelim)
        {
            return ToString(angle, true, true, true, true, 0, DegDelim, MinDelim, SecDelim);
        }
        /// <summary>
        /// Converts degrees to string.
        /// </summary>
        /// <param name="angle">Angle in degrees.</param>
        /// <param name="ShowGrads">Show degrees.</param>
        /// <param name="ShowMinutes">Show minutes.</param>
        /// <param name="ShowSeconds">Show seconds.</param>
        /// <param name="ShowSign">Show sign + for positive, - for negative.</param>
        /// <returns>Angle in string format ±DD¼MM'SS.s""</returns>
        public static string ToString(double angle, bool ShowGrads, bool ShowMinutes, bool ShowSeconds, bool ShowSign)
        {
            return ToString(angle, ShowGrads, ShowMinutes, ShowSeconds, ShowSign, 0, "º", "'", "''");
        }
        /// <summary>
        /// Converts degrees to string with custom options.
        /// </summary>
        /// <param name="angle">Angle in degrees</param>
        /// <param name="ShowGrads">Show degrees.</param>
        /// <param name="ShowMinutes">Show minutes.</param>
        /// <param name="ShowSeconds">Show seconds.</param>
        /// <param name="ShowSign">Show sign + for positive, - for negative.</param>
        /// <param name="SecPresition">Seconds number after comma presition.</param>
        /// <param name="DegDelim">Degrees delimiter.</param>
        /// <param name="MinDelim">Minutes delimiter.</param>
        /// <param name="SecDelim">Seconds delimiter.</param>
        /// <returns>Angle in string with custom options.</returns>
        public static string ToString(double angle, bool ShowGrads, bool ShowMinutes, bool ShowSeconds, bool ShowSign, int SecPresition, string DegDelim, string MinDelim, string SecDelim)
        {
            
            // The sign is split off first, so the degree, minute and second parts are all
            // non-negative.
            int g = (int)Math.Abs(angle);
            double m = (Math.Abs(angle) - g) * 60.0;
            double s = (m - (int)m) * 60.0;
            m = (int)m;
            // Rounding can reach 60 seconds, for example 59.96 at zero decimals. That carries into
            // the minutes and then the degrees, so 0.9999999° prints as 01º00'00".
            s = Math.Round(s, SecPresition);
            if (s >= 60)
            {
                s -= 60;
                m++;
                if (m >= 60)
                {
                    m -= 60;
                    g++;
                }
            }

            string txt = "";
            // Negative angles always get "-" whatever ShowSign says. An angle that rounds to zero
            // from below still prints "-".
            if (angle < 0) txt = "-";
            else if (ShowSign) txt = "+";

            if (ShowGrads)
                txt += (g < 10 ? "0" : "") + g.ToString() + DegDelim;
            if (ShowMinutes)
                txt += (((m < 10 ? "0" : "") + m.ToString()).Substring(0, 2) + MinDelim);
            if (ShowSeconds)
                txt += (s < 10 ? "0" : "") + s.ToString("F"+SecPresition.ToString()) + SecDelim;
            return txt;
        }
        /// <summary>
        /// Is a string a number?
        /// </summary>
        /// <param name="s">String to check if is a number.</param>
        /// <returns>true if string is a numeric value.</returns>
        public static bool IsNumeric(string s)
        {
            bool val = s.Length > 0;
            for (int i = 0; i < s.Length; i++)
                val &= char.IsNumber(s, i);
            return val;
        }
        /// <summary>
        /// Gets the angle in degrees from a string in format ±DD¼MM'SS.ssss''
        /// </summary>
        /// <param name="str">String with angle to convert in degrees.</param>
        /// <returns>The angle in degrees.</returns>
        public static double Value(string str)
        {
            double angle = 0;
            double sign = 1;
            if (str[0] == '+') str = str.Substring(1);
            else if (str[0] == '-') { sign = -1; str = str.Substring(1); }
            angle = double.Parse(str.Substring(0, 2));
            angle += double.Parse(str.Substring(3, 2)) / 60.0;
            str = str.Substring(6);
            while (str.Length > 0 && !char.IsDigit(str[str.Length - 1])) str = str.Substring(0, str.Length - 1);
            // Swaps '.' for the current culture's currency decimal separator so that double.Parse
            // accepts it. This assumes the currency separator matches the number separator.
            str = str.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator).Trim();
            angle += double.Parse(str, System.Globalization.NumberStyles.AllowLeadingSign |
                                    System.Globalization.NumberStyles.AllowDecimalPoint |
                                    System.Globalization.NumberStyles.AllowExponent) / 3600.0;
            // The sign is applied after summing, so "-10º30'00" gives -10.5, not -9.5.
            angle *= sign;
            return angle;
        }

    }
}
