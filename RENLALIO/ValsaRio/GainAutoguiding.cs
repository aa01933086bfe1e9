/*
 * Guides a mount by turning measured star drift into timed pulses, and runs the calibration that
 * gathers the samples those pulses are based on. InitCalibration resets the state. Calibrate is
 * then called once per measured frame and steps a state machine: optionally drive Dec until it
 * moves, optionally measure Dec backlash, then alternate frames that send a pulse with frames that
 * record the displacement it caused. Those samples go into four lists: RA east, RA west, Dec north
 * and Dec south. During guiding, Autoguide decides each frame whether Dec may be corrected, and
 * ComputePulse turns drift into pulse direction and duration from those lists. Autoguide raises
 * updateStatistics and records lastGuideT; UpdateStatistics reads both to refine long-term
 * pulse-per-displacement ratios, then lowers the flag.
 */
namespace RENLALIO.ValsaRio
{
    using RENLALIO.Telescope.Interfaces;
    using System;
    using System.IO;
    using System.Windows.Forms;

    public class GainAutoguiding : AutoguidingBase, IDisposable
    {
        /// <summary>
        /// Calibration samples for East pulses: dX holds the displacement (start minus end
        /// position) and dT the pulse length. ARM holds West samples with negative pulse lengths,
        /// and DecP and DecM hold North and South likewise. ComputePulse and UpdateStatistics read
        /// their sums.
        /// </summary>
        public DiscreteSamples infoGuideARP = new DiscreteSamples();
        public DiscreteSamples infoGuideARM = new DiscreteSamples();
        public DiscreteSamples infoGuideDecP = new DiscreteSamples();
        public DiscreteSamples infoGuideDecM = new DiscreteSamples();
        /// <summary>
        /// Set only when a calibration run finishes both axes; InitCalibration clears it.
        /// </summary>
        protected bool calibcomplete = false;
        /// <summary>
        /// Count of long-term ratio samples that must be exceeded before the averages feed
        /// GuideARK, GuideDCK and the RA gain blend in ComputePulse.
        /// </summary>
        private int ltsamples = 20;
        /// <summary>
        /// While false, UpdateStatistics still accumulates long-term ratios but adds nothing to the
        /// four calibration lists.
        /// </summary>
        private bool allowUpdate = false;
        /// <summary>
        /// Per-axis pulse length (RA, Dec) of the current calibration step. Calibrate also waits
        /// the larger of the two, plus GuideReadLapse, after lastguide before handling the next
        /// frame, so it doubles as the settle time.
        /// </summary>
        private double[] pls;
        /// <summary>
        /// Per axis, true once that axis has finished its calibration cycles or had none
        /// configured.
        /// </summary>
        private bool[] axisEnd;
        /// <summary>
        /// Positions captured on a send frame and subtracted from those of the following measure
        /// frame. During backlash measurement, start[0] keeps the first reference and start[1] the
        /// previous step's.
        /// </summary>
        private double[] start;
        /// <summary>
        /// Toggled on each frame Calibrate accepts, so frames alternate between sending a pulse and
        /// measuring its effect.
        /// </summary>
        private bool send;
        /// <summary>
        /// Per-axis multipliers on the base calibration pulse; the row length (six) is how many
        /// pulses go in one direction before it switches.
        /// </summary>
        private double[][] factTAxis;
        /// <summary>
        /// Number of direction pairs (cycles) to run per axis, taken from the calibration options.
        /// </summary>
        private double[] loopCount;
        private double[] pulseTAxis;
        /// <summary>
        /// Direction codes selected by currentDir: RA code 2 means East and any other West; Dec
        /// code 0 means North, otherwise South.
        /// </summary>
        private double[][] pulseAxisDir;
        private double bk;
        /// <summary>
        /// Per-axis count of completed direction pairs, compared with loopCount to set axisEnd.
        /// </summary>
        private int[] currentLoop;
        /// <summary>
        /// Per-axis index (0 or 1) into pulseAxisDir.
        /// </summary>
        private int[] currentDir;
        /// <summary>
        /// Per-axis index into the factTAxis row; it wraps to 0 after the last multiplier, and that
        /// wrap advances currentDir.
        /// </summary>
        private int[] currentTMult;
        private string[] debugString;
        private string strDebug;
        /// <summary>
        /// Sign of deltaY when the last Dec pulse was sent; it is 0 after ResetGuiding. Autoguide
        /// restricts Dec corrections on the other side.
        /// </summary>
        private int decSide = 0;
        private bool decSw;
        /// <summary>
        /// Step length for backlash handling: charging pulses are twice it and measuring pulses
        /// once.
        /// </summary>
        private int mbk;
        /// <summary>
        /// infoBk stores (cumulative pulse, step displacement), samplesBk stores (cumulative pulse,
        /// displacement since the first backlash reference), and lstBk is a fit over the last four
        /// samplesBk entries.
        /// </summary>
        public DiscreteSamples infoBk;
        public DiscreteSamples samplesBk;
        public DiscreteSamples lstBk;
        /// <summary>
        /// Weight of the long-term average when ComputePulse blends the RA gain: 0.1 long-term
        /// against 0.9 calibration.
        /// </summary>
        private double ltHystieresis = 0.1;
        /// <summary>
        /// Size limit below which UpdateStatistics may still add samples to a list.
        /// </summary>
        private const int MAXREGUPDATE = 40;
        /// <summary>
        /// Length of the current run of same-side out-of-band Dec samples, compared with
        /// GuideDecResist.
        /// </summary>
        public int DecSideAcum;

        public GainAutoguiding()
        {
            this.dataloaded = false;
            // Starts at 1000, so until an out-of-band sample restarts the count, the
            // GuideDecResist test passes for any GuideDecResist below 1000.
            this.DecSideAcum = 0x3e8;
        }

