
namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Handler signature taking a single eGeminiAction value.
    /// </summary>
    public delegate void GeminiActionEvent(eGeminiAction action);
}
