/*
 * Keeps the program's user settings in public fields, loads them from the SOFTWARE\MisaLix key
 * under HKEY_LOCAL_MACHINE and writes them back there, while observatory and telescope details are
 * read from and written to the database passed to the constructor. The constructor stores the
 * database before calling LoadOptions because loading, and the FirstTime reset it can fall back
 * to, both query it. LoadOptions supplies defaults for some missing or unreadable values, and any
 * failure it does not catch locally sends it to FirstTime, which assigns defaults and saves them
 * through SaveOptions. FromProgramOptions makes a working copy, and CheckVersion compares the
 * published release with MisaLixVersion's compiled version.
 */
using System;
using RENLALIO.ValsaRio.Astro;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Net;
using System.IO;
using System.Collections;
using RENLALIO.Camera;
using RENLALIO.i18n;

namespace RENLALIO
{
	public class ProgramOptions
	{
		//Database
	
		private RENLALIO.Database.eqDatabase db;

		//General params

		public bool showZENRILIO;
		public string Language;
		public bool EQABetatester;
		public bool EQAVersionCheck;

		// Observatory params

		public string Observatory;
		public string ObsDescription;
		/// <summary>
		/// Rebuilt as a new object on each load or reset from the site row read from the database;
		/// the constructor hands this object to the database's Observatory.
		/// </summary>
		public ObservatoryLocation observatoryLocation;

		// Scope params

		public string ScopeName;
		public string ScopeDescription;
		public int ScopeDiameter;
		/// <summary>
		/// Diameter, focal length and description come from the database by ScopeName, never from
		/// the registry.
		/// </summary>
		public int ScopeFocalLenght;
		public string ScopeDriver;
		public string ScopePort;
		public bool ScopeAutoConnect;
		public bool ScopeJDate;

		// Camera params

		public LXOptions cameraOptions;
		public string CameraDescription;
		public double CameraPixelSizeX; // px size X in µm
		public double CameraPixelSizeY; // px size Y in µm
		public double CameraAngle; // Camera orientation (DC autoadjust)
		/// <summary>
		/// Saved and loaded under the registry name FrameFrecuency, so both methods must keep that
		/// spelling.
		/// </summary>
		public int FrameFrequency; // in mS divided by 10, to get secs

		/// <summary>
		/// Stored under the registry value name Invert.
		/// </summary>
		public double InvertDCAxis; // Schmidt-Cassegrain compensation in dec
		public bool FFT;
		public bool ApparentPos;
		public bool Paralax;

		// Guide params

		public double GuideFrequency;
		public double GuideReadLapse;
		public double GuideMaxPulseRA;
		public double GuideMaxPulseDec;
		public double GuideMinPulseRA;
		public double GuideMinPulseDec;
		public bool GuidePID;
		/// <summary>
		/// SaveOptions never writes the calibration fields, GuideDualAxis, the axis enables,
		/// GuideARVEPCount or GuideDecResist, so LoadOptions resets them to fixed values on every
		/// load.
		/// </summary>
		public double GuideCalibPulseRA;
		public double GuideCalibPulseDec;
		public int GuideRACalibCicles;
		public int GuideDecCalibCicles;
		public bool GuideDualAxis;
		public int GuideReadOutMode;
		public int GuideModel;

		public bool GuideARAxis;
		public double GuideARAggressivity;
		public bool GuideInvertARAxis;
		/// <summary>
		/// FirstTime defaults: K 50, Q 1, D 1, L 0.5.
		/// </summary>
		public double GuideARK, GuideARQ, GuideARD, GuideARL;
		public bool GuideBacklashAR;
		public int GuideBacklashARValue;
		public int GuideARVEPCount;
		public bool GuideCalibBacklash;

		public bool GuideDCPAxis;
		public bool GuideDCMAxis;
		public double GuideDCAggressivity;
		public bool GuideInvertDCAxis;
		/// <summary>
		/// Dec keeps separate L values for the plus and minus directions; FirstTime sets K 70 and
		/// both L values to 0.5.
		/// </summary>
		public double GuideDCK, GuideDCQ, GuideDCD, GuideDCLPlus, GuideDCLMinus;
		public bool GuideBacklashDC;
		public int GuideBacklashDCValue;
		public int GuideDecResist;

		public string GuideMode;
		
		public string GuideST4ParallelPort;
		/// <summary>
		/// Default to RAP 5, RAM 4, DecP 7, DecM 6, both in FirstTime and when LoadOptions cannot
		/// parse them.
		/// </summary>
		public int PPST4RAP;
		public int PPST4RAM;
		public int PPST4DecP;
		public int PPST4DecM;

		public bool DrawDCTrend;
		public bool DrawARTrend;
		public bool AdjustARTrend;
		public bool AdjustDCTrend;
		public bool SmoothARCurve;
		public bool DCMean;
		public bool DrawFWHM;
		public double FrmOpacity;

		/// <summary>
		/// Read with a plain cast, so a missing value stays null instead of throwing; the default
		/// is "sonar".
		/// </summary>
		public string AlertMissingStar;

