namespace Ephemerids.Planets
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Main problem term: multipliers of the Delaunay arguments D, l', l, F and the coefficient A
    /// (arcseconds for longitude and latitude, km for distance).
    /// </summary>
    public class MainBin
    {
        public int[] ilu = new int[4];
        public double A;
    }

    /// <summary>
    /// Figure term: A sin(O + iz zeta + ilu . (D, l', l, F)), phase O in degrees.
    /// </summary>
    public class FigurBin
    {
        public int iz;
        public int[] ilu = new int[4];
        public double O, A;
    }

    /// <summary>
    /// Planetary term: A sin(theta + ipla . arguments). Series 10-15 take the mean longitudes of
    /// Mercury to Neptune then D, l, F; series 16-21 Mercury to Uranus then D, l', l, F.
    /// </summary>
    public class PlanPerBin
    {
        public int[] ipla = new int[11];
        public double theta, A;
    }

    public partial class EphemerisData
    {
        /// <summary>
        /// Reads the series file: one term a line, first the series number 1-36, then the
        /// integers and the numbers of that series' element type. '#' starts a comment. Every list
        /// is assigned, so a series with no terms is an empty list.
        /// </summary>
        public void Load(Stream s)
        {
            for (int n = 1; n <= 36; n++) Field(n).SetValue(this, Activator.CreateInstance(Field(n).FieldType));
            using (StreamReader r = new StreamReader(s))
            {
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    line = line.Split('#')[0].Trim();
                    if (line == "") continue;
                    string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    double[] v = Array.ConvertAll(w, x => double.Parse(x, CultureInfo.InvariantCulture));
                    int n = (int)v[0];
                    object e;
                    if (n <= 3) e = new MainBin { ilu = Ints(v, 1, 4), A = v[5] };
                    else if (n >= 10 && n <= 21) e = new PlanPerBin { ipla = Ints(v, 1, 11), theta = v[12], A = v[13] };
                    else e = new FigurBin { iz = (int)v[1], ilu = Ints(v, 2, 4), O = v[6], A = v[7] };
                    Block(n).Add(e);
                }
            }
        }

        /// <summary>
        /// The list of series n (1 to 36).
        /// </summary>
        public IList Block(int n)
        {
            return (IList)Field(n).GetValue(this);
        }

        private System.Reflection.FieldInfo Field(int n)
        {
            string name = n <= 3 ? "MainBlocks" + new[] { "First", "Second", "Third" }[n - 1]
                : (n >= 10 && n <= 21 ? "PlanetPeriodBlocks" : "FigureBlocks") + n;
            return GetType().GetField(name);
        }

        private static int[] Ints(double[] v, int from, int count)
        {
            int[] a = new int[count];
            for (int i = 0; i < count; i++) a[i] = (int)v[from + i];
            return a;
        }
    }
}
