/*
 * Fits an exponential curve V = b·a^T to the sampler's (dT, dV) pairs. It passes T and ln V to the
 * base class's Stats and then reads its slope and intercept. The fit is rebuilt lazily inside Fit
 * whenever the sampler's counts or sums differ from the cached copies.
 */
using System;
using RENLALIO.ValsaRio;
namespace RENLALIO.ValsaRio.Fitting
{
    public class LeastSquaresExponential : Interpolate
    {
        private double dTSum;
        private int dTCount;
        private double dVSum;
        private int dVCount;
        private bool compute;
        private double infinity = 1e20f;
        public LeastSquaresExponential(Sampler sampler)
            : base(sampler)
        {
            compute = true;
            dTSum = 0;
            dTCount = 0;
            dVSum = 0;
            dVCount = 0;

        }

        public override void Destroy()
        {
        }
        public override double Fit(double T)
        {
            int i;
            double dV;
            // Recomputes on the first call, or when the sampler's counts or sums differ from the
            // values cached at the last fit. Otherwise, the previous slope and intercept are
            // reused.
            if ((compute) || (dTCount != sampler.dT.Count) || (dTSum != sampler.SumT) || (dVCount != sampler.dV.Count) || (dVSum != sampler.SumV))
            {
                compute = false;
                dTCount = sampler.dT.Count;
                dTSum = sampler.SumT;
                dVCount = sampler.dV.Count;
                dVSum = sampler.SumV;
                Reset();
                for (i = 0; i < sampler.dT.Count; i++)
                {

                    dV = sampler.dV[i];
                    if (dV == 0)
                    {
                        // A zero value is replaced by 0.0001 so that Math.Log stays finite.
                        dV = 0.0001f;
                    }
                    Stats(sampler.dT[i], Math.Log(dV));
                }

            }
            // Example: slope 0.1 and intercept ln 2 give, at T = 10, 2·e^1 ≈ 5.44.
            double a = Math.Exp(slope); //  slope=log(a)
            double b = Math.Exp(intercept); // intercept=log(b)
            double y = Math.Pow(a, T);
            return b * y;
        }
    }
}
