/*
 * Fits sampled values against time, using a Sampler's dT and dV lists. The abstract base keeps
 * running sums for an incremental straight-line least-squares fit and offers a polynomial
 * least-squares solve. The two subclasses implement Fit in two ways: Newton interpolation through
 * every sample, and a natural cubic spline. Both subclasses cache their coefficients. They rebuild
 * them on the first call and whenever the sampler's counts or SumT/SumV differ from the values
 * recorded at the last build.
 */
using System;
using RENLALIO.ValsaRio.Matrix;

namespace RENLALIO.ValsaRio.Fitting
{
	public abstract class Interpolate : IDisposable
	{
		protected double N;
		protected double SumT;
		protected double SumV;
		protected double SumTT;
		protected double SumTV;

		protected double slope;
		protected double intercept;

		protected Sampler sampler;

		public abstract void Destroy();

		public abstract double Fit(double T);

		public Interpolate(Sampler sampler) 
		{ 
			this.sampler = sampler;
			Reset();
		}

		~Interpolate() { Dispose();	}

		public void Dispose() {	}

		public void Reset()
		{
			N = 0;
			SumT = 0;
			SumV = 0;
			SumTT = 0;
			SumTV = 0;
			slope=0;
			intercept=0;
		}

		/// <summary>
		/// Adds one point and refreshes slope and intercept with the closed-form least-squares
		/// formulas. For example, (0,1) then (1,3) give N=2, SumT=1, SumTT=1, SumV=4 and SumTV=3,
		/// so slope is 2 and intercept is 1. While all times are equal, the denominator is 0 and
		/// the previous line is kept.
		/// </summary>
		public void Stats(double T, double Val)
		{
			N++;
			SumT += T;
			SumTT += T*T;
			SumV += Val;
			SumTV += T*Val;
			double tmp = N*SumTT - SumT*SumT;
			if (tmp != 0)
			{
				slope = (N*SumTV-SumT*SumV)/tmp;
				intercept = (SumV-slope*SumT)/N;
			}
		}

		/*
		 * Linear Regresion with mininum squares methods
		 *Order is an integer no greater than  the total data set size minus one
		 *It returns a pointer to a polynomial of degree=order
		 * or a NULL pointer if square matrix is singular
		 */
		protected double[] polyRegression(int m)
		{
			int i, j, k;
			double ss;

			double[] retVal = new double[m+1];
			double[] a = new double[2*m+1];
			double[] y = new double[m+1];
			double[,] b = new double[m+1,m+1];
			double[,] t;

			int n = sampler.dT.Count;


			if(n < m) 
			{
					return null;
			}

			//
			//	Compute Matrix of Sums
			//
			for(i=0; i<=m;i++)
			{
				ss = 0; // y(j)
				for( j=0;j<n;j++)
				{
					if( i==0)
					{
						ss = ss+sampler.dV[j];
					}
					else
					{
						ss = ss+Math.Pow(sampler.dT[j], i) * sampler.dV[j];
					}
				}
				y[i] = ss;
			}

			for(i=0; i<=2*m;i++) {
				ss = 0;
				for(j=0;j<n;j++)
					ss = ss+Math.Pow(sampler.dT[j], i);
				a[i] = ss;
			}

			// b is the normal-equation matrix, with b[j,k] = Σ t^(j+k), and y holds Σ t^i·v.
			// Multiplying the inverse by y gives the coefficients ordered from the constant term
			// up.
			for(j=0; j<m+1;j++)
				for(k=0; k<m+1;k++)
						b[j,k] = a[j+k];  
			//
			// Reduce to Linear Equations -- Index m{} = b{}
			//
			SquareMatrix temp = new SquareMatrix(b);
			t = temp.Inverse(); 
			if(t == null) 
				return null;//singular matrix

			for(i=0; i<=m;i++) {
				ss = 0;
				
				for(k=0; k<=m;k++)
					ss = ss+t[i,k]*y[k];
				retVal[i] = ss;
			}

			return retVal;
		}
	}

	/// <summary>
	/// Polynomial approximation by Newton divided differences
	/// </summary>
	public class PolynomicalNewtonFitting: Interpolate
	{
		private double[] yCoords;
		double dTSum;
		int dTCount;
		double dVSum;
		int dVCount;
		bool compute;

		public PolynomicalNewtonFitting(Sampler sampler) : base(sampler) 
		{
			compute = true;
			dTSum=0;
			dTCount=0;
			dVSum=0;
			dVCount=0;
		}

		public override void Destroy()
		{
			yCoords = null;
		}

