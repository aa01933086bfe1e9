using System;

namespace RENLALIO.Telescope.Interfaces
{
    public enum eMoveRate {Slew, Move, Center, Guide, GuideX2, GuideX1, GuideX05, GuideX025}
    public enum eTrackRate { eTrackSidereal, eTrackLunar, eTrackSolar }
    /// <summary>
    /// None means no pulse. Camera.CurrentPulse returns it when disconnected. Stop ends a move.
    /// </summary>
    [Flags]
    public enum ePulseDir {None = 0, North = 1, South = 2, East = 4, West = 8,
        NorthEast = North | East, NorthWest = North | West, SouthEast = South | East, SouthWest = South | West, Stop = 16}    
}
