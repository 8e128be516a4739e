/*
 * Paints a full 13×5 keyboard or a 4×4 numeric pad and turns taps into synthetic keystrokes for a
 * chosen target control. Drawing uses two Graphics objects made by CreateGraphics. foregfx paints
 * the background. backgfx paints key frames, skin images and labels, through coredll.dll GDI calls
 * when ExtractComponents reports WindowsCE and through gdi32/user32 twins otherwise. A tap flows
 * OnMouseDown → GetXYfromPoint → ProcessKeyPress(x,y) → ProcessKeyPress(string), which sends
 * keybd_event down/up pairs, and OnMouseUp redraws the key released. CapsLock, Shift and the
 * keyboard-type bookkeeping are static, so every instance shares them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Licensing;

namespace CalnoRix
{
	/// <summary> 소프트 키패드를 구현한 클래스
	/// </summary>
	public class SmartKeyboard : System.Windows.Forms.Control
	{	
		#region Constants-Windows API

		// constants
		public const byte VK_BACK    = 0x08;
		public const byte VK_TAB     = 0x09;
		public const byte VK_RETURN  = 0x0D;
		public const byte VK_CONTROL = 0x11;
		public const byte VK_LCONTROL  = 0xA2;
		public const byte VK_ESCAPE  = 0x1B;
		public const byte VK_ALT     = 0x12;
		public const byte VK_LMENU  = 0xA4;
		public const byte VK_CAPITAL = 0x14;
		public const byte VK_END     = 0x23;
		public const byte VK_LEFT    = 0x25;
		public const byte VK_UP      = 0x26;
		public const byte VK_RIGHT   = 0x27;
		public const byte VK_DOWN    = 0x28;
		public const byte VK_OEM_1   = 0xBA;
		public const byte VK_OEM_PLUS = 0xBB;
		public const byte VK_OEM_COMMA = 0xBC;
		public const byte VK_OEM_MINUS = 0xBD;
		public const byte VK_OEM_PERIOD = 0xBE;
		public const byte VK_OEM_2     = 0xBF;
		public const byte VK_OEM_3     = 0xC0;
		public const byte VK_OEM_4     = 0xDB;
		public const byte VK_OEM_5     = 0xDC;
		public const byte VK_OEM_6	  = 0xDD;
		public const byte VK_OEM_7     = 0xDE;
		/// <summary>
		/// Every path that flips CapsLock also sends one VK_HANGUL down/up pair. For the on-screen
		/// cell (2,4), GetXYfromPoint flips the flag, and that cell's entry DecodeString(404) then
		/// reaches the VK_HANGUL branch of ProcessKeyPress(string).
		/// </summary>
		public const byte VK_HANGUL    = 0x15;
		/// <summary>
		/// Pressed without KEYEVENTF_KEYUP while Shift is true and released when it turns false, so
		/// the left shift stays held between taps. Every call passes 69 as the scan code.
		/// </summary>
		public const byte VK_LSHIFT    = 0xA0;

		/// <summary>
		/// Flag for keybd_event. Without it the call is a key-down, so every ordinary key is sent
		/// as a down call followed by a call carrying this flag.
		/// </summary>
		public const int KEYEVENTF_KEYUP = 0x0002;

		#endregion
		
		#region Components

		/// <summary>
		/// Dispose frees only this container. It stays null unless something adds to it, and
		/// Dispose checks for that.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion
		
		#region Member(s)

		/// <summary>
		/// Stays Desktop if ExtractComponents throws in the constructor. Every platform branch in
		/// the class tests for WindowsCE only, so any other result takes the desktop GDI path and
		/// ignores touch input.
		/// </summary>
		private LicenseGuard.LicenseChecker.ExtractResult m_OS = LicenseGuard.LicenseChecker.ExtractResult.Desktop;
		/// <summary>
		/// One row per STANDARD theme (STANDARD1 is row 0, STANDARD8 is row 7). setup() reads the
		/// seven columns in order as BackColor, FontColor, PressFontColor, KeyFillColor,
		/// PressKeyFillColor, KeyOutLineColor and PressKeyOutLineColor.
		/// </summary>
		private readonly Color[ , ] color_set = new Color[8, 7]{
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(0, 255, 255), Color.FromArgb(0, 51, 102), Color.FromArgb(0, 51, 101), Color.FromArgb(0, 102, 204), Color.FromArgb(0, 102, 255), Color.FromArgb(0, 0, 51) },	// DarkBlue
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(0, 39, 0), Color.FromArgb(51, 153, 51), Color.FromArgb(102, 153, 0), Color.FromArgb(153, 204, 0), Color.FromArgb(0, 51, 0), Color.FromArgb(251, 201, 147) }, // SeaGreen
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(255, 244, 238), Color.FromArgb(128, 128, 128), Color.FromArgb(112, 128, 144), Color.FromArgb(176, 196, 221), Color.FromArgb(106, 106, 106), Color.FromArgb(70, 130, 180) }, // SlateGray
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(139, 69, 18), Color.FromArgb(245, 194, 53), Color.FromArgb(204, 153, 51), Color.FromArgb(204, 153, 0), Color.FromArgb(204, 102, 0), Color.FromArgb(255, 153, 102)},// SaddleBrown
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(153, 255, 255), Color.FromArgb(0, 153, 153), Color.FromArgb(51, 153, 153), Color.FromArgb(153, 204, 204), Color.FromArgb(51, 102, 102), Color.FromArgb(102, 153, 153)},// Teal
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(102, 51, 0), Color.FromArgb(153, 102, 51), Color.FromArgb(204, 102, 51), Color.FromArgb(255, 153, 102), Color.FromArgb(102, 51, 51), Color.FromArgb(153, 102, 102)},// Brown
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(255, 255, 255), Color.FromArgb(55, 55, 55), Color.FromArgb(102, 102, 102), Color.FromArgb(179, 179, 179), Color.FromArgb(0, 0, 0), Color.FromArgb(73, 73, 73)},// Black
		                                                     {Color.FromArgb(198, 195, 198), Color.FromArgb(255, 255, 255), Color.FromArgb(37, 37, 37), Color.FromArgb(51, 51, 51), Color.FromArgb(146, 146, 146), Color.FromArgb(157, 157, 157), Color.FromArgb(41, 41, 41)} // Reverse
		};
		/// <summary>
		/// Layer drawn when neither CapsLock nor Shift is set, and the table whose entry is sent
		/// whenever Shift is off. All key tables are indexed [row, column], that is [y, x]. Cells
		/// holding DecodeString(368) are never drawn. A DecodeString(354) cell is drawn two cells
		/// wide and a DecodeString(416) cell four cells wide, covering the filler cells to its
		/// right.
		/// </summary>
		private readonly string[ , ] str_key_set = new string[5, 13]  {
			{ProtectedAssembly.DecodeString(48),ProtectedAssembly.DecodeString(460),ProtectedAssembly.DecodeString(466),ProtectedAssembly.DecodeString(472),ProtectedAssembly.DecodeString(478),ProtectedAssembly.DecodeString(484),ProtectedAssembly.DecodeString(490),ProtectedAssembly.DecodeString(496),ProtectedAssembly.DecodeString(502),ProtectedAssembly.DecodeString(508),ProtectedAssembly.DecodeString(514),ProtectedAssembly.DecodeString(520),ProtectedAssembly.DecodeString(120)},
			{ProtectedAssembly.DecodeString(128),ProtectedAssembly.DecodeString(526),ProtectedAssembly.DecodeString(532),ProtectedAssembly.DecodeString(538),ProtectedAssembly.DecodeString(544),ProtectedAssembly.DecodeString(550),ProtectedAssembly.DecodeString(556),ProtectedAssembly.DecodeString(562),ProtectedAssembly.DecodeString(568),ProtectedAssembly.DecodeString(574),ProtectedAssembly.DecodeString(580),ProtectedAssembly.DecodeString(586),ProtectedAssembly.DecodeString(592)},
			{ProtectedAssembly.DecodeString(210),ProtectedAssembly.DecodeString(598),ProtectedAssembly.DecodeString(604),ProtectedAssembly.DecodeString(610),ProtectedAssembly.DecodeString(616),ProtectedAssembly.DecodeString(622),ProtectedAssembly.DecodeString(628),ProtectedAssembly.DecodeString(634),ProtectedAssembly.DecodeString(640),ProtectedAssembly.DecodeString(646),ProtectedAssembly.DecodeString(652),ProtectedAssembly.DecodeString(658),ProtectedAssembly.DecodeString(664)},
			{ProtectedAssembly.DecodeString(286),ProtectedAssembly.DecodeString(670),ProtectedAssembly.DecodeString(676),ProtectedAssembly.DecodeString(682),ProtectedAssembly.DecodeString(688),ProtectedAssembly.DecodeString(694),ProtectedAssembly.DecodeString(700),ProtectedAssembly.DecodeString(706),ProtectedAssembly.DecodeString(712),ProtectedAssembly.DecodeString(718),ProtectedAssembly.DecodeString(724),ProtectedAssembly.DecodeString(354),ProtectedAssembly.DecodeString(368)},
			{ProtectedAssembly.DecodeString(382),ProtectedAssembly.DecodeString(394),ProtectedAssembly.DecodeString(404),ProtectedAssembly.DecodeString(730),ProtectedAssembly.DecodeString(416),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(736),ProtectedAssembly.DecodeString(428),ProtectedAssembly.DecodeString(436),ProtectedAssembly.DecodeString(444),ProtectedAssembly.DecodeString(452)}
		};	
		/// <summary>
		/// Drawn only when CapsLock and Shift are both set. ProcessKeyPress never reads it, so
		/// these labels change only what is shown, not what is sent.
		/// </summary>
		private readonly string[ , ] str_key_set_Comma = new string[5, 13]  {
			{ProtectedAssembly.DecodeString(48),ProtectedAssembly.DecodeString(54),ProtectedAssembly.DecodeString(60),ProtectedAssembly.DecodeString(66),ProtectedAssembly.DecodeString(72),ProtectedAssembly.DecodeString(78),ProtectedAssembly.DecodeString(84),ProtectedAssembly.DecodeString(90),ProtectedAssembly.DecodeString(96),ProtectedAssembly.DecodeString(102),ProtectedAssembly.DecodeString(108),ProtectedAssembly.DecodeString(114),ProtectedAssembly.DecodeString(120)},
			{ProtectedAssembly.DecodeString(128),ProtectedAssembly.DecodeString(904),ProtectedAssembly.DecodeString(910),ProtectedAssembly.DecodeString(916),ProtectedAssembly.DecodeString(922),ProtectedAssembly.DecodeString(928),ProtectedAssembly.DecodeString(772),ProtectedAssembly.DecodeString(778),ProtectedAssembly.DecodeString(784),ProtectedAssembly.DecodeString(934),ProtectedAssembly.DecodeString(940),ProtectedAssembly.DecodeString(198),ProtectedAssembly.DecodeString(204)},
			{ProtectedAssembly.DecodeString(210),ProtectedAssembly.DecodeString(802),ProtectedAssembly.DecodeString(808),ProtectedAssembly.DecodeString(814),ProtectedAssembly.DecodeString(820),ProtectedAssembly.DecodeString(826),ProtectedAssembly.DecodeString(832),ProtectedAssembly.DecodeString(838),ProtectedAssembly.DecodeString(844),ProtectedAssembly.DecodeString(850),ProtectedAssembly.DecodeString(8),ProtectedAssembly.DecodeString(274),ProtectedAssembly.DecodeString(280)},
			{ProtectedAssembly.DecodeString(286),ProtectedAssembly.DecodeString(856),ProtectedAssembly.DecodeString(862),ProtectedAssembly.DecodeString(868),ProtectedAssembly.DecodeString(874),ProtectedAssembly.DecodeString(880),ProtectedAssembly.DecodeString(886),ProtectedAssembly.DecodeString(892),ProtectedAssembly.DecodeString(336),ProtectedAssembly.DecodeString(342),ProtectedAssembly.DecodeString(348),ProtectedAssembly.DecodeString(354),ProtectedAssembly.DecodeString(368)},
			{ProtectedAssembly.DecodeString(382),ProtectedAssembly.DecodeString(394),ProtectedAssembly.DecodeString(898),ProtectedAssembly.DecodeString(410),ProtectedAssembly.DecodeString(416),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(422),ProtectedAssembly.DecodeString(428),ProtectedAssembly.DecodeString(436),ProtectedAssembly.DecodeString(444),ProtectedAssembly.DecodeString(452)}
		};
		/// <summary>
		/// Drawn when only Shift is set, and read by ProcessKeyPress whenever Shift is set,
		/// whatever CapsLock is. Its row 0 entries DecodeString(54) to DecodeString(114) are turned
		/// back into the str_key_set row 0 entries of the same column before sending.
		/// </summary>
		private readonly string[ , ] str_eng_key_set_Comma = new string[5, 13]  {
			{ProtectedAssembly.DecodeString(48),ProtectedAssembly.DecodeString(54),ProtectedAssembly.DecodeString(60),ProtectedAssembly.DecodeString(66),ProtectedAssembly.DecodeString(72),ProtectedAssembly.DecodeString(78),ProtectedAssembly.DecodeString(84),ProtectedAssembly.DecodeString(90),ProtectedAssembly.DecodeString(96),ProtectedAssembly.DecodeString(102),ProtectedAssembly.DecodeString(108),ProtectedAssembly.DecodeString(114),ProtectedAssembly.DecodeString(120)},
			{ProtectedAssembly.DecodeString(128),ProtectedAssembly.DecodeString(138),ProtectedAssembly.DecodeString(144),ProtectedAssembly.DecodeString(150),ProtectedAssembly.DecodeString(156),ProtectedAssembly.DecodeString(162),ProtectedAssembly.DecodeString(168),ProtectedAssembly.DecodeString(174),ProtectedAssembly.DecodeString(180),ProtectedAssembly.DecodeString(186),ProtectedAssembly.DecodeString(192),ProtectedAssembly.DecodeString(198),ProtectedAssembly.DecodeString(204)},
			{ProtectedAssembly.DecodeString(210),ProtectedAssembly.DecodeString(220),ProtectedAssembly.DecodeString(226),ProtectedAssembly.DecodeString(232),ProtectedAssembly.DecodeString(238),ProtectedAssembly.DecodeString(244),ProtectedAssembly.DecodeString(250),ProtectedAssembly.DecodeString(256),ProtectedAssembly.DecodeString(262),ProtectedAssembly.DecodeString(268),ProtectedAssembly.DecodeString(8),ProtectedAssembly.DecodeString(274),ProtectedAssembly.DecodeString(280)},
			{ProtectedAssembly.DecodeString(286),ProtectedAssembly.DecodeString(300),ProtectedAssembly.DecodeString(48),ProtectedAssembly.DecodeString(306),ProtectedAssembly.DecodeString(312),ProtectedAssembly.DecodeString(318),ProtectedAssembly.DecodeString(324),ProtectedAssembly.DecodeString(330),ProtectedAssembly.DecodeString(336),ProtectedAssembly.DecodeString(342),ProtectedAssembly.DecodeString(348),ProtectedAssembly.DecodeString(354),ProtectedAssembly.DecodeString(368)},
			{ProtectedAssembly.DecodeString(382),ProtectedAssembly.DecodeString(394),ProtectedAssembly.DecodeString(404),ProtectedAssembly.DecodeString(410),ProtectedAssembly.DecodeString(416),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(422),ProtectedAssembly.DecodeString(428),ProtectedAssembly.DecodeString(436),ProtectedAssembly.DecodeString(444),ProtectedAssembly.DecodeString(452)}
		};
		/// <summary>
		/// Drawn when CapsLock is set and Shift is not. It is display-only, like str_key_set_Comma.
		/// </summary>
		private readonly string[  , ] str_hangul_key_set_Comma = new string[5, 13]  {
			{ProtectedAssembly.DecodeString(48),ProtectedAssembly.DecodeString(460),ProtectedAssembly.DecodeString(466),ProtectedAssembly.DecodeString(472),ProtectedAssembly.DecodeString(478),ProtectedAssembly.DecodeString(484),ProtectedAssembly.DecodeString(490),ProtectedAssembly.DecodeString(496),ProtectedAssembly.DecodeString(502),ProtectedAssembly.DecodeString(508),ProtectedAssembly.DecodeString(514),ProtectedAssembly.DecodeString(114),ProtectedAssembly.DecodeString(120)},
			{ProtectedAssembly.DecodeString(128),ProtectedAssembly.DecodeString(742),ProtectedAssembly.DecodeString(748),ProtectedAssembly.DecodeString(754),ProtectedAssembly.DecodeString(760),ProtectedAssembly.DecodeString(766),ProtectedAssembly.DecodeString(772),ProtectedAssembly.DecodeString(778),ProtectedAssembly.DecodeString(784),ProtectedAssembly.DecodeString(790),ProtectedAssembly.DecodeString(796),ProtectedAssembly.DecodeString(586),ProtectedAssembly.DecodeString(592)},
			{ProtectedAssembly.DecodeString(210),ProtectedAssembly.DecodeString(802),ProtectedAssembly.DecodeString(808),ProtectedAssembly.DecodeString(814),ProtectedAssembly.DecodeString(820),ProtectedAssembly.DecodeString(826),ProtectedAssembly.DecodeString(832),ProtectedAssembly.DecodeString(838),ProtectedAssembly.DecodeString(844),ProtectedAssembly.DecodeString(850),ProtectedAssembly.DecodeString(652),ProtectedAssembly.DecodeString(658),ProtectedAssembly.DecodeString(664)},
			{ProtectedAssembly.DecodeString(286),ProtectedAssembly.DecodeString(856),ProtectedAssembly.DecodeString(862),ProtectedAssembly.DecodeString(868),ProtectedAssembly.DecodeString(874),ProtectedAssembly.DecodeString(880),ProtectedAssembly.DecodeString(886),ProtectedAssembly.DecodeString(892),ProtectedAssembly.DecodeString(712),ProtectedAssembly.DecodeString(718),ProtectedAssembly.DecodeString(724),ProtectedAssembly.DecodeString(354),ProtectedAssembly.DecodeString(368)},
			{ProtectedAssembly.DecodeString(382),ProtectedAssembly.DecodeString(394),ProtectedAssembly.DecodeString(898),ProtectedAssembly.DecodeString(730),ProtectedAssembly.DecodeString(416),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(368),ProtectedAssembly.DecodeString(736),ProtectedAssembly.DecodeString(428),ProtectedAssembly.DecodeString(436),ProtectedAssembly.DecodeString(444),ProtectedAssembly.DecodeString(452)}
		};
		/// <summary>
		/// Numeric pad, 4×4. Cell [0,3] is the close cell, holding the same entry DecodeString(48)
		/// as cell [0,0] of the full layout. The wide DecodeString(354) key sits at [3,2] and
		/// covers the filler at [3,3], which OnMouseDown folds back to column 2.
		/// </summary>
		private readonly string[ , ] eng_numeric_key_set = new string[,] {
			{ProtectedAssembly.DecodeString(460),ProtectedAssembly.DecodeString(466),ProtectedAssembly.DecodeString(472),ProtectedAssembly.DecodeString(48)},
			{ProtectedAssembly.DecodeString(478),ProtectedAssembly.DecodeString(484),ProtectedAssembly.DecodeString(490),ProtectedAssembly.DecodeString(520)},
			{ProtectedAssembly.DecodeString(496),ProtectedAssembly.DecodeString(502),ProtectedAssembly.DecodeString(508),ProtectedAssembly.DecodeString(120)},
			{ProtectedAssembly.DecodeString(718),ProtectedAssembly.DecodeString(514),ProtectedAssembly.DecodeString(354),ProtectedAssembly.DecodeString(368)}
		};
		/// <summary>
		/// Offsets of the key grid from the control's top-left corner. They enter every size and
		/// hit-test formula, so drawing and hit-testing stay in step only while all of them use the
		/// same values.
		/// </summary>
		private int nLeftMargin = 5; 
		private int nTopMargin = 5;
		/// <summary>
		/// Both are made by CreateGraphics and draw straight onto the control. foregfx only paints
		/// the background and backgfx paints keys. On Windows CE they are created once in the
		/// constructor; on the desktop OnPaint makes them anew on each paint.
		/// </summary>
		private Graphics backgfx, foregfx;
		/// <summary>
		/// What the desktop draws into until the first paint. Held here, because a Graphics does
		/// not keep its image alive: a collected image would leave it drawing into freed memory.
		/// </summary>
		private static readonly Bitmap offscreen = new Bitmap(1, 1);
		private Image imgBack;
		/// <summary>
		/// True only after SetBackimage received a non-null image. OnPaintBackgroundImage draws
		/// imgBack only while this is set.
		/// </summary>
		private bool bBackImageAbled;
		private Color KeyOutLine_;
		private Color FillColor_;
		private Color FontColor_;
		private string strKeyFontName;
		private Color PressKeyOutLine_;
		private Color PressFillColor_;
		private Color PressFontColor_;
		/// <summary>
		/// Pen width passed to CreatePen in drawKeyFrame. Skin themes ignore it.
		/// </summary>
		private int OutLineWidth_;
		/// <summary>
		/// Cell chosen at mouse-down after OnMouseDown's remapping of wide keys. OnMouseUp reads it
		/// to redraw the same key released and to detect the close cell.
		/// </summary>
		private int touchX;
		private int touchY;
		/// <summary>
		/// Static and shared by all instances. When true, showKeyboard and drawKeyPress draw the
		/// Hangul-labelled layers. It does not change which table ProcessKeyPress(x,y) sends from.
		/// </summary>
		private static bool CapsLock = false;
		/// <summary>
		/// Static like CapsLock. Toggled by cell (0,3), and it picks both the drawn layer and the
		/// table a value is sent from.
		/// </summary>
		private static bool Shift;
		/// <summary>
		/// Latches for the ALT and CTRL keys. While true, the matching virtual key is being held
		/// down. ProcessKeyPress(string) releases them after the next other key, and Visible=false
		/// and Hide release them too.
		/// </summary>
		private bool AltOn;
		private bool ControlOn;
		/// <summary>
		/// When true, taps on cells (0,4) and (1,4) of the full layout are dropped before any
		/// drawing or sending.
		/// </summary>
		private bool ControlDisable;
		private bool TABDisable;
		private KEYBOARDTYPES Keyboard_Type;

		/// <summary>
		/// Control that receives the keystrokes. With null, ProcessKeyPress(string) does nothing,
		/// though keys are still drawn pressed.
		/// </summary>
		private Control target;
		/// <summary>
		/// Off-screen, invisible proxy TextBox. Non-TextBox targets get focus routed here, and its
		/// text is copied into target.Text after each key.
		/// </summary>
		private TextBox objLabel;

		/// <summary>
		/// True when the target is a TextBox and takes focus directly; false when the proxy
		/// objLabel stands in for it.
		/// </summary>
		private bool boolShow;
		/// <summary>
		/// Designer-only minimize state. While set on the desktop, OnPaint draws a 16×11 icon and
		/// OnResize skips its clamping.
		/// </summary>
		private bool bDesignMinimize;
		/// <summary>
		/// One-shot flag so OnPaint changes the size only once after each DesignMinimize change.
		/// The DesignMinimize setter clears it.
		/// </summary>
		private bool bLittleShow;
		/// <summary>
		/// Size saved by DesignMinimize when minimizing starts, and restored by OnPaint when it is
		/// turned off.
		/// </summary>
		private int itempwid;
		private int itemphei;
		private bool bRoundedCorners;

		private KEYBOARDTHEMESTYLE keyboard_theme;

		/// <summary>
		/// When subscribed, releasing the close cell raises this with a null sender instead of
		/// hiding the control.
		/// </summary>
		public event System.EventHandler OnXKeyClick;		
		/// <summary>
		/// Raised with a null sender after CapsLock flips through cell (2,4) or HanYoungKeyToggle.
		/// </summary>
		public event System.EventHandler OnHanYoungKeyChange;
		
		/// <summary>
		/// Backs HanYoungKeyDisable. When true, a tap on cell (2,4) is ignored completely and
		/// HanYoungKeyToggle returns false without acting.
		/// </summary>
		private bool bHanYoungKey;	

		/// <summary>
		/// Static copies of CapsLock and Shift taken by checkStatus when numeric use begins, and
		/// restored when the full layout is used again.
		/// </summary>
		private static bool s_CapsLock;
		private static bool s_Shift;
		/// <summary>
		/// Static record of the keyboard type checkStatus last saw. checkStatus compares
		/// newKeyboardType with it to detect a switch between layouts.
		/// </summary>
		private static KEYBOARDTYPES lastKeyboardType;
		private static KEYBOARDTYPES newKeyboardType;

		/// <summary>
		/// Raised from the proxy's KeyPress with the target as sender, so handlers see the real
		/// target rather than objLabel.
		/// </summary>
		public event KeyPressEventHandler OnLabelKeyPress;	

		/// <summary>
		/// True when the last mouse-down hit a key. OnMouseUp uses it so that only a real hit gets
		/// a release redraw and close-cell handling.
		/// </summary>
		private bool EngKeyPress;
		/// <summary>
		/// When false, drawKey swaps the labels of the two DecodeString(898) and DecodeString(404)
		/// keys for DecodeString(250) and DecodeString(150). Only the drawing changes; what is sent
		/// does not.
		/// </summary>
		private bool boolHangul = true;
		/// <summary>
		/// Previous DesignMinimize value. OnPaint compares it with bDesignMinimize to notice that
		/// minimizing was just turned off.
		/// </summary>
		private bool bDesignChanged;

		/// <summary>
		/// Skin images. Set 1 is for square keys, set 2 for the wide DecodeString(354) key and set
		/// 3 for other non-square keys. Each "up" image is drawn when released and each "press"
		/// image when pressed.
		/// </summary>
		private Image KeyUpImage1_;
		private Image KeyPressImage1_;
		private Image KeyUpImage2_;
		private Image KeyPressImage2_;
		private Image KeyUpImage3_;
		private Image KeyPressImage3_;

		/// <summary>
		/// Colour-key for each skin image, read from its top-left pixel by the image setters.
		/// drawKey passes it to SetColorKey so that colour is left undrawn.
		/// </summary>
		private Color cTransparent1u;
		private Color cTransparent2u;
		private Color cTransparent3u;
		private Color cTransparent1p;
		private Color cTransparent2p;
		private Color cTransparent3p;

		/// <summary>
		/// Bitmap copies made only so GetPixel(0,0) can be read. Drawing uses the original Image
		/// fields.
		/// </summary>
		private Bitmap bmp1u;
		private Bitmap bmp1p;
		private Bitmap bmp2u;
		private Bitmap bmp2p;
		private Bitmap bmp3u;
		private Bitmap bmp3p;

		#endregion
		
		#region Desinger Generated Code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only the components container is released here; the Graphics objects and images are
			// not touched.
			if( disposing ) {
				if ( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sets the default lite-theme colours through the public properties, so each assignment
		/// also calls Invalidate. The constructor calls it after m_OS is known.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// SmartKeyboard
			// 
			this.ResumeLayout(false);
			
			this.FontColor = System.Drawing.Color.FromArgb(255,255,192);
			this.KeyFillColor = System.Drawing.Color.Black;
			this.KeyOutLineColor = System.Drawing.Color.FromArgb(192,255,192);
			this.KeyOutLineWidth = 1;
			this.PressFontColor = System.Drawing.Color.Olive;
			this.PressKeyFillColor = System.Drawing.Color.FromArgb(224,224,224);
			this.PressKeyOutLineColor = System.Drawing.Color.Green;
		}
		
		#endregion
		
		#region External API Declarations

		/// <summary>
		/// coredll.dll entry points used when m_OS is WindowsCE. The _Designed declarations below
		/// bind the same GDI calls from gdi32/user32 for every other m_OS value, and drawKeyFrame
		/// picks between the two sets.
		/// </summary>
		[ DllImportAttribute( "coredll.dll", EntryPoint="Rectangle" ) ]
		static extern UInt32 Rectangle_( IntPtr hDC, int iLeft, int iTop, int iRight, int iBottom );
		
		[ DllImportAttribute( "coredll.dll", EntryPoint="RoundRect" ) ]
		static extern bool RoundRect_( IntPtr hDC, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse );
  
		[ DllImportAttribute( "coredll.dll", EntryPoint="CreatePen" ) ]
		static extern IntPtr CreatePen_(int nPenStyle, int nWidth, UInt32 nColor);
		[ DllImportAttribute( "coredll.dll", EntryPoint="CreateSolidBrush",SetLastError=true ) ]
		static extern IntPtr CreateSolidBrush_(UInt32 color);
		[ DllImportAttribute( "coredll.dll", EntryPoint="SelectObject",SetLastError=true ) ]
		static extern IntPtr SelectObject_(IntPtr hdc,IntPtr hgdiobj);
		[ DllImportAttribute( "coredll.dll", EntryPoint="DeleteObject" ) ]
		static extern bool DeleteObject_(IntPtr hObject);
		[DllImport("coredll.dll", EntryPoint="GetStockObject")]
		static extern IntPtr GetStockObject( int nIndex);

		[ DllImportAttribute( "coredll.dll", EntryPoint="CreateFontIndirect" )]
		public static extern IntPtr CreateFontIndirect( [In, MarshalAs(UnmanagedType.LPStruct)] LOGFONT lplf );

		[ DllImportAttribute( "coredll.dll", EntryPoint="SetTextColor" )]
		static extern uint SetTextColor(IntPtr hdc, uint crColor);
		[ DllImportAttribute( "coredll.dll", EntryPoint="DrawText" )]
		static extern int DrawText(IntPtr hdc, string lpStr, int nCount,ref NativeRect rt,uint mFormat);
		[ DllImportAttribute( "coredll.dll", EntryPoint="SetBkMode",SetLastError=true ) ]
		static extern int SetBkMode(IntPtr hdc, int iMode);

		[DllImport("coredll.dll", EntryPoint="BitBlt")]
		static extern bool BitBlt(IntPtr hDestDC,int x,int y,int nWidth,int nHeight,IntPtr hSrcDC, int xSrc,int ySrc, uint n_Operation);
		
		[DllImport("coredll.dll", EntryPoint="TransparentImage",SetLastError=true)]
		static extern bool TransparentImage(IntPtr hdcDest, int left,int top,int nWidth,int nHeight, 
		                                      IntPtr hdcSrc,int left1,int top1,int nWidth1,int nHeight1,
		                                      uint n_Transparent);
		
		[DllImport("coredll.dll",EntryPoint="Polygon")]
		static extern bool Polygon(IntPtr _hdc, POINT[] points, int count);
		
		// desktop
		[ DllImportAttribute( "gdi32.dll", EntryPoint="Rectangle" ) ]
		static extern UInt32 Rectangle_Designed(IntPtr hDC, int iLeft, int iTop, int iRight, int iBottom );
		[ DllImportAttribute( "gdi32.dll", EntryPoint="RoundRect" ) ]
		static extern bool RoundRect_Designed(IntPtr hDC, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse );
		[ DllImportAttribute( "gdi32.dll", EntryPoint="CreatePen" ) ]
		static extern IntPtr CreatePen_Designed(int nPenStyle, int nWidth, UInt32 nColor);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="CreateSolidBrush" ) ]
		static extern IntPtr CreateSolidBrush_Designed(UInt32 color);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="SelectObject" ) ]
		static extern IntPtr SelectObject_Designed(IntPtr hdc,IntPtr hgdiobj);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="DeleteObject" ) ]
		static extern bool DeleteObject_Designed(IntPtr hObject);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="GetStockObject" ) ]
		static extern IntPtr GetStockObject_Designed( int nIndex);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="CreateFontIndirect" )]
		public static extern IntPtr CreateFontIndirect_Designed( [In, MarshalAs(UnmanagedType.LPStruct)] LOGFONT lplf );
		[ DllImportAttribute( "gdi32.dll", EntryPoint="SetTextColor" )]
		static extern uint SetTextColor_Designed(IntPtr hdc, uint crColor);
		[ DllImportAttribute( "user32.dll", EntryPoint="DrawText" )]
		static extern int DrawText_Designed(IntPtr hdc, string lpStr, int nCount,ref NativeRect rt,uint mFormat);
		[ DllImportAttribute( "gdi32.dll", EntryPoint="SetBkMode" ) ]
		static extern int SetBkMode_Designed(IntPtr hdc, int iMode);
		[ DllImport("gdi32.dll", EntryPoint="BitBlt") ]
		static extern bool BitBlt_Designed(IntPtr hDestDC,int x,int y,int nWidth,int nHeight,IntPtr hSrcDC, int xSrc,int ySrc, uint n_Operation);
		[DllImport("gdi32.dll",EntryPoint="Polygon")]
		static extern bool Polygon_Designed(IntPtr _hdc, POINT[] points, int count);
		[DllImport("msimg32.dll", SetLastError=true)]
		static extern bool TransparentBlt(
		IntPtr hdcDest, 
		int nXOriginDest, 
		int nYOriginDest, 
		int nWidthDest, 
		int hHeightDest, 
		IntPtr hdcSrc, 
		int nXOriginSrc,
		int nYOriginSrc, 
		int nWidthSrc, 
		int nHeightSrc, 
		uint crTransparent);
		/// <summary>
		/// coredll-only, with no desktop twin. Callers in the constructor, ProcessKeyPress,
		/// checkStatus and HanYoungKeyToggle wrap it in try/catch. The property setters and Visible
		/// call it directly.
		/// </summary>
		[DllImport("coredll.dll", SetLastError=true)]
		static extern void keybd_event( byte bVk,
		                               byte bScan,
		                               int dwFlags,
		                               int dwExtraInfo);
		#endregion

		/// <summary>
		/// Packs a Color into a Win32 COLORREF laid out as 0x00BBGGRR. Example: Color.FromArgb(0,
		/// 102, 204) gives 0 | 102&lt;&lt;8 | 204&lt;&lt;16 = 0xCC6600. Alpha is dropped.
		/// </summary>
		private uint toColorRef(Color color) {
			return color.R | (uint)color.G << 8 | (uint)color.B << 16;
		}

		/// <summary>
		/// Draws one key's outline and fill with native GDI on backgfx's device context. The corner
		/// is rounded by iCorner when bRoundedCorners is set. The arguments are edge coordinates,
		/// not a width and height.
		/// </summary>
		private void drawKeyFrame(int iLeft, int iTop, int iRight, int iBottom, int iCorner, Color outlineColor, Color fillColor) {
			IntPtr hBrush, hPen, hOldBrush, hOldPen;
			// While this HDC is held, GDI+ calls on backgfx are not allowed. ReleaseHdc at the end
			// must run before drawKey goes on to DrawString or DrawImage.
			IntPtr hdc = backgfx.GetHdc();
			if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
				hBrush = CreateSolidBrush_(toColorRef(fillColor));
				// Pen style 0 is a solid pen. Brush and pen are created for each key and freed
				// before returning.
				hPen = CreatePen_(0, OutLineWidth_, toColorRef(outlineColor));
				// The previously selected brush and pen are kept so they can be put back. A GDI
				// object must not be deleted while it is still selected into a DC.
				hOldBrush = SelectObject_(hdc, hBrush);
				hOldPen = SelectObject_(hdc, hPen);
				if(bRoundedCorners) {
					// The corner ellipse is iCorner wide and high. drawKey passes iHeight/5, for
					// example 34/5 = 6 for a 34-pixel key.
					RoundRect_(hdc, iLeft, iTop, iRight, iBottom, iCorner, iCorner);
				} else {
					Rectangle_(hdc, iLeft, iTop, iRight, iBottom);
				}
				// Restore the original objects first, then delete the ones created here, in that
				// order.
				SelectObject_(hdc, hOldBrush);
				SelectObject_(hdc, hOldPen);
				DeleteObject_(hBrush);
				DeleteObject_(hPen);
			} else {
				hBrush = CreateSolidBrush_Designed(toColorRef(fillColor));
				hPen = CreatePen_Designed(0, OutLineWidth_, toColorRef(outlineColor));
				hOldBrush = SelectObject_Designed(hdc, hBrush);
				hOldPen = SelectObject_Designed(hdc, hPen);
				if(bRoundedCorners) {
					RoundRect_Designed(hdc, iLeft, iTop, iRight, iBottom, iCorner, iCorner);
				} else {
					Rectangle_Designed(hdc, iLeft, iTop, iRight, iBottom);
				}
				SelectObject_Designed(hdc, hOldBrush);
				SelectObject_Designed(hdc, hOldPen);
				DeleteObject_Designed(hBrush);
				DeleteObject_Designed(hPen);
			}
			backgfx.ReleaseHdc(hdc);
		}

		/// <summary>
		/// Decides the platform mode, sets defaults, creates the drawing surfaces and the hidden
		/// proxy TextBox, and starts hidden. InitializeComponent runs after m_OS is set, so colour
		/// setters that invalidate already see the final mode.
		/// </summary>
		public SmartKeyboard() {
			try {
				// The result drives every WindowsCE branch. Touch input, coredll drawing and fixed
				// Graphics objects apply only when it returns WindowsCE.
				m_OS = LicenseGuard.LicenseChecker.ExtractComponents();
				if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
					// Clears the designer minimize state so the keyboard is never shown as an icon
					// on the device.
					DesignMinimize = false;
				}
			} catch (Exception e) {
				// Any failure is swallowed, leaving m_OS at Desktop, so the control behaves as in
				// the designer.
				e.ToString();
			}
			Keyboard_Type = KEYBOARDTYPES.NORMAL;
			InitializeComponent();
			target = null;
			// On Windows CE these two surfaces last for the control's lifetime; OnPaint replaces
			// them only on the desktop. Until then the desktop draws into a bitmap and clamps the
			// size as the window's first resize would: a window made here, before the control has
			// a parent, stays off its form under Mono.
			backgfx = m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE ? this.CreateGraphics() : Graphics.FromImage(offscreen);
			foregfx = m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE ? this.CreateGraphics() : Graphics.FromImage(offscreen);
			OnResize(EventArgs.Empty);
			// Shift is static, so creating any instance resets the shared state for all keyboards.
			// s_Shift copies it two lines below.
			Shift = false;
			AltOn = false;
			ControlOn = false;
			// Seeds the saved copies that checkStatus restores when leaving numeric mode.
			s_CapsLock = CapsLock;
			s_Shift = Shift;
			lastKeyboardType = KEYBOARDTYPES.NORMAL;
			newKeyboardType = KEYBOARDTYPES.NORMAL;
			bHanYoungKey = false;
			bBackImageAbled = false;
			bRoundedCorners = true;
			// The proxy is parented to the keyboard at Top 2000 and kept invisible. It serves only
			// as a focus and text holder for targets that are not TextBoxes.
			objLabel = new TextBox();
			objLabel.Name = ProtectedAssembly.DecodeString(946);
			objLabel.Left = 0;
			objLabel.Top = 2000;
			objLabel.BringToFront();
			objLabel.Parent = this;
			objLabel.Size = new Size(77, 20);
			objLabel.Visible = false;
			// Routes proxy keystrokes to OnLabelKeyPress and to this control's KeyPress event.
			objLabel.KeyPress += new KeyPressEventHandler(objLabel_KeyPress);
			bDesignMinimize = false;
			bLittleShow = false;
			ControlDisable = false;
			TABDisable = false;
			// Default theme. drawKeyFrame draws frames with the colours set by InitializeComponent
			// until ThemeStyle is assigned.
			keyboard_theme = KEYBOARDTHEMESTYLE.CUSTOMIZED_LITE;
			strKeyFontName = ProtectedAssembly.DecodeString(992);
			try {
				// Releases left shift at start-up so Shift=false matches the system. Visible=false
				// shares the try block, so if keybd_event throws, the control keeps its default
				// visibility.
				keybd_event(VK_LSHIFT, 69, KEYEVENTF_KEYUP, 0);
				Visible = false;
			} catch (Exception e) {
				e.ToString();
			}
		}

		/// <summary>
		/// Forwards the proxy's key press with the target as sender, then raises this control's own
		/// KeyPress with the same arguments.
		/// </summary>
		private void objLabel_KeyPress(object sender, KeyPressEventArgs e) {
			if(OnLabelKeyPress != null) {
				OnLabelKeyPress(target, e);
			}
			base.OnKeyPress(e);
		}

		// 소멸자
		~SmartKeyboard()
		{
		}

		/// <summary>
		/// Clamps the size per layout: the full keyboard to 450–1024 wide and at least 180 high,
		/// the pad to 150–1024 wide and at least 80 high. For example, Width=300 on NORMAL becomes
		/// 450. The assignment raises another resize, which then passes.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			// On the desktop while minimized, the 16×11 icon size must not be clamped, so nothing
			// is done.
			if(bDesignMinimize && m_OS != LicenseGuard.LicenseChecker.ExtractResult.WindowsCE)return;
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
				if(Width < 450)Width = 450;	
				if(Width > 1024)Width = 1024;
				if(Height < 180)Height = 180;			
			} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {			
				if(Width < 150)Width = 150;	
				if(Width > 1024)Width = 1024;
				if(Height < 80)Height = 80;				
			}
			if((!bDesignMinimize) && m_OS != LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
				// On the desktop a resize asks for a repaint, which draws the background; on Windows
				// CE the next paint does it. (Mono raises a resize while the constructor's first
				// CreateGraphics creates the window, before foregfx exists.)
				this.Invalidate();
			}
			base.OnResize(e);
		}

		/// <summary>
		/// Fills a seven-point arrow inside rect in the unpressed or pressed font colour. nTriangle
		/// 0 points right, 1 left, 2 up, 3 down. Example, case 0 with rect (0,0,12,12): thirds are
		/// 4, giving (0,4),(4,4),(4,0),(12,6),(4,12),(4,8),(0,8). That is a shaft across x 0–4 and
		/// a head ending at the tip (12,6).
		/// </summary>
		private void pressedRoundedRect(bool bPressKey, Rectangle rect, int nTriangle) {
			Point [] _strPointList = new Point[7];
			int iTriangleWidth;
			int iTriangleHeight;		
			
			iTriangleWidth = (int)(rect.Width / 3.0);
			iTriangleHeight = (int)(rect.Height / 3.0);
			
			switch(nTriangle) {
				case 0:
					_strPointList[0] = new Point(rect.Left, rect.Top + iTriangleHeight);
					_strPointList[1] = new Point(rect.Left + iTriangleWidth, rect.Top + iTriangleHeight);
					_strPointList[2] = new Point(rect.Left + iTriangleWidth, rect.Top);
					_strPointList[3] = new Point(rect.Right, rect.Top + rect.Height / 2);
					_strPointList[4] = new Point(rect.Left + iTriangleWidth, rect.Bottom);
					_strPointList[5] = new Point(rect.Left + iTriangleWidth, rect.Bottom - iTriangleHeight);
					_strPointList[6] = new Point(rect.Left, rect.Bottom - iTriangleHeight);
					break;
				case 1:
					_strPointList[0] = new Point(rect.Right, rect.Top + iTriangleHeight);
					_strPointList[1] = new Point(rect.Right - iTriangleWidth, rect.Top + iTriangleHeight);
					_strPointList[2] = new Point(rect.Right - iTriangleWidth, rect.Top);
					_strPointList[3] = new Point(rect.Left, rect.Top + rect.Height / 2);
					_strPointList[4] = new Point(rect.Right - iTriangleWidth, rect.Bottom);
					_strPointList[5] = new Point(rect.Right - iTriangleWidth, rect.Bottom - iTriangleHeight);
					_strPointList[6] = new Point(rect.Right, rect.Bottom - iTriangleHeight);
					break;
				case 2:							
					_strPointList[0] = new Point(rect.Left + iTriangleWidth, rect.Bottom);
					_strPointList[1] = new Point(rect.Left + iTriangleWidth, rect.Bottom - iTriangleHeight);
					_strPointList[2] = new Point(rect.Left, rect.Bottom - iTriangleHeight);
					_strPointList[3] = new Point(rect.Left + rect.Width/2, rect.Top);
					_strPointList[4] = new Point(rect.Right, rect.Bottom - iTriangleHeight);
					_strPointList[5] = new Point(rect.Right - iTriangleWidth, rect.Bottom - iTriangleHeight);
					_strPointList[6] = new Point(rect.Right - iTriangleWidth, rect.Bottom);
					break;
				case 3:
					_strPointList[0] = new Point(rect.Left + iTriangleWidth, rect.Top);
					_strPointList[1] = new Point(rect.Left + iTriangleWidth, rect.Top + iTriangleHeight);
					_strPointList[2] = new Point(rect.Left, rect.Top + iTriangleHeight);
					_strPointList[3] = new Point(rect.Left + rect.Width/2, rect.Bottom);
					_strPointList[4] = new Point(rect.Right, rect.Top + iTriangleHeight);
					_strPointList[5] = new Point(rect.Right - iTriangleWidth, rect.Top + iTriangleHeight);
					_strPointList[6] = new Point(rect.Right - iTriangleWidth, rect.Top);
					break;
			}
			
			// The arrow takes the label colour of the key's current state, so it replaces the text
			// label.
			if(bPressKey == true)
				backgfx.FillPolygon(new SolidBrush(PressFontColor), _strPointList);
			else	
				backgfx.FillPolygon(new SolidBrush(FontColor), _strPointList);
		}
		
		/// <summary>
		/// Draws one key: frame or skin, then either an arrow or a centred label. The parameter
		/// order is (left, top, height, width); callers pass the cell side as height and the key's
		/// full span as width.
		/// </summary>
		private void drawKey(int nLeft, int nTop, int iHeight, int iWidth, string _strString, bool bPressKey) {
			// All sizes scale with key height. For iHeight 34: corner 6, getFontSizeWideE 13,
			// getFontSizeH 8, getFontSizeHE 14, getFontSizeHEC 8 and getFontSizeC 11.
			int getFontSizeWide = iHeight / 5;
			int getFontSizeWideE = (int)(iHeight / 2.55);
			int getFontSizeH = (int)(iHeight / 4f);
			int getFontSizeHE = (int)(iHeight / 2.3);

			int getFontSizeHEC = (int)(iHeight / 4.0);
			int getFontSizeC = (int)(iHeight / 3f);

			Color color2;			
			Color color3;
			Color color4;
			if(bPressKey == false) {
				color2 = KeyOutLineColor;
				color3 = KeyFillColor;
				color4 = FontColor;
			}
			else {
				color2 = PressKeyOutLineColor;
				color3 = PressKeyFillColor;
				color4 = PressFontColor;
			}

			Font font2;
			// Single-character labels get the large font (13 pt on Windows CE for a 34-pixel key).
			// The two DecodeString(898) and DecodeString(404) keys, which ProcessKeyPress sends as
			// VK_HANGUL, get height/4 + 0.7 instead. Longer labels use height/4. The desktop uses
			// the DecodeString(992) font, the device uses strKeyFontName.
			if (_strString.Length == 1) {
				if (_strString == ProtectedAssembly.DecodeString(898) || _strString == ProtectedAssembly.DecodeString(404)) {
					if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE){
						font2 = new Font(strKeyFontName, getFontSizeH + 0.7f, FontStyle.Bold );
					} else {
						font2 = new Font(ProtectedAssembly.DecodeString(992), getFontSizeHEC + 0.7f, FontStyle.Bold );
					}
				}
				else if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE){
					font2 = new Font(strKeyFontName, (float)getFontSizeWideE, FontStyle.Bold );
				} else {
					font2 = new Font(ProtectedAssembly.DecodeString(992), (float)getFontSizeHE, FontStyle.Bold );
				}
			}
			else if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE){
				font2 = new Font(strKeyFontName, (float)getFontSizeH, FontStyle.Bold);
			} else {
				font2 = new Font(ProtectedAssembly.DecodeString(992), (float)getFontSizeHEC, FontStyle.Bold);
			}			
			
			// Arrow area inset by a third of the key height on every side. For a 34×34 key at
			// (5,5) this is (16,16)–(28,28), a 12×12 box.
			NativeRect rt3 = new NativeRect(nLeft + getFontSizeC,  nTop + getFontSizeC, nLeft + (iWidth-getFontSizeC),  nTop + (iHeight-getFontSizeC));
			// Lite and STANDARD themes draw a GDI frame. Skin themes stretch an image into the
			// whole key rectangle, and nothing is drawn if that key's up image is null.
			switch(keyboard_theme) {
			  case KEYBOARDTHEMESTYLE.CUSTOMIZED_LITE:	
			  case KEYBOARDTHEMESTYLE.STANDARD1:				 
			  case KEYBOARDTHEMESTYLE.STANDARD2:				   
			  case KEYBOARDTHEMESTYLE.STANDARD3:				   
			  case KEYBOARDTHEMESTYLE.STANDARD4:				   
			  case KEYBOARDTHEMESTYLE.STANDARD5:				   
			  case KEYBOARDTHEMESTYLE.STANDARD6:				   
			  case KEYBOARDTHEMESTYLE.STANDARD7:				   
			  case KEYBOARDTHEMESTYLE.STANDARD8:		
				drawKeyFrame(nLeft, nTop, nLeft + iWidth, nTop + iHeight, getFontSizeWide, color2, color3);
				break;
			  case KEYBOARDTHEMESTYLE.CUSTOMIZED_SKIN:				  
			  case KEYBOARDTHEMESTYLE.GRAY_SKIN1:					   
			  case KEYBOARDTHEMESTYLE.GRAY_SKIN2:					   
			  case KEYBOARDTHEMESTYLE.DARKVIOLET_SKIN:				   
			  case KEYBOARDTHEMESTYLE.NAVYBLUE_SKIN:	
				ImageAttributes imageattrr, imageattrr2;
				ImageAttributes imageattrr3, imageattrr4;
				ImageAttributes imageattrr5, imageattrr6;
				// Only square keys use image set 1. This test relies on ordinary keys being passed
				// with equal width and height.
				if(iWidth == iHeight) {
					if (KeyUpImage1_ != null) {
						if (bPressKey == false) {
							imageattrr = new ImageAttributes();
							imageattrr.SetColorKey(cTransparent1u, cTransparent1u);
							backgfx.DrawImage(KeyUpImage1_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyUpImage1_.Width,KeyUpImage1_.Height,GraphicsUnit.Pixel, imageattrr);
						} else {
							imageattrr2 = new ImageAttributes();
							imageattrr2.SetColorKey(cTransparent1p, cTransparent1p);
							backgfx.DrawImage(KeyPressImage1_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyPressImage1_.Width,KeyPressImage1_.Height,GraphicsUnit.Pixel, imageattrr2);
						}
					}
				} else {
					// The wide DecodeString(354) key, sent by ProcessKeyPress as VK_RETURN, uses
					// image set 2.
					if (_strString == ProtectedAssembly.DecodeString(354)) {
						//ENTER
						if (KeyUpImage2_ != null) {
							if (bPressKey == false) {
								imageattrr3 = new ImageAttributes();
								imageattrr3.SetColorKey(cTransparent2u, cTransparent2u);
								backgfx.DrawImage(KeyUpImage2_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyUpImage2_.Width,KeyUpImage2_.Height,GraphicsUnit.Pixel, imageattrr3);
							} else {
								imageattrr4 = new ImageAttributes();
								imageattrr4.SetColorKey(cTransparent2p, cTransparent2p);
								backgfx.DrawImage(KeyPressImage2_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyPressImage2_.Width,KeyPressImage2_.Height,GraphicsUnit.Pixel, imageattrr4);
							}
						}
					} else {
						// Any other non-square key, such as the four-cell DecodeString(416) key,
						// uses image set 3.
						if (KeyUpImage3_ != null) {
							if (bPressKey == false) {
								imageattrr5 = new ImageAttributes();
								imageattrr5.SetColorKey(cTransparent3u, cTransparent3u);
								backgfx.DrawImage(KeyUpImage3_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyUpImage3_.Width,KeyUpImage3_.Height,GraphicsUnit.Pixel, imageattrr5);
							} else {
								imageattrr6 = new ImageAttributes();
								imageattrr6.SetColorKey(cTransparent3p, cTransparent3p);
								backgfx.DrawImage(KeyPressImage3_,new Rectangle(nLeft, nTop, iWidth, iHeight),0,0,KeyPressImage3_.Width,KeyPressImage3_.Height,GraphicsUnit.Pixel, imageattrr6);
							}
						}
					}
				}
				break;					
			}
			
			// The four arrow entries get a drawn arrow and return early, so no text label is drawn
			// over them.
			if(_strString == ProtectedAssembly.DecodeString(428)) {
				//UP ARROW
				pressedRoundedRect(bPressKey, (Rectangle)rt3, 2);
				return;		
			} else if(_strString == ProtectedAssembly.DecodeString(436)) {
				//DOWN ARROW
				pressedRoundedRect(bPressKey, (Rectangle)rt3, 3);
				return;
			} else if(_strString == ProtectedAssembly.DecodeString(444)) {
				//LEFT ARROW
				pressedRoundedRect(bPressKey, (Rectangle)rt3, 1);
				return;
			} else if(_strString == ProtectedAssembly.DecodeString(452)) {
				//RIGHT ARROW
				pressedRoundedRect(bPressKey, (Rectangle)rt3, 0);
				return;
			} 
			//GENRAL KEY DRAW
			StringFormat _TextStringFormat = new StringFormat();
			_TextStringFormat.Alignment = StringAlignment.Center;
			_TextStringFormat.LineAlignment = StringAlignment.Center;
			_TextStringFormat.FormatFlags = StringFormatFlags.NoWrap;

			// Label swap applied only for drawing; _strString is a local copy and the tables are
			// unchanged.
			if(!boolHangul) {
				if(_strString == ProtectedAssembly.DecodeString(898)) {
					_strString = ProtectedAssembly.DecodeString(250);
				}
				if(_strString == ProtectedAssembly.DecodeString(404)) {
					_strString = ProtectedAssembly.DecodeString(150);
				}
			}
			// The label is centred in the full key rectangle, with no wrapping, in the colour of
			// the key's current state.
			backgfx.DrawString(_strString, font2, new SolidBrush(color4), (RectangleF)new Rectangle(nLeft, nTop, iWidth, iHeight), _TextStringFormat);
			_TextStringFormat.Dispose();
		}
		
		/// <summary>
		/// Repaints the background, then draws every key released, using the layer picked by
		/// CapsLock and Shift. Keys must follow the background because both surfaces draw straight
		/// to the screen.
		/// </summary>
		private void showKeyboard() {
			this.OnPaintBackgroundImage();
			int iWidth = 0;
			int iHeight;			
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {				
				// Key side for 13 columns. Example: Width 480 with margins 5 gives (480 − 32) / 13
				// = 34, so columns start every 36 pixels at x = 36·j + 5.
				iWidth = (Width - (nLeftMargin*2 + 22)) / 13;
				for(int i=0; i<5; i++) {
					// Rows use the same 36-pixel pitch, so keys are square and five rows end near
					// 5 + 4·36 + 34 = 183 pixels. That stays within the 180 minimum height only
					// when the width is small enough.
					iHeight = (iWidth + 2)*i + nTopMargin;
					for(int j=0; j<13; j++) {						
						int nLeft = (iWidth + 2)*j + nLeftMargin;
						// CapsLock and Shift choose one of four tables. Each branch applies the
						// same width rules: 2·iWidth+2 (70 pixels for side 34) spans two cells and
						// a gap, 4·iWidth+6 spans four cells and three gaps, and filler cells are
						// skipped.
						if(CapsLock) {
							if (Shift) {
								if (str_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(354)) {
									drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_key_set_Comma[i,j], false);
								} else if (str_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(416)) {
									drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_key_set_Comma[i,j], false);
								} else if (str_key_set_Comma[i,j] != ProtectedAssembly.DecodeString(368)) {
									drawKey(nLeft, iHeight, iWidth, iWidth, str_key_set_Comma[i,j], false);
								}
							} else {
								if (str_hangul_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(354)) {
									drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_hangul_key_set_Comma[i,j], false);
								} else if (str_hangul_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(416)) {
									drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_hangul_key_set_Comma[i,j], false);
								} else if (str_hangul_key_set_Comma[i,j] != ProtectedAssembly.DecodeString(368)) {
									drawKey(nLeft, iHeight, iWidth, iWidth, str_hangul_key_set_Comma[i,j], false);
								}
							}
						} else {
							if (Shift) {
								if (str_eng_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(354)) {
									drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_eng_key_set_Comma[i,j], false);
								} else if (str_eng_key_set_Comma[i,j] == ProtectedAssembly.DecodeString(416)) {
									drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_eng_key_set_Comma[i,j], false);
								} else if (str_eng_key_set_Comma[i,j] != ProtectedAssembly.DecodeString(368)) {
									drawKey(nLeft, iHeight, iWidth, iWidth, str_eng_key_set_Comma[i,j], false);
								}
							} else {
								if (str_key_set[i,j] == ProtectedAssembly.DecodeString(354)) {
									drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_key_set[i,j], false);
								} else if (str_key_set[i,j] == ProtectedAssembly.DecodeString(416)) {
									drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_key_set[i,j], false);
								} else if (str_key_set[i,j] != ProtectedAssembly.DecodeString(368)) {
									drawKey(nLeft, iHeight, iWidth, iWidth, str_key_set[i,j], false);
								}
							}
						}
					}
				}
			} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
				// Key side for 4 columns. Example: Width 150 with margins 5 gives (150 − 16) / 4 =
				// 33, a pitch of 35.
				iWidth = (Width - (nLeftMargin*2 + 6)) / 4;
				for(int i=0; i<4; i++) {
					iHeight = (iWidth + 2)*i + nTopMargin;
					for(int j=0; j<4; j++) {
						int nLeft = (iWidth + 2)*j + nLeftMargin;
						if (eng_numeric_key_set[i,j] == ProtectedAssembly.DecodeString(354)) {
							drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, eng_numeric_key_set[i,j], false);
						} else if (eng_numeric_key_set[i,j] != ProtectedAssembly.DecodeString(368)) {
							drawKey(nLeft, iHeight, iWidth, iWidth, eng_numeric_key_set[i,j], false);
						}
					}
				}
			}
		}    	
		
		/// <summary>
		/// Redraws the single key at cell (x, y) pressed or released. It repeats showKeyboard's
		/// geometry and layer choice so the key lands exactly over its first drawing; any change to
		/// the layout must be made in both places.
		/// </summary>
		private void drawKeyPress(int x, int y, bool bPressKey) {
			int iWidth, iHeight, nLeft;
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
				iWidth = (Width - (nLeftMargin*2 + 22)) / 13;
				iHeight = (iWidth + 2)*y + nTopMargin;
				nLeft = (iWidth + 2)*x + nLeftMargin;
				if(CapsLock) {
					if (Shift) {
						if (str_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(354)) {
							drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_key_set_Comma[y,x], bPressKey);
						} else if (str_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(416)) {
							drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_key_set_Comma[y,x], bPressKey);
						} else if (str_key_set_Comma[y,x] != ProtectedAssembly.DecodeString(368)) {
							drawKey(nLeft, iHeight, iWidth, iWidth, str_key_set_Comma[y,x], bPressKey);
						}
					} else {
						if (str_hangul_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(354)) {
							drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_hangul_key_set_Comma[y,x], bPressKey);
						} else if (str_hangul_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(416)) {
							drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_hangul_key_set_Comma[y,x], bPressKey);
						} else if (str_hangul_key_set_Comma[y,x] != ProtectedAssembly.DecodeString(368)) {
							drawKey(nLeft, iHeight, iWidth, iWidth, str_hangul_key_set_Comma[y,x], bPressKey);
						}
					}
				} else {
					if (Shift) {
						if (str_eng_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(354)) {
							drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_eng_key_set_Comma[y,x], bPressKey);
						} else if (str_eng_key_set_Comma[y,x] == ProtectedAssembly.DecodeString(416)) {
							drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_eng_key_set_Comma[y,x], bPressKey);
						} else if (str_eng_key_set_Comma[y,x] != ProtectedAssembly.DecodeString(368)) {
							drawKey(nLeft, iHeight, iWidth, iWidth, str_eng_key_set_Comma[y,x], bPressKey);
						}
					} else {
						if (str_key_set[y,x] == ProtectedAssembly.DecodeString(354)) {
							drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, str_key_set[y,x], bPressKey);
						} else if (str_key_set[y,x] == ProtectedAssembly.DecodeString(416)) {
							drawKey(nLeft, iHeight, iWidth, (4 * iWidth) +  6, str_key_set[y,x], bPressKey);
						} else if (str_key_set[y,x] != ProtectedAssembly.DecodeString(368)) {
							drawKey(nLeft, iHeight, iWidth, iWidth, str_key_set[y,x], bPressKey);
						}
					}
				}
			} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
				iWidth = (Width - (nLeftMargin*2 + 6)) / 4;
				iHeight = (iWidth + 2)*y + nTopMargin;
				nLeft = (iWidth + 2)*x + nLeftMargin;
				if (eng_numeric_key_set[y,x] == ProtectedAssembly.DecodeString(354)) {
					drawKey(nLeft, iHeight, iWidth, (2 * iWidth) +  2, eng_numeric_key_set[y,x], bPressKey);
				} else if (eng_numeric_key_set[y,x] != ProtectedAssembly.DecodeString(368)) {
					drawKey(nLeft, iHeight, iWidth, iWidth, eng_numeric_key_set[y,x], bPressKey);
				}
			}
		}

		/// <summary>
		/// Turns a hit cell into a key value and hands it to ProcessKeyPress(string). The close
		/// cell returns after refocusing, and disabled CTRL/ALT/TAB cells return before anything is
		/// drawn.
		/// </summary>
		private void ProcessKeyPress(int x, int y) {
			string _strKeyValue = ProtectedAssembly.DecodeString(368);
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
				// Cells (0,4) and (1,4) are dropped when ControlKeyDisable is set. Nothing is
				// drawn or sent, though OnMouseUp still redraws them released.
				if(ControlDisable == true) {
					//PROCESS CONTROL KEY DISABLE
					if(x == 0 && y == 4)
						return;
					if(x == 1 && y == 4)
						return;
				}
				
				if(TABDisable == true) {
					//PROCESS TAB DIS ABLE
					if(x == 0 && y == 2)
						return;
				}
				
				// The pressed look is drawn before the key is sent, so it shows even if sending
				// throws.
				drawKeyPress(x, y, true);
				// Both branches read the same tables, so the value sent depends only on Shift:
				// str_eng_key_set_Comma when set, str_key_set otherwise. CapsLock affects only the
				// labels shown.
				if(CapsLock) {
					if(Shift) {
						_strKeyValue = str_eng_key_set_Comma[y,x];
					} else {
						_strKeyValue = str_key_set[y,x];
					}
				} else {
					if(Shift) {
						_strKeyValue = str_eng_key_set_Comma[y,x];
					} else {
						_strKeyValue = str_key_set[y,x];
					}
				}
				//KEY PRESS
				if(x == 0 && y == 0) {
					//ESC KEY
					if(target != null) {
						// The close cell (0,0) sends nothing. It only moves focus back to the
						// target or proxy, and OnMouseUp then hides the keyboard or raises
						// OnXKeyClick.
						if(boolShow)
							target.Focus();
						else
							objLabel.Focus();
					}
					return;
				}
			} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
				// A pad tap first clears the shared Shift and CapsLock, releasing left shift and
				// sending one VK_HANGUL, so digits go out in the plain state. checkStatus restores
				// both when the full layout is used again.
				drawKeyPress(x, y, true);
				if(Shift) {
					Shift = false;
					try {
						keybd_event(VK_LSHIFT, 69, KEYEVENTF_KEYUP, 0);
					} catch (Exception e) {
						e.ToString();
					}
				}
				if(CapsLock) {
					CapsLock = false;
					try {
						keybd_event(VK_HANGUL, 0, 0, 0);
						keybd_event(VK_HANGUL, 0, KEYEVENTF_KEYUP, 0);
					} catch (Exception e) {
						e.ToString();
					}
				}
				// The pad always reads eng_numeric_key_set; cell (3,0) is its close cell.
				_strKeyValue = eng_numeric_key_set[y,x];
				if(x == 3 && y == 0) {
					//ESC KEY
					if(target != null) {
						if(boolShow)
							target.Focus();
						else
							objLabel.Focus();
					}
					return;
				}
			}
			// All other keys, including the (2,4) and (0,3) toggle cells, continue to the
			// string-based sender.
			ProcessKeyPress(_strKeyValue);
		}

		/// <summary>
		/// Release only redraws; no key-up is sent because every key was already sent as a down/up
		/// pair.
		/// </summary>
		private void ProcessKeyRelease(int x, int y) {
			drawKeyPress(x, y, false);
		}

		/// <summary>
		/// Saves and restores the shared CapsLock and Shift around numeric use. Entering numeric
		/// saves them; returning to the full layout replays them with VK_HANGUL or VK_LSHIFT events
		/// so the system matches the restored flags.
		/// </summary>
		private void checkStatus() {
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
				newKeyboardType = KEYBOARDTYPES.NORMAL;
				// The KeyboardType setter sets both statics to the new type, so a switch made
				// through it is seen as no change. This block then runs only when lastKeyboardType
				// still holds the other type, for example after another instance, since the fields
				// are shared.
				if(newKeyboardType != lastKeyboardType) {
					// CapsLock is restored by toggling VK_HANGUL once, because the system mode can
					// only be flipped, not set.
					if(s_CapsLock != CapsLock) {
						CapsLock = s_CapsLock;
						try {
							keybd_event(VK_HANGUL, 0, 0, 0);
							keybd_event(VK_HANGUL, 0, KEYEVENTF_KEYUP, 0);							
						} catch (Exception) {
						}
					}
					if(s_Shift != Shift) {
						Shift = s_Shift;
						try {
							if(Shift) {
								keybd_event(VK_LSHIFT, 69, 0, 0);
							} else {
								keybd_event(VK_LSHIFT, 69, KEYEVENTF_KEYUP, 0);
							}
						} catch (Exception) {
						}										
					}
					lastKeyboardType = newKeyboardType;
				}
			} else {
				newKeyboardType = KEYBOARDTYPES.NUMERICAL;
				if(newKeyboardType != lastKeyboardType) {
					// Snapshot taken once on entering numeric mode; later pad taps clear the live
					// flags but leave these copies.
					s_CapsLock = CapsLock;
					s_Shift = Shift;
					lastKeyboardType = newKeyboardType;
				}
			}
		}

		/// <summary>
		/// Hit-tests a point into a cell (rx, ry) and applies the Hangul (2,4) and Shift (0,3)
		/// toggles before returning. Example, full layout with Width 480: the pitch is 36, so x 60
		/// and y 120 give column 1 and row 3. Points in the margin or past the last cell return
		/// false.
		/// </summary>
		private bool GetXYfromPoint(int x, int y, ref int rx, ref int ry) {
			int iWidth;			
			int iMinX;
			int iMinY;			
			if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {				
				checkStatus(); 
				// Pitch = key side + 2-pixel gap, matching showKeyboard's spacing.
				iWidth = (Width - (nLeftMargin * 2 + 22)) / 13 + 2;
				for(int i=0;i<13; i++) {
					iMinX = (iWidth * i) + nLeftMargin;
					// Both bounds are inclusive, so a point on a shared edge belongs to the lower
					// index. With pitch 36, x 41 matches column 0 before column 1.
					if(x>=iMinX && x<=(iWidth * (i+1)) + nLeftMargin) {
						for(int j=0;j<5; j++) {
							iMinY = (iWidth * j) + nTopMargin;
							if(y>=iMinY && y<=(iWidth * (j+1)) + nTopMargin) {
								rx=i;
								ry=j;
								// Cell (2,4) flips CapsLock and redraws at once. It returns true
								// so ProcessKeyPress still sends the cell's DecodeString(404)
								// entry as VK_HANGUL.
								if(rx == 2 && ry == 4) {
									// With HanYoungKeyDisable set, false is returned, so
									// OnMouseDown treats the tap as a miss and nothing is drawn or
									// sent.
									if(HanYoungKeyDisable == true) {
										return false;
									}
									if(CapsLock) {
										CapsLock = false;
									} else {
										CapsLock = true;
									}
									showKeyboard();
									if(OnHanYoungKeyChange != null) {
										OnHanYoungKeyChange(null,EventArgs.Empty);
									}
								}
								// Shift is flipped before ProcessKeyPress runs. The value is then
								// read from the new layer, and ProcessKeyPress(string) presses or
								// releases left shift to match.
								if(rx == 0 && ry == 3) {
									if(Shift) {
										Shift = false;
									} else {
										Shift = true;
									}
									showKeyboard();								
								}
								return true;
							}
						}
					}
				}
			} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
				// The pad has no toggle cells; it only maps the point to a cell with a 4-column
				// pitch.
				checkStatus(); 
				iWidth = (Width  - (nLeftMargin * 2 + 6)) / 4 + 2;
				for(int i=0;i<4; i++) {
					iMinX = (iWidth * i) + nLeftMargin;
					if(x>=iMinX && x<=(iWidth * (i+1)) + nLeftMargin) {
						for(int j=0;j<4; j++) {
							iMinY = (iWidth * j) + nTopMargin;
							if(y>=iMinY && y<=(iWidth * (j+1)) + nTopMargin) {
								rx=i;
								ry=j;
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sends one key to the focused control. It focuses the target or proxy, emits a
		/// keybd_event down/up pair (a single down or up for modifiers), raises this control's
		/// KeyDown with a matching Keys value, then releases latched ALT/CTRL. Nothing happens
		/// without a target, and any exception is swallowed.
		/// </summary>
		private void ProcessKeyPress(string _key) {
			if(target != null) {
				try {
					// Focus must be set first because keybd_event input goes to whichever control
					// has focus.
					if(boolShow)
						target.Focus();
					else
						objLabel.Focus();
					// Shift has already been flipped by GetXYfromPoint, so this only brings the
					// system's left shift in line: held down when true, released when false.
					if(_key.ToUpper() == ProtectedAssembly.DecodeString(1006)) {
						//SHIFT
						if(Shift) {													
							keybd_event(VK_LSHIFT, 69, 0, 0);
						} else {													
							keybd_event(VK_LSHIFT, 69, KEYEVENTF_KEYUP, 0);
						}
						KeyEventArgs e = new KeyEventArgs(Keys.LShiftKey);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1020)) {
						//ALT
						if(!AltOn) {
							keybd_event(VK_LMENU, 69, 0, 0);
							AltOn = true;
						} else {
							keybd_event(VK_LMENU, 69, KEYEVENTF_KEYUP, 0);
							AltOn = false;
						}
						KeyEventArgs e = new KeyEventArgs(Keys.Alt);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1030)) {
						//CTRL
						if(!ControlOn) {
							keybd_event(VK_LCONTROL, 0, 0, 0);
							ControlOn = true;
						} else {
							keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, 0);
							ControlOn = false;
						}
						KeyEventArgs e = new KeyEventArgs(Keys.LControlKey);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(898)) {
						//HANGUL TOGGLE
						keybd_event(VK_HANGUL, 0, 0, 0);
						keybd_event(VK_HANGUL, 0, KEYEVENTF_KEYUP, 0);									
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(404)) {
						//HANGUL TOGGLE
						keybd_event(VK_HANGUL, 0, 0, 0);
						keybd_event(VK_HANGUL, 0, KEYEVENTF_KEYUP, 0);									
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(120)) {
						//1. BACKSPACE
						keybd_event(VK_BACK, 0, 0, 0);
						keybd_event(VK_BACK, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Back);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(210)) {
						//2. TAB
						keybd_event(VK_TAB, 0, 0, 0);
						keybd_event(VK_TAB, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Tab);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(354)) {
						//3. ENTER
						keybd_event(VK_RETURN, 0, 0, 0);
						keybd_event(VK_RETURN, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Enter);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(128)) {
						//4. ESCAPE
						keybd_event(VK_ESCAPE, 0, 0, 0);
						keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Escape);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1042)) {
						//5. LEFT
						keybd_event(VK_LEFT, 0, 0, 0);
						keybd_event(VK_LEFT, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Left);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1050)) {
						//6. RIGHT
						keybd_event(VK_RIGHT, 0, 0, 0);
						keybd_event(VK_RIGHT, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Right);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1058)) {
						//7. UP
						keybd_event(VK_UP, 0, 0, 0);
						keybd_event(VK_UP, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Up);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(1066)) {
						//8. DOWN
						keybd_event(VK_DOWN, 0, 0, 0);
						keybd_event(VK_DOWN, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Down);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(520) || _key.ToUpper() == ProtectedAssembly.DecodeString(114)) {
						//9. DASH -
						keybd_event(VK_OEM_MINUS, 0, 0, 0);
						keybd_event(VK_OEM_MINUS, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Subtract);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(586) || _key.ToUpper() == ProtectedAssembly.DecodeString(198)) {
						//10. LEFT BRACKET [
						keybd_event(VK_OEM_4, 0, 0, 0);
						keybd_event(VK_OEM_4, 0, KEYEVENTF_KEYUP, 0);									
						// KeyDown handlers get the Keys value built here. For several punctuation
						// keys this is a cast character or another Keys member rather than the
						// virtual key code that was sent.
						KeyEventArgs e = new KeyEventArgs(Keys.LWin);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(592) || _key.ToUpper() == ProtectedAssembly.DecodeString(204)) {
						//11. RIGHT BRACKET ]
						keybd_event(VK_OEM_6, 0, 0, 0);
						keybd_event(VK_OEM_6, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs(Keys.Apps);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(8) || _key.ToUpper() == ProtectedAssembly.DecodeString(652)) {
						//12. SEMI COLON ;
						keybd_event(VK_OEM_1, 0, 0, 0);
						keybd_event(VK_OEM_1, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)':');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(658) || _key.ToUpper() == ProtectedAssembly.DecodeString(274)) {
						//13. QUOTE '
						keybd_event(VK_OEM_7, 0, 0, 0);
						keybd_event(VK_OEM_7, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'\'');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(664) || _key.ToUpper() == ProtectedAssembly.DecodeString(280)) {
						//14. BACK SLASH
						keybd_event(VK_OEM_5, 0, 0, 0);
						keybd_event(VK_OEM_5, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'\\');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(712) || _key.ToUpper() == ProtectedAssembly.DecodeString(336)) {
						//15.	COMMA ,
						keybd_event(VK_OEM_COMMA, 0, 0, 0);
						keybd_event(VK_OEM_COMMA, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)',');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(718) || _key.ToUpper() == ProtectedAssembly.DecodeString(342)) {
						//16. PERIOD .
						keybd_event(VK_OEM_PERIOD, 0, 0, 0);
						keybd_event(VK_OEM_PERIOD, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'.');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(724) || _key.ToUpper() == ProtectedAssembly.DecodeString(348)) {
						//17. SLASH /
						keybd_event(VK_OEM_2, 0, 0, 0);
						keybd_event(VK_OEM_2, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'/');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(730) || _key.ToUpper() == ProtectedAssembly.DecodeString(410)) {
						//18. BACK QUOTE `
						keybd_event(VK_OEM_3, 0, 0, 0);
						keybd_event(VK_OEM_3, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'`');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(736) || _key.ToUpper() == ProtectedAssembly.DecodeString(422)) {
						//19. PLUS
						keybd_event(VK_OEM_PLUS, 0, 0, 0);
						keybd_event(VK_OEM_PLUS, 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)'=');
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(54)) {
						_key =ProtectedAssembly.DecodeString(460);
						// The first ASCII byte of the label is used directly as the virtual key
						// code.
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(60)) {
						_key =ProtectedAssembly.DecodeString(466);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(66)) {
						_key =ProtectedAssembly.DecodeString(472);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(72)) {
						_key =ProtectedAssembly.DecodeString(478);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(78)) {
						_key =ProtectedAssembly.DecodeString(484);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(84)) {
						_key =ProtectedAssembly.DecodeString(490);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(90)) {
						_key =ProtectedAssembly.DecodeString(496);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(96)) {
						_key =ProtectedAssembly.DecodeString(502);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(102)) {
						_key =ProtectedAssembly.DecodeString(508);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(108)) {
						_key =ProtectedAssembly.DecodeString(514);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else if(_key.ToUpper() == ProtectedAssembly.DecodeString(114)) {
						_key =ProtectedAssembly.DecodeString(520);
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					} else {
						// Any other label is upper-cased and its first ASCII byte sent as the
						// virtual key. For letters this is the standard code, for example "a"
						// becomes 'A' (0x41), which is VK for A.
						_key = _key.ToUpper();
						byte[] bytes = System.Text.Encoding.ASCII.GetBytes(_key);							
						keybd_event(bytes[0], 0, 0, 0);
						keybd_event(bytes[0], 0, KEYEVENTF_KEYUP, 0);									
						KeyEventArgs e = new KeyEventArgs((Keys)bytes[0]);
						base.OnKeyDown(e);
					}
					// Releases the ALT and CTRL latches after any key other than themselves, so a
					// latch applies to just one following key. KeyDown is raised with Keys.Alt and
					// Keys.LControlKey each time, latched or not.
					if(_key.ToUpper() != ProtectedAssembly.DecodeString(1020)) {
						//disable alt
						if (AltOn) {
							keybd_event(VK_LMENU, 69, KEYEVENTF_KEYUP, 0);
							AltOn = false;
						}						
						KeyEventArgs e = new KeyEventArgs(Keys.Alt);
						base.OnKeyDown(e);
					}
					if(_key.ToUpper() != ProtectedAssembly.DecodeString(1030)) {
						//disable ctrl
						if (ControlOn) {
							keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, 0);
							ControlOn = false;
						}												
						KeyEventArgs e = new KeyEventArgs(Keys.LControlKey);
						base.OnKeyDown(e);
					}
					// For a non-TextBox target, the proxy's text, now including this key's effect,
					// is copied into the target after every key.
					if(!boolShow)
						target.Text = objLabel.Text;
				} catch (Exception e) {
					// Errors from focus changes, keybd_event or an unexpected label are swallowed,
					// so a failed key leaves no trace.
					e.ToString();
				}
			}
		}

		/// <summary>
		/// override event
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe) {
			// Designer handling. When minimized, the control shrinks once to 16×11 and draws only
			// the icon. Otherwise it restores the saved size once and makes new Graphics objects,
			// then draws as on the device.
			if(m_OS != LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
				if(bDesignMinimize) {
					if(!bLittleShow) {
						// Size is forced only on the first paint after minimizing; bLittleShow
						// stops repeated resizing.
						Width = 16;
						Height = 11;
						bLittleShow = true;
					}
					pe.Graphics.DrawImage(ImageResources.ImageResources2.KeyIcon, 0, 0);
					base.OnPaint(pe);
					return;
				} else {
					// Runs once after minimizing is turned off and restores the size saved by the
					// DesignMinimize setter.
					if(bDesignChanged != bDesignMinimize) {
						if(!bLittleShow) {
							Width = itempwid;
							Height = itemphei;
							bLittleShow = true;
						}
						bDesignChanged = bDesignMinimize;
					}
					// Recreated on each desktop paint so the surfaces fit the control's current
					// size and handle.
					if(backgfx != null) {
						backgfx.Dispose();
						backgfx = null;
					}
					if(foregfx != null) {
						foregfx.Dispose();
						foregfx = null;
					}
					foregfx = this.CreateGraphics();
					backgfx = this.CreateGraphics();
				}
			}
			// checkStatus runs first so the layer drawn reflects any state restored from numeric
			// use.
			checkStatus();
			showKeyboard();
			base.OnPaint(pe);
		}
		
		/// <summary>
		/// Left empty so the system does not erase the control. showKeyboard paints the background
		/// itself, and erasing would flicker under the keys.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {}

		/// <summary>
		/// Controls only the label swap in drawKey. No Invalidate is called, so the change shows on
		/// the next repaint.
		/// </summary>
		public void SetHangulFont(bool bHangul) {
			boolHangul = bHangul;
		}

		/// <summary>
		/// Touch input is handled only on Windows CE. A hit is remapped to the first cell of a wide
		/// key, remembered for mouse-up, and processed; a miss clears EngKeyPress.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
				int x = 0; 
				int y = 0;
				if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
					if(GetXYfromPoint(e.X, e.Y, ref x, ref y)) {
						// Cell (12,3) is filler to the right of the wide key at (11,3), so it is
						// folded onto column 11.
						if(x == 12 && y == 3)
							x = 11;
						// On row 4, columns 4–7 are all the four-cell key starting at column 4.
						// For example, x 7 becomes 4 so the key is drawn and sent from its first
						// cell.
						if(y == 4) {
							switch(x) {
								case 4:						
								case 5:						
								case 6:						
								case 7:					
									x = 4;
									break;
							}
						}
						touchX = x;
						touchY = y;
						ProcessKeyPress(x, y);
						EngKeyPress = true;						
					} else {
						EngKeyPress = false;	
					}
				} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
					if(GetXYfromPoint(e.X, e.Y, ref x, ref y)) {
						// Pad cell (3,3) is filler for the wide key at (3,2).
						if(x == 3 && y == 3) {
							x = 2;
						}
						touchX = x;
						touchY = y;
						ProcessKeyPress(x, y);
						EngKeyPress = true;						
					} else {
						EngKeyPress = false;	
					}
				}
			}
		}

		/// <summary>
		/// Completes a tap. It redraws the key released; on the close cell it raises OnXKeyClick,
		/// or hides and takes focus when nothing is subscribed; then it copies the proxy text to
		/// the target.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) {
			if(m_OS == LicenseGuard.LicenseChecker.ExtractResult.WindowsCE) {
				// A mouse-down that missed every key leaves nothing to release.
				if(!EngKeyPress){
					EngKeyPress = false;
					return;
				}
				ProcessKeyRelease(touchX, touchY);					
				if(Keyboard_Type == KEYBOARDTYPES.NORMAL) {
					// Close cell of the full layout; the pad uses (3,0).
					if(touchX == 0 && touchY == 0) {
						if(this.OnXKeyClick != null) {
							this.OnXKeyClick(null,EventArgs.Empty);
						} else {
							Visible = false;
							this.Focus();
						}	
					}
				} else if(Keyboard_Type == KEYBOARDTYPES.NUMERICAL) {
					if(touchX == 3 && touchY == 0) {
						if(this.OnXKeyClick != null) {
							this.OnXKeyClick(null,EventArgs.Empty);
						} else {
							Visible = false;
							this.Focus();
						}	
					}
				}
				// Copies again after the release, for a target that is not a TextBox.
				if(target != null) {
					if(!boolShow)
						target.Text = objLabel.Text;
				}
			}
		}

		#region Properties
		//GET a SET Target Input Object
		public Control TargetInputObject {			
			get {
				return target;
			}
			// Setting a target brings the keyboard to the front. A TextBox target receives focus
			// directly. Any other control is proxied: its text is copied into objLabel, the proxy
			// is focused, and END is sent to move the caret to the end.
			set {
				target = value;
				BringToFront();
				if(target is TextBox) {
					boolShow = true;
				} else {
					if(value != null) {
						objLabel.Text = value.Text;
						objLabel.Focus();
						keybd_event(VK_END, 0, 0, 0);
						keybd_event(VK_END, 0, KEYEVENTF_KEYUP, 0);
					}
					boolShow = false;
				}
			}
		}

		public int KeyOutLineWidth {
			get {
				return OutLineWidth_;
			}
			// Reassigns KeyOutLineColor to itself only so its setter calls Invalidate and the new
			// pen width is drawn.
			set {
				OutLineWidth_ = value;
				KeyOutLineColor = KeyOutLineColor; // Redraw keys
			}
		}

		/// <summary>
		/// 항상 획을 그어 주어야 한다.
		/// </summary>
		public Color KeyOutLineColor {
			get {return KeyOutLine_;}
			set {
				KeyOutLine_ = value;
				Invalidate(); // Call OnPaintBackground when next OnPaint is called.
			}
		}

		public Color KeyFillColor {
			get {return FillColor_;}
			set {
				FillColor_ = value;
				Invalidate();
			}
		}

		public Color FontColor {
			get {return FontColor_;}
			set {
				FontColor_ = value;
				Invalidate();
			}
		}

		/// <summary>
		/// 항상 획을 그어 주어야 한다.
		/// </summary>
		public Color PressKeyOutLineColor {
			get {return PressKeyOutLine_;}
			set {
				PressKeyOutLine_ = value;
				Invalidate(); // Call OnPaintBackground when next OnPaint is called.
			}
		}

		public Color PressKeyFillColor {
			get {return PressFillColor_;}
			set {
				PressFillColor_ = value;
				Invalidate();
			}
		}

		public Color PressFontColor {
			get {return PressFontColor_;}
			set {
				PressFontColor_ = value;
				Invalidate();
			}
		}

		public KEYBOARDTYPES KeyboardType {
			get {return Keyboard_Type;}
			// Besides redrawing, this sets both static type fields to value, so checkStatus sees
			// the switch as already handled and does no save or restore for it.
			set {
				Keyboard_Type = value;
				Invalidate(); // Call OnPaintBackground when next OnPaint is called.
				lastKeyboardType = value;
				newKeyboardType = value;
			}
		}
		/// <summary>
		/// Clears to BackColor, or stretches imgBack over the whole control when a back image is
		/// enabled. Drawn on foregfx, so it must come before the keys.
		/// </summary>
		private void OnPaintBackgroundImage() {
			if(imgBack == null || !bBackImageAbled) {
				foregfx.Clear(BackColor);
			} else {
				foregfx.DrawImage(imgBack, new Rectangle(0, 0, Width, Height), new Rectangle(0, 0, imgBack.Width, imgBack.Height), GraphicsUnit.Pixel);														
			}
		}

		public Image SetBackimage {
			get {
				return imgBack;
			}
			// A non-null image resizes the control to the image size and paints at once. Null only
			// turns the image off; the getter still returns the previous image.
			set {
				if(value != null) {
					Width = value.Width;
					Height = value.Height;
					this.imgBack = value;
					bBackImageAbled = true;
					OnPaintBackgroundImage();
				} else {
					bBackImageAbled = false;
				}
			}
		}

		public int LeftMargin {
			get {
				return nLeftMargin;
			}
			set {
				nLeftMargin = value;
				Invalidate(); // Call OnPaintBackground when next OnPaint is called.
			}
		}

		public int TopMargin {
			get {
				return nTopMargin;
			}
			set {
				nTopMargin = value;
				Invalidate(); // Call OnPaintBackground when next OnPaint is called.
			}
		}

		public bool DesignMinimize {
			get {
				return bDesignMinimize;
			}
			// Saves the current size only when minimizing starts, keeps the previous state in
			// bDesignChanged for OnPaint, and resets bLittleShow so the next paint applies the
			// size change once.
			set {
				if(value == true && bDesignMinimize == false) {
					itempwid = Width;
					itemphei = Height;
				}
				bDesignChanged = bDesignMinimize;
				bDesignMinimize = value;
				Invalidate();
				bLittleShow = false;
			}
		}
		public bool ControlKeyDisable {
			get {
				return ControlDisable;
			}
			// Takes effect on the next tap; the keys look the same either way.
			set {
				ControlDisable = value;
			}
		}
		public bool TABKeyDisable {
			get {
				return TABDisable;
			}
			// Only cell (0,2) of the full layout is affected.
			set {
				TABDisable = value;
			}
		}
#endregion
#region Methods
		/// <summary>
		/// Places the keyboard, binds the target, then shows it. Visible goes last so keys are
		/// drawn at the final position.
		/// </summary>
		public void Show(int iLeft, int iTop, Control cTargetInputObject) {
			Left = iLeft;
			Top = iTop;
			TargetInputObject = cTargetInputObject;
			Visible = true;
		}

		public void Show(int iLeft, int iTop, int iWidth, int iHeight, Control cTargetInputObject) {
			Width = iWidth;
			Height = iHeight;
			Left = iLeft;
			Top = iTop;
			TargetInputObject = cTargetInputObject;
			Visible = true;
		}

		/// <summary>
		/// KeyboardType is set before Width and Height so OnResize clamps with the new layout's
		/// limits.
		/// </summary>
		public void Show(int iLeft, int iTop, int iWidth, int iHeight, Control cTargetInputObject, KEYBOARDTYPES eKeyboardType) {
			KeyboardType = eKeyboardType;
			Width = iWidth;
			Height = iHeight;
			Left = iLeft;
			Top = iTop;
			TargetInputObject = cTargetInputObject;
			Visible = true;
		}

		/// <summary>
		/// SetBackimage resizes the control to the image first; the Width and Height that follow
		/// then override that size.
		/// </summary>
		public void Show(int iLeft, int iTop, int iWidth, int iHeight, Control cTargetInputObject, KEYBOARDTYPES eKeyboardType, Image iBackimage) {
			KeyboardType = eKeyboardType;
			SetBackimage = iBackimage;
			Width = iWidth;
			Height = iHeight;
			Left = iLeft;
			Top = iTop;
			TargetInputObject = cTargetInputObject;
			Visible = true;
		}

		/// <summary>
		/// Hides Control.Visible, so this logic runs only through a SmartKeyboard reference. Hiding
		/// releases latched ALT/CTRL; showing draws all keys before the base control becomes
		/// visible.
		/// </summary>
		public new bool Visible {	
			get {
				return base.Visible;
			}
			set {
				if(value == false) {
					if (AltOn) {
						keybd_event(VK_LMENU, 69, KEYEVENTF_KEYUP, 0);
						AltOn = false;
					}
					if (ControlOn) {
						keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, 0);
						ControlOn = false;
					}		
				}
				if(value == true) {
					showKeyboard();
				}
				base.Visible = value;
			}
		}

		/// <summary>
		/// Same latch release as Visible=false, for callers that use Hide().
		/// </summary>
		public new void Hide() {
			if (AltOn) {
				keybd_event(VK_LMENU, 69, KEYEVENTF_KEYUP, 0);
				AltOn = false;
			}				
			if (ControlOn) {
				keybd_event(VK_LCONTROL, 0, KEYEVENTF_KEYUP, 0);
				ControlOn = false;
			}										
			base.Hide();
		}

		/// <summary>
		/// Empties the proxy text and, while CapsLock is set, sends one backspace to the focused
		/// control.
		/// </summary>
		public void LableClear() {
			objLabel.Text = "";
			if(CapsLock) {
				keybd_event(VK_BACK, 0, 0, 0);
				keybd_event(VK_BACK, 0, KEYEVENTF_KEYUP, 0);								
			}
		}
		/// <summary>
		/// Replaces the proxy text without touching the target; the next key copies it across.
		/// </summary>
		public void LableSetTextChange(string strText) {
			objLabel.Text=strText;
		}
		/// <summary>
		/// Sets the proxy's selection, which decides where the next synthetic key lands in it.
		/// </summary>
		public void LabelSelect(int iStart, int iLength) {
			objLabel.Select(iStart, iLength);
		}

		/// <summary>
		/// Applies one color_set row. STANDARD1–8 map to rows 0–7. Each property setter calls
		/// Invalidate, so the new colours appear on the next paint.
		/// </summary>
		private void setup() {
			int colorSelect = 0;
			switch(keyboard_theme) {
				case KEYBOARDTHEMESTYLE.STANDARD1:						   
					colorSelect = 0;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD2:						   
					colorSelect = 1;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD3:						   
					colorSelect = 2;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD4:						   
					colorSelect = 3;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD5:						   
					colorSelect = 4;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD6:						   
					colorSelect = 5;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD7:						   
					colorSelect = 6;
					break;
				case KEYBOARDTHEMESTYLE.STANDARD8:						   
					colorSelect = 7;
					break;	
				default:
					colorSelect = 1;
					break;
			}
			// Column order must stay in step with the color_set rows: background, font, pressed
			// font, fill, pressed fill, outline, pressed outline.
			this.BackColor = color_set[colorSelect, 0];
			this.FontColor = color_set[colorSelect, 1];
			this.PressFontColor = color_set[colorSelect, 2];
			this.KeyFillColor = color_set[colorSelect, 3];
			this.PressKeyFillColor = color_set[colorSelect, 4];
			this.KeyOutLineColor = color_set[colorSelect, 5];
			this.PressKeyOutLineColor = color_set[colorSelect, 6];
			
		}

		public Image KeyUpImage1 {
			get {
				return KeyUpImage1_;
			}
			// Non-null images also record the colour at pixel (0,0) as the transparent colour for
			// drawing. Null clears the image but keeps the old colour. The other five image
			// setters follow the same pattern.
			set {
				KeyUpImage1_ = value;
				if(KeyUpImage1_ != null) {
					bmp1u = new Bitmap(KeyUpImage1_);
					cTransparent1u = bmp1u.GetPixel(0 ,0);					
				}
			}
		}
		public Image KeyPressImage1 {
			get {
				return KeyPressImage1_;
			}
			set {
				KeyPressImage1_ = value;
				if(KeyPressImage1_ != null) {
					bmp1p = new Bitmap(KeyPressImage1_);
					cTransparent1p = bmp1p.GetPixel(0 ,0);					
				}
			}
		}
		public Image KeyUpImage2 {
			get {
				return KeyUpImage2_;
			}
			set {
				KeyUpImage2_ = value;
				if(KeyUpImage2_ != null) {
					bmp2u = new Bitmap(KeyUpImage2_);
					cTransparent2u = bmp2u.GetPixel(0 ,0);					
				}
			}
		}
		public Image KeyPressImage2 {
			get {
				return KeyPressImage2_;
			}
			set {
				KeyPressImage2_ = value;
				if(KeyPressImage2_ != null) {
					bmp2p = new Bitmap(KeyPressImage2_);
					cTransparent2p = bmp2p.GetPixel(0 ,0);					
				}
			}
		}
		public Image KeyUpImage3 {
			get {
				return KeyUpImage3_;
			}
			set {
				KeyUpImage3_ = value;
				if(KeyUpImage3_ != null) {
					bmp3u = new Bitmap(KeyUpImage3_);
					cTransparent3u = bmp3u.GetPixel(0 ,0);					
				}
			}
		}
		public Image KeyPressImage3 {
			get {
				return KeyPressImage3_;
			}
			set {
				KeyPressImage3_ = value;
				if(KeyPressImage3_ != null) {
					bmp3p = new Bitmap(KeyPressImage3_);
					cTransparent3p = bmp3p.GetPixel(0 ,0);					
				}
			}
		}

		public KEYBOARDTHEMESTYLE ThemeStyle {
			get {
				return keyboard_theme;
			}
			// STANDARD themes load a colour row. The built-in skins load the six images from
			// ImageResources2, frames 1–4. CUSTOMIZED_LITE and CUSTOMIZED_SKIN keep whatever
			// colours or images were set by hand.
			set {
				keyboard_theme = value;

				switch(keyboard_theme) {
					case KEYBOARDTHEMESTYLE.STANDARD1:						   
					case KEYBOARDTHEMESTYLE.STANDARD2:						   
					case KEYBOARDTHEMESTYLE.STANDARD3:						   
					case KEYBOARDTHEMESTYLE.STANDARD4:						   
					case KEYBOARDTHEMESTYLE.STANDARD5:						   
					case KEYBOARDTHEMESTYLE.STANDARD6:						   
					case KEYBOARDTHEMESTYLE.STANDARD7:						   
					case KEYBOARDTHEMESTYLE.STANDARD8:						   
						setup();
						break;
					case KEYBOARDTHEMESTYLE.GRAY_SKIN1:					   
						KeyUpImage1 = ImageResources.ImageResources2.Button1UnpressedFrame1;						
						KeyUpImage2 = ImageResources.ImageResources2.Button2UnpressedFrame1;						
						KeyUpImage3 = ImageResources.ImageResources2.Button3UnpressedFrame1;						
						KeyPressImage1 = ImageResources.ImageResources2.Button1PressedFrame1;						
						KeyPressImage2 = ImageResources.ImageResources2.Button2PressedFrame1;						
						KeyPressImage3 = ImageResources.ImageResources2.Button3PressedFrame1;						
						break;
					case KEYBOARDTHEMESTYLE.GRAY_SKIN2:					   
						KeyUpImage1 = ImageResources.ImageResources2.Button1UnpressedFrame4;						
						KeyUpImage2 = ImageResources.ImageResources2.Button2UnpressedFrame4;						
						KeyUpImage3 = ImageResources.ImageResources2.Button3UnpressedFrame4;						
						KeyPressImage1 = ImageResources.ImageResources2.Button1PressedFrame4;						
						KeyPressImage2 = ImageResources.ImageResources2.Button2PressedFrame4;						
						KeyPressImage3 = ImageResources.ImageResources2.Button3PressedFrame4;						
						break;
					case KEYBOARDTHEMESTYLE.DARKVIOLET_SKIN:				   
						KeyUpImage1 = ImageResources.ImageResources2.Button1UnpressedFrame2;						
						KeyUpImage2 = ImageResources.ImageResources2.Button2UnpressedFrame2;						
						KeyUpImage3 = ImageResources.ImageResources2.Button3UnpressedFrame2;						
						KeyPressImage1 = ImageResources.ImageResources2.Button1PressedFrame2;						
						KeyPressImage2 = ImageResources.ImageResources2.Button2PressedFrame2;						
						KeyPressImage3 = ImageResources.ImageResources2.Button3PressedFrame2;						
						break;
					case KEYBOARDTHEMESTYLE.NAVYBLUE_SKIN:				   
						KeyUpImage1 = ImageResources.ImageResources2.Button1UnpressedFrame3;						
						KeyUpImage2 = ImageResources.ImageResources2.Button2UnpressedFrame3;						
						KeyUpImage3 = ImageResources.ImageResources2.Button3UnpressedFrame3;						
						KeyPressImage1 = ImageResources.ImageResources2.Button1PressedFrame3;						
						KeyPressImage2 = ImageResources.ImageResources2.Button2PressedFrame3;						
						KeyPressImage3 = ImageResources.ImageResources2.Button3PressedFrame3;						
						break;
				}
				Invalidate();
			}
		}
	
		/// <summary>
		/// Switches drawKeyFrame between RoundRect and Rectangle; it has no effect on skin themes.
		/// </summary>
		public bool RoundedCorners {
			get {
				return bRoundedCorners;
			}
			set {
				bRoundedCorners = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Blocks both the on-screen cell (2,4) and HanYoungKeyToggle.
		/// </summary>
		public bool HanYoungKeyDisable {
			get {
				return bHanYoungKey;
			}
			set {
				bHanYoungKey = value;
			}
		}

		/// <summary>
		/// Used only for drawing on Windows CE. It takes effect at the next redraw because no
		/// Invalidate is called here.
		/// </summary>
		public void SetKeyTextFontName(string strFontName) {
			strKeyFontName = strFontName;
		}
		
		/// <summary>
		/// Flips the Hangul state from code, but only while the keyboard is hidden and the toggle
		/// is not disabled. It sends VK_HANGUL and raises OnHanYoungKeyChange. It returns true even
		/// if keybd_event throws after CapsLock was flipped, and false when it did nothing.
		/// </summary>
		public bool HanYoungKeyToggle() {
			if(!bHanYoungKey && !Visible) {
				CapsLock = CapsLock ? false : true;
				try {
					keybd_event(VK_HANGUL, 0, 0, 0);
					keybd_event(VK_HANGUL, 0, KEYEVENTF_KEYUP, 0);
					if(this.OnHanYoungKeyChange != null) {
						this.OnHanYoungKeyChange(null,EventArgs.Empty);
					}
					return true;
				} catch (Exception) {					
					return true;
				}										
			}
			return false;
		}
#endregion // Methods
		// Structures, Enumeration
		#region Structures, Enumeration
		[StructLayout(LayoutKind.Sequential)]
		public class LOGFONT
		{
			/// <summary>
			/// Managed copy of the Win32 LOGFONT passed to CreateFontIndirect. Sequential layout
			/// and a face name fixed at 32 characters keep the field offsets equal to the native
			/// structure.
			/// </summary>
			public const int LF_FACESIZE = 32;

			public int lfHeight;
			public int lfWidth;
			public int lfEscapement;
			public int lfOrientation;
			public int lfWeight;
			public byte lfItalic;
			public byte lfUnderline;
			public byte lfStrikeOut;
			public byte lfCharSet;
			public byte lfOutPrecision;
			public byte lfClipPrecision;
			public byte lfQuality;
			public byte lfPitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=LF_FACESIZE)]
			public string lfFaceName;
		}

		/// <summary>
		/// Win32 RECT layout (left, top, right, bottom) for DrawText. It converts implicitly to and
		/// from Rectangle, which drawKey uses when passing rt3 as an arrow box.
		/// </summary>
		[Serializable]
		private struct NativeRect {
			public int left;
			public int top;
			public int right;
			public int bottom;
			
			public NativeRect( int left, int top, int right, int bottom ){
				this.left = left;
				this.top = top;
				this.right = right;
				this.bottom = bottom;
			}
			public int Height{
				get{ return bottom - top;}
			}
			public int Width{
				get{ return right - left;}
			}
			public Size Size{
				get{ return new Size(Width,Height);}
			}
			
			public Point TopLeft{
				get{ return new Point(left,top);}
			}
			// Handy method for converting to a System.Drawing.Rectangle
			public Rectangle ToRectangle(){
				// FromLTRB turns edges into position and size. For example, (16,16,28,28) becomes
				// a 12×12 Rectangle at (16,16).
				return Rectangle.FromLTRB(left,top,right,bottom);
			}
			public static NativeRect FromRectangle(Rectangle rectangle){
				return new NativeRect(rectangle.Left,rectangle.Top,rectangle.Right,rectangle.Bottom);
			}

			/// <summary>
			/// Mixes left with top, width and height shifted round by 13, 26 and 7 bit positions,
			/// so rectangles differing in one field hash apart.
			/// </summary>
			public override int GetHashCode() {
				return left^((top << 13) | (top >> 0x13))^((Width<<0x1a)|(Width >> 6))^((Height << 7) | (Height >> 0x19));
			}
			public static implicit operator Rectangle(NativeRect rectangle){
				return rectangle.ToRectangle();
			}
			public static implicit operator NativeRect(Rectangle rectangle){
				return NativeRect.FromRectangle(rectangle);
			}
		}

		/// <summary>
		/// Selects the layout, hit-test grid and size limits used throughout the control.
		/// </summary>
		public enum KEYBOARDTYPES{
			NORMAL = 0x00000001,
			NUMERICAL = 0x00000002
		}
	
		/// <summary>
		/// Values 1–10 cover the custom lite and skin themes and STANDARD1–8; values 0x15–0x18 are
		/// the built-in image skins.
		/// </summary>
		public enum KEYBOARDTHEMESTYLE {
			CUSTOMIZED_LITE = 0x00000001,
			CUSTOMIZED_SKIN = 0x00000002,
			STANDARD1 = 0x00000003,
			STANDARD2 = 0x00000004,
			STANDARD3 = 0x00000005,
			STANDARD4 = 0x00000006,
			STANDARD5 = 0x00000007,
			STANDARD6 = 0x00000008,
			STANDARD7 = 0x00000009,
			STANDARD8 = 0x0000000A,
			GRAY_SKIN1 = 0x00000015,
			GRAY_SKIN2 = 0x00000016,
			DARKVIOLET_SKIN = 0x00000017,
			NAVYBLUE_SKIN = 0x00000018				  
		}
		
		/// <summary>
		/// Point structure for the declared Polygon imports. It converts implicitly to and from
		/// System.Drawing.Point.
		/// </summary>
		public struct POINT
		{
			public int X;
			public int Y;
			
			public POINT(int x, int y)
			{
				X = x;
				this.Y = y;
			}
			
			public static implicit operator Point(POINT p)
			{
				return new Point(p.X, p.Y);
			}
			public static implicit operator POINT(Point p)
			{
				return new POINT(p.X, p.Y);
			}
		} 
#endregion
	}
}
