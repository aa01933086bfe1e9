/*
 * Base autoguider: for each sample it smooths the RA and Dec errors with an ATrousHaar filter,
 * decides whether the guider is idle and enough time has passed, and then either sends a
 * Dec-loading pulse itself or hands the errors to the subclass's abstract Autoguide. Every sample
 * is logged in mediciones and guidepulses, and a running acumPE total feeds rawEstimatedPE and,
 * after a least-squares detrend, estimatedPE. Reset must run before the first sample because it
 * creates the wavelet filters; options and guider must be set by the caller.
 */
using System;
using System.Linq;
using MisaLix;
using RENLALIO.Telescope.Interfaces;
using System.Threading;

namespace RENLALIO.ValsaRio
{
    public abstract class AutoguidingBase : IDisposable
    {
        protected const double RPhi = 0.618;
        protected const double QPhi = 0.382;

        public DebugEvent debugMessage;
        public bool dataloaded;

        public ProgramOptions options;

        public GuiderInterface guider;
        public Measures guidepulses;


        public Measures rawEstimatedPE;

        public Measures estimatedPE;
        private double acumPE;
        private int correctPEUntil;
        private bool correctedPE;

        Thread trcorrectPEEstimation;
        
        /// <summary>
        /// Raw, unfiltered errors, one entry per sample; its latest time is where the
        /// rawEstimatedPE linear fit is read for the second column of the estimate.
        /// </summary>
        protected Measures mediciones;

        protected bool limitcomplete;
        protected int limitsamples;

        protected enum eCalibState : int 
        { 
            calibInit = 0, 
            calibMaxPulse = 1, 
            calibRegression = 2, 
            chargeBacklash = 3, 
            calibBacklash = 4, 
            checkBacklash = 5, 
            calibReadLapse = 6, 
            calibRA = 7, 
            calibDec = 8 
        };

        protected eCalibState calibState;


        /// <summary>
        /// Ticks of DateTime.Now held as a TimeSpan, so subtracting it from the current ticks gives
        /// the milliseconds since the last pulse.
        /// </summary>
        protected TimeSpan lastguide;

        protected int lastGuideT;

        protected double lastARGain;
        protected double lastAROffset;

        protected double longTermAR;
        protected double longTermRASamples;
        protected double longTermDec;
        protected double longTermDecSamples;


        protected pulseInfo lastARPulse;
        protected pulseInfo lastDCPulse;

        protected ePulseDir lastARPulseDir;
        protected ePulseDir lastDCPulseDir;

        /// <summary>
        /// When true, the next sample calls UpdateStatistics once the guider is idle and the longer
        /// of the last two pulses plus GuideReadLapse has passed.
        /// </summary>
        protected bool updateStatistics;


        //alisa
        protected ATrousHaar wavRA;
        protected ATrousHaar wavDec;

        /// <summary>
        /// Per-scale weights for the Filter calls; the first scale is halved on both axes, and Dec
        /// also takes 0.75 on the next two scales.
        /// </summary>
        protected double[] scaleWeighRA;
        protected double[] scaleWeighDec;

        public AutoguidingBase()
        {
            lastguide = new TimeSpan(DateTime.Now.Ticks);
            guidepulses = new Measures();
            estimatedPE = new Measures();
            rawEstimatedPE = new Measures();
            mediciones = new Measures();
            limitcomplete = false;
            limitsamples = 20;
            acumPE = 0;
            correctedPE = false;

            scaleWeighDec = new double[] { 0.5, 0.75, 0.75, 1, 1};
            scaleWeighRA = new double[] { 0.5, 1, 1, 1, 1};

            lastARPulse = new pulseInfo();
            lastDCPulse = new pulseInfo();
            lastDCPulseDir = ePulseDir.None;
        }

        ~AutoguidingBase()
        {
            Dispose();
        }

        public void Dispose()
        {
            guidepulses.Dispose();
            mediciones.Dispose();
            estimatedPE.Dispose();
        }

        /// <summary>
        /// Empties the measure series, zeroes the accumulators and acumPE, rebuilds both filters,
        /// restarts the guide timer and finally calls the subclass's ResetGuiding. Clearing
        /// correctedPE makes the first later sample with dT over 15 rebuild estimatedPE from
        /// rawEstimatedPE.
        /// </summary>
        public void Reset()
        {
            guidepulses.Reset();
            mediciones.Reset();
            estimatedPE.Reset();
            rawEstimatedPE.Reset();

            limitcomplete = false;

            longTermDec = 0;
            longTermAR = 0;

            lastARGain = 0;
            lastAROffset = 0;
            longTermRASamples = 0;

            acumPE = 0;
            correctedPE = false;

            lastARPulse.Reset();
            lastDCPulse.Reset();

            if (wavRA != null)
            {
                wavRA.Dispose();
                wavRA = null;
            }

            // A new filter per reset keeps samples from an earlier run out of the smoothing; the
            // previous instance is disposed first.
            wavRA = new ATrousHaar(4, 1);
            wavRA.autodenoise = false;
           
            if (wavDec != null)
            {
                wavDec.Dispose();
                wavDec = null;
            }
            
            wavDec = new ATrousHaar(4, 1);
            wavDec.autodenoise = false;



            // Restarting the timer makes the first correction after a reset wait a full
            // GuideFrequency.
            lastguide = new TimeSpan(DateTime.Now.Ticks);
            updateStatistics = false;

            ResetGuiding();
        }


