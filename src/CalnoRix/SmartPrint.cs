/*
 * Wraps a native print driver library in a designer-usable component. The constructors run a
 * licence check and record its result, and PrintSetup sends the stored quality, colour, paper,
 * orientation and copy settings to the driver. The other methods forward pen, brush, font, shape,
 * text and image calls, while NewPage, PrintOut and IsPrinting drive and monitor output. Settings
 * live in the g_ fields so the parameterless PrintSetup can replay them, and the overloaded one
 * replaces them first. Every wrapper catches and discards exceptions, so failures surface only as
 * false, a failure status or nothing drawn.
 */
using System;

using System.ComponentModel;	//Component
using System.Runtime.InteropServices;   // DllImport

using LicenseGuard;


namespace CalnoRix
{
    public class SmartPrint : Component
    {
        /// <summary>
        /// Mirrors the integer codes returned by the native IsPrinting call; IsPrinting maps 0, 1
        /// and 2 onto these members.
        /// </summary>
        public enum PRINTOUTPUTSTATUS
        {
                PRINTSTANDBY_PRINTSUCCESS = 0,
                PRINTING = 1,
                PRINTFAILURE = 2
        }

        //방향
        public enum ORGDIRECTION
        {
                HORIZON = 0, VERTICAL = 1
        }

        //QUALITY
        public enum PRINTQUALITYS { DPI300, DPI600 }

        //COLOR
        public enum COLORMODE { MONOCHROME = 0, COLOR = 1 }

        //PAPERSIZE A4, B5
        public enum PAPERSIZES { A4 = 0, B5 = 2, LETTER = 3, LEGAL = 4 };

        //GradientFill
        public enum GRADIENTFILLMODE : uint
        {
               /// <summary>
               /// Cast to int and passed as the dwMode argument of the native gradient fill.
               /// </summary>
               GRADIENT_FILL_RECT_H = 0x00,
               GRADIENT_FILL_RECT_V = 0x01
        };

