/*
 * PIDAutoguiding turns per-frame position errors into guide pulses with one PID controller per
 * axis. Autoguide may first veto the Dec correction from recent dY history, then calls
 * ComputePulse, logs the signed pulses and sends one combined PulseGuide command. Calibrate feeds
 * samples into guidecalib and, every calibsamples samples, resets the RA and Dec dead bands from
 * their RMS. It keeps guiding until the trend angle or sample count ends calibration. The
 * calibcomplete flag is shared: InitCalibration clears it and ResetGuiding sets it.
 */
using System;
using System.Linq;

using RENLALIO.Telescope.Interfaces;

namespace RENLALIO.ValsaRio
{
    public class PIDAutoguiding : AutoguidingBase, IDisposable
    {

        #region Private members

        /// <summary>
        /// While false, ComputePulse emits no Dec pulse, so guiding during calibration moves only
        /// the RA axis.
        /// </summary>
        protected bool calibcomplete = false;
        /// <summary>
        /// Thresholds are recomputed every 20 samples, and calibration is forced to end after more
        /// than 160 samples.
        /// </summary>
        protected int calibsamples = 20;

        protected Measures guidecalib = new Measures();

        protected PID pidAR;
        protected PID pidDC;

        bool backlashRA = false;
        bool backlashDC = false;
        #endregion

        #region Constructor/destructor

        public PIDAutoguiding()
        {
            // The integral term of both controllers is bounded to [-10, 10].
            pidAR = new PID();
            pidAR.MinI = -10;
            pidAR.MaxI = 10;
            pidDC = new PID();
            pidDC.MinI = -10;
            pidDC.MaxI = 10;
        }

        ~PIDAutoguiding()
        {
            guidecalib.Dispose();
        }

        #endregion

        #region Autogudind methods

        /// <summary>
        /// Enables Dec pulses and clears both controllers' accumulated PID state.
        /// </summary>
        public override void ResetGuiding()
        {
            calibcomplete = true;
            pidAR.Reset();
            pidDC.Reset();
        }


        public override ePulseDir Autoguide(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY)
        {
            backlashDC = false;
            backlashRA = false;

            // Needs at least five stored measurements before the recent Dec history is checked.
            if (options.GuideDecResist > 0 && mediciones.Count - 1 > 3)
            {
                //Si el registro es positivo puede indicar que lo estamos haciendo mal...
                int m = mediciones.Count - 1;
                int m1;
                double ldY = mediciones.dY[m];
                double ldY1 = 0;
                // Sums up to GuideDecResist previous dY values but always divides by
                // GuideDecResist. For example, with Count=6 and a resist of 3, it sums samples 4,
                // 3 and 2 and divides by 3.
                for (m1 = m - 1; m1 > Math.Max(0, m - options.GuideDecResist - 1); m1--)
                    ldY1 += mediciones.dY[m1];
                ldY1 = ldY1 / options.GuideDecResist;
                // Dec stays enabled unless the newest error is both smaller than, and opposite in
                // sign to, the recent average.
                GuideDCAxis = GuideDCAxis && (Math.Abs(ldY) > Math.Abs(ldY1) || Math.Sign(ldY) == Math.Sign(ldY1));
            }

            ComputePulse(dT, GuideARAxis, deltaX, GuideDCAxis, deltaY, ref lastARPulse, ref lastDCPulse);

            // West and South pulses are logged as negative durations, so each axis keeps one
            // signed series.
            guidepulses.Add(lastARPulse.direction == ePulseDir.West ? -lastARPulse.duration : lastARPulse.duration,
                            lastDCPulse.direction == ePulseDir.South ? -lastDCPulse.duration : lastDCPulse.duration,
                            dT * 60);

            // Both axis directions are OR-ed so a single PulseGuide call can move RA and Dec
            // together.
            ePulseDir pulseDir = lastARPulse.direction | lastDCPulse.direction;

            if (pulseDir != ePulseDir.None)
            {
                // Keeps the last real Dec direction; ComputePulse compares against it to detect a
                // reversal.
                if (lastDCPulse.direction != ePulseDir.None)
                    lastDCPulseDir = lastDCPulse.direction;
                updateStatistics = true;
                lastGuideT = guidepulses.Count - 1;
                lastguide = new TimeSpan(DateTime.Now.Ticks);
                guider.PulseGuide(pulseDir, lastARPulse.duration, lastDCPulse.duration);
            }

            Console.WriteLine("---------");
            Console.WriteLine("PID AR: Error: " + deltaX.ToString("F2") + " P=" + pidAR.TermP.ToString("F2") + " I=" + pidAR.TermI.ToString("F2") + " D=" + pidAR.TermD.ToString("F2") + " pulse: " + lastARPulse.duration.ToString("F2"));
            Console.WriteLine("PID DC: Error: " + deltaY.ToString("F2") + " P=" + pidDC.TermP.ToString("F2") + " I=" + pidDC.TermI.ToString("F2") + " D=" + pidDC.TermD.ToString("F2") + " pulse: " + lastDCPulse.duration.ToString("F2"));

            return pulseDir;
        }

