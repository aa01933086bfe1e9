/*
 * Port dialog for the LX200 driver. The combo box lists the serial ports found at construction,
 * and Port passes its text through, storing null as empty.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Serial port choice for the LX200 driver.
    /// </summary>
    public partial class LX200Config : Form
    {
        public LX200Config()
        {
            InitializeComponent();
            cbPort.Items.AddRange(SerialPort.GetPortNames());
        }

        public string Port
        {
            get { return cbPort.Text; }
            set { cbPort.Text = value ?? ""; }
        }
    }
}
