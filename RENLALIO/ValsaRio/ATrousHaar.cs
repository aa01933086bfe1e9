using System;
using System.Collections.Generic;

namespace RENLALIO.ValsaRio
{
    /// <summary>
    /// Sliding window over the last n = 2^scale + 1 samples of series parallel streams, with an à
    /// trous Haar decomposition kept per row. After the first sample, row k holds the newest
    /// sample, and rows move down by one once the window is full.
    /// </summary>
    public class ATrousHaar : IDisposable
    {
        protected int series;
        protected int scale;
        protected int n;
        protected double[] T;
        protected double[,] samples;
        protected double[,] H;
        protected double[] sample2;
        protected double[] stddev;
        protected double[] mean;
        protected double[] sum;
        protected int num;
        protected double[, ,] OddScaleSigma;
        // Control the lenght of sigma calculation and width
        protected double[,] scaleSigma;
        //scaleSigmaFull = The number of existing terms for sigma  to be used we assume "full" after too many samples
        protected bool scaleSigmaFull;
        //scaleSigmaWidth = The number of samples that it is used to calculate one sigma term (sample)
        protected int scaleSigmaWidth;
        //scaleSigmaLenght = The number of sigma terms (samples) used in the sigma calculation for each wavelet
        protected int scaleSigmaLenght;
        protected int scaleSigmaIdx;
        //Auxiliary variables to help calculate the sigma S(a)= sqrt( s(a^2)-(s(a)^2) )/len   ehre  1 < a < WidthSigma
        // Sum all                       Sum Square
        protected double[,] scaleSigmaBlockSum;
        protected double[,] scaleSigmaBlockSqr;



        public double[, ,] C;
        public double[, ,] W;
        public double[] amount;
        public int k;   // Sample counter (starts as 0 and ends as n-1)
        public bool autodenoise;
        public double sigmaFactor;

        // Constructor - Start all parameters at '0'  and define the "alfatrous" parameters
        public ATrousHaar(int scale, int series) {
            // With scale 3, n is 9, giving rows 0 to 8. Predictive reaches back 2^scale = n - 1
            // rows, down to row 0.
            n = (int)System.Math.Pow(2, scale) + 1;
            this.scale = scale;
            this.series = series;

            C = new double[n, series, scale];
            W = new double[n, series, scale];

            T = new double[n];
            samples = new double[n, series];
            H = new double[n, series];
            sum = new double[series];
            mean = new double[series];
            sample2 = new double[series];
            stddev = new double[series];
            // One weight per detail level plus one for the final approximation at index scale.
            // With every weight at 1, Filter rebuilds H itself.
            amount = new double[scale + 1];
            for (int i = 0; i <= this.scale; i++)
                amount[i] = 1.0;

            //Denoise 
            autodenoise = false;
            scaleSigmaBlockSum = new double[series, scale];
            scaleSigmaBlockSqr = new double[series, scale];
            scaleSigma = new double[series, scale];
            scaleSigmaLenght = 50;
            scaleSigmaWidth = 9;
            sigmaFactor = 1.0;
            // Reset sizes OddScaleSigma from scale and scaleSigmaLenght, so it has to run after
            // they are assigned.
            Reset();
        }

        //Destructor 
        ~ATrousHaar() {
            // Any call after Dispose reaches a null array and throws NullReferenceException.
            Dispose();
        }


        //Clear all vectors 
        public void Dispose() {
            C = null;
            W = null;
            T = null;
            samples = null;
            H = null;
            sum = null;
            mean = null;
            sample2 = null;
            stddev = null;
            amount = null;
            OddScaleSigma = null;
            GC.SuppressFinalize(this);
        }

