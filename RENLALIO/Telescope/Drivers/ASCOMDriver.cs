
namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Handler signature taking a single eGeminiAction value.
    /// </summary>
    public delegate void GeminiActionEvent(eGeminiAction action);

    /// <summary>
    /// One-off commands the Gemini settings dialog asks the driver to send.
    /// </summary>
    public enum eGeminiAction { SetSite, SetDateTime, MeridianFlip, ParkAtCWD, ParkAtHome, SetCurrentHomeAndPark, WakeupGemini }
}
