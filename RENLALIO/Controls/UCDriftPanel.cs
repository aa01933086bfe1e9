/*
 * Implements a Windows Forms user control that shows guiding readouts. Write-only properties
 * format each incoming number into its label, a traffic-light picture shows a status, and four
 * picture boxes act as LEDs for the direction of the current guide pulse. The constructor first
 * builds the child controls and then loads every bitmap once from embedded resources, and the
 * setters reuse those bitmaps. Messages must be assigned before SetUILanguage is called, and
 * MaxCorrection should be set before Correction, which divides by it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.Controls
{	
	/// <summary>
	/// Descripción breve de UCDriftPanel.
	/// </summary>
	public class UCDriftPanel : System.Windows.Forms.UserControl
    {
		#region "variables"
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label ldDC;
        private System.Windows.Forms.Label lbldDC;
        private System.Windows.Forms.Label ldAR;
        private System.Windows.Forms.Label lbldAR;
        private System.Windows.Forms.Label ldT;
        private System.Windows.Forms.Label lbldT;
        private System.Windows.Forms.Label ldY;
        private System.Windows.Forms.Label lbldY;
        private System.Windows.Forms.Label ldX;
        private System.Windows.Forms.Label lbldX;
        private System.Windows.Forms.Label lFWHM;
        private System.Windows.Forms.Label lblFWHM;
        private System.Windows.Forms.Label lAH;
        private System.Windows.Forms.Label lbHA;
        private System.Windows.Forms.Label lCentroid;
        private System.Windows.Forms.Label lbCentroid;
        private System.Windows.Forms.Label lCameraAngle;
        private System.Windows.Forms.Label lbCameraAngle;
        private System.Windows.Forms.Label lCorrection;
        private System.Windows.Forms.Label lbCorrection;
        private System.Windows.Forms.PictureBox imgSem;
        private System.Windows.Forms.PictureBox picEast;
        private System.Windows.Forms.PictureBox picNorth;
        private System.Windows.Forms.PictureBox picWest;
        private System.Windows.Forms.PictureBox picSouth;
        private System.Windows.Forms.Label lRMSAR;
        private System.Windows.Forms.Label lRMSDC;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lSNR;
        private System.Windows.Forms.Label lblSNR;

        /// <summary>
        /// These images are loaded once in the constructor and assigned by reference, so the same
        /// Bitmap instance can appear in several picture boxes at the same time.
        /// </summary>
        private Bitmap bSemR;
        private Bitmap bSemY;
        private Bitmap bSemG;
        private Bitmap bSemOff;
        private Bitmap bGuideOn;
        private Bitmap bGuideOff;

        /// <summary>
        /// This field has only a setter and is used by SetUILanguage without a null check, so it
        /// must be assigned before the language is changed.
        /// </summary>
        private RENLALIO.i18n.MessageServer messages;

        /// <summary>
        /// This field is the divisor for the iteration count shown by Correction, and it stays 0.0
        /// until MaxCorrection is assigned.
        /// </summary>
        private double maxcorrection;

        public RENLALIO.Telescope.Interfaces.ePulseDir pulse;
		#endregion 
		#region "Propiedades"

        public RENLALIO.i18n.MessageServer Messages
        {
            set { messages = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
		public UCDriftPanel()
		{
			// Necesario en el diseñador
			InitializeComponent();
            
            // Resources are looked up in the assembly that contains this control. If a name is not
            // found, creating the Bitmap fails with an exception, so renaming an embedded image
            // breaks construction.
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            bSemR = new Bitmap(a.GetManifestResourceStream("EQAControls.img.SemRedOn.gif"));
            bSemY = new Bitmap(a.GetManifestResourceStream("EQAControls.img.SemYellowOn.gif"));
            bSemG = new Bitmap(a.GetManifestResourceStream("EQAControls.img.SemGreenOn.gif"));
            bSemOff = new Bitmap(a.GetManifestResourceStream("EQAControls.img.SemOff.gif"));
            bGuideOn = new Bitmap(a.GetManifestResourceStream("EQAControls.img.bullet_star.png"));
            bGuideOff = new Bitmap(a.GetManifestResourceStream("EQAControls.img.bullet_gray.png"));
		}

        /// <summary>
        /// Get o Set de dX
        /// </summary>
        public double dX
        {
            // Format "F" uses the current culture's separator and default number of decimals
            // (typically two), so 1.234 is shown as "1.23px".
            set { ldX.Text = value.ToString("F") + "px"; }
        }

        /// <summary>
        /// Get o Set de dY
        /// </summary>
        public double dY
        {
            set { ldY.Text = value.ToString("F") + "px"; }
        }

        /// <summary>
        /// Get o Set de dAR
        /// </summary>
        public double dAR
        {
            set { ldAR.Text = value.ToString("F"); }
        }

        /// <summary>
        /// Get o Set de dDC
        /// </summary>
        public double dDC
        {
            set { ldDC.Text = value.ToString("F"); }
        }

        /// <summary>
        /// Get o Set de RMS AR
        /// </summary>
        public double RMSAR
        {
            // Format "F1" rounds to one decimal and appends a double-quote sign, so 2.46 is shown
            // as 2.5".
            set { lRMSAR.Text = value.ToString("F1") + "\""; }
        }

        /// <summary>
        /// Get o Set de RMS DEC
        /// </summary>
        public double RMSDC
        {
            set { lRMSDC.Text = value.ToString("F1") + "\""; }
        }

        /// <summary>
        /// Get o Set de dT
        /// </summary>
        public double dT
        {
            // Formatting is delegated to Hours.ToString. dT and AH differ only in the first flag
            // they pass.
            set { ldT.Text = Hours.ToString(value, false, true, true); }
        }

        /// <summary>
        /// Get o Set AH
        /// </summary>
        public double AH
        {
            set { lAH.Text = Hours.ToString(value, true, true, true); }
        }

        /// <summary>
        /// Get o Set de FWHM
        /// </summary>
        public double FWHM
        {
            set { lFWHM.Text = value.ToString("F"); }
        }

        /// <summary>
        /// Get o Set de SNR
        /// </summary>
        public double SNR
        {
            // Format "F2" always shows two decimals, so 7 is shown as "7.00".
            set { lSNR.Text = value.ToString("F2"); }
        }

        /// <summary>
        /// Get o Set de Centroid
        /// </summary>
        public double[] Centroid
        {
            set 
            {
                // Only indexes 0 and 1 are read. A null array throws NullReferenceException, an
                // array with fewer than two elements throws IndexOutOfRangeException, and any
                // extra elements are ignored.
                lCentroid.Text = "(" + value[0].ToString("F") + ", " + value[1].ToString("F") + ")";
            }
        }

        /// <summary>
        /// Get o Set de Camera Angle
        /// </summary>
        public double CameraAngle
        {
            set { lCameraAngle.Text = value.ToString("F"); }
        }

        /// <summary>
        /// Get o Set de la correccion
        /// </summary>
        public double Correction
        {
            // Shows the value truncated toward zero, followed by the number of whole maxcorrection
            // steps it spans. For example, value -1250 with maxcorrection 500 gives "-1250", and
            // |-1250/500| = 2.5 truncates to 2, so the label reads "-1250 = 2 iter".
            set { lCorrection.Text = ((int)value).ToString() + " = " + ((int)Math.Abs(value / maxcorrection)).ToString() + " iter"; }
        }

        /// <summary>
        /// Get o Set de la maxima corrección
        /// </summary>
        public double MaxCorrection
        {
            set { maxcorrection = value; }
        }

        /// <summary>
        /// Get o Set de estado del semaforo
        /// </summary>
        public eStatSem SetSem
        {
            set
            {
                // A value that matches no case leaves the previous image in place.
                switch (value)
                {
                    case eStatSem.None:
                        imgSem.Image = this.bSemOff;
                        break;
                    case eStatSem.Red:
                        imgSem.Image = this.bSemR;
                        break;
                    case eStatSem.Yellow:
                        imgSem.Image = this.bSemY;
                        break;
                    case eStatSem.Green:
                        imgSem.Image = this.bSemG;
                        break;
                }
            }
        }

        /// <summary>
        /// Get o Set pulso
        /// </summary>
        public RENLALIO.Telescope.Interfaces.ePulseDir SetPulse
        {
            set
            {
                // Turning all four LEDs off first makes a new pulse replace the previous one
                // instead of adding to it. A value that matches no case therefore leaves every LED
                // off.
                ResetPulses();
                switch (value)
                {
                    case RENLALIO.Telescope.Interfaces.ePulseDir.North:
                        {
                            this.picNorth.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.South:
                        {
                            this.picSouth.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.East:
                        {
                            this.picEast.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.West:
                        {
                            this.picWest.Image = this.bGuideOn;
                            break;
                        }
                    // Combined directions are matched as the bitwise OR of two flags and light
                    // both LEDs. Other combinations, such as North|South or three directions at
                    // once, fall through and leave all four LEDs off.
                    case RENLALIO.Telescope.Interfaces.ePulseDir.North | RENLALIO.Telescope.Interfaces.ePulseDir.East:
                        {
                            this.picNorth.Image = this.bGuideOn;
                            this.picEast.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.North | RENLALIO.Telescope.Interfaces.ePulseDir.West:
                        {
                            this.picNorth.Image = this.bGuideOn;
                            this.picWest.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.South | RENLALIO.Telescope.Interfaces.ePulseDir.East:
                        {
                            this.picSouth.Image = this.bGuideOn;
                            this.picEast.Image = this.bGuideOn;
                            break;
                        }
                    case RENLALIO.Telescope.Interfaces.ePulseDir.South | RENLALIO.Telescope.Interfaces.ePulseDir.West:
                        {
                            this.picSouth.Image = this.bGuideOn;
                            this.picWest.Image = this.bGuideOn;
                            break;
                        }
                }
            }
        }

		#endregion
		#region "Métodos públicos"

        /// <summary>
        /// Resetear valores
        /// </summary>
        public void Reset()
        {
            // Restores the placeholder texts of the position, timing and centroid labels only. The
            // RMS, SNR and camera-angle labels, the traffic light and the pulse LEDs keep their
            // current state.
            this.ldT.Text = "00m00s";
            this.ldX.Text = "0.0px";
            this.ldY.Text = "0.0px";
            this.ldAR.Text = "00.00";
            this.ldDC.Text = "00.00";
            this.lAH.Text = "00h00m00s";
            this.lFWHM.Text = "00.00";
            this.lCentroid.Text = "(000.00, 000.00)";
            this.lCorrection.Text = "0";
        }

        /// <summary>
        /// Cambiar idioma
        /// </summary>
        /// <param name="language"></param>
        public void SetUILanguage(string language)
        {
            // The language is set on the message server before the lookups below. Every caption is
            // then reread and given a trailing colon. The RMS and SNR captions (label3, label4,
            // lblSNR) keep their designer text.
            messages.Language = language;

            this.lbHA.Text = messages.getString("_inf_HA") + ":";
            this.lbCentroid.Text = messages.getString("_inf_Centroid") + ":";
            this.lbCameraAngle.Text = messages.getString("_inf_CameraAngle") + ":";
            this.lbCorrection.Text = messages.getString("_inf_Correction") + ":";
            this.lbldAR.Text = messages.getString("DatadAR") + ":";
            this.lbldDC.Text = messages.getString("DatadDC") + ":";
            this.lbldX.Text = messages.getString("DatadX") + ":";
            this.lbldY.Text = messages.getString("DatadY") + ":";
            this.lbldT.Text = messages.getString("DatadT") + ":";
            this.lblFWHM.Text = messages.getString("DataFWHM") + ":";
        }

        /// <summary>
        /// Resetear leds de pulso
        /// </summary>
        public void ResetPulses()
        {
            // SetPulse calls this before lighting a direction. It can also be called on its own to
            // switch all four LEDs to the off bitmap.
            this.picNorth.Image = this.bGuideOff;
            this.picSouth.Image = this.bGuideOff;
            this.picEast.Image = this.bGuideOff;
            this.picWest.Image = this.bGuideOff;
        }
		#endregion 
		#region "Código generado por el diseñador de Windows Forms "
			/// <summary>
			/// Limpiar los recursos que se estén utilizando.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// Child components are released only on explicit disposal. On the finalizer path,
				// managed objects are not touched.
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
            /// Creates, positions and colours every child control and adds it to this control.
            /// Because this runs before the constructor loads the bitmaps, the pulse LEDs start
            /// with their designer resource images and imgSem starts with no image until SetSem is
            /// assigned.
            /// </summary>
            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCDriftPanel));
                this.lCentroid = new System.Windows.Forms.Label();
                this.lbCentroid = new System.Windows.Forms.Label();
                this.lFWHM = new System.Windows.Forms.Label();
                this.lblFWHM = new System.Windows.Forms.Label();
                this.lAH = new System.Windows.Forms.Label();
                this.lbHA = new System.Windows.Forms.Label();
                this.ldDC = new System.Windows.Forms.Label();
                this.lbldDC = new System.Windows.Forms.Label();
                this.ldAR = new System.Windows.Forms.Label();
                this.lbldAR = new System.Windows.Forms.Label();
                this.ldT = new System.Windows.Forms.Label();
                this.lbldT = new System.Windows.Forms.Label();
                this.ldY = new System.Windows.Forms.Label();
                this.lbldY = new System.Windows.Forms.Label();
                this.ldX = new System.Windows.Forms.Label();
                this.lbldX = new System.Windows.Forms.Label();
                this.lCameraAngle = new System.Windows.Forms.Label();
                this.lbCameraAngle = new System.Windows.Forms.Label();
                this.lCorrection = new System.Windows.Forms.Label();
                this.lbCorrection = new System.Windows.Forms.Label();
                this.picSouth = new System.Windows.Forms.PictureBox();
                this.picWest = new System.Windows.Forms.PictureBox();
                this.picNorth = new System.Windows.Forms.PictureBox();
                this.picEast = new System.Windows.Forms.PictureBox();
                this.imgSem = new System.Windows.Forms.PictureBox();
                this.lRMSAR = new System.Windows.Forms.Label();
                this.lRMSDC = new System.Windows.Forms.Label();
                this.label3 = new System.Windows.Forms.Label();
                this.label4 = new System.Windows.Forms.Label();
                this.lSNR = new System.Windows.Forms.Label();
                this.lblSNR = new System.Windows.Forms.Label();
                ((System.ComponentModel.ISupportInitialize)(this.picSouth)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.picWest)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.picNorth)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.picEast)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.imgSem)).BeginInit();
                this.SuspendLayout();
                // 
                // lCentroid
                // 
                this.lCentroid.ForeColor = System.Drawing.Color.Snow;
                this.lCentroid.Location = new System.Drawing.Point(139, 63);
                this.lCentroid.Name = "lCentroid";
                this.lCentroid.Size = new System.Drawing.Size(92, 13);
                this.lCentroid.TabIndex = 15;
                this.lCentroid.Text = "(000.00, 000.00)";
                this.lCentroid.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lbCentroid
                // 
                this.lbCentroid.AutoSize = true;
                this.lbCentroid.ForeColor = System.Drawing.Color.Snow;
                this.lbCentroid.Location = new System.Drawing.Point(83, 63);
                this.lbCentroid.Name = "lbCentroid";
                this.lbCentroid.Size = new System.Drawing.Size(55, 13);
                this.lbCentroid.TabIndex = 14;
                this.lbCentroid.Text = "Centroide:";
                // 
                // lFWHM
                // 
                this.lFWHM.ForeColor = System.Drawing.Color.Snow;
                this.lFWHM.Location = new System.Drawing.Point(195, 20);
                this.lFWHM.Name = "lFWHM";
                this.lFWHM.Size = new System.Drawing.Size(34, 13);
                this.lFWHM.TabIndex = 13;
                this.lFWHM.Text = "00.00";
                this.lFWHM.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lblFWHM
                // 
                this.lblFWHM.AutoSize = true;
                this.lblFWHM.ForeColor = System.Drawing.Color.Snow;
                this.lblFWHM.Location = new System.Drawing.Point(154, 20);
                this.lblFWHM.Name = "lblFWHM";
                this.lblFWHM.Size = new System.Drawing.Size(44, 13);
                this.lblFWHM.TabIndex = 12;
                this.lblFWHM.Text = "FWHM:";
                // 
                // lAH
                // 
                this.lAH.ForeColor = System.Drawing.Color.Snow;
                this.lAH.Location = new System.Drawing.Point(158, 48);
                this.lAH.Name = "lAH";
                this.lAH.Size = new System.Drawing.Size(72, 13);
                this.lAH.TabIndex = 11;
                this.lAH.Text = "00h00m00s";
                this.lAH.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lbHA
                // 
                this.lbHA.AutoSize = true;
                this.lbHA.ForeColor = System.Drawing.Color.Snow;
                this.lbHA.Location = new System.Drawing.Point(136, 48);
                this.lbHA.Name = "lbHA";
                this.lbHA.Size = new System.Drawing.Size(31, 13);
                this.lbHA.TabIndex = 10;
                this.lbHA.Text = "A.H.:";
                // 
                // ldDC
                // 
                this.ldDC.AutoSize = true;
                this.ldDC.ForeColor = System.Drawing.Color.Orange;
                this.ldDC.Location = new System.Drawing.Point(109, 20);
                this.ldDC.Name = "ldDC";
                this.ldDC.Size = new System.Drawing.Size(38, 13);
                this.ldDC.TabIndex = 9;
                this.ldDC.Text = "00\'00\"";
                // 
                // lbldDC
                // 
                this.lbldDC.AutoSize = true;
                this.lbldDC.ForeColor = System.Drawing.Color.Orange;
                this.lbldDC.Location = new System.Drawing.Point(78, 20);
                this.lbldDC.Name = "lbldDC";
                this.lbldDC.Size = new System.Drawing.Size(36, 13);
                this.lbldDC.TabIndex = 8;
                this.lbldDC.Text = "dDec:";
                // 
                // ldAR
                // 
                this.ldAR.AutoSize = true;
                this.ldAR.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.ldAR.Location = new System.Drawing.Point(34, 20);
                this.ldAR.Name = "ldAR";
                this.ldAR.Size = new System.Drawing.Size(38, 13);
                this.ldAR.TabIndex = 7;
                this.ldAR.Text = "00\'00\"";
                // 
                // lbldAR
                // 
                this.lbldAR.AutoSize = true;
                this.lbldAR.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.lbldAR.Location = new System.Drawing.Point(7, 20);
                this.lbldAR.Name = "lbldAR";
                this.lbldAR.Size = new System.Drawing.Size(31, 13);
                this.lbldAR.TabIndex = 6;
                this.lbldAR.Text = "dAR:";
                // 
                // ldT
                // 
                this.ldT.ForeColor = System.Drawing.Color.Snow;
                this.ldT.Location = new System.Drawing.Point(186, 5);
                this.ldT.Name = "ldT";
                this.ldT.Size = new System.Drawing.Size(44, 13);
                this.ldT.TabIndex = 5;
                this.ldT.Text = "00m00s";
                this.ldT.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lbldT
                // 
                this.lbldT.AutoSize = true;
                this.lbldT.ForeColor = System.Drawing.Color.Snow;
                this.lbldT.Location = new System.Drawing.Point(163, 5);
                this.lbldT.Name = "lbldT";
                this.lbldT.Size = new System.Drawing.Size(23, 13);
                this.lbldT.TabIndex = 4;
                this.lbldT.Text = "dT:";
                // 
                // ldY
                // 
                this.ldY.AutoSize = true;
                this.ldY.ForeColor = System.Drawing.Color.Orange;
                this.ldY.Location = new System.Drawing.Point(109, 5);
                this.ldY.Name = "ldY";
                this.ldY.Size = new System.Drawing.Size(33, 13);
                this.ldY.TabIndex = 3;
                this.ldY.Text = "0.0px";
                // 
                // lbldY
                // 
                this.lbldY.AutoSize = true;
                this.lbldY.ForeColor = System.Drawing.Color.Orange;
                this.lbldY.Location = new System.Drawing.Point(78, 5);
                this.lbldY.Name = "lbldY";
                this.lbldY.Size = new System.Drawing.Size(23, 13);
                this.lbldY.TabIndex = 2;
                this.lbldY.Text = "dY:";
                // 
                // ldX
                // 
                this.ldX.AutoSize = true;
                this.ldX.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.ldX.Location = new System.Drawing.Point(34, 5);
                this.ldX.Name = "ldX";
                this.ldX.Size = new System.Drawing.Size(33, 13);
                this.ldX.TabIndex = 1;
                this.ldX.Text = "0.0px";
                // 
                // lbldX
                // 
                this.lbldX.AutoSize = true;
                this.lbldX.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.lbldX.Location = new System.Drawing.Point(7, 5);
                this.lbldX.Name = "lbldX";
                this.lbldX.Size = new System.Drawing.Size(23, 13);
                this.lbldX.TabIndex = 0;
                this.lbldX.Text = "dX:";
                // 
                // lCameraAngle
                // 
                this.lCameraAngle.ForeColor = System.Drawing.Color.Snow;
                this.lCameraAngle.Location = new System.Drawing.Point(189, 78);
                this.lCameraAngle.Name = "lCameraAngle";
                this.lCameraAngle.Size = new System.Drawing.Size(40, 13);
                this.lCameraAngle.TabIndex = 17;
                this.lCameraAngle.Text = "000.00";
                this.lCameraAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lbCameraAngle
                // 
                this.lbCameraAngle.AutoSize = true;
                this.lbCameraAngle.ForeColor = System.Drawing.Color.Snow;
                this.lbCameraAngle.Location = new System.Drawing.Point(83, 78);
                this.lbCameraAngle.Name = "lbCameraAngle";
                this.lbCameraAngle.Size = new System.Drawing.Size(107, 13);
                this.lbCameraAngle.TabIndex = 16;
                this.lbCameraAngle.Text = "Ángulo de la cámara:";
                // 
                // lCorrection
                // 
                this.lCorrection.ForeColor = System.Drawing.Color.Snow;
                this.lCorrection.Location = new System.Drawing.Point(151, 93);
                this.lCorrection.Name = "lCorrection";
                this.lCorrection.Size = new System.Drawing.Size(78, 13);
                this.lCorrection.TabIndex = 19;
                this.lCorrection.Text = "00000 = 00 iter";
                this.lCorrection.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lbCorrection
                // 
                this.lbCorrection.AutoSize = true;
                this.lbCorrection.ForeColor = System.Drawing.Color.Snow;
                this.lbCorrection.Location = new System.Drawing.Point(83, 93);
                this.lbCorrection.Name = "lbCorrection";
                this.lbCorrection.Size = new System.Drawing.Size(61, 13);
                this.lbCorrection.TabIndex = 18;
                this.lbCorrection.Text = "Corrección:";
                // 
                // picSouth
                // 
                this.picSouth.Image = ((System.Drawing.Image)(resources.GetObject("picSouth.Image")));
                this.picSouth.Location = new System.Drawing.Point(32, 90);
                this.picSouth.Name = "picSouth";
                this.picSouth.Size = new System.Drawing.Size(16, 16);
                this.picSouth.TabIndex = 50;
                this.picSouth.TabStop = false;
                // 
                // picWest
                // 
                this.picWest.Image = ((System.Drawing.Image)(resources.GetObject("picWest.Image")));
                this.picWest.Location = new System.Drawing.Point(10, 69);
                this.picWest.Name = "picWest";
                this.picWest.Size = new System.Drawing.Size(16, 16);
                this.picWest.TabIndex = 49;
                this.picWest.TabStop = false;
                // 
                // picNorth
                // 
                this.picNorth.Image = ((System.Drawing.Image)(resources.GetObject("picNorth.Image")));
                this.picNorth.Location = new System.Drawing.Point(32, 48);
                this.picNorth.Name = "picNorth";
                this.picNorth.Size = new System.Drawing.Size(16, 16);
                this.picNorth.TabIndex = 48;
                this.picNorth.TabStop = false;
                // 
                // picEast
                // 
                this.picEast.Image = ((System.Drawing.Image)(resources.GetObject("picEast.Image")));
                this.picEast.Location = new System.Drawing.Point(55, 69);
                this.picEast.Name = "picEast";
                this.picEast.Size = new System.Drawing.Size(16, 16);
                this.picEast.TabIndex = 47;
                this.picEast.TabStop = false;
                // 
                // imgSem
                // 
                this.imgSem.Location = new System.Drawing.Point(29, 66);
                this.imgSem.Name = "imgSem";
                this.imgSem.Size = new System.Drawing.Size(22, 22);
                this.imgSem.TabIndex = 46;
                this.imgSem.TabStop = false;
                // 
                // lRMSAR
                // 
                this.lRMSAR.AutoSize = true;
                this.lRMSAR.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.lRMSAR.Location = new System.Drawing.Point(34, 35);
                this.lRMSAR.Name = "lRMSAR";
                this.lRMSAR.Size = new System.Drawing.Size(39, 13);
                this.lRMSAR.TabIndex = 52;
                this.lRMSAR.Text = "000.0\"";
                // 
                // lRMSDC
                // 
                this.lRMSDC.AutoSize = true;
                this.lRMSDC.ForeColor = System.Drawing.Color.Orange;
                this.lRMSDC.Location = new System.Drawing.Point(109, 35);
                this.lRMSDC.Name = "lRMSDC";
                this.lRMSDC.Size = new System.Drawing.Size(39, 13);
                this.lRMSDC.TabIndex = 54;
                this.lRMSDC.Text = "000.0\"";
                // 
                // label3
                // 
                this.label3.AutoSize = true;
                this.label3.ForeColor = System.Drawing.Color.DeepSkyBlue;
                this.label3.Location = new System.Drawing.Point(7, 35);
                this.label3.Name = "label3";
                this.label3.Size = new System.Drawing.Size(34, 13);
                this.label3.TabIndex = 51;
                this.label3.Text = "RMS:";
                // 
                // label4
                // 
                this.label4.AutoSize = true;
                this.label4.ForeColor = System.Drawing.Color.Orange;
                this.label4.Location = new System.Drawing.Point(78, 35);
                this.label4.Name = "label4";
                this.label4.Size = new System.Drawing.Size(34, 13);
                this.label4.TabIndex = 53;
                this.label4.Text = "RMS:";
                // 
                // lSNR
                // 
                this.lSNR.ForeColor = System.Drawing.Color.Snow;
                this.lSNR.Location = new System.Drawing.Point(195, 35);
                this.lSNR.Name = "lSNR";
                this.lSNR.Size = new System.Drawing.Size(34, 13);
                this.lSNR.TabIndex = 58;
                this.lSNR.Text = "00.00";
                this.lSNR.TextAlign = System.Drawing.ContentAlignment.TopRight;
                // 
                // lblSNR
                // 
                this.lblSNR.AutoSize = true;
                this.lblSNR.ForeColor = System.Drawing.Color.Snow;
                this.lblSNR.Location = new System.Drawing.Point(154, 35);
                this.lblSNR.Name = "lblSNR";
                this.lblSNR.Size = new System.Drawing.Size(33, 13);
                this.lblSNR.TabIndex = 57;
                this.lblSNR.Text = "SNR:";
                // 
                // UCDriftPanel
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.BackColor = System.Drawing.Color.Black;
                this.Controls.Add(this.lSNR);
                this.Controls.Add(this.lblSNR);
                this.Controls.Add(this.lRMSAR);
                this.Controls.Add(this.lRMSDC);
                this.Controls.Add(this.label3);
                this.Controls.Add(this.label4);
                this.Controls.Add(this.ldAR);
                this.Controls.Add(this.picSouth);
                this.Controls.Add(this.picWest);
                this.Controls.Add(this.picNorth);
                this.Controls.Add(this.picEast);
                this.Controls.Add(this.lbHA);
                this.Controls.Add(this.imgSem);
                this.Controls.Add(this.lCorrection);
                this.Controls.Add(this.lbCorrection);
                this.Controls.Add(this.lCameraAngle);
                this.Controls.Add(this.lbCameraAngle);
                this.Controls.Add(this.lCentroid);
                this.Controls.Add(this.lbldX);
                this.Controls.Add(this.lbCentroid);
                this.Controls.Add(this.ldX);
                this.Controls.Add(this.lFWHM);
                this.Controls.Add(this.lbldY);
                this.Controls.Add(this.lblFWHM);
                this.Controls.Add(this.ldY);
                this.Controls.Add(this.lAH);
                this.Controls.Add(this.lbldT);
                this.Controls.Add(this.ldT);
                this.Controls.Add(this.ldDC);
                this.Controls.Add(this.lbldAR);
                this.Controls.Add(this.lbldDC);
                this.ForeColor = System.Drawing.Color.AntiqueWhite;
                this.Name = "UCDriftPanel";
                this.Size = new System.Drawing.Size(237, 112);
                ((System.ComponentModel.ISupportInitialize)(this.picSouth)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.picWest)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.picNorth)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.picEast)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.imgSem)).EndInit();
                this.ResumeLayout(false);
                this.PerformLayout();

            }
		#endregion

        /// <summary>
        /// Status del semaforo
        /// </summary>
        public enum eStatSem:int
        {
            /// <summary>
            /// Guiado apagado
            /// </summary>
            None,
            /// <summary>
            /// Rojo
            /// </summary>
            Red,
            /// <summary>
            /// Amarillo
            /// </summary>
            Yellow,
            /// <summary>
            /// Verde
            /// </summary>
            Green
        }
    }
}
