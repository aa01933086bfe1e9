using System;

namespace RENLALIO.ValsaRio.Fitting
{
	public class PolynomicalLagrange : RENLALIO.ValsaRio.Fitting.Interpolate
	{
		public PolynomicalLagrange(Sampler sampler)
			: base(sampler)
		{
		}

		/// <summary>
		/// Required for Interpolate
		/// </summary>
		public override void Destroy() {
		}

		/// <summary>
		/// Fit a value depending on the interpolate elements
		/// </summary>
		/// <param name="Val">Value to evaluate</param>
		/// <returns>New value evaluated</returns>
		public override double Fit(double Val)
		{
		  // Uses only as many points as both lists hold.
		  int n = Math.Min(sampler.dT.Count, sampler.dV.Count);
		  double[] lk = new double[n];

		  // Calcular los lk
		  for (int i = 0; i < n; i++)
		  {
				double a = 1;
				double b = 1;

				for (int k = 0; k < n; k++)
				{
					 if (k != i)
					 {
						  a *= (Val - sampler.dT[k]);
						  b *= (sampler.dT[i] - sampler.dT[k]);
					 }
				}
				// Basis polynomial value for point i; two equal dT values make b zero.
				lk[i] = a / b;
		  }

		  double y = 0;
		  // calcular y en el punto
		  for (int i = 0; i < n; i++)
		  {
				// With points (0,1) and (1,3), Val 2 gives lk -1 and 2, so y is 5.
				y += sampler.dV[i] * lk[i];
		  }
		  // liberar espacio reservado para los valores
		  lk = null;

		  return y;
		}
	}
}
