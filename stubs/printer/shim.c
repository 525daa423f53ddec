/* Stand-in for the serial printer's port: an LD_PRELOAD library that lets Mono's
 * System.IO.Ports.SerialPort open a pseudo-terminal (stubs/printer/run.sh) as if it were a COM port.
 *
 * SerialPort.Open sets DTR and RTS through libMonoPosixHelper's set_signal, which reads the modem
 * lines with TIOCMGET and writes them with TIOCMSET; a pty refuses both (ENOTTY) and Open throws.
 * When the real ioctl refuses one of these two, answer it here with success, keeping the lines in
 * memory (the far end reads as ready: CTS, DSR, CD). Every other call goes to the real ioctl.
 *
 * Build: gcc -shared -fPIC -o stubs/printer/libserialshim.so stubs/printer/shim.c -ldl
 * Use:   LD_PRELOAD=/path/to/libserialshim.so mono MobileEnc.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int linhas = TIOCM_CTS | TIOCM_DSR | TIOCM_CAR;

int ioctl(int fd, unsigned long pedido, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, pedido);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *)) dlsym(RTLD_NEXT, "ioctl");

    r = real_ioctl(fd, pedido, arg);
    if (r == -1 && (errno == ENOTTY || errno == EINVAL)) {
        if (pedido == TIOCMGET) {
            *(int *) arg = linhas;
            return 0;
        }
        if (pedido == TIOCMSET) {
            linhas = (linhas & ~(TIOCM_DTR | TIOCM_RTS)) | (*(int *) arg & (TIOCM_DTR | TIOCM_RTS));
            return 0;
        }
    }
    return r;
}
