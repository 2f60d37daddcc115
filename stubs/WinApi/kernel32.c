/* Stand-in for the Windows console calls (kernel32) that FCpro-CL's ShowUsage makes. Under
   Mono on Linux the program already writes to the terminal it was started from, so attaching
   to, allocating and freeing a console all succeed as they would on Windows. */

int AllocConsole(void) { return 1; }

int AttachConsole(int processId) { return 1; }

int FreeConsole(void) { return 1; }
