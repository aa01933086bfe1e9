/*
 * Blurs a multi-channel FloatImage with a separable Gaussian. Apply builds one integer-weighted
 * kernel from the radius, then runs ConvoluteDimension twice: first along rows over the requested
 * rectangle, then along columns over that result. The kernel and its weight sum live in static
 * fields that SetRadius rewrites on every Apply, so all instances share the last kernel built.
 * Near the ends of a line the kernel is cut off and renormalised by the weights actually used, so
 * edges keep their brightness.
 */
#region Using
using System;
using System.Drawing;
#endregion Using

namespace RENLALIO.Imaging
{
    /// <summary>
    /// Aplica un filtro paso bajo Gaussiano con el que se suavizan los detalles finos de la imagen
    /// </summary>
    public class GaussianBlur
    {
        #region Atributes

        private float PixRadious;
        /// <summary>
        /// Sum of all integer taps; the interior pass divides by it when the full kernel fits.
        /// </summary>
        static int m_Denominator = 0;
        /// <summary>
        /// Kernel length, odd after SetRadius; half of it is the kernel reach in samples.
        /// </summary>
        static int m_Dim = 0;
        /// <summary>
        /// Largest kernel length accepted; a radius whose (uint)(5r+1) exceeds it makes Apply
        /// return null, e.g. r = 51 gives 256.
        /// </summary>
        static int m_MaxDim = 251;
        static float[] m_FilterVector;
        #endregion

        #region Properties

        /// <summary>
        /// Acts as the Gaussian sigma in pixels, because SetRadius uses exp(-i²/(2r²)); it is read
        /// only when Apply runs.
        /// </summary>
        public float Radious
        {
            get { return PixRadious; }
            set { PixRadious = value; }
        }

        #endregion

        #region Constructors

        public GaussianBlur()
        {
            PixRadious = 1;
        }
        public GaussianBlur( float radious )
        {
            PixRadious = radious;
        }

        #endregion
        
        #region Method
        #region Private

        //---------------------------------------------------------------------------
		static bool SetRadius( double radius )
		{
			m_Dim = 0;

			// The kernel spans about 2.5 radii on each side; for r = 1 this gives 6, which becomes
			// 7 below.
			uint dim = (uint)( 5.0 * radius + 1.0 );
			if( dim > m_MaxDim )
			{
				return false;
			}

			// Forces an odd length so the kernel has a single centre tap.
			dim |= 1;
			
			m_Dim = (int)dim;
			if( m_Dim == 0 )
			{
				return true;
			}

			m_FilterVector = new float[m_Dim];
			// dim now holds the half-width, which is the index of the centre tap.
			dim /= 2;
			
            double f = 2.0 * radius * radius;
            // Scales the weights so the outermost tap is about exp(0) = 1 and the centre tap is
            // the largest; for r = 1 the half-width is 3 and maxv = exp(4.5) ≈ 90.
            double maxv = Math.Exp( ((double)dim * dim) / f );
			m_Denominator = (int)maxv;
			m_FilterVector[dim] = m_Denominator;

			for( uint i = 1; i <= dim; i++ )
			{
				Int32 power = -(Int32)(i * i);
				// Each weight is truncated to an integer; for r = 1 this gives 54 at distance 1
				// and 12 at distance 2, beside the centre value of 90.
				Int32 value = (Int32) (maxv * Math.Exp( power / f ));
				m_FilterVector[dim - i] = value;
				m_FilterVector[dim + i] = value;
				
				// Each side tap is counted twice because it is mirrored on both sides of the
				// centre.
				m_Denominator += value * 2;
			}
			return true;
		}

