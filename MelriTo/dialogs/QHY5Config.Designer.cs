namespace MelriTo.dialogs
{
	partial class QHY5Config
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblGain = new System.Windows.Forms.Label();
            this.trkGain = new System.Windows.Forms.TrackBar();
            this.nudGain = new System.Windows.Forms.NumericUpDown();
            this.chkNoise = new System.Windows.Forms.CheckBox();
            this.chkReadOut16 = new System.Windows.Forms.CheckBox();
            this.chkDebayer = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.trkGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGain
            // 
            this.lblGain.AutoSize = true;
            this.lblGain.Location = new System.Drawing.Point(5, 15);
            this.lblGain.Name = "lblGain";
            this.lblGain.Size = new System.Drawing.Size(42, 17);
            this.lblGain.Text = "Gain:";
            // 
            // trkGain
            // 
            this.trkGain.AutoSize = false;
            this.trkGain.Location = new System.Drawing.Point(120, 12);
            this.trkGain.Maximum = 100;
            this.trkGain.Name = "trkGain";
            this.trkGain.Size = new System.Drawing.Size(309, 25);
            this.trkGain.TabIndex = 0;
            this.trkGain.TickFrequency = 10;
            this.trkGain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkGain_MouseUp);
            // 
            // nudGain
            // 
            this.nudGain.Location = new System.Drawing.Point(437, 12);
            this.nudGain.Name = "nudGain";
            this.nudGain.Size = new System.Drawing.Size(54, 22);
            this.nudGain.TabIndex = 1;
            this.nudGain.ValueChanged += new System.EventHandler(this.nudGain_ValueChanged);
            // 
            // chkNoise
            // 
            this.chkNoise.AutoSize = true;
            this.chkNoise.Location = new System.Drawing.Point(5, 45);
            this.chkNoise.Name = "chkNoise";
            this.chkNoise.Size = new System.Drawing.Size(130, 21);
            this.chkNoise.TabIndex = 2;
            this.chkNoise.Text = "Noise reduction";
            this.chkNoise.CheckedChanged += new System.EventHandler(this.option_Changed);
            // 
            // chkReadOut16
            // 
            this.chkReadOut16.AutoSize = true;
            this.chkReadOut16.Location = new System.Drawing.Point(180, 45);
            this.chkReadOut16.Name = "chkReadOut16";
            this.chkReadOut16.Size = new System.Drawing.Size(110, 21);
            this.chkReadOut16.TabIndex = 3;
            this.chkReadOut16.Text = "16 bit read-out";
            this.chkReadOut16.CheckedChanged += new System.EventHandler(this.option_Changed);
            // 
            // chkDebayer
            // 
            this.chkDebayer.AutoSize = true;
            this.chkDebayer.Location = new System.Drawing.Point(340, 45);
            this.chkDebayer.Name = "chkDebayer";
            this.chkDebayer.Size = new System.Drawing.Size(80, 21);
            this.chkDebayer.TabIndex = 4;
            this.chkDebayer.Text = "Debayer";
            this.chkDebayer.CheckedChanged += new System.EventHandler(this.option_Changed);
            // 
            // QHY5Config
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 75);
            this.Controls.Add(this.lblGain);
            this.Controls.Add(this.trkGain);
            this.Controls.Add(this.nudGain);
            this.Controls.Add(this.chkNoise);
            this.Controls.Add(this.chkReadOut16);
            this.Controls.Add(this.chkDebayer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "QHY5Config";
            this.Opacity = 0.8D;
            this.ShowInTaskbar = false;
            this.Text = "QHY5 Camera Configuration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QHY5Config_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trkGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblGain;
        private System.Windows.Forms.TrackBar trkGain;
        private System.Windows.Forms.NumericUpDown nudGain;
        private System.Windows.Forms.CheckBox chkNoise;
        private System.Windows.Forms.CheckBox chkReadOut16;
        private System.Windows.Forms.CheckBox chkDebayer;
    }
}
