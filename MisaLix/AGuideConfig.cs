/*
 * Autoguiding settings dialog built on Windows Forms. A caller assigns ConfigOptions, which
 * snapshots the options, and calls SetGuider so the load handler can fill the controller list from
 * devices. Options2Screeen then copies the stored values into the controls. From that point each
 * change handler edits the shared configoptions object directly, and binit keeps the controller
 * handler quiet while the form is being filled. Picking another controller updates GuideMode and
 * raises UserChangeGuider, and the PPST4 button raises ConfigPPST4.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using RENLALIO.Devices;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix
{
	/// <summary>
	/// Settings dialog for autoguiding. Every control writes straight into configoptions as it
	/// changes. Accept saves those values, and cancel copies the snapshot back.
	/// </summary>
	public class AGuideConfig : System.Windows.Forms.Form
	{
		/// <summary>
		/// Container that owns the image list created in InitializeComponent. Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.TrackBar TDecResist;
		private System.Windows.Forms.Label lDecResist;
		private System.Windows.Forms.GroupBox gGuideParam;
		private System.Windows.Forms.GroupBox gDec;
		private System.Windows.Forms.NumericUpDown TDZDCMinus;
		private System.Windows.Forms.NumericUpDown TDZDCPlus;
		private System.Windows.Forms.GroupBox gAR;
		private System.Windows.Forms.NumericUpDown TDZAR;
		private System.Windows.Forms.Label lMaxPulseRA;
		private System.Windows.Forms.NumericUpDown TGuideMaxPulseRA;
		private System.Windows.Forms.Label lGuideFrecuency;
		private System.Windows.Forms.NumericUpDown TGuideFrequency;
		internal System.Windows.Forms.ImageList ImageList1;
		private System.Windows.Forms.ComboBox cReadOutMode;
		private System.Windows.Forms.Label lReadMode;
		private System.Windows.Forms.GroupBox gController;
		private System.Windows.Forms.Button cmdCASCOMConfig;
		private System.Windows.Forms.ComboBox cGuiderController;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdPPST4Config;
		private System.Windows.Forms.Label lMinPulseRA;
		private System.Windows.Forms.NumericUpDown TGuideMinPulseRA;
		private System.Windows.Forms.Label lGuideFreqRead;
		private System.Windows.Forms.NumericUpDown TReadOutLapse;
		private System.Windows.Forms.NumericUpDown TDecBacklash;
		private System.Windows.Forms.CheckBox chkARMargin;
		private System.Windows.Forms.CheckBox chkDecMarginPlus;
		private System.Windows.Forms.CheckBox chkDecMarginMinus;
		private System.Windows.Forms.GroupBox gCalibration;
		private System.Windows.Forms.CheckBox chkDecBacklash;
		private System.Windows.Forms.NumericUpDown TRACalibCicles;
		private System.Windows.Forms.Label lCalibCicles;
		private System.Windows.Forms.CheckBox chkDualAxisCalib;
		private System.Windows.Forms.NumericUpDown TPulseTRA;
		private System.Windows.Forms.Label lCalibPulseT;
		private System.Windows.Forms.Label lAR;
		private System.Windows.Forms.Label lDec;
		private System.Windows.Forms.NumericUpDown TDecCalibCicles;
		private System.Windows.Forms.Label lDec2;
		private System.Windows.Forms.Label lAR2;
		private System.Windows.Forms.NumericUpDown TPulseTDec;
		private System.Windows.Forms.Label lMaxPulseDec;
		private System.Windows.Forms.NumericUpDown TGuideMaxPulseDec;
		private System.Windows.Forms.NumericUpDown TGuideMinPulseDec;
		private System.Windows.Forms.Label lMinPulseDec;
		private System.Windows.Forms.Label lVEPCount;
		private System.Windows.Forms.NumericUpDown TVecCount;
		#region ATRIBUTOS
		/// <summary>
		/// The caller's options object, edited in place by every handler. Accept and cancel both
		/// act on this same instance.
		/// </summary>
		private RENLALIO.ProgramOptions configoptions;
		/// <summary>
		/// Copy made by the ConfigOptions setter. Only cancel reads it, to restore configoptions.
		/// </summary>
		private RENLALIO.ProgramOptions originaloptions;
		/// <summary>
		/// True while the form is being filled. While it is set, the controller combo handler
		/// ignores changes.
		/// </summary>
		private bool binit;
		/// <summary>
		/// Taken from devices.GuiderList at load. Combo positions index into it through GetByIndex.
		/// </summary>
		private SortedList guiderlist;

		/// <summary>
		/// Backing delegate for UserChangeGuider. The event accessors swap it atomically.
		/// </summary>
		private ChangeGuiderEvent h;
		/// <summary>
		/// Backing delegate for ConfigPPST4. The PPST4 button invokes it with no arguments.
		/// </summary>
		private PPST4Config j;
		/// <summary>
		/// Driver reference from SetGuider. The ASCOM button does nothing while it is null.
		/// </summary>
		private GuiderInterface guider;
		private String gudierid;
		/// <summary>
		/// Device registry from SetGuider, read once in the load handler.
		/// </summary>
		private RENLALIO.Devices.Devices devices;
		#endregion

		/// <summary>
		/// Disposes the designer container, and the image list with it, only when disposing is
		/// true. Form then releases the rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Builds and lays out all controls and wires each ValueChanged, CheckedChanged, Click,
		/// SelectedIndexChanged and MouseUp event to its handler. Designer values such as 1000 for
		/// the calibration pulses are overwritten by Options2Screeen.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AGuideConfig));
			this.gGuideParam = new System.Windows.Forms.GroupBox();
			this.gCalibration = new System.Windows.Forms.GroupBox();
			this.lDecResist = new System.Windows.Forms.Label();
			this.TDecResist = new System.Windows.Forms.TrackBar();
			this.TPulseTRA = new System.Windows.Forms.NumericUpDown();
			this.lAR2 = new System.Windows.Forms.Label();
			this.lAR = new System.Windows.Forms.Label();
			this.TRACalibCicles = new System.Windows.Forms.NumericUpDown();
			this.lDec2 = new System.Windows.Forms.Label();
			this.TPulseTDec = new System.Windows.Forms.NumericUpDown();
			this.lDec = new System.Windows.Forms.Label();
			this.TDecCalibCicles = new System.Windows.Forms.NumericUpDown();
			this.lCalibPulseT = new System.Windows.Forms.Label();
			this.chkDualAxisCalib = new System.Windows.Forms.CheckBox();
			this.lCalibCicles = new System.Windows.Forms.Label();
			this.chkDecBacklash = new System.Windows.Forms.CheckBox();
			this.TDecBacklash = new System.Windows.Forms.NumericUpDown();
			this.lGuideFreqRead = new System.Windows.Forms.Label();
			this.TReadOutLapse = new System.Windows.Forms.NumericUpDown();
			this.gAR = new System.Windows.Forms.GroupBox();
			this.lVEPCount = new System.Windows.Forms.Label();
			this.TVecCount = new System.Windows.Forms.NumericUpDown();
			this.chkARMargin = new System.Windows.Forms.CheckBox();
			this.TDZAR = new System.Windows.Forms.NumericUpDown();
			this.lMaxPulseRA = new System.Windows.Forms.Label();
			this.TGuideMaxPulseRA = new System.Windows.Forms.NumericUpDown();
			this.TGuideMinPulseRA = new System.Windows.Forms.NumericUpDown();
			this.lMinPulseRA = new System.Windows.Forms.Label();
			this.cReadOutMode = new System.Windows.Forms.ComboBox();
			this.lReadMode = new System.Windows.Forms.Label();
			this.gDec = new System.Windows.Forms.GroupBox();
			this.lMaxPulseDec = new System.Windows.Forms.Label();
			this.TGuideMaxPulseDec = new System.Windows.Forms.NumericUpDown();
			this.TGuideMinPulseDec = new System.Windows.Forms.NumericUpDown();
			this.lMinPulseDec = new System.Windows.Forms.Label();
			this.chkDecMarginPlus = new System.Windows.Forms.CheckBox();
			this.chkDecMarginMinus = new System.Windows.Forms.CheckBox();
			this.TDZDCPlus = new System.Windows.Forms.NumericUpDown();
			this.TDZDCMinus = new System.Windows.Forms.NumericUpDown();
			this.lGuideFrecuency = new System.Windows.Forms.Label();
			this.TGuideFrequency = new System.Windows.Forms.NumericUpDown();
			this.ImageList1 = new System.Windows.Forms.ImageList(this.components);
			this.gController = new System.Windows.Forms.GroupBox();
			this.cmdPPST4Config = new System.Windows.Forms.Button();
			this.cmdCASCOMConfig = new System.Windows.Forms.Button();
			this.cGuiderController = new System.Windows.Forms.ComboBox();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdOK = new System.Windows.Forms.Button();
			this.gGuideParam.SuspendLayout();
			this.gCalibration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TDecResist)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TPulseTRA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TRACalibCicles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TPulseTDec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TDecCalibCicles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TDecBacklash)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TReadOutLapse)).BeginInit();
			this.gAR.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TVecCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZAR)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMaxPulseRA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMinPulseRA)).BeginInit();
			this.gDec.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMaxPulseDec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMinPulseDec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZDCPlus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZDCMinus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideFrequency)).BeginInit();
			this.gController.SuspendLayout();
			this.SuspendLayout();
			// 
			// gGuideParam
			// 
			this.gGuideParam.Controls.Add(this.gCalibration);
			this.gGuideParam.Controls.Add(this.lGuideFreqRead);
			this.gGuideParam.Controls.Add(this.TReadOutLapse);
			this.gGuideParam.Controls.Add(this.gAR);
			this.gGuideParam.Controls.Add(this.cReadOutMode);
			this.gGuideParam.Controls.Add(this.lReadMode);
			this.gGuideParam.Controls.Add(this.gDec);
			this.gGuideParam.Controls.Add(this.lGuideFrecuency);
			this.gGuideParam.Controls.Add(this.TGuideFrequency);
			this.gGuideParam.Location = new System.Drawing.Point(12, 85);
			this.gGuideParam.Name = "gGuideParam";
			this.gGuideParam.Size = new System.Drawing.Size(328, 331);
			this.gGuideParam.TabIndex = 60;
			this.gGuideParam.TabStop = false;
			this.gGuideParam.Text = "Parámetros";
			// 
			// gCalibration
			// 
			this.gCalibration.Controls.Add(this.lDecResist);
			this.gCalibration.Controls.Add(this.TDecResist);
			this.gCalibration.Controls.Add(this.TPulseTRA);
			this.gCalibration.Controls.Add(this.lAR2);
			this.gCalibration.Controls.Add(this.lAR);
			this.gCalibration.Controls.Add(this.TRACalibCicles);
			this.gCalibration.Controls.Add(this.lDec2);
			this.gCalibration.Controls.Add(this.TPulseTDec);
			this.gCalibration.Controls.Add(this.lDec);
			this.gCalibration.Controls.Add(this.TDecCalibCicles);
			this.gCalibration.Controls.Add(this.lCalibPulseT);
			this.gCalibration.Controls.Add(this.chkDualAxisCalib);
			this.gCalibration.Controls.Add(this.lCalibCicles);
			this.gCalibration.Controls.Add(this.chkDecBacklash);
			this.gCalibration.Controls.Add(this.TDecBacklash);
			this.gCalibration.Location = new System.Drawing.Point(6, 177);
			this.gCalibration.Name = "gCalibration";
			this.gCalibration.Size = new System.Drawing.Size(316, 144);
			this.gCalibration.TabIndex = 93;
			this.gCalibration.TabStop = false;
			this.gCalibration.Text = "Opciones de calibración";
			// 
			// lDecResist
			// 
			this.lDecResist.Location = new System.Drawing.Point(6, 109);
			this.lDecResist.Name = "lDecResist";
			this.lDecResist.Size = new System.Drawing.Size(146, 23);
			this.lDecResist.TabIndex = 102;
			this.lDecResist.Text = "Resistencia cambios Dec";
			// 
			// TDecResist
			// 
			this.TDecResist.Location = new System.Drawing.Point(149, 98);
			this.TDecResist.Maximum = 20;
			this.TDecResist.Name = "TDecResist";
			this.TDecResist.Size = new System.Drawing.Size(157, 45);
			this.TDecResist.TabIndex = 101;
			this.TDecResist.Value = 2;
			this.TDecResist.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TDecResist_MouseUp);
			// 
			// TPulseTRA
			// 
			this.TPulseTRA.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TPulseTRA.Location = new System.Drawing.Point(175, 18);
			this.TPulseTRA.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TPulseTRA.Name = "TPulseTRA";
			this.TPulseTRA.Size = new System.Drawing.Size(50, 20);
			this.TPulseTRA.TabIndex = 94;
			this.TPulseTRA.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.TPulseTRA.ValueChanged += new System.EventHandler(this.TPulseT_ValueChanged);
			// 
			// lAR2
			// 
			this.lAR2.AutoSize = true;
			this.lAR2.Location = new System.Drawing.Point(145, 20);
			this.lAR2.Name = "lAR2";
			this.lAR2.Size = new System.Drawing.Size(25, 13);
			this.lAR2.TabIndex = 99;
			this.lAR2.Text = "AR:";
			// 
			// lAR
			// 
			this.lAR.AutoSize = true;
			this.lAR.Location = new System.Drawing.Point(145, 42);
			this.lAR.Name = "lAR";
			this.lAR.Size = new System.Drawing.Size(25, 13);
			this.lAR.TabIndex = 97;
			this.lAR.Text = "AR:";
			// 
			// TRACalibCicles
			// 
			this.TRACalibCicles.Location = new System.Drawing.Point(190, 39);
			this.TRACalibCicles.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.TRACalibCicles.Name = "TRACalibCicles";
			this.TRACalibCicles.Size = new System.Drawing.Size(35, 20);
			this.TRACalibCicles.TabIndex = 91;
			this.TRACalibCicles.ThousandsSeparator = true;
			this.TRACalibCicles.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.TRACalibCicles.ValueChanged += new System.EventHandler(this.TRACalibCicles_ValueChanged);
			// 
			// lDec2
			// 
			this.lDec2.AutoSize = true;
			this.lDec2.Location = new System.Drawing.Point(225, 20);
			this.lDec2.Name = "lDec2";
			this.lDec2.Size = new System.Drawing.Size(33, 13);
			this.lDec2.TabIndex = 100;
			this.lDec2.Text = "Dec.:";
			// 
			// TPulseTDec
			// 
			this.TPulseTDec.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TPulseTDec.Location = new System.Drawing.Point(260, 18);
			this.TPulseTDec.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TPulseTDec.Name = "TPulseTDec";
			this.TPulseTDec.Size = new System.Drawing.Size(50, 20);
			this.TPulseTDec.TabIndex = 98;
			this.TPulseTDec.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.TPulseTDec.ValueChanged += new System.EventHandler(this.TPulseTDec_ValueChanged);
			// 
			// lDec
			// 
			this.lDec.AutoSize = true;
			this.lDec.Location = new System.Drawing.Point(225, 42);
			this.lDec.Name = "lDec";
			this.lDec.Size = new System.Drawing.Size(33, 13);
			this.lDec.TabIndex = 96;
			this.lDec.Text = "Dec.:";
			// 
			// TDecCalibCicles
			// 
			this.TDecCalibCicles.Location = new System.Drawing.Point(275, 39);
			this.TDecCalibCicles.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.TDecCalibCicles.Name = "TDecCalibCicles";
			this.TDecCalibCicles.Size = new System.Drawing.Size(35, 20);
			this.TDecCalibCicles.TabIndex = 95;
			this.TDecCalibCicles.ThousandsSeparator = true;
			this.TDecCalibCicles.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.TDecCalibCicles.ValueChanged += new System.EventHandler(this.TDecCalibCicles_ValueChanged);
			// 
			// lCalibPulseT
			// 
			this.lCalibPulseT.AutoSize = true;
			this.lCalibPulseT.Location = new System.Drawing.Point(4, 20);
			this.lCalibPulseT.Name = "lCalibPulseT";
			this.lCalibPulseT.Size = new System.Drawing.Size(119, 13);
			this.lCalibPulseT.TabIndex = 93;
			this.lCalibPulseT.Text = "Pulso de calibración (\"):";
			// 
			// chkDualAxisCalib
			// 
			this.chkDualAxisCalib.AutoSize = true;
			this.chkDualAxisCalib.Location = new System.Drawing.Point(6, 77);
			this.chkDualAxisCalib.Name = "chkDualAxisCalib";
			this.chkDualAxisCalib.Size = new System.Drawing.Size(122, 17);
			this.chkDualAxisCalib.TabIndex = 92;
			this.chkDualAxisCalib.Text = "Calibración dual axis";
			this.chkDualAxisCalib.UseVisualStyleBackColor = true;
			this.chkDualAxisCalib.CheckedChanged += new System.EventHandler(this.chkDualAxisCalib_CheckedChanged);
			// 
			// lCalibCicles
			// 
			this.lCalibCicles.AutoSize = true;
			this.lCalibCicles.Location = new System.Drawing.Point(4, 42);
			this.lCalibCicles.Name = "lCalibCicles";
			this.lCalibCicles.Size = new System.Drawing.Size(136, 13);
			this.lCalibCicles.TabIndex = 90;
			this.lCalibCicles.Text = "Nº de ciclos de calibración:";
			// 
			// chkDecBacklash
			// 
			this.chkDecBacklash.AutoSize = true;
			this.chkDecBacklash.Location = new System.Drawing.Point(6, 60);
			this.chkDecBacklash.Name = "chkDecBacklash";
			this.chkDecBacklash.Size = new System.Drawing.Size(239, 17);
			this.chkDecBacklash.TabIndex = 65;
			this.chkDecBacklash.Text = "Detectar backlash Dec. Duración inicial (ms):";
			this.chkDecBacklash.UseVisualStyleBackColor = true;
			this.chkDecBacklash.CheckedChanged += new System.EventHandler(this.lDecBacklash_CheckedChanged);
			// 
			// TDecBacklash
			// 
			this.TDecBacklash.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TDecBacklash.Location = new System.Drawing.Point(255, 60);
			this.TDecBacklash.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
			this.TDecBacklash.Name = "TDecBacklash";
			this.TDecBacklash.Size = new System.Drawing.Size(55, 20);
			this.TDecBacklash.TabIndex = 83;
			this.TDecBacklash.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TDecBacklash.ValueChanged += new System.EventHandler(this.TDecBacklash_ValueChanged);
			// 
			// lGuideFreqRead
			// 
			this.lGuideFreqRead.AutoSize = true;
			this.lGuideFreqRead.Location = new System.Drawing.Point(6, 43);
			this.lGuideFreqRead.Name = "lGuideFreqRead";
			this.lGuideFreqRead.Size = new System.Drawing.Size(120, 13);
			this.lGuideFreqRead.TabIndex = 91;
			this.lGuideFreqRead.Text = "Retardo de lectura (ms):";
			// 
			// TReadOutLapse
			// 
			this.TReadOutLapse.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TReadOutLapse.Location = new System.Drawing.Point(147, 41);
			this.TReadOutLapse.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TReadOutLapse.Name = "TReadOutLapse";
			this.TReadOutLapse.Size = new System.Drawing.Size(55, 20);
			this.TReadOutLapse.TabIndex = 92;
			this.TReadOutLapse.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TReadOutLapse.ValueChanged += new System.EventHandler(this.TReadOutLapse_ValueChanged);
			// 
			// gAR
			// 
			this.gAR.Controls.Add(this.lVEPCount);
			this.gAR.Controls.Add(this.TVecCount);
			this.gAR.Controls.Add(this.chkARMargin);
			this.gAR.Controls.Add(this.TDZAR);
			this.gAR.Controls.Add(this.lMaxPulseRA);
			this.gAR.Controls.Add(this.TGuideMaxPulseRA);
			this.gAR.Controls.Add(this.TGuideMinPulseRA);
			this.gAR.Controls.Add(this.lMinPulseRA);
			this.gAR.Location = new System.Drawing.Point(6, 67);
			this.gAR.Name = "gAR";
			this.gAR.Size = new System.Drawing.Size(155, 110);
			this.gAR.TabIndex = 62;
			this.gAR.TabStop = false;
			this.gAR.Text = "AR";
			// 
			// lVEPCount
			// 
			this.lVEPCount.AutoSize = true;
			this.lVEPCount.Location = new System.Drawing.Point(6, 86);
			this.lVEPCount.Name = "lVEPCount";
			this.lVEPCount.Size = new System.Drawing.Size(105, 13);
			this.lVEPCount.TabIndex = 102;
			this.lVEPCount.Text = "Muestras predicción:";
			this.lVEPCount.Visible = false;
			// 
			// TVecCount
			// 
			this.TVecCount.Location = new System.Drawing.Point(115, 84);
			this.TVecCount.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TVecCount.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.TVecCount.Name = "TVecCount";
			this.TVecCount.Size = new System.Drawing.Size(35, 20);
			this.TVecCount.TabIndex = 101;
			this.TVecCount.ThousandsSeparator = true;
			this.TVecCount.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TVecCount.Visible = false;
			this.TVecCount.ValueChanged += new System.EventHandler(this.TVecCount_ValueChanged);
			// 
			// chkARMargin
			// 
			this.chkARMargin.AutoSize = true;
			this.chkARMargin.Location = new System.Drawing.Point(7, 19);
			this.chkARMargin.Name = "chkARMargin";
			this.chkARMargin.Size = new System.Drawing.Size(76, 17);
			this.chkARMargin.TabIndex = 65;
			this.chkARMargin.Text = "Umbral (\"):";
			this.chkARMargin.UseVisualStyleBackColor = true;
			this.chkARMargin.CheckedChanged += new System.EventHandler(this.lARMargin_CheckedChanged);
			// 
			// TDZAR
			// 
			this.TDZAR.DecimalPlaces = 1;
			this.TDZAR.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.TDZAR.Location = new System.Drawing.Point(100, 18);
			this.TDZAR.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TDZAR.Name = "TDZAR";
			this.TDZAR.Size = new System.Drawing.Size(50, 20);
			this.TDZAR.TabIndex = 56;
			this.TDZAR.ThousandsSeparator = true;
			this.TDZAR.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.TDZAR.ValueChanged += new System.EventHandler(this.TDZAR_ValueChanged);
			// 
			// lMaxPulseRA
			// 
			this.lMaxPulseRA.AutoSize = true;
			this.lMaxPulseRA.Location = new System.Drawing.Point(6, 44);
			this.lMaxPulseRA.Name = "lMaxPulseRA";
			this.lMaxPulseRA.Size = new System.Drawing.Size(83, 13);
			this.lMaxPulseRA.TabIndex = 74;
			this.lMaxPulseRA.Text = "Pulso máx. (ms):";
			// 
			// TGuideMaxPulseRA
			// 
			this.TGuideMaxPulseRA.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TGuideMaxPulseRA.Location = new System.Drawing.Point(100, 40);
			this.TGuideMaxPulseRA.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.TGuideMaxPulseRA.Name = "TGuideMaxPulseRA";
			this.TGuideMaxPulseRA.Size = new System.Drawing.Size(50, 20);
			this.TGuideMaxPulseRA.TabIndex = 75;
			this.TGuideMaxPulseRA.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.TGuideMaxPulseRA.ValueChanged += new System.EventHandler(this.TGuideMaxPulse_ValueChanged);
			// 
			// TGuideMinPulseRA
			// 
			this.TGuideMinPulseRA.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TGuideMinPulseRA.Location = new System.Drawing.Point(100, 62);
			this.TGuideMinPulseRA.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TGuideMinPulseRA.Name = "TGuideMinPulseRA";
			this.TGuideMinPulseRA.Size = new System.Drawing.Size(50, 20);
			this.TGuideMinPulseRA.TabIndex = 90;
			this.TGuideMinPulseRA.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TGuideMinPulseRA.ValueChanged += new System.EventHandler(this.TGuideMinPulse_ValueChanged);
			// 
			// lMinPulseRA
			// 
			this.lMinPulseRA.AutoSize = true;
			this.lMinPulseRA.Location = new System.Drawing.Point(6, 66);
			this.lMinPulseRA.Name = "lMinPulseRA";
			this.lMinPulseRA.Size = new System.Drawing.Size(80, 13);
			this.lMinPulseRA.TabIndex = 89;
			this.lMinPulseRA.Text = "Pulso min. (ms):";
			// 
			// cReadOutMode
			// 
			this.cReadOutMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cReadOutMode.FormattingEnabled = true;
			this.cReadOutMode.Location = new System.Drawing.Point(221, 37);
			this.cReadOutMode.Name = "cReadOutMode";
			this.cReadOutMode.Size = new System.Drawing.Size(91, 21);
			this.cReadOutMode.TabIndex = 86;
			this.cReadOutMode.Visible = false;
			this.cReadOutMode.SelectedIndexChanged += new System.EventHandler(this.cReadOutMode_SelectedIndexChanged);
			// 
			// lReadMode
			// 
			this.lReadMode.AutoSize = true;
			this.lReadMode.Location = new System.Drawing.Point(217, 19);
			this.lReadMode.Name = "lReadMode";
			this.lReadMode.Size = new System.Drawing.Size(87, 13);
			this.lReadMode.TabIndex = 85;
			this.lReadMode.Text = "Modo de lectura:";
			this.lReadMode.Visible = false;
			// 
			// gDec
			// 
			this.gDec.Controls.Add(this.lMaxPulseDec);
			this.gDec.Controls.Add(this.TGuideMaxPulseDec);
			this.gDec.Controls.Add(this.TGuideMinPulseDec);
			this.gDec.Controls.Add(this.lMinPulseDec);
			this.gDec.Controls.Add(this.chkDecMarginPlus);
			this.gDec.Controls.Add(this.chkDecMarginMinus);
			this.gDec.Controls.Add(this.TDZDCPlus);
			this.gDec.Controls.Add(this.TDZDCMinus);
			this.gDec.Location = new System.Drawing.Point(167, 67);
			this.gDec.Name = "gDec";
			this.gDec.Size = new System.Drawing.Size(155, 110);
			this.gDec.TabIndex = 63;
			this.gDec.TabStop = false;
			this.gDec.Text = "Dec";
			// 
			// lMaxPulseDec
			// 
			this.lMaxPulseDec.AutoSize = true;
			this.lMaxPulseDec.Location = new System.Drawing.Point(5, 66);
			this.lMaxPulseDec.Name = "lMaxPulseDec";
			this.lMaxPulseDec.Size = new System.Drawing.Size(83, 13);
			this.lMaxPulseDec.TabIndex = 94;
			this.lMaxPulseDec.Text = "Pulso máx. (ms):";
			// 
			// TGuideMaxPulseDec
			// 
			this.TGuideMaxPulseDec.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TGuideMaxPulseDec.Location = new System.Drawing.Point(99, 62);
			this.TGuideMaxPulseDec.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.TGuideMaxPulseDec.Name = "TGuideMaxPulseDec";
			this.TGuideMaxPulseDec.Size = new System.Drawing.Size(50, 20);
			this.TGuideMaxPulseDec.TabIndex = 95;
			this.TGuideMaxPulseDec.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.TGuideMaxPulseDec.ValueChanged += new System.EventHandler(this.lMaxPulseDec_ValueChanged);
			// 
			// TGuideMinPulseDec
			// 
			this.TGuideMinPulseDec.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TGuideMinPulseDec.Location = new System.Drawing.Point(99, 84);
			this.TGuideMinPulseDec.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TGuideMinPulseDec.Name = "TGuideMinPulseDec";
			this.TGuideMinPulseDec.Size = new System.Drawing.Size(50, 20);
			this.TGuideMinPulseDec.TabIndex = 97;
			this.TGuideMinPulseDec.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TGuideMinPulseDec.ValueChanged += new System.EventHandler(this.TGuideMinPulseDec_ValueChanged);
			// 
			// lMinPulseDec
			// 
			this.lMinPulseDec.AutoSize = true;
			this.lMinPulseDec.Location = new System.Drawing.Point(5, 84);
			this.lMinPulseDec.Name = "lMinPulseDec";
			this.lMinPulseDec.Size = new System.Drawing.Size(80, 13);
			this.lMinPulseDec.TabIndex = 96;
			this.lMinPulseDec.Text = "Pulso min. (ms):";
			// 
			// chkDecMarginPlus
			// 
			this.chkDecMarginPlus.AutoSize = true;
			this.chkDecMarginPlus.Location = new System.Drawing.Point(7, 21);
			this.chkDecMarginPlus.Name = "chkDecMarginPlus";
			this.chkDecMarginPlus.Size = new System.Drawing.Size(85, 17);
			this.chkDecMarginPlus.TabIndex = 66;
			this.chkDecMarginPlus.Text = "Umbral + (\"):";
			this.chkDecMarginPlus.UseVisualStyleBackColor = true;
			this.chkDecMarginPlus.CheckedChanged += new System.EventHandler(this.lDecMarginPlus_CheckedChanged);
			// 
			// chkDecMarginMinus
			// 
			this.chkDecMarginMinus.AutoSize = true;
			this.chkDecMarginMinus.Location = new System.Drawing.Point(7, 41);
			this.chkDecMarginMinus.Name = "chkDecMarginMinus";
			this.chkDecMarginMinus.Size = new System.Drawing.Size(82, 17);
			this.chkDecMarginMinus.TabIndex = 93;
			this.chkDecMarginMinus.Text = "Umbral - (\"):";
			this.chkDecMarginMinus.UseVisualStyleBackColor = true;
			this.chkDecMarginMinus.CheckedChanged += new System.EventHandler(this.lDecMarginMinus_CheckedChanged);
			// 
			// TDZDCPlus
			// 
			this.TDZDCPlus.DecimalPlaces = 1;
			this.TDZDCPlus.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.TDZDCPlus.Location = new System.Drawing.Point(99, 18);
			this.TDZDCPlus.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TDZDCPlus.Name = "TDZDCPlus";
			this.TDZDCPlus.Size = new System.Drawing.Size(50, 20);
			this.TDZDCPlus.TabIndex = 62;
			this.TDZDCPlus.ThousandsSeparator = true;
			this.TDZDCPlus.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.TDZDCPlus.ValueChanged += new System.EventHandler(this.TDZDCPlus_ValueChanged);
			// 
			// TDZDCMinus
			// 
			this.TDZDCMinus.DecimalPlaces = 1;
			this.TDZDCMinus.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.TDZDCMinus.Location = new System.Drawing.Point(99, 40);
			this.TDZDCMinus.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.TDZDCMinus.Name = "TDZDCMinus";
			this.TDZDCMinus.Size = new System.Drawing.Size(50, 20);
			this.TDZDCMinus.TabIndex = 82;
			this.TDZDCMinus.ThousandsSeparator = true;
			this.TDZDCMinus.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.TDZDCMinus.ValueChanged += new System.EventHandler(this.TDZDCMinus_ValueChanged);
			// 
			// lGuideFrecuency
			// 
			this.lGuideFrecuency.AutoSize = true;
			this.lGuideFrecuency.Location = new System.Drawing.Point(6, 21);
			this.lGuideFrecuency.Name = "lGuideFrecuency";
			this.lGuideFrecuency.Size = new System.Drawing.Size(135, 13);
			this.lGuideFrecuency.TabIndex = 72;
			this.lGuideFrecuency.Text = "Frecuencia de guiado (ms):";
			// 
			// TGuideFrequency
			// 
			this.TGuideFrequency.Increment = new decimal(new int[] {
            250,
            0,
            0,
            0});
			this.TGuideFrequency.Location = new System.Drawing.Point(147, 19);
			this.TGuideFrequency.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			this.TGuideFrequency.Name = "TGuideFrequency";
			this.TGuideFrequency.Size = new System.Drawing.Size(55, 20);
			this.TGuideFrequency.TabIndex = 73;
			this.TGuideFrequency.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.TGuideFrequency.ValueChanged += new System.EventHandler(this.TGuideFrequency_ValueChanged);
			// 
			// ImageList1
			// 
			this.ImageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList1.ImageStream")));
			this.ImageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.ImageList1.Images.SetKeyName(0, "");
			this.ImageList1.Images.SetKeyName(1, "");
			this.ImageList1.Images.SetKeyName(2, "");
			this.ImageList1.Images.SetKeyName(3, "");
			this.ImageList1.Images.SetKeyName(4, "");
			this.ImageList1.Images.SetKeyName(5, "");
			this.ImageList1.Images.SetKeyName(6, "");
			this.ImageList1.Images.SetKeyName(7, "");
			this.ImageList1.Images.SetKeyName(8, "");
			this.ImageList1.Images.SetKeyName(9, "");
			this.ImageList1.Images.SetKeyName(10, "");
			this.ImageList1.Images.SetKeyName(11, "");
			this.ImageList1.Images.SetKeyName(12, "");
			this.ImageList1.Images.SetKeyName(13, "");
			// 
			// gController
			// 
			this.gController.Controls.Add(this.cmdPPST4Config);
			this.gController.Controls.Add(this.cmdCASCOMConfig);
			this.gController.Controls.Add(this.cGuiderController);
			this.gController.Location = new System.Drawing.Point(12, 4);
			this.gController.Name = "gController";
			this.gController.Size = new System.Drawing.Size(326, 79);
			this.gController.TabIndex = 64;
			this.gController.TabStop = false;
			this.gController.Text = "Puerto de control";
			// 
			// cmdPPST4Config
			// 
			this.cmdPPST4Config.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdPPST4Config.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdPPST4Config.Image = ((System.Drawing.Image)(resources.GetObject("cmdPPST4Config.Image")));
			this.cmdPPST4Config.Location = new System.Drawing.Point(160, 24);
			this.cmdPPST4Config.Name = "cmdPPST4Config";
			this.cmdPPST4Config.Size = new System.Drawing.Size(26, 26);
			this.cmdPPST4Config.TabIndex = 64;
			this.cmdPPST4Config.Click += new System.EventHandler(this.cmdPPST4Config_Click);
			// 
			// cmdCASCOMConfig
			// 
			this.cmdCASCOMConfig.Image = ((System.Drawing.Image)(resources.GetObject("cmdCASCOMConfig.Image")));
			this.cmdCASCOMConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cmdCASCOMConfig.Location = new System.Drawing.Point(193, 11);
			this.cmdCASCOMConfig.Name = "cmdCASCOMConfig";
			this.cmdCASCOMConfig.Size = new System.Drawing.Size(121, 64);
			this.cmdCASCOMConfig.TabIndex = 1;
			this.cmdCASCOMConfig.Text = "Configurar";
			this.cmdCASCOMConfig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdCASCOMConfig.UseVisualStyleBackColor = true;
			this.cmdCASCOMConfig.Visible = false;
			this.cmdCASCOMConfig.Click += new System.EventHandler(this.cmdCASCOMConfig_Click);
			// 
			// cGuiderController
			// 
			this.cGuiderController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cGuiderController.FormattingEnabled = true;
			this.cGuiderController.Location = new System.Drawing.Point(12, 28);
			this.cGuiderController.Name = "cGuiderController";
			this.cGuiderController.Size = new System.Drawing.Size(140, 21);
			this.cGuiderController.TabIndex = 0;
			this.cGuiderController.SelectedIndexChanged += new System.EventHandler(this.cGuiderController_SelectedIndexChanged);
			// 
			// cmdCancel
			// 
			this.cmdCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.Image = ((System.Drawing.Image)(resources.GetObject("cmdCancel.Image")));
			this.cmdCancel.Location = new System.Drawing.Point(273, 427);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(26, 26);
			this.cmdCancel.TabIndex = 63;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdOK
			// 
			this.cmdOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.cmdOK.ForeColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Image = ((System.Drawing.Image)(resources.GetObject("cmdOK.Image")));
			this.cmdOK.Location = new System.Drawing.Point(302, 427);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(26, 26);
			this.cmdOK.TabIndex = 62;
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// AGuideConfig
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(352, 465);
			this.Controls.Add(this.gController);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.gGuideParam);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AGuideConfig";
			this.ShowInTaskbar = false;
			this.Text = "Configuración de autoguiado";
			this.Load += new System.EventHandler(this.AGuideConfig_Load);
			this.gGuideParam.ResumeLayout(false);
			this.gGuideParam.PerformLayout();
			this.gCalibration.ResumeLayout(false);
			this.gCalibration.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TDecResist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TPulseTRA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TRACalibCicles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TPulseTDec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TDecCalibCicles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TDecBacklash)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TReadOutLapse)).EndInit();
			this.gAR.ResumeLayout(false);
			this.gAR.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TVecCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZAR)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMaxPulseRA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMinPulseRA)).EndInit();
			this.gDec.ResumeLayout(false);
			this.gDec.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMaxPulseDec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideMinPulseDec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZDCPlus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TDZDCMinus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TGuideFrequency)).EndInit();
			this.gController.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region PROPIEDADES
		#region Options
		public RENLALIO.ProgramOptions ConfigOptions
		{
			set
			{
				this.configoptions = value;
				// Snapshot taken when the options are assigned. Cancel restores from it, so assign
				// ConfigOptions before any control changes a value.
				this.originaloptions = new RENLALIO.ProgramOptions(this.configoptions);
			}
			// Returns the same instance the caller assigned, so the caller sees live edits even
			// before accept.
			get
			{
				return this.configoptions;
			}
		}
		#endregion
		#endregion
		#region EVENTOS 
		/// <summary>
		/// Raised with the newly chosen guider id after the user picks a controller.
		/// </summary>
		public event ChangeGuiderEvent UserChangeGuider 
		{
			// Lock-free subscribe. The loop retries until h has not changed between the read and
			// the swap, so concurrent adds and removes are not lost.
			add 
			{
				ChangeGuiderEvent a, b;
				do 
				{
					a = this.h;
					b = (ChangeGuiderEvent)Delegate.Combine(a, value);

				} while (Interlocked.CompareExchange(ref h, b, a) != a);
			}
			remove 
			{
				ChangeGuiderEvent a, b;
				do 
				{
					a = this.h;
					b = (ChangeGuiderEvent)Delegate.Remove(a, value);

				} while (Interlocked.CompareExchange(ref h, b, a) != a);
			}
		}
		/// <summary>
		/// Same lock-free pattern as UserChangeGuider, applied to j.
		/// </summary>
		public event PPST4Config ConfigPPST4 
		{
			add 
			{
				PPST4Config a, b;
				do 
				{
					a = this.j;
					b = (PPST4Config)Delegate.Combine(a, value);

				} while (Interlocked.CompareExchange(ref j, b, a) != a);
			}
			remove 
			{
				PPST4Config a, b;
				do 
				{
					a = this.j;
					b = (PPST4Config)Delegate.Remove(a, value);

				} while (Interlocked.CompareExchange(ref j, b, a) != a);
			}
		}
		#endregion

		#region Constructores
		/// <summary>
		/// Callers must still assign ConfigOptions and call SetGuider before the form loads,
		/// because the load handler reads both.
		/// </summary>
		public AGuideConfig()
		{
			this.InitializeComponent();
			// binit stays true until the load handler or Options2Screeen finishes, so change
			// handlers fired during setup can check it.
			binit = true;
		}
		#endregion
		#region FUNCIONES PRIVADAS
		/// <summary>
		/// Fills the controller combo from devices and selects the entry whose id equals GuideMode,
		/// then sets the visibility of the configure buttons. A null devices or configoptions makes
		/// it throw a NullReferenceException.
		/// </summary>
		private void AGuideConfig_Load(object sender, System.EventArgs e)
		{
			// While binit is true, cGuiderController_SelectedIndexChanged returns at once.
			// Preselecting the stored controller therefore neither changes GuideMode nor raises
			// UserChangeGuider.
			binit = true;
			// devices comes from SetGuider, which must run before the form loads.
			this.guiderlist = devices.GuiderList;
			int i;
			int index=-1;
			// Example: with three guiders where the second has the stored id, index ends as 1 and
			// that entry is selected.
			for(i=0;i<guiderlist.Count;i++)
			{
				RENLALIO.Devices.guiderinfo gi = (RENLALIO.Devices.guiderinfo) guiderlist.GetByIndex(i);
				this.cGuiderController.Items.Add(gi.Description);
				// If several entries share the id, the last one wins. If none matches, nothing is
				// selected.
				if (gi.id==this.configoptions.GuideMode)
					index=i;
			}
			if (index>=0)
			{
				// Raises SelectedIndexChanged, which returns early because binit is still true.
				cGuiderController.SelectedIndex=index;
			}
			// Button visibility follows the stored mode. The PPST4 button shows only for
			// "GPINT-PT", the ASCOM button for any mode containing "ASCOM".
			this.cmdPPST4Config.Visible=(this.configoptions.GuideMode=="GPINT-PT");
			this.cmdCASCOMConfig.Visible=(this.configoptions.GuideMode.IndexOf("ASCOM")>=0);
			// From here on, combo changes are treated as user choices.
			binit=false;
		}
		#endregion
		#region FUNCIONES PUBLICAS

		/// <summary>
		/// Reads the language from ConfigOptions, so assign that first.
		/// </summary>
		public void SetUILanguage()
		{
			// Looks up each caption by key in the language stored in ConfigOptions. Labels that
			// end in a colon get the colon appended here, not from the looked-up string.
			RENLALIO.i18n.MessageServer SelectedLanguage = new RENLALIO.i18n.MessageServer();
			
			SelectedLanguage.Language = this.ConfigOptions.Language;
			this.cmdCASCOMConfig.Text = SelectedLanguage.getString("_cfgGd_ASCOMConfig");
			gController.Text = SelectedLanguage.getString("_cfgGd_Controller");
			gGuideParam.Text = SelectedLanguage.getString("_cfgGd_GuideParam");
			lGuideFrecuency.Text = SelectedLanguage.getString("_cfgGd_GuideFrecuency")+":";
			lGuideFreqRead.Text = SelectedLanguage.getString("_cfgGd_GuideReadFrecuency")+":";
			lMaxPulseRA.Text = SelectedLanguage.getString("_cfgGd_MaxPulse")+":";
			lMaxPulseDec.Text = SelectedLanguage.getString("_cfgGd_MaxPulse")+":";
			lMinPulseRA.Text = SelectedLanguage.getString("_cfgGd_MinPulse")+":";
			lMinPulseDec.Text = SelectedLanguage.getString("_cfgGd_MinPulse")+":";
			lReadMode.Text = SelectedLanguage.getString("_cfgGd_ReadMode")+":";
			// Further down, these two titles are replaced by the colon-suffixed form.
			gAR.Text = SelectedLanguage.getString ("AR");
			gDec.Text = SelectedLanguage.getString ("DC");
			string strMargen = SelectedLanguage.getString("_cfgGd_Margin");
			this.chkARMargin.Text = strMargen + " (\"):";
			this.chkDecMarginPlus.Text = strMargen + "+ (\"):";
			this.chkDecMarginMinus.Text = strMargen + "- (\"):";
			this.gAR.Text = SelectedLanguage.getString("AR")+":";
			this.gDec.Text = SelectedLanguage.getString("DC")+":";
			this.lAR.Text = SelectedLanguage.getString("AR")+":";
			this.lDec.Text = SelectedLanguage.getString("DC")+":";
			this.lAR2.Text = SelectedLanguage.getString("AR")+":";
			this.lDec2.Text = SelectedLanguage.getString("DC")+":";
			this.chkDecBacklash.Text = SelectedLanguage.getString("_cfgGd_Backlash")+":";
			this.gCalibration.Text = SelectedLanguage.getString("_cfgGd_CalibOptions");
			this.lCalibPulseT.Text =SelectedLanguage.getString("_cfgGd_CalibPulseT")+":";
			this.lCalibCicles.Text = SelectedLanguage.getString("_cfgGd_CalibCycles");
			this.chkDualAxisCalib.Text = SelectedLanguage.getString("_cfgGd_CalibDualAxis");
			this.Text=SelectedLanguage.getString("_cfgGd_Title")+":";

		}
		/// <summary>
		/// Requires ConfigOptions to be set first. Any exception ends the method silently. It also
		/// hides both configure buttons.
		/// </summary>
		public void Options2Screeen ()
		{
			try
			{
				// A separate lookup used for the read-out mode entries added below.
				RENLALIO.i18n.MessageServer SelectedLanguage = new RENLALIO.i18n.MessageServer();
				SelectedLanguage.Language = this.ConfigOptions.Language;

				// These six are assigned unclamped, so stored values must lie within each
				// control's Minimum..Maximum. Otherwise the assignment throws, and the catch skips
				// every later step of this method.
				TGuideFrequency.Value = (decimal)(configoptions.GuideFrequency);
				TReadOutLapse.Value = (decimal)(configoptions.GuideReadLapse);
				TGuideMaxPulseRA.Value = (decimal)(configoptions.GuideMaxPulseRA);
				TGuideMinPulseRA.Value = (decimal)(configoptions.GuideMinPulseRA);
				TGuideMaxPulseDec.Value = (decimal)(configoptions.GuideMaxPulseDec);
				TGuideMinPulseDec.Value = (decimal)(configoptions.GuideMinPulseDec);
				// Clamped to the control's range before assigning, e.g. a stored 12.5 shows as 10
				// and -1 shows as 0. The ValueChanged handler may then write the clamped value
				// back into configoptions.
				TDZAR.Value = Math.Min(TDZAR.Maximum, Math.Max (TDZAR.Minimum, (decimal) configoptions.GuideARL));
				TDZDCPlus.Value = Math.Min(TDZDCPlus.Maximum, Math.Max (TDZDCPlus.Minimum, (decimal) configoptions.GuideDCLPlus));
				TDZDCMinus.Value = Math.Min(TDZDCMinus.Maximum, Math.Max (TDZDCMinus.Minimum, (decimal) configoptions.GuideDCLMinus));
				TVecCount.Value = Math.Min(TVecCount.Maximum, Math.Max (TVecCount.Minimum, configoptions.GuideARVEPCount));
				TDecBacklash.Value = Math.Min (TDecBacklash.Maximum, Math.Max (TDecBacklash.Minimum, configoptions.GuideBacklashDCValue));

				chkDecMarginPlus.Checked = configoptions.GuideDCPAxis;
				chkDecMarginMinus.Checked = configoptions.GuideDCMAxis;
				chkARMargin.Checked = configoptions.GuideARAxis;

				// Calibration pulses below 500 are raised to 500 in configoptions itself, not just
				// on screen.
				if(configoptions.GuideCalibPulseRA<500)configoptions.GuideCalibPulseRA = 500;
				if(configoptions.GuideCalibPulseDec<500)configoptions.GuideCalibPulseDec = 500;
				TPulseTRA.Value = (decimal) configoptions.GuideCalibPulseRA;
				TPulseTDec.Value = (decimal) configoptions.GuideCalibPulseDec;
				TRACalibCicles.Value = Math.Min(TRACalibCicles.Maximum, Math.Max(TRACalibCicles.Minimum, configoptions.GuideRACalibCicles));
				TDecCalibCicles.Value = Math.Min(TDecCalibCicles.Maximum, Math.Max(TDecCalibCicles.Minimum, configoptions.GuideDecCalibCicles));
				chkDecBacklash.Checked = configoptions.GuideCalibBacklash;
				chkDualAxisCalib.Checked = configoptions.GuideDualAxis;
				// The track bar accepts only 0..20.
				TDecResist.Value = configoptions.GuideDecResist;

				// Each call appends three more entries in the order of these keys, so
				// GuideReadOutMode values 0, 1 and 2 map to them.
				this.cReadOutMode.Items.Add (SelectedLanguage.getString("_cfgGd_RdActual"));
				this.cReadOutMode.Items.Add (SelectedLanguage.getString("_cfgGd_RdMean"));
				this.cReadOutMode.Items.Add (SelectedLanguage.getString("_cfgGd_RdTrend"));

				// Example: a stored 2 selects the third entry, while a stored 3 or more falls back
				// to 0. Setting SelectedIndex raises cReadOutMode_SelectedIndexChanged, which
				// writes the index back into configoptions.
				if (configoptions.GuideReadOutMode < this.cReadOutMode.Items.Count)
					this.cReadOutMode.SelectedIndex= configoptions.GuideReadOutMode;
				else
					this.cReadOutMode.SelectedIndex=0;

				// Hidden whatever GuideMode holds. If the load handler runs afterwards, it sets
				// their visibility again.
				this.cmdPPST4Config.Visible=false;
				this.cmdCASCOMConfig.Visible=false;

				// Reached only when every assignment above succeeded.
				binit=false;
			}
			catch (Exception ex)
			{
				// The message is kept in a local and not reported.
				String s = ex.Message;
			}
		}
		/// <summary>
		/// Only stores the references. Nothing is written back through the ref parameters.
		/// </summary>
		public void SetGuider (ref GuiderInterface guiderdrv, ref String strgudierid, ref RENLALIO.Devices.Devices _devices)
		{
			// The ref parameters are copied into fields, so reassigning the caller's variables
			// later does not reach this form.
			this.guider = guiderdrv;
			this.gudierid = strgudierid;
			this.devices = _devices;
		}
		#region Guia
		/// <summary>
		/// Each handler below copies its control's value into configoptions immediately. Nothing
		/// waits for accept.
		/// </summary>
		private void TGuideMaxPulse_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideMaxPulseRA = (double) TGuideMaxPulseRA.Value;
		}
		private void lMaxPulseDec_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideMaxPulseDec = (double) TGuideMaxPulseDec.Value;
		}
		private void TGuideFrequency_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideFrequency = (double) TGuideFrequency.Value;
		}
		private void TReadOutLapse_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideReadLapse = (double) TReadOutLapse.Value;
		}
		private void TGuideMinPulse_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideMinPulseRA = (double) TGuideMinPulseRA.Value;
		}
		private void TGuideMinPulseDec_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideMinPulseDec = (double) TGuideMinPulseDec.Value;
		}
		private void TDZAR_ValueChanged(object sender, System.EventArgs e)
		{
			// TDZAR has one decimal place and steps of 0.1, so for example 1.3 on screen is stored
			// in GuideARL as 1.3.
			configoptions.GuideARL = (double) TDZAR.Value;
		}
		private void TDZDCPlus_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDCLPlus = (double) TDZDCPlus.Value;
		}
		private void TDZDCMinus_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDCLMinus = (double) TDZDCMinus.Value;
		}
		private void TDecBacklash_ValueChanged(object sender, System.EventArgs e)
		{
			// The control has no decimal places, so the int cast loses nothing.
			configoptions.GuideBacklashDCValue = (int) TDecBacklash.Value;
		}
		private void cReadOutMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The combo is hidden, so in the shown code this runs only when Options2Screeen sets
			// SelectedIndex.
			configoptions.GuideReadOutMode = this.cReadOutMode.SelectedIndex;
		}
		#endregion
		private void cGuiderController_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skips the programmatic selection made by the load handler.
			if (binit) return;
			this.cmdPPST4Config.Visible=false;
			this.cmdCASCOMConfig.Visible=false;

			// A DropDownList combo offers no way to clear the selection, so a user change yields
			// an index from 0 to Count-1.
			int i=cGuiderController.SelectedIndex;
			// The combo items were added in guiderlist index order, so the selected index maps to
			// the same position in the sorted list.
			RENLALIO.Devices.guiderinfo gi=(RENLALIO.Devices.guiderinfo) guiderlist.GetByIndex(i);
			// GuideMode is updated before subscribers are notified, so they can read the new value
			// from configoptions.
			configoptions.GuideMode=gi.id;
			// After a user change only the PPST4 button can reappear. The ASCOM button is shown
			// only by the load handler.
			if (configoptions.GuideMode=="GPINT-PT")
			{
				this.cmdPPST4Config.Visible=true;
				this.Refresh();
			}
			try
			{
				// With no subscribers h is null. The resulting exception, like any thrown by a
				// subscriber, is swallowed here.
				this.h.Invoke(gi.id);
			}
			catch
			{}
		}
		private void cmdCASCOMConfig_Click(object sender, System.EventArgs e)
		{
			// The guider is cast to EQA.Telescope.Scope. A failed cast or a failing Configure call
			// is swallowed.
			if (configoptions.GuideMode.IndexOf("ASCOM")>=0 && this.guider!=null)
			{
				try
				{
					((RENLALIO.Telescope.Scope)this.guider).Configure ();
				}
				catch  
				{
				}
			}
		}
		private void TVecCount_ValueChanged(object sender, System.EventArgs e)
		{
			// TVecCount is hidden and limited to 5..20, so in the shown code changes arrive only
			// from Options2Screeen.
			configoptions.GuideARVEPCount = (int) TVecCount.Value;
		}
		private void lARMargin_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideARAxis=this.chkARMargin.Checked;
		}
		private void lDecMarginPlus_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDCPAxis=this.chkDecMarginPlus.Checked;
		}
		private void lDecMarginMinus_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDCMAxis=this.chkDecMarginMinus.Checked;
		}
		private void TPulseT_ValueChanged(object sender, System.EventArgs e)
		{
			// Range 0..5000 in steps of 250. A value below 500 chosen here is raised to 500 only
			// the next time Options2Screeen runs.
			configoptions.GuideCalibPulseRA = (double) TPulseTRA.Value;
		}
		private void TPulseTDec_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideCalibPulseDec = (double) TPulseTDec.Value;
		}
		private void TRACalibCicles_ValueChanged(object sender, System.EventArgs e)
		{
			// The control limits this to 0..5, and TDecCalibCicles below has the same limit.
			configoptions.GuideRACalibCicles = (int) TRACalibCicles.Value;
		}
		private void TDecCalibCicles_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDecCalibCicles = (int) TDecCalibCicles.Value;
		}
		private void lDecBacklash_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideCalibBacklash= chkDecBacklash.Checked;
		}
		private void chkDualAxisCalib_CheckedChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDualAxis = chkDualAxisCalib.Checked;
		}
		private void TDecResist_ValueChanged(object sender, System.EventArgs e)
		{
			configoptions.GuideDecResist = TDecResist.Value;
		}
		/// <summary>
		/// Stores the track bar position, 0..20, when a mouse button is released over the bar.
		/// </summary>
		private void TDecResist_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			configoptions.GuideDecResist = TDecResist.Value;
		}
		#region botones inferiores
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Copies the snapshot into the same configoptions instance the caller holds. This
			// undoes every live edit made while the dialog was open.
			configoptions.FromProgramOptions(this.originaloptions);
			// Closing after the restore leaves configoptions equal to the snapshot. Nothing is
			// saved.
			this.Close();
		}
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			// Only accept persists the options. Closing by any other route leaves the live edits
			// in configoptions unsaved.
			configoptions.SaveOptions();
			this.Close();
		}
		#endregion
		private void cmdPPST4Config_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With no ConfigPPST4 subscriber j is null. The exception is swallowed and the
				// click does nothing.
				this.j.Invoke();
			}
			catch
			{
				;
			}
		}
		#endregion
	}
}
