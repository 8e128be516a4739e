/*
 * Draws a touchscreen button either as a bevelled rectangle or from up, down and disable images,
 * optionally colour-keyed over a background picture, and turns pen presses into Click events
 * according to a mode (NORMAL, PUSH, RADIO) and a special function (NONE, SAFE, REPT, SAFE_REPT).
 * The MouseDown and MouseUp handlers update m_ButtonStatus and m_CurrentImage and start or stop a
 * RepeatTimer. Timer_Tick runs back on the UI thread and applies delayed presses and repeated
 * clicks. OnPaintBackground either paints the bevel itself or hands off to DrawButtonImage, which
 * is also called directly after every state change. Clicks and presses are acted on only while the
 * license result read at construction is Valid.
 */
namespace CalnoRix
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public partial class SmartButton : Control, SuspendLayoutInitial, UserInterface.IImageSetter
    {
        #region "members"
        /// <summary>
        /// Drives SAFE hold delays and REPT/SAFE_REPT repeats, and its tick runs Timer_Tick on the
        /// UI thread. Whether it is still running is also how MouseUp tells whether a hold delay
        /// has already elapsed.
        /// </summary>
        private RepeatTimer __Timer;
        /// <summary>
        /// Image drawn on the face: the up, down or disable image, depending on state. When it is
        /// null, the bevelled rectangle and text are painted instead.
        /// </summary>
        private Image m_CurrentImage;
        /// <summary>
        /// Mirrors Enabled and is set in OnEnabledChanged. While it is false, presses are ignored
        /// and ButtonUp/ButtonDown leave the face untouched.
        /// </summary>
        private bool m_ButtonEnableImage;
        private BUTTONMODE m_ButtonMode;
        private BUTSTATUS m_ButtonStatus;
        private SPECIALFUNC m_ButtonFunc;
        private int m_iSafeTime;
        private int m_iReseatSpeed;
        private int m_iGroupID;
        /// <summary>
        /// Set when a SAFE_REPT press starts. The first timer tick clears it when it presses the
        /// face and sends the first click, so MouseUp can tell a hold that never reached
        /// SafeInterval (still true) from one that did.
        /// </summary>
        private bool bSendClick;
        private bool m_bContainerCtrl;
        /// <summary>
        /// Extra offset added to the aligned text position, set through TextLocation.
        /// </summary>
        private Point mPosition;
        /// <summary>
        /// Text brushes for the up and down states, rebuilt whenever TextColor or TextDownColor
        /// changes.
        /// </summary>
        private Brush hColor;
        private Brush hDColor;
        private Color mTextColor;
        private Color mTextDownColor;
        private TextVerAlign mVAlign;
        private TextHorAlign mHAlign;
        private Color mColor;
        /// <summary>
        /// Fill brush for the bevel face, rebuilt from ButtonColor.
        /// </summary>
        private SolidBrush mMaskColor;
        /// <summary>
        /// Highlight and shadow pens of the bevel. ButtonColor derives their colours, and the up
        /// and down states swap which of them draws the top and left edges.
        /// </summary>
        private Pen hPen;
        private Pen lPen;
        /// <summary>
        /// Bevel width in pixels; each pixel is one pass of the outline loop.
        /// </summary>
        private int nOutline;
        /// <summary>
        /// Set once a REPT or SAFE_REPT tick has raised a click. A REPT release sends its own
        /// single click only when no tick fired, which is a short tap.
        /// </summary>
        private bool m_bSendClickNow;
        private bool bPicAutoSize;
        private Color m_ColorKey;
        private Bitmap m_bmpColorSample;
        private PictureBox PicBox;
        /// <summary>
        /// Pixel of the current image whose colour becomes transparent when the image is drawn over
        /// a background picture. It must lie inside the image, since GetPixel reads it.
        /// </summary>
        private Point pColorSample;
        /// <summary>
        /// True when the parent is a SmartGroupBox. It is recomputed only in OnPaintBackground, so
        /// DrawButtonImage uses the value from the last paint.
        /// </summary>
        private bool m_WithGroup;
        private bool m_bClickEventNext;
        private bool m_bNestedToggle;
        /// <summary>
        /// Acceleration state: iDetectCount counts ticks in the current stage, iRepeatInterverValue
        /// holds that stage's tick target, and iRepeatClickCount is the stage index into
        /// m_RepeatAccelerate.
        /// </summary>
        private int iDetectCount;
        private int iRepeatInterverValue;
        private int iRepeatClickCount;
        private RepeatAccelerate[] m_RepeatAccelerate;
        private Font mFont;
        /// <summary>
        /// License result read at construction. It is compared with Valid at the start of ButtonUp,
        /// ButtonDown, OnClick, OnDoubleClick and MouseDown.
        /// </summary>
        private Licensing.LicenseGuard.LoadResult m_cWinCE;
        private bool m_bInitVisible;
        /// <summary>
        /// bPicSel, ParentFormSel and picGroupSel record which of BackPictureBox, BackPictureBox1
        /// or BackPictureBox2 supplied the background. Each setter refuses to run while another
        /// source is selected.
        /// </summary>
        private bool bPicSel;
        private bool ParentFormSel;
        private SmartInnerForm m_ParentFormPicBox;
        private bool picGroupSel;
        /// <summary>
        /// True when the group source has its own image. In that case the button's Left/Top are
        /// used directly as the background offset.
        /// </summary>
        private bool picGroupPic;
        private SmartGroupBox m_ParentGroup;
        /// <summary>
        /// Extra background offset from UserNotSupported_SetXYOffset. It is applied only once
        /// bPicPositionSet is true, and nothing clears that flag.
        /// </summary>
        private int m_InnerX;
        private int m_InnerY;
        private bool bPicPositionSet;
        #endregion

        public Boolean InitVisible
        {
            get { return m_bInitVisible; }
            set { m_bInitVisible = value; }  //is not used yet.
        }

        #region "官方增加變數"
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                __Timer.SetRunning(false);
                hPen.Dispose();
                lPen.Dispose();
                mMaskColor.Dispose();
                hColor.Dispose();
                hDColor.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.__Timer = new SmartButton.RepeatTimer(this);
            this.__Timer.AddTickHandler(new System.EventHandler(this.Timer_Tick));
            this.SuspendLayout();
			//
			//SmartButton
			//
			this.Name = "SmartButton";
            this.mVAlign = TextVerAlign.Middle;
            this.mHAlign = TextHorAlign.Middle;
            this.Size = new System.Drawing.Size(130, 25);
            this.mTextColor = Color.Black;
            this.mTextDownColor = Color.White;
            this.MouseDown += new MouseEventHandler(SmartButton_MouseDown);
            this.MouseUp += new MouseEventHandler(SmartButton_MouseUp);
            this.ResumeLayout(false);
        }
        #endregion

		/// <summary>
		/// The order of setup matters. InitializeComponent creates the timer and sets the text
		/// colours that hColor and hDColor are built from, so it must run before those brushes are
		/// made.
		/// </summary>
		public SmartButton()
				: base()
		{
            InitVisible = true;
            this.InitializeComponent();
            m_CurrentImage = null;

            mbmp = null;
            m_CurrentImage = mbmp;
            m_ButtonEnableImage = true;
            m_ButtonMode = BUTTONMODE.NORMAL;
            m_ButtonStatus = BUTSTATUS.UP;
            m_ButtonFunc = SPECIALFUNC.NONE;
            m_iSafeTime = 200;
            m_iReseatSpeed = 200;
            m_iGroupID = 0;
            bSendClick = false;
            m_bContainerCtrl = false;

            hColor = new SolidBrush(TextColor);
            hDColor = new SolidBrush(TextDownColor);
            mColor = Color.Gray;
            mMaskColor = new SolidBrush(mColor);
            hPen = new Pen(Color.White);
            lPen = new Pen(Color.Black);
            // Goes through the property so that the bevel pens get derived, which means hPen and
            // lPen must already exist at this point.
            ButtonColor = Color.Gray;
            bPicAutoSize = true;
            PicBox = null;
            m_bClickEventNext = false;
            pColorSample.X = 0;
            pColorSample.Y = 0;
            nOutline = 1;
            m_RepeatAccelerate = null;
            // Does nothing yet, since the acceleration table is still null.
            InitRHandlerValue();
            mFont = new Font("Arial", 10f, FontStyle.Regular);

            // An exception here is swallowed, and m_cWinCE keeps its default value.
            try
            {
                m_cWinCE = Licensing.LicenseGuard.ExtractComponents();
            }
            catch (Exception e) { e.ToString(); }
		}

        /// <summary>
        /// Every repaint comes through here. With an image it delegates to DrawButtonImage, which
        /// draws on its own Graphics from CreateGraphics rather than on e.Graphics; otherwise it
        /// paints the bevel and text directly. A parent must be set, since Parent.GetType() is read
        /// first.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            int ix, iy, iT;
            float fx, fy;

            if (this.Parent.GetType() == typeof(SmartGroupBox))
                m_WithGroup = true;
            else
                m_WithGroup = false;

            if (m_CurrentImage != null)    //使用image
            {
                DrawButtonImage();
                return;
            }

            if (m_bContainerCtrl == false)
            {
                m_bContainerCtrl = true;
            }

            // Face fill first, then nOutline nested rings.
            e.Graphics.FillRectangle(mMaskColor, 0, 0, Width - 1, Height - 1);

            if (m_ButtonStatus == BUTSTATUS.UP)
            {
                // In the up state, each ring is a shadow rectangle whose top and left edges are
                // drawn over in the highlight pen, which gives a raised look. With Width 130,
                // Height 25 and nOutline 2, ring 0 spans (0,0,129,24) and ring 1 spans
                // (1,1,127,22).
                for (iy = 0; iy < nOutline; iy++)
                {
                    e.Graphics.DrawRectangle(lPen, iy, iy, Width - (iy + iy + 1), Height - (iy + iy + 1));
                    e.Graphics.DrawLine(hPen, iy, iy, Width - (iy + 1), iy);
                    e.Graphics.DrawLine(hPen, iy, iy, iy, Height - (iy + 1));
                }
            }
            else
            {
                // The down state swaps the pens so the top and left edges are dark, which gives a
                // sunken look.
                for (iy = 0; iy < nOutline; iy++)
                {
                    e.Graphics.DrawRectangle(hPen, iy, iy, Width - (iy + iy + 1), Height - (iy + iy + 1));
                    e.Graphics.DrawLine(lPen, iy, iy, Width - (iy + 1), iy);
                    e.Graphics.DrawLine(lPen, iy, iy, iy, Height - (iy + 1));
                }
            }

            // With no text, the paint ends after the bevel.
            if (Text!="")
            {

                fx = 0;
                fy = 0;
                SizeF fTem = e.Graphics.MeasureString(Text, Font);

                switch (TextHAlign)
                {
                    case TextHorAlign.Left: fx = 0; break;
                    // Centring example: Width 130 and a string 60 pixels wide give fx 35.
                    // TextLocation is then added, so an offset of (5,0) moves the text to x 40.
                    case TextHorAlign.Middle: fx = (Width - fTem.Width) / 2; break;
                    case TextHorAlign.Right: fx = Width - fTem.Width - 0; break;
                }
                switch (TextVAlign)
                {
                    case TextVerAlign.Top: fy = 0; break;
                    case TextVerAlign.Middle: fy = (Height - fTem.Height) / 2; break;
                    // Bottom places the text one pixel lower than flush with the lower edge.
                    case TextVerAlign.Bottom: fy = Height - fTem.Height + 0 + 1; break;
                }
                ix = mPosition.X + (int)fx;
                iT = mPosition.Y + (int)fy;
            }
            else
            {
                return;
            }

            // The text colour follows the state: TextColor when up, TextDownColor when down.
            if (m_ButtonStatus == BUTSTATUS.UP)
                e.Graphics.DrawString(Text, Font, hColor, (float)ix, (float)iT);
            else
                e.Graphics.DrawString(Text, Font, hDColor, (float)ix, (float)iT);
            return;
        }

        /// <summary>
        /// Clamps a colour channel to 0..255. For example, 200 + 90 = 290 becomes 255 and 50 - 120
        /// = -70 becomes 0.
        /// </summary>
        private int ValidColor(int val)
        {
            if (val < 0)
            {
                return 0;
            }
            else if (val > 255)
            {
                return 255;
            }
            return val;
        }
        #region "變數設定區"
        public Color ButtonColor
        {
            get
            {
                return this.mColor;
            }
            set
            {
                int iColorTemp;
                mColor = value;
                if (mMaskColor != null) mMaskColor.Dispose();
                mMaskColor = new SolidBrush(mColor);
                // The shadow pen is each channel minus 120 and the highlight pen is each channel
                // plus 90, both clamped, and the pens are recoloured in place. Gray (128,128,128)
                // gives a shadow of (8,8,8) and a highlight of (218,218,218).
                iColorTemp = ValidColor(mColor.R - 120);
                lPen.Color = Color.FromArgb(iColorTemp, ValidColor(mColor.G - 120), ValidColor(mColor.B - 120));
                iColorTemp = ValidColor(mColor.R + 90);
                hPen.Color = Color.FromArgb(iColorTemp, ValidColor(mColor.G + 90), ValidColor(mColor.B + 90));
                this.Invalidate();
            }
        }

        override public string Text
        {
            get { return base.Text; }
            set {
                    base.Text = value;  
                    this.Invalidate();
                }
        }

        public Color TextColor
        {
            get { return this.mTextColor; }
            set
            {
                mTextColor = value;
                if (hColor != null) hColor.Dispose();
                hColor = new SolidBrush(mTextColor);
                this.Invalidate();
            }
        }

        public Color TextDownColor
        {
            get { return this.mTextDownColor; }
            set
            {
                mTextDownColor = value;
                if (hDColor != null) hDColor.Dispose();
                hDColor = new SolidBrush(mTextDownColor);
                this.Invalidate();
            }
        }

        public Point TextLocation
        {
            get { return this.mPosition; }
            set
            {
                this.mPosition = value;
                this.Invalidate();
            }
        }

        public TextVerAlign TextVAlign
        {
            get { return this.mVAlign; }
            set
            {
                mVAlign = value;
                this.Invalidate();
            }
        }

        public TextHorAlign TextHAlign
        {
            get { return this.mHAlign; }
            set
            {
                mHAlign = value;
                this.Invalidate();
            }
        }

        private Image mbmpDown;
        public Image DownImage
        {
            get { return this.mbmpDown; }
            set
            {
                // The down image is only stored. It is shown at the next press or state change
                // that selects it.
                mbmpDown = value;
            }
        }

        private Image mbmp;
        public Image UpImage
        {
            get { return this.mbmp; }
            set
            {
                this.mbmp = value;
                // While the button is enabled, the new image becomes the face at once, and setting
                // null falls back to bevel painting. While it is disabled, the image is only
                // stored and returns with the next enable.
                if (m_ButtonEnableImage == true)
                {
                    this.m_CurrentImage = this.mbmp;
                    if (m_CurrentImage != null)
                    {
                        DrawButtonImage();
                    }
                }
            }
        }

        private Image mbmpDisable;
        public Image DisableImage
        {
            get { return this.mbmpDisable; }
            set
            {
                this.mbmpDisable = value;
				// Shown at once only while the button is disabled; otherwise it waits for the next
				// disable.
				if ( m_ButtonEnableImage == false && value != null )
				{
                	this.m_CurrentImage = value;
                	DrawButtonImage();
				}
            }
        }

        /// <summary>
        /// While NestedClickEventPrevent is set, the click paths switch base.Enabled off and on
        /// around each Click. This early return keeps those switches from redrawing the face and
        /// from raising EnabledChanged. The flag update above it still makes MouseDown ignore
        /// presses while the handler runs.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            this.m_ButtonEnableImage = this.Enabled;
            if (m_bNestedToggle)
            {
                return;
            }

            if( this.m_ButtonEnableImage == false )
            {
                // Without a disable image, the current face is redrawn unchanged.
                if( mbmpDisable != null )
                {
                    this.m_CurrentImage = this.mbmpDisable;
                }
                DrawButtonImage();
            }
            else
            {
                // Re-enabling restores the image that matches the remembered state.
                if (m_ButtonStatus == BUTSTATUS.DOWN)
                    this.m_CurrentImage = this.mbmpDown;
                else
                    this.m_CurrentImage = this.mbmp;
                DrawButtonImage();
            }
            base.OnEnabledChanged(e);
        }

        public BUTTONMODE Mode
        {
            get { return this.m_ButtonMode; }
            set
            {
                // PUSH and RADIO are silently refused while a repeat function is set, and
                // SpecialFunction refuses repeat functions in those modes, so repeating exists
                // only in NORMAL mode. When switching between the two, clear the repeat function
                // before changing the mode.
                if (value == BUTTONMODE.PUSH || value == BUTTONMODE.RADIO)
                {
                    if (m_ButtonFunc == SPECIALFUNC.REPT || m_ButtonFunc == SPECIALFUNC.SAFE_REPT)
                    {
                        return;
                    }
                }
                this.m_ButtonMode = value;
            }
        }

        /// <summary>
        /// When true, each Click is raised with the control disabled, so presses made while a
        /// handler runs are ignored.
        /// </summary>
        public bool NestedClickEventPrevent
        {
            get { return this.m_bClickEventNext; }
            set { m_bClickEventNext = value; }
        }

        private void SetNestedEnabled(bool value)
        {
            m_bNestedToggle = true;
            base.Enabled = value;
            m_bNestedToggle = false;
        }

        /// <summary>
        /// Releases the face: the up image and UP status are set and redrawn. CheckRadio calls it
        /// on the other radio buttons of a group. It does nothing while the button is disabled.
        /// </summary>
        public void ButtonUp()
        {
            if (m_cWinCE != Licensing.LicenseGuard.LoadResult.Valid)
            {
                return;
            }
            if (this.m_ButtonEnableImage == true)
            {
                this.m_CurrentImage = this.mbmp;
                this.m_ButtonStatus = BUTSTATUS .UP ;
                DrawButtonImage();
            }
        }

        /// <summary>
        /// Presses the face with the down image; no Click is raised.
        /// </summary>
        public void ButtonDown()
        {
            if (m_cWinCE != Licensing.LicenseGuard.LoadResult.Valid)
            {
                return;
            }
            if (this.m_ButtonEnableImage == true)
            {
                this.m_CurrentImage = this.mbmpDown;
                this.m_ButtonStatus = BUTSTATUS .DOWN ;
                DrawButtonImage();
            }
        }

        public void SetPosXY(int iXPos, int iYPos)
        {
            this.Top = iYPos;
            this.Left = iXPos;
        }

        public SmartButton.BUTSTATUS  ButtonStatus
        {
            get { return this.m_ButtonStatus ; }
        }

        public SPECIALFUNC SpecialFunction
        {
            get { return this.m_ButtonFunc; }
            set
            {
                if (m_ButtonMode == BUTTONMODE.PUSH || m_ButtonMode == BUTTONMODE.RADIO)
                {
                    if (value == SPECIALFUNC.REPT || value == SPECIALFUNC.SAFE_REPT)
                    {
                        return;
                    }
                }
                this.m_ButtonFunc = value;
            }
        }

        /// <summary>
        /// Milliseconds a SAFE or SAFE_REPT press must be held before it takes effect. It is read
        /// at each press.
        /// </summary>
        public int SafeInterval
        {
            get { return this.m_iSafeTime; }
            set { this.m_iSafeTime = value; }
        }

        /// <summary>
        /// Sets the timer at once. REPT uses this interval on each press when no acceleration table
        /// is set, and SAFE_REPT switches to it after the hold delay.
        /// </summary>
        public int RepeatInterval
        {
            get { return this.m_iReseatSpeed; }
            set
            {
                this.m_iReseatSpeed = value;
				this.__Timer.SetInterval(m_iReseatSpeed);
            }
        }

        /// <summary>
        /// Stages of a REPT press. Element 0 is read on assignment and on every press, so a
        /// non-null table needs at least one entry. MouseDown starts at stage 0's interval, and
        /// GetIntervalValue steps through the later stages.
        /// </summary>
        public SmartButton.RepeatAccelerate[] RepeatIntervalAccelerate
        {
            get { return this.m_RepeatAccelerate; }
            set
            {
                m_RepeatAccelerate = value;
                if (m_RepeatAccelerate != null)
                {
					this.__Timer.SetInterval(m_RepeatAccelerate[0].iInterval);
                }
            }
        }
        /// <summary>
        /// Radio buttons release each other only when they share this value and the same parent.
        /// With the default of 0, all radios on one parent form a single group.
        /// </summary>
        public int GroupID
        {
            get { return this.m_iGroupID; }
            set { this.m_iGroupID = value; }
        }

        public Point ColorKeySamplePosition
        {
            get { return this.pColorSample; }
            set { this.pColorSample = value; }
        }

        /// <summary>
        /// When true, the control is resized to the image and the image is drawn unscaled. When
        /// false, the whole image is stretched into the current size.
        /// </summary>
        public bool ButtonImageAutoSize
        {
            get { return this.bPicAutoSize; }
            set
            {
                this.bPicAutoSize = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Zero becomes 1. A negative value is kept, and then no ring is drawn.
        /// </summary>
        public int OutlinePixel
        {
            get { return this.nOutline; }
            set
            {
                if (value != 0)
                {
                    nOutline = value;
                }
                else
                {
                    nOutline = 1;
                }
                this.Invalidate();
            }
        }
        #endregion

        #region "連延bmp特效,按鈕連動"
        /// <summary>
        /// First background source: a PictureBox sharing the button's parent, whose image is drawn
        /// behind the colour-keyed face at the button's offset. Clearing it returns without
        /// repainting.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get { return PicBox; }
            set
            {
                if (ParentFormSel == true)
                    return;
                if (picGroupSel == true)
                    return;
                if (value == null)
                {
                    bPicSel = false;
                    PicBox = value;
                    return;
                }
                else
                {
                    bPicSel = true;
                    PicBox = value;
                }
                this.Invalidate();
                return;
            }
        }

        /// <summary>
        /// Second background source: the form's BackImage is copied into a PictureBox, which is
        /// created here when none exists, so DrawButtonImage can treat all sources alike. Null
        /// drops that PictureBox and releases the source, and any exception is swallowed.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get { return m_ParentFormPicBox; }
            set
            {
                if (bPicSel == true)
                    return;
                if (picGroupSel == true)
                {
                    return;
                }
                
                m_ParentFormPicBox = value;

                try
                {
                    if (PicBox == null)
                    {
                        PicBox = new PictureBox();
                    }

                    if (m_ParentFormPicBox != null)
                    {
                        ParentFormSel = true;
                        // If the form has no BackImage yet, the source stays selected with an
                        // empty PictureBox, and the face draws without a background.
                        if (m_ParentFormPicBox.BackImage != null)
                        {
                            PicBox.Image = m_ParentFormPicBox.BackImage;
                            this.Invalidate();
                        }
                    }
                    else
                    {
                        PicBox = null;
                        ParentFormSel = false;
                    }
                }
                catch (Exception e){ e.ToString(); }
            }
        }

        /// <summary>
        /// Third background source: a SmartGroupBox's Image, handled like BackPictureBox1.
        /// picGroupPic records whether the group had an image, which picks the offset rule in
        /// DrawButtonImage.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get { return m_ParentGroup; }
            set
            {
                if (bPicSel == true)
                    return;
                if (ParentFormSel == true)
                    return;
                m_ParentGroup = value;

                try
                {
                    if (PicBox == null)
                    {
                        PicBox = new PictureBox();
                    }
                    if (m_ParentGroup != null)
                    {
                        picGroupSel = true;
                        if (m_ParentGroup.Image != null)
                        {
                            picGroupPic = true;
                            PicBox.Image = m_ParentGroup.Image;
                            this.Invalidate();
                        }
                        else
                            picGroupPic = false;
                        return;
                    }
                    else
                    {
                        PicBox = null;
                        picGroupSel = false;
                        return;
                    }
                }
                catch (Exception e){ e.ToString(); return; }
            }
        }

        /// <summary>
        /// Replaces the group background image, but only while a group box is the source.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (picGroupSel == true)
            {
                this.PicBox.Image = img;
                picGroupPic = true;
            }
        }

        /// <summary>
        /// From now on this offset is added to the background position, and it is never turned off.
        /// </summary>
        public void UserNotSupported_SetXYOffset(int iXPos, int iYPos)
        {
            m_InnerX = iXPos;
            m_InnerY = iYPos;
            bPicPositionSet = true;
        }
        #endregion

        /// <summary>
        /// The control's own Click path is let through only for a plain NORMAL button with no
        /// special function. Every other mode and function raises Click itself from MouseUp or
        /// Timer_Tick through base.OnClick, which bypasses this filter.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (m_cWinCE != Licensing.LicenseGuard.LoadResult.Valid)
                return;

            if (m_ButtonEnableImage == true && m_ButtonMode == BUTTONMODE.NORMAL && m_ButtonFunc == SPECIALFUNC.NONE)
            {
                if (NestedClickEventPrevent)
                {
                    SetNestedEnabled(false);
                    base.OnClick(e);
                    SetNestedEnabled(true);
                }
                else
                {
                    base.OnClick(e);
                }
            }
        }

        /// <summary>
        /// Uses the same filter as OnClick, and a double tap on a plain button is raised as Click,
        /// not DoubleClick.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (m_cWinCE != Licensing.LicenseGuard.LoadResult.Valid)
                return;

            if (m_ButtonEnableImage == true && m_ButtonMode == BUTTONMODE.NORMAL && m_ButtonFunc == SPECIALFUNC.NONE)
            {
                if (NestedClickEventPrevent)
                {
                    SetNestedEnabled(false);
                    base.OnClick(e);
                    SetNestedEnabled(true);
                }
                else
                {
                    base.OnClick(e);
                }
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Press handling. NORMAL shows the down face at once unless a hold delay applies. The SAFE
        /// functions only start the timer and leave the real action to Timer_Tick, and MouseUp
        /// cancels the timer if the pen lifts first.
        /// </summary>
        private void SmartButton_MouseDown(Object sender, EventArgs e)
        {
            if (m_cWinCE != Licensing.LicenseGuard.LoadResult.Valid)
                return;

            if (m_ButtonEnableImage == false)
                return;

            // A RADIO with SAFE waits for the hold. Otherwise the other radios of the group are
            // released and this one is pressed at once.
            if (m_ButtonMode == BUTTONMODE.RADIO)
            {
                if (m_ButtonFunc == SPECIALFUNC.SAFE)
                {
                    this.__Timer.SetInterval(m_iSafeTime);
                    this.__Timer.SetRunning(true);
                    return;
                }
                CheckRadio(this);
                ButtonDown();
            }
            else if (m_ButtonMode == BUTTONMODE.NORMAL)
            {
                // The status goes DOWN even when the face is not redrawn yet, so a bevel repaint
                // during a hold delay already shows the down look.
                this.m_ButtonStatus = BUTSTATUS .DOWN ;

                // SAFE_REPT waits SafeInterval. Its first tick presses the face, sends a click and
                // switches to RepeatInterval.
                if (m_ButtonFunc == SPECIALFUNC.SAFE_REPT)
                {
                    this.__Timer.SetInterval(m_iSafeTime);
                    this.__Timer.SetRunning(true);                  
                    bSendClick = true;
                }
                else if (m_ButtonFunc == SPECIALFUNC.SAFE)
                {
                    this.__Timer.SetInterval(m_iSafeTime);
                    this.__Timer.SetRunning(true);
                }
				else
				{
                    m_CurrentImage = this.mbmpDown;
                    DrawButtonImage();

                    // REPT starts repeating at once with the first interval, and m_bSendClickNow
                    // stays false until a tick clicks.
                    if (m_ButtonFunc == SPECIALFUNC.REPT)
                    {
					    if( this.m_RepeatAccelerate == null )
						     this.__Timer.SetInterval(m_iReseatSpeed);
					    else
						     this.__Timer.SetInterval(this.m_RepeatAccelerate[0].iInterval);
                        this.__Timer.SetRunning(true);	
                        m_bSendClickNow = false;
                    }
				}
            }
            else if (m_ButtonMode == BUTTONMODE.PUSH)
            {
                // PUSH toggles on every press, and with SAFE the toggle waits for the hold. Its
                // Click comes on release.
                if (m_ButtonFunc == SPECIALFUNC.SAFE)
                {
                    this.__Timer.SetInterval(m_iSafeTime);
                    this.__Timer.SetRunning(true);
                }
                else if (this.m_ButtonStatus == BUTSTATUS.DOWN)
                {
                    ButtonUp();
                    this.m_ButtonStatus = BUTSTATUS.UP;
                }
                else
                {
                    ButtonDown();
                    this.m_ButtonStatus = BUTSTATUS.DOWN;
                }
            }
        }

        /// <summary>
        /// Release handling; it does not check the license result. A disabled NORMAL button still
        /// resets its status, so a later enable shows the up face.
        /// </summary>
        private void SmartButton_MouseUp(Object sender, MouseEventArgs e)
        {
            if (m_ButtonEnableImage == false)
            {
                if (m_ButtonMode == BUTTONMODE.NORMAL)
                {
                    this.m_ButtonStatus = BUTSTATUS.UP;
                    InitRHandlerValue();
                    this.__Timer.SetRunning(false);
                }
                return;
            }

            if (m_ButtonMode == BUTTONMODE.PUSH)
            {
                if (m_ButtonFunc == SPECIALFUNC.SAFE || m_ButtonFunc == SPECIALFUNC.NONE)
                {
                    // A stopped timer means either no delay was used or the hold delay already
                    // fired and toggled the button, so the release raises Click. A running timer
                    // means the pen lifted too early, so the delay is cancelled and nothing
                    // happens. Repeat functions never reach this point in PUSH mode.
                    if (!__Timer.IsRunning())
                    {
                        if (NestedClickEventPrevent)
                        {
                            SetNestedEnabled(false);
                            base.OnClick(e);
                            SetNestedEnabled(true);
                        }
                        else
                        {
                            base.OnClick(e);
                        }
                    }
                    else
                    {
                        __Timer.SetRunning(false);
                    }
                }
                return;
            }

            if (m_ButtonMode == BUTTONMODE.RADIO)
            {
                // RADIO follows the same release rule as PUSH.
                if (m_ButtonFunc == SPECIALFUNC.SAFE || m_ButtonFunc == SPECIALFUNC.NONE)
                {
                    if (!__Timer.IsRunning())
                    {
                        if (NestedClickEventPrevent)
                        {
                            SetNestedEnabled(false);
                            base.OnClick(e);
                            SetNestedEnabled(true);
                        }
                        else
                        {
                            base.OnClick(e);
                        }
                    }
                    else
                    {
                        __Timer.SetRunning(false);
                    }
                }
                return;
            }

            if (m_ButtonMode == BUTTONMODE.NORMAL )
            {
                m_ButtonStatus = BUTSTATUS.UP;

                // If the first SAFE_REPT tick ran, bSendClick is cleared and the face is released.
                // A hold cut short never pressed the face and sends no click. Either way the timer
                // stops.
                if( m_ButtonFunc == SPECIALFUNC.SAFE_REPT ) 
                {
                    if (!bSendClick)
                    {
                        ButtonUp();
                    }

                    if (__Timer.IsRunning())
                    {
                        this.__Timer.SetRunning(false);    
                    }

                    return;
                }
                else if (m_ButtonFunc == SPECIALFUNC.SAFE)
                {
                    // Only a hold that outlasted SafeInterval, whose tick already stopped the
                    // timer, releases the face and raises Click.
                    if (__Timer.IsRunning() == false)
                    {                          
                        ButtonUp();
                        if (NestedClickEventPrevent)
                        {
                            SetNestedEnabled(false);
                            base.OnClick(e);
                            SetNestedEnabled(true);
                        }
                        else
                        {
                            base.OnClick(e);
                        }
                    }
                    else
                    {
                        this.__Timer.SetRunning(false);   
                    }                      
                    return;
                }
				else if ( m_ButtonFunc == SPECIALFUNC.REPT )
				{
					// REPT resets the acceleration to stage 0, stops the timer and releases the
					// face. A tap that ended before the first tick still gets one click.
					InitRHandlerValue();
                    if (__Timer.IsRunning())
                    {
                        this.__Timer.SetRunning(false);
                        ButtonUp();
                        if (m_bSendClickNow == false)
                        {
                            if (NestedClickEventPrevent)
                            {
                                SetNestedEnabled(false);
                                base.OnClick(e);
                                SetNestedEnabled(true);
                            }
                            else
                            {
                                base.OnClick(e);
                            }
                        }
                    }
				}
                else
                {
                    // NONE restores the up face; the Click itself arrives through OnClick.
                    m_CurrentImage = this.mbmp;
                    DrawButtonImage();
                }
            }
        }

        /// <summary>
        /// Releases every other RADIO SmartButton with the same GroupID among the parent's direct
        /// children. Buttons in other containers are not touched.
        /// </summary>
        private void CheckRadio(SmartButton sbRadio)
        {
            int iCount;
            Control childCtrl;

            for (iCount = 0; iCount < sbRadio.Parent.Controls.Count; iCount++)
            {
                childCtrl = sbRadio.Parent.Controls[iCount];
                if (childCtrl is SmartButton)
                {
                    if (((SmartButton)childCtrl).Mode == BUTTONMODE.RADIO)
                    {
                        if (((SmartButton)childCtrl).GroupID == sbRadio.GroupID && sbRadio != (SmartButton)childCtrl)
                        {
                            ((SmartButton)childCtrl).ButtonUp();
                        }
                    }
                }
            }
        }

        private uint GetUintFromColor(Color aColor)
        {
            return (UInt32)(aColor.R | aColor.G << 8 | aColor.B << 0x10);
        }

        /// <summary>
        /// Draws on a Graphics from CreateGraphics, so it works outside a paint event and runs
        /// after each state change; if that Graphics cannot be created, nothing is drawn. Without
        /// an image it repeats the bevel painting of OnPaintBackground. With an image it draws the
        /// optional background and then the colour-keyed image, resizes the control when
        /// ButtonImageAutoSize is on, and draws the text last.
        /// </summary>
        private void DrawButtonImage()
        {
            int ix = 0, iy = 0;
            float fx, fy;
            Graphics g;
            try
            {
                g = this.CreateGraphics();
            }
            catch (Exception)
            {
                return;
            }

            if (m_CurrentImage == null)
            {
                g.FillRectangle(mMaskColor, 0, 0, Width - 1, Height - 1);

                if (m_ButtonStatus == BUTSTATUS.UP)
                {
                    for (int i = 0; i < nOutline; i++)
                    {
                        g.DrawRectangle(lPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        g.DrawLine(hPen, i, i, Width - (i + 1), i);
                        g.DrawLine(hPen, i, i, i, Height - (i + 1));
                    }
                }
                else
                {
                    for (int i = 0; i < nOutline; i++)
                    {
                        g.DrawRectangle(hPen, i, i, Width - (i + i + 1), Height - (i + i + 1));
                        g.DrawLine(lPen, i, i, Width - (i + 1), i);
                        g.DrawLine(lPen, i, i, i, Height - (i + 1));
                    }
                }

                if( Text!="")
                {
                    fx = 0;
                    fy = 0;
                    SizeF fTem = g.MeasureString(Text, Font);
                    switch (TextHAlign)
                    {
                        case TextHorAlign.Left: fx = 0; break;
                        case TextHorAlign.Middle: fx = (Width - fTem.Width) / 2; break;
                        case TextHorAlign.Right: fx = Width - fTem.Width - 0; break;
                    }
                    switch (TextVAlign)
                    {
                        case TextVerAlign.Top: fy = 0; break;
                        case TextVerAlign.Middle: fy = (Height - fTem.Height) / 2; break;
                        case TextVerAlign.Bottom: fy = Height - fTem.Height + 0 + 1; break;
                    }
                    ix = mPosition.X + (int)fx;
                    iy = mPosition.Y + (int)fy;

                    if (Text != null)
                    {
                        if (m_ButtonStatus == BUTSTATUS.UP)
                            g.DrawString(Text, Font, hColor, (float)ix, (float)iy);
                        else
                            g.DrawString(Text, Font, hDColor, (float)ix, (float)iy);
                    }
                }

                g.Dispose();
                return;
            }

            if (PicBox != null && PicBox.Image != null)
            {
                // The offset says where the button sits in the background image. Outside a group
                // both controls share a parent, so the offset is the difference of their
                // positions: Left 50 and a PictureBox at Left 10 give ix 40.
                if (m_WithGroup == false)
                {
                    if (bPicPositionSet)
                    {
                        iy = Top - PicBox.Top + m_InnerY;
                        ix = Left - PicBox.Left + m_InnerX;
                    }
                    else
                    {
                        iy = Top - PicBox.Top;
                        ix = Left - PicBox.Left;
                    }
                }
                else if (picGroupPic == false)
                {
                    // In a group without its own image, the background belongs to the group's
                    // parent, so the group's position is added to the button's.
                    if (bPicPositionSet)
                    {
                        iy = Top + Parent.Top + m_InnerY;
                        ix = Left + Parent.Left + m_InnerX;
                    }
                    else
                    {
                        iy = Top + Parent.Top;
                        ix = Left + Parent.Left;
                    }
                }
                else
                {
                    // A group with its own image is the background's origin, so the button's own
                    // position is the offset.
                    iy = Top;
                    ix = Left;
                }

                Rectangle srcRect = new Rectangle(0, 0, PicBox.Image.Width, PicBox.Image.Height);
                // Drawing the background at (-ix,-iy) puts background pixel (ix,iy) at the
                // button's top-left, so the face lines up with the picture around it.
                Rectangle backRect = new Rectangle(-ix, -iy, PicBox.Image.Width, PicBox.Image.Height);
                Rectangle btnRect = new Rectangle(0, 0, Width, Height);

                // On each draw, the key colour is sampled from a Bitmap copy of the current image,
                // and the copy is disposed at once. SetColorKey with the same low and high colour
                // then makes exactly that colour transparent.
                m_bmpColorSample = new Bitmap(m_CurrentImage);
                m_ColorKey = m_bmpColorSample.GetPixel(pColorSample.X, pColorSample.Y);
                m_bmpColorSample.Dispose();
                m_bmpColorSample = null;

                ImageAttributes attr = new ImageAttributes();
                attr.SetColorKey(m_ColorKey, m_ColorKey);
                g.DrawImage(PicBox.Image, backRect, srcRect, GraphicsUnit.Pixel);
                // With AutoSize on, a button-sized block is copied unscaled from the image's
                // top-left, and the control is resized to the image just below. With it off, the
                // whole image is stretched.
                if (bPicAutoSize == true)
                {
                    g.DrawImage(m_CurrentImage, btnRect, btnRect.X, btnRect.Y, btnRect.Width, btnRect.Height, GraphicsUnit.Pixel, attr);
                }
                else
                {
                    g.DrawImage(m_CurrentImage, btnRect, 0, 0, m_CurrentImage.Width, m_CurrentImage.Height, GraphicsUnit.Pixel, attr);
                }
                attr.Dispose();
            }
            else
            {
                // Without a background, the image is drawn opaque with the same sizing choice.
                Rectangle dtRect = new Rectangle(0, 0, Width, Height);
                if (bPicAutoSize == true)
                {
                    g.DrawImage(m_CurrentImage, dtRect, dtRect, GraphicsUnit.Pixel);
                }
                else
                {
                    Rectangle smRect = new Rectangle(0, 0, m_CurrentImage.Width, m_CurrentImage.Height);
                    g.DrawImage(m_CurrentImage, dtRect, smRect, GraphicsUnit.Pixel);
                }
            }

            // Resizing happens after drawing, so the first draw after an image change uses the old
            // size.
            if (this.bPicAutoSize == true)
            {
                if (m_CurrentImage.Width != Width)
                {
                    this.Width = m_CurrentImage.Width;
                }
                if (m_CurrentImage.Height != Height)
                {
                    this.Height = m_CurrentImage.Height;
                }                  
            }

            // The text is laid out as in OnPaintBackground, after any resize, so alignment uses
            // the new size.
            if (Text != "")
            {
                fx = 0;
                fy = 0;
                SizeF fTem = g.MeasureString(Text, Font);
                switch (TextHAlign)
                {
                    case TextHorAlign.Left: fx = 0; break;
                    case TextHorAlign.Middle: fx = (Width - fTem.Width) / 2; break;
                    case TextHorAlign.Right: fx = Width - fTem.Width - 0; break;
                }
                switch (TextVAlign)
                {
                    case TextVerAlign.Top: fy = 0; break;
                    case TextVerAlign.Middle: fy= (Height - fTem.Height) / 2; break;
                    case TextVerAlign.Bottom: fy = Height - fTem.Height + 0 + 1; break;
                }
                ix = mPosition.X + (int)fx;
                iy = mPosition.Y + (int)fy;
                if (Text != null)
                {
                    if (m_ButtonStatus == BUTSTATUS.UP)
                        g.DrawString(Text, Font, hColor, (float)ix, (float)iy);
                    else
                        g.DrawString(Text, Font, hDColor, (float)ix, (float)iy);
                }
            }
            g.Dispose();
        }

        #region "RepeatAccelerate"
        /// <summary>
        /// Resets the stage counters for a new press; it is skipped when there is no table.
        /// </summary>
        private void InitRHandlerValue()
        {
            if (m_RepeatAccelerate == null)
            {
                return;
            }

            iDetectCount = 0;
            iRepeatInterverValue = 0;
            iRepeatClickCount = 0;
        }

        /// <summary>
        /// Called after every REPT click. It applies the current stage's interval and counts the
        /// tick; when the count reaches that stage's iClickCount it moves to the next stage, and it
        /// stays on the last one. With stages {300 ms, 3} and {100 ms, 0}, the first four clicks
        /// come 300 ms apart and later ones 100 ms apart, because a new stage's interval is set on
        /// the tick after the switch.
        /// </summary>
        private void GetIntervalValue()
        {
            if (m_RepeatAccelerate == null)
            {
                return;
            }

            iDetectCount++;
            iRepeatInterverValue = m_RepeatAccelerate[iRepeatClickCount].iClickCount;
			this.__Timer.SetInterval(m_RepeatAccelerate[iRepeatClickCount].iInterval);

			if (iDetectCount == iRepeatInterverValue)
			{
				if (m_RepeatAccelerate.Length - 1 > iRepeatClickCount)
				{
					iRepeatClickCount++;
				}
				iDetectCount = 0;
        	}
        }
        #endregion

        #region "官方增加變數"


        /// <summary>
        /// Runs on the UI thread through Control.Invoke. SAFE is a one-shot hold delay: the timer
        /// stops and the delayed press is applied per mode. For NORMAL it only presses the face and
        /// leaves Click to MouseUp.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (m_ButtonFunc == SPECIALFUNC.SAFE)
            {
                this.__Timer.SetRunning(false);

                if (m_ButtonMode == BUTTONMODE.NORMAL)
                {
                    ButtonDown();
                }
                else if (m_ButtonMode == BUTTONMODE.PUSH)
                {
                    if (this.m_ButtonStatus == BUTSTATUS.DOWN)
                    {
                        ButtonUp();
                    }
                    else 
                    {
                        ButtonDown();
                    }
                }
                else if (m_ButtonMode == BUTTONMODE.RADIO)
                {
                    CheckRadio(this);
                    ButtonDown();
                }
            }
            else if (m_ButtonFunc == SPECIALFUNC.REPT)
            {
                // REPT sends one click per tick and marks it so the release adds no extra click,
                // then moves to the next interval.
                m_bSendClickNow = true;
                base.OnClick(new EventArgs());
				GetIntervalValue();
            }
            else if (m_ButtonFunc == SPECIALFUNC.SAFE_REPT)
            {
                if (m_ButtonMode == BUTTONMODE.NORMAL)
                {
                    m_bSendClickNow = true;
                    // SAFE_REPT's first tick ends the hold delay: it presses the face, clicks and
                    // switches to RepeatInterval. Later ticks only click, and the acceleration
                    // table is not used here.
                    if (bSendClick)
                    {
                        bSendClick = false;
                        ButtonDown();
                        base.OnClick(new EventArgs());
                        this.__Timer.SetInterval(m_iReseatSpeed);
                    }
                    else
                    {
                        base.OnClick(new EventArgs());
                    }
                }
            }
            else
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// The control keeps its own font, Arial 10 by default, instead of the inherited one, and
        /// repaints when it changes.
        /// </summary>
        public override System.Drawing.Font Font
        {
            get
            {
                return this.mFont;
            }
            set
            {
                this.mFont = value;
                this.Invalidate();
            }
        }

        public enum BUTSTATUS : int
        {
            UP = 1,
            DOWN = 2,
        }

        /// <summary>
        /// NORMAL is momentary. PUSH toggles between UP and DOWN on each press. RADIO stays down
        /// and releases the other radios in its group.
        /// </summary>
        public enum BUTTONMODE : int
        {
            NORMAL = 1,
            PUSH = 2,
            RADIO = 3,
        }

        /// <summary>
        /// One acceleration stage: iInterval is the milliseconds between repeat clicks, and
        /// iClickCount is the number of ticks spent in the stage before moving to the next.
        /// </summary>
        public struct RepeatAccelerate
        {
            public int iInterval;
            public int iClickCount;
        }

        /// <summary>
        /// NONE acts at once. SAFE acts only after SafeInterval of holding. REPT clicks repeatedly
        /// while held. SAFE_REPT holds for SafeInterval and then repeats at RepeatInterval.
        /// </summary>
        public enum SPECIALFUNC : int
        {
            NONE = 0,
            SAFE = 1,
            REPT = 2,
            SAFE_REPT = 4,
        }

        public enum TextHorAlign : int
        {
            Left = 0,
            Middle = 1,
            Right = 2,
        }

        public enum TextVerAlign : int
        {
            Top = 0,
            Middle = 1,
            Bottom = 2,
        }
    }
}
