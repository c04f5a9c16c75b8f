/* Stands in for Windows' kernel32.dll in the tests on Linux, with the one function L.cs calls:
   the user's UI language, Chinese (0x0804) when LANG starts with "zh", else US English (0x0409). */
#include <stdlib.h>
#include <string.h>

unsigned short GetUserDefaultUILanguage(void)
{
    const char *lang = getenv("LANG");
    return lang != NULL && strncmp(lang, "zh", 2) == 0 ? 0x0804 : 0x0409;
}
