/*
 * Shows an animated GIF as a borderless splash form. Callers set GifPath, FrameInterval and
 * CenterOnScreen before the form loads. The Load handler sizes the form and its drawing control to
 * the image and starts the animation, and closing the form stops it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalnoRix;

namespace SplashScreens
{
    internal partial class SplashForm : Form
    {
        public string GifPath
        {
            set { this.gifPath = value; }
            get { return this.gifPath; }
        }

        public int FrameInterval
        {
            set { this.frameInterval = value; }
            get { return this.frameInterval; }
        }

        public bool CenterOnScreen
        {
            set { this.centerOnScreen = value; }
            get { return this.centerOnScreen; }
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            this.screenWidth = GetSystemMetrics(0);
            this.screenHeight = GetSystemMetrics(1);

            // The bitmap is opened only to read the image's pixel size, and it is disposed before
            // the animation opens the same file.
            using (Bitmap tmpImage = new Bitmap(this.gifPath))
            {
                this.imageWidth = tmpImage.Width;

                this.imageHeight = tmpImage.Height;
            }

            this.Width = this.imageWidth;
            this.Height = this.imageHeight;

            // Example: a 480 by 640 screen and a 200 by 100 image give Top 270 and Left 140;
            // otherwise the form keeps its position.
            if (this.centerOnScreen)
            {
                this.Top = (this.screenHeight / 2) - (this.Height / 2);
                this.Left = (this.screenWidth / 2) - (this.Width / 2);
            }

            this.smartDraw.Top = 0;
            this.smartDraw.Left = 0;
            this.smartDraw.Width = this.Width;
            this.smartDraw.Height = this.Height;

            this.smartDraw.AnimationGIFFrameInterval = this.frameInterval;
            this.smartDraw.AnimationGIF(this.gifPath, 0, 0);
        }

        private void SplashForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.smartDraw.AnimationGIFStop();
        }
    }
}
