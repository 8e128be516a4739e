/* Stand-in for \Windows\SmartPlayCore.dll (the device's video player engine), for CalnoRix under
 * Mono on Linux x86-64.
 *
 * Plain: nothing is decoded or shown. It keeps the state it is given: opened/playing, volume,
 * position and the preview window handle. GetMaxPos is 0; IsComplete is true when not playing.
 */
#include <stddef.h>
#include "wince.h"

static int opened, playing;
static int volume = 10000;              /* 0..10000, as SmartPlayer.Volume */
static uint32_t position;
static void *preview;

EXPORT int Initialization(void) { return 1; }
EXPORT int Open(const char *path) { opened = 1; playing = 0; position = 0; return 1; }
EXPORT int Open1(const char *path, int w, int h) { return Open(path); }
EXPORT int Play(void) { playing = 1; return 1; }
EXPORT int Pause(void) { playing = 0; return 1; }
EXPORT int Stop(void) { playing = 0; position = 0; return 1; }
EXPORT int ViewFullSizeMode(int fullSize) { return 1; }
EXPORT int IsComplete(void) { return !playing; }
EXPORT uint32_t GetMaxPos(void) { return 0; }
EXPORT uint32_t GetCurrentPos(void) { return position; }
EXPORT int SetCurrentPos(uint32_t pos) { position = pos; return 1; }
EXPORT int GetVolume(void) { return volume; }
EXPORT int SetVolume(int v) { volume = v; return 1; }
EXPORT void SetPreviewWindowHandle(void *hwnd) { preview = hwnd; }
EXPORT void ReleaseEx(void) { opened = playing = 0; position = 0; preview = NULL; }
