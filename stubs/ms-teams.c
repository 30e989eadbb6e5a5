/* Stand-in for Microsoft Teams: a process named ms-teams. Each argument is one of its windows,
   "[hidden] [hung] [AUTOMATION-ID...]", appended to the USER32_WINDOWS desktop as "PID ARGUMENT". */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    FILE *desktop = fopen(getenv("USER32_WINDOWS"), "a");
    for (int i = 1; i < argc; i++) fprintf(desktop, *argv[i] ? "%d %s\n" : "%d\n", getpid(), argv[i]);
    fclose(desktop);
    for (;;) pause();
}
