/*
 * Computes mount guide pulses from measured star drift, and calibrates how far each axis moves per
 * unit of pulse time. Calibration is a state machine driven by repeated Calibrate calls that
 * alternate between sending a pulse and reading its result: it charges and measures Dec backlash,
 * grows pulses until each axis has moved a set distance, then sweeps fractions of that total in
 * both directions, filling four pulse/deflection sample lists. Autoguide screens the recent Dec
 * errors, then ComputePulse turns the matching list's gain and offset into a pulse.
 * UpdateStatistics later compares the drift after that pulse to refine the lists and the long-term
 * per-axis factors. InitCalibration must run before Calibrate because it allocates the per-axis
 * arrays.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.ValsaRio
{
    /// <summary>
    /// Algorithm for Long/Range autoguide corrections.  
    ///     Long:  slow correction of the pointing errors (autorizes to have
    ///             a more lazzy pointing and resolv the internal errors.
    ///     Range: few vs no correction if the gid errors are inside a range.
    /// </summary>
    public class LRAutoguiding : AutoguidingBase, IDisposable
    {
        /// <summary>
        /// Max number of calibration mesurements
        /// </summary>
        const int MAXREGUPDATE = 40;
        /// <summary>
        /// Calibration samples to update the stats
        /// </summary>
        int ltsamples = 20;
        /// <summary>
        /// Guiding corrections.  The gain is the seconds/pixel
        /// </summary>
        public DiscreteSamples infoGuideARP;
        /// <summary>
        /// Together with infoGuideARP above, these are the sample lists, one per axis and
        /// direction, each pairing a deflection (dX) with a signed pulse (dT). Calibrate fills ARP
        /// with East pulses and ARM with West pulses stored as negatives, DecP with North pulses
        /// and DecM with South pulses stored as negatives. UpdateStatistics may append guiding
        /// results while a list holds fewer than MAXREGUPDATE entries.
        /// </summary>
        public DiscreteSamples infoGuideARM;
        public DiscreteSamples infoGuideDecP;
        public DiscreteSamples infoGuideDecM;
        /// <summary>
        /// Calibration complete flag
        /// </summary>
        protected bool calibcomplete = false;
        /// <summary>
        /// Current guide pulses R.A. / Dec
        /// </summary>
        private double[] pls;
        /// <summary>
        /// Calibration status: end calibration
        /// </summary>
        private bool[] axisEnd;
        /// <summary>
        /// Position at calibration start.
        /// </summary>
        double[] start;
        /// <summary>
        /// to compute send/read asynchronic info
        /// </summary>
        private bool send = false;
        /// <summary>
        /// Factor multiplicador del pulso de calibración de cada eje
        /// </summary>
        // Axis indexes of the per-axis arrays: RA and Dec.
        private const int AXIS_1 = 0;
        /// <summary>
        /// Calibrate walks the axes with d running from AXIS_2 down to AXIS_1, and every per-axis
        /// array has two elements, so these values must stay 0 and 1.
        /// </summary>
        private const int AXIS_2 = 1;
        /// <summary>
        /// Per-axis fractions of the total max-pulse time, used for the regression sweep; their
        /// length (seven) sets how many pulses go in each direction before the direction flips.
        /// Example: a total of 3000 gives pulses of 300, 600, 900, 1500, 1800, 2400 and 3000.
        /// </summary>
        private double[][] factTAxis;
        /// <summary>
        /// Número de "loops" completos en el cálculo de cada eje 
        /// </summary>
        private double[] loopCount;
        /// <summary>
        /// Suma de los tiempos de pulso de calibración de cada eje
        /// </summary>
        private double[] pulseTAxis;
        /// <summary>
        /// Signo del giro en el cálculo de cada eje
        /// </summary>
        private double[][] pulseAxisDir;
        /// <summary>
        /// Backlash value for calibration
        /// </summary>
        double bk;
        /// <summary>
        /// Índice de los "loops" completos en el cálculo de cada eje 
        /// </summary>
        private int[] currentLoop;
        /// <summary>
        /// Signo del giro actual en el cálculo de cada eje
        /// </summary>
        private int[] currentDir;
        /// <summary>
        /// Número de veces que se efectua el pulso de calibración de cada eje
        /// </summary>
        private int[] currentTMult;
        /// <summary>
        /// Debug calibration
        /// </summary>
        string[] debugString;
        /// <summary>
        /// Mensaje de depuración
        /// </summary>
        string strDebug;
        /// <summary>
        /// Lado de calibración de la declinación
        /// </summary>
        int decSide;
        /// <summary>
        /// Set once RA has finished the max-pulse phase in single-axis mode; it marks that Dec's
        /// start point has been moved to the current Dec, so Dec travel is measured only from then
        /// on.
        /// </summary>
        bool decSw;
        /// <summary>
        /// Backlash calibration parameter
        /// </summary>
        int mbk;
        /// <summary>
        /// Backlash analysys
        /// </summary>
        public DiscreteSamples infoBk;
        /// <summary>
        /// samplesBk pairs the cumulative North backlash pulse with the total Dec travel from the
        /// anchor point, while infoBk above pairs the same cumulative pulse with the travel of the
        /// latest step alone; both are created when backlash charging ends.
        /// </summary>
        public DiscreteSamples samplesBk;
        /// <summary>
        /// Refilled with the last four samplesBk entries once Dec motion is steady; the rounded
        /// magnitude of its Offset becomes the backlash value.
        /// </summary>
        public DiscreteSamples lstBk;

        #region Build/Destroy
        /// <summary>
        /// Constructor de la clase LRAutoguiding
        /// </summary>
        public LRAutoguiding()
            : base()
        {
            // dataloaded stays false until a calibration completes and is saved. The four lists
            // are created here because InitCalibration only resets them, and ComputePulse reads
            // them.
            ltsamples = 20;
            dataloaded = false;

            infoGuideARP = new DiscreteSamples();
            infoGuideDecP = new DiscreteSamples();
            infoGuideARM = new DiscreteSamples();
            infoGuideDecM = new DiscreteSamples();
        }
        /// <summary>
        /// Destructor liberando objetos secundarios
        /// </summary>
        ~LRAutoguiding()
        {
            // The four sample lists are disposed when the garbage collector finalizes this object.
            this.infoGuideARP.Dispose();
            this.infoGuideDecP.Dispose();
            this.infoGuideARM.Dispose();
            this.infoGuideDecM.Dispose();
        }
        #endregion
        #region Autoguide
        /// <summary>
        /// Reinitialize guiding process
        /// </summary>
        public override void ResetGuiding()
        {
            // With decSide at 0 no nonzero error sign matches it, so once more than ten
            // measurements exist, the first Dec correction after a reset needs the sustained drift
            // trend that Autoguide tests for.
            this.decSide = 0;
        }
        /// <summary>
        /// Compute autoguider correction for a sample
        /// </summary>
        /// <param name="dT">Sample time</param>
        /// <param name="GuideARAxis">R.A. guide flag</param>
        /// <param name="deltaX">R.A. error</param>
        /// <param name="GuideDCAxis">Dec guide flag</param>
        /// <param name="deltaY">Dec error</param>
        /// <returns>Guide direction (4 bits[ decN/S | RAW/E ]), 0 if no movement</returns>
        public override ePulseDir Autoguide(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY)
        {
            int mcount;
            bool udcd;
            int i,q;
            ePulseDir dir;
            strDebug = "Guide: dT: " + (dT * 60).ToString("F1") + " dX: " + deltaX.ToString("F1") + " dY: " + deltaY.ToString("F1");

            // mcount is the first index of the last ten measurements; with ten or fewer (mcount <=
            // 0) the Dec flag passes through unchanged. Example: 25 measurements give mcount 15
            // and a window of indices 15..24.
            mcount = this.mediciones.Count - 10;
            udcd = GuideDCAxis;
            if (mcount > 0)
            {
                if (GuideDCAxis)
                {
                    i = 0;
                    // Counts, with sign, how many of the nine measurements from mcount to Count-2
                    // lay outside the Dec dead band; i ranges from -9 to 9, and |i| above 2 means
                    // the errors lean consistently one way.
                    for (q = mcount; q < this.mediciones.Count - 1; q++)
                    {
                        if (this.mediciones.dY[q] > options.GuideDCLPlus || this.mediciones.dY[q] < -options.GuideDCLMinus)
                            i += Math.Sign(mediciones.dY[q]);
                    }
                    // Dec is corrected at once if the new error is on the same side as the last
                    // Dec correction. A reversal is allowed only if the window leans one way and
                    // the newest three errors (Count-3..Count-1) sum larger in size than the
                    // oldest three. Example: oldest 0.5+0.4+0.6=1.5 and newest 1.2+1.0+0.9=3.1
                    // allow it.
                    udcd = (Math.Sign(deltaY) == this.decSide) ? true : ((Math.Abs(i) > 2 && Math.Abs(mediciones.dY[mcount + 7] + mediciones.dY[mcount + 8] + mediciones.dY[mcount + 9]) > Math.Abs(mediciones.dY[mcount] + mediciones.dY[mcount + 1] + mediciones.dY[mcount + 2])) ? true : false);
                }
            }
            // ComputePulse writes into the stored last pulses, whose regresionList
            // UpdateStatistics later reads to know which sample list the correction came from.
            ComputePulse(dT, GuideARAxis, deltaX, udcd, deltaY, ref this.lastARPulse, ref this.lastDCPulse);
            // One entry is logged per sample even when nothing moves, with West and South as
            // negative durations; UpdateStatistics reads guidepulses and mediciones at the same
            // index lastGuideT.
            guidepulses.Add((lastARPulse.direction == ePulseDir.West) ? -lastARPulse.duration : lastARPulse.duration,
                            (lastDCPulse.direction == ePulseDir.South) ? -lastDCPulse.duration : lastDCPulse.duration,
                            dT * 60);
            // The per-axis directions are combined with | into one command; None on both axes
            // means no pulse is sent and no guiding state changes.
            dir = this.lastARPulse.direction | this.lastDCPulse.direction;
            if (dir != ePulseDir.None)
            {
                if (this.lastDCPulse.direction != ePulseDir.None)
                {
                    // decSide and lastDCPulseDir change only when Dec actually moved; ComputePulse
                    // uses lastDCPulseDir to decide whether a reversal needs a backlash pulse.
                    this.decSide = Math.Sign(deltaY);
                    this.lastDCPulseDir = this.lastDCPulse.direction;
                }
                // lastGuideT records this pulse's index so the next statistics update measures
                // drift from this sample, and lastguide timestamps the pulse.
                this.updateStatistics = false;
                this.lastGuideT = this.guidepulses.Count - 1;
                lastguide = new TimeSpan(System.DateTime.Now.Ticks);
                guider.PulseGuide(dir, lastARPulse.duration, lastDCPulse.duration);
            }
            //Debug message
            if (dir != ePulseDir.None && this.debugMessage != null) debugMessage(strDebug);

            return dir;
        }
        /// <summary>
        /// Compute pulse lenght and moving direction in R.A. and Dec
        /// </summary>
        /// <param name="dT">Time elapsed from the starting of the process</param>
        /// <param name="GuideARAxis">Flag R/A guide enabled</param>
        /// <param name="deltaX">R/A error</param>
        /// <param name="GuideDCAxis">Flag Dec guide enabled</param>
        /// <param name="deltaY">Dec error</param>
        /// <param name="pulseRA">Guide command for the R/A axis (including direction)</param>
        /// <param name="pulseDec">Guide command for the Dec axis (including direction)</param>
        protected override void ComputePulse(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY, ref pulseInfo pulseRA, ref pulseInfo pulseDec)
        {
            double fpls;
            double tdT;
            bool GuideDCMove;
            bool GuideDCLimitPlus;
            bool GuideDCLimitMinus;

            fpls = 0;
            // Both outputs are cleared first, so a disabled axis, an error inside the dead band or
            // a pulse below the minimum returns direction None with duration 0.
            pulseDec.direction = ePulseDir.None;
            pulseDec.duration = 0;
            pulseRA.direction = ePulseDir.None;
            pulseRA.duration = 0;

            if (GuideDCAxis)//Corrección del Dec
            {
                // Each Dec side has its own enable flag and threshold. Example: with GuideDCLPlus
                // 0.5 and GuideDCLMinus 1.0, deltaY 0.7 moves but -0.7 does not.
                GuideDCLimitPlus = options.GuideDCPAxis && deltaY > this.options.GuideDCLPlus;
                GuideDCLimitMinus = options.GuideDCMAxis && deltaY < -this.options.GuideDCLMinus;
                GuideDCMove = GuideDCLimitPlus || GuideDCLimitMinus;

                if (GuideDCMove)
                {
                    // The side is chosen by matching the error's sign to the sign of each Dec
                    // list's total deflection; if it matches neither, for instance when both sums
                    // are zero, fpls stays 0 and no Dec pulse is sent.
                    if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecP.dX.Sum))
                    {
                        // When the last Dec pulse went the other way and the backlash value
                        // exceeds the minimum pulse, a fixed pulse of the backlash size is sent
                        // instead of the model, with its sign taken from the list's fit.
                        // regresionList 2 and 4 mark these pulses, so their cap is raised by the
                        // backlash and UpdateStatistics leaves the sample lists alone.
                        if (this.lastDCPulseDir == ePulseDir.South && options.GuideBacklashDCValue > options.GuideMinPulseDec)
                        {
                            pulseDec.Gain = 0; pulseDec.Offset = options.GuideBacklashDCValue;
                            this.strDebug += "\r\npulse DecP BACKLASH: " + options.GuideBacklashDCValue.ToString("F0");
                            fpls = options.GuideBacklashDCValue;
                            fpls *= Math.Sign((deltaY - infoGuideDecP.Offset) / infoGuideDecP.Gain);
                            pulseDec.regresionList = 2;
                        }
                        else
                        {   //El lado de calibración es efectivo (más pulsos provocan mayor desvio)
                            // GuideModel 0 uses the list's fitted Gain and Offset; any other value
                            // uses total deflection over total pulse with zero offset. Example: dX
                            // sum 30 and dT sum 3000 give Gain 0.01, and deltaY 2 with
                            // aggressivity 0.8 gives 2*0.8/0.01 = 160.
                            if (options.GuideModel == 0)
                            { pulseDec.Gain = infoGuideDecP.Gain; pulseDec.Offset = infoGuideDecP.Offset; }
                            else { pulseDec.Gain = infoGuideDecP.dX.Sum / infoGuideDecP.dT.Sum; pulseDec.Offset = 0; }
                            fpls = (deltaY - pulseDec.Offset) * options.GuideDCAggressivity / pulseDec.Gain;
                            this.strDebug += "\r\npulse DecP: deltaY * " + pulseDec.Gain.ToString("F2") + " + " + pulseDec.Offset.ToString("F2");
                            pulseDec.regresionList = 1;
                        }
                    }
                    else if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecM.dX.Sum))
                    {
                        if (this.lastDCPulseDir == ePulseDir.North && options.GuideBacklashDCValue > options.GuideMinPulseDec)
                        {
                            pulseDec.Gain = 0; pulseDec.Offset = options.GuideBacklashDCValue;
                            fpls = options.GuideBacklashDCValue;
                            fpls *= Math.Sign((deltaY - infoGuideDecM.Offset) / infoGuideDecM.Gain);
                            pulseDec.regresionList = 4;
                            this.strDebug += "\r\npulse DecM BACKLASH: " + options.GuideBacklashDCValue.ToString("F0");
                        }
                        else if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecM.dX.Sum))//El lado de calibración es efectivo (más pulsos provocan mayor desvio)
                        {
                            // Same scheme as DecP. With a GuideModel other than 0, DecM's negative
                            // pulse sum gives Gain the opposite sign to deltaY, so fpls comes out
                            // negative and the pulse goes South.
                            if (options.GuideModel == 0)
                            { pulseDec.Gain = infoGuideDecM.Gain; pulseDec.Offset = infoGuideDecM.Offset; }
                            else { pulseDec.Gain = infoGuideDecM.dX.Sum / infoGuideDecM.dT.Sum; pulseDec.Offset = 0; }
                            fpls = (deltaY - pulseDec.Offset) * options.GuideDCAggressivity / pulseDec.Gain;
                            pulseDec.regresionList = 3;
                            this.strDebug += "\r\npulse DecM: deltaY * " + pulseDec.Gain.ToString("F2") + " + " + pulseDec.Offset.ToString("F2");
                        }
                    }

                    // Inversion is applied before the minimum check and before the sign picks
                    // North or South, so it flips only the physical direction.
                    if (options.GuideInvertDCAxis) fpls *= -1.0;
                    if (Math.Abs(fpls) < options.GuideMinPulseDec) fpls = 0;
                    if (fpls != 0)
                    {
                        pulseDec.direction = fpls > 0 ? ePulseDir.North : ePulseDir.South;
                        // The duration is the magnitude, capped at GuideMaxPulseDec (plus the
                        // backlash for backlash pulses) and rounded. Example: max 1000 and
                        // backlash 400 let a backlash pulse reach 1400.
                        fpls = Math.Abs(fpls); tdT = options.GuideMaxPulseDec;
                        if (pulseDec.regresionList == 2 || pulseDec.regresionList == 4) tdT += options.GuideBacklashDCValue;
                        pulseDec.duration = ((int)Math.Round(Math.Min(tdT, Math.Abs(fpls))));
                        this.strDebug += " : " + pulseDec.duration.ToString("F0") + ((pulseDec.direction == ePulseDir.North) ? "N" : "S");
                    }
                }
            }// Axis 1

            // RA needs the caller's flag, the option flag and an error beyond GuideARL in either
            // direction; unlike Dec, any error whose sign differs from ARP's total deflection goes
            // to ARM.
            if (GuideARAxis && options.GuideARAxis && Math.Abs(deltaX) > options.GuideARL)//Corrección del AR
            {
                if (Math.Sign(deltaX) == Math.Sign(this.infoGuideARP.dX.Sum))
                {
                    if (options.GuideModel == 0) { pulseRA.Gain = infoGuideARP.Gain; pulseRA.Offset = infoGuideARP.Offset; }
                    else { pulseRA.Gain = infoGuideARP.dX.Sum / infoGuideARP.dT.Sum; pulseRA.Offset = 0; }
                    pulseRA.regresionList = 5;
                    this.strDebug += "\r\npulse ARP: deltaX * " + pulseRA.Gain.ToString("F2") + " + " + pulseRA.Offset.ToString("F2");
                }
                else
                {
                    if (options.GuideModel == 0) { pulseRA.Gain = infoGuideARM.Gain; pulseRA.Offset = infoGuideARM.Offset; }
                    else { pulseRA.Gain = infoGuideARM.dX.Sum / infoGuideARM.dT.Sum; pulseRA.Offset = 0; }
                    pulseRA.regresionList = 6;
                    this.strDebug += "\r\npulse ARM: deltaX * " + pulseRA.Gain.ToString("F2") + " + " + pulseRA.Offset.ToString("F2");
                }
                //Aplica la regresión
                double M;
                double B;

                // M and B treat Gain and Offset as the line deflection = Gain*pulse + Offset and
                // solve it for the pulse, so fpls = (deltaX - Offset)/Gain * aggressivity.
                // Example: Gain 0.02, Offset 0.5, deltaX 3 and aggressivity 1 give 125, sent East
                // because it is positive.
                M = 1 / pulseRA.Gain;
                B = -pulseRA.Offset / pulseRA.Gain;

                fpls = ((deltaX * M) + B) * options.GuideARAggressivity;
                if (options.GuideInvertARAxis) fpls *= -1.0;
                if (Math.Abs(fpls) < options.GuideMinPulseRA) fpls = 0;
                if (fpls != 0)
                {
                    pulseRA.direction = fpls > 0 ? ePulseDir.East : ePulseDir.West;
                    fpls = Math.Abs(fpls);
                    // The magnitude is capped at GuideMaxPulseRA and rounded to a whole duration.
                    pulseRA.duration = ((int)Math.Round(Math.Min(options.GuideMaxPulseRA,fpls)));
                    this.strDebug += " : " + pulseRA.duration.ToString("F0") + ((pulseRA.direction == ePulseDir.East) ? "E" : "W");
                }
            }//Axis 2
        }
        /// <summary>
        /// Update stadistics parameters
        /// </summary>
        public override void UpdateStatistics()
        {
            double dX;
            double dT;
            double d;
            int t;
            string msg = "";

            // t is the newest measurement. The pulse's effect is the error at the pulse sample
            // lastGuideT minus the error now, and the pulse is read back, signed, from guidepulses
            // at the same index.
            t = this.mediciones.Count - 1;
            if (this.lastARPulse.direction != ePulseDir.None)
            {
                dX = this.mediciones.dX[lastGuideT] - this.mediciones.dX[t];
                dT = this.guidepulses.dX[lastGuideT];
                // Only a nonzero pulse whose effect exceeds the RA dead band counts.
                // |pulse/effect| is the pulse per unit of drift: 200 moving 4 gives 50. Once more
                // than ltsamples (20) such values exist, GuideARK becomes their running mean.
                if (dT != 0 && Math.Abs(dX) > options.GuideARL)
                {
                    d = Math.Abs(dT / dX);
                    longTermAR += d;
                    longTermRASamples++;
                    if (longTermRASamples > ltsamples) options.GuideARK = longTermAR / longTermRASamples;
                    // The result joins its source list only while that list holds fewer than
                    // MAXREGUPDATE (40) entries. The pulse sign must match the list (positive for
                    // ARP, negative for ARM), the effect must be smaller in size than the list's
                    // extreme calibrated deflection, and its sign must agree with the list's
                    // total.
                    if (this.lastARPulse.regresionList == 5)
                    {
                        if (infoGuideARP.Count < MAXREGUPDATE)
                        {
                            if (dT > 0 && Math.Abs(dX) < Math.Abs(infoGuideARP.dX.Max) && Math.Sign(dX) == Math.Sign(infoGuideARP.dX.Sum))
                            {
                                infoGuideARP.Add(dX, dT); msg += "\tUpdate ARP(pls=" + dT.ToString("F0") + ", diff=" + dX.ToString("F1") + ")\r\n";
                            }
                        }
                    }
                    else if (this.lastARPulse.regresionList == 6)
                    {
                        if (infoGuideARM.Count < MAXREGUPDATE)
                        {
                            if (dT < 0 && Math.Abs(dX) < Math.Abs(infoGuideARM.dX.Min) && Math.Sign(dX) == Math.Sign(infoGuideARM.dX.Sum))
                            { infoGuideARM.Add(dX, dT); msg += "\tUpdate ARM(pls=" + dT.ToString("F0") + ", diff=" + dX.ToString("F1") + ")\r\n"; }
                        }
                    }
                }
            }

            if (this.lastDCPulse.direction != ePulseDir.None)
            {
                // Dec uses the same scheme with the smaller of the two Dec thresholds; backlash
                // pulses (lists 2 and 4) still feed the long-term factor but never the sample
                // lists.
                dX = this.mediciones.dY[lastGuideT] - this.mediciones.dY[t];
                dT = this.guidepulses.dY[lastGuideT];
                if (dT != 0 && Math.Abs(dX) > Math.Min(options.GuideDCLMinus, options.GuideDCLPlus))
                {
                    d = Math.Abs(dT / dX);
                    longTermDec += d;
                    longTermDecSamples++;
                    if (longTermDecSamples > ltsamples) options.GuideDCK = longTermDec / longTermDecSamples;
                    if (this.lastDCPulse.regresionList == 1)
                    {
                        if (infoGuideDecP.Count < MAXREGUPDATE)
                        {
                            if (dT > 0 && Math.Abs(dX) < Math.Abs(infoGuideDecP.dX.Max) && Math.Sign(dX) == Math.Sign(infoGuideDecP.dX.Sum))
                            { infoGuideDecP.Add(dX, dT); msg += "\tUpdate DecP(pls=" + dT.ToString("F0") + ", diff=" + dX.ToString("F1") + ")\r\n"; }
                        }
                    }
                    else if (this.lastDCPulse.regresionList == 2) { }
                    else if (this.lastDCPulse.regresionList == 3)
                    {
                        if (infoGuideDecM.Count < MAXREGUPDATE)
                        {
                            if (dT < 0 && Math.Abs(dX) < Math.Abs(infoGuideDecM.dX.Min) && Math.Sign(dX) == Math.Sign(infoGuideDecM.dX.Sum))
                            { infoGuideDecM.Add(dX, dT); msg += "\tUpdate DecM(pls=" + dT.ToString("F0") + ", diff=" + dX.ToString("F1") + ")\r\n"; }
                        }
                    }
                    else if (this.lastDCPulse.regresionList == 4) { }
                }
            }
            // An empty message becomes a bare line break, so the debug log still gets one entry
            // per call.
            this.updateStatistics = false;
            if (msg == "") msg += "\r\n";
            if (this.debugMessage != null) debugMessage(msg);
        }
        #endregion
        #region Calibration
        /// <summary>
        /// Initialize the calibration process
        /// </summary>
        public override void InitCalibration()
        {
            this.calibcomplete = false;
            // Sets the guide rate, clears the pulse log and rebuilds every per-axis array, so this
            // must run before the first Calibrate call.
            this.guider.SetGuideRates(eMoveRate.Center);
            this.guidepulses.Reset();
            this.pls = new double[2];
            this.pls[0] = 100; this.pls[1] = 100;
            this.pulseTAxis = new double[2];
            this.bk = options.GuideBacklashDCValue;
            this.loopCount = new double[2];
            this.loopCount[AXIS_1] = options.GuideRACalibCicles;
            this.loopCount[AXIS_2] = options.GuideDecCalibCicles;
            this.currentLoop = new int[2];
            this.pulseAxisDir = new double[2][];
            // Direction codes per axis are 2 for East and 3 for West on RA, and 0 for North and 1
            // for South on Dec. currentDir (0 or 1) picks one, so each axis sweeps East or North
            // first.
            this.pulseAxisDir[AXIS_1] = new double[2] { 2, 3 };
            this.pulseAxisDir[AXIS_2] = new double[2] { 0, 1 };
            this.currentDir = new int[2];
            this.factTAxis = new double[2][];
            this.factTAxis[AXIS_1] = new double[7] { 0.1, 0.2, 0.3, 0.5, 0.6, 0.8, 1.0 };
            this.factTAxis[AXIS_2] = new double[7] { 0.1, 0.2, 0.3, 0.5, 0.6, 0.8, 1.0 };
            this.currentTMult = new int[2];
            this.debugString = new string[2] { "", "" };
            // pls is allocated again here, so both axes start from 0.
            this.pls = new double[2];
            this.start = new double[2];
            // An axis with zero calibration cycles is marked finished from the start and is never
            // pulsed.
            this.axisEnd = new bool[2] { options.GuideRACalibCicles == 0, options.GuideDecCalibCicles == 0 };
            this.send = false;
            this.infoGuideARP.Reset();
            this.infoGuideARM.Reset();
            this.infoGuideDecP.Reset();
            this.infoGuideDecM.Reset();
            this.decSw = false;
            this.lstBk = new DiscreteSamples();
            // mbk is the backlash step: each charging pulse is 2*mbk and each backlash measurement
            // pulse is mbk.
            this.mbk=500;
            this.lastDCPulseDir = ePulseDir.South;
            calibState = eCalibState.calibInit;
        }
        /// <summary>
        /// Run calibration process in the supplied instant
        /// </summary>
        /// <param name="dT">Instatn to compute</param>
        /// <param name="dAR">R/A</param>
        /// <param name="dDC">Dec</param>
        /// <param name="dX">X coordinate</param>
        /// <param name="dY">Y coordinate</param>
        /// <returns>Calibration pulse leght and direction, 0 if calibration completed</returns>
        public override ePulseDir Calibrate(double dT, double dAR, double dDC, double dX, double dY, ref bool endCalib, ref bool resetRefPoint)
        {
            ePulseDir actdir = ePulseDir.None;
            double pl1 = 0;
            double pl2 = 0;
            double inr;
            TimeSpan tm;
            double xm, ym;
            DateTime dt;
            int i, d;

            dt = DateTime.Now;
            tm = new TimeSpan(dt.Ticks);
            // Waits until the guider is idle and the larger pending pulse plus GuideReadLapse has
            // elapsed since the last pulse. Example: pulses of 1500 and 500 with a lapse of 2000
            // wait 3500. While waiting, a zero entry is logged and None is returned.
            if (this.guider.IsGuiding || tm.Subtract(lastguide).TotalMilliseconds < Math.Max(this.pls[0], this.pls[1]) + options.GuideReadLapse)
            {
                this.guidepulses.Add(0, 0, dT); return ePulseDir.None;
            }
            // send alternates on each call that passes the wait, so states run as pulse-then-read
            // pairs; calibInit toggles it back, so the first real state begins with a send.
            send = !send;
            switch (calibState)
            {
                case eCalibState.calibInit:
                    this.send = !this.send;
                    // The Dec start is taken from dY, the coordinate the backlash states measure
                    // in. Dec cycles above zero route through backlash charging first.
                    this.start[AXIS_2] = dY;
                    if (options.GuideDecCalibCicles > 0) calibState = eCalibState.chargeBacklash;
                    else calibState = eCalibState.calibMaxPulse;
                    break;
                case eCalibState.calibMaxPulse:
                    if (this.send)
                    {
                        for (i = 0; i < 2; i++)
                        {
                            this.debugString[i] = "";
                            if (!this.axisEnd[i])
                            {
                                if (i == AXIS_1 || (i == AXIS_2 && (options.GuideDualAxis || this.axisEnd[AXIS_1])))
                                {
                                    // Each send grows the pulse by 500 and adds it to pulseTAxis;
                                    // Dec grows only in dual-axis calibration or after RA has
                                    // finished. Example: three rounds send 500, 1000 and 1500, for
                                    // a total of 3000 that later scales the sweep.
                                    this.pls[i] += 500;
                                    this.debugString[i] = "pulse axis " + i.ToString() + " : " + this.pls[i];
                                    this.pulseTAxis[i] += this.pls[i];
                                }
                            }
                        }
                        if (!this.axisEnd[AXIS_1] && !this.axisEnd[AXIS_2])
                        {
                            // Max-pulse steps always go North and/or West; pl1 and pl2 log them as
                            // negative values.
                            actdir = ePulseDir.North | ePulseDir.West;
                            pl1 = -this.pls[AXIS_1]; pl2 = -this.pls[AXIS_2];
                        }
                        else if (!this.axisEnd[AXIS_1])
                        {
                            actdir = ePulseDir.West;
                            pl1 = -this.pls[AXIS_1]; pl2 = 0; this.pls[AXIS_2] = 0;
                        }
                        else if (!this.axisEnd[AXIS_2])
                        {
                            actdir = ePulseDir.North;
                            pl1 = 0; pl2 = -this.pls[AXIS_2]; this.pls[AXIS_1] = 0;
                        }
                        else
                        {
                            this.calibState = eCalibState.calibRegression;
                        }
                        lastguide = new TimeSpan(System.DateTime.Now.Ticks);
                        this.guider.PulseGuide(actdir, (int)this.pls[AXIS_1], (int)this.pls[AXIS_2]);
                    }
                    else
                    {
                        if (!this.axisEnd[AXIS_1])
                        {
                            this.debugString[AXIS_1] += "-> " + Math.Abs(dAR - this.start[AXIS_1]).ToString("F1");
                            if (this.debugMessage != null) this.debugMessage(debugString[AXIS_1]);
                        }
                        if ((options.GuideDualAxis || this.axisEnd[AXIS_1]) && !this.axisEnd[AXIS_2])
                        {
                            this.debugString[AXIS_2] += "-> " + Math.Abs(dDC - this.start[AXIS_2]).ToString("F1");
                            if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                        }
                        xm = this.options.GuideCalibPulseRA;
                        ym = this.options.GuideCalibPulseDec;
                        // An axis ends once it has moved at least GuideCalibPulseRA or
                        // GuideCalibPulseDec from start, or has zero cycles. In single-axis mode,
                        // the first read after RA ends only moves Dec's start to the current dDC
                        // and sets decSw; Dec's travel is checked from the next read on.
                        axisEnd[AXIS_1] = (Math.Abs(dAR - this.start[AXIS_1]) >= xm) || options.GuideRACalibCicles == 0;
                        if (options.GuideDualAxis) axisEnd[AXIS_2] = (Math.Abs(dDC - this.start[AXIS_2]) >= ym) || options.GuideDecCalibCicles == 0;
                        else if (axisEnd[AXIS_1])
                        {
                            if (this.decSw) axisEnd[AXIS_2] = (Math.Abs(dDC - this.start[AXIS_2]) >= ym) || options.GuideDecCalibCicles == 0;
                            else { axisEnd[AXIS_2] = (options.GuideDecCalibCicles == 0); this.start[AXIS_2] = dDC; decSw = true; }
                        }
                    }
                    // With both axes done, the finish flags are re-armed from the cycle counts for
                    // the sweep, and resetRefPoint tells the caller to take a new reference point.
                    if (this.axisEnd[AXIS_1] && this.axisEnd[AXIS_2])
                    {
                        calibState = eCalibState.calibRegression;
                        axisEnd[AXIS_1] = options.GuideRACalibCicles == 0;
                        axisEnd[AXIS_2] = options.GuideDecCalibCicles == 0;
                        resetRefPoint = true;
                    }
                    break;
                case eCalibState.calibRegression:
                    if (this.send)
                    {
                        // Each sweep pulse is measured from the current position. The
                        // last-direction fields are cleared, so only axes pulsed in this round
                        // carry a direction.
                        start[AXIS_1] = dAR;
                        start[AXIS_2] = dDC;
                        pls[AXIS_1] = 0;
                        pls[AXIS_2] = 0;
                        this.lastARPulseDir = ePulseDir.None;
                        this.lastDCPulseDir = ePulseDir.None;
                        if (!this.axisEnd[AXIS_1])
                        {
                            // Pulse = total max-pulse time times the current fraction. Example: a
                            // total of 3000 at index 3 (0.5) gives 1500.
                            pls[AXIS_1] = pulseTAxis[AXIS_1] * factTAxis[AXIS_1][currentTMult[AXIS_1]];
                            if (pulseAxisDir[AXIS_1][currentDir[AXIS_1]] == 2)
                            {
                                lastARPulseDir = ePulseDir.East;
                                debugString[AXIS_1] = "pulse axis East : " + pls[AXIS_1];
                                if (this.debugMessage != null) this.debugMessage(debugString[AXIS_1]);
                            }
                            else
                            {
                                lastARPulseDir = ePulseDir.West;
                                debugString[AXIS_1] = "pulse axis West : " + pls[AXIS_1];
                                if (this.debugMessage != null) this.debugMessage(debugString[AXIS_1]);
                            }
                        }
                        if (!this.axisEnd[AXIS_2])
                        {
                            // Dec is swept alongside RA only in dual-axis mode; otherwise it waits
                            // until RA's sweep has finished.
                            if (axisEnd[AXIS_1] || options.GuideDualAxis)
                            {
                                pls[AXIS_2] = pulseTAxis[AXIS_2] * factTAxis[AXIS_1][currentTMult[AXIS_2]];
                                if (pulseAxisDir[AXIS_2][currentDir[AXIS_2]] == 0)
                                {
                                    lastDCPulseDir = ePulseDir.North;
                                    debugString[AXIS_2] = "pulse axis North : " + pls[AXIS_2];
                                    if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                                }
                                else
                                {
                                    lastDCPulseDir = ePulseDir.South;
                                    debugString[AXIS_2] = "pulse axis South : -" + pls[AXIS_2];
                                    if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                                }
                            }
                        }
                        actdir = lastARPulseDir | lastDCPulseDir;
                        pl1 = pls[AXIS_1];
                        pl2 = pls[AXIS_2];
                        if (actdir != ePulseDir.None)
                        {
                            lastguide = new TimeSpan(System.DateTime.Now.Ticks);
                            this.guider.PulseGuide(actdir, (int)Math.Abs(pls[AXIS_1]), (int)Math.Abs(pls[AXIS_2]));
                        }
                    }
                    else
                    {
                        // Read phase: the deflection (start minus now) is stored with the pulse,
                        // positive for East/North into ARP/DecP and negated for West/South into
                        // ARM/DecM, so each list's pulse sign identifies its direction.
                        if (!this.axisEnd[AXIS_1])
                        {
                            if (this.lastARPulseDir == ePulseDir.East)
                            {
                                this.infoGuideARP.Add(start[AXIS_1] - dAR, pls[AXIS_1]);
                                this.debugString[AXIS_1] = "  East pls: " + pls[AXIS_1].ToString() + " dAR: " + (start[AXIS_1] - dAR).ToString();
                                if (this.debugMessage != null) this.debugMessage(debugString[AXIS_1]);
                            }
                            else
                            {
                                this.infoGuideARM.Add(start[AXIS_1] - dAR, -pls[AXIS_1]);
                                this.debugString[AXIS_1] = "  West pls: -" + pls[AXIS_1].ToString() + " dAR: " + (start[AXIS_1] - dAR).ToString();
                                if (this.debugMessage != null) this.debugMessage(debugString[AXIS_1]);
                            }
                        }
                        if (!this.axisEnd[AXIS_2])
                        {
                            if (axisEnd[AXIS_1] || options.GuideDualAxis)
                            {
                                if (this.lastDCPulseDir == ePulseDir.North)
                                {
                                    this.infoGuideDecP.Add(start[AXIS_2] - dDC, pls[AXIS_2]);
                                    this.debugString[AXIS_2] = "  North pls: " + pls[AXIS_2].ToString() + " dDC: " + (start[AXIS_2] - dDC).ToString();
                                    if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                                }
                                else
                                {
                                    this.infoGuideDecM.Add(start[AXIS_2] - dDC, -pls[AXIS_2]);
                                    this.debugString[AXIS_2] = "  South pls: -" + pls[AXIS_2].ToString() + " dDC: " + (start[AXIS_2] - dDC).ToString();
                                    if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                                }
                            }
                        }
                        // Advances each active axis, Dec first. The fraction index steps through
                        // all seven values, then wraps and flips direction; after both directions
                        // one loop is counted, and the axis ends when its loops reach its cycle
                        // count. Example: 2 RA cycles give 28 samples, 14 East and 14 West.
                        for (d = AXIS_2; d >= AXIS_1; d--)
                        {
                            if (!this.axisEnd[d])
                            {
                                if (d == AXIS_1 || (d == AXIS_2 && (options.GuideDualAxis || this.axisEnd[AXIS_1])))
                                {
                                    this.currentTMult[d]++;
                                    if (this.currentTMult[d] >= this.factTAxis[d].GetLength(0))
                                    {
                                        this.currentTMult[d] = 0;
                                        if (d == AXIS_2 && !this.axisEnd[AXIS_2])
                                        {
                                            // When a Dec direction's sweep wraps, a pulse of
                                            // backlash+1000 goes opposite to the direction just
                                            // swept, before the next direction starts. pls[AXIS_2]
                                            // is set to that length so the wait at the top of
                                            // Calibrate covers it.
                                            pls[AXIS_1] = 0; pls[AXIS_2] = options.GuideBacklashDCValue + 1000;
                                            if (pulseAxisDir[AXIS_2][currentDir[AXIS_2]] == 0)
                                            {
                                                actdir = ePulseDir.South;
                                                debugString[AXIS_2] = "  BACKLASH Pulse South: " + options.GuideBacklashDCValue.ToString();
                                                pl2 = options.GuideBacklashDCValue;
                                            }
                                            else
                                            {
                                                actdir = ePulseDir.North;
                                                debugString[AXIS_2] = "  BACKLASH Pulse North: " + options.GuideBacklashDCValue.ToString();
                                                pl2 = -options.GuideBacklashDCValue;
                                            }
                                            if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                                            this.lastDCPulseDir = actdir;
                                            pl1 = 0;
                                            lastARPulseDir = ePulseDir.None;
                                            lastguide = new TimeSpan(System.DateTime.Now.Ticks);

                                        }
                                        this.currentDir[d]++;
                                        // currentDir holds only 0 or 1; wrapping past 1 completes
                                        // one loop of both directions.
                                        if (this.currentDir[d] > 1)
                                        {
                                            this.currentDir[d] = 0;
                                            this.currentLoop[d]++;
                                            this.axisEnd[d] = this.currentLoop[d] >= this.loopCount[d];
                                        }
                                        // The backlash pulse is sent only if Dec still has loops
                                        // to run.
                                        if (d == AXIS_2 && !this.axisEnd[d])
                                        {
                                            this.guider.PulseGuide(actdir, 0, options.GuideBacklashDCValue + 1000);
                                        }
                                    }
                                }
                            }
                        }
                        // Calibration ends when both axes finish: the caller is flagged, and the
                        // lists are purged and written to disk.
                        if (this.axisEnd[AXIS_1] && this.axisEnd[AXIS_2])
                        {
                            endCalib = true;
                            this.calibcomplete = true;
                            this.dataloaded = true;
                            this.SaveCalib();
                        }
                    }
                    break;
                case eCalibState.chargeBacklash://Drive the dec axis south to charge backlash
                    if (this.send)
                    {
                        // The send phase pulses South for 2*mbk and adds it to the Dec pulse
                        // total. The read phase repeats this until Dec (dY) has moved at least 3
                        // from its start, then creates the backlash lists and switches to
                        // calibBacklash.
                        lastguide = new TimeSpan(System.DateTime.Now.Ticks);
                        this.guider.PulseGuide(ePulseDir.South, mbk * 2);
                        pls[AXIS_2] += mbk * 2;
                        pl2 = mbk * 2;
                        this.debugString[AXIS_2] = "Charging Dec axis to south: pulse " + mbk.ToString();
                        if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                    }
                    else
                    {
                        if (Math.Abs(this.start[AXIS_2] - dY) >= 3)//El ecuatorial se ha movido al sur, por tanto el backlash está cargado
                        {
                            this.pls[AXIS_2] = 0;
                            infoBk = new DiscreteSamples();
                            infoBk.Reset();
                            samplesBk = new DiscreteSamples();
                            samplesBk.Reset();
                            this.lastDCPulseDir = ePulseDir.North;
                            this.calibState = eCalibState.calibBacklash;
                        }
                    }
                    break;
                case eCalibState.calibBacklash:
                    if (this.send)
                    {
                        // start[AXIS_1] holds the Dec anchor for the whole backlash measurement
                        // and is set on the first step only; start[AXIS_2] is reset on every step
                        // to measure that step's own travel. Each step pulses North by mbk and
                        // grows the cumulative pulse.
                        if (this.samplesBk.Count == 0) this.start[AXIS_1] = dY; //punto sobre el que calibrar
                        this.start[AXIS_2] = dY;
                        lastguide = new TimeSpan(System.DateTime.Now.Ticks);
                        this.guider.PulseGuide(ePulseDir.North, mbk);
                        pls[AXIS_2] += mbk;
                        pl2 = mbk;
                        this.debugString[AXIS_2] = "Calibrating backlash: " + pls[AXIS_2].ToString();
                        if (this.debugMessage != null) this.debugMessage(debugString[AXIS_2]);
                    }
                    else
                    {

                        //Anadimos la medida de recorrido tras pulso norte
                        this.samplesBk.Add(pls[AXIS_2], this.start[AXIS_1] - dY);
                        // inr is this step's travel. samplesBk already has the new entry but
                        // infoBk does not, so samplesBk index i+1 is the total travel after infoBk
                        // step i. Example: with infoBk.Count 3 and samplesBk.Count 4, i = 0..2
                        // compares totals 1>=0, 2>=1 and 3>=2.
                        inr = this.start[AXIS_2] - dY;
                        if (this.infoBk.Count > 2)
                        {
                            d = 0;
                            for (i = this.infoBk.Count - 3; i < this.infoBk.Count; i++)
                            {
                                if (Math.Sign(this.infoBk.dT[i]) == Math.Sign(inr) &&
                                    Math.Abs(this.samplesBk.dT[i + 1]) >= Math.Abs(this.samplesBk.dT[i])) d++;
                            }
                            // Motion counts as steady when each of the last three steps moved the
                            // same way as this one and total travel never shrank. The last four
                            // samples are then fitted, and the rounded absolute Offset, if above
                            // zero, becomes GuideBacklashDCValue.
                            if (d == 3)
                            {
                                this.lstBk.Reset();
                                for (i = this.samplesBk.Count - 4; i < this.samplesBk.Count; i++)
                                    this.lstBk.Add(this.samplesBk.dX[i], this.samplesBk.dT[i]);
                                d = ((int)Math.Abs(Math.Round(this.lstBk.Offset, 0)));
                                if (d > 0)
                                {
                                    options.GuideBacklashDCValue = d;
                                    pls[AXIS_1] = 0; pls[AXIS_2] = 0;
                                    start[AXIS_1] = dAR; start[AXIS_2] = dDC;
                                    axisEnd[AXIS_1] = options.GuideRACalibCicles == 0; axisEnd[AXIS_2] = options.GuideDecCalibCicles == 0;
                                    // calibMaxPulse starts from zeroed pulses and fresh start
                                    // points; send is set false so the next accepted call toggles
                                    // it into a send.
                                    send = false;
                                    calibState = eCalibState.calibMaxPulse;
                                }
                            }
                        }
                        // Added after the check, so the steadiness test compares the previous
                        // steps with this one.
                        this.infoBk.Add(pls[AXIS_2], inr);
                    }
                    break;
            }
            // Every accepted call logs its pulse values, zero for read phases, so the pulse log
            // gets one entry per call.
            guidepulses.Add(pl1, pl2, dT);
            return actdir;
        }
        /// <summary>
        /// Save Calibratin parameters to file
        /// </summary>
        private void SaveCalib()
        {
            // All four lists are purged before writing, and the purge changes the lists
            // themselves, so guiding afterwards uses the same data the file shows.
            this.PurgeList(this.infoGuideARM); this.PurgeList(this.infoGuideARP);
            this.PurgeList(this.infoGuideDecP); this.PurgeList(this.infoGuideDecM);
            // Writes calibdata.dat beside the executable, and File.CreateText replaces any
            // existing file. The file holds the calibration settings, the axis mode, each sample
            // as a tab-separated pulse and deflection, then each list's Gain and Offset.
            string fnm = Path.GetDirectoryName(Application.ExecutablePath) + "\\calibdata.dat";
            using (StreamWriter f = File.CreateText(fnm))
            {
                f.WriteLine("Calibration RA cycles:" + options.GuideRACalibCicles.ToString("F0"));
                f.WriteLine("Calibration RA pulse:" + options.GuideCalibPulseRA.ToString("F0"));
                f.WriteLine("Calibration Dec cycles:" + options.GuideDecCalibCicles.ToString("F0"));
                f.WriteLine("Calibration Dec pulse:" + options.GuideCalibPulseDec.ToString("F0"));
                f.WriteLine("Calibration Bk:" + options.GuideBacklashDCValue.ToString("F0"));

                f.WriteLine((options.GuideDualAxis) ? "Dual axis calibration" : "Single axis calibration");

                for (int i = 0; i < this.infoGuideDecP.Count; i++)
                    f.WriteLine("DecP\t" + ((double)this.infoGuideDecP.dT[i]).ToString("F2") + "\t" + ((double)(this.infoGuideDecP.dX[i])).ToString("F2"));
                for (int i = 0; i < this.infoGuideDecM.Count; i++)
                    f.WriteLine("DecM\t" + ((double)this.infoGuideDecM.dT[i]).ToString("F2") + "\t" + ((double)(this.infoGuideDecM.dX[i])).ToString("F2"));
                for (int i = 0; i < this.infoGuideARM.Count; i++)
                    f.WriteLine("ARM\t" + ((double)this.infoGuideARM.dT[i]).ToString("F2") + "\t" + ((double)(this.infoGuideARM.dX[i])).ToString("F2"));
                for (int i = 0; i < this.infoGuideARP.Count; i++)
                    f.WriteLine("ARP\t" + ((double)this.infoGuideARP.dT[i]).ToString("F2") + "\t" + ((double)(this.infoGuideARP.dX[i])).ToString("F2"));
                f.WriteLine(" * R.A.+:  Gain = " + infoGuideARP.Gain.ToString("F6") + ", Offset = " + infoGuideARP.Offset.ToString("F6"));
                f.WriteLine(" * R.A.-:  Gain = " + infoGuideARM.Gain.ToString("F6") + ", Offset = " + infoGuideARM.Offset.ToString("F6"));
                f.WriteLine(" * Dec+:   Gain = " + infoGuideDecP.Gain.ToString("F6") + ", Offset = " + infoGuideDecP.Offset.ToString("F6"));
                f.WriteLine(" * Dec-:   Gain = " + infoGuideDecM.Gain.ToString("F6") + ", Offset = " + infoGuideDecM.Offset.ToString("F6"));
                f.Close();
            }
        }
        /// <summary>
        /// Purge the discrete statistics so that the positive/negative pulse correspond with thr positive/negative deflection
        /// </summary>
        /// <param name="list"></param>
        private void PurgeList(DiscreteSamples list)
        {
            // Keeps only samples whose deflection sign matches the sign of the list's total
            // deflection. Example: deflections 5, 4 and -1 sum to 8, so -1 is removed. A zero sum
            // removes every nonzero sample.
            int sign = Math.Sign(list.dX.Sum);
            // Walks backwards so RemoveAt never shifts an index still to be visited. dX and dT are
            // removed together to keep their pairs aligned, and statistics are reset once, after
            // all removals.
            for (int i = list.Count - 1; i >= 0; i--)
                if (Math.Sign(list.dX[i]) != sign)
                {
                    list.dX.RemoveAt(i); list.dT.RemoveAt(i);
                }
            list.ResetStatistics();
        }
        #endregion
    }
}
