// Stand-in for AForge.Math's Complex and FourierTransform (not served), under the namespace the
// callers name; the transform hands on to MathNet.Numerics (forward unscaled, backward divided by n).
using System;
using MathNet.Numerics;
using MathNet.Numerics.IntegralTransforms;
using MFourier = MathNet.Numerics.IntegralTransforms.Fourier;

namespace AForge.Fourier
{
    public struct Complex
    {
        public float Re;
        public float Im;

        public Complex(Complex c) { Re = c.Re; Im = c.Im; }

        public float Magnitude => (float)Math.Sqrt((double)Re * Re + (double)Im * Im);

        public void Conjugate() { Im = -Im; }

        public static Complex operator *(Complex a, Complex b) =>
            new Complex { Re = a.Re * b.Re - a.Im * b.Im, Im = a.Re * b.Im + a.Im * b.Re };
    }

    public class FourierTransform
    {
        public static void FFT(Complex[] data, FFTDirection direction)
        {
            Complex32[] s = new Complex32[data.Length];
            for (int i = 0; i < s.Length; i++) s[i] = new Complex32(data[i].Re, data[i].Im);
            if (direction == FFTDirection.Forward) MFourier.Forward(s, FourierOptions.Matlab);
            else MFourier.Inverse(s, FourierOptions.Matlab);
            for (int i = 0; i < s.Length; i++) { data[i].Re = s[i].Real; data[i].Im = s[i].Imaginary; }
        }

        // Rows, then columns, each through FFT (the served managed provider has no 2D transform).
        public static void FFT2D(Complex[,] data, FFTDirection direction)
        {
            int rows = data.GetLength(0), cols = data.GetLength(1);
            Complex[] row = new Complex[cols], col = new Complex[rows];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++) row[c] = data[r, c];
                FFT(row, direction);
                for (int c = 0; c < cols; c++) data[r, c] = row[c];
            }
            for (int c = 0; c < cols; c++)
            {
                for (int r = 0; r < rows; r++) col[r] = data[r, c];
                FFT(col, direction);
                for (int r = 0; r < rows; r++) data[r, c] = col[r];
            }
        }
    }
}
