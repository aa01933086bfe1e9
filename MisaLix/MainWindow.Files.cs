/*
 * Loads guiding logs in several formats into the shared measurement list (mediciones) and pulse
 * list (guidepulses), and renders those measurements into a captioned bitmap. Each reader clears
 * mediciones, parses rows into the dT, dAR and dDC fields and appends them, so only one log is
 * held at a time. GetGraph hands mediciones to Graph, which also reads the dT and status left by
 * the last reader, so a file must be read before the graph can span the right time. The rest of
 * the file handles scope and camera selection through devices and the menus, the setup wizard,
 * update download, message boxes and pixel-scale setup.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics;

using MisaLix.dialogs;

namespace MisaLix
{
	/// <summary>
	/// Ventana principal. Proporciona la gestione de los mensajes del sistema
	/// y de las entradas producidas en los diferentes controles.
	/// </summary>
	public partial class MainWindow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Reads the program's own log in two passes: header lines of labelled values until a
        /// column heading line, then data rows of "dT;dAR;dDC" with optional pulse columns. strFile
        /// is overwritten with a section keyword ("Altura", "Guiding", "Azimut" or "PE") when the
        /// header contains one, so the caller learns the kind of session. Every exception is
        /// swallowed, and the result is true whenever at least one measurement row was added before
        /// reading stopped.
        /// </summary>
        private bool ReadMisaLix(ref string strFile)
        {
            //Abrir el fichero
            NumberFormatInfo USnumprovider = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                // All three collections and the DC inversion are reset before the file is opened,
                // so data from a previously loaded log never mixes with this one, even when
                // opening fails.
                mediciones.Reset();
                guidepulses.Reset();
                guiderCntrl.Reset();
                options.InvertDCAxis = 1.0;
                using (StreamReader sr = File.OpenText(strFile))
                {
                    string str;
                    // The pixel sizes start from the current camera and are replaced only if the
                    // header has an XSize line; SetResolution uses them either way.
                    double PSizeX = guidercam.PixelSizeX;
                    double Psizey = guidercam.PixelSizeY;
                    // Status starts as None and is changed only by a section keyword line in the
                    // header.
                    this.status = StatusEnum.None;

                    // The header loop stops only at one of the two column headings. If the file
                    // ends first, ReadLine returns null, the next Replace throws, and the outer
                    // catch returns false because no measurement was added.
                    str = sr.ReadLine();
                    while (str != "dT;dAR;dDC;pulseAR;pulseDC" && str != "dT;dAR;dDC")
                    {
                        string[] st;
                        //Sustituir , por . para que siempre que las variables lleveen decimales se coja el .
                        str = str.Replace(",", ".");
                        // Substring(30) cuts exactly the length of this Spanish label, so the
                        // label must start at the first character of the line for the rest to
                        // parse as a number.
                        if (str.IndexOf("Coordenada AR de la estrella: ") >= 0)
                        {
                            str = str.Substring(30);
                            this.scope.Target.RightAscension = double.Parse(str, USnumprovider);
                        }
                        // The newer semicolon form keeps the value in the second field, e.g. "Star
                        // RA;5.5" gives 5.5.
                        if (str.IndexOf("Star RA;") >= 0)
                        {
							st = str.Split(';');
						    this.scope.Target.RightAscension = double.Parse(st[1], USnumprovider);
                        }

                        // Same fixed-offset rule as the RA label: the 30 characters of the label
                        // must open the line.
                        if (str.IndexOf("Coordenada DC de la estrella: ") >= 0)
                        {
                            str = str.Substring(30);
                            this.scope.Target.Declination = double.Parse(str, USnumprovider);
                        }
                        if (str.IndexOf("Star Dec;") >= 0)
                        {
							st = str.Split(';');
						    this.scope.Target.Declination = double.Parse(st[1], USnumprovider);
                        }
                        // Substring(20) is the length of this label including its trailing space.
                        if (str.IndexOf("duración (minutos): ") >= 0)
                        {
                            str = str.Substring(20);
                            double.Parse(str, USnumprovider); //duracion
                        }
                        if (str.IndexOf("Duration (minutes);") >= 0)
                        {
							st = str.Split(';');
                            double.Parse(st[1], USnumprovider); //duracion
                        }
                        // Section keywords must match the whole line exactly; they set the
                        // analysis status and are handed back through strFile. "PE" leaves status
                        // as None.
                        if (str == "Altura")
                        {
                            this.status = StatusEnum.AltMissAlignMeasured;
                            strFile = str;
                        }
                        if (str == "Guiding")
                        {
                            this.status = StatusEnum.NoGuiding;
                            strFile = str;
                        }
                        if (str == "Azimut")
                        {
                            this.status = StatusEnum.AzmtMissAlignMeasured;
                            strFile = str;
                        }
                        if (str == "PE")
                        {
                            this.status = StatusEnum.None;
                            strFile = str;
                        }
                        // The label is 17 characters and Substring(18) also drops the space after
                        // it. The value read is multiplied by rads before it is stored as the
                        // camera angle.
                        if (str.IndexOf("Angulo de cámara:") >= 0)
                        {
                            str = str.Substring(18);
                            guidercam.Angle = double.Parse(str, USnumprovider);
                            guidercam.Angle *= rads;
                        }
                        if (str.IndexOf("Camera angle;") >= 0)
                        {
							st = str.Split(';');
                            guidercam.Angle = double.Parse(st[1], USnumprovider);
                            guidercam.Angle *= rads;
                        }
                        // The label is 11 characters and Substring(12) drops one more character,
                        // normally the separating space.
                        if (str.IndexOf("Corrección:") >= 0)
                        {
                            str = str.Substring(12);
                            this.dAltAzmt = double.Parse(str, USnumprovider);
                        }
                        if (str.IndexOf("Correction;") >= 0)
                        {
							st = str.Split(';');
						    this.dAltAzmt = double.Parse(st[1], USnumprovider);
                        }
                        // The XSize line is split on ';' and its fourth and sixth fields are read
                        // as the X and Y pixel sizes.
                        if (str.IndexOf("XSize(microns)") >= 0)
                        {
							st = str.Split(';');
							PSizeX = double.Parse(st[3], USnumprovider);
							Psizey = double.Parse(st[5], USnumprovider);
                        }
                        // Only the focal length and diameter are read; Substring(1) drops the
                        // leading letter, and int.Parse then requires a whole number, so a value
                        // with decimals throws and ends the read.
                        if (str.IndexOf("Telescope;") >= 0)
                        {
                            string[] scope = str.Split(';');
                            // Telescope;<name>;F2500;D250, as the save writes it
                            options.ScopeFocalLenght = int.Parse(scope[2].Substring(1), USnumprovider);
                            options.ScopeDiameter = int.Parse(scope[3].Substring(1), USnumprovider);
                        }

                        str = sr.ReadLine();
                    }
                    // After the header the target, camera angle and resolution are applied in this
                    // order. SetResolution reads guidercam.Angle, which SetCameraAngle has just
                    // set.
                    this.ucScopeTarget.Target = this.scope.Target;
					
					SetCameraAngle(guidercam.Angle);

                    this.SetResolution(PSizeX, Psizey);
		
					// The loaded correction is clamped to plus or minus maxsize so its mark stays
					// inside the image. For example, yMid 200 gives maxsize 350, and a correction
					// of 500 is drawn as 350 while -420 is drawn as -350.
					this.correction = this.dAltAzmt;
				    // Reescalar para que siempre quepa en la imagen
					// Cada pixel son arcsec x pixel
					// 2 * yMid -> Altura de la imagen en pixeles
					float maxsize = yMid * 2.0F - 50;
					if (this.correction > maxsize)
					    this.correction = maxsize;
					if (this.correction < -maxsize)
					    this.correction = -maxsize;
					
                    float xp = 0, xm = 0;
                    // dT is reset here and ends up holding the time of the last row; Graph uses it
                    // as the width of the plot.
                    dT = 0;

                    str = sr.ReadLine();
                    // Data rows end at end of file, at a blank line, at "Regression list", or at a
                    // row whose first field is "DecP".
                    while (str != null && str != "" && str != "Regression list")
                    {
                        //Sustituir , por . para que siempre que las variables lleveen decimales se coja el .
                        str = str.Replace(",", ".");
                        string[] st = str.Split(';');

                        if (st[0] == "DecP")
                            break;

                        dT = double.Parse(st[0], USnumprovider);
                        // Pulse columns are read only when there are more than four fields. A bad
                        // pulse pair is skipped silently while the row's measurement is still
                        // added, so guidepulses can end up shorter than mediciones.
                        if (st.Length > 4)  //hay pulsos
                        {
                            try
                            {
                                xp = float.Parse(st[3], USnumprovider);
                                xm = float.Parse(st[4], USnumprovider);
                                this.guidepulses.Add(xp, xm, dT);
                            }
                            catch { }
                        }
                        // A bad time, AR or DC value throws out to the outer catch. Rows read
                        // before it are kept, and the method still returns true if there were any.
                        this.dAR = double.Parse(st[1], USnumprovider);
                        this.dDC = double.Parse(st[2], USnumprovider);
                        // Primero leer y añadir el registro de Guide
                        this.mediciones.Add(this.dAR, this.dDC, this.dT);

                        str = sr.ReadLine();
                    }
                }
            }
            catch (Exception err)
            {
                // The error text is taken but nothing is reported; the boolean below alone tells
                // the caller whether the load succeeded.
                string msg = err.Message;
            }
            return (mediciones.Count > 0);
        }

        /// <summary>
        /// Reads a CSV log whose fields are all double-quoted and separated by exactly ","; the
        /// first line is a heading. The time comes from the second quoted field, AR from the third
        /// and DC from the fourth. For example "1","0.5","0.12","-0.08" gives t "0.5", ar "0.12"
        /// and dc "-0.08". Numbers are parsed with the machine culture's decimal separator. Any
        /// failure returns false, but rows already added stay in mediciones. An empty file returns
        /// true.
        /// </summary>
        private bool ReadK3CCDTools(ref string strFile)
        {
            //Abrir el fichero
            try
            {
                if (this.mediciones != null)
                    this.mediciones.Reset();
                mediciones.Reset();
                using (StreamReader sr = File.OpenText(strFile))
                {
                    string str;
                    this.status = StatusEnum.None;

                    // Skip heading
                    str = sr.ReadLine();
                    while ((str = sr.ReadLine()) != null)
                    {
                        // Skip row #
                        str = str.Substring(str.IndexOf('\"') + 1 );
                        // "+3" steps over the closing quote, the comma and the next opening quote,
                        // landing on the first character of the next field.
                        str = str.Substring(str.IndexOf('\"') + 3 );
                        string t = str.Substring(0, str.IndexOf('\"'));
                        // Skip Frame
                        str = str.Substring(str.IndexOf('\"') + 3 );
                        string ar = str.Substring(0, str.IndexOf('\"'));
                        str = str.Substring(str.IndexOf('\"') + 3 );
                        string dc = str.Substring(0, str.IndexOf('\"'));

                        this.dT = Double.Parse(t,
                            System.Globalization.NumberStyles.AllowLeadingSign |
                            System.Globalization.NumberStyles.AllowDecimalPoint);
                        // Both axes are scaled by ArcSecPerPixelX to turn pixel offsets into
                        // arcseconds; ArcSecPerPixelY is not applied to DC here.
                        this.dAR = ArcSecPerPixelX * Double.Parse(ar,
                            System.Globalization.NumberStyles.AllowLeadingSign |
                            System.Globalization.NumberStyles.AllowDecimalPoint);
                        this.dDC = ArcSecPerPixelX * Double.Parse(dc,
                            System.Globalization.NumberStyles.AllowLeadingSign |
                            System.Globalization.NumberStyles.AllowDecimalPoint);
                        // Primero leer y añadir el registro de Guide
                        this.mediciones.Add(this.dAR, this.dDC, this.dT);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a space-separated log that follows a line beginning with "Date-Time". Each row is
        /// split into day, time, AR, DC, one skipped field, RA pulse and DC pulse. Fields must be
        /// separated by single spaces and the DC pulse must be followed by a space. A row that
        /// fails to parse is taken as the end of a block, and reading continues after the next
        /// "Date-Time" line. When no further header is found, the method returns true only if both
        /// lists have the same nonzero count.
        /// </summary>
        private bool ReadGuidemaster(ref string strFile)
        {
            //Abrir el fichero
            try
            {
                if (this.mediciones != null)
                    this.mediciones.Reset();
                mediciones.Reset();
                guiderCntrl.Reset();

                using (StreamReader sr = File.OpenText(strFile))
                {
                    string str;
                    this.status = StatusEnum.None;

                    // Skip heading
                    if (!this.GMFindHeader(sr))
                        return false;
                    while ((str = sr.ReadLine()) != null)
                    {
                        try
                        {
                            // Skip day
                            str = str.Substring(str.IndexOf(" ") + 1);
                            string t = str.Substring(0, str.IndexOf(" "));
                            str = str.Substring(str.IndexOf(" ") + 1);
                            string ar = str.Substring(0, str.IndexOf(" "));
                            str = str.Substring(str.IndexOf(" ") + 1);
                            string dc = str.Substring(0, str.IndexOf(" "));
                            str = str.Substring(str.IndexOf(" ") + 1);
                            str = str.Substring(str.IndexOf(" ") + 1);
                            string pulseAR = str.Substring(0, str.IndexOf(" "));
                            str = str.Substring(str.IndexOf(" ") + 1);
                            string pulseDC = str.Substring(0, str.IndexOf(" "));

                            //Sustituir , por . para que siempre que las variables lleveen decimales se coja el .
                            this.DecimalSep(ref t);
                            this.DecimalSep(ref ar);
                            this.DecimalSep(ref dc);
                            this.DecimalSep(ref pulseAR);
                            this.DecimalSep(ref pulseDC);
                           
                            this.dT = Double.Parse(t,
                                System.Globalization.NumberStyles.AllowLeadingSign |
                                System.Globalization.NumberStyles.AllowDecimalPoint);
                            this.dAR = Double.Parse(ar,
                                System.Globalization.NumberStyles.AllowLeadingSign |
                                System.Globalization.NumberStyles.AllowDecimalPoint);
                            this.dDC = Double.Parse(dc,
                                System.Globalization.NumberStyles.AllowLeadingSign |
                                System.Globalization.NumberStyles.AllowDecimalPoint);
                            float pulseX = (float)Double.Parse(pulseAR,
                                System.Globalization.NumberStyles.AllowLeadingSign |
                                System.Globalization.NumberStyles.AllowDecimalPoint);
                            float pulseY = (float)Double.Parse(pulseDC,
                                System.Globalization.NumberStyles.AllowLeadingSign |
                                System.Globalization.NumberStyles.AllowDecimalPoint);

                            // The pulse is added before the measurement; both use the same dT so
                            // the two lists line up row by row.
                            this.guidepulses.Add(pulseX, pulseY, this.dT);
                            // Primero leer y añadir el registro de Guide
                            this.mediciones.Add(this.dAR, this.dDC, this.dT);
                        }
                        catch (Exception header)
                        {
                            string msg = header.Message;
                            if (!this.GMFindHeader(sr))
                                return ((mediciones.Count == guidepulses.Count) && mediciones.Count > 0);
                        }
                    }
                    return true;
                }
            }
            catch (Exception err)
            {
                string msg = err.Message;
                // Outside the per-row handler, a failure counts as success only when more than 10
                // measurements were already loaded.
                return (mediciones.Count > 10);
            }
        }

        /// <summary>
        /// Consumes lines up to and including the first one that starts with "Date-Time", leaving
        /// the reader on the first data row. Returns false if the file ends first.
        /// </summary>
        private bool GMFindHeader(StreamReader sr)
        {
            string str;
            bool search = true;

            while (search)
            {
                str = sr.ReadLine();
                // Skip heading
                if (str == null)
                    return false;
                if (str.IndexOf("Date-Time") == 0)
                    search = false;
            }
            return true;
        }

        /// <summary>
        /// Reads a comma-separated PHD log in one or more sections, each opened by a line starting
        /// with "Frame". The time is taken from field 1, RA pulse and offset from fields 5 and 6,
        /// and DC pulse and offset from fields 7 and 8. Offsets are scaled by ArcSecPerPixelX. A
        /// row that fails to parse, such as a short or text line, ends the section, and reading
        /// moves to the next "Frame" header. Returns true at end of file, or, when a failure
        /// happens outside the row handler or no further header exists, only if more than 10
        /// measurements were loaded.
        /// </summary>
        private bool ReadPHD(ref string strFile)
        {
            //Abrir el fichero
            NumberFormatInfo USnumprovider = new CultureInfo("en-US", false).NumberFormat;
            try
            {
                if (this.mediciones != null)
                    this.mediciones.Reset();
                mediciones.Reset();
                guiderCntrl.Reset();
                guidepulses.Reset();

                using (StreamReader sr = File.OpenText(strFile))
                {
                    string str;
                    double timebase = 0;
                    this.status = StatusEnum.None;

                    // Skip heading
                    if ((str = this.PHDFindHeader(sr)) == "")
                        return false;

                    this.dT = 0;
                    do
                    {
                        // Rows containing "QGDEBUG:" are skipped without touching dT or timebase.
                        if (str.IndexOf("QGDEBUG:") == -1)
                            try
                            {
                                string[] values = str.Split(',');

                                // timebase carries the last time of the previous section so times
                                // keep increasing across sections. For example, a section ending
                                // at 600 s followed by a row at 2 s gives dT 602.
                                this.dT = timebase + Double.Parse(values[1], USnumprovider);
                                // Alg. al que debo aproximarme: dAR = (X - prevX) / 10.0 * 1.66 
                                this.dAR = ArcSecPerPixelX * Double.Parse(values[6], USnumprovider);
                                this.dDC = ArcSecPerPixelX * Double.Parse(values[8], USnumprovider);
                                
                                // Alg. al que debo aproximarme: 
                                // dir = (t.X > 1 ? t.X - 1 : 0) : ((t.X < -1 ? t.X + 1 : 0))
                                float pulseX = (float)Double.Parse(values[5], USnumprovider);
                                float pulseY = (float)Double.Parse(values[7], USnumprovider);

                                // The pulse magnitude takes the sign of the matching offset, and
                                // Math.Sign returns 0 for a zero offset. For example, pulseX 120
                                // with dAR -0.3 is stored as -120, and with dAR 0 as 0.
                                this.guidepulses.Add(
                                    (double)(pulseX * Math.Sign(this.dAR)),
                                    (double)(pulseY * Math.Sign(this.dDC)), 
                                    this.dT);
                                // Primero leer y añadir el registro de Guide
                                this.mediciones.Add(this.dAR, this.dDC, this.dT);
                            }
                            catch
                            {
                                // PHDFindHeader returns "" for end of file; in that case the
                                // result depends on having more than 10 measurements.
                                if ((str = this.PHDFindHeader(sr)) == "")
                                    return (mediciones.Count > 10);
                                //En los ficheros de PHD Windows Beta (2.1.1)
                                timebase = this.dT;
                                // The header search returned the section's first row: read it next.
                                continue;
                            }
                        str = sr.ReadLine();
                    } while (str != null);
                    return true;
                }
            }
            catch (Exception err)
            {
                string msg = err.Message;
                return (mediciones.Count > 10);
            }
        }

        /// <summary>
        /// Skips to the first line that starts with "Frame" and returns the line after it, which is
        /// the first data row. Returns "" if the file ends first; an empty line right after the
        /// header also returns "", and ReadPHD treats that as end of file.
        /// </summary>
        private string PHDFindHeader(StreamReader sr)
        {
            string str = "";
            bool search = true;

            while (search)
            {
                str = sr.ReadLine();
                // Skip heading
                if (str == null)
                    return "";
                if (str.IndexOf("Frame") == 0)
                {
                    str = sr.ReadLine();
                    if (str == null)
                        return "";
                    search = false;
                }
            }
            return str;
        }

        /// <summary>
        /// Reads rows of the form "date, time, ar, dc". The first row's date and time is the
        /// reference, and dT for each row is the number of seconds since it, fractions kept; for
        /// example, a row 30.5 s after the first gets dT 30.5. Dates are parsed with the machine
        /// culture, so the day and month order follows local settings. Any failure returns false
        /// with earlier rows kept; an empty file returns true.
        /// </summary>
        private bool ReadGuideDog(ref string strFile)
        {
            //Abrir el fichero
            try
            {
                if (this.mediciones != null)
                    this.mediciones.Reset();
                mediciones.Reset();
                using (StreamReader sr = File.OpenText(strFile))
                {
                    string str;
                    this.status = StatusEnum.None;

                    double dateoffset = 0;
                    DateTime gd_date = DateTime.Now;
                    bool firstline = true;
                    while ((str = sr.ReadLine()) != null)
                    {
                        // "08/11/2008, "
                        string date = str.Substring(0, str.IndexOf(",")).Trim();
                        // "17:33:38, "
                        str = str.Substring(str.IndexOf(",") + 1);
                        string time = str.Substring(0, str.IndexOf(",")).Trim();

                        if (firstline)
                            gd_date = DateTime.Parse(date + " " + time);
                        TimeSpan difftime = DateTime.Parse(date + " " + time).Subtract(gd_date);
                        dateoffset = difftime.TotalMilliseconds / 1000;

                        // "6.57, "
                        str = str.Substring(str.IndexOf(", ") + 1);
                        string ar = str.Substring(0, str.IndexOf(", ")).Trim();
                        // "-0.13"
                        str = str.Substring(str.IndexOf(", ") + 1);
                        string dc = str.Trim();

                        this.dT = dateoffset;
                        // The file writes "." as the decimal point; it is swapped for the
                        // machine's decimalSep before the culture-dependent parse.
                        this.dAR = Double.Parse(ar.Replace(".", this.decimalSep),
                            System.Globalization.NumberStyles.AllowLeadingSign |
                            System.Globalization.NumberStyles.AllowDecimalPoint);
                        this.dDC = Double.Parse(dc.Replace(".", this.decimalSep),
                            System.Globalization.NumberStyles.AllowLeadingSign |
                            System.Globalization.NumberStyles.AllowDecimalPoint);
                        // Primero leer y añadir el registro de Guide
                        this.mediciones.Add(this.dAR, this.dDC, this.dT);
                        firstline = false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Renders the currently loaded measurements. The factors are passed by reference, so when
		/// forcefactor is false the caller gets back the ones Graph chose.
		/// </summary>
		public Bitmap GetGraph(ref float xfactor, ref float yfactor, bool PECurve, bool forcefactor)
		{
			return Graph(this.mediciones, ref xfactor, ref yfactor, PECurve, forcefactor);
		}

        /// <summary>
        /// Turns both "," and "." into the machine's decimal separator. With decimalSep "," the
        /// text "0.25" becomes "0,25"; any grouping separators would be converted too.
        /// </summary>
        private void DecimalSep(ref string str)
        {
            str = str.Replace(",", this.decimalSep);
            str = str.Replace(".", this.decimalSep);
        }

        /// <summary>
        /// Dibuja la grafica de las mediciones de guiado y establece las coordenadas relativas
        /// en el drag and drop de la grafica. Esta grafica se actualizar{a con los datos
        /// leidos de la archivo  .amm
        /// </summary>
        /// <param name="guidemeassure"></param>
        private Bitmap Graph(RENLALIO.ValsaRio.Measures med, ref float xfactor, ref float yfactor, bool PECurve, bool forcefactor)
        {
			// Y labels go every 10 measurement units, and a 20 px margin is kept on the left and
			// at the bottom for the labels.
			const int timeincrement = 10;
			const int xsizecapton = 20;
			const int ysizecapton = 20;
			
			Bitmap graph = null;
            double ratio = Math.Sqrt(med.GetSigmaLinearFitY());
            // The trend and smoothing options are copied into the measures before their extremes
            // are requested and before anything is drawn.
            med.RemoveXTrend = options.AdjustARTrend;
            med.RemoveYTrend = options.AdjustDCTrend;
            med.DrawXTrend = this.options.DrawARTrend;
            med.DrawYTrend = this.options.DrawDCTrend;
            med.SmoothXCurve = this.options.SmoothARCurve;
            double[] max = med.Max();
            double[] min = med.Min();
            // maxvalue is the largest absolute value among both axes' maxima and minima. For
            // example, max {1.2, 0.8} and min {-2.0, -0.5} give 2.0.
            double maxvalue = Math.Max(Math.Abs(max[0]), Math.Max(Math.Abs(max[1]),
                Math.Max(Math.Abs(min[0]), Math.Abs(min[1]))));

            // Unless the caller forces its own factors, unguided logs get twice the vertical scale
            // (8 instead of 4), and time is drawn at one pixel per unit.
            if (!forcefactor)
            {
            	if (this.status == StatusEnum.NoGuiding)
               		yfactor = 8.0F;
            	else
               		yfactor = 4.0F;
            	xfactor = 1.0F;
            }
            // The canvas is 2.5 times the largest excursion, scaled to pixels, plus 10. For
            // example, maxvalue 2.0, yfactor 4 and ArcSecPerPixelY 1.5 give 2.5*2*4*1.5 + 10 = 40.
            int canvaheight = (int)(2.5 * maxvalue * yfactor * (float)ArcSecPerPixelY) + 10;
            
            //Dibujar inicialemnte la primera grafica como la resta de la segunda y la primera.
            if (PECurve)
                graph = med.DrawPE((int)this.dT + 1, ref canvaheight, yfactor);
            else
                graph = med.DrawHist((int)this.dT + 1, canvaheight, xfactor, yfactor, false);

            // If drawing produced no image, no captioned image is built and null is returned.
            if (graph == null)
                return null;

            // The result is the plot enlarged by the label margins. The plot is drawn 20 px from
            // the left and 10 px from the top, which leaves 10 px below it for the time labels.
            Bitmap newImage = new Bitmap(graph.Width + xsizecapton, graph.Height + ysizecapton,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics grafx = Graphics.FromImage(newImage);
            grafx.CompositingQuality = CompositingQuality.HighQuality;
            grafx.SmoothingMode = SmoothingMode.HighQuality;

            grafx.Clear(Color.White);

            grafx.DrawImage(graph,
                xsizecapton,
                10,
                graph.Width,
                graph.Height);

            Font font = new Font(new FontFamily("Arial"), 10, FontStyle.Regular, GraphicsUnit.Pixel);
            SolidBrush drawBrush = new SolidBrush(Color.Black);
            SizeF sizefont = grafx.MeasureString("O", font);
            int sizefontheight = (int)sizefont.Height;

            int imgh = graph.Height;
            // i steps in pixels by 10*yfactor (40 when yfactor is 4), and the label j = i/yfactor
            // reads 0, 10, 20 and so on. Each label is drawn above and mirrored below the vertical
            // centre of the image; 0 is drawn only once.
            for (int i = 0; i < imgh; i += (int)(timeincrement * yfactor))
            {
                int j = (int)(i / yfactor);
                SizeF capton = grafx.MeasureString(j.ToString(), font);
                grafx.DrawString(j.ToString(), font, drawBrush, 0, (imgh + ysizecapton) / 2 - i - sizefontheight / 2);
                if (i > 0)
                    grafx.DrawString((0 - j).ToString(), font, drawBrush, 0, (imgh + ysizecapton) / 2 + i - sizefontheight / 2);
            }

            // Time labels go every 30 units, or every 60 when the plot is at half horizontal
            // scale, up to the last sample's time. Each label is centred on x = i*xfactor + 20.
            int step = 30;
            if (xfactor == 0.5)
                step = 60;

            for (int i = 0; i < (int)med.T(med.Count - 1); i += step)
            {
                int xcapton = (int)grafx.MeasureString(i.ToString(), font).Width;
                grafx.DrawString(i.ToString(), font, drawBrush, ((i) * xfactor + xsizecapton - xcapton / 2), imgh + ysizecapton - sizefontheight);
            }

            grafx.Dispose();
            return newImage;
        }

        /// <summary>
        /// Reads calibdata.dat from the program folder. Lines are tab-separated and start with ARP,
        /// ARM, DecP or DecM followed by two numbers; other lines are ignored.
        /// autoguiding.dataloaded becomes true only when the whole file is read without an
        /// exception. A listed key with fewer than three fields, or a value that is not a number in
        /// the machine culture, leaves the flag unchanged. A missing file does nothing.
        /// </summary>
        private void ReadGuidingData()
        {
            string cfgpath = Path.GetDirectoryName(Application.ExecutablePath) + "\\calibdata.dat";
            if (File.Exists(cfgpath))
            {
                using (StreamReader sr = File.OpenText(cfgpath))
                {
                    try
                    {
                        string str;
                        while ((str = sr.ReadLine()) != null)
                            switch ((str.Split('\t'))[0])
                            {
                                case "ARP":
                                    double.Parse((str.Split('\t'))[1]);
                                    double.Parse((str.Split('\t'))[2]);
                                    break;
                                case "ARM":
                                    double.Parse((str.Split('\t'))[1]);
                                    double.Parse((str.Split('\t'))[2]);
                                    break;
                                case "DecP":
                                    double.Parse((str.Split('\t'))[1]);
                                    double.Parse((str.Split('\t'))[2]);
                                    break;
                                case "DecM":
                                    double.Parse((str.Split('\t'))[1]);
                                    double.Parse((str.Split('\t'))[2]);
                                    break;
                            }
                        this.autoguiding.dataloaded = true;
                    }
                    catch
                    {}
                    sr.Close();
                }
            }
        }

        #region GestionImpar
        /// <summary>
        /// Lets the user pick a *.pmodel file. If it exists and a scope is present, the scope's
        /// pointing model loads it, and UsePointingModel takes the result of that load. The method
        /// returns false in every case.
        /// </summary>
        public bool OpenPointingModel()
        {
            OpenFileDialog pModelload = new OpenFileDialog();
            pModelload.Filter = "EQAMatch pointing model|*.pmodel";
            pModelload.FilterIndex = 0;
            pModelload.RestoreDirectory = true;
            if (pModelload.ShowDialog() == DialogResult.OK)
            {
                if (File.Exists(pModelload.FileName))
                {
                    using (StreamReader f = File.OpenText(pModelload.FileName))
                    {
                        if (this.scope != null)
                            this.scope.UsePointingModel =
                                this.scope.PointingModel.LoadPointigModel(pModelload.FileName);
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// After a Yes answer, night mode is reset and the devices are released before the form
		/// closes; UpdateVersion repeats this same sequence without asking.
		/// </summary>
		private void Exit()
		{
			string str = Messages.getString("msgConfirmExit");
			DialogResult rc = MessageBox.Show(str, "MisaLix", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question); 
			if (rc == DialogResult.Yes)
			{
				if (this.nv.NightMode)
					this.nv.Reset();
                this.devices.Dispose();
				Close();
			}
		}

		/// <summary>
		/// OpenData chooses and reads the file and reports its name or section keyword through
		/// strFile. The graph is redrawn and the analysis rerun only when the read succeeded.
		/// </summary>
		private void OpenFile()
		{
			string strFile = "";
			// 
			// Statemachine that search for a file an draw the graphic
			//
			// This method reads three kind of file:
			//		Wm_Pem. Guiding file
			//		.eqaguiding. Rms measure file
			//		.amm. Misalignment measure file
			if (this.OpenData(ref strFile))
			{
				//Provoca un repaint por lo que se visualiza la grafica
                this.ucGMeassures.DrawGraph();
				AnalizeProcess();
			}
		}

		/// <summary>
		/// The wizard edits options directly, so the driver and port are saved first; newdriver and
		/// newport therefore hold the values from before the wizard.
		/// </summary>
		private void LoadWizard()
		{
            string newdriver = this.options.ScopeDriver;
            string newport = this.options.ScopePort;

            RENLALIO.Zenrilio.EQAZenrilioContainer zenrilio;
            zenrilio = new RENLALIO.Zenrilio.EQAZenrilioContainer();
            zenrilio.TopMost = true;
            zenrilio.ConfigOptions = this.options;
            zenrilio.devices = this.devices;
            zenrilio.DataBase = this.database;
            zenrilio.UserChangeOpacity +=
                new RENLALIO.Zenrilio.ChangeOpacity(this.ChangeOpacity);

            if (zenrilio.ShowDialog() == DialogResult.OK)
            {
                // If the wizard changed the scope, the options are put back to the previous driver
                // and port before SetScope is called with the wizard's choice. SetScope frees the
                // connected scope using options.ScopeDriver, so the old name must still be there.
                if (this.options.ScopeDriver != newdriver ||
                    this.options.ScopePort != newport)
                {
                    string olddriver = this.options.ScopeDriver;
                    string oldport = this.options.ScopePort;
                    this.options.ScopeDriver = newdriver;
                    this.options.ScopePort = newport;
                    SetScope(olddriver, oldport);
                }
				actualGuider.Text = this.options.GuideMode;
                // Errors while reloading sites or the UI language are ignored, so the options
                // below are still saved.
                try
                {
                    LoadScope_Sites();
                    SetUILanguage();
                }
                catch
                { }
                options.showZENRILIO = false;
                options.SaveOptions();
            }
            // Opacity is set back to the stored option whatever the dialog result; while the
            // dialog is open, its UserChangeOpacity event is routed to ChangeOpacity.
            this.Opacity = this.options.FrmOpacity;
            zenrilio.Dispose();
        }

        /// <summary>
        /// Switches the telescope connection. All scope menu items are cleared, the connected scope
        /// is released under its current driver name, and devices.GetScope replaces this.scope by
        /// reference. On success, the driver and port are saved and the target, rates, menus,
        /// labels and simulator camera are updated. On failure, the options are cleared and "none"
        /// is checked; an error is shown only when a scope was actually requested (newscope not
        /// empty).
        /// </summary>
        private void SetScope(string newscope, string newport)
        {
        //Desactivar los menus
            this.dA1ToolStripMenuItem.Checked = false;
            this.ASCOMItem.Checked = false;
            this.noneItem.Checked = false;
            this.lX200Item.Checked = false;

			//Parar si hay telecopio en funcionamiento
            if (this.scope != null)
            {
                if (this.scope.IsConnected)
                {
                    this.devices.FreeScope(this.options.ScopeDriver);
                }
            }
            string auxStr = newscope;
            // scope is dereferenced here without the null check used above, so a scope object must
            // already exist.
            this.scope.Site = this.options.observatoryLocation;
            this.devices.GetScope(ref auxStr, ref newport, ref this.scope);
            if (scope.IsConnected)
            {
                // For the generic "ASCOM." choice, the stored driver becomes the chosen device's
                // description, prefixed with "ASCOM." unless it already contains it.
                if (newscope == "ASCOM.")
                {
                    //No tiene sentido ASCOM.Telescope
                    if (this.scope.Description.IndexOf("ASCOM.") >= 0)
                        this.options.ScopeDriver = this.scope.Description;
                    else
                        this.options.ScopeDriver = "ASCOM." + this.scope.Description;
                }
                else
                {
                    this.options.ScopeDriver = newscope;
                }
                this.options.ScopePort = scope.Port;

				this.options.SaveOptions();
				this.scope.Target.Observatory = this.options.observatoryLocation;
				this.GetScopeTarget();
				this.uControlPad1.SetRate();
						
                if (newscope == "ASCOM.")
                {
                   this.ASCOMItem.Checked = true;
                }
                else if (newscope == "LX200")
                {
                    this.lX200Item.Checked = true;
                }
                else if (newscope == "DA1")
                {
                    this.dA1ToolStripMenuItem.Checked = true;
                }
                this.configureItem.Text = Messages.getString("_mw_mnConfig");
                this.TSscopeinfo.Text = "Scope: " + this.options.ScopeDriver;

                // refrescamos el objetivo utilizado:
                this.ucGuiderImgContainer.ScopeTarget = scope.Target;
                
                // Actualizamos en el caso del simulador el objetivo tambien.
            
                if (this.guidercam != null && this.guidercam.Description == "Sim")
                    ((RENLALIO.Camera.Drivers.SimCamera)this.guidercam.CamDriver).ScopeTarget = this.scope.Target;
            }
            else
            {
                this.options.ScopeDriver = "";
			    this.options.ScopePort = "";
                this.noneItem.Checked = true;
                this.configureItem.Text = Messages.getString("_mw_mnDisconnected");
                this.TSscopeinfo.Text = "";
                if (newscope != "")
                    this.ShowMessage("_err_ScopeNotRespond", MessageBoxIcon.Hand);
			}
        }

        /// <summary>
        /// Changes the guide camera to the one in caminfo[1], re-invoking itself on the UI thread
        /// when called from another thread. It returns at once if that camera is already active.
        /// Otherwise the old camera is unhooked, stopped and released; the new one is configured,
        /// hooked to ImageReady and started. If the new camera does not connect, an error is shown
        /// and the method selects the second-to-last camera list entry and calls itself again.
        /// </summary>
        private void SetCamera()
        {
            if (this.InvokeRequired == true)
            {
                SetDelegateCallback d = new SetDelegateCallback(SetCamera);
                this.Invoke(d);
            }
            else
            {
                //Comprobar que no se intenta seleccionar la camara actual
                if (this.guidercam != null && 
                    (string)this.guidercam.CamInfo[1] == (string)this.caminfo[1])
                    return;
                //Desconectar la anterior camara
                if (this.guidercam != null)
                {
                    try
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // by target and method; an exception here is ignored so the old camera is
                        // still stopped and freed.
                        this.guidercam.ImgReadyEvent -= new RENLALIO.Camera.Camera.ImageReadyEvent(this.ImageReady);
                    }
                    catch { }
                    this.guidercam.StopExposure();
                    this.devices.FreeCamera(this.camid);
                }
                
                this.camid = (string)this.caminfo[1];
                this.devices.GetCamera(this.camid, ref this.guidercam);
                if (this.guidercam != null && this.guidercam.IsConnected)
                {
                    // A camera angle already set through SetCameraAngle is applied again to the
                    // newly selected camera.
                    if (this.angleProcessed) 
					{
						this.guidercam.Angle = this.camAngle;
						this.guidercam.AngleProccessed = true;
					}
                    
					//Meter en guidercam el tipo de readoutmode
                    this.guidercam.ExposureMode = 
                        RENLALIO.Camera.eCameraReadOutMode.ContinueShortMode;

                    //Meter en el simulador:
                    if (this.guidercam.Description == "Sim")
                    {
                        ((RENLALIO.Camera.Drivers.SimCamera)
                            this.guidercam.CamDriver).ScopeTarget = this.scope.Target;
                        ((RENLALIO.Camera.Drivers.SimCamera)
                            this.guidercam.CamDriver).ScopeFocalLenght = this.options.ScopeFocalLenght;
                        ((RENLALIO.Camera.Drivers.SimCamera)
                            this.guidercam.CamDriver).Observatory = this.options.observatoryLocation;
                    }
                    this.guidercam.EnforceBW = false;
                    SetConfigParameters();
                    this.ucGuiderImgContainer.SubFrame = false;
                    this.ucGuiderImgContainer.CanSubFrame = this.guidercam.CanSubFrame;
                    this.ucImageControl.camera = this.guidercam;
					// DSLR Cam
					if (this.guidercam.CameraAccessType == RENLALIO.Camera.eCameraAccessType.EOS)
						this.ucImageControl.ExposureTime = 1000;
                    // The image handler is attached before StartExposure, so it is in place when
                    // the first image arrives.
                    this.guidercam.ImgReadyEvent += 
                        new RENLALIO.Camera.Camera.ImageReadyEvent(this.ImageReady);
                    this.guidercam.StartExposure(this.ucImageControl.ExposureTime, true);
					//Present en la memoria del guiding data
                    if (this.guidercam.CanPulseGuide)
					{
						//Asigno en Guide Mode el guider que se ha seleccionado 
						this.options.GuideMode = this.camid;
                        // For pulse-guiding cameras the camera id becomes the guide mode. Options
                        // are saved here except for "ASCOMCam", where the camera description is
                        // stored as the ST4 port and nothing is saved.
                        if (this.camid != "ASCOMCam")
                        {
                            this.options.SaveOptions();
                        }
                        else
                        {
                            this.options.GuideST4ParallelPort = 
                                this.guidercam.Description;
                        }
						this.actualGuider.Text = this.camid;
					}
                }
                else
                {
                    this.ShowMessage("_Err_CamNotRespond", this.camid, MessageBoxIcon.Hand);
                    // The fallback is the second-to-last entry in both cameraList and the toolbar
                    // combo box, so both lists must keep the same order.
                    object[] defcam =
                        (object[])this.cameraList[this.cameraList.Count - 2];
                    this.toolStrip1.SuspendLayout();
                    this.actualCamera.SelectedIndex = this.actualCamera.Items.Count - 2;
                    this.toolStrip1.ResumeLayout(true);
                    this.caminfo = defcam;
                    this.SetCamera(); 
                }
            }
        }

        #endregion

        /// <summary>
        /// Looks up a localized message and turns each "#NL#" into a blank line. Text in info is
        /// appended after ": " only when it is not empty.
        /// </summary>
        private void ShowMessage(string key, string info, MessageBoxIcon icon)
        {
            string msg = Messages.getString(key);
            msg = msg.Replace("#NL#", "\r\n\r\n");
            if (info != "")
            {
                msg += ": " + info;
            }
            MessageBox.Show(msg, "MisaLix",
                MessageBoxButtons.OK, icon);
        }

        private void ShowMessage(string key, MessageBoxIcon icon)
        {
            this.ShowMessage(key, "", icon);
        }

        /// <summary>
        /// CheckVersion fills in the download link, popup text, version and size. With a link, the
        /// user may download the installer through DownLoad and then run it from its own folder,
        /// after which the program shuts down as Exit does but without asking. A download ending in
        /// TrasferFail or UriNotAvailable shows an error, and other non-OK results close silently.
        /// Without a link, or when CheckVersion returns false, only the popup text is shown.
        /// </summary>
        private void UpdateVersion()
        {
            string url = "";
            string urlPopUp = "";
            string version = "";
            int length = 0;
            string path;

            if (this.options.CheckVersion(ref url, ref urlPopUp, ref version, ref length))
            {
                if (url != "")
                {
                    string tmpStr = Messages.getString("_MsgNewVersionDownload");
                    tmpStr = tmpStr.Replace("#NL#", "\r\n");
                    urlPopUp += "\r\nMisaLix " + version + "\r\n" + url + "\r\n" + tmpStr;
                    if (MessageBox.Show(urlPopUp, "MisaLix",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                    {
                        tmpStr = Messages.getString("_UpdateSetup");
                        tmpStr = tmpStr.Replace("#NL#", "\r\n");
                        DownLoad installdlg = new DownLoad();
                        installdlg.LabelDownload = tmpStr;
                        installdlg.Uri = url;
                        installdlg.Version = version;
                        installdlg.Length = length;
                        if (installdlg.ShowDialog() == DialogResult.OK)
                        {
                            path = installdlg.Path2Setup;
                            tmpStr = Messages.getString("_MsgNewVersionInstall");
                            tmpStr = tmpStr.Replace("#NL#", "\r\n");
                            // The localized install text takes the version as {0} and the
                            // installer path as {1}.
                            tmpStr = string.Format(tmpStr, version, path);
                            if (MessageBox.Show(tmpStr, "MisaLix",
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                            {
                                Process process = new Process();
                                process.StartInfo.FileName = path;
                                process.StartInfo.CreateNoWindow = true;
                                process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                                process.StartInfo.UseShellExecute = false;
                                process.StartInfo.WorkingDirectory = Path.GetDirectoryName(path);
                                process.Start();

                                if (this.nv.NightMode)
                                    this.nv.Reset();
                                this.devices.Dispose();
                                Close();
                            }
                        }
                        else if (installdlg.Result == DownLoad.UpdateResult.TrasferFail ||
                            installdlg.Result == DownLoad.UpdateResult.UriNotAvailable)
						{
							tmpStr = Messages.getString("_UpdateError");
							tmpStr = tmpStr.Replace("#NL#", "\r\n");
							MessageBox.Show(tmpStr, "MisaLix",
								MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
                    }
                }
                else
                {
                    urlPopUp += "http://misalix.example/index.php/Main_Page";
                    MessageBox.Show(urlPopUp, "MisaLix",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
                MessageBox.Show(urlPopUp, "MisaLix",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Debug text is shown only for beta testers; the debug window is created on the first
        /// message and reused afterwards.
        /// </summary>
        private void SetDebugMessage(string txt)
        {
            if (!this.options.EQABetatester)
                return;
            if (this.outDebug == null)
            {
                this.outDebug = new frmDebug();
                this.outDebug.Show();
            }
            this.outDebug.AddDebug(txt);
        }

		/// <summary>
		/// Writes one angle to every place that uses it. angleProcessed and camAngle let SetCamera
		/// apply the same angle to a camera selected later.
		/// </summary>
		private void SetCameraAngle(double angle)
		{
			this.angleProcessed = true;
			this.guidercam.AngleProccessed = true;
			this.camAngle = angle;
			this.guidercam.Angle = angle;
			this.prj.CameraAngle = angle;
			this.ucGuiderImgContainer.CamAngle = angle;
		}
		/// <summary>
		/// CalcPixelXYFactor turns the focal length and pixel sizes into arcseconds per pixel
		/// (deltax, deltay), which go to the projection together with the current camera angle. The
		/// DC axis of the projection is reset to normal, and the raw pixel sizes are passed to both
		/// image controls.
		/// </summary>
		private void SetResolution(double PsizeX, double PsizeY)
		{
            double prjx = 0.0;
            double prjy = 0.0;
            double deltax = 0.0;
            double deltay = 0.0;
         
            RENLALIO.ValsaRio.Calc.CalcPixelXYFactor(this.options.ScopeFocalLenght,
                PsizeX, PsizeY,
                ref prjx, ref prjy,
                ref deltax, ref deltay);

			this.prj.CameraAngle = this.guidercam.Angle;
			this.prj.ArcSecPerPixelX = deltax;
            this.prj.ArcSecPerPixelY = deltay;
			
			this.prj.InvertDCAxis = 1.0;

            this.ucGuiderImgContainer.CameraPixelSizeX = PsizeX;
            this.ucGuiderImgContainer.CameraPixelSizeY = PsizeY;

            this.ucPicMeasures1.ScopeFocalLenght = this.options.ScopeFocalLenght;
            this.ucPicMeasures1.CameraPixelSizeX = PsizeX;
            this.ucPicMeasures1.CameraPixelSizeY = PsizeY;
        }
		
		
		/// <summary>
		/// modeadd is true only while a key is pressed with Ctrl held; pressing any key without
		/// Ctrl clears it.
		/// </summary>
		private void MainWindow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.modeadd = e.Control;
		}

		/// <summary>
		/// Releasing any key clears modeadd, including keys other than Ctrl.
		/// </summary>
		private void MainWindow_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.modeadd = false;
		}

	}
}
