using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

using Ephemerids;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.ValsaRio.Projection
{
	/// <summary>
	/// Tipos de mapa: las zonas del alineado (este en ángulo horario 18h, oeste en 6h, meridiano y polo),
	/// el cielo entero sobre el horizonte y el plano AR/DC.
	/// </summary>
	public enum ProjectionType { HA18, HA6, Meridian, Polar, Planisphaerium, CelestialPlanar }

	/// <summary>
	/// Mapa del cielo visto desde el observatorio: estrellas de la base de datos, Luna, planetas,
	/// cometas y asteroides, horizonte y zonas del alineado.
	/// </summary>
	public class Projection
	{
		public string strRise = "Rise";
		public string strCulmination = "Culmination";
		public string strSet = "Set";
		public string strComet = "Comet";
		public string strAsteroid = "Asteroid";

		private const double starsMagnitude = 5.0;		// estrellas cargadas al principio
		private const double solarSysMagnitude = 12.0;	// cometas y asteroides
		private const int pickRadius = 10;				// pixels

		private eqDatabase database;
		private StarObject target;
		private ProjectionType projectionType = ProjectionType.Planisphaerium;
		private CoordsTime ct = new CoordsTime();
		private Ephemerids.Ephemerids eph = new Ephemerids.Ephemerids();
		private RCST rcst = new RCST();
		private IList stars;
		private IList solarSys = new ArrayList();
		private Chart chart;						// mapa en uso
		private Hashtable charts = new Hashtable();	// últimos mapas, por día juliano

		/// <summary>Geometría de un mapa dibujado y objetos que contiene</summary>
		private class Chart
		{
			public int Width, Height;
			public float Zoom;
			public ProjectionType Type;
			public double AzCenter, AltCenter, XCenter, YCenter, Scale;
			public ArrayList Marks = new ArrayList();
		}

		/// <summary>Objeto dibujado y su posición en el último mapa</summary>
		private class Mark
		{
			public double X, Y;
			public StarObject Star;
			public int RiseType;	// 0 estrellas, 2 Luna (RiseCulminationSet)
		}

		public ObservatoryLocation Observatory
		{
			get { return ct.Observatory; }
			set { ct.Observatory = value; eph.Observatory = value; }
		}

		public eqDatabase Database
		{
			get { return database; }
			set { database = value; stars = null; }
		}

		public StarObject Target
		{
			get { return target; }
			set { target = value; }
		}

		public ProjectionType ProjectionType
		{
			get { return projectionType; }
			set { projectionType = value; }
		}

		/// <summary>
		/// Dibuja el mapa del cielo en el día juliano jd. Con zoom mayor que 1 el mapa se centra en el objetivo.
		/// </summary>
		public Bitmap getGraph(double jd, int w, int h, float zoom)
		{
			if (stars == null)
			{
				stars = new ArrayList();
				if (database != null)
					database.getStars(ref stars, -99, starsMagnitude);
			}
			chart = new Chart();
			chart.Width = w;
			chart.Height = h;
			chart.Zoom = zoom;
			chart.Type = projectionType;
			setCenter(jd);
			// Los dos controles comparten el mapa: se recuerda cada uno por su día juliano
			if (charts.Count > 4)
				charts.Clear();
			charts[jd] = chart;
			use(jd);

			Bitmap bmp = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font("Arial", 7))
			using (Font bold = new Font("Arial", 10, FontStyle.Bold))
			{
				g.Clear(Color.Black);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				drawGrid(g, jd, bold);

				double x = 0, y = 0;
				foreach (StarObject s in stars)
					if (toPixel(jd, s.DateAR, s.DateDC, ref x, ref y))
					{
						float r = (float)Math.Max(1.0, (6.0 - s.Magnitud) * 0.8);
						g.FillEllipse(Brushes.White, (float)x - r, (float)y - r, 2 * r, 2 * r);
						if (s.Magnitud < 0.5 + zoom && s.Estrella != null)
							g.DrawString(s.Estrella.Substring(s.Estrella.IndexOf(' ') + 1), font, Brushes.SteelBlue, (float)x + r, (float)y);
						addMark(x, y, s, 0);
					}

				// Luna y planetas, del más lejano al más cercano
				int[] ipla = { 3, 1, 2, 4, 5, 6, 7, 8, 9 };
				TPlanetData[] pd = new TPlanetData[ipla.Length];
				eph.Moon(jd, ref pd[0]);
				for (int i = 1; i < ipla.Length; i++)
					eph.Planet(ipla[i], jd, ref pd[i]);
				Array.Sort(pd, new PlanetDistComparer());
				foreach (TPlanetData p in pd)
					if (toPixel(jd, p.alpha, p.delta, ref x, ref y))
					{
						float r = p.ipla == 3 ? 7 : 3;
						g.FillEllipse(p.ipla == 3 ? Brushes.LightYellow : Brushes.Orange, (float)x - r, (float)y - r, 2 * r, 2 * r);
						g.DrawString(p.Name, font, Brushes.Orange, (float)x + r, (float)y);
						addMark(x, y, newStar(p.Name, null, p.alphaJ2000, p.deltaJ2000, p.alpha, p.delta, p.magnitude), p.ipla == 3 ? 2 : 0);
					}

				foreach (TCometData c in solarSys)
					if (toPixel(jd, c.alpha, c.delta, ref x, ref y))
					{
						g.DrawEllipse(Pens.Cyan, (float)x - 3, (float)y - 3, 6, 6);
						g.DrawString(c.Name, font, Brushes.Cyan, (float)x + 3, (float)y);
						string type = c.ObjetType != null && c.ObjetType.Trim().ToUpper() == "C" ? strComet : strAsteroid;
						addMark(x, y, newStar(c.Name, type, c.alphaJ2000, c.deltaJ2000, c.alpha, c.delta, c.magnitude), 0);
					}
			}
			return bmp;
		}

		/// <summary>
		/// Marca el objetivo sobre un mapa hecho por getGraph
		/// </summary>
		public void DrawTarget(double jd, ref Bitmap bmp)
		{
			double x = 0, y = 0;
			if (chart == null || target == null)
				return;
			use(jd);
			if (!toPixel(jd, target.DateAR, target.DateDC, ref x, ref y))
				return;
			using (Graphics g = Graphics.FromImage(bmp))
			using (Pen pen = new Pen(Color.Red, 2))
			{
				g.DrawEllipse(pen, (float)x - 8, (float)y - 8, 16, 16);
				g.DrawLine(pen, (float)x - 14, (float)y, (float)x - 8, (float)y);
				g.DrawLine(pen, (float)x + 8, (float)y, (float)x + 14, (float)y);
				g.DrawLine(pen, (float)x, (float)y - 14, (float)x, (float)y - 8);
				g.DrawLine(pen, (float)x, (float)y + 8, (float)x, (float)y + 14);
			}
		}

		/// <summary>
		/// Busca el objeto dibujado más cercano al punto (x, y) del último mapa. Lo devuelve en star
		/// (una copia, con su posición horizontal en jd) y su nombre en inf; retorna el texto con sus
		/// datos, o "" si no hay ninguno cerca (star e inf no cambian).
		/// </summary>
		public string LocateObject(double jd, int x, int y, ref StarObject star, ref string inf)
		{
			Mark best = null;
			double dBest = pickRadius * pickRadius;
			if (chart == null)
				return "";
			use(jd);
			foreach (Mark m in chart.Marks)
			{
				double d = (m.X - x) * (m.X - x) + (m.Y - y) * (m.Y - y);
				if (d <= dBest)
				{
					dBest = d;
					best = m;
				}
			}
			if (best == null)
				return "";

			StarObject s = best.Star;
			star = newStar(s.Estrella, s.Tipo, s.AR, s.DC, s.DateAR, s.DateDC, s.Magnitud);
			star.Constalacion = s.Constalacion;
			ct.Equatorial2Horizontal(jd, s.DateAR, s.DateDC, ref star.Azimut, ref star.AlturaD);
			star.AnguloHorario = ct.HourAngle(jd, s.DateAR);
			inf = s.Estrella;

			double rise = 0, culmination = 0, set = 0;
			ct.RiseCulminationSet(best.RiseType, jd, s.DateAR, s.DateDC, ref rise, ref culmination, ref set);
			string detail = s.Estrella;
			if (s.Tipo != null)
				detail += " (" + s.Tipo + ")";
			if (s.Constalacion != null)
				detail += "\n" + s.Constalacion;
			detail += "\nMag " + s.Magnitud.ToString("F1", CultureInfo.InvariantCulture);
			detail += "\n" + strRise + ": " + Hours.ToString(rise, true, true, false) +
				"  " + strCulmination + ": " + Hours.ToString(culmination, true, true, false) +
				"  " + strSet + ": " + Hours.ToString(set, true, true, false);
			return detail;
		}

		/// <summary>
		/// Carga los cometas y asteroides de la base de datos (SOLARSYS)
		/// </summary>
		public void LoadSolarSys()
		{
			IList list = new ArrayList();
			if (database != null && database.GetSolarSysObject(solarSysMagnitude, ref list) == eStatusDB.Success)
				solarSys = list;
		}

		/// <summary>
		/// Carga todas las estrellas y objetos de la base de datos
		/// </summary>
		public void getAllDatabase()
		{
			IList all = new ArrayList();
			if (database != null && database.getStars(ref all) == eStatusDB.Success)
				stars = all;
		}

		#region Geometría

		/// <summary>
		/// Centro y escala según el tipo de mapa: dirección (azimut desde el norte, altura) del centro y
		/// grados que caben en el lado menor.
		/// </summary>
		private void setCenter(double jd)
		{
			double lat = ct.Observatory.ObsLatitude;
			double field;
			switch (chart.Type)
			{
				case ProjectionType.HA18:
					chart.AzCenter = 90; chart.AltCenter = 30; field = 100;
					break;
				case ProjectionType.HA6:
					chart.AzCenter = 270; chart.AltCenter = 30; field = 100;
					break;
				case ProjectionType.Meridian:
					chart.AzCenter = lat >= 0 ? 180 : 0; chart.AltCenter = 90 - Math.Abs(lat); field = 100;
					break;
				case ProjectionType.Polar:
					chart.AzCenter = lat >= 0 ? 0 : 180; chart.AltCenter = Math.Abs(lat); field = 50;
					break;
				default:
					// Cenit en el centro y el norte arriba
					chart.AzCenter = 180; chart.AltCenter = 90; field = 190;
					break;
			}
			chart.XCenter = chart.Width / 2.0;
			chart.YCenter = chart.Height / 2.0;
			if (chart.Zoom > 1 && target != null)
			{
				ct.Equatorial2Horizontal(jd, target.DateAR, target.DateDC, ref chart.AzCenter, ref chart.AltCenter);
				planarPixel(target.DateAR, target.DateDC, ref chart.XCenter, ref chart.YCenter);
			}
			chart.Scale = field * 3600.0 / Math.Min(chart.Width, chart.Height) / chart.Zoom;
		}

		/// <summary>
		/// Toma el mapa dibujado para jd, o el último si no hay ninguno para ese día
		/// </summary>
		private void use(double jd)
		{
			if (charts.ContainsKey(jd))
				chart = (Chart)charts[jd];
			rcst.ScreenXMid = chart.Width / 2.0;
			rcst.ScreenYMid = chart.Height / 2.0;
			rcst.ArcSecPerPixelX = chart.Scale;
			rcst.ArcSecPerPixelY = chart.Scale;
		}

		/// <summary>
		/// Plano AR/DC sin chart.Zoom: AR de 24h a la izquierda a 0h a la derecha, DC +90 arriba
		/// </summary>
		private void planarPixel(double ra, double dec, ref double x, ref double y)
		{
			ra = ((ra % 24.0) + 24.0) % 24.0;
			x = (24.0 - ra) * chart.Width / 24.0;
			y = (90.0 - dec) * chart.Height / 180.0;
		}

		/// <summary>
		/// Pixel de una dirección horizontal (azimut desde el norte, altura), mirando hacia el centro
		/// con el cenit arriba; usa la proyección equidistante de RCST.
		/// </summary>
		private void horizontalPixel(double az, double alt, ref double x, ref double y)
		{
			rcst.Eq2Img(-az / 15.0, alt, -chart.AzCenter / 15.0, chart.AltCenter, ref x, ref y);
			// En el centro exacto el acos de RCST puede salir de su dominio
			if (double.IsNaN(x) || double.IsNaN(y))
			{
				x = chart.Width / 2.0;
				y = chart.Height / 2.0;
			}
		}

		/// <summary>
		/// Pixel de una posición de la fecha (AR en horas, DC en grados); falso si queda bajo el horizonte
		/// </summary>
		private bool toPixel(double jd, double ra, double dec, ref double x, ref double y)
		{
			if (chart.Type == ProjectionType.CelestialPlanar)
			{
				planarPixel(ra, dec, ref x, ref y);
				x = (x - chart.XCenter) * chart.Zoom + chart.Width / 2.0;
				y = (y - chart.YCenter) * chart.Zoom + chart.Height / 2.0;
				return true;
			}
			double az = 0, alt = 0;
			ct.Equatorial2Horizontal(jd, ra, dec, ref az, ref alt);
			horizontalPixel(az, alt, ref x, ref y);
			return alt >= 0 && near(x, y);
		}

		/// <summary>
		/// Cerca del mapa: lejos del punto opuesto al centro, donde la proyección se va al infinito
		/// </summary>
		private bool near(double x, double y)
		{
			return Math.Abs(x - chart.Width / 2.0) < 4 * chart.Width && Math.Abs(y - chart.Height / 2.0) < 4 * chart.Height;
		}

		/// <summary>
		/// Une dos puntos del mapa salvo a través del corte de las 0h del plano AR/DC
		/// </summary>
		private bool joins(double x0, double x1)
		{
			return chart.Type != ProjectionType.CelestialPlanar || Math.Abs(x1 - x0) < chart.Width * chart.Zoom / 2.0;
		}

		private void addMark(double x, double y, StarObject s, int riseType)
		{
			if (x < 0 || y < 0 || x >= chart.Width || y >= chart.Height)
				return;
			Mark m = new Mark();
			m.X = x;
			m.Y = y;
			m.Star = s;
			m.RiseType = riseType;
			chart.Marks.Add(m);
		}

		private static StarObject newStar(string name, string type, double ar, double dc, double dateAR, double dateDC, double mag)
		{
			StarObject s = new StarObject();
			s.Estrella = name;
			s.Tipo = type;
			s.AR = ar;
			s.DC = dc;
			s.DateAR = dateAR;
			s.DateDC = dateDC;
			s.Magnitud = mag;
			return s;
		}

		#endregion

		#region Rejilla

		/// <summary>
		/// Horizonte con los puntos cardinales, ecuador celeste y las zonas que usa el alineado: meridiano
		/// (ángulo horario menor de 1h), oeste (hasta 8h), este (desde 12h) y polo (declinación mayor de 80º).
		/// </summary>
		private void drawGrid(Graphics g, double jd, Font font)
		{
			double lst = ct.SideralTime(jd);
			int n;
			double[] ra, dec;
			using (Pen zonePen = new Pen(Color.Maroon))
			using (Pen eqPen = new Pen(Color.Navy))
			using (Pen horPen = new Pen(Color.Green, 2))
			{
				foreach (double ha in new double[] { 1, 8, 12, 23 })
				{
					n = 61;
					ra = new double[n];
					dec = new double[n];
					for (int i = 0; i < n; i++)
					{
						ra[i] = lst - ha;
						dec[i] = -90 + 3 * i;
					}
					polyline(g, zonePen, jd, ra, dec);
				}
				foreach (double d in new double[] { 0, 80, -80 })
				{
					n = 121;
					ra = new double[n];
					dec = new double[n];
					for (int i = 0; i < n; i++)
					{
						ra[i] = 0.2 * i;
						dec[i] = d;
					}
					polyline(g, d == 0 ? eqPen : zonePen, jd, ra, dec);
				}

				// Horizonte
				double x0 = 0, y0 = 0, x1 = 0, y1 = 0;
				for (int az = 0; az <= 360; az += 3)
				{
					horizonPixel(jd, az, 0, ref x1, ref y1);
					if (az > 0 && near(x0, y0) && near(x1, y1) && joins(x0, x1))
						g.DrawLine(horPen, (float)x0, (float)y0, (float)x1, (float)y1);
					x0 = x1;
					y0 = y1;
				}
				string[] cardinal = { "N", "E", "S", "W" };
				for (int i = 0; i < 4; i++)
				{
					horizonPixel(jd, 90 * i, 3, ref x1, ref y1);
					if (near(x1, y1))
						g.DrawString(cardinal[i], font, Brushes.Green, (float)x1 - 6, (float)y1 - 8);
				}
			}

			// Letras de las zonas
			double lat = ct.Observatory.ObsLatitude;
			double x = 0, y = 0;
			string[] letters = { "M", "E", "W", "P" };
			double[] zoneRA = { lst, lst + 3.5, lst - 3.5, lst };
			double[] zoneDC = { 0, 0, 0, lat >= 0 ? 85 : -85 };
			for (int i = 0; i < 4; i++)
				if (toPixel(jd, zoneRA[i], zoneDC[i], ref x, ref y))
					g.DrawString(letters[i], font, Brushes.IndianRed, (float)x - 6, (float)y - 8);
		}

		private void horizonPixel(double jd, double az, double alt, ref double x, ref double y)
		{
			if (chart.Type == ProjectionType.CelestialPlanar)
			{
				double ra = 0, dec = 0;
				ct.Horizontal2Equatorial(jd, az, alt, ref ra, ref dec);
				toPixel(jd, ra, dec, ref x, ref y);
			}
			else
				horizontalPixel(az, alt, ref x, ref y);
		}

		/// <summary>
		/// Línea entre puntos consecutivos visibles; no une puntos separados por el corte de las 0h
		/// </summary>
		private void polyline(Graphics g, Pen pen, double jd, double[] ra, double[] dec)
		{
			double x0 = 0, y0 = 0, x1 = 0, y1 = 0;
			bool v0 = false;
			for (int i = 0; i < ra.Length; i++)
			{
				bool v1 = toPixel(jd, ra[i], dec[i], ref x1, ref y1);
				if (v0 && v1 && joins(x0, x1))
					g.DrawLine(pen, (float)x0, (float)y0, (float)x1, (float)y1);
				x0 = x1;
				y0 = y1;
				v0 = v1;
			}
		}

		#endregion
	}
}
