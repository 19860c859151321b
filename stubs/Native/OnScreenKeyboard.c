/*
 * Stand-in for the on-screen keyboard program (OnScreenKeyboard.exe), the outside host that the
 * data window starts and finds by its process name, and whose window it finds by the title
 * "OnScreen" and moves. Plain: it shows an empty X11 window of that title (Xlib loaded at run time;
 * without a display it shows none) and stays running, with the keyboard type it was started with
 * (0 text, 1 numeric, 2 calculator), until it is ended.
 */
#include <dlfcn.h>
#include <stddef.h>
#include <unistd.h>

int main(void)
{
    void *x11 = dlopen("libX11.so.6", RTLD_LAZY), *display;
    void *(*open_display)(const char *);
    unsigned long (*root)(void *), (*create)(void *, unsigned long, int, int, unsigned, unsigned, unsigned, unsigned long, unsigned long);
    int (*store_name)(void *, unsigned long, const char *), (*map)(void *, unsigned long), (*sync)(void *, int);
    if (x11)
    {
        *(void **)&open_display = dlsym(x11, "XOpenDisplay");
        *(void **)&root = dlsym(x11, "XDefaultRootWindow");
        *(void **)&create = dlsym(x11, "XCreateSimpleWindow");
        *(void **)&store_name = dlsym(x11, "XStoreName");
        *(void **)&map = dlsym(x11, "XMapWindow");
        *(void **)&sync = dlsym(x11, "XSync");
        if ((display = open_display(NULL)))
        {
            unsigned long w = create(display, root(display), 0, 0, 400, 150, 1, 0x000000, 0xFFFFFF);
            store_name(display, w, "OnScreen");
            map(display, w);
            sync(display, 0);
        }
    }
    for (;;)
        pause();
}
