using ASCOM.DriverAccess;
using ASCOM.Interface;
using ASCOM.DeviceInterface;
using ASCOM;

namespace RENLALIO.Telescope.Drivers
{
    /// <summary>
    /// Handler signature taking a single eGeminiAction value.
    /// </summary>
    public delegate void GeminiActionEvent(eGeminiAction action);
}
