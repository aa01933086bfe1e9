using System;
using System.Windows.Forms;
using RENLALIO.Camera.Interfaces;

namespace MelriTo.dialogs
{
	/// <summary>
	/// Settings of the QHY5 style cameras (QHY5Cam, QHY5, OrionSSAG). Every change raises
	/// configEvent with the dialog as sender; the driver reads the properties back.
	/// </summary>
	public partial class QHY5Config : Form
    {
        public event ConfigEvent configEvent;
        private bool busy;

		public QHY5Config()
        {
            InitializeComponent();
            // Values set before the form appears are not sent back to the driver.
            busy = true;
        }

        public int Gain
        {
            get { return trkGain.Value; }
            set { trkGain.Value = value; nudGain.Value = value; }
        }

        public bool Noise
        {
            get { return chkNoise.Checked; }
            set { chkNoise.Checked = value; }
        }

        public bool ReadOut16
        {
            get { return chkReadOut16.Checked; }
            set { chkReadOut16.Checked = value; }
        }

        public bool Debayer
        {
            get { return chkDebayer.Checked; }
            set { chkDebayer.Checked = value; }
        }

        private void QHY5Config_Load(object sender, EventArgs e)
        {
            busy = false;
        }

        private void Send()
        {
            if (!busy && configEvent != null)
                configEvent(this);
        }

        private void option_Changed(object sender, EventArgs e)
        {
            Send();
        }

        /// <summary>
        /// Sends once the mouse is released, so a drag reaches the driver once.
        /// </summary>
        private void trkGain_MouseUp(object sender, MouseEventArgs e)
        {
            if (busy)
                return;
            busy = true;
            nudGain.Value = trkGain.Value;
            busy = false;
            Send();
        }

        private void nudGain_ValueChanged(object sender, EventArgs e)
        {
            if (busy)
                return;
            busy = true;
            trkGain.Value = (int)nudGain.Value;
            busy = false;
            Send();
        }
    }
}
