using System;
using RENLALIO.ValsaRio.Matrix;

namespace RENLALIO.ValsaRio.Fitting
{
	  /// <summary>
	  /// Class for LeastSquares cubic fitting, only for linear period cubic fitting, that is, samples does not suffer the precense of variable stars.
	  /// </summary>
	  public class LeastSquaresCubic : Interpolate
	  {
		  private double[] cc;
		  private double dTSum;
		  private int dTCount;
		  private double dVSum;
		  private int dVCount;
		  private bool compute;

		  public LeastSquaresCubic(Sampler sampler)
			  : base(sampler)
		  {
				compute = true;
				dTSum = 0;
				dTCount = 0;
				dVSum = 0;
				dVCount = 0;
		  }

		  /// <summary>
		  /// Required for Interpolate
		  /// </summary>
		  public override void Destroy()
		  {
				cc = null;
		  }

		  /// <summary>
		  /// Cubic fitting
		  /// </summary>
		  /// <param name="T">Sample to fit</param>
		  /// <returns>The T value scaled to value</returns>
		  public override double Fit(double T)
		  {
				if (sampler.dT.Count < 4)
				{
					 throw new Exception("Can't compute Cubic fitting");
				}
				// Recomputes only when counts or sums have changed since the last fit.
				if (compute || (dTCount != sampler.dT.Count || dTSum != sampler.SumT || dVCount != sampler.dV.Count || dVSum != sampler.SumV))
				{
					 // Changes in values? Recompute constants!
					 compute = false;
					 dTCount = sampler.dT.Count;
					 dTSum = sampler.SumT;
					 dVCount = sampler.dV.Count;
					 dVSum = sampler.SumV;
					 // Get Constants
					 cc = polyRegression(3);
				}
				if (cc == null)
				{
					 throw new Exception("Can't compute Cubic fitting");
				}
				// Evaluate y the fitting equation
				double T2 = T * T;
				double T3 = T2 * T;
				double y = (cc[3] * T3) + (cc[2] * T2) + (cc[1] * T) + cc[0];
				return y;
		  }
	  }
}
