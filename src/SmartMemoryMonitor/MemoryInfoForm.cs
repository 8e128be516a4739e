/*
 * Shows a borderless 307-by-73 window that reports memory and CPU figures from a
 * CalnoRix.SmartMemory instance and can be re-docked by clicking. The caller must pass the
 * SmartMemory through SetMemoryMonitor before the form paints, and may choose a dock slot with
 * SetDockPosition before it loads. On load the form sizes and places itself, then starts a
 * 3-second timer whose ticks invalidate it, so OnPaintBackground refreshes the monitor and redraws
 * all figures each time. A mouse-up in one of five hot-spot squares moves the window to that
 * corner or the centre, and a double-click confirmed with Yes stops the timer, closes the monitor
 * and closes the form.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using CalnoRix;
namespace SmartMemoryMonitor
{
	/// <summary>
	/// SmartMemoryInfos 的摘要说明。
	/// </summary>
	internal partial class MemoryInfoForm : System.Windows.Forms.Form
	{
		private Font smallFont;
		private CalnoRix.SmartMemory memory;
		private System.Windows.Forms.Timer refreshTimer;
		private int screenWidth;
		private int screenHeight;
        /// <summary>
        /// Side of each square hot spot, set on load to half the form height, so 73 / 2 = 36
        /// pixels.
        /// </summary>
        private int hotSpotSize;
		private Font boldFont;
		private SolidBrush whiteBrush;
		private SolidBrush redBrush;
		[DllImport ("coredll.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int index);
		private const int SM_CXSCREEN = 0;
		private const int SM_CYSCREEN = 1;
		/// <summary>
		/// Dock slot code: 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left, 5 centre, and 0
		/// when a click hit no hot spot.
		/// </summary>
		private int dockPosition;

		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components;
		public MemoryInfoForm()
		{
			MLvwZrVh6jWeMGEOKvJ(this);
			InitializeComponent();

			smallFont = new Font("Tahoma",8,FontStyle.Regular);
			boldFont = new Font("Tahoma",9,FontStyle.Bold);
			whiteBrush = new SolidBrush(Color.White);
			redBrush = new SolidBrush(Color.Red);
			refreshTimer = null;
			dockPosition = 5;
		}
		public void SetMemoryMonitor(SmartMemory value)
		{memory = value;}
		public void SetDockPosition(int value)
		{dockPosition = value;}
		/// <summary>
		/// 重绘事件
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			int p;
			string s1Fs, s2Fs, s3Fs;
			string[] display1Fs;
			string[] display2Fs;
			string[] display3Fs;

			// CPU usage is read before MemoryStatusInformationUpdate, while the memory properties
			// below are read after it.
			p = memory.GetCPUUsage();

			e.Graphics.DrawImage(EmbeddedResources.Binaries.SmartMemoryBK, 0, 0);
			memory.MemoryStatusInformationUpdate();

			display1Fs = new string[9];
			display1Fs[0] = "         ";
			// Each row gives a size and a percentage for program memory, then the same for storage
			// memory; for example 5242880 / 1024 prints as "0005120" and 12.5 prints as "012.50".
			display1Fs[1] = (memory.ProgramMemorySize / 1024).ToString("0000000");
			display1Fs[2] = "KB[";
			display1Fs[3] = (memory.ProgramMemoryPercent).ToString("000.00");
			display1Fs[4] = "%]  ";
			display1Fs[5] = (memory.StorageMemorySize / 1024).ToString("0000000");
			display1Fs[6] = "KB[";
			display1Fs[7] = (memory.StorageMemoryPercent).ToString("000.00");
			display1Fs[8] = "%]";
			s1Fs = string.Concat(display1Fs);

			display2Fs = new string[9];
			display2Fs[0] = "         ";
			display2Fs[1] = (memory.UseProgramMemorySize / 1024).ToString("0000000");
			display2Fs[2] = "KB[";
			display2Fs[3] = (memory.UseProgramMemoryPercent).ToString("000.00");
			display2Fs[4] = "%]  ";
			display2Fs[5] = (memory.UseStorageMemorySize / 1024).ToString("0000000");
			display2Fs[6] = "KB[";
			display2Fs[7] = (memory.UseStorageMemoryPercent).ToString("000.00");
			display2Fs[8] = "%]";
			s2Fs = string.Concat(display2Fs);

			display3Fs = new string[9];
			display3Fs[0] = "         ";
			display3Fs[1] = (memory.FreeProgramMemorySize / 1024).ToString("0000000");
			display3Fs[2] = "KB[";
			display3Fs[3] = (memory.FreeProgramMemoryPercent).ToString("000.00");
			display3Fs[4] = "%]  ";
			display3Fs[5] = (memory.FreeStorageMemorySize / 1024).ToString("0000000");
			display3Fs[6] = "KB[";
			display3Fs[7] = (memory.FreeStorageMemoryPercent).ToString("000.00");
			display3Fs[8] = "%]";
			s3Fs = string.Concat(display3Fs);

			// The total and used rows are white and the free row is red, at y = 25, 38 and 52; the
			// CPU percentage sits at the right of the middle row.
			e.Graphics.DrawString(s1Fs,smallFont, whiteBrush, 7,25);
			e.Graphics.DrawString(s2Fs,smallFont, whiteBrush, 7,38);
			e.Graphics.DrawString(s3Fs,smallFont, redBrush, 7,52);
			e.Graphics.DrawString((p).ToString()+"%" ,boldFont, redBrush, 263,38);
			
		}

		private void OnFormDoubleClick(object sender, System.EventArgs e)
		{
			if(MessageBox.Show("Do you want to exit the memory monitoring?","SmartMemory - Developer Mode",MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)==System.Windows.Forms.DialogResult.Yes)
			{
				// The timer is stopped before the monitor is closed, so a later tick cannot
				// repaint from a closed monitor.
				refreshTimer.Enabled = false;
				memory.MemoryStatusInfomationClose();
				this.Close();
			}
		}

		private void OnFormLoad(object sender, System.EventArgs e)
		{

			// Height and Width are set before the switch because every dock case uses them.
			base.Height = 73;
			screenWidth = GetSystemMetrics(SM_CXSCREEN);
			screenHeight = GetSystemMetrics(SM_CYSCREEN);
			this.refreshTimer = new System.Windows.Forms.Timer();
			base.Width = 307;
			switch(dockPosition)
			{
					
				case 5:		//居中
					// Integer division centres the form; on a 480 by 640 screen this gives Top =
					// 320 - 36 = 284 and Left = 240 - 153 = 87.
					base.Top = screenHeight / 2 - base.Height / 2;
					base.Left = screenWidth / 2 - base.Width/2;
					break;
				case 1:		//上左
					base.Top = 0;
					base.Left = 0;
					break;
				case 2:		//上右
					base.Top = 0;
					base.Left = screenWidth - base.Width;
					break;
				case 3:		//下右
					base.Top = screenHeight - base.Height;
					base.Left = screenWidth - base.Width;
					break;
				case 4:		//bottom left
					base.Top = screenHeight - base.Height;
					base.Left = 0;
					break;
				// Any other code leaves the window where the designer put it.
				default :
					break;
			}

			refreshTimer.Interval = 3000;
			this.refreshTimer.Tick += new System.EventHandler(this.OnRefreshTimerTick);
			this.refreshTimer.Enabled = true;
            // Set last, so it uses the final height of 73.
            hotSpotSize = base.Height / 2;
		}

		private void OnRefreshTimerTick(object sender, System.EventArgs e)
		{
			// Invalidate makes the form repaint, which calls OnPaintBackground and fetches new
			// figures.
			this.Invalidate();
		}

		private void OnFormMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int position;
			position = GetHotSpot(e.X,e.Y);
			// A click in the current slot does nothing; a click outside every hot spot returns 0,
			// which is stored without moving the window.
			if(position == dockPosition)
				return;
			switch(position)
			{
				case 5:
					base.Top = screenHeight / 2 - base.Height / 2;
					base.Left = screenWidth / 2 - base.Width/2;
					break;  
				case 1:
					base.Top = 0;
					base.Left = 0;
					break;
				case 2:
					base.Top = 0;
					base.Left = screenWidth - base.Width;
					break;
				case 3:
					base.Top = screenHeight - base.Height;
					base.Left = screenWidth - base.Width;
					break;
				case 4:
					base.Top = screenHeight - base.Height;
					base.Left = 0;
					break;
				default :
					break;
			}
			dockPosition = position;
		} 
		/// <summary>
		/// 判断光标是否与目标区域相交
		/// </summary>
		/// <param name="pointX">光标X坐标</param>
		/// <param name="pointY">光标Y坐标</param>
		/// <param name="left">左边坐标</param>
		/// <param name="top">上边坐标</param>


		private bool IsInside(int pointX, int pointY, int left, int top, int width, int height)
		{
			// Both edges are inclusive, so a square of size 36 covers 37 pixels on each axis.
			if ((pointX >= left) && (pointX <= (left + width)) && (pointY >= top) && (pointY <= (top + height)))
				return true;
			else
				return false;
		}
		/// <summary>
		/// 获取光标悬放位置
		/// </summary>
		/// <param name="pointX">光标X坐标</param>
		/// <param name="pointY">光标Y坐标</param>

		private int GetHotSpot(int pointX,int pointY)
		{
			// Corners are tested before the centre and the first hit wins; with a 307-by-73 form
			// the bottom squares start at y = 37, and the centre square spans x 135 to 171 and y
			// 18 to 54.
			int h = 0;
            try
            {
                if (IsInside(pointX, pointY, 0, 0, hotSpotSize, hotSpotSize))
                    h = 1;
                else
                if (IsInside(pointX, pointY, base.Width - hotSpotSize, 0, hotSpotSize, hotSpotSize))
                    h = 2;
                else
                if (IsInside(pointX, pointY, base.Width - hotSpotSize, base.Height - hotSpotSize, hotSpotSize, hotSpotSize))
                    h = 3;
                else
                if (IsInside(pointX, pointY, 0, base.Height - hotSpotSize, hotSpotSize, hotSpotSize))
                    h = 4;
                else
                if (IsInside(pointX, pointY, base.Width / 2 - hotSpotSize / 2, base.Height / 2 - hotSpotSize / 2, hotSpotSize, hotSpotSize))
                    h = 5;
                else
                    h = 0;
            }
            catch (System.Exception ex) 
            {
                ex.ToString();
                // Any exception during the tests is treated as a click outside every hot spot.
                h = 0;
            } 
			return h;
		}
		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (refreshTimer != null)
				{
					refreshTimer.Dispose();
				}
				// Fonts and brushes are made in the constructor and freed only when disposing is
				// true.
				smallFont.Dispose();
				boldFont.Dispose();
				whiteBrush.Dispose();
				redBrush.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(307, 49);

			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SmartMemoryInfos";
			this.Text = "SmartMemoryInfos";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnFormMouseUp);
			this.DoubleClick += new System.EventHandler(this.OnFormDoubleClick);
            this.ResumeLayout(false);
            
		}
	}

}
