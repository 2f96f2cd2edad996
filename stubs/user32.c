/*
 * user32.c - stands in for the Windows user32.dll calls the program makes
 * (GetLastInputInfo, GetCursorPos, SetCursorPos, ShowCursor, GetWindowDC,
 * ReleaseDC, SetClassLong, GetClassLong, WindowFromPoint, SwitchToThisWindow,
 * ReleaseCapture, SendMessage) when it runs under Mono on X11.
 *
 * X11 is reached through libX11.so.6 loaded with dlopen at run time, on two
 * connections of its own (one for queries, one handed to libgdiplus for window
 * DCs), so no -dev package is needed to build. Without a display each call
 * does the nearest thing in-process (a remembered cursor position, no DC).
 * Window handles are Mono's X window ids.
 *
 * Build: gcc -shared -fPIC -O2 -o libuser32.so user32.c -lpthread -lm
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <dlfcn.h>
#include <pthread.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct { int x, y; } POINT;
typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;

/* ---- the few Xlib entry points used, with their own prototypes ---- */
typedef unsigned long XID;
typedef struct _XDisplay Display;
typedef struct { int type; unsigned long serial; int send_event; Display *display; XID window;
                 unsigned long message_type; int format; long l[5]; } XClientMessageEvent;
typedef struct { int type; Display *display; XID resourceid; unsigned long serial;
                 unsigned char error_code, request_code, minor_code; } XErrorEvent;
typedef int (*XErrorHandler)(Display *, XErrorEvent *);
static struct {
    void *lib;
    Display *(*OpenDisplay)(const char *);
    XID (*DefaultRootWindow)(Display *);
    int (*QueryPointer)(Display *, XID, XID *, XID *, int *, int *, int *, int *, unsigned *);
    int (*QueryKeymap)(Display *, char[32]);
    int (*WarpPointer)(Display *, XID, XID, int, int, unsigned, unsigned, int, int);
    int (*Flush)(Display *);
    int (*Sync)(Display *, int);
    int (*TranslateCoordinates)(Display *, XID, XID, int, int, int *, int *, XID *);
    int (*QueryTree)(Display *, XID, XID *, XID *, XID **, unsigned *);
    int (*Free)(void *);
    int (*RaiseWindow)(Display *, XID);
    int (*SetInputFocus)(Display *, XID, int, unsigned long);
    int (*GetGeometry)(Display *, XID, XID *, int *, int *, unsigned *, unsigned *, unsigned *, unsigned *);
    unsigned long (*InternAtom)(Display *, const char *, int);
    int (*SendEvent)(Display *, XID, int, long, void *);
    XErrorHandler (*SetErrorHandler)(XErrorHandler);
    Display *dpy;      /* queries, guarded by g_lock */
    Display *dcdpy;    /* window DCs, used by libgdiplus on the caller's thread */
    int tried;
} X;

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

static int x_open(void)
{
    if (X.tried) return X.dpy != NULL;
    X.tried = 1;
    X.lib = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL);
    if (!X.lib) return 0;
#define SYM(f, n) *(void **)&X.f = dlsym(X.lib, n)
    SYM(OpenDisplay, "XOpenDisplay"); SYM(DefaultRootWindow, "XDefaultRootWindow");
    SYM(QueryPointer, "XQueryPointer"); SYM(QueryKeymap, "XQueryKeymap"); SYM(WarpPointer, "XWarpPointer");
    SYM(Flush, "XFlush"); SYM(Sync, "XSync"); SYM(TranslateCoordinates, "XTranslateCoordinates");
    SYM(QueryTree, "XQueryTree"); SYM(Free, "XFree"); SYM(RaiseWindow, "XRaiseWindow");
    SYM(SetInputFocus, "XSetInputFocus"); SYM(GetGeometry, "XGetGeometry"); SYM(InternAtom, "XInternAtom");
    SYM(SendEvent, "XSendEvent"); SYM(SetErrorHandler, "XSetErrorHandler");
#undef SYM
    if (!X.OpenDisplay || !X.QueryPointer || !X.DefaultRootWindow) return 0;
    X.dpy = X.OpenDisplay(NULL);
    return X.dpy != NULL;
}

/* X errors from a stale window id are caught here instead of ending the process */
static int g_xerr;
static int trap_handler(Display *d, XErrorEvent *e) { (void)d; (void)e; g_xerr = 1; return 0; }
static XErrorHandler trap_begin(void) { g_xerr = 0; return X.SetErrorHandler ? X.SetErrorHandler(trap_handler) : NULL; }
static int trap_end(Display *d, XErrorHandler old) { if (X.Sync) X.Sync(d, 0); if (X.SetErrorHandler) X.SetErrorHandler(old); return g_xerr; }