        /// <summary>
        /// Finalizer disposes the four calibration lists when the object is collected.
        /// </summary>
        ~GainAutoguiding()
        {
            this.infoGuideARP.Dispose();
            this.infoGuideDecP.Dispose();
            this.infoGuideARM.Dispose();
            this.infoGuideDecM.Dispose();
        }

        /// <summary>
        /// Runs one guiding frame: narrows the Dec permission, computes pulses, records them and
        /// sends any nonzero pulse. It reads dY at Count-1 and Count-2, so at least two
        /// measurements must exist. It returns the combined direction flags, or None.
        /// </summary>
        public override ePulseDir Autoguide(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY)
        {
            int sideSum;
            int i;
            ePulseDir dir = ePulseDir.None;
            this.strDebug = "Guide: dT: " + (dT * 60.0).ToString("F1") + " dX: " + deltaX.ToString("F1") + " dY: " + deltaY.ToString("F1");
            // Signs of the two newest Dec errors; a sign change between out-of-band samples
            // restarts the run count at 1.
            int lastSide = Math.Sign(base.mediciones.dY[base.mediciones.Count - 1]);
            int prevSide = Math.Sign(base.mediciones.dY[base.mediciones.Count - 2]);
            // Only samples outside the Dec dead band (above GuideDCLPlus or below -GuideDCLMinus)
            // affect the run; in-band samples leave it unchanged.
            if ((base.mediciones.dY[base.mediciones.Count - 1] > base.options.GuideDCLPlus) || (base.mediciones.dY[base.mediciones.Count - 1] < -base.options.GuideDCLMinus))
            {
                if (lastSide != prevSide)
                {
                    this.DecSideAcum = 1;
                }
                else
                {
                    this.DecSideAcum++;
                }
            }
            // With ten or fewer measurements, or when Dec guiding is not requested, GuideDCAxis
            // passes through unchanged.
            if (((base.mediciones.Count - 10) > 0) && GuideDCAxis)
            {
                // Sums the signs of the out-of-band samples among the nine entries from Count-10
                // to Count-2; the newest sample is not included.
                sideSum = 0;
                i = base.mediciones.Count - 10;
                while (i < (base.mediciones.Count - 1))
                {
                    if ((base.mediciones.dY[i] > base.options.GuideDCLPlus) || (base.mediciones.dY[i] < -base.options.GuideDCLMinus))
                    {
                        sideSum += Math.Sign(base.mediciones.dY[i]);
                    }
                    i++;
                }
                // Only a change of side from the last Dec correction is filtered; an error whose
                // sign equals decSide is guided.
                if (Math.Sign(deltaY) != this.decSide)
                {
                    // A change of Dec side is allowed only when more than two net out-of-band
                    // samples in the window lean one way, the newest three (Count-3 to Count-1)
                    // sum larger in size than the oldest three (Count-10 to Count-8), and the
                    // same-side run exceeds GuideDecResist. E.g. out-of-band signs +,+,+,-,+,+
                    // give sideSum 4.
                    if (((Math.Abs(sideSum) > 2) && (Math.Abs((double) (base.mediciones.dY[(base.mediciones.Count - 10) + 7] + base.mediciones.dY[((base.mediciones.Count - 10) + 8)] + base.mediciones.dY[((base.mediciones.Count - 10) + 9)])) > Math.Abs((double) (base.mediciones.dY[base.mediciones.Count - 10] + base.mediciones.dY[(base.mediciones.Count - 10) + 1] + base.mediciones.dY[(base.mediciones.Count - 10) + 2])))) && (this.DecSideAcum > base.options.GuideDecResist))
                    {
                        GuideDCAxis = true;
                    }
                    else if ((this.decSide == 0) && (Math.Abs(deltaY) > ((base.options.GuideDCLMinus + base.options.GuideDCLPlus) / 2.0)))
                    {
                        // With no Dec correction since ResetGuiding, the first one needs an error
                        // beyond the mean of the two limits; e.g. limits 1.0 and 2.0 require
                        // |deltaY| > 1.5.
                        GuideDCAxis = true;
                    }
                    else
                    {
                        GuideDCAxis = false;
                    }
                }
                else
                {
                    GuideDCAxis = true;
                }
            }
            // ComputePulse writes into lastARPulse and lastDCPulse by ref, so UpdateStatistics
            // later sees this frame's pulses and their regresionList.
            this.ComputePulse(dT, GuideARAxis, deltaX, GuideDCAxis, deltaY, ref this.lastARPulse, ref this.lastDCPulse);
            // Each call adds one row, even when nothing is sent, with West and South stored
            // negative. UpdateStatistics reads the row back through lastGuideT and uses the same
            // index into mediciones.
            base.guidepulses.Add((this.lastARPulse.direction == ePulseDir.West) ? -this.lastARPulse.duration : this.lastARPulse.duration, (this.lastDCPulse.direction == ePulseDir.South) ? -this.lastDCPulse.duration : this.lastDCPulse.duration, dT * 60.0);
            // ePulseDir values are combined with bitwise OR, so one call can carry both an RA and
            // a Dec direction.
            if ((dir = this.lastARPulse.direction | this.lastDCPulse.direction) != ePulseDir.None)
            {
                // decSide changes only when a Dec pulse is actually sent.
                if (this.lastDCPulse.direction != ePulseDir.None)
                {
                    this.decSide = Math.Sign(deltaY);
                    base.lastDCPulseDir = this.lastDCPulse.direction;
                }
                base.updateStatistics = true;
                // Index of the row just added, which UpdateStatistics uses to find the pulse and
                // the position at the moment it was sent.
                base.lastGuideT = base.guidepulses.Count - 1;
                // Calibrate compares later frames against this send time.
                base.lastguide = new TimeSpan(DateTime.Now.Ticks);
                base.guider.PulseGuide(dir, this.lastARPulse.duration, this.lastDCPulse.duration);
            }
            if ((dir != ePulseDir.None) && (base.debugMessage != null))
            {
                base.debugMessage(this.strDebug);
            }
            return dir;
        }

