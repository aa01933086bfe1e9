/*
 * Fits a linear model y = c0 + c1*x1 + ... by least squares, then derives error and residual
 * statistics from the fit. Add stores each sample in three parallel lists: variables, values and
 * residuals. Solve runs Regression, which builds and solves the normal equations through
 * SquareMatrix.Inverse. Only if that succeeds does Solve run Statistics, which recomputes the
 * residuals from the new coefficients and fills MAE, RRSQ, DW and FR. Dispose leaves the lists
 * null, so Reset must run before data is added again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RENLALIO.ValsaRio.Fitting
{
	/// <summary>
	/// Linear regression
	/// </summary>
	public class LinearMultivariant : IDisposable
	{
		private double tol;									// Tolerance

		private List<double[]> variables;					// Variables values
		private List<double> values;							// Values
		private List<double> residuals;						// Residuals
		private double[] coeff;								// Regression coeff.
		private int independientVariables;				// Independient Variables
		private int variablesConsidered;					// Variables considered for the regression
		public double MAE;									// MEAN ABSOLUTE ERROR
		public double RRSQ;                               	// R SQUARED
		public double DW;									// DURBIN WATSON
		public double FR;									// F STATISTIC
		/// <summary>
		/// These fields are written only by Statistics and rounded to seven decimals. They hold the
		/// mean and variance of the first N - 1 residuals (RMEAN, ESQV), the mean and variance of
		/// each half of them (mean1, mean2, VR1, VR2), and their lag-1 and lag-2 correlations (FR1,
		/// SR2).
		/// </summary>
		private double RMEAN;
		private double mean1;
		private double mean2;
		private double ESQV;
		private double VR1;
		private double VR2;
		private double FR1;
		private double SR2;


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="independientVariables">Independent variables</param>
		public LinearMultivariant(int independientVariables)
		{
			Reset(independientVariables);

			tol = 0.001F;
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~LinearMultivariant()
		{
			Dispose();
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			// After this, Add or Solve throws NullReferenceException until Reset runs. The null
			// checks make a second call, such as the one from the finalizer, skip the lists
			// already released.
			if (variables != null)
			{
				variables.Clear();
				variables = null;
			}

			if (values != null)
			{
				values.Clear();
				values = null;
			}

			if (coeff != null)
			{
				coeff = null;
			}
		}

		/// <summary>
		/// Variables
		/// </summary>
		public List<double[]> Variables
		{
			get
			{
				return variables;
			}
			// Replacing this list leaves values and residuals as they are. Statistics indexes all
			// three by row, so every value needs one array here and one residual entry.
			set
			{
				variables = value;
			}
		}

		/// <summary>
		/// Values
		/// </summary>
		public List<double> Values
		{
			get
			{
				return values;
			}
			set
			{
				values = value;
			}
		}

		/// <summary>
		/// Coefficients
		/// </summary>
		public double[] Coefficients
		{
			get
			{
				return coeff;
			}
		}

		/// <summary>
		/// Variables considered
		/// </summary>
		public int VariablesConsidered
		{
			get
			{
				return variablesConsidered;
			}
			set
			{
				// Values above independientVariables are ignored and the old setting stays.
				// Smaller values make Regression and Statistics use only the first columns of each
				// sample.
				if (value <= independientVariables)
				{
					variablesConsidered = value;
				}
			}
		}

		/// <summary>
		/// Reset
		/// </summary>
		/// <param name="independientVariables">Independent variables</param>
		public void Reset(int independientVariables)
		{
			Dispose();

			variables = new List<double[]>();
			values = new List<double>();
			residuals = new List<double>();

			this.independientVariables = independientVariables;
			this.variablesConsidered = independientVariables;

			// Index 0 holds the intercept and index j holds the coefficient of variable j - 1.
			coeff = new double[independientVariables + 1];
		}

		/// <summary>
		/// Add a value with the independent variables
		/// </summary>
		/// <param name="value">Value</param>
		/// <param name="variables">Variables</param>
		/// <returns>Result</returns>
		public bool Add(double value, double[] variables)
		{
			// A sample of the wrong length is rebuilt at the configured width: extra entries are
			// dropped and missing ones become zero. With 3 variables, {2, 5} is stored as {2, 5,
			// 0}, and an array of the right length is stored as the caller's own reference.
			if (variables.Length != independientVariables)
			{
				double[] newVariablesArray = new double[independientVariables];

				for (int i = 0; i < Math.Min(variables.Length, independientVariables); i++)
				{
					newVariablesArray[i] = variables[i];
				}

				for (int i = variables.Length; i < independientVariables; i++)
				{
					newVariablesArray[i] = 0.0F;
				}

				variables = newVariablesArray;
			}

			values.Add(value);

			this.variables.Add(variables);

			// This placeholder keeps residuals as long as values; Statistics overwrites it. Add
			// never returns false.
			residuals.Add(0.0);

			return true;
		}

		/// <summary>
		/// Solve the regression
		/// </summary>
		/// <returns>The result</returns>
		public bool Solve()
		{
			// This returns false when the regression fails. In that case Statistics is skipped
			// and the statistics keep their previous values.
			bool result = Regression();

			if (result)
			{
				Statistics();
			}

			return result;
		}

		/// <summary>
		/// Regression
		/// </summary>
		/// <returns>The result</returns>
		private bool Regression()
		{
			int i, j, k;
			// v is the number of variable columns actually fitted: the smallest of the configured
			// count, the sample count and VariablesConsidered. With 4 variables and 3 samples, v =
			// 3, and coeff[4] keeps its earlier value.
			int v = Math.Min(Math.Min(independientVariables, values.Count), variablesConsidered);
			int rows = values.Count;
			double aux;

			double[] val = new double[v + 1];

			// A single sample sets only the intercept and returns false, so Solve skips
			// Statistics.
			if (rows == 1)
			{
				coeff[0] = values[0]; 

				return false;
			}

			// Rows 1..rows of phi are used and row 0 is never read. Column 0 is 1 for the
			// intercept, and column j holds variable j - 1.
			double[,] phi = new double[rows + 1, v + 1];

			for (i = 1; i <= rows; i++)
			{
				phi[i, 0] = 1;
			}

			for (i = 1; i <= rows; i++)
			{
				for (j = 1; j <= v; j++)
				{
					phi[i, j] = variables[i - 1][j - 1];
				}
			}

			// The loops fill aux_matrix.A with phi transposed times phi, and val with phi
			// transposed times the values. These are the normal equations whose solution is
			// coeff[0..v].
			RENLALIO.ValsaRio.Matrix.SquareMatrix aux_matrix = new RENLALIO.ValsaRio.Matrix.SquareMatrix(v + 1);

			for (j = 0; j < v + 1; j++)
			{
				aux = 0.0F;

				for (i = 1; i <= rows; i++)
				{
					aux = aux + phi[i, j] * values[i - 1];
				}

				val[j] = aux;

				for (k = 0; k < v + 1; k++)
				{
					aux = 0.0F;

					for (i = 1; i <= rows; i++)
					{
						aux = aux + phi[i, j] * phi[i, k];
					}

					aux_matrix.A[j, k] = aux;
				}
			}

			double[,] aux_inverse = aux_matrix.Inverse();

			if (aux_inverse == null)
			{
				return false;
			}

			for (j = 0; j <= v; j++)
			{
				aux = 0.0F;

				for (k = 0; k < v + 1; k++)
				{
					aux = aux + aux_inverse[j, k] * val[k];
				}

				coeff[j] = aux;
			}

			aux_inverse = null;
			val = null;

			return true;
		}

		/// <summary>
		/// Statistics
		/// </summary>
		private void Statistics()
		{
			int i, j;
			int N = values.Count;
			// p matches the columns used by Regression, so predictions use every coefficient up to p.
			int p = Math.Min(Math.Min(independientVariables, values.Count), variablesConsidered);
			double SUM1 = 0;
			double SUM2 = 0;
			double AUX1;

			// Each residual is the observed value minus the prediction from the intercept and the
			// first p variables.
			for (i = 0; i < N; i++)
			{
				AUX1 = coeff[0];

				for (j = 0; j < p; j++)
				{
					AUX1 += coeff[j + 1] * variables[i][j];
				}

				residuals[i] = values[i] - AUX1;

				SUM1 += residuals[i];
				SUM2 += values[i];
			}

			double MRES = SUM1 / N;
			double MVAL = SUM2 / N;

			double S2 = 0;
			double V1 = 0;

			for (i = 0; i < N; i++)
			{
				S2 += (residuals[i] - MRES) * (residuals[i] - MRES);
				V1 += (values[i] - MVAL) * (values[i] - MVAL);
			}
			// Here S2 is the spread of the residuals around their mean and V1 the spread of the
			// values around theirs. If all values are equal, V1 is 0 and the double division
			// yields infinity or NaN instead of throwing.
			RRSQ = (1 - (S2 / V1));

			// Example: N = 10, p = 2, V1 = 50 and S2 = 10 give 7 * 40 / 20 = 14. With p = 0 or S2
			// = 0 the divisor is zero.
			FR = ((N - p - 1) * (V1 - S2)) / (p * S2);

			double SUM3, SUM5;
			SUM3 = 0;
			SUM5 = 0;
			for (i = 0; i < N - 1; i++)
			{
				SUM3 = SUM3 + (residuals[i]);
			}
			// From here on, only the first pw = N - 1 residuals are used, split at pwp = pw / 2.
			// With N = 11, the halves are residuals 0-4 and 5-9.
			int pw = N - 1;
			int pwp = pw / 2;
			double S = 0;
			double V = 0;
			double mean1sum = 0;
			double mean2sum = 0;

			for (i = 0; i < pwp; i++)
			{
				mean1sum = mean1sum + residuals[i];
				S = S + 1;
			}

			for (i = pwp; i < pw; i++)
			{
				mean2sum = mean2sum + residuals[i];
				V = V + 1;
			}

			mean1 = mean1sum / S;
			mean2 = mean2sum / V;

			double mean = SUM3 / pw;
			this.RMEAN = (Math.Round(10000000 * mean)) / 10000000;
			mean1 = (Math.Round(10000000 * mean1)) / 10000000;
			mean2 = (Math.Round(10000000 * mean2)) / 10000000;

			for (i = 0; i < N - 1; i++)
			{
				SUM5 = SUM5 + (Math.Pow((residuals[i] - mean), 2));
			}

			// These variances divide by the count minus 2, so for N = 5 (S = 2) VR1 divides by
			// zero.
			double esqv = SUM5 / (pw - 2);

			this.ESQV = (Math.Round(esqv * 10000000)) / 10000000;

			double var1sum = 0;
			double var2sum = 0;

			for (i = 0; i < pwp; i++)
			{
				var1sum = var1sum + (Math.Pow((residuals[i] - mean1), 2));
			}

			for (i = pwp; i < pw; i++)
			{
				var2sum = var2sum + (Math.Pow((residuals[i] - mean2), 2));
			}

			double var1 = var1sum / (S - 2);
			var1 = (Math.Round(10000000 * var1)) / 10000000;
			this.VR1 = var1;

			double var2 = var2sum / (V - 2);
			var2 = (Math.Round(10000000 * var2)) / 10000000;
			this.VR2 = var2;

			double[] vals1 = new double[N];
			double[] vals2 = new double[N];
			double[] vals3 = new double[N];
			double[] vals4 = new double[N];

			// vals1 and vals2 hold the first pw residuals shifted by one against each other, and
			// vals4 and vals3 are shifted by two. Only the first pw - 1 and pw - 2 entries are
			// filled, which are exactly the entries the correlation loops read.
			double sum1 = 0;
			int ind = 0;

			for (i = 1; i < pw; i++)
			{
				vals1[ind] = residuals[i];
				sum1 = sum1 + residuals[i];
				ind++;
			}

			int ind4 = 0;
			double sum4 = 0;

			for (i = 2; i < pw; i++)
			{
				vals4[ind4] = residuals[i];
				sum4 = sum4 + residuals[i];
				ind4++;
			}

			int ind2 = 0;
			double sum2 = 0;

			for (i = 0; i < pw - 1; i++)
			{
				vals2[ind2] = residuals[i];
				sum2 = sum2 + residuals[i];
				ind2++;
			}

			int ind3 = 0;
			double sum3 = 0;

			for (i = 0; i < pw - 2; i++)
			{
				vals3[ind3] = residuals[i];
				sum3 = sum3 + residuals[i];
				ind3++;
			}

			double mean01 = sum1 / ind;
			double mean04 = sum4 / ind4;
			double mean02 = sum2 / ind2;
			double mean03 = sum3 / ind3;

			double suma1 = 0;
			double suma2 = 0;
			double suma5 = 0;

			for (i = 0; i < N - 2; i++)
			{
				suma1 = suma1 + (Math.Pow((vals1[i] - mean01), 2));
				suma2 = suma2 + (Math.Pow((vals2[i] - mean02), 2));
				suma5 = suma5 + ((vals2[i] - mean02) * (vals1[i] - mean01));
			}

			// This is the Pearson correlation between each residual and the next one. If either
			// shifted series is constant, the result is NaN.
			double fr = suma5 / Math.Sqrt(suma1 * suma2);
			fr = (Math.Round(10000000 * fr)) / 10000000;
			this.FR1 = fr;

			double suma6 = 0;
			double suma7 = 0;
			double suma8 = 0;

			for (i = 0; i < N - 3; i++)
			{
				suma6 = suma6 + (Math.Pow((vals4[i] - mean04), 2));
				suma7 = suma7 + (Math.Pow((vals3[i] - mean03), 2));
				suma8 = suma8 + ((vals4[i] - mean04) * (vals3[i] - mean03));
			}

			double lag = suma8 / Math.Sqrt(suma6 * suma7);
			lag = (Math.Round(10000000 * lag)) / 10000000;
			this.SR2 = lag;

			double da;
			double daa;
			double dab;
			dab = 0;
			// This pass covers all N residuals. da sums absolute values, dac sums squared
			// differences between neighbours, and dad sums squares.
			da = Math.Abs(residuals[0]);
			S2 = residuals[0] * residuals[0];

			double dac = 0;
			double dad = residuals[0] * residuals[0];
			double sum01 = residuals[0];

            MAE = 0;
			for (i = 1; i < N; i++)
			{
                daa = residuals[i];
				sum01 += daa;
				dab = Math.Abs(daa);
				da = da + dab;
				dac = dac + ((residuals[i] - residuals[i - 1]) * (residuals[i] - residuals[i - 1]));
				dad = dad + (residuals[i] * residuals[i]);
				S2 = S2 + (daa * daa);
			}
            
            MAE = (da / N);
			// Example: residuals 1, -1, 1 give MAE = 1 and DW = 8 / 3, stored as 2.66667.
			MAE = (Math.Round(MAE * 100000)) / 100000;

			DW = (dac / dad);
			DW = (Math.Round(DW * 100000)) / 100000;

            double sum02 = 0;
            double sum03 = 0;
            double sum05 = 0;

            // Every weight in uvres is 1, so sum02 = pw, sum05 is the sum of the residuals and
            // sum03 the sum of their squares.
            double[] vres = new double[N - 1];
            double[] uvres = new double[N - 1];

            for (i = 0; i < pw; i++)
            {
                vres[i] = residuals[i];
                uvres[i] = 1;
            }

            for (j = 0; j < pw; j++)
            {
                sum02 += uvres[j];
                sum05 += (vres[j] * uvres[j]);
                sum03 += (uvres[j] * Math.Pow(vres[j], 2));
            }
            // par4 is the population variance. vv standardizes each residual, and identical
            // residuals give _v = 0 and non-finite vv.
            double par4 = sum03 - (((sum05) * (sum05)) / (sum02));
            par4 = par4 / sum02;

            double _v = Math.Sqrt(par4);

            double mea = sum05 / sum02;
            double[] vv = new double[N - 1];
            for (j = 0; j < pw; j++)
            {
                vv[j] = (vres[j] - mea) / _v;
            }


            double[] k1 = new double[pw];
            for (i = 0; i < pw; i++)
            {
                k1[i] = vv[i];
            }
            for (int a = 0; a < pw - 1; a++)
            {
                int b;
                for (b = a + 1; b < pw; b++)
                {
                    if (k1[b] < k1[a])
                    {
                        double tem = k1[a];
                        k1[a] = k1[b];
                        k1[b] = tem;
                    }
                }
            }

            double[] L2 = new double[pw];
            for (i = 0; i < pw; i++)
            {
                L2[i] = uvres[i];
            }
            // L2 takes the weight of the original entry equal to each sorted value, and with all
            // weights 1 it stays all ones. li1 is then the running share (k + 1) / pw, for example
            // 0.25, 0.5, 0.75 and 1 for pw = 4.
            for (int a = 0; a < pw; a++)
            {
                int b;
                for (b = 0; b < pw; b++)
                {
                    if (k1[a] == vv[b])
                    {
                        L2[a] = uvres[b];
                    }
                }
            }

            double[] ft = new double[pw];
            double sum04 = 0;
            int ig;
            for (ig = 0; ig < pw; ig++)
            {
                sum04 = k1[ig];
                if (k1[ig] >= 0)
                {
                    ft[ig] = 1 - (sum04 / 2);
                }
                else
                {
                    ft[ig] = sum04 / 2;
                }
                sum04 = 0;
            }

            double[] li1 = new double[pw];
            li1[0] = ((L2[0]) / sum02);
            int kk;
            for (kk = 1; kk < pw; kk++)
            {
                li1[kk] = li1[kk - 1] + ((L2[kk]) / sum02);
            }

            double[] lee = new double[pw];
            // lee[i] is the larger gap between ft[i] and the running share on either side of step
            // i. After the sort below, lee[pw - 1] is the largest gap.
            lee[0] = Math.Abs(li1[0] - ft[0]);
            for (i = 1; i < pw; i++)
            {
                double gg = Math.Abs(li1[i] - ft[i]);

                double hh = Math.Abs(ft[i] - li1[i - 1]);

                lee[i] = Math.Max(gg, hh);
            }
            for (int a = 0; a < pw - 1; a++)
            {
                int b;
                for (b = a + 1; b < pw; b++)
                {
                    if (lee[b] < lee[a])
                    {
                        double tem = lee[a];
                        lee[a] = lee[b];
                        lee[b] = tem;
                    }
                }
            }

            // The values from here on stay in locals and are not written to any field.
            double duu = lee[pw - 1];
            double dfu = duu;
            double zee = Math.Sqrt(sum02);
            double lma = zee - 0.01 + (.85 / zee);
            double lmat = (.775 / lma);
            double lma1 = (.819 / lma);
            double lma2 = (.895 / lma);
            double lma3 = (.995 / lma);
            double kmk = dfu;
        }
	}
}
