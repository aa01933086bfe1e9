/*
 * Drives a telescope mount over a serial port with LX200-style commands, each framed as "#:" +
 * command + "#". Connect opens the port and queries declination once to learn the mount's
 * separators. The same separators then parse positions in GetScopeInfo and format targets in GoTo
 * and Sync. Manual moves record their direction in dir so ReleaseMove can stop them. Guide pulses
 * are queued to the thread pool, where PulseThread runs them one list at a time under pulseLock.
 * target holds the latest requested position and actualtarget the last one actually sent, which
 * serves as the fallback whenever the mount's reply is missing or unusable.
 */
using System;
using System.Collections.Generic;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace RENLALIO.Telescope.Drivers
{
    public class LX200 : TelescopeInterface, IDisposable
    {
        #region declarations

        /// <summary>
        /// Last position sent successfully by GoTo or Sync. GetScopeInfo falls back to it and
        /// derives altitude/azimuth from it, and a refused GoTo or Sync copies it back into target.
        /// </summary>
        EquatorialCoords actualtarget;
        /// <summary>
        /// Exposes the backing field target, not actualtarget; its Observatory supplies the site
        /// for horizon checks and sidereal time.
        /// </summary>
        public EquatorialCoords Target
        {
            get { return target; }
            set { target = value; }
        }

        private System.IO.Ports.SerialPort port = null;

        /// <summary>
        /// Separators between the fields of sexagesimal coordinates. The RA ones keep their
        /// constructor values, while the declination ones are replaced in Connect from the mount's
        /// own reply.
        /// </summary>
        private string RAdegdelim, RAmindelim, RAsecdelim;
        private string DCdegdelim, DCmindelim, DCsecdelim;

        /// <summary>
        /// Last manual direction ("e", "w", "n", "s" or "stop"). It is null until the first move,
        /// and ReleaseMove does nothing then.
        /// </summary>
        private string dir;

        private EquatorialCoords target = new EquatorialCoords();

        //for TelescopeInterface
        private string serialPort;

        private bool isConnected;
        private bool isGuiding;
        private ePulseDir currentPulse;
        /// <summary>
        /// Serializes PulseThread so that two queued pulse lists do not drive the mount at the same
        /// time.
        /// </summary>
        private readonly object pulseLock = new object();

        public string Description
        {
            get { return "LX200"; }
        }
        public string Port
        {
            get { return serialPort; }
            set { serialPort = value; }
        }
        public bool IsConnected
        {
            get { return isConnected; }
        }
        public bool IsGuiding
        {
            get { return isGuiding; }
        }
        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }
        #endregion

        #region constructors and destructors

        /// <summary>
        /// The default separators describe RA as "HH:MM:SS" and declination as "DD*MM:SS" until
        /// Connect learns the mount's own.
        /// </summary>
        public LX200()
        {
            actualtarget = new EquatorialCoords();

            //Formato de coordenadas usado por LX200 serial
            //valores por defecto
            RAdegdelim = ":";
            RAmindelim = ":";
            RAsecdelim = "";

            DCdegdelim = "*";
            DCmindelim = ":";
            DCsecdelim = "";

            isGuiding = false;
            currentPulse = ePulseDir.None;
            isConnected = false;
        }

        /// <summary>
        /// Closes the port and clears the connection flags; the finalizer calls it as well.
        /// </summary>
        public void Dispose()
        {
            Disconnect();

            GC.SuppressFinalize(this);
        }

        ~LX200()
        {
            Dispose();
        }

        #endregion

        /// <summary>
        /// Close errors are only logged, and the flags are cleared regardless. The port object
        /// itself is kept, so Configure later sees it as closed rather than null.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (port != null)
                {
                    port.Close();
                }
            }
            catch (Exception e1)
            {
                Console.WriteLine(e1.Message);
            }
            isConnected = false;
            isGuiding = false;
        }

        /// <summary>
        /// Without a port name, this only opens the configuration dialog, which connects if the
        /// user confirms.
        /// </summary>
        public void Connect()
        {
            Configure();
        }
        public void Connect(string port)
        {
            // Any previous port is closed and the flags cleared before the new port is tried.
            Disconnect();
            if (OpenPort(port))
            {
                serialPort = port;
                // The reply is read and discarded, and like every string query it costs the 500 ms
                // wait.
                LX200CommandString("P");

                //Obtiene las subdivisiones sexagesimales
                string tmp;
                // The declination reply is used here only to learn separators; for example,
                // "+12*30:36#" yields "*" for degrees and ":" for minutes.
                tmp = LX200CommandString("GD");
                if (tmp != "")
                {
                    tmp = tmp.TrimEnd('#');

                    string pattern;
                    Regex re;
                    Match m;

                    // Each group captures the run of non-digit, non-dot characters after a numeric
                    // field. For "+12*30:36", group 1 is "*", group 2 is ":" and group 3 is empty.
                    pattern = @"[\+\-]*[0-9\.]+([^0-9\.]+)[0-9\.]*([^0-9\.]*)[0-9\.]*([^0-9\.]*)";
                    re = new Regex(pattern);
                    m = re.Match(tmp);

                    // The degree and minute separators change only when found, but the seconds
                    // separator is taken from group 3 even when that group is empty.
                    if (m.Groups[1].Value != "")
                    {
                        DCdegdelim = m.Groups[1].Value;
                    }
                    if (m.Groups[2].Value != "")
                    {
                        DCmindelim = m.Groups[2].Value;
                    }
                    if (m.Groups.Count > 2)
                    {
                        DCsecdelim = m.Groups[3].Value;
                    }
                }

                // Connected is set even if the GD query returned nothing, in which case the
                // default separators remain.
                isConnected = true;
            }
            else
            {
                // A port that is missing or fails to open reopens the dialog. Pressing OK there
                // calls Connect again, so this repeats until a port opens or the dialog is
                // cancelled.
                Configure();
            }
        }

        public DialogResult Configure()
        {
            LX200Config f = new LX200Config();
            f.Port = serialPort;
            DialogResult ret = f.ShowDialog();
            if (ret == DialogResult.OK)
            {
                // Reconnects when the chosen port differs or no port is open; confirming the same
                // open port changes nothing.
                bool restartPort = (serialPort != f.Port) || port == null || !port.IsOpen;

                serialPort = f.Port;
                if (restartPort)
                {
                    Connect(serialPort);
                }
            }

            f.Dispose();

            return ret;
        }

        /// <summary>
        /// Sends one of RC, RG, RM or RS for the four listed rates; any other value sends nothing.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {
            switch (rate)
            {
                case eMoveRate.Center:
                    Console.WriteLine("LX200Interface: Modo de desplazamiento Center");
                    LX200Command("RC");
                    break;
                case eMoveRate.Guide:
                    Console.WriteLine("LX200Interface: Modo de desplazamiento Guide");
                    LX200Command("RG");
                    break;
                case eMoveRate.Move:
                    Console.WriteLine("LX200Interface: Modo de desplazamiento Move");
                    LX200Command("RM");
                    break;
                case eMoveRate.Slew:
                    Console.WriteLine("LX200Interface: Modo de desplazamiento Slew");
                    LX200Command("RS");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends AL and records "stop", which ReleaseMove answers with AP.
        /// </summary>
        private void Stop()
        {
            LX200Command("AL");
            dir = "stop";
        }
        /// <summary>
        /// Each direction helper starts motion and records its letter in dir. Guide reuses these
        /// helpers, so after a pulse dir holds the last pulse's direction.
        /// </summary>
        private void East()
        {
            LX200Command("Me");
            dir = "e";
        }
        private void West()
        {
            LX200Command("Mw");
            dir = "w";
        }
        private void North()
        {
            LX200Command("Mn");
            dir = "n";
        }
        private void South()
        {
            LX200Command("Ms");
            dir = "s";
        }

        /// <summary>
        /// Queries RA (GR) and declination (GD), each costing 500 ms, and converts them to decimal
        /// hours and degrees. A missing, unparsable or out-of-range value is replaced from
        /// actualtarget. Altitude and azimuth come from actualtarget rather than the parsed values,
        /// UT comes from the local clock, and the method returns true in every case.
        /// </summary>
        public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT, ref double ST, ref double Altitude, ref double Azimut)
        {
            System.Globalization.NumberFormatInfo CurrentCultureNumbInfo = new System.Globalization.CultureInfo("en-US", false).NumberFormat;

            string delimiters;
            string[] tmp;
            String c;

            try
            {
                c = LX200CommandString("GR");
                if (c != "")
                {
                    // A comma decimal separator is changed to '.' before the en-US parse.
                    c = c.Replace(",", ".");
                    c = c.TrimEnd('#');
                    delimiters = RAdegdelim + RAmindelim + RAsecdelim;
                    // With the default ':' separators, "05:34:32" splits into 05, 34 and 32,
                    // giving 5 + 34/60 + 32/3600 ≈ 5.5756 h. A two-field reply such as "05:34.5"
                    // gives 5 + 34.5/60 = 5.575 h.
                    tmp = c.Split(delimiters.ToCharArray());
                    if (tmp[0].Length == 5 && tmp[0].Substring(0, 2) == "11")
                    {
                        tmp[0] = tmp[0].Substring(3, 2);
                    }
                    AR = Double.Parse(tmp[0], CurrentCultureNumbInfo) + Double.Parse(tmp[1], CurrentCultureNumbInfo) / 60;
                    if (tmp.Length == 3)
                    {
                        AR += Double.Parse(tmp[2], CurrentCultureNumbInfo) / 3600.0;
                    }
                }
                else
                {
                    AR = actualtarget.RightAscension;
                }
                // Right ascension must lie in [0, 24); anything else falls back to the last
                // commanded value.
                if (AR < 0 || AR >= 24)
                {
                    AR = actualtarget.RightAscension;
                }
                c = LX200CommandString("GD");
                if (c != "")
                {
                    c = c.Replace(",", ".");
                    c = c.TrimEnd('#');
                    delimiters = DCdegdelim + DCmindelim + DCsecdelim;
                    tmp = c.Split(delimiters.ToCharArray());
                    // Magnitudes are summed first and the sign of the degree field is applied
                    // afterwards. For example, "-12*30:36" gives -(12 + 0.5 + 0.01) = -12.51, and
                    // "+00*20" gives +0.33.
                    Dec = Math.Abs(Double.Parse(tmp[0], CurrentCultureNumbInfo)) + Double.Parse(tmp[1], CurrentCultureNumbInfo) / 60;
                    if (tmp.Length == 3)
                    {
                        Dec += (Double.Parse(tmp[2], CurrentCultureNumbInfo) / 3600.0);
                    }
                    if (tmp[0].Trim().StartsWith("-"))
                        Dec = -Dec;
                }
                else
                {
                    Dec = actualtarget.Declination;
                }
                // Declination outside [-90, 90] falls back the same way.
                if (Dec < -90 || Dec > 90)
                {
                    Dec = actualtarget.Declination;
                }
            }
            catch
            {
                // Any parse failure, such as a reply with fewer than two fields, replaces both
                // coordinates, even one that had already parsed.
                AR = actualtarget.RightAscension;
                Dec = actualtarget.Declination;
            }

            UT = DateTime.Now.ToUniversalTime();

            // Sidereal time comes from a new CoordsTime carrying target's observatory.
            // actualtarget gets the same observatory before its horizontal coordinates are
            // computed.
            CoordsTime coordRef = new CoordsTime();
            coordRef.Observatory = target.Observatory;
            actualtarget.Observatory = target.Observatory;
            actualtarget.GetHorizontalCoord(ref Azimut, ref Altitude);

            ST = coordRef.SideralTime(coordRef.JulianDay());

            return true;
        }

        public void StartGuider()
        {
            //No imprementado, se comanda la montura EQ con el el puerto COM en modo LX200
        }

        public void StopGuider()
        {
            //No imprementado, se comanda la montura EQ con el el puerto COM en modo LX200
        }

        /// <summary>
        /// Durations are in milliseconds. A pure east/west pulse uses only durationAR, and a pure
        /// north/south pulse uses only durationDC. Zero or negative durations, or direction None,
        /// send nothing.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || direction == ePulseDir.None) return;

            List<GuidePulse> pulses = new List<GuidePulse>();

            switch (direction)
            {
                case ePulseDir.East:
                case ePulseDir.West:
                    if(durationAR >0)
                        pulses.Add(new GuidePulse(direction, durationAR));
                    break;
                case ePulseDir.North:
                case ePulseDir.South:
                    if(durationDC >0)
                        pulses.Add(new GuidePulse(direction, durationDC));
                    break;

                default: // combined pulse. Make it sequencial east/west then north/south
                    ePulseDir dir = ePulseDir.None;

                    // A diagonal pulse runs both axes for the shorter duration, then the longer
                    // axis alone for the remainder. For NorthEast with durationAR 300 and
                    // durationDC 100, that is NorthEast for 100 ms and then East for 200 ms; equal
                    // durations give a single diagonal pulse.
                    int duration = Math.Min(durationAR, durationDC);
                    int leftoverDuration = Math.Max(durationAR, durationDC) - duration;

                    // dir is chosen only when there is a remainder. It is the east or west half of
                    // the diagonal when durationAR is longer, and otherwise the north or south
                    // half.
                    if (leftoverDuration > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                dir = ePulseDir.East;
                            else
                                dir = ePulseDir.West;
                        }
                        else
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                dir = ePulseDir.North;
                            else
                                dir = ePulseDir.South;
                        }
                    }

                    if (duration > 0)
                    {
                        pulses.Add(new GuidePulse(direction, duration));
                    }

                    if (leftoverDuration > 0)
                    {
                        pulses.Add(new GuidePulse(dir, leftoverDuration));
                    }

                    break;
            }

            if (pulses.Count > 0)
            {
                // The call returns at once; the pulses run on a thread-pool thread after any list
                // that already holds pulseLock.
                ThreadPool.QueueUserWorkItem( new WaitCallback(PulseThread), pulses);
            }
        }

        /// <summary>
        /// Unlike the two-duration overload, a diagonal direction here is sent as one pulse, and
        /// Guide moves both axes for the full duration.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (isConnected && duration > 0 && direction != ePulseDir.None)
            {
                List<GuidePulse> pulses = new List<GuidePulse>();
                pulses.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
            }
        }

        private void PulseThread(object args)
        {
            lock (pulseLock)
            {
                // The connection is checked again once the lock is held, since a Disconnect may
                // have happened while this list waited.
                if (!isConnected)
                {
                    return;
                }

                DateTime origtime = DateTime.Now;
                // isGuiding stays true for the whole list. Any manual move recorded in dir is
                // stopped first so that it does not combine with the pulses.
                isGuiding = true;

                // prepare for guiding
                ReleaseMove();

                List<GuidePulse> pulses = (List<GuidePulse>)args;

                foreach (GuidePulse gp in pulses)
                {
                    // currentPulse reports the pulse in progress and returns to None after the
                    // last one.
                    currentPulse = gp.direction;
                    Guide(gp.direction, gp.duration);
                }

                currentPulse = ePulseDir.None;

                TimeSpan elapse = DateTime.Now.Subtract(origtime);
                Console.WriteLine("End guiding: " + elapse.TotalMilliseconds.ToString());

                isGuiding = false;
            }
        }

        /// <summary>
        /// Each case starts motion, sleeps for the pulse length, then sends the matching Q stop
        /// twice, 50 ms apart; diagonals start and stop both axes. The calling thread is blocked
        /// for the pulse plus 50 ms. Directions without a case, such as None, do nothing.
        /// </summary>
        private void Guide(ePulseDir direction, int duration)
        {
            try
            {
                switch (direction)
                {
                    case ePulseDir.East:
                        East();
                        Thread.Sleep(duration);
                        LX200Command("Qe");
                        Thread.Sleep(50);
                        LX200Command("Qe");
                        break;
                    case ePulseDir.West:
                        West();
                        Thread.Sleep(duration);
                        LX200Command("Qw");
                        Thread.Sleep(50);
                        LX200Command("Qw");
                        break;
                    case ePulseDir.North:
                        North();
                        Thread.Sleep(duration);
                        LX200Command("Qn");
                        Thread.Sleep(50);
                        LX200Command("Qn");
                        break;
                    case ePulseDir.South:
                        South();
                        Thread.Sleep(duration);
                        LX200Command("Qs");
                        Thread.Sleep(50);
                        LX200Command("Qs");
                        break;
                    case ePulseDir.NorthEast:
                        East();
                        North();
                        Thread.Sleep(duration);
                        LX200Command("Qn");
                        LX200Command("Qe");
                        Thread.Sleep(50);
                        LX200Command("Qn");
                        LX200Command("Qe");
                        break;
                    case ePulseDir.NorthWest:
                        West();
                        North();
                        Thread.Sleep(duration);
                        LX200Command("Qn");
                        LX200Command("Qw");
                        Thread.Sleep(50);
                        LX200Command("Qn");
                        LX200Command("Qw");
                        break;
                    case ePulseDir.SouthEast:
                        East();
                        South();
                        Thread.Sleep(duration);
                        LX200Command("Qs");
                        LX200Command("Qe");
                        Thread.Sleep(50);
                        LX200Command("Qs");
                        LX200Command("Qe");
                        break;
                    case ePulseDir.SouthWest:
                        West();
                        South();
                        Thread.Sleep(duration);
                        LX200Command("Qs");
                        LX200Command("Qw");
                        Thread.Sleep(50);
                        LX200Command("Qs");
                        LX200Command("Qw");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("guiding exception " + e.Message);
            }
        }
        /// <summary>
        /// Only Stop and the four cardinal directions act; diagonals and None are ignored. Motion
        /// continues until ReleaseMove, AbortSlew or the start of a guide pulse list stops it.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            switch (direction)
            {
                case ePulseDir.Stop:
                    Stop();
                    break;

                case ePulseDir.East:
                    East();
                    break;

                case ePulseDir.West:
                    West();
                    break;

                case ePulseDir.North:
                    North();
                    break;

                case ePulseDir.South:
                    South();
                    break;
            }
        }
        /// <summary>
        /// Undoes the last Move: after a direction it sends that direction's Q stop twice, 200 ms
        /// apart, and after Stop it sends AP. dir is not cleared, so calling again repeats the same
        /// command.
        /// </summary>
        public void ReleaseMove()
        {
            try
            {
                switch (dir)
                {
                    case "stop":
                        LX200Command("AP");
                        break;

                    case "e":
                    case "w":
                    case "n":
                    case "s":
                        LX200Command("Q" + dir);
                        Thread.Sleep(200);
                        LX200Command("Q" + dir);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// target is updated first so its altitude at target's observatory can be checked. Only an
        /// altitude above 0 sends Sr, Sd and MS, and the MS reply is not read. A target at or below
        /// the horizon is reverted to actualtarget and reported in a message box.
        /// </summary>
        public void GoTo(double AR, double DC)
        {
            // Both coordinates are formatted with the current separators, the same ones
            // GetScopeInfo uses to parse replies.
            string tmpAR = Hours.ToString(AR, RAdegdelim, RAmindelim, RAsecdelim);
            string tmpDC = Grades.ToString(DC, DCdegdelim, DCmindelim, DCsecdelim);

            target.RightAscension = AR;
            target.Declination = DC;
            double alt = 0, az = 0;

            target.GetHorizontalCoord(ref az, ref alt);

            if (alt > 0)
            {
                try
                {
                    LX200Command("Sr" + tmpAR);
                    LX200Command("Sd" + tmpDC);
                    LX200Command("MS");

                    actualtarget.RightAscension = AR;
                    actualtarget.Declination = DC;
                }
                catch (Exception)
                {
                    Console.WriteLine("LX200Interface: Error al comandar GoTo");
                }
            }
            else
            {
                target.RightAscension = actualtarget.RightAscension;
                target.Declination = actualtarget.Declination;

                string msg = "Target below horizon. \r\n";
                msg += " Current Observatory Longitude: " + Grades.ToString(target.Observatory.ObsLongitude);
                msg += "                     Latitude: " + Grades.ToString(target.Observatory.ObsLatitude);
                MessageBox.Show(msg);
            }

        }
        /// <summary>
        /// Uses the same horizon check as GoTo, but sends Sd, Sr and CM, and a refused sync is only
        /// logged to the console.
        /// </summary>
        public void Sync(double AR, double DC)
        {
            string tmpAR = Hours.ToString(AR, RAdegdelim, RAmindelim, RAsecdelim);
            string tmpDC = Grades.ToString(DC, DCdegdelim, DCmindelim, DCsecdelim);

            target.RightAscension = AR;
            target.Declination = DC;
            double alt = 0, az = 0;

            target.GetHorizontalCoord(ref az, ref alt);

            if (alt > 0)
            {
                try
                {
                    LX200Command("Sd " + tmpDC);
                    LX200Command("Sr " + tmpAR);
                    LX200Command("CM");

                    actualtarget.RightAscension = AR;
                    actualtarget.Declination = DC;
                }
                catch (Exception)
                {
                    Console.WriteLine("LX200Interface: Error al comandar Sync");
                }
            }
            else
            {
                target.RightAscension = actualtarget.RightAscension;
                target.Declination = actualtarget.Declination;

                Console.WriteLine("LX200Interface: Error al comandar Sync, objeto bajo el horizonte");
            }
        }
        /// <summary>
        /// Sends the bare Q command, which is separate from the per-direction Qe/Qw/Qn/Qs stops
        /// used after moves.
        /// </summary>
        public void AbortSlew()
        {
            LX200Command("Q");
        }
        /// <summary>
        /// A command still waiting to go out is sent before this one. A null or closed port ends
        /// in a message box, and nothing is sent.
        /// </summary>
        private void LX200Command(String cmd)
        {
            try
            {
                // For example, "MS" goes out as "#:MS#".
                String cmdStr = "#:" + cmd + "#";

                // Nothing is read back, so any reply the mount sends stays in the input buffer
                // until the next Read or ReadExisting.
                port.Write(cmdStr.ToCharArray(), 0, cmdStr.Length);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Writes the command, then reads a single reply character, waiting up to the 1000 ms
        /// ReadTimeout set in OpenPort. Only '1' counts as success; a timeout or closed port shows
        /// a message box and returns false.
        /// </summary>
        private bool LX200CommandCheck(String cmd)
        {
            try
            {
                char[] left = new char[1];
                String cmdStr = "#:" + cmd + "#";
                port.Write(cmdStr.ToCharArray(), 0, cmdStr.Length);
                port.Read(left, 0, 1);
                port.DiscardOutBuffer();
                return (left[0].ToString() == "1");
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
        }
        /// <summary>
        /// No terminator is awaited. The method waits a fixed 500 ms and returns whatever arrived,
        /// so a slow or split reply can come back partial, and each query costs at least 500 ms. An
        /// error returns "" after a message box; a thread being aborted (Halt stops the slew
        /// monitor) shows none.
        /// </summary>
        private String LX200CommandString(String cmd)
        {
            try
            {
                String cmdStr = "#:" + cmd + "#";
                port.Write(cmdStr.ToCharArray(), 0, cmdStr.Length);
                Thread.Sleep(500);
                String inBuf = port.ReadExisting();
                return inBuf;
            }
            catch (Exception e)
            {
                if (!(e is ThreadAbortException))
                    MessageBox.Show(e.Message);
                return "";
            }
        }
        /// <summary>
        /// Opens the named port only if it appears in the system's port list (exact, case-sensitive
        /// match), at a fixed 9600 baud, 8 data bits, no parity and one stop bit. Any failure
        /// returns false, and if Open throws, port already refers to the new unopened object.
        /// </summary>
        private Boolean OpenPort(String tPort)
        {
            Boolean ret = false;
            try
            {
                string aPort = "";
                
                System.Console.WriteLine("Puertos disponibles:");
                foreach (string name in System.IO.Ports.SerialPort.GetPortNames())
                {
                    if (tPort == name)
                    {
                        aPort = name;
                    }
                }

                if (aPort == "")
                {
                    ret = false;
                }
                else
                {
                    port = new System.IO.Ports.SerialPort(tPort, 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                    // ReadTimeout bounds the single-character Read in LX200CommandCheck;
                    // ReadExisting does not wait.
                    port.ReadTimeout = 1000;
                    port.Open();
                    serialPort = tPort;
                    ret = true;
                }
            }
            catch (Exception)
            {

            }
            return ret;
        }
    }
}
