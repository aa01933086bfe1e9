/*
 * Holds a program version as version, subversion, revision and beta flag, parses and prints it as
 * V<version>.<subversion>.<revision> with an optional trailing B, and compares it with the version
 * compiled into the constants below, ignoring the beta flag.
 */
#region Using directives

using System;

#endregion

namespace RENLALIO
{
	public class MisaLixVersion
	{
		/// <summary>
		/// Compiled-in version that IsUpToDate compares against and CurrentToString prints.
		/// </summary>
		private const int NowVersion = 2;
		private const int NowSubversion = 3;
		private const int NowRevision = 9;
		private const Boolean NowBeta = false;

		public int Version;
		public int Subversion;
		public int Revision;
		public Boolean Beta;

		public MisaLixVersion(int ver, int sub, int rev, Boolean beta)
		{
			Version = ver;
			Subversion = sub;
			Revision = rev;
			Beta = beta;
		}

		/// <summary>
		/// Drops the first character, then reads the parts between dots; any B in the last part
		/// sets Beta and cuts its last character, so "V2.4.1B" gives 2, 4, 1, beta. Any parse
		/// failure leaves 0.0.1, non-beta.
		/// </summary>
		public MisaLixVersion(string ver)
		{
			try
			{
				ver = ver.Substring(1);
				Version = Int32.Parse(ver.Substring(0, ver.IndexOf(".")));
				ver = ver.Substring(ver.IndexOf(".")+1);
				Subversion = Int32.Parse(ver.Substring(0, ver.IndexOf(".")));
				ver = ver.Substring(ver.IndexOf(".")+1);
				Beta = (ver.IndexOf("B") >= 0);
				if (Beta) ver = ver.Substring(0, ver.Length-1);
				Revision = Int32.Parse(ver);
			}
			catch
			{
				Version = 0;
				Subversion = 0;
				Revision = 1;
				Beta = false;
			}
		}

		public MisaLixVersion(MisaLixVersion ver)
		{
			Version = ver.Version;
			Subversion = ver.Subversion;
			Revision = ver.Revision;
			Beta = ver.Beta;
		}

		/// <summary>
		/// True when the compiled version is at least this one. Parts are weighted 1000000 and
		/// 1000, so ordering holds only while subversion and revision stay below 1000: V2.4.1 gives
		/// 2004001, above 2003009, so false.
		/// </summary>
		public Boolean IsUpToDate()
		{
			int ValVersionAactual = Version*1000000 + Subversion*1000 + Revision;
			int ValVersionActual = NowVersion*1000000 + NowSubversion*1000 + NowRevision;
			if (ValVersionActual >= ValVersionAactual) return true;
			else return false;
		}

		/// <summary>
		/// Tests the given version, not this instance.
		/// </summary>
		public Boolean IsUpToDate(MisaLixVersion ver)
		{
			return (ver.IsUpToDate());
		}

		public Boolean IsUpToDate(int version, int subversion, int revision, Boolean beta)
		{
			MisaLixVersion ver = new MisaLixVersion(version, subversion, revision, beta);
			return (ver.IsUpToDate());
		}

		public Boolean IsUpToDate(string version)
		{
			MisaLixVersion ver = new MisaLixVersion(version);
			return (ver.IsUpToDate());
		}

		public override string ToString()
		{
			return ("V" + Version + "." + Subversion + "." + Revision + (Beta ? "B" : ""));
		}

		public string CurrentToString()
		{
			return ("V" + NowVersion.ToString() + "." + NowSubversion.ToString() + "." + NowRevision.ToString());
		}
	}
}
