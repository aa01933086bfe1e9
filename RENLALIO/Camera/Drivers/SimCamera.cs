/*
 * Simulates a guide camera and a mount together: each read of Image works out a new star position
 * and draws it as a soft white spot on a random-noise frame. The position is built from an anchor
 * point (starInitPosition) turned into mount RA/Dec offsets, plus pulse or manual-move offsets, a
 * sum-of-cosines periodic error, random jitter and a misalignment drift that grows with the
 * minutes since timeInit. PulseGuide and Move only store a direction, a duration and a start time;
 * CalcNext turns them into motion, and it runs only inside the Image getter, so a pulse shows up
 * only in frames read after it. SetupDialog, ScopeTarget, ScopeFocalLenght and ResetInitPETime
 * change the parameters or restart the clocks that CalcNext reads.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Runtime.InteropServices;

using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Projection;
using RENLALIO.ValsaRio.Astro;

using RENLALIO.Imaging;

using RENLALIO.Camera;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Camera.Drivers;
using RENLALIO.Telescope.Interfaces;


namespace RENLALIO.Camera.Drivers
{
	/// <summary>
	/// Every capability flag reports false except CanAutoguide, CanPulseGuide and the settable
	/// CanSubFrame, and the temperature, cooler and sensor figures all read as zero.
	/// </summary>
	public class SimCamera : RENLALIO.Camera.Interfaces.CameraInterface
	{
		const double rads = Math.PI/180;
		const double degs = 180.0/Math.PI;
		const double r = 206.26480624709637;

		/// <summary>
		/// starPosition is the screen position drawn by the last frame; starInitPosition is the
		/// anchor, in screen pixels, that CalcNext measures every offset from.
		/// </summary>
		PointF starPosition;
		PointF	starInitPosition;
		DateTime timeInit;
		/// <summary>
		/// Start time of the current pulse or manual move, which CalcNext uses to scale the offset
		/// and to decide when a pulse has ended.
		/// </summary>
		DateTime timeInitPulse;
		int pulseWait;
		double moveRate;
		/// <summary>
		/// Misalignment amounts that drive the drift terms in CalcNext; CorrectAltAxis subtracts
		/// from the first and CorrectAzmtAxis adds to the second.
		/// </summary>
		float AltMisAlign;
		float AzmtMisAlign;

		float cameraangle;
		/// <summary>
		/// Cached from cameraangle in the constructor, so the rotation used by Screen2Equat and
		/// Equat2Screen does not follow later changes to cameraangle.
		/// </summary>
		float cosang;
		float sinang;
		float xMid;
		float yMid;

		float PEMag;
		/// <summary>
		/// Parallel tables: CalcNext indexes all three by PEPeriods.Length, so they must keep the
		/// same length.
		/// </summary>
		float[] PEPeriods;
		float[] PEMagnitudes;
		float[] PEPhases;

		/// <summary>
		/// The Dec backlash state is consulted only while hasBacklash is true; lastDecPulse holds
		/// the last North or South direction so that a reversal can be detected.
		/// </summary>
		int DecBacklash;
		int stillDecBacklash;
		bool hasBacklash;
		ePulseDir lastDecPulse;

		/// <summary>
		/// Sign applied to the Dec axis in both coordinate conversions.
		/// </summary>
		float InvertDCAxis = 1;


		/// <summary>
		/// Amplitude of the per-frame random jitter; each jitter value falls between -FWHM and
		/// +FWHM before any scaling.
		/// </summary>
		float FWHM;
		Random random;
		int idxStar;
		int StarW;
		int StarH;
		float pulseguideRA;
		float pulseguideDec;

		/// <summary>
		/// Motion state: 0 is idle, 1 is a manual move started by Move, and 2 is a timed pulse
		/// started by PulseGuide.
		/// </summary>
		int scopestatus;
		ePulseDir scopemovedirection;
		RCST prj;

		bool imageReady;
		ObservatoryLocation observatory;
		EquatorialCoords scopeTarget;
		int scopeFocalLenght;

		int binX;
		int binY;
		eCameraStatus camState;
		bool canSubFrame;
		ePulseDir currentPulse;
		int channels;
		int height;
		bool isConnected;
		bool isGuiding;
		string lastError;
		double lastExposureDuration;
		DateTime lastStartTime;
		int maxBinX;
		int maxBinY;
		double pixelSizeX;
		double pixelSizeY;
		Rectangle subframeRegion;
		bool subframe;
		int width;

		public SimCamera()
		{
			width	= 640;
			height	= 480;
			channels = 1;
			observatory = new ObservatoryLocation();
			scopeTarget = new EquatorialCoords(0,0);
			scopeTarget.Observatory = observatory;
			scopeFocalLenght = 1000; ///mm
			AltMisAlign = -800;
			AzmtMisAlign = 1300;
			starPosition = new PointF(width/2f,height/2f);
			starInitPosition = new PointF(width/2f,height/2f);
			timeInit = DateTime.Now;
			// Camera rotation of -170 degrees relative to the mount axes, stored in radians.
			cameraangle = -(float)(170*rads);
			cosang = (float)Math.Cos(cameraangle);
			sinang = (float)Math.Sin(cameraangle);

			PEMag = 8;

			PEPeriods = new float[]{2048f,227.56f,120.47f,1024f,682.67f,256f,512f,204.8f,292.57f,113.78f};
			PEMagnitudes = new float[]{4.130432f,1.677505f,1.671942f,1.068786f,1.038162f,1.015518f,0.893475f,0.5462303f,0.5308648f,0.4150424f};
			PEPhases= new float[]{2.808092f,-0.4725901f,2.788337f,-1.738224f,-0.2432792f,-3.073268f,-1.447701f,-0.6912878f,-2.273885f,-0.4555695f};

			FWHM = 0.15f;
			hasBacklash = false;
			DecBacklash = 4000;
			stillDecBacklash = DecBacklash;
			lastDecPulse = ePulseDir.None;
			moveRate = 3.75;
			scopestatus = 0;
			random = new Random();
			xMid = width/2f;
			yMid = height/2f;
			StarW = 3;
			StarH = 3;
			idxStar = 0;
			binX = 1;
			binY = 1;
			camState = eCameraStatus.NotConnected;
			isConnected = false;
			canSubFrame = true;
			subframe = false;
			subframeRegion = new Rectangle(0,0,width, height);
			isGuiding = false;
			lastError = "";
			maxBinX = 1;
			maxBinY = 1;
			pixelSizeX = 5.2;
			pixelSizeY = 5.2;

			prj = new RCST();
			prj.ScreenXMid = width/2d;
			prj.ScreenYMid = height/2d;
			prj.CameraAngle = cameraangle;
			prj.InvertDCAxis = 1;
			// Has to run after prj is created, because SetResolution writes the plate scale into
			// prj.
			SetResolution();
			currentPulse = ePulseDir.None;
		}

		// Public functions
		public ObservatoryLocation Observatory
		{
			get { return observatory;	}
			set	{ observatory = value;}
		}
		public EquatorialCoords ScopeTarget
		{
			get { return scopeTarget;	}
			set { scopeTarget = value;
				// A new target recentres both the drawn star and its anchor and restarts the drift
				// clock, so any accumulated drift is dropped.
				starPosition = new PointF(width/2f,height/2f);
				starInitPosition = new PointF(width/2f,height/2f);
				timeInit = DateTime.Now;
			}

		}

		public int ScopeFocalLenght
		{
			get { return scopeFocalLenght;	}
			set { scopeFocalLenght = value;
				SetResolution();
			}
		}

		private void SetResolution()
		{
			double c = r;
			// Example: with 5.2 µm pixels and a 1000 mm focal length, 2*atan(5.2/2000) is about
			// 0.0052, and multiplying by r gives about 1.07 arcsec per pixel.
			prj.ArcSecPerPixelX = c*2*Math.Atan(pixelSizeX/(2*scopeFocalLenght));
			prj.ArcSecPerPixelY = c*2*Math.Atan(pixelSizeY/(2*scopeFocalLenght));
		}

		public int ActiveDevice
		{
			get { return 0;}
			set {}
		}

		public int BinX
		{
			get { return binX;	}
			set { binX = value;	}
		}
		public int BinY
		{
			get { return binY;	}
			set { binY = value;	}
		}

		public eCameraStatus CameraState
		{
			get	{ return camState;	}
		}

		public bool CanAbortExposure
		{
			get { return false;}
		}

		public bool CanAsymmetricBin
		{
			get { return false;}
		}

		public bool CanAutoguide
		{
			get { return true;}
		}

		public bool CanGetCoolerPower
		{
			get { return false;}
		}

		public bool CanPulseGuide
		{
			get { return true;}
		}

		public bool CanSetCCDTemperature
		{
			get { return false;}
		}

		public bool CanStopExposure
		{
			get { return false;}
		}

		public bool CanSubFrame
		{
			get { return canSubFrame; }
			set{ canSubFrame = value;}
		}

		public ePulseDir CurrentPulse
		{
			get	{	return currentPulse;	}
		}

		public double	CCDTemperature
		{
			get	{ return 0;}
		}

		public int Channels
		{
			get { return channels; }
		}
		public bool CoolerOn
		{
			get	{ return false; }
			set	{}
		}

		public double CoolerPower
		{
			get	{ return 0;}
		}

		public string Description
		{
			get { return "Sim";}
			set {}
		}

		public double ElectronsPerADU
		{
			get	{ return 0;}
		}

		public double FullWellCapacity
		{
			get	{ return 0;}
		}

		public bool HasShutter
		{
			get	{ return false;}
		}

		public double HeatSinkTemperature
		{
			get	{ return 0;}
		}

		public int Height
		{
			get { return height;}
		}

		public FloatImage Image
		{
			get{
				// The state stays CameraReading while the frame is built and becomes CameraIdle or
				// CameraError when the getter finishes.
				this.camState = eCameraStatus.CameraReading;
				CalcNext();
				FloatImage retImage = null;

				int w = width;
				int h = height;
				Bitmap img = new Bitmap(w, h, PixelFormat.Format24bppRgb);

				int size = w*h*3;
				byte[] pixelBuffer = new byte[size];
				// Random bytes shifted right by 5 leave each channel between 0 and 7, a dim noise
				// floor well below MaxADU.
				random.NextBytes(pixelBuffer);
				for(int i = 0; i<size; i++){
					pixelBuffer[i] = (byte)(pixelBuffer[i]>>5);
				}

				BitmapData bmd = img.LockBits(new Rectangle(0,0,w,h), ImageLockMode.ReadOnly, img.PixelFormat);
				System.Runtime.InteropServices.Marshal.Copy(pixelBuffer, 0, bmd.Scan0, w*h*3);
				img.UnlockBits(bmd);

				pixelBuffer = null;
				using( Graphics g = Graphics.FromImage(img) ){
					g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

					// A star that has left the frame is put back at the centre and the drift clock
					// restarts; the anchor itself is not moved here.
					if(starPosition.X > w || starPosition.Y > h || starPosition.X < 0 || starPosition.Y<0){
						starPosition.X = w/2f;
						starPosition.Y = h/2f;
						timeInit = DateTime.Now;
					}
					// The 10x10 pixel square is centred StarW and StarH pixels up and to the left
					// of starPosition.
					RectangleF rectF = FindCircleRect(starPosition.X-StarW, starPosition.Y-StarH, 5);
					System.Drawing.Drawing2D.GraphicsPath GP = new System.Drawing.Drawing2D.GraphicsPath();
					GP.AddEllipse(rectF);
					Color [] colors = new Color[2];
					// The path gradient goes from a white centre to the default Color values at
					// the edge, and the sigma bell shape gives the spot a soft falloff.
					System.Drawing.Drawing2D.PathGradientBrush PGB = new System.Drawing.Drawing2D.PathGradientBrush(GP);
					PGB.CenterColor = Color.White;
					PGB.SurroundColors = colors;
					PGB.SetSigmaBellShape(1,1);
					g.FillEllipse(PGB, rectF);
					PGB.Dispose();
				}

				// Cropping happens after the star is drawn, so subframeRegion is in full-frame
				// pixel coordinates.
				if(CanSubFrame && subframe){
					Bitmap last = img.Clone(subframeRegion,PixelFormat.Format24bppRgb);
					img.Dispose();
					img = last;

				}

				try{
					retImage = new FloatImage(img);
					retImage.ToGray();
					camState = eCameraStatus.CameraIdle;
				}catch{
					camState = eCameraStatus.CameraError;
				}
				img.Dispose();
				img = null;
				return retImage;
			}
		}

		private RectangleF FindCircleRect(float x, float y, float Rad)
		{
			return new RectangleF(x-Rad,y-Rad,2*Rad,2*Rad);
		}

		public bool ImageReady
		{
			get { return imageReady; }
		}

		public bool IsConnected
		{
			get	{	return isConnected;	}
		}

		public bool IsGuiding
		{
			get {
				// Reading this property clears isGuiding once more than pulseWait milliseconds
				// have passed since the last pulse or move began.
				TimeSpan ts = DateTime.Now.Subtract(timeInitPulse);
				if(ts.TotalMilliseconds>pulseWait)
					isGuiding = false;
				return isGuiding;
			}
		}

		public string LastError
		{
			get	{	return lastError;	}
		}

		public double LastExposureDuration
		{
			get	{	return lastExposureDuration;}
		}

		public DateTime LastStartTime
		{
			get	{	return lastStartTime;	}
		}

		public int MaxADU
		{
			get	{	return 0xFF;	}
		}

		public int MaxBinX
		{
			get	{	return maxBinX;	}
		}

		public int MaxBinY
		{
			get	{	return maxBinY;	}
		}

		public double PixelSizeX
		{
			get	{	return pixelSizeX;	}
			set { pixelSizeX = value; }
		}

		public double PixelSizeY
		{
			get	{	return pixelSizeY;	}
			set { pixelSizeY = value; }
		}

		public double SetCCDTemperature
		{
			get	{	return 0;	}
			set{}
		}

		public Rectangle LastSubframeRegion
		{
			get	{	return subframeRegion;	}
		}
		public Rectangle SubframeRegion
		{
			get	{	return subframeRegion; }
			set{ subframeRegion = value;		}
		}

		public bool Subframe
		{
			get { return subframe; }
			// Ignored while CanSubFrame is false.
			set { if(CanSubFrame) subframe = value; }
		}

		public int Width
		{
			get { return width;}
		}

		public void AbortExposure()
		{
		}

		public void Connect()
		{
			isConnected = true;
			camState = eCameraStatus.CameraIdle;
		}

		public void Connect(int camid)
		{
			isConnected = true;
		}

		public ArrayList DeviceList()
		{
			ArrayList r = new ArrayList();
			r.Add(new object[]{"SimCam", "SimCam",-1});
			return r;
		}

		public void Disconnect()
		{
			isConnected = false;
		}

		public DialogResult SetupDialog()
		{
			MelriTo.dialogs.SimConfig f = new MelriTo.dialogs.SimConfig();
			f.ElevationError = AltMisAlign;
			f.AzimutError = AzmtMisAlign;
			f.PEMagnitude = PEMag;
			f.PEPeriod1 = PEPeriods[0];
			f.PEPeriod2 = PEPeriods[1];
			// Maps the current width to a size index for the dialog: 640 gives 0, 752 gives 1, and
			// any other width gives 2.
			f.ImageSize = width==640?0:width==752?1:2;
			f.PixSizeX = (float)pixelSizeX;
			f.PixSizeY = (float)pixelSizeY;
			DialogResult  r = f.ShowDialog();
			if(r == DialogResult.OK){
				AltMisAlign = f.ElevationError;
				AzmtMisAlign = f.AzimutError;
				PEMag = f.PEMagnitude;
				PEPeriods[0] = f.PEPeriod1;
				PEPeriods[1] = f.PEPeriod2;
				// Index 0 is 640x480, index 1 is 752x582, and any other index is 1280x1024.
				width = f.ImageSize==0?640:f.ImageSize==1?752:1280;
				height = f.ImageSize==0?480:f.ImageSize==1? 582:1024;
				pixelSizeX = f.PixSizeX;
				pixelSizeY = f.PixSizeY;
				SetResolution();
			}
			f.Dispose();
			return r;
		}

		public bool StartExposure(double Duration, bool light)
		{
			bool retVal = true;
			lastStartTime = DateTime.Now;
			lastExposureDuration = Duration;
			imageReady = false;
			this.camState = eCameraStatus.CameraExposing;
			// Blocks the calling thread for Duration milliseconds, then marks the image ready; the
			// frame itself is produced only when Image is read.
			Thread.Sleep((int)Duration);
			this.camState = eCameraStatus.CameraIdle;
			imageReady = true;
			return retVal;
		}

		public void StopExposure()
		{
		}

		public void CorrectAltAxis(int correction)
		{
			// A correction equal to the current value brings that misalignment term, and so its
			// share of the drift, to zero.
			AltMisAlign -= correction;
		}

		public void CorrectAzmtAxis(int correction)
		{
			AzmtMisAlign += correction;
		}

		public void StartGuider()
		{
			// Resets the rate to the same value that SetGuideRates uses for eMoveRate.Guide.
			moveRate = 3.75;//manual
		}

		public void StopGuider()
		{
		}

		public void PulseGuide(ePulseDir direction, int durationRA, int durationDC)
		{
			// Both axes are driven for the longer of the two durations, in the single given
			// direction.
			PulseGuide(direction, Math.Max(durationRA,durationDC));
		}

		public void PulseGuide(ePulseDir direction, int duration)
		{
			// A pulse is dropped while a manual move or another pulse is still active.
			if(scopestatus == 0 && !isGuiding){
				TimeSpan ts = DateTime.Now.Subtract(timeInitPulse);
				double dt = ts.TotalSeconds;

				timeInitPulse = DateTime.Now;

				bWaitBacklashDec = false;
				//check backlash
				if(hasBacklash){
					// Diagonal directions are reduced to their North or South part; East and West
					// leave d as None, so they neither trigger nor record a Dec reversal.
					ePulseDir d = ePulseDir.None;
					switch(direction){
						case ePulseDir.North:
						case ePulseDir.NorthEast:
						case ePulseDir.NorthWest:
							d = ePulseDir.North;
							break;
						case ePulseDir.South:
						case ePulseDir.SouthEast:
						case ePulseDir.SouthWest:
							d = ePulseDir.South;
							break;
					}
					// A reversal of Dec direction sets bWaitBacklashDec, and CalcNext then holds
					// back Dec motion for this whole pulse or move.
					if( lastDecPulse!=ePulseDir.None && d!=ePulseDir.None && lastDecPulse != d){
						startBacklashDec = DateTime.Now;
						bWaitBacklashDec = true;
					}
					if(d == ePulseDir.North || d== ePulseDir.South){
						lastDecPulse = d;
					}
				}

				scopemovedirection = direction;
				pulseWait = duration;
				// From here on CalcNext moves the star and ends the pulse once pulseWait
				// milliseconds have passed.
				scopestatus = 2;
				isGuiding = true;
				float pRad = 1;
				if(PixelSizeX!=0)
					pRad = (float)(scopeFocalLenght/(r*PixelSizeX));

				pulseguideRA = pRad*duration*7.5f/1000f;
				pulseguideDec = pRad*duration*7.5f/1000f;
			}
		}

		public void Move(ePulseDir direction)
		{
			TimeSpan ts = DateTime.Now.Subtract(timeInitPulse);
			double dt = ts.TotalSeconds;
			timeInitPulse = DateTime.Now;

			scopemovedirection = direction;
			// Unlike PulseGuide, a move starts whatever the current state is, and it restarts the
			// pulse timer.
			scopestatus = 1;

			bWaitBacklashDec = false;
			//check backlash
			if(hasBacklash){
				ePulseDir d = ePulseDir.None;
				switch(direction){
					case ePulseDir.North:
					case ePulseDir.NorthEast:
					case ePulseDir.NorthWest:
						d = ePulseDir.North;
						break;
					case ePulseDir.South:
					case ePulseDir.SouthEast:
					case ePulseDir.SouthWest:
						d = ePulseDir.South;
						break;
				}
				if( lastDecPulse!=ePulseDir.None && d!=ePulseDir.None && lastDecPulse != d){
					startBacklashDec = DateTime.Now;
					bWaitBacklashDec = true;
				}
				if(d == ePulseDir.North || d== ePulseDir.South){
					lastDecPulse = d;
				}
			}
		}

		public void ReleaseMove()
		{
			scopemovedirection = ePulseDir.None;
			// The status stays at 1 so that the next CalcNext takes the None branch, re-anchors
			// the star and returns to idle.
			scopestatus = 1;

		}

		public void SetGuideRates(eMoveRate rate)
		{
			// Rates feed the offset computed in CalcNext; an unlisted rate leaves moveRate
			// unchanged.
			switch(rate){
				case eMoveRate.Guide:
					moveRate = 3.75;
					break;
				case eMoveRate.Move:
					moveRate = 60;
					break;
				case eMoveRate.Center:
					moveRate = 150;
					break;
				case eMoveRate.Slew:
					moveRate = 300;
					break;
			}
		}

		bool bWaitBacklashDec;
		DateTime startBacklashDec;

		float lastStarAR;
		float lastStarDC;

		bool bResetPos;
		bool bRestartClock;
		private void CalcNext()
		{
			float dRARel = 0;
			float dDecRel = 0;

			DateTime time = DateTime.Now;
			if(bRestartClock) timeInit = time;
			TimeSpan ts = time.Subtract(timeInit);
			// Minutes elapsed since timeInit; 90 seconds gives tp = 1.5.
			double tp = ts.TotalMilliseconds/(1000*60);

			double pRad = 1;
			// Pixels per arcsecond, roughly the inverse of ArcSecPerPixelX: 1000/(r*5.2) is about
			// 0.93.
			if(PixelSizeX!=0)
				pRad = (float)(scopeFocalLenght/(r*PixelSizeX));

			float x = 0;
			float y = 0;
			// Turns the anchor's offset from the centre, with y pointing up, into RA (x) and Dec
			// (y) offsets.
			Screen2Equat(starInitPosition.X-xMid, yMid-starInitPosition.Y, ref x,ref y);

			double magg = 0;
			for(int i = 0; i<PEPeriods.Length; i++){
				// tp*60 is in seconds, so each period is in seconds; the sum is then scaled by
				// PEMag/4, so the default of 8 doubles it.
				magg += PEMagnitudes[i]*Math.Cos(tp*60*2*Math.PI/PEPeriods[i]-PEPhases[i]);
			}
			magg *= PEMag/4;
			double rnd1 = random.NextDouble();
			// rnd1 is shared by both axes; the RA jitter (yy) is also scaled by cos(Dec), and yy
			// goes to x while xx goes to y.
			double yy = ((double)(2*FWHM*(rnd1)*random.NextDouble()-FWHM))*Math.Cos(scopeTarget.Declination*rads);
			double xx = ((double)(2*FWHM*(rnd1)*random.NextDouble()-FWHM));

			double dd = 0;
			double dd2 = 0;
			// Drift is skipped within one degree of a pole, where tan(Dec) grows without limit;
			// fact stays at 1 whenever |sin(Lat-Dec)| is 0.1 or less.
			if(Math.Abs(scopeTarget.Declination)<89.0){
				double DecC = scopeTarget.Declination*rads;
				double HA = scopeTarget.GetHourAngle()*15*rads;
				double L = observatory.ObsLatitude*rads;
				double fact = 1;
				double sine = Math.Sin((observatory.ObsLatitude-scopeTarget.Declination)*rads);
				if(Math.Abs(sine) > 0.1) fact = Math.Abs(Math.Cos(observatory.ObsLatitude*rads)/sine);


				double sinHA = Math.Round(Math.Sin(HA),3);
				double cosHA = Math.Round(Math.Cos(HA),3);
				double tanDec = Math.Round(Math.Tan(DecC),3);
				// Both terms grow linearly with tp. Example: Dec 0, hour angle 0 and latitude 0
				// give dd = 0 and dd2 = tp*1300/228.5529, about 5.7 per minute, which is added to
				// y without pRad.
				dd = tp*((AltMisAlign*(cosHA*tanDec) + fact*AzmtMisAlign*(sinHA*tanDec))/228.5529);
				dd2	=  tp*((-AltMisAlign*sinHA + fact*AzmtMisAlign*Math.Cos(L)*cosHA)/228.5529);
				dd = dd*Math.Abs(Math.Cos(scopeTarget.Declination*rads));
			}

			this.bResetPos = false;
			if(scopestatus >0){
				time = DateTime.Now;
				ts = time.Subtract(timeInitPulse);
				// Offset grows with the time since the move or pulse began, since moveRate is in
				// arcsec/s, up to a timed pulse's own length. Example: guide rate 3.75 for 1000 ms
				// at pRad 0.93 gives about 3.5 pixels.
				double m = pRad*(scopestatus==2 ? Math.Min(ts.TotalMilliseconds, pulseWait) : ts.TotalMilliseconds)*moveRate/1000;
				// Only the direction is exposed here; a pulse's offset is capped at pulseWait,
				// while a manual move keeps growing until ReleaseMove.
				currentPulse = scopemovedirection;
				switch(scopemovedirection){
					// A released move ends here: the star returns to the position saved on the
					// previous frame, which then becomes the new anchor.
					case ePulseDir.None:
						isGuiding = false;
						bResetPos = true;
						scopestatus = 0;
						x = lastStarAR;
						y = lastStarDC;
						break;
					case ePulseDir.Stop:
						// Stop still advances RA by the move offset, and this frame carries no
						// periodic error.
						x += (float)m;
						magg = 0;
						break;
					case ePulseDir.East:
						x+= (float)m;
						break;
					case ePulseDir.West:
						x-= (float)m;
						break;
					case ePulseDir.North:
						// While a backlash wait is active, the Dec part of the motion is skipped.
						if(!bWaitBacklashDec || !hasBacklash)
							y+= (float)m;
						break;
					case ePulseDir.South:
						if(!bWaitBacklashDec || !hasBacklash)
							y-= (float)m;
						break;
					case ePulseDir.NorthEast:
						x+= (float)m;
						if(!bWaitBacklashDec || !hasBacklash)
							y+= (float)m;
						break;
					case ePulseDir.NorthWest:
						x-= (float)m;
						if(!bWaitBacklashDec || !hasBacklash)
							y+= (float)m;
						break;
					case ePulseDir.SouthEast:
						x+= (float)m;
						if(!bWaitBacklashDec || !hasBacklash)
							y-= (float)m;
						break;
					case ePulseDir.SouthWest:
						x-= (float)m;
						if(!bWaitBacklashDec || !hasBacklash)

							y-= (float)m;
						break;
				}
				ts = DateTime.Now.Subtract(timeInitPulse);
				// Manual moves (status 1) never end on time; only a timed pulse does, and then its
				// full offset is saved as the next anchor.
				if(ts.TotalMilliseconds>pulseWait && scopestatus!= 1) {
					isGuiding = false;
					bResetPos = true;
					scopestatus= 0;
					currentPulse = ePulseDir.None;
					lastStarAR = x;
					lastStarDC = y;
				}
			} else currentPulse = ePulseDir.None;
			// On a reset, the star origin is re-anchored at the last position reached without
			// drift (a released move's last frame, or an ended pulse's full offset), and this
			// frame shows the star there with the drift.
			if(bResetPos){
				float xx1 = 0;
				float yy1 = 0;
				Equat2Screen( lastStarAR, lastStarDC, ref xx1, ref yy1);
				starInitPosition = new PointF(xx1, yy1);
			} else {
				// The saved values leave out the jitter, periodic error and drift, which are added
				// only after this point.
				lastStarAR = x; //lastsave positions!
				lastStarDC = y;
			}
			// Periodic error and jitter are in arcseconds and are converted with pRad; the drift
			// terms are added as they stand.
			x += (float)((yy+magg)*pRad + dd);
			y += (float)(xx*pRad + dd2);
			float xs = 0;
			float ys = 0;

			Equat2Screen( x, y, ref xs, ref ys);
			// A restarted clock takes away the drift and periodic error reached so far: the anchor
			// takes them up instead, so the star stays where the last frame showed it.
			if(bRestartClock){
				// The early return leaves starPosition unchanged, so the frame drawn by this call
				// shows the previous position.
				bRestartClock = false;
				starInitPosition.X += starPosition.X - xs;
				starInitPosition.Y += starPosition.Y - ys;
				return;
			}

			starPosition.X = xs;
			starPosition.Y = ys;
		}

		private void Screen2Equat(float x, float y, ref float dRA, ref float dDC)
		{
			//tratar 4 cuadrantes de la misma forma.
			//**
			//X*C - Y*S = AXR * 2Th
			//X*S + YC = AYR * 2Th
			//X=(AXR *C + AYR*S)*2Th
			//Y=(AXR*S - AYR*C)*2Th
			dRA = (x*cosang + y*sinang);
			// The matrix [[c, s], [s, -c]] is its own inverse, so when InvertDCAxis is 1 this
			// conversion exactly undoes Equat2Screen.
			dDC = (x*sinang - y*cosang)*InvertDCAxis;
		}

		private void Equat2Screen(float x, float y, ref float xScreen, ref float yScreen)
		{
			// Adds the frame centre back and flips y, so that screen y grows downward.
			xScreen = xMid + (x*cosang + y*sinang*InvertDCAxis);
			yScreen = yMid - (x*sinang - y*cosang*InvertDCAxis);
		}
		
		/// <summary>
		/// Restarts the clock of the periodic error and the drift with the next frame, which
		/// leaves the star where it is.
		/// </summary>
		public void ResetInitPETime(){
			bRestartClock = true;
		}
	}
}
