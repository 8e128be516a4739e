/*
 * Implements a push-button control that paints either an image face or a bevelled colour face with
 * aligned text, and turns mouse down and up into clicks according to a mode (momentary, toggle,
 * radio group) and a special function (delayed safe press, auto-repeat, or both). The field
 * holding the current face image drives painting; when it is null, DrawButton and
 * OnPaintBackground draw the bevel from ButtonColor's brush and its derived light and dark pens.
 * OnButtonMouseDown changes state and may start the nested RepeatTimer, whose worker thread
 * marshals ticks back through Control.Invoke to OnRepeatTimerTick. OnButtonMouseUp stops that
 * timer and decides whether a click fires. An optional background picture is copied under the face
 * with a colour key, so the face's corners look transparent. Press handling is gated on a license
 * result fetched once in the constructor.
 */
#region include
using System;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix;
using LicenseGuard;
using System.Drawing.Imaging;
using Microsoft.WindowsCE.Forms;
using App.Imaging;
using System.Threading;
#endregion

namespace CalnoRix
{
    //---------------------------------------------------------------------------------------
    public class SmartButton : System.Windows.Forms.Control, SuspendLayoutInitial, IUserImageSetter
    {
        //--------------------------------------------------------------------------------------
        internal class RepeatTimer
        {
            //創建事件
            public void RemoveTick(EventHandler e)
            {
                // Detaches a tick handler; RunLoop reads the tick field on every cycle, so the
                // removal takes effect at the next tick.
                this.tick -= e;

            }

            /// <summary>
            /// Handlers added here are combined into one multicast delegate and are all invoked on
            /// each tick.
            /// </summary>
            public void AddTick(EventHandler e)
            {
                tick+=e;

            }

            public void SetInterval(int e)
            {
                // Takes effect on the next cycle, because RunLoop reads interval again before each
                // sleep; this is how AdvanceRepeatAcceleration, and the switch from the safe
                // interval to the repeat interval, change speed while the timer runs.
                interval = e;
            }

            public int GetInterval()
            {
                return interval;
            }

            //----------------------------
            public void SetRunning(bool e)
            {
                // Starting always creates a new worker thread. Stopping clears the flag, then
                // aborts and drops the current worker, so the next start runs a fresh loop that
                // waits a full interval before its first tick.
                running = e;

                if (running)
                {
                    workerThread = new Thread(new ThreadStart(RunLoop));
                    workerThread.Priority = ThreadPriority.AboveNormal;
                    workerThread.IsBackground = true;
                    workerThread.Start();
                }
                else
                {
                    if (workerThread != null)
                    {
                        workerThread.Abort();
                        workerThread = null;
                    }
                }
            }
            //----------------------------

            public bool IsRunning()
            {
                // Mouse-up code uses this to tell whether the press ended before a tick stopped
                // the timer.
                return running;
            }
            /// <summary>
            /// Runs on the worker thread. It sleeps for the current interval, then raises tick
            /// through invoker.Invoke, so handlers run on the thread that owns invoker: the thread
            /// that built the timer. A false running flag ends the loop at the top of the next
            /// cycle.
            /// </summary>
            private void RunLoop()
            {
                while (true)
                {
                    if (!running)
                        break;

                    Thread.Sleep(interval);

                    // Control.Invoke blocks the worker until the handlers return, so a slow
                    // handler stretches the gap between ticks.
                    if (tick != null)
                        invoker.Invoke(tick, new object[] { this, System.EventArgs.Empty });
                }
            }
            //實體
            private EventHandler tick;

            private System.Threading.Thread workerThread;
            /// <summary>
            /// Created only as the target for Invoke; it is never added to a form or shown.
            /// </summary>
            private System.Windows.Forms.Control invoker;
            /// <summary>
            /// Sleep time in milliseconds between ticks.
            /// </summary>
            private int interval;
            private bool running;

            //建構
            public RepeatTimer()
            {
                invoker=new System.Windows.Forms.Control();
                // The 100 ms default applies only until SetInterval is called; SmartButton loads
                // its own interval before every start.
                interval = 100;
                running = false;
                workerThread = null;
            }

        }//內部類別
        //---------------------------------------------------------------------------------------

        //內定義
        public enum BUTTONMODE
        {
            /// <summary>
            /// NORMAL is momentary. PUSH flips between up and down on each press. RADIO stays down
            /// and releases the other radio buttons that have the same GroupID under the same
            /// parent.
            /// </summary>
            NORMAL = 1,
            PUSH = 2,
            RADIO = 3
        };
        public enum SPECIALFUNC
        {
            /// <summary>
            /// SAFE acts only after the button has been held for SafeInterval ms. REPT raises
            /// clicks repeatedly while the button is held. SAFE_REPT waits SafeInterval before the
            /// first click, then repeats at RepeatInterval. The setters accept REPT and SAFE_REPT
            /// only together with NORMAL.
            /// </summary>
            NONE = 0,
            SAFE = 1,
            REPT = 2,
            SAFE_REPT = 4
        }
        public enum TextHorAlign
        {
            /// <summary>
            /// Used by the text placement switches: Left and Top put the text at 0, Middle centres
            /// it, and Right and Bottom push it to the far edge.
            /// </summary>
            Left = 0,
            Middle = 1,
            Right = 2
        }
        public enum TextVerAlign
        {
            Top = 0,
            Middle = 1,
            Bottom = 2
        }
        public enum BUTSTATUS
        {
            /// <summary>
            /// Logical pressed state. It picks the face image and the text brush, and for PUSH and
            /// RADIO it holds the toggle state.
            /// </summary>
            UP = 1, DOWN = 2
        }

