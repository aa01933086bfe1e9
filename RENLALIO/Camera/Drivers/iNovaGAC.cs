/*
 * Drives an iNova camera through the INovaSDK wrapper as a CameraInterface, covering connection,
 * single-frame capture and ST4 guide pulses. Connect opens the device, sends gain, black level and
 * frame speed, reads sensor size and pixel pitch, and allocates the FloatImage. StartExposure
 * grabs a frame, and GetFrame turns the raw buffer into that image: it byte-swaps 12-bit data,
 * demosaics colour data and flips the result on both axes. Settings edited in the non-modal
 * iNovaConfig dialog are staged by iNovaConfigChange and reach the camera at the next
 * StartExposure or a later Connect. Guide pulses are built into lists and played on a thread-pool
 * thread, one list at a time under pulseLock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

using RENLALIO.Camera.Interfaces;
using System.Drawing;
using System.Drawing.Imaging;

using INovaSDK;
using System.Threading;
using System.Windows.Forms;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;
using MelriTo.dialogs;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    /// Most members read or write plain fields. The camera wrapper is created by Connect, so
    /// members that call it directly (AbortExposure, StopExposure, ReleaseMove, SetupDialog) need
    /// Connect to have run at least once.
    /// </summary>
    public class iNovaGAC : CameraInterface
    {
        #region Private vars
        /// <summary>
        /// change event handling
        /// </summary>
        private ConfigEvent ah;
        /// <summary>
        /// high-resolution output
        /// </summary>
        private FloatImage img;
        /// <summary>
        /// number of image channels
        /// </summary>
        private int channels;
        /// <summary>
        /// Gain
        /// </summary>
        private int gain;
        /// <summary>
        /// Black Level
        /// </summary>
        private int blackLevel;
        /// <summary>
        /// new driver
        /// </summary>
        private INovaWrapper camera;
        /// <summary>
        /// Readout mode
        /// </summary>
        private ENUM_FRAME_SPEED readoutMode;
        /// <summary>
        /// Temporal readout mode
        /// </summary>
        private ENUM_FRAME_SPEED tmpReadoutMode;
        /// <summary>
        /// Device id
        /// </summary>
        private int idDevice;
        /// <summary>
        /// Binned X
        /// </summary>
        private int binX;
        /// <summary>
        /// Binned Y
        /// </summary>
        private int binY;
        /// <summary>
        /// Camera status
        /// </summary>
        private eCameraStatus camState;
        /// <summary>
        /// Can guide
        /// </summary>
        private bool canautoguide;
        /// <summary>
        /// Current pulse status
        /// </summary>
        private ePulseDir currentPulse;
        /// <summary>
        /// Pulse lists run one at a time
        /// </summary>
        private readonly object pulseLock = new object();
        /// <summary>
        /// Camera description (Style)
        /// </summary>
        private string strId;
        /// <summary>
        /// Image height in pixels
        /// </summary>
        private int height;
        /// <summary>
        /// Image available
        /// </summary>
        private bool imageReady;
        /// <summary>
        /// Connection status
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Is on guiding mode
        /// </summary>
        private bool isGuiding;
        /// <summary>
        /// Last error description
        /// </summary>
        private string lastError;
        /// <summary>
        /// Last exposure time
        /// </summary>
        private double lastExposureDuration;
        /// <summary>
        /// Last exposure start
        /// </summary>
        private DateTime lastStartTime;
        /// <summary>
        /// X binning
        /// </summary>
        private int maxBinX;
        /// <summary>
        /// Y binning
        /// </summary>
        private int maxBinY;
        /// <summary>
        /// Pixel size in microns
        /// </summary>
        private double pixelSizeX;
        /// <summary>
        /// Pixel size in microns
        /// </summary>
        private double pixelSizeY;
        /// <summary>
        /// Last region
        /// </summary>
        private Rectangle lastSubframeRegion;
        /// <summary>
        /// Subframe
        /// </summary>
        private Rectangle subframeRegion;
        /// <summary>
        /// Subframe?
        /// </summary>
        bool subframe;
        /// <summary>
        /// Image width in pixels
        /// </summary>
        private int width;
        /// <summary>
        /// Changes in config?
        /// </summary>
        private bool changes;
        /// <summary>
        /// Declination guide status
        /// </summary>
        private ePulseDir pulsedirection;
        #endregion

        #region Event Properties
        /// <summary>
        /// Config change Event
        /// </summary>
        public event ConfigEvent configEvent
        {
            add
            {
                // Lock-free subscribe: the combined delegate is built from a snapshot of ah and
                // published with CompareExchange. If another thread replaced ah in between, the
                // returned value differs from the snapshot and the loop retries with the fresh
                // value, so a concurrent subscription is not lost.
                ConfigEvent handler = this.ah;
                ConfigEvent comparand;
                do
                {
                    comparand = handler;
                    ConfigEvent value2 = (ConfigEvent)System.Delegate.Combine(comparand, value);
                    handler = System.Threading.Interlocked.CompareExchange<ConfigEvent>(ref this.ah, value2, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that is not
                // subscribed leaves the list unchanged and the loop ends after one pass.
                ConfigEvent handler2 = this.ah;
                ConfigEvent comparand;
                do
                {
                    comparand = handler2;
                    ConfigEvent value2 = (ConfigEvent)System.Delegate.Remove(comparand, value);
                    handler2 = System.Threading.Interlocked.CompareExchange<ConfigEvent>(ref this.ah, value2, comparand);
                }
                while (handler2 != comparand);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Public constructor
        /// </summary>
        public iNovaGAC()
        {
            // -1 marks that no device has been chosen; the parameterless Connect then uses driver
            // id 1.
            idDevice = -1;
            strId = "iNova";

            // Starting geometry and pitch describe a 1280×1024 sensor with 5.2 µm pixels. A
            // successful Connect replaces the size with the camera's reported dimensions, and
            // replaces the pitch when the sensor is recognised.
            width = 1280;
            height = 1024;
            binX = 1;
            binY = 1;
            maxBinX = 1;
            maxBinY = 1;
            pixelSizeX = 5.2;
            pixelSizeY = 5.2;
            // Starting gain and black level. Connect lowers them to the camera's MAX_GAIN and
            // MAX_BLACKLEVEL if they exceed those limits, then sends them.
            gain = 400;
            blackLevel = 128;
            img = null;
            isConnected = false;
            imageReady = false;
            // Both regions start as the full frame, matching CanSubFrame being false.
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;
            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Device id
        /// </summary>
        public int ActiveDevice
        {
            get
            {
                return idDevice;
            }

            set
            {
                idDevice = value;
            }
        }

        /// <summary>
        /// Current X binning value
        /// </summary>
        public int BinX
        {
            get
            {
                return binX;
            }

            // Setting either binning axis sets both, which keeps binning symmetric as
            // CanAsymmetricBin reports; the setter only stores the value.
            set
            {
                binX = value;
                binY = value;
            }
        }


        /// <summary>
        /// Current Y binning value
        /// </summary>
        public int BinY
        {
            get
            {
                return binY;
            }

            // Mirrors BinX: writing Y also writes X, so the last write to either property wins for
            // both axes.
            set
            {
                binY = value;
                binX = value;
            }
        }

        /// <summary>
        /// Camera state property
        /// </summary>
        public eCameraStatus CameraState
        {
            get
            {
                return camState;
            }
        }
        /// <summary>
        /// Can Abort exposure?
        /// </summary>
        public bool CanAbortExposure
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Can do differential bin?
        /// </summary>
        public bool CanAsymmetricBin
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Can autoguide?
        /// </summary>
        public bool CanAutoguide
        {
            // False until Connect asks the camera for an ST4 port with HasST4.
            get
            {
                return canautoguide;
            }
        }
        /// <summary>
        /// Can get cooling power?
        /// </summary>
        public bool CanGetCoolerPower
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Can do differential guiding?
        /// </summary>
        public bool CanPulseGuide
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Can set CCD temperature?
        /// </summary>
        public bool CanSetCCDTemperature
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Can stop exposure gracefully?
        /// </summary>
        public bool CanStopExposure
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Can do Subframe?
        /// </summary>
        public bool CanSubFrame
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Current CCD temperature
        /// </summary>
        public double CCDTemperature
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Channels
        /// </summary>
        public int Channels
        {
            // Zero before the first successful Connect, which sets 3 for a colour sensor and 1
            // otherwise.
            get
            {
                return channels;
            }
        }
        /// <summary>
        /// Current pulse guide
        /// </summary>
        public ePulseDir CurrentPulse
        {
            get
            {
                return currentPulse;
            }
        }
        /// <summary>
        /// Is refrigerating
        /// </summary>
        public bool CoolerOn
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Cooling power in percent
        /// </summary>
        public double CoolerPower
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Description of the camera
        /// </summary>
        public string Description
        {
            get
            {
                return strId;
            }
            set
            {
                strId = value;
            }
        }
        /// <summary>
        /// Gain
        /// </summary>
        public double ElectronsPerADU
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Deph in electrons
        /// </summary>
        public double FullWellCapacity
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Is mechanical shutter??
        /// </summary>
        public bool HasShutter
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Heart sink temperature
        /// </summary>
        public double HeatSinkTemperature
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Image height
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
        }




        /// <summary>
        /// Reconstructed floating point image
        /// </summary>
        public FloatImage Image
        {
            get
            {
                // GetFrame refills this same FloatImage instance, so a caller holding the
                // reference sees it change after the next exposure. It is null before Connect
                // allocates it.
                return img;
            }
        }

        /// <summary>
        /// Is an image available
        /// </summary>
        public bool ImageReady
        {
            get
            {
                return imageReady;
            }
        }

        /// <summary>
        /// Connection state
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }
        /// <summary>
        /// Yes if its on Guiding mode
        /// </summary>
        public bool IsGuiding
        {
            get
            {
                return isGuiding;
            }
        }
        /// <summary>
        /// Last error message
        /// </summary>
        public string LastError
        {
            get
            {
                return lastError;
            }
        }
        /// <summary>
        /// Last exposure duration in seconds
        /// </summary>
        public double LastExposureDuration
        {
            get
            {
                return lastExposureDuration;
            }
        }
        /// <summary>
        /// Last exposure start time
        /// </summary>
        public DateTime LastStartTime
        {
            get
            {
                return lastStartTime;
            }
        }
        /// <summary>
        /// Maximum ADU for the image
        /// </summary>
        public int MaxADU
        {
            get
            {
                return 65536;
            }
        }
        /// <summary>
        /// Maximum X binning
        /// </summary>
        public int MaxBinX
        {
            get
            {
                return maxBinX;
            }
        }
        /// <summary>
        /// Maximum Y binning
        /// </summary>
        public int MaxBinY
        {
            get
            {
                return maxBinY;
            }
        }

        /// <summary>
        /// X pixel dimension in microns
        /// </summary>
        public double PixelSizeX
        {
            get
            {
                return pixelSizeX;
            }
            set
            {
                pixelSizeX = value;
            }
        }
        /// <summary>
        /// Y pixel dimension in microns
        /// </summary>
        public double PixelSizeY
        {
            get
            {
                return pixelSizeY;
            }
            set
            {
                pixelSizeY = value;
            }
        }

        /// <summary>
        /// Set CCD temperature
        /// </summary>
        public double SetCCDTemperature
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Last images subframe region
        /// </summary>
        public Rectangle LastSubframeRegion
        {
            get
            {
                return lastSubframeRegion;
            }
        }
        /// <summary>
        /// Current images subframe region
        /// </summary>
        public Rectangle SubframeRegion
        {
            get
            {
                return subframeRegion;
            }
            set
            {
                subframeRegion = value;
            }
        }
        /// <summary>
        /// Is subframe?
        /// </summary>
        public bool Subframe
        {
            get
            {
                return subframe;
            }
            set
            {
                subframe = value;
            }
        }

        /// <summary>
        /// Image width in pixels
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
        }
        #endregion

        #region CameraInterface Members
        /// <summary>
        /// Abort camera exposure.
        /// </summary>
        public void AbortExposure()
        {
            // Cancels a running long exposure in the SDK, drops readiness and leaves the camera
            // idle. Unlike StopExposure, it also resets these state fields.
            camera.CancelLongExpTime();
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Connect the camera.
        /// </summary>
        public void Connect()
        {
            // Driver ids start at 1 (DeviceList probes from 1), so with no device chosen the first
            // camera is opened.
            if (idDevice < 0) { this.Connect(1); }else{ this.Connect(idDevice); }
        }

        /// <summary>
        /// Connect camera and start device controlling programs.
        /// </summary>
        /// <param name="camid">The camera id (device list index)</param>
        public void Connect(int camid)
        {
            // Reconnecting first closes the previous wrapper, releasing the old device and its
            // video stream before a new INovaWrapper is created.
            if (isConnected) { Disconnect(); }
            strId = "iNova";
            idDevice = camid;
            camera = new INovaWrapper();
            // OpenCamera returns the text DETECTERROR when the device cannot be opened; any other
            // result is taken as success.
            if (camera.OpenCamera(camid) != "DETECTERROR") //We have select the camera
            {
                isConnected = true;
                // Stored settings are clamped to this device's limits, so the values sent below
                // and shown later in SetupDialog stay in range. For example, a stored gain of 400
                // against a MAX_GAIN of 300 becomes 300.
                if (gain > camera.MAX_GAIN) { gain = camera.MAX_GAIN; }
                if (blackLevel > camera.MAX_BLACKLEVEL) { blackLevel = camera.MAX_BLACKLEVEL; }
                camera.SetAnalogGain(gain);
                camera.SetBlackLevel(blackLevel);
                // Initial exposure time only; StartExposure sets the real duration before each
                // grab.
                camera.SetExpTime(10); //Default value of 10 seconds
                // The ST4 guide port is initialised only when present, and canautoguide records
                // the result for CanAutoguide.
                canautoguide = camera.HasST4(); 
                if(canautoguide){ camera.InitST4(); }
                if (camera.HasColorSensor()) { channels = 3; } else { channels = 1; } //Sets the number of channels
                // Connect starts in low frame speed, which SetupDialog presents as 16-bit readout.
                // A speed staged by the dialog but not yet applied is still applied at the next
                // StartExposure, because changes is left as it is.
                readoutMode = ENUM_FRAME_SPEED.FRAME_SPEED_LOW; 
                camera.SetFrameSpeed(ENUM_FRAME_SPEED.FRAME_SPEED_LOW);
                // InitCamera runs after gain, black level and speed are set, so full-resolution
                // mode starts with those settings; StartExposure repeats this order when settings
                // change.
                camera.InitCamera(ENUM_RESOLUTION.RESOLUTION_FULL);


                // Pixel pitch in microns for each recognised sensor. A sensor not listed keeps the
                // previous pitch: 5.2 µm on a fresh instance, or the value from an earlier Connect
                // or from the PixelSizeX/PixelSizeY setters.
                ENUM_SENDOR_ID sn = camera.SensorID();
                switch(sn)
                {
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX618AL:
                        pixelSizeX = 5.6;
                        pixelSizeY = 5.6;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX098BQ:
                        pixelSizeX = 5.6;
                        pixelSizeY = 5.6;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX204AK:
                        pixelSizeX = 4.65;
                        pixelSizeY = 4.65;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX445AL:
                        pixelSizeX = 3.75;
                        pixelSizeY = 3.75;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX445AQ:
                        pixelSizeX = 3.75;
                        pixelSizeY = 3.75;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX098BLE:
                        pixelSizeX = 5.6;
                        pixelSizeY = 5.6;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX204AL:
                        pixelSizeX = 4.65;
                        pixelSizeY = 4.65;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX205AK:
                        pixelSizeX = 4.65;
                        pixelSizeY = 4.65;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX205AL:
                        pixelSizeX = 4.65;
                        pixelSizeY = 4.65;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX674ALA:
                        pixelSizeX = 5.6;
                        pixelSizeY = 5.6;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_ICX265ALA:
                        pixelSizeX = 5.6;
                        pixelSizeY = 5.6;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_MT9M001:
                        pixelSizeX = 5.2;
                        pixelSizeY = 5.2;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_MT9M034:
                        pixelSizeX = 3.75;
                        pixelSizeY = 3.75;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_MT9M034M:
                        pixelSizeX = 3.75;
                        pixelSizeY = 3.75;
                        break;
                    case ENUM_SENDOR_ID.SENSOR_ID_IMX185:
                        pixelSizeX = 3.75;
                        pixelSizeY = 3.75;
                        break;
                }
                // Dimensions are read after InitCamera so they reflect the full-resolution mode
                // just selected.
                width  = camera.GetImageWidth(); //Gets the image dimensions
                height = camera.GetImageHeight();
                // The image is allocated here with the sensor's channel count; GetFrame reuses it
                // and allocates only while it is still null.
                img = new FloatImage(width, height, (camera.HasColorSensor()) ? 3 : 1); //Initialises the image
                // Video capture is opened here, before any GrabFrame in StartExposure; the thread
                // then pauses 100 ms before reading the name and going idle.
                camera.OpenVideo(); //Open the camera capture
                System.Threading.Thread.Sleep(100);
                strId = camera.GetName();
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // On failure the device choice is cleared, the state becomes CameraError and
                // LastError holds the message.
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Returns a list with available cameras
        /// </summary>
        /// <returns>ArrayList with properties</returns>
        public System.Collections.ArrayList DeviceList()
        {
            // Enumeration uses a local INovaWrapper, not the camera field.
            ArrayList alst = new ArrayList();
            // Any exception from loading or probing is swallowed, so the caller gets the entries
            // added before the failure, or an empty list.
            try
            {
                INovaWrapper camera = new INovaWrapper();
                if (camera.Loaded)
                {
                    int max = camera.MaxCamera();
                    // Probes ids 1 to MaxCamera; for example, MaxCamera 2 tries ids 1 and 2, and
                    // only ids that open are listed.
                    for (int i = 0; i < max; i++) 
                    {
                        if (camera.OpenCamera(i + 1) != "DETECTERROR") //Device driver id starts at 1
                        {
                            // Each entry is an object array: the driver label, the camera name,
                            // the driver id to pass to Connect(int), and the flag true.
                            alst.Add(new Object[4] { "iNova", camera.GetName(), i + 1, true }); 
                            // Each device is closed right after its name is read, so every probe
                            // leaves the device closed.
                            camera.CloseCamera();
                        }
                    }
                    camera.Dispose();
                    camera = null;
                }
            } catch (Exception) { }
            return alst;
        }

        /// <summary>
        /// Disconnect camera.
        /// </summary>
        public void Disconnect()
        {
            // Video is closed before the camera and the wrapper is disposed last, the reverse of
            // the order Connect opened them.
            if (camera != null)
            {
                camera.CloseVideo();
                camera.CloseCamera();
                camera.Dispose();
            }
            // State is reset even when no wrapper exists, so Disconnect can be called on an
            // instance that never connected.
            idDevice = -1;
            isConnected = false;
            camState = eCameraStatus.NotConnected;
        }
        /// <summary>
        /// Setup camera
        /// </summary>
        /// <returns></returns>
        public DialogResult SetupDialog()
        {
            // A new dialog and subscription are created on each call. Its limits come from
            // camera.MAX_GAIN and MAX_BLACKLEVEL, so Connect must have created the wrapper first.
            iNovaConfig dlg = new iNovaConfig();
            dlg.configEvent += new iNovaConfigEvent(iNovaConfigChange);
            dlg.Gain = gain;
            dlg.SetMaxGain(camera.MAX_GAIN);
            dlg.BlackLevel = blackLevel;
            dlg.SetMaxBL(camera.MAX_BLACKLEVEL);
            // Low and normal frame speeds are shown as 16-bit readout; any other speed sets
            // ReadOut16 to false.
            dlg.ReadOut16 = (readoutMode == ENUM_FRAME_SPEED.FRAME_SPEED_LOW || readoutMode == ENUM_FRAME_SPEED.FRAME_SPEED_NORMAL);
            // Show is non-modal: this returns OK at once, and edits arrive later through
            // iNovaConfigChange, not through the return value.
            dlg.Show();
            return DialogResult.OK;
        }
        /// <summary>
        /// iNova config change dialog
        /// </summary>
        /// <param name="sender"></param>
        public void iNovaConfigChange(object sender)
        {
            // Runs when the dialog raises its config event. It only stores the values and sets
            // changes; StartExposure sends them before its next grab.
            gain = ((iNovaConfig)sender).Gain;
            blackLevel = ((iNovaConfig)sender).BlackLevel;
            // ReadOut16 true maps to low speed and false to high speed, so a camera at normal
            // speed moves to low once any change is applied.
            tmpReadoutMode = (((iNovaConfig)sender).ReadOut16) ? ENUM_FRAME_SPEED.FRAME_SPEED_LOW : ENUM_FRAME_SPEED.FRAME_SPEED_HIGH;
            changes = true;
        }

        /// <summary>
        /// Do imaging.
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="light">Light or dark.</param>
        /// <returns></returns>
        public bool StartExposure(double duration, bool light)
        {
            // Returns false without touching any state when not connected.
            if (isConnected == false){ return false; }
            imageReady = false;
            camState = eCameraStatus.CameraWaiting;
            // Duration is in seconds as passed to SetExpTime and is clamped to the range 1 to
            // MAX_EXPOSURE. For example, 0.2 becomes 1, and the clamped value is what
            // LastExposureDuration reports.
            if (duration < 1) { duration = 1; }
            if (duration > camera.MAX_EXPOSURE) { duration = camera.MAX_EXPOSURE; }
            lastExposureDuration = duration;
            bool res;
            // Staged dialog settings are applied once, in the same order as Connect (gain, speed,
            // black level, then InitCamera). Clearing changes makes later exposures skip this
            // block.
            if (changes)
            {
                camera.SetAnalogGain(gain);
                readoutMode = tmpReadoutMode;
                camera.SetFrameSpeed(readoutMode);
                camera.SetBlackLevel(blackLevel);
                res = camera.InitCamera(ENUM_RESOLUTION.RESOLUTION_FULL); 
                changes = false; 
            }
            camera.SetExpTime(duration);
            camState = eCameraStatus.CameraExposing;
            // LastStartTime is taken just before the grab; the state stays CameraExposing until
            // GetFrame sets it back to idle.
            lastStartTime = DateTime.Now;
            DateTime tmpTime = DateTime.Now;
            // GrabFrame and the readout in GetFrame both run on the caller's thread. On success
            // ImageReady is already true when this returns; on failure the state is CameraError
            // and imageReady stays false.
            res = camera.GrabFrame();
            TimeSpan t = DateTime.Now.Subtract(tmpTime);
            if (res) 
            { 
                GetFrame(); 
            }
            else 
            { 
                camState = eCameraStatus.CameraError; 
            }
            return res;
        }

        /// <summary>
        /// Stop exposure
        /// </summary>
        public void StopExposure()
        {
            // Only cancels in the SDK; the state fields are left as they are, unlike
            // AbortExposure.
            camera.CancelLongExpTime();
        }
        /// <summary>
        /// Start guider
        /// </summary>
        public void StartGuider()
        {
            // Starting and stopping the guider both de-assert the ST4 lines and clear
            // CurrentPulse.
            this.ReleaseMove();
        }
        /// <summary>
        /// Stop de guider
        /// </summary>
        public void StopGuider()
        {
            this.ReleaseMove();
        }

        /// <summary>
        /// Movement
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="durationAR"></param>
        /// <param name="durationDC"></param>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            // Single-axis directions use only their own axis's duration: East and West take
            // durationAR, North and South take durationDC. A zero or negative duration adds no
            // pulse.
            if (isConnected == false || direction == ePulseDir.None) { return; }
            List<GuidePulse> lstPulses = new List<GuidePulse>();
            switch (direction)
            {
                case ePulseDir.East:
                    if (durationAR > 0) { lstPulses.Add(new GuidePulse(direction, durationAR)); }
                    break;
                case ePulseDir.West:
                    if (durationAR > 0) { lstPulses.Add(new GuidePulse(direction, durationAR)); }
                    break;
                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0) { lstPulses.Add(new GuidePulse(direction, durationDC)); }
                    break;
                default:
                    // Diagonal case: the overlap of both durations is sent as the diagonal itself,
                    // and the remainder on the longer axis as a single-axis pulse. E.g. NorthEast
                    // with durationAR 300 and durationDC 500 gives sameLength 300 and diffLength
                    // 200; DC is longer, so seDir is North, producing NorthEast 300 ms then North
                    // 200 ms.
                    ePulseDir seDir = ePulseDir.None;
                    int sameLength = Math.Min(durationAR, durationDC);
                    int diffLength = Math.Max(durationAR, durationDC) - sameLength;
                    // Equal durations give diffLength 0, so seDir stays None and no remainder
                    // pulse is added.
                    if (diffLength > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                            {
                                seDir = ePulseDir.East;
                            }
                            else
                            {
                                seDir = ePulseDir.West;
                            }
                        }
                        else
                        {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                            {
                                seDir = ePulseDir.North;
                            }
                            else
                            {
                                seDir = ePulseDir.South;
                            }
                        }

                    }
                    if (sameLength > 0) { lstPulses.Add(new GuidePulse(direction, sameLength)); }
                    if (diffLength > 0) { lstPulses.Add(new GuidePulse(seDir, diffLength)); }
                    break;
            }
            // The list plays on a thread-pool thread, so PulseGuide returns at once; nothing is
            // queued when the list is empty.
            if (lstPulses.Count > 0) { ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), lstPulses); }
        }

        /// <summary>
        /// Guide
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="duration"></param>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            // The given direction, diagonals included, is sent as one pulse of the given length in
            // milliseconds.
            if (isConnected == false || duration <= 0 || direction == ePulseDir.None) { return; }
            List<GuidePulse> lstPulses = new List<GuidePulse>();
            lstPulses.Add(new GuidePulse(direction, duration));
            ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), lstPulses);
        }
        /// <summary>
        /// Guide thread
        /// </summary>
        /// <param name="args"></param>
        private void PulseThread(object args)
        {
            // pulseLock makes queued lists run one after another, so two lists from PulseGuide
            // never drive the ST4 lines at the same time.
            lock (pulseLock)
            {
                // Checked inside the lock because a disconnect can happen while this work item
                // waits for the previous list.
                if (isConnected == false) { return; }
                DateTime tmpTime = DateTime.Now;
                // IsGuiding stays true for the whole list, including the released gaps between
                // pulses.
                isGuiding = true;
                // Lines are released before the first pulse so no earlier direction is still
                // asserted.
                this.ReleaseMove();
                List<GuidePulse> lstPulses = (List<GuidePulse>)args;
                foreach (GuidePulse p in lstPulses)
                {
                    // CurrentPulse reports the direction while its pulse plays; ReleaseMove sets
                    // it back to None.
                    currentPulse = p.direction;
                    // Move asserts the direction, sleeps for the duration and releases the lines.
                    // The Sleep that follows waits the same span again with the lines released, so
                    // pulses of 300 and 200 ms take about 1 s in all.
                    Move(p.direction, p.duration);
                    Thread.Sleep(p.duration);
                    this.ReleaseMove();
                }
                TimeSpan time = DateTime.Now.Subtract(tmpTime);
                // The elapsed time for the whole list is written to the console before IsGuiding
                // is cleared.
                Console.WriteLine("End guiding: " + time.TotalMilliseconds.ToString());
                isGuiding = false;
            }
        }
        /// <summary>
        /// Move
        /// </summary>
        /// <param name="direction"></param>
        public void Move(ePulseDir direction)
        {
            // Uses a default of 1000 ms and blocks the caller for that long.
            Move(direction, 1000);
        }
        /// <summary>
        /// Move
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="duration"></param>
        public void Move(ePulseDir direction, int duration)
        {
            // Sends the ST4 direction, waits duration milliseconds on the calling thread, then
            // sends DIRECTION_NONE; does nothing when not connected.
            if (isConnected == false) { return; }
            switch(direction)
            {
                case ePulseDir.East:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_EAST);
                    break;
                case ePulseDir.West:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_WEST);
                    break;
                case ePulseDir.South:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_SOUTH);
                    break;
                case ePulseDir.North:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_NORTH);
                    break;
                case ePulseDir.NorthEast:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_NORTHEAST);
                    break;
                case ePulseDir.NorthWest:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_NORTHWEST);
                    break;
                case ePulseDir.SouthEast:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_SOUTHEAST);
                    break;
                case ePulseDir.SouthWest:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_SOUTHWEST);
                    break;
                // Stop releases the lines at once and skips the wait below.
                case ePulseDir.Stop:
                    camera.SendST4(ENUM_DIRECTION.DIRECTION_NONE);
                    break;
            }
            // Every direction other than Stop waits and then releases. A direction with no case
            // above sends nothing but still waits.
            if (direction != ePulseDir.Stop)
            {
                System.Threading.Thread.Sleep(duration);
                camera.SendST4(ENUM_DIRECTION.DIRECTION_NONE);
            }
        }
        /// <summary>
        /// Stop movements
        /// </summary>
        public void ReleaseMove()
        {
            // Used before, between and after pulses in PulseThread and by the guider start/stop.
            // It needs the camera wrapper, and it resets CurrentPulse for readers on other
            // threads.
            camera.SendST4(ENUM_DIRECTION.DIRECTION_NONE);
            currentPulse = ePulseDir.None;
        }
        /// <summary>
        /// Set guide rates
        /// </summary>
        /// <param name="rate"></param>
        public void SetGuideRates(eMoveRate rate)
        {
            //Empty, we have not nothing here.
        }

        #endregion


        #region Private members
        /// <summary>
        /// Get a frame buffer from camera and flip horizontally and vertically
        /// </summary>
        private void GetFrame()
        {
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            // Dimensions and frame speed are refreshed for every frame, so Width, Height and the
            // demosaic loops follow the mode the camera is in.
            width = camera.GetImageWidth();   //Gets the image dimensions
            height = camera.GetImageHeight();
            readoutMode = camera.GetFrameSpeed();
            int chan = (camera.HasColorSensor()) ? 3 : 1;
            // 12-bit data arrives as one ushort per sample; any other data width is read as one
            // byte per sample.
            if (camera.GetDataWide() == ENUM_DATA_WIDTH.DATA_WIDTH_12)
            {
                ushort[] pBuffer = (ushort[])camera.RawData; //int16 because we are grabbing 16 bit image
                // Swaps the two bytes of every sample in place; e.g. 0x0102 becomes 0x0201.
                for (int i = 0; i < pBuffer.Length; i++)
                {
                    byte[] asArray = BitConverter.GetBytes(pBuffer[i]);
                    Array.Reverse(asArray);
                    pBuffer[i] = BitConverter.ToUInt16(asArray, 0);
                }
                // Demosaicing replaces pBuffer with a buffer three times as long, matching the
                // channel count of 3 passed to FromArray.
                if (camera.HasColorSensor()) { BayerToRGB(ref pBuffer); } //If its a color camera process the image
                if (img == null) { img = new FloatImage(width, height, chan); } //If the image is not intialized yet, initialize.
                img.FromArray(pBuffer, width, height, chan); //Upload bytes array to image
            }
            else
            {
                byte[] pBuffer = (byte[])camera.RawData;
                if (camera.HasColorSensor()) { BayerToRGB(ref pBuffer); } //If its a color camera process the image
                if (img == null) { img = new FloatImage(width, height, chan); } //If the image is not intialized yet, initialize.
                img.FromArray(pBuffer, width, height, chan); //Upload bytes array to image
            }
            // Mirroring on both axes turns the image by 180 degrees before it is marked ready.
            img.MirrorX(); //Flips the image horizontally
            img.MirrorY(); //Flips the image vertically
            camState = eCameraStatus.CameraIdle;
            // Readiness is set last, once the image holds the new frame.
            imageReady = true;
        }
        /// <summary>
        /// Raw bayer to RGB
        /// </summary>
        /// <param name="pBuffer"></param>
        private void BayerToRGB(ref byte[] pBuffer) 
        {
	        // Averages neighbours of a single-channel mosaic into three interleaved values per
	        // pixel. u is the offset of the current row, n of the row above and m of the row
	        // below; e.g. width 1280 and j 1 give u 1280, n 0, m 2560.
	        int u=0;
            int n = 0;
            int m = 0;
            int outPos = 1;
            // The output holds three values per pixel; rows 0 and height-1 are not visited by the
            // loop and stay zero.
            byte[] rgbBuffer = new byte[width * height * 3];

	        // Only interior rows are processed, so the rows above and below exist. At i 0 the left
	        // neighbour i - 1 + u is the last pixel of the previous row; at i width-1 the right
	        // neighbour is the first pixel of the next row.
	        for(int j = 1; j < height - 1; j++) // each raw
	        {
                u += width;
                n = u - width;
                m = u + width;
		        for(int i = 0; i < width; i++) // raw
		        {
                    // Taken when j is even; the column parity then decides which neighbours feed
                    // each of the three output slots.
                    if ((j & 1) == 0)        //odd line
                    {
                        if ((i & 1) == 0)
                        {
                            // Even column: the first slot gets the mean of the four horizontal and
                            // vertical neighbours, the second the raw sample, the third the mean
                            // of the four diagonals. The sum is an int, so 200+210+220+230 = 860
                            // shifts to 215 without overflowing a byte.
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u] + pBuffer[i + n] + pBuffer[i + m]) >> 2);
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + n] + pBuffer[i + 1 + n] + pBuffer[i - 1 + m] + pBuffer[i + 1 + m]) >> 2);
                        }
                        else
                        {
                            // Odd column: the raw sample goes first, the mean of left and right
                            // second, the mean of above and below third; >> 1 halves each sum.
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u]) >> 1);
                            rgbBuffer[outPos++] = (byte)((pBuffer[i + n] + pBuffer[i + m]) >> 1);
                        }
                    }
                    else
                    {
                        if ((i & 1) == 0)
                        {
                            // Odd j, even column: the raw sample goes first, the mean of above and
                            // below second, the mean of left and right third.
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (byte)((pBuffer[i + n] + pBuffer[i + m]) >> 1);
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u]) >> 1);
                        }
                        else
                        {
                            // Odd j, odd column: the cross-neighbour mean goes first, the diagonal
                            // mean second, the raw sample last.
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u] + pBuffer[i + n] + pBuffer[i + m]) >> 2);
                            rgbBuffer[outPos++] = (byte)((pBuffer[i - 1 + n] + pBuffer[i + 1 + n] + pBuffer[i - 1 + m] + pBuffer[i + 1 + m]) >> 2);
                            rgbBuffer[outPos++] = pBuffer[i + u];
                        }
                    }
                }
	        }
            // Assigning the ref parameter hands the caller the new three-channel buffer.
            pBuffer = rgbBuffer;
        }
        /// <summary>
        /// Raw bayer to RGB
        /// </summary>
        /// <param name="pBuffer"></param>
        private void BayerToRGB(ref ushort[] pBuffer)
        {
            // Same layout and neighbour rules as the byte overload, for 12-bit samples held in
            // ushort.
            int u = 0;
            int n = 0;
            int m = 0;
            int outPos = 1;
            ushort[] rgbBuffer = new ushort[width * height * 3];

            for (int j = 1; j < height - 1; j++) // each raw
            {
                u += width;
                n = u - width;
                m = u + width;
                for (int i = 0; i < width; i++) // raw
                {
                    if ((j & 1) == 0)        //odd line
                    {
                        if ((i & 1) == 0)
                        {
                            // Sums are computed as int, so four samples of up to 65535 (262140 in
                            // total) fit before the shift, and the mean is cast back to ushort.
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u] + pBuffer[i + n] + pBuffer[i + m]) >> 2);
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + n] + pBuffer[i + 1 + n] + pBuffer[i - 1 + m] + pBuffer[i + 1 + m]) >> 2);
                        }
                        else
                        {
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u]) >> 1);
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i + n] + pBuffer[i + m]) >> 1);
                        }
                    }
                    else
                    {
                        if ((i & 1) == 0)
                        {
                            rgbBuffer[outPos++] = pBuffer[i + u];
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i + n] + pBuffer[i + m]) >> 1);
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u]) >> 1);
                        }
                        else
                        {
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + u] + pBuffer[i + 1 + u] + pBuffer[i + n] + pBuffer[i + m]) >> 2);
                            rgbBuffer[outPos++] = (ushort)((pBuffer[i - 1 + n] + pBuffer[i + 1 + n] + pBuffer[i - 1 + m] + pBuffer[i + 1 + m]) >> 2);
                            rgbBuffer[outPos++] = pBuffer[i + u];
                        }
                    }
                }
            }
            // Assigning the ref parameter hands the caller the new three-channel buffer.
            pBuffer = rgbBuffer;
        }
        #endregion
    }
}