		/// <summary>
		/// LoadOptions needs db already set, and the database only receives the location after
		/// loading has built it, so this order must stay.
		/// </summary>
		public ProgramOptions(ref RENLALIO.Database.eqDatabase database)
		{
			db = database;
			LoadOptions ();
			database.Observatory = observatoryLocation;
		}

		/// <summary>
		/// The copy shares the source's database.
		/// </summary>
		public ProgramOptions(ProgramOptions opt)
		{
			this.FromProgramOptions (opt);
		}

		/// <summary>
		/// Make this equal to opt
		/// </summary>
		/// <param name="opt"></param>
		public void FromProgramOptions (ProgramOptions opt)
		{
			this.Language = opt.Language;
			// The database reference is shared, not duplicated.
			this.db = opt.db;
			this.showZENRILIO = opt.showZENRILIO;
			this.ScopeDescription = opt.ScopeDescription;
			this.CameraDescription = opt.CameraDescription;
			this.FrameFrequency = opt.FrameFrequency;
			this.InvertDCAxis = opt.InvertDCAxis;
			this.FFT = opt.FFT;
			this.GuideBacklashAR = opt.GuideBacklashAR;
			this.GuideBacklashARValue = opt.GuideBacklashARValue;
			this.GuideBacklashDC = opt.GuideBacklashDC;
			this.GuideBacklashDCValue = opt.GuideBacklashDCValue;
			// Camera options get a new LXOptions built from the source's, whereas
			// observatoryLocation is assigned as is.
			this.cameraOptions = new LXOptions (opt.cameraOptions);
			this.ScopeDiameter = opt.ScopeDiameter;
			this.ScopeFocalLenght = opt.ScopeFocalLenght;
			this.ScopeName = opt.ScopeName;
			this.ScopeJDate = opt.ScopeJDate;
			this.ScopeDriver = opt.ScopeDriver;
			this.ScopePort = opt.ScopePort;
			this.ScopeAutoConnect = opt.ScopeAutoConnect;
			this.Observatory = opt.Observatory;
			this.ObsDescription = opt.ObsDescription;
			this.observatoryLocation = opt.observatoryLocation;
			this.AdjustARTrend = opt.AdjustARTrend;
			this.AdjustDCTrend = opt.AdjustDCTrend;
			this.SmoothARCurve = opt.SmoothARCurve;
			this.DrawARTrend = opt.DrawARTrend;
			this.DrawDCTrend = opt.DrawDCTrend;
			this.DCMean = opt.DCMean;
			this.DrawFWHM = opt.DrawFWHM;
			this.CameraPixelSizeX = opt.CameraPixelSizeX;
			this.CameraPixelSizeY = opt.CameraPixelSizeY;
			this.CameraAngle = opt.CameraAngle;
			this.GuideFrequency = opt.GuideFrequency;
			this.GuideMaxPulseRA = opt.GuideMaxPulseRA;
			this.GuideMinPulseRA = opt.GuideMinPulseRA;
			this.GuideMaxPulseDec = opt.GuideMaxPulseDec;
			this.GuideMinPulseDec = opt.GuideMinPulseDec;
			this.GuideReadLapse = opt.GuideReadLapse;
			this.GuidePID = opt.GuidePID;
			this.GuideReadOutMode = opt.GuideReadOutMode;
			this.GuideModel = opt.GuideModel;
			this.GuideARAggressivity = opt.GuideARAggressivity;
			this.GuideInvertARAxis = opt.GuideInvertARAxis;
			this.GuideARVEPCount = opt.GuideARVEPCount;
			this.GuideCalibPulseRA = opt.GuideCalibPulseRA;
			this.GuideCalibPulseDec = opt.GuideCalibPulseDec;
			this.GuideRACalibCicles = opt.GuideRACalibCicles;
			this.GuideDecCalibCicles = opt.GuideDecCalibCicles;
			this.GuideDualAxis = opt.GuideDualAxis;
			this.GuideCalibBacklash = opt.GuideCalibBacklash;
			this.GuideARAxis = opt.GuideARAxis;
			this.GuideDCPAxis = opt.GuideDCPAxis;
			this.GuideDCMAxis = opt.GuideDCMAxis;
			this.GuideARK = opt.GuideARK;
			this.GuideARL = opt.GuideARL;
			this.GuideARQ = opt.GuideARQ;
			this.GuideARD = opt.GuideARD;
			this.GuideDCAggressivity = opt.GuideDCAggressivity;
			this.GuideInvertDCAxis = opt.GuideInvertDCAxis;
			this.GuideDCK = opt.GuideDCK;
			this.GuideDCLPlus = opt.GuideDCLPlus;
			this.GuideDCLMinus = opt.GuideDCLMinus;
			this.GuideDCQ = opt.GuideDCQ;
			this.GuideDCD = opt.GuideDCD;
			this.GuideInvertDCAxis = opt.GuideInvertDCAxis;
			this.GuideDecResist = opt.GuideDecResist;
			this.GuideMode = opt.GuideMode;
			this.GuideST4ParallelPort = opt.GuideST4ParallelPort;
			this.PPST4DecM = opt.PPST4DecM;
			this.PPST4DecP = opt.PPST4DecP;
			this.PPST4RAM = opt.PPST4RAM;
			this.PPST4RAP = opt.PPST4RAP;
			this.Paralax = opt.Paralax;
			this.ApparentPos = opt.ApparentPos;
			this.EQAVersionCheck = opt.EQAVersionCheck;
			this.EQABetatester = opt.EQABetatester;
			this.FrmOpacity = opt.FrmOpacity;
			this.AlertMissingStar = opt.AlertMissingStar;
		}

