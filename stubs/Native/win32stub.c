/* Stand-in for the Win32 functions of user32.dll and UxTheme.dll that the code calls through P/Invoke
 * (they don't exist under Mono on Linux). DataWindowBase.dll.config maps those DLL names here.
 * The window calls of the window hider and the on-screen keyboard work on the display's top-level X11
 * windows (Xlib loaded at run time, as libgdiplus is): EnumWindows lists them, GetWindowText gives their
 * name, IsWindowVisible tells a viewable one, Get/SetForegroundWindow read and set the input focus,
 * ShowWindowAsync maps or unmaps, SetWindowPos moves, sizes, shows or hides. A handle is an X window id
 * (a Mono control's handle is one too). Theme calls do nothing and report success; GetWindowDC hands out a
 * GDI+ graphics on a small off-screen bitmap (so Graphics.FromHdc works and the drawing is dropped),
 * which ReleaseDC frees; GetComboBoxInfo reports empty rectangles; GetKeyState reports no key down;
 * thread and process ids are unknown (0). */
#include <dlfcn.h>
#include <stddef.h>
#include <string.h>

typedef int (*CreateBitmapFn)(int, int, int, int, void *, void **);
typedef int (*GraphicsFromImageFn)(void *, void **);
typedef int (*DeleteFn)(void *);

static void *gdiplus;
static CreateBitmapFn create_bitmap;
static GraphicsFromImageFn graphics_from_image;
static DeleteFn delete_graphics, dispose_image;

#define SLOTS 64
static void *slot_graphics[SLOTS], *slot_bitmap[SLOTS];

static int load_gdiplus(void)
{
    if (gdiplus) return 1;
    gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    if (!gdiplus) gdiplus = dlopen("libgdiplus.so", RTLD_LAZY);
    if (!gdiplus) return 0;
    create_bitmap = (CreateBitmapFn)dlsym(gdiplus, "GdipCreateBitmapFromScan0");
    graphics_from_image = (GraphicsFromImageFn)dlsym(gdiplus, "GdipGetImageGraphicsContext");
    delete_graphics = (DeleteFn)dlsym(gdiplus, "GdipDeleteGraphics");
    dispose_image = (DeleteFn)dlsym(gdiplus, "GdipDisposeImage");
    return create_bitmap && graphics_from_image && delete_graphics && dispose_image;
}

void *GetWindowDC(void *hwnd)
{
    void *bitmap = NULL, *graphics = NULL;
    int i;
    if (!load_gdiplus()) return NULL;
    for (i = 0; i < SLOTS && slot_graphics[i]; i++) ;
    if (i == SLOTS) return NULL;
    if (create_bitmap(4, 4, 0, 0x26200A /* 32bpp ARGB */, NULL, &bitmap) != 0) return NULL;
    if (graphics_from_image(bitmap, &graphics) != 0) { dispose_image(bitmap); return NULL; }
    slot_graphics[i] = graphics;
    slot_bitmap[i] = bitmap;
    return graphics;
}

int ReleaseDC(void *hwnd, void *hdc)
{
    int i;
    for (i = 0; i < SLOTS; i++)
        if (hdc && slot_graphics[i] == hdc)
        {
            delete_graphics(slot_graphics[i]);
            dispose_image(slot_bitmap[i]);
            slot_graphics[i] = slot_bitmap[i] = NULL;
            return 1;
        }
    return 0;
}

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int cbSize; RECT rcItem; RECT rcButton; int stateButton; void *hwndCombo, *hwndItem, *hwndList; } COMBOBOXINFO;

int GetComboBoxInfo(void *hwnd, COMBOBOXINFO *info)
{
    if (!info) return 0;
    int size = info->cbSize;
    memset(info, 0, sizeof(COMBOBOXINFO));
    info->cbSize = size;
    info->hwndCombo = hwnd;
    return 1;
}

/* Xlib, loaded at run time; no display gives the answers of a desktop without windows. */
typedef struct { int x, y, width, height, border_width, depth; void *visual; unsigned long root;
    int class_, bit_gravity, win_gravity, backing_store; unsigned long backing_planes, backing_pixel;
    int save_under; unsigned long colormap; int map_installed, map_state;
    long all_event_masks, your_event_mask, do_not_propagate_mask; int override_redirect; void *screen; } XWindowAttributes;
static void *display;
static void *(*xOpenDisplay)(const char *);
static unsigned long (*xDefaultRootWindow)(void *);
static int (*xQueryTree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *);
static int (*xFetchName)(void *, unsigned long, char **);
static int (*xGetWindowAttributes)(void *, unsigned long, XWindowAttributes *);
static int (*xGetInputFocus)(void *, unsigned long *, int *);
static int (*xSetInputFocus)(void *, unsigned long, int, unsigned long);
static int (*xFree)(void *), (*xSync)(void *, int);
static int (*xMapRaised)(void *, unsigned long), (*xUnmapWindow)(void *, unsigned long);
static int (*xMoveWindow)(void *, unsigned long, int, int), (*xResizeWindow)(void *, unsigned long, unsigned, unsigned);

