/*
 * Drives SBIG USB cameras by sending numbered commands to the universal driver, with pointers to
 * stack structs or raw byte buffers whose fields are read at fixed offsets. The constructor opens
 * the driver; Connect opens one USB device, links to it and reads the chosen CCD's first readout
 * mode, scaled by binning. StartExposure blocks: it starts an exposure, polls until integration is
 * done, and reads the window line by line into a reused FloatImage. Guide pulses drive the relays
 * from a pool thread that holds the guiding state for the longer axis time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using MelriTo.Camera.Drivers;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    /// Driver for SBIG USB cameras through the universal driver (SBIGUDrv.dll), whose single entry
    /// point takes a command number and pointers to its parameter and result structs. The
    /// driver library is opened by the constructor and closed by Dispose.
    /// </summary>
    public unsafe class SBIGCam : CameraInterface, IDisposable
    {
        /// <summary>
        /// Selects the sensor. Its value is sent as the ccd field of each command and chooses the
        /// status bits that StartExposure polls.
        /// </summary>
        public enum CCD { ImagingCCD, TrackingCCD }

        private const string dllName = "SBIGUDrv.dll";
        [DllImport(dllName)]
        private static extern short SBIGUnivDrvCommand(short command, void* parameters, void* results);

        /// <summary>
        /// Command numbers for SBIGUnivDrvCommand. Each call whose result is checked treats 0 as
        /// success.
        /// </summary>
        private const short CC_START_EXPOSURE = 1, CC_END_EXPOSURE = 2, CC_READOUT_LINE = 3, CC_ACTIVATE_RELAY = 7,
            CC_ESTABLISH_LINK = 9, CC_GET_CCD_INFO = 11, CC_QUERY_COMMAND_STATUS = 12, CC_OPEN_DRIVER = 17,
            CC_CLOSE_DRIVER = 18, CC_END_READOUT = 25, CC_OPEN_DEVICE = 27, CC_CLOSE_DEVICE = 28,
            CC_START_READOUT = 35, CC_QUERY_USB = 40, CC_START_EXPOSURE2 = 50;
        /// <summary>
        /// Connect adds camid to DEV_USB1, so camera index 2 is opened as DEV_USB1 + 2.
        /// </summary>
        private const ushort DEV_USB1 = 0x7F02, SC_OPEN_SHUTTER = 1, SC_CLOSE_SHUTTER = 2;

        /// <summary>
        /// The driver reads these structs through raw pointers, so field order and sequential
        /// layout define what it receives; reordering the fields changes the command.
        /// </summary>
        private struct StartExposureParams2 { public ushort ccd; public uint exposureTime; public ushort abgState, openShutter, readoutMode, top, left, height, width; }
        private struct ReadoutParams { public ushort ccd, readoutMode, top, left, height, width; }
        private struct OpenDeviceParams { public ushort deviceType, lptBaseAddress; public uint ipAddress; }
        /// <summary>
        /// On-time of each relay output in hundredths of a second, filled by Relay.
        /// </summary>
        private struct ActivateRelayParams { public ushort tXPlus, tXMinus, tYPlus, tYMinus; }

        private CCD imager = CCD.ImagingCCD;
        /// <summary>
        /// Kept in 1..3. It also selects the readout mode, which is binning minus one.
        /// </summary>
        private int binning = 1;
        private FloatImage img;
        private int idDevice = -1;
        private eCameraStatus camState = eCameraStatus.NotConnected;
        private ePulseDir currentPulse = ePulseDir.None;
        private string strId = "SBIG";
        private int width = 640, height = 480;
        private bool imageReady, isConnected, isGuiding;
        private string lastError = "";
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private double pixelSizeX = 9, pixelSizeY = 9;
        private Rectangle lastSubframeRegion, subframeRegion;
        private bool subframe;

        /// <summary>
        /// loadOptions takes the CCD and binning from SBIGOptions (SBIG.cfg).
        /// </summary>
        public SBIGCam(bool loadOptions)
        {
            if (loadOptions)
            {
                SBIGOptions opt = new SBIGOptions();
                imager = opt.imager;
                // Clamped to the 1..3 the class supports: 0 becomes 1 and 5 becomes 3.
                binning = Math.Max(1, Math.Min(3, opt.binning));
            }
            // The driver stays open for the object's whole life; Connect and every later command
            // are sent while it is open, and Dispose closes it.
            SBIGUnivDrvCommand(CC_OPEN_DRIVER, null, null);
            subframeRegion = lastSubframeRegion = new Rectangle(0, 0, width, height);
        }

        #region Properties
        public int ActiveDevice { get { return idDevice; } set { idDevice = value; } }
        public int BinX { get { return binning; } set { binning = value; } }
        public int BinY { get { return binning; } set { binning = value; } }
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
        public bool HasShutter { get { return true; } }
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
        public int MaxBinX { get { return 3; } }
        public int MaxBinY { get { return 3; } }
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
                if (!subframe)
                    subframeRegion = new Rectangle(0, 0, width, height);
            }
        }
        public int Width { get { return width; } }
        #endregion

        #region Methods
        public void AbortExposure()
        {
            ushort ccd = (ushort)imager;
            if (isConnected)
                SBIGUnivDrvCommand(CC_END_EXPOSURE, &ccd, null);
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        public void Connect()
        {
            Connect(idDevice >= 0 ? idDevice : 0);
        }

        /// <summary>
        /// camid is the camera's index among the USB cameras DeviceList finds.
        /// </summary>
        public void Connect(int camid)
        {
            if (isConnected)
                Disconnect();
            // The device type is DEV_USB1 plus the camera index that DeviceList reported.
            OpenDeviceParams od = new OpenDeviceParams { deviceType = (ushort)(DEV_USB1 + camid) };
            ushort link = 0, linkType = 0, request = (ushort)imager;
            // GetCCDInfoResults0: version, type, name[64], modes, then 16-byte readout modes from 72.
            byte* info = stackalloc byte[400];
            // Opening, linking and reading the CCD info must all succeed, in that order; a
            // negative camid skips them all.
            if (camid >= 0 && SBIGUnivDrvCommand(CC_OPEN_DEVICE, &od, null) == 0
                && SBIGUnivDrvCommand(CC_ESTABLISH_LINK, &link, &linkType) == 0
                && SBIGUnivDrvCommand(CC_GET_CCD_INFO, &request, info) == 0)
            {
                // The name is the ANSI string at offset 4, after the version and type words.
                strId = Marshal.PtrToStringAnsi((IntPtr)(info + 4));
                // Width at 74 and height at 76 come from the first readout mode and are divided by
                // binning with integer division, so 765 at binning 2 gives 382.
                width = *(ushort*)(info + 74) / binning;
                height = *(ushort*)(info + 76) / binning;
                // The BCD pixel sizes at 80 and 84 are decoded by Bcd and multiplied by binning so
                // they describe a binned pixel: 9.00 at binning 2 gives 18.
                pixelSizeX = Bcd(*(uint*)(info + 80)) * binning;
                pixelSizeY = Bcd(*(uint*)(info + 84)) * binning;
                idDevice = camid;
                isConnected = true;
                // Goes through the setter so that, with subframe off, the window matches the new
                // binned size.
                Subframe = subframe;
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // The device is closed on failure, so one opened before the link or info step
                // failed is not left open.
                SBIGUnivDrvCommand(CC_CLOSE_DEVICE, null, null);
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Pixel sizes come as BCD hundredths of a micron, e.g. 0x0900 is 9.00.
        /// </summary>
        private static double Bcd(uint v)
        {
            // Each hex digit, from the lowest, adds its value times a scale that starts at 0.01
            // and grows tenfold: 0x0740 gives 0 + 4*0.1 + 7*1 = 7.4.
            double r = 0, f = 0.01;
            for (; v != 0; v >>= 4, f *= 10)
                r += (v & 15) * f;
            return r;
        }

        /// <summary>
        /// One entry { "SBIG", camera name, index, true } per USB camera the driver finds.
        /// </summary>
        public ArrayList DeviceList()
        {
            ArrayList list = new ArrayList();
            // QueryUSBResults: count, then 4 entries of 78 bytes (found, type, name[64], serial[10]).
            byte* res = stackalloc byte[2 + 4 * 78];
            // Only entries whose first word is non-zero are listed; the name sits 4 bytes into
            // each entry. i is the camid that Connect takes, so an empty slot leaves a gap in the
            // indexes but not in the list.
            if (SBIGUnivDrvCommand(CC_QUERY_USB, null, res) == 0)
                for (int i = 0; i < 4; i++)
                    if (*(ushort*)(res + 2 + i * 78) != 0)
                        list.Add(new object[] { "SBIG", Marshal.PtrToStringAnsi((IntPtr)(res + 6 + i * 78)), i, true });
            return list;
        }

        public void Disconnect()
        {
            // Only the device is closed; the driver stays open until Dispose.
            if (isConnected)
                SBIGUnivDrvCommand(CC_CLOSE_DEVICE, null, null);
            idDevice = -1;
            isConnected = false;
            camState = eCameraStatus.NotConnected;
        }

        public void Dispose()
        {
            Disconnect();
            // Disconnects first so that the device is closed before the driver.
            SBIGUnivDrvCommand(CC_CLOSE_DRIVER, null, null);
        }

        /// <summary>
        /// This camera has no setup dialog.
        /// </summary>
        public DialogResult SetupDialog()
        {
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Blocks through the exposure and the line by line readout. Duration is in milliseconds;
        /// the driver counts hundredths of a second.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            if (!isConnected)
                return false;
            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;
            Rectangle r = subframe ? subframeRegion : new Rectangle(0, 0, width, height);
            // mode is binning minus one, so binning 2 sends readout mode 1. The window r is in
            // binned pixels, like Width and Height.
            ushort ccd = (ushort)imager, mode = (ushort)(binning - 1), status = 0, cmd = (ushort)CC_START_EXPOSURE;
            // Milliseconds over 10 give hundredths, with a minimum of 1: 2500 ms sends 250 and 5
            // ms sends 1. With light false the shutter stays closed.
            StartExposureParams2 sp = new StartExposureParams2 {
                ccd = ccd, exposureTime = (uint)Math.Max(1, Duration / 10), openShutter = light ? SC_OPEN_SHUTTER : SC_CLOSE_SHUTTER,
                readoutMode = mode, top = (ushort)r.Y, left = (ushort)r.X, height = (ushort)r.Height, width = (ushort)r.Width };
            lastStartTime = DateTime.Now;
            // Only the start command is checked; the later commands are sent without testing their
            // result.
            if (SBIGUnivDrvCommand(CC_START_EXPOSURE2, &sp, null) != 0)
            {
                camState = eCameraStatus.CameraError;
                lastError = "Exposure failed";
                return false;
            }
            camState = eCameraStatus.CameraExposing;
            // Two status bits per CCD; 3 is integration complete.
            do
            {
                // Polls every 10 ms on the CC_START_EXPOSURE command. Because the shift is 2*ccd,
                // the imaging CCD reads bits 0-1 and the tracking CCD reads bits 2-3.
                Thread.Sleep(10);
                SBIGUnivDrvCommand(CC_QUERY_COMMAND_STATUS, &cmd, &status);
            } while (((status >> (2 * ccd)) & 3) != 3);
            // The exposure is ended before readout, and readout uses the same CCD, mode and window
            // as the exposure.
            SBIGUnivDrvCommand(CC_END_EXPOSURE, &ccd, null);

            camState = eCameraStatus.CameraDownload;
            ReadoutParams rp = new ReadoutParams { ccd = ccd, readoutMode = mode, top = sp.top, left = sp.left, height = sp.height, width = sp.width };
            SBIGUnivDrvCommand(CC_START_READOUT, &rp, null);
            ushort[] pixels = new ushort[r.Width * r.Height];
            // ReadoutLineParams: ccd, readoutMode, pixelStart, pixelLength.
            ushort* line = stackalloc ushort[4];
            // Each line starts at the window's left edge and is width pixels long. Row y is
            // written at offset y*width of pixels, which stays pinned by fixed while the driver
            // writes into it.
            line[0] = ccd; line[1] = mode; line[2] = sp.left; line[3] = sp.width;
            fixed (ushort* p = pixels)
                for (int y = 0; y < r.Height; y++)
                    SBIGUnivDrvCommand(CC_READOUT_LINE, line, p + y * r.Width);
            // Ends the readout so the CCD is released after the last line.
            SBIGUnivDrvCommand(CC_END_READOUT, &ccd, null);
            if (img == null)
                img = new FloatImage();
            img.FromArray(pixels, r.Width, r.Height, 1);
            lastSubframeRegion = r;
            camState = eCameraStatus.CameraIdle;
            imageReady = true;
            return true;
        }

        public void StopExposure() { }
        public void StartGuider() { }
        public void StopGuider() { ReleaseMove(); }

        /// <summary>
        /// The relays time themselves, so both axes of a diagonal run at once for their own time.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || (durationAR <= 0 && durationDC <= 0))
                return;
            // Runs on a pool thread so the caller returns at once. Both times go to the relays in
            // one command, and the thread sleeps for the longer one: East|South with 200 and 500
            // ms sets X+ to 20 and Y- to 50 and holds the guiding state for 500 ms.
            ThreadPool.QueueUserWorkItem(delegate {
                isGuiding = true;
                currentPulse = direction;
                Relay(direction, durationAR, durationDC);
                Thread.Sleep(Math.Max(durationAR, durationDC));
                isGuiding = false;
                currentPulse = ePulseDir.None;
            });
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            PulseGuide(direction, duration, duration);
        }

        public void Move(ePulseDir direction)
        {
            // Stop releases the relays. Any other direction pulses each set axis for 1000 ms,
            // which Relay sends as 100 hundredths.
            if (direction == ePulseDir.Stop)
                ReleaseMove();
            else
                Relay(direction, 1000, 1000);
        }

        /// <summary>
        /// East is X+, West X-, North Y+, South Y-; times in hundredths of a second.
        /// </summary>
        private void Relay(ePulseDir direction, int ms, int msDec)
        {
            if (!isConnected)
                return;
            // Milliseconds become hundredths by integer division, so 205 ms gives 20; negative
            // times become 0.
            ushort ra = (ushort)Math.Max(0, ms / 10), dec = (ushort)Math.Max(0, msDec / 10);
            ActivateRelayParams ap = new ActivateRelayParams {
                tXPlus = (direction & ePulseDir.East) != 0 ? ra : (ushort)0,
                tXMinus = (direction & ePulseDir.West) != 0 ? ra : (ushort)0,
                tYPlus = (direction & ePulseDir.North) != 0 ? dec : (ushort)0,
                tYMinus = (direction & ePulseDir.South) != 0 ? dec : (ushort)0 };
            SBIGUnivDrvCommand(CC_ACTIVATE_RELAY, &ap, null);
        }

        /// <summary>
        /// Activating the relays with all times 0 stops them.
        /// </summary>
        public void ReleaseMove()
        {
            // Relay with direction None sends all four outputs a time of 0.
            Relay(ePulseDir.None, 0, 0);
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
