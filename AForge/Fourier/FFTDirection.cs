using System.Drawing.Imaging;

namespace AForge.Fourier
{
    /// <summary>
    /// Direction of Fourier Transform.
    /// </summary>
    ///
    /// <remarks>The enumeration specifies direction of Fourier Transform -
    /// forward or backward.</remarks>
    ///
    public enum FFTDirection
    {
        /// <summary>
        /// Forward direction of Fourier Transform.
        /// </summary>
        Forward = 1,
        /// <summary>
        /// Backward direction of Fourier Transform.
        /// </summary>
        Backward = -1,
    }
}
