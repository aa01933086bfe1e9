namespace MelriTo.dialogs
{
	partial class DsiConfig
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
			this.lblCameraName = new System.Windows.Forms.Label();
			this.lblGain = new System.Windows.Forms.Label();
			this.trkGain = new System.Windows.Forms.TrackBar();
			this.lblOffset = new System.Windows.Forms.Label();
			this.trkOffset = new System.Windows.Forms.TrackBar();
			this.lblGamma = new System.Windows.Forms.Label();
			this.nudGamma = new System.Windows.Forms.NumericUpDown();
			this.chkAutoStretch = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGamma)).BeginInit();
			this.SuspendLayout();
			// 
			// lblCameraName
			// 
			this.lblCameraName.AutoSize = true;
			this.lblCameraName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblCameraName.Location = new System.Drawing.Point(8, 8);
			this.lblCameraName.Name = "lblCameraName";
			this.lblCameraName.Text = "DSI";
			// 
			// lblGain
			// 
			this.lblGain.AutoSize = true;
			this.lblGain.Location = new System.Drawing.Point(8, 40);
			this.lblGain.Name = "lblGain";
			this.lblGain.Text = "Gain:";
			// 
			// trkGain
			// 
			this.trkGain.AutoSize = false;
			this.trkGain.Location = new System.Drawing.Point(80, 36);
			this.trkGain.Maximum = 100;
			this.trkGain.Name = "trkGain";
			this.trkGain.Size = new System.Drawing.Size(220, 28);
			this.trkGain.TabIndex = 0;
			this.trkGain.TickFrequency = 10;
			this.trkGain.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblOffset
			// 
			this.lblOffset.AutoSize = true;
			this.lblOffset.Location = new System.Drawing.Point(8, 76);
			this.lblOffset.Name = "lblOffset";
			this.lblOffset.Text = "Offset:";
			// 
			// trkOffset
			// 
			this.trkOffset.AutoSize = false;
			this.trkOffset.Location = new System.Drawing.Point(80, 72);
			this.trkOffset.Maximum = 100;
			this.trkOffset.Name = "trkOffset";
			this.trkOffset.Size = new System.Drawing.Size(220, 28);
			this.trkOffset.TabIndex = 1;
			this.trkOffset.TickFrequency = 10;
			this.trkOffset.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblGamma
			// 
			this.lblGamma.AutoSize = true;
			this.lblGamma.Location = new System.Drawing.Point(8, 112);
			this.lblGamma.Name = "lblGamma";
			this.lblGamma.Text = "Gamma:";
			// 
			// nudGamma
			// 
			this.nudGamma.DecimalPlaces = 2;
			this.nudGamma.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
			this.nudGamma.Location = new System.Drawing.Point(84, 108);
			this.nudGamma.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
			this.nudGamma.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
			this.nudGamma.Name = "nudGamma";
			this.nudGamma.Size = new System.Drawing.Size(60, 20);
			this.nudGamma.TabIndex = 2;
			this.nudGamma.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.nudGamma.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// chkAutoStretch
			// 
			this.chkAutoStretch.AutoSize = true;
			this.chkAutoStretch.Location = new System.Drawing.Point(170, 110);
			this.chkAutoStretch.Name = "chkAutoStretch";
			this.chkAutoStretch.TabIndex = 3;
			this.chkAutoStretch.Text = "Auto stretch";
			this.chkAutoStretch.UseVisualStyleBackColor = true;
			this.chkAutoStretch.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// DsiConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(312, 140);
			this.Controls.Add(this.lblCameraName);
			this.Controls.Add(this.lblGain);
			this.Controls.Add(this.trkGain);
			this.Controls.Add(this.lblOffset);
			this.Controls.Add(this.trkOffset);
			this.Controls.Add(this.lblGamma);
			this.Controls.Add(this.nudGamma);
			this.Controls.Add(this.chkAutoStretch);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DsiConfig";
			this.ShowInTaskbar = false;
			this.Text = "Meade DSI Configuration";
			this.TopMost = true;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DsiConfig_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGamma)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblCameraName;
		private System.Windows.Forms.Label lblGain;
		private System.Windows.Forms.TrackBar trkGain;
		private System.Windows.Forms.Label lblOffset;
		private System.Windows.Forms.TrackBar trkOffset;
		private System.Windows.Forms.Label lblGamma;
		private System.Windows.Forms.NumericUpDown nudGamma;
		private System.Windows.Forms.CheckBox chkAutoStretch;
	}
}
