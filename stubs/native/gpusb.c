/* Stand-in for ShoestringGPUSB_DLL.dll (USB ST-4 guide port, DllImport "ShoestringGPUSB_DLL.dll"),
   as used by GPUSB: each asserted line moves the simulated star until AllDirDeassert; calls logged. */
#include "stubsky.h"
#define L "GPUSB"

static int line(const char *name, int axis, int dir) {
    sky_log(L, "%s", name);
    sky_guide(L, axis, dir, -1);
    return 1;
}
int GPUSB_Open(void) { sky_log(L, "Open"); return 1; }
int GPUSB_Close(void) { sky_log(L, "Close"); sky_stop(); return 1; }
int GPUSB_RAMAssert(void) { return line("RAMAssert", SKY_RA, 1); }     /* West */
int GPUSB_RAPAssert(void) { return line("RAPAssert", SKY_RA, -1); }    /* East */
int GPUSB_DecMAssert(void) { return line("DecMAssert", SKY_DEC, 1); }  /* South */
int GPUSB_DecPAssert(void) { return line("DecPAssert", SKY_DEC, -1); } /* North */
int GPUSB_AllDirDeassert(void) { sky_log(L, "AllDirDeassert"); sky_stop(); return 1; }
/* The LED has no effect on the sky. */
int GPUSB_LEDOn(void) { return 1; }
int GPUSB_LEDOff(void) { return 1; }
int GPUSB_LEDRed(void) { return 1; }
int GPUSB_LEDGreen(void) { return 1; }