        /**
        * Compute of the wavelet "coefficients"
        *
        *  @param T is the instant of the sample
        *  @param sample is the value of received sample
        */
        public bool AddSample(double T, double[] sample) {
            // test correct samples quantity
            if (sample.Length != series)
                return false;

            // increment sample counter
            k++;
            // k is advanced before the sample is stored, so row 0 is not written on the first
            // pass; it only serves as the left neighbour of row 1 in ComputeWavelet.
            this.num++;

            // test if was the last wavelet of a scale and reset scale
            if (k == n) {
                // On the n-th sample the window is full. One row is dropped and the new sample
                // goes into the last row, n - 1.
                Shift();
                k--;
            }

            // set time values
            this.T[k] = T;

            // Divisor for the window statistics. The running sums never cover more than n - 1
            // samples, rows 1 to n - 1.
            double num = this.num < n ? this.num : n - 1;

            //compute (H, C, W) of all series
            for (int j = 0; j < series; j++) {
                // store new H
                double s = sample[j];
                samples[k, j] = s;
                sum[j] += s;
                mean[j] = sum[j] / num;
                sample2[j] += s * s;
                // Population standard deviation from running sums; Abs absorbs a small negative
                // left by rounding. Samples 1 and 3 give sqrt(2*10 - 16)/2 = 1.
                stddev[j] = System.Math.Sqrt(System.Math.Abs(num * sample2[j] - sum[j] * sum[j])) / num;

                // Until n samples have arrived, zeros enter the wavelet in place of the data.
                if (this.num < n)
                    H[k, j] = 0.0;
                else {
                    if (stddev[j] == 0.0)
                        H[k, j] = s; // no noise detected
                    else {
                        H[k, j] = s; // there is noise
                    }
                }
            }
            // Runs after H is stored, since level 0 reads H[k].
            ComputeWavelet();
            return true;
        }

        /** Reset all samples
        */
        public void Reset() {
            // Clears the counters and the sigma ring. Rows of samples, H, C and W and the
            // per-level scaleSigma keep their previous contents.
            k = 0;
            num = 0;
            for (int j = 0; j < series; j++) {
                sum[j] = 0.0;
                mean[j] = 0.0;
                sample2[j] = 0.0;
                stddev[j] = 0.0;
            }

            // reset denoise

            OddScaleSigma = null;
            OddScaleSigma = new double[series, scale, scaleSigmaLenght];
            scaleSigmaIdx = 0;
            scaleSigmaFull = false;
        }


        /** Filter a sample using Alfatrous parameters with Ammount parameters of Default value 1,0
        * @return filtered value
        */
        public double[] Filter() {
            return Filter(amount);
        }

        /** Filter a sample using Alfatrous
        * @param weight with the normalized filter for the signal
        * @return filtered value
        */

        public double[] Filter(double[] weight) {
            double[] tile = new double[series];

            // weight needs scale + 1 entries. Until 3n samples (27 with scale 3) the window mean
            // is returned; after that, row k is rebuilt from weighted detail levels plus the
            // weighted last approximation.
            if (num < n * 3)
                for (int j = 0; j < series; j++) {
                    tile[j] = samples[k, j];
                    tile[j] = mean[j];
                }
            else {
                // obtain filtered data
                for (int j = 0; j < series; j++) {
                    // add detail levels to value
                    double levels = 0;
                    // With unit weights this sum plus C of the last level equals H[k], because
                    // each W is the difference of consecutive approximations, unless Denoise
                    // zeroed some W.
                    for (int i = 0; i < scale; i++)
                        levels += weight[i] * W[k, j, i];
                    // add approximation sum to value
                    tile[j] = levels + C[k, j, scale - 1] * weight[scale];
                }
            }
            return tile;
        }


        /** Takes the next point according to alfatrous and amounts
        * @return predictive value
        */
        public double[] Predictive() {
            return Predictive(amount);
        }

