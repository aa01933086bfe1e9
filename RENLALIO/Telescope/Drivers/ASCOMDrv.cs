/*
 * Connects to an ASCOM telescope driver and forwards sync, slew, position reads, axis moves and
 * pulse guiding to it. The telescope field stays null until Connect succeeds, and most members use
 * it without a check, so they need a connection first. Only IsConnected and PulseGuide test for
 * it. PulseGuide runs its pulses on a pool thread, which writes isGuiding and currentPulse while
 * callers read them through the properties.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ASCOM.DeviceInterface;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Mount driver over an ASCOM telescope driver (ASCOM.DriverAccess.Telescope). Description is
    /// "ASCOM." followed by the driver's id, the form Scope strips again before Connect(id).
    /// </summary>
    public class ASCOMDrv : TelescopeInterface
    {
        /// <summary>
        /// 15.041 arcseconds per second divided by 3600 gives about 0.004178 degrees per second,
        /// the unit MoveAxis expects.
        /// </summary>
        private const double Sidereal = 15.041 / 3600.0; // degrees per second
        private ASCOM.DriverAccess.Telescope telescope;
        private string progId = "";
        private EquatorialCoords target = new EquatorialCoords();
        private bool isGuiding;
        private ePulseDir currentPulse = ePulseDir.None;
        /// <summary>
        /// Starts at the guide rate (about 0.002089 deg/s) until SetGuideRates picks another.
        /// </summary>
        private double moveRate = 0.5 * Sidereal;

        public EquatorialCoords Target
        {
            get { return target; }
            set { target = value; }
        }

        public string Description
        {
            get { return "ASCOM." + progId; }
        }

        public bool IsConnected
        {
            // The null test short-circuits, so the driver is not queried before a connection
            // exists.
            get { return telescope != null && telescope.Connected; }
        }

        public bool IsGuiding
        {
            get { return isGuiding; }
        }

        public ePulseDir CurrentPulse
        {
            get { return currentPulse; }
        }

        /// <summary>
        /// Lets the user pick the driver in the ASCOM chooser; a cancelled chooser connects nothing.
        /// </summary>
        public void Connect()
        {
            Configure();
        }

        public void Connect(string id)
        {
            // Any earlier driver is released before it is replaced, so two driver objects never
            // stay connected at once.
            Disconnect();
            progId = id;
            telescope = new ASCOM.DriverAccess.Telescope(id);
            telescope.Connected = true;
        }

        public void Disconnect()
        {
            if (telescope != null)
            {
                // Errors while disconnecting are ignored, so Dispose and the reset to null still
                // run.
                try { telescope.Connected = false; }
                catch { }
                telescope.Dispose();
                telescope = null;
            }
            isGuiding = false;
        }

        public DialogResult Configure()
        {
            // The chooser opens with the current id preselected; on cancel the current connection
            // is left as it was.
            string id = ASCOM.DriverAccess.Telescope.Choose(progId);
            if (string.IsNullOrEmpty(id)) return DialogResult.Cancel;
            Connect(id);
            return DialogResult.OK;
        }

        /// <summary>
        /// ASCOM drivers sync and slew on RA/Dec only while tracking.
        /// </summary>
        public void Sync(double RA, double DC)
        {
            if (!telescope.CanSync) return;
            telescope.Tracking = true;
            telescope.SyncToCoordinates(RA, DC);
        }

        public void GoTo(double RA, double DC)
        {
            if (!telescope.CanSlew) return;
            telescope.Tracking = true;
            // The slew is started asynchronously and this method returns at once; AbortSlew can
            // stop it.
            telescope.SlewToCoordinatesAsync(RA, DC);
        }

        public void AbortSlew()
        {
            telescope.AbortSlew();
        }

        public bool GetScopeInfo(ref double AR, ref double Dec, ref DateTime UT, ref double ST, ref double Altitude, ref double Azimut)
        {
            AR = telescope.RightAscension;
            Dec = telescope.Declination;
            ST = telescope.SiderealTime;
            // UT comes from the PC clock, not from the mount.
            UT = DateTime.Now.ToUniversalTime();
            EquatorialCoords ec = new EquatorialCoords(AR, Dec);
            // Altitude and azimuth are computed for the observatory held by Target, so that must
            // be set for them to mean anything; the result is always true.
            ec.Observatory = target.Observatory;
            ec.GetHorizontalCoord(ref Azimut, ref Altitude);
            return true;
        }

        public void StartGuider()
        {
        }

        public void StopGuider()
        {
        }

        /// <summary>
        /// Sets the speed of Move, in multiples of the sidereal rate.
        /// </summary>
        public void SetGuideRates(eMoveRate rate)
        {
            // Rate values not listed here leave moveRate unchanged. For example, Center gives 8 ×
            // 0.004178 ≈ 0.0334 deg/s and Slew gives 480 × 0.004178 ≈ 2.005 deg/s.
            switch (rate)
            {
                case eMoveRate.Guide: moveRate = 0.5 * Sidereal; break;
                case eMoveRate.Center: moveRate = 8 * Sidereal; break;
                case eMoveRate.Move: moveRate = 64 * Sidereal; break;
                case eMoveRate.Slew: moveRate = 480 * Sidereal; break;
            }
        }

        /// <summary>
        /// East and North turn the axes the positive way. Stop, like ReleaseMove, halts both.
        /// </summary>
        public void Move(ePulseDir direction)
        {
            // Direction is a set of flags, so East|North moves both axes in one call. If both East
            // and West are set, East wins. An axis the driver cannot move is skipped without
            // error.
            if ((direction & (ePulseDir.East | ePulseDir.West)) != 0 && telescope.CanMoveAxis(TelescopeAxes.axisPrimary))
                telescope.MoveAxis(TelescopeAxes.axisPrimary, (direction & ePulseDir.East) != 0 ? moveRate : -moveRate);
            if ((direction & (ePulseDir.North | ePulseDir.South)) != 0 && telescope.CanMoveAxis(TelescopeAxes.axisSecondary))
                telescope.MoveAxis(TelescopeAxes.axisSecondary, (direction & ePulseDir.North) != 0 ? moveRate : -moveRate);
            if (direction == ePulseDir.Stop) ReleaseMove();
        }

        public void ReleaseMove()
        {
            if (telescope.CanMoveAxis(TelescopeAxes.axisPrimary)) telescope.MoveAxis(TelescopeAxes.axisPrimary, 0);
            if (telescope.CanMoveAxis(TelescopeAxes.axisSecondary)) telescope.MoveAxis(TelescopeAxes.axisSecondary, 0);
        }

        public void PulseGuide(ePulseDir direction, int duration)
        {
            PulseGuide(direction, duration, duration);
        }

        /// <summary>
        /// The R.A. pulse runs first, then the Dec pulse, each for its own duration, on a pool
        /// thread. Drivers that cannot pulse-guide are sent nothing.
        /// </summary>
        public void PulseGuide(ePulseDir direction, int durationAR, int durationDC)
        {
            if (!IsConnected || !telescope.CanPulseGuide) return;
            // Each axis keeps only its own direction bits and is dropped when its duration is zero
            // or negative. For example, East|South with 200 and 0 gives ra = East and dc = None,
            // so only the R.A. pulse is sent.
            ePulseDir ra = durationAR > 0 ? direction & (ePulseDir.East | ePulseDir.West) : ePulseDir.None;
            ePulseDir dc = durationDC > 0 ? direction & (ePulseDir.North | ePulseDir.South) : ePulseDir.None;
            // When neither axis is left, nothing is queued and isGuiding is not touched.
            if (ra == ePulseDir.None && dc == ePulseDir.None) return;
            ThreadPool.QueueUserWorkItem(delegate
            {
                isGuiding = true;
                // Any R.A. value other than exactly East maps to guideWest, and likewise for
                // South. The Dec pulse starts only after Pulse has waited out the R.A. one.
                Pulse(ra, ra == ePulseDir.East ? GuideDirections.guideEast : GuideDirections.guideWest, durationAR);
                Pulse(dc, dc == ePulseDir.North ? GuideDirections.guideNorth : GuideDirections.guideSouth, durationDC);
                currentPulse = ePulseDir.None;
                isGuiding = false;
            });
        }

        /// <summary>
        /// Blocks until the driver stops reporting IsPulseGuiding, polling every 10 ms. Driver
        /// errors are printed and swallowed, so the next pulse still runs and isGuiding is still
        /// cleared.
        /// </summary>
        private void Pulse(ePulseDir dir, GuideDirections gd, int duration)
        {
            if (dir == ePulseDir.None) return;
            currentPulse = dir;
            try
            {
                telescope.PulseGuide(gd, duration);
                while (telescope.IsPulseGuiding) Thread.Sleep(10);
            }
            catch (Exception e)
            {
                Console.WriteLine("ASCOM guiding: " + e.Message);
            }
        }
    }
}
