using System.Windows.Forms;
using ASCOM.Interface;
using EQA.Calculus.Geometry;

namespace RENLALIO.Telescope.Interfaces
{
    public enum eMoveRate {eMoveSlew, eMoveFind, eMoveCenter, eMoveGuide}
    public enum eTrackRate { eTrackSidereal, eTrackLunar, eTrackSolar }
    /// <summary>
    /// None means no pulse. Camera.CurrentPulse returns it when disconnected.
    /// </summary>
    public enum ePulseDir {PlusNorth, MinusNorth, PlusEast, MinusEast, None}    
}
