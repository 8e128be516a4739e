/*
 * Text alignments of SmartMonthCalendar's header, button and day labels.
 */
namespace CalnoRix
{
    public partial class SmartMonthCalendar
    {
        private enum TextHAlign { LEFT, CENTER, RIGHT }

        private enum TextVAlign { TOP, VCENTER, BOTTOM }
    }
}
