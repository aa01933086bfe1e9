/*
 * A Windows Forms dialog that connects to a StarBook controller by IP address, reads back the
 * controller's clock, site and state, and lets the user change time and place before starting it.
 * On load the four IP spinners are filled from the stored address. Set IP sends the address and
 * queries the firmware version, then GetInfo fills the time and coordinate fields and STATE. The
 * time and place group is editable only while STATE is "INIT"; any other state calls Start at
 * once. Each settings button sends one value and then SaveSettings, and Start closes the dialog
 * with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Garnenor
{
	/// <summary>
	/// Besides Start, the dialog closes through the Cancel button, whose DialogResult is set to
	/// Cancel in InitializeComponent.
	/// </summary>
	public class SBConfig : Form
	{
        /// <summary>
        /// Filled by GetStatus in GetInfo and null until then; "INIT" decides whether the settings
        /// group is enabled.
        /// </summary>
        string STATE;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gInfo;
		internal System.Windows.Forms.NumericUpDown TYear;
		private System.Windows.Forms.Button cmdStart;
		internal System.Windows.Forms.NumericUpDown TDay;
		internal System.Windows.Forms.NumericUpDown TMonth;
		internal System.Windows.Forms.NumericUpDown TZ;
		internal System.Windows.Forms.Label label9;
		private System.Windows.Forms.Button cmdGetSys;
		internal System.Windows.Forms.NumericUpDown TH;
		internal System.Windows.Forms.Label label5;
		internal System.Windows.Forms.NumericUpDown TS;
		internal System.Windows.Forms.Label label6;
		internal System.Windows.Forms.NumericUpDown TM;
		internal System.Windows.Forms.Label label7;
		internal System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button cmdUpdate;
		private System.Windows.Forms.ComboBox cLng;
		private System.Windows.Forms.ComboBox cLat;
		internal System.Windows.Forms.NumericUpDown TLngG;
		internal System.Windows.Forms.NumericUpDown TLatG;
		internal System.Windows.Forms.Label Label20;
		internal System.Windows.Forms.NumericUpDown TLngM;
		internal System.Windows.Forms.Label Label33;
		internal System.Windows.Forms.Label LabelLong;
		internal System.Windows.Forms.Label Label36;
		internal System.Windows.Forms.NumericUpDown TLatM;
		internal System.Windows.Forms.Label Label37;
		internal System.Windows.Forms.Label LabelLat;
		internal System.Windows.Forms.Label label10;
		internal System.Windows.Forms.Label label11;
		internal System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lVersion;
		/// <summary>
		/// TIP0 to TIP3 hold the address octets in that order, each limited to 0 to 255, and
		/// cmdConnect_Click joins them with dots.
		/// </summary>
		private System.Windows.Forms.NumericUpDown TIP3;
		private System.Windows.Forms.NumericUpDown TIP2;
		private System.Windows.Forms.NumericUpDown TIP1;
		private System.Windows.Forms.NumericUpDown TIP0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdConnect;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private Button cmdCancel;
        private Button cmdSaveDate;
	
		public SBConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		

        /// <summary>
        /// Runs once when the form loads. It initializes the StarBook link and copies the address
        /// StarBook reports into the spinners.
        /// </summary>
        private void SBConfig_Load(object sender, System.EventArgs e)
        {
            
            StarBook.Initialize();
            string IP = StarBook.GetIP();
	
            string[] O=IP.Split('.');

            // A missing octet or one above 255 throws here, and the error is swallowed. Octets
            // assigned before the failure keep their new values, and the rest keep their previous
            // ones.
            try
            {
                TIP0.Value = int.Parse(O[0]);
                TIP1.Value = int.Parse(O[1]);
                TIP2.Value = int.Parse(O[2]);
                TIP3.Value = int.Parse(O[3]);
            }
            catch
            { }
           
        }

        /// <summary>
        /// If SetIP returns false, nothing else happens and no message is shown, so the group and
        /// Start button keep their previous state.
        /// </summary>
        private void cmdConnect_Click(object sender, System.EventArgs e)
        {
            Status Stat;

            if (StarBook.SetIP(TIP0.Value + "." + TIP1.Value + "." + TIP2.Value + "." + TIP3.Value))
            {
                
                // Cleared first so a failed version query leaves no earlier version on screen.
                lVersion.Text = "";
		
                String Version = "";
	     
                Stat = StarBook.Version(ref Version);
                if (Stat == Status.Ok)
                {
                    lVersion.Text = "StarBook firmware " + Version;
                    GetInfo();
                    // GetInfo has to run first, because it is what fills STATE. Only a controller
                    // reporting "INIT" gets editable time and place fields. Any other state starts
                    // at once and closes the dialog.
                    gInfo.Enabled = (STATE=="INIT");
                    // Start is enabled after any successful version query, even when Start is also
                    // called automatically just below.
                    cmdStart.Enabled = true;
                    if(STATE!="INIT")
                    {
                        Start();
                    }
                }
                else
                {
                    gInfo.Enabled = false;
                    // Only statuses listed in SBError produce a message box.
                    SBError(Stat);
                }
            }

        }

        /// <summary>
        /// Rebuilds signed decimal degrees from the degree and minute spinners and the hemisphere
        /// boxes. For example, 33° 52' with S gives -(33 + 52/60) = -33.8667.
        /// </summary>
        private void cmdUpdate_Click(object sender, System.EventArgs e)
        {
	        double lng=setCoord((double)TLngG.Value,(double)TLngM.Value);
	        // Only the exact text "W" makes the longitude negative. Empty or other typed text
	        // counts as east.
	        if(cLng.Text.Equals("W"))
	        {
	          lng*=-1;
	        }
	
	        double lat=setCoord((double)TLatG.Value,(double)TLatM.Value);
	        if(cLat.Text.Equals("S"))
	        {
	          lat*=-1;
	        }
	        
	        // The designer limits TZ to -12 through 12. The cast drops any fraction.
	        int tz=(int)TZ.Value;

           
            // Settings are saved only after the place is accepted, and either failure is reported
            // once.
            Status Stat=StarBook.SetPlace(lng,lat,tz);
            if(Stat==Status.Ok)
            {
              Stat=StarBook.SaveSettings();
            }
            
            if(Stat!=Status.Ok)
            {  SBError(Stat);}

        }


        /// <summary>
        /// Sends the PC clock to the controller, saves it if accepted, and copies the sent time
        /// into the spinners. No status is shown to the user.
        /// </summary>
        private void cmdGetSys_Click(object sender, System.EventArgs e)
        {
            DateTime d;
            // With TZ at 0 the PC clock is sent as UTC. Any other TZ sends PC local time
            // unchanged, whatever zone TZ holds.
            if(TZ.Value==0) d=System.DateTime.Now.ToUniversalTime();
            else d=System.DateTime.Now;
      
	        Status Stat=StarBook.SetTime(d);
	        if(Stat==Status.Ok)
	        {
	          Stat=StarBook.SaveSettings();
	        }
	
	        // The fields show the time that was sent, whether or not SetTime and SaveSettings
	        // succeeded.
	        TH.Value=d.Hour;
	        TM.Value=d.Minute;
	        TS.Value=d.Second;
	        
	        TYear.Value=d.Year;
	        TMonth.Value=d.Month;
	        TDay.Value=d.Day;
        }

        /// <summary>
        /// Builds a DateTime from the six spinners and sends it. SaveSettings runs only if SetTime
        /// succeeded, and the final status is not shown.
        /// </summary>
        private void cmdSaveDate_Click(object sender, EventArgs e)
        {
            Status Stat;
            // The spinners allow day 31 in any month and hour 24. DateTime rejects such
            // combinations with ArgumentOutOfRangeException.
            DateTime d;
            try
            {
                d = new DateTime((int)TYear.Value, (int)TMonth.Value, (int)TDay.Value,
                    (int)TH.Value, (int)TM.Value, (int)TS.Value);
            }
            catch (ArgumentOutOfRangeException)
            {
                // For example, month 2 with day 31 makes the constructor throw, so this returns
                // before anything is sent to the controller.
                MessageBox.Show("Invalid date or time");
                return;
            }

            Stat = StarBook.SetTime(d);
            if (Stat == Status.Ok)
            {
                Stat = StarBook.SaveSettings();
            }
        }
     

        /// <summary>
        /// Takes the same path as the automatic start in cmdConnect_Click.
        /// </summary>
        private void cmdStart_Click(object sender, System.EventArgs e)
        {
            Start();
        }
     

        /// <summary>
        /// Splits signed decimal degrees into whole degrees and truncated whole minutes, dropping
        /// seconds. For example, -122.42 gives sign -1, 122 and 25 (0.42 * 60 = 25.2). A coordinate
        /// of exactly 0 gives sign 0, which GetInfo shows as W or S.
        /// </summary>
        private void getCoord(double coord,ref double hours, ref double min, ref int sign)
        {
	        sign=Math.Sign(coord);
	        
	        coord=Math.Abs(coord);
	        hours=(int)coord;
	        
	        // Subtracting the whole degrees leaves the fraction. Multiplying by 60 and truncating
	        // gives minutes from 0 to 59.
	        min=(int)((coord-hours)*60);
	        
        }


        /// <summary>
        /// Both parts are made positive, and the caller applies the hemisphere from the combo box.
        /// For example, 122 and 25 give 122.4167.
        /// </summary>
        private double setCoord(double hours,double min)
        {
	        return Math.Abs(hours)+Math.Abs(min/60);
        }

        /// <summary>
        /// Reads time, place and state from the controller in three separate queries. A failed
        /// query leaves its fields unchanged with no message, and the later queries still run.
        /// </summary>
        private void GetInfo()
        {
            Status Stat;

            // Time and site information

            DateTime d=new DateTime();
            // The DateTime starts at its default value and is overwritten through the ref
            // argument. The spinners are only updated when the status is Ok.
            Stat=StarBook.GetTime(ref d);
            if (Stat == Status.Ok)
            {
                TH.Value = d.Hour;
                TM.Value = d.Minute;
                TS.Value = d.Second;

                // Setting Value outside a spinner's limits throws. TYear accepts 0 to 2500, and
                // TMonth and TDay require at least 1.
                TYear.Value = d.Year;
                TMonth.Value = d.Month;
                TDay.Value = d.Day;
            }

	
	        double lng=0, lat=0;
	        int tz=0;
            // lng and lat come back as signed decimal degrees, and getCoord splits them for
            // display.
            Stat = StarBook.GetPlace(ref lng, ref lat, ref tz);
            if (Stat == Status.Ok)
	        {
	            double hours=0, min=0;
	            // getCoord always overwrites sign, so this starting value never reaches the combo
	            // boxes.
	            int sign=1;
	            getCoord(lng,ref hours,ref min,ref sign);
		        // The controls reject values outside their limits, 180 for longitude degrees and
		        // 90 for latitude degrees. Truncated minutes never exceed 59.
		        TLngG.Value=(decimal)hours;
		        TLngM.Value=(decimal)min;
		        if(sign>0)cLng.Text="E";
		        else cLng.Text="W";

		        // Reset so the latitude split does not start from the longitude results.
		        hours=min=0;
		        sign=1;
		        getCoord(lat,ref hours,ref min,ref sign);
		        TLatG.Value=(decimal)hours;
		        TLatM.Value=(decimal)min;
		        if(sign>0)cLat.Text="N";
		        else cLat.Text="S";
	        }
	    
            double ra=0,dec=0;
            bool park=false;
            // Only STATE is used; ra, dec and park are discarded.
            Stat=StarBook.GetStatus(ref ra,ref dec,ref park,ref STATE);
	    
            
        }

        /// <summary>
        /// Asks the controller to start. If it accepts, SetSpeed is called with 7, and that call's
        /// returned status is not checked.
        /// </summary>
        private void Start()
        {
            Status Stat = StarBook.Start();
            if (Stat == Status.Ok)
            {
                // The speed is sent only after the controller has accepted Start.
                StarBook.SetSpeed(7);
            }
           
            // Set even when Start fails, so the dialog always closes with OK.
            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Maps a controller status to message text and shows it in a message box.
        /// </summary>
        private void SBError(Status status)
        {	
            // Empty text marks a status that has no message.
            string st="";
            switch(status)
            {
	        case Status.AlignTooNear:
	            st="Align point too to near last align point";
                break;
	        case Status.BadFormat:
		        st="Bad format";
                break;
	        case Status.BadSpeed:
		        st="invalid speed rate";
                break;
	        case Status.BelowHorizon:
		        st="Target below horizon";
                break;
	        case Status.GenericError:
		        st="Error";
                break;		
	        case Status.IllegalState:
            st="Illegal state";
                break;
	        case Status.NoConnection:
		        st="StarBook not detected";
                break;		
	        }

            // Statuses not listed above, Ok among them, show no message.
            if(st!="")
            {MessageBox.Show(st);}
        }


        #region Textbox Funcitons
        private void TIP0_Enter(object sender, EventArgs e)
        {
            // Selects the whole shown number so typing replaces it.
            TIP0.Select(0, TIP0.Value.ToString().Length);
        }

        /// <summary>
        /// Does the same selection as TIP0_Enter. Each spinner's Enter event is wired to its own
        /// handler in InitializeComponent.
        /// </summary>
        private void TIP1_Enter(object sender, EventArgs e)
        {
            TIP1.Select(0, TIP1.Value.ToString().Length);
        }

        private void TIP2_Enter(object sender, EventArgs e)
        {
            TIP2.Select(0, TIP2.Value.ToString().Length);
        }

        private void TIP3_Enter(object sender, EventArgs e)
        {
            TIP3.Select(0, TIP3.Value.ToString().Length);
        }


        private void TLatG_Enter(object sender, EventArgs e)
        {
            TLatG.Select(0, TLatG.Value.ToString().Length);
        }

        private void TLatM_Enter(object sender, EventArgs e)
        {
            TLatM.Select(0, TLatM.Value.ToString().Length);
        }

        private void TLngG_Enter(object sender, EventArgs e)
        {
            TLngG.Select(0, TLngG.Value.ToString().Length);
        }

        private void TLngM_Enter(object sender, EventArgs e)
        {
            TLngM.Select(0, TLngM.Value.ToString().Length);
        }

        private void TH_Enter(object sender, EventArgs e)
        {
            TH.Select(0, TH.Value.ToString().Length);
        }

        private void TM_Enter(object sender, EventArgs e)
        {
            TM.Select(0, TM.Value.ToString().Length);
        }

        private void TS_Enter(object sender, EventArgs e)
        {
            TS.Select(0, TS.Value.ToString().Length);
        }

        private void TZ_Enter(object sender, EventArgs e)
        {
            TZ.Select(0, TZ.Value.ToString().Length);
        }

        private void TYear_Enter(object sender, EventArgs e)
        {
            TYear.Select(0, TYear.Value.ToString().Length);
        }

        private void TMonth_Enter(object sender, EventArgs e)
        {
            TMonth.Select(0, TMonth.Value.ToString().Length);
        }

        private void TDay_Enter(object sender, EventArgs e)
        {
            TDay.Select(0, TDay.Value.ToString().Length);
        }
	    #endregion

        #region Windows Form Designer generated code


        /// <summary>
        /// Disposes components only on an explicit dispose, then lets the base Form release its
        /// child controls.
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

		

		/// <summary>
		/// Creates, places and wires every control. gInfo and cmdStart start disabled until
		/// cmdConnect_Click enables them. The IP spinners default to 255 until SBConfig_Load
		/// replaces them, and the date defaults to 2009-01-31.
		/// </summary>
		private void InitializeComponent()
		{
            this.gInfo = new System.Windows.Forms.GroupBox();
            this.TYear = new System.Windows.Forms.NumericUpDown();
            this.TDay = new System.Windows.Forms.NumericUpDown();
            this.TMonth = new System.Windows.Forms.NumericUpDown();
            this.TZ = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.cmdGetSys = new System.Windows.Forms.Button();
            this.TH = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.TS = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.TM = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cmdUpdate = new System.Windows.Forms.Button();
            this.cLng = new System.Windows.Forms.ComboBox();
            this.cLat = new System.Windows.Forms.ComboBox();
            this.TLngG = new System.Windows.Forms.NumericUpDown();
            this.TLatG = new System.Windows.Forms.NumericUpDown();
            this.Label20 = new System.Windows.Forms.Label();
            this.TLngM = new System.Windows.Forms.NumericUpDown();
            this.Label33 = new System.Windows.Forms.Label();
            this.LabelLong = new System.Windows.Forms.Label();
            this.Label36 = new System.Windows.Forms.Label();
            this.TLatM = new System.Windows.Forms.NumericUpDown();
            this.Label37 = new System.Windows.Forms.Label();
            this.LabelLat = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdStart = new System.Windows.Forms.Button();
            this.lVersion = new System.Windows.Forms.Label();
            this.TIP3 = new System.Windows.Forms.NumericUpDown();
            this.TIP2 = new System.Windows.Forms.NumericUpDown();
            this.TIP1 = new System.Windows.Forms.NumericUpDown();
            this.TIP0 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdConnect = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdSaveDate = new System.Windows.Forms.Button();
            this.gInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP0)).BeginInit();
            this.SuspendLayout();
            // 
            // gInfo
            // 
            this.gInfo.Controls.Add(this.cmdSaveDate);
            this.gInfo.Controls.Add(this.TYear);
            this.gInfo.Controls.Add(this.TDay);
            this.gInfo.Controls.Add(this.TMonth);
            this.gInfo.Controls.Add(this.TZ);
            this.gInfo.Controls.Add(this.label9);
            this.gInfo.Controls.Add(this.cmdGetSys);
            this.gInfo.Controls.Add(this.TH);
            this.gInfo.Controls.Add(this.label5);
            this.gInfo.Controls.Add(this.TS);
            this.gInfo.Controls.Add(this.label6);
            this.gInfo.Controls.Add(this.TM);
            this.gInfo.Controls.Add(this.label7);
            this.gInfo.Controls.Add(this.cmdUpdate);
            this.gInfo.Controls.Add(this.label8);
            this.gInfo.Controls.Add(this.cLng);
            this.gInfo.Controls.Add(this.cLat);
            this.gInfo.Controls.Add(this.TLngG);
            this.gInfo.Controls.Add(this.TLatG);
            this.gInfo.Controls.Add(this.Label20);
            this.gInfo.Controls.Add(this.TLngM);
            this.gInfo.Controls.Add(this.Label33);
            this.gInfo.Controls.Add(this.LabelLong);
            this.gInfo.Controls.Add(this.Label36);
            this.gInfo.Controls.Add(this.TLatM);
            this.gInfo.Controls.Add(this.Label37);
            this.gInfo.Controls.Add(this.LabelLat);
            this.gInfo.Controls.Add(this.label10);
            this.gInfo.Controls.Add(this.label11);
            this.gInfo.Controls.Add(this.label12);
            this.gInfo.Enabled = false;
            this.gInfo.Location = new System.Drawing.Point(9, 55);
            this.gInfo.Name = "gInfo";
            this.gInfo.Size = new System.Drawing.Size(294, 150);
            this.gInfo.TabIndex = 33;
            this.gInfo.TabStop = false;
            this.gInfo.Text = "TIme/Location Config";
            // 
            // TYear
            // 
            this.TYear.Location = new System.Drawing.Point(33, 99);
            this.TYear.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.TYear.Name = "TYear";
            this.TYear.Size = new System.Drawing.Size(45, 20);
            this.TYear.TabIndex = 16;
            this.TYear.Value = new decimal(new int[] {
            2009,
            0,
            0,
            0});
            this.TYear.Enter += new System.EventHandler(this.TYear_Enter);
            // 
            // TDay
            // 
            this.TDay.Location = new System.Drawing.Point(152, 99);
            this.TDay.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.TDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TDay.Name = "TDay";
            this.TDay.Size = new System.Drawing.Size(40, 20);
            this.TDay.TabIndex = 18;
            this.TDay.Value = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.TDay.Enter += new System.EventHandler(this.TDay_Enter);
            // 
            // TMonth
            // 
            this.TMonth.Location = new System.Drawing.Point(96, 99);
            this.TMonth.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.TMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TMonth.Name = "TMonth";
            this.TMonth.Size = new System.Drawing.Size(40, 20);
            this.TMonth.TabIndex = 17;
            this.TMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.TMonth.Enter += new System.EventHandler(this.TMonth_Enter);
            // 
            // TZ
            // 
            this.TZ.Location = new System.Drawing.Point(243, 73);
            this.TZ.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.TZ.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.TZ.Name = "TZ";
            this.TZ.Size = new System.Drawing.Size(38, 20);
            this.TZ.TabIndex = 15;
            this.TZ.Enter += new System.EventHandler(this.TZ_Enter);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(217, 76);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 13);
            this.label9.TabIndex = 99;
            this.label9.Text = "TZ:";
            // 
            // cmdGetSys
            // 
            this.cmdGetSys.Location = new System.Drawing.Point(205, 121);
            this.cmdGetSys.Name = "cmdGetSys";
            this.cmdGetSys.Size = new System.Drawing.Size(78, 23);
            this.cmdGetSys.TabIndex = 20;
            this.cmdGetSys.Text = "Set Sys date";
            this.cmdGetSys.UseVisualStyleBackColor = true;
            this.cmdGetSys.Click += new System.EventHandler(this.cmdGetSys_Click);
            // 
            // TH
            // 
            this.TH.Location = new System.Drawing.Point(39, 73);
            this.TH.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.TH.Name = "TH";
            this.TH.Size = new System.Drawing.Size(39, 20);
            this.TH.TabIndex = 12;
            this.TH.Enter += new System.EventHandler(this.TH_Enter);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(195, 75);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(12, 13);
            this.label5.TabIndex = 97;
            this.label5.Text = "s";
            // 
            // TS
            // 
            this.TS.Location = new System.Drawing.Point(152, 73);
            this.TS.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TS.Name = "TS";
            this.TS.Size = new System.Drawing.Size(40, 20);
            this.TS.TabIndex = 14;
            this.TS.Enter += new System.EventHandler(this.TS_Enter);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(136, 75);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(15, 13);
            this.label6.TabIndex = 96;
            this.label6.Text = "m";
            // 
            // TM
            // 
            this.TM.Location = new System.Drawing.Point(96, 73);
            this.TM.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TM.Name = "TM";
            this.TM.Size = new System.Drawing.Size(40, 20);
            this.TM.TabIndex = 13;
            this.TM.Enter += new System.EventHandler(this.TM_Enter);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 101);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(14, 13);
            this.label7.TabIndex = 95;
            this.label7.Text = "Y";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(0, 76);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(33, 13);
            this.label8.TabIndex = 94;
            this.label8.Text = "Time:";
            // 
            // cmdUpdate
            // 
            this.cmdUpdate.Location = new System.Drawing.Point(228, 17);
            this.cmdUpdate.Name = "cmdUpdate";
            this.cmdUpdate.Size = new System.Drawing.Size(55, 49);
            this.cmdUpdate.TabIndex = 11;
            this.cmdUpdate.Text = "Set location";
            this.cmdUpdate.UseVisualStyleBackColor = true;
            this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
            // 
            // cLng
            // 
            this.cLng.FormattingEnabled = true;
            this.cLng.Items.AddRange(new object[] {
            "E",
            "W"});
            this.cLng.Location = new System.Drawing.Point(166, 45);
            this.cLng.Name = "cLng";
            this.cLng.Size = new System.Drawing.Size(56, 21);
            this.cLng.TabIndex = 10;
            // 
            // cLat
            // 
            this.cLat.FormattingEnabled = true;
            this.cLat.Items.AddRange(new object[] {
            "N",
            "S"});
            this.cLat.Location = new System.Drawing.Point(166, 18);
            this.cLat.Name = "cLat";
            this.cLat.Size = new System.Drawing.Size(56, 21);
            this.cLat.TabIndex = 7;
            // 
            // TLngG
            // 
            this.TLngG.Location = new System.Drawing.Point(62, 45);
            this.TLngG.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.TLngG.Name = "TLngG";
            this.TLngG.Size = new System.Drawing.Size(45, 20);
            this.TLngG.TabIndex = 8;
            this.TLngG.Enter += new System.EventHandler(this.TLngG_Enter);
            // 
            // TLatG
            // 
            this.TLatG.Location = new System.Drawing.Point(62, 19);
            this.TLatG.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.TLatG.Name = "TLatG";
            this.TLatG.Size = new System.Drawing.Size(44, 20);
            this.TLatG.TabIndex = 5;
            this.TLatG.Enter += new System.EventHandler(this.TLatG_Enter);
            // 
            // Label20
            // 
            this.Label20.AutoSize = true;
            this.Label20.Location = new System.Drawing.Point(159, 47);
            this.Label20.Name = "Label20";
            this.Label20.Size = new System.Drawing.Size(9, 13);
            this.Label20.TabIndex = 85;
            this.Label20.Text = "\'";
            // 
            // TLngM
            // 
            this.TLngM.Location = new System.Drawing.Point(119, 45);
            this.TLngM.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLngM.Name = "TLngM";
            this.TLngM.Size = new System.Drawing.Size(40, 20);
            this.TLngM.TabIndex = 9;
            this.TLngM.Enter += new System.EventHandler(this.TLngM_Enter);
            // 
            // Label33
            // 
            this.Label33.AutoSize = true;
            this.Label33.Location = new System.Drawing.Point(107, 47);
            this.Label33.Name = "Label33";
            this.Label33.Size = new System.Drawing.Size(11, 13);
            this.Label33.TabIndex = 84;
            this.Label33.Text = "º";
            // 
            // LabelLong
            // 
            this.LabelLong.AutoSize = true;
            this.LabelLong.Location = new System.Drawing.Point(2, 48);
            this.LabelLong.Name = "LabelLong";
            this.LabelLong.Size = new System.Drawing.Size(57, 13);
            this.LabelLong.TabIndex = 83;
            this.LabelLong.Text = "Longitude:";
            // 
            // Label36
            // 
            this.Label36.AutoSize = true;
            this.Label36.Location = new System.Drawing.Point(159, 20);
            this.Label36.Name = "Label36";
            this.Label36.Size = new System.Drawing.Size(9, 13);
            this.Label36.TabIndex = 81;
            this.Label36.Text = "\'";
            // 
            // TLatM
            // 
            this.TLatM.Location = new System.Drawing.Point(119, 19);
            this.TLatM.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.TLatM.Name = "TLatM";
            this.TLatM.Size = new System.Drawing.Size(40, 20);
            this.TLatM.TabIndex = 6;
            this.TLatM.Enter += new System.EventHandler(this.TLatM_Enter);
            // 
            // Label37
            // 
            this.Label37.AutoSize = true;
            this.Label37.Location = new System.Drawing.Point(107, 22);
            this.Label37.Name = "Label37";
            this.Label37.Size = new System.Drawing.Size(11, 13);
            this.Label37.TabIndex = 80;
            this.Label37.Text = "º";
            // 
            // LabelLat
            // 
            this.LabelLat.AutoSize = true;
            this.LabelLat.Location = new System.Drawing.Point(2, 21);
            this.LabelLat.Name = "LabelLat";
            this.LabelLat.Size = new System.Drawing.Size(48, 13);
            this.LabelLat.TabIndex = 79;
            this.LabelLat.Text = "Latitude:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(136, 101);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(15, 13);
            this.label10.TabIndex = 107;
            this.label10.Text = "D";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(78, 101);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(16, 13);
            this.label11.TabIndex = 106;
            this.label11.Text = "M";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(78, 76);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(13, 13);
            this.label12.TabIndex = 108;
            this.label12.Text = "h";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(149, 211);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(66, 23);
            this.cmdCancel.TabIndex = 21;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdStart
            // 
            this.cmdStart.Enabled = false;
            this.cmdStart.Location = new System.Drawing.Point(226, 211);
            this.cmdStart.Name = "cmdStart";
            this.cmdStart.Size = new System.Drawing.Size(66, 23);
            this.cmdStart.TabIndex = 22;
            this.cmdStart.Text = "Start";
            this.cmdStart.UseVisualStyleBackColor = true;
            this.cmdStart.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // lVersion
            // 
            this.lVersion.AutoSize = true;
            this.lVersion.Location = new System.Drawing.Point(12, 8);
            this.lVersion.Name = "lVersion";
            this.lVersion.Size = new System.Drawing.Size(0, 13);
            this.lVersion.TabIndex = 32;
            // 
            // TIP3
            // 
            this.TIP3.Location = new System.Drawing.Point(175, 29);
            this.TIP3.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP3.Name = "TIP3";
            this.TIP3.Size = new System.Drawing.Size(40, 20);
            this.TIP3.TabIndex = 4;
            this.TIP3.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP3.Enter += new System.EventHandler(this.TIP3_Enter);
            // 
            // TIP2
            // 
            this.TIP2.Location = new System.Drawing.Point(129, 29);
            this.TIP2.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP2.Name = "TIP2";
            this.TIP2.Size = new System.Drawing.Size(40, 20);
            this.TIP2.TabIndex = 3;
            this.TIP2.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP2.Enter += new System.EventHandler(this.TIP2_Enter);
            // 
            // TIP1
            // 
            this.TIP1.Location = new System.Drawing.Point(84, 29);
            this.TIP1.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP1.Name = "TIP1";
            this.TIP1.Size = new System.Drawing.Size(40, 20);
            this.TIP1.TabIndex = 2;
            this.TIP1.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP1.Enter += new System.EventHandler(this.TIP1_Enter);
            // 
            // TIP0
            // 
            this.TIP0.Location = new System.Drawing.Point(38, 29);
            this.TIP0.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP0.Name = "TIP0";
            this.TIP0.Size = new System.Drawing.Size(40, 20);
            this.TIP0.TabIndex = 1;
            this.TIP0.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.TIP0.Enter += new System.EventHandler(this.TIP0_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(20, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "IP:";
            // 
            // cmdConnect
            // 
            this.cmdConnect.Location = new System.Drawing.Point(220, 26);
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.Size = new System.Drawing.Size(72, 23);
            this.cmdConnect.TabIndex = 5;
            this.cmdConnect.Text = "Set IP";
            this.cmdConnect.UseVisualStyleBackColor = true;
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(77, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = ".";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(122, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 13);
            this.label3.TabIndex = 26;
            this.label3.Text = ".";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(168, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(10, 13);
            this.label4.TabIndex = 27;
            this.label4.Text = ".";
            // 
            // cmdSaveDate
            // 
            this.cmdSaveDate.Location = new System.Drawing.Point(205, 96);
            this.cmdSaveDate.Name = "cmdSaveDate";
            this.cmdSaveDate.Size = new System.Drawing.Size(78, 23);
            this.cmdSaveDate.TabIndex = 19;
            this.cmdSaveDate.Text = "Set date";
            this.cmdSaveDate.UseVisualStyleBackColor = true;
            this.cmdSaveDate.Click += new System.EventHandler(this.cmdSaveDate_Click);
            // 
            // SBConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 244);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.gInfo);
            this.Controls.Add(this.lVersion);
            this.Controls.Add(this.cmdStart);
            this.Controls.Add(this.TIP3);
            this.Controls.Add(this.TIP2);
            this.Controls.Add(this.TIP1);
            this.Controls.Add(this.TIP0);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdConnect);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Name = "SBConfig";
            this.Text = "SBConfig";
            this.Load += new System.EventHandler(this.SBConfig_Load);
            this.gInfo.ResumeLayout(false);
            this.gInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLngM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TLatM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIP0)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #  endregion

    }
}
