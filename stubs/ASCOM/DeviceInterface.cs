// Stand-in for the ASCOM.DeviceInterface enums the camera and mount drivers use.
namespace ASCOM.DeviceInterface
{
    public enum SensorType { Monochrome = 0, Color = 1, RGGB = 2, CMYG = 3, CMYG2 = 4, LRGB = 5 }
    public enum GuideDirections { guideNorth = 0, guideSouth = 1, guideEast = 2, guideWest = 3 }
    public enum TelescopeAxes { axisPrimary = 0, axisSecondary = 1 }
}
