/*
 * Exercises SmartDraw, SmartProgressBar and SmartTrackBar with the licence refused, and every test
 * runs its body through Ui.Run. Most tests host the control through Shown, which adds it to a
 * 600×500 form, shows the form and pumps messages so the control has a handle and has painted.
 * Disposing the returned form disposes the control as well. Painted output is read back through
 * Snapshot. Track-bar presses go through Ui.Mouse by handler name, so the expected values follow
 * the bar's layout arithmetic: 200 pixels wide, a 20-pixel button and 180 pixels of travel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>
    /// SmartDraw, SmartProgressBar and SmartTrackBar with the licence refused: drawing reaches
    /// the plain GDI stand-ins, so what is checked is each control's own logic and what it paints itself.
    /// </summary>
    public class DrawBarsTests
    {
        /// <summary>
        /// The control is added before Show, so its handle is created along with the form's. The
        /// pump afterwards lets layout and the first paint run before any assertion reads a size or
        /// a pixel.
        /// </summary>
        static Form Shown(Control control)
        {
            var form = new Form { Size = new Size(600, 500) };
            form.Controls.Add(control);
            form.Show();
            Ui.Pump();
            return form;
        }

        static Bitmap Snapshot(Control control)
        {
            // The bitmap takes the control's current size, so a control that has resized itself,
            // as SetBackimage makes it do, is captured whole; the caller owns and disposes the
            // bitmap.
            var bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        static SmartDraw.POINT Pt(int x, int y) => new SmartDraw.POINT { X = x, Y = y };

        [Fact]
        public void DrawingCallsRunAndTheControlPaintsItsRefusedLook()
        {
            Ui.Run(() =>
            {
                var draw = new SmartDraw { Size = new Size(200, 150) };
                using (Shown(draw))
                {
                    // The pen and brush setters are each called through two overloads, including a
                    // transparent brush, before the shapes are drawn; this part of the test passes
                    // only if none of the calls throws.
                    draw.SetPenStyle(SmartDraw.PENSTYLES.DASH, Color.Yellow);
                    draw.SetPenStyle(Color.Red, 2);
                    draw.SetBrushStyle(Color.Transparent);
                    draw.SetBrushStyle(Color.Green);
                    draw.SetFontCfg("Sans", 12, Color.Red, true, false, true);
                    draw.Line(0, 0, 50, 50);
                    draw.SetPixel(3, 4, Color.Red);
                    draw.Rectangle(10, 20, 30, 40);
                    draw.RoundRect(10, 20, 30, 40, 5);
                    draw.RoundRect(10, 20, 30, 40, 5, 6);
                    draw.Ellipse(50, 50, 11, 11);
                    draw.Circle(50, 50, 20);
                    draw.Polygon(new[] { Pt(1, 1), Pt(30, 1), Pt(15, 20) });
                    draw.Polyline(new[] { Pt(1, 1), Pt(30, 1), Pt(15, 20) });
                    draw.GradientFill(0, 0, 100, 50, Color.White, Color.Black, SmartDraw.GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    draw.TextOut(5, 5, "T={0}", 25);
                    draw.Erase();

                    // No buffers without the licence; OnPaint draws the blue hatched corner and border.
                    Assert.Null(draw.BackDraw);
                    using (Bitmap shot = Snapshot(draw))
                    {
                        // (3,3) lies in the top-left hatched corner and (100,0) on the middle of
                        // the top border, while (100,75), the centre of the 200×150 control, must
                        // not be blue.
                        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(3, 3).ToArgb());
                        Assert.Equal(Color.Blue.ToArgb(), shot.GetPixel(100, 0).ToArgb());
                        Assert.NotEqual(Color.Blue.ToArgb(), shot.GetPixel(100, 75).ToArgb());
                    }
                }
            });
        }

        [Fact]
        public void BackImageSizesAndPaintsTheControlWhileBufferedImageCallsFindNoSurface()
        {
            Ui.Run(() =>
            {
                var draw = new SmartDraw { Size = new Size(200, 150) };
                using (Shown(draw))
                using (Bitmap red = Ui.Solid(Color.Red, 40, 30))
                {
                    // Assigning the image resizes the control to the bitmap's 40×30. The pump lets
                    // the repaint run before the snapshot reads pixel (2,2).
                    draw.SetBackimage = red;
                    Ui.Pump();

                    Assert.Equal(new Size(40, 30), draw.Size);
                    using (Bitmap shot = Snapshot(draw))
                        Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(2, 2).ToArgb());

                    // ImageDraw and TransparentImageDraw skip without the buffers that only the
                    // licensed OnResize makes.
                    draw.ImageDraw(red, 0, 0);
                    // Both image calls pass only by returning without an exception.
                    draw.TransparentImageDraw(red, 0, 0, Color.White);
                }
            });
        }

        [Fact]
        public void ImageListAndSlideShowHaveNoListWithoutTheLicence()
        {
            Ui.Run(() =>
            {
                var draw = new SmartDraw { Size = new Size(200, 150) };
                using (Shown(draw))
                using (Bitmap red = Ui.Solid(Color.Red, 40, 30))
                {
                    // Adding to the image list and clearing it return normally; only the drawing
                    // calls below reach the missing list.
                    draw.AddImageList(red);
                    draw.ImageListClear();
                    // Every index-advance mode is tried in turn, and each fails the same way, so
                    // the missing list is reached before the mode makes any difference.
                    foreach (SmartDraw.IMAGELISTINDEXCOUNT type in Enum.GetValues(typeof(SmartDraw.IMAGELISTINDEXCOUNT)))
                    {
                        draw.ImageListIndexIncType = type;
                        Assert.Throws<NullReferenceException>(() => draw.ImageListDrawNext(0, 0));
                    }
                    Assert.Throws<NullReferenceException>(() => draw.ImageListDrawNext(0, 0, true));
                    Assert.Throws<NullReferenceException>(() => draw.ImageListDraw(0, 0, 50.0));

                    // The first slide-show tick meets the same missing list, on the UI thread.
                    draw.SlideShowStart(10, 0, 0);
                    try
                    {
                        // The tick's exception comes out of the pump, which is why the assertion
                        // wraps Ui.Pump and not SlideShowStart.
                        Assert.Throws<NullReferenceException>(() => Ui.Pump(300));
                    }
                    finally
                    {
                        // Stopping in finally keeps the timer from ticking into later tests, even
                        // if the assertion fails.
                        draw.SlideShowStop();
                    }
                }
            });
        }

        [Fact]
        public void ChartKeepsNoBuffersAndGifCallsReachTheRenderer()
        {
            Ui.Run(() =>
            {
                var draw = new SmartDraw { Size = new Size(200, 150) };
                using (Shown(draw))
                {
                    draw.SetChartCfg(0, 100, 100, 100, 5, SmartDraw.CHARTREFRESH.NORMAL, 1);
                    draw.ChartChannelPenStyle = new SmartDraw.CHARTPENSTYLE[1];
                    draw.ChartDrawStep = 2;
                    // The no-argument PutData and ChartNowDraw return normally without buffers,
                    // while PutData(5) reaches a missing object and throws.
                    draw.PutData();
                    draw.ChartNowDraw();
                    draw.PutDataAllClear();
                    Assert.Throws<NullReferenceException>(() => draw.PutData(5));

                    // A path to a file that does not exist is accepted without an exception.
                    draw.AnimationGIF("/nonexistent.gif", 0, 0);
                    draw.AnimationGIFPlay();
                    draw.AnimationGIFFrameInterval = 40;
                    // Zero is assigned after 40, and the final assertion expects 40 to survive it
                    // and also the pause and the stop.
                    draw.AnimationGIFFrameInterval = 0;
                    draw.AnimationGIFPause();
                    draw.AnimationGIFStop();
                    Assert.Equal(40, draw.AnimationGIFFrameInterval);
                }
            });
        }

        [Fact]
        public void RotationPointsTurnsAboutTheCentreAndRotationImageUnlocksBothBitmaps()
        {
            Ui.Run(() =>
            {
                using (var draw = new SmartDraw())
                {
                    SmartDraw.POINT[] input = { Pt(10, 0), Pt(15, 7) };

                    // An angle of 0 returns the points unchanged. About centre (5,7) by 90
                    // degrees, (10,0) has offset (5,-7), which turns to (7,5), giving (12,12);
                    // (15,7) goes from offset (10,0) to (0,10), giving (5,17). -450 is a full turn
                    // plus -90, so about the origin (10,0) becomes (0,-10).
                    SmartDraw.POINT[] same = draw.RotationPoints(input, Pt(0, 0), 0);
                    SmartDraw.POINT[] quarter = draw.RotationPoints(input, Pt(5, 7), 90);
                    SmartDraw.POINT[] back = draw.RotationPoints(input, Pt(0, 0), -450);

                    Assert.Equal(new[] { (10, 0), (15, 7) }, same.Select(p => (p.X, p.Y)));
                    Assert.Equal(new[] { (12, 12), (5, 17) }, quarter.Select(p => (p.X, p.Y)));
                    Assert.Equal(new[] { (0, -10), (7, -15) }, back.Select(p => (p.X, p.Y)));
                    // The input array keeps its values, so the rotation is not written back into
                    // it.
                    Assert.Equal(10, input[0].X);

                    using (Bitmap source = Ui.Solid(Color.Red, 20, 20))
                    using (Bitmap result = Ui.Solid(Color.Blue, 20, 20))
                    {
                        draw.RotationImage(source, result, 10, 10, 0, 0, 45);
                        // GetPixel throws on a bitmap that LockBits still holds, so reading both
                        // bitmaps shows each was unlocked. The result keeps its blue at (1,1).
                        Assert.Equal(Color.Red.ToArgb(), source.GetPixel(1, 1).ToArgb());
                        Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(1, 1).ToArgb());
                    }
                }
            });
        }

        [Fact]
        public void SaveWritesNothingWithoutTheHiddenExtensions()
        {
            Ui.Run(() =>
            {
                var draw = new SmartDraw { Size = new Size(200, 150) };
                using (Shown(draw))
                {
                    // A fresh folder with a GUID in its name means any file found in it can only
                    // come from these Save calls. The recursive delete in finally removes the
                    // folder whatever happens.
                    string dir = Path.Combine(Path.GetTempPath(), "calnorix-draw-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(dir);
                    try
                    {
                        // Lower-case .bmp, upper-case .BMP and a two-character name all return
                        // false.
                        Assert.False(draw.Save(Path.Combine(dir, "view.bmp")));
                        Assert.False(draw.Save(Path.Combine(dir, "view.BMP")));
                        Assert.False(draw.Save("ab"));
                        Assert.Empty(Directory.GetFiles(dir));
                    }
                    finally
                    {
                        Directory.Delete(dir, true);
                    }
                }
            });
        }

        [Fact]
        public void ProgressBarValueClampsUntilTheRefusedLimitOf38Assignments()
        {
            Ui.Run(() =>
            {
                var bar = new SmartProgressBar();
                using (Shown(bar))
                {
                    // 150 is clamped to the top of 100 and -5 to the bottom of 0. Both count among
                    // the 38 accepted assignments.
                    bar.Value = 150;
                    Assert.Equal(100, bar.Value);
                    bar.Value = -5;
                    Assert.Equal(0, bar.Value);

                    // Assignments 3 to 38 set 1 to 36, so 36 stands. The 39th assignment, 80, is
                    // refused and the value stays 36.
                    for (int i = 1; i <= 36; i++)
                        bar.Value = i;
                    Assert.Equal(36, bar.Value);
                    bar.Value = 80;
                    Assert.Equal(36, bar.Value);
                }
            });
        }

        [Fact]
        public void ProgressBarDirectionAutoColorsStylesAndTextOptions()
        {
            Ui.Run(() =>
            {
                var bar = new SmartProgressBar();
                using (Shown(bar))
                {
                    // With AutoColorSet on, a BarColor1 of Red derives Maroon, White and
                    // (255,192,192) for the other three colours. Once it is off, setting Blue
                    // leaves BarColor2 at Maroon.
                    bar.BarColor1 = Color.Red;
                    Assert.Equal(Color.Maroon, bar.BarColor2);
                    Assert.Equal(Color.White, bar.BarBackColor1);
                    Assert.Equal(Color.FromArgb(255, 192, 192), bar.BarBackColor2);
                    bar.AutoColorSet = false;
                    bar.BarColor1 = Color.Blue;
                    Assert.Equal(Color.Maroon, bar.BarColor2);

                    // The default 250×26 swaps to 26×250 on switching to Vertical, and assigning
                    // Vertical a second time does not swap it back.
                    Assert.Equal(new Size(250, 26), bar.Size);
                    bar.Direction = SmartProgressBar.DIR.Vertical;
                    Assert.Equal(new Size(26, 250), bar.Size);
                    bar.Direction = SmartProgressBar.DIR.Vertical;
                    Assert.Equal(new Size(26, 250), bar.Size);

                    // Every style, square corners, rotated and level vertical text, and direct text
                    // all draw through the gdi32/user32 stand-ins.
                    foreach (SmartProgressBar.BARTYPE style in Enum.GetValues(typeof(SmartProgressBar.BARTYPE)))
                    {
                        bar.BarStyle = style;
                        bar.Value = 40;
                        // Refresh paints synchronously, so each style is drawn at 40 before the
                        // loop moves on.
                        bar.Refresh();
                    }
                    bar.RoundedCorners = false;
                    bar.TextDirectOutput("half");
                    bar.TextAutoRotation = false;
                    bar.Value = 50;
                    // Returning to Horizontal restores 250×26, and the value of 50 survives the
                    // text and direction changes.
                    bar.Direction = SmartProgressBar.DIR.Horizontal;
                    bar.PercentageText = false;
                    bar.Refresh();
                    Assert.Equal(new Size(250, 26), bar.Size);
                    Assert.Equal(50, bar.Value);
                }
            });
        }

        [Fact]
        public void ProgressBarTrialNoticeShowsOnceAndOnlyForGrey192()
        {
            Ui.Run(() =>
            {
                int notices = 0;
                // The timer runs on the UI thread, so its Tick also fires inside the nested
                // message loop of a modal dialog. Every 50 ms it counts and closes each modal form
                // it finds.
                using (var closer = new Timer { Interval = 50 })
                {
                    closer.Tick += (s, e) =>
                    {
                        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            notices++;
                            open.Close();
                        }
                    };
                    closer.Start();

                    // Color.Silver has the same 192,192,192 channels, but as a named colour it is
                    // not Equal to FromArgb(192,192,192). The test expects no notice for it.
                    var silver = new SmartProgressBar { BackColor = Color.Silver };
                    using (Form form = Shown(silver))
                    {
                        silver.Refresh();
                        Assert.Equal(0, notices);

                        var grey = new SmartProgressBar { BackColor = Color.FromArgb(192, 192, 192), Top = 100 };
                        form.Controls.Add(grey);
                        // Two refreshes of the grey bar give one notice, and the 200 ms pump gives
                        // the timer time to find the dialog and close it.
                        grey.Refresh();
                        grey.Refresh();
                        Ui.Pump(200);
                        Assert.Equal(1, notices);
                    }
                }
            });
        }

        [Fact]
        public void ProgressAndTrackBarsGiveBackTheirHdcOnceWhenDisposed()
        {
            Ui.Run(() =>
            {
                var bar = new SmartProgressBar();
                var track = new SmartTrackBar { Top = 100 };
                // Both controls sit on one form, so disposing the form disposes both of them; each
                // Dispose call that follows is the second for its control.
                Shown(bar).Controls.Add(track);
                bar.FindForm().Dispose();
                bar.Dispose();      // a second Dispose, as by a program disposing what its form already did
                track.Dispose();

                foreach (var (control, field) in new (Control, string)[] { (bar, "graphics"), (track, "controlGraphics") })
                {
                    // The private Graphics field is read by reflection. GetHdc on a disposed
                    // Graphics throws ArgumentException, so the assertion shows the field was
                    // disposed and that the repeated Dispose returned normally.
                    var graphics = (Graphics)control.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
                    Assert.Throws<ArgumentException>(() => graphics.GetHdc()); // disposed with its control
                }
            });
        }

        [Fact]
        public void TrackBarValueRaisesValueChangedOnChangeAndOrientationSwaps()
        {
            Ui.Run(() =>
            {
                var track = new SmartTrackBar { Size = new Size(200, 30) };
                using (Shown(track))
                {
                    int changes = 0;
                    track.ValueChanged += (s, e) => changes++;

                    track.Value = 40;
                    // The repeated 40 raises nothing, so ValueChanged fires only when the value
                    // actually differs.
                    track.Value = 40;
                    Assert.Equal(1, changes);

                    // Vertical swaps the size and mirrors the value, so 40 becomes 100 - 40 = 60.
                    // Back in Horizontal, 25 becomes 75. The count of 2 shows that the orientation
                    // flips raise no ValueChanged of their own.
                    track.Orientation = SmartTrackBar.ORIENTATIONTYPE.Vertical;
                    Assert.Equal(new Size(30, 200), track.Size);
                    Assert.Equal(60, track.Value);
                    track.Value = 25;
                    track.Orientation = SmartTrackBar.ORIENTATIONTYPE.Horizontal;
                    Assert.Equal(new Size(200, 30), track.Size);
                    Assert.Equal(75, track.Value);
                    Assert.Equal(2, changes);
                }
            });
        }

        [Fact]
        public void TrackBarPressesStepByTheConstructorsStepSizes()
        {
            Ui.Run(() =>
            {
                var track = new SmartTrackBar { Size = new Size(200, 30), ButWidth = 20 };
                using (Shown(track))
                {
                    int changes = 0;
                    track.ValueChanged += (s, e) => changes++;
                    track.Value = 50;
                    Ui.Pump();

                    // Step 30 from the constructor: small 100/30, large three times that. The
                    // button spans 90..110, its flanks 70..130.
                    Ui.Mouse(track, "OnMouseDown", 190, 15);
                    // 190 lies beyond the right flank, and the press moves by the large step of 3
                    // × 100/30 = 10, from 50 to 60.
                    Assert.Equal(60, track.Value, 6);
                    Ui.Pump();
                    // Repainted at 60: the button spans 108..128, its flanks 88..148.
                    Ui.Mouse(track, "OnMouseDown", 95, 15);
                    // 95 falls in the left flank of 88..108, and the press moves back one small
                    // step, to 56.67.
                    Assert.Equal(60 - 100.0 / 30, track.Value, 6);
                    track.MoveOnClick = SmartTrackBar.MOVECLICKTYPE.SmallStep;
                    // In SmallStep mode a press at 5, far outside the flanks, still moves only one
                    // small step, to 53.33.
                    Ui.Mouse(track, "OnMouseDown", 5, 15);
                    Assert.Equal(60 - 200.0 / 30, track.Value, 6);

                    // Step 20 makes the small step 100/20 = 5 and the large step 15, and the press
                    // at 190 adds that 15.
                    track.Step = 20;
                    track.MoveOnClick = SmartTrackBar.MOVECLICKTYPE.LargeStep;
                    Ui.Mouse(track, "OnMouseDown", 190, 15);
                    Assert.Equal(60 - 200.0 / 30 + 15, track.Value, 6);
                    // Five changes: 50, 60, 56.67, 53.33 and 68.33.
                    Assert.Equal(5, changes);
                }
            });
        }

        [Fact]
        public void TrackBarDragAndClickFollowThePointerAndRaiseValueChanged()
        {
            Ui.Run(() =>
            {
                var track = new SmartTrackBar { Size = new Size(200, 30), ButWidth = 20 };
                using (Shown(track))
                {
                    track.Value = 50;
                    Ui.Pump();
                    int changes = 0;
                    track.ValueChanged += (s, e) => changes++;

                    // Drag from the button's middle (90..110) to x 150: point 140 of 180 pixels of
                    // travel is 77.8%, 23 whole small steps of 100/30.
                    Ui.Mouse(track, "OnMouseDown", 100, 15);
                    Ui.Mouse(track, "OnMouseMove", 150, 15);
                    Ui.Mouse(track, "OnMouseUp", 150, 15);
                    // 23 × 100/30 = 76.67 is the value of the last whole step below 77.8%.
                    Assert.Equal(23 * 100.0 / 30, track.Value, 6);
                    // The whole drag raises a single ValueChanged. The move after the release
                    // changes nothing, because the drag has ended.
                    Assert.Equal(1, changes);
                    Ui.Mouse(track, "OnMouseMove", 20, 15);
                    Assert.Equal(1, changes);

                    // Click mode jumps to a press away from the button: point 35 is 19.4%, five
                    // whole steps, one more when moving back from the last drag position.
                    track.MoveOnClick = SmartTrackBar.MOVECLICKTYPE.Click;
                    Ui.Mouse(track, "OnMouseDown", 45, 15);
                    // Six steps of 100/30 give 20.
                    Assert.Equal(6 * 100.0 / 30, track.Value, 6);
                    Assert.Equal(2, changes);
                }
            });
        }
    }
}