        /// <summary>
        /// Both outputs are zeroed first, so an axis inside its dead band sends nothing. getPID
        /// runs for both axes on every call, even when no pulse follows.
        /// </summary>
        protected override void ComputePulse(double dT, bool GuideARAxis, double deltaX,
                    bool GuideDCAxis, double deltaY, ref pulseInfo pulseRA, ref pulseInfo pulseDec)
        {
            int backlash = 0;
            pulseDec.direction = ePulseDir.None;
            pulseDec.duration = 0;
            pulseRA.direction = ePulseDir.None;
            pulseRA.duration = 0;
            double T = dT * 60;

            ePulseDir RApulse = ePulseDir.None;
            ePulseDir DCpulse = ePulseDir.None;
            int RAduration = 0;
            int DCduration = 0;
            double PID;

            double DCLMinus = options.GuideDCLMinus;
            double DCLPlus = options.GuideDCLPlus;
            double ARL = options.GuideARL;
            double DCKp = options.GuideDCK;
            double DCKi = options.GuideDCQ;
            pidDC.Kp = DCKp;
            pidDC.Ki = options.GuideDCQ;
            pidDC.Kd = options.GuideDCD;
            PID = pidDC.getPID(deltaY);
            // The Dec dead band can be asymmetric. With DCLPlus=0.4 and DCLMinus=0.1, a deltaY of
            // 0.3 gives no pulse while -0.2 does.
            if (calibcomplete && (GuideDCAxis) && (deltaY > DCLPlus || deltaY < -DCLMinus))
            {
                // Invierto el tiempo si así se ha especificado
                if (options.GuideInvertDCAxis) // se invierte la correccion
                    PID *= -1;
                // Decide a que direccion de semieje corresponde
                DCpulse = PID < 0 ? ePulseDir.South : ePulseDir.North;
                // multiplica el PID por la agresividad
                PID = Math.Abs(PID) * options.GuideDCAggressivity;
                // The value is already positive, so it is capped at GuideMaxPulseDec and rounded.
                // For example, PID -2.5 with aggressivity 100 gives 250, capped to 200 when the
                // maximum is 200.
                DCduration = Convert.ToInt32(Math.Abs(Math.Round(Math.Min(options.GuideMaxPulseDec, PID))));

                // A backlash is flagged only when the new Dec direction differs from the last
                // non-None one.
                if (options.GuideDCAggressivity > 0 && options.GuideBacklashDC && lastDCPulseDir != ePulseDir.None)
                    if (lastDCPulseDir != DCpulse)
                    {
                        backlashDC = true;
                        backlash = options.GuideBacklashDCValue;
                    }
                lastDCPulse.direction = DCpulse;
                pulseDec.direction = DCpulse;
                pulseDec.duration = DCduration;
            }
            else
                lastDCPulse.direction = ePulseDir.None;

            double ARKp = options.GuideARK;
            double ARKi = options.GuideARQ;
            // Aplica el algoritmo PID
            pidAR.Kp = ARKp;
            pidAR.Ki = options.GuideARQ;
            pidAR.Kd = options.GuideARD;
            PID = pidAR.getPID(deltaX);
            // The RA dead band is symmetric and, unlike Dec, does not wait for calibration to
            // complete.
            if ((GuideARAxis) && Math.Abs(deltaX) > ARL)
            {
                // Invierto el tiempo si así se ha especificado
                if (options.GuideInvertARAxis) // se invierte la correccion
                    PID *= -1;
                // Decide a que direccion de semieje corresponde
                RApulse = PID < 0 ? ePulseDir.West : ePulseDir.East;
                PID = Math.Abs(PID) * options.GuideARAggressivity;
                RAduration = Convert.ToInt32(Math.Round(Math.Min(options.GuideMaxPulseRA, PID)));

                // Every East pulse flags RA backlash, and the larger of the RA and Dec backlash
                // values is kept.
                if (options.GuideARAggressivity > 0 && options.GuideBacklashAR && RApulse == ePulseDir.East)
                {
                    backlashRA = true;
                    backlash = Math.Max(backlash, options.GuideBacklashARValue);
                }

                lastARPulse.direction = RApulse;
                pulseRA.direction = RApulse;
                pulseRA.duration = RAduration;
            }
            else
                lastARPulse.direction = ePulseDir.None;

            // The error and time are recorded on both controllers whether or not a pulse was sent.
            pidAR.LastError = deltaX;
            pidAR.LastT = T;
            pidDC.LastError = deltaY;
            pidDC.LastT = T;
        }

