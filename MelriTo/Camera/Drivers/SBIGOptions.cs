/*
 * Keeps SBIG camera settings (binning, temperature, filter index, which CCD to image with, fast
 * mode) and stores them as key=value lines in SBIG.cfg beside the executable. Loading applies
 * defaults first and overlays the values read from the file. If the file is missing, it writes the
 * defaults out. The copy constructor only copies fields from another instance and reads no file.
 */
using System;
using System.IO;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using RENLALIO.Camera.Drivers;

namespace MelriTo.Camera.Drivers
{
	public class SBIGOptions
	{
		public int binning;
		public double temp;
		public int filter;
		public SBIGCam.CCD imager;
		public bool fast;
		
		bool firstTime=true;
		string configfile;
		public SBIGOptions()
		{
			configfile = System.IO.Path.GetDirectoryName(Application.ExecutablePath)+@"\SBIG.cfg";

			// firstTime becomes true when no config file was found.
			firstTime = !LoadOptions();
		}
		public SBIGOptions(SBIGOptions opt)
		{
			configfile = System.IO.Path.GetDirectoryName(Application.ExecutablePath)+@"\SBIG.cfg";
			FromProgramOptions(opt);
		}
		
		public void FromProgramOptions(SBIGOptions opt)
		{
			this.binning = opt.binning;
			this.temp = opt.temp;
			this.filter = opt.filter;
			this.imager = opt.imager;
			this.fast = opt.fast;
		}
		
		public void SaveOptions()
		{
			SaveOptions(configfile);
		}

		public void SaveOptions(string path)
		{
			CultureInfo ci = new CultureInfo("en-US", false);
			NumberFormatInfo nm = ci.NumberFormat;
			
			using (StreamWriter fs = new StreamWriter(path))
			{
				fs.WriteLine("[Settings]");
				fs.WriteLine("Binning="+binning.ToString());
				// Temperature is written with two decimals in the en-US format, so 10 becomes
				// "10.00" whatever the machine's culture is. It is parsed back with the same
				// format.
				fs.WriteLine("Temp="+temp.ToString("F2",nm));
				fs.WriteLine("Filter="+filter.ToString());
				// The enum is stored as its integer value; on load the parsed integer is cast back
				// to SBIGCam.CCD.
				fs.WriteLine("Imager="+((int)imager).ToString());
				fs.WriteLine("FastMode="+fast.ToString());
			}
		}
		public bool LoadOptions()
		{
			Default();
			bool res = LoadOptions(configfile);
			// With no file present, the defaults are saved so a file exists for the next load.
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
						string[] parts = line.Split('=');
						// Keys are lowered before matching, so "FastMode" and "fastmode" both set
						// fast; "[Settings]" matches no case.
						switch (parts[0].ToLower())
						{
							case "binning" : binning = int.Parse(parts[1]); break;
							case "temp" : temp = double.Parse(parts[1],nm); break;
							case "filter" : filter = int.Parse(parts[1]); break;
							case "imager" : imager = (SBIGCam.CCD)int.Parse(parts[1]); break;
							case "fastmode" : fast = bool.Parse(parts[1]); break;
						}
					}
					catch(Exception e)
					{
						// A known key with no '=' or an unparsable value is skipped, and the field
						// keeps its default or earlier value.
						string s = e.Message;
					}
				}
				}
				// True whenever the file exists, even if nothing in it matched.
				configFileFound = true;
			}
			
			return configFileFound;
		}
		private void Default()
		{
			binning=1;
			temp=10;
			filter=0;
			imager = SBIGCam.CCD.ImagingCCD;
			fast=false;
		}
	}
}