        /**
        * Takes the next point according to alfatrous and amounts
        * @param weight with the normalized detail of the Wavelet parameters
        * @return predictive value
        */
        public double[] Predictive(double[] weight) {
            double[] tile = new double[series];

            // Until n samples the newest raw sample is repeated. After that, row n - 1 is the
            // newest, and each level and the approximation are fitted and passed to lls2.Fit at x
            // = num, one past the newest point at num - 1; the results are summed.
            if (num < n)
                for (int j = 0; j < series; j++)
                    tile[j] = samples[k, j];
            else {

                // create linear least squares function using detail W and C_n-1
                Sampler s2 = new Sampler();
                RENLALIO.ValsaRio.Fitting.LeastSquaresLinear lls2 = new Fitting.LeastSquaresLinear(s2);

                // obtain predictive data
                for (int j = 0; j < series; j++) {
                    // predict next point in all detail levels
                    double rsum = 0;
                    int sample = 2; // must be divisible by two, 2 to n
                    for (int i = 0; i < scale; i++) {
                        s2.Reset();
                        int shift = (int)System.Math.Pow(2, i); // 2^i
                        int k = 0;
                        int pts = 0;
                        // With sample = 2 each level takes two rows, n - 1 and n - 1 - 2^(i+1).
                        // For scale 3 that is rows 8 and 6, then 8 and 4, then 8 and 0.
                        while (k <= sample) {
                            int vpos = num - shift * k - 1; // v_n
                            if (n - shift * k - 1 < 0)
                                break;
                            double dvalue = W[n - shift * k - 1, j, i] * weight[i];
                            s2.Add(vpos, dvalue); // T Vs. W
                            k += 2;
                            pts++;
                        }
                        rsum += lls2.Fit(this.num);
                    }
                    // predict next point in aproximation
                    int shift2 = (int)System.Math.Pow(2, scale - 1); // 2^(scale-1)

                    s2.Reset();
                    int k2 = 0;
                    int pts2 = 0;
                    while (k2 <= sample) {
                        if (n - shift2 * k2 - 1 < 0)
                            break;
                        int vpos = num - shift2 * k2 - 1; // v_n
                        double dvalue = C[n - shift2 * k2 - 1, j, scale - 1] * weight[scale];
                        s2.Add(vpos, dvalue); // T Vs. C
                        k2 += 2;
                        pts2++;
                    }
                    rsum += lls2.Fit(this.num);
                    tile[j] = rsum;
                }
            }
            return tile;
        }


        /** Get residual value of all levels
        * @return The residual of filtering with the original value
        */
        public double[] GetResidual() {
            double[] time = new double[series];
            // Window mean until 3n samples, then the last-level approximation of row k, which is
            // what remains once all detail levels are taken out.
            if (num < n * 3)
                for (int j = 0; j < series; j++) {
                    time[j] = samples[k, j];
                    time[j] = mean[j];
                }
            else
                // obtain residual data
                for (int j = 0; j < series; j++)
                    time[j] = C[k, j, scale - 1];
            return time;
        }


        /** Alfatrous Shift*/
        private void Shift() {
            for (int i = 0; i < n - 1; i++)
                T[i] = T[i + 1];
            for (int j = 0; j < series; j++) {
                // Row 1, the oldest sample still counted, leaves the sums. Its values move into
                // row 0 and stay there as the left neighbour for the wavelet.
                double s = samples[1, j];
                sum[j] -= s;
                sample2[j] -= s * s;
                for (int i = 0; i < n - 1; i++) {
                    samples[i, j] = samples[i + 1, j];
                    H[i, j] = H[i + 1, j];
                    for (int k2 = 0; k2 < scale; k2++) {
                        C[i, j, k2] = C[i + 1, j, k2];
                        W[i, j, k2] = W[i + 1, j, k2];
                    }
                }
            }
        }

