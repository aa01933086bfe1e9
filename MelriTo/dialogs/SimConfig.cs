/*
 * Builds the camera simulator's settings form entirely in code and exposes each control's value as
 * a typed property. The caller sets the properties, shows the form as a dialog, and reads the
 * properties back if the result is OK. The float properties convert to and from the decimal value
 * of a NumericUpDown.
 */
using System;
using System.Windows.Forms;

namespace MelriTo.dialogs
{
    /// <summary>
    /// Settings of the camera simulator: the mount's polar misalignment (elevation and azimuth), its
    /// periodic error (magnitude and the two main periods in seconds), the frame size and the pixel
    /// size in micrometres.
    /// </summary>
    public class SimConfig : Form
    {
        private NumericUpDown nElevation;
        private NumericUpDown nAzimut;
        private NumericUpDown nPEMag;
        private NumericUpDown nPEPeriod1;
        private NumericUpDown nPEPeriod2;
        private ComboBox cImageSize;
        private NumericUpDown nPixX;
        private NumericUpDown nPixY;
        private Button cmdOK;
        private Button cmdCancel;

        public SimConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setters throw ArgumentOutOfRangeException when the value lies outside the range given in
        /// InitializeComponent; for example, the pixel sizes must be between 0.01 and 100.
        /// </summary>
        public float ElevationError { get { return (float)nElevation.Value; } set { nElevation.Value = (decimal)value; } }
        public float AzimutError { get { return (float)nAzimut.Value; } set { nAzimut.Value = (decimal)value; } }
        public float PEMagnitude { get { return (float)nPEMag.Value; } set { nPEMag.Value = (decimal)value; } }
        public float PEPeriod1 { get { return (float)nPEPeriod1.Value; } set { nPEPeriod1.Value = (decimal)value; } }
        public float PEPeriod2 { get { return (float)nPEPeriod2.Value; } set { nPEPeriod2.Value = (decimal)value; } }
        /// <summary>
        /// 0: 640x480, 1: 752x582, 2: 1280x1024.
        /// </summary>
        public int ImageSize { get { return cImageSize.SelectedIndex; } set { cImageSize.SelectedIndex = value; } }
        public float PixSizeX { get { return (float)nPixX.Value; } set { nPixX.Value = (decimal)value; } }
        public float PixSizeY { get { return (float)nPixY.Value; } set { nPixY.Value = (decimal)value; } }

        /// <summary>
        /// Puts a label at x 12, two pixels lower so its text lines up, and a spin box at x 170 on
        /// the same row. It adds both to Controls and returns the box for the caller to keep in a
        /// field.
        /// </summary>
        private NumericUpDown AddValue(string text, int y, decimal min, decimal max, int decimals)
        {
            Label l = new Label();
            l.Text = text;
            l.Location = new System.Drawing.Point(12, y + 2);
            l.Size = new System.Drawing.Size(150, 20);
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.DecimalPlaces = decimals;
            n.Location = new System.Drawing.Point(170, y);
            n.Size = new System.Drawing.Size(90, 22);
            this.Controls.Add(l);
            this.Controls.Add(n);
            return n;
        }

        /// <summary>
        /// Rows are 28 pixels apart. The image size list starts at index 0. OK and Cancel close a
        /// modal ShowDialog through their DialogResult, with no click handler, and Enter and Esc
        /// trigger them through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.nElevation = AddValue("Elevation error", 12, -100000, 100000, 0);
            this.nAzimut = AddValue("Azimuth error", 40, -100000, 100000, 0);
            this.nPEMag = AddValue("PE magnitude", 68, 0, 1000, 2);
            this.nPEPeriod1 = AddValue("PE period 1 (s)", 96, 1, 100000, 2);
            this.nPEPeriod2 = AddValue("PE period 2 (s)", 124, 1, 100000, 2);
            Label lSize = new Label();
            lSize.Text = "Image size";
            lSize.Location = new System.Drawing.Point(12, 154);
            lSize.Size = new System.Drawing.Size(150, 20);
            this.cImageSize = new ComboBox();
            this.cImageSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cImageSize.Items.AddRange(new object[] { "640x480", "752x582", "1280x1024" });
            this.cImageSize.Location = new System.Drawing.Point(170, 152);
            this.cImageSize.Size = new System.Drawing.Size(90, 22);
            this.cImageSize.SelectedIndex = 0;
            this.Controls.Add(lSize);
            this.Controls.Add(this.cImageSize);
            this.nPixX = AddValue("Pixel size X (µm)", 180, 0.01m, 100, 2);
            this.nPixY = AddValue("Pixel size Y (µm)", 208, 0.01m, 100, 2);
            this.cmdOK = new Button();
            this.cmdOK.Text = "OK";
            this.cmdOK.DialogResult = DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(70, 244);
            this.cmdCancel = new Button();
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(160, 244);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(280, 280);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "SimConfig";
            this.Text = "Camera simulator";
            this.ResumeLayout(false);
        }
    }
}
