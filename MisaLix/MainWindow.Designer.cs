namespace MisaLix
{
    partial class MainWindow
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSaveData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnSaveCameraBmp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSaveGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnZENRILIO = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnTelescope = new System.Windows.Forms.ToolStripMenuItem();
            this.mnTelType = new System.Windows.Forms.ToolStripMenuItem();
            this.ASCOMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StarBookItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lX200Item = new System.Windows.Forms.ToolStripMenuItem();
            this.dA1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.noneItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnOpenPointingModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnCat = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSysSolar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnHelpFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnCheckNewVersion = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolBQuit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBfileOpen = new System.Windows.Forms.ToolStripButton();
            this.toolBfileSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolBConfigure = new System.Windows.Forms.ToolStripButton();
            this.toolBNightVision = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.actualSite = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lTelescope = new System.Windows.Forms.ToolStripLabel();
            this.actualScope = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.lControlTelescope = new System.Windows.Forms.ToolStripLabel();
            this.actualTelescopeController = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.lCameras = new System.Windows.Forms.ToolStripLabel();
            this.actualCamera = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.lGuider = new System.Windows.Forms.ToolStripLabel();
            this.actualGuider = new System.Windows.Forms.ToolStripComboBox();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.TSscopeinfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSguiderinfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.TSGuiderCamInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnMainContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.mainTab = new System.Windows.Forms.TabControl();
            this.tabProjection = new System.Windows.Forms.TabPage();
            this.ucProjection = new RENLALIO.Controls.UCProjection();
            this.tabGuideCam = new System.Windows.Forms.TabPage();
            this.ucGuiderImgContainer = new RENLALIO.Controls.CameraControls.UCImgCOntainer();
            this.tabAnalysis = new System.Windows.Forms.TabPage();
            this.ucPicMeasures1 = new RENLALIO.Controls.UCPicMeasures();
            this.tabGoto = new System.Windows.Forms.TabPage();
            this.ucGoto1 = new RENLALIO.Controls.UCGoto();
            this.pnProccessContent = new System.Windows.Forms.Panel();
            this.gMeassuresData = new System.Windows.Forms.GroupBox();
            this.ucGMeassures = new RENLALIO.Controls.UCGraph();
            this.ucData = new RENLALIO.Controls.UCDriftPanel();
            this.pnBetaTestPulse = new System.Windows.Forms.Panel();
            this.cBetaTestDir = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TBetaTestPulse = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.TBetaTestWait = new System.Windows.Forms.NumericUpDown();
            this.cmdTestPulse = new System.Windows.Forms.Button();
            this.lTestResult = new System.Windows.Forms.Label();
            this.pnGuideGain = new System.Windows.Forms.Panel();
            this.lARAggressivity = new System.Windows.Forms.Label();
            this.trkRAAggresivity = new System.Windows.Forms.TrackBar();
            this.lDecAggressivity = new System.Windows.Forms.Label();
            this.trkDecAggresivity = new System.Windows.Forms.TrackBar();
            this.pnAlign = new System.Windows.Forms.Panel();
            this.optScheiner = new System.Windows.Forms.RadioButton();
            this.optKing = new System.Windows.Forms.RadioButton();
            this.cmdPickStar = new System.Windows.Forms.Button();
            this.pnScheinerZones = new System.Windows.Forms.Panel();
            this.lElevation = new System.Windows.Forms.Label();
            this.optEastStar = new System.Windows.Forms.RadioButton();
            this.optWestStar = new System.Windows.Forms.RadioButton();
            this.lAzimut = new System.Windows.Forms.Label();
            this.optMeridianStar = new System.Windows.Forms.RadioButton();
            this.chkNotExact = new System.Windows.Forms.CheckBox();
            this.pnKing = new System.Windows.Forms.Panel();
            this.optKingAltitude = new System.Windows.Forms.RadioButton();
            this.optKingAzimuth = new System.Windows.Forms.RadioButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cmdAction = new System.Windows.Forms.Button();
            this.cmdCenter = new System.Windows.Forms.Button();
            this.cmdCalibAutoguide = new System.Windows.Forms.Button();
            this.cmdGuideConfig = new System.Windows.Forms.Button();
            this.cmdGuide = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.pnLeft = new System.Windows.Forms.Panel();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.tableLayoutButton = new System.Windows.Forms.TableLayoutPanel();
            this.homeButton = new System.Windows.Forms.Button();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.alignButton = new System.Windows.Forms.Button();
            this.guideButton = new System.Windows.Forms.Button();
            this.measurePEButton = new System.Windows.Forms.Button();
            this.analizeButton = new System.Windows.Forms.Button();
            this.gotoButton = new System.Windows.Forms.Button();
            this.pnRight = new System.Windows.Forms.Panel();
            this.gCamControl = new System.Windows.Forms.GroupBox();
            this.ucImageControl = new RENLALIO.Controls.CameraControls.UCImageControlMin();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gScopeTarget = new System.Windows.Forms.GroupBox();
            this.ucScopeTarget = new RENLALIO.Controls.ScopeControls.UCScopeTarget();
            this.gScope = new System.Windows.Forms.GroupBox();
            this.uControlPad1 = new RENLALIO.Controls.ScopeControls.UControlPad();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.StatusBar.SuspendLayout();
            this.pnMainContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.mainTab.SuspendLayout();
            this.tabProjection.SuspendLayout();
            this.tabGuideCam.SuspendLayout();
            this.tabAnalysis.SuspendLayout();
            this.tabGoto.SuspendLayout();
            this.pnProccessContent.SuspendLayout();
            this.gMeassuresData.SuspendLayout();
            this.pnBetaTestPulse.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBetaTestPulse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBetaTestWait)).BeginInit();
            this.pnGuideGain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkRAAggresivity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkDecAggresivity)).BeginInit();
            this.pnAlign.SuspendLayout();
            this.pnScheinerZones.SuspendLayout();
            this.pnKing.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnLeft.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.tableLayoutButton.SuspendLayout();
            this.pnRight.SuspendLayout();
            this.gCamControl.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gScopeTarget.SuspendLayout();
            this.gScope.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnFile,
            this.mnTelescope,
            this.mnData,
            this.mnHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1100, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mnFile
            // 
            this.mnFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnOpen,
            this.mnSaveData,
            this.toolStripMenuItem1,
            this.mnSaveCameraBmp,
            this.mnSaveGraph,
            this.toolStripMenuItem2,
            this.mnZENRILIO,
            this.toolStripMenuItem3,
            this.mnExit});
            this.mnFile.Name = "mnFile";
            this.mnFile.Size = new System.Drawing.Size(37, 20);
            this.mnFile.Text = "File";
            // 
            // mnOpen
            // 
            this.mnOpen.Name = "mnOpen";
            this.mnOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnOpen.Size = new System.Drawing.Size(200, 22);
            this.mnOpen.Text = "Open...";
            this.mnOpen.Click += new System.EventHandler(this.mnOpen_Click);
            // 
            // mnSaveData
            // 
            this.mnSaveData.Name = "mnSaveData";
            this.mnSaveData.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnSaveData.Size = new System.Drawing.Size(200, 22);
            this.mnSaveData.Text = "Save data...";
            this.mnSaveData.Click += new System.EventHandler(this.mnSaveData_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(197, 6);
            // 
            // mnSaveCameraBmp
            // 
            this.mnSaveCameraBmp.Name = "mnSaveCameraBmp";
            this.mnSaveCameraBmp.Size = new System.Drawing.Size(200, 22);
            this.mnSaveCameraBmp.Text = "Save camera image...";
            this.mnSaveCameraBmp.Click += new System.EventHandler(this.mnSaveCameraBmp_Click);
            // 
            // mnSaveGraph
            // 
            this.mnSaveGraph.Name = "mnSaveGraph";
            this.mnSaveGraph.Size = new System.Drawing.Size(200, 22);
            this.mnSaveGraph.Text = "Save graph...";
            this.mnSaveGraph.Click += new System.EventHandler(this.mnSaveGraph_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(197, 6);
            // 
            // mnZENRILIO
            // 
            this.mnZENRILIO.Name = "mnZENRILIO";
            this.mnZENRILIO.Size = new System.Drawing.Size(200, 22);
            this.mnZENRILIO.Text = "Setup wizard...";
            this.mnZENRILIO.Click += new System.EventHandler(this.mnZENRILIO_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(197, 6);
            // 
            // mnExit
            // 
            this.mnExit.Name = "mnExit";
            this.mnExit.Size = new System.Drawing.Size(200, 22);
            this.mnExit.Text = "Exit";
            this.mnExit.Click += new System.EventHandler(this.mnExit_Click);
            // 
            // mnTelescope
            // 
            this.mnTelescope.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnTelType,
            this.configureItem,
            this.toolStripMenuItem5,
            this.mnOpenPointingModel});
            this.mnTelescope.Name = "mnTelescope";
            this.mnTelescope.Size = new System.Drawing.Size(71, 20);
            this.mnTelescope.Text = "Telescope";
            // 
            // mnTelType
            // 
            this.mnTelType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ASCOMItem,
            this.StarBookItem,
            this.lX200Item,
            this.dA1ToolStripMenuItem,
            this.toolStripMenuItem4,
            this.noneItem});
            this.mnTelType.Name = "mnTelType";
            this.mnTelType.Size = new System.Drawing.Size(200, 22);
            this.mnTelType.Text = "Telescope type";
            // 
            // ASCOMItem
            // 
            this.ASCOMItem.Name = "ASCOMItem";
            this.ASCOMItem.Size = new System.Drawing.Size(150, 22);
            this.ASCOMItem.Text = "ASCOM...";
            this.ASCOMItem.Click += new System.EventHandler(this.ASCOMItem_Click);
            // 
            // StarBookItem
            // 
            this.StarBookItem.Name = "StarBookItem";
            this.StarBookItem.Size = new System.Drawing.Size(150, 22);
            this.StarBookItem.Text = "StarBook";
            this.StarBookItem.Click += new System.EventHandler(this.StarBookItem_Click);
            // 
            // lX200Item
            // 
            this.lX200Item.Name = "lX200Item";
            this.lX200Item.Size = new System.Drawing.Size(150, 22);
            this.lX200Item.Text = "LX200";
            this.lX200Item.Click += new System.EventHandler(this.lX200Item_Click);
            // 
            // dA1ToolStripMenuItem
            // 
            this.dA1ToolStripMenuItem.Name = "dA1ToolStripMenuItem";
            this.dA1ToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.dA1ToolStripMenuItem.Text = "DA1";
            this.dA1ToolStripMenuItem.Click += new System.EventHandler(this.dA1ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(147, 6);
            // 
            // noneItem
            // 
            this.noneItem.Name = "noneItem";
            this.noneItem.Size = new System.Drawing.Size(150, 22);
            this.noneItem.Text = "Disconnected";
            this.noneItem.Click += new System.EventHandler(this.noneItem_Click);
            // 
            // configureItem
            // 
            this.configureItem.Name = "configureItem";
            this.configureItem.Size = new System.Drawing.Size(200, 22);
            this.configureItem.Text = "Configure...";
            this.configureItem.Click += new System.EventHandler(this.configureItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(197, 6);
            // 
            // mnOpenPointingModel
            // 
            this.mnOpenPointingModel.Name = "mnOpenPointingModel";
            this.mnOpenPointingModel.Size = new System.Drawing.Size(200, 22);
            this.mnOpenPointingModel.Text = "Open pointing model...";
            this.mnOpenPointingModel.Click += new System.EventHandler(this.mnOpenPointingModel_Click);
            // 
            // mnData
            // 
            this.mnData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnCat,
            this.mnSysSolar});
            this.mnData.Name = "mnData";
            this.mnData.Size = new System.Drawing.Size(43, 20);
            this.mnData.Text = "Data";
            // 
            // mnCat
            // 
            this.mnCat.Name = "mnCat";
            this.mnCat.Size = new System.Drawing.Size(180, 22);
            this.mnCat.Text = "Catalogues...";
            this.mnCat.Click += new System.EventHandler(this.mnCat_Click);
            // 
            // mnSysSolar
            // 
            this.mnSysSolar.Name = "mnSysSolar";
            this.mnSysSolar.Size = new System.Drawing.Size(180, 22);
            this.mnSysSolar.Text = "Solar system...";
            this.mnSysSolar.Click += new System.EventHandler(this.mnSysSolar_Click);
            // 
            // mnHelp
            // 
            this.mnHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnHelpFile,
            this.mnCheckNewVersion,
            this.mnAbout});
            this.mnHelp.Name = "mnHelp";
            this.mnHelp.Size = new System.Drawing.Size(44, 20);
            this.mnHelp.Text = "Help";
            this.mnHelp.Click += new System.EventHandler(this.mnHelp_Click);
            // 
            // mnHelpFile
            // 
            this.mnHelpFile.Name = "mnHelpFile";
            this.mnHelpFile.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.mnHelpFile.Size = new System.Drawing.Size(200, 22);
            this.mnHelpFile.Text = "Help";
            this.mnHelpFile.Click += new System.EventHandler(this.mnHelpFile_Click);
            // 
            // mnCheckNewVersion
            // 
            this.mnCheckNewVersion.Name = "mnCheckNewVersion";
            this.mnCheckNewVersion.Size = new System.Drawing.Size(200, 22);
            this.mnCheckNewVersion.Text = "Check for a new version";
            this.mnCheckNewVersion.Click += new System.EventHandler(this.mnCheckNewVErsion_Click);
            // 
            // mnAbout
            // 
            this.mnAbout.Name = "mnAbout";
            this.mnAbout.Size = new System.Drawing.Size(200, 22);
            this.mnAbout.Text = "About MisaLix...";
            this.mnAbout.Click += new System.EventHandler(this.mnAbout_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolBQuit,
            this.toolStripSeparator1,
            this.toolBfileOpen,
            this.toolBfileSave,
            this.toolStripSeparator2,
            this.toolBConfigure,
            this.toolBNightVision,
            this.toolStripSeparator3,
            this.toolStripLabel1,
            this.actualSite,
            this.toolStripSeparator4,
            this.lTelescope,
            this.actualScope,
            this.toolStripSeparator5,
            this.lControlTelescope,
            this.actualTelescopeController,
            this.toolStripSeparator6,
            this.lCameras,
            this.actualCamera,
            this.toolStripSeparator7,
            this.lGuider,
            this.actualGuider});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1100, 25);
            this.toolStrip1.TabIndex = 1;
            // 
            // toolBQuit
            // 
            this.toolBQuit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBQuit.Image = ((System.Drawing.Image)(resources.GetObject("toolBQuit.Image")));
            this.toolBQuit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBQuit.Name = "toolBQuit";
            this.toolBQuit.Size = new System.Drawing.Size(23, 22);
            this.toolBQuit.Text = "Exit";
            this.toolBQuit.Click += new System.EventHandler(this.toolBQuit_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolBfileOpen
            // 
            this.toolBfileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBfileOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolBfileOpen.Image")));
            this.toolBfileOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBfileOpen.Name = "toolBfileOpen";
            this.toolBfileOpen.Size = new System.Drawing.Size(23, 22);
            this.toolBfileOpen.Text = "Open";
            this.toolBfileOpen.Click += new System.EventHandler(this.toolBfileOpen_Click);
            // 
            // toolBfileSave
            // 
            this.toolBfileSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBfileSave.Image = ((System.Drawing.Image)(resources.GetObject("toolBfileSave.Image")));
            this.toolBfileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBfileSave.Name = "toolBfileSave";
            this.toolBfileSave.Size = new System.Drawing.Size(23, 22);
            this.toolBfileSave.Text = "Save";
            this.toolBfileSave.Click += new System.EventHandler(this.toolBfileSave_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolBConfigure
            // 
            this.toolBConfigure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBConfigure.Image = ((System.Drawing.Image)(resources.GetObject("toolBConfigure.Image")));
            this.toolBConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBConfigure.Name = "toolBConfigure";
            this.toolBConfigure.Size = new System.Drawing.Size(23, 22);
            this.toolBConfigure.Text = "Setup wizard";
            this.toolBConfigure.Click += new System.EventHandler(this.toolBConfigure_Click);
            // 
            // toolBNightVision
            // 
            this.toolBNightVision.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolBNightVision.Image = ((System.Drawing.Image)(resources.GetObject("toolBNightVision.Image")));
            this.toolBNightVision.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolBNightVision.Name = "toolBNightVision";
            this.toolBNightVision.Size = new System.Drawing.Size(23, 22);
            this.toolBNightVision.Text = "Night vision";
            this.toolBNightVision.Click += new System.EventHandler(this.toolBNightVision_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(29, 22);
            this.toolStripLabel1.Text = "Site:";
            // 
            // actualSite
            // 
            this.actualSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actualSite.Name = "actualSite";
            this.actualSite.Size = new System.Drawing.Size(121, 25);
            this.actualSite.SelectedIndexChanged += new System.EventHandler(this.actualSite_SelectedIndexChanged);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // lTelescope
            // 
            this.lTelescope.Name = "lTelescope";
            this.lTelescope.Size = new System.Drawing.Size(62, 22);
            this.lTelescope.Text = "Telescope:";
            // 
            // actualScope
            // 
            this.actualScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actualScope.Name = "actualScope";
            this.actualScope.Size = new System.Drawing.Size(121, 25);
            this.actualScope.SelectedIndexChanged += new System.EventHandler(this.actualScope_SelectedIndexChanged);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // lControlTelescope
            // 
            this.lControlTelescope.Name = "lControlTelescope";
            this.lControlTelescope.Size = new System.Drawing.Size(63, 22);
            this.lControlTelescope.Text = "Controller:";
            // 
            // actualTelescopeController
            // 
            this.actualTelescopeController.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actualTelescopeController.Name = "actualTelescopeController";
            this.actualTelescopeController.Size = new System.Drawing.Size(90, 25);
            this.actualTelescopeController.SelectedIndexChanged += new System.EventHandler(this.actualTelescopeController_SelectedIndexChanged);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // lCameras
            // 
            this.lCameras.Name = "lCameras";
            this.lCameras.Size = new System.Drawing.Size(51, 22);
            this.lCameras.Text = "Camera:";
            // 
            // actualCamera
            // 
            this.actualCamera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actualCamera.Name = "actualCamera";
            this.actualCamera.Size = new System.Drawing.Size(121, 25);
            this.actualCamera.SelectedIndexChanged += new System.EventHandler(this.actualCamera_SelectedIndexChanged);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
            // 
            // lGuider
            // 
            this.lGuider.Name = "lGuider";
            this.lGuider.Size = new System.Drawing.Size(44, 22);
            this.lGuider.Text = "Guider:";
            // 
            // actualGuider
            // 
            this.actualGuider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.actualGuider.Name = "actualGuider";
            this.actualGuider.Size = new System.Drawing.Size(121, 25);
            this.actualGuider.SelectedIndexChanged += new System.EventHandler(this.actualGuider_SelectedIndexChanged);
            // 
            // StatusBar
            // 
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSscopeinfo,
            this.TSguiderinfo,
            this.TSGuiderCamInfo});
            this.StatusBar.Location = new System.Drawing.Point(0, 698);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Size = new System.Drawing.Size(1100, 22);
            this.StatusBar.TabIndex = 3;
            // 
            // TSscopeinfo
            // 
            this.TSscopeinfo.Name = "TSscopeinfo";
            this.TSscopeinfo.Size = new System.Drawing.Size(0, 17);
            // 
            // TSguiderinfo
            // 
            this.TSguiderinfo.Name = "TSguiderinfo";
            this.TSguiderinfo.Size = new System.Drawing.Size(0, 17);
            // 
            // TSGuiderCamInfo
            // 
            this.TSGuiderCamInfo.Name = "TSGuiderCamInfo";
            this.TSGuiderCamInfo.Size = new System.Drawing.Size(1085, 17);
            this.TSGuiderCamInfo.Spring = true;
            this.TSGuiderCamInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnMainContainer
            // 
            this.pnMainContainer.Controls.Add(this.panel1);
            this.pnMainContainer.Controls.Add(this.splitter1);
            this.pnMainContainer.Controls.Add(this.pnLeft);
            this.pnMainContainer.Controls.Add(this.pnRight);
            this.pnMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnMainContainer.Location = new System.Drawing.Point(0, 49);
            this.pnMainContainer.Name = "pnMainContainer";
            this.pnMainContainer.Size = new System.Drawing.Size(1100, 649);
            this.pnMainContainer.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.mainTab);
            this.panel1.Controls.Add(this.pnProccessContent);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(163, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(672, 649);
            this.panel1.TabIndex = 2;
            // 
            // mainTab
            // 
            this.mainTab.Controls.Add(this.tabProjection);
            this.mainTab.Controls.Add(this.tabGuideCam);
            this.mainTab.Controls.Add(this.tabAnalysis);
            this.mainTab.Controls.Add(this.tabGoto);
            this.mainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTab.Location = new System.Drawing.Point(0, 0);
            this.mainTab.Name = "mainTab";
            this.mainTab.SelectedIndex = 0;
            this.mainTab.Size = new System.Drawing.Size(672, 509);
            this.mainTab.TabIndex = 0;
            this.mainTab.SelectedIndexChanged += new System.EventHandler(this.mainTab_SelectedIndexChanged);
            // 
            // tabProjection
            // 
            this.tabProjection.Controls.Add(this.ucProjection);
            this.tabProjection.Location = new System.Drawing.Point(4, 22);
            this.tabProjection.Name = "tabProjection";
            this.tabProjection.Size = new System.Drawing.Size(664, 483);
            this.tabProjection.TabIndex = 0;
            this.tabProjection.Text = "Projection";
            this.tabProjection.UseVisualStyleBackColor = true;
            // 
            // ucProjection
            // 
            this.ucProjection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProjection.Location = new System.Drawing.Point(0, 0);
            this.ucProjection.Name = "ucProjection";
            this.ucProjection.Size = new System.Drawing.Size(664, 483);
            this.ucProjection.TabIndex = 0;
            // 
            // tabGuideCam
            // 
            this.tabGuideCam.Controls.Add(this.ucGuiderImgContainer);
            this.tabGuideCam.Location = new System.Drawing.Point(4, 22);
            this.tabGuideCam.Name = "tabGuideCam";
            this.tabGuideCam.Size = new System.Drawing.Size(664, 483);
            this.tabGuideCam.TabIndex = 1;
            this.tabGuideCam.Text = "Guide camera";
            this.tabGuideCam.UseVisualStyleBackColor = true;
            // 
            // ucGuiderImgContainer
            // 
            this.ucGuiderImgContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGuiderImgContainer.Location = new System.Drawing.Point(0, 0);
            this.ucGuiderImgContainer.Name = "ucGuiderImgContainer";
            this.ucGuiderImgContainer.Size = new System.Drawing.Size(664, 483);
            this.ucGuiderImgContainer.TabIndex = 0;
            // 
            // tabAnalysis
            // 
            this.tabAnalysis.Controls.Add(this.ucPicMeasures1);
            this.tabAnalysis.Location = new System.Drawing.Point(4, 22);
            this.tabAnalysis.Name = "tabAnalysis";
            this.tabAnalysis.Size = new System.Drawing.Size(664, 483);
            this.tabAnalysis.TabIndex = 2;
            this.tabAnalysis.Text = "Analysis";
            this.tabAnalysis.UseVisualStyleBackColor = true;
            // 
            // ucPicMeasures1
            // 
            this.ucPicMeasures1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPicMeasures1.Location = new System.Drawing.Point(0, 0);
            this.ucPicMeasures1.Name = "ucPicMeasures1";
            this.ucPicMeasures1.Size = new System.Drawing.Size(664, 483);
            this.ucPicMeasures1.TabIndex = 0;
            // 
            // tabGoto
            // 
            this.tabGoto.Controls.Add(this.ucGoto1);
            this.tabGoto.Location = new System.Drawing.Point(4, 22);
            this.tabGoto.Name = "tabGoto";
            this.tabGoto.Size = new System.Drawing.Size(664, 483);
            this.tabGoto.TabIndex = 3;
            this.tabGoto.Text = "GoTo";
            this.tabGoto.UseVisualStyleBackColor = true;
            // 
            // ucGoto1
            // 
            this.ucGoto1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGoto1.Location = new System.Drawing.Point(0, 0);
            this.ucGoto1.Name = "ucGoto1";
            this.ucGoto1.Size = new System.Drawing.Size(664, 483);
            this.ucGoto1.TabIndex = 0;
            // 
            // pnProccessContent
            // 
            this.pnProccessContent.Controls.Add(this.pnBetaTestPulse);
            this.pnProccessContent.Controls.Add(this.pnGuideGain);
            this.pnProccessContent.Controls.Add(this.pnAlign);
            this.pnProccessContent.Controls.Add(this.panel3);
            this.pnProccessContent.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnProccessContent.Location = new System.Drawing.Point(0, 509);
            this.pnProccessContent.Name = "pnProccessContent";
            this.pnProccessContent.Size = new System.Drawing.Size(672, 150);
            this.pnProccessContent.TabIndex = 1;
            this.pnProccessContent.Visible = false;
            // 
            // pnBetaTestPulse
            // 
            this.pnBetaTestPulse.Controls.Add(this.cBetaTestDir);
            this.pnBetaTestPulse.Controls.Add(this.label1);
            this.pnBetaTestPulse.Controls.Add(this.TBetaTestPulse);
            this.pnBetaTestPulse.Controls.Add(this.label2);
            this.pnBetaTestPulse.Controls.Add(this.TBetaTestWait);
            this.pnBetaTestPulse.Controls.Add(this.cmdTestPulse);
            this.pnBetaTestPulse.Controls.Add(this.lTestResult);
            this.pnBetaTestPulse.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnBetaTestPulse.Location = new System.Drawing.Point(610, 0);
            this.pnBetaTestPulse.Name = "pnBetaTestPulse";
            this.pnBetaTestPulse.Size = new System.Drawing.Size(150, 150);
            this.pnBetaTestPulse.TabIndex = 3;
            this.pnBetaTestPulse.Visible = false;
            // 
            // cBetaTestDir
            // 
            this.cBetaTestDir.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cBetaTestDir.Items.AddRange(new object[] {
            "N",
            "S",
            "E",
            "W"});
            this.cBetaTestDir.Location = new System.Drawing.Point(6, 6);
            this.cBetaTestDir.Name = "cBetaTestDir";
            this.cBetaTestDir.Size = new System.Drawing.Size(45, 21);
            this.cBetaTestDir.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Pulse (ms)";
            // 
            // TBetaTestPulse
            // 
            this.TBetaTestPulse.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.TBetaTestPulse.Location = new System.Drawing.Point(78, 33);
            this.TBetaTestPulse.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.TBetaTestPulse.Name = "TBetaTestPulse";
            this.TBetaTestPulse.Size = new System.Drawing.Size(65, 20);
            this.TBetaTestPulse.TabIndex = 2;
            this.TBetaTestPulse.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Wait (ms)";
            // 
            // TBetaTestWait
            // 
            this.TBetaTestWait.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.TBetaTestWait.Location = new System.Drawing.Point(78, 59);
            this.TBetaTestWait.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.TBetaTestWait.Name = "TBetaTestWait";
            this.TBetaTestWait.Size = new System.Drawing.Size(65, 20);
            this.TBetaTestWait.TabIndex = 4;
            this.TBetaTestWait.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // cmdTestPulse
            // 
            this.cmdTestPulse.Location = new System.Drawing.Point(6, 87);
            this.cmdTestPulse.Name = "cmdTestPulse";
            this.cmdTestPulse.Size = new System.Drawing.Size(65, 25);
            this.cmdTestPulse.TabIndex = 5;
            this.cmdTestPulse.Text = "Test";
            this.cmdTestPulse.UseVisualStyleBackColor = true;
            this.cmdTestPulse.Click += new System.EventHandler(this.cmdTestPulse_Click);
            // 
            // lTestResult
            // 
            this.lTestResult.AutoSize = true;
            this.lTestResult.Location = new System.Drawing.Point(78, 93);
            this.lTestResult.Name = "lTestResult";
            this.lTestResult.Size = new System.Drawing.Size(28, 13);
            this.lTestResult.TabIndex = 6;
            this.lTestResult.Text = "0.00";
            // 
            // pnGuideGain
            // 
            this.pnGuideGain.Controls.Add(this.lARAggressivity);
            this.pnGuideGain.Controls.Add(this.trkRAAggresivity);
            this.pnGuideGain.Controls.Add(this.lDecAggressivity);
            this.pnGuideGain.Controls.Add(this.trkDecAggresivity);
            this.pnGuideGain.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnGuideGain.Location = new System.Drawing.Point(410, 0);
            this.pnGuideGain.Name = "pnGuideGain";
            this.pnGuideGain.Size = new System.Drawing.Size(200, 150);
            this.pnGuideGain.TabIndex = 2;
            this.pnGuideGain.Visible = false;
            // 
            // lARAggressivity
            // 
            this.lARAggressivity.AutoSize = true;
            this.lARAggressivity.Location = new System.Drawing.Point(6, 6);
            this.lARAggressivity.Name = "lARAggressivity";
            this.lARAggressivity.Size = new System.Drawing.Size(90, 13);
            this.lARAggressivity.TabIndex = 0;
            this.lARAggressivity.Text = "RA aggressivity";
            // 
            // trkRAAggresivity
            // 
            this.trkRAAggresivity.Location = new System.Drawing.Point(3, 22);
            this.trkRAAggresivity.Maximum = 100;
            this.trkRAAggresivity.Name = "trkRAAggresivity";
            this.trkRAAggresivity.Size = new System.Drawing.Size(190, 45);
            this.trkRAAggresivity.TabIndex = 1;
            this.trkRAAggresivity.TickFrequency = 10;
            this.trkRAAggresivity.Value = 100;
            this.trkRAAggresivity.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkRAAggresivity_MouseUp);
            // 
            // lDecAggressivity
            // 
            this.lDecAggressivity.AutoSize = true;
            this.lDecAggressivity.Location = new System.Drawing.Point(6, 76);
            this.lDecAggressivity.Name = "lDecAggressivity";
            this.lDecAggressivity.Size = new System.Drawing.Size(93, 13);
            this.lDecAggressivity.TabIndex = 2;
            this.lDecAggressivity.Text = "Dec aggressivity";
            // 
            // trkDecAggresivity
            // 
            this.trkDecAggresivity.Location = new System.Drawing.Point(3, 92);
            this.trkDecAggresivity.Maximum = 100;
            this.trkDecAggresivity.Name = "trkDecAggresivity";
            this.trkDecAggresivity.Size = new System.Drawing.Size(190, 45);
            this.trkDecAggresivity.TabIndex = 3;
            this.trkDecAggresivity.TickFrequency = 10;
            this.trkDecAggresivity.Value = 100;
            this.trkDecAggresivity.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trkDecAggresivity_MouseUp);
            // 
            // pnAlign
            // 
            this.pnAlign.Controls.Add(this.optScheiner);
            this.pnAlign.Controls.Add(this.optKing);
            this.pnAlign.Controls.Add(this.cmdPickStar);
            this.pnAlign.Controls.Add(this.pnScheinerZones);
            this.pnAlign.Controls.Add(this.pnKing);
            this.pnAlign.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnAlign.Location = new System.Drawing.Point(170, 0);
            this.pnAlign.Name = "pnAlign";
            this.pnAlign.Size = new System.Drawing.Size(240, 150);
            this.pnAlign.TabIndex = 1;
            this.pnAlign.Visible = false;
            // 
            // optScheiner
            // 
            this.optScheiner.AutoSize = true;
            this.optScheiner.Checked = true;
            this.optScheiner.Location = new System.Drawing.Point(6, 8);
            this.optScheiner.Name = "optScheiner";
            this.optScheiner.Size = new System.Drawing.Size(67, 17);
            this.optScheiner.TabIndex = 0;
            this.optScheiner.TabStop = true;
            this.optScheiner.Text = "Scheiner";
            this.optScheiner.UseVisualStyleBackColor = true;
            this.optScheiner.CheckedChanged += new System.EventHandler(this.optScheiner_CheckedChanged);
            // 
            // optKing
            // 
            this.optKing.AutoSize = true;
            this.optKing.Location = new System.Drawing.Point(86, 8);
            this.optKing.Name = "optKing";
            this.optKing.Size = new System.Drawing.Size(46, 17);
            this.optKing.TabIndex = 1;
            this.optKing.Text = "King";
            this.optKing.UseVisualStyleBackColor = true;
            this.optKing.CheckedChanged += new System.EventHandler(this.optKing_CheckedChanged);
            // 
            // cmdPickStar
            // 
            this.cmdPickStar.Location = new System.Drawing.Point(150, 4);
            this.cmdPickStar.Name = "cmdPickStar";
            this.cmdPickStar.Size = new System.Drawing.Size(84, 24);
            this.cmdPickStar.TabIndex = 2;
            this.cmdPickStar.Text = "Find star";
            this.cmdPickStar.UseVisualStyleBackColor = true;
            this.cmdPickStar.Click += new System.EventHandler(this.cmdPickStar_Click);
            // 
            // pnScheinerZones
            // 
            this.pnScheinerZones.Controls.Add(this.lElevation);
            this.pnScheinerZones.Controls.Add(this.optEastStar);
            this.pnScheinerZones.Controls.Add(this.optWestStar);
            this.pnScheinerZones.Controls.Add(this.lAzimut);
            this.pnScheinerZones.Controls.Add(this.optMeridianStar);
            this.pnScheinerZones.Controls.Add(this.chkNotExact);
            this.pnScheinerZones.Location = new System.Drawing.Point(3, 32);
            this.pnScheinerZones.Name = "pnScheinerZones";
            this.pnScheinerZones.Size = new System.Drawing.Size(234, 90);
            this.pnScheinerZones.TabIndex = 3;
            // 
            // lElevation
            // 
            this.lElevation.AutoSize = true;
            this.lElevation.Location = new System.Drawing.Point(3, 8);
            this.lElevation.Name = "lElevation";
            this.lElevation.Size = new System.Drawing.Size(54, 13);
            this.lElevation.TabIndex = 0;
            this.lElevation.Text = "Elevation:";
            // 
            // optEastStar
            // 
            this.optEastStar.AutoSize = true;
            this.optEastStar.Location = new System.Drawing.Point(80, 6);
            this.optEastStar.Name = "optEastStar";
            this.optEastStar.Size = new System.Drawing.Size(46, 17);
            this.optEastStar.TabIndex = 1;
            this.optEastStar.Text = "East";
            this.optEastStar.UseVisualStyleBackColor = true;
            this.optEastStar.CheckedChanged += new System.EventHandler(this.optEastStar_CheckedChanged);
            // 
            // optWestStar
            // 
            this.optWestStar.AutoSize = true;
            this.optWestStar.Location = new System.Drawing.Point(150, 6);
            this.optWestStar.Name = "optWestStar";
            this.optWestStar.Size = new System.Drawing.Size(50, 17);
            this.optWestStar.TabIndex = 2;
            this.optWestStar.Text = "West";
            this.optWestStar.UseVisualStyleBackColor = true;
            this.optWestStar.CheckedChanged += new System.EventHandler(this.optWestStar_CheckedChanged);
            // 
            // lAzimut
            // 
            this.lAzimut.AutoSize = true;
            this.lAzimut.Location = new System.Drawing.Point(3, 34);
            this.lAzimut.Name = "lAzimut";
            this.lAzimut.Size = new System.Drawing.Size(47, 13);
            this.lAzimut.TabIndex = 3;
            this.lAzimut.Text = "Azimuth:";
            // 
            // optMeridianStar
            // 
            this.optMeridianStar.AutoSize = true;
            this.optMeridianStar.Checked = true;
            this.optMeridianStar.Location = new System.Drawing.Point(80, 32);
            this.optMeridianStar.Name = "optMeridianStar";
            this.optMeridianStar.Size = new System.Drawing.Size(64, 17);
            this.optMeridianStar.TabIndex = 4;
            this.optMeridianStar.TabStop = true;
            this.optMeridianStar.Text = "Meridian";
            this.optMeridianStar.UseVisualStyleBackColor = true;
            this.optMeridianStar.CheckedChanged += new System.EventHandler(this.optMeridianStar_CheckedChanged);
            // 
            // chkNotExact
            // 
            this.chkNotExact.AutoSize = true;
            this.chkNotExact.Location = new System.Drawing.Point(6, 60);
            this.chkNotExact.Name = "chkNotExact";
            this.chkNotExact.Size = new System.Drawing.Size(128, 17);
            this.chkNotExact.TabIndex = 5;
            this.chkNotExact.Text = "Not exact position";
            this.chkNotExact.UseVisualStyleBackColor = true;
            this.chkNotExact.Visible = false;
            this.chkNotExact.CheckedChanged += new System.EventHandler(this.chkNotExact_CheckedChanged);
            // 
            // pnKing
            // 
            this.pnKing.Controls.Add(this.optKingAltitude);
            this.pnKing.Controls.Add(this.optKingAzimuth);
            this.pnKing.Location = new System.Drawing.Point(3, 32);
            this.pnKing.Name = "pnKing";
            this.pnKing.Size = new System.Drawing.Size(234, 90);
            this.pnKing.TabIndex = 4;
            this.pnKing.Visible = false;
            // 
            // optKingAltitude
            // 
            this.optKingAltitude.AutoSize = true;
            this.optKingAltitude.Checked = true;
            this.optKingAltitude.Location = new System.Drawing.Point(6, 6);
            this.optKingAltitude.Name = "optKingAltitude";
            this.optKingAltitude.Size = new System.Drawing.Size(60, 17);
            this.optKingAltitude.TabIndex = 0;
            this.optKingAltitude.TabStop = true;
            this.optKingAltitude.Text = "Altitude";
            this.optKingAltitude.UseVisualStyleBackColor = true;
            // 
            // optKingAzimuth
            // 
            this.optKingAzimuth.AutoSize = true;
            this.optKingAzimuth.Location = new System.Drawing.Point(6, 32);
            this.optKingAzimuth.Name = "optKingAzimuth";
            this.optKingAzimuth.Size = new System.Drawing.Size(62, 17);
            this.optKingAzimuth.TabIndex = 1;
            this.optKingAzimuth.Text = "Azimuth";
            this.optKingAzimuth.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cmdAction);
            this.panel3.Controls.Add(this.cmdCenter);
            this.panel3.Controls.Add(this.cmdCalibAutoguide);
            this.panel3.Controls.Add(this.cmdGuideConfig);
            this.panel3.Controls.Add(this.cmdGuide);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(170, 150);
            this.panel3.TabIndex = 0;
            // 
            // cmdAction
            // 
            this.cmdAction.Location = new System.Drawing.Point(6, 6);
            this.cmdAction.Name = "cmdAction";
            this.cmdAction.Size = new System.Drawing.Size(76, 40);
            this.cmdAction.TabIndex = 0;
            this.cmdAction.UseVisualStyleBackColor = true;
            this.cmdAction.Click += new System.EventHandler(this.cmdAction_Click);
            // 
            // cmdCenter
            // 
            this.cmdCenter.Location = new System.Drawing.Point(88, 6);
            this.cmdCenter.Name = "cmdCenter";
            this.cmdCenter.Size = new System.Drawing.Size(76, 40);
            this.cmdCenter.TabIndex = 1;
            this.cmdCenter.Text = "Center";
            this.cmdCenter.UseVisualStyleBackColor = true;
            this.cmdCenter.Click += new System.EventHandler(this.cmdCenter_Click);
            // 
            // cmdCalibAutoguide
            // 
            this.cmdCalibAutoguide.Location = new System.Drawing.Point(6, 52);
            this.cmdCalibAutoguide.Name = "cmdCalibAutoguide";
            this.cmdCalibAutoguide.Size = new System.Drawing.Size(76, 40);
            this.cmdCalibAutoguide.TabIndex = 2;
            this.cmdCalibAutoguide.Text = "Calibrate";
            this.cmdCalibAutoguide.UseVisualStyleBackColor = true;
            this.cmdCalibAutoguide.Visible = false;
            this.cmdCalibAutoguide.Click += new System.EventHandler(this.cmdCalibAutoguide_Click);
            // 
            // cmdGuideConfig
            // 
            this.cmdGuideConfig.Location = new System.Drawing.Point(88, 52);
            this.cmdGuideConfig.Name = "cmdGuideConfig";
            this.cmdGuideConfig.Size = new System.Drawing.Size(76, 40);
            this.cmdGuideConfig.TabIndex = 3;
            this.cmdGuideConfig.Text = "Setup";
            this.cmdGuideConfig.UseVisualStyleBackColor = true;
            this.cmdGuideConfig.Visible = false;
            this.cmdGuideConfig.Click += new System.EventHandler(this.cmdGuideConfig_Click);
            // 
            // cmdGuide
            // 
            this.cmdGuide.Location = new System.Drawing.Point(6, 98);
            this.cmdGuide.Name = "cmdGuide";
            this.cmdGuide.Size = new System.Drawing.Size(76, 40);
            this.cmdGuide.TabIndex = 4;
            this.cmdGuide.Text = "Guide";
            this.cmdGuide.UseVisualStyleBackColor = true;
            this.cmdGuide.Visible = false;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(160, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 649);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // pnLeft
            // 
            this.pnLeft.Controls.Add(this.txtInfo);
            this.pnLeft.Controls.Add(this.buttonPanel);
            this.pnLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnLeft.Location = new System.Drawing.Point(0, 0);
            this.pnLeft.Name = "pnLeft";
            this.pnLeft.Size = new System.Drawing.Size(160, 649);
            this.pnLeft.TabIndex = 0;
            // 
            // txtInfo
            // 
            this.txtInfo.BackColor = System.Drawing.SystemColors.Info;
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Location = new System.Drawing.Point(0, 300);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(160, 349);
            this.txtInfo.TabIndex = 1;
            this.txtInfo.TabStop = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.tableLayoutButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(160, 300);
            this.buttonPanel.TabIndex = 0;
            // 
            // tableLayoutButton
            // 
            this.tableLayoutButton.ColumnCount = 1;
            this.tableLayoutButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutButton.Controls.Add(this.homeButton, 0, 0);
            this.tableLayoutButton.Controls.Add(this.calibrateButton, 0, 1);
            this.tableLayoutButton.Controls.Add(this.alignButton, 0, 2);
            this.tableLayoutButton.Controls.Add(this.guideButton, 0, 3);
            this.tableLayoutButton.Controls.Add(this.measurePEButton, 0, 4);
            this.tableLayoutButton.Controls.Add(this.analizeButton, 0, 5);
            this.tableLayoutButton.Controls.Add(this.gotoButton, 0, 6);
            this.tableLayoutButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutButton.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutButton.Name = "tableLayoutButton";
            this.tableLayoutButton.RowCount = 7;
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.28571F));
            this.tableLayoutButton.Size = new System.Drawing.Size(160, 300);
            this.tableLayoutButton.TabIndex = 0;
            // 
            // homeButton
            // 
            this.homeButton.BackColor = System.Drawing.Color.CornflowerBlue;
            this.homeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.homeButton.Name = "homeButton";
            this.homeButton.TabIndex = 0;
            this.homeButton.Text = "Home";
            this.homeButton.UseVisualStyleBackColor = false;
            this.homeButton.Click += new System.EventHandler(this.homeButton_Click);
            // 
            // calibrateButton
            // 
            this.calibrateButton.BackColor = System.Drawing.SystemColors.Info;
            this.calibrateButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.TabIndex = 1;
            this.calibrateButton.Text = "Camera angle";
            this.calibrateButton.UseVisualStyleBackColor = false;
            this.calibrateButton.Click += new System.EventHandler(this.calibrateButton_Click);
            // 
            // alignButton
            // 
            this.alignButton.BackColor = System.Drawing.SystemColors.Info;
            this.alignButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alignButton.Name = "alignButton";
            this.alignButton.TabIndex = 2;
            this.alignButton.Text = "Align";
            this.alignButton.UseVisualStyleBackColor = false;
            this.alignButton.Click += new System.EventHandler(this.alignButton_Click);
            // 
            // guideButton
            // 
            this.guideButton.BackColor = System.Drawing.SystemColors.Info;
            this.guideButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.guideButton.Name = "guideButton";
            this.guideButton.TabIndex = 3;
            this.guideButton.Text = "Guide";
            this.guideButton.UseVisualStyleBackColor = false;
            this.guideButton.Click += new System.EventHandler(this.guideButton_Click);
            // 
            // measurePEButton
            // 
            this.measurePEButton.BackColor = System.Drawing.SystemColors.Info;
            this.measurePEButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.measurePEButton.Name = "measurePEButton";
            this.measurePEButton.TabIndex = 4;
            this.measurePEButton.Text = "Periodic error";
            this.measurePEButton.UseVisualStyleBackColor = false;
            this.measurePEButton.Click += new System.EventHandler(this.measurePEButton_Click);
            // 
            // analizeButton
            // 
            this.analizeButton.BackColor = System.Drawing.SystemColors.Info;
            this.analizeButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.analizeButton.Name = "analizeButton";
            this.analizeButton.TabIndex = 5;
            this.analizeButton.Text = "Analysis";
            this.analizeButton.UseVisualStyleBackColor = false;
            this.analizeButton.Click += new System.EventHandler(this.analizeButton_Click);
            // 
            // gotoButton
            // 
            this.gotoButton.BackColor = System.Drawing.SystemColors.Info;
            this.gotoButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gotoButton.Name = "gotoButton";
            this.gotoButton.TabIndex = 6;
            this.gotoButton.Text = "GoTo";
            this.gotoButton.UseVisualStyleBackColor = false;
            this.gotoButton.Click += new System.EventHandler(this.gotoButton_Click);
            // 
            // pnRight
            // 
            this.pnRight.Controls.Add(this.gMeassuresData);
            this.pnRight.Controls.Add(this.gCamControl);
            this.pnRight.Controls.Add(this.panel2);
            this.pnRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnRight.Location = new System.Drawing.Point(835, 0);
            this.pnRight.Name = "pnRight";
            this.pnRight.Size = new System.Drawing.Size(265, 649);
            this.pnRight.TabIndex = 3;
            // 
            // gCamControl
            // 
            this.gCamControl.Controls.Add(this.ucImageControl);
            this.gCamControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.gCamControl.Location = new System.Drawing.Point(0, 125);
            this.gCamControl.Name = "gCamControl";
            this.gCamControl.Size = new System.Drawing.Size(265, 220);
            this.gCamControl.TabIndex = 1;
            this.gCamControl.TabStop = false;
            this.gCamControl.Text = "Camera control";
            // 
            // ucImageControl
            // 
            this.ucImageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucImageControl.Location = new System.Drawing.Point(3, 16);
            this.ucImageControl.Name = "ucImageControl";
            this.ucImageControl.Size = new System.Drawing.Size(259, 201);
            this.ucImageControl.TabIndex = 0;
            // 
            // gMeassuresData
            // 
            this.gMeassuresData.Controls.Add(this.ucGMeassures);
            this.gMeassuresData.Controls.Add(this.ucData);
            this.gMeassuresData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gMeassuresData.Location = new System.Drawing.Point(0, 345);
            this.gMeassuresData.Name = "gMeassuresData";
            this.gMeassuresData.Size = new System.Drawing.Size(265, 314);
            this.gMeassuresData.TabIndex = 2;
            this.gMeassuresData.TabStop = false;
            this.gMeassuresData.Text = "Data";
            // 
            // ucGMeassures
            // 
            this.ucGMeassures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGMeassures.Location = new System.Drawing.Point(3, 128);
            this.ucGMeassures.Name = "ucGMeassures";
            this.ucGMeassures.Size = new System.Drawing.Size(259, 183);
            this.ucGMeassures.TabIndex = 1;
            // 
            // ucData
            // 
            this.ucData.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucData.Location = new System.Drawing.Point(3, 16);
            this.ucData.Name = "ucData";
            this.ucData.Size = new System.Drawing.Size(259, 112);
            this.ucData.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gScopeTarget);
            this.panel2.Controls.Add(this.gScope);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(265, 125);
            this.panel2.TabIndex = 0;
            // 
            // gScopeTarget
            // 
            this.gScopeTarget.Controls.Add(this.ucScopeTarget);
            this.gScopeTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gScopeTarget.Location = new System.Drawing.Point(0, 0);
            this.gScopeTarget.Name = "gScopeTarget";
            this.gScopeTarget.Size = new System.Drawing.Size(185, 125);
            this.gScopeTarget.TabIndex = 0;
            this.gScopeTarget.TabStop = false;
            this.gScopeTarget.Text = "Target";
            // 
            // ucScopeTarget
            // 
            this.ucScopeTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucScopeTarget.Location = new System.Drawing.Point(3, 16);
            this.ucScopeTarget.Name = "ucScopeTarget";
            this.ucScopeTarget.Size = new System.Drawing.Size(179, 106);
            this.ucScopeTarget.TabIndex = 0;
            // 
            // gScope
            // 
            this.gScope.Controls.Add(this.uControlPad1);
            this.gScope.Dock = System.Windows.Forms.DockStyle.Right;
            this.gScope.Location = new System.Drawing.Point(185, 0);
            this.gScope.Name = "gScope";
            this.gScope.Size = new System.Drawing.Size(80, 125);
            this.gScope.TabIndex = 1;
            this.gScope.TabStop = false;
            this.gScope.Text = "Pad";
            // 
            // uControlPad1
            // 
            this.uControlPad1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uControlPad1.Location = new System.Drawing.Point(3, 16);
            this.uControlPad1.Name = "uControlPad1";
            this.uControlPad1.Size = new System.Drawing.Size(74, 106);
            this.uControlPad1.TabIndex = 0;
            // 
            // MainWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 720);
            this.Controls.Add(this.pnMainContainer);
            this.Controls.Add(this.StatusBar);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MisaLix";
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.Resize += new System.EventHandler(this.MainWindow_Resize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyUp);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.StatusBar.ResumeLayout(false);
            this.StatusBar.PerformLayout();
            this.pnMainContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.mainTab.ResumeLayout(false);
            this.tabProjection.ResumeLayout(false);
            this.tabGuideCam.ResumeLayout(false);
            this.tabAnalysis.ResumeLayout(false);
            this.tabGoto.ResumeLayout(false);
            this.pnProccessContent.ResumeLayout(false);
            this.gMeassuresData.ResumeLayout(false);
            this.pnBetaTestPulse.ResumeLayout(false);
            this.pnBetaTestPulse.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TBetaTestPulse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TBetaTestWait)).EndInit();
            this.pnGuideGain.ResumeLayout(false);
            this.pnGuideGain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkRAAggresivity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkDecAggresivity)).EndInit();
            this.pnAlign.ResumeLayout(false);
            this.pnAlign.PerformLayout();
            this.pnScheinerZones.ResumeLayout(false);
            this.pnScheinerZones.PerformLayout();
            this.pnKing.ResumeLayout(false);
            this.pnKing.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.pnLeft.ResumeLayout(false);
            this.pnLeft.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.tableLayoutButton.ResumeLayout(false);
            this.pnRight.ResumeLayout(false);
            this.gCamControl.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.gScopeTarget.ResumeLayout(false);
            this.gScope.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
