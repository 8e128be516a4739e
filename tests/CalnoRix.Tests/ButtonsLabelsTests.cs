/*
 * Drives CalnoRix's buttons, labels and frame controls inside real shown forms and checks their
 * events, their state and the pixels they paint. Each test builds its controls, shows them through
 * Shown and compares pixels from the Bitmap that Ui.ScreenShot returns against the ARGB values
 * held in static fields. Tap replays mouse down, mouse up and then the click, in that order.
 * NoticeCloser dismisses the modal notices that some taps open and counts them, so a test can tell
 * whether a Click came before or after a notice. Split supplies a two-colour source image, and Ink
 * measures where text was drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>
    /// Buttons, check boxes, radio buttons, labels, separator lines and group boxes on a shown Form, with the
    /// licence refused (as it always is here). Taps go through the controls' own mouse handlers.
    /// </summary>
    public class ButtonsLabelsTests
    {
        /// <summary>
        /// These are ARGB integers, so a GetPixel(...).ToArgb() result can be compared with
        /// Assert.Equal; a Color read back from a bitmap does not compare equal to a named colour
        /// such as Color.Red.
        /// </summary>
        static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb(), Lime = Color.Lime.ToArgb(),
            White = Color.White.ToArgb();

        /// <summary>A tap as the platform delivers it: mouse down, (hold,) mouse up, then the click.</summary>
        static void Tap(Control control, int holdMs = 0)
        {
            // One point at (5, 5), inside every control these tests tap, is used for both down and
            // up so that both land on the same spot.
            var at = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            Ui.Call(control, "OnMouseDown", at);
            Ui.Pump(holdMs);
            Ui.Call(control, "OnMouseUp", at);
            Ui.Call(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>Closes each modal notice box that opens while it lives, and counts them.</summary>
        sealed class NoticeCloser : IDisposable
        {
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, so Close runs there too; the open
            /// forms are scanned every 50 ms.
            /// </summary>
            readonly Timer timer = new Timer { Interval = 50 };
            public int Closed;

            public NoticeCloser()
            {
                timer.Tick += (s, e) =>
                {
                    // It closes at most one modal form per tick and returns at once, which also
                    // leaves the loop before Close can change Application.OpenForms under the
                    // foreach.
                    foreach (Form open in Application.OpenForms)
                        if (open.Modal) { Closed++; open.Close(); return; }
                };
                timer.Start();
            }

            /// <summary>
            /// Disposing stops the timer, so a notice that opens after the using block stays open.
            /// </summary>
            public void Dispose() => timer.Dispose();
        }

        /// <summary>
        /// The form is shown before it is returned, so each test works with controls that already
        /// have handles and have been laid out.
        /// </summary>
        static Form Shown(params Control[] controls)
        {
            // The white form background is the blank colour that Ink and the White asserts look
            // for.
            var form = new Form { Size = new Size(640, 480), BackColor = Color.White };
            form.Controls.AddRange(controls);
            form.Show();
            Ui.Pump();
            // The caller disposes the form in its using block, and disposing the form also
            // disposes the controls added to it.
            return form;
        }

        /// <summary>400x300, red left of column <paramref name="split"/>, blue from it on.</summary>
        static Bitmap Split(int split)
        {
            var image = new Bitmap(400, 300);
            using (var g = Graphics.FromImage(image))
            {
                g.Clear(Color.Blue);
                // Red covers columns 0 to split - 1 over the blue: Split(160) is red up to column
                // 159 and blue from 160 on.
                g.FillRectangle(Brushes.Red, 0, 0, split, 300);
            }
            return image;
        }

        /// <summary>Bounds of the pixels that are not white.</summary>
        static Rectangle Ink(Bitmap shot)
        {
            // The bounds start inverted, with left and top at the far edge and right and bottom at
            // -1, so the first non-white pixel sets all four; a shot with no ink gives Left equal
            // to the width and Right 0.
            int left = shot.Width, top = shot.Height, right = -1, bottom = -1;
            for (int y = 0; y < shot.Height; y++)
                for (int x = 0; x < shot.Width; x++)
                    if (shot.GetPixel(x, y).ToArgb() != White)
                    {
                        left = Math.Min(left, x); right = Math.Max(right, x);
                        top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                    }
            // right and bottom hold the last inked column and row, so adding 1 makes them
            // exclusive edges: ink in columns 10 to 12 gives Left 10, Right 13 and Width 3.
            return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }

        // Refused: presses never change the state, so NORMAL raises no Click (the platform click is dropped)
        // while PUSH, RADIO and SAFE raise one on release because their timer never ran.
        [Theory]
        [InlineData(SmartButton.BUTTONMODE.NORMAL, SmartButton.SPECIALFUNC.NONE, 0)]
        [InlineData(SmartButton.BUTTONMODE.NORMAL, SmartButton.SPECIALFUNC.SAFE, 1)]
        [InlineData(SmartButton.BUTTONMODE.NORMAL, SmartButton.SPECIALFUNC.REPT, 0)]
        [InlineData(SmartButton.BUTTONMODE.NORMAL, SmartButton.SPECIALFUNC.SAFE_REPT, 0)]
        [InlineData(SmartButton.BUTTONMODE.PUSH, SmartButton.SPECIALFUNC.NONE, 1)]
        [InlineData(SmartButton.BUTTONMODE.RADIO, SmartButton.SPECIALFUNC.SAFE, 1)]
        public void ButtonClicksAsItsModeSaysWhileItsStatusStaysUp(SmartButton.BUTTONMODE mode,
            SmartButton.SPECIALFUNC special, int clicks)
        {
            Ui.Run(() =>
            {
                var button = new SmartButton { Size = new Size(80, 30), Mode = mode, SpecialFunction = special, GroupID = 1 };
                using (Shown(button))
                {
                    int raised = 0;
                    button.Click += (s, e) => raised++;

                    // The hold outlasts SafeInterval by 100 ms, so a SAFE press has been held long
                    // enough before its release.
                    Tap(button, button.SafeInterval + 100);
                    // A direct ButtonDown after the tap is also expected to leave ButtonStatus at
                    // UP.
                    button.ButtonDown();

                    // clicks comes from the InlineData row: 0 for NORMAL with NONE, REPT or
                    // SAFE_REPT, and 1 for the other rows.
                    Assert.Equal(clicks, raised);
                    Assert.Equal(SmartButton.BUTSTATUS.UP, button.ButtonStatus);
                }
            });
        }

        [Fact]
        public void ButtonFaceStaysUpWhenPressedAndShowsDisableImageWhenDisabled()
        {
            Ui.Run(() =>
            {
                var button = new SmartButton
                {
                    Size = new Size(80, 30), Mode = SmartButton.BUTTONMODE.PUSH, UpImage = Ui.Solid(Color.Red, 80, 30),
                    DownImage = Ui.Solid(Color.Blue, 80, 30), DisableImage = Ui.Solid(Color.Lime, 80, 30),
                };
                using (Shown(button))
                {
                    int raised = 0;
                    button.Click += (s, e) => raised++;

                    // This is a mouse down alone, with no up: a PUSH button is expected to keep
                    // its red up face at the centre pixel (40, 15).
                    Ui.Call(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                    Assert.Equal(Red, Ui.ScreenShot(button).GetPixel(40, 15).ToArgb());

                    // When disabled, the button is expected to show the lime DisableImage, and a
                    // full tap raises no Click.
                    button.Enabled = false;
                    Assert.Equal(Lime, Ui.ScreenShot(button).GetPixel(40, 15).ToArgb());
                    Tap(button);
                    Assert.Equal(0, raised);

                    // NestedClickEventPrevent only holds back the button's own toggles around a click.
                    button.Enabled = true;
                    button.NestedClickEventPrevent = true;
                    Assert.Equal(Red, Ui.ScreenShot(button).GetPixel(40, 15).ToArgb());
                    // Disabling again must still switch to the disable face while
                    // NestedClickEventPrevent is set.
                    button.Enabled = false;
                    Assert.Equal(Lime, Ui.ScreenShot(button).GetPixel(40, 15).ToArgb());
                }
            });
        }

        [Fact]
        public void CheckBoxTapTogglesThenClicksAfterTheNotice()
        {
            Ui.Run(() =>
            {
                // The white background and black text give Ink a white field with dark text to
                // measure.
                var box = new SmartCheckBox { Text = "box", Size = new Size(250, 80), BackColor = Color.White, ForeColor = Color.Black };
                using (Shown(box))
                using (var notices = new NoticeCloser())
                {
                    var noticesAtClick = new List<int>();
                    // Each Click stores how many notices had been closed so far, which places that
                    // Click before or after the notice its tap opened.
                    box.Click += (s, e) => noticesAtClick.Add(notices.Closed);

                    // Larger than its constructor's 100x30: the press alone draws the tick, and a new Text shows whole.
                    Ui.Mouse(box, "OnMouseDown", 5, 5);
                    Assert.True(box.Checked);
                    Assert.True(Ui.Shows(Ui.ScreenShot(box), box.CheckBoxCheckColor));
                    // Up and click are sent by hand here, after the tick has been checked on mouse
                    // down alone.
                    Ui.Mouse(box, "OnMouseUp", 5, 5);
                    Ui.Call(box, "OnClick", EventArgs.Empty);
                    // Sixteen W's run past 100 px, so ink beyond column 150 shows the text is laid
                    // out across the full 250 px width.
                    box.Text = "WWWWWWWWWWWWWWWW";
                    Assert.True(Ink(Ui.ScreenShot(box)).Right > 150);
                    // A second, full tap is expected to uncheck the box and remove the tick
                    // colour.
                    Tap(box);
                    Assert.False(box.Checked);
                    Assert.False(Ui.Shows(Ui.ScreenShot(box), box.CheckBoxCheckColor));

                    // The values {1, 2} mean the first Click saw one notice closed and the second
                    // saw two, so each tap's notice was already closed when its Click arrived.
                    Assert.Equal(new[] { 1, 2 }, noticesAtClick);
                }
            });
        }

        [Fact]
        public void RadioTapChecksItAndUnchecksOnlyItsGroupOnItsParent()
        {
            Ui.Run(() =>
            {
                var first = new SmartRadioButton { GroupID = 2, Size = new Size(100, 30) };
                var tapped = new SmartRadioButton { GroupID = 2, Size = new Size(100, 30), Location = new Point(0, 40) };
                var otherGroup = new SmartRadioButton { GroupID = 3, Size = new Size(100, 30), Location = new Point(0, 80) };
                var otherParent = new SmartRadioButton { GroupID = 2, Size = new Size(100, 30) };
                var panel = new Panel { Location = new Point(200, 0) };
                panel.Controls.Add(otherParent);
                // The panel starts at x 200, clear of the three radios in the 100 px column at x
                // 0.
                using (Shown(first, tapped, otherGroup, panel))
                using (var notices = new NoticeCloser())
                {
                    int raised = 0;
                    tapped.Click += (s, e) => raised++;
                    // Three radios are checked before the tap, so the test can see which of them
                    // the tap clears.
                    first.Checked = otherGroup.Checked = otherParent.Checked = true;

                    Tap(tapped);
                    Assert.True(Ui.Shows(Ui.ScreenShot(tapped), tapped.RadioCheckColor));
                    // Only first is cleared, since it shares both the group and the parent with
                    // tapped; otherGroup differs in group, and otherParent differs only in parent.
                    Assert.Equal(new[] { false, true, true, true },
                        new[] { first.Checked, tapped.Checked, otherGroup.Checked, otherParent.Checked });
                    Assert.Equal(1, raised);
                    // One notice was closed, for the one tap.
                    Assert.Equal(1, notices.Closed);

                    // With OutputOnly set, a tap on first is expected to leave it unchecked and
                    // tapped still checked.
                    first.OutputOnly = true;
                    Tap(first);
                    Assert.False(first.Checked);
                    Assert.True(tapped.Checked);
                }
            });
        }

        [Fact]
        public void LabelDrawsTextWhereItsAlignmentSaysAndWrapsWithinItsWidth()
        {
            Ui.Run(() =>
            {
                var label = new SmartLabel
                {
                    Text = "WWW", Size = new Size(200, 60), BackColor = Color.White, ForeColor = Color.Black,
                    TextHAlign = SmartLabel.TextHorAlign.Right, TextVAlign = SmartLabel.TextVerAlign.Bottom,
                };
                var wrapped = new SmartLabel
                {
                    Text = "WWWWWWWWWWWWWWWWWWWWWWWW", Size = new Size(60, 100), Location = new Point(300, 0),
                    BackColor = Color.White, ForeColor = Color.Black, Wordwrap = true,
                };
                using (Shown(label, wrapped))
                {
                    // With right and bottom alignment in a 200x60 label, the ink must start right
                    // of column 100 and below row 30, the label's midlines.
                    Rectangle ink = Ink(Ui.ScreenShot(label));
                    Assert.True(ink.Left > 100 && ink.Top > 30, ink.ToString());

                    label.TextHAlign = SmartLabel.TextHorAlign.Left;
                    label.TextVAlign = SmartLabel.TextVerAlign.Top;
                    ink = Ink(Ui.ScreenShot(label));
                    Assert.True(ink.Right < 100 && ink.Bottom < 30, ink.ToString());

                    // Twenty-four W's in a 60 px width with Wordwrap on: ink below row 40 means
                    // the text was broken onto more lines.
                    ink = Ink(Ui.ScreenShot(wrapped));
                    Assert.True(ink.Bottom > 40, ink.ToString());

                    // The border is drawn with no background source too.
                    label.BorderStyle = BorderStyle.FixedSingle;
                    label.BorderColor = Color.Red;
                    // Pixel (0, 30) lies on the left edge halfway down, where the FixedSingle
                    // border is expected in red.
                    Assert.Equal(Red, Ui.ScreenShot(label).GetPixel(0, 30).ToArgb());
                }
            });
        }

        [Fact]
        public void LabelClickComesAfterTheNoticeAndADisabledDoubleClickIsAPlainClick()
        {
            Ui.Run(() =>
            {
                var label = new SmartLabel { Text = "label", Size = new Size(100, 30) };
                using (Shown(label))
                using (var notices = new NoticeCloser())
                {
                    var noticesAtClick = new List<int>();
                    int doubles = 0;
                    label.Click += (s, e) => noticesAtClick.Add(notices.Closed);
                    label.DoubleClick += (s, e) => doubles++;

                    // Tap raises one Click, and the first OnDoubleClick raises DoubleClick; after
                    // SetDoubleClickEnable(false), the second OnDoubleClick raises a Click
                    // instead.
                    Tap(label);
                    Ui.Call(label, "OnDoubleClick", EventArgs.Empty);
                    label.SetDoubleClickEnable(false);
                    Ui.Call(label, "OnDoubleClick", EventArgs.Empty);

                    // The values {1, 1} mean both Clicks came after the single notice, so no
                    // second notice was closed before the later Click.
                    Assert.Equal(new[] { 1, 1 }, noticesAtClick);
                    Assert.Equal(1, doubles);
                    // Refused, the label never builds its buffer.
                    Assert.Throws<NullReferenceException>(() => label.ReDraw());
                }
            });
        }

        [Fact]
        public void SeparatorDrawsOneOrTwoLinesAndKeepsItsThinSideAtTheirSum()
        {
            Ui.Run(() =>
            {
                var two = new SmartSeparatorLine
                {
                    Width = 200, Line1Width = 2, Line2Width = 3, Line1Color = Color.Red, Line2Color = Color.Blue,
                };
                var one = new SmartSeparatorLine
                {
                    Location = new Point(300, 0), Width = 200, Line1Width = 2, Line2Width = 3, Line1Color = Color.Red,
                    Line2Color = Color.Blue, Line2Visible = false, LineDirection = SmartSeparatorLine.DIR.Vertical,
                };
                using (Shown(two, one))
                {
                    // Height 40, set after the form is shown, is not kept: the thin side stays at
                    // Line1Width + Line2Width, 2 + 3 = 5.
                    two.Height = 40;
                    Assert.Equal(new Size(200, 5), two.Size);
                    // The vertical direction swaps the sides, so the given Width of 200 becomes
                    // the height and the width is 5.
                    Assert.Equal(new Size(5, 200), one.Size);

                    Bitmap shot = Ui.ScreenShot(two);
                    // Row 0 lies in the red 2 px line, and row 4 lies in the blue 3 px line below
                    // it.
                    Assert.Equal(new[] { Red, Blue }, new[] { shot.GetPixel(100, 0).ToArgb(), shot.GetPixel(100, 4).ToArgb() });
                    shot = Ui.ScreenShot(one);
                    // With Line2Visible false, column 4, where the blue line would be, stays
                    // white.
                    Assert.Equal(new[] { Red, White }, new[] { shot.GetPixel(0, 100).ToArgb(), shot.GetPixel(4, 100).ToArgb() });
                }
            });
        }

        [Theory]
        [InlineData(SmartGroupBox.FRAMESTYLES.None)]
        [InlineData(SmartGroupBox.FRAMESTYLES.Rectangle)]
        [InlineData(SmartGroupBox.FRAMESTYLES.Rectangle3D)]
        [InlineData(SmartGroupBox.FRAMESTYLES.RoundRectangle)]
        [InlineData(SmartGroupBox.FRAMESTYLES.RoundRectangle3D)]
        public void GroupBoxDrawsItsFrameInEachStyleWithTheSmallestRadius(SmartGroupBox.FRAMESTYLES style)
        {
            Ui.Run(() =>
            {
                // Paint errors surface through Application.ThreadException rather than inside the
                // test, so they are gathered here and the list is checked to be empty.
                var thrown = new List<Exception>();
                System.Threading.ThreadExceptionEventHandler record = (s, e) => thrown.Add(e.Exception);
                // Application.ThreadException is static, so the handler is removed in finally to
                // keep it out of other tests.
                Application.ThreadException += record;
                try
                {
                    var box = new SmartGroupBox
                    {
                        Text = "box", Size = new Size(200, 100), BackColor = Color.White, FrameStyle = style,
                        RoundRadius = 2, FrameLineColor1 = Color.Red, FrameLineColor2 = Color.Blue,
                    };
                    using (Shown(box))
                    {
                        Bitmap shot = Ui.ScreenShot(box);
                        bool framed = style != SmartGroupBox.FRAMESTYLES.None;
                        bool threeD = style == SmartGroupBox.FRAMESTYLES.Rectangle3D || style == SmartGroupBox.FRAMESTYLES.RoundRectangle3D;
                        // Column 10 is expected in the red first frame line for every framed
                        // style, and column 11 in the blue second line only for the 3D styles;
                        // None leaves both columns white.
                        Assert.Equal(framed ? Red : White, shot.GetPixel(10, 50).ToArgb());
                        Assert.Equal(threeD ? Blue : White, shot.GetPixel(11, 50).ToArgb());
                        Assert.Empty(thrown);
                    }
                }
                finally { Application.ThreadException -= record; }
            });
        }

        [Fact]
        public void GroupBoxChildrenTakeTheirBackgroundFromTheGroupBoxParentOrigin()
        {
            Ui.Run(() =>
            {
                // Children at Left 20 in a group box at Left 100 take the slice from column 120 on.
                var picture = new PictureBox { Image = Split(160), Location = new Point(300, 300) };
                var label = new SmartLabel { Location = new Point(20, 10), Size = new Size(60, 20), BackPictureBox = picture };
                var check = new SmartCheckBox { Location = new Point(20, 40), Size = new Size(60, 20), BackPictureBox = picture };
                var radio = new SmartRadioButton { Location = new Point(20, 70), Size = new Size(60, 20), BackPictureBox = picture };
                var box = new SmartGroupBox { Location = new Point(100, 50), Size = new Size(200, 100), FrameStyle = SmartGroupBox.FRAMESTYLES.None };
                box.Controls.AddRange(new Control[] { label, check, radio });
                using (Shown(box, picture))
                {
                    foreach (Control child in new Control[] { label, check, radio })
                    {
                        Bitmap shot = Ui.ScreenShot(child);
                        // With Split(160), child column 30 maps to image column 150, which is red,
                        // and column 50 maps to 170, which is blue.
                        Assert.Equal(new[] { Red, Blue }, new[] { shot.GetPixel(30, 10).ToArgb(), shot.GetPixel(50, 10).ToArgb() });
                    }
                }
            });
        }

        [Fact]
        public void GroupBoxKeepsItsImageFromChildrenWhenRefusedThoughTheyTakeItThroughTheImageSetter()
        {
            Ui.Run(() =>
            {
                // The label has a white background, so the refused case reads white at (30, 10).
                var label = new SmartLabel { Location = new Point(20, 20), Size = new Size(60, 20), BackColor = Color.White };
                var box = new SmartGroupBox { Size = new Size(200, 100), FrameStyle = SmartGroupBox.FRAMESTYLES.None };
                box.Controls.Add(label);
                label.BackPictureBox2 = box;
                using (Shown(box))
                {
                    // A 150x80 image resizes the box to that size, and the box shows red at (140,
                    // 70), just inside its corner.
                    box.Image = Ui.Solid(Color.Red, 150, 80);
                    box.Invalidate();
                    label.Invalidate();
                    Assert.Equal(Red, Ui.ScreenShot(box).GetPixel(140, 70).ToArgb());
                    Assert.Equal(new Size(150, 80), box.Size);
                    // Though pointed at the box through BackPictureBox2, the label is expected to
                    // stay white here.
                    Assert.Equal(White, Ui.ScreenShot(label).GetPixel(30, 10).ToArgb());

                    // The group box casts each child to this one type; handed on that way, the label shows the image.
                    foreach (Type child in new[] { typeof(SmartTrackBar), typeof(SmartButton), typeof(SmartLabel), typeof(SmartRadioButton),
                        typeof(SmartUpDown), typeof(SmartCheckBox), typeof(SmartListBox) })
                        Assert.True(typeof(App.Imaging.IUserImageSetter).IsAssignableFrom(child), child.Name);
                    ((App.Imaging.IUserImageSetter)label).UserNotSupported_SetImage(box.Image);
                    // Once the image is handed over directly through UserNotSupported_SetImage,
                    // the red image is expected in the label at (30, 10).
                    label.Invalidate();
                    Assert.Equal(Red, Ui.ScreenShot(label).GetPixel(30, 10).ToArgb());
                }
            });
        }

        [Fact]
        public void BackgroundSourcesExcludeEachOtherAndShowTheSliceBehindTheControl()
        {
            Ui.Run(() =>
            {
                // Both sources use Split(50): red in columns 0 to 49 and blue from column 50 on.
                var page = new SmartInnerForm { BackImage = Split(50) };
                var picture = new PictureBox { Image = Split(50), Location = new Point(10, 10) };
                var label = new SmartLabel { Location = new Point(40, 20), Size = new Size(60, 20) };
                var box = new SmartGroupBox { Location = new Point(40, 100), Size = new Size(60, 40), FrameStyle = SmartGroupBox.FRAMESTYLES.None };
                using (Shown(label, box))
                {
                    // A picture box on the same parent: the label at 40 over the box at 10 starts at column 30.
                    label.BackPictureBox = picture;
                    label.BackPictureBox1 = page;
                    label.BackPictureBox2 = box;
                    // BackPictureBox was set first, so the later assignments to BackPictureBox1
                    // and BackPictureBox2 are expected not to take effect.
                    Assert.Null(label.BackPictureBox1);
                    Assert.Null(label.BackPictureBox2);
                    Bitmap shot = Ui.ScreenShot(label);
                    // Label columns 15 and 25 map to image columns 45 and 55, one on each side of
                    // 50.
                    Assert.Equal(new[] { Red, Blue }, new[] { shot.GetPixel(15, 10).ToArgb(), shot.GetPixel(25, 10).ToArgb() });

                    // The page's BackImage: the label's own Left, 40.
                    label.BackPictureBox = null;
                    // With BackPictureBox cleared, the page is accepted as BackPictureBox1.
                    label.BackPictureBox1 = page;
                    Assert.Same(page, label.BackPictureBox1);
                    shot = Ui.ScreenShot(label);
                    // With an offset of 40, label columns 5 and 15 map to image columns 45 and 55.
                    Assert.Equal(new[] { Red, Blue }, new[] { shot.GetPixel(5, 10).ToArgb(), shot.GetPixel(15, 10).ToArgb() });

                    // The group box, also at Left 40, is expected to take the same slice, checked
                    // here at row 20.
                    box.BackPictureBox1 = page;
                    shot = Ui.ScreenShot(box);
                    Assert.Equal(new[] { Red, Blue }, new[] { shot.GetPixel(5, 20).ToArgb(), shot.GetPixel(15, 20).ToArgb() });
                }
            });
        }
    }
}
