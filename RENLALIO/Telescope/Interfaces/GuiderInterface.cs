using System.Windows.Forms;
using RENLALIO.ValsaRio.Astro;

namespace RENLALIO.Telescope.Interfaces
{
    public enum eDriverType { StarBook, ascom, da1, lx200, Gemini }

    /// <summary>
    /// A device that takes guide pulses and moves: a guide port, a camera's ST-4 port or a mount.
    /// </summary>
    public interface GuiderInterface
    {
        bool IsConnected { get; }
        bool IsGuiding { get; }
        ePulseDir CurrentPulse { get; }
        string Description { get; }
        void Connect();
        void Disconnect();
        void StartGuider();
        void StopGuider();
        void PulseGuide(ePulseDir direction, int duration);
        void PulseGuide(ePulseDir direction, int durationRA, int durationDC);
        void Move(ePulseDir direction);
        void ReleaseMove();
        void SetGuideRates(eMoveRate rate);
    }

    /// <summary>
    /// A mount driver that Scope owns.
    /// </summary>
    public interface TelescopeInterface : GuiderInterface
    {
        EquatorialCoords Target { get; set; }
        void Connect(string port);
        DialogResult Configure();
        void Sync(double RA, double DC);
        void GoTo(double RA, double DC);
        void AbortSlew();
        bool GetScopeInfo(ref double AR, ref double Dec, ref System.DateTime UT, ref double ST, ref double Altitude, ref double Azimut);
    }
}
