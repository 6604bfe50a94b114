/*
 * Stand-in for the modem lines (DTR, RTS) of the receiver's serial port, which a pseudo-terminal
 * lacks. Loaded with LD_PRELOAD, it passes every ioctl() on to the real one and answers success
 * where TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC fail with ENOTTY (TIOCMGET reports no lines), so
 * that mono's SerialPort.Open succeeds on the stand-in receiver's pty.
 * Build: gcc -shared -fPIC -o modemlines.so modemlines.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
