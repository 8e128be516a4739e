/*
 * Sizes a panel to a preset or custom display resolution, paints a background image or plain
 * color, and turns a clockwise tap sequence on its four corners into an event. Layout is applied
 * lazily inside the Paint handler and guarded by one flag per platform branch. The LCDSize and
 * LCDDirection setters clear those flags and invalidate, so the next paint re-applies the size.
 * When the platform value is Desktop, that first paint also hides the HHTaskBar window, disposes
 * the parent form's menu and copies the run mode from a sibling SmartForm. MouseDown feeds
 * TrackCorner, which keeps progress in cornerSequenceStep across taps.
 */
namespace CalnoRix
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class SmartInnerForm : Panel
    {
        private IContainer components;
        /// <summary>
        /// Used only by the Desktop branch of the Paint handler; it is set while the taskbar and
        /// layout work runs and cleared again when that work must be retried.
        /// </summary>
        private bool taskBarLayoutApplied;
        /// <summary>
        /// Used only by the non-Desktop branch of the Paint handler; it is set when the size has
        /// been applied once.
        /// </summary>
        private bool layoutApplied;
        /// <summary>
        /// Rows are indexed by the LCDRESOLUTION values 0 to 4, with column 0 as width and column 1
        /// as height. CUSTOMIZING (30) has no row, so every lookup checks for it first.
        /// </summary>
        private readonly int[,] resolutions;
        private SmartInnerForm.RUNMODE runMode;
        private SmartInnerForm.LCDRESOLUTION lcdSize;
        private SmartInnerForm.LCDDIRECTIONS lcdDirection;
        private Image backImage;
        private LicenseGuard.LicenseChecker.ExtractResult platform;
        private int customWidth;
        private int customHeight;
        private EventHandler specialFunctionClick;
        /// <summary>
        /// Counts how far the clockwise corner sequence has progressed: 0 means none, and 4 means
        /// corners 1 to 4 were tapped in order.
        /// </summary>
        private int cornerSequenceStep;
        /// <summary>
        /// Side length in pixels of the square hit zone tested at each corner.
        /// </summary>
        private int specialFunctionClickPointSize;

        [DllImport("coredll.dll", EntryPoint="FindWindow")]
        private static extern IntPtr FindWindow(string ClassName, string WindowName);
        [DllImport("coredll.dll", EntryPoint="ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int CmdShow);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            base.Size = new Size(251, 89);
            this.DoubleClick += new EventHandler(this.SmartInnerForm_DoubleClick);
            this.Paint += new PaintEventHandler(this.SmartInnerForm_Paint);
            this.MouseDown += new MouseEventHandler(this.SmartInnerForm_MouseDown);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Falls back to PocketPC when ExtractComponents throws, so the Paint handler then takes
        /// the non-Desktop branch. The 251x89 size set by InitializeComponent lasts only until the
        /// first paint applies the LCD size.
        /// </summary>
        public SmartInnerForm()
        {
            this.resolutions = new int[,] { { 480, 272 }, { 640, 480 }, { 800, 480 }, { 800, 600 }, { 0x400, 0x300 } };
            this.platform = LicenseGuard.LicenseChecker.ExtractResult.PocketPC;
            this.specialFunctionClickPointSize = 100;
            this.InitializeComponent();
            this.lcdDirection = SmartInnerForm.LCDDIRECTIONS.HORIZONTAL;
            this.customWidth = 130;
            this.customHeight = 100;
            try
            {
                this.platform = LicenseGuard.LicenseChecker.ExtractComponents();
            }
            catch (Exception exception1)
            {
                this.platform = LicenseGuard.LicenseChecker.ExtractResult.PocketPC;
                exception1.ToString();
            }
        }

        public SmartInnerForm.LCDRESOLUTION LCDSize
        {
            get
            {
                return this.lcdSize;
            }
            set
            {
                // Clearing both flags before the repaint makes whichever branch the Paint handler
                // takes apply the new resolution again.
                this.layoutApplied = false;
                this.taskBarLayoutApplied = false;
                base.Invalidate();
                this.lcdSize = value;
            }
        }


        public SmartInnerForm.LCDDIRECTIONS LCDDirection
        {
            get
            {
                return this.lcdDirection;
            }
            set
            {
                this.lcdDirection = value;
                // Clearing these flags is what makes the new orientation take effect at the next
                // paint.
                this.layoutApplied = false;
                this.taskBarLayoutApplied = false;
                base.Invalidate();
            }
        }


        /// <summary>
        /// This setter neither invalidates nor clears the layout flags, so the developer label
        /// appears or disappears only on the next repaint that happens for another reason.
        /// </summary>
        public SmartInnerForm.RUNMODE Mode
        {
            get
            {
                return this.runMode;
            }
            set
            {
                this.runMode = value;
            }
        }


        public Image BackImage
        {
            get
            {
                return this.backImage;
            }
            set
            {
                this.backImage = value;
                base.Invalidate();
            }
        }


        private void SmartInnerForm_Paint(object sender, PaintEventArgs e)
        {
            // Both branches size the panel the same way. Only the Desktop branch also handles the
            // taskbar, the parent menu and the run mode.
            if (this.platform == LicenseGuard.LicenseChecker.ExtractResult.Desktop)
            {
                if (!this.taskBarLayoutApplied)
                {
                    this.taskBarLayoutApplied = true;
                    try
                    {
                        IntPtr ptr;
                        // This compares the height from before this paint's resize. On the first
                        // paint that is still the size the control had on entry, so whether the
                        // taskbar is hidden depends on that earlier height.
                        if (Screen.PrimaryScreen.WorkingArea.Height <= base.Height)
                        {
                            ptr = FindWindow("HHTaskBar", string.Empty);
                            if (ptr != IntPtr.Zero)
                            {
                                // A show command of 0 hides the window. It stays hidden until
                                // something shows it again.
                                ShowWindow(ptr, 0);
                            }
                        }

                        // If there is no parent, or the parent form has no menu, the flag goes
                        // back to false. This whole block, including the resize, then runs again
                        // on every paint until a menu is found.
                        if (base.Parent != null)
                        {
                            // The cast throws if the parent is not a Form. The catch below
                            // swallows that, and the resize after the try block still runs.
                            if (((Form)base.Parent).Menu != null)
                            {
                                ((Form)base.Parent).Menu.Dispose();
                            }
                            else
                            {
                                this.taskBarLayoutApplied = false;
                            }
                        }
                        else
                        {
                            this.taskBarLayoutApplied = false;
                        }
                        if (base.Parent != null)
                        {
                            for (int i = 0; i < ((Form)base.Parent).Controls.Count; i++)
                            {
                                if (((Form)base.Parent).Controls[i] is SmartForm)
                                {
                                    // The cast relies on SmartForm's mode values matching RUNMODE
                                    // numerically. If several SmartForm siblings exist, the last
                                    // one in the collection wins.
                                    this.Mode = (SmartInnerForm.RUNMODE)((SmartForm)((Form)base.Parent).Controls[i]).Mode;
                                }
                            }
                        }
                    }
                    catch (Exception exception1)
                    {
                        exception1.ToString();
                    }
                    // Example: LCD800X480 is row 2, so horizontal gives 800x480 and vertical gives
                    // 480x800. A custom size is swapped the same way, with the stored height used
                    // as the width.
                    if (this.lcdDirection == SmartInnerForm.LCDDIRECTIONS.HORIZONTAL)
                    {
                        if (this.lcdSize != SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
                        {
                            base.Width = this.resolutions[(int)this.lcdSize, 0];
                            base.Height = this.resolutions[(int)this.lcdSize, 1];
                        }
                        else
                        {
                            base.Size = new Size(this.customWidth, this.customHeight);
                        }
                    }
                    else if (this.lcdSize != SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
                    {
                        base.Height = this.resolutions[(int)this.lcdSize, 0];
                        base.Width = this.resolutions[(int)this.lcdSize, 1];
                    }
                    else
                    {
                        base.Size = new Size(this.customHeight, this.customWidth);
                    }
                }
                // Shows a placeholder label only in developer mode while no background image is
                // set.
                if ((this.runMode == SmartInnerForm.RUNMODE.DEVELOPER) && (this.backImage == null))
                {
                    using (Font font = new Font("MS Gothic", 7f, FontStyle.Regular))
                    using (SolidBrush brush = new SolidBrush(System.Drawing.Color.Blue))
                    {
                        e.Graphics.DrawString("INNER FORM(Named : Panel)", font, brush, 10f, 0f);
                    }
                }
            }
            else
            {
                // The non-Desktop path applies the size once and has no retry, unlike the Desktop
                // path.
                if (!this.layoutApplied)
                {
                    this.layoutApplied = true;
                    if (this.lcdDirection == SmartInnerForm.LCDDIRECTIONS.HORIZONTAL)
                    {
                        if (this.lcdSize != SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
                        {
                            base.Width = this.resolutions[(int)this.lcdSize, 0];
                            base.Height = this.resolutions[(int)this.lcdSize, 1];
                        }
                        else
                        {
                            // One step: OnResize stores the custom size after every resize, so
                            // setting Width alone first would overwrite customHeight.
                            base.Size = new Size(this.customWidth, this.customHeight);
                        }
                    }
                    else if (this.lcdSize != SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
                    {
                        base.Height = this.resolutions[(int)this.lcdSize, 0];
                        base.Width = this.resolutions[(int)this.lcdSize, 1];
                    }
                    else
                    {
                        base.Size = new Size(this.customHeight, this.customWidth);
                    }
                }
                if ((this.runMode == SmartInnerForm.RUNMODE.DEVELOPER) && (this.backImage == null))
                {
                    using (Font font = new Font("MS Gothic", 7f, FontStyle.Regular))
                    using (SolidBrush brush = new SolidBrush(System.Drawing.Color.Blue))
                    {
                        e.Graphics.DrawString("INNER FORM(Named : Panel)", font, brush, 10f, 0f);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the values and clears the layout flags, as the LCDSize and LCDDirection setters
        /// do, so the next paint applies the new size.
        /// </summary>
        public void SetInnerFormSize(int iWidth, int iHeight)
        {
            this.lcdSize = SmartInnerForm.LCDRESOLUTION.CUSTOMIZING;
            this.customWidth = iWidth;
            this.customHeight = iHeight;
            this.layoutApplied = false;
            this.taskBarLayoutApplied = false;
            base.Invalidate();
        }

        /// <summary>
        /// In custom mode, any resize, including one made by the Paint handler, is written back as
        /// the custom size. A designer drag therefore persists. In vertical custom mode the stored
        /// values are the already-swapped dimensions.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.lcdSize == SmartInnerForm.LCDRESOLUTION.CUSTOMIZING)
            {
                this.customWidth = base.Width;
                this.customHeight = base.Height;
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Acts only when the parameter is exactly "ControlLocal", the key SmartForm passes. Any
        /// other string leaves every child control unchanged.
        /// </summary>
        public void InvokeHelpers(string strParameters, bool bVisible)
        {
            if (strParameters == "ControlLocal")
            {
                foreach (Control current in base.Controls)
                {
                    if (bVisible)
                    {
                        // Showing is unconditional: every child becomes visible and enabled.
                        current.Visible = bVisible;
                        current.Enabled = bVisible;
                    }
                    else
                    {
                        Type objA = current.GetType();
                        // The match is on the exact runtime type, so subclasses of these controls
                        // fall into the else branch and are simply hidden.
                        if ((typeof(SmartDraw) == objA) || (typeof(SmartButton) == objA) || (typeof(SmartLabel) == objA) || (typeof(SmartProgressBar) == objA) || (typeof(SmartUpDown) == objA) || (typeof(SmartCheckBox) == objA) || (typeof(SmartListBox) == objA) || (typeof(SmartGroupBox) == objA) || (typeof(SmartRadioButton) == objA) || (typeof(SmartSeparatorLine) == objA) || (typeof(SmartTrackBar) == objA) || (typeof(SmartComboBox) == objA) || (typeof(SmartMonthCalendar) == objA) || (typeof(SmartKeyPad) == objA))
                        {
                            // A listed control whose InitVisible is false is forced visible when
                            // hiding. It still ends up disabled by the line after this if-else.
                            if (!((SuspendLayoutInitial)(object)current).InitVisible)
                            {
                                current.Visible = true;
                            }
                            else
                            {
                                current.Visible = bVisible;
                            }
                        }
                        else
                        {
                            current.Visible = bVisible;
                        }
                        current.Enabled = bVisible;
                    }
                }
            }
        }

        /// <summary>
        /// Sealed, so derived controls cannot change this. The image is drawn at its own size from
        /// the top-left corner, with no scaling, so a smaller image leaves the rest of the
        /// background unpainted.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.backImage != null)
            {
                e.Graphics.DrawImage(this.backImage, 0, 0);
            }
            else
            {
                e.Graphics.Clear(base.BackColor);
            }
        }

        private void RestoreTaskBar()
        {
            // Starts the taskbar program when no HHTaskBar window exists, and shows a hidden one
            // again.
            IntPtr ptr = FindWindow("HHTaskBar", string.Empty);
            if (ptr == IntPtr.Zero)
            {
                Process.Start("\\Windows\\taskbar.exe", "");
            }
            else
            {
                ShowWindow(ptr, 5);
            }
        }

        private void SmartInnerForm_DoubleClick(object sender, EventArgs e)
        {
            // Only developer mode offers exit. The parent cast requires the panel to sit directly
            // on a Form.
            if ((this.runMode == SmartInnerForm.RUNMODE.DEVELOPER) && (MessageBox.Show("Are you sure you want to exit the CalnoRix program?", "Exit", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes))
            {
                this.RestoreTaskBar();
                ((Form)base.Parent).Close();
                Application.Exit();
            }
        }

        private void SmartInnerForm_MouseDown(object sender, MouseEventArgs e)
        {
            // With no subscriber, taps are not tracked at all, so cornerSequenceStep cannot
            // advance.
            if (this.specialFunctionClick != null)
            {
                this.TrackCorner(e.X, e.Y);
            }
        }


        /// <summary>
        /// Synchronized accessors lock on this instance, so adding and removing handlers from
        /// different threads is serialized.
        /// </summary>
        public event EventHandler OnSpecialFunctionClick
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.specialFunctionClick += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.specialFunctionClick -= value;
            }
        }

        public int SpecialFunctionClickPointSize
        {
            get
            {
                return this.specialFunctionClickPointSize;
            }
            set
            {
                this.specialFunctionClickPointSize = value;
            }
        }

        /// <summary>
        /// Both edges are inclusive, so a zone of size 100 at left 0 accepts x from 0 to 100, which
        /// is 101 pixels.
        /// </summary>
        private bool IsInRect(int x, int y, int left, int top, int width, int height)
        {
            if (((x >= left) && (x <= (left + width))) && ((y >= top) && (y <= (top + height))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Corners are numbered clockwise from the top-left and tested in that order. If the panel
        /// is smaller than twice the point size, the zones overlap and the lower number wins.
        /// Example: with size 100 on an 800x480 panel, a tap at (750, 20) falls in 700..800 by
        /// 0..100, so it is corner 2.
        /// </summary>
        private int GetCorner(int x, int y)
        {
            if (this.IsInRect(x, y, 0, 0, this.specialFunctionClickPointSize, this.specialFunctionClickPointSize))
            {
                return 1;
            }
            if (this.IsInRect(x, y, base.Width - this.specialFunctionClickPointSize, 0, this.specialFunctionClickPointSize, this.specialFunctionClickPointSize))
            {
                return 2;
            }
            if (this.IsInRect(x, y, base.Width - this.specialFunctionClickPointSize, base.Height - this.specialFunctionClickPointSize, this.specialFunctionClickPointSize, this.specialFunctionClickPointSize))
            {
                return 3;
            }
            if (this.IsInRect(x, y, 0, base.Height - this.specialFunctionClickPointSize, this.specialFunctionClickPointSize, this.specialFunctionClickPointSize))
            {
                return 4;
            }
            return 0;
        }

        /// <summary>
        /// A tap outside every corner, or on a corner out of order, resets progress to 0. The
        /// sequence 1, 2, 3, 4 followed by 1 again raises the event on that final tap.
        /// </summary>
        private void TrackCorner(int x, int y)
        {
            int num = this.GetCorner(x, y);
            switch (num)
            {
                case 0:
                    this.cornerSequenceStep = 0;
                    return;

                case 1:
                    switch (this.cornerSequenceStep)
                    {
                        case 0:
                            this.cornerSequenceStep = 1;
                            break;

                        // The closing tap on corner 1 raises the event and also resets, so another
                        // full sequence is needed to raise it again.
                        case 4:
                            this.specialFunctionClick(this, new EventArgs());
                            this.cornerSequenceStep = 0;
                            break;

                        // Tapping corner 1 while at steps 1 to 3 drops to 0 rather than restarting
                        // at 1, so one more tap on corner 1 is needed to begin again.
                        default:
                            this.cornerSequenceStep = 0;
                            break;
                    }
                    return;

                case 2:
                    if (this.cornerSequenceStep != 1)
                    {
                        this.cornerSequenceStep = 0;
                        return;
                    }
                    this.cornerSequenceStep = 2;
                    return;

                case 3:
                    if (this.cornerSequenceStep != 2)
                    {
                        this.cornerSequenceStep = 0;
                        return;
                    }
                    this.cornerSequenceStep = 3;
                    return;

                case 4:
                    if (this.cornerSequenceStep != 3)
                    {
                        this.cornerSequenceStep = 0;
                        return;
                    }
                    this.cornerSequenceStep = 4;
                    return;

                default:
                    return;
            }
        }

        public enum LCDDIRECTIONS
        {
            HORIZONTAL,
            VERTICAL
        }

        public enum LCDRESOLUTION
        {
            LCD480X272,
            LCD640X480,
            LCD800X480,
            LCD800X600,
            LCD1024X768,
            /// <summary>
            /// Its value of 30 lies outside the resolutions array, which is why every table lookup
            /// first branches on it.
            /// </summary>
            CUSTOMIZING = 30
        }

        public enum RUNMODE
        {
            DEVELOPER,
            RUNTIME
        }
    }
}
