/*
 * Exercises four controls under xUnit, each test running its body inside Ui.Run and building a
 * fresh control. The SmartFile tests work in their own temporary folder, deleted in a finally
 * block. They assert that the line, record, INI and search calls return their refusal values
 * (false, empty string, null, -1) and leave no file behind. Control tests put the control on a
 * shown form through Shown and drive it by calling its protected mouse handlers through Tap.
 * Exceptions raised while painting are gathered with LoopErrors. The calendar tests compute their
 * tap points from the fixed 280 px layout described above NewCalendar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>
    /// SmartFile, SmartListBox, SmartUpDown and SmartMonthCalendar, with the licence refused as always here.
    /// </summary>
    public class DataControlsTests
    {
        /// <summary>
        /// Sequential layout fixes the order of A and B in memory for the structure write and read
        /// calls; its values only reach calls that refuse them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Rec { public int A; public short B; }

        /// <summary>
        /// Gives each test its own folder so the finally blocks can delete it recursively with
        /// whatever it holds; the GUID in "N" form is 32 hex digits without dashes.
        /// </summary>
        private static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calnorix-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Replays a left-button tap in the order a real one arrives: down, up, then click. Down
        /// and up share one MouseEventArgs, so both report one click at the same point. The
        /// handlers are protected, which is why they are named as strings to Ui.Call.
        /// </summary>
        private static void Tap(Control control, int x, int y)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Ui.Call(control, "OnMouseDown", e);
            Ui.Call(control, "OnMouseUp", e);
            Ui.Call(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Puts the controls on a 500 x 400 form, shows it and pumps for 100 ms so handles, layout
        /// and the first paint exist before the caller asserts; the caller owns the form and
        /// disposes it.
        /// </summary>
        private static Form Shown(params Control[] controls)
        {
            var form = new Form { Size = new Size(500, 400) };
            form.Controls.AddRange(controls);
            form.Show();
            Ui.Pump(100);
            return form;
        }

        /// <summary>Runs the body and returns what the message loop reported (exceptions thrown while painting).</summary>
        private static List<Exception> LoopErrors(Action body)
        {
            var errors = new List<Exception>();
            // Only errors raised through Application.ThreadException while body runs are
            // collected; exceptions thrown straight out of body propagate to the caller instead.
            ThreadExceptionEventHandler handler = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += handler;
            try { body(); }
            finally { Application.ThreadException -= handler; }
            return errors;
        }

        [Fact]
        public void SmartFileLinesOpenNothingWithTheLicenceRefused()
        {
            Ui.Run(() =>
            {
                string dir = NewTempDir();
                try
                {
                    // The path points into the new, empty folder, so the File.Exists check at the
                    // end shows whether any call created the file.
                    var file = new SmartFile { FilePathName = Path.Combine(dir, "lines.txt") };
                    // Open itself still reports success; only the writes and reads after it are
                    // refused.
                    Assert.True(file.Open());
                    Assert.False(file.WriteString("a"));
                    Assert.False(file.WriteString("b", 0));
                    Assert.False(file.WriteString_Begin("c"));
                    Assert.False(file.WriteString_Begin("d", 0));
                    // WriteString_End returns nothing, so this only checks that it does not throw.
                    file.WriteString_End();
                    Assert.Equal("", file.ReadString(0));
                    Assert.Equal("", file.ReadString());
                    Assert.False(file.ReadStringAllBuffer());
                    Assert.Equal("", file.ReadStringBuffer(0));
                    Assert.Equal(-1, file.GetCount());
                    file.Close();
                    // Reopening with an explicit buffer size after Close also succeeds and still
                    // creates no file.
                    Assert.True(file.Open(4096));
                    file.Close();
                    Assert.False(File.Exists(file.FilePathName));
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void SmartFileRecordsAreRefusedWithTheLicenceRefused()
        {
            Ui.Run(() =>
            {
                string dir = NewTempDir();
                try
                {
                    var file = new SmartFile { FilePathName = Path.Combine(dir, "records.bin") };
                    Assert.True(file.Open());
                    var rec = new Rec { A = 7, B = 2 };
                    Assert.False(file.WriteStructure(rec));
                    Assert.False(file.WriteStructure(rec, 3));
                    Assert.False(file.WriteStructure_Begin(rec));
                    file.WriteStructure_End();
                    // Returns nothing; called between the writes and the reads only to show it
                    // does not throw.
                    file.ReadStructureFirstPosSet();
                    // Assert.Null passing means the read hands back a null reference rather than a
                    // zeroed Rec.
                    Assert.Null(file.ReadStructure(0, typeof(Rec)));
                    Assert.Null(file.ReadStructure(typeof(Rec)));
                    Assert.False(file.ReadStructureAllBuffer());
                    Assert.Null(file.ReadStructureBuffer(typeof(Rec), 0));
                    // GetCount takes the record type here, unlike the line-count overload above,
                    // and also reports -1.
                    Assert.Equal(-1, file.GetCount(typeof(Rec)));
                    file.Close();
                    Assert.False(File.Exists(file.FilePathName));
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void SmartFileIniHeaderStartsWithTheHiddenString()
        {
            Ui.Run(() =>
            {
                string dir = NewTempDir();
                try
                {
                    string ini = Path.Combine(dir, "settings.ini");
                    // Reused as the out target of every read below; each assert checks the latest
                    // read.
                    string value;

                    // A new file: the header is the hidden string + "Net]", so the reader (which wants "[Net]") misses it.
                    Assert.True(SmartFile.WritePrivateProfileString("Net", "Port", "80", ini));
                    // The written lines end in a bare \n, while the files written by hand below
                    // use \r\n.
                    Assert.Equal("Net]\nPort=80\n", File.ReadAllText(ini));
                    // When the key is not found, the default "none" comes back through the out
                    // parameter.
                    Assert.False(SmartFile.GetPrivateProfileString("Net", "Port", "none", out value, ini));
                    Assert.Equal("none", value);

                    // A file with a "[Net]" header: the reader finds the key; the writer does not match the
                    // header and appends its own section straight after the last line.
                    File.WriteAllText(ini, "[Net]\r\nPort = 80\r\n");
                    Assert.True(SmartFile.GetPrivateProfileString("Net", "Port", "none", out value, ini));
                    // The space after "=" stays in the value, so " 80" shows the reader splits at
                    // "=" without trimming.
                    Assert.Equal(" 80", value);
                    Assert.True(SmartFile.WritePrivateProfileString("Net", "Port", "81", ini));
                    // The file's trailing \r\n is gone and the new section starts straight after
                    // "80", with no line break at the end of the file.
                    Assert.Equal("[Net]\r\nPort = 80Net]\r\nPort=81", File.ReadAllText(ini));
                    Assert.True(SmartFile.GetPrivateProfileString("Net", "Port", "none", out value, ini));
                    // The reader now takes the rest of the joined line, giving " 80Net]".
                    Assert.Equal(" 80Net]", value);

                    // Lines before the first header are kept.
                    File.WriteAllText(ini, "; note\r\n[Net]\r\nPort = 80\r\n");
                    Assert.True(SmartFile.WritePrivateProfileString("Net", "Port", "81", ini));
                    // Only the tail changes; the comment line and the header before it are written
                    // back unchanged.
                    Assert.Equal("; note\r\n[Net]\r\nPort = 80Net]\r\nPort=81", File.ReadAllText(ini));
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void SmartFileFileSearchFindsNothingForTheHiddenSeparator()
        {
            Ui.Run(() =>
            {
                string dir = NewTempDir();
                try
                {
                    // Two matching files at the top level and one in a subfolder: a recursive
                    // search for both patterns would give three hits.
                    Directory.CreateDirectory(Path.Combine(dir, "sub"));
                    File.WriteAllText(Path.Combine(dir, "x.a"), "");
                    File.WriteAllText(Path.Combine(dir, "y.b"), "");
                    File.WriteAllText(Path.Combine(dir, "sub", "z.a"), "");

                    // The name is cut after the hidden separator; "" leaves an empty name, and the search
                    // of each pattern ends in its catch.
                    SEARCHFILEINFOS[] found = new SmartFile().FileSearch(dir, "*.a;*.b", true);

                    // Even with every pattern's search failing, the result is an empty array and
                    // not null.
                    Assert.NotNull(found);
                    Assert.Empty(found);
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void SmartListBoxWithDefaultGapDividesByZero()
        {
            Ui.Run(() =>
            {
                var list = new SmartListBox { Size = new Size(150, 200) };
                // Assigned inside the lambda so that the using below can dispose the form once
                // LoopErrors returns.
                Form form = null;
                List<Exception> errors = LoopErrors(() => form = Shown(list));
                using (form)
                {
                    // Row height is measured on the hidden sample string: 0 here, and ItemOffsetGap is 0.
                    Assert.IsType<DivideByZeroException>(Assert.Single(errors));
                    Assert.Throws<DivideByZeroException>(() => list.AddItem("x"));
                }
            });
        }

        [Fact]
        public void SmartListBoxWithAGapShowsPlaceholderRowsAndScrolls()
        {
            Ui.Run(() =>
            {
                var list = new SmartListBox { Size = new Size(150, 200), ItemOffsetGap = 25 };
                using (Shown(list))
                {
                    // Counters for the two events; their totals are checked after the edits and
                    // the taps.
                    int updates = 0, selections = 0;
                    list.OnUpdateEvent += (s, e) => updates++;
                    list.SelectedIndexChanged += (s, e) => selections++;

                    // Two adds, a modify, a remove and a column-formatted add: five edits, each
                    // raising OnUpdateEvent once for the total of 5.
                    list.AddItem("bottom");
                    list.ItemAddOrder = SmartListBox.ITEMADDORDERS.TOPADD;
                    list.AddItem("top");
                    list.ModifyItem(0, "changed");
                    list.RemoveItem(0);
                    list.ColumnOffsets = new[] { 0, 60 };
                    list.ColumnDelimiter = ',';
                    list.ColumnAlign = SmartListBox.COLUMNALIGNS.LEFT;
                    list.AddItem("a,b");
                    Assert.Equal(5, updates);
                    // Ten rows exist, yet neither added text is in Items, so the list is showing
                    // placeholder rows rather than the added strings.
                    Assert.Equal(10, list.ItemCount);
                    Assert.DoesNotContain("a,b", list.Items);
                    Assert.DoesNotContain("bottom", list.Items);

                    // Taps and drags are ignored: no selection, no scroll.
                    Tap(list, 20, 30);
                    // A drag from y 150 up to y 50 would move the view by 100 px, four rows, if it
                    // were handled.
                    Ui.Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 150, 0));
                    Ui.Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 1, 20, 50, 0));
                    Ui.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 20, 50, 0));
                    Assert.Equal(0, selections);
                    Assert.Equal(-1, list.SelectItemIndex);
                    Assert.Equal(0, list.ViewStartItemIndex);

                    // Ten rows of 25 px in 200 px: 8 visible; one row down leaves one below the view.
                    list.ScrollDown();
                    // Worked: the remaining count is 10 rows - start 1 - 8 visible = 1; after
                    // ScrollUp it is 10 - 0 - 8 = 2.
                    Assert.Equal(1, list.ViewStartItemIndex);
                    Assert.Equal(1, list.ViewRemainCount);
                    list.ScrollUp();
                    Assert.Equal(0, list.ViewStartItemIndex);
                    Assert.Equal(2, list.ViewRemainCount);
                }
            });
        }

        [Fact]
        public void SmartListBoxSelectionNeedsTheBackBufferOfTheAcceptedPath()
        {
            Ui.Run(() =>
            {
                var list = new SmartListBox { Size = new Size(150, 200), ItemOffsetGap = 25 };
                using (Shown(list))
                {
                    // The setter stores the index before throwing, as the read-back of 2 on the
                    // next line shows.
                    Assert.Throws<ArgumentNullException>(() => list.SelectItemIndex = 2);
                    Assert.Equal(2, list.SelectItemIndex);
                    Assert.Throws<ArgumentNullException>(() => list.ScrollUp());
                    // With a row selected, a repaint fails with the same exception type, reported
                    // once through the message loop.
                    List<Exception> errors = LoopErrors(() => { list.Invalidate(); Ui.Pump(100); });
                    Assert.IsType<ArgumentNullException>(Assert.Single(errors));

                    // ClearAll succeeds even in this state and resets the selection to -1.
                    list.ClearAll();
                    Assert.Equal(-1, list.SelectItemIndex);
                }
            });
        }

        [Fact]
        public void SmartUpDownButtonTapsOnlyRaiseMouseUp()
        {
            Ui.Run(() =>
            {
                var upDown = new SmartUpDown();
                using (Shown(upDown))
                {
                    var events = new List<string>();
                    upDown.OnIncButClick += (s, e) => events.Add("inc");
                    upDown.OnDecButClick += (s, e) => events.Add("dec");
                    upDown.OnIncButMouseUp += (s, e) => events.Add("incUp");
                    upDown.OnDecButMouseUp += (s, e) => events.Add("decUp");
                    // Value 500 does not stick: the final asserts still read 5.
                    upDown.StepValue = 2;
                    upDown.Value = 5;
                    upDown.Value = 500;

                    // Controls[0] raises the increment events and Controls[1] the decrement ones,
                    // matching the "incUp", "decUp" order expected below.
                    Tap(upDown.Controls[0], 5, 5);
                    Tap(upDown.Controls[1], 5, 5);

                    // Only the MouseUp events fire; neither Click event is raised and no step is
                    // applied, so the value stays 5.
                    Assert.Equal(new[] { "incUp", "decUp" }, events);
                    Assert.Equal(5, upDown.Value);
                    Assert.Equal("5", upDown.TxtValue);
                }
            });
        }

        [Fact]
        public void SmartUpDownDecimalListTextAndLayoutModes()
        {
            Ui.Run(() =>
            {
                var upDown = new SmartUpDown();
                using (Shown(upDown))
                {
                    // With a non-zero fStepValue, TxtValue shows fValue in "n3" format, which
                    // depends on the current culture, hence the ToString comparison.
                    upDown.fStepValue = 0.5m;
                    upDown.fValue = 1.25m;
                    Assert.Equal(1.25m.ToString("n3"), upDown.TxtValue);
                    // In this mode the integer Value setter writes fValue, while the Value getter
                    // reads back 0.
                    upDown.Value = 3;
                    Assert.Equal(3m, upDown.fValue);
                    Assert.Equal(0, upDown.Value);

                    // After fStepValue is set back to 0, the label array is not kept (it reads
                    // null) and MaxValue is still 100.
                    upDown.fStepValue = 0;
                    upDown.LabelTextArray = new[] { "Low", "Mid", "High" };
                    Assert.Null(upDown.LabelTextArray);
                    Assert.Equal(100, upDown.MaxValue);

                    // TxtValue accepts any text, not only numbers.
                    upDown.TxtValue = "free";
                    Assert.Equal("free", upDown.TxtValue);

                    // BOTTOM puts both buttons on one row: decrement at x 0, increment
                    // right-aligned with a 3 px margin. For example, width 100 and button width 30
                    // give an increment x of 67.
                    upDown.LayoutStyle = SmartUpDown.LAYOUTSTYPES.BOTTOM;
                    Assert.Equal(0, upDown.DecButLocation.X);
                    Assert.Equal(upDown.DecButLocation.Y, upDown.IncButLocation.Y);
                    Assert.Equal(upDown.Width - upDown.DecButSize.Width - 3, upDown.IncButLocation.X);
                    // RIGHT2 places the two buttons side by side at the top, and the text label
                    // gets what is left: width minus twice the button width.
                    upDown.LayoutStyle = SmartUpDown.LAYOUTSTYPES.RIGHT2;
                    Assert.Equal(0, upDown.IncButLocation.Y);
                    Assert.Equal(upDown.IncButLocation.X + upDown.IncButSize.Width, upDown.DecButLocation.X);
                    Assert.Equal(upDown.Width - 2 * upDown.IncButSize.Width, upDown.TextLabelWidth);
                }
            });
        }

        // A 280 x 280 calendar: header 1 is 38 px, header 2 32 px, cells 40 x 35; "<" at x 4..37, ">" at x 242..275,
        // both at y 3..35.
        private static SmartMonthCalendar NewCalendar(int year, int month)
        {
            var calendar = new SmartMonthCalendar { Size = new Size(280, 280) };
            // The year and month set here choose the month the grid shows.
            calendar.NowYearMonth = new SmartMonthCalendar.MONTHYEAR { iYear = year, iMonth = month };
            return calendar;
        }

        private static void TapDay(SmartMonthCalendar calendar, int row, int column)
        {
            // Taps the centre of a cell: x = 40 * column + 20, y = 70 (the two headers, 38 + 32) +
            // 35 * row + 17. Row 2, column 4 gives (180, 157).
            Tap(calendar, 40 * column + 20, 70 + 35 * row + 17);
        }

        [Fact]
        public void SmartMonthCalendarGridDayTapsAndSelectedDay()
        {
            Ui.Run(() =>
            {
                SmartMonthCalendar calendar = NewCalendar(2025, 1);
                using (Shown(calendar))
                {
                    var days = new List<(int, int, int, int)>();
                    // Each entry holds year, month, day and the marker value the event reports.
                    calendar.OnSelectedDayChange += (y, m, d, marker) => days.Add((y, m, d, marker));

                    // 1 January 2025 is a Wednesday: row 0, column 3; column 2 holds 31 December.
                    TapDay(calendar, 0, 3);
                    Assert.Equal(1, calendar.SelectedDay);
                    // A cell holding a day of the previous month clears the selection to -1 and
                    // adds no entry to the event list.
                    TapDay(calendar, 0, 2);
                    Assert.Equal(-1, calendar.SelectedDay);

                    // Setting SelectedDay from code also raises the event, giving the second
                    // entry.
                    calendar.SelectedDay = 20;
                    Ui.Pump();
                    // Repaints with a day selected before the month changes.
                    calendar.Invalidate();
                    Ui.Pump();

                    // A month that starts on Sunday begins on row 1.
                    calendar.NowYearMonth = new SmartMonthCalendar.MONTHYEAR { iYear = 2024, iMonth = 9 };
                    TapDay(calendar, 1, 0);

                    // Marker -1 in every entry: no marker list is set in this test.
                    Assert.Equal(new[] { (2025, 1, 1, -1), (2025, 1, 20, -1), (2024, 9, 1, -1) }, days);
                }
            });
        }

        [Fact]
        public void SmartMonthCalendarMarkers()
        {
            Ui.Run(() =>
            {
                SmartMonthCalendar calendar = NewCalendar(2024, 9);
                using (Shown(calendar))
                {
                    // The refused path creates no marker lists.
                    Assert.Throws<NullReferenceException>(() => calendar.MarkerInfoAdd(2024, 9, 10, 0));
                    // The marker lists are supplied by the caller here; image index 0 refers to
                    // the single 8 x 8 bitmap.
                    calendar.MarkerInfos = new List<SmartMonthCalendar.MARKERDAYINFOS>();
                    calendar.MarkerImages = new List<Image> { new Bitmap(8, 8) };

                    calendar.MarkerInfoAdd(2024, 9, 10, 0);
                    calendar.MarkerInfoAdd(new SmartMonthCalendar.MARKERDAYINFOS { iYear = 2024, iMonth = 9, iDay = 12, iImageIndex = 0 });
                    // A second add for an already marked day adds no entry, so the count stays at
                    // 2.
                    calendar.MarkerInfoAdd(2024, 9, 12, 1);
                    Assert.Equal(2, calendar.MarkerInfos.Count);
                    // MarkerInfoFind returns the position in MarkerInfos: the day-12 entry is
                    // second, at index 1.
                    Assert.Equal(1, calendar.MarkerInfoFind(2024, 9, 12));
                    Assert.Equal(-1, calendar.MarkerInfoFind(2024, 9, 11));
                    // Removal reports true once and false when the day is no longer marked.
                    Assert.True(calendar.MarkerInfoRemove(2024, 9, 10));
                    Assert.False(calendar.MarkerInfoRemove(2024, 9, 10));

                    // Redrawing the markers, with a day that names image index 1 and only one
                    // image present, reports no errors.
                    List<Exception> errors = LoopErrors(() => { calendar.MarkerInfosUpdate(); Ui.Pump(); });
                    Assert.Empty(errors);

                    var markers = new List<int>();
                    calendar.OnSelectedDayChange += (y, m, d, marker) => markers.Add(marker);
                    TapDay(calendar, 2, 4); // 12 September 2024
                    calendar.MarkerInfoRemoveAll();
                    TapDay(calendar, 2, 4);
                    // The marked day reports 1; after MarkerInfoRemoveAll the same day reports -1.
                    Assert.Equal(new[] { 1, -1 }, markers);
                }
            });
        }

        [Fact]
        public void SmartMonthCalendarHeaderButtonTaps()
        {
            Ui.Run(() =>
            {
                SmartMonthCalendar calendar = NewCalendar(2024, 12);
                using (Shown(calendar))
                {
                    var months = new List<(int, int)>();
                    calendar.OnMonthChange += (y, m) => months.Add((y, m));
                    // A day is selected first so the next tap can show that changing month clears
                    // it.
                    calendar.SelectedDay = 5;

                    // x 250, y 10 lies on ">" (x 242..275), so the view moves forward, from
                    // December into January of the next year.
                    Tap(calendar, 250, 10);
                    Assert.Equal(-1, calendar.SelectedDay);
                    // x 10 lies on "<" (x 4..37) and moves back to December.
                    Tap(calendar, 10, 10);
                    // x 140 falls between the buttons and raises no change, so only two entries
                    // are recorded.
                    Tap(calendar, 140, 10);

                    Assert.Equal(new[] { (2025, 1), (2024, 12) }, months);
                }
            });
        }
    }
}
