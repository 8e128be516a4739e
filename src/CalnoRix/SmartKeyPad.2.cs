/*
 * Implements an on-screen keypad control for Windows CE that draws keys over a background image
 * and turns taps into synthesized keystrokes. Keys are registered through the SetKeyInfoAdd
 * overloads into keyItems, each with a position, a layer, optional images and a KeyCode whose
 * caption comes from keyMappings. A mouse down or up runs ProcessKeyAt, which hit-tests keys on
 * currentLayer and redraws the key; on release it passes the KeyCode through KeyInput and
 * SendKeyCode to SendKey, which reconciles Shift and Hangul state and calls keybd_event. Text
 * reaches a TextBox target directly, or otherwise goes into labelTextBox, whose text is then
 * copied to the target. Drawing goes through drawGraphics, which OnResize points at an off-screen
 * bitmap when licenseResult is KeyDesign and at the control itself otherwise.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Microsoft.WindowsCE.Forms;
using CalnoRix.UserInterface;
using Licensing;



namespace CalnoRix
{
    public partial class SmartKeyPad : Control, SuspendLayoutInitial, IImageSetter
    {
        /// <summary>
        /// Designer container; Dispose releases it only when disposing is true.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Table of KeyMapping entries that GetKeyText and SendKeyCode search linearly; both stop
        /// at the first entry whose Code matches, so a later duplicate of a code is never reached.
        /// </summary>
        private KeyMapping[] keyMappings;

        /// <summary>
        /// Source of the background image that PaintKeyPad slices behind the keypad; set directly
        /// through BackPictureBox, or created on demand by BackPictureBox1 and BackPictureBox2 to
        /// hold their image.
        /// </summary>
        private PictureBox backPictureBox;
        /// <summary>
        /// Surface that every draw call in this class targets: a Graphics over bufferBitmap when
        /// licenseResult is KeyDesign, otherwise one created on the control itself, as chosen in
        /// OnResize.
        /// </summary>
        private Graphics drawGraphics;

        /// <summary>
        /// Screen surface that receives a copy of bufferBitmap after PaintKeyPad and DrawKey finish
        /// in KeyDesign mode.
        /// </summary>
        private Graphics screenGraphics;
        /// <summary>
        /// Off-screen buffer that is recreated at the control's current size on every resize in
        /// KeyDesign mode.
        /// </summary>
        private Bitmap bufferBitmap;

        /// <summary>
        /// Recomputed at the start of each OnPaint from the parent's exact type; it selects which
        /// offset formula PaintKeyPad uses for the background.
        /// </summary>
        private bool isInGroupBox = false;

        /// <summary>
        /// Chooses between buffered drawing with keys (KeyDesign) and direct drawing that shows
        /// only the background and a designer-mode caption.
        /// </summary>
        private LicenseGuard.LoadResult licenseResult;
        /// <summary>
        /// Layer whose keys ProcessKeyAt hit-tests and whose number PaintKeyPad passes to DrawKeys;
        /// changed through LayerChange.
        /// </summary>
        private int currentLayer;
        /// <summary>
        /// Control that finally receives the typed text; while it is null, SendKey sends nothing
        /// and changes no latch.
        /// </summary>
        private Control targetInput;

        /// <summary>
        /// Platform call that synthesizes a key event; in this class the third argument is 0 for a
        /// press or 2 for a release, and every non-modifier key is sent as a press followed at once
        /// by a release.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void keybd_event(byte vk, byte scan, Int32 flags, Int32 extrainfo);

        /// <summary>
        /// Static, so every SmartKeyPad instance shares one Shift latch; SendKey toggles it and
        /// SendKeyCode compares it with each mapping's ShiftRequired.
        /// </summary>
        private static bool shiftPressed = false;
        /// <summary>
        /// Alt and Ctrl latches are per instance and act as one-shot modifiers: SendKey releases
        /// them after the next key that is not itself Alt or Ctrl.
        /// </summary>
        private bool altPressed = false;
        private bool ctrlPressed = false;
        /// <summary>
        /// Static Hangul input state shared by all instances; flipped on every 한/영 key and read by
        /// SendKeyCode and LableClear.
        /// </summary>
        private static bool hangulMode = false;

        /// <summary>
        /// Intermediate text box used when the target is not a TextBox: synthesized keys are typed
        /// into it, and its Text is then copied to the target.
        /// </summary>
        private TextBox labelTextBox;



        /// <summary>
        /// True when the target is a TextBox and keys go straight to it; false routes keys through
        /// labelTextBox with a copy back after each key.
        /// </summary>
        private bool directInput = false;


        /// <summary>
        /// Releases the designer container when called from Dispose rather than from a finalizer,
        /// then lets the base control free its own resources.
        /// </summary>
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

        #region Component Designer generated code

        /// <summary>
        /// Only creates the component container that Dispose later releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Values are implicit and sequential from None = 0, so inserting a member renumbers every
        /// later one; KeyInput ignores None, and every other member is resolved through
        /// keyMappings.
        /// </summary>
        public enum KeyCode
        {
            /// <summary>
            /// 키 기능 없음
            /// </summary>
            None = 0x0,
            /// <summary>
            /// 숫자 1
            /// </summary>
            Digit1,
            /// <summary>
            /// 숫자 2
            /// </summary>
            Digit2,
            /// <summary>
            /// 숫자 3
            /// </summary>
            Digit3,
            /// <summary>
            /// 숫자 4
            /// </summary>
            Digit4,
            /// <summary>
            /// 숫자 5 
            /// </summary>
            Digit5,
            /// <summary>
            /// 숫자 6
            /// </summary>
            Digit6,
            /// <summary>
            /// 숫자 7
            /// </summary>
            Digit7,
            /// <summary>
            /// 숫자 8
            /// </summary>
            Digit8,
            /// <summary>
            /// 숫자 9
            /// </summary>
            Digit9,
            /// <summary>
            /// 숫자 0
            /// </summary>
            Digit0,
            /// <summary>
            /// 하이픈 (-)
            /// </summary>
            Hyphen,
            /// <summary>
            /// 지우기
            /// </summary>
            BackSpace,

            /// <summary>
            /// Lowercase Latin letters in keyboard row order; their display strings are the
            /// matching CKeyText constants.
            /// </summary>
            LowerQ,
            LowerW,
            LowerE,
            LowerR,
            LowerT,
            LowerY,
            LowerU,
            LowerI,
            LowerO,
            LowerP,
            /// <summary>
            /// 여는 대괄호
            /// </summary>
            LeftBracket,
            /// <summary>
            /// 닫는 대괄호
            /// </summary>
            RightBracket,
            LowerA,
            LowerS,
            LowerD,
            LowerF,
            LowerG,
            LowerH,
            LowerJ,
            LowerK,
            LowerL,
            /// <summary>
            /// 세미콜론
            /// </summary>
            Semicolon,
            /// <summary>
            /// 아포스트로프
            /// </summary>
            Apostrophe,
            /// <summary>
            /// 원 (￦)
            /// </summary>
            WonSign,
            LowerZ,
            LowerX,
            LowerC,
            LowerV,
            LowerB,
            LowerN,
            LowerM,
            /// <summary>
            /// 쉼표 (,)
            /// </summary>
            Comma,
            /// <summary>
            /// 마침표 (.)
            /// </summary>
            Period,
            /// <summary>
            /// 슬래시
            /// </summary>
            Slash,
            /// <summary>
            /// 엔터키
            /// </summary>
            Enter,
            /// <summary>
            /// 알트키
            /// </summary>
            Alt,
            /// <summary>
            /// 한영문자 변환 
            /// </summary>
            한영,
            /// <summary>
            /// 흩따옴표 (`)
            /// </summary>
            SingleQuotation,
            /// <summary>
            /// 컨트롤키
            /// </summary>
            Ctrl,
            /// <summary>
            /// 시프트키
            /// </summary>
            Shift,
            /// <summary>
            /// 이스케이프키
            /// </summary>
            Esc,
            /// <summary>
            /// 탭키
            /// </summary>
            Tab,
            /// <summary>
            /// 스페이스바
            /// </summary>
            SpaceBar,
            /// <summary>
            /// 같음표 (=)
            /// </summary>
            EqualSign,
            /// <summary>
            /// 위쪽방향키 (▲)
            /// </summary>
            UP,
            /// <summary>
            /// 아래쪽방향키 (▼)
            /// </summary>
            DOWN,
            /// <summary>
            /// 왼쪽방향키 (◀)
            /// </summary>
            LEFT,
            /// <summary>
            /// 오른쪽방향키 (▶)
            /// </summary>
            RIGHT,
            /// <summary>
            /// 느낌표 (!)
            /// </summary>
            ExclamationPoint,
            /// <summary>
            /// at사인 (@)
            /// </summary>
            AtSign,
            /// <summary>
            /// 우물정 (#)
            /// </summary>
            Sharp,
            /// <summary>
            /// 달러표시 ($)
            /// </summary>
            DollarSign,
            /// <summary>
            /// 퍼센트기호 (%)
            /// </summary>
            PercentSign,
            /// <summary>
            /// 꺽쇠(천장) (^)
            /// </summary>
            Circumflex,
            /// <summary>
            /// 앰퍼샌드(&amp;)
            /// </summary>
            Ampersand,
            /// <summary>
            /// 애스터리스크(*)
            /// </summary>
            Asterisk,
            /// <summary>
            /// 여는 괄호 (
            /// </summary>
            LeftParenthesis,
            /// <summary>
            /// 닫는 괄호 )
            /// </summary>
            RightParenthesis,
            /// <summary>
            /// 언더스코어 (_)
            /// </summary>
            UnderScore,
            /// <summary>
            /// Uppercase letters, in the same row order as the lowercase block.
            /// </summary>
            UpperQ,
            UpperW,
            UpperE,
            UpperR,
            UpperT,
            UpperY,
            UpperU,
            UpperI,
            UpperO,
            UpperP,
            /// <summary>
            /// 여는 중괄호 ({)
            /// </summary>
            LeftBrace,
            /// <summary>
            /// 닫는 중괄호 (})
            /// </summary>
            RightBrace,
            UpperA,
            UpperS,
            UpperD,
            UpperF,
            UpperG,
            UpperH,
            UpperJ,
            UpperK,
            UpperL,
            /// <summary>
            /// 쌍점(콜론) (:)
            /// </summary>
            Colon,
            /// <summary>
            /// 큰따옴표 (“)
            /// </summary>
            QutationMark,
            /// <summary>
            /// 세로줄긋기(파이프선) (|)
            /// </summary>
            VerticalBar,
            UpperZ,
            UpperX,
            UpperC,
            UpperV,
            UpperB,
            UpperN,
            UpperM,
            /// <summary>
            /// 작다부호 (&lt;)
            /// </summary>
            LessThanSign,
            /// <summary>
            /// 크다부호 (&gt;)
            /// </summary>
            GreaterThanSign,
            /// <summary>
            /// 물음표 (?)
            /// </summary>
            QuestionMark,
            /// <summary>
            /// 물결무늬(물결표) (~)
            /// </summary>
            Tilde,
            /// <summary>
            /// 더하기(플러스부호) (+)
            /// </summary>
            PlusSign,



            /// <summary>
            /// Hangul jamo in groups of ten, nine and seven that line up with the three lowercase
            /// Latin rows, followed by ㅃ through ㅖ as separate members.
            /// </summary>
            ㅂ,
            ㅈ,
            ㄷ,
            ㄱ,
            ㅅ,
            ㅛ,
            ㅕ,
            ㅑ,
            ㅐ,
            ㅔ,
            ㅁ,
            ㄴ,
            ㅇ,
            ㄹ,
            ㅎ,
            ㅗ,
            ㅓ,
            ㅏ,
            ㅣ,
            ㅋ,
            ㅌ,
            ㅊ,
            ㅍ,
            ㅠ,
            ㅜ,
            ㅡ,
            ㅃ,
            ㅉ,
            ㄸ,
            ㄲ,
            ㅆ,
            ㅒ,
            ㅖ,

        }

        /// <summary>
        /// SmartKeyPad에서 사용되는 키 텍스트
        /// </summary>
        public class CKeyText
        {
            /// <summary>
            /// 1(Keycode.Digit1)
            /// </summary>
            public const string Digit1 = "1";
            /// <summary>
            /// 2(Keycode.Digit2)
            /// </summary>
            public const string Digit2 = "2";
            /// <summary>
            /// 3(Keycode.Digit3)
            /// </summary>
            public const string Digit3 = "3";
            /// <summary>
            /// 4(Keycode.Digit4)
            /// </summary>
            public const string Digit4 = "4";
            /// <summary>
            /// 5(Keycode.Digit5)
            /// </summary>
            public const string Digit5 = "5";
            /// <summary>
            /// 6(Keycode.Digit6)
            /// </summary>
            public const string Digit6 = "6";
            /// <summary>
            /// 7(Keycode.Digit7)
            /// </summary>
            public const string Digit7 = "7";
            /// <summary>
            /// 8(Keycode.Digit8)
            /// </summary>
            public const string Digit8 = "8";
            /// <summary>
            /// 9(Keycode.Digit9)
            /// </summary>
            public const string Digit9 = "9";
            /// <summary>
            /// 0(Keycode.Digit0)
            /// </summary>
            public const string Digit0 = "0";
            /// <summary>
            /// -(Keycode.Hyphen)
            /// </summary>
            public const string Hyphen = "-";
            /// <summary>
            /// ←(Keycode.BackSpace)
            /// </summary>
            public const string BackSpace = "\u2190";

            /// <summary>
            /// q(Keycode.LowerQ)
            /// </summary>
            public const string LowerQ = "q";
            /// <summary>
            /// w(Keycode.LowerW)
            /// </summary>
            public const string LowerW = "w";
            /// <summary>
            /// e(Keycode.LowerE)
            /// </summary>
            public const string LowerE = "e";
            /// <summary>
            /// r(Keycode.LowerR)
            /// </summary>
            public const string LowerR = "r";
            /// <summary>
            /// t(Keycode.LowerT)
            /// </summary>
            public const string LowerT = "t";
            /// <summary>
            /// y(Keycode.LowerY)
            /// </summary>
            public const string LowerY = "y";
            /// <summary>
            /// u(Keycode.LowerU)
            /// </summary>
            public const string LowerU = "u";
            /// <summary>
            /// i(Keycode.LowerI)
            /// </summary>
            public const string LowerI = "i";
            /// <summary>
            /// o(Keycode.LowerO)
            /// </summary>
            public const string LowerO = "o";
            /// <summary>
            /// p(Keycode.LowerP)
            /// </summary>
            public const string LowerP = "p";
            /// <summary>
            /// [(Keycode.LeftBracket)
            /// </summary>
            public const string LeftBracket = "[";
            /// <summary>
            /// ](Keycode.RightBracket)
            /// </summary>
            public const string RightBracket = "]";

            /// <summary>
            /// a(Keycode.LowerA)
            /// </summary>
            public const string LowerA = "a";
            /// <summary>
            /// s(Keycode.LowerS)
            /// </summary>
            public const string LowerS = "s";
            /// <summary>
            /// d(Keycode.LowerD)
            /// </summary>
            public const string LowerD = "d";
            /// <summary>
            /// f(Keycode.LowerF)
            /// </summary>
            public const string LowerF = "f";
            /// <summary>
            /// g(Keycode.LowerG)
            /// </summary>
            public const string LowerG = "g";
            /// <summary>
            /// h(Keycode.LowerH)
            /// </summary>
            public const string LowerH = "h";
            /// <summary>
            /// j(Keycode.LowerJ)
            /// </summary>
            public const string LowerJ = "j";
            /// <summary>
            /// k(Keycode.LowerK)
            /// </summary>
            public const string LowerK = "k";
            /// <summary>
            /// l(Keycode.LowerL)
            /// </summary>
            public const string LowerL = "l";
            /// <summary>
            /// ;(Keycode.Semicolon)
            /// </summary>
            public const string Semicolon = ";";
            /// <summary>
            /// '(Keycode.Apostrophe)
            /// </summary>
            public const string Apostrophe = "'";
            /// <summary>
            /// ￦(Keycode.WonSign)
            /// </summary>
            public const string WonSign = "\uFFE6";

            /// <summary>
            /// z(Keycode.LowerZ)
            /// </summary>
            public const string LowerZ = "z";
            /// <summary>
            /// x(Keycode.LowerX)
            /// </summary>
            public const string LowerX = "x";
            /// <summary>
            /// c(Keycode.LowerC)
            /// </summary>
            public const string LowerC = "c";
            /// <summary>
            /// v(Keycode.LowerV)
            /// </summary>
            public const string LowerV = "v";
            /// <summary>
            /// b(Keycode.LowerB)
            /// </summary>
            public const string LowerB = "b";
            /// <summary>
            /// n(Keycode.LowerN)
            /// </summary>
            public const string LowerN = "n";
            /// <summary>
            /// m(Keycode.LowerM)
            /// </summary>
            public const string LowerM = "m";
            /// <summary>
            /// ,(Keycode.Comma)
            /// </summary>
            public const string Comma = ",";
            /// <summary>
            /// .(Keycode.Period)
            /// </summary>
            public const string Period = ".";
            /// <summary>
            /// /(Keycode.Slash)
            /// </summary>
            public const string Slash = "/";
            /// <summary>
            /// Enter(Keycode.Enter)
            /// </summary>
            public const string ENTER = "Enter";
            /// <summary>
            /// Alt(Keycode.Alt)
            /// </summary>
            public const string Alt = "Alt";
            /// <summary>
            /// Ctrl(Keycode.Ctrl)
            /// </summary>
            public const string Ctrl = "Ctrl";
            /// <summary>
            /// 한/영(Keycode.한영)
            /// </summary>
            public const string 한영 = "한/영";

            /// <summary>
            /// `(Keycode.SingleQuotation)
            /// </summary>
            public const string SingleQuotation = "`";
            /// <summary>
            /// Space(Keycode.SpaceBar)
            /// </summary>
            public const string Space = "Space";
            /// <summary>
            /// Tab(Keycode.Tab)
            /// </summary>
            public const string Tab = "Tab";
            /// <summary>
            /// =(Keycode.EqualSign)
            /// </summary>
            public const string EqualSign = "=";
            /// <summary>
            /// ▲(Keycode.UP)
            /// </summary>
            public const string UP = "\u25B2";
            /// <summary>
            /// ▼(Keycode.DOWN)
            /// </summary>
            public const string DOWN = "\u25BC";
            /// <summary>
            /// ◀(Keycode.LEFT)
            /// </summary>
            public const string LEFT = "\u25C0";
            /// <summary>
            /// ▶(Keycode.RIGHT)
            /// </summary>
            public const string RIGHT = "\u25B6";
            /// <summary>
            /// Esc(Keycode.Esc)
            /// </summary>
            public const string ESC = "Esc";
            /// <summary>
            /// Shift(Keycode.Shift)
            /// </summary>
            public const string SHIFT = "Shift";

            /// <summary>
            /// !(Keycode.ExclamationPoint)
            /// </summary>
            public const string ExclamationPoint = "!";
            /// <summary>
            /// @(Keycode.AtSign)
            /// </summary>
            public const string AtSign = "@";
            /// <summary>
            /// #(Keycode.Sharp)
            /// </summary>
            public const string Sharp = "#";
            /// <summary>
            /// $(Keycode.DollarSign)
            /// </summary>
            public const string DollarSign = "$";
            /// <summary>
            /// %(Keycode.PercentSign)
            /// </summary>
            public const string PercentSign = "%";
            /// <summary>
            /// ^(Keycode.Circumflex)
            /// </summary>
            public const string Circumflex = "^";
            /// <summary>
            /// &amp;(Keycode.Ampersand)
            /// </summary>
            public const string Ampersand = "&";
            /// <summary>
            /// *(Keycode.Asterisk)
            /// </summary>
            public const string Asterisk = "*";
            /// <summary>
            /// ((Keycode.LeftParenthesis)
            /// </summary>
            public const string LeftParenthesis = "(";
            /// <summary>
            /// )(Keycode.RightParenthesis)
            /// </summary>
            public const string RightParenthesis = ")";
            /// <summary>
            /// _(Keycode.UnderScore)
            /// </summary>
            public const string UnderScore = "_";

            /// <summary>
            /// Q(Keycode.UpperQ)
            /// </summary>
            public const string UpperQ = "Q";
            /// <summary>
            /// W(Keycode.UpperW)
            /// </summary>
            public const string UpperW = "W";
            /// <summary>
            /// E(Keycode.UpperE)
            /// </summary>
            public const string UpperE = "E";
            /// <summary>
            /// R(Keycode.UpperR)
            /// </summary>
            public const string UpperR = "R";
            /// <summary>
            /// T(Keycode.UpperT)
            /// </summary>
            public const string UpperT = "T";
            /// <summary>
            /// Y(Keycode.UpperY)
            /// </summary>
            public const string UpperY = "Y";
            /// <summary>
            /// U(Keycode.UpperU)
            /// </summary>
            public const string UpperU = "U";
            /// <summary>
            /// I(Keycode.UpperI)
            /// </summary>
            public const string UpperI = "I";
            /// <summary>
            /// O(Keycode.UpperO)
            /// </summary>
            public const string UpperO = "O";
            /// <summary>
            /// P(Keycode.UpperP)
            /// </summary>
            public const string UpperP = "P";
            /// <summary>
            /// {(Keycode.LeftBrace)
            /// </summary>
            public const string LeftBrace = "{";
            /// <summary>
            /// }(Keycode.RightBrace)
            /// </summary>
            public const string RightBrace = "}";

            /// <summary>
            /// A(Keycode.UpperA)
            /// </summary>
            public const string UpperA = "A";
            /// <summary>
            /// S(Keycode.UpperS)
            /// </summary>
            public const string UpperS = "S";
            /// <summary>
            /// D(Keycode.UpperD)
            /// </summary>
            public const string UpperD = "D";
            /// <summary>
            /// F(Keycode.UpperF)
            /// </summary>
            public const string UpperF = "F";
            /// <summary>
            /// G(Keycode.UpperG)
            /// </summary>
            public const string UpperG = "G";
            /// <summary>
            /// H(Keycode.UpperH)
            /// </summary>
            public const string UpperH = "H";
            /// <summary>
            /// J(Keycode.UpperJ)
            /// </summary>
            public const string UpperJ = "J";
            /// <summary>
            /// K(Keycode.UpperK)
            /// </summary>
            public const string UpperK = "K";
            /// <summary>
            /// L(Keycode.UpperL)
            /// </summary>
            public const string UpperL = "L";
            /// <summary>
            /// :(Keycode.Colon)
            /// </summary>
            public const string Colon = ":";
            /// <summary>
            /// “(Keycode.QutationMark)
            /// </summary>
            public const string QutationMark = "\u201C";
            /// <summary>
            /// |(Keycode.VerticalBar)
            /// </summary>
            public const string VerticalBar = "|";

            /// <summary>
            /// Z(Keycode.UpperZ)
            /// </summary>
            public const string UpperZ = "Z";
            /// <summary>
            /// X(Keycode.UpperX)
            /// </summary>
            public const string UpperX = "X";
            /// <summary>
            /// C(Keycode.UpperC)
            /// </summary>
            public const string UpperC = "C";
            /// <summary>
            /// V(Keycode.UpperV)
            /// </summary>
            public const string UpperV = "V";
            /// <summary>
            /// B(Keycode.UpperB)
            /// </summary>
            public const string UpperB = "B";
            /// <summary>
            /// N(Keycode.UpperN)
            /// </summary>
            public const string UpperN = "N";
            /// <summary>
            /// M(Keycode.UpperM)
            /// </summary>
            public const string UpperM = "M";
            /// <summary>
            /// &lt;(Keycode.LessThanSign)
            /// </summary>
            public const string LessThanSign = "<";
            /// <summary>
            /// &gt;(Keycode.GreaterThanSign)
            /// </summary>
            public const string GreaterThanSign = ">";
            /// <summary>
            /// ?(Keycode.QuestionMark)
            /// </summary>
            public const string QuestionMark = "?";
            /// <summary>
            /// ~(Keycode.Tilde)
            /// </summary>
            public const string Tilde = "~";
            /// <summary>
            /// +(Keycode.PlusSign)
            /// </summary>
            public const string PlusSign = "+";

            /// <summary>
            /// ㅂ(Keycode.ㅂ)
            /// </summary>
            public const string ㅂ = "ㅂ";
            /// <summary>
            /// ㅈ(Keycode.ㅈ)
            /// </summary>
            public const string ㅈ = "ㅈ";
            /// <summary>
            /// ㄷ(Keycode.ㄷ)
            /// </summary>
            public const string ㄷ = "ㄷ";
            /// <summary>
            /// ㄱ(Keycode.ㄱ)
            /// </summary>
            public const string ㄱ = "ㄱ";
            /// <summary>
            /// ㅅ(Keycode.ㅅ)
            /// </summary>
            public const string ㅅ = "ㅅ";
            /// <summary>
            /// ㅛ(Keycode.ㅛ)
            /// </summary>
            public const string ㅛ = "ㅛ";
            /// <summary>
            /// ㅕ(Keycode.ㅕ)
            /// </summary>
            public const string ㅕ = "ㅕ";
            /// <summary>
            /// ㅑ(Keycode.ㅑ)
            /// </summary>
            public const string ㅑ = "ㅑ";
            /// <summary>
            /// ㅐ(Keycode.ㅐ)
            /// </summary>
            public const string ㅐ = "ㅐ";
            /// <summary>
            /// ㅔ(Keycode.ㅔ)
            /// </summary>
            public const string ㅔ = "ㅔ";
            /// <summary>
            /// ㅁ(Keycode.ㅁ)
            /// </summary>
            public const string ㅁ = "ㅁ";
            /// <summary>
            /// ㄴ(Keycode.ㄴ)
            /// </summary>
            public const string ㄴ = "ㄴ";
            /// <summary>
            /// ㅇ(Keycode.ㅇ)
            /// </summary>
            public const string ㅇ = "ㅇ";
            /// <summary>
            /// ㄹ(Keycode.ㄹ)
            /// </summary>
            public const string ㄹ = "ㄹ";
            /// <summary>
            /// ㅎ(Keycode.ㅎ)
            /// </summary>
            public const string ㅎ = "ㅎ";
            /// <summary>
            /// ㅗ(Keycode.ㅗ)
            /// </summary>
            public const string ㅗ = "ㅗ";
            /// <summary>
            /// ㅓ(Keycode.ㅓ)
            /// </summary>
            public const string ㅓ = "ㅓ";
            /// <summary>
            /// ㅏ(Keycode.ㅏ)
            /// </summary>
            public const string ㅏ = "ㅏ";
            /// <summary>
            /// ㅣ(Keycode.ㅣ)
            /// </summary>
            public const string ㅣ = "ㅣ";
            /// <summary>
            /// ㅋ(Keycode.ㅋ)
            /// </summary>
            public const string ㅋ = "ㅋ";
            /// <summary>
            /// ㅌ(Keycode.ㅌ)
            /// </summary>
            public const string ㅌ = "ㅌ";
            /// <summary>
            /// ㅊ(Keycode.ㅊ)
            /// </summary>
            public const string ㅊ = "ㅊ";
            /// <summary>
            /// ㅍ(Keycode.ㅍ)
            /// </summary>
            public const string ㅍ = "ㅍ";
            /// <summary>
            /// ㅠ(Keycode.ㅠ)
            /// </summary>
            public const string ㅠ = "ㅠ";
            /// <summary>
            /// ㅜ(Keycode.ㅜ)
            /// </summary>
            public const string ㅜ = "ㅜ";
            /// <summary>
            /// ㅡ(Keycode.ㅡ)
            /// </summary>
            public const string ㅡ = "ㅡ";
            /// <summary>
            /// ㅃ(Keycode.ㅃ)
            /// </summary>
            public const string ㅃ = "ㅃ";
            /// <summary>
            /// ㅉ(Keycode.ㅉ)
            /// </summary>
            public const string ㅉ = "ㅉ";
            /// <summary>
            /// ㄸ(Keycode.ㄸ)
            /// </summary>
            public const string ㄸ = "ㄸ";
            /// <summary>
            /// ㄲ(Keycode.ㄲ)
            /// </summary>
            public const string ㄲ = "ㄲ";
            /// <summary>
            /// ㅆ(Keycode.ㅆ)
            /// </summary>
            public const string ㅆ = "ㅆ";
            /// <summary>
            /// ㅒ(Keycode.ㅒ)
            /// </summary>
            public const string ㅒ = "ㅒ";
            /// <summary>
            /// ㅖ(Keycode.ㅖ)
            /// </summary>
            public const string ㅖ = "ㅖ";
        }

        /// <summary>
        /// Signature of the key button events: the key's caption, the layer it was on, and, as
        /// sender, the current target control, which may be null.
        /// </summary>
        public delegate void KeyEventHandler(string strKeyText, int iLayer, object sender);
        /// <summary>
        /// Raised by ProcessKeyAt on a mouse down over a key, after the pressed image has been
        /// drawn.
        /// </summary>
        public event KeyEventHandler OnKeyButtonDown;
        /// <summary>
        /// Raised on mouse up over a key, after the keystroke has already been sent through
        /// KeyInput.
        /// </summary>
        public event KeyEventHandler OnKeyButtonUp;
        /// <summary>
        /// Raised from LabelTextBox_KeyPress with the target control as sender, so handlers see key
        /// presses that reach labelTextBox.
        /// </summary>
        public event KeyPressEventHandler OnLabelKeyDown;


        /// <summary>
        /// When true, DrawKeyImage draws key images through keyImageAttributes instead of with a
        /// plain DrawImage.
        /// </summary>
        public bool TransparentKeyImage
        {
            get
            {
                return this.transparentKeyImage;
            }
            set
            {
                this.transparentKeyImage = value;
            }
        }
        private bool transparentKeyImage = false;

        /// <summary>
        /// Shared released-state image for keys registered without their own UpImage; its size is
        /// also their hit area in ProcessKeyAt.
        /// </summary>
        public Image keyUpImageCommon
        {
            get
            {
                return this.keyUpImage;
            }
            set
            {
                this.keyUpImage = value;
            }
        }
        private Image keyUpImage;

        /// <summary>
        /// Shared pressed-state image for keys without their own PressImage; if both are null,
        /// pressing such a key draws nothing.
        /// </summary>
        public Image keyDownImageCommon
        {
            get
            {
                return this.keyDownImage;
            }
            set
            {
                this.keyDownImage = value;
            }
        }
        private Image keyDownImage;

        /// <summary>
        /// Font for key captions; DrawKey reads it only when KeyTextVisible is true.
        /// </summary>
        public Font KeyTextFont
        {
            get
            {
                return this.keyTextFont;
            }
            set
            {
                this.keyTextFont = value;
            }
        }
        private Font keyTextFont;

        public Color KeyTextColor
        {
            get
            {
                return this.keyTextColor;
            }
            set
            {
                this.keyTextColor = value;
            }
        }
        private Color keyTextColor;

        /// <summary>
        /// Captions are drawn only when this is true and the key has an image, because DrawKey
        /// sizes the caption box from that image.
        /// </summary>
        public bool KeyTextVisible
        {
            get
            {
                return this.keyTextVisible;
            }
            set
            {
                this.keyTextVisible = value;
            }
        }
        private bool keyTextVisible;

        /// <summary>
        /// Added to a key's X2 before the caption is centred, which shifts the whole caption box;
        /// KeyTextTopOffset does the same vertically with Y2.
        /// </summary>
        public int KeyTextLeftOffset
        {
            get
            {
                return this.keyTextLeftOffset;
            }
            set
            {
                this.keyTextLeftOffset = value;
            }
        }
        private int keyTextLeftOffset;

        public int KeyTextTopOffset
        {
            get
            {
                return this.keyTextTopOffset;
            }
            set
            {
                this.keyTextTopOffset = value;
            }
        }
        private int keyTextTopOffset;

        #region KeyInfo등록

        /// <summary>
        /// KeyCode에 해당하는 키 텍스트를 반환한다.
        /// </summary>
        /// <param name="code">KeyCode</param>
        private string GetKeyText(KeyCode code)
        {
            // Returns the first matching mapping's DisplayText; a code with no mapping yields an
            // empty string, which DrawKeyText then skips.
            for (int i = 0; i < this.keyMappings.Length; i++)
            {
                KeyMapping mapping = this.keyMappings[i];
                if (mapping.Code == code)
                {
                    return mapping.DisplayText;
                }
            }
            return "";
        }

        //===========================================
        #region KeyUp KeyDown

        /// <summary>
        /// KeyValue를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="left">KeyImage 좌표(Int32)</param>
        /// <param name="top">KeyImage 좌표(Int32)</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int left, int top, KeyCode eKey)
        {
            // keyTemplate is a struct that is reused across calls and copied into keyItems by Add,
            // so this overload leaves Layer, UpImage and PressImage at whatever the previous
            // SetKeyInfoAdd call stored. Example: after an overload adds a key on layer 2, this
            // one also adds its key to layer 2.
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.Code = eKey;
            // The caption is looked up now and stored as a string, so later edits to keyMappings
            // do not reach this key.
            this.keyTemplate.Text = GetKeyText(eKey);

            // Add stores a copy, so changing keyTemplate in the next call does not alter keys
            // already registered.
            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// Layer별 KeyValue를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="iLayer">Layer</param>
        /// <param name="left">KeyImage 좌표(Int32)</param>
        /// <param name="top">KeyImage 좌표(Int32)</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int iLayer, int left, int top, KeyCode eKey)
        {
            // Sets the layer explicitly; the value stays in keyTemplate and carries over to later
            // overloads that take no layer.
            this.keyTemplate.Layer = iLayer;
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.Code = eKey;
            this.keyTemplate.Text = GetKeyText(eKey);

            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// KeyValue를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="left">KeyImage 좌표(Int32)</param>
        /// <param name="top">KeyImage 좌표(Int32)</param>
        /// <param name="keyText">KeyImage Text</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int left, int top, string keyText, KeyCode eKey)
        {
            // The caption is taken from keyText instead of keyMappings, so the drawn label can
            // differ from the mapping's DisplayText while the keystroke still follows eKey.
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.Text = keyText;
            this.keyTemplate.Code = eKey;

            // As in the first overload, the layer and both images come from whatever the previous
            // call left in keyTemplate.
            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// Layer별 KeyValue를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="iLayer">Layer</param>
        /// <param name="left">KeyImage 좌표(Int32)</param>
        /// <param name="top">KeyImage 좌표(Int32)</param>
        /// <param name="keyText">KeyImage Text</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int iLayer, int left, int top, string keyText, KeyCode eKey)
        {
            // Layer is set, but UpImage and PressImage are still inherited from the previous call.
            this.keyTemplate.Layer = iLayer;
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.Text = keyText;
            this.keyTemplate.Code = eKey;

            this.keyItems.Add(this.keyTemplate);
        }

        //===========================================
        #endregion
        //-------------------------------------------
        //===========================================
        #region KeyUp KeyDown / KeyUpImage KeyDownImage

        /// <summary>
        /// KeyValue와 Image를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="left">KeyImage 좌표</param>
        /// <param name="top">KeyImage 좌표</param>
        /// <param name="keyUp">KeyUpImage</param>
        /// <param name="keyPress">KeyDownImage</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int left, int top, Image keyUp, Image keyPress, KeyCode eKey)
        {
            // A per-key UpImage defines the hit area and is drawn in place of the common up image;
            // a null image here falls back to keyUpImageCommon or keyDownImageCommon. Only Layer
            // is inherited from the previous call.
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.UpImage = keyUp;
            this.keyTemplate.PressImage = keyPress;
            this.keyTemplate.Code = eKey;
            this.keyTemplate.Text = GetKeyText(eKey);

            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// Layer별 KeyValue와 Image를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="iLayer">Layer</param>
        /// <param name="left">KeyImage 좌표</param>
        /// <param name="top">KeyImage 좌표</param>
        /// <param name="keyUp">KeyUpImage</param>
        /// <param name="keyPress">KeyDownImage</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int iLayer, int left, int top, Image keyUp, Image keyPress, KeyCode eKey)
        {
            // Sets every field of keyTemplate, so the added key does not depend on earlier
            // SetKeyInfoAdd calls.
            this.keyTemplate.Layer = iLayer;
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.UpImage = keyUp;
            this.keyTemplate.PressImage = keyPress;
            this.keyTemplate.Code = eKey;
            this.keyTemplate.Text = GetKeyText(eKey);

            // Duplicates of position or code are not checked; ProcessKeyAt simply takes the first
            // key registered at a point.
            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// KeyValue와 Image를 SmartKeyPad에 추가한다.
        /// </summary> 
        /// <param name="left">KeyImage 좌표</param>
        /// <param name="top">KeyImage 좌표</param>
        /// <param name="keyUp">KeyUpImage</param>
        /// <param name="keyPress">KeyDownImage</param>
        /// <param name="keyText">KeyImage Text</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int left, int top, Image keyUp, Image keyPress, string keyText, KeyCode eKey)
        {
            // Only Layer is inherited from the previous call here; the caption is given
            // explicitly.
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.UpImage = keyUp;
            this.keyTemplate.PressImage = keyPress;
            this.keyTemplate.Text = keyText;
            this.keyTemplate.Code = eKey;

            this.keyItems.Add(this.keyTemplate);
        }

        /// <summary>
        /// Layer별 KeyValue와 Image를 SmartKeyPad에 추가한다.
        /// </summary>
        /// <param name="iLayer">Layer</param>
        /// <param name="left">KeyImage 좌표</param>
        /// <param name="top">KeyImage 좌표</param>
        /// <param name="keyUp">KeyUpImage</param>
        /// <param name="keyPress">KeyDownImage</param>
        /// <param name="keyText">KeyImage Text</param>
        /// <param name="eKey">KeyCode</param>
        public void SetKeyInfoAdd(int iLayer, int left, int top, Image keyUp, Image keyPress, string keyText, KeyCode eKey)
        {
            // Sets every field of keyTemplate, with the caption given explicitly rather than
            // looked up by code.
            this.keyTemplate.Layer = iLayer;
            this.keyTemplate.X2 = left;
            this.keyTemplate.Y2 = top;
            this.keyTemplate.UpImage = keyUp;
            this.keyTemplate.PressImage = keyPress;
            this.keyTemplate.Text = keyText;
            this.keyTemplate.Code = eKey;

            this.keyItems.Add(this.keyTemplate);
        }

        //===========================================
        #endregion
        //===========================================
        #endregion
        //-------------------------------------------
        //===========================================
        #region 입력 Form->Key->Form 형태
        //===========================================
        private void LabelTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Passes the target control, not labelTextBox, as sender, so handlers react as if the
            // key had reached the target.
            if (OnLabelKeyDown != null)
            {
                OnLabelKeyDown(targetInput, e);
            }

            // Also raises this control's own KeyPress event with the same arguments.
            base.OnKeyPress(e);
        }


        #region LABEL을 InputObject으로 할 경우	
        /// <summary>
        /// 키 입력을 받을 대상 컨트롤
        /// </summary>
        public Control TargetInputObject
        {
            get
            {
                return this.targetInput;
            }
            set
            {
                // A null assignment is ignored, so the previous target and mode stay in place.
                if (value == null)
                {
                    return;
                }

                this.targetInput = value;
                // The keypad is brought to the front first and the target second, leaving the
                // target above the keypad where the two overlap.
                BringToFront();
                this.targetInput.BringToFront();

                // TextBox targets receive keystrokes directly; SendKey focuses them before each
                // key.
                if (this.targetInput is TextBox)
                {
                    this.directInput = true;
                    return;
                }

                // Seeds labelTextBox with the target's current text so typing continues from it.
                this.labelTextBox.Text = value.Text;

                this.labelTextBox.Focus();


                // Presses and releases virtual key 0x23 while labelTextBox has focus; keybd_event
                // input goes to the focused control.
                keybd_event(0x23, 0, 0, 0);
                keybd_event(0x23, 0, 0x2, 0);

                // Cleared here so SendKey types into labelTextBox and copies its text back after
                // each key.
                this.directInput = false;
            }
            
        }
        #endregion

        /// <summary>
        /// InputControl에 Text 키 입력시 사용된다.
        /// </summary>
        /// <param name="eKeyName">현재 입력된 KeyCode</param>
        public void KeyInput(KeyCode eKeyName)
        {
            // KeyCode.None is dropped; every other code is resolved through keyMappings in
            // SendKeyCode.
            if (eKeyName != KeyCode.None)
            {
                SendKeyCode(eKeyName);
            }
        }


        /// <summary>
        /// 실제 일어나는 키 이벤트
        /// </summary>
        /// <param name="code">키</param>
        private void SendKeyCode(KeyCode code)
        {

            // Only the first mapping with this code is used; an unmapped code sends nothing at
            // all.
            for (int i = 0; i < this.keyMappings.Length; i++)
            {
                KeyMapping mapping = keyMappings[i];
                if (mapping.Code == code)
                {
                    // Plain-text mappings are sent as they are, with no change to Shift or Hangul
                    // state.
                    if (!mapping.IsPlainText)
                    {
                        // Shift is a latch, so one SendKey("Shift") flips it into the state the
                        // mapping needs. Example: a mapping with ShiftRequired true while
                        // shiftPressed is false presses Shift before its SendText goes out; a
                        // following mapping with ShiftRequired false releases it again.
                        if (mapping.ShiftRequired != shiftPressed)
                            SendKey("Shift");


                        // Korean mappings force Hangul mode on and English mappings force it off
                        // by sending the 한/영 key; mappings of any other kind leave the mode as it
                        // is.
                        if ((mapping.Kind == KeyKind.English && hangulMode)
                        || (mapping.Kind == KeyKind.Korean && !hangulMode))
                        {
                            SendKey("한/영");
                        }
                    }
                    // SendText, not DisplayText, is what SendKey interprets, so a key can show one
                    // caption and send another.
                    SendKey(mapping.SendText);
                    return;
                }
            }
        }
        /// <summary>
        /// 키문자가 들어왔을 경우 해당 키의 기능을 수행한다.
        /// </summary>
        /// <param name="key">키문자</param>
        private void SendKey(string key)
        {
            // Holds the ASCII encoding of the key string for the branches that send a character's
            // own code.
            byte[] bytes;

            // With no target, the whole method is skipped, so latches and hangulMode stay
            // unchanged.
            if (targetInput != null)
            {

                try
                {
                    // Focus is set before every key so the synthesized event lands in the intended
                    // box even if focus moved since the last key.
                    if (this.directInput)
                        targetInput.Focus();
                    else
                        labelTextBox.Focus();


                    #region 한영 변환
                    // ToUpper leaves Hangul text unchanged, so these compare exactly; each match
                    // flips hangulMode and taps virtual key 0x15.
                    if (key.ToUpper() == "한" || key.ToUpper() == "영" || key.ToUpper() == "한/영")
                    {
                        hangulMode = !hangulMode;

                        keybd_event(0x15, 0, 0x00, 0);
                        keybd_event(0x15, 0, 0x2, 0);
                    }
                    #endregion

                    #region ALT
                    else if (key.ToUpper() == "ALT")
                    {
                        // Alt toggles: the first Alt press holds virtual key 0xA4 down with no
                        // release, and the next Alt press releases it.
                        if (!altPressed)
                        {
                            keybd_event(0xa4, 69, 0, 0);
                            altPressed = true;
                        }
                        else
                        {
                            keybd_event(0xa4, 69, 2, 0);
                            altPressed = false;
                        }

                        // OnKeyDown raises this control's KeyDown event, so listeners on the
                        // keypad itself see each synthesized key.
                        KeyEventArgs kea = new KeyEventArgs(Keys.Alt);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region CTRL
                    else if (key.ToUpper() == "CTRL")
                    {
                        // Ctrl latches the same way as Alt, with virtual key 0xA2.
                        if (ctrlPressed)
                        {
                            keybd_event(0xa2, 0, 2, 0);
                            ctrlPressed = false;
                        }
                        else
                        {
                            keybd_event(0xa2, 0, 0, 0);
                            ctrlPressed = true;
                        }



                        KeyEventArgs kea = new KeyEventArgs(Keys.LControlKey);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region SHIFT
                    else if (key.ToUpper() == "SHIFT")
                    {
                        // Shift latches too, but unlike Alt and Ctrl it is not released after the
                        // next key; it stays until another Shift or until SendKeyCode reconciles
                        // it with a mapping.
                        if (shiftPressed)
                        {
                            keybd_event(0xa0, 69, 2, 0);
                            shiftPressed = false;

                        }
                        else
                        {
                            keybd_event(0xa0, 69, 0, 0);
                            shiftPressed = true;

                        }


                        KeyEventArgs kea = new KeyEventArgs(Keys.LShiftKey);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ESC
                    else if (key.ToUpper() == "ESC")
                    {
                        // Named keys from here on are single taps: a press followed at once by a
                        // release of one virtual key.
                        keybd_event(27, 0, 0, 0);
                        keybd_event(27, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Escape);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region TAB
                    else if (key.ToUpper() == "TAB")
                    {
                        // Tab is sent to the focused box like any other key, so any focus change
                        // it causes happens there.
                        keybd_event(9, 0, 0, 0);
                        keybd_event(9, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Tab);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region LT
                    else if (key.ToUpper() == "LT")
                    {
                        // SendKey recognises the arrow keys and Backspace only by the short names
                        // LT, RT, UP, DN and BS, compared case-insensitively.
                        keybd_event(0x25, 0, 0, 0);
                        keybd_event(0x25, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Left);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region RT
                    else if (key.ToUpper() == "RT")
                    {
                        keybd_event(0x27, 0, 0, 0);
                        keybd_event(0x27, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Right);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region UP
                    else if (key.ToUpper() == "UP")
                    {
                        keybd_event(0x26, 0, 0, 0);
                        keybd_event(0x26, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Up);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region DN
                    else if (key.ToUpper() == "DN")
                    {
                        keybd_event(0x28, 0, 0, 0);
                        keybd_event(0x28, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Down);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region BS
                    else if (key.ToUpper() == "BS")
                    {
                        keybd_event(0x8, 0, 0, 0);
                        keybd_event(0x8, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Back);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ENTER
                    else if (key.ToUpper() == "ENTER")
                    {
                        // The comparison is case-insensitive, so CKeyText.ENTER's "Enter" also
                        // lands here.
                        keybd_event(0xd, 0, 0, 0);
                        keybd_event(0xd, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Enter);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region .
                    else if (key.ToUpper() == "." || key.ToUpper() == ">")
                    {
                        // Shifted and unshifted characters on one physical key share a branch:
                        // both send the same key, and the latched Shift decides which character
                        // appears. For non-plain-text mappings, SendKeyCode has already set Shift
                        // before this runs.
                        keybd_event(0xBE, 0, 0, 0);
                        keybd_event(0xBE, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'.');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ,
                    else if (key.ToUpper() == "," || key.ToUpper() == "<")
                    {
                        keybd_event(0xBC, 0, 0, 0);
                        keybd_event(0xBC, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)',');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region /
                    else if (key.ToUpper() == "/" || key.ToUpper() == "?")
                    {
                        keybd_event(0xbf, 0, 0, 0);
                        keybd_event(0xbf, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'/');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region `
                    else if (key.ToUpper() == "`" || key.ToUpper() == "~")
                    {
                        keybd_event(0xC0, 0, 0, 0);
                        keybd_event(0xC0, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'`');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ＼
                    else if (key.ToUpper() == "\\" || key.ToUpper() == "|")
                    {
                        keybd_event(0xdc, 0, 0, 0);
                        keybd_event(0xdc, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'\\');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ＆
                    else if (key.ToUpper() == "&")
                    {
                        // &, *, ( and ) send the digit keys 7, 8, 9 and 0 and rely on the latched
                        // Shift to produce the symbol.
                        keybd_event(0x37, 0, 0, 0);
                        keybd_event(0x37, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.D7);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region "*"
                    else if (key.ToUpper() == "*")
                    {
                        keybd_event(0x38, 0, 0, 0);
                        keybd_event(0x38, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.D8);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region "("
                    else if (key.ToUpper() == "(")
                    {
                        keybd_event(0x39, 0, 0, 0);
                        keybd_event(0x39, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.D9);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ")"
                    else if (key.ToUpper() == ")")
                    {
                        keybd_event(0x30, 0, 0, 0);
                        keybd_event(0x30, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.D0);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region -
                    else if (key.ToUpper() == "-" || key.ToUpper() == "_")
                    {
                        // - and _ share one key, with Shift choosing between them.
                        keybd_event(0xbd, 0, 0, 0);
                        keybd_event(0xbd, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs(Keys.Subtract);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region +
                    else if (key.ToUpper() == "=" || key.ToUpper() == "+")
                    {
                        keybd_event(0xbb, 0, 0, 0);
                        keybd_event(0xbb, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'=');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region [
                    else if (key.ToUpper() == "[" || key.ToUpper() == "{")
                    {
                        keybd_event(0xdb, 0, 0, 0);
                        keybd_event(0xdb, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'[');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ]
                    else if (key.ToUpper() == "]" || key.ToUpper() == "}")
                    {
                        keybd_event(0xdd, 0, 0, 0);
                        keybd_event(0xdd, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)']');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ;
                    else if (key.ToUpper() == ":" || key.ToUpper() == ";")
                    {
                        // Colon and semicolon share one key; the KeyDown event reports the colon's
                        // character code for both.
                        keybd_event(0xba, 0, 0, 0);
                        keybd_event(0xba, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)':');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region '
                    else if (key.ToUpper() == "'" || key.ToUpper() == "\"")
                    {
                        // Apostrophe and the straight double quote share this key; the event
                        // reports the apostrophe.
                        keybd_event(0xde, 0, 0, 0);
                        keybd_event(0xde, 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)'\'');
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region !
                    else if (key.ToUpper() == "!")
                    {
                        // The symbol is replaced by its digit, whose ASCII code equals the digit
                        // key's virtual-key code, and the latched Shift turns it back into the
                        // symbol. Example: "!" becomes "1", byte 0x31, sent as the 1 key.
                        key = "1";
                        bytes = Encoding.ASCII.GetBytes(key);
                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region @
                    else if (key.ToUpper() == "@")
                    {
                        // Same digit substitution as for !, here 2 for @.
                        key = "2";
                        bytes = Encoding.ASCII.GetBytes(key);

                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region #
                    else if (key.ToUpper() == "#")
                    {
                        key = "3";
                        bytes = Encoding.ASCII.GetBytes(key);

                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region $
                    else if (key.ToUpper() == "$")
                    {
                        key = "4";
                        bytes = Encoding.ASCII.GetBytes(key);

                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region %
                    else if (key.ToUpper() == "%")
                    {
                        key = "5";
                        bytes = Encoding.ASCII.GetBytes(key);

                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    #region ^
                    else if (key.ToUpper() == "^")
                    {
                        // ^ uses the 6 key, the last of the shifted-digit symbols that are handled
                        // by name.
                        key = "6";
                        bytes = Encoding.ASCII.GetBytes(key);
                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    else
                    {
                        // Fallback: letters and digits have virtual-key codes equal to their
                        // uppercase ASCII codes, so the first byte of the uppercased string is
                        // sent. Example: "q" becomes "Q", byte 0x51. Only the first character is
                        // used, and an empty string makes bytes[0] throw, which the catch below
                        // absorbs.
                        key = (key.ToUpper());
                        bytes = Encoding.ASCII.GetBytes(key);
                        keybd_event(bytes[0], 0, 0, 0);
                        keybd_event(bytes[0], 0, 2, 0);

                        KeyEventArgs kea = new KeyEventArgs((Keys)bytes[0]);
                        this.OnKeyDown(kea);
                    }

                    #region ALT, CTRL 해제
                    // Alt and Ctrl are one-shot: any key other than themselves releases a held Alt
                    // or Ctrl after it is sent, so Ctrl followed by C yields a single chord.
                    // KeyDown with Keys.Alt is raised here after every non-Alt key.
                    if (key.ToUpper() != "ALT")
                    {
                        if (altPressed)
                        {
                            keybd_event(0xa4, 69, 2, 0);
                            altPressed = false;
                        }

                        KeyEventArgs kea = new KeyEventArgs(Keys.Alt);
                        this.OnKeyDown(kea);
                    }

                    // Ctrl gets the same one-shot release, and KeyDown with Keys.LControlKey is
                    // raised after every non-Ctrl key.
                    if (key.ToUpper() != "CTRL")
                    {
                        if (ctrlPressed)
                        {
                            keybd_event(0xa2, 0, 2, 0);
                            ctrlPressed = false;
                        }

                        KeyEventArgs kea = new KeyEventArgs(Keys.LControlKey);
                        this.OnKeyDown(kea);
                    }
                    #endregion

                    // On the labelTextBox route, DoEvents lets the queued synthesized key messages
                    // reach labelTextBox before its text is read; without it the copy would miss
                    // the key just sent.
                    if (!this.directInput)
                    {
                        Application.DoEvents();
                        // The target's whole Text is replaced from labelTextBox after every key.
                        targetInput.Text = labelTextBox.Text;
                    }
                }
                catch (Exception)
                {
                   
                }
            }
        }
        /// <summary>
        /// 입력 Label을 초기화 한다.
        /// </summary>
        public void LableClear()
        {
            // Clears only labelTextBox; on the labelTextBox route the target keeps its text until
            // the next key copies the empty box over it.
            this.labelTextBox.Text = "";

            if (hangulMode) //한글 조합 중인 글자를 지운다
            {
                // Sent as a press and release of virtual key 8, the same code the BS branch of
                // SendKey uses, to whatever control has focus.
                keybd_event(0x8, 0, 0, 0);
                keybd_event(0x8, 0, 2, 0);
            }
        }

        /// <summary>
        /// Replaces labelTextBox text without touching the target; on the labelTextBox route the
        /// next SendKey copies it over.
        /// </summary>
        public void LableSetTextChange(string strText)
        {
            this.labelTextBox.Text = strText;
        }

        /// <summary>
        /// Selects within labelTextBox, so the next synthesized key acts at that selection.
        /// </summary>
        public void LabelSelect(int iStart, int iLength)
        {
            this.labelTextBox.Select(iStart, iLength);
        }




        #endregion


        //--------------------------
        #region Map related member definitions

        private ImageAttributes keyImageAttributes;

        /// <summary>
        /// Overlay drawn over the background on each paint, with the colour of its top-left pixel
        /// keyed out.
        /// </summary>
        private Image keyPadBackImage;

        /// <summary>
        /// Background Image(의사키패드의 Panel)
        /// </summary> 
        public Image KeyPadBackImage
        {
            get
            {
                return this.keyPadBackImage;
            }
            set
            {
                // Null is ignored. A non-null image resizes the control to the image's size, which
                // runs OnResize and rebuilds the drawing surface, and then a repaint is requested.
                if (value != null)
                {
                    base.Width = value.Width;
                    base.Height = value.Height;
                    keyPadBackImage = value;
                    base.Invalidate();
                }
            }
        }

        #region bool KeypadInitVisible키보드의 Visible 상태를 초기화 하는 Padding
        /// <summary>
        /// bool KeypadInitVisible
        /// </summary> 
        public bool InitVisible
        {
            get
            {
                return this.initVisible;
            }
            set
            {
                this.initVisible = value;
            }
        }
        private bool initVisible;
        #endregion

        /// <summary>
        /// Set by BackPictureBox; while it is true, BackPictureBox1 and BackPictureBox2 ignore
        /// assignments.
        /// </summary>
        private bool hasBackPictureBox = false; //설정 유무를 판단


        #region 기존 코드
        /// <summary>
        /// 배 경 지 를 픽 처 박 스 에 추 가 한 다 !
        /// </summary> 
        public PictureBox BackPictureBox
        {
            get
            {
                return this.backPictureBox;
            }
            set
            {
                // The three background sources are mutually exclusive: once an inner form or group
                // box is set, this setter ignores new values.
                if (hasInnerForm)
                {
                    return;
                }
                if (hasGroupBox)
                {
                    return;
                }
                // A null value clears the flag, which lets the other two background properties be
                // set again.
                if (value != null)
                {
                    this.hasBackPictureBox = true;
                }
                else
                {
                    this.hasBackPictureBox = false;
                }

                this.backPictureBox = value;
                base.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// True while BackPictureBox1 holds a SmartInnerForm; it blocks BackPictureBox and
        /// BackPictureBox2.
        /// </summary>
        private bool hasInnerForm;
        private SmartInnerForm backInnerForm;

        public SmartInnerForm BackPictureBox1
        {
            get
            {
                return this.backInnerForm;
            }
            set
            {
                // Refused while a picture box or group box background is set.
                if (hasBackPictureBox)
                {
                    return;
                }
                else
                {
                    if (hasGroupBox)
                    {
                        return;
                    }
                    else
                    {
                        this.backInnerForm = value;

                        try
                        {
                            // backPictureBox is reused as a holder for the inner form's image and
                            // is created on demand.
                            if (backPictureBox == null) backPictureBox = new PictureBox();

                            if (this.backInnerForm != null)
                            {
                                hasInnerForm = true;
                                // If the inner form has no BackImage, the holder keeps its
                                // previous image or none, and no repaint is requested.
                                if (this.backInnerForm.BackImage != null)
                                {
                                    backPictureBox.Image = this.backInnerForm.BackImage;
                                    base.Invalidate();
                                }
                            }
                            else
                            {
                                // Clearing drops the holder entirely, so PaintKeyPad falls back to
                                // clearing with BackColor.
                                backPictureBox = null;
                                hasInnerForm = false;

                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions are swallowed; backInnerForm has already been assigned by
                            // this point.
                            ex.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// hasGroupBox plays the role of hasInnerForm for BackPictureBox2; groupBoxImageSet records
        /// whether the holder got an image from the group box or from UserNotSupported_SetImage,
        /// which changes the offset PaintKeyPad uses.
        /// </summary>
        private bool hasGroupBox;
        private bool groupBoxImageSet;
        private SmartGroupBox backGroupBox;

        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return this.backGroupBox;
            }
            set
            {
                if (hasBackPictureBox)
                {
                    return;
                }
                else
                {
                    if (hasInnerForm)
                    {
                        return;
                    }
                    else
                    {
                        // Stored before the holder is prepared, so the getter returns the new
                        // group box even if the image step throws.
                        this.backGroupBox = value;

                        try
                        {
                            if (backPictureBox == null) backPictureBox = new PictureBox();

                            if (this.backGroupBox != null)
                            {
                                hasGroupBox = true;
                                // groupBoxImageSet decides, in PaintKeyPad, whether the keypad's
                                // own position or its position plus the parent's is used as the
                                // source offset.
                                if (this.backGroupBox.Image != null)
                                {
                                    groupBoxImageSet = true;
                                    backPictureBox.Image = this.backGroupBox.Image;
                                    base.Invalidate();
                                }
                                else
                                {
                                    groupBoxImageSet = false;
                                }
                            }
                            else
                            {
                                // Clearing drops the holder as well; groupBoxImageSet keeps its
                                // last value until a group box is set again.
                                backPictureBox = null;
                                hasGroupBox = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 배경 이미지를 설정한다. BackPictureBox2로 SmartGroupBox가 설정된 경우에만 적용된다.
        /// </summary>
        /// <param name="img">배경 이미지</param>
        public void UserNotSupported_SetImage(Image img)
        {
            // Ignored unless a group box background is active; no Invalidate is called, so the new
            // image shows on the next repaint.
            if (this.hasGroupBox)
            {
                this.backPictureBox.Image = img;
                this.groupBoxImageSet = true;
            }
        }

        /// <summary>
        /// KeypadForm에 그림을 그리는 이벤트 메서드
        /// </summary>
        /// <param name="pe">그래픽 이벤트</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Exact type comparison: a control derived from SmartGroupBox counts as not in a group
            // box. Parent must be set before the first paint, since its type is read here.
            if (this.Parent.GetType() == typeof(SmartGroupBox))
            {
                this.isInGroupBox = true;
            }
            else
            {
                this.isInGroupBox = false;
            }

            this.PaintKeyPad();
        }

        /// <summary>
        /// 배경을 적용 시켰을 경우 발생되지 않는 이벤트 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// KeypadForm에 크기가 변하였을 경우 발생되는 이벤트
        /// 그래픽 변경, 버퍼 초기화
        /// </summary>
        /// <param name="e">이벤트 속성</param>
        protected override void OnResize(EventArgs e)
        {
            // KeyDesign gets a fresh off-screen bitmap sized to the control with a Graphics over
            // it; any other result draws straight onto the control through CreateGraphics.
            switch (this.licenseResult)
            {
                case LicenseGuard.LoadResult.KeyDesign:
                    // The new bitmap is created before the old Graphics and bitmap are disposed,
                    // and the old Graphics is disposed before its bitmap because it draws into
                    // that bitmap.
                    Bitmap oldBitmap = this.bufferBitmap;
                    this.bufferBitmap = new Bitmap(base.Width, base.Height);
                    if (this.drawGraphics != null)
                    {
                        this.drawGraphics.Dispose();
                        this.drawGraphics = null;
                    }
                    if (oldBitmap != null)
                    {
                        oldBitmap.Dispose();
                    }
                    this.drawGraphics = Graphics.FromImage(this.bufferBitmap);
                    break;
                default:
                    // The previous Graphics is released before a new one is created, so only one
                    // control Graphics is alive at a time.
                    if (this.drawGraphics != null)
                    {
                        this.drawGraphics.Dispose();
                        this.drawGraphics = null;
                    }
                    this.drawGraphics = base.CreateGraphics();
                    break;
            }
        }

        /// <summary>
        /// Builds a colour key from the image's top-left pixel so that exactly that colour becomes
        /// transparent when drawn; returns null for a null image. The image is copied into a Bitmap
        /// because GetPixel is defined on Bitmap, and the copy is disposed at once.
        /// </summary>
        private ImageAttributes CreateTransparentAttributes(int x, int y, Image image)
        {
            ImageAttributes ia = null;
            if (image != null)
            {
                Bitmap bmp = new Bitmap(image);
                Color pixel00 = bmp.GetPixel(0, 0);
                bmp.Dispose();
                ia = new ImageAttributes();
                ia.SetColorKey(pixel00, pixel00);
            }
            return ia;
        }

        /// <summary>
        /// Draws at the image's own size; the transparent path passes a destination rectangle and
        /// source coordinates because that DrawImage overload is the one that accepts
        /// ImageAttributes.
        /// </summary>
        private void DrawKeyImage(int x, int y, Image image)
        {
            if (transparentKeyImage == false)
            {
                drawGraphics.DrawImage(image, x, y);
            }
            else
            {
                Rectangle keyRectangle = new Rectangle(x, y, image.Width, image.Height);
                drawGraphics.DrawImage(image, keyRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, this.keyImageAttributes);
            }
        }

        /// <summary>
        /// Edges are inclusive on all sides, so a 40-pixel-wide key at left 10 accepts x from 10
        /// through 50.
        /// </summary>
        private bool IsInRect(int x, int y, int left, int top, int width, int height)
        {
            if (x >= left && x <= left + width && y >= top && y <= top + height)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places text inside the box (x, y, width, height) after measuring it. Example: width 60
        /// with text 20 wide gives f = 20; height 40 with text 14 high gives f2 = 13 + 1.5 = 14.5,
        /// so with x = 10 and y = 100 the text is drawn at (30, 114) after truncation.
        /// </summary>
        private void DrawKeyText(string text, Font font, Color color, int x, int y, int width, int height, HorizontalAlign hAlign, VerticalAlign vAlign)
        {
            // Null or empty text draws nothing, which covers codes that GetKeyText could not find.
            if (text != null && text.Length != 0)
            {
                SizeF sf = drawGraphics.MeasureString(text, font);
                float f = 0f;
                float f2 = 0f;
                // sp stays 0, so Right alignment is flush with the box edge and Bottom alignment
                // adds one pixel.
                int sp = 0;
                switch (hAlign)
                {
                    case HorizontalAlign.Left:
                        f = 0f;
                        break;
                    case HorizontalAlign.Center:
                        f = ((float)width - sf.Width) / 2f;
                        break;
                    case HorizontalAlign.Right:
                        f = width - sf.Width - sp;
                        break;
                    default:
                        f = 0f;
                        break;
                }
                // A vertical value not listed leaves f2 at 0, the same as Top.
                switch (vAlign)
                {
                    case VerticalAlign.Top:
                        f2 = 0f;
                        break;
                    case VerticalAlign.Middle:
                        f2 = ((float)height - sf.Height) / 2f + 1.5f;
                        break;
                    case VerticalAlign.Bottom:
                        f2 = (float)height - sf.Height + sp + 1f;
                        break;
                }

                SolidBrush sb = new SolidBrush(color);
                // Both coordinates are truncated toward zero to whole pixels before drawing.
                drawGraphics.DrawString(text, font, sb, (float)(int)((float)x + f), (float)(int)((float)y + f2));
                sb.Dispose();
            }
        }


        /// <summary>
        /// The per-key image is used first, then the common one; with neither, the key is not drawn
        /// and its caption is skipped too.
        /// </summary>
        private void DrawKey(KeyItem item, bool pressed)
        {
            if (pressed)
            {
                if (item.PressImage != null)
                {
                    DrawKeyImage(item.X2, item.Y2, item.PressImage);
                    if (keyTextVisible)
                    {
                        DrawKeyText(item.Text, keyTextFont, keyTextColor, item.X2 + keyTextLeftOffset, item.Y2 + keyTextTopOffset, item.PressImage.Width, item.PressImage.Height, HorizontalAlign.Center, VerticalAlign.Middle);
                    }
                }
                else if (keyDownImage != null)
                {
                    DrawKeyImage(item.X2, item.Y2, keyDownImage);
                    if (keyTextVisible)
                    {
                        DrawKeyText(item.Text, keyTextFont, keyTextColor, item.X2 + keyTextLeftOffset, item.Y2 + keyTextTopOffset, keyDownImage.Width, keyDownImage.Height, HorizontalAlign.Center, VerticalAlign.Middle);
                    }
                }
            }
            else
            {
                if (item.UpImage != null)
                {
                    DrawKeyImage(item.X2, item.Y2, item.UpImage);
                    if (keyTextVisible)
                    {
                        DrawKeyText(item.Text, keyTextFont, keyTextColor, item.X2 + keyTextLeftOffset, item.Y2 + keyTextTopOffset, item.UpImage.Width, item.UpImage.Height, HorizontalAlign.Center, VerticalAlign.Middle);
                    }
                }
                else if (keyUpImage != null)
                {
                    DrawKeyImage(item.X2, item.Y2, keyUpImage);

                    //이미지 파일 자체 Text 타입
                    if (keyTextVisible)
                    {
                        DrawKeyText(item.Text, keyTextFont, keyTextColor, item.X2 + keyTextLeftOffset, item.Y2 + keyTextTopOffset, keyUpImage.Width, keyUpImage.Height, HorizontalAlign.Center, VerticalAlign.Middle);
                    }
                }
            }
            // In KeyDesign mode the buffer is copied to the screen after each key, so the change
            // shows immediately without a full repaint.
            if (licenseResult == LicenseGuard.LoadResult.KeyDesign)
            {
                screenGraphics.DrawImage(this.bufferBitmap, 0, 0);
            }
        }

        #region 패널 아래에 그림을 그린다.
        /// <summary>
        /// 컨트롤의 위치로 Painting을 설정 합니다.
        /// </summary>
        private void PaintKeyPad()
        {

            // Offset of the keypad within the background image; the image is drawn at the negative
            // offset so only the part behind the keypad shows. Example: a keypad at Left 50, Top
            // 100 over a picture box at 10, 20 gives sourceX 40, sourceY 80, and the image is
            // drawn at (-40, -80).
            int sourceX = 0;
            int sourceY = 0;

            if (backPictureBox != null && backPictureBox.Image != null)
            {
                if (isInGroupBox == false)
                {
                    sourceY = this.Top - backPictureBox.Top;
                    sourceX = this.Left - backPictureBox.Left;
                }
                else
                {
                    //SmartGroupBox
                    if (groupBoxImageSet == false)
                    {
                        // Adds the group box's own position to the keypad's, since the keypad's
                        // Left and Top are relative to the group box.
                        sourceY = this.Top + this.Parent.Top;
                        sourceX = this.Left + this.Parent.Left;
                    }
                    else
                    {
                        // With an image set, the keypad's position inside the group box is used as
                        // it is.
                        sourceY = this.Top;
                        sourceX = this.Left;
                    }
                }

                Rectangle srcRec = new Rectangle(0, 0, backPictureBox.Image.Width, backPictureBox.Image.Height);
                Rectangle destRec = new Rectangle(-sourceX, -sourceY, backPictureBox.Image.Width, backPictureBox.Image.Height);

                drawGraphics.DrawImage(backPictureBox.Image, destRec, srcRec, GraphicsUnit.Pixel);
            }
            else
                drawGraphics.Clear(BackColor);


            //임의의 이미지 첨부
            if (keyPadBackImage != null)
            {
                // Overlay drawn with its top-left pixel colour transparent, over the background
                // and under the keys.
                ImageAttributes imgAttr = CreateTransparentAttributes(0, 0, keyPadBackImage);
                Rectangle destRec = new Rectangle(0, 0, keyPadBackImage.Width, keyPadBackImage.Height);

                drawGraphics.DrawImage(keyPadBackImage, destRec,
                    0, 0, keyPadBackImage.Width, keyPadBackImage.Height,
                    GraphicsUnit.Pixel, imgAttr);
                imgAttr.Dispose();
            }



            // Keys are drawn only in KeyDesign mode, and the finished buffer is then copied to the
            // screen in one step.
            if (licenseResult == LicenseGuard.LoadResult.KeyDesign)
            {
                DrawKeys(currentLayer);
                screenGraphics.DrawImage(this.bufferBitmap, 0, 0);
            }
            else
            {
                // Other modes draw only this caption; the using blocks dispose the font and brush.
                using (Font textFont = new Font(this.Font.Name, 8f, FontStyle.Regular))
                using (SolidBrush textBrush = new SolidBrush(Color.Navy))
                    drawGraphics.DrawString("SmartKeyPad Form Designer mode", textFont, textBrush, 3, 3);
            }
        }

        #endregion

        #region  멤버변수

        /// <summary>
        /// Scratch KeyItem that SetKeyInfoAdd fills and copies into keyItems on each Add, so its
        /// fields persist between calls.
        /// </summary>
        private KeyItem keyTemplate;

        /// <summary>
        /// Registered keys in insertion order; ProcessKeyAt takes the first match, so for
        /// overlapping keys on one layer the earlier one wins.
        /// </summary>
        private List<KeyItem> keyItems;

        #endregion

        #region LayerChange
        /// <summary>
        /// 의 사 키 패 드 의 표 시 판 넬 레 이 어 를 변 경 시 킨 다 .
        /// </summary>
        /// <param name="iLayer">Layer</param>
        public void LayerChange(int iLayer)
        {
            // Changing the layer switches which keys respond to taps, and the repaint replaces the
            // keys already drawn.
            currentLayer = iLayer;
            base.Invalidate();
        }

        #endregion

        #region IsInKey

        /// <summary>
        /// Hit-tests point (x, y) against keys on the current layer and acts only on the first hit.
        /// A press draws the pressed image and raises OnKeyButtonDown; a release draws the up
        /// image, sends the key through KeyInput, then raises OnKeyButtonUp. Down and up are tested
        /// separately, so the key under the release point is the one sent.
        /// </summary>
        private void ProcessKeyAt(int x, int y, bool pressed)
        {
            foreach (KeyItem item in this.keyItems)
            {
                if (item.Layer != currentLayer)
                {
                    continue;
                }
                // The hit area is the key's UpImage size, else the common up image's; a key with
                // neither can never be hit.
                if (item.UpImage != null)
                {
                    if (this.IsInRect(x, y, item.X2, item.Y2, item.UpImage.Width, item.UpImage.Height) != true)
                    {
                        continue;
                    }
                }
                else if (this.keyUpImage == null || this.IsInRect(x, y, item.X2, item.Y2, this.keyUpImage.Width, this.keyUpImage.Height) != true)
                {
                    continue;
                }

                this.DrawKey(item, pressed);

                //SmartKeyPad Static 공통 키 입력에 사용된다.
                if (!pressed)
                    KeyInput(item.Code);

                if (pressed)
                {
                    if (this.OnKeyButtonDown != null)
                    {
                        this.OnKeyButtonDown(item.Text, currentLayer, targetInput);
                    }
                }
                else if (this.OnKeyButtonUp != null)
                {
                    this.OnKeyButtonUp(item.Text, currentLayer, targetInput);
                }
                // Returning after the first hit keeps a tap from triggering keys stacked under it.
                return;
            }
        }

        #endregion

        #region MouseDown

        /// <summary>
        /// 마 우 스 다 운 로 의 사 키 패 드 출 력 !
        /// </summary> 
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Key handling runs before the base raises MouseDown, so OnKeyButtonDown handlers fire
            // first.
            this.ProcessKeyAt(e.X, e.Y, true);
            base.OnMouseDown(e);
        }

        #endregion

        #region MouseUp

        /// <summary>
        /// 마 우 스 업 으 로 의 사 키 패 드 출 력 !
        /// </summary> 
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // On release, the keystroke is sent and OnKeyButtonUp raised before the base MouseUp
            // event.
            this.ProcessKeyAt(e.X, e.Y, false);
            base.OnMouseUp(e);
        }

        #endregion
        #endregion

        #region Nested Type Definitions

        /// <summary>
        /// Describes how one KeyCode is shown and sent; SendKeyCode reads ShiftRequired and Kind
        /// only when IsPlainText is false.
        /// </summary>
        private struct KeyMapping
        {
            public KeyCode Code;

            /// <summary>
            /// Caption given to keys that are added without explicit text.
            /// </summary>
            public string DisplayText;

            /// <summary>
            /// String handed to SendKey: a single character, or a name that SendKey matches such as
            /// Shift, Enter, BS or 한/영.
            /// </summary>
            public string SendText;

            /// <summary>
            /// Shift state that SendKeyCode sets up before sending.
            /// </summary>
            public bool ShiftRequired;

            /// <summary>
            /// English forces Hangul mode off and Korean forces it on; other kinds leave it
            /// unchanged.
            /// </summary>
            public KeyKind Kind;

            /// <summary>
            /// When true, Shift and Hangul state are left untouched and SendText is sent as it is.
            /// </summary>
            public bool IsPlainText;

            public KeyMapping(KeyCode code, string displayText, string sendText, bool shiftRequired, KeyKind kind, bool isPlainText)
            {
                this.Code = code;

                this.DisplayText = displayText;

                this.SendText = sendText;

                this.ShiftRequired = shiftRequired;

                this.Kind = kind;

                this.IsPlainText = isPlainText;
            }
        }

        /// <summary>
        /// One registered key: X2 and Y2 are its left and top in control coordinates, used for both
        /// drawing and hit-testing.
        /// </summary>
        private struct KeyItem
        {
            public int X2;
            public int Y2;
            /// <summary>
            /// Optional per-key images; a null image falls back to the common image for drawing,
            /// and for UpImage also for hit-testing.
            /// </summary>
            public Image PressImage;
            public Image UpImage;
            /// <summary>
            /// Caption drawn on the key and passed to the key button events.
            /// </summary>
            public string Text;
            /// <summary>
            /// Layer the key belongs to; only keys on currentLayer are hit-tested.
            /// </summary>
            public int Layer;
            /// <summary>
            /// Code sent through KeyInput when the key is released.
            /// </summary>
            public KeyCode Code;
        }
        #endregion
    }
}
