/*
 * Shows guiding measurements as a graph in ucGraph1, with trend, periodic-error and RMS figures
 * computed by the Measures object held in mediciones. Callers set Messages, Options, Mediciones,
 * the camera and scope sizes, and then call DrawGraph. DrawGraph pushes the settings into both the
 * graph and the measures, runs the periodic-error analysis, fills the labels and redraws. Checkbox
 * handlers write each choice back into the shared ProgramOptions and redraw. The bInitialized flag
 * keeps those handlers and CalcDC from redrawing while values are being set in code.
 */
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.i18n;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RENLALIO.Controls
{
    public partial class UCPicMeasures : UserControl
    {
        /// <summary>
        /// Factors between degrees and radians: rads is π/180 and degs is 180/π.
        /// </summary>
        const double rads = 0.017453292519943295;
        const double degs = 57.29577951308232;

        public bool HasGraph { get { return ucGraph1.HasGraph; } }
        public Bitmap GetGraph { get { return ucGraph1.GetGraph; } }
        /// <summary>
        /// Only sets the curve type. Nothing is redrawn until DrawGraph runs.
        /// </summary>
        public UCGraph.graphType SetMode { set { ucGraph1.Curvetype = value;} }

        private Measures mediciones = null;
        /// <summary>
        /// A null value is stored here but is not passed on, so the graph keeps the measures it had
        /// before.
        /// </summary>
        public Measures Mediciones { get { return mediciones; } 
                                      set { mediciones = value; 
                                            if (mediciones != null) ucGraph1.Measure = mediciones;
                                      }
        } 
        private Measures guidepulses = null;
        public Measures Pulsos { get { return guidepulses; } set { guidepulses = value; if (guidepulses != null) ucGraph1.Pulses = guidepulses; } }

        private double cameraPixelSizeX;
        /// <summary>
        /// Each of these three setters recomputes the pixel factors at once, so the factors use
        /// whichever values have been set so far, with 0 for the rest.
        /// </summary>
        public double CameraPixelSizeX { set { cameraPixelSizeX = value; CalcPixelXYFactor(); } }
        private double cameraPixelSizeY;
        public double CameraPixelSizeY { set { cameraPixelSizeY = value; CalcPixelXYFactor(); } }
        private int scopeFocalLenght;
        public int ScopeFocalLenght { set { scopeFocalLenght = value; CalcPixelXYFactor(); } }

        private MessageServer messages;
        /// <summary>
        /// Must be set before SetUILanguage, which dereferences it.
        /// </summary>
        public MessageServer Messages { set { messages = value; } }

        private ProgramOptions options;
        public ProgramOptions Options
        {
            get { return options; }

            set
            {
                // Setting these checkboxes fires their CheckedChanged handlers. After Load those
                // handlers call DrawGraph, so Mediciones must already be set by then.
                options = value;

                if (options != null)
                {
                    chkDrawARTrend.Checked = options.DrawARTrend;
                    chkDrawDCTrend.Checked = options.DrawDCTrend;
                    chkAdjustARTrend.Checked = options.AdjustARTrend;
                    chkSmoothARCurve.Checked = options.SmoothARCurve;
                    // The infer-curve graph type is offered only when the beta-tester option is
                    // on.
                    optGrInferCurve.Visible = options.EQABetatester;
                }
            }
        }

        /// <summary>
        /// False while values are set in code, so that change handlers skip CalcDC and DrawGraph.
        /// </summary>
        bool bInitialized = false;

        private double PixelXPerArcMin;
        private double PixelYPerArcMin;
        private double ArcSecPerPixelX;
        private double ArcSecPerPixelY;
        private double PixelXPerArcSec;
        private double PixelYPerArcSec;

        public UCPicMeasures()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Relabels only the controls listed here. The other captions keep their designer text.
        /// </summary>
        public void SetUILanguage(string language)
        {

            messages.Language = language;
            lRAAngle.Text = messages.getString("_anlz_RAAngle") + ":";
            lDecAngle.Text = messages.getString("_anlz_DecAngle") + ":";
            gTrends.Text = messages.getString("_anlz_Trends");
            gPE.Text = messages.getString("_anlz_PE");
            lMaxPE.Text = messages.getString("_anlz_MaxPE") + ":";
            lMinPE.Text = messages.getString("_anlz_MinPE") + ":";
            lMainPeriod.Text = messages.getString("_anlz_MainPeriod") + ":";
            chkFFT.Text = messages.getString("_anlz_FFT");
            grDecCompensation.Text = messages.getString("_anlz_DecCompensation");
            chkDeclCorrection.Text = messages.getString("_anlz_DecCorrection") + ":";
            gOptions.Text = messages.getString("_anlz_Options");
            chkDrawARTrend.Text = messages.getString("_anlz_DrawARTrend");
            chkAdjustARTrend.Text = messages.getString("_anlz_AdjustARTrend");
            chkSmoothARCurve.Text = messages.getString("_anlz_SmoothARCurve");
            chkDrawDCTrend.Text = messages.getString("_anlz_DrawDCTrend");
            chkAdjustDCTrend.Text = messages.getString("_anlz_AdjustDCTrend");
            gGraphType.Text = messages.getString("_anlz_GraphType");
            optGrDirect.Text = messages.getString("_anlz_GrDirect");
            optGrDiff.Text = messages.getString("_anlz_GrDiff");
            optGrInferCurve.Text = messages.getString("_anlz_GrInferCurve");
        }

        /// <summary>
        /// Resets the graph to the plain curve mode. Only after this do checkbox changes trigger
        /// redraws.
        /// </summary>
        private void UCPicMeasures_Load(object sender, EventArgs e)
        {
            bInitialized = false;
            ucGraph1.ForceGraph = false;
            ucGraph1.Curvetype = UCGraph.graphType.curve;
            bInitialized = true;
        }

        public void CalcPixelXYFactor()

        {
            // Calc fills the four scale fields through ref parameters, using the current focal
            // length and pixel sizes.
            Calc.CalcPixelXYFactor(scopeFocalLenght, cameraPixelSizeX, cameraPixelSizeY,
                                   ref PixelXPerArcMin, ref PixelYPerArcMin, ref ArcSecPerPixelX, ref ArcSecPerPixelY);
            // Inverts arcsec per pixel, so 2 arcsec per pixel gives 0.5 pixels per arcsec. In
            // double arithmetic a zero scale gives infinity, not an exception.
            PixelXPerArcSec = 1.0 / ArcSecPerPixelX;
            PixelYPerArcSec = 1.0 / ArcSecPerPixelY;
        }

        public void DrawGraph()
        {
            // The time of the last sample is truncated to an int. For example, a last time of 4.7
            // gives 4, and DrawPE below receives 5.
            int loops = (int)mediciones.T(mediciones.Count - 1);

            // check for empty graph
            if (loops < 0) return;

            // The graph gets the same calibration values that were used for the pixel factors.
            ucGraph1.CameraPixelSizeX = cameraPixelSizeX;
            ucGraph1.CameraPixelSizeY = cameraPixelSizeY;
            ucGraph1.ScopeFocalLenght = scopeFocalLenght;

            ucGraph1.DrawARTrend = options.DrawARTrend;
            ucGraph1.DrawDCTrend = options.DrawDCTrend;
            ucGraph1.AdjustARTrend = options.AdjustARTrend;
            ucGraph1.AdjustDCTrend = options.AdjustDCTrend;
            ucGraph1.SmoothARCurve = options.SmoothARCurve;

            // The measures get the same flags before DrawPE and the statistics run, which keeps
            // both in step with the graph settings.
            mediciones.RemoveXTrend = options.AdjustARTrend;
            mediciones.DrawXTrend = options.DrawARTrend;
            mediciones.DrawYTrend = options.DrawDCTrend;
            mediciones.SmoothXCurve = options.SmoothARCurve;

            // calculate values
            double[] mTMax = mediciones.Max();
            double[] mTMin = mediciones.Min();

            int pos = 10;
            // pos goes in by reference starting at 10. The PE minimum, maximum and periods read
            // below come from mediciones after this call.
            mediciones.DrawPE(loops + 1, ref pos, 1f);
            
            // Converts the trend angles from radians to degrees. For example, 0.01 rad shows as
            // 0.57.
            lTrendAR.Text = ((mediciones.ARTrendAngle) * 180.0 / Math.PI).ToString("F");
            lTrendDC.Text = ((mediciones.DCTrendAngle) * 180.0 / Math.PI).ToString("F");

            lPEMin.Text = mediciones.PEMin.ToString("F");
            lPEMax.Text = mediciones.PEMax.ToString("F");
            lPEPeriode.Text = mediciones.PEPeriodeA.ToString("F");

            // The second period label is shown only when the analysis produced a positive value.
            if (mediciones.PEPeriodeB > 0)
            {
                lPEPeriodeB.Visible = true;
                lPEPeriodeB.Text = mediciones.PEPeriodeB.ToString("F");
            }
            else lPEPeriodeB.Visible = false;

            // show values
            ShowValues();

            // show declination resolution
            double aux = Math.Abs(1.0 / (Math.Tan(mediciones.DCTrendAngle))) / 3600;
            // 1/|tan| is the run along the time axis per unit of declination rise, and dividing by
            // 3600 scales it for Hours.ToString. For example, a tangent of 0.002 gives 500 / 3600
            // ≈ 0.139.
            lDCResolution.Text = "1 arcsec. cada " + Hours.ToString(aux, false, true, true);

            // Runs last, after every setting above has been applied to the graph.
            ucGraph1.DrawGraph();
        }

        /// <summary>
        /// Fills the statistics labels. Index 0 of the Max and Min arrays is right ascension and
        /// index 1 is declination.
        /// </summary>
        private void ShowValues()
        {
            // calculate values
            double ARTrendStdDev = Math.Sqrt(mediciones.GetSigmaLinearFitX());
            // The linear-fit sigma is a variance, so its square root gives the standard deviation
            // that is displayed.
            double DCTrendStdDev = Math.Sqrt(mediciones.GetSigmaLinearFitY());
            double[] mTMax = mediciones.Max();
            double[] mTMin = mediciones.Min();
            double RMSRA = mediciones.RMSX();
            double RMSDec = mediciones.RMSY();

            // arcsec to pixels
            if (optPix.Checked) {
                // Uses the average of the X and Y scales. For example, 0.5 and 0.4 pixels per
                // arcsec give 0.45, so an RMS of 2 arcsec shows as 0.90.
                double AverageArcSec = (PixelXPerArcSec + PixelYPerArcSec) / 2; 
                ARTrendStdDev *= AverageArcSec;
                DCTrendStdDev *= AverageArcSec;
                mTMax[0] *= AverageArcSec;
                mTMax[1] *= AverageArcSec;
                mTMin[0] *= AverageArcSec;
                mTMin[1] *= AverageArcSec;
                RMSRA *= AverageArcSec;
                RMSDec *= AverageArcSec;
            }

            // show values
            lRATrendStdDev.Text = ARTrendStdDev.ToString("F");
            lDecTrendStdDev.Text = DCTrendStdDev.ToString("F");
            lMaxRA.Text = mTMax[0].ToString("F");
            lMaxDec.Text = mTMax[1].ToString("F");
            lMinRA.Text = mTMin[0].ToString("F");
            lMinDec.Text = mTMin[1].ToString("F");
            lRMSRA.Text = RMSRA.ToString("F");
            lRMSDec.Text = RMSDec.ToString("F");
        }

        private void chkDrawDCTrend_CheckedChanged(object sender, EventArgs e)
        {
            // Writes into the shared ProgramOptions, so the choice persists outside this control.
            options.DrawDCTrend = chkDrawDCTrend.Checked;
            if (bInitialized) DrawGraph(); 
        }

        private void chkDrawARTrend_CheckedChanged(object sender, EventArgs e)
        {
            options.DrawARTrend = chkDrawARTrend.Checked;
            if (bInitialized) DrawGraph(); 
        }

        private void chkAdjustARTrend_CheckedChanged(object sender, EventArgs e)
        {
            options.AdjustARTrend = chkAdjustARTrend.Checked;
            if (bInitialized) DrawGraph();
        }

        private void chkAdjustDCTrend_CheckedChanged(object sender, EventArgs e)
        {
            options.AdjustDCTrend = chkAdjustDCTrend.Checked;
            if (bInitialized) DrawGraph();
        }

        private void chkSmoothARCurve_CheckedChanged(object sender, EventArgs e)
        {
            options.SmoothARCurve = chkSmoothARCurve.Checked;
            if (bInitialized) DrawGraph();
        }

        private void chkFFT_CheckedChanged(object sender, EventArgs e)
        {
            // FFT mode overrides the curve type chosen by the graph-type buttons.
            ucGraph1.Curvetype = chkFFT.Checked ? UCGraph.graphType.FFT : UCGraph.graphType.curve;
            if (bInitialized) DrawGraph();
            // Declination compensation can be edited only while FFT analysis is on.
            grDecCompensation.Enabled = chkFFT.Checked;
        }

        public void SetStarDC(EquatorialCoords Target)
        {
            // Suppresses CalcDC while the three spinners are set one at a time, so no redraw runs
            // on partial values.
            bInitialized = false;

            double dec = Target.Declination;

            DCg.Value = (int)dec;

            // The fraction of a degree becomes minutes and the fraction of a minute becomes
            // seconds. For example, -12.5 gives -12°, 30' and 0".
            double aux = Math.Abs((dec - (int)dec) * 60);
            DCm.Value = (int)aux;

            int aux2 = (int)((aux - ((int)aux)) * 60);
            DCs.Value = aux2;

            // Set directly here, because CalcDC is disabled during this method.
            mediciones.Declination = dec;

            bInitialized = true;
        }

        #region Dec compensation

        private void DCg_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void DCm_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void DCs_ValueChanged(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void CalcDC()
        {
            if (bInitialized)
            {
                // The sign comes only from the degrees field. For example, -12°, 30', 0" gives
                // 12.5 and then -12.5.
                double dec = Math.Abs((double)DCg.Value) + (double)DCm.Value / 60.0 + (double)DCs.Value / 3600.0;
                if (DCg.Value < 0) dec = -dec;

                mediciones.Declination = dec;

                DrawGraph();
            }
        }

        /// <summary>
        /// Runs on every key release in the degrees field. Once two digits are typed, or a minus
        /// sign and two digits, focus moves on to the minutes field.
        /// </summary>
        private void ValueDCg(object sender, KeyEventArgs e)
        {
            if (DCg.Text.Length == 2 && DCg.Text.Substring(0, 1) != "-" || DCg.Text.Length == 3 && DCg.Text.Substring(0, 1) == "-")
            {
                // test if value is in range -90 / 90 before to pass to DCm
                if (DCg.Value >= -90 && DCg.Value <= 90) DCm.Focus();

                // stay on DCg in other case
                else DCg.Focus();
            }
            CalcDC();
        }

        private void ChgValueDCg(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void ValueDCm(object sender, KeyEventArgs e)
        {
            // Two typed digits move focus to the seconds field.
            if (DCm.Text.Length == 2)
            {
                // test if value is in range 0 / 59 before to pass to DCs
                if (DCm.Value >= 0 && DCm.Value < 60) DCs.Focus();

                // stay on DCm in other case
                else DCm.Focus();
            }

            // calc dec decimal
            CalcDC();
        }

        private void ChgValueDCm(object sender, EventArgs e)
        {
            CalcDC();
        }

        private void ValueDCs(object sender, KeyEventArgs e)
        {
            CalcDC();
        }

        private void ChgValueDCs(object sender, EventArgs e)
        {
            CalcDC();
        }

        /// <summary>
        /// Actions on Enter event on DC fields
        /// </summary>
        private void DCg_Enter(object sender, EventArgs e)
        {
            // Selects the whole value on entry, so typing replaces it. For -12 all 3 characters
            // are selected.
            DCg.Select(0, DCg.Value.ToString().Length);
        }

        private void DCm_Enter(object sender, EventArgs e)
        {
            DCm.Select(0, DCm.Value.ToString().Length);
        }

        private void DCs_Enter(object sender, EventArgs e)
        {
            DCs.Select(0, DCs.Value.ToString().Length);
        }

        private void chkDeclCorrection_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is stored on the measures even when no redraw follows.
            mediciones.DeclinationCorrection = chkDeclCorrection.Checked;
            if (bInitialized) DrawGraph();
        }

        #endregion Dec compensation
 
        /// <summary>
        /// Only the labels change units here, so the graph is not redrawn.
        /// </summary>
        private void optArcsec_CheckedChanged(object sender, EventArgs e)
        {
            ShowValues();
        }

        private void optPix_CheckedChanged(object sender, EventArgs e)
        {
            ShowValues();
        }

        private void optGrDirect_CheckedChanged(object sender, EventArgs e)
        {
            // Unlike the checkbox handlers, these graph-type handlers redraw without testing
            // bInitialized.
            ucGraph1.Curvetype = UCGraph.graphType.curve;
            DrawGraph();
        }

        private void optGrDiff_CheckedChanged(object sender, EventArgs e)
        {
            ucGraph1.Curvetype = UCGraph.graphType.statediff;
            DrawGraph();
        }

        private void optGrInferCurve_CheckedChanged(object sender, EventArgs e)
        {
            ucGraph1.Curvetype = UCGraph.graphType.infercurve;
            DrawGraph();
        }
    }
}
