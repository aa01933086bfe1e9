using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using HWND = System.IntPtr;

using RENLALIO.ValsaRio.Fitting;

namespace RENLALIO.ValsaRio
{
    public class Measures
    {
        public ArrayListEx  dX;

        public ArrayListEx  dY;

        public ArrayListEx  dT;

        // Esto es truco para distinguir el caso en el que no hay nada pintado o no
        private const double dummy=0.0000000001;

        #region Atributos
        // Draw Parameter
        private bool xtrend;
        private bool removextrend;
        private bool ytrend;
        private bool removeytrend;
        private bool smoothXCurve;
        private bool smoothYCurve;
        private bool declinationcorrection = false;
        private double declination = 0;
        // Least Square Linear Fitting Variables
        private double  SumT;   // Acumulador de T
        private double  SumTT;  // Acumulador de T*T
        private double  SumY;   // Acumulador de Y
        private double  SumX;   // Acumulador de X
        private double  SumXX;  // Acumulador de X*X
        private double  SumYY;  // Acumulador de Y*Y
        private double  SumTX;  // Acumulador de T*X
        private double  SumTY;  // Acumulador de T*Y
        private double  slopeX; // pendiente
        private double  interceptX;// punto de corte
        private double  slopeY; 
        private double  interceptY;
        // Variables de FFT
        public double   PEMax;
        public double   PEMin;
        public double   PEPeriodeA;
        public double   PEPeriodeB;
        public double   PETrendAngle;

        private double  maxX;
        private double  minX;
        private double  maxY;
        private double  minY;
        private double  dTSquare;
        #endregion
        #region Propiedades

        public int Count
        {
            get { return dX.Count; }
        }

        public bool DrawXTrend
        {
            set {xtrend = value;}
        }

        public bool RemoveXTrend
        {
            set { removextrend = value; }
        }

        public bool DrawYTrend
        {
             set {ytrend = value;}
        }

        public bool RemoveYTrend
        {
            set { removeytrend = value; }
        }

        public bool SmoothXCurve
        {
            set { smoothXCurve = value; }
        }

        public bool SmoothYCurve
        {
            set { smoothYCurve = value; }
        }

        //
        // Trend angle of X and Y data
        //
        public double DCTrendAngle
        {
            get 
            {
                double  angle = 0;
                if (dT.Count >19)
                {
                    angle = GetLeastSquareLinearFitY(0);
                    // The line above only refreshes slopeY; its return value is discarded. The
                    // angle is the negated slope angle in radians, so a slope of 0.01 gives about
                    // -0.01. It stays 0 up to 19 points.
                    angle = -Math.Atan(slopeY);
                }
                return angle;
            }
        }

        public double ARTrendAngle
        {
            get 
            {
                double  angle = 0;
                if (dT.Count >50)
                {
                    angle = GetLeastSquareLinearFitX(0);
                    // Same as DCTrendAngle, but for X and only above 50 points.
                    angle = -Math.Atan(slopeX);
                }
                return angle;
            }
        }

        public double TSum
        {
            get { return SumT; }
        }

        public double YSum
        {
            get { return SumY; }
        }

        public double XSum
        {
            get { return SumX; }
        }

        public bool DeclinationCorrection
        {
            set { declinationcorrection = value; }
        }

        public double Declination
        {
            set { declination = value; }
        }
        
        #endregion
        #region Public Methods

        public Measures()
        {
            // Reset allocates the lists, so it must run before anything reads Count.
            Reset();

            xtrend = false;
            ytrend = false;
            removextrend = false;
            removeytrend = false;
            smoothXCurve = false;
            smoothYCurve = false;
        }

        public void Dispose()
        {
            dX.Reset();
            dY.Reset();
            dT.Reset();
        }
        //
        // Reset Datas
        public void Reset()
        {
            if (dX != null)
            {
                dX.Reset();
                dX = null;
            }
            dX = new ArrayListEx();  

            if (dY != null)
            {
                dY.Reset();
                dY = null;
            }
            dY = new ArrayListEx();

            if (dT != null)
            {
                dT.Reset();
                dT = null;
            }
            dT = new ArrayListEx();

            SumT = 0;
            SumTT = 0;
            SumX = 0;
            SumXX = 0;
            SumY = 0;
            SumYY = 0;
            SumTX = 0;
            SumTY = 0;
            slopeX = 0;
            interceptX = 0;
            slopeY = 0;
            interceptY = 0;

            // These sentinels assume that real values lie within ±1000. The first Add replaces
            // them.
            maxX = -1000;
            minX = 1000;
            maxY = -1000;
            minY = 1000;
        }
        //
        // Max value of X and Y data
        //
        public double[] Max()
        {
            double[] perturbation = new double[2];
            perturbation[0] = maxX ;
            perturbation[1] = maxY ;
            return perturbation;
        }
        //
        // Min value of X and Y data
        //
        public double[] Min()
        {
            double[] perturbation = new double[2];
            perturbation[0] = minX ;
            perturbation[1] = minY ;
            return perturbation;
        }
        //
        // Mean value of X and Y data
        //
        public double[] Mean()
        {
            double[] perturbation = new double[2];
            perturbation[0] = dX.Mean();
            perturbation[1] = dY.Mean();
            return perturbation;
        }
        //
        // Mean value of last X and Y data
        //
        public double[] MeanLast(int n)
        {
            double[] perturbation = new double[2];
            perturbation[0] = dX.MeanLast(n);
            perturbation[1] = dY.MeanLast(n);
            return perturbation;
        }

