/*
 * Drives the page host, dialogs, message boxes, screen saver and splash through their public calls
 * and their own protected handlers, and checks sizes, visibility, events and real screen pixels.
 * Each test body runs inside Ui.Run on the shared UI thread. Modal calls block that thread, so
 * WhenOpen arms a timer before the call; the timer finds the opened form and acts on it (sets a
 * result or releases a button), which lets the modal call return. Tap and Release feed mouse
 * events through Ui.Mouse, and ScreenPixel reads what was painted after Ui.Pump. Tests that change
 * static message-box state restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>Page host (SmartForm, SmartInnerForm), dialogs, SmartMessageBox, screen saver and splash.</summary>
    public class PagesDialogsTests
    {
        /// <summary>A form that SmartForm.ShowDialog creates by its type.</summary>
        public class DialogForm : Form
        {
        }

        /// <summary>
        /// Sends only a mouse-down at each point, in the given order, with no mouse-up; the corner
        /// test depends on the order of these downs alone.
        /// </summary>
        private static void Tap(Control control, params Point[] points)
        {
            foreach (Point p in points)
                Ui.Mouse(control, "OnMouseDown", p.X, p.Y);
        }

        /// <summary>Releases button 1, 2 or 3 of an open SmartMessageBoxForm through its own mouse handlers.</summary>
        private static void Release(Form box, int button)
        {
            // Buttons are numbered in reverse of the control names: button 1 is pbEXT2, button 2
            // is pbEXT1, and button 3 is "pbEXT" + 0, which is pbEXT0.
            Control pb = box.Controls["pbEXT" + (3 - button)];
            // Both a down and an up are sent at (5, 5), inside the picture box, so the box sees a
            // full press and release.
            Ui.Mouse(pb, "OnMouseDown", 5, 5);
            Ui.Mouse(pb, "OnMouseUp", 5, 5);
        }

        /// <summary>Once a visible form of type T (with the given caption) is open, e.g. inside a modal call, runs act on it once.</summary>
        private static void WhenOpen<T>(Action<T> act, string caption = null) where T : Form
        {
            // The timer belongs to the calling UI thread, so Tick fires only while messages are
            // pumped, for example by the modal loop of the call made after WhenOpen returns. It
            // polls every 100 ms until a match is found.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Application.OpenForms can still list hidden forms, so only visible ones are
                // matched, and by caption when one is given.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (caption == null || f.Text == caption));
                if (form == null)
                    return;
                // The timer is disposed before act runs because act may itself pump messages, as
                // with Ui.Pump(200); without this, a second Tick could run act again on the same
                // form.
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        private static Color ScreenPixel(Control control, int x, int y)
        {
            // Copies one screen pixel at the control's client point, so the result is what is
            // actually on screen, including any window on top. Callers pump first so pending
            // paints have happened.
            using (var bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return bmp.GetPixel(0, 0);
            }
        }

        /// <summary>
        /// SmartForm takes its size from LCDSize and resizes its parent once it has painted, so the
        /// test pumps 200 ms after Show. Setting VERTICAL swaps the sides, so 800x480 becomes
        /// 480x800 for both the SmartForm and its parent.
        /// </summary>
        [Fact]
        public void SmartFormSizesItselfAndParentOnFirstPaintAndVerticalSwaps()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                {
                    var smartForm = new SmartForm { LCDSize = SmartForm.LCDRESOLUTION.LCD800X480 };
                    main.Controls.Add(smartForm);
                    main.Show();
                    Ui.Pump(200);
                    Assert.Equal(new Size(800, 480), smartForm.Size);
                    Assert.Equal(new Size(800, 480), main.Size);

                    smartForm.LCDDirection = SmartForm.LCDDIRECTIONS.VERTICAL;
                    Ui.Pump(200);
                    Assert.Equal(new Size(480, 800), smartForm.Size);
                    Assert.Equal(new Size(480, 800), main.Size);
                }
            });
        }

        /// <summary>
        /// The child added with AddChildForm is page 1, and the main form is page 0. While page 1
        /// is up, the label with InitVisible = true is hidden and the label with InitVisible =
        /// false stays visible; returning to page 0 reverses this.
        /// </summary>
        [Fact]
        public void ShowSwitchesFullScreenPagesHidesSmartControlsAndRaisesOnEventFormChanged()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                using (var child = new Form())
                {
                    var smartForm = new SmartForm();
                    var hidden = new SmartLabel { Text = "hidden", InitVisible = true };
                    var kept = new SmartLabel { Text = "kept", InitVisible = false, Top = 40 };
                    main.Controls.AddRange(new Control[] { hidden, kept, smartForm });
                    smartForm.MainForm = main;
                    smartForm.AddChildForm(child);
                    var changes = new List<int>();
                    smartForm.OnEventFormChanged += index => changes.Add(index);
                    main.Show();
                    Ui.Pump();

                    smartForm.Show(1);
                    Ui.Pump();
                    Assert.True(child.Visible);
                    Assert.False(hidden.Visible);
                    Assert.True(kept.Visible);

                    smartForm.Show(0);
                    // The second Show(0) targets the page already shown and raises no event, so
                    // changes holds only [1, 0].
                    smartForm.Show(0);
                    Ui.Pump();
                    Assert.False(child.Visible);
                    Assert.True(hidden.Visible);
                    Assert.Equal(new[] { 1, 0 }, changes);

                    // A page past the list throws, and the page lock is free again for another thread.
                    Assert.Throws<ArgumentOutOfRangeException>(() => smartForm.Show(5));
                    // If Show(5) had left the page lock held, this thread's Show(0) would block
                    // and Join(2000) would return false.
                    var other = new System.Threading.Thread(() => smartForm.Show(0)) { IsBackground = true };
                    other.Start();
                    Assert.True(other.Join(2000));
                }
            });
        }

        [Fact]
        public void ShowDialogOpensWhereGivenReturnsItsResultAndNoneBlockingDialogDisablesItsOwnerUntilClosed()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                {
                    var smartForm = new SmartForm();
                    main.Controls.Add(smartForm);
                    smartForm.MainForm = main;
                    main.Show();
                    Ui.Pump();

                    bool modal = false;
                    Point at = Point.Empty;
                    // The dialog is looked for before ShowDialog because that call blocks. Setting
                    // DialogResult on the open modal dialog closes it, so ShowDialog returns
                    // Retry.
                    WhenOpen<DialogForm>(dialog => { modal = dialog.Modal; at = dialog.Location; dialog.DialogResult = DialogResult.Retry; });
                    Assert.Equal(DialogResult.Retry, smartForm.ShowDialog(typeof(DialogForm), 10, 20));
                    Assert.True(modal);
                    Assert.Equal(new Point(10, 20), at);

                    // The non-blocking variant returns at once, so the open dialog can be found
                    // and checked straight away without WhenOpen.
                    smartForm.ShowDialog_NoneBlocking(typeof(DialogForm), 30, 40);
                    DialogForm open = Application.OpenForms.OfType<DialogForm>().Single(f => f.Visible);
                    Assert.True(open.Visible);
                    Assert.Same(main, open.Owner);
                    Assert.Equal(new Point(30, 40), open.Location);
                    Assert.False(main.Enabled);     // the owner takes no input while the dialog is up
                    smartForm.CloseDialog_NoneBlocking();
                    Ui.Pump();
                    Assert.True(open.IsDisposed);
                    Assert.True(main.Enabled);
                }
            });
        }

        /// <summary>
        /// Only the sequence top-left, top-right, bottom-right, bottom-left, top-left raises
        /// OnSpecialFunctionClick. The first run, tl, tr, bl, skips br and raises nothing. The
        /// second run completes the sequence, so each page raises the event exactly once, with
        /// itself as sender. On the 640x480 inner page, br is (635, 475).
        /// </summary>
        [Fact]
        public void CornerTapsInOrderRaiseOnSpecialFunctionClickAndAWrongCornerStartsAgain()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                {
                    var smartForm = new SmartForm { LCDSize = SmartForm.LCDRESOLUTION.LCD800X480 };
                    var inner = new SmartInnerForm { LCDSize = SmartInnerForm.LCDRESOLUTION.LCD640X480 };
                    main.Controls.AddRange(new Control[] { smartForm, inner });
                    main.Show();
                    Ui.Pump(200);
                    var senders = new List<object>();
                    smartForm.OnSpecialFunctionClick += (s, e) => senders.Add(s);
                    inner.OnSpecialFunctionClick += (s, e) => senders.Add(s);

                    foreach (Control page in new Control[] { smartForm, inner })
                    {
                        Point tl = new Point(5, 5), tr = new Point(page.Width - 5, 5);
                        Point br = new Point(page.Width - 5, page.Height - 5), bl = new Point(5, page.Height - 5);
                        Tap(page, tl, tr, bl);
                        Tap(page, tl, tr, br, bl, tl);
                    }

                    Assert.Equal(new object[] { smartForm, inner }, senders);
                }
            });
        }

        [Fact]
        public void DeveloperModeDoubleClickAndYesClosesTheParent()
        {
            Ui.Run(() =>
            {
                // The form is not in a using block because answering Yes closes and disposes it.
                var main = new Form();
                var smartForm = new SmartForm();
                main.Controls.Add(smartForm);
                main.Show();
                Ui.Pump();

                // The question is a plain MessageBox (under Mono a Form with Yes/No buttons).
                WhenOpen<Form>(box => box.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick(), "關閉 CalnoRix");
                // Invoking the protected OnDoubleClick opens the question modally, so the WhenOpen
                // above must be armed first to press Yes.
                typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(smartForm, new object[] { EventArgs.Empty });
                Ui.Pump();

                Assert.True(main.IsDisposed);
                // Nothing stays open afterwards, so no later test inherits a stray window.
                Assert.Empty(Application.OpenForms.Cast<Form>());
            });
        }

        /// <summary>
        /// SetInnerFormSize fixes the page at 320x200. Reading the lime colour at (150, 150) shows
        /// that BackImage is painted across the page, not just at its corner.
        /// </summary>
        [Fact]
        public void InnerFormPageIsSizedDrawnAndItsChildrenFollowThePageSwitch()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                using (var image = new Bitmap(320, 200))
                {
                    using (Graphics g = Graphics.FromImage(image))
                        g.Clear(Color.Lime);
                    var smartForm = new SmartForm();
                    var inner = new SmartInnerForm { BackImage = image };
                    inner.SetInnerFormSize(320, 200);
                    var button = new Button { Text = "on page", Location = new Point(20, 20) };
                    inner.Controls.Add(button);
                    main.Controls.AddRange(new Control[] { smartForm, inner });
                    smartForm.MainForm = main;
                    smartForm.AddChildForm(inner);
                    main.Show();

                    smartForm.Show(1);
                    Ui.Pump(200);
                    Assert.Equal(new Size(320, 200), inner.Size);
                    Assert.Equal(Color.Lime.ToArgb(), ScreenPixel(inner, 150, 150).ToArgb());
                    Assert.True(button.Visible && button.Enabled);

                    // Leaving the page hides the inner form and disables its child button, so it
                    // cannot take input while another page is up.
                    smartForm.Show(0);
                    Ui.Pump();
                    Assert.False(inner.Visible);
                    Assert.False(button.Enabled);
                }
            });
        }

        /// <summary>
        /// A pixel near the top right at (Width - 15, 35) must be white, and the bottom-left body
        /// pixel must be the default theme's body colour. The 200 ms pump inside act lets the box
        /// finish painting before sampling; releasing button 1 then ends Show with OK.
        /// </summary>
        [Fact]
        public void MessageBoxIsDrawnWholeInTheDefaultThemeAndShowReturnsOk()
        {
            Ui.Run(() =>
            {
                Color content = Color.Empty, body = Color.Empty;
                WhenOpen<SmartMessageBoxForm>(box =>
                {
                    Ui.Pump(200);
                    content = ScreenPixel(box, box.Width - 15, 35);
                    body = ScreenPixel(box, 5, box.Height - 5);
                    Release(box, 1);
                });

                Assert.Equal(DialogResult.OK, SmartMessageBox.Show("text", "caption"));
                Assert.Equal(Color.White.ToArgb(), content.ToArgb());
                Assert.Equal(Color.FromArgb(30, 40, 75).ToArgb(), body.ToArgb()); // DRATATRA's body colour
            });
        }

        [Fact]
        public void ShowAndShowExReturnTheReleasedButtonAndThemeColorAppliesToLaterBoxes()
        {
            Ui.Run(() =>
            {
                // In a Yes/No box, button 2 is the No button, so Show returns DialogResult.No.
                WhenOpen<SmartMessageBoxForm>(box => Release(box, 2));
                Assert.Equal(DialogResult.No,
                    SmartMessageBox.Show("delete?", "caption", MessageBoxButtons.YesNo, MessageBoxIcon.Question));

                Color body = Color.Empty;
                // The theme is static and affects boxes opened later. The finally block puts HNS
                // back so other tests see the default colours even if this one fails.
                SmartMessageBox.ThemeColor(THEMECOLOR.RED);
                try
                {
                    WhenOpen<SmartMessageBoxForm>(box =>
                    {
                        Ui.Pump(200);
                        body = ScreenPixel(box, 5, box.Height - 5);
                        Release(box, 3);
                    });
                    Assert.Equal(CDialogResult.Button3,
                        SmartMessageBox.Show_Ex("pick", "caption", "A", "B", "C", CMsgBoxIcon.Exclamation));
                }
                finally
                {
                    SmartMessageBox.ThemeColor(THEMECOLOR.HNS);
                }
                // The colour is checked after the theme is restored; it was sampled while the red
                // box was open.
                Assert.Equal(Color.Red.ToArgb(), body.ToArgb());
            });
        }

        /// <summary>
        /// OwnerHandle and OnNoneBlockingDialogClosing are static, so the handler is removed in
        /// finally so it does not collect results in later tests.
        /// </summary>
        [Fact]
        public void NoneBlockingBoxReturnsAtOnceDisablesItsOwnerIsUpdatedAndClosesWithNo()
        {
            Ui.Run(() =>
            {
                using (var main = new Form())
                {
                    main.Show();
                    var results = new List<CDialogResult>();
                    SmartMessageBox.DialogCloseEventHandler closing = result => results.Add(result);
                    SmartMessageBox.OnNoneBlockingDialogClosing += closing;
                    try
                    {
                        SmartMessageBox.OwnerHandle = main.Handle;
                        // Show_NoneBlocking returns at once; Single() then checks that exactly one
                        // box is open.
                        SmartMessageBox.Show_NoneBlocking("working", "caption", "Stop", "", "", CMsgBoxIcon.Asterisk);
                        SmartMessageBoxForm box = Application.OpenForms.OfType<SmartMessageBoxForm>().Single();
                        Ui.Pump();
                        Assert.False(main.Enabled);
                        // The updated text is read back from the box's private m_contentText
                        // field.
                        SmartMessageBox.SetMessage_NoneBlocking("done");
                        Assert.Equal("done", typeof(SmartMessageBoxForm)
                            .GetField("m_contentText", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));

                        // Closing from code reports No to the closing handler, disposes the box
                        // and re-enables the owner.
                        SmartMessageBox.Close_NoneBlocking();
                        Ui.Pump();
                        Assert.Equal(CDialogResult.No, Assert.Single(results));
                        Assert.True(box.IsDisposed);
                        Assert.True(main.Enabled);
                    }
                    finally
                    {
                        SmartMessageBox.OnNoneBlockingDialogClosing -= closing;
                    }
                }
            });
        }

        /// <summary>
        /// Runs once for each of the two move types. The private drawX and drawY fields are read by
        /// reflection to see where the text is drawn.
        /// </summary>
        [Theory]
        [InlineData(SmartScreenSaver.TEXTDRAWMOVETYPECODE.FLICKER_RANDOM)]
        [InlineData(SmartScreenSaver.TEXTDRAWMOVETYPECODE.DIAGONAL_MOVE)]
        public void ScreenSaverMovesTheMessageUntilTapped(SmartScreenSaver.TEXTDRAWMOVETYPECODE move)
        {
            Ui.Run(() =>
            {
                var info = new SmartScreenSaver.TEXTDRAWINFOS
                {
                    iDisplayWidth = 800, iDisplayHeight = 480, strFontName = "DejaVu Sans", iFontSize = 20,
                    strMessage = "CalnoRix", eMoveType = move, iMoveSpeedStepMax = 20, iRefreshInterval = 50,
                };
                info.cFontColors.Add(Color.Red);
                info.cFontColors.Add(Color.Lime);
                var saver = new SmartScreenSaverForm();
                saver.SetTextDrawInfo(info);
                FieldInfo drawX = typeof(SmartScreenSaverForm).GetField("drawX", BindingFlags.Instance | BindingFlags.NonPublic);
                FieldInfo drawY = typeof(SmartScreenSaverForm).GetField("drawY", BindingFlags.Instance | BindingFlags.NonPublic);
                saver.Show();
                Ui.Pump(200);
                Assert.Equal(new Size(800, 480), saver.Size);
                Assert.Equal(Color.Black, saver.BackColor);
                var first = new Point((int)drawX.GetValue(saver), (int)drawY.GetValue(saver));
                // With a 50 ms refresh, 300 ms of pumping gives several steps, so the position is
                // expected to have changed.
                Ui.Pump(300);
                var later = new Point((int)drawX.GetValue(saver), (int)drawY.GetValue(saver));
                Assert.NotEqual(first, later);

                // A single mouse-up closes and disposes the saver synchronously.
                Ui.Mouse(saver, "OnMouseUp", 10, 10);
                Assert.True(saver.IsDisposed);
            });
        }

        [Fact]
        public void StaticSplashStartShowsTheSplashCentredOrWhereGivenAndFinishedClosesIt()
        {
            Ui.Run(() =>
            {
                // A real 200x100 GIF is written to the temp folder so Start has an image file to
                // load, and it is deleted in finally.
                string path = Path.Combine(Path.GetTempPath(), "calnorix-splash-test.gif");
                using (var image = new Bitmap(200, 100))
                    image.Save(path, ImageFormat.Gif);
                try
                {
                    SmartSplash.Start(path, 100);
                    Ui.Pump();
                    var splash = Application.OpenForms.OfType<SplashScreen.SplashForm>().Single();
                    Rectangle screen = Screen.PrimaryScreen.Bounds;
                    Assert.True(splash.Visible && splash.TopMost);
                    // Centring uses integer halves of the leftover space. On a 1920x1080 screen,
                    // this gives (1920 - 200) / 2 = 860 and (1080 - 100) / 2 = 490.
                    Assert.Equal(new Rectangle((screen.Width - 200) / 2, (screen.Height - 100) / 2, 200, 100), splash.Bounds);
                    Assert.Equal(new Size(200, 100), splash.Controls.OfType<SmartDraw>().Single().Size);

                    SmartSplash.Finished();
                    Assert.True(splash.IsDisposed);

                    // The overload with coordinates places the splash at (10, 20) instead of
                    // centring it.
                    SmartSplash.Start(path, 100, 10, 20);
                    Ui.Pump();
                    splash = Application.OpenForms.OfType<SplashScreen.SplashForm>().Single();
                    Assert.Equal(new Point(10, 20), splash.Location);
                    SmartSplash.Finished();
                }
                finally
                {
                    File.Delete(path);
                }
            });
        }

        [Fact]
        public void InstanceSplashShowsNothingWithTheLicenceRefused()
        {
            Ui.Run(() =>
            {
                // In this setup, the instance splash keeps no pathname: it reads back as "", Start
                // opens no SplashForm, and Finish leaves the pathname empty.
                var splash = new SmartSplash();
                splash.LoadingImagePathname = "/tmp/any.gif";
                splash.Start();
                Ui.Pump();
                Assert.Empty(Application.OpenForms.OfType<SplashScreen.SplashForm>());
                Assert.Equal("", splash.LoadingImagePathname);
                splash.Finish();
                Assert.Equal("", splash.LoadingImagePathname);
            });
        }
    }
}
