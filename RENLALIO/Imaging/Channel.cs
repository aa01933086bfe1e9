namespace RENLALIO.Imaging
{
	/// <summary>
	/// The numbers give the index order blue, green, red, and "all" follows them.
	/// </summary>
	public enum Channel
	{
		/// <summary>
		/// Blue channel
		/// 
		/// </summary>
		blue=0,

		/// <summary>
		/// Green channel
		/// </summary>
		green=1,

		/// <summary>
		/// Red channel
		/// </summary>
		red=2,

		/// <summary>
		/// all channels
		/// </summary>
		all=3
	}
}
