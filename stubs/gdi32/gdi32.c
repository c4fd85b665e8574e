/* Stand-in for the two gdi32.dll functions the game P/Invokes (Gerden.cs):
 * AddFontResourceW and RemoveFontResourceW. Windows registers a font file for the process;
 * here a call only checks that the file can be opened: 1 if it can, 0 if not.
 * Built as libgdi32stub.so; App.config maps gdi32.dll to it under Mono. */
#include <stdio.h>
#include <stdlib.h>

/* UTF-16 (wchar_t on Windows, 16-bit) to a newly allocated UTF-8 string. */
static char *utf16_to_utf8(const unsigned short *s)
{
    size_t n = 0, i = 0, o = 0;
    char *out;
    if (s == NULL) return NULL;
    while (s[n] != 0) n++;
    out = malloc(n * 3 + 1);
    if (out == NULL) return NULL;
    for (i = 0; i < n; i++) {
        unsigned long c = s[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) {
            out[o++] = (char)c;
        } else if (c < 0x800) {
            out[o++] = (char)(0xC0 | (c >> 6));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[o++] = (char)(0xE0 | (c >> 12));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[o++] = (char)(0xF0 | (c >> 18));
            out[o++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[o++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[o++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[o] = 0;
    return out;
}

static int can_open(const unsigned short *path)
{
    char *p = utf16_to_utf8(path);
    FILE *f;
    if (p == NULL) return 0;
    f = fopen(p, "rb");
    free(p);
    if (f == NULL) return 0;
    fclose(f);
    return 1;
}

int AddFontResourceW(const unsigned short *path)
{
    return can_open(path);
}

int RemoveFontResourceW(const unsigned short *path)
{
    return can_open(path);
}