        #region 初始化目前在所有控制項上
        /// <summary>
        /// Only stored; the constructor sets it to true and InitVisible reads it back.
        /// </summary>
        bool bInitVisible = false;
        //---------------------------
        public bool InitVisible
        {
            get { return bInitVisible; }
            set { bInitVisible = value; }
        }
        #endregion 初始化目前在所有控制項上
        //region 建構
        public SmartButton()
        {
            bInitVisible = true;

            // Runs first so that repeatTimer, textColor and textDownColor exist before the brushes
            // below are built from those colours.
            InitializeComponent();

            // The face field holds whichever image is shown; null here means painting uses the
            // bevelled colour face until UpImage is set.
            GraphicsDobuleBufferedIsInvalidate = null;
            Up_Img = null;
            GraphicsDobuleBufferedIsInvalidate = Up_Img;
            bEnabled = true;
            butMode = BUTTONMODE.NORMAL;
            butStatus = BUTSTATUS.UP;
            butSpecialFunction = SPECIALFUNC.NONE;
            iSafeInterval = 200;
            iRepeatInterval = 200;
            iGroupID = 0;
            bSAFE_REPT1 = false;
            bPainted = false;
            // These brushes take the colours set in InitializeComponent. Later changes go through
            // TextColor and TextDownColor, which rebuild them.
            textBrush = new SolidBrush(textColor);
            textDownBrush = new SolidBrush(textDownColor);
            buttonColor = Color.Gray;
            buttonBrush = new SolidBrush(buttonColor);
            // The pens must exist before the ButtonColor setter below, because it recolours them
            // rather than creating them.
            lightPen = new System.Drawing.Pen(Color.White);
            darkPen = new System.Drawing.Pen(Color.Black);
            // Going through the setter derives the bevel colours: Gray (128,128,128) gives a light
            // edge of (218,218,218) and a dark edge of (8,8,8).
            ButtonColor = Color.Gray;

            bButtonImageAutoSize = true;
            BackPictureBox = null;
            bDisableColor = false;
            ColorKeySamplePosition = new Point(0, 0);
            iOutlinePixel = 1;
            aryRepeatAccelerate = null;

            // Has no effect here because no acceleration table is set yet; it resets counters only
            // when a table exists.
            ResetRepeatAcceleration();

            buttonFont = new Font("Arial", 10, FontStyle.Regular);

            //--------------------------------------------
            try
            {
                // Fetched once. OnButtonMouseDown, ButtonUp, ButtonDown, OnClick and OnDoubleClick
                // compare it with Valid before acting. If the check throws, the exception is
                // swallowed and the field keeps its default value.
                licenseResult = LicenseChecker.ExtractComponents();
            }
            catch (Exception exp)
            {
                exp.ToString();
            }
        }
        //endregion 建構

        //region 方框的顏色
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            // Matches the exact SmartGroupBox type only. The flag tells DrawButton how to compute
            // the background offset, and Parent must already be set when painting happens.
            if (Parent.GetType() == typeof(SmartGroupBox))
            {
                btnInGroupBox = true;
            }
            else
            {
                btnInGroupBox = false;
            }

