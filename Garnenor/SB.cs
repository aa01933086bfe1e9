using System;
using System.IO;
using System.Net;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Garnenor {
    public enum Status { Ok, GenericError, NoConnection, BadFormat, IllegalState, BelowHorizon, AlignTooNear, BadSpeed };

    static public class StarBook {           
        static private String IP;

        /// <summary>
        /// The config dialog appears only when the registry key is missing. Otherwise the stored
        /// address is used with no prompt.
        /// </summary>
        static public bool Connect() {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\StarBook.NET", false);
            bool ShowConfigDialog;

            if (rk == null) {
                ShowConfigDialog = true;
            }
            else {
                ShowConfigDialog = false;
            }

            return Connect(ShowConfigDialog);
        }

        static public bool Connect(bool ShowConfigDialog) {
            if (ShowConfigDialog) {
                SBConfig frm = new SBConfig();

                // The dialog path returns without calling Initialize, so IP is set only if
                // SBConfig does it.
                if (frm.ShowDialog() == DialogResult.OK) {
                    return true;
                }
                return false;
            }
            else {
                Initialize();
                
                if (CheckIP()) {
                    String version = ""; 

                    // VERSION is used as a reachability probe before the observation menu is
                    // started.
                    if (Version(ref version) == Status.Ok) {
                        // The Start and SetSpeed results are not checked. Connect returns true
                        // once VERSION answers, and the move speed is set to the fastest value, 7.
                        Status x = Start();
                        x = SetSpeed(7);

                        return true;
                    }                    
                }
                return false;
            } 
        }

        static public bool Config() {
            SBConfig frm = new SBConfig();

            if (frm.ShowDialog() == DialogResult.OK) {
                return true;
            }
            return false;            
        }


        static public void Initialize() {
            // This needs write access to HKLM, which Windows usually allows only under elevation.
            RegistryKey rk = Registry.LocalMachine.OpenSubKey("Software\\StarBook.NET", true);

            if (rk == null) {
                // SetIP creates the key, so the second open finds it.
                SetIP("169.254.1.1");
                rk = Registry.LocalMachine.OpenSubKey("Software\\StarBook.NET", true);
            }

            IP = (string)(rk.GetValue("IP"));            

            // If the key exists but has no IP value, the default address is written back so the
            // next start reads it.
            if (IP == null) {
                RegistryKey rk1 = Registry.LocalMachine.OpenSubKey("Software", true);
                rk1.CreateSubKey("StarBook.NET");
                IP = "169.254.1.1";
                rk.SetValue("IP", IP);
            }
            rk.Close();
        }

        static public String GetIP() {
            return (IP);
        }

        /// <summary>
        /// The address is stored in memory and in the registry before the check. A later Initialize
        /// reloads it from the registry.
        /// </summary>
        static public bool SetIP(String IP) {   
            RegistryKey rk;

            try {
                // Errors here are ignored. If the key still cannot be opened, the next lines
                // throw.
                rk = Registry.LocalMachine.OpenSubKey("Software", true);
                rk.CreateSubKey("StarBook.NET");
                rk.Close();
            }
            catch {
            }

            rk = Registry.LocalMachine.OpenSubKey("Software\\StarBook.NET", true);

            StarBook.IP = IP;
            rk.SetValue("IP", StarBook.IP);
            
            return (CheckIP());
        }

        #region "Align"
        /// <summary>
        /// Sync the telescope to the approximate position:
        ///   RA corrds of current date/time 
        ///   Dec = 0 
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.IllegalState     Status error
        /// Status.AlignTooNear     Star less than 10 degrees near aligning star
        /// </returns>
        static public Status Align() {
            String command = "ALIGN";
            String result = SendCommand(command);

            // Replies are compared in upper case, so the device's text must match these literals
            // apart from letter case.
            switch (result.ToUpper()) {
                case "OK":
                    return Status.Ok;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                // The separator before the bracket is an ideographic space (U+3000). An ordinary
                // space will not match.
                case "ERROR\u3000(LESS THAN 10 DEGREE FAR FROM PREVIOUS OBJECT)":
                    return Status.AlignTooNear;
                case "NOCONNECTION":
                    return Status.NoConnection;
                default:
                    return Status.GenericError;
            }
        }

        /// <summary>
        /// Sync the telescope to the position that you specified: 
        /// (Usually this is used to align the telescope to this position).
        /// </summary>
        /// <param name="RA">Right Ascension</param>
        /// <param name="Dec">Declination</param>
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.IllegalState     Status error
        /// Status.AlignTooNear     Star less than 10 degrees near aligning star
        /// </returns>
        static public Status Align(double RA, double Dec) {
            String command = "ALIGN?RA=" + FormatCoord(RA) + "&DEC=" + FormatCoord(Dec);
            String result = SendCommand(command);

            switch (result.ToUpper()) {
                case "OK":
                    return Status.Ok;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                case "ERROR\u3000(LESS THAN 10 DEGREE FAR FROM PREVIOUS OBJECT)":
                    return Status.AlignTooNear;
                case "NOCONNECTION":
                    return Status.NoConnection;
                default:
                    return Status.GenericError;
            }
        }
        #endregion

        #region "Utility"

        /// <summary>
        /// Gets the Time zone, Latitude and Longitude set in the StarBook
        /// </summary>
        /// <param name="Longitude"></param>
        /// <param name="Latitude"></param>
        /// <param name="TimeZone"></param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status GetPlace(ref double Longitude, ref double Latitude, ref int TimeZone) {
            String command = "GETPLACE";

            string result = SendCommand(command);

            // This is a case-sensitive match against the exact text SendCommand returns on
            // failure.
            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            string[] data = result.ToUpper().Split('&');

            for (int i = 0; i < data.Length; i++) {
                if (data[i].IndexOf("LONGITUDE") == 0) {
                    Longitude = GetData(data[i]);
                }
                else if (data[i].IndexOf("LATITUDE") == 0) {
                    Latitude = GetData(data[i]);
                }
                else if (data[i].IndexOf("TIMEZONE") == 0) {
                    // The time zone is cut to an int, so a fractional value is rounded toward
                    // zero.
                    TimeZone = (int)GetData(data[i]);
                }
            }

            return Status.Ok;
        }

        /// <summary>
        /// Gets the turn on the Planetarium button.
        /// </summary>       
        /// <returns>
        /// Value 0     If Turn on the Planetarium button is OFF
        /// Value 1     If Turn on the Planetarium button is ON
        /// </returns>
        static public int GetRound() {
            String command = "GETROUND";
            string result = SendCommand(command);
            int res=0;
            try {
                // Any parse failure, such as "NoConnection", leaves the result 0.
                res = (int)GetData(result);
            }
            catch { }

            return res;             
        }

        /// <summary>
        /// Gets the current information of the telescope
        /// </summary>        
        /// <param name="RA">Right Ascension</param>
        /// <param name="DEC">Declination</param>
        /// <param name="Slewing">(True) Telescope is slewing to a star/planet. (False) Telescope stopped</param>
        /// <param name="STATE">
        /// AlignStar1st     Waits to select 1st alignment star
        /// AstSetting1st    Setting 1st alignment star
        /// AlignConfirming1st 
        ///                  Waits for you to confirm 1st alignment star
        /// AlignConfirmed1st 
        ///                  Waiting for you to confirm 1st alignment star view coordinates
        /// AlignStar2nd     Waiting for you to select 2st alignment star
        /// AstSetting2nd    Setting 2st alignment star
        /// AlignConfirming2nd 
        ///                  Waits for you to confirm 2st alignment star
        /// AlignConfirmed1st 
        ///                  Waiting for you to confirm 2st alignment star view coordinates
        /// AlignStar3rd     Waiting for you to select 3rd alignment star
        /// AstSetting3rd    Setting 3rd alignment star
        /// AlignConfirming3rd 
        ///                  Waits for you to confirm 3st alignment star
        /// ApplyAlignment   Calculate telescope position
        /// WaitAlign        Wait processing
        /// TrackingStop     When not tracking
        /// Tracking         Tracking 
        /// Goto             When in Goto 
        /// IllegalState     Status error        
        /// </param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status GetStatus(ref double RA, ref double DEC, ref bool Slewing, ref string STATE) {
            String command = "GETSTATUS";

            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            // Missing keys leave the ref arguments unchanged, and the method still returns Ok.
            string[] data = result.ToUpper().Split('&');

            for (int i = 0; i < data.Length; i++) {
                // Keys are matched by prefix on the upper-cased reply, so this test comes before
                // the others. "RA" would also match any other key starting with RA.
                if (data[i].IndexOf("RA") == 0) {
                    RA = GetData(data[i]);

                    // RA is folded into the range 0 to 24 hours. 25.5 becomes 1.5 and -1 becomes
                    // 23. Exactly 24.0 is left as it is.
                    if (RA > 24.0) {
                        RA = RA - 24.0;
                    }

                    if (RA < 0.0) {
                        RA = RA + 24.0;
                    }

                }
                else if (data[i].IndexOf("DEC") == 0) {
                    DEC = GetData(data[i]);
                }
                else if (data[i].IndexOf("GOTO") == 0) {
                    // Any nonzero GOTO value counts as slewing.
                    Slewing = ((GetData(data[i]) != 0) ? true : false);
                }
                else if (data[i].IndexOf("STATE") == 0) {
                    // STATE is taken as raw upper-case text after '='. It is not passed through
                    // GetData.
                    STATE = data[i].Substring(data[i].IndexOf("=") + 1);
                }
            }

            return Status.Ok;
        }

        /// <summary>
        /// Gets the date set in the StarBook
        /// </summary>
        /// <param name="date">Current date</param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection
        /// </returns>
        static public Status GetTime(ref DateTime date) {
            String command = "GETTIME";

            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            // The reply is expected as key=Y+M+D+h+m+s, in the same order SetTime sends.
            result = result.Substring(result.IndexOf("=") + 1);

            string[] _date = result.Split('+');

            try {
                date = new DateTime(int.Parse(_date[0]),
                                    int.Parse(_date[1]),
                                    int.Parse(_date[2]),
                                    int.Parse(_date[3]),
                                    int.Parse(_date[4]),
                                    int.Parse(_date[5]));                                    
            }
            catch (Exception err) {
                string m = "Error: trying to convert " + result + " to Date";
                m += "\r\n" + err.Message;
                m += "\r\n" + err.StackTrace;
                MessageBox.Show(m);
                // A reply that cannot be parsed shows a message box and still returns Ok, with
                // date unchanged.
                return Status.Ok;
            }

            return Status.Ok;
        }

        /// <summary>
        /// Gets the coordinates of the telescope from the movement of the height and azimuth direction.
        /// </summary>
        /// <param name="X">X</param>
        /// <param name="Y">Y</param>       
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status GetXY(ref double X, ref double Y) {
            String command = "GETXY";
            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            string[] data = result.ToUpper().Split('&');

            for (int i = 0; i < data.Length; i++) {
                // This is a prefix test like in GetStatus, so X is checked before Y.
                if (data[i].IndexOf("X") == 0) {
                    X = GetData(data[i]);
                }
                else if (data[i].IndexOf("Y") == 0) {
                    Y = GetData(data[i]);
                }
            }

            return Status.Ok;
        }

        #endregion

        #region "Goto"
        /// <summary>
        /// Goto the star-Right Ascension / Declination
        /// </summary>
        /// <param name="RA">Right Ascension</param>
        /// <param name="Dec">Declination</param>
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.BadFormat        Incorrect input format
        /// Status.IllegalState     Status error
        /// Status.BelowHorizon     Star below the horizon
        /// </returns>
        static public Status GoTo(double RA, double Dec) {
            String command = "GOTORADEC?RA=" + FormatCoord(RA) + "&DEC=" + FormatCoord(Dec);
            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                // "FORMANT" is the text this code matches. Changing the spelling changes which
                // replies map to BadFormat.
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                case "ERROR:BELOW HORIZON":
                    return Status.BelowHorizon;
                // Any reply not listed, including one that is not "OK", is reported as Ok.
                default:
                    return Status.Ok;
            }
        }

        #endregion

        #region "Goto positional information"

         /// <summary>
        /// Goto home position (height 0 degrees, azimuth 0 degrees)
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status Home() {
            String command = "HOME";
            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            return Status.Ok;
        }

        #endregion

        #region "Manual operation"
        /// <summary>
        /// Specify the direction to move manually. The slewing speed depends on the value SetSpeed 
        /// </summary>
        /// <param name="North">True: Moves N</param>
        /// <param name="South">True: Moves S</param>
        /// <param name="East">True: Moves E</param>
        /// <param name="West">True: Moves W</param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.BadFormat        Incorrect input format
        /// Status.NoConnection        
        /// </returns>
        static public Status Move(bool North, bool South, bool East, bool West) {
            String command = "MOVE?";

            command += "NORTH=" + (North ? "1" : "0");
            command += "&SOUTH=" + (South ? "1" : "0");
            command += "&EAST=" + (East ? "1" : "0");
            command += "&WEST=" + (West ? "1" : "0");

            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                default:
                    return Status.Ok;
            }
        }

        /// <summary>
        /// Stop manual operation
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status Reset() {
            String command = "RESET";
            string result = SendCommand(command);

            if(result.ToUpper() == "NOCONNECTION") {
                return Status.NoConnection;
            }

            return Status.Ok;
        }

        /// <summary>
        /// Saves the current parameters of the "drift correction". ATTENTION: Use carefully.
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// </returns>
        static public Status SaveSettings() {
            String command = "SAVESETTING";
            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            return Status.Ok;
        }

        /// <summary>
        /// Sets the operating speed used by Move.
        /// </summary>
        /// <param name="speed">0 is the slowest, 7 is the fastest</param>     
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.BadSpeed         Incorrect speed setting.
        /// </returns>
        static public Status SetSpeed(int speed) {
            // The speed is checked before any request, so values outside 0 to 7 never reach the
            // device.
            if (speed < 0 || speed > 7) {
                return Status.BadSpeed;
            }

            String command = "SETSPEED?speed=" + speed.ToString();
            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                default:
                    return Status.Ok;
            }
        }      
        #endregion

        #region "Set date and location"

        /// <summary>
        /// Set the date.
        /// </summary>
        /// <param name="date">Date</param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.BadFormat        Incorrect input format
        /// Status.IllegalState     Status error        
        /// </returns>
        static public Status SetTime(DateTime date) {            
            // TIME=2005+12+1+5+3+4
            String command = "SETTIME?TIME="
                             + date.Year.ToString()
                             + "+" + date.Month.ToString()
                             + "+" + date.Day.ToString()
                             + "+" + date.Hour.ToString()
                             + "+" + date.Minute.ToString()
                             + "+" + date.Second.ToString();

            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                default:
                    return Status.Ok;
            }
        }

        /// <summary>
        /// Set Time zone, Latitude, Longitude GMT
        /// </summary>
        /// <param name="Longitude">Longitude in degrees</param>
        /// <param name="Latitude">Latitude in degrees</param>
        /// <param name="TimeZone">Time zone</param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.BadFormat        Incorrect input format
        /// Status.IllegalState     Status error
        /// </returns>
        static public Status SetPlace(double Longitude, double Latitude, int TimeZone) {
            String command = "SETPLACE?";                

            // Longitude E|W DDD+MM.M
            // Latitude S|N DDD+MM.M
            command += "LONGITUDE="
                    + ((Longitude > 0.0) ? "E" : "W")
                    + FormatNum(Longitude);

            command += "&LATITUDE="
                    + ((Latitude > 0.0) ? "N" : "S")
                    + FormatNum(Latitude);

            command += "&TIMEZONE=" + TimeZone.ToString();
            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                default:
                    return Status.Ok;
            }
        }

        #endregion

        #region "Turbo enter alignment"
        /// <summary>
        /// Turn Turbo enter alignment ON or OFF. When set to OFF, instead of entering the first alignment star, 
        /// the star nearest the meridian will be automatically chosen and aligned. You can switch between 
        /// ON and OFF even while the observation menu is displayed.
        /// </summary>
        /// <param name="Turbo">True or False</param>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.BadFormat        Incorrect input format
        /// Status.IllegalState     Status error
        /// </returns>
        static public Status TurboEnterAlignment(bool Turbo) {
            String command = "TURBOENTERALIGNMENT?ENABLE=" + (Turbo ? "TRUE" : "FALSE");
            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:FORMANT":
                    return Status.BadFormat;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                default:
                    return Status.Ok;
            }
        }
        #endregion

        #region "Start up / Stop"
        /// <summary>
        /// Starts the Observation menu.
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection     
        /// Status.IllegalState     Status error
        /// </returns>
        static public Status Start() {
            String command = "START";
            string result = SendCommand(command);

            switch (result.ToUpper()) {
                case "NOCONNECTION":
                    return Status.NoConnection;
                case "ERROR:ILLEGAL STATE":
                    return Status.IllegalState;
                default:
                    return Status.Ok;
            }
        }

        /// <summary>
        /// Closes the Observation menu and returns to the Main menu.
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection        
        /// </returns>
        static public Status Stop() {
            String command = "STOP";
            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            return Status.Ok;
        }
        #endregion

        #region "Version"
        /// <summary>
        /// Gets the version of the telescope
        /// </summary>        
        /// <returns>
        /// Status.Ok               OK
        /// Status.GenericError     
        /// Status.NoConnection        
        /// </returns>
        static public Status Version(ref String version) {
            // On NoConnection, version stays empty.
            version = "";
            String command = "VERSION";
            string result = SendCommand(command);

            if (result == "NoConnection") {
                return Status.NoConnection;
            }

            // Any reply counts as a version, including an error text from the device.
            version = result;
            return Status.Ok;
        }
        #endregion

        #region "Auxiliary functions"

        /// <summary>
        /// GET and POST to the StarBook.
        /// </summary>
        /// <param name="command">Command. Example: SETTIME?TIME=2005+12+1+0+16+47</param>        
        /// <returns>
        /// The StarBook returned value, or "NoConnection" if fails the connection
        /// </returns>
        static private String SendCommand(String command) {
            String result = "";
            // The command is put straight after the host and is not URL-encoded. The '+' and '&'
            // separators go to the device as they stand.
            String url = "http://" + IP + "/" + command;            
            StreamReader sr;
            WebResponse wr;

            try {
                WebRequest wreq = HttpWebRequest.Create(url);
                
                // The timeout is 2000 ms, so an unreachable mount gives "NoConnection" in about
                // two seconds and not after the default wait.
                wreq.Timeout = 2000;

                wr = wreq.GetResponse();
                sr = new StreamReader(wr.GetResponseStream());
                result = sr.ReadToEnd();                
            }
            catch {
                return "NoConnection";
            }

            wr.Close();
            sr.Close();
                   
            // The reply is read from inside an HTML comment. The "<!--" check uses > 0, so a
            // marker at position 0 is left in place.
            if (result.IndexOf("<!--") > 0) {
                result = result.Substring(result.IndexOf("<!--") + 4);
            }

            // Anything from "-->" on is cut off, and the text is trimmed before callers compare
            // it.
            if (result.IndexOf("-->") > 0) {
                result = result.Substring(0, result.IndexOf("-->"));
            }
            result = result.Trim();
            return (result);
        }
        
        /// <summary>
        /// Checks the correct format of IP
        /// </summary>        
        /// <returns>Returns true if format is correct</returns>
        static private bool CheckIP() {
            return (true);
        }

        /// <summary>
        /// Formats Ra or Dec coordinates. 
        /// </summary>
        /// <param name="coord">Coordinate</param>
        /// <returns></returns>
        static private String FormatCoord(double coord) {
            // The sign is written first and the absolute value is used after it, so -0.5 gives
            // "-0+30.00" and not "0+-30.00".
            String result = (coord < 0.0 ? "-" : "");
            coord = Math.Abs(coord);            
            // The fractional part becomes minutes with two decimals. 5.75 gives "5+45.00".
            double dec = (coord - (int)coord) * 60.0;
            result += ((int)coord).ToString() + "+" + dec.ToString("F2");
            // The comma is swapped for a point because "F2" follows the current culture.
            return result.Replace(",", ".");
        }

        /// <summary>
        /// Formats the longitude or latitude number to the format DDD+MM.m. 
        /// </summary>
        /// <param name="coord">Number to format</param>
        /// <returns></returns>
        static private String FormatNum(double coord) {            
            // The sign is dropped here. SetPlace carries it as the E/W or N/S letter in front.
            coord = Math.Abs(coord);
            double dec = (coord - (int)coord) * 60.0;
            String result = ((int)coord).ToString() + "+" + dec.ToString("F2");
            return result.Replace(",", ".");
        }

        /// <summary>
        /// Converts data from the StarBook into a real number. (DD+MM+SS)        
        /// </summary>
        static private double GetData(string data) {
            // Parsing always uses the en-US number format, so device replies read the same
            // whatever the PC's regional settings are.
            NumberFormatInfo myNumberFormatInfo = new CultureInfo("en-US", false).NumberFormat;

            data = data.Substring(data.IndexOf("=") + 1);

            string[] d = data.Split('+');

            double r = 0.0;
            double div = 1.0;
            double iden = 1.0;

            // A leading '-', 'W' or 'S' makes the value negative, and '+', 'E' or 'N' is just
            // removed. An empty value after '=' throws here, outside the try below.
            if (d[0][0] == '-' || d[0][0] == 'W' || d[0][0] == 'S') {
                iden = -1.0;
                d[0] = d[0].Substring(1);
            }
            else if (d[0][0] == '+' || d[0][0] == 'E' || d[0][0] == 'N') {
                d[0] = d[0].Substring(1);
            }

            // Each '+' part is worth a sixtieth of the part before it. "12+30+36" gives 12 + 30/60
            // + 36/3600 = 12.51, and "S35+30" gives -35.5.
            for (int i = 0; i < d.Length; i++) {
                // A decimal comma is turned into a point before parsing.
                d[i] = d[i].Replace(",", ".");

                try {
                    r += double.Parse(d[i], myNumberFormatInfo) / div;
                }
                catch (Exception err) {
                    string m = "Error: trying to convert " + data + ", part: " + d[i];
                    m += "\r\n" + err.Message;
                    m += "\r\n" + err.StackTrace;
                    MessageBox.Show(m);
                    return (0.0);
                }
                div *= 60.0;
            }

            return (r * iden);
        }
        #endregion
    }
}