        /// <summary>
        /// Every import binds to the same native library at a fixed device path. Imports whose name
        /// matches a public wrapper carry a Native prefix and set EntryPoint, so the wrapper can
        /// keep the plain name.
        /// </summary>
        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern bool PrintSetup(string pPrinter, int nQuality, int nColorMode, int nPaperSize, int nDirect, int nCopies);

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "NewPage")]
        private static extern void NativeNewPage();

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "PrintOut")]
        private static extern void NativePrintOut();

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "IsPrinting")]
        private static extern int NativeIsPrinting();

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "GetPaperPixel")]
        private static extern void NativeGetPaperPixel(ref int iWidthPixel, ref int iHeightPixel);
      
        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "Erase")]
        private static extern void NativeErase();

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetPixels(int x, int y, int color);
       
        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "Line")]
        private static extern void NativeLine(int csx, int csy, int cex, int cey);

        /// <summary>
        /// The POINT array is marshalled as consecutive X,Y int pairs, and nCount must equal its
        /// length; Polyline and Polygon pass pPoint.Length.
        /// </summary>
        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Polylines(POINT[] lpPoints, int nCount);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Polygons(POINT[] lpPoints, int nCount);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Rectangles(int x, int y, int nWidth, int nHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void RoundRect1(int x, int y, int nWidth, int nHeight, int nRwidth, int nRheight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void RoundRect2(int x, int y, int nWidth, int nHeight, int nRadius);

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "Circle")]
        private static extern void NativeCircle(int x, int y, int nDiameter);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Ellipses(int x, int y, int nWidth, int nHeight);
        
        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void GradientFills(int x, int y, int nWidth, int nHeight, int startColor, int endColor, int dwMode);

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "TextOut")]
        private static extern void NativeTextOut(int x, int y, string strShow);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw1(int csx, int csy, int cex, int cey, int hDC);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw2(int hBitmap, int csx, int csy);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw3(string szFile, int x, int y, int nWidth, int nHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw4(string szFile, int x, int y);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetBrushStyle(int color, bool bTransparent);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetPenStyle(int color, int nWidth);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg1(string szFontName, int nheight, int color, bool bBold, bool bItalic, bool bAntialased);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg2(int nheight, int color);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg3(string strFontName, int nheight, int color);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void DisplayToPrint1(int x, int y, int nWidth, int nHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void DisplayToPrint2(int x, int y);

        /// <summary>
        /// Returns the driver's device context handle, which ImageDraw wraps in a managed Graphics
        /// to draw images.
        /// </summary>
        [DllImport(@"\Windows\SmartPrint.dll")]

        private static extern IntPtr GetPrintDC();
             
	
	/// <summary>
	/// Current setup values, seeded with defaults by the constructors, replayed by the
	/// parameterless PrintSetup and overwritten by the overloaded one.
	/// </summary>
	private string g_strPrinterID;
        private PRINTQUALITYS g_PrintQuality;
        private COLORMODE g_COLOR;
        private PAPERSIZES g_PaperSizes;
        private ORGDIRECTION g_PaperDirection;
        private int g_Copies;
        /// <summary>
        /// Result of the licence check; only CALNORIX lets PrintSetup, NewPage and PrintOut reach the
        /// driver.
        /// </summary>
        LicenseChecker.ExtractResult m_iInitType;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes the designer container only on an explicit Dispose, then lets Component release
        /// its own state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two consecutive ints, so an array of these matches the layout the native polyline and
        /// polygon calls read.
        /// </summary>
        public struct POINT
        {
            public int X;
            public int Y;
            public POINT(int x, int y) { this.X = x; this.Y = y; }
            /// <summary>
            /// The implicit conversions let a System.Drawing.Point be assigned to a POINT element,
            /// and back, without a cast.
            /// </summary>
            public static implicit operator System.Drawing.Point(POINT p) { return new System.Drawing.Point(p.X, p.Y); }
            public static implicit operator POINT(System.Drawing.Point p) { return new POINT(p.X, p.Y); }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

        }

        public SmartPrint()
        {
            // Set first so that if ExtractComponents throws, the flag stays non-CALNORIX and the
            // licensed calls refuse to run.
            m_iInitType = LicenseChecker.ExtractResult.NO_CONSTRUCTOR;
            InitializeComponent();

            // Defaults: 300 dpi, colour, A4, vertical, one copy; they take effect only once
            // PrintSetup is called.
            g_strPrinterID = "SmartPrint";
            g_PrintQuality = PRINTQUALITYS.DPI300;
            g_COLOR = COLORMODE.COLOR;
            g_PaperSizes = PAPERSIZES.A4;
            g_PaperDirection = ORGDIRECTION.VERTICAL;
            g_Copies = 1;

            try
            {
                m_iInitType = LicenseChecker.ExtractComponents();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Designer constructor: it registers with the container so it is disposed with its owner,
        /// and otherwise matches the parameterless constructor.
        /// </summary>
        public SmartPrint(System.ComponentModel.IContainer container)
        {
            m_iInitType = LicenseChecker.ExtractResult.NO_CONSTRUCTOR;
            container.Add(this);
            InitializeComponent();
            g_strPrinterID = "SmartPrint";
            g_PrintQuality = PRINTQUALITYS.DPI300;
            g_COLOR = COLORMODE.COLOR;
            g_PaperSizes = PAPERSIZES.A4;
            g_PaperDirection = ORGDIRECTION.VERTICAL;
            g_Copies = 1;

            try
            {
                m_iInitType = LicenseChecker.ExtractComponents();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Packs the colour as red in the low byte, green next and blue third, the Win32 COLORREF
        /// layout; for example R=0x12, G=0x34, B=0x56 gives 0x563412. Alpha is dropped.
        /// </summary>
        private int ArrangeColor(System.Drawing.Color clr)
        {
            int r = ((int)clr.R);
            int b = ((int)clr.B) << 16;
            int g = ((int)clr.G) << 8;
            return (r | g | b);
        }

        public PRINTQUALITYS PrintQuality
        {
            set { g_PrintQuality = value; }
            get { return (g_PrintQuality); }
        }

        public COLORMODE COLOR
        {
            get { return (g_COLOR); }
            set { g_COLOR = value; }
        }
        public PAPERSIZES PaperSize
        {
            get { return (g_PaperSizes); }
            set { g_PaperSizes = value; }
        }

        public ORGDIRECTION PaperDirection
        {
            get { return (g_PaperDirection); }
            set { g_PaperDirection = value; }
        }

        /// <summary>
        /// Re-sends the stored settings and returns false without touching the driver when
        /// unlicensed.
        /// </summary>
        public bool PrintSetup()
        {
	    bool bRet;
	    if (m_iInitType != LicenseChecker.ExtractResult.CALNORIX)
            {
                return false;
            }

            try
            {
		// The stored values keep their enum types, so this resolves to the public overload below,
		// which rewrites the same fields and casts them to int for the native call.
		bRet = PrintSetup(g_strPrinterID, g_PrintQuality, g_COLOR, g_PaperSizes, g_PaperDirection, g_Copies);
                return bRet;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }           
        }

        /// <summary>
        /// Stores the arguments before calling the driver, so a later parameterless PrintSetup
        /// repeats them even if this call returned false.
        /// </summary>
        public bool PrintSetup(string strPrinterID, PRINTQUALITYS iQuality, COLORMODE iColorMode, PAPERSIZES iPaperSize, ORGDIRECTION iOrientation, int iCopies)
        {
            bool bRet;
	    if (m_iInitType != LicenseChecker.ExtractResult.CALNORIX)
            {
                return false;
            }

            g_strPrinterID = strPrinterID;
            g_PrintQuality = iQuality;
            g_COLOR = iColorMode;
            g_PaperSizes = iPaperSize;
            g_PaperDirection = iOrientation;
            g_Copies = iCopies;

            try
            {
                // The enum values cross as plain ints; PAPERSIZES sends its declared numbers, so
                // B5 goes as 2, not 1.
                bRet = PrintSetup(g_strPrinterID, (int)g_PrintQuality, (int)g_COLOR, (int)g_PaperSizes, (int)g_PaperDirection, g_Copies);
                return bRet;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }            
        }

        /// <summary>
        /// Ends the current page in the driver; it silently does nothing when unlicensed.
        /// </summary>
        public void NewPage()
        {
            if (m_iInitType != LicenseChecker.ExtractResult.CALNORIX)
            {
                return;
            }

            try
            {
                NativeNewPage();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Sends the drawn pages to the printer; poll IsPrinting afterwards to follow the job.
        /// </summary>
        public void PrintOut()
        {       
            if (m_iInitType != LicenseChecker.ExtractResult.CALNORIX)
            {
                return;
            }

            try
            {
                NativePrintOut();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Turns the native status code into PRINTOUTPUTSTATUS; it has no licence check, so it can
        /// be polled at any time.
        /// </summary>
        public PRINTOUTPUTSTATUS IsPrinting()
        {
            PRINTOUTPUTSTATUS ePStatus = PRINTOUTPUTSTATUS.PRINTSTANDBY_PRINTSUCCESS;
            
            try
            {
                // A code other than 0, 1 or 2 matches no case and leaves the initial value, so it
                // reads as standby/success.
                switch (NativeIsPrinting())
                {
                    case 0:
                        ePStatus = PRINTOUTPUTSTATUS.PRINTSTANDBY_PRINTSUCCESS;
                        break;
                    case 1:
                        ePStatus = PRINTOUTPUTSTATUS.PRINTING;
                        break;
                    case 2:
                        ePStatus = PRINTOUTPUTSTATUS.PRINTFAILURE;
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // A failed native call is reported as a print failure, not as idle.
                ePStatus = PRINTOUTPUTSTATUS.PRINTFAILURE;
            }
            return (ePStatus); 
        }

        /// <summary>
        /// Fills both refs with the printable area in pixels; if the native call throws, the
        /// caller's values stay as they were.
        /// </summary>
        public void GetPaperPixel(ref int iWidthPixel, ref int iHeightPixel)
        {
            try
            {
                NativeGetPaperPixel(ref iWidthPixel, ref iHeightPixel);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        
        public void Erase()
        {
            try
            {
                NativeErase();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// The colour is packed by ArrangeColor before the call, as in every wrapper that takes a
        /// Color.
        /// </summary>
        public void SetPixel(int iXPos, int iYPos, System.Drawing.Color crColor)
        {
            try
            {
                SetPixels(iXPos, iYPos, ArrangeColor(crColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void Line(int ifx, int ify, int isx, int isy)
        {
            try
            {
                NativeLine(ifx, ify, isx, isy);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// A null array throws at pPoint.Length inside the try and is swallowed, so nothing is
        /// drawn.
        /// </summary>
        public void Polyline(POINT[] pPoint)
        {
            try
            {
                Polylines(pPoint, pPoint.Length);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void Polygon(POINT[] pPoint)
        {
            try
            {
                Polygons(pPoint, pPoint.Length);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Outline and fill follow the most recent SetPenStyle and SetBrushStyle calls.
        /// </summary>
        public void Rectangle(int iLeftX, int iTopY, int iWidth, int iHeight)
        {
            try
            {
                Rectangles(iLeftX, iTopY, iWidth, iHeight);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// iRWidth and iRHeight give the corner ellipse's size, separately for each axis.
        /// </summary>
        public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight)
        {
            try
            {
                RoundRect1(iLeftX, iTopY, iWidth, iHeight, iRWidth, iRHeight);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// One radius value is used for the corners in place of separate width and height.
        /// </summary>
        public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRadius)
        {
            try
            {
                RoundRect2(iLeftX, iTopY, iWidth, iHeight, iRadius);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Arguments pass straight through, with the size as a diameter rather than a radius.
        /// </summary>
        public void Circle(int iCenX, int iCenY, int iDiameter)
        {
            try
            {
                NativeCircle(iCenX, iCenY, iDiameter);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void Ellipse(int iCenX, int iCenY, int iWidth, int iHeight)
        {
            try
            {
                Ellipses(iCenX, iCenY, iWidth, iHeight);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Both colours are packed with ArrangeColor, and the mode enum is cast to int.
        /// </summary>
        public void GradientFill(int iLeftX, int iTopY, int iWidth, int iHeight, System.Drawing.Color startColor, System.Drawing.Color endColor, SmartPrint.GRADIENTFILLMODE dwMode)
        {
            try
            {
                GradientFills(iLeftX, iTopY, iWidth, iHeight, ArrangeColor(startColor), ArrangeColor(endColor), (int)dwMode);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// The string.Format call sits outside the try, so a malformed format string or a null
        /// format throws to the caller instead of being swallowed.
        /// </summary>
        public void TextOut(int iXpos, int iYpos, string strFormat, params object[] args)
        {
            string strShow = string.Format(strFormat, args);

            try
            {
                NativeTextOut(iXpos, iYpos, strShow);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Draws a managed Image through a Graphics built on the driver's device context, scaling
        /// the whole source image into the target rectangle.
        /// </summary>
        public void ImageDraw(System.Drawing.Image img, int iXpos, int iYpos, int iWidth, int iHeight)
        {
            int x = iXpos;
            int y = iYpos;
            int nWidth = iWidth;
            int nHeight = iHeight;

            try
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(GetPrintDC()))
                {

                // At 600 dpi the target is doubled so positions keep the same meaning as at 300
                // dpi; for example (10, 20, 100, 50) becomes (20, 40, 200, 100).
                if (g_PrintQuality == PRINTQUALITYS.DPI600)
                {
                    x *= 2; y *= 2; nWidth *= 2; nHeight *= 2;
                }
                // The source rectangle always covers the whole image, so any difference from the
                // target size stretches or shrinks it.
                System.Drawing.Rectangle from = new System.Drawing.Rectangle(0, 0, img.Width, img.Height);
                System.Drawing.Rectangle to = new System.Drawing.Rectangle(x, y, nWidth, nHeight);
                graphics.DrawImage(img, to, from, System.Drawing.GraphicsUnit.Pixel);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// The null check avoids reading Width and Height of a null image; the image is drawn at
        /// its own pixel size, which is still doubled at 600 dpi.
        /// </summary>
        public void ImageDraw(System.Drawing.Image img, int iXpos, int iYpos)
        {
            if (img != null)
            {
                this.ImageDraw(img, iXpos, iYpos, img.Width, img.Height);
            }
        }

        /// <summary>
        /// The file is loaded and drawn by the driver, so the dpi doubling in the Image overloads
        /// does not apply here.
        /// </summary>
        public void ImageDraw(string strFilePath, int iXpos, int iYpos, int iWidth, int iHeight)
        {
            try
            {
                ImageDraw3(strFilePath, iXpos, iYpos, iWidth, iHeight);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Draws the file at its own size, with no scaling on the managed side.
        /// </summary>
        public void ImageDraw(string strFilePath, int iXpos, int iYpos)
        {
            try
            {
                ImageDraw4(strFilePath, iXpos, iYpos);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// This overload always passes true for bTransparent.
        /// </summary>
        public void SetBrushStyle(System.Drawing.Color brushColor)
        {
            try
            {
                SetBrushStyle(ArrangeColor(brushColor), true);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void SetBrushStyle(System.Drawing.Color brushColor, bool bTransparent)
        {
            try
            {
                SetBrushStyle(ArrangeColor(brushColor), bTransparent);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void SetPenStyle(System.Drawing.Color penColor, int iWidth)
        {
            try
            {
                SetPenStyle(ArrangeColor(penColor), iWidth);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Sets every font attribute at once; iFontSize is passed as the native height argument.
        /// </summary>
        public void SetFontCfg(string strFontName, int iFontSize, System.Drawing.Color cFontColor, bool bBold, bool bItalic, bool bAntiAlased)
        {
            try
            {
                SetFontCfg1(strFontName, iFontSize, ArrangeColor(cFontColor), bBold, bItalic, bAntiAlased);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Changes only the height and colour, leaving the rest to the driver.
        /// </summary>
        public void SetFontCfg(int iFontSize, System.Drawing.Color cFontColor)
        {
            try
            {
                SetFontCfg2(iFontSize, ArrangeColor(cFontColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void SetFontCfg(string strFontName, int iFontSize, System.Drawing.Color cFontColor)
        {
            try
            {
                SetFontCfg3(strFontName, iFontSize, ArrangeColor(cFontColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Copies the given rectangle of the screen onto the page through the driver, using the
        /// same coordinates on both.
        /// </summary>
        public void DisplayToPrint(int iXpos, int iYpos, int iWidth, int iHeight)
        {
            try
            {
                DisplayToPrint1(iXpos, iYpos, iWidth, iHeight);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// The driver works out the copied area's size itself; only the position is passed.
        /// </summary>
        public void DisplayToPrint(int iXpos, int iYpos)
        {
            try
            {
                DisplayToPrint2(iXpos, iYpos);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
  }
}