static uint32_t tick_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);   /* Mono's Environment.TickCount counts the same clock */
    return (uint32_t)((uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

/* ---------------------------------------------------------------- input idle time */
static uint32_t g_lastInput; static int g_inputInit;
static int g_px, g_py; static unsigned g_mask; static char g_keys[32];
static int g_curX, g_curY;   /* cursor position kept in-process when there is no display */

static void poll_input(void)
{
    if (!g_inputInit) { g_inputInit = 1; g_lastInput = tick_ms(); }
    if (!x_open()) return;
    XID root = X.DefaultRootWindow(X.dpy), r, c; int rx, ry, wx, wy; unsigned m; char keys[32] = {0};
    if (!X.QueryPointer(X.dpy, root, &r, &c, &rx, &ry, &wx, &wy, &m)) return;
    if (X.QueryKeymap) X.QueryKeymap(X.dpy, keys);
    static int seen;
    if (seen && (rx != g_px || ry != g_py || m != g_mask || memcmp(keys, g_keys, 32) != 0)) g_lastInput = tick_ms();
    seen = 1; g_px = rx; g_py = ry; g_mask = m; memcpy(g_keys, keys, 32);
}

/* dwTime is the tick of the last pointer move, button or key change seen, first seen at load */
EXPORT int GetLastInputInfo(LASTINPUTINFO *plii)
{
    if (!plii || plii->cbSize != sizeof(LASTINPUTINFO)) return 0;
    pthread_mutex_lock(&g_lock);
    poll_input();
    plii->dwTime = g_lastInput;
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* ---------------------------------------------------------------- cursor */
EXPORT int GetCursorPos(POINT *p)
{
    if (!p) return 0;
    pthread_mutex_lock(&g_lock);
    poll_input();
    if (X.dpy) { p->x = g_px; p->y = g_py; } else { p->x = g_curX; p->y = g_curY; }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

EXPORT int SetCursorPos(int x, int y)
{
    pthread_mutex_lock(&g_lock);
    g_curX = x; g_curY = y;
    if (x_open() && X.WarpPointer) {
        X.WarpPointer(X.dpy, 0, X.DefaultRootWindow(X.dpy), 0, 0, 0, 0, x, y);
        X.Flush(X.dpy);
        /* the program moved the pointer itself: not user input */
        g_px = x; g_py = y;
    }
    pthread_mutex_unlock(&g_lock);
    return 1;
}

/* Windows keeps a display counter: show adds one, hide takes one, the new count is returned */
static int g_cursorCount;
EXPORT int ShowCursor(int show)
{
    pthread_mutex_lock(&g_lock);
    int r = show ? ++g_cursorCount : --g_cursorCount;
    pthread_mutex_unlock(&g_lock);
    return r;
}

/* ---------------------------------------------------------------- windows */
static XID toplevel_of(XID w)
{
    XID root = 0, parent = 0, *kids = NULL; unsigned n = 0;
    for (int depth = 0; depth < 64; depth++) {
        if (!X.QueryTree(X.dpy, w, &root, &parent, &kids, &n)) return 0;
        if (kids) X.Free(kids);
        if (!parent || parent == root) return w;
        w = parent;
    }
    return w;
}

EXPORT void *WindowFromPoint(POINT pt)
{
    void *r = NULL;
    pthread_mutex_lock(&g_lock);
    if (x_open() && X.TranslateCoordinates) {
        XID root = X.DefaultRootWindow(X.dpy), w = root, child = 0; int nx, ny;
        XErrorHandler old = trap_begin();
        for (int depth = 0; depth < 64; depth++) {
            if (!X.TranslateCoordinates(X.dpy, root, w, pt.x, pt.y, &nx, &ny, &child) || !child) break;
            w = child;
        }
        if (!trap_end(X.dpy, old) && w != root) r = (void *)(uintptr_t)w;
    }
    pthread_mutex_unlock(&g_lock);
    return r;
}

EXPORT int SwitchToThisWindow(void *hwnd, int fAltTab)
{
    (void)fAltTab;
    pthread_mutex_lock(&g_lock);
    int ok = 0;
    if (x_open() && hwnd && X.QueryTree) {
        XErrorHandler old = trap_begin();
        XID top = toplevel_of((XID)(uintptr_t)hwnd);
        if (top) { X.RaiseWindow(X.dpy, top); X.SetInputFocus(X.dpy, top, 2 /* RevertToParent */, 0); }
        ok = !trap_end(X.dpy, old) && top;
    }
    pthread_mutex_unlock(&g_lock);
    return ok;
}

/* pointer capture belongs to Mono's own X connection; there is none held on ours */
EXPORT int ReleaseCapture(void) { return 1; }

/* only WM_SYSCOMMAND/SC_MOVE is sent (drag a borderless window): ask the window manager to move it */
EXPORT int SendMessage(void *hwnd, int msg, int wParam, int lParam)
{
    (void)lParam;
    int r = 0;
    if (msg != 0x0112 || (wParam & 0xFFF0) != 0xF010) return 0;
    pthread_mutex_lock(&g_lock);
    if (x_open() && hwnd && X.InternAtom && X.SendEvent) {
        XErrorHandler old = trap_begin();
        XID root = X.DefaultRootWindow(X.dpy), top = toplevel_of((XID)(uintptr_t)hwnd), rr, cc; int rx = 0, ry = 0, wx, wy; unsigned m;
        X.QueryPointer(X.dpy, root, &rr, &cc, &rx, &ry, &wx, &wy, &m);
        if (top) {
            XClientMessageEvent ev; memset(&ev, 0, sizeof ev);
            ev.type = 33 /* ClientMessage */; ev.display = X.dpy; ev.window = top; ev.format = 32;
            ev.message_type = X.InternAtom(X.dpy, "_NET_WM_MOVERESIZE", 0);
            ev.l[0] = rx; ev.l[1] = ry; ev.l[2] = 8 /* _NET_WM_MOVERESIZE_MOVE */; ev.l[3] = 1; ev.l[4] = 1;
            /* the event is padded to XEvent's 192 bytes inside Xlib's copy */
            char buf[192]; memset(buf, 0, sizeof buf); memcpy(buf, &ev, sizeof ev);
            X.SendEvent(X.dpy, root, 0, (1L << 20) | (1L << 19), buf);
            X.Flush(X.dpy);
        }
        r = !trap_end(X.dpy, old) && top;
    }
    pthread_mutex_unlock(&g_lock);
    return r;
}

/* ---------------------------------------------------------------- window DC
 * Under Mono an HDC handed to Graphics.FromHdc is read by libgdiplus as a graphics
 * object bound to an X drawable, so the DC is such an object made for the window. */
static struct { void *lib; int (*FromXDrawable)(XID, Display *, void **); int (*Delete)(void *); int tried; } G;
static void *g_dcs[64];

EXPORT void *GetWindowDC(void *hwnd)
{
    void *dc = NULL;
    pthread_mutex_lock(&g_lock);
    if (hwnd && x_open()) {
        if (!G.tried) {
            G.tried = 1;
            G.lib = dlopen("libgdiplus.so.0", RTLD_NOW | RTLD_NOLOAD);
            if (!G.lib) G.lib = dlopen("libgdiplus.so.0", RTLD_NOW);
            if (G.lib) { *(void **)&G.FromXDrawable = dlsym(G.lib, "GdipCreateFromXDrawable_linux"); *(void **)&G.Delete = dlsym(G.lib, "GdipDeleteGraphics"); }
            if (G.FromXDrawable) X.dcdpy = X.OpenDisplay(NULL);
        }
        if (G.FromXDrawable && X.dcdpy) {
            /* the window must exist on the server before a DC is made for it */
            XID root; int x, y; unsigned w, h, b, d;
            XErrorHandler old = trap_begin();
            int ok = X.GetGeometry(X.dpy, (XID)(uintptr_t)hwnd, &root, &x, &y, &w, &h, &b, &d);
            if (!trap_end(X.dpy, old) && ok && G.FromXDrawable((XID)(uintptr_t)hwnd, X.dcdpy, &dc) != 0) dc = NULL;
            if (dc) for (int i = 0; i < 64; i++) if (!g_dcs[i]) { g_dcs[i] = dc; break; }
        }
    }
    pthread_mutex_unlock(&g_lock);
    return dc;
}

EXPORT int ReleaseDC(void *hwnd, void *hdc)
{
    (void)hwnd;
    int r = 0;
    pthread_mutex_lock(&g_lock);
    for (int i = 0; i < 64; i++)
        if (hdc && g_dcs[i] == hdc) {
            g_dcs[i] = NULL;
            if (X.dcdpy) X.Flush(X.dcdpy);   /* what was drawn through the DC goes to the server */
            if (G.Delete) G.Delete(hdc);
            r = 1;
            break;
        }
    pthread_mutex_unlock(&g_lock);
    return r;
}

/* ---------------------------------------------------------------- class longs (kept per window and index) */
typedef struct { uintptr_t hwnd; int index; int value; } ClassLong;
static ClassLong *g_cl; static int g_ncl;

EXPORT int GetClassLong(void *hwnd, int nIndex)
{
    int r = 0;
    pthread_mutex_lock(&g_lock);
    for (int i = 0; i < g_ncl; i++) if (g_cl[i].hwnd == (uintptr_t)hwnd && g_cl[i].index == nIndex) { r = g_cl[i].value; break; }
    pthread_mutex_unlock(&g_lock);
    return r;
}

EXPORT int SetClassLong(void *hwnd, int nIndex, int dwNewLong)
{
    int prev = 0, i;
    pthread_mutex_lock(&g_lock);
    for (i = 0; i < g_ncl; i++) if (g_cl[i].hwnd == (uintptr_t)hwnd && g_cl[i].index == nIndex) break;
    if (i == g_ncl) {
        g_cl = realloc(g_cl, (g_ncl + 1) * sizeof *g_cl);
        g_cl[g_ncl].hwnd = (uintptr_t)hwnd; g_cl[g_ncl].index = nIndex; g_cl[g_ncl].value = 0; g_ncl++;
    }
    prev = g_cl[i].value; g_cl[i].value = dwNewLong;
    pthread_mutex_unlock(&g_lock);
    return prev;
}
