/* Stand-in for user32.dll: the desktop is the file named by USER32_WINDOWS,
   window N its line N, "OWNER-PID [hidden] [hung] [AUTOMATION-ID...]". */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char text[4096];

static int line(long window)
{
    FILE *desktop = fopen(getenv("USER32_WINDOWS"), "r");
    int found = 0;
    while (!found && fgets(text, sizeof text, desktop)) found = !--window;
    fclose(desktop);
    return found;
}

static int has(long window, const char *word)
{
    char *token = line(window) ? strtok(text, " \n") : NULL;
    while (token && strcmp(token, word)) token = strtok(NULL, " \n");
    return token != NULL;
}

int EnumWindows(int (*callback)(long, long), long data)
{
    for (long window = 1; line(window); window++)
        if (!callback(window, data)) return 0;
    return 1;
}

unsigned GetWindowThreadProcessId(long window, int *processId)
{
    *processId = line(window) ? atoi(text) : 0;
    return 1;
}

int IsWindowVisible(long window) { return !has(window, "hidden"); }

long SendMessageTimeout(long window, unsigned message, long wParam, long lParam, unsigned flags, unsigned timeout, long *result)
{
    *result = 0;
    return !has(window, "hung");
}
