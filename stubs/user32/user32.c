/* Stand-in for the Windows user32 library, built as libuser32.so beside the panel so that Mono's
 * DllImport("user32.dll") finds it. What Windows does for the panel is done here through X11:
 * SetWindowPos moves a window, SendMessage with a caption click drags it with the pointer, and
 * RegisterHotKey grabs a key on the root window and posts WM_HOTKEY to the window on each press.
 * The other calls have no counterpart here and answer success. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define WM_NCLBUTTONDOWN 0xA1
#define HT_CAPTION 2
#define WM_HOTKEY 0x0312
#define KEY_MODIFIERS (ShiftMask | ControlMask | Mod1Mask | Mod4Mask)

/* The UI thread's connection (moves and drags). */
static Display *display;

/* The hot keys' own connection, read by their thread; a press is matched against the registrations. */
struct hotkey {
    Window window;
    int id;
    unsigned modifiers, vk, state;
    KeyCode code;
};
static Display *keys;
static Atom post_message;
static struct hotkey *hotkeys;
static int hotkey_count;
static pthread_mutex_t hotkey_lock = PTHREAD_MUTEX_INITIALIZER;

static int open_display(void)
{
    return display || (display = XOpenDisplay(0));
}

/* Mono hands out the client X window of a form; the frame around it is its parent. */
static Window frame(Window window)
{
    Window root, parent, *children = 0;
    unsigned int count;

    if (!XQueryTree(display, window, &root, &parent, &children, &count))
        return window;
    if (children)
        XFree(children);
    return parent != root ? parent : window;
}

int SetWindowPos(intptr_t hWnd, intptr_t hWndInsertAfter, int x, int y, int cx, int cy, unsigned flags)
{
    if (!open_display())
        return 0;
    XMoveWindow(display, frame((Window)hWnd), x, y);
    XFlush(display);
    return 1;
}

/* A caption click is Windows' move loop: the frame follows the pointer, at the offset where it was
 * taken, until the left button is up. Any other message answers 0. */
int SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    Window root, child, moved;
    int x, y, px, py, wx, wy;
    unsigned int mask;

    if (msg != WM_NCLBUTTONDOWN || wParam != HT_CAPTION || !open_display())
        return 0;
    moved = frame((Window)hWnd);
    root = DefaultRootWindow(display);
    XTranslateCoordinates(display, moved, root, 0, 0, &x, &y, &child);
    if (!XQueryPointer(display, root, &root, &child, &px, &py, &wx, &wy, &mask))
        return 0;
    x = px - x;
    y = py - y;
    do {
        usleep(10000);
        XQueryPointer(display, root, &root, &child, &px, &py, &wx, &wy, &mask);
        XMoveWindow(display, moved, px - x, py - y);
        XFlush(display);
    } while (mask & Button1Mask);
    return 0;
}

/* Windows' modifiers (1 Alt, 2 Control, 4 Shift, 8 Win) as X modifier masks. */
static unsigned x_modifiers(unsigned modifiers)
{
    return (modifiers & 1 ? Mod1Mask : 0) | (modifiers & 2 ? ControlMask : 0) |
        (modifiers & 4 ? ShiftMask : 0) | (modifiers & 8 ? Mod4Mask : 0);
}

/* Letters, digits, the numeric keypad and F1-F24; 0 for any other virtual key. */
static KeySym keysym(unsigned vk)
{
    if ((vk >= 0x41 && vk <= 0x5A) || (vk >= 0x30 && vk <= 0x39))
        return vk;
    if (vk >= 0x60 && vk <= 0x69)
        return XK_KP_0 + vk - 0x60;
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + vk - 0x70;
    return 0;
}

/* The key is grabbed whatever the state of Caps Lock and Num Lock. */
static void grab(KeyCode code, unsigned state, int on)
{
    unsigned locks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };
    int i;

    for (i = 0; i < 4; i++) {
        if (on)
            XGrabKey(keys, code, state | locks[i], DefaultRootWindow(keys), False, GrabModeAsync, GrabModeAsync);
        else
            XUngrabKey(keys, code, state | locks[i], DefaultRootWindow(keys));
    }
    XFlush(keys);
}

/* Drops the registrations that match; the key is released once no registration holds it. */
static void drop(Window window, int by_window, int id)
{
    int i, j;

    for (i = hotkey_count - 1; i >= 0; i--) {
        struct hotkey gone = hotkeys[i];
        if (gone.window != window || (!by_window && gone.id != id))
            continue;
        memmove(&hotkeys[i], &hotkeys[i + 1], (--hotkey_count - i) * sizeof *hotkeys);
        for (j = 0; j < hotkey_count && (hotkeys[j].code != gone.code || hotkeys[j].state != gone.state); j++)
            ;
        if (j == hotkey_count)
            grab(gone.code, gone.state, 0);
    }
}

/* A press goes to the newest registration of its key, as a message posted to that window: Mono
 * takes a client message of type _SWF_PostMessageAtom as (hWnd, message, wParam, lParam). A window
 * that is destroyed loses its hot keys, as on Windows. */
static void *read_keys(void *unused)
{
    XEvent event;
    int i;

    for (;;) {
        XNextEvent(keys, &event);
        pthread_mutex_lock(&hotkey_lock);
        if (event.type == DestroyNotify)
            drop(event.xdestroywindow.window, 1, 0);
        for (i = hotkey_count - 1; event.type == KeyPress && i >= 0; i--) {
            struct hotkey *key = &hotkeys[i];
            if (key->code != event.xkey.keycode || key->state != (event.xkey.state & KEY_MODIFIERS))
                continue;
            XEvent post = { 0 };
            post.xclient.type = ClientMessage;
            post.xclient.window = key->window;
            post.xclient.message_type = post_message;
            post.xclient.format = 32;
            post.xclient.data.l[0] = key->window;
            post.xclient.data.l[1] = WM_HOTKEY;
            post.xclient.data.l[2] = key->id;
            post.xclient.data.l[3] = (key->vk << 16) | key->modifiers;
            XSendEvent(keys, key->window, False, 0, &post);
            XFlush(keys);
            break;
        }
        pthread_mutex_unlock(&hotkey_lock);
    }
    return 0;
}

int RegisterHotKey(intptr_t hWnd, int id, unsigned modifiers, unsigned vk)
{
    pthread_t reader;
    KeyCode code;

    pthread_mutex_lock(&hotkey_lock);
    if (!keys) {
        XInitThreads();
        if (!(keys = XOpenDisplay(0))) {
            pthread_mutex_unlock(&hotkey_lock);
            return 0;
        }
        post_message = XInternAtom(keys, "_SWF_PostMessageAtom", False);
        pthread_create(&reader, 0, read_keys, 0);
    }
    code = keysym(vk) ? XKeysymToKeycode(keys, keysym(vk)) : 0;
    if (code) {
        hotkeys = realloc(hotkeys, (hotkey_count + 1) * sizeof *hotkeys);
        hotkeys[hotkey_count++] = (struct hotkey) { hWnd, id, modifiers & 15, vk, x_modifiers(modifiers), code };
        XSelectInput(keys, hWnd, StructureNotifyMask);
        grab(code, x_modifiers(modifiers), 1);
    }
    pthread_mutex_unlock(&hotkey_lock);
    return code != 0;
}

int UnregisterHotKey(intptr_t hWnd, int id)
{
    pthread_mutex_lock(&hotkey_lock);
    if (keys)
        drop(hWnd, 0, id);
    pthread_mutex_unlock(&hotkey_lock);
    return 1;
}

int SetForegroundWindow(intptr_t hWnd) { return 1; }
int ReleaseCapture(void) { return 1; }
