/* Stand-in for user32.dll, the Windows window calls of VideoScreen (FindWindow, ShowWindow).
 * There is one desktop of top-level windows known by title: FindWindow gives each title looked for
 * a window of its own (the program's windows, and the device's), ShowWindow keeps the show state
 * of a window and answers whether it was visible before. Each ShowWindow prints a line. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>

static char titles[16][64];
static int states[16];
static int count;

void *FindWindow(const char *className, const char *title)
{
    if (!title) return 0;
    for (int i = 0; i < count; i++)
        if (strcmp(titles[i], title) == 0) return (void *)(intptr_t)(i + 1);
    if (count == 16) return 0;
    snprintf(titles[count], sizeof titles[count], "%s", title);
    states[count] = 1; /* shown normally */
    return (void *)(intptr_t)++count;
}

int ShowWindow(void *hwnd, int nCmdShow)
{
    intptr_t i = (intptr_t)hwnd - 1;
    if (i < 0 || i >= count) return 0;
    int wasVisible = states[i] != 0;
    states[i] = nCmdShow;
    printf("user32 ShowWindow(%s, %d)\n", titles[i], nCmdShow);
    fflush(stdout);
    return wasVisible;
}
