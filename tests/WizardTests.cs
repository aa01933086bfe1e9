/*
 * The setup wizard runs against a database made from the shipped script, with its options kept in
 * a registry inside a temporary folder. A helper opens the wizard, picks English, passes the
 * observatory page and returns the telescope page. Finishing must persist what the pages chose and
 * raise exactly one opacity event. Cancelling or closing the window must leave the driver, guider
 * and language as they were before.
 */
using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;
using RENLALIO;
using RENLALIO.Database;
using RENLALIO.Devices;
using RENLALIO.Zenrilio;

namespace MisaLix.Tests
{
    // The wizard on a database made from the shipped script, its options in a temporary registry.
    public class WizardTests
    {
        string dir;
        eqDatabase db;
        Devices devices;

        [OneTimeSetUp]
        public void Open()
        {
            dir = Path.Combine(Path.GetTempPath(), "misalix-wizard-" + Guid.NewGuid().ToString("N"));
            // This is set before any options are read or saved, so the registry is created under
            // the temporary folder and removed with it in teardown.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            db = DatabaseTests.Create(dir);
            devices = new Devices();
        }

        [OneTimeTearDown]
        public void Close()
        {
            // The devices and the database connection are released before the folder is deleted,
            // since it holds the database file.
            devices.Dispose();
            db.Disconnect();
            Directory.Delete(dir, true);
        }

        static T Find<T>(Control c, string name) where T : Control
        {
            // The search is recursive through nested containers. A missing name makes the [0]
            // index throw instead of returning null.
            return (T)c.Controls.Find(name, true)[0];
        }

        // Opens the wizard as File > ZENRILIO does and goes on to the telescope page.
        EQAZenrilioContainer OpenAtTelescopePage(ProgramOptions options, out EQAZenrilioTelescopeRelated telescope)
        {
            var wizard = new EQAZenrilioContainer { ConfigOptions = options, DataBase = db, devices = devices };
            wizard.Show();
            Find<ComboBox>(wizard, "comboBoxLang").SelectedItem = "English";
            Find<Button>(wizard, "next").PerformClick();
            // The observatory page must list the default observatory that the script puts in the
            // database before the wizard moves on.
            Assert.Contains("Observatorio por defecto", (System.Collections.ICollection)Find<ComboBox>(wizard, "comboBoxNombre").DataSource);
            Find<Button>(wizard, "next").PerformClick();
            telescope = Find<EQAZenrilioTelescopeRelated>(wizard, "EQAZenrilioTelescopeRelated");
            return wizard;
        }

        [Test]
        public void OkKeepsWhatThePagesChose()
        {
            var options = new ProgramOptions(ref db);
            EQAZenrilioTelescopeRelated telescope;
            var wizard = OpenAtTelescopePage(options, out telescope);
            int opacityEvents = 0;
            wizard.UserChangeOpacity += () => opacityEvents++;
            // Index 1 selects the driver that is saved as "LX200", as the final assertion shows.
            telescope.comboControler.SelectedIndex = 1;
            telescope.comboGuideType.SelectedItem = "GPUSB";
            telescope.checkBoxAutoconnect.Checked = false;
            Find<Button>(wizard, "next").PerformClick();
            // A track value of 70 is saved as an opacity of 0.7. The counter expects exactly one
            // UserChangeOpacity event from the whole run.
            Find<TrackBar>(wizard, "trackOpacity").Value = 70;
            Find<Button>(wizard, "next").PerformClick();
            // A second "next" on the last page finishes the wizard with OK.
            Assert.AreEqual(DialogResult.OK, wizard.DialogResult);
            options.SaveOptions();
            // The options are saved and then reloaded into a fresh object, so the comparison
            // checks what was persisted rather than what is held in memory.
            var saved = new ProgramOptions(ref db);
            Assert.AreEqual(new object[] { "English", "LX200", "GPUSB", false, 0.7, 1 },
                new object[] { saved.Language, saved.ScopeDriver, saved.GuideMode, saved.ScopeAutoConnect, saved.FrmOpacity, opacityEvents });
        }

        [Test]
        public void CancelPutsBackTheDriverGuiderAndLanguage()
        {
            var options = new ProgramOptions(ref db);
            // The values are snapshotted before the wizard opens, so the test can show that the
            // changes made on the pages were undone.
            object[] before = { options.Language, options.ScopeDriver, options.GuideMode, options.ScopeAutoConnect };
            EQAZenrilioTelescopeRelated telescope;
            var wizard = OpenAtTelescopePage(options, out telescope);
            telescope.comboControler.SelectedIndex = 2;
            telescope.comboGuideType.SelectedItem = "GPINT-PT";
            telescope.checkBoxAutoconnect.Checked = !options.ScopeAutoConnect;
            Find<Button>(wizard, "cancel").PerformClick();
            Assert.AreEqual(DialogResult.Cancel, wizard.DialogResult);
            Assert.AreEqual(before, new object[] { options.Language, options.ScopeDriver, options.GuideMode, options.ScopeAutoConnect });
        }

        [Test]
        public void ClosingWithoutFinishingPutsBackTheOptions()
        {
            var options = new ProgramOptions(ref db);
            object[] before = { options.Language, options.ScopeDriver, options.GuideMode };
            EQAZenrilioTelescopeRelated telescope;
            var wizard = OpenAtTelescopePage(options, out telescope);
            telescope.comboControler.SelectedIndex = 2;
            telescope.comboGuideType.SelectedItem = "GPINT-PT";
            // Closing without finishing must restore the options just as Cancel does.
            wizard.Close();   // the title bar's close box
            Assert.AreEqual(before, new object[] { options.Language, options.ScopeDriver, options.GuideMode });
        }
    }
}
