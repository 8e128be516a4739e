/*
 * Draws a themed message box by hand on a borderless Windows CE form and turns releases of up to
 * three picture-box buttons into a result. Callers configure it through the Set methods for text,
 * fonts, icon, button mode, theme and size. SetCustomMode should come first, because SetMsgBoxIcon
 * and SetMsgBoxButtonMode read the custom flag when they run, and SetSize has to precede Load,
 * which applies it. Load reads the screen size, and the Resize that follows a size change centres
 * the form and rebuilds an off-screen bitmap. Each Paint refreshes the standard button labels,
 * renders the frame into that bitmap and copies it to m_FormGraphics. A button's MouseDown and
 * MouseUp repaint it pressed and released, then either store a CDialogResult and close (custom
 * mode) or set the standard DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace CalnoRix
{
		/// <summary>
		/// SmartMessage에서 사용하는 MessageBox를 표현하기 위한 Form입니다.
		/// </summary>
    public class SmartMessageBoxForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The three buttons are PictureBoxes whose faces DrawButton paints. PaintCustomForm
        /// positions them on each form paint and shows them left to right from m_But_cnt, so button
        /// 1 is always the leftmost visible one.
        /// </summary>
        private System.Windows.Forms.PictureBox m_But1;
        private System.Windows.Forms.PictureBox m_But2;
        private System.Windows.Forms.PictureBox m_But3;

        /// <summary>
        /// Off-screen surface over m_BufferBitmap. The two are always recreated together in
        /// MainForm_Resize to match the form size and released together in OnMsgBoxClosed.
        /// PaintCustomForm draws into this surface and MsgBoxPaint then copies the bitmap out.
        /// </summary>
        private Graphics m_BufferGraphics;
        /// <summary>
        /// Destination of the copy in MsgBoxPaint. It must refer to a usable Graphics for this form
        /// whenever Paint fires, and OnMsgBoxClosed disposes it when the window closes.
        /// </summary>
        private Graphics m_FormGraphics;
        /// <summary>
        /// Same size as the form after each Resize. The form has no border, so a copy at (0, 0)
        /// covers the whole window.
        /// </summary>
        private Bitmap m_BufferBitmap;

        /// <summary>
        /// Width of every visible button. PaintCustomForm computes it on each form paint, and all
        /// three button Paint handlers read it to centre their labels, so the form's layout has to
        /// run before the buttons draw at the right width.
        /// </summary>
        private int iMsgBoxButWidth;
        /// <summary>
        /// Count of visible buttons; PaintCustomForm handles 1, 2 and 3, and any other value leaves
        /// button visibility and size as they were. Outside custom mode SetButMessage overwrites it
        /// on every paint, so a value from SetButCnt only lasts in custom mode.
        /// </summary>
        private int m_But_cnt;

        /// <summary>
        /// Caption, message and button-label fonts. The Set*Font methods store them as given, and
        /// every MeasureString and DrawString call in this class uses them. No method here disposes
        /// them.
        /// </summary>
        private Font m_Font_caption;
        private Font m_Font_message;
        private Font m_Font_button3;

        /// <summary>
        /// Palette filled by SetThemeColorEx, where each theme assigns all twelve fields. Until a
        /// theme is chosen they hold default(Color), whose ARGB value is 0.
        /// </summary>
        private Color v_msg_box_title_skin;
        private Color v_msg_box_message_surface_color;
        private Color v_msg_box_skin;
        private Color v_msg_box_boder_skin_color;
        private Color v_msg_box_shadow_boder_skin_color;
        private Color v_msg_box_message_area_boder_skin;
        private Color v_msg_box_message_area_shadow_boder_skin;
        /// <summary>
        /// Button background while released; the next field is the background while pressed. Every
        /// theme sets this one equal to the form skin.
        /// </summary>
        private Color v_msg_box_but_mouse_over_color;
        private Color v_msg_box_but_mouse_over_boder_color;
        /// <summary>
        /// PaintCustomForm uses this as the caption text colour. Each theme pairs it with
        /// v_msg_box_but_boder_boder_color at the same RGB, white or black, so captions and button
        /// labels always match.
        /// </summary>
        private Color v_msg_box_but_text_boder_mouse_over_color;
        /// <summary>
        /// Colour of the message body text; every theme sets it to black.
        /// </summary>
        private Color v_msg_box_but_text_boder_color;
        /// <summary>
        /// Colour of the button label text, the same in the pressed and released states.
        /// </summary>
        private Color v_msg_box_but_boder_boder_color;

        /// <summary>
        /// Caption and message text read at paint time. Null or empty message text draws nothing
        /// and measures zero height.
        /// </summary>
        private string m_caption_text;
        private string m_message_text;
        /// <summary>
        /// Button labels. Outside custom mode SetButMessage replaces all three on every paint and
        /// sets the labels of hidden buttons to empty.
        /// </summary>
        private string m_Butlbl1;
        private string m_Butlbl2;
        private string m_Butlbl3;

        /// <summary>
        /// Custom mode keeps the labels and count set by the caller and forces the Customize icon
        /// and button mode when those setters run. It also makes a button release report
        /// CDialogResult.Button1 to Button3 through CtDialogResult instead of setting DialogResult.
        /// </summary>
        private bool m_CUSTOM_FLAG;
        /// <summary>
        /// Written only by the MouseUp handlers in custom mode; in standard mode it keeps its
        /// default value.
        /// </summary>
        private CDialogResult m_CdialogResultValue;
        /// <summary>
        /// Chooses the standard labels and count in SetButMessage and the DialogResult each button
        /// release sets.
        /// </summary>
        private CMsgBoxButtons m_MsgBoxButtons;
        /// <summary>
        /// Selects the icon that is drawn and whether the message text is shifted right to make
        /// room for it. Every value other than None reserves that room, including Customize with no
        /// image.
        /// </summary>
        private CMsgBoxIcon m_CUinstrumentIcon;
        /// <summary>
        /// Drawn only when the icon mode is Customize; a null image draws nothing but still leaves
        /// the text shifted.
        /// </summary>
        private Image m_ImageICON;

        /// <summary>
        /// Primary screen size in pixels, read in Load and used by MainForm_Resize to centre the
        /// form. Both stay zero until Load has run.
        /// </summary>
        private int m_screen_with;
        private int m_screen_height;
        /// <summary>
        /// Requested form size from SetSize. Load applies it once.
        /// </summary>
        private int m_SIZE_width;
        private int m_SIZE_height;

        /// <summary>
        /// Per-button pressed state. MouseDown sets it and MouseUp clears it, and the button Paint
        /// handlers choose the pressed or released background from it.
        /// </summary>
        private bool m_bBut1Down;
        private bool m_bBut2Down;
        private bool m_bBut3Down;

        /// <summary>
        /// The coredll.dll imports call the Windows CE system library directly.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImportAttribute("coredll.dll")]
        private static extern IntPtr GetCapture();

        /// <summary>
        /// Load calls this with 0 and 1, the SM_CXSCREEN and SM_CYSCREEN indexes, which return the
        /// primary screen width and height in pixels.
        /// </summary>
        [DllImportAttribute("coredll.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Returns the system's default UI language identifier. SetButMessage compares it with
        /// 1033, English (United States), to choose English labels; every other language gets
        /// Korean labels.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int GetSystemDefaultUILanguage();

        /// <summary>
        /// The GDI gradient fill. It paints the rectangle spanned by two vertices while
        /// interpolating their colours; the protected overload below builds the vertex and mesh
        /// arrays it needs.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern bool GradientFill(IntPtr prthDC, TriVertex[] pVertex, uint dwNumVertex, GradientRect[] pMesh, uint nMeshElem, uint dwMode); // dwMode = 0이면 가로, 1이면 세로
                
        /// <summary>
        /// Raster copy between device contexts.
        /// </summary>
        [DllImport("coredll.dll")]
        private static extern bool BitBlt(IntPtr hDestDC, int x, int y, int nWidth, int nHeight, IntPtr hSrcDC, int xSrc, int ySrc, uint dwRop);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        /// <summary>
        /// Releases the component container when disposing and then lets Form release the window.
        /// The drawing buffers and m_FormGraphics are released in OnMsgBoxClosed, not here.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs for both disposing and finalizing calls, so the base class always gets to clean
            // up.
            base.Dispose( disposing );
        }


        /// <summary>
        /// Form을 초기화 합니다.
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
        {
                        this.m_But3 = new System.Windows.Forms.PictureBox();
                        this.m_But2 = new System.Windows.Forms.PictureBox();
                        this.m_But1 = new System.Windows.Forms.PictureBox();
                        this.SuspendLayout();
                        // 
                        // m_But3
                        // 
                        this.m_But3.Location = new System.Drawing.Point(17, 1);
                        this.m_But3.Name = "m_But3";
                        this.m_But3.Size = new System.Drawing.Size(7, 7);
                        this.m_But3.Visible = false;
                        this.m_But3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnButM3Down);
                        this.m_But3.Paint += new System.Windows.Forms.PaintEventHandler(this.OnButM3Paint);
                        this.m_But3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnButM3Up);
                        // 
                        // m_But2
                        // 
                        this.m_But2.Location = new System.Drawing.Point(9, 1);
                        this.m_But2.Name = "m_But2";
                        this.m_But2.Size = new System.Drawing.Size(7, 7);
                        this.m_But2.Visible = false;
                        this.m_But2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnButM2Down);
                        this.m_But2.Paint += new System.Windows.Forms.PaintEventHandler(this.OnButM2Paint);
                        this.m_But2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnButM2Up);
                        // 
                        // m_But1
                        // 
                        this.m_But1.Location = new System.Drawing.Point(1, 1);
                        this.m_But1.Name = "m_But1";
                        this.m_But1.Size = new System.Drawing.Size(7, 7);
                        this.m_But1.Visible = false;
                        this.m_But1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnButM1Down);
                        this.m_But1.Paint += new System.Windows.Forms.PaintEventHandler(this.OnButM1Paint);
                        this.m_But1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnButM1Up);
                        // 
                        // SmartMessageBoxForm
                        // 

                        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                        this.AutoScroll = true;
                        this.ClientSize = new System.Drawing.Size(25, 11);
                        this.ControlBox = false;
                        this.Controls.Add(this.m_But3);
                        this.Controls.Add(this.m_But2);
                        this.Controls.Add(this.m_But1);
                        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                        this.MaximizeBox = false;
                        this.MinimizeBox = false;
                        this.Name = "SmartMessageBoxForm";
                        this.Load += new System.EventHandler(this.MainForm_Load);
                        this.Paint += new System.Windows.Forms.PaintEventHandler(this.MsgBoxPaint);
                        this.Closed += new System.EventHandler(this.OnMsgBoxClosed);
                        this.Resize += new System.EventHandler(this.MainForm_Resize);
                        this.ResumeLayout(false);
        }

        /// <summary>
        /// 다이얼로그에 표시할 기본 폰트를 설정합니다.
        /// </summary>
        /// <param name="captionFont">다이얼로그에 표시할 기본 폰트.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCaptionFont(Font captionFont)
        {
            // Stored by reference and used from the next paint on; the caller keeps ownership of
            // the font.
            m_Font_caption = captionFont;
        }

        /// <summary>
        /// 메시지박스 메시지의 표시할 폰트를 설정합니다.
        /// </summary>
        /// <param name="messageFont">메시지박스의 메시지에 사용할 폰트.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetMessageFont(Font messageFont)
        {
            // Used both to measure the message for wrapping and vertical centring and to draw it,
            // so changing it also changes the layout on the next paint.
            m_Font_message = messageFont;
        }

        /// <summary>
        /// 메시지박스의 버튼에 표시할 폰트를 설정합니다.
        /// </summary>
        /// <param name="buttonFont">버튼에 사용할 폰트.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void SetButtonFont(Font buttonFont)
        {
            // Used by DrawButton to measure and centre each label and to draw it.
            m_Font_button3 = buttonFont;
        }

		/// <summary>
		/// 컨트롤의 배경을 GRADIENT방식으로 채웁니다.
		/// </summary>
		/// <param name="prthDC">컨트롤의 DC.</param>
		/// <param name="iLeftX">컨트롤의 X 좌표</param>
		/// <param name="iTopY">컨트롤의 Y 좌표</param>
		/// <param name="iWidth">컨트롤의 width 크기</param>
		/// <param name="iHeight">컨트롤의 height 크기</param>
		/// <param name="startColor">그라데이션 시작 색</param>
		/// <param name="endColor">그라데이션 끝 색</param>
		/// <param name="dwMode">그라데이션을 표시하는 방향</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void GradientFill(IntPtr prthDC, int iLeftX, int iTopY, int iWidth, int iHeight, Color startColor, Color endColor, GRADIENTFILLMODE dwMode)
        {
            // Two vertices describe opposite corners of the rectangle: the first is the top-left
            // corner in startColor and the second is the bottom-right corner in endColor.
            TriVertex[] avertex = new TriVertex[2];
            GradientRect[] aMesh = new GradientRect[1];

            avertex[0].X = iLeftX;
            avertex[0].Y = iTopY;
            // TRIVERTEX colour channels are 16 bits wide, so each 8-bit component is moved into
            // the high byte. For example, R = 30 becomes 30 << 8 = 7680 (0x1E00), and 255 becomes
            // 65280.
            avertex[0].Red = (ushort)(startColor.R << 8);
            avertex[0].Green = (ushort)(startColor.G << 8);
            avertex[0].Blue = (ushort)(startColor.B << 8);
            avertex[0].Alpha = 0;

            // The right and bottom edges are the origin plus the size. PaintCustomForm's title
            // call for a form 240 wide passes left 2 and width 236, which gives x from 2 to 238.
            avertex[1].X = iLeftX + iWidth;
            avertex[1].Y = iTopY + iHeight;
            avertex[1].Red = (ushort)(endColor.R << 8);
            avertex[1].Green = (ushort)(endColor.G << 8);
            avertex[1].Blue = (ushort)(endColor.B << 8);
            avertex[1].Alpha = 0;

            // The single mesh entry refers to the vertices by index into avertex: 0 for the
            // upper-left corner and 1 for the lower-right corner.
            aMesh[0].LowerRight = 1;
            aMesh[0].UpperLeft = 0;

            // Hands the arrays and their counts to the extern overload. The enum is cast to the
            // uint the API takes; GRADIENT_FILL_RECT_V makes the colour change from the top edge
            // to the bottom edge.
            GradientFill(prthDC, avertex, (uint)avertex.Length, aMesh, (uint)aMesh.Length, (uint)dwMode);
        }

        /// <summary>
        /// 메시지박스의 Icon에 사용자 정의 이미지를 설정합니다.
        /// </summary>
        /// <param name="img">표시할 이미지.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetImageICON(Image img)
        {
            // Drawn only while the icon mode is Customize, at its own size, in the spot the layout
            // reserved for an icon.
            m_ImageICON = img;
        }

        /// <summary>
        /// 메시지박스의 Icon을 설정합니다.
        /// </summary>
        /// <param name="icon">표시할 아이콘.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMsgBoxIcon(System.Windows.Forms.MessageBoxIcon icon)
        {
            // Custom mode overrides the argument. SetCustomMode(true) must already have been
            // called for this to take effect, and the picture then comes from SetImageICON.
            if (m_CUSTOM_FLAG)
            {
                m_CUinstrumentIcon = CMsgBoxIcon.Customize;
                return;
            }

            // A value that matches none of these cases leaves the current icon unchanged.
            switch (icon)
            {
                case System.Windows.Forms.MessageBoxIcon.Asterisk:
                    m_CUinstrumentIcon = CMsgBoxIcon.Asterisk;
                    break;

                case System.Windows.Forms.MessageBoxIcon.Exclamation:
                    m_CUinstrumentIcon = CMsgBoxIcon.Exclamation;
                    break;

                case System.Windows.Forms.MessageBoxIcon.Hand:
                    m_CUinstrumentIcon = CMsgBoxIcon.Hand;
                    break;

                case System.Windows.Forms.MessageBoxIcon.Question:
                    m_CUinstrumentIcon = CMsgBoxIcon.Question;
                    break;

                case System.Windows.Forms.MessageBoxIcon.None:
                    m_CUinstrumentIcon = CMsgBoxIcon.None;
                    break;
            }
        }

        /// <summary>
        /// 메시지박스의 Icon을 설정합니다.
        /// </summary>
        /// <param name="icon">표시할 아이콘.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMsgBoxIcon_Ex(System.Windows.Forms.MessageBoxIcon icon)
        {
            // Same mapping as SetMsgBoxIcon, but custom mode is not checked. It can therefore show
            // a standard icon alongside custom buttons, and it never selects Customize.
            switch (icon)
            {
                case MessageBoxIcon.Asterisk:
                    m_CUinstrumentIcon = CMsgBoxIcon.Asterisk;
                    break;

                case MessageBoxIcon.Exclamation:
                    m_CUinstrumentIcon = CMsgBoxIcon.Exclamation;
                    break;

                case MessageBoxIcon.Hand:
                    m_CUinstrumentIcon = CMsgBoxIcon.Hand;
                    break;

                case MessageBoxIcon.Question:
                    m_CUinstrumentIcon = CMsgBoxIcon.Question;
                    break;

                case MessageBoxIcon.None:
                    m_CUinstrumentIcon = CMsgBoxIcon.None;
                    break;
            }
        }

        /// <summary>
        /// 메시지를 설정합니다.
        /// </summary>
        /// <param name="strTxt">사용할 메시지.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMessageText(string strTxt)
        {
            // Takes effect at the next form paint; no repaint is requested here.
            m_message_text = strTxt;
        }
        
        /// <summary>
        /// MessageBox의 캡션을 설정합니다.
        /// </summary>
        /// <param name="strTxt">사용할 캡션.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCpationText(string strTxt)
        {
            // Drawn at (12, 9) in the caption colour on the next paint; no repaint is requested
            // here.
            m_caption_text = strTxt;
        }
        
        /// <summary>
        /// MessageBox에서 사용하는 버튼1의 텍스트를 설정합니다.
        /// </summary>
        /// <param name="strTxt">버튼1의 텍스트.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBut1Text(string strTxt)
        {
            // Outside custom mode SetButMessage overwrites this label on the next form paint.
            m_Butlbl1 = strTxt;
            // Repaints only this button, so the new label shows without the whole form being
            // redrawn.
            m_But1.Invalidate();
        }

        /// <summary>
        /// MessageBox에서 사용하는 버튼2의 텍스트를 설정합니다.
        /// </summary>
        /// <param name="strTxt">버튼2의 텍스트.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBut2Text(string strTxt)
        {
            // Outside custom mode SetButMessage overwrites this label on the next form paint.
            m_Butlbl2 = strTxt;
            m_But2.Invalidate();
        }

        /// <summary>
        /// MessageBox에서 사용하는 버튼3의 텍스트를 설정합니다.
        /// </summary>
        /// <param name="strTxt">버튼3의 텍스트.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetBut3Text(string strTxt)
        {
            // Outside custom mode SetButMessage overwrites this label on the next form paint.
            m_Butlbl3 = strTxt;
            m_But3.Invalidate();
        }

        /// <summary>
        /// MessageBox에서 사용하는 버튼의 총 개수를 설정합니다.
        /// </summary>
        /// <param name="iButCnt">버튼의 총 개수.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetButCnt(int iButCnt)
        {
            // Only lasts in custom mode; otherwise SetButMessage derives the count from the button
            // mode on every paint.
            m_But_cnt = iButCnt;
        }

        /// <summary>
        /// MessageBox의 사용자 정의 설정 여부를 설정합니다.
        /// </summary>
        /// <param name="bMode">사용자 정의 설정 여부.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetCustomMode(bool bMode)
        {
            // The flag is read when SetMsgBoxIcon and SetMsgBoxButtonMode run, and again on every
            // paint and every button release. Turning it on after SetMsgBoxIcon therefore leaves
            // the standard icon in place, while labels and results switch to the custom path.
            m_CUSTOM_FLAG = bMode; // 사용자 정의 모드를 설정하면 버튼의 문자열 설정 에러가 발생하지 않는다
        }


        /// <summary>
        /// MessageBox의 버튼 종류를 설정합니다.
        /// </summary>
        /// <param name="MsgBoxButtonMode">버튼 종류.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetMsgBoxButtonMode(System.Windows.Forms.MessageBoxButtons MsgBoxButtonMode)
        {
            // In custom mode the requested buttons are ignored, because labels, count and results
            // all come from the custom path.
            if (m_CUSTOM_FLAG)
            {
                m_MsgBoxButtons = CMsgBoxButtons.Customize;
            }
            else
            {
                switch (MsgBoxButtonMode)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        m_MsgBoxButtons = CMsgBoxButtons.AbortRetryIgnore;
                        break;

                    case MessageBoxButtons.OK:
                        m_MsgBoxButtons = CMsgBoxButtons.OK;
                        break;

                    case MessageBoxButtons.OKCancel:
                        m_MsgBoxButtons = CMsgBoxButtons.OKCancel;
                        break;

                    case MessageBoxButtons.RetryCancel:
                        m_MsgBoxButtons = CMsgBoxButtons.RetryCancel;
                        break;

                    case MessageBoxButtons.YesNo:
                        m_MsgBoxButtons = CMsgBoxButtons.YesNo;
                        break;

                    case MessageBoxButtons.YesNoCancel:
                        m_MsgBoxButtons = CMsgBoxButtons.YesNoCancel;
                        break;
                }
            }
        }


        /// <summary>
        /// MessageBox의 테마 색깔을 설정합니다.
        /// </summary>
        /// <param name="thColor">테마 색깔.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetThemeColor(THEMECOLOR thColor)
        {
            // Public entry point; SetThemeColorEx does the work. The new colours appear on the
            // next paint, which is not requested here.
            SetThemeColorEx(thColor);
        }

        /// <summary>
        /// MessageBox의 테마 색깔을 설정합니다.
        /// </summary>
        /// <param name="thColor">테마 색깔.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetThemeColorEx(THEMECOLOR thColor)
        {
            // Each case assigns all twelve palette fields; a value with no case leaves the
            // previous palette. Several values are the same in every theme: black outer border,
            // white inner border, white message surface and message area, black message text, and
            // a title colour and released-button colour equal to the skin. Only the skin, the
            // button-strip shadow, the pressed-button colour and a white or black pair used for
            // both caption and button labels vary between themes.
            switch (thColor)
            {
                // A dark skin (30, 40, 75), so the caption and button labels are white.
                case THEMECOLOR.DRATATRA:
                    v_msg_box_skin = Color.FromArgb(30, 40, 75);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    // The title gradient in PaintCustomForm starts at this colour and fades to the
                    // white message surface.
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(30, 40, 75);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(22, 50, 93);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;

                    break;

                // A pure white skin makes PaintCustomForm draw the narrower, one-pixel-shorter
                // button strip. Its shadow here is grey 153, 153, 153 rather than one of the
                // near-white values most themes use.
                case THEMECOLOR.WHITE:
                    v_msg_box_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(153, 153, 153);
                    // The released button is white like the skin, and a pressed button turns light
                    // grey (224).
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(224, 224, 224);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                // A light skin, so the caption and labels are black. The strip shadow is pure
                // white, the same as the message area.
                case THEMECOLOR.PALEPINK:
                    v_msg_box_skin = Color.FromArgb(255, 192, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 192, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(254, 128, 129);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.LIGHTCORAL:
                    v_msg_box_skin = Color.FromArgb(255, 128, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 128, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(242, 93, 94);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;

                    break;

                // A saturated red skin with white text. The pressed colour (193, 0, 0) is a darker
                // red, as it is in most themes.
                case THEMECOLOR.RED:
                    v_msg_box_skin = Color.FromArgb(255, 0, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 0, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(193, 0, 0);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;

                    break;

                case THEMECOLOR.BLUSH:
                    v_msg_box_skin = Color.FromArgb(192, 0, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 0, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 0, 0);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.MAROON:
                    v_msg_box_skin = Color.FromArgb(128, 0, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 0, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(64, 0, 0);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                // The darkest red skin (64, 0, 0). The pressed colour (40, 1, 1) is darker still.
                case THEMECOLOR.FIREBRICK:
                    v_msg_box_skin = Color.FromArgb(64, 0, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(64, 0, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(40, 1, 1);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.PINK:
                    v_msg_box_skin = Color.FromArgb(255, 192, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 192, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(255, 128, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.MAGENTA:
                    v_msg_box_skin = Color.FromArgb(255, 128, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 128, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(255, 0, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;

                    break;

                case THEMECOLOR.FUCHSIA:
                    v_msg_box_skin = Color.FromArgb(255, 0, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 0, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(192, 0, 192);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;

                    break;

                case THEMECOLOR.ORCHID:
                    v_msg_box_skin = Color.FromArgb(192, 0, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 0, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 0, 128);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.PURPLE:
                    v_msg_box_skin = Color.FromArgb(128, 0, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 0, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(64, 0, 64);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.DARKPURPLE:
                    v_msg_box_skin = Color.FromArgb(64, 0, 64);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(64, 0, 64);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(45, 1, 44);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.MIDNIGHTBLUE:
                    v_msg_box_skin = Color.FromArgb(16, 28, 76);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(16, 28, 76);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(25, 47, 126);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.GRAY:
                    v_msg_box_skin = Color.FromArgb(128, 128, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 128, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(64, 64, 64);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;

                    break;

                // A dark grey skin, where a pressed button turns lighter (128) instead of darker.
                case THEMECOLOR.DARKGRAY:
                    v_msg_box_skin = Color.FromArgb(64, 64, 64);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(64, 64, 64);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 128, 128);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                // A black skin. Pressed buttons lighten to 64 grey, and the white text pair keeps
                // labels readable on both states.
                case THEMECOLOR.BLACK:
                    v_msg_box_skin = Color.FromArgb(0, 0, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(64, 64, 64);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;


                case THEMECOLOR.LIGHTPURPLE:
                    v_msg_box_skin = Color.FromArgb(192, 192, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 192, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 128, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                // The pressed colour (192, 192, 255) is lighter than the skin, and the text is
                // black.
                case THEMECOLOR.MEDIUMPURPLE:
                    v_msg_box_skin = Color.FromArgb(128, 128, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 128, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(192, 192, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;


                case THEMECOLOR.DARKGREEN:
                    v_msg_box_skin = Color.FromArgb(0, 64, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 64, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(3, 43, 3);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;


                    break;

                case THEMECOLOR.OLIVE:
                    v_msg_box_skin = Color.FromArgb(128, 128, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 128, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(88, 88, 2);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.DARKOLIVER:
                    v_msg_box_skin = Color.FromArgb(64, 64, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(64, 64, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(44, 44, 1);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.YELLOW:
                    v_msg_box_skin = Color.FromArgb(255, 255, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 255, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(255, 255, 192);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.KHAKI:
                    v_msg_box_skin = Color.FromArgb(192, 192, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 192, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(138, 139, 2);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                // The only theme with a tinted strip shadow (219, 220, 144) under the buttons.
                case THEMECOLOR.LEMONCHIFFON:
                    v_msg_box_skin = Color.FromArgb(255, 255, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(219, 220, 144);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 255, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(191, 191, 78);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.LIGHTGREEN:
                    v_msg_box_skin = Color.FromArgb(192, 255, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 255, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(129, 255, 129);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.PALEGREEN:
                    v_msg_box_skin = Color.FromArgb(128, 255, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 255, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(81, 245, 81);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                // The strip shadow has a blue tint (225, 225, 255), which is shared with a few
                // other blue themes.
                case THEMECOLOR.SKYBLUE:
                    v_msg_box_skin = Color.FromArgb(128, 192, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 192, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(192, 224, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.LIGHTSKYBLUE:
                    v_msg_box_skin = Color.FromArgb(0, 128, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 128, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(7, 115, 222);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.LIGHTBLUE:
                    v_msg_box_skin = Color.FromArgb(192, 224, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 224, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(154, 203, 251);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.ROYALBLUE:
                    v_msg_box_skin = Color.FromArgb(0, 64, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 64, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(20, 54, 122);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.DARKBLUE:
                    v_msg_box_skin = Color.FromArgb(0, 64, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 64, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(11, 43, 107);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.VIOLET:
                    v_msg_box_skin = Color.FromArgb(64, 64, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(64, 64, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(48, 48, 108);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.PALETURQUOISE:
                    v_msg_box_skin = Color.FromArgb(192, 255, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 255, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 255, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.AQUAMARINE:
                    v_msg_box_skin = Color.FromArgb(128, 255, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(128, 255, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 255, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.DARKSLATEGRAY:
                    v_msg_box_skin = Color.FromArgb(0, 64, 64);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 64, 64);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(1, 44, 44);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.NEUTRALGRAY:
                    v_msg_box_skin = Color.FromArgb(32, 32, 32);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(32, 32, 32);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(70, 57, 57);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;

                    break;

                case THEMECOLOR.DEEPPURPLE:
                    v_msg_box_skin = Color.FromArgb(51, 0, 101);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(51, 0, 101);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(98, 19, 176);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                // The pressed colour (22, 205, 23) is far brighter than this very dark skin.
                case THEMECOLOR.PINEGREEN:
                    v_msg_box_skin = Color.FromArgb(11, 49, 10);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(11, 49, 10);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(22, 205, 23);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.DEEPNAVY:
                    v_msg_box_skin = Color.FromArgb(39, 72, 105);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(39, 72, 105);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(61, 109, 158);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.NAVY:
                    v_msg_box_skin = Color.FromArgb(0, 0, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 0, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 0, 64);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.MEDIUMSEAGREEN:
                    v_msg_box_skin = Color.FromArgb(0, 192, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 192, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(4, 150, 3);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.GREEN:
                    v_msg_box_skin = Color.FromArgb(0, 128, 1);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 128, 1);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 65, 1);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.LIME:
                    v_msg_box_skin = Color.FromArgb(0, 255, 0);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 255, 0);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(11, 224, 11);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.INDIGO:
                    v_msg_box_skin = Color.FromArgb(0, 0, 64);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 0, 64);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(15, 15, 137);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.CYAN:
                    v_msg_box_skin = Color.FromArgb(0, 255, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 255, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(193, 254, 255);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.TURQUOISE:
                    v_msg_box_skin = Color.FromArgb(0, 192, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 192, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(4, 158, 157);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.TEAL:
                    v_msg_box_skin = Color.FromArgb(0, 128, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 128, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 101, 102);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.BLUE:
                    v_msg_box_skin = Color.FromArgb(0, 0, 255);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 0, 255);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 0, 150);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                case THEMECOLOR.DEEPBLUE:
                    v_msg_box_skin = Color.FromArgb(0, 0, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(0, 0, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(0, 0, 128);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.White;
                    break;

                // A light grey skin; pressed buttons darken to 192 and the text is black.
                case THEMECOLOR.LIGHTGRAY:
                    v_msg_box_skin = Color.FromArgb(224, 224, 224);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(224, 224, 224);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(192, 192, 192);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                case THEMECOLOR.SILVER:
                    v_msg_box_skin = Color.FromArgb(192, 192, 192);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(225, 225, 225);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(192, 192, 192);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(128, 128, 128);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;

                // The last case; any later THEMECOLOR value without a case leaves the palette
                // unchanged.
                case THEMECOLOR.LIGHTGOLDENROD:
                    v_msg_box_skin = Color.FromArgb(255, 255, 128);
                    v_msg_box_boder_skin_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_shadow_boder_skin_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_title_skin = v_msg_box_skin;
                    v_msg_box_message_surface_color = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_message_area_shadow_boder_skin = Color.FromArgb(255, 255, 255);
                    v_msg_box_but_mouse_over_color = Color.FromArgb(255, 255, 128);
                    v_msg_box_but_mouse_over_boder_color = Color.FromArgb(255, 255, 1);
                    v_msg_box_but_boder_boder_color = Color.FromArgb(0, 0, 0);
                    v_msg_box_but_text_boder_color = Color.Black;
                    v_msg_box_but_text_boder_mouse_over_color = Color.Black;
                    break;
            }
        }

        /// <summary>
        /// MessageBox의 크기를 설정합니다.
        /// </summary>
        /// <param name="iWidth">가로 사이즈.</param>
        /// <param name="iHeight">세로 사이즈.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSize(int iWidth, int iHeight)
        {
            // Only stored. Load copies the values to Width and Height, so a call made after the
            // form has loaded changes nothing.
            m_SIZE_width = iWidth;
            m_SIZE_height = iHeight;
        }

        /// <summary>
        /// MessageBox의 종료시 반환 값을 가져옵니다.
        /// </summary>			
        public CDialogResult CtDialogResult
        {
            // Meaningful only in custom mode, where a button release stores Button1, Button2 or
            // Button3 before closing. In standard mode the outcome is in DialogResult instead.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_CdialogResultValue; }
        }

        #region 다국어 표시를 위한 문자열 추가
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetButMessage()
        {
            // In custom mode the labels and count set by the caller are kept unchanged.
            if (m_CUSTOM_FLAG)
            {
                return;
            }

            // Queried on every paint, so the labels follow the current UI language: 1033 gets
            // English and any other value gets Korean.
            int iLanguage = GetSystemDefaultUILanguage();

            // Each case sets all three labels, with empty strings for unused buttons, and the
            // matching count. For example, YesNoCancel gives three buttons: Yes, No, Cancel.
            // Customize has no case, but it is only assigned while custom mode is on, and that
            // mode returned above.
            switch (m_MsgBoxButtons)
            {
                case CMsgBoxButtons.OK:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "OK";
                        m_Butlbl2 = "";
                        m_Butlbl3 = "";
                    }
                    else
                    {
                        m_Butlbl1 = "확인";
                        m_Butlbl2 = "";
                        m_Butlbl3 = "";
                    }
                    // The count drives PaintCustomForm's layout, which MsgBoxPaint runs right
                    // after this method.
                    m_But_cnt = 1;
                    break;

                case CMsgBoxButtons.OKCancel:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "OK";
                        m_Butlbl2 = "Cancel";
                        m_Butlbl3 = "";
                    }
                    else
                    {
                        m_Butlbl1 = "확인";
                        m_Butlbl2 = "취소";
                        m_Butlbl3 = "";
                    }
                    m_But_cnt = 2;
                    break;

                case CMsgBoxButtons.YesNoCancel:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "Yes";
                        m_Butlbl2 = "No";
                        m_Butlbl3 = "Cancel";
                    }
                    else
                    {
                        m_Butlbl1 = "예";
                        m_Butlbl2 = "아니오";
                        m_Butlbl3 = "취소";
                    }
                    m_But_cnt = 3;
                    break;

                case CMsgBoxButtons.YesNo:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "Yes";
                        m_Butlbl2 = "No";
                        m_Butlbl3 = "";
                    }
                    else
                    {
                        m_Butlbl1 = "예";
                        m_Butlbl2 = "아니오";
                        m_Butlbl3 = "";
                    }
                    m_But_cnt = 2;
                    break;

                case CMsgBoxButtons.RetryCancel:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "Retry";
                        m_Butlbl2 = "Cancel";
                        m_Butlbl3 = "";
                    }
                    else
                    {
                        m_Butlbl1 = "다시시도";
                        m_Butlbl2 = "취소";
                        m_Butlbl3 = "";
                    }
                    m_But_cnt = 2;
                    break;

                // The label order matches the MouseUp handlers, which map buttons 1 to 3 to Abort,
                // Retry and Ignore.
                case CMsgBoxButtons.AbortRetryIgnore:
                    if (iLanguage == 1033)
                    {
                        m_Butlbl1 = "Abort";
                        m_Butlbl2 = "Retry";
                        m_Butlbl3 = "Ignore";
                    }
                    else
                    {
                        m_Butlbl1 = "중단";
                        m_Butlbl2 = "다시시도";
                        m_Butlbl3 = "무시";
                    }
                    m_But_cnt = 3;
                    break;
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MsgBoxPaint(object sender, PaintEventArgs e)
        {
            // Labels and count are refreshed before the layout, because PaintCustomForm shows and
            // sizes the buttons from m_But_cnt.
            SetButMessage();
            // The whole frame is drawn into the off-screen bitmap and then copied in one DrawImage
            // call, so a half-drawn frame never reaches the screen. The clip rectangle is ignored,
            // and every paint redraws everything.
            PaintCustomForm(m_BufferGraphics);
            m_FormGraphics.DrawImage(m_BufferBitmap, 0, 0);
        }

        /// <summary>
        /// Left empty so the background is not erased before MsgBoxPaint copies a full frame, which
        /// covers the entire form anyway.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PaintCustomForm(Graphics graphics)
        {
            int iMsgBoxTitleHeight;
            int iImgStartY = 0;
            CMsgBoxIcon cInstrumentIcon = CMsgBoxIcon.None;

            // A third of the form height; a form 180 high gets a 60-pixel title band.
            iMsgBoxTitleHeight = Height / 3;
            // A one-pixel outer border in the border colour, then a second one just inside it in
            // the shadow colour. The widths are Width - 1 and Width - 3 because DrawRectangle
            // includes its right and bottom edges.
            using (Pen borderPen = new Pen(v_msg_box_boder_skin_color, 1))
                graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
            using (Pen shadowPen = new Pen(v_msg_box_shadow_boder_skin_color, 1))
                graphics.DrawRectangle(shadowPen, 1, 1, Width - 3, Height - 3);

            //타이틀 표시부 그라데이션으로 채우기
            IntPtr m = graphics.GetHdc();
            // The GDI call needs an HDC, so GetHdc hands the Graphics over, and ReleaseHdc must
            // follow before this Graphics is used for drawing again. With Width 240 and a 60-pixel
            // title, the gradient covers x 2 to 238 and y 2 to 62.
            GradientFill(m, 2, 2, Width - 4, iMsgBoxTitleHeight,
                            v_msg_box_title_skin, v_msg_box_message_surface_color, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
            // Released before the FillRectangle calls below; drawing through the Graphics while
            // the HDC is held is not allowed.
            graphics.ReleaseHdc(m);

            // Starts at the title height, two pixels above the end of the gradient band (which
            // runs from y 2 to 2 + title height), and stops at Height - 2, inside the borders.
            using (SolidBrush skinBrush = new SolidBrush(v_msg_box_skin))
                graphics.FillRectangle(skinBrush, 2, iMsgBoxTitleHeight, Width - 4, Height - (iMsgBoxTitleHeight + 2));
            // The message area runs from (10, 30) to (Width - 10, Height - 10); with Width 240 and
            // Height 180 it is 220 by 140. Above it, only the band from y 2 to 30, where the
            // caption is drawn, keeps the gradient.
            using (SolidBrush areaBrush = new SolidBrush(v_msg_box_message_area_boder_skin))
                graphics.FillRectangle(areaBrush, 10, 30, Width - 20, Height - (10 + 30));
            using (SolidBrush areaShadowBrush = new SolidBrush(v_msg_box_message_area_shadow_boder_skin))
            {
                // Compared with ToArgb because Color equality also compares the colour's name, so
                // FromArgb(255, 255, 255) is not equal to Color.White with ==. The strip starts at
                // Height - 61; for Height 180 it covers y 119 to 171, or to 172 with the 53-pixel
                // height used for non-white skins.
                if (v_msg_box_skin.ToArgb() == Color.White.ToArgb())
                    graphics.FillRectangle(areaShadowBrush, 11, Height - 52 - 9, Width - 22, 52);
                else
                    graphics.FillRectangle(areaShadowBrush, 10, Height - 52 - 9, Width - 20, 53);
            }

            // Drawn one pixel inside the area fill, from x 11 to Width - 12 and from y 31 to
            // Height - 10; for Width 240 the right edge is at x 228.
            using (Pen areaPen = new Pen(v_msg_box_boder_skin_color, 1))
                graphics.DrawRectangle(areaPen, 11, 31, Width - 23, Height - (10 + 30 + 1));

            //버튼 갯수를 구해서 버튼 크기를 재 조정한다.
            switch (m_But_cnt)
            {
                // One button, whose width is (Width - 36) / 1 + 4. With Width 240 it is 208 wide,
                // spanning x 16 to 224.
                case 1:
                    m_But1.Visible = true;
                    m_But2.Visible = false;
                    m_But3.Visible = false;
                    iMsgBoxButWidth = (Width - 20 - 16) / m_But_cnt + 4;
                    m_But1.Left = 16;
                    // Every button is 42 high with its top at Height - 56. For Height 180 buttons
                    // span y 124 to 166, inside the strip.
                    m_But1.Top = Height - 52 - 4;
                    m_But1.Width = iMsgBoxButWidth;
                    m_But1.Height = 42;

                    break;

                // Two buttons, each (Width - 36) / 2 wide, with a 4-pixel gap. With Width 240 each
                // is 102 wide: x 16 to 118 and x 122 to 224.
                case 2:
                    m_But1.Visible = true;
                    m_But2.Visible = true;
                    m_But3.Visible = false;
                    // Integer division drops any remainder; Width 241 also gives 205 / 2 = 102.
                    iMsgBoxButWidth = (Width - 20 - 16) / m_But_cnt;

                    //버튼 1
                    m_But1.Left = 16;
                    m_But1.Top = Height - 52 - 4;
                    m_But1.Width = iMsgBoxButWidth;
                    m_But1.Height = 42;

                    //버튼 2
                    m_But2.Left = 16 + iMsgBoxButWidth + 4;
                    m_But2.Top = m_But1.Top;
                    m_But2.Width = iMsgBoxButWidth;
                    m_But2.Height = 42;
                    break;

                // Three buttons, each (Width - 36) / 3 - 1 wide, with 4-pixel gaps. With Width 240
                // each is 67 wide, at x 16 to 83, 87 to 154 and 158 to 225.
                case 3:
                    m_But1.Visible = true;
                    m_But2.Visible = true;
                    m_But3.Visible = true;
                    iMsgBoxButWidth = (Width - 20 - 16) / m_But_cnt - 1;

                    //버튼 1
                    m_But1.Left = 16;
                    m_But1.Top = Height - 52 - 4;
                    m_But1.Width = iMsgBoxButWidth;
                    m_But1.Height = 42;

                    //버튼 2
                    m_But2.Left = 16 + iMsgBoxButWidth + 4;
                    m_But2.Top = m_But1.Top;
                    m_But2.Width = iMsgBoxButWidth;
                    m_But2.Height = 42;

                    //버튼 3
                    m_But3.Left = 16 + ((iMsgBoxButWidth + 4) * 2);
                    m_But3.Top = m_But1.Top;
                    m_But3.Width = iMsgBoxButWidth;
                    m_But3.Height = 42;
                    break;
            }

            //상단 Caption 텍스트 표시
            using (SolidBrush captionBrush = new SolidBrush(v_msg_box_but_text_boder_mouse_over_color))
                graphics.DrawString(m_caption_text, m_Font_caption, captionBrush, 12, 9);

            //표시할 아이콘 이 없을 때 출력할 텍스트 영역 사이즈 재계산을 위해 중간 변수 사용해야 함
            int iMsgBoxTextWidth;
            // The text column is Width - 61 wide without an icon; Width 240 gives 179. With an
            // icon, the width of the asterisk image is subtracted as well, for every icon kind
            // including Customize.
            if (m_CUinstrumentIcon == CMsgBoxIcon.None)
            {
                iMsgBoxTextWidth = Width - (16 + 45);
            }
            else
            {
                iMsgBoxTextWidth = Width - (16 + 45 + Properties.Resources2.asterisk_information.Width);
            }

            //문자의 사이즈를 구한다
            int iTempHeight = MeasureMessageHeight(m_message_text, m_Font_message, iMsgBoxTextWidth, graphics);
            // Centres the text block in the band from y 28 to Height - 58. For Height 180 and a
            // 40-pixel-high message: 94 / 2 - 40 / 2 + 28 = 55.
            int iPos_Y = ((Height - 86) / 2) - (iTempHeight / 2) + 28;

            //표시할 아이콘 이 없을 때 출력할 위치를 재 계산 해야 함
            if (m_CUinstrumentIcon == CMsgBoxIcon.None)
            {
                // Without an icon the text starts at x 25, where the icon would otherwise sit.
                using (SolidBrush textBrush = new SolidBrush(v_msg_box_but_text_boder_color))
                    DrawMessageText(m_message_text, m_Font_message, textBrush, 16 + 9, iPos_Y, iMsgBoxTextWidth, graphics);
            }
            else
            {
                // With an icon the text starts at 38 plus the asterisk image width, which leaves
                // 13 pixels after an icon of that width drawn at x 25.
                using (SolidBrush textBrush = new SolidBrush(v_msg_box_but_text_boder_color))
                    DrawMessageText(m_message_text, m_Font_message, textBrush, 32 + 6 + Properties.Resources2.asterisk_information.Width, iPos_Y, iMsgBoxTextWidth, graphics);
            }

            //아이콘을 표시할 위치를 구한다.
            iImgStartY = ((Height - 86) / 2) - (Properties.Resources2.asterisk_information.Height / 2) + 28;
            // The icon is centred on the same line as the text. If the image were 32 pixels high
            // on a form 180 high, it would start at y 47 - 16 + 28 = 59.
            cInstrumentIcon = m_CUinstrumentIcon;

            // None has no case, so no image is drawn. Customize draws the caller's image at its
            // own size in the spot the layout measured with the asterisk image.
            switch (cInstrumentIcon)
            {
                case CMsgBoxIcon.Asterisk:
                    graphics.DrawImage(Properties.Resources2.asterisk_information, 25, iImgStartY);
                    break;

                case CMsgBoxIcon.Exclamation:
                    graphics.DrawImage(Properties.Resources2.exclamation, 25, iImgStartY);
                    break;

                case CMsgBoxIcon.Hand:
                    graphics.DrawImage(Properties.Resources2.error_hand, 25, iImgStartY);
                    break;

                case CMsgBoxIcon.Question:
                    graphics.DrawImage(Properties.Resources2.question, 25, iImgStartY);
                    break;

                case CMsgBoxIcon.Customize:
                    if (m_ImageICON != null)
                        graphics.DrawImage(m_ImageICON, 25, iImgStartY);
                    break;
            }
        }

        /// <summary>
        /// MessageBox에서 출력할 문자열을 나누기
        /// </summary>
		/// <param name="str">출력할 문자열.</param>
        /// <param name="maxWidthPixel">한 줄의 최대 너비.</param>
        /// <param name="font">표시할 폰트.</param>
        /// <param name="graphics">문자열을 측정할 Graphics.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] SplitMessageText(string str, int maxWidthPixel, Font font, Graphics graphics)
        {
            List<string> strList;
            StringBuilder lineBuilder;

            // A null string gives null rather than an array, which is why both callers check
            // IsNullOrEmpty before calling.
            if (str == null)
            {
                return null;
            }

            strList = new List<string>();
            lineBuilder = new StringBuilder();
            // Builds lines one character at a time and measures the growing line after each
            // character. For example, "AB\nC" with a wide limit yields "AB\n" and "C". Words are
            // not kept together, and a break can fall inside a word.
            for (int pos = 0; pos < str.Length; ++pos)
            {
                // 현재 스트링을 추가
                lineBuilder.Append(str[pos]);

                // 개행 문자인 경우 넘어감
                if (str[pos] == '\n')
                {
                    // The newline stays at the end of the line it closes, and a fresh builder
                    // starts the next line.
                    strList.Add(lineBuilder.ToString());
                    lineBuilder = new StringBuilder();
                    continue;
                }

                // 현재의 문자열 + 출력 크기를 획득
                SizeF size = graphics.MeasureString(lineBuilder.ToString(), font);
                // width 비교
                if (size.Width >= maxWidthPixel)
                {
                    // The character that reaches the limit stays on the line it made too long, so
                    // a line can be up to one character wider than maxWidthPixel.
                    strList.Add(lineBuilder.ToString());
                    lineBuilder = new StringBuilder();
                }
            }

            // 마지막 스트링 처리
            if (strList.Count == 0)
            {
                // When no line was closed, the remainder is always added, even when it is empty,
                // so the result never has zero elements.
                strList.Add(lineBuilder.ToString());
            }
            else if ((lineBuilder.ToString()) != "")
            {
                // Otherwise an empty remainder is dropped; text ending in '\n' gets no extra blank
                // line.
                strList.Add(lineBuilder.ToString());
            }

            return strList.ToArray();
        }

        /// <summary>
        /// MessageBox에서 출력할 문자열을 출력하기
        /// </summary>
        /// <param name="text">출력할 문자열.</param>
        /// <param name="Width">출력될 문자열의 출력 너비.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawMessageText(string text, Font font, Brush brush, float pos_x, float pos_y, int Width, Graphics g)
        {
            float lineSpacing;
            // Null or empty text draws nothing, which matches MeasureMessageHeight's zero height
            // for it.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Called with the same width, font and Graphics as MeasureMessageHeight, so the lines
            // drawn are the lines that were measured.
            string[] textLines = SplitMessageText(text, Width, font, g);

            // Every line advances by one fixed height, taken from a sample of at most three
            // characters. Short texts measure "000" so that even a one-character message gets a
            // full line height, and CR and LF become spaces so the sample measures as a single
            // line.
            if (text.Length <= 3)
            {
                SizeF strSize = g.MeasureString("000", font);
                lineSpacing = strSize.Height;
            }
            else
            {
                SizeF strSize = g.MeasureString(text.Substring(0, 3).Replace('\r', ' ').Replace('\n', ' '), font);
                lineSpacing = strSize.Height;
            }

            float lineOffset = 0;
            foreach (var line in textLines)
            {
                g.DrawString(line, font, brush, pos_x, pos_y + lineOffset);
                // The offset grows by one sample height per line; with a 13.5-pixel sample the
                // lines go at 0, 13.5, 27 and so on.
                lineOffset = lineOffset + lineSpacing + 0.0f;
            }
        }

        /// <summary>
        /// MessageBox에 출력할 문자열의 전체 출력 영역의 사이즈를 구하기
        /// </summary>
        /// <param name="text">출력될 문자열.</param>
		/// <param name="font">출력할 문자열의 폰트.</param>
        /// <param name="Width">출력될 문자열의 출력 너비.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int MeasureMessageHeight(string text, Font font, int Width, Graphics g)
        {
            float lineSpacing;
            float height;
            // Empty text counts as zero height, which places the (empty) text block at the centre
            // of the band in PaintCustomForm.
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            if (text.Length <= 3)
            {
                SizeF strSize = g.MeasureString("000", font);
                lineSpacing = strSize.Height;
            }
            else
            {
                // The same sampling as DrawMessageText, so the measured height matches the drawn
                // height.
                lineSpacing = g.MeasureString(text.Substring(0, 3).Replace('\r', ' ').Replace('\n', ' '), font).Height;
            }

            // '\n' parsing 을 함
            string[] result;


            // Splits with the same rules DrawMessageText uses, so each paint splits the message
            // twice with identical results.
            result = SplitMessageText(text, Width, font, g);

            // The height is the line count times the sample height; three lines of 13.5 pixels
            // give 40.5.
            height = lineSpacing * result.Length + result.Length * 0.0f;

            // The cast truncates, so 40.5 becomes 40.
            return (int)height;
        }

        /// <summary>
        /// MessageBox의 버튼을 그리기
        /// </summary>
        /// <param name="cbutBackColor">버튼의 배경 색깔.</param>
		/// <param name="cbutTextColor">버튼의 문자 색깔.</param>
        /// <param name="strText">출력할 버튼의 문자열</param>
        /// <param name="iEditWidth">버튼의 가로 폭</param>
        /// <param name="iEditHeight">버튼의 세로 폭</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DrawButton(Color cbutBackColor, Color cbutTextColor, string strText, int iEditWidth, int iEditHeight, Graphics e)
        {
            // Clears the whole button surface to the background colour before the label is drawn.
            e.Clear(cbutBackColor);
            // Measured with the button font and centred in the given box. For example, a 30 by 14
            // label in a 102 by 42 button lands at (36, 14).
            float strHeight = e.MeasureString(strText, m_Font_button3).Height;

            float strWidth = e.MeasureString(strText, m_Font_button3).Width;
            float x = (iEditWidth - strWidth) / 2;
            float y = (iEditHeight - strHeight) / 2;

            using (SolidBrush textBrush = new SolidBrush(cbutTextColor))
                e.DrawString(strText, m_Font_button3, textBrush, x, y);
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void MainForm_Load(object sender, EventArgs e)
        {
            // Screen metrics are read before the size is set, because the Resize raised by that
            // change uses them to centre the form.
            m_screen_with = GetSystemMetrics(0);
            m_screen_height = GetSystemMetrics(1);
            // When this changes the size, Resize fires, which centres the form and builds a buffer
            // bitmap of the new size.
            this.Width = m_SIZE_width;
            this.Height = m_SIZE_height;
        }

        /// <summary>
        /// MessageBox의 버튼1 그리기
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM1Paint(object sender, PaintEventArgs e)
        {

            // A pressed button uses the pressed colour and a released one the skin-coloured
            // background. The label colour is the same in both, and 42 matches the button height
            // set in PaintCustomForm.
            if (m_bBut1Down)
            {
                DrawButton(v_msg_box_but_mouse_over_boder_color, v_msg_box_but_boder_boder_color, m_Butlbl1, iMsgBoxButWidth, 42, e.Graphics);
            }
            else
            {
                DrawButton(v_msg_box_but_mouse_over_color, v_msg_box_but_boder_boder_color, m_Butlbl1, iMsgBoxButWidth, 42, e.Graphics);
            }
        }

        /// <summary>
        /// MessageBox의 버튼2 그리기
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM2Paint(object sender, PaintEventArgs e)
        {
            // Same pressed and released handling as button 1, drawn with the second label.
            if (m_bBut2Down)
            {
                DrawButton(v_msg_box_but_mouse_over_boder_color, v_msg_box_but_boder_boder_color, m_Butlbl2, iMsgBoxButWidth, 42, e.Graphics);
            }
            else
            {
                DrawButton(v_msg_box_but_mouse_over_color, v_msg_box_but_boder_boder_color, m_Butlbl2, iMsgBoxButWidth, 42, e.Graphics);
            }
        }

        /// <summary>
        /// MessageBox의 버튼3 그리기
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM3Paint(object sender, PaintEventArgs e)
        {

            // Same pressed and released handling as button 1, drawn with the third label.
            if (m_bBut3Down)
            {
                DrawButton(v_msg_box_but_mouse_over_boder_color, v_msg_box_but_boder_boder_color, m_Butlbl3, iMsgBoxButWidth, 42, e.Graphics);
            }
            else
            {
                DrawButton(v_msg_box_but_mouse_over_color, v_msg_box_but_boder_boder_color, m_Butlbl3, iMsgBoxButWidth, 42, e.Graphics);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM1Down(object sender, MouseEventArgs e)
        {
            // Only marks the button pressed and repaints it; the result is decided on MouseUp.
            m_bBut1Down = true;
            m_But1.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM1Up(object sender, MouseEventArgs e)
        {
            // The pressed flag is cleared and a repaint requested before any closing, so the
            // button returns to its released face.
            m_bBut1Down = false;
            m_But1.Invalidate();

            // In custom mode the button's position is the result, read back through
            // CtDialogResult.
            if (m_CUSTOM_FLAG == true)
            {
                m_CdialogResultValue = CDialogResult.Button1;

                // The form is closed explicitly here, because no DialogResult is assigned on this
                // path.
                Close();
                return;
            }

            // For a form shown with ShowDialog, assigning DialogResult ends the dialog. Button 1
            // is the first choice of every mode: Abort, OK, Retry or Yes.
            switch (m_MsgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    break;

                case CMsgBoxButtons.OK:
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;

                case CMsgBoxButtons.OKCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    break;

                case CMsgBoxButtons.RetryCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    break;

                case CMsgBoxButtons.YesNo:
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    break;

                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Yes;
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM2Down(object sender, MouseEventArgs e)
        {
            m_bBut2Down = true;
            m_But2.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM2Up(object sender, MouseEventArgs e)
        {
            m_bBut2Down = false;
            m_But2.Invalidate();

            if (m_CUSTOM_FLAG == true)
            {
                // In custom mode the button's position is the result, read back through
                // CtDialogResult.
                m_CdialogResultValue = CDialogResult.Button2;

                this.Close();
                return;
            }

            // OK has no case: that mode shows only button 1, so button 2 is hidden. A value
            // without a case leaves DialogResult as it was.
            switch (m_MsgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Retry;
                    break;

                case CMsgBoxButtons.OKCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;

                case CMsgBoxButtons.RetryCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;

                case CMsgBoxButtons.YesNo:
                    this.DialogResult = System.Windows.Forms.DialogResult.No;
                    break;

                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.No;
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM3Down(object sender, MouseEventArgs e)
        {
            m_bBut3Down = true;
            m_But3.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButM3Up(object sender, MouseEventArgs e)
        {
            m_bBut3Down = false;
            m_But3.Invalidate();

            if (m_CUSTOM_FLAG == true)
            {
                // In custom mode the button's position is the result, read back through
                // CtDialogResult.
                m_CdialogResultValue = CDialogResult.Button3;
                this.Close();
                return;
            }

            // Only the three-button modes show button 3; for any other mode this release leaves
            // DialogResult unchanged.
            switch (m_MsgBoxButtons)
            {
                case CMsgBoxButtons.AbortRetryIgnore:
                    this.DialogResult = System.Windows.Forms.DialogResult.Ignore;
                    break;

                case CMsgBoxButtons.YesNoCancel:
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    break;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // The old buffer and its Graphics are released before replacements are made, so each
            // resize leaves exactly one pair alive.
            if (m_BufferBitmap != null)
            {
                m_BufferBitmap.Dispose();
                m_BufferBitmap = null;
            }

            if (m_BufferGraphics != null)
            {
                m_BufferGraphics.Dispose();
                m_BufferGraphics = null;
            }

            // Centres the form on the screen. A 240 by 320 screen and a 240 by 180 form give Left
            // 0 and Top 70. Moving the form does not change its size, so this does not raise
            // Resize again.
            this.Left = (m_screen_with - this.Width) / 2;
            this.Top = (m_screen_height - Height) / 2;

            // The new bitmap matches the current form size, so the copy in MsgBoxPaint covers the
            // whole form.
            m_BufferBitmap = new System.Drawing.Bitmap(this.Width, this.Height);
            m_BufferGraphics = Graphics.FromImage(m_BufferBitmap);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnMsgBoxClosed(object sender, EventArgs e)
        {
            // Releases every drawing surface when the window closes. The buffer fields are set to
            // null, so a later null check skips them; m_FormGraphics is disposed but keeps its
            // reference.
            m_FormGraphics.Dispose();

            if (m_BufferBitmap != null)
            {
                m_BufferBitmap.Dispose();
                m_BufferBitmap = null;
            }

            if (m_BufferGraphics != null)
            {
                m_BufferGraphics.Dispose();
                m_BufferGraphics = null;
            }
        }

        /// <summary>
        /// Mirrors the GDI GRADIENT_RECT layout: two uint indexes into the vertex array. The field
        /// order and sizes must stay as they are for marshaling.
        /// </summary>
        private struct GradientRect
        {
            public uint UpperLeft;
            public uint LowerRight;

            public GradientRect(uint upperLeft, uint lowerRight)
            {
                UpperLeft = upperLeft;
                LowerRight = lowerRight;
            }
        }

        /// <summary>
        /// Mirrors the GDI TRIVERTEX layout: two 32-bit coordinates followed by four 16-bit colour
        /// channels, in this order.
        /// </summary>
        private struct TriVertex
        {
            public int X;
            public int Y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;

            public TriVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                X = x;
                Y = y;
                Red = red;
                Green = green;
                Blue = blue;
                Alpha = alpha;
            }
        }

        /// <summary>
        /// The values match the GDI constants passed through as dwMode: 0 for a left-to-right
        /// gradient and 1 for a top-to-bottom one.
        /// </summary>
        public enum GRADIENTFILLMODE : uint
        {
            GRADIENT_FILL_RECT_V = 1,
            GRADIENT_FILL_RECT_H = 0,
        }
    }
}
