/*
 * Maps Environment.OSVersion to one of the PLATFORM_ integer codes and prints the name of a
 * recognized Windows version to the console. The nested PlatformDetected class supplies
 * short-typed copies of the codes, with Undetected as the fallback. getPlatform keeps no state,
 * but it is an instance method, so callers need a GeneralUtils object.
 */
using System;
using System.Windows.Forms;

namespace MisaLix.Utils
{
    class GeneralUtils
    {

        /// <summary>
        /// The Win95, Win98 and WinMe codes equal the Version.Minor that selects them, and the NT3,
        /// NT4 and NT5 codes equal the Version.Major; every code fits in the short that getPlatform
        /// returns.
        /// </summary>
        public const int PLATFORM_WIN95   = 0;
        public const int PLATFORM_WINNT3  = 3;
        public const int PLATFORM_WINNT4  = 4;
        public const int PLATFORM_WINNT5  = 5;
        public const int PLATFORM_WINXP   = 51;
        public const int PLATFORM_WIN98   = 10;
        public const int PLATFORM_WINME   = 90;
        public const int PLATFORM_UNIX    = 128;
        public const int PLATFORM_MACOSX  = 129;

        /// <summary>
        /// getPlatform results that MainWindow tests; Undetected is the 6 left for an OS not matched.
        /// </summary>
        public static class PlatformDetected
        {
            /// <summary>
            /// Declared short so it compares directly with getPlatform's result; the int constant
            /// converts implicitly because it is a constant within range.
            /// </summary>
            public const short MACOSX = PLATFORM_MACOSX;
            public const short Undetected = 6;
        }

        /// <summary>
        /// Starts from Undetected and overwrites it only when a branch matches, so every unmatched
        /// platform or version returns 6.
        /// </summary>
        public short getPlatform()
        {
            // Undetected (6) matches no PLATFORM_ constant; it stays the result for any OS not
            // matched below, such as NT major 6 or later.
            short PlatformID = PlatformDetected.Undetected;

            //  Get the OS information from the Environment class.
            OperatingSystem os = Environment.OSVersion;

            //  Determine the platform.
            switch (os.Platform)
            {
                // Platform is Windows 95, Windows 98, 
                // Windows 98 Second Edition, or Windows Me.
                case System.PlatformID.Win32Windows:
                    // Only the minor number is examined for Win32Windows, so any minor other than
                    // 0, 10 or 90 leaves the result at Undetected.
                    switch(os.Version.Minor)
                    {
                        case 0:
                            System.Console.WriteLine("Windows 95");
                            PlatformID = PLATFORM_WIN95;
                            break;
                        case 10:
                            if(os.Version.Revision.ToString() == "2222A")
                                System.Console.WriteLine("Windows 98 Segunda edición");
                            else
                                System.Console.WriteLine("Windows 98");
                            // Both Windows 98 branches return the same code; the revision test
                            // only changes the console text.
                            PlatformID = PLATFORM_WIN98;
                            break;								
                        case 90:
                            System.Console.WriteLine("Windows Me");
                            PlatformID = PLATFORM_WINME;
                            break;
                    }
                    break;

                // Platform is Windows NT 3.51, Windows NT 4.0, Windows 2000, or Windows XP.
                case System.PlatformID.Win32NT:
                    // NT versions are chosen by major number alone; a major of 6 or above matches
                    // no case and returns Undetected.
                    switch(os.Version.Major)
                    {
                        case 3:
                            System.Console.WriteLine("Windows NT 3.51");
                            PlatformID = PLATFORM_WINNT3;
                            break;								
                        case 4:
                            System.Console.WriteLine("Windows NT 4.0");
                            PlatformID = PLATFORM_WINNT4;
                            break;								
                        case 5:
                            // Within major 5, minor 0 gives PLATFORM_WINNT5 and any other minor
                            // gives PLATFORM_WINXP, so 5.2 is also reported as XP.
                            if(os.Version.Minor == 0)
                            {
                                System.Console.WriteLine("Windows 2000");
                                PlatformID = PLATFORM_WINNT5;
                            }
                            else
                            {
                                System.Console.WriteLine("Windows XP");
                                PlatformID = PLATFORM_WINXP;
                            }
                            break;								
                    }
                    break;

                // Unix and MacOSX are mapped without a version check and print nothing.
                case System.PlatformID.Unix:
                    PlatformID = PLATFORM_UNIX;
                    break;

                case System.PlatformID.MacOSX:
                    PlatformID = PLATFORM_MACOSX;
                    break;
            }

            return PlatformID;
        }

    }
}