		public void SaveOptions()
		{
			RegistryKey CUKey;

			// OpenSubKey returns null when the key is absent, so the first SetValue would throw;
			// LoadOptions creates the key before FirstTime reaches this method.
			CUKey = Registry.LocalMachine.OpenSubKey ("SOFTWARE\\MisaLix", RegistryKeyPermissionCheck.ReadWriteSubTree);

			// SetValue stores booleans and strings as REG_SZ text such as True, which LoadOptions
			// reads back through (string) casts and Boolean.Parse.
			CUKey.SetValue("showZENRILIO", showZENRILIO);
			CUKey.SetValue("Language", Language);

			CUKey.SetValue("EQAVersionCheck", EQAVersionCheck);
			CUKey.SetValue("EQABetatester", EQABetatester);

			CUKey.SetValue("Observatory", Observatory);
			// Site data goes to the database rather than the registry; altitude, temperature and
			// pressure are cast to int, so a value of 650.7 is saved as 650.
			db.updateSite (Observatory, observatoryLocation.ObsLatitude, observatoryLocation.ObsLongitude, (int)observatoryLocation.ObsAltitude,
				(int)observatoryLocation.ObsTemperature, (int)observatoryLocation.ObsPressure, ObsDescription);

			// Only the telescope name is kept here; its diameter, focal length and description are
			// looked up again by name on load.
			CUKey.SetValue("ScopeName", ScopeName);
			CUKey.SetValue("ScopeDriver", ScopeDriver);
			CUKey.SetValue("ScopePort", ScopePort);
			CUKey.SetValue("ScopeAutoConnect", ScopeAutoConnect);
			CUKey.SetValue("ScopeJDate", ScopeJDate);
			// Numbers are cast to decimal so SetValue stores them as text; a plain int would
			// become REG_DWORD, and the (string) casts in LoadOptions would then throw and trigger
			// a full reset.
			CUKey.SetValue("CameraPixelSizeX", (decimal)CameraPixelSizeX);
			CUKey.SetValue("CameraPixelSizeY", (decimal)CameraPixelSizeY);
			CUKey.SetValue("CameraAngle", (decimal)CameraAngle);
			CUKey.SetValue("FrameFrecuency", (decimal)FrameFrequency);
			CUKey.SetValue("LXLpSPort", cameraOptions.LXLpSPort);
			CUKey.SetValue("LXPostLXTime", (decimal)cameraOptions.LXPostLXTime);
			CUKey.SetValue("LXTurnAMPONlead", (decimal)cameraOptions.LXTurnAMPONlead);
			CUKey.SetValue("LXAmpMode", cameraOptions.LXAmpMode);
			CUKey.SetValue("LXSerialLxModeOn", (decimal)cameraOptions.LXSerialLxModeOn);
			CUKey.SetValue("LXSerialShutterOn", (decimal)cameraOptions.LXSerialShutterOn);
			CUKey.SetValue("LXSerialShutterOff", (decimal)cameraOptions.LXSerialShutterOff);
			CUKey.SetValue("LXSerialLxModeOff", (decimal)cameraOptions.LXSerialLxModeOff);
			CUKey.SetValue("LXLpShutterOn", (decimal)cameraOptions.LXLpShutterOn);
			CUKey.SetValue("LXLpEvenLinesTransferOn", (decimal)cameraOptions.LXLpEvenLinesTransferOn);
			CUKey.SetValue("LXLpOddLinesTransferOn", (decimal)cameraOptions.LXLpOddLinesTransferOn);
			CUKey.SetValue("LXLpPreampOn", (decimal)cameraOptions.LXLpPreampOn);
			CUKey.SetValue("Invert", (decimal)InvertDCAxis);
			CUKey.SetValue("FFT", FFT);
			CUKey.SetValue("DCMean", DCMean);
			CUKey.SetValue("DrawFWHM", DrawFWHM);
			CUKey.SetValue("ApparentPos", ApparentPos);
			CUKey.SetValue("Paralax", Paralax);
			CUKey.SetValue("GuideFrequency", (decimal)GuideFrequency);
			CUKey.SetValue("GuideReadLapse", (decimal)GuideReadLapse);
			CUKey.SetValue("GuideMaxPulseRA", (decimal)GuideMaxPulseRA);
			CUKey.SetValue("GuideMinPulseRA", (decimal)GuideMinPulseRA);
			CUKey.SetValue("GuideMaxPulseDec", (decimal)GuideMaxPulseDec);
			CUKey.SetValue("GuideMinPulseDec", (decimal)GuideMinPulseDec);
			CUKey.SetValue("GuidePID", GuidePID);
			CUKey.SetValue("GuideARAggressivity", (decimal)GuideARAggressivity);
			CUKey.SetValue("GuideReadOutMode", (decimal)GuideReadOutMode);
			CUKey.SetValue("GuideModel", (decimal)GuideModel);
			CUKey.SetValue("GuideARK", (decimal)GuideARK);
			CUKey.SetValue("GuideARQ", (decimal)GuideARQ);
			CUKey.SetValue("GuideARD", (decimal)GuideARD);
			CUKey.SetValue("GuideARL", (decimal)GuideARL);
			CUKey.SetValue("GuideBacklashAR", GuideBacklashAR);
			CUKey.SetValue("GuideBacklashARValue", (decimal)GuideBacklashARValue);
			CUKey.SetValue("GuideInvertARAxis", GuideInvertARAxis);
			CUKey.SetValue("GuideDCAggressivity", (decimal)GuideDCAggressivity);
			CUKey.SetValue("GuideDCK", (decimal)GuideDCK);
			CUKey.SetValue("GuideDCQ", (decimal)GuideDCQ);
			CUKey.SetValue("GuideDCD", (decimal)GuideDCD);
			CUKey.SetValue("GuideDCLPlus", (decimal)GuideDCLPlus);
			CUKey.SetValue("GuideDCLMinus", (decimal)GuideDCLMinus);
			CUKey.SetValue("GuideBacklashDC", GuideBacklashDC);
			CUKey.SetValue("GuideBacklashDCValue", (decimal)GuideBacklashDCValue);
			CUKey.SetValue("GuideInvertDCAxis", GuideInvertDCAxis);
			CUKey.SetValue("GuideMode", GuideMode);
			CUKey.SetValue("GuideST4ParallelPort", GuideST4ParallelPort);
			CUKey.SetValue("PPST4DecM", (decimal)PPST4DecM);
			CUKey.SetValue("PPST4DecP", (decimal)PPST4DecP);
			CUKey.SetValue("PPST4RAM", (decimal)PPST4RAM);
			CUKey.SetValue("PPST4RAP", (decimal)PPST4RAP);
			CUKey.SetValue("DrawDCTrend", DrawDCTrend);
			CUKey.SetValue("DrawARTrend", DrawARTrend);
			CUKey.SetValue("AdjustARTrend", AdjustARTrend);
			CUKey.SetValue("AdjustDCTrend", AdjustDCTrend);
			CUKey.SetValue("SmoothARCurve", SmoothARCurve);
			CUKey.SetValue("FrmOpacity", (decimal)FrmOpacity);
			CUKey.SetValue("AlertMissingStar", AlertMissingStar);
		}

