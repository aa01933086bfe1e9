using System;
using System.Windows.Forms;
using RENLALIO.Camera.Interfaces;

namespace MelriTo.dialogs
{
	/// <summary>
	/// Settings window of the Meade DSI cameras. Each change is sent at once through configEvent,
	/// with the window as sender. Gain and offset run from 0 to 1. The title is cleared when the
	/// window closes, which tells the driver to build a new one.
	/// </summary>
	public partial class DsiConfig : Form
	{
		public event ConfigEvent configEvent;
		// Kept true while values are set from code, so only the user's changes are sent.
		private bool busy;

		public DsiConfig()
		{
			busy = true;
			InitializeComponent();
			busy = false;
		}

		public string CameraName
		{
			set { lblCameraName.Text = value; }
		}

		public double Gain
		{
			get { return trkGain.Value / 100.0; }
			set { busy = true; trkGain.Value = (int)Math.Round(value * 100); busy = false; }
		}

		public double Offset
		{
			get { return trkOffset.Value / 100.0; }
			set { busy = true; trkOffset.Value = (int)Math.Round(value * 100); busy = false; }
		}

		public double Gamma
		{
			get { return (double)nudGamma.Value; }
			set { busy = true; nudGamma.Value = (decimal)value; busy = false; }
		}

		public bool AutoStretch
		{
			get { return chkAutoStretch.Checked; }
			set { busy = true; chkAutoStretch.Checked = value; busy = false; }
		}

		private void setting_Changed(object sender, EventArgs e)
		{
			if (!busy && configEvent != null)
				configEvent(this);
		}

		private void DsiConfig_FormClosed(object sender, FormClosedEventArgs e)
		{
			Text = "";
		}
	}
}
