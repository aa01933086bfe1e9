using System;
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using RENLALIO.Imaging;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    ///  Basic class for an ASCOM camera support
    /// </summary>
    public class ASCOMCam : CameraInterface 
    {
        /// <summary>Constructors and Destructors</summary>
        public ASCOMCam() 
        { 
            // -1 means no device is selected. Disconnect and a failed Connect both set it back to
            // -1.
            idDevice = -1;
            strId = "ASCOM";
            width = 640;
            height = 480;
            channels = 1;
            binX = 1;
            binY = 1;
            sensorType = ASCOM.DeviceInterface.SensorType.Monochrome;
            maxBinX = 1;
            maxBinY = 1;
            pixelSizeX = 5.4;
            pixelSizeY = 5.4;
            img = null;
            isConnected = false;
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;
            lastError = "";
            camState = eCameraStatus.NotConnected;

            isConnected = false;
            currentPulse = ePulseDir.None;
        }
        /// <summary>Class atributes</summary>
        private FloatImage img;
        private ASCOM.DeviceInterface.SensorType sensorType;
        private int idDevice;
        private int binX;
        private int binY;
        private eCameraStatus camState;
        private ePulseDir currentPulse;
        private int channels;
        private string strId;
        private int height;
        private bool isConnected;
        private bool isGuiding;
        private string lastError;
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private int maxBinX;
        private int maxBinY;
        
        private double pixelSizeX;
        private double pixelSizeY;
        private Rectangle lastSubframeRegion;
        private Rectangle subframeRegion;
        private bool subframe;
        private int width;
        private ASCOM.DriverAccess.Camera cam;

        #region Interface implementation

        /// <summary>
        /// Selected camera device id
        /// </summary>
        public int ActiveDevice
        {
            get { return this.idDevice; }
            set { this.idDevice = value; }
        }

        /// <summary>
        /// The X (horizontal) binning used during the exposure 
        /// </summary>
        public int BinX
        {
            get { return this.binX; }
            set { this.binX = value; }
        }

        /// <summary>
        /// The Y (vertical) binning used during the exposure 
        /// </summary>
        public int BinY
        {
            get { return this.binY; }
            set { this.binY = value; }
        }

        /// <summary>
        /// The current state of the interface 
        /// </summary>
        public eCameraStatus CameraState
        {
            get
            {
                return camState;
            }
        }

        /// <summary>
        /// Does th camera support aborting a exposure in progress?
        /// </summary>
        public bool CanAbortExposure
        {
            get
            {
                try
                {
                    return cam.CanAbortExposure;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Does th camera support asymmetric pixel binning?
        /// </summary>
        public bool CanAsymmetricBin
        {
            get { return false; }
        }

        /// <summary>
        /// Does the camera support auto-guide code exposures? 
        /// </summary>
        public bool CanAutoguide
        {
            get { return false; }
        }

        /// <summary>
        /// Does the camera report the cooler power? 
        /// </summary>
        public bool CanGetCoolerPower
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether the camera is capable of controlled pulse guide 
        /// </summary>
        public bool CanPulseGuide
        {
            get { return cam.CanPulseGuide; }
        }

        /// <summary>
        /// Indicates whether it is possible to set the camera's target temperature
        /// </summary>
        public bool CanSetCCDTemperature
        {
            get { return false; }
        }

        /// <summary>
        /// Does th camera support stopping a exposure in progress?
        /// </summary>
        public bool CanStopExposure
        {
            get { return false; }
        }

        /// <summary>
        /// Can the camera be piloted with subframe?
        /// </summary>
        public bool CanSubFrame
        {
            get { return false; }
        }

        /// <summary>
        /// The current pulse guide takking place
        /// </summary>
        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        /// <summary>
        /// The current CCD temperature 
        /// </summary>
        public double CCDTemperature
        {
            get { return 0; }
        }

        /// <summary>
        /// Get the number of colors supported 
        /// </summary>
        public int Channels
        {
            get { return this.channels; }
        }

        /// <summary>
        /// The current state of the cooler 
        /// </summary>
        public bool CoolerOn
        {
            get { return false; }
            set { }
        }

        /// <summary>
        ///  The cooler's power level 
        /// </summary>
        public double CoolerPower
        {
            get { return 0; }
        }

        /// <summary>
        /// The camera's description 
        /// </summary>
        public string Description
        {
            get { return this.strId; }
            set { this.strId = value; }
        }

        /// <summary>
        /// The camera's electrons per A.D.U. 
        /// </summary>
        public double ElectronsPerADU
        {
            get { return 0; }
        }

        /// <summary>
        /// The camera's full well capacity 
        /// </summary>
        public double FullWellCapacity
        {
            get { return 0; }
        }

        /// <summary>
        /// Does th camera have a programmable shutter?
        /// </summary>
        public bool HasShutter
        {
            get { return false; }
        }

        /// <summary>
        /// The camera's heat sink temperature 
        /// </summary>
        public double HeatSinkTemperature
        {
            get { return 0; }
        }

        /// <summary>
        /// Height of captured image 
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Get the last captured image
        /// </summary>
        public FloatImage Image
        {
            get 
            {
                // Returns null while no frame is ready, so callers must check for null or poll
                // ImageReady first.
                if (!cam.ImageReady) return null;
                // The state stays CameraReading during conversion. It returns to CameraIdle only
                // on the success path below.
                camState = eCameraStatus.CameraReading;
                
                // Width and Height follow the driver's full sensor size on every read, not the
                // subframe or binning settings.
                width = cam.CameraXSize;
                height = cam.CameraYSize;
                // The buffer is rebuilt only when the sensor size changes or a color sensor finds
                // a one-plane buffer. Otherwise the same FloatImage is overwritten and returned,
                // so a reference kept from an earlier read changes too.
                if (img == null || img.Width != cam.CameraXSize || img.Height != cam.CameraYSize
                    || (sensorType == ASCOM.DeviceInterface.SensorType.Color && img.ColorPlanes == 1))
                {
                    img = new FloatImage(cam.CameraXSize, cam.CameraYSize, (sensorType == ASCOM.DeviceInterface.SensorType.Color) ? 3 : 1);
                }
                
                float maxADU;
                // Drivers that throw on MaxADU are scaled as if the full range were 256.
                try
                {
                    maxADU = cam.MaxADU;
                }
                catch
                {
                    maxADU = 256;
                }

                // This factor maps raw ADU to floats. With MaxADU 65535, a raw 32768 becomes about
                // 0.5; with the 256 fallback, a raw 128 becomes 0.5.
                float div = 1f / maxADU;

                try
                {
                    float val;
                    if (sensorType == ASCOM.DeviceInterface.SensorType.Monochrome)
                    {
                        int[,] imgData = (int[,])cam.ImageArray;
                        // ImageArray may arrive as height by width or transposed. Comparing its
                        // first dimension with the sensor height swaps the loop bounds, so
                        // imgData[y, x] stays in range either way.
                        bool orientation = (imgData.GetLength(0) == height);
                        int swaph = orientation ? height : width;
                        int swapw = orientation ? width : height;
                        int x = 0;
                        // Pixels are written from the last element backward, one column at a time.
                        // For 640x480, p starts at 307199 and reaches -1 after the final write.
                        int p = height * width - 1;
                        for (; x < swapw; x++)
                        {
                            for (int y = 0; y < swaph; y++)
                            {
                                val = div * imgData[y, x];
                                img.Data[p--] = val;
                            }
                        }
                    }
                    else if (sensorType == ASCOM.DeviceInterface.SensorType.Color)
                    {
                        int[, ,] imgData = (int[, ,])cam.ImageArray;
                        bool orientation = (imgData.GetLength(0) == height);
                        int swaph = orientation ? height : width;
                        int swapw = orientation ? width : height;
                        int x = 0;
                        // Color holds three floats per pixel, so p starts at 3 * width * height -
                        // 1. The inner loop writes channels values per pixel, and Connect sets
                        // channels to 3 for every non-monochrome sensor.
                        int p = height * width * 3 - 1;
                        for (; x < swapw; x++)
                        {
                            for (int y = 0; y < swaph; y++)
                            {
                                for (int c = 0; c < channels; c++)
                                {
                                    int pix = imgData[y, x, c];
                                    val = (float)div * pix;
                                    img.Data[p--] = val;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Mosaic sensors deliver a single plane. It is loaded like a monochrome
                        // frame and converted afterwards.
                        int[,] imgData = (int[,])cam.ImageArray;
                        bool orientation = (imgData.GetLength(0) == height);
                        int swaph = orientation ? height : width;
                        int swapw = orientation ? width : height;
                        int x = 0;
                        int p = height * width - 1;
                        for (; x < swapw; x++)
                        {
                            for (int y = 0; y < swaph; y++)
                            {
                                val = div * imgData[y, x];
                                img.Data[p--] = val;
                            }
                        }

                        //Convert from bayer to RGB
                        switch (sensorType)
                        {
                            case ASCOM.DeviceInterface.SensorType.CMYG:
                                img.BayerToRGB();
                                img.ToGray();
                                break;
                            case ASCOM.DeviceInterface.SensorType.CMYG2:
                                img.BayerToRGB();
                                img.ToGray();
                                break;
                            case ASCOM.DeviceInterface.SensorType.LRGB:
                                img.BayerToRGB();
                                img.ToGray();
                                break;
                            case ASCOM.DeviceInterface.SensorType.RGGB:
                                img.BayerToRGB(0, 0);
                                break;
                        }

                    }

                    img.GetInfo();
                    camState = eCameraStatus.CameraIdle;
                }
                catch (Exception ex)
                {
                    // Conversion errors are not rethrown. The buffer is returned as far as it was
                    // filled, and the state stays CameraReading.
                    string s = ex.Message;
                }
                return img;
            }
        }

        /// <summary>
        /// Indicates the camera has captured an image
        /// </summary>
        public bool ImageReady
        {
            get 
            {
                try
                {
                    // Returns false before a driver exists or when the driver throws, so polling
                    // this never raises.
                    if (cam != null) return cam.ImageReady;
                }
                catch
                {
                    return false;
                }
                return false; 
            }
        }
        
        /// <summary>
        /// Is the camera connected? 
        /// </summary>
        public bool IsConnected
        {
            get { return this.isConnected; }
        }

        /// <summary>
        /// REturns true if the camera is guiding
        /// </summary>
        public bool IsGuiding
        {
            // isGuiding is set by the pulse worker thread. This reads false once disconnected,
            // even while a worker still runs.
            get { return isConnected && this.isGuiding; }
        }

        /// <summary>
        /// The last error message 
        /// </summary>
        public string LastError
        {
            get { return this.lastError; }
        }

        /// <summary>
        /// The duration of the last exposure in milliseconds. 
        /// </summary>
        public double LastExposureDuration
        {
            get { return lastExposureDuration; }
        }

        /// <summary>
        /// The time stamp at the start of the last exposure. 
        /// </summary>
        public DateTime LastStartTime
        {
            get { return lastStartTime; }
        }

        /// <summary>
        /// Maximum camera A.D.U. 
        /// </summary>
        public int MaxADU
        {
            // This is a fixed value. It does not depend on the driver's MaxADU, which the Image
            // getter uses for scaling.
            get { return 65536; }
        }

        /// <summary>
        /// Maximum horizontal binning supported 
        /// </summary>
        public int MaxBinX
        {
            get { return this.maxBinX; }
        }

        /// <summary>
        /// Maximum vertical binning supported 
        /// </summary>
        public int MaxBinY
        {
            get { return this.maxBinY; }
        }

        /// <summary>
        /// Pixel X size in microns 
        /// </summary>
        public double PixelSizeX
        {
            get { return this.pixelSizeX; }
            set { this.pixelSizeX = value; }
        }

        /// <summary>
        /// Pixel Y size in microns
        /// </summary>
        public double PixelSizeY
        {
            get { return this.pixelSizeY; }
            set { this.pixelSizeY = value; }
        }

        /// <summary>
        /// The target temperature in Celcius 
        /// </summary>
        public double SetCCDTemperature
        {
            get { return 0; }
            set { }
        }

        /// <summary>
        /// THe subframe region of last capture
        /// </summary>
        public Rectangle LastSubframeRegion
        {
            get { return lastSubframeRegion; }
        }

        /// <summary>
        /// Set the region to select subframe
        /// </summary>
        public Rectangle SubframeRegion
        {
            get { return subframeRegion; }
            set { subframeRegion = value; }
        }

        /// <summary>
        /// Activate the selection of subframe region to capture
        /// </summary>
        public bool Subframe
        {
            get { return this.subframe; }
            set { this.subframe = value; }
        }

        /// <summary>
        ///  Width of captured image 
        /// </summary>
        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Aborts a exposure in progress. 
        /// </summary>
        public void AbortExposure()
        {
            // The driver is called only if it reports CanAbortExposure. Otherwise nothing happens
            // and the state is left unchanged.
            if (cam.CanAbortExposure)
            {
                cam.AbortExposure();
                camState = eCameraStatus.CameraIdle;
            }
        }

        /// <summary>
        /// Connects to the camera. 
        /// </summary>
        public void Connect()
        {
            // A reconnect always starts from a closed driver.
            if (isConnected) Disconnect();

            // The constructor sets the id to ASCOM, so the chooser appears only after Description
            // is set to null or empty. The chosen id is kept in strId for later connects.
            if (string.IsNullOrEmpty(strId))
            {
                strId = ASCOM.DriverAccess.Camera.Choose("");
            }

            // An empty id from the chooser, as when it is cancelled, leads to the failure branch.
            bool success = (strId != "");
            if (success)
            {
                try
                {
                    cam = new ASCOM.DriverAccess.Camera(strId);
                    success = (cam != null);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    success = false;
                }

                if (success)
                {
                    try
                    {
                        // The connection is confirmed by reading Connected back, not assumed from
                        // the assignment.
                        cam.Connected = true;
                        success = cam.Connected;
                    }
                    catch (Exception ex)
                    {
                        lastError = ex.Message;
                        success = false;
                    }
                }
            }

            if (success)
            {
                width = cam.CameraXSize;
                height = cam.CameraYSize;
                try
                {
                    // Drivers that do not report SensorType are handled as monochrome.
                    sensorType = cam.SensorType;
                }
                catch
                {
                    sensorType = ASCOM.DeviceInterface.SensorType.Monochrome;
                }
                // Every non-monochrome type counts as three channels, mosaic types included.
                channels = (sensorType == ASCOM.DeviceInterface.SensorType.Monochrome) ? 1 : 3;
                // Binning is reset to 1x1 on each connect.
                binX = 1; binY = 1;
                maxBinX = cam.MaxBinX;
                maxBinY = cam.MaxBinY;
                pixelSizeX = cam.PixelSizeX;
                pixelSizeY = cam.PixelSizeY;
                isConnected = true;
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // On failure the device id is cleared and LastError gets a fixed message,
                // replacing any driver message stored above.
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }

        }

        /// <summary>
        /// Connects to the camera with a Id Camera.
        /// </summary>
        /// <param name="camid">Id detected for camera</param>
        public void Connect(int camid)
        {
            // camid is ignored. The device comes from strId, as in Connect().
            Connect();
        }

        /// <summary>
        /// A list of devices available
        /// </summary>
        /// <returns>Available device list</returns>
        private ArrayList DeviceList()
        {
            ArrayList devlist = new ArrayList();
            devlist.Add(new object[] { "ASCOM", "ASCOM", 0, true });
            return devlist;
        }

        /// <summary>
        /// Disconnects from the imager device 
        /// </summary>
        public void Disconnect()
        {
            if (isConnected)
            {
                cam.Connected = false;
                idDevice = -1;
                isConnected = false;
            }
            // The state becomes NotConnected even when the camera was never connected.
            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        /// Display setup parameter dialog
        /// </summary>
        /// <returns>Selection result</returns>
        public DialogResult SetupDialog()
        {
            try
            {
                cam.SetupDialog();
            }
            catch (Exception ex)
            {
                string s = ex.Message;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Starts with the exposure. 
        /// </summary>
        /// <param name="Duration">The duration of the exposure in milli-seconds. </param>
        /// <param name="light">If true, this is a light frame exposure, if false it is a dark frame.</param>
        /// <returns>Returns true if the exposure started successfully.</returns>
        public bool StartExposure(double Duration, bool light)
        {
            // Duration arrives in milliseconds and is stored that way, but ASCOM StartExposure
            // takes seconds: 2500 ms is sent as 2.5.
            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;
            Duration /= 1000;
            lastStartTime = DateTime.Now;

            try
            {
                cam.StartExposure(Duration, light);
                // Exposing is set once the driver accepts the start. Completion is detected
                // through ImageReady.
                camState = eCameraStatus.CameraExposing;
                return true;
            }
            catch (Exception ex)
            {
                string s = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Stops the exposure (and keeps the already exposed pixels)
        /// </summary>
        public void StopExposure()
        {
            try
            {
                // Stopping is done as an abort, so whether pixels are kept depends on the driver.
                // The state becomes idle even when abort is unsupported or throws.
                if (cam.CanAbortExposure)
                {
                    cam.AbortExposure();
                }
            }
            catch
            {
            }
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Start using the Camera to guide the telescope
        /// </summary>
        public void StartGuider()
        {
        }

        /// <summary>
        /// Stop using the Camera to guide the telescope
        /// </summary>
        public void StopGuider()
        {
        }

        /// <summary>
        /// Splits a correction into pulses that run one after another on a thread-pool thread. The
        /// call returns at once. Direction None sends nothing.
        /// </summary>
        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || direction == ePulseDir.None) return;
            List<GuidePulse> operations = new List<GuidePulse>();
            switch (direction)
            {
                // A cardinal direction uses only its own axis duration and ignores the other. A
                // zero or negative duration queues nothing.
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0) operations.Add(new GuidePulse(direction, durationAR));
                    break;
                case ePulseDir.South:
                case ePulseDir.North:
                    if (durationDC > 0) operations.Add(new GuidePulse(direction, durationDC));
                    break;
                default:
                    {
                        // For a diagonal, the shorter duration goes to the diagonal pulse and the
                        // remainder goes to the longer axis alone. NorthEast with AR 300 and DC
                        // 120 gives NorthEast 120, then East 180. Equal durations give a single
                        // diagonal pulse.
                        ePulseDir direction2 = ePulseDir.None;
                        int smin = Math.Min(durationAR, durationDC);
                        int smax = Math.Max(durationAR, durationDC) - smin;
                        if (smax > 0)
                        {
                            // AR maps to East or West, and DC maps to North or South.
                            if (durationAR > durationDC)
                            {
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                {
                                    direction2 = ePulseDir.East;
                                }
                                else
                                {
                                    direction2 = ePulseDir.West;
                                }
                            }
                            else
                            {
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                {
                                    direction2 = ePulseDir.North;
                                }
                                else
                                {
                                    direction2 = ePulseDir.South;
                                }
                            }
                        }

                        if (smin > 0) operations.Add(new GuidePulse(direction, smin));
                        if (smax > 0) operations.Add(new GuidePulse(direction2, smax));
                    }
                    break;
            }
            if (operations.Count > 0) ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), operations);
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            // Requests with a zero or negative duration, or direction None, are dropped.
            if (isConnected && duration > 0 && direction != ePulseDir.None)
            {
                List<GuidePulse> operations = new List<GuidePulse>();
                operations.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), operations);
            }
        }

        private void PulseThread(object args)
        {
            if (!isConnected) return;

            DateTime start = DateTime.Now;
            this.isGuiding = true;
            // This clears currentPulse before the first step.
            ReleaseMove();
            List<GuidePulse> ops = (List<GuidePulse>)args;

            foreach (GuidePulse op in ops)
            {
                currentPulse = op.direction;
                try
                {
                    Move(op.direction, op.duration);
                    // Waits until the camera reports the pulse finished, so each pulse starts
                    // after the previous one. A driver error while sending or polling ends the
                    // wait early.
                    while (cam.IsPulseGuiding)
                    {
                        Thread.Sleep(50);
                    }
                }
                catch
                {
                }
                ReleaseMove();
            }

            TimeSpan ts = DateTime.Now.Subtract(start);
            Console.WriteLine("End guiding: " + ts.TotalMilliseconds);
            this.isGuiding = false;
        }

        /// <summary>
        /// Move the telescope in the specified direction
        /// </summary>
        /// <param name="Direction">Direction of telescope move</param>
        /// <param name="Duration">Duration of the move, in miliseconds</param>
        public void Move(ePulseDir Direction, int Duration)
        {
            // A driver without pulse-guide support receives nothing, and no error is raised.
            if (!cam.CanPulseGuide) return;
            switch (Direction)
            {
                case ePulseDir.North:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideNorth, Duration);
                    break;
                case ePulseDir.South:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideSouth, Duration);
                    break;
                case ePulseDir.East:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideEast, Duration);
                    break;
                case ePulseDir.West:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideWest, Duration);
                    break;
                // A diagonal sends two pulses with the same full duration, first North or South,
                // then East or West. Whether they overlap depends on the driver's PulseGuide.
                case ePulseDir.NorthEast:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideNorth, Duration);
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideEast, Duration);
                    break;
                case ePulseDir.NorthWest:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideNorth, Duration);
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideWest, Duration);
                    break;
                case ePulseDir.SouthEast:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideSouth, Duration);
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideEast, Duration);
                    break;
                case ePulseDir.SouthWest:
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideSouth, Duration);
                    cam.PulseGuide(ASCOM.DeviceInterface.GuideDirections.guideWest, Duration);
                    break;
            }
        }

        /// <summary>
        /// Move the telescope in the specified direction for one second
        /// </summary>
        /// <param name="direction">Direction of move; N,NE,E,SE,S,SW,W,NW</param>
        public void Move(ePulseDir direction)
        {
            // This goes through the queued PulseGuide path, so it returns before the one-second
            // pulse ends.
            PulseGuide(direction, 1000);
        }

        /// <summary>
        /// Release move
        /// </summary>
        public void ReleaseMove()
        {
            // Only the reported pulse is cleared. A pulse already sent to the driver is not
            // stopped.
            currentPulse = ePulseDir.None;
        }

        public void SetGuideRates(eMoveRate rate)
        {
        }
        #endregion
    }
}
