/*
 * Codes 0 to 4 for sensor models; PLX picks frame size, timing and binning layout from them.
 */
namespace CommUSB;

public enum PID
{
    PID_ICX445AQ = 4,
    PID_ICX445AL = 3,
    PID_ICX204AK = 2,
    PID_ICX098BQ = 1,
    PID_ICX618AL = 0
}
