using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;

namespace MisaLix.Tests
{
    /// <summary>
    /// The mount drivers through Scope against the mount stand-in (stubs/mount/mountsim.py), which
    /// serves LX200 and DA1 on ptys and Gemini and StarBook over HTTP, all moving one simulated
    /// mount. Its position is read back through its StarBook status page. The serial drivers need
    /// the test host started with LD_PRELOAD naming stubs/mount/libptyshim.so.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class MountTests
    {
        const string Lx200Port = "/dev/ttyUSB90", Da1Port = "/dev/ttyUSB91";
        // The configuration files the drivers read next to the executable, named as they name them.
        static readonly string ExeDir = Path.GetDirectoryName(Application.ExecutablePath);
        Process sim;
        string log;
        int geminiPort, starbookPort;
        Scope lx200;

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        [OneTimeSetUp]
        public void StartStandIn()
        {
            log = Path.GetTempFileName();
            geminiPort = FreePort();
            starbookPort = FreePort();
            // Its site is the default observatory (28.32 N, 16.42 W); the stand-in takes east positive.
            sim = Process.Start(new ProcessStartInfo("python3", "stubs/mount/mountsim.py --pty lx200:" + Lx200Port +
                " --pty da1:" + Da1Port + " --gemini-http " + geminiPort + " --starbook-http " + starbookPort +
                " --log " + log + " --site 28.316944,-16.420278 --slew-secs 1")
            { WorkingDirectory = WebSim.Root, UseShellExecute = false, RedirectStandardOutput = true });
            for (int n = 0; n < 4; n++)
                Assert.IsNotNull(sim.StandardOutput.ReadLine(), "mount stand-in did not start");
        }

        [OneTimeTearDown]
        public void StopStandIn()
        {
            if (lx200 != null) lx200.Disconnect();
            sim.Kill();
            sim.WaitForExit();
            File.Delete(Lx200Port);
            File.Delete(Da1Port);
            File.Delete(log);
            File.Delete(ExeDir + "\\scope.log");
        }

        static double Lst()
        {
            var ct = new CoordsTime();
            return ct.SideralTime(ct.JulianDay());
        }

        /// <summary>
        /// Position of the simulated mount: "RA=[-]D+MM.MM&amp;DEC=[-]D+MM.MM&amp;...".
        /// </summary>
        double[] StandIn()
        {
            string page = new WebClient().DownloadString("http://127.0.0.1:" + starbookPort + "/GETSTATUS");
            return page.Split(new[] { "<!--", "&" }, StringSplitOptions.None).Skip(1).Take(2).Select(kv =>
            {
                string[] p = kv.Substring(kv.IndexOf('=') + 1).Split('+');
                double v = Math.Abs(double.Parse(p[0], CultureInfo.InvariantCulture)) + double.Parse(p[1], CultureInfo.InvariantCulture) / 60.0;
                return p[0].StartsWith("-") ? -v : v;
            }).ToArray();
        }

        void AssertStandInReaches(double ra, double dec, double tolRa, double tolDec, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            for (double[] p = StandIn(); ; p = StandIn())
            {
                if (Math.Abs(PointingModelTests.RaDiff(p[0], ra)) < tolRa && Math.Abs(p[1] - dec) < tolDec) return;
                if (DateTime.Now > end) Assert.Fail("mount at " + p[0] + " " + p[1] + ", expected " + ra + " " + dec);
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Without the shim SerialPort cannot open a pty, and the serial drivers would open their
        /// settings dialog.
        /// </summary>
        static void RequireShim()
        {
            Assert.That(File.ReadAllText("/proc/self/maps"), Does.Contain("libptyshim"), "run the tests with LD_PRELOAD=libptyshim.so");
        }

        static Scope Connect(eDriverType driver, string port)
        {
            var s = new Scope { Driver = driver, Port = port };
            s.Connect();
            Assert.IsTrue(s.IsConnected);
            return s;
        }

        Scope Lx200()
        {
            RequireShim();
            return lx200 ?? (lx200 = Connect(eDriverType.lx200, Lx200Port));
        }

        [Test]
        public void Lx200SyncSetsTheMountPosition()
        {
            double ra = Lst(), dec = 35;
            Assert.IsTrue(Lx200().Sync(ra, dec));
            AssertStandInReaches(ra, dec, 0.002, 0.02, 2);
        }

        [Test]
        public void Lx200GoToSlewsTheMount()
        {
            double ra = (Lst() + 0.3) % 24, dec = 20;
            Assert.IsTrue(Lx200().GoTo(ra, dec));
            AssertStandInReaches(ra, dec, 0.002, 0.02, 5);
        }

        [Test]
        public void GoToBelowTheHorizonIsRefused()
        {
            Scope s = Lx200();
            double ra = Lst();
            s.Sync(ra, 40);
            Assert.IsFalse(s.GoTo(ra, -80));
            StringAssert.Contains("Couldn't slew, Object below horizon", File.ReadAllText(ExeDir + "\\scope.log"));
            Thread.Sleep(1500);
            AssertStandInReaches(ra, 40, 0.002, 0.02, 0);
        }

        [Test]
        public void GuidePulseThroughTheScopeReachesTheMount()
        {
            GuiderInterface g = Lx200();
            g.PulseGuide(ePulseDir.West, 300);
            AssertPulseLogged(" lx200 W ");
        }

        // Waits up to 3 s for the stand-in's log line of a pulse, e.g. " lx200 W ", and checks
        // that it lasted the 300 ms sent.
        void AssertPulseLogged(string pulse)
        {
            string line = null;
            for (int n = 0; n < 30 && line == null; n++, Thread.Sleep(100))
                line = File.ReadAllLines(log).FirstOrDefault(l => l.Contains(pulse));
            Assert.IsNotNull(line, "no pulse logged");
            Assert.That(int.Parse(line.Split(' ')[3]), Is.InRange(280, 450));
        }

        [Test]
        public void GoToWithPointingModelSendsTheCorrectedPosition()
        {
            Scope s = Lx200();
            double ra = Lst(), dec = 30;
            // The mount reported 0.1 h more R.A. and 1 degree less Dec than the star it pointed at.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4:yyyy-MM-ddTHH:mm:ssZ}\n",
                (ra + 0.1) % 24, dec - 1, ra, dec, DateTime.UtcNow));
            s.UsePointingModel = s.PointingModel.LoadPointigModel(file);
            File.Delete(file);
            Assert.IsTrue(s.UsePointingModel);
            try
            {
                double tra = (ra + 0.2) % 24;
                Assert.IsTrue(s.GoTo(tra, dec + 5));
                AssertStandInReaches(tra + 0.1, dec + 4, 0.002, 0.02, 5);
                Assert.AreEqual(tra, s.Target.RightAscension, 1e-9);
            }
            finally
            {
                s.UsePointingModel = false;
            }
        }

        [Test]
        public void Da1GoToAfterSyncMovesTheMount()
        {
            RequireShim();
            string cfg = ExeDir + "\\DA1.cfg";
            File.WriteAllText(cfg, "[Settings]\nda1GearTooth=140\nda1ARSpeed=MAX\nda1DCSpeed=MAX\nda1DesacelerationRamp=3\nda1ReadSpeed=30\nda1WriteSpeed=20\n");
            Scope s = Connect(eDriverType.da1, Da1Port);
            try
            {
                double[] p = StandIn();
                Assert.IsTrue(s.Sync(p[0], p[1]));
                double ra = (p[0] + 0.05) % 24, dec = p[1] - 1;
                Assert.IsTrue(s.GoTo(ra, dec));
                AssertStandInReaches(ra, dec, 0.01, 0.05, 60);
                // The R.A. post-correction follows the slew after a pause of about a second: wait
                // until the mount has stood still for 3 s. The engine reports a slew (and so takes
                // no other GoTo) for as long as the mount moves.
                var engine = DataDialogsTests.Field<eGo.DA1GOTOImp.DA1GotoImp>(DataDialogsTests.Field<object>(s, "scope"), "eGo");
                bool slewing = true, wasSlewing;
                DateTime still = DateTime.Now, end = still.AddSeconds(60);
                while (DateTime.Now - still < TimeSpan.FromSeconds(3) && DateTime.Now < end)
                {
                    double[] last = p;
                    wasSlewing = slewing;
                    Thread.Sleep(300);
                    slewing = engine.isSlewing;
                    p = StandIn();
                    if (last[0] == p[0] && last[1] == p[1]) continue;
                    still = DateTime.Now;
                    Assert.IsTrue(wasSlewing || slewing, "the mount moves while no slew is reported");
                }
                Assert.Less(DateTime.Now, end, "the mount keeps moving");
            }
            finally
            {
                s.Disconnect();
                File.Delete(cfg);
            }
        }

        [Test]
        public void Da1WithoutSerialLineTakesEachGoTo()
        {
            // The port named "test" runs the driver with no serial line; each GoTo is taken once
            // the one before has ended.
            Scope s = Connect(eDriverType.da1, "test");
            double ra = Lst(), r = 0, d = 0, st = 0, alt = 0, az = 0;
            DateTime ut = DateTime.Now;
            try
            {
                s.Sync(ra, 30);
                s.GoTo(ra, 40);
                Thread.Sleep(500);
                s.GoTo(ra, 50);
                s.GetScopeInfo(ref r, ref d, ref ut, ref st, ref alt, ref az);
                Assert.AreEqual(50, d, 1e-9);
            }
            finally
            {
                s.Disconnect();
                File.Delete(ExeDir + "\\DA1.cfg");
            }
        }

        // Connects the Gemini driver to the stand-in over HTTP, through a Gemini.cfg that is
        // removed again afterwards.
        void WithGeminiOverHttp(Action<Scope> use)
        {
            string cfg = ExeDir + "\\Gemini.cfg";
            File.WriteAllText(cfg, "[Settings]\nPort=ethernet\nIP=127.0.0.1:" + geminiPort + "\nSetSiteOnStartUp=False\nSetTimeOnStartUp=False\n");
            try
            {
                Scope s = Connect(eDriverType.Gemini, "ethernet");
                use(s);
                s.Disconnect();
            }
            finally
            {
                File.Delete(cfg);
            }
        }

        [Test]
        public void GeminiGoToOverHttpSlewsTheMount()
        {
            WithGeminiOverHttp(s =>
            {
                double ra = (Lst() - 0.4 + 24) % 24, dec = 25;
                Assert.IsTrue(s.GoTo(ra, dec));
                AssertStandInReaches(ra, dec, 0.002, 0.02, 5);
            });
        }

        [Test]
        public void GeminiGuidePulseOverHttpReachesTheMount()
        {
            WithGeminiOverHttp(s =>
            {
                s.PulseGuide(ePulseDir.North, 300);
                AssertPulseLogged(" gemini-http N ");
            });
        }

        [Test]
        public void StarBookGoToSlewsTheMount()
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey("Software\\StarBook.NET"))
                k.SetValue("IP", "127.0.0.1:" + starbookPort);
            try
            {
                Scope s = Connect(eDriverType.StarBook, "");
                double ra = (Lst() + 0.5) % 24, dec = 45;
                Assert.IsTrue(s.GoTo(ra, dec));
                AssertStandInReaches(ra, dec, 0.002, 0.02, 5);
                s.Disconnect();
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree("Software\\StarBook.NET");
            }
        }

        [Test]
        public void AscomGoToSlewsTheDriver()
        {
            // "ASCOM." alone, as the Telescope menu sets it, connects the driver the chooser gives.
            var s = new Scope { Driver = eDriverType.ascom, Description = "ASCOM." };
            s.Connect();
            Assert.IsTrue(s.IsConnected);
            Assert.AreEqual("ASCOM." + ASCOM.DriverAccess.Telescope.Choose(""), s.Description);
            double ra = (Lst() + 0.2) % 24, dec = 50, r = 0, d = 0, st = 0, alt = 0, az = 0;
            DateTime ut = DateTime.Now;
            Assert.IsTrue(s.GoTo(ra, dec));
            for (int n = 0; n < 200 && !(Math.Abs(PointingModelTests.RaDiff(r, ra)) < 0.002 && Math.Abs(d - dec) < 0.02); n++, Thread.Sleep(100))
                s.GetScopeInfo(ref r, ref d, ref ut, ref st, ref alt, ref az);
            Assert.AreEqual(0, PointingModelTests.RaDiff(r, ra), 0.002);
            Assert.AreEqual(dec, d, 0.02);
            s.Disconnect();
        }
    }
}
