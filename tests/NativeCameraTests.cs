using System;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using RENLALIO.Camera.Drivers;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix.Tests
{
    /// <summary>
    /// The camera drivers over the native stand-ins of stubs/native (LD_LIBRARY_PATH must name the
    /// build folder). Each stand-in renders one star near the sensor centre.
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
        /// Connects, takes a 50 ms frame and checks the brightest pixel is a star well above the
        /// sky background and near the middle of the frame.
        /// </summary>
        static void FrameHasStar(CameraInterface cam)
        {
            cam.Connect();
            try
            {
                Assert.IsTrue(cam.IsConnected, cam.LastError);
                Assert.IsTrue(cam.StartExposure(50, true));
                var img = cam.Image;
                Assert.AreEqual(cam.Width * cam.Height, img.Width * img.Height);
                int best = 0;
                for (int i = 0; i < img.Data.Length; i++)
                    if (img.Data[i] > img.Data[best]) best = i;
                float background = img.Data.Take(img.Width * 20).Average();
                Assert.Greater(img.Data[best], background + 0.3f);
                Assert.Less(Math.Abs(best % img.Width - img.Width / 2), 50);
                Assert.Less(Math.Abs(best / img.Width - img.Height / 2), 50);
            }
            finally { cam.Disconnect(); }
        }

        [Test] public void QHY5CamFrame() { FrameHasStar(new QHY5Cam()); }
        [Test] public void QHY5Frame() { FrameHasStar(new QHY5()); }
        [Test] public void QHY6CamFrame() { FrameHasStar(new QHY6Cam()); }
        [Test] public void OrionSSAGFrame() { FrameHasStar(new OrionSSAG()); }
        [Test] public void AtikFrame() { FrameHasStar(new Atik()); }
        [Test] public void QHYCamFrame() { FrameHasStar(new QHYCam()); }
        [Test] public void ArtemisHSCFrame() { FrameHasStar(new MelriTo.Camera.Drivers.ArtemisHSC()); }

        [Test]
        public void SBIGCamListsAndFrames()
        {
            using (var cam = new SBIGCam(true))
            {
                var list = cam.DeviceList();
                Assert.AreEqual(1, list.Count);
                Assert.AreEqual("SBIG", ((object[])list[0])[0]);
                FrameHasStar(cam);
            }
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
    }
}
