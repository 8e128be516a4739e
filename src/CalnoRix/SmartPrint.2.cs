using System;
using System.Runtime.InteropServices;

namespace CalnoRix
{
    /// <summary>
    /// Generic Smart Print native library wrapper.
    /// </summary>
    public class SmartPrint : System.ComponentModel.Component
    {
		/// <summary>
		/// Print quality
		/// </summary>
        public enum PRINTQUALITYS
        {
            DPI300 = 0,
            DPI600
        };

		/// <summary>
		/// Color mode
		/// </summary>
        public enum COLORMODE
        {
            MONOCHROME = 0,
            COLOR
        };

		/// <summary>
		/// Paper size
		/// </summary>
        public enum PAPERSIZES
        {
            A4 = 0,
            B5 = 2,
            LETTER,
            LEGAL,
        }

		/// <summary>
		/// Paper orientation
		/// </summary>
        public enum ORGDIRECTION
        {
            HORIZON = 0,
            VERTICAL
        };

		/// <summary>
		/// Print status
		/// </summary>
        public enum PRINTOUTPUTSTATUS
        {
            PRINTSTANDBY_PRINTSUCCESS = 0,
            PRINTING,
            PRINTFAILURE
        };

		/// <summary>
		/// Gradient fill mode
		/// </summary>
        public enum GRADIENTFILLMODE : uint
        {
            GRADIENT_FILL_RECT_V = 0x00000001,
            GRADIENT_FILL_RECT_H = 0x00000000
        };

        /// <summary>
        /// Point definition.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            /// <summary>
            /// X-coordinate
            /// </summary>
            public int X;
            /// <summary>
            /// Y-coordinate
            /// </summary>
            public int Y;
            /// <summary>
            /// Constructs point with specified coordinates.
            /// </summary>
            /// <param name="x">X-coordinate</param>
			/// <param name="y">Y-coordinate</param>
            public POINT(int x, int y)
            {
                X = x; Y = y;
            }
            /// <summary>
            /// Converts this to System.Drawing.Point type object
            /// </summary>
            /// <param name="p">POINT struct object</param>
            public static implicit operator System.Drawing.Point(POINT p)
			{
                return new System.Drawing.Point(p.X, p.Y);
            }
            /// <summary>
            /// Converts this from System.Drawing.Point type object
            /// </summary>
            /// <param name="p">System.Drawing.Point type object</param>
            public static implicit operator POINT(System.Drawing.Point p)
			{
                return new POINT(p.X, p.Y);
            }
        }

        /// <summary>
        /// Container of components.
        /// </summary>
		private System.ComponentModel.IContainer components;

        #region Local variables

        private Licensing.LicenseGuard.LoadResult m_runningEnvir;
        private string m_strPrinterID;
        private int m_iCopies;
        private PRINTQUALITYS m_iQuality;
        private COLORMODE m_iColorMode;
        private PAPERSIZES m_iPaperSize;
        private ORGDIRECTION m_iOrientation;

        #endregion

