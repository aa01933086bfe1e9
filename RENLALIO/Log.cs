using System;
using System.IO;

namespace RENLALIO
{
    /// <summary>
    /// Appends time-stamped lines to a text log file.
    /// </summary>
    public static class Log
    {
        public static void log(string file, string msg)
        {
            // A log that cannot be written must not stop the caller.
            try
            {
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
            }
            catch
            { }
        }
    }
}
