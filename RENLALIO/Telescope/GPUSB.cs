/*
 * Drives a USB guide-port device through native calls in an external DLL, turning direction
 * requests into asserted and deasserted axis lines and LED colours. Connect opens the device and
 * blinks the LED, and Disconnect turns the LED off and closes the device. PulseGuide builds a list
 * of timed pulses, splitting a diagonal request into a shared part and a single-axis remainder,
 * then hands the list to a thread-pool worker. PulseThread holds a lock so that lists run one
 * after another, and for each pulse it calls Move, sleeps for the pulse's duration, then calls
 * ReleaseMove. The isConnected, isGuiding and currentPulse fields are shared between calling
 * threads and the worker.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Telescope
{
    /// <summary>
    /// Both Dispose and the finalizer go through Disconnect, so the LED is turned off and the
    /// native connection closed on either path.
    /// </summary>
    public class GPUSB : GuiderInterface, IDisposable
    {
        #region DLL Calls

        /// <summary>
        /// Every import below resolves its entry point in this library. If the library cannot be
        /// loaded, the first call throws, and Connect's catch leaves the instance disconnected.
        /// </summary>
        const string dllName = "ShoestringGPUSB_DLL.dll";

        // Open and close the connection to the GPUSB
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_Open", ExactSpelling = true)]
        private static extern bool GPUSB_Open();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_Close", ExactSpelling = true)]
        private static extern bool GPUSB_Close();

        // Reset all directions and turn off the LED
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_Reset", ExactSpelling = true)]
        private static extern bool GPUSB_Reset();

        // Move West
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAMAssert", ExactSpelling = true)]
        private static extern bool GPUSB_RAMAssert();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAMDeassert", ExactSpelling = true)]
        private static extern bool GPUSB_RAMDeassert();

        // Move East
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAPAssert", ExactSpelling = true)]
        private static extern bool GPUSB_RAPAssert();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAPDeassert", ExactSpelling = true)]
        private static extern bool GPUSB_RAPDeassert();

        // Move South
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecMAssert", ExactSpelling = true)]
        private static extern bool GPUSB_DecMAssert();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecMDeassert", ExactSpelling = true)]
        private static extern bool GPUSB_DecMDeassert();

        // Move North
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecPAssert", ExactSpelling = true)]
        private static extern bool GPUSB_DecPAssert();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecPDeassert", ExactSpelling = true)]
        private static extern bool GPUSB_DecPDeassert();

        // Stop all directions
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_AllDirDeassert", ExactSpelling = true)]
        private static extern bool GPUSB_AllDirDeassert();

        // Turn LED on, off, red or green
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_LEDOn", ExactSpelling = true)]
        private static extern bool GPUSB_LEDOn();
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_LEDOff", ExactSpelling = true)]
        private static extern bool GPUSB_LEDOff();

        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_LEDRed", ExactSpelling = true)]
        private static extern bool GPUSB_LEDRed();

        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_LEDGreen", ExactSpelling = true)]
        private static extern bool GPUSB_LEDGreen();

        // Set all states
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_SetAll", ExactSpelling = true)]
        private static extern bool GPUSB_SetAll(Int32 ram, Int32 rap, Int32 decm, Int32 decp, Int32 led);

        // Return states
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAMStatus", ExactSpelling = true)]
        private static extern bool GPUSB_RAMStatus(ref Int32 status);
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_RAPStatus", ExactSpelling = true)]
        private static extern bool GPUSB_RAPStatus(ref Int32 status);
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecMStatus", ExactSpelling = true)]
        private static extern bool GPUSB_DecMStatus(ref Int32 status);
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_DecPStatus", ExactSpelling = true)]
        private static extern bool GPUSB_DecPStatus(ref Int32 status);
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_LEDStatus", ExactSpelling = true)]
        private static extern bool GPUSB_LEDStatus(ref Int32 status);

        // Return all states
        [System.Runtime.InteropServices.DllImport(dllName, EntryPoint = "GPUSB_Status", ExactSpelling = true)]
        private static extern bool GPUSB_Status(ref Int32 ram_status,
                                                ref Int32 rap_status,
                                                ref Int32 decm_status,
                                                ref Int32 decp_status,
                                                ref Int32 led_status);

        private const Int32 GPUSB_LED_ON_RED = 4;
        private const Int32 GPUSB_LED_ON_GREEN = 3;
        private const Int32 GPUSB_LED_OFF_RED = 2;
        private const Int32 GPUSB_LED_OFF_GREEN = 1;
        private const Int32 GPUSB_ASSERTED = 2;
        private const Int32 GPUSB_DEASSERTED = 1;

        #endregion

        /// <summary>
        /// Set only from GPUSB_Open's result and cleared by Disconnect. Every public command checks
        /// it first and returns silently when it is false.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// True while PulseThread runs a list, and also overwritten by Move with the result of its
        /// assert calls.
        /// </summary>
        private bool isGuiding;

        /// <summary>
        /// PulseThread sets this to each pulse's direction, and ReleaseMove resets it to None,
        /// including after every pulse.
        /// </summary>
        private ePulseDir currentPulse;

        /// <summary>
        /// Shared by all PulseThread workers, so queued pulse lists never overlap on the device.
        /// </summary>
        private readonly object pulseLock = new object();

        public bool IsConnected { get { return isConnected; } }

        public bool IsGuiding { get { return isGuiding; } }

        public ePulseDir CurrentPulse { get { return currentPulse; } }

        public string Description { get {
            return "GPUSB";
        } }

        public GPUSB()
        {
            this.isConnected = false;
            this.isGuiding = false;

            this.currentPulse = ePulseDir.None;
        }

        /// <summary>
        /// Disconnect swallows native exceptions, so calling Dispose more than once is harmless.
        /// SuppressFinalize stops the finalizer from repeating the work after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }
        ~GPUSB()
        {
            Dispose();
        }

        public void Connect()
        {
            // Any exception from loading or calling the native library is swallowed here, which
            // leaves isConnected false and skips the LED sequence.
            try
            {
                this.isConnected = GPUSB_Open();
            }
            catch
            {
            }

            // Toggle through LEDs
            if (isConnected == true)
            {
                // Each round is red 50 ms, off 20 ms, then green 50 ms, or 120 ms in all. Ten
                // rounds block the caller for about 1.2 s before Connect returns.
                for (int i = 0; i < 10; i++)
                {
                    // The colour is selected before LEDOn, so the LED lights in that colour.
                    GPUSB_LEDRed();
                    GPUSB_LEDOn();
                    Thread.Sleep(50);
                    GPUSB_LEDOff();
                    Thread.Sleep(20);

                    GPUSB_LEDGreen();
                    GPUSB_LEDOn();
                    Thread.Sleep(50);
                    GPUSB_LEDOff();
                }
            }
        }

        /// <summary>
        /// The LED is turned off before the device is closed. isConnected is cleared even when
        /// either native call throws.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                GPUSB_LEDOff();
                GPUSB_Close();
            }
            catch { }

            this.isConnected = false;
        }

        public void StartGuider() 
        { 
        }

        /// <summary>
        /// Only the lines are released here. A list already running in PulseThread keeps going with
        /// its next pulse.
        /// </summary>
        public void StopGuider()
        {
            ReleaseMove();
        }

        /// <summary>
        /// durationAR times east/west motion and durationDC times north/south, in milliseconds,
        /// since each duration reaches Thread.Sleep. Nothing is queued when disconnected, when the
        /// direction is None, or when no pulse gets a positive duration.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || direction == ePulseDir.None) return;

            List<GuidePulse> pulses = new List<GuidePulse>();

            switch (direction)
            {
                // A single-axis direction uses only its own axis duration and ignores the other.
                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0) pulses.Add(new GuidePulse(direction, durationDC));
                    break;
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0) pulses.Add(new GuidePulse(direction, durationAR));
                    break;
                // Diagonals run both axes for the shorter duration, then only the longer axis for
                // the rest. For example, NorthEast with AR=300 and DC=100 gives short=100 and
                // diff=200, so the list is NorthEast 100 ms then East 200 ms. Equal durations give
                // diff 0 and a single diagonal pulse.
                default:
                    ePulseDir secondPulseDir = ePulseDir.None;
                    // With DC=0 and AR=200, short is 0 and diff is 200, so only the 200 ms East or
                    // West pulse is queued.
                    int durationShort = Math.Min(durationAR, durationDC);
                    int durationDiff = Math.Max(durationAR, durationDC) - durationShort;

                    if (durationDiff > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            // Diagonals with an east component pick East for the remainder, and
                            // all others pick West. The Dec branch below splits North from South
                            // the same way.
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                secondPulseDir = ePulseDir.East;
                            else secondPulseDir = ePulseDir.West;
                        }
                        else
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                secondPulseDir = ePulseDir.North;
                            else secondPulseDir = ePulseDir.South;
                        }
                    }

                    if (durationShort > 0)
                    {
                        pulses.Add(new GuidePulse(direction, durationShort));
                    }

                    if (durationDiff > 0)
                    {
                        pulses.Add(new GuidePulse(secondPulseDir, durationDiff));
                    }
                    break;
            }

            // Only a non-empty list is queued. PulseGuide returns at once, and the pulses run
            // later on a pool thread.
            if (pulses.Count > 0)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
            }
        }


        /// <summary>
        /// Diagonals are not split here: Move asserts both axes for the full duration.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (!isConnected) return;
            if (duration <= 0 || direction == ePulseDir.None) return;
            List<GuidePulse> pulses = new List<GuidePulse>();
            pulses.Add(new GuidePulse(direction, duration));

            ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        /// <summary>
        /// currentPulse is cleared before the connection check, so it resets even while
        /// disconnected. AllDirDeassert drops every direction line in one call.
        /// </summary>
        public void ReleaseMove()
        {
            currentPulse = ePulseDir.None;

            if (!isConnected) return;

            GPUSB_AllDirDeassert();
            GPUSB_LEDOff();
        }

        /// <summary>
        /// The asserted lines stay on until ReleaseMove is called. The LED is red for any move with
        /// an RA component and green for Dec-only moves. For diagonals, isGuiding keeps the result
        /// of the second (RA) assert.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            if (!isConnected) return;

            // Native exceptions are swallowed, so a failed call leaves any lines already asserted
            // in place.
            try
            {
                // The LED is switched off first so that the colour change takes effect before it
                // is lit again.
                GPUSB_LEDOff();

                switch (direction)
                {
                    case ePulseDir.East:
                        isGuiding = GPUSB_RAPAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.West:
                        isGuiding = GPUSB_RAMAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.South:
                        isGuiding = GPUSB_DecMAssert();
                        GPUSB_LEDGreen();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.North:
                        isGuiding = GPUSB_DecPAssert();
                        GPUSB_LEDGreen();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.NorthEast:
                        isGuiding = GPUSB_DecPAssert();
                        isGuiding = GPUSB_RAPAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.NorthWest:
                        isGuiding = GPUSB_DecPAssert();
                        isGuiding = GPUSB_RAMAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.SouthEast:
                        isGuiding = GPUSB_DecMAssert();
                        isGuiding = GPUSB_RAPAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                    case ePulseDir.SouthWest:
                        isGuiding = GPUSB_DecMAssert();
                        isGuiding = GPUSB_RAMAssert();
                        GPUSB_LEDRed();
                        GPUSB_LEDOn();
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Accepts a rate and does nothing with it.
        /// </summary>
        public void SetGuideRates(eMoveRate rate){
        }

        /// <summary>
        /// Runs on a thread-pool thread with the List&lt;GuidePulse&gt; passed by PulseGuide.
        /// </summary>
        private void PulseThread(System.Object args)
        {
            // Pulse lists run one at a time; a later list waits until the earlier one ends.
            lock (pulseLock)
            {
                // Checked inside the lock, so a list still waiting when Disconnect runs is
                // dropped.
                if (!isConnected) return;

                this.isGuiding = true;

                // Clears any lines left asserted by an earlier direct Move call before the first
                // pulse starts.
                ReleaseMove();

                List<GuidePulse> pulses = (List<GuidePulse>)args;
                foreach (GuidePulse p in pulses)
                {
                    // Each pulse is released before the next one is asserted. In the NorthEast
                    // example, East begins only after the 100 ms diagonal part has ended.
                    this.currentPulse = p.direction;
                    Move(p.direction);
                    Thread.Sleep(p.duration);
                    ReleaseMove();
                }

                // A later list waiting on the lock sets this flag to true again when it starts.
                this.isGuiding = false;
            }
        }
    }
}
