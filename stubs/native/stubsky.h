/* Shared by the native device stand-ins: one simulated sky (a star that guide pulses move),
   frame rendering and the pulse log. Built once as libstubsky.so so every stand-in in a process
   sees the same star. */
#ifndef STUBSKY_H
#define STUBSKY_H
enum { SKY_RA, SKY_DEC };
/* Runs a guide motion. RA: dir +1 West, -1 East; Dec: dir +1 South, -1 North; dir 0 stops the axis.
   ms < 0 runs until the next call for that axis. The motion that ends is logged, under the lib
   that started it, as "pulse dir=<N|S|E|W> ms=<time it ran>". */
void sky_guide(const char *lib, int axis, int dir, int ms);
void sky_stop(void);
/* Appends "<epoch ms> <lib> <text>" to $MISALIX_STUB_LOG (default /tmp/misalix-stubs.log). */
void sky_log(const char *lib, const char *fmt, ...);
/* Renders sensor pixels [x, x+w) x [y, y+h) of an sw x sh sensor into buf, bytes 1 or 2 per pixel. */
void sky_render(void *buf, int bytes, int sw, int sh, int x, int y, int w, int h);
double sky_now(void); /* monotonic clock, ms */
/* Guide bits of the QHY5-style SDKs (East 0x10, North 0x20, South 0x40, West 0x80), ms per axis. */
void sky_st4(const char *lib, int bits, int ra_ms, int dec_ms);
void sky_cancel(const char *lib, int ra, int dec); /* CancelGuide(x, y) of those SDKs: stops the axes named */
/* A camera's readout: sensor size, region, bytes per pixel and a buffer of sw*sh 16-bit pixels. */
typedef struct { int sw, sh, x, y, w, h, bytes; void *buf; } sky_cam;
void sky_expose(sky_cam *c, int ms); /* waits out the exposure, then renders the region */
#endif
