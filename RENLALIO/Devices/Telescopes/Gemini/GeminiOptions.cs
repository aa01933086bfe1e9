/*
 * Holds the connection, mount and site settings for a Gemini mount and persists them as Key=Value
 * lines under a [Settings] header in Gemini.cfg, next to the executable. The parameterless
 * constructor resets the settings to built-in defaults, then applies whatever keys the file
 * supplies. If the file is absent, it writes the defaults out and sets firstTime. SaveOptions and
 * LoadOptions mirror each other: integers and enums are written as integer text, booleans as
 * True/False, and doubles in en-US format so the decimal point reads back the same under any
 * culture. The copy constructor takes its values from another instance and reads no file.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Globalization;

namespace RENLALIO.Devices.Telescopes.Gemini
{
    public class GeminiOptions
    {
        /// <summary>
        /// Set only by the parameterless constructor, and true only when no config file existed and
        /// the defaults had to be written out.
        /// </summary>
        public bool firstTime;
        public bool isConnected;
        public string port;
        public int baudRate;
        /// <summary>
        /// Parity and stopBits are saved as the enum's integer value and cast back on load without
        /// a range check, so any integer in the file is accepted.
        /// </summary>
        public Parity parity;
        public int dataBits;
        public StopBits stopBits;
        public string IP;
        public string user;
        public string pwd;
        public string mountType;
        public int startUpMode;
        public int HCMode;
        /// <summary>
        /// Written with one decimal place, so 0.46 is stored as 0.5, and that rounded value is what
        /// a reload returns.
        /// </summary>
        public double guidingSpeed;
        public bool PEC;
        /// <summary>
        /// Latitude and longitude are written with six decimals, so a reload returns the value
        /// rounded to that precision; 12.3456789 comes back as 12.345679.
        /// </summary>
        public double latitude;
        public double longitude;
        public bool setSiteOnStartUp;
        public bool setTimeOnStartUp;
        public bool aditionalAlign;
        public bool J2000;
        public bool refraction;

        /// <summary>
        /// Full path of Gemini.cfg in the executable's folder, built by both constructors; the
        /// parameterless SaveOptions and LoadOptions both use it.
        /// </summary>
        private string configfile;

        #region constructors
        public GeminiOptions()
        {
            // LoadOptions applies the defaults and then the file. It returns false only when the
            // file did not exist, and in that case it has just created the file.
            configfile = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Gemini.cfg";
            firstTime = !LoadOptions();
        }

        public GeminiOptions(GeminiOptions opt)
        {
            // The same path is set so that a later parameterless SaveOptions writes the copied
            // values to the shared config file.
            configfile = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\Gemini.cfg";
            FromProgramOptions(opt);
        }
        #endregion

        #region methods

        /// <summary>
        /// Only the fields assigned below are copied; every other field of this instance keeps its
        /// current value.
        /// </summary>
        public void FromProgramOptions(GeminiOptions opt)
        {
            port = opt.port;
            baudRate = opt.baudRate;

            IP = opt.IP;
            user = opt.user;
            pwd = opt.pwd;

            mountType = opt.mountType;
            startUpMode = opt.startUpMode;
            HCMode = opt.HCMode;
            guidingSpeed = opt.guidingSpeed;
            PEC = opt.PEC;

            latitude = opt.latitude;
            longitude = opt.longitude;
            setSiteOnStartUp = opt.setSiteOnStartUp;
            setTimeOnStartUp = opt.setTimeOnStartUp;
            aditionalAlign = opt.aditionalAlign;
            J2000 = opt.J2000;
            refraction = opt.refraction;
        }

        public void SaveOptions()
        {
            SaveOptions(configfile);
        }

        public void SaveOptions(string path)
        {
            // en-US formatting fixes '.' as the decimal separator, matching the parse in
            // LoadOptions(string).
            System.Globalization.NumberFormatInfo CurrentCultureNumbInfo = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

            // StreamWriter replaces any existing file at path, and the using block flushes and
            // closes it even if a write throws.
            using (StreamWriter file = new StreamWriter(path))
            {
                //save configuration info
                file.WriteLine("[Settings]");
                file.WriteLine("Port=" + port);
                file.WriteLine("BaudRate=" + baudRate.ToString());
                file.WriteLine("Parity=" + ((int)parity).ToString());
                file.WriteLine("DataBits=" + dataBits.ToString());

                file.WriteLine("StopBits=" + ((int)stopBits).ToString());
                file.WriteLine("IP=" + IP);
                file.WriteLine("User=" + user);
                file.WriteLine("Pwd=" + pwd);

                file.WriteLine("MountType=" + mountType);
                file.WriteLine("StartUpMode=" + startUpMode.ToString());
                file.WriteLine("HCMode=" + HCMode.ToString());
                file.WriteLine("GuidingSpeed=" + guidingSpeed.ToString("F1", CurrentCultureNumbInfo));
                file.WriteLine("PEC=" + PEC.ToString());

                file.WriteLine("Latitude=" + latitude.ToString("F6", CurrentCultureNumbInfo));
                file.WriteLine("Longitude=" + longitude.ToString("F6", CurrentCultureNumbInfo));
                file.WriteLine("SetSiteOnStartUp=" + setSiteOnStartUp.ToString());
                file.WriteLine("SetTimeOnStartUp=" + setTimeOnStartUp.ToString());
                file.WriteLine("AditionalAlign=" + aditionalAlign.ToString());

                file.WriteLine("J2000=" + J2000.ToString());
                file.WriteLine("Refraction=" + refraction.ToString());
            }
        }

        /// <summary>
        /// Defaults are applied first, so any key that is missing from the file or fails to parse
        /// keeps its default value. When the file does not exist, the defaults are saved to create
        /// it and false is returned.
        /// </summary>
        public bool LoadOptions()
        {
            Default();

            bool loaded = LoadOptions(configfile);
            if (!loaded) SaveOptions();
            return loaded;
        }

        public bool LoadOptions(string path)
        {
            // Becomes true whenever the file exists, even if none of its lines could be parsed.
            bool ret = false;
            string inBuf;

            System.Globalization.NumberFormatInfo CurrentCultureNumbInfo = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

            if (File.Exists(path))
            {
                using (StreamReader file = new StreamReader(path))
                {
                    int lineCount = 0;
                    while ((inBuf = file.ReadLine()) != null)
                    {
                        lineCount++;
                        // Get the next row which should represent a named list into a string array
                        try
                        {
                            // Only the text between the first and second '=' is used as the value,
                            // so a value containing '=' is cut there. A line with no '=' either
                            // matches no key or throws on rowArray[1], and is then skipped.
                            String[] rowArray = inBuf.Split('=');

                            // Keys match case-sensitively, and unknown keys and the [Settings]
                            // header fall through to default. A key that appears twice keeps its
                            // later value.
                            switch (rowArray[0])
                            {
                                case "Port":
                                    this.port = rowArray[1];
                                    break;
                                case "BaudRate":
                                    // int.Parse throws on non-numeric text; the catch below then
                                    // skips just this line, leaving the field at its previous
                                    // value.
                                    this.baudRate = int.Parse(rowArray[1]);
                                    break;
                                case "Parity":
                                    this.parity = (Parity)int.Parse(rowArray[1]);
                                    break;
                                case "DataBits":
                                    this.dataBits = int.Parse(rowArray[1]);
                                    break;
                                case "StopBits":
                                    this.stopBits = (StopBits)int.Parse(rowArray[1]);
                                    break;
                                case "IP":
                                    this.IP = rowArray[1];
                                    break;
                                case "User":
                                    this.user = rowArray[1];
                                    break;
                                case "Pwd":
                                    this.pwd = rowArray[1];
                                    break;
                                case "MountType":
                                    this.mountType = rowArray[1];
                                    break;
                                case "StartUpMode":
                                    this.startUpMode = int.Parse(rowArray[1]);
                                    break;
                                case "HCMode":
                                    this.HCMode = int.Parse(rowArray[1]);
                                    break;
                                case "GuidingSpeed":
                                    this.guidingSpeed = Double.Parse(rowArray[1], CurrentCultureNumbInfo);
                                    break;
                                case "PEC":
                                    // Boolean.Parse accepts the True/False text written by
                                    // bool.ToString, ignoring case and surrounding whitespace.
                                    this.PEC = Boolean.Parse(rowArray[1]);
                                    break;
                                case "Latitude":
                                    this.latitude = Double.Parse(rowArray[1], CurrentCultureNumbInfo);
                                    break;
                                case "Longitude":
                                    this.longitude = Double.Parse(rowArray[1], CurrentCultureNumbInfo);
                                    break;
                                case "SetSiteOnStartUp":
                                    this.setSiteOnStartUp = Boolean.Parse(rowArray[1]);
                                    break;
                                case "SetTimeOnStartUp":
                                    this.setTimeOnStartUp = Boolean.Parse(rowArray[1]);
                                    break;
                                case "AditionalAlign":
                                    this.aditionalAlign = Boolean.Parse(rowArray[1]);
                                    break;
                                case "J2000":
                                    this.J2000 = Boolean.Parse(rowArray[1]);
                                    break;
                                case "Refraction":
                                    this.refraction = Boolean.Parse(rowArray[1]);
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception e1)
                        {
                            String msg = e1.Message;
                        }
                    }
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Sets every settings field to its built-in value and clears isConnected; firstTime and
        /// configfile are left untouched.
        /// </summary>
        private void Default()
        {
            isConnected = false;

            port = "ethernet";
            baudRate = 9600;
            parity = Parity.None;
            dataBits = 8;
            stopBits = StopBits.One;

            IP = "gemini";
            user = "admin";
            pwd = "";

            mountType = "G-11";
            startUpMode = 0;
            HCMode = 1;
            guidingSpeed = 0.5;
            PEC = false;

            latitude = 28.316944444444445;
            longitude = 16.420278549194336;
            setSiteOnStartUp = true;
            setTimeOnStartUp = true;
            aditionalAlign = false;
            J2000 = false; 
            refraction = true;
        }
        #endregion
    }
}
