/*
 * Collects camera and image-processing settings from two tabs and reports changes through events.
 * Track bars, check boxes and the stack controls are read back through properties. Most of those
 * properties scale raw control values, for example a gamma track value of 1000 reads as 1.0. Most
 * user edits raise ImagePropChanged with the control itself as the argument, so subscribers can
 * read the new values from it. The sem flag stops the slider and stack handlers from raising the
 * event while Reset writes defaults. The exposure box raises the event and starts or stops a 100
 * ms timer that polls the assigned camera to fill the progress bar. The master-dark and settings
 * buttons raise their own events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RENLALIO.Camera;
using RENLALIO.Camera.Interfaces;
using RENLALIO.i18n;
namespace RENLALIO.Controls.CameraControls
{
	public class UCImageControlMin : UserControl
	{
		private IContainer components;
		private System.Windows.Forms.TrackBar trkHistMax;
		private System.Windows.Forms.Label lHstMax;
		private System.Windows.Forms.TrackBar trkHistMin;
		private System.Windows.Forms.Label lHstMin;
		private System.Windows.Forms.TrackBar trkGamma;
		private System.Windows.Forms.Label lGamma;
		private System.Windows.Forms.TrackBar trkContrast;
		private System.Windows.Forms.Label lContrast;
		private System.Windows.Forms.TrackBar trkBlur;
		private System.Windows.Forms.Label lBlur;
		private System.Windows.Forms.NumericUpDown TStackNum;
		private System.Windows.Forms.ComboBox cStackMethod;
		private System.Windows.Forms.CheckBox chkStack;
		private System.Windows.Forms.Label lFrames;
		/// <summary>
		/// While false, the slider, stack and stack-count handlers skip raising ImagePropChanged,
		/// so programmatic changes in Reset do not fire it. The exposure, zoom, reticle and
		/// checkbox handlers ignore this flag.
		/// </summary>
		private bool sem;
		private System.Windows.Forms.Label lCamExposure;
		private System.Windows.Forms.NumericUpDown TExposure;
		private System.Windows.Forms.Label lZoom;
		private System.Windows.Forms.TrackBar trackZoom;
		private System.Windows.Forms.Button cmdMasterDark;
		/// <summary>
		/// True while the reticle is shown. It starts true in the constructor and only
		/// cmdReticle_Click flips it. Both the button tooltip and the button image follow it.
		/// </summary>
		private bool bReticle;
		private System.Windows.Forms.Button cmdReticle;
		private System.Windows.Forms.Button cmdConfig;
		/// <summary>
		/// The two reticle images are loaded in the constructor. cmdReticle_Click swaps them onto
		/// the button, and until the first click the button keeps its designer image.
		/// </summary>
		private Bitmap imgReticleOn;
		private Bitmap imgReticleOff;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.CheckBox chkInvertDC;
		private System.Windows.Forms.CheckBox chkApplyMDark;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabProcess;
		private System.Windows.Forms.TabPage tabControl;
		private System.Windows.Forms.Button cmdReset;
		/// <summary>
		/// These two check boxes are public fields as well as being wrapped by properties. Outside
		/// code that changes them still goes through their CheckedChanged handlers, which raise
		/// ImagePropChanged.
		/// </summary>
		public System.Windows.Forms.CheckBox chkPoisson;
		public System.Windows.Forms.CheckBox chkAutoHist;
		private MessageServer messages;
		/// <summary>
		/// Polls exposure progress every 100 ms. It is created in code, not added to components.
		/// Only Exposure starts or stops it.
		/// </summary>
		private System.Windows.Forms.Timer exposureProgress;
		/// <summary>
		/// Stays null until the camera setter is called. Only the progress tick reads it, and it
		/// checks for null first.
		/// </summary>
		private RENLALIO.Camera.Camera cam;
		/// <summary>
		/// Disposes the designer container, which holds the tooltip, before the base control is
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer layout with two tab pages. The Control tab holds exposure, stacking, zoom, dark
		/// and reticle controls, and the Process tab holds the histogram, gamma, contrast and blur
		/// sliders. Every event handler is wired here, so handlers exist before the constructor
		/// calls Reset.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UCImageControlMin));
			this.trkHistMax = new System.Windows.Forms.TrackBar();
			this.lHstMax = new System.Windows.Forms.Label();
			this.trkHistMin = new System.Windows.Forms.TrackBar();
			this.lHstMin = new System.Windows.Forms.Label();
			this.trkGamma = new System.Windows.Forms.TrackBar();
			this.lGamma = new System.Windows.Forms.Label();
			this.trkContrast = new System.Windows.Forms.TrackBar();
			this.lContrast = new System.Windows.Forms.Label();
			this.trkBlur = new System.Windows.Forms.TrackBar();
			this.lBlur = new System.Windows.Forms.Label();
			this.TStackNum = new System.Windows.Forms.NumericUpDown();
			this.cStackMethod = new System.Windows.Forms.ComboBox();
			this.chkStack = new System.Windows.Forms.CheckBox();
			this.lFrames = new System.Windows.Forms.Label();
			this.lCamExposure = new System.Windows.Forms.Label();
			this.TExposure = new System.Windows.Forms.NumericUpDown();
			this.lZoom = new System.Windows.Forms.Label();
			this.trackZoom = new System.Windows.Forms.TrackBar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.chkInvertDC = new System.Windows.Forms.CheckBox();
			this.chkApplyMDark = new System.Windows.Forms.CheckBox();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.cmdConfig = new System.Windows.Forms.Button();
			this.cmdMasterDark = new System.Windows.Forms.Button();
			this.cmdReticle = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabControl = new System.Windows.Forms.TabPage();
			this.tabProcess = new System.Windows.Forms.TabPage();
			this.chkAutoHist = new System.Windows.Forms.CheckBox();
			this.chkPoisson = new System.Windows.Forms.CheckBox();
			this.cmdReset = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.trkHistMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkHistMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkGamma)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkContrast)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trkBlur)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TStackNum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TExposure)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackZoom)).BeginInit();
			this.tabControl1.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabProcess.SuspendLayout();
			this.SuspendLayout();
			this.trkHistMax.AutoSize = false;
			this.trkHistMax.Location = new System.Drawing.Point(64, 30);
			this.trkHistMax.Margin = new System.Windows.Forms.Padding(4);
			this.trkHistMax.Maximum = 65535;
			this.trkHistMax.Name = "trkHistMax";
			this.trkHistMax.Size = new System.Drawing.Size(177, 25);
			this.trkHistMax.TabIndex = 10;
			this.trkHistMax.TickFrequency = 3000;
			this.trkHistMax.Value = 65535;
			this.trkHistMax.Scroll += new System.EventHandler(this.trkHistMax_Scroll);
			this.trkHistMax.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkHistMax_MouseUp);
			this.lHstMax.AutoSize = true;
			this.lHstMax.Location = new System.Drawing.Point(0, 33);
			this.lHstMax.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lHstMax.Name = "lHstMax";
			this.lHstMax.Size = new System.Drawing.Size(65, 17);
			this.lHstMax.TabIndex = 9;
			this.lHstMax.Text = "Hist.Max:";
			this.trkHistMin.AutoSize = false;
			this.trkHistMin.Location = new System.Drawing.Point(64, 5);
			this.trkHistMin.Margin = new System.Windows.Forms.Padding(4);
			this.trkHistMin.Maximum = 65535;
			this.trkHistMin.Name = "trkHistMin";
			this.trkHistMin.Size = new System.Drawing.Size(177, 25);
			this.trkHistMin.TabIndex = 7;
			this.trkHistMin.TickFrequency = 3000;
			this.trkHistMin.Scroll += new System.EventHandler(this.trkHistMin_Scroll);
			this.trkHistMin.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkHistMin_MouseUp);
			this.lHstMin.AutoSize = true;
			this.lHstMin.Location = new System.Drawing.Point(0, 10);
			this.lHstMin.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lHstMin.Name = "lHstMin";
			this.lHstMin.Size = new System.Drawing.Size(62, 17);
			this.lHstMin.TabIndex = 6;
			this.lHstMin.Text = "Hist.Min:";
			this.trkGamma.AutoSize = false;
			this.trkGamma.Location = new System.Drawing.Point(64, 53);
			this.trkGamma.Margin = new System.Windows.Forms.Padding(4);
			this.trkGamma.Maximum = 5000;
			this.trkGamma.Name = "trkGamma";
			this.trkGamma.Size = new System.Drawing.Size(177, 25);
			this.trkGamma.TabIndex = 12;
			this.trkGamma.TickFrequency = 200;
			this.trkGamma.Value = 1000;
			this.trkGamma.Scroll += new System.EventHandler(this.trkGamma_Scroll);
			this.trkGamma.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkGamma_MouseUp);
			this.lGamma.AutoSize = true;
			this.lGamma.Location = new System.Drawing.Point(0, 57);
			this.lGamma.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lGamma.Name = "lGamma";
			this.lGamma.Size = new System.Drawing.Size(61, 17);
			this.lGamma.TabIndex = 11;
			this.lGamma.Text = "Gamma:";
			this.trkContrast.AutoSize = false;
			this.trkContrast.Location = new System.Drawing.Point(64, 76);
			this.trkContrast.Margin = new System.Windows.Forms.Padding(4);
			this.trkContrast.Maximum = 1000;
			this.trkContrast.Minimum = -1000;
			this.trkContrast.Name = "trkContrast";
			this.trkContrast.Size = new System.Drawing.Size(177, 25);
			this.trkContrast.TabIndex = 14;
			this.trkContrast.TickFrequency = 100;
			this.trkContrast.Scroll += new System.EventHandler(this.trkContrast_Scroll);
			this.trkContrast.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkContrast_MouseUp);
			this.lContrast.AutoSize = true;
			this.lContrast.Location = new System.Drawing.Point(0, 80);
			this.lContrast.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lContrast.Name = "lContrast";
			this.lContrast.Size = new System.Drawing.Size(65, 17);
			this.lContrast.TabIndex = 13;
			this.lContrast.Text = "Contrast:";
			this.trkBlur.AutoSize = false;
			this.trkBlur.Location = new System.Drawing.Point(64, 100);
			this.trkBlur.Margin = new System.Windows.Forms.Padding(4);
			this.trkBlur.Maximum = 500;
			this.trkBlur.Name = "trkBlur";
			this.trkBlur.Size = new System.Drawing.Size(175, 25);
			this.trkBlur.TabIndex = 16;
			this.trkBlur.TickFrequency = 40;
			this.trkBlur.Scroll += new System.EventHandler(this.trkBlur_Scroll);
			this.trkBlur.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkBlur_MouseUp);
			this.lBlur.AutoSize = true;
			this.lBlur.Location = new System.Drawing.Point(0, 103);
			this.lBlur.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lBlur.Name = "lBlur";
			this.lBlur.Size = new System.Drawing.Size(37, 17);
			this.lBlur.TabIndex = 15;
			this.lBlur.Text = "Blur:";
			this.TStackNum.Location = new System.Drawing.Point(143, 2);
			this.TStackNum.Margin = new System.Windows.Forms.Padding(4);
			this.TStackNum.Minimum = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.TStackNum.Name = "TStackNum";
			this.TStackNum.Size = new System.Drawing.Size(48, 22);
			this.TStackNum.TabIndex = 20;
			this.TStackNum.Value = new decimal(new int[] {
			2,
			0,
			0,
			0});
			this.TStackNum.ValueChanged += new System.EventHandler(this.TStackNum_ValueChanged);
			this.cStackMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cStackMethod.FormattingEnabled = true;
			this.cStackMethod.Items.AddRange(new object[] {
			"promediar",
			"sumar"});
			this.cStackMethod.Location = new System.Drawing.Point(29, 2);
			this.cStackMethod.Margin = new System.Windows.Forms.Padding(4);
			this.cStackMethod.Name = "cStackMethod";
			this.cStackMethod.Size = new System.Drawing.Size(108, 24);
			this.cStackMethod.TabIndex = 19;
			this.cStackMethod.SelectedIndexChanged += new System.EventHandler(this.cStackMethod_SelectedIndexChanged);
			this.chkStack.AutoSize = true;
			this.chkStack.Location = new System.Drawing.Point(5, 6);
			this.chkStack.Margin = new System.Windows.Forms.Padding(4);
			this.chkStack.Name = "chkStack";
			this.chkStack.Size = new System.Drawing.Size(18, 17);
			this.chkStack.TabIndex = 18;
			this.chkStack.UseVisualStyleBackColor = true;
			this.chkStack.CheckedChanged += new System.EventHandler(this.chkStack_CheckedChanged);
			this.lFrames.AutoSize = true;
			this.lFrames.Location = new System.Drawing.Point(188, 5);
			this.lFrames.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lFrames.Name = "lFrames";
			this.lFrames.Size = new System.Drawing.Size(51, 17);
			this.lFrames.TabIndex = 17;
			this.lFrames.Text = "frames";
			this.lCamExposure.AutoSize = true;
			this.lCamExposure.Location = new System.Drawing.Point(-1, 32);
			this.lCamExposure.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lCamExposure.Name = "lCamExposure";
			this.lCamExposure.Size = new System.Drawing.Size(79, 17);
			this.lCamExposure.TabIndex = 22;
			this.lCamExposure.Text = "Exposición:";
			this.TExposure.DecimalPlaces = 2;
			this.TExposure.Increment = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.TExposure.Location = new System.Drawing.Point(81, 30);
			this.TExposure.Margin = new System.Windows.Forms.Padding(4);
			this.TExposure.Maximum = new decimal(new int[] {
			7200,
			0,
			0,
			0});
			this.TExposure.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.TExposure.Name = "TExposure";
			this.TExposure.Size = new System.Drawing.Size(68, 22);
			this.TExposure.TabIndex = 21;
			this.TExposure.Value = new decimal(new int[] {
			1,
			0,
			0,
			65536});
			this.TExposure.ValueChanged += new System.EventHandler(this.TExposure_ValueChanged);
			this.TExposure.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TExposure_KeyUp);
			this.lZoom.AutoSize = true;
			this.lZoom.Location = new System.Drawing.Point(-1, 108);
			this.lZoom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lZoom.Name = "lZoom";
			this.lZoom.Size = new System.Drawing.Size(48, 17);
			this.lZoom.TabIndex = 81;
			this.lZoom.Text = "Zoom:";
			this.trackZoom.AutoSize = false;
			this.trackZoom.LargeChange = 1;
			this.trackZoom.Location = new System.Drawing.Point(39, 103);
			this.trackZoom.Margin = new System.Windows.Forms.Padding(4);
			this.trackZoom.Maximum = 4;
			this.trackZoom.Minimum = 1;
			this.trackZoom.Name = "trackZoom";
			this.trackZoom.Size = new System.Drawing.Size(53, 26);
			this.trackZoom.TabIndex = 82;
			this.trackZoom.Value = 1;
			this.trackZoom.Scroll += new System.EventHandler(this.trackZoom_Scroll);
			this.trackZoom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackZoom_MouseUp);
			this.chkInvertDC.AutoSize = true;
			this.chkInvertDC.Location = new System.Drawing.Point(0, 79);
			this.chkInvertDC.Margin = new System.Windows.Forms.Padding(4);
			this.chkInvertDC.Name = "chkInvertDC";
			this.chkInvertDC.Size = new System.Drawing.Size(125, 21);
			this.chkInvertDC.TabIndex = 87;
			this.chkInvertDC.Text = "Invertir eje Dec";
			this.chkInvertDC.UseVisualStyleBackColor = true;
			this.chkInvertDC.CheckedChanged += new System.EventHandler(this.chkInvertDC_CheckedChanged);
			this.chkApplyMDark.AutoSize = true;
			this.chkApplyMDark.Location = new System.Drawing.Point(0, 59);
			this.chkApplyMDark.Margin = new System.Windows.Forms.Padding(4);
			this.chkApplyMDark.Name = "chkApplyMDark";
			this.chkApplyMDark.Size = new System.Drawing.Size(118, 21);
			this.chkApplyMDark.TabIndex = 88;
			this.chkApplyMDark.Text = "Aplicar MDark";
			this.chkApplyMDark.UseVisualStyleBackColor = true;
			this.chkApplyMDark.CheckedChanged += new System.EventHandler(this.chkApplyMDark_CheckedChanged);
			this.progress.Location = new System.Drawing.Point(155, 30);
			this.progress.Margin = new System.Windows.Forms.Padding(4);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(80, 25);
			this.progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progress.TabIndex = 89;
			this.cmdConfig.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdConfig.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdConfig.Image = ((System.Drawing.Image)(resources.GetObject("cmdConfig.Image")));
			this.cmdConfig.Location = new System.Drawing.Point(197, 103);
			this.cmdConfig.Margin = new System.Windows.Forms.Padding(4);
			this.cmdConfig.Name = "cmdConfig";
			this.cmdConfig.Size = new System.Drawing.Size(35, 32);
			this.cmdConfig.TabIndex = 85;
			this.cmdConfig.Click += new System.EventHandler(this.cmdConfig_Click);
			this.cmdMasterDark.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdMasterDark.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdMasterDark.Image = global::WelnoDex.Properties.Resources.page_video;
			this.cmdMasterDark.Location = new System.Drawing.Point(160, 103);
			this.cmdMasterDark.Margin = new System.Windows.Forms.Padding(4);
			this.cmdMasterDark.Name = "cmdMasterDark";
			this.cmdMasterDark.Size = new System.Drawing.Size(35, 32);
			this.cmdMasterDark.TabIndex = 84;
			this.cmdMasterDark.Click += new System.EventHandler(this.cmdMasterDark_Click);
			this.cmdReticle.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdReticle.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdReticle.Image = ((System.Drawing.Image)(resources.GetObject("cmdReticle.Image")));
			this.cmdReticle.Location = new System.Drawing.Point(123, 103);
			this.cmdReticle.Margin = new System.Windows.Forms.Padding(4);
			this.cmdReticle.Name = "cmdReticle";
			this.cmdReticle.Size = new System.Drawing.Size(35, 32);
			this.cmdReticle.TabIndex = 83;
			this.cmdReticle.Click += new System.EventHandler(this.cmdReticle_Click);
			this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
			this.tabControl1.Controls.Add(this.tabControl);
			this.tabControl1.Controls.Add(this.tabProcess);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(253, 199);
			this.tabControl1.TabIndex = 92;
			this.tabControl.Controls.Add(this.cmdConfig);
			this.tabControl.Controls.Add(this.cmdMasterDark);
			this.tabControl.Controls.Add(this.cmdReticle);
			this.tabControl.Controls.Add(this.trackZoom);
			this.tabControl.Controls.Add(this.TExposure);
			this.tabControl.Controls.Add(this.TStackNum);
			this.tabControl.Controls.Add(this.cStackMethod);
			this.tabControl.Controls.Add(this.chkApplyMDark);
			this.tabControl.Controls.Add(this.lZoom);
			this.tabControl.Controls.Add(this.chkInvertDC);
			this.tabControl.Controls.Add(this.progress);
			this.tabControl.Controls.Add(this.lFrames);
			this.tabControl.Controls.Add(this.chkStack);
			this.tabControl.Controls.Add(this.lCamExposure);
			this.tabControl.Location = new System.Drawing.Point(4, 28);
			this.tabControl.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Size = new System.Drawing.Size(245, 167);
			this.tabControl.TabIndex = 1;
			this.tabControl.Text = "Control";
			this.tabControl.UseVisualStyleBackColor = true;
			this.tabProcess.Controls.Add(this.chkAutoHist);
			this.tabProcess.Controls.Add(this.chkPoisson);
			this.tabProcess.Controls.Add(this.cmdReset);
			this.tabProcess.Controls.Add(this.lHstMin);
			this.tabProcess.Controls.Add(this.trkHistMin);
			this.tabProcess.Controls.Add(this.trkBlur);
			this.tabProcess.Controls.Add(this.lHstMax);
			this.tabProcess.Controls.Add(this.lBlur);
			this.tabProcess.Controls.Add(this.trkHistMax);
			this.tabProcess.Controls.Add(this.trkContrast);
			this.tabProcess.Controls.Add(this.lGamma);
			this.tabProcess.Controls.Add(this.lContrast);
			this.tabProcess.Controls.Add(this.trkGamma);
			this.tabProcess.Location = new System.Drawing.Point(4, 28);
			this.tabProcess.Margin = new System.Windows.Forms.Padding(0);
			this.tabProcess.Name = "tabProcess";
			this.tabProcess.Size = new System.Drawing.Size(245, 167);
			this.tabProcess.TabIndex = 0;
			this.tabProcess.Text = "Process";
			this.tabProcess.UseVisualStyleBackColor = true;
			this.chkAutoHist.AutoSize = true;
			this.chkAutoHist.Location = new System.Drawing.Point(7, 143);
			this.chkAutoHist.Margin = new System.Windows.Forms.Padding(4);
			this.chkAutoHist.Name = "chkAutoHist";
			this.chkAutoHist.Size = new System.Drawing.Size(87, 21);
			this.chkAutoHist.TabIndex = 95;
			this.chkAutoHist.Text = "Auto Hist";
			this.chkAutoHist.UseVisualStyleBackColor = true;
			this.chkAutoHist.CheckedChanged += new System.EventHandler(this.chkAutoHist_CheckedChanged);
			this.chkPoisson.AutoSize = true;
			this.chkPoisson.Location = new System.Drawing.Point(7, 123);
			this.chkPoisson.Margin = new System.Windows.Forms.Padding(4);
			this.chkPoisson.Name = "chkPoisson";
			this.chkPoisson.Size = new System.Drawing.Size(138, 21);
			this.chkPoisson.TabIndex = 94;
			this.chkPoisson.Text = "Remove hot pixel";
			this.chkPoisson.UseVisualStyleBackColor = true;
			this.chkPoisson.CheckedChanged += new System.EventHandler(this.chk3x3Median_CheckedChanged);
			this.cmdReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdReset.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdReset.Image = ((System.Drawing.Image)(resources.GetObject("cmdReset.Image")));
			this.cmdReset.Location = new System.Drawing.Point(192, 123);
			this.cmdReset.Margin = new System.Windows.Forms.Padding(4);
			this.cmdReset.Name = "cmdReset";
			this.cmdReset.Size = new System.Drawing.Size(35, 32);
			this.cmdReset.TabIndex = 93;
			this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.tabControl1);
			base.Margin = new System.Windows.Forms.Padding(0);
			base.Name = "UCImageControlMin";
			base.Size = new System.Drawing.Size(253, 198);
			((System.ComponentModel.ISupportInitialize)(this.trkHistMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkHistMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkGamma)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkContrast)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trkBlur)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TStackNum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TExposure)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackZoom)).EndInit();
			this.tabControl1.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabControl.PerformLayout();
			this.tabProcess.ResumeLayout(false);
			this.tabProcess.PerformLayout();
			base.ResumeLayout(false);
		}
        /// <summary>
        /// The order of steps matters. Controls are built first, then the timer, and then Reset
        /// runs with sem false so defaults are written silently. After that the reticle images and
        /// the message server are created, so SetUILanguage and cmdReticle_Click need a fully
        /// constructed control.
        /// </summary>
        public UCImageControlMin()
		{
			this.InitializeComponent();
			// A full bar means no exposure is in progress.
			this.progress.Value = 100;
			this.progress.Refresh();
			exposureProgress = new Timer();
			exposureProgress.Interval = 100;
			exposureProgress.Tick += new EventHandler(this.exposureProgress_Tick);
			this.sem = false;
			// Runs before any handler is attached, so no ImagePropChanged is raised here.
			this.Reset();
			this.sem = true;
			this.bReticle = true;
			Assembly assem = Assembly.GetExecutingAssembly();
			// Names must match the embedded resource names exactly; a missing resource yields a
			// null stream and the Bitmap constructor then throws.
			this.imgReticleOff = new Bitmap(assem.GetManifestResourceStream("WelnoDex.img.cmdDsblReticle.png"));
			this.imgReticleOn = new Bitmap(assem.GetManifestResourceStream("WelnoDex.img.cmdReticle.png"));
			this.messages = new MessageServer();
		}
		/// <summary>
		/// Switches the message server to the given language and relabels every control and
		/// tooltip. The reticle tooltip is chosen from the current bReticle, so it matches whether
		/// the reticle is currently shown or hidden.
		/// </summary>
		public void SetUILanguage(string language)
		{
			this.messages.Language = language;
			this.toolTip1.SetToolTip(this.cmdMasterDark, this.messages.getString("_camCtrl_MasterDark"));
			if (this.bReticle)
			{
				this.toolTip1.SetToolTip(this.cmdReticle, this.messages.getString("_camCtrl_HideReticle"));
			}
			else
			{
				this.toolTip1.SetToolTip(this.cmdReticle, this.messages.getString("_camCtrl_ShowReticle"));
			}
			this.chkInvertDC.Text = this.messages.getString("_cfgLX_InvertDec");
			this.chkApplyMDark.Text = this.messages.getString("_cfgLX_MD");
			this.chkStack.Text = this.messages.getString("_camCtrl_Stack");
			this.toolTip1.SetToolTip(this.cmdConfig, this.messages.getString("_camCtrl_LXConfig"));
			this.toolTip1.SetToolTip(this.cmdReset, this.messages.getString("_camCtrl_Reset"));
			this.lCamExposure.Text = this.messages.getString("_camCtrl_Exposure");
			// Clearing drops the selection; setting Text to the first entry selects index 0 again,
			// so StackMode reads Average after a language change.
			this.cStackMethod.Items.Clear();
			this.cStackMethod.Items.Add(this.messages.getString("_camCtrl_Prom"));
			this.cStackMethod.Items.Add(this.messages.getString("_camCtrl_Sum"));
			this.cStackMethod.Text = this.messages.getString("_camCtrl_Prom");
			this.lHstMin.Text = this.messages.getString("CamProcHstMin") + ":";
			this.lHstMax.Text = this.messages.getString("CamProcHstMax") + ":";
			this.lGamma.Text = this.messages.getString("CamProcGamma") + ":";
			this.lContrast.Text = this.messages.getString("CamProcContrast") + ":";
			this.lBlur.Text = this.messages.getString("CamProcBlur") + ":";
			this.chkAutoHist.Text = this.messages.getString("CamProcAutoHist");
			this.chkPoisson.Text = this.messages.getString("CamProcPoisson");
			this.tabControl.Text = this.messages.getString("CamControl");
			this.tabProcess.Text = this.messages.getString("CamProcess");
			this.lFrames.Text = this.messages.getString("CamFrames");
			this.lZoom.Text = this.messages.getString("CamZoom");
		}
		/// <summary>
		/// Ranges from 1 to 4, which are the track's bounds.
		/// </summary>
		public int Zoom
		{
			get
			{
				return this.trackZoom.Value;
			}
		}
		public bool ShowReticle
		{
			get
			{
				return this.bReticle;
			}
		}
		public int ExposureTime
		{
			get
			{
				// The box holds seconds, callers use milliseconds: 0.25 s reads as 250. The setter
				// throws outside the box range of 0.01..7200 s.
				return (int)(this.TExposure.Value * 1000m);
			}
			set
			{
				// Converts milliseconds to seconds, so 250 becomes 0.25. When the value actually
				// changes, ValueChanged runs Exposure, which raises ImagePropChanged and may start
				// the progress timer.
				this.TExposure.Value = (decimal)(value / 1000.0);
			}
		}
		/// <summary>
		/// Example: setting 0.5 stores 32767, which reads back as about 0.49998. Setting the value
		/// from code raises no event, because these sliders report only on MouseUp.
		/// </summary>
		public float HistMin
		{
			get
			{
				// Track range 0..65535 maps to 0 up to just under 1. The setter expects 0..1;
				// values outside make the TrackBar throw ArgumentOutOfRangeException.
				return this.trkHistMin.Value / 65536f;
			}
			set
			{
				this.trkHistMin.Value = (int)(value * 65535f);
			}
		}
		/// <summary>
		/// Uses the same scaling as HistMin. The two sliders are independent of each other.
		/// </summary>
		public float HistMax
		{
			get
			{
				return this.trkHistMax.Value / 65536f;
			}
			set
			{
				this.trkHistMax.Value = (int)(value * 65535f);
			}
		}
		public float Gamma
		{
			get
			{
				// 1000 on the track is gamma 1.0; range 0..5.
				return this.trkGamma.Value / 1000f;
			}
		}
		public float Contrast
		{
			get
			{
				// Track -1000..1000 maps to -100..100.
				return this.trkContrast.Value / 10f;
			}
		}
		public float Blur
		{
			get
			{
				// Track 0..500 maps to 0..5; the tooltip shows the raw track value.
				return this.trkBlur.Value / 100f;
			}
		}
		public eCameraStackMode StackMode
		{
			get
			{
				// Any index other than 0, including -1 with nothing selected, reads as Sum.
				if (this.cStackMethod.SelectedIndex != 0)
				{
					return eCameraStackMode.StackSum;
				}
				return eCameraStackMode.StackMean;
			}
		}
		public bool Stack
		{
			get
			{
				return this.chkStack.Checked;
			}
		}
		/// <summary>
		/// Lies between 2 and 100, given the designer minimum and the control's default maximum.
		/// </summary>
		public int StackFrames
		{
			get
			{
				return (int)this.TStackNum.Value;
			}
		}
		public double InvertDC
		{
			get
			{
				// Returned as a sign multiplier; the setter checks the box only for negative
				// values, so zero leaves it unchecked.
				if (!this.chkInvertDC.Checked)
				{
					return 1.0;
				}
				return -1.0;
			}
			// When the checked state changes, its handler raises ImagePropChanged with no sem
			// check.
			set
			{
				this.chkInvertDC.Checked = (value < 0.0);
			}
		}
		public bool ApplyMDark
		{
			get
			{
				return this.chkApplyMDark.Checked;
			}
			// Like the RemoveHotPixels and AutoHist setters, this raises ImagePropChanged through
			// the check box handler whenever the value changes.
			set
			{
				this.chkApplyMDark.Checked = value;
			}
		}
		public bool RemoveHotPixels
		{
			get
			{
				return this.chkPoisson.Checked;
			}
			set
			{
				this.chkPoisson.Checked = value;
			}
		}
		public bool AutoHist
		{
			get
			{
				return this.chkAutoHist.Checked;
			}
			set
			{
				this.chkAutoHist.Checked = value;
			}
		}
		/// <summary>
		/// Write-only. The camera is used only by exposureProgress_Tick to read state, start time
		/// and duration.
		/// </summary>
		public RENLALIO.Camera.Camera camera
		{
			set
			{
				this.cam = value;
			}
		}
		/// <summary>
		/// The tooltip shows the raw track value while dragging. The event is held back until
		/// MouseUp, so one drag raises it only once.
		/// </summary>
		private void trkHistMin_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trkHistMin, this.trkHistMin.Value.ToString());
		}
		private void trkHistMin_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				// With no subscriber the event is null and invoking it throws; the empty catch
				// absorbs that and any subscriber exception. Every raise in this class follows
				// this pattern.
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void trkHistMax_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trkHistMax, this.trkHistMax.Value.ToString());
		}
		private void trkHistMax_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// The tooltip shows the scaled gamma, the same value the Gamma property returns.
		/// </summary>
		private void trkGamma_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trkGamma, (this.trkGamma.Value / 1000f).ToString());
		}
		private void trkGamma_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// The tooltip shows the value as Contrast returns it, so track 250 shows 25.
		/// </summary>
		private void trkContrast_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trkContrast, (this.trkContrast.Value / 10f).ToString());
		}
		private void trkContrast_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void trkBlur_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trkBlur, this.trkBlur.Value.ToString());
		}
		private void trkBlur_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void chkStack_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void cStackMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Because Reset changes this value from 2 to 5, sem must already be false at that point or
		/// the change would raise the event.
		/// </summary>
		private void TStackNum_ValueChanged(object sender, EventArgs e)
		{
			if (!this.sem)
			{
				return;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void TExposure_ValueChanged(object sender, EventArgs e)
		{
			this.Exposure();
		}
		/// <summary>
		/// Writes the value to the console and runs Exposure on every key release. A typed edit
		/// therefore raises ImagePropChanged even when Value is unchanged, and again through
		/// ValueChanged if it did change.
		/// </summary>
		private void TExposure_KeyUp(object sender, KeyEventArgs e)
		{
			Console.WriteLine(this.TExposure.Value.ToString());
			this.Exposure();
		}
		/// <summary>
		/// This is shared by the value-change and key handlers. It notifies subscribers, then picks
		/// the spin step, then starts or stops the progress timer.
		/// </summary>
		private void Exposure()
		{
			try
			{
				// Subscribers are notified before the increment and timer are adjusted.
				this.ImagePropChanged(this);
			}
			catch
			{
			}
			// Below 0.1 s the spinner steps by 0.01 s so the 0.01 s minimum stays reachable.
			if (this.TExposure.Value < 0.1m)
			{
				this.TExposure.Increment = 0.01m;
			}
			else
			{
				this.TExposure.Increment = 0.1m;
			}
			// Progress is tracked only for exposures longer than 0.1 s; at 0.1 s or less the timer
			// stops and the bar shows full.
			if (this.TExposure.Value > 0.1m)
			{
				this.exposureProgress.Start();
				return;
			}
			this.exposureProgress.Stop();
			this.progress.Value = 100;
			this.progress.Refresh();
		}
		/// <summary>
		/// Raises on every scroll step as well as on mouse release, with no sem check.
		/// </summary>
		private void trackZoom_Scroll(object sender, EventArgs e)
		{
			this.toolTip1.SetToolTip(this.trackZoom, this.trackZoom.Value.ToString());
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// A drag that changes the value raises the event once per Scroll step and once more here
		/// on release.
		/// </summary>
		private void trackZoom_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Reset writes its defaults without the sem-guarded raises, and then a single event is
		/// raised here. chkAutoHist has no sem check, so unchecking it during Reset raises one
		/// extra event.
		/// </summary>
		private void cmdReset_Click(object sender, EventArgs e)
		{
			this.Reset();
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Only raises MasterDark. The control takes no other action for this button.
		/// </summary>
		private void cmdMasterDark_Click(object sender, EventArgs e)
		{
			try
			{
				this.MasterDark(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// The order of steps is: flip the flag, swap the image, notify subscribers, then update
		/// the tooltip to match the new state.
		/// </summary>
		private void cmdReticle_Click(object sender, EventArgs e)
		{
			this.bReticle = !this.bReticle;
			if (this.bReticle)
			{
				// While the reticle is shown the button carries the "off" image, offering to hide
				// it.
				this.cmdReticle.Image = this.imgReticleOff;
			}
			else
			{
				this.cmdReticle.Image = this.imgReticleOn;
			}
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
			if (this.bReticle)
			{
				this.toolTip1.SetToolTip(this.cmdReticle, this.messages.getString("_camCtrl_HideReticle"));
				return;
			}
			this.toolTip1.SetToolTip(this.cmdReticle, this.messages.getString("_camCtrl_ShowReticle"));
		}
		/// <summary>
		/// Only raises CameraSettings with this control as the argument.
		/// </summary>
		private void cmdConfig_Click(object sender, EventArgs e)
		{
			try
			{
				this.CameraSettings(this);
			}
			catch
			{
			}
		}
		private void chkInvertDC_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void chkApplyMDark_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void chk3x3Median_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		private void chkAutoHist_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.ImagePropChanged(this);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Restores only the processing sliders, the stack settings and AutoHist. Exposure, zoom,
		/// reticle, Dec inversion, master dark and hot-pixel removal keep their values. sem is
		/// cleared for the duration so the guarded handlers stay silent.
		/// </summary>
		private void Reset()
		{
			this.sem = false;
			this.trkHistMin.Value = 0;
			this.trkHistMax.Value = 65535;
			this.trkGamma.Value = 1000;
			this.trkContrast.Value = 0;
			this.trkBlur.Value = 0;
			this.chkStack.Checked = false;
			this.chkAutoHist.Checked = false;
			// Resets to 5 frames, not the designer value of 2; the control's minimum is 2.
			this.TStackNum.Value = 5m;
			this.cStackMethod.SelectedIndex = 0;
			this.sem = true;
		}
		public void synkexposure(double percent)
		{
		}
		/// <summary>
		/// Raised by most user edits, always with this control as the argument. The empty catch
		/// around each raise hides both a missing subscriber and subscriber exceptions.
		/// </summary>
		public event PropChanged ImagePropChanged;
		/// <summary>
		/// Raised only by cmdMasterDark_Click.
		/// </summary>
		public event MasterDarkEvent MasterDark;
		/// <summary>
		/// Raised only by cmdConfig_Click.
		/// </summary>
		public event CameraSettingsEvent CameraSettings;
		/// <summary>
		/// Fires every 100 ms while the timer runs. Nothing here stops the timer, so polling
		/// continues until Exposure sees a value of 0.1 s or less.
		/// </summary>
		private void exposureProgress_Tick(object sender, EventArgs e)
		{
			// Updates only while connected and exposing; otherwise the bar keeps its last value.
			if (this.cam != null && this.cam.IsConnected)
			{
				eCameraStatus cameraState = this.cam.CameraState;
				if (cameraState == eCameraStatus.CameraExposing)
				{
					TimeSpan elapsed = DateTime.Now.Subtract(this.cam.LastStartTime);
					// Remaining time as a share of the last exposure, turned into elapsed percent.
					// Example: 2000 ms exposure, 500 ms elapsed gives (1500 * 100 / 2000) = 75
					// remaining, so 25. Past the end the share goes negative, num exceeds 100 and
					// the clamp below holds it at 100.
					int num = 100 - (int)Math.Min(100.0, (this.cam.LastExposureDuration - elapsed.TotalMilliseconds) * 100.0 / this.cam.LastExposureDuration);
					this.progress.Value = Math.Max(0, Math.Min(100, num));
					this.progress.Refresh();
				}
			}
		}
	}
}
