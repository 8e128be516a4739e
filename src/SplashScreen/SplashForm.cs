/*
 * Sizes a borderless form to an image file and plays it as an animation through a SmartDraw
 * control. Call the setters before the form is shown, because OnLoad reads the path, frame
 * interval and centring flag only once. The Closing handler stops the animation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Reflection;
using CalnoRix;
using System.Runtime.InteropServices;

namespace SplashScreen
{
	/// <summary>SplashForm 클래스에 대한 요약 설명입니다.</summary>
	internal class SplashForm : Form
	{
		/// <summary>필수 디자이너 변수입니다.</summary>
		private System.ComponentModel.Container components = null;
	
		// 이미지 콘트롤
		private SmartDraw smartDraw;
		// 이미지 파일명
		private String imagePath;
		// 이미지 넓이
		private int imageWidth;
		// 이미지 높이
		private int imageHeight;
		// GIF Animation 인 경우 속도를 설정 한다.
		private int frameInterval;
		// GIF Animation 인 경우 가운대 위치 시키기
		private bool centered;	

		private int screenWidth;
		private int screenHeight;

		/// <summary>
		/// Native Windows CE call that OnLoad uses to read the screen size in pixels.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint = "GetSystemMetrics")]
		private static extern int GetSystemMetrics(int p0);

		/// <summary>사용하는 모든 리소스를 정리합니다.</summary>
		protected override void Dispose(bool e)
		{
			if(e && components != null)
			{

				components.Dispose();
			}	
			base.Dispose(e);
		}
	
		/// <summary>디자이너 지원에 필요한 메서드입니다. 
		///이 메서드의 내용을 코드 편집기로 수정하지 마십시오.</summary>
		private void InitializeComponent()
		{
			
			
			smartDraw = new SmartDraw();
			this.SuspendLayout();
			// 
			// smartDraw
			// 
			smartDraw.AnimationGIFFrameInterval = 700;
			this.smartDraw.ChartChannelPenStyle = null;
			this.smartDraw.ChartDrawStep = 1;
			this.smartDraw.ImageListIndexIncType = SmartDraw.IMAGELISTINDEXCOUNT.RINGCOUNT;
			this.smartDraw.Location = new System.Drawing.Point(3, 3);
			this.smartDraw.Name = base.GetType().Assembly.GetName().Name;
			this.smartDraw.SetBackimage = null;
			this.smartDraw.Size = new System.Drawing.Size(227, 96);

			this.smartDraw.TabIndex = 0;
			this.smartDraw.Text = base.GetType().Assembly.GetName().Name;

			// 
			// SplashForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(235, 102);
			ControlBox = false;
			this.Controls.Add(this.smartDraw);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Name = base.GetType().Assembly.GetName().Name;
			this.Text = base.GetType().Assembly.GetName().Name;
			this.Load += new System.EventHandler(this.OnLoad);
			this.Closing +=new System.ComponentModel.CancelEventHandler(this.OnClosing);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// 구성자
		/// </summary>
		public SplashForm()
		{
			this.imagePath = "";
			// Centring is on by default, and frameInterval stays 0 unless SetFrameInterval is
			// called.
			this.centered = true;

			//
			// InitializeComponent 호출이 필요합니다.
			//
			InitializeComponent();
		}


		// 이미지 파일명
		public void SetImagePath(String value)
		{
			this.imagePath = value;
		}

		public String GetImagePath()
		{
			return this.imagePath;
		}
	
		// GIF Animation 인 경우 속도를 설정 한다.	
		public void SetFrameInterval(int value)
		{
			this.frameInterval = value;
		}

		public int GetFrameInterval()
		{
			return this.frameInterval;
		}


		// GIF Animation 인 경우 가운대 위치 시키기
		public void SetCentered(bool value)
		{
			this.centered = value;
		}

		public bool IsCentered()
		{
			return this.centered;
		}


		private void OnLoad(Object sender, EventArgs e)
		{
			// 스크린의 넓이와 높이
			this.screenWidth = GetSystemMetrics(0/*SM_CXSCREEN*/);
			this.screenHeight = GetSystemMetrics(1/*SM_CYSCREEN*/);

			// The bitmap is opened here only to read its width and height.
			Bitmap bitmap = new Bitmap(this.imagePath);
			this.imageWidth = bitmap.Width;
			this.imageHeight = bitmap.Height;
			bitmap.Dispose();
			this.Width = this.imageWidth;
			this.Height = this.imageHeight;
			if(this.centered)
			{
				// The division is integer division. For a 240x320 screen and a 200x100 image, Top
				// is 160-50=110 and Left is 120-100=20.
				this.Top = ((this.screenHeight) / 2) - (this.Height / 2);
				this.Left = (this.screenWidth / 2) - (this.Width / 2);
			}

			this.smartDraw.Top = 0;
			this.smartDraw.Left = 0;
			this.smartDraw.Width = this.Width; 
			this.smartDraw.Height = this.Height;

			// This replaces the 700 set in InitializeComponent, so an unset interval becomes 0.
			this.smartDraw.AnimationGIFFrameInterval = this.frameInterval;
			this.smartDraw.AnimationGIF(this.imagePath, 0, 0);
		}


		private void OnClosing(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Stops the animation before the form closes.
			this.smartDraw.AnimationGIFStop();
		}


	}
}
