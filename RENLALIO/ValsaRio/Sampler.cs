using System;
using System.Collections.Generic;

namespace RENLALIO.ValsaRio
{
	/// <summary>
	/// Class for getting samples and measure some parameters and store both x,y
	/// </summary>
	public class Sampler
	{
		// Store the asciss information
		public List<double> dT;
		//  Store the abcitss information as time and date
		public List<DateTime> lstDate;
		// Store the ordenate information
		public List<double> dV;
		// Get the difference to the previous sample
		public List<double> lstDifferences;
		// Max value read from all stored samples
		public double Max;
		// Mix value read from all stored samples
		public double Min;
		//  Sum of the asciss values
		public double SumT;
		// Sum of asciss values squared
		public double SumTT;
		//  Sum of orddenate the values
		public double SumV;
		// Sum of ordenate values squared
		public double SumVV;
		// Product of asciss and ordenate values
		public double SumTV;
		// If fitting... linear fitting slope
		public double slope;
		// If fitting... linear fitting intercept
		public double intercept;
		// New updates of correlation coeficient for computed fitting, 1 means that the fitting is perfect
		public double r;
		// second sum of square values of data
		private double sample2;
		// standart deviation of the stored values
		private double stddev;
		// mean val of the measures done
		private double mean;
		// Summation of all samples
		private double sum;
		// Another sum of positive diferences
		private double sumDP;
		// A sum of negative differences
		private double sumDM;
		// Number of positive values
		private int sumDPK;
		// Number of negative values
		private int sumDMK;
		// Num of samples to perform measures
		public int stNumSamples;
		// counter for performing measures until reachs stNumSamples
		private int stK;
		//  Number of samples read, including the measured
		private int N;

