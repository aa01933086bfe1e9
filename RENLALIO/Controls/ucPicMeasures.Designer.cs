namespace RENLALIO.Controls
{
    partial class UCPicMeasures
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
            this.gPE = new System.Windows.Forms.GroupBox();
            this.grDecCompensation = new System.Windows.Forms.GroupBox();
            this.DCs = new System.Windows.Forms.NumericUpDown();
            this.DCm = new System.Windows.Forms.NumericUpDown();
            this.Label25 = new System.Windows.Forms.Label();
            this.DCg = new System.Windows.Forms.NumericUpDown();
            this.Label23 = new System.Windows.Forms.Label();
            this.Label17 = new System.Windows.Forms.Label();
            this.chkDeclCorrection = new System.Windows.Forms.CheckBox();
            this.lPEPeriodeB = new System.Windows.Forms.Label();
            this.chkFFT = new System.Windows.Forms.CheckBox();
            this.lPEPeriode = new System.Windows.Forms.Label();
            this.lMainPeriod = new System.Windows.Forms.Label();
            this.lPEMin = new System.Windows.Forms.Label();
            this.lMinPE = new System.Windows.Forms.Label();
            this.lPEMax = new System.Windows.Forms.Label();
            this.lMaxPE = new System.Windows.Forms.Label();
            this.lTrendAR = new System.Windows.Forms.Label();
            this.lRAAngle = new System.Windows.Forms.Label();
            this.gTrends = new System.Windows.Forms.GroupBox();
            this.optPix = new System.Windows.Forms.RadioButton();
            this.optArcsec = new System.Windows.Forms.RadioButton();
            this.label16 = new System.Windows.Forms.Label();
            this.lRMSDec = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.lRMSRA = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lMinDec = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.lMinRA = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lMaxDec = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lMaxRA = new System.Windows.Forms.Label();
            this.lDCResolution = new System.Windows.Forms.Label();
            this.lTrendDC = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lDecTrendStdDev = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lRATrendStdDev = new System.Windows.Forms.Label();
            this.lDecAngle = new System.Windows.Forms.Label();
            this.gOptions = new System.Windows.Forms.GroupBox();
            this.chkAdjustDCTrend = new System.Windows.Forms.CheckBox();
            this.chkSmoothARCurve = new System.Windows.Forms.CheckBox();
            this.chkAdjustARTrend = new System.Windows.Forms.CheckBox();
            this.chkDrawARTrend = new System.Windows.Forms.CheckBox();
            this.chkDrawDCTrend = new System.Windows.Forms.CheckBox();
            this.gGraphType = new System.Windows.Forms.GroupBox();
            this.optGrInferCurve = new System.Windows.Forms.RadioButton();
            this.optGrDiff = new System.Windows.Forms.RadioButton();
            this.optGrDirect = new System.Windows.Forms.RadioButton();
            this.ucGraph1 = new RENLALIO.Controls.UCGraph();
            this.gPE.SuspendLayout();
            this.grDecCompensation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DCs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCg)).BeginInit();
            this.gTrends.SuspendLayout();
            this.gOptions.SuspendLayout();
            this.gGraphType.SuspendLayout();
            this.SuspendLayout();
            // 
            // gPE
            // 
            this.gPE.Controls.Add(this.grDecCompensation);
            this.gPE.Controls.Add(this.lPEPeriodeB);
            this.gPE.Controls.Add(this.chkFFT);
            this.gPE.Controls.Add(this.lPEPeriode);
            this.gPE.Controls.Add(this.lMainPeriod);
            this.gPE.Controls.Add(this.lPEMin);
            this.gPE.Controls.Add(this.lMinPE);
            this.gPE.Controls.Add(this.lPEMax);
            this.gPE.Controls.Add(this.lMaxPE);
            this.gPE.Location = new System.Drawing.Point(12, 387);
            this.gPE.Name = "gPE";
            this.gPE.Size = new System.Drawing.Size(622, 75);
            this.gPE.TabIndex = 1;
            this.gPE.TabStop = false;
            this.gPE.Text = "Análisis de error periódico";
            // 
            // grDecCompensation
            // 
            this.grDecCompensation.Controls.Add(this.DCs);
            this.grDecCompensation.Controls.Add(this.DCm);
            this.grDecCompensation.Controls.Add(this.Label25);
            this.grDecCompensation.Controls.Add(this.DCg);
            this.grDecCompensation.Controls.Add(this.Label23);
            this.grDecCompensation.Controls.Add(this.Label17);
            this.grDecCompensation.Controls.Add(this.chkDeclCorrection);
            this.grDecCompensation.Enabled = false;
            this.grDecCompensation.Location = new System.Drawing.Point(276, 30);
            this.grDecCompensation.Name = "grDecCompensation";
            this.grDecCompensation.Size = new System.Drawing.Size(337, 42);
            this.grDecCompensation.TabIndex = 61;
            this.grDecCompensation.TabStop = false;
            this.grDecCompensation.Text = "Corrección de declinación (mediciones no realizadas con MisaLix)";
            // 
            // DCs
            // 
            this.DCs.BackColor = System.Drawing.SystemColors.Window;
            this.DCs.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCs.Location = new System.Drawing.Point(184, 19);
            this.DCs.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.DCs.Name = "DCs";
            this.DCs.Size = new System.Drawing.Size(36, 20);
            this.DCs.TabIndex = 63;
            this.DCs.ValueChanged += new System.EventHandler(this.ChgValueDCs);
            this.DCs.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ValueDCs);
            this.DCs.Enter += new System.EventHandler(this.DCs_Enter);
            // 
            // DCm
            // 
            this.DCm.BackColor = System.Drawing.SystemColors.Window;
            this.DCm.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCm.Location = new System.Drawing.Point(136, 19);
            this.DCm.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.DCm.Name = "DCm";
            this.DCm.Size = new System.Drawing.Size(36, 20);
            this.DCm.TabIndex = 62;
            this.DCm.ValueChanged += new System.EventHandler(this.ChgValueDCm);
            this.DCm.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ValueDCm);
            this.DCm.Enter += new System.EventHandler(this.DCm_Enter);
            // 
            // Label25
            // 
            this.Label25.AutoSize = true;
            this.Label25.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label25.Location = new System.Drawing.Point(124, 19);
            this.Label25.Name = "Label25";
            this.Label25.Size = new System.Drawing.Size(11, 13);
            this.Label25.TabIndex = 64;
            this.Label25.Text = "º";
            // 
            // DCg
            // 
            this.DCg.BackColor = System.Drawing.SystemColors.Window;
            this.DCg.ForeColor = System.Drawing.SystemColors.WindowText;
            this.DCg.Location = new System.Drawing.Point(84, 19);
            this.DCg.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.DCg.Minimum = new decimal(new int[] {
            90,
            0,
            0,
            -2147483648});
            this.DCg.Name = "DCg";
            this.DCg.Size = new System.Drawing.Size(40, 20);
            this.DCg.TabIndex = 61;
            this.DCg.ValueChanged += new System.EventHandler(this.ChgValueDCg);
            this.DCg.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ValueDCg);
            this.DCg.Enter += new System.EventHandler(this.DCg_Enter);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label23.Location = new System.Drawing.Point(176, 19);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(9, 13);
            this.Label23.TabIndex = 65;
            this.Label23.Text = "'";
            // 
            // Label17
            // 
            this.Label17.AutoSize = true;
            this.Label17.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Label17.Location = new System.Drawing.Point(220, 19);
            this.Label17.Name = "Label17";
            this.Label17.Size = new System.Drawing.Size(12, 13);
            this.Label17.TabIndex = 66;
            this.Label17.Text = "\"";
            // 
            // chkDeclCorrection
            // 
            this.chkDeclCorrection.AutoSize = true;
            this.chkDeclCorrection.Location = new System.Drawing.Point(6, 19);
            this.chkDeclCorrection.Name = "chkDeclCorrection";
            this.chkDeclCorrection.Size = new System.Drawing.Size(82, 17);
            this.chkDeclCorrection.TabIndex = 60;
            this.chkDeclCorrection.Text = "Compensar:";
            this.chkDeclCorrection.UseVisualStyleBackColor = true;
            this.chkDeclCorrection.CheckedChanged += new System.EventHandler(this.chkDeclCorrection_CheckedChanged);
            // 
            // lPEPeriodeB
            // 
            this.lPEPeriodeB.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lPEPeriodeB.Location = new System.Drawing.Point(205, 41);
            this.lPEPeriodeB.Name = "lPEPeriodeB";
            this.lPEPeriodeB.Size = new System.Drawing.Size(49, 19);
            this.lPEPeriodeB.TabIndex = 19;
            this.lPEPeriodeB.Text = "0,0";
            this.lPEPeriodeB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkFFT
            // 
            this.chkFFT.AutoSize = true;
            this.chkFFT.Location = new System.Drawing.Point(282, 11);
            this.chkFFT.Name = "chkFFT";
            this.chkFFT.Size = new System.Drawing.Size(107, 17);
            this.chkFFT.TabIndex = 4;
            this.chkFFT.Text = "Análisis FFT A.R.";
            this.chkFFT.UseVisualStyleBackColor = true;
            this.chkFFT.CheckedChanged += new System.EventHandler(this.chkFFT_CheckedChanged);
            // 
            // lPEPeriode
            // 
            this.lPEPeriode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lPEPeriode.Location = new System.Drawing.Point(125, 41);
            this.lPEPeriode.Name = "lPEPeriode";
            this.lPEPeriode.Size = new System.Drawing.Size(49, 19);
            this.lPEPeriode.TabIndex = 18;
            this.lPEPeriode.Text = "0,0";
            this.lPEPeriode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lMainPeriod
            // 
            this.lMainPeriod.AutoSize = true;
            this.lMainPeriod.Location = new System.Drawing.Point(5, 45);
            this.lMainPeriod.Name = "lMainPeriod";
            this.lMainPeriod.Size = new System.Drawing.Size(107, 13);
            this.lMainPeriod.TabIndex = 17;
            this.lMainPeriod.Text = "Periodo fundamental:";
            // 
            // lPEMin
            // 
            this.lPEMin.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lPEMin.Location = new System.Drawing.Point(205, 21);
            this.lPEMin.Name = "lPEMin";
            this.lPEMin.Size = new System.Drawing.Size(49, 19);
            this.lPEMin.TabIndex = 16;
            this.lPEMin.Text = "0,0";
            this.lPEMin.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lMinPE
            // 
            this.lMinPE.AutoSize = true;
            this.lMinPE.Location = new System.Drawing.Point(153, 25);
            this.lMinPE.Name = "lMinPE";
            this.lMinPE.Size = new System.Drawing.Size(44, 13);
            this.lMinPE.TabIndex = 15;
            this.lMinPE.Text = "mínimo:";
            // 
            // lPEMax
            // 
            this.lPEMax.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lPEMax.Location = new System.Drawing.Point(100, 21);
            this.lPEMax.Name = "lPEMax";
            this.lPEMax.Size = new System.Drawing.Size(49, 19);
            this.lPEMax.TabIndex = 14;
            this.lPEMax.Text = "0,0";
            this.lPEMax.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lMaxPE
            // 
            this.lMaxPE.AutoSize = true;
            this.lMaxPE.Location = new System.Drawing.Point(5, 25);
            this.lMaxPE.Name = "lMaxPE";
            this.lMaxPE.Size = new System.Drawing.Size(92, 13);
            this.lMaxPE.TabIndex = 13;
            this.lMaxPE.Text = "Pico P.E. máximo:";
            // 
            // lTrendAR
            // 
            this.lTrendAR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lTrendAR.Location = new System.Drawing.Point(142, 16);
            this.lTrendAR.Name = "lTrendAR";
            this.lTrendAR.Size = new System.Drawing.Size(36, 19);
            this.lTrendAR.TabIndex = 12;
            this.lTrendAR.Text = "0,0";
            this.lTrendAR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lRAAngle
            // 
            this.lRAAngle.AutoSize = true;
            this.lRAAngle.Location = new System.Drawing.Point(4, 20);
            this.lRAAngle.Name = "lRAAngle";
            this.lRAAngle.Size = new System.Drawing.Size(132, 13);
            this.lRAAngle.TabIndex = 11;
            this.lRAAngle.Text = "Ángulo de tendencia A.R.:";
            // 
            // gTrends
            // 
            this.gTrends.Controls.Add(this.optPix);
            this.gTrends.Controls.Add(this.optArcsec);
            this.gTrends.Controls.Add(this.label16);
            this.gTrends.Controls.Add(this.lRMSDec);
            this.gTrends.Controls.Add(this.label19);
            this.gTrends.Controls.Add(this.lRMSRA);
            this.gTrends.Controls.Add(this.label12);
            this.gTrends.Controls.Add(this.lMinDec);
            this.gTrends.Controls.Add(this.label14);
            this.gTrends.Controls.Add(this.lMinRA);
            this.gTrends.Controls.Add(this.label3);
            this.gTrends.Controls.Add(this.lMaxDec);
            this.gTrends.Controls.Add(this.label7);
            this.gTrends.Controls.Add(this.lMaxRA);
            this.gTrends.Controls.Add(this.lDCResolution);
            this.gTrends.Controls.Add(this.lTrendDC);
            this.gTrends.Controls.Add(this.label2);
            this.gTrends.Controls.Add(this.lDecTrendStdDev);
            this.gTrends.Controls.Add(this.label4);
            this.gTrends.Controls.Add(this.lRATrendStdDev);
            this.gTrends.Controls.Add(this.lDecAngle);
            this.gTrends.Controls.Add(this.lRAAngle);
            this.gTrends.Controls.Add(this.lTrendAR);
            this.gTrends.Location = new System.Drawing.Point(12, 304);
            this.gTrends.Name = "gTrends";
            this.gTrends.Size = new System.Drawing.Size(622, 80);
            this.gTrends.TabIndex = 2;
            this.gTrends.TabStop = false;
            this.gTrends.Text = "Tendencias";
            // 
            // optPix
            // 
            this.optPix.AutoSize = true;
            this.optPix.Location = new System.Drawing.Point(433, 57);
            this.optPix.Name = "optPix";
            this.optPix.Size = new System.Drawing.Size(41, 17);
            this.optPix.TabIndex = 33;
            this.optPix.Text = "pix.";
            this.optPix.UseVisualStyleBackColor = true;
            this.optPix.CheckedChanged += new System.EventHandler(this.optPix_CheckedChanged);
            // 
            // optArcsec
            // 
            this.optArcsec.AutoSize = true;
            this.optArcsec.Checked = true;
            this.optArcsec.Location = new System.Drawing.Point(367, 57);
            this.optArcsec.Name = "optArcsec";
            this.optArcsec.Size = new System.Drawing.Size(65, 17);
            this.optArcsec.TabIndex = 32;
            this.optArcsec.TabStop = true;
            this.optArcsec.Text = "arcsec /";
            this.optArcsec.UseVisualStyleBackColor = true;
            this.optArcsec.CheckedChanged += new System.EventHandler(this.optArcsec_CheckedChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(516, 40);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(62, 13);
            this.label16.TabIndex = 30;
            this.label16.Text = "RMS Decl.:";
            // 
            // lRMSDec
            // 
            this.lRMSDec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lRMSDec.Location = new System.Drawing.Point(579, 36);
            this.lRMSDec.Name = "lRMSDec";
            this.lRMSDec.Size = new System.Drawing.Size(36, 19);
            this.lRMSDec.TabIndex = 31;
            this.lRMSDec.Text = "0,0";
            this.lRMSDec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(516, 20);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(58, 13);
            this.label19.TabIndex = 28;
            this.label19.Text = "RMS A.R.:";
            // 
            // lRMSRA
            // 
            this.lRMSRA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lRMSRA.Location = new System.Drawing.Point(579, 16);
            this.lRMSRA.Name = "lRMSRA";
            this.lRMSRA.Size = new System.Drawing.Size(36, 19);
            this.lRMSRA.TabIndex = 29;
            this.lRMSRA.Text = "0,0";
            this.lRMSRA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(409, 40);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(58, 13);
            this.label12.TabIndex = 26;
            this.label12.Text = "Min. Decl.:";
            // 
            // lMinDec
            // 
            this.lMinDec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lMinDec.Location = new System.Drawing.Point(472, 36);
            this.lMinDec.Name = "lMinDec";
            this.lMinDec.Size = new System.Drawing.Size(36, 19);
            this.lMinDec.TabIndex = 27;
            this.lMinDec.Text = "0,0";
            this.lMinDec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(409, 20);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(54, 13);
            this.label14.TabIndex = 24;
            this.label14.Text = "Min. A.R.:";
            // 
            // lMinRA
            // 
            this.lMinRA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lMinRA.Location = new System.Drawing.Point(472, 16);
            this.lMinRA.Name = "lMinRA";
            this.lMinRA.Size = new System.Drawing.Size(36, 19);
            this.lMinRA.TabIndex = 25;
            this.lMinRA.Text = "0,0";
            this.lMinRA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(304, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 22;
            this.label3.Text = "Max. Decl.:";
            // 
            // lMaxDec
            // 
            this.lMaxDec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lMaxDec.Location = new System.Drawing.Point(367, 36);
            this.lMaxDec.Name = "lMaxDec";
            this.lMaxDec.Size = new System.Drawing.Size(36, 19);
            this.lMaxDec.TabIndex = 23;
            this.lMaxDec.Text = "0,0";
            this.lMaxDec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(304, 20);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 13);
            this.label7.TabIndex = 20;
            this.label7.Text = "Max. A.R.:";
            // 
            // lMaxRA
            // 
            this.lMaxRA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lMaxRA.Location = new System.Drawing.Point(367, 16);
            this.lMaxRA.Name = "lMaxRA";
            this.lMaxRA.Size = new System.Drawing.Size(36, 19);
            this.lMaxRA.TabIndex = 21;
            this.lMaxRA.Text = "0,0";
            this.lMaxRA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lDCResolution
            // 
            this.lDCResolution.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lDCResolution.Location = new System.Drawing.Point(142, 56);
            this.lDCResolution.Name = "lDCResolution";
            this.lDCResolution.Size = new System.Drawing.Size(183, 19);
            this.lDCResolution.TabIndex = 19;
            this.lDCResolution.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lTrendDC
            // 
            this.lTrendDC.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lTrendDC.Location = new System.Drawing.Point(142, 36);
            this.lTrendDC.Name = "lTrendDC";
            this.lTrendDC.Size = new System.Drawing.Size(36, 19);
            this.lTrendDC.TabIndex = 14;
            this.lTrendDC.Text = "0,0";
            this.lTrendDC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(183, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "StdDev. Decl.:";
            // 
            // lDecTrendStdDev
            // 
            this.lDecTrendStdDev.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lDecTrendStdDev.Location = new System.Drawing.Point(262, 36);
            this.lDecTrendStdDev.Name = "lDecTrendStdDev";
            this.lDecTrendStdDev.Size = new System.Drawing.Size(36, 19);
            this.lDecTrendStdDev.TabIndex = 18;
            this.lDecTrendStdDev.Text = "0,0";
            this.lDecTrendStdDev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(183, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "StdDev. A.R.:";
            // 
            // lRATrendStdDev
            // 
            this.lRATrendStdDev.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lRATrendStdDev.Location = new System.Drawing.Point(262, 16);
            this.lRATrendStdDev.Name = "lRATrendStdDev";
            this.lRATrendStdDev.Size = new System.Drawing.Size(36, 19);
            this.lRATrendStdDev.TabIndex = 16;
            this.lRATrendStdDev.Text = "0,0";
            this.lRATrendStdDev.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lDecAngle
            // 
            this.lDecAngle.AutoSize = true;
            this.lDecAngle.Location = new System.Drawing.Point(4, 40);
            this.lDecAngle.Name = "lDecAngle";
            this.lDecAngle.Size = new System.Drawing.Size(136, 13);
            this.lDecAngle.TabIndex = 13;
            this.lDecAngle.Text = "Ángulo de tendencia Decl.:";
            // 
            // gOptions
            // 
            this.gOptions.Controls.Add(this.chkAdjustDCTrend);
            this.gOptions.Controls.Add(this.chkSmoothARCurve);
            this.gOptions.Controls.Add(this.chkAdjustARTrend);
            this.gOptions.Controls.Add(this.chkDrawARTrend);
            this.gOptions.Controls.Add(this.chkDrawDCTrend);
            this.gOptions.Location = new System.Drawing.Point(13, 462);
            this.gOptions.Name = "gOptions";
            this.gOptions.Size = new System.Drawing.Size(309, 66);
            this.gOptions.TabIndex = 59;
            this.gOptions.TabStop = false;
            this.gOptions.Text = "Gráficas";
            // 
            // chkAdjustDCTrend
            // 
            this.chkAdjustDCTrend.AutoSize = true;
            this.chkAdjustDCTrend.Location = new System.Drawing.Point(157, 32);
            this.chkAdjustDCTrend.Name = "chkAdjustDCTrend";
            this.chkAdjustDCTrend.Size = new System.Drawing.Size(148, 17);
            this.chkAdjustDCTrend.TabIndex = 4;
            this.chkAdjustDCTrend.Text = "Normalizar tendencia Dec";
            this.chkAdjustDCTrend.UseVisualStyleBackColor = true;
            this.chkAdjustDCTrend.CheckedChanged += new System.EventHandler(this.chkAdjustDCTrend_CheckedChanged);
            // 
            // chkSmoothARCurve
            // 
            this.chkSmoothARCurve.AutoSize = true;
            this.chkSmoothARCurve.Location = new System.Drawing.Point(8, 48);
            this.chkSmoothARCurve.Name = "chkSmoothARCurve";
            this.chkSmoothARCurve.Size = new System.Drawing.Size(102, 17);
            this.chkSmoothARCurve.TabIndex = 3;
            this.chkSmoothARCurve.Text = "Suavizar curvas";
            this.chkSmoothARCurve.UseVisualStyleBackColor = true;
            this.chkSmoothARCurve.CheckedChanged += new System.EventHandler(this.chkSmoothARCurve_CheckedChanged);
            // 
            // chkAdjustARTrend
            // 
            this.chkAdjustARTrend.AutoSize = true;
            this.chkAdjustARTrend.Location = new System.Drawing.Point(8, 32);
            this.chkAdjustARTrend.Name = "chkAdjustARTrend";
            this.chkAdjustARTrend.Size = new System.Drawing.Size(143, 17);
            this.chkAdjustARTrend.TabIndex = 2;
            this.chkAdjustARTrend.Text = "Normalizar tendencia AR";
            this.chkAdjustARTrend.UseVisualStyleBackColor = true;
            this.chkAdjustARTrend.CheckedChanged += new System.EventHandler(this.chkAdjustARTrend_CheckedChanged);
            // 
            // chkDrawARTrend
            // 
            this.chkDrawARTrend.AutoSize = true;
            this.chkDrawARTrend.Location = new System.Drawing.Point(8, 16);
            this.chkDrawARTrend.Name = "chkDrawARTrend";
            this.chkDrawARTrend.Size = new System.Drawing.Size(95, 17);
            this.chkDrawARTrend.TabIndex = 1;
            this.chkDrawARTrend.Text = "Tendencia AR";
            this.chkDrawARTrend.UseVisualStyleBackColor = true;
            this.chkDrawARTrend.CheckedChanged += new System.EventHandler(this.chkDrawARTrend_CheckedChanged);
            // 
            // chkDrawDCTrend
            // 
            this.chkDrawDCTrend.AutoSize = true;
            this.chkDrawDCTrend.Location = new System.Drawing.Point(157, 16);
            this.chkDrawDCTrend.Name = "chkDrawDCTrend";
            this.chkDrawDCTrend.Size = new System.Drawing.Size(89, 17);
            this.chkDrawDCTrend.TabIndex = 0;
            this.chkDrawDCTrend.Text = "Tendecia DC";
            this.chkDrawDCTrend.UseVisualStyleBackColor = true;
            this.chkDrawDCTrend.CheckedChanged += new System.EventHandler(this.chkDrawDCTrend_CheckedChanged);
            // 
            // gGraphType
            // 
            this.gGraphType.Controls.Add(this.optGrInferCurve);
            this.gGraphType.Controls.Add(this.optGrDiff);
            this.gGraphType.Controls.Add(this.optGrDirect);
            this.gGraphType.Location = new System.Drawing.Point(343, 462);
            this.gGraphType.Name = "gGraphType";
            this.gGraphType.Size = new System.Drawing.Size(291, 66);
            this.gGraphType.TabIndex = 60;
            this.gGraphType.TabStop = false;
            this.gGraphType.Text = "Tipo de gráfico";
            // 
            // optGrInferCurve
            // 
            this.optGrInferCurve.AutoSize = true;
            this.optGrInferCurve.Location = new System.Drawing.Point(18, 47);
            this.optGrInferCurve.Name = "optGrInferCurve";
            this.optGrInferCurve.Size = new System.Drawing.Size(82, 17);
            this.optGrInferCurve.TabIndex = 2;
            this.optGrInferCurve.Text = "Inferir Curva";
            this.optGrInferCurve.UseVisualStyleBackColor = true;
            this.optGrInferCurve.Visible = false;
            this.optGrInferCurve.CheckedChanged += new System.EventHandler(this.optGrInferCurve_CheckedChanged);
            // 
            // optGrDiff
            // 
            this.optGrDiff.AutoSize = true;
            this.optGrDiff.Location = new System.Drawing.Point(18, 31);
            this.optGrDiff.Name = "optGrDiff";
            this.optGrDiff.Size = new System.Drawing.Size(78, 17);
            this.optGrDiff.TabIndex = 1;
            this.optGrDiff.Text = "Diferencias";
            this.optGrDiff.UseVisualStyleBackColor = true;
            this.optGrDiff.CheckedChanged += new System.EventHandler(this.optGrDiff_CheckedChanged);
            // 
            // optGrDirect
            // 
            this.optGrDirect.AutoSize = true;
            this.optGrDirect.Checked = true;
            this.optGrDirect.Location = new System.Drawing.Point(18, 15);
            this.optGrDirect.Name = "optGrDirect";
            this.optGrDirect.Size = new System.Drawing.Size(79, 17);
            this.optGrDirect.TabIndex = 0;
            this.optGrDirect.TabStop = true;
            this.optGrDirect.Text = "Mediciones";
            this.optGrDirect.UseVisualStyleBackColor = true;
            this.optGrDirect.CheckedChanged += new System.EventHandler(this.optGrDirect_CheckedChanged);
            // 
            // ucGraph1
            // 
            this.ucGraph1.AccessibleName = "ucGraph1";
            this.ucGraph1.Location = new System.Drawing.Point(3, 3);
            this.ucGraph1.Measure = null;
            this.ucGraph1.Name = "ucGraph1";
            this.ucGraph1.Pulses = null;
            this.ucGraph1.Size = new System.Drawing.Size(633, 297);
            this.ucGraph1.TabIndex = 0;
            // 
            // UCPicMeasures
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gGraphType);
            this.Controls.Add(this.gOptions);
            this.Controls.Add(this.gTrends);
            this.Controls.Add(this.gPE);
            this.Controls.Add(this.ucGraph1);
            this.Name = "UCPicMeasures";
            this.Size = new System.Drawing.Size(643, 535);
            this.Load += new System.EventHandler(this.UCPicMeasures_Load);
            this.gPE.ResumeLayout(false);
            this.gPE.PerformLayout();
            this.grDecCompensation.ResumeLayout(false);
            this.grDecCompensation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DCs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DCg)).EndInit();
            this.gTrends.ResumeLayout(false);
            this.gTrends.PerformLayout();
            this.gOptions.ResumeLayout(false);
            this.gOptions.PerformLayout();
            this.gGraphType.ResumeLayout(false);
            this.gGraphType.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private UCGraph ucGraph1;
        private System.Windows.Forms.GroupBox gPE;
        private System.Windows.Forms.Label lPEPeriodeB;
        private System.Windows.Forms.Label lPEPeriode;
        private System.Windows.Forms.Label lMainPeriod;
        private System.Windows.Forms.Label lPEMin;
        private System.Windows.Forms.Label lMinPE;
        private System.Windows.Forms.Label lPEMax;
        private System.Windows.Forms.Label lMaxPE;
        private System.Windows.Forms.Label lTrendAR;
        private System.Windows.Forms.Label lRAAngle;
        private System.Windows.Forms.GroupBox gTrends;
        private System.Windows.Forms.Label lDecAngle;
        private System.Windows.Forms.Label lTrendDC;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lDecTrendStdDev;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lRATrendStdDev;
        private System.Windows.Forms.Label lDCResolution;
        private System.Windows.Forms.GroupBox gOptions;
        private System.Windows.Forms.CheckBox chkSmoothARCurve;
        private System.Windows.Forms.CheckBox chkAdjustARTrend;
        private System.Windows.Forms.CheckBox chkDrawARTrend;
        private System.Windows.Forms.CheckBox chkDrawDCTrend;
        private System.Windows.Forms.CheckBox chkFFT;
        private System.Windows.Forms.CheckBox chkDeclCorrection;
        private System.Windows.Forms.GroupBox grDecCompensation;
        internal System.Windows.Forms.NumericUpDown DCs;
        internal System.Windows.Forms.NumericUpDown DCm;
        internal System.Windows.Forms.Label Label25;
        internal System.Windows.Forms.NumericUpDown DCg;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.Label Label17;
        private System.Windows.Forms.CheckBox chkAdjustDCTrend;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label lRMSDec;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lRMSRA;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label lMinDec;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label lMinRA;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lMaxDec;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lMaxRA;
        private System.Windows.Forms.RadioButton optArcsec;
        private System.Windows.Forms.RadioButton optPix;
        private System.Windows.Forms.GroupBox gGraphType;
        private System.Windows.Forms.RadioButton optGrDirect;
        private System.Windows.Forms.RadioButton optGrInferCurve;
        private System.Windows.Forms.RadioButton optGrDiff;
    }
}
