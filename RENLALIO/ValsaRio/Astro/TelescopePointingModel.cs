using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace RENLALIO.ValsaRio.Astro
{
    /// <summary>
    /// Pointing model made of sync samples: each keeps where the mount said it pointed (measured)
    /// and where it really pointed (target), at the target's hour angle and declination. A
    /// position is corrected by the offset of the sample nearest to it in hour angle and
    /// declination, so the mount is sent to where it believes that position lies.
    /// A .pmodel file holds one sample per line, fields separated by blanks, "." as decimal point:
    /// mount RA (h) mount Dec (deg) true RA (h) true Dec (deg) UTC time (yyyy-MM-ddTHH:mm:ssZ).
    /// </summary>
    public class TelescopePointingModel
    {
        // {hour angle h, declination deg, RA offset h, Dec offset deg}
        private List<double[]> samples = new List<double[]>();
        private ObservatoryLocation observatory = new ObservatoryLocation();

        public ObservatoryLocation Observatory
        {
            get { return observatory; }
            set { observatory = value; }
        }

        public void Sync(EquatorialCoords measured, EquatorialCoords target, DateTime date)
        {
            EquatorialCoords ec = new EquatorialCoords(target.RightAscension, target.Declination);
            ec.Observatory = observatory;
            double dra = measured.RightAscension - target.RightAscension;
            // The RA offset is taken the short way round, e.g. 23.9 h against 0.1 h is -0.2 h.
            dra -= 24.0 * Math.Round(dra / 24.0);
            samples.Add(new double[] { ec.GetHourAngle(date), target.Declination, dra, measured.Declination - target.Declination });
        }

        /// <summary>
        /// Turns ec from the sky position into the mount position. Without samples ec is kept.
        /// </summary>
        public void CorrectCoordinates(EquatorialCoords ec, DateTime date)
        {
            if (samples.Count == 0) return;
            EquatorialCoords p = new EquatorialCoords(ec.RightAscension, ec.Declination);
            p.Observatory = observatory;
            double ha = p.GetHourAngle(date) * 15.0 * Math.PI / 180.0, dc = ec.Declination * Math.PI / 180.0;
            double[] best = null;
            double bestCos = -2;
            foreach (double[] s in samples)
            {
                double sdc = s[1] * Math.PI / 180.0;
                // Cosine of the angular distance between the two positions.
                double c = Math.Sin(dc) * Math.Sin(sdc) + Math.Cos(dc) * Math.Cos(sdc) * Math.Cos(ha - s[0] * 15.0 * Math.PI / 180.0);
                if (c > bestCos) { bestCos = c; best = s; }
            }
            ec.RightAscension = ((ec.RightAscension + best[2]) % 24.0 + 24.0) % 24.0;
            ec.Declination = Math.Max(-90.0, Math.Min(90.0, ec.Declination + best[3]));
        }

        /// <summary>
        /// Replaces the samples with those of file. True when the file gave at least one sample;
        /// a line that does not parse leaves the model as it was and gives false.
        /// </summary>
        public bool LoadPointigModel(string file)
        {
            List<double[]> old = samples;
            samples = new List<double[]>();
            try
            {
                CultureInfo ci = CultureInfo.InvariantCulture;
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 0) continue;
                    Sync(new EquatorialCoords(double.Parse(f[0], ci), double.Parse(f[1], ci)),
                        new EquatorialCoords(double.Parse(f[2], ci), double.Parse(f[3], ci)),
                        DateTime.Parse(f[4], ci, DateTimeStyles.AdjustToUniversal));
                }
            }
            catch
            {
                samples.Clear();
            }
            if (samples.Count > 0) return true;
            samples = old;
            return false;
        }
    }
}
