/*
 * Implements a numeric up/down control: two child buttons step a stored value up or down, and the
 * control paints that value as text in a label rectangle over one of several backgrounds. The
 * value is an integer, a decimal once a positive decimal step is set, or an index into a string
 * array whose entry is shown instead of a number. Button clicks run DoButtonIncClick or
 * DoButtonDecClick, which test the step against the limits, store the result through Value or
 * fValue to rebuild txtValue, and then raise the public click events. DrawContent is the one
 * painting path, called from OnPaint and right after each value change, while RefreshLayout places
 * the buttons and label whenever the control is resized or LayoutStyle changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using CalnoRix.UserInterface;

namespace CalnoRix
{
    /// <summary>
    /// Holds three parallel sets of state: integer limits and step, decimal limits and step, and
    /// the label array. fstepValueUsed and LabelTextUsed choose which set the value setters and
    /// button handlers use. Most appearance properties store a field and call Invalidate, while
    /// button properties pass straight through to the two SmartButton children.
    /// </summary>
    public class SmartUpDown : UserControl, SuspendLayoutInitial, IImageSetter
    {
        private System.ComponentModel.IContainer components;

        private SmartButton smartButDec;
        private SmartButton smartButInc;

        /// <summary>
        /// Top-left corner of the rectangle the value text is drawn into; its size comes from
        /// _TextLabelWidth and _TextLabelHeight.
        /// </summary>
        private Point _textLocation;
        /// <summary>
        /// Brush for the value text, rebuilt whenever TextColor is set; while it is null
        /// DrawContent paints only the background and no text.
        /// </summary>
        private Brush _LBrush;
        private Color _TextColor;

        private TextVerAlign _TextVAlign;
        private TextHorAlign _TextHAlign;

        private int _TextLabelWidth;
        private int _TextLabelHeight;

        /// <summary>
        /// Integer limits; the Value setter checks only the upper one, and the lower one is
        /// enforced only by the decrement handler.
        /// </summary>
        private long maxValue;
        private long minValue;
        private long _Value;
        /// <summary>
        /// Decimal counterparts of the limits and value, used once fStepValue is above zero.
        /// </summary>
        decimal maxfValue;
        decimal minfValue;
        decimal _fValue;
        private int _stepValue;
        private decimal _fstepValue;
        private string _FormatString;
        /// <summary>
        /// The exact string DrawContent draws; rebuilt by the Value and fValue setters, or replaced
        /// directly through TxtValue.
        /// </summary>
        private string txtValue;

        /// <summary>
        /// True while fStepValue is above zero; selects decimal mode in Value and in both button
        /// handlers.
        /// </summary>
        private bool fstepValueUsed;
        /// <summary>
        /// Picture box whose Image becomes the painted background while MarkChangePictureBox is
        /// set; either supplied through BackPictureBox or created by BackPictureBox1 and
        /// BackPictureBox2 as a holder for a copied image.
        /// </summary>
        private PictureBox BackPictureBox_pciBack;
        private Image BackImage_Back;

        /// <summary>
        /// MarkDispose, disposeMarkBackPictureBox and KeyPad_Open record whether BackPictureBox1,
        /// BackPictureBox or BackPictureBox2 currently owns the background; each of those setters
        /// returns at once while another one's flag is set.
        /// </summary>
        private bool MarkDispose;

        private string[] _LabelTextArray;
        /// <summary>
        /// True once a non-null LabelTextArray has been assigned; the integer value then indexes
        /// the array instead of being formatted.
        /// </summary>
        private bool LabelTextUsed;

        private bool disposeMarkBackPictureBox;
        /// <summary>
        /// Tells DrawContent to draw BackPictureBox_pciBack.Image rather than BackImage or a plain
        /// fill.
        /// </summary>
        private bool MarkChangePictureBox;

        private LAYOUTSTYPES _LayoutStyle;
        
        /// <summary>
        /// Font used for the value text, kept apart from base.Font, which the right-hand layouts in
        /// RefreshLayout read as the starting name and style when they compute a new size.
        /// </summary>
        private Font _Font;
        private Font _ButtonFont;

        private EventHandler _EvHa_ButtonDecClick;
        private EventHandler _EvHa_ButtonIncClick;
        private EventHandler _EvHa_ButtonDecMouseUpClick;
        private EventHandler _EvHa_ButtonIncMouseUpClick;

        /// <summary>
        /// Graphics reused by DrawContent and GetFontSizeForHeight; DrawContent replaces it with a
        /// fresh CreateGraphics result when the load result is not Valid, and Dispose releases it.
        /// </summary>
        Graphics g;

        /// <summary>
        /// Starts as Valid. Valid lets value changes redraw at once and enables the button handlers
        /// and LabelTextArray; any other result makes value changes only invalidate and allows the
        /// dashed label outline.
        /// </summary>
        private Licensing.LicenseGuard.LoadResult _loadResult = Licensing.LicenseGuard.LoadResult.Valid;
        
        private bool _Visible = true;
        private bool KeyPad_Open;
        private SmartInnerForm _backInnerForm;

        private SmartGroupBox _backGroupBox;

        private bool TextLabelBoundaryLine_en;

        /// <summary>
        /// Delegate.Combine in the add accessor has the same effect as the += used by the other
        /// events. Raised only after a decrement step has been accepted and stored.
        /// </summary>
        public event EventHandler OnDecButClick
        {
            add { _EvHa_ButtonDecClick = (EventHandler)Delegate.Combine(_EvHa_ButtonDecClick, value); }
            remove { _EvHa_ButtonDecClick -= value; }
        }

        /// <summary>
        /// Raised only after an increment step has been accepted and stored.
        /// </summary>
        public event EventHandler OnIncButClick
        {
            add { _EvHa_ButtonIncClick += value; }
            remove { _EvHa_ButtonIncClick -= value; }
        }

        /// <summary>
        /// Forwarded from the decrement button's MouseUp whether or not a step was taken; the
        /// MouseEventArgs is passed on as EventArgs.
        /// </summary>
        public event EventHandler OnDecButMouseUp
        {
            add { _EvHa_ButtonDecMouseUpClick = (EventHandler)Delegate.Combine(_EvHa_ButtonDecMouseUpClick, value); }
            remove { _EvHa_ButtonDecMouseUpClick -= value; }
        }

        public event EventHandler OnIncButMouseUp
        {
            add { _EvHa_ButtonIncMouseUpClick += value; }
            remove { _EvHa_ButtonIncMouseUpClick -= value; }
        }

        public bool InitVisible
        {
            get
            {
                return this._Visible;
            }
            set
            {
                this._Visible = value;
            }
        }

        /// <summary>
        /// Invalidates on change so the next paint clears to the new colour when no background
        /// image is in use.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                base.Invalidate();
            }
        }

        /// <summary>
        /// A null assignment is ignored. A non-null image also resizes the control to the image's
        /// dimensions, which runs OnResize and so RefreshLayout; the image is drawn at the
        /// control's origin only when no picture-box background is active.
        /// </summary>
        public Image BackImage
        {
            get
            {
                return this.BackImage_Back;
            }
            set
            {
                if (value != null)
                {
                    this.BackImage_Back = value;
                    base.Width = this.BackImage_Back.Width;
                    base.Height = this.BackImage_Back.Height;
                }
            }
        }

        /// <summary>
        /// Ignored while BackPictureBox1 or BackPictureBox2 holds the background; the box is also
        /// handed to both buttons. A non-null box makes DrawContent draw its Image shifted by the
        /// difference between this control's position and the box's, so the part of the picture
        /// under the control shows; null drops back to BackImage or the plain fill.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return this.BackPictureBox_pciBack;
            }
            set
            {
                if (this.MarkDispose || this.KeyPad_Open)
                {
                    return;
                }
                this.BackPictureBox_pciBack = value;
                this.smartButDec.BackPictureBox = value;
                this.smartButInc.BackPictureBox = value;
                if (value != null)
                {
                    this.MarkChangePictureBox = true;
                    this.disposeMarkBackPictureBox = true;
                }
                else
                {
                    this.MarkChangePictureBox = false;
                    this.disposeMarkBackPictureBox = false;
                }
                base.Invalidate();
            }
        }

        /// <summary>
        /// Ignored while BackPictureBox or BackPictureBox2 holds the background. A non-null form
        /// copies its BackImage into an internal PictureBox left at (0,0), so DrawContent shifts
        /// the image by this control's Left and Top. Null discards the holder and clears both
        /// flags, letting the other setters run again; any exception is caught and discarded.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return this._backInnerForm;
            }
            set
            {
                if (this.disposeMarkBackPictureBox || this.KeyPad_Open)
                {
                    return;
                }
                this._backInnerForm = value;
                this.smartButDec.BackPictureBox1 = value;
                this.smartButInc.BackPictureBox1 = value;
                try
                {
                    if (this.BackPictureBox_pciBack == null)
                    {
                        this.BackPictureBox_pciBack = new PictureBox();
                    }
                    if (this._backInnerForm != null)
                    {
                        this.MarkDispose = true;
                        if (this._backInnerForm.BackImage != null)
                        {
                            this.MarkChangePictureBox = true;
                            this.BackPictureBox_pciBack.Image = this._backInnerForm.BackImage;
                            base.Invalidate();
                        }
                    }
                    else
                    {
                        this.BackPictureBox_pciBack = null;
                        this.MarkChangePictureBox = false;
                        this.MarkDispose = false;
                    }
                }
                catch (Exception exception)
                {
                    exception.ToString();
                }
            }
        }

        /// <summary>
        /// Same pattern for a group box with KeyPad_Open as its ownership flag; unlike
        /// BackPictureBox1, a group box without an Image also clears MarkChangePictureBox so the
        /// previous picture stops being drawn. Ignored while either of the other two background
        /// setters holds the background.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return this._backGroupBox;
            }
            set
            {
                if (this.disposeMarkBackPictureBox || this.MarkDispose)
                {
                    return;
                }
                this._backGroupBox = value;
                this.smartButDec.BackPictureBox2 = value;
                this.smartButInc.BackPictureBox2 = value;
                try
                {
                    if (this.BackPictureBox_pciBack == null)
                    {
                        this.BackPictureBox_pciBack = new PictureBox();
                    }
                    if (this._backGroupBox != null)
                    {
                        this.KeyPad_Open = true;
                        if (this._backGroupBox.Image != null)
                        {
                            this.MarkChangePictureBox = true;
                            this.BackPictureBox_pciBack.Image = this._backGroupBox.Image;
                            base.Invalidate();
                        }
                        else
                        {
                            this.MarkChangePictureBox = false;
                        }
                    }
                    else
                    {
                        this.BackPictureBox_pciBack = null;
                        this.MarkChangePictureBox = false;
                        this.KeyPad_Open = false;
                    }
                }
                catch (Exception exception)
                {
                    exception.ToString();
                }
            }
        }

        /// <summary>
        /// Replaces the held background image only while a group box owns the background
        /// (KeyPad_Open); otherwise the call does nothing.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (KeyPad_Open)
            {
                BackPictureBox_pciBack.Image = img;
                MarkChangePictureBox = true;
            }
        }

        //get the button enable change
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Mirrors the control's Enabled state onto both buttons before the base raises
            // EnabledChanged.
            smartButInc.Enabled = base.Enabled;
            smartButDec.Enabled = base.Enabled;

            base.Invalidate();
            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Overrides the inherited Font with a private field so the value text can have its own
        /// size; setting it changes neither base.Font nor the buttons' font.
        /// </summary>
        public override Font Font
        {
            get
            {
                return this._Font;
            }
            set
            {
                this._Font = value;
                base.Invalidate();
            }
        }

        /// <summary>
        /// Applied to both buttons at once; the getter returns the stored copy rather than reading
        /// a button.
        /// </summary>
        public Font ButTextFont
        {
            get
            {
                return this._ButtonFont;
            }
            set
            {
                this._ButtonFont = value;
                this.smartButDec.Font = this._ButtonFont;
                this.smartButInc.Font = this._ButtonFont;
            }
        }

        public Color TextColor
        {
            get
            {
                return this._TextColor;
            }
            set
            {
                this._TextColor = value;
                base.Invalidate();
                // The old brush is disposed before it is replaced so each colour change releases
                // its GDI brush.
                if (this._LBrush != null)
                    this._LBrush.Dispose();
                this._LBrush = new SolidBrush(this._TextColor);
            }
        }

        public Point TextLocation
        {
            set { _textLocation = value; base.Invalidate(); }
            get { return _textLocation; }
        }

        public TextVerAlign TextVAlign
        {
            get { return _TextVAlign; }
            set { _TextVAlign = value; base.Invalidate(); }
        }

        public TextHorAlign TextHAlign
        {
            set { _TextHAlign = value; base.Invalidate(); }
            get { return _TextHAlign; }
        }

        /// <summary>
        /// Overwritten by RefreshLayout in the RIGHT1, RIGHT2 and BOTTOM layouts; only the CUSTOM
        /// layout keeps a value set here.
        /// </summary>
        public int TextLabelWidth
        {
            set { _TextLabelWidth = value; base.Invalidate(); }
            get { return _TextLabelWidth; }
        }

        public int TextLabelHeight
        {
            set { _TextLabelHeight = value; base.Invalidate(); }
            get { return _TextLabelHeight; }
        }

        /// <summary>
        /// Button geometry passes straight to the children; RefreshLayout overwrites it on every
        /// resize unless LayoutStyle is CUSTOM.
        /// </summary>
        public Point IncButLocation
        {
            set { smartButInc.Location = value; }
            get { return smartButInc.Location; }
        }

        public Point DecButLocation
        {
            set { smartButDec.Location = value; }
            get { return smartButDec.Location; }
        }

        public Size IncButSize
        {
            set { smartButInc.Size = value; }
            get { return smartButInc.Size; }
        }

        public Size DecButSize
        {
            set { smartButDec.Size = value; }
            get { return smartButDec.Size; }
        }

        /// <summary>
        /// A non-null up image also removes the control's border.
        /// </summary>
        public Image IncButUpImage
        {
            get
            {
                return this.smartButInc.UpImage;
            }
            set
            {
                this.smartButInc.UpImage = value;
                if (value != null)
                {
                    this.BorderStyle = BorderStyle.None;
                }
            }
        }

        public Image IncButDownImage
        {
            get
            {
                return this.smartButInc.DownImage;
            }
            set
            {
                this.smartButInc.DownImage = value;
            }
        }

        public Image IncButDisableImage
        {
            get
            {
                return this.smartButInc.DisableImage;
            }
            set
            {
                this.smartButInc.DisableImage = value;
            }
        }

        public Image DecButUpImage
        {
            get
            {
                return this.smartButDec.UpImage;
            }
            set
            {
                this.smartButDec.UpImage = value;
                if (value != null)
                {
                    this.BorderStyle = BorderStyle.None;
                }
            }
        }

        public Image DecButDownImage
        {
            get
            {
                return this.smartButDec.DownImage;
            }
            set
            {
                this.smartButDec.DownImage = value;
            }
        }

        public Image DecButDisableImage
        {
            get
            {
                return this.smartButDec.DisableImage;
            }
            set
            {
                this.smartButDec.DisableImage = value;
            }
        }

        public string DecButText
        {
            set { smartButDec.Text = value; }
            get { return smartButDec.Text; }
        }

        public string IncButText
        {
            set { smartButInc.Text = value; }
            get { return smartButInc.Text; }
        }

        /// <summary>
        /// Setters write both buttons, but getters read a single one: the decrement button for
        /// colours and text location, the increment button for alignment.
        /// </summary>
        public Color ButTextColor
        {
            set { smartButDec.TextColor = value; smartButInc.TextColor = value; }
            get { return smartButDec.TextColor; }
        }

        public Color ButDownTextColor
        {
            set { smartButDec.TextDownColor = value; smartButInc.TextDownColor = value; }
            get { return smartButDec.TextDownColor; }
        }

        public Point ButTextLocation
        {
            set { smartButDec.TextLocation = value; smartButInc.TextLocation = value; }
            get { return smartButDec.TextLocation; }
        }

        public SmartButton.TextVerAlign ButTextVAlign
        {
            set { smartButDec.TextVAlign = value; smartButInc.TextVAlign = value; }
            get { return smartButInc.TextVAlign; }
        }

        public SmartButton.TextHorAlign ButTextHAlign
        {
            set { smartButDec.TextHAlign = value; smartButInc.TextHAlign = value; }
            get { return smartButInc.TextHAlign; }
        }

        /// <summary>
        /// Integer step per click; set to 1 when LabelTextArray is assigned.
        /// </summary>
        public int StepValue
        {
            get { return _stepValue; }
            set { _stepValue = value; }
        }

        /// <summary>
        /// Any value above zero switches the control into decimal mode and zero or a negative value
        /// returns it to integer mode. Example: 0.25 makes each click move fValue by 0.25 within
        /// fMinValue and fMaxValue.
        /// </summary>
        public decimal fStepValue
        {
            get { return _fstepValue; }
            set { _fstepValue = value; if (value <= 0m) fstepValueUsed = false; else fstepValueUsed = true; }
        }

        /// <summary>
        /// Limits are read only by the setters and handlers; changing them does not re-check the
        /// current value.
        /// </summary>
        public long MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        public decimal fMaxValue
        {
            get { return maxfValue; }
            set { maxfValue = value; }
        }

        public long MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public decimal fMinValue
        {
            get { return minfValue; }
            set { minfValue = value; }
        }

        /// <summary>
        /// In integer mode a value above MaxValue is ignored and the old value and text stay;
        /// values below MinValue are not checked here. With LabelTextArray in use the value is an
        /// index and the array entry becomes the text. In decimal mode the long is handed to
        /// fValue. A redraw follows in every case.
        /// </summary>
        public long Value
        {
            get { return _Value; }
            set
            {
                if (!fstepValueUsed)
                {
                    if (!LabelTextUsed)
                    {
                        if (maxValue >= value)
                        {
                            _Value = value;

                            // An empty format string uses the default conversion, so 42 becomes
                            // "42"; otherwise FormatString applies, and "000" turns 42 into "042".
                            if (this._FormatString == "")
                                txtValue = _Value.ToString();
                            else
                                txtValue = _Value.ToString(_FormatString);
                        }
                    }
                    else
                    {
                        if (maxValue >= value)
                        {
                            _Value = value;
                            // Example: labels {"Low","Mid","High"} give MaxValue 2, and Value 1
                            // shows "Mid".
                            this.txtValue = this._LabelTextArray[this._Value];
                        }
                    }
                }
                else
                {
                    fValue = value;
                }

                // Valid draws at once; any other load result only invalidates, so the text appears
                // on the next paint.
                if (_loadResult == Licensing.LicenseGuard.LoadResult.Valid)
                {
                    DrawContent();
                }
                else
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// A value above fMaxValue is ignored; the lower limit is enforced only by the decrement
        /// handler.
        /// </summary>
        public decimal fValue
        {
            get { return _fValue; }
            set
            {
                if (maxfValue >= value)
                {
                    _fValue = value;

                    // Without a format string two decimals are always shown, so 3.5 becomes
                    // "3.50".
                    if (this._FormatString == "")
                        txtValue = _fValue.ToString("0.00");
                    else
                        txtValue = _fValue.ToString(_FormatString);
                }

                if (_loadResult == Licensing.LicenseGuard.LoadResult.Valid)
                {
                    DrawContent();
                }
                else
                {
                    base.Invalidate();
                }
            }
        }

        /// <summary>
        /// Only invalidates; txtValue keeps its old formatting until Value or fValue is set again.
        /// </summary>
        public string FormatString
        {
            set { _FormatString = value; base.Invalidate(); }
            get { return _FormatString; }
        }

        /// <summary>
        /// Replaces the displayed text directly and redraws; the next Value or fValue assignment
        /// overwrites it.
        /// </summary>
        public string TxtValue
        {
            get { return txtValue; }
            set { txtValue = value; DrawContent(); }
        }

        public SmartButton.SPECIALFUNC SpecialFunction
        {
            set
            {
                smartButInc.SpecialFunction = value;
                smartButDec.SpecialFunction = value;
            }
            get { return smartButInc.SpecialFunction; }
        }

        public int SafeInterval
        {
            get
            {
                return this.smartButInc.SafeInterval;
            }
            set
            {
                this.smartButInc.SafeInterval = value;
                this.smartButDec.SafeInterval = value;
            }
        }

        public int RepeatInterval
        {
            get
            {
                return this.smartButInc.RepeatInterval;
            }
            set
            {
                this.smartButInc.RepeatInterval = value;
                this.smartButDec.RepeatInterval = value;
            }
        }

        /// <summary>
        /// Ignored unless the load result is Valid. A non-null array switches to label mode with
        /// step 1, MinValue 0 and MaxValue one less than the array length, so three labels give the
        /// range 0 to 2. Value is then reset to 0, showing the first entry; a null array leaves the
        /// mode unchanged but still resets Value.
        /// </summary>
        public string[] LabelTextArray
        {
            get { return _LabelTextArray; }
            set
            {
                if (_loadResult != Licensing.LicenseGuard.LoadResult.Valid)
                {
                    return;
                }

                if (value != null)
                {
                    _LabelTextArray = value;
                    LabelTextUsed = true;
                    _stepValue = 1;
                    maxValue = _LabelTextArray.Length - 1;
                    minValue = 0;
                }

                Value = 0;
            }
        }

        /// <summary>
        /// Applies the new layout immediately rather than waiting for the next resize.
        /// </summary>
        public LAYOUTSTYPES LayoutStyle
        {
            set { _LayoutStyle = value; base.Invalidate(); RefreshLayout(); }
            get { return _LayoutStyle; }
        }

        public SmartButton.RepeatAccelerate[] RepeatIntervalAccelerate
        {
            get
            {
                return this.smartButInc.RepeatIntervalAccelerate;
            }
            set
            {
                this.smartButInc.RepeatIntervalAccelerate = value;
                this.smartButDec.RepeatIntervalAccelerate = value;
            }
        }

        /// <summary>
        /// The dashed outline around the label rectangle is drawn only when this is set and the
        /// load result is not Valid.
        /// </summary>
        public bool TextLabelBoundaryLine
        {
            set { TextLabelBoundaryLine_en = value; base.Invalidate(); }
            get { return TextLabelBoundaryLine_en; }
        }

        //
        // This is the DllImport lets us access the Win32
        // API functions we need.
        //

        [DllImport("coredll.dll", SetLastError = true)]

        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);



        /// <summary>
        /// Releases a GDI object such as a pen made by CreatePen.
        /// </summary>
        [DllImport("coredll.dll")]

        static extern bool DeleteObject(IntPtr hObject);



        /// <summary>
        /// Creates a GDI pen from a style, a width and a COLORREF of the form ColorToColorRef
        /// produces.
        /// </summary>
        [DllImport("coredll.dll")]

        static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Managed cleanup runs only for an explicit Dispose; the cached Graphics and text
            // brush are released and set to null.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
                if (_LBrush != null)
                {
                    _LBrush.Dispose();
                    _LBrush = null;
                }
            }

            base.Dispose(disposing);

        }

        /// <summary>
        /// Creates the two buttons with their defaults (increment above decrement, each 69 by 38 at
        /// x 93 in a 165 by 81 control) and hooks their Click and MouseUp events to the handlers
        /// that step the value and forward mouse-up. Layout is suspended while the buttons are
        /// configured and added, and resumed without an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {

            smartButInc = new SmartButton();
            smartButDec = new SmartButton();

            base.SuspendLayout();
            smartButInc.BackPictureBox = null;
            smartButInc.BackPictureBox1 = null;
            smartButInc.BackPictureBox2 = null;
            smartButInc.ButtonColor = System.Drawing.Color.Gray;
            smartButInc.ButtonImageAutoSize = true;
            smartButInc.ColorKeySamplePosition = new System.Drawing.Point(0, 0);
            smartButInc.DisableImage = null;
            smartButInc.DownImage = null;
            smartButInc.GroupID = 0;
            smartButInc.InitVisible = true;
            smartButInc.Location = new System.Drawing.Point(93, 1);
            smartButInc.Mode = SmartButton.BUTTONMODE.NORMAL;
            smartButInc.Name = "smartButInc";
            smartButInc.NestedClickEventPrevent = false;
            smartButInc.OutlinePixel = 1;
            smartButInc.RepeatInterval = 200;
            smartButInc.RepeatIntervalAccelerate = null;
            smartButInc.SafeInterval = 200;
            smartButInc.Size = new System.Drawing.Size(69, 38);
            smartButInc.SpecialFunction = SmartButton.SPECIALFUNC.NONE;
            smartButInc.TabIndex = 1;
            smartButInc.Text = "▲";
            smartButInc.TextColor = System.Drawing.Color.Black;
            smartButInc.TextDownColor = System.Drawing.Color.White;
            smartButInc.TextHAlign = SmartButton.TextHorAlign.Middle;
            smartButInc.TextLocation = new System.Drawing.Point(0, 0);
            smartButInc.TextVAlign = SmartButton.TextVerAlign.Middle;
            smartButInc.UpImage = null;
            smartButInc.Click += new EventHandler(this.DoButtonIncClick);
            smartButInc.MouseUp += new MouseEventHandler(this.DoButtonIncUp);


            smartButDec.BackPictureBox = null;
            smartButDec.BackPictureBox1 = null;
            smartButDec.BackPictureBox2 = null;
            smartButDec.ButtonColor = System.Drawing.Color.Gray;
            smartButDec.ButtonImageAutoSize = true;
            smartButDec.ColorKeySamplePosition = new System.Drawing.Point(0, 0);
            smartButDec.DisableImage = null;
            smartButDec.DownImage = null;
            smartButDec.GroupID = 0;
            smartButDec.InitVisible = true;
            smartButDec.Location = new System.Drawing.Point(93, 40);
            smartButDec.Mode = SmartButton.BUTTONMODE.NORMAL;
            smartButDec.Name = "smartButDec";
            smartButDec.NestedClickEventPrevent = false;
            smartButDec.OutlinePixel = 1;
            smartButDec.RepeatInterval = 200;
            smartButDec.RepeatIntervalAccelerate = null;
            smartButDec.SafeInterval = 200;
            smartButDec.Size = new System.Drawing.Size(69, 38);
            smartButDec.SpecialFunction = SmartButton.SPECIALFUNC.NONE;
            smartButDec.TabIndex = 0;
            smartButDec.Text = "▼";
            smartButDec.TextColor = System.Drawing.Color.Black;
            smartButDec.TextDownColor = System.Drawing.Color.White;
            smartButDec.TextHAlign = SmartButton.TextHorAlign.Middle;
            smartButDec.TextLocation = new System.Drawing.Point(0, 0);
            smartButDec.TextVAlign = SmartButton.TextVerAlign.Middle;
            smartButDec.UpImage = null;
            smartButDec.Click += new EventHandler(this.DoButtonDecClick);
            smartButDec.MouseUp += new MouseEventHandler(this.DoButtonDecUp);
            base.AutoScaleDimensions = new SizeF(120F, 120F);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.Controls.Add(this.smartButInc);
            base.Controls.Add(this.smartButDec);
            base.Name = "SmartUpDown";
            base.Size = new System.Drawing.Size(165, 81);
            base.ResumeLayout(false);

        }

        /// <summary>
        /// Paints through the shared g in a fixed order, background first, then the button offsets,
        /// then the value text, so the text always lies over the background. The background is the
        /// picture-box image when MarkChangePictureBox is set, otherwise BackImage, otherwise a
        /// clear to BackColor.
        /// </summary>
        private void DrawContent()
        {
            // When not Valid the Graphics is recreated on every call from CreateGraphics,
            // disposing the previous one first.
            if (_loadResult != Licensing.LicenseGuard.LoadResult.Valid)
            {
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
                g = base.CreateGraphics();
            }

            if (MarkChangePictureBox)
            {
                if (BackPictureBox_pciBack.Image != null)
                {
                    // Example: the control at (120, 50) over a box at (100, 20) gives offsetX 20
                    // and offsetY 30, so the image is drawn at (-20, -30) and the part under the
                    // control lands at its origin.
                    int offsetY = base.Top - BackPictureBox_pciBack.Top;
                    int offsetX = base.Left - BackPictureBox_pciBack.Left;
                    Rectangle srcRect = new Rectangle(0, 0, BackPictureBox_pciBack.Image.Width, BackPictureBox_pciBack.Image.Height);
                    Rectangle destRect = new Rectangle(-offsetX, -offsetY, BackPictureBox_pciBack.Image.Width, BackPictureBox_pciBack.Image.Height);
                    g.DrawImage(BackPictureBox_pciBack.Image, destRect, srcRect, GraphicsUnit.Pixel);
                }
            }
            else if (BackImage_Back != null)
            {
                // BackImage is drawn unscaled at the control's origin.
                Rectangle srcRect = new Rectangle(0, 0, BackImage_Back.Width, BackImage_Back.Height);
                Rectangle destRect = new Rectangle(0, 0, BackImage_Back.Width, BackImage_Back.Height);
                g.DrawImage(BackImage_Back, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else
            {
                g.Clear(base.BackColor);
            }

            string text = txtValue;
            // Passed before the empty-text check, so both buttons receive the control's current
            // position on every draw.
            smartButInc.UserNotSupported_SetXYOffset(base.Left, base.Top);
            smartButDec.UserNotSupported_SetXYOffset(base.Left, base.Top);

            // An empty value leaves just the background.
            if (text == "")
                return;

            // Any exception from drawing the text is swallowed, leaving the background already
            // painted.
            try
            {
                if (_LBrush != null)
                {
                    // The label rectangle comes from TextLocation, TextLabelWidth and
                    // TextLabelHeight, and the alignment below is applied within it.
                    RectangleF layoutRect = new RectangleF((float)_textLocation.X, (float)_textLocation.Y, (float)_TextLabelWidth, (float)_TextLabelHeight);
                    // NoWrap keeps the value on one line.
                    StringFormat format = new StringFormat(StringFormatFlags.NoWrap);

                    // Left and Top map to Near, Middle to Center, Right and Bottom to Far.
                    switch (_TextHAlign)
                    {
                        case TextHorAlign.Left:
                            format.Alignment = StringAlignment.Near;
                            break;
                        case TextHorAlign.Middle:
                            format.Alignment = StringAlignment.Center;
                            break;
                        case TextHorAlign.Right:
                            format.Alignment = StringAlignment.Far;
                            break;
                    }

                    switch (_TextVAlign)
                    {
                        case TextVerAlign.Top:
                            format.LineAlignment = StringAlignment.Near;
                            break;
                        case TextVerAlign.Middle:
                            format.LineAlignment = StringAlignment.Center;
                            break;
                        case TextVerAlign.Bottom:
                            format.LineAlignment = StringAlignment.Far;
                            break;
                    }

                    if (TextLabelBoundaryLine_en && _loadResult != Licensing.LicenseGuard.LoadResult.Valid)
                    {
                        Pen pen = new Pen(_TextColor, 1f);
                        pen.DashStyle = DashStyle.Dash;
                        g.DrawRectangle(pen, new Rectangle((int)layoutRect.X, (int)layoutRect.Y, (int)layoutRect.Width, (int)layoutRect.Height));
                        pen.Dispose();
                    }

                    g.DrawString(text, _Font, _LBrush, layoutRect, format);
                    format.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Packs a colour into a Win32 COLORREF with red in the low byte: (255, 128, 0) gives
        /// 0x000080FF.
        /// </summary>
        private uint ColorToColorRef(Color color)
        {
            return (uint)(color.R | (color.G << 8) | (color.B << 16));
        }

        /// <summary>
        /// Left empty so the base does not erase the background; DrawContent paints the whole
        /// background itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Draws through the shared g rather than e.Graphics, then lets the base raise Paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawContent();
            base.OnPaint(e);
        }

        /// <summary>
        /// Buttons and label are re-laid out before the base raises Resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            RefreshLayout();
            base.OnResize(e);
        }

        /// <summary>
        /// Ignored unless the load result is Valid. The new value is computed first and rejected
        /// without clamping when it falls below the minimum, and no event is raised then. Example:
        /// Value 1, StepValue 2, MinValue 0 gives -1, so the value stays 1; Value 5 gives 3.
        /// </summary>
        private void DoButtonDecClick(object sender, EventArgs e)
        {
            if (_loadResult != Licensing.LicenseGuard.LoadResult.Valid)
                return;

            if (!fstepValueUsed)
            {
                long newValue = _Value - _stepValue;
                if (newValue < minValue)
                    return;

                _Value = newValue;
                // Assigning through the property rebuilds txtValue and redraws.
                Value = _Value;
                if (_EvHa_ButtonDecClick != null)
                    _EvHa_ButtonDecClick(sender, e);
            }
            else
            {
                decimal newValue = _fValue - _fstepValue;
                if (newValue < minfValue)
                    return;

                _fValue = newValue;
                fValue = _fValue;
                if (_EvHa_ButtonDecClick != null)
                    _EvHa_ButtonDecClick(sender, e);
            }
        }

        /// <summary>
        /// Mirror of the decrement handler: a step that would pass the maximum is dropped, not
        /// clamped. Example: Value 9, StepValue 2, MaxValue 10 gives 11, so nothing changes and
        /// OnIncButClick is not raised.
        /// </summary>
        private void DoButtonIncClick(object sender, EventArgs e)
        {
            if (_loadResult != Licensing.LicenseGuard.LoadResult.Valid)
                return;

            if (!fstepValueUsed)
            {
                long newValue = _Value + _stepValue;
                if (newValue > maxValue)
                    return;

                _Value = newValue;
                Value = _Value;
                if (_EvHa_ButtonIncClick != null)
                    _EvHa_ButtonIncClick(sender, e);
            }
            else
            {
                decimal newValue = _fValue + _fstepValue;
                if (newValue > maxfValue)
                    return;

                _fValue = newValue;
                fValue = _fValue;
                if (_EvHa_ButtonIncClick != null)
                    _EvHa_ButtonIncClick(sender, e);
            }
        }

        /// <summary>
        /// Forwards the button's mouse-up to OnDecButMouseUp subscribers with the button as sender.
        /// </summary>
        private void DoButtonDecUp(object sender, MouseEventArgs e)
        {
            if (_EvHa_ButtonDecMouseUpClick != null)
                _EvHa_ButtonDecMouseUpClick(sender, e);
        }

        private void DoButtonIncUp(object sender, MouseEventArgs e)
        {
            if (_EvHa_ButtonIncMouseUpClick != null)
                _EvHa_ButtonIncMouseUpClick(sender, e);
        }

        /// <summary>
        /// Tries font sizes 3 to 99 for the first whose measured height of "0" reaches the target
        /// and returns two thirds of that measured height, truncated. Example: a measured 42 for a
        /// target of 40 returns 28. Without a Graphics it returns 10, and if no size reaches the
        /// target it returns the height measured at size 99.
        /// </summary>
        private int GetFontSizeForHeight(Font font, int height)
        {
            SizeF size = new SizeF(10f, 10f);

            if (g != null)
            {
                for (int fontSize = 3; fontSize < 100; fontSize++)
                {
                    Font testFont = new Font(font.Name, (float)fontSize, font.Style);
                    size = g.MeasureString("0", testFont);
                    if (size.Height >= height)
                    {
                        // Each trial font is disposed whether it matches or not.
                        testFont.Dispose();
                        return (int)(size.Height * 0.67);
                    }

                    testFont.Dispose();
                }
            }

            return (int)size.Height;
        }

        /// <summary>
        /// Positions and sizes both buttons and the label rectangle for the chosen LayoutStyle and
        /// replaces the text Font with one sized to the label height. CUSTOM has no case, so
        /// positions and label size set through properties are left untouched.
        /// </summary>
        private void RefreshLayout()
        {
            switch (_LayoutStyle)
            {
                case LAYOUTSTYPES.RIGHT1:
                    // RIGHT1 stacks the buttons at the right edge. For 165 by 81: width 165/2.3
                    // truncates to 71, each button is 39 high, Left is 91, the decrement button
                    // starts at 39, and the label is 94 by 81.
                    smartButInc.Width = (int)((float)base.Width / 2.3);
                    // Odd heights subtract 1 after truncation and even heights 2, so 81 gives 39
                    // and 80 gives 38.
                    if (base.Height % 2 == 1)
                        smartButInc.Height = (int)(base.Height / 2f) - 1;
                    else
                        smartButInc.Height = (int)(base.Height / 2f) - 2;
                    smartButDec.Width = smartButInc.Width;
                    smartButDec.Height = smartButInc.Height;
                    smartButInc.Top = 0;
                    smartButInc.Left = base.Width - smartButInc.Width - 3;
                    smartButDec.Top = base.Height / 2 - 1;
                    smartButDec.Left = smartButInc.Left;
                    _TextLabelHeight = base.Height;
                    _TextLabelWidth = base.Width - smartButInc.Width;
                    // The new size starts from base.Font's name and style, not from the current
                    // Font property.
                    this.Font = new Font(base.Font.Name, (float)GetFontSizeForHeight(base.Font, _TextLabelHeight), base.Font.Style);
                    break;

                case LAYOUTSTYPES.RIGHT2:
                    // RIGHT2 puts the buttons side by side at the right. For 165 by 81 each is 41
                    // wide and 78 high, the increment button at Left 80 and the decrement at 121,
                    // and the label is 83 wide.
                    smartButInc.Width = (int)(base.Width / 4f);
                    smartButInc.Height = base.Height - 3;
                    smartButDec.Width = smartButInc.Width;
                    smartButDec.Height = smartButInc.Height;
                    smartButInc.Top = 0;
                    smartButInc.Left = base.Width - smartButInc.Width * 2 - 3;
                    smartButDec.Top = 0;
                    smartButDec.Left = smartButInc.Left + smartButInc.Width;
                    _TextLabelHeight = base.Height;
                    _TextLabelWidth = this.Width - smartButInc.Width * 2;
                    this.Font = new Font(base.Font.Name, (float)GetFontSizeForHeight(base.Font, _TextLabelHeight), base.Font.Style);
                    break;

                case LAYOUTSTYPES.BOTTOM:
                    // BOTTOM puts both buttons in a row under the label. For 165 by 81: the odd
                    // width gives 81 per button, height 81/2.1 truncates to 38, both sit at Top
                    // 40, decrement at Left 0 and increment at Left 81, and the label spans the
                    // full width and the top 43 pixels.
                    if (base.Width % 2 == 0)
                        smartButDec.Width = base.Width / 2 - 2;
                    else
                        smartButDec.Width = base.Width / 2 - 1;
                    smartButDec.Height = (int)((float)base.Height / 2.1);
                    smartButInc.Width = smartButDec.Width;
                    smartButInc.Height = smartButDec.Height;
                    smartButDec.Top = base.Height - smartButDec.Height - 3;
                    smartButDec.Left = 0;
                    smartButInc.Top = smartButDec.Top;
                    smartButInc.Left = base.Width - smartButDec.Width - 3;
                    _TextLabelHeight = base.Height - smartButDec.Height;
                    _TextLabelWidth = base.Width;
                    // Unlike the right-hand layouts, this one takes name and style from the
                    // current Font property.
                    this.Font = new Font(base.Font.Name, (float)GetFontSizeForHeight(this.Font, _TextLabelHeight), this.Font.Style);
                    break;
            }
        }

        /// <summary>
        /// CUSTOM leaves placement to the location, size and label properties; the other values
        /// select a case in RefreshLayout.
        /// </summary>
        public enum LAYOUTSTYPES
        {
            CUSTOM = 0,
            RIGHT1 = 1,
            RIGHT2 = 2,
            BOTTOM = 3,
        }

        /// <summary>
        /// The SpecialFunction property uses SmartButton.SPECIALFUNC, not this nested enum.
        /// </summary>
        public enum SPECIALFUNC
        {
            NONE = 0,
            SAFE = 1,
            REPT = 2,
            SAFE_REPT = 4,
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
    }
}
