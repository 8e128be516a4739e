/*
 * Checks that SmartMonthCalendar raises OnMonthChange with the new year and month after NextMonth
 * and BackMonth, running on the shared UI thread and pumping after each step.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    public class SmartMonthCalendarTests
    {
        [Fact]
        public void NextMonthThenBackMonthRaiseOnMonthChange()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var calendar = new SmartMonthCalendar { Size = new Size(300, 250) };
                    form.Controls.Add(calendar);
                    form.Show();
                    // The handler is attached after NowYearMonth is set, so only the two steps are
                    // recorded. Going forward from March 2024 gives (2024, 4), and going back
                    // gives (2024, 3).
                    calendar.NowYearMonth = new SmartMonthCalendar.MONTHYEAR { iYear = 2024, iMonth = 3 };
                    var changes = new List<(int, int)>();
                    calendar.OnMonthChange += (year, month) => changes.Add((year, month));

                    calendar.NextMonth();
                    Ui.Pump();
                    calendar.BackMonth();
                    Ui.Pump();

                    Assert.Equal(new[] { (2024, 4), (2024, 3) }, changes);
                }
            });
        }
    }
}
