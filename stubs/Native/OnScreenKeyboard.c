/*
 * Stand-in for the on-screen keyboard program (OnScreenKeyboard.exe), the outside host that the
 * data window starts and finds by its process name. Plain: it shows no keys and stays running,
 * with the keyboard type it was started with (0 text, 1 numeric, 2 calculator), until it is ended.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
