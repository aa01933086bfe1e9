namespace MelriTo.dialogs
{
	partial class WDMConfig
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
			this.btnSettings = new System.Windows.Forms.Button();
			this.btnFormat = new System.Windows.Forms.Button();
			this.lblPort = new System.Windows.Forms.Label();
			this.cmbPort = new System.Windows.Forms.ComboBox();
			this.lblPostLX = new System.Windows.Forms.Label();
			this.nudPostLX = new System.Windows.Forms.NumericUpDown();
			this.chkAmpMode = new System.Windows.Forms.CheckBox();
			this.nudAmpLead = new System.Windows.Forms.NumericUpDown();
			this.lblSerial = new System.Windows.Forms.Label();
			this.nudSerialLxModeOn = new System.Windows.Forms.NumericUpDown();
			this.nudSerialShutterOn = new System.Windows.Forms.NumericUpDown();
			this.nudSerialShutterOff = new System.Windows.Forms.NumericUpDown();
			this.nudSerialLxModeOff = new System.Windows.Forms.NumericUpDown();
			this.lblParallel = new System.Windows.Forms.Label();
			this.nudLpShutterOn = new System.Windows.Forms.NumericUpDown();
			this.nudLpEvenLinesTransferOn = new System.Windows.Forms.NumericUpDown();
			this.nudLpOddLinesTransferOn = new System.Windows.Forms.NumericUpDown();
			this.nudLpPreampOn = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudPostLX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmpLead)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialLxModeOn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialShutterOn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialShutterOff)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialLxModeOff)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpShutterOn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpEvenLinesTransferOn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpOddLinesTransferOn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpPreampOn)).BeginInit();
			this.SuspendLayout();
			// 
			// btnSettings
			// 
			this.btnSettings.Location = new System.Drawing.Point(12, 12);
			this.btnSettings.Size = new System.Drawing.Size(130, 24);
			this.btnSettings.Text = "Video source...";
			this.btnSettings.UseVisualStyleBackColor = true;
			this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.TabIndex = 0;
			// 
			// btnFormat
			// 
			this.btnFormat.Location = new System.Drawing.Point(150, 12);
			this.btnFormat.Size = new System.Drawing.Size(130, 24);
			this.btnFormat.Text = "Video format...";
			this.btnFormat.UseVisualStyleBackColor = true;
			this.btnFormat.Click += new System.EventHandler(this.btnFormat_Click);
			this.btnFormat.Name = "btnFormat";
			this.btnFormat.TabIndex = 1;
			// 
			// lblPort
			// 
			this.lblPort.AutoSize = true;
			this.lblPort.Location = new System.Drawing.Point(12, 52);
			this.lblPort.Text = "LX port:";
			this.lblPort.Name = "lblPort";
			// 
			// cmbPort
			// 
			this.cmbPort.Location = new System.Drawing.Point(150, 48);
			this.cmbPort.Size = new System.Drawing.Size(130, 21);
			this.cmbPort.Name = "cmbPort";
			this.cmbPort.TabIndex = 3;
			// 
			// lblPostLX
			// 
			this.lblPostLX.AutoSize = true;
			this.lblPostLX.Location = new System.Drawing.Point(12, 80);
			this.lblPostLX.Text = "Read-out delay (ms):";
			this.lblPostLX.Name = "lblPostLX";
			// 
			// nudPostLX
			// 
			this.nudPostLX.Location = new System.Drawing.Point(150, 78);
			this.nudPostLX.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
			this.nudPostLX.Size = new System.Drawing.Size(70, 20);
			this.nudPostLX.Name = "nudPostLX";
			this.nudPostLX.TabIndex = 5;
			// 
			// chkAmpMode
			// 
			this.chkAmpMode.AutoSize = true;
			this.chkAmpMode.Location = new System.Drawing.Point(12, 106);
			this.chkAmpMode.Text = "Amplifier off, lead (ms):";
			this.chkAmpMode.UseVisualStyleBackColor = true;
			this.chkAmpMode.Name = "chkAmpMode";
			this.chkAmpMode.TabIndex = 6;
			// 
			// nudAmpLead
			// 
			this.nudAmpLead.Location = new System.Drawing.Point(150, 106);
			this.nudAmpLead.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
			this.nudAmpLead.Size = new System.Drawing.Size(70, 20);
			this.nudAmpLead.Name = "nudAmpLead";
			this.nudAmpLead.TabIndex = 7;
			// 
			// lblSerial
			// 
			this.lblSerial.AutoSize = true;
			this.lblSerial.Location = new System.Drawing.Point(12, 136);
			this.lblSerial.Text = "Serial lines (LX on, shutter on, shutter off, LX off):";
			this.lblSerial.Name = "lblSerial";
			// 
			// nudSerialLxModeOn
			// 
			this.nudSerialLxModeOn.Location = new System.Drawing.Point(12, 154);
			this.nudSerialLxModeOn.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			this.nudSerialLxModeOn.Size = new System.Drawing.Size(60, 20);
			this.nudSerialLxModeOn.Name = "nudSerialLxModeOn";
			this.nudSerialLxModeOn.TabIndex = 9;
			// 
			// nudSerialShutterOn
			// 
			this.nudSerialShutterOn.Location = new System.Drawing.Point(82, 154);
			this.nudSerialShutterOn.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			this.nudSerialShutterOn.Size = new System.Drawing.Size(60, 20);
			this.nudSerialShutterOn.Name = "nudSerialShutterOn";
			this.nudSerialShutterOn.TabIndex = 10;
			// 
			// nudSerialShutterOff
			// 
			this.nudSerialShutterOff.Location = new System.Drawing.Point(152, 154);
			this.nudSerialShutterOff.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			this.nudSerialShutterOff.Size = new System.Drawing.Size(60, 20);
			this.nudSerialShutterOff.Name = "nudSerialShutterOff";
			this.nudSerialShutterOff.TabIndex = 11;
			// 
			// nudSerialLxModeOff
			// 
			this.nudSerialLxModeOff.Location = new System.Drawing.Point(222, 154);
			this.nudSerialLxModeOff.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			this.nudSerialLxModeOff.Size = new System.Drawing.Size(60, 20);
			this.nudSerialLxModeOff.Name = "nudSerialLxModeOff";
			this.nudSerialLxModeOff.TabIndex = 12;
			// 
			// lblParallel
			// 
			this.lblParallel.AutoSize = true;
			this.lblParallel.Location = new System.Drawing.Point(12, 184);
			this.lblParallel.Text = "Parallel bits (shutter, even lines, odd lines, preamp):";
			this.lblParallel.Name = "lblParallel";
			// 
			// nudLpShutterOn
			// 
			this.nudLpShutterOn.Location = new System.Drawing.Point(12, 202);
			this.nudLpShutterOn.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.nudLpShutterOn.Size = new System.Drawing.Size(60, 20);
			this.nudLpShutterOn.Name = "nudLpShutterOn";
			this.nudLpShutterOn.TabIndex = 14;
			// 
			// nudLpEvenLinesTransferOn
			// 
			this.nudLpEvenLinesTransferOn.Location = new System.Drawing.Point(82, 202);
			this.nudLpEvenLinesTransferOn.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.nudLpEvenLinesTransferOn.Size = new System.Drawing.Size(60, 20);
			this.nudLpEvenLinesTransferOn.Name = "nudLpEvenLinesTransferOn";
			this.nudLpEvenLinesTransferOn.TabIndex = 15;
			// 
			// nudLpOddLinesTransferOn
			// 
			this.nudLpOddLinesTransferOn.Location = new System.Drawing.Point(152, 202);
			this.nudLpOddLinesTransferOn.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.nudLpOddLinesTransferOn.Size = new System.Drawing.Size(60, 20);
			this.nudLpOddLinesTransferOn.Name = "nudLpOddLinesTransferOn";
			this.nudLpOddLinesTransferOn.TabIndex = 16;
			// 
			// nudLpPreampOn
			// 
			this.nudLpPreampOn.Location = new System.Drawing.Point(222, 202);
			this.nudLpPreampOn.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
			this.nudLpPreampOn.Size = new System.Drawing.Size(60, 20);
			this.nudLpPreampOn.Name = "nudLpPreampOn";
			this.nudLpPreampOn.TabIndex = 17;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(124, 238);
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 18;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 238);
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 19;
			// 
			// WDMConfig
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 274);
			this.Controls.Add(this.btnSettings);
			this.Controls.Add(this.btnFormat);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.cmbPort);
			this.Controls.Add(this.lblPostLX);
			this.Controls.Add(this.nudPostLX);
			this.Controls.Add(this.chkAmpMode);
			this.Controls.Add(this.nudAmpLead);
			this.Controls.Add(this.lblSerial);
			this.Controls.Add(this.nudSerialLxModeOn);
			this.Controls.Add(this.nudSerialShutterOn);
			this.Controls.Add(this.nudSerialShutterOff);
			this.Controls.Add(this.nudSerialLxModeOff);
			this.Controls.Add(this.lblParallel);
			this.Controls.Add(this.nudLpShutterOn);
			this.Controls.Add(this.nudLpEvenLinesTransferOn);
			this.Controls.Add(this.nudLpOddLinesTransferOn);
			this.Controls.Add(this.nudLpPreampOn);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WDMConfig";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Webcam Configuration";
			this.Load += new System.EventHandler(this.WDMConfig_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudPostLX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAmpLead)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialLxModeOn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialShutterOn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialShutterOff)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSerialLxModeOff)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpShutterOn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpEvenLinesTransferOn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpOddLinesTransferOn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudLpPreampOn)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button btnSettings;
		private System.Windows.Forms.Button btnFormat;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.ComboBox cmbPort;
		private System.Windows.Forms.Label lblPostLX;
		private System.Windows.Forms.NumericUpDown nudPostLX;
		private System.Windows.Forms.CheckBox chkAmpMode;
		private System.Windows.Forms.NumericUpDown nudAmpLead;
		private System.Windows.Forms.Label lblSerial;
		private System.Windows.Forms.NumericUpDown nudSerialLxModeOn;
		private System.Windows.Forms.NumericUpDown nudSerialShutterOn;
		private System.Windows.Forms.NumericUpDown nudSerialShutterOff;
		private System.Windows.Forms.NumericUpDown nudSerialLxModeOff;
		private System.Windows.Forms.Label lblParallel;
		private System.Windows.Forms.NumericUpDown nudLpShutterOn;
		private System.Windows.Forms.NumericUpDown nudLpEvenLinesTransferOn;
		private System.Windows.Forms.NumericUpDown nudLpOddLinesTransferOn;
		private System.Windows.Forms.NumericUpDown nudLpPreampOn;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
