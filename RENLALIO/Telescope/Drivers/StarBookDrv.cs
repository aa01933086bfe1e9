using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Garnenor;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Mount driver over a StarBook controller reached by HTTP (Garnenor.StarBook). The address is
    /// the registry value HKLM\Software\StarBook.NET\IP. Moves and guide pulses use StarBook's
    /// manual move at the speed chosen by SetGuideRates.
    /// </summary>
    public class StarBookDrv : TelescopeInterface
    {
        private EquatorialCoords target = new EquatorialCoords();
        private bool isConnected;
        private bool isGuiding;
        private ePulseDir currentPulse = ePulseDir.None;
        private readonly object pulseLock = new object();

        public EquatorialCoords Target
        {
            get { return target; }
            set { target = value; }
        }

        public string Description
        {
            get { return "StarBook"; }
        }

        public bool IsConnected
        {
            get { return isConnected; }
        }

        public bool IsGuiding
        {
            get { return isGuiding; }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        public void Connect()
        {
            isConnected = StarBook.Connect();
        }

        /// <summary>
        /// StarBook has no port: the address comes from the registry.
        /// </summary>
        public void Connect(string port)
        {
            Connect();
        }

        public void Disconnect()
        {
            isConnected = false;
            isGuiding = false;
        }

        public DialogResult Configure()
        {
            return StarBook.Config() ? DialogResult.OK : DialogResult.Cancel;
        }

        public void Sync(double RA, double DC)
        {
            StarBook.Align(RA, DC);
        }

        public void GoTo(double RA, double DC)
        {
            StarBook.GoTo(RA, DC);
        }

        /// <summary>
        /// StarBook stops a GoTo only by leaving the observation menu, which is then opened again.
        /// </summary>
        public void AbortSlew()
        {
            StarBook.Stop();
            StarBook.Start();
        }

        public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT, ref double ST, ref double Altitude, ref double Azimut)
        {
            bool slewing = false;
            string state = "";
            if (StarBook.GetStatus(ref AR, ref Dec, ref slewing, ref state) != Status.Ok) return false;
            UT = DateTime.Now.ToUniversalTime();
            EquatorialCoords ec = new EquatorialCoords(AR, Dec);
            ec.Observatory = target.Observatory;
            ec.GetHorizontalCoord(ref Azimut, ref Altitude);
            CoordsTime ct = new CoordsTime();
            ct.Observatory = target.Observatory;
            ST = ct.SideralTime(ct.JulianDay());
            return true;
        }

        public void StartGuider()
        {
        }

        public void StopGuider()
        {
        }

        /// <summary>
        /// Speeds 0 (slowest) to 7 (fastest), the one Connect leaves set.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {
            switch (rate)
            {
                case eMoveRate.Guide: StarBook.SetSpeed(0); break;
                case eMoveRate.Center: StarBook.SetSpeed(4); break;
                case eMoveRate.Move: StarBook.SetSpeed(6); break;
                case eMoveRate.Slew: StarBook.SetSpeed(7); break;
            }
        }

        private void Go(ePulseDir d)
        {
            StarBook.Move((d & ePulseDir.North) != 0, (d & ePulseDir.South) != 0, (d & ePulseDir.East) != 0, (d & ePulseDir.West) != 0);
        }

        public void Move(ePulseDir direction)
        {
            Go(direction);
        }

        public void ReleaseMove()
        {
            Go(ePulseDir.None);
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            PulseGuide(direction, duration, duration);
        }

        /// <summary>
        /// Both axes move together for the shorter time, then the longer axis alone for the rest.
        /// The pulses run on a pool thread.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!isConnected) return;
            List<GuidePulse> pulses = GuidePulse.Split(direction, durationAR, durationDC);
            if (pulses.Count > 0)
                ThreadPool.QueueUserWorkItem(new WaitCallback(PulseThread), pulses);
        }

        private void PulseThread(object args)
        {
            lock (pulseLock)
            {
                isGuiding = true;
                foreach (GuidePulse p in (List<GuidePulse>)args)
                {
                    currentPulse = p.direction;
                    Go(p.direction);
                    Thread.Sleep(p.duration);
                }
                Go(ePulseDir.None);
                currentPulse = ePulseDir.None;
                isGuiding = false;
            }
        }
    }
}
