/*
 * Drives a QHY camera through native qhyccd.dll calls. Connect scans the library's cameras, opens
 * one by index, fixes 16-bit 1x1 readout, reads sensor and pixel size, and records which of the
 * listed settings the camera offers. StartExposure sets the exposure time and readout window,
 * takes one frame while blocking the caller, and turns the 16-bit buffer into a FloatImage that is
 * reused across frames. Guide pulses are split into an RA part and a Dec part and sent from a
 * thread-pool worker, which keeps isGuiding and CurrentPulse set until the longest pulse has run.
 * The settings dialog sends each change back through QHYConfigChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MelriTo.dialogs;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    /// Driver for the cameras of the unified QHY library (qhyccd.dll). The camera's own settings
    /// (gain, offset, ...) are listed as CamControls and changed from QHYConfig.
    /// </summary>
    public class QHYCam : CameraInterface
    {
        /// <summary>
        /// One setting of the camera as QHYConfig shows it: a check box when Binary, otherwise a
        /// track bar from MinValue to MaxValue. Value is the value read at connect, which the
        /// dialog's reset sends back.
        /// </summary>
        public class CamControl
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool Binary { get; set; }
            public bool Fractionary { get; set; }
            public double MinValue { get; set; }
            public double MaxValue { get; set; }
            /// <summary>
            /// Filled from GetQHYCCDParam at Connect. Changes sent through QHYConfigChange go to
            /// the camera, but this class does not write them back here.
            /// </summary>
            public double Value { get; set; }
        }

        private const string dllName = "qhyccd.dll";
        /// <summary>
        /// Status the checked library calls return on success; any other value is taken as failure.
        /// </summary>
        private const uint QHYCCD_SUCCESS = 0;
        /// <summary>
        /// Library id of the exposure setting. StartExposure writes it as Duration in milliseconds
        /// times 1000, i.e. microseconds.
        /// </summary>
        private const int CONTROL_EXPOSURE = 8;

        // Settings offered in the dialog: library id, name, binary, fractionary.
        private static readonly object[][] controlIds = {
            new object[] { 6, "Gain", false, false },
            new object[] { 7, "Offset", false, false },
            new object[] { 5, "Gamma", false, true },
            new object[] { 9, "Speed", false, false },
            new object[] { 12, "USB traffic", false, false },
            new object[] { 13, "Row noise", true, false },
        };

        /// <summary>
        /// Connect and DeviceList both call InitQHYCCDResource before ScanQHYCCD and GetQHYCCDId.
        /// </summary>
        [DllImport(dllName)] private static extern uint InitQHYCCDResource();
        [DllImport(dllName)] private static extern uint ScanQHYCCD();
        /// <summary>
        /// Writes the camera id into the caller's StringBuilder, which is given capacity 64;
        /// OpenQHYCCD takes that same id back.
        /// </summary>
        [DllImport(dllName)] private static extern uint GetQHYCCDId(uint index, StringBuilder id);
        [DllImport(dllName)] private static extern IntPtr OpenQHYCCD(StringBuilder id);
        [DllImport(dllName)] private static extern uint InitQHYCCD(IntPtr h);
        [DllImport(dllName)] private static extern uint CloseQHYCCD(IntPtr h);
        [DllImport(dllName)] private static extern uint IsQHYCCDControlAvailable(IntPtr h, int control);
        [DllImport(dllName)] private static extern uint GetQHYCCDParamMinMaxStep(IntPtr h, int control, ref double min, ref double max, ref double step);
        [DllImport(dllName)] private static extern double GetQHYCCDParam(IntPtr h, int control);
        [DllImport(dllName)] private static extern uint SetQHYCCDParam(IntPtr h, int control, double value);
        /// <summary>
        /// Fills chip size, image size in pixels, pixel size and bit depth through ref parameters;
        /// Connect keeps only the image size and pixel size.
        /// </summary>
        [DllImport(dllName)] private static extern uint GetQHYCCDChipInfo(IntPtr h, ref double chipw, ref double chiph, ref uint imagew, ref uint imageh, ref double pixelw, ref double pixelh, ref uint bpp);
        [DllImport(dllName)] private static extern uint SetQHYCCDBitsMode(IntPtr h, uint bits);
        [DllImport(dllName)] private static extern uint SetQHYCCDBinMode(IntPtr h, uint binx, uint biny);
        [DllImport(dllName)] private static extern uint SetQHYCCDResolution(IntPtr h, uint x, uint y, uint w, uint hh);
        /// <summary>
        /// Byte size of a frame; Connect allocates buffer once with it, and GetQHYCCDSingleFrame
        /// writes into that buffer.
        /// </summary>
        [DllImport(dllName)] private static extern uint GetQHYCCDMemLength(IntPtr h);
        [DllImport(dllName)] private static extern uint ExpQHYCCDSingleFrame(IntPtr h);
        [DllImport(dllName)] private static extern uint GetQHYCCDSingleFrame(IntPtr h, ref uint w, ref uint hh, ref uint bpp, ref uint channels, byte[] data);
        [DllImport(dllName)] private static extern uint CancelQHYCCDExposingAndReadout(IntPtr h);
        // Direction codes: 0 East, 1 North, 2 South, 3 West; the camera times the pulse itself.
        [DllImport(dllName)] private static extern uint ControlQHYCCDGuide(IntPtr h, uint direction, ushort duration);

        /// <summary>
        /// Zero while not connected; Disconnect calls CloseQHYCCD only when it is non-zero.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;
        /// <summary>
        /// Settings found on the connected camera, rebuilt on each Connect and handed as the same
        /// list to the dialog.
        /// </summary>
        private List<CamControl> controls = new List<CamControl>();
        private FloatImage img;
        /// <summary>
        /// Raw frame bytes, sized at Connect and reused by every StartExposure.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// -1 when no camera is open, so the parameterless Connect falls back to camera 0.
        /// </summary>
        private int idDevice = -1;
        private int binX = 1, binY = 1;
        private eCameraStatus camState = eCameraStatus.NotConnected;
        /// <summary>
        /// Direction flags of the pulses in flight: PulseThread ORs in each axis, and ReleaseMove
        /// clears them.
        /// </summary>
        private ePulseDir currentPulse = ePulseDir.None;
        private string strId = "QHY";
        /// <summary>
        /// Defaults that apply until Connect reads the real sensor size.
        /// </summary>
        private int width = 1280, height = 1024;
        private bool imageReady, isConnected, isGuiding;
        private string lastError = "";
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private double pixelSizeX = 5.2, pixelSizeY = 5.2;
        /// <summary>
        /// Window of the last frame actually read; it is set only when StartExposure succeeds.
        /// </summary>
        private Rectangle lastSubframeRegion = new Rectangle(0, 0, 1280, 1024);
        private Rectangle subframeRegion = new Rectangle(0, 0, 1280, 1024);
        private bool subframe;

        #region Properties
        public int ActiveDevice { get { return idDevice; } set { idDevice = value; } }
        public int BinX { get { return binX; } set { binX = value; } }
        public int BinY { get { return binY; } set { binY = value; } }
        public eCameraStatus CameraState { get { return camState; } }
        public bool CanAbortExposure { get { return true; } }
        public bool CanAsymmetricBin { get { return false; } }
        public bool CanAutoguide { get { return true; } }
        public bool CanGetCoolerPower { get { return false; } }
        public bool CanPulseGuide { get { return true; } }
        public bool CanSetCCDTemperature { get { return false; } }
        public bool CanStopExposure { get { return false; } }
        public bool CanSubFrame { get { return true; } }
        public double CCDTemperature { get { return 0; } }
        public int Channels { get { return 1; } }
        public bool CoolerOn { get { return false; } set { } }
        public double CoolerPower { get { return 0; } }
        public ePulseDir CurrentPulse { get { return currentPulse; } }
        public string Description { get { return strId; } set { strId = value; } }
        public double ElectronsPerADU { get { return 0; } }
        public double FullWellCapacity { get { return 0; } }
        public bool HasShutter { get { return false; } }
        public double HeatSinkTemperature { get { return 0; } }
        public int Height { get { return height; } }
        public FloatImage Image { get { return img; } }
        public bool ImageReady { get { return imageReady; } }
        public bool IsConnected { get { return isConnected; } }
        public bool IsGuiding { get { return isGuiding; } }
        public string LastError { get { return lastError; } }
        public double LastExposureDuration { get { return lastExposureDuration; } }
        public DateTime LastStartTime { get { return lastStartTime; } }
        public int MaxADU { get { return 65536; } }
        /// <summary>
        /// Connect always sets 1x1 binning, so BinX and BinY are only stored and never sent to the
        /// camera by this class.
        /// </summary>
        public int MaxBinX { get { return 1; } }
        public int MaxBinY { get { return 1; } }
        public double PixelSizeX { get { return pixelSizeX; } set { pixelSizeX = value; } }
        public double PixelSizeY { get { return pixelSizeY; } set { pixelSizeY = value; } }
        public double SetCCDTemperature { get { return 0; } set { } }
        public Rectangle LastSubframeRegion { get { return lastSubframeRegion; } }
        public Rectangle SubframeRegion { get { return subframeRegion; } set { subframeRegion = value; } }
        public bool Subframe
        {
            get { return subframe; }
            set
            {
                subframe = value;
                // Turning subframe off resets the window to the full sensor. Connect re-applies
                // the current value so that the window follows a newly read sensor size.
                if (!subframe)
                    subframeRegion = new Rectangle(0, 0, width, height);
            }
        }
        public int Width { get { return width; } }
        #endregion

        #region Methods
        public void AbortExposure()
        {
            // The library is asked to cancel only when connected, but the frame is marked not
            // ready and the state idle in either case.
            if (isConnected)
                CancelQHYCCDExposingAndReadout(handle);
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        public void Connect()
        {
            // -1 means no camera has been chosen yet, so the first camera the scan finds is used.
            Connect(idDevice >= 0 ? idDevice : 0);
        }

        /// <summary>
        /// Opens the camera at index camid of the library's scan and reads its sensor size and the
        /// settings it offers.
        /// </summary>
        public void Connect(int camid)
        {
            // Reconnecting first closes the handle that is open.
            if (isConnected)
                Disconnect();
            StringBuilder id = new StringBuilder(64);
            InitQHYCCDResource();
            // The && chain stops at the first failure. The index is checked against the scan count
            // before its id is requested, and the handle is stored inside the condition so the
            // later calls can use it. For example, with two cameras found, camid 2 fails the range
            // check and nothing is opened.
            if (camid >= 0 && camid < ScanQHYCCD() && GetQHYCCDId((uint)camid, id) == QHYCCD_SUCCESS
                && (handle = OpenQHYCCD(id)) != IntPtr.Zero && InitQHYCCD(handle) == QHYCCD_SUCCESS)
            {
                double cw = 0, ch = 0, min = 0, max = 0, step = 0;
                uint w = 0, h = 0, bpp = 0;
                GetQHYCCDChipInfo(handle, ref cw, ref ch, ref w, ref h, ref pixelSizeX, ref pixelSizeY, ref bpp);
                width = (int)w;
                height = (int)h;
                // 16-bit readout matches the 2 bytes per pixel that StartExposure copies out of
                // buffer.
                SetQHYCCDBitsMode(handle, 16);
                SetQHYCCDBinMode(handle, 1, 1);
                controls.Clear();
                // Each controlIds row is read by position as id, name, binary and fractionary, so
                // the casts depend on that order. A setting the camera does not report as
                // available is skipped.
                foreach (object[] c in controlIds)
                {
                    int cid = (int)c[0];
                    if (IsQHYCCDControlAvailable(handle, cid) != QHYCCD_SUCCESS)
                        continue;
                    GetQHYCCDParamMinMaxStep(handle, cid, ref min, ref max, ref step);
                    controls.Add(new CamControl { Id = cid, Name = (string)c[1], Binary = (bool)c[2], Fractionary = (bool)c[3],
                                                  MinValue = min, MaxValue = max, Value = GetQHYCCDParam(handle, cid) });
                }
                buffer = new byte[GetQHYCCDMemLength(handle)];
                strId = id.ToString();
                idDevice = camid;
                // Goes through the setter so that, with subframe off, the window becomes the newly
                // read full sensor size.
                Subframe = subframe;
                isConnected = true;
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // The failure path leaves no handle and a CameraError state, with the reason in
                // LastError.
                handle = IntPtr.Zero;
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// One entry { "QHY", camera id, index, true } per camera the library finds.
        /// </summary>
        public ArrayList DeviceList()
        {
            // Index i is the camid that Connect takes. An id the library fails to return is
            // skipped, so list positions and indexes can differ.
            ArrayList list = new ArrayList();
            StringBuilder id = new StringBuilder(64);
            InitQHYCCDResource();
            uint n = ScanQHYCCD();
            for (uint i = 0; i < n; i++)
                if (GetQHYCCDId(i, id) == QHYCCD_SUCCESS)
                    list.Add(new object[] { "QHY", id.ToString(), (int)i, true });
            return list;
        }

        public void Disconnect()
        {
            if (handle != IntPtr.Zero)
                CloseQHYCCD(handle);
            handle = IntPtr.Zero;
            idDevice = -1;
            isConnected = false;
            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        /// The dialog is modeless; each change it makes is sent to the camera at once.
        /// </summary>
        public DialogResult SetupDialog()
        {
            // A new dialog is made on each call, and its configEvent is wired to QHYConfigChange
            // so each change reaches the camera as it is made. OK is returned at once because Show
            // does not wait.
            QHYConfig config = new QHYConfig();
            config.configEvent += new QHYConfig.QHYConfigEvent(QHYConfigChange);
            config.SetControls(controls);
            config.Show();
            return DialogResult.OK;
        }

        public void QHYConfigChange(object sender, object args)
        {
            // sender is the CamControl that changed and args is its new value, converted to
            // double. Changes are dropped while not connected.
            if (isConnected)
                SetQHYCCDParam(handle, ((CamControl)sender).Id, Convert.ToDouble(args));
        }

        /// <summary>
        /// Blocks until the frame is read. Duration is in milliseconds.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            if (!isConnected)
                return false;
            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;
            // The window is chosen once per frame; with subframe off it is the whole sensor.
            Rectangle r = subframe ? subframeRegion : new Rectangle(0, 0, width, height);
            // Example: 2000 ms becomes 2,000,000 for the library's exposure setting.
            SetQHYCCDParam(handle, CONTROL_EXPOSURE, Duration * 1000);
            SetQHYCCDResolution(handle, (uint)r.X, (uint)r.Y, (uint)r.Width, (uint)r.Height);
            camState = eCameraStatus.CameraExposing;
            lastStartTime = DateTime.Now;
            uint w = 0, h = 0, bpp = 0, ch = 0;
            // ExpQHYCCDSingleFrame starts the exposure and GetQHYCCDSingleFrame returns the frame,
            // so the caller's thread is held for the whole exposure. A failure of either call ends
            // in CameraError.
            if (ExpQHYCCDSingleFrame(handle) != QHYCCD_SUCCESS
                || GetQHYCCDSingleFrame(handle, ref w, ref h, ref bpp, ref ch, buffer) != QHYCCD_SUCCESS)
            {
                camState = eCameraStatus.CameraError;
                imageReady = false;
                lastError = "Exposure failed";
                return false;
            }
            camState = eCameraStatus.CameraDownload;
            // w and h come from the returned frame, not from r. At 2 bytes per pixel, a 640x480
            // frame copies 614,400 bytes out of buffer.
            ushort[] pixels = new ushort[w * h];
            Buffer.BlockCopy(buffer, 0, pixels, 0, pixels.Length * 2);
            // The FloatImage is created once and refilled, so Image returns the same object for
            // every frame.
            if (img == null)
                img = new FloatImage();
            img.FromArray(pixels, (int)w, (int)h, 1);
            lastSubframeRegion = r;
            camState = eCameraStatus.CameraIdle;
            imageReady = true;
            return true;
        }

        /// <summary>
        /// There is no separate stop step because StartExposure blocks until the frame is read;
        /// this matches CanStopExposure returning false.
        /// </summary>
        public void StopExposure() { }
        public void StartGuider() { }
        public void StopGuider() { ReleaseMove(); }

        /// <summary>
        /// The RA part of direction runs for durationAR and the Dec part for durationDC, both at
        /// once, since the camera times each axis.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected)
                return;
            List<GuidePulse> pulses = new List<GuidePulse>();
            // The East/West bits form the RA pulse and the North/South bits the Dec pulse, each
            // kept only if its time is positive. For example, East|North with durationAR 300 and
            // durationDC 0 queues only an East pulse of 300 ms.
            if ((direction & (ePulseDir.East | ePulseDir.West)) != 0 && durationAR > 0)
                pulses.Add(new GuidePulse(direction & (ePulseDir.East | ePulseDir.West), durationAR));
            if ((direction & (ePulseDir.North | ePulseDir.South)) != 0 && durationDC > 0)
                pulses.Add(new GuidePulse(direction & (ePulseDir.North | ePulseDir.South), durationDC));
            // Nothing is queued when both parts are empty. The pulses run on a pool thread so the
            // caller returns at once.
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            PulseGuide(direction, duration, duration);
        }

        private void PulseThread(object args)
        {
            List<GuidePulse> pulses = (List<GuidePulse>)args;
            int longest = 0;
            // isGuiding and currentPulse are fields shared between this pool thread and the
            // callers that read the properties.
            isGuiding = true;
            foreach (GuidePulse p in pulses)
            {
                currentPulse |= p.direction;
                Move(p.direction, p.duration);
                longest = Math.Max(longest, p.duration);
            }
            // Move starts each axis without waiting, so sleeping for the longest pulse keeps the
            // guiding state set until both have run; for example, pulses of 300 and 500 ms sleep
            // 500.
            Thread.Sleep(longest);
            ReleaseMove();
        }

        public void Move(ePulseDir direction)
        {
            // A manual move pulses every direction bit that is set for 1000 ms.
            Move(direction, 1000);
        }

        private void Move(ePulseDir direction, int duration)
        {
            if (!isConnected)
                return;
            // The library takes a 16-bit duration, so longer times are capped: 70000 ms becomes
            // 65535.
            ushort d = (ushort)Math.Min(duration, ushort.MaxValue);
            // Each set bit sends its own pulse, so opposite bits set together send both pulses.
            if ((direction & ePulseDir.East) != 0) ControlQHYCCDGuide(handle, 0, d);
            if ((direction & ePulseDir.West) != 0) ControlQHYCCDGuide(handle, 3, d);
            if ((direction & ePulseDir.North) != 0) ControlQHYCCDGuide(handle, 1, d);
            if ((direction & ePulseDir.South) != 0) ControlQHYCCDGuide(handle, 2, d);
        }

        /// <summary>
        /// The camera ends its pulses by itself; this only clears the pulse state.
        /// </summary>
        public void ReleaseMove()
        {
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        /// <summary>
        /// Guide rates are not set through this driver; the call does nothing.
        /// </summary>
        public void SetGuideRates(eMoveRate rate) { }
        #endregion
    }
}
