/*
 * These tests share one catalogue database, created once in a temporary folder and deleted after
 * all of them. The sky chart is drawn and each white blob is traced back to a star. Routes are
 * created, edited, exported and imported, and the chart panel is checked for zone selection,
 * sidereal-time display and its date across a timer tick. The GoTo panel is checked for plan
 * comments, catalogue and of-date coordinates, and double-star separation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using Ephemerids;
using NUnit.Framework;
using RENLALIO;
using RENLALIO.Controls;
using RENLALIO.Controls.dialogs;
using RENLALIO.Database;
using RENLALIO.Database.Interfaces;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;

namespace MisaLix.Tests
{
    public class ProjectionTests
    {
        string dir;
        /// <summary>
        /// The database is opened once and shared by every test here, so names used by one test
        /// (such as route names) must not collide with another's.
        /// </summary>
        eqDatabase db;

        [OneTimeSetUp]
        public void CreateDatabase()
        {
            dir = Path.Combine(Path.GetTempPath(), "misalix-chart-" + Guid.NewGuid().ToString("N"));
            db = DatabaseTests.Create(dir);
        }

        [OneTimeTearDown]
        public void RemoveDatabase()
        {
            Directory.Delete(dir, true);
        }

        // Near the north pole every star of positive declination is up, at any hour.
        [Test]
        public void EveryStarDrawnIsLocatedAtItsPixel()
        {
            var site = new ObservatoryLocation { ObsLatitude = 89.9, ObsLongitude = 0 };
            var chart = new Projection { Observatory = site, Database = db, ProjectionType = ProjectionType.Planisphaerium };
            // A fixed date (J2000.0) with the Moon below this horizon, so no star shares its pixels.
            double jd = 2451545.0;
            // At a latitude of 89.9 the chart at this fixed Julian day is expected to draw each
            // star above the horizon as a white blob of pixels.
            Bitmap bmp = chart.getGraph(jd, 400, 400, 1);

            var located = new List<string>();
            var seen = new bool[400, 400];
            // Each unvisited white pixel seeds a flood fill that marks its whole 4-connected blob
            // as seen. A blob is therefore located only once, however many pixels it covers.
            for (int x = 0; x < 400; x++)
                for (int y = 0; y < 400; y++)
                    if (!seen[x, y] && bmp.GetPixel(x, y).ToArgb() == Color.White.ToArgb())
                    {
                        // centre of the white blob
                        double sx = 0, sy = 0;
                        int n = 0;
                        var todo = new Stack<Point>();
                        todo.Push(new Point(x, y));
                        seen[x, y] = true;
                        while (todo.Count > 0)
                        {
                            Point p = todo.Pop();
                            // The running sums give the blob's centroid. For example, pixels
                            // (10,20), (11,20) and (12,20) give (33/3, 60/3) = (11, 20).
                            sx += p.X; sy += p.Y; n++;
                            foreach (var q in new[] { new Point(p.X + 1, p.Y), new Point(p.X - 1, p.Y), new Point(p.X, p.Y + 1), new Point(p.X, p.Y - 1) })
                                if (q.X >= 0 && q.Y >= 0 && q.X < 400 && q.Y < 400 && !seen[q.X, q.Y] && bmp.GetPixel(q.X, q.Y).ToArgb() == Color.White.ToArgb())
                                {
                                    seen[q.X, q.Y] = true;
                                    todo.Push(q);
                                }
                        }
                        var star = new StarObject();
                        string name = "";
                        // The rounded centroid must resolve to a non-empty name. The star object
                        // filled by reference must carry that same name, so the pixel and the
                        // located object agree.
                        Assert.AreNotEqual("", chart.LocateObject(jd, (int)Math.Round(sx / n), (int)Math.Round(sy / n), ref star, ref name));
                        Assert.AreEqual(name, star.Estrella);
                        located.Add(name);
                    }

            IList stars = new ArrayList();
            db.getStars(ref stars);
            var up = new List<string>();
            foreach (StarObject s in stars)
                if (s.DateDC > 0.5)
                    up.Add(s.Estrella);
            CollectionAssert.AreEquivalent(up, located);
        }

        [Test]
        public void RouteIsCreatedFilledAndDeleted()
        {
            IList routes = new ArrayList(), objects = new ArrayList();
            string comment = null;
            Assert.AreEqual(eStatusDB.Success, db.addRoute("Dobles", "yo", "noche de verano"));
            Assert.AreEqual(eStatusDB.Success, db.addObjectToRoute("Dobles", "HR7417", "amarilla y azul"));
            Assert.AreEqual(eStatusDB.Success, db.addObjectToRoute("Dobles", "HR5054", ""));
            Assert.AreEqual(eStatusDB.Success, db.setObjectRouteInfo("Dobles", "HR5054", "con Alcor"));
            // Deleting HR7417 after editing HR5054's comment checks that removing one object
            // leaves the other object and its new comment intact.
            Assert.AreEqual(eStatusDB.Success, db.delObjectFromRoute("Dobles", "HR7417"));
            db.getObjectListFromRoute("Dobles", ref objects);
            db.getObjectRouteInfo("Dobles", "HR5054", ref comment);
            CollectionAssert.AreEqual(new[] { "HR5054" }, objects);
            Assert.AreEqual("con Alcor", comment);

            Assert.AreEqual(eStatusDB.Success, db.delRoute("Dobles"));
            objects.Clear();
            db.getRoutes(ref routes);
            CollectionAssert.DoesNotContain(routes, "Dobles");
            // Once the route is deleted, asking for its objects reports ValueNotFound rather than
            // succeeding with an empty list.
            Assert.AreEqual(eStatusDB.ValueNotFound, db.getObjectListFromRoute("Dobles", ref objects));
        }

        [Test]
        public void RouteWithAnEmptyObjectCommentSurvivesExportAndImport()
        {
            Assert.AreEqual(eStatusDB.Success, db.addRoute("Vuelta", "yo", ""));
            // HR5054 is given an empty comment, which is the case the export and import must carry
            // through.
            db.addObjectToRoute("Vuelta", "HR5054", "");
            db.addObjectToRoute("Vuelta", "HR7417", "amarilla");
            string file = Path.Combine(dir, "vuelta.exr");
            var dlg = new loadRoutes(ref db);
            // The route is exported through the dialog object, deleted, and then imported back.
            // The import must recreate the route with both objects, including the one whose
            // comment is empty.
            DataDialogsTests.Call(dlg, "exportRouteTo", "Vuelta", file);
            db.delRoute("Vuelta");
            DataDialogsTests.Call(dlg, "importRouteFrom", file, "");
            IList objects = new ArrayList();
            db.getObjectListFromRoute("Vuelta", ref objects);
            CollectionAssert.AreEquivalent(new[] { "HR5054", "HR7417" }, objects);
        }

        [Test]
        public void EachAlignmentZoneShowsItsChart()
        {
            var zones = new[] { eStarRegion.East, eStarRegion.West, eStarRegion.Meridian, eStarRegion.Pole, eStarRegion.None };
            // The two arrays pair up by index: East shows HA18, West shows HA6, Meridian, Pole and
            // None show Meridian, Polar and the planisphere.
            var types = new[] { ProjectionType.HA18, ProjectionType.HA6, ProjectionType.Meridian, ProjectionType.Polar, ProjectionType.Planisphaerium };
            var panel = new UCProjection { SkyChart = new Projection { Database = db } };
            // LoadData runs before any zone is requested, so each request works on a panel that
            // already has data.
            panel.LoadData(DateTime.UtcNow);
            for (int i = 0; i < zones.Length; i++)
            {
                panel.RequestZone(zones[i]);
                Assert.AreEqual(types[i], panel.SkyChart.ProjectionType);
            }
        }

        // Meeus, Astronomical Algorithms, example 12.b: on 1987 April 10 at 19h21m00s UT the mean
        // sidereal time at Greenwich is 8h34m57.1s, so 9h34m57s at 15°E (longitude counts west).
        [Test]
        public void ChartShowsTheSiderealTimeOfTheSiteFromTheStart()
        {
            // Longitude counts west, so -15 places the site at 15°E, one hour ahead of Greenwich
            // in sidereal time.
            var site = new ObservatoryLocation { ObsLatitude = 45.5, ObsLongitude = -15 };
            var panel = new UCProjection { SkyChart = new Projection { Observatory = site, Database = db } };
            panel.LoadData(new DateTime(1987, 4, 10, 19, 21, 0, DateTimeKind.Utc));
            // The label shows hours and minutes only. 9h34m57s is therefore expected as "09h34m",
            // with the seconds dropped rather than rounded up.
            Assert.AreEqual("09h34m", DataDialogsTests.Field<System.Windows.Forms.Label>(panel, "lHS").Text);
        }

        [Test]
        public void AFutureChartDateSurvivesTheClockTick()
        {
            var panel = new UCProjection { SkyChart = new Projection { Observatory = new ObservatoryLocation(), Database = db } };
            DateTime later = DateTime.UtcNow.AddDays(3);
            panel.LoadData(later);
            // The clock tick is fired directly with a null sender. dateChart must keep the future
            // date it was given rather than be reset to the current time.
            DataDialogsTests.Call(panel, "timer1_Tick", null, EventArgs.Empty);
            Assert.AreEqual(later, panel.dateChart);
        }

        // An object added to a plan by its common name shows its plan comment when the GoTo tab,
        // following that plan, finds it.
        [Test]
        public void PlanCommentShowsOnTheGotoTab()
        {
            Assert.AreEqual(eStatusDB.Success, db.addRoute("Verano", "yo", ""));
            // The plan's object box holds the common name, not a catalogue identifier, so adding
            // it relies on the name being resolved.
            var box = new System.Windows.Forms.ComboBox { Text = "Vega" };
            var plan = new planificator(ref db, ref box);
            DataDialogsTests.Field<System.Windows.Forms.ListBox>(plan, "routesList").SelectedItem = "Verano";
            DataDialogsTests.Field<System.Windows.Forms.TextBox>(plan, "objectComment").Text = "junto a la Lira";
            DataDialogsTests.Call(plan, "addObject_Click", null, EventArgs.Empty);

            var options = GuidingTests.Options();
            options.observatoryLocation = new ObservatoryLocation();
            var goTo = new UCGoto { DataBase = db, Options = options, Messages = new RENLALIO.i18n.MessageServer(),
                SkyChart = new Projection { Observatory = options.observatoryLocation, Database = db }, ScopeTarget = new EquatorialCoords(18.6, 38.8) };
            // The current route name is a private field, so it is set by reflection to make the
            // search follow the "Verano" plan.
            typeof(UCGoto).GetField("actualRouteName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(goTo, "Verano");
            DataDialogsTests.Field<System.Windows.Forms.RadioButton>(goTo, "planifiedRoute").Checked = true;
            goTo.objeto.Text = "Vega";
            DataDialogsTests.Call(goTo, "buscar_Click", null, EventArgs.Empty);
            // The comment entered when the object was added to the plan appears in the GoTo
            // panel's extra-information box for the same object.
            Assert.AreEqual("junto a la Lira", DataDialogsTests.Field<System.Windows.Forms.TextBox>(goTo, "queryAditionalInfo").Text);
        }

        // The GoTo panel (at a site by the north pole) after a search for name.
        UCGoto Search(string name, UserTarget tacked = null)
        {
            var options = GuidingTests.Options();
            // A latitude of 89.9 keeps every northern object above the horizon for any search.
            options.observatoryLocation = new ObservatoryLocation { ObsLatitude = 89.9 };
            var goTo = new UCGoto
            {
                DataBase = db, Options = options, Messages = new RENLALIO.i18n.MessageServer(),
                SkyChart = new Projection { Observatory = options.observatoryLocation, Database = db }, ScopeTarget = new EquatorialCoords(18.6, 38.8)
            };
            // A null handler adds no subscriber, so callers that pass no handler simply ignore the
            // tracked target.
            goTo.TargetTacked += tacked;
            goTo.objeto.Text = name;
            DataDialogsTests.Call(goTo, "buscar_Click", null, EventArgs.Empty);
            return goTo;
        }

        // The mount takes the catalogue (J2000) place or the place of date, as the options say.
        [Test]
        public void GotoSendsTheFoundObjectInJ2000AndOfDate()
        {
            StarObject target = null;
            Search("vega", (sender, t) => target = t);

            double ra = 0, dc = 0;
            // The expected place of date is the catalogue place precessed from J2000 (JD
            // 2451545.0) to the current Julian day. The four values are compared as a group within
            // 1e-4.
            new CoordsTime().Precession(2451545.0, new CoordsTime().JulianDay(), 18.61564, 38.7836, ref ra, ref dc);
            Assert.That(new[] { target.AR, target.DC, target.DateAR, target.DateDC }, Is.EqualTo(new[] { 18.61564, 38.7836, ra, dc }).Within(1e-4));
        }

        [Test]
        public void GotoShowsADoubleStarsSeparation()
        {
            // The separation box is found by a recursive control search, and its text must read
            // "14.4" for this double star.
            Assert.AreEqual("14.4", Search("Mizar").Controls.Find("querySeparation", true)[0].Text);
        }
    }
}
