/*
 * Draws a label's text, aligned within its bounds and optionally wrapped, over the part of a
 * background image that lies behind the label, then an optional border. The background image comes
 * from one of three sources: a PictureBox, a SmartInnerForm or a SmartGroupBox. The first source
 * assigned blocks the other two until it is cleared. Painting takes one of two routes, chosen by
 * the license result fetched in the constructor. With the Smart result, OnResize keeps an
 * off-screen bitmap and OnPaint hands off to ReDraw, which draws there and copies the bitmap to
 * the screen; otherwise OnPaint draws straight onto the paint Graphics.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LicenseGuard;

namespace CalnoRix
{
	/// <summary>
	/// Represents the SmartLabel control.
	/// </summary>
	//-----------------------------------------------------
	public class SmartLabel : Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
	{
		#region FIELDS

		/// <summary>
		/// Holds the background image: either the PictureBox set through BackPictureBox, or a
		/// PictureBox created here to carry the image of an assigned inner form or group box.
		/// </summary>
		private PictureBox				backPictureBox;
		/// <summary>
		/// Brush used for all text drawing; the ForeColor setter keeps its color in step with
		/// ForeColor.
		/// </summary>
		private SolidBrush				foreBrush;
		private SolidBrush				backBrush;
		private TextVerAlign            textVAlign;
		private TextHorAlign            textHAlign;
		/// <summary>
		/// Read at paint time; None draws no border.
		/// </summary>
		private BorderStyle				borderStyle = BorderStyle.None;
		private Color					borderColor = Color.Black;
		private Font					smallFont = new Font(Licensing.ProtectedAssembly.DecodeString(992), 5, FontStyle.Regular);
		private Pen                     borderPen;
        /// <summary>
        /// Off-screen surface used only on the Smart path: OnResize recreates bufferBitmap and
        /// bufferGraphics at the control's size, ReDraw draws into them, and screenGraphics,
        /// created once in the constructor, copies the result onto the control.
        /// </summary>
        private Graphics                bufferGraphics;
        private Graphics                screenGraphics;
        private Bitmap                  bufferBitmap;
        /// <summary>
        /// Recomputed at the start of every OnPaint from the parent's exact type; it selects how
        /// the background image offset is computed in both OnPaint and ReDraw.
        /// </summary>
        private bool                    parentIsGroupBox = false;
        /// <summary>
        /// Set in the constructor from LicenseChecker.ExtractComponents and left at its default
        /// value if that call throws. Only the Smart value enables the buffered drawing path and
        /// suppresses the click message.
        /// </summary>
        private LicenseChecker.ExtractResult extractResult;

        /// <summary>
        /// At most one of these three flags is true at a time: each background setter returns early
        /// while either of the other two is set.
        /// </summary>
        private bool pictureBoxAssigned             = false;
        private bool groupBoxAssigned               = false;
        private bool innerFormAssigned              = false;
        private bool initVisible                    = true;
		private bool doubleClickEnabled				= true;
		private bool wordWrap						= false;
		private float lineSpacing					= 0;
        /// <summary>
        /// True when the assigned group box supplied an image, or one was set through
        /// UserNotSupported_SetImage; it makes the offset math use the label's own Left and Top.
        /// </summary>
        private bool groupBoxHasImage               = false;


        private SmartGroupBox groupBox              = null;
        private SmartInnerForm innerForm            = null;
        private System.ComponentModel.IContainer components;


		[DllImport("coredll.dll", EntryPoint = "BitBlt")]
		private static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, UInt32 rop);

		[DllImport("coredll.dll", EntryPoint = "GetDC")]
		private static extern IntPtr GetDC(IntPtr hWnd);
        #endregion

        #region INITAILSIATION
        //========================================================
		public bool InitVisible
		{
            get
            {
                return initVisible;
            }

            set
            {    
                initVisible = value;
            }
		}	
		//========================================================
		public SmartLabel()
		{
            initVisible = true;
            this.InitializeComponent();
            
			backPictureBox = null;
			
			foreBrush = new SolidBrush(ForeColor);
			backBrush = new SolidBrush(BackColor);
			
			textVAlign = TextVerAlign.Top;
			textHAlign = TextHorAlign.Left;
			
			borderPen = new Pen(borderColor);

            // Kept for the life of the control, so ReDraw can draw the finished buffer onto the
            // screen outside a paint event.
            screenGraphics = CreateGraphics();
			
			

			doubleClickEnabled = true;
			Width = 100;

			try
			{  
                extractResult = LicenseChecker.ExtractComponents();
			}
			catch(Exception)
			{}
        }
		#endregion
        #region PROPERTIES
        //========================================================
        public TextVerAlign TextVAlign
		{
			get {return textVAlign;}
			set
			{
				textVAlign = value;
				Invalidate();
			}
		}
		//========================================================
        public TextHorAlign TextHAlign
		{
			get {return textHAlign;}
			set
			{
				textHAlign = value;
				Invalidate();
			}
        }

        //========================================================
        public PictureBox BackPictureBox
		{
			get {return backPictureBox;}
			set
			{
                // A PictureBox is ignored while an inner form or group box supplies the
                // background.
                if (innerFormAssigned)
                    return;

                if (groupBoxAssigned)
                    return;

                // Setting null clears the flag, which lets the inner form and group box setters
                // take over.
                if (value != null)
                    pictureBoxAssigned = true;
                else
                    pictureBoxAssigned = false;
				
				backPictureBox = value;
				Invalidate();
			}
		}
        #region USERNOTSUPPORTED
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return innerForm;
            }
            set
            {
                if (pictureBoxAssigned)
                    return;

                if (groupBoxAssigned)
                    return;

                // The form is stored before the try, so it is kept even if the setup below fails.
                innerForm = value;

                try
                {
                    // A holder PictureBox is created when none exists, so the painting code can
                    // always read the image from backPictureBox.
                    if (backPictureBox == null)
                        backPictureBox = new PictureBox();

                    if (innerForm != null)
                    {
                        innerFormAssigned = true;

                        // When the form has no BackImage, the holder keeps whatever image it
                        // already had and no repaint is requested.
                        if (innerForm.BackImage != null)
                        {
                            backPictureBox.Image = innerForm.BackImage;
                            Invalidate();
                        }
                    }
                    else
                    {
                        // Clearing the form discards the holder, so the next paint falls back to
                        // plain BackColor.
                        backPictureBox = null;
                        innerFormAssigned = false;
                        
                    }
                }
                catch (Exception)
                { }

                

            }
        }
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return groupBox;
            }
            set
            {
                if (pictureBoxAssigned)
                    return;

                if (innerFormAssigned)
                    return;

                // Same pattern as the inner form setter, but with the group box as the image
                // source.
                groupBox = value;
                try
                {
                    if (backPictureBox == null)
                        backPictureBox = new PictureBox();

                    if (groupBox != null)
                    {
                        groupBoxAssigned = true;
                        // groupBoxHasImage records whether the group box had an image at
                        // assignment time; painting uses it to choose between label-relative and
                        // parent-offset coordinates.
                        if (groupBox.Image != null)
                        {
                                                    groupBoxHasImage = true;
                            backPictureBox.Image = groupBox.Image;
                            Invalidate();
                        }
                        else
                        {
                            groupBoxHasImage = false;
                        }
                    }
                    else
                    {
                        backPictureBox = null;
                        groupBoxAssigned = false;
                    }
                }
                catch (Exception)
                { }

            }
        }
        /* USER NOT SUPPORTED */
        public void UserNotSupported_SetImage(Image img)
        {
            // Takes effect only in group-box mode; otherwise the call does nothing. No Invalidate
            // is called, so the new image shows on the next repaint.
            if (groupBoxAssigned)
            {
                backPictureBox.Image = img;
                groupBoxHasImage = true;
            }
        }
        #endregion

        //========================================================
        public override String Text
		{
			get {return base.Text;}
			set
			{
                base.Text = value;
				Invalidate();
			}
		}
		//========================================================
		public override Color BackColor
		{
			get {return base.BackColor;}
			set
			{
				base.BackColor = value;
				Invalidate();
			}
		}
		//========================================================
		public override Color ForeColor
		{
			get {return base.ForeColor;}
			set
			{
				base.ForeColor = value;
				
				// foreBrush must follow ForeColor, because all text is drawn with the brush, not
				// with ForeColor directly.
				foreBrush.Color = ForeColor;
				
				Invalidate();
			}
		}
		//========================================================
		public BorderStyle BorderStyle
		{
			get {return borderStyle;}
			set
			{
				borderStyle = value;
				Invalidate();
			}
		}
		//========================================================
		public Color BorderColor
		{
			get {return borderColor;}
			set
			{
				// Only the field changes here; borderPen takes this color just before the border
				// is drawn in OnPaint and ReDraw.
				borderColor = value;
				Invalidate();
			}
        }
        #endregion
        #region EVENTS
        //========================================================
        protected override void OnClick(EventArgs e)
		{
            // Without the Smart license result, every click shows a message first; the Click event
            // is raised in both cases.
            if (extractResult != LicenseChecker.ExtractResult.Smart)
            {
                MessageBox.Show(Licensing.ProtectedAssembly.DecodeString(4654));
            }

			base.OnClick(e);
		}
		//========================================================
		protected override void OnResize(EventArgs e)
        {
            // The buffer exists only on the Smart path. It is rebuilt at the new size after the
            // old bitmap and Graphics are disposed. ReDraw depends on these, so at least one
            // resize must have happened while extractResult was Smart.
            if (extractResult == LicenseChecker.ExtractResult.Smart)
            {
                if (bufferBitmap != null)
                    bufferBitmap.Dispose();

                if (bufferGraphics != null)
                    bufferGraphics.Dispose();

                

                bufferBitmap = new Bitmap(Width, Height);
                bufferGraphics = Graphics.FromImage(bufferBitmap);
            }
            base.OnResize(e);
		}
        //========================================================
		protected override void OnPaintBackground(PaintEventArgs pe)
		{
			
		}
		//========================================================
		protected override void OnPaint(PaintEventArgs pe)
		{
            // Only a parent of exactly type SmartGroupBox, not a subclass, switches to the
            // group-box offset math.
            if (this.Parent.GetType() == typeof(SmartGroupBox))
                parentIsGroupBox = true;
            else
                parentIsGroupBox = false;


            // Smart path: draw through the off-screen buffer and skip the direct drawing below.
            if (extractResult == LicenseChecker.ExtractResult.Smart)
            {
                ReDraw();
                base.OnPaint(pe);
                return;
            }
            int         Xx;
            int         Yy;
            float       TX = 0;
            float       TY = 0;
            int         BH = 0;
            SizeF       TS = pe.Graphics.MeasureString(this.Text, this.Font);

            // BH is still 0 here, because the border switch sets it only afterwards. Example: with
            // Width 100 and a measured text width of 40, Middle gives TX = (100 - 40) / 2 = 30 and
            // Right gives 100 - 40 - 0 = 60.
            switch (textHAlign)
            {
                case TextHorAlign.Left:      TX = BH;                                break;
                case TextHorAlign.Middle:    TX = (this.Width - TS.Width) / 2.0f;    break;
                case TextHorAlign.Right:     TX = this.Width - TS.Width - BH;        break;
            }
            switch (textVAlign)
            {
                case TextVerAlign.Top:       TY = 0;                                 break;
                case TextVerAlign.Middle:    TY = (this.Height - TS.Height) / 2.0f;  break;
                // Bottom adds one pixel: Height 20 and text height 13 give TY = 20 - 13 + 0 + 1 =
                // 8. Alignment always uses the size of the whole text on one line, even when word
                // wrap is on.
                case TextVerAlign.Bottom:    TY = this.Height - TS.Height + BH + 1;  break;
            }
            // Everything that reads backPictureBox sits in this try; a null backPictureBox takes
            // the plain path, as in ReDraw. The catch paints the plain background and text with no
            // border.
            try
            {
                //--
                if (backPictureBox == null || backPictureBox.Image == null)
                {
                    pe.Graphics.Clear(this.BackColor);
                    if (!wordWrap)
                    {
                        pe.Graphics.DrawString(this.Text, this.Font, foreBrush, (int)TX, (int)TY);
                    }
                    else
                    {
                        DrawWrappedText(Text, Font, foreBrush, (int)TX, (int)TY, Width, pe.Graphics);
                    }
                }
                //--
                else
                {
                    
                    if (!parentIsGroupBox)
                    {
                        // The image is drawn at the negative of the label's offset, so only the
                        // part lying behind the label shows. Example: label Left 50 and picture
                        // box Left 10 give Xx = 40; the image is drawn at x -40, and image column
                        // 40 lands on the label's left edge.
                        Yy = Top - backPictureBox.Top;
                        Xx = Left - backPictureBox.Left;
                    }
                    else
                    {
                        if (!groupBoxHasImage)
                        {
                            // Inside a group box without its own image, the image is treated as
                            // starting at the group box's parent origin, so the group box position
                            // is added to the label's position.
                            Yy = Top  + Parent.Top;
                            Xx = Left + Parent.Left;
                        }
                        else
                        {
                            // With a group box image, that image is aligned with the group box
                            // itself, so the label's position inside the box is the offset.
                            Yy = Top;
                            Xx = Left;
                        }                        
                    }

                    // Source and destination rectangles are the same size, so the image is only
                    // shifted, never scaled.
                    Rectangle SRc = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                    Rectangle DSc = new Rectangle(-Xx, -Yy, backPictureBox.Image.Width, backPictureBox.Image.Height);
                    pe.Graphics.DrawImage(this.backPictureBox.Image, DSc, SRc, GraphicsUnit.Pixel);

                    // Text is drawn after the image so it sits on top; the border is drawn last,
                    // over both.
                    if (!wordWrap)
                    {
                        pe.Graphics.DrawString(this.Text, this.Font, foreBrush, (int)TX, (int)TY);
                    }
                    else
                    {
                        DrawWrappedText(Text, Font, foreBrush, (int)TX, (int)TY, Width, pe.Graphics);
                    }


                }
                //--
                borderPen.Color = borderColor;
                switch (borderStyle)
                {
                    case BorderStyle.None:
                        BH = 0;
                        break;
                    case BorderStyle.FixedSingle:
                        // Width - 1 and Height - 1 keep the right and bottom lines inside the
                        // control.
                        pe.Graphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
                        BH = 2;
                        break;
                    case BorderStyle.Fixed3D:
                        // Fixed3D is drawn as a flat rectangle over ClientRectangle, in the same
                        // border color.
                        pe.Graphics.DrawRectangle(borderPen, this.ClientRectangle);
                        BH = 2;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Fallback for any failure above: clear to BackColor and draw the text only.
                pe.Graphics.Clear(this.BackColor);
                if (!wordWrap)
                {
                    pe.Graphics.DrawString(this.Text, this.Font, foreBrush, (int)TX, (int)TY);
                }
                else
                {
                    DrawWrappedText(Text, Font, foreBrush, (int)TX, (int)TY, Width, pe.Graphics);
                }
                ex.ToString();
            }
                    
            base.OnPaint(pe);
	    }
		//========================================================
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
        }
        #endregion
        //========================================================
        public void ReDraw()
        {
            // ReDraw repeats the layout and drawing steps of the direct path in OnPaint, aimed at
            // bufferGraphics, then copies the buffer to the screen in a single DrawImage. It uses
            // parentIsGroupBox as last set by OnPaint.
            int Xx;
            int Yy;
            float TX = 0;
            float TY = 0;
            int BH = 0;
            SizeF TS = bufferGraphics.MeasureString(this.Text, this.Font);

            switch (textHAlign)
            {
                case TextHorAlign.Left: TX = BH; break;
                case TextHorAlign.Middle: TX = (this.Width - TS.Width) / 2.0f; break;
                case TextHorAlign.Right: TX = this.Width - TS.Width - BH; break;
            }
            switch (textVAlign)
            {
                case TextVerAlign.Top: TY = 0; break;
                case TextVerAlign.Middle: TY = (this.Height - TS.Height) / 2.0f; break;
                case TextVerAlign.Bottom: TY = this.Height - TS.Height + BH + 1; break;
            }

            
            // Unlike OnPaint, this path checks for a null backPictureBox explicitly. There is no
            // try, so any drawing exception propagates to the caller.
            if (backPictureBox == null || backPictureBox.Image == null)
            {
                bufferGraphics.Clear(this.BackColor);
                if (!wordWrap)
                {
                    bufferGraphics.DrawString(this.Text, this.Font, foreBrush, (int)TX, (int)TY);
                }
                else
                {
                    DrawWrappedText(Text, Font, foreBrush, (int)TX, (int)TY, Width, bufferGraphics);
                }
            }
            else
            {

               
                if (!parentIsGroupBox)
                {
                    Yy = Top - backPictureBox.Top;
                    Xx = Left - backPictureBox.Left;
                }
                else
                {
                    if (!groupBoxHasImage)
                    {
                        Yy = Top + Parent.Top;
                        Xx = Left + Parent.Left;
                    }
                    else
                    {
                        Yy = Top;
                        Xx = Left;
                    }                    
                }

                Rectangle SRc = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                Rectangle DSc = new Rectangle(-Xx, -Yy, backPictureBox.Image.Width, backPictureBox.Image.Height);
                bufferGraphics.DrawImage(this.backPictureBox.Image, DSc, SRc, GraphicsUnit.Pixel);

                if (!wordWrap)
                {
                    bufferGraphics.DrawString(this.Text, this.Font, foreBrush, (int)TX, (int)TY);
                }
                else
                {
                    DrawWrappedText(Text, Font, foreBrush, (int)TX, (int)TY, Width, bufferGraphics);
                }
            }

            borderPen.Color = borderColor;
            switch (borderStyle)
            {
                case BorderStyle.None:
                    BH = 0;
                    break;
                case BorderStyle.FixedSingle:
                    bufferGraphics.DrawRectangle(borderPen, 0, 0, this.Width - 1, this.Height - 1);
                    BH = 2;
                    break;
                case BorderStyle.Fixed3D:
                    bufferGraphics.DrawRectangle(borderPen, this.ClientRectangle);
                    BH = 2;
                    break;
            }

            // Copies the finished buffer to the control, unscaled, at 0,0, through the Graphics
            // created in the constructor.
            screenGraphics.DrawImage(bufferBitmap, 0, 0);

        }
        //========================================================
        #region WORD WRAP
        private string[] SplitLines(string Text, int numericTextWidth, Font textBoxFont, Graphics grp)
        {
            // Breaks the text into lines one character at a time. Each character is appended to
            // the current line. A newline character ends the line and stays in it, and a line also
            // ends once its measured width reaches numericTextWidth, so breaks can fall inside a
            // word. Example: with width 30 and characters 8 wide, the fourth character measures 32
            // >= 30 and closes a four-character line.
            System.Collections.Generic.List<String> aryLines = new System.Collections.Generic.List<string>();

            // Null text yields null, not an empty array.
            if (Text == null)
                return null;

            string line = "";
            for (int i = 0; i < Text.Length; i++)
            {
                line += Text[i];

                if (Text[i] == '\n')
                {
                    aryLines.Add(line);
                    line = "";
                    continue;
                }



                // The growing line is re-measured after every character, so long text costs one
                // MeasureString call per character.
                SizeF stringSize = grp.MeasureString(line, textBoxFont);
                //if the current width is the desired width then add to the array
                if (stringSize.Width >= numericTextWidth)
                {
                    aryLines.Add(line);
                    line = "";
                }
            }

            // Text that never hit the width or a newline, including empty text, becomes a single
            // line. Otherwise a non-empty remainder becomes the last line and an empty one is
            // dropped; for example "abc\n" yields just "abc\n".
            if (aryLines.Count == 0)
            {
                aryLines.Add(line);
            }
            else if (line != "")
            {
                aryLines.Add(line);
            }

            return aryLines.ToArray();
        }
        //========================================================
        #endregion
        private void DrawWrappedText(string Text, Font Font, Brush Color, float X, float Y, int LabelWidth, Graphics grp)
        {
            // Empty text draws nothing, which also keeps Substring(0,1) below from running on an
            // empty string.
            if (Text == "")
                return;

            float DH    = 0;
            // The wrap width is reduced by the measured width of the string returned by
            // Licensing.ProtectedAssembly.DecodeString(514), leaving that much room at the right
            // edge.
            float L2    = grp.MeasureString(Licensing.ProtectedAssembly.DecodeString(514), Font).Width;
            // Line height is taken from the first character alone and applied to every line.
            float lineH = grp.MeasureString(Text.Substring(0,1), Font).Height;
            string[]    Lines =     SplitLines(Text, LabelWidth - (int)L2, Font, grp);

            foreach (string sLine in Lines)
            {
                // Every line starts at the same X, so the Middle and Right offsets, computed from
                // the unwrapped text, apply unchanged to each line.
                grp.DrawString(sLine, Font, Color, X, Y + DH);
                // Each line moves down by the line height plus LineSpacing; a height of 13 with
                // LineSpacing 2 puts lines at Y, Y+15 and Y+30.
                DH += lineH + this.LineSpacing;
            }
        }
        //========================================================
        #region PROPERTIES
        public bool Wordwrap
        {
            get { return wordWrap; }
            set 
            {
                wordWrap = value;
                Invalidate(); 
            }
        }
        public float LineSpacing
        {
            get { return lineSpacing; }
            // Any float is accepted; negative values make lines overlap.
            set { lineSpacing = value; Invalidate(); }
        }
        #endregion

        //========================================================
        #region DOUBLECLICK
        public void SetDoubleClickEnable(bool bEnable)
        {
            // Takes effect on the next double-click; no repaint is needed.
            doubleClickEnabled = bEnable;
        }
        //========================================================
        protected override void OnDoubleClick(EventArgs e)
        {
            // When double-click is disabled, a double-tap raises Click through base.OnClick, which
            // skips this class's OnClick license message.
            if (doubleClickEnabled)
            {
                base.OnDoubleClick(e);
                return;
            }
            
            base.OnClick(e);
        }
        #endregion
        //========================================================
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            if (disposing)
            {
                if (foreBrush != null) foreBrush.Dispose();
                if (backBrush != null) backBrush.Dispose();
                if (borderPen != null) borderPen.Dispose();
                if (smallFont != null) smallFont.Dispose();
                if (bufferGraphics != null) bufferGraphics.Dispose();
                if (bufferBitmap != null) bufferBitmap.Dispose();
                if (screenGraphics != null) screenGraphics.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SmartLabel
            // 
            this.ResumeLayout(false);

        }
        //========================================================
        public enum TextHorAlign
        {
            /// <summary>
            /// Left is the default set in the constructor.
            /// </summary>
            Left = 0,
            Middle = 1,
            Right = 2,
        }
        //========================================================
        public enum TextVerAlign
        {
            /// <summary>
            /// Top is the default set in the constructor.
            /// </summary>
            Top = 0,
            Middle = 1,
            Bottom = 2,
        }
	}
}
