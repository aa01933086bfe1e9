using System;
using System.Collections.Generic;

namespace RENLALIO.Telescope.Interfaces
{
    /// <summary>
    /// Pairs a guide direction with how long to pulse in that direction.
    /// </summary>
    public class GuidePulse
    {
        public ePulseDir direction;
        public int duration;

        public GuidePulse(ePulseDir dir, int dur)
        {
            direction = dir;
            duration = dur;
        }

        /// <summary>
        /// The pulses for durationRA east/west and durationDC north/south: both axes together for
        /// the shorter time, then the longer axis alone for the rest.
        /// </summary>
        public static List<GuidePulse> Split(ePulseDir direction, int durationRA, int durationDC)
        {
            ePulseDir ra = durationRA > 0 ? direction & (ePulseDir.East | ePulseDir.West) : ePulseDir.None;
            ePulseDir dc = durationDC > 0 ? direction & (ePulseDir.North | ePulseDir.South) : ePulseDir.None;
            List<GuidePulse> pulses = new List<GuidePulse>();
            int both = (ra != ePulseDir.None && dc != ePulseDir.None) ? Math.Min(durationRA, durationDC) : 0;
            if (both > 0) pulses.Add(new GuidePulse(ra | dc, both));
            if (ra != ePulseDir.None && durationRA > both) pulses.Add(new GuidePulse(ra, durationRA - both));
            if (dc != ePulseDir.None && durationDC > both) pulses.Add(new GuidePulse(dc, durationDC - both));
            return pulses;
        }
    }
}