		/// <summary>
		/// number of samples read
		/// </summary>
		public int Count
		{
			// Number of abscissa values; throws after Dispose, because dT is then null.
			get { return dT.Count; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public Sampler()
		{
			// Default length of the window used for mean, deviation and RSI.
			stNumSamples=14;
			Reset();
		}

		/// <summary>
		/// Liberar recursos y espacio en memoria
		/// </summary>
		public void Dispose()
		{
			Free();
		}

		private void Free()
		{
			if (dV!=null) {
 			dV.Clear();
			dV=null;
			}
			if (lstDifferences!=null) {
			lstDifferences.Clear();
			lstDifferences=null;
			}
			if (dT != null)
			{
				dT.Clear();
				dT=null;
			}
			// Forces a full collection on every Reset and Dispose.
			GC.Collect();
		}

		/// <summary>
		/// Method to compute Linear fitting within samples read, a least mean error squared computation for getting
		/// slope and intercept parameters
		/// </summary>
		/// <returns>Status of computation</returns>
		private bool ComputeStatistics()
		{
			double n = dT.Count;

			// Make sure the model can be solved.
			if ((n * SumTT) - (SumT * SumT) != 0)
			{
				// Solve the problem of linear regression of the form Ci + M*x_k = f(x_k)
				// Solve for M:
				double num = (n * SumTV) - (SumT * SumV);
				double denom = (n * SumTT) - (SumT * SumT);

				// Get the slope
				slope = num / ((n * SumTT) - (SumT * SumT));
				// Get the y-intercept
				intercept = (SumV - (slope * SumT)) / n;
				// Compute the correlation coefficient
				r = (num / (double)Math.Sqrt(denom * ((n * SumVV) - (SumV * SumV))));
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Reset counters, sums, vals
		/// </summary>
		public void Reset()
		{
			Free();
			dV = new List<double>();
			lstDifferences = new List<double>();
			dT = new List<double>();
			lstDate = new List<DateTime>();
			Min = 100000;
			Max = -100000;
			SumT = 0;
			SumTT = 0;
			SumV = 0;
			SumVV = 0;
			SumTV = 0;
			slope = 0;
			intercept = 0;
			sumDP = 0;
			sumDM = 0;
			sumDPK = 0;
			sumDMK = 0;
			stK = 0;
			N = 0;
		}

		/// <summary>
		/// Add a new sample for ordenate and ascisss values
		/// </summary>
		/// <param name="T">Value of the asscissa</param>
		/// <param name="value">Value of ordenate</param>
		public void Add(double T, double value)
		{
			// Store values
			dT.Add(T);
			dV.Add(value);
			N++;
			// The first difference is stored only from the third sample, so lstDifferences[k] is
			// dV[k+2]-dV[k+1].
			if (N > 2)
			{
				// Calculate the differences
				lstDifferences.Add(dV[N - 1] - dV[N - 2]);
			}

			//  Compute the number of samples to show a correct mean, stddev and other average results
			double sample = value;
			// Regression sums cover all samples; the window sums below cover only the last
			// stNumSamples.
			SumT += T;
			SumTT += (T * T);
			SumV += sample;
			SumVV += (sample * sample);
			SumTV += (T * sample);

			sum += sample;
			sample2 += (sample * sample);

			// Then, separate the positive and negative differences and compute their sums
			if (N > 2)
			{
				sample = lstDifferences[N - 3];
				if (sample >= 0)
				{
					sumDPK++;
					sumDP += sample;
				}
				else
				{
					sumDMK++;
					sumDM -= sample;
				}
			}
			// If there are more than stNumSamples between the actual sample and the first sample
			// Remove the element n-stNumSamples-1 for computing the data median values 
			// Start computing mean and other averages in sample numbers greater than stNumSamples
			if (stK == stNumSamples)
			{
				sample = dV[N - stNumSamples - 1];
				sum -= sample;
				sample2 -= (sample * sample);
				// Get the last value remained and recompute the Bessel sums
				sample = lstDifferences[N - stNumSamples - 1];
				if (sample >= 0)
				{
					sumDPK--;
					sumDP -= sample;
				}
				else
				{
					sumDMK--;
					sumDM += sample;
				}
			}
			// stK is still 0 on the first sample, so the mean is then NaN.
			mean = sum / stK;
			stddev = (double)Math.Sqrt(Math.Abs((stK * sample2) - (sum * sum))) / stK;
			// Get the maximum and minimum values
			if (value > Max)
			{
				Max = value;
			}
			if (value < Min)
			{
				Min = value;
			}
			if (stK < stNumSamples)
			{
				// assume that we can start computing average from now, but it's not yet reached the minimum samples to get good statistics
				stK++;
			}

			// Refits slope, intercept and r after every sample; the result is kept unless the fit
			// is degenerate.
			ComputeStatistics();
		}

		/// <summary>
		/// Add a new sample for ordenate and ascisss values, withs store the correspondent date info
		/// </summary>
		/// <param name="T">Asciss value</param>
		/// <param name="date">Date of the sample</param>
		/// <param name="sample">How the sample is

		/// , could be the ordenate value or a temporary val
		/// </param>
		public void Add(double T, DateTime date, double sample)
		{
			lstDate.Add(date);
			Add(T, sample);
		}

		/// <summary>
		/// Mean Squared Error for all data received
		/// </summary>
		/// <returns>Root mean Square Error</returns>
		public double RMS()
		{
			// If there are not samples to measure RMS return zero
			if (dT.Count > 1)
			{
				// Root of mean square of the values, not of the fit residuals.
				return (double)Math.Sqrt(SumVV / dT.Count);
			}
			else
			{
				throw new Exception("Not enought samples");
			}
		}

		/// <summary>
		/// Relative Strength Indicator for determine a rapid rate of change in the data samples stored
		/// </summary>
		/// <returns>Average strength</returns>
		public double RSI()
		{
			// Averages
			double avgP = (sumDPK == 0) ? 0 : (sumDP / sumDPK);
			double avgM = (sumDMK == 0) ? 0 : (sumDM / sumDMK);
			//  Relative strength
			if (avgM == 0)
			{
				// With no falling differences RSI is 100.
				return 100;
			}
			else
			{
				//  Relative Strength Indicator
				return 100 - (100 / (1 + avgP / avgM));
			}
		}

		/// <summary>
		/// Typical Linear fitting error, not optimized for this library
		/// </summary>
		/// <param name="serie">NOT USED
		/// </param>
		/// <returns>Typical error</returns>
		public double TipicalError(int serie)
		{
			if (ComputeStatistics())
			{
				double Sy = 0;
				// Least Mean Squared Error
				for (int i = 0; i < dT.Count; i++)
				{
					double y = slope * dT[i] + intercept;
					Sy += (dV[i] - y) * (dV[i] - y);
				}
				//  Typical Error
				return (double)Math.Sqrt(Sy / (dT.Count - 2));
			}
			else
			{
				throw new Exception("Can't compute linear fitting");
			}
		}
	}
}
