/* Stand-in for inpout32.dll (parallel-port output, DllImport "inpout32.dll"), as used by
   ParallelST4 and DShSampler: logs each write and drives the simulated star with the ST-4 lines
   at ParallelST4's default bits (West 0x20, East 0x10, North 0x80, South 0x40). */
#include "stubsky.h"

void Out32(int port, int value) {
    sky_log("inpout32", "Out32 port=0x%X value=0x%02X", port, value);
    int ra = (value & 0x20 ? 1 : 0) - (value & 0x10 ? 1 : 0);
    int dec = (value & 0x40 ? 1 : 0) - (value & 0x80 ? 1 : 0);
    sky_guide("inpout32", SKY_RA, ra, -1);
    sky_guide("inpout32", SKY_DEC, dec, -1);
}
