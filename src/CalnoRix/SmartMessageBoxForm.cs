/*
 * Shows a borderless, centred message box that is drawn entirely by hand. It has a caption band
 * shaded with a native gradient fill, a white content panel with character-wrapped message text
 * and an optional icon, and one to three picture boxes painted as buttons. Callers configure it
 * through the Set methods before showing it, and order matters: custom mode first, then icon and
 * button mode, theme, texts, fonts and size. Load applies the size, Resize centres the form and
 * rebuilds an off-screen bitmap, and every Paint recomputes labels and layout into that bitmap
 * before copying it to the screen. The picture boxes' mouse handlers keep a pressed flag per
 * button and, on release, either set a standard DialogResult or store a custom result and close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace CalnoRix
{
    /// <summary>
    /// Summary description for SmartMessageBoxForm.
    /// </summary>
    public class SmartMessageBoxForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Native imports from the device's core library: the window-long pair edits the form's
        /// extended style in the constructor, GetCapture recovers the form's window handle,
        /// GetSystemMetrics feeds the centring in Resize, and the language call chooses the button
        /// label set in InitAppear.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        extern static void SetWindowLong(IntPtr hwnd, int index, uint dwNewLong);
        [DllImport("coredll.dll", SetLastError = true)]
        extern static uint GetWindowLong(IntPtr hwnd, int index);
        [DllImport("coredll.dll")]
        extern static IntPtr GetCapture();
        [DllImport("coredll.dll")]
        extern static int GetSystemMetrics(int nIndex);
        /// <summary>
        /// Returns the code that InitAppear compares with 1033 in every button case to decide which
        /// of the two label sets to assign.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        extern static int GetSystemDefaultUILanguage();


        /// <summary>
        /// Mirrors the native gradient vertex: a point plus four 16-bit colour channels. This is
        /// why the GradientFill wrapper shifts each 8-bit component into the high byte. The array
        /// is passed to native code as a block, so field order and types must stay as they are.
        /// </summary>
        struct GradientVertex
        {
            public int x;
            public int y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;
            public GradientVertex(int X, int Y, ushort R, ushort G, ushort B, ushort A)
            {
                x = X;
                y = Y;
                Red = R;
                Green = G;
                Blue = B;
                Alpha = A;
            }
        }


        /// <summary>
        /// Holds two indices into the vertex array that name the corners of one rectangle. Struct
        /// fields are laid out in declaration order, so LowerRight is the first uint the native
        /// call reads and UpperLeft the second, whatever the constructor's parameter order
        /// suggests.
        /// </summary>
        struct GRADIENT_RECT
        {
            public uint LowerRight;
            public uint UpperLeft;

            public GRADIENT_RECT(uint Lower, uint Upper)
            {
                UpperLeft = Upper;
                LowerRight = Lower;
            }
        }

        /// <summary>
        /// Chooses the direction of the colour change: the vertical mode used by PaintBackground
        /// runs colour from the top vertex to the bottom one, and the horizontal mode runs it from
        /// left to right.
        /// </summary>
        public enum GRADIENTFILLMODE:uint
        {
            GRADIENT_FILL_RECT_V = 0x00000001,
            GRADIENT_FILL_RECT_H = 0x00000000,
        }

        /// <summary>
        /// The native fill that the protected GradientFill wrapper calls with two vertices and a
        /// single rectangle mesh; the wrapper passes the mode enum as its raw uint value.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        extern static bool GradientFill
        (
            IntPtr prthDC,
            GradientVertex[] pVertex,
            uint dwNumVertex,
            GRADIENT_RECT[] pMesh,
            uint dwNumMesh,
            uint dwMode
        );

        [DllImport("coredll.dll")]
        extern static bool BitBlt(
             IntPtr hdcDest, // handle to destination device context
             int nXDest,     // x-coordinate of destination rectangle's upper-left corner
             int nYDest,     // y-coordinate of destination rectangle's upper-left corner
             int nWidth,     // width of destination rectangle
             int nHeight,    // height of destination rectangle
             IntPtr hdcSrc,  // handle to source device context
             int nXSrc,      // x-coordinate of source rectangle's upper-left corner
             int nYSrc,      // y-coordinate of source rectangle's upper-left corner
             uint dwRop      // raster operation code
             );

        [DllImport("coredll.dll")]
        extern static IntPtr GetDC(IntPtr hWnd);

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The three picture boxes act as buttons. pbEXT2 is the leftmost and shows the first
        /// label, pbEXT1 is the middle one with the second label, and pbEXT0 is the rightmost with
        /// the third, so the numeric suffix runs opposite to both the on-screen order and the label
        /// numbering.
        /// </summary>
        private PictureBox pbEXT1;
        private PictureBox pbEXT2;
        private PictureBox pbEXT0;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only for an explicit Dispose call, so the component container is
            // released only on that path and the base form handles the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three picture boxes hidden at 7 by 7 pixels and wires their paint and mouse
        /// handlers, then gives the form no border or control box, DPI scaling, and Load, Paint,
        /// Closed and Resize handlers. The placeholder positions and sizes are overwritten by
        /// PaintBackground, which is also the only place the boxes are made visible. Resize is
        /// attached after ClientSize is set, so that assignment does not run the centring code
        /// before Load has read the screen metrics.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbEXT0 = new PictureBox();
            this.pbEXT1 = new PictureBox();
            this.pbEXT2 = new PictureBox();

            this.SuspendLayout();
            // 
            // pbEXT0
            // 
            this.pbEXT0.Location = new System.Drawing.Point(17, 1);
            this.pbEXT0.Name = "pbEXT0";
            this.pbEXT0.Size = new System.Drawing.Size(7, 7);
            this.pbEXT0.Visible = false;
            this.pbEXT0.MouseDown += new MouseEventHandler(pictureBoxEXT0_MouseDown);
            this.pbEXT0.Paint += new PaintEventHandler(pictureBoxEXT0_Paint);
            this.pbEXT0.MouseUp += new MouseEventHandler(pictureBoxEXT0_MouseUp);

            // 
            // pbEXT1
            // 
            this.pbEXT1.Location = new System.Drawing.Point(9, 1);
            this.pbEXT1.Name = "pbEXT1";
            this.pbEXT1.Size = new System.Drawing.Size(7, 7);
            this.pbEXT1.Visible = false;
            this.pbEXT1.MouseDown += new MouseEventHandler(pictureBoxEXT1_MouseDown);
            this.pbEXT1.Paint += new PaintEventHandler(pictureBoxEXT1_Paint);
            this.pbEXT1.MouseUp += new MouseEventHandler(pictureBoxEXT1_MouseUp);

            // 
            // pbEXT2
            // 
            this.pbEXT2.Location = new System.Drawing.Point(1, 1);
            this.pbEXT2.Name = "pbEXT2";
            this.pbEXT2.Size = new System.Drawing.Size(7, 7);
            this.pbEXT2.Visible = false;
            this.pbEXT2.MouseDown += new MouseEventHandler(pictureBoxEXT2_MouseDown);
            this.pbEXT2.Paint += new PaintEventHandler(pictureBoxEXT2_Paint);
            this.pbEXT2.MouseUp += new MouseEventHandler(pictureBoxEXT2_MouseUp);

            // 
            // SmartMessageBoxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(25, 11);
            this.ControlBox = false;
            this.Controls.Add(pbEXT0);
            this.Controls.Add(pbEXT1);
            this.Controls.Add(pbEXT2);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmartMessageBoxForm";
            this.Load += new System.EventHandler(this.SmartMessageBoxForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SmartMessageBoxForm_Paint);
            this.Closed += new System.EventHandler(this.SmartMessageBoxForm_Closed);
            this.Resize += new EventHandler(SmartMessageBoxForm_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 생성자
        /// </summary>
        public SmartMessageBoxForm()
        {
            // InitializeComponent must run first so the form and its child boxes exist before the
            // window handle and Font are used below.
            InitializeComponent();

            // Briefly taking mouse capture makes GetCapture return this form's window handle;
            // capture is given back on the next line so the form does not keep holding the mouse.
            this.Capture = true;
            IntPtr handle = GetCapture();
            this.Capture = false;
            // Reads the extended style of that handle, ORs in one extra bit and writes the result
            // back, leaving every other style bit unchanged.
            uint dwStyle = GetWindowLong(handle, (-20));
            dwStyle |= 0x04000000;
            SetWindowLong(handle, (-20), dwStyle);

            // The default fonts are 10 point in the form's own font family, bold for the caption
            // and the buttons. SetCaptionFont, SetMessageFont and SetButtonFont replace them by
            // reference, and the change shows at the next paint.
            _captionFont = new Font(this.Font.Name, 10.0f, FontStyle.Bold);
            _messageFont = new Font(this.Font.Name, 10.0f, FontStyle.Regular);
            _buttonFont = new Font(this.Font.Name, 10.0f, FontStyle.Bold);

            // The screen Graphics is created once here and the Closed handler disposes it; Paint
            // copies the back buffer through its own Graphics. The back buffer stays null until
            // the first Resize creates it.
            _graph = this.CreateGraphics();
            _memGraph = null;

            _memBmp = null;
        }

        /// <summary>
        /// _graph belongs to the form itself, while _memGraph and _memBmp form the off-screen buffer
        /// that Resize rebuilds at the form's size and PaintBackground fills.
        /// </summary>
        private Graphics _graph;
        private Graphics _memGraph;
        private Bitmap _memBmp;

        /// <summary>
        /// _buttonWidth is computed in PaintBackground and read by the three button paint handlers,
        /// so each button repaint uses the width from the latest form paint. m_iButtonCnt selects
        /// the one-, two- or three-button layout; other values match no layout case and leave the
        /// boxes' visibility as it was.
        /// </summary>
        private int _buttonWidth;
        private int m_iButtonCnt;

        private Font _captionFont;
        private Font _messageFont;
        private Font _buttonFont;

        /// <summary>
        /// Theme palette filled by SetThemeColor; until it is called every colour keeps the default
        /// Color value. _titleTextColor strokes the outer border and the inner frame,
        /// _borderColorInLight the highlight line, _backStartColor to _backEndColor the caption
        /// gradient, _borderColor the body, _bodyColor the content panel, _fillColor the button
        /// band, _btnStartColor and _btnEndColor a button's normal and pressed fill, _btnColorMode
        /// the caption text, _textColor the message and _btnTextColor the button labels.
        /// </summary>
        private Color _backStartColor;
        private Color _backEndColor;
        private Color _borderColor;
        private Color _titleTextColor;
        private Color _borderColorInLight;
        private Color _bodyColor;
        private Color _fillColor;
        private Color _btnStartColor;
        private Color _btnEndColor;
        private Color _btnColorMode;
        private Color _textColor;
        private Color _btnTextColor;

        /// <summary>
        /// Caption, message and the three button labels. In standard mode InitAppear rewrites all
        /// three labels on every paint, so labels set with SetBut1Text to SetBut3Text only last in
        /// custom mode.
        /// </summary>
        private string m_headText;
        private string m_contentText;
        private string m_but1Text;
        private string m_but2Text;
        private string m_but3Text;

        /// <summary>
        /// m_CustomMode decides how a click is reported: when true, through CtDialogResult followed
        /// by Close; when false, through the form's DialogResult. It also makes the icon and
        /// button-mode setters record Customize. m_DialogResult is only assigned in custom mode.
        /// </summary>
        private bool m_CustomMode;
        private CDialogResult m_DialogResult;
        private CMsgBoxButtons m_msgBoxButtons;
        /// <summary>
        /// m_contentIcon selects one of the built-in images or _customIcon. _customIcon is drawn
        /// only when m_contentIcon is Customize and the image is not null.
        /// </summary>
        private CMsgBoxIcon m_contentIcon;
        private Image _customIcon;

        /// <summary>
        /// ScreenWidth and WorkAreaHeight are read in Load and used by Resize to centre the form.
        /// m_FormWidth and m_FormHeight hold the size from SetSize until Load applies it to the
        /// form.
        /// </summary>
        private int ScreenWidth;
        private int WorkAreaHeight;
        private int m_FormWidth;
        private int m_FormHeight;

        /// <summary>
        /// One pressed flag per picture box, set on mouse down and cleared on mouse up; while a
        /// flag is set its button paints with _btnEndColor instead of _btnStartColor. m_button0Down
        /// belongs to pbEXT2, m_button1Down to pbEXT1 and m_button2Down to pbEXT0.
        /// </summary>
        private bool m_button0Down;
        private bool m_button1Down;
        private bool m_button2Down;

        /// <summary>
        /// 캡션폰트 설정
        /// </summary>
        /// <param name="captionFont">폰트</param>
        public void SetCaptionFont(Font captionFont)
        {
            // The font is stored by reference and used when the caption is drawn at (12, 9) during
            // the next paint; the form neither copies it nor disposes it.
            _captionFont = captionFont;
        }
        /// <summary>
        /// 메시지폰트 설정
        /// </summary>
        /// <param name="messageFont">폰트</param>
        public void SetMessageFont(Font messageFont)
        {
            // This font both measures the wrapped lines in CalcMsgHeight and draws them in
            // DrawMsgString, so changing it changes where lines break as well as the vertical
            // centring of the message.
            _messageFont = messageFont;
        }
        /// <summary>
        /// 버튼폰트 설정
        /// </summary>
        /// <param name="buttonFont">폰트</param>
        public void SetButtonFont(Font buttonFont)
        {
            // PaintButton uses this font both to measure and to draw each label, so labels stay
            // centred for any font size.
            _buttonFont = buttonFont;
        }

        /// <summary>
        /// 그러데이션 그리기
        /// </summary>
        protected void GradientFill(IntPtr prthDC, int iLeftX, int iTopY, int iWidth, int iHeight, Color startColor, Color endColor, GRADIENTFILLMODE dwMode)
        {
            // Builds the smallest mesh GradientFill accepts for a rectangle: vertex 0 is the
            // top-left corner in the start colour and vertex 1 the bottom-right corner in the end
            // colour.
            GradientVertex[] tVer = new GradientVertex[2];
            GRADIENT_RECT[] gRect = new GRADIENT_RECT[1];

            tVer[0].x = iLeftX;
            tVer[0].y = iTopY;
            // The vertex channels are 16 bits wide, so each 8-bit component moves into the high
            // byte: a red of 30 becomes 30 << 8 = 7680, and 255 becomes 65280.
            tVer[0].Red = (ushort)(startColor.R << 8);
            tVer[0].Green = (ushort)(startColor.G << 8);
            tVer[0].Blue = (ushort)(startColor.B << 8);
            tVer[0].Alpha = 0;

            // The second vertex is the far corner, found by adding the width and height:
            // PaintBackground passes left 2 and width Width - 4, so on a 240-pixel form the
            // corners fall at x 2 and x 238.
            tVer[1].x = iLeftX + iWidth;
            tVer[1].y = iTopY + iHeight;
            tVer[1].Red = (ushort)(endColor.R << 8);
            tVer[1].Green = (ushort)(endColor.G << 8);
            tVer[1].Blue = (ushort)(endColor.B << 8);
            tVer[1].Alpha = 0;

            // The rectangle refers to the vertices by their index in tVer. Because LowerRight is
            // declared first, the pair is marshalled as 0 followed by 1.
            gRect[0].UpperLeft = 1;
            gRect[0].LowerRight = 0;

            // Calls the extern overload, which differs from this wrapper by its array parameters.
            // The enum goes through as its number, so the vertical mode sends 1 and the horizontal
            // mode sends 0.
            GradientFill(prthDC, tVer, (uint)tVer.Length, gRect, (uint)gRect.Length, (uint)dwMode);
        }

        /// <summary>
        /// 메시지 박스 표시 아이콘 지정
        /// </summary>
        /// <param name="img">표시할 아이콘 이미지</param>
        public void SetImageICON(Image img)
        {
            // Only stores the image. It is drawn only once the icon mode becomes Customize, which
            // needs SetCustomMode(true) before SetMsgBoxIcon. Its size does not affect the layout,
            // because the text offset and vertical centring use the built-in asterisk image's
            // dimensions.
            _customIcon = img;
        }
        /// <summary>
        /// 메시지 박스 아이콘 설정
        /// </summary>
        /// <param name="icon">표준 아이콘</param>
        public void SetMsgBoxIcon(MessageBoxIcon icon)
        {
            // The custom-mode flag is read at the moment this is called: once custom mode is on,
            // the argument is ignored and the icon becomes Customize, so SetCustomMode has to be
            // called first for this to take effect.
            if (m_CustomMode == false)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Asterisk:
                        m_contentIcon = CMsgBoxIcon.Asterisk;
                        break;
                    case MessageBoxIcon.Exclamation:
                        m_contentIcon = CMsgBoxIcon.Exclamation;
                        break;
                    case MessageBoxIcon.Hand:
                        m_contentIcon = CMsgBoxIcon.Hand;
                        break;
                    case MessageBoxIcon.Question:
                        m_contentIcon = CMsgBoxIcon.Question;
                        break;
                    case MessageBoxIcon.None:
                        m_contentIcon = CMsgBoxIcon.None;
                        break;
                    // Any other value leaves the icon chosen earlier in place.
                    default:
                        break;
                }
            }
            else
            {
                m_contentIcon = CMsgBoxIcon.Customize;
            }
        }


        /// <summary>
        /// 메시지 박스 아이콘 설정 : None으로 설정할 수 있도록 하는 함수
        /// </summary>
        public void SetMsgBoxIcon_Ex(MessageBoxIcon icon)// u can set 'None'
        {
            // Same mapping as SetMsgBoxIcon but without the custom-mode check, so it can replace a
            // Customize icon with None or with a standard icon even while custom mode is on.
            switch (icon)
            {
                case MessageBoxIcon.Asterisk:
                    m_contentIcon = CMsgBoxIcon.Asterisk;
                    break;
                case MessageBoxIcon.Exclamation:
                    m_contentIcon = CMsgBoxIcon.Exclamation;
                    break;
                case MessageBoxIcon.Hand:
                    m_contentIcon = CMsgBoxIcon.Hand;
                    break;
                case MessageBoxIcon.Question:
                    m_contentIcon = CMsgBoxIcon.Question;
                    break;
                case MessageBoxIcon.None:
                    m_contentIcon = CMsgBoxIcon.None;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 메시지박스 내용 표시 텍스트
        /// </summary>
        /// <param name="strTxt">표시할 문자열</param>
        public void SetMessageText(string strTxt)
        {
            // A null or empty message draws nothing and measures as height zero, which still
            // leaves the icon centred.
            m_contentText = strTxt;
        }
        /// <summary>
        /// 메시지박스 캡션 표시 텍스트 설정
        /// </summary>
        /// <param name="strTxt">표시할 문자열</param>
        public void SetCpationText(string strTxt)
        {
            // Drawn at (12, 9) in the caption font and _btnColorMode, on top of the gradient band;
            // nothing wraps or clips it to the band.
            m_headText = strTxt;
        }
        /// <summary>
        /// 버튼1 표시 텍스트 설정
        /// </summary>
        /// <param name="strTxt">표시할 문자열</param>
        public void SetBut1Text(string strTxt)
        {
            // The invalidate repaints the leftmost box with the new label right away; in standard
            // mode the next form paint replaces it with InitAppear's label.
            m_but1Text = strTxt;
            pbEXT2.Invalidate();
        }
        /// <summary>
        /// 버튼2 표시 텍스트 설정
        /// </summary>
        /// <param name="strTxt">표시할 문자열</param>
        public void SetBut2Text(string strTxt)
        {
            // Label for the middle box pbEXT1; it lasts only in custom mode, like the other
            // labels.
            m_but2Text = strTxt;
            pbEXT1.Invalidate();
        }
        /// <summary>
        /// 버튼3 표시 텍스트 설정
        /// </summary>
        /// <param name="strTxt">표시할 문자열</param>
        public void SetBut3Text(string strTxt)
        {
            // Label for the rightmost box pbEXT0, which is shown only when the count is 3.
            m_but3Text = strTxt;
            pbEXT0.Invalidate();
        }
        /// <summary>
        /// 표시할 버튼 갯수 설정
        /// </summary>
        /// <param name="iButCnt">버튼 갯수(0-3)</param>
        public void SetButCnt(int iButCnt)
        {
            // Only custom mode uses this value as given, because standard mode takes the count
            // from the button set in InitAppear. The layout handles 1, 2 and 3; any other value, 0
            // included, shows no new buttons and leaves the boxes' visibility as the last paint
            // left it.
            m_iButtonCnt = iButCnt;
        }
        /// <summary>
        /// 커스터마이징 모드 설정
        /// </summary>
        /// <param name="bMode">true(사용),false(사용안함)</param>
        public void SetCustomMode(bool bMode)
        {
            // Call this before SetMsgBoxIcon and SetMsgBoxButtonMode: they read the flag when they
            // run, not at paint time. The mouse-up handlers and InitAppear read it at click and
            // paint time.
            m_CustomMode = bMode;
        }
        /// <summary>
        /// 버튼표시 모드(버튼 갯수) 설정
        /// </summary>
        /// <param name="MsgBoxButtonMode">설정할 버튼 모드</param>
        public void SetMsgBoxButtonMode(MessageBoxButtons MsgBoxButtonMode)
        {
            // Standard mode maps each standard button set one to one. Custom mode records
            // Customize, which neither InitAppear nor the mouse-up switches list, so labels, count
            // and results are left to the caller.
            if (m_CustomMode == false)
            {
                switch (MsgBoxButtonMode)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        m_msgBoxButtons = CMsgBoxButtons.AbortRetryIgnore;
                        break;
                    case MessageBoxButtons.OK:
                        m_msgBoxButtons = CMsgBoxButtons.OK;
                        break;
                    case MessageBoxButtons.OKCancel:
                        m_msgBoxButtons = CMsgBoxButtons.OKCancel;
                        break;
                    case MessageBoxButtons.RetryCancel:
                        m_msgBoxButtons = CMsgBoxButtons.RetryCancel;
                        break;
                    case MessageBoxButtons.YesNo:
                        m_msgBoxButtons = CMsgBoxButtons.YesNo;
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        m_msgBoxButtons = CMsgBoxButtons.YesNoCancel;
                        break;
                }
            }
            else
            {
                m_msgBoxButtons = CMsgBoxButtons.Customize;
            }
        }

        /// <summary>
        /// 메시지박스 테마 컬러 설정
        /// </summary>
        /// <param name="thColor">테마컬러 열거자</param>
        public void SetThemeColor(THEMECOLOR thColor)
        {
            // Every case fills the same twelve colours. The caption gradient always starts at the
            // border colour and ends at white, and the content panel, highlight line and message
            // text are always white, white and black. Dark themes pair white caption and button
            // text with a dark button, light ones black text. A value with no case assigns nothing
            // and keeps the previous palette.
            switch (thColor)
            {
                // A navy frame and button fill of (30, 40, 75) with white caption and label text;
                // the pressed fill (22, 50, 93) is a slightly different blue, so the press is
                // visible.
                case THEMECOLOR.DRATATRA:
                    _borderColor = Color.FromArgb(30, 40, 75);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(30, 40, 75);
                    _btnEndColor = Color.FromArgb(22, 50, 93);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // Every structural colour is white, so the caption gradient runs from white to
                // white. Only the grey band (153, 153, 153) and the light grey pressed fill give
                // contrast, and caption and label text switch to black.
                case THEMECOLOR.WHITE:
                    _borderColor = Color.FromArgb(255, 255, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(153, 153, 153);
                    _btnStartColor = Color.FromArgb(255, 255, 255);
                    _btnEndColor = Color.FromArgb(224, 224, 224);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                // _fillColor equals _bodyColor here, both (255, 255, 255), so the button band
                // blends into the content panel and only the buttons stand out.
                case THEMECOLOR.LIGHTGRAY:
                    _borderColor = Color.FromArgb(224, 224, 224);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(224, 224, 224);
                    _btnEndColor = Color.FromArgb(192, 192, 192);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.SILVER:
                    _borderColor = Color.FromArgb(192, 192, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(192, 192, 192);
                    _btnEndColor = Color.FromArgb(128, 128, 128);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

					_btnColorMode = Color.Black;
                    break;
                // The pressed fill halves each channel, from 128 to 64, so a pressed button
                // darkens.
                case THEMECOLOR.GRAY:
                    _borderColor = Color.FromArgb(128, 128, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 128, 128);
                    _btnEndColor = Color.FromArgb(64, 64, 64);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // Unlike most dark themes, the pressed fill (128) is lighter than the normal fill
                // (64), so a pressed button brightens.
                case THEMECOLOR.DARKGRAY:
                    _borderColor = Color.FromArgb(64, 64, 64);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(64, 64, 64);
                    _btnEndColor = Color.FromArgb(128, 128, 128);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.BLACK:
                    _borderColor = Color.FromArgb(0, 0, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 0, 0);
                    _btnEndColor = Color.FromArgb(64, 64, 64);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // As in LIGHTGRAY, the band is white like the panel, and the pressed fill (128,
                // 128, 255) is darker than the normal one.
                case THEMECOLOR.LIGHTPURPLE:
                    _borderColor = Color.FromArgb(192, 192, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(192, 192, 255);
                    _btnEndColor = Color.FromArgb(128, 128, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                // The pressed fill (192, 192, 255) is lighter than the normal (128, 128, 255), the
                // reverse of LIGHTPURPLE.
                case THEMECOLOR.MEDIUMPURPLE:
                    _borderColor = Color.FromArgb(128, 128, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(128, 128, 255);
                    _btnEndColor = Color.FromArgb(192, 192, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;

                    break;
                case THEMECOLOR.BLUE:
                    _borderColor = Color.FromArgb(0, 0, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 0, 255);
                    _btnEndColor = Color.FromArgb(0, 0, 150);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DEEPBLUE:
                    _borderColor = Color.FromArgb(0, 0, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 0, 192);
                    _btnEndColor = Color.FromArgb(0, 0, 128);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.NAVY:
                    _borderColor = Color.FromArgb(0, 0, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 0, 128);
                    _btnEndColor = Color.FromArgb(0, 0, 64);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.INDIGO:
                    _borderColor = Color.FromArgb(0, 0, 64);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 0, 64);
                    _btnEndColor = Color.FromArgb(15, 15, 137);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.LIGHTBLUE:
                    _borderColor = Color.FromArgb(192, 224, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(192, 224, 255);
                    _btnEndColor = Color.FromArgb(154, 203, 251);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                // The band is tinted (225, 225, 255) rather than neutral grey, and pressing
                // lightens the button from (128, 192, 255) to (192, 224, 255).
                case THEMECOLOR.SKYBLUE:
                    _borderColor = Color.FromArgb(128, 192, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 255);
                    _btnStartColor = Color.FromArgb(128, 192, 255);
                    _btnEndColor = Color.FromArgb(192, 224, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.LIGHTSKYBLUE:
                    _borderColor = Color.FromArgb(0, 128, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 255);
                    _btnStartColor = Color.FromArgb(0, 128, 255);
                    _btnEndColor = Color.FromArgb(7, 115, 222);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.ROYALBLUE:
                    _borderColor = Color.FromArgb(0, 64, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 255);
                    _btnStartColor = Color.FromArgb(0, 64, 192);
                    _btnEndColor = Color.FromArgb(20, 54, 122);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DARKBLUE:
                    _borderColor = Color.FromArgb(0, 64, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 255);
                    _btnStartColor = Color.FromArgb(0, 64, 128);
                    _btnEndColor = Color.FromArgb(11, 43, 107);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.VIOLET:
                    _borderColor = Color.FromArgb(64, 64, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 255);
                    _btnStartColor = Color.FromArgb(64, 64, 128);
                    _btnEndColor = Color.FromArgb(48, 48, 108);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.PALETURQUOISE:
                    _borderColor = Color.FromArgb(192, 255, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(192, 255, 255);
                    _btnEndColor = Color.FromArgb(128, 255, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.AQUAMARINE:
                    _borderColor = Color.FromArgb(128, 255, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 255, 255);
                    _btnEndColor = Color.FromArgb(0, 255, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;

                    break;
                // The pressed fill (193, 254, 255) is much lighter than the pure cyan normal fill,
                // and the labels are black for contrast.
                case THEMECOLOR.CYAN:
                    _borderColor = Color.FromArgb(0, 255, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 255, 255);
                    _btnEndColor = Color.FromArgb(193, 254, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.TURQUOISE:
                    _borderColor = Color.FromArgb(0, 192, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 192, 192);
                    _btnEndColor = Color.FromArgb(4, 158, 157);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.TEAL:
                    _borderColor = Color.FromArgb(0, 128, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 128, 128);
                    _btnEndColor = Color.FromArgb(0, 101, 102);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DARKSLATEGRAY:
                    _borderColor = Color.FromArgb(0, 64, 64);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 64, 64);
                    _btnEndColor = Color.FromArgb(1, 44, 44);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.LIGHTGREEN:
                    _borderColor = Color.FromArgb(192, 255, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(192, 255, 192);
                    _btnEndColor = Color.FromArgb(129, 255, 129);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.PALEGREEN:
                    _borderColor = Color.FromArgb(128, 255, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 255, 128);
                    _btnEndColor = Color.FromArgb(81, 245, 81);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.LIME:
                    _borderColor = Color.FromArgb(0, 255, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 255, 0);
                    _btnEndColor = Color.FromArgb(11, 224, 11);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.MEDIUMSEAGREEN:
                    _borderColor = Color.FromArgb(0, 192, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 192, 0);
                    _btnEndColor = Color.FromArgb(4, 150, 3);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // The border and button colour carries a blue channel of 1 rather than 0; pressing
                // roughly halves the green, from 128 to 65.
                case THEMECOLOR.GREEN:
                    _borderColor = Color.FromArgb(0, 128, 1);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 128, 1);
                    _btnEndColor = Color.FromArgb(0, 65, 1);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DARKGREEN:
                    _borderColor = Color.FromArgb(0, 64, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(0, 64, 0);
                    _btnEndColor = Color.FromArgb(3, 43, 3);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // The band (219, 220, 144) is the one coloured, non-grey band among the light
                // themes, and pressing darkens the button to (191, 191, 78).
                case THEMECOLOR.LEMONCHIFFON:
                    _borderColor = Color.FromArgb(255, 255, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(219, 220, 144);
                    _btnStartColor = Color.FromArgb(255, 255, 192);
                    _btnEndColor = Color.FromArgb(191, 191, 78);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.LIGHTGOLDENROD:
                    _borderColor = Color.FromArgb(255, 255, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(255, 255, 128);
                    _btnEndColor = Color.FromArgb(255, 255, 1);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.YELLOW:
                    _borderColor = Color.FromArgb(255, 255, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(255, 255, 0);
                    _btnEndColor = Color.FromArgb(255, 255, 192);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.KHAKI:
                    _borderColor = Color.FromArgb(192, 192, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(192, 192, 0);
                    _btnEndColor = Color.FromArgb(138, 139, 2);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.OLIVE:
                    _borderColor = Color.FromArgb(128, 128, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 128, 0);
                    _btnEndColor = Color.FromArgb(88, 88, 2);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // A dark olive frame with white text; pressing darkens the button further, from
                // (64, 64, 0) to (44, 44, 1).
                case THEMECOLOR.DARKOLIVER:
                    _borderColor = Color.FromArgb(64, 64, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(64, 64, 0);
                    _btnEndColor = Color.FromArgb(44, 44, 1);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;

                    break;
                case THEMECOLOR.PALEPINK:
                    _borderColor = Color.FromArgb(255, 192, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(255, 192, 192);
                    _btnEndColor = Color.FromArgb(254, 128, 129);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.LIGHTCORAL:
                    _borderColor = Color.FromArgb(255, 128, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(255, 128, 128);
                    _btnEndColor = Color.FromArgb(242, 93, 94);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.RED:
                    _borderColor = Color.FromArgb(255, 0, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(255, 0, 0);
                    _btnEndColor = Color.FromArgb(193, 0, 0);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.BLUSH:
                    _borderColor = Color.FromArgb(192, 0, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(192, 0, 0);
                    _btnEndColor = Color.FromArgb(128, 0, 0);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.MAROON:
                    _borderColor = Color.FromArgb(128, 0, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 0, 0);
                    _btnEndColor = Color.FromArgb(64, 0, 0);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.FIREBRICK:
                    _borderColor = Color.FromArgb(64, 0, 0);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(64, 0, 0);
                    _btnEndColor = Color.FromArgb(40, 1, 1);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.PINK:
                    _borderColor = Color.FromArgb(255, 192, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(255, 255, 255);
                    _btnStartColor = Color.FromArgb(255, 192, 255);
                    _btnEndColor = Color.FromArgb(255, 128, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;

                    break;
                case THEMECOLOR.MAGENTA:
                    _borderColor = Color.FromArgb(255, 128, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(255, 128, 255);
                    _btnEndColor = Color.FromArgb(255, 0, 255);
                    _btnTextColor = Color.FromArgb(0, 0, 0);
                    _textColor = Color.Black;

                    _btnColorMode = Color.Black;
                    break;
                case THEMECOLOR.FUCHSIA:
                    _borderColor = Color.FromArgb(255, 0, 255);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(255, 0, 255);
                    _btnEndColor = Color.FromArgb(192, 0, 192);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.ORCHID:
                    _borderColor = Color.FromArgb(192, 0, 192);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(192, 0, 192);
                    _btnEndColor = Color.FromArgb(128, 0, 128);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.PURPLE:
                    _borderColor = Color.FromArgb(128, 0, 128);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(128, 0, 128);
                    _btnEndColor = Color.FromArgb(64, 0, 64);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DARKPURPLE:
                    _borderColor = Color.FromArgb(64, 0, 64);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(64, 0, 64);
                    _btnEndColor = Color.FromArgb(45, 1, 44);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // The pressed fill (25, 47, 126) is brighter than the normal (16, 28, 76), so
                // pressing lightens the button.
                case THEMECOLOR.MIDNIGHTBLUE:
                    _borderColor = Color.FromArgb(16, 28, 76);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(16, 28, 76);
                    _btnEndColor = Color.FromArgb(25, 47, 126);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // The pressed fill (22, 205, 23) is far brighter than the normal (11, 49, 10),
                // which gives a strong flash on press.
                case THEMECOLOR.PINEGREEN:
                    _borderColor = Color.FromArgb(11, 49, 10);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(11, 49, 10);
                    _btnEndColor = Color.FromArgb(22, 205, 23);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                case THEMECOLOR.DEEPNAVY:
                    _borderColor = Color.FromArgb(39, 72, 105);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(39, 72, 105);
                    _btnEndColor = Color.FromArgb(61, 109, 158);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;

                    break;
                // A near-black frame; the pressed fill (70, 57, 57) has a slight red cast, unlike
                // the neutral normal fill.
                case THEMECOLOR.NEUTRALGRAY:
                    _borderColor = Color.FromArgb(32, 32, 32);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(32, 32, 32);
                    _btnEndColor = Color.FromArgb(70, 57, 57);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
                // Deep purple with white text; pressing lightens the button from (51, 0, 101) to
                // (98, 19, 176).
                case THEMECOLOR.DEEPPURPLE:
                    _borderColor = Color.FromArgb(51, 0, 101);
                    _titleTextColor = Color.FromArgb(0, 0, 0);
                    _borderColorInLight = Color.FromArgb(255, 255, 255);
                    _backStartColor = _borderColor;
                    _backEndColor = Color.FromArgb(255, 255, 255);
                    _bodyColor = Color.FromArgb(255, 255, 255);
                    _fillColor = Color.FromArgb(225, 225, 225);
                    _btnStartColor = Color.FromArgb(51, 0, 101);
                    _btnEndColor = Color.FromArgb(98, 19, 176);
                    _btnTextColor = Color.FromArgb(255, 255, 255);
                    _textColor = Color.Black;

                    _btnColorMode = Color.White;
                    break;
            }
        }

        /// <summary>
        /// 메시지 박스 사이즈 설정
        /// </summary>
        /// <param name="iWidth">폭 사이즈(단위: 픽셀)</param>
        /// <param name="iHeight">높이 사이즈(단위: 픽셀)</param>
        public void SetSize(int iWidth, int iHeight)
        {
            // Only stored here. Load copies the size to the form, which raises Resize; Resize
            // centres the form and creates the back buffer at this size. Call it before the form
            // loads.
            m_FormWidth = iWidth;
            m_FormHeight = iHeight;
        }

        /// <summary>
        /// 사용자 버튼 설정에 대한 결과값 반환(커스터마이징 모드에 대한 반환값)
        /// </summary>
        public CDialogResult CtDialogResult
        {
            get
            {
                // Returns the custom result that the mouse-up handlers write only in custom mode,
                // as Button1, Button2 or Button3 for the left, middle or right box; in standard
                // mode it keeps its default value and the result is in DialogResult.
                return m_DialogResult;
            }
        }
        /// <summary>
        /// 버튼 모드에 대한 속성 초기화
        /// </summary>
        private void InitAppear()
        {//set but text append LOCALIZATION
            // Runs at the start of every form paint. In custom mode it does nothing, so the labels
            // and count the caller set are kept; in standard mode it overwrites them from the
            // button set.
            if (m_CustomMode == false)
            {
                // Each case compares the language code with 1033: a match picks the English
                // labels, and any other code picks the alternative label set.
                int ilanCode = GetSystemDefaultUILanguage();
                switch (m_msgBoxButtons)
                {
                    case CMsgBoxButtons.AbortRetryIgnore:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "Abort";
							m_but2Text = "Retry";
							m_but3Text = "Ignore";
                        }
                        else
                        {
							m_but1Text = "посъ╦";
							m_but2Text = "ио╢Ч";
							m_but3Text = "ъб¤╦";
                        }
                        // The count drives the layout switch in PaintBackground; with three, all
                        // three boxes are shown.
                        m_iButtonCnt = 3;
                        break;
                    case CMsgBoxButtons.OK:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "OK";
							// Labels for buttons that are not shown are set to empty strings; the
							// one-button layout also hides their boxes.
							m_but2Text = "";
							m_but3Text = "";
                        }
                        else
                        {
							m_but1Text = "голу╘";
							m_but2Text = "";
							m_but3Text = "";
                        }
                        // One button: only the leftmost box pbEXT2 is laid out and made visible.
                        m_iButtonCnt = 1;
                        break;
                    case CMsgBoxButtons.OKCancel:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "OK";
							m_but2Text = "Cancel";
							m_but3Text = "";
                        }
                        else
                        {
							m_but1Text = "голу╘";
							m_but2Text = "го╦Ш";
							m_but3Text = "";
                        }
                        // Two buttons: the left box gets the first label and the middle box the
                        // second, and the rightmost box is hidden.
                        m_iButtonCnt = 2;
                        break;
                    case CMsgBoxButtons.RetryCancel:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "Retry";
							m_but2Text = "Cancel";
							m_but3Text = "";
                        }
                        else
                        {
							m_but1Text = "ио╢Ч";
							m_but2Text = "го╦Ш";
							m_but3Text = "";
                        }
                        m_iButtonCnt = 2;
                        break;
                    case CMsgBoxButtons.YesNo:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "Yes";
							m_but2Text = "No";
							m_but3Text = "";
                        }
                        else
                        {
							m_but1Text = "╕╒";
							m_but2Text = "об€ц";
							m_but3Text = "";
                        }
                        m_iButtonCnt = 2;
                        break;
					case CMsgBoxButtons.YesNoCancel:
                        if (ilanCode == 1033)
                        {
							m_but1Text = "Yes";
							m_but2Text = "No";
							m_but3Text = "Cancel";
                        }
                        else
                        {
							m_but1Text = "╕╒";
							m_but2Text = "об€ц";
							m_but3Text = "го╦Ш";
                        }
                        // Three buttons, with Cancel-type labelling on the rightmost box, which
                        // matches the Cancel result set in pictureBoxEXT0_MouseUp.
                        m_iButtonCnt = 3;
                        break;
                }
            }
        }

        private void SmartMessageBoxForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The order matters: labels and count must be settled before PaintBackground lays out
            // the buttons. The whole frame is drawn off screen and then copied in one DrawImage,
            // which, with the empty OnPaintBackground, avoids visible partial redraws. This needs
            // _memBmp, which exists only after Resize has run, and it always redraws the whole
            // form regardless of the clip area in e.
            InitAppear();
            PaintBackground(_memGraph);
            //paint memorybmp to form.paint now
            e.Graphics.DrawImage(_memBmp, 0, 0);
        }
        /// <summary>
        /// Form의 배경 그리기 메서드를 재정의
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) { }
        /// <summary>
        /// 폼 배경 그리기 메서드
        /// </summary>
        private void PaintBackground(Graphics g)
        {
            // The caption band is one third of the form height, for example 60 pixels on a
            // 180-pixel form.
            int iHeadHeight = this.Height / 3;
            //draw outline
            using (System.Drawing.Pen penBorder = new Pen(_titleTextColor, 1))
            {
                // An outer one-pixel frame in _titleTextColor; width and height minus one keep its
                // right and bottom edges on the last pixel column and row of the bitmap.
                g.DrawRectangle(penBorder, 0, 0, (int)(this.Width - 1), (int)(this.Height - 1));
            }
            //draw outline in light 
            using (System.Drawing.Pen lighPen = new Pen(_borderColorInLight, 1))
            {
                // A highlight frame one pixel inside the outer one, shrunk by three so that both
                // frames stay inside the form.
                g.DrawRectangle(lighPen, 1, 1, (int)(this.Width - 3), (int)(this.Height - 3));
            }
            //draw headarea-gradient
            IntPtr hdc = g.GetHdc();
            // GetHdc hands the Graphics to native drawing, so the gradient is painted from (2, 2)
            // across Width - 4 and down the caption height before the handle is released.
            GradientFill(hdc, 2, 2, this.Width - 4, iHeadHeight, _backStartColor, _backEndColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
            // The handle must be released before the managed fills that follow. Those fills are
            // drawn in order: the body in _borderColor from the caption's bottom to 2 pixels above
            // the bottom edge, the content panel at (10, 30) ending 10 pixels from the right and
            // bottom, the button band starting 61 pixels above the bottom, and a frame just inside
            // the panel.
            g.ReleaseHdc(hdc);
            //draw body - solid
            using (SolidBrush bodyBrush = new SolidBrush(_borderColor))
                g.FillRectangle(bodyBrush, 2, iHeadHeight, (int)(this.Width - 4), (int)(this.Height - (iHeadHeight + 2)));
            //draw content - solid
            using (SolidBrush contentBrush = new SolidBrush(_bodyColor))
                g.FillRectangle(contentBrush, 10, 30, this.Width - 20, this.Height - 40);
            //correct line in color_white
            using (SolidBrush fillBrush = new SolidBrush(_fillColor))
            {
                if (_borderColor.ToArgb() == Color.White.ToArgb())
                    g.FillRectangle(fillBrush, 11, this.Height - 10 - 42 - 9, this.Width - 22, 52);
                else
                    g.FillRectangle(fillBrush, 10, this.Height - 10 - 42 - 9, this.Width - 20, 53);
            }
            //draw fillrectangle-2
            using (System.Drawing.Pen framePen = new System.Drawing.Pen(_titleTextColor, 1))
                g.DrawRectangle(framePen, 11, 31, this.Width - 23, this.Height - 41);

            // Buttons sit 56 pixels above the bottom edge, are 42 pixels high and are spaced 4
            // pixels apart. Their width splits Width - 36 by the count: on a 240-wide form, three
            // buttons get 204 / 3 - 1 = 67 at x 16, 87 and 158, two get 102 at x 16 and 122, and
            // one gets 204 + 4 = 208 at x 16.
            switch (m_iButtonCnt)
            {
                case 3:
                    //set button properties
                    pbEXT2.Visible = true;
                    pbEXT1.Visible = true;
                    pbEXT0.Visible = true;
                    _buttonWidth = (this.Width - 10 - 10 - 16) / m_iButtonCnt - 1;

                    this.pbEXT2.Left = 16;
                    this.pbEXT2.Top = this.Height - 52 - 4;
                    this.pbEXT2.Width = _buttonWidth; //폭
                    this.pbEXT2.Height = 42; //높이

                    this.pbEXT1.Left = 16 + _buttonWidth + 4;
                    this.pbEXT1.Top = pbEXT2.Top;
                    this.pbEXT1.Width = _buttonWidth; //폭
                    this.pbEXT1.Height = 42; //높이

                    this.pbEXT0.Left = 16 + (_buttonWidth + 4) * 2;
                    this.pbEXT0.Top = pbEXT2.Top;
                    this.pbEXT0.Width = _buttonWidth; //폭
                    this.pbEXT0.Height = 42; //높이

                    break;
                case 2:
                    //set button properties
                    pbEXT2.Visible = true;
                    pbEXT1.Visible = true;
                    // The third box is hidden here too, so a form that showed three buttons
                    // earlier does not keep it visible after switching to two.
                    pbEXT0.Visible = false;
                    _buttonWidth = (this.Width - 10 - 10 - 16) / m_iButtonCnt;

                    this.pbEXT2.Left = 16;
                    this.pbEXT2.Top = this.Height - 52 - 4;
                    this.pbEXT2.Width = _buttonWidth; //폭
                    this.pbEXT2.Height = 42; //높이

                    this.pbEXT1.Left = 16 + _buttonWidth + 4;
                    this.pbEXT1.Top = pbEXT2.Top;
                    this.pbEXT1.Width = _buttonWidth; //폭
                    this.pbEXT1.Height = 42; //높이

                    break;
                case 1:
                    //set button properties
                    pbEXT2.Visible = true;
                    // The other two boxes are hidden, so only the leftmost one, with the first
                    // label, can be clicked.
                    pbEXT1.Visible = false;
                    pbEXT0.Visible = false;
                    _buttonWidth = (this.Width - 10 - 10 - 16) / m_iButtonCnt + 4;

                    this.pbEXT2.Left = 16;
                    this.pbEXT2.Top = this.Height - 52 - 4;
                    this.pbEXT2.Width = _buttonWidth; //폭
                    this.pbEXT2.Height = 42; //높이
                    break;
            }

            //set caption
            using (SolidBrush captionBrush = new SolidBrush(_btnColorMode))
                g.DrawString(m_headText, _captionFont, captionBrush, 12f, 9);

            //set contentArea
            int caWidth;
            // The text width leaves 61 pixels of margins, and also the icon width when any icon
            // mode is set. The asterisk image's width is used for every icon, custom ones
            // included: a 240-wide form with no icon gives 179 pixels.
            if (m_contentIcon == CMsgBoxIcon.None)
                caWidth = this.Width - 61;
            else
                caWidth = this.Width - (61 + ImageResources.ImageResources2.asterisk_information.Width);
            
            float contentHeight = 0;
            // Measuring with the same font, width and Graphics that DrawMsgString uses keeps the
            // computed height equal to the block of lines that is actually drawn.
            contentHeight = CalcMsgHeight(m_contentText, _messageFont, caWidth, g);
            // Centres the text block in the area under the caption: with Height 180 and a 40-pixel
            // message, (180 - 86) / 2 - 20 + 28 = 55.
            int ch = (this.Height - 86) / 2 - (int)(contentHeight) / 2 + 28;
            // Without an icon the text starts at x 25; with one it starts at 38 plus the icon
            // width, which leaves a 13-pixel gap after an icon drawn at x 25.
            using (SolidBrush textBrush = new SolidBrush(_textColor))
            {
                if (m_contentIcon == CMsgBoxIcon.None)
                    DrawMsgString(m_contentText, _messageFont, textBrush, 10 + 6 + 9, ch, caWidth, g);
                else
                    DrawMsgString(m_contentText, _messageFont, textBrush, 16 + 6 + 16 + ImageResources.ImageResources2.asterisk_information.Width, ch, caWidth, g);
            }
            //set contentImage
            ch = (this.Height - 86) / 2 - ImageResources.ImageResources2.asterisk_information.Height / 2 + 28;
            // The icon is centred on the same band as the text using the asterisk image's height
            // for every icon: with Height 180 and a 32-pixel image, 47 - 16 + 28 = 59. None draws
            // nothing, and Customize with a null image draws nothing while the text offset still
            // applies.
            switch (m_contentIcon)
            {
                case CMsgBoxIcon.Asterisk:
                    g.DrawImage(ImageResources.ImageResources2.asterisk_information, 10 + 6 + 9, ch);
                    break;
                case CMsgBoxIcon.Exclamation:
                    g.DrawImage(ImageResources.ImageResources2.exclamation, 10 + 6 + 9, ch);
                    break;
                case CMsgBoxIcon.Hand:
                    g.DrawImage(ImageResources.ImageResources2.error_hand, 10 + 6 + 9, ch);
                    break;
                case CMsgBoxIcon.Question:
                    g.DrawImage(ImageResources.ImageResources2.question, 10 + 6 + 9, ch);
                    break;
                case CMsgBoxIcon.Customize:
                    if (_customIcon != null)
                    {
                        g.DrawImage(_customIcon, 10 + 6 + 9, ch);
                    }
                    break;
            }
        }
        /// <summary>
        /// 메시지내용 나누기
        /// </summary>
        private string[] CalcMsgString(string strText, int _innerWidth, Font font, Graphics g)
        {
            // Wraps by character, not by word: characters are appended one at a time, and the
            // current line is closed when a newline is appended, with the newline kept on that
            // line. It is also closed when the measured width reaches _innerWidth; the character
            // that crossed the limit stays on the line, so a line can end slightly wider than the
            // limit.
            List<string> returnString = new List<string>();
            // Null text gives null. Both callers check for null or empty text first, so they never
            // receive it.
            if (strText == null)
                return null;
            string txt = "";
            for (int i = 0; i < strText.Length; i++)
            {
                txt += strText[i];
                if (strText[i] == '\n')
                {
                    returnString.Add(txt);
                    txt = "";
                }
                else
                {
                    // The whole accumulated line is measured again each time, so the break depends
                    // on the width of the line exactly as DrawString will draw it.
                    SizeF stringSize = g.MeasureString(txt, font);
                    if (stringSize.Width >= _innerWidth)
                    {
                        returnString.Add(txt);
                        txt = "";
                    }
                }
            }
            // With no breaks at all the whole text is one line. Otherwise the remainder is added
            // only if it is not empty, so text ending in a newline gets no blank last line: at a
            // wide limit "ab\ncd" gives "ab\n" and "cd", while "ab\n" gives only "ab\n".
            if (returnString.Count == 0)
                returnString.Add(txt);
            else
                if (txt != "")
                    returnString.Add(txt);
            return returnString.ToArray();
        }
        /// <summary>
        /// 메시지내용 출력(메서드)
        /// </summary>
        private void DrawMsgString(string strText, Font font, Brush br, float x, float y, int _innerWidth, Graphics g)
        {
            // Empty or null text returns before any measuring, matching the zero height that
            // CalcMsgHeight reports for it.
            if (string.IsNullOrEmpty(strText))
                return;
            string[] strArray;
            const int _interval = 0;
            float pos = 0;
            float height;
            // The line height is measured once and reused for every line: from the first three
            // characters, or from an empty string when the text has three characters or fewer.
            // CalcMsgHeight applies the identical rule, so its total matches the drawn block.
            if (strText.Length <= 3)
                height = g.MeasureString("", font).Height;
            else
                height = g.MeasureString(strText.Substring(0, 3).Replace('\r', ' ').Replace('\n', ' '), font).Height;

            // The split comes from the same CalcMsgString call that CalcMsgHeight makes, so the
            // number of drawn lines equals the number that were counted.
            strArray = CalcMsgString(strText, _innerWidth, font, g);
            foreach (string txt in strArray)
            {
                g.DrawString(txt, font, br, x, y + pos);

                // _interval is zero, so lines are stacked exactly one measured height apart: the
                // third line is drawn at y + 2 × height.
                pos += height + _interval;
            }
        }
        /// <summary>
        /// 메시지 내용 높이 계산
        /// </summary>
        private int CalcMsgHeight(string strText, Font font, int _innerWidth, Graphics g)
        {
            // Empty or null text measures as 0, so the vertical offset in PaintBackground reduces
            // to (Height - 86) / 2 + 28.
            if (string.IsNullOrEmpty(strText))
                return 0;
            string[] strArray;
            const int _interval = 0;
            float height;
            if (strText.Length <= 3)
                height = g.MeasureString("", font).Height;
            else
                height = g.MeasureString(strText.Substring(0, 3).Replace('\r', ' ').Replace('\n', ' '), font).Height;

            strArray = CalcMsgString(strText, _innerWidth, font, g);
            // The total is the line count times the line height, since the interval is zero, and
            // it is truncated when returned: three lines of 16.5 give 49.5, returned as 49.
            float retHeight = (height * strArray.Length) + (strArray.Length * _interval);
            return (int)retHeight;
        }
        /// <summary>
        /// 버튼 페인팅(메서드)
        /// </summary>
        private void PaintButton(Color bkColor, Color txtColor, string btnText, int Width, int Height, Graphics g)
        {
            // Clear fills the whole picture box surface with the normal or pressed colour before
            // the label is drawn over it.
            g.Clear(bkColor);
            float height, strHeight, strWidth, pos_x, pos_y;
            SizeF size = g.MeasureString(btnText, _buttonFont);
            height = size.Height;
            strHeight = height;
            strWidth = g.MeasureString(btnText, _buttonFont).Width;
            // Centres the label inside the given size: in a 67 by 42 button, a 40 by 16 label is
            // drawn at (13.5, 13). A label wider than the button gets a negative x and runs past
            // both edges equally.
            pos_x = (Width - strWidth) / 2;
            pos_y = (Height - strHeight) / 2;

            using (SolidBrush textBrush = new SolidBrush(txtColor))
                g.DrawString(btnText, _buttonFont, textBrush, pos_x, pos_y);
        }
        private void SmartMessageBoxForm_Load(object sender, System.EventArgs e)
        {
            // The screen metrics are read before the size is applied, because the width and height
            // assignments raise Resize, which centres the form using these two values.
            ScreenWidth = GetSystemMetrics(0);
            WorkAreaHeight = GetSystemMetrics(1);
            // Applies the stored SetSize values; from here on, PaintBackground derives every
            // position from the form's actual Width and Height.
            this.Width = m_FormWidth;
            this.Height = m_FormHeight;
        }
        private void pictureBoxEXT2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Leftmost button with the first label. While its pressed flag is set it fills with
            // _btnEndColor, and the height is fixed at 42 to match the layout in PaintBackground.
            if (m_button0Down == false)
            {
                PaintButton(_btnStartColor, _btnTextColor, m_but1Text, _buttonWidth, 42, e.Graphics);
            }
            else
            {
                PaintButton(_btnEndColor, _btnTextColor, m_but1Text, _buttonWidth, 42, e.Graphics);
            }
        }
        private void pictureBoxEXT1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Middle button with the second label, using m_button1Down and the same fixed 42-pixel
            // height.
            if (m_button1Down == false)
            {
                PaintButton(_btnStartColor, _btnTextColor, m_but2Text, _buttonWidth, 42, e.Graphics);
            }
            else
            {
                PaintButton(_btnEndColor, _btnTextColor, m_but2Text, _buttonWidth, 42, e.Graphics);
            }
        }
        private void pictureBoxEXT0_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Rightmost button with the third label; it is visible only in the three-button
            // layout.
            if (m_button2Down == false)
            {
                PaintButton(_btnStartColor, _btnTextColor, m_but3Text, _buttonWidth, 42, e.Graphics);
            }
            else
            {
                PaintButton(_btnEndColor, _btnTextColor, m_but3Text, _buttonWidth, 42, e.Graphics);
            }
        }
        private void pictureBoxEXT2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Marks the leftmost button as pressed and repaints it in the pressed colour; mouse up
            // clears the flag again.
            m_button0Down = true;
            pbEXT2.Invalidate();
        }

        private void pictureBoxEXT2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The flag is cleared and the button repainted before the result is handled, so the
            // pressed look does not remain after the release.
            m_button0Down = false;
            pbEXT2.Invalidate();

            // In custom mode the click is reported as Button1 through CtDialogResult, the form is
            // closed directly and the standard switch is skipped.
            if (m_CustomMode == true)
            {
                m_DialogResult = CDialogResult.Button1;
                Close();
                return;
            }
            // In standard mode the first button gives the first result of each set: Abort, OK,
            // Retry or Yes. Assigning DialogResult a value other than None ends a modal
            // ShowDialog, so no Close call is needed here.
            switch (m_msgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Abort;
                    break;
                case CMsgBoxButtons.OK:
                    this.DialogResult = DialogResult.OK;
                    break;
                case CMsgBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.OK;
                    break;
                case CMsgBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Retry;
                    break;
                case CMsgBoxButtons.YesNo:
                    this.DialogResult = DialogResult.Yes;
                    break;
                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Yes;
                    break;
            }
        }

        private void pictureBoxEXT1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Marks the middle button as pressed and repaints it with _btnEndColor.
            m_button1Down = true;
            pbEXT1.Invalidate();
        }

        private void pictureBoxEXT1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_button1Down = false;
            pbEXT1.Invalidate();

            // In custom mode the middle button reports Button2 and closes the form.
            if (m_CustomMode == true)
            {
                m_DialogResult = CDialogResult.Button2;
                Close();
                return;
            }
            // The middle button gives the second result of each set. The OK set has no case
            // because its middle box is hidden.
            switch (m_msgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Retry;
                    break;
                case CMsgBoxButtons.OKCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
                case CMsgBoxButtons.RetryCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
                case CMsgBoxButtons.YesNo:
                    this.DialogResult = DialogResult.No;
                    break;
                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.No;
                    break;
            }
        }

        private void pictureBoxEXT0_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Marks the rightmost button as pressed and repaints it with _btnEndColor.
            m_button2Down = true;
            pbEXT0.Invalidate();
        }

        private void pictureBoxEXT0_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_button2Down = false;
            pbEXT0.Invalidate();

            // In custom mode the rightmost button reports Button3 and closes the form.
            if (m_CustomMode == true)
            {
                m_DialogResult = CDialogResult.Button3;
                Close();
                return;
            }
            // Only the two three-button sets have a third result: Ignore for AbortRetryIgnore and
            // Cancel for YesNoCancel.
            switch (m_msgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = DialogResult.Ignore;
                    break;
                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = DialogResult.Cancel;
                    break;
            }
        }

        private void SmartMessageBoxForm_Resize(object sender, System.EventArgs e)
        {
            // The old buffer is disposed before the new one is created, so each resize leaves
            // exactly one bitmap and one Graphics alive.
            if (_memBmp != null)
            {
                _memBmp.Dispose();
                _memBmp = null;
            }
            if (_memGraph != null)
            {
                _memGraph.Dispose();
                _memGraph = null;
            }
            // Centres the form using the metrics read in Load: a 200-wide form on a 240-wide
            // screen gets Left = 20, and integer division rounds an odd gap down.
            this.Left = (ScreenWidth - this.Width) / 2;
            this.Top = (WorkAreaHeight - this.Height) / 2;
            // The new buffer matches the form's full size, which PaintBackground draws across and
            // Paint copies to (0, 0).
            _memBmp = new Bitmap(this.Width, this.Height);
            _memGraph = Graphics.FromImage(_memBmp);
        }
        private void SmartMessageBoxForm_Closed(object sender, System.EventArgs e)
        {
            // Releases the screen Graphics created in the constructor and the back buffer from the
            // last Resize; the null checks cover a form that closes before any Resize has run.
            _graph.Dispose();
            if (_memBmp != null)
            {
                _memBmp.Dispose();
                _memBmp = null;
            }
            if (_memGraph != null)
            {
                _memGraph.Dispose();
                _memGraph = null;
            }
        }
    }
}
