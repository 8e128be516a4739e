/*
 * Draws a group-box frame with its caption over a background and lets callers pick the frame
 * style, colours, line thickness and corner radius. The background comes from one of three
 * sources. It is this control's own Image, which also resizes the control. Failing that, it is the
 * part of another picture box's image that lies under this control. Otherwise the control is
 * cleared to BackColor. OnResize creates the shared Graphics gs and measures wFontHeight, and both
 * OnPaint and DrawBeveledFrame draw through gs, so a resize must have happened before the first
 * paint. Setting Image also hands the image to some child controls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace CalnoRix
{
    public class SmartGroupBox : ContainerControl, SuspendLayoutInitial
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Graphics made by CreateGraphics in OnResize; all painting goes through it rather than
        /// through the Graphics in PaintEventArgs.
        /// </summary>
        private System.Drawing.Graphics gs = null;

        /// <summary>
        /// Source of the background image when _bSetPannel is false; OnPaint offsets it by the
        /// difference in position so the part under this control shows.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBackGround;
        #region Color
        /// <summary>
        /// Height of the string "7" in the current font, measured in OnResize; OnPaint uses it to
        /// lower the frame's top edge so the caption sits centred on it.
        /// </summary>
        private int wFontHeight;
        private FRAMESTYLES nFrameStyle;
        private SolidBrush textBrush;
        private Pen penFrame1;
        private Pen penFrame2;
        private int nFrameLineThickness = 1;
        private int nRoundRadius = 10;

        /// <summary>
        /// Chooses the background source in OnPaint: true draws _BackImage, false draws from
        /// pictureBackGround or clears to BackColor.
        /// </summary>
        private bool _bSetPannel = false;
        private Licensing.LicenseGuard.LoadResult licenseState;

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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        public bool InitVisible
        {
            get { return _bInitVisible; }
            set { _bInitVisible = value; }
        }
        private bool _bInitVisible = false;
        /// <summary>
        /// Picture box whose image is drawn as this group box's background.
        /// Setting null stops drawing from it.
        /// </summary>
        public System.Windows.Forms.PictureBox BackPictureBox
        {
            get { return pictureBackGround; }
            set
            {
                this.pictureBackGround = value;
                if (value == null)
                {
                    _bSetPannel = false;
                }
                this.Invalidate();
            }
        }
        private Image _BackImage;
        /// <summary>
        /// Background image of this group box; it is also passed on to the child controls.
        /// </summary>
        public System.Drawing.Image Image
        {
            get { return _BackImage; }
            set
            {
                if (value == null)
                {
                    _bSetPannel = false;
                    return;
                }
                _bSetPannel = true;
                _BackImage = value;
                
                if (licenseState != Licensing.LicenseGuard.LoadResult.Invalid)
                {
                    // Only direct children whose exact runtime type is one of the seven listed
                    // receive the image, because GetType is compared with == and so subclasses are
                    // skipped. Any exception from a child is swallowed, so one failing child does
                    // not stop the rest.
                    IEnumerator myEnumerator = this.Controls.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        System.Windows.Forms.Control ctrl = (System.Windows.Forms.Control)myEnumerator.Current;
                        Type type = ctrl.GetType();
                        if (type == typeof(SmartTrackBar)
                            || type == typeof(SmartButton)
                            || type == typeof(SmartLabel)
                            || type == typeof(SmartRadioButton)
                            || type == typeof(SmartUpDown)
                            || type == typeof(SmartCheckBox)
                            || type == typeof(SmartListBox))
                        {
                            try
                            {
                                ((UserInterface.IImageSetter)ctrl).UserNotSupported_SetImage(value);
                            }
                            catch (Exception ex)
                            {
                                ex.ToString();
                            }
                        }
                    }
                }
            }
        }

        private SmartInnerForm _SmartBackPictureBox1;
        /// <summary>
        /// Inner form whose background image is used as the background of this group box.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get { return _SmartBackPictureBox1; }
            set
            {
                _SmartBackPictureBox1 = value;
                if (_SmartBackPictureBox1 == null)
                {
                    return;
                }
                try
                {
                    // Creates a picture box to hold the copied image when none was assigned;
                    // clearing _bSetPannel then makes OnPaint draw from it.
                    if (pictureBackGround == null)
                    {
                        pictureBackGround = new PictureBox();
                    }
                    if (_SmartBackPictureBox1.BackImage != null)
                    {
                        _bSetPannel = false;
                        pictureBackGround.Image = _SmartBackPictureBox1.BackImage;
                        this.Invalidate();
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }
        /// <summary>
        /// Draws one frame whose top-left is (Xpos, Ypos) and which spans Width by Height. The top
        /// edge has a gap for the caption. With radius 0 the corners are square. Otherwise each
        /// corner is built from two eighth-of-circle point lists computed by an integer midpoint
        /// circle walk. The text is drawn only when bColor1 is true.
        /// </summary>
        private void DrawBeveledFrame(int Xpos, int Ypos, int Width, int Height, int radius, String text, Pen drawpen, bool bColor1)
        {
            int swidth;
            int sheight;
            int y;
            int i, y0, tdex;
            int j;
            int tHeight;
            Point[] pts1 = null;
            Point[] pts2 = null;
            Point[] pts3 = null;
            Point[] pts4 = null;
            Point[] pts5 = null;
            Point[] pts6 = null;
            Point[] pts7 = null;
            Point[] pts8 = null;
            System.Drawing.SizeF Siz;

            i = 1 - radius;
            y0 = 1;
            swidth = -2 * radius;
            tdex = 0;
            y = radius;
            j = 0;
            Siz = gs.MeasureString(text, this.Font);
            tHeight = (int)Siz.Height;
            // For empty text sheight is -1, so the caption gap shrinks to one pixel: the second
            // top segment starts at Xpos + 10 + radius + 1.
            if (text == "")
            {
                sheight = -1;
            }
            else
            {
                sheight = (int)gs.MeasureString(text, this.Font).Width;
            }

            if (radius != 0)
            {
                // This first pass only counts the points in one eighth of the arc, so the arrays
                // can be sized. For radius 10, i starts at -9 and the loop stops with tdex = y =
                // 7, giving 7 points.
                while (tdex < y)
                {
                    if (i >= 0)
                    {
                        y--;
                        swidth += 2;
                        i += swidth;
                    }
                    tdex++;
                    y0 += 2;
                    i += y0;
                    j++;
                }
                pts1 = new Point[j];
                pts2 = new Point[j];
                pts3 = new Point[j];
                pts4 = new Point[j];
                pts5 = new Point[j];
                pts6 = new Point[j];
                pts7 = new Point[j];
                pts8 = new Point[j];

                j = 0;
                i = 1 - radius;
                y0 = 1;
                swidth = -2 * radius;
                tdex = 0;
                y = radius;
                // Second pass repeats the same walk from the same start values and fills all eight
                // octant lists at once: pts1/pts2 top-left, pts3/pts4 top-right, pts7/pts8
                // bottom-right, pts5/pts6 bottom-left.
                while (tdex < y)
                {
                    if (i >= 0)
                    {
                        y--;
                        swidth += 2;
                        i += swidth;
                    }
                    tdex++;
                    y0 += 2;
                    i += y0;

                    pts1[j].X = (Xpos - tdex + radius);
                    pts1[j].Y = (Ypos - y + radius);
                    pts2[j].X = (Xpos - y + radius);
                    pts2[j].Y = (Ypos - tdex + radius);

                    pts3[j].X = (Xpos + Width + tdex - radius);
                    pts3[j].Y = (Ypos - y + radius);
                    pts4[j].X = (Xpos + Width + y - radius);
                    pts4[j].Y = (Ypos - tdex + radius);

                    pts7[j].X = (Xpos + Width + tdex - radius);
                    pts7[j].Y = (Ypos + Height + y - radius);
                    pts8[j].X = (Xpos + Width + y - radius);
                    pts8[j].Y = (Ypos + Height + tdex - radius);

                    pts5[j].X = (Xpos - tdex + radius);
                    pts5[j].Y = (Ypos + Height + y - radius);
                    pts6[j].X = (Xpos - y + radius);
                    pts6[j].Y = (Ypos + Height + tdex - radius);
                    j++;
                }
                // The last point of each odd list is replaced by the second-to-last point of its
                // partner list so the two octants of a corner meet. This needs at least two points
                // per list, which is why RoundRadius accepts only values above 1.
                j--;
                pts1[j].X = pts2[j - 1].X;
                pts1[j].Y = pts2[j - 1].Y;
                pts3[j].X = pts4[j - 1].X;
                pts3[j].Y = pts4[j - 1].Y;
                pts7[j].X = pts8[j - 1].X;
                pts7[j].Y = pts8[j - 1].Y;
                pts5[j].X = pts6[j - 1].X;
                pts5[j].Y = pts6[j - 1].Y;

                gs.DrawLines(drawpen, pts1);
                gs.DrawLines(drawpen, pts2);
                gs.DrawLines(drawpen, pts3);
                gs.DrawLines(drawpen, pts4);
                gs.DrawLines(drawpen, pts5);
                gs.DrawLines(drawpen, pts6);
                gs.DrawLines(drawpen, pts7);
                gs.DrawLines(drawpen, pts8);
                // Straight edges run one pixel past the arc ends (radius - 1 and radius + 1) so
                // they join the corner curves without a gap.
                gs.DrawLine(drawpen, Xpos, Ypos - 1 + radius, Xpos, Ypos + Height + 1 - radius);
                gs.DrawLine(drawpen, Xpos - 1 + radius, Ypos + Height, Xpos + Width + 1 - radius, Ypos + Height);
                gs.DrawLine(drawpen, Xpos + Width, Ypos + Height + 1 - radius, Xpos + Width, Ypos - 1 + radius);
                // The top edge is split at Xpos + 10 + radius, leaving sheight + 2 pixels open for
                // the caption drawn at Xpos + radius + 11.
                gs.DrawLine(drawpen, Xpos - 1 + radius, Ypos, Xpos + 10 + radius, Ypos);
                gs.DrawLine(drawpen, Xpos + 10 + radius + sheight + 2, Ypos, Xpos + Width + 1 - radius, Ypos);
            }
            else
            {
                gs.DrawLine(drawpen, Xpos, Ypos + radius, Xpos, Ypos + Height - radius);
                gs.DrawLine(drawpen, Xpos + radius, Ypos + Height, Xpos + Width - radius, Ypos + Height);
                gs.DrawLine(drawpen, Xpos + Width, Ypos + Height - radius, Xpos + Width, Ypos + radius);

                gs.DrawLine(drawpen, Xpos + radius, Ypos, Xpos + 10 + radius, Ypos);
                gs.DrawLine(drawpen, Xpos + 10 + radius + sheight + 2, Ypos, Xpos + Width - radius, Ypos);
            }
            if (bColor1 == true)
            {
                if (text != "")
                {
                    // Text is centred vertically on the top line by lifting it half its measured
                    // height.
                    gs.DrawString(text, this.Font, textBrush, Xpos + radius + 11, Ypos - tHeight / 2);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            #region BackGround picture			
            int igap;
            if (_bSetPannel == false)
            {
                if (pictureBackGround != null && pictureBackGround.Image != null)
                {
                    {
                        // Draws the picture box's image shifted by the offset between the two
                        // controls. For this control at (50, 30) and the picture box at (0, 0),
                        // the image is drawn at (-50, -30), so the part lying under this control
                        // shows through.
                        igap = (base.Top - pictureBackGround.Top);
                        
                        int x = (base.Left - pictureBackGround.Left);
                        Rectangle srcRect = new Rectangle(0, 0, pictureBackGround.Image.Width, pictureBackGround.Image.Height);
                        Rectangle destRect = new Rectangle(-x, -igap, pictureBackGround.Image.Width, pictureBackGround.Image.Height);
                        gs.DrawImage(pictureBackGround.Image, destRect, srcRect, GraphicsUnit.Pixel);
                    }
                }
                else
                {
                    gs.Clear(this.BackColor);
                }
            }
            else
            {
                // With an own image the control takes the image's size on every paint and draws
                // the image at its origin.
                base.Width = _BackImage.Width;
                base.Height = _BackImage.Height;
                Rectangle srcRect = new Rectangle(0, 0, _BackImage.Width, _BackImage.Height);
                gs.DrawImage(_BackImage, 0, 0, srcRect, GraphicsUnit.Pixel);
            }

            #endregion BackGround picture			
            switch (nFrameStyle)
            {
                case FRAMESTYLES.Rectangle:
                    // Frame inset: 10 pixels at the sides, top at 2 + wFontHeight / 2. For Height
                    // 100 and wFontHeight 14 the frame spans y = 9 to 90.
                    DrawBeveledFrame(10, 2 + (wFontHeight / 2), this.Width - 20, (this.Height - (5 + wFontHeight)), 0, this.Text, penFrame1, true);
                    break;

                case FRAMESTYLES.Rectangle3D:
                    DrawBeveledFrame(10, 2 + (wFontHeight / 2), this.Width - 20, this.Height - (5 + wFontHeight), 0, this.Text, penFrame1, true);
                    // The second, inner frame is one pixel inside the first and uses penFrame2. It
                    // is passed the same text so it leaves the same caption gap, but bColor1 false
                    // keeps the caption from being drawn twice.
                    DrawBeveledFrame(11, 3 + (wFontHeight / 2), this.Width - 22, this.Height - (7 + wFontHeight), 0, this.Text, penFrame2, false);
                    break;
            
                case FRAMESTYLES.RoundRectangle:
                    DrawBeveledFrame(10, 2 + (wFontHeight / 2), this.Width - 20, this.Height - (5 + wFontHeight), nRoundRadius, this.Text, penFrame1, true);
                    break;

                case FRAMESTYLES.RoundRectangle3D:
                    DrawBeveledFrame(10, 2 + (wFontHeight / 2), this.Width - 20, this.Height - (5 + wFontHeight), nRoundRadius, this.Text, penFrame1, true);
                    // Inner rounded frame uses a radius one smaller so its corners follow the
                    // outer ones.
                    DrawBeveledFrame(11, 3 + (wFontHeight / 2), this.Width - 22, this.Height - (7 + wFontHeight), nRoundRadius - 1, this.Text, penFrame2, false);
                    break;

                case FRAMESTYLES.None:
                    break;
            }
        }

        /// <summary>
        /// Left empty so the background is not erased before OnPaint, which repaints the whole area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // for disable background repaint
        }
        protected override void OnResize(EventArgs e)
        {
            if (licenseState != Licensing.LicenseGuard.LoadResult.Invalid)
            {
                // Disposes the previous Graphics before creating one for the new size, so only one
                // is held at a time.
                if (gs != null)
                {
                    gs.Dispose();
                    gs = null;
                }
                gs = CreateGraphics();
            }
            // Measures a single digit to get the font's line height for frame placement.
            wFontHeight = (int)gs.MeasureString("7", base.Font).Height;
        }
        public override string Text
        {
            get { return base.Text; }
            set
            {
                // Invalidates so the caption and the gap in the top edge are redrawn for the new
                // text.
                base.Text = value;
                this.Invalidate();
            }
        }
        #endregion Color
        public SmartGroupBox()
        {
        }
        public FRAMESTYLES FrameStyle
        {
            get { return nFrameStyle; }
            set
            {
                nFrameStyle = value;
                this.Invalidate();
            }
        }

        public Color TextColor
        {    
            get { return textBrush.Color; }
            set
            {
                textBrush.Color = value;
                this.Invalidate();
            }
        }

        public Color FrameLineColor1
        {
            get { return penFrame1.Color; }
            set
            {
                penFrame1.Color = value;
                Invalidate();
            }
        }

        public Color FrameLineColor2
        {
            get { return penFrame2.Color; }
            set
            {
                penFrame2.Color = value;
                this.Invalidate();
            }
        }

        public int FrameLineThickness
        {    
            get { return nFrameLineThickness; }
            set
            {
                nFrameLineThickness = value;

                // Both pens get the same width, so the outer and inner frames of the 3D styles
                // stay matched.
                penFrame1.Width = value;
                penFrame2.Width = value;

                this.Invalidate();
            }
        }

        public int RoundRadius
        {
            get { return nRoundRadius; }
            set
            {
                // Values of 1 or less are ignored and the old radius is kept.
                if (value > 1)
                {
                    nRoundRadius = value;
                    this.Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Rectangle and RoundRectangle draw one frame; the 3D variants add an inner frame in
        /// FrameLineColor2; None draws only the background.
        /// </summary>
        public enum FRAMESTYLES
        {
            None,
            Rectangle,
            Rectangle3D,
            RoundRectangle,
            RoundRectangle3D
        };
    }
}
