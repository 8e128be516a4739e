/*
 * Draws a text label for Windows CE forms that can paint the part of a background image lying
 * behind it, taken from a picture box, an inner form or a group box. Three setters choose the
 * image source and lock each other out through flags, and the chosen image always ends up in
 * m_picImgBack. Painting takes one of two paths. When m_releaseInfo is Version3, OnResize keeps an
 * off-screen bitmap with its Graphics, and ReDraw composes into them before copying the result to
 * mDC; otherwise OnPaint draws straight onto the paint Graphics. Both paths align the text,
 * optionally wrap it through OutTextXY and WrapText, and draw the border last.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Imaging;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using Licensing;
using CalnoRix.UserInterface;


namespace CalnoRix
{
	/// <summary>
	/// SmartLabel에 대한 요약 설명입니다.
	/// </summary>
	public class SmartLabel : Control, SuspendLayoutInitial, IImageSetter
	{
        /// <summary>
        /// P/Invoke declarations into coredll.dll, the core system library on Windows CE.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, 
                                int xDest, int yDest, int wDest, int hDest, 
                                IntPtr hdcSrc, int xSrc, int ySrc, uint rop);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);    

		#region --- Properties ---

        public bool InitVisible
        {
            get { return m_bInitVisible; }
            set { m_bInitVisible = value; }
        }
  
        /// <summary>
        /// Finalizer that releases the off-screen bitmap, its Graphics and mDC when Dispose was not
        /// called; each is nulled so a second release is skipped.
        /// </summary>
        ~SmartLabel()
        {
            if (this.bmpPaint != null)
            {
                bmpPaint.Dispose();
                bmpPaint = null;
            }

            if (this.g != null)
            {
                this.g.Dispose();

                g = null;
            }

            if (this.mDC != null)
            {
                this.mDC.Dispose();

                mDC = null;
            }
        }

		/// <summary>
		/// Setting either alignment repaints at once; OnPaint and ReDraw read these values on every
		/// draw.
		/// </summary>
		public TextVerAlign TextVAlign
		{
			get	{ return this.m_textVerticalAlign; }
			set	{ this.m_textVerticalAlign = value; Invalidate(); }
		}

		public TextHorAlign TextHAlign
		{
			get { return this.m_textHorizontalAlign; }
			set	{ this.m_textHorizontalAlign = value; Invalidate(); }
		}

        /// <summary>
        /// Sets the label's own picture box as the image source. It is ignored while an inner form
        /// or group box supplies the image, and a non-null value turns on m_isLabelImageOn, which
        /// in turn blocks the other two setters.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return m_picImgBack;
            }
            set
            {
                if (m_isSmartForm == true)
                    return;

                if (m_isGroupImageOn == true)
                    return;

                if (value != null)
                    m_isLabelImageOn = true;
                else
                    m_isLabelImageOn = false;

                m_picImgBack = value;

                Invalidate();
            }
        }

        /// <summary>
        /// Uses an inner form's BackImage as the background. It is ignored in label-image or
        /// group-image mode. A placeholder PictureBox is created to hold the copied image, so the
        /// paint code can always read m_picImgBack.Image. Passing null drops the placeholder and
        /// leaves smart-form mode, which unblocks BackPictureBox again.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return m_picImgBack1;
            }
            set
            {
                if (m_isLabelImageOn == true)
                    return;

                if (m_isGroupImageOn == true)
                    return;

                m_picImgBack1 = value;

                try
                {
                    if (m_picImgBack == null)
                        m_picImgBack = new PictureBox();

                    if (m_picImgBack1 != null)
                    {
                        m_isSmartForm = true;
                        
                        if (m_picImgBack1.BackImage != null)
                        {
                            m_picImgBack.Image = m_picImgBack1.BackImage;

                            Invalidate();
                        }
                    }
                    else
                    {
                        m_picImgBack = null;
                        m_isSmartForm = false;
                    }
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }

            }
        }

        /// <summary>
        /// Uses a group box's Image as the background, ignored in label-image or smart-form mode.
        /// m_isFormImageOn records whether the group box had an image, and that choice changes how
        /// paint offsets are computed when the label sits inside the group box. Passing null clears
        /// the placeholder and leaves group-image mode.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return m_picImgBack2;
            }
            set
            {
                if (m_isLabelImageOn == true)
                    return;

                if (m_isSmartForm == true)
                    return;

                m_picImgBack2 = value;

                try
                {
                    if (m_picImgBack == null)
                        m_picImgBack = new PictureBox();

                    if (m_picImgBack2 != null)
                    {
                        m_isGroupImageOn = true;

                        if (m_picImgBack2.Image != null)
                        {
                            m_isFormImageOn = true;
                            m_picImgBack.Image = m_picImgBack2.Image;
                            Invalidate();
                        }
                        else
                            m_isFormImageOn = false;
                    }
                    else
                    {
                        m_picImgBack = null;
                        m_isGroupImageOn = false;
                    }
                    
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }

            }
        }

        /// <summary>
        /// Replaces the background image only in group-image mode, and marks m_isFormImageOn so
        /// that later paints offset the image by the label's own position alone.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (m_isGroupImageOn)
            {
                m_picImgBack.Image = img;
                m_isFormImageOn = true;
            }
        }

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				this.Invalidate();
			}
		}

		public override System.Drawing.Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Also updates m_textForeBrush, because all text drawing uses that brush rather than
		/// reading ForeColor.
		/// </summary>
		public override System.Drawing.Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				base.ForeColor = value;
				m_textForeBrush.Color = this.ForeColor;
				this.Invalidate();
			}
		}

		public BorderStyle BorderStyle
		{
			get { return this.m_borderStyle; }
			set
			{
				this.m_borderStyle = value;
				this.Invalidate();
			}
		}

		public Color BorderColor
		{
			get { return this.m_borderColor; }
			set
			{
				this.m_borderColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Outside Version3 mode every click first shows a message box, then raises the normal
		/// Click event.
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
            if (this.m_releaseInfo != LicenseGuard.LoadResult.Version3)
            {
                MessageBox.Show("Example CalnoRix www.vendor.example");
            }
            
			base.OnClick(e);
		}

		/// <summary>
		/// In Version3 mode the off-screen bitmap and its Graphics are rebuilt at the new size,
		/// because ReDraw draws into g and copies bmpPaint. The old ones are disposed first so each
		/// resize does not leak a bitmap.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (m_releaseInfo == LicenseGuard.LoadResult.Version3)
			{
				if (bmpPaint != null)
				{
					bmpPaint.Dispose();
					bmpPaint = null;
				}
				if (g != null)
				{
					g.Dispose();
					g = null;
				}

				bmpPaint = new Bitmap(base.Width, base.Height);

				g = Graphics.FromImage(bmpPaint);
			}
			base.OnResize(e);
		}

		/// <summary>
		/// Left empty so that no default background erase runs before OnPaint; OnPaint and ReDraw
		/// fill the whole surface themselves.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pe)
		{
		}

		/// <summary>
		/// The type check is exact, so only a parent whose type is SmartGroupBox itself switches to
		/// group-box offsets; a class derived from it does not.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (this.Parent.GetType() == typeof(SmartGroupBox))
			{//4.20 그룹박스에 콘트롤이 들어있으면..
				m_isInGroupBox = true;
			}
			else
			{
				m_isInGroupBox = false;
			}

			// In Version3 mode, drawing is handed to ReDraw, which uses the off-screen bitmap
			// instead of pe.Graphics.
			if (m_releaseInfo == LicenseGuard.LoadResult.Version3)
			{
				ReDraw();
				return;
			}

			//중앙 정렬
			float x = 0;
			float y = 0;
			int px = 0;
			SizeF strSize = pe.Graphics.MeasureString(this.Text, this.Font);
			// Aligns the measured text inside the control. Example: Width 100 and text width 40
			// give x 0 for Left, 30 for Middle and 60 for Right.
			switch (this.m_textHorizontalAlign)
			{
				case TextHorAlign.Left:
					x = px;
					break;
				case TextHorAlign.Middle:
					x = (base.Width - strSize.Width) / 2;
					break;
				case TextHorAlign.Right:
					x = this.Width - strSize.Width - px;
					break;
			}

			// Example: Height 20 and text height 14 give y 0 for Top, 3 for Middle and 7 for
			// Bottom, the extra 1 coming from the formula.
			switch (this.m_textVerticalAlign)
			{
				case TextVerAlign.Top:
					y = 0;
					break;
				case TextVerAlign.Middle:
					y = (base.Height - strSize.Height) / 2;
					break;
				case TextVerAlign.Bottom:
					y = base.Height - strSize.Height + px + 1;
					break;
			}

			try
			{
                // Without an image the control is cleared to BackColor; otherwise part of the
                // image is drawn in its place.
                if (m_picImgBack.Image == null)
                {
					pe.Graphics.Clear(this.BackColor);
					if (this.m_isWordWrap == false)
						pe.Graphics.DrawString(this.Text, this.Font, this.m_textForeBrush, (int)x, (int)y);
					else
						OutTextXY(Text, Font, m_textForeBrush, (int)x, (int)y, this.Width, pe.Graphics);
                }
                else
                {
					System.Drawing.Rectangle destRectangle;
					int xOffset, yOffset;

					// The offset is where the label sits relative to the image origin. Outside a
					// group box it is the label position minus the picture box position; inside
					// one it is the label plus parent position, or the label position alone when
					// the group box supplied its own image.
					if (m_isInGroupBox == false)
					{
						yOffset = base.Top - m_picImgBack.Top;
						xOffset = base.Left - m_picImgBack.Left;
					}
					else
					{
						if (this.m_isFormImageOn == false)
						{
							yOffset = base.Top + base.Parent.Top;//4.20
							xOffset = base.Left + base.Parent.Left;//4.20 이미지 가운데 정렬
						}
						else
						{
							yOffset = base.Top;//3.XX호환 이미지 왼쪽 정렬 
							xOffset = base.Left;//3.XX호환  이미지 왼쪽 정렬 
						}
					}

					// DrawImage takes the destination first, so sr is the destination here. The
					// whole image is drawn shifted by minus the offset. Example: label at (30,20)
					// and picture box at (10,5) give offset (20,15), so image pixel (20,15) lands
					// at the label's (0,0).
					destRectangle = new System.Drawing.Rectangle(0, 0, this.m_picImgBack.Image.Width, this.m_picImgBack.Image.Height);
					System.Drawing.Rectangle sr = new System.Drawing.Rectangle(-xOffset, -yOffset, this.m_picImgBack.Image.Width, this.m_picImgBack.Image.Height);
					pe.Graphics.DrawImage(this.m_picImgBack.Image, sr, destRectangle, GraphicsUnit.Pixel);

					if (this.m_isWordWrap == false)
						pe.Graphics.DrawString(this.Text, this.Font, this.m_textForeBrush, (int)x, (int)y);
					else
						OutTextXY(Text, this.Font, m_textForeBrush, (int)x, (int)y, this.Width, pe.Graphics);
                }

				// The border is drawn after the text so it stays on top; Fixed3D draws the same
				// pen rectangle over ClientRectangle.
				m_silverBorderPen.Color = this.m_borderColor;
				switch (this.m_borderStyle)
				{
					case BorderStyle.None:
						px = 0;
						break;
					case BorderStyle.FixedSingle:
						pe.Graphics.DrawRectangle(m_silverBorderPen, 0, 0, this.Width - 1, this.Height - 1);
						px = 2;
						break;
					case BorderStyle.Fixed3D:
						pe.Graphics.DrawRectangle(m_silverBorderPen, this.ClientRectangle);
						px = 2;
						break;
				}
			}
			catch (Exception exception)
			{
				pe.Graphics.Clear(this.BackColor);
				if (this.m_isWordWrap == false)
				{ // 월 6.21 ERROR -> boundary 0,0 label 마지막 값
					pe.Graphics.DrawString(this.Text, this.Font, this.m_textForeBrush, (int)x, (int)y);
				}
				else
				{
					OutTextXY(Text, this.Font, m_textForeBrush, (int)x, (int)y, this.Width, pe.Graphics);
				}
				exception.ToString();
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Renders the whole label into bmpPaint through g, then copies the bitmap onto mDC in one
		/// DrawImage call. g and bmpPaint must already exist, which OnResize ensures in Version3
		/// mode.
		/// </summary>
		public void ReDraw()
		{
			float x = 0;
			float y = 0;
			int rx = 0;
			SizeF strSize;
			TextVerAlign textVerticalAlign;

			x = 0;
			rx = 0;
			strSize = g.MeasureString(this.Text, this.Font);
			TextHorAlign horizontal = m_textHorizontalAlign;
			switch (horizontal)
			{
				case TextHorAlign.Left:
					x = rx;
					break;
				case TextHorAlign.Middle:
					x = (base.Width - strSize.Width) / 2;
					break;
				case TextHorAlign.Right:
					x = this.Width - strSize.Width - rx;
					break;
			}

			textVerticalAlign = this.m_textVerticalAlign;
			switch (textVerticalAlign)
			{
				case TextVerAlign.Top:
					y = 0;
					break;
				case TextVerAlign.Middle:
					y = (base.Height - strSize.Height) / 2;
					break;
				case TextVerAlign.Bottom:
					y = base.Height - strSize.Height + rx + 1;
					break;
			}

			// Unlike OnPaint, this path checks m_picImgBack for null before reading its image.
			// Otherwise it uses the same offset rules and draws the image in the same shifted way.
			if (this.m_picImgBack != null && this.m_picImgBack.Image != null)
			{
				int xOffset;
				int yOffset;

				if (m_isInGroupBox == false)
				{
					yOffset = base.Top - m_picImgBack.Top;
					xOffset = base.Left - m_picImgBack.Left;
				}
				else
				{
					if (m_isFormImageOn == false)
					{
						yOffset = base.Top + base.Parent.Top;//4.20
						xOffset = base.Left + base.Parent.Left;//4.20 이미지 가운데 정렬
					}
					else
					{
						yOffset = base.Top;//3.XX호환 이미지 왼쪽 정렬 
						xOffset = base.Left;//3.XX호환  이미지 왼쪽 정렬 
					}
				}
				Rectangle dest = new Rectangle(0, 0, m_picImgBack.Image.Width, m_picImgBack.Image.Height);//투명 배경화면과 이미지 크기를 맞춰준다.

				Rectangle sr = new Rectangle(-xOffset, -yOffset, m_picImgBack.Image.Width, m_picImgBack.Image.Height);
				g.DrawImage(m_picImgBack.Image, sr, dest, GraphicsUnit.Pixel);//라벨에 이미지 그리기

				if (m_isWordWrap == false)
				{
					g.DrawString(this.Text, this.Font, m_textForeBrush, (int)x, (int)y);
				}
				else
				{
					OutTextXY(Text, Font, m_textForeBrush, (int)x, (int)y, this.Width, g);
				}
			}
			else
			{
				g.Clear(this.BackColor);
				if (m_isWordWrap == false)
				{
					g.DrawString(this.Text, this.Font, m_textForeBrush, (int)x, (int)y);
				}
				else
				{
					OutTextXY(Text, Font, m_textForeBrush, (int)x, (int)y, this.Width, g);
				}
			}

			// The border is drawn into the bitmap before the copy, so it appears in the same
			// single transfer to mDC.
			m_silverBorderPen.Color = this.m_borderColor;
			switch (this.m_borderStyle)
			{
				case BorderStyle.None:
					rx = 0;
					break;

				case BorderStyle.FixedSingle:
					g.DrawRectangle(m_silverBorderPen, 0, 0, this.Width - 1, this.Height - 1);
					rx = 2;
					break;

				case BorderStyle.Fixed3D:
					g.DrawRectangle(m_silverBorderPen, this.ClientRectangle);
					rx = 2;
					break;
			}

			this.mDC.DrawImage(bmpPaint, 0, 0);
		}

		/// <summary>
		/// Breaks text into lines by measuring the growing line one character at a time. A newline
		/// ends a line and stays in it. Once the measured width reaches aSize, the line is closed
		/// with the character that reached the limit. Example: with aSize 50 and characters 10
		/// pixels wide, "abcdef" gives "abcde" and "f". Null input returns null, and an empty
		/// string gives one empty line.
		/// </summary>
		private string[] WrapText(string aStr, int aSize, Font aFont, Graphics aGraphic)
		{
			// aStr   : wide character Text
			// aSize  : 右趣狼 産扁
			// aFont  : 免仿且 font
			// aGraph : font 免仿且 disk

			List<string> tResult = new List<string>(); //List 距 埔歹 Type mismatch 己傍
			string tSub = "";

			if (aStr == null) return null;

			for (int i = 0; i < aStr.Length; i++)
			{
				tSub = tSub + aStr[i];

				if (aStr[i] == '\n')
				{
					tResult.Add(tSub);
					tSub = "";
					continue;
				}

				SizeF tExtent = aGraphic.MeasureString(tSub, aFont);
				if (tExtent.Width >= aSize)
				{
					tResult.Add(tSub);
					tSub = "";
				}
			}

			// Any remainder becomes the last line. When no line was produced at all, even an empty
			// remainder is kept, so the result has at least one entry.
			if (tResult.Count == 0)
			{
				tResult.Add(tSub);
			}
			else if (tSub != "")
			{
				tResult.Add(tSub);
			}

			return tResult.ToArray();
		}

		/// <summary>
		/// Draws wrapped text from (aX, aY) downward. The width of "0" is subtracted from aWidth as
		/// a margin before wrapping. The line height is measured from the first character only, and
		/// each further line moves down by that height plus LineSpacing. Example: height 14 and
		/// LineSpacing 2 place lines at aY, aY+16 and aY+32. Empty text returns before Substring(0,
		/// 1) is reached.
		/// </summary>
		private void OutTextXY(string aStr, Font aFont, Brush aBrush, float aX, float aY, int aWidth, Graphics aGraph)
		{
			if (aStr == "")
				return;

			float tLineheight = 0;
			float tAccLineheight = 0;

			int tFWdith = 0;
			SizeF tfSizef = aGraph.MeasureString("0", aFont);
			tFWdith = (int)tfSizef.Width;

			tfSizef = aGraph.MeasureString(aStr.Substring(0, 1), aFont);
			tLineheight = tfSizef.Height;

			string[] tSA = null;

			tSA = WrapText(aStr, aWidth - (int)tFWdith, aFont, aGraph);
			for (int i = 0; i < tSA.Length; i++)
			{
				string tStr = tSA[i];
				aGraph.DrawString(tStr, aFont, aBrush, aX, aY + tAccLineheight);
				tAccLineheight += (tLineheight + LineSpacing);
			}
		}

		public bool Wordwrap
		{
			get { return m_isWordWrap; }
			set
			{
				m_isWordWrap = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Extra vertical gap in pixels added after each wrapped line in OutTextXY; it may be
		/// fractional.
		/// </summary>
		public float LineSpacing
		{
			get { return m_lineSpacing; }
			set
			{
				m_lineSpacing = value;
				Invalidate();
			}
		}

		/// <summary>
		/// When disabled, a double click is turned into OnClick, so it acts like a single click,
		/// including its message box.
		/// </summary>
		public void SetDoubleClickEnable(bool bEnable)
		{
			m_bDoubleClickEnable = bEnable;
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if (m_bDoubleClickEnable == false)
			{
				OnClick(e);
				return;
			}
			base.OnDoubleClick(e);
		}
        #endregion


        /// <summary>
        /// Releases the drawing surfaces, then the brushes, pen and font that the field
        /// initializers created.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mComponents != null)
                    mComponents.Dispose();

                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
                if (bmpPaint != null)
                {
                    bmpPaint.Dispose();
                    bmpPaint = null;
                }
                if (mDC != null)
                {
                    mDC.Dispose();
                    mDC = null;
                }
                m_textForeBrush.Dispose();
                m_textEmptyBrush.Dispose();
                m_silverBorderPen.Dispose();
                m_fntTextFont.Dispose();
            }

            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		public enum TextHorAlign
		{
			Left = 0,
			Middle = 1,
			Right = 2,
		}

		public enum TextVerAlign
		{
			Top = 0,
			Middle = 1,
			Bottom = 2,
		}

		#region --- Member Variables ---

		/// <summary>
		/// Holds whichever background image the three BackPictureBox setters chose; it is null when
		/// no source is set.
		/// </summary>
		private PictureBox m_picImgBack = null;
		private SolidBrush m_textForeBrush = new SolidBrush(SystemColors.ControlText);
		private SolidBrush m_textEmptyBrush = new SolidBrush(SystemColors.ControlText);
		private TextVerAlign m_textVerticalAlign = TextVerAlign.Middle;
		private TextHorAlign m_textHorizontalAlign = TextHorAlign.Left;
		private BorderStyle m_borderStyle = BorderStyle.None;
		private Color m_borderColor = Color.Black;
		private Font m_fntTextFont = new Font("Tahoma", 9F, FontStyle.Regular);

		private Pen m_silverBorderPen = new Pen(Color.DodgerBlue, 1f);
		/// <summary>
		/// mDC is the surface ReDraw copies onto; g draws into bmpPaint off screen so the label
		/// appears in one step.
		/// </summary>
		private Graphics mDC = null;        // From here, a graphics class to draw Control
		private Graphics g = null;          // plus graphics class to temporary draw for protection of blink
		private Bitmap bmpPaint = null;      // Bitmap which state Control picture

		/// <summary>
		/// Recomputed on every OnPaint from the parent's type, and read by both drawing paths to
		/// choose the offset rule.
		/// </summary>
		private bool m_isInGroupBox = false; //4.20
		private bool m_isLabelImageOn = false;  //스마트공장 5월 18일
		private bool m_bInitVisible = true;
        private bool m_isWordWrap = false;

		/// <summary>
		/// Compared against Version3 to choose between ReDraw and direct painting, and to decide
		/// whether clicks show a message box.
		/// </summary>
		private LicenseGuard.LoadResult m_releaseInfo = LicenseGuard.LoadResult.Version1;

        private SmartInnerForm m_picImgBack1 = null;	//8.05 이미지 포인트 생성
        private SmartGroupBox m_picImgBack2 = null;	//스마트그룹박스 백이미지
        /// <summary>
        /// m_isSmartForm, m_isGroupImageOn and m_isLabelImageOn mark which setter owns the
        /// background. Each setter returns early while another one's flag is set.
        /// </summary>
        private bool m_isSmartForm = false;		//묶임 문제에 대비한 플레그
        private bool m_isGroupImageOn = false;  //스마트 그룹박스의 이미지
        /// <summary>
        /// Inside a group box, true offsets the image by the label's own position only; false also
        /// adds the parent's position.
        /// </summary>
        private bool m_isFormImageOn = false;  //5월 27일 투명처리를 위한 폼의 이미지 유무
		private float m_lineSpacing = 0;
		private bool m_bDoubleClickEnable = false;
        private IContainer mComponents;
		#endregion
	}
}
