/*
 * Holds an image as a flat array of floats, one value per color plane per pixel, normally scaled
 * to 0..1, together with per-plane minimum, maximum, sum, mean and standard deviation. A loader (a
 * sized constructor, FromBitmap, FromArray or FromFloatImage) sets the size, allocates the arrays
 * and fills the statistics, and it must run first, because the parameterless constructor allocates
 * nothing. Point operations, flips, filters and blends then rewrite the samples in place. Most of
 * them leave the statistics untouched, so GetInfo refreshes them. ToBitmap converts back to 24-bit
 * pixels, ToGray and BayerToRGB change the plane count, and Deinterlace builds a separate
 * one-plane image kept in Deinterlaced.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace RENLALIO.Imaging
{
    /// <summary>
    /// Samples are interleaved by pixel: the value of plane p at (x, y) is data[y * stride + x *
    /// colorplanes + p]. For example, with width 4 and three planes, the value at (1, 2) for plane
    /// 2 is at index 2*12 + 3 + 2 = 29.
    /// </summary>
    public class FloatImage : ICloneable
    {
        /// <summary>
        /// Holds count values. It is replaced wholesale by the loaders, ToGray, BayerToRGB and
        /// Blur, so callers holding the old array keep the old pixels.
        /// </summary>
        private float[] data;
        /// <summary>
        /// Lazily created by Deinterlace and reused while its size matches this image.
        /// </summary>
        private FloatImage deinterlaced;

        private int width;
        private int height;
        /// <summary>
        /// Total number of floats, width * height * colorplanes, not the number of pixels.
        /// </summary>
        private int count;
        private int colorplanes;
        /// <summary>
        /// Measured in float values per row (width * colorplanes), not in bytes.
        /// </summary>
        private int stride;

        /// <summary>
        /// Per-plane statistics, each sized to colorplanes. Draw keeps sum current; most other
        /// mutators leave all five stale until GetInfo runs.
        /// </summary>
        private float[] sum;
        private float[] min;
        private float[] max;
        private float[] mean;
        private float[] stddev;




        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public int ColorPlanes { get { return colorplanes; } }
        public int Stride { get { return stride; } }
        /// <summary>
        /// The setter replaces the array itself, so an array of the wrong length breaks the
        /// per-plane indexing in the methods below.
        /// </summary>
        public float[] Sum { get { return sum; } set { sum = value; } }
        public float[] Mean { get { return mean; } set { mean = value; } }
        public float[] Min { get { return min; } }
        public float[] Max { get { return max; } }
        public float[] StdDev { get { return stddev; } }
        public float[] Data { get { return data; } }
        public FloatImage Deinterlaced { get { return deinterlaced; } }



        /// <summary>
        /// Leaves every array null and every size zero; a From method must be called before
        /// anything reads pixels or statistics.
        /// </summary>
        public FloatImage()
        {
        }

        /// <summary>
        /// Defaults to three planes, with all samples and statistics zero.
        /// </summary>
        public FloatImage(int width, int height)
        {
            CreateImage(width, height, 3);
        }

        public FloatImage(int width, int height, int colorplanes)
        {
            CreateImage(width, height, colorplanes);
        }

        /// <summary>
        /// Converts through FromBitmap, so the result always has three planes scaled to 0..1.
        /// </summary>
        public FloatImage(Bitmap srcImg)
        {
            FromBitmap(srcImg);
        }

        public FloatImage(FloatImage srcImg)
        {
            FromFloatImage(srcImg);
        }

        /// <summary>
        /// Only drops the pixel array. Sizes and statistics stay as they were, so pixel methods
        /// fail until a loader runs again.
        /// </summary>
        public void Dispose()
        {
            data = null;
        }

        /// <summary>
        /// Copies the samples element by element into a new array, but the five statistics arrays
        /// are the same array objects as in the source, so later changes to one image's statistics
        /// show in the clone.
        /// </summary>
        public object Clone()
        {
            FloatImage result = new FloatImage();
            result.data = new float[count];
            result.width = width;
            result.height = height;
            result.colorplanes = colorplanes;
            result.stride = stride;
            result.count = count;

            result.mean = mean;
            result.max = max;
            result.min = min;
            result.stddev = stddev;
            result.sum = sum;


            for (int i = 0; i < count; i++)
            {
                result.data[i] = data[i];
            }

            return result;
        }

        /// <summary>
        /// Copies a sub-rectangle into a new image with the same plane count and computes its
        /// statistics during the copy.
        /// </summary>
        public object Clone(Rectangle rect)
        {
            // Returns null when the rectangle starts at or past the right or bottom edge, or runs
            // past either one.
            if ((rect.X >= width) || (rect.Y >= height) || (rect.X + rect.Width > width) ||
                (rect.Y + rect.Height > height))
            {
                return null;
            }

            // The sized constructor has already zeroed the statistics arrays, and the loop below
            // then sets the starting values for min and max.
            FloatImage result = new FloatImage(rect.Width, rect.Height, colorplanes);

            for (int p = 0; p < colorplanes; p++)
            {
                result.sum[p] = 0;
                result.mean[p] = 0;
                // Min starts at 255, above any normalized sample, so the first value read replaces
                // it.
                result.min[p] = 255;
                result.max[p] = 0;
            }
            float val2 = 0;
            float val;
            int iy = 0, ly, wy, ty;
            for (int yy = rect.Y; yy < rect.Y + rect.Height; yy++, iy++)
            {
                // ty walks the destination, whose rows are rect.Width * colorplanes values long.
                ty = iy * rect.Width * colorplanes;
                // ly is the source index of the rectangle's left edge on row yy; for example,
                // stride 30, yy 2 and rect.X 4 with three planes give 60 + 12 = 72.
                ly = yy * stride + rect.X * colorplanes;
                for (int xx = 0; xx < rect.Width; xx++)
                {
                    wy = ly;
                    for (int p = 0; p < colorplanes; p++)
                    {
                        val = data[wy];
                        result.data[ty] = val;

                        val2 += val * val;

                        if (val > result.max[p]) result.max[p] = val;
                        if (val < result.min[p]) result.min[p] = val;
                        result.sum[p] += val;

                        ty++;
                        wy++;
                    }
                    ly += colorplanes;
                }
            }
            for (int p = 0; p < colorplanes; p++)
            {
                // The divisor is the destination's count, which is rect.Width * rect.Height *
                // colorplanes, not the pixel count.
                result.mean[p] = result.sum[p] / result.count;
                result.stddev[p] = (float)Math.Sqrt(result.count * val2 - result.sum[p] * result.sum[p]) / result.count;
            }

            return result;
        }

        /// <summary>
        /// Zeros every sample and every statistic without changing the size or the plane count.
        /// </summary>
        public void Clean()
        {
            for (int m = 0; m < count; m++) data[m] = 0;
            for (int p = 0; p < colorplanes; p++)
            {
                min[p] = 0;
                max[p] = 0;
                mean[p] = 0;
                stddev[p] = 0;
                sum[p] = 0;
            }

        }

        /// <summary>
        /// Writes each pixel's planes in order into the three bytes of a 24-bit pixel. In this
        /// format the bytes sit in memory as blue, green, red, so plane 0 lands in the blue byte.
        /// </summary>
        unsafe public Bitmap ToBitmap()
        {
            Bitmap backImg = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            BitmapData bitmapData = backImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite,
                                                     PixelFormat.Format24bppRgb);
            // Each locked row may be padded to a multiple of four bytes. aOffset is the padding
            // skipped after each row; for example, width 5 gives 15 bytes per row and a stride of
            // 16, so 1 byte is skipped.
            int aOffset = bitmapData.Stride - width * 3;
            byte* p = (byte*)bitmapData.Scan0.ToPointer();
            float val;
            for (int iy = 0, wy = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    val = 0;
                    int up;
                    // Each sample is scaled by 255, clamped to 0..255 and truncated to a byte; for
                    // example, 0.5 becomes 127.5 and then 127.
                    for (up = 0; up < colorplanes; up++)
                    {

                        val = data[wy];
                        *p = (byte)Math.Max(0, Math.Min(255, 255 * val));
                        p++;
                        wy++;
                    }

                    // With fewer than three planes, the remaining bytes repeat the last plane's
                    // value, so a one-plane image comes out as equal gray in all three bytes.
                    for (; up < 3; up++)
                    {
                        *p = (byte)Math.Max(0, Math.Min(255, 255 * val));
                        p++;
                    }
                }
                p += aOffset;
            }

            backImg.UnlockBits(bitmapData);
            return backImg;
        }


        /// <summary>
        /// Keeps a single plane and makes the image one-plane, rebuilding its statistics.
        /// Channel.all is handed to the averaging overload instead.
        /// </summary>
        public void ToGray(Channel channel)
        {
            if (channel == Channel.all)
            {
                ToGray();
                return;
            }
            int count = width * height;

            float[] d = new float[width * height];

            min = null;
            min = new float[1];
            max = null;
            max = new float[1];
            mean = null;
            mean = new float[1];
            stddev = null;
            stddev = new float[1];
            sum = null;
            sum = new float[1];

            sum[0] = 0;
            mean[0] = 0;
            min[0] = 255;
            max[0] = 0;

            float d2 = 0;

            // The enum value cast to int is the plane offset within each pixel; wx then steps by
            // the old plane count to reach the same plane in the next pixel.
            int planes = (int)channel;
            int wx = planes;
            for (int i = 0, wy = 0; i < count; i++)
            {
                float val = data[wx];
                wx += colorplanes;

                d[wy] = val;

                d2 += val * val;

                if (val > max[0]) max[0] = val;
                if (val < min[0]) min[0] = val;
                sum[0] += val;
                wy++;
            }
            // The plane count and stride change only after the loop, because the loop still needs
            // the old layout to walk data.
            colorplanes = 1;
            this.count = count;
            data = null;
            data = d;
            stride = width;
            mean[0] = sum[0] / this.count;
            stddev[0] = (float)Math.Sqrt(this.count * d2 - sum[0] * sum[0]) / this.count;
        }

        /// <summary>
        /// Replaces each pixel with the plain average of its planes and makes the image one-plane,
        /// rebuilding its statistics from the averaged values.
        /// </summary>
        public void ToGray()
        {
            int count = width * height;

            float[] d = new float[width * height];

            min = null;
            min = new float[1];
            max = null;
            max = new float[1];
            mean = null;
            mean = new float[1];
            stddev = null;
            stddev = new float[1];
            sum = null;
            sum = new float[1];

            sum[0] = 0;
            mean[0] = 0;
            min[0] = 255;
            max[0] = 0;

            float d2 = 0;
            float val;
            for (int i = 0, wx = 0, wy = 0; i < count; i++)
            {
                val = 0;
                for (int p = 0; p < colorplanes; p++)
                {
                    val += data[wx];
                    wx++;
                }

                // For example, the planes (0.2, 0.4, 0.6) average to 0.4.
                val = val / colorplanes;
                d[wy] = val;

                d2 += val * val;

                if (val > max[0]) max[0] = val;
                if (val < min[0]) min[0] = val;
                sum[0] += val;
                wy++;
            }
            colorplanes = 1;
            this.count = count;
            data = null;
            data = d;
            stride = width;
            mean[0] = sum[0] / this.count;
            stddev[0] = (float)Math.Sqrt(this.count * d2 - sum[0] * sum[0]) / this.count;
        }

        /// <summary>
        /// Loads any bitmap as three planes in 0..1 (byte / 255). LockBits converts the source to
        /// 24-bit RGB, so other pixel formats are accepted, and the statistics are gathered in the
        /// same pass.
        /// </summary>
        unsafe public void FromBitmap(Bitmap srcImg)
        {
            // Drops the old sample array before the sizes are reassigned.
            Dispose();
            colorplanes = 3;
            stride = srcImg.Width * colorplanes;
            count = srcImg.Height * stride;
            width = srcImg.Width;
            height = srcImg.Height;
            data = new float[count];
            min = new float[colorplanes];
            max = new float[colorplanes];
            mean = new float[colorplanes];
            stddev = new float[colorplanes];
            sum = new float[colorplanes];
            for (int pl = 0; pl < colorplanes; pl++)
            {
                sum[pl] = 0;
                mean[pl] = 0;
                min[pl] = 255;
                max[pl] = 0;
            }

            float val2 = 0;
            BitmapData bitmapData = srcImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly,
                                                    PixelFormat.Format24bppRgb);
            // Skips the row padding of the locked buffer, which holds 3 bytes per pixel plus
            // padding up to the stride.
            int aOffset = bitmapData.Stride - width * 3;
            float val;
            byte* p = (byte*)bitmapData.Scan0.ToPointer();
            float scale = 1 / 255.0f;
            for (int iy = 0, wy = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    for (int up = 0; up < colorplanes; up++)
                    {
                        // The bytes are read in memory order, so plane 0 holds the first byte of
                        // each pixel.
                        val = p[up] * scale;
                        data[wy] = val;
                        val2 += val * val;
                        if (val > max[up]) max[up] = val;
                        if (val < min[up]) min[up] = val;
                        sum[up] += val;
                        wy++;
                    }
                    p += 3;
                }
                p += aOffset;
            }
            srcImg.UnlockBits(bitmapData);

            for (int up = 0; up < 3; up++)
            {
                mean[up] = sum[up] / count;
                stddev[up] = (float)Math.Sqrt((count * val2 - sum[up] * sum[up])) / count;
            }
        }

        /// <summary>
        /// Makes a separate copy of another image's samples and recomputes the statistics while
        /// copying. The mean divides by count, the total number of values over all planes; for
        /// example, 12 for a 2x2 three-plane image.
        /// </summary>
        public void FromFloatImage(FloatImage srcImg)
        {
            Dispose();
            stride = srcImg.stride;
            colorplanes = srcImg.colorplanes;
            count = srcImg.count;
            width = srcImg.Width;
            height = srcImg.Height;
            data = new float[count];
            min = new float[colorplanes];
            max = new float[colorplanes];
            mean = new float[colorplanes];
            stddev = new float[colorplanes];
            sum = new float[colorplanes];


            for (int p = 0; p < srcImg.colorplanes; p++)
            {
                sum[p] = 0;
                mean[p] = 0;
                min[p] = 255;
                max[p] = 0;
            }

            float val2 = 0;
            float val;

            for (int i = 0, j = 0; i < width * height; i++)
            {
                for (int ip = 0; ip < colorplanes; ip++)
                {
                    val = srcImg.data[j];
                    data[j] = val;

                    val2 += val * val;

                    if (val > max[ip]) max[ip] = val;
                    if (val < min[ip]) min[ip] = val;
                    sum[ip] += val;


                    j++;
                }
            }
            for (int p = 0; p < srcImg.colorplanes; p++)
            {
                mean[p] = sum[p] / count;
                stddev[p] = (float)Math.Sqrt((count * val2 - sum[p] * sum[p])) / count;
            }
        }

        /// <summary>
        /// Builds the image from raw interleaved 16-bit samples, scaling 65535 to 1. The array must
        /// hold at least arraywidth * arrayheight * arraypanes values.
        /// </summary>
        public void FromArray(ushort[] array, int arraywidth, int arrayheight, int arraypanes)
        {
            Dispose();
            stride = arraywidth * arraypanes;
            colorplanes = arraypanes;
            count = arraywidth * arrayheight * arraypanes;
            width = arraywidth;
            height = arrayheight;
            data = new float[count];
            min = new float[colorplanes];
            max = new float[colorplanes];
            mean = new float[colorplanes];
            stddev = new float[colorplanes];
            sum = new float[colorplanes];
            for (int p = 0; p < arraypanes; p++)
            {
                sum[p] = 0;
                mean[p] = 0;
                min[p] = 1;
                max[p] = 0;
            }

            float val2 = 0;
            // For example, a raw value of 32768 becomes about 0.50001.
            float scale = 1 / 65535.0f;
            int wx = 0;

            float val;
            for (int i = 0; i < width * height; i++)
            {
                for (int ip = 0; ip < colorplanes; ip++)
                {
                    val = (array[wx] * scale);
                    data[wx] = val;

                    val2 += val * val;

                    if (val > max[ip]) max[ip] = val;
                    if (val < min[ip]) min[ip] = val;
                    sum[ip] += val;


                    wx++;
                }
            }
            for (int p = 0; p < arraypanes; p++)
            {
                mean[p] = sum[p] / count;
                stddev[p] = (float)Math.Sqrt((count * val2 - sum[p] * sum[p])) / count;
            }
        }

        /// <summary>
        /// Same as the 16-bit overload but scales bytes by 1/255, so 255 becomes 1.
        /// </summary>
        public void FromArray(byte[] array, int arraywidth, int arrayheight, int arraypanes)
        {
            Dispose();
            stride = arraywidth * arraypanes;
            colorplanes = arraypanes;
            count = arraywidth * arrayheight * arraypanes;
            width = arraywidth;
            height = arrayheight;
            data = new float[count];
            min = new float[colorplanes];
            max = new float[colorplanes];
            mean = new float[colorplanes];
            stddev = new float[colorplanes];
            sum = new float[colorplanes];
            for (int p = 0; p < arraypanes; p++)
            {
                sum[p] = 0;
                mean[p] = 0;
                min[p] = 1;
                max[p] = 0;
            }

            float val2 = 0;
            float scale = 1 / 255.0f;
            int wx = 0;

            float val;
            for (int i = 0; i < width * height; i++)
            {
                for (int ip = 0; ip < colorplanes; ip++)
                {
                    val = (array[wx] * scale);
                    data[wx] = val;

                    val2 += val * val;

                    if (val > max[ip]) max[ip] = val;
                    if (val < min[ip]) min[ip] = val;
                    sum[ip] += val;

                    wx++;
                }
            }
            for (int p = 0; p < arraypanes; p++)
            {
                mean[p] = sum[p] / count;
                stddev[p] = (float)Math.Sqrt((count * val2 - sum[p] * sum[p])) / count;
            }
        }

        /// <summary>
        /// Sets the size and allocates zeroed samples and zeroed statistics. Every sized
        /// constructor and both Bayer methods call it, and it discards the previous data array.
        /// </summary>
        private void CreateImage(int width, int height, int colorplanes)
        {
            Dispose();
            stride = width * colorplanes;
            count = height * stride;
            this.width = width;
            this.height = height;
            this.colorplanes = colorplanes;
            data = new float[count];

            min = new float[colorplanes];
            max = new float[colorplanes];
            mean = new float[colorplanes];
            stddev = new float[colorplanes];
            sum = new float[colorplanes];
            for (int p = 0; p < colorplanes; p++)
            {
                min[p] = 0;
                max[p] = 0;
                mean[p] = 0;
                stddev[p] = 0;
                sum[p] = 0;
            }
        }

        /// <summary>
        /// Demosaics a one-value-per-pixel mosaic (index row * width + col) into three planes. Only
        /// rows 1 to height-2 are computed; rows 0 and height-1 stay zero because d starts zeroed
        /// and k begins at row 1.
        /// </summary>
        public void BayerToRGB(int bayerOffsetX, int bayerOffsetY)
        {
            float[] c = new float[3];
            // The three channel values are written in the order c[0], c[2], c[1], so the middle
            // plane of each output pixel receives c[2].
            int[] id = new int[3] { 0, 2, 1 };
            int l1 = 0, l2 = 0;
            int l3 = 0, k = width * 3;

            // Demosaiced values go into a separate buffer because every output pixel reads its
            // neighbours from the unchanged mosaic in data.
            float[] d = new float[width * height * 3];

            // l1 is the start of the current mosaic row, and l2 and l3 are the rows above and
            // below it; l1 grows by width before use, so j = 1 starts at index width.
            for (int j = 1; j < (height - 1); j++)
            {
                l1 += width;
                l2 = l1 - width;
                l3 = l1 + width;
                for (int i = 0; i < width; i++)
                {
                    // The parity of the row and the column picks the case. For the cases that
                    // average four neighbours, either the left, right, up and down samples or the
                    // four diagonals are averaged; the other cases take the sample itself or
                    // average a pair of neighbours.
                    if ((j & 1) == 0)
                    {
                        if ((i & 1) == 0)
                        {
                            c[0] = (data[(i - 1) + l1] + data[(i + 1) + l1] + data[i + l2] + data[i + l3]) / 4;
                            c[1] = data[i + l1];
                            c[2] = (data[(i - 1) + l2] + data[(i + 1) + l2] + data[(i - 1) + l3] + data[(i + 1) + l3]) / 4;
                        }
                        else
                        {
                            c[0] = data[i + l1];
                            c[1] = (data[(i - 1) + l1] + data[(i + 1) + l1]) / 2;
                            c[2] = (data[i + l2] + data[i + l3]) / 2;
                        }
                    }
                    else if ((i & 1) == 0)
                    {
                        c[0] = data[i + l1];
                        c[1] = (data[i + l2] + data[i + l3]) / 2;
                        c[2] = (data[(i - 1) + l1] + data[(i + 1) + l1]) / 2;
                    }
                    else
                    {
                        c[0] = (data[(i - 1) + l1] + data[(i + 1) + l1] + data[i + l2] + data[i + l3]) / 4;
                        c[1] = (data[(i - 1) + l2] + data[(i + 1) + l2] + data[(i - 1) + l3] + data[(i + 1) + l3]) / 4;
                        c[2] = data[i + l1];
                    }

                    for (int i3 = 0; i3 < 3; i3++)
                    {
                        d[k++] = c[id[i3]];
                    }
                }
            }
            // CreateImage runs only after the loop, because it would otherwise replace the mosaic
            // being read. It also sets three planes, a stride of width*3 and zeroed statistics,
            // and then d takes the place of its blank array.
            CreateImage(width, height, 3);

            data = d;
        }

        /// <summary>
        /// Same demosaic as the overload above, but it writes c[0], c[1], c[2] straight into the
        /// output without reordering.
        /// </summary>
        public void BayerToRGB()
        {
            int l1 = 0, l2 = 0;
            int l3 = 0, k = width * 3;
            float[] d = new float[width * height * 3];
            for (int j = 1; j < (height - 1); j++)
            {
                l1 += width;
                l2 = l1 - width;
                l3 = l1 + width;
                for (int i = 0; i < width; i++)
                {
                    if ((j & 1) == 0)
                    {
                        if ((i & 1) == 0)
                        {
                            d[k++] = (data[(i - 1) + l1] + data[(i + 1) + l1] + data[i + l2] + data[i + l3]) / 4;
                            d[k++] = data[i + l1];
                            d[k++] = (data[(i - 1) + l2] + data[(i + 1) + l2] + data[(i - 1) + l3] + data[(i + 1) + l3]) / 4;
                        }
                        else
                        {
                            d[k++] = data[i + l1];
                            d[k++] = (data[(i - 1) + l1] + data[(i + 1) + l1]) / 2;
                            d[k++] = (data[i + l2] + data[i + l3]) / 2;
                        }
                    }
                    else
                    {
                        if ((i & 1) == 0)
                        {
                            d[k++] = data[i + l1];
                            d[k++] = (data[i + l2] + data[i + l3]) / 2;
                            d[k++] = (data[(i - 1) + l1] + data[(i + 1) + l1]) / 2;
                        }
                        else
                        {
                            d[k++] = (data[(i - 1) + l1] + data[(i + 1) + l1] + data[i + l2] + data[i + l3]) / 4;
                            d[k++] = (data[(i - 1) + l2] + data[(i + 1) + l2] + data[(i - 1) + l3] + data[(i + 1) + l3]) / 4;
                            d[k++] = data[i + l1];
                        }
                    }
                }
            }
            CreateImage(width, height, 3);

            data = d;
        }

        /// <summary>
        /// Builds a one-plane, vertically smoothed copy of plane 0 in Deinterlaced. Each output is
        /// (2 * centre + above + below) / 4; for example, 0.2 above, 0.6 centre and 0.4 below give
        /// 0.45. This image is not changed.
        /// </summary>
        public void Deinterlace()
        {
            // Reallocates only when the buffer is missing or the size differs; otherwise the old
            // buffer is overwritten.
            if (deinterlaced == null || deinterlaced.width != width || deinterlaced.height != height)
            {
                if (deinterlaced != null) deinterlaced.Dispose();
                deinterlaced = new FloatImage(width, height, 1);
            }
            deinterlaced.sum[0] = 0;
            deinterlaced.mean[0] = 0;
            deinterlaced.min[0] = 255;
            deinterlaced.max[0] = 0;
            float store, val, cim;
            int ai, i, ci1, ci2, ci3, k;

            float val2 = 0.0f;

            for (i = 0, k = 0; i < height; i++)
            {
                // On the first and last rows the missing neighbour index is left equal to the
                // centre, so the centre counts three times.
                ci2 = i * stride;
                ci3 = ci1 = ci2;
                if (i > 0) ci3 = ci2 - stride;
                if (i < height - 1) ci1 = ci2 + stride;
                for (ai = 0; ai < width; ai++)
                {
                    // The indices start at each row's start and advance by ColorPlanes, so only
                    // plane 0 of each pixel is read.
                    store = data[ci2];
                    cim = data[ci3];
                    float p1 = data[ci1];
                    val = (store + store + cim + p1) / 4.0f;

                    // The stored value is clamped to 0..1, but the statistics below are built from
                    // the unclamped value.
                    deinterlaced.data[k] = Math.Max(0, Math.Min(val, 1));

                    val2 += val * val;

                    if (val > deinterlaced.max[0]) deinterlaced.max[0] = val;
                    if (val < deinterlaced.min[0]) deinterlaced.min[0] = val;
                    deinterlaced.sum[0] += val;

                    k++;
                    ci2 += ColorPlanes;
                    ci3 += ColorPlanes;
                    ci1 += ColorPlanes;
                }
            }

            deinterlaced.mean[0] = deinterlaced.sum[0] / deinterlaced.count;
            deinterlaced.stddev[0] = (float)Math.Sqrt((deinterlaced.count * val2 - deinterlaced.sum[0] * deinterlaced.sum[0])) / deinterlaced.count;
        }

        /// <summary>
        /// Clamps every sample to 0..1 and leaves the statistics as they were.
        /// </summary>
        public void ReRange()
        {
            for (int i = 0; i < count; i++) data[i] = Math.Max(0, Math.Min(data[i], 1));
        }

        /// <summary>
        /// Overwrites part of this image with a bitmap placed at location, scaling bytes by 1/255
        /// and clipping at every edge. Only sum is kept current, by subtracting each old sample and
        /// adding the new one.
        /// </summary>
        unsafe public void Draw(Bitmap img, Point location)
        {

            // The lock is read-only because only the bitmap's bytes are read; the pixels are
            // converted to 24-bit RGB, three bytes each.
            BitmapData bitmapData = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            byte* p = (byte*)bitmapData.Scan0.ToPointer();
            float scale = 1 / 255f;

            float val;
            // my and mx are the exclusive end row and column in this image, so a bitmap hanging
            // past the right or bottom edge is clipped there.
            int my = Math.Min(Height, img.Height + location.Y);
            int mx = Math.Min(Width, img.Width + location.X);
            // despl is the number of bytes to skip at the end of each bitmap row: the row padding
            // plus three bytes for each column clipped on the right.
            int despl = bitmapData.Stride - (img.Width * 3);
            if (img.Width + location.X > Width) despl += ((img.Width + location.X) - Width) * 3;
            int zx = 0;
            // A negative X skips that many bitmap columns at the start of every row, and drawing
            // starts at column 0.
            if (location.X < 0)
            {
                zx = (-location.X) * 3;
                location.X = 0;
            }
            // A negative Y moves the pointer down by that many bitmap rows, and drawing starts at
            // row 0.
            if (location.Y < 0)
            {
                p -= (bitmapData.Stride * location.Y);
                location.Y = 0;
            }
            for (int iy = location.Y; iy < my; iy++)
            {
                p += zx;
                int wf = iy * stride + location.X * colorplanes;
                for (int ix = location.X; ix < mx; ix++)
                {
                    val = 0;
                    int up;
                    for (up = 0; up < colorplanes; up++)
                    {
                        // With three planes the bytes are copied in memory order; with one plane
                        // only the first byte of each pixel is used, and the line below skips the
                        // other two.
                        val = *p * scale;
                        sum[up] -= data[wf];
                        data[wf] = val;
                        sum[up] += val;
                        wf++;
                        p++;
                    }
                    if (colorplanes == 1) p += 2;
                }
                p += despl;
            }
            img.UnlockBits(bitmapData);
        }

        /// <summary>
        /// Overwrites part of this image with another float image placed at location, clipping at
        /// every edge and keeping only sum current.
        /// </summary>
        public void Draw(FloatImage img, Point location)
        {
            int my = Math.Min(Height, img.Height + location.Y);
            int mx = Math.Min(Width, img.Width + location.X);

            // despl is the number of source values skipped at the end of each row for columns
            // clipped on the right.
            int despl = (img.Width + location.X > Width) ? ((img.Width + location.X) - Width) * img.colorplanes : 0;

            int zx = 0;
            if (location.X < 0)
            {
                zx = (-location.X) * img.colorplanes;
                location.X = 0;
            }

            int ws = 0;
            if (location.Y < 0)
            {
                // A negative Y skips that many whole source rows.
                ws -= img.Stride * location.Y;
                location.Y = 0;
            }
            int offset = 2;
            // Copying a three-plane source into a one-plane target takes only the source plane at
            // offset 2 of each pixel.
            bool used = img.colorplanes == 3 && colorplanes == 1;

            for (int iy = location.Y; iy < my; iy++)
            {
                int wf = iy * stride + location.X * colorplanes;
                ws += zx;
                for (int ix = location.X; ix < mx; ix++)
                {
                    float val = 0;
                    if (used)
                    {
                        // ws advances three values per pixel, to the next source pixel.
                        val = img.data[ws + offset];
                        sum[0] -= data[wf];
                        data[wf++] = val;
                        sum[0] += val;
                        ws += 3;
                    }
                    else
                    {
                        // Planes the source lacks are filled with the last value copied, so a
                        // one-plane source drawn into a three-plane target repeats its value in
                        // all three planes.
                        for (int up = 0; up < colorplanes; up++)
                        {
                            if (up < img.colorplanes)
                            {
                                val = img.data[ws];
                                sum[up] -= data[wf];
                                data[wf] = val;
                                sum[up] += val;
                                wf++;
                                ws++;
                                continue;
                            }
                            sum[up] -= data[wf];
                            data[wf] = val;
                            sum[up] += val;
                            wf++;
                        }

                        // When the source has more planes than the target, two source values are
                        // skipped after each pixel.
                        if (img.colorplanes > colorplanes)
                            ws += 2;
                    }

                }
                ws += despl;
            }
        }

        /// <summary>
        /// Flips left to right. The samples are first copied into storage, so every output reads
        /// unmodified input; for width 4, pixel 0 of a row takes pixel 3 with its planes in the
        /// same order.
        /// </summary>
        public void MirrorX()
        {
            float[] storage = new float[count];
            for (int i = 0; i < count; i++)
            {
                storage[i] = data[i];
            }

            for (int iy = 0, wy = 0; iy < height; iy++)
            {
                // wx starts at the last pixel of the source row and moves left one pixel at a
                // time.
                int wx = iy * stride + (width - 1) * colorplanes;
                for (int ix = 0; ix < width; ix++)
                {
                    for (int pl = 0; pl < colorplanes; pl++)
                    {
                        data[wy] = storage[wx + pl];
                        wy++;
                    }
                    wx -= colorplanes;
                }
            }
            storage = null;
        }

        /// <summary>
        /// Same as MirrorY, a top-to-bottom flip.
        /// </summary>
        public void Mirror()
        {
            MirrorY();
        }

        /// <summary>
        /// Flips top to bottom from a copy of the samples, so output row iy takes source row
        /// height-1-iy; for example, with height 3, row 0 takes row 2.
        /// </summary>
        public void MirrorY()
        {
            float[] storage = new float[count];
            for (int i = 0; i < count; i++)
            {
                storage[i] = data[i];
            }

            for (int iy = 0, wy = 0; iy < height; iy++)
            {
                int wx = (height - iy - 1) * stride;
                for (int ix = 0; ix < width; ix++)
                {
                    for (int pl = 0; pl < colorplanes; pl++)
                    {
                        data[wy] = storage[wx];
                        wy++;
                        wx++;
                    }
                }
            }
            storage = null;
        }

        /// <summary>
        /// Maps v to 1 - v, which reverses the 0..1 range; values outside that range do not come
        /// back into it. The statistics are not updated.
        /// </summary>
        public void Invert()
        {
            for (int i = 0; i < count; i++) data[i] = 1 - data[i];
        }

        /// <summary>
        /// Scales every sample in every plane; the result is not clamped and the statistics are not
        /// updated.
        /// </summary>
        public void Multiply(float factor)
        {
            for (int i = 0; i < count; i++) data[i] = data[i] * factor;
        }

        public void Substract(float val)
        {
            for (int i = 0; i < count; i++) data[i] -= val;
        }

        /// <summary>
        /// Divides every sample by n.
        /// </summary>
        public void Divide(float n)
        {

            // A zero divisor is replaced by 1e-12, so samples become very large (or stay 0) rather
            // than infinite.
            if (n == 0) n = 0.000000000001f;
            for (int i = 0; i < count; i++)
                data[i] /= n;
        }

        public void Divide(Bitmap img)
        {
            FloatImage F = new FloatImage(img);
            Divide(F);
        }

        /// <summary>
        /// Divides sample by sample. The call does nothing when the two counts differ, and any
        /// position whose divisor is 0 is set to 0.
        /// </summary>
        public void Divide(FloatImage F)
        {
            if (count != F.count) return;
            for (int i = 0; i < count; i++)
            {
                if (F.data[i] == 0)
                    data[i] = 0;
                else
                    data[i] = (data[i] / F.data[i]);
            }
        }

        /// <summary>
        /// Converts the bitmap through FromBitmap (three planes in 0..1) and adds it sample by
        /// sample; the counts must match or nothing happens.
        /// </summary>
        public void Add(Bitmap img)
        {
            FloatImage F = new FloatImage(img);
            Add(F);
            F.Dispose();
        }

        /// <summary>
        /// Adds sample by sample and does nothing when the counts differ.
        /// </summary>
        public void Add(FloatImage F)
        {
            if (count != F.count) return;
            for (int i = 0; i < count; i++)
                data[i] += F.data[i];
        }

        public void Add(Bitmap img, Point despl, Point dest)
        {
            FloatImage F = new FloatImage(img);
            Add(F, despl, dest);
            F.Dispose();
        }

        /// <summary>
        /// Works in two passes, treating both images as one value per pixel (index row * width +
        /// col). First, each F value gains this image's value from (k - despl.X, i - despl.Y), so F
        /// itself is modified. Then every F value is written back into this image at (k + dest.X,
        /// i2 + dest.Y). Positions that fall outside the bounds are skipped in both passes.
        /// </summary>
        public void Add(FloatImage F, Point despl, Point dest)
        {
            int i = 0;
            int j = 0;
            for (; i < height; i++)
            {
                // This offset may be negative for rows above the shifted image, but it is only
                // used when the bounds check below passes.
                int offset = (i - despl.Y) * width;
                for (int k = 0; k < width; k++)
                {
                    if ((((k - despl.X) >= 0) && ((k - despl.X) < width)) &&
                        (((i - despl.Y) >= 0) && ((i - despl.Y) < height)))
                        F.data[j] += data[offset + (k - despl.X)];
                    j++;
                }
            }
            // The second pass reads F in its own order (j2) and writes into this image shifted by
            // dest; for example, dest (2, 0) moves each value two columns right, and the last two
            // columns of F are dropped.
            int i2 = 0;
            int j2 = 0;
            for (; i2 < height; i2++)
            {
                int offset2 = (i2 + dest.Y) * width;
                for (int k = 0; k < width; k++)
                {
                    if ((((k + dest.X) >= 0) && ((k + dest.X) < width)) &&
                        (((i2 + dest.Y) >= 0) && ((i2 + dest.Y) < height)))
                        data[offset2 + (k + dest.X)] = F.data[j2];
                    j2++;
                }
            }
        }

        public void Substract(Bitmap img)
        {
            FloatImage F = new FloatImage(img);
            Substract(F);
            F.Dispose();
        }

        /// <summary>
        /// Subtracts sample by sample and does nothing when the counts differ.
        /// </summary>
        public void Substract(FloatImage F)
        {
            if (count != F.count) return;
            for (int i = 0; i < count; i++)
                data[i] -= F.data[i];
        }

        /// <summary>
        /// Refreshes the statistics, then maps each plane linearly so that a lower bound goes to 0
        /// and mean + factor * stddev goes to 1. The lower bound is mean - 2 * stddev, but never
        /// below the plane's minimum.
        /// </summary>
        public void StdDevHist(float factor)
        {
            GetInfo();
            float[] mn = new float[colorplanes], mx = new float[colorplanes];

            for (int p = 0; p < colorplanes; p++)
            {
                // For example, mean 0.5, stddev 0.1, min 0.1 and factor 2 give mn = 0.3 and mx =
                // 0.7 - 0.3 = 0.4, so 0.5 maps to 0.5 and 0.7 maps to 1. Here mx holds the width
                // of the range, not its top.
                mn[p] = Math.Max(min[p], mean[p] - stddev[p] * 2);
                mx[p] = mean[p] + stddev[p] * factor - mn[p];
            }

            for (int iy = 0, wf = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    for (int up = 0; up < colorplanes; up++)
                    {
                        // The output is not clamped, so values outside the bounds fall below 0 or
                        // above 1.
                        data[wf] = (data[wf] - mn[up]) / mx[up];
                        wf++;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but the lower bound uses fmin standard deviations instead of
        /// a fixed 2, and the upper bound uses fmax.
        /// </summary>
        public void StdDevHist(float fmin, float fmax)
        {
            GetInfo();
            float[] mn = new float[colorplanes], mx = new float[colorplanes];

            for (int p = 0; p < colorplanes; p++)
            {
                mn[p] = Math.Max(min[p], mean[p] - stddev[p] * (fmin));
                mx[p] = mean[p] + stddev[p] * (fmax) - mn[p];
            }

            for (int iy = 0, wf = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    for (int up = 0; up < colorplanes; up++)
                    {
                        data[wf] = (data[wf] - mn[up]) / mx[up];
                        wf++;
                    }
                }
            }
        }

        /// <summary>
        /// Maps vmin to 0 and vmax to 1 across all planes without clamping; for example, with vmin
        /// 0.2 and vmax 0.6, the value 0.4 becomes 0.5.
        /// </summary>
        public void HistoStretch(float vmin, float vmax)
        {
            float vdif = vmax - vmin;
            for (int i = 0; i < count; i++)
            {
                data[i] = (data[i] - vmin) / vdif;
            }
        }

        /// <summary>
        /// Raises each sample to the power 1/val, using a lookup table rather than calling Pow once
        /// per sample.
        /// </summary>
        public void Gamma(float val)
        {
            // The table has 32769 entries so that a clamped input of exactly 1 indexes the last
            // entry (32768).
            float[] tmp = new float[32769];
            for (int i = 0; i < 32769; i++)
            {
                tmp[i] = (float)(Math.Pow((i / 32768.0), 1 / val));
            }
            int ix;
            for (int i = 0; i < count; i++)
            {
                // Samples are clamped to 0..1 before indexing, so the index is always 0..32768 and
                // the output is quantised to 1/32768 steps. For example, with val 2, the input
                // 0.25 gives index 8192 and the output 0.5.
                ix = (int)(32768.0 * (Math.Max(0, Math.Min(1, data[i]))));
                float pix = tmp[ix];
                data[i] = pix;
            }
        }

        /// <summary>
        /// Scales the distance from 0.5 by (100 + val) / 100. Values outside -100..100 leave the
        /// image unchanged, and the result is not clamped.
        /// </summary>
        public void Contrast(float val)
        {
            if (val < -100 || val > 100) return;
            // For example, val 50 gives f = 1.5, so 0.7 becomes 0.8; val -100 gives f = 0, which
            // makes every sample 0.5.
            float f = (100 + val) / 100;

            for (int i = 0; i < count; i++)
            {
                float val2 = (data[i] - 0.5f) * f + 0.5f;
                data[i] = val2;
            }
        }

        /// <summary>
        /// Applies a logarithmic curve through the same 32769-entry table and clamped indexing as
        /// Gamma.
        /// </summary>
        public void Logaritmic(float val)
        {
            float[] tmp = new float[32769];
            for (int i = 0; i < 32769; i++)
            {
                // Each entry is val * ln(1 + x) / ln(1 + val). For example, with val 1 this is
                // ln(1 + x) / ln 2, so 0 maps to 0 and 1 maps to 1.
                tmp[i] = (float)(val * (Math.Log(i / 32768.0 + 1) / Math.Log(val + 1)));
            }
            int ix;
            for (int i = 0; i < count; i++)
            {
                ix = (int)(32768.0 * (Math.Max(0, Math.Min(1, data[i]))));
                float pix = tmp[ix];
                data[i] = pix;
            }
        }

        /// <summary>
        /// Replaces the pixel array with the data of the image returned by GaussianBlur.Apply. The
        /// size, the plane count and the statistics of this object are kept as they are.
        /// </summary>
        public void Blur(float rad)
        {
            GaussianBlur gau = new GaussianBlur(rad);
            FloatImage img = gau.Apply(this);
            data = null;
            data = img.data;
        }

        /// <summary>
        /// Blurs through GaussianBlur.Apply with the rectangle, then copies the returned values
        /// into that rectangle of this image.
        /// </summary>
        public void Blur(float rad, Rectangle rect)
        {
            GaussianBlur gau = new GaussianBlur(rad);
            FloatImage img = gau.Apply(this, rect);
            int ci = rect.Y;
            int drect = 0;
            for (; ci < rect.Height + rect.Y; ci++)
            {
                // Rows are addressed as ci * width + rect.X, which is one value per pixel, and the
                // returned values are read in order, rect.Width per row.
                int c = ci * width + rect.X;
                for (int ai = rect.X; ai < rect.Width + rect.X; ai++)
                {
                    float val = img.data[drect];
                    data[c++] = val;
                    drect++;
                }
            }
            img.Dispose();
        }

        /// <summary>
        /// Replaces each interior value with the median of a 3x3 window, building the result in a
        /// separate buffer so that every window reads unfiltered input.
        /// </summary>
        public void Median3x3()
        {
            System.Collections.Generic.List<float> L = new System.Collections.Generic.List<float>();
            float[] fd = new float[width * height * colorplanes];
            for (int i = 1; i < height - 1; i++)
            {
                // ipo, ip1 and ipn are the starts of the rows above, at and below row i.
                int ipo = (i - 1) * stride;
                int ip1 = (i) * stride;
                int ipn = (i + 1) * stride;
                for (int j = 1; j < width - 1; j++)
                {
                    for (int p = 0; p < colorplanes; p++)
                    {
                        L.Clear();
                        L.Add(data[ipo + j - 1 + p]);
                        L.Add(data[ipo + j + p]);
                        L.Add(data[ipo + j + 1 + p]);

                        L.Add(data[ip1 + j - 1 + p]);
                        L.Add(data[ip1 + j + p]);
                        L.Add(data[ip1 + j + 1 + p]);

                        L.Add(data[ipn + j - 1 + p]);
                        L.Add(data[ipn + j + p]);
                        L.Add(data[ipn + j + 1 + p]);


                        // Sorting the nine values puts the median at index 4; for example, 0.1,
                        // 0.9, 0.2, 0.3, 0.5, 0.4, 0.8, 0.6 and 0.7 sort to a middle value of 0.5.
                        L.Sort();
                        fd[ip1 + j + p] = L[4];
                    }
                }
                // The first and last positions of each interior row are copied through unfiltered,
                // because they have no full window.
                for (int p = 0; p < colorplanes; p++)
                {
                    fd[ip1 + width - 1 + p] = data[ip1 + width - 1 + p];
                    fd[ip1 + p] = data[ip1 + p];
                }
            }
            for (int i = 0; i < count; i++)
            {
                data[i] = fd[i];
            }
            fd = null;
            L.Clear();
            L = null;
        }

        /// <summary>
        /// Recomputes the minimum, maximum, sum, mean and standard deviation for every plane from
        /// the current samples, over width * height pixels per plane. StdDevHist relies on it
        /// running first.
        /// </summary>
        public void GetInfo()
        {
            float[] acc = new float[colorplanes];
            for (int p = 0; p < colorplanes; p++)
            {
                // These are starting values that the first sample replaces, as long as the samples
                // lie between -1000 and 1000.
                min[p] = 1000;
                max[p] = -1000;
                acc[p] = 0;
                sum[p] = 0;
            }
            float val;
            for (int iy = 0, wy = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    for (int up = 0; up < colorplanes; up++)
                    {
                        val = data[wy];
                        if (min[up] > val) min[up] = val;
                        if (max[up] < val) max[up] = val;
                        sum[up] += val;
                        acc[up] += val * val;
                        wy++;
                    }
                }
            }
            int pixels = width * height;
            for (int up = 0; up < colorplanes; up++)
            {
                mean[up] = sum[up] / pixels;
                // The variance is E[x²] - mean². Math.Abs keeps a tiny negative result from float
                // rounding from making the square root NaN.
                acc[up] = Math.Abs(acc[up] / pixels - mean[up] * mean[up]);
                stddev[up] = (float)Math.Sqrt(acc[up]);
            }
        }
    }
}
