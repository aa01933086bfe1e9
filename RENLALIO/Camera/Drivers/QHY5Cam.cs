/*
 * Runs a camera through native calls in CMOSDLL.DLL and exposes it through the application's
 * camera interface for exposures and guiding. Connect opens the USB device and programs the buffer
 * mode, noise reduction and gain. StartExposure reprograms the region, runs the exposure
 * synchronously and copies the driver's 8- or 16-bit buffer into a FloatImage that is rotated 180
 * degrees and scaled to 0..1. Guide requests are split into timed pulses and run on thread-pool
 * threads, serialized by one lock, and each pulse is sent through Move and ended by ReleaseMove.
 * Settings from the non-modal config dialog arrive through an event: gain and noise take effect at
 * once, while the readout depth waits for the next exposure.
 */
namespace RENLALIO.Camera.Drivers
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Windows.Forms;
    using System.Threading;
    using System.Runtime.InteropServices;
    using System.Drawing;

    using RENLALIO.Camera.Interfaces;
    using RENLALIO.Telescope.Interfaces;
    using RENLALIO.Imaging;

    public class QHY5Cam : CameraInterface
    {
        private const string dllName = "CMOSDLL.DLL";

        /// <summary>
        /// Output image, reused across exposures while the region size stays the same, and disposed
        /// and replaced when it changes.
        /// </summary>
        private FloatImage img;
        /// <summary>
        /// Gain setting from the dialog; convertGain scales it by 15/100 and caps it, so values
        /// above 100 give the same code as 100.
        /// </summary>
        private int gain;
        /// <summary>
        /// 1 enables noise reduction and 0 disables it; the value is passed straight to
        /// SetNoiseReduction.
        /// </summary>
        private int noise;
        /// <summary>
        /// Readout depth currently programmed into the driver (true selects buffer mode 0 and
        /// ReadBuffer16, false selects mode 2 and ReadBuffer8).
        /// </summary>
        private bool ReadOut16;
        /// <summary>
        /// Depth requested by the dialog; StartExposure copies it into ReadOut16 and reprograms the
        /// buffer mode only when the two differ.
        /// </summary>
        private bool selectedReadOut16;
        /// <summary>
        /// When set, each readout is converted from Bayer data to RGB and Channels reports 3.
        /// </summary>
        private bool debayer;
        /// <summary>
        /// Guide direction bits for GuideCommandXY; each direction has its own bit, so a diagonal
        /// is sent as the OR of two, e.g. North | East = 0x30.
        /// </summary>
        private int North = 0x20;
        private int South = 0x40;
        private int East = 0x10;
        private int West = 0x80;

        private int idDevice;
        private int binX;
        private int binY;
        private eCameraStatus camState;
        private ePulseDir currentPulse;
        /// <summary>
        /// PulseThread holds this lock for a whole pulse sequence, so queued guide requests run one
        /// after another and never overlap.
        /// </summary>
        private readonly object pulseLock = new object();
        private string strId;
        private int height;
        private bool imageReady;
        private bool isConnected;
        private bool isGuiding;
        private string lastError;
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private int maxBinX;
        private int maxBinY;
        private double pixelSizeX;
        private double pixelSizeY;
        /// <summary>
        /// Region read by the last successful exposure, copied after readout so later changes to
        /// SubframeRegion don't alter it.
        /// </summary>
        private Rectangle lastSubframeRegion;
        /// <summary>
        /// Requested region in image coordinates; StartExposure mirrors it into sensor coordinates
        /// before it programs the camera.
        /// </summary>
        private Rectangle subframeRegion;
        private bool subframe;
        private int width;
        private ePulseDir pulsedirection;

        [DllImport("kernel32.dll")]
        private static extern int CopyMemory(IntPtr dest, IntPtr Source, int Length);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int checkdevice(int n);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void closeUSB();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void CameraReset();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void CancelExposure();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int openUSB(int i);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int ProgramCameraRGB(int x, int y, int w, int h, int gr, int gg, int gb);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int ProgramCamera(int x, int y, int w, int h, int gain);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void GuideCommandXY(int GC, int PulseTimeX, int PulseTimeY);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void CancelGuide(int x, int y);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void ThreadedExposure(int expolength, byte[] imgdata);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void Exposure(int expolength, byte[] imgdata);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int isExposing();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int DEBUG(int entry);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void SETBUFFERMODE(int mode);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern int getVIDPID();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void GETBUFFER(IntPtr x, int s);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern IntPtr getbufptr();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern IntPtr getbufptr16();

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void SetNoiseReduction(int n);

        [DllImport("CMOSDLL.DLL", ExactSpelling=true)]
        private static extern void debayerImage(int n);



        /// <summary>
        /// Sets a full frame of 1280 x 1024 with pixel size 5.2 and no binning; nothing is sent to
        /// the device until Connect.
        /// </summary>
        public QHY5Cam()
        {
            idDevice = -1;
            strId = "QH5";
            width = 1280;
            height = 1024;
            binX = 1;
            binY = 1;
            maxBinX = 1;
            maxBinY = 1;
            pixelSizeX = 5.2;
            pixelSizeY = 5.2;
            img = null;

            isConnected = false;
            imageReady = false;
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;
            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;

            ReadOut16 = false;
            selectedReadOut16 = true;
            debayer = false;
            currentPulse = ePulseDir.None;
        }

        public int ActiveDevice
        {
            get { return idDevice; }
            set { idDevice = value; }
        }

        public int BinX
        {
            get { return binX; }
            set { binX = value; }
        }

        public int BinY
        {
            get { return binY; }
            set { binY = value; }
        }

        public eCameraStatus CameraState
        {
            get { return camState; }
        }

        public bool CanAbortExposure
        {
            get { return true; }
        }

        public bool CanAsymmetricBin
        {
            get { return false; }
        }

        public bool CanAutoguide
        {
            get { return true; }
        }

        public bool CanGetCoolerPower
        {
            get { return false; }
        }

        public bool CanPulseGuide
        {
            get { return true; }
        }

        public bool CanSetCCDTemperature
        {
            get { return false; }
        }

        public bool CanStopExposure
        {
            get { return false; }
        }

        public bool CanSubFrame
        {
            get { return true; }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public double CCDTemperature
        {
            get { return 0; }
        }

        public int Channels
        {
            // Three channels after debayering, otherwise one mono channel.
            get { if (debayer) return 3;
                  return 1; }
        }

        public bool CoolerOn
        {
            get { return false; }
            set { }
        }

        public double CoolerPower
        {
            get { return 0; }
        }

        public string Description
        {
            get { return strId; }
            set { strId = value; }
        }

        public double ElectronsPerADU
        {
            get { return 0; }
        }

        public double FullWellCapacity
        {
            get { return 0; }
        }

        public bool HasShutter
        {
            get { return false; }
        }

        public double HeatSinkTemperature
        {
            get { return 0; }
        }

        public int Height
        {
            get { return height; }
        }

        public RENLALIO.Imaging.FloatImage Image
        {
            get { return img; }
        }

        public bool ImageReady
        {
            get { return imageReady; }
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public bool IsGuiding
        {
            get { return isGuiding; }
        }

        public string LastError
        {
            get { return lastError; }
        }

        public double LastExposureDuration
        {
            get { return lastExposureDuration; }
        }

        public DateTime LastStartTime
        {
            get { return lastStartTime; }
        }

        public int MaxADU
        {
            get { return 65536; }
        }

        public int MaxBinX
        {
            get { return maxBinX; }
        }

        public int MaxBinY
        {
            get { return maxBinY; }
        }

        public double PixelSizeX
        {
            get { return pixelSizeX; }
            set { pixelSizeX = value; }
        }

        public double PixelSizeY
        {
            get { return pixelSizeY; }
            set { pixelSizeY = value; }
        }

        public double SetCCDTemperature
        {
            get { return 0; }
            set { }
        }

        public Rectangle LastSubframeRegion
        {
            get { return lastSubframeRegion; }
        }

        public Rectangle SubframeRegion
        {
            get { return subframeRegion; }
            set
            {
                subframeRegion = value;
                // Odd widths are rounded up to the next even value, e.g. 201 becomes 202; height
                // and position are kept as given.
                if ((subframeRegion.Width & 01) == 01)
                    subframeRegion.Width++;
            }
        }

        public bool Subframe
        {
            get { return subframe; }
            set
            {
                subframe = value;
                // Turning subframing off restores the full sensor region, so the next exposure
                // reads the whole frame.
                if (!subframe)
                    subframeRegion = new Rectangle(0, 0, width, height);
            }
        }

        public int Width
        {
            get { return width; }
        }

        ///////////////////////////////////////
        // CCD camera command
        ///////////////////////////////////////
        public void AbortExposure()
        {
            // The exposure is cancelled in the driver and the ready flag is cleared; the image
            // object itself is kept.
            CancelExposure();
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        // Connect to specified device
        public void Connect()
        {
            // A negative id means no device was chosen, so device 0 is used.
            if (idDevice >= 0)
                Connect(idDevice);
            else
                Connect(0);
        }

        // Connect to device based on device number
        public void Connect(int camid)
        {
            // Reconnecting first closes the device that is open.
            if (isConnected) Disconnect();
            strId = "QHY5";
            idDevice = camid;

            // The device must be both present and opened; either failure clears idDevice and sets
            // the error state with the same message.
            if (checkdevice(camid) == 1)
            {
                if (openUSB(camid) == 1)
                {
                    // After a connect the pending selection matches the current mode, so the next
                    // exposure keeps the mode set here. The constructor's true value is
                    // overwritten before any exposure can run.
                    selectedReadOut16 = ReadOut16;
                    if (ReadOut16) SETBUFFERMODE(0);
                    else SETBUFFERMODE(2);

                    isConnected = true;
                    // Gain and noise are reset to defaults on every connect and replace any
                    // earlier dialog values; gain 50 maps to code 0x5E in convertGain.
                    noise = 1;
                    gain = 50;

                    SetNoiseReduction(noise);
                    // Full frame is programmed here, and StartExposure reprograms the region
                    // before each exposure.
                    ProgramCamera(0, 0, width, height, convertGain(gain));
                    camState = eCameraStatus.CameraIdle;

                } else {
                    idDevice = -1;
                    isConnected = false;
                    camState = eCameraStatus.CameraError;
                    lastError = "Could not connect to camera";
                }
            }
            else
            {
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }

        }

        //////////////////////////////////////////////////////////////////////
        //  Query all cameras
        //////////////////////////////////////////////////////////////////////
        public ArrayList DeviceList()
        {
            // Each entry is an object[4] of type name, display name, device index and a flag set
            // to true; only device 0 is probed, so the list holds at most one camera.
            ArrayList list = new ArrayList();
            string name = "";

            // Any exception from the probe, including a failure to load the native library, is
            // swallowed and leaves the list empty.
            try
            {
                if (checkdevice(0) == 1)
                {
                    name = "QHY5";
                    list.Add(new Object[4] { "QHY5", name, 0, true });
                }
            }
            catch  {}

            return list;
        }

        ///////////////////////////////////////
        // Disconnect to CCD and close device
        ///////////////////////////////////////
        public void Disconnect()
        {
            // closeUSB is called without checking isConnected, so it also runs when the method is
            // called twice or before a connect.
            idDevice = -1;

            isConnected = false;
            closeUSB();
            camState = eCameraStatus.NotConnected;
        }

        ///////////////////////////////////////
        // Setup dialog and configuration
        ///////////////////////////////////////
        public DialogResult SetupDialog()
        {
            MelriTo.dialogs.QHY5Config config = new MelriTo.dialogs.QHY5Config();

            // The handler is attached first, so it receives every change the dialog raises through
            // configEvent.
            config.configEvent += new ConfigEvent(QHY5ConfigChange);

            config.Noise = (this.noise == 1);
            config.Gain = this.gain;
            config.ReadOut16 = this.ReadOut16;
            config.Debayer = this.debayer;
            // The dialog is shown non-modally, so this returns OK at once and settings arrive
            // later through QHY5ConfigChange.
            config.Show();

            return DialogResult.OK;
        }

        // From Config page
        public void QHY5ConfigChange(object sender)
        {
            // Gain and noise reduction are sent to the camera at once at full frame; the readout
            // depth is only stored and applied at the next StartExposure, and debayer applies from
            // the next readout.
            this.gain = ((MelriTo.dialogs.QHY5Config)sender).Gain;
            this.noise = ((MelriTo.dialogs.QHY5Config)sender).Noise ? 1 : 0;
            this.selectedReadOut16 = ((MelriTo.dialogs.QHY5Config)sender).ReadOut16;
            this.debayer = ((MelriTo.dialogs.QHY5Config)sender).Debayer;
            SetNoiseReduction(noise);
            ProgramCamera(0, 0, width, height, convertGain(gain));
        }

        ///////////////////////////////////////
        // Exposures
        ///////////////////////////////////////
        public bool StartExposure(double Duration, bool light)
        {
            
            bool retval = false;

            // Returns false without changing any state when not connected.
            if (!isConnected) return retval;

            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;

            // Noise and gain are applied again before each exposure, so dialog changes made since
            // the last one are in effect.
            SetNoiseReduction(noise);
            int g = convertGain(gain);

            // The region's offset is mirrored to match the 180-degree rotation in the readers:
            // with width 1280, X 100 and Width 200, the camera is programmed at x 980; Y is
            // mirrored against height the same way.
            if (subframe)
                ProgramCamera(width-subframeRegion.X-subframeRegion.Width, height-subframeRegion.Y-subframeRegion.Height, subframeRegion.Width, subframeRegion.Height, g);
            else
            {
                // Without subframing the region is reset to full frame, so the readout and
                // lastSubframeRegion cover the whole sensor.
                subframeRegion = new Rectangle(0, 0, width, height);
                ProgramCamera(0, 0, width, height, g);
            }
            
            // The buffer mode is switched before exposing, so the readout below matches the depth
            // programmed into the driver.
            if (selectedReadOut16 != ReadOut16)
            {
                ReadOut16 = selectedReadOut16;
                if (ReadOut16) SETBUFFERMODE(0);
                else SETBUFFERMODE(2);
            }
            camState = eCameraStatus.CameraExposing;

            lastStartTime = DateTime.Now;
            DateTime t = DateTime.Now;

            // Duration is truncated to an int, e.g. 2.7 becomes 2. The buffer argument is null;
            // the pixels are read afterwards from the driver's own buffer.
            Exposure((int)Duration, null);
            TimeSpan ts = DateTime.Now.Subtract(t);

            // Only the readout is guarded; an exception there sets the error state, clears
            // imageReady and makes the method return false.
            try {
                camState = eCameraStatus.CameraDownload;

                // The reader is chosen by ReadOut16 as it was just set, not by selectedReadOut16.
                if (ReadOut16) ReadBuffer16();
                else ReadBuffer8();

                lastSubframeRegion = new Rectangle(subframeRegion.X, subframeRegion.Y, subframeRegion.Width,
                                                    subframeRegion.Height);

                camState = eCameraStatus.CameraIdle;
                imageReady = true;
                retval = true;
            }
            catch
            {
                camState = eCameraStatus.CameraError;
                imageReady = false;
            }

            return retval;
        }

        //  Stop Exposure
        public void StopExposure()
        {
        }

        //  Start guider
        public void StartGuider()
        {
            // Starting and stopping the guider both cancel any active guide command and nothing
            // more.
            ReleaseMove();
        }

        //  Stop guider
        public void StopGuider()
        {
            ReleaseMove();
        }

        //  Pulse guiding in a direction for a certain duration
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            // Nothing is queued when not connected or when the direction is None.
            if (!isConnected || direction == ePulseDir.None) return;

            List<GuidePulse> pulses = new List<GuidePulse>();

            // A single-axis direction uses only its own axis duration: East and West use
            // durationAR, North and South use durationDC, and a duration of zero or less queues
            // nothing.
            switch (direction)
            {
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0)
                        pulses.Add(new GuidePulse(direction, durationAR));
                    break;
                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0)
                        pulses.Add(new GuidePulse(direction, durationDC));
                    break;
                // The default branch also receives Stop.
                default:
                    // A diagonal is split into a diagonal pulse for the shorter duration and a
                    // single-axis pulse for the rest. Example: NorthEast with durationAR 300 and
                    // durationDC 100 gives NorthEast for 100, then East for 200.
                    ePulseDir secDirection = ePulseDir.None;
                    int commonDuration = Math.Min(durationAR, durationDC);
                    int additionalDuration = Math.Max(durationAR, durationDC) - commonDuration;

                    // The axis with the longer duration supplies the second pulse, and the
                    // diagonal decides its side (East or West, North or South).
                    if (additionalDuration > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                secDirection = ePulseDir.East;
                            else
                                secDirection = ePulseDir.West;
                        }
                        else
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                secDirection = ePulseDir.North;
                            else
                                secDirection = ePulseDir.South;
                        }
                    }

                    // Equal durations give only the diagonal pulse; a shorter duration of zero
                    // gives only the single-axis pulse.
                    if (commonDuration > 0)
                        pulses.Add(new GuidePulse(direction, commonDuration));

                    if (additionalDuration > 0)
                        pulses.Add(new GuidePulse(secDirection, additionalDuration));

                    break;
            }

            // The pulses run on a thread-pool thread, so the caller returns at once; PulseThread
            // serializes them.
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        //  Pulse guiding in a direction for a certain duration
        public void PulseGuide(ePulseDir direction, int duration)
        {
            // Sends one pulse in the given direction whatever its axis, unlike the three-argument
            // overload, which picks the duration by axis.
            if (isConnected && (duration > 0) && (direction != ePulseDir.None))
            {
                List<GuidePulse> pulses = new List<GuidePulse>();
                pulses.Add(new GuidePulse(direction, duration));

                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
            }
        }

        private void PulseThread(object args)
        {
            // Queued pulse lists run one at a time, in the order they take the lock; a disconnect
            // before the lock is taken drops the list.
            lock (pulseLock)
            {
                if (!isConnected) return;

                DateTime startTime = DateTime.Now;
                isGuiding = true;

                // Any command still active is cancelled before the first pulse.
                ReleaseMove();

                List<GuidePulse> pulses = (List<GuidePulse>)args;

                // Each pulse is timed by sleeping this thread for its duration and is then
                // cancelled, so the run takes about the sum of the durations; meanwhile
                // currentPulse shows the active direction.
                foreach (GuidePulse gp in pulses)
                {
                    currentPulse = gp.direction;
                    Move(gp.direction, gp.duration);
                    Thread.Sleep(gp.duration);
                    ReleaseMove();
                }

                TimeSpan ts = DateTime.Now.Subtract(startTime);
                Console.WriteLine("End guiding: " + ts.TotalMilliseconds.ToString());
 
                isGuiding = false;
            }
        }

        //  Move to a direcion
        public void Move(ePulseDir direction)
        {
            // With no duration given the move lasts 1000, which becomes 100 in the call to
            // GuideCommandXY.
            Move(direction, 1000);
        }

        //  Move in a direction for a duration
        public void Move(ePulseDir direction, int duration)
        {
            if (isConnected)
            {
                // The duration is divided by 10 and rounded, e.g. 250 gives 25; Math.Round rounds
                // halves to even, so 25 gives 2 and 35 gives 4. The same value goes to both axis
                // arguments.
                int dur = (int)Math.Round(duration / 10.0);

                switch (direction)
                {
                    case ePulseDir.East:
                        GuideCommandXY(East, dur, dur);
                        break;
                    case ePulseDir.West:
                        GuideCommandXY(West, dur, dur);
                        break;
                    case ePulseDir.South:
                        GuideCommandXY(South, dur, dur);
                        break;
                    case ePulseDir.North:
                        GuideCommandXY(North, dur, dur);
                        break;
                    case ePulseDir.NorthEast:
                        GuideCommandXY(North | East, dur, dur);
                        break;
                    case ePulseDir.NorthWest:
                        GuideCommandXY(North | West, dur, dur);
                        break;
                    case ePulseDir.SouthEast:
                        GuideCommandXY(South | East, dur, dur);
                        break;
                    case ePulseDir.SouthWest:
                        GuideCommandXY(South | West, dur, dur);
                        break;
                    // Stop cancels guiding instead of moving; None and any other value do nothing.
                    case ePulseDir.Stop:
                        CancelGuide(1, 1);
                        break;
                    default:
                        break;
                }

            }
        }

        // Stop movement
        public void ReleaseMove()
        {
            // Cancels guiding whatever the connection state, and clears currentPulse.
            CancelGuide(1, 1);

            currentPulse = ePulseDir.None; 
        }

        public void SetGuideRates(eMoveRate rate)
        {
        }


        /////////////////////////////////////////////////////
        //  Functions
        /////////////////////////////////////////////////////
        private int convertGain(double g)
        {
            // Maps the gain setting onto a scale of 0..15, then into a code with three ranges: up
            // to 4 in steps of 0.125 (codes 0..32), above 4 and below 8 as 0x50 plus steps of
            // 0.25, and 8 to 15 as 0x60 plus whole steps.
            int value = 0;
            g = g * 15 / 100;
            // Examples: 20 gives g 3 and code 24; 50 gives g 7.5 and code 0x50 + 14 = 0x5E; 100 or
            // more gives g 15 and code 0x60 + 7 = 0x67.
            if (g > 15) g = 15;
            
            if (g < 8) {
                if (g <= 4)
                    value = (int) Math.Round((g) / 0.125);
                else 
                    value = 0x50+(int) Math.Round((g-4) / 0.25);
            }
            else {
                value = 0x60+(int) Math.Round(g - 8);
            }

            return value;
        }

        /// <summary>
        /// Copies the driver's 16-bit buffer into img at the current region size, scales each value
        /// by 1/65535 into 0..1 and adds all values into img.Sum.
        /// </summary>
        protected unsafe void ReadBuffer16()
        {
            IntPtr p = getbufptr16();     // extract to byte* array

            ushort* imgptr = (ushort*)p;
            // The image is recreated only when the region size changed, so repeated exposures of
            // one size reuse the same FloatImage.
            if (img == null || subframeRegion.Width != img.Width || subframeRegion.Height != img.Height) 
            {
                if (img != null)
                    img.Dispose();

                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            float scale = (1.0f / 65535);
            float[] sum = new float[1];
            for (int y = 0; y < subframeRegion.Height; y++)
            {
                // Rows and columns are both reversed, which rotates the frame 180 degrees: index
                // starts one past the end of the mirrored row and drops by one before each write.
                // With width 3 and height 2, raw row 0 column 0 lands at index 5 and raw row 1
                // column 2 at index 0.
                int index = (subframeRegion.Height-y) * subframeRegion.Width;
                // The raw buffer is walked row by row with no padding, so it must hold at least
                // width × height values for the programmed region.
                ushort* imgptr2 = imgptr + y * subframeRegion.Width;

                for (int x = 0; x < subframeRegion.Width; x++)
                {
                    index--;
                    ushort rawData = *imgptr2++;
                    float val = (float)Math.Max(0, Math.Min(1.0, rawData * scale));          // clip
                    img.Data[index] = val;
                    // sum has one element, the running total of the normalized values of the
                    // single channel.
                    sum[0] += val;
                }
            }
            img.Sum = sum;

            DateTime t = DateTime.Now;
            // Debayering runs after the sum is stored, so img.Sum is taken from the mono values.
            if (debayer) img.BayerToRGB();

            TimeSpan d = DateTime.Now.Subtract(t);
        }

        /// <summary>
        /// Same as ReadBuffer16, but reads 8-bit values and scales by 1/255, e.g. raw 255 becomes
        /// 1.0 and 128 about 0.502.
        /// </summary>
        unsafe private void ReadBuffer8()
        {
            IntPtr p = getbufptr();     // extract to byte* array

            byte* imgptr = (byte*)p;
            if (img == null || subframeRegion.Width != img.Width || subframeRegion.Height != img.Height)
            {
                if (img != null)
                    img.Dispose();

                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            float scale = (1.0f / 255);
            float[] sum = new float[1];
            for (int y = 0; y < subframeRegion.Height; y++)
            {
                int index = (subframeRegion.Height - y) * subframeRegion.Width;
                byte* imgptr2 = imgptr + y * subframeRegion.Width;

                for (int x = 0; x < subframeRegion.Width; x++)
                {
                    index--;
                    byte rawData = *imgptr2++;
                    float val = (float)Math.Max(0, Math.Min(1.0, rawData * scale));          // clip
                    img.Data[index] = val;
                    sum[0] += val;
                }
            }
            img.Sum = sum;

            DateTime t = DateTime.Now;
            if (debayer) img.BayerToRGB();
            DateTime t1 = DateTime.Now;
            TimeSpan d = t1.Subtract(t);
        }

        /// <summary>
        /// Full-frame variant of the 16-bit reader: it uses width and height instead of the region
        /// and keeps the same 180-degree mapping and scaling.
        /// </summary>
        protected unsafe void oReadBuffer16()
        {
            if (img == null || width != img.Width || height != img.Height) {
                if (img != null)
                    img.Dispose();

                img = new FloatImage(width, height, 1);
            }

            // The lock is taken on the image object itself, so other code that locks img waits
            // until the fill and any debayering finish.
            lock (img) {

                IntPtr p = getbufptr16();     // extract to byte* array
                ushort* imgptr = (ushort*)p;

                float scale = (1.0f / 65535);
                float[] sum = new float[1];
                for (int y = 0; y < height; y++)
                {
                    int index = (height - y) * width;
                    ushort* imgptr2 = imgptr + y * width;

                    for (int x = 0; x < width; x++)
                    {
                        index--;
                        ushort rawData = *imgptr2++;
                        float val = (float)Math.Max(0, Math.Min(1.0, rawData * scale));          // clip
                        img.Data[index] = val;
                        sum[0] += val;
                    }
                }
                img.Sum = sum;

                if (debayer) img.BayerToRGB();
            }
        }

        /// <summary>
        /// Full-frame 8-bit counterpart of oReadBuffer16, scaling by 1/255 and locking img while it
        /// fills it.
        /// </summary>
        unsafe private void oReadBuffer8()
        {
            if (img == null || width != img.Width || height != img.Height)
            {
                if (img != null)
                    img.Dispose();

                img = new FloatImage(width, height, 1);
            }

            lock (img)
            {
                IntPtr p = getbufptr();     // extract to byte* array
                byte* imgptr = (byte*)p;

                float scale = (1.0f / 255);
                float[] sum = new float[1];
                for (int y = 0; y < height; y++)
                {
                    int index = (height - y) * width;
                    byte* imgptr2 = imgptr + y * width;

                    for (int x = 0; x < width; x++)
                    {
                        index--;
                        byte rawData = *imgptr2++;
                        float val = (float)Math.Max(0, Math.Min(1.0, rawData * scale));          // clip
                        img.Data[index] = val;
                        sum[0] += val;
                    }
                }
                img.Sum = sum;

                if (debayer) img.BayerToRGB();
            }
        }

    }
}
