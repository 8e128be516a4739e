/* Shared declarations for the Windows CE / Windows native stand-ins (Linux x86-64, called from
 * Mono through DllImport). Built with -fvisibility=hidden: only functions marked EXPORT are
 * visible in the shared objects. */
#ifndef WINCE_H
#define WINCE_H

#include <stdint.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* SYSTEMTIME: eight 16-bit fields, as the C# SystemTime structs. */
typedef struct {
    uint16_t wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* Fills st from a broken-down local time and its milliseconds. */
static inline void systemtime_from_tm(SYSTEMTIME *st, const struct tm *tm, uint16_t ms)
{
    st->wYear = (uint16_t)(tm->tm_year + 1900);
    st->wMonth = (uint16_t)(tm->tm_mon + 1);
    st->wDayOfWeek = (uint16_t)tm->tm_wday;
    st->wDay = (uint16_t)tm->tm_mday;
    st->wHour = (uint16_t)tm->tm_hour;
    st->wMinute = (uint16_t)tm->tm_min;
    st->wSecond = (uint16_t)tm->tm_sec;
    st->wMilliseconds = ms;
}

/* A clock in microseconds. */
static inline int64_t clock_us(clockid_t id)
{
    struct timespec ts;
    clock_gettime(id, &ts);
    return (int64_t)ts.tv_sec * 1000000 + ts.tv_nsec / 1000;
}

/* POINT / System.Drawing.Point: two int32. */
typedef struct { int32_t x, y; } POINT;

/* gdi.c (coredll and gdi32 builds): a fresh non-zero fake handle below 2^31. Hidden. */
void *fake_handle(void);

/* coredll.c: process-local clock; SmartSntpCore links against libcoredll.so to call it. */
EXPORT int SetLocalTime(const SYSTEMTIME *st);

#endif