            // With an image face, drawing goes through DrawButton on its own Graphics. Otherwise
            // the bevelled colour face is drawn into e.Graphics here, using the same steps as
            // DrawButton's colour branch.
            if (GraphicsDobuleBufferedIsInvalidate != null)
            {
                DrawButton();
            }
            else
            {
                if (!bPainted)
                {
                    bPainted = true;
                }
                // The fill stops one pixel short of the right and bottom edges; the outline loop
                // below covers those pixels.
                e.Graphics.FillRectangle(buttonBrush, 0, 0, Width - 1, Height - 1);
                int i;

                // Raised look: a dark outline is drawn first, then light top and left edges over
                // it, which leaves the bottom and right dark. Each pass moves one pixel inward;
                // with OutlinePixel 2 and Width 130, the rectangles start at x 0 and 1 with widths
                // 129 and 127.
                if (butStatus == BUTSTATUS.UP)//-------------------------------------
                {
                    for (i = 0; i < iOutlinePixel; i++)
                    {
                        e.Graphics.DrawRectangle(darkPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        e.Graphics.DrawLine(lightPen, i, i, Width - (i + 1), i);
                        e.Graphics.DrawLine(lightPen, i, i, i, Height - (i + 1));
                    }
                }
                else//--------------------------------------------------------------------
                {
                    // Sunken look: the same rings with light and dark swapped, so the top and left
                    // edges turn dark.
                    for (i = 0; i < iOutlinePixel; i++)
                    {
                        e.Graphics.DrawRectangle(lightPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        e.Graphics.DrawLine(darkPen, i, i, Width - (i + 1), i);
                        e.Graphics.DrawLine(darkPen, i, i, i, Height - (i + 1));
                    }
                }

                // The position comes from the alignment switches, with TextLocation added as an
                // offset. For example, Width 130 and text width 50 with Middle give x = 40. Height
                // 25 and text height 14 give y = 12 with Bottom, and 5.5 with Middle, which
                // becomes 5 after truncation.
                if (base.Text != "")
                {
                    float x = 0;
                    float y = 0;
                    SizeF siz = e.Graphics.MeasureString(base.Text, buttonFont);


                    switch (textHAlign)
                    {
                        case TextHorAlign.Left:
                            x = 0;
                            break;
                        case TextHorAlign.Middle:
                            x = (Width - siz.Width) / 2;
                            break;
                        case TextHorAlign.Right:
                            x = Width - siz.Width - 0;
                            break;
                        default:
                            break;
                    }
                    switch (textVAlign)
                    {
                        case TextVerAlign.Top:
                            y = 0;
                            break;
                        case TextVerAlign.Middle:
                            y = (Height - siz.Height) / 2;
                            break;
                        case TextVerAlign.Bottom:
                            y = Height - siz.Height + 0 + 1;
                            break;
                    }
                    System.Int32 ww, xx;

                    // ww is the horizontal position and xx the vertical one. The float results are
                    // truncated toward zero, so text wider than the button gets a negative x and
                    // is clipped on both sides.
                    ww = textLocation.X + (int)x;
                    xx = textLocation.Y + (int)y;
                    if (base.Text != null)
                    {
                        // While the status is DOWN, the down brush (white by default) replaces the
                        // up brush (black by default).
                        if (butStatus == BUTSTATUS.UP)
                        {
                            e.Graphics.DrawString(base.Text, buttonFont, textBrush, ww, xx);
                        }
                        else
                        {
                            e.Graphics.DrawString(base.Text, buttonFont, textDownBrush, ww, xx);
                        }
                    }
                }
            }
        }
        //endregion 方框的顏色

        //region 元件的顏色
        int ClampColor(int value)
        {
            // Keeps a channel within 0..255 so that Color.FromArgb accepts it.
            if (value > 255)
            {
                return 255;
            }
            else
            {
                if (value < 0)
                {
                    return 0;
                }
                else
                {
                    return value;
                }
            }
        }

        public Color ButtonColor
        {
            get
            {
                return buttonColor;
            }
            set
            {
                buttonColor = value;
                //------------------------
                buttonBrush.Dispose();
                buttonBrush = new SolidBrush(buttonColor);
                //------------------------
                int i;
                // Light edge: each channel plus 90, capped at 255. For example, R 200 gives 255
                // and R 100 gives 190.
                if ((buttonColor.R + 90) > 255)
                {
                    i = 255;
                }
                else
                {
                    i = ClampColor(buttonColor.R + 90);
                }

                int k;
                if ((buttonColor.G + 90) > 255)
                {
                    k = 255;
                }
                else
                {
                    k = ClampColor(buttonColor.G + 90);
                }

                int l;
                if ((buttonColor.B + 90) > 255)
                {
                    l = 255;
                }
                else
                {
                    l = ClampColor(buttonColor.B + 90);
                }



                // Recolouring the existing pens keeps the references held by both painting paths
                // valid.
                lightPen.Color = Color.FromArgb(i, k, l);

                //-------------
                if ((buttonColor.R - 120) < 0)
                {
                    i = 0;
                }
                else
                {
                    i = ClampColor(buttonColor.R - 120);
                }

                if ((buttonColor.G - 120) < 0)
                {
                    k = 0;
                }
                else
                {
                    k = ClampColor(buttonColor.G - 120);
                }

                if ((buttonColor.B - 120) < 0)
                {
                    l = 0;
                }
                else
                {
                    l = ClampColor(buttonColor.B - 120);
                }


                // Dark edge: each channel minus 120, floored at 0. For example, 100 gives 0 and
                // 200 gives 80.
                darkPen.Color = Color.FromArgb(i, k, l);

                // The new colours show only on the colour face; with an image face the brush and
                // pens are not used.
                this.Invalidate();

            }
        }
        //endregion 元件的顏色


        //region 屬性
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Invalidate leads to OnPaintBackground, which redraws either kind of face with
                // the new text.
                this.Invalidate();
            }
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                // A new brush is built on every change, because a SolidBrush carries its colour.
                textBrush.Dispose();
                textBrush = new SolidBrush(textColor);
                this.Invalidate();
            }
        }

        public Color TextDownColor
        {
            get
            {
                return textDownColor;
            }
            set
            {
                textDownColor = value;
                textDownBrush.Dispose();
                textDownBrush = new SolidBrush(textDownColor);
                this.Invalidate();
            }
        }

        public Point TextLocation
        {
            get
            {
                return textLocation;
            }
            set
            {
                textLocation = value;
                this.Invalidate();
            }
        }

        public TextVerAlign TextVAlign
        {
            get
            {
                return textVAlign;
            }
            set
            {
                textVAlign = value;
                this.Invalidate();
            }
        }

        public TextHorAlign TextHAlign
        {
            get
            {
                return textHAlign;
            }
            set
            {
                textHAlign = value;
                this.Invalidate();
            }
        }

        public Image DownImage
        {
            get
            {
                return Down_Img;
            }
            set
            {
                // Only stored; the down face appears at the next press or ButtonDown call, not
                // immediately.
                Down_Img = value;
            }
        }

        public Image UpImage
        {
            get
            {
                return Up_Img;
            }
            set
            {
                // Becomes the visible face only while the button is enabled; a disabled button
                // keeps its disabled face until OnEnabledChanged swaps it back. Setting null while
                // enabled makes the next paint use the colour face.
                Up_Img = value;
                if (bEnabled)
                {
                    GraphicsDobuleBufferedIsInvalidate = Up_Img;
                    if (GraphicsDobuleBufferedIsInvalidate != null)
                    {
                        DrawButton();
                    }
                }

            }
        }

        public Image DisableImage
        {
            get
            {
                return disImg;
            }
            set
            {
                disImg = value;
                // Shown at once only when the button is already disabled and an image is given.
                if ((!bEnabled) && (value != null))
                {
                    GraphicsDobuleBufferedIsInvalidate = value;
                    DrawButton();

                }
            }
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            // bEnabled mirrors base.Enabled and is the flag every press path checks.
            bEnabled = base.Enabled;
            // When NestedClickEventPrevent is on, the click paths toggle Enabled around each
            // click. Returning here skips the face swap and base.OnEnabledChanged for those
            // internal toggles only.
            if (bNestedToggle)
            {
                return;
            }
            if (!bEnabled)
            {
                // Without a disabled image, the current face stays and is only redrawn.
                if (disImg != null)
                {
                    GraphicsDobuleBufferedIsInvalidate = disImg;
                }
                DrawButton();
            }
            else
            {
                // Re-enabling restores the face that matches the logical state, so a PUSH or RADIO
                // button that was down comes back down.
                if (butStatus == BUTSTATUS.DOWN)
                {
                    GraphicsDobuleBufferedIsInvalidate = Down_Img;
                }
                else
                {
                    GraphicsDobuleBufferedIsInvalidate = Up_Img;
                }
                DrawButton();
            }
            base.OnEnabledChanged(e);
        }

        public BUTTONMODE Mode
        {
            get
            {
                return butMode;
            }
            set
            {

                // Toggle and radio modes are refused while a repeat function is set; the setter
                // returns silently and the old mode stays. Together with SpecialFunction's setter,
                // this pairs REPT and SAFE_REPT only with NORMAL.
                if (value == BUTTONMODE.RADIO || value == BUTTONMODE.PUSH)
                {
                    if (butSpecialFunction == SPECIALFUNC.REPT || butSpecialFunction == SPECIALFUNC.SAFE_REPT)
                        return;
                    else
                        butMode = value;

                }
                else
                {
                    butMode = value;
                }
            }
        }
        /// <summary>
        /// 是否防止NestedClick功能
        /// </summary>
        public bool NestedClickEventPrevent
        {
            get
            {
                // Backed by bDisableColor. When it is true, every click this control raises runs
                // with Enabled set to false, so presses and ButtonUp or ButtonDown calls made
                // inside a click handler are ignored.
                return bDisableColor;
            }
            set
            {
                bDisableColor = value;
            }
        }

        private void SetNestedEnabled(bool value)
        {
            bNestedToggle = true;
            base.Enabled = value;
            bNestedToggle = false;
        }

        public void ButtonUp()
        {
            // Does nothing when the license result is not Valid or the button is disabled; in
            // those cases neither the face nor butStatus changes.
            if (licenseResult == LicenseChecker.ExtractResult.Valid && bEnabled)
            {
                GraphicsDobuleBufferedIsInvalidate = Up_Img;
                butStatus = BUTSTATUS.UP;
                DrawButton();
            }
        }
        public void ButtonDown()
        {
            if (licenseResult == LicenseChecker.ExtractResult.Valid && bEnabled)
            {
                // A null Down_Img makes the face null, so the redraw shows the sunken colour face.
                GraphicsDobuleBufferedIsInvalidate = Down_Img;
                butStatus = BUTSTATUS.DOWN;
                DrawButton();
            }
        }

        public void SetPosXY(int iXPos, int iYPos)
        {
            Top = iYPos;
            Left = iXPos;
        }


        public BUTSTATUS ButtonStatus
        {
            get
            {
                return butStatus;
            }
        }


        public SPECIALFUNC SpecialFunction
        {
            get
            {
                return butSpecialFunction;
            }
            set
            {
                // For PUSH and RADIO, repeat functions are dropped without notice. NONE and SAFE
                // are always accepted.
                if (butMode == BUTTONMODE.PUSH || butMode == BUTTONMODE.RADIO)
                {
                    if (value != SPECIALFUNC.REPT && value != SPECIALFUNC.SAFE_REPT)
                    {
                        butSpecialFunction = value;
                    }
                }
                else
                {
                    butSpecialFunction = value;
                }
            }
        }

        public int SafeInterval
        {
            get
            {
                return iSafeInterval;
            }
            set
            {
                // Milliseconds a press must be held before SAFE acts, and before the first
                // SAFE_REPT click; it is loaded into the timer on each press.
                iSafeInterval = value;
            }
        }

        public int RepeatInterval
        {
            get
            {
                return iRepeatInterval;
            }
            set
            {
                iRepeatInterval = value;
                // Also written to the timer at once, so changing it during a REPT hold without a
                // table changes the current speed.
                repeatTimer.SetInterval(iRepeatInterval);
            }
        }

        public RepeatAccelerate[] RepeatIntervalAccelerate
        {
            get
            {
                return aryRepeatAccelerate;
            }
            set
            {
                // Each entry gives an interval and how many ticks to spend at it. Element 0 is
                // read here, so a non-null array needs at least one entry. Setting null returns
                // REPT to the fixed RepeatInterval at the next press.
                aryRepeatAccelerate = value;
                if (aryRepeatAccelerate != null)
                {
                    repeatTimer.SetInterval(aryRepeatAccelerate[0].iInterval);
                }

            }
        }
        public int GroupID
        {
            get
            {
                return iGroupID;
            }
            set
            {
                // Radio buttons release each other only when they share this value and the same
                // Parent. The default of 0 puts all radio buttons of a parent into one group.
                iGroupID = value;
            }
        }
        #region 
        public Point ColorKeySamplePosition
        {
            get
            {
                return colorKeySamplePosition;
            }
            set
            {
                // Pixel of the face image whose colour becomes transparent over a background
                // picture. It must lie inside the face image, because GetPixel reads it on every
                // background draw.
                colorKeySamplePosition = value;
            }
        }

        public bool ButtonImageAutoSize
        {
            get
            {
                return bButtonImageAutoSize;
            }
            set
            {
                // When true, DrawButton draws the face at its natural size and resizes the control
                // to match the image. When false, the whole image is stretched over the control.
                bButtonImageAutoSize = value;
                Invalidate();
            }
        }

        public int OutlinePixel
        {
            get
            {
                return iOutlinePixel;
            }
            set
            {
                // Zero becomes 1 so that a bevel always shows. Negative values are stored as they
                // are, and the outline loops then draw nothing.
                if (value == 0)
                {
                    iOutlinePixel = 1;
                }
                else
                {
                    iOutlinePixel = value;
                }
                Invalidate();
            }
        }

        public PictureBox BackPictureBox
        {
            get
            {
                return backPictureBox;
            }
            set
            {
                // The three background sources exclude each other. A picture box is refused while
                // an inner form or group box is in use, and the other two setters refuse while
                // this one holds a value.
                if (bUseInnerForm)
                {
                    return;
                }
                if (bUseGroupBox)
                {
                    return;
                }
                // Clearing with null does not repaint; the old background stays on screen until
                // the next redraw.
                if (value != null)
                {
                    bUsePictureBox = true;
                    backPictureBox = value;
                    this.Invalidate();
                }
                else
                {
                    bUsePictureBox = false;
                    backPictureBox = value;
                }

            }
        }

        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return backInnerForm;
            }
            set
            {
                if (bUsePictureBox)
                {
                    return;
                }
                if (bUseGroupBox)
                {
                    return;
                }
                // The inner form's BackImage is copied into a private PictureBox so DrawButton
                // treats every source the same way. A newly created box sits at (0,0), so the
                // offset becomes the button's own Top and Left.
                backInnerForm = value;
                try
                {
                    if (backPictureBox == null)
                    {
                        backPictureBox = new PictureBox();
                    }
                    if (backInnerForm != null)
                    {
                        bUseInnerForm = true;
                        if (backInnerForm.BackImage != null)
                        {
                            backPictureBox.Image = backInnerForm.BackImage;
                            this.Invalidate();
                        }
                    }
                    else
                    {
                        // Clearing also drops the private box, which lifts the block on the other
                        // background setters.
                        backPictureBox = null;
                        bUseInnerForm = false;
                    }
                }
                catch (System.Exception exp)
                {
                    exp.ToString();
                }

            }
        }

        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return backGroupBox;
            }
            set
            {
                if (bUsePictureBox)
                {
                    return;
                }
                if (bUseInnerForm)
                {
                    return;
                }
                // Works like BackPictureBox1, but also records whether the group box has its own
                // image. DrawButton uses that to choose between the group box's coordinates and
                // the outer parent's.
                backGroupBox = value;
                try
                {
                    if (backPictureBox == null)
                    {
                        backPictureBox = new PictureBox();
                    }
                    if (backGroupBox != null)
                    {
                        bUseGroupBox = true;
                        if (backGroupBox.Image != null)
                        {
                            bGroupBoxHasImage = true;
                            backPictureBox.Image = backGroupBox.Image;
                            this.Invalidate();
                        }
                        else
                        {
                            bGroupBoxHasImage = false;
                        }
                    }
                    else
                    {
                        backPictureBox = null;
                        bUseGroupBox = false;
                    }
                }
                catch (System.Exception exp)
                {
                    exp.ToString();
                }

            }
        }

        /// <summary>
        /// Replaces the background image only while a group box is the source, and marks it as
        /// having an image so DrawButton uses the button's own position.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (bUseGroupBox)
            {
                backPictureBox.Image = img;
                bGroupBoxHasImage = true;
            }

        }

        public void UserNotSupported_SetXYOffset(int iXPos, int iYPos)
        {
            // From now on, DrawButton adds this extra offset to the background position; nothing
            // here clears bUseXYOffset.
            iCxxxPos = iXPos;
            iCyyyPos = iYPos;

            bUseXYOffset = true;
        }

        #endregion
        //endregion 屬性

        //region 事件的觸發
        protected override void OnClick(EventArgs e)
        {
            // Platform clicks pass through only for a NORMAL button with no special function.
            // Every other combination raises its clicks by calling base.OnClick directly from the
            // mouse-up and timer code, which this filter does not see.
            if (licenseResult == LicenseChecker.ExtractResult.Valid && bEnabled && butMode == BUTTONMODE.NORMAL && butSpecialFunction == SPECIALFUNC.NONE)
            {
                // Disabling around the handler makes presses inside it fail the bEnabled checks.
                // OnEnabledChanged returns early in this mode, so the face is not swapped.
                if (bDisableColor)
                {
                    //防止巢狀的Click
                    SetNestedEnabled(false);
                    base.OnClick(e);
                    SetNestedEnabled(true);
                }
                else
                {
                    base.OnClick(e);
                }
            }
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            // Double clicks go through the same filter and are raised as ordinary clicks through
            // base.OnClick.
            if (licenseResult == LicenseChecker.ExtractResult.Valid && bEnabled && butMode == BUTTONMODE.NORMAL && butSpecialFunction == SPECIALFUNC.NONE)
            {
                if (bDisableColor)
                {
                    //防止巢狀的Click
                    SetNestedEnabled(false);
                    base.OnClick(e);
                    SetNestedEnabled(true);
                }
                else
                {
                    base.OnClick(e);
                }
            }
        }

        /// <summary>
        /// Mouse down only changes state and starts the timer; clicks are raised on mouse up or by
        /// timer ticks.
        /// </summary>
        private void OnButtonMouseDown(object sender, EventArgs e)
        {
            if (licenseResult == LicenseChecker.ExtractResult.Valid && bEnabled)
            {
                switch (butMode)
                {
                    case BUTTONMODE.NORMAL:
                        // Every NORMAL press sets butStatus to DOWN. The down face is drawn here
                        // only without SAFE or SAFE_REPT; those two draw it when their first tick
                        // arrives.
                        butStatus = BUTSTATUS.DOWN;
                        if (butSpecialFunction == SPECIALFUNC.SAFE_REPT)
                        {
                            // SAFE_REPT first waits out the safe interval. bSAFE_REPT1 marks that
                            // the first tick has not come yet, so that tick knows to press the
                            // face and switch to the repeat interval.
                            repeatTimer.SetInterval(iSafeInterval);
                            repeatTimer.SetRunning(true);
                            bSAFE_REPT1 = true;
                        }
                        else if (butSpecialFunction == SPECIALFUNC.SAFE)
                        {
                            // SAFE: if the button is released within this interval, the timer is
                            // still running and mouse up cancels the press without a click.
                            repeatTimer.SetInterval(iSafeInterval);
                            repeatTimer.SetRunning(true);
                        }
                        else
                        {
                            GraphicsDobuleBufferedIsInvalidate = Down_Img;
                            DrawButton();
                            if (butSpecialFunction == SPECIALFUNC.REPT)
                            {
                                // Without a table, the fixed interval is used; with one, the first
                                // stage's interval is used, such as 300 ms for a table that starts
                                // with {300, 3}.
                                if (aryRepeatAccelerate == null)
                                {

                                    repeatTimer.SetInterval(iRepeatInterval);
                                }
                                else
                                {
                                    repeatTimer.SetInterval(aryRepeatAccelerate[0].iInterval);
                                }
                                repeatTimer.SetRunning(true);
                                // Cleared so that mouse up can tell whether any tick fired a click
                                // during this hold.
                                bRadioClick = false;
                            }
                        }
                        break;
                    case BUTTONMODE.PUSH:
                        // SAFE moves the toggle to the timer tick. Otherwise the state flips at
                        // once: an up button goes down and stays down after release.
                        if (butSpecialFunction == SPECIALFUNC.SAFE)
                        {
                            repeatTimer.SetInterval(iSafeInterval);
                            repeatTimer.SetRunning(true);
                        }
                        else
                        {
                            if (butStatus == BUTSTATUS.DOWN)
                            {
                                ButtonUp();
                                butStatus = BUTSTATUS.UP;
                            }
                            else
                            {
                                ButtonDown();
                                butStatus = BUTSTATUS.DOWN;
                            }
                        }
                        break;
                    case BUTTONMODE.RADIO:

                        if (butSpecialFunction == SPECIALFUNC.SAFE)
                        {
                            repeatTimer.SetInterval(iSafeInterval);
                            repeatTimer.SetRunning(true);
                        }
                        else
                        {
                            // Raises the other enabled radio buttons of the group before pressing
                            // this one.
                            ReleaseRadioGroup(this);
                            ButtonDown();
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Mouse up is not gated on the license result. It uses the special function, and whether
        /// the timer is still running (that is, whether the hold ended before a tick), to decide
        /// whether a click fires.
        /// </summary>
        private void OnButtonMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (bEnabled)
            {
                switch (butMode)
                {
                    case BUTTONMODE.NORMAL:
                        // Status returns to UP before any branch runs, so ButtonUp and later
                        // paints show the raised state.
                        butStatus = BUTSTATUS.UP;
                        if (butSpecialFunction == SPECIALFUNC.SAFE_REPT)
                        {
                            // Released before the first tick: the face was never pressed, so it is
                            // left alone and no click fires.
                            if (!bSAFE_REPT1)
                            {
                                ButtonUp();
                            }
                            if (repeatTimer.IsRunning())
                            {
                                repeatTimer.SetRunning(false);
                            }
                        }
                        else if (butSpecialFunction == SPECIALFUNC.SAFE)
                        {
                            // A timer that is still running means the button was let go within
                            // SafeInterval, so the press is cancelled without a click. Otherwise a
                            // tick has already shown the down face, so the face is raised and the
                            // click fires now.
                            if (repeatTimer.IsRunning())
                            {
                                repeatTimer.SetRunning(false);
                            }
                            else
                            {
                                ButtonUp();
                                if (bDisableColor)
                                {
                                    //防止巢狀的Click
                                    SetNestedEnabled(false);
                                    base.OnClick(e);
                                    SetNestedEnabled(true);
                                }
                                else
                                {
                                    base.OnClick(e);
                                }
                            }
                        }
                        else if (butSpecialFunction == SPECIALFUNC.REPT)
                        {
                            // Acceleration restarts from stage 0 for the next hold.
                            ResetRepeatAcceleration();

                            // A REPT press leaves the timer running. bRadioClick is still false
                            // only if no tick fired, so a quick tap gives exactly one click here,
                            // while a long hold gives only the clicks from ticks.
                            if (repeatTimer.IsRunning())
                            {
                                repeatTimer.SetRunning(false);
                                ButtonUp();
                                if (!bRadioClick)
                                {
                                    if (bDisableColor)
                                    {
                                        //防止巢狀的Click
                                        SetNestedEnabled(false);
                                        base.OnClick(e);
                                        SetNestedEnabled(true);
                                    }
                                    else
                                    {
                                        base.OnClick(e);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Plain NORMAL press: the face is raised, and the click itself comes
                            // from the platform through OnClick.
                            GraphicsDobuleBufferedIsInvalidate = Up_Img;
                            DrawButton();
                        }
                        break;
                    case BUTTONMODE.PUSH:
                        // PUSH clicks on release after its toggle. With NONE the timer never runs,
                        // so every release clicks. With SAFE, a release before the tick stops the
                        // timer, and nothing toggles or clicks.
                        if (butSpecialFunction == SPECIALFUNC.SAFE || butSpecialFunction == SPECIALFUNC.NONE)
                        {
                            if (repeatTimer.IsRunning())
                            {
                                repeatTimer.SetRunning(false);
                            }
                            else
                            {
                                if (bDisableColor)
                                {
                                    //防止巢狀的Click
                                    SetNestedEnabled(false);
                                    base.OnClick(e);
                                    SetNestedEnabled(true);
                                }
                                else
                                {
                                    base.OnClick(e);
                                }
                            }
                        }
                        break;
                    case BUTTONMODE.RADIO:

                        // RADIO follows the same rule as PUSH: a click fires only when the press
                        // actually took effect.
                        if (butSpecialFunction == SPECIALFUNC.SAFE || butSpecialFunction == SPECIALFUNC.NONE)
                        {
                            if (repeatTimer.IsRunning())
                            {
                                repeatTimer.SetRunning(false);
                            }
                            else
                            {
                                if (bDisableColor)
                                {
                                    //防止巢狀的Click
                                    SetNestedEnabled(false);
                                    base.OnClick(e);
                                    SetNestedEnabled(true);
                                }
                                else
                                {
                                    base.OnClick(e);
                                }

                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A disabled NORMAL button still drops its logical state to UP so it is not stuck
                // down, but nothing is redrawn.
                if (butMode == BUTTONMODE.NORMAL)
                {
                    butStatus = BUTSTATUS.UP;
                    ResetRepeatAcceleration();
                    repeatTimer.SetRunning(false);
                }
            }
        }




        /// <summary>
        /// Walks every sibling in button.Parent.Controls and raises each other SmartButton that is
        /// in RADIO mode with the same GroupID. Buttons under a different parent are never touched,
        /// and disabled siblings ignore ButtonUp and stay down.
        /// </summary>
        private void ReleaseRadioGroup(SmartButton button)
        {
            int i;
            System.Windows.Forms.Control ictrl;
            int k = button.Parent.Controls.Count;

            for (i = 0; i < k; i++)
            {
                ictrl = button.Parent.Controls[i];
                if (ictrl is SmartButton)
                {
                    if (((SmartButton)ictrl).Mode == BUTTONMODE.RADIO)
                    {
                        if (((SmartButton)ictrl).GroupID == button.GroupID)
                        {
                            if (button != ictrl)
                            {
                                ((SmartButton)ictrl).ButtonUp();
                            }
                        }
                    }
                }
            }

        }


        uint ToColorRef(Color color)
        {
            // Packs a colour as 0x00BBGGRR with red in the low byte; for example, (0x12, 0x34,
            // 0x56) gives 0x563412.
            return (uint)(color.R | color.G << 8 | color.B << 16);
        }

        /// <summary>
        /// Paints directly onto a Graphics from CreateGraphics rather than inside a paint event, so
        /// property setters, press handlers and timer ticks can all call it. If no Graphics can be
        /// created, it does nothing.
        /// </summary>
        private void DrawButton()
        {
            int xpos;
            int ypos;
            Graphics G;
            try
            {

                G = this.CreateGraphics();
            }
            catch (Exception)
            {
                return;
            }

            //-------
            if (GraphicsDobuleBufferedIsInvalidate != null)
            {
                //切割按鍵可以去背景化

                if (backPictureBox != null)
                {
                    // With a background image, the part of it behind the button is drawn first,
                    // then the face is drawn over it with one colour treated as transparent.
                    if (backPictureBox.Image != null)
                    {
                        if (!btnInGroupBox)
                        {
                            // Not in a group box: the offset is the button's position relative to
                            // the picture box, with both in the parent's coordinates. A button at
                            // (40,100) with a picture box at (0,20) gives xpos 40 and ypos 80.
                            if (bUseXYOffset)
                            {
                                ypos = Top - backPictureBox.Top + iCyyyPos;
                                xpos = Left - backPictureBox.Left + iCxxxPos;
                            }
                            else
                            {
                                ypos = Top - backPictureBox.Top;
                                xpos = Left - backPictureBox.Left;
                            }
                        }
                        else
                        {
                            // Group box without its own image: the background belongs to the outer
                            // container, so the group box's own position is added.
                            if (!bGroupBoxHasImage)
                            {
                                if (bUseXYOffset)
                                {
                                    ypos = Top + Parent.Top + iCyyyPos;
                                    xpos = Left + Parent.Left + iCxxxPos;
                                }
                                else
                                {
                                    ypos = Top + Parent.Top;
                                    xpos = Left + Parent.Left;
                                }
                            }
                            else
                            {
                                // Group box with its own image: the button's position inside the
                                // group box already matches that image.
                                ypos = Top;
                                xpos = Left;
                            }
                        }
                        Rectangle destRect;
                        Rectangle srcRect;
                        Rectangle srcRect1;

                        // DrawImage takes the destination first. The rectangle named srcRect is
                        // where the whole background lands, shifted by (-xpos, -ypos), and
                        // destRect is the full source image. With the example above, background
                        // pixel (40,80) lands at the button's (0,0).
                        destRect = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                        srcRect = new Rectangle(-xpos, -ypos, backPictureBox.Image.Width, backPictureBox.Image.Height);
                        srcRect1 = new Rectangle(0, 0, Width, Height);
                        //--------------------
                        sampleBitmap = new Bitmap(GraphicsDobuleBufferedIsInvalidate);
                        colorKey = sampleBitmap.GetPixel(colorKeySamplePosition.X, colorKeySamplePosition.Y);

                        sampleBitmap.Dispose();
                        sampleBitmap = null;

                        //-----------
                        ImageAttributes imageAttributes = new ImageAttributes();
                        // The low and high keys are the same colour, so only that exact colour
                        // becomes transparent.
                        imageAttributes.SetColorKey(colorKey, colorKey);

                        //-----------


                        G.DrawImage(backPictureBox.Image, srcRect, destRect, GraphicsUnit.Pixel);

                        // With autosize, the top-left Width-by-Height part of the face is copied
                        // one to one; otherwise the whole face is stretched over the control.
                        if (bButtonImageAutoSize)
                        {
                            G.DrawImage(GraphicsDobuleBufferedIsInvalidate, srcRect1, srcRect1.X, srcRect1.Y,
                                        srcRect1.Width, srcRect1.Height,
                                        GraphicsUnit.Pixel, imageAttributes);
                        }
                        else
                        {
                            G.DrawImage(GraphicsDobuleBufferedIsInvalidate, srcRect1, 0, 0,
                                        GraphicsDobuleBufferedIsInvalidate.Width, GraphicsDobuleBufferedIsInvalidate.Height,
                                        GraphicsUnit.Pixel, imageAttributes);
                        }
                        imageAttributes.Dispose();
                    }
                    else
                    {
                        // A picture box with no image: the face is drawn without a colour key, so
                        // its key colour stays visible.
                        Rectangle rect = new Rectangle(0, 0, Width, Height);
                        if (bButtonImageAutoSize)
                        {
                            G.DrawImage(GraphicsDobuleBufferedIsInvalidate, rect, rect, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            Rectangle rect1 = new Rectangle(0, 0, GraphicsDobuleBufferedIsInvalidate.Width, GraphicsDobuleBufferedIsInvalidate.Height);
                            G.DrawImage(GraphicsDobuleBufferedIsInvalidate, rect, rect1, GraphicsUnit.Pixel);
                        }
                    }

                }
                else
                {
                    // No background source: the face is drawn opaque.
                    Rectangle rect = new Rectangle(0, 0, Width, Height);
                    if (bButtonImageAutoSize)
                    {
                        G.DrawImage(GraphicsDobuleBufferedIsInvalidate, rect, rect, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        Rectangle rect1 = new Rectangle(0, 0, GraphicsDobuleBufferedIsInvalidate.Width, GraphicsDobuleBufferedIsInvalidate.Height);
                        G.DrawImage(GraphicsDobuleBufferedIsInvalidate, rect, rect1, GraphicsUnit.Pixel);
                    }
                }




                // Resizing happens after drawing, so when the control and image sizes differ, this
                // pass drew at the old size.
                if (bButtonImageAutoSize)
                {
                    if (Width != GraphicsDobuleBufferedIsInvalidate.Width)
                    {
                        Width = GraphicsDobuleBufferedIsInvalidate.Width;
                    }
                    if (Height != GraphicsDobuleBufferedIsInvalidate.Height)
                    {
                        Height = GraphicsDobuleBufferedIsInvalidate.Height;
                    }
                }



                // Text is drawn over the image face using the same placement rules as on the
                // colour face.
                if (base.Text != "")
                {
                    float x = 0;
                    float y = 0;
                    SizeF siz = G.MeasureString(base.Text, buttonFont);


                    switch (textHAlign)
                    {
                        case TextHorAlign.Left:
                            x = 0;
                            break;
                        case TextHorAlign.Middle:
                            x = (Width - siz.Width) / 2;
                            break;
                        case TextHorAlign.Right:
                            x = Width - siz.Width - 0;
                            break;
                        default:
                            break;
                    }
                    switch (textVAlign)
                    {
                        case TextVerAlign.Top:
                            y = 0;
                            break;
                        case TextVerAlign.Middle:
                            y = (Height - siz.Height) / 2;
                            break;
                        case TextVerAlign.Bottom:
                            y = Height - siz.Height + 0 + 1;
                            break;
                    }
                    System.Int32 ww, xx;

                    ww = textLocation.X + (int)x;
                    xx = textLocation.Y + (int)y;
                    if (base.Text != null)
                    {
                        if (butStatus == BUTSTATUS.UP)
                        {
                            G.DrawString(base.Text, buttonFont, textBrush, ww, xx);
                        }
                        else
                        {
                            G.DrawString(base.Text, buttonFont, textDownBrush, ww, xx);
                        }
                    }
                }
            }
            else
            {
                // Colour face, matching OnPaintBackground's fallback but drawn on the created
                // Graphics.
                G.FillRectangle(buttonBrush, 0, 0, Width - 1, Height - 1);
                int i;

                if (butStatus == BUTSTATUS.UP)//-------------------------------------
                {
                    for (i = 0; i < iOutlinePixel; i++)
                    {
                        G.DrawRectangle(darkPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        G.DrawLine(lightPen, i, i, Width - (i + 1), i);
                        G.DrawLine(lightPen, i, i, i, Height - (i + 1));
                    }
                }
                else//--------------------------------------------------------------------
                {
                    for (i = 0; i < iOutlinePixel; i++)
                    {
                        G.DrawRectangle(lightPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        G.DrawLine(darkPen, i, i, Width - (i + 1), i);
                        G.DrawLine(darkPen, i, i, i, Height - (i + 1));
                    }
                }

                if (base.Text != "")
                {
                    float x = 0;
                    float y = 0;
                    SizeF siz = G.MeasureString(base.Text, buttonFont);


                    switch (textHAlign)
                    {
                        case TextHorAlign.Left:
                            x = 0;
                            break;
                        case TextHorAlign.Middle:
                            x = (Width - siz.Width) / 2;
                            break;
                        case TextHorAlign.Right:
                            x = Width - siz.Width - 0;
                            break;
                        default:
                            break;
                    }
                    switch (textVAlign)
                    {
                        case TextVerAlign.Top:
                            y = 0;
                            break;
                        case TextVerAlign.Middle:
                            y = (Height - siz.Height) / 2;
                            break;
                        case TextVerAlign.Bottom:
                            y = Height - siz.Height + 0 + 1;
                            break;
                    }
                    System.Int32 ww, xx;

                    ww = textLocation.X + (int)x;
                    xx = textLocation.Y + (int)y;
                    if (base.Text != null)
                    {
                        if (butStatus == BUTSTATUS.UP)
                        {
                            G.DrawString(base.Text, buttonFont, textBrush, ww, xx);
                        }
                        else
                        {
                            G.DrawString(base.Text, buttonFont, textDownBrush, ww, xx);
                        }
                    }
                }



            }
            G.Dispose();
        }


        private void ResetRepeatAcceleration()
        {
            // Counters restart only when a table exists; the timer interval itself is reloaded on
            // the next press.
            if (aryRepeatAccelerate != null)
            {
                repeatCount = 0;
                repeatTarget = 0;
                accelerateIndex = 0;
            }
        }
        //在滑鼠按下來數算
        private void AdvanceRepeatAcceleration()
        {
            // Called after each repeat click. It counts ticks at the current stage and, when the
            // stage's iClickCount is reached, moves to the next entry, staying on the last one.
            // With {300,3},{100,5}: ticks 1 to 3 load 300 ms, the third tick moves to stage 1, and
            // from the fourth tick on the gap is 100 ms. An iClickCount of 0 or less is never
            // reached, so that stage lasts for the rest of the hold.
            if (aryRepeatAccelerate != null)
            {
                repeatCount = repeatCount + 1;
                repeatTarget = aryRepeatAccelerate[accelerateIndex].iClickCount;
                repeatTimer.SetInterval(aryRepeatAccelerate[accelerateIndex].iInterval);
                if (repeatCount == repeatTarget)
                {
                    if ((aryRepeatAccelerate.Length - 1) > accelerateIndex)
                    {
                        accelerateIndex = accelerateIndex + 1;
                    }
                    repeatCount = 0;
                }
            }
        }

        private void OnRepeatTimerTick(object sender, EventArgs e)
        {
            // Runs through Invoke on the thread that created the timer.
            if (butSpecialFunction == SPECIALFUNC.SAFE)
            {
                // SAFE ticks only once. Stopping the timer first makes IsRunning false at mouse
                // up, so the release then gives the click.
                repeatTimer.SetRunning(false);
                // The delayed press takes effect here: NORMAL shows the down face, PUSH toggles,
                // and RADIO releases its group and goes down.
                if (butMode == BUTTONMODE.NORMAL)
                {
                    ButtonDown();
                }
                else if (butMode == BUTTONMODE.PUSH)
                {
                    if (butStatus == BUTSTATUS.DOWN)
                    {
                        ButtonUp();
                    }
                    else
                    {
                        ButtonDown();
                    }

                }
                else if (butMode == BUTTONMODE.RADIO)
                {
                    ReleaseRadioGroup(this);
                    ButtonDown();

                }
            }

            else if (butSpecialFunction == SPECIALFUNC.REPT)
            {
                // Marks that a click has fired during this hold, so mouse up does not add another.
                bRadioClick = true;

                // Calls base.OnClick directly, bypassing this class's OnClick filter, which would
                // drop clicks for REPT.
                base.OnClick(new EventArgs());

                // Acceleration advances after the click and sets the wait before the next tick.
                AdvanceRepeatAcceleration();
            }
            else if (butSpecialFunction == SPECIALFUNC.SAFE_REPT)
            {
                // NORMAL is the only mode the setters allow this function to pair with.
                if (butMode == BUTTONMODE.NORMAL)
                {
                    bRadioClick = true;

                    // The first tick ends the safe wait: the face goes down, the first click
                    // fires, and the timer switches to RepeatInterval. Later ticks only click, and
                    // acceleration tables are not used on this path.
                    if (bSAFE_REPT1)
                    {
                        bSAFE_REPT1 = false;
                        ButtonDown();
                        base.OnClick(new EventArgs());
                        repeatTimer.SetInterval(iRepeatInterval);
                    }
                    else
                    {

                        base.OnClick(new EventArgs());
                    }
                }
            }
        }

        public override Font Font
        {
            get
            {
                return buttonFont;
            }
            set
            {
                // Replaces only the font used for button text; base.Font is left unchanged and is
                // not read anywhere here.
                buttonFont = value;
                Invalidate();
            }
        }

        #region 變數-顏色緩衝池,重繪系統

        private Color textColor;
        private int iSafeInterval;
        /// <summary>
        /// Backs NestedClickEventPrevent.
        /// </summary>
        private bool bDisableColor;
        private bool bNestedToggle;
        /// <summary>
        /// Set by repeat ticks and cleared on a REPT press; mouse up reads it to avoid a second
        /// click.
        /// </summary>
        private bool bRadioClick;
        /// <summary>
        /// True from a SAFE_REPT press until its first tick.
        /// </summary>
        private bool bSAFE_REPT1;
        private bool bPainted;
        private BUTSTATUS butStatus;
        private Image Up_Img;
        private Image Down_Img;
        private Image disImg;
        /// <summary>
        /// The face image currently shown; null selects the bevelled colour face in both painting
        /// paths.
        /// </summary>
        private Image GraphicsDobuleBufferedIsInvalidate;
        /// <summary>
        /// Copy of base.Enabled kept by OnEnabledChanged; it turns false during clicks when
        /// NestedClickEventPrevent is on.
        /// </summary>
        private bool bEnabled;
        private BUTTONMODE butMode;
        private SPECIALFUNC butSpecialFunction;

        private int iRepeatInterval;

        private int iOutlinePixel;
        /// <summary>
        /// Acceleration state: ticks counted at the current stage, that stage's target count, and
        /// the index into aryRepeatAccelerate.
        /// </summary>
        private int repeatCount;
        private int repeatTarget;
        private int accelerateIndex;




        private bool bButtonImageAutoSize;
        private System.Drawing.Point textLocation;
        private Brush textBrush;
        private Brush textDownBrush;
        private Color textDownColor;
        private Color buttonColor;
        private TextVerAlign textVAlign;
        private TextHorAlign textHAlign;

        private SolidBrush buttonBrush;//控制項的顏色
        private Pen lightPen;//亮邊
        private Pen darkPen;//暗邊

        private int iGroupID;

        private Point colorKeySamplePosition;
        /// <summary>
        /// Colour read from the face at ColorKeySamplePosition on every background draw.
        /// </summary>
        private Color colorKey;
        private Bitmap sampleBitmap;
        /// <summary>
        /// Holds the background: either the user's picture box, or a private one filled from an
        /// inner form or a group box.
        /// </summary>
        private PictureBox backPictureBox;
        /// <summary>
        /// Recomputed on every OnPaintBackground from the parent's exact type.
        /// </summary>
        private bool btnInGroupBox;

        /// <summary>
        /// The three background setters make sure at most one of bUsePictureBox, bUseInnerForm and
        /// bUseGroupBox is true at a time.
        /// </summary>
        private bool bUsePictureBox;

        private RepeatAccelerate[] aryRepeatAccelerate;

        private bool bUseGroupBox;
        private Font buttonFont;
        private bool bUseInnerForm;
        //-----
        private SmartInnerForm backInnerForm;
        private bool bGroupBoxHasImage;
        //------
        private SmartGroupBox backGroupBox;
        //-------------
        private int iCxxxPos;
        /// <summary>
        /// Extra background offset from UserNotSupported_SetXYOffset; it is applied once
        /// bUseXYOffset is set.
        /// </summary>
        private int iCyyyPos;
        private bool bUseXYOffset;

        //--------
        private LicenseChecker.ExtractResult licenseResult;
        //--------
        #endregion 變數-顏色緩衝池,重繪系統

        //---------------
        public struct RepeatAccelerate
        {
            /// <summary>
            /// Milliseconds between repeat ticks while this stage lasts.
            /// </summary>
            public int iInterval;
            /// <summary>
            /// Ticks spent at this stage before moving to the next entry; AdvanceRepeatAcceleration
            /// does the counting.
            /// </summary>
            public int iClickCount;
        }
        //---------------

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Stops the repeat timer, disposes the components container, then hands off to the
            // base control's Dispose.
            if (disposing && (repeatTimer != null))
            {
                repeatTimer.SetRunning(false);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                buttonBrush.Dispose();
                textBrush.Dispose();
                textDownBrush.Dispose();
                lightPen.Dispose();
                darkPen.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Called first from the constructor. It creates the repeat timer and hooks its tick to
        /// OnRepeatTimerTick. It sets the default 130 by 25 size, middle text alignment and black
        /// and white text colours. It also wires the mouse handlers that drive all press logic.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            repeatTimer = new RepeatTimer();

            repeatTimer.AddTick(new System.EventHandler(OnRepeatTimerTick));
            this.SuspendLayout();
            //
            // SmartButton
            //
            this.Name = "SmartButton";
            this.textVAlign = TextVerAlign.Middle;
            this.textHAlign = TextHorAlign.Middle;
            this.Size = new System.Drawing.Size(130, 25);
            this.textColor = System.Drawing.Color.Black;
            this.textDownColor = System.Drawing.Color.White;
            this.MouseDown += OnButtonMouseDown;
            this.MouseUp += OnButtonMouseUp;

            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// A single timer shared by the SAFE wait and the repeat clicks; its interval is reloaded
        /// on every press.
        /// </summary>
        private RepeatTimer repeatTimer;

    }//SmartButton
    //endregion SmartButton




}
//-------------------------------