		public void LoadOptions()
		{
			RegistryKey CUKey;

			// A missing key gives null here; the first GetValue then throws and the outer catch
			// runs FirstTime.
			CUKey = Registry.LocalMachine.OpenSubKey ("SOFTWARE\\MisaLix", true);

			// Fixed values for the fields SaveOptions does not persist.
			GuideDualAxis = false;
			GuideCalibPulseRA	= 1000;
			GuideCalibPulseDec = 1000;
			GuideRACalibCicles = 2;
			GuideDecCalibCicles = 2;
			GuideCalibBacklash = false;
			GuideARAxis = true;
			GuideDCPAxis = true;
			GuideDCMAxis = true;
			GuideARVEPCount = 5;
			GuideDecResist = 2;
			
			try
			{
                // A missing value passes null to Boolean.Parse, which throws, so an incomplete
                // registry set ends in a full reset through FirstTime.
                showZENRILIO = Boolean.Parse ((string) CUKey.GetValue("showZENRILIO"));

                this.Observatory = (string) CUKey.GetValue ("Observatory");
                // No stored observatory means the settings were never written: the key is created
                // and all defaults are saved.
                if (this.Observatory == null)
				{
					// The key must exist before FirstTime, because SaveOptions opens it without
					// creating it.
					RegistryKey CUKey2 = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
					CUKey2.CreateSubKey("MisaLix");

					this.FirstTime ();
				}
                else
				{
					this.Observatory = (string) CUKey.GetValue ("Observatory");
					double obsLat = 0, obsLong = 0;
					int obsAlt = 0, obsTemp = 0, obsPres = 0;
					// Fills the local site values by reference; Observatory keeps the stored name
					// whatever the result.
					RENLALIO.Database.Interfaces.eStatusDB status = db.getSite (Observatory, ref obsLat, ref obsLong, ref obsAlt, ref obsTemp, ref obsPres, ref ObsDescription);
					// When the stored site is gone from the database, the first listed site is
					// used instead; with an empty list the coordinates stay zero.
					if (status == RENLALIO.Database.Interfaces.eStatusDB.ValueNotFound)
					{
						IList obsList = new ArrayList ();
						db.getSiteList (ref obsList);
						if (obsList.Count > 0)
						{
							this.Observatory = (string)obsList [0];
							status = db.getSite (this.Observatory, ref obsLat, ref obsLong, ref obsAlt, ref obsTemp, ref obsPres, ref ObsDescription);
						}
					}

					observatoryLocation = new ObservatoryLocation ();
					observatoryLocation.ObsLatitude = obsLat;
					observatoryLocation.ObsLongitude = obsLong;
					observatoryLocation.ObsAltitude = obsAlt;
					observatoryLocation.ObsTemperature = obsTemp;
					observatoryLocation.ObsPressure = obsPres;

					this.ScopeName = (string) CUKey.GetValue ("ScopeName");
					status = db.getScope (this.ScopeName, ref ScopeDiameter, ref ScopeFocalLenght, ref ScopeDescription);
					// Same fallback as for the site: the first listed telescope replaces a name
					// the database no longer knows.
					if (status == RENLALIO.Database.Interfaces.eStatusDB.ValueNotFound)
					{
						IList scopeList = new ArrayList ();
						db.getScopeList (ref scopeList);
						if (scopeList.Count > 0)
						{
							this.ScopeName = (string)scopeList [0];
							status = db.getScope (this.ScopeName, ref ScopeDiameter, ref ScopeFocalLenght, ref ScopeDescription);
						}
					}

					this.ScopeDriver = (string) CUKey.GetValue ("ScopeDriver");
					// No driver stored: empty driver and port and no auto-connect are written
					// back, so later loads take the else branch.
					if (this.ScopeDriver == null)
					{
						this.ScopeDriver = "";
						this.ScopePort = "";
						this.ScopeAutoConnect = false;
						CUKey.SetValue ("ScopeDriver", this.ScopeDriver);
						CUKey.SetValue ("ScopePort", this.ScopePort);
						CUKey.SetValue ("ScopeAutoConnect", this.ScopeAutoConnect);
					}
					else
					{
						this.ScopePort = (string) CUKey.GetValue ("ScopePort");
						this.ScopeAutoConnect = Boolean.Parse ((string) CUKey.GetValue ("ScopeAutoConnect"));
					}
					// From here, a value with its own try gets a default that is also written back
					// when missing or unreadable, so later loads find it; a value without one
					// falls through to the outer catch and a full reset.
					try
					{
						this.ScopeJDate = Boolean.Parse ((string) CUKey.GetValue ("ScopeJDate"));
					}
					catch
					{
						this.ScopeJDate = false;
						CUKey.SetValue ("ScopeJDate", this.ScopeJDate);
					}

					// Starts from a fresh LXOptions whose fields are then filled from the
					// registry.
					cameraOptions = new LXOptions ();
					try
					{
						this.CameraPixelSizeX = Double.Parse ((string)CUKey.GetValue ("CameraPixelSizeX"));
						this.CameraPixelSizeY = Double.Parse ((string) CUKey.GetValue ("CameraPixelSizeY"));
					}
					catch
					{
						this.CameraPixelSizeX = 5.6;
						this.CameraPixelSizeY = 5.6;
						CUKey.SetValue ("CameraPixelSizeX", (decimal)this.CameraPixelSizeX);
						CUKey.SetValue ("CameraPixelSizeY", (decimal)this.CameraPixelSizeY);
					}
					try
					{
						this.CameraAngle = Double.Parse ((string) CUKey.GetValue ("CameraAngle"));
					}
					catch
					{
						this.CameraAngle = 0.0;
						CUKey.SetValue ("CameraAngle", (decimal)this.CameraAngle);
					}
					
					// These camera values have no fallback; any missing one resets all options
					// through FirstTime.
					cameraOptions.LXPostLXTime = Int32.Parse ((string) CUKey.GetValue ("LXPostLXTime"));
					cameraOptions.LXTurnAMPONlead = Int32.Parse ((string) CUKey.GetValue ("LXTurnAMPONlead"));
					cameraOptions.LXAmpMode = Boolean.Parse ((string) CUKey.GetValue ("LXAmpMode"));
					cameraOptions.LXSerialLxModeOn = Int32.Parse ((string) CUKey.GetValue ("LXSerialLxModeOn"));
					cameraOptions.LXSerialShutterOn = Int32.Parse ((string) CUKey.GetValue ("LXSerialShutterOn"));
					cameraOptions.LXSerialShutterOff = Int32.Parse ((string) CUKey.GetValue ("LXSerialShutterOff"));
					cameraOptions.LXSerialLxModeOff = Int32.Parse ((string) CUKey.GetValue ("LXSerialLxModeOff"));
					cameraOptions.LXLpShutterOn = Int32.Parse ((string) CUKey.GetValue ("LXLpShutterOn"));
					cameraOptions.LXLpEvenLinesTransferOn = Int32.Parse ((string) CUKey.GetValue ("LXLpEvenLinesTransferOn"));
					cameraOptions.LXLpOddLinesTransferOn = Int32.Parse ((string) CUKey.GetValue ("LXLpOddLinesTransferOn"));
					cameraOptions.LXLpPreampOn = Int32.Parse ((string) CUKey.GetValue ("LXLpPreampOn"));
					cameraOptions.LXLpSPort = (string)CUKey.GetValue ("LXLpSPort");

					this.FrameFrequency = Int32.Parse((string) CUKey.GetValue ("FrameFrecuency"));
					this.FFT = Boolean.Parse((string) CUKey.GetValue("FFT"));
					this.InvertDCAxis = Double.Parse((string) CUKey.GetValue ("Invert"));
					this.Language = (string) CUKey.GetValue("Language");
					this.ApparentPos = Boolean.Parse ((string)CUKey.GetValue ("ApparentPos"));
					this.Paralax = Boolean.Parse ((string)CUKey.GetValue ("Paralax"));

					this.GuideFrequency = Double.Parse ((string) CUKey.GetValue ("GuideFrequency"));
					try
					{
						this.GuideMaxPulseRA = Double.Parse ((string)CUKey.GetValue ("GuideMaxPulseRA"));
					}
					catch
					{
						this.GuideMaxPulseRA = 500;
						CUKey.SetValue ("GuideMaxPulseRA", (decimal)GuideMaxPulseRA);
					}
					try
					{
						this.GuideMinPulseRA = Double.Parse ((string)CUKey.GetValue ("GuideMinPulseRA"));
					}
					catch
					{
						this.GuideMinPulseRA = 20;
						CUKey.SetValue ("GuideMinPulseRA", (decimal)GuideMinPulseRA);
					}
					// With false, DeleteValue ignores an absent name, so these two values are
					// removed if present and nothing fails otherwise.
					CUKey.DeleteValue ("GuideMaxPulse", false);
					CUKey.DeleteValue ("GuideMinPulse", false);
					try
					{
						this.GuideMaxPulseDec = Double.Parse ((string)CUKey.GetValue ("GuideMaxPulseDec"));
					}
					catch
					{
						this.GuideMaxPulseDec = 500;
						CUKey.SetValue ("GuideMaxPulseDec", (decimal)GuideMaxPulseDec);
					}
					try
					{
						this.GuideMinPulseDec = Double.Parse ((string)CUKey.GetValue ("GuideMinPulseDec"));
					}
					catch
					{
						this.GuideMinPulseDec = 20;
						CUKey.SetValue ("GuideMinPulseDec", (decimal)GuideMinPulseDec);
					}
					this.GuidePID = Boolean.Parse ((string) CUKey.GetValue ("GuidePID"));
					this.GuideReadOutMode = Int32.Parse ((string) CUKey.GetValue ("GuideReadOutMode"));
					try
					{
						this.GuideModel = Int32.Parse ((string) CUKey.GetValue ("GuideModel"));
					}
					catch
					{
						this.GuideModel = 0;
						CUKey.SetValue ("GuideModel", (decimal)this.GuideModel);
					}
					try
					{
						this.GuideReadLapse = Double.Parse ((string) CUKey.GetValue ("GuideReadLapse"));
					}
					catch
					{
						this.GuideReadLapse = 500;
						CUKey.SetValue ("GuideReadLapse", (decimal)GuideReadLapse);
					}

					// The gains for both axes have no fallback and must all be present.
					this.GuideARAggressivity = Double.Parse ((string) CUKey.GetValue ("GuideARAggressivity"));
					this.GuideARK = Double.Parse((string) CUKey.GetValue ("GuideARK"));
					this.GuideARK = Double.Parse((string) CUKey.GetValue ("GuideARK"));
					this.GuideARQ = Double.Parse((string) CUKey.GetValue ("GuideARQ"));
					this.GuideARD = Double.Parse((string) CUKey.GetValue ("GuideARD"));
					this.GuideARL = Double.Parse((string) CUKey.GetValue ("GuideARL"));
					this.GuideBacklashAR = Boolean.Parse((string) CUKey.GetValue ("GuideBacklashAR"));
					this.GuideBacklashARValue = Int32.Parse((string) CUKey.GetValue ("GuideBacklashARValue"));

				
					this.GuideDCAggressivity = Double.Parse ((string) CUKey.GetValue ("GuideDCAggressivity"));
					this.GuideDCK = Double.Parse((string) CUKey.GetValue ("GuideDCK"));
					this.GuideDCQ = Double.Parse((string) CUKey.GetValue ("GuideDCQ"));
					this.GuideDCD = Double.Parse((string) CUKey.GetValue ("GuideDCD"));
					this.GuideDCLPlus = Double.Parse ((string) CUKey.GetValue ("GuideDCLPlus"));
					this.GuideDCLMinus = Double.Parse ((string) CUKey.GetValue ("GuideDCLMinus"));
					this.GuideBacklashDC = Boolean.Parse((string) CUKey.GetValue ("GuideBacklashDC"));
					this.GuideBacklashDCValue = Int32.Parse((string) CUKey.GetValue ("GuideBacklashDCValue"));
					// If either parse fails, both names are written back with the values then
					// held, so the next load finds them.
					try
					{
						this.GuideInvertARAxis = Boolean.Parse ((string)CUKey.GetValue ("GuideInvertARAxis"));
						this.GuideInvertDCAxis = Boolean.Parse ((string)CUKey.GetValue ("GuideInvertDCAxis"));
					}
					catch
					{
						this.GuideInvertARAxis = false;
						this.GuideInvertARAxis = false;
						CUKey.SetValue ("GuideInvertARAxis", GuideInvertARAxis);
						CUKey.SetValue ("GuideInvertDCAxis", GuideInvertDCAxis);
					}

					this.GuideMode = (string) CUKey.GetValue ("GuideMode");
					this.GuideST4ParallelPort = (string) CUKey.GetValue ("GuideST4ParallelPort");
					// Any unparseable line setting resets all four to the defaults FirstTime also
					// uses.
					try
					{
						this.PPST4DecM = Int32.Parse((string) CUKey.GetValue ("PPST4DecM"));
						this.PPST4DecP = Int32.Parse((string) CUKey.GetValue ("PPST4DecP"));
						this.PPST4RAM = Int32.Parse((string) CUKey.GetValue ("PPST4RAM"));
						this.PPST4RAP = Int32.Parse((string) CUKey.GetValue ("PPST4RAP"));
					}
					catch
					{
						this.PPST4DecM = 6;
						this.PPST4DecP = 7;
						this.PPST4RAM = 4;
						this.PPST4RAP = 5;
						CUKey.SetValue ("PPST4DecM", (decimal)PPST4DecM);
						CUKey.SetValue ("PPST4DecP", (decimal)PPST4DecP);
						CUKey.SetValue ("PPST4RAM", (decimal)PPST4RAM);
						CUKey.SetValue ("PPST4RAP", (decimal)PPST4RAP);
					}
				
					this.DrawDCTrend = Boolean.Parse ((string) CUKey.GetValue ("DrawDCTrend"));
					this.DrawARTrend = Boolean.Parse ((string) CUKey.GetValue ("DrawARTrend"));
					this.AdjustARTrend = Boolean.Parse ((string) CUKey.GetValue ("AdjustARTrend"));
					this.AdjustDCTrend = Boolean.Parse ((string) CUKey.GetValue ("AdjustDCTrend"));
					this.SmoothARCurve = Boolean.Parse ((string) CUKey.GetValue ("SmoothARCurve"));

					this.DCMean = Boolean.Parse ((string) CUKey.GetValue ("DCMean"));
					this.DrawFWHM = Boolean.Parse ((string) CUKey.GetValue ("DrawFWHM"));

					// Missing version-check settings default to checking enabled and no beta
					// testing.
					try
					{
						this.EQAVersionCheck = Boolean.Parse ((string) CUKey.GetValue ("EQAVersionCheck"));
						this.EQABetatester = Boolean.Parse ((string) CUKey.GetValue ("EQABetatester"));
					}
					catch
					{
						this.EQAVersionCheck = true;
						this.EQABetatester = false;
						CUKey.SetValue ("EQAVersionCheck", EQAVersionCheck);
						CUKey.SetValue ("EQABetatester", EQABetatester);
					}

					// The AlertMissingStar cast cannot throw, so this catch runs only when
					// FrmOpacity fails to parse, and then both values are reset and saved.
					try
					{
						this.FrmOpacity = Double.Parse ((string) CUKey.GetValue ("FrmOpacity"));
						this.AlertMissingStar = (string) CUKey.GetValue ("AlertMissingStar");
					}
					catch
					{
						this.FrmOpacity = 1.0;
						this.AlertMissingStar = "sonar";
						CUKey.SetValue ("FrmOpacity", (decimal)FrmOpacity);
						CUKey.SetValue ("AlertMissingStar", AlertMissingStar);
					}
				}
			} catch
			{
				// Reached on any failure not handled above; fields already read are replaced by
				// the defaults FirstTime assigns.
				RegistryKey CUKey2 = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
				CUKey2.CreateSubKey("MisaLix");

				this.FirstTime ();
			}
		}

