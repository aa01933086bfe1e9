/* Stand-in for QHY6DLL.DLL (QHY6 camera SDK, DllImport "QHY6DLL.DLL"), as used by QHY6Cam:
   device 0 gives 752x572 frames of the simulated star; Guide(ra, dec) is logged and moves it. */
#include "stubsky.h"
#include <stdint.h>
#include <stdlib.h>
#define L "QHY6DLL"

static uint16_t buf[752 * 572];
static sky_cam cam = { 752, 572, 0, 0, 752, 572, 2, buf };

int checkdevice(int i) { return i == 0; }
unsigned OpenCamera(int i) { return i != 0; } /* 0 means opened */
void CloseCamera(int id) { sky_stop(); }
/* Returned strings belong to the library; the caller must not free them. */
const char *Copyright(void) { return "QHY6DLL stand-in"; }
const char *GetName(void) { return "QHY6"; }
void CancelExposure(void) {}
void setoffset(int offset) {}
void setgain(int gain) {}
void setexpomode(int mode) {}
void SetBufferMode(int mode) { cam.bytes = mode == 0 ? 2 : 1; }
int Exposure(int ms, int x, int y, int nx, int ny, int binx, int biny, int speed, int gain,
             int offset, int antiamp, int mode, int tec) {
    cam.x = x; cam.y = y; cam.w = nx; cam.h = ny;
    sky_expose(&cam, ms);
    return 0;
}
void *getbufptr(void) { return buf; }
/* The sign picks the direction (RA: - East, + West; Dec: - North, + South), the size the ms; 0 stops. */
unsigned Guide(int ra, int dec) {
    sky_log(L, "Guide ra=%d dec=%d", ra, dec);
    sky_guide(L, SKY_RA, (ra > 0) - (ra < 0), abs(ra));
    sky_guide(L, SKY_DEC, (dec > 0) - (dec < 0), abs(dec));
    return 0;
}
