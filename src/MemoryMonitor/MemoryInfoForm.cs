/*
 * Shows a small borderless, always-on-top window with program and storage memory totals, usage,
 * free space and CPU load, taken from a SmartMemory instance and redrawn every three seconds.
 * Callers pass the SmartMemory through SetSmartMemory and may pick a dock spot through
 * SetDockPosition before the form is shown, because Load reads that spot to place the window and
 * painting reads the SmartMemory. Clicking a corner or the centre of the window moves it to the
 * matching screen corner or centre. Double-clicking asks whether to exit, and on yes closes the
 * SmartMemory and the form. SetKeepOnTop(true) shortens the timer so that the next tick closes the
 * form.
 */
using System;
using System.Windows.Forms;
using CalnoRix;

namespace MemoryMonitor
{
    class MemoryInfoForm : Form
    {
        /// <summary>
        /// Windows CE system call: index 0 gives the screen width and index 1 the screen height in
        /// pixels, read once in OnLoad.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll")]
        static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Must be set through SetSmartMemory before the first paint, since OnPaintBackground uses
        /// it without a null check.
        /// </summary>
        SmartMemory smartMemory;

        Timer timer;
        int screenWidth;
        int screenHeight;

        System.Drawing.Font f1;
        System.Drawing.Font f2;
        System.Drawing.SolidBrush brush1 = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        System.Drawing.SolidBrush brush2 = new System.Drawing.SolidBrush(System.Drawing.Color.Blue);

        /// <summary>
        /// Dock spot: 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left, 5 centre. Any other
        /// value leaves the position untouched in Load, and a click outside every box stores 0.
        /// </summary>
        int setLocationPoint;
        /// <summary>
        /// Side of each square click box, set in Load to half the height: 73 / 2 = 36 pixels.
        /// </summary>
        int clickButtonAreaSize;

        /// <summary>
        /// Set by SetKeepOnTop; when true, the next timer tick stops the timer and closes the form.
        /// </summary>
        bool allMonitoringInactivation;

        System.ComponentModel.IContainer components;

        public MemoryInfoForm()
        {
            InitializeComponent();

            this.f1 = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Regular);
            this.f2 = new System.Drawing.Font("Tahoma", 9, System.Drawing.FontStyle.Bold);
            // Unless SetDockPosition changes it, Load centres the form.
            this.setLocationPoint = 5;
        }

        #region [ Method : OnPaintBackground ]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // CPU usage is read before the background is drawn, and the cast to int drops any
            // fraction.
            int intCpu = (int)smartMemory.GetCPUUsage();

            e.Graphics.DrawImage(ImageResources.ImageResources2.SmartMemoryBK, 0, 0);

            // Refreshes the size and percent values that the three strings below read.
            smartMemory.MemoryStatusInformationUpdate();