        /// <summary>
        /// Turns the RA and Dec errors into pulses. Direction and duration are cleared first, so an
        /// axis that fails its tests returns None with duration 0. Dec Gain is pulse per
        /// displacement and multiplies deltaY, while RA Gain is displacement per pulse and divides
        /// deltaX.
        /// </summary>
        protected override void ComputePulse(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY, ref pulseInfo pulseRA, ref pulseInfo pulseDec)
        {
            double pulse = 0.0;
            double sign = 1.0;
            double guideDCLMinus = base.options.GuideDCLMinus;
            double guideDCLPlus = base.options.GuideDCLPlus;
            double guideARL = base.options.GuideARL;
            pulseDec.direction = ePulseDir.None;
            pulseDec.duration = 0;
            pulseRA.direction = ePulseDir.None;
            pulseRA.duration = 0;
            // Dec is corrected only beyond its dead band, and only on a side whose option is
            // enabled: GuideDCPAxis for positive errors, GuideDCMAxis for negative ones.
            if (GuideDCAxis && ((base.options.GuideDCPAxis && (deltaY > guideDCLPlus)) || (base.options.GuideDCMAxis && (deltaY < -guideDCLMinus))))
            {
                // A Dec list is chosen by matching deltaY's sign to the sign of that list's summed
                // displacement. Gain = summed pulse / summed displacement; e.g. 3000 / 15 = 200,
                // so deltaY 2 gives 400 before aggressivity. sign takes the sign of the list's
                // summed pulse.
                if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecP.dX.Sum))
                {
                    sign = Math.Sign((double) ((deltaY * this.infoGuideDecP.dT.Sum) / this.infoGuideDecP.dX.Sum));
                    // After a South pulse, a correction from the DecP list becomes a fixed pulse
                    // of GuideBacklashDCValue (Gain 0). It is marked list 2 so that
                    // UpdateStatistics does not learn from it.
                    if ((this.lastDCPulseDir == ePulseDir.South) && (base.options.GuideBacklashDCValue > base.options.GuideMinPulseDec))
                    {
                        pulseDec.Gain = 0.0;
                        pulseDec.Offset = base.options.GuideBacklashDCValue;
                        this.strDebug = this.strDebug + "\r\npulse DecP BACKLASH: " + base.options.GuideBacklashDCValue.ToString("F0");
                        pulseDec.regresionList = 2;
                    }
                    else
                    {
                        pulseDec.Gain = this.infoGuideDecP.dT.Sum / this.infoGuideDecP.dX.Sum;
                        pulseDec.Offset = 0.0;
                        this.strDebug = this.strDebug + "\r\npulse DecP: deltaY * " + pulseDec.Gain.ToString("F2") + " + " + pulseDec.Offset.ToString("F2");
                        pulseDec.regresionList = 1;
                    }
                }
                else if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecM.dX.Sum))
                {
                    sign = Math.Sign((double) ((deltaY * this.infoGuideDecM.dT.Sum) / this.infoGuideDecM.dX.Sum));
                    // The mirror case: after a North pulse, a correction from the DecM list is the
                    // fixed backlash pulse, marked list 4.
                    if ((this.lastDCPulseDir == ePulseDir.North) && (base.options.GuideBacklashDCValue > base.options.GuideMinPulseDec))
                    {
                        pulseDec.Gain = 0.0;
                        pulseDec.Offset = base.options.GuideBacklashDCValue;
                        pulseDec.regresionList = 4;
                        this.strDebug = this.strDebug + "\r\npulse DecM BACKLASH: " + base.options.GuideBacklashDCValue.ToString("F0");
                    }
                    else if (Math.Sign(deltaY) == Math.Sign(this.infoGuideDecM.dX.Sum))
                    {
                        pulseDec.Gain = this.infoGuideDecM.dT.Sum / this.infoGuideDecM.dX.Sum;
                        pulseDec.Offset = 0.0;
                        pulseDec.regresionList = 3;
                        this.strDebug = this.strDebug + "\r\npulse DecM: deltaY * " + pulseDec.Gain.ToString("F2") + " + " + pulseDec.Offset.ToString("F2");
                    }
                }

                // When neither list's summed displacement has deltaY's sign, Gain, Offset and
                // regresionList keep the values pulseDec held from the previous call, and sign
                // stays 1.
                pulse = sign * Math.Abs((double) (((deltaY * pulseDec.Gain) + pulseDec.Offset) * base.options.GuideDCAggressivity));
                if (base.options.GuideInvertDCAxis)
                {
                    pulse *= -1.0;
                }
                // Pulses shorter than GuideMinPulseDec are dropped rather than raised to the
                // minimum, so small errors send nothing.
                if (Math.Abs(pulse) < base.options.GuideMinPulseDec)
                {
                    pulse = 0.0;
                }
                if (pulse != 0.0)
                {
                    pulseDec.direction = (pulse > 0.0) ? ePulseDir.North : ePulseDir.South;
                    pulse = Math.Abs(pulse);
                    // Clamped to GuideMaxPulseDec and rounded; e.g. 1234.6 with a maximum of 1000
                    // gives 1000.
                    pulseDec.duration = (int) Math.Round(Math.Min(base.options.GuideMaxPulseDec, Math.Abs(pulse)));
                    this.strDebug = this.strDebug + " : " + pulseDec.duration.ToString("F0") + ((pulseDec.direction == ePulseDir.North) ? "N" : "S");
                }
            }
            // RA needs both the caller's flag and the GuideARAxis option, plus an error beyond
            // GuideARL.
            if ((GuideARAxis && base.options.GuideARAxis) && (Math.Abs(deltaX) > guideARL))
            {
                // The East list is used when deltaX's sign matches its summed displacement; any
                // other case, including a zero sum, falls to the West list.
                if (Math.Sign(deltaX) == Math.Sign(this.infoGuideARP.dX.Sum))
                {
                    pulseRA.Gain = this.infoGuideARP.dX.Sum / this.infoGuideARP.dT.Sum;
                    sign = Math.Sign(pulseRA.Gain);
                    pulseRA.Offset = 0.0;
                    pulseRA.regresionList = 5;
                    this.strDebug = this.strDebug + "\r\npulse ARP: deltaX * " + (1.0 / pulseRA.Gain).ToString("F2");
                }
                else
                {
                    pulseRA.Gain = this.infoGuideARM.dX.Sum / this.infoGuideARM.dT.Sum;
                    sign = Math.Sign(pulseRA.Gain);
                    pulseRA.Offset = 0.0;
                    pulseRA.regresionList = 6;
                    this.strDebug = this.strDebug + "\r\npulse ARM: deltaX * " + (1.0 / pulseRA.Gain).ToString("F2");
                }
                // longTermRASamples / longTermAR is the inverse of the mean pulse-per-displacement
                // ratio. E.g. Gain 0.02, 25 samples and longTermAR 1000 give 0.9·0.02 + 0.1·0.025
                // = 0.0205.
                if (this.longTermRASamples > this.ltsamples)
                {
                    pulseRA.Gain = ((1.0 - this.ltHystieresis) * pulseRA.Gain) + (((this.ltHystieresis * sign) * this.longTermRASamples) / this.longTermAR);
                }
                // A positive pulse means East; GuideInvertARAxis flips it.
                pulse = (sign * Math.Sign(deltaX)) * Math.Abs((deltaX / pulseRA.Gain) * base.options.GuideARAggressivity);
                if (base.options.GuideInvertARAxis)
                {
                    pulse *= -1.0;
                }
                if (Math.Abs(pulse) < base.options.GuideMinPulseRA)
                {
                    pulse = 0.0;
                }

                if (pulse != 0.0)
                {
                    pulseRA.direction = (pulse > 0.0) ? ePulseDir.East : ePulseDir.West;
                    pulse = Math.Abs(pulse);
                    // Clamped to GuideMaxPulseRA and rounded to a whole number.
                    pulseRA.duration = (int) Math.Round(Math.Min(base.options.GuideMaxPulseRA, pulse));
                    this.strDebug = this.strDebug + " : " + pulseRA.duration.ToString("F0") + ((pulseRA.direction == ePulseDir.East) ? "E" : "W");
                }
            }
        }

        /// <summary>
        /// Prepares a fresh calibration. It must run before Calibrate, which uses the arrays
        /// allocated here.
        /// </summary>
        public override void InitCalibration()
        {
            this.calibcomplete = false;
            // Puts the mount at the eMoveRate.Slew rate for the calibration pulses.
            base.guider.SetGuideRates(eMoveRate.Slew);
            base.guidepulses.Reset();

            this.pls = new double[] { 100.0, 100.0 };
            this.pulseTAxis = new double[] { base.options.GuideCalibPulseRA, base.options.GuideCalibPulseDec };
            this.bk = base.options.GuideBacklashDCValue;
            this.loopCount = new double[] { base.options.GuideRACalibCicles, base.options.GuideDecCalibCicles };
            this.currentLoop = new int[2];
            this.pulseAxisDir = new double[2][];
            // RA steps East then West and Dec North then South, per the codes Calibrate tests.
            this.pulseAxisDir[0] = new double[] { 2.0, 3.0 };
            this.pulseAxisDir[1] = new double[] { 0.0, 1.0 };
            this.currentDir = new int[2];
            this.factTAxis = new double[2][];
            // Six unit multipliers: each pulse on an axis has the base length, sent six times per
            // direction.
            this.factTAxis[0] = new double[] { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
            this.factTAxis[1] = new double[] { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
            this.currentTMult = new int[2];
            this.debugString = new string[] { "", "" };

            // pls ends as zeros, so the first Calibrate frame waits only GuideReadLapse after
            // lastguide.
            this.pls = new double[] { 0, 0 };
            this.start = new double[] { 0, 0 };
            // An axis with zero configured cycles is finished from the start.
            this.axisEnd = new bool[] { options.GuideRACalibCicles == 0, options.GuideDecCalibCicles == 0 };
            this.send = false;
            infoGuideARP.Reset();
            infoGuideARM.Reset();
            infoGuideDecP.Reset();
            infoGuideDecM.Reset();

            this.decSw = false;
            lstBk = new DiscreteSamples();
            // Charge pulses are therefore 1000 and backlash steps 500.
            this.mbk = 500;
            this.lastDCPulseDir = ePulseDir.South;
            // Calibrate handles calibInit on its next accepted frame.
            this.calibState = eCalibState.calibInit;
        }

        /// <summary>
        /// Handles one measured frame of calibration and returns the direction of any pulse sent.
        /// dAR and dDC feed the regression lists, and dY feeds the charge and backlash stages.
        /// endCalib is set when both axes finish, and resetRefPoint when charging ends without a
        /// backlash measurement.
        /// </summary>
        public override ePulseDir Calibrate(double dT, double dAR, double dDC, double dX, double dY, ref bool endCalib, ref bool resetRefPoint)
        {
            ePulseDir dir = ePulseDir.None;
            double lpls = 0.0;
            double ldec = 0.0;
            System.DateTime now = DateTime.Now;
            TimeSpan nowSpan = new TimeSpan(now.Ticks);
            // While the mount is guiding, or within the longer pls plus GuideReadLapse of
            // lastguide, the frame is only logged as a zero row. send is not toggled here, so the
            // send/measure alternation resumes on the next usable frame.
            if (this.guider.IsGuiding || (nowSpan.Subtract(this.lastguide).TotalMilliseconds < (Math.Max(this.pls[0], this.pls[1]) + this.options.GuideReadLapse)))
            {
                this.guidepulses.Add(0.0, 0.0, dT);
                return ePulseDir.None;
            }
            // true means this frame sends a pulse; false means it measures the previous one.
            this.send = !this.send;
            // The checked context makes integer overflow and out-of-range double-to-int casts
            // throw OverflowException instead of wrapping.
            checked { 
            switch (this.calibState)
            {
                case eCalibState.calibInit:
                    // Flipping send back makes the next accepted frame a send frame.
                    this.send = !this.send;
                    this.start[1] = dY;
                    this.calibState = (options.GuideDecCalibCicles > 0) ? eCalibState.chargeBacklash : eCalibState.calibRegression;
                    // The charge goes South when backlash will be measured, since measurement then
                    // pulses North; otherwise it goes North.
                    this.lastDCPulseDir = (this.options.GuideCalibBacklash) ? ePulseDir.South : ePulseDir.North;
                    break;

                case eCalibState.chargeBacklash:
                    // Each send frame adds another 1000-unit pulse. pls[1] keeps growing, so the
                    // wait before following frames grows by the same amount.
                    if (this.send)
                    {
                        this.lastguide = new TimeSpan(DateTime.Now.Ticks);
                        this.guider.PulseGuide(this.lastDCPulseDir,  mbk *2);
                        this.pls[1] += mbk * 2;
                        ldec = mbk * 2;
                        this.debugString[1] = "Charging Dec axis to south: pulse " +(mbk * 2).ToString();
                        if (debugMessage != null)
                        {
                            debugMessage(debugString[1]);
                        }
                    }
                    else if (Math.Abs((double)(this.start[1] - dY)) >= 3.0)
                    {
                        // Reached once Dec has moved at least 3 from the calibInit position; e.g.
                        // start 10.0 and dY 6.8 give 3.2 and end charging.
                        this.pls[1] = 0.0;
                        this.infoBk = new DiscreteSamples();
                        this.infoBk.Reset();
                        this.samplesBk = new DiscreteSamples();
                        this.samplesBk.Reset();

                        // With backlash measurement, pulses then go North. Without it, regression
                        // starts directly and resetRefPoint asks the caller for a new reference.
                        if (this.options.GuideCalibBacklash)
                        {
                            this.lastDCPulseDir = ePulseDir.North;
                            this.calibState = eCalibState.calibBacklash;
                        }
                        else
                        {
                            this.calibState = eCalibState.calibRegression;
                            this.axisEnd[0] = this.options.GuideRACalibCicles == 0;
                            this.axisEnd[1] = this.options.GuideDecCalibCicles == 0;
                            resetRefPoint = true;
                        }
                    }
                    break;

                case eCalibState.calibBacklash:
                    // Measure frame: samplesBk gets the cumulative North pulse and the
                    // displacement since the first reference, while val is the displacement from
                    // this step alone.
                    if (!this.send)
                    {
                        this.samplesBk.Add(pls[1], start[0] - dY);
                        double val = start[1] - dY;

                        // Needs three earlier steps. samplesBk is one entry ahead of infoBk, so
                        // samplesBk index i+1 is the total after the step following i, up to the
                        // current one.
                        if (infoBk.Count > 2)
                        {
                            int nn=0;
                            for(int i = infoBk.Count-3; i < infoBk.Count; i++)
                            {
                                if(Math.Sign(infoBk.dT[i]) == Math.Sign(val) && 
                                    Math.Abs(samplesBk.dT[i+1])>=Math.Abs(samplesBk.dT[i]))
                                {
                                    nn++;
                                }
                            }
                            // When all three earlier steps moved the same way as this one without
                            // the total shrinking, the rounded magnitude of the Offset of a fit
                            // over the last four samplesBk points becomes GuideBacklashDCValue.
                            if(nn == 3)
                            {
                                lstBk.Reset();
                                for(int i = samplesBk.Count-4; i < samplesBk.Count; i++)
                                {
                                    lstBk.Add(samplesBk.dX[i], samplesBk.dT[i]);
                                }
                                int dbk = (int)(Math.Abs(Math.Round(lstBk.Offset,0)));
                                // A zero result leaves the stage running, and the next measure
                                // frame tests again.
                                if(dbk>0)
                                {
                                    options.GuideBacklashDCValue = dbk;

                                    pls[0] = 0;
                                    pls[1] = 0;
                                    start[0] = dAR;
                                    start[1] = dDC;
                                    axisEnd[0] = options.GuideRACalibCicles == 0;
                                    axisEnd[1] = options.GuideDecCalibCicles == 0;
                                    // With send false, the next accepted frame toggles it to true
                                    // and sends the first regression pulse.
                                    send = false;
                                    calibState = eCalibState.calibRegression;
                                }
                            }
                        }
                        // Appended after the test, so the test sees only earlier steps.
                        infoBk.Add(pls[1], val);
                        break;
                    }
                    // Send frame of the backlash stage: the first keeps its position in start[0]
                    // as the fixed reference, each one stores start[1] for its step, then a
                    // 500-unit North pulse goes out.
                    if (samplesBk.Count == 0)
                    {
                        start[0] = dY;
                    }
                    start[1] = dY;
                    this.lastguide = new TimeSpan(DateTime.Now.Ticks);
                    this.guider.PulseGuide(ePulseDir.North, mbk);
                    this.pls[1] += mbk;
                    ldec = mbk;
                    this.debugString[1] = "Calibrating backlash: " + this.pls[1].ToString();
                    if (this.debugMessage != null)
                    {
                        this.debugMessage(this.debugString[1]);
                    }
                    break;
                // Regression stage: measure frames record samples and advance the counters, and
                // send frames emit the next pulses.
                default:
                    if (!this.send)
                    {
                        int axis;
                        // RA samples go to the East or West list by the direction just sent, with
                        // West pulses stored negative and displacement as start minus now.
                        if (!this.axisEnd[0])
                        {
                        if (this.lastARPulseDir == ePulseDir.East)
                        {
                            this.infoGuideARP.Add(this.start[0] - dAR, this.pls[0]);
                            this.debugString[0] = "  East pls: " + this.pls[0].ToString() + " dAR: " + (this.start[0] - dAR).ToString();
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[0]);
                            }
                        }
                        else
                        {
                            this.infoGuideARM.Add(this.start[0] - dAR, -this.pls[0]);
                            this.debugString[0] = "  West pls: -" + this.pls[0].ToString() + " dAR: " + (this.start[0] - dAR).ToString();
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[0]);
                            }
                        }
                        }
                        if (!this.axisEnd[1])
                        {
                            // Dec runs alongside RA only with GuideDualAxis; otherwise it waits
                            // until RA is finished.
                            if (this.axisEnd[0] || this.options.GuideDualAxis)
                            {
                                if (this.lastDCPulseDir == ePulseDir.North)
                                {
                                    this.infoGuideDecP.Add(this.start[1] - dDC, this.pls[1]);
                                    this.debugString[1] = "  North pls: " + this.pls[1].ToString() + " dDC: " + (this.start[1] - dDC).ToString();
                                    if (this.debugMessage != null)
                                    {
                                        this.debugMessage(this.debugString[1]);
                                    }
                                }
                                else
                                {
                                    infoGuideDecM.Add(this.start[1] - dDC, -this.pls[1]);
                                    this.debugString[1] = "  South pls: -" + this.pls[1].ToString() + " dDC: " + (this.start[1] - dDC).ToString();
                                    if (this.debugMessage != null)
                                    {
                                        this.debugMessage(this.debugString[1]);
                                    }
                                }
                            }
                        }
                        // Dec is advanced before RA, so in single-axis mode the frame that
                        // finishes RA does not also advance Dec's counters.
                        for (axis = 1; axis >= 0; axis--)
                        {
                            if (!this.axisEnd[axis])
                            {
                                if ((axis == 0) || ((axis == 1) && (this.options.GuideDualAxis || this.axisEnd[0])))
                                {
                                    // Each measure frame moves to the next multiplier; after six,
                                    // the direction switches.
                                    if (++this.currentTMult[axis] >= this.factTAxis[axis].GetLength(0))
                                    {
                                        this.currentTMult[axis] = 0;
                                        // Before Dec switches direction, a takeup pulse is
                                        // prepared toward the coming phase; e.g. after North
                                        // pulses (code 0) it goes South. pls[1] becomes
                                        // GuideBacklashDCValue + 1000 so that the next frame waits
                                        // for it.
                                        if ((axis == 1) && !this.axisEnd[1])
                                        {
                                            this.pls[0] = 0.0;
                                            this.pls[1] = this.options.GuideBacklashDCValue + 0x3e8;
                                            if (this.pulseAxisDir[1][this.currentDir[1]] == 0.0)
                                            {
                                                dir = ePulseDir.South;
                                                this.debugString[1] = "  BACKLASH Pulse South: " + this.options.GuideBacklashDCValue.ToString();
                                                ldec = this.options.GuideBacklashDCValue;
                                            }
                                            else
                                            {
                                                dir = ePulseDir.North;
                                                this.debugString[1] = "  BACKLASH Pulse North: " + this.options.GuideBacklashDCValue.ToString();
                                                ldec = -this.options.GuideBacklashDCValue;
                                            }
                                            if (this.debugMessage != null)
                                            {
                                                this.debugMessage(this.debugString[1]);
                                            }
                                            this.lastDCPulseDir = dir;
                                            lpls = 0.0;
                                            this.lastARPulseDir = ePulseDir.None;
                                            this.lastguide = new TimeSpan(DateTime.Now.Ticks);
                                        }
                                        // Both directions done completes one cycle, and axisEnd is
                                        // set once currentLoop reaches loopCount. E.g. two cycles
                                        // give 12 East and 12 West samples.
                                        if (++this.currentDir[axis] > 1)
                                        {
                                            this.currentDir[axis] = 0;
                                            this.axisEnd[axis] = ++this.currentLoop[axis] >= this.loopCount[axis];
                                        }
                                        // The takeup pulse is sent only while Dec has cycles left,
                                        // lasting GuideBacklashDCValue + 1000 with no RA part.
                                        if ((axis == 1) && !this.axisEnd[axis])
                                        {
                                            this.guider.PulseGuide(dir, 0, this.options.GuideBacklashDCValue + 0x3e8);
                                        }
                                    }
                                }
                            }
                        }
                        // Both axes finished: flags are raised and SaveCalib writes the samples.
                        if (this.axisEnd[0] && this.axisEnd[1])
                        {
                            endCalib = true;
                            this.calibcomplete = true;
                            this.dataloaded = true;
                            this.SaveCalib();
                        }
                    }
                    else
                    {
                    // Send frame: positions taken now are the references for the next measure
                    // frame.
                    this.start[0] = dAR;
                    this.start[1] = dDC;
                    this.pls[0] = 0.0;
                    this.pls[1] = 0.0;
                    this.lastARPulseDir = ePulseDir.None;
                    this.lastDCPulseDir = ePulseDir.None;
                    if (!this.axisEnd[0])
                    {
                        // Pulse length is the configured base times the current multiplier.
                        this.pls[0] = this.pulseTAxis[0] * this.factTAxis[0][this.currentTMult[0]];
                        if (this.pulseAxisDir[0][this.currentDir[0]] == 2.0)
                        {
                            this.lastARPulseDir = ePulseDir.East;
                            this.debugString[0] = "pulse axis East : " + this.pls[0];
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[0]);
                            }
                        }
                        else
                        {
                            this.lastARPulseDir = ePulseDir.West;
                            this.debugString[0] = "pulse axis West : " + this.pls[0];
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[0]);
                            }
                        }
                    }
                    // Dec pulses under the same rule that governs its recording on measure frames.
                    if (!this.axisEnd[1] && (this.axisEnd[0] || this.options.GuideDualAxis))
                    {
                        this.pls[1] = this.pulseTAxis[1] * this.factTAxis[0][this.currentTMult[1]];
                        if (this.pulseAxisDir[1][this.currentDir[1]] == 0.0)
                        {
                            this.lastDCPulseDir = ePulseDir.North;
                            this.debugString[1] = "pulse axis North : " + this.pls[1];
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[1]);
                            }
                        }
                        else
                        {
                            this.lastDCPulseDir = ePulseDir.South;
                            this.debugString[1] = "pulse axis South : -" + this.pls[1];
                            if (this.debugMessage != null)
                            {
                                this.debugMessage(this.debugString[1]);
                            }
                        }
                    }
                    // Combined flags; both axes can pulse in one call with their own durations.
                    dir = this.lastDCPulseDir | this.lastARPulseDir;
                    lpls = this.pls[0];
                    ldec = this.pls[1];
                    if (dir != ePulseDir.None)
                    {
                        this.lastguide = new TimeSpan(DateTime.Now.Ticks);
                        this.guider.PulseGuide(dir, (int)Math.Abs(this.pls[0]), (int)Math.Abs(this.pls[1]));
                    }
                    }
                    break;
            }
            }
            // Each accepted frame logs one row with the lengths in lpls and ldec, which are zero
            // when nothing was sent.
            this.guidepulses.Add(lpls, ldec, dT);
            return dir;
        }

        /// <summary>
        /// Clearing decSide means the next Dec correction is judged by the half-band rule in
        /// Autoguide.
        /// </summary>
        public override void ResetGuiding()
        {
            this.decSide = 0;
        }

        /// <summary>
        /// Writes the settings, mode and every sample to calibdata.dat beside the executable, and
        /// File.CreateText replaces any existing file. Each sample line holds the list tag, pulse
        /// and displacement; the last four lines give each list's Gain and Offset.
        /// </summary>
        private void SaveCalib()
        {
            string path = Path.GetDirectoryName(Application.ExecutablePath) + @"\calibdata.dat";
            using (StreamWriter writer = File.CreateText(path))
            {
                writer.WriteLine("Calibration RA cycles:" + this.options.GuideRACalibCicles.ToString("F0"));
                writer.WriteLine("Calibration RA pulse:" + this.options.GuideCalibPulseRA.ToString("F0"));
                writer.WriteLine("Calibration Dec cycles:" + this.options.GuideDecCalibCicles.ToString("F0"));
                writer.WriteLine("Calibration Dec pulse:" + this.options.GuideCalibPulseDec.ToString("F0"));
                writer.WriteLine("Calibration Bk:" + this.options.GuideBacklashDCValue.ToString("F0"));
                if (this.options.GuideDualAxis)
                {
                    writer.WriteLine("Dual axis calibration");
                }
                else
                {
                    writer.WriteLine("Single axis calibration");
                }
                for (int i = 0; i < this.infoGuideDecP.Count; i++)
                {
                    writer.WriteLine("DecP\t" + this.infoGuideDecP.dT[i].ToString("F2") + "\t" + this.infoGuideDecP.dX[i].ToString("F2"));
                }
                for (int j = 0; j < this.infoGuideDecM.Count; j++)
                {
                    writer.WriteLine("DecM\t" + this.infoGuideDecM.dT[j].ToString("F2") + "\t" + this.infoGuideDecM.dX[j].ToString("F2"));
                }
                for (int k = 0; k < this.infoGuideARM.Count; k++)
                {
                    writer.WriteLine("ARM\t" + this.infoGuideARM.dT[k].ToString("F2") + "\t" + this.infoGuideARM.dX[k].ToString("F2"));
                }
                for (int m = 0; m < this.infoGuideARP.Count; m++)
                {
                    writer.WriteLine("ARP\t" + this.infoGuideARP.dT[m].ToString("F2") + "\t" + this.infoGuideARP.dX[m].ToString("F2"));
                }
                writer.WriteLine(" * R.A.+:  Gain = " + this.infoGuideARP.Gain.ToString("F6") + ", Offset = " + this.infoGuideARP.Offset.ToString("F6"));
                writer.WriteLine(" * R.A.-:  Gain = " + this.infoGuideARM.Gain.ToString("F6") + ", Offset = " + this.infoGuideARM.Offset.ToString("F6"));
                writer.WriteLine(" * Dec+:   Gain = " + this.infoGuideDecP.Gain.ToString("F6") + ", Offset = " + this.infoGuideDecP.Offset.ToString("F6"));
                writer.WriteLine(" * Dec-:   Gain = " + this.infoGuideDecM.Gain.ToString("F6") + ", Offset = " + this.infoGuideDecM.Offset.ToString("F6"));
                writer.Close();
            }
        }

        private void PurgeList(DiscreteSamples list)
        {
            // If the sum is 0, every sample with a nonzero displacement is removed.
            int side = Math.Sign(list.dX.Sum);
            checked
            {
                // Walks backward so RemoveAt does not shift entries not yet visited; dX and dT are
                // removed together to keep pairs aligned.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (Math.Sign(list.dX[i]) != side)
                    {
                        list.dX.RemoveAt(i);
                        list.dT.RemoveAt(i);
                    }
                }
                list.ResetStatistics();
            }
        }

        /// <summary>
        /// Measures what the last pulse did: diff is the position at lastGuideT minus the newest
        /// position, and pulse is the signed length stored in that row.
        /// </summary>
        public override void UpdateStatistics()
        {
            string str = "";
            int newest = base.mediciones.Count - 1;
            if (this.lastARPulse.direction != ePulseDir.None)
            {
                double diffX = base.mediciones.dX[this.lastGuideT] - base.mediciones.dX[newest];
                double pulseX = base.guidepulses.dX[this.lastGuideT];
                // Rows without an RA pulse, and moves within GuideARL, are ignored. E.g. pulse 300
                // over diff 1.5 adds 200 to longTermAR, and after more than 20 samples GuideARK
                // becomes the mean ratio.
                if ((pulseX != 0.0) && (Math.Abs(diffX) > base.options.GuideARL))
                {
                    double ratioX = Math.Abs((double) (pulseX / diffX));
                    this.longTermAR += ratioX;
                    this.longTermRASamples++;
                    if (this.longTermRASamples > this.ltsamples)
                    {
                        base.options.GuideARK = this.longTermAR / this.longTermRASamples;
                    }
                    // A sample joins only the list its pulse came from, while that list holds
                    // fewer than 40. Its pulse sign and displacement sign must match the list, and
                    // its displacement must be smaller than the list's largest (ARP) or most
                    // negative (ARM) one.
                    if (this.allowUpdate)
                    {
                        if (this.lastARPulse.regresionList == 5)
                        {
                            if (((this.infoGuideARP.Count < MAXREGUPDATE) && (pulseX > 0.0)) && ((Math.Abs(diffX) < Math.Abs(this.infoGuideARP.dX.Max)) && (Math.Sign(diffX) == Math.Sign(this.infoGuideARP.dX.Sum))))
                            {
                                this.infoGuideARP.Add(diffX, pulseX);
                                str = str + "\tUpdate ARP(pls=" + pulseX.ToString("F0") + ", diff=" + diffX.ToString("F1") + ")\r\n";
                            }
                        }
                        else if (((this.lastARPulse.regresionList == 6) && (this.infoGuideARM.Count < MAXREGUPDATE)) && (((pulseX < 0.0) && (Math.Abs(diffX) < Math.Abs(this.infoGuideARM.dX.Min))) && (Math.Sign(diffX) == Math.Sign(this.infoGuideARM.dX.Sum))))
                        {
                            this.infoGuideARM.Add(diffX, pulseX);
                            str = str + "\tUpdate ARM(pls=" + pulseX.ToString("F0") + ", diff=" + diffX.ToString("F1") + ")\r\n";
                        }
                    }
                }
            }
            if (this.lastDCPulse.direction != ePulseDir.None)
            {
                double diffY = base.mediciones.dY[this.lastGuideT] - base.mediciones.dY[newest];
                double pulseY = base.guidepulses.dY[this.lastGuideT];
                // The Dec threshold is the smaller of the two dead-band limits.
                if ((pulseY != 0.0) && (Math.Abs(diffY) > Math.Min(base.options.GuideDCLMinus, base.options.GuideDCLPlus)))
                {
                    double ratioY = Math.Abs((double) (pulseY / diffY));
                    this.longTermDec += ratioY;
                    this.longTermDecSamples++;
                    if (this.longTermDecSamples > this.ltsamples)
                    {
                        base.options.GuideDCK = this.longTermDec / this.longTermDecSamples;
                    }
                    if (this.allowUpdate)
                    {
                        if (this.lastDCPulse.regresionList == 1)
                        {
                            if (((this.infoGuideDecP.Count < MAXREGUPDATE) && (pulseY > 0.0)) && ((Math.Abs(diffY) < Math.Abs(this.infoGuideDecP.dX.Max)) && (Math.Sign(diffY) == Math.Sign(this.infoGuideDecP.dX.Sum))))
                            {
                                this.infoGuideDecP.Add(diffY, pulseY);
                                str = str + "\tUpdate DecP(pls=" + pulseY.ToString("F0") + ", diff=" + diffY.ToString("F1") + ")\r\n";
                            }
                        }
                        else if (this.lastDCPulse.regresionList != 2)
                        {
                            // Backlash pulses are skipped: list 2 explicitly, and list 4 matches
                            // neither branch.
                            if (this.lastDCPulse.regresionList == 3)
                            {
                                if (((this.infoGuideDecM.Count < MAXREGUPDATE) && (pulseY < 0.0)) && ((Math.Abs(diffY) < Math.Abs(this.infoGuideDecM.dX.Min)) && (Math.Sign(diffY) == Math.Sign(this.infoGuideDecM.dX.Sum))))
                                {
                                    this.infoGuideDecM.Add(diffY, pulseY);
                                    str = str + "\tUpdate DecM(pls=" + pulseY.ToString("F0") + ", diff=" + diffY.ToString("F1") + ")\r\n";
                                }
                            }
                        }
                    }
                }
            }
            // An empty report becomes a line break, so debugMessage receives a nonempty string.
            if (str == "")
            {
                str = str + "\r\n";
            }
            if (base.debugMessage != null)
            {
                base.debugMessage(str);
            }
            // Lowers the flag that Autoguide raised.
            base.updateStatistics = false;
        }

        /// <summary>
        /// Puts both Dec lists on one line. It averages their Gain and Offset, rewrites each
        /// displacement as gain × pulse + offset, then calls ResetStatistics. E.g. gains 0.004 and
        /// 0.006 with offset 0 give a 200 pulse a displacement of 1.0.
        /// </summary>
        private void NormalizeDecList()
        {
            double gain = (this.infoGuideDecP.Gain + this.infoGuideDecM.Gain) / 2.0;
            double offset = (this.infoGuideDecP.Offset + this.infoGuideDecM.Offset) / 2.0;
            for (int i = 0; i < this.infoGuideDecP.Count; i++)
            {
                this.infoGuideDecP.dX[i] = (gain * this.infoGuideDecP.dT[i]) + offset;
            }
            this.infoGuideDecP.ResetStatistics();
            for (int j = 0; j < this.infoGuideDecM.Count; j++)
            {
                this.infoGuideDecM.dX[j] = (gain * this.infoGuideDecM.dT[j]) + offset;
            }
            this.infoGuideDecM.ResetStatistics();
        }
    }
}
