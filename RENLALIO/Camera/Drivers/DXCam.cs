/*
 * Exposes a DirectShow video capture device as a CameraInterface that captures single frames. The
 * constructor enumerates video input devices. Connect picks one by index, creates a SampleGrabber
 * and subscribes OnImageReady to its frame event. StartExposure asks the grabber for a frame and
 * blocks, polling every 20 ms, until OnImageReady has converted the delivered bitmap into the
 * shared FloatImage and set imageReady, or has reported an error through camState. Cooling,
 * guiding and subframing are reported as unsupported, and their setters and methods have no
 * effect.
 */
using System;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;
using System.Collections;
using DShSampler;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace RENLALIO.Camera.Drivers
{
	public class DXCam : CameraInterface
	{
		private FloatImage img;
		/// <summary>
		/// Created by Connect and set to null by Disconnect; the pixel-size properties and
		/// SetupDialog depend on it being present.
		/// </summary>
		private SampleGrabber grabber = null;
		private Bitmap bmp;
		public int FPS;
		
		/// <summary>
		/// Filled once by the constructor; an index into it is the camid used by Connect and
		/// reported by DeviceList.
		/// </summary>
		private ArrayList camlist;
		
		private Thread ThExpose = null;
		private System.Threading.SendOrPostCallback renderDelegate = null;
		
		private int idDevice = 0;
		private int binX = 1;
		private int binY = 1;
		private eCameraStatus camState = eCameraStatus.NotConnected;
		private ePulseDir currentPulse;
		private int channels;
		private string strId;
		private int height;
		/// <summary>
		/// Cleared by StartExposure and set by OnImageReady; StartExposure's wait loop ends on it.
		/// </summary>
		private bool imageReady=false;
		private bool isConnected;
		private string lastError;
		private double lastExposureDuration;
		private DateTime lastStartTime;
		private int width;
	
		public DXCam()
		{
			camlist = DShowNET.Device.DsDevice.GetVideoInputDevices();
		}
		/// <summary>
		/// Releases the grabber through Disconnect and drops the device list.
		/// </summary>
		~DXCam()
		{
			Disconnect();
			if (camlist!=null)
			{
				camlist.Clear();
				camlist=null;
			}
			GC.SuppressFinalize(this);
		}
		public int ActiveDevice
		{
			get { return idDevice; }
			set { idDevice = value; }
		}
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
		public eCameraStatus CameraState
		{
			get { return camState ; }
		}
		public bool CanAbortExposure
		{
			get { return false; }
		}
		public bool CanAsymmetricBin
		{
			get { return false; }
		}
		public bool CanAutoguide
		{
			get { return false; }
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
		public ePulseDir CurrentPulse
		{
			get { return currentPulse ; }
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
			get{ return false;}
			set{}
		}
		public double CoolerPower
		{
			get { return 0; }
		}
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
		public FloatImage Image
		{
			get { return img; }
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
			get { return false; }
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
			get { return 255;}
		}
		public int MaxBinX
		{
			get { return 1; }
		}
		public int MaxBinY
		{
			get { return 1; }
		}
		public double PixelSizeX
		{
			// Read from the grabber's options, so it needs a grabber created by Connect; the
			// setter saves the options at once.
			get { return grabber.LXOptions.pixelSizeX;}
			set {grabber.LXOptions.pixelSizeX=value; grabber.LXOptions.SaveOptions(); }
		}
		public double PixelSizeY
		{
			get { return grabber.LXOptions.pixelSizeY;}
			set {grabber.LXOptions.pixelSizeY=value; grabber.LXOptions.SaveOptions(); }
		}
		public double SetCCDTemperature
		{
			get { return 0; }
			set { }
		}
		public Rectangle LastSubframeRegion
		{
			// Always the full frame at the size of the last delivered image.
			get { return new Rectangle(0,0,width,height); }
		}
		public Rectangle SubframeRegion
		{
			get { return new Rectangle(0,0,width,height); }
			set { }
		}
		public bool Subframe
		{
			get { return false; }
			set { }
		}
		public int Width
		{
			get { return width; }
		}

		public void AbortExposure()
		{
			
		}
		public void Connect()
		{
			Connect(0);
		}
		
		public void Connect(int camid)
		{
			// Any earlier connection is released first, so a second Connect replaces the grabber
			// instead of leaving two subscribed.
			Disconnect();
			// camlist is filled by the constructor; an index past its end returns quietly with the
			// state left NotConnected.
			if (camid >= camlist.Count) return;
			try
			{
				grabber=new SampleGrabber();
				grabber.ImgReadyEvent+=new SampleGrabber.OnImageReady(OnImageReady);
				
				grabber.ShowInitConfig=true;
				
				grabber.Connect((DShowNET.Device.DsDevice)camlist[camid], null);
			
					
				// Only a grabber that reports itself connected moves the state to CameraIdle and
				// records the device index and name.
				if(grabber.IsConnected)
				{
					camState=eCameraStatus.CameraIdle;
					isConnected = true;
					idDevice = camid;
					strId = ((DShowNET.Device.DsDevice)camlist[camid]).Name;
				}
				
			}
			catch {}
			
			if (!isConnected)
			{
				// Disconnect sets NotConnected, so CameraError and the message are assigned after
				// it so that they remain in place.
				Disconnect();
				isConnected = false;
				idDevice = -1;
				isConnected = false;
				camState = eCameraStatus.CameraError;
				lastError = "Could not connect to camera";
			}
		}
		public ArrayList DeviceList()
		{
			ArrayList deviceList = new ArrayList ();

			if (camlist!=null)
                        {
                                for (int i=0;i<camlist.Count;i++)
                                 {
                                        // Devices with no name are left out, but each entry keeps
                                        // the original index i, so it can be passed to Connect.
                                        if (((DShowNET.Device.DsDevice)camlist[i]).Name != null)
                                                deviceList.Add(new Object[] {"DirectX",((DShowNET.Device.DsDevice)camlist[i]).Name,i,false});
                                 }
                        }

			return deviceList;
		}
	
		public void Disconnect()
		{
			if (ThExpose!=null && ThExpose.IsAlive)
			{
				// An exposure thread that is still running is aborted before the grabber goes
				// away.
				ThExpose.Abort();
			}
			if (isConnected || grabber!=null)
			{
				isConnected = false;
				try
				{
					bmp = null;
					// A new delegate for the same method and target compares equal, so this
					// removes the handler added in Connect.
					grabber.ImgReadyEvent-=new SampleGrabber.OnImageReady(OnImageReady);
					grabber.Disconnect();
					grabber=null;
					GC.Collect();
				}
				catch { }
				
			}
			// Reached even when the teardown above throws, so the index and state are reset in
			// every case.
			idDevice = -1;
			isConnected = false;
			camState = eCameraStatus.NotConnected;
		}
		public DialogResult SetupDialog()
		{
			DialogResult res = DialogResult.Cancel;
			// Without a connected grabber no dialog is shown and Cancel is returned.
			if (grabber!=null && grabber.IsConnected)
			{
				res = grabber.ConfigDialog();
			}
			return res;
		}
		
		public bool StartExposure(double Duration, bool light)
	    {
			// A grabber that has lost its connection is treated as disconnected, and the call
			// returns false.
			if (grabber == null || !grabber.IsConnected)
			{
				isConnected=false;
			}
			if (!isConnected)
			{
				return false;
			}
			camState = eCameraStatus.CameraWaiting;
	      	bool success = false;
	      
	    	lastStartTime=DateTime.Now;
			lastExposureDuration=Duration;
	      	imageReady=false;
			
			camState = eCameraStatus.CameraExposing;
			// Duration is divided by 1000 before it is passed on, so 500 is passed as 0.5.
			success = grabber.StartExposure(lastExposureDuration/1000);
		
			if (success) {
				// Blocks the caller, checking every 20 ms, until OnImageReady sets imageReady or
				// sets CameraError after a failed conversion.
				while(!imageReady && camState != eCameraStatus.CameraError) {
					Thread.Sleep(20);
				}
			}
			camState = eCameraStatus.CameraIdle;
			
			// False when the grabber refused the exposure or the frame conversion failed.
			return imageReady;
	    }
		[STAThread]
		private void ExposureThread()
		{
		}
		#region Image handling and events
		protected void OnImageReady(object sender, VideoCaptureFrameEventArgs e)
		{
			try
			{
         	bmp = e.GetBitmap();
			
			
			lock(bmp){
			// 24-bit RGB frames give three channels; every other pixel format is treated as one.
			channels	=(bmp.PixelFormat==PixelFormat.Format24bppRgb ? 3 : 1);
			// check our image matches
			if (img == null || (img.Width!=bmp.Width || img.Height!=bmp.Height))
			{
				// The FloatImage is reused while the frame size stays the same. It is disposed and
				// reallocated when the size changes, for example from 640x480 to 320x240.
				if(img!=null)
					img.Dispose();
				
				img = new FloatImage(bmp.Width, bmp.Height, channels);
			}
			width = img.Width;
			height = img.Height;
			
			lock(img)
			{
			img.Draw(bmp, new Point(0,0));
			}
			}
			camState = eCameraStatus.CameraIdle;
			// Set last, so the waiting StartExposure only resumes after the bitmap has been drawn
			// into img.
			imageReady=true;			
			}
			catch (Exception) 
			{ 
				// Any exception here leaves imageReady false and sets CameraError, which ends
				// StartExposure's wait.
				camState=eCameraStatus.CameraError; 	
			}
		}
		#endregion
		public void StopExposure()
		{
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
			// Move has no effect; releasing only clears the recorded pulse direction.
			currentPulse = ePulseDir.None;
		}
		public void SetGuideRates(eMoveRate rate)
		{
		    
		}
		
	}
}
