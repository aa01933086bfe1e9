/*
 * Drives each managed camera driver through connect, expose and disconnect. Expose starts an
 * exposure, polls ImageReady through WaitFor and passes the image to Star, which returns the
 * star's centroid in pixels. The guiding tests compare centroids taken before and after a pulse.
 * The parallel-port test reads only the part of the shared stub log written after it starts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using RENLALIO.Camera.Drivers;
using RENLALIO.Camera.Interfaces;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix.Tests
{
    /// <summary>The camera drivers over managed SDKs, each on its stand-in (stubs/), which renders the star of libstubsky.</summary>
    public class ManagedCameraTests
    {
        /// <summary>Centroid of the brightest spot in plane 0.</summary>
        static PointF Star(FloatImage img)
        {
            // Plane 0 of pixel (x, y) sits at y * Stride + x * ColorPlanes in the interleaved
            // data.
            int w = img.Width, h = img.Height, n = img.ColorPlanes, s = img.Stride, bx = 0, by = 0;
            float[] d = img.Data;
            // A strict comparison keeps the first of several equal peaks.
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    if (d[y * s + x * n] > d[by * s + bx * n]) { bx = x; by = y; }
            // A peak of 0.4 or less counts as no star.
            Assert.Greater(d[by * s + bx * n], 0.4f, "no star in the frame");
            double sx = 0, sy = 0, sw = 0;
            // The centroid uses a 13 by 13 window around the peak, clipped at the image edges.
            for (int y = Math.Max(0, by - 6); y <= Math.Min(h - 1, by + 6); y++)
                for (int x = Math.Max(0, bx - 6); x <= Math.Min(w - 1, bx + 6); x++)
                {
                    // Subtracting a 0.1 floor and clamping at zero stops faint pixels pulling the
                    // centroid. A 0.5 pixel weighs 0.4; a 0.08 pixel weighs nothing.
                    double v = Math.Max(0, d[y * s + x * n] - 0.1);
                    sx += v * x; sy += v * y; sw += v;
                }
            // The peak alone contributes more than 0.3 weight, so sw is never zero here.
            return new PointF((float)(sx / sw), (float)(sy / sw));
        }

        static void WaitFor(Func<bool> done, int ms = 5000)
        {
            // Polls every 20 ms until done or the deadline. done is then checked once more, so
            // success just past the deadline still passes.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end) Thread.Sleep(20);
            Assert.IsTrue(done(), "timed out");
        }

        static PointF Expose(CameraInterface cam)
        {
            Assert.IsTrue(cam.StartExposure(100, true));
            WaitFor(() => cam.ImageReady);
            return Star(cam.Image);
        }

        [Test]
        public void INovaPlDiagonalPulseSplitsIntoDiagonalThenLongerAxis()
        {
            var cam = new iNovaPL();
            cam.Connect();
            Assert.IsTrue(cam.IsConnected, cam.LastError);
            PointF a = Expose(cam);
            // NorthEast 200 ms, then East alone for the other 400 ms.
            cam.PulseGuide(ePulseDir.NorthEast, 600, 200);
            // 100 ms in, the 200 ms diagonal leg is still running.
            Thread.Sleep(100);
            Assert.AreEqual(ePulseDir.NorthEast, cam.CurrentPulse);
            // By 1300 ms the whole 600 ms pulse has ended.
            Thread.Sleep(1200);
            Assert.AreEqual(ePulseDir.None, cam.CurrentPulse);
            PointF b = Expose(cam);
            // Each axis allows half a pixel either side of the expected shift.
            Assert.AreEqual(-3, b.X - a.X, 0.5);
            Assert.AreEqual(-1, b.Y - a.Y, 0.5);
            cam.Disconnect();
        }

        [Test]
        public void AscomCamDisconnectDuringDiagonalPulseEndsTheGuiding()
        {
            var cam = new ASCOMCam { Description = "" };
            cam.Connect();
            Assert.IsTrue(cam.IsConnected, cam.LastError);
            // NorthEast 200 ms, then East 400 ms, which the closed driver refuses.
            cam.PulseGuide(ePulseDir.NorthEast, 600, 200);
            Thread.Sleep(100);
            // Disconnecting halfway through the diagonal leg.
            cam.Disconnect();
            Thread.Sleep(500);
            cam.Connect();
            // After reconnecting, no guiding state remains from the interrupted pulse.
            Assert.IsFalse(cam.IsGuiding);
            cam.Disconnect();
        }

        [Test]
        public void DsiExposesAndReconnects()
        {
            var cam = new DSICam();
            Assert.AreEqual(1, cam.cameraList.Count);
            cam.Connect(0);
            Assert.IsTrue(cam.IsConnected, cam.LastError);
            Expose(cam);
            cam.Connect(0);   // connecting again goes through Disconnect, which disposes the imager
            Assert.IsTrue(cam.IsConnected, cam.LastError);
            // The second connection must report the same 752-pixel width.
            Assert.AreEqual(752, cam.Width);
            Expose(cam);
            cam.Disconnect();
        }

        [Test]
        public void DirectXCameraGrabsColourFrame()
        {
            var cam = new DXCam();
            // Connect shows the device's property page (ShowInitConfig): accept it.
            EventHandler accept = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (f.Modal) f.DialogResult = DialogResult.OK; };
            Application.Idle += accept;
            // The finally unhooks the handler even if Connect throws, so later tests run without
            // it.
            try { cam.Connect(0); }
            finally { Application.Idle -= accept; }
            Assert.IsTrue(cam.IsConnected, cam.LastError);
            Expose(cam);
            Assert.AreEqual(3, cam.Channels);
            cam.Disconnect();
        }

        [Test]
        public void WdmLongExposureSwitchesParallelPortLines()
        {
            string log = Environment.GetEnvironmentVariable("MISALIX_STUB_LOG");
            if (string.IsNullOrEmpty(log)) log = "/tmp/misalix-stubs.log";
            // Starting at the log's current length, or at 0 if it does not exist yet, limits the
            // check to lines this test writes.
            long start = File.Exists(log) ? new FileInfo(log).Length : 0;
            var cam = new WDMCam();
            var opt = cam.lxOptions;
            opt.LXLpSPort = "LP1";
            opt.LXAmpMode = false;
            // The changed options are assigned back as a whole.
            cam.lxOptions = opt;
            Assert.IsTrue(cam.StartExposure(300, true));
            WaitFor(() => cam.CameraState == eCameraStatus.CameraIdle);
            string text;
            // FileShare.ReadWrite lets the log be opened while its writer may still hold it.
            using (var fs = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                fs.Seek(start, SeekOrigin.Begin);
                text = new StreamReader(fs).ReadToEnd();
            }
            // Port set-up, shutter closed on the even/odd transfer lines (twice), then opened.
            StringAssert.Contains("Out32 port=0x378 value=0x01", text);
            int open = text.IndexOf("value=0xFFFFFFF4"), close = text.IndexOf("value=0xFFFFFFF7");
            // The check requires open > 0 and close after open, so the two values must appear in
            // that order.
            Assert.IsTrue(open > 0 && close > open, text);
            // No video for Windows here (Mono answers user32 with no-ops), so no frame reaches the clipboard.
            Assert.AreEqual("Frame lost", cam.LastError);
        }
    }
}
