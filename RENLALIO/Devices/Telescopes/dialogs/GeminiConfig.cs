/*
 * Edits a GeminiOptions value through a form. Setting Options fills the controls from it, and OK
 * writes the controls back into the held options before saving. The OK handler uses options
 * without a null check, so Options has to be set before OK can be pressed. Each action button
 * carries its eGeminiAction in Tag.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using RENLALIO.Devices.Telescopes.Gemini;
using RENLALIO.Telescope.Drivers;

namespace RENLALIO.Devices.Telescopes.dialogs
{
    /// <summary>
    /// Gemini settings. OK copies the fields into Options and saves them to Gemini.cfg; the
    /// action buttons ask the driver, through GeminiAction, to send one command at once.
    /// </summary>
    public partial class GeminiConfig : Form
    {
        private GeminiOptions options;
        public event GeminiActionEvent GeminiAction;

        public GeminiConfig()
        {
            InitializeComponent();
            // "ethernet" is always the first entry, followed by the serial ports found when the
            // form is built; the list is not refreshed afterwards.
            cbPort.Items.Add("ethernet");
            cbPort.Items.AddRange(SerialPort.GetPortNames());
        }

        public GeminiOptions Options
        {
            get { return options; }
            set
            {
                options = value;
                cbPort.Text = options.port;
                // NumericUpDown.Value throws ArgumentOutOfRangeException when the stored number is
                // outside the control's Minimum..Maximum, so saved values must fit the ranges set
                // on these controls.
                nudBaudRate.Value = options.baudRate;
                tbIP.Text = options.IP;
                tbUser.Text = options.user;
                tbPwd.Text = options.pwd;
                cbMountType.Text = options.mountType;
                // The stored integers are used directly as list positions; -1 clears the
                // selection, and an index past the last item throws.
                cbStartUpMode.SelectedIndex = options.startUpMode;
                cbHCMode.SelectedIndex = options.HCMode;
                nudGuidingSpeed.Value = (decimal)options.guidingSpeed;
                chkPEC.Checked = options.PEC;
                nudLatitude.Value = (decimal)options.latitude;
                nudLongitude.Value = (decimal)options.longitude;
                chkSetSite.Checked = options.setSiteOnStartUp;
                chkSetTime.Checked = options.setTimeOnStartUp;
                chkAditionalAlign.Checked = options.aditionalAlign;
                chkJ2000.Checked = options.J2000;
                chkRefraction.Checked = options.refraction;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            options.port = cbPort.Text;
            options.baudRate = (int)nudBaudRate.Value;
            options.IP = tbIP.Text;
            options.user = tbUser.Text;
            options.pwd = tbPwd.Text;
            options.mountType = cbMountType.Text;
            // SelectedIndex is -1 when nothing is chosen, and that -1 is stored as it is.
            options.startUpMode = cbStartUpMode.SelectedIndex;
            options.HCMode = cbHCMode.SelectedIndex;
            options.guidingSpeed = (double)nudGuidingSpeed.Value;
            options.PEC = chkPEC.Checked;
            options.latitude = (double)nudLatitude.Value;
            options.longitude = (double)nudLongitude.Value;
            options.setSiteOnStartUp = chkSetSite.Checked;
            options.setTimeOnStartUp = chkSetTime.Checked;
            options.aditionalAlign = chkAditionalAlign.Checked;
            options.J2000 = chkJ2000.Checked;
            options.refraction = chkRefraction.Checked;
            // Saving runs only after every field has been copied, so the file gets the full set of
            // edits together.
            options.SaveOptions();
        }

        private void action_Click(object sender, EventArgs e)
        {
            // Nothing happens when no handler is attached; a button whose Tag is not a boxed
            // eGeminiAction makes the unboxing cast throw.
            if (GeminiAction != null)
                GeminiAction((eGeminiAction)((Button)sender).Tag);
        }
    }
}
