/* Stand-in for CMOSDLL.DLL (QHY5 camera SDK, DllImport "CMOSDLL.DLL"), as used by QHY5Cam:
   device 0 gives 1280x1024 frames of the simulated star; ST-4 guide commands are logged and move it. */
#include "stubsky.h"
#include <stdint.h>
#define L "CMOSDLL"

static uint16_t buf[1280 * 1024];
static sky_cam cam = { 1280, 1024, 0, 0, 1280, 1024, 1, buf };

int checkdevice(int n) { return n == 0; }
int openUSB(int n) { return n == 0; }
void closeUSB(void) { sky_stop(); }
void CancelExposure(void) {}
void SETBUFFERMODE(int mode) { cam.bytes = mode == 0 ? 2 : 1; }
void SetNoiseReduction(int n) {}
int ProgramCamera(int x, int y, int w, int h, int gain) {
    cam.x = x; cam.y = y; cam.w = w; cam.h = h;
    return 1;
}
void Exposure(int ms, unsigned char *imgdata) { sky_expose(&cam, ms); }
void *getbufptr(void) { return buf; }
void *getbufptr16(void) { return buf; }
/* Pulse times come in units of 10 ms. */
void GuideCommandXY(int gc, int tx, int ty) {
    sky_log(L, "GuideCommandXY bits=0x%02X x=%d y=%d", gc, tx, ty);
    sky_st4(L, gc, tx * 10, ty * 10);
}
void CancelGuide(int x, int y) { sky_cancel(L, x, y); }