		/// <summary>
		/// Assigns defaults, looks up the default site and telescope in the database by fixed
		/// names, and persists everything through SaveOptions, which also writes the site back to
		/// the database.
		/// </summary>
		public void FirstTime ()
		{
			this.showZENRILIO = true;
			this.Observatory = "Observatorio por defecto";
			double obsLat = 0, obsLong = 0;
			int obsAlt = 0, obsTemp = 0, obsPres = 0;
			// The lookup status is ignored; if the site is not found the coordinates stay zero.
			db.getSite (Observatory, ref obsLat, ref obsLong, ref obsAlt, ref obsTemp, ref obsPres, ref ObsDescription);

			this.observatoryLocation = new ObservatoryLocation ();
			observatoryLocation.ObsLatitude = obsLat;
			observatoryLocation.ObsLongitude = obsLong;
			observatoryLocation.ObsAltitude = obsAlt;
			observatoryLocation.ObsTemperature = obsTemp;
			observatoryLocation.ObsPressure = obsPres;

			this.ScopeName = "Garnenor VISAC";
			// As with the site, an unknown telescope name leaves diameter, focal length and
			// description as they were.
			db.getScope (ScopeName, ref ScopeDiameter, ref ScopeFocalLenght, ref ScopeDescription);
			this.ScopeDriver = "";
			this.ScopePort = "";
			this.ScopeAutoConnect = true;
			this.ScopeJDate = false;

			this.cameraOptions = new LXOptions ();

			this.CameraPixelSizeX = 5.6;
			this.CameraPixelSizeY = 5.6;
			this.CameraAngle = 0.0;

			this.FrameFrequency = 100;
			this.Language = "Español";
			this.ApparentPos = true;
			this.Paralax = true;

			this.GuideFrequency = 500;
			this.GuideReadLapse = 500;
			this.GuideReadOutMode = 0;
			this.GuideModel = 0;
			this.GuideMaxPulseRA = 500;
			this.GuideMinPulseRA = 15;
			this.GuideMaxPulseDec = 500;
			this.GuideMinPulseDec = 15;
			this.GuidePID			= false;
			this.GuideDualAxis = false;
			this.GuideCalibPulseRA	= 1000;
			this.GuideCalibPulseDec = 1000;
			this.GuideRACalibCicles = 2;
			this.GuideDecCalibCicles = 2;
			this.GuideCalibBacklash = false;
			this.GuideARAxis = true;

			this.GuideARAggressivity = 1.0;
			this.GuideARK = 50;
			this.GuideARQ = 1;
			this.GuideARD = 1;
			this.GuideARL = 0.50;
			this.GuideBacklashAR = false;
			this.GuideBacklashARValue = 0;
			this.GuideInvertARAxis = false;
			this.GuideARVEPCount = 5;

			this.GuideDecResist = 2;
			this.GuideDCAggressivity = 1.0;
			this.GuideDCPAxis = true;
			this.GuideDCMAxis = true;
			this.GuideDCK = 70;
			this.GuideDCQ = 1;
			this.GuideDCD = 1;
			this.GuideDCLPlus = 0.50;
			this.GuideDCLMinus = 0.50;
			this.GuideBacklashDC = false;
			this.GuideBacklashDCValue = 0;
			this.GuideInvertDCAxis = false;

			this.GuideMode = "SimCam";
			this.GuideST4ParallelPort = ""; // Defaults for parallel port
			this.PPST4DecM = 6;
			this.PPST4DecP = 7;
			this.PPST4RAM = 4;
			this.PPST4RAP = 5;

			this.DrawDCTrend = true;
			this.DrawARTrend = false;
			this.AdjustARTrend = false;
			this.AdjustDCTrend = false;
			this.SmoothARCurve = false;

			this.DCMean = true;
			this.DrawFWHM = false;
	
			this.EQAVersionCheck = true;
			this.EQABetatester = false;

			this.FrmOpacity = 1.0;
			this.AlertMissingStar = "sonar";

			this.SaveOptions ();
		}