        public double[] MeanFirst(int n)
        {
            double[] perturbation = new double[2];
            perturbation[0] = dX.MeanFirst(n);
            perturbation[1] = dY.MeanFirst(n);
            return perturbation;
        }
        //
        // Absiss curve center
        //
        private double MeanX()
        {
            // The mean is taken from the running sum. With no points this divides by zero.
            return SumX / Count;
        }
        //
        // Ordinate curve center
        //
        private double MeanY()
        {
            return SumY / Count;
        }
        //
        // Calculates the Equation parameters Y = SlopeX*T + InterceptX in Least Square sense
        // Returns T = t's value  and also SlopeX and InterceptX variables
        // There is no problem to interpolation, Eq y=a+bt  is calculated;
        // but t is not going back in Eq. t=(y-a)/b 
        //
        public double GetLeastSquareLinearFitX(double t)
        {
            double n = dT.Count; 

            // With no points, or with all T values equal, the denominator is zero. Then 0 is
            // returned and slopeX and interceptX keep their previous values.
            if (((n * SumTT) - (SumT * SumT)) == 0)
                return 0;

            // This is the standard least squares slope (nΣtx − ΣtΣx)/(nΣt² − (Σt)²), taken from
            // the running sums.
            slopeX = ((n * SumTX) - (SumT * SumX)) / ((n * SumTT) - (SumT * SumT));
            interceptX = (SumX - (slopeX * SumT)) / n;

            // Every caller that reads slopeX or interceptX must call this first, because these
            // fields are only refreshed here.
            return slopeX * t + interceptX;
        }
        //
        // Calculates the Equation parameters Y = SlopeY*T + InterceptY in Least Square sense
        // Returns T = t's value  and also SlopeY and InterceptY variables
        //
        public double GetLeastSquareLinearFitY(double t)
        {
            double n = dT.Count;

            if (((n * SumTT) - (SumT * SumT)) == 0)
                return 0;

            slopeY = ((n * SumTY) - (SumT * SumY)) / ((n * SumTT) - (SumT * SumT));
            interceptY = (SumY - (slopeY * SumT)) / n;

            return slopeY * t + interceptY;
        }
        //
        // Calculates the sigma value of the X fitting along the trend
        //
        public double GetSigmaLinearFitX()
        {
            int     n = dT.Count;

            if (n < 2) return 0;

            double  sigma = 0;
            // The call only refreshes slopeX and interceptX; the value it returns is overwritten
            // in the loop.
            double  residual = (float)GetLeastSquareLinearFitX(10); // Default t value

            for (int i = 0; i < n; ++i)
            {
                residual = X(i);
                residual -= (slopeX * T(i) + interceptX);                // Avoid rounding errors
                residual *= residual;
                sigma += residual;
            }
            // Divides by n−2 because the fit uses up two degrees of freedom. The result is a
            // variance, with no square root taken.
            sigma = sigma / (n - 2);
            return sigma;
        }
        //
        // Gets the t value for the extrapolation of current fitting of Y data set
        // 
        public double GetYTrend()
        {
            double trend = 0;
            int n = dT.Count;

            if (n > 0)
            {
                // The fitted rise from t = 0 to the last time, meaning the slope times the last T.
                trend = GetLeastSquareLinearFitY(T(n - 1));
                trend -= interceptY;
            }
            return trend;
        }
        //
        // Gets the t value for the extrapolation of current fitting of X data set
        // 
        public double GetXTrend()
        {
            double trend = 0;
            int n = dT.Count;

            if (n > 0)
            {
                trend = GetLeastSquareLinearFitX(T(n - 1));
                trend -= interceptX;
            }
            return trend;
        }
        //
        // Calculates the sigma value of the Y fitting along the trend
        //
        public double GetSigmaLinearFitY()
        {
            int     n = dT.Count;

            if (n < 2) return 0;

            double  sigma = 0;
            double  residual = (float)GetLeastSquareLinearFitY(10); // Default t value

            for (int i = 0; i < n; ++i)
            {
                residual = Y(i);
                residual -= (slopeY * T(i) + interceptY);                // Avoid rounding errors
                residual *= residual;
                sigma += residual;
            }
            sigma = sigma / (n - 2);
            return sigma;
        }
        //
        // Calculates the point Y = 0 as intersection with data fitting the X trend
        //
        public double GetCrossTX()
        {
            // Needs at least 50 points; below that, 0 is returned and no fit is done.
            if (dT.Count < 50)
                return 0;

            double angle = 0;
            angle = GetLeastSquareLinearFitX(0);
            angle = -Math.Atan(slopeX);
            // This equals interceptX/slopeX, which is minus the time where the X trend crosses
            // zero. For example, an intercept of 2 and a slope of 0.5 give 4. Adding it to T moves
            // the time origin to that crossing.
            if (angle == 0) return 0;
            return -(interceptX/Math.Sin(angle))*Math.Cos(angle);
        }
        //
        // Calculates the point Y = 0 as intersection with data fitting the Y trend
        //
        public double GetCrossTY()
        {
            if (dT.Count < 50)
                return 0;

            double angle = 0;
            angle = GetLeastSquareLinearFitY(0);
            angle = -Math.Atan(slopeY);
            if (angle == 0) return 0;
            return -(interceptY/Math.Sin(angle))*Math.Cos(angle);
        }

