/*
 * Drives a Gemini mount over either a serial port or HTTP requests to a ser.cgx endpoint, sending
 * text commands and reading replies that end in '#'. Every command goes through Command, which
 * holds commandLock and routes to EthernetCommand or SerialCommand; the reply is left in the
 * shared response field, and callers read it right after. Connect chooses the transport, runs an
 * echo handshake, and pushes or reads configuration through SetParams, SetAtStartTime and
 * GetParams. It marks the mount connected only after a final query succeeds. Guide pulses are
 * queued to the thread pool and serialized by pulseLock; each one starts a move, sleeps for its
 * duration and sends the matching stop command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RENLALIO.ValsaRio.Astro;
using System.IO;
using System.Threading;
using System.IO.Ports;
using System.Net;
using RENLALIO.Devices.Telescopes.dialogs;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Devices.Telescopes.Gemini;
using System.Globalization;

namespace RENLALIO.Telescope.Drivers
{
    public class Gemini : TelescopeInterface, IDisposable
    {
        /// <summary>
        /// Last position the driver takes the mount to hold. It is filled from :GD#/:GR# on connect
        /// and in GetScopeInfo, and after a GoTo or Sync whose replies all match. It is used to
        /// restore target when a request is refused.
        /// </summary>
        private EquatorialCoords actualtarget;

        /// <summary>
        /// Reply to :GV# captured during Connect. Its first character decides whether longitude is
        /// sign-flipped when sent or read: any value other than "5" flips it. GetParams, SetParams,
        /// SetAtStartTime and DoAction read it, so Connect must have set it first.
        /// </summary>
        private string version;
        public EquatorialCoords Target 
	    {
		    get { return target;}
		    set { target = value;}
            }

        /// <summary>
        /// The location is taken only while options.firstTime is set; otherwise the assignment is
        /// ignored and options keeps the site that GetParams read from the mount.
        /// </summary>
        public ObservatoryLocation Site
        {
            set
            {
                if (options.firstTime)
                {
                    options.longitude = value.ObsLongitude;
                    options.latitude = value.ObsLatitude;
                }
            }

        }
        
        /// <summary>
        /// Asks the mount with :Gm# and returns "E" or "W" from the reply's first letter. It
        /// returns "!" when not connected or for any other reply.
        /// </summary>
        public string SideOfPier 
	    {
                get
                {
                    string res = "!";

                    if (IsConnected)
                    {
                        Command(":Gm#");
                        if (response.StartsWith("E"))
                            res = "E";
                        else if (response.StartsWith("W"))
                            res = "W";
                    }
                    return res;
               }
        }
        /// <summary>
        /// Selects the transport inside Command; set by Connect.
        /// </summary>
        private bool ethernet;

        /// <summary>
        /// Used only when ethernet is false; a new instance is created on each serial Connect.
        /// </summary>
        private SerialPort port;

        /// <summary>
        /// Milliseconds, used both as the HTTP request timeout and as the serial ReadTimeout.
        /// </summary>
        private int timeout;

        /// <summary>
        /// Text of the most recent reply, without its trailing '#'. It is shared by all callers and
        /// means something only right after the Command that produced it, since the next command
        /// overwrites it.
        /// </summary>
        private string response;

        /// <summary>
        /// Taken by Command for each exchange and by GetScopeInfo across two exchanges. A C# lock
        /// is reentrant on the same thread, so the nested Command inside GetScopeInfo does not
        /// block.
        /// </summary>
        private readonly object commandLock = new object();

        /// <summary>
        /// Last manual move command sent by Move; ReleaseMove derives the stop command from it.
        /// </summary>
        private string dirMove = "";

        private GeminiOptions options;

        private EquatorialCoords target;

        private string description;
        public string Description
        {
	        get { return description;}
        }

        private bool isGuiding;

        public bool IsConnected
        { 
	        get { return options.isConnected;}
        }

        public bool IsGuiding
        { 
	        get { return isGuiding;}
        }

        /// <summary>
        /// Direction of the pulse PulseThread is executing, None between pulses; ReleaseMove also
        /// resets it.
        /// </summary>
        private ePulseDir currentPulse;

        /// <summary>
        /// Held by PulseThread for a whole list of pulses, so queued lists run one after another
        /// instead of overlapping.
        /// </summary>
        private readonly object pulseLock = new object();

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public string Port
        {
            get { return options.port; }
            set { options.port = value; }
        }

        public Gemini()
        {
            target = new EquatorialCoords();
            actualtarget = new EquatorialCoords();
            options = new GeminiOptions();
            description = "Gemini";
            // Until Connect chooses a transport, commands go over HTTP with a 1000 ms timeout. The
            // same timeout bounds each serial read.
            ethernet = true;
            timeout = 1000;
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        /// <summary>
        /// Closes the serial port through Disconnect and suppresses the finalizer, which would
        /// otherwise call Dispose itself.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }

        ~Gemini()
        {
            Dispose();
        }
        
        /// <summary>
        /// Clears the connected and guiding flags. Only the serial transport holds a resource to
        /// close, because HTTP requests are opened per command.
        /// </summary>
        public void Disconnect()
        {
            options.isConnected = false;
            isGuiding = false;
            if (!ethernet)
                if (port != null && port.IsOpen)
                    port.Close();
        }
 
        /// <summary>
        /// Shows the configuration dialog first and connects to options.port only on OK. An
        /// existing connection is dropped even if the dialog is cancelled.
        /// </summary>
        public void Connect()
        {
            if (options.isConnected)
                Disconnect();

            if (Configure() == DialogResult.OK)
                Connect(options.port);
        }
        
        public void Connect(string portname)
        {
            if (options.isConnected)
                Disconnect();

            // The literal port name "ethernet" selects HTTP; any other name is treated as a serial
            // port.
            ethernet = (portname == "ethernet");
            if (!ethernet)
            {
                // Initialize port
                port = new SerialPort();
                port.PortName = portname;
                port.BaudRate = options.baudRate;
                port.Parity = options.parity;
                port.DataBits = options.dataBits;
                port.StopBits = options.stopBits;
                port.Handshake = Handshake.None;

                // Open port
                try
                {
                    // Settings are applied after Open. Setting isConnected here only marks the
                    // port as open so that the handshake below runs. If Open throws, the error is
                    // swallowed, isConnected stays false and the handshake is skipped.
                    port.Open();
                    port.DtrEnable = true;
                    port.Encoding = Encoding.GetEncoding("Latin1");
                    port.ReadTimeout = timeout;
                    options.isConnected = true;
                }
                catch
                {
                }
            }

            // Over HTTP the handshake always runs, since there is nothing to open.
            if (options.isConnected || ethernet) // Echo command if connected
            {
                // Stays false for the whole handshake, so IsConnected-gated calls such as
                // PulseGuide and Guide do nothing until :GVN# succeeds below. Command itself does
                // not check this flag.
                options.isConnected = false;
                if (Command("\x06")) // Echo response expected
                {
                    // An echo reply of "b" leads to one start-up command chosen by
                    // options.startUpMode (0, 1 or 2); other modes send nothing. Any other reply
                    // skips this block.
                    if (response == "b")
                    {
                        // Wake up if asleep
                        if (options.startUpMode == 0)
                            Command("bR");

                        else if (options.startUpMode == 1)
                            Command("bW");

                        else if (options.startUpMode == 2)
                            Command("bC");
                    }
                    Command(":hW", false); // Wake up if asleep (new protocol)
                    Command(":P#", false);

                    // version must be read before SetParams, SetAtStartTime and GetParams, which
                    // all consult its first character.
                    Command(":GV#");
                    version = response;

                    // Order matters here. On first use the stored options are written to the
                    // mount, then site and time go out per the start-up flags. GetParams then
                    // reads values back into options, replacing them with what the mount reports.
                    if (options.firstTime)
                        SetParams();

                    SetAtStartTime();
                    GetParams();

                    // Only a successful :GVN# completes the connection. The position is copied
                    // into both target and actualtarget and the port name is saved; otherwise
                    // isConnected stays false.
                    if (Command(":GVN#"))
                    {
                        Command(":GD#");
                        actualtarget.Declination = Grades.Value(response);
                        target.Declination = Grades.Value(response);
                        Command(":GR#");
                        actualtarget.RightAscension = Hours.Value(response);
                        target.RightAscension = Hours.Value(response);

                        options.port = portname;
                        options.isConnected = true;
                    }

                }
            }
        }

        /// <summary>
        /// The dialog's GeminiAction event is routed to DoAction, which acts only while connected.
        /// After OK on a live connection, SetParams pushes the edited options to the mount.
        /// </summary>
        public DialogResult Configure()
        {
            GeminiConfig dlg = new GeminiConfig();
            dlg.Options = options;    
            dlg.GeminiAction += new GeminiActionEvent(DoAction);        
            DialogResult res = dlg.ShowDialog();

            if (res == DialogResult.OK && options.isConnected)
                SetParams();

            return res;
        }

        /// <summary>
        /// Maps the four rates to :RG#, :RC#, :RM# and :RS#; other values send nothing.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {
            switch (rate)
            {
                case eMoveRate.Guide: Command(":RG#", false); break;
                case eMoveRate.Center: Command(":RC#", false); break;
                case eMoveRate.Move: Command(":RM#", false); break;
                case eMoveRate.Slew: Command(":RS#", false); break;
            }
        }

        /// <summary>
        /// Reads Dec, then RA, under commandLock so that another thread's commands cannot slip
        /// between the two replies. UT comes from the PC clock in UTC. Altitude and azimuth are
        /// computed from actualtarget using target's observatory. The method returns true even if
        /// either read failed.
        /// </summary>
        public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT, ref double ST, ref double Altitude, ref double Azimut)
        {
            lock (commandLock)
            {
                Command(":GD#");
                Dec = Grades.Value(response);
                Command(":GR#");
                AR = Hours.Value(response);
            }

            actualtarget.RightAscension = AR;
            actualtarget.Declination = Dec;

            UT = DateTime.Now.ToUniversalTime();
            CoordsTime site = new CoordsTime();
            site.Observatory = target.Observatory;
            actualtarget.Observatory = target.Observatory;
            actualtarget.GetHorizontalCoord(ref Azimut, ref Altitude);
            ST = site.SideralTime(site.JulianDay());
            return true;
        }

        public void StartGuider()
        {

        }

        public void StopGuider()
        {

        }

        /// <summary>
        /// Pulse guide command. Could release previous movements, but in fact
        /// it waits for previous command to be executed to start moving.
        /// </summary>
        /// <param name="direction">guiding direction</param>
        /// <param name="durationAR">duration in AR</param>
        /// <param name="durationDC">duration in Dec.</param>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!IsConnected || direction == ePulseDir.None)
                return;
            
            List<GuidePulse> moves = new List<GuidePulse>();

            switch (direction)
            {
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0)
                        moves.Add(new GuidePulse(direction, durationAR));
                break;

                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0)
                        moves.Add(new GuidePulse(direction, durationDC));
                break;

                // Diagonals, and any other value, split into a combined pulse for the shorter
                // duration and a single-axis pulse for the remainder. Example: NorthEast with
                // durationAR 300 and durationDC 100 gives minDuration 100 and remDuration 200; AR
                // is longer, so dir2 is East and the moves are NorthEast 100, then East 200. Equal
                // durations give only the diagonal, and if one duration is 0 only the remainder
                // pulse is queued.
                default:
                    ePulseDir dir2 = ePulseDir.None;
                    int minDuration = Math.Min(durationAR, durationDC);
                    int remDuration = Math.Max(durationAR, durationDC) - minDuration;
                    if (remDuration > 0)
                        if (durationAR > durationDC)
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                dir2 = ePulseDir.East;
                            else
                                dir2 = ePulseDir.West;
                        }
                        else
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                dir2 = ePulseDir.North;
                            else
                                dir2 = ePulseDir.South;
                        }

                    if (minDuration > 0)
                        moves.Add(new GuidePulse(direction, minDuration));

                    if (remDuration > 0)
                        moves.Add(new GuidePulse(dir2, remDuration));

                break;
            }

            // The list runs on a thread pool thread, so PulseGuide returns before the mount moves.
            if (moves.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), moves);
        }

        /// <summary>
        /// Single-direction variant with no axis splitting. Durations are milliseconds, as used by
        /// Thread.Sleep in Guide.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (IsConnected && duration > 0 && direction != ePulseDir.None)
            {
                List<GuidePulse> moves = new List<GuidePulse>();
                moves.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), moves);
            }
        }

        /// <summary>
        /// Runs queued pulse lists one at a time under pulseLock. Before the first pulse it calls
        /// ReleaseMove, which stops any manual move started by Move. The elapsed time for the whole
        /// list is written to the console.
        /// </summary>
        private void PulseThread(object args)
        {
            lock (pulseLock)
            if (IsConnected)
            {
                System.DateTime initTime = DateTime.Now;

                isGuiding = true;
                ReleaseMove();
                List<GuidePulse> moves = (List<GuidePulse>)args;
                foreach (GuidePulse move in moves)
                {
                    currentPulse = move.direction;
                    Guide(move.direction, move.duration);
                }
                currentPulse = ePulseDir.None;
                TimeSpan ts = DateTime.Now.Subtract(initTime);
                Console.WriteLine("End guiding: " + ts.TotalMilliseconds.ToString());
                isGuiding = false;
            }
        }
        
        /// <summary>
        /// Sends the move command(s), blocks the calling thread for duration ms, then stops the
        /// same axes by sending the same string with each M replaced by Q, e.g. ":Mn#:Me#" becomes
        /// ":Qn#:Qe#". A diagonal goes out as one request holding two commands. Directions without
        /// a case, and durations of 0 or less, send nothing.
        /// </summary>
        public void Guide(ePulseDir direction, int duration)
        {
            if (!options.isConnected)
                return;

            if (duration > 0)
            {
                isGuiding = true;
                Console.WriteLine("guiding"); 
                string cmd = "";
                switch (direction)
                {
                    case ePulseDir.East: cmd = ":Me#"; break;
                    case ePulseDir.West: cmd = ":Mw#"; break;
                    case ePulseDir.North: cmd = ":Mn#"; break;
                    case ePulseDir.South: cmd = ":Ms#"; break;
                    case ePulseDir.NorthEast: cmd = ":Mn#:Me#"; break;
                    case ePulseDir.NorthWest: cmd = ":Mn#:Mw#"; break;
                    case ePulseDir.SouthEast: cmd = ":Ms#:Me#"; break;
                    case ePulseDir.SouthWest: cmd = ":Ms#:Mw#"; break;
                }
             
                if (cmd != "")
                {
                    Command(cmd, false);

                    Thread.Sleep(duration);
          
                    cmd = cmd.Replace("M", "Q");
                    Command(cmd, false);
                }
           }
        }

        /// <summary>
        /// Starts a continuous move with no timed stop; ReleaseMove ends it. Stop maps to ":hN",
        /// and directions without a case leave dirMove empty and send nothing.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            dirMove = "";

            switch (direction)
            {
                case ePulseDir.East: dirMove = ":Me#"; break;
                case ePulseDir.West: dirMove = ":Mw#"; break;
                case ePulseDir.North: dirMove = ":Mn#"; break;
                case ePulseDir.South: dirMove = ":Ms#"; break;
                case ePulseDir.Stop: dirMove = ":hN"; break;
            }

            if (dirMove != "")
                Command(dirMove, false);
        }

        /// <summary>
        /// Derives the stop from the last Move: ":Me#" becomes ":Qe#" and ":hN" becomes ":hW". When
        /// dirMove is empty, both transports skip the empty command and return false. dirMove keeps
        /// the derived value, so a repeat call resends the same stop.
        /// </summary>
        public void ReleaseMove()
        {
            currentPulse = ePulseDir.None; 
            if (dirMove == ":hN")
                dirMove = ":hW";
            else
                dirMove = dirMove.Replace("M", "Q");
            Command(dirMove, false);
        }
        

        /// <summary>
        /// Altitude is checked locally, from target and its observatory, before anything is sent to
        /// the mount. The chain is :Sr (RA) expecting reply "1", naming the object, :Sd (Dec)
        /// expecting "1", then :MS expecting "0". actualtarget changes only if every step matches;
        /// a failed step leaves target at the new coordinates.
        /// </summary>
        public void GoTo(double AR, double DC)
        {
            target.RightAscension = AR;
            target.Declination = DC;
            double Azimut = 0;
            double Altitude = 0;

            target.GetHorizontalCoord(ref Azimut, ref Altitude);

            if (Altitude > 0)
            {
                string cmd = ":Sr" + Hours.ToString(AR, ":", ":", ""); // RA
                if (Command(cmd))
                {
                    cmd = ":ONPC Object";
                    if (response.StartsWith("1") && Command(cmd, false)) // PC Mode object
                    {
                        cmd = ":Sd" + Grades.ToString(DC, ":", ":", ""); //Dec & slew

                        if (Command(cmd))
                        {
                            cmd = ":MS";
                            if (response.StartsWith("1") && Command(cmd) && response.StartsWith("0"))
                            {
                                actualtarget.RightAscension = AR;
                                actualtarget.Declination = DC;
                            }
                        }
                    }
                }


            }
            else
            {
                // Below the horizon, target reverts to actualtarget so it keeps matching the
                // mount, and the message shows the observatory coordinates used for the check.
                target.RightAscension = actualtarget.RightAscension;
                target.Declination = actualtarget.Declination;

                string msg = "Target below horizon. \r\n";
                msg += " Current Observatory Longitude: " + Grades.ToString(target.Observatory.ObsLongitude);
                msg += "                     Latitude: " + Grades.ToString(target.Observatory.ObsLatitude);
                MessageBox.Show(msg);
            }
        }

        /// <summary>
        /// Sync scope to object with given RA and Dec.
        /// </summary>
        /// <param name="AR">RA</param>
        /// <param name="DC">Dec</param>
        public void Sync(double AR, double DC)
        {
            target.RightAscension = AR;
            target.Declination = DC;
            double Azimut = 0;
            double Altitude = 0;

            target.GetHorizontalCoord(ref Azimut, ref Altitude);

            if (Altitude > 0)
            {

                string cmd = ":Sr" + Hours.ToString(AR, ":", ":", ""); // RA
                if (Command(cmd))
                {
                    cmd = ":ONtarget";
                    if (response.StartsWith("1") && Command(cmd, false)) // Set target
                    {
                        cmd = ":Sd" + Grades.ToString(DC, ":", ":", ""); //Dec

                        if (Command(cmd))
                        {
                            // :Cm is sent when options.aditionalAlign is set, :CM otherwise.
                            // Success means a reply beginning with "target", the name set by
                            // :ONtarget above.
                            if (options.aditionalAlign)
                                cmd = ":Cm";
                            else
                                cmd = ":CM";

                            if (response.StartsWith("1") && Command(cmd) && response.StartsWith("target"))
                            {
                                actualtarget.RightAscension = AR;
                                actualtarget.Declination = DC;
                            }
                        }
                    }
                }
            }
            else
            {
                // Same revert as in GoTo, but reported only on the console.
                target.RightAscension = actualtarget.RightAscension;
                target.Declination = actualtarget.Declination;

                Console.WriteLine("LX200Interface: Error al comandar Sync, objeto bajo el horizonte");
            }
        }

        /// <summary>
        /// Abort GoTo
        /// </summary>
        public void AbortSlew()
        {
            // Waits for a reply like any other command sent through this overload.
            Command(":Q#");
        }

        private bool Command(string cmd)
        {
            return Command(cmd, true);
        }

        /// <summary>
        /// All traffic passes through here. The lock makes each send-and-read one unit against
        /// other threads, including the pool threads running PulseThread and WaitAndPark.
        /// </summary>
        private bool Command(string cmd, bool waitForResponse)
        {
            lock (commandLock)
            {
                if (ethernet)
                    return EthernetCommand(cmd, waitForResponse);
                else
                    return SerialCommand(cmd, waitForResponse);
            }
        }

        /// <summary>
        /// Sends one command per HTTP GET as the SE query value, using the configured user and
        /// password. '#' is escaped to %23 because in a URL it would start the fragment and never
        /// reach the server. The body is read whatever waitForResponse says, and trailing '#'
        /// characters are removed. Any exception shows a message box and returns false, with
        /// response left empty.
        /// </summary>
        private bool EthernetCommand(string cmd, bool waitForResponse)
        {
            bool res = false;

            if (!string.IsNullOrEmpty(cmd))
            {
                StreamReader sr = null;
                response = "";
                string uri = "http://" + options.IP + "/ser.cgx?SE=" + cmd;
                uri = uri.Replace("#", "%23");
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Credentials = new NetworkCredential(options.user, options.pwd);
                request.PreAuthenticate = true;
                request.Timeout = timeout;
                HttpWebResponse httpWResponse = null;
                try
                {
                    httpWResponse = (HttpWebResponse)request.GetResponse();
                    sr = new StreamReader(httpWResponse.GetResponseStream(), Encoding.GetEncoding("Latin1"));
                    response = sr.ReadToEnd();
                    response = response.TrimEnd('#');
                    res = true;
                }
                catch (Exception Ex)
                {
                    MessageBox.Show(Ex.Message);
                }

                if (sr != null)
                    sr.Close();
                if (httpWResponse != null)
                    httpWResponse.Close();
            }

            return res;
        }

        /// <summary>
        /// Stale input is discarded first so that the reply read belongs to this command. Latin1
        /// gives one byte per character, so cmd.Length matches the byte count. Any exception,
        /// including a read timeout, is swallowed; the method then returns false and leaves
        /// response as it was.
        /// </summary>
        private bool SerialCommand(string cmd, bool waitForResponse)
        {
        
            bool result = false;

            if (!string.IsNullOrEmpty(cmd) && port != null && port.IsOpen)
            {
                lock (port) // Wait until port is free
                {
                    try
                    {
                        port.DiscardInBuffer();
                        port.Write(Encoding.GetEncoding("Latin1").GetBytes(cmd), 0, cmd.Length);
                        port.BaseStream.Flush();
                        // Every command waits for '#', whatever waitForResponse says, for at most
                        // timeout ms. The text before '#' becomes response, without the '#'.
                        response = port.ReadTo("#");
                        result = true;
                    }
                    catch
                    {

                    }
                }  
            }
            
            return result;
        }
   
        /// <summary>
        /// Reads mount settings back into options. Each value has its own try, so one unparsable
        /// reply does not stop the rest, and a failed parse leaves that option unchanged.
        /// </summary>
        private void GetParams()
        {
            NumberFormatInfo nf = new CultureInfo("en-US", false).NumberFormat;
           
            // Mount Type
            string[] mount = { "", "GM-8", "G-11", "HGM-200", "MI-250","Titan","Titan50" };
            Command("<0:");
            try
            {
                options.mountType = mount[int.Parse(response.Substring(0, 1))];
            }
            catch { }

            //PEC
            Command("<509:");
            int iRes;
            // PEC is bit 0 of the <509: value once a trailing 'p' is removed. For example, "5"
            // (binary 101) gives true, "4" gives false, and an unparsable reply gives false.
            if (int.TryParse(response.TrimEnd('p'), out iRes))
                options.PEC = ((iRes & 1) != 0);
            else
                options.PEC = false;

            // HandControl mode
            Command("<160:");
            try
            {
                if (response != "")
                    options.HCMode = int.Parse(response.Substring(0, 1));
            }
            catch { }

            // Guiding speed
            Command("<150:");
            try
            {
                // The last character is dropped before parsing with the en-US format, so the
                // decimal point is '.' whatever the PC's culture.
                if (response != "")
                    options.guidingSpeed = Double.Parse(response.Substring(0, response.Length - 1), nf);
            }
            catch { }

            // Latitude
            Command(":Gt#");
            try
            {
                // Fixed positions: sign plus two degree digits, one separator, then two minute
                // digits. "-33*52" gives -33 - 52/60 = -33.8667, and "+40*25" gives 40.4167.
                // Minutes are subtracted for negative values so they move away from zero.
                double latDeg = double.Parse(response.Substring(0, 3));
                double latMin = double.Parse(response.Substring(4, 2)) / 60.0;
                options.latitude = response.StartsWith("-") ? latDeg - latMin : latDeg + latMin;
            }
            catch { }

            // Longitude
            Command(":Gg#");
            try
            {
                // Same layout with three degree digits, e.g. "-003*42" gives -3.7. Unless version
                // starts with "5", the sign is then flipped, matching the flip applied when
                // longitude is sent.
                double lonDeg = double.Parse(response.Substring(0, 4));
                double lonMin = double.Parse(response.Substring(5, 2)) / 60.0;
                options.longitude = response.StartsWith("-") ? lonDeg - lonMin : lonDeg + lonMin;
                if (version.Substring(0, 1) != "5")
                    options.longitude = -options.longitude;
            }
            catch { }

        }

        /// <summary>
        /// Writes options to the mount, each block on its own. An unknown mount name or a
        /// hand-control mode outside 0–2 skips its command. Called on first connection and after
        /// the dialog is confirmed on a live connection.
        /// </summary>
        private void SetParams()
        {

            NumberFormatInfo nf = new CultureInfo("en-US", false).NumberFormat;

            // Mount Type
            int mt = 0;
            switch (options.mountType)
	        {
                case "GM-8":
                    mt = 1;
                break;

                case "G-11":
                    mt = 2;
                break;

                case "HGM-200":
                    mt = 3;
                break;

                case "MI-250":
                    mt = 4;
                break;

                case "Titan":
                    mt = 5;
                break;

                case "Titan50":
                    mt = 6;
                break;
            }
            // For example, "G-11" sends ">2:".
            if (mt > 0)
                Command(">" + mt.ToString() + ":");
            
            // HandControl mode
            switch (options.HCMode)
            {
                // HCMode 0, 1 and 2 send >162:, >161: and >163: in that order.
                case 0:
                    Command(">162:");
                break;

                case 1:
                    Command(">161:");
                break;

                case 2:
                    Command(">163:");
                break;
            }

            // Guiding speed
            Command(">150:" + options.guidingSpeed.ToString("F1", nf));

            // PEC
            Command("<509:");
            // If the first read comes back "0" or empty, it is read once more before use.
            if (response == "0" || response == "")
                Command("<509:");
            int iRes;
            if (int.TryParse(response.TrimEnd('p'), out iRes))
            {
                // Keeps bits 1–7 of the current value, clears bit 0 and sets it from options.PEC;
                // bits above 7 are dropped. For example, reading "7" with PEC off writes ">509:6".
                iRes = (iRes & 0xFE) | (options.PEC ? 1 : 0);
                Command(">509:" + iRes.ToString());
            }
           
            // Site
            Command(":St" + Grades.ToString(options.latitude, true, true, false, true, 0, "*", "", "") + "#");
            // The sign is flipped for versions not starting with "5", as in GetParams.
            double longitude = options.longitude;
            if (version.Substring(0, 1) != "5")
                longitude = -longitude;
            Command(":Sg" + Grades.ToString(longitude, true, true, false, true, 0, "*", "", "") + "#");

            // Time
            if (options.setTimeOnStartUp)
            {
                // Hour Offset
                int offset = -(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
                // offset is the negated whole-hour UTC offset: UTC+2 sends ":SG-2#" and UTC-5
                // sends ":SG+5#". The int cast truncates, so UTC+5:30 (5.5 h) sends ":SG-5#".
                Command(":SG" + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString() + "#");

                // Date & time
                Command(":SC" + DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
                // The date goes as MM/dd/yy and the local time as HH:mm:ss in the invariant
                // culture, so separators don't follow PC settings.
                Command(":SL" + DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            }

            // Alignment
            if (options.J2000)
                if (options.refraction)
                    Command(":p3#");
                else
                    Command(":p1#");
            else
                if (options.refraction)
                    Command(":p2#");
                else
                    Command(":p0#");
        }

        /// <summary>
        /// Runs on every connection, after the optional SetParams. It sends the site if
        /// setSiteOnStartUp is set and the time if setTimeOnStartUp is set, using the same commands
        /// as SetParams.
        /// </summary>
        private void SetAtStartTime()
        {
            if (options.setSiteOnStartUp)
            {
                Command(":St" + Grades.ToString(options.latitude, true, true, false, true, 0, "*", "", "") + "#");
                double longitude = options.longitude;
                if (version.Substring(0, 1) != "5")
                    longitude = -longitude;
                Command(":Sg" + Grades.ToString(longitude, true, true, false, true, 0, "*", "", "") + "#");
            }

            if (options.setTimeOnStartUp)
            {
                // Hour Offset
                int offset = -(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
                Command(":SG" + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString() + "#");

                // Date & time
                Command(":SC" + DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
                Command(":SL" + DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Handles the dialog's actions and does nothing when not connected. Both park actions
        /// queue WaitAndPark after the park command, so the handler returns without waiting for the
        /// park.
        /// </summary>
        private void DoAction(eGeminiAction action)
        {
            if (options.isConnected)
            {
                switch (action)
                {
                    case eGeminiAction.SetSite:
                    {
                        Command(":St" + Grades.ToString(options.latitude, true, true, false, true, 0, "*", "", "") + "#");
                        double longitude = options.longitude;
                        if (version.Substring(0, 1) != "5")
                            longitude = -longitude;
                        Command(":Sg" + Grades.ToString(longitude, true, true, false, true, 0, "*", "", "") + "#");
                    }
                    break;

                    case eGeminiAction.SetDateTime:
                    {
                        int offset = -(int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
                        Command(":SG" + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString() + "#");

                        // Date and time
                        Command(":SC" + DateTime.Now.ToString("MM/dd/yy", CultureInfo.InvariantCulture));
                        Command(":SL" + DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
                    }
                    break;

                    case eGeminiAction.MeridianFlip:
                        Command(":Mf#");
                    break;

                    case eGeminiAction.ParkAtCWD:
                        Command(":hC#");
                        ThreadPool.QueueUserWorkItem(new WaitCallback(WaitAndPark), "parkCWD");
                    break;

                    case eGeminiAction.ParkAtHome:
                        Command(":hP#");
                        ThreadPool.QueueUserWorkItem(new WaitCallback(WaitAndPark), "parkCWD");
                    break;

                    case eGeminiAction.SetCurrentHomeAndPark:
                        Command(":hN#");
                    break;

                    case eGeminiAction.WakeupGemini:
                        Command(":hW#");
                    break;
                }
            }
        }

        /// <summary>
        /// Polls :h?# with no delay between polls for as long as the reply starts with "2". If the
        /// final reply starts with "1", :hN# is sent; any other reply ends without it.
        /// </summary>
        internal void WaitAndPark(object param)
        {
            do
            {
                Command(":h?#");
            }
            while (response.StartsWith("2"));

            if (response.StartsWith("1")) 
                Command(":hN#");
        }
    }
}
