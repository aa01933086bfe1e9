/*
 * Drives a camera through StdCall functions in qhy5dll.dll, behind the program's camera interface:
 * connecting, taking blocking exposures, turning the readout buffer into a normalized FloatImage,
 * and sending timed guide pulses. StartExposure and pulse guiding do nothing until Connect has set
 * isConnected. An exposure programs region and gain, applies any staged 8/16-bit readout change,
 * exposes, then copies the native buffer with ReadBuffer8 or ReadBuffer16. Both readers rotate the
 * frame by 180 degrees and total the pixel values. Pulse requests are split into per-direction
 * pulses and played on a thread-pool thread under pulseLock, one list at a time. Setup dialog
 * changes come back through QHY5ConfigChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MelriTo.dialogs;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Camera.Drivers
{
    public class QHY5 : CameraInterface
    {

        #region Internal variables

        /// <summary>
        /// Direction bit values sent to GuideCommandXY; diagonals OR two of them, e.g. North | East
        /// = 32 | 16 = 48.
        /// </summary>
        private int North = 32;
        private int South = 64;
        private int East = 16;
        private int West = 128;
        private const string dllName = "qhy5dll.dll";
        /// <summary>
        /// A missing DLL only surfaces as an exception at the first call into it, not when the
        /// class is created.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern uint CopyMemory(IntPtr dest, IntPtr Source, int Length);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern int checkdevice(int n);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void closeUSB();
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void CancelExposure();
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern int openUSB(int i);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern int ProgramCamera(int expolen, int X, int Y, int w, int h, int gainR, int gainG, int gainB, int gainM);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void GuideCommandXY(int coman, int pulseTimeX, int pulseTimeY);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void CancelGuide(int x, int y);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void ThreadedExposure(byte[] imgdata);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void Exposure(byte[] imgdata);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern int isExposing();
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void SETBUFFERMODE(int mode);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr getbufptr();
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr getbufptr16();
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void SetNoiseReduction(int n);
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        private static extern void debayerImage(int n);

        /// <summary>
        /// Kept between exposures and replaced only when the readout region changes size.
        /// </summary>
        FloatImage img;

        /// <summary>
        /// Percentage set from the dialog, and reset to 50 by Connect; convertGain turns it into
        /// the camera code at each exposure.
        /// </summary>
        int gain;
        bool noise = false;
        /// <summary>
        /// ReadOut16 is the buffer mode currently set in the DLL; selectedReadOut16 is the
        /// requested mode, applied at the next StartExposure.
        /// </summary>
        bool ReadOut16;
        bool selectedReadOut16;
        /// <summary>
        /// When set, Channels reports 3 and each readout is passed through BayerToRGB.
        /// </summary>
        bool debayer;

        /// <summary>
        /// -1 means no device; Connect stores the requested index and puts -1 back on failure.
        /// </summary>
        int idDevice;
        int binX;
        int binY;
        eCameraStatus camState;
        ePulseDir currentPulse;

        string strId;
        int height;
        bool imageReady, isConnected, isGuiding;

        string lastError;
        double lastExposureDuration;
        DateTime lastStartTime;
        /// <summary>
        /// Both stay 1. BinX and BinY are only stored; nothing here passes them to the DLL.
        /// </summary>
        int maxBinX, maxBinY;
        double pixelSizeX, pixelSizeY;
        /// <summary>
        /// lastSubframeRegion describes the image now in img; subframeRegion is the region the next
        /// exposure will use.
        /// </summary>
        Rectangle lastSubframeRegion;
        Rectangle subframeRegion;
        bool subframe;
        int width;

        ePulseDir pulsedirection;
        /// <summary>
        /// Serializes PulseThread runs so queued pulse lists play one after another instead of
        /// overlapping.
        /// </summary>
        private readonly object pulseLock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Sets sensor geometry and a disconnected state; the DLL is not called until Connect.
        /// selectedReadOut16 starts true, but Connect overwrites it with ReadOut16, so the first
        /// connection reads in 8-bit mode.
        /// </summary>
        public QHY5()
        {
            // Default values

            idDevice = -1;
            strId = "QHY5";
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
            // Both regions start as the full 1280 x 1024 sensor.
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;
            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
            currentPulse = ePulseDir.None;
            ReadOut16 = false;
            selectedReadOut16 = true;
            debayer = false;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// The index Connect() reuses; a negative value makes it fall back to device 0.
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
            get
            {
                return currentPulse;
            }
        }

        public double CCDTemperature
        {
            get
            {
                return 0;
            }
        }
        
        public int Channels
        {
            get
            {
                if (debayer)
                    return 3;
                else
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

        /// <summary>
        /// Fixed at 65536 in both readout modes; the images themselves are scaled to 0..1.
        /// </summary>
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

        public Rectangle SubframeRegion
        {
            get
            {
                return subframeRegion;
            }
            set
            {
                subframeRegion = value;
                // Odd widths are rounded up to the next even number, e.g. 101 becomes 102; X, Y
                // and Height are kept as given.
                if ((subframeRegion.Width & 1) == 1)
                    subframeRegion.Width++;
            }
        }

        public bool Subframe
        {
            get
            {
                return subframe;
            }
            set
            {
                subframe = value;
                // Turning subframing off restores the full-sensor region; turning it on keeps
                // whatever region was last set.
                if (!subframe)
                    subframeRegion = new Rectangle(0, 0, width, height);
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
        }

        #endregion
 
        #region Methods

        /// <summary>
        /// Asks the DLL to cancel and returns to idle; ImageReady goes false even though img still
        /// holds the previous frame.
        /// </summary>
        public void AbortExposure()
        {
            CancelExposure();
            imageReady = false;
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Reconnects to the last chosen device, or to device 0 when none is set.
        /// </summary>
        public void Connect()
        {
            if (idDevice >= 0)
                Connect(idDevice);
            else
                Connect(0);
        }

        public void Connect(int camid)
        {
            // The old USB connection is closed before a new one is opened.
            if (isConnected)
            {
                Disconnect();
            }
            strId = "QHY5";
            idDevice = camid;
            // The device must report 1 from checkdevice and openUSB must return 1; any other value
            // takes an error branch that resets idDevice to -1 and records lastError.
            if (checkdevice(camid) == 1)
            {
                int success = openUSB(camid);
                if (success == 1)
                {
                    // The staged choice matches the current mode. StartExposure switches the buffer
                    // mode before the next exposure whenever this differs from ReadOut16.
                    selectedReadOut16 = ReadOut16;
                    // Buffer mode 0 goes with 16-bit readout and mode 2 with 8-bit; ReadBuffer16
                    // and ReadBuffer8 read the matching buffer.
                    if (ReadOut16)
                    {
                        SETBUFFERMODE(0);
                    }
                    else
                    {
                        SETBUFFERMODE(2);
                    }

                    isConnected = true;
                    // Each connection resets noise reduction to on and gain to 50, discarding
                    // earlier dialog values, and sends the noise setting to the DLL at once.
                    noise = true;
                    gain = 50;
                    SetNoiseReduction((noise == true) ? 1 : 0);
                    camState = eCameraStatus.CameraIdle;
                }
                else
                {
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

        /// <summary>
        /// Probes only device index 0. Each entry is an object array of id string, display name,
        /// index and a flag. Any exception, such as a missing DLL, yields an empty list.
        /// </summary>
        public ArrayList DeviceList()
        {
            ArrayList list = new ArrayList();
            string name = "";
            try
            {
                bool result = checkdevice(0) == 1;
                if (result)
                {
                    name = "QHY5N";
                    list.Add(new object[] { "QHY5N", name, 0, true });
                }
            }
            catch { }
            return list;
        }

        public void Disconnect()
        {
            // State is cleared before closeUSB runs, so IsConnected is already false even if that
            // call throws.
            idDevice = -1;
            isConnected = false;
            closeUSB();
            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        /// Shows the dialog without blocking and returns OK at once; the user's choices arrive
        /// later through configEvent in QHY5ConfigChange.
        /// </summary>
        public DialogResult SetupDialog()
        {
            QHY5Config config = new QHY5Config();
            config.configEvent+=new ConfigEvent(QHY5ConfigChange);
            // Current settings are copied in so the dialog opens showing them.
            config.Noise = (noise==true)?true:false;
            config.Gain = gain;
            config.ReadOut16 = ReadOut16;
            config.Debayer = debayer;
            config.Show();
            return DialogResult.OK;
        }

        /// <summary>
        /// Delegate function that receives the configuration from the Setup dialog box
        /// </summary>
        /// <param name="sender"></param>
        public void QHY5ConfigChange(Object sender)
        {
            // Noise reduction is sent to the DLL immediately. Gain takes effect at the next
            // StartExposure, and debayer at the next readout. The readout mode is only staged in
            // selectedReadOut16.
            gain = ((QHY5Config)sender).Gain;
            noise = ((QHY5Config)sender).Noise;
            selectedReadOut16 = ((QHY5Config)sender).ReadOut16;
            debayer = ((QHY5Config)sender).Debayer;
            SetNoiseReduction((noise == true) ? 1 : 0);
        }

        /// <summary>
        /// Runs a whole exposure and readout on the calling thread, returning true only after the
        /// buffer was copied into img; when not connected it returns false without touching state.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            bool success  = false;
            if (!isConnected)
            {
                return success;
            }

            // Start exposure
            camState = eCameraStatus.CameraWaiting;

            // Duration is stored as given but sent to ProgramCamera truncated to an int, e.g. 12.7
            // becomes 12.
            lastExposureDuration = Duration;

            // Converted on every exposure, so dialog gain changes apply from the next frame; the
            // default 50 becomes code 94.
            int g = convertGain(gain);
            
            // The region is sent measured from the opposite corner. On the 1280 x 1024 sensor, X =
            // 100 with Width = 200 sends 980, and Y = 50 with Height = 100 sends 874. This matches
            // the 180-degree rotation applied by the buffer readers.
            if (subframe)
            {
                // (expolen, X, Y, w, h, gainR, gainG, gainB, gainM)
                ProgramCamera((int)Duration, width - subframeRegion.X - subframeRegion.Width, height - subframeRegion.Y - subframeRegion.Height, subframeRegion.Width, subframeRegion.Height, g, g, g, g);
            }
            else
            {
                // Without subframing the region is reset to full frame, so the readers and
                // lastSubframeRegion cover the whole sensor.
                subframeRegion = new Rectangle(0, 0, width, height);
                ProgramCamera((int)Duration, 0, 0, width, height, g, g, g, g);
            }




            // The staged readout choice is applied after programming the camera and before
            // exposing, so this frame is read in the newly selected mode.
            if (selectedReadOut16 != ReadOut16)
            {
                ReadOut16 = selectedReadOut16;
                if (ReadOut16)
                {
                    SETBUFFERMODE(0);
                }
                else
                {
                    SETBUFFERMODE(2);
                }
            }

            camState = eCameraStatus.CameraExposing;
            lastStartTime = DateTime.Now;

            DateTime t = DateTime.Now;
            // No buffer is passed; once this call returns, the pixels are read from the DLL's own
            // buffer through getbufptr or getbufptr16.
            Exposure(null);
            TimeSpan spn = DateTime.Now.Subtract(t);

            // A failure while copying the buffer leaves CameraError and no ready image; an
            // exception from Exposure itself is outside this try and reaches the caller.
            try
            {
                camState = eCameraStatus.CameraDownload;

                if (ReadOut16)
                {
                    ReadBuffer16();
                }
                else
                {
                    ReadBuffer8();
                }

                // Set here as well as in the readers, so it matches the region just read.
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

            return success;
        }

        public void StopExposure()
        {
        }

        public void StartGuider()
        {
            ReleaseMove();
        }

        public void StopGuider()
        {
            ReleaseMove();
        }

        /// <summary>
        /// Turns on the specified motor for a certain amount of time
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="durationAR"></param>
        /// <param name="durationDC"></param>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            // None is ignored, and a zero or negative duration for the needed axis produces no
            // pulse.
            if(!isConnected || direction == ePulseDir.None)
                return;

            List<GuidePulse> pulses = new List<GuidePulse>();

            switch (direction)
            {
                // A single-axis direction uses only the duration for its own axis: durationAR for
                // East/West, durationDC for North/South.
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
                default:
                    {
                        // For a diagonal, both axes move for the shorter duration, then the longer
                        // axis continues alone for the rest. NorthEast with AR 300 and DC 100
                        // gives NorthEast for 100 ms, then East for 200 ms. Equal durations give
                        // one diagonal pulse.
                        ePulseDir secondaryDirection = ePulseDir.None;
                        int winPulse = Math.Min(durationAR, durationDC);
                        int losePulse = Math.Max(durationAR, durationDC) - winPulse;
                        if (losePulse > 0)
                        {
                            if (durationAR > durationDC)
                            {
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast)
                                    secondaryDirection = ePulseDir.East;
                                else
                                    secondaryDirection = ePulseDir.West;
                            }
                            else
                            {
                                if (direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest)
                                    secondaryDirection = ePulseDir.North;
                                else
                                    secondaryDirection = ePulseDir.South;
                            }
                        }
                        if (winPulse > 0)
                            pulses.Add(new GuidePulse(direction, winPulse));
                        if (losePulse > 0)
                            pulses.Add(new GuidePulse(secondaryDirection, losePulse));
                    }
                    break;
            }
            // Queued to the thread pool, so PulseGuide returns before any pulse has run.
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        /// <summary>
        /// Sends one pulse of the given direction and length.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration)
        {
            if (!isConnected || duration <= 0 || direction == ePulseDir.None)
                return;

            List<GuidePulse> pulses = new List<GuidePulse>();
            pulses.Add(new GuidePulse(direction, duration));

            ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        private void PulseThread(object args)
        {
            // The lock is held for the whole list, so a second request waits until the first has
            // played out; the connection is checked once, at the start.
            lock (pulseLock)
            if (isConnected)
            {
                DateTime start = DateTime.Now;
                isGuiding = true;
                
                // Cancels any guide command still active before the first pulse starts.
                ReleaseMove();
                
                List<GuidePulse> pulses = (List<GuidePulse>)args;

                foreach (GuidePulse pulse in pulses)
                {
                    // Each pulse starts the move, sleeps its duration in milliseconds, then
                    // cancels, so the next pulse begins only after the cancel; isGuiding stays
                    // true across the whole list.
                    currentPulse = pulse.direction;
                    Move(pulse.direction, pulse.duration);
                    Thread.Sleep(pulse.duration);
                    ReleaseMove();
                }

                TimeSpan endtime = DateTime.Now.Subtract(start);
                Console.WriteLine("End guiding: "+endtime.TotalMilliseconds.ToString());
                isGuiding = false;
            }
        }

        /// <summary>
        /// Starts moving a certain direction
        /// </summary>
        /// <param name="direction"></param>
        public void Move(ePulseDir direction)
        {
            // Sends a 1000 ms command; nothing here releases it.
            Move(direction, 1000);
        }

        private void Move(ePulseDir direction, int duration)
        {
            if (isConnected)
            {
                // Duration is divided by 10 before sending, e.g. 250 becomes 25. Math.Round rounds
                // halves to even, so 125 becomes 12.
                int pulseTime = (int)Math.Round(duration / 10.0f);
                switch (direction)
                {
                    case ePulseDir.East:
                        // -1 is passed for the axis not being driven; diagonals send the same time
                        // on both axes.
                        GuideCommandXY(East, pulseTime, -1);
                        break;
                    case ePulseDir.West:
                        GuideCommandXY(West, pulseTime, -1);
                        break;
                    case ePulseDir.North:
                        GuideCommandXY(North, -1, pulseTime);
                        break;
                    case ePulseDir.South:
                        GuideCommandXY(South, -1, pulseTime);
                        break;
                    case ePulseDir.NorthEast:
                        GuideCommandXY((North | East), pulseTime, pulseTime);
                        break;
                    case ePulseDir.NorthWest:
                        GuideCommandXY((North | West), pulseTime, pulseTime);
                        break;
                    case ePulseDir.SouthEast:
                        GuideCommandXY((South | East), pulseTime, pulseTime);
                        break;
                    case ePulseDir.SouthWest:
                        GuideCommandXY((South | West), pulseTime, pulseTime);
                        break;
                    // Cancels the same way ReleaseMove does, but leaves currentPulse as it was.
                    case ePulseDir.Stop:
                        CancelGuide(1, 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Stops the current movement
        /// </summary>
        public void ReleaseMove()
        {
            // currentPulse reads None before the cancel is sent; this runs before and after every
            // pulse and from StartGuider and StopGuider.
            currentPulse = ePulseDir.None;
            CancelGuide(1, 1);
        }

        public void SetGuideRates(eMoveRate rate)
        {
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Maps a 0-100 percentage to a camera gain code. It first scales to 0-15, capped at 15,
        /// with no lower bound. Up to 4, steps are 0.125 from 0 (codes 0-32). Above 4 and below 8,
        /// steps are 0.25 from 80 (codes 80-96). From 8 to 15, steps are 1 from 96 (codes 96-103).
        /// Example: 50 gives 7.5, then 80 + 14 = 94; 100 gives 15, then 103.
        /// </summary>
        private int convertGain(double g)
        {
            int G = 0;
            g = g*15d/100;
            if (g > 15)
                g = 15;

            if (g < 8)
            {
                if (g <= 4)
                {                    
                    G = (int)Math.Round(g / 0.125);
                }
                else
                {                    
                    G = (80 + (int)Math.Round((g - 4) / 0.25));
                }
            }
            else
            {
                G = (96 + (int)Math.Round(g - 8));
            }

            return G;
        }

        
        /// <summary>
        /// Copies the 16-bit buffer into img as floats in 0..1 (value / 65535), rotated by 180
        /// degrees, and stores the total of all values in img.Sum. The source is read as contiguous
        /// rows exactly subframeRegion.Width pixels wide.
        /// </summary>
        protected unsafe void ReadBuffer16()
        {
            IntPtr bufAddress = getbufptr16();

            UInt16* pixelPtr;

            pixelPtr = (UInt16*)bufAddress;

            // img is reused when the region size is unchanged; otherwise it is disposed and
            // reallocated at the new size.
            if(img==null || subframeRegion.Width!=img.Width || subframeRegion.Height!=img.Height)
            {
                if(img!=null)
                    img.Dispose();
                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            float p0 = 1.0f / 65535.0f;
            float[] sum = new float[1] { 0.0f};

            int y,z;
            unsafe
            {
                for (y = 0; y < subframeRegion.Height; y++)
                {
                    // z starts one past the end of destination row H-1-y and counts down, so
                    // source (x, y) lands at (H-1-y)*W + (W-1-x); with W = 4 and H = 2, the first
                    // source pixel goes to index 7.
                    z = (subframeRegion.Height - y) * subframeRegion.Width;
                    UInt16* rowPixels = pixelPtr + y * subframeRegion.Width;
                    for (int x = 0; x < subframeRegion.Width; x++)
                    {
                        z--;
                        UInt16 p1 = *(rowPixels++);                        
                        // A raw 65535 gives exactly 1.0; the clamp keeps every value within 0..1.
                        float f = (float)Math.Max(0.0, Math.Min(1.0, p1 * p0));
                        img.Data[z] = f;
                        sum[0] += f;
                    }
                }
            }

            // The sum is stored before debayering, so it covers the raw single-channel values.
            img.Sum = sum;

            DateTime t = DateTime.Now;
            if (debayer)
                img.BayerToRGB();

            lastSubframeRegion = new Rectangle(subframeRegion.X, subframeRegion.Y, subframeRegion.Width, subframeRegion.Height);
            TimeSpan spn = DateTime.Now.Subtract(t);
        }      
       
        
        /// <summary>
        /// Same row layout, rotation and sum as ReadBuffer16, but reads one byte per pixel from the
        /// 8-bit buffer and scales by 1/255, e.g. 128 becomes about 0.502.
        /// </summary>
        private unsafe void ReadBuffer8()
        {
            IntPtr bufAddress = getbufptr();

            byte* pixelPtr;

            pixelPtr = (byte*)bufAddress;

            if (img == null || subframeRegion.Width != img.Width || subframeRegion.Height != img.Height)
            {
                if (img != null)
                    img.Dispose();
                img = new FloatImage(subframeRegion.Width, subframeRegion.Height, 1);
            }

            float p0 = 1.0f / 255.0f;
            float[] sum = new float[1] { 0.0f };


            for (int y = 0; y < subframeRegion.Height; y++)
            {
                int z = (subframeRegion.Height - y) * subframeRegion.Width;
                byte* rowPixels = pixelPtr + y*subframeRegion.Width;                           
                for (int x = 0; x < subframeRegion.Width; x++)
                {
                        z--;
                        byte p1 = *(rowPixels++);
                        float f = (float) Math.Max(0.0, Math.Min(1.0, p1 * p0));

                        img.Data[z] = f;

                        sum[0] += f;
                }
            }

            img.Sum = sum;
         
            lastSubframeRegion = new Rectangle(subframeRegion.X, subframeRegion.Y, subframeRegion.Width, subframeRegion.Height);
            DateTime t = DateTime.Now;
            if (debayer)
                img.BayerToRGB();
            DateTime t2 = DateTime.Now;
            TimeSpan spn = t2.Subtract(t);
        }      

        #endregion
    }
}
