/*
 * Saves and reopens guider frames as FITS and TIFF through ImageIO, and writes raw FITS files by
 * hand to check how other BITPIX values are read. It also checks how FITheaderItem formats and
 * parses header cards. Other tests cover Measures statistics, FFT and periodic-error graphs, the
 * exponential least-squares fit, Bayer-to-RGB conversion and correlation tracking in ImgComparer.
 * All images are synthetic: a Gaussian star, on a sky ramp for frames or a flat 0.05 level for
 * bitmaps. Files go to the temporary folder under fixed names, so each run overwrites the last
 * one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using NUnit.Framework;
using RENLALIO.Imaging;
using RENLALIO.ValsaRio;

namespace MisaLix.Tests
{
    public class ImagingTests
    {
        // A guider frame as the cameras give it: 16-bit samples scaled by 1/65535, a star on a sky ramp.
        static FloatImage Frame(int w, int h)
        {
            // A single colour plane, stored row by row at index y * w + x.
            FloatImage img = new FloatImage(w, h, 1);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    // At the star centre (20, 15), v is 800 + 140 + 45 + 60000 = 60985. The ushort
                    // cast cuts each sample to a whole 16-bit step before scaling, as camera data
                    // would be.
                    double v = 800 + 7 * x + 3 * y + 60000 * Math.Exp(-((x - 20) * (x - 20) + (y - 15) * (y - 15)) / 8.0);
                    img.Data[y * w + x] = (ushort)Math.Min(v, 65535) / 65535f;
                }
            return img;
        }

        /// <summary>
        /// Compares size, plane count and then each sample within tol, naming the first pixel that
        /// differs.
        /// </summary>
        static void AssertSame(FloatImage a, FloatImage b, float tol)
        {
            Assert.AreEqual(a.Width, b.Width);
            Assert.AreEqual(a.Height, b.Height);
            Assert.AreEqual(a.ColorPlanes, b.ColorPlanes);
            for (int i = 0; i < a.Data.Length; i++)
                Assert.AreEqual(a.Data[i], b.Data[i], tol, "pixel " + i);
        }

        [Test]
        public void FitRoundTrip()
        {
            string path = Path.Combine(Path.GetTempPath(), "misalix_frame.fit");
            FloatImage img = Frame(40, 30);
            ImageIO.Save(path, img);
            // FITS files are made of 2880-byte blocks, so a correctly padded file is a whole
            // number of blocks long.
            Assert.AreEqual(0, new FileInfo(path).Length % 2880);
            // FITS keeps 16 bits scaled by 1/65536, so a sample may move by less than one step.
            AssertSame(img, ImageIO.Open(path), 1f / 65535);
        }

        // A one-row FITS file of the given BITPIX, as other programs write it.
        static string RawFit(int bitpix, params double[] values)
        {
            // The file name carries the BITPIX, so the -32 and -64 cases write separate files.
            string path = Path.Combine(Path.GetTempPath(), "misalix_raw" + bitpix + ".fit");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // Six 80-byte cards, ending with END, make up the header.
                foreach (FITheaderItem card in new[] { new FITheaderItem("SIMPLE", typeof(bool), true, ""), new FITheaderItem("BITPIX", typeof(short), bitpix, ""),
                    new FITheaderItem("NAXIS", typeof(short), 2, ""), new FITheaderItem("NAXIS1", typeof(short), values.Length, ""), new FITheaderItem("NAXIS2", typeof(short), 1, ""), new FITheaderItem("END") })
                    w.Write(card.GetHeader());
                // Fills the header block to 2880 bytes: 2880 - 480 = 2400 zero bytes.
                w.Write(new byte[2880 - 6 * 80]);
                foreach (double v in values)
                {
                    // One byte for BITPIX 8, a float for -32 and a double otherwise. BitConverter
                    // follows the machine's byte order while FITS data is big-endian, so the bytes
                    // are reversed; for a single byte this changes nothing.
                    byte[] b = bitpix == 8 ? new[] { (byte)v } : bitpix == -32 ? BitConverter.GetBytes((float)v) : BitConverter.GetBytes(v);
                    Array.Reverse(b);
                    w.Write(b);
                }
                // Pads the data block: for -64 with two values this is 2880 - 16 = 2864 bytes.
                w.Write(new byte[2880 - values.Length * Math.Abs(bitpix) / 8]);
            }
            return path;
        }

        [TestCase(-32), TestCase(-64)]
        public void FitFloatPixelsOpenInThe16BitScale(int bitpix)
        {
            // Float pixels are divided by 65536, so 1000 and 32768 become 1000/65536 and 0.5.
            FloatImage img = ImageIO.Open(RawFit(bitpix, 1000, 32768));
            Assert.AreEqual(1000 / 65536f, img.Data[0], 1e-7);
            Assert.AreEqual(0.5f, img.Data[1], 1e-7);
        }

        [Test]
        public void Fit8BitSavedAgainReadsTheSame()
        {
            // The re-saved file must match the image ImageFIT loaded from the 8-bit file.
            ImageFIT fit = new ImageFIT();
            Assert.IsTrue(fit.Open(RawFit(8, 64, 200)));
            string path = Path.Combine(Path.GetTempPath(), "misalix_resaved.fit");
            Assert.IsTrue(fit.Save(path));
            AssertSame(fit.image, ImageIO.Open(path), 1f / 65535);
        }

        [Test]
        public void DateObsWithFractionalSecondsKeepsItsTime()
        {
            // DATE-OBS with fractional seconds and no TIME-OBS card, in place of RawFit's END card.
            string path = RawFit(8, 1);
            // OpenWrite keeps the file's length, and position 400 is the sixth card, where END
            // was. DATE-OBS replaces it and END moves to 480, still inside the header block.
            using (FileStream f = File.OpenWrite(path))
            {
                f.Position = 5 * 80;
                f.Write(new FITheaderItem("DATE-OBS", typeof(string), "2026-12-17T20:04:16.250", "").GetHeader(), 0, 80);
                f.Write(new FITheaderItem("END").GetHeader(), 0, 80);
            }
            ImageFIT fit = new ImageFIT();
            Assert.IsTrue(fit.Open(path));
            // The expected DateTime has whole seconds, so the .250 s fraction must not appear in
            // DateObs.
            Assert.AreEqual(new DateTime(2026, 12, 17, 20, 4, 16), fit.DateObs);
        }

        [Test]
        public void Tiff16RoundTrip()
        {
            // The .TIF extension selects TIFF. A 1e-7 tolerance requires the 16-bit steps to come
            // back as they were, unlike the FITS round trip.
            string path = Path.Combine(Path.GetTempPath(), "MDark.TIF");
            FloatImage img = Frame(40, 30);
            ImageIO.Save(path, img);
            AssertSame(img, ImageIO.Open(path), 1e-7f);
        }

        [Test]
        public void QuotedHeaderValueDropsComment()
        {
            // The value is read from between the quotes, and the comment after the slash is not
            // part of it.
            byte[] card = Encoding.ASCII.GetBytes("TELESCOP= 'C8 f/10'           / Guide scope".PadRight(81));
            Assert.AreEqual("C8 f/10", new FITheaderItem(card).value);
        }

        [Test]
        public void LongHeaderValueAndCommentStayInTheCard()
        {
            // A comment to the card's end, a string filling the card, a string past column 31 with a comment.
            Assert.AreEqual(80, new FITheaderItem("OBSERVER", typeof(string), "Ann", new string('c', 60)).GetHeader().Length);
            // Both the 60-character comment and a 69-character string value must still fit in the
            // 80-byte card.
            Assert.AreEqual(80, new FITheaderItem("OBJECT", typeof(string), new string('o', 69), "").GetHeader().Length);
            // The value runs past column 31, so the comment must follow it directly after " / ".
            string text = Encoding.ASCII.GetString(new FITheaderItem("TELESCOP", typeof(string), "Celestron C8 with reducer f/6.3", "Guide scope").GetHeader());
            StringAssert.StartsWith("TELESCOP= 'Celestron C8 with reducer f/6.3' / Guide scope ", text);
        }

        [Test]
        public void FftFindsPeriodOfPeriodicError()
        {
            // 1024 s of guiding error sampled each second, a 256 s worm period.
            Measures m = new Measures();
            // Four periods of 256 s over 1024 samples, with an amplitude of 2.5".
            for (int i = 1; i <= 1024; i++)
                m.Add(2.5 * Math.Sin(2 * Math.PI * i / 256.0), 0, i);
            // PEPeriodeA is read only after DrawFFT has run; the returned image is not needed and
            // is disposed.
            m.DrawFFT(300, 200, 1).Dispose();
            Assert.AreEqual(256, m.PEPeriodeA, 1);
        }

        [Test]
        public void PeGraphOfShortAndFlatRecords()
        {
            // Two measures 0.3 s apart resample to one point.
            Measures m = new Measures();
            // Both samples fall within one resampling step, leaving a single point to draw.
            m.Add(1, 0, 0); m.Add(2, 0, 0.3);
            int h = 100;
            Assert.IsNotNull(m.DrawPE(100, ref h, 1));
            // A flat R.A. record of more than 50 points has a trend angle of 0.
            m = new Measures();
            // X stays 0 for all 60 samples while Y rises, which gives the flat R.A. case.
            for (int i = 0; i < 60; i++) m.Add(0, 0.1 * i, i);
            Assert.DoesNotThrow(() => m.DrawPE(100, ref h, 1));
        }

        [TestCase(true), TestCase(false)]
        public void NormalizedOrSmoothedXHasItsOwnRmsAndMaximum(bool normalize)
        {
            // 60 R.A. measures on a rising trend; once it is taken out or smoothed, RMS and maximum follow the new values.
            Measures m = new Measures();
            // A zigzag on a rising line: i = 3 gives 0.3 + 1 = 1.3.
            for (int i = 0; i < 60; i++) m.Add(0.1 * i + i % 2, 0, i);
            if (normalize) m.NormalizeX(); else m.SmoothCurves();
            double sumXX = 0, max = -1000;
            // RMS and maximum are computed here from the values after the change, and RMSX and Max
            // must agree with them.
            for (int i = 0; i < 60; i++) { sumXX += m.X(i) * m.X(i); max = Math.Max(max, m.X(i)); }
            Assert.AreEqual(Math.Sqrt(sumXX / 60), m.RMSX(), 1e-9);
            Assert.AreEqual(max, m.Max()[0], 1e-9);
        }

        [Test]
        public void ExponentialFitRebuiltAfterANewSampleCountsEachSampleOnce()
        {
            // log V = 0, 0, 3 at T = 0, 1, 2 fits log V = 1.5 T - 0.5.
            Sampler s = new Sampler();
            // Two points with log V = 0 fit a constant V of 1.
            s.Add(0, 1); s.Add(1, 1);
            var fit = new RENLALIO.ValsaRio.Fitting.LeastSquaresExponential(s);
            Assert.AreEqual(1, fit.Fit(0), 1e-9);
            s.Add(2, Math.Exp(3));
            // Least squares over T = 0, 1, 2 and log V = 0, 0, 3 gives slope ((-1)(-1) + 0 +
            // 1·2)/2 = 1.5 and intercept 1 - 1.5 = -0.5. The fit must give e^-0.5 after the third
            // sample is added.
            Assert.AreEqual(Math.Exp(-0.5), fit.Fit(0), 1e-9);
        }

        [TestCase(true), TestCase(false)]
        public void BayerToRGBStartsAtRowOne(bool withOffsets)
        {
            // A flat 4x4 mosaic: rows 1 and 2 become RGB, rows 0 and 3 stay 0.
            FloatImage img = new FloatImage(4, 4, 1);
            for (int i = 0; i < 16; i++) img.Data[i] = 0.5f;
            if (withOffsets) img.BayerToRGB(0, 0); else img.BayerToRGB();
            // Index 1 is in row 0, which must stay 0.
            Assert.AreEqual(0f, img.Data[1], "row 0");
            // Once the image has three planes, a row is 4 × 3 = 12 samples wide, so index 12 is
            // the first sample of row 1 and index 35 is the last sample of row 2.
            Assert.AreEqual(0.5f, img.Data[4 * 3], 1e-6, "row 1, first sample");
            Assert.AreEqual(0.5f, img.Data[3 * 4 * 3 - 1], 1e-6, "row 2, last sample");
        }

        [Test]
        public void CorrelationFollowsStar()
        {
            ImgComparer cmp = new ImgComparer();
            // The first frame marks the star at (100, 100); the target must then follow it to
            // (140, 90) in the second frame, within 1 px.
            cmp.UseCorrelation = true;
            cmp.InitTarget(100, 100);
            Bitmap f1 = Star(100, 100), f2 = Star(140, 90);
            cmp.SetNewFrame(ref f1);
            cmp.SetNewFrame(ref f2);
            Assert.AreEqual(140, cmp.Targets[0].Current.X, 1);
            Assert.AreEqual(90, cmp.Targets[0].Current.Y, 1);
        }

        [Test]
        public void CorrelationPeakIsSubpixel()
        {
            // The star moves by (6.3, -4.2); the peak sits at minus that, wrapped into the window.
            AForge.Fourier.ComplexImage ci = new AForge.Fourier.ComplexImage().FromBitmap(Star(64, 64, 128, 128));
            float px = 0, py = 0;
            // The shift of (6.3, -4.2) gives a peak at (-6.3, 4.2); in a 128-px window x wraps to
            // 121.7 and y stays 4.2.
            ci.Correlation(Star(70.3, 59.8, 128, 128), ref px, ref py);
            Assert.AreEqual(128 - 6.3, px, 0.1);
            Assert.AreEqual(4.2, py, 0.1);
        }

        static Bitmap Star(double sx, double sy, int w = 256, int h = 200)
        {
            // A background of 0.05 with a Gaussian peak of 0.9 on top, turned into a bitmap for
            // the comparer and the Fourier code.
            FloatImage img = new FloatImage(w, h, 1);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    img.Data[y * w + x] = 0.05f + 0.9f * (float)Math.Exp(-((x - sx) * (x - sx) + (y - sy) * (y - sy)) / 6.0);
            return img.ToBitmap();
        }
    }
}
