/*
 * Holds the two star tables used for astrometry and computes sky coordinates for a plate position
 * from the known stars. KnownStars pairs catalogue right ascension in hours and declination in
 * degrees with measured plate positions. FoundStars holds detections with their bounding box, SNR
 * and FWHM. CalcMat projects each known star onto the tangent plane at the given plate centre and
 * fits linear plate constants by least squares. It then applies them to the requested point and
 * inverts the projection. Callers must fill KnownStars with at least three stars that do not all
 * lie on one line.
 */
#region Using
using System;
using System.Data;
#endregion Using
namespace RENLALIO.ValsaRio.Astro.Astrometry
{
	/// <summary>
	/// Esta clase define las estructuras de datos utilizadas
	/// </summary>
	public class AstrometryData
	{
        #region Atributes
        /// <summary>
        /// Message for the exception raised when fewer than three known stars are present, the
        /// minimum for three unknowns per axis.
        /// </summary>
        const string MSG_NOTENOUGHTSTARS = "El algoritmo de astrometría necesita tres estrellas.";
        /// <summary>
        /// Message for the exception raised when the determinant of the normal equations is zero or
        /// NaN.
        /// </summary>
        const string MSG_CERODETERMINANT="El deteminante de la matrz de cáculo es cero.";
        #endregion

        #region Atributes
        DataTable _FoundStars;
		DataTable _KnownStarsData;
		#endregion
        #region Properties
        public DataTable FoundStars
		{
			get{ return _FoundStars;}
		}
		public DataTable KnownStarsData
		{
			get{ return _KnownStarsData;}
		}
		#endregion

        #region Constructors
        /// <summary>
        /// Builds both table schemas; CalcMat unboxes the AR, DC, LocalX and LocalY doubles
        /// directly, so a null value in those columns makes it throw InvalidCastException.
        /// </summary>
        public AstrometryData()
		{
			_KnownStarsData = new DataTable();
			_KnownStarsData.TableName = "KnownStars";
			_KnownStarsData.Columns.Add(new DataColumn("StarName", Type.GetType("System.String")));
			_KnownStarsData.Columns.Add(new DataColumn("Constallation", Type.GetType("System.String")));
			_KnownStarsData.Columns.Add(new DataColumn("KeyStar", Type.GetType("System.String")));
			_KnownStarsData.Columns.Add(new DataColumn("AR", Type.GetType("System.Double")));
			_KnownStarsData.Columns.Add(new DataColumn("DC", Type.GetType("System.Double")));
			_KnownStarsData.Columns.Add(new DataColumn("LocalX", Type.GetType("System.Double")));
			_KnownStarsData.Columns.Add(new DataColumn("LocalY", Type.GetType("System.Double")));

			_FoundStars = new DataTable();
			_FoundStars.TableName = "FoundStars";
			_FoundStars.Columns.Add(new DataColumn("xyID", Type.GetType("System.String"))); 
			_FoundStars.Columns.Add(new DataColumn("LocalX", Type.GetType("System.Double"))); 
			_FoundStars.Columns.Add(new DataColumn("LocalY", Type.GetType("System.Double")));
			_FoundStars.Columns.Add(new DataColumn("pULX", Type.GetType("System.Int32")));
			_FoundStars.Columns.Add(new DataColumn("pULY", Type.GetType("System.Int32")));
			_FoundStars.Columns.Add(new DataColumn("pBRX", Type.GetType("System.Int32")));
			_FoundStars.Columns.Add(new DataColumn("pBRY", Type.GetType("System.Int32")));
			_FoundStars.Columns.Add(new DataColumn("Assigned", Type.GetType("System.Boolean")));
			_FoundStars.Columns.Add(new DataColumn("AR", Type.GetType("System.Double")));
			_FoundStars.Columns.Add(new DataColumn("DC", Type.GetType("System.Double")));
			_FoundStars.Columns.Add(new DataColumn("Radious", Type.GetType("System.Double")));
			_FoundStars.Columns.Add(new DataColumn("SNR", Type.GetType("System.Double")));
			_FoundStars.Columns.Add(new DataColumn("FWHM", Type.GetType("System.Double")));
		}
		#endregion

