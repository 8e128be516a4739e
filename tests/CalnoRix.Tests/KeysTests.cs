/*
 * Drives SmartKeyPad, SmartKeyboard and InputPanelCon with the licence refused and checks their
 * effects through the real X server. Keys go out as XTest key events to whichever window holds X
 * input focus, so PadFor shows the form and focuses it before binding the pad to its target. Typed
 * text is read back from the target control. Modifier and lock state are read straight from X
 * through XQueryKeymap and XQueryPointer, on a display opened once and kept in a static field.
 * Private handlers, fields and native methods are reached by reflection with the Private flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace CalnoRix.Tests
{
    /// <summary>SmartKeyPad, SmartKeyboard and InputPanelCon, with the licence refused.</summary>
    public class KeysTests
    {
        /// <summary>
        /// Instance and Static together let one set of flags find private handlers and fields as
        /// well as the static keybd_event and SipGetInfo methods, which are invoked with a null
        /// target.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        [DllImport("libX11.so.6")] private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11.so.6")] private static extern int XSync(IntPtr display, bool discard);
        [DllImport("libX11.so.6")] private static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport("libX11.so.6")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libX11.so.6")]
        private static extern bool XQueryPointer(IntPtr display, IntPtr window, out IntPtr root, out IntPtr child,
            out int rootX, out int rootY, out int x, out int y, out uint mask);
        [DllImport("libX11.so.6")] private static extern IntPtr XDefaultRootWindow(IntPtr display);

        private static IntPtr display;

        /// <summary>
        /// The display is opened on first use and then reused by every test in the run; it is never
        /// closed here.
        /// </summary>
        private static IntPtr Display => display != IntPtr.Zero ? display : (display = XOpenDisplay(IntPtr.Zero));

        /// <summary>Shows the form and gives it X input focus, where keybd_event's XTest keys go (as a tap on it would).</summary>
        private static void ShowFocused(Form form)
        {
            form.Show();
            Ui.Pump(100);
            XSetInputFocus(Display, form.Handle, 1, IntPtr.Zero);
            // XSync makes the server process the focus request before the pump, so the first key
            // cannot go out ahead of it.
            XSync(Display, false);
            Ui.Pump(100);
        }

        private static void Type(SmartKeyPad pad, params SmartKeyPad.KeyCode[] keys)
        {
            foreach (SmartKeyPad.KeyCode key in keys)
            {
                // Each key gets 30 ms of pumping so its events are handled before the next key is
                // sent. The final 100 ms lets the last key land before the caller reads the text.
                pad.KeyInput(key);
                Ui.Pump(30);
            }
            Ui.Pump(100);
        }

        /// <summary>Whether X reports the key of this keysym held down.</summary>
        private static bool XKeyDown(int keysym)
        {
            // XQueryKeymap fills 32 bytes, that is 256 bits with one bit per keycode; for example,
            // keycode 37 would be bit 5 of byte 4.
            var keys = new byte[32];
            XQueryKeymap(Display, keys);
            byte code = XKeysymToKeycode(Display, (IntPtr)keysym);
            return (keys[code / 8] & (1 << (code % 8))) != 0;
        }

        /// <summary>A shown, focused form holding the target and a SmartKeyPad bound to it.</summary>
        private static Form PadFor(Control target, out SmartKeyPad pad)
        {
            var form = new Form();
            pad = new SmartKeyPad { Top = 60, Size = new Size(200, 100) };
            // The target is added first and the pad goes below it at Top 60. The pad is bound only
            // after the form has focus.
            form.Controls.Add(target);
            form.Controls.Add(pad);
            ShowFocused(form);
            pad.TargetInputObject = target;
            return form;
        }

        // Typing into a TextBox through keybd_event and X.
        [Fact]
        public void KeyInputWithTwoKeysTypesThoseTwoCharactersIntoTheBoundTextBox()
        {
            Ui.Run(() =>
            {
                var box = new TextBox();
                using (PadFor(box, out SmartKeyPad pad))
                {

                    Type(pad, SmartKeyPad.KeyCode.LowerA, SmartKeyPad.KeyCode.Digit1);

                    // Both characters arrive in order and nothing else is typed.
                    Assert.Equal("a1", box.Text);
                }
            });
        }

        [Fact]
        public void ShiftSpaceBackspaceAndEnterTypeWhatTheirKeysName()
        {
            Ui.Run(() =>
            {
                var box = new TextBox { Multiline = true, AcceptsReturn = true, Height = 40 };
                using (PadFor(box, out SmartKeyPad pad))
                {

                    // Shift is latched for UpperA and released again for LowerB; Space types a space, not 'S'.
                    Type(pad, SmartKeyPad.KeyCode.UpperA, SmartKeyPad.KeyCode.SpaceBar, SmartKeyPad.KeyCode.LowerB,
                        SmartKeyPad.KeyCode.ExclamationPoint, SmartKeyPad.KeyCode.LowerC, SmartKeyPad.KeyCode.BackSpace,
                        SmartKeyPad.KeyCode.Enter);

                    // Backspace removes the 'c' after '!'. Enter, which needs Multiline with
                    // AcceptsReturn, starts an empty second line.
                    Assert.Equal("A b!", box.Lines[0]);
                    Assert.Equal(2, box.Lines.Length);
                }
            });
        }

        [Fact]
        public void CtrlAndAltActOnTheNextKeyOnly()
        {
            Ui.Run(() =>
            {
                var box = new TextBox();
                using (PadFor(box, out SmartKeyPad pad))
                {

                    // Ctrl+A selects all, so 'c' replaces it; Alt+E types nothing, then 'f' types again.
                    Type(pad, SmartKeyPad.KeyCode.LowerA, SmartKeyPad.KeyCode.LowerB, SmartKeyPad.KeyCode.Ctrl,
                        SmartKeyPad.KeyCode.LowerA, SmartKeyPad.KeyCode.LowerC, SmartKeyPad.KeyCode.Alt,
                        SmartKeyPad.KeyCode.LowerE, SmartKeyPad.KeyCode.LowerF);

                    Assert.Equal("cf", box.Text);
                    Assert.False(XKeyDown(0xFFE3) || XKeyDown(0xFFE9));   // Control_L, Alt_L released
                }
            });
        }

        // Job 2: a non-TextBox target is edited through the proxy TextBox and copied back.
        [Fact]
        public void KeysForALabelTargetEditItsTextThroughTheProxy()
        {
            Ui.Run(() =>
            {
                var label = new Label { Text = "ab" };
                using (PadFor(label, out SmartKeyPad pad))
                {
                    Ui.Pump(100);
                    var seen = new List<string>();

                    // Each snapshot is taken right after its key. 'c' is appended, 'x' replaces
                    // the selected first character, 'z' goes in front of the new text "hi", and
                    // 'y' is all that is left after the clear.
                    Type(pad, SmartKeyPad.KeyCode.LowerC);
                    seen.Add(label.Text);
                    pad.LabelSelect(0, 1);
                    Type(pad, SmartKeyPad.KeyCode.LowerX);
                    seen.Add(label.Text);
                    pad.LableSetTextChange("hi");
                    Type(pad, SmartKeyPad.KeyCode.LowerZ);
                    seen.Add(label.Text);
                    pad.LableClear();
                    Type(pad, SmartKeyPad.KeyCode.LowerY);
                    seen.Add(label.Text);

                    Assert.Equal(new[] { "abc", "xbc", "zhi", "y" }, seen);
                }
            });
        }

        // Job 3: with the licence refused the key list is never created.
        [Fact]
        public void WithTheLicenceRefusedKeysCannotBeAddedAndATapThrows()
        {
            Ui.Run(() =>
            {
                var box = new TextBox();
                using (PadFor(box, out SmartKeyPad pad))
                {
                    int events = 0;
                    pad.OnKeyButtonDown += (text, layer, sender) => events++;
                    pad.OnKeyButtonUp += (text, layer, sender) => events++;
                    pad.LayerChange(1);
                    var tap = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);

                    // SetKeyInfoAdd throws at once, while LayerChange(1) before it returned
                    // normally.
                    Assert.Throws<NullReferenceException>(() => pad.SetKeyInfoAdd(1, 0, 0, SmartKeyPad.KeyCode.LowerA));
                    foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                    {
                        // When a handler is invoked by reflection, its exception arrives wrapped
                        // in TargetInvocationException, and the inner exception is the
                        // NullReferenceException from the list that was never created.
                        var e = Assert.Throws<TargetInvocationException>(() =>
                            typeof(SmartKeyPad).GetMethod(handler, Private).Invoke(pad, new object[] { tap }));
                        Assert.IsType<NullReferenceException>(e.InnerException);
                    }
                    Ui.Pump(100);
                    // After pumping, no key event has been raised and the box is still empty.
                    Assert.Equal(0, events);
                    Assert.Equal("", box.Text);
                }
            });
        }

        // Job 4: SmartKeyboard constructs, shows (clamped size, theme colours on screen) and hides.
        [Fact]
        public void SmartKeyboardShowsAtItsLeastSizeAndHides()
        {
            Ui.Run(() =>
            {
                using (var form = new Form { Size = new Size(600, 400) })
                {
                    var box = new TextBox();
                    form.Controls.Add(box);
                    var keyboard = new SmartKeyboard();     // the designer's order: added before the form is shown
                    form.Controls.Add(keyboard);
                    keyboard.ThemeStyle = SmartKeyboard.KEYBOARDTHEMESTYLE.STANDARD1;
                    form.Show();
                    Ui.Pump(100);

                    // Shown without a size, the keyboard takes 450×180, and the screenshot must
                    // contain both colours.
                    keyboard.Show(10, 40, box);
                    Ui.Pump(300);
                    Size full = keyboard.Size;
                    bool drawn;
                    using (Bitmap shot = Ui.ScreenShot(keyboard))   // keys show as arrows (hidden labels) in STANDARD1's font colour
                        drawn = Ui.Shows(shot, Color.FromArgb(198, 195, 198)) && Ui.Shows(shot, Color.FromArgb(0, 255, 255));
                    keyboard.Hide();
                    bool hidden = !keyboard.Visible;
                    // The requested 100×50 NUMERICAL layout comes out as 150×80.
                    keyboard.Show(10, 40, 100, 50, box, SmartKeyboard.KEYBOARDTYPES.NUMERICAL);
                    Ui.Pump(100);

                    // The values are gathered first and asserted together, so every step runs
                    // before any failure is reported.
                    Assert.Equal(new Size(450, 180), full);
                    Assert.True(drawn);
                    Assert.True(hidden);
                    Assert.Equal(new Size(150, 80), keyboard.Size);
                    Assert.True(keyboard.Visible);
                    Assert.Same(box, keyboard.TargetInputObject);
                }
            });
        }

        [Fact]
        public void SmartKeyboardHideAndVisibleFalseReleaseAHeldAltAndCtrl()
        {
            Ui.Run(() =>
            {
                using (var form = new Form())
                {
                    var keyboard = new SmartKeyboard();
                    form.Controls.Add(keyboard);
                    form.Show();
                    MethodInfo keybd = typeof(SmartKeyboard).GetMethod("keybd_event", Private);
                    var held = new List<bool>();
                    // The same press, show and hide sequence runs once for Hide and once for
                    // Visible = false.
                    foreach (Action hide in new Action[] { keyboard.Hide, () => keyboard.Visible = false })
                    {
                        // What a tap on Alt and Ctrl does (taps are refused with the licence refused).
                        keybd.Invoke(null, new object[] { SmartKeyboard.VK_LMENU, (byte)69, 0, 0 });
                        keybd.Invoke(null, new object[] { SmartKeyboard.VK_LCONTROL, (byte)0, 0, 0 });
                        // The private AltOn and ControlOn flags are set as a tap would set them.
                        typeof(SmartKeyboard).GetField("AltOn", Private).SetValue(keyboard, true);
                        typeof(SmartKeyboard).GetField("ControlOn", Private).SetValue(keyboard, true);
                        // Both keys must read as held before showing and neither after hiding,
                        // which gives true then false for each way of hiding.
                        held.Add(XKeyDown(0xFFE9) && XKeyDown(0xFFE3));
                        keyboard.Show(0, 0, form);
                        hide();
                        held.Add(XKeyDown(0xFFE9) || XKeyDown(0xFFE3));
                    }

                    Assert.Equal(new[] { true, false, true, false }, held);
                }
            });
        }

        [Fact]
        public void SmartKeyboardIgnoresTapsWithTheLicenceRefused()
        {
            Ui.Run(() =>
            {
                using (var form = new Form { Size = new Size(600, 400) })
                {
                    form.Show();
                    var keyboard = new SmartKeyboard();
                    form.Controls.Add(keyboard);
                    int closes = 0;
                    keyboard.OnXKeyClick += (sender, e) => closes++;
                    keyboard.Show(0, 0, form);
                    var tap = new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0);   // close cell (0,0)

                    typeof(SmartKeyboard).GetMethod("OnMouseDown", Private).Invoke(keyboard, new object[] { tap });
                    typeof(SmartKeyboard).GetMethod("OnMouseUp", Private).Invoke(keyboard, new object[] { tap });

                    // The close event did not fire and the keyboard did not hide.
                    Assert.Equal(0, closes);
                    Assert.True(keyboard.Visible);
                }
            });
        }

        // Job 5: InputPanelCon moves the panel (keeping its size) and presses NumLock.
        [Fact]
        public void InputPanelMovesThePanelKeepingItsSizeAndPressesNumLock()
        {
            Ui.Run(() =>
            {
                var panel = new InputPanelCon();
                // SipGetInfo takes its struct by reference, so the parameter type is a ref type
                // whose GetElementType is the struct itself. Invoke writes the filled struct back
                // into args[0].
                MethodInfo getInfo = typeof(InputPanelCon).GetMethod("SipGetInfo", Private);
                Type infoType = getInfo.GetParameters()[0].ParameterType.GetElementType();
                Func<Rectangle> rect = () =>   // native RECT: X, Y, Width, Height hold left, top, right, bottom
                {
                    object[] args = { Activator.CreateInstance(infoType) };
                    getInfo.Invoke(null, args);
                    return (Rectangle)infoType.GetField("sipRect").GetValue(args[0]);
                };
                Func<bool> numLock = () =>
                {
                    XQueryPointer(Display, XDefaultRootWindow(Display), out _, out _, out _, out _, out _, out _, out uint mask);
                    // Bit 0x10 of the pointer's modifier mask is Mod2, which the check reads as
                    // the Num_Lock state.
                    return (mask & 0x10) != 0;   // Mod2 = Num_Lock
                };

                panel.Current_KeyBoard = InputPanelCon.KEYBOARDMODE.LARGE;
                Rectangle before = rect();
                int x = panel.XPosition, y = panel.YPosition;
                panel.XPosition = x + 7;
                panel.YPosition = y - 30;
                Rectangle after = rect();
                bool lockBefore = numLock();
                // NumLockKey toggles the lock, and the second call sets it back to how it was.
                panel.NumLockKey();
                bool lockAfter = numLock();
                panel.NumLockKey();

                Assert.Equal((x + 7, y - 30), (panel.XPosition, panel.YPosition));
                // With right and bottom held in Width and Height, Width - X is the real width; the
                // move must leave it unchanged, and the same holds for the height.
                Assert.Equal(before.Width - before.X, after.Width - after.X);
                Assert.Equal(before.Height - before.Y, after.Height - after.Y);
                Assert.NotEqual(lockBefore, lockAfter);
            });
        }
    }
}
