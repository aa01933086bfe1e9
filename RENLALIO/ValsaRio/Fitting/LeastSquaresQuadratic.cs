using System;
using RENLALIO.ValsaRio.Matrix;

namespace RENLALIO.ValsaRio.Fitting
{
	  /// <summary>
	  /// Class for LeastSquares Quarter fitting, only for linear period, that is, samples does not suffer the precense of variable stars.
	  /// </summary>
	  public class LeastSquaresQuadratic : Interpolate
	  {
		  private double[] cc;
		  private double dTSum;
		  private int dTCount;
		  private double dVSum;
		  private int dVCount;
		  private bool compute;

		  public LeastSquaresQuadratic(Sampler sampler)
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
		  /// Quadratic fitting
		  /// </summary>
		  /// <param name="T">Sample to fit</param>
		  /// <returns>The T value scaled to value</returns>
		  public override double Fit(double T)
		  {
				if (sampler.dT.Count < 3)
				{
					 throw new Exception("Can't compute Cubic fitting");
				}
				// Changes are detected through counts and sums only, so edits that keep both
				// unchanged reuse the old coefficients.
				if (compute || (dTCount != sampler.dT.Count || dTSum != sampler.SumT || dVCount != sampler.dV.Count || dVSum != sampler.SumV))
				{
					 // Changes in values? Recompute constants!
					 compute = false;
					 dTCount = sampler.dT.Count;
					 dTSum = sampler.SumT;
					 dVCount = sampler.dV.Count;
					 dVSum = sampler.SumV;
					 // Get Constants
					 cc = polyRegression(2);
				}
				if (cc == null)
				{
					 throw new Exception("Can't compute Cubic fitting");
				}
				// Evaluate y the fitting equation
				double y = (cc[2] * T * T) + (cc[1] * T) + cc[0];
				return y;
		  }
	  }
}
