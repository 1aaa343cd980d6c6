/* Stand-in for the modem lines (DTR, RTS, ...) of a real serial port, for the device stand-in's
 * pseudo-terminal. Mono's SerialPort.Open sets DTR and RTS with modem-line ioctls, which a
 * pseudo-terminal refuses ("Inappropriate ioctl for device"); preloaded into the panel's process
 * (LD_PRELOAD), this answers those requests with success when the real call fails.
 * src/SSCXLPanel.csproj builds it beside the panel as libptyioctl.so. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    int result = real(fd, request, arg);
    if (result == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