        static FloatImage ConvoluteDimension(FloatImage srcImg, Rectangle rect, bool bHorizontal)
        {
            Rectangle rc;

            if (rect.Width == srcImg.Width && rect.Height == srcImg.Height)
            {
                rc = new Rectangle(0, 0, srcImg.Width, srcImg.Height);
            }
            else
            {
                rc = rect;
            }

            // A one-tap kernel leaves pixels unchanged, so only the region is copied.
            if (m_Dim <= 1)
			{
                return (FloatImage)srcImg.Clone( rc );
			}

			uint radius = (uint)( m_Dim / 2 );
			FloatImage src;

			if (rect.Width == srcImg.Width && rect.Height == srcImg.Height)
			{
				src = (FloatImage)srcImg.Clone();
			}
			else
			{
				src = (FloatImage)srcImg.Clone( rect );
			}

			int nChannels = src.ColorPlanes;
            FloatImage dst = new FloatImage(rc.Width, rc.Height, nChannels);
			if(dst == null)
				return null;

			uint i;
			uint lines, len; 
			uint src_step, dst_step, offset_step, dst_offset_step;
			uint src_offset, dst_offset;

            // Data is interleaved by channel, so a horizontal line steps nChannels floats per
            // sample and one row per line; the vertical case swaps these strides.
            if (bHorizontal)
			{
				lines = (uint)dst.Height;
				len = (uint)dst.Width;
				src_step = (uint)nChannels;
				dst_step = (uint)nChannels;		
				offset_step = (uint)(src.Width * src.ColorPlanes);
				dst_offset_step = (uint)(dst.Width * src.ColorPlanes);
			}
			else
			{
				lines = (uint)dst.Width;
				len = (uint)dst.Height;
				src_step = (uint)(src.Width * src.ColorPlanes);
				dst_step = (uint)(dst.Width * src.ColorPlanes);
				offset_step = (uint)nChannels;				
				dst_offset_step = (uint)nChannels;
			}

			// On lines shorter than the kernel, the reach is cut to half the line; for a 5-sample
			// line and m_Dim 7, radius 3 becomes 2.
			if (radius > len / 2)
			{
				radius = len / 2;
			}

			// shift skips the outer taps dropped by that clamp, so the taps in use stay centred;
			// in that example it is 3 - 2 = 1.
			uint shift = (uint)(m_Dim / 2) - radius;

			src_offset = 0;
			dst_offset = 0;

			// Each channel is filtered on its own, starting at its offset inside a pixel.
			for (i = 0; i < nChannels; i++, src_offset++, dst_offset++)
			{
				uint j, x;
				uint line_offset  = src_offset;
				uint dline_offset = dst_offset;

				for (j = 0; j < lines; j++, line_offset += offset_step, dline_offset += dst_offset_step)
				{
					uint doffset;
					uint first;
					float sum;
					float sumg;

					// Left edge: the kernel is cut off on the left, so it starts at tap
					// m_Dim/2 - x and is renormalised by the sum of the taps used.
					for (x = 0, doffset = dline_offset; x < radius; x++, doffset += dst_step)
					{
						// This tap lines up with sample 0 of the line, so that sample x meets the
						// centre tap.
						uint k = radius - x + shift;

						Int32 L;
						float sum1;

                        sum = 0;
                        sum1 = 0;

						uint end = x + radius;
						if (end > len) 
							end = len;

						for (L = 0, first = line_offset; L < end; first += src_step, L++)
						{
							sum += m_FilterVector[k];
							sum1 += m_FilterVector[k++] * src.Data[first];
						}

                        if (sum != 0) sum1 /= sum;
						dst.Data[doffset] = sum1;
					}

					// Interior: when the full kernel fits, the precomputed denominator replaces a
					// per-pixel weight sum.
					for (x = radius; x < len - radius; x++, doffset += dst_step)
					{
						uint k = 0;
                        sum = 0;
						first = (x - radius) * src_step + line_offset;

						sumg = 0;
						k = shift;
						for (Int32 L = (int)(x - radius); L <= (x + radius); L++, first += src_step, k++)
						{
							sum += m_FilterVector[k];
							sumg += m_FilterVector[k] * src.Data[first];
						}

						// With shift zero the full kernel is used, so the precomputed sum equals
						// the per-pixel sum; otherwise the sum of the shortened kernel is used.
						sumg /= (shift == 0) ? m_Denominator : sum;

						dst.Data[doffset] = sumg;
					}

					// Right edge: the kernel is cut off on the right, so taps start at
					// m_Dim/2 - radius and stop at the end of the line.
					for (x = len - radius; x < len; x++, doffset += dst_step)
					{
						Int32 L;
						Int32 begin;
						float sum1;

						Int32 k = (Int32)shift;
                        sum = 0;
                        sum1 = 0;

						// First sample the kernel reaches; taps run from shift up to the last
						// sample of the line.
						begin = (Int32)x - (Int32)radius;
						if (begin < 0) begin = 0;
						for (L = begin, first = (uint)L * src_step + line_offset; 
											L < len; first += src_step, L++, k++)
						{
							sum += m_FilterVector[k];
							sum1 += m_FilterVector[k] * src.Data[first];
						}

                        if (sum != 0) sum1 /= sum;
						dst.Data[doffset] = sum1;
					}
				}
			}
			// Releases the working copy of the source; the caller owns the returned image.
			src.Dispose();

			return dst;
        }

        #endregion

        #region Public 

        public FloatImage Apply(FloatImage srcImg)
        {
            return Apply(srcImg, new Rectangle(0, 0, srcImg.Width, srcImg.Height));
        }
        public FloatImage Apply(FloatImage srcImg, Rectangle rect)
        {
            // Rebuilds the static kernel before each run, since another instance may have changed
            // it.
            if (!SetRadius(PixRadious))
            {
                return null;
            }
            // The horizontal pass also crops to rect, so the vertical pass covers the whole
            // intermediate image.
            FloatImage res = ConvoluteDimension(srcImg, rect, true);
            FloatImage res1 = ConvoluteDimension(res, new Rectangle(0, 0, res.Width, res.Height), false);
            return res1;
        }
        #endregion
        #endregion

    }
}
