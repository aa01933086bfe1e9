using System;
using System.IO;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using RENLALIO.Devices;
using RENLALIO.Telescope.Interfaces;

namespace MisaLix.Tests
{
    /// <summary>
    /// Guide ports opened through the device registry, as the main window's guider list does; the
    /// native stand-ins (stubs/native) log each line change with its time.
    /// </summary>
    [NonParallelizable]
    public class GuidePortTests
    {
        static readonly string log = Path.Combine(Path.GetTempPath(), "misalix-ports-" + Guid.NewGuid().ToString("N") + ".log");

        [OneTimeSetUp]
        public void Log() { Environment.SetEnvironmentVariable("MISALIX_STUB_LOG", log); }

        // Connects the guider named by id, empties the stand-in's log, runs send on it and
        // disconnects; gives back the log's lines (none if nothing was written).
        static string[] Logged(string id, Action<GuiderInterface> send)
        {
            var devices = new Devices();
            try
            {
                string port = "";
                GuiderInterface guider = null;
                Assert.AreEqual(DevStatus.Ok, devices.GetGuider(ref id, ref port, ref guider));
                File.Delete(log);
                send(guider);
            }
            finally { devices.Dispose(); }
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        // Sends a 300 ms North pulse through the guider named by id, then at once a 100 ms pulse
        // to next if one is named, and gives back the time in ms from the stand-in's line that
        // starts the North pulse to the next line, which ends it.
        static long NorthPulse(string id, string start, ePulseDir next = ePulseDir.None)
        {
            string[] lines = Logged(id, guider =>
            {
                guider.PulseGuide(ePulseDir.North, 300);
                if (next != ePulseDir.None) guider.PulseGuide(next, 100);
                Thread.Sleep(600);
                Assert.IsFalse(guider.IsGuiding);
            });
            int i = Array.FindIndex(lines, l => l.EndsWith(start));
            Assert.GreaterOrEqual(i, 0, string.Join("\n", lines));
            return long.Parse(lines[i + 1].Split(' ')[0]) - long.Parse(lines[i].Split(' ')[0]);
        }

        [Test]
        public void ParallelPortNorthIsDecPlusBitForThePulseLength()
        {
            // Dec+ is bit 7 at the default bits, written to LPT1.
            Assert.AreEqual(300, NorthPulse("GPINT-PT", "inpout32 Out32 port=0x378 value=0x80"), 30);
        }

        [TestCase("GPINT-PT", "value=0x20"), TestCase("GPUSB", "RAMAssert")]
        public void GuidePortSendsNoPulseForDirectionNone(string guiderId, string westPulse)
        {
            // As calibration sends once both axes are done: no direction, the last two lengths.
            string[] lines = Logged(guiderId, guider =>
            {
                guider.PulseGuide(ePulseDir.None, 300, 100);
                Thread.Sleep(400);
            });
            Assert.IsFalse(string.Join("\n", lines).Contains(westPulse), "West pulse sent");
        }

        [Test]
        public void GPUSBNorthAssertsDecPlusForThePulseLength()
        {
            Assert.AreEqual(300, NorthPulse("GPUSB", "GPUSB DecPAssert"), 30);
        }

        [Test]
        public void GPUSBSecondPulseWaitsForTheFirst()
        {
            Assert.AreEqual(300, NorthPulse("GPUSB", "GPUSB DecPAssert", ePulseDir.East), 30);
        }
    }
}
