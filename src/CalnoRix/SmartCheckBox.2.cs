/*
 * A custom-drawn check box that paints its own box, check mark and caption, optionally over a
 * slice of a background image so that the parent's picture shows through. The background image
 * comes from one of three mutually exclusive sources: a PictureBox, a SmartInnerForm's BackImage
 * or a SmartGroupBox's Image. A flag records the source that claimed it, and that flag blocks the
 * other two setters until it is cleared with null. Painting has two paths. OnPaint draws on the
 * paint event's Graphics when the license result is not Valid, and RedrawControl draws on the
 * controlGraphics field. Both compute the same text position and image offset and end in
 * DrawCheckBox.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CalnoRix.UserInterface;
using Licensing;

#pragma warning disable 169

namespace CalnoRix
{
    /// <summary>
    /// The control owns the brushes and pens in its fields and releases them in Dispose. The colour
    /// properties change those objects in place rather than replacing them.
    /// </summary>
    public class SmartCheckBox : Control , SuspendLayoutInitial, IImageSetter
    {
        /// <summary>
        /// Component container, disposed in Dispose only when non-null.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        /// <summary>
        /// Drawing objects are released only on the disposing path; the finalizer path just
        /// forwards to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing)
            {
                if (textBrush != null) textBrush.Dispose();
                if (secondaryBrush != null) secondaryBrush.Dispose();
                if (checkBoxBackBrush != null) checkBoxBackBrush.Dispose();
                if (checkBoxBackPen != null) checkBoxBackPen.Dispose();
                if (checkBoxLinePen != null) checkBoxLinePen.Dispose();
                if (checkBoxForePen != null) checkBoxForePen.Dispose();
                if (checkBoxBorderPen != null) checkBoxBorderPen.Dispose();
                if (checkMarkPen != null) checkMarkPen.Dispose();
                // controlGraphics is disposed here, so the control owns it; RedrawControl
                // dereferences it without a null check and needs it set before any call.
                if (controlGraphics != null) controlGraphics.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 100 by 30 pixels; ResumeLayout(false) skips an immediate layout
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.Size = new System.Drawing.Size(100, 30);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// backPictureBoxSet, innerFormBackSet and groupBoxBackSet say which source owns
        /// backPictureBox. imageFromGroupBox selects the offset formula used when painting inside a
        /// SmartGroupBox.
        /// </summary>
        private PictureBox backPictureBox; private SolidBrush textBrush; private SolidBrush secondaryBrush; private TextVerAlign textVAlign; private Font textFont; private SolidBrush checkBoxBackBrush; private Pen checkBoxBackPen; private Pen checkBoxLinePen; private Pen checkBoxForePen; private Pen checkBoxBorderPen; private Pen checkMarkPen; private int checkBoxSymbolSize; private bool isChecked; private int checkLineWidth; private Graphics controlGraphics; private Image imageCheckBox; private Image imageUnCheckBox; private bool isInGroupBox; private LicenseGuard.LoadResult licenseResult; private bool initVisible; private bool backPictureBoxSet; private bool innerFormBackSet; private SmartInnerForm backInnerForm; private bool groupBoxBackSet; private bool imageFromGroupBox; 
        /// <summary>
        /// Vertical placement of the caption: Top at y 0, Middle centred, Bottom just above the
        /// lower edge.
        /// </summary>
        public enum TextVerAlign
        {
            Top,
            Middle,
            Bottom
        }

        private SmartGroupBox backGroupBox;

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

        public TextVerAlign TextVAlign
        {
            get
            {
                return textVAlign;
            }

            set
            {
                textVAlign = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Ignored while an inner form or group box is the background source. Null releases the
        /// claim and repaints; a PictureBox without an image is stored and claimed but causes no
        /// repaint.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return backPictureBox;
            }

            set
            {
                if (innerFormBackSet) return;
                if (groupBoxBackSet) return;

                if (value == null)
                {
                    backPictureBoxSet = false;
                    backPictureBox = value;
                    Invalidate();
                    return;
                }

                backPictureBoxSet = true;
                backPictureBox = value;
                if (value.Image != null)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stores the form, then makes sure backPictureBox exists so its Image can be assigned. A
        /// null form sets backPictureBox to null and releases the claim. Any exception is
        /// swallowed, leaving whatever state was reached.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return backInnerForm;
            }

            set
            {
                if (backPictureBoxSet) return;
                if (groupBoxBackSet) return;

                backInnerForm = value;
                try
                {
                    if (backPictureBox == null)
                    {
                        backPictureBox = new PictureBox();
                    }

                    if (backInnerForm == null)
                    {
                        backPictureBox = null;
                        innerFormBackSet = false;
                        return;
                    }

                    innerFormBackSet = true;
                    if (backInnerForm.BackImage != null)
                    {
                        backPictureBox.Image = backInnerForm.BackImage;
                        Invalidate();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Works like BackPictureBox1 and also records in imageFromGroupBox whether the group box
        /// supplied an image, which changes the offset used in painting.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return backGroupBox;
            }

            set
            {
                if (backPictureBoxSet) return;
                if (innerFormBackSet) return;

                backGroupBox = value;
                try
                {
                    if (backPictureBox == null)
                    {
                        backPictureBox = new PictureBox();
                    }

                    if (backGroupBox == null)
                    {
                        backPictureBox = null;
                        groupBoxBackSet = false;
                        return;
                    }

                    groupBoxBackSet = true;
                    if (backGroupBox.Image != null)
                    {
                        imageFromGroupBox = true;
                        backPictureBox.Image = backGroupBox.Image;
                        Invalidate();
                    }
                    else
                    {
                        imageFromGroupBox = false;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Has effect only while a group box is the background source; it swaps the image without
        /// invalidating, so the change shows on the next repaint.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (!groupBoxBackSet) return;

            backPictureBox.Image = img;
            imageFromGroupBox = true;
        }

        /// <summary>
        /// Number of stacked check-mark polylines. The loop in DrawCheckBox runs i from -1 to
        /// CheckLineWidth - 2, so 3 draws three lines one pixel apart, 1 draws one, and 0 or less
        /// draws none.
        /// </summary>
        public int CheckLineWidth
        {
            get
            {
                return checkLineWidth;
            }

            set
            {
                checkLineWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Redraws at once through RedrawControl instead of Invalidate, so controlGraphics must
        /// already be set.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
                RedrawControl();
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
                Invalidate();
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }

            // textBrush must exist before this setter runs, since its colour is updated in place.
            set
            {
                base.ForeColor = value;
                textBrush.Color = ForeColor;
                Invalidate();
            }
        }

        /// <summary>
        /// Limits a channel value to 0..255; for example 200 + 130 gives 255 and -5 gives 0.
        /// </summary>
        private int ClampColor(int e)
        {
            if (e <= 255)
            {
                if (e >= 0) return e; 

                return 0;
            }

            return 255;
        }

        public Color CheckBoxBackColor
        {
            get
            {
                return checkBoxBackBrush.Color;
            }

            set
            {
                // The back pen shares this colour because DrawCheckBox uses it to paint over parts
                // of the check mark with the box background.
                checkBoxBackBrush.Color = value; 
                checkBoxBackPen.Color = value;
                Invalidate();
            }
        }

        public Color CheckBoxForeColor
        {
            get
            {
                return checkBoxForePen.Color;
            }

            set
            {
                checkBoxForePen.Color = value;
                checkBoxLinePen.Color = value;

                // The border is a lighter shade of the fore colour, with each channel plus 130 and
                // clamped. For example (50, 100, 200) gives (180, 230, 255), always fully opaque.
                int e = ClampColor(checkBoxLinePen.Color.R + 130); 
                int l = ClampColor(checkBoxLinePen.Color.G + 130); 
                int m = ClampColor(checkBoxLinePen.Color.B + 130); checkBoxBorderPen.Color = Color.FromArgb(e, l, m); Invalidate();
            }
        }

        public Color CheckBoxCheckColor
        {
            get
            {
                return checkMarkPen.Color;
            }

            set
            {
                checkMarkPen.Color = value; Invalidate();
            }
        }

        public int CheckBoxSymbolSize
        {
            get
            {
                return checkBoxSymbolSize;
            }

            set
            {
                // Values below 14 are ignored; DrawCheckBox also raises any smaller size to 14.
                if (value < 14) return;

                checkBoxSymbolSize = value;
                Invalidate();
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // While the license result is not Valid, each click shows a message box first; the
            // Click event is still raised afterwards.
            if (licenseResult != LicenseGuard.LoadResult.Valid)
            {
                MessageBox.Show("Vendor CalnoRix Solution www.vendor.example");
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Raises Click before DoubleClick, so a double click also counts as a click; it calls
        /// base.OnClick, which skips the license message.
        /// </summary>
        protected override void OnDoubleClick(System.EventArgs e)
        {
            base.OnClick(e);
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Left empty so the system does not erase the background; each paint path fills it itself
        /// with an image or with BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
         }

        protected override void OnPaint(PaintEventArgs pe)
        {
            int top;
            int left;
            float textX;
            float textY = 0f;
            int offset;
            SizeF textSize;

            // Recomputed on every paint, and RedrawControl reuses the value. This is an exact type
            // match, so a subclass of SmartGroupBox does not count.
            isInGroupBox = Parent.GetType() == typeof(SmartGroupBox);

            // With a Valid license, drawing goes to controlGraphics through RedrawControl instead
            // of the event's Graphics.
            if (licenseResult == LicenseGuard.LoadResult.Valid)
            {
                RedrawControl();
                return;
            }

            offset = 0;
            textSize = pe.Graphics.MeasureString(Text, Font);
            textX = offset;

            // For example, with Height 30 and a text height of 15, Middle gives y 7.5 and Bottom
            // gives y 16.
            switch (textVAlign)
            {
                case TextVerAlign.Top:
                    textY = 0f;
                    break;
                case TextVerAlign.Middle:
                    textY = (Height - textSize.Height) / 2f;
                    break;
                case TextVerAlign.Bottom:
                    textY = Height - textSize.Height + offset + 1f;
                    break;
            }

            // The subtraction is divided as integers before becoming a float: (30 - 14) / 2 gives
            // 8, and (31 - 14) / 2 gives 8, not 8.5.
            float boxY = (Height - checkBoxSymbolSize) / 2;
            try
            {
                if (backPictureBox.Image != null)
                {
                    // Finds the control's offset from the image origin. Outside a group box this
                    // is the position relative to the PictureBox. With a group-box image it is the
                    // position inside the group. Otherwise the parent's position is added to the
                    // control's own position.
                    if (!isInGroupBox)
                    {
                        top = Top - backPictureBox.Top;
                        left = Left - backPictureBox.Left;
                    }
                    else if (imageFromGroupBox)
                    {
                        top = Top;
                        left = Left;
                    }
                    else
                    {
                        top = Top + Parent.Top;
                        left = Left + Parent.Left;
                    }

                    Rectangle srcRect = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                    // Drawing the whole image at (-left, -top) brings the part behind the control
                    // to the control's origin, so it looks see-through.
                    Rectangle destRect = new Rectangle(-left, -top, backPictureBox.Image.Width, backPictureBox.Image.Height);
                    pe.Graphics.DrawImage(backPictureBox.Image, destRect, srcRect, GraphicsUnit.Pixel);
                    // The caption starts 5 pixels right of the box; with a 14-pixel box the text x
                    // is 0 + 5 + 14 = 19.
                    pe.Graphics.DrawString(Text, Font, textBrush, (float)((int)textX + 5 + checkBoxSymbolSize), (float)(int)textY);
                }
                else
                {
                    pe.Graphics.Clear(BackColor);
                    pe.Graphics.DrawString(Text, Font, textBrush, (float)((int)textX + 5 + checkBoxSymbolSize), (float)(int)textY);
                }
            }
            catch (Exception)
            {
                // Any failure, including a null backPictureBox after a source was cleared, ends in
                // a plain BackColor fill with the caption.
                pe.Graphics.Clear(BackColor);
                pe.Graphics.DrawString(Text, Font, textBrush, (float)((int)textX + 5 + checkBoxSymbolSize), (float)(int)textY);
            }

            // The box is drawn last, at the left edge, so it sits on top of the background.
            DrawCheckBox(pe.Graphics, (int)textX, (int)boxY, checkBoxSymbolSize, isChecked);
        }

        /// <summary>
        /// A custom image for the current state takes priority and is drawn at its natural size,
        /// ignoring size. Without one, the box is drawn as a fill, inner edge lines, an optional
        /// check mark and a border.
        /// </summary>
        private void DrawCheckBox(Graphics g, int x, int y, int size, bool checkedState)
        {
            if (checkedState)
            {
                if (imageCheckBox != null)
                {
                    g.DrawImage(imageCheckBox, new Rectangle(x, y, imageCheckBox.Width, imageCheckBox.Height), new Rectangle(0, 0, imageCheckBox.Width, imageCheckBox.Height), GraphicsUnit.Pixel);
                    return;
                }
            }
            else if (imageUnCheckBox != null)
            {
                g.DrawImage(imageUnCheckBox, new Rectangle(x, y, imageUnCheckBox.Width, imageUnCheckBox.Height), new Rectangle(0, 0, imageUnCheckBox.Width, imageUnCheckBox.Height), GraphicsUnit.Pixel);
                return;
            }

            if (size <= 14)
            {
                size = 14;
            }

            g.FillRectangle(checkBoxBackBrush, x, y, size, size);
            // Fore-colour lines along the inner top and left edges of the box.
            g.DrawLine(checkBoxLinePen, x + 1, y + 1, x + size, y + 1);
            g.DrawLine(checkBoxLinePen, x + 1, y + 1, x + 1, y + size);

            if (checkedState)
            {
                // middleX keeps the mark's lowest vertex about 7 pixels from the left. Size 14
                // gives shift 0 and middleX 7; size 20 gives shift 3 and middleX 10 - 3 = 7.
                int shift = (int)((size - 14) / 2f);
                int middleX = (int)(size / 2f - shift);
                Point[] points = new Point[3];
                int lineCount = checkLineWidth - 1;

                for (int i = -1; i < lineCount; i++)
                {
                    // For size 14 and i = -1 the vertices are (3,5), (7,9) and (13,3) relative to
                    // the box, and each further i moves the whole line down one pixel.
                    points[0].X = x + 3; points[0].Y = y + 6 + i;
                    points[1].X = x + middleX; points[1].Y = y + (size - 4) + i;
                    points[2].X = x + (size - 1); points[2].Y = y + 4 + i;
                    g.DrawLines(checkMarkPen, points);
                }

                // Paints the column at x + 3 and a rectangle inset by 2 pixels in the box
                // background colour, covering any part of the mark that falls on them.
                g.DrawLine(checkBoxBackPen, x + 3, y + 2, x + 3, y + size - 2);
                g.DrawRectangle(checkBoxBackPen, x + 2, y + 2, size - 3, size - 3);
            }

            // Drawn last; DrawRectangle with width size covers size + 1 pixels, so a 14 box spans
            // 15.
            g.DrawRectangle(checkBoxBorderPen, x, y, size, size);
        }

        /// <summary>
        /// Mirrors OnPaint on controlGraphics, but tests backPictureBox for null instead of
        /// catching exceptions. It relies on isInGroupBox from the most recent OnPaint.
        /// </summary>
        private void RedrawControl()
        {
            int top;
            int left;
            float textX;
            float textY = 0f;
            int offset;
            SizeF textSize;

            offset = 0;
            textSize = controlGraphics.MeasureString(Text, Font);
            textX = offset;

            switch (textVAlign)
            {
                case TextVerAlign.Top:
                    textY = 0f;
                    break;
                case TextVerAlign.Middle:
                    textY = (Height - textSize.Height) / 2f;
                    break;
                case TextVerAlign.Bottom:
                    textY = Height - textSize.Height + offset + 1f;
                    break;
            }

            float boxY = (Height - checkBoxSymbolSize) / 2;

            if (backPictureBox == null || backPictureBox.Image == null)
            {
                controlGraphics.Clear(BackColor);
                controlGraphics.DrawString(Text, Font, textBrush, (float)((int)textX + 5 + checkBoxSymbolSize), (float)(int)textY);
            }
            else
            {
                if (!isInGroupBox)
                {
                    top = Top - backPictureBox.Top;
                    left = Left - backPictureBox.Left;
                }
                else if (imageFromGroupBox)
                {
                    top = Top;
                    left = Left;
                }
                else
                {
                    top = Top + Parent.Top;
                    left = Left + Parent.Left;
                }

                Rectangle srcRect = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                Rectangle destRect = new Rectangle(-left, -top, backPictureBox.Image.Width, backPictureBox.Image.Height);
                controlGraphics.DrawImage(backPictureBox.Image, destRect, srcRect, GraphicsUnit.Pixel);
                controlGraphics.DrawString(Text, Font, textBrush, (float)((int)textX + 5 + checkBoxSymbolSize), (float)(int)textY);
            }

            DrawCheckBox(controlGraphics, (int)textX, (int)boxY, checkBoxSymbolSize, isChecked);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // Any mouse button toggles the state before MouseDown is raised. The redraw goes
            // through RedrawControl whatever the license state is.
            isChecked = !isChecked;

            RedrawControl();
            base.OnMouseDown(e);
        }

        public bool Checked
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;

                // A Valid license redraws at once on controlGraphics; otherwise Invalidate lets
                // OnPaint draw the new state.
                if (licenseResult == LicenseGuard.LoadResult.Valid)
                {
                    RedrawControl();
                    return;
                }

                Invalidate();
            }
        }

        /// <summary>
        /// Replaces the drawn box while checked, drawn at the image's own size rather than
        /// CheckBoxSymbolSize.
        /// </summary>
        public Image ImageCheckBox
        {
            get
            {
                return imageCheckBox;
            }

            set
            {
                 imageCheckBox = value; Invalidate(); 
            }
        }

        /// <summary>
        /// Replaces the drawn box while unchecked, drawn at the image's own size rather than
        /// CheckBoxSymbolSize.
        /// </summary>
        public Image ImageUnCheckBox
        {
            get
            {
                return imageUnCheckBox;
            }

            set
            {
                 imageUnCheckBox = value; Invalidate(); 
            }
        }
    }
}
