namespace MelriTo.dialogs
{
	partial class iNovaConfig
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
			this.lblGainValue = new System.Windows.Forms.Label();
			this.lblBlackLevel = new System.Windows.Forms.Label();
			this.trkBlackLevel = new System.Windows.Forms.TrackBar();
			this.lblBlackLevelValue = new System.Windows.Forms.Label();
			this.chkReadOut16 = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkBlackLevel)).BeginInit();
			this.SuspendLayout();
			// 
			// lblGain
			// 
			this.lblGain.AutoSize = true;
			this.lblGain.Location = new System.Drawing.Point(8, 16);
			this.lblGain.Name = "lblGain";
			this.lblGain.Text = "Gain:";
			// 
			// trkGain
			// 
			this.trkGain.AutoSize = false;
			this.trkGain.Location = new System.Drawing.Point(90, 12);
			this.trkGain.Maximum = 1023;
			this.trkGain.Name = "trkGain";
			this.trkGain.Size = new System.Drawing.Size(250, 28);
			this.trkGain.TabIndex = 0;
			this.trkGain.TickFrequency = 100;
			this.trkGain.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblGainValue
			// 
			this.lblGainValue.AutoSize = true;
			this.lblGainValue.Location = new System.Drawing.Point(348, 16);
			this.lblGainValue.Name = "lblGainValue";
			this.lblGainValue.Text = "0";
			// 
			// lblBlackLevel
			// 
			this.lblBlackLevel.AutoSize = true;
			this.lblBlackLevel.Location = new System.Drawing.Point(8, 52);
			this.lblBlackLevel.Name = "lblBlackLevel";
			this.lblBlackLevel.Text = "Black level:";
			// 
			// trkBlackLevel
			// 
			this.trkBlackLevel.AutoSize = false;
			this.trkBlackLevel.Location = new System.Drawing.Point(90, 48);
			this.trkBlackLevel.Maximum = 255;
			this.trkBlackLevel.Name = "trkBlackLevel";
			this.trkBlackLevel.Size = new System.Drawing.Size(250, 28);
			this.trkBlackLevel.TabIndex = 1;
			this.trkBlackLevel.TickFrequency = 25;
			this.trkBlackLevel.ValueChanged += new System.EventHandler(this.setting_Changed);
			// 
			// lblBlackLevelValue
			// 
			this.lblBlackLevelValue.AutoSize = true;
			this.lblBlackLevelValue.Location = new System.Drawing.Point(348, 52);
			this.lblBlackLevelValue.Name = "lblBlackLevelValue";
			this.lblBlackLevelValue.Text = "0";
			// 
			// chkReadOut16
			// 
			this.chkReadOut16.AutoSize = true;
			this.chkReadOut16.Location = new System.Drawing.Point(11, 86);
			this.chkReadOut16.Name = "chkReadOut16";
			this.chkReadOut16.TabIndex = 2;
			this.chkReadOut16.Text = "16-bit read-out (slow)";
			this.chkReadOut16.UseVisualStyleBackColor = true;
			this.chkReadOut16.CheckedChanged += new System.EventHandler(this.setting_Changed);
			// 
			// iNovaConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(390, 116);
			this.Controls.Add(this.lblGain);
			this.Controls.Add(this.trkGain);
			this.Controls.Add(this.lblGainValue);
			this.Controls.Add(this.lblBlackLevel);
			this.Controls.Add(this.trkBlackLevel);
			this.Controls.Add(this.lblBlackLevelValue);
			this.Controls.Add(this.chkReadOut16);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "iNovaConfig";
			this.ShowInTaskbar = false;
			this.Text = "iNova Camera Configuration";
			this.TopMost = true;
			((System.ComponentModel.ISupportInitialize)(this.trkGain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkBlackLevel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblGain;
		private System.Windows.Forms.TrackBar trkGain;
		private System.Windows.Forms.Label lblGainValue;
		private System.Windows.Forms.Label lblBlackLevel;
		private System.Windows.Forms.TrackBar trkBlackLevel;
		private System.Windows.Forms.Label lblBlackLevelValue;
		private System.Windows.Forms.CheckBox chkReadOut16;
	}
}
