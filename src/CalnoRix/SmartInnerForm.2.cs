/*
 * A Panel that sizes itself to a chosen LCD resolution in either orientation or to a custom size,
 * paints an optional background image, and raises OnSpecialFunctionClick when the user taps its
 * four corners in order. The LCDSize, LCDDirection and SetInnerFormSize setters clear bSized and
 * bInitialized and call Invalidate, and the Paint handler applies the size on the next repaint.
 * When licenseResult is Valid, the first such paint may also hide the HHTaskBar window, dispose
 * the parent form's menu and copy Mode from a sibling SmartForm. In DEVELOPER mode the panel
 * labels itself, and a double-click offers to quit the application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalnoRix
{
    /// <summary>
	/// SmartInnerForm must be a Panel. This Panel the key of SmartForm.
	/// </summary>
    public class SmartInnerForm : Panel
    {
        // Sets guaranty size.
        public enum LCDRESOLUTION
        {
            /// <summary>
            /// Values 0 to 4 are used directly as row indexes into lcdSizes, so their order must
            /// match that table's rows.
            /// </summary>
            LCD480X272 = 0,
            LCD640X480 = 1,
            LCD800X480 = 2,
            LCD800X600 = 3,
            LCD1024X768 = 4,
            CUSTOMIZING = 30
        }

        
        /// <summary>
        /// Clearing both flags makes the next paint reapply the size for the new resolution,
        /// whichever license branch runs.
        /// </summary>
        public LCDRESOLUTION LCDSize
        {
            get { return lcdResolution; }
            set
            {
                bSized = false;
                bInitialized = false;
                Invalidate();
                lcdResolution = value;
            }
        }

        public enum LCDDIRECTIONS
        {
            HORIZONTAL = 0,
            VERTICAL = 1
        }

        public LCDDIRECTIONS LCDDirection
        {
            get { return lcdDirection; }
            set
            {
                lcdDirection = value;
                bSized = false;
                bInitialized = false;
                Invalidate();
            }
        }

        // Check it this is standalone or not.
        public enum RUNMODE
        {
            DEVELOPER = 0,
            RUNTIME = 1
        }
        

        /// <summary>
        /// No repaint is triggered here, and on a licensed initializing paint Mode is overwritten
        /// from a sibling SmartForm.
        /// </summary>
        public RUNMODE Mode { get { return runMode; } set { runMode = value; } }

        public Image BackImage
        {
            get
            {
                return backImage;
            }
            set
            {
                backImage = value;
                Invalidate();
            }
        }

        // Key virables..
		private bool bInitialized = true;
		/// <summary>
		/// Both flags start true, so no automatic resize happens until a setter or SetInnerFormSize
		/// clears them.
		/// </summary>
		private bool bSized = true;
        /// <summary>
        /// Each row holds the landscape width and height for one LCDRESOLUTION value.
        /// </summary>
        private readonly int[,] lcdSizes = new int[,]
        {
            {480, 272},
            {640, 480},
            {800, 480},
            {800, 600},
            {1024, 768}
        };

        private RUNMODE runMode;
        private LCDRESOLUTION lcdResolution;
        private LCDDIRECTIONS lcdDirection;
        private Image backImage;
        private Licensing.LicenseGuard.LoadResult licenseResult;

		private void OnInnerFormPaint(object sender, PaintEventArgs e)
		{
			// The licensed branch runs its setup each time bInitialized is false and does not read
			// or change bSized.
			if (licenseResult == Licensing.LicenseGuard.LoadResult.Valid)
			{
				if (!bInitialized)
				{
					// The flag is set first and then cleared again below when there is no parent
					// form or no menu, so the setup repeats on later paints until both exist.
					bInitialized = true;

					try
					{
						Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
						// The taskbar is hidden only when the panel is at least as tall as the
						// primary screen's working area; 0 is the Win32 SW_HIDE command.
						if (workingArea.Height <= Height)
						{
							IntPtr hTaskBar = FindWindow("HHTaskBar", string.Empty);
							if (hTaskBar != IntPtr.Zero)
							{
								ShowWindow(hTaskBar, 0);
							}
						}

						Form parentForm = (Form)Parent;
						if (parentForm == null)
						{
							bInitialized = false;
						}
						else if (parentForm.Menu == null)
						{
							bInitialized = false;
						}
						else
						{
							parentForm.Menu.Dispose();
						}

						if (parentForm != null)
						{
							// If several SmartForm children exist, the last one in the collection
							// sets Mode, converted by its numeric value.
							for (int n = 0; n < parentForm.Controls.Count; n++)
							{
								if (parentForm.Controls[n] is SmartForm)
								{
									Mode = (RUNMODE)((SmartForm)parentForm.Controls[n]).Mode;
								}
							}
						}
					}
					catch (Exception ex)
					{
						// Any exception in the setup is swallowed so that the sizing below still
						// runs.
						ex.ToString();
					}

					// With LCD800X480, row 2 gives Width 800 and Height 480; in VERTICAL the pair
					// is swapped to Width 480 and Height 800.
					if (lcdDirection == LCDDIRECTIONS.HORIZONTAL)
					{
						if (lcdResolution != LCDRESOLUTION.CUSTOMIZING)
						{
							Width = lcdSizes[(int) lcdResolution, 0];
							Height = lcdSizes[(int) lcdResolution, 1];
						}
						else
						{
							// Custom sizes come from SetInnerFormSize or from OnResize while in
							// CUSTOMIZING mode.
							Size = new Size(iCustomWidth, iCustomHeight);
						}
					}
					else if (lcdResolution != LCDRESOLUTION.CUSTOMIZING)
					{
						Height = lcdSizes[(int) lcdResolution, 0];
						Width = lcdSizes[(int) lcdResolution, 1];
					}
					else
					{
						Size = new Size(iCustomHeight, iCustomWidth);
					}
				}
			}
			else if (!bSized)
			{
				bSized = true;

				if (lcdDirection == LCDDIRECTIONS.HORIZONTAL)
				{
					if (lcdResolution != LCDRESOLUTION.CUSTOMIZING)
					{
						Width = lcdSizes[(int) lcdResolution, 0];
						Height = lcdSizes[(int) lcdResolution, 1];
					}
					else
					{
						Size = new Size(iCustomWidth, iCustomHeight);
					}
				}
				else if (lcdResolution != LCDRESOLUTION.CUSTOMIZING)
				{
					Height = lcdSizes[(int) lcdResolution, 0];
					Width = lcdSizes[(int) lcdResolution, 1];
				}
				else
				{
					Size = new Size(iCustomHeight, iCustomWidth);
				}
			}

			// The label is drawn only when no background image is set, whatever the license state.
			if (runMode == RUNMODE.DEVELOPER && backImage == null)
			{
				using (Font font = new Font("굴림체", 7, FontStyle.Regular))
				using (SolidBrush brush = new SolidBrush(Color.Blue))
				{
					e.Graphics.DrawString("Developer Mode - SmartInnerForm", font, brush, 10, 0);
				}
			}
		}

        public void SetInnerFormSize(int iWidth, int iHeight)
        {
            iCustomWidth = iWidth;
            iCustomHeight = iHeight;
            {
                // Any fixed resolution is replaced, so the paint handler uses the custom width and
                // height from here on.
                lcdResolution = LCDRESOLUTION.CUSTOMIZING;
            }
            bSized = false;
            bInitialized = false;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // In CUSTOMIZING mode the custom size follows manual resizing, so a later reapply
            // keeps the current dimensions.
            if (lcdResolution == LCDRESOLUTION.CUSTOMIZING)
            {
                iCustomWidth = Width;
                iCustomHeight = Height;
            }
        }

        public void InvokeHelpers(string strParameters, bool bVisible)
        {
            Type t;

            // Any other parameter string does nothing.
            if (strParameters == "Visible_All_Controls")
            {

                foreach (Control c in Controls)
                {
                    // Showing is unconditional: every child becomes visible and enabled.
                    if (bVisible)
                    {
                        c.Visible = bVisible;
                        c.Enabled = bVisible;
                        continue;
                    }

                    t = c.GetType();
                    // The match is on exact type, so subclasses of these controls fall through to
                    // the plain hide below.
                    if (t == typeof(SmartDraw) || t == typeof(SmartButton) || t == typeof(SmartLabel) ||
                        t == typeof(SmartProgressBar) ||
                        t == typeof(SmartUpDown) ||
                        t == typeof(SmartCheckBox) ||
                        t == typeof(SmartListBox) ||
                        t == typeof(SmartGroupBox) ||
                        t == typeof(SmartRadioButton) ||
                        t == typeof(SmartSeparatorLine) ||
                        t == typeof(SmartTrackBar) ||
                        t == typeof(SmartComboBox) ||
                        t == typeof(SmartMonthCalendar) || t == typeof(SmartKeyPad))
                    {
                        // When hiding, listed controls whose InitVisible is false are forced
                        // visible, though they are still disabled below.
                        if (((SuspendLayoutInitial)c).InitVisible)
                        {
                            c.Visible = bVisible;
                        }
                        else
                        {
                            c.Visible = true;
                        }
                    }
                    else
                    {
                        c.Visible = bVisible;
                    }

                    c.Enabled = bVisible;
                }
            }
        }

        protected sealed override void OnPaintBackground(PaintEventArgs e)
        {
            // Without an image the whole client area is cleared to BackColor.
            if (backImage == null)
            {
                e.Graphics.Clear(BackColor);
                return;
            }

            // The image is drawn unscaled at the top-left corner.
            e.Graphics.DrawImage(backImage, 0, 0);
        }

        #region Special functions implementation
        // We have to kill task tray.
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern IntPtr FindWindow(string className, string windowText);

        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        private static extern bool ShowWindow(IntPtr hwndX, int nCmdShow);

        // restart explorer.exe when the task bar is gone
        private void RestoreTaskBar()
        {
            // If no HHTaskBar window is found, explorer.exe is started; otherwise the window is
            // shown with SW_SHOW (5).
            IntPtr intPtr = FindWindow("HHTaskBar", string.Empty);
            if (intPtr == IntPtr.Zero)
            {
                System.Diagnostics.Process.Start("explorer.exe", "");
            }
            else
            {
                ShowWindow(intPtr, 5);
            }
        }

        private void OnInnerFormDoubleClick(object sender, EventArgs e)
        {
            // Quitting by double-click works only in DEVELOPER mode and only after a Yes answer.
            if (runMode != RUNMODE.DEVELOPER)
            {
                return;
            }

            if (MessageBox.Show("Do you want to quit the program?", "SmartInnerForm - Developer Mode", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return;
            }

            RestoreTaskBar();
            ((Form)Parent).Close();
            Application.Exit();
        }

        private void OnInnerFormMouseDown(object sender, MouseEventArgs e)
        {
            // Corner taps are tracked only while the event has a subscriber, so the step count
            // stays where it was when there are none.
            if (OnSpecialFunctionClick != null)
            {
                CheckSpecialFunctionClick(e.X, e.Y);
            }
        }

        public event EventHandler OnSpecialFunctionClick;

        // Configurable; So do not need to change for each project.
        private int iPointSize = 30;     // Point Width;
        /// <summary>
        /// The side length, in pixels, of the square hit zone checked at each corner.
        /// </summary>
        public int SpecialFunctionClickPointSize { get { return iPointSize; } set { iPointSize = value; } }
        private int iCustomWidth = 266;   // Old-Width
        private int iCustomHeight = 155;   // Old-Height

        private bool IsInRect(int x, int y, int left, int top, int width, int height)
        {
            // Both edges are inclusive, so with left 0 and width 30 the x values 0 through 30
            // match.
            if (x < left || x > left + width)
            {
                return false;
            }

            return y >= top && y <= top + height;
        }

        /// <summary>
        /// Corners are numbered clockwise from top-left (1) to bottom-left (4) and tested in that
        /// order, so on a panel smaller than two zones an overlapping point gets the lower number.
        /// </summary>
        private int GetCornerIndex(int x, int y)
        {
            if (IsInRect(x, y, 0, 0, iPointSize, iPointSize))
            {
                return 1;
            }

            if (IsInRect(x, y, Width - iPointSize, 0, iPointSize, iPointSize))
            {
                return 2;
            }

            if (IsInRect(x, y, Width - iPointSize, Height - iPointSize, iPointSize, iPointSize))
            {
                return 3;
            }

            if (IsInRect(x, y, 0, Height - iPointSize, iPointSize, iPointSize))
            {
                return 4;
            }

            return 0;
        }

        private int iClickStep;
        private void CheckSpecialFunctionClick(int x, int y)
        {
            // The full sequence is 1, 2, 3, 4, 1: the fifth tap raises the event and resets to 0.
            // Any tap out of order, including corner 1 while at step 1 to 3, or a tap outside
            // every corner, resets to 0.
            switch (GetCornerIndex(x, y))
            {
                case 1:
                    if (iClickStep == 0)
                    {
                        iClickStep = 1;
                    }
                    else if (iClickStep == 4)
                    {
                        OnSpecialFunctionClick(this, EventArgs.Empty);
                        iClickStep = 0;
                    }
                    else
                    {
                        iClickStep = 0;
                    }
                    return;
                case 2:
                    iClickStep = (iClickStep == 1) ? 2 : 0;
                    return;
                case 3:
                    iClickStep = (iClickStep == 2) ? 3 : 0;
                    return;
                case 4:
                    iClickStep = (iClickStep == 3) ? 4 : 0;
                    return;
                case 0:
                    iClickStep = 0;
                    return;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components holds the container disposed here; the Panel's base Dispose then releases
            // the control itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Sets a default size and attaches the double-click, paint and mouse-down handlers that
        /// drive the behavior above.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Size = new Size(251, 89);
            DoubleClick += new System.EventHandler(OnInnerFormDoubleClick);
            Paint += new PaintEventHandler(OnInnerFormPaint);
            MouseDown += new MouseEventHandler(OnInnerFormMouseDown);
            ResumeLayout(false);
        }
    }
}
