/*
 * Sets up and checks the catalogue database, the observing site and scope records, object look-ups
 * and the saved program options. FirebirdLock runs once before any fixture in the namespace and
 * points the engine's FIREBIRD_LOCK at a folder of its own. DatabaseTests builds one database in a
 * temporary folder and shares it across all of its tests. Each test that adds a site, scope or
 * user object removes it again, so the other tests still see the shipped contents. Create is
 * internal and static so other test classes can build the same database in their own folders.
 */
using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;
using RENLALIO;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;

namespace MisaLix.Tests
{
    // Own lock folder for the whole run (the engine keeps the first one it sees): no other Firebird user
    // on the machine can hold up this run.
    [SetUpFixture]
    public class FirebirdLock
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no hyphens, so every run gets a different
        /// folder name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "misalix-fblock-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A SetUpFixture's OneTimeSetUp runs before any fixture in MisaLix.Tests, so the variable
        /// is set before the first database is opened.
        /// </summary>
        [OneTimeSetUp]
        public void Set() { Environment.SetEnvironmentVariable("FIREBIRD_LOCK", dir); }

        /// <summary>
        /// The Exists check keeps Directory.Delete from throwing if the folder was never created;
        /// true removes whatever the engine left inside it.
        /// </summary>
        [OneTimeTearDown]
        public void Remove() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
    }

    // A database made from the shipped script (copied beside the tests) in a temporary folder.
    public class DatabaseTests
    {
        /// <summary>
        /// Shared by every test in the fixture; its registry subfolder also goes away when the
        /// folder is removed.
        /// </summary>
        string dir;
        eqDatabase db;

        // The catalogue database in dir (for every test class that needs one).
        internal static eqDatabase Create(string dir)
        {
            // The constructor reports only through status, so it starts at an error value: if
            // nothing sets it to Success, the assertion fails.
            TestDb.Create(dir);
            eStatusDB status = eStatusDB.ConectionError;
            var db = new eqDatabase(dir + "\\misalix.db", ref status);   // the path as MainWindow builds it
            Assert.AreEqual(eStatusDB.Success, status);
            return db;
        }

        [OneTimeSetUp]
        public void CreateDatabase()
        {
            // A fresh folder per fixture, so repeated or concurrent runs never open each other's
            // database.
            dir = Path.Combine(Path.GetTempPath(), "misalix-dbtests-" + Guid.NewGuid().ToString("N"));
            db = Create(dir);
        }

        [OneTimeTearDown]
        public void RemoveDatabase()
        {
            // The recursive delete also removes the "registry" folder that FirebirdLock's
            // neighbour test FirstStartWritesOptionsThatTheNextStartReads creates in dir.
            Directory.Delete(dir, true);
        }

        [Test]
        public void ToolbarListsAndReadsTheDefaultSiteAndScope()
        {
            // The list methods fill an IList passed by ref, so ArrayList is used.
            IList sites = new ArrayList(), scopes = new ArrayList();
            Assert.AreEqual(eStatusDB.Success, db.getSiteList(ref sites));
            Assert.AreEqual(eStatusDB.Success, db.getScopeList(ref scopes));
            CollectionAssert.Contains(sites, "Observatorio por defecto");
            CollectionAssert.Contains(scopes, "Garnenor VISAC");
            int diameter = 0, focal = 0;
            string description = "";
            Assert.AreEqual(eStatusDB.Success, db.getScope("Garnenor VISAC", ref diameter, ref focal, ref description));
            // Comparing two arrays reports diameter and focal together when either one is wrong.
            Assert.AreEqual(new[] { 200, 1800 }, new[] { diameter, focal });
        }

        [Test]
        public void SiteRoundTrip()
        {
            double lat = 0, lon = 0;
            int alt = 0, temp = 0, press = 0;
            string description = "";
            // The accented letter here and the apostrophe in the update check that text comes back
            // unchanged through the database.
            Assert.AreEqual(eStatusDB.Success, db.addSite("Cerro", 37.5, 3.25, 900, 12, 990, "jardín"));
            Assert.AreEqual(eStatusDB.Success, db.getSite("Cerro", ref lat, ref lon, ref alt, ref temp, ref press, ref description));
            // Doubles are compared exactly, which works because 37.5, 3.25, -33.5 and -70.75 are
            // all exact in binary.
            Assert.AreEqual(new object[] { 37.5, 3.25, 900, 12, 990, "jardín" }, new object[] { lat, lon, alt, temp, press, description });
            Assert.AreEqual(eStatusDB.Success, db.updateSite("Cerro", -33.5, -70.75, 2500, 5, 750, "it's moved"));
            // The status is not checked here; the values compared on the next line show whether
            // the update was read back.
            db.getSite("Cerro", ref lat, ref lon, ref alt, ref temp, ref press, ref description);
            Assert.AreEqual(new object[] { -33.5, -70.75, 2500, 5, 750, "it's moved" }, new object[] { lat, lon, alt, temp, press, description });
            Assert.AreEqual(eStatusDB.Success, db.deleteSite("Cerro"));
            // After deletion the site must be reported as ValueNotFound, not returned with the old
            // values.
            Assert.AreEqual(eStatusDB.ValueNotFound, db.getSite("Cerro", ref lat, ref lon, ref alt, ref temp, ref press, ref description));
        }

        [Test]
        public void ScopeDeletedThenAddedAgainKeepsOnlyTheNewValues()
        {
            int diameter = 0, focal = 0;
            string description = "";
            // Adding, deleting and re-adding the same name checks that the second add does not
            // return the values stored by the first.
            Assert.AreEqual(eStatusDB.Success, db.addScope("Refractor", 80, 600, ""));
            Assert.AreEqual(eStatusDB.Success, db.deleteScope("Refractor"));
            Assert.AreEqual(eStatusDB.Success, db.addScope("Refractor", 102, 714, ""));
            Assert.AreEqual(eStatusDB.Success, db.getScope("Refractor", ref diameter, ref focal, ref description));
            Assert.AreEqual(new[] { 102, 714 }, new[] { diameter, focal });
            // Removes the scope so other tests see only the shipped scopes; the status is not
            // checked.
            db.deleteScope("Refractor");
        }

        [Test]
        public void GotoFindsStarsByNameAndCommonName()
        {
            string name = "", common = "", info = "", type = "", constellation = "";
            double ar = 0, dc = 0, distance = 0;
            int sizeX = 0, sizeY = 0, visits = 0, tuples = 0;
            double[] magnitude = new double[2];
            string[] catalogs = null;
            // The lower-case common name "vega" must find the star stored as HR7001; the expected
            // tuples of 1 is a single match.
            Assert.AreEqual(eStatusDB.Success, db.getObjectInfo("vega", ref name, ref common, ref ar, ref dc, ref sizeX, ref sizeY,
                ref distance, ref visits, ref info, ref magnitude, ref catalogs, ref type, ref constellation, ref tuples, false));
            Assert.AreEqual(new object[] { "HR7001", "Vega", "Lyra", "Estrella", 0.03, 1 }, new object[] { name, common, constellation, type, magnitude[0], tuples });
            // A 0.1 h tolerance, because the right ascension is precessed to the current date and
            // changes from run to run.
            Assert.AreEqual(18.6, ar, 0.1);   // precessed from J2000 to today
            // Written with a space, "HR 5054" must still find the object that the double-star list
            // gives as HR5054.
            Assert.AreEqual(eStatusDB.Success, db.getObjectInfo("HR 5054", ref name, ref common, ref ar, ref dc, ref sizeX, ref sizeY,
                ref distance, ref visits, ref info, ref magnitude, ref catalogs, ref type, ref constellation, ref tuples, false));
            Assert.AreEqual(new object[] { "Mizar", "double star" }, new object[] { common, type });

            IList byName = new ArrayList(), byCommon = new ArrayList(), doubles = new ArrayList();
            // "hr700" is a lower-case prefix that must match HR7001 only; "Pol" must match the
            // common names Polaris and Pollux. AreEquivalent ignores their order.
            Assert.AreEqual(eStatusDB.Success, db.getObjectNameLikeList("hr700", ref byName));
            Assert.AreEqual(eStatusDB.Success, db.getObjectNameLikeList("Pol", ref byCommon));
            Assert.AreEqual(eStatusDB.Success, db.getObjectListFromCatalog("Estrellas dobles", ref doubles));
            CollectionAssert.AreEquivalent(new[] { "HR7001" }, byName);
            CollectionAssert.AreEquivalent(new[] { "Polaris", "Pollux" }, byCommon);
            CollectionAssert.AreEquivalent(new[] { "HR2891", "HR5054", "HR7417" }, doubles);
        }

        [Test]
        public void UnknownObjectIsNotFound()
        {
            string name = "";
            IList list = new ArrayList();
            // An unknown name gives ValueNotFound from both the single look-up and the list
            // look-up.
            Assert.AreEqual(eStatusDB.ValueNotFound, db.getObjectNameLikeByName("Nibiru", ref name));
            Assert.AreEqual(eStatusDB.ValueNotFound, db.getObjectNameLikeList("Nibiru", ref list));
        }

        [Test]
        public void UserObjectWithOneMagnitudeIsWrittenAndStarListStillReads()
        {
            // Writes a user object of magnitude 6.5, so getStars over 6.0–7.0 is expected to
            // return it first; Estrella holds the name and common name joined by a space.
            Assert.AreEqual(eStatusDB.Success, db.setUserObjectInfo("Test1", "Probe", 1.5, 20.0, 2000, 1, 1, 10.0, "", 6.5, "Estrella", "Taurus"));
            IList stars = new ArrayList();
            Assert.AreEqual(eStatusDB.Success, db.getStars(ref stars, 6.0, 7.0));
            Assert.AreEqual("Test1 Probe", ((Ephemerids.StarObject)stars[0]).Estrella);
            Assert.AreEqual(eStatusDB.Success, db.deleteUserObject("Test1"));
        }

        [Test]
        public void UserObjectRefusedWhileItsCatalogIsDeletedCanBeAddedOnceTheCatalogIsBack()
        {
            // With "User Catalog" deleted, a user object cannot be stored and QueryError is
            // returned.
            Assert.AreEqual(eStatusDB.Success, db.deleteUserCatalog("User Catalog"));
            Assert.AreEqual(eStatusDB.QueryError, db.setUserObjectInfo("Test2", "Probe", 1.5, 20.0, 2000, 1, 1, 10.0, "", 6.5, "Estrella", "Taurus"));
            // Restores the catalogue so that later user-object writes, including the one in the
            // test above, can succeed.
            db.addUserCatalog("User Catalog");
            Assert.AreEqual(eStatusDB.Success, db.setUserObjectInfo("Test2", "Probe", 1.5, 20.0, 2000, 1, 1, 10.0, "", 6.5, "Estrella", "Taurus"));
            db.deleteUserObject("Test2");
        }

        [Test]
        public void FirstStartWritesOptionsThatTheNextStartReads()
        {
            // Points Mono's registry emulation at a folder inside dir, so the options are written
            // there and are removed with it.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, "registry"));
            // With throwOnMissing set to false, nothing is thrown if the key is absent; removing
            // it makes the next constructor see a first start.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\MisaLix", false);
            // On a first start the options come from the database defaults: the default
            // observatory, its longitude 16.420278 and the 200 mm scope.
            var first = new ProgramOptions(ref db);
            Assert.AreEqual(new object[] { "Observatorio por defecto", 16.420278, 200 },
                new object[] { first.Observatory, first.observatoryLocation.ObsLongitude, first.ScopeDiameter });
            // 750 is saved and must come back as 750.0 from a second ProgramOptions; the other
            // values checked are the ones the first start wrote.
            first.GuideFrequency = 750;
            first.SaveOptions();
            var next = new ProgramOptions(ref db);
            Assert.AreEqual(new object[] { true, 750.0, "Garnenor VISAC", 1.0, "SimCam" },
                new object[] { next.showZENRILIO, next.GuideFrequency, next.ScopeName, next.FrmOpacity, next.GuideMode });
        }
    }
}
