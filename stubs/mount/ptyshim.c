/* Stand-in for a real serial port's modem-control lines: an LD_PRELOAD library that lets
   TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC succeed on a pseudo-terminal (/dev/pts/N), so that
   System.IO.Ports.SerialPort under Mono can open a pty served by mountsim.py.
   TIOCMGET reports DSR, CTS and CD set; every other call passes through unchanged.
   A pty has no output queue (what is written has already reached mountsim.py), so
   tcflush(TCOFLUSH) - SerialPort.DiscardOutBuffer - is a no-op on a pty instead of
   flushing unread bytes at the far end; TCIOFLUSH keeps only its input half.
   Build: gcc -shared -fPIC -o libptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <sys/ioctl.h>
#include <termios.h>

static int is_pty(int fd)
{
    char link[64], path[256];
    ssize_t n;
    snprintf(link, sizeof link, "/proc/self/fd/%d", fd);
    n = readlink(link, path, sizeof path - 1);
    if (n <= 0) return 0;
    path[n] = 0;
    return strncmp(path, "/dev/pts/", 9) == 0 || strcmp(path, "/dev/ptmx") == 0;
}

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r, saved;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real_ioctl(fd, req, arg);
    if (r != -1 || (req != TIOCMGET && req != TIOCMSET && req != TIOCMBIS && req != TIOCMBIC))
        return r;
    saved = errno;
    if (!is_pty(fd)) {
        errno = saved;
        return r;
    }
    if (req == TIOCMGET && arg)
        *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
    return 0;
}

int tcflush(int fd, int queue)
{
    static int (*real_tcflush)(int, int);
    if (!real_tcflush)
        real_tcflush = (int (*)(int, int))dlsym(RTLD_NEXT, "tcflush");
    if (is_pty(fd) && queue != TCIFLUSH)
        return queue == TCOFLUSH ? 0 : real_tcflush(fd, TCIFLUSH);
    return real_tcflush(fd, queue);
}
