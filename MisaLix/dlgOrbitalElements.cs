/*
 * Lets a user edit the orbital elements of one comet or asteroid, look them up in the database,
 * save or delete them, compute where the object is at a chosen moment, and bulk-import MPC element
 * lists. Values move from the text boxes into the shared orbit through Screen2Struct. Calc feeds
 * orbit to the ephemeris engine and leaves the result in eph, and ShowData turns eph into the text
 * report. FindObject and the imports fill orbit from the database or from a list instead. The
 * objtype field, "C" or "A", picks which elements count and which routine computes them.
 * ConfigOptions and Database must be assigned before the form loads, because Load and the lookup,
 * save, delete and import handlers use them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace MisaLix {
    /// <summary>
    /// Dialog to edit, look up, save and delete orbital elements of comets and asteroids. It shows
    /// the computed position for dtDate, imports MPC lists and sends visible objects as telescope
    /// targets.
    /// </summary>
    public class dlgOrbitalElements : System.Windows.Forms.Form {
        /// <summary>
        /// Container that the designer hands the tooltip to; Dispose releases it together with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton optComet;
        private System.Windows.Forms.RadioButton optAsteroid;
        private System.Windows.Forms.TextBox TId;
        private System.Windows.Forms.Label lId;
        private System.Windows.Forms.Label lPerihelio;
        private System.Windows.Forms.TextBox TPerihelionPassage;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.DateTimePicker dtJD;
        private System.Windows.Forms.Label lPerihelionDistance;
        private System.Windows.Forms.TextBox TPerihelionDistance;
        private System.Windows.Forms.Label la;
        private System.Windows.Forms.TextBox Ta;
        private System.Windows.Forms.Label lMeanAnomaly;
        private System.Windows.Forms.TextBox TMeanAnomaly;
        private System.Windows.Forms.Label lequinox;
        private System.Windows.Forms.TextBox TEquinox;
        private System.Windows.Forms.Label le;
        private System.Windows.Forms.TextBox TExcentricity;
        private System.Windows.Forms.Label lM;
        private System.Windows.Forms.TextBox TMag;
        private System.Windows.Forms.Label lSlope;
        private System.Windows.Forms.TextBox TSlope;
        private System.Windows.Forms.Label lpa;
        private System.Windows.Forms.TextBox TPArgument;
        private System.Windows.Forms.Label lna;
        private System.Windows.Forms.TextBox TNode;
        private System.Windows.Forms.Label li;
        private System.Windows.Forms.TextBox TInclination;
        private System.Windows.Forms.Button cmdCalc;
        private System.Windows.Forms.TextBox TResPos;
        private System.Windows.Forms.Button cmdFind;
        private System.Windows.Forms.DateTimePicker dtDate;
        private System.Windows.Forms.GroupBox gData;
        private System.Windows.Forms.Button buttonDeleteObject;
        private System.Windows.Forms.Button buttonInsertObject;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbMant;
        private System.Windows.Forms.TabPage tbHttp;
        private System.Windows.Forms.GroupBox gAsteroids;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button cmdAsteroidWeb;
        private System.Windows.Forms.Label lahttp;
        private System.Windows.Forms.TextBox TAsteroidFileName;
        private System.Windows.Forms.Button cmdAsteridOpen;
        private System.Windows.Forms.Label lafile;
        private System.Windows.Forms.GroupBox gComets;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button cmdCometWeb;
        private System.Windows.Forms.Label lchttp;
        private System.Windows.Forms.TextBox TCometFileName;
        private System.Windows.Forms.Button cmdCometOpen;
        private System.Windows.Forms.Label lcfile;
        private System.Windows.Forms.TextBox TAsteroidN;
        private System.Windows.Forms.Label lInfo;
        private System.Windows.Forms.Button cmdScopeCoord;

        /// <summary>
        /// Settings passed in through ConfigOptions: the language, the observatory location, and
        /// the apparent-position and parallax switches that Calc copies into ephm before each
        /// calculation.
        /// </summary>
        private RENLALIO.ProgramOptions options;
        /// <summary>
        /// Store that lookups, saves, deletes and imports go to; it is set through the Database
        /// property.
        /// </summary>
        private RENLALIO.Database.eqDatabase database;
        /// <summary>
        /// Holds "C" for a comet or "A" for an asteroid. SetObjType, FindObject and the imports set
        /// it, and Calc, ShowData and Screen2Struct read it.
        /// </summary>
        private string objtype;
        /// <summary>
        /// The current orbit that every action shares. FindObject, Screen2Struct and each imported
        /// entry replace it, and it is the one that Calc computes and the insert and delete buttons
        /// act on. It stays null until one of those runs.
        /// </summary>
        private Ephemerids.OrbitalElements orbit;
        /// <summary>
        /// Ephemeris engine built in Load with the observatory location; Calc sets its position
        /// options before each use.
        /// </summary>
        private Ephemerids.Ephemerids ephm;
        /// <summary>
        /// Time and coordinate helper built in Load. It converts dates to and from Julian days and
        /// gives the hour angle, horizontal coordinates, and rise, culmination and set.
        /// </summary>
        private RENLALIO.ValsaRio.Astro.CoordsTime tm;
        /// <summary>
        /// Result of the latest calculation or lookup; ShowData formats it and cmdScopeCoord_Click
        /// sends it on.
        /// </summary>
        private Ephemerids.TCometData eph;

        /// <summary>
        /// Only builds the controls. ConfigOptions and Database still have to be assigned after
        /// this and before the form is shown.
        /// </summary>
        public dlgOrbitalElements() {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Managed components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if(disposing) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgOrbitalElements));
            this.optComet = new System.Windows.Forms.RadioButton();
            this.optAsteroid = new System.Windows.Forms.RadioButton();
            this.TId = new System.Windows.Forms.TextBox();
            this.lId = new System.Windows.Forms.Label();
            this.lPerihelio = new System.Windows.Forms.Label();
            this.TPerihelionPassage = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.TPerihelionDistance = new System.Windows.Forms.TextBox();
            this.Ta = new System.Windows.Forms.TextBox();
            this.TMeanAnomaly = new System.Windows.Forms.TextBox();
            this.TEquinox = new System.Windows.Forms.TextBox();
            this.TExcentricity = new System.Windows.Forms.TextBox();
            this.TMag = new System.Windows.Forms.TextBox();
            this.TSlope = new System.Windows.Forms.TextBox();
            this.TPArgument = new System.Windows.Forms.TextBox();
            this.TNode = new System.Windows.Forms.TextBox();
            this.TInclination = new System.Windows.Forms.TextBox();
            this.dtJD = new System.Windows.Forms.DateTimePicker();
            this.lPerihelionDistance = new System.Windows.Forms.Label();
            this.la = new System.Windows.Forms.Label();
            this.lMeanAnomaly = new System.Windows.Forms.Label();
            this.lequinox = new System.Windows.Forms.Label();
            this.le = new System.Windows.Forms.Label();
            this.lM = new System.Windows.Forms.Label();
            this.lSlope = new System.Windows.Forms.Label();
            this.lpa = new System.Windows.Forms.Label();
            this.lna = new System.Windows.Forms.Label();
            this.li = new System.Windows.Forms.Label();
            this.TResPos = new System.Windows.Forms.TextBox();
            this.dtDate = new System.Windows.Forms.DateTimePicker();
            this.gData = new System.Windows.Forms.GroupBox();
            this.buttonDeleteObject = new System.Windows.Forms.Button();
            this.buttonInsertObject = new System.Windows.Forms.Button();
            this.cmdFind = new System.Windows.Forms.Button();
            this.cmdCalc = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbMant = new System.Windows.Forms.TabPage();
            this.tbHttp = new System.Windows.Forms.TabPage();
            this.gAsteroids = new System.Windows.Forms.GroupBox();
            this.TAsteroidN = new System.Windows.Forms.TextBox();
            this.lInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cmdAsteroidWeb = new System.Windows.Forms.Button();
            this.lahttp = new System.Windows.Forms.Label();
            this.TAsteroidFileName = new System.Windows.Forms.TextBox();
            this.cmdAsteridOpen = new System.Windows.Forms.Button();
            this.lafile = new System.Windows.Forms.Label();
            this.gComets = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmdCometWeb = new System.Windows.Forms.Button();
            this.lchttp = new System.Windows.Forms.Label();
            this.TCometFileName = new System.Windows.Forms.TextBox();
            this.cmdCometOpen = new System.Windows.Forms.Button();
            this.lcfile = new System.Windows.Forms.Label();
            this.cmdScopeCoord = new System.Windows.Forms.Button();
            this.gData.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbMant.SuspendLayout();
            this.tbHttp.SuspendLayout();
            this.gAsteroids.SuspendLayout();
            this.gComets.SuspendLayout();
            this.SuspendLayout();
            // 
            // optComet
            // 
            this.optComet.AutoSize = true;
            this.optComet.Checked = true;
            this.optComet.Location = new System.Drawing.Point(9, 23);
            this.optComet.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.optComet.Name = "optComet";
            this.optComet.Size = new System.Drawing.Size(77, 21);
            this.optComet.TabIndex = 0;
            this.optComet.TabStop = true;
            this.optComet.Text = "Cometa";
            this.optComet.UseVisualStyleBackColor = true;
            this.optComet.CheckedChanged += new System.EventHandler(this.optComet_CheckedChanged);
            // 
            // optAsteroid
            // 
            this.optAsteroid.AutoSize = true;
            this.optAsteroid.Location = new System.Drawing.Point(116, 23);
            this.optAsteroid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.optAsteroid.Name = "optAsteroid";
            this.optAsteroid.Size = new System.Drawing.Size(89, 21);
            this.optAsteroid.TabIndex = 1;
            this.optAsteroid.TabStop = true;
            this.optAsteroid.Text = "Asteroide";
            this.optAsteroid.UseVisualStyleBackColor = true;
            this.optAsteroid.CheckedChanged += new System.EventHandler(this.optAsteroid_CheckedChanged);
            // 
            // TId
            // 
            this.TId.Location = new System.Drawing.Point(113, 48);
            this.TId.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TId.Name = "TId";
            this.TId.Size = new System.Drawing.Size(324, 22);
            this.TId.TabIndex = 2;
            this.TId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TId_KeyDown);
            // 
            // lId
            // 
            this.lId.AutoSize = true;
            this.lId.Location = new System.Drawing.Point(7, 52);
            this.lId.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lId.Name = "lId";
            this.lId.Size = new System.Drawing.Size(89, 17);
            this.lId.TabIndex = 3;
            this.lId.Text = "Identificador:";
            // 
            // lPerihelio
            // 
            this.lPerihelio.AutoSize = true;
            this.lPerihelio.Location = new System.Drawing.Point(7, 79);
            this.lPerihelio.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lPerihelio.Name = "lPerihelio";
            this.lPerihelio.Size = new System.Drawing.Size(143, 17);
            this.lPerihelio.TabIndex = 7;
            this.lPerihelio.Text = "Paso por el Perihelio:";
            // 
            // TPerihelionPassage
            // 
            this.TPerihelionPassage.Location = new System.Drawing.Point(167, 75);
            this.TPerihelionPassage.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TPerihelionPassage.MaxLength = 0;
            this.TPerihelionPassage.Name = "TPerihelionPassage";
            this.TPerihelionPassage.Size = new System.Drawing.Size(131, 22);
            this.TPerihelionPassage.TabIndex = 6;
            this.toolTip1.SetToolTip(this.TPerihelionPassage, "En días Julianos");
            this.TPerihelionPassage.TextChanged += new System.EventHandler(this.TPerihelionPassage_TextChanged);
            // 
            // TPerihelionDistance
            // 
            this.TPerihelionDistance.Location = new System.Drawing.Point(389, 129);
            this.TPerihelionDistance.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TPerihelionDistance.MaxLength = 12;
            this.TPerihelionDistance.Name = "TPerihelionDistance";
            this.TPerihelionDistance.Size = new System.Drawing.Size(89, 22);
            this.TPerihelionDistance.TabIndex = 9;
            this.toolTip1.SetToolTip(this.TPerihelionDistance, "En días Julianos");
            // 
            // Ta
            // 
            this.Ta.Location = new System.Drawing.Point(113, 102);
            this.Ta.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Ta.MaxLength = 0;
            this.Ta.Name = "Ta";
            this.Ta.Size = new System.Drawing.Size(119, 22);
            this.Ta.TabIndex = 11;
            this.toolTip1.SetToolTip(this.Ta, "En días Julianos");
            // 
            // TMeanAnomaly
            // 
            this.TMeanAnomaly.Location = new System.Drawing.Point(359, 102);
            this.TMeanAnomaly.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TMeanAnomaly.MaxLength = 0;
            this.TMeanAnomaly.Name = "TMeanAnomaly";
            this.TMeanAnomaly.Size = new System.Drawing.Size(119, 22);
            this.TMeanAnomaly.TabIndex = 13;
            this.toolTip1.SetToolTip(this.TMeanAnomaly, "En días Julianos");
            // 
            // TEquinox
            // 
            this.TEquinox.Location = new System.Drawing.Point(113, 182);
            this.TEquinox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TEquinox.MaxLength = 0;
            this.TEquinox.Name = "TEquinox";
            this.TEquinox.Size = new System.Drawing.Size(65, 22);
            this.TEquinox.TabIndex = 15;
            this.TEquinox.Text = "2000.0";
            this.toolTip1.SetToolTip(this.TEquinox, "En días Julianos");
            // 
            // TExcentricity
            // 
            this.TExcentricity.Location = new System.Drawing.Point(113, 129);
            this.TExcentricity.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TExcentricity.MaxLength = 0;
            this.TExcentricity.Name = "TExcentricity";
            this.TExcentricity.Size = new System.Drawing.Size(119, 22);
            this.TExcentricity.TabIndex = 17;
            this.toolTip1.SetToolTip(this.TExcentricity, "En días Julianos");
            // 
            // TMag
            // 
            this.TMag.Location = new System.Drawing.Point(144, 156);
            this.TMag.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TMag.MaxLength = 0;
            this.TMag.Name = "TMag";
            this.TMag.Size = new System.Drawing.Size(88, 22);
            this.TMag.TabIndex = 19;
            this.toolTip1.SetToolTip(this.TMag, "En días Julianos");
            // 
            // TSlope
            // 
            this.TSlope.Location = new System.Drawing.Point(389, 156);
            this.TSlope.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TSlope.MaxLength = 0;
            this.TSlope.Name = "TSlope";
            this.TSlope.Size = new System.Drawing.Size(88, 22);
            this.TSlope.TabIndex = 21;
            this.toolTip1.SetToolTip(this.TSlope, "En días Julianos");
            // 
            // TPArgument
            // 
            this.TPArgument.Location = new System.Drawing.Point(216, 218);
            this.TPArgument.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TPArgument.MaxLength = 0;
            this.TPArgument.Name = "TPArgument";
            this.TPArgument.Size = new System.Drawing.Size(132, 22);
            this.TPArgument.TabIndex = 23;
            this.toolTip1.SetToolTip(this.TPArgument, "En días Julianos");
            // 
            // TNode
            // 
            this.TNode.Location = new System.Drawing.Point(216, 245);
            this.TNode.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TNode.MaxLength = 12;
            this.TNode.Name = "TNode";
            this.TNode.Size = new System.Drawing.Size(132, 22);
            this.TNode.TabIndex = 25;
            this.toolTip1.SetToolTip(this.TNode, "En días Julianos");
            // 
            // TInclination
            // 
            this.TInclination.Location = new System.Drawing.Point(216, 272);
            this.TInclination.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TInclination.MaxLength = 0;
            this.TInclination.Name = "TInclination";
            this.TInclination.Size = new System.Drawing.Size(132, 22);
            this.TInclination.TabIndex = 27;
            this.toolTip1.SetToolTip(this.TInclination, "En días Julianos");
            // 
            // dtJD
            // 
            this.dtJD.CustomFormat = "d/M/yyyy H:m";
            this.dtJD.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtJD.Location = new System.Drawing.Point(307, 75);
            this.dtJD.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dtJD.Name = "dtJD";
            this.dtJD.Size = new System.Drawing.Size(171, 22);
            this.dtJD.TabIndex = 8;
            this.dtJD.ValueChanged += new System.EventHandler(this.dtJD_ValueChanged);
            // 
            // lPerihelionDistance
            // 
            this.lPerihelionDistance.AutoSize = true;
            this.lPerihelionDistance.Location = new System.Drawing.Point(236, 134);
            this.lPerihelionDistance.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lPerihelionDistance.Name = "lPerihelionDistance";
            this.lPerihelionDistance.Size = new System.Drawing.Size(144, 17);
            this.lPerihelionDistance.TabIndex = 10;
            this.lPerihelionDistance.Text = "Distancia al Perihelio:";
            // 
            // la
            // 
            this.la.AutoSize = true;
            this.la.Location = new System.Drawing.Point(7, 106);
            this.la.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.la.Name = "la";
            this.la.Size = new System.Drawing.Size(105, 17);
            this.la.TabIndex = 12;
            this.la.Text = "Semieje mayor:";
            // 
            // lMeanAnomaly
            // 
            this.lMeanAnomaly.AutoSize = true;
            this.lMeanAnomaly.Location = new System.Drawing.Point(236, 106);
            this.lMeanAnomaly.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lMeanAnomaly.Name = "lMeanAnomaly";
            this.lMeanAnomaly.Size = new System.Drawing.Size(112, 17);
            this.lMeanAnomaly.TabIndex = 14;
            this.lMeanAnomaly.Text = "Anomalía media:";
            // 
            // lequinox
            // 
            this.lequinox.AutoSize = true;
            this.lequinox.Location = new System.Drawing.Point(7, 186);
            this.lequinox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lequinox.Name = "lequinox";
            this.lequinox.Size = new System.Drawing.Size(73, 17);
            this.lequinox.TabIndex = 16;
            this.lequinox.Text = "Equinoxio:";
            // 
            // le
            // 
            this.le.AutoSize = true;
            this.le.Location = new System.Drawing.Point(7, 133);
            this.le.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.le.Name = "le";
            this.le.Size = new System.Drawing.Size(89, 17);
            this.le.TabIndex = 18;
            this.le.Text = "Exentricidad:";
            // 
            // lM
            // 
            this.lM.AutoSize = true;
            this.lM.Location = new System.Drawing.Point(7, 159);
            this.lM.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lM.Name = "lM";
            this.lM.Size = new System.Drawing.Size(128, 17);
            this.lM.TabIndex = 20;
            this.lM.Text = "Magnitud absoluta:";
            // 
            // lSlope
            // 
            this.lSlope.AutoSize = true;
            this.lSlope.Location = new System.Drawing.Point(236, 159);
            this.lSlope.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lSlope.Name = "lSlope";
            this.lSlope.Size = new System.Drawing.Size(138, 17);
            this.lSlope.TabIndex = 22;
            this.lSlope.Text = "Parámetro de Slope:";
            this.lSlope.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lpa
            // 
            this.lpa.AutoSize = true;
            this.lpa.Location = new System.Drawing.Point(7, 222);
            this.lpa.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lpa.Name = "lpa";
            this.lpa.Size = new System.Drawing.Size(162, 17);
            this.lpa.TabIndex = 24;
            this.lpa.Text = "Argumento del perihelio:";
            // 
            // lna
            // 
            this.lna.AutoSize = true;
            this.lna.Location = new System.Drawing.Point(7, 249);
            this.lna.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lna.Name = "lna";
            this.lna.Size = new System.Drawing.Size(204, 17);
            this.lna.TabIndex = 26;
            this.lna.Text = "Longitud del nodo ascendente:";
            // 
            // li
            // 
            this.li.AutoSize = true;
            this.li.Location = new System.Drawing.Point(7, 276);
            this.li.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.li.Name = "li";
            this.li.Size = new System.Drawing.Size(153, 17);
            this.li.TabIndex = 28;
            this.li.Text = "Inclinación de la órbita:";
            // 
            // TResPos
            // 
            this.TResPos.Location = new System.Drawing.Point(13, 444);
            this.TResPos.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TResPos.Multiline = true;
            this.TResPos.Name = "TResPos";
            this.TResPos.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TResPos.Size = new System.Drawing.Size(495, 155);
            this.TResPos.TabIndex = 30;
            // 
            // dtDate
            // 
            this.dtDate.CustomFormat = "d/M/yyyy H:m:s";
            this.dtDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtDate.Location = new System.Drawing.Point(25, 412);
            this.dtDate.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dtDate.Name = "dtDate";
            this.dtDate.Size = new System.Drawing.Size(171, 22);
            this.dtDate.TabIndex = 32;
            // 
            // gData
            // 
            this.gData.Controls.Add(this.buttonDeleteObject);
            this.gData.Controls.Add(this.buttonInsertObject);
            this.gData.Controls.Add(this.optComet);
            this.gData.Controls.Add(this.optAsteroid);
            this.gData.Controls.Add(this.cmdFind);
            this.gData.Controls.Add(this.TId);
            this.gData.Controls.Add(this.lId);
            this.gData.Controls.Add(this.TPerihelionPassage);
            this.gData.Controls.Add(this.li);
            this.gData.Controls.Add(this.lPerihelio);
            this.gData.Controls.Add(this.TInclination);
            this.gData.Controls.Add(this.dtJD);
            this.gData.Controls.Add(this.lna);
            this.gData.Controls.Add(this.TPerihelionDistance);
            this.gData.Controls.Add(this.TNode);
            this.gData.Controls.Add(this.lPerihelionDistance);
            this.gData.Controls.Add(this.lpa);
            this.gData.Controls.Add(this.Ta);
            this.gData.Controls.Add(this.TPArgument);
            this.gData.Controls.Add(this.la);
            this.gData.Controls.Add(this.lSlope);
            this.gData.Controls.Add(this.TMeanAnomaly);
            this.gData.Controls.Add(this.TSlope);
            this.gData.Controls.Add(this.lMeanAnomaly);
            this.gData.Controls.Add(this.lM);
            this.gData.Controls.Add(this.TEquinox);
            this.gData.Controls.Add(this.TMag);
            this.gData.Controls.Add(this.lequinox);
            this.gData.Controls.Add(this.le);
            this.gData.Controls.Add(this.TExcentricity);
            this.gData.Location = new System.Drawing.Point(8, 7);
            this.gData.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gData.Name = "gData";
            this.gData.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gData.Size = new System.Drawing.Size(496, 354);
            this.gData.TabIndex = 33;
            this.gData.TabStop = false;
            this.gData.Text = "Datos Orbitales";
            // 
            // buttonDeleteObject
            // 
            this.buttonDeleteObject.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonDeleteObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonDeleteObject.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteObject.Image")));
            this.buttonDeleteObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonDeleteObject.Location = new System.Drawing.Point(12, 304);
            this.buttonDeleteObject.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonDeleteObject.Name = "buttonDeleteObject";
            this.buttonDeleteObject.Size = new System.Drawing.Size(147, 34);
            this.buttonDeleteObject.TabIndex = 102;
            this.buttonDeleteObject.Text = "Borrar objeto";
            this.buttonDeleteObject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonDeleteObject.UseVisualStyleBackColor = true;
            this.buttonDeleteObject.Click += new System.EventHandler(this.buttonDeleteObject_Click);
            // 
            // buttonInsertObject
            // 
            this.buttonInsertObject.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonInsertObject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonInsertObject.Image = ((System.Drawing.Image)(resources.GetObject("buttonInsertObject.Image")));
            this.buttonInsertObject.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonInsertObject.Location = new System.Drawing.Point(167, 304);
            this.buttonInsertObject.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonInsertObject.Name = "buttonInsertObject";
            this.buttonInsertObject.Size = new System.Drawing.Size(312, 34);
            this.buttonInsertObject.TabIndex = 101;
            this.buttonInsertObject.Text = "Insertar/Actualizar objeto en el catálogo";
            this.buttonInsertObject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonInsertObject.UseVisualStyleBackColor = true;
            this.buttonInsertObject.Click += new System.EventHandler(this.buttonInsertObject_Click);
            // 
            // cmdFind
            // 
            this.cmdFind.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdFind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdFind.Image = ((System.Drawing.Image)(resources.GetObject("cmdFind.Image")));
            this.cmdFind.Location = new System.Drawing.Point(447, 43);
            this.cmdFind.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdFind.Name = "cmdFind";
            this.cmdFind.Size = new System.Drawing.Size(32, 30);
            this.cmdFind.TabIndex = 31;
            this.cmdFind.UseVisualStyleBackColor = true;
            this.cmdFind.Click += new System.EventHandler(this.cmdFind_Click);
            // 
            // cmdCalc
            // 
            this.cmdCalc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCalc.Image = ((System.Drawing.Image)(resources.GetObject("cmdCalc.Image")));
            this.cmdCalc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdCalc.Location = new System.Drawing.Point(205, 407);
            this.cmdCalc.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdCalc.Name = "cmdCalc";
            this.cmdCalc.Size = new System.Drawing.Size(147, 34);
            this.cmdCalc.TabIndex = 29;
            this.cmdCalc.Text = "Calcular";
            this.cmdCalc.UseVisualStyleBackColor = true;
            this.cmdCalc.Click += new System.EventHandler(this.cmdCalc_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbMant);
            this.tabControl1.Controls.Add(this.tbHttp);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(528, 405);
            this.tabControl1.TabIndex = 34;
            // 
            // tbMant
            // 
            this.tbMant.Controls.Add(this.gData);
            this.tbMant.Location = new System.Drawing.Point(4, 25);
            this.tbMant.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbMant.Name = "tbMant";
            this.tbMant.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbMant.Size = new System.Drawing.Size(520, 376);
            this.tbMant.TabIndex = 0;
            this.tbMant.Text = "Mantenimiento";
            this.tbMant.UseVisualStyleBackColor = true;
            // 
            // tbHttp
            // 
            this.tbHttp.Controls.Add(this.gAsteroids);
            this.tbHttp.Controls.Add(this.gComets);
            this.tbHttp.Location = new System.Drawing.Point(4, 25);
            this.tbHttp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbHttp.Name = "tbHttp";
            this.tbHttp.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tbHttp.Size = new System.Drawing.Size(520, 376);
            this.tbHttp.TabIndex = 1;
            this.tbHttp.Text = "Carga desde el MPC";
            this.tbHttp.UseVisualStyleBackColor = true;
            // 
            // gAsteroids
            // 
            this.gAsteroids.Controls.Add(this.TAsteroidN);
            this.gAsteroids.Controls.Add(this.lInfo);
            this.gAsteroids.Controls.Add(this.label6);
            this.gAsteroids.Controls.Add(this.cmdAsteroidWeb);
            this.gAsteroids.Controls.Add(this.lahttp);
            this.gAsteroids.Controls.Add(this.TAsteroidFileName);
            this.gAsteroids.Controls.Add(this.cmdAsteridOpen);
            this.gAsteroids.Controls.Add(this.lafile);
            this.gAsteroids.Location = new System.Drawing.Point(11, 137);
            this.gAsteroids.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gAsteroids.Name = "gAsteroids";
            this.gAsteroids.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gAsteroids.Size = new System.Drawing.Size(493, 172);
            this.gAsteroids.TabIndex = 4;
            this.gAsteroids.TabStop = false;
            this.gAsteroids.Text = "Asteroides";
            // 
            // TAsteroidN
            // 
            this.TAsteroidN.Location = new System.Drawing.Point(328, 118);
            this.TAsteroidN.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TAsteroidN.Name = "TAsteroidN";
            this.TAsteroidN.Size = new System.Drawing.Size(63, 22);
            this.TAsteroidN.TabIndex = 8;
            this.TAsteroidN.Text = "1000";
            this.TAsteroidN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lInfo
            // 
            this.lInfo.Location = new System.Drawing.Point(9, 106);
            this.lInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(311, 37);
            this.lInfo.TabIndex = 7;
            this.lInfo.Text = "Advertencia: este fichero contiene más de 150.000 entradas. Procesar sólo las pri" +
                "meras:";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label6.Location = new System.Drawing.Point(119, 70);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(316, 25);
            this.label6.TabIndex = 6;
            this.label6.Text = "http://www.minorplanetcenter.org/iau/MPCORB/MPCORB.DAT";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdAsteroidWeb
            // 
            this.cmdAsteroidWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAsteroidWeb.Image = ((System.Drawing.Image)(resources.GetObject("cmdAsteroidWeb.Image")));
            this.cmdAsteroidWeb.Location = new System.Drawing.Point(443, 66);
            this.cmdAsteroidWeb.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdAsteroidWeb.Name = "cmdAsteroidWeb";
            this.cmdAsteroidWeb.Size = new System.Drawing.Size(33, 28);
            this.cmdAsteroidWeb.TabIndex = 3;
            this.cmdAsteroidWeb.UseVisualStyleBackColor = true;
            this.cmdAsteroidWeb.Click += new System.EventHandler(this.cmdAsteroidWeb_Click);
            // 
            // lahttp
            // 
            this.lahttp.AutoSize = true;
            this.lahttp.Location = new System.Drawing.Point(5, 73);
            this.lahttp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lahttp.Name = "lahttp";
            this.lahttp.Size = new System.Drawing.Size(105, 17);
            this.lahttp.TabIndex = 4;
            this.lahttp.Text = "Desde internet:";
            // 
            // TAsteroidFileName
            // 
            this.TAsteroidFileName.Location = new System.Drawing.Point(176, 37);
            this.TAsteroidFileName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TAsteroidFileName.Name = "TAsteroidFileName";
            this.TAsteroidFileName.Size = new System.Drawing.Size(257, 22);
            this.TAsteroidFileName.TabIndex = 2;
            // 
            // cmdAsteridOpen
            // 
            this.cmdAsteridOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAsteridOpen.Image = ((System.Drawing.Image)(resources.GetObject("cmdAsteridOpen.Image")));
            this.cmdAsteridOpen.Location = new System.Drawing.Point(443, 34);
            this.cmdAsteridOpen.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdAsteridOpen.Name = "cmdAsteridOpen";
            this.cmdAsteridOpen.Size = new System.Drawing.Size(33, 28);
            this.cmdAsteridOpen.TabIndex = 0;
            this.cmdAsteridOpen.UseVisualStyleBackColor = true;
            this.cmdAsteridOpen.Click += new System.EventHandler(this.cmdAsteridOpen_Click);
            // 
            // lafile
            // 
            this.lafile.AutoSize = true;
            this.lafile.Location = new System.Drawing.Point(5, 41);
            this.lafile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lafile.Name = "lafile";
            this.lafile.Size = new System.Drawing.Size(160, 17);
            this.lafile.TabIndex = 1;
            this.lafile.Text = "Desde archivo en disco:";
            // 
            // gComets
            // 
            this.gComets.Controls.Add(this.label5);
            this.gComets.Controls.Add(this.cmdCometWeb);
            this.gComets.Controls.Add(this.lchttp);
            this.gComets.Controls.Add(this.TCometFileName);
            this.gComets.Controls.Add(this.cmdCometOpen);
            this.gComets.Controls.Add(this.lcfile);
            this.gComets.Location = new System.Drawing.Point(11, 21);
            this.gComets.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gComets.Name = "gComets";
            this.gComets.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gComets.Size = new System.Drawing.Size(493, 108);
            this.gComets.TabIndex = 3;
            this.gComets.TabStop = false;
            this.gComets.Text = "Cometas";
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Location = new System.Drawing.Point(119, 70);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(316, 25);
            this.label5.TabIndex = 6;
            this.label5.Text = "http://www.minorplanetcenter.org/iau/Ephemerides/Comets/Soft00Cmt.txt";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdCometWeb
            // 
            this.cmdCometWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCometWeb.Image = ((System.Drawing.Image)(resources.GetObject("cmdCometWeb.Image")));
            this.cmdCometWeb.Location = new System.Drawing.Point(443, 66);
            this.cmdCometWeb.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdCometWeb.Name = "cmdCometWeb";
            this.cmdCometWeb.Size = new System.Drawing.Size(33, 28);
            this.cmdCometWeb.TabIndex = 3;
            this.cmdCometWeb.UseVisualStyleBackColor = true;
            this.cmdCometWeb.Click += new System.EventHandler(this.cmdCometWeb_Click);
            // 
            // lchttp
            // 
            this.lchttp.AutoSize = true;
            this.lchttp.Location = new System.Drawing.Point(5, 73);
            this.lchttp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lchttp.Name = "lchttp";
            this.lchttp.Size = new System.Drawing.Size(105, 17);
            this.lchttp.TabIndex = 4;
            this.lchttp.Text = "Desde internet:";
            // 
            // TCometFileName
            // 
            this.TCometFileName.Location = new System.Drawing.Point(176, 37);
            this.TCometFileName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.TCometFileName.Name = "TCometFileName";
            this.TCometFileName.Size = new System.Drawing.Size(257, 22);
            this.TCometFileName.TabIndex = 2;
            // 
            // cmdCometOpen
            // 
            this.cmdCometOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdCometOpen.Image = ((System.Drawing.Image)(resources.GetObject("cmdCometOpen.Image")));
            this.cmdCometOpen.Location = new System.Drawing.Point(443, 34);
            this.cmdCometOpen.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdCometOpen.Name = "cmdCometOpen";
            this.cmdCometOpen.Size = new System.Drawing.Size(33, 28);
            this.cmdCometOpen.TabIndex = 0;
            this.cmdCometOpen.UseVisualStyleBackColor = true;
            this.cmdCometOpen.Click += new System.EventHandler(this.cmdCometOpen_Click);
            // 
            // lcfile
            // 
            this.lcfile.AutoSize = true;
            this.lcfile.Location = new System.Drawing.Point(5, 41);
            this.lcfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lcfile.Name = "lcfile";
            this.lcfile.Size = new System.Drawing.Size(160, 17);
            this.lcfile.TabIndex = 1;
            this.lcfile.Text = "Desde archivo en disco:";
            // 
            // cmdScopeCoord
            // 
            this.cmdScopeCoord.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmdScopeCoord.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdScopeCoord.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Bold);
            this.cmdScopeCoord.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdScopeCoord.Image = ((System.Drawing.Image)(resources.GetObject("cmdScopeCoord.Image")));
            this.cmdScopeCoord.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdScopeCoord.Location = new System.Drawing.Point(360, 407);
            this.cmdScopeCoord.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cmdScopeCoord.Name = "cmdScopeCoord";
            this.cmdScopeCoord.Size = new System.Drawing.Size(147, 34);
            this.cmdScopeCoord.TabIndex = 83;
            this.cmdScopeCoord.Text = "Scope Coord";
            this.cmdScopeCoord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdScopeCoord.UseVisualStyleBackColor = true;
            this.cmdScopeCoord.Click += new System.EventHandler(this.cmdScopeCoord_Click);
            // 
            // dlgOrbitalElements
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 609);
            this.Controls.Add(this.cmdScopeCoord);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.dtDate);
            this.Controls.Add(this.TResPos);
            this.Controls.Add(this.cmdCalc);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "dlgOrbitalElements";
            this.ShowInTaskbar = false;
            this.Text = "Elementos Orbitales";
            this.Load += new System.EventHandler(this.dlgOrbitalElements_Load);
            this.gData.ResumeLayout(false);
            this.gData.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tbMant.ResumeLayout(false);
            this.tbHttp.ResumeLayout(false);
            this.gAsteroids.ResumeLayout(false);
            this.gAsteroids.PerformLayout();
            this.gComets.ResumeLayout(false);
            this.gComets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Must be set before the form loads, since Load and SetUILanguage read it.
        /// </summary>
        public RENLALIO.ProgramOptions ConfigOptions {
            get { return options; }
            set { options = value; }
        }

        public RENLALIO.Database.eqDatabase Database {
            set { database = value; }
            get { return database; }
        }

        /// <summary>
        /// Replaces the designer texts with those for options.Language. options must be set first.
        /// </summary>
        public void SetUILanguage() {
            // A new MessageServer is made on each call. Labels get their translated string plus a
            // colon, while buttons, tabs and group titles take the string as it is.
            RENLALIO.i18n.MessageServer messageserver = new RENLALIO.i18n.MessageServer();
            messageserver.Language = options.Language;
            gData.Text = messageserver.getString("_dlgOE_Title");
            optComet.Text = messageserver.getString("_prj_Comet");
            optAsteroid.Text = messageserver.getString("_prj_Asteroid");
            lId.Text = messageserver.getString("_dlgOE_Id") + ":";
            lPerihelio.Text = messageserver.getString("_dlgOE_Peri") + ":";
            la.Text = messageserver.getString("_dlgOE_a") + ":";
            lMeanAnomaly.Text = messageserver.getString("_dlgOE_M") + ":";
            le.Text = messageserver.getString("_dlgOE_e") + ":";
            lPerihelionDistance.Text = messageserver.getString("_dlgOE_q") + ":";
            lM.Text = messageserver.getString("_dlgOE_Mag") + ":";
            lSlope.Text = messageserver.getString("_dlgOE_Slope") + ":";
            lequinox.Text = messageserver.getString("_dlgOE_equinox") + ":";
            lpa.Text = messageserver.getString("_dlgOE_w") + ":";
            lna.Text = messageserver.getString("_dlgOE_N") + ":";
            li.Text = messageserver.getString("_dlgOE_i") + ":";
            cmdCalc.Text = messageserver.getString("_Calc");
            tbMant.Text = messageserver.getString("_dlgOE_Mant");
            tbHttp.Text = messageserver.getString("_dlgOE_MPC");
            gComets.Text = messageserver.getString("_prj_Comets");
            gAsteroids.Text = messageserver.getString("_prj_Asteroids");
            lcfile.Text = messageserver.getString("_dlgOE_File") + ":";
            lafile.Text = messageserver.getString("_dlgOE_File") + ":";
            lchttp.Text = messageserver.getString("_dlgOE_Http") + ":";
            lahttp.Text = messageserver.getString("_dlgOE_Http") + ":";
            lInfo.Text = messageserver.getString("_dlgOE_Info");
            buttonDeleteObject.Text = messageserver.getString("_DeleteObject");
            buttonInsertObject.Text = messageserver.getString("_InsertObject");
            // The window caption uses the same key as the gData title, with a colon added.
            this.Text = messageserver.getString("_dlgOE_Title") + ":";
        }

        /// <summary>
        /// options must already be set through ConfigOptions, since its observatory location is
        /// read here. objtype starts as "C" to match optComet, which the designer checks.
        /// </summary>
        private void dlgOrbitalElements_Load(object sender, EventArgs e) {
            // Moves the perihelion distance label and box from where the designer placed them,
            // beside the eccentricity row, to new coordinates inside gData.
            TPerihelionDistance.Location = new System.Drawing.Point(116, 83);
            lPerihelionDistance.Location = new System.Drawing.Point(5, 86);

            // These are hidden here, but SetObjType just below shows them again while optComet is
            // checked, so their final visibility follows the radio buttons.
            lPerihelionDistance.Visible = false;
            TPerihelionDistance.Visible = false;
            objtype = "C";
            SetObjType();

            // ephm and tm are created only here, so Calc, ShowData and the dtJD handlers depend on
            // the form having loaded first.
            ephm = new Ephemerids.Ephemerids();
            ephm.Observatory = options.observatoryLocation;
            tm = new RENLALIO.ValsaRio.Astro.CoordsTime();
            tm.Observatory = options.observatoryLocation;
            // Created here so eph is not null before the first search or calculation.
            eph = new Ephemerids.TCometData();


        }

        /// <summary>
        /// A change of selection raises CheckedChanged on both radio buttons, one losing the check
        /// and one gaining it. SetObjType reads only optComet.Checked, so both calls give the same
        /// result.
        /// </summary>
        private void optComet_CheckedChanged(object sender, EventArgs e) {
            SetObjType();
        }

        private void optAsteroid_CheckedChanged(object sender, EventArgs e) {
            SetObjType();
        }

        /// <summary>
        /// Comets are described by perihelion distance q, asteroids by semi-major axis a and mean
        /// anomaly M. Only the matching fields are shown.
        /// </summary>
        private void SetObjType() {
            // Only optComet decides: whenever it is unchecked, the object counts as an asteroid.
            if(optComet.Checked)
                objtype = "C";
            else
                objtype = "A";
            // Fields common to both kinds, such as eccentricity, inclination, node, argument of
            // perihelion, magnitudes, equinox and perihelion passage, are never hidden here.
            lPerihelionDistance.Visible = (objtype == "C");
            TPerihelionDistance.Visible = (objtype == "C");
            la.Visible = (objtype == "A");
            Ta.Visible = (objtype == "A");
            lMeanAnomaly.Visible = (objtype == "A");
            TMeanAnomaly.Visible = (objtype == "A");

        }

        private void cmdFind_Click(object sender, EventArgs e) {
            FindObject();
        }

        private void TId_KeyDown(object sender, KeyEventArgs e) {
            // Pressing Enter in the identifier box runs the same lookup as the search button.
            if(e.KeyCode == Keys.Return) {
                FindObject();
            }
        }

        /// <summary>
        /// Looks up the trimmed TId in the database. Nothing on screen changes unless the status is
        /// PARAMETROSDETERMINADOS.
        /// </summary>
        private void FindObject() {
            // orbit is replaced before the lookup. After a failed search, the earlier orbit is
            // therefore no longer the one that the insert and delete buttons use.
            orbit = new Ephemerids.OrbitalElements();
            RENLALIO.Database.Interfaces.eStatusDB status = RENLALIO.Database.Interfaces.eStatusDB.Success;
            // eph and orbit are passed by ref, so the call can fill or replace both. The
            // identifier is trimmed before the search.
            status = database.GetSolarSysObject(TId.Text.Trim(), ref eph, ref orbit, true);
            if(status == RENLALIO.Database.Interfaces.eStatusDB.Success) {
                // && binds tighter than ||. The entry counts as an asteroid when its type is "A",
                // or when q is zero while M and a are not. Anything else is treated as a comet.
                if(orbit.ObjetType == "A" || (orbit.q == 0 && orbit.M != 0) && orbit.a != 0) {
                    // objtype is set directly because assigning Checked to a radio button that is
                    // already checked raises no CheckedChanged, and SetObjType would then not run.
                    objtype = "A";
                    // Checking the radio button raises CheckedChanged, so SetObjType also switches
                    // which fields are shown.
                    optAsteroid.Checked = true;
                    // The stored type is overwritten with the kind chosen here, so a later insert
                    // saves "A" or "C" explicitly even if the entry came without one.
                    orbit.ObjetType = "A";
                }
                else {
                    // Example: an entry with an empty type, q = 1.2 and a = 0 fails both tests and
                    // lands here as a comet. So does one with q = 0, M = 0 and a = 2.7.
                    objtype = "C";
                    optComet.Checked = true;
                    orbit.ObjetType = "C";
                }
                // Fills the fields before ShowData so the screen and the result describe the same
                // orbit.
                Struct2Screen();
                // The position is recomputed from the orbit just loaded, at the time now set in
                // dtDate.
                ShowData();
            }
        }

        private void cmdCalc_Click(object sender, EventArgs e) {
            // Calcular rebuilds orbit from the boxes, discarding whatever FindObject or an import
            // loaded, then computes and shows it.
            Screen2Struct();
            ShowData();
        }

        /// <summary>
        /// Returns the Julian day of dtDate used for the position, or 0 when nothing is computed;
        /// ShowData reuses that day for the horizontal coordinates and for rise and set. orbit must
        /// already exist, since its fields are read first.
        /// </summary>
        private double Calc() {
            // Without q for a comet, or with both a and M zero for an asteroid, nothing is
            // computed. The result is 0, and eph keeps the data of the previous calculation.
            if((objtype == "C" && orbit.q == 0) || (objtype == "A" && orbit.a == 0 && orbit.M == 0)) return 0;
            // A fresh eph keeps values of a previously computed object from leaking into this one.
            eph = new Ephemerids.TCometData();
            // The hour is passed as a fraction; e.g. 21:30:36 gives 21 + 30/60 + 36/3600 = 21.51.
            double jd = tm.JulianDay(dtDate.Value.Day, dtDate.Value.Month, dtDate.Value.Year, dtDate.Value.Hour + dtDate.Value.Minute / 60.0 + dtDate.Value.Second / 3600.0);
            // Name and type are copied so that ShowData's heading names this object and picks
            // "Cometa" or "Asteroide" from eph.
            eph.Name = orbit.Name;
            eph.ObjetType = objtype;
            Ephemerids.TPlanetData sunpos = new Ephemerids.TPlanetData();
            ephm.Sun(jd, ref sunpos);
            // These options must be set before CalcComet or CalcAsteroid so the position uses
            // them.
            ephm.ApparentPos = options.ApparentPos;
            ephm.Paralax = options.Paralax;
            // objtype, not orbit.ObjetType, chooses the routine. The trailing true is passed to
            // both routines alike.
            if(objtype == "C") {
                ephm.CalcComet(jd, orbit, ref eph, true);
            }
            else {
                ephm.CalcAsteroid(jd, orbit, ref eph, true);
            }
            return jd;
        }

        /// <summary>
        /// Recomputes through Calc and writes the whole report into TResPos. Phase is listed only
        /// for asteroids.
        /// </summary>
        private void ShowData() {
            // Calc runs first, so every report reflects orbit and dtDate as they are at this
            // moment.
            double jd = Calc();
            String sres;
            double azmt = 0;
            double alt = 0;

            double rise = 0;
            double sett = 0;
            double mid = 0;

            // The heading reads eph.ObjetType, which Calc copies from objtype; the phase line
            // below tests objtype itself.
            if(eph.ObjetType == "C")
                sres = "Cometa ";
            else
                sres = "Asteroide ";
            sres = sres + eph.Name.Trim();
            // J2000 coordinates come first, then those of date. Hours formats right ascension and
            // Grades formats declination.
            sres = sres + "\r\nJ2000 AR: " + RENLALIO.ValsaRio.Astro.Hours.ToString(eph.alphaJ2000);
            sres = sres + " DC: " + RENLALIO.ValsaRio.Astro.Grades.ToString(eph.deltaJ2000);
            sres = sres + "\r\nDate AR: " + RENLALIO.ValsaRio.Astro.Hours.ToString(eph.alpha);
            sres = sres + " DC: " + RENLALIO.ValsaRio.Astro.Grades.ToString(eph.delta);
            sres = sres + "\r\nDistancia al Sol: " + eph.distance.ToString();
            sres = sres + "\r\nDistancia a la Tierra: " + eph.Delta.ToString();
            sres = sres + "\r\nElongación: " + eph.elongation.ToString();
            if(objtype == "A")
                sres = sres + "\r\nFase: " + eph.phase.ToString("F");
            // The "F" format gives fixed-point text with the culture's default decimals, e.g.
            // 12.3456 becomes "12.35" under the invariant culture's two digits.
            sres = sres + "\r\nMagnitud prevista: " + eph.magnitude.ToString("F") + "\r\n";

            // The horizontal position uses the coordinates of date and the same jd, for the
            // observatory that Load gave tm.
            tm.Equatorial2Horizontal(jd, eph.alpha, eph.delta, ref azmt, ref alt);
            sres = sres + "\r\nAzmt: " + RENLALIO.ValsaRio.Astro.Grades.ToString(azmt);
            sres = sres + " Alt: " + RENLALIO.ValsaRio.Astro.Grades.ToString(alt);

            // The hour angle is computed from the right ascension of date at the same Julian day.
            sres = sres + "\r\n A.H.: " + RENLALIO.ValsaRio.Astro.Hours.ToString(tm.HourAngle(jd, eph.alpha));

            // Rise, culmination and set come back through the ref variables, which start at 0 so
            // the test below can detect a missing rise and set.
            tm.RiseCulminationSet(1, jd, eph.alpha, eph.delta, ref rise, ref mid, ref sett);

            // When both rise and set come back as zero, only culmination is shown.
            if(rise == 0 && sett == 0) {
                sres = sres + "\r\nCulminacion: " + RENLALIO.ValsaRio.Astro.Hours.ToString(mid);
            }
            else {
                sres = sres + "\r\nOrto: " + RENLALIO.ValsaRio.Astro.Hours.ToString(rise);
                sres = sres + "\r\nCulminacion: " + RENLALIO.ValsaRio.Astro.Hours.ToString(mid);
                sres = sres + "\r\nOcaso: " + RENLALIO.ValsaRio.Astro.Hours.ToString(sett);
            }
            // The whole text box is replaced; earlier reports are not kept.
            TResPos.Text = sres;
        }

        /// <summary>
        /// Builds a fresh orbit from the text boxes. A field that fails to parse keeps the value a
        /// new OrbitalElements starts with. Comets read only q, and asteroids only a and M, so the
        /// other ones also stay at that value.
        /// </summary>
        private void Screen2Struct() {
            orbit = new Ephemerids.OrbitalElements();
            // The name is stored untrimmed, while FindObject trims the identifier before
            // searching.
            orbit.Name = TId.Text;
            orbit.ObjetType = objtype;
            try {
                // A value typed or shown with a comma or a dot is read the same in any culture.
                orbit.JD = double.Parse(TPerihelionPassage.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {

            }
            if(objtype == "C") {
                try {
                    orbit.q = double.Parse(TPerihelionDistance.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch {
                }
            }
            else {
                try {
                    orbit.a = double.Parse(Ta.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch {
                }
                try {
                    orbit.M = double.Parse(TMeanAnomaly.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
                }
                catch {
                }
            }
            // Thousands separators break the parse: "1.234,5" becomes "1.234.5" and fails, so the
            // equinox keeps its starting value. The box starts out as "2000.0".
            try {
                orbit.equinox = double.Parse(TEquinox.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.e = double.Parse(TExcentricity.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.MH = double.Parse(TMag.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.MG = double.Parse(TSlope.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.peri = double.Parse(TPArgument.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.node = double.Parse(TNode.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }
            try {
                orbit.i = double.Parse(TInclination.Text.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {
            }

        }

        /// <summary>
        /// Writes every field, including those hidden for the current kind, in the current
        /// culture's number format; Screen2Struct reads either decimal separator back.
        /// </summary>
        private void Struct2Screen() {
            TId.Text = orbit.Name.Trim();
            // Setting this text raises TPerihelionPassage_TextChanged, which moves dtJD to the
            // same date.
            TPerihelionPassage.Text = orbit.JD.ToString();
            TPerihelionDistance.Text = orbit.q.ToString();
            Ta.Text = orbit.a.ToString();
            TMeanAnomaly.Text = orbit.M.ToString();
            TEquinox.Text = orbit.equinox.ToString();
            TExcentricity.Text = orbit.e.ToString();
            TMag.Text = orbit.MH.ToString();
            TSlope.Text = orbit.MG.ToString();
            TPArgument.Text = orbit.peri.ToString();
            TNode.Text = orbit.node.ToString();
            TInclination.Text = orbit.i.ToString();
        }

        /// <summary>
        /// Writes the picker date as a Julian day into TPerihelionPassage, to minute precision.
        /// </summary>
        private void dtJD_ValueChanged(object sender, EventArgs e) {
            // The hour is passed as a fraction, e.g. 13:45 gives 13 + 45/60 = 13.75; seconds are
            // ignored.
            double jd = tm.JulianDay(dtJD.Value.Day, dtJD.Value.Month, dtJD.Value.Year, dtJD.Value.Hour + dtJD.Value.Minute / 60.0);
            TPerihelionPassage.Text = jd.ToString();
        }
        /// <summary>
        /// Setting dtJD.Value raises dtJD_ValueChanged when the date differs, and that handler
        /// rewrites this text from the picker. The picker drops seconds, so a typed day number can
        /// be replaced by the one for the whole minute. The loop stops once the value no longer
        /// changes. Unparsable text or a date out of range leaves the picker as it is.
        /// </summary>
        private void TPerihelionPassage_TextChanged(object sender, EventArgs e) {
            try {
                // Parsed with the current culture, without the comma replacement that
                // Screen2Struct uses.
                double jd = double.Parse(TPerihelionPassage.Text);
                int day = 0;
                int month = 0;
                int year = 0;
                double time = 0.0;
                tm.DateFromJD(jd, ref day, ref month, ref year, ref time);
                // time is in hours; e.g. 13.75 gives 13 h and (0.75 × 60) = 45 min.
                dtJD.Value = new DateTime(year,month,day,(int)time,(int)((time-(int)time)*60),0);
            }
            catch {
            }
        }

        /// <summary>
        /// Deletes by the name of the last found, calculated or imported orbit, which can differ
        /// from what TId now shows. Asks for confirmation first.
        /// </summary>
        private void buttonDeleteObject_Click(object sender, EventArgs e) {
            // Acts only when there is a current orbit with a non-blank name.
            if(orbit != null && orbit.Name.Trim() != "")
                if(MessageBox.Show("¿Está seguro de eliminar el objeto " + orbit.Name.Trim() + " de la base de datos.", "MisaLix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    // Nothing on screen or in orbit is cleared afterwards, so pressing the insert
                    // button would save the same object again.
                    database.DeleteSolarSysObject(orbit.Name);
                }
        }

        /// <summary>
        /// Saves the orbit last loaded by FindObject, built by Calcular or imported, not what the
        /// text boxes hold now. Edits are stored only after pressing Calcular.
        /// </summary>
        private void buttonInsertObject_Click(object sender, EventArgs e) {
            // Saves without asking for confirmation, unlike delete.
            if(orbit != null && orbit.Name.Trim() != "")
                database.UpdateSolarSysObject(orbit);
        }

        private void cmdCometOpen_Click(object sender, EventArgs e) {
            // The dialog offers only .dat files. The chosen path is shown in the box and processed
            // at once, and cancelling does nothing.
            OpenFileDialog of = new OpenFileDialog();
            of.Filter = "Formato MPC|*.dat";
            of.FilterIndex = 0;
            of.RestoreDirectory = true;
            if(of.ShowDialog() == DialogResult.OK) {
                TCometFileName.Text = of.FileName;
                ProcessCometData(false, of.FileName);
            }
        }

        private void cmdCometWeb_Click(object sender, EventArgs e) {
            // Reads the comet list straight from the MPC address, with no dialog.
            ProcessCometData(true, "http://www.minorplanetcenter.org/iau/Ephemerides/Comets/Soft00Cmt.txt");
        }

        /// <summary>
        /// Sets objtype to "C" so ShowData computes every entry as a comet; the radio buttons are
        /// left unchanged. Each entry is saved, then shown, and TResPos is repainted because the
        /// loop holds the UI thread. Afterwards orbit holds the last entry of the list.
        /// </summary>
        private void ProcessCometData(bool uri, string source) {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // objtype stays "C" after the import, so a later Calcular parses the comet fields even
            // while optAsteroid is checked, until a radio button change runs SetObjType.
            objtype = "C";
            Ephemerids.LoadOrbitalElements loe = new Ephemerids.LoadOrbitalElements();
            SortedList list = new SortedList();
            // The uri flag tells the loader whether source is a web address or a file path.
            loe.loadCometMPC(ref list, source, uri);
            for(int i = 0; i < list.Count; i++) {
                // GetByIndex walks the SortedList in key order, not in the order of the source.
                orbit = (Ephemerids.OrbitalElements)list.GetByIndex(i);
                orbit.ObjetType = "C";
                // Each entry is saved before it is computed and shown.
                database.UpdateSolarSysObject(orbit);
                ShowData();
                TResPos.Refresh();
            }
            list.Clear();
            list = null;
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void cmdAsteridOpen_Click(object sender, EventArgs e) {
            // Same dialog as for comets; the chosen path is shown in TAsteroidFileName and
            // processed at once.
            OpenFileDialog of = new OpenFileDialog();
            of.Filter = "Formato MPC|*.dat";
            of.FilterIndex = 0;
            of.RestoreDirectory = true;
            if(of.ShowDialog() == DialogResult.OK) {
                TAsteroidFileName.Text = of.FileName;
                ProcessAsteroidData(false, of.FileName);
            }
        }

        private void cmdAsteroidWeb_Click(object sender, EventArgs e) {
            // Reads the asteroid list straight from the MPC address, with no dialog.
            ProcessAsteroidData(true, "http://www.minorplanetcenter.org/iau/MPCORB/MPCORB.DAT");
        }

        /// <summary>
        /// Same flow as ProcessCometData, for asteroids. At most maxp entries are requested from
        /// the loader.
        /// </summary>
        private void ProcessAsteroidData(bool uri, string source) {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // As with comets, objtype stays "A" after the import until SetObjType runs again.
            objtype = "A";
            Ephemerids.LoadOrbitalElements loe = new Ephemerids.LoadOrbitalElements();
            SortedList list = new System.Collections.SortedList();
            // Example: "250" limits the load to 250 entries, while "" or "1e3" fail int.Parse and
            // give 1000.
            int maxp;
            try {
                maxp = int.Parse(TAsteroidN.Text);
            }
            catch {
                // Text that is not an integer falls back to 1000 entries.
                maxp = 1000;
            }
            loe.loadAsteroidMPC(ref list, source, uri, maxp);
            for(int i = 0; i < list.Count; i++) {
                orbit = (Ephemerids.OrbitalElements)list.GetByIndex(i);
                // The type is forced to "A" on each entry whatever the loader set.
                orbit.ObjetType = "A";
                database.UpdateSolarSysObject(orbit);
                ShowData();
                TResPos.Refresh();
            }
            list.Clear();
            list = null;
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Raised by cmdScopeCoord_Click with the computed object as target.
        /// </summary>
        public event RENLALIO.Controls.UserTarget UserTargetChanged;

        private void cmdScopeCoord_Click(object sender, EventArgs e) {
            // The returned day is not needed here; what matters is the eph that Calc leaves. If
            // Calc returns early, eph still describes the previous calculation, and that one is
            // what gets tested and sent.
            Calc();
            // Only objects above the horizon at dtDate are sent as a target.
            if(eph.altitude > 0) {
                // The target carries both the J2000 coordinates and those of date.
                Ephemerids.StarObject st = new Ephemerids.StarObject();
                st.AR = eph.alphaJ2000;
                st.DC = eph.deltaJ2000;
                st.DateAR = eph.alpha;
                st.DateDC = eph.delta;
                try {
                    // With no subscriber the event is null and the call throws. The empty catch
                    // also hides any exception thrown by a handler.
                    UserTargetChanged(this, st);
                }
                catch {
                }
            }
        }
    }
}
