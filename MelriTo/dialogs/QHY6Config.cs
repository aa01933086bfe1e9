using System;
using System.Windows.Forms;
using RENLALIO.Camera.Interfaces;

namespace MelriTo.dialogs
{
	/// <summary>
	/// Settings of the QHY6 camera. Every change raises ConfigEvent with the dialog as sender; the
	/// driver reads the properties back.
	/// </summary>
	public partial class QHY6Config : Form
    {
        public event ConfigEvent ConfigEvent;
        private bool busy;

		public QHY6Config()
        {
            InitializeComponent();
            // Values set before the form appears are not sent back to the driver.
            busy = true;
        }

        public int Gain
        {
            get { return (int)nudGain.Value; }
            set { nudGain.Value = value; }
        }

        public int Offset
        {
            get { return (int)nudOffset.Value; }
            set { nudOffset.Value = value; }
        }

        public int ReadOutSpeed
        {
            get { return (int)nudSpeed.Value; }
            set { nudSpeed.Value = value; }
        }

        public int CaptureMode
        {
            get { return (int)nudMode.Value; }
            set { nudMode.Value = value; }
        }

        public int AntiAmp
        {
            get { return chkAntiAmp.Checked ? 1 : 0; }
            set { chkAntiAmp.Checked = value != 0; }
        }

        public bool Deinterlace
        {
            get { return chkDeinterlace.Checked; }
            set { chkDeinterlace.Checked = value; }
        }

        private void QHY6Config_Load(object sender, EventArgs e)
        {
            busy = false;
        }

        private void option_Changed(object sender, EventArgs e)
        {
            if (!busy && ConfigEvent != null)
                ConfigEvent(this);
        }
    }
}