            // 전체 메모리 : 프로그램 메모리와 저장소 메모리의 전체 크기
            string totalMemory = "         " + (smartMemory.ProgramMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.ProgramMemoryPercent.ToString("000.00") + "%]  " + (smartMemory.StorageMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.StorageMemoryPercent.ToString("000.00") + "%]";

            // 사용 메모리 : 프로그램 메모리와 저장소 메모리의 사용량
            string useMemory = "         " + (smartMemory.UseProgramMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.UseProgramMemoryPercent.ToString("000.00") + "%]  " + (smartMemory.UseStorageMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.UseStorageMemoryPercent.ToString("000.00") + "%]";

            // 여유 메모리 : 프로그램 메모리와 저장소 메모리의 남은 크기
            string freeMemory = "         " + (smartMemory.FreeProgramMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.FreeProgramMemoryPercent.ToString("000.00") + "%]  " + (smartMemory.FreeStorageMemorySize / 1024).ToString("0000000") + "KB[" + smartMemory.FreeStorageMemoryPercent.ToString("000.00") + "%]";

            // Each size is divided by 1024 and padded to seven digits, and each percent is shown
            // as 000.00, so 1048576 becomes 0001024KB and 45.5 becomes 045.50%. The rows sit at y
            // 25, 38 and 52, with free memory in blue.
            e.Graphics.DrawString(totalMemory, f1, brush1, 7, 25);
            e.Graphics.DrawString(useMemory, f1, brush1, 7, 38);
            e.Graphics.DrawString(freeMemory, f1, brush2, 7, 52);

            // The CPU percent goes at the right side in bold blue, level with the usage row.
            e.Graphics.DrawString(intCpu + "%", f2, brush2, 263, 38);
        }
        #endregion

        #region [ Method : OnDoubleClick ]
        void OnDoubleClick(object sender, EventArgs e)
        {
            // Answering no returns at once, so the timer keeps running and nothing is closed.
            if (System.Windows.Forms.MessageBox.Show("Do you want to exit the memory monitoring?", "SmartMemory - Developer Mode", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                this.timer.Enabled = false;
            else
                return;

            // The timer is already stopped here, so no later tick invalidates the form after the
            // SmartMemory is closed.
            this.smartMemory.MemoryStatusInfomationClose_Internel();
            this.Close();
        }
        #endregion

        #region [ Method : OnLoad ]
        void OnLoad(object sender, EventArgs e)
        {
            // The window is 307 by 73, replacing the 307 by 49 client size set in
            // InitializeComponent; the click boxes are sized from this height.
            this.Width = 307;
            this.Height = 73;

            this.screenWidth = GetSystemMetrics(0);
            this.screenHeight = GetSystemMetrics(1);

            // The timer only exists after Load, so SetKeepOnTop must not be called before the form
            // loads, as it uses the timer without a check.
            this.timer = new Timer();
            this.timer.Interval = 3000;
            this.timer.Tick += new EventHandler(timerEvent);
            this.timer.Enabled = true;

            this.clickButtonAreaSize = (this.Height / 2);

            #region [ 화면 위치 설정 ]
            // Places the window by dock spot; for 5 on a 480 by 640 screen, Top = 320 − 36 = 284
            // and Left = 240 − 153 = 87.
            switch (setLocationPoint)
            {
                case 1:
                    this.Top = 0;
                    this.Left = 0;
                    break;

                case 2:
                    this.Top = 0;
                    this.Left = this.screenWidth - this.Width;
                    break;

                case 3:
                    this.Top = this.screenHeight - this.Height;
                    this.Left = this.screenWidth - this.Width;
                    break;

                case 4:
                    this.Top = this.screenHeight - this.Height;
                    this.Left = 0;
                    break;

                case 5:
                    this.Top = (this.screenHeight / 2) - (this.Height / 2);
                    this.Left = (this.screenWidth / 2) - (this.Width / 2);
                    break;

                default:
                    break;
            }
            #endregion

            this.allMonitoringInactivation = false;
        }
        #endregion

        #region [ Method : OnTimerEvent ]
        void timerEvent(object sender, EventArgs e)
        {
            // Invalidating triggers OnPaintBackground, which refreshes and redraws the figures.
            this.Invalidate();

            // TopMost is set again on every tick, so the window returns above any window that has
            // come to the front.
            this.TopMost = true;

            // After SetKeepOnTop(true) sets the interval to 1 ms, this branch runs on the very
            // next tick.
            if (this.allMonitoringInactivation)
            {
                this.timer.Enabled = false;
                this.Close();
            }
        }
        #endregion

        #region [ Method : SetKeepOnTop ]
        public void	SetKeepOnTop(bool allMonitoringInactivation)
       {
           this.allMonitoringInactivation = allMonitoringInactivation;

           if (allMonitoringInactivation)
           {
               // A 1 ms interval makes the next tick come almost at once, and that tick closes the
               // form; passing false only clears the flag and keeps the current interval.
               this.timer.Interval = 1;
           }
       }
        #endregion

        #region [ Method : OnMouseClick ]
        void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Maps the click to a dock spot 1 to 5, or to 0 when it hits no box.
            int location = MouseMoveRectangle(e.X, e.Y);

            // Clicking the box of the spot where the form already sits does nothing.
            if (location == this.setLocationPoint)
                return;

            switch (location)
            {
                case 1:
                    this.Top = 0;
                    this.Left = 0;
                    break;

                case 2:
                    this.Top = 0;
                    this.Left = this.screenWidth - this.Width;
                    break;

                case 3:
                    this.Top = this.screenHeight - this.Height;
                    this.Left = this.screenWidth - this.Width;
                    break;

                case 4:
                    this.Top = this.screenHeight - this.Height;
                    this.Left = 0;
                    break;

                case 5:
                    this.Top = (this.screenHeight / 2) - (this.Height / 2);
                    this.Left = (this.screenWidth / 2) - (this.Width / 2);
                    break;

                default:
                    break;
            }

            // The spot is stored even when it is 0, so a later click in any box counts as a
            // change.
            this.setLocationPoint = location;
        }
        #endregion

        #region [ Method : ClickEnterBox ]
        /// <summary>
        /// Tests whether a point lies in the rectangle with all edges inclusive: with setX 0 and
        /// setWidth 36, x from 0 to 36 hits.
        /// </summary>
        bool ClickEnterBox(int pointX, int pointY, int setX, int setY, int setWidth, int setHeight)
        {
            if (pointX < setX)
            {
                return false;
            }

            if (pointY < setY || pointY > (setY + setHeight))
            {
                return false;
            }

            if (pointX > (setX + setWidth))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region [ Method : MouseMoveRectangle ]
        int MouseMoveRectangle(int clickX, int clickY)
        {
            int position;

            try
            {
                // Boxes are tested in order 1 to 5, and the first hit wins. With size 36 on a 307
                // by 73 form, box 1 spans x 0–36 and y 0–36, box 2 spans x 271–307, boxes 3 and 4
                // start at y 37, and box 5 spans x 135–171 and y 18–54.
                if (ClickEnterBox(clickX, clickY, 0, 0, this.clickButtonAreaSize, this.clickButtonAreaSize))
                {
                    position = 1;
                }
                else if (ClickEnterBox(clickX, clickY, (this.Width - this.clickButtonAreaSize), 0, this.clickButtonAreaSize, this.clickButtonAreaSize))
                {
                    position = 2;
                }
                else if (ClickEnterBox(clickX, clickY, (this.Width - this.clickButtonAreaSize), (this.Height - this.clickButtonAreaSize), this.clickButtonAreaSize, this.clickButtonAreaSize))
                {
                    position = 3;
                }
                else if (ClickEnterBox(clickX, clickY, 0, (this.Height - this.clickButtonAreaSize), this.clickButtonAreaSize, this.clickButtonAreaSize))
                {
                    position = 4;
                }
                else if (ClickEnterBox(clickX, clickY, ((this.Width / 2) - (this.clickButtonAreaSize / 2)), ((this.Height / 2) - (this.clickButtonAreaSize / 2)), this.clickButtonAreaSize, this.clickButtonAreaSize))
                {
                    position = 5;
                }
                else
                {
                    position = 0;
                }
            }
            catch (Exception exception)
            {
                // On any exception the click maps to 0, so the window does not move.
                exception.ToString();
                position = 0;
            }

            return position;
        }
        #endregion

        #region [ Method : Dispose ]
        protected override void Dispose(bool disposing)
        {
            // The timer is null-checked because it is only created in Load, while the fonts and
            // brushes exist from construction on.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
                if (this.timer != null)
                    this.timer.Dispose();
                this.f1.Dispose();
                this.f2.Dispose();
                this.brush1.Dispose();
                this.brush2.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region [ Method : InitializeComponent ]
        void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;

            #region [ Form Setting ]
            this.ClientSize = new System.Drawing.Size(307, 49);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SmartMemoryInfos";
            this.Text = "SmartMemoryInfos";
            this.TopMost = true;

            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            #endregion

            this.ResumeLayout(false);
        }
        #endregion

        #region [ Property : SetSmartMemory ]
        /// <summary>
        /// Write-only; it must be set before the form first paints.
        /// </summary>
        public SmartMemory SetSmartMemory
        {
            set
            {
                this.smartMemory = value;
            }
        }
        #endregion

        #region [ Property : SetDockPosition ]
        /// <summary>
        /// Read by Load to place the window, so it must be set before the form is shown; setting it
        /// later only changes which box counts as the current one.
        /// </summary>
        public int SetDockPosition
        {
            set { this.setLocationPoint = value; }
        }
        #endregion
    }
}
