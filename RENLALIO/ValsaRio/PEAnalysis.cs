/*
 * Collects several DiscreteSamples curves, aligns them in time against a base curve and averages
 * them. Analyze normalizes and resamples every curve, scales them to a common RMS, and finds each
 * curve's lag against the base by FFT cross-correlation. It then rebuilds each curve shifted onto
 * the base curve's times and appends a point-by-point mean curve as the last entry. DrawHist draws
 * the base curve and overlays the others, or with ShowMeanCurves draws only the last curve.
 * idxBase selects the base curve; the parameterless constructor leaves it at −1 until the first
 * AddCurve.
 */
using System;
using System.Collections;
using System.Linq;
using System.Drawing;
using FreeImageAPI;
using System.Windows.Forms;

namespace RENLALIO.ValsaRio
{
    public class PEAnalysis
    {
        /// <summary>
        /// Holds DiscreteSamples objects; after Analyze, the last entry is the mean curve.
        /// </summary>
        ArrayList samples;
        int idxBase;
        Color[] color;
        int numcolors;
        bool showMeanCurves;

        /// <summary>
        /// The setter silently ignores an index at or beyond the current count.
        /// </summary>
        public int SampleBase { set { if (value < samples.Count) idxBase = value; } get { return idxBase; } }
        public int Count { get { return samples.Count; } }
        public bool ShowMeanCurves { set { showMeanCurves = value; } }
        public Color[] Colors { set { color = value; } get { return color; } }

        public PEAnalysis(int n)
        {
            samples = new ArrayList();
            if (samples.Count > 0) Reset();
            // Unlike the parameterless constructor, this starts with base index 0.
            idxBase = 0;
            showMeanCurves = false;
            InitColros();
        }

        public PEAnalysis()
        {
            samples = new ArrayList();
            idxBase = -1;
            showMeanCurves = false;
            InitColros();
        }

        public void Dispose()
        {
            // Empties every curve and then drops the list; samples is null afterwards, until Reset
            // creates a new one.
            while (samples.Count > 0)
            {
                DiscreteSamples sample = (DiscreteSamples)samples[0];
                sample.Dispose();
                sample = null;
                samples.RemoveAt(0);
            }
            samples.Clear();
            samples = null;
        }

        public void Reset()
        {
            Dispose();
            samples = new ArrayList();
        }

        void InitColros()
        {
            // Palette: DrawHist gives index 0 to the base curve and cycles the other curves
            // through indices 1 to 12.
            numcolors = 13;
            color = new Color[numcolors];
            color[0] = Color.Gold;
            color[1] = Color.AliceBlue;
            color[2] = Color.Moccasin;
            color[3] = Color.Purple;
            color[4] = Color.YellowGreen;
            color[5] = Color.Orange;
            color[6] = Color.Pink;
            color[7] = Color.LightCyan;
            color[8] = Color.Beige;
            color[9] = Color.Yellow;
            color[10] = Color.Orchid;
            color[12] = Color.PaleGreen;
        }

        public void Add(int sample, double dx, double dt)
        {
            // An out-of-range curve index is ignored.
            if (sample < samples.Count)
                ((DiscreteSamples)samples[sample]).Add(dx, dt);
        }

        public void AddCurve(DiscreteSamples sample)
        {
            samples.Add(sample);
            if (idxBase == -1) idxBase = 0;
        }

        public void AddCurve(Measures meassure)
        {
            DiscreteSamples dt = new DiscreteSamples();
            for (int i = 0; i < meassure.Count; i++)
            {
                dt.Add(meassure.X(i), meassure.T(i));
            }
            AddCurve(dt);
        }

        public Bitmap DrawHist(int width, int height, float Xfactor, float Yfactor, bool forcesize)
        {
            if (samples.Count == 0 || width <= 0 || height <= 0) return null;
            int c = 0;

            int baseidx = idxBase;
            // With ShowMeanCurves, the last curve (the mean after Analyze) is drawn alone and
            // returned.
            if (showMeanCurves) baseidx = samples.Count - 1;

            DiscreteSamples sampleb = (DiscreteSamples)samples[baseidx];
            sampleb.SetColor = color[c++];
            Bitmap bitmap = sampleb.DrawHist(width, height, Xfactor, Yfactor, forcesize);
            
            if (showMeanCurves) return bitmap;
            
            double maxy = 0;
            // Overlays are forced to the base bitmap's size, so they share its time axis anchored
            // at the right edge. The loop stops before the last entry.
            for (int i = 0; i < samples.Count-1; i++)
            {
                if (i == idxBase) continue;

                DiscreteSamples sample = (DiscreteSamples)samples[i];
                sample.SetColor = color[c++];
                sample.DreawTLine = true;
                if (c == numcolors) c = 1;
                sample.DrawHist(ref bitmap, Xfactor, Yfactor, true, ref maxy);
            }
            return bitmap;
        }

