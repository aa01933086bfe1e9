using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace MisaLix.Tests
{
    // The program's start: MainWindow's Load on a database made from the shipped script, beside the
    // executable, where Load looks for it. Every box that opens meanwhile is noted and closed.
    [TestFixture, NonParallelizable]
    public class MainWindowTests
    {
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
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                        boxes.Add(f.Text);
                    f.Close();
                }
            };
            timer.Start();
            using (var w = new MainWindow())
            {
                w.Show();
                timer.Stop();
                CollectionAssert.IsEmpty(boxes);
                StringAssert.Contains("Observatorio por defecto", Items(w, "actualSite"));
                StringAssert.Contains("Garnenor VISAC", Items(w, "actualScope"));
                StringAssert.Contains("SimCam", Items(w, "actualCamera"));
            }
        }
    }
}
