/* Stand-in for the printer maker's SDK (MsprintsdkRM.dll), the printer's driver, which can't be
   had here: each entry point writes on standard error what it was asked and returns 0. */
#include <stdio.h>

int PrintDiskbmpfile(const char *strData)
{
    fprintf(stderr, "MsprintsdkRM stand-in: PrintDiskbmpfile %s\n", strData);
    return 0;
}

int PrintDiskimgfile(const char *strData)
{
    fprintf(stderr, "MsprintsdkRM stand-in: PrintDiskimgfile %s\n", strData);
    return 0;
}

int PrintFeedline(int iLine)
{
    fprintf(stderr, "MsprintsdkRM stand-in: PrintFeedline %d lines\n", iLine);
    return 0;
}

int SetClean(void)
{
    fprintf(stderr, "MsprintsdkRM stand-in: SetClean\n");
    return 0;
}
