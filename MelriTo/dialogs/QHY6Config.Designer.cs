namespace MelriTo.dialogs
{
	partial class QHY6Config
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
            this.nudGain = new System.Windows.Forms.NumericUpDown();
            this.lblOffset = new System.Windows.Forms.Label();
            this.nudOffset = new System.Windows.Forms.NumericUpDown();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.nudSpeed = new System.Windows.Forms.NumericUpDown();
            this.lblMode = new System.Windows.Forms.Label();
            this.nudMode = new System.Windows.Forms.NumericUpDown();
            this.chkAntiAmp = new System.Windows.Forms.CheckBox();
            this.chkDeinterlace = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMode)).BeginInit();
            this.SuspendLayout();
            // 
            // lblGain
            // 
            this.lblGain.AutoSize = true;
            this.lblGain.Location = new System.Drawing.Point(5, 15);
            this.lblGain.Name = "lblGain";
            this.lblGain.Text = "Gain:";
            // 
            // nudGain
            // 
            this.nudGain.Location = new System.Drawing.Point(110, 12);
            this.nudGain.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudGain.Name = "nudGain";
            this.nudGain.Size = new System.Drawing.Size(60, 22);
            this.nudGain.TabIndex = 0;
            this.nudGain.ValueChanged += new System.EventHandler(this.option_Changed);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(190, 15);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Text = "Offset:";
            // 
            // nudOffset
            // 
            this.nudOffset.Location = new System.Drawing.Point(295, 12);
            this.nudOffset.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.nudOffset.Name = "nudOffset";
            this.nudOffset.Size = new System.Drawing.Size(60, 22);
            this.nudOffset.TabIndex = 1;
            this.nudOffset.ValueChanged += new System.EventHandler(this.option_Changed);
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(5, 45);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Text = "Read-out speed:";
            // 
            // nudSpeed
            // 
            this.nudSpeed.Location = new System.Drawing.Point(110, 42);
            this.nudSpeed.Maximum = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudSpeed.Name = "nudSpeed";
            this.nudSpeed.Size = new System.Drawing.Size(60, 22);
            this.nudSpeed.TabIndex = 2;
            this.nudSpeed.ValueChanged += new System.EventHandler(this.option_Changed);
            // 
            // lblMode
            // 
            this.lblMode.AutoSize = true;
            this.lblMode.Location = new System.Drawing.Point(190, 45);
            this.lblMode.Name = "lblMode";
            this.lblMode.Text = "Capture mode:";
            // 
            // nudMode
            // 
            this.nudMode.Location = new System.Drawing.Point(295, 42);
            this.nudMode.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudMode.Name = "nudMode";
            this.nudMode.Size = new System.Drawing.Size(60, 22);
            this.nudMode.TabIndex = 3;
            this.nudMode.ValueChanged += new System.EventHandler(this.option_Changed);
            // 
            // chkAntiAmp
            // 
            this.chkAntiAmp.AutoSize = true;
            this.chkAntiAmp.Location = new System.Drawing.Point(5, 75);
            this.chkAntiAmp.Name = "chkAntiAmp";
            this.chkAntiAmp.TabIndex = 4;
            this.chkAntiAmp.Text = "Amplifier glow off";
            this.chkAntiAmp.CheckedChanged += new System.EventHandler(this.option_Changed);
            // 
            // chkDeinterlace
            // 
            this.chkDeinterlace.AutoSize = true;
            this.chkDeinterlace.Location = new System.Drawing.Point(190, 75);
            this.chkDeinterlace.Name = "chkDeinterlace";
            this.chkDeinterlace.TabIndex = 5;
            this.chkDeinterlace.Text = "Deinterlace";
            this.chkDeinterlace.CheckedChanged += new System.EventHandler(this.option_Changed);
            // 
            // QHY6Config
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(370, 105);
            this.Controls.Add(this.lblGain);
            this.Controls.Add(this.nudGain);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.nudOffset);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.nudSpeed);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.nudMode);
            this.Controls.Add(this.chkAntiAmp);
            this.Controls.Add(this.chkDeinterlace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "QHY6Config";
            this.Opacity = 0.8D;
            this.ShowInTaskbar = false;
            this.Text = "QHY6 Camera Configuration";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.QHY6Config_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudGain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblGain;
        private System.Windows.Forms.NumericUpDown nudGain;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.NumericUpDown nudOffset;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.NumericUpDown nudSpeed;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.NumericUpDown nudMode;
        private System.Windows.Forms.CheckBox chkAntiAmp;
        private System.Windows.Forms.CheckBox chkDeinterlace;
    }
}
