/* Stand-in for \Windows\SmartPrint.dll (the device's print engine), for CalnoRix under Mono on
 * Linux x86-64.
 *
 * Plain: nothing is printed. PrintSetup succeeds, IsPrinting reports 0
 * (PRINTSTANDBY_PRINTSUCCESS, finished), GetPaperPixel gives A4 at 300 dpi (2480 x 3508, the
 * library's default quality), GetPrintDC is NULL; every other call does nothing.
 */
#include <stddef.h>
#include "wince.h"

EXPORT int PrintSetup(const char *printer, int quality, int colorMode, int paperSize,
                      int direction, int copies) { return 1; }
EXPORT int IsPrinting(void) { return 0; }
EXPORT void *GetPrintDC(void) { return NULL; }

EXPORT void GetPaperPixel(int *width, int *height)
{
    if (width) *width = 2480;
    if (height) *height = 3508;
}

EXPORT void NewPage(void) { }
EXPORT void PrintOut(void) { }
EXPORT void Erase(void) { }
EXPORT void SetPixels(int x, int y, int color) { }
EXPORT void Line(int sx, int sy, int ex, int ey) { }
EXPORT void Polylines(const POINT *pts, int count) { }
EXPORT void Polygons(const POINT *pts, int count) { }
EXPORT void Rectangles(int x, int y, int w, int h) { }
EXPORT void RoundRect1(int x, int y, int w, int h, int rw, int rh) { }
EXPORT void RoundRect2(int x, int y, int w, int h, int radius) { }
EXPORT void Circle(int x, int y, int diameter) { }
EXPORT void Ellipses(int x, int y, int w, int h) { }
EXPORT void GradientFills(int x, int y, int w, int h, int startColor, int endColor, int mode) { }
EXPORT void TextOut(int x, int y, const char *text) { }
EXPORT void ImageDraw1(int sx, int sy, int ex, int ey, int hdc) { }
EXPORT void ImageDraw2(int hBitmap, int x, int y) { }
EXPORT void ImageDraw3(const char *file, int x, int y, int w, int h) { }
EXPORT void ImageDraw4(const char *file, int x, int y) { }
EXPORT void SetBrushStyle(int color, int transparent) { }
EXPORT void SetPenStyle(int color, int width) { }
EXPORT void SetFontCfg1(const char *font, int height, int color, int bold, int italic,
                        int antialiased) { }
EXPORT void SetFontCfg2(int height, int color) { }
EXPORT void SetFontCfg3(const char *font, int height, int color) { }
EXPORT void DisplayToPrint1(int x, int y, int w, int h) { }
EXPORT void DisplayToPrint2(int x, int y) { }
