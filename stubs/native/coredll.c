/* Stand-in for Windows CE coredll.dll (non-GDI part; the GDI calls are in gdi.c, built with
 * -DCOREDLL into the same libcoredll.so), for CalnoRix under Mono on Linux x86-64.
 *
 * Real work:
 *   keybd_event, mouse_event, SetCursorPos, GetCursorPos  - XTest on $DISPLAY (nothing without one)
 *   GetSystemMetrics(0/1)                                 - X default screen width/height
 *   QueryPerformanceCounter/Frequency, GetTickCount       - CLOCK_MONOTONIC (microsecond counter)
 *   GetIdleTime                                           - idle time of this machine (/proc/stat)
 *   GetLocalTime/SetLocalTime                             - local time plus a process-local offset;
 *                                                           the machine's clock is never set
 *   GlobalMemoryStatusEx, GetDiskFreeSpaceEx              - /proc/meminfo, statvfs
 *   SipGetInfo/SipSetInfo/SipSetCurrentIM                 - keep the input panel state given
 *   SystemParametersInfo                                  - keeps the ClearType setting
 * Plain (never act on this machine; fixed sensible returns):
 *   licence driver (CreateFile/DeviceIoControl/CloseHandle: opens, always refuses), power and
 *   reboot, display settings, registry flush, thread suspend/priority, device notifications (no
 *   device ever arrives), windows and message loop calls.
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/statvfs.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>
#include "wince.h"

/* ---- Licence driver: opens, then refuses quietly ------------------------------------------- */

EXPORT void *CreateFile(const char *name, uint32_t access, uint32_t share, void *security,
                        uint32_t creation, uint32_t flags, void *templ)
{
    return (void *)0x10;        /* small valid handle; never INVALID_HANDLE_VALUE (-1) */
}

EXPORT int DeviceIoControl(void *h, uint32_t code, void *in, uint32_t inSize, void *out,
                           uint32_t outSize, uint8_t *returned, void *overlapped) { return 0; }
EXPORT int CloseHandle(void *h) { return 1; }

/* ---- X input (XTest) --------------------------------------------------------------------- */

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *x_dpy;          /* opened once, lazily, kept */
static int x_tried, x_xtest;

/* Caller holds x_lock. The display from $DISPLAY, or NULL without one. */
static Display *x_display(void)
{
    int ev, err, major, minor;

    if (!x_tried) {
        x_tried = 1;
        x_dpy = XOpenDisplay(NULL);
        x_xtest = x_dpy && XTestQueryExtension(x_dpy, &ev, &err, &major, &minor);
    }
    return x_dpy;
}

static KeySym vk_keysym(uint8_t vk)
{
    static const struct { uint8_t vk; KeySym ks; } map[] = {
        {0x08, XK_BackSpace}, {0x09, XK_Tab}, {0x0D, XK_Return}, {0x1B, XK_Escape},
        {0x20, XK_space}, {0x21, XK_Prior}, {0x22, XK_Next}, {0x23, XK_End}, {0x24, XK_Home},
        {0x25, XK_Left}, {0x26, XK_Up}, {0x27, XK_Right}, {0x28, XK_Down},
        {0x2D, XK_Insert}, {0x2E, XK_Delete},
        {0x10, XK_Shift_L}, {0xA0, XK_Shift_L}, {0xA1, XK_Shift_R},
        {0x11, XK_Control_L}, {0xA2, XK_Control_L}, {0xA3, XK_Control_R},
        {0x12, XK_Alt_L}, {0xA4, XK_Alt_L}, {0x14, XK_Caps_Lock}, {0x90, XK_Num_Lock},
        {0x15, XK_Hangul},
        {0xBA, XK_semicolon}, {0xBB, XK_equal}, {0xBC, XK_comma}, {0xBD, XK_minus},
        {0xBE, XK_period}, {0xBF, XK_slash}, {0xC0, XK_grave}, {0xDB, XK_bracketleft},
        {0xDC, XK_backslash}, {0xDD, XK_bracketright}, {0xDE, XK_apostrophe},
    };

    if (vk >= 'A' && vk <= 'Z') return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9') return XK_0 + (vk - '0');
    if (vk >= 0x60 && vk <= 0x69) return XK_KP_0 + (vk - 0x60);
    if (vk >= 0x6A && vk <= 0x6F) return XK_KP_Multiply + (vk - 0x6A);  /* * + , - . / */
    if (vk >= 0x70 && vk <= 0x7B) return XK_F1 + (vk - 0x70);
    for (size_t i = 0; i < sizeof map / sizeof map[0]; i++)
        if (map[i].vk == vk) return map[i].ks;
    return NoSymbol;
}

