/* Stand-in for SSAGIF.dll (Orion SSAG guide camera SDK, DllImport "SSAGIF.dll"), as used by
   OrionSSAG: device 0 gives 1280x1024 frames of the simulated star; guide commands are logged
   and move it. */
#include "stubsky.h"
#include <stdint.h>
#define L "SSAGIF"

static uint16_t buf[1280 * 1024];
static sky_cam cam = { 1280, 1024, 0, 0, 1280, 1024, 1, buf };

int _SSAG_openUSB(int n) { return n == 0; }
void _SSAG_closeUSB(void) { sky_stop(); }
void _SSAG_CancelExposure(void) {}
void _SSAG_SETBUFFERMODE(unsigned mode) { cam.bytes = mode == 0 ? 2 : 1; }
void _SSAG_SetNoiseReduction(unsigned n) {}
unsigned _SSAG_ProgramCamera(unsigned x, unsigned y, unsigned w, unsigned h, unsigned gain) {
    cam.x = x; cam.y = y; cam.w = w; cam.h = h;
    return 1;
}
void _SSAG_Exposure(unsigned ms, unsigned char *imgdata) { sky_expose(&cam, ms); }
void *_SSAG_getbufptr(void) { return buf; }
void *_SSAG_getbufptr16(void) { return buf; }
unsigned _SSAG_GuideCommand(unsigned bits, unsigned ms) {
    sky_log(L, "GuideCommand bits=0x%02X ms=%u", bits, ms);
    sky_st4(L, bits, ms, ms);
    return 1;
}
unsigned _SSAG_CancelGuide(int x, int y) { sky_cancel(L, x, y); return 1; }
