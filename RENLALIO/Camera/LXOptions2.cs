/*
 * Holds LX camera-mode settings: a serial port name, timings and integer codes. The parameterless
 * constructor sets the defaults. The copy constructor and FromLXOptions copy every field from
 * another instance.
 */
namespace RENLALIO.Camera
{
   /// <summary>
   /// Holds the Options to use LX camera mode
   /// </summary>
   public class LXOptions2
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

      /// <summary>
      /// Constructor
      /// </summary>
      public LXOptions2()
      {
         LXLpSPort = "COM1";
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

      /// <summary>
      /// Constructor
      /// </summary>
      public LXOptions2(LXOptions2 opt)
      {
         // Copies through FromLXOptions, so a null argument throws a NullReferenceException there.
         this.FromLXOptions(opt);
      }

      /// <summary>
      /// Load the options from a LXOptions class
      /// </summary>
      public void FromLXOptions(LXOptions2 opt)
      {
         // All twelve fields are copied one by one. A field added to the class must also be added
         // here, or the copy constructor leaves it at its type's default.
         LXLpSPort = opt.LXLpSPort;
         LXPostLXTime = opt.LXPostLXTime;
         LXTurnAMPONlead = opt.LXTurnAMPONlead;
         LXAmpMode = opt.LXAmpMode;
         LXSerialLxModeOn = opt.LXSerialLxModeOn;
         LXSerialShutterOn = opt.LXSerialShutterOn;
         LXSerialShutterOff = opt.LXSerialShutterOff;
         LXSerialLxModeOff = opt.LXSerialLxModeOff;
         LXLpShutterOn = opt.LXLpShutterOn;
         LXLpEvenLinesTransferOn = opt.LXLpEvenLinesTransferOn;
         LXLpOddLinesTransferOn = opt.LXLpOddLinesTransferOn;
         LXLpPreampOn = opt.LXLpPreampOn;
      }
   }
}