EXPORT void keybd_event(uint8_t vk, uint8_t scan, int flags, int extra)
{
    KeySym ks = vk_keysym(vk);
    Display *d;

    pthread_mutex_lock(&x_lock);
    if (ks != NoSymbol && (d = x_display()) && x_xtest) {
        KeyCode kc = XKeysymToKeycode(d, ks);
        if (kc) {                               /* e.g. no Hangul key in the keymap: ignore */
            XTestFakeKeyEvent(d, kc, !(flags & 2), CurrentTime);   /* 2 = KEYEVENTF_KEYUP */
            XSync(d, False);
        }
    }
    pthread_mutex_unlock(&x_lock);
}

EXPORT void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, int data, int extra)
{
    static const struct { uint32_t flag; unsigned button; int press; } btn[] = {
        {0x02, 1, 1}, {0x04, 1, 0}, {0x08, 3, 1}, {0x10, 3, 0}, {0x20, 2, 1}, {0x40, 2, 0},
    };
    Display *d;

    pthread_mutex_lock(&x_lock);
    if ((d = x_display()) && x_xtest) {
        if ((flags & 0x1) && (flags & 0x8000)) {        /* absolute: 0..65535 over the screen */
            int s = DefaultScreen(d);
            int x = (int)((uint64_t)(dx > 65535 ? 65535 : dx) * DisplayWidth(d, s) / 65536);
            int y = (int)((uint64_t)(dy > 65535 ? 65535 : dy) * DisplayHeight(d, s) / 65536);
            XTestFakeMotionEvent(d, s, x, y, CurrentTime);
        } else if (flags & 0x1) {
            XTestFakeRelativeMotionEvent(d, (int32_t)dx, (int32_t)dy, CurrentTime);
        }
        for (size_t i = 0; i < sizeof btn / sizeof btn[0]; i++)
            if (flags & btn[i].flag)
                XTestFakeButtonEvent(d, btn[i].button, btn[i].press, CurrentTime);
        XSync(d, False);
    }
    pthread_mutex_unlock(&x_lock);
}

EXPORT int SetCursorPos(int x, int y)
{
    Display *d;

    pthread_mutex_lock(&x_lock);
    if ((d = x_display()) && x_xtest) {
        XTestFakeMotionEvent(d, DefaultScreen(d), x, y, CurrentTime);
        XSync(d, False);
    }
    pthread_mutex_unlock(&x_lock);
    return 1;
}

EXPORT int GetCursorPos(POINT *pt)
{
    Window root, child;
    int rx, ry, wx, wy, ok = 0;
    unsigned mask;
    Display *d;

    pthread_mutex_lock(&x_lock);
    if (pt && (d = x_display())) {
        XQueryPointer(d, DefaultRootWindow(d), &root, &child, &rx, &ry, &wx, &wy, &mask);
        pt->x = rx;
        pt->y = ry;
        ok = 1;
    }
    pthread_mutex_unlock(&x_lock);
    return ok;
}

