/*
 * Draws a radio-style toggle with a circular or image symbol at the left edge and the caption to
 * its right, optionally over a slice of a background image so the control blends into its parent.
 * Painting takes one of two routes: OnPaint draws through the paint event's Graphics, while
 * SmartDrawControlInPicBox draws straight onto a Graphics created once in the constructor. OnPaint
 * hands off to the second route when licenseResult equals Valid. The background image reaches
 * BackPictureBox_1 through one of three mutually exclusive properties, and the flags set by each
 * block the other two. Setting Checked to true first clears every other instance on the same
 * parent with the same GroupID, and a mouse press sets Checked unless OutputOnly is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CalnoRix
{
    /// <summary>
    /// Paints its whole client area itself: OnPaintBackground is left empty so nothing is erased,
    /// and each draw route clears or covers the area before drawing the caption and symbol.
    /// </summary>
    public class SmartRadioButton : System.Windows.Forms.Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
    {

        public bool InitVisible
        {
            get
            {
                return _InitVisible;
            }
            set
            {
                _InitVisible = value;
            }
        }
        private bool _InitVisible = true;

        /// <summary>
        /// The setter redraws at once through the cached Graphics instead of calling Invalidate, so
        /// the new caption appears without waiting for a paint message.
        /// </summary>
        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                SmartDrawControlInPicBox();
            }
        }

        public override System.Drawing.Color BackColor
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

        /// <summary>
        /// The caption is always drawn with SForeBrush, so the brush colour must follow ForeColor
        /// here for the change to become visible.
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                SForeBrush.Color = ForeColor;
                Invalidate();
            }
        }
        /// <summary>
        /// Keeps a shifted channel inside 0..255, because Color.FromArgb throws on values outside
        /// that range; for example 40 - 120 = -80 becomes 0, and 200 + 90 = 290 becomes 255.
        /// </summary>
        private int ColorMinMax(int value1)
        {
            if (value1 > 255) return 255;
            if (value1 < 0) return 0;
            return value1;
        }

        public System.Drawing.Color RadioBackColor
        {
            get
            {
                return CircleBackBrush.Color;
            }
            set
            {
                CircleBackBrush.Color = value;
                Invalidate();
            }

        }

        /// <summary>
        /// The getter reads ccInnerEllipseBrush, while the drawn ring uses ccEllipsePen; the hint
        /// pen is the same colour darkened by 120 per channel, so (200, 100, 50) gives (80, 0, 0).
        /// </summary>
        public System.Drawing.Color RadioForeColor
        {
            get
            {
                return ccInnerEllipseBrush.Color;
            }
            set
            {
                ccInnerEllipseBrush.Color = value;
                ccEllipsePen.Color = value;
                int R = ColorMinMax(ccInnerEllipseBrush.Color.R - 120);
                int G = ColorMinMax(ccInnerEllipseBrush.Color.G - 120);
                int B = ColorMinMax(ccInnerEllipseBrush.Color.B - 120);
                cHintBoxPen.Color = Color.FromArgb(R, G, B);
                Invalidate();
            }
        }

        public System.Drawing.Color RadioCheckColor
        {
            get
            {
                return CheckBrush.Color;
            }
            set
            {
                CheckBrush.Color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Values below 14 are ignored, which keeps the size at 14 or more to match the floor
        /// CircleDraw2 applies; the size also pushes the caption right, starting at 5 + size
        /// pixels.
        /// </summary>
        public int RadioSymbolSize
        {
            get
            {
                return cRadioSymbolSize;
            }
            set
            {
                if (value >= 14)
                {
                    cRadioSymbolSize = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// When true, only OnMouseDown is blocked; code can still set Checked directly and still
        /// trigger the group clearing.
        /// </summary>
        public bool OutputOnly
        {
            get
            {
                return Tag_Enable_OutputOnly;
            }
            set
            {
                Tag_Enable_OutputOnly = value;
            }
        }

        //----
        private SolidBrush SForeBrush;
        private SolidBrush SBackBrush;
        private TextVerAlign ccTextAlign = TextVerAlign.Middle;
        private System.Drawing.Font cRadioFont;

        //----
        private bool ccShadow = false;
        private SolidBrush CircleBackBrush;//標記為'乾' 圓 背景色                  
        private SolidBrush ccInnerEllipseBrush;//標記為'濕' 內圓中心色
        private SolidBrush CheckBrush;
        private Pen ccEllipsePen;//標記為'乾' 圓 線條色
        private Pen cHintBoxPen;

        private int cRadioSymbolSize = 14;
        //---
        private bool Checked_2 = false;
        /// <summary>
        /// Matched against other instances on the same parent; the default of 0 puts all unchanged
        /// buttons on one parent into a single group.
        /// </summary>
        private int m_groupID;

        /// <summary>
        /// Optional replacement symbols; when present, CircleDraw2 draws them at their natural size
        /// and treats their top-left pixel colour as transparent.
        /// </summary>
        private Image CheckImage;
        private Image NotCheckImage;
        /// <summary>
        /// Bitmap copies made so GetPixel can read each image's key colour at (0, 0).
        /// </summary>
        private Bitmap CheckImages;
        private Bitmap NotCheckImages;
        private Color keyColor;
        private Color keyColor_sdk;

        /// <summary>
        /// Created in the constructor and recreated at the start of each direct redraw so it stays
        /// bound to the current handle.
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// Recomputed at the start of each OnPaint, so SmartDrawControlInPicBox reads the value
        /// from the last paint, which is false before the first one.
        /// </summary>
        private bool inGroupBox;
        private LicenseGuard.LicenseChecker.ExtractResult licenseResult;

        /// <summary>
        /// Holds the image painted behind the control: either the caller's PictureBox or an
        /// internal PictureBox carrying an image taken from a SmartInnerForm or SmartGroupBox.
        /// </summary>
        private PictureBox BackPictureBox_1;

        /// <summary>
        /// Set by a non-null BackPictureBox value; while true, BackPictureBox1 and BackPictureBox2
        /// ignore assignments.
        /// </summary>
        private bool canUse_BackPictureBox_2 = false;

        private SmartInnerForm m_BackPictureBox1;
        /// <summary>
        /// Set by a non-null BackPictureBox1; while true, BackPictureBox and BackPictureBox2 ignore
        /// assignments.
        /// </summary>
        private bool canUse_BackPictureBox_1_Prop = false;
        /// <summary>
        /// Set by a non-null BackPictureBox2; it blocks the other two sources and is what
        /// UserNotSupported_SetImage requires before acting.
        /// </summary>
        private bool canUse_BackPictureBox_2_Prop = false;

        private SmartGroupBox m_BackPictureBox2;
        /// <summary>
        /// True when the image is the group box's own; painting inside a group box then offsets by
        /// the control's own position only, because group box child coordinates already start at
        /// the image origin.
        /// </summary>
        private bool canUse_BackPictureBox_2_Group_Prop = false;

        private bool Tag_Enable_OutputOnly;
        private System.ComponentModel.IContainer container;

        /// <summary>
        /// Has effect only after BackPictureBox2 was given a group box; it swaps the image and
        /// switches offsets to the control's own position.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (canUse_BackPictureBox_2_Prop == true)
            {
                this.BackPictureBox_1.Image = img;
                this.canUse_BackPictureBox_2_Group_Prop = true;
            }
        }

        /// <summary>
        /// Ignored while a SmartInnerForm or SmartGroupBox source is held. A non-null box is stored
        /// and sets the lock flag, and null clears both the flag and the image.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return BackPictureBox_1;
            }
            set
            {
                if (canUse_BackPictureBox_1_Prop == true) return;
                if (canUse_BackPictureBox_2_Prop == true) return;

                if (value != null)
                {
                    this.canUse_BackPictureBox_2 = true;
                    this.BackPictureBox_1 = value;
                    if (value.Image != null)
                    {
                        Invalidate();
                    }
                }
                else
                {
                    this.canUse_BackPictureBox_2 = false;
                    this.BackPictureBox_1 = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Copies the SmartInnerForm's BackImage into an internal PictureBox; any exception during
        /// this is caught and discarded, and null releases the slot so the other sources work
        /// again.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return m_BackPictureBox1;
            }
            set
            {
                if (canUse_BackPictureBox_2 == true) return;
                if (canUse_BackPictureBox_2_Prop == true) return;

                this.m_BackPictureBox1 = value;
                try
                {
                    // A newly created PictureBox sits at (0, 0), so later offsets computed from
                    // its Top and Left equal the control's own position.
                    if (this.BackPictureBox_1 == null)
                        this.BackPictureBox_1 = new PictureBox();

                    if (m_BackPictureBox1 != null)
                    {
                        this.canUse_BackPictureBox_1_Prop = true;

                        if (this.m_BackPictureBox1.BackImage != null)
                        {
                            this.BackPictureBox_1.Image = this.m_BackPictureBox1.BackImage;
                            Invalidate();
                        }
                    }
                    else
                    {
                        this.BackPictureBox_1 = null;
                        this.canUse_BackPictureBox_1_Prop = false;
                    }

                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Works like BackPictureBox1 but takes the SmartGroupBox's Image and records whether that
        /// image exists, which changes how offsets are computed inside a group box.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return m_BackPictureBox2;
            }
            set
            {
                if (canUse_BackPictureBox_2 == true) return;
                if (canUse_BackPictureBox_1_Prop == true) return;

                this.m_BackPictureBox2 = value;
                try
                {
                    if (this.BackPictureBox_1 == null)
                        this.BackPictureBox_1 = new PictureBox();

                    if (m_BackPictureBox2 != null)
                    {
                        this.canUse_BackPictureBox_2_Prop = true;

                        // A group box without an image still claims the slot but leaves the group
                        // flag false, so painting inside it adds the parent's position to the
                        // offset.
                        if (this.m_BackPictureBox2.Image != null)
                        {
                            this.canUse_BackPictureBox_2_Group_Prop = true;

                            this.BackPictureBox_1.Image = this.m_BackPictureBox2.Image;
                            Invalidate();
                        }
                        else
                        {
                            this.canUse_BackPictureBox_2_Group_Prop = false;
                        }
                    }
                    else
                    {
                        this.BackPictureBox_1 = null;
                        this.canUse_BackPictureBox_2_Prop = false;
                    }

                }
                catch (System.Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        public bool Shadow
        {
            get
            {
                return ccShadow;
            }
            set
            {
                ccShadow = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Grouping covers only siblings under the same Parent; equal IDs under different parents
        /// never affect each other.
        /// </summary>
        public int GroupID
        {
            get
            {
                return m_groupID;
            }
            set
            {
                m_groupID = value;
            }
        }


        public SmartRadioButton()
        {
            this.InitVisible = true;
            InitializeComponent();

            this.BackPictureBox_1 = null;
            SForeBrush = new SolidBrush(this.ForeColor);
            SBackBrush = new SolidBrush(this.BackColor);
            this.ccTextAlign = TextVerAlign.Middle;
            this.cRadioFont = new Font("新細明體", 5, FontStyle.Regular);
            CircleBackBrush = new SolidBrush(Color.White);
            ccEllipsePen = new Pen(Color.Black);
            ccInnerEllipseBrush = new SolidBrush(Color.Black);
            cHintBoxPen = new Pen(Color.FromArgb(110, 110, 110));
            // Lightens the black outline by 90 per channel to (90, 90, 90), replacing the (110,
            // 110, 110) set just above.
            int R = ColorMinMax(ccEllipsePen.Color.R + 90);
            int G = ColorMinMax(ccEllipsePen.Color.G + 90);
            int B = ColorMinMax(ccEllipsePen.Color.B + 90);
            cHintBoxPen.Color = Color.FromArgb(R, G, B);
            CheckBrush = new SolidBrush(Color.Green);


            this.ccShadow = false;
            this.cRadioSymbolSize = 14;
            this.Checked_2 = false;
            this.m_groupID = 0;

            // Control.CreateGraphics needs a window handle, so this call forces the handle to be
            // created during construction.
            graphics = CreateGraphics();
            this.Width = 100;
            try
            {
                // The result selects the paint route and whether clicks show a message; if the
                // call throws, licenseResult keeps its default enum value.
                licenseResult = LicenseGuard.LicenseChecker.ExtractComponents();
            }
            catch (System.Exception ex)
            {
                ex.ToString();
            }
        }

        public TextVerAlign TextVAlign
        {
            get { return ccTextAlign; }
            set
            {
                ccTextAlign = value;
                Invalidate();
            }
        }



        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Compares the exact runtime type, so a class derived from SmartGroupBox does not
            // count; Parent must be non-null when painting reaches here.
            if (this.Parent.GetType() == typeof(SmartGroupBox))
                inGroupBox = true;
            else
                inGroupBox = false;

            // When Valid, the whole frame is drawn through the cached Graphics instead of
            // pe.Graphics, and this method returns without using the event's Graphics.
            if (licenseResult == LicenseGuard.LicenseChecker.ExtractResult.Valid)
            {
                SmartDrawControlInPicBox();
                base.OnPaint(pe);
                return;
            }
            int widthOffset;
            int heightOffset;


            float XX1 = 0; //左邊  
            float YY1 = 0; //上下
            float YY2 = 0;
            int x1 = 0;
            SizeF sz = pe.Graphics.MeasureString(this.Text, this.Font);
            XX1 = x1;
            // Caption placement for Height 30 and a text height of 12: Top gives 0, Middle gives
            // (30 - 12) / 2 = 9, Bottom gives 30 - 12 + 0 + 1 = 19.
            switch (ccTextAlign)
            {
                case TextVerAlign.Top:
                    YY1 = 0;
                    break;
                case TextVerAlign.Middle:
                    YY1 = (this.Height - sz.Height) / 2;
                    break;
                case TextVerAlign.Bottom:
                    YY1 = (this.Height) - sz.Height + x1 + 1;
                    break;
            }
            // Both operands are int, so the symbol's centre position uses integer division: Height
            // 31 with size 14 gives 17 / 2 = 8.
            YY2 = (this.Height - cRadioSymbolSize) / 2;
            try
            {
                // A null BackPictureBox_1 makes this line throw, and the catch below then paints
                // the same plain background and caption, so both cases look alike.
                if (BackPictureBox_1.Image == null)
                {
                    pe.Graphics.Clear(this.BackColor);
                    pe.Graphics.DrawString(this.Text, this.Font, SForeBrush, XX1 + 5 + cRadioSymbolSize, (int)YY1);
                }

                else
                {
                    // widthOffset holds the vertical distance and heightOffset the horizontal one.
                    // A control at Left 40, Top 25 over an image box at (10, 5) draws the image
                    // from (-30, -20), so the image point under the control's corner lands at (0,
                    // 0).
                    if (inGroupBox == false)
                    {
                        widthOffset = Top - BackPictureBox_1.Top;
                        heightOffset = Left - BackPictureBox_1.Left;
                    }
                    else
                    {
                        if (this.canUse_BackPictureBox_2_Group_Prop == false)
                        {
                            // For a group box without its own image, the group box position is
                            // added, so the image is aligned as if it sat at the origin of the
                            // group box's parent.
                            widthOffset = Top + this.Parent.Top;
                            heightOffset = Left + this.Parent.Left;
                        }
                        else
                        {
                            widthOffset = Top;
                            heightOffset = Left;
                        }
                    }

                    // !!!關鍵
                    Rectangle r1 = new Rectangle(0, 0,
                        BackPictureBox_1.Image.Width, BackPictureBox_1.Image.Height);
                    // The destination has the same size as the source, so the image is shifted but
                    // never scaled.
                    Rectangle r2 = new Rectangle(
                        -heightOffset,
                        -widthOffset,
                        BackPictureBox_1.Image.Width,
                        BackPictureBox_1.Image.Height);
                    pe.Graphics.DrawImage(BackPictureBox_1.Image, r2, r1, System.Drawing.GraphicsUnit.Pixel);//*****

                    pe.Graphics.DrawString(this.Text, this.Font, SForeBrush, XX1 + 5 + cRadioSymbolSize, (int)YY1);
                }

            }
            catch (Exception ex)
            {
                pe.Graphics.Clear(this.BackColor);
                pe.Graphics.DrawString(this.Text, this.Font, SForeBrush, XX1 + 5 + cRadioSymbolSize, (int)YY1);
                ex.ToString();
            }

            // The symbol is drawn last so it sits over the background and caption, always at x =
            // 0.
            CircleDraw2(pe.Graphics, (int)XX1, (int)YY2, cRadioSymbolSize, Checked_2);
            base.OnPaint(pe);
        }


        /// <summary>
        /// Image symbols return early and ignore R, and every pixel matching the key colour is left
        /// transparent. Otherwise a circle of at least 14 pixels is built from a filled disc,
        /// offset hint-coloured rings, an outline and, when checked, a centre dot.
        /// </summary>
        private void CircleDraw2(Graphics G, int X, int Y, int R, bool isChecked)
        {

            if (isChecked)
            {
                if (CheckImage != null)
                {
                    ImageAttributes imgAttr = new ImageAttributes();
                    imgAttr.SetColorKey(keyColor, keyColor);//要設定背景為透明色 白色
                    G.DrawImage(CheckImage, new Rectangle(X, Y, CheckImage.Width, CheckImage.Height),
                        0, 0, CheckImage.Width, CheckImage.Height, System.Drawing.GraphicsUnit.Pixel, imgAttr);
                    imgAttr.Dispose();
                    return;
                }
            }
            else
            {
                if (NotCheckImage != null)
                {
                    ImageAttributes imgAttr = new ImageAttributes();
                    imgAttr.SetColorKey(keyColor_sdk, keyColor_sdk);
                    //要設定背景為透明色                 白色    
                    G.DrawImage(NotCheckImage, new Rectangle(X, Y, NotCheckImage.Width, NotCheckImage.Height),
                        0, 0, NotCheckImage.Width, NotCheckImage.Height, System.Drawing.GraphicsUnit.Pixel, imgAttr);
                    imgAttr.Dispose();
                    return;
                }
            }


            // The floor keeps the dot size positive: with R = 14 and Shadow on, the dot is 14 - 9
            // = 5 pixels.
            if (R <= 14)
                R = 14;
            G.FillEllipse(this.CircleBackBrush, X, Y, R, R);//內圓
            // Two rings in the hint colour, each shifted one pixel, thicken the edge on one side;
            // Shadow adds two more rings shifted by two pixels.
            G.DrawEllipse(cHintBoxPen, X, Y + 1, R, R - 1);//外圓建構向上陰影
            G.DrawEllipse(cHintBoxPen, X + 1, Y, R - 1, R);//外圓建構向左陰影
            if (ccShadow == true)
            {
                G.DrawEllipse(cHintBoxPen, X, Y + 2, R, R - 2);//外圓建構向下陰影
                G.DrawEllipse(cHintBoxPen, X + 2, Y, R - 2, R);//外圓建構向右陰影
            }
            // The outline comes after the hint rings so it stays on top of them.
            G.DrawEllipse(ccEllipsePen, X, Y, R, R);//內圓


            // With Shadow the dot is inset 5 with size R - 9, so R = 14 gives a 5×5 dot at (X + 5,
            // Y + 5); without it, the dot is inset 3 with size R - 6, giving 8×8.
            if (isChecked)
            {
                if (ccShadow == true)
                {
                    G.FillEllipse(CheckBrush, X + 5, Y + 5, R - 9, R - 9);//中圓
                }
                else
                {
                    G.FillEllipse(CheckBrush, X + 3, Y + 3, R - 6, R - 6);//中圓
                }
            }
        }

        /// <summary>
        /// Repeats OnPaint's layout on the cached Graphics and is called directly from Text,
        /// Checked and OnMouseDown so changes show immediately. Unlike OnPaint, it tests for a null
        /// BackPictureBox_1 itself and has no catch.
        /// </summary>
        private void SmartDrawControlInPicBox()
        {
            int widthOffset;
            int heightOffset;

            float XX1 = 0; //左邊  
            float YY1 = 0; //上下
            float YY2 = 0;
            int x1 = 0;

            if (graphics != null) graphics.Dispose();
            graphics = CreateGraphics();
            SizeF sz = graphics.MeasureString(this.Text, this.Font);
            XX1 = x1;
            switch (ccTextAlign)
            {
                case TextVerAlign.Top:
                    YY1 = 0;
                    break;
                case TextVerAlign.Middle:
                    YY1 = (this.Height - sz.Height) / 2;
                    break;
                case TextVerAlign.Bottom:
                    YY1 = (this.Height) - sz.Height + x1 + 1;
                    break;
            }
            YY2 = (this.Height - cRadioSymbolSize) / 2;
            if (BackPictureBox_1 == null
               || BackPictureBox_1.Image == null)
            {
                graphics.Clear(this.BackColor);
                graphics.DrawString(this.Text, this.Font, SForeBrush, XX1 + 5 + cRadioSymbolSize, (int)YY1);
            }
            else
            {
                if (inGroupBox == false)
                {
                    widthOffset = Top - BackPictureBox_1.Top;
                    heightOffset = Left - BackPictureBox_1.Left;
                }
                else
                {
                    if (this.canUse_BackPictureBox_2_Group_Prop == false)
                    {
                        widthOffset = Top + this.Parent.Top;
                        heightOffset = Left + this.Parent.Left;
                    }
                    else
                    {
                        widthOffset = Top;
                        heightOffset = Left;
                    }
                }

                // !!!關鍵
                Rectangle r1 = new Rectangle(0, 0,
                    BackPictureBox_1.Image.Width, BackPictureBox_1.Image.Height);
                Rectangle r2 = new Rectangle(
                    -heightOffset,
                    -widthOffset,
                    BackPictureBox_1.Image.Width,
                    BackPictureBox_1.Image.Height);


                graphics.DrawImage(BackPictureBox_1.Image, r2, r1, GraphicsUnit.Pixel);
                graphics.DrawString(this.Text, this.Font, SForeBrush, XX1 + 5 + cRadioSymbolSize, (int)YY1);

            }//else

            CircleDraw2(graphics, (int)XX1, (int)YY2, cRadioSymbolSize, Checked_2);

        }



        /// <summary>
        /// Raises Resize and repaints so the caption and symbol follow the new size.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
        /// <summary>
        /// When licenseResult is not Valid, every click shows a message box before the base method
        /// raises Click.
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            if (licenseResult != LicenseGuard.LicenseChecker.ExtractResult.Valid)
            {
                MessageBox.Show("按鈕必須處於開放操作狀態,才能允許使用者觸控.");
            }
            base.OnClick(e);
        }
        /// <summary>
        /// Left empty so the background is not erased before painting; both draw routes cover the
        /// whole area themselves.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
        }

        /// <summary>
        /// The Checked setter clears the group peers and redraws, then the control redraws once
        /// more before MouseDown is raised. A press never unchecks, so pressing a checked button
        /// leaves it checked.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Tag_Enable_OutputOnly) return;

            Checked = true;
            SmartDrawControlInPicBox();
            base.OnMouseDown(e);
        }


        /// <summary>
        /// Peers are cleared before the new value is stored. A peer set to false does not walk the
        /// group again, so clearing cannot recurse. The redraw route matches the one OnPaint
        /// chooses.
        /// </summary>
        public bool Checked
        {
            get
            {
                return Checked_2;
            }
            set
            {
                if (value == true)
                {
                    this.TellMastherToUnchecked(this);
                }
                Checked_2 = value;
                if (licenseResult != LicenseGuard.LicenseChecker.ExtractResult.Valid)
                {
                    Invalidate();
                }
                else
                {
                    SmartDrawControlInPicBox();
                }
            }
        }


        /// <summary>
        /// The key colour is read only for a non-null image; assigning null keeps the old key
        /// colour, but CircleDraw2 then falls back to drawing the circle.
        /// </summary>
        public Image ImageCheckRadioButton
        {
            set
            {
                CheckImage = value;
                if (CheckImage != null)
                {
                    if (CheckImages != null) CheckImages.Dispose();
                    CheckImages = new Bitmap(CheckImage);
                    keyColor = CheckImages.GetPixel(0, 0);
                }
                Invalidate();
            }
            get
            {
                return CheckImage;
            }
        }
        public Image ImageUnCheckRadioButton
        {
            set
            {
                NotCheckImage = value;
                if (NotCheckImage != null)
                {
                    if (NotCheckImages != null) NotCheckImages.Dispose();
                    NotCheckImages = new Bitmap(NotCheckImage);
                    keyColor_sdk = NotCheckImages.GetPixel(0, 0);
                }
                Invalidate();
            }
            get
            {
                return NotCheckImage;
            }
        }
        /// <summary>
        /// Reaching Parent.Controls with no parent throws NullReferenceException, which is caught
        /// and ends the method with nothing cleared. Peers are compared by reference, and only
        /// those currently checked are set to false.
        /// </summary>
        private void TellMastherToUnchecked(SmartRadioButton radioButton)
        {
            int countOfControl;
            try
            {
                countOfControl = radioButton.Parent.Controls.Count;
            }
            catch (System.NullReferenceException ex)
            {
                ex.ToString();
                return;
            }
            Control thisControl;

            for (int i = 0; i < countOfControl; i++)
            {
                thisControl = radioButton.Parent.Controls[i];
                if (thisControl is SmartRadioButton)
                {
                    if (((SmartRadioButton)thisControl).GroupID == radioButton.GroupID)
                    {
                        if ((SmartRadioButton)radioButton != (SmartRadioButton)thisControl)
                        {
                            if (((SmartRadioButton)thisControl).Checked == true)
                            {
                                ((SmartRadioButton)thisControl).Checked = false;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Disposes the component container created in InitializeComponent before the base class
        /// releases the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.container != null)
                {
                    this.container.Dispose();
                }
                if (graphics != null) graphics.Dispose();
                if (SForeBrush != null) SForeBrush.Dispose();
                if (SBackBrush != null) SBackBrush.Dispose();
                if (CircleBackBrush != null) CircleBackBrush.Dispose();
                if (ccInnerEllipseBrush != null) ccInnerEllipseBrush.Dispose();
                if (CheckBrush != null) CheckBrush.Dispose();
                if (ccEllipsePen != null) ccEllipsePen.Dispose();
                if (cHintBoxPen != null) cHintBoxPen.Dispose();
                if (cRadioFont != null) cRadioFont.Dispose();
                if (CheckImages != null) CheckImages.Dispose();
                if (NotCheckImages != null) NotCheckImages.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.container = new System.ComponentModel.Container();
        }


        /// <summary>
        /// Affects only the caption's vertical position; the symbol is always centred vertically.
        /// </summary>
        public enum TextVerAlign
        {
            //垂直的  置中  置底
            Top,
            Middle,
            Bottom
        }
    }

}
