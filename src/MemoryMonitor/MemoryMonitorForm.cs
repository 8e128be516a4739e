/*
 * Shows a borderless, always-on-top strip that paints memory totals, used and free figures plus
 * CPU load from a SmartMemory object. SetMemory must be called before the form first paints, and
 * SetDockPosition before Load to choose the starting spot. Load sizes and places the form and
 * starts a 3-second timer. Each tick repaints the form and may close it. A mouse-up on a corner or
 * centre square moves the form to that screen position. A double-click can stop the timer and hand
 * shutdown to the memory object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MemoryMonitor
{
    //内存状态显示窗口
    internal class MemoryMonitorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read on every paint and on double-click, so it must be non-null before the form is
        /// shown.
        /// </summary>
        private CalnoRix.SmartMemory memory;
        /// <summary>
        /// Stays null until Load runs, so RequestClose(true) and a confirmed double-click need Load
        /// to have happened first.
        /// </summary>
        System.Windows.Forms.Timer refreshTimer;
        private int screenWidth;
        private int screenHeight;
        private Font textFont;
        private Font cpuFont;
        private SolidBrush whiteBrush;
        private SolidBrush redBrush;
        /// <summary>
        /// Side of each square hit zone, set in Load to half the form height: 73 / 2 = 36.
        /// </summary>
        private int cornerSize;
        /// <summary>
        /// Codes 1 to 5 are top-left, top-right, bottom-right, bottom-left and centre. A click
        /// outside every zone leaves it at 0.
        /// </summary>
        private int dockPosition;
        private bool closeRequested;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Index 0 returns the primary screen width and index 1 its height, in pixels.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int nIndex);
        [System.Runtime.CompilerServices.SpecialName]
        public void SetMemory(CalnoRix.SmartMemory e)
        {
            memory = e;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public void SetDockPosition(int e)
        {
            dockPosition = e;
        }
        public MemoryMonitorForm()
        {
            InitializeComponent();
            // Fonts and brushes are made once here and reused on every paint.
            textFont = new Font(Licensing.ProtectedAssembly.DecodeString(1074), 8f, FontStyle.Regular);
            cpuFont = new Font(Licensing.ProtectedAssembly.DecodeString(1074), 9f, FontStyle.Bold);
            whiteBrush = new SolidBrush(Color.White);
            redBrush = new SolidBrush(Color.Red);
            refreshTimer = null;
            // Unless SetDockPosition changes it, Load centres the form.
            dockPosition = 5;
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            int o = memory.GetCPUUsage();
            e.Graphics.DrawImage(ImageResources.ImageResources2.SmartMemoryBK, 0, 0);
            // Refreshes the figures before the text lines below read them.
            memory.MemoryStatusInformationUpdate();

            string p, u, v;

            // Each line holds the program figure divided by 1024 with its remainder dropped, then
            // its percent, then the same two figures for storage. The separators and number
            // formats are fetched by id.
            p = 
                Licensing.ProtectedAssembly.DecodeString(4384) + (memory.ProgramMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.ProgramMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4450) + (memory.StorageMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.StorageMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4462);
            u = 
                Licensing.ProtectedAssembly.DecodeString(4384) + (memory.UseProgramMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.UseProgramMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4450) + (memory.UseStorageMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.UseStorageMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4462);
            v = 
                Licensing.ProtectedAssembly.DecodeString(4384) + (memory.FreeProgramMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.FreeProgramMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4450) + (memory.FreeStorageMemorySize / 0x400u).ToString(Licensing.ProtectedAssembly.DecodeString(4406)) + Licensing.ProtectedAssembly.DecodeString(4424) + memory.FreeStorageMemoryPercent.ToString(Licensing.ProtectedAssembly.DecodeString(4434)) + Licensing.ProtectedAssembly.DecodeString(4462);

            // Totals and used figures are drawn in white; free figures sit lower in red.
            e.Graphics.DrawString(p, textFont, whiteBrush, 7f, 25f);
            e.Graphics.DrawString(u, textFont, whiteBrush, 7f, 38f);
            e.Graphics.DrawString(v, textFont, redBrush, 7f, 52f);

            // CPU load is drawn at the right-hand end of the middle row.
            e.Graphics.DrawString(o.ToString() + Licensing.ProtectedAssembly.DecodeString(78), cpuFont, redBrush, 263f, 38f);
        }
        private void OnFormDoubleClick(object e, EventArgs o)
        {
            // Yes is the default button. A No answer changes nothing.
            if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(Licensing.ProtectedAssembly.DecodeString(4470), Licensing.ProtectedAssembly.DecodeString(4558), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1))
            {
                // Stops further repaints, releases the monitor and closes the form.
                refreshTimer.Enabled = false;
                memory.MemoryStatusInfomationClose_Internel();
                Close();
            }
        }
        private void OnFormLoad(object e, EventArgs o)
        {
            // These sizes replace the ClientSize set in InitializeComponent.
            this.Width = 307;
            this.Height = 73;
            screenWidth = GetSystemMetrics(0);
            screenHeight = GetSystemMetrics(1);

            refreshTimer = new System.Windows.Forms.Timer();
            refreshTimer.Interval = 3000;
            refreshTimer.Tick += new EventHandler(OnTimerTick);
            refreshTimer.Enabled = true;
            cornerSize = this.Height / 2;

            // For example, on a 640 by 480 screen, case 5 gives Top = 240 - 36 = 204 and Left =
            // 320 - 153 = 167. Any other code leaves the default position.
            switch(dockPosition)
            {
                case 1:
                    this.Top = 0;
                    this.Left = 0;
                    break;
                case 2:
                    this.Top = 0;
                    this.Left = screenWidth - this.Width;
                    break;
                case 3:
                    this.Top = screenHeight - this.Height;
                    this.Left = screenWidth - this.Width;
                    break;
                case 4:
                    this.Top = screenHeight - this.Height;
                    this.Left = 0;
                    break;
                case 5:
                    this.Top = screenHeight/2 - this.Height/2;
                    this.Left = screenWidth/2 - this.Width/2;
                    break;
            }

            // Clears the flag, so a RequestClose(false) made before Load has no effect.
            closeRequested = false;
        }
        //以快速度关闭
        public void RequestClose(bool e)
        {
            closeRequested = e;
            // A 1 ms interval makes the next tick come almost at once, and that tick closes the
            // form. With false, the 3000 ms interval is kept.
            if (e) refreshTimer.Interval = 1;
        }
        private void OnTimerTick(object e, EventArgs o)
        {
            // Invalidate leads to OnPaintBackground, which redraws everything. TopMost is set
            // again so the form stays above other windows.
            this.Invalidate();
            TopMost = true;

            if (closeRequested)
            {
                refreshTimer.Enabled = false;
                Close();
            }
        }
        private void OnFormMouseUp(object e, MouseEventArgs o)
        {
            int curpos = GetHitPosition(o.X, o.Y);
            // Clicking the zone that is already current does nothing.
            if (curpos == dockPosition) return;
            switch(curpos)
            {
                case 1:
                    this.Top = 0;
                    this.Left = 0;
                    break;
                case 2:
                    this.Top = 0;
                    this.Left = screenWidth - this.Width;
                    break;
                case 3:
                    this.Top = screenHeight - this.Height;
                    this.Left = screenWidth - this.Width;
                    break;
                case 4:
                    this.Top = screenHeight - this.Height;
                    this.Left = 0;
                    break;
                case 5:
                    this.Top = screenHeight/2 - this.Height/2;
                    this.Left = screenWidth/2 - this.Width/2;
                    break;
            }
            // Recorded even when curpos is 0, and the form then does not move.
            dockPosition = curpos;
        }
        private bool IsInRect(int e, int o, int p, int u, int v, int w)
        {
            // Both edges are inclusive, so a square of side 36 covers 37 pixels each way.
            if (e>=p && e<=(p+v) && o>=u && o<=(u+w))
                return true;
            return false;
        }
        private int GetHitPosition(int e, int o)
        {
            try
            {
                // Zones are tried in order and the first match wins. With a 307 by 73 form, the
                // centre square runs from (135,18) to (171,54).
                if (IsInRect(e, o, 0, 0, cornerSize, cornerSize)) return 1;
                else if (IsInRect(e, o, this.Width - cornerSize, 0, cornerSize, cornerSize)) return 2;
                else if (IsInRect(e, o, this.Width - cornerSize, this.Height - cornerSize, cornerSize, cornerSize)) return 3;
                else if (IsInRect(e, o, 0, this.Height - cornerSize, cornerSize, cornerSize)) return 4;
                else if (IsInRect(e, o, this.Width/2 - cornerSize/2, this.Height/2 - cornerSize/2, cornerSize, cornerSize)) return 5;
                else return 0;
            }
            catch (Exception ex)
            {
                // Any exception during the hit test gives 0, which means no zone.
                ex.ToString();
            }
            return 0;
        }
        protected override void Dispose(bool e)
        {
            // Releases designer components, the timer, fonts and brushes only when disposing.
            if (e)
            {
                if (components != null) components.Dispose();
                if (refreshTimer != null) refreshTimer.Dispose();
                textFont.Dispose();
                cpuFont.Dispose();
                whiteBrush.Dispose();
                redBrush.Dispose();
            }
            base.Dispose(e);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(307, 49);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = Licensing.ProtectedAssembly.DecodeString(4618);
            this.Text = Licensing.ProtectedAssembly.DecodeString(4618);
            this.TopMost = true;
            this.Load += new System.EventHandler(OnFormLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(OnFormMouseUp);
            this.DoubleClick += new System.EventHandler(OnFormDoubleClick);
            this.ResumeLayout(false);
        }
    }
}
