/*
 * Draws a progress bar by painting directly onto a native device context with GDI gradient fills,
 * an outline rectangle and optional percentage or custom text. Most native calls are imported
 * twice: a coredll.dll entry point used when OSid is 3 and a Gdi32/User32 entry point otherwise,
 * and small wrapper methods choose between them. Property setters store the range, colors, style
 * and direction in fields. Most then call Invalidate, so the next paint runs OnPaint and then
 * Draw; Value and TextDirectOutput call Draw immediately instead. Draw converts the current value
 * into a filled length, paints the filled and unfilled regions for the chosen BARTYPE and DIR,
 * outlines the bar, then draws the text last.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace CalnoRix
{
    /// <summary>
    /// Exposes range, value, colors, style and direction as properties. The bar is rendered only
    /// through the native handle pEdttHDBit and, for rotated text on the coredll path, through the
    /// Graphics held in ts.
    /// </summary>
    public class SmartProgressBar : System.Windows.Forms.Control, SuspendLayoutInitial
    {
        #region enum
        /// <summary>
        /// Normal fills each region with one two-color gradient. Flat uses the same color at both
        /// ends, so it paints solid blocks. Tube splits each region into two bands with mirrored
        /// gradients. The variants ending in 1 make BarStyle set borderWidth to 1, which insets the
        /// filled part by one pixel on each side.
        /// </summary>
        public enum BARTYPE { Normal = 1, Normal1, Tube, Tube1, Flat, Flat1 }
        /// <summary>
        /// Horizontal fills from left to right and Vertical fills from the bottom upward. Switching
        /// between them swaps Width and Height in the Direction setter.
        /// </summary>
        public enum DIR { Horizontal = 1, Vertical }
        #endregion

        #region 변수선언
        /// <summary>
        /// Chooses how CalcFontLog sizes the rotated font and how far the vertical text is shifted
        /// on the coredll path. Only 1, 2 and 3 are handled; any other value leaves the LogFont
        /// height unset and the text x position at 0.
        /// </summary>
        private int rotatingField;
        /// <summary>
        /// Platform switch read by every native wrapper: 3 routes calls to the coredll.dll imports,
        /// and any other value routes them to Gdi32.dll and User32.dll. It also disables the
        /// BackColor warning in OnPaint and the redraw limit in Value.
        /// </summary>
        private int OSid;
        /// <summary>
        /// currentValue is the clamped position that Draw uses, and val receives the same number
        /// after each accepted Value set. borderWidth is 0 or 1, as chosen by BarStyle, and is
        /// subtracted twice (once per side) from the fill extent.
        /// </summary>
        private int
            min = 0, max = 100, val = 0, currentValue = 0,
            borderWidth = 0;
        private DIR barDir = DIR.Horizontal;
        private BARTYPE barStyle = BARTYPE.Normal;
        /// <summary>
        /// topBarColor and midTopBarColor are the two ends of the gradient for the filled part;
        /// bottomBarColor and midBottomBarColor do the same for the unfilled part. barBackColor
        /// backs the BackColor property.
        /// </summary>
        private Color
            bColor = Color.Black,  // barb outline
            barBackColor = Color.Silver,
            topBarColor = Color.Blue,
            midTopBarColor = Color.FromArgb(0xff, 0xc0, 0xc0),
            bottomBarColor = Color.FromArgb(0xff, 0x80, 0x80),
            midBottomBarColor = Color.Red;
        /// <summary>
        /// Rounded corners switch the outline from square corners to a RoundRect with a 2 by 2
        /// corner ellipse. The percentage flag gates all text drawing in Draw.
        /// </summary>
        private bool boolRoundedEdges = false,
            boolPercentageText = false;
        /// <summary>
        /// When true, setting BarColor1 recomputes the three other bar colors through SetAutoColor.
        /// </summary>
        private bool autoColorSet = false;
        /// <summary>
        /// Read by Draw as TextAutoRotation. A vertical bar gets rotated text only when this is
        /// true; otherwise its text is drawn horizontally and centered, as on a horizontal bar.
        /// </summary>
        private bool autoDir = false;
        /// <summary>
        /// Once TextDirectOutput sets this, Draw shows strMsg instead of the computed percentage.
        /// No member of this class sets it back to false.
        /// </summary>
        private bool bTextDirOut = false;
        private string strMsg = "";

        /// <summary>
        /// Ensures the BackColor warning box appears at most once per control instance.
        /// </summary>
        private bool bWarningShown = false;
        /// <summary>
        /// Counts Value assignments on the non-coredll path; once it passes 37, further assignments
        /// are ignored.
        /// </summary>
        private int counter = 0;

        // 2007.02.16 Logic Flow(Split PaintMethod) 및 펜, 비트맵 변수 선언
        private IntPtr pEdttHDBit;				// 화면 HDC
        /// <summary>
        /// Used only in the vertical coredll branch of Draw, to measure and draw the rotated
        /// percentage text.
        /// </summary>
        private Graphics ts;					// PaintWindow 용도로 GDI+ 사용(나에는 더 비쌀텐데...)

        /// <summary>
        /// Backing field for InitVisible; starts as true.
        /// </summary>
        private bool bLayoutInitial = true;
        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose(true).
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Dll Import
        /// <summary>
        /// Each GDI function is imported twice: the coredll.dll version for OSid 3, and a Gdi32.dll
        /// version under a Gdi-prefixed name whose EntryPoint keeps the real export name.
        /// GradientFill takes the vertex array and the index mesh built by FillGradient.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool GradientFill(
            IntPtr hdc,
            GradientVertex[] pVertex,
            uint dwNumVertex,
            GradientRect[] pMesh,
            uint dwNumMesh,
            uint dwMode
        );

        [DllImport("Gdi32.dll", SetLastError = true)]
        static extern bool GdiGradientFill(
            IntPtr hdc,
            GradientVertex[] pVertex,
            uint dwNumVertex,
            GradientRect[] pMesh,
            uint dwNumMesh,
            uint dwMode
        );

        /// <summary>
        /// Renamed to CeRectangle so it does not clash with System.Drawing.Rectangle. It takes
        /// right and bottom edges, not width and height; DrawRectangle does that conversion.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "Rectangle", SetLastError = true)]
        static extern uint CeRectangle(IntPtr pEdttHDBit, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("Gdi32.dll", EntryPoint = "Rectangle", SetLastError = true)]
        static extern uint GdiRectangle(IntPtr pEdttHDBit, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        /// <summary>
        /// Takes edge coordinates plus the width and height of the corner ellipse. Passing 0 and 0
        /// gives square corners, which Draw uses when RoundedCorners is off.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool RoundRect(IntPtr pEdttHDBit, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        [DllImport("Gdi32.dll", EntryPoint = "RoundRect", SetLastError = true)]
        static extern bool GdiRoundRect(IntPtr pEdttHDBit, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);

        /// <summary>
        /// SelectObject returns the object previously selected in the device context, and the
        /// drawing helpers pass that straight into DeleteObjectApi.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr SelectObject(IntPtr pEdttHDBit, IntPtr obj);

        [DllImport("Gdi32.dll", EntryPoint = "SelectObject", SetLastError = true)]
        static extern IntPtr GdiSelectObject(IntPtr pEdttHDBit, IntPtr obj);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool DeleteObject(IntPtr obj);

        [DllImport("Gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
        static extern bool GdiDeleteObject(IntPtr obj);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr GetStockObject(int i);

        [DllImport("Gdi32.dll", EntryPoint = "GetStockObject", SetLastError = true)]
        static extern IntPtr GdiGetStockObject(int i);

        /// <summary>
        /// Called by DrawOutlineStyle with style 0 and width 1; the color is the COLORREF value
        /// built by rgb.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr CreatePen(int nStyle, int nWidth, uint pColor);

        [DllImport("Gdi32.dll", EntryPoint = "CreatePen", SetLastError = true)]
        static extern IntPtr GdiCreatePen(int nStyle, int nWidth, uint pColor);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr CreateSolidBrush(uint pColor);

        [DllImport("Gdi32.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        static extern IntPtr GdiCreateSolidBrush(uint pColor);

        /// <summary>
        /// The coredll import passes the NativeFont instance with default class marshaling, while
        /// the Gdi32 import below adds MarshalAs LPStruct. Both receive the LOGFONT-shaped layout
        /// of NativeFont.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        static extern IntPtr CreateFontIndirect([In()] NativeFont pC);

        [DllImport("Gdi32.dll", EntryPoint = "CreateFontIndirect", SetLastError = true)]
        static extern IntPtr GdiCreateFontIndirect([In()][MarshalAs(UnmanagedType.LPStruct)] NativeFont pC);

        [DllImport("coredll.dll", SetLastError = true)]
        static extern uint SetTextColor(IntPtr pEdttHDBit, uint pColor);

        [DllImport("Gdi32.dll", EntryPoint = "SetTextColor", SetLastError = true)]
        static extern uint GdiSetTextColor(IntPtr pEdttHDBit, uint pColor);

        /// <summary>
        /// Draw passes nCount as -1 so the native call finds the string length itself. On the
        /// desktop path the same function comes from User32.dll rather than Gdi32.dll.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int DrawText(IntPtr hDC, string lpString, int nCount, ref NativeRect lpRect, uint uFormat);  // 2007.02.27

        [DllImport("User32.dll", EntryPoint = "DrawText", SetLastError = true)]
        private static extern int GdiDrawText(IntPtr hDC, string
                                           lpString, int nCount, ref NativeRect lpRect, uint uFormat);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern int SetBkMode(IntPtr pEdttHDBit, int iBkMode);

        [DllImport("Gdi32.dll", EntryPoint = "SetBkMode", SetLastError = true)]
        private static extern int GdiSetBkMode(IntPtr pEdttHDBit, int iBkMode);

        /// <summary>
        /// SetTextAlign and TextOut have no coredll import, so Draw calls them only on the
        /// non-coredll vertical text path.
        /// </summary>
        [DllImport("Gdi32.dll", EntryPoint = "SetTextAlign", SetLastError = true)]
        private static extern uint GdiSetTextAlign(IntPtr hdc, uint fMode);

        [DllImport("Gdi32.dll", EntryPoint = "TextOut", SetLastError = true)]
        private static extern bool GdiTextOut(IntPtr hdc, int nXStart, int nYStart, string lpString, int iLen);
        #endregion

        #region internal static struct
        /// <summary>
        /// Mirrors the native GRADIENT_RECT: the indexes, within the vertex array, of the two
        /// vertices that form the upper-left and lower-right corners.
        /// </summary>
        private struct GradientRect
        {
            public uint UpperLeft;
            public uint LowerRight;

            public GradientRect(uint ul, uint lr)
            {
                UpperLeft = ul;
                LowerRight = lr;
            }
        }
        /// <summary>
        /// Mirrors the native TRIVERTEX layout: a pixel position plus four 16-bit color channels.
        /// FillGradient places each 8-bit channel in the high byte.
        /// </summary>
        private struct GradientVertex
        {
            public int X;
            public int Y;
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            public ushort Alpha;

            public GradientVertex(int x, int y, ushort ir, ushort ig, ushort ib, ushort a)
            {
                this.X = x;
                this.Y = y;
                Red = ir;
                Green = ig;
                Blue = ib;
                Alpha = a;
            }
        }



        /// <summary>
        /// Sequential class matching the native LOGFONT layout. Because it is a class it is passed
        /// by reference to CreateFontIndirect, and FaceName is marshaled inline as a fixed
        /// 32-character buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class NativeFont
        {
            public int Height;
            public int Width;
            public int Escapement;
            public int Orientation;
            public int Weight;
            public byte Italic;
            public byte Underline;
            public byte StrikeOut;
            public byte CharSet;
            public byte PitchAndFamily;
            public byte OutPrecision;
            public byte ClipPrecision;
            public byte Quality;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String FaceName;
        }
        // Win CC (Compact Edition)에서 Rect의 멤버들을 사용할 수 없어 만든 구조체	
        [Serializable]
        private struct NativeRect
        {
            /// <summary>
            /// Edges are stored as left, top, right and bottom, like the native RECT, so Width and
            /// Height are computed as differences rather than stored sizes.
            /// </summary>
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public NativeRect(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            /// <summary>
            /// Return the height for the rectangle
            /// </summary>
            public int Height()
            {
                return Bottom - Top;
            }

            /// <summary>
            /// Return the width for the rectangle
            /// </summary>
            public int Width()
            {
                return Right - Left;
            }

            /// <summary>
            /// Return the size of the rectangle
            /// </summary>
            public Size ToSize()
            {
                return new Size(Width(), Height());
            }

            /// <summary>
            /// Return the top left point for the rectangle
            /// </summary>
            public Point ToPoint()
            {
                return new Point(Left, Top);
            }

            /// <summary>
            /// Return a rectangle object bounded by this <see cref="NativeRect"/>
            /// </summary>
            /// <returns></returns>
            public Rectangle ToRectangle()
            {
                return Rectangle.FromLTRB(Left, Top, Right, Bottom);
            }

            public static NativeRect FromRectangle(Rectangle r)
            {
                // Rectangle.Right and Bottom equal X + Width and Y + Height, so converting back
                // with ToRectangle gives the same area.
                return new NativeRect(r.Left, r.Top, r.Right, r.Bottom);
            }

            /// <summary>
            /// Spport serialization and internal framework features
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Mixes Top shifted by 13 bits, Width by 26 and Height by 7 into Left with XOR.
                // The right shifts on int are arithmetic, so negative values carry their sign
                // bits. Example: Left 0, Top 1, Width 0, Height 0 gives 1 << 13 = 8192.
                return Left ^ ((Top << 13) | (Top >> 0x13))
                      ^ ((Width() << 0x1a) | (Width() >> 6))
                      ^ ((Height() << 7) | (Height() >> 0x19));
            }

            /// <summary>
            /// Implementing implicit cast to a Rectangle object. The Cast will allow the NativeRect structure to be passed
            /// to an API method without any further cast or code
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static implicit operator Rectangle(NativeRect value)
            {
                return value.ToRectangle();
            }

            /// <summary>
            /// Implicit cast from Rectangle to NativeRect the Call can simply pass a Rectangle object to methods that expect
            /// the NativeRect structure
            /// </summary>
            /// <param name="r"></param>
            /// <returns></returns>
            public static implicit operator NativeRect(Rectangle r)
            {
                return NativeRect.FromRectangle(r);
            }
        }

        /// <summary>
        /// Values passed as dwMode to GradientFill. RECT_H varies the color from left to right
        /// across the rectangle and RECT_V from top to bottom. Draw uses V for horizontal bars and
        /// H for vertical ones, so the shading always runs across the bar's thickness.
        /// </summary>
        public enum GRADIENTFILLMODE : uint
        {
            GRADIENT_FILL_RECT_H = 0x00000000,
            GRADIENT_FILL_RECT_V = 0x00000001
        }


        #endregion

        #region helper methods
        /// <summary>
        /// Reads and writes bLayoutInitial with no side effects; setting it does not trigger a
        /// repaint.
        /// </summary>
        public bool InitVisible
        {
            set { bLayoutInitial = value; }
            get { return bLayoutInitial; }
        }

        /// <summary>
        /// Packs a Color into a COLORREF-style value with red in the low byte and blue in bits 16
        /// to 23, dropping alpha. For example, Color.Blue (0, 0, 255) becomes 0x00FF0000 and (255,
        /// 128, 0) becomes 0x000080FF.
        /// </summary>
        private uint rgb(Color c)
        {
            return (uint)((int)c.R | ((int)c.G << 8) | ((int)c.B << 16));
        }
        /// <summary>
        /// Every OSid-based wrapper has this shape: OSid 3 calls the coredll import, and any other
        /// value calls the desktop import with the same arguments.
        /// </summary>
        private IntPtr SelectObjectApi(IntPtr e, IntPtr l)
        {
            if (OSid == 3)
            {
                return SelectObject(e, l);
            }
            else
            {
                return GdiSelectObject(e, l);
            }
        }

        private bool DeleteObjectApi(IntPtr o)
        {
            if (OSid == 3)
            {
                return DeleteObject(o);
            }
            else
            {
                return GdiDeleteObject(o);
            }
        }


        private IntPtr GetStockObjectApi(int i)
        {
            if (OSid == 3)
            {
                return GetStockObject(i);
            }
            else
            {
                return GdiGetStockObject(i);
            }
        }

        /// <summary>
        /// Creates a solid one-pixel pen in the given color and leaves it selected, deleting the
        /// pen it replaces. That new pen is in turn deleted by the next pen selection made through
        /// the same pattern.
        /// </summary>
        private void DrawOutlineStyle(IntPtr e, Color l)
        {
            IntPtr n;

            if (OSid == 3)
            {
                n = CreatePen(0, 1, rgb(l));
            }
            else
            {
                n = GdiCreatePen(0, 1, rgb(l));
            }

            DeleteObjectApi(SelectObjectApi(e, n));
        }

        /// <summary>
        /// Prepares the device context for the vertical text drawn by TextOut. It builds a font
        /// turned by 90 degrees, using the point size cast to int as its height (9.75 pt gives 9),
        /// selects it in place of the current font, and sets the text color to ForeColor with
        /// background mode 1.
        /// </summary>
        private void DrawVerticalTextAlignStyle(IntPtr pEdittHDBit, Font oC)
        {
            IntPtr pOutlineBrush;
            NativeFont oLogFont = new NativeFont();

            oLogFont.Height = (int)oC.Size;
            oLogFont.Width = 0;
            oLogFont.FaceName = oC.Name;

            FontStyle style = oC.Style;

            if ((style & FontStyle.Underline) != 0)
            {
                oLogFont.Underline = Convert.ToByte(true);
            }
            else
            {
                oLogFont.Underline = Convert.ToByte(false);
            }

            if ((style & FontStyle.Strikeout) != 0)
            {
                oLogFont.StrikeOut = Convert.ToByte(true);
            }
            else
            {
                oLogFont.StrikeOut = Convert.ToByte(false);
            }

            if ((style & FontStyle.Italic) != 0)
            {
                oLogFont.Italic = Convert.ToByte(true);
            }
            else
            {
                oLogFont.Italic = Convert.ToByte(false);
            }

            if ((style & FontStyle.Bold) != 0)
            {
                oLogFont.Weight = 700;
            }
            else
            {
                oLogFont.Weight = 400;
            }

            // Escapement and Orientation are given in tenths of a degree, so 900 turns both the
            // baseline and each glyph a quarter turn counterclockwise.
            oLogFont.Escapement = 900;
            oLogFont.OutPrecision = 0;
            oLogFont.Orientation = 900;
            oLogFont.PitchAndFamily = 0;
            oLogFont.Quality = 0;
            oLogFont.ClipPrecision = 0;

            // The new font stays selected in the device context while the font it replaced is
            // deleted. It is itself deleted when a later selection returns it.
            if (OSid == 3)
            {
                pOutlineBrush = CreateFontIndirect(oLogFont);
            }
            else
            {
                pOutlineBrush = GdiCreateFontIndirect(oLogFont);
            }

            DeleteObjectApi(SelectObjectApi(pEdittHDBit, pOutlineBrush));

            if (OSid == 3)
            {
                SetTextColor(pEdittHDBit, rgb(ForeColor));
                SetBkMode(pEdittHDBit, 1);
            }
            else
            {
                GdiSetTextColor(pEdittHDBit, rgb(ForeColor));
                GdiSetBkMode(pEdittHDBit, 1);
            }
        }

        /// <summary>
        /// Same steps as DrawVerticalTextAlignStyle but unrotated, with a scaled height of size ×
        /// 102 / 72 and CharSet 1. For example, a 9 pt font gives 12.75, which truncates to 12.
        /// </summary>
        private void DrawTextAlignStyle(IntPtr pEdittHDBit, Font oC)
        {
            IntPtr pOutLineBrush;
            NativeFont oLogFont = new NativeFont();

            oLogFont.Height = (int)(oC.Size * 102f / 72f);
            oLogFont.CharSet = 1;
            oLogFont.Width = 0;
            oLogFont.FaceName = oC.Name;

            FontStyle style = oC.Style;

            if ((style & FontStyle.Underline) != 0)
            {
                oLogFont.Underline = Convert.ToByte(true);
            }
            else
            {
                oLogFont.Underline = Convert.ToByte(false);
            }

            if ((style & FontStyle.Strikeout) != 0)
            {
                oLogFont.StrikeOut = Convert.ToByte(true);
            }
            else
            {
                oLogFont.StrikeOut = Convert.ToByte(false);
            }

            if ((style & FontStyle.Italic) != 0)
            {
                oLogFont.Italic = Convert.ToByte(true);
            }
            else
            {
                oLogFont.Italic = Convert.ToByte(false);
            }

            if ((style & FontStyle.Bold) != 0)
            {
                oLogFont.Weight = 700;
            }
            else
            {
                oLogFont.Weight = 400;
            }

            // Escapement and Orientation of 0 keep the text on a horizontal baseline.
            oLogFont.Escapement = 0;
            oLogFont.OutPrecision = 0;
            oLogFont.Orientation = 0;
            oLogFont.PitchAndFamily = 0;
            oLogFont.Quality = 0;
            oLogFont.ClipPrecision = 0;

            if (OSid == 3)
            {
                pOutLineBrush = CreateFontIndirect(oLogFont);
            }
            else
            {
                pOutLineBrush = GdiCreateFontIndirect(oLogFont);
            }
            DeleteObjectApi(SelectObjectApi(pEdittHDBit, pOutLineBrush));

            if (OSid == 3)
            {
                SetTextColor(pEdittHDBit, rgb(ForeColor));
                SetBkMode(pEdittHDBit, 1);
            }
            else
            {
                GdiSetTextColor(pEdittHDBit, rgb(ForeColor));
                GdiSetBkMode(pEdittHDBit, 1);
            }
        }

        /// <summary>
        /// Builds a managed Font from a LogFont turned by fontAngle degrees, copying the underline,
        /// bold, italic and strikeout flags. The angle is multiplied by 10 because LOGFONT expects
        /// tenths, so 90 becomes 900. The caller owns the returned Font and must dispose it, as
        /// Draw does after drawing.
        /// </summary>
        private Font CalcFontLog(Font oFont, int fontAngle)
        {
            LogFont oLogFontDetail = new LogFont();
            oLogFontDetail.FaceName = oFont.Name;
            oLogFontDetail.OutPrecision = LogFontPrecision.Default;
            oLogFontDetail.ClipPrecision = LogFontClipPrecision.Default;
            oLogFontDetail.Quality = LogFontQuality.Default;
            oLogFontDetail.PitchAndFamily = LogFontPitchAndFamily.Default;

            FontStyle style = oFont.Style;

            if ((style & FontStyle.Underline) != 0)
            {
                oLogFontDetail.Underline = Convert.ToByte(true);
            }
            else
            {
                oLogFontDetail.Underline = Convert.ToByte(false);
            }

            oLogFontDetail.Escapement = fontAngle * 10;
            oLogFontDetail.Orientation = oLogFontDetail.Escapement;

            // rotatingField picks the size rule. Values 1 and 3 give size × 96 / 67 with a fixed
            // width of 6 (9 pt gives 12.89, truncated to 12). Value 2 multiplies that by 9 and
            // sets the default character set (9 pt gives 116). Any other value leaves height and
            // width unset.
            switch (rotatingField)
            {
                case 1:
                case 3:
                    oLogFontDetail.Height = (int)(oFont.Size * 96F / 67F);
                    oLogFontDetail.Width = 6;
                    break;

                case 2:
                    oLogFontDetail.Height = (int)(oFont.Size * 96F / 67F * 9F);
                    oLogFontDetail.CharSet = LogFontCharSet.Default;
                    break;

                default:
                    break;
            }

            if ((style & FontStyle.Bold) != 0)
            {
                oLogFontDetail.Weight = LogFontWeight.Bold;
            }
            else
            {
                oLogFontDetail.Weight = LogFontWeight.Normal;
            }

            if ((style & FontStyle.Italic) != 0)
            {
                oLogFontDetail.Italic = Convert.ToByte(true);
            }
            else
            {
                oLogFontDetail.Italic = Convert.ToByte(false);
            }

            if ((style & FontStyle.Strikeout) != 0)
            {
                oLogFontDetail.StrikeOut = Convert.ToByte(true);
            }
            else
            {
                oLogFontDetail.StrikeOut = Convert.ToByte(false);
            }

            return Font.FromLogFont(oLogFontDetail);
        }
        #endregion

        #region 클래스 생성 관련 Method들 (Init, Paint, Resize, Dispose... etc)

        /// <summary>
        /// 컨트롤의 배경색이 SystemColor.Control 이거나 nor-transparent인 경우 경고 메세지
        /// </summary>
        private void WarningMessageBox()
        {
            // The message, prefixed with the control's Name, asks for BackColor to be set close to
            // the surrounding background color, and for Silver to be used in place of
            // SystemColors.Control.
            string strWarning = " (SmartProgressBar)의 BackColor속성 값을 설정 하시기 바랍니다. " + "\n" + "색상은 최대한 배경색상과 유사한 색상으로 설정 하시기 바랍니다.!" + "\n" + "\n" + "※ SystemColors.Control 인 경우 Color.Silver로 변경 하시기 바랍니다." + "\n" + "★★★ 배경색상과 동일한 색상으로 설정하시기 바랍니다. ★★★";
            // Setting the flag before the modal Show call means a repaint triggered while the box
            // is open does not open a second box.
            bWarningShown = true;
            System.Windows.Forms.MessageBox.Show(this.Name + strWarning, "SmartProgressBar - BackColor 속성값 설정", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Clears the managed paint surface to BackColor, then lets Draw paint the bar through the
        /// native handle. Draw(false) skips the full-interior pre-fill that passing true would add.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // 2008.01.16. Design Runtime에서 컨트롤 배경색 상이 설정 처리 -> SystemColor.Control 이면 Silver로 변경!
            if (bWarningShown == false && OSid != 3 && BackColor == Color.FromArgb(192, 192, 192))
            {
                // Shown only on the non-coredll path, and only when BackColor compares equal to
                // the ARGB value 192, 192, 192.
                WarningMessageBox();
            }

            // OnPaintBackground is empty, so this Clear is the only background erase that happens
            // before Draw.
            pe.Graphics.Clear(BackColor);
            Draw(false);
        }

        /// <summary>
        /// 2006-12-21 또는 이후의 버전에서는 Background는 Clear를 시킨후 Draw!!
        /// Testing had shown that drawing background each time caused a lot of flicker.
        /// Drawing it on creation and then not erasing it in any subsequent paints is even faster
        /// than just letting OS&apos;s default paint handle it, because you don&apos;t waste time
        /// painting it when there are no changes to it (which is most likely most of the time)
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /////////////////////////////////////////////////////////////////////////
        // Name:       AdjustColor
        // Purpose:    To see if a color, when added to 0xff, will go over the
        //				max value allowed for the unsigned char.
        // Parameters: int to be checked.
        // Returns:    Adjusted color value (unsigned char)

        private int AdjustColor(int c)
        {
            // Values above 255 wrap modulo 255, not 256: 300 gives 45, 510 gives 0 and 256 gives
            // 1. Values up to 255, including negatives, are returned unchanged.
            if (c > 0xff)
            {
                return (c % 0xff);
            }
            else
            {
                return c;
            }
        }

        /// <summary>
        /// Renders the whole bar into pEdttHDBit in a fixed order: the regions, then the outline,
        /// then the text, so each step paints over the previous ones. AutoDir true first fills the
        /// whole interior with the unfilled colors.
        /// </summary>
        private void Draw(bool AutoDir)
        {
            int iPaintLeft = 0;
            int verticalBarHeight = 0;

            if (this.barDir == DIR.Horizontal)
            {
                // Filled width in pixels: the interior width (Width minus 2 minus twice
                // borderWidth), scaled by (value − min) / (max − min) and truncated. With Width
                // 250, borderWidth 0, range 0 to 100 and value 40, that is 248 × 40 / 100 = 99.2,
                // giving 99. The product is formed in int before the cast to double, and max equal
                // to min makes the divisor zero.
                iPaintLeft = (int)((double)((this.Width - (borderWidth + borderWidth + 2)) * (this.currentValue - this.min)) / (double)(this.max - this.min));

                if (barStyle == BARTYPE.Normal || barStyle == BARTYPE.Normal1)
                {
                    if (AutoDir == true)
                    {
                        FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    }

                    // The filled part starts at x = 2 + borderWidth with width iPaintLeft − 1, so
                    // in the example it spans 98 pixels from x = 2. It is shaded from topBarColor
                    // at the top to midTopBarColor at the bottom.
                    FillGradient(pEdttHDBit, 2 + borderWidth, 2 + borderWidth, iPaintLeft - 1, base.Height - 3 - (borderWidth + borderWidth), topBarColor, midTopBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    // The unfilled part starts at x = iPaintLeft + 2 (101 in the example) with
                    // width Width − 101 = 149, reaching the right edge. Its height is Height − 3
                    // regardless of borderWidth.
                    FillGradient(pEdttHDBit, iPaintLeft + 2, 2, base.Width - (iPaintLeft + 2), base.Height - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                }
                else if (barStyle == BARTYPE.Flat || barStyle == BARTYPE.Flat1)
                {
                    if (AutoDir == true)
                    {
                        // Both gradient ends use the same color, so Flat styles paint solid blocks
                        // with the same geometry as Normal.
                        FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - 3, bottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    }

                    FillGradient(pEdttHDBit, 2 + borderWidth, 2 + borderWidth, iPaintLeft - 1, base.Height - 3 - (borderWidth + borderWidth), topBarColor, topBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    FillGradient(pEdttHDBit, iPaintLeft + 2, 2, base.Width - (iPaintLeft + 2), base.Height - 3, bottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                }
                else
                {
                    // Tube splits the height into an upper band and a lower band. For Height 26,
                    // i3DHeight is 11, the lower band starts 11 pixels below the top inset, and it
                    // is 26 − 11 − 3 = 12 pixels tall.
                    int i3DHeight = base.Height / 2 - 2;
                    int i3DTop = base.Height / 2 - 2;
                    int i3DBackHeight = base.Height - i3DHeight - 3;

                    if (AutoDir == true)
                    {
                        FillGradient(pEdttHDBit, 2, 2, base.Width - 3, i3DHeight, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                        FillGradient(pEdttHDBit, 2, 2 + i3DTop, base.Width - 3, i3DBackHeight, midBottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    }

                    // The upper band shades from the top color to the mid color and the lower band
                    // from mid back to top, mirroring the gradient across the seam between them.
                    FillGradient(pEdttHDBit, 2 + borderWidth, 2 + borderWidth, iPaintLeft - 1, i3DHeight - borderWidth, topBarColor, midTopBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    FillGradient(pEdttHDBit, 2 + borderWidth, 2 + i3DTop, iPaintLeft - 1, i3DBackHeight - borderWidth, midTopBarColor, topBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    FillGradient(pEdttHDBit, iPaintLeft + 2, 2, base.Width - (iPaintLeft + 2), i3DHeight, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                    FillGradient(pEdttHDBit, iPaintLeft + 2, 2 + i3DTop, base.Width - (iPaintLeft + 2), i3DBackHeight, midBottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_V);
                }
            }
            else
            {
                // Same formula applied along the height. For Height 250, range 0 to 100, value 40
                // and borderWidth 0, it gives 248 × 40 / 100, truncated to 99.
                verticalBarHeight = (int)((double)((this.Height - (borderWidth + borderWidth + 2)) * (this.currentValue - this.min)) / (double)(this.max - this.min));

                if (barStyle == BARTYPE.Normal || barStyle == BARTYPE.Normal1)
                {
                    if (AutoDir == true)
                    {
                        FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    }

                    // The filled part is anchored at the bottom: its top is Height − borderWidth −
                    // verticalBarHeight (151 in the example) and its height is verticalBarHeight −
                    // 1. The gradient runs from left to right.
                    FillGradient(pEdttHDBit, 2 + borderWidth, base.Height - borderWidth - verticalBarHeight, base.Width - (3 + borderWidth + borderWidth), verticalBarHeight - 1, topBarColor, midTopBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    // The unfilled part runs from y = 2 down toward the fill, covering Height −
                    // verticalBarHeight − 3 rows, which is 148 in the example.
                    FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - verticalBarHeight - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                }
                else if (barStyle == BARTYPE.Flat || barStyle == BARTYPE.Flat1)
                {
                    if (AutoDir == true)
                    {
                        FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - 3, bottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    }

                    FillGradient(pEdttHDBit, 2 + borderWidth, base.Height - borderWidth - verticalBarHeight, base.Width - (3 + borderWidth + borderWidth), verticalBarHeight - 1, topBarColor, topBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    FillGradient(pEdttHDBit, 2, 2, base.Width - 3, base.Height - verticalBarHeight - 3, bottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                }
                else
                {
                    // Vertical Tube splits the width into a left band of Width / 2 − 2 and a right
                    // band covering the rest minus 2 + borderWidth. For Width 26 and borderWidth
                    // 0, the bands are 11 and 13 pixels wide.
                    int i3DWidth = base.Width / 2 - 2;
                    int i3DBackWidth = base.Width - i3DWidth - (2 + borderWidth);

                    if (AutoDir == true)
                    {
                        FillGradient(pEdttHDBit, 2, 2, i3DWidth, base.Height - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                        FillGradient(pEdttHDBit, 2 + i3DWidth, 2, i3DBackWidth - 1, base.Height - 3, midBottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    }

                    FillGradient(pEdttHDBit, 2 + borderWidth, base.Height - borderWidth - verticalBarHeight, i3DWidth + borderWidth + 1, verticalBarHeight - 1, topBarColor, midTopBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);

                    // Tube1 always has borderWidth 1 and Tube has 0, so the differing constant
                    // puts the right filled band at the same x in both styles: 1 + 11 + 2 and 0 +
                    // 11 + 3 are both 14 for Width 26.
                    if (barStyle == BARTYPE.Tube1)
                    {
                        FillGradient(pEdttHDBit, borderWidth + i3DWidth + 2, base.Height - borderWidth - verticalBarHeight, i3DBackWidth - borderWidth - 2, verticalBarHeight - 1, midTopBarColor, topBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    }
                    else
                    {
                        FillGradient(pEdttHDBit, borderWidth + i3DWidth + 3, base.Height - borderWidth - verticalBarHeight, i3DBackWidth - borderWidth - 2, verticalBarHeight - 1, midTopBarColor, topBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    }

                    FillGradient(pEdttHDBit, 2, 2, i3DWidth, base.Height - verticalBarHeight - 3, bottomBarColor, midBottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                    FillGradient(pEdttHDBit, 2 + i3DWidth, 2, i3DBackWidth - 1, base.Height - verticalBarHeight - 3, midBottomBarColor, bottomBarColor, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H);
                }
            }

            // Selects stock object 5 and deletes the object it replaces, so the outline pass
            // starts from that stock object rather than whatever was selected before.
            DeleteObjectApi(SelectObjectApi(pEdttHDBit, GetStockObjectApi(5)));
            DrawOutlineStyle(pEdttHDBit, bColor);

            if (boolRoundedEdges)
            {
                // DrawRoundRect takes width and height, so 1, 1, Width − 1, Height − 1 gives edges
                // running from 1 to Width and from 1 to Height. The corner ellipse is 2 by 2 when
                // RoundedCorners is on.
                DrawRoundRect(pEdttHDBit, 1, 1, base.Width - 1, base.Height - 1, 2, 2);
            }
            else
            {
                DrawRoundRect(pEdttHDBit, 1, 1, base.Width - 1, base.Height - 1, 0, 0);
            }

            // ----------------------
            // Display 숫자(%) Text
            // -----------------------
            if (boolPercentageText == true && (barDir == DIR.Horizontal || autoDir == false))
            {
                // Percentage of the range, truncated: min 20, max 70 and value 45 give 100 × 25 /
                // 50 = 50, shown as "50%". This branch also handles vertical bars when
                // TextAutoRotation is off, drawing their text horizontally.
                int s = (int)((double)(100 * (currentValue - min)) / (double)(max - min));
                string strText = s.ToString() + "%";

                // Text set through TextDirectOutput replaces the percentage here whenever
                // PercentageText is on.
                if (bTextDirOut)
                {
                    strText = strMsg;
                }

                // The text box spans the whole control, with its top pushed down 2 pixels. Format
                // 0x25 is passed unchanged to both DrawText imports.
                NativeRect r = new NativeRect(0, 2, this.Width, this.Height);

                DrawTextAlignStyle(pEdttHDBit, Font);

                if (OSid == 3)
                {
                    DrawText(pEdttHDBit, strText, -1, ref r, 0x25);
                }
                else
                {
                    GdiDrawText(pEdttHDBit, strText, -1, ref r, 0x25);
                }

                // Returning here keeps the rotated-text branch below from also running.
                return;
            }

            // Reached only for vertical bars with TextAutoRotation on, since every other text case
            // has already returned above.
            if (boolPercentageText == true && barDir == DIR.Vertical)
            {
                int s = (int)((double)(100 * (currentValue - min)) / (double)(max - min));
                string strText = s.ToString() + "%";

                if (OSid == 3)
                {
                    // The rotated font is created on every draw and disposed after DrawString.
                    Font oRotatedFont = this.CalcFontLog(Font, 90);
                    SizeF oTextSize = ts.MeasureString(strText, oRotatedFont);

                    float fTextX = 0;
                    float fTextY = 0;

                    if (rotatingField == 1 || rotatingField == 3)
                    {
                        // After a 90-degree turn, the text's measured height lies across the bar,
                        // so x centers that height within Width and adds 2. For example, Width 26
                        // and height 14 give 8.
                        fTextX = (this.Width - oTextSize.Height) / 2.0f + 2.0f;
                    }
                    else if (rotatingField == 2)
                    {
                        // rotatingField 2 shifts the text further left by 35 plus 3 per point
                        // above 8: a 9 pt font moves it 38 pixels and a 12 pt font 47.
                        fTextX = -(35f + (Font.Size - 8f) * 3f) + (this.Width - oTextSize.Height) / 2.0f + 2.0f;
                    }

                    // The rotated string runs upward from its start point, so y sits below the
                    // center by half the measured width. For example, Height 250 and width 30 give
                    // 140.
                    fTextY = (this.Height + oTextSize.Width) / 2.0f;

                    // The custom text is substituted after measuring, so its position is still
                    // based on the size of the percentage string.
                    if (bTextDirOut)
                    {
                        strText = strMsg;
                    }

                    using (SolidBrush oTextBrush = new SolidBrush(ForeColor))
                    using (StringFormat oTextFormat = new StringFormat(StringFormatFlags.NoClip | StringFormatFlags.NoWrap))
                    {
                        ts.DrawString(strText, oRotatedFont, oTextBrush, fTextX, fTextY, oTextFormat);
                    }
                    oRotatedFont.Dispose();

                    return;
                }
                else
                {
                    // On the desktop vertical path, x is the control width minus the point size,
                    // halved, and y is the vertical middle. This branch always draws the
                    // percentage, never strMsg.
                    float l = (this.Width - Font.Size) / 2f;
                    float j = this.Height / 2f;

                    DrawVerticalTextAlignStyle(pEdttHDBit, Font);

                    GdiSetTextAlign(pEdttHDBit, 6);
                    GdiTextOut(pEdttHDBit, (int)l, (int)j, strText, strText.Length);
                }
            }
        }

        #region helper drawing methods
        // Alpha값은 사용하지 않음.
        private void FillGradient(IntPtr e, int l, int m, int n, int o, Color p, Color q, GRADIENTFILLMODE r)
        {
            // Fills the rectangle whose top-left is (l, m), with width n and height o, blending
            // from p at the first vertex to q at the second in the direction given by r.
            GradientVertex[] s = new GradientVertex[2];
            GradientRect[] t = new GradientRect[1];

            s[0].X = l;
            s[0].Y = m;
            // TRIVERTEX channels are 16-bit, so each 8-bit value moves into the high byte: 0xC0
            // becomes 0xC000.
            s[0].Red = (ushort)(p.R << 8);
            s[0].Green = (ushort)(p.G << 8);
            s[0].Blue = (ushort)(p.B << 8);
            s[0].Alpha = 0;

            s[1].X = l + n;
            s[1].Y = m + o;
            s[1].Red = (ushort)(q.R << 8);
            s[1].Green = (ushort)(q.G << 8);
            s[1].Blue = (ushort)(q.B << 8);
            s[1].Alpha = 0;

            // A single GRADIENT_RECT that pairs vertex 0 as the upper-left corner with vertex 1 as
            // the lower-right corner.
            t[0].LowerRight = 1;
            t[0].UpperLeft = 0;

            if (OSid == 3)
            {
                GradientFill(e, s, (uint)s.Length, t, (uint)t.Length, (uint)r);
            }
            else
            {
                GdiGradientFill(e, s, (uint)s.Length, t, (uint)t.Length, (uint)r);
            }
        }

        /// <summary>
        /// Converts width and height into the right and bottom edges that the native Rectangle
        /// expects. For example, (1, 1, 10, 5) draws with edges 1 to 11 and 1 to 6.
        /// </summary>
        private void DrawRectangle(IntPtr e, int l, int m, int n, int o)
        {
            int p = l + n;
            int q = m + o;

            if (OSid == 3)
            {
                CeRectangle(e, l, m, p, q);
            }
            else
            {
                GdiRectangle(e, l, m, p, q);
            }
        }

        /// <summary>
        /// Same width-and-height to edge conversion as DrawRectangle; p and q are passed through as
        /// the width and height of the corner ellipse.
        /// </summary>
        private void DrawRoundRect(IntPtr e, int l, int m, int n, int o, int p, int q)
        {
            int r = l + n;
            int s;

            if (OSid == 3)
            {
                s = m + o;

                RoundRect(e, l, m, r, s, p, q);
            }
            else
            {
                s = m + o;

                GdiRoundRect(e, l, m, r, s, p, q);
            }
        }
        #endregion

        #region initialization walala
        public SmartProgressBar()
        {
            // The default size is 250 × 26, a horizontal bar; the Direction setter swaps these
            // when Vertical is chosen.
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Width = 250;
            this.Height = 26;
        }
        #endregion



        protected override void Dispose(bool disposing)
        {
            // Releases the components container only on explicit disposal, then defers to
            // Control.Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region setVar[get/set]

        /// <summary>
        /// Clamps to the range Minimum to Maximum and redraws immediately through Draw instead of
        /// Invalidate. With a range of 0 to 100, 150 becomes 100 and −5 becomes 0.
        /// </summary>
        public int Value
        {
            get { return currentValue; }
            set
            {
                // On the coredll path every assignment is accepted and drawn.
                if (OSid == 3)
                {
                    currentValue = System.Math.Min(max, System.Math.Max(min, value));
                    Draw(false);
                    val = currentValue;
                    return;
                }

                //2006-12-21. 장치 간 성능 차이로 인해 UI를 처리하는 연산의 횟수에 제한을 둠.
                if (counter <= 37)
                {
                    // Only the first 38 assignments (counter 0 to 37) update and redraw. Later
                    // ones are dropped, so the getter keeps returning the last accepted value.
                    currentValue = System.Math.Min(max, System.Math.Max(min, value));
                    Draw(false);
                    val = currentValue;
                }
                // Incremented on every call, whether the value was accepted or not; no member of
                // this class resets it.
                counter++;
            }
        }

        /// <summary>
        /// Changing the range does not re-clamp the stored value; it only schedules a repaint. A
        /// value outside the new range is drawn as it stands until Value is set again.
        /// </summary>
        public int Maximum
        {
            get { return max; }
            set { max = value; Invalidate(); }
        }

        public int Minimum
        {
            get { return min; }
            set { min = value; Invalidate(); }
        }

        public DIR Direction
        {
            get { return barDir; }
            set
            {
                if (barDir == value)
                {
                    return;
                }

                barDir = value;

                // Swapping width and height keeps the bar's long side along the new direction: a
                // 250 × 26 horizontal bar becomes 26 × 250 vertical. The early return above
                // prevents a second swap when the same direction is set again.
                int iInt = base.Height;

                base.Height = base.Width;
                base.Width = iInt;

                Invalidate();
            }
        }

        public BARTYPE BarStyle
        {
            get { return barStyle; }
            set
            {
                barStyle = value;

                // borderWidth is derived only here, so changing the style is the only way to
                // toggle the one-pixel inset.
                if (value == BARTYPE.Flat1 || value == BARTYPE.Normal1 || value == BARTYPE.Tube1)
                {
                    borderWidth = 1;
                }
                else
                {
                    borderWidth = 0;
                }

                Invalidate();
            }
        }

        public Color OutlineColor
        {
            get { return bColor; }
            set
            {
                bColor = value;

                Invalidate();
            }
        }

        /// <summary>
        /// Overrides the Control property with barBackColor, which starts as Silver. OnPaint clears
        /// to this color and compares it when deciding whether to show the warning.
        /// </summary>
        public override Color BackColor
        {
            get { return barBackColor; }
            set
            {
                barBackColor = value;

                Invalidate();
            }
        }



        public Color BarColor1
        {
            get { return topBarColor; }
            set
            {
                topBarColor = value;

                // With AutoColorSet on, this overwrites BarColor2, BarBackColor1 and BarBackColor2
                // from the palette in SetAutoColor, so set those afterwards to override them.
                // Turning AutoColorSet on later does not recompute anything until BarColor1 is set
                // again.
                if (autoColorSet)
                {
                    SetAutoColor();
                }

                Invalidate();
            }
        }

        /// <summary>
        /// The far end of the filled part's gradient; on Tube styles it is the color at the seam
        /// between the two bands.
        /// </summary>
        public Color BarColor2
        {
            get { return midTopBarColor; }
            set
            {
                midTopBarColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// BarBackColor1 and BarBackColor2 play the same two roles for the unfilled part.
        /// </summary>
        public Color BarBackColor1
        {
            get { return bottomBarColor; }
            set
            {
                bottomBarColor = value;
                Invalidate();
            }
        }

        public Color BarBackColor2
        {
            get { return midBottomBarColor; }
            set
            {
                midBottomBarColor = value;
                Invalidate();
            }
        }

        public bool RoundedCorners
        {
            get { return boolRoundedEdges; }
            set 
            { 
                boolRoundedEdges = value;
                Invalidate();
            }
        }

        /// <summary>
        /// PercentageText, AutoColorSet and TextAutoRotation only store the flag; the change
        /// appears at the next Draw.
        /// </summary>
        public bool PercentageText
        {
            get { return boolPercentageText; }
            set { boolPercentageText = value; }
        }

        public bool AutoColorSet
        {
            get { return autoColorSet; }
            set { autoColorSet = value; }
        }

        public bool TextAutoRotation
        {
            get { return autoDir; }
            set { autoDir = value; }
        }
        #endregion

        // set text directly for PercentageText.
        public void TextDirectOutput(string strMsg)
        {
            // Switches the text to strMsg for all later draws and draws immediately. The text
            // appears only while PercentageText is on, and the desktop vertical rotated path still
            // shows the percentage.
            bTextDirOut = true;
            this.strMsg = strMsg;

            Draw(false);
        }

        #region auto color setting method
        /// <summary>
        /// Looks up topBarColor in a fixed palette and sets the matching highlight
        /// (midTopBarColor), unfilled color (bottomBarColor) and unfilled highlight
        /// (midBottomBarColor). Matches are tested from top to bottom by Color equality, and the
        /// first match wins. A color not in the palette leaves all three unchanged.
        /// </summary>
        private void SetAutoColor()
        {
            if (topBarColor == Color.White)
            {
                // Light grays take a dark gray highlight over a white unfilled area.
                midTopBarColor = Color.FromArgb(64, 64, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(224, 224, 224);
            }
            else if (topBarColor == Color.FromArgb(224, 224, 224))
            {
                midTopBarColor = Color.FromArgb(64, 64, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(224, 224, 224);
            }
            else if (topBarColor == Color.Silver)
            {
                midTopBarColor = Color.FromArgb(64, 64, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.Silver;
            }
            else if (topBarColor == Color.Gray)
            {
                // The darker grays, from Gray down to Black, take a white highlight and a light
                // gray (224, 224, 224) unfilled area instead. Every family below uses White for
                // the unfilled area.
                midTopBarColor = Color.White;
                bottomBarColor = Color.FromArgb(224, 224, 224);
                midBottomBarColor = Color.Silver;
            }
            else if (topBarColor == Color.FromArgb(64, 64, 64))
            {
                midTopBarColor = Color.White;
                bottomBarColor = Color.FromArgb(224, 224, 224);
                midBottomBarColor = Color.Silver;
            }
            else if (topBarColor == Color.Black)
            {
                midTopBarColor = Color.White;
                bottomBarColor = Color.FromArgb(224, 224, 224);
                midBottomBarColor = Color.Silver;
            }
            else if (topBarColor == Color.FromArgb(192, 192, 255))
            {
                midTopBarColor = Color.FromArgb(0, 0, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(128, 128, 255))
            {
                midTopBarColor = Color.FromArgb(0, 0, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.Blue)
            {
                // Each hue family follows one pattern: lighter tints get a darker shade of the
                // same hue as their highlight, and the unfilled highlight is the family's palest
                // tint. Blue, for example, pairs with Navy and (192, 192, 255).
                midTopBarColor = Color.Navy;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 0, 192))
            {
                midTopBarColor = Color.FromArgb(0, 0, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.Navy)
            {
                midTopBarColor = Color.FromArgb(0, 0, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 0, 64))
            {
                // The darkest entry of the blue family flips to the pale tint (192, 192, 255) as
                // its highlight.
                midTopBarColor = Color.FromArgb(192, 192, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(192, 224, 255))
            {
                midTopBarColor = Color.FromArgb(128, 192, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(128, 192, 255))
            {
                midTopBarColor = Color.FromArgb(0, 128, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 128, 255))
            {
                midTopBarColor = Color.FromArgb(0, 64, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 64, 192))
            {
                midTopBarColor = Color.FromArgb(0, 64, 128);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 64, 128))
            {
                midTopBarColor = Color.FromArgb(64, 64, 128);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(64, 64, 128))
            {
                midTopBarColor = Color.FromArgb(192, 224, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 224, 255);
            }
            else if (topBarColor == Color.FromArgb(192, 255, 255))
            {
                midTopBarColor = Color.Cyan;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.FromArgb(128, 255, 255))
            {
                midTopBarColor = Color.FromArgb(0, 192, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.Cyan)
            {
                midTopBarColor = Color.Teal;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 192, 192))
            {
                midTopBarColor = Color.FromArgb(0, 64, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.Teal)
            {
                // Teal takes the lighter (128, 255, 255) as its highlight, as Green does with
                // (128, 255, 128).
                midTopBarColor = Color.FromArgb(128, 255, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.FromArgb(0, 64, 64))
            {
                midTopBarColor = Color.FromArgb(192, 255, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 255);
            }
            else if (topBarColor == Color.FromArgb(192, 255, 192))
            {
                midTopBarColor = Color.FromArgb(128, 255, 128);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(128, 255, 128))
            {
                midTopBarColor = Color.FromArgb(0, 192, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.Lime)
            {
                midTopBarColor = Color.Green;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(0, 192, 0))
            {
                midTopBarColor = Color.FromArgb(0, 64, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.Green)
            {
                midTopBarColor = Color.FromArgb(128, 255, 128);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(0, 64, 0))
            {
                midTopBarColor = Color.FromArgb(192, 255, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(192, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(255, 255, 192))
            {
                midTopBarColor = Color.Yellow;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(255, 255, 128))
            {
                midTopBarColor = Color.FromArgb(192, 192, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.Yellow)
            {
                midTopBarColor = Color.Olive;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(192, 192, 0))
            {
                midTopBarColor = Color.FromArgb(64, 64, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.Olive)
            {
                midTopBarColor = Color.Yellow;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(64, 64, 0))
            {
                midTopBarColor = Color.Yellow;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 255, 192);
            }
            else if (topBarColor == Color.FromArgb(255, 192, 192))
            {
                midTopBarColor = Color.Red;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.FromArgb(255, 128, 128))
            {
                midTopBarColor = Color.FromArgb(192, 0, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.Red)
            {
                midTopBarColor = Color.Maroon;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.FromArgb(192, 0, 0))
            {
                midTopBarColor = Color.FromArgb(64, 0, 0);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.Maroon)
            {
                midTopBarColor = Color.Red;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.FromArgb(64, 0, 0))
            {
                midTopBarColor = Color.Red;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 192);
            }
            else if (topBarColor == Color.FromArgb(255, 192, 255))
            {
                midTopBarColor = Color.Fuchsia;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(255, 128, 255))
            {
                midTopBarColor = Color.FromArgb(192, 0, 192);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
            else if (topBarColor == Color.Fuchsia)
            {
                midTopBarColor = Color.Purple;
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(192, 0, 192))
            {
                midTopBarColor = Color.FromArgb(64, 0, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
            else if (topBarColor == Color.Purple)
            {
                // Unlike Maroon and Olive, Purple takes a darker highlight: the same (64, 0, 64)
                // that (192, 0, 192) uses.
                midTopBarColor = Color.FromArgb(64, 0, 64);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
            else if (topBarColor == Color.FromArgb(64, 0, 64))
            {
                // (64, 0, 64) ends the chain with the pale magenta tint as both highlight and
                // unfilled highlight.
                midTopBarColor = Color.FromArgb(255, 192, 255);
                bottomBarColor = Color.White;
                midBottomBarColor = Color.FromArgb(255, 192, 255);
            }
        }
        #endregion
    }
}
