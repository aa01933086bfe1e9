/*
 * Tests the image panel by calling Control's protected mouse handlers through reflection on its
 * child controls and reading the results from its events: KeyPressed for the pad buttons,
 * CamCursorInfo for the cursor text and UserPickStar for a picked pixel. The picture tests load a
 * frame with SetImage and then ProccessImage before any mouse event. The last test renders a frame
 * through DrawReticle at zoom 2 and checks what lands at the centre of the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NUnit.Framework;
using RENLALIO.Controls.CameraControls;
using RENLALIO.Imaging;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio;

namespace MisaLix.Tests
{
    public class ImgContainerTests
    {
        [Test]
        public void PadButtonsSendTheirOwnDirection()
        {
            UCImgCOntainer box = new UCImgCOntainer();
            List<ePulseDir> sent = new List<ePulseDir>();
            box.KeyPressed += (s, dir) => sent.Add(dir);
            // OnMouseDown is protected, so reflection calls it on each button found by name,
            // searching nested controls, without the panel ever being shown.
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string b in new[] { "cmdN", "cmdS", "cmdE", "cmdW" })
                down.Invoke(box.Controls.Find(b, true)[0], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            // The expected order matches the press order, so a button that sends another button's
            // direction makes the lists differ.
            CollectionAssert.AreEqual(new[] { ePulseDir.North, ePulseDir.South, ePulseDir.East, ePulseDir.West }, sent);
        }

        [Test]
        public void CursorAtPictureCentreReadsFrameCentre()
        {
            // A frame smaller than the panel is stretched up to fill it.
            UCImgCOntainer box = new UCImgCOntainer();
            box.SetImage(new FloatImage(320, 240, 1));
            box.ProccessImage(1, 0, 0, 0, 1, false, false, true);
            string info = null;
            box.CamCursorInfo += (s, text) => info = text;
            Control pic = box.Controls.Find("PicImg", true)[0];
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pic, new object[] { new MouseEventArgs(MouseButtons.None, 0, pic.Width / 2, pic.Height / 2, 0) });
            // Captures the two signed decimals after "Screen (x, y):". The picture's centre must
            // read within 1.5 of (0, 0), and the message shows the full text.
            Match m = Regex.Match(info, @"Screen \(x, y\): \((-?[\d.]+), (-?[\d.]+)\)");
            Assert.AreEqual(0, double.Parse(m.Groups[1].Value), 1.5, info);
            Assert.AreEqual(0, double.Parse(m.Groups[2].Value), 1.5, info);
        }

        [Test]
        public void PickInFittedViewGivesTheFramePixelDrawnThere()
        {
            // At the main window's size the panel is taller than a 4:3 frame. The frame's pixel
            // (320, 400) is drawn at half the picture's width and 5/6 of its height.
            UCImgCOntainer box = new UCImgCOntainer { Size = new Size(770, 670) };
            box.SetImage(new FloatImage(640, 480, 1));
            box.ProccessImage(1, 0, 0, 0, 1, false, false, true);
            Point picked = Point.Empty;
            box.UserPickStar += (s, x, y) => picked = new Point(x, y);
            Control pic = box.Controls.Find("PicImg", true)[0];
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(pic, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pic.Width / 2, pic.Height * 5 / 6, 0) });
            Assert.AreEqual(320, picked.X, 2, "x");
            Assert.AreEqual(400, picked.Y, 2, "y");
        }

        [Test]
        public void ZoomCentresOnTheTarget()
        {
            UCImgCOntainer box = new UCImgCOntainer();
            box.ChangeShowMode(UCImgCOntainer.ShowMode.ScrollMode);
            box.ShowReticle = false;
            box.Zoom = 2;
            box.TargetTaked = true;
            box.Targets = new List<TargetPos> { new TargetPos(new PointF(500, 400), new PointF(500, 400), 3, 0) };
            using (Bitmap frame = new Bitmap(640, 480))
            {
                // The square covers pixels 490–509 and 390–409 around the target at (500, 400).
                // The view's centre pixel is therefore green only if zooming centres on that
                // target.
                using (Graphics g = Graphics.FromImage(frame)) g.FillRectangle(Brushes.Lime, 490, 390, 20, 20);
                using (Bitmap view = box.DrawReticle(frame))
                    Assert.Greater(view.GetPixel(view.Width / 2, view.Height / 2).G, 200);
            }
        }
    }
}
