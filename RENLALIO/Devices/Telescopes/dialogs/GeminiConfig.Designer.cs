namespace RENLALIO.Devices.Telescopes.dialogs
{
    partial class GeminiConfig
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
            this.lBaudRate = new System.Windows.Forms.Label();
            this.nudBaudRate = new System.Windows.Forms.NumericUpDown();
            this.lIP = new System.Windows.Forms.Label();
            this.tbIP = new System.Windows.Forms.TextBox();
            this.lUser = new System.Windows.Forms.Label();
            this.tbUser = new System.Windows.Forms.TextBox();
            this.lPwd = new System.Windows.Forms.Label();
            this.tbPwd = new System.Windows.Forms.TextBox();
            this.lMountType = new System.Windows.Forms.Label();
            this.cbMountType = new System.Windows.Forms.ComboBox();
            this.lStartUpMode = new System.Windows.Forms.Label();
            this.cbStartUpMode = new System.Windows.Forms.ComboBox();
            this.lHCMode = new System.Windows.Forms.Label();
            this.cbHCMode = new System.Windows.Forms.ComboBox();
            this.lGuidingSpeed = new System.Windows.Forms.Label();
            this.nudGuidingSpeed = new System.Windows.Forms.NumericUpDown();
            this.chkPEC = new System.Windows.Forms.CheckBox();
            this.lLatitude = new System.Windows.Forms.Label();
            this.nudLatitude = new System.Windows.Forms.NumericUpDown();
            this.lLongitude = new System.Windows.Forms.Label();
            this.nudLongitude = new System.Windows.Forms.NumericUpDown();
            this.chkSetSite = new System.Windows.Forms.CheckBox();
            this.chkSetTime = new System.Windows.Forms.CheckBox();
            this.chkAditionalAlign = new System.Windows.Forms.CheckBox();
            this.chkJ2000 = new System.Windows.Forms.CheckBox();
            this.chkRefraction = new System.Windows.Forms.CheckBox();
            this.cmdSetSite = new System.Windows.Forms.Button();
            this.cmdSetDateTime = new System.Windows.Forms.Button();
            this.cmdMeridianFlip = new System.Windows.Forms.Button();
            this.cmdParkAtCWD = new System.Windows.Forms.Button();
            this.cmdParkAtHome = new System.Windows.Forms.Button();
            this.cmdSetHomeAndPark = new System.Windows.Forms.Button();
            this.cmdWakeup = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudBaudRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGuidingSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatitude)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLongitude)).BeginInit();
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
            this.cbPort.Size = new System.Drawing.Size(130, 20);
            this.cbPort.TabIndex = 1;
            // 
            // lBaudRate
            // 
            this.lBaudRate.AutoSize = true;
            this.lBaudRate.Location = new System.Drawing.Point(12, 40);
            this.lBaudRate.Name = "lBaudRate";
            this.lBaudRate.Size = new System.Drawing.Size(80, 13);
            this.lBaudRate.TabIndex = 2;
            this.lBaudRate.Text = "Baud rate:";
            // 
            // nudBaudRate
            // 
            this.nudBaudRate.Maximum = new decimal(new int[] {
            115200,
            0,
            0,
            0});
            this.nudBaudRate.Minimum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudBaudRate.Location = new System.Drawing.Point(110, 37);
            this.nudBaudRate.Name = "nudBaudRate";
            this.nudBaudRate.Size = new System.Drawing.Size(130, 20);
            this.nudBaudRate.TabIndex = 3;
            // 
            // lIP
            // 
            this.lIP.AutoSize = true;
            this.lIP.Location = new System.Drawing.Point(12, 65);
            this.lIP.Name = "lIP";
            this.lIP.Size = new System.Drawing.Size(80, 13);
            this.lIP.TabIndex = 4;
            this.lIP.Text = "IP:";
            // 
            // tbIP
            // 
            this.tbIP.Location = new System.Drawing.Point(110, 62);
            this.tbIP.Name = "tbIP";
            this.tbIP.Size = new System.Drawing.Size(130, 20);
            this.tbIP.TabIndex = 5;
            // 
            // lUser
            // 
            this.lUser.AutoSize = true;
            this.lUser.Location = new System.Drawing.Point(12, 90);
            this.lUser.Name = "lUser";
            this.lUser.Size = new System.Drawing.Size(80, 13);
            this.lUser.TabIndex = 6;
            this.lUser.Text = "User:";
            // 
            // tbUser
            // 
            this.tbUser.Location = new System.Drawing.Point(110, 87);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new System.Drawing.Size(130, 20);
            this.tbUser.TabIndex = 7;
            // 
            // lPwd
            // 
            this.lPwd.AutoSize = true;
            this.lPwd.Location = new System.Drawing.Point(12, 115);
            this.lPwd.Name = "lPwd";
            this.lPwd.Size = new System.Drawing.Size(80, 13);
            this.lPwd.TabIndex = 8;
            this.lPwd.Text = "Password:";
            // 
            // tbPwd
            // 
            this.tbPwd.PasswordChar = '*';
            this.tbPwd.Location = new System.Drawing.Point(110, 112);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.Size = new System.Drawing.Size(130, 20);
            this.tbPwd.TabIndex = 9;
            // 
            // lMountType
            // 
            this.lMountType.AutoSize = true;
            this.lMountType.Location = new System.Drawing.Point(12, 140);
            this.lMountType.Name = "lMountType";
            this.lMountType.Size = new System.Drawing.Size(80, 13);
            this.lMountType.TabIndex = 10;
            this.lMountType.Text = "Mount type:";
            // 
            // cbMountType
            // 
            this.cbMountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMountType.FormattingEnabled = true;
            this.cbMountType.Items.AddRange(new object[] {
            "GM-8",
            "G-11",
            "HGM-200",
            "MI-250",
            "Titan",
            "Titan50"});
            this.cbMountType.Location = new System.Drawing.Point(110, 137);
            this.cbMountType.Name = "cbMountType";
            this.cbMountType.Size = new System.Drawing.Size(130, 20);
            this.cbMountType.TabIndex = 11;
            // 
            // lStartUpMode
            // 
            this.lStartUpMode.AutoSize = true;
            this.lStartUpMode.Location = new System.Drawing.Point(12, 165);
            this.lStartUpMode.Name = "lStartUpMode";
            this.lStartUpMode.Size = new System.Drawing.Size(80, 13);
            this.lStartUpMode.TabIndex = 12;
            this.lStartUpMode.Text = "Start-up:";
            // 
            // cbStartUpMode
            // 
            this.cbStartUpMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartUpMode.FormattingEnabled = true;
            this.cbStartUpMode.Items.AddRange(new object[] {
            "Warm restart",
            "Warm start",
            "Cold start"});
            this.cbStartUpMode.Location = new System.Drawing.Point(110, 162);
            this.cbStartUpMode.Name = "cbStartUpMode";
            this.cbStartUpMode.Size = new System.Drawing.Size(130, 20);
            this.cbStartUpMode.TabIndex = 13;
            // 
            // lHCMode
            // 
            this.lHCMode.AutoSize = true;
            this.lHCMode.Location = new System.Drawing.Point(12, 190);
            this.lHCMode.Name = "lHCMode";
            this.lHCMode.Size = new System.Drawing.Size(80, 13);
            this.lHCMode.TabIndex = 14;
            this.lHCMode.Text = "Hand control:";
            // 
            // cbHCMode
            // 
            this.cbHCMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHCMode.FormattingEnabled = true;
            this.cbHCMode.Items.AddRange(new object[] {
            "Photo",
            "Visual",
            "All speeds"});
            this.cbHCMode.Location = new System.Drawing.Point(110, 187);
            this.cbHCMode.Name = "cbHCMode";
            this.cbHCMode.Size = new System.Drawing.Size(130, 20);
            this.cbHCMode.TabIndex = 15;
            // 
            // lGuidingSpeed
            // 
            this.lGuidingSpeed.AutoSize = true;
            this.lGuidingSpeed.Location = new System.Drawing.Point(12, 215);
            this.lGuidingSpeed.Name = "lGuidingSpeed";
            this.lGuidingSpeed.Size = new System.Drawing.Size(80, 13);
            this.lGuidingSpeed.TabIndex = 16;
            this.lGuidingSpeed.Text = "Guiding speed:";
            // 
            // nudGuidingSpeed
            // 
            this.nudGuidingSpeed.DecimalPlaces = 1;
            this.nudGuidingSpeed.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudGuidingSpeed.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudGuidingSpeed.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.nudGuidingSpeed.Location = new System.Drawing.Point(110, 212);
            this.nudGuidingSpeed.Name = "nudGuidingSpeed";
            this.nudGuidingSpeed.Size = new System.Drawing.Size(130, 20);
            this.nudGuidingSpeed.TabIndex = 17;
            // 
            // chkPEC
            // 
            this.chkPEC.AutoSize = true;
            this.chkPEC.Location = new System.Drawing.Point(12, 237);
            this.chkPEC.Name = "chkPEC";
            this.chkPEC.Size = new System.Drawing.Size(200, 20);
            this.chkPEC.TabIndex = 18;
            this.chkPEC.Text = "PEC";
            this.chkPEC.UseVisualStyleBackColor = true;
            // 
            // lLatitude
            // 
            this.lLatitude.AutoSize = true;
            this.lLatitude.Location = new System.Drawing.Point(12, 265);
            this.lLatitude.Name = "lLatitude";
            this.lLatitude.Size = new System.Drawing.Size(80, 13);
            this.lLatitude.TabIndex = 19;
            this.lLatitude.Text = "Latitude:";
            // 
            // nudLatitude
            // 
            this.nudLatitude.DecimalPlaces = 6;
            this.nudLatitude.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.nudLatitude.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.nudLatitude.Location = new System.Drawing.Point(110, 262);
            this.nudLatitude.Name = "nudLatitude";
            this.nudLatitude.Size = new System.Drawing.Size(130, 20);
            this.nudLatitude.TabIndex = 20;
            // 
            // lLongitude
            // 
            this.lLongitude.AutoSize = true;
            this.lLongitude.Location = new System.Drawing.Point(12, 290);
            this.lLongitude.Name = "lLongitude";
            this.lLongitude.Size = new System.Drawing.Size(80, 13);
            this.lLongitude.TabIndex = 21;
            this.lLongitude.Text = "Longitude:";
            // 
            // nudLongitude
            // 
            this.nudLongitude.DecimalPlaces = 6;
            this.nudLongitude.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.nudLongitude.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.nudLongitude.Location = new System.Drawing.Point(110, 287);
            this.nudLongitude.Name = "nudLongitude";
            this.nudLongitude.Size = new System.Drawing.Size(130, 20);
            this.nudLongitude.TabIndex = 22;
            // 
            // chkSetSite
            // 
            this.chkSetSite.AutoSize = true;
            this.chkSetSite.Location = new System.Drawing.Point(12, 312);
            this.chkSetSite.Name = "chkSetSite";
            this.chkSetSite.Size = new System.Drawing.Size(200, 20);
            this.chkSetSite.TabIndex = 23;
            this.chkSetSite.Text = "Set site on start-up";
            this.chkSetSite.UseVisualStyleBackColor = true;
            // 
            // chkSetTime
            // 
            this.chkSetTime.AutoSize = true;
            this.chkSetTime.Location = new System.Drawing.Point(12, 337);
            this.chkSetTime.Name = "chkSetTime";
            this.chkSetTime.Size = new System.Drawing.Size(200, 20);
            this.chkSetTime.TabIndex = 24;
            this.chkSetTime.Text = "Set time on start-up";
            this.chkSetTime.UseVisualStyleBackColor = true;
            // 
            // chkAditionalAlign
            // 
            this.chkAditionalAlign.AutoSize = true;
            this.chkAditionalAlign.Location = new System.Drawing.Point(12, 362);
            this.chkAditionalAlign.Name = "chkAditionalAlign";
            this.chkAditionalAlign.Size = new System.Drawing.Size(200, 20);
            this.chkAditionalAlign.TabIndex = 25;
            this.chkAditionalAlign.Text = "Additional align on sync";
            this.chkAditionalAlign.UseVisualStyleBackColor = true;
            // 
            // chkJ2000
            // 
            this.chkJ2000.AutoSize = true;
            this.chkJ2000.Location = new System.Drawing.Point(12, 387);
            this.chkJ2000.Name = "chkJ2000";
            this.chkJ2000.Size = new System.Drawing.Size(200, 20);
            this.chkJ2000.TabIndex = 26;
            this.chkJ2000.Text = "J2000 coordinates";
            this.chkJ2000.UseVisualStyleBackColor = true;
            // 
            // chkRefraction
            // 
            this.chkRefraction.AutoSize = true;
            this.chkRefraction.Location = new System.Drawing.Point(12, 412);
            this.chkRefraction.Name = "chkRefraction";
            this.chkRefraction.Size = new System.Drawing.Size(200, 20);
            this.chkRefraction.TabIndex = 27;
            this.chkRefraction.Text = "Refraction";
            this.chkRefraction.UseVisualStyleBackColor = true;
            // 
            // cmdSetSite
            // 
            this.cmdSetSite.Location = new System.Drawing.Point(260, 12);
            this.cmdSetSite.Name = "cmdSetSite";
            this.cmdSetSite.Size = new System.Drawing.Size(150, 23);
            this.cmdSetSite.TabIndex = 28;
            this.cmdSetSite.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.SetSite;
            this.cmdSetSite.Text = "Set site";
            this.cmdSetSite.UseVisualStyleBackColor = true;
            this.cmdSetSite.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdSetDateTime
            // 
            this.cmdSetDateTime.Location = new System.Drawing.Point(260, 41);
            this.cmdSetDateTime.Name = "cmdSetDateTime";
            this.cmdSetDateTime.Size = new System.Drawing.Size(150, 23);
            this.cmdSetDateTime.TabIndex = 29;
            this.cmdSetDateTime.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.SetDateTime;
            this.cmdSetDateTime.Text = "Set date and time";
            this.cmdSetDateTime.UseVisualStyleBackColor = true;
            this.cmdSetDateTime.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdMeridianFlip
            // 
            this.cmdMeridianFlip.Location = new System.Drawing.Point(260, 70);
            this.cmdMeridianFlip.Name = "cmdMeridianFlip";
            this.cmdMeridianFlip.Size = new System.Drawing.Size(150, 23);
            this.cmdMeridianFlip.TabIndex = 30;
            this.cmdMeridianFlip.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.MeridianFlip;
            this.cmdMeridianFlip.Text = "Meridian flip";
            this.cmdMeridianFlip.UseVisualStyleBackColor = true;
            this.cmdMeridianFlip.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdParkAtCWD
            // 
            this.cmdParkAtCWD.Location = new System.Drawing.Point(260, 99);
            this.cmdParkAtCWD.Name = "cmdParkAtCWD";
            this.cmdParkAtCWD.Size = new System.Drawing.Size(150, 23);
            this.cmdParkAtCWD.TabIndex = 31;
            this.cmdParkAtCWD.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.ParkAtCWD;
            this.cmdParkAtCWD.Text = "Park at CWD";
            this.cmdParkAtCWD.UseVisualStyleBackColor = true;
            this.cmdParkAtCWD.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdParkAtHome
            // 
            this.cmdParkAtHome.Location = new System.Drawing.Point(260, 128);
            this.cmdParkAtHome.Name = "cmdParkAtHome";
            this.cmdParkAtHome.Size = new System.Drawing.Size(150, 23);
            this.cmdParkAtHome.TabIndex = 32;
            this.cmdParkAtHome.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.ParkAtHome;
            this.cmdParkAtHome.Text = "Park at home";
            this.cmdParkAtHome.UseVisualStyleBackColor = true;
            this.cmdParkAtHome.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdSetHomeAndPark
            // 
            this.cmdSetHomeAndPark.Location = new System.Drawing.Point(260, 157);
            this.cmdSetHomeAndPark.Name = "cmdSetHomeAndPark";
            this.cmdSetHomeAndPark.Size = new System.Drawing.Size(150, 23);
            this.cmdSetHomeAndPark.TabIndex = 33;
            this.cmdSetHomeAndPark.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.SetCurrentHomeAndPark;
            this.cmdSetHomeAndPark.Text = "Set home here and park";
            this.cmdSetHomeAndPark.UseVisualStyleBackColor = true;
            this.cmdSetHomeAndPark.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdWakeup
            // 
            this.cmdWakeup.Location = new System.Drawing.Point(260, 186);
            this.cmdWakeup.Name = "cmdWakeup";
            this.cmdWakeup.Size = new System.Drawing.Size(150, 23);
            this.cmdWakeup.TabIndex = 34;
            this.cmdWakeup.Tag = RENLALIO.Telescope.Drivers.eGeminiAction.WakeupGemini;
            this.cmdWakeup.Text = "Wake up";
            this.cmdWakeup.UseVisualStyleBackColor = true;
            this.cmdWakeup.Click += new System.EventHandler(this.action_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(254, 445);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 35;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(335, 445);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 36;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // GeminiConfig
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(422, 480);
            this.Controls.Add(this.lPort);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.lBaudRate);
            this.Controls.Add(this.nudBaudRate);
            this.Controls.Add(this.lIP);
            this.Controls.Add(this.tbIP);
            this.Controls.Add(this.lUser);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.lPwd);
            this.Controls.Add(this.tbPwd);
            this.Controls.Add(this.lMountType);
            this.Controls.Add(this.cbMountType);
            this.Controls.Add(this.lStartUpMode);
            this.Controls.Add(this.cbStartUpMode);
            this.Controls.Add(this.lHCMode);
            this.Controls.Add(this.cbHCMode);
            this.Controls.Add(this.lGuidingSpeed);
            this.Controls.Add(this.nudGuidingSpeed);
            this.Controls.Add(this.chkPEC);
            this.Controls.Add(this.lLatitude);
            this.Controls.Add(this.nudLatitude);
            this.Controls.Add(this.lLongitude);
            this.Controls.Add(this.nudLongitude);
            this.Controls.Add(this.chkSetSite);
            this.Controls.Add(this.chkSetTime);
            this.Controls.Add(this.chkAditionalAlign);
            this.Controls.Add(this.chkJ2000);
            this.Controls.Add(this.chkRefraction);
            this.Controls.Add(this.cmdSetSite);
            this.Controls.Add(this.cmdSetDateTime);
            this.Controls.Add(this.cmdMeridianFlip);
            this.Controls.Add(this.cmdParkAtCWD);
            this.Controls.Add(this.cmdParkAtHome);
            this.Controls.Add(this.cmdSetHomeAndPark);
            this.Controls.Add(this.cmdWakeup);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GeminiConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gemini";
            ((System.ComponentModel.ISupportInitialize)(this.nudBaudRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGuidingSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLatitude)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLongitude)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lPort;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.Label lBaudRate;
        private System.Windows.Forms.NumericUpDown nudBaudRate;
        private System.Windows.Forms.Label lIP;
        private System.Windows.Forms.TextBox tbIP;
        private System.Windows.Forms.Label lUser;
        private System.Windows.Forms.TextBox tbUser;
        private System.Windows.Forms.Label lPwd;
        private System.Windows.Forms.TextBox tbPwd;
        private System.Windows.Forms.Label lMountType;
        private System.Windows.Forms.ComboBox cbMountType;
        private System.Windows.Forms.Label lStartUpMode;
        private System.Windows.Forms.ComboBox cbStartUpMode;
        private System.Windows.Forms.Label lHCMode;
        private System.Windows.Forms.ComboBox cbHCMode;
        private System.Windows.Forms.Label lGuidingSpeed;
        private System.Windows.Forms.NumericUpDown nudGuidingSpeed;
        private System.Windows.Forms.CheckBox chkPEC;
        private System.Windows.Forms.Label lLatitude;
        private System.Windows.Forms.NumericUpDown nudLatitude;
        private System.Windows.Forms.Label lLongitude;
        private System.Windows.Forms.NumericUpDown nudLongitude;
        private System.Windows.Forms.CheckBox chkSetSite;
        private System.Windows.Forms.CheckBox chkSetTime;
        private System.Windows.Forms.CheckBox chkAditionalAlign;
        private System.Windows.Forms.CheckBox chkJ2000;
        private System.Windows.Forms.CheckBox chkRefraction;
        private System.Windows.Forms.Button cmdSetSite;
        private System.Windows.Forms.Button cmdSetDateTime;
        private System.Windows.Forms.Button cmdMeridianFlip;
        private System.Windows.Forms.Button cmdParkAtCWD;
        private System.Windows.Forms.Button cmdParkAtHome;
        private System.Windows.Forms.Button cmdSetHomeAndPark;
        private System.Windows.Forms.Button cmdWakeup;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
    }
}
