/*
 * Builds the program's main window and, when it loads, creates its shared objects in a fixed
 * order. These are the device list, the message strings, the database, the options, PID
 * autoguiding, a default scope aimed at the local zenith and the measurement series. Each one is
 * handed to the embedded controls, and their events are wired back to handlers on this form. After
 * that come the splash thread, sites, cameras, telescope controllers and guiders. SetUILanguage
 * sets the message language first and then relabels menus, buttons, tabs and sub-controls, so it
 * needs Messages, options and scope to exist. The menu and toolbar handlers send file opening,
 * data saving, image and graph export, the wizard and exit to shared helpers, and a menu item and
 * a toolbar button often reach the same helper.
 */
using RENLALIO;
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;
using RENLALIO.Imaging;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;
using RENLALIO.Camera;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Controls;
using RENLALIO.Controls.CameraControls;
using RENLALIO.Devices;
using RENLALIO.i18n;
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;
using MisaLix.Utils;

using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Ephemerids;

namespace MisaLix
{
    public partial class MainWindow : System.Windows.Forms.Form
    {
        #region Form Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnFile;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolBQuit;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolBfileOpen;
		private System.Windows.Forms.ToolStripButton toolBfileSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.Panel pnLeft;
		private System.Windows.Forms.Panel pnRight;
		private System.Windows.Forms.Panel pnProccessContent;
		private System.Windows.Forms.Panel pnMainContainer;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.TableLayoutPanel tableLayoutButton;
		private System.Windows.Forms.Button calibrateButton;
		private System.Windows.Forms.Button homeButton;
		private System.Windows.Forms.Button alignButton;
		private System.Windows.Forms.Button guideButton;
		private System.Windows.Forms.Button analizeButton;
		private System.Windows.Forms.Button measurePEButton;
		private System.Windows.Forms.Button gotoButton;
		private System.Windows.Forms.TextBox txtInfo;
		private System.Windows.Forms.GroupBox gMeassuresData;
		private System.Windows.Forms.GroupBox gCamControl;
		private System.Windows.Forms.GroupBox gScopeTarget;
		private System.Windows.Forms.TabControl mainTab;
		private System.Windows.Forms.TabPage tabProjection;
		private System.Windows.Forms.TabPage tabGuideCam;
		private System.Windows.Forms.TabPage tabAnalysis;
		private System.Windows.Forms.GroupBox gScope;
		private RENLALIO.Controls.ScopeControls.UControlPad uControlPad1;
		private RENLALIO.Controls.UCGraph ucGMeassures;
		private RENLALIO.Controls.ScopeControls.UCScopeTarget ucScopeTarget;
		private RENLALIO.Controls.CameraControls.UCImgCOntainer ucGuiderImgContainer;
		private RENLALIO.Controls.CameraControls.UCImageControlMin ucImageControl;
		private System.Windows.Forms.ToolStripButton toolBNightVision;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripComboBox actualSite;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox actualCamera;
        private ToolStripComboBox actualScope;
        private ToolStripMenuItem mnOpen;
        private ToolStripMenuItem mnSaveData;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnSaveCameraBmp;
        private ToolStripMenuItem mnSaveGraph;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnZENRILIO;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnExit;
        private ToolStripMenuItem mnTelescope;
        private ToolStripMenuItem mnTelType;
        private ToolStripMenuItem ASCOMItem;
        private ToolStripMenuItem dA1ToolStripMenuItem;
        private ToolStripMenuItem configureItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem noneItem;
        private ToolStripMenuItem mnData;
        private ToolStripMenuItem mnCat;
        private ToolStripMenuItem mnSysSolar;
        private ToolStripMenuItem mnHelp;
        private ToolStripMenuItem mnAbout;
        private TabPage tabGoto;
        private RENLALIO.Controls.UCProjection ucProjection;
        private Button cmdAction;
        private UCDriftPanel ucData;
        private ToolTip toolTip1;
        private Panel pnAlign;
        private Label lAzimut;
        private CheckBox chkNotExact;
        private Button cmdPickStar;
        private RadioButton optMeridianStar;
        private RadioButton optWestStar;
        private RadioButton optEastStar;
        private Label lElevation;
        private Button cmdCenter;
        private Button cmdGuide;
        private Button cmdGuideConfig;
        private RENLALIO.Controls.UCPicMeasures ucPicMeasures1;
        private RENLALIO.Controls.UCGoto ucGoto1;
        private ToolStripMenuItem lX200Item;
        private ToolStripButton toolBConfigure;
        private ToolStripStatusLabel TSscopeinfo;
        private ToolStripStatusLabel TSguiderinfo;
        private ToolStripStatusLabel TSGuiderCamInfo;
        private StatusStrip StatusBar;
        private ToolStripMenuItem mnHelpFile;
        private ToolStripMenuItem mnCheckNewVersion;
        private Button cmdCalibAutoguide;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator4;
        private Panel panel2;
        private Splitter splitter1;
        private Panel pnGuideGain;
        private TrackBar trkRAAggresivity;
        private TrackBar trkDecAggresivity;
        private Panel pnBetaTestPulse;
        private Button cmdTestPulse;
        private ComboBox cBetaTestDir;
        private Label label1;
        private NumericUpDown TBetaTestPulse;
        private Label lTestResult;
        private NumericUpDown TBetaTestWait;
        private Label label2;
        private Panel panel3;
        private Label lDecAggressivity;
        private Label lARAggressivity;
        private ToolStripMenuItem StarBookItem;
        private RadioButton optScheiner;
        private Panel pnScheinerZones;
        private RadioButton optKing;
        private Panel pnKing;
        private RadioButton optKingAltitude;
        private RadioButton optKingAzimuth;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem mnOpenPointingModel;
        private ToolStripLabel lCameras;
        private ToolStripLabel lGuider;
        private ToolStripComboBox actualGuider;
		private ToolStripLabel lTelescope;
        private ToolStripLabel lControlTelescope;
        private ToolStripComboBox actualTelescopeController;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;


