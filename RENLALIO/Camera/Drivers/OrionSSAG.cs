/*
 * Drives a USB autoguider camera through a native library called by P/Invoke and exposes it
 * through CameraInterface. Connect opens the device and programs buffer mode, noise reduction and
 * gain. StartExposure reprograms the sensor window, runs a blocking exposure, then ReadBuffer8 or
 * ReadBuffer16 copies the native buffer into a FloatImage scaled to 0..1 and turned 180 degrees.
 * PulseGuide splits a guide request into timed pulses and queues them to a pool thread, where
 * PulseThread, holding pulseLock, calls Move, sleeps and releases. A readout depth chosen in the
 * setup dialog is applied only at the next StartExposure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using MelriTo.dialogs;

using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;

namespace RENLALIO.Camera.Drivers
{
    public class OrionSSAG : CameraInterface
    {   
        /// <summary>
        /// Every native import below resolves against this library name.
        /// </summary>
        private const string dllName = "SSAGIF.dll";

        /// <summary>
        /// Holds the most recent download; it is reused across exposures and reallocated only when
        /// the window size changes.
        /// </summary>
        private FloatImage img = null;

        /// <summary>
        /// Gain on a 0..100 scale, turned into a camera value by convertGain; Connect resets it to
        /// 50.
        /// </summary>
        private int gain = 0;
        /// <summary>
        /// Noise reduction flag, 1 for on and 0 for off, passed straight to
        /// _SSAG_SetNoiseReduction.
        /// </summary>
        private uint noise = 0;
        /// <summary>
        /// Depth the native buffer is currently set to: true means 16-bit (buffer mode 0), false
        /// means 8-bit (buffer mode 2).
        /// </summary>
        private bool ReadOut16 = false;
        /// <summary>
        /// Depth picked in the setup dialog; StartExposure copies it into ReadOut16 and reprograms
        /// the buffer mode when the two differ.
        /// </summary>
        private bool selectedReadOut16 = false;

        /// <summary>
        /// When set, each download is converted with BayerToRGB and Channels reports 3.
        /// </summary>
        private bool debayer = false;

        /// <summary>
        /// Device index passed to _SSAG_openUSB; -1 means no device, and Connect() then falls back
        /// to index 0.
        /// </summary>
        private int idDevice = 0;

        private int binX;
        private int binY;

        private eCameraStatus camState = eCameraStatus.NotConnected;
        private ePulseDir currentPulse = ePulseDir.None;

        /// <summary>
        /// Guide command masks; Move ORs two of them for diagonal directions.
        /// </summary>
        private uint North = 0x20;
        private uint South = 0x40;
        private uint East = 0x10;
        private uint West = 0x80;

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
        /// Copy of the window used by the last successful download, so callers can place the image
        /// on the sensor.
        /// </summary>
        private Rectangle lastSubframeRegion;

        /// <summary>
        /// Sensor window in image coordinates; the setter keeps its width even.
        /// </summary>
        private Rectangle subframeRegion;

        private bool subframe;

        private int width;

        [DllImport("kernel32.dll")]
        private static extern uint CopyMemory(IntPtr dest, IntPtr Source, int Length ); 

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _SSAG_checkdevice(int n);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SSAG_closeUSB();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SSAG_CameraReset();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SSAG_CancelExposure();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern int _SSAG_openUSB(int i);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _SSAG_ProgramCameraRGB(uint x, uint y, uint w, uint h, uint gr, uint gg, uint gb);

        [DllImport(dllName)]
        private static extern uint _SSAG_ProgramCamera(uint x, uint y, uint w, uint h, uint gain);

        [DllImport(dllName)]
        private static extern uint _SSAG_GuideCommand(uint GuideCommand, uint PulseTime);

        [DllImport(dllName)]
        private static extern uint _SSAG_CancelGuide(int x, int y);

        [DllImport(dllName)]
        private static extern void _SSAG_ThreadedExposure(uint expolength, Byte[] imgdata);

        /// <summary>
        /// StartExposure calls this with a null buffer and then reads the pixels through the buffer
        /// pointer functions below.
        /// </summary>
        [DllImport(dllName)]
        private static extern void _SSAG_Exposure(uint expolength, Byte[] imgdata);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _SSAG_isExposing();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _SSAG_DEBUG(uint entry);

        [DllImport(dllName)]
        private static extern void _SSAG_SETBUFFERMODE(uint mode);

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint _SSAG_getVIDPID();

        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern void _SSAG_GETBUFFER(IntPtr x, uint s);

        /// <summary>
        /// Returns the native 8-bit pixel buffer that ReadBuffer8 reads in place.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _SSAG_getbufptr();

        /// <summary>
        /// Returns the native 16-bit pixel buffer that ReadBuffer16 reads in place.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr _SSAG_getbufptr16();

        [DllImport(dllName)]
        private static extern void _SSAG_SetNoiseReduction(uint n);

        [DllImport(dllName, CallingConvention = CallingConvention.ThisCall)]
        private static extern void _SSAG_debayerImage(uint n);

        private ePulseDir pulsedirection;

        /// <summary>
        /// Held for the whole of each PulseThread run, so pulses queued by separate calls never
        /// drive the guide outputs at the same time.
        /// </summary>
        private readonly object pulseLock = new object();

        /// <summary>
        /// Sets up a 1280 x 1024 sensor with binning fixed at 1. selectedReadOut16 starts true, but
        /// Connect copies ReadOut16 over it, so a fresh connection starts in 8-bit mode.
        /// </summary>
        public OrionSSAG()
        {
            idDevice = -1;
            strId = "OrionSSAG";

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

        /// <summary>
        /// A value of 0 or more here is what the parameterless Connect opens.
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
        /// Only stored; MaxBinX stays 1 and no binning value is sent to the camera.
        /// </summary>
        public int BinX
        {
            get
            {
                return binX;
            }
            set
            {
                binX = value;
            }
        }

        public int BinY
        {
            get
            {
                return binY;
            }
            set
            {
                binY = value;
            }
        }

        /// <summary>
        /// Moves through Waiting, Exposing, Download and Idle during StartExposure, and to
        /// CameraError when a connect or download fails.
        /// </summary>
        public eCameraStatus CameraState
        {
            get
            {
                return camState;
            }
        }

        public bool CanAbortExposure
        {
            get
            {
                return true;
            }
        }

        public bool CanAsymmetricBin
        {
            get
            {
                return false;
            }
        }

        public bool CanAutoguide
        {
            get
            {
                return true;
            }
        }

        public bool CanGetCoolerPower
        {
            get
            {
                return false;
            }
        }

        public bool CanPulseGuide
        {
            get
            {
                return true;
            }
        }

        public bool CanSetCCDTemperature
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// StopExposure has an empty body; AbortExposure is the way to cancel.
        /// </summary>
        public bool CanStopExposure
        {
            get
            {
                return false;
            }
        }

        public bool CanSubFrame
        {
            get
            {
                return true;
            }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public double CCDTemperature
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Follows the debayer flag set through the setup dialog, not the allocated image, which is
        /// always created with one channel.
        /// </summary>
        public int Channels
        {
            get
            {
                if (debayer)
                {
                    return 3;
                }

                return 1;
            }
        }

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

        public double CoolerPower
        {
            get
            {
                return 0;
            }
        }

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
        public double ElectronsPerADU
        {
            get
            {
                return 0;
            }
        }

        public double FullWellCapacity
        {
            get
            {
                return 0;
            }
        }

        public bool HasShutter
        {
            get
            {
                return false;
            }
        }

        public double HeatSinkTemperature
        {
            get
            {
                return 0;
            }
        }
        
        public int Height
        {
            get
            {
                return height;
            }
        }

        public FloatImage Image
        {
            get
            {
                return img;
            }
        }

        public bool ImageReady
        {
            get
            {
                return imageReady;
            }
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
        }

        public bool IsGuiding
        {
            get
            {
                return isGuiding;
            }
        }

        public string LastError
        {
            get
            {
                return lastError;
            }
        }
        public double LastExposureDuration
        {
            get
            {
                return lastExposureDuration;
            }
        }
        public DateTime LastStartTime
        {
            get
            {
                return lastStartTime;
            }
        }

        public int MaxADU
        {
            get
            {
                return 65536;
            }
        }
        public int MaxBinX
        {
            get
            {
                return maxBinX;
            }
        }

        public int MaxBinY
        {
            get
            {
                return maxBinY;
            }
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
            get
            {
                return 0;
            }

            set
            {

            }
        }

        public Rectangle LastSubframeRegion
        {
            get
            {
                return lastSubframeRegion;
            }
        }

        /// <summary>
        /// An odd width is rounded up to even, e.g. a width of 101 becomes 102. Position and height
        /// are kept as given and are not clipped to the sensor.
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

                if ((subframeRegion.Width & 0x1) == 1)
                {
                    subframeRegion.Width += 1;
                }
            }
        }
 
        /// <summary>
        /// Turning subframing off resets the window to the full sensor. Turning it on keeps
        /// whatever window was last set.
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

                if (!subframe)
                {
                    subframeRegion = new Rectangle(0, 0, width, height);
                }
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        /// StartExposure waits inside _SSAG_Exposure on its caller's thread, so an abort has to
        /// come from another thread; the next exposure still reads the native buffer afresh.
        /// </summary>
        public void AbortExposure()
        {
            _SSAG_CancelExposure();
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Opens the stored device index if one is set, otherwise device 0.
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

        /// <summary>
        /// Closes any open connection first. _SSAG_openUSB must return 1 for success. On success
        /// the buffer mode matches ReadOut16, noise reduction is turned on and gain is set to 50,
        /// which convertGain maps to 7.5 and then to 80 + 14 = 94, programmed over the full frame.
        /// On failure idDevice goes back to -1, the state becomes CameraError and lastError is set.
        /// </summary>
        public void Connect(int camid)
        {
            if (isConnected)
            {
                Disconnect();
            }

            // Any Description set before connecting is replaced here.
            strId = "Orion SSAG";
            idDevice = camid;
            if (_SSAG_openUSB(camid) == 1)
            {
                // Connected

                selectedReadOut16 = ReadOut16;

                if (ReadOut16)
                {
                    _SSAG_SETBUFFERMODE(0);
                }
                else
                {
                    _SSAG_SETBUFFERMODE(2);
                }

                isConnected = true;
                noise = 1;
                gain = 50;
                _SSAG_SetNoiseReduction(noise);
                _SSAG_ProgramCamera(0, 0, (uint)width, (uint)height, convertGain(gain));
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // Error connecting
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Probes device 0 only, so the list holds at most one entry: an array of driver id,
        /// display name, index 0 and true. Any exception from the native calls is caught and the
        /// list is returned as built so far, possibly empty.
        /// </summary>
        public ArrayList DeviceList()
        {
            object[] dev = null;
            ArrayList devs = new ArrayList();
            string devName = "";

            bool loaded = false;

            try
            {
                int res;

                // An open connection already shows device 0 is present, so it is not reopened.
                res = isConnected ? 1 : _SSAG_openUSB(0);
                loaded = (res == 1);

                if (loaded)
                {
                    devName = "Orion SSAG";
                    dev = new object[] { "OrionSSAG", devName, 0, true };
                    devs.Add(dev);
                }

                // A probe connection is closed again after the check.
                if (!isConnected)
                {
                    _SSAG_closeUSB();
                }
            }
            catch (Exception e)
            {
                string err = e.Message;
            }

            return devs;
        }

        /// <summary>
        /// Clears the flags before closing USB, so a pulse thread starting now returns at once.
        /// </summary>
        public void Disconnect()
        {
            isConnected = false;
            idDevice = -1;
            _SSAG_closeUSB();

            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        /// The dialog is shown modeless and OK is returned straight away; edits come back later
        /// through QHY5ConfigChange.
        /// </summary>
        public DialogResult SetupDialog()
        {
            QHY5Config dlg = new QHY5Config();
            dlg.configEvent += new ConfigEvent(QHY5ConfigChange);
            dlg.Noise = (noise == 1);
            dlg.Gain = gain;
            dlg.ReadOut16 = ReadOut16;
            dlg.Debayer = debayer;
            
            dlg.Show();

            return DialogResult.OK;
        }

        /// <summary>
        /// Noise and gain are sent to the camera at once over the full frame, and StartExposure
        /// reprograms the window anyway. The readout depth is only stored in selectedReadOut16.
        /// Enabling debayer also converts the image already held.
        /// </summary>
        public void QHY5ConfigChange(object sender)
        {
            gain = ((QHY5Config)sender).Gain;
            noise = (uint)(((QHY5Config)sender).Noise ? 1 : 0);
            selectedReadOut16 = ((QHY5Config)sender).ReadOut16;
            debayer = ((QHY5Config)sender).Debayer;

            _SSAG_SetNoiseReduction(noise);
            _SSAG_ProgramCamera(0, 0, (uint)width, (uint)height, convertGain(gain));

            if (debayer && img != null)
            {
                img.BayerToRGB();
            }
        }

        /// <summary>
        /// Returns false when not connected or when the download throws. Duration is cast to uint,
        /// so a fractional value is truncated, e.g. 250.7 becomes 250.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            bool success = false;
            if (!isConnected)
            {
                return success;
            }

            DateTime t0 = DateTime.Now;
            camState = eCameraStatus.CameraWaiting;
            lastExposureDuration = Duration;

            // The full-frame programming is done first, then replaced by the window below.
            _SSAG_SetNoiseReduction(noise);
            _SSAG_ProgramCamera(0, 0, (uint)width, (uint)height, convertGain(gain));

            uint g = convertGain(gain);

            if (subframe)
            {
                // Offsets are mirrored to match the 180 degree turn applied on download. With a
                // 1280 x 1024 sensor and a window at X=100, Y=50, 200 x 100, the sensor is
                // programmed at x = 1280 - 100 - 200 = 980 and y = 1024 - 50 - 100 = 874.
                _SSAG_ProgramCamera((uint)(width - subframeRegion.X - subframeRegion.Width), (uint)(height - subframeRegion.Y - subframeRegion.Height), (uint)subframeRegion.Width, (uint)subframeRegion.Height, g);
            }
            else
            {
                // Resetting the window keeps the download size and the LastSubframeRegion value in
                // step with a full-frame readout.
                subframeRegion = new Rectangle(0, 0, width, height);
                _SSAG_ProgramCamera(0, 0, (uint)width, (uint)height, g);
            }

            // A depth change from the dialog takes effect here, before the exposure, so the buffer
            // that is read matches the mode the camera wrote.
            if (selectedReadOut16 != ReadOut16)
            {
                ReadOut16 = selectedReadOut16;
                if (ReadOut16)
                {
                    _SSAG_SETBUFFERMODE(0);
                }
                else
                {
                    _SSAG_SETBUFFERMODE(2);
                }
            }

            camState = eCameraStatus.CameraExposing;
            lastStartTime = DateTime.Now;

            DateTime t1 = DateTime.Now;
            // Returns only when the exposure has finished; the frame is then taken from the native
            // buffer for the current depth.
            _SSAG_Exposure((uint) Duration, null);
            DateTime t2 = DateTime.Now;
            TimeSpan d = t2.Subtract(t1);

            try
            {
                // Any exception in the copy leaves CameraError and imageReady false, and the
                // method returns false.
                camState = eCameraStatus.CameraDownload;

                if (ReadOut16)
                {
                    ReadBuffer16();
                }
                else
                {
                    ReadBuffer8();
                }

                // Copied as a new rectangle, so later changes to subframeRegion do not alter what
                // the last image reports.
                lastSubframeRegion = new Rectangle(subframeRegion.X, subframeRegion.Y, subframeRegion.Width, subframeRegion.Height);
                camState = eCameraStatus.CameraIdle;
                imageReady = true;
                success = true;
            }
            catch
            {
                camState = eCameraStatus.CameraError;
                imageReady = false;
            }

            DateTime t3 = DateTime.Now;
            TimeSpan d2 = t3.Subtract(t0);

            return success;
        }

        public void StopExposure()
        {

        }

        /// <summary>
        /// Starting and stopping the guider both only cancel any active guide output.
        /// </summary>
        public void StartGuider()
        {
            ReleaseMove();
        }

        public void StopGuider()
        {
            ReleaseMove();
        }

        /// <summary>
        /// A cardinal direction becomes one pulse using the duration for its axis, and is skipped
        /// when that duration is 0 or less. Any other direction sends the part both axes share as
        /// one diagonal pulse, then the remainder on the longer axis alone. maxD holds the smaller
        /// duration and minD the difference. Example: NorthEast with AR 300 and DC 100 gives maxD
        /// 100 and minD 200; AR is larger, so the pulses are NorthEast for 100 ms, then East for
        /// 200 ms. Equal durations give only the diagonal pulse.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected || direction == ePulseDir.None)
            {
                return;
            }

            List<GuidePulse> dirs = new List<GuidePulse>();

            switch (direction)
            {
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0)
                    {
                        dirs.Add(new GuidePulse(direction, durationAR));
                    }
                    break;

                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0)
                    {
                        dirs.Add(new GuidePulse(direction, durationDC));
                    }
                    break;

                default:
                    {
                        ePulseDir newDir = ePulseDir.None;
                        int maxD = Math.Min(durationAR, durationDC);
                        int minD = Math.Max(durationAR, durationDC) - maxD;

                        if (minD > 0)
                        {
                            if (durationAR > durationDC)
                            {                           
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                {
                                    newDir = ePulseDir.East;
                                }
                                else
                                {
                                    newDir = ePulseDir.West;
                                }
                            }
                            else
                            {
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                {
                                    newDir = ePulseDir.North;
                                }
                                else
                                {
                                    newDir = ePulseDir.South;
                                }
                            }
                        }

                        if (maxD > 0)
                        {
                            dirs.Add(new GuidePulse(direction, maxD));
                        }

                        if (minD > 0)
                        {
                            dirs.Add(new GuidePulse(newDir, minD));
                        }
                    }
                    break;
            }

            if (dirs.Count > 0)
            {
                // Pulses run on a pool thread so the caller is not blocked by the sleeps. Two
                // calls in quick succession run their pulse lists one after the other.
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), dirs);
            }
        }

        /// <summary>
        /// Sends one pulse with the direction as given, so a diagonal drives both axes for the same
        /// time.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (isConnected && (duration > 0) && (direction != ePulseDir.None))
            {
                List<GuidePulse> dirs = new List<GuidePulse>();
                dirs.Add(new GuidePulse(direction, duration));

                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), dirs);
            }
        }

        /// <summary>
        /// Returns without pulsing if the camera is disconnected when the thread starts. Any output
        /// still active is cleared first. Each pulse then lasts at least its duration, because the
        /// thread sleeps that long before ReleaseMove cancels the output, whatever the device timer
        /// does. isGuiding stays true until the whole list has run.
        /// </summary>
        private void PulseThread(object args)
        {
            if (!isConnected)
            {
                return;
            }

            lock (pulseLock)
            {
                DateTime t1 = DateTime.Now;

                isGuiding = true;

                ReleaseMove();

                List<GuidePulse> dirs = (List<GuidePulse>)args;

                foreach (GuidePulse dp in dirs)
                {
                    // Set before the command, so CurrentPulse shows the active direction while the
                    // thread sleeps.
                    currentPulse = dp.direction;
                    Move(dp.direction, dp.duration);
                    Thread.Sleep(dp.duration);
                    ReleaseMove();
                }

                // The total time of the list, including lock waits and call overhead, is written
                // to the console.
                TimeSpan t2 = DateTime.Now.Subtract(t1);
                System.Console.WriteLine("End guiding: " + t2.TotalMilliseconds.ToString());

                isGuiding = false;
            }
        }

        /// <summary>
        /// Uses a fixed duration of 1000.
        /// </summary>
        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction)
        {
            Move(direction, 1000);
        }

        /// <summary>
        /// Does nothing when disconnected. Diagonals combine two masks, e.g. NorthEast sends 0x20 |
        /// 0x10 = 0x30. Stop cancels the outputs. None, and any value not listed, sends nothing.
        /// </summary>
        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction, int duration)
        {
            if (isConnected)
            {
                switch (direction)
                {
                    case ePulseDir.East:
                        _SSAG_GuideCommand(East, (uint) duration);
                        break;

                    case ePulseDir.West:
                        _SSAG_GuideCommand(West, (uint) duration);
                        break;

                    case ePulseDir.South:
                        _SSAG_GuideCommand(South, (uint) duration);
                        break;

                    case ePulseDir.North:
                        _SSAG_GuideCommand(North, (uint) duration);
                        break;

                    case ePulseDir.NorthEast:
                        _SSAG_GuideCommand(North | East, (uint) duration);
                        break;

                    case ePulseDir.NorthWest:
                        _SSAG_GuideCommand(North | West, (uint)duration);
                        break;

                    case ePulseDir.SouthEast:
                        _SSAG_GuideCommand(South | East, (uint)duration);
                        break;

                    case ePulseDir.SouthWest:
                        _SSAG_GuideCommand(South | West, (uint)duration);
                        break;

                    case ePulseDir.Stop:
                        _SSAG_CancelGuide(1, 1);
                        duration = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Cancels the guide outputs and clears CurrentPulse, without checking whether the camera
        /// is connected.
        /// </summary>
        public void ReleaseMove()
        {
            _SSAG_CancelGuide(1, 1);
            currentPulse = ePulseDir.None;
        }

        /// <summary>
        /// Has no effect; guide pulses depend only on their durations.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {

        }

        /// <summary>
        /// Scales 0..100 to 0..15 and caps it at 15. Below 8 the result is an analog value: up to 4
        /// in steps of 0.125 (0..32), then from 80 in steps of 0.25. From 8 upward it is a digital
        /// value starting at 96. Examples: gain 20 gives 3, then 24. Gain 50 gives 7.5, then 80 +
        /// 14 = 94. Gain 100 gives 15, then 96 + 7 = 103.
        /// </summary>
        private uint convertGain(double g)
        {
            uint res = 0;
            g = (g * (15.0 / 100.0));

            if (g > 15)
            {
                g = 15;
            }

            if (g < 8)
            {
                // Analog gain
                if (g <= 4)
                {
                    res = (uint)Math.Round((g / 0.125));
                }
                else
                {
                    res = 80 + (uint)Math.Round(((g - 4) / 0.25));
                }
            }
            else
            {
                // Digital Gain
                res = 96 + (uint)Math.Round(g - 8);
            }

            return res;
        }

        /// <summary>
        /// The image is reallocated only when the window size changes. Width x Height 16-bit values
        /// are read row by row from the native buffer, scaled by 1/65535, and summed into img.Sum.
        /// The work is done while holding a lock on img, so other code locking the image never sees
        /// half a frame. Debayering runs after the lock is released.
        /// </summary>
        unsafe protected void ReadBuffer16()
        {
            camState = eCameraStatus.CameraDownload;
            if ((img == null) || (subframeRegion.Width != img.Width) || (subframeRegion.Height != img.Height))
            {
                if (img != null)
                {
                    img.Dispose();
                }
                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            IntPtr p = _SSAG_getbufptr16();
            UInt16* ptr = (UInt16*)p;
            float fMultiplier = 1.0f / 65535.0f;
            float[] valSum = new float[1];
            valSum[0] = 0;

            lock (img)
            {
                for (int y = 0; y < subframeRegion.Height; y++)
                {
                    // Each pixel goes to (Height - y) * Width - 1 - x, which turns the frame 180
                    // degrees. With a 4 x 2 window, pixel (0,0) lands at index 7 and pixel (3,1)
                    // at index 0.
                    uint invY = (uint)((subframeRegion.Height - y) * subframeRegion.Width);
                    UInt16* inPtr = ptr + (y * subframeRegion.Width);
                    for (int x = 0; x < subframeRegion.Width; x++)
                    {
                        invY--;
                        UInt16 val = *inPtr++;
                        float fVal = (float)Math.Max(0, Math.Min(1.0, val * fMultiplier));
                        img.Data[invY] = fVal;
                        valSum[0] += fVal;
                    }
                }

                // img.Sum is a one-element array holding the total of all scaled pixel values.
                img.Sum = valSum;
            }

            DateTime t0 = DateTime.Now;
            if (debayer)
            {
                img.BayerToRGB();
            }
            DateTime t1 = DateTime.Now;
            TimeSpan d0 = t1.Subtract(t0);

            // StartExposure sets these same values again after this returns.
            camState = eCameraStatus.CameraIdle;
            imageReady = true;
        }


        /// <summary>
        /// Works the same way as ReadBuffer16, but reads bytes scaled by 1/255. The new float array
        /// starts at zero, so the sum needs no reset.
        /// </summary>
        unsafe private void ReadBuffer8()
        {
            camState = eCameraStatus.CameraDownload;
            if ((img == null) || (subframeRegion.Width != img.Width) || (subframeRegion.Height != img.Height))
            {
                if (img != null)
                {
                    img.Dispose();
                }
                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            IntPtr p = _SSAG_getbufptr();
            Byte* ptr = (Byte*)p;
            float fMultiplier = 1.0f / 255.0f;
            float[] valSum = new float[1];

            lock (img)
            {
                for (int y = 0; y < subframeRegion.Height; y++)
                {
                    // Uses the same 180 degree index mapping as the 16-bit path, matching the
                    // mirrored window offsets in StartExposure.
                    int invY = (subframeRegion.Height - y) * subframeRegion.Width;
                    Byte* inPtr = ptr + (y * subframeRegion.Width);
                    for (int x = 0; x < subframeRegion.Width; x++)
                    {
                        invY--;
                        Byte val = *inPtr++;
                        float fVal = (float)Math.Max(0, Math.Min(1.0, val * fMultiplier));
                        img.Data[invY] = fVal;
                        valSum[0] += fVal;
                    }
                }

                img.Sum = valSum;
            }

            DateTime t0 = DateTime.Now;
            // When debayer is set, BayerToRGB is applied to each new frame after the copy, outside
            // the lock.
            if (debayer)
            {
                img.BayerToRGB();
            }
            DateTime t1 = DateTime.Now;
            TimeSpan d0 = t1.Subtract(t0);

            camState = eCameraStatus.CameraIdle;
            imageReady = true;
        }

    }
}
