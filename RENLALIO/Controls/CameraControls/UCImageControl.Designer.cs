namespace RENLALIO.Controls.CameraControls
{
    partial class UCImageControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCImageControl));
            this.cmdReset = new System.Windows.Forms.Button();
            this.gblur = new System.Windows.Forms.GroupBox();
            this.TBlur = new System.Windows.Forms.NumericUpDown();
            this.trkBlur = new System.Windows.Forms.TrackBar();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.TStackNum = new System.Windows.Forms.NumericUpDown();
            this.cStackMethod = new System.Windows.Forms.ComboBox();
            this.chkStack = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.TContrast = new System.Windows.Forms.NumericUpDown();
            this.trkContrast = new System.Windows.Forms.TrackBar();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.TGamma = new System.Windows.Forms.NumericUpDown();
            this.trkGamma = new System.Windows.Forms.TrackBar();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.THistMax = new System.Windows.Forms.NumericUpDown();
            this.trkHistMax = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            this.THistMin = new System.Windows.Forms.NumericUpDown();
            this.trkHistMin = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.TExposure = new System.Windows.Forms.NumericUpDown();
            this.cmdMasterDark = new System.Windows.Forms.Button();
            this.cmdReticle = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label18 = new System.Windows.Forms.Label();
            this.trackZoom = new System.Windows.Forms.TrackBar();
            this.gblur.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBlur)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlur)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TStackNum)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TContrast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkContrast)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TGamma)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGamma)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.THistMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHistMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.THistMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHistMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TExposure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdReset
            // 
            this.cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdReset.Image = ((System.Drawing.Image)(resources.GetObject("cmdReset.Image")));
            this.cmdReset.Location = new System.Drawing.Point(188, 296);
            this.cmdReset.Name = "cmdReset";
            this.cmdReset.Size = new System.Drawing.Size(26, 26);
            this.cmdReset.TabIndex = 18;
            this.cmdReset.UseVisualStyleBackColor = true;
            this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
            // 
            // gblur
            // 
            this.gblur.Controls.Add(this.TBlur);
            this.gblur.Controls.Add(this.trkBlur);
            this.gblur.Controls.Add(this.label5);
            this.gblur.Location = new System.Drawing.Point(1, 192);
            this.gblur.Name = "gblur";
            this.gblur.Size = new System.Drawing.Size(278, 48);
            this.gblur.TabIndex = 16;
            this.gblur.TabStop = false;
            this.gblur.Text = "Desenfoque";
            // 
            // TBlur
            // 
            this.TBlur.DecimalPlaces = 1;
            this.TBlur.Location = new System.Drawing.Point(212, 16);
            this.TBlur.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.TBlur.Name = "TBlur";
            this.TBlur.Size = new System.Drawing.Size(56, 20);
            this.TBlur.TabIndex = 2;
            this.TBlur.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TBlur.ValueChanged += new System.EventHandler(this.TBlur_ValueChanged);
            // 
            // trkBlur
            // 
            this.trkBlur.AutoSize = false;
            this.trkBlur.Location = new System.Drawing.Point(35, 16);
            this.trkBlur.Maximum = 500;
            this.trkBlur.Name = "trkBlur";
            this.trkBlur.Size = new System.Drawing.Size(175, 20);
            this.trkBlur.TabIndex = 1;
            this.trkBlur.TickFrequency = 30;
            this.trkBlur.Scroll += new System.EventHandler(this.trkBlur_Scroll);
            this.trkBlur.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkBlur_MouseUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "factor";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.TStackNum);
            this.groupBox4.Controls.Add(this.cStackMethod);
            this.groupBox4.Controls.Add(this.chkStack);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(1, 244);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(236, 48);
            this.groupBox4.TabIndex = 17;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Alinear";
            // 
            // TStackNum
            // 
            this.TStackNum.Location = new System.Drawing.Point(124, 16);
            this.TStackNum.Name = "TStackNum";
            this.TStackNum.Size = new System.Drawing.Size(36, 20);
            this.TStackNum.TabIndex = 4;
            this.TStackNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cStackMethod
            // 
            this.cStackMethod.FormattingEnabled = true;
            this.cStackMethod.Items.AddRange(new object[] {
            "promediar",
            "sumar"});
            this.cStackMethod.Location = new System.Drawing.Point(32, 16);
            this.cStackMethod.Name = "cStackMethod";
            this.cStackMethod.Size = new System.Drawing.Size(84, 21);
            this.cStackMethod.TabIndex = 3;
            // 
            // chkStack
            // 
            this.chkStack.AutoSize = true;
            this.chkStack.Location = new System.Drawing.Point(12, 20);
            this.chkStack.Name = "chkStack";
            this.chkStack.Size = new System.Drawing.Size(15, 14);
            this.chkStack.TabIndex = 2;
            this.chkStack.UseVisualStyleBackColor = true;
            this.chkStack.CheckedChanged += new System.EventHandler(this.chkStack_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(168, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "fotogramas";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.TContrast);
            this.groupBox3.Controls.Add(this.trkContrast);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(1, 144);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(278, 48);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Contraste";
            // 
            // TContrast
            // 
            this.TContrast.DecimalPlaces = 2;
            this.TContrast.Location = new System.Drawing.Point(212, 16);
            this.TContrast.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.TContrast.Name = "TContrast";
            this.TContrast.Size = new System.Drawing.Size(56, 20);
            this.TContrast.TabIndex = 2;
            this.TContrast.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TContrast.ValueChanged += new System.EventHandler(this.TContrast_ValueChanged);
            // 
            // trkContrast
            // 
            this.trkContrast.AutoSize = false;
            this.trkContrast.Location = new System.Drawing.Point(35, 16);
            this.trkContrast.Maximum = 1000;
            this.trkContrast.Minimum = -1000;
            this.trkContrast.Name = "trkContrast";
            this.trkContrast.Size = new System.Drawing.Size(175, 20);
            this.trkContrast.TabIndex = 1;
            this.trkContrast.TickFrequency = 100;
            this.trkContrast.Scroll += new System.EventHandler(this.trkContrast_Scroll);
            this.trkContrast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkContrast_MouseUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "factor";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TGamma);
            this.groupBox2.Controls.Add(this.trkGamma);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(1, 96);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(278, 48);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Gamma";
            // 
            // TGamma
            // 
            this.TGamma.DecimalPlaces = 2;
            this.TGamma.Location = new System.Drawing.Point(212, 16);
            this.TGamma.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.TGamma.Name = "TGamma";
            this.TGamma.Size = new System.Drawing.Size(56, 20);
            this.TGamma.TabIndex = 2;
            this.TGamma.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TGamma.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TGamma.ValueChanged += new System.EventHandler(this.TGamma_ValueChanged);
            // 
            // trkGamma
            // 
            this.trkGamma.AutoSize = false;
            this.trkGamma.Location = new System.Drawing.Point(35, 16);
            this.trkGamma.Maximum = 5000;
            this.trkGamma.Name = "trkGamma";
            this.trkGamma.Size = new System.Drawing.Size(175, 20);
            this.trkGamma.TabIndex = 1;
            this.trkGamma.TickFrequency = 200;
            this.trkGamma.Value = 1000;
            this.trkGamma.Scroll += new System.EventHandler(this.trkGamma_Scroll);
            this.trkGamma.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkGamma_MouseUp);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "factor";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.THistMax);
            this.groupBox1.Controls.Add(this.trkHistMax);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.THistMin);
            this.groupBox1.Controls.Add(this.trkHistMin);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Location = new System.Drawing.Point(1, 25);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(278, 68);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Histograma";
            // 
            // THistMax
            // 
            this.THistMax.Location = new System.Drawing.Point(212, 40);
            this.THistMax.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.THistMax.Name = "THistMax";
            this.THistMax.Size = new System.Drawing.Size(56, 20);
            this.THistMax.TabIndex = 5;
            this.THistMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.THistMax.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.THistMax.ValueChanged += new System.EventHandler(this.THistMax_ValueChanged);
            // 
            // trkHistMax
            // 
            this.trkHistMax.AutoSize = false;
            this.trkHistMax.Location = new System.Drawing.Point(35, 40);
            this.trkHistMax.Maximum = 65535;
            this.trkHistMax.Name = "trkHistMax";
            this.trkHistMax.Size = new System.Drawing.Size(175, 20);
            this.trkHistMax.TabIndex = 4;
            this.trkHistMax.TickFrequency = 3000;
            this.trkHistMax.Value = 65535;
            this.trkHistMax.Scroll += new System.EventHandler(this.trkHistMax_Scroll);
            this.trkHistMax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkHistMax_MouseUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Max:";
            // 
            // THistMin
            // 
            this.THistMin.Location = new System.Drawing.Point(212, 16);
            this.THistMin.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.THistMin.Name = "THistMin";
            this.THistMin.Size = new System.Drawing.Size(56, 20);
            this.THistMin.TabIndex = 2;
            this.THistMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.THistMin.ValueChanged += new System.EventHandler(this.THistMin_ValueChanged);
            // 
            // trkHistMin
            // 
            this.trkHistMin.AutoSize = false;
            this.trkHistMin.Location = new System.Drawing.Point(35, 16);
            this.trkHistMin.Maximum = 65535;
            this.trkHistMin.Name = "trkHistMin";
            this.trkHistMin.Size = new System.Drawing.Size(175, 20);
            this.trkHistMin.TabIndex = 1;
            this.trkHistMin.TickFrequency = 3000;
            this.trkHistMin.Scroll += new System.EventHandler(this.trkHistMin_Scroll);
            this.trkHistMin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkHistMin_MouseUp);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(27, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Min:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 12;
            this.label1.Text = "Exposición:";
            // 
            // TExposure
            // 
            this.TExposure.DecimalPlaces = 2;
            this.TExposure.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.TExposure.Location = new System.Drawing.Point(68, 0);
            this.TExposure.Maximum = new decimal(new int[] {
            7200,
            0,
            0,
            0});
            this.TExposure.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.TExposure.Name = "TExposure";
            this.TExposure.Size = new System.Drawing.Size(61, 20);
            this.TExposure.TabIndex = 11;
            this.TExposure.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.TExposure.ValueChanged += new System.EventHandler(this.TExposure_ValueChanged);
            // 
            // cmdMasterDark
            // 
            this.cmdMasterDark.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdMasterDark.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdMasterDark.Image = global::WelnoDex.Properties.Resources.page_video;
            this.cmdMasterDark.Location = new System.Drawing.Point(220, 296);
            this.cmdMasterDark.Name = "cmdMasterDark";
            this.cmdMasterDark.Size = new System.Drawing.Size(26, 26);
            this.cmdMasterDark.TabIndex = 78;
            // 
            // cmdReticle
            // 
            this.cmdReticle.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdReticle.ForeColor = System.Drawing.SystemColors.Control;
            this.cmdReticle.Image = ((System.Drawing.Image)(resources.GetObject("cmdReticle.Image")));
            this.cmdReticle.Location = new System.Drawing.Point(252, 296);
            this.cmdReticle.Name = "cmdReticle";
            this.cmdReticle.Size = new System.Drawing.Size(26, 26);
            this.cmdReticle.TabIndex = 77;
            this.cmdReticle.Click += new System.EventHandler(this.cmdReticle_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 304);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(37, 13);
            this.label18.TabIndex = 79;
            this.label18.Text = "Zoom:";
            // 
            // trackZoom
            // 
            this.trackZoom.AutoSize = false;
            this.trackZoom.LargeChange = 1;
            this.trackZoom.Location = new System.Drawing.Point(44, 296);
            this.trackZoom.Maximum = 4;
            this.trackZoom.Minimum = 1;
            this.trackZoom.Name = "trackZoom";
            this.trackZoom.Size = new System.Drawing.Size(69, 20);
            this.trackZoom.TabIndex = 80;
            this.trackZoom.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackZoom.Value = 1;
            this.trackZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackZoom_MouseUp);
            // 
            // UCImageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label18);
            this.Controls.Add(this.trackZoom);
            this.Controls.Add(this.cmdMasterDark);
            this.Controls.Add(this.cmdReticle);
            this.Controls.Add(this.cmdReset);
            this.Controls.Add(this.gblur);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TExposure);
            this.Name = "UCImageControl";
            this.Size = new System.Drawing.Size(284, 337);
            this.gblur.ResumeLayout(false);
            this.gblur.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBlur)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBlur)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TStackNum)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TContrast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkContrast)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TGamma)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkGamma)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.THistMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHistMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.THistMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkHistMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TExposure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cmdReset;
        private System.Windows.Forms.GroupBox gblur;
        private System.Windows.Forms.NumericUpDown TBlur;
        private System.Windows.Forms.TrackBar trkBlur;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.NumericUpDown TStackNum;
        private System.Windows.Forms.ComboBox cStackMethod;
        private System.Windows.Forms.CheckBox chkStack;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown TContrast;
        private System.Windows.Forms.TrackBar trkContrast;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown TGamma;
        private System.Windows.Forms.TrackBar trkGamma;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown THistMax;
        private System.Windows.Forms.TrackBar trkHistMax;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown THistMin;
        private System.Windows.Forms.TrackBar trkHistMin;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown TExposure;
        private System.Windows.Forms.Button cmdMasterDark;
        private System.Windows.Forms.Button cmdReticle;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TrackBar trackZoom;
    }
}
