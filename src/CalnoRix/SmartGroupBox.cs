/*
 * Paints a captioned group frame on a container control through one Graphics field, which OnPaint
 * points at the paint event's Graphics while it draws. OnPaint first fills the
 * background and then calls DrawFrame once or twice, depending on FrameStyle. The background is
 * drawn from the first of these that applies: the M_Back_PictureBox image shifted by this
 * control's offset from that box, then its own Image, then BackColor. The run mode read from
 * LicenseGuard at construction decides whether Image is passed to child controls and whether
 * OnResize recreates the Graphics. Property setters store their value and call Invalidate, so the
 * next paint uses it.
 */
namespace CalnoRix
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class SmartGroupBox : ContainerControl, CalnoRix.SuspendLayoutInitial
	{

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// All drawing in this class goes through this field. OnResize disposes and replaces it, so
		/// no other code should keep an older reference to it.
		/// </summary>
		private System.Drawing.Graphics M_Graphics;		// 에디터에는 Invalidate()와 OnPaint로 되어있지만,
		/// <summary>
		/// Its Left and Top, compared with this control's Left and Top, decide which part of its
		/// image appears behind the frame.
		/// </summary>
		private System.Windows.Forms.PictureBox M_Back_PictureBox ;		// OnPaint로 하고 Graphics를 받아오려고
		// 하니깐 장치에서 이상한 것이 자꾸 그려져서,
		// OnResize 시에만 Rectangle over 하도록 바꿈.

		private FRAMESTYLES m_FrameStyle;
		private System.Drawing.SolidBrush m_myTextBrush;
		private System.Drawing.Pen m_myFramPen1;
		private System.Drawing.Pen m_myFramPen2;
		private int m_Thick;
		/// <summary>
		/// This is the corner radius in pixels. Rectangle styles pass 0 instead, and the
		/// RoundRadius setter keeps it at 2 or more.
		/// </summary>
		private int m_RoundSize;

		/// <summary>
		/// This is true only after Image is set to a non-null value. It selects the own-image
		/// branch in OnPaint, and both BackPictureBox1 and setting Image to null clear it.
		/// </summary>
		private bool isImage;
		private System.Drawing.Image m_Image;
		/// <summary>
		/// Any value other than DotNETMobile, including NotDefined after a failed check, turns on
		/// child image forwarding and Graphics recreation on resize.
		/// </summary>
		private LicenseGuard.LicenseChecker.ExtractResult M_Run_Mode;
		/// <summary>
		/// Only InitVisible reads or writes this field within this class.
		/// </summary>
		private bool m_Visible = true;
		private CalnoRix.SmartInnerForm m_BackPictureBox1;


		public bool InitVisible
		{
			set
			{
				m_Visible = value;
			}
			get
			{
				return m_Visible;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Window 양식 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#region SmartGroupBox Constructor
		/// <summary>
		/// Sets the defaults: RoundRectangle style, radius 5, black pens one pixel wide and a black
		/// caption brush. Any exception from the run-mode query is swallowed and leaves NotDefined.
		/// </summary>
		public SmartGroupBox(){
			InitializeComponent();

			M_Graphics = CreateGraphics(); // from Control
			m_FrameStyle = FRAMESTYLES.RoundRectangle;
			m_myTextBrush = new SolidBrush( Color.Black );
			m_Thick = 1;
			m_myFramPen1 = new Pen (Color.Black, m_Thick);
			m_myFramPen2 = new Pen (Color.Black, m_Thick);
			m_RoundSize=5;
			isImage=false;

			try
			{
				
				M_Run_Mode = LicenseGuard.LicenseChecker.ExtractComponents();
				
			}
			catch(Exception e_error)
			{
				M_Run_Mode = LicenseGuard.LicenseChecker.ExtractResult.NotDefined;
				e_error.ToString();
			}
		}
		#endregion

		#region SmartGroupBox Property and Method
		#region SmartGroupBox Property BackPictureBox
		/// <summary>
		/// Setting null clears isImage, so OnPaint falls back to BackColor. A non-null value leaves
		/// isImage unchanged, so an own Image that is already set still takes priority.
		/// </summary>
		public System.Windows.Forms.PictureBox BackPictureBox
		{
			set
			{
				M_Back_PictureBox = value;
				// picBack이 null인 경우 그냥 backcolor로 지칠..
				if(value==null)
				{
					isImage=false;
				}
				this.Invalidate();
			}
			get
			{
				return M_Back_PictureBox;
			}
		}
		#endregion
		// draw the Image
		#region SmartGroupBox Property Image
		public Image Image{
			set{
				// A null value only clears the flag. m_Image keeps the previous image, so the
				// getter still returns it.
				if(value==null){
					isImage=false;
				}
				else{
					isImage=true;
					m_Image=value;

					if(M_Run_Mode!=LicenseGuard.LicenseChecker.ExtractResult.DotNETMobile)
					{
						Type tmp_type;
						// Only direct children are visited, and a type test with == matches exact
						// types, so subclasses of the listed controls are skipped. Failures in the
						// cast or call are swallowed per child.
						foreach(Control C in this.Controls) // 모든 smartControl에 system.Windows.Form.Control이 있다.
						{
							tmp_type=C.GetType();
							if(tmp_type==typeof(SmartTrackBar) ||
								tmp_type==typeof(SmartButton) ||
								tmp_type==typeof(SmartLabel) ||
								tmp_type==typeof(SmartRadioButton) ||
								tmp_type==typeof(SmartUpDown) ||
								tmp_type==typeof(SmartCheckBox) ||
								tmp_type==typeof(SmartListBox))
							{
								try
								{
									((App.Imaging.IUserImageSetter)(Control)C).UserNotSupported_SetImage(value);							
								}
								catch(Exception e_error)
								{
									e_error.ToString();
								}
							}
						}
					}
				}	
			}
			get{
				return m_Image;
			}
		}
		#endregion
		#region SmartGroupBox Property BackPictureToam . Painting the InnerForm.BackImage(Real Image at Emulator or Real Device) On the SmartGroupBox

		/// <summary>
		/// A null value is only stored. Otherwise a PictureBox is created if needed, and it
		/// receives BackImage. Clearing isImage lets this backdrop win over any own Image. A newly
		/// created box sits at 0,0, so the offset becomes this control's own Left and Top.
		/// </summary>
		public CalnoRix.SmartInnerForm BackPictureBox1{
			set{

				this.m_BackPictureBox1=value;

				if(this.m_BackPictureBox1==null)
				{
					return;
				}

				try
				{
								
					if(M_Back_PictureBox==null)
					{
						M_Back_PictureBox=new System.Windows.Forms.PictureBox();	
					}

					if(this.m_BackPictureBox1.BackImage!=null)
					{
						isImage=false;

						M_Back_PictureBox.Image=this.m_BackPictureBox1.BackImage;
						this.Invalidate();
					}		
				}
				catch(Exception e_error)
				{
					e_error.ToString();
				}		
			}
			get{
				return this.m_BackPictureBox1;
			}
		}
		
		#endregion
		#region SmartGroupBox Method DrawFrame, OnPaint, OnPaintBackground, OnResize
		/// <summary>
		/// Draws one frame outline, with a gap in the top edge for the caption. Rounded corners
		/// come from a midpoint circle walk that is run twice: the first pass counts steps and the
		/// second fills eight octant arrays of that length. For radius 5, the first pass ends with
		/// num = 4.
		/// </summary>
		void DrawFrame(int px, int py, int width, int height, int radius, string sCaption, Pen myPenFrame, bool flag)
		{
			// 어디서부터 그려서, 어디서 끝날 것인지 좌표를 구한다.
			int error = 1-radius;
			int eInitx = 1;
			int edx = -2*radius;
			int x=0;
			int y=radius;
			int num=0;
			System.Drawing.SizeF sizeCaption = M_Graphics.MeasureString(sCaption, this.Font); 
			int wordHeight = (int) sizeCaption.Height;
			System.Drawing.SizeF sizeCaption2 = M_Graphics.MeasureString(sCaption, this.Font); 
			// float인데, int로 바꾸면 절삭될 수 있다.
			int wordWidth = (int ) sizeCaption2.Width;
			
			// ARM Guide GroupBox를 이용하여 잠시 Visible = false;했을 경우.
			// Exception 발생을 막기 위해 if(sCaption=="") { ...

			if(sCaption=="")
			{
				// An empty caption gives a width of -1, so the top line restarts one pixel after
				// the first segment ends.
				wordWidth=-1;
			}
			else
			{
				wordWidth =(int)M_Graphics.MeasureString(sCaption, this.Font).Width; 
			}

			if(radius<=1) // Rectangle
			{
				// Radius 0 removes every corner offset, so these five lines form the rectangle,
				// and the top edge is split around the caption. Radius 1 (the inner pass of
				// RoundRectangle3D at RoundRadius 2) is too small for the circle walk below and
				// gives one-pixel cut corners here.
				M_Graphics.DrawLine(myPenFrame, px, py+radius, px, py+height-radius);
				M_Graphics.DrawLine(myPenFrame,px+radius,py+height, px+width-radius,py+height);
				M_Graphics.DrawLine(myPenFrame,px+width, py+height-radius, px+width, py+radius);
				M_Graphics.DrawLine(myPenFrame,px+radius,py, px+10+radius, py);
				M_Graphics.DrawLine(myPenFrame,px+10+radius+wordWidth+2,py,px+width-radius, py);
			}	
			else // RoundRectangle
			{
				while(x<y)
				{
					if(error>=0)
					{
						y--;
						edx+=2;
						error+=edx;
					}
					x++;
					eInitx+=2;
					error+=eInitx;
					num++;
				}
				// 이제 시작과 끝좌표를 구했다면
				System.Drawing.Point[] point_A = new System.Drawing.Point[num];
				System.Drawing.Point[] point_B = new System.Drawing.Point[num];
				System.Drawing.Point[] point_C = new System.Drawing.Point[num];
				System.Drawing.Point[] point_D = new System.Drawing.Point[num];
				System.Drawing.Point[] point_E = new System.Drawing.Point[num];
				System.Drawing.Point[] point_F = new System.Drawing.Point[num];
				System.Drawing.Point[] point_G = new System.Drawing.Point[num];
				System.Drawing.Point[] point_H = new System.Drawing.Point[num];
				num=0;
				error = 1-radius;
				eInitx=1;
				edx = -2*radius;
				x=0;
				y=radius;
				// 설정했으니 이제 채워보자.
				while(x<y)
				{
					if(error>=0)
					{
						y--;
						edx+=2;
						error+=edx;
					}
					x++;
					eInitx+=2;
					error+=eInitx;
					point_A[num].X=px-x+radius;
					point_A[num].Y=py-y+radius;
					point_B[num].X=px-y+radius;
					point_B[num].Y=py-x+radius;
					point_C[num].X=px+width+x-radius;
					point_C[num].Y=py-y+radius;
					point_D[num].X=px+width+y-radius;
					point_D[num].Y=py-x+radius;
					// 여기는 우측하단 가운데(E)부터 시작해서 반시계방향이다.
					point_F[num].X=px+width+x-radius;
					point_F[num].Y=py+height+y-radius;
					point_E[num].X=px+width+y-radius;
					point_E[num].Y=py+height+x-radius;
					point_H[num].X=px-x+radius;
					point_H[num].Y=py+height+y-radius;
					point_G[num].X=px-y+radius;
					point_G[num].Y=py+height+x-radius;					
					num++;
				}
				num--;
				// 직선으로 이어지는 마지막 좌표 일치 작업.
				point_A[num].X=point_B[num-1].X;
				point_A[num].Y=point_B[num-1].Y;
				point_C[num].X=point_D[num-1].X;
				point_C[num].Y=point_D[num-1].Y;
				point_F[num].X=point_E[num-1].X;
				point_F[num].Y=point_E[num-1].Y;
				point_H[num].X=point_G[num-1].X;
				point_H[num].Y=point_G[num-1].Y;
				M_Graphics.DrawLines(myPenFrame, point_A);
				M_Graphics.DrawLines(myPenFrame, point_B);
				M_Graphics.DrawLines(myPenFrame, point_C);
				M_Graphics.DrawLines(myPenFrame, point_D);
				M_Graphics.DrawLines(myPenFrame, point_H);
				M_Graphics.DrawLines(myPenFrame, point_G);
				M_Graphics.DrawLines(myPenFrame, point_F);
				M_Graphics.DrawLines(myPenFrame, point_E);
				// 마지막
				M_Graphics.DrawLine(myPenFrame, px, py-1+radius, px, py+height+1-radius);
				M_Graphics.DrawLine(myPenFrame,px-1+radius, py+height, px+width+1-radius,py+height);
				M_Graphics.DrawLine(myPenFrame,px+width, py+height+1-radius, px+width, py-1+radius);
				M_Graphics.DrawLine(myPenFrame,px-1+radius,py, px+10+radius, py);
				M_Graphics.DrawLine(myPenFrame,px+10+radius+wordWidth+2,py,px+width+1-radius, py);
			}
			// Only the outer pass is drawn with flag true, so a 3D frame shows the caption once.
			// The text starts one pixel after the gap opens and is vertically centred on the top
			// line.
			if(flag==true && sCaption!="")
			{
				M_Graphics.DrawString(sCaption, this.Font, m_myTextBrush, px+radius+11, py-wordHeight/2);
			}
		}

		// Caption에 대한 부분.
		// OnPaint Method는 Property로 표현이 불가능하고 override해야만 한다.
		int _CaptionSpace;
		protected override void OnPaint(PaintEventArgs pe)
		{
			// Under Mono a Graphics keeps the size it was made at (1x1 in the constructor), so the
			// paint draws through the event's Graphics and puts the kept one back at the end.
			System.Drawing.Graphics M_Kept_Graphics = M_Graphics;
			M_Graphics = pe.Graphics;
			if((M_Back_PictureBox!=null && M_Back_PictureBox.Image!=null) || isImage==true)
			{
				if(isImage==false)
				{
					int X_gap;// 컨트롤이 해당 이미지를 포함할 경우.x방향
					int Y_gap;// 컨트롤이 해당 이미지를 포함할 경우.y방향
					// In the DrawImage call below, the first rectangle is the destination. The
					// whole image is drawn at minus the gap, so with this control at 30,40 and the
					// box at 10,10, image pixel 20,30 lands at this control's origin.
					Y_gap = this.Top-M_Back_PictureBox.Top;
					X_gap = this.Left-M_Back_PictureBox.Left;
					Rectangle DestRectangle=new Rectangle(0,0,M_Back_PictureBox.Image.Width,M_Back_PictureBox.Image.Height);
					Rectangle SrcRectangle=new Rectangle(-1*X_gap,-1*Y_gap,M_Back_PictureBox.Image.Width,M_Back_PictureBox.Image.Height);
					M_Graphics.DrawImage(M_Back_PictureBox.Image, SrcRectangle, DestRectangle, System.Drawing.GraphicsUnit.Pixel);
				}
				else
				{
					// The control takes the image's size on every paint, and the image is drawn
					// unscaled at the origin.
					this.Width=m_Image.Width;
					this.Height=m_Image.Height;
					M_Graphics.DrawImage(m_Image,0,0,new Rectangle(0,0,m_Image.Width,m_Image.Height), System.Drawing.GraphicsUnit.Pixel);
				}
			}
			else if(M_Back_PictureBox==null || M_Back_PictureBox.Image==null) 
			{
				if(isImage==false)
				{
					// Solids the background
					M_Graphics.Clear(this.BackColor);
				}
			}
			// The outer frame is inset 10 pixels on each side, and its top sits at 2 plus half the
			// caption height. For a 200 by 100 control with _CaptionSpace 14, it starts at 10,9,
			// with width 180 and height 81. The 3D inner pass is one pixel further in, two pixels
			// smaller and has a radius one less.
			switch(m_FrameStyle)
			{
				case FRAMESTYLES.Rectangle :
					DrawFrame(10,2+_CaptionSpace/2,this.Width-20,this.Height-(5+_CaptionSpace),0,this.Text,m_myFramPen1,true);
					break;
				case FRAMESTYLES.Rectangle3D :
					DrawFrame(10,2+_CaptionSpace/2,this.Width-20,this.Height-(5+_CaptionSpace),0,this.Text,m_myFramPen1,true);
					DrawFrame(11,3+_CaptionSpace/2,this.Width-22,this.Height-(7+_CaptionSpace),0,this.Text,m_myFramPen2,false);
					break;
				case FRAMESTYLES.RoundRectangle :
					DrawFrame(10,2+_CaptionSpace/2,this.Width-20,this.Height-(5+_CaptionSpace),m_RoundSize,this.Text,m_myFramPen1,true);
					break;
				case FRAMESTYLES.RoundRectangle3D :
					DrawFrame(10,2+_CaptionSpace/2,this.Width-20,this.Height-(5+_CaptionSpace),m_RoundSize,this.Text,m_myFramPen1,true);
					DrawFrame(11,3+_CaptionSpace/2,this.Width-22,this.Height-(7+_CaptionSpace),m_RoundSize-1,this.Text,m_myFramPen2,false);
					break;
				case FRAMESTYLES.None :
					break;				
			}
			M_Graphics = M_Kept_Graphics;
			base.OnPaint(pe);
		}
		
		/// <summary>
		/// With an empty body, nothing is erased before OnPaint, which does all the background
		/// filling.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Control에 존재하는 method다.
			// Paint background산을 해 주지만, OnPaint 구문 안에서 BackColor로 Clear()해 주고
			// 있기 때문에 표시해 주지 않아도 된다.
		}

		protected override void OnResize(System.EventArgs e)
		{
			// In DotNETMobile mode, the Graphics made in the constructor is kept for the control's
			// lifetime.
			if(M_Run_Mode!=LicenseGuard.LicenseChecker.ExtractResult.DotNETMobile)
			{
				if(M_Graphics!=null)
				{
					M_Graphics.Dispose(); // 화면을 한번 Release하고
					M_Graphics=null;
				}
				M_Graphics=this.CreateGraphics();
			}
			
			// _CaptionSpace is zero until the first resize. It is set to the height of the decoded
			// string in the current Font, whatever Text holds.
			_CaptionSpace = (int)M_Graphics.MeasureString(Licensing.ProtectedAssembly.DecodeString( 496), this.Font).Height;
			base.OnResize(e);
		}
		#endregion
	
		#region SmartGroupBox Property Text FrameStyle TextColor FrameLineColor1 FrameLineColor2, FrameLineThickness, RoundRadius
		/// <summary>
		/// Invalidate makes the new caption and its gap in the top line appear on the next paint.
		/// </summary>
		public override string Text
		{
			set 
			{
				base.Text = value;
				this.Invalidate();
			}	
			get
			{
				return base.Text;
			}
		}

		/// <summary>
		/// None skips the frame, but the background is still painted.
		/// </summary>
		public enum FRAMESTYLES {None, Rectangle, Rectangle3D, RoundRectangle, RoundRectangle3D};

		public FRAMESTYLES FrameStyle
		{
			set 
			{
				m_FrameStyle = value;
				this.Invalidate();
			}	
			get
			{
				return m_FrameStyle;
			}
		}

		public System.Drawing.Color TextColor
		{
			set
			{
				m_myTextBrush.Color = value;
				this.Invalidate();
			}
			get
			{
				return m_myTextBrush.Color;
			}
		}

		public System.Drawing.Color FrameLineColor1
		{
			set
			{
				m_myFramPen1.Color = value;
				this.Invalidate();
			}
			get
			{
				return m_myFramPen1.Color;
			}
		}
		
		public System.Drawing.Color FrameLineColor2
		{
			set
			{
				m_myFramPen2.Color = value;
				this.Invalidate();
			}
			get
			{
				return m_myFramPen2.Color;
			}
		}
	
		/// <summary>
		/// One width applies to both pens. The frame geometry in OnPaint does not change with
		/// thickness.
		/// </summary>
		public int FrameLineThickness
		{
			set
			{
				m_Thick = value;
				m_myFramPen1.Width = value;
				m_myFramPen2.Width = value;
				this.Invalidate();
			}
			get
			{
				return m_Thick;
			}
		}
		
		/// <summary>
		/// Values of 1 or less are ignored, and the previous radius stays. Rectangle styles never
		/// use this value, because they pass 0 to DrawFrame.
		/// </summary>
		public int RoundRadius
		{
			set
			{
				//Rectangle도 어차피 RoundRectangle 그리면서 그린다.
				if(value>1)	// value가 2이상인 경우
				{
					m_RoundSize = value;
					this.Invalidate();
				}
			}
			get
			{
				return m_RoundSize;
			}
		}
		#endregion	
		#endregion
	}

}
