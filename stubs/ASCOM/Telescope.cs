// Stand-in for ASCOM.DriverAccess.Telescope: no Windows chooser or COM drivers here, so there is one
// simulated device, "ASCOM.Simulator.Telescope", an equatorial mount kept in memory. Its position
// moves over time with slews (10 deg/s per axis), MoveAxis, guide pulses and, when not tracking,
// the sky's rotation. Guide pulses also move the star of the native stand-ins (libstubsky).
// Sidereal time is that of longitude 0.
using System;
using ASCOM.DeviceInterface;

namespace ASCOM.DriverAccess
{
    public class Telescope : IDisposable
    {
        public const string ProgId = "ASCOM.Simulator.Telescope";
        private const double SlewRate = 10, Sidereal = 15.0410686 / 3600; // deg/s
        private readonly object sync = new object();
        private bool connected, tracking = true, slewing;
        private double ra, dec, targetRa, targetDec;       // hours, degrees
        private double rateRa, rateDec;                     // MoveAxis, deg/s
        private double guideRa = Sidereal / 2, guideDec = Sidereal / 2;
        private DateTime last = DateTime.UtcNow;
        private DateTime[] pulseEnd = { DateTime.MinValue, DateTime.MinValue };
        private int[] pulseSign = new int[2];

        /// <summary>Where Windows shows the chooser, this returns the one simulated device.</summary>
        public static string Choose(string progId) { return ProgId; }

        public Telescope(string progId)
        {
            if (progId != ProgId) throw new ArgumentException("No ASCOM telescope driver " + progId);
            ra = SiderealTime;
        }

        public bool Connected { get { return connected; } set { connected = value; } }
        public string Description { get { return "Simulated equatorial mount (stand-in)"; } }
        public string Name { get { return "Mount simulator"; } }
        public bool CanSlew { get { return true; } }
        public bool CanSync { get { return true; } }
        public bool CanPulseGuide { get { return true; } }
        public bool CanMoveAxis(TelescopeAxes axis) { return true; }
        public bool Tracking { get { Update(); return tracking; } set { Update(); tracking = value; } }
        public double RightAscension { get { Update(); return ra; } }
        public double Declination { get { Update(); return dec; } }
        public bool Slewing { get { Update(); return slewing || rateRa != 0 || rateDec != 0; } }
        public bool IsPulseGuiding { get { return DateTime.UtcNow < pulseEnd[0] || DateTime.UtcNow < pulseEnd[1]; } }

        /// <summary>Local sidereal time at longitude 0, hours.</summary>
        public double SiderealTime
        {
            get
            {
                double d = (DateTime.UtcNow - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;
                return Hours(18.697374558 + 24.06570982441908 * d);
            }
        }

        public void SlewToCoordinatesAsync(double ra, double dec)
        {
            Check(ra, dec);
            Update();
            lock (sync) { targetRa = ra; targetDec = dec; slewing = true; }
        }

        public void SyncToCoordinates(double ra, double dec)
        {
            Check(ra, dec);
            Update();
            lock (sync) { this.ra = ra; this.dec = dec; }
        }

        public void AbortSlew()
        {
            Update();
            lock (sync) { slewing = false; rateRa = rateDec = 0; }
        }

        /// <summary>Rate in deg/s; 0 stops the axis. The primary axis moves RA, the secondary Dec.</summary>
        public void MoveAxis(TelescopeAxes axis, double rate)
        {
            Check(0, 0);
            Update();
            lock (sync) { if (axis == TelescopeAxes.axisPrimary) rateRa = rate; else rateDec = rate; }
        }

        public void PulseGuide(GuideDirections direction, int duration)
        {
            Check(0, 0);
            Update();
            int axis = direction <= GuideDirections.guideSouth ? 1 : 0;
            lock (sync)
            {
                pulseEnd[axis] = DateTime.UtcNow.AddMilliseconds(duration);
                pulseSign[axis] = direction == GuideDirections.guideNorth || direction == GuideDirections.guideEast ? 1 : -1;
            }
            try { StubSky.Guide("ascomscope", "NSEW"[(int)direction], duration); }
            catch (DllNotFoundException) { }
        }

        public void Dispose() { connected = false; }

        private void Check(double ra, double dec)
        {
            if (!connected) throw new InvalidOperationException("Telescope not connected");
            if (ra < 0 || ra >= 24 || dec < -90 || dec > 90) throw new ArgumentOutOfRangeException("ra/dec");
        }

        /// <summary>Moves the simulated axes on to now.</summary>
        private void Update()
        {
            lock (sync)
            {
                DateTime now = DateTime.UtcNow;
                double dt = (now - last).TotalSeconds;
                double dRa = (tracking ? 0 : Sidereal * dt) + rateRa * dt + Pulsed(0, now) * guideRa;
                double dDec = rateDec * dt + Pulsed(1, now) * guideDec;
                last = now;
                if (slewing)
                {
                    double step = SlewRate * dt, eRa = Hours(targetRa - ra + 12) - 12;
                    dRa = Math.Abs(eRa * 15) <= step ? eRa * 15 : Math.Sign(eRa) * step;
                    dDec = Math.Abs(targetDec - dec) <= step ? targetDec - dec : Math.Sign(targetDec - dec) * step;
                    slewing = Math.Abs(eRa * 15) > step || Math.Abs(targetDec - dec) > step;
                }
                ra = Hours(ra + dRa / 15);
                dec = Math.Max(-90, Math.Min(90, dec + dDec));
            }
        }

        /// <summary>Signed seconds of guide pulse on the axis between the last update and now.</summary>
        private double Pulsed(int axis, DateTime now)
        {
            DateTime end = pulseEnd[axis] < now ? pulseEnd[axis] : now;
            return end > last ? pulseSign[axis] * (end - last).TotalSeconds : 0;
        }

        private static double Hours(double h) { return ((h % 24) + 24) % 24; }
    }
}
