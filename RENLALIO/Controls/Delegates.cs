/*
 * Declares the event signatures by which the program's controls report to their owner; each passes
 * the sending control first, and most add one payload such as image coordinates, a region, text, a
 * pulse direction, equatorial coordinates, a pad command with a rate, or a star object.
 */
using System.Drawing;
using Ephemerids;
using RENLALIO.Telescope.Interfaces;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.Controls
{
    /// <summary>
    /// Commands the scope target panel and the control pad send to the main window.
    /// </summary>
    public enum eScopePadCommand { Slew, GetPos, Stop, Sync, Guidespeed }

    public delegate void PropChanged(object sender);
    public delegate void MasterDarkEvent(object sender);
    public delegate void CameraSettingsEvent(object sender);
    public delegate void PickStar(object sender, int x, int y);
    public delegate void SubFrameTacked(object sender, Rectangle region);
    public delegate void CamMouseInfo(object sender, string info);
    public delegate void ControlPadKeyPressed(object sender, ePulseDir direction);
    public delegate void TargetChanged(object sender, EquatorialCoords target);
    public delegate void ScopeCommandPad(object sender, eScopePadCommand command, int rate);
    public delegate void UserTarget(object sender, StarObject target);
}
