/*
 * Wraps a Meade DSI imager behind CameraInterface. DeviceList probes the driver's imager names,
 * and Connect initializes one and sets the sensor geometry from the model name it reports. Connect
 * also subscribes DSINewImage to the driver's new-image event. StartExposure copies the stored
 * offset, gain, gamma and auto-stretch values to the driver, starts imaging, and then blocks until
 * DSINewImage sets imageFired or the driver reports Idle. DSINewImage converts the driver's
 * double-valued frame into a normalized single-plane FloatImage through RawBW. Values edited in
 * the modeless DsiConfig dialog come back through DsiConfigChange and are used from the next
 * exposure on.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using RENLALIO.Camera.Interfaces;
using Meade.Imager;
using Meade.Imaging;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;
using MelriTo.dialogs;

namespace RENLALIO.Camera.Drivers
{
    public class DSICam : CameraInterface
    {
        /// <summary>
        /// Driver instance for the connected imager; Disconnect disposes it and puts a fresh DSI in
        /// its place, so a reference kept elsewhere can point to a disposed driver.
        /// </summary>
        private AImager dsidrv;
        string[] camlist;   //list of cams from DSI
        /// <summary>
        /// Each entry is an object[] of { "MeadeDSI", driver name, index into camlist, false },
        /// added only for names that initialized during DeviceList.
        /// </summary>
        public ArrayList cameraList;
        private FloatImage img;
        /// <summary>
        /// Cleared by StartExposure before imaging starts and set by DSINewImage once a frame has
        /// been handled; the wait loop in StartExposure ends on it.
        /// </summary>
        bool imageFired;
        /// <summary>
        /// Reset to 0.5, 0.5 and 1.0 on every successful Connect, replaced by DsiConfigChange, and
        /// written to the driver at the start of each exposure.
        /// </summary>
        private double Offset, Gain, Gamma;
        private bool AutoStretch;

        /// <summary>
        /// -1 means no device is selected; Connect() then falls back to device 0.
        /// </summary>
        private int idDevice;
        private int binX, binY;
        private eCameraStatus camState;
        private ePulseDir currentPulse; //current pulse direction
        private int channels;
        private string strId;
        private int height;
        private bool imageReady;
        private bool isConnected;
        private bool isGuiding;
        private string lastError;
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private int maxBinX, maxBinY;
        private double pixelSizeX, pixelSizeY;
        private Rectangle lastSubframeRegion, subframeRegion;
        private bool subframe;
        private int width;

        /// <summary>
        /// Configuration dialog, kept between SetupDialog calls so the same window is shown again.
        /// </summary>
        DsiConfig frm;
        
        /// <summary>
        /// Builds the driver and enumerates devices at once, so constructing the object initializes
        /// every listed imager in turn; the 640x480 geometry holds only until a Connect succeeds.
        /// </summary>
        public DSICam()
        {
            // default some variables
            idDevice = -1;

            dsidrv = new DSI();
            // Must follow the creation of dsidrv, because DeviceList asks that driver for the
            // imager names.
            cameraList = DeviceList();

            strId = "DSI";

            width = 640;
            height = 480;
            channels = 1;
            binX = 1;
            binY = 1;
            maxBinX = 1;
            maxBinY = 1;
            pixelSizeX = 5.4;
            pixelSizeY = 5.4;
            img = null;
            isConnected = false;
            imageReady = false;
            subframe = false;
            lastSubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        #region ASCOM Interface
        /// <summary>
        /// Setting this does not connect; it only chooses which device a later Connect() call
        /// opens.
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

        /// <summary>
        /// Moves through NotConnected, CameraIdle, CameraExposing, CameraDownload and CameraError
        /// as Connect, StartExposure, DSINewImage/RawBW and Disconnect run.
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
                return false;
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
                return false;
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
                return false;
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
                return channels;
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
                return;
            }
        }

        public double CoolerPower
        {
            get
            {
                return 0.0;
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

        /// <summary>
        /// RawBW reuses the same FloatImage while the size and plane count stay the same, so a
        /// caller holding this reference sees its pixels overwritten by the next frame.
        /// </summary>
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
                return;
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
            }
        }
        /// <summary>
        /// When true, DSINewImage keeps the current width, height and regions instead of taking
        /// them from the incoming frame.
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

        public int Width
        {
            get
            {
                return width;
            }
        }

        /// <summary>
        /// Sets the state to idle straight after asking the driver to abort, without waiting for
        /// the driver to confirm.
        /// </summary>
        public void AbortExposure()
        {
            dsidrv.AbortImaging();
            camState = eCameraStatus.CameraIdle;
        }

        /// <summary>
        /// Reconnects to the last chosen device when one is set, otherwise to the first entry.
        /// </summary>
        public void Connect()
        {
            // connect using the current or default (first) device
            if (idDevice >= 0)
                Connect(idDevice);
            else
                Connect(0);
        }

        /// <summary>
        /// The id is checked only against the number of devices that initialized, but it selects
        /// the imager name from camlist.
        /// </summary>
        public void Connect(int camid)
        {
            // connect using the specified device
            if (camid >= cameraList.Count)
                return;

            // Disconnecting first gives this connection a fresh driver, because Disconnect
            // replaces dsidrv.
            if (isConnected)
                Disconnect();

            // Description now returns the imager name string that was passed to InitImager.
            strId = camlist[camid];
            idDevice = camid;

            AImager.ErrorCode a = dsidrv.InitImager(strId);
            if (a == AImager.ErrorCode.Success)
            {

                // The upper-cased model name picks the sensor size; for example "dsi_pro_2"
                // becomes DSI_PRO_2, which gives 752x582 with 8.3 by 8.6 pixels. Any name not
                // listed gets the DSI1 values.
                switch (dsidrv.Name.ToUpper())
                {
                    // Computes the rest of the camera info
                    case "DSI1":
                    case "DSI_PRO_1":
                        width = 648;
                        height = 488;
                        pixelSizeX = 7.5;
                        pixelSizeY = 7.5;
                        break;
                    case "DSI2":
                    case "DSI_PRO_2":
                        width = 752;
                        height = 582;
                        pixelSizeX = 8.3;
                        pixelSizeY = 8.6;
                        break;
                    case "DSI3":
                    case "DSI_PRO_3":
                        width = 1360;
                        height = 1024;
                        pixelSizeX = 6.45;
                        pixelSizeY = 6.45;
                        break;
                    default:
                        width = 648;
                        height = 488;
                        pixelSizeX = 7.5;
                        pixelSizeY = 7.5;
                        break;
                }

                // The subframe regions are reset to the full sensor of the model that was just
                // detected.
                lastSubframeRegion = new Rectangle(0, 0, width, height);
                subframeRegion = new Rectangle(0, 0, width, height);

                binX = 1;
                binY = 1;
                maxBinX = 1;
                maxBinY = 1;

                // Defaults are restored on every connect, so values picked in the dialog during an
                // earlier connection are not kept.
                Offset = 0.5;
                Gain = 0.5;
                Gamma = 1.0;
                AutoStretch = true;

                dsidrv.ADCSelect = AImager.ADCtype.ADC_16Bit;

                //Setup for auto-sync event.
                dsidrv.OnNewImage += new AImager.ImageHandler(DSINewImage);

                // The event handler is attached to the current dsidrv. Because Disconnect replaces
                // that object, each new connection subscribes its own fresh driver.
                isConnected = true;
                camState = eCameraStatus.CameraIdle;
            }
            else
            {
                // After a failed init no device is selected, and LastError holds the message until
                // the next failure overwrites it.
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Initializes a temporary DSI for each name the driver lists and records only those that
        /// succeed. The third element keeps the original camlist index, so the indexes can skip
        /// numbers when an init fails. Each temporary driver is disposed whether or not its init
        /// succeeded.
        /// </summary>
        public ArrayList DeviceList()
        {
            camlist = dsidrv.ImagerList();
            cameraList = new ArrayList();

            for (int i = 0; i < camlist.Length; i++)
            {
                AImager drv = new DSI();
                if (drv.InitImager(camlist[i]) == AImager.ErrorCode.Success)
                {
                    cameraList.Add(new object[] { "MeadeDSI", drv.Name, i, false });
                    drv.disconnect();
                }
                drv.Dispose();
            }
            return cameraList;
        }

        /// <summary>
        /// isConnected is cleared before the driver calls, so DSINewImage returns early for any
        /// image event that arrives during teardown. Driver errors on abort, stop or disconnect are
        /// swallowed. The state and guiding flag are reset even when nothing was connected.
        /// </summary>
        public void Disconnect()
        {
            if (isConnected)
            {
                isConnected = false;
                try
                {
                    dsidrv.AbortImaging();
                    dsidrv.StopImaging();
                    dsidrv.disconnect();
                }
                catch
                { }

                dsidrv.Dispose();
                dsidrv = new DSI();
                idDevice = -1;
            }

            camState = eCameraStatus.NotConnected;
            isGuiding = false;
        }

        /// <summary>
        /// Makes a new dialog when none exists or when its Text is empty, and fills it with the
        /// current values. Show is modeless, so OK is returned at once and edits arrive later
        /// through configEvent and DsiConfigChange.
        /// </summary>
        public DialogResult SetupDialog()
        {
            if (frm == null || (frm != null && frm.Text == ""))
            {
                frm = new DsiConfig();
                frm.configEvent += new ConfigEvent(DsiConfigChange);
            }
            frm.CameraName = dsidrv.Name;
            frm.Gain = Gain;
            frm.Offset = Offset;
            frm.Gamma = Gamma;
            frm.AutoStretch = AutoStretch;
            frm.Show();
            return DialogResult.OK;
        }

        /// <summary>
        /// The sender is cast to DsiConfig, so any other sender throws. The new values take effect
        /// at the next StartExposure, not during a running exposure.
        /// </summary>
        public void DsiConfigChange(object sender)
        {
            Gain = ((DsiConfig)sender).Gain;
            Offset = ((DsiConfig)sender).Offset;
            Gamma = ((DsiConfig)sender).Gamma;
            AutoStretch = ((DsiConfig)sender).AutoStretch;
        }

        /// <summary>
        /// Duration is in milliseconds and the driver gets seconds; for example 2500 becomes 2.5.
        /// The calling thread blocks, checking every 10 ms. The method returns true only if
        /// DSINewImage converted a frame. It returns false when not connected, when an exception is
        /// swallowed here, or when the driver went Idle before the event arrived.
        /// </summary>
        public bool StartExposure(double Duration, bool light)
        {
            if (!isConnected)
                return false;

            imageReady = false;
            try
            {
                camState = eCameraStatus.CameraWaiting;
                lastExposureDuration = Duration;
                camState = eCameraStatus.CameraExposing;
                lastStartTime = DateTime.Now;

                dsidrv.Offset = Offset;
                dsidrv.Gain = Gain;
                dsidrv.Gamma = Gamma;
                dsidrv.AutoStretch = AutoStretch;

                // Divided by 1000.0 so a value such as 250 becomes 0.25 s and not 0.
                dsidrv.ExposureTime = Duration / 1000.0;

                imageFired = false;
                dsidrv.BeginImaging(false);
                // Either condition ends the wait: the event handler finished (imageFired), or the
                // driver stopped on its own (Idle).
                while ((!imageFired) && (dsidrv.ImagerStatus != AImager.ImagerStatusType.Idle))
                {
                    System.Threading.Thread.Sleep(10);
                }

            }
            catch { }

            return imageReady;
        }

        public void StopExposure()
        {
            dsidrv.StopImaging();            
        }
        public void StartGuider()
        {
        }
        public void StopGuider()
        {
        }
        public void PulseGuide(ePulseDir Direction, int Duration)
        {
        }
        public void PulseGuide(ePulseDir Direction, int DurationRA, int DurationDC)
        {
        }
        public void Move(ePulseDir direction)
        {
        }
        public void ReleaseMove()
        {
        }
        public void SetGuideRates(eMoveRate rate)
        {
        }

        #endregion

        #region private DSI routines
        /// <summary>
        /// Runs when the driver raises its new-image event and does nothing once disconnected.
        /// Without subframe, the frame's own size becomes the camera size before conversion, so
        /// RawBW reads exactly width by height pixels. An exception clears imageReady and is stored
        /// in LastError, but imageFired is still set so StartExposure stops waiting.
        /// </summary>
        private void DSINewImage(object sender, ImageEventArgs e)
        {

            if (!isConnected)
                return;

            try
            {
                MeadeImage LastImage = e.theImage;

                camState = eCameraStatus.CameraDownload;

                if (!subframe)
                {
                    width = LastImage.Width;
                    height = LastImage.Height;
                    lastSubframeRegion = new Rectangle(0, 0, width, height);
                    subframeRegion = new Rectangle(0, 0, width, height);
                }
                
                RawBW(ref LastImage);

                imageReady = true;
            }
            catch (Exception ex)
            {
                imageReady = false;
                lastError = ex.Message;
            }
            imageFired = true;
        }

        /// <summary>
        /// Converts the driver's single-plane double buffer into img while holding a lock on the
        /// MeadeImage. Each sample is multiplied by 1/MaxIntensity and clamped to [0,1]. For
        /// example, with MaxIntensity 65535, a value of 32767.5 becomes 0.5 and 70000 becomes 1.
        /// Each row starts Pitch doubles after the previous one, and Sum gets the total of every
        /// stored value.
        /// </summary>
        protected unsafe void RawBW(ref MeadeImage lastImage)
        {
            camState = eCameraStatus.CameraDownload;
            double* MyDblPtr;
            double value;
            double dmax;
            float fvalue;
            float[] sum;
            double* pxl;
            int row, pos, idx;
            bool gotLock = false;
            MeadeImage lockTest = null;
            try
            {
                // The object is saved in lockTest so that Exit releases the same object that was
                // locked, even if the ref parameter is later reassigned.
                System.Threading.Monitor.Enter(lockTest = lastImage,  ref gotLock);

                MyDblPtr = null;
                // The buffer is replaced only when the size or plane count changes; otherwise the
                // previous frame's array is overwritten in place.
                if ((img == null) || (width != img.Width) || (height != img.Height) || (img.ColorPlanes != 1))
                {
                    if (img != null)
                        img.Dispose();
                    img = new FloatImage(width, height, 1);
                }

                // Taking the reciprocal once means each pixel needs a multiply instead of a
                // divide.
                dmax = 1.0 / lastImage.MaxIntensity;

                sum = new float[1];

                // From here on, pointer arithmetic on a double* moves by whole samples, so pos and
                // Pitch count doubles, not bytes.
                MyDblPtr = (double*)lastImage.ImageData.ToPointer();
                pxl = null;
                row = 0;
                pos = 0;
                idx = 0;
                while (row < height)
                {
                    // Row starts follow Pitch, but only the first width samples of each row are
                    // read, so any padding past the row width is skipped.
                    pxl = MyDblPtr + pos;
                    for (int col = 0; col < width; col++)
                    {
                        value = *pxl++;
                        // Clamping keeps negative or over-range samples inside 0..1; for example
                        // -5 becomes 0.
                        fvalue = (float)Math.Max(0, Math.Min(1, value * dmax));
                        img.Data[idx++] = fvalue;
                        sum[0] += fvalue;
                    }
                    row++;
                    pos += lastImage.Pitch;
                }

                // Sum is a one-element array so it has the same shape as the three-plane sums that
                // RawColor produces.
                img.Sum = sum;

                camState = eCameraStatus.CameraIdle;
                imageReady = true;
            }
            finally
            {
                if (gotLock) System.Threading.Monitor.Exit(lockTest);
            }
        }

        /// <summary>
        /// Same scaling, clamping and pitch stepping as RawBW, but it reads three plane buffers and
        /// writes three floats per pixel into one interleaved array.
        /// </summary>
        protected unsafe void RawColor(ref MeadeImage lastImage)
        {
            camState = eCameraStatus.CameraDownload;
            double* MyDblPtrRed, MyDblPtrGrn, MyDblPtrBlu;
            double value;
            double dmax;
            float fvalue;
            float[] sum;
            double* pxlRed, pxlGrn, pxlBlu;
            int row, pos, idx;
            bool gotLock = false;
            MeadeImage lockTest = null;
            try
            {
                System.Threading.Monitor.Enter(lockTest = lastImage, ref gotLock);

                MyDblPtrRed = null; MyDblPtrGrn = null; MyDblPtrBlu = null;

                // A three-plane image is needed, so a one-plane buffer left by RawBW is replaced
                // here.
                if ((img == null) || (width != img.Width) || (height != img.Height) || (img.ColorPlanes != 3))
                {
                    if (img != null)
                        img.Dispose();
                    img = new FloatImage(width, height, 3);
                }

                dmax = 1.0 / lastImage.MaxIntensity;

                sum = new float[3];

                MyDblPtrRed = (double*)lastImage.ImageDataRed.ToPointer();
                MyDblPtrGrn = (double*)lastImage.ImageDataGreen.ToPointer();
                MyDblPtrBlu = (double*)lastImage.ImageDataBlue.ToPointer();
                pxlRed = null; pxlGrn = null; pxlBlu = null;
                row = 0;
                pos = 0;
                idx = 0;
                while (row < height)
                {
                    // The three plane pointers share one row offset, because all three planes are
                    // stepped by the same Pitch.
                    pxlRed = MyDblPtrRed + pos;
                    pxlGrn = MyDblPtrGrn + pos;
                    pxlBlu = MyDblPtrBlu + pos;

                    for (int col = 0; col < width; col++)
                    {
                        // Each pixel is written as blue, green, red, so sum[0] holds blue and
                        // sum[2] holds red.
                        value = *pxlBlu++;
                        fvalue = (float)Math.Max(0, Math.Min(1, value * dmax));
                        img.Data[idx++] = fvalue;
                        sum[0] += fvalue;
                        value = *pxlGrn++;
                        fvalue = (float)Math.Max(0, Math.Min(1, value * dmax));
                        img.Data[idx++] = fvalue;
                        sum[1] += fvalue;
                        value = *pxlRed++;
                        fvalue = (float)Math.Max(0, Math.Min(1, value * dmax));
                        img.Data[idx++] = fvalue;
                        sum[2] += fvalue;
                    }
                    row++;
                    pos += lastImage.Pitch;
                }
                img.Sum = sum;
                camState = eCameraStatus.CameraIdle;
                imageReady = true;
            }
            finally
            {
                if (gotLock) System.Threading.Monitor.Exit(lockTest);
            }
        }
        #endregion
    }
}
