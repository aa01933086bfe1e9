/*
 * Holds an observatory's latitude, longitude, altitude, air pressure and temperature as plain
 * read/write doubles, starting from fixed defaults.
 */
namespace RENLALIO.ValsaRio.Astro
{
	public class ObservatoryLocation
	{
		private double obsLatitude;
		private double obsLongitude;
		private double obsAltitude;
		private double obsPressure;
		private double obsTemperature;

		/// <summary>
		/// Every field gets a fixed default here, so a new instance can be read before any property
		/// is set.
		/// </summary>
		public ObservatoryLocation()
		{
			obsTemperature = 15;
			obsLatitude = 28.316944122314453;
			obsLongitude = 16.420278549194336;
			obsPressure = 1010;
			obsAltitude = 400;
		}

		/// <summary>
		/// Loacation latitude
		/// </summary>
		public double ObsLatitude
		{
			get { return obsLatitude; }
			// Setters store the value as given, with no range or unit check; the other properties
			// behave the same way.
			set { obsLatitude = value; }
		}

		/// <summary>
		/// Loacation longitude
		/// </summary>
		public double ObsLongitude
		{
			get { return obsLongitude; }
			set { obsLongitude = value; }
		}

		/// <summary>
		/// Loacation Altitude
		/// </summary>
		public double ObsAltitude
		{
			get { return obsAltitude; }
			set { obsAltitude = value; }
		}

		/// <summary>
		/// Observatory air presure
		/// </summary>
		public double ObsPressure
		{
			get { return obsPressure; }
			set { obsPressure = value; }
		}

		/// <summary>
		/// Observatory temperature
		/// </summary>
		public double ObsTemperature
		{
			get { return obsTemperature; }
			set { obsTemperature = value; }
		}
	}
}
