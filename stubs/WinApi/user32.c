/* Stand-in for the Windows window calls (user32) that FCpro-CL's ShowUsage makes. There are no
   windows here: the foreground "window" is the terminal's, that is the process that started
   FCpro-CL (its parent), and the handle carries that process id. */
#include <stdint.h>
#include <unistd.h>

void *GetForegroundWindow(void) { return (void *)(intptr_t)getppid(); }

unsigned int GetWindowThreadProcessId(void *window, int *processId)
{
    *processId = (int)(intptr_t)window;
    return (unsigned int)(intptr_t)window;
}
