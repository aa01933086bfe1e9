/* Stand-in for qhyccd.dll (the unified QHY camera SDK, DllImport "qhyccd.dll"), as used by QHYCam:
   one camera, "QHY5III-stand-in", gives 1280x960 16-bit frames of the simulated star; its settings
   keep the values set; guide pulses are logged and move the star. */
#include "stubsky.h"
#include <stdint.h>
#include <string.h>
#define L "qhyccd"

static uint16_t buf[1280 * 960];
static sky_cam cam = { 1280, 960, 0, 0, 1280, 960, 2, buf };
static int opened;
/* Settings by CONTROL_ID: gamma 5, gain 6, offset 7, exposure 8 (us), speed 9, USB traffic 12,
   row noise 13. */
static struct { double min, max, step, value; } ctl[] = {
    [5] = { 0, 2, 0.1, 1 }, [6] = { 0, 100, 1, 30 }, [7] = { 0, 255, 1, 30 },
    [8] = { 1, 3.6e9, 1, 20000 }, [9] = { 0, 2, 1, 0 }, [12] = { 0, 255, 1, 30 }, [13] = { 0, 1, 1, 0 },
};
#define NCTL (int)(sizeof ctl / sizeof ctl[0])
static int known(int id) { return id >= 0 && id < NCTL && ctl[id].max > 0; }

uint32_t InitQHYCCDResource(void) { return 0; }
uint32_t ScanQHYCCD(void) { return 1; }
uint32_t GetQHYCCDId(uint32_t i, char *id) {
    if (i != 0) return 0xFFFFFFFF;
    strcpy(id, "QHY5III-stand-in");
    return 0;
}
void *OpenQHYCCD(char *id) { opened = strcmp(id, "QHY5III-stand-in") == 0; return opened ? &cam : NULL; }
uint32_t InitQHYCCD(void *h) { return h == &cam ? 0 : 0xFFFFFFFF; }
uint32_t CloseQHYCCD(void *h) { opened = 0; sky_stop(); return 0; }
uint32_t IsQHYCCDControlAvailable(void *h, int id) { return known(id) ? 0 : 0xFFFFFFFF; }
uint32_t GetQHYCCDParamMinMaxStep(void *h, int id, double *min, double *max, double *step) {
    if (!known(id)) return 0xFFFFFFFF;
    *min = ctl[id].min; *max = ctl[id].max; *step = ctl[id].step;
    return 0;
}
double GetQHYCCDParam(void *h, int id) { return known(id) ? ctl[id].value : 0; }
uint32_t SetQHYCCDParam(void *h, int id, double v) {
    if (!known(id) || v < ctl[id].min || v > ctl[id].max) return 0xFFFFFFFF;
    sky_log(L, "SetQHYCCDParam id=%d value=%g", id, v);
    ctl[id].value = v;
    return 0;
}
uint32_t GetQHYCCDChipInfo(void *h, double *cw, double *ch, uint32_t *w, uint32_t *hh, double *pw, double *ph, uint32_t *bpp) {
    *w = cam.sw; *hh = cam.sh; *pw = *ph = 3.75; *cw = cam.sw * 3.75e-3; *ch = cam.sh * 3.75e-3; *bpp = 16;
    return 0;
}
uint32_t SetQHYCCDBitsMode(void *h, uint32_t bits) { return bits == 16 || bits == 8 ? (cam.bytes = bits / 8, 0) : 0xFFFFFFFF; }
uint32_t SetQHYCCDBinMode(void *h, uint32_t bx, uint32_t by) { return bx == 1 && by == 1 ? 0 : 0xFFFFFFFF; }
uint32_t SetQHYCCDResolution(void *h, uint32_t x, uint32_t y, uint32_t w, uint32_t hh) {
    if (x + w > (uint32_t)cam.sw || y + hh > (uint32_t)cam.sh) return 0xFFFFFFFF;
    cam.x = x; cam.y = y; cam.w = w; cam.h = hh;
    return 0;
}
uint32_t GetQHYCCDMemLength(void *h) { return sizeof buf; }
uint32_t ExpQHYCCDSingleFrame(void *h) { return opened ? 0 : 0xFFFFFFFF; }
/* The exposure runs here: the call returns once the frame is read. */
uint32_t GetQHYCCDSingleFrame(void *h, uint32_t *w, uint32_t *hh, uint32_t *bpp, uint32_t *ch, uint8_t *data) {
    if (!opened) return 0xFFFFFFFF;
    cam.buf = data;
    sky_expose(&cam, (int)(ctl[8].value / 1000));
    *w = cam.w; *hh = cam.h; *bpp = cam.bytes * 8; *ch = 1;
    return 0;
}
uint32_t CancelQHYCCDExposingAndReadout(void *h) { return 0; }
/* Directions: 0 East, 1 North, 2 South, 3 West; the pulse ends by itself after ms. */
uint32_t ControlQHYCCDGuide(void *h, uint32_t dir, uint16_t ms) {
    if (dir > 3) return 0xFFFFFFFF;
    sky_log(L, "ControlQHYCCDGuide dir=%u ms=%u", dir, ms);
    sky_guide(L, dir == 0 || dir == 3 ? SKY_RA : SKY_DEC, dir == 0 || dir == 1 ? -1 : 1, ms);
    return 0;
}