        #region Method
        public void CalcMat(double x, double y, ref double AR, ref double DC)
        {

        }
        /// <summary>
        /// CenterRA is in hours and CenterDC in degrees, like the table values; AR comes back in
        /// hours within one turn, and DC in degrees.
        /// </summary>
        public void CalcMat(double CenterRA, double CenterDC, double xP, double yP, ref double AR, ref double DC)
        {
            // Degrees-to-radians factor; hour values also get a factor of 15, so 6 h becomes
            // 6·15·π/180 = π/2.
            double dtr = Math.PI / 180;
            int nStars = _KnownStarsData.Rows.Count;
            if (nStars < 3)
                throw new InvalidOperationException(MSG_NOTENOUGHTSTARS);
            //------  apodos
            double[] x = new double[nStars];
            // Holds each star's LocalY plate coordinate, despite the name.
            double[] row = new double[nStars];
            double[] xi = new double[nStars];
            double[] yi = new double[nStars];
            double[] rai = new double[nStars];
            double[] dci = new double[nStars];

            // Per-star products for the sums: columns 0-2 hold x², y² and xy, columns 3-5 hold the
            // xi target and its products with x and y, and columns 6-8 do the same for yi.
            double[,] A = new double[nStars, 9];
            double[] xv = new double[nStars];
            double[] yv = new double[nStars];

            //--- centro de la placa
            double k = 1;
            double r0 = CenterRA;
            double ra0 = r0 * 15 * dtr;
            double d0 = CenterDC;
            double dc0 = d0 * dtr;
            // The sine and cosine of the centre declination are used by both the forward and the
            // inverse projection.
            double sdd0 = Math.Sin(dc0);
            double cdd0 = Math.Cos(dc0);

            //--- nuevo indice para estrellas en la lista:
            for (int i = 0; i < _KnownStarsData.Rows.Count; i++)
            {
                rai[i] = (double)_KnownStarsData.Rows[i]["AR"] * 15 * dtr;
                dci[i] = (double)_KnownStarsData.Rows[i]["DC"] * dtr;
                x[i] = (double)_KnownStarsData.Rows[i]["LocalX"];
                row[i] = (double)_KnownStarsData.Rows[i]["LocalY"];
            }
            //-----------  proyeccion gnomonica
            for (int i = 0; i < nStars; i++)
            {
                double srai = Math.Sin(dci[i]);
                double crai = Math.Cos(dci[i]);
                // Cosine of the angular distance between star and plate centre; dividing by it
                // gives the tangent-plane coordinates xi and yi.
                double denom = (srai * sdd0 + crai * cdd0 * Math.Cos(rai[i] - ra0));
                xi[i] = crai * Math.Sin(rai[i] - ra0) / denom;
                yi[i] = (srai * cdd0 - crai * sdd0 * Math.Cos(rai[i] - ra0)) / denom;
            }
            //--       defino elementos de la matriz A(i,j) y de las xV(i) eyV(i)

            double A0 = 0;  //suma o sumatorio de X^2
            double A1 = 0;
            double A2 = 0;
            double A6 = 0;
            double A7 = 0;
            double A8 = 0;
            double X = 0;
            double Y = 0;
            for (int i = 0; i < nStars; i++)
            {
                X += x[i];
                Y += row[i];
                A[i, 0] = x[i] * x[i];
                A0 += A[i, 0];
                A[i, 1] = row[i] * row[i];
                A1 = A1 + A[i, 1];
                A[i, 2] = x[i] * row[i];
                A2 = A2 + A[i, 2];
                // The target of the y fit is the standard coordinate minus the scaled plate y, so
                // the fit solves only for the linear correction.
                A[i, 6] = yi[i] - row[i] / k;
                A6 = A6 + A[i, 6];
                A[i, 7] = A[i, 6] * x[i];
                A7 = A7 + A[i, 7];
                A[i, 8] = A[i, 6] * row[i];
                A8 = A8 + A[i, 8];
            }
            // calculo del wdeterminante||
            double W = A0 * (A1 * nStars - Y * Y) - A2 * (A2 * nStars - X * Y) + X * (A2 * Y - X * A1);
            // W is the determinant of the normal matrix [[Σx², Σxy, Σx], [Σxy, Σy², Σy], [Σx, Σy,
            // n]]; it is zero when every star lies on one straight line.
            if (W == 0 || double.IsNaN(W))
                throw new ArithmeticException(MSG_CERODETERMINANT);
            // calculo de las coordenadas normales x conv. c las coordenadas normales y
            double Wco2 = A7 * (A1 * nStars - Y * Y) - A2 * (A8 * nStars - A6 * Y) + X * (A8 * Y - A6 * A1);
            double Wco3 = A0 * (A8 * nStars - A6 * Y) - A7 * (A2 * nStars - X * Y) + X * (A2 * A6 - X * A8);
            double Wco4 = A0 * (A1 * A6 - Y * A8) - A2 * (A2 * A6 - X * A8) + A7 * (A2 * Y - A1 * X);
            // Dividing by W completes Cramer's rule: Wco2, Wco3 and Wco4 replace the first, second
            // and third column with [A7, A8, A6], giving the x, y and constant coefficients of the
            // yi correction.
            Wco2 /= W;
            Wco3 /= W;
            Wco4 /= W;

            // calculo de las coordenadas normales z convertción c las coordenadas x tangente
            double B0 = 0;
            double B8 = 0;
            double B6 = 0;
        

            // Same fit for the x axis, with xi minus the scaled plate x as the target.
            for (int i = 0; i < nStars; i++)
            {
                A[i, 3] = xi[i] - x[i] / k;
                B0 += A[i, 3];
                A[i, 4] = A[i, 3] * x[i];
                B8 += A[i, 4];
                A[i, 5] = A[i, 3] * row[i];
                B6 += A[i, 5];
            }
            // B1, B2r and B3 are the x, y and constant coefficients of the xi correction, solved
            // with the same determinant W.
            double B1 = B8 * (A1 * nStars - Y * Y) - A2 * (B6 * nStars - B0 * Y) + X * (B6 * Y - B0 * A1);
            double B2r = A0 * (B6 * nStars - B0 * Y) - B8 * (A2 * nStars - X * Y) + X * (A2 * B0 - X * B6);
            double B3 = A0 * (A1 * B0 - Y * B6) - A2 * (A2 * B0 - X * B6) + B8 * (A2 * Y - X * A1);
            B1 /= W;
            B2r /= W;
            B3 /= W;

            //calculo coordenadas dentro de los cuadrados de incertidumbre.

            double cc = 0, x2c = 0, y2c = 0;
            for (int i = 0; i < nStars; i++)
            {
                xv[i] = x[i] - k * (xi[i] - (B1 * x[i] + B2r * row[i] + B3));
                yv[i] = row[i] - k * (yi[i] - (Wco2 * x[i] + Wco3 * row[i] + Wco4));

                cc = cc + Math.Pow(xv[i], 2) + Math.Pow(yv[i], 2);
                x2c = x2c + Math.Pow(xv[i], 2);
                y2c = y2c + Math.Pow(yv[i], 2);
            }
            double x2 = Math.Sqrt(x2c / (nStars - 3));
            double y2 = Math.Sqrt(y2c / (nStars - 3));
            double xcos = x2 / (k * 1) * 3600 / (15 * dtr * Math.Cos(dc0));
            double ycos = y2 / (k * 1) * 3600 / dtr;
            cc = Math.Sqrt(cc / (nStars - 3));
            double total_cos = cc / (k * 1) * 3600 / dtr;
            double _x = xP;
            double _y = yP;
            //calculo coordenadas de la placa	
            double xi_p = B1 * _x + B2r * _y + B3 + _x / k;
            // The plate constants map the requested point to tangent-plane coordinates: the linear
            // correction plus the point itself scaled by k.
            double yi_p = Wco2 * _x + Wco3 * _y + Wco4 + _y / k;
            //calculo de la ascencion recta y declinacion de la placa
            dc0 = cdd0 - yi_p * sdd0;
            // dc0 is reused here as cdd0 − yi_p·sdd0, the denominator of the inverse projection; R
            // combines it with xi_p.
            double R = Math.Sqrt(xi_p * xi_p + dc0 * dc0);
            // Offset in right ascension from the centre; Atan covers only ±90°, so a negative
            // denominator adds π to reach the opposite half.
            double ph = Math.Atan(xi_p / dc0);
            if (dc0 < 0) ph += Math.PI;

            r0 = ph + ra0;
            // Wraps the right ascension into one turn of 2π radians.
            if (r0 > 6.283185307179586) r0 -= 6.283185307179586;
            if (r0 < 0) r0 += 6.283185307179586;
            // Radians back to hours, so π/2 gives 6 h.
            AR = r0 / (dtr * 15);
            // Declination from tan = (sdd0 + yi_p·cdd0)/R, then turned into degrees below.
            d0 = Math.Atan((sdd0 + (yi_p * cdd0)) / R);
            DC = d0 / dtr;
        }
        #endregion
    }
}
