/*
 * Shows a sky chart drawn by a Projection, alongside a panel of date and time readouts: local
 * time, UT, Julian day, sidereal time and a Moon phase picture. The host sets SkyChart, Options
 * and Messages, then calls Start. Start fills the labels through LoadData, renders through
 * getImage, and starts two one-minute timers: timer1 refreshes the labels and timer2 redraws the
 * chart. LoadData sets dateChart, getImage turns it into JDChart, and the mouse handlers use
 * JDChart so hit-testing matches the drawn image. The zoom and starlocation fields pick the scale
 * and projection type, and lastChart keeps the chart without the target so RefreshTarget can
 * redraw only the target.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;
using RENLALIO.i18n;
using RENLALIO.Database;

using Ephemerids;

namespace RENLALIO.Controls
{
	/// <summary>
	/// Zona de dibujo del mapa de proyección y zona donde se presenta
	/// datos de fecha y hora actuales
	/// </summary>
	public class UCProjection : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Raised on a left click when the target is above the horizon, and from the Center menu
		/// item; with no subscriber, Invoke throws and the empty catch swallows it, as it does any
		/// subscriber exception.
		/// </summary>
		public event UserTarget TargetTacked;
		private eStarRegion starlocation;
		private Projection projection = null;
		private StarObject target;
		private ProgramOptions options;
		private MessageServer messages;
		private Ephemerids.Ephemerids eph;
		private RENLALIO.ValsaRio.Astro.CoordsTime tm;
		/// <summary>
		/// UTC instant the labels show; comparing it with now decides whether the chart follows the
		/// present or stays on a chosen date.
		/// </summary>
		public DateTime dateChart;
		/// <summary>
		/// Julian day of the last drawn chart, used by LocateObject so clicks map onto the image
		/// that is on screen.
		/// </summary>
		private double JDChart;
		/// <summary>
		/// Chart without the target overlay, kept so RefreshTarget can clone it and draw only the
		/// target on top.
		/// </summary>
		private Bitmap lastChart;
		private System.Windows.Forms.Label lHS;
		private System.Windows.Forms.Label lST;
		private System.Windows.Forms.PictureBox pbMoonPhase;
		private System.Windows.Forms.Label lFecha;
		private System.Windows.Forms.Label lJD;
		private System.Windows.Forms.Label lJulDay;
		private System.Windows.Forms.Label lUT;
		private System.Windows.Forms.Label lUTime;
		private System.Windows.Forms.Label lHora;
		private System.Windows.Forms.Label lHour;
		private System.Windows.Forms.PictureBox picProjection;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.CheckBox chkProjChart;
		private System.Windows.Forms.Button cmdLoadCometsAsteroids;
		private System.Windows.Forms.Button cmdMoreStars;
		private System.Windows.Forms.ContextMenuStrip cntxtMenu;
		private System.Windows.Forms.ToolStripMenuItem mnZoomPlus;
		private System.Windows.Forms.ToolStripMenuItem mnZoomMinus;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem mnCenter;
		private System.Windows.Forms.CheckBox chkInfo;
		/// <summary>
		/// Whole-number zoom steps; the wheel and the menu lower it only while it is above 1, and
		/// RequestZone resets it to 1.
		/// </summary>
		private float zoom = 1;
		private System.ComponentModel.IContainer components;

		#region properties
		public eStarRegion Zone
		{
			get {return starlocation;}
			set {starlocation = value;}
		}

		public ValsaRio.Projection.Projection SkyChart
		{
			get { return projection; }
			set { projection = value; }
		}

		public Ephemerids.StarObject Target
		{
			get { return target; }
			set
			{
				// Without a projection the value is only stored; RefreshTarget passes it to
				// SkyChart later.
				target=value;
				if(projection!=null)
					projection.Target=target;
			}
		}

		public ProgramOptions Options
		{
			get { return options; }
			set { options = value; }
		}

		/// <summary>
		/// Write-only; it must be set before SetUILanguage runs.
		/// </summary>
		public i18n.MessageServer Messages
		{
			set { messages = value; }
		}
		#endregion

		public UCProjection()
		{
			InitializeComponent();

			// Observatory is not set here; LoadData copies it from the projection on each call.
			eph = new Ephemerids.Ephemerids();
			tm=new CoordsTime();
			starlocation=eStarRegion.None;
		}

		/// <summary>
		/// Wheel events come through the parent form, and only if the control already has a parent
		/// at load.
		/// </summary>
		private void UCProjection_Load(object sender, System.EventArgs e)
		{
			if (ParentForm!=null)
				this.ParentForm.MouseWheel += new MouseEventHandler(MouseWheel2);
		}

		/// <summary>
		/// Iniciar la proyección del mapa celeste y los datos de la fecha y hora
		/// </summary>
		public void Start()
		{
			// cargar datos de fecha y hora
			LoadData(System.DateTime.Now.ToUniversalTime());

            // capturar imagen de la proyección
            getImage();

			// intervalo de tiempo para actualización del mapa
			timer2.Interval=60000;
			// LoadData ran first, so dateChart equals now and getImage drew the present sky; both
			// timers then fire once a minute.
			timer2.Start();

			// intervalo de tiempo para actualización de datos de fecha y hora
			timer1.Interval=60000;
			timer1.Start();

			picProjection.Focus();
		}
		/// <summary>
		/// Actualizar en el container los mensajes activos en el UserControl
		/// </summary>
		public void SetUILanguage()
		{
			// Needs messages, options and SkyChart set beforehand; the rise, culmination, set,
			// comet and asteroid strings go to SkyChart for its own text.
			messages.Language=options.Language;
			lJulDay.Text=messages.getString("_sky_JulDay")+":";
			lHour.Text=messages.getString("_sky_lHour")+":";
			lUTime.Text=messages.getString("_sky_lUTime")+":";
			lST.Text=messages.getString("_sky_lST")+":";
			toolTip1.SetToolTip(cmdMoreStars, messages.getString("_prj_MoreStars"));
			toolTip1.SetToolTip(cmdLoadCometsAsteroids, messages.getString("_prj_CometAsteroids"));
			SkyChart.strRise=messages.getString("_prj_Rise");
			SkyChart.strCulmination=messages.getString("_prj_Culmination");
			SkyChart.strSet=messages.getString("_prj_Set");
			SkyChart.strComet=messages.getString("_prj_Comet");
			SkyChart.strAsteroid=messages.getString("_prj_Asteroid");
		}

		/// <summary>
		/// Detener temporizadores para ahorrar CPU
		/// </summary>
		public void Stop()
		{
			// Start restarts both timers; nothing here clears the chart or the labels.
			timer1.Stop();
			timer2.Stop();
		}

		/// <summary>
		/// Actualizar datos de fecha y hora
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			TimeSpan ts;
			DateTime dt=DateTime.Now;								// actual fecha y hora
			// Local now is converted to UTC before subtracting, because dateChart is held in UTC.
			ts=dt.ToUniversalTime().Subtract(dateChart);

			// Refreshes only while the chart shows roughly the present, less than 5 minutes away from
			// current UTC, so a date the user picked stays on screen.
			if (System.Math.Abs(ts.TotalMinutes)<5)								// solo se actualiza si se está mostrando la hora actual
				LoadData(DateTime.Now.ToUniversalTime());		// cargar datos de fecha y hora
		}

		/// <summary>
		/// Actualizar la fecha y la hora
		/// </summary>
		/// <param name="dt">Es la fecha y hora en tiempo Universal</param>
		public void LoadData(System.DateTime dt)
		{
			// Worked example: UT 14:30:00 gives ut = 14 + 30/60 + 0 = 14.5, and JulianDay receives
			// that fraction together with day, month and year.
			dateChart=dt;
			// Needs projection to be set already, or these lines throw.
			eph.Observatory=projection.Observatory;
			tm.Observatory=projection.Observatory;
			DateTime dtLocal=dt.ToLocalTime();
			lHora.Text=Hours.ToString(dtLocal.Hour + dtLocal.Minute/60d + dtLocal.Second/3600d, true, true, false);
			double ut=dt.Hour + dt.Minute/60d + dt.Second/3600d;
			lUT.Text=Hours.ToString(ut, true, true, false);
			lFecha.Text=dt.ToString("dddd d 'de' MMMM 'de' yyyy");
			double jd=tm.JulianDay(dt.Day, dt.Month, dt.Year, ut);
			lJD.Text=jd.ToString("F");
			lHS.Text=Hours.ToString(tm.SideralTime(jd), true, true, false);
			// Only slot 3 is filled and read, by the Moon call.
			TPlanetData[] pd=new Ephemerids.TPlanetData[10];
			eph.Moon(jd, ref pd[3]);
			// The picture is loaded only on the first call, so later dates or ticks leave the
			// first phase on screen.
			if (pbMoonPhase.Image == null) // si es la primera vez
			{
                // cargar imagen de la luna
                int img;
                // Phase 90 gives 15*90/180 + 0.5 = 8, so moon8; phase 270 gives 15.5 + 14*90/180 =
                // 22.5, which Math.Round rounds to even, so moon22.
                if (pd[3].phase <= 180)
                    img = (int)System.Math.Round((double)(15 * (180 - pd[3].phase)) / 180 + 0.5);
                else
                    img = (int)System.Math.Round((double)(15.5 + 14 * (360 - pd[3].phase) / 180));

                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
				// The assembly must embed a resource with this name for every index the formula
				// can produce, or the stream is null.
				Bitmap bmp=new Bitmap(a.GetManifestResourceStream("EQAControls.img.moon"+ img.ToString() + ".gif"));
				pbMoonPhase.Image=bmp;
			}
		}
		/// <summary>
		/// Regenerar la imagen del plano del cielo.
		/// </summary>
		public void getImage()
		{
			// Returns without drawing while the picture box has no size or no projection has been
			// set.
			if(picProjection.Width==0 || picProjection.Height==0 || projection==null)
				return;
			DateTime now=System.DateTime.UtcNow;
			TimeSpan ts;
			ts=now.Subtract(dateChart);
			// Draws the chosen date when it is more than 5 minutes away from now, and the current
			// time otherwise; the same 5-minute rule as timer1_Tick.
			if(System.Math.Abs(ts.TotalMinutes)>5)
				now=dateChart;
			double ut=now.Hour + now.Minute/60d + now.Second/3600d;
			JDChart=tm.JulianDay(now.Day, now.Month, now.Year, ut);

			Bitmap bmp;
			// East maps to HA18, West to HA6, Meridian to Meridian and Pole to Polar; None and any
			// other value fall to Planisphaerium.
			if (chkProjChart.Checked)
			{
		        switch (starlocation)
                {
    				case eStarRegion.East:
	    				SkyChart.ProjectionType=ProjectionType.HA18;
                        break;
    				case eStarRegion.West:
	    				SkyChart.ProjectionType=ProjectionType.HA6;
                        break;
    				case eStarRegion.Meridian:
	    				SkyChart.ProjectionType=ProjectionType.Meridian;
	    				break;
    				case eStarRegion.Pole:
	    				SkyChart.ProjectionType=ProjectionType.Polar;
	    				break;
					default:
	    				SkyChart.ProjectionType=ProjectionType.Planisphaerium;
	    				break;
                }

				if (lastChart != null)
					lastChart.Dispose();
				// Drawn at the picture box size and the current zoom; the clone gets the target so
				// lastChart stays without it.
				lastChart=SkyChart.getGraph(JDChart, picProjection.Width, picProjection.Height, zoom);
				bmp=(Bitmap)lastChart.Clone();
				SkyChart.DrawTarget(JDChart, ref bmp);
			}
			else
			{
				SkyChart.ProjectionType=ProjectionType.CelestialPlanar;
				// The planar view always uses a fixed 600 by 225 size, whatever the picture box
				// size.
				lastChart=SkyChart.getGraph(JDChart, 600, 225, zoom);
				bmp=(Bitmap)lastChart.Clone();
			}

			// The previous image is disposed before it is replaced, because each redraw creates a
			// new bitmap.
			if (picProjection.Image != null)
				picProjection.Image.Dispose();
			picProjection.Image=bmp;
			// Keeps the Moon picture 10 px from the right edge: width 650 and Moon width 56 give
			// Left = 584.
			pbMoonPhase.Left=picProjection.Width-pbMoonPhase.Width-10;
		}

		/// <summary>
		/// Gestionar la visualización de información de objetos del cielo
		/// </summary>
		private void picProjection_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string inf="";
			Ephemerids.StarObject thisStar=new StarObject();
			// The located object goes into a throwaway StarObject; the tooltip is set again only
			// when its text changes.
			string sDetail=SkyChart.LocateObject(JDChart, e.X, e.Y, ref thisStar, ref inf);
			if(chkInfo.Checked && sDetail!=toolTip1.GetToolTip(this.picProjection))
				toolTip1.SetToolTip(this.picProjection, sDetail);
		}

		/// <summary>
		/// Regenerar periodicamente la imagen del plano del cielo
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			getImage();
		}

		/// <summary>
		/// Regenerar la imagen del plano del cielo al cambiar cualquier opción
		/// </summary>
		private void chkProjChart_CheckedChanged(object sender, System.EventArgs e)
		{
			getImage();
		}

		/// <summary>
		/// Gestionar la selección de un objeto celeste
		/// </summary>
		private void picProjection_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string inf="";
			// LocateObject writes straight into the target field, so any click, left or right,
			// changes the current target.
			SkyChart.LocateObject(JDChart, e.X, e.Y, ref target, ref inf);
			picProjection.Focus();
			if (inf!="")
				cntxtMenu.Items[cntxtMenu.Items.IndexOfKey("mnCenter")].Text="Center " + inf;
			if (e.Button == MouseButtons.Left)
			{
				tm.Observatory=projection.Observatory;
				double az=0;
				double h=0;
				// Converts the target's date RA/Dec to azimuth and altitude at dateChart; the
				// event fires only for altitude above zero.
				tm.Equatorial2Horizontal(tm.JulianDay(dateChart), target.DateAR, target.DateDC, ref az, ref h);
				if (h>0)
				{
					try{TargetTacked.Invoke(this, target);}
					catch{}
				}
			}
		}

		/// <summary>
		/// Control del dispositivo que tiene la rueda del ratón
		/// </summary>
		private void MouseWheel2(object sender, MouseEventArgs e)
		{
			int delta=e.Delta;
			// Ignored while hidden; a downward turn zooms out but not below 1, and an upward turn
			// zooms in with no upper limit.
			if(this.Visible)
				if(delta<0 && zoom>1)
				{
					zoom--;
					getImage();
				}
				else if(delta>0)
				{
					zoom++;
					getImage();
				}
		}

		/// <summary>
		/// Petición de zona del mapa del cielo
		/// </summary>
		/// <param name="location">zona del mapa solicitada</param>
		public void RequestZone(RENLALIO.Database.eStarRegion location)
		{
			starlocation=location;
			// Only a real zone resets zoom; setting Checked to true redraws through CheckedChanged
			// only if it was unchecked, and getImage then redraws again.
			if(location!=eStarRegion.None)
				zoom=1;
			chkProjChart.Checked=true;
			getImage();
		}

		/// <summary>
		/// Se pulsó el botón de añadir Asteroides/Cometas
		/// </summary>
		private void cmdLoadCometsAsteroids_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// The button is hidden after one load, so the solar system bodies are loaded only once
			// per control.
			SkyChart.LoadSolarSys();
			getImage();
			this.Cursor = Cursors.Default;
			cmdLoadCometsAsteroids.Visible=false;
		}

		/// <summary>
		/// Se pulsó el botón de añadir más estrellas
		/// </summary>
		private void cmdMoreStars_Click(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Hidden after use, so the full star database is loaded only once.
			SkyChart.getAllDatabase();
			getImage();
			this.Cursor = Cursors.Default;
			cmdMoreStars.Visible=false;
		}

		/// <summary>
		/// Gestionar los comandos del menú contextual
		/// </summary>
		private void cntxtMenu_ItemClicked(System.Object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			switch(e.ClickedItem.Name)
			{
				case "mnZoomPlus":
					zoom++;
					getImage();
					break;
				case "mnZoomMinus":
					if(zoom>1)
						zoom--;
					getImage();
					break;
				case "mnCenter":
					try
					{
						// Centering goes through the same event as a click, with the current
						// target, followed by a redraw.
						TargetTacked.Invoke(this, target);
					}
					catch{}
					getImage();
					break;
			}
		}

		/// <summary>
		/// Actualizar el objetivo y redibujar el mapa
		/// (especialmente si el Observatorio es terrestre)
		/// </summary>
		public void RefreshTarget()
		{
            try
            {
                // Before the first getImage, lastChart is null, the exception is swallowed and the
                // image is left unchanged.
                Bitmap bmp = (Bitmap)lastChart.Clone();
                SkyChart.Target = target;
                SkyChart.DrawTarget(JDChart, ref bmp);
                if (picProjection.Image != null)
                    picProjection.Image.Dispose();

                picProjection.Image = bmp;
            }
            catch (Exception)
            {
            }
		}

		protected override void Dispose( bool disposing )
		{
			// The components container disposes the timers, the tooltip and the context menu.
			if( disposing )
			{
				if(components != null)
                    components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de componentes
		/// <summary>
		/// Designer layout: picProjection fills the control behind the labels, chkProjChart starts
		/// checked and hidden, and chkInfo starts checked, so hover tooltips are on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCProjection));
			this.lHS = new System.Windows.Forms.Label();
			this.lST = new System.Windows.Forms.Label();
			this.lFecha = new System.Windows.Forms.Label();
			this.lJD = new System.Windows.Forms.Label();
			this.lJulDay = new System.Windows.Forms.Label();
			this.lUT = new System.Windows.Forms.Label();
			this.lUTime = new System.Windows.Forms.Label();
			this.lHora = new System.Windows.Forms.Label();
			this.lHour = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmdLoadCometsAsteroids = new System.Windows.Forms.Button();
			this.cmdMoreStars = new System.Windows.Forms.Button();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.chkProjChart = new System.Windows.Forms.CheckBox();
			this.pbMoonPhase = new System.Windows.Forms.PictureBox();
			this.picProjection = new System.Windows.Forms.PictureBox();
			this.cntxtMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnZoomPlus = new System.Windows.Forms.ToolStripMenuItem();
			this.mnZoomMinus = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnCenter = new System.Windows.Forms.ToolStripMenuItem();
			this.chkInfo = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pbMoonPhase)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picProjection)).BeginInit();
			this.cntxtMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// lHS
			// 
			this.lHS.AutoSize = true;
			this.lHS.BackColor = System.Drawing.Color.Transparent;
			this.lHS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lHS.ForeColor = System.Drawing.Color.IndianRed;
			this.lHS.Location = new System.Drawing.Point(42, 80);
			this.lHS.Name = "lHS";
			this.lHS.Size = new System.Drawing.Size(45, 13);
			this.lHS.TabIndex = 24;
			this.lHS.Text = "00h00m";
			// 
			// lST
			// 
			this.lST.AutoSize = true;
			this.lST.ForeColor = System.Drawing.Color.Snow;
			this.lST.Location = new System.Drawing.Point(1, 80);
			this.lST.Name = "lST";
			this.lST.Size = new System.Drawing.Size(31, 13);
			this.lST.TabIndex = 23;
			this.lST.Text = "H.S.:";
			// 
			// lFecha
			// 
			this.lFecha.AutoSize = true;
			this.lFecha.BackColor = System.Drawing.Color.Transparent;
			this.lFecha.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lFecha.ForeColor = System.Drawing.Color.IndianRed;
			this.lFecha.Location = new System.Drawing.Point(1, 1);
			this.lFecha.Name = "lFecha";
			this.lFecha.Size = new System.Drawing.Size(25, 13);
			this.lFecha.TabIndex = 21;
			this.lFecha.Text = "000";
			// 
			// lJD
			// 
			this.lJD.AutoSize = true;
			this.lJD.BackColor = System.Drawing.Color.Transparent;
			this.lJD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lJD.ForeColor = System.Drawing.Color.IndianRed;
			this.lJD.Location = new System.Drawing.Point(62, 20);
			this.lJD.Name = "lJD";
			this.lJD.Size = new System.Drawing.Size(25, 13);
			this.lJD.TabIndex = 20;
			this.lJD.Text = "000";
			// 
			// lJulDay
			// 
			this.lJulDay.AutoSize = true;
			this.lJulDay.ForeColor = System.Drawing.Color.Snow;
			this.lJulDay.Location = new System.Drawing.Point(1, 20);
			this.lJulDay.Name = "lJulDay";
			this.lJulDay.Size = new System.Drawing.Size(64, 13);
			this.lJulDay.TabIndex = 19;
			this.lJulDay.Text = "Día Juliano:";
			// 
			// lUT
			// 
			this.lUT.AutoSize = true;
			this.lUT.BackColor = System.Drawing.Color.Transparent;
			this.lUT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lUT.ForeColor = System.Drawing.Color.IndianRed;
			this.lUT.Location = new System.Drawing.Point(42, 60);
			this.lUT.Name = "lUT";
			this.lUT.Size = new System.Drawing.Size(45, 13);
			this.lUT.TabIndex = 18;
			this.lUT.Text = "00h00m";
			// 
			// lUTime
			// 
			this.lUTime.AutoSize = true;
			this.lUTime.ForeColor = System.Drawing.Color.Snow;
			this.lUTime.Location = new System.Drawing.Point(1, 60);
			this.lUTime.Name = "lUTime";
			this.lUTime.Size = new System.Drawing.Size(31, 13);
			this.lUTime.TabIndex = 17;
			this.lUTime.Text = "U.T.:";
			// 
			// lHora
			// 
			this.lHora.AutoSize = true;
			this.lHora.BackColor = System.Drawing.Color.Transparent;
			this.lHora.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lHora.ForeColor = System.Drawing.Color.IndianRed;
			this.lHora.Location = new System.Drawing.Point(30, 40);
			this.lHora.Name = "lHora";
			this.lHora.Size = new System.Drawing.Size(45, 13);
			this.lHora.TabIndex = 16;
			this.lHora.Text = "00h00m";
			// 
			// lHour
			// 
			this.lHour.AutoSize = true;
			this.lHour.ForeColor = System.Drawing.Color.Snow;
			this.lHour.Location = new System.Drawing.Point(1, 40);
			this.lHour.Name = "lHour";
			this.lHour.Size = new System.Drawing.Size(33, 13);
			this.lHour.TabIndex = 15;
			this.lHour.Text = "Hora:";
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// cmdLoadCometsAsteroids
			// 
			this.cmdLoadCometsAsteroids.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdLoadCometsAsteroids.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
			this.cmdLoadCometsAsteroids.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdLoadCometsAsteroids.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdLoadCometsAsteroids.ForeColor = System.Drawing.Color.White;
			this.cmdLoadCometsAsteroids.Image = ((System.Drawing.Image)(resources.GetObject("cmdLoadCometsAsteroids.Image")));
			this.cmdLoadCometsAsteroids.Location = new System.Drawing.Point(8, 116);
			this.cmdLoadCometsAsteroids.Name = "cmdLoadCometsAsteroids";
			this.cmdLoadCometsAsteroids.Size = new System.Drawing.Size(24, 18);
			this.cmdLoadCometsAsteroids.TabIndex = 29;
			this.toolTip1.SetToolTip(this.cmdLoadCometsAsteroids, "Cometas / Asteroides");
			this.cmdLoadCometsAsteroids.UseVisualStyleBackColor = true;
			this.cmdLoadCometsAsteroids.Click += new System.EventHandler(this.cmdLoadCometsAsteroids_Click);
			// 
			// cmdMoreStars
			// 
			this.cmdMoreStars.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdMoreStars.FlatAppearance.BorderColor = System.Drawing.Color.IndianRed;
			this.cmdMoreStars.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cmdMoreStars.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoreStars.ForeColor = System.Drawing.Color.White;
			this.cmdMoreStars.Image = ((System.Drawing.Image)(resources.GetObject("cmdMoreStars.Image")));
			this.cmdMoreStars.Location = new System.Drawing.Point(8, 140);
			this.cmdMoreStars.Name = "cmdMoreStars";
			this.cmdMoreStars.Size = new System.Drawing.Size(24, 18);
			this.cmdMoreStars.TabIndex = 30;
			this.toolTip1.SetToolTip(this.cmdMoreStars, "Más estrellas");
			this.cmdMoreStars.UseVisualStyleBackColor = true;
			this.cmdMoreStars.Click += new System.EventHandler(this.cmdMoreStars_Click);
			// 
			// timer2
			// 
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// chkProjChart
			// 
			this.chkProjChart.AutoSize = true;
			this.chkProjChart.Checked = true;
			this.chkProjChart.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkProjChart.ForeColor = System.Drawing.Color.White;
			this.chkProjChart.Location = new System.Drawing.Point(8, 161);
			this.chkProjChart.Name = "chkProjChart";
			this.chkProjChart.Size = new System.Drawing.Size(74, 17);
			this.chkProjChart.TabIndex = 28;
			this.chkProjChart.Text = "Planisferio";
			this.chkProjChart.UseVisualStyleBackColor = true;
			this.chkProjChart.Visible = false;
			this.chkProjChart.CheckedChanged += new System.EventHandler(this.chkProjChart_CheckedChanged);
			// 
			// pbMoonPhase
			// 
			this.pbMoonPhase.BackColor = System.Drawing.Color.Black;
			this.pbMoonPhase.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbMoonPhase.Location = new System.Drawing.Point(591, 3);
			this.pbMoonPhase.Name = "pbMoonPhase";
			this.pbMoonPhase.Size = new System.Drawing.Size(56, 55);
			this.pbMoonPhase.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbMoonPhase.TabIndex = 22;
			this.pbMoonPhase.TabStop = false;
			// 
			// picProjection
			// 
			this.picProjection.ContextMenuStrip = this.cntxtMenu;
			this.picProjection.Cursor = System.Windows.Forms.Cursors.Cross;
			this.picProjection.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picProjection.Location = new System.Drawing.Point(0, 0);
			this.picProjection.Name = "picProjection";
			this.picProjection.Size = new System.Drawing.Size(650, 540);
			this.picProjection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picProjection.TabIndex = 0;
			this.picProjection.TabStop = false;
			this.picProjection.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picProjection_MouseMove);
			this.picProjection.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picProjection_MouseDown);
			// 
			// cntxtMenu
			// 
			this.cntxtMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnZoomPlus,
            this.mnZoomMinus,
            this.toolStripMenuItem1,
            this.mnCenter});
			this.cntxtMenu.Name = "cntxtMenu";
			this.cntxtMenu.Size = new System.Drawing.Size(112, 76);
			this.cntxtMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cntxtMenu_ItemClicked);
			// 
			// mnZoomPlus
			// 
			this.mnZoomPlus.Name = "mnZoomPlus";
			this.mnZoomPlus.Size = new System.Drawing.Size(111, 22);
			this.mnZoomPlus.Text = "Zoom+";
			// 
			// mnZoomMinus
			// 
			this.mnZoomMinus.Name = "mnZoomMinus";
			this.mnZoomMinus.Size = new System.Drawing.Size(111, 22);
			this.mnZoomMinus.Text = "Zoom-";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(108, 6);
			// 
			// mnCenter
			// 
			this.mnCenter.Name = "mnCenter";
			this.mnCenter.Size = new System.Drawing.Size(111, 22);
			this.mnCenter.Text = "Centrar";
			// 
			// chkInfo
			// 
			this.chkInfo.AutoSize = true;
			this.chkInfo.Checked = true;
			this.chkInfo.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkInfo.ForeColor = System.Drawing.Color.White;
			this.chkInfo.Location = new System.Drawing.Point(4, 96);
			this.chkInfo.Name = "chkInfo";
			this.chkInfo.Size = new System.Drawing.Size(44, 17);
			this.chkInfo.TabIndex = 31;
			this.chkInfo.Text = "Info";
			this.chkInfo.UseVisualStyleBackColor = true;
			// 
			// UCProjection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.chkInfo);
			this.Controls.Add(this.cmdMoreStars);
			this.Controls.Add(this.cmdLoadCometsAsteroids);
			this.Controls.Add(this.chkProjChart);
			this.Controls.Add(this.lST);
			this.Controls.Add(this.lHS);
			this.Controls.Add(this.pbMoonPhase);
			this.Controls.Add(this.lFecha);
			this.Controls.Add(this.lJD);
			this.Controls.Add(this.lJulDay);
			this.Controls.Add(this.lUT);
			this.Controls.Add(this.lUTime);
			this.Controls.Add(this.lHora);
			this.Controls.Add(this.lHour);
			this.Controls.Add(this.picProjection);
			this.Name = "UCProjection";
			this.Size = new System.Drawing.Size(650, 540);
			this.Load += new System.EventHandler(this.UCProjection_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbMoonPhase)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picProjection)).EndInit();
			this.cntxtMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