        //Adaptive denoissed using soft thresholding (w=0 when <sigma*el) 
        /** Call the adjust denoise filter*/
        private void Denoise() {
            // only receive if there's sufficient buffer
            if (num > n) {
                // Universal threshold factor sqrt(2 ln n), about 2.10 for n = 9. Denoising starts
                // only after more than n samples.
                double el = System.Math.Sqrt(2 * System.Math.Log(n));


                // Sigma is gathered in blocks of scaleSigmaWidth samples, and only blocks with an
                // odd index feed it. With width 9, num 9 to 17 is used, 18 to 26 skipped, 27 to 35
                // used.
                int MyWS = num / scaleSigmaWidth;
                if (MyWS % 2 == 1)
                {

                    double ratioknumbWS = (num / (double)scaleSigmaWidth);
                    //Init the sigma term 
                    for (int r = 0; r < scale; r++)
                        for (int j = 0; j < series; j++) {
                            // A num that is an exact multiple of the width opens a block, so its
                            // sums are cleared before the first value is added.
                            if (ratioknumbWS == (int)ratioknumbWS) { // init the new block of terms 
                                scaleSigmaBlockSum[j, r] = 0;
                                scaleSigmaBlockSqr[j, r] = 0;
                            }
                            double dvalue = W[k, j, r]; // S(a)=( s(a^2)-(s(a)^2)/# samples)sqrt(#samples)
                            scaleSigmaBlockSum[j, r] += dvalue;
                            scaleSigmaBlockSqr[j, r] += dvalue * dvalue;
                        }
                    //Get the last wavelet value (that is always the approximation) and do the denoise calculation

                    if ((ratioknumbWS - (int)ratioknumbWS) * scaleSigmaWidth + 1 >= scaleSigmaWidth) {
                        for (int r = 0; r < scale; r++)
                            for (int j = 0; j < series; j++) {
                                // Population standard deviation of one level's W over the block,
                                // the same formula as stddev in AddSample.
                                double dvalue = System.Math.Sqrt(System.Math.Abs(scaleSigmaWidth * scaleSigmaBlockSqr[j, r] - scaleSigmaBlockSum[j, r] * scaleSigmaBlockSum[j, r])) / scaleSigmaWidth;

                                OddScaleSigma[j, r, scaleSigmaIdx] = dvalue;
                                // Until the ring has wrapped once, only the entries written so far
                                // take part.
                                int sLenght = scaleSigmaFull ? scaleSigmaLenght : scaleSigmaIdx + 1;

                                List<double> phaseAdjust = new List<double>();
                                int i;
                                for (i = 0; i < sLenght; i++) {
                                    phaseAdjust.Add(OddScaleSigma[j, r, i]);
                                }

                                phaseAdjust.Sort();

                                // Trimmed mean of the sorted entries from index len/5 to 4*len/5
                                // inclusive. With 50 entries that is indices 10 to 40, 31 values;
                                // with 1 to 4 entries, all of them.
                                int qln = sLenght / 5;
                                int qln4 = (int)(4.0 * (sLenght / 5.0));

                                dvalue = 0;
                                for (int p = qln; p <= qln4; p++) {
                                    dvalue += phaseAdjust[p];
                                }

                                dvalue = dvalue / (qln4 - qln + 1);
                                scaleSigma[j, r] = dvalue;
                            }
                        scaleSigmaIdx = scaleSigmaIdx + 1;
                        // Ring of scaleSigmaLenght entries per level; once full, the oldest entry
                        // is overwritten next.
                        if (scaleSigmaIdx == scaleSigmaLenght) {
                            scaleSigmaFull = true;
                            scaleSigmaIdx = 0; //Overwrite
                        }
                    }
                }

                // Only W of the newest row is zeroed, while C keeps the unthresholded values.
                // scaleSigma stays 0 until the first block closes, so nothing is zeroed before
                // then.
                for (int i = 0; i < scale; i++) {
                    // The threshold falls by 2^i per level and grows with sigmaFactor. With el
                    // 2.10, sigma 0.5 and sigmaFactor 1, level 2 zeroes |W| below 0.26.
                    double sqr_pow = System.Math.Pow(2, i) / sigmaFactor;
                    for (int j = 0; j < series; j++)
                        if (System.Math.Abs(W[k, j, i]) < (el * scaleSigma[j, i]) / sqr_pow) { // aplica o SURE
                            //		  convert high frequency to background Threshold the detail levels
                            W[k, j, i] = 0;
                        }
                }

            }
        }

        // Compute of the wavelet "coefficients"
        protected void ComputeWavelet() {

            for (int j = 0; j < series; j++) {
                // Level 0 averages the newest and the previous H. Each W is the previous
                // approximation minus the current one, so H[k] equals the sum of all W plus C of
                // the last level.
                C[k, j, 0] = (H[k, j] + H[k - 1, j]) / 2.0;
                W[k, j, 0] = H[k, j] - C[k, j, 0];
            }

            // for i > 0
            for (int i = 1; i < scale; i++) {
                // Level i pairs row k with the row 2^i back, using values computed when that row
                // was newest, and falls back to row 0 near the start. Levels must run upward,
                // because level i reads level i - 1 of row k.
                int step = k - (int)System.Math.Pow(2, i);
                if (step < 0)
                    step = 0;

                for (int j = 0; j < series; j++) {
                    C[k, j, i] = (C[k, j, i - 1] + C[step, j, i - 1]) / 2.0;
                    W[k, j, i] = C[k, j, i - 1] - C[k, j, i];
                }
            }
            // Denoise sees W only after every level has been built.
            if (this.autodenoise)
                Denoise();

        }
    }
}
