namespace RENLALIO.Database
{
	/// <summary>
	/// Description of Database.
	/// </summary>
	public enum eStarRegion {East, West, Meridian, Pole, None};
}
