/*
 * Drives an Artemis/Atik camera through the native ArtemisCCD.dll API and exposes it as a
 * CameraInterface with exposure, subframe, binning and guide-port control. Connect opens a native
 * handle and reads the sensor properties into CamProperties. StartExposure sets binning, subframe
 * and amplifier, starts the exposure, then blocks in DownloadImage until the frame has been read
 * into a FloatImage scaled to 0..1. camState goes from CameraIdle through CameraWaiting,
 * CameraExposing and CameraDownload back to CameraIdle, and AbortExposure or StopExposure called
 * from another thread end the wait by setting it back to CameraIdle. Guide requests become timed
 * pulse lists that run on thread-pool threads, one list at a time under pulseLock.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using RENLALIO.Imaging;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.Camera.Drivers {
    public class Atik: CameraInterface {
        
        /// <summary>
        /// Result codes of the native calls; ARTEMIS_OK is the only one compared against here, as
        /// the success value of ArtemisGetDescription in Connect and DeviceList.
        /// </summary>
        enum ARTEMISERROR {
            ARTEMIS_OK = 0,
            ARTEMIS_INVALID_PARAMETER,
            ARTEMIS_NOT_CONNECTED,
            ARTEMIS_NOT_IMPLEMENTED,
            ARTEMIS_NO_RESPONSE,
            DRIVER_NOT_FOUND
        };

        enum ARTEMISPRECHARGEMODE {
            PRECHARGE_NONE = 0,
            PRECHARGE_ICPS,
            PRECHARGE_FULL
        };

        /// <summary>
        /// Bit flags for ArtemisSetProcessing; values can be OR-ed, and passing 0 turns all of them
        /// off, as DeinterlaceOff does.
        /// </summary>
        enum ARTEMISPROCESSING {
            ARTEMIS_PROCESS_LINEARISE	= (1 << 0),
            ARTEMIS_PROCESS_VBE			= (1 << 1)
        };

        enum ARTEMISSENDMSG
        {
            ARTEMIS_LE_LOW = 0,
            ARTEMIS_LE_HIGH = 1,
            ARTEMIS_GUIDE_NORTH = 10,
            ARTEMIS_GUIDE_SOUTH = 11,
            ARTEMIS_GUIDE_EAST = 12,
            ARTEMIS_GUIDE_WEST = 13,
            ARTEMIS_GUIDE_STOP = 14
        }

        enum ARTEMISCAMERASTATE
        {
            CAMERA_ERROR = -1,
            CAMERA_IDLE = 0,
            CAMERA_WAITING = 1,
            CAMERA_EXPOSING = 2,
            CAMERA_READING = 3,
            CAMERA_DOWNLOADING = 4,
            CAMERA_FLUSHING = 5
        }

        /// <summary>
        /// Filled by ArtemisProperties through a ref parameter, so field order and sizes must stay
        /// as the library writes them; the two fixed char buffers are stored inline in the struct,
        /// which is why it needs unsafe code. Connect copies the pixel counts and sizes out of it,
        /// StartExposure uses nPixelsX and nPixelsY for the full-frame request, and the deinterlace
        /// methods check bInterlacedCCD.
        /// </summary>
        struct ARTEMISPROPERTIES 
	    {
            public int   Protocol;
		    public int	 nPixelsX;
		    public int	 nPixelsY;
            public float PixelMicronsX;
            public float PixelMicronsY;
            public bool  bInterlacedCCD;
            public bool  bHasFIFO;
		    unsafe public fixed char Description[40];
            unsafe public fixed char Manufacturer[40];
	    };

        /// <summary>
        /// Every DllImport in the class binds to this library name; it is loaded on the first
        /// native call, so a missing library shows up as an exception at that point, which Connect
        /// catches and reports as a failed connection.
        /// </summary>
        private const string dllName = "ArtemisCCD.dll";

        /// <summary>
        /// Native camera handle returned by ArtemisConnect; null means no open camera, and most
        /// methods check it before calling the library. Disconnect closes it and sets it back to
        /// null.
        /// </summary>
        private unsafe void* hCam;
        /// <summary>
        /// Last downloaded frame; DownloadImage reuses it when the new frame has the same width and
        /// height, and disposes and replaces it otherwise.
        /// </summary>
        private FloatImage img;
        private ARTEMISPROPERTIES CamProperties;

        /// <summary>
        /// Index of the connected device, or -1 when none; Connect() with no argument falls back to
        /// device 0 when this is negative.
        /// </summary>
        private int idDevice;
        private int binX;
        private int binY;
        /// <summary>
        /// Driver-side state; the native ARTEMISCAMERASTATE is never read, so this changes only
        /// through this class's methods. DownloadImage checks it to learn whether an exposure was
        /// aborted or stopped while it waited.
        /// </summary>
        private eCameraStatus camState;
        private ePulseDir currentPulse;
        /// <summary>
        /// Held by PulseThread for a whole pulse list, so pulse lists queued by overlapping
        /// PulseGuide calls run one at a time.
        /// </summary>
        private readonly object pulseLock = new object();
        private int channels;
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
        /// lastsubframeRegion is copied after each download; subframeRegion is the requested region
        /// in binned pixels, which StartExposure multiplies by the bin factors before sending it to
        /// the camera.
        /// </summary>
        private Rectangle lastsubframeRegion;
        private Rectangle subframeRegion;
        private bool subframe;
        private int width;
        /// <summary>
        /// Axis numbers that Move passes to ArtemisGuide; North keeps the int default of 0.
        /// </summary>
        int North;
        int South = 1; 
        int East = 2;
        int West = 3; 

        [DllImport(dllName, EntryPoint = "ArtemisAPIVersion")]
        static extern int ArtemisAPIVersion();

        [DllImport(dllName, EntryPoint = "ArtemisDeviceName")]
        static extern bool ArtemisDeviceName(int Device, [MarshalAs(UnmanagedType.VBByRefStr)]ref string lpszName);
        
        [DllImport(dllName, EntryPoint = "ArtemisDeviceSerial")]
        static extern bool ArtemisDeviceSerial(int Device, [MarshalAs(UnmanagedType.VBByRefStr)]ref string lpszSerial);
        
        [DllImport(dllName, EntryPoint = "ArtemisDeviceIsCamera")]
        static extern bool ArtemisDeviceIsCamera(int Device);
       
        [DllImport(dllName, EntryPoint = "ArtemisDisconnect")]
        static extern unsafe bool ArtemisDisconnect(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisConnect")]
        static extern unsafe void* ArtemisConnect(int Device);

        [DllImport(dllName, EntryPoint = "ArtemisDisconnectAll")]
        static extern bool ArtemisDisconnectAll();
        
        [DllImport(dllName, EntryPoint = "ArtemisIsConnected")]
        static extern unsafe bool ArtemisIsConnected(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisProperties")]
        static extern unsafe int ArtemisProperties(void* hCam, ref ARTEMISPROPERTIES pProp);
        
        [DllImport(dllName, EntryPoint = "ArtemisSetupDialog")]
        static extern int ArtemisSetupDialog();
        
        [DllImport(dllName, EntryPoint = "ArtemisAbortExposure")]
        static extern unsafe int ArtemisAbortExposure(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisSubframePos")]
        static extern unsafe int ArtemisSubframePos(void* hCam, int x, int y);
        
        [DllImport(dllName, EntryPoint = "ArtemisSubframeSize")]
        static extern unsafe int ArtemisSubframeSize(void* hCam, int w, int h);
        
        [DllImport(dllName, EntryPoint = "ArtemisSubframe")]
        static extern unsafe int ArtemisSubframe(void* hCam, int x, int y, int w, int h);
        
        [DllImport(dllName, EntryPoint = "ArtemisGetSubframe")]
        static extern unsafe int ArtemisGetSubframe(void* hCam, int* x, int* y, int* w, int* h);
        
        [DllImport(dllName, EntryPoint = "ArtemisBin")]
        static extern unsafe int ArtemisBin(void* hCam, int x, int y);
        
        [DllImport(dllName, EntryPoint = "ArtemisGetBin")]
        static extern unsafe int ArtemisGetBin(void* hCam, int* x, int* y);
        
        [DllImport(dllName, EntryPoint = "ArtemisPrechargeMode")]
        static extern unsafe int ArtemisPrechargeMode(void* hCam, int mode);
        
        [DllImport(dllName, EntryPoint = "ArtemisClearVRegs")]
        static extern unsafe int ArtemisClearVRegs(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisFIFO")]
        static extern unsafe int ArtemisFIFO(void* hCam, bool bEnable);
        
        [DllImport(dllName, EntryPoint = "ArtemisStartExposure")]
        static extern unsafe int ArtemisStartExposure(void* hCam, float Seconds);
        
        [DllImport(dllName, EntryPoint = "ArtemisStopExposure")]
        static extern unsafe int ArtemisStopExposure(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisGetImageArray")]
        static extern unsafe int ArtemisGetImageArray(void* hCam, ushort* pImageArray);
        
        [DllImport(dllName, EntryPoint = "ArtemisGetImageData")]
        static extern unsafe int ArtemisGetImageData(void* hCam, ref int x, ref int y, ref int w, ref int h, ref int binx, ref int biny);
        
        [DllImport(dllName, EntryPoint = "ArtemisReflash")]
        static extern unsafe int ArtemisReflash(void* hCam, string objfile);
        
        [DllImport(dllName, EntryPoint = "ArtemisGetAmplifierSwitched")]
        static extern unsafe bool ArtemisGetAmplifierSwitched(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisSetAmplifierSwitched")]
        static extern unsafe int ArtemisSetAmplifierSwitched(void* hCam, bool bSwitched);
        
        [DllImport(dllName, EntryPoint = "ArtemisLastExposureDuration")]
        static extern unsafe float ArtemisLastExposureDuration(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisExposureTimeRemaining")]
        static extern unsafe float ArtemisExposureTimeRemaining(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisLastStartTime")]
        static extern unsafe IntPtr ArtemisLastStartTime(void* hCam);
        
        [DllImport(dllName, EntryPoint = "ArtemisImageReady")]
        static extern unsafe bool ArtemisImageReady(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisStopGuiding")]
        static extern unsafe int ArtemisStopGuiding(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisPulseGuide")]
        static extern unsafe int ArtemisPulseGuide(void* hCam, int axis, int milli);

        [DllImport(dllName, EntryPoint = "ArtemisGuide")]
        static extern unsafe int ArtemisGuide(void* hCam, int axis);

        [DllImport(dllName, EntryPoint = "ArtemisHighPriority")]
        static extern unsafe int ArtemisHighPriority(void* hCam, bool bHigh);

        [DllImport(dllName, EntryPoint = "ArtemisCameraState")]
        static extern unsafe int ArtemisCameraState(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisDownloadPercent")]
        static extern unsafe int ArtemisDownloadPercent(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisImageBuffer")]
        static extern unsafe void* ArtemisImageBuffer(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisAmplifier")]
        static extern unsafe int ArtemisAmplifier(void* hCam, bool bOn);

        [DllImport(dllName, EntryPoint = "ArtemisWebcamLE")]
        static extern unsafe int ArtemisWebcamLE(void* hCam, bool bHigh);

        [DllImport(dllName, EntryPoint = "ArtemisReset")]
        static extern unsafe int ArtemisReset(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisGetProcessing")]
        static extern unsafe int ArtemisGetProcessing(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisSetProcessing")]
        static extern unsafe int ArtemisSetProcessing(void* hCam, int options);


        // Peripheral communication
        // 
        // Send and receive up to 44 bytes of control data

        [DllImport(dllName, EntryPoint = "ArtemisPeripheral", CharSet = CharSet.Ansi)]
        static extern unsafe int ArtemisPeripheral(void* hCam, int PeripheralID, char* pSendData, char* pRecvData);

        // Diagnostics
        //
        // This set of commands are only intended for diagnostic use

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticPing")]
        static extern unsafe int ArtemisDiagnosticPing(void* hCam, int send);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticPingFIFO")]
        static extern unsafe int ArtemisDiagnosticPingFIFO(void* hCam, int send);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticRunCCD")]
        static extern unsafe int ArtemisDiagnosticRunCCD(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticPrecharge")]
        static extern unsafe int ArtemisDiagnosticPrecharge(void* hCam);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticConnect")]
        static extern unsafe void* ArtemisDiagnosticConnect(int Device);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticCommand")]
        static extern unsafe int ArtemisDiagnosticCommand(void* hCam, int cmd);

        [DllImport(dllName, EntryPoint = "ArtemisDiagnosticUSBError")]
        static extern unsafe int ArtemisDiagnosticUSBError(void* hCam);

        //
        // Not supported below here
        //
        [DllImport(dllName, EntryPoint = "ArtemisSendMessage")]
        static extern int ArtemisSendMessage(int msg, int unit);

        [DllImport(dllName, EntryPoint = "ArtemisSendPeripheralMessage")]
        static unsafe extern int ArtemisSendPeripheralMessage(int peripheral, char *send, char *recv, int unit);

        [DllImport(dllName, EntryPoint = "ArtemisGetDescription")]
        static extern int ArtemisGetDescription([MarshalAs(UnmanagedType.VBByRefStr)]ref string recv, int info, int unit);

        [DllImport(dllName, EntryPoint = "ArtemisLoadDLL")]
        static unsafe extern bool ArtemisLoadDLL(char* FileName);

        [DllImport(dllName, EntryPoint = "ArtemisUnLoadDLL")]
        static extern void ArtemisUnLoadDLL();

        /// <summary>
        /// These defaults stand until Connect reads the real sensor size and pixel pitch; maxBinX
        /// and maxBinY stay 1 until a connection raises them to 3.
        /// </summary>
        public Atik() {
            idDevice = -1;
            strId = "Artemis/Atik";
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
            // Both regions start as the full default 640 x 480 frame at offset 0,0.
            lastsubframeRegion = new Rectangle(0, 0, width, height);
            subframeRegion = new Rectangle(0, 0, width, height);
            subframe = false;
            lastError = "";
            camState = eCameraStatus.NotConnected;
            isConnected = false;
            isGuiding = false;
            currentPulse = ePulseDir.None;
        }

        #region Propriedades
        public int ActiveDevice {
            get { return idDevice; }
            set { idDevice = value; }
        }

        public int BinX {
            get { return binX; }
            set { binX = value; }
        }

        public int BinY {
            get { return binY; }
            set { binY = value; }
        }

        public eCameraStatus CameraState {
            get { return camState; }
        }

        /// <summary>
        /// The capability flags are fixed constants and are not queried from the camera; the
        /// cooling and temperature members below likewise return 0 or false and ignore assignments.
        /// </summary>
        public bool CanAbortExposure {
            get { return true; }
        }

        public bool CanAsymmetricBin {
            get { return false;}
        }

        public bool CanAutoguide {
            get { return true; }
        }

        public bool CanGetCoolerPower {
            get { return false; }
        }

        public bool CanPulseGuide {
            get { return true; }
        }

        public bool CanSetCCDTemperature {
            get { return false; }
        }

        public bool CanStopExposure {
            get { return true; }
        }

        public bool CanSubFrame {
            get { return true; }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public double CCDTemperature {
            get { return 0; }
        }

        public int Channels {
            get { return channels; }
        }

        public bool CoolerOn {
            set {}
            get { return false; }
        }

        public double CoolerPower {
            get { return 0; }
        }

        public string Description {
            get { return strId; }
            set { strId = value; }
        }

        public double ElectronsPerADU {
            get { return 0; }
        }

        public double FullWellCapacity {
            get { return 0; }
        }

        public bool HasShutter {
            get { return false; }
        }

        public double HeatSinkTemperature {
            get { return 0; }
        }

        public int Height {
            get { return height; }
        }

        public FloatImage Image {
            get { return img; }
        }

        public bool ImageReady {
            get {return imageReady; }
        }

        public bool IsConnected {
            get { return isConnected; }
        }

        public bool IsGuiding {
            get { return isGuiding; }
        }

        public string LastError {
            get { return lastError; }
        }

        /// <summary>
        /// Holds the value passed to StartExposure, in milliseconds, and not a duration measured by
        /// the library.
        /// </summary>
        public double LastExposureDuration {
            get { return lastExposureDuration; }
        }

        public unsafe DateTime LastStartTime {
            get {
                if (isConnected && hCam != null) {

                    // The string returned by the library is not used. While connected, this
                    // returns the time recorded when the exposure was started.
                    ArtemisLastStartTime(hCam);
                    return lastStartTime;
                }
                return lastStartTime;
            }
        }

        /// <summary>
        /// Fixed at 65536, which matches the 1/65536 scale DownloadImage uses to map raw 16-bit
        /// values into 0..1.
        /// </summary>
        public int MaxADU {
            get { return 65536;}
        }

        public int MaxBinX {
            get { return maxBinX; }
        }

        public int MaxBinY {
            get { return maxBinY; }
        }

        public double PixelSizeX {
            set { pixelSizeX = value; }
            get { return pixelSizeX; }
        }

        public double PixelSizeY {
            get { return pixelSizeY; }
            set { pixelSizeY = value; }
        }

        public double SetCCDTemperature {
            get { return 0; }
            set { }
        }

        public Rectangle LastSubframeRegion {
            get { return lastsubframeRegion; }
        }

        public Rectangle SubframeRegion {
            get { return subframeRegion; }
            set { subframeRegion = value; }
        }

        public bool Subframe {
            get { return subframe; }
            set { subframe = value; }
        }

        public int Width {
            get { return width; }
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Sends ArtemisAbortExposure and sets the state back to CameraIdle, which also makes a
        /// DownloadImage waiting on another thread give up without reading a frame; it does nothing
        /// once the download has started or when no handle is open.
        /// </summary>
        public unsafe void AbortExposure() {
            if (hCam != null) {
                if (camState != eCameraStatus.CameraDownload) {
                    ArtemisAbortExposure(hCam);
                    camState = eCameraStatus.CameraIdle;
                }
            }
        }

        /// <summary>
        /// Uses the remembered device index, or device 0 after a Disconnect has reset it to -1.
        /// </summary>
        public void Connect() {
            if (idDevice >= 0) {
                Connect(idDevice);
            } else {
                Connect(0);
            }
        }

        /// <summary>
        /// Any open camera is disconnected first, so at most one handle is held. On success the
        /// sensor geometry replaces the defaults, binning resets to 1x1 and the state becomes
        /// CameraIdle; on a null handle or any exception the index is cleared, the state becomes
        /// CameraError and LastError is set.
        /// </summary>
        public unsafe void Connect(int camid) {
            if (isConnected) {
                Disconnect();
            }
            try {
                hCam = ArtemisConnect(camid);
                if (hCam != null) {
                    // A buffer of 40 spaces for the library to write into; the description is kept
                    // up to its first NUL character.
                    string desc = new string(' ', 40);
                    if (ArtemisGetDescription(ref desc, 1, camid) == (int)ARTEMISERROR.ARTEMIS_OK)
                    {
                        strId = desc.Remove(desc.IndexOf("\0"));
                    }
                    ArtemisProperties(hCam, ref CamProperties);
                    width = CamProperties.nPixelsX;
                    height = CamProperties.nPixelsY;
                    pixelSizeX = CamProperties.PixelMicronsX;
                    pixelSizeY = CamProperties.PixelMicronsY;
                    channels = 1;
                    binX = 1; binY = 1;
                    // Maximum binning is set to 3 on both axes, whatever the sensor properties
                    // say.
                    maxBinX = 3; maxBinY = 3;
                    idDevice = camid;
                    isConnected = true;
                    camState = eCameraStatus.CameraIdle;
                } else {
                    idDevice = -1;
                    isConnected = false;
                    camState = eCameraStatus.CameraError;
                    lastError = "Could not connect to camera";
                }                
            } catch {
                idDevice = -1;
                isConnected = false;
                camState = eCameraStatus.CameraError;
                lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Probes device indices 0 to 9 by connecting to each in turn and reading its description;
        /// each hit becomes an object array of an "ART" tag, the description, the index and true.
        /// Because Connect closes any open camera and each probe ends with Disconnect, the driver
        /// is left disconnected with idDevice -1 afterwards. Indices that fail to connect, or whose
        /// description call fails, are skipped.
        /// </summary>
        public ArrayList DeviceList() {
            ArrayList clist = new ArrayList();
            // The same buffer is reused for every device.
            string strDesc = new string(' ', 40);
            for (int i = 0; i < 10; i++) {
                Connect(i);
                if (isConnected) {
                    if (ArtemisGetDescription(ref strDesc, 1, i) == (int)ARTEMISERROR.ARTEMIS_OK) {
                        clist.Add(new object[] { "ART", strDesc.Remove(strDesc.IndexOf("\0")), i, true });
                    }
                    Disconnect();
                }
            }
            return clist;
        }

        /// <summary>
        /// Closes the handle if one is open, and in every case resets the index to -1 and the state
        /// to NotConnected, even when no handle was held.
        /// </summary>
        public unsafe void Disconnect() {
            if (hCam != null) {
                ArtemisDisconnect(hCam);
                hCam = null;
            }
            idDevice = -1;
            isConnected = false;
            camState = eCameraStatus.NotConnected;
        }

        /// <summary>
        ///  This camera does not support a setup dialog
        /// </summary>
        /// <returns></returns>
        public DialogResult SetupDialog() {            
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Blocks until the frame is downloaded or the exposure is ended. Duration is in
        /// milliseconds and is converted to seconds for the library, so 5000 becomes 5.0 s. It
        /// returns true once DownloadImage returns, whether or not a frame was read; with no handle
        /// it resets the driver through Disconnect and returns false.
        /// </summary>
        public unsafe bool StartExposure(double Duration, bool light) {
            if (hCam != null) {
                camState = eCameraStatus.CameraWaiting;
                lastExposureDuration = Duration;
                // Binning and subframe are sent on every exposure, so changes to BinX, BinY or
                // SubframeRegion take effect at the next StartExposure.
                ArtemisBin(hCam, binX, binY);
                
                // Define SubFrame
                if (subframe) {
                    // The region is held in binned pixels and sent in sensor pixels: with binX 2,
                    // X 10 and Width 100 become 20 and 200.
                    ArtemisSubframe(hCam, subframeRegion.X * binX, subframeRegion.Y * binY, subframeRegion.Width * binX, subframeRegion.Height * binY);
                } else {
                    // Without a subframe, the full sensor size from CamProperties is requested.
                    ArtemisSubframe(hCam, 0, 0, CamProperties.nPixelsX, CamProperties.nPixelsY);
                }
                // Amplifier switching is enabled only for exposures longer than 2500 ms; a 2500 ms
                // exposure leaves it off.
                ArtemisSetAmplifierSwitched(hCam, Duration > 2500);
                ArtemisStartExposure(hCam, (float)Duration * 0.001f);
                camState = eCameraStatus.CameraExposing;
                // lastStartTime is taken from the local clock after the start call returns.
                lastStartTime = DateTime.Now;
                DownloadImage();
                return true;
            } else {
                Disconnect();
                return false;
            }
        }

        /// <summary>
        /// Uses the same guard as AbortExposure: it is ignored without a handle or during a
        /// download, and otherwise sets the state back to CameraIdle so a waiting DownloadImage
        /// stops.
        /// </summary>
        public unsafe void StopExposure() {
            if (hCam != null) {
                if (camState != eCameraStatus.CameraDownload) {
                    ArtemisStopExposure(hCam);
                    camState = eCameraStatus.CameraIdle;
                }
            }
        }

        /// <summary>
        /// Sets only the VBE processing flag, replacing any other flags, and only when connected to
        /// a sensor reported as interlaced.
        /// </summary>
        public unsafe void DeinterlaceOn()
        {
            if (isConnected && CamProperties.bInterlacedCCD)
            {
                ArtemisSetProcessing(hCam, (int)ARTEMISPROCESSING.ARTEMIS_PROCESS_VBE);
            }
        }

        /// <summary>
        /// Passing 0 clears all processing flags, not only VBE.
        /// </summary>
        public unsafe void DeinterlaceOff()
        {
            if (isConnected && CamProperties.bInterlacedCCD)
            {
                ArtemisSetProcessing(hCam, 0);
            }
        }
        #endregion

        #region Eletronic guider
        public void StartGuider() {
        }

        /// <summary>
        /// Stops the guide outputs whenever a handle exists, without changing isGuiding or
        /// currentPulse.
        /// </summary>
        public unsafe void StopGuider() {
            if (hCam != null) {
                ArtemisStopGuiding(hCam);
            }

        }

        /// <summary>
        /// Splits a guide request into a list of timed pulses. East and west use durationAR, north
        /// and south use durationDC, and a value of 0 or less drops the request. Any other
        /// direction, such as a diagonal, first pulses both axes together for the shorter duration,
        /// then pulses the axis with the longer duration alone for the remainder.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC) {
            if (!isConnected || direction == ePulseDir.None) {
                return;
            }
            List<GuidePulse> pulses = new List<GuidePulse>();
            switch (direction) {
                case ePulseDir.East:
                case ePulseDir.West:
                    if (durationAR > 0) {
                        pulses.Add(new GuidePulse(direction, durationAR));
                    }
                    break;
                case ePulseDir.North:
                case ePulseDir.South:
                    if (durationDC > 0) {
                        pulses.Add(new GuidePulse(direction, durationDC));
                    }

                    break;
                default:
                    ePulseDir second = ePulseDir.None;
                    // Example: NorthEast with durationAR 300 and durationDC 100 gives p2 100 and
                    // p1 200, so NorthEast runs for 100 ms and then East for 200 ms. Equal
                    // durations give p1 0, so only the diagonal pulse runs.
                    int p2 = Math.Min(durationAR, durationDC);
                    int p1 = Math.Max(durationAR, durationDC) - p2;

                    if (p1 > 0) {
                        // The leftover axis is the one with the longer duration: when durationAR
                        // is larger, the east or west half of the diagonal is kept, otherwise the
                        // north or south half.
                        if (durationAR > durationDC) {
                            if (direction == ePulseDir.NorthEast || direction == ePulseDir.SouthEast) {
                                second = ePulseDir.East;
                            } else {
                                second = ePulseDir.West;
                            }
                        } else {
                            if(direction == ePulseDir.NorthEast || direction == ePulseDir.NorthWest){
                                second = ePulseDir.North;
                            }else{
                                second = ePulseDir.South;
                            }
                        }
                    }
                    if (p2 > 0) {
                        pulses.Add(new GuidePulse(direction, p2));
                    }
                    if (p1 > 0) {
                        pulses.Add(new GuidePulse(second, p1));
                    }
                    System.Diagnostics.Debug.WriteLine("Guide - p1=" + second.ToString() + " p1=" + Convert.ToString(p1) + " - p2=" + direction.ToString() + " p2=" + Convert.ToString(p2));
                    break;
            }
            
            if (pulses.Count > 0) {
                // Pulses run on a thread-pool thread so the caller is not blocked for their
                // duration. Overlapping calls run their pulse lists one after the other.
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.PulseThread), pulses);
            }
        }

        /// <summary>
        /// Queues a single pulse in the given direction, diagonals included, using the same worker
        /// as the split form; nothing is queued for a zero or negative duration.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int duration) {
            if (isConnected && duration > 0 && direction != ePulseDir.None) {
                List<GuidePulse> pulses = new List<GuidePulse>();
                pulses.Add(new GuidePulse(direction, duration));
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.PulseThread), pulses);
            }
        }

        /// <summary>
        /// Runs one pulse list under pulseLock. Guiding is stopped first, then each pulse drives
        /// its direction through Move, sleeps for its duration in milliseconds and stops again, so
        /// pulses never overlap. isGuiding is cleared at the end, but currentPulse keeps the last
        /// direction until ReleaseMove. If the camera has been disconnected by the time the lock is
        /// taken, the list is dropped.
        /// </summary>
        private unsafe void PulseThread(object args) {
            lock (pulseLock)
            if (isConnected) {
                DateTime start = DateTime.Now;
                isGuiding = true;

                ArtemisStopGuiding(hCam);
                List<GuidePulse> pulses = (List<GuidePulse>)args;
                foreach (GuidePulse p in pulses) {
                    currentPulse = p.direction;
                    Move(p.direction);
                    Thread.Sleep(p.duration);
                    ArtemisStopGuiding(hCam);
                }

                // The elapsed time covers the whole list, including every sleep and native call.
                TimeSpan ela = DateTime.Now.Subtract(start);
                Console.WriteLine("End guiding: " + ela.TotalMilliseconds.ToString());
                isGuiding = false;
            }
        }

        /// <summary>
        /// Starts guide output without stopping it: a diagonal issues two ArtemisGuide calls, one
        /// per axis, and output goes on until Stop, ReleaseMove, StopGuider or PulseThread stops
        /// it. Stop clears isGuiding, and every other handled direction sets it.
        /// </summary>
        public unsafe void Move(ePulseDir direction) {
            if (hCam != null && isConnected) {
                isGuiding = true;
                switch (direction) {
                    case ePulseDir.East:
                        ArtemisGuide(hCam, East);
                        break;
                    case ePulseDir.West:
                        ArtemisGuide(hCam, West);
                        break;
                    case ePulseDir.South:
                        ArtemisGuide(hCam, South);
                        break;
                    case ePulseDir.North:
                        ArtemisGuide(hCam, North);
                        break;
                    case ePulseDir.NorthEast:
                        ArtemisGuide(hCam, North);
                        ArtemisGuide(hCam, East);
                        break;
                    case ePulseDir.NorthWest:
                        ArtemisGuide(hCam, North);
                        ArtemisGuide(hCam, West);
                        break;
                    case ePulseDir.SouthEast:
                        ArtemisGuide(hCam, South);
                        ArtemisGuide(hCam, East);
                        break;
                    case ePulseDir.SouthWest:
                        ArtemisGuide(hCam, South);
                        ArtemisGuide(hCam, West);
                        break;
                    case ePulseDir.Stop:
                        ArtemisStopGuiding(hCam);
                        isGuiding = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Also resets currentPulse to None, which PulseThread does not do.
        /// </summary>
        public unsafe void ReleaseMove() {
            if (isConnected) {
                ArtemisStopGuiding(hCam);
                isGuiding = false;
                currentPulse = ePulseDir.None;
            }
        }
        #endregion

        #region Probably private parts
        public void SetGuideRates(eMoveRate rate) { }

        /// <summary>
        /// Called synchronously from StartExposure. It first sleeps for the whole requested
        /// duration in milliseconds, then polls. After the wait, a state other than CameraExposing
        /// means the exposure was aborted or stopped, and nothing is read.
        /// </summary>
        private unsafe void DownloadImage() {
            
            Thread.Sleep((int)LastExposureDuration);

            int sleepMs = 50;
            // Readiness is polled every 50 ms with no upper bound, so this loop ends once the
            // library reports an image or the exposure is no longer in progress.
            do {
                Thread.Sleep(sleepMs);
            } while (camState == eCameraStatus.CameraExposing && !ArtemisImageReady(hCam));
            if (camState != eCameraStatus.CameraExposing) return;

            // Download
            camState = eCameraStatus.CameraDownload;
            int x = 0; int y = 0; int w = 0; int h = 0; int binx = 0; int biny = 0;
            // Reports the geometry of the frame in the library's buffer; only w and h are used, to
            // size the image and walk the buffer.
            ArtemisGetImageData(hCam, ref x, ref y, ref w, ref h, ref binx, ref biny);
            
            // The buffer belongs to the library; pixels are read from it in place as 16-bit
            // values, with rows of w values laid one after another.
            ushort* pBuf = (ushort*)ArtemisImageBuffer(hCam);

            // A new FloatImage is allocated only when the size has changed, for example after a
            // binning or subframe change; a frame of the same size overwrites the previous data.
            if (img == null || w != img.Width || h != img.Height) {
                if (img != null) img.Dispose();
                img = new FloatImage(w, h, 1);
            }

            // Scales values to 0..1: a raw 32768 becomes 0.5 and 65535 about 0.99998, and the
            // clamp keeps every result within 0..1.
            float fc = 1.0f / 65536.0f;
            float[] total = new float[1];
            int p = 0;

            for (int r = 0; r < h; r++) {
                ushort* pLine = pBuf + (r * w);
                int i = 0;
                while (i < w) {
                    ushort value = *pLine++;
                    float vv = (float)Math.Max(0, Math.Min(1, value * fc));
                    img.Data[p] = vv;
                    total[0] += vv;
                    i++;
                    p++;
                }
            }

            // Records the subframe setting that was in force for this frame, even when subframing
            // was off.
            lastsubframeRegion = new Rectangle(subframeRegion.X, subframeRegion.Y, subframeRegion.Width, subframeRegion.Height);
            camState = eCameraStatus.CameraIdle;
            // The state goes back to CameraIdle and ImageReady becomes true only on this path.
            imageReady = true;
        }
        #endregion
    }
}
