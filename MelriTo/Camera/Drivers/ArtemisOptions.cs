/*
 * Keeps the Artemis camera settings (cooler on/off, cooler temperature, high-priority transfer
 * flag, binning) and stores them as key=value lines in a config file beside the executable. The
 * default constructor applies defaults and then overlays any values found in the file. If the file
 * is absent, it writes the defaults out. The copy constructor only copies the four fields from
 * another instance.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace MelriTo.Camera.Drivers
{
	public class ArtemisOptions
	{
		/// <summary>
		/// Set by the default constructor to true when no config file existed at load time, false
		/// otherwise.
		/// </summary>
		bool firstTime = true;
		public bool coolerOn;
		public int coolerTemp;
		public bool highPriority;
		public int binning;
		string configfile;
		
		public ArtemisOptions()
		{
			// The path is the executable's folder plus Artemis.cfg; both constructors compute it,
			// so SaveOptions() writes to the same file.
			configfile = System.IO.Path.GetDirectoryName(Application.ExecutablePath)+@"\Artemis.cfg";

			firstTime = !LoadOptions();
		}
		public ArtemisOptions(ArtemisOptions opt)
		{
			configfile = System.IO.Path.GetDirectoryName(Application.ExecutablePath)+@"\Artemis.cfg";
			FromProgramOptions(opt);
		}
		
		public void FromProgramOptions(ArtemisOptions opt)
		{
			this.coolerOn = opt.coolerOn;
			this.coolerTemp = opt.coolerTemp;
	        this.highPriority = opt.highPriority;
			this.binning = opt.binning;
		}
		
		public void SaveOptions()
		{
			SaveOptions(configfile);
		}

		/// <summary>
		/// Each value is written in its ToString form, so booleans come out as True or False, which
		/// bool.Parse accepts on reload.
		/// </summary>
		public void SaveOptions(string path)
		{
			CultureInfo ci = new CultureInfo("en-US", false);
			NumberFormatInfo nm = ci.NumberFormat;
			
			using (StreamWriter fs = new StreamWriter(path))
			{
				fs.WriteLine("[Settings]");
				fs.WriteLine("CoolerOn="+coolerOn.ToString());
				fs.WriteLine("CoolerTemp="+coolerTemp.ToString());
                fs.WriteLine("HighPriorityTrasfer="+highPriority.ToString());
                fs.WriteLine("Binning="+binning.ToString());
			}
		}
		public bool LoadOptions()
		{
			// Defaults go first, so keys missing from the file, or lines that fail to parse, keep
			// their default value.
			Default();
			bool res = LoadOptions(configfile);
			// When the file is absent, the defaults just set are written out, so the next load
			// finds a file.
			if (!res) SaveOptions();
			return res;
		}
		
		public bool LoadOptions( string path )
		{
			bool configFileFound = false;
			string line;
			
			CultureInfo ci = new CultureInfo("en-US", false);
			NumberFormatInfo nm = ci.NumberFormat;

			
			if( File.Exists( path ) ) 
			{	
				using (StreamReader sr = new StreamReader( path ))
				{
				int lineNo = 0;
				while ( (line = sr.ReadLine())!=null )
				{
					lineNo++;
					try
					{ 
						// Splitting on '=' turns "Binning=2" into key Binning and value 2; the
						// "[Settings]" header matches no case and is passed over. Keys here are
						// case-sensitive.
						string[] parts = line.Split('=');
						switch (parts[0])
						{
                            case "CoolerOn" : coolerOn = bool.Parse(parts[1]); break;
                            case "CoolerTemp" : coolerTemp = int.Parse(parts[1]); break;
                            case "HighPriorityTrasfer" : highPriority = bool.Parse(parts[1]); break;
						    case "Binning" : binning = int.Parse(parts[1]); break;
						}
					}
					catch(Exception e)
					{
						// A line with no '=' after a known key, or a value that fails to parse, is
						// skipped and the field keeps its earlier value.
						string s = e.Message;
					}
				}
				}
				// True whenever the file exists, even if no line in it matched a key.
				configFileFound = true;
			}
			
			return configFileFound;
		}
		private void Default()
		{
            coolerOn = false;
            coolerTemp = 1;
            highPriority = true;
            binning = 1;
		}
		
	}
}