EXPORT int GetSystemMetrics(int index)
{
    Display *d;
    int v = 0;

    pthread_mutex_lock(&x_lock);
    if ((index == 0 || index == 1) && (d = x_display()))    /* SM_CXSCREEN, SM_CYSCREEN */
        v = index == 0 ? DisplayWidth(d, DefaultScreen(d)) : DisplayHeight(d, DefaultScreen(d));
    pthread_mutex_unlock(&x_lock);
    return v;
}

/* ---- Clocks ------------------------------------------------------------------------------ */

EXPORT int QueryPerformanceCounter(int64_t *count)
{
    if (!count) return 0;
    *count = clock_us(CLOCK_MONOTONIC);
    return 1;
}

EXPORT int QueryPerformanceFrequency(int64_t *freq)
{
    if (!freq) return 0;
    *freq = 1000000;
    return 1;
}

EXPORT uint32_t GetTickCount(void) { return (uint32_t)(clock_us(CLOCK_MONOTONIC) / 1000); }

/* Idle milliseconds per CPU: (idle + iowait) jiffies of the "cpu" line / number of cpuN lines. */
EXPORT uint32_t GetIdleTime(void)
{
    char line[512];
    unsigned long long user, nice, sys, idle = 0, iowait = 0;
    long cpus = 0, tck = sysconf(_SC_CLK_TCK);
    FILE *f = fopen("/proc/stat", "r");

    if (!f) return 0;
    while (fgets(line, sizeof line, f)) {
        if (strncmp(line, "cpu ", 4) == 0)
            sscanf(line + 4, "%llu %llu %llu %llu %llu", &user, &nice, &sys, &idle, &iowait);
        else if (strncmp(line, "cpu", 3) == 0)
            cpus++;
    }
    fclose(f);
    if (cpus < 1) cpus = 1;
    if (tck <= 0) tck = 100;
    return (uint32_t)((idle + iowait) / cpus * 1000 / tck);
}

/* Local time = machine local time + offset (ms); SetLocalTime only moves the offset. */
static int64_t time_offset_ms;

static int64_t now_ms(void) { return clock_us(CLOCK_REALTIME) / 1000; }

EXPORT void GetLocalTime(SYSTEMTIME *st)
{
    int64_t t = now_ms() + __atomic_load_n(&time_offset_ms, __ATOMIC_RELAXED);
    int64_t ms = ((t % 1000) + 1000) % 1000;
    time_t secs = (time_t)((t - ms) / 1000);
    struct tm tm;

    if (!st) return;
    localtime_r(&secs, &tm);
    systemtime_from_tm(st, &tm, (uint16_t)ms);
}

EXPORT int SetLocalTime(const SYSTEMTIME *st)
{
    static const uint8_t mdays[12] = {31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};
    struct tm tm = {0};
    time_t secs;
    int y, leap;

    if (!st) return 0;
    y = st->wYear;
    leap = (y % 4 == 0 && y % 100 != 0) || y % 400 == 0;
    if (y < 1601 || y > 30827 || st->wMonth < 1 || st->wMonth > 12 || st->wDay < 1 ||
        st->wDay > mdays[st->wMonth - 1] + (st->wMonth == 2 && leap) || st->wHour > 23 ||
        st->wMinute > 59 || st->wSecond > 59 || st->wMilliseconds > 999)
        return 0;
    tm.tm_year = y - 1900;
    tm.tm_mon = st->wMonth - 1;
    tm.tm_mday = st->wDay;
    tm.tm_hour = st->wHour;
    tm.tm_min = st->wMinute;
    tm.tm_sec = st->wSecond;
    tm.tm_isdst = -1;
    secs = mktime(&tm);
    __atomic_store_n(&time_offset_ms, (int64_t)secs * 1000 + st->wMilliseconds - now_ms(),
                     __ATOMIC_RELAXED);
    return 1;
}

/* ---- Memory and storage ------------------------------------------------------------------ */

typedef struct {
    uint32_t dwLength, dwMemoryLoad;
    uint64_t ullTotalPhys, ullAvailPhys, ullTotalPageFile, ullAvailPageFile, ullTotalVirtual,
             ullAvailVirtual, ullAvailExtendedVirtual;
} MEMORYSTATUSEX;

