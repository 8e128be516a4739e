using System;

namespace SplashScreens
{
    internal partial class SplashForm
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CalnoRix.SmartDraw smartDraw;
        private string gifPath;
        private int imageWidth;
        private int imageHeight;
        private int frameInterval;
        private bool centerOnScreen;
        private int screenWidth;
        private int screenHeight;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetSystemMetrics")]
        private static extern int GetSystemMetrics(int nIndex);

        #region Windows Form Designer generated code

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.smartDraw = new CalnoRix.SmartDraw();
            this.SuspendLayout();

            this.smartDraw.AnimationGIFFrameInterval = 700;
            this.smartDraw.ChartChannelPenStyle = null;
            this.smartDraw.ChartDrawStep = 1;
            this.smartDraw.ImageListIndexIncType = CalnoRix.SmartDraw.IMAGELISTINDEXCOUNT.RINGCOUNT;
            this.smartDraw.Location = new System.Drawing.Point(3, 3);
            this.smartDraw.Name = "smartDraw1";
            this.smartDraw.SetBackimage = null;
            this.smartDraw.Size = new System.Drawing.Size(227, 96);
            this.smartDraw.TabIndex = 0;
            this.smartDraw.Text = "smartDraw1";

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(235, 102);
            this.ControlBox = false;
            this.Controls.Add(this.smartDraw);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SmartSplashForm";
            this.Text = "SmartSplashForm";
            this.Load += new System.EventHandler(SplashForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(SplashForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
