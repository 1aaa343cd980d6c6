/* Stand-in for the Windows user32 library, built as libuser32.so beside the panel so that Mono's
 * DllImport("user32.dll") finds it. SetWindowPos moves the window through X11; the other calls have
 * no counterpart here and answer success. */
#include <X11/Xlib.h>
#include <stdint.h>

static Display *display;

/* Mono hands out the client X window of a form; the frame around it is its parent. */
int SetWindowPos(intptr_t hWnd, intptr_t hWndInsertAfter, int x, int y, int cx, int cy, unsigned flags)
{
    Window root, parent, *children = 0;
    unsigned int count;

    if (!display && !(display = XOpenDisplay(0)))
        return 0;
    if (!XQueryTree(display, (Window)hWnd, &root, &parent, &children, &count))
        return 0;
    if (children)
        XFree(children);
    XMoveWindow(display, parent != root ? parent : (Window)hWnd, x, y);
    XFlush(display);
    return 1;
}

int SetForegroundWindow(intptr_t hWnd) { return 1; }
int RegisterHotKey(intptr_t hWnd, int id, unsigned modifiers, unsigned vk) { return 1; }
int UnregisterHotKey(intptr_t hWnd, int id) { return 1; }
int ReleaseCapture(void) { return 1; }
int SendMessage(intptr_t hWnd, int msg, int wParam, int lParam) { return 0; }
