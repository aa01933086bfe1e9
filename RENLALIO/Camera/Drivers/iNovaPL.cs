/*
 * Drives an SDK2 camera through CameraInterface. Connect starts continuous video capture and
 * subscribes Camera_NewFrame. StartExposure then sends gain and exposure time and blocks until
 * that handler copies a late enough frame into a FloatImage. The same SDK object sends ST4 guide
 * pulses: PulseGuide waits for any running pulse, starts the move and hands the timing to a
 * background thread that releases it. State is shared through plain fields, chiefly imageReady,
 * camState, isGuiding and pulseduration, which are written from the caller's thread, the frame
 * handler and the pulse thread. Connect must succeed before the methods that call camera without
 * an isConnected check.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;

using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;

using SDK2;

namespace RENLALIO.Camera.Drivers
{
    public class iNovaPL : CameraInterface
    {
        public event MelriTo.dialogs.iNovaConfigEvent configEvent;
        /// <summary>
        /// Upper bound, in milliseconds, that the single-axis PulseGuide waits for a previous pulse
        /// to end before it starts the next one anyway.
        /// </summary>
        const int MAXWAIT = 2000;

        /// <summary>
        /// Created from the first frame and reused afterwards; each later frame is drawn into it at
        /// the origin.
        /// </summary>
        FloatImage img;
        Thread pulseThread;
        /// <summary>
        /// Shared by PulseGuide, Move and PulseThread: PulseGuide sets it, Move passes it to
        /// MoveST4, and PulseThread sleeps for it before releasing the move.
        /// </summary>
        int pulseduration = 0;
        /// <summary>
        /// Sent as AnalogGain at Connect and again at every StartExposure, so a change from the
        /// config dialog takes effect on the next exposure.
        /// </summary>
        ushort gain = 400;
        SDK camera;
        /// <summary>
        /// Chooses which bitmap Camera_NewFrame reads: Image16Bits for Int16 and Image8Bits for
        /// Int8. It is also sent to the SDK at Connect.
        /// </summary>
        eReadoutMode readoutMode = eReadoutMode.Int16;
        RENLALIO.Telescope.Interfaces.ePulseDir pulsedirection;

        public iNovaPL()
        {
            // These are defaults until Connect. An id of -1 marks no device, and pixel size, width
            // and height are replaced by camera information and the first frame.
            idDevice = -1;
            strId = "iNovaPL";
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

            lastSubframeRegion = new System.Drawing.Rectangle(0, 0, width, height);
            subframeRegion = new System.Drawing.Rectangle(0, 0, width, height);
            subframe = false;

            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
        }

        #region CameraInterface Members

        private int idDevice;
        public int ActiveDevice
        {
            get { return idDevice; }
            set { idDevice = value; }
        }
        private int binX;
        public int BinX
        {
            get { return binX; }
            set
            {
                // Setting either axis sets both, so binning stays symmetric, as CanAsymmetricBin
                // reports.
                binX = value;
                binY = value;
            }
        }

        private int binY;
        public int BinY
        {
            get { return binY; }
            set
            {
                binY = value;
                binX = value;
            }
        }

        private eCameraStatus camState;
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

        private bool canautoguide;
        /// <summary>
        /// False until Connect reads HasST4; CanPulseGuide returns the same value.
        /// </summary>
        public bool CanAutoguide
        {
            get { return canautoguide; }
        }

        public bool CanGetCoolerPower
        {
            get { return false; }
        }

        public bool CanPulseGuide
        {
            get { return canautoguide; }
        }

        public bool CanSetCCDTemperature
        {
            get { return false; }
        }

        public bool CanStopExposure
        {
            get { return true; }
        }

        public bool CanSubFrame
        {
            get { return false; }
        }

        public double CCDTemperature
        {
            get { return 0.0; }
        }

        public int Channels
        {
            get { return 1; }
        }

        public ePulseDir CurrentPulse
        {
            // Reports the last pulse direction only while isGuiding is true, which PulseThread and
            // ReleaseMove clear.
            get { return isGuiding ? pulsedirection : ePulseDir.None; }
        }

        public bool CoolerOn
        {
            get { return false; }
            set {  }
        }

        public double CoolerPower
        {
            get { return 0.0; }
        }

        private string strId;
        public string Description
        {
            get { return strId; }
            set { strId = value; }
        }

        public double ElectronsPerADU
        {
            get { return 0.0; }
        }

        public double FullWellCapacity
        {
            get { return 0.0; }
        }

        public bool HasShutter
        {
            get { return false; }
        }

        public double HeatSinkTemperature
        {
            get { return 0.0; }
        }

        private int height;
        public int Height
        {
            get { return height; }
        }

        public FloatImage Image
        {
            get { return img; }
        }

        private bool imageReady;
        public bool ImageReady
        {
            get { return imageReady; }
        }

        private bool isConnected;
        public bool IsConnected
        {
            get { return isConnected; }
        }

        private bool isGuiding;
        public bool IsGuiding
        {
            get { return isGuiding; }
        }

        private string lastError;
        public string LastError
        {
            get { return lastError; }
        }

        private double lastExposureDuration;
        public double LastExposureDuration
        {
            get { return lastExposureDuration; }
        }

        private DateTime lastStartTime;
        public DateTime LastStartTime
        {
            get { return lastStartTime; }
        }

        public int MaxADU
        {
            get { return 65536; }
        }

        private int maxBinX;
        public int MaxBinX
        {
            get { return maxBinX; }
        }

        private int maxBinY;
        public int MaxBinY
        {
            get { return maxBinY; }
        }

        private double pixelSizeX;
        public double PixelSizeX
        {
            get { return pixelSizeX; }
            set { pixelSizeX = value; }
        }

        private double pixelSizeY;
        public double PixelSizeY
        {
            get { return pixelSizeY; }
            set { pixelSizeY = value; }
        }

        public double SetCCDTemperature
        {
            get { return 0.0; }
            set { }
        }

        private Rectangle lastSubframeRegion;
        public Rectangle LastSubframeRegion
        {
            get { return lastSubframeRegion; }
        }

        private Rectangle subframeRegion;
        public Rectangle SubframeRegion
        {
            get { return subframeRegion; }
            set { subframeRegion = value; }
        }

        private bool subframe;
        public bool Subframe
        {
            get { return subframe; }
            set { subframe = value; }
        }

        private int width;
        public int Width
        {
            get { return width; }
        }

        public void AbortExposure()
        {
            // Calls the SDK directly, so it throws if Connect has never created the camera.
            camera.CancelExposure();
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        public void Connect()
        {
            // Falls back to device 0 when the id is -1, as it is after Disconnect or a failed
            // Connect.
            if (idDevice >= 0)
                Connect(idDevice);
            else
                Connect(0);
        }

        public void Connect(int camid)
        {
            // Tears down any existing session first, so a second Connect does not leave the
            // earlier SDK object capturing or subscribed.
            if (isConnected)
                Disconnect();           

            strId = "iNovaPL";
            idDevice = camid;

            // The SDK is given the logical processor count from GetCpuCores, which is 0 when WMI
            // is unavailable.
            camera = new SDK(GetCpuCores());

            if (camera.InitCamera(eResolution.Full))
            {
                this.isConnected = true;

                camera.AnalogGain = this.gain;
                // These are the starting video settings; StartExposure overwrites gain and
                // exposure time before each exposure.
                camera.ExpTime = 10;
                camera.EnableCapture = true;

                this.pixelSizeX = camera.CameraInformation.PixelSize;
                this.pixelSizeY = camera.CameraInformation.PixelSize;
                this.canautoguide = camera.CameraInformation.HasST4;

                // ST4 is initialised only when the camera reports it, and Move and ReleaseMove
                // send ST4 commands.
                if(this.canautoguide)
                    camera.InitST4();

                // Capture then runs continuously in video mode. Frames reach this class only after
                // the NewFrame subscription below.
                camera.CaptureMode = eCaptureMode.Video;
                camera.ReadoutMode = readoutMode;
                camera.OpenVideo();
                camera.StartCaptureThread();
                Thread.Sleep(100);
                camera.StartLecture();

                camera.NewFrame += new EventHandler<NewFrameEventArgs>(Camera_NewFrame);

                strId = camera.CameraInformation.CameraName;

                this.camState = eCameraStatus.CameraIdle;               
            }
            else
            {
                // On failure the state returns to disconnected, with CameraError and a message in
                // LastError; this case raises no exception.
                this.idDevice = -1;
                this.isConnected = false;
                this.camState = eCameraStatus.CameraError;
                this.lastError = "Could not connect to camera";                
            }
        }

        public ArrayList DeviceList()
        {
            ArrayList devices = new ArrayList();

            try
            {
                // Probes with a local SDK instance, so a live connection held in the camera field
                // is left untouched.
                SDK camera = new SDK(GetCpuCores());

                if (camera.InitCamera(eResolution.Full))
                {
                    // As a side effect, this also overwrites Description with the probed camera
                    // name.
                    strId = camera.CameraInformation.CameraName;
                    // At most one entry is returned: an array of the label, the camera name,
                    // device index 0 and true. Any exception while probing yields an empty list.
                    devices.Add(new Object[4] { "iNova", camera.CameraInformation.CameraName, 0, true});
                    camera.Dispose();
                }
            }
            catch (Exception) { }

            return devices;
        }

        public void Disconnect()
        {
            try
            {
                // Stops a pending pulse before the SDK is torn down; errors from Abort are
                // ignored.
                if (this.pulseThread != null && this.pulseThread.IsAlive)
                    this.pulseThread.Abort();
            }
            catch { }

            if (camera != null)
            {
                // A new delegate for the same method and instance compares equal, so this removes
                // the handler added in Connect.
                camera.NewFrame -= new EventHandler<NewFrameEventArgs>(Camera_NewFrame);
                camera.StopCaptureThread();
                camera.StopLecture();
                camera.Dispose();
            }

            this.idDevice = -1;
            this.isConnected = false;
            this.camState = eCameraStatus.NotConnected;
        }

        public DialogResult SetupDialog()
        {
            // The dialog is shown modelessly, so this returns OK at once, and the gain arrives
            // later through iNovaConfigChange.
            MelriTo.dialogs.iNovaConfig config = new MelriTo.dialogs.iNovaConfig();

            config.configEvent += new MelriTo.dialogs.iNovaConfigEvent(this.iNovaConfigChange);
            config.Gain = this.gain;
            config.ReadOut16 = this.readoutMode == eReadoutMode.Int16;
            config.Show();

            return DialogResult.OK;
        }

        public void iNovaConfigChange(Object sender)
        {                       
            // Only Gain is read back, cast to ushort. The sender must be an iNovaConfig, or the
            // cast throws.
            this.gain = (ushort)((MelriTo.dialogs.iNovaConfig)sender).Gain;
        }

        public bool StartExposure(double Duration, bool light)
        {
            if (!isConnected)
                return false;

            // Set first, so Camera_NewFrame drops a frame of the running video from here on.
            lastStartTime = DateTime.Now;
            this.imageReady = false;
            this.camState = eCameraStatus.CameraWaiting;

            // Durations below 1 are raised to 1. ExpTime receives the value truncated to a whole
            // number, so 2.7 becomes 2.
            if (Duration < 1.0)
                Duration = 1.0;

            // Camera_NewFrame adds this value as milliseconds: with Duration 1000, frames arriving
            // within one second of the start are dropped.
            this.lastExposureDuration = Duration;

            // A running exposure is cancelled before the new settings are sent only for the HB
            // camera type.
            if (camera.CameraInformation.CameraType == eCameraType.HB)
                camera.CancelExposure();        

            camera.AnalogGain = this.gain;
            camera.ExpTime = (uint)Duration;
            camera.UpdateExpTime();

            this.camState = eCameraStatus.CameraExposing;
            DateTime start = DateTime.Now;
            
            // Blocks the caller, polling every 50 ms, with no timeout, until Camera_NewFrame sets
            // imageReady or reports CameraError.
            while (!this.imageReady && CameraState != eCameraStatus.CameraError)
                Thread.Sleep(50);

            DateTime stop = DateTime.Now;
            TimeSpan elapsed = stop.Subtract(start);

            return CameraState == eCameraStatus.CameraError ? false : true;
        }

        public void StopExposure()
        {
            // Unlike AbortExposure, this leaves imageReady and camState as they are.
            camera.CancelExposure();
        }

        #endregion

        #region TelescopeInterface Members

        public void StartGuider()
        {
            // Needs the camera created by Connect, because ReleaseMove calls it without a null
            // check.
            ReleaseMove();
        }

        public void StopGuider()
        {
            try
            {
                if (this.pulseThread != null && this.pulseThread.IsAlive)
                    this.pulseThread.Abort();
            }
            catch { }

            ReleaseMove();
            // After the stop, a Move called directly, not through PulseGuide, passes 1000 to
            // MoveST4.
            this.pulseduration = 1000;
        }

        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int duration)
        {
            // Pulses are refused while StartExposure has moved camState away from CameraIdle, so
            // no pulse is sent during an exposure. Refused calls return silently.
            if (isConnected && duration > 0 && camState == eCameraStatus.CameraIdle)
            {
                try
                {
                    DateTime st = DateTime.Now;

                    TimeSpan ellaped = DateTime.Now.Subtract(st);

                    // Polls every 50 ms, for up to MAXWAIT (2000 ms), for the previous pulse to
                    // clear isGuiding; after that, the new pulse starts regardless.
                    while (isGuiding && ellaped.TotalMilliseconds < MAXWAIT)
                    {
                        Thread.Sleep(50);
                        ellaped = DateTime.Now.Subtract(st);
                    }

                    if (ellaped.TotalMilliseconds >= MAXWAIT)
                    {
                        Console.WriteLine("MAXWAIT value reached. abort guiding pulse");
                    }
               
                    try
                    {
                        // The old pulse thread is aborted and ST4 released, so no earlier pulse
                        // overlaps the new one.
                        if (this.pulseThread != null && this.pulseThread.IsAlive)
                            this.pulseThread.Abort();
                    }
                    catch { }
                                      
                    ReleaseMove();

                    // Must be set before Move, which passes it to MoveST4 and for which
                    // PulseThread later sleeps; for example, 300 sends a move that is released
                    // after about 300 ms.
                    pulseduration = duration;

                    Move(direction);
                    this.pulsedirection = direction;
                    pulseThread = new Thread(new ThreadStart(this.PulseThread));
                    pulseThread.Name = "iNova PulseGuide Thread";
                    pulseThread.TrySetApartmentState(ApartmentState.MTA);
                    // As a background thread, it does not keep the process alive; exceptions from
                    // the whole sequence are swallowed.
                    pulseThread.IsBackground = true;
                    pulseThread.Start();
                }
                catch (Exception) { }                               
            }
        }

        /// <summary>
        /// East and West take durationRA, North and South durationDC. A diagonal runs for the
        /// shorter time, then the longer axis alone for the rest. The pulses run one after another
        /// on a thread-pool thread.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationRA, int durationDC)
        {
            if (!isConnected) return;
            List<GuidePulse> pulses = GuidePulse.Split(direction, durationRA, durationDC);
            // Each PulseGuide waits for the pulse before it to end.
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(delegate { foreach (GuidePulse p in pulses) PulseGuide(p.direction, p.duration); });
        }

        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction)
        {
            if (isConnected)
            {
                // Set before the switch, so PulseGuide and CurrentPulse treat the pulse as active
                // from here on.
                isGuiding = true;

                switch (direction)
                {
                    case RENLALIO.Telescope.Interfaces.ePulseDir.East:
                        camera.MoveST4(eST4Move.East, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.West:
                        camera.MoveST4(eST4Move.West, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.South:
                        camera.MoveST4(eST4Move.South, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.North:
                        camera.MoveST4(eST4Move.North, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.NorthEast:
                        // A diagonal sends two ST4 moves, one per axis, both with the same
                        // duration.
                        camera.MoveST4(eST4Move.North, pulseduration);
                        camera.MoveST4(eST4Move.East, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.NorthWest:
                        camera.MoveST4(eST4Move.North, pulseduration);
                        camera.MoveST4(eST4Move.West, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.SouthEast:
                        camera.MoveST4(eST4Move.South, pulseduration);
                        camera.MoveST4(eST4Move.East, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.SouthWest:
                        camera.MoveST4(eST4Move.South, pulseduration);
                        camera.MoveST4(eST4Move.West, pulseduration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.Stop:
                        // Stop also clears isGuiding and pulseduration.
                        camera.MoveST4(eST4Move.AllStop,0);
                        isGuiding = false;
                        pulseduration = 0;
                        break;
                    default:
                        break;
                }
            }
        }

        public void ReleaseMove()
        {
            // Stops all ST4 directions without checking isConnected; before Connect, camera is
            // null and this throws.
            camera.MoveST4(eST4Move.AllStop, 0);
            isGuiding = false;
        }

        public void SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate rate)
        {           
        }

        #endregion

        #region Support Functions

        void PulseThread()
        {
            if (this.isConnected)
            {
                // An Abort from a newer pulse ends the sleep early and skips the release below;
                // the newer PulseGuide does its own ReleaseMove.
                Thread.Sleep(this.pulseduration);
                this.isGuiding = false;
                ReleaseMove();
            }
        }

        int GetCpuCores()
        {
            int iCpuCores = 0;
            try
            {
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("select NumberOfLogicalProcessors from Win32_Processor"))
            {
                foreach (ManagementObject mo in mos.Get())
                {                    
                    foreach (PropertyData po in mo.Properties)
                    {
                        // Each row overwrites the count, so with several processor rows the last
                        // row's value is returned, not a sum: two rows of 8 give 8.
                        iCpuCores = Convert.ToInt32(po.Value);
                    }
                }
            }
            }
            // Mono has no WMI: the count stays 0, as when the query returns nothing.
            catch (NotImplementedException) { }
            return iCpuCores;
        }

        private void Camera_NewFrame(object sender, NewFrameEventArgs e)
        {
            Bitmap b = null;

            // A frame that arrives sooner than one exposure time after StartExposure began was
            // started before it, with the old settings, so it is not taken as the new exposure.
            if (DateTime.Now < lastStartTime.AddMilliseconds(lastExposureDuration))
                return;

            // If the bitmap for the current readout mode is null, CameraError is set, which ends a
            // waiting StartExposure with false.
            if (readoutMode == eReadoutMode.Int8 && camera.Image8Bits != null)
            {
                b = camera.Image8Bits;
            }
            else if (readoutMode == eReadoutMode.Int16 && camera.Image16Bits != null)
            {
                b = camera.Image16Bits;
            }

            if (b != null)
            {
                if (this.img == null)
                    this.img = new FloatImage(b);
                else
                    this.img.Draw(b, new Point(0, 0));

                // Width and Height follow the image, replacing the constructor's 1280 by 1024
                // defaults.
                this.width = img.Width;
                this.height = img.Height;
                // Set only after the image and size are updated, so StartExposure returns once
                // they hold the new frame.
                imageReady = true;
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                camState = eCameraStatus.CameraError;
            }
        }
        #endregion

    }


   
}
