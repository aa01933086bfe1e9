/*
 * Drives a Video for Windows webcam through an avicap32 capture window and can also hold the
 * camera in an LX mode through a port for exposures longer than 10 units. Connect creates the
 * capture window and connects the driver. StartExposure starts a background STA thread that
 * optionally runs the LX exposure, then grabs one frame into the clipboard and converts it into a
 * FloatImage. The fields camState, imageReady, lastError, img, width and height are written by
 * that thread and read back through the CameraInterface properties. Guiding, cooling, subframing
 * and shutter members are fixed values or empty bodies.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

using RENLALIO.Imaging;

using RENLALIO.Telescope.Interfaces;
using RENLALIO.Camera.Interfaces;
using DShSampler;

namespace RENLALIO.Camera.Drivers
{
	/// <summary>
    /// Generic Driver for WDM based Webcams
    /// </summary>

    public class WDMCam : CameraInterface
	{

        // For the webcan part
		private const short HWND_BOTTOM = 1;
		/// <summary>
		/// Message and style codes for the capture window; the WM_CAP_* values are the offsets from
		/// WM_CAP that SendMessage passes to the capture window.
		/// </summary>
		private const short SWP_NOMOVE = 2;
		private const short SWP_NOSIZE = 1;
		private const short SWP_NOZORDER = 4;
		private const short WM_CAP = 0x400;
		private const int WM_CAP_DRIVER_CONNECT = 0x40a;
		private const int WM_CAP_DRIVER_DISCONNECT = 0x40b;
		private const int WM_CLOSE = 0x10;
		private const int WM_CAP_SET_PREVIEW = 0x0432;
		private const int WM_CAP_SET_PREVIEWRATE = 0x0434;
		private const int WM_CAP_FILE_SET_CAPTURE_FILEA = 0x0414;
		private const int WM_CAP_FILE_SAVEDIB = 0x410 + 9;
		private const int WM_CAP_EDIT_COPY = 0x41e;
		private const int WM_CAP_GRAB_FRAME = 0x43c;
		private const int WM_CAP_DLG_VIDEOFORMAT = 0x0429;
		private const int WM_CAP_DLG_VIDEOSOURCE = 0x042A;
		private const int WM_CAP_DLG_VIDEODISPLAY = 0x042B;
		private const int WM_CAP_SET_VIDEOFORMAT = 0x42d;
		private const int WM_CAP_SET_SCALE = WM_CAP + 53;
		private const int WM_CAP_SEQUENCE = WM_CAP + 62;
		private const int WM_CAP_SINGLE_FRAME_OPEN = WM_CAP + 70;
		private const int WM_CAP_SINGLE_FRAME_CLOSE = WM_CAP + 71;
		private const int WM_CAP_SINGLE_FRAME = WM_CAP + 72;
		private const int WM_CAP_SET_SEQUENCE_SETUP = WM_CAP + 64;
		private const int WM_CAP_GET_SEQUENCE_SETUP = WM_CAP + 65;
		private const int WM_CAP_SET_CALLBACK_FRAME = WM_CAP + 5;
		private const int WM_CAP_DRIVER_GET_CAPS = WM_CAP + 14;
		private const int WM_CAP_GET_STATUS = 0x000400 + 54;
		private const int WM_CAP_GRAB_FRAME_NOSTOP = 0x000400 + 61;
		private const int WS_CHILD = 0x40000000;
		private const int WS_VISIBLE = 0x10000000;

		/// <summary>
		/// Latest grabbed frame; ExposureThread replaces it only when the grabbed bitmap's size
		/// differs from it, otherwise it is redrawn in place.
		/// </summary>
		private RENLALIO.Imaging.FloatImage img;

		/// <summary>
		/// Capture window handle returned by capCreateCaptureWindowA in Connect; every capture
		/// SendMessage targets it.
		/// </summary>
		private int hHwnd;

		/// <summary>
		/// Owns the LX port; it is opened by StartLXMode, closed by StopLXMode and Disconnect, and
		/// gets its options from lxoptions.
		/// </summary>
		private WebCamLX LXControl;

		/// <summary>
		/// Thread of the current exposure; StartExposure replaces it each time and AbortExposure
		/// aborts it.
		/// </summary>
		private Thread ThExpose;

		private Bitmap bmp;

		/// <summary>
		/// True while the LX port is open and LX mode is on, so consecutive long exposures reuse
		/// the open port instead of reopening it.
		/// </summary>
		private bool LXMode;
		/// <summary>
		/// Exposure length truncated to an int; ExposureThread compares it with 10 to choose
		/// between the LX path and a direct grab.
		/// </summary>
		private int duration;

		/// <summary>
		/// Once an LX port open fails this becomes false, and every later exposure falls back to a
		/// direct grab until the lxOptions setter sets it to true again.
		/// </summary>
		private bool portok;

        private DShSampler.LXOptions lxoptions;

		#region Data

        // We aggregate all the fields of the drivers that are exposed by standard telescopes
        private int idDevice;
        /// <summary>
        /// Stored and returned as set, but MaxBinX and MaxBinY report 1 and no code here applies
        /// binning to the image.
        /// </summary>
        private int binX;
        private int binY;
        private RENLALIO.Camera.Interfaces.eCameraStatus camState;
        private RENLALIO.Telescope.Interfaces.ePulseDir currentPulse;
        private int channels;
        private String strId;
        private int height;
        private Boolean imageReady;
        private Boolean isConnected;
        private String lastError;
        private double lastExposureDuration;
        private DateTime lastStartTime;
        private int width;

		private struct POINT
		{
			public int x;
			public int y;
		}

		/// <summary>
		/// Sequential layout so that WM_CAP_GET_STATUS can fill it; bool fields marshal as 4-byte
		/// Win32 BOOLs, so field order and types must match the native structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct CAPSTATUS
		{
			// Image characteristics
			public uint uiImageWidth;           // Width of the image
			public uint uiImageHeight;          // Height of the image
			public bool fLiveWindow;            // Now Previewing video?
			public bool fOverlayWindow;         // Now Overlaying video?
			public bool fScale;                 // Scale image to client?
			public POINT ptScroll;              // Scroll position
			public bool fUsingDefaultPalette;// Using default driver palette?
			public bool fAudioHardware;         // Audio hardware present?
			public bool fCapFileExists;         // Does capture file exist?
			public uint dwCurrentVideoFrame;    // # of video frames cap'td
			public uint dwCurrentVideoFramesDropped;// # of video frames dropped
			public uint dwCurrentWaveSamples;   // # of wave samples cap'td
			public uint dwCurrentTimeElapsedMS; // Elapsed capture duration
			public IntPtr hPalCurrent;           // Current palette in use
			public bool fCapturingNow;          // Capture in progress?
			public uint dwReturn;               // Error value after any operation
			public uint wNumVideoAllocated;     // Actual number of video buffers
			public uint wNumAudioAllocated;     // Actual number of audio buffers
		}

		/// <summary>
		/// Passed by reference through the CAPTUREPARMS SendMessage overload; its sequential field
		/// order must follow the native capture parameters block.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct CAPTUREPARMS
		{
			public int dwRequestMicroSecPerFrame;   // Requested capture rate
			public bool fMakeUserHitOKToCapture;     // Show OK to Cap dialog?
			public int wPercentDropForError;        // Give error msg if > (10%)
			public bool fYield;                      // Capture via background task?
			public int dwIndexSize;                 // Max index size in frames (32K)
			public int wChunkGranularity;           // Junk chunk granularity (2K)
			public bool fUsingDOSMemory;             // Use DOS buffers?
			public int wNumVideoRequested;          // # video buffers, If 0, autocalc
			public bool fCaptureAudio;               // Capture audio?
			public int wNumAudioRequested;          // # audio buffers, If 0, autocalc
			public int vKeyAbort;                   // Virtual key causing abort
			public bool fAbortLeftMouse;             // Abort on left mouse?
			public bool fAbortRightMouse;            // Abort on right mouse?
			public bool fLimitEnabled;               // Use wTimeLimit?
			public int wTimeLimit;                  // Seconds to capture
			public bool fMCIControl;                 // Use MCI video source?
			public bool fStepMCIDevice;              // Step MCI device?
			public int dwMCIStartTime;              // Time to start in MS
			public int dwMCIStopTime;               // Time to stop in MS
			public bool fStepCaptureAt2x;            // Perform spatial averaging 2x
			public int wStepCaptureAverageFrames;   // Temporal average n Frames
			public int dwAudioBufferSize;           // Size of audio buffers (0 = default)
			public bool fDisableWriteCache;          // Attempt to disable write cache
			public int AVStreamMaster;              // Which Stream controls length?
		}

		/// <summary>
		/// Each member is marshalled as a 4-byte integer, including lpData, which holds the frame
		/// buffer address.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		private struct VIDEOHDR
		{
			[MarshalAs(UnmanagedType.I4)]
			public int lpData;
			[MarshalAs(UnmanagedType.I4)]
			public int dwBufferLength;
			[MarshalAs(UnmanagedType.I4)]
			public int dwBytesUsed;
			[MarshalAs(UnmanagedType.I4)]
			public int dwTimeCaptured;
			[MarshalAs(UnmanagedType.I4)]
			public int dwUser;
			[MarshalAs(UnmanagedType.I4)]
			public int dwFlags;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public int[]
			dwReserved;
		};

		public struct BITMAPINFOHEADER
		{
			public short biBitCount;
			public int biClrImportant;
			public int biClrUsed;
			public int biCompression;
			public int biHeight;
			public short biPlanes;
			public int biSize;
			public int biSizeImage;
			public int biWidth;
			public int biXPelsPerMeter;
			public int biYPelsPerMeter;
		}

		public struct BITMAPINFO
		{
			public int[] bmiColors;

			public BITMAPINFOHEADER bmiHeader;
		}
		#endregion
		#region WinAPI

		/// <summary>
		/// Returns the new capture window handle as an int; the name is passed as a by-reference
		/// ANSI string.
		/// </summary>
		[DllImport("avicap32.dll", EntryPoint = "capCreateCaptureWindowA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int capCreateCaptureWindowA(
            [MarshalAs(UnmanagedType.VBByRefStr)] 
            ref string lpszWindowName,
            int dwStyle,
            int x,
            int y,
            int nWidth,
            short nHeight,
            int hWndParent,
            int nID);

		/// <summary>
		/// The lParam is marshalled AsAny, so callers may pass a boxed int such as 0 or a pointer
		/// value.
		/// </summary>
		[DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true)]

		public static extern bool SendMessage(int hwnd, int wMsg, int wParam, [MarshalAs(UnmanagedType.AsAny)] object lParam);

		/// <summary>
		/// Fills the name and version buffers for a driver index and returns false when no driver
		/// exists at that index.
		/// </summary>
		[DllImport("avicap32.dll", EntryPoint = "capGetDriverDescriptionA", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool capGetDriverDescriptionA(
            short wDriver,
            [MarshalAs(UnmanagedType.VBByRefStr)] 
            ref string lpszName,
            int cbName,
            [MarshalAs(UnmanagedType.VBByRefStr)] 
            ref string lpszVer,
            int cbVer);
		
		[DllImport("user32", EntryPoint = "DestroyWindow", CharSet = CharSet.Ansi, SetLastError = true)]

		public static extern bool DestroyWindow(int hndw);

		[DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true)]

		public static extern bool SendMessage(int hwnd, int wMsg, int wParam, ref CAPTUREPARMS capparam);

		/// <summary>
		/// Passes a managed delegate as lParam so the driver can call back for each frame.
		/// </summary>
		[DllImport("User32.dll", EntryPoint = "SendMessage")]
        static extern int SendMessage(
            int hWnd,
            uint Msg,
            int wParam,
            FrameEventHandler lParam);

		private delegate void FrameEventHandler(IntPtr lwnd, IntPtr lpVHdr);

		[DllImport("user32", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi, SetLastError = true)]

		public static extern int SendMessageAsBitMap(int hWnd, int wMsg, int wParam, ref BITMAPINFO lParam);

		[DllImport("user32", EntryPoint = "SetWindowPos", CharSet = CharSet.Ansi, SetLastError = true)]

		public static extern int SetWindowPos(int hwnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

		#endregion
		/// <summary>
		/// Starts disconnected with a 640x480 single-channel default, device -1 and an LX
		/// controller sharing this instance's lxoptions object.
		/// </summary>
		public WDMCam()
		{
            this.idDevice = -1;
            this.strId = "WDM";
            this.width = 640;
            this.height = 480;
            this.channels = 1;

			bmp = null;
            this.isConnected = false;
            this.imageReady = false;
            this.binX = 1;
            this.binY = 1;
            this.camState = RENLALIO.Camera.Interfaces.eCameraStatus.NotConnected;
            this.isConnected = false;
            this.lastError = "";

			LXMode = false;

			LXControl = new WebCamLX();
			
            lxoptions = new DShSampler.LXOptions();
			
            LXControl.lxOptions = lxoptions;

			// The port is assumed usable until the first LX open attempt fails.
			portok = true;
            this.currentPulse = RENLALIO.Telescope.Interfaces.ePulseDir.None;
		}

        /// <summary>
        /// Assigning new options re-enables LX attempts by setting portok; the controller keeps the
        /// options it was given until StartLXMode passes the new ones.
        /// </summary>
        public DShSampler.LXOptions lxOptions
        {
            get { return lxoptions; }
            set { lxoptions = value; portok = true; }
        }

        /// <summary>
        /// Queries the capture window's status block to learn the frame size.
        /// </summary>
        private void GetCameraProps()
        {
            // Retrieve the capture windoẃs client area. 
            // This area is the entire capture window.
            CAPSTATUS camstats = new CAPSTATUS();
            // The status struct is copied into unmanaged memory so the driver can write into it,
            // then read back with GetStructure.
            IntPtr pCapSt = GetPointer(camstats);
            SendMessage(hHwnd, WM_CAP_GET_STATUS, Marshal.SizeOf(camstats), pCapSt.ToInt32());
            camstats = (CAPSTATUS)GetStructure(pCapSt, camstats);
            // The reported size is stored, then replaced right away by a fixed 640x480; the real
            // size is taken from each grabbed bitmap in ExposureThread.
            width = (int)camstats.uiImageWidth;
            height = (int)camstats.uiImageHeight;

            //Although we wont be just using video mode
            //We will also try for higer fixed resolution
            width = 640;
            height = 480;
        }
		#region Win API structure for Reading from Unmanaged

		/// <summary>
		/// Marshals unmanaged memory back into a new boxed instance of the same struct type as the
		/// sample passed in.
		/// </summary>
		private static object GetStructure(IntPtr ptr, ValueType structure)
		{
			return Marshal.PtrToStructure(ptr, structure.GetType());
		}

		/// <summary>
		/// Allocates a global heap block the size of the struct and copies the struct into it; the
		/// returned pointer is the caller's to use.
		/// </summary>
		private static IntPtr GetPointer(ValueType structure)
		{
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(structure));
			Marshal.StructureToPtr(structure, ptr, false);
			return ptr;
		}

		#endregion


        #region CameraInterface Members

        public int ActiveDevice
        {
            get
            {
                return this.idDevice;
            }
            set
            {
                this.idDevice = value;
            }
        }

        public int BinX
        {
            get
            {
                return this.binX;
            }
            set
            {
                this.binX = value;
            }
        }

        public int BinY
        {
            get
            {
                return this.binY;
            }
            set
            {
                this.binY = value;
            }
        }

        /// <summary>
        /// Moves NotConnected to CameraIdle on Connect or CameraError on failure, then to
        /// CameraWaiting, CameraExposing and back to CameraIdle during an exposure.
        /// </summary>
        public eCameraStatus CameraState
        {
            get
            {
                return this.camState;
            }
        }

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
            get { return false;  }
        }

        public bool CanGetCoolerPower
        {
            get { return false; }
        }

        public bool CanPulseGuide
        {
            get { return false; }
        }

        public bool CanSetCCDTemperature
        {
            get { return false;  }
        }

        /// <summary>
        /// StopExposure has an empty body, so only AbortExposure can end an exposure early.
        /// </summary>
        public bool CanStopExposure
        {
            get { return false;  }
        }

        public bool CanSubFrame
        {
            get { return false;  }
        }

        public ePulseDir CurrentPulse
        {
            get { return this.currentPulse; }
        }

        public double CCDTemperature
        {
            get { return 0.0;  }
        }

        public int Channels
        {
            get { return this.channels;  }
        }

        public bool CoolerOn
        {
            get { return false;  }
            set { }
        }

        public double CoolerPower
        {
            get { return 0.0;  }
        }

        public String Description
        {
            get 
            {
                return this.strId;
            }
            set 
            {
                this.strId = value;
            }
        }

        public double ElectronsPerADU
        {
            get { return 0.0;  }
        }

        public double FullWellCapacity
        {
            get { return 0.0; }
        }

        public bool HasShutter
        {
            get { return false;  }
        }

        public double HeatSinkTemperature
        {
            get { return 0.0; }
        }

        public int Height
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Null until the first successful grab; it keeps the last good frame even after a lost
        /// frame.
        /// </summary>
        public RENLALIO.Imaging.FloatImage Image
        {
            get
            {
                return this.img;
            }
        }

        public bool ImageReady
        {
            get
            {
                return this.imageReady;
            }
        }

        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
        }

        public bool IsGuiding
        {
            get
            {
                return false;
            }
        }

        public String LastError
        {
            get
            {
                return this.lastError;
            }
        }

        public double LastExposureDuration
        {
            get
            {
                return this.lastExposureDuration;
            }
        }

        public DateTime LastStartTime
        {
            get
            {
                return this.lastStartTime;
            }
        }

        /// <summary>
        /// Bitmap frames carry 8 bits per channel, so samples range from 0 to 255.
        /// </summary>
        public int MaxADU
        {
            get
            {
                return 255;
            }
        }

        public int MaxBinX
        {
            get
            {
                return 1;
            }
        }

        public int MaxBinY
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Aborting raises ThreadAbortException in ExposureThread, whose handler stops any LX
        /// exposure and sets the state to idle; Join waits for that to finish before returning.
        /// </summary>
        public void AbortExposure()
        {
            if (ThExpose != null && ThExpose.IsAlive)
            {
                ThExpose.Abort();
                ThExpose.Join();
            }
        }

        /// <summary>
        /// Uses driver index 0, the only index that DeviceList reports.
        /// </summary>
        public void Connect()
        {
            this.Connect(0);
        }

        public void Connect(int camid)
        {
            // Reconnecting first tears down the previous capture window and LX port.
            if (isConnected == true)
                Disconnect();

            idDevice = camid;

            // Set properties before opening.
            String name = "MisaLix";
            // Creates the capture window with style 0, so it is not a visible child; it only
            // receives messages.
            hHwnd = capCreateCaptureWindowA(ref name, 0, 640, 480, 0, 0, 0, 0); //WS_VISIBLE Or WS_CHILD

            // The driver index is passed as wParam; failure to connect leads to the cleanup branch
            // below.
            if (SendMessage(hHwnd, WM_CAP_DRIVER_CONNECT, idDevice, 0))
            {
                strId = "WDM";
                GetCameraProps();

                // A 100 ms preview rate is set, and preview is then switched off with a wParam of
                // 0, since frames are taken by explicit grabs.
                SendMessage(hHwnd, WM_CAP_SET_PREVIEWRATE, 100, 0);
                SendMessage(hHwnd, WM_CAP_SET_PREVIEW, 0, 0);
                this.camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraIdle;
                this.isConnected = true;
            }
            else
            {
                // The window created above is destroyed so a failed connect leaves no capture
                // window open.
                DestroyWindow(hHwnd);
                idDevice = -1;
                isConnected = false;
                camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraError;
                this.lastError = "Could not connect to camera";
            }
        }

        /// <summary>
        /// Probes only driver index 0, so the list has no entry or one entry: an object array of
        /// driver tag, description text, index and false.
        /// </summary>
        public System.Collections.ArrayList DeviceList()
        {
            ArrayList devices = new ArrayList();

            String Name = new String(' ', 80);
            String Ver = new String(' ', 80);
            bool ret;
            short idx = 0;
            // The name and version strings are by-reference buffers filled by the driver; only the
            // return value is used here.
            ret = capGetDriverDescriptionA(idx, ref Name, 100, ref Ver, 100);
            if (ret)
            {
                devices.Add(new object[] { "WDM", "webcam/LX SC1 webcam", (int)idx, false });
                ++idx;
            }

            return devices;
        }

        /// <summary>
        /// Window teardown errors are swallowed so that the LX port is still closed and the flags
        /// reset.
        /// </summary>
        public void Disconnect()
        {
            if (isConnected == true)
            {
                try
                {
                    SendMessage(hHwnd, WM_CLOSE, 0, 0);
                    SendMessage(hHwnd, WM_CAP_DRIVER_DISCONNECT, idDevice, 0);
                    DestroyWindow(hHwnd);
                }
                catch { }

                idDevice = -1;
                isConnected = false;
                LXControl.ClosePort();
                LXMode = false;
            }
            // The state is set to NotConnected even if the camera was not connected.
            camState = RENLALIO.Camera.Interfaces.eCameraStatus.NotConnected ;
        }

        /// <summary>
        /// Shows the modal WDM configuration dialog on the shared lxoptions object; its Settings
        /// and Format events open the driver's source and format dialogs on the current capture
        /// window.
        /// </summary>
        public DialogResult SetupDialog()
        {
			MelriTo.dialogs.WDMConfig wcfg = new MelriTo.dialogs.WDMConfig();
			wcfg.lxOptions = lxoptions;
			wcfg.SettingsEvent += new MelriTo.dialogs.WDMConfig.WebCamSettings(Settings);
			wcfg.FormatEvent += new MelriTo.dialogs.WDMConfig.WebCamFormat(Format);
			// The handlers are attached only to this dialog instance, which is disposed after it
			// closes.
			DialogResult a = wcfg.ShowDialog();
			wcfg.Dispose();
			return a;
        }

		/// <summary>
		/// Sends the message that opens the driver's video source dialog for hHwnd.
		/// </summary>
		private void Settings(Object sender)
		{
			SendMessage(hHwnd, WM_CAP_DLG_VIDEOSOURCE, 0, 0);
		}

		/// <summary>
		/// Sends the message that opens the driver's video format dialog for hHwnd.
		/// </summary>
		private void Format(Object sender)
		{
			SendMessage(hHwnd, WM_CAP_DLG_VIDEOFORMAT, 0, 0);
		}


        /// <summary>
        /// Returns true right after starting the thread; callers poll ImageReady and CameraState
        /// for the result. The duration is truncated, so 2.7 becomes 2.
        /// </summary>
        public bool StartExposure(double duration, Boolean light)
        {
            // CameraWaiting lasts until the thread switches to CameraExposing.
            this.camState = eCameraStatus.CameraWaiting;
            lastStartTime = DateTime.Now;
            lastExposureDuration = (int)duration;
            this.imageReady = false;
			
			this.duration = (int)duration;



            // A new thread is created for every exposure; the ThExpose field then points to it.
            ThExpose = new Thread(new ThreadStart(this.ExposureThread));
            ThExpose.Name = "LowLevelWDMExposureThread";
			
            // Clipboard access in Windows Forms needs a single-threaded apartment, and the frame
            // is read back through the clipboard.
            ThExpose.TrySetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive at exit.
            ThExpose.IsBackground = true;
            ThExpose.Start();
            
            return true;
        }

        public void StopExposure()
        {
            //Not supported
        }
		/// <summary>
		/// Runs one exposure. A duration over 10 uses the LX path when the port opens, and every
		/// run ends with one frame grab. For example, a duration of 500 with a working port sleeps
		/// 500 ms between starting and stopping the LX exposure, sleeps LXPostLXTime, then grabs. A
		/// duration of 5 leaves LX mode if it was on and grabs at once.
		/// </summary>
		protected void ExposureThread()
		{
			try
			{
				if (duration > 10)
				{
					if (portok)
					{
                        // When LX mode is already active from an earlier long exposure, the port
                        // is reused and not reopened.
                        if (!LXMode)
                        {
                            portok = StartLXMode();
                        }
						// LXMode follows the outcome of the open, so a failed open leaves it false
						// and the fallback branch below runs.
						LXMode = portok;
						if (!portok)
						{
                            lastError = "Couldn't open LX port (" + lxoptions.LXLpSPort + ")";
						}
						else
						{
							camState = eCameraStatus.CameraExposing;
							LXControl.startLxExposure();
							lastStartTime = DateTime.Now;

                            // Thread.Sleep takes milliseconds, so the duration is treated as
                            // milliseconds here.
                            Thread.Sleep((int)lastExposureDuration);

							LXControl.stopLxExposure();

                            // Waits for the configured post-LX time after stopping the exposure
                            // before the frame is grabbed.
                            Thread.Sleep(lxoptions.LXPostLXTime);
						}
					}
				}
				// This branch runs for short exposures and for any failed port; it ends LX mode so
				// the port is released when long exposures stop.
				if ((duration <= 10) | (portok==false))
				{
					//We always grab a frame
					camState = eCameraStatus.CameraExposing;

					if (LXMode)
					{
						StopLXMode();
					}
					LXMode = false;
				}

				try
				{
					// The capture window grabs one frame and then copies it to the clipboard,
					// where it is read back below.
					SendMessage(hHwnd, WM_CAP_GRAB_FRAME, 0, 0);
					SendMessage(hHwnd, WM_CAP_EDIT_COPY, 0, 0);

					IDataObject retrieve;
					Bitmap bmp;

					retrieve = Clipboard.GetDataObject();

					if (retrieve != null && retrieve.GetDataPresent(DataFormats.Bitmap))
					{

						// Convert it into a Bitmap object
						bmp = (Bitmap)retrieve.GetData(DataFormats.Bitmap);
						// The clipboard is cleared so a later failed copy finds no bitmap and
						// reports a lost frame instead of reusing this one.
						Clipboard.Clear();

						// The image is rebuilt with 3 planes only when its size changes; otherwise
						// the existing buffer is reused.
						if (img == null || bmp.Width != img.Width || bmp.Height != img.Height)
						{
							if (img != null)
							{
								img.Dispose();
							}

							// Width and Height, and so the subframe rectangles, follow the last
							// grabbed frame's size.
							this.width = bmp.Width;
							this.height = bmp.Height;
							img = new FloatImage(width, height, 3);

						}

						// The bitmap is passed to img.Draw at the origin, and img was sized to
						// match it just above.
						img.Draw(bmp, new Point(0, 0));

						bmp.Dispose();
                        bmp = null;
						imageReady = true;
					}
					else
					{
						// No bitmap on the clipboard means the grab produced nothing; the previous
						// img stays but ImageReady is false.
						lastError = "Frame lost";
						imageReady = false;
					}
				}
				catch (Exception ex)
				{
					// Grab or clipboard errors are kept in LastError rather than ending the
					// thread.
					lastError = ex.Message;
					imageReady = false;
				}
				// The state returns to idle on success, on a lost frame and on a grab error; an
				// abort ends the LX exposure and returns it to idle below.
				camState = eCameraStatus.CameraIdle;
			}
			catch (ThreadAbortException)
			{
				// LX mode stays on after an abort; only the current exposure is stopped, so the
				// port remains open.
				if (LXMode)
				{
					LXControl.stopLxExposure();
				}
				camState = eCameraStatus.CameraIdle;
			}
        }

    


		/// <summary>
		/// Runs the same start, sleep, stop and post-delay sequence as the LX branch of
		/// ExposureThread, but only when connected.
		/// </summary>
		private void Exposure()
		{
			if (isConnected == true)
			{
				camState = RENLALIO.Camera.Interfaces.eCameraStatus.CameraExposing;

				LXControl.startLxExposure();
				lastStartTime = DateTime.Now;

				Thread.Sleep((int)lastExposureDuration);

				LXControl.stopLxExposure();
				Thread.Sleep(lxoptions.LXPostLXTime);
			}
		}

		/// <summary>
		/// Opens the configured port, hands the controller the current options, starts LX mode and
		/// starts an exposure; returns false if the port does not open.
		/// </summary>
		private bool StartLXMode()
        {
			if (LXControl.OpenPort(lxoptions.LXLpSPort))
            {
                LXControl.lxOptions = lxoptions;
                LXControl.initLxMode();
                LXControl.startLxExposure();
                return true;
            }
            return false;
        }

		/// <summary>
		/// Ends LX mode before closing the port.
		/// </summary>
		private void StopLXMode()
		{
			LXControl.endLxMode();
			LXControl.ClosePort();
		}

		/// <summary>
		/// Starts an LX exposure directly on the controller and records the start time.
		/// </summary>
		public void startLxExposure()
		{
			LXControl.startLxExposure();
			lastStartTime = DateTime.Now;
		}

		/// <summary>
		/// Stops the LX exposure, waits the post-LX time and always returns true.
		/// </summary>
		public bool stopLxExposure()
		{
			bool ret = true;
            LXControl.stopLxExposure();
            Thread.Sleep(lxoptions.LXPostLXTime);
            return ret;
		}

        /// <summary>
        /// Guiding and move members have empty bodies, since CanPulseGuide and CanAutoguide are
        /// false.
        /// </summary>
        public void StartGuider() { }

        public void StopGuider() { }
        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir Direction, int Duration) { }
        public void PulseGuide(RENLALIO.Telescope.Interfaces.ePulseDir Direction, int DurationRA, int DurationDC) { }

        public void Move(RENLALIO.Telescope.Interfaces.ePulseDir direction) { }
        public void ReleaseMove() { }
        public void SetGuideRates(RENLALIO.Telescope.Interfaces.eMoveRate rate) { }
        
        #endregion


        #region CCD specific items to implement

        /// <summary>
        /// Every assignment writes through to lxoptions and saves it immediately.
        /// </summary>
        public double PixelSizeX
        {
            get
            {
                return this.lxoptions.pixelSizeX;
            }
            set
            {
                this.lxoptions.pixelSizeX = value;
                this.lxoptions.SaveOptions();
            }
        }

        public double PixelSizeY
        {
            get
            {
                return this.lxoptions.pixelSizeY;
            }
            set
            {
                this.lxoptions.pixelSizeY = value;
                this.lxoptions.SaveOptions();
            }
        }

        /// <summary>
        /// The setter discards the value and the getter returns 0.0, since CanSetCCDTemperature is
        /// false.
        /// </summary>
        public double SetCCDTemperature
        {
            get
            {
                return 0.0;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Always the full frame from 0,0 at the current width and height, since subframing is not
        /// supported.
        /// </summary>
        public System.Drawing.Rectangle LastSubframeRegion
        {
            get
            {
                return new System.Drawing.Rectangle(0, 0, this.width, this.height);
            }
        }

        /// <summary>
        /// The setter ignores the value, so reads always return the full frame.
        /// </summary>
        public System.Drawing.Rectangle SubframeRegion
        {
            get
            {
                return new System.Drawing.Rectangle(0, 0, this.width, this.height);
            }
            set
            {
            }
        }

        /// <summary>
        /// Always false, and assignments are ignored.
        /// </summary>
        public Boolean Subframe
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
        /// 640 after Connect, then the width of the last grabbed bitmap.
        /// </summary>
        public int Width
        {
            get
            {
                return this.width;
            }
        }

        #endregion
	}
}
