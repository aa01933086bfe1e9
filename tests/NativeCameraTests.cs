using System;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using RENLALIO.Camera.Drivers;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix.Tests
{
    /// <summary>
    /// The camera drivers over the native stand-ins of stubs/native (LD_LIBRARY_PATH must name the
    /// build folder), which log each call.
    /// </summary>
    [NonParallelizable]
    public class NativeCameraTests
    {
        static readonly string log = Path.Combine(Path.GetTempPath(), "misalix-ncams-" + Guid.NewGuid().ToString("N") + ".log");

        [OneTimeSetUp]
        public void Log() { Environment.SetEnvironmentVariable("MISALIX_STUB_LOG", log); }

        static string[] LogLines(string lib)
        {
            return File.Exists(log) ? File.ReadAllLines(log).Where(l => l.Split(' ')[1] == lib).ToArray() : new string[0];
        }

        /// <summary>
        /// A pulse is followed by a stop, Guide(0, 0), not by a 100 ms South pulse.
        /// </summary>
        [Test]
        public void QHY6PulseEndsWithStop()
        {
            int before = LogLines("QHY6DLL").Length;
            var cam = new QHY6Cam();
            cam.Connect();
            cam.PulseGuide(ePulseDir.East, 100);
            Thread.Sleep(400);
            cam.Disconnect();
            var guides = LogLines("QHY6DLL").Skip(before).Where(l => l.Contains("Guide ")).Select(l => l.Substring(l.IndexOf("Guide "))).ToArray();
            CollectionAssert.Contains(guides, "Guide ra=-100 dec=0");
            CollectionAssert.DoesNotContain(guides, "Guide ra=0 dec=100");
            Assert.AreEqual("Guide ra=0 dec=0", guides.Last());
        }

        /// <summary>
        /// LastStartTime gives the exposure's start, and an abort ends StartExposure, which
        /// otherwise polls the library for an image forever.
        /// </summary>
        [Test]
        public void AtikAbortEndsExposure()
        {
            var cam = new Atik();
            cam.Connect();
            var t = new Thread(() => cam.StartExposure(1000, true)) { IsBackground = true };
            t.Start();
            Thread.Sleep(300);
            Assert.Greater((DateTime.Now - cam.LastStartTime).TotalMilliseconds, 200);
            cam.AbortExposure();
            Assert.IsTrue(t.Join(3000), "StartExposure still waiting");
            cam.Disconnect();
        }
    }
}
