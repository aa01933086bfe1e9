/* Stand-in for SBIGUDrv.dll (SBIG universal camera driver, DllImport "SBIGUDrv.dll"), as used by
   SBIGCam: one USB camera whose imaging CCD (765x510) and tracking CCD (192x165) expose the
   simulated star; relay (guide) commands are logged and move it. Commands the driver does not
   know answer CE_UNKNOWN_COMMAND (4). */
#include "stubsky.h"
#include <stdint.h>
#include <string.h>
#define L "SBIGUDrv"

enum { CE_CAMERA_NOT_FOUND = 1, CE_NO_EXPOSURE = 3, CE_UNKNOWN_COMMAND = 4, CE_BAD_PARAMETER = 6,
       CE_DRIVER_NOT_OPEN = 20, CE_DEVICE_NOT_OPEN = 28 };
typedef struct { uint16_t ccd; uint32_t exposureTime; uint16_t abg, shutter, mode, top, left, height, width; } StartExp2;
typedef struct { uint16_t ccd, mode, top, left, height, width; } Readout;
typedef struct { uint16_t ccd, mode, start, length; } Line;
typedef struct { uint16_t deviceType, lpt; uint32_t ip; } OpenDev;
typedef struct { uint16_t xp, xm, yp, ym; } Relay;
typedef struct { uint16_t mode, width, height, gain; uint32_t pw, ph; } ReadoutInfo;
typedef struct { uint16_t fw, type; char name[64]; uint16_t modes; ReadoutInfo ri[20]; } CCDInfo;
typedef struct { uint16_t found, type; char name[64]; char serial[10]; } __attribute__((packed)) UsbInfo;

static const struct { int w, h; uint32_t bcd; } chip[2] = { { 765, 510, 0x900 }, { 192, 165, 0x740 } };
static uint16_t frame[765 * 510];
static int driver, device, linked, exposing[2], line;
static double end[2];
static Readout ro;

short SBIGUnivDrvCommand(short cmd, void *p, void *r) {
    if (cmd == 17) { driver = 1; return 0; }                       /* CC_OPEN_DRIVER */
    if (!driver) return CE_DRIVER_NOT_OPEN;
    switch (cmd) {
    case 18: driver = device = linked = 0; sky_stop(); return 0;   /* CC_CLOSE_DRIVER */
    case 40: {                                                     /* CC_QUERY_USB */
        uint8_t *res = r; UsbInfo u = { 1, 16, "SBIG stand-in", "SN0001" };
        memset(res, 0, 2 + 4 * sizeof u);
        *(uint16_t *)res = 1; memcpy(res + 2, &u, sizeof u);
        return 0; }
    case 27:                                                       /* CC_OPEN_DEVICE */
        if (((OpenDev *)p)->deviceType != 0x7F02) return CE_CAMERA_NOT_FOUND;
        device = 1; return 0;
    case 28: device = linked = 0; sky_stop(); return 0;            /* CC_CLOSE_DEVICE */
    }
    if (!device) return CE_DEVICE_NOT_OPEN;
    switch (cmd) {
    case 9: linked = 1; *(uint16_t *)r = 16; return 0;             /* CC_ESTABLISH_LINK */
    case 11: {                                                     /* CC_GET_CCD_INFO */
        uint16_t req = *(uint16_t *)p; CCDInfo *ci = r;
        if (req > 1) return CE_BAD_PARAMETER;
        memset(ci, 0, sizeof *ci);
        strcpy(ci->name, req ? "SBIG stand-in tracking" : "SBIG stand-in imaging");
        ci->type = 16; ci->modes = 3;
        for (int m = 0; m < 3; m++)
            ci->ri[m] = (ReadoutInfo){ m, chip[req].w / (m + 1), chip[req].h / (m + 1), 0x100,
                                       chip[req].bcd * (m + 1), chip[req].bcd * (m + 1) };
        return 0; }
    case 50: {                                                     /* CC_START_EXPOSURE2 */
        StartExp2 *s = p;
        if (s->ccd > 1 || s->mode > 2) return CE_BAD_PARAMETER;
        exposing[s->ccd] = 1; end[s->ccd] = sky_now() + s->exposureTime * 10.0;
        return 0; }
    case 12: {                                                     /* CC_QUERY_COMMAND_STATUS */
        uint16_t st = 0;
        for (int c = 0; c < 2; c++)
            if (exposing[c]) st |= (sky_now() >= end[c] ? 3 : 2) << (2 * c);
        *(uint16_t *)r = st; return 0; }
    case 2: {                                                      /* CC_END_EXPOSURE */
        uint16_t c = *(uint16_t *)p & 1;
        if (!exposing[c]) return CE_NO_EXPOSURE;
        exposing[c] = 0; return 0; }
    case 35: {                                                     /* CC_START_READOUT */
        Readout *q = p; int b = q->mode + 1;
        if (q->ccd > 1 || q->mode > 2 || q->left + q->width > chip[q->ccd].w / b || q->top + q->height > chip[q->ccd].h / b)
            return CE_BAD_PARAMETER;
        ro = *q; line = 0;
        sky_render(frame, 2, chip[q->ccd].w / b, chip[q->ccd].h / b, q->left, q->top, q->width, q->height);
        return 0; }
    case 3: {                                                      /* CC_READOUT_LINE */
        Line *l = p;
        if (line >= ro.height || l->start < ro.left || l->start + l->length > ro.left + ro.width) return CE_BAD_PARAMETER;
        memcpy(r, frame + line++ * ro.width + (l->start - ro.left), l->length * 2);
        return 0; }
    case 25: line = 0; return 0;                                   /* CC_END_READOUT */
    case 7: {                                                      /* CC_ACTIVATE_RELAY, 1/100 s */
        Relay *rl = p;
        sky_log(L, "ActivateRelay x+=%u x-=%u y+=%u y-=%u", rl->xp, rl->xm, rl->yp, rl->ym);
        sky_guide(L, SKY_RA, rl->xp ? -1 : rl->xm ? 1 : 0, (rl->xp + rl->xm) * 10);
        sky_guide(L, SKY_DEC, rl->yp ? -1 : rl->ym ? 1 : 0, (rl->yp + rl->ym) * 10);
        return 0; }
    }
    return CE_UNKNOWN_COMMAND;
}
