namespace RENLALIO.ValsaRio.Fitting
{
	  /// <summary>
	  /// General class for LeastSquares linear fitting
	  /// 
	  /// RENLALIO.ValsaRio.Fitting.LeastSquaresLinear lsLinear = new RENLALIO.ValsaRio.Fitting.LeastSquaresLinear();	
	  /// Sampler sampler = new Sampler();
	  ///	// fill with data data date + date.TimeOfDay.TotalDays (to get decimal with date) + data
	  ///	sampler.Add(double.Parse(strs[0]), double.Parse(strs[1])); 
	  ///	lsLinear.Fit(sampler.dT[i])
	  /// </summary>
	  public class LeastSquaresLinear : Fitting.Interpolate
	  {
			/// <summary>
			/// Fit uses the slope and intercept kept by the given sampler.
			/// </summary>
			public LeastSquaresLinear(Sampler sampler)
				: base(sampler)
			{
			}

			/// <summary>
			/// With no sampler, Fit uses this object's own slope and intercept.
			/// </summary>
			public LeastSquaresLinear()
				: base(null)
			{
				Reset();
			}

			/// <summary>
			/// Required for Interpolate
			/// </summary>
			public override void Destroy() {
			}

			/// <summary>
			/// Linear fitting
			/// </summary>
			/// <param name="T">Sample to fit</param>
			/// <returns>The T value scaled to value</returns>
			public override double Fit(double T)
			{
				 if (sampler==null) {
					return (slope * T + intercept);
				 } else {
					return (sampler.slope * T + sampler.intercept);
				 }
			}

	  }
}
