/*
 * Holds settings as public fields whose defaults come from the parameterless constructor; the copy
 * constructor and FromLXOptions copy every field from another instance, leaving the two
 * independent since all fields are strings or value types.
 */
namespace RENLALIO.Camera
{
	/// <summary>
	/// Description of LXOptions.
	/// </summary>
	public class LXOptions
	{
		public string LXLpSPort;
		public int LXPostLXTime;
		public int LXTurnAMPONlead;
		public bool LXAmpMode;
		
		public int LXSerialLxModeOn;
		public int LXSerialShutterOn;
		public int LXSerialShutterOff;
		public int LXSerialLxModeOff;
		
		public int LXLpShutterOn;
		public int LXLpEvenLinesTransferOn;
		public int LXLpOddLinesTransferOn;
		public int LXLpPreampOn;
		
		public LXOptions()
		{
			LXLpSPort = "COM11";
			LXPostLXTime = 15;
			LXTurnAMPONlead = 20;
			LXAmpMode = false;		
			
			LXSerialLxModeOn = 0;
			LXSerialShutterOn = 3;
			LXSerialShutterOff = 0;
			LXSerialLxModeOff = 0;
			
			LXLpShutterOn = 3;
			LXLpEvenLinesTransferOn = 0;
			LXLpOddLinesTransferOn = 1;
			LXLpPreampOn = 2;
		}
		
		public LXOptions (LXOptions opt)
		{
			// The copy constructor skips the defaults, so a field missing from FromLXOptions would
			// stay at its type default in copies.
			FromLXOptions(opt);
		}
		
		/// <summary>
		/// A null opt throws before any field is changed.
		/// </summary>
		public void FromLXOptions (LXOptions opt)
		{
			this.LXLpSPort = opt.LXLpSPort;
			this.LXPostLXTime = opt.LXPostLXTime;
			this.LXTurnAMPONlead = opt.LXTurnAMPONlead;
			this.LXAmpMode = opt.LXAmpMode;
			
			this.LXSerialLxModeOn = opt.LXSerialLxModeOn;
			this.LXSerialShutterOn = opt.LXSerialShutterOn;
			this.LXSerialShutterOff = opt.LXSerialShutterOff;
			this.LXSerialLxModeOff = opt.LXSerialLxModeOff;
			
			this.LXLpShutterOn = opt.LXLpShutterOn;
			this.LXLpEvenLinesTransferOn = opt.LXLpEvenLinesTransferOn;
			this.LXLpOddLinesTransferOn = opt.LXLpOddLinesTransferOn;
			this.LXLpPreampOn = opt.LXLpPreampOn;
		}
	}
}
