/*
 * Drives MainWindow's private log readers, centring command and autoguider fields through
 * reflection, and tests PIDAutoguiding and Calc directly. The indexer reads and writes private
 * instance fields by name. Window fills those fields once, as the form's Load would, so one window
 * is shared by every test. Read writes sample lines to a temporary file and calls a named reader
 * on it. The tests then check the rows left in the drift measures (mediciones) and the pulse
 * measures (guidepulses). PulseLog stands in for a guide port and records every pulse it receives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using NUnit.Framework;
using RENLALIO;
using RENLALIO.Devices;
using RENLALIO.Telescope;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio;
using RENLALIO.ValsaRio.Astro;
using RENLALIO.ValsaRio.Projection;

namespace MisaLix.Tests
{
    /// <summary>
    /// The main window's readers of guiding logs (File > Open), each fed a sample in its format, and
    /// the PID autoguider's correction on a known drift.
    /// </summary>
    [TestFixture]
    public class GuidingTests
    {
        /// <summary>
        /// Selects private instance members. If a field or method name is wrong, GetField or
        /// GetMethod returns null and the next call throws a NullReferenceException, which fails
        /// the test.
        /// </summary>
        const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;
        MainWindow w;
        Devices devices;

        /// <summary>
        /// Reads or writes a MainWindow field named by string; the value is boxed, so callers cast
        /// it.
        /// </summary>
        object this[string field]
        {
            get => typeof(MainWindow).GetField(field, Own).GetValue(w);
            set => typeof(MainWindow).GetField(field, Own).SetValue(w, value);
        }
        Measures Drift => (Measures)this["mediciones"];
        Measures Pulses => (Measures)this["guidepulses"];

        /// <summary>
        /// GetUninitializedObject skips every constructor, so no database or registry is read; all
        /// fields start at zero, false or null, and each test sets only the values it needs.
        /// </summary>
        internal static ProgramOptions Options() => (ProgramOptions)FormatterServices.GetUninitializedObject(typeof(ProgramOptions));

        // The window as its Load leaves it for the readers: measures, options, autoguider, the
        // simulated camera, a mount, the decimal separator and a plate scale of 1.5"/px.
        [OneTimeSetUp]
        public void Window()
        {
            w = new MainWindow();
            var o = Options();
            // One PID object serves as both the autoguiding and the guiderCntrl field, as the
            // window uses them.
            var pid = new PIDAutoguiding { options = o };
            // Starts as null and is filled through the ref argument by GetCamera.
            var cam = default(RENLALIO.Camera.Camera);
            devices = new Devices();
            Assert.AreEqual(DevStatus.Ok, devices.GetCamera("SimCam", ref cam));
            this["options"] = o; this["autoguiding"] = pid; this["guiderCntrl"] = pid; this["guidercam"] = cam;
            this["mediciones"] = new Measures(); this["guidepulses"] = new Measures(); this["pixdrift"] = new Measures();
            // The plate scale of 1.5"/px converts pixel logs to arcseconds: in the K3CCDTools
            // sample, 2.00 px becomes 3.0" and -0.40 px becomes -0.6".
            this["scope"] = new Scope(); this["prj"] = new RCST(); this["ArcSecPerPixelX"] = 1.5;
            // The readers parse numbers using this field, which holds the current culture's
            // currency decimal separator.
            this["decimalSep"] = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
            this["Messages"] = new RENLALIO.i18n.MessageServer();
        }

        /// <summary>
        /// Disposing Devices releases the simulated camera opened in Window.
        /// </summary>
        [OneTimeTearDown]
        public void Close() { devices.Dispose(); w.Dispose(); }

        /// <summary>
        /// Gives back the reader's bool result. The finally block deletes the temporary file even
        /// when the reader throws; the exception reaches the test wrapped in a
        /// TargetInvocationException.
        /// </summary>
        bool Read(string reader, params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            object[] args = { path };
            try { return (bool)typeof(MainWindow).GetMethod(reader, Own).Invoke(w, args); }
            finally { File.Delete(path); }
        }

        /// <summary>
        /// Compares X, Y and T of row i within 1e-4 and names the row in the failure message.
        /// </summary>
        static void Row(Measures m, int i, double x, double y, double t) =>
            Assert.That(new[] { m.X(i), m.Y(i), m.T(i) }, Is.EqualTo(new[] { x, y, t }).Within(1e-4), "row " + i);

        [Test]
        public void ReadsItsOwnDat()
        {
            // As File > Save data writes a PID guiding run.
            Assert.IsTrue(Read("ReadMisaLix", "Guiding", "Guider;SimCam", "Controller;PID", "Axis;P;I;D;%",
                "AR;50.00;0.00;0.00;1.00", " - Dec;70.00;0.00;0.00;1.00", "Observatory;28º 19' 1\"N ;16º 25' 13\"O",
                "Telescope;C8;F2000;D200", "Camera;Sim;XSize(microns);5.60;YSize(microns);4.80", "Camera angle;30.00",
                "Star RA;5.5", "Star Dec;-5.25", "FWHM;2.50", "Hour angle;2h 10m 5s", "Start time;11/08/2024 21:30:05",
                "Duration (minutes);0.07", "dT;dAR;dDC;pulseAR;pulseDC",
                "0.00;0.00;0.00;0;0;0", "2.00;0.50;-0.40;0;0;0", "4.00;1.00;-0.80;50;-56;0"));
            // Header lines are applied to the window as well: star RA and Dec to the scope target,
            // the camera angle and the focal length to the options.
            var scope = (Scope)this["scope"];
            Assert.AreEqual(new[] { 5.5, -5.25 }, new[] { scope.Target.RightAscension, scope.Target.Declination });
            // The angle is kept in radians, so it is converted back to degrees to compare with the
            // 30.00 in the file.
            Assert.AreEqual(30.0, ((RENLALIO.Camera.Camera)this["guidercam"]).Angle * 180 / Math.PI, 1e-9);
            Assert.AreEqual(2000, ((ProgramOptions)this["options"]).ScopeFocalLenght);
            Assert.AreEqual(3, Drift.Count);
            Row(Drift, 2, 1.0, -0.8, 4.0);
            // Each pulse carries its own row's time.
            Row(Pulses, 2, 50, -56, 4.0);
        }

        [Test]
        public void ReadsK3CCDToolsInPixels()
        {
            // Frame 1 has Time 1.52 and RA/DEC in pixels, which are scaled by 1.5"/px into the
            // expected row.
            Assert.IsTrue(Read("ReadK3CCDTools", "\"Frame\",\"Time\",\"RA\",\"DEC\"",
                "\"0\",\"0\",\"0.00\",\"0.00\"", "\"1\",\"1.52\",\"2.00\",\"-0.40\""));
            // One row per data line, although the window's measures are shared across tests.
            Assert.AreEqual(2, Drift.Count);
            Row(Drift, 1, 3.0, -0.6, 1.52);
        }

        [Test]
        public void ReadsGuideMaster()
        {
            // GuideMaster values are taken as written: dRA and dDec as drift, RAcorr and DECcorr
            // as pulses, and the Time column as T.
            Assert.IsTrue(Read("ReadGuidemaster", "GuideMaster log", "Date-Time Time dRA dDec dTot RAcorr DECcorr X Y",
                "2008-11-08T21:30:05 0.0 0.12 -0.05 0.13 0 0 321.4 240.2",
                "2008-11-08T21:30:07 2.1 0.85 -0.31 0.90 120 -45 322.1 240.5"));
            Row(Drift, 1, 0.85, -0.31, 2.1);
            Row(Pulses, 1, 120, -45, 2.1);
        }

        [Test]
        public void ReadsPHDSessionsInPixels()
        {
            // Two guiding sessions of one log; the second one's times follow on from the first.
            string[] head = { "PHD Guide 1.13.0  -- 11/08/10 21:30:05", "Guiding begun", "lock 320.0 240.0, star 320.4 239.8, Min Motion 0.15",
                "Max RA dur 1000, Max DEC dur 1000, Star Mass delta thresh 0.50", "RA angle 0.12, rate 6.1234, aggr 1.00, hyst=0.10",
                "DEC angle 1.69, rate 6.0021, Dec mode 1, Algo 1, slopewt = 5.00",
                "Frame,Time,dx,dy,Theta,RADuration,RADistance,DECDuration,DECDistance,StarMass,ErrorCode" };
            // Row 2: RADistance -0.62 and DECDistance 0.35 times 1.5 give the expected drift
            // (-0.93, 0.525). The expected RA pulse of -101.2 is RADuration with RADistance's
            // sign.
            var log = new List<string>(head) { "1,1.520,0.40,-0.20,-0.5,65.3,0.40,0.0,-0.20,12345.00,0", "2,3.041,-0.62,0.31,2.7,101.2,-0.62,52.0,0.35,12290.00,0" };
            // The second session repeats the whole header before its own data line.
            log.AddRange(head);
            // The second session's time 1.498 is added to the first session's last time 3.041,
            // giving 4.539. Its distances 0.10 and 0.90 scale to 0.15 and 1.35.
            log.Add("1,1.498,0.10,0.90,1.5,0.0,0.10,150.0,0.90,12301.00,0");
            Assert.IsTrue(Read("ReadPHD", log.ToArray()));
            Assert.AreEqual(3, Drift.Count);
            Row(Drift, 1, -0.93, 0.525, 3.041);
            Row(Pulses, 1, -101.2, 52, 3.041);
            Row(Drift, 2, 0.15, 1.35, 4.539);
        }

        [Test]
        public void ReadsGuideDog()
        {
            // T is taken from the clock times: 17:33:41 minus 17:33:38 gives 3 s, and the drift
            // values are kept as written.
            Assert.IsTrue(Read("ReadGuideDog", "08/11/2008, 17:33:38, 6.57, -0.13", "08/11/2008, 17:33:41, 6.12, 0.25"));
            Row(Drift, 1, 6.12, 0.25, 3);
        }

        /// <summary>A guide port that keeps the pulses it is sent.</summary>
        class PulseLog : GuiderInterface
        {
            /// <summary>
            /// The single-duration overload stores its duration twice, so every entry has the same
            /// (direction, RA, Dec) shape.
            /// </summary>
            public readonly List<(ePulseDir dir, int ra, int dc)> Pulses = new List<(ePulseDir, int, int)>();
            /// <summary>
            /// Settable so that a test can make a port that reports it is not connected.
            /// </summary>
            public bool Connected = true;
            public bool IsConnected => Connected;
            public bool IsGuiding => false;
            public ePulseDir CurrentPulse => ePulseDir.None;
            public string Description => "log";
            public void Connect() { }
            public void Disconnect() { }
            public void StartGuider() { }
            public void StopGuider() { }
            public void PulseGuide(ePulseDir direction, int duration) => Pulses.Add((direction, duration, duration));
            public void PulseGuide(ePulseDir direction, int durationRA, int durationDC) => Pulses.Add((direction, durationRA, durationDC));
            public void Move(ePulseDir direction) { }
            public void ReleaseMove() { }
            public void SetGuideRates(eMoveRate rate) { }
        }

        [Test]
        public void CentreWithAGuidePortThatWillNotConnectLeavesGuidingAsItWas()
        {
            var cmp = new ImgComparer();
            cmp.InitTarget(10, 10);
            var o = (ProgramOptions)this["options"];
            o.GuideMaxPulseDec = 500;
            // One comparer target at (10, 10) and a port that will not connect; centring must then
            // leave the limits at 500 and keep cmdAction enabled.
            this["imgcomparer"] = cmp; this["guider"] = new PulseLog { Connected = false };
            typeof(MainWindow).GetMethod("cmdCenter_Click", Own).Invoke(w, new object[] { null, EventArgs.Empty });
            // Cleared so that later tests do not reach this port through the shared window.
            this["guider"] = null;
            Assert.AreEqual(500, o.GuideMaxPulseDec, "the centring limits are not set");
            Assert.IsTrue(((System.Windows.Forms.Button)this["cmdAction"]).Enabled, "Action can be pressed again");
        }

        [Test]
        public void CentreStoppedBeforeTheStarArrivesPutsBackTheGuideLimits()
        {
            var cmp = new ImgComparer();
            cmp.InitTarget(10, 10);
            var o = (ProgramOptions)this["options"];
            o.GuideMaxPulseDec = 500; o.GuideMaxPulseRA = 600; o.GuideReadLapse = 1000;
            this["imgcomparer"] = cmp; this["guider"] = new PulseLog();
            var center = typeof(MainWindow).GetMethod("cmdCenter_Click", Own);
            // The first click starts centring with its own limits; the second click, before the
            // star arrives, must restore 500, 600 and 1000.
            center.Invoke(w, new object[] { null, EventArgs.Empty });
            Assert.AreEqual(4000, o.GuideMaxPulseDec, "centring runs with its own limits");
            center.Invoke(w, new object[] { null, EventArgs.Empty });
            Assert.AreEqual(new[] { 500, 600, 1000.0 }, new[] { o.GuideMaxPulseDec, o.GuideMaxPulseRA, o.GuideReadLapse });
            // A King go-to-start stopped by hand is measured again.
            this["status"] = StatusEnum.KingGuiding2StartPoint; this["proccess"] = true;
            center.Invoke(w, new object[] { null, EventArgs.Empty });
            // Cleared afterwards, as in the test above, so the shared window keeps no port.
            this["guider"] = null;
            Assert.AreEqual(StatusEnum.KingMeasured, this["status"]);
        }

        [Test]
        public void PidCalibrationLetsGuidingStart()
        {
            var pid = new PIDAutoguiding { options = Options(), guider = new PulseLog() };
            // The test resets the controller and then opens calibration before feeding it samples.
            pid.Reset();
            pid.InitCalibration();
            bool end = false, reset = false;
            // A Dec drift of 0.1"/s over 20 samples: its trend ends the calibration.
            for (int s = 2; s <= 40; s += 2)
                pid.Calibrate(s / 60.0, 0, 0.1 * s, 0, 0, ref end, ref reset);
            // Twenty samples at 2-second steps (times in minutes), with Dec rising by 0.2" each,
            // end the calibration and must also set dataloaded.
            Assert.IsTrue(end, "calibration ended");
            Assert.IsTrue(pid.dataloaded, "the window's Autoguide asks for dataloaded");
        }

        [Test]
        public void PidPulsesInProportionToADriftAndSeesDecBacklash()
        {
            // The options as the registry would hold them: P gains of 50 and 70 ms per arcsec,
            // dead bands of 0.5", full aggressivity, Dec backlash compensation on.
            var o = Options();
            o.GuideARK = 50; o.GuideDCK = 70; o.GuideARL = 0.5; o.GuideDCLPlus = o.GuideDCLMinus = 0.5;
            o.GuideARAggressivity = o.GuideDCAggressivity = 1; o.GuideMaxPulseRA = o.GuideMaxPulseDec = 500;
            o.GuideBacklashDC = true; o.GuideBacklashDCValue = 200;
            var port = new PulseLog();
            var pid = new PIDAutoguiding { options = o, guider = port };
            // With gain 50 and band 0.5", RA errors of 0 and 0.5" send nothing. At 4 s, RA 1.0"
            // gives 50 ms and Dec -0.8" gives 70 × 0.8 = 56 ms; at 6 s they give 75 and 84 ms, and
            // at 8 s 100 and 112 ms.
            pid.Reset();

            // The star drifts 0.25"/s in R.A. and -0.2"/s in Dec, sampled every 2 s (dT in minutes).
            for (int s = 0; s <= 8; s += 2)
                pid.Autoguide(s / 60.0, true, 0.25 * s, true, -0.2 * s);

            // Errors inside the dead bands send nothing; beyond them East and South pulses grow with the error.
            CollectionAssert.AreEqual(new[] {
                (ePulseDir.East | ePulseDir.South, 50, 56),
                (ePulseDir.East | ePulseDir.South, 75, 84),
                (ePulseDir.East | ePulseDir.South, 100, 112) }, port.Pulses);
            // The pulse record is signed (West and South negative), one row per sample, stamped in seconds.
            Assert.AreEqual(5, pid.guidepulses.Count);
            // Row 4 is the 8-second sample: a South pulse is stored as negative, and the time of
            // 8/60 minutes is stored as 8.0 s.
            Assert.AreEqual(new[] { 100.0, -112.0, 8.0 }, new[] { pid.guidepulses.X(4), pid.guidepulses.Y(4), pid.guidepulses.T(4) });

            // The star overshoots: the pulses reverse, and the Dec reversal is flagged as backlash.
            Assert.AreEqual(ePulseDir.West | ePulseDir.North, pid.Autoguide(10 / 60.0, true, -1.0, true, 1.0));
            Assert.AreEqual((ePulseDir.West | ePulseDir.North, 50, 70), port.Pulses[3]);
            // The private backlashDC flag is read through reflection; it must be set once the Dec
            // pulses switch from South to North.
            Assert.IsTrue((bool)typeof(PIDAutoguiding).GetField("backlashDC", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pid));
        }

        [Test]
        public void DriftAcrossZeroHoursIsSmall()
        {
            // The target just before 0 h, the star 100 px from it just past 0 h: 100", not -24 h.
            double dX = 0, dY = 0, dAR = 0, dDC = 0;
            // The target is 0.0001 h before 0 h; an expected dAR of 100 within 0.01 shows the RA
            // difference is taken across 0 h, not as nearly -24 h.
            Calc.CalcDeltaARDC(new RCST(), new EquatorialCoords(23.9999, 0), -100, 0, ref dX, ref dY, ref dAR, ref dDC);
            Assert.AreEqual(100.0, dAR, 0.01);
        }
    }
}
