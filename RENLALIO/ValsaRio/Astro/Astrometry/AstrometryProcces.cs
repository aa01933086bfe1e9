#region Using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Data;
#endregion Using


namespace RENLALIO.ValsaRio.Astro.Astrometry
{
    /// <summary>
    /// Procesos de busqueda de estrellas en la imagen y obtención del campo RA y DEC de cada una de ellas.
    /// </summary>
    public class AstrometryProcces
    {
        #region Atributes
        const short RGBR = 2;
        const short RGBG = 1;
        const short RGBB = 0;
        bool calcFWHM;
        bool drawFWHM;
        #endregion

        #region Properties
        public bool CalcFWHM
        {
            set { calcFWHM = value; }
        }

        public bool DrawFWHM
        {
            set { drawFWHM = value; }
        }
        #endregion

        #region Constructor
        public AstrometryProcces()
        {
            calcFWHM = true;
            drawFWHM = false;
        }

        #endregion

        #region Method

        #region Public

        #region FindStarInZone
        /// <summary>
        /// Realiza la búsqueda de una estrella a partir de un punto de partida, que será utilizado como posible centro de la estrella
        /// </summary>
        /// <param name="p">Punto de partida del punto X,Y</param>
        /// <param name="rad">Radio de búsqueda alrededor del punto X,Y del parámetro p</param>
        /// <param name="img">Imagen en la que se realizará la busqueda de la estrella</param>
        /// <param name="FoundStars">Tabla en la que se realizarán los añadidos si se encuentra una estrella</param>
        /// <param name="MaxObjLenght">Tamaño máximo de las estrellas como limitador del flujo</param>
        /// <returns>Cadena del valor de X+Y del identificador de cada estrella. el identificador X=1200, Y=400, será todos los valores del 1200400</returns>
        unsafe public string FindStarInZone(System.Drawing.Point p, int rad, ref Bitmap img, ref DataTable FoundStars, 
                                            int MaxObjLenght, ref Bitmap imgFWHM)
        {
            // Empty result means no new star was accepted at this point.
            string res = "";
            // vMin starts above any 8-bit value so the first sample always replaces it.
            int vMax = 0, vMin = 500;
            int x = 0, y = 0;
            double _x = 0, _y = 0;
            double x1 = p.X-rad, x2 = p.X+rad;
            double y1 = p.Y-rad, y2 = p.Y+rad;
            if (p.X - rad < 0)
            {
                x1 = 0;
            }
            if (p.X + rad >= img.Width)
            {
                x2 = img.Width - 1;
            }
            if (p.Y - rad < 0)
            {
                y1 = 0;
            }
            if (p.Y + rad >= img.Height)
            {
                y2 = img.Height - 1;
            }
            
            int height = img.Height;
            int width = img.Width;
            Rectangle rect = new Rectangle(0, 0, width, height);

            BitmapData bmpInfo = img.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            byte* ImgPtr = (byte*)bmpInfo.Scan0.ToPointer();
            double val;
            // Scans only the blue byte of each 24bpp pixel; the upper bounds are exclusive, so the
            // last row and column are skipped.
            for (y = (int)y1; y < (int)y2; y++)
            {
                for (x = (int)x1; x < (int)x2; x++)
                {
                    val = ImgPtr[bmpInfo.Stride * y + x * 3];
                    if (val < vMin)
                    {
                        vMin = (int)val;
                    }
                    if (val > vMax)
                    {
                        vMax = (int)val;
                        _x = x;
                        _y = y;
                    }
                }
            }
            // Flood threshold is halfway between the darkest and brightest pixel in the window,
            // e.g. 20..220 gives 120.
            int th = (vMax-vMin)/2+vMin;

            bool[,] mat = new bool[img.Width,img.Height];
            // Bounds start inverted (UL at max, BR at min) so the first filled pixel sets both.
            Point pUL = new Point((int)x2,(int)y2);
            Point pBR = new Point((int)x1,(int)y1);

            // Fails when the blob grows to MaxObjLenght in either axis; recursion depth grows with
            // blob area.
            bool res1 = floodFill4(ref bmpInfo, width, height, ref mat, (int)_x, (int)_y, th, ref pUL, ref pBR, MaxObjLenght);

            if (res1)
            {
                _x = pUL.X + (pBR.X - pUL.X) / 2;
                _y = pUL.Y + (pBR.Y - pUL.Y) / 2;
                p.X = (int)_x;
                p.Y = (int)_y;
                int prov = p.X;
                // The ID joins X and Y as text with no separator, so different points can share an
                // ID (12,34 and 123,4 both give "1234").
                res = prov.ToString() + p.Y.ToString();
                if (FoundStars.Select("xyID='" + res + "'").Length == 0)
                {
                    PointF localCenter = MassCenter(ref bmpInfo, width, height, pUL, pBR);
                    float snr = ComputeSNR(localCenter, 20, ref bmpInfo, width, height);

                    // Blobs with an SNR below 3 are discarded as noise.
                    if (snr >= 3)
                    {
                        bool exist = false;
                        // Rejects a blob whose box centre lies within rad of the stored centroid
                        // of any star already found.
                        foreach (DataRow dr in FoundStars.Rows)
                        {
                            if (Math.Sqrt((((double)dr["LocalX"] - (double)_x) * ((double)dr["LocalX"] - (double)_x)) +
                                (((double)dr["LocalY"] - (double)_y) * ((double)dr["LocalY"] - (double)_y))) < rad)
                            {
                                exist = true;
                                break;
                            }
                        }
                        if ((!exist) && (pBR.X >= pUL.X) && (pBR.Y >= pUL.Y))
                        {
                            double FWHM = 0;
                            PointF tam = new PointF((pBR.X - pUL.X), (pBR.Y - pUL.Y));
                            double ru = (Math.Max(tam.X, tam.Y)) / 2;
                            // A single-pixel blob has ru 0 and is not recorded.
                            if (ru > 0)
                            {
                                ComputeFWHM(_x, _y, ru, ref bmpInfo, width, height, ref FWHM);
                                DataRow row = FoundStars.NewRow();
                                row["xyID"] = p.X.ToString() + p.Y.ToString();
                                row["LocalX"] = localCenter.X;
                                row["LocalY"] = localCenter.Y;
                                row["pULX"] = pUL.X;
                                row["pULY"] = pUL.Y;
                                row["pBRX"] = pBR.X;
                                row["pBRY"] = pBR.Y;
                                row["Assigned"] = false;
                                row["AR"] = 0;
                                row["DC"] = 0;
                                row["Radious"] = ru;
                                row["SNR"] = snr;
                                row["FWHM"] = FWHM;
                                FoundStars.Rows.Add(row);
                                FoundStars.AcceptChanges();
                            }
                        }
                    }
                }
            }
            // Unlock runs only on the normal path; an exception above leaves the bitmap locked.
            img.UnlockBits(bmpInfo);
            return res;
        }
        #endregion

