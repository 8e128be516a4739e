/* Stand-in for the GDI drawing entry points of Windows CE coredll.dll and of desktop Windows
 * gdi32.dll, user32.dll (DrawText) and msimg32.dll (TransparentBlt), for CalnoRix under Mono on
 * Linux x86-64.
 *
 * One source, compiled into several libraries; the define picks the exports:
 *   -DCOREDLL  GDI part of libcoredll.so (linked together with coredll.c)
 *   -DGDI32    libgdi32.so
 *   -DUSER32   libuser32.so   (DrawText only)
 *   -DMSIMG32  libmsimg32.so  (TransparentBlt only)
 *
 * Everything here is plain: nothing is drawn. Calls return success (1), handle-returning calls
 * return a fresh non-zero fake handle, SetTextColor/SetBkColor/SetBkMode return the previous value
 * they were given, GetPixel returns 0 and DrawText returns a text height of 16.
 */
#include "wince.h"

#if defined(COREDLL) || defined(GDI32)

/* Fake handles: 0x1000, 0x1004, ... wrapping below 0x7FFFA000, so they fit in 32 bits. */
void *fake_handle(void)
{
    static uint32_t counter;
    uint32_t n = __atomic_fetch_add(&counter, 1, __ATOMIC_RELAXED) % 0x1FFFE000u;
    return (void *)(uintptr_t)(0x1000u + n * 4u);
}

static uint32_t text_color;     /* SetTextColor: previous colour, starts 0 (black) */
static int bk_mode = 2;         /* SetBkMode: previous mode, starts OPAQUE */

EXPORT int BitBlt(void *hdcDest, int x, int y, int w, int h, void *hdcSrc, int xSrc, int ySrc,
                  uint32_t rop) { return 1; }
EXPORT void *CreateCompatibleDC(void *hdc) { return fake_handle(); }
EXPORT void *CreateFontIndirect(const void *logfont) { return fake_handle(); }
EXPORT void *CreatePen(int style, int width, uint32_t color) { return fake_handle(); }
EXPORT void *CreateSolidBrush(uint32_t color) { return fake_handle(); }
EXPORT int DeleteDC(void *hdc) { return 1; }
EXPORT int DeleteObject(void *obj) { return 1; }
EXPORT void *GetStockObject(int index) { return fake_handle(); }
EXPORT int LineTo(void *hdc, int x, int y) { return 1; }
EXPORT int Polygon(void *hdc, const POINT *pts, int count) { return 1; }
EXPORT uint32_t Rectangle(void *hdc, int left, int top, int right, int bottom) { return 1; }
EXPORT int RoundRect(void *hdc, int left, int top, int right, int bottom, int ew, int eh)
{ return 1; }
EXPORT void *SelectObject(void *hdc, void *obj) { return fake_handle(); }
EXPORT uint32_t SetPixel(void *hdc, int x, int y, uint32_t color) { return color; }

EXPORT int MoveToEx(void *hdc, int x, int y, POINT *prev)
{
    if (prev) prev->x = prev->y = 0;
    return 1;
}

EXPORT int SetBkMode(void *hdc, int mode)
{
    return __atomic_exchange_n(&bk_mode, mode, __ATOMIC_RELAXED);
}

EXPORT uint32_t SetTextColor(void *hdc, uint32_t color)
{
    return __atomic_exchange_n(&text_color, color, __ATOMIC_RELAXED);
}

/* Same body, exported as GradientFill by coredll and as GdiGradientFill by gdi32. */
#ifdef COREDLL
#define GRADIENT_FILL GradientFill
#else
#define GRADIENT_FILL GdiGradientFill
#endif
EXPORT int GRADIENT_FILL(void *hdc, const void *vertex, uint32_t nVertex, const void *mesh,
                         uint32_t nMesh, uint32_t mode) { return 1; }
#endif /* COREDLL || GDI32 */

#ifdef COREDLL
typedef struct { int32_t a, b, c, d; } RECT4;   /* System.Drawing.Rectangle, passed by value */

static uint32_t bk_color;       /* SetBkColor: previous colour, starts 0 */

EXPORT void *CreateCompatibleBitmap(void *hdc, int w, int h) { return fake_handle(); }
EXPORT int Ellipse(void *hdc, int left, int top, int right, int bottom) { return 1; }
EXPORT int GetPixel(void *hdc, int x, int y) { return 0; }
EXPORT int Polyline(void *hdc, const POINT *pts, int count) { return 1; }
EXPORT void *GetDC(void *hwnd) { return fake_handle(); }
EXPORT void InvalidateRect(void *hwnd, RECT4 rect, int erase) { }

EXPORT uint32_t SetBkColor(void *hdc, uint32_t color)
{
    return __atomic_exchange_n(&bk_color, color, __ATOMIC_RELAXED);
}
#endif

#if defined(COREDLL) || defined(USER32)
EXPORT int DrawText(void *hdc, const char *text, int count, void *rect, uint32_t format)
{ return 16; }
#endif

/* Same body, exported as TransparentImage by coredll and as TransparentBlt by msimg32. */
#if defined(COREDLL) || defined(MSIMG32)
#ifdef COREDLL
#define TRANSPARENT_BLT TransparentImage
#else
#define TRANSPARENT_BLT TransparentBlt
#endif
EXPORT int TRANSPARENT_BLT(void *hdcDest, int xDest, int yDest, int wDest, int hDest,
                           void *hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc,
                           uint32_t transparent) { return 1; }
#endif

#ifdef GDI32
EXPORT uint32_t SetTextAlign(void *hdc, uint32_t align) { return 0; /* TA_LEFT|TA_TOP */ }
EXPORT int TextOut(void *hdc, int x, int y, const char *text, int count) { return 1; }
#endif
