/*
 * Fits a power curve V = e^intercept·T^slope by passing ln|dT| and ln|dV| of each sampler pair to
 * the base class's Stats. It refits only when the sampler's counts or sums change, and results are
 * capped at about 1e20.
 */
using System;
using RENLALIO.ValsaRio;
namespace RENLALIO.ValsaRio.Fitting
{
    public class LeastSquaresPower : Interpolate
    {
        private double dTSum;
        private int dTCount;
        private double dVSum;
        private int dVCount;
        private bool compute;
        private double infinity = 1e20f;
        public LeastSquaresPower(Sampler sampler)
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
            double dT;
            double dV;
            // The cached counts and sums detect a changed sampler, and compute forces the first
            // fit.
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
                    // Absolute values and a 0.0001 floor keep both logarithms defined; for
                    // example, a zero dT is logged as ln 0.0001 ≈ -9.21.
                    dT = System.Math.Abs(sampler.dT[i]);
                    if (dT == 0)
                    {
                        dT = 0.0001f;
                    }
                    dT = Math.Log(dT);
                    dV = System.Math.Abs(sampler.dV[i]);
                    if (dV == 0)
                    {
                        dV = 0.0001f;
                    }
                    dV = Math.Log(dV);
                    Stats(dT, dV);
                }

            }
            // Returns the cap when T^slope alone exceeds about 1e20. Otherwise, for example,
            // intercept ln 3, slope 2 and T 4 give 3·16 = 48.
            if (Math.Pow(T, slope) > infinity) return infinity;
            return Math.Exp(intercept) * Math.Pow(T, slope);
        }
    }
}