        #endregion

        #region Private

        #region floodFill4
        /// <summary>
        /// Algoritmo de floodfill que realiza la busqueda de los bordes de una estrella.
        /// </summary>
        /// <param name="imgPtr">Puntero a la imagen binaria</param>
        /// <param name="w">Ancho máximo de la imagen sobre la que se realiza el floodfill</param>
        /// <param name="h">Alto máximo de la imagen sobre la que se realiza el floodfill</param>
        /// <param name="mat">Matriz de estados de cada pixel de la imagen</param>
        /// <param name="x">Punto X de partida</param>
        /// <param name="y">Punto Y de partida</param>
        /// <param name="br">Nivel que determina la ausencia o presencia de parte de una estrella</param>
        /// <param name="pUL">Punto superior izquierdo que define los límites del flooxfill</param>
        /// <param name="pBR">Punto inferior derecho que define los límites del flooxfill</param>
        /// <param name="MaxObjLenght">Tamaño máximo de las estrellas como limitador del flujo</param>
        /// <returns>Verdadero si la estrella está dentro de los límites y falso en caso contrario</returns>
        unsafe bool floodFill4(ref BitmapData imgPtr, int w, int h, ref bool[,] mat, int x, int y, int br, 
                                ref Point pUL, ref Point pBR, int MaxObjLenght)
        {
            // Recursive 4-way fill: marks pixels above br, widens the bounds and stops as soon as
            // the box reaches MaxObjLenght.
            int val;
            byte* ImgPtr = (byte*)imgPtr.Scan0.ToPointer();
            val = ImgPtr[imgPtr.Stride * y + x*3 ]; 
            if (val > br)
            {
                mat[x, y] = true;

                //Limites de la estrella
                if (x > pBR.X) pBR.X = x;
                if (x < pUL.X) pUL.X = x;
                if (y > pBR.Y) pBR.Y = y;
                if (y < pUL.Y) pUL.Y = y;
                bool b = pBR.X-pUL.X < MaxObjLenght && pBR.Y-pUL.Y < MaxObjLenght;
                if (b)
                {
                    if ((x + 1 < w) && (!mat[x + 1, y]))
                    {
                        b = floodFill4(ref imgPtr, w, h, ref mat, x + 1, y, br, ref pUL, ref pBR, MaxObjLenght);
                    }
                    if ((b) && (x > 0) && (!mat[x - 1, y]))
                    {
                        b = floodFill4(ref imgPtr, w, h, ref mat, x - 1, y, br, ref pUL, ref pBR, MaxObjLenght);
                    }
                    if ((b) && (y + 1 < h) && (!mat[x, y + 1]))
                    {
                        b = floodFill4(ref imgPtr, w, h, ref mat, x, y + 1, br, ref pUL, ref pBR, MaxObjLenght);
                    }
                    if ((b) && (y > 0) && (!mat[x, y - 1]))
                    {
                        b = floodFill4(ref imgPtr, w, h, ref mat, x , y - 1, br, ref pUL, ref pBR, MaxObjLenght);
                    }
                }
                return b;
            }

            // A pixel at or below the threshold is a boundary, not a failure.
            return true;
        }
        #endregion

