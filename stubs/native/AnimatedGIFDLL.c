/* Stand-in for AnimatedGIFDLL.dll (the device's animated-GIF renderer and bitmap helpers, which
 * also exports NDISDriverReBind), for CalnoRix under Mono on Linux x86-64.
 *
 * Everything is plain: no animation is played, no bitmap is rotated or blended, and
 * NDISDriverReBind never reconfigures the network.
 */
#include "wince.h"

EXPORT void SethDC(void *hDevDC, void *hMemDC, void *hBackDC) { }
EXPORT void SetPlayFilePath(const char *path) { }
EXPORT void Play(void) { }
EXPORT void Stop(void) { }
EXPORT void Pause(void) { }
EXPORT void SetImgPosition(int x, int y) { }
EXPORT void SetFrameInterval(int interval) { }
EXPORT void BitmapDataRotation(int inHeight, int inWidth, int inStride, int outHeight,
                               int outWidth, int outStride, int centerX, int centerY,
                               int offsetY, int offsetX, double radian, int backRed,
                               int backGreen, int backBlue, void *inScan0, void *outScan0) { }
EXPORT void EndBitmapDataRotationEx(void) { }
EXPORT void TransparentImageNew(void *hdc, void *bits, int x, int y, int height, int width,
                                int transparentColor, int stride) { }
EXPORT void NDISDriverReBind(const char *device) { }
