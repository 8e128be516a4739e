using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace CalnoRix.Tests
{
    /// <summary>
    /// Runs every test body on one long-lived UI thread, as a program's single WinForms thread would.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>Pumps messages for the given time, so painting and posted work happen.</summary>
        public static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.Now < end);
        }


        /// <summary>Calls a control's own protected handler (OnMouseDown, OnClick, ...), as the platform does.</summary>
        public static void Call(Control control, string handler, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>Calls a control's own mouse handler with the left button at (x, y).</summary>
        public static void Mouse(Control control, string handler, int x, int y)
        {
            Call(control, handler, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static Bitmap Solid(Color color, int width, int height)
        {
            var image = new Bitmap(width, height);
            using (var g = Graphics.FromImage(image))
                g.Clear(color);
            return image;
        }

        /// <summary>What the screen shows over the control, after pending paints.</summary>
        public static Bitmap ScreenShot(Control control)
        {
            Pump(100);
            var shot = new Bitmap(control.Width, control.Height);
            using (var g = Graphics.FromImage(shot))
                g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
            return shot;
        }

        public static bool Shows(Bitmap shot, Color color)
        {
            for (int y = 0; y < shot.Height; y++)
                for (int x = 0; x < shot.Width; x++)
                    if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                        return true;
            return false;
        }
    }
}
