/*
 * Computes a PID controller output from successive error samples. Each getPID call sums a
 * proportional term, an averaged and clamped integral term, and a derivative term, then remembers
 * the error for the next call; the timed overload also remembers the time. The integral sum
 * restarts after a number of calls set by CountReset. Reset clears the running state but keeps the
 * gains and limits.
 */
using System;

namespace RENLALIO.ValsaRio
{
    /// <summary>
    /// Class for PID calculations
    /// </summary>
    public class PID
    {
        #region Attributes

        private double pTerm;
        private double iTerm;
        private double dTerm;

        private double iSum;

        private double pK;
        private double iK;
        private double dK;

        private double iMin;
        private double iMax;

        private double lasterror;
        private double lastT;

		/// <summary>
		/// count is the number of calls since the integral sum last restarted.
		/// </summary>
		private double countReset;
		private double count;

        #endregion

        #region Properties

        /// <summary>
        /// Kp
        /// </summary>
        public double Kp
        {
            get { return pK; }
            set { pK = value; }
        }

        /// <summary>
        /// Ki
        /// </summary>
        public double Ki
        {
            get { return iK; }
            set { iK = value; }
        }

        /// <summary>
        /// Kd
        /// </summary>
        public double Kd
        {
            get { return dK; }
            set { dK = value; }
        }

        /// <summary>
        /// Minimum I term
        /// </summary>
        public double MinI
        {
            get { return iMin; }
            set { iMin = value; }
        }

        /// <summary>
        /// Maximum I term
        /// </summary>
        public double MaxI
        {
            get { return iMax; }
            set { iMax = value; }
        }

        /// <summary>
        /// Last error
        /// </summary>
        public double LastError
        {
            set { lasterror = value; }
        }

        /// <summary>
        /// Last time
        /// </summary>
        public double LastT
        {
            set { lastT = value; }
        }

		/// <summary>
		/// Count reset
		/// </summary>
		public int CountReset
		{
			set { countReset = value; }
		}

        /// <summary>
        /// P term
        /// </summary>
        public double TermP
        {
            get { return pTerm; }
        }

        /// <summary>
        /// I term
        /// </summary>
        public double TermI
        {
            get { return iTerm; }
        }

        /// <summary>
        /// D term
        /// </summary>
        public double TermD
        {
            get { return dTerm; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public PID()
        {
            iSum = 0;
            lasterror = 0;
            lastT = 0;
            pK = 0;
            iK = 0;
            dK = 0;
            // All gains start at zero, so the output is 0 until one is set.
            iMax = 10;
            iMin = -10;

			count = 0;
			countReset = 50;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="P">P</param>
        /// <param name="I">I</param>
        /// <param name="D">D</param>
        /// <param name="Imax">Imax</param>
        /// <param name="Imin">Imin</param>
        public PID(double P, double I, double D, double Imax, double Imin)
        {
            iSum = 0;
            lasterror = 0;
            lastT = 0;
            pK = P;
            iK = I;
            dK = D;
            iMax = Imax;
			iMin = Imin;

			count = 0;
			countReset = 50;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Get function	
        /// </summary>
        /// <param name="error">Error</param>
        /// <returns>PID</returns>
        public double getPID(double error)
        {
            pTerm = error * pK;
			// The test uses count before its increment. With countReset = 50, call 52 restarts the
			// sum with count = 1, and later restarts come every 51 calls.
			if (count++ > countReset)
			{
				count = 1;
				iSum = 0;
			}
            iSum += error;
            iSum = Math.Min(iMax, Math.Max(iMin, iSum));
            // Dividing by count gives a per-call average. For example, iSum = 6 after 3 calls with
            // Ki = 2 gives iTerm = 4.
            iTerm = iSum * iK / count;
            dTerm = (error - lasterror) * dK;
            lasterror = error;

            return pTerm + iTerm + dTerm;
        }

        /// <summary>
        /// Get function	
        /// </summary>
        /// <param name="error">Error</param>
        /// <param name="T">Time</param>
        /// <returns>PID</returns>
        public double getPID(double error, double T)
        {
            pTerm = error * pK;
            // lastT is 0 after construction or Reset, so the first call uses T itself as DeltaT.
            // Equal successive times give DeltaT = 0 and a non-finite derivative term.
            double DeltaT = T - lastT;
			if (count++ > countReset)
			{
				count = 1;
				iSum = 0;
			}
            // The integral here accumulates error times elapsed time. The one-argument overload
            // never updates lastT.
            iSum += error * DeltaT;
            iSum = Math.Min(iMax, Math.Max(iMin, iSum));
            iTerm = iSum * iK / count;
            dTerm = (error - lasterror) * dK / DeltaT;
            lasterror = error;
            lastT = T;

            return pTerm + iTerm + dTerm;
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            iSum = 0;
            lasterror = 0;
            lastT = 0;
			// Setting count to 0 makes the next restart cycle a full one.
			count = 0;
        }

        #endregion
    }
}