        #endregion

		#region Constants
		/// <summary>
		/// Angle helpers: PiMed is a quarter turn and Pi2 a full turn in radians, rads turns
		/// degrees into radians and degs does the reverse, so 90 * rads equals PiMed.
		/// </summary>
		private const double PiMed = Math.PI/2.0d;
		private const double Pi2 = 2.0d * Math.PI;
		private const double rads = Math.PI/180d;
		private const double degs = 180d/Math.PI;
		/// <summary>
		/// Julian day of the J2000.0 epoch; the load code precesses the zenith coordinates from the
		/// current Julian day to this one.
		/// </summary>
		private const double jd2000=2451545.0;
		/// <summary>
		/// Radians per second; a full turn divided by it, Pi2 / omega_sid, is about 86164 seconds,
		/// one sidereal day.
		/// </summary>
		private const double omega_sid = 7.29210659088065200e-05;		//Velocidad angular AR
        private const int mnAmount = 5;         // Median Sampling
        private const int MasterDarkFrames = 9;
		#endregion

		#region Variables
		/// <summary>
		/// Stays null until the options step has passed; the catch in the Load handler uses this
		/// null state to decide whether loading can go on or the form must close.
		/// </summary>
		private MisaLixVersion version;
		/// <summary>
		/// Set during load from the current culture's currency decimal separator, for example a
		/// comma under a Spanish culture and a point under an English one.
		/// </summary>
		private string decimalSep;
		private CoordsTime coord;
		/// <summary>
		/// Set to AngleNotMeasured near the end of load, together with proc set to None.
		/// </summary>
		private StatusEnum status;
        private eStarRegion starlocation;
        private ProccessEnum proc;
		/// <summary>
		/// Raised at the start of load, lowered only while LoadScope_Sites runs, then raised again,
		/// and finally lowered once the load body is over, whether it ended normally or in the
		/// catch.
		/// </summary>
		private bool initFlag;
		private NightVision nv;
		private ArrayList cameraList;
		private Devices devices;
		private Camera guidercam;
		private string camid;
        private int simguideridx;
		
		private Scope scope;
		private string guiderid;
		private GuiderInterface guider;
		
		private ProgramOptions options;
			
		/// <summary>
		/// Opened from misalix.db beside the executable; a connection error there ends loading and
		/// closes the form.
		/// </summary>
		private eqDatabase database;
		private MessageServer Messages;
        private Measures mediciones;
        private Measures pixdrift;                          // Medida de la deriva en pixels 
        private ImgComparer imgcomparer;                    // Comparador de imagenes
        /// <summary>
        /// autoguiding and guiderCntrl end up pointing at the same PIDAutoguiding object:
        /// autoguiding is used for its debugMessage event, guiderCntrl for the base type's options.
        /// </summary>
        private PIDAutoguiding autoguiding;
        private AutoguidingBase guiderCntrl;

        private double gmaxpRA;
        private double gmaxpDec;
        private double gRLapse;

        private Measures guidepulses;

        private Measures MeanInitPos;
        private bool bMeanInitPosReached;

		/// <summary>
		/// Starts at the moment of load.
		/// </summary>
		private DateTime lastTartetLost; 
		
        private Player alarm;
		
        private RCST prj;
        private Projection projection;
		private DateTime timeInit;
		
		private bool proccess;
		
		private double dX;
		private double dY;
	
		private double dXi;
		private double dYi;
		private double dAR;
		private double dDC;
		private double dT;

        private float xMid;
        private float yMid;
		private double PixelXPerArcMin;			// Pixels por Minuto de arco en X
		private double PixelYPerArcMin;			// Pixels por minuto de arco en Y
        private double ArcSecPerPixelX;         // Arcsecs por Pixel en X
        private double ArcSecPerPixelY;         // Arcsecs por Pixel en Y
		private double dAltAzmt;
		private double dAlt;
		private double dAzmt;

        private double correction;
        private double maxcorrection;
        private DateTime lastT;
        private bool angleProcessed;
        private double camAngle;
        private bool exactAngle;
        private bool zoneRequest;
        private Bitmap bmpProcOn;
        private Bitmap bmpProcOff;

        private double btdPos;
        private bool modeadd;
        private TimeSpan pulseT;

        private int nMasterDark;
        private bool bMasterDark;
        private FloatImage IMDarkStack;

