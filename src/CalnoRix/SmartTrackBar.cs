/*
 * Implements a 0-to-100 slider whose button is dragged or tapped along a rounded bar, drawn
 * through Win32 GDI calls rather than Graphics methods. The constructor asks LicenseChecker for
 * platform and driverState. When platform is Brig, every draw goes through the coredll imports
 * into an off-screen bitmap that OnResize creates and PaintDevice copies to the screen; otherwise
 * the gdi32 imports draw straight onto the control's own device context in PaintDesigned. Each
 * paint lays down a background (a solid fill, or a crop of a picture from BackPictureBox,
 * BackPictureBox1 or BackPictureBox2), then the bar, then the button, whose pixel position the
 * mouse handlers read back. Mouse input becomes a new position through MoveByStep, MoveToPoint and
 * SetStepIndex, which clamp it to 0..100 and raise ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LicenseGuard;

namespace CalnoRix
{
    /// <summary>
    /// Holds the value in position and all geometry in pixels of the control's own client area;
    /// Width and Height swap roles with orientation, and buttonWidth measures the button along the
    /// bar.
    /// </summary>
    public class SmartTrackBar : Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
    {
        /// <summary>
        /// Slider value as a percentage from 0 to 100, measured from the left or top as drawn;
        /// vertical bars store 100 minus the public Value, so the drawing code treats both
        /// orientations alike.
        /// </summary>
        private double position;
        /// <summary>
        /// Number of steps the 0..100 range splits into. This initialiser does not run the Step
        /// setter; the constructor does, so stepSize, smallChange and largeChange follow it.
        /// </summary>
        private int step = 30;
        /// <summary>
        /// How many steps a small move and a large move cover; each is multiplied by stepSize into
        /// smallChange and largeChange.
        /// </summary>
        private int smallChangeStep = 1;
        private int largeChangeStep = 3;
        /// <summary>
        /// Percentage covered by one step: 100 / step, e.g. step 20 gives 5.0; it is 0 when step is
        /// 0.
        /// </summary>
        private double stepSize = 0.0;
        /// <summary>
        /// Percentage moves derived from stepSize; with step 20, smallChangeStep 1 and
        /// largeChangeStep 3 they are 5.0 and 15.0. A smallChange of 0 makes MoveToPoint follow the
        /// pointer continuously instead of snapping to steps.
        /// </summary>
        private double smallChange = 0.0;
        private double largeChange = 0.0;
        /// <summary>
        /// Pixel offset along the bar that the mouse handlers keep in line with position;
        /// MoveToPoint compares it with each new point to decide whether to round the step index
        /// up.
        /// </summary>
        private int dragPosition = 0;
        /// <summary>
        /// Left (horizontal) or top (vertical) pixel of the button as last drawn. DrawButton writes
        /// it, and IsOnButton, IsNearButton and MoveByStep read it, so hit tests use the geometry
        /// of the previous paint.
        /// </summary>
        private int buttonPosition = 0;
        /// <summary>
        /// Button length along the bar in pixels. OnResize fills it from 15% of the cross size only
        /// while it is 0, and a button image replaces it with the image's size.
        /// </summary>
        private int buttonWidth = 0;
        /// <summary>
        /// True between a press on the button and OnMouseUp; while it is set, OnMouseMove drives
        /// MoveToPoint and the Value setter ignores writes.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Bar colours: two outline shades drawn one pixel apart, the unfilled track, the filled
        /// part, and the button face with its grip lines.
        /// </summary>
        private System.Drawing.Color barOutLineColor = Color.FromArgb(82, 82, 82);
        private System.Drawing.Color barOutLineColor1 = Color.FromArgb(250, 250, 250);
        private System.Drawing.Color barColor = Color.FromArgb(170, 170, 170);
        private System.Drawing.Color barFillColor = System.Drawing.Color.Red;
        private System.Drawing.Color barButtonColor = Color.FromArgb(68, 68, 68);
        private System.Drawing.Color barButtonLineColor = System.Drawing.Color.White;
        /// <summary>
        /// Set on each paint when the parent's exact type is SmartGroupBox; it changes how the
        /// background crop is offset.
        /// </summary>
        private bool isInGroupBox = false;
        private IContainer components = (IContainer)null;
        /// <summary>
        /// Pen created by the latest SetPenStyle call, left selected in the device context.
        /// </summary>
        private IntPtr hPen = IntPtr.Zero;
        /// <summary>
        /// Device context that every draw call targets: the context of the off-screen
        /// bufferGraphics on the Brig path, and the control's own CreateGraphics context otherwise.
        /// </summary>
        private IntPtr drawHdc = IntPtr.Zero;
        /// <summary>
        /// Object returned by SelectObject when backHBitmap went into backHdc; a nonzero value
        /// tells the paint methods that background handles exist and must be deleted before new
        /// ones are made.
        /// </summary>
        private IntPtr oldBackBitmap = IntPtr.Zero;
        /// <summary>
        /// Device context and bitmap handle that hold the cropped background for one paint.
        /// </summary>
        private IntPtr backHdc;
        private IntPtr backHBitmap;
        /// <summary>
        /// Memory device context, its previous selection, the cached copy and the locked pixels of
        /// the button image, all built once by DrawButtonImage.
        /// </summary>
        private IntPtr buttonHdc;
        private IntPtr oldButtonBitmap;
        /// <summary>
        /// Off-screen paint target on the Brig path, recreated by OnResize at the control's size.
        /// </summary>
        private Graphics bufferGraphics;
        /// <summary>
        /// Graphics from CreateGraphics in the constructor; on the Brig path it presents
        /// bufferBitmap, otherwise its HDC becomes drawHdc.
        /// </summary>
        private Graphics controlGraphics;
        private Bitmap bufferBitmap;
        /// <summary>
        /// Source of the background picture; BackPictureBox1 and BackPictureBox2 create an internal
        /// one to hold their image.
        /// </summary>
        private PictureBox backPictureBox;
        private Bitmap backBitmap;
        private Graphics backGraphics;
        private System.Drawing.Bitmap buttonBitmap;
        private BitmapData buttonBitmapData;
        /// <summary>
        /// Colour of the button image's top-left pixel, used as the transparent key, together with
        /// its packed form.
        /// </summary>
        private System.Drawing.Color buttonTransparentColor;
        private int buttonTransparentKey;
        private SmartTrackBar.MOVECLICKTYPE moveOnClick;
        private SmartTrackBar.ORIENTATIONTYPE orientation;
        private System.Drawing.Image buttonImage;
        /// <summary>
        /// Results of the LicenseChecker calls in the constructor; platform picks the coredll or
        /// gdi32 path, and driverState picks how the button image is blitted.
        /// </summary>
        private LicenseChecker.ExtractResult platform;
        private LicenseChecker.ProbeResult driverState;
        private EventHandler valueChanged;
        private bool initVisible;
        /// <summary>
        /// hasPictureBoxBack and hasGroupBoxBack keep the three background sources apart: each
        /// background setter returns early when another source is active.
        /// </summary>
        private bool hasPictureBoxBack;
        private bool pictureBoxLocked;
        private SmartInnerForm backInnerForm;
        /// <summary>
        /// Whether the group box background has its own image; when true, the crop is taken at the
        /// control's Left and Top inside that image.
        /// </summary>
        private bool groupBoxHasImage;
        private bool hasGroupBoxBack;
        private SmartGroupBox backGroupBox;

        /// <summary>
        /// Handlers are kept in valueChanged; add and remove lock on the instance through
        /// MethodImplOptions.Synchronized, and every raise site checks the field for null before
        /// invoking it.
        /// </summary>
        public event EventHandler ValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                this.valueChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                this.valueChanged -= value;
            }
        }

        /// <summary>
        /// The coredll.dll entry points serve the Brig path and the gdi32.dll ones serve the other
        /// path. Each drawing helper below comes as a plain and a _Designed pair that differ only
        /// in which of these imports they call.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "RoundRect")]
        private static extern bool RoundRectCE(
          IntPtr hdc,
          int left,
          int top,
          int right,
          int bottom,
          int ellipseWidth,
          int ellipseHeight);

        [DllImport("gdi32.dll", EntryPoint = "RoundRect", SetLastError = true)]
        private static extern bool RoundRectDesktop(
          IntPtr hdc,
          int left,
          int top,
          int right,
          int bottom,
          int ellipseWidth,
          int ellipseHeight);

        [DllImport("coredll.dll", EntryPoint = "CreatePen")]
        private static extern IntPtr CreatePenCE(int penStyle, int width, uint color);

        [DllImport("gdi32.dll", EntryPoint = "CreatePen", SetLastError = true)]
        private static extern IntPtr CreatePenDesktop(int penStyle, int width, uint color);

        [DllImport("coredll.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        private static extern IntPtr CreateSolidBrushCE(uint color);

        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        private static extern IntPtr CreateSolidBrushDesktop(uint color);

        [DllImport("coredll.dll", EntryPoint = "SelectObject", SetLastError = true)]
        private static extern IntPtr SelectObjectCE(IntPtr hdc, IntPtr gdiObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject", SetLastError = true)]
        private static extern IntPtr SelectObjectDesktop(IntPtr hdc, IntPtr gdiObject);

        [DllImport("coredll.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObjectCE(IntPtr gdiObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
        private static extern bool DeleteObjectDesktop(IntPtr gdiObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCDesktop([In] IntPtr hdc);

        [DllImport("coredll.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDCCE([In] IntPtr hdc);

        [DllImport("coredll.dll", EntryPoint = "GetStockObject")]
        private static extern IntPtr GetStockObjectCE(int stockObject);

        [DllImport("gdi32.dll", EntryPoint = "GetStockObject", SetLastError = true)]
        private static extern IntPtr GetStockObjectDesktop(int stockObject);

        [DllImport("coredll.dll", EntryPoint = "LineTo")]
        private static extern bool LineToCE(IntPtr hdc, int x, int y);

        [DllImport("gdi32.dll", EntryPoint = "LineTo", SetLastError = true)]
        private static extern bool LineToDesktop(IntPtr hdc, int x, int y);

        [DllImport("coredll.dll", EntryPoint = "MoveToEx")]
        private static extern bool MoveToExCE(IntPtr hdc, int x, int y, IntPtr previousPoint);

        [DllImport("gdi32.dll", EntryPoint = "MoveToEx", SetLastError = true)]
        private static extern bool MoveToExDesktop(IntPtr hdc, int x, int y, IntPtr previousPoint);

        [DllImport("coredll.dll", EntryPoint = "SetPixel")]
        private static extern uint SetPixelCE(IntPtr hdc, int x, int y, int color);

        [DllImport("gdi32.dll", EntryPoint = "SetPixel")]
        private static extern uint SetPixelDesktop(IntPtr hdc, int x, int y, int color);

        [DllImport("coredll.dll", EntryPoint = "GetPixel")]
        private static extern int GetPixelCE(IntPtr hdc, int x, int y);

        /// <summary>
        /// BitBlt copies the cropped background into drawHdc on every paint that has a background
        /// picture.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBltCE(
          IntPtr hdcDest,
          int xDest,
          int yDest,
          int width,
          int height,
          IntPtr hdcSrc,
          int xSrc,
          int ySrc,
          uint rop);

        [DllImport("gdi32.dll", EntryPoint = "BitBlt", SetLastError = true)]
        private static extern bool BitBltDesktop(
          IntPtr hdcDest,
          int xDest,
          int yDest,
          int width,
          int height,
          IntPtr hdcSrc,
          int xSrc,
          int ySrc,
          uint rop);

        /// <summary>
        /// Colour-keyed blits for the button image: TransparentImage from coredll on the Brig path,
        /// and TransparentBlt from msimg32 on the other path.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "TransparentImage")]
        private static extern bool TransparentImageCE(
          IntPtr hdcDest,
          int xDest,
          int yDest,
          int widthDest,
          int heightDest,
          IntPtr hdcSrc,
          int xSrc,
          int ySrc,
          int widthSrc,
          int heightSrc,
          int transparentColor);

        [DllImport("msimg32.dll", EntryPoint = "TransparentBlt", SetLastError = true)]
        private static extern bool TransparentBltDesktop(
          IntPtr hdcDest,
          int xDest,
          int yDest,
          int widthDest,
          int heightDest,
          IntPtr hdcSrc,
          int xSrc,
          int ySrc,
          int widthSrc,
          int heightSrc,
          int transparentColor);

        /// <summary>
        /// Memory device contexts that a button bitmap is selected into before a colour-keyed blit.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDCCE(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDCDesktop(IntPtr hdc);

        /// <summary>
        /// Native helper used when driverState is Keep; it reads the locked pixel pointer and
        /// stride of the button bitmap instead of a device context, and takes height before width.
        /// </summary>
        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "TransparentImageNew")]
        private static extern void TransparentImageNew(
          IntPtr hdc,
          IntPtr bits,
          int x,
          int y,
          int height,
          int width,
          int transparentColor,
          int stride);

        /// <summary>
        /// Disposes the components container created by InitializeComponent, releases the
        /// constructor's HDC, then defers to Control.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            // Gives back the HDC and the Graphics the constructor took, once: Mono refuses to
            // free a Graphics whose HDC is held.
            if (disposing && this.platform != LicenseChecker.ExtractResult.Brig && !this.IsDisposed)
                this.controlGraphics.ReleaseHdc(this.drawHdc);
            if (disposing && !this.IsDisposed)
                this.controlGraphics.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent() => this.components = (IContainer)new System.ComponentModel.Container();

        /// <summary>
        /// Resets every style field, takes a Graphics for the control, then asks LicenseChecker
        /// which drawing path to use. Any exception from those calls is swallowed, leaving platform
        /// and driverState at their enum defaults. On the Brig path the constructor returns before
        /// taking an HDC, because OnResize later points drawHdc at an off-screen bitmap; on the
        /// other path drawHdc is the control's own HDC.
        /// </summary>
        public SmartTrackBar()
        {
            // Repeats the field initialisers; step is assigned through Step, which also fills
            // stepSize and the change amounts.
            this.initVisible = true;
            this.oldBackBitmap = IntPtr.Zero;
            this.InitializeComponent();
            this.backPictureBox = (PictureBox)null;
            this.barOutLineColor = Color.FromArgb(82, 82, 82);
            this.barOutLineColor1 = Color.FromArgb(250, 250, 250);
            this.barColor = Color.FromArgb(170, 170, 170);
            this.barFillColor = System.Drawing.Color.Red;
            this.barButtonColor = Color.FromArgb(68, 68, 68);
            this.barButtonLineColor = System.Drawing.Color.White;
            this.Step = 30;
            this.smallChangeStep = 1;
            this.largeChangeStep = 3;
            this.buttonBitmap = (System.Drawing.Bitmap)null;
            this.moveOnClick = SmartTrackBar.MOVECLICKTYPE.LargeStep;
            this.orientation = SmartTrackBar.ORIENTATIONTYPE.Horizontal;
            this.drawHdc = IntPtr.Zero;
            // Taken before the path is known because both paths need it: one to present the
            // buffer, the other for its HDC.
            this.controlGraphics = this.CreateGraphics();
            try
            {
                this.platform = LicenseChecker.ExtractComponents();
                this.driverState = LicenseChecker.GetDriverState();
            }
            catch (Exception ex)
            {
            }
            if (this.platform == LicenseChecker.ExtractResult.Brig)
                return;
            this.drawHdc = this.controlGraphics.GetHdc();
        }

        /// <summary>
        /// Packs a colour as 0x00BBGGRR with red in the low byte, e.g. R=1, G=2, B=3 gives
        /// 0x030201; alpha is dropped. SetPixel and the transparent-key blits take this int form.
        /// </summary>
        private int ToColorRef(System.Drawing.Color color) => (int)color.B << 16 | (int)color.G << 8 | (int)color.R;

        /// <summary>
        /// Same byte order as ToColorRef but unsigned, as CreatePen and CreateSolidBrush take it.
        /// </summary>
        private uint ToRgb(System.Drawing.Color color) => (uint)color.R | (uint)color.G << 8 | (uint)color.B << 16;

        /// <summary>
        /// Converts a left/top/width/height box into the right/bottom corners that RoundRect takes,
        /// e.g. left 10 and width 50 give right 60. The shape uses whatever pen and brush are
        /// selected; iRWidth and iRHeight size the corner ellipse, and 0 gives the square corners
        /// that the background fill uses.
        /// </summary>
        protected void RoundRects(
          IntPtr hdc,
          int iLeftX,
          int iTopY,
          int iWidth,
          int iHeight,
          int iRWidth,
          int iRHeight)
        {
            int iRightX = iLeftX + iWidth;
            int iBottomY = iTopY + iHeight;
            SmartTrackBar.RoundRectCE(hdc, iLeftX, iTopY, iRightX, iBottomY, iRWidth, iRHeight);
        }

        /// <summary>
        /// gdi32 twin of RoundRects.
        /// </summary>
        protected void RoundRects_Designed(
          IntPtr hdc,
          int iLeftX,
          int iTopY,
          int iWidth,
          int iHeight,
          int iRWidth,
          int iRHeight)
        {
            int iRightX = iLeftX + iWidth;
            int iBottomY = iTopY + iHeight;
            SmartTrackBar.RoundRectDesktop(hdc, iLeftX, iTopY, iRightX, iBottomY, iRWidth, iRHeight);
        }

        /// <summary>
        /// Creates a pen iWidth pixels wide and selects it into iPtr. SelectObject returns the pen
        /// selected before, which is deleted at once, so each call replaces the last one; the new
        /// pen stays selected and is kept in hPen.
        /// </summary>
        protected void SetPenStyle(System.Drawing.Color penColor, int iWidth, IntPtr iPtr)
        {
            this.hPen = SmartTrackBar.CreatePenCE(0, iWidth, this.ToRgb(penColor));
            SmartTrackBar.DeleteObjectCE(SmartTrackBar.SelectObjectCE(iPtr, this.hPen));
        }

        /// <summary>
        /// gdi32 twin of SetPenStyle.
        /// </summary>
        protected void SetPenStyle_Designed(System.Drawing.Color penColor, int iWidth, IntPtr iPtr)
        {
            this.hPen = SmartTrackBar.CreatePenDesktop(0, iWidth, this.ToRgb(penColor));
            SmartTrackBar.DeleteObjectDesktop(SmartTrackBar.SelectObjectDesktop(iPtr, this.hPen));
        }

        /// <summary>
        /// Selects a fill into iPtr and deletes whichever brush SelectObject reports was selected
        /// before. Transparent selects stock object 5 instead of creating a brush; any other colour
        /// gets a new solid brush that stays selected until the next call replaces it.
        /// </summary>
        protected void SetBrushStyle(System.Drawing.Color brushColor, IntPtr iPtr)
        {
            if (brushColor == System.Drawing.Color.Transparent)
            {
                SmartTrackBar.DeleteObjectCE(SmartTrackBar.SelectObjectCE(iPtr, SmartTrackBar.GetStockObjectCE(5)));
            }
            else
            {
                IntPtr brush = SmartTrackBar.CreateSolidBrushCE(this.ToRgb(brushColor));
                SmartTrackBar.DeleteObjectCE(SmartTrackBar.SelectObjectCE(iPtr, brush));
            }
        }

        /// <summary>
        /// gdi32 twin of SetBrushStyle.
        /// </summary>
        protected void SetBrushStyle_Designed(System.Drawing.Color brushColor, IntPtr iPtr)
        {
            if (brushColor == System.Drawing.Color.Transparent)
            {
                SmartTrackBar.DeleteObjectDesktop(SmartTrackBar.SelectObjectDesktop(iPtr, SmartTrackBar.GetStockObjectDesktop(5)));
            }
            else
            {
                IntPtr brush = SmartTrackBar.CreateSolidBrushDesktop(this.ToRgb(brushColor));
                SmartTrackBar.DeleteObjectDesktop(SmartTrackBar.SelectObjectDesktop(iPtr, brush));
            }
        }

        /// <summary>
        /// Draws a segment from (ifx, ify) to (isx, isy) with the selected pen; MoveToEx gets no
        /// output pointer, so the old current position is not returned.
        /// </summary>
        protected void Line(int ifx, int ify, int isx, int isy, IntPtr iPtr)
        {
            SmartTrackBar.MoveToExCE(iPtr, ifx, ify, IntPtr.Zero);
            SmartTrackBar.LineToCE(iPtr, isx, isy);
        }

        protected void Line_Designed(int ifx, int ify, int isx, int isy, IntPtr iPtr)
        {
            SmartTrackBar.MoveToExDesktop(iPtr, ifx, ify, IntPtr.Zero);
            SmartTrackBar.LineToDesktop(iPtr, isx, isy);
        }

        /// <summary>
        /// Changing orientation swaps Width and Height, so a 200×30 bar becomes 30×200; it then
        /// refreshes buttonWidth from the button image, if any, and repaints. position is left as
        /// it is, so after a switch a horizontal Value of 30 reads as a vertical Value of 70.
        /// </summary>
        public SmartTrackBar.ORIENTATIONTYPE Orientation
        {
            get => this.orientation;
            set
            {
                if (this.orientation != value)
                {
                    int width = this.Width;
                    this.Width = this.Height;
                    this.Height = width;
                }
                if (this.buttonImage != null)
                {
                    if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                        this.buttonWidth = this.buttonImage.Width;
                    else
                        this.buttonWidth = this.buttonImage.Height;
                }
                this.orientation = value;
                this.Invalidate();
            }
        }

        public bool InitVisible
        {
            get => this.initVisible;
            set => this.initVisible = value;
        }

        /// <summary>
        /// Recomputes smallChange from the current stepSize, which the Step setter keeps at
        /// 100 / step.
        /// </summary>
        public int SmallChangeStep
        {
            get => this.smallChangeStep;
            set
            {
                this.smallChangeStep = value;
                this.smallChange = this.stepSize * (double)this.smallChangeStep;
            }
        }

        /// <summary>
        /// Recomputes largeChange the same way, from the current stepSize.
        /// </summary>
        public int LargeChangeStep
        {
            get => this.largeChangeStep;
            set
            {
                this.largeChangeStep = value;
                this.largeChange = this.stepSize * (double)this.largeChangeStep;
            }
        }

        /// <summary>
        /// Both change amounts are rebuilt whenever stepSize changes, so Step can be set before or
        /// after SmallChangeStep and LargeChangeStep with the same result.
        /// </summary>
        private void UpdateChangeSteps()
        {
            this.smallChange = this.stepSize * (double)this.smallChangeStep;
            this.largeChange = this.stepSize * (double)this.largeChangeStep;
        }

        /// <summary>
        /// step 20 gives stepSize 5.0, and with the default multipliers smallChange becomes 5.0 and
        /// largeChange 15.0. Step 0 sets all three to 0, which switches MoveToPoint to continuous
        /// tracking.
        /// </summary>
        public int Step
        {
            get => this.step;
            set
            {
                this.step = value;
                if (this.step != 0)
                    this.stepSize = 100.0 / (double)this.step;
                else
                    this.stepSize = 0.0;
                this.UpdateChangeSteps();
            }
        }

        /// <summary>
        /// While a button image is set, the assigned value is ignored and buttonWidth is taken from
        /// the image's length along the bar.
        /// </summary>
        public int ButWidth
        {
            get => this.buttonWidth;
            set
            {
                if (this.buttonImage == null)
                {
                    this.buttonWidth = value;
                }
                else
                {
                    if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                        this.buttonWidth = this.buttonImage.Width;
                    else
                        this.buttonWidth = this.buttonImage.Height;
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Reads position, flipped for vertical bars: a vertical Value of 30 is stored as position
        /// 70 and drawn 70% of the way down. Writes are dropped during a drag, and a write equal to
        /// the stored value raises no event.
        /// </summary>
        public double Value
        {
            get
            {
                return this.orientation == SmartTrackBar.ORIENTATIONTYPE.Vertical ? 100.0 - this.position : this.position;
            }
            set
            {
                // During a drag, only MoveToPoint moves the button.
                if (this.isDragging)
                    return;
                if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                {
                    if (this.position == value)
                        return;
                    // No range check is made: values outside 0..100 are stored as given, and
                    // DrawButton clamps the button to the bar.
                    this.position = value;
                    this.Invalidate();
                    if (this.valueChanged == null)
                        return;
                    this.valueChanged(this, new EventArgs());
                }
                else
                {
                    if (this.position == 100.0 - value)
                        return;
                    this.position = 100.0 - value;
                    this.Invalidate();
                    if (this.valueChanged == null)
                        return;
                    this.valueChanged(this, new EventArgs());
                }
            }
        }

        public System.Drawing.Color BarOutLineColor
        {
            get => this.barOutLineColor;
            set
            {
                this.barOutLineColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Second outline shade, drawn one pixel below (horizontal) or to the right of (vertical)
        /// the first; it is set through this method rather than a property.
        /// </summary>
        public void BarOutLineColor1(System.Drawing.Color cColor)
        {
            this.barOutLineColor1 = cColor;
            this.Invalidate();
        }

        public System.Drawing.Color BarColor
        {
            get => this.barColor;
            set
            {
                this.barColor = value;
                this.Invalidate();
            }
        }

        public System.Drawing.Color BarFillColor
        {
            get => this.barFillColor;
            set
            {
                this.barFillColor = value;
                this.Invalidate();
            }
        }

        public System.Drawing.Color BarButtonColor
        {
            get => this.barButtonColor;
            set
            {
                this.barButtonColor = value;
                this.Invalidate();
            }
        }

        public System.Drawing.Color BarButtonLineColor
        {
            get => this.barButtonLineColor;
            set
            {
                this.barButtonLineColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Chooses what a press away from the button and its flanks does: step by largeChange, step
        /// by smallChange, or jump to the point.
        /// </summary>
        public SmartTrackBar.MOVECLICKTYPE MoveOnClick
        {
            get => this.moveOnClick;
            set => this.moveOnClick = value;
        }

        /// <summary>
        /// Takes buttonWidth from the image's length along the bar. Setting null returns early,
        /// which keeps the current buttonWidth and requests no repaint.
        /// </summary>
        public System.Drawing.Image ButtonImage
        {
            get => this.buttonImage;
            set
            {
                this.buttonImage = value;
                if (this.buttonImage == null)
                    return;
                if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                    this.buttonWidth = this.buttonImage.Width;
                else
                    this.buttonWidth = this.buttonImage.Height;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Uses a picture box's image as the background. The setter is ignored while a group box
        /// background is active, and null clears the flag and repaints. A picture box without an
        /// image is stored, but hasPictureBoxBack stays false, and the early return inside try
        /// leaves the setter before the selection below.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get => this.backPictureBox;
            set
            {
                try
                {
                    if (this.pictureBoxLocked || this.hasGroupBoxBack)
                        return;
                    this.backPictureBox = value;
                    if (this.backPictureBox == null)
                    {
                        this.hasPictureBoxBack = false;
                        this.Invalidate();
                        return;
                    }
                    if (value.Image == null)
                        return;
                    this.hasPictureBoxBack = true;
                }
                catch (Exception ex)
                {
                }
                // Runs after any swallowed exception too; it selects backHBitmap into backHdc with
                // the path's SelectObject and keeps the returned object, so the next paint deletes
                // these handles before making its own.
                if (value != null)
                    this.oldBackBitmap = this.platform != LicenseChecker.ExtractResult.Brig ? SmartTrackBar.SelectObjectDesktop(this.backHdc, this.backHBitmap) : SmartTrackBar.SelectObjectCE(this.backHdc, this.backHBitmap);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Takes the background from a SmartInnerForm's BackImage and is ignored while a picture
        /// box or group box background is active. The image is held in an internal PictureBox so
        /// that painting reads a single source; hasPictureBoxBack is not set here.
        /// </summary>
        public SmartInnerForm BackPictureBox1
        {
            get => this.backInnerForm;
            set
            {
                if (this.hasPictureBoxBack || this.hasGroupBoxBack)
                    return;
                this.backInnerForm = value;
                try
                {
                    if (this.backInnerForm != null)
                    {
                        // An existing picture box is reused and its Image replaced.
                        if (this.backPictureBox == null)
                            this.backPictureBox = new PictureBox();
                        if (this.backInnerForm.BackImage != null)
                        {
                            this.backPictureBox.Image = (Image)this.backInnerForm.BackImage;
                            this.oldBackBitmap = this.platform != LicenseChecker.ExtractResult.Brig ? SmartTrackBar.SelectObjectDesktop(this.backHdc, this.backHBitmap) : SmartTrackBar.SelectObjectCE(this.backHdc, this.backHBitmap);
                            this.Invalidate();
                        }
                        else
                        {
                            // The form has no image: the cached background fields are dropped and
                            // the internal picture box is disposed, so painting falls back to a
                            // solid BackColor fill.
                            this.backBitmap = (Bitmap)null;
                            this.backGraphics = (Graphics)null;
                            this.backHdc = IntPtr.Zero;
                            this.backHBitmap = IntPtr.Zero;
                            this.backPictureBox.Dispose();
                            this.backPictureBox = (PictureBox)null;
                            this.Invalidate();
                            return;
                        }
                    }
                    else
                    {
                        // Clearing the form drops the picture box reference, so painting uses the
                        // solid fill.
                        this.backPictureBox = (PictureBox)null;
                        this.Invalidate();
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Takes the background from a SmartGroupBox and is ignored while a picture box background
        /// is active. The group box is stored even when an inner-form background exists, but
        /// nothing else changes in that case.
        /// </summary>
        public SmartGroupBox BackPictureBox2
        {
            get => this.backGroupBox;
            set
            {
                if (this.hasPictureBoxBack)
                    return;
                this.backGroupBox = value;
                if (this.backInnerForm != null)
                    return;
                try
                {
                    if (this.backPictureBox == null)
                        this.backPictureBox = new PictureBox();
                    if (this.backGroupBox != null)
                    {
                        // Setting hasGroupBoxBack blocks BackPictureBox and BackPictureBox1 and
                        // enables UserNotSupported_SetImage.
                        this.hasGroupBoxBack = true;
                        if (this.backGroupBox.Image != null)
                        {
                            this.groupBoxHasImage = true;
                            this.backPictureBox.Image = this.backGroupBox.Image;
                            this.oldBackBitmap = this.platform != LicenseChecker.ExtractResult.Brig ? SmartTrackBar.SelectObjectDesktop(this.backHdc, this.backHBitmap) : SmartTrackBar.SelectObjectCE(this.backHdc, this.backHBitmap);
                            this.Invalidate();
                        }
                        else
                        {
                            // Group box without an image: a newly created internal picture box has
                            // no image, so painting uses the solid fill until
                            // UserNotSupported_SetImage supplies one.
                            this.groupBoxHasImage = false;
                            this.backBitmap = (Bitmap)null;
                            this.backGraphics = (Graphics)null;
                            this.backHdc = IntPtr.Zero;
                            this.backHBitmap = IntPtr.Zero;
                        }
                    }
                    else
                    {
                        // Clearing the group box disposes the internal picture box and resets the
                        // cached background fields.
                        this.hasGroupBoxBack = false;
                        this.backBitmap = (Bitmap)null;
                        this.backGraphics = (Graphics)null;
                        this.backHdc = IntPtr.Zero;
                        this.backHBitmap = IntPtr.Zero;
                        this.backPictureBox.Dispose();
                        this.backPictureBox = (PictureBox)null;
                        this.Invalidate();
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Supplies a background image for a group box background after it is set, and does nothing
        /// unless BackPictureBox2 has set one. It builds backBitmap and its handles from the whole
        /// image at once. The next paint finds backBitmap set, skips cropping and blits from the
        /// origin of this full image, then frees it; later paints crop at the control's offset as
        /// usual.
        /// </summary>
        public void UserNotSupported_SetImage(Image img)
        {
            if (!this.hasGroupBoxBack)
                return;
            this.groupBoxHasImage = true;
            this.backPictureBox.Image = img;
            this.backBitmap = new Bitmap(this.backPictureBox.Image);
            this.backGraphics = Graphics.FromImage(this.backBitmap);
            this.backHdc = this.backGraphics.GetHdc();
            this.backHBitmap = this.backBitmap.GetHbitmap();
            if (this.platform == LicenseChecker.ExtractResult.Brig)
                SmartTrackBar.SelectObjectCE(this.backHdc, this.backHBitmap);
            else
                SmartTrackBar.SelectObjectDesktop(this.backHdc, this.backHBitmap);
        }

        /// <summary>
        /// Hit test for the zone one button length on either side of the button: from
        /// buttonPosition - buttonWidth to three lengths further, with both ends excluded. With
        /// buttonPosition 85 and buttonWidth 30 it accepts 56..144. OnMouseDown tests IsOnButton
        /// first, so only the flanks reach the small-step branch. With an image, the far end uses
        /// the image's size along the bar, while the start still uses buttonWidth.
        /// </summary>
        private bool IsNearButton(int point, int cross)
        {
            int start;
            int end;
            if (this.buttonImage == null)
            {
                start = this.buttonPosition - this.buttonWidth;
                end = start + this.buttonWidth * 3;
            }
            else
            {
                start = this.buttonPosition - this.buttonWidth;
                end = this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal ? start + this.buttonImage.Width * 3 : start + this.buttonImage.Height * 3;
            }
            return point > start && point < end;
        }

        /// <summary>
        /// True when point lies strictly inside the button's span along the bar; with
        /// buttonPosition 85 and length 30 that is 86..114, so the edge pixels do not count.
        /// </summary>
        private bool IsOnButton(int point, int cross)
        {
            int start;
            int end;
            if (this.buttonImage == null)
            {
                start = this.buttonPosition;
                end = start + this.buttonWidth;
            }
            else
            {
                start = this.buttonPosition;
                end = this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal ? start + this.buttonImage.Width : start + this.buttonImage.Height;
            }
            return point > start && point < end;
        }

        /// <summary>
        /// Draws the track as four stacked round rectangles: outline, second outline one pixel off,
        /// the unfilled track, then the filled part up to the value. The corner size equals the
        /// bar's thickness, so the ends are fully rounded. SetPixel calls then recolour a few
        /// pixels near the rounded ends.
        /// </summary>
        private void DrawBar(int left, int top, int width, int height, double value, IntPtr hdc)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                int iRWidth = height;
                // The fill runs to the button's start plus most of its length: width 199,
                // buttonWidth 30 and value 50 give (int)(169 / 100 * 50) + 27 = 111 pixels.
                int fillWidth = (int)((double)(width - this.buttonWidth) / 100.0 * value) + (this.buttonWidth - 3);
                this.SetPenStyle(this.barOutLineColor, 1, hdc);
                this.SetBrushStyle(System.Drawing.Color.White, hdc);
                this.RoundRects(hdc, left, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle(this.barOutLineColor1, 1, hdc);
                this.SetBrushStyle(System.Drawing.Color.White, hdc);
                this.RoundRects(hdc, left, top + 1, width, height, iRWidth, iRWidth);
                this.SetPenStyle(this.barColor, 1, hdc);
                this.SetBrushStyle(this.barColor, hdc);
                this.RoundRects(hdc, left, top + 1, width, height - 1, iRWidth, iRWidth);
                this.SetPenStyle(this.barFillColor, 1, hdc);
                this.SetBrushStyle(this.barFillColor, hdc);
                this.RoundRects(hdc, left, top + 1, fillWidth, height - 1, iRWidth, iRWidth);
                // Touch-ups in the track colour at the right end and in the fill colour at the
                // left end, top and bottom rows.
                SmartTrackBar.SetPixelCE(hdc, width - iRWidth / 2 + 1, top + 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelCE(hdc, width - iRWidth / 2, top + 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelCE(hdc, width - iRWidth / 2 - 1, top + height - 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelCE(hdc, width - iRWidth / 2, top + height - 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelCE(hdc, iRWidth / 2 - 1, top + 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelCE(hdc, iRWidth / 2 - 2, top + 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelCE(hdc, iRWidth / 2 - 1, top + height - 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelCE(hdc, iRWidth / 2 - 2, top + height - 1, this.ToColorRef(this.barFillColor));
            }
            else
            {
                // For vertical bars the value is inverted back, so the fill grows up from the
                // bottom edge.
                int iRWidth = width;
                double inverted = 100.0 - value;
                // When inverted is exactly 100 (position 0), the fill gets buttonWidth - 3 extra
                // pixels, otherwise half a button. E.g. height 199, buttonWidth 30 and position 70
                // give inverted 30 and (int)(169 / 100 * 30) + 15 = 65.
                int fillHeight = inverted != 100.0 ? (int)((double)(height - this.buttonWidth) / 100.0 * inverted) + this.buttonWidth / 2 : (int)((double)(height - this.buttonWidth) / 100.0 * inverted) + (this.buttonWidth - 3);
                // The top of the fill is taken from the control's Height, not from top plus
                // height.
                int iTopY = this.Height - fillHeight;
                this.SetPenStyle(this.barOutLineColor, 1, hdc);
                this.SetBrushStyle(System.Drawing.Color.White, hdc);
                this.RoundRects(hdc, left, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle(this.barOutLineColor1, 1, hdc);
                this.SetBrushStyle(System.Drawing.Color.White, hdc);
                this.RoundRects(hdc, left + 1, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle(this.barColor, 1, hdc);
                this.SetBrushStyle(this.barColor, hdc);
                this.RoundRects(hdc, left + 1, top, width - 1, height, iRWidth, iRWidth);
                this.SetPenStyle(this.barFillColor, 1, hdc);
                this.SetBrushStyle(this.barFillColor, hdc);
                this.RoundRects(hdc, left + 1, iTopY - 1, width - 1, fillHeight - 1, iRWidth, iRWidth);
                SmartTrackBar.SetPixelCE(hdc, left + 1, iRWidth / 2 - 1, this.ToColorRef(this.barColor));
                if (this.Width > 41)
                {
                    SmartTrackBar.SetPixelCE(hdc, left + width - 1, iRWidth / 2 - 1, this.ToColorRef(this.barColor));
                    SmartTrackBar.SetPixelCE(hdc, left + 1, height - iRWidth / 2 - 1, this.ToColorRef(this.barFillColor));
                    SmartTrackBar.SetPixelCE(hdc, left + 1, height - iRWidth / 2, this.ToColorRef(this.barFillColor));
                    SmartTrackBar.SetPixelCE(hdc, left + width - 1, height - iRWidth / 2 - 1, this.ToColorRef(this.barFillColor));
                }
            }
        }

        /// <summary>
        /// gdi32 twin of DrawBar. Its vertical fill always adds buttonWidth - 3, and its pixel
        /// touch-ups depend on further control-width thresholds.
        /// </summary>
        private void DrawBarDesigned(int left, int top, int width, int height, double value, IntPtr hdc)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                int iRWidth = height;
                int fillWidth = (int)((double)(width - this.buttonWidth) / 100.0 * value) + (this.buttonWidth - 3);
                this.SetPenStyle_Designed(this.barOutLineColor, 1, hdc);
                this.SetBrushStyle_Designed(System.Drawing.Color.White, hdc);
                this.RoundRects_Designed(hdc, left, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barOutLineColor1, 1, hdc);
                this.SetBrushStyle_Designed(System.Drawing.Color.White, hdc);
                this.RoundRects_Designed(hdc, left, top + 1, width, height, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barColor, 1, hdc);
                this.SetBrushStyle_Designed(this.barColor, hdc);
                this.RoundRects_Designed(hdc, left, top + 1, width, height - 1, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barFillColor, 1, hdc);
                this.SetBrushStyle_Designed(this.barFillColor, hdc);
                this.RoundRects_Designed(hdc, left, top + 1, fillWidth, height - 1, iRWidth, iRWidth);
                SmartTrackBar.SetPixelDesktop(hdc, width - iRWidth / 2 + 1, top + 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelDesktop(hdc, width - iRWidth / 2, top + 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelDesktop(hdc, width - iRWidth / 2 - 1, top + height - 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelDesktop(hdc, width - iRWidth / 2, top + height - 1, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelDesktop(hdc, iRWidth / 2 - 1, top + 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelDesktop(hdc, iRWidth / 2 - 2, top + 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelDesktop(hdc, iRWidth / 2 - 1, top + height - 1, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelDesktop(hdc, iRWidth / 2 - 2, top + height - 1, this.ToColorRef(this.barFillColor));
            }
            else
            {
                int iRWidth = width;
                double inverted = 100.0 - value;
                // E.g. height 199, buttonWidth 30 and inverted 30 give (int)(169 / 100 * 30) + 27
                // = 77.
                int fillHeight = (int)((double)(height - this.buttonWidth) / 100.0 * inverted) + (this.buttonWidth - 3);
                int iTopY = this.Height - fillHeight;
                this.SetPenStyle_Designed(this.barOutLineColor, 1, hdc);
                this.SetBrushStyle_Designed(System.Drawing.Color.White, hdc);
                this.RoundRects_Designed(hdc, left, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barOutLineColor1, 1, hdc);
                this.SetBrushStyle_Designed(System.Drawing.Color.White, hdc);
                this.RoundRects_Designed(hdc, left + 1, top, width, height, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barColor, 1, hdc);
                this.SetBrushStyle_Designed(this.barColor, hdc);
                this.RoundRects_Designed(hdc, left + 1, top, width - 1, height, iRWidth, iRWidth);
                this.SetPenStyle_Designed(this.barFillColor, 1, hdc);
                this.SetBrushStyle_Designed(this.barFillColor, hdc);
                this.RoundRects_Designed(hdc, left + 1, iTopY - 1, width - 1, fillHeight - 1, iRWidth, iRWidth);
                SmartTrackBar.SetPixelDesktop(hdc, left + 1, iRWidth / 2 - 2, this.ToColorRef(this.barColor));
                if (this.Width > 40)
                    SmartTrackBar.SetPixelDesktop(hdc, left + 2, iRWidth / 2 - 2, this.ToColorRef(this.barColor));
                if (this.Width > 44)
                    SmartTrackBar.SetPixelDesktop(hdc, left + width - 1, iRWidth / 2 - 1, this.ToColorRef(this.barColor));
                if (this.Width > 33)
                    SmartTrackBar.SetPixelDesktop(hdc, left + width - 1, iRWidth / 2, this.ToColorRef(this.barColor));
                SmartTrackBar.SetPixelDesktop(hdc, left + 1, height - iRWidth / 2 - 1, this.ToColorRef(this.barFillColor));
                if (this.Width <= 44)
                    return;
                SmartTrackBar.SetPixelDesktop(hdc, left + 1, height - iRWidth / 2, this.ToColorRef(this.barFillColor));
                SmartTrackBar.SetPixelDesktop(hdc, left + 1, height - iRWidth / 2 + 1, this.ToColorRef(this.barFillColor));
            }
        }

        /// <summary>
        /// Places the button along the bar according to value and draws either a two-layer rounded
        /// rectangle with three grip lines or the button image. Either way it records the button's
        /// start in buttonPosition for hit testing.
        /// </summary>
        private void DrawButton(double value, int buttonSize, int height, int width, int center, IntPtr hdc)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                if (this.buttonImage != null)
                    buttonSize = this.buttonImage.Width;
                // The button's start scales value over the travel left after the button: width
                // 200, buttonSize 30 and value 50 give (int)(170 / 100 * 50) = 85. It is then
                // clamped to 0..170, so values out of range stay on the bar.
                int buttonLeft = (int)((double)(width - buttonSize) / 100.0 * value);
                if (buttonLeft < 0)
                    buttonLeft = 0;
                if (buttonLeft >= width - buttonSize)
                    buttonLeft = width - buttonSize;
                // The corner size is a third of the button height, e.g. height 29 gives 9.
                int iRWidth = (int)((double)height / 3.0);
                if (this.buttonImage == null)
                {
                    this.SetPenStyle(this.barButtonColor, 1, hdc);
                    this.SetBrushStyle(this.barButtonColor, hdc);
                    this.RoundRects(hdc, buttonLeft, center - height / 2, buttonSize, height, iRWidth, iRWidth);
                    this.buttonPosition = buttonLeft;
                    this.SetPenStyle(this.barButtonLineColor, 1, hdc);
                    this.SetBrushStyle(this.barButtonColor, hdc);
                    this.RoundRects(hdc, buttonLeft + 1, center - height / 2 + 1, buttonSize - 2, height - 2, iRWidth, iRWidth);
                    // halfSize is the button's midpoint, and gap comes out negative for normal
                    // sizes: buttonSize 30 gives halfSize 15 and gap (int)((15 - 30) / 3 + 0.9) =
                    // -4. The grip lines therefore sit 19, 15 and 11 pixels from the button's
                    // start, 4 pixels short of its top and bottom.
                    int halfSize = (int)Math.Round((double)buttonSize / 2.0);
                    int gap = (int)(((double)halfSize - (double)buttonSize) / 3.0 + 0.9);
                    int middle = halfSize;
                    this.Line(buttonLeft + middle - gap, center - height / 2 + 4, buttonLeft + middle - gap, center + height / 2 - 4, hdc);
                    this.Line(buttonLeft + middle, center - height / 2 + 4, buttonLeft + middle, center + height / 2 - 4, hdc);
                    this.Line(buttonLeft + middle + gap, center - height / 2 + 4, buttonLeft + middle + gap, center + height / 2 - 4, hdc);
                }
                else
                {
                    // The image is centred across the bar using the passed height. Because OnPaint
                    // sizes the control to the image, this is (H - 1 - H) / 2, which integer
                    // division makes 0.
                    this.DrawButtonImage(buttonLeft, (height - this.buttonImage.Height) / 2, hdc);
                    this.buttonPosition = buttonLeft;
                }
            }
            else
            {
                if (this.buttonImage != null)
                    buttonSize = this.buttonImage.Height;
                // Same placement down the bar. position is already inverted for vertical bars, so
                // a larger Value moves the button up.
                int buttonTop = (int)((double)(height - buttonSize) / 100.0 * value);
                if (buttonTop < 0)
                    buttonTop = 0;
                if (buttonTop >= height - buttonSize)
                    buttonTop = height - buttonSize;
                int iRWidth = (int)Math.Round((double)width / 3.0);
                if (this.buttonImage == null)
                {
                    this.SetPenStyle(this.barButtonColor, 1, hdc);
                    this.SetBrushStyle(this.barButtonColor, hdc);
                    this.RoundRects(hdc, center - width / 2, buttonTop, width, buttonSize, iRWidth, iRWidth);
                    this.buttonPosition = buttonTop;
                    this.SetPenStyle(this.barButtonLineColor, 1, hdc);
                    this.SetBrushStyle(this.barButtonColor, hdc);
                    this.RoundRects(hdc, center - width / 2 + 1, buttonTop + 1, width - 2, buttonSize - 2, iRWidth, iRWidth);
                    int halfSize = (int)Math.Round((double)buttonSize / 2.0);
                    int gap = (int)(((double)halfSize - (double)buttonSize) / 3.0 + 0.9);
                    int middle = halfSize;
                    // Grip lines run across the bar, inset 5 pixels on the left and 4 on the
                    // right.
                    this.Line(center - width / 2 + 5, buttonTop + middle - gap, center + width / 2 - 4, buttonTop + middle - gap, hdc);
                    this.Line(center - width / 2 + 5, buttonTop + middle, center + width / 2 - 4, buttonTop + middle, hdc);
                    this.Line(center - width / 2 + 5, buttonTop + middle + gap, center + width / 2 - 4, buttonTop + middle + gap, hdc);
                }
                else
                {
                    this.DrawButtonImage((width - this.buttonImage.Width) / 2, buttonTop, hdc);
                    this.buttonPosition = buttonTop;
                }
            }
        }

        /// <summary>
        /// gdi32 twin of DrawButton, with the same placement, clamping and grip-line arithmetic.
        /// </summary>
        private void DrawButtonDesigned(double value, int buttonSize, int height, int width, int center, IntPtr hdc)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                if (this.buttonImage != null)
                    buttonSize = this.buttonImage.Width;
                int buttonLeft = (int)((double)(width - buttonSize) / 100.0 * value);
                if (buttonLeft < 0)
                    buttonLeft = 0;
                if (buttonLeft >= width - buttonSize)
                    buttonLeft = width - buttonSize;
                int iRWidth = (int)((double)height / 3.0);
                if (this.buttonImage == null)
                {
                    this.SetPenStyle_Designed(this.barButtonColor, 1, hdc);
                    this.SetBrushStyle_Designed(this.barButtonColor, hdc);
                    this.RoundRects_Designed(hdc, buttonLeft, center - height / 2, buttonSize, height, iRWidth, iRWidth);
                    this.buttonPosition = buttonLeft;
                    this.SetPenStyle_Designed(this.barButtonLineColor, 1, hdc);
                    this.SetBrushStyle_Designed(this.barButtonColor, hdc);
                    this.RoundRects_Designed(hdc, buttonLeft + 1, center - height / 2 + 1, buttonSize - 2, height - 2, iRWidth, iRWidth);
                    int halfSize = (int)Math.Round((double)buttonSize / 2.0);
                    int gap = (int)(((double)halfSize - (double)buttonSize) / 3.0 + 0.9);
                    int middle = halfSize;
                    this.Line_Designed(buttonLeft + middle - gap, center - height / 2 + 4, buttonLeft + middle - gap, center + height / 2 - 4, hdc);
                    this.Line_Designed(buttonLeft + middle, center - height / 2 + 4, buttonLeft + middle, center + height / 2 - 4, hdc);
                    this.Line_Designed(buttonLeft + middle + gap, center - height / 2 + 4, buttonLeft + middle + gap, center + height / 2 - 4, hdc);
                }
                else
                {
                    this.DrawButtonImageDesigned(buttonLeft, (height - this.buttonImage.Height) / 2, hdc);
                    this.buttonPosition = buttonLeft;
                }
            }
            else
            {
                if (this.buttonImage != null)
                    buttonSize = this.buttonImage.Height;
                int buttonTop = (int)((double)(height - buttonSize) / 100.0 * value);
                if (buttonTop < 0)
                    buttonTop = 0;
                if (buttonTop >= height - buttonSize)
                    buttonTop = height - buttonSize;
                int iRWidth = (int)Math.Round((double)width / 3.0);
                if (this.buttonImage == null)
                {
                    this.SetPenStyle_Designed(this.barButtonColor, 1, hdc);
                    this.SetBrushStyle_Designed(this.barButtonColor, hdc);
                    this.RoundRects_Designed(hdc, center - width / 2, buttonTop, width, buttonSize, iRWidth, iRWidth);
                    this.buttonPosition = buttonTop;
                    this.SetPenStyle_Designed(this.barButtonLineColor, 1, hdc);
                    this.SetBrushStyle_Designed(this.barButtonColor, hdc);
                    this.RoundRects_Designed(hdc, center - width / 2 + 1, buttonTop + 1, width - 2, buttonSize - 2, iRWidth, iRWidth);
                    int halfSize = (int)Math.Round((double)buttonSize / 2.0);
                    int gap = (int)(((double)halfSize - (double)buttonSize) / 3.0 + 0.9);
                    int middle = halfSize;
                    this.Line_Designed(center - width / 2 + 5, buttonTop + middle - gap, center + width / 2 - 4, buttonTop + middle - gap, hdc);
                    this.Line_Designed(center - width / 2 + 5, buttonTop + middle, center + width / 2 - 4, buttonTop + middle, hdc);
                    this.Line_Designed(center - width / 2 + 5, buttonTop + middle + gap, center + width / 2 - 4, buttonTop + middle + gap, hdc);
                }
                else
                {
                    this.DrawButtonImageDesigned((width - this.buttonImage.Width) / 2, buttonTop, hdc);
                    this.buttonPosition = buttonTop;
                }
            }
        }

        /// <summary>
        /// Builds everything on each call: a copy of the image, and a memory DC with its GDI bitmap
        /// selected. After a TransparentBlt keyed on the top-left pixel's colour, it restores the
        /// DC's old bitmap, deletes the image's bitmap handle and the DC, and disposes the copy.
        /// </summary>
        private void DrawButtonImageDesigned(int x, int y, IntPtr hdc)
        {
            Bitmap image = new Bitmap(this.buttonImage);
            System.Drawing.Color color = image.GetPixel(0, 0);
            IntPtr memoryHdc = SmartTrackBar.CreateCompatibleDCDesktop(hdc);
            IntPtr oldBitmap = SmartTrackBar.SelectObjectDesktop(memoryHdc, image.GetHbitmap());
            SmartTrackBar.TransparentBltDesktop(hdc, x, y, image.Width, image.Height, memoryHdc, 0, 0, image.Width, image.Height, this.ToColorRef(color) & 16777215);
            IntPtr imageBitmap = SmartTrackBar.SelectObjectDesktop(memoryHdc, oldBitmap);
            SmartTrackBar.DeleteObjectDesktop(imageBitmap);
            SmartTrackBar.DeleteDCDesktop(memoryHdc);
            image.Dispose();
        }

        /// <summary>
        /// Brig-path image draw backed by a cache that the first call builds: a Bitmap copy, its
        /// top-left colour as the transparent key, a memory DC holding its GDI bitmap, and its
        /// pixels locked read-only as 24-bit RGB. The lock is kept so that TransparentImageNew can
        /// read Scan0 and Stride on every paint.
        /// </summary>
        private void DrawButtonImage(int x, int y, IntPtr hdc)
        {
            if (this.buttonBitmap == null)
            {
                this.buttonBitmap = new Bitmap(this.buttonImage);
                this.buttonTransparentColor = this.buttonBitmap.GetPixel(0, 0);
                this.buttonHdc = SmartTrackBar.CreateCompatibleDCCE(hdc);
                this.oldButtonBitmap = SmartTrackBar.SelectObjectCE(this.buttonHdc, this.buttonBitmap.GetHbitmap());
                this.buttonTransparentKey = this.ToColorRef(this.buttonTransparentColor);
                this.buttonBitmapData = this.buttonBitmap.LockBits(new Rectangle(0, 0, this.buttonBitmap.Width, this.buttonBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            }
            // driverState Keep uses the native helper over the locked pixels; any other state uses
            // TransparentImage from the memory DC.
            if (this.driverState == LicenseChecker.ProbeResult.Keep)
                SmartTrackBar.TransparentImageNew(hdc, this.buttonBitmapData.Scan0, x, y, this.buttonBitmap.Height, this.buttonBitmap.Width, this.buttonTransparentKey, this.buttonBitmapData.Stride);
            else
                SmartTrackBar.TransparentImageCE(hdc, x, y, this.buttonImage.Width, this.buttonImage.Height, this.buttonHdc, 0, 0, this.buttonImage.Width, this.buttonImage.Height, this.ToColorRef(this.buttonTransparentColor));
        }

        /// <summary>
        /// On the Brig path, rebuilds the off-screen buffer at the new size: it releases the HDC
        /// from the old Graphics, disposes that Graphics, then takes a fresh HDC from a Graphics
        /// over the new bitmap. PaintDevice depends on this having run once, since bufferBitmap and
        /// drawHdc come from here. On the first resize drawHdc is still zero, so the release is
        /// skipped while bufferGraphics is null.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (this.platform == LicenseChecker.ExtractResult.Brig)
            {
                this.bufferBitmap = new Bitmap(this.Width, this.Height);
                if (this.drawHdc != IntPtr.Zero)
                    this.bufferGraphics.ReleaseHdc(this.drawHdc);
                if (this.bufferGraphics != null)
                {
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = (Graphics)null;
                }
                this.bufferGraphics = Graphics.FromImage(this.bufferBitmap);
                this.drawHdc = this.bufferGraphics.GetHdc();
            }
            base.OnResize(e);
            // The default button length is set only while buttonWidth is 0: 15% of the cross size
            // (Height 40 gives 6), or the image's length along the bar. A nonzero buttonWidth is
            // kept across resizes.
            if (this.buttonWidth != 0)
                return;
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                if (this.buttonImage == null)
                    this.buttonWidth = (int)((double)this.Height * 0.15);
                else
                    this.buttonWidth = this.buttonImage.Width;
            }
            else if (this.buttonImage == null)
                this.buttonWidth = (int)((double)this.Width * 0.15);
            else
                this.buttonWidth = this.buttonImage.Height;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The comparison is of exact types, so a class derived from SmartGroupBox counts as
            // not being in a group box.
            if ((object)this.Parent.GetType() == (object)typeof(SmartGroupBox))
                this.isInGroupBox = true;
            else
                this.isInGroupBox = false;
            // An image button fixes the control's cross size to the image, e.g. a 24-pixel-high
            // image makes a horizontal bar 24 high; when the size differs, this raises OnResize
            // from inside the paint.
            if (this.buttonImage != null)
            {
                if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                    this.Height = this.buttonImage.Height;
                else
                    this.Width = this.buttonImage.Width;
            }
            if (this.platform == LicenseChecker.ExtractResult.Brig)
                this.PaintDevice();
            else
                this.PaintDesigned();
            base.OnPaint(e);
        }

        /// <summary>
        /// Paints synchronously outside the Paint event, like OnPaint but without the image sizing
        /// step; SetStepIndex and MoveToPoint call it so the button follows the pointer at once.
        /// </summary>
        private void Redraw()
        {
            if ((object)this.Parent.GetType() == (object)typeof(SmartGroupBox))
                this.isInGroupBox = true;
            else
                this.isInGroupBox = false;
            if (this.platform == LicenseChecker.ExtractResult.Brig)
                this.PaintDevice();
            else
                this.PaintDesigned();
        }

        /// <summary>
        /// Copies the iWidth×iHeight region of source that starts at (iX, iY) into a new bitmap at
        /// its origin. DrawImage takes the destination rectangle first, so srcRect here is the
        /// target and destRect the region read.
        /// </summary>
        protected Bitmap CopyBitmap(Image source, int iX, int iY, int iWidth, int iHeight)
        {
            Bitmap bitmap = new Bitmap(iWidth, iHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            Rectangle srcRect = new Rectangle(0, 0, iWidth, iHeight);
            Rectangle destRect = new Rectangle(iX, iY, iWidth, iHeight);
            graphics.DrawImage(source, srcRect, destRect, GraphicsUnit.Pixel);
            graphics.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Brig-path paint into the off-screen buffer: background, then bar, then button, then one
        /// DrawImage of the whole buffer onto the control.
        /// </summary>
        private void PaintDevice()
        {
            if (this.backPictureBox != null && this.backPictureBox.Image != null)
            {
                int x;
                int y;
                // Crop origin in the background image. For a sibling picture box it is the
                // control's offset from that box (Left 50 and a picture Left of 10 give x 40);
                // inside a group box without its own image it is the control's position plus the
                // group box's; inside a group box with an image it is the control's own position.
                if (!this.isInGroupBox)
                {
                    y = this.Top - this.backPictureBox.Top;
                    x = this.Left - this.backPictureBox.Left;
                }
                else if (!this.groupBoxHasImage)
                {
                    y = this.Top + this.Parent.Top;
                    x = this.Left + this.Parent.Left;
                }
                else
                {
                    y = this.Top;
                    x = this.Left;
                }
                // backBitmap is freed at the end of every paint, so the crop is normally rebuilt
                // each time; it is non-null here only after UserNotSupported_SetImage.
                if (this.backBitmap == null)
                {
                    this.backBitmap = this.CopyBitmap(this.backPictureBox.Image, x, y, this.Width, this.Height);
                    if (this.backGraphics != null)
                    {
                        this.backGraphics.Dispose();
                        this.backGraphics = (Graphics)null;
                    }
                    // Handles left by a setter's selection are deleted before new ones are made.
                    if (this.oldBackBitmap != IntPtr.Zero)
                    {
                        SmartTrackBar.DeleteObjectCE(this.oldBackBitmap);
                        SmartTrackBar.DeleteObjectCE(this.backHBitmap);
                        SmartTrackBar.DeleteDCCE(this.backHdc);
                    }
                    this.backGraphics = Graphics.FromImage(this.backBitmap);
                    this.backHdc = this.backGraphics.GetHdc();
                    this.backHBitmap = this.backBitmap.GetHbitmap();
                    this.oldBackBitmap = SmartTrackBar.SelectObjectCE(this.backHdc, this.backHBitmap);
                }
                // Copies the crop into the buffer. Every background object is then freed and
                // oldBackBitmap zeroed, so no background handles survive between paints.
                SmartTrackBar.BitBltCE(this.drawHdc, 0, 0, this.Width, this.Height, this.backHdc, 0, 0, 13369376U);
                this.backBitmap.Dispose();
                this.backGraphics.Dispose();
                this.backBitmap = (Bitmap)null;
                this.backGraphics = (Graphics)null;
                SmartTrackBar.DeleteObjectCE(this.oldBackBitmap);
                SmartTrackBar.DeleteObjectCE(this.backHBitmap);
                SmartTrackBar.DeleteDCCE(this.backHdc);
                this.oldBackBitmap = IntPtr.Zero;
            }
            else
            {
                // Without a picture, the whole control is filled with BackColor using square
                // corners.
                this.SetPenStyle(this.BackColor, 1, this.drawHdc);
                this.SetBrushStyle(this.BackColor, this.drawHdc);
                this.RoundRects(this.drawHdc, 0, 0, this.Width, this.Height, 0, 0);
            }
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                // The bar takes the middle third of the cross size: Height 30 gives a bar starting
                // at y 10 that is 9 high. The button gets the full height minus one, centred at
                // 14.
                int third = (int)((double)this.Height / 3.0);
                this.DrawBar(0, third, this.Width - 1, third - 1, this.position, this.drawHdc);
                this.DrawButton(this.position, this.buttonWidth, this.Height - 1, this.Width, (this.Height - 1) / 2, this.drawHdc);
            }
            else
            {
                // Vertical: the bar is the middle third of the width and spans the full height.
                int third = (int)((double)this.Width / 3.0);
                this.DrawBar(third, 0, third - 1, this.Height - 1, this.position, this.drawHdc);
                this.DrawButton(this.position, this.buttonWidth, this.Height - 1, this.Width - 1, (this.Width - 1) / 2, this.drawHdc);
            }
            // Presents the finished frame in a single draw.
            this.controlGraphics.DrawImage(this.bufferBitmap, 0, 0);
        }

        /// <summary>
        /// gdi32 twin of PaintDevice; it draws straight into the control's HDC, so no final copy is
        /// made.
        /// </summary>
        private void PaintDesigned()
        {
            if (this.backPictureBox != null && this.backPictureBox.Image != null)
            {
                int x;
                int y;
                if (!this.isInGroupBox)
                {
                    y = this.Top - this.backPictureBox.Top;
                    x = this.Left - this.backPictureBox.Left;
                }
                else if (!this.groupBoxHasImage)
                {
                    y = this.Top + this.Parent.Top;
                    x = this.Left + this.Parent.Left;
                }
                else
                {
                    y = this.Top;
                    x = this.Left;
                }
                if (this.backBitmap == null)
                {
                    this.backBitmap = this.CopyBitmap(this.backPictureBox.Image, x, y, this.Width, this.Height);
                    if (this.backGraphics != null)
                    {
                        this.backGraphics.Dispose();
                        this.backGraphics = (Graphics)null;
                    }
                    if (this.oldBackBitmap != IntPtr.Zero)
                    {
                        SmartTrackBar.DeleteObjectDesktop(this.oldBackBitmap);
                        SmartTrackBar.DeleteObjectDesktop(this.backHBitmap);
                        SmartTrackBar.DeleteDCDesktop(this.backHdc);
                    }
                    this.backGraphics = Graphics.FromImage(this.backBitmap);
                    this.backHdc = this.backGraphics.GetHdc();
                    this.backHBitmap = this.backBitmap.GetHbitmap();
                    this.oldBackBitmap = SmartTrackBar.SelectObjectDesktop(this.backHdc, this.backHBitmap);
                }
                SmartTrackBar.BitBltDesktop(this.drawHdc, 0, 0, this.Width, this.Height, this.backHdc, 0, 0, 13369376U);
                this.backBitmap.Dispose();
                this.backGraphics.Dispose();
                this.backBitmap = (Bitmap)null;
                this.backGraphics = (Graphics)null;
                SmartTrackBar.DeleteObjectDesktop(this.oldBackBitmap);
                SmartTrackBar.DeleteObjectDesktop(this.backHBitmap);
                SmartTrackBar.DeleteDCDesktop(this.backHdc);
                this.oldBackBitmap = IntPtr.Zero;
            }
            else
            {
                this.SetPenStyle_Designed(this.BackColor, 1, this.drawHdc);
                this.SetBrushStyle_Designed(this.BackColor, this.drawHdc);
                this.RoundRects_Designed(this.drawHdc, 0, 0, this.Width, this.Height, 0, 0);
            }
            int third;
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                third = (int)((double)this.Height / 3.0);
                this.DrawBarDesigned(0, third, this.Width - 1, third - 1, this.position, this.drawHdc);
                this.DrawButtonDesigned(this.position, this.buttonWidth, this.Height - 1, this.Width, (this.Height - 1) / 2, this.drawHdc);
            }
            else
            {
                third = (int)((double)this.Width / 3.0);
                this.DrawBarDesigned(third, 0, third - 1, this.Height - 1, this.position, this.drawHdc);
                this.DrawButtonDesigned(this.position, this.buttonWidth, this.Height - 1, this.Width - 1, (this.Width - 1) / 2, this.drawHdc);
            }
        }

        /// <summary>
        /// Left empty so the base class does not erase the control; each paint covers the whole
        /// area itself with the fill or the crop.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Acts on where the press lands along the bar: on the button it starts a drag; on its
        /// flanks it moves one small step toward the press; elsewhere it acts as MoveOnClick
        /// selects. Vertical bars run the same logic on e.Y.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                if (this.IsOnButton(e.X, e.Y))
                {
                    this.isDragging = true;
                    // dragPosition starts at the press point, and MoveToPoint compares later
                    // points with it.
                    this.dragPosition = e.X;
                }
                else if (this.IsNearButton(e.X, e.Y))
                {
                    this.MoveByStep(e.X, this.smallChange);
                }
                else
                {
                    this.isDragging = false;
                    switch (this.moveOnClick)
                    {
                        case SmartTrackBar.MOVECLICKTYPE.LargeStep:
                            // Skipped when largeChangeStep is 0.
                            if (this.largeChangeStep != 0)
                                this.MoveLargeStep(e.X);
                            // Advances dragPosition by the large change in pixels, e.g. width 200,
                            // buttonWidth 30 and largeChange 15 add (int)(170 / 100 * 15) = 25.
                            this.dragPosition += (int)((double)(this.Width - this.buttonWidth) / 100.0 * this.largeChange);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.SmallStep:
                            this.MoveByStep(e.X, this.smallChange);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.Click:
                            // Click mode jumps straight to the press, snapping to small steps when
                            // smallChange is nonzero.
                            this.MoveToPoint(e);
                            break;
                    }
                }
            }
            else if (this.IsOnButton(e.Y, e.X))
            {
                this.isDragging = true;
                this.dragPosition = e.Y;
            }
            else if (this.IsNearButton(e.Y, e.X))
            {
                this.MoveByStep(e.Y, this.smallChange);
            }
            else
            {
                this.isDragging = false;
                switch (this.moveOnClick)
                {
                    case SmartTrackBar.MOVECLICKTYPE.LargeStep:
                        if (this.largeChangeStep != 0)
                            this.MoveLargeStep(e.Y);
                        this.dragPosition += (int)((double)(this.Height - this.buttonWidth) / 100.0 * this.largeChange);
                        break;
                    case SmartTrackBar.MOVECLICKTYPE.SmallStep:
                        this.MoveByStep(e.Y, this.smallChange);
                        break;
                    case SmartTrackBar.MOVECLICKTYPE.Click:
                        this.MoveToPoint(e);
                        break;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends any drag, so OnMouseMove stops calling MoveToPoint.
            this.isDragging = false;
            base.OnMouseUp(e);
        }

        private void MoveLargeStep(int point) => this.MoveByStep(point, this.largeChange);

        /// <summary>
        /// Moves position by change toward the pressed point, clamps it to 0..100, repaints through
        /// Invalidate and raises ValueChanged. The direction comes from comparing point with
        /// buttonPosition, which is taken as 0 while position is 0, so from the start any press
        /// beyond pixel 0 moves up. dragPosition shifts by the same move in pixels, e.g. Width 200,
        /// buttonWidth 30 and change 5 give (int)(170 / 100 * 5) = 8, and is clamped to 0..Width.
        /// </summary>
        private void MoveByStep(int point, double change)
        {
            int current = this.position == 0.0 ? 0 : this.buttonPosition;
            if (point > current)
            {
                this.position += change;
                if (this.position >= 100.0)
                    this.position = 100.0;
                this.Invalidate();
                this.dragPosition += (int)((double)(this.Width - this.buttonWidth) / 100.0 * change);
                if (this.dragPosition > this.Width)
                    this.dragPosition = this.Width;
            }
            else
            {
                this.position -= change;
                if (this.position <= 0.0)
                    this.position = 0.0;
                this.Invalidate();
                this.dragPosition -= (int)((double)(this.Width - this.buttonWidth) / 100.0 * change);
                if (this.dragPosition < 0)
                    this.dragPosition = 0;
            }
            if (this.valueChanged == null)
                return;
            this.valueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Turns a pointer coordinate into a button start. Horizontal bars subtract half the button
        /// so the pointer grabs its middle, e.g. X 100 with buttonWidth 30 gives 85; the result is
        /// then clamped to 0..Width. Vertical points are only clamped to 0..Height.
        /// </summary>
        private int ClampPosition(int point)
        {
            if (this.orientation != SmartTrackBar.ORIENTATIONTYPE.Horizontal)
                return point > this.Height ? this.Height : (point >= 0 ? point : 0);
            point -= this.buttonWidth / 2;
            return point > this.Width ? this.Width : (point >= 0 ? point : 0);
        }

        /// <summary>
        /// Sets position to index whole small steps, clamped to 0..100 (index 21 with smallChange 5
        /// gives 105, stored as 100). It repaints at once through Redraw and raises ValueChanged.
        /// </summary>
        private void SetStepIndex(int index)
        {
            this.position = this.smallChange * (double)index;
            if (this.position <= 0.0)
                this.position = 0.0;
            if (this.position >= 100.0)
                this.position = 100.0;
            this.Redraw();
            if (this.valueChanged == null)
                return;
            this.valueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Moves the button to the pointer. With a nonzero smallChange it snaps to a step index and
        /// returns once SetStepIndex has painted and raised the event. With smallChange 0 it tracks
        /// continuously and falls through to the shared Redraw and event at the end.
        /// </summary>
        private void MoveToPoint(MouseEventArgs e)
        {
            if (this.orientation == SmartTrackBar.ORIENTATIONTYPE.Horizontal)
            {
                if (this.smallChange != 0.0)
                {
                    int point = this.ClampPosition(e.X);
                    // The index is the percentage of travel divided by the step: point 85 over 170
                    // pixels of travel is 50%, which at smallChange 5 gives index 10.
                    int index = (int)(Math.Abs((double)point / (double)(this.Width - this.buttonWidth) * 100.0) / this.smallChange);
                    // When the point lies before dragPosition, the index is rounded up instead of
                    // down: with a previous dragPosition above 85, the same point gives index 11
                    // (55%). A point of 0 with index 0 stays at 0.
                    if (this.dragPosition > point && (index != 0 || point != 0))
                        ++index;
                    this.SetStepIndex(index);
                    // dragPosition is reset to the pixel offset of the snapped step, e.g. index 10
                    // gives (int)(170 / 100 * 50) = 85.
                    this.dragPosition = (int)((double)(this.Width - this.buttonWidth) / 100.0 * (this.smallChange * (double)index));
                    if (this.dragPosition < 0)
                        this.dragPosition = 0;
                    if (this.dragPosition > this.Width)
                        this.dragPosition = this.Width;
                    return;
                }
                else
                {
                    int point = this.ClampPosition(e.X);
                    // Continuous mode: position is the point's share of the travel, e.g. 85 of 170
                    // pixels gives 50.0. It is clamped to 0..100 because ClampPosition lets points
                    // reach Width.
                    this.position = (double)point / (double)(this.Width - this.buttonWidth) * 100.0;
                    if (this.position < 0.0)
                        this.position = 0.0;
                    if (this.position > 100.0)
                        this.position = 100.0;
                    this.dragPosition = (int)((double)(this.Width - this.buttonWidth) / 100.0 * this.position);
                }
            }
            else if (this.smallChange != 0.0)
            {
                // Vertical snapping works the same way on e.Y over Height - buttonWidth, with no
                // half-button shift.
                int point = this.ClampPosition(e.Y);
                int index = (int)(Math.Abs((double)point / (double)(this.Height - this.buttonWidth) * 100.0) / this.smallChange);
                if (this.dragPosition > point && (index != 0 || point != 0))
                    ++index;
                this.SetStepIndex(index);
                this.dragPosition = (int)((double)(this.Height - this.buttonWidth) / 100.0 * (this.smallChange * (double)index));
                if (this.dragPosition > this.Height)
                    this.dragPosition = this.Height;
                if (this.dragPosition < 0)
                    this.dragPosition = 0;
                return;
            }
            else
            {
                // Vertical continuous tracking, with the same share-of-travel arithmetic over the
                // height.
                int point = this.ClampPosition(e.Y);
                this.position = (double)point / (double)(this.Height - this.buttonWidth) * 100.0;
                if (this.position < 0.0)
                    this.position = 0.0;
                if (this.position > 100.0)
                    this.position = 100.0;
                this.dragPosition = (int)((double)(this.Height - this.buttonWidth) / 100.0 * this.position);
            }
            // Only the continuous branches reach this point; the snapping branches have already
            // painted and raised the event.
            this.Redraw();
            if (this.valueChanged == null)
                return;
            this.valueChanged(this, new EventArgs());
        }

        /// <summary>
        /// While dragging, every move recomputes position from the pointer through MoveToPoint, so
        /// a drag snaps to small steps whenever smallChange is nonzero.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.isDragging)
                this.MoveToPoint(e);
            base.OnMouseMove(e);
        }

        /// <summary>
        /// With Vertical, Value is the inverse of position, and Width and Height swap roles in the
        /// drawing and hit tests.
        /// </summary>
        public enum ORIENTATIONTYPE
        {
            Horizontal = 0,
            Vertical = 1,
        }

        /// <summary>
        /// Press behaviour away from the button: LargeStep moves by largeChange toward the press,
        /// SmallStep moves by smallChange, and Click jumps to the press point.
        /// </summary>
        public enum MOVECLICKTYPE
        {
            LargeStep = 0,
            SmallStep = 1,
            Click = 2,
        }
    }
}
