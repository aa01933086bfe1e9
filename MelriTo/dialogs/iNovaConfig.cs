using System;
using System.Windows.Forms;

namespace MelriTo.dialogs
{
	/// <summary>
	/// Settings window of the iNova cameras. Each change is sent at once through configEvent, with
	/// the window as sender; the drivers read Gain, BlackLevel and ReadOut16 back from it.
	/// </summary>
	public partial class iNovaConfig : Form
	{
		public event iNovaConfigEvent configEvent;
		// Kept true while values are set from code, so only the user's changes are sent.
		private bool busy;

		public iNovaConfig()
		{
			busy = true;
			InitializeComponent();
			busy = false;
		}

		public int Gain
		{
			get { return trkGain.Value; }
			set { busy = true; trkGain.Value = Math.Min(value, trkGain.Maximum); ShowValues(); busy = false; }
		}

		public int BlackLevel
		{
			get { return trkBlackLevel.Value; }
			set { busy = true; trkBlackLevel.Value = Math.Min(value, trkBlackLevel.Maximum); ShowValues(); busy = false; }
		}

		public bool ReadOut16
		{
			get { return chkReadOut16.Checked; }
			set { busy = true; chkReadOut16.Checked = value; busy = false; }
		}

		public void SetMaxGain(int max)
		{
			busy = true;
			trkGain.Maximum = max;
			trkGain.TickFrequency = Math.Max(1, max / 10);
			ShowValues();
			busy = false;
		}

		public void SetMaxBL(int max)
		{
			busy = true;
			trkBlackLevel.Maximum = max;
			trkBlackLevel.TickFrequency = Math.Max(1, max / 10);
			ShowValues();
			busy = false;
		}

		private void ShowValues()
		{
			lblGainValue.Text = trkGain.Value.ToString();
			lblBlackLevelValue.Text = trkBlackLevel.Value.ToString();
		}

		private void setting_Changed(object sender, EventArgs e)
		{
			ShowValues();
			if (!busy && configEvent != null)
				configEvent(this);
		}
	}
}
