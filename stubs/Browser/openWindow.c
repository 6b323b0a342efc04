/* Stand-in for the web page's openWindow plugin that Link and Link2 call through
   [DllImport("__Internal")]: there is no browser here, so it prints the address it was asked to open. */
#include <stdio.h>

void openWindow(const char *url)
{
    printf("page: open window %s\n", url);
    fflush(stdout);
}