		public override double Fit(double T)
		{
			int n = Math.Min(sampler.dT.Count, sampler.dV.Count);
			double[] xCoords = new double[n];
			for (int i=0; i<n; i++) 
				xCoords[i] = sampler.dT[i];

			// Pre-compute Function Parameters
			if (compute || dTCount!=sampler.dT.Count || dTSum!=sampler.SumT || dVCount!=sampler.dV.Count || dVSum!=sampler.SumV)
			{
				compute = false;
				dTCount = sampler.dT.Count;
				dTSum = sampler.SumT;
				dVCount = sampler.dV.Count;
				dVSum = sampler.SumV;
				yCoords = new double[n];
				for (int i=0; i<n; i++)
					yCoords[i] = sampler.dV[i];

				// Overwrites the values in place with divided differences, so yCoords[k] ends as
				// f[x_k..x_(n-1)]. For the samples (0,1), (1,3), (2,7) the array becomes 1, 4, 7.
				// Equal times give a zero divisor.
				for (int i=1; i<=n-1; i++)
					for (int j=0; j<=n-1-i; j++)
						yCoords[j] = (yCoords[j+1]-yCoords[j]) / (xCoords[j+i] - xCoords[j]);
			}

			double val=0;
			// Evaluates in Horner form over the nodes x_(n-1) down to x_1. With the coefficients
			// above, T=3 gives 1, then 1·2+4=6, then 6·1+7=13, matching 1+T+T².
			for (int i=0; i<=n-1; i++)
				val = val*(T-xCoords[i]) + yCoords[i];
			xCoords = null;

			return val;
		}
	}

	/// <summary>
	/// Cubic Splines Approximation
	/// </summary>
	public class Splines: Interpolate
	{
		double dTSum;
		int dTCount;
		double dVSum;
		int dVCount;
		bool compute;
		double[] der2;
		double[] h;

		public Splines(Sampler sampler) : base(sampler) 
		{ 
			compute = true;
			dTSum=0;
			dTCount=0;
			dVSum=0;
			dVCount=0;
		}

		public override void Destroy()
		{
			der2 = null;
			h = null;
		}


		public override double Fit(double T)
		{
			int n = Math.Min(sampler.dT.Count, sampler.dV.Count);
			int i;
			double AA, BB;
			
			if (compute || dTCount!=sampler.dT.Count || dTSum!=sampler.SumT || dVCount!=sampler.dV.Count || dVSum!=sampler.SumV)
			{
				compute = false;
				dTCount = sampler.dT.Count;
				dTSum = sampler.SumT;
				dVCount = sampler.dV.Count;
				dVSum = sampler.SumV;

				// Compute SecondDerivate
				der2 = new double[n];
				h = new double[n];
				for (i=1; i<n; i++)
					h[i]=sampler.dT[i]-sampler.dT[i-1];  //increment

				// der2 starts at zero, so the end second derivatives stay 0 (a natural spline),
				// and two samples give a straight line. Each interior row reads h_i/6·M_(i-1) +
				// (h_i+h_(i+1))/3·M_i + h_(i+1)/6·M_(i+1) = change in slope.
				if (n > 2)
				{
					double[] sub = new double[n-1];
					double[] diag = new double[n-1];
					double[] sup = new double[n-1];

					for (i=1; i<=n-2; i++)
					{
						diag[i]=(h[i]+h[i+1])/3;
						sup[i]=h[i+1]/6;
						sub[i]=h[i]/6;
						der2[i]=(sampler.dV[i+1]-sampler.dV[i])/h[i+1]-(sampler.dV[i]-sampler.dV[i-1])/h[i];
					}

					solveTridiag(sub, diag, sup, ref der2, n-2);
				}
			}

			int klo=1, khi;
			khi = 1;
			// Picks the first sample at or after T, capped at the last index. A T outside the
			// sampled range therefore extrapolates from the first or last segment. The search
			// relies on dT ascending.
			while(khi < n-1 && sampler.dT[khi] < T)
				khi++;
			klo=khi-1;


			AA=T-sampler.dT[klo];
			BB=h[khi] - AA;
			return ( (-der2[klo]/6 * (BB+h[khi])*AA + sampler.dV[klo]) *BB 
				+ (-der2[khi]/6*(AA+h[khi])*BB   +   sampler.dV[khi])   *AA  ) / h[khi];
		}



		/// <summary>
		/// Runs forward elimination, then back substitution, on rows 1..n and writes the solution
		/// into b. The sub term of row 1 is never used, since it would multiply the fixed zero
		/// der2[0].
		/// </summary>
		private void solveTridiag(double[] sub, double[] diag, double[] sup, ref double[] b, int n)
		{
			for (int i=2; i<=n; i++)
			{
				sub[i] = sub[i]/diag[i-1];
				diag[i] = diag[i] - sub[i]*sup[i-1];
				b[i] = b[i] - sub[i]*b[i-1];	
			}
			b[n] = b[n]/diag[n];

			for (int i=n-1; i>=1; i--)
				b[i] = (b[i] - sup[i]*b[i+1])/diag[i];
		}

	}
}
