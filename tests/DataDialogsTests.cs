/*
 * Tests the Data menu dialogs and the version check against a database that DatabaseTests.Create
 * makes in a new temporary directory for each test; teardown deletes that directory. The dialogs'
 * handlers and controls are non-public, so the tests reach them through the Call and Field
 * reflection helpers, and CameraTests uses Field as well. Handlers that open modal boxes are
 * paired with a 200 ms WinForms timer that closes the first modal form it finds, so the handler
 * call can return. Results are checked through the eqDatabase API or by querying the database file
 * over an embedded Firebird connection (ServerType=1).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using FirebirdSql.Data.FirebirdClient;
using NUnit.Framework;
using Ephemerids;
using RENLALIO;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;
using RENLALIO.ValsaRio.Astro;
using MisaLix.dialogs;

namespace MisaLix.Tests
{
    /// <summary>Data menu dialogs (their handlers reached by reflection) and the update check, over a new database.</summary>
    public class DataDialogsTests
    {
        string dir;
        eqDatabase db;

        [SetUp]
        public void CreateDatabase()
        {
            // The GUID in "N" form (32 hex digits, no dashes) gives each test its own directory,
            // so tests never share a database file.
            dir = Path.Combine(Path.GetTempPath(), "misalix-data-" + Guid.NewGuid().ToString("N"));
            db = DatabaseTests.Create(dir);
        }

        /// <summary>
        /// The recursive delete also removes files the tests write under dir, such as user.exc.
        /// </summary>
        [TearDown]
        public void RemoveDatabase() => Directory.Delete(dir, true);

        /// <summary>
        /// Finds a non-public instance method by name and invokes it; for a name that matches no
        /// method GetMethod returns null and Invoke then throws NullReferenceException. Event
        /// handlers are called with a null sender and EventArgs.Empty.
        /// </summary>
        internal static object Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// The cast to T throws InvalidCastException when the field holds another type, so T must
        /// match the designer control's type.
        /// </summary>
        internal static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// InnerText joins every text node under the root with no separator, so the export check
        /// compares the fields run together.
        /// </summary>
        static string Text(string file) { var d = new XmlDocument(); d.Load(file); return d.DocumentElement.InnerText; }

        [Test]
        public void UserCatalogExported()
        {
            // Made while User Catalog is empty: selecting an object shows message boxes.
            var form = new userObjects(ref db);
            Assert.AreEqual(eStatusDB.Success, db.setUserObjectInfo("Mi doble", "Par del jardín", 5.5, 20.25, 2000, 3, 2, 120.5, "", 6.1, 7.3, "Estrella doble", "Ori"));
            db.setCatalogInfo("User Catalog", "Ana", "Objetos del jardín");
            db.addRoute("User Catalog", "Ana", "");
            // The escaped quote in the comment must come through to the exported text unchanged.
            db.addObjectToRoute("User Catalog", "Mi doble", "separación 2\"");
            string file = Path.Combine(dir, "user.exc");
            Call(form, "exportCatalogTo", "User Catalog", file);
            // Title, author, comment, then each object's name and comment.
            Assert.AreEqual("User Catalog" + "Ana" + "Objetos del jardín" + "Mi doble" + "separación 2\"", Text(file));
            form.Dispose();
        }

        [Test]
        public void VariableStarKeepsItsTwoMagnitudes()
        {
            var form = new userObjects(ref db);
            form.Show();
            Field<ComboBox>(form, "comboBoxObjectType").SelectedItem = "variable star";
            Field<ComboBox>(form, "comboBoxObjectList").Text = "chi Cyg";
            Field<NumericUpDown>(form, "ARh").Value = 19;
            Field<NumericUpDown>(form, "DCg").Value = 32;
            Field<TextBox>(form, "queryMagnitudeA").Text = "3.3";
            Field<TextBox>(form, "queryMagnitudeB").Text = "14.2";
            // The box telling the object is in is closed as it opens.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { f.Close(); break; } };
            timer.Start();
            Call(form, "buttonInsertObject_Click", null, EventArgs.Empty);
            timer.Stop();
            form.Dispose();
            var magnitudes = new List<double>();
            using (var c = new FbConnection("ServerType=1;User=SYSDBA;Password=masterkey;Charset=NONE;Pooling=false;Database=" + Path.Combine(dir, "misalix.db")))
            {
                c.Open();
                // ORDER BY makes the check independent of the order in which the two magnitude
                // rows were inserted.
                var read = new FbCommand("SELECT Magnitud FROM Magnitudes WHERE nombreObjeto = 'chi Cyg' ORDER BY Magnitud", c).ExecuteReader();
                while (read.Read()) magnitudes.Add(read.GetDouble(0));
            }
            // The tolerance absorbs rounding of the stored magnitudes.
            Assert.That(magnitudes, Is.EqualTo(new[] { 3.3, 14.2 }).Within(1e-5));
        }

        [Test]
        public void UserObjectJustSouthOfTheEquatorKeepsItsSign()
        {
            // A declination of -0.5 has 0 whole degrees, so the south sign cannot be shown on the
            // degrees field and has to be carried by the minutes.
            Assert.AreEqual(eStatusDB.Success, db.setUserObjectInfo("Sur", "", 5.5, -0.5, 2000, 3, 2, 120.5, "", 6.1, 6.1, "Estrella doble", "Ori"));
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { f.Close(); break; } };
            timer.Start();
            // The timer is started before Show, so modal boxes raised while the form loads or an
            // object is picked are closed as well.
            var form = new userObjects(ref db);
            form.Show();
            // Picked, it shows 0° and some minutes south (precessed to date); set to 0° -30' 30" and
            // inserted under a new name, it is stored as -0.5083.
            Field<ComboBox>(form, "comboBoxObjectList").Text = "Sur";
            Call(form, "comboBoxObjectList_SelectedValueChanged", null, EventArgs.Empty);
            Assert.AreEqual(0m, Field<NumericUpDown>(form, "DCg").Value);
            // DCg is 0, so a minutes value below -25 is what shows the object is still south after
            // precession.
            Assert.Less(Field<NumericUpDown>(form, "DCm").Value, -25m);
            Field<NumericUpDown>(form, "DCm").Value = -30;
            Field<NumericUpDown>(form, "DCs").Value = 30;
            Field<ComboBox>(form, "comboBoxObjectList").Text = "Sur 2";
            Call(form, "buttonInsertObject_Click", null, EventArgs.Empty);
            timer.Stop();
            form.Dispose();
            using (var c = new FbConnection("ServerType=1;User=SYSDBA;Password=masterkey;Charset=NONE;Pooling=false;Database=" + Path.Combine(dir, "misalix.db")))
            {
                c.Open();
                // Worked value: 0° -30' 30" is -(30/60 + 30/3600) = -0.5083 degrees.
                Assert.That(Convert.ToDouble(new FbCommand("SELECT DC FROM Objetos WHERE nombreObjeto = 'Sur 2'", c).ExecuteScalar()), Is.EqualTo(-0.5 - 30 / 3600.0).Within(1e-5));
            }
        }

        [Test]
        public void OrbitalElementsImportedComputedAndSentAsTarget()
        {
            var options = new ProgramOptions(ref db);
            // Tokyo (longitude positive to the west), where Encke is high on 1990 October 6.0 UT.
            options.observatoryLocation = new ObservatoryLocation { ObsLatitude = 35.68, ObsLongitude = -139.69 };
            var dlg = new dlgOrbitalElements { ConfigOptions = options, Database = db };
            StarObject target = null;
            dlg.UserTargetChanged += (s, t) => target = t;
            dlg.Show();
            // Both catalogues are first loaded from local files held in WebSim.Files.
            Call(dlg, "ProcessCometData", false, Path.Combine(WebSim.Files, "Soft00Cmt.txt"));
            Call(dlg, "ProcessAsteroidData", false, Path.Combine(WebSim.Files, "MPCORB.DAT"));
            // Ceres and Encke are deleted first, so finding them afterwards shows that the web
            // handlers, served by WebSim while it is in scope, stored them again.
            Assert.AreEqual(eStatusDB.Success, db.DeleteSolarSysObject("Ceres"));
            Assert.AreEqual(eStatusDB.Success, db.DeleteSolarSysObject("2P/Encke"));
            using (new WebSim())
            {
                Call(dlg, "cmdCometWeb_Click", null, EventArgs.Empty);
                Call(dlg, "cmdAsteroidWeb_Click", null, EventArgs.Empty);
            }
            TCometData eph = new TCometData();
            OrbitalElements orbit = new OrbitalElements();
            Assert.AreEqual(eStatusDB.Success, db.GetSolarSysObject("Ceres", ref eph, ref orbit));
            Assert.AreEqual(2.7691652, orbit.a, 1e-9);
            Assert.AreEqual(eStatusDB.Success, db.GetSolarSysObject("C/2023 P1 (Nishimura)", ref eph, ref orbit));

            Field<TextBox>(dlg, "TId").Text = "2P/Encke";
            Call(dlg, "cmdFind_Click", null, EventArgs.Empty);
            Field<DateTimePicker>(dlg, "dtDate").Value = new DateTime(1990, 10, 6, 0, 0, 0);
            // cmdCalc works from the elements shown after cmdFind, at the date set in dtDate.
            Call(dlg, "cmdCalc_Click", null, EventArgs.Empty); // the elements as shown
            Call(dlg, "cmdScopeCoord_Click", null, EventArgs.Empty);
            dlg.Close();
            // J2000 place of Encke on 1990 October 6.0 (Meeus, example 33.b); of date differs by the precession.
            Assert.NotNull(target);
            // AR is in hours, so degrees are divided by 15; the tolerance of 1/900 hour is 4
            // seconds of time, which is 1' of angle. The DC tolerance of 1/60 degree is also 1'.
            Assert.AreEqual(158.558965 / 15.0, target.AR, 1.0 / 900); // 1'
            Assert.AreEqual(19.158496, target.DC, 1.0 / 60);
            // A difference of more than 20 seconds of time shows that DateAR holds the place
            // precessed to date, not the J2000 value.
            Assert.Greater(Math.Abs(target.DateAR - target.AR), 20.0 / 3600);
        }

        [Test]
        public void NewerVersionIsOfferedAndItsSetupDownloaded()
        {
            var options = new ProgramOptions(ref db);
            string url = "", msg = "", version = "";
            int length = 0;
            // WebSim is given the version string that CheckVersion is expected to report as newer.
            using (new WebSim("V2.4.0"))
            {
                Assert.IsTrue(options.CheckVersion(ref url, ref msg, ref version, ref length));
                var download = new DownLoad { Uri = url, Version = version, Length = length, LabelDownload = "" };
                Assert.AreEqual(DialogResult.OK, download.ShowDialog());
                // Equal bytes show that the downloaded setup was written to Path2Setup exactly as
                // it was served.
                Assert.AreEqual(File.ReadAllBytes(Path.Combine(WebSim.Files, "MisaLixSetup.sh")), File.ReadAllBytes(download.Path2Setup));
            }
            Assert.AreEqual("V2.4.0", version);
            Assert.AreEqual("http://updates.example/projects/MisaLixSetup.sh", url);
            // The reported length must equal the served file's size on disk.
            Assert.AreEqual(new FileInfo(Path.Combine(WebSim.Files, "MisaLixSetup.sh")).Length, length);
        }
    }
}