        /// <summary>
        /// Both hold fresh EquatorialCoords objects once load has run.
        /// </summary>
        private EquatorialCoords currentTarget;
        private EquatorialCoords currentCoord;

        private Thread ThSlew; 

        /// <summary>
        /// Captured in the Load handler, which runs on the UI thread, so it is the form's Windows
        /// Forms synchronization context; sendDelegate wraps ChangeTarget for dispatch through it.
        /// </summary>
        private SynchronizationContext SynchCtx;
        private SendOrPostCallback sendDelegate;

        /// <summary>
        /// Static because GoSplash and StopSplash are static; it holds the splash form created on
        /// the splash thread.
        /// </summary>
        private static SplashScreen sp;
        /// <summary>
        /// Created only on platforms other than MACOSX and Undetected; on those two it stays null.
        /// </summary>
        private Thread trStart;
        private frmDebug outDebug;
        private bool bPmodelLoaded;
        private object[] caminfo;

		#endregion
		
		#region Constructor
        public MainWindow()
        {
            // The InitializeComponent() call is required for Windows Forms designer support.
            InitializeComponent();
        }
		#endregion
		
		#region Load Program Functions
		/// <summary>
		/// Loads in a fixed order: devices, messages, database, options, guiding, scope, controls,
		/// wizard, splash, sites and cameras. Later steps rely on objects built earlier. Any exception
		/// shows a short notice and writes logerror.txt. The steps after the catch still run. Only
		/// the database failure returns early and skips them.
		/// </summary>
		private void MainWindow_Load(object sender, EventArgs e)
        {
			// LoadStatus gains one line per step reached and currentstr names the step in
			// progress; both go into logerror.txt on failure. Example: a throw inside LoadCameras
			// leaves LoadStatus listing Devices, MessageServer, Database, Options, Scope, ZENRILIO
			// when shown, Sites and Cameras, with currentstr set to Cameras.
			string LoadStatus = "";
			string currentstr = "";

            try
            {
                initFlag = true;
                angleProcessed = false;
                // The angle starts unprocessed at zero; near the end of load SetCameraAngle
                // applies the stored options.CameraAngle if a guider camera is held.
                camAngle = 0f;

                currentstr = "Devices";
                LoadStatus += "Loading " + currentstr + "...\r\n";
                devices = new Devices();
				
                currentstr = "MessageServer";
                LoadStatus += "Loading " + currentstr + "...\r\n";
                // Messages has to exist before the database check, because the connection error
                // text comes from Messages.getString.
                Messages = new MessageServer();

				// BASE DE DATOS

                eStatusDB DBStatus = eStatusDB.Success;
                // Cargar base de datos
                string cs_DBConnectionString = "ServerType=1";
                cs_DBConnectionString += ";Database=" + Path.GetDirectoryName(Application.ExecutablePath) + "\\misalix.db";
                // Si se ejecuta un install de VS2012 el Framework no instala el client Firebird y esta en esta ruta
                cs_DBConnectionString += ";ClientLibrary=fbembed.dll";
                cs_DBConnectionString += ";Charset=UTF-16";
                string DBPath=Path.GetDirectoryName(Application.ExecutablePath)+"\\misalix.db";

                currentstr = "Database";
                LoadStatus += "Loading " + currentstr + "...\r\n";
                // eqDatabase receives the path beside the executable and reports its outcome
                // through the ref DBStatus, which starts as Success.
                database = new eqDatabase(DBPath, ref DBStatus);
                string moreinfo;
                // Only ConectionError stops loading; any other status lets it go on. The #NL#
                // markers in the message text become blank lines.
                if (DBStatus == eStatusDB.ConectionError)
                {
                    moreinfo = Messages.getString("_RunInitError");
                    moreinfo = moreinfo.Replace("#NL#", "\r\n\r\n");
                    MessageBox.Show(moreinfo, "Error al conectar a la BBDD: ", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }

				// OPCIONES PROGRAMA
                currentstr = "Options";
                LoadStatus += "Loading " + currentstr + "...\r\n";
                // Options are read through the database, so this step has to follow the connection
                // check.
                options = new ProgramOptions(ref database);
				
				// VERSION DEL PROGRAMA
                version = new MisaLixVersion("");
                // From the version line above on, version is non-null, so a later exception no
                // longer closes the form and the steps after the catch still run.
                bPmodelLoaded = false;

				// SEPARADOR DECIMAL
				decimalSep = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
                
                // AUTOGUIADO
                autoguiding = new PIDAutoguiding();
                // Debug text raised by the PID guider goes to SetDebugMessage.
                autoguiding.debugMessage += this.SetDebugMessage;

                guiderCntrl = autoguiding;
                // ReadGuidingData runs with guiderCntrl already pointing at the PID object;
                // guiderCntrl.options is assigned only further down.
                ReadGuidingData();

                // The test pulse panel is shown only when options.EQABetatester is set, and its
                // direction box starts at N.
                pnBetaTestPulse.Visible = options.EQABetatester;
                cBetaTestDir.Text = "N";

				// DE SISTEMA
				proccess=false;
                // The SynchronizationContext is taken here, inside the Load handler, so it belongs
                // to the UI thread.
                sendDelegate = new SendOrPostCallback(this.ChangeTarget);
                SynchCtx = SynchronizationContext.Current;
                currentTarget = new EquatorialCoords();
                currentCoord = new EquatorialCoords();
				prj = new RCST();


                currentstr = "Scope";
                LoadStatus += "Loading " + currentstr + "...\r\n";

                // A new Scope is built and noneItem is checked with empty scope status text, so
                // load starts with no telescope selected in the menu.
                scope=null;
                if (scope == null)
                {
                    scope = new Scope();
                    noneItem.Checked = true;
                    // Mensaje
                    TSscopeinfo.Text = "";
                }

                // TELESCOPIO
				coord=new CoordsTime();
				// The observatory location from options drives the Julian day and the
				// horizontal-to-equatorial conversion below.
				coord.Observatory=options.observatoryLocation;
				
				double ar=0,dc=0,arp=0,dcp=0;
				// Julian day of the current moment, used by both the zenith conversion and the
				// precession.
				double jd=coord.JulianDay();
				
				// obtenemos A.R y D.C del cenit
				coord.Horizontal2Equatorial(jd,0,90,ref ar, ref dc);
				// The scope target starts at the zenith, in coordinates of date.
				scope.Target.RightAscension=ar;
				scope.Target.Declination=dc;
				// Transformamos coordenadas ecuatoriales a epoca J2000
				coord.Precession(jd,jd2000,ar,dc,ref arp,ref dcp);

				// Construimos el objetivo para la proyeccion
				Ephemerids.StarObject t=new Ephemerids.StarObject();
				// t keeps both forms: DateAR and DateDC in coordinates of date, AR and DC
				// precessed to J2000; the projection and ucProjection receive this same object.
				t.DateAR=ar;
				t.DateDC=dc;
				t.AR=arp;
				t.DC=dcp;
				
				ucScopeTarget.Messages=Messages;
				// ucScopeTarget, ucGuiderImgContainer and ucGoto1 all receive scope.Target as it
				// stands after the zenith assignment.
				ucScopeTarget.Target=scope.Target;
				
				// User changes of target go to TargetChanged; commands from this control and from
				// uControlPad1 both go to ScopeCommand.
				ucScopeTarget.UserTargetChanged+=new TargetChanged(TargetChanged);
				ucScopeTarget.Command+=new ScopeCommandPad(ScopeCommand);

				// GOTO
				ucData.Messages=Messages;
				
				// Key presses from the pad and from the guider image container both go to
				// ControlPadKeyPressed.
				uControlPad1.KeyPressed+=new ControlPadKeyPressed(ControlPadKeyPressed);
				uControlPad1.Command+=new ScopeCommandPad(ScopeCommand);
				uControlPad1.Messages=Messages;

                // Mediciones
                guidepulses = new Measures();

				
				// Opciones guiado
				guiderCntrl.options=options;

                // Aggressivity fractions become trackbar positions: 0.75 gives 75, and the int
                // cast truncates, so 0.999 gives 99. TrackBar.Value throws if the result lies
                // outside the bar's Minimum to Maximum range, and that throw lands in the catch.
                trkRAAggresivity.Value = (int)(options.GuideARAggressivity * 100.0);
                trkDecAggresivity.Value = (int)(options.GuideDCAggressivity * 100.0);

                exactAngle=true;
                // mediciones feeds both the realtime graph and ucPicMeasures1, while guidepulses
                // goes to ucPicMeasures1 as its pulse series.
                mediciones = new Measures();
                pixdrift = new Measures();
                imgcomparer = new ImgComparer();
                ucGMeassures.Measure=mediciones;
                ucGMeassures.Curvetype=UCGraph.graphType.realtime;
                ucGMeassures.ForceGraph=true;	// Mostrar siempre las graficas elija el guiador
                ucPicMeasures1.Mediciones = mediciones;
                ucPicMeasures1.Pulsos = guidepulses;
                ucPicMeasures1.Options = options;
                ucPicMeasures1.Messages = Messages;
				
				// Cámara Guiador

				ucGuiderImgContainer.UserPickStar+=new PickStar(UserPickStar);
				// The image container reports star picks, subframe selections, cursor info and key
				// presses back to handlers on this form.
				ucGuiderImgContainer.UserSubFrameTacked+=new SubFrameTacked(UserSubFrameTacked);
				ucGuiderImgContainer.CamCursorInfo+=new CamMouseInfo(CamMouseInfo);
				ucGuiderImgContainer.KeyPressed+=new ControlPadKeyPressed(ControlPadKeyPressed);

                ucGuiderImgContainer.ShowReticle = true;
                ucGuiderImgContainer.ChangeShowMode(UCImgCOntainer.ShowMode.AutoStretchMode);
                ucGuiderImgContainer.CanSubFrame = true;
                ucGuiderImgContainer.CameraPixelSizeX = options.CameraPixelSizeX;
                ucGuiderImgContainer.CameraPixelSizeY = options.CameraPixelSizeY;
                ucGuiderImgContainer.ScopeFocalLenght = options.ScopeFocalLenght;
                ucGuiderImgContainer.ShowCorrection = false;
                ucGuiderImgContainer.ScopeTarget = scope.Target;
                // Image property changes, master dark requests and camera settings from the image
                // control come back through these three handlers.
                ucImageControl.ImagePropChanged += new PropChanged(ImageProps);
                ucImageControl.MasterDark += new MasterDarkEvent(MasterDarkEvent);
                ucImageControl.CameraSettings += new CameraSettingsEvent(CameraSettingsEvent);
				
				// Proyeccion
				projection=new Projection();
				// The projection gets the observatory, the database and the zenith star object,
				// and is then handed to ucProjection and, as SkyChart, to ucGoto1.
				projection.Observatory=options.observatoryLocation;
				projection.Database=database;
				projection.Target=t;
			
				ucProjection.SkyChart=projection;
				ucProjection.Options=options;
				ucProjection.Messages=Messages;
				ucProjection.Target=t;
				
				// A target picked in the projection or in the goto control goes to the same
				// TargetTaked handler.
				ucProjection.TargetTacked+=new UserTarget(TargetTaked);
				
				// The process panel starts hidden.
				pnProccessContent.Visible=false;

                // Goto
                ucGoto1.SkyChart = projection;
                ucGoto1.ScopeTarget = scope.Target;
                ucGoto1.DataBase = database;
                ucGoto1.Messages = Messages;
                ucGoto1.Options = options;
                ucGoto1.TargetTacked += new UserTarget(TargetTaked);
                // ucGoto1.Start runs once all its properties are set; ucProjection.Start waits
                // until after the try block.
                ucGoto1.Start();

				
				// LIBRERIAS EXTERNAS
				nv=new NightVision();

                // The wizard step, and its line in LoadStatus, happen only when
                // options.showZENRILIO is set.
                if (options.showZENRILIO)
                {
                    currentstr = "ZENRILIO";
                    LoadStatus += "Loading " + currentstr + "...\r\n";
                    // The first-time wizard runs before the splash screen starts, and once the
                    // scope, coordinates and controls exist: a wizard that sets a driver connects it.
                    LoadWizard();
                }

                // CARGAR SPLASH
                GeneralUtils gu = new GeneralUtils();
                // The splash thread is started only on platforms other than MACOSX and Undetected;
                // on those two no splash is shown.
                if (gu.getPlatform() != GeneralUtils.PlatformDetected.MACOSX &&
                    gu.getPlatform() != GeneralUtils.PlatformDetected.Undetected)
                {
                    // No puede tocar interfaz grafica, darle su propio thread
                    trStart = new Thread(new ThreadStart(GoSplash));
                    trStart.Name = "Splash screen Thread";
                    // The STA apartment is requested before Start, as a Windows Forms message loop
                    // requires; TrySetApartmentState returns false rather than throwing when it
                    // cannot be set.
                    trStart.TrySetApartmentState(ApartmentState.STA);
                    trStart.Start();
                }
				
                currentstr = "Sites";
                LoadStatus += "Loading " + currentstr + "...\r\n";
                // initFlag is lowered just for LoadScope_Sites and raised again right after.
                initFlag = false;
                LoadScope_Sites();
                initFlag = true;

                currentstr = "Cameras";
                LoadStatus += "Loading " + currentstr + "...\r\n";
				LoadCameras();
				
				// Inicializar variables de estado
                status = StatusEnum.AngleNotMeasured;
                proc = ProccessEnum.None;

                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // The manifest resource names must match the embedded files; a missing resource
                // gives a null stream, and the Bitmap constructor then throws into the catch.
                bmpProcOn=new Bitmap(thisExe.GetManifestResourceStream("MisaLix.img.clock_stop.png"));
                bmpProcOff = new Bitmap(thisExe.GetManifestResourceStream("MisaLix.img.clock_play.png"));

                guiderid = "";
                currentstr = "Guider"; LoadStatus+="Loading "+currentstr+"...\r\n";
                // currentstr is cleared here, so a failure in the remaining steps logs the step
                // list without the while-loading line. SetConfigParameters then runs before
                // SaveOptions, so the saved options include whatever it changes.
                currentstr = ""; 
				// APLICACION VALORES INIUCIALES
                SetConfigParameters();

                // Guardar configuracion actualizada
                options.SaveOptions();

				// SetUILanguage needs scope and Messages, both built above, and the welcome
				// message that follows comes out in the chosen language.
				SetUILanguage();
				SetMessage("_MsgWelcome");

				// INICIALIZACION 
				// Tiempo para flash de error de comunicacion con el telescopio
				lastTartetLost = DateTime.Now;

				// ALARMA DE PERDIDA DE ESTRELLA
				alarm = new Player();
				
				// Opacidad de la ventana misaLix
				Opacity = options.FrmOpacity;

                if (gu.getPlatform() != GeneralUtils.PlatformDetected.MACOSX &&
                    gu.getPlatform() != GeneralUtils.PlatformDetected.Undetected)
                {
                    // The splash ends by aborting its thread once loading has finished; the check
                    // skips a thread that never started or has already ended.
                    if (trStart != null && trStart.IsAlive)
                    {
                        trStart.Abort();
                    }
                }
            }
            catch (Exception exc)
            {
            	
            	// The user sees a short notice, and logerror.txt beside the executable is replaced
            	// by a new report holding, in order, the version if known, the step list, the
            	// failing step if named, the time, the message, the inner exception and the stack
            	// trace.
            	System.Windows.Forms.MessageBox.Show("Error. Please open logerror.txt for more information.");
                // Report error
                string DirApp = Path.GetDirectoryName(Application.ExecutablePath);
                string path = DirApp + "\\logerror.txt";
                
                // The previous log is deleted first, so the file holds only this failure.
                if(File.Exists(path)) File.Delete(path);
                StreamWriter swlog = File.CreateText(path);
                if (version != null) swlog.WriteLine("MisaLix " + version.CurrentToString());
                swlog.WriteLine(LoadStatus);
                if(currentstr!="") swlog.WriteLine("\r\nAn error occurs while loading "+currentstr);
                swlog.WriteLine("\r\n\r\nError: " + DateTime.Now.ToString());
                swlog.WriteLine(exc.Message);
                swlog.WriteLine("\r\nInner Exception: ");
                swlog.WriteLine(exc.InnerException);
                swlog.WriteLine("\r\nTrace: ");
                swlog.WriteLine(exc.StackTrace);
                swlog.Close();
                // Without the options and the version nothing after this can run.
                if (version == null)
                {
                    // A failure before the version step, for example in the database constructor
                    // or in the options, ends here with the form closed.
                    Close();
                    return;
                }
            }

            // Reached after a normal load and after a caught exception once the version exists.
            // It is not reached after the database early return.
            initFlag = false;
            // ucProjection starts only after all the load steps, with initFlag lowered.
            ucProjection.Start();

            // Telescope controllers and guiders load after the catch, so they still run when an
            // earlier step threw once the version existed.
            LoadTelescopeControllers();
            LoadGuiders();

            if (guidercam != null)
            {
                // The stored options.CameraAngle is applied only while a guider camera is held.
                SetCameraAngle(options.CameraAngle);
            }

            // The title needs version, which is non-null here because the catch closes and returns
            // when it is null.
            Text = "MisaLix " + version.CurrentToString();

            return;
            
        }

        /// <summary>
        /// Static so it can start as a ThreadStart with no form instance; it stores the form it
        /// creates in sp.
        /// </summary>
        private static void GoSplash()
        {

                // The splash's own message loop blocks this thread until the splash is closed or
                // the thread is aborted. It is not modal: under Mono a modal form on another
                // thread leaves the main window disabled once the thread is aborted.
                sp = new SplashScreen();
                // Under Mono the abort leaves the window of the dead thread on screen, so the
                // thread disposes it on its way out.
                try { Application.Run(sp); } finally { sp.Dispose(); }

        }

        /// <summary>
        /// Closes the form held in sp, so it relies on GoSplash having run and set sp.
        /// </summary>
        private static void StopSplash()
        {
            sp.Close();
        }

		/// <summary>
		/// Messages.Language is set from options first, so every getString below returns text in
		/// that language.
		/// </summary>
		private void SetUILanguage()
		{
			// Idioma del interface
            Messages.Language = options.Language;
			
			mnFile.Text=Messages.getString("_mw_mnFile");
			mnOpen.Text=Messages.getString("_mw_mnOpen");
			mnSaveData.Text=Messages.getString("_mw_mnSaveData");
			mnSaveCameraBmp.Text=Messages.getString("_mw_mnSaveCameraBmp");
			mnSaveGraph.Text=Messages.getString("_mw_mnSaveGraph");
			mnZENRILIO.Text=Messages.getString("_mw_mnZENRILIO");
			mnExit.Text=Messages.getString("_mw_mnExit");
			
			mnTelescope.Text=Messages.getString("_mw_mnTelescope");
			mnTelType.Text=Messages.getString("_mw_mnTelType");
			noneItem.Text =Messages.getString("_mw_mnDisconnected");
            // configureItem shows the configure text only while the scope reports a connection and
            // the disconnected text otherwise, so scope must be non-null when this runs.
            if (scope.IsConnected)
            {
                configureItem.Text = Messages.getString("_mw_mnConfig");
            }
            else
            {
                configureItem.Text = Messages.getString("_mw_mnDisconnected");
            }
			mnData.Text=Messages.getString("_mw_mnData");
			mnCat.Text=Messages.getString("_mw_mnCat");
			mnSysSolar.Text=Messages.getString("_mw_mnSysSolar");

			mnHelp.Text=Messages.getString("_mw_mnHelp");
            mnHelpFile.Text = Messages.getString("_mw_mnHelp");
			mnAbout.Text=Messages.getString("_mw_mnAbout");
            mnCheckNewVersion.Text = Messages.getString("_MsgNewVersionCheck");
            toolBConfigure.ToolTipText = Messages.getString("_mw_toolBConfigure");
			toolBNightVision.ToolTipText = Messages.getString("_mw_toolBNightVision");
			toolBQuit.ToolTipText = Messages.getString("_mw_mnExit");
			toolBfileSave.ToolTipText = Messages.getString("_mw_mnSaveData");
			toolBfileOpen.ToolTipText = Messages.getString("_mw_mnOpen");
			
			toolBfileOpen.ToolTipText=Messages.getString("_mw_mnOpen");
			toolBfileSave.ToolTipText=Messages.getString("_mw_mnSaveData");
			
			// TABPROYECCION
			homeButton.Text=Messages.getString("_mw_homeButton");
			toolTip1.SetToolTip(homeButton,Messages.getString("_mw_homeButton"));

			calibrateButton.Text=Messages.getString("_mw_calibrateButton");
			toolTip1.SetToolTip(calibrateButton,Messages.getString("_mw_calibrateButton"));
			
			alignButton.Text=Messages.getString("_mw_alignButton");
            // The calibrate text is reused as the tooltip of cmdCalibAutoguide, and the configure
            // text as the tooltip of cmdGuideConfig.
            toolTip1.SetToolTip(cmdCalibAutoguide, Messages.getString("_mw_calibrateButton"));
            toolTip1.SetToolTip(cmdGuideConfig, Messages.getString("_mw_mnConfig"));
			toolTip1.SetToolTip(alignButton,Messages.getString("_mw_alignButton"));
			
			guideButton.Text=Messages.getString("_mw_guideButton");
			toolTip1.SetToolTip(guideButton,Messages.getString("_mw_guideButton"));
			
			measurePEButton.Text=Messages.getString("_mw_measurePEButton");
			toolTip1.SetToolTip(measurePEButton,Messages.getString("_mw_measurePEButton"));

			analizeButton.Text=Messages.getString("_mw_analizeButton");
			toolTip1.SetToolTip(analizeButton,Messages.getString("_mw_analizeButton"));

			gotoButton.Text=Messages.getString("_mw_gotoButton");
			toolTip1.SetToolTip(gotoButton,Messages.getString("_mw_gotoButton"));
			
			gScopeTarget.Text=Messages.getString("ScopeTarget");
			gScope.Text=Messages.getString("ControlPad");
			
			// The trailing colon is added here, not taken from the message strings.
			lElevation.Text=Messages.getString("_algn_Elevation")+":";
			optEastStar.Text=Messages.getString("_East");
			optWestStar.Text=Messages.getString("_West");
			lAzimut.Text=Messages.getString("_algn_Azimut")+":";
			optMeridianStar.Text=Messages.getString("_Meridian");
			chkNotExact.Text=Messages.getString("_algn_NotExact");
			
			tabProjection.Text=Messages.getString("_mw_Projection");
			// The analysis and goto tabs reuse the texts of the matching buttons.
			tabAnalysis.Text=Messages.getString("_mw_analizeButton");
			tabGoto.Text = Messages.getString("_mw_gotoButton");
            tabGuideCam.Text = Messages.getString("GuideCam");
			
			gCamControl.Text=Messages.getString("CamControl");
			
			toolTip1.SetToolTip(cmdCenter,Messages.getString("_btntltp_CenterStar"));
			toolTip1.SetToolTip(cmdGuide,Messages.getString("_btntltp_Align2StartPoint"));
			toolTip1.SetToolTip(cmdPickStar,Messages.getString("_btntltp_AlignFindStar"));

            lARAggressivity.Text = Messages.getString("_cfgGd_GuideRAAggressivity");
            lDecAggressivity.Text = Messages.getString("_cfgGd_GuideDecAggressivity");
            actualCamera.ToolTipText = Messages.getString("GuideCam");
            actualScope.ToolTipText = Messages.getString("_mw_mnTelescope");
            actualGuider.ToolTipText = Messages.getString("_zenrilio_telescope_guiding");
            actualTelescopeController.ToolTipText = Messages.getString("_zenrilio_telescope_control_type");
            actualSite.ToolTipText = Messages.getString("_zenrilio_general_observatory");
            // These toolbar labels also get a colon and a space appended after the message text.
            lCameras.Text = Messages.getString("_zenrilio_cam_camera") + ": ";
            lTelescope.Text = Messages.getString("_zenrilio_telescope_scope") + ": ";
            lControlTelescope.Text = Messages.getString("_zenrilio_telescope_controler") + ": ";
            lGuider.Text = Messages.getString("_mw_guideButton") + ": " ;

            // Subcontroles
			ucData.SetUILanguage(options.Language);
			ucImageControl.SetUILanguage(options.Language);
			
            ucGoto1.SetUILanguage();
			
			uControlPad1.SetUILanguage(options.Language);
			
			ucProjection.SetUILanguage();
			
			ucPicMeasures1.SetUILanguage(options.Language);
			
			ucScopeTarget.SetUILanguage(options.Language);

		}

		
		#endregion
		
		#region menu eventos
		
		// EVENTOS DE MENU
		void mnExit_Click(object sender, EventArgs e)
		{
			// The Exit menu item and the toolbar quit button share Exit.
			Exit();
		}
		
		
		void toolBQuit_Click(object sender, EventArgs e)
		{
			Exit();
		}
		
		void mnOpen_Click(object sender, EventArgs e)
		{
			// The menu and toolbar open actions both go to OpenFile; the pointing model has its
			// own menu entry.
			OpenFile();
		}

        void mnOpenPointingModel_Click(object sender, EventArgs e)
        {
            OpenPointingModel();
        }
		
		void toolBfileOpen_Click(object sender, EventArgs e)
		{
			OpenFile();
		}
		
		void mnSaveData_Click(object sender, EventArgs e)
		{
			// The menu and toolbar save actions share SaveData.
			SaveData();
		}
		
		void toolBfileSave_Click(object sender, EventArgs e)
		{
			SaveData();
		}
		
		void mnSaveCameraBmp_Click(object sender, EventArgs e)
		{
            string message;
            // The reticle answer picks the branch: the reticle image is a Bitmap, so only Bitmap
            // and Jpeg are offered; without the reticle the FloatImage can also go to FIT or TIF.
            bool bReticle = false;

            message = Messages.getString("saveReticle");
            message = message.Replace("#NL#", "\r\n\r\n");
            if (MessageBox.Show(message, "MisaLix", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                bReticle = true;
            }

            SaveFileDialog dlgSaveBmp = new SaveFileDialog();
            if (bReticle)
            {
                dlgSaveBmp.Filter = "Bitmap|*.bmp|Jpeg|*.jpg";
            }
            else
            {
                dlgSaveBmp.Filter = "Fit|*.FIT|TIF16|*.TIF|Bitmap|*.bmp|Jpeg|*.jpg";
            }
            // After the dialog, FilterIndex is 1-based: with the reticle 1 means Bitmap and 2
            // Jpeg, and without it 1 means FIT.
            dlgSaveBmp.FilterIndex = 0;
            dlgSaveBmp.RestoreDirectory = true;
            
            if(dlgSaveBmp.ShowDialog() == DialogResult.OK) 
			{
                if (bReticle)
                {
                    // GetImage(true) returns the picture with the reticle drawn in; it is disposed
                    // once the file is written.
                    Bitmap img = ucGuiderImgContainer.GetImage(true);
                    ImageFormat format;
                    if (dlgSaveBmp.FilterIndex == 1)
                    {
                        format = ImageFormat.Bmp;
                    }
                    else
                    {
                        format = ImageFormat.Jpeg;
                    }
                    img.Save(dlgSaveBmp.FileName, format);
                    img.Dispose();
                }
                else
                {
                    // The saved FloatImage comes from Clone and is disposed after writing,
                    // whichever format was chosen.
                    FloatImage img = (FloatImage)ucGuiderImgContainer.GetImage().Clone();
                    if (img != null)
                    {
                        if (dlgSaveBmp.FilterIndex == 1)
                        {
                            // The FIT header takes RA and Dec from the scope target, focal length
                            // and pixel sizes from options, and a fixed 1x1 binning.
                            ImageFIT img2 = new ImageFIT();
                            img2.RightAscention = scope.Target.RightAscension;
                            img2.Declination = scope.Target.Declination;
                            img2.FocalLenght = options.ScopeFocalLenght;
                            img2.BinningX = 1;
                            img2.BinningY = 1;
                            img2.PixelSizeX = options.CameraPixelSizeX;
                            img2.PixelSizeY = options.CameraPixelSizeY;
                            img2.image = img;
                            img2.Save(dlgSaveBmp.FileName);
                        }
                        else
                        {
                            // Filters 2 to 4 reach FreeImageSave with only the file name and the
                            // image, so the chosen filter reaches it only through the file name.
                            ImageIO.FreeImageSave(dlgSaveBmp.FileName, img);
                        }
                        img.Dispose();
                    }
                }
			}
		}
		
		void mnSaveGraph_Click(object sender, EventArgs e)
		{
            // Nothing happens while there is no graph; the saved bitmap is a clone of the
            // control's graph, disposed after saving.
            if (ucPicMeasures1.HasGraph)
            {
                SaveFileDialog dlgSaveBmp = new SaveFileDialog();
                dlgSaveBmp.Filter = "Bitmap|*.bmp|Imagen Jpeg|*.jpg";
                dlgSaveBmp.FilterIndex = 0;
                dlgSaveBmp.RestoreDirectory = true;

                if (dlgSaveBmp.ShowDialog() == DialogResult.OK)
                {
                    Bitmap bmp = (Bitmap)ucPicMeasures1.GetGraph.Clone();
                    // Index 1 saves as Bitmap; any other index, such as 2 for Jpeg, saves as Jpeg.
                    if (dlgSaveBmp.FilterIndex == 1)
                    {
                        bmp.Save(dlgSaveBmp.FileName, ImageFormat.Bmp);
                    }
                    else
                    {
                        bmp.Save(dlgSaveBmp.FileName, ImageFormat.Jpeg);
                    }
                    bmp.Dispose();
                }
            }
		}
		
		void mnZENRILIO_Click(object sender, EventArgs e)
		{
			// The wizard menu item and the configure toolbar button both call LoadWizard, the same
			// wizard that load may run at startup.
			LoadWizard();
		}
		
		void toolBConfigure_Click(object sender, EventArgs e)
		{
			LoadWizard();
		}

		#endregion
	}
}
