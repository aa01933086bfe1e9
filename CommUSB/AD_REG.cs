/*
 * Names the eight numeric codes, 0 to 7, that are used as register indices for sensor settings.
 */
namespace CommUSB;

public enum AD_REG : uint
{
    REG_MODE = 7u,
    REG_RESOLUTION = 6u,
    EXP_TIME_H = 5u,
    EXP_TIME = 4u,
    AD_GAIN = 3u,
    AD_OBCL = 2u,
    AD_CTR = 1u,
    AD_MODE = 0u
}