        #region DLL function declarations

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern bool PrintSetup(string strPrinterID, int iQuality, int iColorMode, int iPEPaper, int iOrientation, int iCopies);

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
        private static extern void SetPixels(int iXPos, int iYPos, int iColor);

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "Line")]
        private static extern void NativeLine(int ifx, int ify, int isx, int isy);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Polylines(POINT[] pPoint, int iCount);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Polygons(POINT[] pPoint, int iCount);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Rectangles(int iLeftX, int iTopY, int iWidth, int iHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void RoundRect1(int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void RoundRect2(int iLeftX, int iTopY, int iWidth, int iHeight, int iRadius);

        [DllImport(@"\Windows\SmartPrint.dll", EntryPoint = "Circle")]
        private static extern void NativeCircle(int iCenX, int iCenY, int iDiameter);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void Ellipses(int iCenX, int iCenY, int iWidth, int iHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void GradientFills(int iLeftX, int iTopY, int iWidth, int iHeight, int startColor, int endColor, int dwMode);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void TextOut(int iXpos, int iYpos, string strParam);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw1(int iXpos, int iYpos, int iWidth, int iHeight, int iIndex);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw2(int iXpos, int iYpos, int iIndex);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw3(string strFilePath, int iXpos, int iYpos, int iWidth, int iHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void ImageDraw4(string strFilePath, int iXpos, int iYpos);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetBrushStyle(int iBrushColor, bool bTransparent);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetPenStyle(int iPenColor, int iWidth);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg1(string strFontName, int iFontSize, int iFontColor, bool bBold, bool bItalic, bool bAntiAlased);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg2(int iFontSize, int iFontColor);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void SetFontCfg3(string strFontName, int iFontSize, int iFontColor);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void DisplayToPrint1(int iXpos, int iYpos, int iWidth, int iHeight);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern void DisplayToPrint2(int iXpos, int iYpos);

        [DllImport(@"\Windows\SmartPrint.dll")]
        private static extern IntPtr GetPrintDC();

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Release the memory</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Component Designer generated code
        /// <summary>
        /// Creates the components container.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
        }
		
		#endregion

		/// <summary>
		/// Print quality
		/// </summary>
		public PRINTQUALITYS PrintQuality
		{
			set
			{
				m_iQuality = value;
			}
			get
			{
				return m_iQuality;
			}
		}

		/// <summary>
		/// Color mode
		/// </summary>
		public COLORMODE COLOR
        {
            set
            {
                m_iColorMode = value;
            }
			get
			{
				return m_iColorMode;
			}
        }

		/// <summary>
		/// Paper size
		/// </summary>
		public PAPERSIZES PaperSize
        {
            set
            {
                m_iPaperSize = value;
            }
			get
			{
				return m_iPaperSize;
			}
        }

		/// <summary>
		/// Paper orientation
		/// </summary>
		public ORGDIRECTION PaperDirection
        {
            set
            {
                m_iOrientation = value;
            }
			get
			{
				return m_iOrientation;
			}
        }

        /// <summary>
        /// Generic printer setup procedure.
        /// </summary>
        public bool PrintSetup()
        {
            if (m_runningEnvir == Licensing.LicenseGuard.LoadResult.PPC2002)
            {
                try
                {
                    return PrintSetup(m_strPrinterID, m_iQuality, m_iColorMode, m_iPaperSize, m_iOrientation, m_iCopies);

                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Specified printer setup procedure.
        /// </summary>
        /// <param name="strPrinterID">Model name printer</param>
        /// <param name="iQuality">Print quality</param>
        /// <param name="iColorMode">Color mode</param>
        /// <param name="iPaperSize">Paper size</param>
        /// <param name="iOrientation">Paper orientation</param>
		/// <param name="iCopies">The number of copies</param>
        public bool PrintSetup(string strPrinterID, PRINTQUALITYS iQuality, COLORMODE iColorMode, PAPERSIZES iPaperSize, ORGDIRECTION iOrientation, int iCopies)
        {
            m_iOrientation = iOrientation;
            m_iCopies = iCopies;
            m_strPrinterID = strPrinterID;
            m_iQuality = iQuality;
            m_iColorMode = iColorMode;
            m_iPaperSize = iPaperSize;

            if (m_runningEnvir == Licensing.LicenseGuard.LoadResult.PPC2002)
            {
                try
                {
                    return PrintSetup(strPrinterID, (int)iQuality, (int)iColorMode, (int)iPaperSize, (int)iOrientation, iCopies);

                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Printer setup procedure. Make a new page.
        /// </summary>
        public void NewPage()
        {
            if (m_runningEnvir == Licensing.LicenseGuard.LoadResult.PPC2002)
            {
                try
                {
                    NativeNewPage();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Printer setup procedure. Generate a printing document.
        /// </summary>
        public void PrintOut()
        {
            if (m_runningEnvir == Licensing.LicenseGuard.LoadResult.PPC2002)
            {
                try
                {
                    NativePrintOut();
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Get the indication of current printing status.
        /// </summary>
		/// <returns>
		/// PRINTSTANDBY_PRINTSUCCESS, PRINTING or PRINTFAILURE
		/// </returns>
		public PRINTOUTPUTSTATUS IsPrinting()
        {
            PRINTOUTPUTSTATUS emProcessStatus = PRINTOUTPUTSTATUS.PRINTSTANDBY_PRINTSUCCESS;

            try
            {
                switch(NativeIsPrinting())
                {
                    case 0:
                        emProcessStatus = PRINTOUTPUTSTATUS.PRINTSTANDBY_PRINTSUCCESS;
                        break;
                    case 1:
                        emProcessStatus = PRINTOUTPUTSTATUS.PRINTING;
                        break;
                    case 2:
                        emProcessStatus = PRINTOUTPUTSTATUS.PRINTFAILURE;
                        break;
                }
            }
            catch(Exception ex)
            {
                ex.ToString();
                emProcessStatus = PRINTOUTPUTSTATUS.PRINTFAILURE;
            }
            return emProcessStatus;
        }

        /// <summary>
        /// Retrieve the current width and height for paper
        /// </summary>
        /// <param name="iWidthPixel">Width for paper</param>
        /// <param name="iHeightPixel">Height for paper</param>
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

        /// <summary>
		/// Clear the print buffer
		/// </summary>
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
        /// Convert from color to integer.
        /// </summary>
        /// <param name="e">Color object</param>
		/// <returns>
		/// Integer</returns>
        private int GetIntColor(System.Drawing.Color e)
        {
            return e.R + (e.G << 8) + (e.B << 16);
        }

        /// <summary>
        /// Draw a colored point
        /// </summary>
        /// <param name="iXPos">Position of X-coordinate</param>
        /// <param name="iYPos">Position of Y-coordinate</param>
		/// <param name="crColor">Color type</param>
		public void SetPixel(int iXPos, int iYPos, System.Drawing.Color crColor)
        {
            try
            {
                SetPixels(iXPos, iYPos, GetIntColor(crColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Draw a line.
        /// </summary>
        /// <param name="ifx">Start coordinates of x axis</param>
        /// <param name="ify">Start coordinates of y axis</param>
		/// <param name="isx">End coordinates of x axis</param>
		/// <param name="isy">End coordinates of y axis</param>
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
        /// Draw a polyline.
        /// </summary>
        /// <param name="pPoint">POINT object list</param>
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

        /// <summary>
        /// Draw a polygon.
        /// </summary>
        /// <param name="pPoint">POINT object list</param>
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
        /// Draw a rectangle.
        /// </summary>
        /// <param name="iLeftX">Start coordinates of x axis</param>
        /// <param name="iTopY">Start coordinates of y axis</param>
        /// <param name="iWidth">Width for rectangle</param>
		/// <param name="iHeight">Height for rectangle</param>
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
        /// Draw a rectangle with rounded corners.
        /// </summary>
        /// <param name="iLeftX">Start coordinates of x axis</param>
        /// <param name="iTopY">Start coordinates of y axis</param>
        /// <param name="iWidth">Width for rectangle</param>
        /// <param name="iHeight">Height for rectangle</param>
		/// <param name="iRWidth">Width for ellipse to round corners</param>
		/// <param name="iRHeight">Height for ellipse to round corners</param>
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
        /// Draw a rectangle with rounded corners.
        /// </summary>
        /// <param name="iLeftX">Start coordinates of x axis</param>
        /// <param name="iTopY">Start coordinates of y axis</param>
        /// <param name="iWidth">Width for rectangle</param>
        /// <param name="iHeight">Height for rectangle</param>
		/// <param name="iRadius">diameter for an ellipse to round corner</param>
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
        /// Draw a circle.
        /// </summary>
        /// <param name="iCenX">Center coordinates of x axis</param>
        /// <param name="iCenY">Center coordinates of y axis</param>
		/// <param name="iDiameter">Diameter for circle</param>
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

        /// <summary>
        /// Draw a ellipse.
        /// </summary>
        /// <param name="iCenX">Center coordinates of x axis</param>
        /// <param name="iCenY">Center coordinates of y axis</param>
        /// <param name="iWidth">Width for ellipse</param>
		/// <param name="iHeight">Height for ellipse</param>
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
        /// Draw a gradient color to the surface of rectangle.
        /// </summary>
        /// <param name="iLeftX">Start coordinates of x axis</param>
        /// <param name="iTopY">Start coordinates of y axis</param>
        /// <param name="iWidth">Width for rectangle</param>
        /// <param name="iHeight">Height for rectangle</param>
		/// <param name="startColor">Start color</param>
		/// <param name="endColor">End color</param>
		/// <param name="dwMode">Gradient mode</param>
        public void GradientFill(int iLeftX, int iTopY, int iWidth, int iHeight, System.Drawing.Color startColor, System.Drawing.Color endColor, GRADIENTFILLMODE dwMode)
        {
            try
            {
                GradientFills(iLeftX, iTopY, iWidth, iHeight, GetIntColor(startColor), GetIntColor(endColor), (int)dwMode);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Draw a formatted string.
        /// </summary>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
        /// <param name="strFormat">A formatted string</param>
		/// <param name="args">Object list for format</param>
        public void TextOut(int iXpos, int iYpos, string strFormat, params object[] args)
        {
            string strParam;

            strParam = string.Format(strFormat, args);
            try
            {
                TextOut(iXpos, iYpos, strParam);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Render the specified image.
        /// </summary>
        /// <param name="img">Image object</param>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
		/// <param name="iWidth">Width for image</param>
		/// <param name="iHeight">Height for image</param>
        public void ImageDraw(System.Drawing.Image img, int iXpos, int iYpos, int iWidth, int iHeight)
        {
            System.Drawing.Rectangle secInfo, destInfo;

            try
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHdc(GetPrintDC()))
                {
                if (PrintQuality == PRINTQUALITYS.DPI600)
                {
                    iXpos = iXpos * 2;
                    iYpos = iYpos * 2;
                    iWidth = iWidth * 2;
                    iHeight = iHeight * 2;
                }

                secInfo = new System.Drawing.Rectangle(0, 0, img.Width, img.Height);
                destInfo = new System.Drawing.Rectangle(iXpos, iYpos, iWidth, iHeight);

                g.DrawImage(img, destInfo, secInfo, System.Drawing.GraphicsUnit.Pixel);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Render the specified image.
        /// </summary>
        /// <param name="img">Image object</param>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
        public void ImageDraw(System.Drawing.Image img, int iXpos, int iYpos)
        {
            if (img != null)
            {
                ImageDraw(img, iXpos, iYpos, img.Width, img.Height);
            }
        }

        /// <summary>
        /// Render the specified image file.
        /// </summary>
        /// <param name="strFilePath">Image file name</param>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
		/// <param name="iWidth">Width for image</param>
		/// <param name="iHeight">Height for image</param>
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
        /// Render the specified image file.
        /// </summary>
        /// <param name="strFilePath">Image file name</param>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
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
        /// Set the style for drawing faces.
        /// </summary>
        /// <param name="brushColor">Fill color on the inside of the brush</param>
        public void SetBrushStyle(System.Drawing.Color brushColor)
        {
            try
            {
				SetBrushStyle(GetIntColor(brushColor), true);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the style for drawing faces.
        /// </summary>
        /// <param name="brushColor">Fill color on the inside of the brush</param>
		/// <param name="bTransparent">Check value for the transparency</param>
        public void SetBrushStyle(System.Drawing.Color brushColor, bool bTransparent)
        {
            try
            {
				SetBrushStyle(GetIntColor(brushColor), bTransparent);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the pen style.
        /// </summary>
        /// <param name="penColor">Pen color</param>
		/// <param name="iWidth">Pen Width</param>
        public void SetPenStyle(System.Drawing.Color penColor, int iWidth)
        {
            try
            {
				SetPenStyle(GetIntColor(penColor), iWidth);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the style for outputs string.
        /// </summary>
        /// <param name="strFontName">Feature typeface appearing on the font</param>
        /// <param name="iFontSize">Character size of the characters</param>
		/// <param name="cFontColor">Character color</param>
		/// <param name="bBold">Check value for bold</param>
		/// <param name="bItalic">Check value for italic</param>
		/// <param name="bAntiAlased">Check value for anti-aliasing</param>
        public void SetFontCfg(string strFontName, int iFontSize, System.Drawing.Color cFontColor, bool bBold, bool bItalic, bool bAntiAlased)
        {
            try
            {
				SetFontCfg1(strFontName, iFontSize, GetIntColor(cFontColor), bBold, bItalic, bAntiAlased);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the style for outputs string.
        /// </summary>
        /// <param name="iFontSize">Character size of the characters</param>
		/// <param name="cFontColor">Character color</param>
        public void SetFontCfg(int iFontSize, System.Drawing.Color cFontColor)
        {
            try
            {
				SetFontCfg2(iFontSize, GetIntColor(cFontColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the style for outputs string.
        /// </summary>
        /// <param name="strFontName">Feature typeface appearing on the font</param>
        /// <param name="iFontSize">Character size of the characters</param>
		/// <param name="cFontColor">Character color</param>
        public void SetFontCfg(string strFontName, int iFontSize, System.Drawing.Color cFontColor)
        {
            try
            {
				SetFontCfg3(strFontName, iFontSize, GetIntColor(cFontColor));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Set the options for printing current display buffer.
        /// </summary>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
		/// <param name="iWidth">Width for image</param>
		/// <param name="iHeight">Height for image</param>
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
        /// Set the options for printing current display buffer.
        /// </summary>
        /// <param name="iXpos">Position of X-coordinate</param>
        /// <param name="iYpos">Position of Y-coordinate</param>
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
