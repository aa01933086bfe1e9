/*
 * WebSim starts a Python web server on a port chosen by the operating system and makes it the
 * default proxy for web requests. Disposing it puts back the previous proxy and ends the process.
 * The comet test reads a local MPC file from the server's files folder without starting the
 * server. The asteroid test downloads through the proxy, and the elements it loads stay available
 * after the server is gone.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using NUnit.Framework;
using Ephemerids;

namespace MisaLix.Tests
{
    /// <summary>The web stand-in (stubs/web/websim.py) on a free port, set as the proxy of every web request.</summary>
    public sealed class WebSim : IDisposable
    {
        /// <summary>
        /// Resolved once when the type is first used, by walking up parent folders from the test
        /// directory until the server script is found.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static string Files => Path.Combine(Root, "stubs", "web", "files");
        readonly Process process;
        /// <summary>
        /// The proxy in effect at construction is kept so that Dispose can restore it.
        /// </summary>
        readonly IWebProxy saved = WebRequest.DefaultWebProxy;

        public WebSim(string version = null)
        {
            // Port 0 lets the operating system pick a free port. The optional version argument is
            // passed to the script only when it is given.
            string args = Path.Combine(Root, "stubs", "web", "websim.py") + " --port 0" + (version != null ? " --version " + version : "");
            process = Process.Start(new ProcessStartInfo("python3", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard error is read asynchronously and discarded, so the child process cannot
            // stall on a full error pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Blocks until the server prints its first line, then takes the second space-separated
            // word of it as the port.
            string port = process.StandardOutput.ReadLine().Split(' ')[1];
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port + "/");
        }

        public void Dispose()
        {
            // The proxy is restored before the process is killed, so no later request is sent to a
            // server that is gone.
            WebRequest.DefaultWebProxy = saved;
            process.Kill();
            process.WaitForExit();
        }

        static string FindRoot()
        {
            string dir = TestContext.CurrentContext.TestDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "web", "websim.py"))) dir = Path.GetDirectoryName(dir);
            return dir;
        }
    }

    public class WebDataTests
    {
        [Test]
        public void CometElementsFromAnMpcFile()
        {
            SortedList comets = new SortedList();
            new LoadOrbitalElements().loadCometMPC(ref comets, Path.Combine(WebSim.Files, "Soft00Cmt.txt"), false);
            // Two comets of one year keep their own names (the load does not stop at the second).
            CollectionAssert.AreEquivalent(new[] { "1P/Halley", "2P/Encke", "C/1995 O1 (Hale-Bopp)", "C/2020 F3 (NEOWISE)",
                "C/2023 A3 (Tsuchinshan-ATLAS)", "C/2023 P1 (Nishimura)" }, comets.Keys);
            var encke = (OrbitalElements)comets["2P/Encke"];
            // The epoch is checked separately to 1e-6. The element array is compared to 1e-9, so
            // the parsed values must match the file's figures exactly.
            Assert.AreEqual(2448193.0450, encke.JD, 1e-6);
            Assert.That(new[] { encke.q, encke.e, encke.peri, encke.node, encke.i, encke.MH, encke.MG },
                Is.EqualTo(new[] { 0.330886, 0.850220, 186.2335, 334.7501, 11.9452, 11.5, 6.0 }).Within(1e-9));
            Assert.AreEqual("C", encke.ObjetType);
            Assert.AreEqual(-2.0, ((OrbitalElements)comets["C/1995 O1 (Hale-Bopp)"]).MH, 1e-9);
            Assert.AreEqual(1.000117, ((OrbitalElements)comets["C/2023 A3 (Tsuchinshan-ATLAS)"]).e, 1e-9);
        }

        [Test]
        public void AsteroidElementsDownloadedFromMpcorb()
        {
            SortedList asteroids = new SortedList();
            using (new WebSim())
            {
                // With a last argument of 1, only Ceres is loaded. The second call loads into the
                // same list with 10 and ends with both Ceres and Vesta.
                new LoadOrbitalElements().loadAsteroidMPC(ref asteroids, "http://www.minorplanetcenter.org/iau/MPCORB/MPCORB.DAT", true, 1);
                Assert.AreEqual(new[] { "Ceres" }, asteroids.Keys);
                new LoadOrbitalElements().loadAsteroidMPC(ref asteroids, "http://www.minorplanetcenter.org/iau/MPCORB/MPCORB.DAT", true, 10);
            }
            // Checked after the server has been disposed, so the loaded elements do not depend on
            // it still running.
            CollectionAssert.AreEquivalent(new[] { "Ceres", "Vesta" }, asteroids.Keys);
            var ceres = (OrbitalElements)asteroids["Ceres"];
            Assert.AreEqual(2459000.5, ceres.JD, 1e-6); // K205V: 2020 May 31.0
            Assert.That(new[] { ceres.a, ceres.e, ceres.M, ceres.peri, ceres.node, ceres.i, ceres.MH, ceres.MG },
                Is.EqualTo(new[] { 2.7691652, 0.0760090, 77.37210, 73.59769, 80.30553, 10.59407, 3.34, 0.12 }).Within(1e-9));
            Assert.AreEqual("A", ceres.ObjetType);
        }
    }
}