        #region MassCenter
        /// <summary>
        /// Función que calcula el centro de luminiscencia de una estrella entre los límites
        /// determinados por el punto superior izquierdo y el inferior derecho que se pasan como parámetro.
        /// </summary>
        /// <param name="imgPtr">Puntero a la imagen sobre la que se realiza el cálculo</param>
        /// <param name="w">Ancho de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="h">Alto de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="pUL">Punto superior izquierdo que determina los límites del cálculo del centro</param>
        /// <param name="pBR">Punto inferior derecho que determina los límites del cálculo del centro</param>
        /// <returns>Punto centra de la estrella en el espacio de coordenadas de la imagen</returns>
        unsafe PointF MassCenter(ref BitmapData imgPtr, int w, int h, Point pUL, Point pBR)
        {
            // Fallback when the box holds no signal: half the box size, not an absolute image
            // position.
            PointF pC = new PointF((pBR.X - pUL.X + 1) / 2, (pBR.Y - pUL.Y + 1) / 2);
            double cx, cy;
            double v;
            try
            {
                byte* ImgPtr = (byte*)imgPtr.Scan0.ToPointer();
                int step = (imgPtr.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) ? 1 : 3;
                int imgStride = imgPtr.Stride;
                int val;
                cx = cy = v = 0;
                double sumY;
                // Intensity-weighted centroid; x and y moments come from two separate passes over
                // the same box.
                for (int x = pUL.X; x <= pBR.X; x++)
                {
                    sumY = 0;
                    for (int y = pUL.Y; y <= pBR.Y; y++)
                    {
                        val = ImgPtr[imgPtr.Stride * y + (x * step)];
                        sumY += val;
                    }
                    v += sumY;
                    cx += x * sumY;
                }
                for (int y = pUL.Y; y <= pBR.Y; y++)
                {
                    double sumX = 0;
                    for (int x = pUL.X; x <= pBR.X; x++)
                    {
                        sumX += ImgPtr[imgPtr.Stride * y + (x * step)];
                    }
                    cy += y * sumX;
                }
                if (v > 0)
                {
                    pC = new PointF((float)cx / (float)v, (float)cy / (float)v);
                }
            }
            catch
            {
                // ignored
            }
            return pC;
        }
        #endregion