        public void Analyze()
        {
            if (samples.Count == 0) return;
            // Tracks the shortest curve after resampling; it sets the FFT length.
            int minlen = 1000000;    
            double meanRMS = 0;

            for (int n = 0; n < samples.Count; n++)
            {
                DiscreteSamples sample = (DiscreteSamples)samples[n];
                sample.Normalize();
                sample.Resample(0.5);
                sample.ResetStatistics();
                meanRMS += sample.RMS();
                if (sample.Count < minlen) minlen = sample.Count;
            }
            meanRMS /= samples.Count;

            for (int n = 0; n < samples.Count; n++)
            {
                DiscreteSamples sample = (DiscreteSamples)samples[n];                
                // Scales each curve so its RMS equals the average, e.g. RMS values 2 and 4 get
                // gains 1.5 and 0.75.
                double gain = meanRMS / sample.RMS();
                sample.Amplify(gain);
            }

            int len = NSamplesNeeded(minlen);

            DiscreteSamples sampleb = (DiscreteSamples)samples[idxBase];
            // Zero-padded, real-valued spectra; a curve longer than len is truncated.
            AForge.Fourier.Complex[] cbase = GetComplexData(sampleb, len);
            AForge.Fourier.FourierTransform.FFT(cbase, AForge.Fourier.FFTDirection.Forward);
            double[] tdelay = new double[samples.Count];
            tdelay[idxBase] = 0;

            for (int n = 0; n < samples.Count; n++)
            {
                if (n == idxBase) continue;

                DiscreteSamples sample = (DiscreteSamples)samples[n];
                AForge.Fourier.Complex[] cdata = GetComplexData(sample, len);
                AForge.Fourier.FourierTransform.FFT(cdata, AForge.Fourier.FFTDirection.Forward);

                AForge.Fourier.Complex[] result = new AForge.Fourier.Complex[len];
                // Multiplying the base spectrum by the conjugate of the other curve's spectrum and
                // transforming back gives their circular cross-correlation. The index of its peak
                // is the lag.
                for (int i = 0; i < len; i++)
                {
                    AForge.Fourier.Complex comp = new AForge.Fourier.Complex(cdata[i]);
                    comp.Conjugate();
                    result[i] = cbase[i] * comp;
                }

                AForge.Fourier.FourierTransform.FFT(result, AForge.Fourier.FFTDirection.Backward);
                float dt = 0;
                float magnitude = 0;
                for (int i = 0; i < len; i++)
                {
                    if (result[i].Magnitude > magnitude)
                    {
                        magnitude = result[i].Magnitude;
                        dt = i;
                    }
                }
                // Indices past len/2 are negative lags, e.g. len 1024 and a peak at 1020 give −4.
                if (dt > len / 2) dt -= len;

                tdelay[n] = dt;
                cdata = null;
                result = null;

                DiscreteSamples newsample = new DiscreteSamples();
                // Builds the shifted curve on base times: positions that the lag leaves uncovered
                // get 0, and the others take sample.dX[i − lag].
                for (int i = 0; i < sample.Count && i < sampleb.Count; i++)
                {
                    if (i < (int)tdelay[n] || i - (int)tdelay[n] >= sample.Count) newsample.Add(0, sampleb.dT[i]);
                    if (i >= (int)tdelay[n] && i - (int)tdelay[n] < sample.Count)
                    {
                        newsample.Add(sample.dX[i - (int)tdelay[n]], sampleb.dT[i]);
                    }
                }
                // Pads with zero values at base times from index sample.Count−2 to the base
                // curve's last index.
                for (int i = sample.Count - 1; i <= sampleb.Count; i++) newsample.Add(0, sampleb.dT[i-1]);

                // Rebuilt through Reset and Add, so the curve's running sums match its new points.
                sample.Reset();
                for (int i = 0; i < newsample.Count; i++)
                {
                    sample.Add(newsample.dX[i], newsample.dT[i]);                    
                }
            }

            cbase = null;
            DiscreteSamples xsum = new DiscreteSamples();

            for (int i = 0; i < sampleb.Count; i++)
            {
                // Each mean point averages the base value with every other curve long enough to
                // reach index i, dividing by the number of curves that contributed.
                double Xsum = sampleb.dX[i];
                double n = 1;
                for (int j = 0; j < samples.Count; j++)
                {
                    DiscreteSamples sample = (DiscreteSamples)samples[j];
                    if (j != idxBase && i < sample.Count)
                    {
                        Xsum += sample.dX[i];
                        n++;
                    }
                }
                xsum.Add(Xsum / n, sampleb.dT[i]);
            }

            // Appended last, which is the entry that DrawHist's ShowMeanCurves option and its loop
            // bound single out.
            samples.Add(xsum);
        }

        AForge.Fourier.Complex[] GetComplexData(DiscreteSamples med, int lenght)
        {
            AForge.Fourier.Complex[] cdata = new AForge.Fourier.Complex[lenght];
            for (int i = 0; i < med.Count && i < lenght; i++)
            {
                // Only real parts are set; imaginary parts and any slots past the curve stay zero.
                cdata[i].Re = (float)med.dX[i];
            }
            return cdata;
        }

        private static int NSamplesNeeded(int len)
        {
            // Returns the smallest power of two that is at least len, e.g. 1000 → 1024 and 1024 →
            // 1024. The result is capped at 131072, and a len of 0 or 1 returns 0.
            for (int n = 16; n >= 0; n--)
            {
                if (1 << n < len)
                    return 1 << (n + 1);                    
            }
            return 0;
        }
    }
}