EXPORT int GlobalMemoryStatusEx(MEMORYSTATUSEX *ms)
{
    char line[256];
    unsigned long long kb, total = 0, avail = 0, swap = 0, swapFree = 0;
    FILE *f;

    if (!ms || !(f = fopen("/proc/meminfo", "r"))) return 0;
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "MemTotal: %llu", &kb) == 1) total = kb * 1024;
        else if (sscanf(line, "MemAvailable: %llu", &kb) == 1) avail = kb * 1024;
        else if (sscanf(line, "SwapTotal: %llu", &kb) == 1) swap = kb * 1024;
        else if (sscanf(line, "SwapFree: %llu", &kb) == 1) swapFree = kb * 1024;
    }
    fclose(f);
    ms->dwMemoryLoad = total ? (uint32_t)((total - avail) * 100 / total) : 0;
    ms->ullTotalPhys = ms->ullTotalVirtual = total;
    ms->ullAvailPhys = ms->ullAvailVirtual = avail;
    ms->ullTotalPageFile = swap;
    ms->ullAvailPageFile = swapFree;
    ms->ullAvailExtendedVirtual = 0;
    return 1;
}

/* The directory's file system; a Windows path's backslashes become slashes ("\\" is "/"). */
EXPORT int GetDiskFreeSpaceEx(const char *dir, uint64_t *freeToCaller, uint64_t *total,
                              uint64_t *totalFree)
{
    char path[4096] = "/";
    struct statvfs vfs;

    if (dir && *dir) snprintf(path, sizeof path, "%s", dir);
    for (char *c = path; *c; c++) if (*c == '\\') *c = '/';
    if (statvfs(path, &vfs) != 0) return 0;
    if (freeToCaller) *freeToCaller = (uint64_t)vfs.f_bavail * vfs.f_frsize;
    if (total) *total = (uint64_t)vfs.f_blocks * vfs.f_frsize;
    if (totalFree) *totalFree = (uint64_t)vfs.f_bfree * vfs.f_frsize;
    return 1;
}

/* ---- Input panel (SIP): keeps what it is given ------------------------------------------- */

/* The RECTs are kept as the 4 ints given (native RECT order: left, top, right, bottom). */
typedef struct {
    int32_t cbSize, fdwFlags, visibleDesktop[4], sipRect[4], imDataSize;
    void *imData;
} SIPINFO;

static pthread_mutex_t sip_lock = PTHREAD_MUTEX_INITIALIZER;
static int32_t sip_flags = 2;                           /* SIPF_DOCKED, off */
static int32_t sip_desktop[4] = {0, 0, 240, 214};
static int32_t sip_rect[4] = {0, 214, 240, 294};        /* 240x80 panel at the bottom */
static uint8_t sip_im[16];                              /* CLSID of the current input method */

EXPORT int SipGetInfo(SIPINFO *si)
{
    if (!si) return 0;
    pthread_mutex_lock(&sip_lock);
    si->fdwFlags = sip_flags;
    memcpy(si->visibleDesktop, sip_desktop, sizeof sip_desktop);
    memcpy(si->sipRect, sip_rect, sizeof sip_rect);
    pthread_mutex_unlock(&sip_lock);
    return 1;
}

EXPORT int SipSetInfo(const SIPINFO *si)
{
    if (!si) return 0;
    pthread_mutex_lock(&sip_lock);
    sip_flags = si->fdwFlags;
    memcpy(sip_desktop, si->visibleDesktop, sizeof sip_desktop);
    memcpy(sip_rect, si->sipRect, sizeof sip_rect);
    pthread_mutex_unlock(&sip_lock);
    return 1;
}

EXPORT int SipSetCurrentIM(const uint8_t *clsid)
{
    if (!clsid) return 0;
    pthread_mutex_lock(&sip_lock);
    memcpy(sip_im, clsid, sizeof sip_im);
    pthread_mutex_unlock(&sip_lock);
    return 1;
}

