/*
 * Wraps one of many camera drivers behind a single object: it picks and connects a CameraInterface
 * implementation and forwards calls to it, giving neutral defaults when no driver is connected.
 * StartExposure queues ExposureThread on the thread pool. That loop takes exposures and either
 * passes each driver image straight through or sums frames into imgstack. When a frame or stack is
 * finished it stores it in img and raises ImgReadyEvent on the synchronization context captured by
 * the constructor. GetFrame then copies img into the full-size buffer bp under a lock, and
 * Disconnect runs Stop, which signals threadStop for the loop, before releasing the driver and
 * images.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Camera.Drivers;

namespace RENLALIO.Camera
{
	#region ENUMS
	/// <summary>
	/// Single modes end the exposure loop after one frame (SingleShoot) or one finished stack
	/// (SingleStackMode); the others run until threadStop is set or ImgReadyEvent has no handlers.
	/// Only the two stack modes accumulate frames.
	/// </summary>
	public enum eCameraReadOutMode
	{
		ContinueShortMode = 0,
        ContinueLXMode = 1,
		SingleShoot = 2,
		ContinueStackMode = 3,
		SingleStackMode = 4
	}
	/// <summary>
	/// Connect(object[]) maps driver name strings to these values and Connect() builds the matching
	/// driver; None and EOS have no case there.
	/// </summary>
	public enum eCameraAccessType
	{
		None = 0,
		WDM = 1,
		DXCam = 2,
		Sim = 3,
		QHY5 = 4,
		QHY6 = 5,
		Atik16 = 6,
		DSI = 7,
		ASCOM = 8,
		ArtemisHSC = 9,
		SBIG = 10,
		OrionSSAG = 11,
		QHY5N = 12,
		QHYCam = 13,
		iNova = 14,
		EOS = 15
	}
	/// <summary>
	/// StackMean divides the accumulated sum by the frame count when a stack completes; StackSum
	/// keeps the sum.
	/// </summary>
	public enum eCameraStackMode
	{
		StackMean = 0,
		StackSum = 1
	}
	#endregion

	/// <summary>
	/// Description résumée de Camera.
	/// </summary>
	public class Camera : IDisposable, GuiderInterface
	{
		public delegate void ImageReadyEvent(object sender);
		/// <summary>
		/// Last finished frame, written by the exposure thread and copied out by GetFrame; in the
		/// direct path it is the driver's own Image object.
		/// </summary>
		private FloatImage	img = null;
		private bool		mirror = false;

		private Thread		ThExpose = null;
		private DateTime	exposureInitT;

		private bool		enforceBW = true;

		private int				idDevice = 0;
		/// <summary>
		/// Set by Connect(object[]): index 0 holds the driver type string and index 2 the device
		/// id, as in the entries GetDeviceList builds.
		/// </summary>
		private object[]		caminfo;
		/// <summary>
		/// Set once an event fires with a frame in img and cleared by GetFrame, so ImageReady tells
		/// whether an unread frame is waiting.
		/// </summary>
		private	bool			imgready = false;

		private bool			isProccessingDark = false;
		private bool			angleProccessed = false;
		private double			angle = Math.PI;

		private	bool			isGuiding = false;

		/// <summary>
		/// Frames summed before a stack is published; 5 gives one image per five exposures.
		/// </summary>
		private	int				stacknum = 5;
		private	eCameraStackMode stackmode = eCameraStackMode.StackMean;
        
		private CameraInterface cam = null;
		private eCameraAccessType cameraAccessType	= eCameraAccessType.None;

		private eCameraReadOutMode romode			= eCameraReadOutMode.SingleShoot;
		private double	exposureTime				= 10.0;
		private FloatImage MDark					= null;
		private bool	applyMasterDark				= false;
		/// <summary>
		/// Output buffer of GetFrame, reused across calls and reallocated only when the camera size
		/// or plane count changes.
		/// </summary>
		private FloatImage bp						= null;
		//Events handling
		private event ImageReadyEvent am = null;
		//Variables for thread-safe events
		private FloatImage imgstack = null;
		//Safe events
		protected System.Threading.ManualResetEvent threadStop;
		/// <summary>
		/// Captured at construction; the exposure thread uses Send to run FireEvent on this
		/// context.
		/// </summary>
		private SynchronizationContext SynchCtx;
		private SendOrPostCallback sendDelegate;


		/// <summary>
		/// Build this on the thread that should receive ImgReadyEvent, since
		/// SynchronizationContext.Current is read here; threadStop starts unsignalled.
		/// </summary>
		public Camera()
		{
            this.idDevice = 0;
            this.isProccessingDark = false;
            this.angleProccessed = false;
            this.angle = Math.PI;
			this.exposureTime				= 10.0;
			this.cameraAccessType			= eCameraAccessType.None;
			this.romode						= eCameraReadOutMode.SingleShoot;
			this.stackmode					= eCameraStackMode.StackMean;
			this.stacknum					= 5;
			this.imgready					= false;
			this.mirror						= false;
			this.enforceBW					= true;
            this.threadStop                 = new ManualResetEvent(false);
            this.sendDelegate				= FireEvent;
            this.SynchCtx = SynchronizationContext.Current;
        }
		/// <summary>
		/// The finalizer and Dispose both go through Disconnect, which does nothing unless a driver
		/// is connected.
		/// </summary>
		~Camera()
		{
			Dispose();
		}
		public void Dispose()
		{
			Disconnect();
			GC.SuppressFinalize(this);
		}

		public int ActiveDevice
		{
			get { return idDevice;}
			set { idDevice = value;}
		}
		public object[] CamInfo
		{
			get	{return caminfo;}
			set	{caminfo = value;}
		}

		#region GetSet
		/// <summary>
		/// The BinX and BinY getters, like LastStartTime and the SubframeRegion getter, read the
		/// driver without the IsConnected check, so cam must already exist.
		/// </summary>
		public int BinX
		{
			get {return cam.BinX;}
			set 
			{
				if (IsConnected) 
					cam.BinX = value;
			}
		}
		public int BinY
		{
			get {return cam.BinY;}
			set 
			{
				if (IsConnected) 
					cam.BinY = value;
			}
		}
		public eCameraStatus CameraState
		{
			get {return (IsConnected) ? cam.CameraState : eCameraStatus.NotConnected;}
		}
		public bool CanAbortExposure
		{
			get {return (IsConnected) ? cam.CanAbortExposure : false;}
		}
		public bool CanAsymmetricBin
		{
			get {return (IsConnected) ? cam.CanAsymmetricBin : false;}
		}
		public bool CanGetCoolerPower
		{
			get {return (IsConnected) ? cam.CanGetCoolerPower : false;}
		}
		public bool CanPulseGuide
		{
			get {return (IsConnected) ? cam.CanPulseGuide : false;}
		}
		public bool CanSetCCDTemperature 
		{
			get {return (IsConnected) ? cam.CanSetCCDTemperature : false;}
		}
		public bool CanStopExposure 
		{
			get {return (IsConnected) ? cam.CanStopExposure : false;}
		}
		public bool CanSubFrame
		{
			get {return (IsConnected) ? cam.CanSubFrame : false;}
		}
		public ePulseDir CurrentPulse
		{
			get {return (IsConnected) ? cam.CurrentPulse : ePulseDir.None;}
		}
		public double CCDTemperature 
		{
			get {return (IsConnected) ? cam.CCDTemperature : 0.0;}
		}
		public int Channels 
		{
			// 1 while EnforceBW is set, the driver's channel count otherwise, and 0 when
			// disconnected.
			get { if(IsConnected) return (enforceBW) ? 1: cam.Channels; else return 0;}
		}
		public bool CoolerOn
		{
			get {return (IsConnected) ? cam.CoolerOn : false;}
			set 
			{
				if (IsConnected) 
					cam.CoolerOn = value;
			}
		}
		public double CoolerPower
		{
			get {return (IsConnected) ? cam.CoolerPower : 0.0;}
		}
		public string Description 
		{
			get { return (IsConnected) ? cam.Description : "";}
		}
		public double ElectronsPerADU
		{
			get {return (IsConnected) ? cam.ElectronsPerADU : 0.0;}
		}
		public bool EnforceBW
		{
			get { return enforceBW;}
			set { enforceBW = value;}
		}
		public double FullWellCapacity
		{
			get {return (IsConnected) ? cam.FullWellCapacity : 0.0;}
		}
		public bool HasShutter
		{
			get {return (IsConnected) ? cam.HasShutter : false;}
		}
		public double HeatSinkTemperature
		{
			get {return (IsConnected) ? cam.HeatSinkTemperature : 0.0;}
		}
		public int Height
		{
			get {return (IsConnected) ? cam.Height : 0;}
		}
		public FloatImage Image
		{
			get {return (IsConnected) ? cam.Image : null;}
		}
		public bool ImageReady
		{
			get {return imgready;}
		}
		public bool IsConnected
		{
			get 
			{
				// Any exception from the driver's IsConnected is caught and reported as
				// disconnected; the guarded members above all rely on this check.
				bool ret;
				try
				{
					ret = (cam != null) ? cam.IsConnected : false;
				}
				catch
				{
                    return false;
				}
				return ret;
			}
		}
		public bool IsGuiding
		{
			get {return (IsConnected) ? cam.IsGuiding : false;}
		}
		public string LastError
		{
			get {return (IsConnected) ? cam.LastError : "";}
		}
		public double LastExposureDuration
		{
			get {return (IsConnected) ? cam.LastExposureDuration : 0.0;}
		}
		public DateTime LastStartTime 
		{
			get {return cam.LastStartTime;}
		}
		public int MaxADU
		{
			get {return (IsConnected) ? cam.MaxADU : 0 ;}
		}
		public int MaxBinX 
		{
			get {return (IsConnected) ? cam.MaxBinX : 0;}
		}
		public int MaxBinY 
		{
			get {return (IsConnected) ? cam.MaxBinY : 0;}
		}
		public double PixelSizeX 
		{
			get {return (IsConnected) ? cam.PixelSizeX : 0.0;}
		}
		public double PixelSizeY
		{
			get {return (IsConnected) ? cam.PixelSizeY : 0.0;}
		}
		public double SetCCDTemperature
		{
			get {return (IsConnected) ? cam.SetCCDTemperature : 0.0;}
			set 
			{
				if(IsConnected)
					cam.SetCCDTemperature = value;
			}
		}
		public int StackFrames
		{
			set {stacknum = value;} 
		}
		public eCameraStackMode StackMode
		{
			set {stackmode = value;} 
		}
		public Rectangle LastSubframeRegion 
		{ 
			get {return (IsConnected) ? cam.LastSubframeRegion : new Rectangle();}
		}
		public Rectangle SubframeRegion
		{
			get {return cam.SubframeRegion;}
			set 
			{
				if(IsConnected)
					cam.SubframeRegion = value;
			}
		}
		public bool Subframe
		{
			get {return (IsConnected) ? cam.Subframe : false;}
			set 
			{
				if (IsConnected)
					cam.Subframe = value;
			}
		}
		public int Width 
		{
			get {return (IsConnected) ? cam.Width : 0;}
		}
		#endregion
		#region AdditionalProperties
		public bool Mirror
		{
			set {mirror = value;}
		}
		public CameraInterface CamDriver
		{
			get {return cam;}
		}
		public eCameraAccessType CameraAccessType
		{
			get {return cameraAccessType;}
			set {cameraAccessType = value;}
		}
		public eCameraReadOutMode ExposureMode
		{
			get {return romode;}
			set {romode = value;}
		}
		public double ExposureTime
		{
			get {return exposureTime;}
			set {exposureTime = value;}
		}
		public bool IsProccessingDark
		{
			get {return isProccessingDark;}
			set {isProccessingDark = value;}
		}
		public bool AngleProccessed
		{
			get {return angleProccessed;}
			set {angleProccessed = value;}
		}
		public double Angle
		{
			get {return angle;}
			set {angle = value;}
		}
		public FloatImage MasterDark
		{
			get {return MDark;}
			set {MDark = value;}
		}
		public bool ApplyMasterDark
		{
			get {return applyMasterDark;}
			set {applyMasterDark = value;}
		}
		#endregion
		/// <summary>
		/// Goes through Stop, so it also switches the readout mode back to SingleShoot.
		/// </summary>
		public void AbortExposure()
		{
			if (IsConnected) 
				StopExposure();
		}
        /// <summary>
        /// Drops any connected driver, then creates the driver for cameraAccessType and connects
        /// it, by device id where that driver takes one. Access types without a case leave cam as
        /// it was. Afterwards the readout mode is always ContinueShortMode.
        /// </summary>
        public void Connect()
		{
			if(IsConnected)
				cam.Disconnect();

			switch (cameraAccessType)
			{
                case eCameraAccessType.Sim:
                    cam = new Drivers.SimCamera();
                    cam.Connect();
                    break;
				case eCameraAccessType.ASCOM:	
                    cam = new ASCOMCam();
					// An entry named just ASCOM passes an empty description; any other name, such
					// as one beginning with ASCOM., is passed through.
					cam.Description = (((string)caminfo[0]) == "ASCOM") ? "" : (string)caminfo[0];
					cam.Connect();					
					break;
                case eCameraAccessType.WDM: 
                    // WDM and DirectX need a non-negative device id; a failed connection sets
                    // idDevice to -1, so later Connect calls for these types create no driver
                    // until a valid id is set.
                    if (idDevice >= 0)
                    {
                        cam = new WDMCam();
                        cam.Connect(idDevice);
                        if (!IsConnected) 
                            idDevice = -1;
                        cam.Subframe = false;
                    }
					break;     
				case eCameraAccessType.DXCam: 
					if (idDevice >= 0)
                    {
                        cam = new DXCam();
                        cam.Connect(idDevice);
                        if (!IsConnected) 
                            idDevice = -1;
                        cam.Subframe = false;
                    }
					break;
				case eCameraAccessType.Atik16:
					cam = new Atik();
                    if (idDevice >= 0)
                        cam.Connect(idDevice);
                    else
                        cam.Connect();
					// Centres a 200 by 150 subframe: a 1000 by 800 sensor gives xc 500, yc 400 and
					// the region (400, 325, 200, 150).
					int xc = cam.Width / 2;
					int yc = cam.Height / 2;
					cam.Subframe=true;
					cam.SubframeRegion=new Rectangle(xc-100,yc-75,200,150);
                    break;
                case eCameraAccessType.QHY5:
                    cam = new QHY5Cam();
                    cam.Connect();
                    break;
                case eCameraAccessType.QHY5N:
                    cam = new QHY5();
                    cam.Connect();
                    break;
                case eCameraAccessType.QHYCam:
                    cam = new QHYCam();
                    cam.Connect(idDevice);
                    break;
                case eCameraAccessType.QHY6:
                    cam = new QHY6Cam();
                    cam.Connect();
                    break;
                case eCameraAccessType.OrionSSAG:
                    cam = new OrionSSAG();
                    cam.Connect();
                    break;
			    case eCameraAccessType.DSI:
				    cam = new DSICam();
				    cam.Connect(idDevice);
				    break;
                case eCameraAccessType.ArtemisHSC:
                    cam = new MelriTo.Camera.Drivers.ArtemisHSC();
                    if (idDevice >= 0)
                        cam.Connect(idDevice);
                    else
                        cam.Connect();
                    break;
			    case eCameraAccessType.SBIG:
				    cam = new SBIGCam(true);
                    if (idDevice >= 0)
                        cam.Connect(idDevice);
                    else
                        cam.Connect();
				    break;
                case eCameraAccessType.iNova:
                    // iNovaPL lists its camera as device 0; iNovaGAC numbers its devices from 1.
                    cam = (idDevice == 0) ? new iNovaPL() : new iNovaGAC();
                    if (idDevice > 0)
                        cam.Connect(idDevice);
                    else
                        cam.Connect();
                    break;

			}
			romode = eCameraReadOutMode.ContinueShortMode;
		}
        /// <summary>
        /// Expects caminfo[0] to be the driver type string and caminfo[2] a boxed int device id.
        /// Unknown strings keep the previous access type; both ARTHSC and ArtemisHSC select
        /// ArtemisHSC.
        /// </summary>
        public void Connect(object[] caminfo)
		{
            this.idDevice = (int)caminfo[2];
            this.caminfo = caminfo;
            string drvtype = (string)caminfo[0];
            // The length test ensures the six characters Substring reads exist.
            if ((drvtype.Length > 5) && (drvtype.Substring(0, 6) == "ASCOM."))
                drvtype = "ASCOM";
			switch (drvtype)
			{
                case "SimCam":
                    this.cameraAccessType = eCameraAccessType.Sim;
                    break;
				case "ASCOM": 
                    this.cameraAccessType = eCameraAccessType.ASCOM;
					break;
				case "ART": 
                    this.cameraAccessType = eCameraAccessType.Atik16;
					break;
                case "ARTHSC":
                    this.cameraAccessType = eCameraAccessType.ArtemisHSC;
                    break;
                case "WDM": 
                    this.cameraAccessType = eCameraAccessType.WDM;
					break;
				case "DirectX": 
                    this.cameraAccessType = eCameraAccessType.DXCam;
					break;
                case "QHY5":
                    this.cameraAccessType = eCameraAccessType.QHY5;
                    break;
                case "QHY5N":
                    this.cameraAccessType = eCameraAccessType.QHY5N;
                    break;
                case "QHY":
                    this.cameraAccessType = eCameraAccessType.QHYCam;
                    break;
                case "OrionSSAG":
                    this.cameraAccessType = eCameraAccessType.OrionSSAG;
                    break;
                case "QHY6":
                    this.cameraAccessType = eCameraAccessType.QHY6;
                    break;
				case "MeadeDSI":
					this.cameraAccessType = eCameraAccessType.DSI;
					break;
				case "ArtemisHSC":
					this.cameraAccessType = eCameraAccessType.ArtemisHSC;
					break;
				case "SBIG":
					this.cameraAccessType = eCameraAccessType.SBIG;
					break;
                case "iNova":
                    this.cameraAccessType = eCameraAccessType.iNova;
                    break;
                case "EOS":
                    this.cameraAccessType = eCameraAccessType.EOS;
                    break;
			}
            this.Connect();
		}
		/// <summary>
		/// Stop runs before the driver disconnects so the exposure loop is signalled and given time
		/// to leave; the cached image and master dark are then disposed.
		/// </summary>
		public void Disconnect()
		{
			if(IsConnected)
			{
				Stop();
				cam.Disconnect();
				cam = null;
				if(img != null) 
				{
					img.Dispose();
					img = null;
				}
				if (MasterDark != null)
				{
					MasterDark.Dispose();
					MasterDark = null;
				}
			}
		}
		public DialogResult SetupDialog()
		{
			return(IsConnected) ? cam.SetupDialog() : DialogResult.Cancel;
		}

		/// <summary>
		/// Returns once ExposureThread is queued, not when the exposure ends; frames arrive through
		/// ImgReadyEvent. threadStop is reset first so an earlier stop does not end the new loop at
		/// once.
		/// </summary>
		public bool StartExposure(double Duration, bool light)
		{
			if (IsConnected)
			{				
				exposureTime = Duration;
				//Iniciamos toma
                threadStop.Reset();
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ExposureThread));
				return true;
			}
			return false;
		}

		public void StopExposure()
		{
			Stop();
		}
		/// <summary>
		/// Sets SingleShoot so a running loop starts no further frame, aborts the driver exposure
		/// when supported, then signals threadStop.
		/// </summary>
		protected void Stop()
		{
			romode = eCameraReadOutMode.SingleShoot;
			if ((cam != null) && cam.CanAbortExposure) 
				cam.AbortExposure();
			threadStop.Set();
            // The wait loop polls threadStop every 10 ms, so this pause lets the exposure thread
            // see the signal before the caller goes on.
            System.Threading.Thread.Sleep(500);
		}

		/// <summary>
		/// Copies the latest frame into bp and returns that same buffer, shared by callers until
		/// the next call. Returns null when connected without a frame, and the previous bp when
		/// disconnected.
		/// </summary>
		public FloatImage GetFrame()
		{
			var ini = DateTime.Now;
			if (IsConnected)
			{
			   if (img == null) return null;
				bool waslocked = false;
				// The captured reference is both locked and released, so Exit matches Enter even
				// if the exposure thread replaces img meanwhile.
				FloatImage lockedImg = img;
				try 
				{     
					//Crea una copia del buffer principal
				    Monitor.Enter(lockedImg,ref waslocked);	
					if ((bp == null) || (bp.Width != cam.Width) || (bp.Height != cam.Height) || (bp.ColorPlanes != img.ColorPlanes) || (bp.Data == null))
					{
						if (bp != null) bp.Dispose();
						bp = new FloatImage(cam.Width,cam.Height,img.ColorPlanes); 
					}
					// In subframe mode bp is cleared and the smaller image drawn at the last
					// subframe origin, placing it at its sensor position in a full-size frame.
					if (cam.Subframe) 
					{
						bp.Clean();
						bp.Draw(img, new Point(cam.LastSubframeRegion.X, cam.LastSubframeRegion.Y));   
					}
					else
						bp.Draw(img, new Point(0,0));
					// The dark is subtracted before mirroring, so it must have the camera's
					// unmirrored orientation.
					if((applyMasterDark) &&(MDark!=null))
					{
						bp.Substract(MDark);
						bp.ReRange();
					}
					if (mirror) bp.Mirror();
					var timejuly = DateTime.Now.Subtract(ini).TotalMilliseconds;
					// Marks this frame as consumed until the exposure thread publishes another.
					imgready=false;
				}
				finally
				{
					if(waslocked) Monitor.Exit(lockedImg);
				}
			}
			return bp;
		}
		/// <summary>
		/// Subtracts the milliseconds elapsed since the exposure started from exposureTime and
		/// scales a positive rest to a percentage of exposureTime: 10000 with 2500 elapsed gives
		/// 7500 * 100 / 10000 = 75. A non-positive rest gives 0.
		/// </summary>
		public double GetRemaindingTime()
		{
			var timeexposure = DateTime.Now.Subtract(exposureInitT);
			var ret = exposureTime - timeexposure.TotalMilliseconds;
			if (ret > 0) 
				ret = (ret * 100) / exposureTime;
			else ret = 0;
			return ret;
		}
		/// <summary>
		/// Each driver is asked for devices in its own try block, so one whose library is missing
		/// or fails drops only its own entries. ASCOM and SimCam entries with id -1 are always
		/// appended, so the list is never empty.
		/// </summary>
		public ArrayList GetDeviceList()
		{
			var ret = new ArrayList();

			// QHYCam
			QHYCam qcam = new QHYCam();
			try
			{
				var l0 = qcam.DeviceList();
				if (l0.Count > 0) ret.AddRange(l0);
			}
			catch{}
			qcam = null;
    
			// OrionSSAG
			OrionSSAG oss = new OrionSSAG();
			try
			{
				var l1 = oss.DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}
			oss = null;

			// QHY5
			try
			{
				var l1 = new QHY5Cam().DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// QHY5N
			try
			{
				var l1 = new QHY5().DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// QHY6
			try
			{
				var l1 = new QHY6Cam().DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// WDM
			try
			{
				var l1 = new WDMCam().DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// Atik
			Atik art = new Atik();
			try
			{
				var l1 = art.DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}
			art = null;

			// ArtemisHSC
			MelriTo.Camera.Drivers.ArtemisHSC ahsc = new MelriTo.Camera.Drivers.ArtemisHSC();
			try
			{
				var l1 = ahsc.DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch 
			{
				Console.WriteLine("No existe la librería ArtemisHSC.dll");
			}
			ahsc = null;

			// DSI
			try
			{
				var dsi = new DSICam();
				var l1 = dsi.cameraList;
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// DirectX Camera
			try
			{
				var dxc = new DXCam();
				var l0 = dxc.DeviceList();
				// Removes DirectX entries whose name at index 1 begins with PLA-; the index
				// advances only when nothing is removed, so no entry is skipped.
				for (int i = 0; i < l0.Count; )
				{
					if (((string)((object[])l0[i])[1]).Substring(0,4) == "PLA-")
						l0.RemoveAt(i);
					else
						i++;
				}
				if (l0.Count > 0) ret.AddRange(l0);
				dxc = null;
			}
			catch{}

			// iNova
			try
			{
				var inova = new iNovaGAC();
				var l1 = inova.DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
                inova = null;
			}
			catch (System.Reflection.ReflectionTypeLoadException)
			{
                // La DLL no está instalada, no hay problema.
			}
            catch
            {

            }

			// iNova PL
			try
			{
				var l1 = new iNovaPL().DeviceList();
				if (l1.Count > 0) ret.AddRange(l1);
			}
			catch{}

			// SBIG
			try
			{
				var sbig = new SBIGCam(true);
				var l1 = sbig.DeviceList();
                if (l1.Count > 0) ret.AddRange(l1);
				sbig.Dispose();
				sbig = null;
			}
			catch{}

			// ASCOM
			ret.Add(new object[] {"ASCOM", "ASCOMCam", -1, true});
			
			// Sim
			ret.Add(new object[] { "SimCam", "SimCam", -1, true });

			return ret;
		}

		/// <summary>
		/// Lock-free add and remove: the combined delegate is stored only if am still holds the
		/// value read, otherwise the loop retries. The exposure loop ends when am is null, so
		/// continuous capture needs a handler.
		/// </summary>
		public event ImageReadyEvent ImgReadyEvent
		{
			add
			{
				ImageReadyEvent initialValue;
				ImageReadyEvent newValue;
				do
				{
					initialValue = am;
					newValue = (ImageReadyEvent)Delegate.Combine(initialValue, value);
				}
				while (System.Threading.Interlocked.CompareExchange<ImageReadyEvent>(ref am, newValue,
					initialValue) != initialValue);
			}
			remove
			{
				ImageReadyEvent initialValue;
				ImageReadyEvent newValue;
				do
				{
					initialValue = am;
					newValue = (ImageReadyEvent)Delegate.Remove(initialValue, value);
				}
				while (System.Threading.Interlocked.CompareExchange<ImageReadyEvent>(ref am, newValue,
					initialValue) != initialValue);
			}
		}

		#region Thread
		/// <summary>
		/// Each pass starts an exposure, polls ImageReady every 10 ms until it is set, the driver
		/// disconnects or threadStop is signalled, then publishes the frame while locking the
		/// driver image. The local imgready, not the field, decides whether the event fires and
		/// whether a single-stack run is done.
		/// </summary>
		protected void ExposureThread(object args)
		{
			bool disconnect = !this.IsConnected;
			int num = 0;
			bool imgready = false;
			try
			{
				while (!disconnect)  
				{

					var ini = DateTime.Now;
					//Inicia exposicion
					exposureInitT = DateTime.Now;
					// A failed start skips processing but the end-of-pass check still runs, so
					// continuous modes try again.
					bool iniOK = cam.StartExposure(exposureTime, true);

					if (iniOK)
					{
						//Bucle de espera
						while ((IsConnected) && (!cam.ImageReady) && ((!threadStop.WaitOne(0, false))))
							Thread.Sleep(10);

						if (IsConnected)
						{
							var imgCam = cam.Image;
							if ((!threadStop.WaitOne(0, false)) && (imgCam != null))
							{
								bool waslocked = false;
								try
								{
									Monitor.Enter(imgCam, ref waslocked);
									if ((romode == eCameraReadOutMode.ContinueStackMode) || (romode == eCameraReadOutMode.SingleStackMode))
									{
										#region Stack
										// A new stack starts when the count is 0 or the frame size
										// or plane count changed; the frame is copied in and num
										// reset, so after num++ the stack holds one frame.
										if ((num == 0) || (imgstack == null) || (imgstack.Width != imgCam.Width) ||	(imgstack.Height != imgCam.Height) || (imgstack.ColorPlanes != imgCam.ColorPlanes))
										{
											//Generamos imagenfija
											if (imgstack != null) imgstack.Dispose();
											imgstack = new FloatImage(imgCam.Width, imgCam.Height, imgCam.ColorPlanes);
											imgstack.Draw(imgCam, new Point(0, 0));
											num = 0;
										}
										else
										{
											//acumulamos
											imgstack.Add(imgCam);
										}
										num++;
										// With stacknum 5 the fifth frame completes the stack; in
										// StackMean the sum is divided by 5, then copied into img,
										// which gets one plane when EnforceBW is set.
										if (num >= stacknum)
										{
											//terminamos animación
											if (stackmode == eCameraStackMode.StackMean)
											{
												//realizamos la media
												imgstack.Divide(num);
												//cpiamos en imgfinal
											}
											if ((img == null) || (img.Width != imgCam.Width) || (img.Height != imgCam.Height) || (img.ColorPlanes != imgCam.ColorPlanes))
											{
												//Generamos imagenfija
												if (img != null) img.Dispose();
												img = new FloatImage(imgCam.Width, imgCam.Height, (enforceBW) ? 1 : imgCam.ColorPlanes);
											}
											img.Draw(imgstack, new Point(0, 0));
											num = 0;
											imgready = true;
										}
										else imgready = false;
										#endregion
									}
									else
									{
									    #region asignacion directa
									    try 
										{
										    // Publishes the driver's image object itself,
										    // converting three-channel frames to gray under
										    // EnforceBW; an exception here leaves imgready
										    // unchanged.
										    img = imgCam;
										    if ((enforceBW)&&(cam.Channels == 3)) img.ToGray();
										    img.GetInfo();
									    	imgready = true;	
									    }
									    catch
									    {
									    }
									    #endregion
									}
								}
								finally
								{
									if (waslocked) Monitor.Exit(imgCam);
								}
							}
							var timeexpose = DateTime.Now;
							// Send blocks until the handlers on the captured context return, so
							// the next exposure starts only afterwards.
							if (imgready && (am != null))
							{
							    if (img != null) this.imgready = true;
							    SynchCtx.Send(sendDelegate, Thread.CurrentThread.ManagedThreadId.ToString());
							}
							var timeshowfinish = DateTime.Now;
							var timeshow = timeshowfinish.Subtract(timeexpose).TotalMilliseconds;
							var timejuly = DateTime.Now.Subtract(ini).TotalMilliseconds;
						}
					}

					if (IsConnected)
					{
						// Stops on the signal or when no handler is attached; otherwise
						// SingleShoot ends after one pass, SingleStackMode after a completed
						// stack, and continuous modes keep running.
						if ((threadStop.WaitOne(0, false)) || (am == null)) disconnect = true;
						else
							disconnect = (((romode == eCameraReadOutMode.SingleShoot) || (romode == eCameraReadOutMode.SingleStackMode)) &&
								(!((romode == eCameraReadOutMode.SingleStackMode) && (!imgready))));
					}
					else disconnect = true;
					Thread.Sleep(0);
				}
			}
			catch (ThreadAbortException taex)
			{
				var msg = taex.Message;
			}
		}

		/// <summary>
		/// Checks am again because handlers may have been removed since the exposure thread tested
		/// it.
		/// </summary>
		private void FireEvent(object args)
		{
			if (am != null) am(this);
		}
		#endregion

		#region Guider
		/// <summary>
		/// Guider calls are forwarded only when a driver is connected and reports CanPulseGuide;
		/// otherwise they do nothing.
		/// </summary>
		public void StartGuider()
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.StartGuider();
		}
		public void StopGuider()
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.StopGuider();
		}
		public void PulseGuide(ePulseDir direction, int duration)
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.PulseGuide(direction, duration);
		}
		public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.PulseGuide(direction, durationAR, durationDC);
		}
		public void Move(ePulseDir direction)
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.Move(direction);
		}
		public void ReleaseMove()
		{
			if(IsConnected && cam.CanPulseGuide) 
				cam.ReleaseMove();
		}
        /// <summary>
        /// Only a driver whose Description is Sim, cast to SimCamera, takes guide rates; other
        /// drivers ignore the call.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {
            if (cam.Description == "Sim") 
                ((SimCamera)cam).SetGuideRates(rate);
        }
        #endregion
    }
}