        public double X(int idx)
        {
            // Indexes at or past Count return the tiny dummy value instead of throwing. Negative
            // indexes are not checked here.
            if (idx < this.Count)
            {
                return (double)dX[idx];
            }
            return dummy;   // Esto es truco para distinguir el caso en el que no hay nada pintado o no
        }

        public double Y(int idx)
        {
            if (idx < this.Count)
            {
                return (double)dY[idx];
            }
            return dummy;   // Esto es truco para distinguir el caso en el que no hay nada pintado o no
        }

        public double T(int idx)
        {
            if (idx < this.Count)
            {
                return (double)dT[idx];
            }
            return dummy;   // Esto es truco para distinguir el caso en el que no hay nada pintado o no
        }

        public double RMSX()
        {
            if (this.Count > 1)
            {
                // The root mean square is taken about zero, not about the mean, because the raw
                // sum of squares is used.
                return Math.Sqrt(SumXX / this.Count);
            }
            else
                return 0;
        }

        public double RMSY()
        {
            if (this.Count > 1)
            {
                return Math.Sqrt(SumYY / this.Count);
            }
            else
                return 0;
        }

        /// <summary>
        /// Every sample updates the running sums, the extremes and the three lists together.
        /// Writing to the lists directly would leave the fits and the RMS values stale.
        /// </summary>
        public void Add(double dx, double dy, double dt)
        {
            SumT += dt;
            SumTT += dt * dt;
            SumX += dx;
            SumY += dy;
            SumXX += dx * dx;
            SumYY += dy * dy;
            SumTX += dx * dt;
            SumTY += dy * dt;

            maxX = Math.Max(maxX, dx);
            minX = Math.Min(minX, dx);
            maxY = Math.Max(maxY, dy);
            minY = Math.Min(minY, dy);

            dX.Append(dx);
            dY.Append(dy);
            dT.Append(dt);
        }
        /// <summary>
        /// Acumula datos en un stack de tamaño máximo fijo N
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="dt"></param>
        /// <param name="n"></param>
        public void FIFO(double dx, double dy, double dt, int n)
        {
            SumT += dt;
            SumTT += dt * dt;
            SumX += dx;
            SumY += dy;
            SumXX += dx * dx;
            SumYY += dy * dy;
            SumTX += dx * dt;
            SumTY += dy * dt;

            maxX = Math.Max(maxX, dx);
            minX = Math.Min(minX, dx);
            maxY = Math.Max(maxY, dy);
            minY = Math.Min(minY, dy);

            if (dX.Count == n)
            {
                double w = T(0);
                double x = X(0);
                double y = Y(0);
                SumT -= w;
                SumTT -= w * w;
                SumX -= x;
                SumY -= y;
                SumTX -= x * w;
                SumTY -= y * w;
                SumXX -= x * x;
                SumYY -= y * y;
            }
            // All three lists must roll together so that X, Y and T at the same index stay paired.
            dX.FIFO(dx, n);
            dY.FIFO(dy, n);
            dT.FIFO(dt, n);
        }

