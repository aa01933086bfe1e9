/*
 * Plain holder of public fields for one catalog entry; the empty constructor leaves every field at
 * its default value.
 */
namespace Ephemerids
{
	/// <summary>
	/// Summary description for StarObject.
	/// </summary>
	public class StarObject
	{
		public  StarObject()
		{
		}

		public string Estrella;
		public string Constalacion;
		public double AR;
		public double DC;
		public double DateAR;
		public double DateDC;
		public double Magnitud;
		public double Azimut;
		public double AlturaD;
		public double AnguloHorario;
		public string Tipo;
	}
}