        #region ComputeSNR
        /// <summary>
        /// Calcula el SRN de una estrella de acuerdo a un punto central y un radio
        /// Este algoritmo sirve para comprobar que la estrella encontrada es realmente una estrella
        /// y no un artefacto de la cámara.
        /// </summary>
        /// <param name="pC">Punto central en el espacio de coordenadas de la imagen</param>
        /// <param name="R">Radio a partir del punto central definido en el primer parámetro, a partir del cual se realiza el cálculo.</param>
        /// <param name="imgPtr">Puntero a la imagen sobre la que se realiza el cálculo</param>
        /// <param name="w">Ancho de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="h">Alto de la imagen sobre la que se realiza el cálculo</param>
        /// <returns>SRN de la estrella calculado</returns>
        unsafe float ComputeSNR(PointF pC, int R, ref BitmapData imgPtr, int w, int h)
        {
            // Window of radius R clamped to the image; R is 20 at the call in FindStarInZone.
            Point pUL = new Point((int)Math.Max(0, pC.X - R), (int)Math.Max(0, pC.Y - R));
            Point pBR = new Point((int)Math.Min(w - 1, pC.X + R), (int)Math.Min(h - 1, pC.Y + R));
            float MaxP = 0;
            float MinP = 256;
            float Sum = 0;
            float res = 0;
            int val;
            float area = (pBR.Y - pUL.Y + 1) * (pBR.X - pUL.X + 1);
            try
            {
                byte* ImgPtr = (byte*)imgPtr.Scan0.ToPointer();
                int step = (imgPtr.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) ? 1 : 3;
                int imgStride = imgPtr.Stride;
                for (int x = pUL.X; x <= pBR.X; x++)
                {
                    for (int y = pUL.Y; y <= pBR.Y; y++)
                    {
                        val = ImgPtr[imgPtr.Stride * y + (x * step)];
                        if (val > MaxP) MaxP = val;
                        if (val < MinP) MinP = val;
                        Sum += val;
                    }
                }

                if (Sum > 0)
                {
                    // Mean signal above the window minimum; SNR is the peak above the minimum
                    // divided by that mean, e.g. max 200, min 10, mean 30 gives 190/20 = 9.5.
                    Sum = (Sum - MinP * area) / (area);
                    // When every pixel equals MinP the mean above the minimum is 0 and the
                    // division gives infinity or NaN.
                    res = (float)(MaxP - MinP) / Sum;
                }
            }
            catch
            {
                // ignored
            }
            return res;
        }

        #endregion

