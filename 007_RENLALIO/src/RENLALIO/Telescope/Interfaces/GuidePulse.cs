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
    }
}