		/// <summary>
		/// Reads a remote text file whose first line is a version string; when that is newer, the
		/// next two lines go into url and length. Returns true only when a newer version was found
		/// and all three lines were read; msg is set in every path except an empty file.
		/// </summary>
		public Boolean CheckVersion(ref string url, ref string msg, ref string version, ref int length)
		{
			Boolean newVersion = false;
			string wwwsite = "http://updates.example/projects/current.version.txt";

			try
			{
				WebRequest req = WebRequest.Create (wwwsite);
				Stream stream = req.GetResponse().GetResponseStream();
				StreamReader file = new StreamReader (stream);

				string linelength;

				if ((version = file.ReadLine()) != null)
				{
					// An unparseable version string falls back to 0.0.1, which is below the
					// compiled version, so it is reported as current.
					MisaLixVersion ver = new MisaLixVersion (version);
					RENLALIO.i18n.MessageServer msgSrv=new MessageServer();
					
					// False means the published version exceeds the compiled one; the beta flag
					// plays no part.
					if (!ver.IsUpToDate())
					{

						msg = msgSrv.getString("_MsgNewVersionAvailable");
						// The #NL# placeholder in the localized text becomes a blank line.
						msg = msg.Replace("#NL#","\r\n\r\n");
						url = file.ReadLine ();
						linelength = file.ReadLine ();
						// A missing or non-numeric length throws before newVersion is set, so the
						// catch runs and false is returned, though url may already hold the second
						// line.
						length = Int32.Parse (linelength);
						newVersion = true;
					}
					else
					{
						msg = msgSrv.getString("_MsgCurrentVersionOk");
						msg = msg.Replace("#NL#","\r\n\r\n");
					}
				}
				file.Close();
			}
			catch
			{
				// Network, download and parse failures all end here with a fixed English message
				// instead of a localized one.
				msg = "MisaLix page is not available at this moment, please sorry this inconvenience";
			}
			return newVersion;
		}
	}
}
