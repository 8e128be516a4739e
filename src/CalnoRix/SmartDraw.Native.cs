/*
 * Declares the native GDI functions from coredll and the GIF and rotation functions of the native
 * library that the drawing code calls, together with the structs and enums passed across. The
 * structs match native layouts field for field, so their field order and types must stay as they
 * are.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace CalnoRix
{
    public partial class SmartDraw : Control
    {
        #region API 선언.
        /// <summary>
        /// Lines are drawn as MoveToEx followed by LineTo, and the current position is kept per
        /// handle.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "LineTo")]
        private static extern bool LineTo_API(IntPtr hdc, int nXEnd, int nYEnd);

        /// <summary>
        /// Passing IntPtr.Zero for lpPoint means the previous position is not returned.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "MoveToEx")]
        private static extern bool MoveToEx_API(IntPtr hdc, int X, int Y, IntPtr lpPoint);

        [DllImport("coredll.dll", EntryPoint = "InvalidateRect")]
        private static extern void InvalidateRect_Native(IntPtr hWnd, ref NativeRect lpRect, bool bErase);

        private static void InvalidateRect_API(IntPtr hWnd, Rectangle lpRect, bool bErase)
        {
            NativeRect rect = NativeRect.FromRectangle(lpRect);
            InvalidateRect_Native(hWnd, ref rect, bErase);
        }

        [DllImport("coredll.dll", EntryPoint = "SetPixel")]
        private static extern uint SetPixel_API(IntPtr hdc, int X, int Y, uint crColor);

        [DllImport("coredll.dll", EntryPoint = "Rectangle", SetLastError = true)]
        private static extern uint Rectangle_API(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("coredll.dll", EntryPoint = "RoundRect")]
        private static extern bool RoundRect_API(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidth, int nHeight);

        [DllImport("coredll.dll", EntryPoint = "Ellipse", SetLastError = true)]
        private static extern bool Ellipse_API(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("coredll.dll", EntryPoint = "GradientFill", SetLastError = true)]
        private static extern bool GradientFill_API(IntPtr hdc, TriVertex[] pVertex, uint dwNumVertex, GradientRect[] pMesh, uint dwNumMesh, uint dwMode);

        [DllImport("coredll.dll", EntryPoint = "Polygon")]
        private static extern bool Polygon_API(IntPtr hdc, POINT[] lpPoints, int nCount);

        [DllImport("coredll.dll", EntryPoint = "Polyline")]
        private static extern bool Polyline_API(IntPtr hdc, POINT[] lppt, int cPoints);

        /// <summary>
        /// Returns a new pen handle, which the caller selects into its handles.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CreatePen")]
        private static extern IntPtr CreatePen_API(int fnPenStyle, int nWidth, uint crColor);

        [DllImport("coredll.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        private static extern IntPtr CreateSolidBrush_API(uint crColor);

        [DllImport("coredll.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC_API(IntPtr hdc);

        /// <summary>
        /// Returns the object previously selected into the handle; the drawing code passes that
        /// return value to DeleteObject.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SelectObject", SetLastError = true)]
        private static extern IntPtr SelectObject_API(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("coredll.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("coredll.dll", EntryPoint = "GetStockObject")]
        private static extern IntPtr GetStockObject_API(int fnObject);

        [DllImport("coredll.dll", EntryPoint = "SetBkColor")]
        private static extern uint SetBkColor_API(IntPtr hdc, uint crColor);

        /// <summary>
        /// LogFont2 is a class, and LPStruct marshals it as a pointer to its fields.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CreateFontIndirect")]
        private static extern IntPtr CreateFontIndirect([In, MarshalAs(UnmanagedType.LPStruct)] LogFont2 lplf);

        /// <summary>
        /// Returns the previous text colour, which the drawing code ignores.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SetTextColor")]
        private static extern uint TextColor(IntPtr hdc, uint crColor);

        /// <summary>
        /// The rectangle is passed by reference, matching the native rectangle pointer.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "DrawText")]
        private static extern int DrawText_API(IntPtr hdc, string lpString, int nCount, ref NativeRect lpRect, uint uFormat);

        [DllImport("coredll.dll", EntryPoint = "SetBkMode", SetLastError = true)]
        private static extern int SetBkMode_API(IntPtr hdc, int iBkMode);

        [DllImport("coredll.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBlt_API(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, uint dwRop);

        [DllImport("coredll.dll", EntryPoint = "CreateCompatibleBitmap")]
        private static extern IntPtr CreateCompatibleBitmap_API(IntPtr hdc, int nWidth, int nHeight);

        /// <summary>
        /// Gives the native player the screen, front and back handles before playback.
        /// </summary>
        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "SethDC")]
        private static extern void AnimatedDLL_SethDC(IntPtr hDevDC, IntPtr hMemDC, IntPtr hBackDC);

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "SetPlayFilePath")]
        private static extern void AnimatedDLL_SetPlayFilePath(string strFilePath);

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "Play")]
        private static extern void AnimatedDLL_AnimationGifPlay();

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "Stop")]
        private static extern void AnimatedDLL_AnimationGifStop();

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "Pause")]
        private static extern void AnimatedDLL_AnimationGifPause();

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "SetImgPosition")]
        private static extern void AnimatedDLL_SetImgPosition(int iXPos, int iYPos);

        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "SetFrameInterval")]
        private static extern void AnimatedDLL_SetFrameInterval(int iInterval);

        /// <summary>
        /// Takes height before width for both bitmaps, then the stride; the Scan0 pointers must
        /// come from locked bitmap data.
        /// </summary>
        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "BitmapDataRotation")]
        private static extern void BitmapDataRotationA(int iInHeight, int iInWidth, int iInStride,
            int iOutHeight, int iOutWidth, int iOutStride,
            int iCenterX, int iCenterY, int iOffsetY, int iOffsetX,
            double radian,
            int iBackRed, int iBackGreen, int iBackBlue,
            IntPtr pInScan0, IntPtr pOutScan0);

        /// <summary>
        /// Called from Dispose in Device mode.
        /// </summary>
        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "EndBitmapDataRotationEx")]
        private static extern void AnimatedDLL_EndBitmapDataRotationEx();
        #endregion

        #region 구조체 정보.
        #region 채널 드로우시.
        /// <summary>
        ///  ChartChannelPenStyle에 사용되는 구조체
        /// </summary>
        public struct CHARTPENSTYLE
        {
            /// <summary>
            /// 채널에 그려질 색
            /// </summary>
            public Color m_chColor;
            /// <summary>
            /// 채널에 그려질 두께
            /// </summary>
            public int m_iPenWidth;
        }
        #endregion
        /// <summary>	<para>LOGFONT</para>	<para>Filleds : int Height, Height</para>	<para>int Width, Width</para>	<para>int Escapement, position escapement한 지정한 좌표 이하 문자만 가시 </para>	<para>int Orientation, angular</para>	<para>int Weight, font층 계급</para>	<para>byte Italic, Italic</para>	<para>byte Underline, UnderLine</para>	<para>byte StrikeOut, StrikeOut</para>	<para>byte CharSet, char set</para>	<para>byte OutPrecision, outPrecision</para>	<para>byte ClipPrecision, ClipPrecision</para>	<para>byte Quality, quality</para>	<para>byte PitchAndFamily, pitch and family</para>	<para>string FaceName, Face Font</para></summary>
        [StructLayout(LayoutKind.Sequential)]
        private class LogFont2
        {
            /// <summary>
            /// Fields follow the native LOGFONT order: five ints, eight bytes, then the face name.
            /// </summary>
            public int Height;
            public int Width;
            public int Escapement;
            public int Orientation;
            public int Weight;
            public byte Italic;
            public byte Underline;
            public byte StrikeOut;
            public byte CharSet;
            public byte OutPrecision;
            public byte ClipPrecision;
            public byte Quality;
            public byte PitchAndFamily;
            /// <summary>
            /// A fixed 32-character buffer that includes the terminator, so longer face names are
            /// cut to fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FaceName;

            public LogFont2()
            {
            }
        }

        /// <summary>
        /// GradientFill에 사용되는 사각형 정점 인덱스
        /// </summary>
        private struct GradientRect
        {
            /// <summary>
            /// Indexes into the TriVertex array passed alongside.
            /// </summary>
            public uint UpperLeft;
            public uint LowerRight;

            public GradientRect(uint upperLeft, uint lowerRight)
            {
                UpperLeft = upperLeft;
                LowerRight = lowerRight;
            }
        }

        /// <summary>
        /// GradientFill에 사용되는 정점 정보
        /// </summary>
        private struct TriVertex
        {
            /// <summary>
            /// Vertex position in device pixels.
            /// </summary>
            public int X2;
            public int Y2;
            /// <summary>
            /// Colour channels are 16-bit; GradientFill stores 8-bit values shifted into the high
            /// byte.
            /// </summary>
            public ushort Red;
            public ushort Green;
            public ushort Blue;
            /// <summary>
            /// GradientFill leaves Alpha at 0.
            /// </summary>
            public ushort Alpha;

            public TriVertex(int x, int y, ushort red, ushort green, ushort blue, ushort alpha)
            {
                X2 = x;
                Y2 = y;
                Red = red;
                Green = green;
                Blue = blue;
                Alpha = alpha;
            }
        }

        /// <summary>
        /// 좌표 구조체
        /// </summary>
        public struct POINT
        {
            /// <summary>
            /// Two ints in sequence, matching the native POINT layout, so arrays can go straight to
            /// Polygon and Polyline.
            /// </summary>
            public int X;
            public int Y;

            public POINT(int x, int y)
            {
                X = x;
                Y = y;
            }

            /// <summary>
            /// Implicit conversions let POINT and System.Drawing.Point be used in each other's
            /// place.
            /// </summary>
            public static implicit operator Point(POINT p)
            {
                return new Point(p.X, p.Y);
            }

            public static implicit operator POINT(Point p)
            {
                return new POINT(p.X, p.Y);
            }
        }

        /// <summary>
        /// DrawText에 사용되는 사각형 구조체
        /// </summary>
        [Serializable]
        private struct NativeRect
        {
            /// <summary>
            /// Stores edges rather than a size: Right and Bottom are coordinates.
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
            /// Height and width are edge differences: top 10 and bottom 40 give a height of 30.
            /// </summary>
            public int GetHeight()
            {
                return Bottom - Top;
            }

            public int GetWidth()
            {
                return Right - Left;
            }

            public Size GetSize()
            {
                return new Size(GetWidth(), GetHeight());
            }

            public Point GetLocation()
            {
                return new Point(Left, Top);
            }

            public Rectangle ToRectangle()
            {
                // FromLTRB turns the edges back into a location and size.
                return System.Drawing.Rectangle.FromLTRB(Left, Top, Right, Bottom);
            }

            public static NativeRect FromRectangle(Rectangle rectangle)
            {
                return new NativeRect(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
            }

            public override int GetHashCode()
            {
                // Mixes the left edge with the top, width and height shifted into different bit
                // positions, so rectangles that differ in one field give different hashes.
                return Left ^ ((Top << 13) | (Top >> 19)) ^ ((GetWidth() << 26) | (GetWidth() >> 6)) ^ ((GetHeight() << 7) | (GetHeight() >> 25));
            }

            public static implicit operator Rectangle(NativeRect rect)
            {
                return rect.ToRectangle();
            }

            public static implicit operator NativeRect(Rectangle rect)
            {
                return FromRectangle(rect);
            }
        }

        /// <summary>
        /// 차트 그래프의 화면 새로고침 타입
        /// </summary>
        public enum CHARTREFRESH : int
        {
            /// <summary>
            /// PutData reads these: NORMAL wraps and draws only new segments, while the scroll
            /// modes shift the points and redraw the whole trace.
            /// </summary>
            NORMAL = 1,
            RIGHTSCROLL = 2,
            LEFTSCROLL = 3,
        }

        /// <summary>
        /// 그라데이션 처리 방향 모드
        /// </summary>
        public enum GRADIENTFILLMODE : uint
        {
            /// <summary>
            /// Passed unchanged as GradientFill's mode.
            /// </summary>
            GRADIENT_FILL_RECT_V = 1,
            GRADIENT_FILL_RECT_H = 0,
        }

        /// <summary>
        /// 이미지 리스트 인덱스 증감 방식
        /// </summary>
        public enum IMAGELISTINDEXCOUNT : int
        {
            /// <summary>
            /// Read by ImageListFlagMarch; any value other than the first three steps down like
            /// DECREMENT.
            /// </summary>
            RINGCOUNT = 1,
            INCDECREMENT = 2,
            INCREMENT = 3,
            DECREMENT = 4,
        }

        /// <summary>
        /// 펜 스타일
        /// </summary>
        public enum PENSTYLES : int
        {
            /// <summary>
            /// Cast to int and passed to CreatePen as its style; DASH also makes SetPenStyle set
            /// the gap colour.
            /// </summary>
            SOLID = 0,
            DASH = 1,
        }
        #endregion
    }
}
