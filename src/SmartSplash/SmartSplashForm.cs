/*
 * Shows an image file as a borderless splash window whose size matches the image, optionally
 * centered on screen, with the SmartDraw control animating it until the form closes. ImagePath and
 * FrameInterval must be set before the form loads.
 */
using System;
using System.Windows.Forms;
using CalnoRix;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SmartSplash
{
    internal class SmartSplashForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private CalnoRix.SmartDraw smartDraw1;

        string m_strBitmapPath;
        int m_nBitmapWidth;
        int m_nBitmapHeight;
        int m_ScreenWidth;
        int m_ScreenHeight;
        public string ImagePath { get { return m_strBitmapPath; } set { m_strBitmapPath = value; } }
        int m_nFrameInterval;
        public int FrameInterval { get { return m_nFrameInterval; } set { m_nFrameInterval = value; } }

        /// <summary>
        /// When true, Load centers the form both horizontally and vertically.
        /// </summary>
        bool m_bON_TOP;
        public bool CenterVertically { get { return m_bON_TOP; } set { m_bON_TOP = value; } }

        /// <summary>
        /// Index 0 is the screen width and 1 the screen height, in pixels.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int smIndex);

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.smartDraw1 = new CalnoRix.SmartDraw();
            this.SuspendLayout();
            // 
            // smartDraw1
            // 
            this.smartDraw1.AnimationGIFFrameInterval = 700;
            this.smartDraw1.ChartChannelPenStyle = null;
            this.smartDraw1.ChartDrawStep = 1;
            this.smartDraw1.ImageListIndexIncType = CalnoRix.SmartDraw.IMAGELISTINDEXCOUNT.RINGCOUNT;
            this.smartDraw1.Location = new System.Drawing.Point(3, 3);
            this.smartDraw1.Name = "smartDraw1";
            this.smartDraw1.SetBackimage = null;
            this.smartDraw1.Size = new System.Drawing.Size(227, 96);
            this.smartDraw1.TabIndex = 0;
            this.smartDraw1.Text = "smartDraw1";
            // 
            // SmartSplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(235, 102);
            this.ControlBox = false;
            this.Controls.Add(this.smartDraw1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SmartSplashForm";
            this.Text = "SmartSplashForm";
            this.Load += new System.EventHandler(this.SmartSplashForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SmartSplashForm_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        void SmartSplashForm_Load(object sender, EventArgs e)
        {
            m_ScreenWidth = GetSystemMetrics(0);
            m_ScreenHeight = GetSystemMetrics(1);
            // The bitmap is opened only to read its size and then disposed; an unreadable path
            // throws here.
            Bitmap temp = new Bitmap(m_strBitmapPath);
            m_nBitmapWidth = temp.Width;
            m_nBitmapHeight = temp.Height;
            temp.Dispose();

            this.Width = m_nBitmapWidth;
            this.Height = m_nBitmapHeight;

            if (m_bON_TOP)
            {
                // Example: a 240x320 screen and a 200x100 image give Top = 160 - 50 = 110 and Left
                // = 120 - 100 = 20.
                this.Top = m_ScreenHeight / 2 - this.Height / 2;
                this.Left = m_ScreenWidth / 2 - this.Width / 2;
            }

            // The drawing control covers the whole form.
            smartDraw1.Top = 0;
            smartDraw1.Left = 0;
            smartDraw1.Width = this.Width;
            smartDraw1.Height = this.Height;

            smartDraw1.AnimationGIFFrameInterval = m_nFrameInterval;
            smartDraw1.AnimationGIF(m_strBitmapPath, 0, 0);
        }

        void SmartSplashForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the animation when the form closes.
            smartDraw1.AnimationGIFStop();
        }
    }
}
