/*
 * Holds a series of values (dX) paired with their times (dT) and keeps running sums, so
 * least-squares line statistics can be read without rescanning the data. Add, FIFO and RemoveFirst
 * keep SumTX (the sum of x·t) in step with each ArrayListEx's Sum, Sqare, Max and Min. Amplify,
 * SmoothCurves and Normalize rewrite dX in place and then rebuild those sums. LinearRegression,
 * Offset and Gain store slope and intercept in shared fields, and Root, TrendAngle,
 * GetNormalizedSigma and the drawing code read those fields afterwards, so a regression call must
 * come first. DrawHist renders the series on a bitmap around a horizontal centre line, optionally
 * smoothed or rotated to remove the trend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using FreeImageAPI;
using System.Windows.Forms;
using RENLALIO.ValsaRio.Fitting;

namespace RENLALIO.ValsaRio
{
    public class DiscreteSamples
    {
        const double dummy = 0.0000000001;
        const double infinite = 10000000000;

        /// <summary>
        /// Drawing options, set through the write-only properties below and read only by DrawHist.
        /// </summary>
        Color color;
        bool drawTline;
        bool xtrend;
        bool removextrend;
        bool smoothXCurve;

        /// <summary>
        /// Running sum of dX[i]*dT[i]. Every path that changes either list must add to it, subtract
        /// from it or rebuild it, or the regression results drift.
        /// </summary>
        double SumTX;
        /// <summary>
        /// Results of the last LinearRegression, Offset or Gain call, shared with the methods that
        /// read them straight after such a call.
        /// </summary>
        double slope, intercept;

        /// <summary>
        /// Public lists: writing through their indexer bypasses Append, so neither SumTX nor the
        /// list sums change until ResetStatistics runs.
        /// </summary>
        public ArrayListEx dX;
        public ArrayListEx dT;
        
        public int Count { get { return dX.Count; } }
        public Color SetColor { set { color = value; } }
        public bool DreawTLine { set { drawTline = value; } }
        public bool DrawXTrend { set { xtrend = value; } }
        public bool RemoveXTrend { set { removextrend = value; } }
        public bool SmoothXCurve { set { smoothXCurve = value; } }
        public double XTrendAngle
        {
            get
            {
                double angle = 0;
                if (dT.Count > 50)
                {
                    // Called only to refresh slope; the returned value is not used. With 50 points
                    // or fewer the angle stays 0.
                    double y1 = LinearRegression(0);
                    angle = -Math.Atan(slope);
                }
                return angle;
            }
        }
        public double TSum { get { return dT.Sum; } }
        public double XSum { get { return dX.Sum; } }
        public double Max { get { return dX.Max; } }
        public double Min { get { return dX.Min; } }
        public double Mean { get { return dX.Mean(); } }

        public DiscreteSamples()
        {
            // Reset creates empty lists; by default time lines are drawn and trend, detrend and
            // smoothing are off.
            Reset();
            this.color = Color.DeepSkyBlue;
            drawTline = true;
            xtrend = false;
            removextrend = false;
            smoothXCurve = false;
        }

        public void Dispose()
        {
            // Empties both lists without zeroing their running sums or SumTX; Reset is the call
            // that also zeroes those.
            dX.Clear();
            dT.Clear();        
        }

        public void Reset()
        {
            // The old lists are cleared before being replaced, so anyone still holding the
            // previous dX or dT reference sees them empty.
            if (dX != null) dX.Clear();
            dX = new ArrayListEx();
            if (dT != null) dT.Clear();
            dT = new ArrayListEx();
            InitStatistics();
        }

        void InitStatistics()
        {
            SumTX = 0;
            slope = 0;
            intercept = 0;
        }

        public double MeanLast(int n)
        {
            return dX.MeanLast(n);
        }

        public double MeanFirst(int n)
        {
            return dX.MeanFirst(n);
        }

        double MeanX()
        {
            // Guards the empty series, where dX.Mean would compute 0/0 and give NaN.
            if (Count == 0) return 0;
            return dX.Mean();
        }

        public double Pattern()
        {
            // Drops the largest and smallest value, counts the last value once more and divides by
            // Count-1. Example: 1,2,3,4,10 gives (20-10-1+10)/4 = 4.75.
            if (Count > 4)
                return (dX.Sum - dX.Max - dX.Min + dX[Count - 1]) / (Count - 1);
            else
                return MeanX();
        }

        /// <summary>
        /// Calculate Linear Regression given and x value
        /// </summary>
        /// <param name="t">x Value for calculation</param>
        /// <returns>y Value for t</returns>
        public double LinearRegression(double t)
        {
            // num is n·Σt² − (Σt)², which is 0 for an empty series or when all times are equal. In
            // that case the method returns 0 and leaves slope and intercept unchanged. Example:
            // points (0,1),(1,3),(2,5) give num = 15−9 = 6, slope = (39−27)/6 = 2, intercept =
            // (9−6)/3 = 1, and t = 4 returns 9.
            int n = dT.Count;
            double num = n * dT.Sqare - dT.Sum * dT.Sum;
            if (num == 0) return 0;
            slope = (n * SumTX - dT.Sum * dX.Sum) / num;
            intercept = (dX.Sum - slope * dT.Sum) / n;
            return slope * t + intercept;
        }

        public double Offset
        {
            // Same fit as LinearRegression, returning only the intercept; it also overwrites the
            // shared slope and intercept.
            get
            {
                int n = dT.Count;
                double num = n * dT.Sqare - dT.Sum * dT.Sum;
                if (num == 0) return 0;
                slope = (n * SumTX - dT.Sum * dX.Sum) / num;
                intercept = (dX.Sum - slope * dT.Sum) / n;
                return intercept;
            }
        }

        public double Gain
        {
            // Returns the fitted slope and updates the shared slope, but not intercept.
            get
            {
                int n = dT.Count;
                double num = n * dT.Sqare - dT.Sum * dT.Sum;
                if (num == 0) return 0;
                slope = (n * SumTX - dT.Sum * dX.Sum) / num;
                return slope;
            }
        }

        public double GetNormalizedSigma()
        {
            // Sum of squared residuals about the fitted line divided by n−2, with no square root.
            // Fewer than two points return 0, which also avoids a zero or negative divisor.
            int max = dT.Count;
            if (max < 2) return 0;
            double SigRes = 0;
            // Called only so that slope and intercept are current; ry is overwritten inside the
            // loop.
            double ry = (float)LinearRegression(10);
            for (int i = 0; i < max; i++)
            {
                ry = dX[i];
                ry -= (slope * dT[i] + intercept);
                ry *= ry;
                SigRes += ry;
            }
            SigRes /= (max - 2);
            return SigRes;
        }

        public double GetTrend()
        {
            // Fitted value at the last time minus the intercept, i.e. slope × last t. For the
            // example fit with last t = 2 this is 4.
            double xo = 0;
            if (dT.Count > 0)
            {
                xo = LinearRegression(dT[dT.Count - 1]);
                xo -= intercept;
            }
            return xo;
        }

        /// <summary>
        /// Calc the root of the trend line of the discrete XT serie
        /// </summary>
        public double Root()
        {
            // With ang = −atan(slope), the result works out algebraically to intercept/slope;
            // slope 2 and intercept 1 give 0.5. A slope of 0 makes sin(ang) zero, which is why
            // Normalize only calls this when ang is not 0.
            double ang = 0;
            double yo = LinearRegression(0);
            ang = -Math.Atan(slope);
            return -(intercept / Math.Sin(ang)) * Math.Cos(ang); ;
        }

        public double TrendAngle
        {
            get
            {
                // Same angle as XTrendAngle but without the 50-point minimum. It is in radians,
                // between −π/2 and π/2, and negative for a rising trend.
                double ang = 0;
                double yo = LinearRegression(0);
                ang = -Math.Atan(slope);
                return ang;
            }
        }

        public double SigmaXT()
        {
            // Population covariance of x and t (divided by Count, not Count−1). It indexes dT up
            // to Count, so both lists must be the same length.
            if (Count == 0) return 0;
            double N = 1.0 / Count;
            double sigma = 0;            
            for (int i = 0; i < Count; i++)
                sigma += (dX[i] - dX.Mean()) * (dT[i] - dT.Mean());
            sigma *= N;
            return sigma;
        }

        public double Sigma()
        {
            // Population variance computed as mean of x² minus mean², with no square root.
            // Example: 1,2,3 give 14/3 − 4 ≈ 0.667.
            if (Count == 0) return 0;
            double sigma = 0;
            double mean = dX.Mean();
            for (int i = 0; i < Count; i++)
                sigma += dX[i] * dX[i];
            sigma = sigma / Count - mean * mean;
            return sigma;
        }

        public double R2()
        {
            // Pearson correlation coefficient from the running sums, ranging from −1 to 1 and not
            // squared. If x or t has zero spread, the denominator is 0.
            double n = Count;
            return (n * SumTX - dX.Sum * dT.Sum) / (Math.Sqrt(n * dX.Sqare - dX.Sum * dX.Sum) * Math.Sqrt(n * dT.Sqare - dT.Sum * dT.Sum));
        }

        public double RMS()
        {
            // Root mean square of x; a series with a single point returns 0.
            if (Count > 1)
                return Math.Sqrt(dX.Sqare / Count);
            else
                return 0;
        }

        public void ResetStatistics()
        {
            // Rebuilds every running sum from the list contents; needed after any in-place write
            // through the indexers. The swapped local names do not matter, because the product is
            // symmetric.
            InitStatistics();
            dX.ResetStatistics();
            dT.ResetStatistics();
            for (int i = 0; i < dX.Count; i++)
            {
                double X = (double)dT[i];
                double t = (double)dX[i];
                SumTX += t * X;
            }
        }

        public void Add(double dx, double dt)
        {
            // Callers pass the value first and the time second.
            SumTX += dx * dt;
            dX.Append(dx);
            dT.Append(dt);
        }

        public void RemoveFirst(int n)
        {
            // Drops up to n oldest pairs; an n larger than Count just empties the series. Each
            // RemoveAt(0) shifts the whole list.
            while (n > 0 && dX.Count > 0)
            {
                dX.RemoveAt(0);
                dT.RemoveAt(0);
                n--;
            }
            dX.ResetStatistics();
            dT.ResetStatistics();
            SumTX = 0;
            for (int i = 0; i < Count; i++)
                SumTX += dX[i] * dT[i];
        }

        public void FIFO(double dx, double dt, int n)
        {
            // Sliding window of n pairs. When the window is already full, the oldest pair's
            // product is read and subtracted before ArrayListEx.FIFO shifts it out, so this order
            // must be kept.
            SumTX += dx * dt;
            if (dX.Count == n)
            {                
                double dT1 = dT[0];
                double dX1 = dX[0];
                SumTX -= dX1 * dT1;
            }
            dX.FIFO(dx, n);
            dT.FIFO(dt, n);
        }

        public void Amplify(double factor)
        {
            // Scales values only; times are untouched, and SumTX and the list sums are rebuilt
            // afterwards.
            for (int i = 0; i < dX.Count; i++) dX[i] = dX[i] * factor;
            ResetStatistics();
        }

        /// <summary>
        /// Up sampler. Values t must be sorted.
        /// </summary>
        /// <param name="deltaT">the new sampling in seconds (0-1 sec)</param>
        public void Resample(double deltaT)
        {
            // Returns unchanged for a step of 0, a step above 1 or an empty series.
            if (deltaT == 0 || deltaT > 1 || dT.Count == 0) return;
            // Snaps the step to the reciprocal of a whole number, e.g. 0.3 becomes 1/(int)3.33 =
            // 1/3.
            deltaT = 1.0 / (int)(1.0 / deltaT);
            // The new grid runs from 0 to the truncated last time, whatever the first input time
            // was.
            int maxt = (int)dT[Count - 1];
            Sampler interpolation = new Sampler();
            LeastSquaresLinear fitter = new LeastSquaresLinear();
            int idxbase = 0;

            for (double t = 0; t <= maxt; t += deltaT)
            {
                // Advances to the first sample whose truncated time is at least t. idxbase only
                // moves forward, because the times are sorted.
                while ((int)dT[idxbase] < t && idxbase < Count)
                {
                    idxbase++;
                }
                // Feeds up to six neighbouring pairs (idxbase−3 to idxbase+2) to the fitter and
                // stores its value at grid time t. The reset afterwards keeps windows from
                // accumulating.
                for (int i = Math.Max(0, idxbase - 3); i < Math.Min(Count, idxbase + 3); i++)
                {
                    fitter.Stats(dT[i], dX[i]);    
                }
                interpolation.Add(t, fitter.Fit(t));
                fitter.Reset();
            }

            // Replaces the series via Reset and Add, so every running sum matches the new points.
            Reset();
            for (int i = 0; i < interpolation.Count; i++)
            {
                Add(interpolation.dV[i], interpolation.dT[i]);
            }
            interpolation.Dispose();            
        }

        /// <summary>
        /// An 11-point moving average, shorter at the ends. It works in place, so later points
        /// average values already smoothed, and the running sums are rebuilt afterwards.
        /// </summary>
        public void SmoothCurves()
        {
            int l = Count;
            for (int i = 0; i < l; i++)
            {
                double dx = 0;
                int cont = 0;
                int from = Math.Max(0, i - 5);
                // The window is clipped at both ends, e.g. i = 0 averages indices 0 to 5 (six
                // points).
                int to = Math.Min(l, i + 5 + 1);
                for (int j = from; j < to; j++)
                {
                    dx += dX[j];
                    cont++;
                }
                dx /= cont;
                dX[i] = dx;
            }
            ResetStatistics();
        }

        public void Normalize()
        {
            // With more than 50 points, each value becomes (t + yo)·sin(ang) + x·cos(ang), which
            // works out to (x − slope·t − intercept)·cos(ang): the residual from the fitted line.
            // With 50 or fewer points the values are unchanged, but SumTX is still rebuilt.
            if (Count == 0) return;
            int i;
            double ang = 0;
            double yo = 0;
            double magnitude = 1;
            double angle = 0;

            if (dT.Count > 50)
            {
                // The returned value is discarded; the call sets slope and intercept for
                // TrendAngle and Root.
                ang = LinearRegression(0);
                ang = TrendAngle;
                if (ang != 0) yo = Root();
                magnitude = Math.Cos(ang);
                angle = Math.Sin(ang);
            }
            SumTX = 0;
            slope = 0;
            for (i = 0; i < dX.Count; i++)
            {
                double dt = dT[i];
                double yn = dt + yo;
                double xn = dX[i];
                double x = yn * angle + xn * magnitude;
                dX[i] = x;
                SumTX += x * dt;
            }
            // Only dX statistics are rebuilt, because times are not modified.
            dX.ResetStatistics();
        }

        public Bitmap DrawHist(int width, int height, float Xfactor, float Yfactor, bool forcesize)
        {
            // Returns null for an empty series or a non-positive size. Unless forcesize is set,
            // the width is (rounded last time + 1) × Xfactor.
            if (dT.Count == 0 || width <= 0 || height <= 0) return null;
            int reqsize  = (int)Math.Round(dT[dT.Count - 1]) + 1;
            if (!forcesize) width = (int)(reqsize * Xfactor);
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            double minmaxy = 0;
            DrawHist(ref bitmap, Xfactor, Yfactor, forcesize, ref minmaxy);
            // If the curve's largest excursion is under a third of the height, the image is
            // cropped to 2.5 × excursion + 10 rows, centred. Example: height 400 and excursion 50
            // give a new height of 135, drawn at y offset −132.
            if (bitmap != null && minmaxy * 3 < height && !forcesize)
            {
                height = (int)(minmaxy * 2.5) + 10;
                Bitmap newbitm = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                Graphics g = Graphics.FromImage(newbitm);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.DrawImage(bitmap, 0, -(bitmap.Height - height)/2);
                g.Dispose();
                bitmap.Dispose();
                bitmap = null;
                bitmap = newbitm;
            }
            return bitmap;
        }

        /// <summary>
        /// Draws onto an existing bitmap; maxy returns the largest vertical distance of the curve
        /// from the centre row, in pixels.
        /// </summary>
        public void DrawHist(ref Bitmap bitmap, float Xfactor, float Yfactor, bool forcesize, ref double maxy)
        {
            #region costant initialization
            int width = bitmap.Width;
            int height = bitmap.Height;
            if (dT.Count == 0 || width <= 0 || height <= 0) return;
            Graphics g = Graphics.FromImage(bitmap);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Pen penpoint = new Pen(color);
            Pen pentline = new Pen(color);
            Pen penorder = new Pen(Color.Snow);
            Pen penzero = new Pen(Color.White, 2);
            bool dashDot = false;
            int baseline = height / 2;
            penorder.DashOffset = 4;

            // Value step between horizontal guide lines: it starts at 10 and grows by 5 until it
            // spans at least 10 pixels. Example: Yfactor 0.5 gives 20.
            int num2show = 5;
            do
            {
                num2show += 5;
            } while (num2show * Yfactor < 10);
            #endregion

            #region Draw order lines
            // Guide lines are mirrored above and below the centre and alternate solid and
            // dash-dot-dot; the zero line is thicker and white. When Yfactor is exactly 1, the
            // step is doubled.
            for (int i = 0; i < height / Yfactor; )
            {
                if (dashDot)
                    penorder.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                else
                    penorder.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                dashDot = !dashDot;
                Pen pen = penorder;
                if (i == 0) pen = penzero;
                g.DrawLine(pen, 0, baseline + i * Yfactor, width - 1, baseline + i * Yfactor);
                g.DrawLine(pen, 0, baseline - i * Yfactor, width - 1, baseline - i * Yfactor);
                if (Yfactor == 1) i += num2show;
                i += num2show;
            }
            #endregion

            #region plot measurements
            int num = dX.Count;
            num = (int)Math.Round(dT[dT.Count - 1]);
            // tp is left padding that right-aligns a curve narrower than the bitmap, and Pt is the
            // overflow of a wider curve. Example: width 500, last time 400 and Xfactor 1 give tp =
            // 99, placing the last point at x = 499.
            int tp = Math.Max(0, width - 1 - (int)(num * Xfactor));
            int Pt = Math.Max(0, (int)(num * Xfactor) - width - 1);
            dashDot = false;
            float ry;
            float pry = baseline;
            double ang = 0;
            double yo = 0;
            double mag = 1;
            double axn = 0;
            double axpn = 0;
            double ptx = tp - Pt;
            // Same rotation coefficients as Normalize, computed inline; yo is the Root value.
            if (removextrend && dT.Count > 50)
            {
                ang = LinearRegression(0);
                ang = -Math.Atan(slope);
                if (ang != 0) yo = -(intercept / Math.Sin(ang)) * Math.Cos(ang);
                mag = Math.Cos(ang);
                axn = Math.Sin(ang);
            }

            double trx = Math.Round(dT[dT.Count - 1]);
            int sdxbase = 0;
            // When the size is forced and the curve overflows, samples whose time falls before the
            // visible window start are skipped. The first visible value seeds the previous point.
            if (tp == 0)
            {
                if (forcesize)
                {
                    int x = (int)trx - width;
                    sdxbase = 0;
                    while (sdxbase < dT.Count && (int)Math.Round(dT[sdxbase]) < x) sdxbase++;
                    pry = baseline - (float)dX[sdxbase] * Yfactor;
                }
            }

            int i0 = 0;
            maxy = -1;
            try
            {
                // Vertical guide lines every 30 time units.
                if (drawTline)
                {
                    for (i0 = 0; i0 < (int)dT[dX.Count - 1]; i0 += 30)
                    {
                        g.DrawLine(penorder, i0 * Xfactor + tp - Pt, 0, i0 * Xfactor + tp - Pt, bitmap.Height);
                    }
                }

                i0 = tp;
                // i0 counts drawn points, so the first point only sets the previous position and
                // no line segment is drawn to it.
                for (int i = sdxbase; i < dX.Count; i0++, i++)
                {
                    int t = (int)(Math.Round(dT[i]) * Xfactor + tp - Pt);
                    ry = (float)dX[i];
                    if (smoothXCurve)
                    {
                        // Same 11-point average as SmoothCurves, but only for display; dX is not
                        // changed.
                        double dx = 0;
                        int cont = 0;
                        int from = Math.Max(0, i - 5);
                        int to = Math.Min(dX.Count, i + 5 + 1);
                        for (int j = from; j < to; j++)
                        {
                            dx += dX[j];
                            cont++;
                        }
                        dx /= cont;
                        ry = (float)dx;
                    }

                    if (removextrend && dX.Count > 50)
                    {
                        // Draws the rotated curve. axpn stores the first point's rotated
                        // horizontal position, so later points are measured from it and the curve
                        // starts at 0.
                        double xn = dT[i] + yo;
                        double axa = xn * mag - ry * axn - yo - axpn;
                        if (i == sdxbase)
                        {
                            axpn = axa;
                            axa = 0;
                        }
                        axa *= Xfactor;
                        double yn = baseline - (xn * axn + ry * mag) * Yfactor;
                        ry = (float)yn;
                        if (i0 > tp) g.DrawLine(pentline, (float)ptx, pry, (float)axa, ry);
                        ptx = axa;
                    }
                    else
                    {
                        // Bitmap y grows downward, so positive values plot above the centre row.
                        ry = baseline - ry * Yfactor;
                        if (i0 > tp) g.DrawLine(pentline, (float)ptx, pry, t, ry);
                        ptx = t;
                    }
                    pry = ry;
                    maxy = Math.Max(maxy, Math.Abs(baseline - ry));
                }
            }
            catch (Exception exc)
            {
                // A failure while plotting is written to the console, and drawing continues with
                // the trend line; the partial plot remains.
                Console.Write("Error en el módulo DrawHist paso {0} Error: {1}", i0, exc.Message);
            }
            #endregion

            #region plot trend
            if (xtrend && dT.Count > 50)
            {
                // Trend line from the fitted value at the first visible time to the fitted value
                // at the last time, drawn from tp to the right edge.
                double x1 = dT[sdxbase];
                double x2 = dT[dT.Count - 1];
                int yo1 = baseline - (int)(LinearRegression(x1) * Yfactor);
                int yo2 = baseline - (int)(LinearRegression(x2) * Yfactor);
                g.DrawLine(penpoint, tp, yo1, width, yo2);
            }
            #endregion
            g.Dispose();
        }

    }

    #region ArrayListEx
    /// <summary>
    /// List of doubles with running Sum, Sqare (sum of squares), Max and Min. Only Append, FIFO and
    /// ResetStatistics maintain these; inherited Add, RemoveAt and indexer writes do not.
    /// </summary>
    public class ArrayListEx : List<double>
    {
        public double Sum;
        public double Sqare;
        public double Max;
        public double Min;
        
        public ArrayListEx()
        {
            InitStatistics();
        }

        public void Reset()
        {
            this.Clear();
            InitStatistics();
        }

        void InitStatistics()
        {
            Sum = 0;
            Sqare = 0;
            // Sentinels that the first value replaces; an empty list reports these as Max and Min.
            Max = -10000000000;
            Min = 10000000000;
        }

        public void Append(double num)
        {
            this.Add(num);
            Sum += num;
            Sqare += num * num;
            Max = Math.Max(Max, num);
            Min = Math.Min(Min, num);
        }

        public double Mean()
        {
            // An empty list gives 0/0, i.e. NaN.
            return Sum / this.Count;
        }

        public double Median()
        {
            double result = 0;
            if (Count > 0)
            {
                List<double> list = new List<double>();
                foreach (double dx in this)
                {
                    double d = (double)dx;
                    list.Add(d);
                }
                list.Sort();
                // For an even count this takes the upper of the two middle values, e.g. index 2 of
                // four sorted values.
                result = list[list.Count / 2];
                list.Clear();
            }
            return result;
        }

        public double Sigma()
        {
            if (Count == 0) return 0;
            double n = 1.0 / Count;
            // Population standard deviation. Example: 1,2,3 give sqrt((14 − 12)/3) ≈ 0.816.
            return Math.Sqrt(n * (Sqare - n * Sum * Sum));
        }

        public double Range()
        {
            if (Count == 0) return 0;
            return Math.Abs(Max - Min);
        }

        public double MeanLast(int num)
        {
            double ret = 0;
            // Averages the last num values, or all of them if there are fewer; an empty list
            // returns 0.
            int sta_pos = Count > num ? Count - num : 0;
            int ret_num = 0;
            for (int i = sta_pos; i < Count; i++, ret_num++)
                ret += this[i];
            if (ret_num > 0) ret /= ret_num;
            return ret;
        }

        public double MeanFirst(int num)
        {
            double ret = 0;
            // Averages the first num values, or all of them if there are fewer.
            int end_pos = Count < num ? Count : num;
            for (int i = 0; i < end_pos; i++)
                ret += this[i];
            ret /= end_pos;
            return ret;
        }

        public void FIFO(double num, int max)
        {
            // Appends while below max. Otherwise it shifts left, dropping the first value, and
            // puts num at the end.
            if (Count < max)
            {
                Append(num);
                return;
            }
            // Max and Min are rescanned over the kept values, because the dropped value may have
            // been an extreme; Sum and Sqare are updated incrementally.
            Max = -10000000000;
            Min = 10000000000;
            double x = this[0];
            Sum -= x;
            Sqare -= x * x;

            for (int i = 0; i < Count - 1; i++)
            {
                x = this[i + 1];
                Max = Math.Max(Max, x);
                Min = Math.Min(Min, x);
                this[i] = x;
            }
            this[Count - 1] = num;
            Sum += num;
            Sqare += num * num;
            Max = Math.Max(Max, num);
            Min = Math.Min(Min, num);
        }

        public void ResetStatistics()
        {
            InitStatistics();
            for (int i = 0; i < Count; i++)
            {
                double x = (double)this[i];
                Sum += x;
                Sqare += x * x;
                Max = Math.Max(Max, x);
                Min = Math.Min(Min, x);
            }
        }
    }
    #endregion
}
