/*
 * Edits the long-exposure port settings in lxOptions and passes requests for the driver's dialogs
 * on to the owner. Load copies each lxOptions value into a control, and OK copies them back and
 * saves, so lxOptions must be assigned before the form is shown.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace MelriTo.dialogs
{
	/// <summary>
	/// Settings window of the WDM webcams: buttons that ask the driver for its video source and
	/// format dialogs, and the long-exposure (LX) port options, which OK writes into lxOptions and
	/// saves.
	/// </summary>
	public partial class WDMConfig : Form
	{
		public delegate void WebCamSettings(Object sender);
		public delegate void WebCamFormat(Object sender);
		public event WebCamSettings SettingsEvent;
		public event WebCamFormat FormatEvent;

		public DShSampler.LXOptions lxOptions;

		public WDMConfig()
		{
			InitializeComponent();
		}

		private void WDMConfig_Load(object sender, EventArgs e)
		{
			// Serial port names are listed first, then the two parallel-port names.
			cmbPort.Items.AddRange(SerialPort.GetPortNames());
			cmbPort.Items.AddRange(new object[] { "LP1", "LP2" });
			cmbPort.Text = lxOptions.LXLpSPort;
			// NumericUpDown throws if a stored value lies outside the control's Minimum–Maximum
			// range.
			nudPostLX.Value = lxOptions.LXPostLXTime;
			chkAmpMode.Checked = lxOptions.LXAmpMode;
			nudAmpLead.Value = lxOptions.LXTurnAMPONlead;
			nudSerialLxModeOn.Value = lxOptions.LXSerialLxModeOn;
			nudSerialShutterOn.Value = lxOptions.LXSerialShutterOn;
			nudSerialShutterOff.Value = lxOptions.LXSerialShutterOff;
			nudSerialLxModeOff.Value = lxOptions.LXSerialLxModeOff;
			nudLpShutterOn.Value = lxOptions.LXLpShutterOn;
			nudLpEvenLinesTransferOn.Value = lxOptions.LXLpEvenLinesTransferOn;
			nudLpOddLinesTransferOn.Value = lxOptions.LXLpOddLinesTransferOn;
			nudLpPreampOn.Value = lxOptions.LXLpPreampOn;
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			// Raising the event with no subscriber would throw, hence the check. The handler gets
			// this dialog as sender.
			if (SettingsEvent != null)
				SettingsEvent(this);
		}

		private void btnFormat_Click(object sender, EventArgs e)
		{
			if (FormatEvent != null)
				FormatEvent(this);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			lxOptions.LXLpSPort = cmbPort.Text;
			// The cast from decimal truncates any fraction.
			lxOptions.LXPostLXTime = (int)nudPostLX.Value;
			lxOptions.LXAmpMode = chkAmpMode.Checked;
			lxOptions.LXTurnAMPONlead = (int)nudAmpLead.Value;
			lxOptions.LXSerialLxModeOn = (int)nudSerialLxModeOn.Value;
			lxOptions.LXSerialShutterOn = (int)nudSerialShutterOn.Value;
			lxOptions.LXSerialShutterOff = (int)nudSerialShutterOff.Value;
			lxOptions.LXSerialLxModeOff = (int)nudSerialLxModeOff.Value;
			lxOptions.LXLpShutterOn = (int)nudLpShutterOn.Value;
			lxOptions.LXLpEvenLinesTransferOn = (int)nudLpEvenLinesTransferOn.Value;
			lxOptions.LXLpOddLinesTransferOn = (int)nudLpOddLinesTransferOn.Value;
			lxOptions.LXLpPreampOn = (int)nudLpPreampOn.Value;
			// Saving comes after all twelve assignments, so the saved state includes every
			// control.
			lxOptions.SaveOptions();
		}
	}
}
