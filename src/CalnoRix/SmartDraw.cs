/*
 * Keeps three drawing surfaces in step: the control's screen graphics, a front bitmap that mirrors
 * what is on screen, and a back bitmap that holds the base picture. Public drawing calls go
 * through GDI handles taken from these surfaces and draw on the screen and the front. The nested
 * BackImgDraw makes the same calls with the back flag set, so they also land on the back bitmap,
 * which Erase later copies over the front and the screen. In Device mode, OnResize must run before
 * anything is drawn, because it creates all three surfaces, their handles and the BackImgDraw
 * instance. Image lists, the slide-show timer, chart buffers and GIF playback all end in these
 * same drawing paths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

using System.Collections.Generic;


using System.Drawing.Imaging;

namespace CalnoRix
{
    public partial class SmartDraw : Control, SuspendLayoutInitial
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Front bitmap: holds a copy of everything drawn to the screen, so OnPaintBackground can
        /// repaint the screen from it and Save can write it out. OnResize recreates it, and Erase
        /// replaces it with a clone of the back bitmap.
        /// </summary>
        Bitmap m_DrawingFrontViewMap;
        /// <summary>
        /// Back bitmap: the base picture that Erase restores. Only calls with the back flag draw
        /// into it (BackImgDraw, SetBackimage and background compositing); ActiveViewToBackImage
        /// and BackErase replace it.
        /// </summary>
        Bitmap m_DrawingBackViewMap;
        Bitmap m_AmpplingMap;

        /// <summary>
        /// Graphics for the control's screen surface, taken from CreateGraphics in OnResize; its
        /// handle is kept in m_hDevMemDC.
        /// </summary>
        Graphics m_DrawingFrontGraphics;
        /// <summary>
        /// Graphics over m_DrawingBackViewMap; its handle is kept in m_hMemPen, which despite its
        /// name is a device context.
        /// </summary>
        Graphics m_DrawingBackGraphics;//베이스 화면
        /// <summary>
        /// Graphics over m_DrawingFrontViewMap; its handle is kept in m_hMemMemDC.
        /// </summary>
        Graphics m_tempGraphicsDraw;//베이스 화면 이외

        //장치(디바이스) DC
        IntPtr m_hDevMemDC;

        //비트맵 DC
        IntPtr m_hMemMemDC;

        //후면(배경) 비트맵 DC
        IntPtr m_hMemPen;

        //현재 선택된 펜
        IntPtr jgPen;

        /// <summary>
        /// Forwarding object for back-bitmap drawing, created anew on every rebuild in OnResize, so
        /// it is null until the first Device-mode rebuild.
        /// </summary>
        BackImgDraw m_BackImgDraw;

        /// <summary>
        /// Overlay image set through SetBackimage; its top-left pixel colour is treated as
        /// transparent when it is laid over a background picture box.
        /// </summary>
        Image m_BackImage;
        /// <summary>
        /// Buffer size at the last full rebuild; OnResize compares against it, so calls with an
        /// unchanged size do nothing.
        /// </summary>
        int m_iWindowWidth;
        int m_iWindowHeight;
        /// <summary>
        /// Counts OnResize calls; while a back image is set, buffers are not rebuilt until this
        /// count reaches 5.
        /// </summary>
        int m_iWndResizeCnt;

        /// <summary>
        /// Image list filled by AddImageList(Image); created on the first add, so it is null until
        /// then.
        /// </summary>
        List<Image> m_AddImageList;
        /// <summary>
        /// Path list filled by AddImageList(String); once it exists, the drawing methods use it
        /// instead of m_AddImageList and load each file from disk on every draw.
        /// </summary>
        List<String> m_AddImageName;
        /// <summary>
        /// Set once m_AddImageList has been created and never cleared; ImageListClear only empties
        /// the list.
        /// </summary>
        bool bImageListBitmap;
        bool bImageListName;
        /// <summary>
        /// Current image-list position. ImageListFlagMarch moves it according to
        /// m_IMAGELISTINDEXCOUNT; ImageListDraw and SlideShowStart set it directly.
        /// </summary>
        int m_iImgIndex;
        /// <summary>
        /// Position used by every slide-show tick, stored by SlideShowStart.
        /// </summary>
        int m_iTImageListX;
        int m_iTImageListY;
        /// <summary>
        /// Slide-show timer, created on the first SlideShowStart and reused afterwards, so its Tick
        /// handler is attached only once.
        /// </summary>
        System.Windows.Forms.Timer m_timer;
        IMAGELISTINDEXCOUNT m_IMAGELISTINDEXCOUNT;
        /// <summary>
        /// Direction for INCDECREMENT stepping: true while the index climbs, false while it falls.
        /// </summary>
        bool m_bDecreamentAndIncrement;

        /// <summary>
        /// Chart point buffers, one array per channel with m_NWidth + 1 entries each, allocated by
        /// SetChartCfg.
        /// </summary>
        POINT[][] m_pChartPulsData;
        CHARTREFRESH m_CHARTGRAPH_DATA_REFRESH;
        int m_iSetOrgX;
        int m_iSetOrgY;
        /// <summary>
        /// Channel count from SetChartCfg; ChartNowDraw loops over this many buffers and pens.
        /// </summary>
        int m_iChartChannels;
        /// <summary>
        /// Number of X steps across the chart area: the chart width divided by m_iXIncStep.
        /// </summary>
        int m_NWidth;
        /// <summary>
        /// Number of points filled in each channel buffer. It is also the next write index until a
        /// scrolling chart is full.
        /// </summary>
        int m_NX;
        int m_iXIncStep;
        /// <summary>
        /// User-set draw interval: PutData draws once every this many calls.
        /// </summary>
        int m_iChartDrawStepCount;
        /// <summary>
        /// Calls counted since the last draw, compared with m_iChartDrawStepCount at the end of
        /// PutData.
        /// </summary>
        int m_iChartDrawStep;
        /// <summary>
        /// Set when the chart wraps or scrolls, so the next draw first restores the back bitmap
        /// with Erase.
        /// </summary>
        bool m_bChartErase;
        /// <summary>
        /// Pen colour and width per channel, indexed by channel; it needs an entry for every
        /// channel that is drawn.
        /// </summary>
        CHARTPENSTYLE[] m_stPensStyle;

        /// <summary>
        /// Last GIF frame interval passed to the native library; 0 until set.
        /// </summary>
        int m_nIntervalTime;
        /// <summary>
        /// Set by AnimationGIFPlay; the finalizer stops native playback only when it is true.
        /// </summary>
        bool m_bFirstGif;

        /// <summary>
        /// Colour read from the overlay's top-left pixel and used as its transparent key.
        /// </summary>
        Color m_ImageMapColor;
        /// <summary>
        /// Temporary copy of m_BackImage, made only to read that pixel and disposed after each use.
        /// </summary>
        Bitmap m_ImageMap;

        /// <summary>
        /// Picture box whose image is drawn behind this control, shifted so that the part lying
        /// beneath the control shows through.
        /// </summary>
        private PictureBox my_baskImage;
        /// <summary>
        /// Chooses how the overlay is placed. True copies its top-left region unscaled into the
        /// control's area; false stretches the whole image to fill it.
        /// </summary>
        bool m_bBackImageAutoSize;
        /// <summary>
        /// Set when the background picture changes. The next Device-mode OnPaintBackground
        /// composites the backdrop into the buffers once and clears the flag.
        /// </summary>
        bool m_bBackImagePictureboxChang;

        /// <summary>
        /// Result of ExtractComponents; almost every drawing path runs only when it equals Device.
        /// </summary>
        LicenseGuard.LicenseChecker.ExtractResult m_nLicenseInfo;

        bool m_bInitVisible;
        SmartInnerForm my_baskImage1;

        /// <summary>
        /// Current font face and style. The shorter SetFontCfg overloads reuse these, and the full
        /// SetFontCfg updates them after building a font.
        /// </summary>
        string fontFaceName_Renamed;
        bool fontWeight_Bold;
        bool fontTalicItalic;
        bool fontAntiAlased;

        /// <summary>
        /// Pen style and dash gap colour, applied by the next SetPenStyle(Color, int) call.
        /// </summary>
        PENSTYLES m_PensStyle;
        Color m_cPensBackColor;

        /// <summary>
        /// 초기화면이 보여졌는가를 표시한다.
        /// </summary>
        public bool InitVisible
        {
            get { return m_bInitVisible; }
            set { m_bInitVisible = value; }
        }

        /// <summary>
        /// Picture 컨트롤을 사용할 수 있게 함
        /// </summary>
        public BackImgDraw BackDraw
        {
            // Null until OnResize has built the buffers in Device mode.
            get { return m_BackImgDraw; }
        }

        /// <summary>
        /// 백그라운드에 PictureBox 이미지를 적용.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get { return my_baskImage; }
            set
            {
                my_baskImage = value;
                // The flag makes the next OnPaintBackground composite the new picture into the
                // buffers, and Invalidate triggers that paint.
                m_bBackImagePictureboxChang = true;
                Invalidate();
            }
        }

        /// <summary>
        /// 백그라운드에 InnerForm 이미지를 적용.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get { return my_baskImage1; }
            set
            {
                my_baskImage1 = value;
                // Setting null leaves any picture box already assigned in place.
                if (my_baskImage1 == null)
                    return;
                try
                {
                    // A new picture box is made only to carry the inner form's image. Its Left and
                    // Top start at zero, so the offset math in OnPaintBackground then uses this
                    // control's own position.
                    if (my_baskImage == null)
                        my_baskImage = new PictureBox();
                    if (my_baskImage1.BackImage != null)
                    {
                        my_baskImage.Image = my_baskImage1.BackImage;
                        m_bBackImagePictureboxChang = true;
                        Invalidate();
                    }
                }
                catch (Exception e)
                {
                    // Any exception while copying the inner form's image is discarded, and the
                    // previous picture stays.
                    e.ToString();
                }
            }
        }

        /// <summary>
        /// 오버레이 이미지를 SmartDraw 사이즈에 맞게조절하는지 셋팅한다.
        /// </summary>
        public bool SetBackImageAutoSize
        {
            get { return m_bBackImageAutoSize; }
            set
            {
                // In Device mode the overlay is recomposited only while the picture box flag is
                // set; otherwise this just repaints the screen from the front bitmap.
                m_bBackImageAutoSize = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Summary : 생성자() - 사용자 컨트롤 생성자
        /// </summary>
        public SmartDraw()
        {
            m_bInitVisible = true;

            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            m_DrawingFrontGraphics = null;
            m_DrawingFrontViewMap = null;
            m_DrawingBackViewMap = null;

            // The default font face comes from an encoded string table entry; the shorter
            // SetFontCfg overloads use it until a face is given.
            fontFaceName_Renamed = Licensing.ProtectedAssembly.DecodeString(1074);
            fontWeight_Bold = false;
            fontTalicItalic = false;
            fontAntiAlased = false;

            bImageListBitmap = false;
            bImageListName = false;

            m_iImgIndex = 0;
            // Slide shows and ImageListDrawNext wrap around by default.
            m_IMAGELISTINDEXCOUNT = IMAGELISTINDEXCOUNT.RINGCOUNT;
            m_bDecreamentAndIncrement = true;

            m_pChartPulsData = null;//그래프 그리기 데이터
            m_NX = 0;
            // By default PutData draws on every call, because both the draw step and the draw
            // interval start at 1.
            m_iChartDrawStep = 1;
            m_iChartDrawStepCount = m_iChartDrawStep;
            m_bChartErase = false;

            m_iWindowWidth = 0;
            m_iWindowHeight = 0;

            m_bFirstGif = false;
            m_nIntervalTime = 0;
            m_iWndResizeCnt = 0;

            m_timer = null;
            m_bBackImageAutoSize = true;
            m_bBackImagePictureboxChang = false;

            //초기 펜의 기본값은 white
            SetBrushStyle(Color.White);
            // The handles are still zero here and m_nLicenseInfo has not been read yet. OnResize
            // and the BackImgDraw constructor select a pen and brush again once the buffers exist.
            SetPenStyle(Color.White, 1);

            m_PensStyle = PENSTYLES.SOLID;
            m_cPensBackColor = Color.Black;

            try
            {
                // Decides, for the whole life of the control, whether the buffered Device paths
                // run or only the plain painting in OnPaint and OnPaintBackground.
                m_nLicenseInfo = LicenseGuard.LicenseChecker.ExtractComponents();
            }
            catch (Exception e)
            {
                // A failure leaves m_nLicenseInfo at its default value.
                e.ToString();
            }
        }
        /// <summary>
        /// 파괴자
        /// </summary>
        ~SmartDraw()
        {
            // Stops native playback only if AnimationGIFPlay was called; AnimationGIF alone does
            // not set the flag.
            if (m_bFirstGif == true)
            {

                AnimatedDLL_AnimationGifStop();

            }

            DeleteObject(m_hDevMemDC);
            DeleteObject(m_hMemMemDC);
            DeleteObject(m_hMemPen);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The native rotation cleanup runs only when the control ran in Device mode.
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                AnimatedDLL_EndBitmapDataRotationEx();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region 생성자를 통하여 그려진 컨트롤의 그래픽을 Invalidate,Resize발생시 재생성 되도록 한다.
        /// <summary>
        /// Runs outside Device mode only, and only while no back image is set: it marks the control
        /// with a blue hatched corner and border. In Device mode, OnPaintBackground paints the
        /// screen from the front bitmap instead.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            //디바이스 모드가 아닌 경우라면..
            if (m_nLicenseInfo != LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                if (m_BackImage == null)
                {
                    Pen pForeColPen = new Pen(Color.Blue);
                    SolidBrush pForeColBrush = new SolidBrush(this.ForeColor);

                    // Fifteen diagonals from (0, i) to (i, 0) fill the top-left triangle; for i =
                    // 3 the line runs from (0, 3) to (3, 0).
                    for (int i = 0; i < 15; i++)
                    {
                        pe.Graphics.DrawLine(pForeColPen, 0, i, i, 0);
                    }
                    // Width - 1 and Height - 1 keep the right and bottom edges inside the control.
                    pe.Graphics.DrawRectangle(pForeColPen, 0, 0, Width - 1, Height - 1);

                    pForeColBrush.Dispose();


                    pForeColPen.Dispose();


                }
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// In Device mode it either composites a changed backdrop into all three surfaces or copies
        /// the front bitmap to the screen. In other modes it paints the backdrop and overlay
        /// straight onto the paint surface.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // The flag is cleared before drawing, so compositing runs once per change.
                if (m_bBackImagePictureboxChang == true)
                {
                    m_bBackImagePictureboxChang = false;
                    if (my_baskImage != null)
                    {
                        if (my_baskImage.Image != null)
                        {

                            // Offsets of this control from the picture box. Drawing the box image
                            // at their negatives lines up the part under this control with (0, 0).
                            // With this control at Left 50 and the box at Left 20, subX is 30 and
                            // the image starts at x = -30.
                            int subY = this.Top - my_baskImage.Top;
                            int subX = this.Left - my_baskImage.Left;

                            //원본 이미지
                            Rectangle orgImg = new Rectangle(0, 0, my_baskImage.Image.Width, my_baskImage.Image.Height);
                            //배경이미지 + 원본이미지
                            Rectangle pictureBoxImg = new Rectangle(-subX, -subY, my_baskImage.Image.Width, my_baskImage.Image.Height);
                            //배경이미지
                            Rectangle backImg = new Rectangle(0, 0, Width, Height);

                            // The same slice goes into the front, back and screen surfaces, so
                            // later Erase calls keep the backdrop.
                            m_tempGraphicsDraw.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);
                            m_DrawingBackGraphics.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);
                            m_DrawingFrontGraphics.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);

                            //오버레이 그림
                            if (m_BackImage != null)
                            {
                                // A Bitmap copy is made only to read the top-left pixel, whose
                                // colour becomes the overlay's transparent key.
                                m_ImageMap = new Bitmap(m_BackImage);
                                m_ImageMapColor = m_ImageMap.GetPixel(0, 0);

                                //Font 설정---------------------------------------------------
                                //white -> (Transparent Credit Font Color)
                                //blackColour -> (Back Ground Color)   
                                ImageAttributes attr = new ImageAttributes();
                                attr.SetColorKey(m_ImageMapColor, m_ImageMapColor);

                                // True copies a Width-by-Height source region from the overlay's
                                // top-left without scaling; false stretches the whole overlay to
                                // the control's size.
                                if (m_bBackImageAutoSize == true)
                                {
                                    m_DrawingFrontGraphics.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                                    m_DrawingBackGraphics.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                                    m_tempGraphicsDraw.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                                }
                                else
                                {
                                    m_DrawingFrontGraphics.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                                    m_DrawingBackGraphics.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                                    m_tempGraphicsDraw.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                                }
                                //--------------------------------------------------------------

                                m_ImageMap.Dispose();
                            }
                        }
                        else
                        {
                            // When the picture box has no image, the screen is refreshed from the
                            // front bitmap.
                            pe.Graphics.DrawImage(m_DrawingFrontViewMap, 0, 0);
                        }
                    }
                    else
                    {
                        pe.Graphics.DrawImage(m_DrawingFrontViewMap, 0, 0);
                    }
                }
                else
                {
                    // Ordinary repaint: the screen is restored from the front bitmap, which holds
                    // everything drawn so far.
                    pe.Graphics.DrawImage(m_DrawingFrontViewMap, 0, 0);
                }


            }
            else
            {
                // Outside Device mode there are no buffers, so the backdrop and overlay go
                // straight to the paint surface.
                if (my_baskImage != null)
                {
                    if (my_baskImage.Image != null)
                    {

                        int subY = this.Top - my_baskImage.Top;
                        int subX = this.Left - my_baskImage.Left;

                        //원본 이미지
                        Rectangle orgImg = new Rectangle(0, 0, my_baskImage.Image.Width, my_baskImage.Image.Height);
                        //배경이미지 + 원본이미지
                        Rectangle pictureBoxImg = new Rectangle(-subX, -subY, my_baskImage.Image.Width, my_baskImage.Image.Height);
                        //배경이미지
                        Rectangle backImg = new Rectangle(0, 0, Width, Height);

                        pe.Graphics.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);

                        //오버레이 그림
                        if (m_BackImage != null)
                        {
                            m_ImageMap = new Bitmap(m_BackImage);
                            m_ImageMapColor = m_ImageMap.GetPixel(0, 0);

                            //Font 설정---------------------------------------------------
                            //white -> (Transparent Credit Font Color)
                            //blackColour -> (Back Ground Color)   
                            ImageAttributes attr = new ImageAttributes();
                            attr.SetColorKey(m_ImageMapColor, m_ImageMapColor);

                            if (m_bBackImageAutoSize == true)
                            {
                                pe.Graphics.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                            }
                            else
                            {
                                pe.Graphics.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                            }
                            //--------------------------------------------------------------

                            m_ImageMap.Dispose();
                        }

                    }
                    else
                    {
                        // Without a picture box image, the overlay is drawn unscaled at the
                        // origin, or the default background is painted when there is no overlay.
                        if (m_BackImage != null)
                        {
                            pe.Graphics.DrawImage(m_BackImage, 0, 0);
                        }
                        else
                            base.OnPaintBackground(pe);
                    }
                }
                else
                {
                    if (m_BackImage != null)
                    {
                        pe.Graphics.DrawImage(m_BackImage, 0, 0);
                    }
                    else
                        base.OnPaintBackground(pe);
                }
            }
        }


        /// <summary>
        /// Rebuilds every drawing surface whenever the size changes in Device mode; all handles and
        /// Graphics objects used by the drawing methods come from here.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Caps the counter. After the cap it restarts at a value above 5, so once the count
            // has reached 5 the guards below keep passing.
            if (m_iWndResizeCnt >= 3377) m_iWndResizeCnt = 37;
            else m_iWndResizeCnt++;

            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                if (m_iWindowWidth != Width ||
                    m_iWindowHeight != Height)
                {
                    // With a back image set, the first four resizes return before rebuilding. The
                    // stored size is not updated then, so a later call with the same size still
                    // rebuilds.
                    if (m_BackImage != null && m_BackImage != null)
                    {
                        if (m_iWndResizeCnt < 5) return;
                    }

                    // The old screen Graphics is disposed before a new one is created for the new
                    // size.
                    if (m_DrawingFrontGraphics != null)
                    {
                        m_DrawingFrontGraphics.Dispose();
                        m_DrawingFrontGraphics = null;
                    }
                    m_DrawingFrontGraphics = CreateGraphics();
                    // Each handle is taken from the Graphics it belongs to and kept in a field for
                    // the GDI calls.
                    m_hDevMemDC = m_DrawingFrontGraphics.GetHdc();

                    // The front bitmap is created at the new size, so earlier drawing on it is
                    // lost.
                    m_DrawingFrontViewMap = new Bitmap(Width, Height);

                    if (m_tempGraphicsDraw != null)
                    {
                        m_tempGraphicsDraw.Dispose();
                        m_tempGraphicsDraw = null;
                    }
                    m_tempGraphicsDraw = Graphics.FromImage(m_DrawingFrontViewMap);
                    m_hMemMemDC = m_tempGraphicsDraw.GetHdc();

                    m_AmpplingMap = new Bitmap(Width, Height);
                    // The back bitmap is recreated blank; the old base picture is not carried
                    // over.
                    m_DrawingBackViewMap = new Bitmap(Width, Height);

                    if (m_DrawingBackGraphics != null)
                    {
                        m_DrawingBackGraphics.Dispose();
                        m_DrawingBackGraphics = null;
                    }
                    m_DrawingBackGraphics = Graphics.FromImage(m_DrawingBackViewMap);
                    m_hMemPen = m_DrawingBackGraphics.GetHdc();


                    //DC를 초기화 해서 펜설정을해준다.
                    SetPenStyle(Color.White, 1);

                    //초가의 폴팅 글씨체를 설정.
                    TextColor(m_hDevMemDC, ConvertColor(Color.White));
                    // White text colour is set on the screen and front handles. The back handle
                    // gets its pen and brush only through the back-flag calls, such as the
                    // BackImgDraw constructor below.
                    TextColor(m_hMemMemDC, ConvertColor(Color.White));

                    // The screen and the front start black; the back bitmap keeps the default
                    // content of a new Bitmap.
                    m_DrawingFrontGraphics.Clear(Color.Black);
                    m_tempGraphicsDraw.Clear(Color.Black);

                    // Recorded only after a full rebuild, so a skipped rebuild is retried on the
                    // next resize.
                    m_iWindowWidth = Width;
                    m_iWindowHeight = Height;

                    // Redraws the back image into all three surfaces, once the resize count allows
                    // it.
                    if (m_BackImage != null && m_iWndResizeCnt >= 5)
                    {
                        ImageDraw(m_BackImage, 0, 0, m_BackImage.Width, m_BackImage.Height, true);
                    }

                    // Created last, because its constructor selects a white brush and pen into all
                    // three handles, including the back handle made above.
                    m_BackImgDraw = new BackImgDraw(this);
                }
            }
        }
        #endregion

        ///**********************************배경****************************************
        public Image SetBackimage
        {
            // Sizing the control to the image raises OnResize before m_BackImage is assigned. On
            // the first call, OnResize therefore sees no back image and rebuilds without the count
            // guard.
            set
            {
                // Null is ignored and the current image stays.
                if (value != null)
                {
                    this.Width = value.Width;
                    this.Height = value.Height;

                    m_BackImage = value;

                    // The back flag is true, so the image becomes part of the base picture that
                    // Erase restores; nothing is drawn if the buffers do not exist yet.
                    ImageDraw(m_BackImage, 0, 0, m_BackImage.Width, m_BackImage.Height, true);
                }
            }
            get
            {
                return m_BackImage;
            }
        }



        /////////////////////////////////////////////////////////////////
        #region * List of Direct Drawing Functions for Device DC (without Buffering)
        /////////////////////////////////////////////////////////////////

        private uint ConvertColor(Color e)
        {
            // Packs a Color into the GDI colour layout: red in the low byte, then green, then
            // blue. Color (255, 128, 0) gives 255 + 32768 = 33023.
            return (uint)(e.R + (e.G << 8) + (e.B << 16));
        }

        /// <summary>	<para>장치(디바이스) DC에 그래픽 드로잉 함수를 이용하는 자체에 설정된 펜설정으로 바로그려준다.</para>	<para>Summary : Line(), 사용자가 Pen을 이용하여 선을 그린다.(&lt;Line Draw) </para></summary>
        public void Line(int ifx, int ify, int isx, int isy)
        {
            //후면, 전면
            Line(ifx, ify, isx, isy, false);
        }


        /// <summary>
        /// Each target handle gets its own MoveToEx before LineTo, because the current position
        /// belongs to each handle separately.
        /// </summary>
        protected void Line(int ifx, int ify, int isx, int isy, bool bBackDraw)
        {
            MoveToEx_API(m_hDevMemDC, ifx, ify, IntPtr.Zero);
            LineTo_API(m_hDevMemDC, isx, isy);

            MoveToEx_API(m_hMemMemDC, ifx, ify, IntPtr.Zero);
            LineTo_API(m_hMemMemDC, isx, isy);

            if (bBackDraw)
            {
                MoveToEx_API(m_hMemPen, ifx, ify, IntPtr.Zero);
                LineTo_API(m_hMemPen, isx, isy);
            }
        }


        /// <summary>	Summary : SetPenStyle(), 원하는 Color와 Pen설정을 설정할 수있다.</summary>
        public void SetPenStyle(Color penColor, int iWidth)
        {
            SetPenStyle(penColor, iWidth, false);
        }
        /// <summary>
        /// Only stores the style and gap colour; they take effect at the next SetPenStyle(Color,
        /// int).
        /// </summary>
        public void SetPenStyle(PENSTYLES ePensStyle, Color cPenBackColor)
        {
            m_PensStyle = ePensStyle;
            m_cPensBackColor = cPenBackColor;
        }
        protected void SetPenStyle(Color penColor, int iWidth, bool bBackDraw)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // The pen style enum value goes straight to CreatePen; the width is in pixels and
                // the colour is packed by ConvertColor.
                jgPen = CreatePen_API((int)m_PensStyle, iWidth, ConvertColor(penColor));

                //비트맵에 대한 배경색을 설정
                if (m_PensStyle == PENSTYLES.DASH)
                {
                    // Dashed pens fill their gaps with the handle's background colour, so
                    // m_cPensBackColor is set on each target.
                    SetBkColor_API(m_hDevMemDC, ConvertColor(m_cPensBackColor));
                    SetBkColor_API(m_hMemMemDC, ConvertColor(m_cPensBackColor));
                    if (bBackDraw == true)
                        SetBkColor_API(m_hMemPen, ConvertColor(m_cPensBackColor));
                }

                //선을 Select 해준다.
                DeleteObject(SelectObject_API(m_hDevMemDC, jgPen));
                // One pen handle is selected into every target, and the pen it replaces on each
                // handle is deleted.
                DeleteObject(SelectObject_API(m_hMemMemDC, jgPen));
                //선을 Select 해준다.
                if (bBackDraw == true)
                    DeleteObject(SelectObject_API(m_hMemPen, jgPen));

                
            }
        }


        /// <summary>	Summary : SetBrushStyle(), 원하는 Color 으로 브러쉬설정할 수있다.</summary>
        public void SetBrushStyle(Color brushColor)
        {
            SetBrushStyle(brushColor, false);
        }


        /// <summary>	Summary : SetBrushStyle(), 원하는 Color 으로 브러쉬설정할 수있다.(BackDraw 여부를 설정.) </summary>
        protected void SetBrushStyle(Color brushColor, bool bBackDraw)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                //NULL_BRUSH
                if (brushColor == Color.Transparent)
                {
                    // A transparent colour selects the stock brush, so shapes are drawn as
                    // outlines only; the brush each handle had before is deleted.
                    DeleteObject(SelectObject_API(m_hDevMemDC, GetStockObject_API(5)));
                    DeleteObject(SelectObject_API(m_hMemMemDC, GetStockObject_API(5)));
                    if (bBackDraw == true)
                        DeleteObject(SelectObject_API(m_hMemPen, GetStockObject_API(5)));
                }
                else
                {
                    // A single solid brush handle is shared by all target handles.
                    IntPtr hBrush = CreateSolidBrush_API(ConvertColor(brushColor));

                    DeleteObject(SelectObject_API(m_hDevMemDC, hBrush));
                    DeleteObject(SelectObject_API(m_hMemMemDC, hBrush));
                    if (bBackDraw == true)
                        DeleteObject(SelectObject_API(m_hMemPen, hBrush));
                }
            }
        }



        public void SetPixel(int iXPos, int iYPos, Color pColor)
        {
            SetPixel(iXPos, iYPos, pColor, false);
        }
        protected void SetPixel(int iXPos, int iYPos, Color pColor, bool bBackDraw)
        {
            SetPixel_API(m_hDevMemDC, iXPos, iYPos, ConvertColor(pColor));
            SetPixel_API(m_hMemMemDC, iXPos, iYPos, ConvertColor(pColor));
            if (bBackDraw == true)
                SetPixel_API(m_hMemPen, iXPos, iYPos, ConvertColor(pColor));
        }


        public void Rectangle(int iLeftX, int iTopY, int iWidth, int iHeight)
        {
            Rectangle(iLeftX, iTopY, iWidth, iHeight, false);
        }
        protected void Rectangle(int iLeftX, int iTopY, int iWidth, int iHeight, bool bBackDraw)
        {
            int right, bottom;

            // GDI takes right and bottom edges, so width and height are added: (10, 20, 30, 40)
            // becomes the edges 10, 20, 40, 60.
            right = iLeftX + iWidth;
            bottom = iTopY + iHeight;

            Rectangle_API(m_hDevMemDC, iLeftX, iTopY,
                right,
                bottom);

            Rectangle_API(m_hMemMemDC, iLeftX, iTopY,
                right,
                bottom);
            if (bBackDraw == true)
                Rectangle_API(m_hMemPen, iLeftX, iTopY,
                    right,
                    bottom);
        }


        public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight)
        {
            RoundRect(iLeftX, iTopY, iWidth, iHeight, iRWidth, iRHeight, false);
        }

        public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRadius)
        {
            RoundRect(iLeftX, iTopY, iWidth, iHeight, iRadius, iRadius, false);
        }

        protected void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight, bool bBackDraw)
        {
            //x1, y1, x2, y2, cx, cy
            int right, bottom;

            // Edges are built the same way as in Rectangle. iRWidth and iRHeight size the corner
            // ellipse, and the radius overload passes the same value for both.
            right = iLeftX + iWidth;
            bottom = iTopY + iHeight;

            RoundRect_API(m_hDevMemDC, iLeftX, iTopY, right, bottom,
                iRWidth, iRHeight);
            RoundRect_API(m_hMemMemDC, iLeftX, iTopY, right, bottom,
                iRWidth, iRHeight);

            if (bBackDraw == true)
                RoundRect_API(m_hMemPen, iLeftX, iTopY, right, bottom,
                    iRWidth, iRHeight);
        }


        public void Ellipse(int iCenX, int iCenY, int iWidth, int iHeight)
        {
            Ellipse(iCenX, iCenY, iWidth, iHeight, false);
        }
        protected void Ellipse(int iCenX, int iCenY, int iWidth, int iHeight, bool bBackDraw)
        {
            int left, top, right, bottom;

            // Turns a centre and size into a bounding box using integer halves: centre 50 with
            // width 11 gives left 45 and right 55.
            left = iCenX - iWidth / 2;
            top = iCenY - iHeight / 2;

            right = iCenX + iWidth / 2;
            bottom = iCenY + iHeight / 2;

            Ellipse_API(m_hDevMemDC, left, top, right, bottom);
            Ellipse_API(m_hMemMemDC, left, top, right, bottom);
            if (bBackDraw == true)
                Ellipse_API(m_hMemPen, left, top, right, bottom);
        }

        public void Circle(int iCenX, int iCenY, int iDiameter)
        {
            Ellipse(iCenX, iCenY, iDiameter, iDiameter, false);
        }

        public void Polygon(POINT[] pPoints)
        {
            Polygon(pPoints, false);
        }

        protected void Polygon(POINT[] pPoints, bool bBackDraw)
        {
            // The whole array is drawn, with its length as the point count, and the polygon closes
            // back to its first point. A null array throws before anything is drawn.
            Polygon_API(m_hDevMemDC, pPoints, (int)(pPoints.Length));
            Polygon_API(m_hMemMemDC, pPoints, (int)(pPoints.Length));
            if (bBackDraw == true)
                Polygon_API(m_hMemPen, pPoints, (int)(pPoints.Length));
        }

        public void Polyline(POINT[] pPoints)
        {
            Polyline(pPoints, false);
        }
        protected void Polyline(POINT[] pPoints, bool bBackDraw)
        {
            // The polyline stays open; with fewer than two points GDI draws nothing.
            Polyline_API(m_hDevMemDC, pPoints, (int)(pPoints.Length));
            Polyline_API(m_hMemMemDC, pPoints, (int)(pPoints.Length));

            if (bBackDraw == true)
                Polyline_API(m_hMemPen, pPoints, (int)(pPoints.Length));
        }


        /// <summary>	Summary : GradientFill(), 그라데이션 효과를 적용가능은 속성.</summary>
        /// <param name="iLeftX">   시작 X 좌표값	</param>
        /// <param name="iTopY">   시작 Y 좌표값	</param>
        /// <param name="iWidth">  영역의 Width값	</param>
        /// <param name="iHeight"> 영역의 Height값	</param>
        /// <param name="startColor">그라데이션 시작 색상	</param>
        /// <param name="endColor">  그라데이션 끝난 색상	</param>
        /// <param name="dwMode">    그라데이션 처리 방향 모드 GRADIENTFILLMODE.GRADIENT_FILL_RECT_H =0 , GRADIENT_FILL_RECT_V	
        /// , GradientFill(300, 0, 100, 200, Color.White, Color.Black, GRADIENTFILLMODE.GRADIENT_FILL_RECT_H)
        /// </param>
        public void GradientFill(int iLeftX, int iTopY, int iWidth, int iHeight, Color startColor, Color endColor, GRADIENTFILLMODE dwMode)
        {
            GradientFill(iLeftX, iTopY, iWidth, iHeight, startColor, endColor, dwMode, false);
        }
        protected void GradientFill(int iLeftX, int iTopY, int iWidth, int iHeight, Color startColor, Color endColor, GRADIENTFILLMODE dwMode, bool bBackDraw)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // A two-vertex rectangle mesh: vertex 0 is the top-left corner with the start
                // colour, and vertex 1 is the bottom-right corner with the end colour.
                TriVertex[] Vertices = new TriVertex[2];
                GradientRect[] Rect = new GradientRect[1];

                Vertices[0].X2 = iLeftX;
                Vertices[0].Y2 = iTopY;
                // Vertex colours use 16 bits per channel, so each 8-bit value moves to the high
                // byte: 255 becomes 65280.
                Vertices[0].Red = (ushort)(startColor.R << 8);
                Vertices[0].Green = (ushort)(startColor.G << 8);
                Vertices[0].Blue = (ushort)(startColor.B << 8);
                Vertices[0].Alpha = 0;

                Vertices[1].X2 = iLeftX + iWidth;
                Vertices[1].Y2 = iTopY + iHeight;
                Vertices[1].Red = (ushort)(endColor.R << 8);
                Vertices[1].Green = (ushort)(endColor.G << 8);
                Vertices[1].Blue = (ushort)(endColor.B << 8);
                Vertices[1].Alpha = 0;

                // The mesh entry refers to vertices by their index in Vertices.
                Rect[0].UpperLeft = 0;
                Rect[0].LowerRight = 1;

                // dwMode selects horizontal or vertical blending across the rectangle.
                GradientFill_API(m_hDevMemDC, Vertices, (uint)Vertices.Length, Rect, (uint)Rect.Length, (uint)dwMode);
                GradientFill_API(m_hMemMemDC, Vertices, (uint)Vertices.Length, Rect, (uint)Rect.Length, (uint)dwMode);

                if (bBackDraw == true)
                    GradientFill_API(m_hMemPen, Vertices, (uint)Vertices.Length, Rect, (uint)Rect.Length, (uint)dwMode);
            }
        }
        #endregion

        #region 기본적인 조작명령어
        /// <summary>	Summary : ActiveViewToBackImage(), 현재 그려진 화면을 후면 DC의 배경으로 한다.</summary>
        public void ActiveViewToBackImage()
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // Takes the current front bitmap as the new base picture, so later Erase calls
                // return to what is on screen now.
                m_DrawingBackViewMap = (Bitmap)m_DrawingFrontViewMap.Clone();
                if (m_DrawingBackGraphics != null)
                {
                    m_DrawingBackGraphics.Dispose();
                    m_DrawingBackGraphics = null;
                }

                // The old back handle is passed to DeleteObject before a new handle is taken from
                // the new Graphics.
                if (m_hMemPen != IntPtr.Zero)
                    DeleteObject(m_hMemPen);

                m_DrawingBackGraphics = Graphics.FromImage(m_DrawingBackViewMap);
                m_hMemPen = m_DrawingBackGraphics.GetHdc();
            }
        }

        /// <summary>	<para>Erase(), 후면 DC상의 화면을 전면으로 한다.(전면 DC를 Clear효과)</para>	<para>(Erase : 현재 펜 설정으로 그래픽 Draw를 초기화 및 빠르게 보여진다.)</para></summary>
        public void Erase()
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // Replaces the front bitmap with a copy of the back bitmap and takes a new front
                // handle, then paints the result to the screen.
                m_DrawingFrontViewMap.Dispose();
                m_DrawingFrontViewMap = (Bitmap)m_DrawingBackViewMap.Clone();
                m_tempGraphicsDraw = Graphics.FromImage(m_DrawingFrontViewMap);

                //删除指定绘图设备的图形,跟据dc重新取得d
                DeleteObject(m_hMemMemDC);
                m_hMemMemDC = m_tempGraphicsDraw.GetHdc();

                // jgPen is selected again, so lines drawn after the erase keep the current colour
                // and width.
                DeleteObject(SelectObject_API(m_hDevMemDC, jgPen));
                DeleteObject(SelectObject_API(m_hMemMemDC, jgPen));


                //desk dc draw back
                m_DrawingFrontGraphics.DrawImage(m_DrawingFrontViewMap, 0, 0);
            }
        }

        /// <summary>	Summary : BackErase(), 후면 DC상의 화면을 클리어한.(배경색으로 채운다.)</summary>
        protected void BackErase(Color bColor)
        {
            // Starts a blank back bitmap at the current size and fills it with bColor. Erase then
            // copies it, so the front and the screen are cleared to that colour as well.
            m_DrawingBackViewMap = new Bitmap(Width, Height);

            if (m_DrawingBackGraphics != null)
            {
                m_DrawingBackGraphics.Dispose();
                m_DrawingBackGraphics = null;
            }

            if (m_hMemPen != IntPtr.Zero)
                DeleteObject(m_hMemPen);

            m_DrawingBackGraphics = Graphics.FromImage(m_DrawingBackViewMap);
            m_hMemPen = m_DrawingBackGraphics.GetHdc();

            m_DrawingBackGraphics.Clear(bColor);

            this.Erase();
        }


        /// <summary>	Summary : SetFontCfg(), 문자출력을 위한 폰트와 Color설정.</summary>
        public void SetFontCfg(int iFontSize, Color cFontColor)
        {
            // Keeps the stored face and style; only the size and colour change.
            SetFontCfg(fontFaceName_Renamed, iFontSize, cFontColor, fontWeight_Bold, fontTalicItalic, fontAntiAlased, false);
        }
        protected void SetFontCfg(int iFontSize, Color cFontColor, bool bBackDraw)
        {
            SetFontCfg(fontFaceName_Renamed, iFontSize, cFontColor, fontWeight_Bold, fontTalicItalic, fontAntiAlased, true);
        }


        /// <summary>	Summary : SetFontCfg(), 문자출력을 위한 폰트와 Color설정.</summary>
        public void SetFontCfg(string strFontName, int iFontSize, Color cFontColor)
        {
            SetFontCfg(strFontName, iFontSize, cFontColor, fontWeight_Bold, fontTalicItalic, fontAntiAlased, false);
        }
        protected void SetFontCfg(string strFontName, int iFontSize, Color cFontColor, bool bBackDraw)
        {
            SetFontCfg(strFontName, iFontSize, cFontColor, fontWeight_Bold, fontTalicItalic, fontAntiAlased, true);
        }


        /// <summary>	Summary : SetFontCfg(), 문자출력을 위한 폰트와 Color설정.</summary>
        public void SetFontCfg(string strFontName, int iFontSize, Color cFontColor, bool bBold, bool bItalic, bool bAntiAlased)
        {
            SetFontCfg(strFontName, iFontSize, cFontColor, bBold, bItalic, bAntiAlased, false);
        }


        /// <summary>	Summary : SetFontCfg(), 문자출력을 위한 폰트와 Color을 세부적인 설정을 할수있다.</summary>
        protected void SetFontCfg(string strFontName, int iFontSize, Color cFontColor, bool bBold, bool bItalic, bool bAntiAlased, bool bBackDraw)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                IntPtr hFont;
                LogFont2 logFont = new LogFont2();

                logFont.CharSet = Convert.ToByte(FontCharSet.DEFAULT_CHARSET);
                // The font size goes in as the LOGFONT height. A width of 0 lets GDI choose a
                // matching width.
                logFont.Height = (int)iFontSize;
                logFont.Width = 0;
                logFont.Escapement = 0;
                logFont.Orientation = 0;
                logFont.Italic = Convert.ToByte(bItalic);

                logFont.Weight = bBold ?
                    Convert.ToInt32((int)FontWeight.FW_BOLD) : Convert.ToInt32((int)FontWeight.FW_NORMAL);

                logFont.Underline = (byte)0;
                logFont.StrikeOut = (byte)0;
                logFont.OutPrecision = (byte)0;
                logFont.ClipPrecision = (byte)0;

                // Quality is 4 when anti-aliasing is requested and 0 otherwise.
                logFont.Quality = bAntiAlased ? (byte)4 : (byte)0;
                logFont.PitchAndFamily = (byte)0;

                logFont.FaceName = strFontName;

                hFont = CreateFontIndirect(logFont);

                // The new font replaces the one on each handle, and the replaced font is deleted.
                DeleteObject(SelectObject_API(m_hDevMemDC, hFont));
                DeleteObject(SelectObject_API(m_hMemMemDC, hFont));

                TextColor(m_hDevMemDC, ConvertColor(cFontColor));
                TextColor(m_hMemMemDC, ConvertColor(cFontColor));

                // Stored so that the shorter overloads reuse this face and style later.
                fontFaceName_Renamed = strFontName;
                fontWeight_Bold = bBold;
                fontTalicItalic = bItalic;
                fontAntiAlased = bAntiAlased;

                if (bBackDraw == true)
                {
                    DeleteObject(SelectObject_API(m_hMemPen, hFont));
                    TextColor(m_hMemPen, ConvertColor(cFontColor));
                }
            }
        }

        public void TextOut(int iXpos, int iYpos, String strFormat, params object[] args)
        {
            TextOut(iXpos, iYpos, strFormat, false, args);
        }
        protected void TextOut(int iXpos, int iYpos, String strFormat, bool bBackDraw, params object[] args)
        {
            // args are merged with String.Format, so literal braces in the text must be doubled.
            // TextOut(0, 0, "T={0}", 25) prints T=25.
            String strfinal = String.Format(strFormat, args);
            // Text is laid out from the given point to the control's right and bottom edges,
            // because Width and Height fill the rectangle's right and bottom fields.
            NativeRect Rct = new NativeRect(iXpos, iYpos, Width, Height);
            SetBkMode_API(m_hDevMemDC, 1);//TRANSPARENT 1
            SetBkMode_API(m_hMemMemDC, 1);//TRANSPARENT 1

            // A count of -1 makes DrawText take the string up to its terminator.
            DrawText_API(m_hDevMemDC, strfinal, -1, ref Rct, 0);
            DrawText_API(m_hMemMemDC, strfinal, -1, ref Rct, 0);

            if (bBackDraw == true)
            {
                SetBkMode_API(m_hMemPen, 1);//TRANSPARENT 1
                DrawText_API(m_hMemPen, strfinal, -1, ref Rct, 0);
            }
        }
        #endregion

        #region 그림관련
        public void ImageDraw(String strImgPath, int iXpos, int iYpos)
        {
            // The file is loaded into a temporary Bitmap that is disposed after drawing; a missing
            // file throws from the Bitmap constructor.
            Image img = new Bitmap(strImgPath);
            ImageDraw(img, iXpos, iYpos, img.Width, img.Height, false);
            img.Dispose();
        }

        public void ImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight)
        {
            Image img = new Bitmap(strImgPath);
            ImageDraw(img, iXpos, iYpos, iWidth, iHeight, false);
            img.Dispose();
        }

        protected void ImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight, bool bBackDraw)
        {
            Image img = new Bitmap(strImgPath);
            ImageDraw(img, iXpos, iYpos, iWidth, iHeight, bBackDraw);
            img.Dispose();
        }

        public void ImageDraw(Image img, int iXpos, int iYpos)
        {
            ImageDraw(img, iXpos, iYpos, img.Width, img.Height, false);
        }

        public void ImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight)
        {
            ImageDraw(img, iXpos, iYpos, iWidth, iHeight, false);
        }
        protected void ImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight, bool bBackDraw)
        {
            // The source is the whole image and the target is the given box, so the image is
            // scaled to iWidth by iHeight.
            Rectangle rect1 = new Rectangle(0, 0, img.Width, img.Height);
            Rectangle rect2 = new Rectangle(iXpos, iYpos, iWidth, iHeight);

            // Before OnResize has built the buffers, nothing is drawn.
            if (m_DrawingFrontGraphics != null)
            {
                m_DrawingFrontGraphics.DrawImage(img, rect2, rect1, GraphicsUnit.Pixel);
                m_tempGraphicsDraw.DrawImage(img, rect2, rect1, GraphicsUnit.Pixel);

                if (bBackDraw == true)
                    m_DrawingBackGraphics.DrawImage(img, rect2, rect1, GraphicsUnit.Pixel);
            }
        }

        //이미지에 투명한 색
        public void TransparentImageDraw(String strImgPath, int iXpos, int iYpos, Color cTransparentColor)
        {
            Image img = new Bitmap(strImgPath);
            TransparentImageDraw(img, iXpos, iYpos, img.Width, img.Height, cTransparentColor, false);
            img.Dispose();
        }

        public void TransparentImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor)
        {
            Image img = new Bitmap(strImgPath);
            TransparentImageDraw(img, iXpos, iYpos, iWidth, iHeight, cTransparentColor, false);
            img.Dispose();
        }

        protected void TransparentImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor, bool bBackDraw)
        {
            Image img = new Bitmap(strImgPath);
            TransparentImageDraw(img, iXpos, iYpos, iWidth, iHeight, cTransparentColor, bBackDraw);
            img.Dispose();
        }

        public void TransparentImageDraw(Image img, int iXpos, int iYpos, Color cTransparentColor)
        {
            TransparentImageDraw(img, iXpos, iYpos, img.Width, img.Height, cTransparentColor, false);
        }
        public void TransparentImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor)
        {
            TransparentImageDraw(img, iXpos, iYpos, iWidth, iHeight, cTransparentColor, false);
        }
        /// <summary>
        /// When a background picture box with an image is set, it first redraws that box's slice
        /// and the overlay into all three surfaces, covering earlier drawing there. It then draws
        /// img with cTransparentColor keyed out.
        /// </summary>
        protected void TransparentImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor, bool bBackDraw)
        {
            // Before OnResize has built the buffers, nothing is drawn, as in ImageDraw.
            if (m_DrawingFrontGraphics == null)
                return;

            if (my_baskImage != null)
            {
                if (my_baskImage.Image != null)
                {
                    int subY = this.Top - my_baskImage.Top;
                    int subX = this.Left - my_baskImage.Left;

                    //원본 이미지
                    Rectangle orgImg = new Rectangle(0, 0, my_baskImage.Image.Width, my_baskImage.Image.Height);
                    //배경이미지 + 원본이미지
                    Rectangle pictureBoxImg = new Rectangle(-subX, -subY, my_baskImage.Image.Width, my_baskImage.Image.Height);
                    //배경이미지
                    Rectangle backImg = new Rectangle(0, 0, Width, Height);

                    m_tempGraphicsDraw.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);
                    m_DrawingBackGraphics.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);
                    m_DrawingFrontGraphics.DrawImage(my_baskImage.Image, pictureBoxImg, orgImg, GraphicsUnit.Pixel);

                    //오버레이 그림
                    if (m_BackImage != null)
                    {
                        m_ImageMap = new Bitmap(m_BackImage);
                        m_ImageMapColor = m_ImageMap.GetPixel(0, 0);

                        //Font 설정---------------------------------------------------
                        //white -> (Transparent Credit Font Color)
                        //blackColour -> (Back Ground Color)   
                        ImageAttributes attr = new ImageAttributes();
                        attr.SetColorKey(m_ImageMapColor, m_ImageMapColor);

                        if (m_bBackImageAutoSize == true)
                        {
                            m_DrawingBackGraphics.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                            m_DrawingFrontGraphics.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                            m_tempGraphicsDraw.DrawImage(m_BackImage, backImg, backImg.X, backImg.Y, backImg.Width, backImg.Height, GraphicsUnit.Pixel, attr);
                        }
                        else
                        {
                            m_DrawingBackGraphics.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                            m_DrawingFrontGraphics.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                            m_tempGraphicsDraw.DrawImage(m_BackImage, backImg, 0, 0, m_BackImage.Width, m_BackImage.Height, GraphicsUnit.Pixel, attr);
                        }
                        //--------------------------------------------------------------

                        m_ImageMap.Dispose();
                    }
                }

            }

            ImageAttributes imgAttr = new ImageAttributes();
            // Only pixels exactly equal to cTransparentColor are skipped, because the key range is
            // a single colour.
            imgAttr.SetColorKey(cTransparentColor, cTransparentColor);

            Rectangle drawRect = new Rectangle(iXpos, iYpos, iWidth, iHeight);
            m_DrawingFrontGraphics.DrawImage(img, drawRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttr);
            m_tempGraphicsDraw.DrawImage(img, drawRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttr);

            if (bBackDraw == true)
                m_DrawingBackGraphics.DrawImage(img, drawRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttr);
        }
        #endregion

        #region ImageList
        /// <summary>	Summary : AddImageList(), 이미지 이미지 리스트로그 관리하는 비트맵 함수.</summary>
        public void AddImageList(Image img)//imagelist...
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // The list is created on the first call in Device mode; in other modes nothing is
                // added.
                if (bImageListBitmap == false)
                {
                    bImageListBitmap = true;
                    m_AddImageList = new List<Image>();
                }

                m_AddImageList.Add(img);
            }
        }

        /// <summary>	Summary : AddImageList(), 고유명 이미지 이미지 리스트로그 관리하는 비트맵 함수.</summary>
        public void AddImageList(String strPathName)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                if (bImageListName == false)
                {
                    bImageListName = true;

                    m_AddImageName = new List<String>();
                }

                // Paths are stored, not loaded; every draw opens the file again.
                m_AddImageName.Add(strPathName);
            }
        }

        /// <summary>	Summary : ImageListClear(), 추가된 이미지 리스트를 초기화 한다.</summary>
        public void ImageListClear()
        {

            // Only one list is cleared: the Image list if it was ever created, otherwise the path
            // list. m_iImgIndex is left as it is.
            if (bImageListBitmap == true)
            {

                m_AddImageList.Clear();

            }
            else if (bImageListName == true)
            {

                m_AddImageName.Clear();

            }
        }



        /// <summary>
        /// Stepping rule that ImageListFlagMarch applies for the Next draws and the slide show.
        /// </summary>
        public IMAGELISTINDEXCOUNT ImageListIndexIncType
        {
            get { return m_IMAGELISTINDEXCOUNT; }
            set { m_IMAGELISTINDEXCOUNT = value; }
        }

        /// <summary>	<para>Summary : ImageListDrawNext(), 등록된 이미지 리스트 중 다음 순번 이미지를 지정한 포인트에 출력한다.</para>	<para>ex)[1.jpg,2.jpg,3.jpg일때]- 1-&gt;2-&gt;3-&gt;1-&gt;2-&gt;3-&gt;1-&gt;2-&gt;3- 등의 </para></summary>
        public void ImageListDrawNext(int iXPos, int iYPos, bool bAutoSize)
        {
            // Draws the current image and then advances, unlike the two-argument overload, which
            // advances first.
            if (bAutoSize == true)
            {
                if (bImageListName == false)
                {
                    // Auto-size sets the control to the image's size, which raises OnResize before
                    // the image is drawn.
                    this.Width = m_AddImageList[m_iImgIndex].Width;
                    this.Height = m_AddImageList[m_iImgIndex].Height;

                    ImageDraw(m_AddImageList[m_iImgIndex], iXPos, iYPos);
                }
                else
                {
                    // The file is opened once just to read its size and again by ImageDraw to draw
                    // it.
                    Bitmap tempImag = new Bitmap(m_AddImageName[m_iImgIndex]);
                    this.Width = tempImag.Width;
                    this.Height = tempImag.Height;
                    tempImag.Dispose(); tempImag = null;

                    ImageDraw(m_AddImageName[m_iImgIndex], iXPos, iYPos);
                }
            }
            else
            {
                if (bImageListName == false)
                {
                    ImageDraw(m_AddImageList[m_iImgIndex], iXPos, iYPos);
                }
                else
                {
                    ImageDraw(m_AddImageName[m_iImgIndex], iXPos, iYPos);
                }
            }

            ImageListFlagMarch();

        }

        /// <summary>
        /// Advances first, then draws. The slide-show timer uses this overload, so after
        /// SlideShowStart resets the index to 0, the first tick in ring mode shows index 1.
        /// </summary>
        public void ImageListDrawNext(int iXPos, int iYPos)
        {
            ImageListFlagMarch();

            if (bImageListName == false)
            {
                ImageDraw(m_AddImageList[m_iImgIndex], iXPos, iYPos);
            }
            else
            {
                ImageDraw(m_AddImageName[m_iImgIndex], iXPos, iYPos);
            }
        }

        ///시스템의 퍼쮼으로 표시해준다.
        public void ImageListDraw(int iXPos, int iYPos, double dPercentage)
        {//시스템 퍼척티
            int iNowValue;
            if (bImageListName == false)
            {
                // The index is the percentage of the count, truncated: 3 images at 50% give 1.5,
                // so index 1. The percentage must stay below 100, because 100% gives an index
                // equal to the count.
                iNowValue = (int)((dPercentage * m_AddImageList.Count) / 100.0);

                ImageDraw(m_AddImageList[iNowValue], iXPos, iYPos);
            }
            else
            {
                iNowValue = (int)((dPercentage * m_AddImageName.Count) / 100.0);

                ImageDraw(m_AddImageName[iNowValue], iXPos, iYPos);
            }
        }



        public void ImageListDraw(int iXPos, int iYPos, int iImgIndex, bool bAutoSize)
        {//지정한 인덱스에 이미지를 보여준다.
            // Stores the index, so the next stepping call continues from it.
            m_iImgIndex = iImgIndex;

            if (bAutoSize == true)
            {
                if (bImageListName == false)
                {
                    this.Width = m_AddImageList[m_iImgIndex].Width;
                    this.Height = m_AddImageList[m_iImgIndex].Height;

                    ImageDraw(m_AddImageList[m_iImgIndex], iXPos, iYPos);
                }
                else
                {
                    Bitmap tempImag = new Bitmap(m_AddImageName[m_iImgIndex]);
                    this.Width = tempImag.Width;
                    this.Height = tempImag.Height;
                    tempImag.Dispose(); tempImag = null;

                    ImageDraw(m_AddImageName[m_iImgIndex], iXPos, iYPos);
                }
            }
            else
            {
                if (bImageListName == false)
                {
                    ImageDraw(m_AddImageList[m_iImgIndex], iXPos, iYPos);
                }
                else
                {
                    ImageDraw(m_AddImageName[m_iImgIndex], iXPos, iYPos);
                }
            }

        }

        /// <summary>	<para>Summary : SlideShowStart(), 등록된 이미지 리스트 들을 슬라이드 쇼 형태로 변경해주에 한다.</para>	<para>(초기간격,위치값을 설정에 주기적으로 보여주어 애니메이션 동작시킨다.)</para></summary>
        public void SlideShowStart(int iInterval, int iXPos, int iYPos)
        {
            // The first call creates the timer and attaches Timer_Tick. Later calls only reset the
            // index, position and interval and enable the timer again.
            if (m_timer == null)
            {
                m_iImgIndex = 0;

                m_timer = new System.Windows.Forms.Timer();

                m_iTImageListX = iXPos;
                m_iTImageListY = iYPos;

                m_timer.Tick += new EventHandler(Timer_Tick);
                m_timer.Interval = iInterval;
                m_timer.Enabled = true;
            }
            else
            {
                m_iImgIndex = 0;

                m_iTImageListX = iXPos;
                m_iTImageListY = iYPos;

                m_timer.Interval = iInterval;
                m_timer.Enabled = true;
            }
        }



        /// <summary>	Summary : ImageListFlagMarch(),  리스트의 연산을 증가 -1-&gt;2-&gt;3씩 증가, 1-&gt;3-&gt;5씩 증가 등의 증가,증감 기능을 설정한다.</summary>
        private void ImageListFlagMarch()
        {

            // RINGCOUNT wraps from the last index to 0; with 3 images the order is 0, 1, 2, 0.
            if (m_IMAGELISTINDEXCOUNT == IMAGELISTINDEXCOUNT.RINGCOUNT)
            {
                if (bImageListName == true)
                {
                    m_iImgIndex = (m_iImgIndex >= m_AddImageName.Count - 1 ? 0 : ++m_iImgIndex);
                }
                else
                {
                    m_iImgIndex = (m_iImgIndex >= m_AddImageList.Count - 1 ? 0 : ++m_iImgIndex);
                }
            }
            else if (m_IMAGELISTINDEXCOUNT == IMAGELISTINDEXCOUNT.INCDECREMENT)
            {

                // INCDECREMENT bounces between the ends; with 3 images the index runs 0, 1, 2, 1,
                // 0, 1, 2.
                if (m_bDecreamentAndIncrement == true)
                {
                    if (bImageListName == true)
                    {
                        if (m_iImgIndex < m_AddImageName.Count - 1)
                            m_iImgIndex++;
                        else
                        {
                            m_bDecreamentAndIncrement = false;
                            m_iImgIndex--;
                        }
                    }
                    else
                    {
                        if (m_iImgIndex < m_AddImageList.Count - 1)
                            m_iImgIndex++;
                        else
                        {
                            m_bDecreamentAndIncrement = false;
                            m_iImgIndex--;
                        }
                    }
                }
                else
                {
                    if (m_iImgIndex > 0)
                        m_iImgIndex--;
                    else
                    {
                        m_bDecreamentAndIncrement = true;
                        m_iImgIndex++;
                    }
                }


            }
            else if (m_IMAGELISTINDEXCOUNT == IMAGELISTINDEXCOUNT.INCREMENT)
            {
                // INCREMENT stops at the last index and stays there.
                if (bImageListName == true)
                {
                    m_iImgIndex = (m_iImgIndex >= m_AddImageName.Count - 1 ? m_iImgIndex : ++m_iImgIndex);
                }
                else
                {
                    m_iImgIndex = (m_iImgIndex >= m_AddImageList.Count - 1 ? m_iImgIndex : ++m_iImgIndex);
                }
            }
            else
            {
                // Any other mode, DECREMENT included, steps down and stays at 0.
                m_iImgIndex = (m_iImgIndex <= 0 ? 0 : --m_iImgIndex);
            }

        }




        /// <summary>	Summary : Timer_Tick(), 슬라이드 쇼 Timer의 Tick 처리.</summary>
        private void Timer_Tick(Object sender, EventArgs e)
        {
            // A Windows Forms timer raises Tick on the UI thread, so drawing here runs on the
            // control's own thread.
            ImageListDrawNext(m_iTImageListX, m_iTImageListY);
        }

        /// <summary>	Summary : SlideShowStop(), 슬라이드 쇼의 반복재생을 중지시킨다.</summary>
        public void SlideShowStop()
        {
            if (m_timer != null)
            {
                // Only disables the timer. Index and position stay until the next SlideShowStart,
                // which resets the index.
                m_timer.Enabled = false;
            }
        }
        #endregion

        #region 트렌드 차트 그래프
        /// <summary>
        /// Redraws the first m_NX points of every channel as a polyline on the screen and front
        /// handles, each with its channel's pen; nothing goes to the back bitmap.
        /// </summary>
        public void ChartNowDraw()
        {
            for (int iChannelCnt = 0; iChannelCnt < m_iChartChannels; iChannelCnt++)
            {
                SetPenStyle(m_stPensStyle[iChannelCnt].m_chColor, m_stPensStyle[iChannelCnt].m_iPenWidth);
                Polyline_API(m_hDevMemDC, m_pChartPulsData[iChannelCnt], m_NX);
                Polyline_API(m_hMemMemDC, m_pChartPulsData[iChannelCnt], m_NX);
            }
        }

        /// <summary>
        /// Number of PutData calls between draws; PutData draws on the call where its counter
        /// reaches this value.
        /// </summary>
        public int ChartDrawStep
        {
            get
            {
                return m_iChartDrawStepCount; ;
            }
            set
            {
                m_iChartDrawStepCount = value;
            }
        }

        /// <summary>	<para>Summary : SetChartCfg(), 차트 그래프 초기설정을 세팅한다.</para>	<para>int iSetOrgX,	//차트 그래프 원점 X값(0축의 시작지점을 표시됨)</para>	<para>int iSetOrgY,	//차트 그래프 원점 Y값(0축의 끝 지점을 표시됨.)</para>	<para>int iWidth,	//차트 그래프 영역의 길이</para>	<para>int iHeight,	//차트 그래프 영역의 높이</para>	<para>int iXIncStep,	//차트 그래프의 데이터 X축 이동값이며 수치가 클수록 이동길이 짧음.</para>	<para>CHARTREFRESH ChartRefreshMode, //차트 그래프의 화면 새로고침 타입을 지정.</para>	<para>int iDataChannelNum	//채널의 갯수</para></summary>
        public void SetChartCfg(int iSetOrgX, //차트 그래프 원점 X값(0축의 시작지점을 표시됨)
            int iSetOrgY,	//차트 그래프 원점 Y값(0축의 끝 지점을 표시됨.)
            int iWidth,	//차트 그래프 영역의 길이
            int iHeight,	//차트 그래프 영역의 높이

            int iXIncStep,	//차트 그래프의 데이터 X축 이동값이며 수치가 클수록 이동길이 짧음.
            CHARTREFRESH ChartRefreshMode, //차트 그래프의 화면 새로고침 타입을 지정.
            int iDataChannelNum	//채널의 갯수
            )
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // Only in Device mode; in other modes nothing is stored and the buffers stay as
                // they were.
                m_iSetOrgX = iSetOrgX;
                m_iSetOrgY = iSetOrgY;
                // Integer division, so iXIncStep must not be 0. A width of 200 with step 5 gives
                // 40 steps and 41 points per channel.
                m_NWidth = (int)iWidth / iXIncStep;
                m_iChartChannels = (int)iDataChannelNum;
                m_iXIncStep = iXIncStep;
                m_CHARTGRAPH_DATA_REFRESH = ChartRefreshMode;


                // New buffers are allocated on every call, but m_NX is not reset here;
                // PutDataAllClear resets it.
                m_pChartPulsData = new POINT[m_iChartChannels][];
                for (int i = 0; i < m_iChartChannels; i++)
                {
                    m_pChartPulsData[i] = new POINT[m_NWidth + 1];
                }
            }
        }

        /// <summary>
        /// Must hold at least as many entries as there are data channels before the chart is drawn.
        /// </summary>
        public CHARTPENSTYLE[] ChartChannelPenStyle
        {
            get { return m_stPensStyle; }
            set
            {
                m_stPensStyle = value;
            }
        }

        /// <summary>
        /// 전체 데이터 초기화
        /// </summary>
        public void PutDataAllClear()
        {
            // Restarts filling at index 0, and Erase paints the back bitmap over the old trace.
            m_NX = 0;
            m_iChartDrawStep = 1;

            this.Erase();
        }


        /// <summary>
        /// Stores one value per channel and redraws the chart every ChartDrawStep calls.
        /// </summary>
        public void PutData(params int[] ChDatas)
        {
            // Fill phase: points are written at index m_NX until all m_NWidth + 1 slots are used.
            if (m_NX <= m_NWidth)
            {
                // Loops over the values given. More values than configured channels throws
                // IndexOutOfRangeException; fewer values leave the other channels untouched.
                for (int iChannelCnt = 0; iChannelCnt < ChDatas.Length; iChannelCnt++)
                {
                    // Screen Y grows downward, so larger values are drawn higher: origin Y 200 and
                    // value 50 give y = 150.
                    m_pChartPulsData[iChannelCnt][m_NX].Y = m_iSetOrgY - ChDatas[iChannelCnt];
                    // Right-scroll lays points out leftward from the origin: origin X 300, step 5
                    // and index 3 give x = 285. The other modes add instead and give 315.
                    if (m_CHARTGRAPH_DATA_REFRESH == CHARTREFRESH.RIGHTSCROLL)
                    {
                        m_pChartPulsData[iChannelCnt][m_NX].X = m_iSetOrgX - (m_iXIncStep * m_NX);
                    }
                    else
                    {//m_CHARTGRAPH_DATA_REFRESH= LEFTSCROLL
                        m_pChartPulsData[iChannelCnt][m_NX].X = (m_iXIncStep * m_NX) + m_iSetOrgX;
                    }
                }
                m_NX++;
                // NORMAL wraps after m_NWidth points, one short of the buffer size, and marks the
                // chart for erase. The counter restarts at 0, so the wrapping call does not draw
                // and the erase comes ChartDrawStep calls later.
                if (m_CHARTGRAPH_DATA_REFRESH == CHARTREFRESH.NORMAL && m_NX >= m_NWidth)
                {
                    m_NX = 0;
                    m_bChartErase = true;
                    m_iChartDrawStep = 0;
                }
            }
            else // 그 이후 부터 쉬프트 하면서 뿌림 
            {
                // Scroll phase, reached only in the scroll modes once the buffers are full: every
                // draw erases the screen and redraws the whole trace.
                m_bChartErase = true;

                for (int iChannelCnt = 0; iChannelCnt < ChDatas.Length; iChannelCnt++)
                {
                    for (int i1 = 0; i1 < m_NWidth; i1++)
                    {
                        // Y values move one slot toward index 0 while each slot keeps its X
                        // position. The copied X is moved back by one step, and slot 0 is set to
                        // the origin.
                        m_pChartPulsData[iChannelCnt][i1] = m_pChartPulsData[iChannelCnt][i1 + 1];

                        if (m_CHARTGRAPH_DATA_REFRESH == CHARTREFRESH.RIGHTSCROLL)
                        {
                            if (i1 == 0)
                                m_pChartPulsData[iChannelCnt][i1].X = m_iSetOrgX; //초기화
                            else
                                m_pChartPulsData[iChannelCnt][i1].X += m_iXIncStep;
                        }
                        else
                        {
                            if (i1 == 0)
                                m_pChartPulsData[iChannelCnt][i1].X = m_iSetOrgX;//초기화
                            else
                                m_pChartPulsData[iChannelCnt][i1].X -= m_iXIncStep;
                        }
                    }
                    // m_NX is m_NWidth + 1 here, so the newest value lands in the last slot.
                    m_pChartPulsData[iChannelCnt][m_NX - 1].Y = m_iSetOrgY - ChDatas[iChannelCnt];
                    if (m_CHARTGRAPH_DATA_REFRESH == CHARTREFRESH.RIGHTSCROLL)
                    {
                        m_pChartPulsData[iChannelCnt][m_NX - 1].X = m_iSetOrgX - (m_iXIncStep * (m_NX - 1));
                    }
                    else
                    {//m_CHARTGRAPH_DATA_REFRESH= LEFTSCROLL
                        m_pChartPulsData[iChannelCnt][m_NX - 1].X = (m_iXIncStep * (m_NX - 1)) + m_iSetOrgX;
                    }
                }
            }

            // Draws only every m_iChartDrawStepCount calls; between draws the counter grows by
            // one.
            if (m_iChartDrawStepCount == m_iChartDrawStep)//설정한 간격마다 그래프를 그림.
            {//설정한 복사시간마다 그림.
                if (m_bChartErase == true)
                {
                    // Erase restores the back bitmap first, which clears the old trace before it
                    // is redrawn.
                    this.Erase();
                    m_bChartErase = false;
                    m_iChartDrawStep = 1;
                }

                if (m_CHARTGRAPH_DATA_REFRESH == CHARTREFRESH.NORMAL)
                {
                    for (int iChannelCnt = 0; iChannelCnt < ChDatas.Length; iChannelCnt++)
                    {
                        SetPenStyle(m_stPensStyle[iChannelCnt].m_chColor, m_stPensStyle[iChannelCnt].m_iPenWidth);
                        // NORMAL draws only the newest segments instead of the whole trace.
                        if (m_NX > 1)
                        {
                            if (m_iChartDrawStepCount == 1)
                            {
                                // With a draw step of 1, a single segment joins the previous point
                                // to the newest.
                                Line(m_pChartPulsData[iChannelCnt][m_NX - 2].X, m_pChartPulsData[iChannelCnt][m_NX - 2].Y, m_pChartPulsData[iChannelCnt][m_NX - 1].X,
                                    m_pChartPulsData[iChannelCnt][m_NX - 1].Y);//
                            }
                            else if (m_NX != m_iChartDrawStepCount)
                            {
                                // Otherwise the last m_iChartDrawStepCount segments ending at the
                                // newest point are drawn. Step 3 with m_NX = 10 draws 6-7, 7-8 and
                                // 8-9.
                                for (int u = m_iChartDrawStepCount; u > 0; u--)
                                {
                                    Line(m_pChartPulsData[iChannelCnt][(m_NX) - (u + 1)].X, m_pChartPulsData[iChannelCnt][(m_NX) - (u + 1)].Y, m_pChartPulsData[iChannelCnt][(m_NX) - (u)].X,
                                        m_pChartPulsData[iChannelCnt][(m_NX) - (u)].Y);//
                                }
                            }
                            else//ChartDrawStep값마다
                            {
                                // When m_NX equals the step there is no point before index 0, so
                                // one segment fewer is drawn: step 3 with m_NX = 3 draws 0-1 and
                                // 1-2.
                                for (int u = m_iChartDrawStepCount; u > 1; u--)
                                {
                                    Line(m_pChartPulsData[iChannelCnt][(m_NX) - (u)].X, m_pChartPulsData[iChannelCnt][(m_NX) - (u)].Y, m_pChartPulsData[iChannelCnt][(m_NX) - (u - 1)].X,
                                        m_pChartPulsData[iChannelCnt][(m_NX) - (u - 1)].Y);//
                                }
                            }
                        }
                    }
                }
                else
                {//m_CHARTGRAPH_DATA_REFRESH = CHARTREFRESH.RIGHTSCROLL, CHARTREFRESH.LEFTSCROLL
                    for (int iChannelCnt = 0; iChannelCnt < ChDatas.Length; iChannelCnt++)
                    {
                        SetPenStyle(m_stPensStyle[iChannelCnt].m_chColor, m_stPensStyle[iChannelCnt].m_iPenWidth);

                        // Scroll modes redraw the whole polyline of m_NX points on the screen and
                        // front.
                        Polyline_API(m_hDevMemDC, m_pChartPulsData[iChannelCnt], m_NX);
                        Polyline_API(m_hMemMemDC, m_pChartPulsData[iChannelCnt], m_NX);
                    }
                }

                m_iChartDrawStep = 1;
            }
            else
                m_iChartDrawStep++;
        }

        /// <summary>
        /// Returns a new array and leaves the input unchanged. Each point's offset from the centre
        /// is combined with the sine and cosine of the angle, rounded, and moved back by the
        /// centre, so at 0 degrees (10, 0) about (0, 0) comes out as (10, 0), and at 90 degrees as
        /// (0, 10).
        /// </summary>
        public POINT[] RotationPoints(
            POINT[] inPoints,
            POINT centerPoint,
            double fAngle)
        {
            POINT[] outPoints = new POINT[inPoints.Length];

            // The remainder keeps the sign, so -450 becomes -90.
            fAngle %= 360;
            double radian = fAngle * Math.PI / 180.0f;

            for (int i = 0; i < inPoints.Length; i++)
            {
                outPoints[i].X = (int)(Math.Round(((double)inPoints[i].X - (double)centerPoint.X) * Math.Cos(radian) - ((double)inPoints[i].Y - (double)centerPoint.Y) * Math.Sin(radian)) + (double)centerPoint.X);
                outPoints[i].Y = (int)(Math.Round(((double)inPoints[i].X - (double)centerPoint.X) * Math.Sin(radian) + ((double)inPoints[i].Y - (double)centerPoint.Y) * Math.Cos(radian)) + (double)centerPoint.Y);
            }

            return outPoints;
        }

        public void RotationImage(
            Bitmap rotateImage,
            Bitmap backResultImage,
            int iCenterX,
            int iCenterY,
            int iOffsetX,
            int iOffsetY,
            double degrees)
        {
            // Pixel (1, 1) of the source gives the fill colour for uncovered output, so the source
            // must be at least 2 by 2. It is read before the lock, which refuses GetPixel.
            Color bgColour = rotateImage.GetPixel(1, 1);
            // Both bitmaps are locked as 24-bit RGB, so the native routine can read and write raw
            // rows through Scan0 and Stride.
            BitmapData dataIn = rotateImage.LockBits(
            new Rectangle(0, 0, rotateImage.Width, rotateImage.Height),
            ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

            BitmapData dataOut = backResultImage.LockBits(
                new Rectangle(0, 0, backResultImage.Width, backResultImage.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);




            degrees %= 360;
            double radian = degrees * Math.PI / 180.0f;

            // Offsets are added crosswise: the Y offset moves the X centre and the X offset moves
            // the Y centre. Centre (100, 50) with X offset 10 and Y offset 20 becomes (120, 60).
            iCenterX = iCenterX + iOffsetY;
            iCenterY = iCenterY + iOffsetX;

            //모델에 따라 높이 너비가 변경되서 사용후.- 바꾸어 사용하길바람.
            BitmapDataRotationA(dataIn.Height, dataIn.Width, dataIn.Stride,
                dataOut.Height, dataOut.Width, dataOut.Stride,
                iCenterX, iCenterY, iOffsetY, iOffsetX,
                radian,
                bgColour.R, bgColour.G, bgColour.B,
                dataIn.Scan0, dataOut.Scan0);

            // Both bitmaps are unlocked after the native call returns; the output then holds the
            // rotated pixels.
            backResultImage.UnlockBits(dataOut);
            rotateImage.UnlockBits(dataIn);
        }
        #endregion

        #region AnimatedGIF
        //초기 이미지가 움직인다.
        /// <summary>	Summary : AnimationGIF(), 움직이는 GIF파일을 실행한다.</summary>
        /// <param name="strGifPathName">gif 파일의 파일명	</param>
        /// <param name="iXPos">        출력할 X 위치.	</param>
        /// <param name="iYPos">        출력할 Y 위치.	</param>
        public void AnimationGIF(String strGifPathName, int iXPos, int iYPos)
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // All three handles go to the native player first, then the position and file, and
                // play is called last.
                AnimatedDLL_SethDC(m_hDevMemDC, m_hMemMemDC, m_hMemPen);
                AnimatedDLL_SetImgPosition(iXPos, iYPos);
                AnimatedDLL_SetPlayFilePath(strGifPathName);
                AnimatedDLL_AnimationGifPlay();
            }
        }

        /// <summary>	Summary : GIF 파일 지연시간(Interval) 설정.</summary>
        public int AnimationGIFFrameInterval
        {
            get
            {
                return m_nIntervalTime;
            }
            set
            {
                // Zero and negative values are ignored. The value is stored before the native
                // call, so it is kept even if that call throws.
                if (value > 0)
                {
                    m_nIntervalTime = value;
                    try
                    {
                        AnimatedDLL_SetFrameInterval(m_nIntervalTime);
                    }
                    catch (Exception e)
                    {
                        e.ToString();
                    }
                }
            }
        }

        /// <summary>	Summary : void(), GIF 파일을 재생.</summary>
        public void AnimationGIFPlay()
        {
            //디바이스 모드의 경우라면..
            if (m_nLicenseInfo == LicenseGuard.LicenseChecker.ExtractResult.Device)
            {
                // Marks playback so that the finalizer calls the native stop.
                m_bFirstGif = true;
                AnimatedDLL_AnimationGifPlay();
            }
        }

        public void AnimationGIFPause()
        {
            // Pause and Stop call the native library in every mode.
            AnimatedDLL_AnimationGifPause();
        }

        /// <summary>	Summary : void(), GIF 파일을 중지.</summary>
        public void AnimationGIFStop()
        {
            AnimatedDLL_AnimationGifStop();
        }
        #endregion

        /// <summary>	<para>Summary : bool(),  현재 뷰화면을 저장한다.</para>	<para>현재는 Bitmap으로만 저장</para></summary>
        public bool Save(string strFullPathName)
        {
            string strFileExtern;
            int c = strFullPathName.Length;
            try
            {
                // The last three characters, upper-cased, are compared with four encoded strings,
                // and every match writes BMP data. A path shorter than three characters makes
                // Substring throw; the exception is caught and the method returns false.
                strFileExtern = strFullPathName.Substring(c - 3, 3);
                strFileExtern = strFileExtern.ToUpper();

                if (strFileExtern == Licensing.ProtectedAssembly.DecodeString(1090))
                {
                    // Writes the front bitmap, which holds what is on screen.
                    m_DrawingFrontViewMap.Save(strFullPathName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (strFileExtern == Licensing.ProtectedAssembly.DecodeString(1100))
                {
                    m_DrawingFrontViewMap.Save(strFullPathName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (strFileExtern == Licensing.ProtectedAssembly.DecodeString(1110))
                {
                    m_DrawingFrontViewMap.Save(strFullPathName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else if (strFileExtern == Licensing.ProtectedAssembly.DecodeString(1120))
                {
                    m_DrawingFrontViewMap.Save(strFullPathName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                e.ToString();
                return false;
            }

            return true;
        }

        /************************************************************
         * BackImgDraw class
         * Device DC그리기 말고 주로 Device DC생성 전에 그림을 그려 전송해줌.
         ***********************************************************/
        public class BackImgDraw
        {
            /// <summary>
            /// Owning control. Every method forwards to it with the back flag true, so the drawing
            /// lands on the screen, the front and the back, and survives Erase.
            /// </summary>
            SmartDraw m_OutBackDraw;
            /// <summary>
            /// SmartDraw에 얽혀있는 생성자 생성.
            /// </summary>
            /// <param name="pOutBackDraw"></param>
            public BackImgDraw(SmartDraw pOutBackDraw)
            {
                m_OutBackDraw = pOutBackDraw;

                // Selects a white brush and pen into all three handles; OnResize creates this
                // object right after making those handles.
                SetBrushStyle(Color.White);
                SetPenStyle(Color.White, 1);
            }

            /// <summary>	Summary : SetPenStyle(), 원하는 Color와 Pen설정을 설정할 수있다.</summary>
            public void SetPenStyle(Color penColor, int iWidth)
            {
                m_OutBackDraw.SetPenStyle(penColor, iWidth, true);
            }
            public void SetBrushStyle(Color brushColor)
            {
                m_OutBackDraw.SetBrushStyle(brushColor, true);
            }
            public void SetPixel(int iXPos, int iYPos, Color pColor)
            {
                m_OutBackDraw.SetPixel(iXPos, iYPos, pColor, true);
            }
            public void Line(int ifx, int ify, int isx, int isy)
            {
                m_OutBackDraw.Line(ifx, ify, isx, isy, true);
            }
            public void Rectangle(int iLeftX, int iTopY, int iWidth, int iHeight)
            {
                m_OutBackDraw.Rectangle(iLeftX, iTopY, iWidth, iHeight, true);
            }
            public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight)
            {
                m_OutBackDraw.RoundRect(iLeftX, iTopY, iWidth, iHeight, iRWidth, iRHeight, true);
            }
            public void RoundRect(int iLeftX, int iTopY, int iWidth, int iHeight, int iRadius)
            {
                m_OutBackDraw.RoundRect(iLeftX, iTopY, iWidth, iHeight, iRadius, iRadius, true);
            }
            public void Ellipse(int iCenX, int iCenY, int iWidth, int iHeight)
            {
                m_OutBackDraw.Ellipse(iCenX, iCenY, iWidth, iHeight, true);
            }
            public void Circle(int iCenX, int iCenY, int iDiameter)
            {
                m_OutBackDraw.Ellipse(iCenX, iCenY, iDiameter, iDiameter, true);
            }
            public void Polygon(POINT[] pPoints)
            {
                m_OutBackDraw.Polygon(pPoints, true);
            }
            public void Polyline(POINT[] pPoints)
            {
                m_OutBackDraw.Polyline(pPoints, true);
            }
            public void GradientFill(int iLeftX, int iTopY, int iWidth, int iHeight, Color startColor, Color endColor, GRADIENTFILLMODE dwMode)
            {
                m_OutBackDraw.GradientFill(iLeftX, iTopY, iWidth, iHeight, startColor, endColor, dwMode, true);
            }
            public void BackErase(Color bColor)
            {
                // BackErase clears the back bitmap, then the front and the screen through Erase.
                m_OutBackDraw.BackErase(bColor);
            }
            public void SetFontCfg(string strFontName, int iFontSize, Color cFontColor, bool bBold, bool bItalic, bool bAntiAlased)
            {
                m_OutBackDraw.SetFontCfg(strFontName, iFontSize, cFontColor, bBold, bItalic, bAntiAlased, true);
            }
            public void SetFontCfg(string strFontName, int iFontSize, Color cFontColor)
            {
                m_OutBackDraw.SetFontCfg(strFontName, iFontSize, cFontColor, true);
            }
            public void SetFontCfg(int iFontSize, Color cFontColor)
            {
                // These font overloads keep the stored face and style and also apply the font and
                // colour to the back handle.
                m_OutBackDraw.SetFontCfg(iFontSize, cFontColor, true);
            }
            public void TextOut(int iXpos, int iYpos, String strFormat, params object[] args)
            {
                m_OutBackDraw.TextOut(iXpos, iYpos, strFormat, true, args);
            }
            public void ImageDraw(Image img, int iXpos, int iYpos)
            {
                m_OutBackDraw.ImageDraw(img, iXpos, iYpos, img.Width, img.Height, true);
            }
            public void ImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight)
            {
                m_OutBackDraw.ImageDraw(img, iXpos, iYpos, iWidth, iHeight, true);
            }
            public void ImageDraw(String strImgPath, int iXpos, int iYpos)
            {
                // The image is loaded only to read its size, then loaded again from the path for
                // drawing.
                Image img = new Bitmap(strImgPath);
                m_OutBackDraw.ImageDraw(strImgPath, iXpos, iYpos, img.Width, img.Height, true);
                img.Dispose();
            }
            public void ImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight)
            {
                m_OutBackDraw.ImageDraw(strImgPath, iXpos, iYpos, iWidth, iHeight, true);
            }
            public void TransparentImageDraw(String strImgPath, int iXpos, int iYpos, Color cTransparentColor)
            {
                Image img = new Bitmap(strImgPath);
                m_OutBackDraw.TransparentImageDraw(img, iXpos, iYpos, img.Width, img.Height, cTransparentColor, true);
                img.Dispose();
            }
            public void TransparentImageDraw(String strImgPath, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor)
            {
                Image img = new Bitmap(strImgPath);
                m_OutBackDraw.TransparentImageDraw(img, iXpos, iYpos, iWidth, iHeight, cTransparentColor, true);
                img.Dispose();
            }
            public void TransparentImageDraw(Image img, int iXpos, int iYpos, Color cTransparentColor)
            {
                m_OutBackDraw.TransparentImageDraw(img, iXpos, iYpos, img.Width, img.Height, cTransparentColor, true);
            }
            public void TransparentImageDraw(Image img, int iXpos, int iYpos, int iWidth, int iHeight, Color cTransparentColor)
            {
                m_OutBackDraw.TransparentImageDraw(img, iXpos, iYpos, iWidth, iHeight, cTransparentColor, true);
            }
        }
    }
}
