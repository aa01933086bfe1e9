/*
 * Converts decimal hours to sexagesimal text and back. Every ToString overload forwards to the
 * eight-argument one. That one splits the magnitude of t into hours, minutes and seconds, rounds
 * the seconds, and carries any overflow upward. When a field is hidden, its value folds into the
 * next smaller field. Value reads the fixed-position text form back into decimal hours.
 */
using System;

namespace RENLALIO.ValsaRio.Astro
{
	/// <summary>
	/// Sexagesimal hour formatting and parsing
	/// </summary>
	public static class Hours
	{
		public static string ToString(double t)
		{
			return ToString(t, true, true, true, 0, "h", "m", "s");
		}

		public static string ToString(double t, int SecondPresition)
		{
			return ToString(t, true, true, true, SecondPresition, "h", "m", "s");
		}

		public static string ToString(double t, bool ShowHours, bool ShowMinutes, bool ShowSeconds)
		{
			return ToString(t, ShowHours, ShowMinutes, ShowSeconds, 0, "h", "m", "s");
		}

		public static string ToString(double t, string HDelim, string MDelim, string SDelim)
		{
			return ToString(t, true, true, true, 0, HDelim, MDelim, SDelim);
		}

		public static string ToString(double t, bool ShowHours, bool ShowMinutes, bool ShowSeconds, int SecondPresition, string HDelim, string MDelim, string SDelim)
		{
			int hours = (int)Math.Abs(t);
			double minutes = (Math.Abs(t)-hours)*60;
			double seconds = (minutes-(int)minutes)*60;
			minutes = (int)minutes;
			// Rounding can reach 60 seconds. For example, t = 1.999999 gives 1h 59m 59.9964s,
			// which rounds to 60 at zero precision and carries up to "02h00m00s".
			seconds = Math.Round(seconds, SecondPresition);
			
			if (seconds >= 60)
			{
				seconds-=60;
				minutes++;
				if (minutes >= 60)
				{
					minutes -= 60;
					hours++;
					if (hours > 24)
						hours -= 24;
				}
			}

			int mLen=2;
			if (!ShowHours)
			{
				// With hours hidden, the minute field widens to fit its digits, so t = 2.5 prints
				// "150m00s".
				minutes += hours*60;
				hours = 0;
				mLen=(minutes<10)?2:minutes.ToString().Length;
			}

			if (!ShowMinutes)
			{
				seconds += minutes*60;
				minutes = 0;
				int sLen=(((int)seconds).ToString().Length);
			}

			// Each shown field is zero-padded to two digits before its delimiter; the hour field
			// is cut to two characters, and seconds keep SecondPresition decimals.
			string retVal="";
			if (ShowHours) 
				retVal += (((hours<10)?"0":"")+hours.ToString()).Substring(0,2) + HDelim;
			if (ShowMinutes) 
				retVal += (((minutes<10)?"0":"")+minutes.ToString()).Substring(0,mLen) + MDelim;
			if (ShowSeconds) 
				retVal += ((seconds<10)?"0":"") + seconds.ToString("F" + SecondPresition.ToString()) + SDelim;

			return retVal;
		}

		/// <summary>
		/// Expects a fixed layout: hours at 0-1, minutes at 3-4 and seconds from index 6. Any
		/// separator chars work, so "05:30:15.5" gives 5 + 0.5 + 15.5/3600 ≈ 5.50431. Trailing
		/// delimiters such as "s" are dropped.
		/// </summary>
		public static double Value(string str)
		{
			double tmp, r;
			tmp = double.Parse(str.Substring(0, 2));
			r = tmp;
			tmp=double.Parse(str.Substring(3, 2));
			r += tmp/60.0;
			str = str.Substring(6);
			while (str.Length > 0 && !char.IsDigit(str[str.Length - 1])) str = str.Substring(0, str.Length - 1);
			// Lets a dot separator parse under the current culture, whose currency decimal
			// separator replaces it.
			str = str.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator);
			str = str.Trim();
			tmp = double.Parse(str, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent);
			r += tmp/3600.0;
			return r;
		}

	}
}
