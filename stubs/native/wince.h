/* Shared declarations for the Windows CE / Windows native stand-ins (Linux x86-64, called from
 * Mono through DllImport). Built with -fvisibility=hidden: only functions marked EXPORT are
 * visible in the shared objects. */
#ifndef WINCE_H
#define WINCE_H

#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

/* SYSTEMTIME: eight 16-bit fields, as the C# SystemTime structs. */
typedef struct {
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* POINT / System.Drawing.Point: two int32. */
typedef struct { int32_t x, y; } POINT;

/* gdi.c (coredll and gdi32 builds): a fresh non-zero fake handle below 2^31. Hidden. */
void *fake_handle(void);

/* coredll.c: process-local clock; SmartSntpCore links against libcoredll.so to call it. */
EXPORT int SetLocalTime(const SYSTEMTIME *st);

#endif
