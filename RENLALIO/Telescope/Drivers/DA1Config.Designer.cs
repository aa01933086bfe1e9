namespace RENLALIO.Telescope.Drivers
{
    partial class DA1Config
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
            this.lPort = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.lThooths = new System.Windows.Forms.Label();
            this.nudThooths = new System.Windows.Forms.NumericUpDown();
            this.lRead = new System.Windows.Forms.Label();
            this.nudRead = new System.Windows.Forms.NumericUpDown();
            this.lWrite = new System.Windows.Forms.Label();
            this.nudWrite = new System.Windows.Forms.NumericUpDown();
            this.lARSpeed = new System.Windows.Forms.Label();
            this.cbARSpeed = new System.Windows.Forms.ComboBox();
            this.lDCSpeed = new System.Windows.Forms.Label();
            this.cbDCSpeed = new System.Windows.Forms.ComboBox();
            this.lRamp = new System.Windows.Forms.Label();
            this.nudRamp = new System.Windows.Forms.NumericUpDown();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudThooths)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWrite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRamp)).BeginInit();
            this.SuspendLayout();
            // 
            // lPort
            // 
            this.lPort.AutoSize = true;
            this.lPort.Location = new System.Drawing.Point(12, 15);
            this.lPort.Name = "lPort";
            this.lPort.Size = new System.Drawing.Size(80, 13);
            this.lPort.TabIndex = 0;
            this.lPort.Text = "Port:";
            // 
            // cbPort
            // 
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(110, 12);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(110, 21);
            this.cbPort.TabIndex = 1;
            // 
            // lThooths
            // 
            this.lThooths.AutoSize = true;
            this.lThooths.Location = new System.Drawing.Point(12, 42);
            this.lThooths.Name = "lThooths";
            this.lThooths.Size = new System.Drawing.Size(80, 13);
            this.lThooths.TabIndex = 2;
            this.lThooths.Text = "Gear teeth:";
            // 
            // nudThooths
            // 
            this.nudThooths.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudThooths.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudThooths.Value = new decimal(new int[] {
            144,
            0,
            0,
            0});
            this.nudThooths.Location = new System.Drawing.Point(110, 39);
            this.nudThooths.Name = "nudThooths";
            this.nudThooths.Size = new System.Drawing.Size(110, 21);
            this.nudThooths.TabIndex = 3;
            // 
            // lRead
            // 
            this.lRead.AutoSize = true;
            this.lRead.Location = new System.Drawing.Point(12, 69);
            this.lRead.Name = "lRead";
            this.lRead.Size = new System.Drawing.Size(80, 13);
            this.lRead.TabIndex = 4;
            this.lRead.Text = "Read wait (ms):";
            // 
            // nudRead
            // 
            this.nudRead.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudRead.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudRead.Location = new System.Drawing.Point(110, 66);
            this.nudRead.Name = "nudRead";
            this.nudRead.Size = new System.Drawing.Size(110, 21);
            this.nudRead.TabIndex = 5;
            // 
            // lWrite
            // 
            this.lWrite.AutoSize = true;
            this.lWrite.Location = new System.Drawing.Point(12, 96);
            this.lWrite.Name = "lWrite";
            this.lWrite.Size = new System.Drawing.Size(80, 13);
            this.lWrite.TabIndex = 6;
            this.lWrite.Text = "Write wait (ms):";
            // 
            // nudWrite
            // 
            this.nudWrite.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nudWrite.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this.nudWrite.Location = new System.Drawing.Point(110, 93);
            this.nudWrite.Name = "nudWrite";
            this.nudWrite.Size = new System.Drawing.Size(110, 21);
            this.nudWrite.TabIndex = 7;
            // 
            // lARSpeed
            // 
            this.lARSpeed.AutoSize = true;
            this.lARSpeed.Location = new System.Drawing.Point(12, 123);
            this.lARSpeed.Name = "lARSpeed";
            this.lARSpeed.Size = new System.Drawing.Size(80, 13);
            this.lARSpeed.TabIndex = 8;
            this.lARSpeed.Text = "R.A. speed:";
            // 
            // cbARSpeed
            // 
            this.cbARSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbARSpeed.FormattingEnabled = true;
            this.cbARSpeed.Items.AddRange(new object[] {
            "2x",
            "8x",
            "MAX"});
            this.cbARSpeed.Location = new System.Drawing.Point(110, 120);
            this.cbARSpeed.Name = "cbARSpeed";
            this.cbARSpeed.Size = new System.Drawing.Size(110, 21);
            this.cbARSpeed.TabIndex = 9;
            // 
            // lDCSpeed
            // 
            this.lDCSpeed.AutoSize = true;
            this.lDCSpeed.Location = new System.Drawing.Point(12, 150);
            this.lDCSpeed.Name = "lDCSpeed";
            this.lDCSpeed.Size = new System.Drawing.Size(80, 13);
            this.lDCSpeed.TabIndex = 10;
            this.lDCSpeed.Text = "Dec speed:";
            // 
            // cbDCSpeed
            // 
            this.cbDCSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDCSpeed.FormattingEnabled = true;
            this.cbDCSpeed.Items.AddRange(new object[] {
            "2x",
            "8x",
            "MAX"});
            this.cbDCSpeed.Location = new System.Drawing.Point(110, 147);
            this.cbDCSpeed.Name = "cbDCSpeed";
            this.cbDCSpeed.Size = new System.Drawing.Size(110, 21);
            this.cbDCSpeed.TabIndex = 11;
            // 
            // lRamp
            // 
            this.lRamp.AutoSize = true;
            this.lRamp.Location = new System.Drawing.Point(12, 177);
            this.lRamp.Name = "lRamp";
            this.lRamp.Size = new System.Drawing.Size(80, 13);
            this.lRamp.TabIndex = 12;
            this.lRamp.Text = "Slowing ramp:";
            // 
            // nudRamp
            // 
            this.nudRamp.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudRamp.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudRamp.Location = new System.Drawing.Point(110, 174);
            this.nudRamp.Name = "nudRamp";
            this.nudRamp.Size = new System.Drawing.Size(110, 21);
            this.nudRamp.TabIndex = 13;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(64, 207);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 14;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(145, 207);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 15;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // DA1Config
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(232, 242);
            this.Controls.Add(this.lPort);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.lThooths);
            this.Controls.Add(this.nudThooths);
            this.Controls.Add(this.lRead);
            this.Controls.Add(this.nudRead);
            this.Controls.Add(this.lWrite);
            this.Controls.Add(this.nudWrite);
            this.Controls.Add(this.lARSpeed);
            this.Controls.Add(this.cbARSpeed);
            this.Controls.Add(this.lDCSpeed);
            this.Controls.Add(this.cbDCSpeed);
            this.Controls.Add(this.lRamp);
            this.Controls.Add(this.nudRamp);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DA1Config";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DA1";
            ((System.ComponentModel.ISupportInitialize)(this.nudThooths)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWrite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRamp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lPort;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label lThooths;
        private System.Windows.Forms.NumericUpDown nudThooths;
        private System.Windows.Forms.Label lRead;
        private System.Windows.Forms.NumericUpDown nudRead;
        private System.Windows.Forms.Label lWrite;
        private System.Windows.Forms.NumericUpDown nudWrite;
        private System.Windows.Forms.Label lARSpeed;
        private System.Windows.Forms.ComboBox cbARSpeed;
        private System.Windows.Forms.Label lDCSpeed;
        private System.Windows.Forms.ComboBox cbDCSpeed;
        private System.Windows.Forms.Label lRamp;
        private System.Windows.Forms.NumericUpDown nudRamp;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
    }
}
