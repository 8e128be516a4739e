/*
 * A custom-drawn radio button that paints its circle symbol or user-supplied images and its text,
 * optionally over the slice of a background image that lies behind it, so it appears to blend into
 * its surroundings. The background image comes from one of three sources: a PictureBox, a
 * SmartInnerForm or a SmartGroupBox. The flags set by the three setters make these sources
 * mutually exclusive. Painting has two paths chosen by eSmartOption: OnPaint draws onto the paint
 * Graphics, or changePicBackImage draws onto g1. Checking a button clears every sibling under the
 * same parent that has the same GroupID.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.ComponentModel;
using Licensing;
using CalnoRix.UserInterface;

namespace CalnoRix
{
	public class SmartRadioButton : Control , SuspendLayoutInitial , IImageSetter
	{
		private bool		istInitVisible;		// Designer(Init)때 Panel의 Visible을보여줄지 않보여줄지(true : 보여준다. , False : 보여주지 않는다.)

		public bool InitVisible
		{
			set{ istInitVisible = value;}
			get{ return istInitVisible; }
		}
		
		
		private PictureBox	picBack;			// 배경 PictureBox
		private SolidBrush	m_brush;			// 텍스트 색
		private SolidBrush	m_backBrush;
		private Font		m_font;
		private SolidBrush	clrRadioBack;		// RadioBtn 배경색
		private SolidBrush	clrRadioFor;		// RadioBtn 전경
		private SolidBrush	clrRadioCheck;		// 체크표시
		private Pen			earPen2;			// Radio전경 두께
		private Pen			earPen;				// Radio전경 두께

		private bool		isCheck;
		private Image		imageCheck;
		private Image		imageUnCheck;
		private Bitmap		imageCheckBit;
		private Bitmap		imageUnCheckBit;
		private Color		transParentColor;
		private Color		pixelColor;
		private Graphics	g1;
		private bool		setImageFlag;
		private LicenseGuard.LoadResult	eSmartOption;
		private bool		useBackPictureBox;
		private bool		useSmartInnerForm;
		private SmartInnerForm	smBack;
		private bool		usingSmartInnerForm;
		private bool		botBG;
		private SmartGroupBox	sgb1;

        public enum TextVerAlign { Top, Middle, Bottom };
        private TextVerAlign vAlign = TextVerAlign.Middle;

        public TextVerAlign TextVAlign
        {
            get
            {
                return vAlign;
            }
            set
            {
                vAlign = value;
                this.Invalidate();
            }
        }

		// 배경 PictrueBox
		public PictureBox BackPictureBox
		{
			get
			{
				return picBack; 
			}
			set
			{
				// This assignment is ignored while a SmartInnerForm or a SmartGroupBox background
				// is active. Assigning null clears useBackPictureBox, which lets the other two
				// setters work again.
				if(useSmartInnerForm != true)
				{
					if(usingSmartInnerForm == true)
						return;

					if(value == null)
					{
						useBackPictureBox = false;
						picBack = value;
						this.Invalidate();
					}
					else
					{
						useBackPictureBox = true;
						picBack			= value;
						if(value.Image != null)
						{
							this.Invalidate();
						}
					}
				}

			}
		}

		public SmartInnerForm		BackPictureBox1
		{
			set
			{
				// This is ignored while a PictureBox or SmartGroupBox background is active. The
				// form's BackImage is copied into picBack, and picBack is created first if it is
				// missing. Assigning null drops picBack and releases the lock. Exceptions are
				// swallowed.
				if(useBackPictureBox != true)
				{
					if(usingSmartInnerForm == true)
						return;

					smBack			= value;
					try
					{
						if(picBack == null)
							picBack	=	new System.Windows.Forms.PictureBox();

						if(smBack != null)
						{
							useSmartInnerForm = true;
							if(smBack.BackImage != null)
							{
								picBack.Image = smBack.BackImage;
								this.Invalidate();
							}
						}
						else
						{
							picBack	=	null;
							useSmartInnerForm = false;
						}
					}
					catch(Exception ex11)
					{
						ex11.ToString();
					}
				}
			}
			get
			{
				return smBack; 
			}
		}

		public SmartGroupBox	BackPictureBox2
		{
			get
			{
				return sgb1;
			}
			set
			{
				// This is ignored while a PictureBox or SmartInnerForm background is active. botBG
				// records whether the group box supplied its own image, which changes how the
				// paint offset is computed.
				if(useBackPictureBox != true)
				{
					if(useSmartInnerForm == true)
						return;

					sgb1				= value;
					try
					{
						if(picBack  == null)
							picBack	=	new System.Windows.Forms.PictureBox();

						if(sgb1 != null)
						{
							usingSmartInnerForm = true;
							if(sgb1.Image != null)
							{
								botBG						= true;
								picBack.Image				= sgb1.Image;
								this.Invalidate();
							}
							else
							{
								botBG						= false;
							}
						}
						else
						{
							picBack						= null;
							usingSmartInnerForm			= false;
						}
					}
					catch(Exception ex12)
					{
						ex12.ToString();
					}
				}
			}
		}

		public void UserNotSupported_SetImage(Image img)
		{
			// This only takes effect when a SmartGroupBox is the background source, because
			// picBack is otherwise not guaranteed to exist.
			if(usingSmartInnerForm)
			{
				picBack.Image = img;
				botBG = true;
			}
		}

		private bool	bBG;
		public bool Shadow
		{
			get
			{
				return bBG;
			}
			set
			{
				bBG = value;
				this.Invalidate();
			}
		}

		private int groupID;

		public int GroupID
		{
			get { return groupID; }
			set { groupID = value;}
		}


		public override string Text
		{
			get
			{ 
				return base.Text;
			}
			set
			{
				base.Text = value;
				// Text is redrawn through changePicBackImage rather than by invalidating the
				// control.
				changePicBackImage();
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				this.Invalidate();
			}
		}

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor      = value;
				// The text brush is kept in step with ForeColor because every DrawString call uses
				// m_brush rather than ForeColor.
				m_brush.Color		= ForeColor;
				this.Invalidate();
			}
		}

		/// <summary>
		/// RadioButton의 배경색
		/// </summary>
		public Color RadioBackColor
		{
			get
			{
				return clrRadioBack.Color;
			}
			set
			{
				clrRadioBack.Color = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// This clamps a channel value into 0..255. For example, 300 becomes 255 and -70 becomes 0.
		/// </summary>
		private	int	CheckColorValue(int val)
		{
			if(val <= 255)
			{
				if(val >= 0)
				{
					return val;
				}
				else
				{
					return 0;
				}
			}
			return 255;
		}

		/// <summary>
		/// RadioButton 전경색
		/// </summary>
		public Color RadioForeColor
		{
			get
			{
				return clrRadioFor.Color;
			}
			set
			{
				clrRadioFor.Color		= value;
				earPen2.Color			= value;
				// The inner outline pen is the fore color darkened by 120 per channel. For
				// example, R=200 gives 80, and R=50 gives -70, which is clamped to 0.
				int rc					= CheckColorValue(clrRadioFor.Color.R - 120);
				int gc					= CheckColorValue(clrRadioFor.Color.G - 120);
				int bc					= CheckColorValue(clrRadioFor.Color.B - 120);
				earPen.Color			= Color.FromArgb(rc, gc, bc);
				this.Invalidate();
			}
		}

		/// <summary>
		/// RadioButton 체크색
		/// </summary>
		public Color RadioCheckColor
		{
			get
			{
				return clrRadioCheck.Color;
			}
			set
			{
				clrRadioCheck.Color = value;
				this.Invalidate();
			}
		}
		
		private   int	nRadioSymbolSize;

		public	int RadioSymbolSize
		{
			get
			{
				return nRadioSymbolSize;
			}
			set
			{
				// Values below 14 are silently ignored. DrawRadio also never draws the symbol
				// smaller than 14 pixels.
				if(value >= 14)
				{
					nRadioSymbolSize = value;
					this.Invalidate();
				}
			}

		}

		bool	outPut = false;

		public bool OutputOnly
		{
			get { return outPut; }
			set
			{
				outPut = value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		/// <summary>
		/// When eSmartOption is not Licensed, every click first shows a modal message box, and only
		/// then does base.OnClick raise Click.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if(eSmartOption != LicenseGuard.LoadResult.Licensed)
			{
				MessageBox.Show("Sample CalnoRix www.vendor.example");
			}
			base.OnClick(e);
		}

		/// <summary>
		/// The body is left empty so the default background erase is skipped. OnPaint fills or
		/// images the whole surface itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pe)
		{
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			// The parent type is checked on every paint. Inside a SmartGroupBox, the background
			// offset is computed differently below.
			if(Parent.GetType() == typeof(SmartGroupBox))
			{
				setImageFlag = true;
			}
			else
			{
				setImageFlag	= false;
			}

			// On the Licensed path, drawing goes through changePicBackImage on g1, and the rest of
			// OnPaint is skipped.
			if(eSmartOption == LicenseGuard.LoadResult.Licensed)
			{
				changePicBackImage();
				return;
			}

			float		txtX = 0, txtY = 0;
			int			i;
			int			imgTop = 0;
			SizeF		txtSize = pe.Graphics.MeasureString(Text,Font);
			txtX	= imgTop;

			switch (vAlign)
			{
				case TextVerAlign.Top:
					txtY	= 0;
					break;
				case TextVerAlign.Middle:
					// Middle centers the text vertically. For example, with Height 20 and a text
					// height of 13, txtY is 3.5, which is drawn at 3.
					txtY	= (this.Height - txtSize.Height) / 2;
					break;
				case TextVerAlign.Bottom:
					txtY	= this.Height - txtSize.Height + imgTop + 1;
					break;
			}

			// i is the top of the symbol, centered vertically. For example, (20 - 14) / 2 gives 3.
			i	= (this.Height - nRadioSymbolSize) / 2;

			try
			{
				if(picBack.Image != null)
				{
					int				y,x;
					Rectangle		rp, rs;

					if(setImageFlag == false)
					{
						// The image is drawn shifted by the control's position relative to the
						// picture box, so the pixels under this control line up. For example, a
						// control at (30,40) over a box at (10,10) draws the image at (-20,-30).
						y	= this.Top  - picBack.Top;
						x	= this.Left - picBack.Left;
					}
					else
					{
						if(botBG == false)
						{
							// When the group box has no image of its own, the background belongs
							// to the group box's container. The group box's own position is
							// therefore added to this control's position.
							y	= this.Top + this.Parent.Top;
							x	= this.Left + this.Parent.Left;
						}
						else
						{
							y	= this.Top;
							x	= this.Left;
						}
					}

					rp	= new Rectangle(0, 0, picBack.Image.Width, picBack.Image.Height);
					rs	= new Rectangle(-x, -y, picBack.Image.Width, picBack.Image.Height);

					pe.Graphics.DrawImage(picBack.Image, rs,rp , GraphicsUnit.Pixel);
					// The text starts 5 pixels right of the symbol. For example, a 14-pixel symbol
					// puts the text at x=19.
					pe.Graphics.DrawString(Text, this.Font, m_brush, (int)txtX + 5 + nRadioSymbolSize, (int)txtY);
				}
				else
				{
					pe.Graphics.Clear(BackColor);
					pe.Graphics.DrawString(Text, this.Font, m_brush, (int)txtX + 5 + nRadioSymbolSize, (int)txtY);
				}
			}
			catch(Exception ex12)
			{
				pe.Graphics.Clear(BackColor);
				pe.Graphics.DrawString(Text, this.Font, m_brush, (int)txtX + 5 + nRadioSymbolSize, (int)txtY);
				ex12.ToString();
			}
			DrawRadio(pe.Graphics, (int)txtX, (int)i, nRadioSymbolSize, isCheck);

		}
		/// <summary>
		/// img is the checked state. A custom image for that state is drawn at its own size,
		/// ignoring size, and the method returns early. In that case the shadow, pens and check dot
		/// are not used.
		/// </summary>
		private void DrawRadio(Graphics e, int x, int y, int size, bool img)
		{
			if(img)
			{
				if(ImageCheckRadioButton != null)
				{
					ImageAttributes		imgAttr;
					imgAttr				= new ImageAttributes();
					// The checked image's top-left pixel color, sampled in the
					// ImageCheckRadioButton setter, is keyed out as transparent.
					imgAttr.SetColorKey(transParentColor, transParentColor);
					e.DrawImage(ImageCheckRadioButton, new Rectangle(x, y, ImageCheckRadioButton.Width, ImageCheckRadioButton.Height), 0, 0, ImageCheckRadioButton.Width, ImageCheckRadioButton.Height, GraphicsUnit.Pixel, imgAttr);
					imgAttr.Dispose();
					return;
				}
			}
			else
			{
				if(ImageUnCheckRadioButton != null)
				{
					ImageAttributes		imgAttr1						= new ImageAttributes();
					imgAttr1.SetColorKey(pixelColor, pixelColor);
					e.DrawImage(ImageUnCheckRadioButton, new Rectangle(x, y, ImageUnCheckRadioButton.Width, ImageUnCheckRadioButton.Height), 0,0, ImageUnCheckRadioButton.Width, ImageUnCheckRadioButton.Height, GraphicsUnit.Pixel, imgAttr1);
					imgAttr1.Dispose();
					return;
				}
			}

			if(size <= 14)
			{
				size	= 14;
			}

			e.FillEllipse(clrRadioBack, x, y, size, size);		
		
			// Two offset ellipses in the darker pen give a thin inner edge. With Shadow on, two
			// more offsets thicken it.
			e.DrawEllipse(earPen, x, y + 1, size, size - 1);
			e.DrawEllipse(earPen, x + 1, y, size - 1, size);

			if(bBG == true)
			{
				e.DrawEllipse(earPen, x, y + 2, size, size - 2);
				e.DrawEllipse(earPen, x + 2, y, size - 2, size);
			}
				
			e.DrawEllipse(earPen2, x, y, size, size);
			
			if (img == false)
				return;
			// The check dot is inset. At size 14, this gives an 8-pixel dot inset by 3, or a
			// 5-pixel dot inset by 5 with Shadow on.
			if(bBG == true)
				e.FillEllipse(clrRadioCheck, x + 5, y + 5, size - 9, size - 9);
			else
				e.FillEllipse(clrRadioCheck, x + 3, y + 3, size - 6, size - 6);
		}

		/// <summary>
		/// Control의 배경에 이미지를 그려준다.
		/// </summary>
		private void changePicBackImage()
		{
            float txtX, txtY;
			int y, x, i;
			float imgBack = 0;  //정확히는 라벨의 상단 여백 값.
			Rectangle rp, rs;

			txtY = 0;
			SizeF  txtSize = g1.MeasureString(Text, Font);

			txtX = imgBack;

			switch (vAlign)
			{
				case TextVerAlign.Top:
					txtY = 0;
					break;
				case TextVerAlign.Middle:
					txtY = (this.Height - txtSize.Height) / 2;
					break;
				case TextVerAlign.Bottom:
					txtY = this.Height - txtSize.Height + imgBack + 1;
					break;
			}
			i = (this.Height - nRadioSymbolSize) / 2;

			if (picBack == null || picBack.Image == null)
			{
				g1.Clear(BackColor);
				g1.DrawString(Text, this.Font, m_brush, (int)txtX + 5 + nRadioSymbolSize, (int)txtY);
			}
			else
			{
				if(setImageFlag == false)
				{
					y		= this.Top  - picBack.Top;
					x		= this.Left - picBack.Left;
				}
				else
				{
					if(botBG == false)
					{
						y		= this.Top + this.Parent.Top;
						x		= this.Left + this.Parent.Left;
					}
					else
					{
						y		= this.Top;
						x		= this.Left;
					}
				}

				rp	= new Rectangle(0, 0, picBack.Image.Width, picBack.Image.Height);
				rs	= new Rectangle(-x, -y, picBack.Image.Width, picBack.Image.Height);


				g1.DrawImage(picBack.Image, rs,rp , GraphicsUnit.Pixel);
				g1.DrawString(Text, Font, m_brush, (int)txtX + 5 + nRadioSymbolSize, (int)txtY);
			}
			DrawRadio(g1, (int)txtX, i, nRadioSymbolSize, isCheck);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// When OutputOnly is set, the user cannot check the button, and base.OnMouseDown is
			// not called, so MouseDown is not raised.
			if(outPut)
			{
				return;
			}

			Checked = true;
			changePicBackImage();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// 현재 RadioButton이 체크 되었는지를 나타내는 값
		/// </summary>
		public bool Checked
		{
			get
			{
				return isCheck;
			}
			set
			{
				// Siblings are cleared before isCheck is set. Each sibling is cleared by setting
				// its Checked to false, and that path does not call uncheckAll again.
				if(value)
				{
					uncheckAll(this);
				}
				isCheck = value;
				if(eSmartOption == LicenseGuard.LoadResult.Licensed)
				{
					changePicBackImage();
				}
				else
				{
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// 체크 되었을 때의 이미지
		/// </summary>
		public Image ImageCheckRadioButton
		{
			get
			{
				return imageCheck;
			}
			set
			{
				imageCheck = value;
				// The previous bitmap copy is disposed before being replaced. The copy is used
				// only to sample the top-left pixel as the transparency key.
				if(imageCheckBit != null)
					imageCheckBit.Dispose();
				if(imageCheck != null)
				{
					imageCheckBit		= new Bitmap(imageCheck);
					transParentColor	= imageCheckBit.GetPixel(0, 0);
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// 체크되지 않았을 때의 이미지
		/// </summary>
		public Image ImageUnCheckRadioButton
		{
			get
			{
				return imageUnCheck;
			}
			set
			{
				imageUnCheck	= value;
				if(imageUnCheckBit != null)
					imageUnCheckBit.Dispose();
				if(imageUnCheck != null)
				{
					imageUnCheckBit	= new Bitmap(imageUnCheck);
					pixelColor		= imageUnCheckBit.GetPixel(0, 0);
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Only direct children of the same Parent are scanned. Buttons with the same GroupID under
		/// a different parent are unaffected.
		/// </summary>
		private void uncheckAll(SmartRadioButton rb)
		{
			Control			ct;
			int				i;
			int				ccnt;
			
			try
			{
				// A button with no parent throws here. The exception is caught, and nothing is
				// unchecked.
				ccnt			= rb.Parent.Controls.Count;
			}
			catch(System.NullReferenceException)
			{
				return;
			}
			
			for(i = 0 ; i < ccnt ; i++)
			{
				ct		= rb.Parent.Controls[i];
				if(!(ct is SmartRadioButton))
					continue;
				if(((SmartRadioButton)ct).GroupID == rb.GroupID)
				{
					if((rb != ct) && ((SmartRadioButton)ct).Checked)
					{
						((SmartRadioButton)ct).Checked = false;
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Only the designer container is disposed here. The brushes, pens, bitmaps and g1
				// are not released by this method.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components					= new System.ComponentModel.Container();
		}
		#endregion
	}
}