        #region ComputeFWHM
        /// <summary>
        /// Función que calcula la anchura media del pico de la estrella
        /// II:Intensidad Integrada
        /// x0: Posición X del centro de la estrella
        /// y0: Posición Y del centro de la estrella
        /// sigma_x: Anchura del pico de la estrella en el eje X
        /// sigma_y: Anchura del pico de la estrella en el eje Y
        /// rot: ángulo de desviación de la estrella con respecto a la horizontal
        /// </summary>
        /// <param name="pX">Posición X del centro de la estrella</param>
        /// <param name="pY">Posición Y del centro de la estrella</param>
        /// <param name="R">Radio aproximado de la estrella</param>
        /// <param name="imgPtr">Puntero a la imagen sobre la que se realiza el cálculo</param>
        /// <param name="w">Ancho de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="h">Alto de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="FWHM">Variable por referencia en la que se devuelve el valor de la anchura media que se ha calculado</param>
        unsafe void ComputeFWHM(double pX, double pY, double R, ref BitmapData imgPtr, int w, int h, ref double FWHM)
        {
            // Measures FWHM from 1-D profiles through the centre along a row and a column, each 2R
            // wide on either side.
            int cx = (int)Math.Round(pX);
            int cy = (int)Math.Round(pY);
            double v, sigma_x, w1, sigma_y, w2;
            int res = 2 * (int)Math.Round(R);
            int x1 = Math.Max(0, cx - res), x2 = Math.Min(w - 1, cx + res);
            int y1 = Math.Max(0, cy - res), y2 = Math.Min(h - 1, cy + res);
            v = w1 = sigma_y = 0;
            double c1, c2;
            c1 = c2 = sigma_x = 0;
            byte* ImgPtr = (byte*)imgPtr.Scan0.ToPointer();
            double val = ImgPtr[imgPtr.Stride * cy + cx * 3];
            double s;
            int step = (imgPtr.PixelFormat == System.Drawing.Imaging.PixelFormat.Format8bppIndexed) ? 1 : 3;
            int imgStride = imgPtr.Stride;
            double Max, Min;
            Min = 255;
            Max = 0;
            double[] val1 = new double[x2 - x1 + 1];
            double[] val2 = new double[x2 - x1 + 1];
            int count = 0;
            double v3;
            for (int x = x1; x <= x2; x++)
            {
                v3 = ImgPtr[imgPtr.Stride * cy + (x * 3)];
                if (Min > v3) Min = v3;
                if (Max < v3) Max = v3;
                val1[count] = v3;
                val2[count] = x;
                count++;
            }
            for (int q = 0; q < count; q++)
            {
                // Subtracts the profile minimum so the background does not weight the moments.
                val1[q] = (val1[q] - Min);
                s = val1[q];
                c1 += val2[q] * s;
                v += s;
            }
            // A flat profile gives v 0, making c1 NaN; sigma is guarded afterwards and the width
            // stays 0.
            c1 /= v;
            sigma_x = 0;
            double row, col;
            for (int q = 0; q < count; q++)
            {
                col = val2[q] - c1;
                sigma_x += col * col * val1[q];
            }
            if (v != 0)
            {
                sigma_x /= v;
                sigma_x = Math.Sqrt(sigma_x);
                // 2.3548 = 2*sqrt(2 ln 2), which converts a Gaussian sigma to its full width at
                // half maximum.
                w1 = sigma_x * 2.3548;
            }

            val2 = null;
            val2 = new double[y2 - y1 + 1];
            val1 = null;
            val1 = new double[y2 - y1 + 1];
            c2 = 0;
            v = 0;
            w2 = 0;
            Min = 255;
            Max = 0;

            count = 0;
            for (int q = y1; q <= y2; q++)
            {
                v3 = ImgPtr[imgPtr.Stride * q + cx * 3];
                if (Min > v3) Min = v3;
                if (Max < v3) Max = v3;
                val1[count] = v3;
                val2[count] = q;
                count++;
            }
            for (int q = 0; q < count; q++)
            {
                val1[q] = (val1[q] - Min);
                s = val1[q];
                c2 += val2[q] * s;
                v += s;
            }
            c2 /= v;
            sigma_y = 0;
            for (int q = 0; q < count; q++)
            {
                row = val1[q];
                col = val2[q] - c2;
                sigma_y += col * col * row;
            }
            if (v != 0)
            {
                sigma_y /= v;
                sigma_y = Math.Sqrt(sigma_y);
                w2 = sigma_y * 2.3548;
            }

            // The reported FWHM is the mean of the x and y widths.
            FWHM = (w1 + w2) / 2;
        }
        /// <summary>
        /// Función que calcula la anchura media del pico de la estrella
        /// II:Intensidad Integrada
        /// x0: Posición X del centro de la estrella
        /// y0: Posición Y del centro de la estrella
        /// sigma_x: Anchura del pico de la estrella en el eje X
        /// sigma_y: Anchura del pico de la estrella en el eje Y
        /// rot: ángulo de desviación de la estrella con respecto a la horizontal
        /// </summary>
        /// <param name="pX">Posición X del centro de la estrella</param>
        /// <param name="pY">Posición Y del centro de la estrella</param>
        /// <param name="R">Radio aproximado de la estrella</param>
        /// <param name="imgPtr">Puntero a la imagen sobre la que se realiza el cálculo</param>
        /// <param name="w">Ancho de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="h">Alto de la imagen sobre la que se realiza el cálculo</param>
        /// <param name="FWHM">Variable por referencia en la que se devuelve el valor de la anchura media que se ha calculado</param>
        /// <param name="imgFWHM">Imagen en la que se devuelve la gráfica de los perfiles de la estrella</param>
        unsafe void ComputeFWHM(double pX, double pY, double R, ref BitmapData imgPtr, int w, int h, ref double FWHM, ref Bitmap imgFWHM)
        {
            // Same measurement as the other overload, but it also draws both profiles and fitted
            // Gaussians into imgFWHM.
            int cx = (int)Math.Round(pX);
            int cy = (int)Math.Round(pY);
            double v, sigma_x, w1, sigma_y, w2;
            int d = 2;
            int res = d * (int)Math.Round(R);
            int x1 = Math.Max(0, cx - res), x2 = Math.Min(w - 1, cx + res);
            int y1 = Math.Max(0, cy - res), y2 = Math.Min(h - 1, cy + res);
            v = w1 = sigma_y = 0;
            double c1, c2;
            c1 = c2 = sigma_x = 0;
            int headerSize = 15;
            int modMagX = 10, modMagY = 10;
            int imgHeight = 256;
            // The chart width holds the two profile panels side by side, each 2*res*modMagX pixels
            // wide, plus margins.
            imgFWHM = new Bitmap(res * modMagX * 4 + headerSize * 4, imgHeight + headerSize, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(imgFWHM);
            g.Clear(Color.White);
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Pen pN = new Pen(Color.Black, 1);
            Pen p = new Pen(Color.Red, 2);
            for (int i = 0; i < (x2 - x1 + 2); i += 2)
            {
                g.DrawLine(pN, i * modMagX + headerSize, 5, i * modMagX + headerSize, imgHeight - headerSize);
                g.DrawLine(pN, i * modMagX + (res * modMagX * 2) + (headerSize * 3), 5, i * modMagX + (res * modMagX * 2) + (headerSize * 3), imgHeight - headerSize);
            }
            for (int i = imgHeight - headerSize; i > 4; i -= 20)
            {
                g.DrawLine(pN, headerSize, i, (res * modMagX * 2) + headerSize, i);
                g.DrawLine(pN, (res * modMagX * 2) + (headerSize * 3), i, (res * modMagX * 4) + (headerSize * 3), i);
            }
            byte* ImgPtr = (byte*)imgPtr.Scan0.ToPointer();
            int imgStride = imgPtr.Stride;
            var format = imgPtr.PixelFormat;
            double cV = ImgPtr[imgPtr.Stride * cy + cx * 3];
            double s;

            double Max, Min;
            Min = 255;
            Max = 0;
            double[] val1 = new double[x2 - x1 + 1];
            double[] val2 = new double[x2 - x1 + 1];
            int count = 0;
            double v3;
            for (int x = x1; x <= x2; x++)
            {
                v3 = ImgPtr[imgPtr.Stride * cy + (x * 3)];
                if (Min > v3) Min = v3;
                if (Max < v3) Max = v3;
                val1[count] = v3;
                val2[count] = x;
                count++;
            }
            for (int q = 0; q < count; q++)
            {
                val1[q] = (val1[q] - Min);
                s = val1[q];
                g.DrawEllipse(p, FindCircleRect((((int)val2[q] - x1) * modMagX) + headerSize, (imgHeight - headerSize) - (int)s, 1));
                c1 += val2[q] * s;
                v += s;
            }
            c1 /= v;
            sigma_x = 0;
            double row, col;
            for (int q = 0; q < count; q++)
            {
                row = val1[q];
                col = val2[q] - c1;
                sigma_x += col * col * row;
            }
            // Unlike the other overload, this division is not guarded, so a flat profile makes
            // sigma and the width NaN.
            sigma_x /= v;
            sigma_x = Math.Sqrt(sigma_x);
            w1 = sigma_x * 2.3548;

            int lastX = headerSize;
            // 300 is past the chart height and acts as a "no previous point" marker, so the first
            // sample is not joined to a line.
            int lastY = 300;
            Max = Max - Min;

            double _f, val2dr;
            int newX, newY;
            for (double i = x1; i <= x2; i += 0.2)
            {
                // The curve is centred on pX, not on the fitted centroid c1.
                _f = (i - pX) / sigma_x;
                val2dr = Max * Math.Exp(-_f * _f / 2);

                newX = (int)((i - x1) * modMagX + headerSize);
                newY = imgHeight - headerSize - (int)val2dr;
                if (lastY < 300)
                    g.DrawLine(p, lastX, lastY, newX, newY);
                lastX = newX;
                lastY = newY;
            }

            val1 = null;
            val1 = new double[y2 - y1 + 1];
            val2 = null;
            val2 = new double[y2 - y1 + 1];
            count = 0;
            v = 0;
            c2 = 0;
            sigma_y = 0;
            Min = 255;
            Max = 0;
            double cJ;
            for (int q = y1; q <= y2; q++)
            {
                cJ = ImgPtr[imgPtr.Stride * q + cx * 3];
                if (Min > cJ) Min = cJ;
                if (Max < cJ) Max = cJ;
                val1[count] = cJ;
                val2[count] = q;
                count++;
            }
            for (int q = 0; q < count; q++)
            {
                val1[q] = (val1[q] - Min);
                s = val1[q];
                g.DrawEllipse(p,
                                FindCircleRect(((((int)val2[q] - y1) * modMagY) + (res * modMagY * 2) + headerSize * 3),
                                (imgHeight - headerSize) - (int)s, 1));
                c2 += val2[q] * s;
                v += s;
            }
            c2 /= v;
            sigma_y = 0;
            double rowY, colY;
            for (int q = 0; q < count; q++)
            {
                rowY = val1[q];
                colY = val2[q] - c2;
                sigma_y += colY * colY * rowY;
            }
            sigma_y /= v;
            sigma_y = Math.Sqrt(sigma_y);
            w2 = sigma_y * 2.3548;

            lastX = (res * modMagX * 2) + headerSize * 3;
            lastY = 300;
            Max = Max - Min;

            for (double i = y1; i <= y2; i += 0.2)
            {
                _f = (i - pY) / sigma_y;
                val2dr = Max * Math.Exp(-_f * _f / 2);

                newX = (int)((i - y1) * modMagY + (res * modMagY * 2) + headerSize * 3);
                newY = imgHeight - headerSize - (int)val2dr;
                if (lastY < 300)
                    g.DrawLine(p, lastX, lastY, newX, newY);
                lastX = newX;
                lastY = newY;
            }
            g.Dispose();
            FWHM = (w1 + w2) / 2;
        }

        RectangleF FindCircleRect(float x, float y, float Rad)
        {
            RectangleF _pRect = new RectangleF(x - Rad, y - Rad, Rad * 2, Rad * 2);
            return _pRect;
        }
        #endregion

        #endregion

        #endregion
    }
}
