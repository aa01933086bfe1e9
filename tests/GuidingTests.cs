using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using NUnit.Framework;
using RENLALIO;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio;

namespace MisaLix.Tests
{
    /// <summary>
    /// The PID autoguider's correction on a known drift.
    /// </summary>
    [TestFixture]
    public class GuidingTests
    {
        /// <summary>A guide port that keeps the pulses it is sent.</summary>
        class PulseLog : GuiderInterface
        {
            public readonly List<(ePulseDir dir, int ra, int dc)> Pulses = new List<(ePulseDir, int, int)>();
            public bool IsConnected => true;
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
        public void PidPulsesInProportionToADriftAndSeesDecBacklash()
        {
            // The options as the registry would hold them: P gains of 50 and 70 ms per arcsec,
            // dead bands of 0.5", full aggressivity, Dec backlash compensation on.
            var o = (ProgramOptions)FormatterServices.GetUninitializedObject(typeof(ProgramOptions));
            o.GuideARK = 50; o.GuideDCK = 70; o.GuideARL = 0.5; o.GuideDCLPlus = o.GuideDCLMinus = 0.5;
            o.GuideARAggressivity = o.GuideDCAggressivity = 1; o.GuideMaxPulseRA = o.GuideMaxPulseDec = 500;
            o.GuideBacklashDC = true; o.GuideBacklashDCValue = 200;
            var port = new PulseLog();
            var pid = new PIDAutoguiding { options = o, guider = port };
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
            Assert.AreEqual(new[] { 100.0, -112.0, 8.0 }, new[] { pid.guidepulses.X(4), pid.guidepulses.Y(4), pid.guidepulses.T(4) });

            // The star overshoots: the pulses reverse, and the Dec reversal is flagged as backlash.
            Assert.AreEqual(ePulseDir.West | ePulseDir.North, pid.Autoguide(10 / 60.0, true, -1.0, true, 1.0));
            Assert.AreEqual((ePulseDir.West | ePulseDir.North, 50, 70), port.Pulses[3]);
            Assert.IsTrue((bool)typeof(PIDAutoguiding).GetField("backlashDC", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pid));
        }
    }
}
