using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using RENLALIO.Devices;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix.Tests
{
    public class CameraTests
    {
        Devices devices;
        RENLALIO.Camera.Camera cam;
        bool ready;

        [SetUp]
        public void Open()
        {
            // The camera raises its image event through the context of the thread that made it,
            // as the main window's UI thread does.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            devices = new Devices();
            Assert.AreEqual(DevStatus.Ok, devices.GetCamera("SimCam", ref cam));
            cam.ImgReadyEvent += s => ready = true;
        }

        [TearDown]
        public void Close()
        {
            devices.Dispose();
        }

        FloatImage Shoot(RENLALIO.Camera.eCameraReadOutMode mode = RENLALIO.Camera.eCameraReadOutMode.SingleShoot)
        {
            ready = false;
            cam.ExposureMode = mode;
            cam.StartExposure(100, true);
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!ready && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
            Assert.IsTrue(ready, "no image event");
            return cam.GetFrame();
        }

        // Centroid of the pixels above half the frame's peak.
        static PointF Star(FloatImage img)
        {
            float max = 0;
            foreach (float v in img.Data) max = Math.Max(max, v);
            double sx = 0, sy = 0, sw = 0;
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    float v = img.Data[y * img.Width + x];
                    if (v < max / 2) continue;
                    sx += v * x; sy += v * y; sw += v;
                }
            return new PointF((float)(sx / sw), (float)(sy / sw));
        }

        [Test]
        public void SimCamStarMovesAfterPulse()
        {
            Assert.AreEqual("Sim", cam.Description);
            FloatImage img = Shoot();
            Assert.AreEqual(640, img.Width);
            Assert.AreEqual(480, img.Height);
            // SimCamera draws the star 3 px up-left of the frame centre, moved by its periodic
            // error, which starts at -7.2" in RA: 6.7 px along the camera's -170 degree RA axis.
            PointF p0 = Star(img);
            Assert.AreEqual(323.6, p0.X, 1.5, "x");
            Assert.AreEqual(235.8, p0.Y, 1.5, "y");

            // A 2 s East pulse at the guide rate (3.75"/s, 0.93 px/") moves the star 7 px along
            // the same axis: about 6.9 px to the left and 1.2 px down.
            cam.PulseGuide(ePulseDir.East, 2000);
            DateTime end = DateTime.Now.AddSeconds(2.5);
            while (DateTime.Now < end) Shoot();
            Assert.IsFalse(cam.IsGuiding);
            PointF p1 = Star(Shoot());
            Assert.AreEqual(-6.9, p1.X - p0.X, 1.5, "dx");
            Assert.AreEqual(1.2, p1.Y - p0.Y, 1.5, "dy");
        }

        [Test]
        public void SimCamStarMovesByShortPulseBetweenFrames()
        {
            // As the guider sends them: a pulse after a frame, over before the next one. The next
            // frame shows the star moved by the 1 s pulse (3.5 px along the RA axis), neither left
            // where it was nor moved for the whole 2 s between the frames.
            PointF p0 = Star(Shoot());
            cam.PulseGuide(ePulseDir.East, 1000);
            Thread.Sleep(2000);
            PointF p1 = Star(Shoot());
            Assert.AreEqual(-3.4, p1.X - p0.X, 1.2, "dx");
        }

        [Test]
        public void SimCamStarStaysWhenItsClockRestarts()
        {
            // As Autoguide starts ten minutes after the camera opened: the drift and periodic
            // error reached by then stay in the star's place, and the clock starts again.
            var sim = (RENLALIO.Camera.Drivers.SimCamera)cam.CamDriver;
            sim.GetType().GetField("timeInit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sim, DateTime.Now.AddMinutes(-10));
            PointF p0 = Star(Shoot());
            sim.ResetInitPETime();
            PointF p1 = Star(Shoot());
            Assert.Less(Math.Sqrt((p1.X - p0.X) * (p1.X - p0.X) + (p1.Y - p0.Y) * (p1.Y - p0.Y)), 1.0, p0 + " " + p1);
            Assert.Greater(DataDialogsTests.Field<DateTime>(sim, "timeInit"), DateTime.Now.AddMinutes(-1));
        }

        /// <summary>
        /// Each camera of the toolbar list opens through Devices by its name, as the main window
        /// opens it, guides as its list entry says and gives a frame with the star.
        /// </summary>
        [TestCase("QHY5III-stand-in"), TestCase("Orion SSAG"), TestCase("QHY5"), TestCase("QHY5N"), TestCase("QHY6"),
         TestCase("ArtemisCCD stand-in"), TestCase("ArtemisHSC stand-in"), TestCase("SBIG stand-in"), TestCase("DSI2"),
         TestCase("Simulated webcam"), TestCase("iNova stand-in"), TestCase("PLA-M stand-in"), TestCase("ASCOMCam")]
        public void ListedCameraGivesFrameWithStar(string id)
        {
            // DirectX shows its device's property page when it connects: accept it.
            EventHandler accept = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (f.Modal) f.DialogResult = DialogResult.OK; };
            Application.Idle += accept;
            try { Assert.AreEqual(DevStatus.Ok, devices.GetCamera(id, ref cam)); }
            finally { Application.Idle -= accept; }
            object[] entry = devices.CameraList.Cast<object[]>().Single(c => (string)c[1] == id);
            Assert.AreEqual(entry[3], cam.CanPulseGuide, "can guide");
            cam.ImgReadyEvent += s => ready = true;
            FloatImage img = Shoot();
            img.GetInfo();
            Assert.Greater(img.Max[0], img.Mean[0] + 0.3f, "no star");
        }

        [Test]
        public void SimCamGuiderIsTheImageCamera()
        {
            string id = "SimCam", port = "";
            GuiderInterface guider = null;
            Assert.AreEqual(DevStatus.Ok, devices.GetGuider(ref id, ref port, ref guider));
            Assert.AreSame(cam, guider);
            // Freeing the guider leaves the camera open for its other user.
            devices.FreeGuider(id);
            Assert.IsTrue(cam.IsConnected);
            devices.FreeCamera(id);
            Assert.IsFalse(cam.IsConnected);
        }

        [Test]
        public void StackSumAddsFramesAndMeanAveragesThem()
        {
            FloatImage img = Shoot();
            img.GetInfo();
            float single = img.Mean[0];
            cam.StackFrames = 4;
            cam.StackMode = RENLALIO.Camera.eCameraStackMode.StackSum;
            img = Shoot(RENLALIO.Camera.eCameraReadOutMode.SingleStackMode);
            img.GetInfo();
            Assert.AreEqual(4 * single, img.Mean[0], single / 2);
            cam.StackMode = RENLALIO.Camera.eCameraStackMode.StackMean;
            img = Shoot(RENLALIO.Camera.eCameraReadOutMode.SingleStackMode);
            img.GetInfo();
            Assert.AreEqual(single, img.Mean[0], single / 8);
        }

        [Test]
        public void SettingsButtonOpensSimConfig()
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    MelriTo.dialogs.SimConfig dlg = f as MelriTo.dialogs.SimConfig;
                    if (dlg == null) continue;
                    t.Stop();
                    Assert.AreEqual(0, dlg.ImageSize);
                    dlg.ImageSize = 1;
                    dlg.DialogResult = DialogResult.OK;
                    break;
                }
            };
            t.Start();
            // The camera settings button of the image controls, handled as the main window does.
            RENLALIO.Controls.CameraControls.UCImageControlMin controls = new RENLALIO.Controls.CameraControls.UCImageControlMin();
            DialogResult r = DialogResult.None;
            controls.CameraSettings += s => r = cam.SetupDialog();
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(controls.Controls.Find("cmdConfig", true)[0], new object[] { EventArgs.Empty });
            Assert.AreEqual(DialogResult.OK, r);
            FloatImage img = Shoot();
            Assert.AreEqual(752, img.Width);
            Assert.AreEqual(582, img.Height);
        }

        [Test]
        public void MasterDarkFromFileIsSubtracted()
        {
            // As the main window makes it: nine frames averaged, saved as MDark.TIF, read back, applied.
            FloatImage dark = new FloatImage(cam.Width, cam.Height, cam.Channels);
            for (int i = 0; i < 9; i++) dark.Add(Shoot());
            dark.Divide(9);
            string file = Path.Combine(Path.GetTempPath(), "MDark.TIF");
            ImageIO.Save(file, dark);
            cam.MasterDark = ImageIO.Open(file);
            FloatImage img = Shoot();
            img.GetInfo();
            float before = img.Mean[0];
            cam.ApplyMasterDark = true;
            img = Shoot();
            img.GetInfo();
            Assert.Less(img.Mean[0], before / 2, "before " + before);
        }
    }
}
