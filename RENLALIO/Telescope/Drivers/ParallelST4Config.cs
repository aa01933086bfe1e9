/*
 * Guider settings dialog built entirely in code. InitializeComponent calls AddBit for each of the
 * four directions, then adds a port combo preset with LP0..LP5 and OK/Cancel buttons that close it
 * with the matching DialogResult. Each property reads or writes one control.
 */
using System;
using System.Windows.Forms;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Settings of the parallel-port ST-4 guider: the data bit of each direction and the port
    /// (LP0..LP5 or a decimal address).
    /// </summary>
    public class ParallelST4Config : Form
    {
        private NumericUpDown nARPlus;
        private NumericUpDown nARMinus;
        private NumericUpDown nDCPlus;
        private NumericUpDown nDCMinus;
        private ComboBox cPort;
        private Button cmdOK;
        private Button cmdCancel;

        public ParallelST4Config()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A bit outside 0..7 throws, because NumericUpDown rejects values beyond its range.
        /// </summary>
        public int ST4ARPlusBit { get { return (int)nARPlus.Value; } set { nARPlus.Value = value; } }
        public int ST4ARMinusBit { get { return (int)nARMinus.Value; } set { nARMinus.Value = value; } }
        public int ST4DCPlusBit { get { return (int)nDCPlus.Value; } set { nDCPlus.Value = value; } }
        public int ST4DCMinusBit { get { return (int)nDCMinus.Value; } set { nDCMinus.Value = value; } }
        /// <summary>
        /// The text is free, so a decimal address comes back as typed and is not parsed here.
        /// </summary>
        public string Port { get { return cPort.Text; } set { cPort.Text = value; } }

        /// <summary>
        /// The label sits 2 pixels below the spinner's top y so that its text lines up. Both
        /// controls go straight into Controls.
        /// </summary>
        private NumericUpDown AddBit(string text, int y)
        {
            Label l = new Label();
            l.Text = text;
            l.Location = new System.Drawing.Point(12, y + 2);
            l.Size = new System.Drawing.Size(120, 20);
            NumericUpDown n = new NumericUpDown();
            n.Maximum = 7;
            n.Location = new System.Drawing.Point(140, y);
            n.Size = new System.Drawing.Size(60, 22);
            this.Controls.Add(l);
            this.Controls.Add(n);
            return n;
        }

        /// <summary>
        /// Called only from the constructor. Every property dereferences a control created here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.nARPlus = AddBit("RA+ (West) bit", 12);
            this.nARMinus = AddBit("RA- (East) bit", 40);
            this.nDCPlus = AddBit("Dec+ (North) bit", 68);
            this.nDCMinus = AddBit("Dec- (South) bit", 96);
            Label lPort = new Label();
            lPort.Text = "Port";
            lPort.Location = new System.Drawing.Point(12, 126);
            lPort.Size = new System.Drawing.Size(120, 20);
            this.cPort = new ComboBox();
            this.cPort.Items.AddRange(new object[] { "LP0", "LP1", "LP2", "LP3", "LP4", "LP5" });
            this.cPort.Location = new System.Drawing.Point(140, 124);
            this.cPort.Size = new System.Drawing.Size(100, 22);
            this.cmdOK = new Button();
            this.cmdOK.Text = "OK";
            this.cmdOK.DialogResult = DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(60, 160);
            this.cmdCancel = new Button();
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(150, 160);
            this.Controls.Add(lPort);
            this.Controls.Add(this.cPort);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(260, 196);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "ParallelST4Config";
            this.Text = "Parallel port ST-4";
            this.ResumeLayout(false);
        }
    }
}
