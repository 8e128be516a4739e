/* Stand-in for BacklightControl.dll (the device's backlight driver), for CalnoRix under Mono on
 * Linux x86-64.
 *
 * Keeps the state it is given (on/off, starting on; the off timer) and touches no real
 * backlight.
 */
#include "wince.h"

static int backlight_on = 1;
static int backlight_time;

EXPORT int Backlight_Control(int on)
{
    __atomic_store_n(&backlight_on, on != 0, __ATOMIC_RELAXED);
    return 1;
}

EXPORT int Backlight_ControlStatus(void) { return __atomic_load_n(&backlight_on, __ATOMIC_RELAXED); }

EXPORT int Backlight_SetTime(int seconds)
{
    __atomic_store_n(&backlight_time, seconds, __ATOMIC_RELAXED);
    return 1;
}
