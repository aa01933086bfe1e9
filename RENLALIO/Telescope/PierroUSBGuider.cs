/*
 * Drives an ST-4 guide port through an FTDI chip in asynchronous bit-bang mode, where each guide
 * direction is one output bit of a single byte written to the device. Connect opens the device,
 * sets bit-bang mode and queues a short test pattern. Pulse requests become lists of
 * direction/duration pairs that run on the thread pool. PulseThread works through each list under
 * a lock, setting the bits, sleeping, then clearing them. Move and ReleaseMove write the byte
 * directly and share the handle and the connected flag with the pulse worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using FTDISharp;
 
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Telescope
{
    /// <summary>
    /// ST-4 USB interface manager
    /// </summary>
    public class PierroUSBGuider : GuiderInterface, IDisposable
    {
        // constants
        const int PRODUCT_ID = 0x6001;
        /// <summary>
        /// Connect opens the device by matching this description string.
        /// </summary>
        const string PRODUCT_DESC = "DLP-USB245M";

        /// <summary>
        /// Each direction owns one output bit, so diagonal moves OR two of these together.
        /// </summary>
        const int goEast = 0x20;
        const int goWest = 0x10;
        const int goSouth = 0x80;
        const int goNorth = 0x40;
        /// <summary>
        /// Writing zero clears every direction bit, which stops all motion.
        /// </summary>
        const int reset = 0x00;

        // privates
        private bool isConnected;
        /// <summary>
        /// True only while PulseThread is running a list; it is set and cleared inside the lock.
        /// </summary>
        private bool isGuiding;
        /// <summary>
        /// Set to each pulse's direction as it starts and put back to None by every ReleaseMove.
        /// </summary>
        private ePulseDir currentPulse;
        /// <summary>
        /// Makes queued pulse lists run one at a time instead of overlapping on the output byte.
        /// </summary>
        private readonly object pulseLock = new object();

        private FTDI ftdi;
        /// <summary>
        /// IntPtr.Zero means no open device; writeCommand and Disconnect check this before using
        /// the handle.
        /// </summary>
        private IntPtr handle;

        #region Constructor
        /// <summary>
        /// Simple constructor
        /// </summary>
        public PierroUSBGuider()
        {
            isConnected = false;
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        /// <summary>
        /// Release the interface
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// True when the interface is connected
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// True while a pulse sequence is running
        /// </summary>
        public bool IsGuiding
        {
            get { return isGuiding; }
        }

        /// <summary>
        /// Current pulse gide
        /// </summary>
        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        /// <summary>
        /// Description of device
        /// </summary>
        public string Description
        {
            get
            {
                return "PierroST4USB";
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PierroUSBGuider()
        {
            // The finalizer goes through Dispose, so the outputs are cleared and the device is
            // closed if the handle is still open.
            Dispose();
        }

        /// <summary>
        /// Connect the ST-4 interface
        /// </summary>
        public void Connect()
        {
            handle = IntPtr.Zero;

            ftdi = new FTDI();

            // Opening by description finds the first device whose description matches
            // PRODUCT_DESC.
            FT_STATUS x = ftdi.FTDI_OpenEx(PRODUCT_DESC, FT_OPENMODE.FT_OPEN_BY_DESCRIPTION, ref handle);
            if (x == FT_STATUS.FT_OK)
            {
                // Mask 0xFF makes all eight pins outputs, so the whole command byte reaches the
                // port.
                x = ftdi.FTDI_SetBitBangMode(handle, 0xFF, FT_BITBANGMODE.FT_BB_ASYNCRONOUS);
                if (x == 0)
                {
                    isConnected = true;

                    // The test pulses go as one work item, so they run one after another while
                    // Connect returns before they finish.
                    List<GuidePulse> pulses = new List<GuidePulse>();
                    foreach (ePulseDir d in new ePulseDir[] { ePulseDir.West, ePulseDir.North, ePulseDir.East, ePulseDir.South, ePulseDir.NorthEast, ePulseDir.SouthWest })
                        pulses.Add(new GuidePulse(d, 100));
                    ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
                }
                else
                    x = ftdi.FTDI_Close(handle);
            }
        }


        /// <summary>
        /// Disconnect the ST-4 interface
        /// </summary>
        public void Disconnect()
        {
            if (handle != IntPtr.Zero)
            {
                // Runs before the handle is closed and before isConnected is cleared, so the zero
                // byte can still be written.
                ReleaseMove();
                ftdi.FTDI_Close(handle);
                handle = IntPtr.Zero;
            }
            isConnected = false;
        }
        #region GuiderInterface_Membres


        /// <summary>
        /// Start guider interface
        /// </summary>
        public void StartGuider()
        {
        }

        /// <summary>
        /// Stop guider interface
        /// </summary>
        public void StopGuider()
        {
            // Stopping only clears the outputs; a pulse list still sleeping in PulseThread carries
            // on with its later pulses.
            ReleaseMove();
        }

        /// <summary>
        /// Change guide speed
        /// </summary>
        /// <param name="rate"></param>
        public void SetGuideRates(eMoveRate rate)
        {
        }

        #endregion


        /// <summary>
        /// Make pulse guide
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="durationAR"></param>
        /// <param name="durationDC"></param>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            // Unlike the single-duration overload, zero or negative durations are filtered per
            // case below.
            if (!isConnected || direction == ePulseDir.None)
                return;

            List<GuidePulse> pulses = new List<GuidePulse>();

            switch (direction)
            {
                case ePulseDir.East:
                case ePulseDir.West: if (durationAR > 0) pulses.Add(new GuidePulse(direction, durationAR)); break;
                case ePulseDir.North:
                case ePulseDir.South: if (durationDC > 0) pulses.Add(new GuidePulse(direction, durationDC)); break;

                default:
                    ePulseDir RADirection = ePulseDir.None;

                    // Example: NorthEast with durationAR 300 and durationDC 100 gives br 100 and
                    // gr 200, so the pulses are NorthEast for 100 ms and then East for 200 ms.
                    int br = Math.Min(durationAR, durationDC);
                    // gr is the extra time left on the longer axis after the diagonal part, which
                    // moves both axes at once.
                    int gr = Math.Max(durationAR, durationDC) - br;
                    if (gr > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            // The right-ascension duration is longer, so the remainder goes east
                            // or west, taken from the diagonal's direction.
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast) RADirection = ePulseDir.East; else RADirection = ePulseDir.West;
                        }
                        else
                        {
                            // When durationDC is longer, or the two are equal, the remainder goes
                            // north or south; with equal durations gr is 0 and no remainder pulse
                            // is added.
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest) RADirection = ePulseDir.North; else RADirection = ePulseDir.South;
                        }
                    }
                    if (br > 0)
                        pulses.Add(new GuidePulse(direction, br));
                    if (gr > 0)
                        pulses.Add(new GuidePulse(RADirection, gr));
                    break;

            }
            // A request that produces no pulse queues nothing.
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        /// <summary>
        /// Send a pulse command
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="duration"></param>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            // Adds one pulse of the given direction, diagonals included, with no split.
            if (isConnected && duration > 0 && direction != ePulseDir.None)
            {
                List<GuidePulse> pulses = new List<GuidePulse>();
                pulses.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
            }
        }

        /// <summary>
        /// Stop any movement
        /// </summary>
        public void ReleaseMove()
        {
            // Clears the reported pulse even when disconnected, so CurrentPulse goes back to None.
            currentPulse = ePulseDir.None;

            if (!isConnected)
                return;

            writeCommand(reset);
        }

        /// <summary>
        /// Start moving in a direction
        /// </summary>
        /// <param name="direction"></param>
        public void Move(ePulseDir direction)
        {
            if (!isConnected)
                return;

            // None or any unlisted value leaves the mask at 0, which writes the same byte as
            // reset.
            int mask = 0;
            switch (direction)
            {
                case ePulseDir.East: mask = goEast; break;
                case ePulseDir.West: mask = goWest; break;
                case ePulseDir.South: mask = goSouth; break;
                case ePulseDir.North: mask = goNorth; break;
                // For example, NorthEast writes 0x40 | 0x20 = 0x60, driving both pins at the same
                // moment.
                case ePulseDir.NorthEast: mask = goNorth | goEast; break;
                case ePulseDir.NorthWest: mask = goNorth | goWest; break;
                case ePulseDir.SouthEast: mask = goSouth | goEast; break;
                case ePulseDir.SouthWest: mask = goSouth | goWest; break;
            }
            writeCommand(mask);
        }

        private void PulseThread(object args)
        {
            // The lock is held for the whole list, sleeps included, so a second list waits until
            // the first one ends.
            lock (pulseLock)
            if (isConnected)
            {
                DateTime time = DateTime.Now;
                isGuiding = true;

                // Clears any outputs left on by Move before the first pulse starts.
                ReleaseMove();
                List<GuidePulse> pulses = (List<GuidePulse>)args;

                foreach (GuidePulse pulse in pulses)
                {
                    currentPulse = pulse.direction;
                    Move(pulse.direction);
                    // The pulse length comes from blocking this pool thread, so it is as precise
                    // as Thread.Sleep.
                    Thread.Sleep(pulse.duration);
                    ReleaseMove();
                }

                // Measures the wall-clock time of the whole list, including time spent in the
                // writes.
                TimeSpan elapsed = DateTime.Now.Subtract(time);
                Console.WriteLine("End guiding: " + elapsed.TotalMilliseconds);
                isGuiding = false;
            }
        }

        /// <summary>
        /// Write command
        /// </summary>
        /// <param name="command"></param>
        private void writeCommand(int command)
        {
            try
            {
                // After Disconnect the handle is zero, so commands are dropped quietly.
                if (handle != IntPtr.Zero)
                {
                    short w = 0;
                    byte[] data = new byte[1];
                    // Convert.ToByte throws for values outside 0 to 255; the catch below discards
                    // that exception along with any error from the write.
                    data[0] = Convert.ToByte(command);
                    FT_STATUS Status = ftdi.FTDI_Write(handle, data, ref w);
                    if (Status != FT_STATUS.FT_OK)
                        Console.WriteLine("PierroUSB Error al escribir" + command);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