        public Bitmap DrawHist( int width, int height,
                                float Xfactor, float Yfactor,
                                bool forcesize)
        {
            Bitmap      bitmap = null;

            // No bitmap is returned without data or with a non-positive size.
            if (dT.Count == 0 || width <= 0 || height <= 0)
                return null;
            //
            // Get the camera time
            //
            int     currenttime = (int)Math.Round((double)T(dT.Count -1)) + 1;
            //
            // Calculates the width on lapse
            //
            if (!forcesize)
            width = (int)(currenttime * Xfactor);
            //
            // No passes from 800 pixels
            //
            height = Math.Min(height, 800);
            // 32 bpp: the realtime graph goes to a PictureBox, and under Mono a 24 bpp bitmap there
            // is not shown (libgdiplus).
            bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            // install the painter object
            Graphics    g = Graphics.FromImage(bitmap);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // make the pens
            Pen pen0 = new Pen(Color.DeepSkyBlue);         // Sample Blue
            Pen pen1 = new Pen(Color.Orange);               // Sample Orange
            Pen pen2 = new Pen(Color.DeepSkyBlue);              // Trend Blue
            Pen pen3 = new Pen(Color.Red);              // Trend Red
            Pen pen4 = new Pen(Color.Snow);             // Line gray
            Pen pen5 = new Pen(Color.White, 2);         // Line center

            bool    dash = false;
            int     center = height / 2;
            pen4.DashOffset = 4;
            int     scale = 5;

            // The grid step starts at 10 and grows by 5 until lines are at least 10 pixels apart.
            // For example, a Yfactor of 0.5 gives 20.
            do
            {
                scale += 5;
            }
            while(scale * Yfactor < 10);
            // paint a grid
            for (int line = 0; (line < height / Yfactor); line += scale)
            {
                if (dash)
                {
                    pen4.DashStyle = DashStyle.DashDotDot;
                }
                else
                {
                    pen4.DashStyle = DashStyle.Solid;
                }
                dash = !dash;

                Pen     pen;
                pen = pen4;

                if (line == 0)
                {
                    pen = pen5;
                }
                g.DrawLine(pen, 0, center + line * Yfactor, width - 1, center + line * Yfactor);
                g.DrawLine(pen, 0, center - line * Yfactor, width - 1, center - line * Yfactor);

                // With a Yfactor of 1, the step is applied twice, so the line count is halved.
                if (Yfactor == 1) line += scale;
            }

            int     nValues = dX.Count;

            nValues = (int)Math.Round((double)T(dT.Count - 1));

            // When the data is narrower than the bitmap, it is right-aligned by firstValue. When
            // it is wider, time2scroll shifts it left so that the newest data ends at the right
            // edge.
            int     firstValue = Math.Max(0, width - 1 - (int)(nValues * Xfactor));
            int     time2scroll = Math.Max(0, (int)(nValues * Xfactor) - width - 1);

            // Line drawing
            dash = false;
            float   value;
            float   prevValuex = center;
            float   prevValuey = center;
            //
            // Linear Trends variables 
            //
            double  trendangle = 0;
            double  crosspoint = 0;
            double  cosinus = 1;
            double  sinus = 0;
            double  prevTrendValue = 0;
            double  prevtimex = firstValue - time2scroll;
            if (removextrend)
            {
                if (dT.Count > 50)
                {
                    trendangle = GetLeastSquareLinearFitX(0);
                    trendangle = -Math.Atan(slopeX);
                    if (trendangle != 0) crosspoint = -(interceptX / Math.Sin(trendangle)) * Math.Cos(trendangle);
                    cosinus = Math.Cos(trendangle);
                    sinus = Math.Sin(trendangle);
                }
            }

            double  prevtrendytime = 0;
            double  prevtrendyvalue = 0;
            double  trendytimecos = 1;
            double  trendyvaluesin = 0;
            double  prevtimey = firstValue - time2scroll;
            double  prevTrendYValue = 0;
            if (removeytrend)
            {
                if (dT.Count > 50)
                {
                    prevtrendytime = GetLeastSquareLinearFitY(0);
                    prevtrendytime = -Math.Atan(slopeY);
                    if (prevtrendytime != 0) prevtrendyvalue = -(interceptY / Math.Sin(prevtrendytime)) * Math.Cos(prevtrendytime);
                    trendytimecos = Math.Cos(prevtrendytime);
                    trendyvaluesin = Math.Sin(prevtrendytime);
                }
            }

            double  maxdrawed = -1;
            double  currenttimeint = Math.Round((double)T(dT.Count - 1));
            int     firstindex = 0;
            // With a forced size and data wider than the bitmap, drawing starts at the first
            // sample within the visible time span. The previous point starts from that sample so
            // that no line runs in from the center.
            if (firstValue == 0)
            {
                if (forcesize)
                {
                    int j = (int)currenttimeint - (int)(width / (double)Xfactor);
                    firstindex = 0;
                    while (firstindex < dT.Count && (int)Math.Round((double)T(firstindex)) < j ) firstindex++;

                    prevValuex = center - (float)X(firstindex) * Yfactor;
                    prevValuey = center - (float)Y(firstindex) * Yfactor;
                }
            }

            // Prevent drawing zone off limits error
            int i = 0;
            double newvalue = -1;
            try
            {
                // Vertical grid lines are drawn every 30 time units.
                for (i = 0; i < (int)T(dX.Count - 1); i += 30)
                {
                    g.DrawLine(pen4, (float)(i * Xfactor + firstValue - time2scroll), 0, (float)(i * Xfactor + firstValue - time2scroll), height);
                }
                i = firstValue;
                int j = firstindex;
                int k = time2scroll - time2scroll / 10 * 10;
                while (j < dX.Count)
                {
                    int nn = (int)(Math.Round(T(j)) * Xfactor + firstValue - time2scroll);

                    value = (float)X(j);
                    if (smoothXCurve)
                    {
                        double d = 0;
                        int m = 0;
                        // This is a centered moving average of up to 11 points, cut short at the
                        // ends. For example, at j = 0 only 6 points are averaged.
                        int start = Math.Max(0, j - 5);
                        int stop = Math.Min(dX.Count, j + 5 + 1);
                        for (int l = start; l < stop; l++)
                        {
                            d += X(l);
                            m++;
                        }
                        d /= m;
                        value = (float)d;
                    }
                    if (removextrend)
                    {
                        if (dX.Count > 50)
                        {
                            //
                            // Measure over the true place
                            // There is a difference in the origin of the refered fitting
                            //
                            double ttmp = T(j) + crosspoint;
                            // Rotation.
                            double vvtmp = ttmp * cosinus - value * sinus - crosspoint - prevTrendValue;
                            // The first drawn point sets the horizontal offset, so the rotated
                            // curve starts at x = 0.
                            if (j == firstindex)
                            {
                                prevTrendValue = vvtmp;
                                vvtmp = 0;
                            }
                            vvtmp *= Xfactor;
                            newvalue = center - (ttmp * sinus + value * cosinus) * (double)Yfactor;
                            value = (float)newvalue;
                            g.DrawLine(pen0, (float)prevtimex, prevValuex, (float)vvtmp, value);
                            prevtimex = vvtmp;
                        }
                        else 
                        {
                            value = center - value * Yfactor;
                            g.DrawLine(pen0, (float)prevtimex, prevValuex, nn, value);
                            prevtimex = nn;
                        }
                    }
                    else
                    {
                        value = center - value * Yfactor;
                        g.DrawLine(pen0, (float)prevtimex, prevValuex, nn, value);
                        prevtimex = nn;
                    }
                    prevValuex = value;
                    maxdrawed = Math.Max(maxdrawed, Math.Abs(center - value));

                    value = (float)Y(j);

                    if (smoothYCurve)
                    {
                        double d = 0;
                        int m = 0;
                        int start = Math.Max(0, j - 5);
                        int stop = Math.Min(dY.Count, j + 5 + 1);
                        for (int l = start; l < stop; l++)
                        {
                            d += Y(l);
                            m++;
                        }
                        d /= m;
                        value = (float)d;
                    }
                    if (removeytrend)
                    {
                        if (dT.Count > 50)
                        {
                            double  ttmp = T(j) + prevtrendyvalue;
                            // Rotation.
                            double  vvtmp = ttmp * trendytimecos - value * trendyvaluesin - prevtrendyvalue - prevTrendYValue;
                            // The first drawn point sets the Y curve's own horizontal offset, so it
                            // also starts at x = 0.
                            if (j == firstindex)
                            {
                                prevTrendYValue = vvtmp;
                                vvtmp = 0;
                            }
                            vvtmp *= Xfactor;
                            double  tmpvalue = center - (ttmp * trendyvaluesin + value * trendytimecos) * (double)Yfactor;
                            value = (float)tmpvalue;
                            g.DrawLine(pen1, (float)prevtimey, prevValuey, (float)vvtmp, value);
                            prevtimey = vvtmp;
                        }
                        else 
                        {
                            value = center - value * Yfactor;
                            g.DrawLine(pen1, (float)prevtimey, prevValuey, nn, value);
                            prevtimey = nn;
                        }
                    }
                    else 
                    {
                        value = center - value * Yfactor;
                        g.DrawLine(pen1, (float)prevtimey, prevValuey, nn, value);
                        prevtimey = nn;
                    }
                    prevValuey = value;
                    maxdrawed = Math.Max(maxdrawed, Math.Abs(center - value));
                    i++;
                    j++;
                    k++;
                }
            }
            catch (Exception ex)
            {
                // Drawing outside the bitmap is caught here, so whatever was drawn so far is still
                // returned.
                Console.Write("Error en el módulo DrawHist paso {0} Error: {1}", i, ex.Message);
            }
            //
            // Trend X Lines
            //
            if (xtrend)
            {
                if (dT.Count > 50)
                {
                    double  timestart = T(firstindex);
                    double  timestop = T(dT.Count - 1);
                    int     startval = center - (int)(GetLeastSquareLinearFitX(timestart) * Yfactor);
                    int     stoptval = center - (int)(GetLeastSquareLinearFitX(timestop) * Yfactor);
                    g.DrawLine(pen2, firstValue, startval, width, stoptval);
                }
            }
            //
            // Trend Y Lines
            //
            if (ytrend)
            {
                if (dT.Count > 50)
                {
                    double timestart = T(firstindex);
                    double timestop = T(dT.Count - 1);
                    int startval = center - (int)(GetLeastSquareLinearFitY(timestart) * Yfactor);
                    int stoptval = center - (int)(GetLeastSquareLinearFitY(timestop) * Yfactor);
                    g.DrawLine(pen3, firstValue, startval, width, stoptval);
                }
            }
            g.Dispose();
            //
            // Calculates the new height because the values are overflowed over the size  
            //
            if (maxdrawed*3 < height && !forcesize )
            {
                height = (int)Math.Min(2.5 * maxdrawed + 10, 800.0);
                Bitmap  tmpBitmap;
                tmpBitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                // install the painter object
                g = Graphics.FromImage(tmpBitmap);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                // The negative offset keeps the center line in the middle of the smaller bitmap.
                g.DrawImage(bitmap, 0, -(bitmap.Height - height) / 2);
                g.Dispose();
                bitmap.Dispose();
                bitmap = null;
                bitmap = tmpBitmap;
            }

            return bitmap;
        }
        //
        // Draw the Fast Fourier Transform of X data 
        //
        public Bitmap DrawFFT(int width, int height,
                                float Yfactor)
        {
            // Slots after dT.Count keep the default zero value, so the series is zero-padded up to
            // the power-of-two length.
            int     nSamples = NSamplesNeeded(dT.Count);
            //
            // AForge Complex Numbers Support
            //
            AForge.Fourier.Complex[] data = new AForge.Fourier.Complex[nSamples];

            PEMax = -1000;
            PEMin = 1000;
            int i;
            double  datavalue;
            for (i = 0; i < dT.Count; i++)
            {
                datavalue = X(i);
                if (datavalue > PEMax) PEMax = datavalue;
                if (datavalue < PEMin) PEMin = datavalue;
                data[i].Re = (float)datavalue;
                data[i].Im = 0;
            }
            // FFT
            AForge.Fourier.FourierTransform ft = new AForge.Fourier.FourierTransform();
            AForge.Fourier.FourierTransform.FFT(data, AForge.Fourier.FFTDirection.Forward);
            // Look for the maximmun value ( avoid 0 of course)
            float   maxvalue = 0;
            int     maxfreq = 0;
            // Only the first half of the bins is searched, because the input is real and the upper
            // half mirrors the lower half.
            int     n2 = nSamples >> 1;
            for (i = 1; i < n2; i++)
            {
                if (data[i].Magnitude > maxvalue)
                {
                    maxvalue = data[i].Magnitude;
                    maxfreq = i;
                }
            }
            // Clear the axis
            for (i = 0; i < dT.Count; i++)
            {
                // This overwrites the Y series of this instance, so afterwards it holds the FFT
                // peaks instead of measurements. DrawPE calls this on a private copy for that
                // reason.
                dY[i] = 0;
            }

            // Scales the drawn peak so that the largest magnitude takes a third of the height,
            // after the Yfactor that DrawHist applies.
            float   ratio = height / (3 * maxvalue * Yfactor);
            // Samples per time unit. For example, 2 samples per second gives a freqperiod of 2.
            float   freqperiod = dT.Count / (float)T(dT.Count - 1);
            if (maxfreq > 0)
            {
                //
                // Core Period
                //
                if (nSamples / maxfreq < dT.Count)
                    dY[nSamples/maxfreq] = (double)data[maxfreq].Magnitude * ratio;
                // The period in time units is the buffer length divided by the bin number and by
                // the sample rate. For example, 1024 samples at 2 per second with the peak in bin
                // 8 gives 64.
                PEPeriodeA = nSamples /(freqperiod * maxfreq);
            }
            // Get the secondary peak
            int     auxfreq = 0;
            float   auxvalue = 0;
            for (i = 1; i < n2; i++)
            {
                double  period = nSamples / (freqperiod * i);
                // A secondary peak must reach at least half of the main peak's magnitude. Bin 0 is
                // skipped here.
                if (i != maxfreq && data[i].Magnitude > maxvalue * 0.5)
                {
                    // Periods are different from current period
                    if (data[i].Magnitude > auxvalue && ( ((period > PEPeriodeA) && ((period % PEPeriodeA) != 0)) || ((period < PEPeriodeA) && (PEPeriodeA % period != 0))))
                    {
                        auxvalue = data[i].Magnitude;
                        auxfreq = i;
                    }
                }
            }
            if (auxfreq > 0)
            {
                PEPeriodeB = nSamples / (freqperiod * auxfreq);
                if (nSamples / auxfreq < dT.Count)
                    dY[nSamples/auxfreq] = (double)data[auxfreq].Magnitude * ratio;
            }
            else
                PEPeriodeB = 0;
            //
            // Draw the resulting histogram ( this is the FFT graph of periods)
            //
            return DrawHist(width, height, 1, Yfactor, false);
        }

