/* Stand-in for the Win32 functions of user32.dll and UxTheme.dll that the code calls through P/Invoke
 * (they don't exist under Mono on Linux). DataWindowBase.dll.config maps those DLL names here.
 * Window placement, focus and theme calls do nothing and report success; GetWindowDC hands out a
 * GDI+ graphics on a small off-screen bitmap (so Graphics.FromHdc works and the drawing is dropped),
 * which ReleaseDC frees; GetComboBoxInfo reports empty rectangles; GetKeyState reports no key down;
 * window enumeration finds no native windows. */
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

int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
int SendMessage(void *hwnd, int msg, void *wparam, void *lparam) { return 0; }
int SetWindowTheme(void *hwnd, const void *app, const void *ids) { return 0; }
void *GetForegroundWindow(void) { return NULL; }
int SetForegroundWindow(void *hwnd) { return 1; }
void *GetWindowThreadProcessId(void *hwnd, unsigned *pid) { if (pid) *pid = 0; return NULL; }
/* No native top-level windows are known here: the enumeration finds none. */
int EnumWindows(void *callback, void *lparam) { return 1; }
int IsWindowVisible(void *hwnd) { return 0; }
int GetWindowText(void *hwnd, char *text, int count) { if (text && count > 0) { text[0] = 0; if (count > 1) text[1] = 0; } return 0; }
void *AttachThreadInput(void *a, void *b, int attach) { return (void *)1; }
int IsIconic(void *hwnd) { return 0; }
int IsZoomed(void *hwnd) { return 0; }
int ShowWindowAsync(void *hwnd, int cmd) { return 1; }
short GetKeyState(int key) { return 0; }