        public override void UpdateStatistics()
        {
            // Only clears the flag that Autoguide sets when it sends a pulse.
            updateStatistics = false;
        }

        public override void InitCalibration()
        {
            // Reopens calibration, which stops Dec pulses and lets Calibrate drive Autoguide
            // again.
            calibcomplete = false;
            guidecalib.Reset();
        }

        public override ePulseDir Calibrate(double dT, double dAR, double dDC, double dX, double dY, ref bool endCalib, ref bool resetRefPoint)
        {
            ePulseDir pulsedir = ePulseDir.None;
            guidecalib.Add(dAR, dDC, dT * 60);
            if (guidecalib.Count % calibsamples == 0)
            {
                // Each block of 20 samples ends calibration if the Dec trend angle exceeds 0.035
                // in magnitude, or if more than 160 samples have been taken.
                double a = -guidecalib.DCTrendAngle;
                calibcomplete = Math.Abs(a) > 0.035 || guidecalib.Count > calibsamples * 8;
                // The thresholds come from 1.1 times the normalized Y RMS. For example, an RMS of
                // 0.5 gives 0.55 for RA and 0.55/2.2 for the Dec sides, with the wide side chosen
                // by the sign of the angle.
                double g = 1.1 * guidecalib.NormalizedRMSY();
                options.GuideARL = g;
                if (a > 0)
                {
                    options.GuideDCLMinus = g;
                    options.GuideDCLPlus = (g * 4);
                }
                else
                {
                    options.GuideDCLMinus = (g * 4);
                    options.GuideDCLPlus = g;
                }
            }

            // Once calibration completes, the current sample sends no pulse and None is returned.
            if (!calibcomplete)
                pulsedir = Autoguide(dT, true, dAR, true, dDC);

            endCalib = calibcomplete;
            // A finished calibration lets the window start autoguiding.
            dataloaded |= calibcomplete;

            return pulsedir;
        }

        #endregion
    }

    /// <summary>
    /// Holds one pulse's direction and duration in whole units, plus extra fields; Reset returns
    /// all of them to zero or None.
    /// </summary>
    public class pulseInfo
    {
        public int duration;
        public ePulseDir direction;
        public double Gain;
        public double Offset;
        public int regresionList;

        public pulseInfo()
        {
            Reset();
        }

        public void Reset()
        {
            duration = 0;
            direction = ePulseDir.None;
            Gain = 0;
            Offset = 0;
            regresionList = 0;
        }
    }
}
