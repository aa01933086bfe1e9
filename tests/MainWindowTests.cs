/*
 * Runs MainWindow's Load against a fresh database written into the executable's directory, where
 * Load looks for it. It then checks what the window shows and how its controls react. A WinForms
 * Timer closes modal forms while Show runs, because a modal box's message loop still delivers the
 * ticks. Private controls are reached by reflection through the Items helper and
 * DataDialogsTests.Field. The fixture is NonParallelizable because every test shares that database
 * file and Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using NUnit.Framework;
using RENLALIO.Database.Interfaces;

namespace MisaLix.Tests
{
    // The program's start: MainWindow's Load on a database made from the shipped script, beside the
    // executable, where Load looks for it. Every box that opens meanwhile is noted and closed.
    [TestFixture, NonParallelizable]
    public class MainWindowTests
    {
        /// <summary>
        /// Fetches the private ToolStripComboBox field by name and joins its items with "|", so a
        /// substring check finds one entry. A wrong field name makes GetField return null and the
        /// call throw.
        /// </summary>
        static string Items(MainWindow w, string combo) =>
            string.Join("|", ((ToolStripComboBox)typeof(MainWindow).GetField(combo, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w)).Items.Cast<object>());

        [Test]
        public void LoadShowsSitesScopesAndCamerasWithoutAnErrorBox()
        {
            TestDb.Create(Path.GetDirectoryName(Application.ExecutablePath));
            var boxes = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the open modal forms first, because closing a form while
                // enumerating OpenForms would change the collection underneath the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Only message boxes are recorded; any other modal form is closed without a
                    // note.
                    if (f.GetType().Name.Contains("MessageBox"))
                        boxes.Add(f.Text);
                    f.Close();
                }
            };
            timer.Start();
            using (var w = new MainWindow())
            {
                w.Show();
                // Show returns after Load, so the timer is stopped before anything is asserted.
                timer.Stop();
                CollectionAssert.IsEmpty(boxes);
                StringAssert.Contains("Observatorio por defecto", Items(w, "actualSite"));
                StringAssert.Contains("Garnenor VISAC", Items(w, "actualScope"));
                StringAssert.Contains("SimCam", Items(w, "actualCamera"));
            }
        }

        // The telescope panel's target fields give back the declination they are set to (to the second).
        [Test]
        public void ScopeTargetKeepsTheDeclinationItIsGiven()
        {
            var panel = new RENLALIO.Controls.ScopeControls.UCScopeTarget();
            foreach (double dc in new[] { -0.5, -0.005, -10.99999, 90 })
            {
                panel.Target = new RENLALIO.ValsaRio.Astro.EquatorialCoords(5, dc);
                // The expected value is whole arc seconds: -10.99999 gives -39599.964, which
                // rounds to -39600, so the panel must report exactly -11 degrees. The -0.5 and
                // -0.005 cases have a zero degree part, so their sign has to survive on its own.
                Assert.AreEqual(Math.Round(dc * 3600), panel.Target.Declination * 3600, 1e-6, "set to " + dc);
            }
        }

        // The window after its Load, on the database beside the executable; boxes opening meanwhile are closed.
        static MainWindow Loaded()
        {
            // Unlike the first test, boxes are only closed, not recorded. The caller owns the
            // returned window and must dispose it.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
            timer.Start();
            var w = new MainWindow();
            w.Show();
            timer.Stop();
            return w;
        }

        [Test]
        public void ToolbarSiteSwitchKeepsEachSitesComment()
        {
            // The database handle is kept so the stored sites can be read back after the window is
            // gone.
            var db = DatabaseTests.Create(Path.GetDirectoryName(Application.ExecutablePath));
            Assert.AreEqual(eStatusDB.Success, db.addSite("Cerro", 37.5, 3.25, 900, 12, 990, "huerto de Ana"));
            using (var w = Loaded())
            {
                var site = DataDialogsTests.Field<ToolStripComboBox>(w, "actualSite");
                // Switching from the default site to the new one must not copy one site's comment
                // onto the other.
                site.SelectedItem = "Observatorio por defecto";
                site.SelectedItem = "Cerro";
            }
            // The same ref variables serve both reads; only the two comment strings are checked.
            double lat = 0, lon = 0;
            int alt = 0, temp = 0, press = 0;
            string cerro = null, byDefault = null;
            db.getSite("Cerro", ref lat, ref lon, ref alt, ref temp, ref press, ref cerro);
            db.getSite("Observatorio por defecto", ref lat, ref lon, ref alt, ref temp, ref press, ref byDefault);
            Assert.AreEqual(new[] { "huerto de Ana", "" }, new[] { cerro, byDefault });
        }

        [Test]
        public void FramesStayStackedWhileStackIsTicked()
        {
            TestDb.Create(Path.GetDirectoryName(Application.ExecutablePath));
            using (var w = Loaded())
            {
                var cam = DataDialogsTests.Field<RENLALIO.Camera.Camera>(w, "guidercam");
                var means = new List<float>();
                // Each finished frame of the guider camera adds the mean of its plane 0; GetInfo
                // is called before Mean is read.
                cam.ImgReadyEvent += s => { var img = cam.GetFrame(); img.GetInfo(); means.Add(img.Mean[0]); };
                // Pumps window messages for up to 20 s until n means exist. A timeout does not
                // fail here; it surfaces through the assertions.
                Action<int> frames = n => { var end = DateTime.Now.AddSeconds(20); while (means.Count < n && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); } };
                frames(2);
                float single = means.Last();
                // The user picks Sum of 3 and ticks Stack.
                var controls = DataDialogsTests.Field<object>(w, "ucImageControl");
                DataDialogsTests.Field<ComboBox>(controls, "cStackMethod").SelectedIndex = 1;
                DataDialogsTests.Field<NumericUpDown>(controls, "TStackNum").Value = 3;
                DataDialogsTests.Field<CheckBox>(controls, "chkStack").Checked = true;
                // Clearing keeps only frames that arrive after the settings change.
                means.Clear();
                frames(5);
                // The first one may have been read before the tick; every later one is a sum.
                Assert.That(means.Skip(1), Has.All.GreaterThan(2 * single), "means " + string.Join(" ", means) + " single " + single);
            }
        }
    }
}
