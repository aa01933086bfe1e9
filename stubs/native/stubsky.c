/* Shared core of the native device stand-ins (camera SDKs and guide ports): see stubsky.h. */
#include "stubsky.h"
#include <math.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <time.h>

#define RATE 5.0 /* pixels per second of guide motion */
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;
static double star[2] = { 0.3, -0.2 };   /* star offset from the sensor centre, pixels */
static struct { int dir, ms; double t0; const char *lib; } ax[2];
static uint32_t seed = 2463534242u;

static double now_ms(int clock) {
    struct timespec ts; clock_gettime(clock, &ts);
    return ts.tv_sec * 1e3 + ts.tv_nsec / 1e6;
}

void sky_log(const char *lib, const char *fmt, ...) {
    va_list ap;
    const char *path = getenv("MISALIX_STUB_LOG");
    FILE *f = fopen(path && *path ? path : "/tmp/misalix-stubs.log", "a");
    if (!f) return;
    fprintf(f, "%lld %s ", (long long)now_ms(CLOCK_REALTIME), lib);
    va_start(ap, fmt); vfprintf(f, fmt, ap); va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* Milliseconds the axis has moved so far (capped by its own duration). */
static double ran(int a, double t) {
    double e = t - ax[a].t0;
    return ax[a].dir == 0 ? 0 : (ax[a].ms >= 0 && e > ax[a].ms) ? ax[a].ms : e;
}

void sky_guide(const char *lib, int axis, int dir, int ms) {
    static const char *names[2][2] = { { "E", "W" }, { "N", "S" } };
    pthread_mutex_lock(&mtx);
    double t = now_ms(CLOCK_MONOTONIC), e = ran(axis, t);
    if (ax[axis].dir) {
        star[axis] += ax[axis].dir * RATE * e / 1000;
        sky_log(ax[axis].lib, "pulse dir=%s ms=%.0f", names[axis][ax[axis].dir > 0], e);
    }
    ax[axis].dir = dir; ax[axis].ms = ms; ax[axis].t0 = t; ax[axis].lib = lib;
    pthread_mutex_unlock(&mtx);
}

void sky_stop(void) {
    sky_guide(NULL, SKY_RA, 0, 0);
    sky_guide(NULL, SKY_DEC, 0, 0);
}

double sky_now(void) { return now_ms(CLOCK_MONOTONIC); }

static double rnd(void) { seed ^= seed << 13; seed ^= seed >> 17; seed ^= seed << 5; return seed / 4294967296.0; }

void sky_render(void *buf, int bytes, int sw, int sh, int x0, int y0, int w, int h) {
    pthread_mutex_lock(&mtx);
    double t = now_ms(CLOCK_MONOTONIC), c[2];
    for (int a = 0; a < 2; a++)
        c[a] = (a ? sh : sw) / 2.0 + star[a] + ax[a].dir * RATE * ran(a, t) / 1000;
    double full = bytes == 1 ? 255 : 65535;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            double dx = x0 + x - c[0], dy = y0 + y - c[1], r2 = dx * dx + dy * dy;
            double v = 0.08 + (rnd() + rnd() + rnd() - 1.5) * 0.01;
            if (r2 < 100) v += 0.6 * exp(-r2 / (2 * 1.6 * 1.6));
            v = (v < 0 ? 0 : v > 1 ? 1 : v) * full;
            if (bytes == 1) ((uint8_t *)buf)[y * w + x] = (uint8_t)v;
            else ((uint16_t *)buf)[y * w + x] = (uint16_t)v;
        }
    pthread_mutex_unlock(&mtx);
}

static void sleep_ms(int ms) {
    if (ms <= 0) return;
    struct timespec ts = { ms / 1000, (ms % 1000) * 1000000L };
    nanosleep(&ts, NULL);
}

void sky_st4(const char *lib, int bits, int ra_ms, int dec_ms) {
    if (bits & 0x90) sky_guide(lib, SKY_RA, bits & 0x80 ? 1 : -1, ra_ms);
    if (bits & 0x60) sky_guide(lib, SKY_DEC, bits & 0x40 ? 1 : -1, dec_ms);
}

void sky_expose(sky_cam *c, int ms) {
    sleep_ms(ms);
    sky_render(c->buf, c->bytes, c->sw, c->sh, c->x, c->y, c->w, c->h);
}

void sky_cancel(const char *lib, int ra, int dec) {
    sky_log(lib, "CancelGuide x=%d y=%d", ra, dec);
    if (ra) sky_guide(NULL, SKY_RA, 0, 0);
    if (dec) sky_guide(NULL, SKY_DEC, 0, 0);
}
