/* Stand-in for ArtemisCCD.dll (Artemis/Atik camera SDK, DllImport "ArtemisCCD.dll"), as used by
   Atik, and, built with -DL='"ArtemisHSC"', for ArtemisHSC.dll, as used by ArtemisHSC (binning,
   cooling, pulse guiding): device 0 is a 752x582 camera whose exposures show the simulated star;
   guide outputs are logged and move it. The struct and string layouts follow the drivers'
   declarations. */
#include "stubsky.h"
#include <stdint.h>
#include <string.h>
#include <time.h>
#ifndef L
#define L "ArtemisCCD"
#endif

typedef struct {
    int Protocol, nPixelsX, nPixelsY;
    float PixelMicronsX, PixelMicronsY;
    int bInterlacedCCD, bHasFIFO;
    uint16_t Description[40], Manufacturer[40];
} ARTEMISPROPERTIES;

static uint16_t buf[752 * 582];
static sky_cam cam = { 752, 582, 0, 0, 752, 582, 2, buf };
static int exposing, ready, bin = 1, setpoint = 2000;
static double end;
static time_t started;

void *ArtemisConnect(int dev) { return dev == 0 ? &cam : NULL; }
int ArtemisDisconnect(void *h) { sky_stop(); return 1; }
/* recv is the caller's 40-character buffer. */
int ArtemisGetDescription(char *recv, int info, int unit) {
    if (unit != 0) return 1;
    strcpy(recv, L " stand-in");
    return 0;
}
int ArtemisProperties(void *h, ARTEMISPROPERTIES *p) {
    p->Protocol = 0; p->nPixelsX = cam.sw; p->nPixelsY = cam.sh;
    p->PixelMicronsX = 8.6f; p->PixelMicronsY = 8.3f;
    p->bInterlacedCCD = 0; p->bHasFIFO = 1;
    return 0;
}
int ArtemisSubframe(void *h, int x, int y, int w, int hh) {
    cam.x = x; cam.y = y; cam.w = w; cam.h = hh;
    return 0;
}
int ArtemisSetAmplifierSwitched(void *h, int on) { return 0; }
int ArtemisSetProcessing(void *h, int options) { return 0; }
int ArtemisStartExposure(void *h, float seconds) {
    end = sky_now() + seconds * 1000; exposing = 1; ready = 0; started = time(NULL);
    return 0;
}
int ArtemisStopExposure(void *h) { if (exposing) end = sky_now(); return 0; }
int ArtemisAbortExposure(void *h) { exposing = ready = 0; return 0; }
/* The frame is read out once the exposure time has passed. */
int ArtemisImageReady(void *h) {
    if (exposing && sky_now() >= end) {
        sky_render(buf, 2, cam.sw / bin, cam.sh / bin, cam.x / bin, cam.y / bin, cam.w / bin, cam.h / bin);
        exposing = 0; ready = 1;
    }
    return ready;
}
int ArtemisGetImageData(void *h, int *x, int *y, int *w, int *hh, int *binx, int *biny) {
    *x = cam.x; *y = cam.y; *w = cam.w / bin; *hh = cam.h / bin; *binx = *biny = bin;
    return 0;
}
void *ArtemisImageBuffer(void *h) { return buf; }
/* The returned string belongs to the library: a static buffer that the next call overwrites. */
char *ArtemisLastStartTime(void *h) {
    static char s[32];
    strftime(s, sizeof s, "%Y-%m-%d %H:%M:%S", localtime(&started));
    return s;
}
/* Axis codes: 0 North, 1 South, 2 East, 3 West; each runs until ArtemisStopGuiding. */
int ArtemisGuide(void *h, int axis) {
    sky_log(L, "Guide axis=%d", axis);
    sky_guide(L, axis < 2 ? SKY_DEC : SKY_RA, axis & 1 ? 1 : -1, -1);
    return 0;
}
int ArtemisStopGuiding(void *h) { sky_log(L, "StopGuiding"); sky_stop(); return 0; }
int ArtemisBin(void *h, int x, int y) { if (x != y || x < 1 || x > 4) return 1; bin = x; return 0; }
int ArtemisHighPriority(void *h, int high) { return 0; }
/* Temperatures in 1/100 degree C; the sensor is taken to reach the set point at once. */
int ArtemisSetCooling(void *h, int sp) { sky_log(L, "SetCooling setpoint=%d", sp); setpoint = sp; return 0; }
int ArtemisCoolerWarmUp(void *h) { sky_log(L, "CoolerWarmUp"); setpoint = 2000; return 0; }
int ArtemisTemperatureSensorInfo(void *h, int sensor, int *t) { if (sensor != 1) return 1; *t = setpoint; return 0; }
/* Same axis codes as ArtemisGuide; the pulse ends by itself after ms. */
int ArtemisPulseGuide(void *h, int axis, int ms) {
    sky_log(L, "PulseGuide axis=%d ms=%d", axis, ms);
    sky_guide(L, axis < 2 ? SKY_DEC : SKY_RA, axis & 1 ? 1 : -1, ms);
    return 0;
}
