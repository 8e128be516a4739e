/*
 * Draws a check box control entirely by hand: a square box with an inset edge and a tick, or a
 * pair of custom state images, then the caption to the right of the box, aligned vertically as
 * chosen. The area behind the control can be filled with the matching slice of a background image
 * taken from one of three sources: a picture box, a SmartInnerForm or a SmartGroupBox. Setting one
 * source blocks the other two until it is cleared with null. Drawing runs on two paths. OnPaint
 * draws to the paint-event surface when the licence result is not Valid, and otherwise calls
 * Compile, which draws through a Graphics created in the constructor and again at each resize.
 * Mouse down toggles the state, and a click shows a licence warning whenever the result is not
 * Valid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LicenseGuard;

namespace CalnoRix
{
    public class SmartCheckBox : Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
    {
        
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Source of the background image. Only its Image and its Top/Left position are read. In
        /// form and group modes a new PictureBox at position 0,0 is created here when none exists,
        /// so only its Image matters.
        /// </summary>
        private PictureBox BackImg;

        /// <summary>
        /// Brush for the caption text. The ForeColor setter keeps its colour in step with
        /// ForeColor.
        /// </summary>
        private SolidBrush BackBrush;
        private SolidBrush FreeBrush;

        private TextVerAlign textVAlign = TextVerAlign.Middle;

        private Font SymbolFont;
        private SolidBrush CheckFreeBrush;

        /// <summary>
        /// Always the same colour as CheckFreeBrush. It repaints lines inside the box in the fill
        /// colour, which trims the ends of the tick.
        /// </summary>
        private Pen CheckFreePen;
        /// <summary>
        /// Dark inner edge drawn along the top and left of the box, giving it a sunken look.
        /// </summary>
        private Pen CheckBorderPen;

        /// <summary>
        /// Set together with CheckBorderPen. Only the CheckBoxForeColor getter reads it.
        /// </summary>
        private Pen CheckBorderLightPen;

        /// <summary>
        /// Outer frame of the box. Its colour is the border colour lightened by 130 per channel.
        /// </summary>
        private Pen CheckFramePen;

        private Pen CheckCheckPen;

        /// <summary>
        /// Side length of the drawn box in pixels. The public setter ignores values below 14.
        /// </summary>
        private int CheckBoxSymbol = 14;

        //Состояние CheckBox.
        private bool IsChecked = false;

        //Параметры обработки рисующего контекста.
        private int Width1 = 100;
        /// <summary>
        /// Created once in the constructor. Compile draws through it directly instead of waiting
        /// for a paint event.
        /// </summary>
        private Graphics GFX;
        //Картинка S.
        Image ImageOn = null;

        //Картинка Z.
        Image ImageOff = null;

        /// <summary>
        /// Number of stacked one-pixel tick polylines, which sets how thick the tick is.
        /// </summary>
        int CheckLineEndWidth = 3;

        /// <summary>
        /// Refreshed at the start of every OnPaint. Compile reuses the last value, so it depends on
        /// a paint having run before it.
        /// </summary>
        bool IfInGroupBox;

        /// <summary>
        /// Result of the licence check made in the constructor. It picks the paint path and decides
        /// whether a click shows the warning.
        /// </summary>
        private LicenseChecker.ExtractResult licenseResult;

        private bool initVisible = true;

        public bool InitVisible
        {
            get { return initVisible; }
            set { initVisible = value; }
        }

        public SmartCheckBox()
        {
            InitializeComponent();

            initVisible = true;

            BackImg = null;

            // The names are swapped against their use. BackBrush draws the text in ForeColor.
            BackBrush = new SolidBrush(this.ForeColor);
            FreeBrush = new SolidBrush(this.BackColor);
            textVAlign = TextVerAlign.Middle;

            // symbol
            CheckBoxSymbol = 14;
            IsChecked = false;
            CheckLineEndWidth = 3;

            SymbolFont = new Font("Tahoma", 5, FontStyle.Regular);

            CheckFreeBrush = new SolidBrush(Color.White);

            CheckBorderPen = new Pen(Color.Black);

            CheckBorderLightPen = new Pen(Color.Black, 2);

            CheckFramePen = new Pen(Color.LightGray);
            int R, G, B;
            // Calc_Tips clamps each channel to 0..255. For black, 0+130 gives a grey frame of
            // (130,130,130).
            R = Calc_Tips(CheckBorderPen.Color.R + 130, 0, 255);
            G = Calc_Tips(CheckBorderPen.Color.G + 130, 0, 255);
            B = Calc_Tips(CheckBorderPen.Color.B + 130, 0, 255);
            CheckFramePen.Color = System.Drawing.Color.FromArgb(R, G, B);

            CheckFreePen = new Pen(CheckFreeBrush.Color);

            CheckCheckPen = new Pen(Color.Green);

            // This surface is used by every later Compile call; OnResize takes it again at each
            // new size.
            GFX = this.CreateGraphics();

            // Width1 is 100, which matches the width already set by InitializeComponent.
            this.Width = Width1;

            // If the check throws, the exception is swallowed and licenseResult keeps its default
            // value. Clicks and painting then follow the not-Valid paths unless that default
            // equals Valid.
            try
            {
                licenseResult = LicenseChecker.ExtractComponents();
            }
            catch (Exception exc)
            {
                exc.ToString();
            }
        }

        /// <summary>
        /// выравнивание текста по вертикали
        /// </summary>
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
        /// картинка для элемента
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return BackImg;
            }
            set
            {
                // The three background sources are mutually exclusive. When a form (used1) or
                // group box (used2) source is active, this setter does nothing.
                if (used1)
                    return;

                if (used2)
                    return;

                // A non-null picture box is stored and blocks the other sources; the control
                // repaints only when the box already holds an Image.
                if (value != null)
                {
                    used0 = true;
                    BackImg = value;

                    if (value.Image != null)
                    {
                        Invalidate();
                    }


                }
                else
                {
                    // Null releases picture-box mode, so a form or group box source can be set
                    // afterwards.
                    used0 = false;
                    BackImg = value;

                    Invalidate();
                }

            }
        }
        bool used0;
        SmartInnerForm sif;

        /// <summary>
        /// картинка для элемента
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            set
            {
                if (used0)
                    return;

                if (used2)
                    return;

                // sif is stored before the try. A later failure still leaves it returned by the
                // getter.
                sif = value;

                try
                {
                    // Creating a holder PictureBox here means later drawing can always read
                    // BackImg.Image in this mode.
                    if (BackImg == null)
                        BackImg = new PictureBox();

                    if (sif != null)
                    {
                        used1 = true;

                        if (sif.BackImage != null)
                        {
                            BackImg.Image = sif.BackImage;
                            Invalidate();
                        }

                    }
                    else
                    {
                        // Clearing drops the holder entirely, so Compile falls back to a plain
                        // BackColor fill.
                        BackImg = null;

                        used1 = false;
                    }
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }
            }
            get
            {
                return sif;
            }
        }

        bool used1;

        SmartGroupBox sgb;
        /// <summary>
        /// картинка для элемента
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            set
            {
                if (used0)
                    return;

                if (used1)
                    return;

                sgb = value;

                try
                {
                    if (BackImg == null)
                        BackImg = new PictureBox();

                    if (sgb != null)
                    {
                        used2 = true;

                        // imgInGroupBox records that the image belongs to the group box itself.
                        // Offsets are then measured from the group box rather than from the form.
                        if (sgb.Image != null)
                        {
                            imgInGroupBox = true;
                            BackImg.Image = sgb.Image;
                            Invalidate();
                        }
                        else
                            imgInGroupBox = false;
                    }
                    else
                    {
                        BackImg = null;
                        used2 = false;
                    }
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }
            }
            get
            {
                return sgb;
            }
        }
        bool used2;

        bool imgInGroupBox;

        /// <summary>
        /// Works only in group-box mode. It swaps the image and marks it as the group box's own. It
        /// does not invalidate, so the change shows at the next redraw.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (used2)
            {
                BackImg.Image = img;

                imgInGroupBox = true;
            }
        }

        /// <summary>
        /// толщина линии символа Checkbox
        /// </summary>
        public int CheckLineWidth
        {
            get
            {
                return CheckLineEndWidth;
            }
            set
            {
                // No range check is made. A value of 0 or less draws no tick, because the tick
                // loop runs CheckLineEndWidth times.
                CheckLineEndWidth = value;
                Invalidate();
            }
        }

        /// <summary>
        /// контрол text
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
                // Redraws at once through GFX rather than invalidating, whatever the licence
                // result.
                Compile();
            }
        }

        /// <summary>
        /// цвет фона контрола
        /// </summary>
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
        /// цвет текста
        /// </summary>
        public override System.Drawing.Color ForeColor
        {
            set
            {
                base.ForeColor = value;
                // Keeps the text brush in step with the new colour.
                BackBrush.Color = this.ForeColor;
                Invalidate();
            }
            get
            {
                return base.ForeColor;
            }
        }

        /// <summary>
        /// Clamps Val into MinVal..MaxVal. For example, Calc_Tips(330, 0, 255) returns 255 and
        /// Calc_Tips(-5, 0, 255) returns 0.
        /// </summary>
        private int Calc_Tips(int Val, int MinVal, int MaxVal)
        {
            if (Val > MaxVal) return MaxVal;
            if (Val < MinVal) return MinVal;
            return Val;
        }

        /// <summary>
        /// цвет чек бокса
        /// </summary>
        public System.Drawing.Color CheckBoxBackColor
        {
            get
            {
                return CheckFreeBrush.Color;
            }
            set
            {
                CheckFreeBrush.Color = value;
                // The trimming pen must match the fill, or the lines drawn by DrawCheckSymbol
                // would show as a visible inner frame.
                CheckFreePen.Color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// цвет границы чек бокса
        /// </summary>
        public System.Drawing.Color CheckBoxForeColor
        {
            get
            {
                return CheckBorderLightPen.Color;
            }
            set
            {
                CheckBorderLightPen.Color = value;
                CheckBorderPen.Color = value;

                int R, G, B;
                // For example, a border colour of (200,50,0) gives a frame of (255,180,130).
                R = Calc_Tips(CheckBorderPen.Color.R + 130, 0, 255);
                G = Calc_Tips(CheckBorderPen.Color.G + 130, 0, 255);
                B = Calc_Tips(CheckBorderPen.Color.B + 130, 0, 255);
                CheckFramePen.Color = System.Drawing.Color.FromArgb(R, G, B);


                Invalidate();
            }
        }


        public System.Drawing.Color CheckBoxCheckColor
        {
            get {return CheckCheckPen.Color;}
            set {CheckCheckPen.Color = value; Invalidate();}
        }

        /// <summary>
        /// Размер "чекалки"
        /// </summary>
        public int CheckBoxSymbolSize
        {
            get
            {
                return CheckBoxSymbol;
            }
            set
            {
                // Sizes below 14 are silently ignored. DrawCheckSymbol also draws at no less than
                // 14.
                if (value >= 14)
                {
                    CheckBoxSymbol = value;
                    Invalidate();
                }
            }
        }


        protected override void OnClick(EventArgs e)
        {

            // The message is shown before the base Click is raised, so Click still fires after the
            // warning.
            if (licenseResult != LicenseChecker.ExtractResult.Valid)
            {
                MessageBox.Show(Licensing.ProtectedAssembly.DecodeString(8226));
            }

            base.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // A double tap raises Click once more through the base method, skipping the licence
            // message in the override, and then raises DoubleClick.
            base.OnClick(e);
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Takes GFX again at the new size, as SmartGroupBox does: under Mono a Graphics keeps the
        /// size at which it was taken. Mono raises the first resize before the constructor stores GFX.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (GFX != null)
            {
                GFX.Dispose();
                GFX = this.CreateGraphics();
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Left empty so the system does not erase the background first. The paint code fills every
        /// pixel itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
        }

        /// <summary>
        /// перерисовка
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // This is an exact type match, so a subclass of SmartGroupBox is treated as a plain
            // parent.
            if (this.Parent.GetType() == typeof(SmartGroupBox))
            {
                IfInGroupBox = true;
            }
            else
                IfInGroupBox = false;

            if (licenseResult == LicenseChecker.ExtractResult.Valid)
            {
                Compile();
            }
            else
            {
                // Same layout as Compile, but drawn on the paint-event surface. For example, with
                // Height 30 and text 14 high, Middle gives TxtY 8 and Bottom gives TxtY 17.
                int XLeft, YTop;
                float TxtX = 0f;
                float TxtY = 0f;
                float BtnY = 0f;
                int Hidden2 = 0;

                SizeF stringSize = pe.Graphics.MeasureString(Text, Font);
                TxtX = Hidden2;

                switch (TextVAlign)
                {
                    case TextVerAlign.Top:
                        TxtY = 0;
                        break;
                    case TextVerAlign.Middle:
                        TxtY = (Height - stringSize.Height) / 2;
                        break;
                    case TextVerAlign.Bottom:
                        TxtY = Height - stringSize.Height + Hidden2 + 1;
                        break;
                }

                // Integer division happens before the float assignment. With Height 30 and size
                // 14, BtnY is 8, which centres the box.
                BtnY = (Height - CheckBoxSymbol) / 2;

                try
                {
                    // Any failure in this block falls back to the catch, including a BackImg that
                    // was never set. The catch draws a plain BackColor fill and the text.
                    if (BackImg.Image == null)
                    {
                        pe.Graphics.Clear(BackColor);
                        pe.Graphics.DrawString(Text, Font, BackBrush,
                                                  (float)TxtX + 5 + CheckBoxSymbol,
                                                  (float)(int)TxtY);
                    }
                    else
                    {
                        if (!IfInGroupBox)
                        {
                            // The image is shifted by the control's position relative to the
                            // picture box. For example, a control at (30,50) over a box at (10,20)
                            // draws the image from (-20,-30), so image pixel (20,30) lands at the
                            // control's corner.
                            YTop = Top - BackImg.Top;
                            XLeft = Left - BackImg.Left;
                        }
                        else
                        {
                            if (imgInGroupBox)
                            {
                                // The image is in group-box coordinates, so the control's own
                                // position inside the group is the offset.
                                YTop = Top;
                                XLeft = Left;
                            }
                            else
                            {
                                // The image is in the group box's parent coordinates, so the
                                // group's position is added to the control's own.
                                YTop = Top + this.Parent.Top;
                                XLeft = Left + this.Parent.Left;
                            }

                        }

                        Rectangle rct = new Rectangle(0, 0, BackImg.Image.Width, BackImg.Image.Height);
                        Rectangle rct1 = new Rectangle(-XLeft, -YTop, BackImg.Image.Width, BackImg.Image.Height);

                        pe.Graphics.DrawImage(BackImg.Image,
                                                    rct1,
                                                    rct, GraphicsUnit.Pixel);

                        pe.Graphics.DrawString(Text, Font, BackBrush,
                                            (float)TxtX + 5 + CheckBoxSymbol,
                                            (float)(int)TxtY);
                    }
                }
                catch (Exception exc)
                {
                    pe.Graphics.Clear(BackColor);
                    pe.Graphics.DrawString(Text, Font, BackBrush,
                                                  (float)TxtX + 5 + CheckBoxSymbol,
                                                  (float)(int)TxtY);
                    exc.ToString();
                }

                // The box is drawn last, over the background, at the left edge (TxtX is always 0).
                DrawCheckSymbol(pe.Graphics, (int)TxtX, (int)BtnY, CheckBoxSymbol, IsChecked);
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Draws the state at (x,y). A custom image for the current state is drawn at its natural
        /// size and replaces the box, the inset and the frame completely.
        /// </summary>
        private void DrawCheckSymbol(Graphics g, int x, int y, int sz, bool Chk)
        {
            if (Chk)
            {
                if (ImageOn != null)
                {
                    g.DrawImage(ImageOn,
                                new Rectangle(x, y, ImageOn.Width, ImageOn.Height),
                                new Rectangle(0, 0, ImageOn.Width, ImageOn.Height),
                                GraphicsUnit.Pixel);
                    return;
                }
            }
            else
                if (ImageOff != null)
                {
                    g.DrawImage(ImageOff,
                            new Rectangle(x, y, ImageOff.Width, ImageOff.Height),
                            new Rectangle(0, 0, ImageOff.Width, ImageOff.Height),
                            GraphicsUnit.Pixel);
                    return;
                }

            // This enforces the 14-pixel minimum that the tick geometry below relies on.
            if (sz <= 14)
                sz = 14;

            g.FillRectangle(CheckFreeBrush, x, y, sz, sz);
            g.DrawLine(CheckBorderPen, x + 1, y + 1, x + sz, y + 1);
            g.DrawLine(CheckBorderPen, x + 1, y + 1, x + 1, y + sz);


            if (Chk)
            {
                int dx1 = 0, dx2, dx3;
                int dtX = 0;

                // dx1 = sz/2 - (sz-14)/2 stays at 7 for even sizes. For example, sz 14 gives 7-0,
                // sz 20 gives 10-3, and sz 16 gives 8-1. The tick's low point therefore keeps its
                // horizontal place.
                dtX = (int)((sz - 14) / 2);

                dx1 = (int)(sz / 2 - dtX);
                Point[] pts = new Point[3]; //* координаты "чекалки"
                dx2 = CheckLineEndWidth - 1;
                dx3 = -1;
                // tt runs from -1 to CheckLineEndWidth-2. The default of 3 draws three copies
                // shifted down by one pixel each. For sz 14 and tt 0 the points are (3,6), (7,10)
                // and (13,4).
                for (int tt = dx3; tt < dx2; tt++)
                {
                    pts[0].X = x + 3;
                    pts[0].Y = y + 6 + tt;

                    pts[1].X = x + dx1;
                    pts[1].Y = y + (sz - 4) + tt;

                    pts[2].X = x + (sz - 1);
                    pts[2].Y = y + 4 + tt;

                    g.DrawLines(CheckCheckPen, pts);
                }

                // These two passes in the fill colour cut off tick pixels on column x+3 and on the
                // inner rectangle. The result is a clean gap between the tick and the edges.
                g.DrawLine(CheckFreePen, x + 3, y + 2, x + 3, y + sz - 2);
                g.DrawRectangle(CheckFreePen, x + 2, y + 2, sz - 3, sz - 3);
            }

            // The frame is drawn in both states, so it always sits on top of the fill and the
            // tick.
            g.DrawRectangle(CheckFramePen, x, y, sz, sz);
        }

        /// <summary>
        /// компилирование
        /// </summary>
        private void Compile()
        {
            int XLeft, YTop;
            float TxtX = 0f;
            float TxtY = 0f;
            float BtnY = 0f;
            int Hidden2 = 0;

            // The measurement uses GFX, so it matches the surface that Compile draws on.
            SizeF stringSize = (SizeF)GFX.MeasureString(Text, Font);
            TxtX = Hidden2;

            switch (TextVAlign)
            {
                case TextVerAlign.Top:
                    TxtY = 0;
                    break;
                case TextVerAlign.Middle:
                    TxtY = (Height - stringSize.Height) / 2;
                    break;
                case TextVerAlign.Bottom:
                    TxtY = Height - stringSize.Height + Hidden2 + 1;
                    break;
            }

            BtnY = (Height - CheckBoxSymbol) / 2;

            // Unlike the OnPaint copy, a null BackImg is checked here, so it takes the plain path
            // instead of throwing.
            if (BackImg == null || BackImg.Image == null)
            {
                GFX.Clear(BackColor);
                GFX.DrawString(Text, Font, BackBrush,
                                          (float)TxtX + 5 + CheckBoxSymbol,
                                          (float)(int)TxtY);
            }
            else
            {

                if (!IfInGroupBox)
                {
                    YTop = Top - BackImg.Top;
                    XLeft = Left - BackImg.Left;
                }
                else
                {
                    if (imgInGroupBox)
                    {
                        YTop = Top;
                        XLeft = Left;
                    }
                    else
                    {
                        YTop = Top + this.Parent.Top;
                        XLeft = Left + this.Parent.Left;
                    }

                }

                Rectangle rct = new Rectangle(0, 0, BackImg.Image.Width, BackImg.Image.Height);
                Rectangle rct1 = new Rectangle(-XLeft, -YTop, BackImg.Image.Width, BackImg.Image.Height);

                GFX.DrawImage(BackImg.Image,
                                            rct1,
                                            rct, GraphicsUnit.Pixel);

                GFX.DrawString(Text, Font, BackBrush,
                                    (float)TxtX + 5 + CheckBoxSymbol,
                                    (float)(int)TxtY);
            }

            DrawCheckSymbol(GFX, (int)TxtX, (int)BtnY, CheckBoxSymbol, IsChecked);
        }

        /// <summary>
        /// переопределение MouseDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The state toggles on mouse down, before Click fires, and redraws at once whatever
            // the licence result.
            if (IsChecked)
            {
                IsChecked = false;
            }
            else
            {
                IsChecked = true;
            }

            Compile();

            base.OnMouseDown(e);
        }

        /// <summary>
        /// состояние
        /// </summary>
        public bool Checked
        {
            set
            {
                // No event is raised. If the licence is not Valid, the redraw goes through
                // OnPaint; otherwise it goes through Compile directly.
                IsChecked = value;

                if (licenseResult != LicenseChecker.ExtractResult.Valid)
                    Invalidate();
                else
                    Compile();
            }
            get
            {
                return IsChecked;
            }
        }

        /// <summary>
        /// картинка чекбокса
        /// </summary>
        public Image ImageCheckBox
        {
            set
            {
                // Setting null brings back the drawn box for the checked state.
                ImageOn = value;
                Invalidate();
            }
            get { return ImageOn; }
        }

        /// <summary>
        /// картинка 
        /// </summary>
        public Image ImageUnCheckBox
        {
            set
            {
                ImageOff = value;
                Invalidate();
            }
            get { return ImageOff; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (GFX != null) GFX.Dispose();
                if (SymbolFont != null) SymbolFont.Dispose();
                if (BackBrush != null) BackBrush.Dispose();
                if (FreeBrush != null) FreeBrush.Dispose();
                if (CheckFreeBrush != null) CheckFreeBrush.Dispose();
                if (CheckFreePen != null) CheckFreePen.Dispose();
                if (CheckBorderPen != null) CheckBorderPen.Dispose();
                if (CheckBorderLightPen != null) CheckBorderLightPen.Dispose();
                if (CheckFramePen != null) CheckFramePen.Dispose();
                if (CheckCheckPen != null) CheckCheckPen.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default 100x30 size inside a layout suspension.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SmartCheckBox
            // 
            this.Size = new System.Drawing.Size(100, 30);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// text
        /// </summary>
        public enum TextVerAlign
        {
            /// <summary>
            /// Text starts at the top edge.
            /// </summary>
            Top,
            /// <summary>
            /// Text is centred on the control's height.
            /// </summary>
            Middle,
            /// <summary>
            /// Text sits one pixel lower than flush with the bottom.
            /// </summary>
            Bottom
        }
    }
}
