using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AForge.Fourier
{
	  /// <summary>
	  /// Complex image wich can be used with Fourier transform and Photometry calculations
	  /// </summary>
	  public class ComplexImage : ICloneable
	  {
			/// <summary>
			/// Channel offsets inside one 24bpp pixel, which GDI+ stores in blue, green, red byte
			/// order.
			/// </summary>
			private const short RGBR = 2;
			private const short RGBG = 1;
			private const short RGBB = 0;
			private Complex[,] data;
			private int width;
			private int height;
			/// <summary>
			/// Padded power-of-two size of data; width and height keep the source bitmap size, and
			/// only that region is read by ToBitmap, Info and the peak search.
			/// </summary>
			private int workwidth;
			private int workheight;
			/// <summary>
			/// True while data holds the frequency-domain form, so the transforms are not applied
			/// twice.
			/// </summary>
			private bool fmode;
			private Point maxLocation; // Location of maximum value
			private float mean;
			private float min;
			private float max;

			/// <summary>
			/// Location of maximum signal intensity
			/// </summary>
			public Point MaxLocation
			{
				  get
				  {
						return maxLocation;
				  }
			}

			/// <summary>
			/// Constructor
			/// </summary>
			public ComplexImage()
			{
			}

			/// <summary>
			/// Returns a copy of current ComplexImage
			/// </summary>
			/// <returns>ComplexImage, can be casted to ComplexImage</returns>
			public object Clone()
			{
				  ComplexImage clone = new ComplexImage();
				  // Copies element by element into a new array so the clone can be transformed
				  // without touching this image.
				  Complex[,] copy = new Complex[workheight, workwidth];
				  clone.data = copy;
				  clone.width = width;
				  clone.height = height;
				  clone.workwidth = workwidth;
				  clone.workheight = workheight;
				  clone.fmode = fmode;
				  clone.mean = mean;
				  clone.min = min;
				  clone.max = max;
				  for (int i = 0; i < workheight; i++)
				  {
						for (int j = 0; j < workwidth; j++)
						{
							  copy[i, j] = data[i, j];
						}
				  }
				  return clone;
			}

			/// <summary>
			/// Creates a new ComplexImage from Bitmap image on grayscale (8 or 24 bits)
			/// </summary>
			/// <param name="srcImg">Bitmap to convert ComplexImage in grayscale</param>
			/// <returns>Return the converted image</returns>
			public unsafe ComplexImage FromBitmap(Bitmap srcImg)
			{
				  int width = srcImg.Width;
				  int height = srcImg.Height;
				  // FFT2D works on power-of-two sizes, so the pixels are zero-padded up to the
				  // next power of two in each direction.
				  int workwidth = NSamplesNeeded(width);
				  int workheight = NSamplesNeeded(height);

				  // Only 8bpp indexed is read as one byte per pixel; every other format is read as
				  // 3 bytes per pixel.
				  bool grayscale = (srcImg.PixelFormat == PixelFormat.Format8bppIndexed);

				  ComplexImage image = new ComplexImage();
				  Complex[,] data2 = new Complex[workheight, workwidth];
				  image.data = data2;
				  image.width = width;
				  image.height = height;
				  image.workwidth = workwidth;
				  image.workheight = workheight;
				  // lock source bitmap data
				  BitmapData srcData = srcImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, srcImg.PixelFormat);

				  // calculate values block
				  int stride = srcData.Stride - (grayscale ? width : width * 3);
				  IntPtr src = srcData.Scan0;
				  byte* p = (byte*)src.ToPointer();
				  int row, col;
				  if (grayscale == true)
				  {
						for (row = 0; row < workheight; row++)
						{
							  for (col = 0; col < workwidth; col++)
							  {
									// Padding cells are set to zero; the pointer advances only for
									// real pixels so it stays on the source row.
									if ((col < width) && (row < height))
									{
										  // Grayscale image
										  // Fill image photometry data since row 0
										  data2[row, col].Re = (float)(*p) / 255;
										  p++;
									}
									else
									{
										  data2[row, col].Re = 0;
									}
							  }
							  p += stride;
						}
				  }
				  else
				  {
						for (row = 0; row < workheight; row++)
						{
							  for (col = 0; col < workwidth; col++)
							  {
									if ((col < width) && (row < height))
									{
										  // Fill image photometry data using RGB colour image
										  data2[row, col].Re = (float)(0.2125f * *(p + RGBR) + 0.7154f * *(p + RGBG) + 0.0721f * *(p + RGBB)) / 255;
										  p += 3;
									}
									else
									{
										  data2[row, col].Re = 0;
									}
							  }
							  p += stride;
						}
				  }
				  srcImg.UnlockBits(srcData);
				  return image;
			}


			/// <summary>
			/// Calculates the necessary power of two that is higher than the input one.
			/// </summary>
			/// <param name="len">input integer, requires a greater or same image dimension.</param>
			/// <returns>Power of two number higher or equal to the input len param.</returns>
			private static int NSamplesNeeded(int len)
			{
				  // Finds the highest n with 2^n below len and returns 2^(n+1): 100 gives 128, 128
				  // gives 128. len of 1 or less returns 0, and len above 131072 returns 131072,
				  // smaller than len.
				  for (int n = 16; n >= 0; --n)
				  {
						if ((1 << n) < len)
						{
							  return (1 << (n + 1));
						}
				  }
				  return 0;
			}

			/// <summary>
			/// Returns a proccessed bitmap image using the information contained in the ComplexImage
			/// </summary>
			/// <returns>Processed Bitmap of the ComplexImage</returns>
			public unsafe Bitmap ToBitmap()
			{
			  // create new image
			  Bitmap dstImg = null;
			  BitmapData	dstData = null;
			  dstImg = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			  // lock destination bitmap data
			  dstData = dstImg.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			  // calculate values block
			  int stride2 = dstData.Stride - width * 3;
			  IntPtr dst = dstData.Scan0;

			  byte* p = (byte *) dst.ToPointer();
			  for (int row = 0; row < height; row++)
			  {
					// Processes all 
					for (int col = 0; col < width; col++)
					{
						// clamp pixel value
						byte v = (byte) Math.Max(0, Math.Min(255, data[row, col].Re * 255));
						// assign new color
						for (int k = 0; k < 3; k++, p++)
							*p = v;
					}
					p += stride2;
			  }

			  // unlock destination images
			  dstImg.UnlockBits(dstData);
			  return dstImg;
			}

			/// <summary>
			/// Applys the ForwardFourierTransform to the actual ComplexImage
			/// </summary>
			public void ForwardFourierTransform()
			{
			  // Convert to frequency mode if it is in time mode
			  if (fmode == false)
			  {
					// Invert the positive and negative signals due DC offset in the frequency mode
					for (int row = 0; row < workheight; row++)
					{
						  for (int col = 0; col < workwidth; col++)
						  {
								// Multiplying by (-1)^(row+col) moves the zero-frequency term to
								// the centre of the spectrum.
								if (((col + row) & 1) != 0)
								{
									  data[row, col].Re *= -1;
									  data[row, col].Im *= -1;
								}
						  }
					}
					// execute Fourier transform
					FourierTransform.FFT2D(data, FFTDirection.Forward);
					fmode = true;
			  }
			}

			/// <summary>
			/// Applys the BackwardFourierTransform to the actual FourierTransform
			/// </summary>
			public void BackwardFourierTransform()
			{
			  // Convert to time mode if it is in frequency mode
			  if (fmode == true)
			  {
					// execute OFT
					FourierTransform.FFT2D(data, FFTDirection.Backward);
					fmode = false;
					// Invert the positive and negative signals due DC offset in time domain
					for (int row = 0; row < workheight; row++)
					{
						  for (int col = 0; col < workwidth; col++)
						  {
								if (((col + row) & 1) != 0)
								{
									  data[row, col].Re *= -1;
									  data[row, col].Im *= -1;
								}
						  }
					}
			  }
			}

			/// <summary>
			/// Auto correlation of the sum of the same image with a 1 pixel increment
			/// </summary>
			public void AutoCorrelation()
			{
				if (fmode == false)
				{
						// The clone is transformed separately so each cell can be multiplied by
						// the conjugate of its own spectrum.
						ComplexImage img = (ComplexImage)this.Clone();
						img.ForwardFourierTransform();
						// Convert to frequency mode if this image is in time mode
						this.ForwardFourierTransform();
						// Multiply both images to compute Correlation
						for (int row = 0; row < workheight; row++)
						{
							  for (int col = 0; col < workwidth; col++)
							  {
									img.data[row, col].Conjugate();
									this.data[row, col] = this.data[row, col] * img.data[row, col];
							  }
						}
						// Return to time mode
						this.BackwardFourierTransform();
				}
			}

			/// <summary>
			/// Correlation between the actual ComplexImage and aditional one
			/// </summary>
			/// <param name="img">Aditional image to correlate</param>
			public void Correlation(Bitmap img, ref float xPeak, ref float yPeak)
			{
				if (fmode == false)
				{
						ComplexImage img2 = new ComplexImage();
						img2 = img2.FromBitmap(img);
						// Normalize sum of photometry signal
						this.Normalize();
						img2.Normalize();

						// Convert both images to frequency mode
						FourierTransform.FFT2D(data, FFTDirection.Forward);
						FourierTransform.FFT2D(img2.data, FFTDirection.Forward);

						// Multiply frequency images to obtain correlation
						for (int row = 0; row < workheight; row++)
						{
							  for (int col = 0; col < workwidth; col++)
							  {
									Complex conj = new Complex(img2.data[row, col]);
									conj.Conjugate();
									this.data[row, col] = this.data[row, col] * conj;
							  }
						}
						// Convert result to time mode
						FourierTransform.FFT2D(data, FFTDirection.Backward);
						// Adjust Brightness
						Normalize();
						HistoStretch();
						
						// Find Peak
						xPeak = 0;
						yPeak = 0;
						float peak = 0;
						// Searches only the unpadded region; the first cell with the largest
						// magnitude wins.
						for (int row = 0; row < height; row++)
						{
							  for (int col = 0; col < width; col++)
							  {
									if (data[row, col].Magnitude > peak)
									{
										  peak = data[row, col].Magnitude;
										  xPeak = col;
										  yPeak = row;
									}
							  }
						}

						// liberar imagen aditional
						img2.Dispose();

						// USE FITTING
						// Try to find a more precise location of the peak of the Gaussian
						// Peak Pixel and 8 neighboors (xPeak, yPeak are been assumed as INTEGERS, limit cases excluded)
						if ((xPeak > 0) && (xPeak < width - 1) && (yPeak > 0) && (yPeak < height - 1))
						{
							  float vhat, ehat;

							  int xp = (int)xPeak;
							  int yp = (int)yPeak;
							  float[] peakFitXY = new float[9];
							  int cnt = 0;
							  // Here row runs over x and col over y, so peakFitXY is filled column
							  // by column as data[y, x].
							  for (int row = xp - 1; row <= xp + 1; row++)
							  {
									for (int col = yp - 1; col <= yp + 1; col++)
									{
										  peakFitXY[cnt] = data[col, row].Magnitude;
										  cnt++;
									}
							  }
							  // D matrix for  Nine Point fit method (see 9 point fit method for more information)
							  float[,] ninePointFit = new float[,] { 
							{1 / 6f ,1 / 6f ,1 / 6f ,-1 / 3f ,-1 / 3f ,
							 -1 / 3f ,1 / 6f ,1 / 6f ,1 / 6f },
							{ 1 / 4f ,0 ,-1 / 4f ,0 , 0,
								0 ,-1 / 4f ,0 ,1 / 4f },
							{ 1 / 6f ,-1 / 3f ,1 / 6f ,1 / 6f ,-1 / 3f ,
							 1 / 6f ,1 / 6f ,-1 / 3f ,1 / 6f },
							{ -1 / 6f ,-1 / 6f ,-1 / 6f ,0 ,0,
								0 ,1 / 6f ,1 / 6f ,1 / 6f },
							{ -1 / 6f ,0 ,1 / 6f ,-1 / 6f ,0 ,
							 1 / 6f ,-1 / 6f ,0 ,1 / 6f },
							{ -1 / 9f ,2 / 9f ,-1 / 9f ,2 / 9f ,5 / 9f ,
							 2 / 9f ,-1 / 9f ,2 / 9f ,-1 / 9f }
									};
							  // Each row of ninePointFit gives one coefficient of a quadratic
							  // surface fitted to the nine samples.
							  float[] aValues = new float[6];
							  for (int i = 0; i < 6; i++)
							  {
									aValues[i] = 0;
									for (int j = 0; j < 9; j++)
									{
										  aValues[i] += ninePointFit[i, j] * peakFitXY[j];
									}
							  }
							  // Offsets to the surface extremum; both share the same denominator,
							  // which is zero for a flat neighbourhood.
							  vhat = (2 * aValues[2] * aValues[3] - aValues[4] * aValues[1]) / (aValues[1] * aValues[1] - 4 * aValues[0] * aValues[2]);
							  ehat = (2 * aValues[0] * aValues[4] - aValues[3] * aValues[1]) / (aValues[1] * aValues[1] - 4 * aValues[0] * aValues[2]);
							  // Peao mejorado pero solo si el punto est en el entorno de un pixel
							  yPeak += ehat;
							  xPeak += vhat;
						}
				}
			}

			/// <summary>
			/// Divides all image data by value N
			/// </summary>
			/// <param name="N">Value to divide by</param>
			public void Divide(float N)
			{
			  for (int row = 0; row < workheight; row++)
			  {
					for (int col = 0; col < workwidth; col++)
					{
						  this.data[row, col].Re /= N;
						  this.data[row, col].Im /= N;
					}
			  }
			}

			/// <summary>
			/// Substract all image data by value N
			/// </summary>
			/// <param name="N">Value to substract</param>
			public void Substract(float N)
			{
			  for (int row = 0; row < workheight; row++)
			  {
					for (int col = 0; col < workwidth; col++)
					{
						  this.data[row, col].Re -= N;
					}
			  }
			}

			/// <summary>
			/// Calculate mean, maximum and minimum intensity values
			/// </summary>
			public void Info()
			{
			  // Min and max start at ±1000, so magnitudes outside that range are not tracked as
			  // expected.
			  mean = 0;
			  min = 1000;
			  max = -1000;
			  float sum = 0;
			  // Statistics cover only the unpadded width x height cells, while Divide and
			  // Substract act on the full padded array.
			  float N = height * (float)width;
			  for (int row = 0; row < height; row++)
			  {
					for (int col = 0; col < width; col++)
					{
						  sum += data[row, col].Magnitude;
						  if (data[row, col].Magnitude > max)
						  {
								max = data[row, col].Magnitude;
								maxLocation = new Point(col, row);
						  }
						  if (data[row, col].Magnitude < min)
						  {
								min = data[row, col].Magnitude;
						  }
					}
			  }
			  mean = sum / N;
			}



			/// <summary>
			/// Stretch the histogram (0,1)
			/// </summary>
			public void HistoStretch()
			{
			  this.Info();
			  // Maps Re linearly to 0..1: with min 2 and max 6, a value of 4 becomes 0.5. Equal
			  // min and max give division by zero.
			  float range = max - min;
			  for (int row = 0; row < height; row++)
			  {
					for (int col = 0; col < width; col++)
					{
						  data[row, col].Re = (data[row, col].Re - min) / range;
					}
			  }
			}

			/// <summary>
			/// Normalize the image
			/// </summary>
			public void Normalize()
			{
			  Info();
			  this.Divide(mean);
			}

			/// <summary>
			/// Substract the mean to the image
			/// </summary>
			public void SubstractMean()
			{
			  Info();
			  this.Substract(mean);
			}

			/// <summary>
			/// Liberar espacio ocupado por la imagen en memoria y eliminar recursos si no son libre, una vez invocado este mtodo han de destruirse
			/// los objetos coomo *img = null;
			/// </summary>
			public void Dispose()
			{
			  // Liberar espacio reservado
			  data = null;
			}
	  }
}
