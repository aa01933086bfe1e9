/*
 * Drives a cooled camera through the native calls declared below and exposes it through
 * CameraInterface. Connect opens a handle, reads the sensor properties, applies binning, transfer
 * priority and cooling from a fresh ArtemisOptions, and derives the binned frame size and pixel
 * size. StartExposure blocks: it sends the subframe in sensor pixels, starts the exposure, polls
 * until the image is ready and copies the camera's buffer into a FloatImage. AbortExposure can end
 * that wait from another thread because both share camState. Pulse guiding is queued on the thread
 * pool, while Move and ReleaseMove act on the calling thread.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace MelriTo.Camera.Drivers
{
    /// <summary>
    /// Driver for the cooled Artemis/Atik cameras of ArtemisHSC.dll (same calls as ArtemisCCD.dll,
    /// which Atik drives, plus cooling). Cooling, transfer priority and binning start from
    /// ArtemisOptions (Artemis.cfg).
    /// </summary>
    public unsafe class ArtemisHSC : CameraInterface
    {
        private const string dllName = "ArtemisHSC.dll";
        /// <summary>
        /// Returns a handle that every later call takes; Connect treats a null handle as failure.
        /// </summary>
        [DllImport(dllName)] private static extern void* ArtemisConnect(int device);
        [DllImport(dllName)] private static extern bool ArtemisDisconnect(void* h);
        [DllImport(dllName)] private static extern int ArtemisGetDescription(StringBuilder recv, int info, int unit);
        [DllImport(dllName)] private static extern int ArtemisProperties(void* h, ref ARTEMISPROPERTIES p);
        [DllImport(dllName)] private static extern int ArtemisBin(void* h, int x, int y);
        [DllImport(dllName)] private static extern int ArtemisSubframe(void* h, int x, int y, int w, int hh);
        [DllImport(dllName)] private static extern int ArtemisHighPriority(void* h, bool high);
        [DllImport(dllName)] private static extern int ArtemisStartExposure(void* h, float seconds);
        [DllImport(dllName)] private static extern int ArtemisAbortExposure(void* h);
        [DllImport(dllName)] private static extern bool ArtemisImageReady(void* h);
        [DllImport(dllName)] private static extern int ArtemisGetImageData(void* h, ref int x, ref int y, ref int w, ref int hh, ref int binx, ref int biny);
        /// <summary>
        /// Points into memory that the library owns, so StartExposure copies the pixels out at
        /// once.
        /// </summary>
        [DllImport(dllName)] private static extern ushort* ArtemisImageBuffer(void* h);
        // Axis codes 0 North, 1 South, 2 East, 3 West; the camera ends the pulse after ms.
        [DllImport(dllName)] private static extern int ArtemisPulseGuide(void* h, int axis, int ms);
        [DllImport(dllName)] private static extern int ArtemisStopGuiding(void* h);
        // Temperatures and set points in 1/100 degree C.
        [DllImport(dllName)] private static extern int ArtemisSetCooling(void* h, int setpoint);
        [DllImport(dllName)] private static extern int ArtemisCoolerWarmUp(void* h);
        [DllImport(dllName)] private static extern int ArtemisTemperatureSensorInfo(void* h, int sensor, ref int temperature);

        /// <summary>
        /// Filled by ArtemisProperties in Connect; only the pixel counts and pixel sizes are read
        /// afterwards.
        /// </summary>
        private struct ARTEMISPROPERTIES
        {
            public int Protocol, nPixelsX, nPixelsY;
            public float PixelMicronsX, PixelMicronsY;
            public int bInterlacedCCD, bHasFIFO;
            public fixed char Description[40];
            public fixed char Manufacturer[40];
        }

        /// <summary>
        /// Null whenever isConnected is false, so each native call that takes the handle is guarded
        /// by isConnected or by a null check.
        /// </summary>
        private void* hCam;
        private ARTEMISPROPERTIES props;
        private ArtemisOptions options;
        private FloatImage img;
        /// <summary>
        /// -1 means no device; Connect() then falls back to device 0.
        /// </summary>
        private int idDevice = -1;
        private eCameraStatus camState = eCameraStatus.NotConnected;
        private ePulseDir currentPulse = ePulseDir.None;
        private string strId = "Artemis HSC";
        /// <summary>
        /// Defaults until Connect replaces them with the sensor size divided by binning, e.g. a
        /// 1392x1040 sensor at bin 2 gives 696x520.
        /// </summary>
        private int width = 640, height = 480, binning = 1;
        private bool imageReady, isConnected, isGuiding;
        private string lastError = "";
        private double lastExposureDuration;
        private DateTime lastStartTime;
        /// <summary>
        /// In microns; Connect multiplies the sensor's values by binning, so they describe binned
        /// pixels.
        /// </summary>
        private double pixelSizeX = 6.45, pixelSizeY = 6.45;
        /// <summary>
        /// subframeRegion is the requested region; lastSubframeRegion is set only when an image has
        /// been read out.
        /// </summary>
        private Rectangle lastSubframeRegion, subframeRegion;
        private bool subframe;

        public ArtemisHSC()
        {
            subframeRegion = lastSubframeRegion = new Rectangle(0, 0, width, height);
        }

        #region Properties
        public int ActiveDevice { get { return idDevice; } set { idDevice = value; } }
        /// <summary>
        /// BinX and BinY share one field, so setting either changes both. Connect overwrites the
        /// field from ArtemisOptions and sends it to the camera.
        /// </summary>
        public int BinX { get { return binning; } set { binning = value; } }
        public int BinY { get { return binning; } set { binning = value; } }
        public eCameraStatus CameraState { get { return camState; } }
        public bool CanAbortExposure { get { return true; } }
        public bool CanAsymmetricBin { get { return false; } }
        public bool CanAutoguide { get { return true; } }
        public bool CanGetCoolerPower { get { return false; } }
        public bool CanPulseGuide { get { return true; } }
        public bool CanSetCCDTemperature { get { return true; } }
        public bool CanStopExposure { get { return false; } }
        public bool CanSubFrame { get { return true; } }
        public double CCDTemperature
        {
            get
            {
                int t = 0;
                // Reads sensor 1 in hundredths of a degree, e.g. -1550 gives -15.5; when not
                // connected it returns 0.
                if (isConnected)
                    ArtemisTemperatureSensorInfo(hCam, 1, ref t);
                return t / 100.0;
            }
        }
        public int Channels { get { return 1; } }
        /// <summary>On cools to the set point of ArtemisOptions; off warms the sensor up.</summary>
        public bool CoolerOn
        {
            get { return options != null && options.coolerOn; }
            set
            {
                if (!isConnected)
                    return;
                options.coolerOn = value;
                // The set point goes to the camera in hundredths, e.g. -10 becomes -1000.
                if (value)
                    ArtemisSetCooling(hCam, options.coolerTemp * 100);
                else
                    ArtemisCoolerWarmUp(hCam);
            }
        }
        public double CoolerPower { get { return 0; } }
        public ePulseDir CurrentPulse { get { return currentPulse; } }
        public string Description { get { return strId; } set { strId = value; } }
        public double ElectronsPerADU { get { return 0; } }
        public double FullWellCapacity { get { return 0; } }
        public bool HasShutter { get { return false; } }
        public double HeatSinkTemperature { get { return 0; } }
        /// <summary>Height and Width are in binned pixels.</summary>
        public int Height { get { return height; } }
        public FloatImage Image { get { return img; } }
        public bool ImageReady { get { return imageReady; } }
        public bool IsConnected { get { return isConnected; } }
        public bool IsGuiding { get { return isGuiding; } }
        public string LastError { get { return lastError; } }
        public double LastExposureDuration { get { return lastExposureDuration; } }
        public DateTime LastStartTime { get { return lastStartTime; } }
        public int MaxADU { get { return 65536; } }
        public int MaxBinX { get { return 4; } }
        public int MaxBinY { get { return 4; } }
        public double PixelSizeX { get { return pixelSizeX; } set { pixelSizeX = value; } }
        public double PixelSizeY { get { return pixelSizeY; } set { pixelSizeY = value; } }
        public double SetCCDTemperature
        {
            get { return options != null ? options.coolerTemp : 0; }
            set
            {
                if (!isConnected)
                    return;
                // The fraction is dropped, e.g. -10.7 is stored as -10; the camera is told only
                // while the cooler is on.
                options.coolerTemp = (int)value;
                if (options.coolerOn)
                    ArtemisSetCooling(hCam, options.coolerTemp * 100);
            }
        }
        public Rectangle LastSubframeRegion { get { return lastSubframeRegion; } }
        public Rectangle SubframeRegion { get { return subframeRegion; } set { subframeRegion = value; } }
        public bool Subframe
        {
            get { return subframe; }
            set
            {
                subframe = value;
                // Switching subframing off resets the region to the full binned frame.
                if (!subframe)
                    subframeRegion = new Rectangle(0, 0, width, height);
            }
        }
        public int Width { get { return width; } }
        #endregion

        #region Methods
        public void AbortExposure()
        {
            // The state is reset even when not connected. Moving camState away from CameraExposing
            // makes the wait loop in StartExposure end and return false.
            if (isConnected)
                ArtemisAbortExposure(hCam);
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        public void Connect()
        {
            Connect(idDevice >= 0 ? idDevice : 0);
        }

        public void Connect(int camid)
        {
            if (isConnected)
                Disconnect();
            hCam = ArtemisConnect(camid);
            // A null handle and a failed property read are handled the same way, leaving the
            // driver in CameraError.
            if (hCam == null || ArtemisProperties(hCam, ref props) != 0)
            {
                hCam = null;
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
                return;
            }
            StringBuilder desc = new StringBuilder(40);
            // A return of 0 means the description was read; otherwise the previous strId stays.
            if (ArtemisGetDescription(desc, 1, camid) == 0)
                strId = desc.ToString();
            // A new ArtemisOptions on each connect picks up the settings again.
            options = new ArtemisOptions();
            // Clamps binning to 1-4, e.g. 0 becomes 1 and 8 becomes 4.
            binning = Math.Max(1, Math.Min(4, options.binning));
            ArtemisBin(hCam, binning, binning);
            ArtemisHighPriority(hCam, options.highPriority);
            if (options.coolerOn)
                ArtemisSetCooling(hCam, options.coolerTemp * 100);
            // Integer division drops any remainder of the sensor size.
            width = props.nPixelsX / binning;
            height = props.nPixelsY / binning;
            pixelSizeX = props.PixelMicronsX * binning;
            pixelSizeY = props.PixelMicronsY * binning;
            idDevice = camid;
            isConnected = true;
            // Goes through the setter so that a full-frame region follows the new width and
            // height.
            Subframe = subframe;
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// One entry { "ARTHSC", description, index, true } per device of 0 to 9 the library
        /// describes.
        /// </summary>
        public ArrayList DeviceList()
        {
            ArrayList list = new ArrayList();
            StringBuilder desc = new StringBuilder(40);
            // Probes indices 0 to 9. The StringBuilder is reused, and each entry holds its own
            // string from ToString.
            for (int i = 0; i < 10; i++)
                if (ArtemisGetDescription(desc, 1, i) == 0)
                    list.Add(new object[] { "ARTHSC", desc.ToString(), i, true });
            return list;
        }

        public void Disconnect()
        {
            // The fields are reset even when the handle was already null.
            if (hCam != null)
                ArtemisDisconnect(hCam);
            hCam = null;
            idDevice = -1;
            isConnected = false;
            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        /// Settings come from ArtemisOptions; there is no dialog here.
        /// </summary>
        public DialogResult SetupDialog()
        {
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Blocks through the exposure and download. Duration is in milliseconds; the subframe is in
        /// binned pixels and the camera takes sensor pixels.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            if (!isConnected)
                return false;
            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;
            // Without subframing the full binned frame is used.
            Rectangle r = subframe ? subframeRegion : new Rectangle(0, 0, width, height);
            // The region is scaled to sensor pixels, e.g. (10, 20, 100, 50) at bin 2 is sent as
            // (40, 80, 200, 100).
            ArtemisSubframe(hCam, r.X * binning, r.Y * binning, r.Width * binning, r.Height * binning);
            lastStartTime = DateTime.Now;
            // Milliseconds become seconds, e.g. 1500 is sent as 1.5. A nonzero return is taken as
            // failure.
            if (ArtemisStartExposure(hCam, (float)(Duration / 1000)) != 0)
            {
                camState = eCameraStatus.CameraError;
                lastError = "Exposure failed";
                return false;
            }
            camState = eCameraStatus.CameraExposing;
            // Polls every 20 ms until the image is ready or another thread changes camState.
            while (camState == eCameraStatus.CameraExposing && !ArtemisImageReady(hCam))
                Thread.Sleep(20);
            if (camState != eCameraStatus.CameraExposing)
                return false;
            camState = eCameraStatus.CameraDownload;
            int x = 0, y = 0, w = 0, h = 0, bx = 0, by = 0;
            // The library reports the actual image size; only w and h size the pixel array.
            ArtemisGetImageData(hCam, ref x, ref y, ref w, ref h, ref bx, ref by);
            ushort[] pixels = new ushort[w * h];
            fixed (ushort* p = pixels)
                Buffer.MemoryCopy(ArtemisImageBuffer(hCam), p, pixels.Length * 2, pixels.Length * 2);
            // The FloatImage is reused across exposures, and its pixels are replaced by FromArray.
            if (img == null)
                img = new FloatImage();
            img.FromArray(pixels, w, h, 1);
            lastSubframeRegion = r;
            camState = eCameraStatus.CameraIdle;
            imageReady = true;
            return true;
        }

        public void StopExposure() { }
        public void StartGuider() { }
        public void StopGuider() { ReleaseMove(); }

        /// <summary>
        /// The camera times each axis, so both axes of a diagonal run at once for their own time.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            // Nothing happens when neither axis has a positive duration.
            if (!isConnected || (durationAR <= 0 && durationDC <= 0))
                return;
            // Returns at once. The work item keeps isGuiding set for the longer of the two
            // durations, e.g. 300 and 500 ms keep it set for 500 ms.
            ThreadPool.QueueUserWorkItem(delegate {
                isGuiding = true;
                currentPulse = direction;
                Pulse(direction, durationAR, durationDC);
                Thread.Sleep(Math.Max(durationAR, durationDC));
                isGuiding = false;
                currentPulse = ePulseDir.None;
            });
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            PulseGuide(direction, duration, duration);
        }

        /// <summary>
        /// Any direction but Stop sends a one-second pulse on each axis it names; Stop cancels
        /// guiding.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            if (direction == ePulseDir.Stop)
                ReleaseMove();
            else
                Pulse(direction, 1000, 1000);
        }

        private void Pulse(ePulseDir direction, int ms, int msDec)
        {
            if (!isConnected)
                return;
            // direction is tested as flags. North and South use the declination duration, East and
            // West the RA duration, and an axis with zero or less is skipped.
            if ((direction & ePulseDir.North) != 0 && msDec > 0) ArtemisPulseGuide(hCam, 0, msDec);
            if ((direction & ePulseDir.South) != 0 && msDec > 0) ArtemisPulseGuide(hCam, 1, msDec);
            if ((direction & ePulseDir.East) != 0 && ms > 0) ArtemisPulseGuide(hCam, 2, ms);
            if ((direction & ePulseDir.West) != 0 && ms > 0) ArtemisPulseGuide(hCam, 3, ms);
        }

        public void ReleaseMove()
        {
            // The guiding flags are cleared even when not connected.
            if (isConnected)
                ArtemisStopGuiding(hCam);
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        public void SetGuideRates(eMoveRate rate) { }
        #endregion
    }
}
