/*
 * Settings dialog for the DA1 driver. Each property reads or writes one control directly, so the
 * form keeps no copy of its own. The constructor fills the port list once, with the serial ports
 * that exist at that moment.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// DA1 settings: serial port, gear teeth, port timing (ms), motor speeds ("2x", "8x", "MAX")
    /// and the slowing ramp of the GoTo engine.
    /// </summary>
    public partial class DA1Config : Form
    {
        public DA1Config()
        {
            InitializeComponent();
            cbPort.Items.AddRange(SerialPort.GetPortNames());
        }

        public string Port
        {
            get { return cbPort.Text; }
            // A null port is stored as an empty string.
            set { cbPort.Text = value ?? ""; }
        }

        public int GearThooths
        {
            // Value is a decimal, so the cast drops any fraction.
            get { return (int)nudThooths.Value; }
            // NumericUpDown throws when the value is outside its Minimum..Maximum, so a saved
            // setting beyond the control's range fails here.
            set { nudThooths.Value = value; }
        }

        public int DA1ReadSpeed
        {
            get { return (int)nudRead.Value; }
            set { nudRead.Value = value; }
        }

        public int DA1WriteSpeed
        {
            get { return (int)nudWrite.Value; }
            set { nudWrite.Value = value; }
        }

        public string DA1ARSpeed
        {
            // Returns the text exactly as shown, such as "8x"; nothing checks it against the
            // listed speeds.
            get { return cbARSpeed.Text; }
            set { cbARSpeed.Text = value; }
        }

        public string DA1DCSpeed
        {
            get { return cbDCSpeed.Text; }
            set { cbDCSpeed.Text = value; }
        }

        public int DesacelerationRamp
        {
            get { return (int)nudRamp.Value; }
            set { nudRamp.Value = value; }
        }
    }
}