/* Window handles may come as int (32 bits): X ids fit. */
#define XID(h) ((unsigned long)(unsigned)(size_t)(h))

static int load_x11(void)
{
    void *x11;
    if (display) return 1;
    if (!(x11 = dlopen("libX11.so.6", RTLD_LAZY))) return 0;
#define SYM(f, n) *(void **)&f = dlsym(x11, n)
    SYM(xOpenDisplay, "XOpenDisplay"); SYM(xDefaultRootWindow, "XDefaultRootWindow"); SYM(xQueryTree, "XQueryTree");
    SYM(xFetchName, "XFetchName"); SYM(xGetWindowAttributes, "XGetWindowAttributes"); SYM(xGetInputFocus, "XGetInputFocus");
    SYM(xSetInputFocus, "XSetInputFocus"); SYM(xFree, "XFree"); SYM(xSync, "XSync"); SYM(xMapRaised, "XMapRaised");
    SYM(xUnmapWindow, "XUnmapWindow"); SYM(xMoveWindow, "XMoveWindow"); SYM(xResizeWindow, "XResizeWindow");
    display = xOpenDisplay(NULL);
    return display != NULL;
}

/* The top-level window (a child of the root) that holds w. */
static unsigned long top_level(unsigned long w)
{
    unsigned long root, parent, *children;
    unsigned n;
    while (w && xQueryTree(display, w, &root, &parent, &children, &n))
    {
        if (children) xFree(children);
        if (parent == root) return w;
        w = parent;
    }
    return 0;
}

int EnumWindows(int (*callback)(void *, void *), void *lparam)
{
    unsigned long root, parent, *children = NULL;
    unsigned n = 0;
    if (!load_x11() || !xQueryTree(display, xDefaultRootWindow(display), &root, &parent, &children, &n)) return 1;
    while (n > 0 && callback((void *)children[n - 1], lparam)) n--;   /* topmost first */
    if (children) xFree(children);
    return 1;
}

int IsWindowVisible(void *hwnd)
{
    XWindowAttributes a;
    return load_x11() && xGetWindowAttributes(display, XID(hwnd), &a) && a.map_state == 2 /* IsViewable */;
}

int GetWindowText(void *hwnd, char *text, int count)
{
    char *name = NULL;
    if (!text || count <= 0) return 0;
    text[0] = 0;
    if (load_x11() && xFetchName(display, XID(hwnd), &name) && name)
    {
        strncpy(text, name, count - 1);
        text[count - 1] = 0;
        xFree(name);
    }
    return (int)strlen(text);
}

void *GetForegroundWindow(void)
{
    unsigned long focus = 0;
    int revert;
    if (!load_x11()) return NULL;
    xGetInputFocus(display, &focus, &revert);
    return focus > 1 /* not None nor PointerRoot */ ? (void *)top_level(focus) : NULL;
}

int SetForegroundWindow(void *hwnd)
{
    unsigned long w;
    XWindowAttributes a;
    if (!load_x11() || !(w = top_level(XID(hwnd))) || !xGetWindowAttributes(display, w, &a) || a.map_state != 2) return 0;
    xMapRaised(display, w);
    xSetInputFocus(display, w, 2 /* RevertToParent */, 0);
    xSync(display, 0);
    return 1;
}

int ShowWindowAsync(void *hwnd, int cmd)
{
    if (!load_x11()) return 0;
    if (cmd == 0 /* SW_HIDE */) xUnmapWindow(display, XID(hwnd)); else xMapRaised(display, XID(hwnd));
    xSync(display, 0);
    return 1;
}

int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags)
{
    if (!load_x11()) return 0;
    if (!(flags & 0x2 /* SWP_NOMOVE */)) xMoveWindow(display, XID(hwnd), x, y);
    if (!(flags & 0x1 /* SWP_NOSIZE */) && cx > 0 && cy > 0) xResizeWindow(display, XID(hwnd), cx, cy);
    if (flags & 0x40 /* SWP_SHOWWINDOW */) xMapRaised(display, XID(hwnd));
    if (flags & 0x80 /* SWP_HIDEWINDOW */) xUnmapWindow(display, XID(hwnd));
    xSync(display, 0);
    return 1;
}

int SendMessage(void *hwnd, int msg, void *wparam, void *lparam) { return 0; }
int SetWindowTheme(void *hwnd, const void *app, const void *ids) { return 0; }
void *GetWindowThreadProcessId(void *hwnd, unsigned *pid) { if (pid) *pid = 0; return NULL; }
void *AttachThreadInput(void *a, void *b, int attach) { return (void *)1; }
int IsIconic(void *hwnd) { return 0; }
int IsZoomed(void *hwnd) { return 0; }
short GetKeyState(int key) { return 0; }
