/*
 * Stand-in for the modem lines of a serial port (part of the receiver stand-in). Mono 6.8's
 * SerialPort sets DTR/RTS when it opens a port and gives up when the device refuses; a Linux
 * pseudo-terminal refuses those requests (ENOTTY). Preloaded into the program
 * (LD_PRELOAD=.../libptymodem.so), this answers them for such a device with a held line state,
 * as a serial port without modem lines would, and leaves every other request alone.
 * Build: gcc -shared -fPIC -O2 -o libptymodem.so ptymodem.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real_ioctl(fd, request, arg);
    if (r == -1 && errno == ENOTTY && arg) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        }
    }
    return r;
}