        public void EndGuiding()
        {

        }

        protected bool isLoadingDec;
        /// <summary>
        /// Sets the last Dec pulse to North 100 ms so it counts in the wait before the next
        /// correction, clears the RA pulse and forces GuideModel 1; the loading branch of Autoguide
        /// runs only while isLoadingDec is true, which this method clears.
        /// </summary>
        public void InitDecDir()
        {
            isLoadingDec = false;
            
            lastDCPulse.direction = ePulseDir.North;
            lastDCPulse.duration = 100; 
            lastDCPulseDir = ePulseDir.North;

            lastARPulse.duration = 0;
            
            options.GuideModel = 1; //guia normal

            lastARPulse.direction = ePulseDir.None;
        }


        public abstract void ResetGuiding();
        public abstract ePulseDir Autoguide(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY);

        protected abstract void ComputePulse(double dT, bool GuideARAxis, double deltaX, bool GuideDCAxis, double deltaY, ref pulseInfo pulseRA, ref pulseInfo pulseDec);

        public abstract void UpdateStatistics();
        public abstract void InitCalibration();
        public abstract ePulseDir Calibrate(double dT, double dAR, double dDC, double dX, double dY, ref bool endCalib, ref bool resetRefPoint);

        /// <summary>
        /// Entry point called once per sample; every series stores the time as dT * 60.0, and the
        /// result is the direction sent in the loading branch, the subclass's result in normal
        /// guiding, or None.
        /// </summary>
        public ePulseDir Autoguide(double dT, double dAR, double dDC, double dX, double dY)
        {
            ePulseDir dir = ePulseDir.None;

            //filtro 1D
            wavRA.AddSample(dT, new double[]{ dAR });
            // Both filters take every sample, including those where no correction is due, so their
            // history stays continuous.
            wavDec.AddSample(dT, new double[] { dDC });

            double[] guideRA = wavRA.Filter( scaleWeighRA );
            double[] guideDec = wavDec.Filter( scaleWeighDec );            

            //log errores desfiltrados
            mediciones.Add(dAR, dDC, dT * 60.0);

          
            //Actualiza el estado de la guia:
            //En el preciso instante que haya más de options.GuideFrequency msegundos desde la última 
            // corrección de guía, se consulta si está guiando (ST4, es decir IsGuiding). Si no está
            // guiando, se actualiza limitcomplete (cálculo de límites) y se recalcula la nueva guía.
            DateTime now = DateTime.Now;
            TimeSpan lastmeasure = new TimeSpan(now.Ticks);        

            TimeSpan guideL = lastmeasure.Subtract(lastguide);
            double guidemsec = guideL.TotalMilliseconds;
            
    	    // Example: last RA pulse 300 ms, Dec 100 ms, GuideReadLapse 500 gives more than 800 ms
    	    // before UpdateStatistics may run.
    	    if(updateStatistics && !guider.IsGuiding && guidemsec > (Math.Max(lastARPulse.duration,lastDCPulse.duration)+options.GuideReadLapse)) UpdateStatistics();

            // The wait is the largest of GuideFrequency and each last pulse plus GuideReadLapse;
            // with GuideFrequency 1000, RA 700 and lapse 500 it becomes 1200 ms.
            double GuideFrequency = Math.Max(options.GuideFrequency, lastARPulse.duration+options.GuideReadLapse);
           
            GuideFrequency = Math.Max(GuideFrequency, lastDCPulse.duration + options.GuideReadLapse);

            if (!guider.IsGuiding && guidemsec >= GuideFrequency)
            {
                if (isLoadingDec)
                {
                    // A Y offset over 2 ends loading and logs a zero pulse; otherwise the RA pulse
                    // is computed and sent together with North.
                    if (Math.Abs(dY) > 2)
                    {
                        guidepulses.Add(0, 0, dT * 60.0);
                        isLoadingDec = false;
                    }
                    else
                    {
                        pulseInfo pulseRA = new pulseInfo();
                        pulseInfo pulseDC = new pulseInfo();
                        ComputePulse(dT, true, dAR, true, dDC, ref pulseRA, ref pulseDC);
                        guidepulses.Add(pulseRA.duration, 1000, dT * 60.0);

                        // Bitwise OR joins North with the computed RA direction so a single
                        // PulseGuide call moves both axes.
                        dir = ePulseDir.North | pulseRA.direction;
                        //contador de inicio de la guía para medir el tiempo, 
                        //el máximo de ellos se utilizará como la frecuencia mínima de correción
                        lastguide = new TimeSpan(DateTime.Now.Ticks);
                        guider.PulseGuide(dir, pulseRA.duration, 500);
                    }
                }
                else
                {
                    double deltaAR;
                    double deltaDC;

                    updateStatistics = false;

                    // Mode 1 keeps a raw error only when it is beyond twice its limit; otherwise
                    // it uses the filtered first-scale magnitude with the raw error's sign.
                    // Example: GuideARL 0.5 and dAR 0.7 is below 1.0, so the filtered value is
                    // used. Every other mode passes the raw errors through.
                    if(options.GuideReadOutMode == 0)
                    {
                        deltaAR = dAR;
                        deltaDC = dDC;
                    }
                    else if(options.GuideReadOutMode == 1)
                    {
                        deltaAR = Math.Abs(dAR) > (options.GuideARL*2) ? dAR : Math.Sign(dAR) * Math.Abs(guideRA[0]);
                        // Dec uses separate plus and minus limits, so the two directions can have
                        // different thresholds.
                        deltaDC = dDC > (options.GuideDCLPlus*2) || dDC < (-options.GuideDCLMinus*2) ? dDC : Math.Sign(dDC) * Math.Abs(guideDec[0]);
                    }
                    else
                    {
                        deltaAR = dAR;
                        deltaDC = dDC;
                    }

                    // Dec is guided only if the axis is enabled for the sign of deltaDC:
                    // GuideDCMAxis for negative, GuideDCPAxis for positive; a deltaDC of zero
                    // turns Dec guidance off.
                    dir = Autoguide(dT, options.GuideARAxis, deltaAR, (options.GuideDCMAxis && deltaDC < 0) || (options.GuideDCPAxis && deltaDC > 0), deltaDC);
                }
            }
            else
            {
                // A zero pulse is logged so this sample still has a guidepulses entry.
                guidepulses.Add(0, 0, dT * 60.0);
            }


            // Reads the last guidepulses entry, so guidepulses must not be empty at this point.
            acumPE += guidepulses.dX[guidepulses.Count - 1] / 133.33333333333334 + dAR; //este valor es relativo a ese tiempo, parece no absoluto

            //linear fit parcial de los datos para aplicarlo sobre los últimos valores acumulados
            double dec = rawEstimatedPE.GetLeastSquareLinearFitX(mediciones.dT[mediciones.Count - 1]);

            double fitm;
            // The first sample with dT over 15 rebuilds estimatedPE from every raw entry minus the
            // linear fit at its time; correctedPE stops that rebuild from repeating, and each
            // later sample adds acumPE detrended the same way.
            if (dT > 15)
            {
                DateTime timestamp = DateTime.Now;
                if (!correctedPE)
                {

                    for (int i = 0; i < rawEstimatedPE.Count; i++)
                    {
                        double ct = rawEstimatedPE.dT[i];
                        fitm = rawEstimatedPE.GetLeastSquareLinearFitX(ct);
                        estimatedPE.Add(rawEstimatedPE.dX[i] - fitm, rawEstimatedPE.dY[i], ct);
                    }

                    correctedPE = true;
                }
                
                TimeSpan elapsed = DateTime.Now.Subtract(timestamp);

                double measureTS = elapsed.TotalMilliseconds;


                fitm = rawEstimatedPE.GetLeastSquareLinearFitX(dT*60.0);

                estimatedPE.Add(acumPE - fitm, dec, dT * 60.0);
            }

            // The raw entry is added after the fit, so this sample's fit uses only earlier points.
            rawEstimatedPE.Add(acumPE, dec, dT * 60.0);

            return dir; //el return de la lógica de guiado
        }

        /// <summary>
        /// Detrends the first correctPEUntil entries of estimatedPE in place; each fit is computed
        /// after the earlier entries have already been changed, so it includes the values adjusted
        /// before it.
        /// </summary>
        private void correctPEEstimation()
        {
            for (int i = 0; i < correctPEUntil; i++)
            {
                double ct = estimatedPE.dT[i];
                double fitm = estimatedPE.GetLeastSquareLinearFitX(ct);
                estimatedPE.dX[i] = estimatedPE.dX[i] - fitm;
            }
        }
        
    }
}
