/*
 * A progress bar control that draws straight onto a device context it captures once in the
 * constructor, not onto the Graphics passed to each paint. Every native drawing call goes through
 * a wrapper that picks the coredll or the gdi32/user32 entry point from the platform value, which
 * the constructor fills in from LicenseGuard. DrawBar turns the clamped value into a pixel length,
 * fills the bar and the remaining track with two-vertex gradients, outlines the control, and then
 * draws the text. Value updates redraw at once, while most other setters only invalidate and leave
 * the drawing to OnPaint.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace CalnoRix 
{
	public partial class SmartProgressBar : System.Windows.Forms.Control, SuspendLayoutInitial
	{
        #region  DLLImport
        /// <summary>
        /// Each native call is declared twice, once from coredll.dll and once from gdi32.dll or
        /// user32.dll; the private wrappers below choose one of the pair by comparing platform with
        /// __CALNORIX_VERSION_CF__.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint="GradientFill", SetLastError=true)]
        private static extern bool CeGradientFill ( IntPtr hdc , TriVertex [] pVertex , uint dwNumVertex , GradientRect [] pMesh , uint dwNumMesh , uint dwMode );
        [DllImport("gdi32.dll", EntryPoint="GdiGradientFill", SetLastError=true)]
        private static extern bool WinGradientFill ( IntPtr hdc , TriVertex [] pVertex , uint dwNumVertex , GradientRect [] pMesh , uint dwNumMesh , uint dwMode );
        [DllImport("coredll.dll", EntryPoint="Rectangle", SetLastError=true)]
        private static extern uint CeRectangle ( IntPtr hdc , int nLeftRect , int nTopRect , int nRightRect , int nBottomRect );
        [DllImport("gdi32.dll", EntryPoint="Rectangle", SetLastError=true)]
        private static extern uint WinRectangle ( IntPtr hdc , int nLeftRect , int nTopRect , int nRightRect , int nBottomRect );
        [DllImport("coredll.dll", EntryPoint="RoundRect", SetLastError=true)]
        private static extern bool CeRoundRect ( IntPtr hdc , int nLeftRect , int nTopRect , int nRightRect , int nBottomRect , int nWidth , int nHeight );
        [DllImport("gdi32.dll", EntryPoint="RoundRect", SetLastError=true)]
        private static extern bool WinRoundRect ( IntPtr hdc , int nLeftRect , int nTopRect , int nRightRect , int nBottomRect , int nWidth , int nHeight );
        // Object Releated ...
        [DllImport("coredll.dll", EntryPoint="SelectObject", SetLastError=true)]
        private static extern IntPtr CeSelectObject ( IntPtr hdc , IntPtr hGdiObj );
        [DllImport("gdi32.dll", EntryPoint="SelectObject", SetLastError=true)]
        private static extern IntPtr WinSelectObject ( IntPtr hdc , IntPtr hGdiObj );
        [DllImport("coredll.dll", EntryPoint="DeleteObject", SetLastError=true)]
        private static extern bool CeDeleteObject ( IntPtr hGdiObj );
        [DllImport("gdi32.dll", EntryPoint="DeleteObject", SetLastError=true)]
        private static extern bool WinDeleteObject ( IntPtr hGdiObj );
        [DllImport("coredll.dll", EntryPoint="GetStockObject", SetLastError=true)]
        private static extern IntPtr CeGetStockObject ( int fnObject );
        [DllImport("gdi32.dll", EntryPoint="GetStockObject", SetLastError=true)]
        private static extern IntPtr WinGetStockObject ( int fnObject );
        [DllImport("coredll.dll", EntryPoint="CreatePen", SetLastError=true)]
        private static extern IntPtr CeCreatePen ( int fnPenStyle , int nWidth , uint crColor );
        [DllImport("gdi32.dll", EntryPoint="CreatePen", SetLastError=true)]
        private static extern IntPtr WinCreatePen ( int fnPenStyle , int nWidth , uint crColor );
        [DllImport("coredll.dll", EntryPoint="CreateSolidBrush", SetLastError=true)]
        private static extern IntPtr CeCreateSolidBrush ( uint crColor );
        [DllImport("gdi32.dll", EntryPoint="CreateSolidBrush", SetLastError=true)]
        private static extern IntPtr WinCreateSolidBrush ( uint crColor );
        [DllImport("coredll.dll", EntryPoint="CreateFontIndirect", SetLastError=true)]
        private static extern IntPtr CeCreateFontIndirect ( [In] [MarshalAs(UnmanagedType.LPStruct)] NativeLogFont logFont );
        [DllImport("gdi32.dll", EntryPoint="CreateFontIndirect", SetLastError=true)]
        private static extern IntPtr WinCreateFontIndirect ( [In] [MarshalAs(UnmanagedType.LPStruct)] NativeLogFont logFont );
        [DllImport("coredll.dll", EntryPoint="SetTextColor", SetLastError=true)]
        private static extern uint CeSetTextColor ( IntPtr hdc , uint crColor );
        [DllImport("gdi32.dll", EntryPoint="SetTextColor", SetLastError=true)]
        private static extern uint WinSetTextColor ( IntPtr hdc , uint crColor );
        [DllImport("coredll.dll", EntryPoint="DrawText", SetLastError=true)]
        private static extern int CeDrawText ( IntPtr hdc , string text , int count , ref NativeRect rect , uint format );
        [DllImport("user32.dll", EntryPoint="DrawText", SetLastError=true)]
        private static extern int WinDrawText ( IntPtr hdc , string text , int count , ref NativeRect rect , uint format );
        [DllImport("coredll.dll", EntryPoint="SetBkMode", SetLastError=true)]
        private static extern int CeSetBkMode ( IntPtr hdc , int iBkMode );
        [DllImport("gdi32.dll", EntryPoint="SetBkMode", SetLastError=true)]
        private static extern int WinSetBkMode ( IntPtr hdc , int iBkMode );
        /// <summary>
        /// SetTextAlign and TextOut are imported only from gdi32.dll, and DrawBar calls them only
        /// on the branch where platform is not __CALNORIX_VERSION_CF__.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint="SetTextAlign", SetLastError=true)]
        private static extern uint SetTextAlign ( IntPtr hdc , uint align );
        [DllImport("gdi32.dll", EntryPoint="TextOut", SetLastError=true)]
        private static extern bool TextOut ( IntPtr hdc , int x , int y , string text , int count );

        /// <summary>
        /// Passed to SetTextAlign so that the x handed to TextOut is the horizontal centre of the
        /// string rather than its left edge.
        /// </summary>
        private const uint TA_CENTER = 6;
        #endregion
		#region Varialbes
		/// <summary>
		/// These values go unchanged as the dwMode argument of GradientFill. With RECT_V the colour
		/// changes from top to bottom; with RECT_H it changes from left to right.
		/// </summary>
		public enum GRADIENTFILLMODE : uint
		{
			GRADIENT_FILL_RECT_V = 0x00000001,
			GRADIENT_FILL_RECT_H = 0x00000000,
		};

		/// <summary>
		/// The paired styles draw the same shapes. The BarStyle setter gives the "1" variants an
		/// inset of 1 and the others 0, and DrawBar also offsets the right half of a vertical Tube
		/// by one more pixel than Tube1.
		/// </summary>
		public enum BARTYPE
		{
			Normal=1,
			Normal1=2,
			Tube=3,
			Tube1=4,
			Flat=5,
			Flat1=6
		};
		/// <summary>
		/// Changing this through the Direction property also swaps Width and Height, so a
		/// horizontal 250x26 bar becomes 26x250.
		/// </summary>
		public enum DIR
		{
			Horizontal=1,
			Vertical=2
		};
          
        /// <summary>
        /// A class, not a struct, so that MarshalAs LPStruct can pass it by pointer to
        /// CreateFontIndirect. FaceName is marshalled inline as a fixed 32-character field, the
        /// size of the LOGFONT face name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		private class NativeLogFont
		{
			public int Height;
			public int Width;
			public int Escapement ;
			public int Orientation;
			public int Weight;
			public byte Italic ;
			public byte Underline;
			public byte StrikeOut;
			public byte CharSet;
			public byte OutPrecision;
			public byte ClipPrecision;
			public byte Quality ;
			public  byte PitchAndFamily;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string FaceName;
		}

		/// <summary>
		/// GradientFill takes 16-bit colour channels, so FillGradient moves each 8-bit channel into
		/// the high byte before storing it here.
		/// </summary>
		private struct TriVertex
		{
			public int X;
			public int Y;
			public ushort Red;
			public ushort Green ;
			public  ushort Blue;
			public ushort Alpha;
			public TriVertex(  int x , int y , ushort red , ushort green , ushort blue , ushort alpha )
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
		/// Holds indices into the vertex array, not coordinates: the fill runs from vertex
		/// UpperLeft to vertex LowerRight.
		/// </summary>
		private struct GradientRect
		{
			public uint UpperLeft;
			public uint LowerRight;

			public GradientRect(  uint upperLeft , uint lowerRight )
			{
				UpperLeft = upperLeft;
				LowerRight = lowerRight;
			}
		}			

        /// <summary>
        /// Packs the colour as a Win32 COLORREF: red in the low byte, green in the next byte, blue
        /// in the third byte, and alpha dropped. For example, (0,64,192) gives 0 + 16384 + 12582912
        /// = 0xC04000.
        /// </summary>
        uint ToColorRef(Color color) 
			{
				return (uint)color.R + ((uint)color.G<<8) + ((uint)color.B<<16);
			}
		#endregion

		#region interop function
		/// <summary>
		/// The wrappers that follow all use the same test. Any platform value other than
		/// __CALNORIX_VERSION_CF__, including the default set in the constructor, routes to the
		/// gdi32/user32 imports.
		/// </summary>
		private IntPtr SelectGdiObject ( IntPtr hdc , IntPtr gdiObject ) {
				if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
					return CeSelectObject(hdc,gdiObject);
				else
					return WinSelectObject(hdc,gdiObject);
		}

		private bool DeleteGdiObject ( IntPtr gdiObject ) {
				if( platform == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
					return CeDeleteObject(gdiObject);
				else
					return WinDeleteObject(gdiObject);
		}

		private IntPtr GetStockGdiObject(int stockObject) {
				if( platform == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
					return CeGetStockObject(stockObject);
				else
					return WinGetStockObject(stockObject);
		}

		/// <summary>
		/// Creates a 1-pixel pen in the given colour and selects it. The object it replaces is
		/// deleted at once, so each call frees the pen left by the previous call.
		/// </summary>
		private void SelectPen(IntPtr hdc,Color color) {
			
			IntPtr pen;
			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				pen = CeCreatePen(0,1,ToColorRef(color));
			else
				pen= WinCreatePen(0,1,ToColorRef(color));
			DeleteGdiObject(SelectGdiObject(hdc, pen));
		}

		/// <summary>
		/// Builds a font rotated for text that runs bottom to top, selects it into hdc, and sets
		/// the text colour from ForeColor and the background mode that the following native text
		/// call uses.
		/// </summary>
		private void SelectVerticalFont(IntPtr hdc,Font font)
		{
			IntPtr hFont;
			NativeLogFont logFont = new NativeLogFont();
			// Converts points to the LOGFONT height with a fixed factor of 102/72; a 9-point font
			// gives 9*102/72 = 12.75, truncated to 12.
			logFont.Height = (int)(font.Size * 102.0f / 72.0f);
			logFont.CharSet = Convert.ToByte(FontCharSet.DEFAULT_CHARSET);
			logFont.FaceName = font.Name;
			// Each style flag is set when Style includes that style.
			logFont.Underline = ((font.Style & FontStyle.Underline) != 0 ? (byte)1 : (byte)0);
			logFont.StrikeOut = ((font.Style & FontStyle.Strikeout) != 0 ? (byte)1 : (byte)0);
			logFont.Italic = ((font.Style & FontStyle.Italic) != 0 ? (byte)1 : (byte)0);
			logFont.Weight = ((font.Style & FontStyle.Bold) != 0 ? 
				Convert.ToInt32(FontWeight.FW_BOLD) : 
				Convert.ToInt32(FontWeight.FW_NORMAL));
			// LOGFONT angles are in tenths of a degree, so 900 turns the baseline through 90
			// degrees.
			logFont.Escapement = 900;
			logFont.ClipPrecision = 0;
			logFont.Orientation = 900;
			logFont.OutPrecision = 0;
			logFont.PitchAndFamily = 0;
			logFont.Quality = 0;

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				hFont = CeCreateFontIndirect(logFont);
			else
				hFont= WinCreateFontIndirect(logFont);

			// The font that was selected before is deleted once the new one replaces it, so fonts
			// created on earlier redraws don't pile up.
			DeleteGdiObject(SelectGdiObject(hdc,hFont));

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
			{
				CeSetTextColor( hdc , ToColorRef( ForeColor ) );
				CeSetBkMode(hdc, 1 );
			}
			else
			{
				WinSetTextColor( hdc , ToColorRef( ForeColor ) );
				WinSetBkMode(hdc, 1 );
			}
		}

		/// <summary>
		/// The same as SelectVerticalFont except that escapement and orientation are 0, so the text
		/// is drawn level. The percentage text on the horizontal path uses it before DrawText.
		/// </summary>
		private void SelectHorizontalFont(IntPtr hdc,Font font)
		{
			IntPtr hFont;
			NativeLogFont logFont = new NativeLogFont();
			logFont.Height = (int)(font.Size * 102.0f / 72.0f);
			logFont.CharSet = Convert.ToByte(FontCharSet.DEFAULT_CHARSET);
			logFont.FaceName = font.Name;
			logFont.Underline = ((font.Style & FontStyle.Underline) != 0 ? (byte)1 : (byte)0);
			logFont.StrikeOut = ((font.Style & FontStyle.Strikeout) != 0 ? (byte)1 : (byte)0);
			logFont.Italic = ((font.Style & FontStyle.Italic) != 0 ? (byte)1 : (byte)0);
			logFont.Weight = ((font.Style & FontStyle.Bold) != 0 ? 
				Convert.ToInt32(FontWeight.FW_BOLD) : 
				Convert.ToInt32(FontWeight.FW_NORMAL));
			logFont.Escapement = 0;
			logFont.ClipPrecision = 0;
			logFont.Orientation = 0;
			logFont.OutPrecision = 0;
			logFont.PitchAndFamily = 0;
			logFont.Quality = 0;

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				hFont = CeCreateFontIndirect(logFont);
			else
				hFont= WinCreateFontIndirect(logFont);

			DeleteGdiObject(SelectGdiObject(hdc,hFont));

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
			{
				CeSetTextColor( hdc , ToColorRef( ForeColor ) );
				CeSetBkMode(hdc, 1 );
			}
			else
			{
				WinSetTextColor( hdc , ToColorRef( ForeColor ) );
				WinSetBkMode(hdc, 1 );
			}

		}

		/// <summary>
		/// Fills one rectangle with a two-stop gradient: vertex 0 sits at the top-left corner with
		/// startColor, and vertex 1 at (x+width, y+height) with endColor. Passing the same colour
		/// twice gives a solid fill.
		/// </summary>
		private void FillGradient(IntPtr hdc,int x,int y,int width,int height,Color startColor,Color endColor,GRADIENTFILLMODE mode)
		{
			TriVertex[] vertices = new TriVertex[2];
			GradientRect[] mesh = new GradientRect[1];

			vertices[0].X = x;
			vertices[0].Y = y;
			// The 8-bit channel goes into the high byte of the 16-bit value: 192 becomes 192<<8 =
			// 49152.
			vertices[0].Red = (ushort)(startColor.R<<8);
			vertices[0].Green = (ushort)(startColor.G<<8);
			vertices[0].Blue = (ushort)(startColor.B<<8);
			vertices[0].Alpha = 0;

			vertices[1].X = x + width;
			vertices[1].Y = y + height;
			vertices[1].Red = (ushort)(endColor.R<<8);
			vertices[1].Green = (ushort)(endColor.G<<8);
			vertices[1].Blue = (ushort)(endColor.B<<8);
			vertices[1].Alpha = 0;

			// The single mesh rectangle spans vertex 0 to vertex 1.
			mesh[0].LowerRight = 1;
			mesh[0].UpperLeft = 0;

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				CeGradientFill(hdc, vertices, (uint)(vertices.Length),mesh, (uint)(mesh.Length),(uint)mode);
			else
				WinGradientFill(hdc, vertices, (uint)(vertices.Length),mesh, (uint)(mesh.Length),(uint)mode);
		}

		/// <summary>
		/// Callers pass a width and height; the native call wants right and bottom edges, so they
		/// are added to x and y here.
		/// </summary>
		private void DrawRectangle(IntPtr hdc,int x,int y,int width,int height)
		{
			int right = x+width;
			int bottom = y+height;
			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				CeRectangle(hdc,x,y,right,bottom);
			else
				WinRectangle(hdc,x,y,right,bottom);
		}

		/// <summary>
		/// ellipseWidth and ellipseHeight set the corner curve; DrawBar passes 2,2 for rounded
		/// corners and 0,0 for square ones.
		/// </summary>
		private void DrawRoundRect(IntPtr hdc,int x,int y,int width,int height,int ellipseWidth,int ellipseHeight)
		{
			int right = x+width;
			int bottom = y+height;

			if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				CeRoundRect(hdc,x,y,right,bottom,ellipseWidth,ellipseHeight);
			else
				WinRoundRect(hdc,x,y,right,bottom,ellipseWidth,ellipseHeight);
		}

		/// <summary>
		/// Builds a managed Font rotated by angle degrees through Microsoft.WindowsCE.Forms
		/// LogFont. It is used only on the __CALNORIX_VERSION_CF__ path for vertical text.
		/// </summary>
		private Font CreateRotatedFont(Font font,int angle)
		{
			LogFont logFont = new LogFont();
			FontStyle style = font.Style;

			// The height factor depends on driverState. A 9-point font gives 9*96/67 = 12 for
			// __CALNORIX_CF_PDA__ and 9*96/67*9 = 116 otherwise, after truncation.
			if(driverState == LicenseGuard.LicenseChecker.ProbeResult.__CALNORIX_CF_PDA__)
				logFont.Height = (int)(font.Size*96/67);
			else
				logFont.Height = (int)(font.Size*96/67*9);

			if( (style & FontStyle.Bold) != 0 )
				logFont.Weight = LogFontWeight.Bold;
			else
				logFont.Weight = LogFontWeight.Normal;

			if( (style & FontStyle.Italic) != 0 )
				logFont.Italic = Convert.ToByte(true);
			else
				logFont.Italic = Convert.ToByte(false);

			if( (style & FontStyle.Strikeout) != 0 )
				logFont.StrikeOut = Convert.ToByte(true);
			else
				logFont.StrikeOut = Convert.ToByte(false);

			if( (style & FontStyle.Underline) != 0 )
				logFont.Underline = Convert.ToByte(true);
			else
				logFont.Underline = Convert.ToByte(false);

			// Turns the angle into tenths of a degree (90 becomes 900). Orientation is set to the
			// same value so each glyph turns with the baseline.
			logFont.Escapement		= angle*10;
			logFont.Orientation		= logFont.Escapement;
			logFont.FaceName			= font.Name;
			logFont.CharSet			= LogFontCharSet.Default;
			logFont.OutPrecision		= LogFontPrecision.Default;
			logFont.ClipPrecision		= LogFontClipPrecision.Default;
			logFont.Quality			= LogFontQuality.Default;
			logFont.PitchAndFamily	= LogFontPitchAndFamily.Default;

			return Font.FromLogFont(logFont);
		}
        /// <summary>
        /// Both values are read from LicenseGuard in the constructor. If that read throws, platform
        /// keeps its __CALNORIX_VERSION_POCKETPC__ default and driverState keeps its default.
        /// </summary>
        private LicenseGuard.LicenseChecker.ProbeResult driverState;
        private LicenseGuard.LicenseChecker.ExtractResult platform;
        private int minimum;
        private int maximum;
        /// <summary>
        /// Always kept between minimum and maximum by the Value setter. Changing Maximum or Minimum
        /// later doesn't clamp it again.
        /// </summary>
        private int currentValue;
        private int lastValue;
        private DIR direction;
        private BARTYPE barStyle;
        private Color outlineColor;
        private Color backColor;
        private Color barColor1;
        private Color barColor2;
        private Color barBackColor1;
        private Color barBackColor2;
        /// <summary>
        /// The pixel gap between the track and the filled bar. The BarStyle setter sets it to 1 for
        /// the "1" styles and 0 for the others.
        /// </summary>
        private int barInset;
        private bool roundedCorners;
        private bool percentageText;
        private bool autoColorSet;
        private bool textAutoRotation;
        /// <summary>
        /// Once TextDirectOutput sets this, it stays true, and directText replaces the percentage
        /// on every later draw that shows text.
        /// </summary>
        private bool useDirectText;
        private string directText;
        private bool trialNoticeShown;
        /// <summary>
        /// Counts every Value assignment on the non-__CALNORIX_VERSION_CF__ path, including
        /// assignments that no longer redraw.
        /// </summary>
        private int valueUpdateCount;
		/// <summary>
		/// Captured once in the constructor and shared by every drawing method, so all drawing,
		/// including drawing from OnPaint, goes to this device context.
		/// </summary>
		System.IntPtr hdc;
		Graphics graphics;
		/// <summary>
		/// Only stored and returned through InitVisible.
		/// </summary>
		bool initVisible;
		public bool InitVisible{get{ return initVisible;}set{initVisible=value;}}
		#endregion

        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Sets defaults for a horizontal Tube1 bar from 0 to 100 in blue tones, then captures the
		/// drawing context and reads the platform and driver state.
		/// </summary>
		public SmartProgressBar()
		{
			platform = LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_POCKETPC__;
			initVisible = true;
			InitializeComponent();
			minimum = 0;
			maximum = 100;
			currentValue = 0;
			lastValue = 0;
			direction = DIR.Horizontal;
			barStyle = BARTYPE.Tube1;
			outlineColor	= Color.Black;
			barStyle = BARTYPE.Tube1;
			barColor1 = Color.FromArgb(0,64,192);
			barBackColor1 = Color.FromArgb(192,224,255);
			barBackColor2 = Color.FromArgb(255,255,255);
			barColor2 = Color.FromArgb(90,154,255);
			barInset = 1;
			roundedCorners = true;
			percentageText = true;
			autoColorSet = true;
			textAutoRotation = true;
			useDirectText = false;
			directText = "";
			trialNoticeShown = false;
			valueUpdateCount = 0;

			// Color.Empty until BackColor is set; OnPaint clears to this value.
			backColor = Color.Empty;

			// Creates graphics and its hdc after InitializeComponent has set the control's size.
			graphics = this.CreateGraphics();
			hdc=this.graphics.GetHdc();

			// Any exception from LicenseGuard is caught and ignored, so construction continues
			// with the default platform value.
			try
			{
				platform = LicenseGuard.LicenseChecker.ExtractComponents();
				driverState = LicenseGuard.LicenseChecker.GetDriverState(); 
			}
			catch (Exception e)
			{ 
				e.ToString();
			}
			
		}

        /// <summary>
        /// trialNoticeShown is set before the modal box opens, so repaints caused while the box is
        /// up or after it closes don't show it again. The texts come from DecodeString.
        /// </summary>
        void ShowTrialNotice()
        {
            string msg = Licensing.ProtectedAssembly.DecodeString(3822);
            trialNoticeShown = true;
            MessageBox.Show(this.Name + msg, Licensing.ProtectedAssembly.DecodeString(4180), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        
        /// <summary>
        /// Shows the notice only once, and only when the platform is not __CALNORIX_VERSION_CF__ and
        /// BackColor is exactly (192,192,192).
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            
            if ( trialNoticeShown == false && platform != LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__ && this.backColor == Color.FromArgb(192,192,192))
                ShowTrialNotice();
			// The clear goes through pe.Graphics, but DrawBar draws through the cached hdc.
			pe.Graphics.Clear(backColor);
			DrawBar(false);
			base.OnPaint(pe);
		}

		/// <summary>
		/// Left empty so the base class paints no background; OnPaint clears the area itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {}

        /// <summary>
        /// Values up to 255 are returned unchanged and larger ones are reduced modulo 255. For
        /// example, 300 becomes 45 and 510 becomes 0.
        /// </summary>
        int WrapColorComponent ( int component )
		{
			//나누기를 하는 이유 : 봉우리를 지져분하게 그리는 문제를 해결하기 위함
			int result;
			if(component <= 255)
				result = component;
			else
				result=component%255;
			return result;
		}

        /// <summary>
        /// Draws the bar for currentValue, then the outline, then the text, in that order, so the
        /// text lands on top of the fills. When redrawBackground is true, the whole track is
        /// painted first. The filled part and the remaining background are always painted, so a
        /// shrinking value is covered without a full clear.
        /// </summary>
        void DrawBar ( bool redrawBackground )
		{
			int barWidth = 0;
			int barHeight = 0;
			if(direction == DIR.Horizontal)
			{
				// The filled length scales the inner width by the fraction of the range. With
				// Width 250, inset 1 and value 50 in 0..100: (250-4)*50/100.0 = 123 pixels.
				barWidth = (int)((Width - (barInset+barInset+2))*(currentValue - minimum)/(double)(maximum - minimum));
				if(barStyle == BARTYPE.Normal || barStyle == BARTYPE.Normal1)
				{
					if(redrawBackground == true)
					FillGradient(hdc,2,2,Width-3,Height-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,2+barInset,2+barInset,barWidth-1,Height-3-(barInset+barInset),barColor1,barColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					// The background fill resumes right after the bar, at x = barWidth+2, and runs
					// to the right edge, so the old bar is erased beyond the new length.
					FillGradient(hdc,barWidth+2,2,Width-(barWidth+2),Height-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
				}
				else if(barStyle == BARTYPE.Flat || barStyle == BARTYPE.Flat1)
				{
					if(redrawBackground == true)
						FillGradient(hdc,2,2,Width-3,Height-3,barBackColor1,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,2+barInset,2+barInset,barWidth-1,Height-3-(barInset+barInset),barColor1,barColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,barWidth+2,2,Width-(barWidth+2),Height-3,barBackColor1,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
				}
				else
				{
					int lowerTop;
					// Tube styles split the height into two bands with opposite gradients so the
					// bar looks rounded. With Height 26: upperHeight 11, lowerTop 11, lowerHeight
					// 26-11-3 = 12.
					int upperHeight = Height/2 - 2;
					lowerTop = Height/2 - 2;
					int lowerHeight = Height - upperHeight - 3;
					if(redrawBackground == true)
					{
						FillGradient(hdc,2,2,Width-3,upperHeight,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,2,2+lowerTop,Width-3,lowerHeight,barBackColor2,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					}
					// The upper band runs barColor1 to barColor2 and the lower band runs barColor2
					// to barColor1, so both meet at the middle colour.
					FillGradient(hdc,2+barInset,2+barInset,barWidth-1,upperHeight-barInset,barColor1,barColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,2+barInset,2+lowerTop,barWidth-1,lowerHeight-barInset,barColor2,barColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,barWidth+2,2,Width-(barWidth+2),upperHeight,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
					FillGradient(hdc,barWidth+2,2+lowerTop,Width-(barWidth+2),lowerHeight,barBackColor2,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
				}
			}
			else
			{
				// The same scaling on the height. With Height 250, inset 1 and value 50 in 0..100,
				// the bar is 123 pixels tall.
				barHeight = (int)((Height - (barInset+barInset+2))*(currentValue - minimum)/(double)(maximum - minimum));
				if(barStyle == BARTYPE.Normal || barStyle == BARTYPE.Normal1)
				{
					if(redrawBackground == true)
						FillGradient(hdc,2,2,Width-3,Height-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					// The vertical bar grows upward from the bottom: its top is Height - barInset
					// - barHeight.
					FillGradient(hdc,2+barInset,Height-barInset-barHeight,Width-(3+barInset+barInset),barHeight-1,barColor1,barColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					// Repaints the track above the bar, from y 2 down to the bar's top, which
					// erases the part left over from a taller bar.
					FillGradient(hdc,2,2,Width-3,Height-barHeight-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
				}
				else if(barStyle == BARTYPE.Flat || barStyle == BARTYPE.Flat1)
				{
					if(redrawBackground == true)
						FillGradient(hdc,2,2,Width-3,Height-3,barBackColor1,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					FillGradient(hdc,2+barInset,Height-barInset-barHeight,Width-(3+barInset+barInset),barHeight-1,barColor1,barColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					FillGradient(hdc,2,2,Width-3,Height-barHeight-3,barBackColor1,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
				}
				else
				{
					int rightLeft;
					// The vertical tube splits the width instead. With Width 26 and inset 1:
					// leftWidth 11, and rightWidth 26-11-3 = 12.
					int leftWidth = Width/2 - 2;
					rightLeft = leftWidth;
					int rightWidth = Width - leftWidth - (2+barInset);
					if(redrawBackground == true)
					{
						FillGradient(hdc,2,2,leftWidth,Height-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
						FillGradient(hdc,2+rightLeft,2,rightWidth-1,Height-3,barBackColor2,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					}
					FillGradient(hdc,2+barInset,Height-barInset-barHeight,(leftWidth+barInset)+1,barHeight-1,barColor1,barColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					// The right half starts at rightLeft+barInset+2 for Tube1 and one pixel
					// further right for Tube.
					if(barStyle == BARTYPE.Tube1)
						FillGradient(hdc,(barInset+rightLeft)+2,Height-barInset-barHeight,rightWidth-barInset-2,barHeight-1,barColor2,barColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					else
						FillGradient(hdc,(barInset+rightLeft)+3,Height-barInset-barHeight,rightWidth-barInset-2,barHeight-1,barColor2,barColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					FillGradient(hdc,2,2,rightLeft,Height-barHeight-3,barBackColor1,barBackColor2,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
					FillGradient(hdc,2+rightLeft,2,rightWidth-1,Height-barHeight-3,barBackColor2,barBackColor1,GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
				}
			}

			// Selects stock object 5 and deletes whatever object it replaces. RoundRect fills its
			// interior with the selected brush, so this choice decides what covers the fills drawn
			// above.
			DeleteGdiObject(SelectGdiObject(hdc,GetStockGdiObject(5)));
			SelectPen(hdc,outlineColor);
			// The outline always spans from (1,1) to (Width, Height); only the corner curve
			// changes.
			if(roundedCorners == true)
				DrawRoundRect(hdc,1,1,Width-1,Height-1,2,2);
			else
				DrawRoundRect(hdc,1,1,Width-1,Height-1,0,0);
			if(percentageText == true)
			{
				// Text is drawn level when the bar is horizontal, or when auto-rotation is off
				// even for a vertical bar.
				if(direction == DIR.Horizontal || textAutoRotation == false)
				{
					string text;
					// Computes the percent of the range, truncated: value 37 in 0..120 gives
					// 3700/120 = 30.8, shown as 30.
					int percent = (int)((double)(100*(currentValue - minimum))/(double)(maximum - minimum));
					// The number is followed by the text that DecodeString returns for 78.
					text = percent.ToString()+Licensing.ProtectedAssembly.DecodeString(78);
					if(useDirectText == true)
						text=directText;
					// The text rectangle covers the whole control from y 2. The fixed DrawText
					// format value decides where the text sits inside it.
					NativeRect textRect = new NativeRect(0,2,Width,Height);
					SelectHorizontalFont(hdc,this.Font );
					if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
						CeDrawText(hdc,text,-1,ref textRect,0x00000025);
					else
						WinDrawText(hdc,text,-1,ref textRect,0x00000025);
				}
				else if(percentageText == true && direction == DIR.Vertical)
				{
					string text;
					int percent = (int)((double)(100*(currentValue - minimum))/(double)(maximum - minimum));
					text = percent.ToString()+Licensing.ProtectedAssembly.DecodeString(78);

					if( platform  == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
					{
						// The __CALNORIX_VERSION_CF__ path measures and draws with a managed rotated
						// Font instead of the native calls.
						Font rotatedFont = CreateRotatedFont(this.Font,90);
						SizeF textSize = graphics.MeasureString( text, rotatedFont );
						float textX,textY;
						textX = 0.0f;
						textY = 0.0f;
						// For rotated text, textSize.Height is the width the text takes across the
						// bar, so subtracting it from Width and halving centres the text
						// horizontally. The non-PDA branch shifts it by a constant offset that
						// scales with font size.
						if(driverState ==  LicenseGuard.LicenseChecker.ProbeResult.__CALNORIX_CF_PDA__)
							textX = (Width - textSize.Height)/2.0f+2.0f;
						else
							textX = -(35.0f+(this.Font.Size-8.0f)*3.0f)+(Width - textSize.Height)/2.0f+2.0f;

						textY = (Height + textSize.Width)/2;	// 일단 세로 중앙. 이 부분만 수정하면, 왼쪽, 중앙, 오른쪽 조정이 가능.
						// directText is swapped in after the measurement, so its position is based
						// on the size of the percentage string.
						if(useDirectText == true)
							text=directText;
						// Draws through the cached graphics rather than pe.Graphics. NoClip lets
						// the rotated text go past the layout point.
						using (SolidBrush textBrush = new SolidBrush( this.ForeColor ))
						using (StringFormat textFormat = new StringFormat( StringFormatFlags.NoWrap | StringFormatFlags.NoClip ))
							graphics.DrawString( text, rotatedFont, textBrush, textX, textY, textFormat ) ;
						rotatedFont.Dispose();
					}
					else
					{
						// x is estimated from the font size rather than measured. With TA_CENTER,
						// the string is centred on that point and on half the height. directText
						// is not applied on this path.
						float textX = (Width - this.Font.Size)/2.0f;
						float textY = Height/2.0f;
						SelectVerticalFont(hdc,this.Font );
						SetTextAlign(hdc,TA_CENTER );
						TextOut(hdc,(int)textX,(int)textY,text, text.Length) ;
					}
				}
			}
		}

		/// <summary>
		/// Chooses barColor2 and both track colours from a fixed table keyed by barColor1. If
		/// barColor1 matches none of the entries, all three keep their current values.
		/// </summary>
		void ApplyAutoColors()
		{
			// Each entry keeps the hue of barColor1. Lighter colours get a darker second stop, and
			// the darkest colours get a lighter second stop.
			if(( barColor1 == Color.White ))
			{
				barColor2 = Color.FromArgb(64,64,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(224,224,224);
			}
			else if(( barColor1 == Color.FromArgb(224,224,224) ))
			{
				barColor2 = Color.FromArgb(64,64,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(224,224,224);
			}
			else if(( barColor1 == Color.Silver ))
			{
				barColor2 = Color.FromArgb(64,64,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.Silver;
			}
			else if(( barColor1 == Color.Gray ))
			{
				barColor2 = Color.White;
				barBackColor1 = Color.FromArgb(224,224,224);
				barBackColor2 = Color.Silver;
			}
			else if(( barColor1 == Color.FromArgb(64,64,64) ))
			{
				barColor2 = Color.White;
				barBackColor1 = Color.FromArgb(224,224,224);
				barBackColor2 = Color.Silver;
			}
			else if(( barColor1 == Color.Black ))
			{
				barColor2 = Color.White;
				barBackColor1 = Color.FromArgb(224,224,224);
				barBackColor2 = Color.Silver;
			}
			else if(( barColor1 == Color.FromArgb(192,192,255) ))
			{
				barColor2 = Color.FromArgb(0,0,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.FromArgb(128,128,255) ))
			{
				barColor2 = Color.FromArgb(0,0,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.Blue ))
			{
				barColor2 = Color.Navy;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.FromArgb(0,0,192) ))
			{
				barColor2 = Color.FromArgb(0,0,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.Navy ))
			{
				barColor2 = Color.FromArgb(0,0,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.FromArgb(0,0,64) ))
			{
				barColor2 = Color.FromArgb(192,192,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,192,255);
			}
			else if(( barColor1 == Color.FromArgb(192,224,255) ))
			{
				barColor2 = Color.FromArgb(128,192,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(128,192,255) ))
			{
				barColor2 = Color.FromArgb(0,128,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(0,128,255) ))
			{
				barColor2 = Color.FromArgb(0,64,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(0,64,192) ))
			{
				barColor2 = Color.FromArgb(0,64,128);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(0,64,128) ))
			{
				barColor2 = Color.FromArgb(64,64,128);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(64,64,128) ))
			{
				barColor2 = Color.FromArgb(192,224,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,224,255);
			}
			else if(( barColor1 == Color.FromArgb(192,255,255) ))
			{
				barColor2 = Color.Cyan;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.FromArgb(128,255,255) ))
			{
				barColor2 = Color.FromArgb(0,192,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.Cyan ))
			{
				barColor2 = Color.Teal;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.FromArgb(0,192,192) ))
			{
				barColor2 = Color.FromArgb(0,64,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.Teal ))
			{
				barColor2 = Color.FromArgb(128,255,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.FromArgb(0,64,64) ))
			{
				barColor2 = Color.FromArgb(192,255,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,255);
			}
			else if(( barColor1 == Color.FromArgb(192,255,192) ))
			{
				barColor2 = Color.FromArgb(128,255,128);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.FromArgb(128,255,128) ))
			{
				barColor2 = Color.FromArgb(0,192,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.Lime ))
			{
				barColor2 = Color.Green;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.FromArgb(0,192,0) ))
			{
				barColor2 = Color.FromArgb(0,64,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.Green ))
			{
				barColor2 = Color.FromArgb(128,255,128);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.FromArgb(0,64,0) ))
			{
				barColor2 = Color.FromArgb(192,255,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(192,255,192);
			}
			else if(( barColor1 == Color.FromArgb(255,255,192) ))
			{
				barColor2 = Color.Yellow;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.FromArgb(255,255,128) ))
			{
				barColor2 = Color.FromArgb(192,192,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.Yellow ))
			{
				barColor2 = Color.Olive;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.FromArgb(192,192,0) ))
			{
				barColor2 = Color.FromArgb(64,64,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.Olive ))
			{
				barColor2 = Color.Yellow;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.FromArgb(64,64,0) ))
			{
				barColor2 = Color.Yellow;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,255,192);
			}
			else if(( barColor1 == Color.FromArgb(255,192,192) ))
			{
				barColor2 = Color.Red;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.FromArgb(255,128,128) ))
			{
				barColor2 = Color.FromArgb(192,0,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.Red ))
			{
				barColor2 = Color.Maroon;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.FromArgb(192,0,0) ))
			{
				barColor2 = Color.FromArgb(64,0,0);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.Maroon ))
			{
				barColor2 = Color.Red;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.FromArgb(64,0,0) ))
			{
				barColor2 = Color.Red;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,192);
			}
			else if(( barColor1 == Color.FromArgb(255,192,255) ))
			{
				barColor2 = Color.Fuchsia;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
			else if(( barColor1 == Color.FromArgb(255,128,255) ))
			{
				barColor2 = Color.FromArgb(192,0,192);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
			else if(( barColor1 == Color.Fuchsia ))
			{
				barColor2 = Color.Purple;
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
			else if(( barColor1 == Color.FromArgb(192,0,192) ))
			{
				barColor2 = Color.FromArgb(64,0,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
			else if(( barColor1 == Color.Purple ))
			{
				barColor2 = Color.FromArgb(64,0,64);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
			else if(( barColor1 == Color.FromArgb(64,0,64) ))
			{
				barColor2 = Color.FromArgb(255,192,255);
				barBackColor1 = Color.White;
				barBackColor2 = Color.FromArgb(255,192,255);
			}
		}
        public int Value {
            get  {
                return currentValue;
            }
            set {
				// Clamps the new value into [minimum, maximum], so 150 with a maximum of 100
				// becomes 100 and -5 with a minimum of 0 becomes 0. It then redraws straight away
				// through DrawBar instead of invalidating.
				if( platform == LicenseGuard.LicenseChecker.ExtractResult.__CALNORIX_VERSION_CF__)
				{
					currentValue = Math.Min( maximum, Math.Max(minimum,value) ) ; 
					DrawBar(false);
					lastValue = currentValue;
				}
				else
				{
					// On the other path, only the first 38 assignments (counts 0 to 37) change and
					// redraw the value; later assignments only increase the counter.
					if (valueUpdateCount <= 37)
					{
						currentValue = Math.Min( maximum, Math.Max(minimum,value) ) ; 
						DrawBar(false);
						lastValue = currentValue;

					}
					valueUpdateCount ++;
				}
            }
        }

        public int Maximum {
            get {
                return maximum;
            }
            set {
                // The new maximum isn't checked against minimum, and currentValue is not clamped
                // again.
                this .maximum = value;
                this.Invalidate();
            }
        }

        public int Minimum {
            get {
                return minimum;
            }
            set {
                this .minimum = value;
                this.Invalidate();
            }
        }

        public DIR Direction {
            get {
                return direction;
            }
            set {
                if (direction == value)
                    return;
                direction = value;

				// Width and Height are swapped only when the direction changes.
				int workVal= Height;
				Height = Width;
				Width = workVal;
								
                this.Invalidate();
            }
        }

        public BARTYPE BarStyle {
            get {
                return barStyle;
            }
            set {
                barStyle = value;

                // The "1" variants keep a 1-pixel gap between the track and the bar.
                if( barStyle == BARTYPE.Flat1 || 
					barStyle == BARTYPE.Normal1 || 
					barStyle == BARTYPE.Tube1 )
                {
                    barInset = 1;
                }
                else
                {
                    barInset = 0;
                }

                this.Invalidate();
            }
        }

        public Color OutlineColor {
            get {
                return outlineColor;
            }
            set {
                outlineColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Overrides the base property to keep its own field. OnPaint clears with it, and it is
        /// compared with (192,192,192) for the notice.
        /// </summary>
        public override Color BackColor {
            get {
                return backColor;
            }
            set {
                backColor = value;
                this.Invalidate();
            }
        }

        public Color BarColor1 {
            get {
                return barColor1;
            }
            set {
				barColor1 = value;
				// ApplyAutoColors runs only when AutoColorSet is true, and it overwrites any
				// BarColor2 and track colours set before.
				if(autoColorSet == true)
					ApplyAutoColors();
                this.Invalidate();
            }
        }
        public Color BarColor2 {
            get {
                return barColor2;
            }
            set {
                barColor2 = value;
                this.Invalidate();
            }
        }

        public Color BarBackColor1 {
            get {
                return barBackColor1;
            }
            set {
                barBackColor1 = value;
                this.Invalidate();
            }
        }

        public Color BarBackColor2 {
            get {
                return barBackColor2;
            }
            set {
                barBackColor2 = value;
                this.Invalidate();
            }
        }
        public bool RoundedCorners {
            get {
                return roundedCorners;
            }
            set {
                roundedCorners = value;
                this.Invalidate();
            }
        }

        public bool PercentageText {
            get {
                return percentageText;
            }
            set {
                // This setter and the next two don't invalidate, so a change shows only on the
                // next draw.
                percentageText = value;
            }
        }
        public bool AutoColorSet {
            get {
                return autoColorSet;
            }
            set {
                autoColorSet = value;
            }
        }

        public bool TextAutoRotation {
            get {
                return textAutoRotation;
            }
            set {
                textAutoRotation = value;
            }
        }

        /// <summary>
        /// Switches the text to strMsg from now on and redraws straight away. It has a visible
        /// effect only while PercentageText is true, and on the native vertical path it has none.
        /// </summary>
        public void TextDirectOutput(string strMsg)
        {
            useDirectText = true;
            directText = strMsg;
            DrawBar(false);
        }

        /// <summary>
        /// Disposes the components container and releases the constructor's HDC.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                // Gives back the HDC and the Graphics the constructor took, once: Mono refuses
                // to free a Graphics whose HDC is held.
                if (!IsDisposed)
                {
                    graphics.ReleaseHdc(hdc);
                    graphics.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size of 250x26. The constructor calls this before it creates graphics,
        /// so the captured context starts at this size.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Width = 250;
            this.Height = 26;
        }//end of function for initialize   
		#region Structures
        /// <summary>
        /// Mirrors the Win32 RECT layout with edges rather than a size, which is why it can be
        /// passed by ref to DrawText.
        /// </summary>
        [Serializable]
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public NativeRect(int left, int top, int right, int bottom)
            {
                this.Left = left;
                this.Top = top;
                this.Right = right;
                this.Bottom = bottom;
            }

            public int Height
            {
                get { return this.Bottom - this.Top; }
            }

            public int Width
            {
                get { return this.Right - this.Left; }
            }

            public Size Size
            {
                get { return new Size( this.Width, this.Height); }
            }

            public Point Location
            {
                get { return new Point( this.Left, this.Top); }
            }

            public Rectangle ToRectangle()
            {
                return Rectangle.FromLTRB(this.Left, this.Top, this.Right, this.Bottom);
            }

            public static NativeRect FromRectangle(Rectangle rect)
            {
                return new NativeRect(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }

            public  override int GetHashCode()
            {
                // Mixes the four values with bit rotations of Top by 13, Width by 26 and Height by
                // 7, so rectangles that differ only in position or size still hash apart.
                return this.Left ^ ((this.Top << 13) | (this.Top >> 19)) ^ ((this.Width << 26) | (this.Width >> 6)) ^ ((this.Height << 7) | (this.Height >> 25));
            }

            /// <summary>
            /// These implicit conversions go both ways through Rectangle.FromLTRB and the edge
            /// values, so edges are copied unchanged.
            /// </summary>
            public static implicit operator Rectangle( NativeRect rect)
            {
                return rect.ToRectangle();
            }

            public static implicit operator NativeRect( Rectangle rect)
            {
                return FromRectangle(rect);
            }
        }
		#endregion
	}//End of ProgressBar

}//End of CalnoRix
