using System;
using System.Threading;
using System.Windows.Forms;
using DShowNET;
using DShowNET.Device;

namespace DShSampler
{
	/// <summary>
	/// Grabs frames of a video input device through a DirectShow capture graph. StartExposure asks
	/// for the next frame, which ImgReadyEvent delivers on the capture thread. An SC-modified webcam
	/// (LXOptions.SCModCam) first integrates for the exposure time through the LX port.
	/// </summary>
	public class SampleGrabber : ISampleGrabberCB
	{
		public delegate void OnImageReady(object sender, VideoCaptureFrameEventArgs e);
		public event OnImageReady ImgReadyEvent;

		/// <summary>Shows the device's property page when connecting.</summary>
		public bool ShowInitConfig;

		private CaptureGraph graph;
		private IWin32Window owner;
		private LXOptions options = new LXOptions();
		private WebCamLX lx = new WebCamLX();
		private volatile bool grab;

		public LXOptions LXOptions
		{
			get { return options; }
		}

		public bool IsConnected
		{
			get { return graph != null; }
		}

		/// <summary>owner: the window that owns the device's property page, may be null.</summary>
		public void Connect(DsDevice device, IWin32Window owner)
		{
			Disconnect();
			this.owner = owner;
			graph = new CaptureGraph(device);
			graph.SetCallback(this);
			if (ShowInitConfig)
				graph.ShowPropertyPage(owner);
			graph.Run();
		}

		public void Disconnect()
		{
			if (graph == null) return;
			graph.Dispose();
			graph = null;
			lx.ClosePort();
		}

		public DialogResult ConfigDialog()
		{
			return graph.ShowPropertyPage(owner);
		}

		/// <summary>
		/// Duration in seconds. Returns false when not connected or when the LX port does not open.
		/// In LX mode it returns once the long-exposed frame has been read out.
		/// </summary>
		public bool StartExposure(double duration)
		{
			if (graph == null) return false;
			if (!options.SCModCam)
			{
				grab = true;
				return true;
			}
			lx.lxOptions = options;
			if (!lx.OpenPort(options.LXLpSPort)) return false;
			lx.initLxMode();
			lx.startLxExposure();
			Thread.Sleep((int)(duration * 1000));
			lx.stopLxExposure();
			Thread.Sleep(options.LXPostLXTime);
			grab = true;
			while (grab && graph != null) Thread.Sleep(5);
			lx.endLxMode();
			lx.ClosePort();
			return true;
		}

		public int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
		{
			if (!grab) return 0;
			OnImageReady handler = ImgReadyEvent;
			if (handler != null)
				handler(this, new VideoCaptureFrameEventArgs(SampleTime, pBuffer, graph.VideoSize, BufferLen));
			grab = false;
			return 0;
		}
	}
}