/* ---- System parameters: ClearType is kept ------------------------------------------------ */

static int cleartype;

EXPORT int SystemParametersInfo(int action, int uiParam, void *pv, int winIni)
{
    if (action == 75)                           /* SPI_SETCLEARTYPE */
        __atomic_store_n(&cleartype, uiParam, __ATOMIC_RELAXED);
    else if (action == 74 && pv)                /* SPI_GETCLEARTYPE */
        *(int *)pv = __atomic_load_n(&cleartype, __ATOMIC_RELAXED);
    return 1;
}

/* ---- Power, reboot, display, registry: never act on this machine ------------------------- */

EXPORT int SetSystemPowerState(const char *state, int flags, int options) { return 0; }
EXPORT int SetCleanRebootFlag(void) { return 1; }

EXPORT int KernelIoControl(int code, void *in, int inSize, uint8_t *out, int outSize,
                           int *bytesReturned)
{
    if (bytesReturned) *bytesReturned = 0;
    return 1;
}

EXPORT int ChangeDisplaySettingsEx(const char *device, void *devMode, void *hwnd, uint32_t flags,
                                   void *lParam) { return 0; /* DISP_CHANGE_SUCCESSFUL */ }
EXPORT int RegFlushKey(uint32_t hKey) { return 0; /* ERROR_SUCCESS */ }

/* ---- Threads: never touched -------------------------------------------------------------- */

EXPORT uint32_t SuspendThread(void *thread) { return 0xFFFFFFFFu; }
EXPORT uint32_t ResumeThread(void *thread) { return 0xFFFFFFFFu; }
EXPORT int CeGetThreadPriority(void *thread) { return 251; /* CE THREAD_PRIORITY_NORMAL */ }
EXPORT int CeSetThreadPriority(void *thread, int priority) { return 1; }

/* ---- Device notifications: no device ever arrives ---------------------------------------- */

EXPORT void *CreateMsgQueue(const char *name, void *options) { return fake_handle(); }
EXPORT void *RequestDeviceNotifications(const uint8_t *guid, void *queue, int all)
{ return fake_handle(); }
EXPORT int StopDeviceNotifications(void *notification) { return 1; }
EXPORT int CloseMsgQueue(void *queue) { return 1; }

EXPORT int WaitForSingleObject(void *handle, int ms)
{
    int wait = (ms < 0 || ms > 1000) ? 1000 : ms;           /* INFINITE (-1): 1 s */
    struct timespec ts = {wait / 1000, (long)(wait % 1000) * 1000000L};

    while (nanosleep(&ts, &ts) != 0) { }
    return 0x102;                                           /* WAIT_TIMEOUT */
}

EXPORT int ReadMsgQueue(void *queue, uint8_t *buffer, uint32_t size, uint32_t *bytesRead,
                        uint32_t timeout, uint32_t *flags)
{
    if (bytesRead) *bytesRead = 0;
    return 0;
}

/* ---- Windows and messages ---------------------------------------------------------------- */

EXPORT void *FindWindow(const char *cls, const char *title) { return fake_handle(); }
EXPORT int ShowWindow(void *hwnd, int cmd) { return 1; }
EXPORT int GetWindowLong(void *hwnd, int index) { return 0; }
EXPORT int SetWindowLong(void *hwnd, int index, int value) { return 0; }
EXPORT void *GetCapture(void) { return NULL; }
EXPORT int PeekMessage(void *msg, void *hwnd, uint32_t min, uint32_t max, uint32_t remove)
{ return 0; }
EXPORT int GetMessageW(void *msg, void *hwnd, uint32_t min, uint32_t max) { return 0; }
EXPORT int TranslateMessage(const void *msg) { return 0; }
EXPORT int DispatchMessage(const void *msg) { return 0; }
EXPORT int GetSystemDefaultUILanguage(void) { return 1033; }