        /// <summary>
        /// Returns the smallest power of two that is at least len, for the FFT buffer. For example,
        /// 100 gives 128 and 128 gives 128. Only lengths up to 1&lt;&lt;17 are covered, a len
        /// of 1 gives 2 so that the buffer can hold the sample, and a len of 0 gives 0.
        /// </summary>
        private static int NSamplesNeeded(int len)
        {
            for (int n = 16; n >= 0; n--)
            {
                if (1 << n < len)
                    return 1 << (n + 1);
            }
            return len == 1 ? 2 : 0;
        }
        //
        // Draw the Polar error covariance
        //
        public Bitmap DrawPE(   int width,
                                ref int height,
                                float Yfactor)
        {
            if (dT.Count == 0)
                return null;

            int i;
            //
            // Linear Trends variables 
            //
            double  trendangle = 0;
            double  crosspoint = 0;
            double  cosinus = 1;
            double  sinus = 0;
            if (dT.Count > 50)
            {
                trendangle = GetLeastSquareLinearFitX(0);
                trendangle = -Math.Atan(slopeX);
                if (trendangle != 0) crosspoint = -(interceptX / Math.Sin(trendangle)) * Math.Cos(trendangle);
                cosinus = Math.Cos(trendangle);
                sinus = Math.Sin(trendangle);
            }
            PETrendAngle = trendangle;
            //
            // Calculates the Histogram by its own
            //
            Measures    localhist = new Measures();
            double  declinationcorrectionvalue = 1;
            if (declinationcorrection)
            {
                // Divides by the cosine of the declination, converted from degrees. For example,
                // 60 degrees doubles the values.
                declinationcorrectionvalue = 1 / Math.Cos(declination * Math.PI / 180);
            }

            double  maxdrawed = -1;
            double ttmp,vvtmp,toutmp,voutmp;
            for (i = 0; i < dX.Count; i++)
            {
                // This is the same zero-crossing shift and rotation as in DrawHist, so the X drift
                // is removed before the FFT.
                ttmp = T(i) + crosspoint;
                vvtmp = X(i);
                // Rotation
                toutmp = ttmp * cosinus - vvtmp * sinus - crosspoint;
                voutmp = (ttmp * sinus + vvtmp * cosinus) * declinationcorrectionvalue;
                maxdrawed = Math.Max(maxdrawed, Math.Abs(voutmp));
                localhist.Add(voutmp, 0, toutmp);
            }
            // The height is passed back to the caller through ref, sized from the largest
            // corrected value.
            height = (int)(2.5 * maxdrawed * Yfactor);
            //
            // Resampling to 0.5 secs
            //
            localhist.Resample(0.5);
            //
            // Draw the polar error covariance
            //
            Bitmap bitmap =  localhist.DrawFFT(width, height, Yfactor);
            //
            // Show some datas
            //
            PEPeriodeA = localhist.PEPeriodeA;
            PEPeriodeB = localhist.PEPeriodeB;
            PEMax = localhist.PEMax;
            PEMin = localhist.PEMin;
            return bitmap;
        }
        //
        // Reset to the nearest number with thew fixed delta T
        //
        public  void Resample(double deltaT)
         {
            if (deltaT == 0 || deltaT > 1 || dT.Count == 0)
                return;

            deltaT = 1.0 / (int)(1.0 / deltaT);


            double  finaltime = dT[this.Count - 1];

            Sampler     localhistX = new Sampler ();
            Sampler     localhistY = new Sampler ();
            //
            // Least square linear fitting routine needs a additional reset
            //
            LeastSquaresLinear  squareX = new LeastSquaresLinear();
            LeastSquaresLinear  squareY = new LeastSquaresLinear();
            int     k = 0;
            double  currtimesample = 0;
            // Builds one sample every deltaT from time 0 up to the last time. Each value comes
            // from a local straight-line fit over up to six raw points around index k, so that
            // uneven raw timing is turned into an even grid.
            while (currtimesample <= finaltime)
            {
                while ((int)T(k) < currtimesample && k < this.Count) k++; // discard the jump
                for (int l = Math.Max(0, k - 3); l < Math.Min(this.Count, k + 3); l++)
                {
                    squareX.Stats(dT[l], dX[l]);
                    squareY.Stats(dT[l], dY[l]);
                }
                localhistX.Add(currtimesample, squareX.Fit(currtimesample));
                localhistY.Add(currtimesample, squareY.Fit(currtimesample));
                // The fitters accumulate their data, so they must be reset after every sample.
                // Otherwise each fit would also include the windows of all earlier samples.
                squareX.Reset();
                squareY.Reset();
                currtimesample += deltaT ;
            }
            // Reset clears the lists and every running sum before the resampled points are added
            // back through Add. This keeps the sums, min and max consistent with the new series.
            Reset();
            //
            // Reajust the measures list
            //
            for (int l = 0; l < localhistX.Count; l++)
            {
                Add(localhistX.dV[l], localhistY.dV[l], localhistX.dT[l]);
            }
            localhistX.Dispose();
            localhistY.Dispose();
        }
        //
        // Smooth raw measures
        // applaying a Flat pass filter
        //
        public void SmoothCurves()
        {
            int     n = this.Count;
            // As in NormalizeY, the sums and bounds are rebuilt from the smoothed values.
            SumX = 0;
            SumXX = 0;
            SumTX = 0;
            SumY = 0;
            SumYY = 0;
            SumTY = 0;
            maxX = -1000;
            minX = 1000;
            maxY = -1000;
            minY = 1000;
            //
            // Smoothing raw data
            //
            for (int i = 0; i < n; i++)
            {
                double  value = 0;
                int     m = 0;
                int     start = Math.Max(0, i - 5);
                int     stop = Math.Min(n, i + 5 + 1);
                // This smoothing works in place, so the window of each point already contains the
                // smoothed values of the points before it.
                for (int l = start; l < stop; l++)
                {
                    value += X(l);
                    m++;
                }
                value /= m;
                dX[i] = value;
                SumX += value;
                SumXX += value * value;
                SumTX += value * T(i);
                maxX = Math.Max(maxX, value);
                minX = Math.Min(minX, value);

                value = 0;
                m = 0;
                start = Math.Max(0, i - 5);
                stop = Math.Min(n, i + 5 + 1);
                for (int l = start; l < stop; l++)
                {
                    value += Y(l);
                    m++;
                }
                value /= m;
                dY[i] = value;
                SumY += value;
                SumYY += value * value;
                SumTY += value * T(i);
                maxY = Math.Max(maxY, value);
                minY = Math.Min(minY, value);
            }
        }
        //
        // normalize X
        //
        public  void NormalizeX(){
            if (this.Count == 0) return;
            //
            // Substract values to really measures
            //
            int     i;
            //
            // Linear Trends variables 
            //
            double  trendangle = 0;                     // Tangente de la pendiente

            double  crosspoint = 0;
            double  cos_x = 1;
            double  sin_x = 0;

            if (dT.Count > 50)
            {
                trendangle = GetLeastSquareLinearFitX(0); // actualiza la pendiente
                // The angle comes from the X fit and the crosspoint from GetCrossTX. Both only
                // apply above 50 points. With fewer points the loop leaves X unchanged.
                trendangle = ARTrendAngle;                // Calcula el angulo
                crosspoint = GetCrossTX();                // Calcula el punto de corte en X que es el valor en T cuando el angulo particular se hace 0
                cos_x = Math.Cos(trendangle);             // Coseno y seno del  angulo
                sin_x = Math.Sin(trendangle);
            }

            // As in NormalizeY, the X sums and bounds are rebuilt from the new values.
            SumX = 0;
            SumXX = 0;
            SumTX = 0;
            maxX = -1000;
            minX = 1000;

            for (i = 0; i < dX.Count; i++)
            {
                double     ttmp = T(i) + crosspoint;       // T más la nueva contaminación t = t + b/SIN (RAD (a)) * COS (ARCO (a))
                double     deletedvalue = X(i);            // En X solo hay contaminación horizontal. 
                // This keeps the rotated value component, so the fitted trend is taken out of X.
                double     newXvalue = ttmp*sin_x+deletedvalue*cos_x;   //Ecuacion de la recta transformada
                dX[i] = newXvalue;                          // Resultado
                SumX += newXvalue;
                SumXX += newXvalue * newXvalue;
                SumTX += newXvalue * T(i);
                maxX = Math.Max(maxX, newXvalue);
                minX = Math.Min(minX, newXvalue);
            }
        }
        //
        // normalize Y
        //
        public void NormalizeY()
        {
            if (this.Count == 0) return;
            //
            // Substract values to really measures
            //
            int     i;
            //
            // Linear Trends variables 
            //
            double  trendangle = 0;

            double  crosspoint = 0;
            double  cos_x = 1;
            double  sin_x = 0;

            if (dT.Count > 50)
            {
                trendangle = GetLeastSquareLinearFitY(0);
                trendangle = DCTrendAngle;
                // The shift uses the crossing of the X trend, while the angle comes from the Y
                // fit.
                crosspoint = GetCrossTX();
                cos_x = Math.Cos(trendangle);
                sin_x = Math.Sin(trendangle);
            }

            // The Y sums are cleared only after the angle has been fitted, because the fit reads
            // them. They are then rebuilt from the new values, and so are the bounds.
            SumY = 0;
            SumYY = 0;
            SumTY = 0;
            maxY = -1000;
            minY = 1000;

            for (i = 0; i < dX.Count; i++)
            {
                double ttmp = T(i) + crosspoint;
                double deletedvalue = Y(i);
                double newXvalue = ttmp * sin_x + deletedvalue * cos_x;
                dY[i] = newXvalue;
                SumY += newXvalue;
                SumYY += newXvalue * newXvalue;
                SumTY += newXvalue * T(i);
                maxY = Math.Max(maxY, newXvalue);
                minY = Math.Min(minY, newXvalue);

            }
        }

        public double   NormalizedRMSY()
        {
            if (this.Count == 0) return 0;
            //
            // Substract values to really measures
            //
            int     i;
            //
            // Linear Trends variables 
            //
            double  trendangle = 0;

            double  crosspoint = 0;
            double  cos_x = 1;
            double  sin_x = 0;

            if (dT.Count > 50)
            {
                trendangle = GetLeastSquareLinearFitY(0);
                trendangle = DCTrendAngle;
                crosspoint = GetCrossTX();
                cos_x = Math.Cos(trendangle);
                sin_x = Math.Sin(trendangle);
            }

            // Computes the same transform as NormalizeY, but without changing any data or sums.
            double  SumNormYY = 0;

            for (i = 0; i < dX.Count; i++)
            {
                double ttmp = T(i) + crosspoint;
                double deletedvalue = Y(i);
                double newXvalue = ttmp * sin_x + deletedvalue * cos_x;
                SumNormYY += newXvalue * newXvalue;
            }
            // The root mean square of the detrended Y values, taken about zero.
            return Math.Sqrt(SumNormYY / this.Count);
        }
    }
    #endregion
}
