/*
 * Drives a camera through the native QHY6DLL.DLL functions, both to take images and to send guide
 * pulses. A caller connects first; Connect checks and opens a device and records its id and name.
 * StartExposure then sends the stored gain, offset and mode to the driver, runs one full-frame
 * exposure, and copies the driver's 16-bit buffer into a reused FloatImage scaled to 0..1.
 * Settings come from a non-modal configuration dialog whose change event writes them into fields
 * that the next exposure reads. Guide requests are split into timed pulses that run on thread-pool
 * threads under one lock, and each pulse ends with Guide(0, 0).
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;
using System.Runtime.InteropServices;
using System.Collections;

using MelriTo.dialogs;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace RENLALIO.Camera.Drivers
{
    /// <summary>
    /// Implements CameraInterface over the native driver; one instance holds the device id, image
    /// buffer, status and pulse state for a single camera.
    /// </summary>
    public class QHY6Cam : RENLALIO.Camera.Interfaces.CameraInterface
    {
        [DllImport("kernel32.dll")]
        private static extern UInt32 CopyMemory(
                IntPtr Destination,
                IntPtr Source,
                int Length);

        /// <summary>
        /// Every driver entry point below binds to this library by exact name with stdcall, so the
        /// DLL must be loadable when any of them is first called.
        /// </summary>
        private const string dllName = "QHY6DLL.DLL";

        /// <summary>
        /// Cancels current exposure.
        /// 
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void CancelExposure();

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void CloseCamera(Int32 id);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr Copyright();

        /// <summary>
        /// Takes the frame region, binning and every acquisition setting in one call; StartExposure
        /// passes the whole sensor as the region.
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 Exposure(Int32 Exposure, Int32 XStart, Int32 YStart, Int32 NumX, Int32 NumY, Int32 BinX, Int32 BinY, Int32 DownloadSpeed, Int32 AnalogGain, Int32 AnalogOffset, Int32 AntiAmp, Int32 CaptureMode, Int32 TEC);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void GetBuffer(IntPtr x, UInt32 s);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr GetName();

        /// <summary>
        /// Move drives this with a signed RA value and a signed DEC value, where the sign picks the
        /// direction; ReleaseMove sends zero for both.
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern UInt32 Guide(Int32 RA, Int32 DEC);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern UInt32 IsExposing();

        /// <summary>
        /// Connect treats a return of 0 as success.
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern UInt32 OpenCamera(Int32 i);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void PixSize(ref Int32 a, ref Int32 b, ref double XStart, ref double YStart);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void FrameSize(ref Int32 XStart, ref Int32 YStart, ref Int32 XSize, ref Int32 YSize);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void SetBufferMode(Int32 mode);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 ThreadExposure(Int32 Exposure, Int32 XStart, Int32 YStart, Int32 NumX, Int32 NumY, Int32 BinX, Int32 BinY,
                                                   Int32 DownloadSpeed, Int32 AnalogGain, Int32 AnalogOffset, Int32 AntiAmp, Int32 CaptureMode, Int32 TEC);

        /// <summary>
        /// Connect treats a return of 1 as a device being present.
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern Int32 checkdevice(Int32 i);

        /// <summary>
        /// Returns the address of the frame buffer that ReadBuffer16 and ReadBuffer8 read in place;
        /// this class never frees it.
        /// </summary>
        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr getbufptr();

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void setexpomode(Int32 expomode);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void setgain(Int32 gain);

        [DllImport(dllName, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void setoffset(Int32 offset);

        /// <summary>
        /// -1 means no device; Connect(camid) sets the real id on success, while its failure paths
        /// and Disconnect reset it to -1.
        /// </summary>
        private int idDevice = -1;
        /// <summary>
        /// Acquisition settings are written by QHY6ConfigChange and sent to the driver on each
        /// StartExposure; TEC is only ever set to 0 here.
        /// </summary>
        private int gain = 50;
        private int offset = 50;
        private int downloadSpeed = 1;
        private int antiAmp = 0;
        private int captureMode = 0;
        private int TEC = 0;
        private bool ReadOut16 = false;
        /// <summary>
        /// Read by the buffer readers, which call img.Deinterlace() after a read, and by the Image
        /// getter, which then returns img.Deinterlaced.
        /// </summary>
        private bool deinterlace = false;
        private bool selectedReadOut16 = true;

        private String strId = "QH6";

        /// <summary>
        /// Null until the first read, then reused across exposures; it is replaced only when width
        /// or height no longer match.
        /// </summary>
        private FloatImage img = null;
        /// <summary>
        /// Full-sensor size used for every exposure and buffer read; nothing in this class changes
        /// it after construction.
        /// </summary>
        private int width = 752;
        private int height = 572;
        private int channels = 1;

        private Int32 binX = 1;
        private Int32 binY = 1;
        private int maxBinX = 1;
        private int maxBinY = 1;

        /// <summary>
        /// Set true at the end of StartExposure and false by AbortExposure.
        /// </summary>
        private bool imageReady = false;

        /// <summary>
        /// Moves NotConnected to CameraIdle on connect, then Waiting, Exposing and Download during
        /// StartExposure; CameraError follows a failed connect.
        /// </summary>
        private RENLALIO.Camera.Interfaces.eCameraStatus camState = RENLALIO.Camera.Interfaces.eCameraStatus.NotConnected;
        private double pixelSizeX = 6.5;
        private double pixelSizeY = 6.25;

        /// <summary>
        /// Both regions start as the full 752 x 572 frame, and CanSubFrame reports false.
        /// </summary>
        private Rectangle lastSubframeRegion;
        private Rectangle subframeRegion;
        private bool subframe = false;

        private bool isConnected = false;
        private bool isGuiding = false;
        private string lastError = "";

        /// <summary>
        /// Both are recorded by StartExposure just before the driver exposure call.
        /// </summary>
        private double lastExposureDuration;
        private DateTime lastStartTime;

        private uint North = 0x20;
        private uint South = 0x40;
        private uint East = 0x10;
        private uint West = 0x80;

        /// <summary>
        /// Written by the pulse thread before each Move and reset to None by ReleaseMove, so
        /// CurrentPulse shows the pulse in progress to other threads.
        /// </summary>
        private RENLALIO.Telescope.Interfaces.ePulseDir currentPulse = RENLALIO.Telescope.Interfaces.ePulseDir.None;
        private RENLALIO.Telescope.Interfaces.ePulseDir pulsedirection;
        /// <summary>
        /// Held for the whole of each PulseThread run, so pulse lists from separate calls queue
        /// behind each other instead of overlapping on the guide port.
        /// </summary>
        private readonly object pulseLock = new object();

        /// <summary>
        /// Sets each field to the same default its declaration already gives, leaving the instance
        /// disconnected with no image.
        /// </summary>
        public QHY6Cam()
        {
            idDevice = -1;
            strId = "QH6";

            width = 752;
            height = 572;
            channels = 1;

            binX = 1;
            binY = 1;
            maxBinX = 1;
            maxBinY = 1;
            pixelSizeX = 6.5;
            pixelSizeY = 6.25;

            offset = 50;
            gain = 50;
            downloadSpeed = 1;
            antiAmp = 0;
            captureMode = 0;
            TEC = 0;

            img = null;
            isConnected = false;
            imageReady = false;

            // Built after width and height are set, so both rectangles cover the full sensor.
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;

            lastError = "";

            // Check on camera state and initialize it
            camState = RENLALIO.Camera.Interfaces.eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
            ReadOut16 = false;
            deinterlace = false;
            selectedReadOut16 = true;

            currentPulse = ePulseDir.None;
        }

        #region Device Ascom implementation
        /// <summary>
        /// Setting this before the parameterless Connect picks which camera opens; a failed Connect
        /// or a Disconnect resets it to -1.
        /// </summary>
        public int ActiveDevice
        {
            get { return idDevice; }
            set { idDevice = value; }
        }

        /// <summary>
        /// Passed unchanged to the driver on the next exposure with no range check here, while
        /// MaxBinX reports 1.
        /// </summary>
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

        public RENLALIO.Camera.Interfaces.eCameraStatus CameraState
        {
            get { return camState; }
        }

        /// <summary>
        /// The capability flags below are constants and do not depend on the connected camera.
        /// </summary>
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
            get { return false; }
        }

        public RENLALIO.Telescope.Interfaces.ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public double CCDTemperature
        {
            get { return 0; }
        }

        public int Channels
        {
            get { return channels; }
        }

        public bool CoolerOn
        {
            get
            {
                return false;
            }
            set { }
        }

        public double CoolerPower
        {
            get { return 0; }
        }

        /// <summary>
        /// After a successful Connect, holds the name the driver reports, replacing both the
        /// default and any value set here.
        /// </summary>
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

        /// <summary>
        /// The same FloatImage object is reused between reads, so a later exposure overwrites pixel
        /// data that a caller still holds from this getter.
        /// </summary>
        public FloatImage Image
        {
            get
            {
                if (deinterlace)
                {
                    return img.Deinterlaced;
                }
                else
                {
                    return img;
                }
            }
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
            get
            {
                return pixelSizeX;
            }
            set
            {
                pixelSizeX = value;
            }
        }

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

        public double SetCCDTemperature
        {
            get { return 0; }
            set { }
        }

        public Rectangle LastSubframeRegion
        {
            get
            {
                return lastSubframeRegion;
            }
        }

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

        public bool Subframe
        {
            get { return subframe; }
            set { subframe = value; }
        }

        public int Width
        {
            get { return width; }
        }

        /// <summary>
        /// Asks the driver to cancel and marks the camera idle with no image ready, without waiting
        /// for any confirmation from the driver.
        /// </summary>
        public void AbortExposure()
        {
            CancelExposure();
            imageReady = false;
            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Reconnects to the remembered device if one is set, otherwise to device 0.
        /// </summary>
        public void Connect()
        {
            if (idDevice >= 0)
            {
                Connect(idDevice);
            }
            else
            {
                Connect(0);
            }
        }

        public void Connect(int camid)
        {
            // An open device is closed before another is opened.
            if (isConnected)
            {
                Disconnect();
            }
            // Two checks must pass: checkdevice must return 1 and OpenCamera must return 0; either
            // failure leaves the instance disconnected in CameraError with lastError set.
            int ret = checkdevice(camid);
            if (ret == 1)
            {
                if (OpenCamera(camid) == 0)
                {
                    Copyright();
                    idDevice = camid;
                    // GetName returns a pointer to a narrow-character string, which is copied here
                    // into a managed string.
                    strId = Marshal.PtrToStringAnsi(GetName());
                    isConnected = true;

                    camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraIdle;

                }
                else
                {
                    idDevice = -1;
                    isConnected = false;

                    camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraError;
                    lastError = "Could not connect to camera";
                }

            }
            else
            {
                idDevice = -1;
                isConnected = false;

                camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }

        }

        /// <summary>
        /// Probes only device 0 by connecting, reading its name and disconnecting; the entry is an
        /// object array of label, name, index 0 and true. Any exception yields an empty list.
        /// Connect(0) closes an open connection first and Disconnect runs afterward, so calling
        /// this while connected leaves the camera disconnected.
        /// </summary>
        public ArrayList DeviceList()
        {
            ArrayList responses = new ArrayList();
            String name = "";
            try
            {
                Connect(0);
                if (isConnected)
                {
                    name = Marshal.PtrToStringAnsi(GetName());

                    responses.Add(new Object[] { "QHY6", name, 0, true });
                    Disconnect();
                }
            }
            catch (Exception)
            {
            }
            return responses;
        }

        /// <summary>
        /// Closes device 0, swallows any exception from that call, then clears the id and the
        /// connected flag and sets the state to NotConnected.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                CloseCamera(0);
            }
            catch { }

            idDevice = -1;
            isConnected = false;

            camState = RENLALIO.Camera.Interfaces.eCameraStatus.NotConnected;
        }

        /// <summary>
        /// Opens the dialog without blocking and returns OK at once. Edited values reach this
        /// object only when the dialog raises ConfigEvent, handled by QHY6ConfigChange, and they
        /// apply from the next StartExposure.
        /// </summary>
        public DialogResult SetupDialog()
        {
            QHY6Config cfg = new QHY6Config();
            cfg.ConfigEvent += new ConfigEvent(QHY6ConfigChange);
            cfg.Gain = gain;
            cfg.Offset = offset;
            cfg.ReadOutSpeed = downloadSpeed;
            cfg.AntiAmp = antiAmp;
            cfg.Deinterlace = deinterlace;
            cfg.CaptureMode = captureMode;
            cfg.Show();

            return DialogResult.OK;
        }

        /// <summary>
        /// sender must be a QHY6Config, otherwise each cast throws InvalidCastException. The
        /// Deinterlace value affects the Image getter at once; the other values apply at the next
        /// exposure.
        /// </summary>
        public void QHY6ConfigChange(object sender)
        {
            gain = ((MelriTo.dialogs.QHY6Config)sender).Gain;
            offset = ((MelriTo.dialogs.QHY6Config)sender).Offset;
            antiAmp = ((MelriTo.dialogs.QHY6Config)sender).AntiAmp;
            downloadSpeed = ((MelriTo.dialogs.QHY6Config)sender).ReadOutSpeed;
            deinterlace = ((MelriTo.dialogs.QHY6Config)sender).Deinterlace;
            captureMode = ((MelriTo.dialogs.QHY6Config)sender).CaptureMode;
        }

        /// <summary>
        /// The driver exposure call and the buffer read run one after the other on the calling
        /// thread, and the method returns true once the frame is in img.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {

            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraWaiting;

            lastExposureDuration = Duration;
            // Settings are sent before every exposure so that dialog changes made since the
            // previous one take effect.
            setoffset(offset);
            setgain(gain);
            setexpomode(captureMode);
            SetBufferMode(0);

            DateTime mark = DateTime.Now;

            // Duration is truncated toward zero to an integer; for example, 1500.9 becomes 1500.
            Int32 ms = (Int32)Duration;

            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraExposing;
            lastStartTime = DateTime.Now;
            // Always requests the full width x height region from origin 0,0 with the current
            // binning.
            Exposure(ms, 0, 0, width, height, binX, binY,
                downloadSpeed, gain, offset, antiAmp, captureMode, TEC);

            TimeSpan delta = DateTime.Now.Subtract(mark);

            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraDownload;

            // Reads the driver buffer as 16-bit samples into img before the state returns to idle.
            ReadBuffer16();

            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraIdle;
            imageReady = true;
            return true;
        }

        public void StopExposure()
        {
        }

        public void StartGuider()
        {
        }

        /// <summary>
        /// Stops guide motion at once; a pulse thread that is still sleeping sends its own release
        /// when its sleep ends.
        /// </summary>
        public void StopGuider()
        {
            ReleaseMove();
        }

        /// <summary>
        /// Single-axis directions use only the duration that belongs to them. Diagonals run both
        /// axes together for the shorter time, then the longer axis alone for the rest. For
        /// example, NorthEast with AR 300 and DC 100 gives NorthEast for 100 ms, then East for 200
        /// ms. Zero or negative durations, or direction None, send nothing.
        /// </summary>
        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int durationAR, int durationDC)
        {
            // A disconnected camera or direction None produces no pulses.
            if (!isConnected || direction == RENLALIO.Telescope.Interfaces.ePulseDir.None)
            {
                return;
            }

            List<GuidePulse> ls = new List<GuidePulse>();

            switch (direction)
            {
                case RENLALIO.Telescope.Interfaces.ePulseDir.East:
                    if (durationAR > 0)
                    {
                        ls.Add(new GuidePulse(direction, durationAR));
                    }
                    break;
                case RENLALIO.Telescope.Interfaces.ePulseDir.North:
                case RENLALIO.Telescope.Interfaces.ePulseDir.South:
                    if (durationDC > 0)
                    {
                        ls.Add(new GuidePulse(direction, durationDC));
                    }

                    break;
                case RENLALIO.Telescope.Interfaces.ePulseDir.West:
                    if (durationAR > 0)
                    {
                        ls.Add(new GuidePulse(direction, durationAR));
                    }
                    break;
                // Any direction not matched above lands here, which covers the four diagonals. For
                // example, SouthWest with AR 50 and DC 200 gives delta1 50 and delta2 150; DC is
                // longer and SouthWest is not a north diagonal, so the pulses are SouthWest for 50
                // ms and then South for 150 ms. Equal durations give delta2 0 and a single
                // diagonal pulse.
                default:
                    ePulseDir dir2 = RENLALIO.Telescope.Interfaces.ePulseDir.None;
                    int delta1 = Math.Min(durationAR, durationDC);
                    int delta2 = Math.Max(durationAR, durationDC) - delta1;

                    // dir2 is worked out only when a remainder exists; the axis with the longer
                    // duration keeps its half of the diagonal, east or west for RA and north or
                    // south for DEC.
                    if (delta2 > 0)
                    {
                        if (durationAR > durationDC)
                        {
                            dir2 = (direction == RENLALIO.Telescope.Interfaces.ePulseDir.NorthEast || direction == RENLALIO.Telescope.Interfaces.ePulseDir.SouthEast) ? RENLALIO.Telescope.Interfaces.ePulseDir.East : RENLALIO.Telescope.Interfaces.ePulseDir.West;
                        }
                        else
                        {
                            dir2 = (direction == RENLALIO.Telescope.Interfaces.ePulseDir.NorthEast || direction == RENLALIO.Telescope.Interfaces.ePulseDir.NorthWest) ? RENLALIO.Telescope.Interfaces.ePulseDir.North : RENLALIO.Telescope.Interfaces.ePulseDir.South;
                        }
                    }

                    if (delta1 > 0)
                    {
                        ls.Add(new GuidePulse(direction, delta1));
                    }

                    if (delta2 > 0)
                    {
                        ls.Add(new GuidePulse(dir2, delta2));
                    }

                    break;
            }

            if (ls.Count > 0)
            {
                // Runs off the calling thread so the caller does not block for the length of the
                // pulse. Pulses from separate calls run one after the other.
                ThreadPool.QueueUserWorkItem(PulseThread, ls);
            }
        }

        /// <summary>
        /// Sends one pulse of the given length with no splitting, so a diagonal drives both axes
        /// for the same time through Move.
        /// </summary>
        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir direction, int duration)
        {
            if (isConnected && duration > 0 && direction != RENLALIO.Telescope.Interfaces.ePulseDir.None)
            {
                List<GuidePulse> ls = new List<GuidePulse>();
                ls.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(PulseThread, ls);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and holds pulseLock for its whole length. Each pulse starts
        /// motion with Move, sleeps for its duration and then releases. The release before the loop
        /// stops any motion left running by a direct Move call.
        /// </summary>
        private void PulseThread(object args)
        {
            lock (pulseLock)
            {
                // Checked inside the lock, so a Disconnect made while the pulse waited in the
                // queue drops it.
                if (!isConnected)
                {
                    return;
                }

                DateTime mark = DateTime.Now;
                isGuiding = true;
                ReleaseMove();

                List<GuidePulse> ls = (List<GuidePulse>)args;

                foreach (GuidePulse pulse in ls)
                {
                    currentPulse = pulse.direction;
                    Move(pulse.direction, pulse.duration);
                    Thread.Sleep(pulse.duration);
                    ReleaseMove();
                }

                TimeSpan delta = DateTime.Now.Subtract(mark);

                // Logs the total elapsed time, which includes the sleep for every pulse and the
                // driver calls.
                Console.WriteLine("End guiding: "+ delta.TotalMilliseconds);

                isGuiding = false;
            }
        }

        /// <summary>
        /// Starts motion with a duration argument of 1000 and returns at once; nothing here
        /// releases it.
        /// </summary>
        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction)
        {
            Move(direction, 1000);
        }

        /// <summary>
        /// Negative RA means east and positive RA means west; negative DEC means north and positive
        /// DEC means south; diagonals combine both. This only starts motion and does not wait, so
        /// timing and release are left to the caller. It does nothing while disconnected, and an
        /// unlisted direction such as None sends nothing.
        /// </summary>
        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction, int duration)
        {
            if (isConnected)
            {
                switch (direction)
                {
                    case RENLALIO.Telescope.Interfaces.ePulseDir.East:
                        Guide(-duration, 0);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.West:
                        Guide(duration, 0);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.South:
                        Guide(0, duration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.North:
                        Guide(0, -duration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.NorthEast:
                        Guide(-duration, -duration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.NorthWest:
                        Guide(duration, -duration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.SouthEast:
                        Guide(-duration, duration);
                        break;
                    case RENLALIO.Telescope.Interfaces.ePulseDir.SouthWest:
                        Guide(duration, duration);
                        break;
                    // Sends zero on both axes, halting motion like ReleaseMove but leaving
                    // currentPulse unchanged.
                    case RENLALIO.Telescope.Interfaces.ePulseDir.Stop:
                        Guide(0, 0);
                        duration = 0;
                        break;
                }
            }
        }


        //This method will halt all movement from the camera.
        public void ReleaseMove()
        {
            // Used as the release command after every pulse; Guide(0, 0) stops both axes.
            Guide(0, 0);
            // Readers of CurrentPulse see None between pulses and after a stop.
            currentPulse = RENLALIO.Telescope.Interfaces.ePulseDir.None;
        }

        public void SetGuideRates(eMoveRate rate)
        {
        }

        #endregion
        #region Qhy6Cam implementation
        /// <summary>
        /// Reads the driver buffer as width x height unsigned 16-bit samples in rows of width
        /// samples each. Every sample is scaled to 0..1 and stored in img, and the samples are
        /// summed.
        /// </summary>
        protected unsafe void ReadBuffer16()
        {
            IntPtr ptr = getbufptr();

            ushort* p0 = (ushort*)ptr.ToPointer();

            // img is reused when its size already matches and is disposed and reallocated only
            // when the frame size differs.
            if (img == null || width != img.Width || height != img.Height)
            {
                if (img != null)
                {
                    img.Dispose();
                }

                img = new FloatImage(width, height, 1);
            }

            // Multiplying by 1/65535 maps 0 to 0.0 and 65535 to 1.0; for example, a raw 32768
            // becomes about 0.50001. The clamp keeps every result inside 0..1.
            float divisor = 1.0f / 65535.0f;

            // One slot per channel; after the loops it holds the total of all scaled pixels and is
            // handed to img.Sum.
            float[] sum = new float[1];
            int idx = 0;

            // Process array
            for (int y = 0; y < height; y++)
            {
                // The row start is recomputed from p0 on each row, so rows are taken as packed
                // with no padding, while idx runs on across rows to fill img.Data in the same
                // order.
                ushort* p = p0 + (y * width);

                for (int x = 0; x < width; x++)
                {
                    ushort val0 = (*p++);
                    float val = (float)Math.Max(0.0, Math.Min(1.0, (double)(val0 * divisor)));
                    img.Data[idx++] = val;
                    sum[0] = sum[0] + val;
                }
            }

            img.Sum = sum;
            // Sum is taken from the frame before deinterlacing; the Image getter returns
            // img.Deinterlaced under this same flag.
            if (deinterlace)
            {
                img.Deinterlace();
            }
        }

        /// <summary>
        /// Same copy as ReadBuffer16, but reads one byte per pixel and scales by 1/255, so a raw
        /// 255 becomes 1.0 and 128 becomes about 0.502; it also sets CameraDownload itself.
        /// </summary>
        private unsafe void ReadBuffer8()
        {
            camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraDownload;

            IntPtr ptr = getbufptr();

            byte* p0 = (byte*)ptr.ToPointer();

            if (img == null || width != img.Width || height != img.Height)
            {
                if (img != null)
                {
                    img.Dispose();
                }
                img = new FloatImage(width, height, 1);
            }

            float divisor = 1.0f / 255.0f;

            float[] sum = new float[1];
            int idx = 0;

            // Process array
            for (int y = 0; y < height; y++)
            {
                byte* p = p0 + (y * width);

                for (int x = 0; x < width; x++)
                {
                    byte val0 = (*p++);
                    float val = (float)Math.Max(0.0, Math.Min(1.0, (double)(val0 * divisor)));
                    img.Data[idx++] = val;
                    sum[0] = sum[0] + val;
                }
            }

            img.Sum = sum;
            if (deinterlace)
            {
                img.Deinterlace();
            }
        }

        #endregion
    }
}
