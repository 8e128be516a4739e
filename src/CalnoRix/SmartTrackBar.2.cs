/*
 * Turns a 0-to-100 percentage into a drawn slider and turns mouse input back into that percentage.
 * Properties store colours, step sizes and an optional button image. The mouse handlers change
 * currentValue and call Redraw or Invalidate. The paint routines draw the background, the rounded
 * bar with its fill, and the button into an off-screen device context, then copy it to the
 * control. Every drawing path exists twice, one built on coredll.dll imports and one on gdi32.dll
 * imports, and loadResult picks which set runs. The hit tests read buttonOffset, which only the
 * button drawing code writes, so they always reflect the most recent paint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CalnoRix
{
    /// <summary>
    /// A slider control whose state is a percentage in currentValue. The buffer fields, background
    /// fields and button-image cache fields keep native drawing handles alive from one paint to the
    /// next.
    /// </summary>
    public class SmartTrackBar : System.Windows.Forms.Control, SuspendLayoutInitial, CalnoRix.UserInterface.ITrackBarBase
    {

        #region REGION From Form

        /// <summary>
        /// Only creates the container that Dispose later releases.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Disposes the components container only when called with disposing true, then always runs
        /// the base control's disposal.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #endregion


        #region GLOBAL TOOLS
        /// <summary>
        /// The raster operation passed to BitBlt when the background copy is blitted into the
        /// buffer, so source pixels replace destination pixels.
        /// </summary>
        private const uint SrcCopy = 0x00CC0020;

        /// <summary>
        /// Packs a colour into the Win32 COLORREF layout 0x00BBGGRR and drops alpha. Pure red (R
        /// 255, G 0, B 0) gives 255; pure blue gives 16711680. The int form feeds SetPixel and the
        /// colour-key arguments of the transparent blits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ToColorRef(System.Drawing.Color e) {
			return (int)((int)e.B << 16 | (int)e.G << 8 | (int)e.R);
		}
		
		/// <summary>
		/// Builds the same 0x00BBGGRR bit pattern as ToColorRef, but unsigned, for CreatePen and
		/// CreateSolidBrush. For any colour the two results have equal bits.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private uint ToColorRefUInt(System.Drawing.Color e) {
			return (uint)(e.R | (uint)e.G << 8 | (uint)e.B << 16);
		}

        //Round rect
        [DllImport("coredll.dll", EntryPoint = "RoundRect")]
        static extern bool RoundRectCe(IntPtr hdc, int minLeft, int minTop, int maxRight, int maxBottom, int width, int height);
        /// <summary>
        /// Desktop counterpart of RoundRectCe. Each native call is imported once from coredll.dll
        /// under a Ce suffix and once from gdi32.dll (or Msimg32.dll) under a Desktop suffix, and
        /// each paint path calls one set throughout.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RoundRect", SetLastError = true)]
        static extern bool RoundRectDesktop(IntPtr hdc, int minLeft, int minTop, int maxRight, int maxBottom, int width, int height);
        /// <summary>
        /// Converts origin plus size into the right and bottom edges that RoundRect expects. For
        /// example (10, 5, 100, 20) becomes right 110 and bottom 25. The corner ellipse size passes
        /// through unchanged, and 0,0 gives square corners, as the plain background fill uses. The
        /// outline and interior come from the pen and brush currently selected, so SetPenStyle and
        /// SetBrushStyle must run first.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RoundRects(IntPtr hdc, int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight)
        {
            int iY;
            int iX;

            iX = iLeftX + iWidth;
            iY = iTopY + iHeight;
            RoundRectCe(hdc, iLeftX, iTopY, iX, iY, iRWidth, iRHeight);
        }


		
		/// <summary>
		/// Same edge conversion as RoundRects, but it calls the gdi32.dll RoundRect for the
		/// PaintDesigned path.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RoundRects_Designed(IntPtr hdc, int iLeftX, int iTopY, int iWidth, int iHeight, int iRWidth, int iRHeight)
        {
            int iY;
            int iX;

            iX = iLeftX + iWidth;
            iY = iTopY + iHeight;
            RoundRectDesktop(hdc, iLeftX, iTopY, iX, iY, iRWidth, iRHeight);
        }

        [DllImport("coredll.dll", EntryPoint = "CreatePen")]
        static extern IntPtr CreatePenCe(int iStyle, int iWidth, uint color);
        [DllImport("gdi32.dll", EntryPoint = "CreatePen", SetLastError = true)]
        static extern IntPtr CreatePenDesktop(int iStyle, int iWidth, uint color);
        /// <summary>
        /// Creates a pen of style 0 with the given width and colour and selects it into the DC. It
        /// then deletes whatever object was selected before, so each call replaces and frees the
        /// previous pen. penHandle always holds the newest pen, which stays selected until the next
        /// call displaces it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetPenStyle(System.Drawing.Color penColor, int iWidth, IntPtr iPtr)
        {//Pen Style
            this.penHandle = CreatePenCe(0, iWidth, ToColorRefUInt(penColor));
            DeleteObjectCe(SelectObjectCe(iPtr, this.penHandle));
        }

		
		/// <summary>
		/// gdi32.dll version of SetPenStyle, with the same replace-and-delete behaviour for the pen
		/// selected before.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetPenStyle_Designed(Color penColor, int iWidth, IntPtr iPtr) {
                //Pen Style
				this.penHandle = CreatePenDesktop(0, iWidth, ToColorRefUInt(penColor));
				DeleteObjectDesktop(SelectObjectDesktop(iPtr, this.penHandle));
        }

        [DllImport("coredll.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        static extern IntPtr CreateSolidBrushCe(uint rgb);
        [DllImport("gdi32.dll", EntryPoint = "CreateSolidBrush", SetLastError = true)]
        static extern IntPtr CreateSolidBrushDesktop(uint rgb);
        [DllImport("coredll.dll", EntryPoint = "SelectObject", SetLastError = true)]
        static extern IntPtr SelectObjectCe(IntPtr hdc, IntPtr hObject);
        [DllImport("gdi32.dll", EntryPoint = "SelectObject", SetLastError = true)]
        static extern IntPtr SelectObjectDesktop(IntPtr hdc, IntPtr hObject);
        [DllImport("coredll.dll", EntryPoint = "DeleteObject")]
        static extern bool DeleteObjectCe(IntPtr hObject);
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject", SetLastError = true)]
        static extern bool DeleteObjectDesktop(IntPtr hObject);
        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        static extern bool DeleteDCDesktop([In] IntPtr hdc);
        [DllImport("coredll.dll", EntryPoint = "DeleteDC")]
        static extern bool DeleteDCCe([In] IntPtr hdc);
        [DllImport("coredll.dll", EntryPoint = "GetStockObject")]
        static extern IntPtr GetStockObjectCe(int i);
        [DllImport("gdi32.dll", EntryPoint = "GetStockObject", SetLastError = true)]
        static extern IntPtr GetStockObjectDesktop(int i);
        /// <summary>
        /// Selects a fill for later RoundRect calls and deletes the brush it displaces. An opaque
        /// colour gets a newly created solid brush. Color.Transparent selects stock object 5
        /// instead. The test is Color equality, so only the named Transparent colour takes the
        /// stock path; an ARGB colour with zero alpha is still turned into a solid brush.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetBrushStyle(Color brushColor, IntPtr iPtr)
        {
            if (brushColor != System.Drawing.Color.Transparent)
            {
                IntPtr hBrush = CreateSolidBrushCe(ToColorRefUInt(brushColor));
                DeleteObjectCe(SelectObjectCe(iPtr, hBrush));
                return;
            }
            DeleteObjectCe(SelectObjectCe(iPtr, GetStockObjectCe(5)));
        }
		
		/// <summary>
		/// gdi32.dll version of SetBrushStyle, with the same stock-object branch for
		/// Color.Transparent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetBrushStyle_Designed(Color brushColor, IntPtr iPtr)
        {
            if (brushColor != Color.Transparent)
            {
                IntPtr hBrush = CreateSolidBrushDesktop(ToColorRefUInt(brushColor));
                DeleteObjectDesktop(SelectObjectDesktop(iPtr, hBrush));
                return;
            }
            DeleteObjectDesktop(SelectObjectDesktop(iPtr, GetStockObjectDesktop(5)));
        }

        [DllImport("coredll.dll", EntryPoint = "LineTo")]
        static extern bool LineToCe(IntPtr hdc, int iFirstX, int iFirstY);
        [DllImport("gdi32.dll", EntryPoint = "LineTo", SetLastError = true)]
        static extern bool LineToDesktop(IntPtr hdc, int iFirstX, int iFirstY);
        [DllImport("coredll.dll", EntryPoint = "MoveToEx")]
        static extern bool MoveToExCe(IntPtr hdc, int iLastX, int iLastY, IntPtr Point);
        [DllImport("gdi32.dll", EntryPoint = "MoveToEx", SetLastError = true)]
        static extern bool MoveToExDesktop(IntPtr hdc, int iLastX, int iLastY, IntPtr Point);
        /// <summary>
        /// Moves the current position to the start point without saving the old position (null
        /// point argument). It then draws to the end point with the selected pen, which leaves the
        /// current position at the end point.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Line(int ifx, int ify, int isx, int isy, IntPtr iPtr)
        {
            MoveToExCe(iPtr, ifx, ify, IntPtr.Zero);
            LineToCe(iPtr, isx, isy);
        }
		
		/// <summary>
		/// gdi32.dll version of Line, used by DrawButtonDesigned for the grip marks.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Line_Designed(int ifx, int ify, int isx, int isy, IntPtr iPtr)
		{
			MoveToExDesktop(iPtr, ifx, ify, IntPtr.Zero);
			LineToDesktop(iPtr, isx, isy);
		}

        [DllImport("coredll.dll", EntryPoint = "SetPixel")]
        static extern uint SetPixelCe(IntPtr hdc, int iX, int iY, int color);
        [DllImport("gdi32.dll", EntryPoint = "SetPixel")]
        static extern uint SetPixelDesktop(IntPtr hdc, int iX, int iY, int color);
        [DllImport("coredll.dll", EntryPoint = "GetPixel")]
        static extern int GetPixelCe(IntPtr hdc, int iX, int iY);
        /// <summary>
        /// Copies the background region from backHdc into the buffer in PaintDevice.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "BitBlt")]
        static extern bool BitBltCe(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, uint rop);
        [DllImport("gdi32.dll", EntryPoint = "BitBlt", SetLastError = true)]
        static extern bool BitBltDesktop(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, uint rop);
        /// <summary>
        /// Copies a bitmap while skipping every source pixel that equals transparentColor.
        /// DrawButtonImage uses it to draw the button image without its background.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "TransparentImage")]
        static extern bool TransparentImageCe(IntPtr hdcDest, int xDest, int yDest, int destWidth, int destHeight, IntPtr hdcSrc, int xSrc, int ySrc, int srcWidth, int srcHeight, int transparentColor);
        /// <summary>
        /// Desktop equivalent of TransparentImageCe, used by DrawButtonImageDesigned.
        /// </summary>
        [DllImport("Msimg32.dll", EntryPoint = "TransparentBlt", SetLastError = true)]
        static extern bool TransparentBltDesktop(IntPtr hdcDest, int xDest, int yDest, int destWidth, int destHeight, IntPtr hdcSrc, int xSrc, int ySrc, int srcWidth, int srcHeight, int transparentColor);
        /// <summary>
        /// Creates a memory DC compatible with the target DC. The button-image code selects the
        /// image's HBITMAP into it as the blit source.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        static extern IntPtr CreateCompatibleDCCe(IntPtr hdc);
        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC", SetLastError = true)]
        static extern IntPtr CreateCompatibleDCDesktop(IntPtr hdc);
		
		
        #endregion


        #region PARAMETERS


        /// <summary>
        /// Disposed in Dispose. InitializeComponent is its only assignment besides the initializer.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// The pen most recently created by SetPenStyle or SetPenStyle_Designed, which is still
        /// selected into the DC it was set on.
        /// </summary>
        private IntPtr penHandle;
        /// <summary>
        /// Chooses what a click away from the button does. LargeStep moves by largeChange toward
        /// the click, SmallStep moves by smallChange, and Click jumps to the pointer, snapping to
        /// small steps when smallChange is not zero.
        /// </summary>
        public enum MOVECLICKTYPE
        {
            LargeStep = 0,
            SmallStep = 1,
            Click = 2
        }

        /// <summary>
        /// Vertical orientation swaps the control's width and height. It also makes the Value
        /// property report 100 minus the stored percentage.
        /// </summary>
        public enum ORIENTATIONTYPE
        {
            Horizontal = 0,
            Vertical = 1
        }

        /// <summary>
        /// DC of bufferBitmap, obtained in OnResize on the coredll path. All bar, button and
        /// background drawing targets it, and it stays held until the next resize releases it.
        /// </summary>
        private IntPtr bufferHdc;
        private System.Drawing.Graphics bufferGraphics = null;
        /// <summary>
        /// Target for the final copy of bufferBitmap in PaintDevice.
        /// </summary>
        private System.Drawing.Graphics screenGraphics = null;
        private System.Drawing.Bitmap bufferBitmap = null;
        /// <summary>
        /// Source of background pixels. It is either assigned directly or created internally to
        /// carry an inner form's or group box's image.
        /// </summary>
        private PictureBox backPicture = null;
        /// <summary>
        /// Recomputed at the start of every OnPaint and Redraw. It is true only when the parent's
        /// exact type is SmartGroupBox.
        /// </summary>
        private bool parentIsGroupBox = false;
        private System.Drawing.Color barOutLineColor;
        /// <summary>
        /// Second outline colour, drawn one pixel down (horizontal) or one pixel right (vertical)
        /// from the first outline.
        /// </summary>
        private System.Drawing.Color barOutLineColor1;
        private System.Drawing.Color barColor;
        private System.Drawing.Color barFillColor;
        private System.Drawing.Color barButtonColor;
        private System.Drawing.Color barButtonLineColor;
        /// <summary>
        /// Position as a percentage from 0 to 100, measured from the left or top edge. In vertical
        /// orientation the Value property reports 100 minus this.
        /// </summary>
        private double currentValue;
        /// <summary>
        /// Number of divisions of the 0..100 range. stepSize is 100 divided by it, so 20 steps give
        /// 5 percent each.
        /// </summary>
        private int step;
        private int smallChangeStep;
        private int largeChangeStep;
        /// <summary>
        /// Percent per step. smallChange and largeChange are this times smallChangeStep and
        /// largeChangeStep.
        /// </summary>
        private double stepSize;
        private double smallChange;
        private double largeChange;
        /// <summary>
        /// Pixel position tracked across clicks and drags. MoveToMouse compares it with the new
        /// pointer position to decide the snapping direction.
        /// </summary>
        private int buttonPosition;
        /// <summary>
        /// Leading edge in pixels of the button as last drawn. Only DrawButton and
        /// DrawButtonDesigned write it, and the hit tests and MoveStep read it.
        /// </summary>
        private int buttonOffset;
        /// <summary>
        /// Button length along the track axis. With an image it is the image width (horizontal) or
        /// height (vertical).
        /// </summary>
        private int buttonWidth;
        /// <summary>
        /// Set when a press lands on the button and cleared on mouse up. While it is true,
        /// OnMouseMove follows the pointer and the Value setter ignores assignments.
        /// </summary>
        private bool isDragging = false;
        private ORIENTATIONTYPE orientation = ORIENTATIONTYPE.Horizontal;
        private MOVECLICKTYPE moveOnClick;
        private System.Drawing.Image buttonImage = null;
        /// <summary>
        /// When Success, painting, buffer creation in OnResize and background selection use the
        /// coredll.dll imports. Any other value routes them to the gdi32.dll imports and
        /// PaintDesigned.
        /// </summary>
        private Licensing.LicenseGuard.LoadResult loadResult;
        /// <summary>
        /// Valid makes DrawButtonImage call TransparentImageNew. Any other value uses
        /// TransparentImageCe.
        /// </summary>
        private Licensing.LicenseGuard.LicenseStatus licenseStatus;
        #endregion



        #region "Events"

        //Value changed event
        private System.EventHandler valueChanged;
        /// <summary>
        /// The accessors are Synchronized, so they lock on the control while combining or removing
        /// delegates. Handlers run synchronously from the Value setter, MoveStep, SetValueByStep
        /// and MoveToMouse.
        /// </summary>
        public event System.EventHandler ValueChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                valueChanged = (System.EventHandler)System.Delegate.Combine(valueChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining | System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                valueChanged = (System.EventHandler)System.Delegate.Remove(valueChanged, value);
            }
        }
        #endregion END EVENTS



        #region Properties

        //Layout Properties
        public ORIENTATIONTYPE Orientation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.orientation;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Width and height are swapped only on a real change, so a 200x30 horizontal
                // control becomes 30x200 when made vertical. Assigning the current orientation
                // leaves the size alone but still repaints.
                if (this.orientation != value)
                {
                    int iTemp;
                    iTemp = base.Width;
                    base.Width = base.Height;
                    base.Height = iTemp;
                }
                if (this.buttonImage != null)
                {
                    if (this.orientation == ORIENTATIONTYPE.Horizontal)
                    {
                        this.buttonWidth = this.buttonImage.Width;
                    }
                    else
                    {
                        this.buttonWidth = this.buttonImage.Height;
                    }
                }
                this.orientation = value;
                this.Invalidate();
            }
        }

        private bool initVisible;
        /// <summary>
        /// Only stored and returned by this property.
        /// </summary>
        public bool InitVisible
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.initVisible;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.initVisible = value;
            }
        }
        public int SmallChangeStep
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.smallChangeStep;
            }
            // smallChange is refreshed from the current stepSize. For example, with Step 20
            // (stepSize 5) and SmallChangeStep 2, smallChange becomes 10 percent.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.smallChangeStep = value;
                this.smallChange = this.stepSize * (double)this.smallChangeStep;
            }
        }
        public int LargeChangeStep
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.largeChangeStep;
            }
            // Same derivation as SmallChangeStep: largeChange equals stepSize times the new step
            // count.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.largeChangeStep = value;
                this.largeChange = this.stepSize * (double)this.largeChangeStep;
            }
        }


        /// <summary>
        /// Recomputes both changes from the current stepSize. Because the Step setter calls this,
        /// Step, SmallChangeStep and LargeChangeStep give the same result in any order of
        /// assignment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateChanges()
        {
            this.smallChange = (this.stepSize * (double)this.smallChangeStep);
            this.largeChange = (this.stepSize * (double)this.largeChangeStep);
        }

        public int Step
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.step;
            }
            // A step of 0 yields stepSize 0, and through UpdateChanges it zeroes smallChange and
            // largeChange. A zero smallChange makes MoveToMouse follow the pointer continuously
            // instead of snapping to steps.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.step = value;
                if (this.step != 0)
                {
                    this.stepSize = 100d / (double)this.step;
                }
                else
                {
                    this.stepSize = 0d;
                }
                this.UpdateChanges();
            }
        }

        //Button Properties
        public int ButWidth
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return buttonWidth;
            }
            // When a button image is set, the assigned value is ignored and the width comes from
            // the image along the track axis. Either way the control repaints.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (buttonImage != null)
                {
                    if (this.orientation == ORIENTATIONTYPE.Horizontal)
                    {
                        buttonWidth = buttonImage.Width;
                    }
                    else
                    {
                        buttonWidth = buttonImage.Height;
                    }
                }
                else
                {
                    buttonWidth = value;
                }
                this.Invalidate();
            }
        }

        //Value Property
        public double Value
        {
            // Vertical orientation inverts the stored percentage. A button near the top with
            // currentValue 25 reports 75, so in vertical mode the top is 100 and the bottom is 0.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                if (this.orientation == ORIENTATIONTYPE.Vertical)
                {
                    return ((100.0 - this.currentValue));
                }
                else
                {
                    return (this.currentValue);
                }
            }
            // Assignments during a drag are dropped, not deferred. Otherwise the value is stored,
            // inverted for vertical (Value 30 stores 70), and the event fires only if the stored
            // percentage changed. No clamping happens here; DrawButton keeps the button inside the
            // track when drawing.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (this.isDragging)
                {
                    return;
                }
                if (this.orientation == ORIENTATIONTYPE.Vertical)
                {
                    if (this.currentValue != (100.0 - value))
                    {
                        this.currentValue = (100.0 - value);
                        this.Invalidate();
                        if (this.valueChanged != null)
                        {
                            this.valueChanged(this, new System.EventArgs());
                        }
                    }
                }
                else if (this.currentValue != value)
                {
                    this.currentValue = value;
                    this.Invalidate();
                    if (this.valueChanged != null)
                    {
                        this.valueChanged(this, new System.EventArgs());
                    }
                }
            }
        }

        //Color Properties
        public Color BarOutLineColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.barOutLineColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.barOutLineColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Sets the second outline colour, which DrawBar draws offset by one pixel from the first
        /// outline.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BarOutLineColor1(System.Drawing.Color cColor)
        {
            this.barOutLineColor1 = cColor;
            this.Invalidate();
        }

        public Color BarColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.barColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.barColor = value;
                this.Invalidate();
            }
        }
        public Color BarFillColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.barFillColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.barFillColor = value;
                this.Invalidate();
            }
        }
        public Color BarButtonColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.barButtonColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.barButtonColor = value;
                this.Invalidate();
            }
        }
        public Color BarButtonLineColor
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.barButtonLineColor;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.barButtonLineColor = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Read only by OnMouseDown, so changing it needs no repaint.
        /// </summary>
        public MOVECLICKTYPE MoveOnClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.moveOnClick;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.moveOnClick = value;
            }
        }

        public System.Drawing.Image ButtonImage
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.buttonImage;
            }
            // A non-null image sets buttonWidth from its width (horizontal) or height (vertical)
            // and repaints. Assigning null clears the image without recalculating buttonWidth or
            // invalidating.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.buttonImage = value;
                if (buttonImage != null)
                {
                    if (this.orientation != ORIENTATIONTYPE.Horizontal)
                    {
                        buttonWidth = buttonImage.Height;
                    }
                    else
                    {
                        buttonWidth = buttonImage.Width;
                    }
                    this.Invalidate();
                }
            }
        }
        #endregion


        #region "Back Picture"
        /// <summary>
        /// Set once BackPictureBox receives a picture box that has an image. While it is true, the
        /// inner form and group box setters return immediately.
        /// </summary>
        private bool hasBackImage;
        /// <summary>
        /// When true, the BackPictureBox setter ignores every assignment.
        /// </summary>
        private bool backLocked = false;
        private SmartInnerForm innerForm = null;
        /// <summary>
        /// Whether the attached group box has its own image. PaintDevice and PaintDesigned use it
        /// to choose how to offset the background copy.
        /// </summary>
        private bool groupBoxImage;
        /// <summary>
        /// True while a group box is attached through BackPictureBox2. It blocks BackPictureBox and
        /// BackPictureBox1 and gates UserNotSupported_SetImage.
        /// </summary>
        private bool groupBoxAttached = false;
        private SmartGroupBox groupBox = null;
        /// <summary>
        /// Per-paint copy of the background region under the control. PaintDevice and PaintDesigned
        /// create it, blit it into the buffer, and then dispose it and set it to null again.
        /// </summary>
        private Bitmap backBitmap = null;
        private Graphics backGraphics = null;
        private IntPtr backHdc = System.IntPtr.Zero;
        private IntPtr backHBitmap = System.IntPtr.Zero;
        /// <summary>
        /// The object displaced when backHBitmap was selected into backHdc. A nonzero value makes
        /// the paint code delete the old handles before building new ones.
        /// </summary>
        private IntPtr oldBackObject = System.IntPtr.Zero;

        public PictureBox BackPictureBox
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.backPicture;
            }
            // Guards run in order: locked, then group box attached. Exceptions inside the try are
            // swallowed. Null clears hasBackImage and repaints. A picture box without an image is
            // stored but leaves the setter before selection and repaint. Otherwise backHBitmap is
            // selected into backHdc with the import set chosen by loadResult.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                try
                {
                    if (backLocked)
                    {
                        return;
                    }

                    if (groupBoxAttached)
                    {
                        return;
                    }

                    backPicture = value;
                    if (backPicture == null)
                    {
                        hasBackImage = false;
                        this.Invalidate();
                        return;
                    }
                    if (value.Image == null)
                    {
                        return;
                    }
                    hasBackImage = true;
                }
                catch (Exception)
                {
                }

                if (value != null)
                {
                    if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
                    {
                        oldBackObject = SelectObjectCe(backHdc, backHBitmap);
                    }
                    else
                    {
                        oldBackObject = SelectObjectDesktop(backHdc, backHBitmap);
                    }
                }
                this.Invalidate();
            }
        }

        public SmartInnerForm BackPictureBox1
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.innerForm;
            }
            // Ignored when a picture box with an image or a group box is attached. The inner
            // form's BackImage is placed in a holder PictureBox, created on demand, because
            // painting reads background pixels only through backPicture. A form without a back
            // image clears the background handles and disposes the holder.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (hasBackImage)
                {
                    return;
                }
                if (groupBoxAttached)
                {
                    return;
                }
                innerForm = value;
                try
                {
                    if (innerForm == null)
                    {
                        backPicture = null;
                        this.Invalidate();
                        return;
                    }
                    if (backPicture == null)
                    {
                        backPicture = new PictureBox();
                    }
                    if (innerForm.BackImage != null)
                    {
                        backPicture.Image = innerForm.BackImage;
                        if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
                        {
                            oldBackObject = SelectObjectCe(backHdc, backHBitmap);
                        }
                        else
                        {
                            oldBackObject = SelectObjectDesktop(backHdc, backHBitmap);
                        }
                        this.Invalidate();
                    }
                    else
                    {
                        backBitmap = null;
                        backGraphics = null;
                        backHdc = System.IntPtr.Zero;
                        backHBitmap = System.IntPtr.Zero;
                        backPicture.Dispose();
                        backPicture = null;
                        this.Invalidate();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public SmartGroupBox BackPictureBox2
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.groupBox;
            }
            // Ignored when a picture box with an image is attached. The group box is stored even
            // when an inner form is present, but the background is then left unchanged. Null
            // detaches and disposes the holder. A group box without an image stays attached, so
            // the other back-picture setters remain blocked, but it supplies no pixels.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                if (hasBackImage)
                {
                    return;
                }
                groupBox = value;
                if (innerForm != null)
                {
                    return;
                }
                try
                {
                    if (backPicture == null)
                    {
                        backPicture = new PictureBox();
                    }
                    if (groupBox == null)
                    {
                        groupBoxAttached = false;
                        backBitmap = null;
                        backGraphics = null;
                        backHdc = System.IntPtr.Zero;
                        backHBitmap = System.IntPtr.Zero;
                        backPicture.Dispose();
                        backPicture = null;
                        this.Invalidate();
                        return;
                    }
                    groupBoxAttached = true;
                    if (groupBox.Image == null)
                    {
                        groupBoxImage = false;
                        backBitmap = null;
                        backGraphics = null;
                        backHdc = System.IntPtr.Zero;
                        backHBitmap = System.IntPtr.Zero;
                        return;
                    }
                    groupBoxImage = true;
                    backPicture.Image = groupBox.Image;
                    if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
                    {
                        oldBackObject = SelectObjectCe(backHdc, backHBitmap);
                    }
                    else
                    {
                        oldBackObject = SelectObjectDesktop(backHdc, backHBitmap);
                    }
                    this.Invalidate();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Replaces an attached group box's background image directly and builds backBitmap, its DC
        /// and an HBITMAP from it. The selection's result is not stored, so oldBackObject keeps its
        /// earlier value. Since backBitmap is now non-null, the next paint blits from this bitmap's
        /// top-left corner instead of copying a region at the control's position.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UserNotSupported_SetImage(System.Drawing.Image img)
        {
            if (!groupBoxAttached)
            {
                return;
            }
            groupBoxImage = true;
            backPicture.Image = img;
            backBitmap = new System.Drawing.Bitmap(backPicture.Image);
            backGraphics = System.Drawing.Graphics.FromImage(backBitmap);
            backHdc = backGraphics.GetHdc();
            backHBitmap = backBitmap.GetHbitmap();
            if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
            {
                SelectObjectCe(backHdc, backHBitmap);
                return;
            }
            SelectObjectDesktop(backHdc, backHBitmap);
        }

        /// <summary>
        /// Button-image cache, filled by the first DrawButtonImage call and reused afterwards: a
        /// bitmap copy, its locked pixel data, the colour key and the memory DC holding its
        /// HBITMAP.
        /// </summary>
        private Bitmap transparentBitmap = null;
        private BitmapData transparentBitmapData = null;
        private Color transparentColor;
        private int transparentColorValue;
        private IntPtr transparentHdc = System.IntPtr.Zero;
        private IntPtr transparentOldObject = System.IntPtr.Zero;
        /// <summary>
        /// Native blit that reads raw pixels from a pointer. The arguments are position, height
        /// then width, colour key and row stride in bytes.
        /// </summary>
        [DllImport("AnimatedGIFDLL.dll", EntryPoint = "TransparentImageNew")]
        private static extern void TransparentImageNew(IntPtr hdc, IntPtr image, int x, int y, int height, int width, int transparentColor, int stride);

        /// <summary>
        /// Accepts positions within one button length on either side of the button. With
        /// buttonOffset 90 and width 20, the range is strictly between 70 and 130, or three times
        /// the image dimension with an image. OnMouseDown tests IsOnButton first, so this
        /// effectively catches the area just beside the button.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsNearButton(int iPos, int iOther)
        {
            int iMin;
            int iMax;
            iMin = this.buttonOffset - this.buttonWidth;
            if (this.buttonImage != null)
            {
                if (this.orientation == ORIENTATIONTYPE.Horizontal)
                {
                    iMax = iMin + this.buttonImage.Width * 3;
                }
                else
                {
                    iMax = iMin + this.buttonImage.Height * 3;
                }
            }
            else
            {
                iMax = iMin + this.buttonWidth * 3;
            }
            if ((iPos > iMin) && (iPos < iMax))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strict bounds on both ends. With buttonOffset 90 and width 20, positions 91 to 109 hit,
        /// and 90 and 110 do not. With an image, its width or height is used regardless of
        /// buttonWidth.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsOnButton(int iPos, int iOther)
        {
            int iMin;
            int iMax;
            iMin = this.buttonOffset;
            if (this.buttonImage != null)
            {
                if (this.orientation == ORIENTATIONTYPE.Horizontal)
                {
                    iMax = iMin + this.buttonImage.Width;
                }
                else
                {
                    iMax = iMin + this.buttonImage.Height;
                }
            }
            else
            {
                iMax = iMin + this.buttonWidth;
            }
            if (iPos > iMin)
            {
                if (iPos < iMax)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion


        #region "Draw Panels"

        /// <summary>
        /// Paints the bar in layers, each overdrawing the last: an outline filled white, a second
        /// outline shifted one pixel, the body in barColor one pixel smaller, and the fill in
        /// barFillColor up to the button. SetPixel calls then recolour single corner pixels. Each
        /// pen and brush replaces and deletes the previous one through SetPenStyle and
        /// SetBrushStyle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawBar(int iStepX, int iStepY, int iWidth, int iHeight, double iValue, IntPtr iPtr)
        {
            int iTemp;
            int iRadios;
            int tempHei;
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                // The rounding ellipse equals the bar's thickness, so both ends are semicircles.
                iRadios = iHeight;
                // Fill length reaches just short of the button's far edge. With iWidth 199,
                // buttonWidth 20 and value 50: 179 / 100 * 50 = 89.5, truncated to 89, plus 17
                // gives 106.
                tempHei = (int)((float)(iWidth - this.buttonWidth) / 100.0 * iValue) + (this.buttonWidth - 3);

                SetPenStyle(this.barOutLineColor, 1, iPtr);
                SetBrushStyle(Color.White, iPtr);
                RoundRects(iPtr, iStepX, iStepY, iWidth, iHeight, iRadios, iRadios);
                SetPenStyle(this.barOutLineColor1, 1, iPtr);
                SetBrushStyle(Color.White, iPtr);
                RoundRects(iPtr, iStepX, iStepY + 1, iWidth, iHeight, iRadios, iRadios);
                SetPenStyle(this.barColor, 1, iPtr);
                SetBrushStyle(this.barColor, iPtr);
                RoundRects(iPtr, iStepX, iStepY + 1, iWidth, iHeight - 1, iRadios, iRadios);
                SetPenStyle(this.barFillColor, 1, iPtr);
                SetBrushStyle(this.barFillColor, iPtr);
                RoundRects(iPtr, iStepX, iStepY + 1, tempHei, iHeight - 1, iRadios, iRadios);
                // Corner pixels are placed relative to iWidth and the radius, not iStepX, which
                // the horizontal caller always passes as 0.
                SetPixelCe(iPtr, iWidth - iRadios / 2 + 1, iStepY + 1, ToColorRef(this.barColor));
                SetPixelCe(iPtr, iWidth - iRadios / 2 + 0, iStepY + 1, ToColorRef(this.barColor));
                SetPixelCe(iPtr, iWidth - iRadios / 2 - 1, iStepY + iHeight - 1, ToColorRef(this.barColor));
                SetPixelCe(iPtr, iWidth - iRadios / 2 + 0, iStepY + iHeight - 1, ToColorRef(this.barColor));
                SetPixelCe(iPtr, iRadios / 2 - 1, iStepY + 1, ToColorRef(this.barFillColor));
                SetPixelCe(iPtr, iRadios / 2 - 2, iStepY + 1, ToColorRef(this.barFillColor));
                SetPixelCe(iPtr, iRadios / 2 - 1, iStepY + 1 + (iHeight - 2), ToColorRef(this.barFillColor));
                SetPixelCe(iPtr, iRadios / 2 - 2, iStepY + 1 + (iHeight - 2), ToColorRef(this.barFillColor));
                return;
            }
            // In vertical mode the fill grows upward from the bottom. The value is inverted so
            // that the fill length matches the distance from the button to the bottom.
            iRadios = iWidth;
            iValue = (100.0 - iValue);
            // A full fill uses the same buttonWidth - 3 offset as the horizontal bar. Any other
            // value ends the fill at the button's centre.
            if (iValue == 100.0)
            {
                tempHei = (int)((float)(iHeight - this.buttonWidth) / 100.0 * iValue) + (this.buttonWidth - 3);
            }
            else
            {
                tempHei = (int)((float)(iHeight - this.buttonWidth) / 100.0 * iValue) + this.buttonWidth / 2;
            }
            // iTemp is the fill's top edge. With Height 201, iHeight 200, buttonWidth 20 and
            // currentValue 25, the inverted value is 75 and tempHei = 135 + 10 = 145, so the top
            // is 56. The button at 45..65 has its centre at 55, where the fill rectangle starts.
            iTemp = this.Height - tempHei;
            SetPenStyle(this.barOutLineColor, 1, iPtr);
            SetBrushStyle(Color.White, iPtr);
            RoundRects(iPtr, iStepX, iStepY, iWidth, iHeight, iRadios, iRadios);
            SetPenStyle(this.barOutLineColor1, 1, iPtr);
            SetBrushStyle(Color.White, iPtr);
            RoundRects(iPtr, iStepX + 1, iStepY, iWidth, iHeight, iRadios, iRadios);
            SetPenStyle(this.barColor, 1, iPtr);
            SetBrushStyle(this.barColor, iPtr);
            RoundRects(iPtr, iStepX + 1, iStepY, iWidth - 1, iHeight, iRadios, iRadios);
            SetPenStyle(this.barFillColor, 1, iPtr);
            SetBrushStyle(this.barFillColor, iPtr);
            RoundRects(iPtr, iStepX + 1, iTemp - 1, iWidth - 1, tempHei - 1, iRadios, iRadios);
            SetPixelCe(iPtr, iStepX + 1, iRadios / 2 - 1, ToColorRef(this.barColor));
            // The extra corner pixels on the right edge and at the bottom are set only when the
            // control is wider than 41 pixels.
            if (this.Width > 41)
            {
                SetPixelCe(iPtr, iStepX + iWidth - 1, iRadios / 2 - 1, ToColorRef(this.barColor));
                SetPixelCe(iPtr, iStepX + 1, iHeight - iRadios / 2 - 1, ToColorRef(this.barFillColor));
                SetPixelCe(iPtr, iStepX + 1, iHeight - iRadios / 2 + 0, ToColorRef(this.barFillColor));
                SetPixelCe(iPtr, iStepX + iWidth - 1, iHeight - iRadios / 2 - 1, ToColorRef(this.barFillColor));
            }
        }
        

        /// <summary>
        /// gdi32.dll version of DrawBar with the same layer order. In vertical mode the fill always
        /// uses the buttonWidth - 3 offset, and the corner touch-ups depend on separate width
        /// thresholds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawBarDesigned(int iStepX, int iStepY, int iWidth, int iHeight, double iValue, IntPtr iPtr)
        {
            int iTemp;
            int iRadios;
            int TempHei;
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                iRadios = iHeight;
                TempHei = (int)((float)(iWidth - this.buttonWidth) / 100.0 * iValue) + (this.buttonWidth - 3);
                SetPenStyle_Designed(this.barOutLineColor, 1, iPtr);
                SetBrushStyle_Designed(Color.White, iPtr);
                RoundRects_Designed(iPtr, iStepX, iStepY, iWidth, iHeight, iRadios, iRadios);
                SetPenStyle_Designed(this.barOutLineColor1, 1, iPtr);
                SetBrushStyle_Designed(Color.White, iPtr);
                RoundRects_Designed(iPtr, iStepX, iStepY + 1, iWidth, iHeight, iRadios, iRadios);
                SetPenStyle_Designed(this.barColor, 1, iPtr);
                SetBrushStyle_Designed(this.barColor, iPtr);
                RoundRects_Designed(iPtr, iStepX, iStepY + 1, iWidth, iHeight - 1, iRadios, iRadios);
                SetPenStyle_Designed(this.barFillColor, 1, iPtr);
                SetBrushStyle_Designed(this.barFillColor, iPtr);
                RoundRects_Designed(iPtr, iStepX, iStepY + 1, TempHei, iHeight - 1, iRadios, iRadios);
                SetPixelDesktop(iPtr, iWidth - iRadios / 2 + 1, iStepY + 1, ToColorRef(this.barColor));
                SetPixelDesktop(iPtr, iWidth - iRadios / 2 + 0, iStepY + 1, ToColorRef(this.barColor));
                SetPixelDesktop(iPtr, iWidth - iRadios / 2 - 1, iStepY + iHeight - 1, ToColorRef(this.barColor));
                SetPixelDesktop(iPtr, iWidth - iRadios / 2 + 0, iStepY + iHeight - 1, ToColorRef(this.barColor));
                SetPixelDesktop(iPtr, iRadios / 2 - 1, iStepY + 1, ToColorRef(this.barFillColor));
                SetPixelDesktop(iPtr, iRadios / 2 - 2, iStepY + 1, ToColorRef(this.barFillColor));
                SetPixelDesktop(iPtr, iRadios / 2 - 1, iStepY + iHeight - 1, ToColorRef(this.barFillColor));
                SetPixelDesktop(iPtr, iRadios / 2 - 2, iStepY + iHeight - 1, ToColorRef(this.barFillColor));
                return;
            }
            iRadios = iWidth;
            iValue = (100.0 - iValue);
            // Unlike DrawBar, there is no separate case for a full fill here.
            TempHei = (int)((float)(iHeight - this.buttonWidth) / 100.0 * iValue) + (this.buttonWidth - 3);
            iTemp = this.Height - TempHei;
            SetPenStyle_Designed(this.barOutLineColor, 1, iPtr);
            SetBrushStyle_Designed(Color.White, iPtr);
            RoundRects_Designed(iPtr, iStepX, iStepY, iWidth, iHeight, iRadios, iRadios);
            SetPenStyle_Designed(this.barOutLineColor1, 1, iPtr);
            SetBrushStyle_Designed(Color.White, iPtr);
            RoundRects_Designed(iPtr, iStepX + 1, iStepY, iWidth, iHeight, iRadios, iRadios);
            SetPenStyle_Designed(this.barColor, 1, iPtr);
            SetBrushStyle_Designed(this.barColor, iPtr);
            RoundRects_Designed(iPtr, iStepX + 1, iStepY, iWidth - 1, iHeight, iRadios, iRadios);
            SetPenStyle_Designed(this.barFillColor, 1, iPtr);
            SetBrushStyle_Designed(this.barFillColor, iPtr);
            RoundRects_Designed(iPtr, iStepX + 1, iTemp - 1, iWidth - 1, TempHei - 1, iRadios, iRadios);
            // Each corner pixel below has its own minimum control width: 40, 44 or 33 pixels, or
            // none.
            SetPixelDesktop(iPtr, iStepX + 1, iRadios / 2 - 2, ToColorRef(this.barColor));
            if (this.Width > 40)
            {
                SetPixelDesktop(iPtr, iStepX + 2, iRadios / 2 - 2, ToColorRef(this.barColor));
            }
            if (this.Width > 44)
            {
                SetPixelDesktop(iPtr, iStepX + iWidth - 1, iRadios / 2 - 1, ToColorRef(this.barColor));
            }
            if (this.Width > 33)
            {
                SetPixelDesktop(iPtr, iStepX + iWidth - 1, iRadios / 2 - 0, ToColorRef(this.barColor));
            }
            SetPixelDesktop(iPtr, iStepX + 1, iHeight - iRadios / 2 - 1, ToColorRef(this.barFillColor));
            if (this.Width > 44)
            {
                SetPixelDesktop(iPtr, iStepX + 1, iHeight - iRadios / 2 - 0, ToColorRef(this.barFillColor));
                SetPixelDesktop(iPtr, iStepX + 1, iHeight - iRadios / 2 + 1, ToColorRef(this.barFillColor));
            }
        }
        

        /// <summary>
        /// Draws the button along the axis and records its leading edge in buttonOffset for the hit
        /// tests. iWidth and iHeight are the drawable area, iCenter is the cross-axis midline, and
        /// iButWidth is replaced by the image size when there is an image. Without an image it
        /// draws two nested rounded rectangles and three grip lines.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawButton(double iValue, int iButWidth, int iHeight, int iWidth, int iCenter, IntPtr iPtr)
        {
            int iPos;
            int iRadios;
            int iMiddle;
            int iGap;
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                if (this.buttonImage != null)
                {
                    iButWidth = this.buttonImage.Width;
                }
                // Maps the percentage onto the free track. With iWidth 200, iButWidth 20 and value
                // 50, iPos = 180 / 100 * 50 = 90. The clamps below keep out-of-range values, such
                // as 120, inside 0..180.
                iPos = (int)((float)(iWidth - iButWidth) / 100.0 * iValue);
                if (iPos < 0)
                {
                    iPos = 0;
                }
                if (iPos >= iWidth - iButWidth)
                {
                    iPos = iWidth - iButWidth;
                }
                // Horizontal corner radius truncates a third of the height, while the vertical
                // branch rounds a third of the width.
                iRadios = (int)(iHeight / 3d);
                if (this.buttonImage != null)
                {
                    // The image is centred vertically and drawn through the cached DrawButtonImage
                    // path.
                    DrawButtonImage(iPos, (iHeight - this.buttonImage.Height) / 2, iPtr);
                    this.buttonOffset = iPos;
                    return;
                }
                SetPenStyle(this.barButtonColor, 1, iPtr);
                SetBrushStyle(this.barButtonColor, iPtr);
                RoundRects(iPtr, iPos, iCenter - iHeight / 2, iButWidth, iHeight, iRadios, iRadios);
                this.buttonOffset = iPos;
                SetPenStyle(this.barButtonLineColor, 1, iPtr);
                SetBrushStyle(this.barButtonColor, iPtr);
                RoundRects(iPtr, iPos + 1, iCenter - iHeight / 2 + 1, iButWidth - 2, iHeight - 2, iRadios, iRadios);
                iMiddle = (int)System.Math.Round(iButWidth / 2d);
                // iGap comes out negative for any positive width. With iButWidth 12, iMiddle is 6
                // and (6 - 12) / 3 + 0.9 = -1.1 truncates to -1, so the three grip lines sit at
                // iMiddle + 1, iMiddle and iMiddle - 1.
                iGap = (int)((iMiddle - iButWidth) / 3d + 0.9);
                Line(iPos + iMiddle - iGap, iCenter - iHeight / 2 + 4, iPos + iMiddle - iGap, iCenter + iHeight / 2 - 4, iPtr);
                Line(iPos + iMiddle, iCenter - iHeight / 2 + 4, iPos + iMiddle, iCenter + iHeight / 2 - 4, iPtr);
                Line(iPos + iMiddle + iGap, iCenter - iHeight / 2 + 4, iPos + iMiddle + iGap, iCenter + iHeight / 2 - 4, iPtr);
                return;
            }
            if (this.buttonImage != null)
            {
                iButWidth = this.buttonImage.Height;
            }
            // Same mapping as horizontal but along the height. currentValue 0 puts the button at
            // the top, which Value reports as 100.
            iPos = (int)((float)(iHeight - iButWidth) / 100.0 * iValue);
            if (iPos < 0)
            {
                iPos = 0;
            }
            if (iPos >= iHeight - iButWidth)
            {
                iPos = iHeight - iButWidth;
            }
            iRadios = (int)System.Math.Round(iWidth / 3d);
            if (this.buttonImage != null)
            {
                // The image is centred across the width, and buttonOffset still records the
                // position along the height.
                DrawButtonImage((iWidth - this.buttonImage.Width) / 2, iPos, iPtr);
                this.buttonOffset = iPos;
                return;
            }
            SetPenStyle(this.barButtonColor, 1, iPtr);
            SetBrushStyle(this.barButtonColor, iPtr);
            // The body spans the full passed width centred on iCenter. The grip lines below run
            // across it, inset 5 pixels on the left and 4 on the right.
            RoundRects(iPtr, iCenter - iWidth / 2, iPos, iWidth, iButWidth, iRadios, iRadios);
            this.buttonOffset = iPos;
            SetPenStyle(this.barButtonLineColor, 1, iPtr);
            SetBrushStyle(this.barButtonColor, iPtr);
            RoundRects(iPtr, iCenter - iWidth / 2 + 1, iPos + 1, iWidth - 2, iButWidth - 2, iRadios, iRadios);
            iMiddle = (int)System.Math.Round(iButWidth / 2d);
            iGap = (int)((iMiddle - iButWidth) / 3d + 0.9);
            Line(iCenter - iWidth / 2 + 5, iPos + iMiddle - iGap, iCenter + iWidth / 2 - 4, iPos + iMiddle - iGap, iPtr);
            Line(iCenter - iWidth / 2 + 5, iPos + iMiddle, iCenter + iWidth / 2 - 4, iPos + iMiddle, iPtr);
            Line(iCenter - iWidth / 2 + 5, iPos + iMiddle + iGap, iCenter + iWidth / 2 - 4, iPos + iMiddle + iGap, iPtr);
        }

        /// <summary>
        /// gdi32.dll version of DrawButton, with the same position, clamping and buttonOffset
        /// rules; the image goes through DrawButtonImageDesigned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawButtonDesigned(double iValue, int iButWidth, int iHeight, int iWidth, int iCenter, IntPtr iPtr)
        {
            int iPos;
            int iRadios;
            int iMiddle;
            int iGap;
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                if (this.buttonImage != null)
                {
                    iButWidth = this.buttonImage.Width;
                }
                iPos = (int)((float)(iWidth - iButWidth) / 100.0 * iValue);
                if (iPos < 0)
                {
                    iPos = 0;
                }
                if (iPos >= iWidth - iButWidth)
                {
                    iPos = iWidth - iButWidth;
                }
                iRadios = (int)(iHeight / 3d);
                if (this.buttonImage != null)
                {
                    DrawButtonImageDesigned(iPos, (iHeight - this.buttonImage.Height) / 2, iPtr);
                    this.buttonOffset = iPos;
                    return;
                }
                SetPenStyle_Designed(this.barButtonColor, 1, iPtr);
                SetBrushStyle_Designed(this.barButtonColor, iPtr);
                RoundRects_Designed(iPtr, iPos, iCenter - iHeight / 2, iButWidth, iHeight, iRadios, iRadios);
                this.buttonOffset = iPos;
                SetPenStyle_Designed(this.barButtonLineColor, 1, iPtr);
                SetBrushStyle_Designed(this.barButtonColor, iPtr);
                RoundRects_Designed(iPtr, iPos + 1, iCenter - iHeight / 2 + 1, iButWidth - 2, iHeight - 2, iRadios, iRadios);
                iMiddle = (int)System.Math.Round(iButWidth / 2d);
                iGap = (int)((iMiddle - iButWidth) / 3d + 0.9);
                Line_Designed(iPos + iMiddle - iGap, iCenter - iHeight / 2 + 4, iPos + iMiddle - iGap, iCenter + iHeight / 2 - 4, iPtr);
                Line_Designed(iPos + iMiddle, iCenter - iHeight / 2 + 4, iPos + iMiddle, iCenter + iHeight / 2 - 4, iPtr);
                Line_Designed(iPos + iMiddle + iGap, iCenter - iHeight / 2 + 4, iPos + iMiddle + iGap, iCenter + iHeight / 2 - 4, iPtr);
                return;
            }
            if (this.buttonImage != null)
            {
                iButWidth = this.buttonImage.Height;
            }
            iPos = (int)((float)(iHeight - iButWidth) / 100.0 * iValue);
            if (iPos < 0)
            {
                iPos = 0;
            }
            if (iPos >= iHeight - iButWidth)
            {
                iPos = iHeight - iButWidth;
            }
            iRadios = (int)System.Math.Round(iWidth / 3d);
            if (this.buttonImage != null)
            {
                DrawButtonImageDesigned((iWidth - this.buttonImage.Width) / 2, iPos, iPtr);
                this.buttonOffset = iPos;
                return;
            }
            SetPenStyle_Designed(this.barButtonColor, 1, iPtr);
            SetBrushStyle_Designed(this.barButtonColor, iPtr);
            RoundRects_Designed(iPtr, iCenter - iWidth / 2, iPos, iWidth, iButWidth, iRadios, iRadios);
            this.buttonOffset = iPos;
            SetPenStyle_Designed(this.barButtonLineColor, 1, iPtr);
            SetBrushStyle_Designed(this.barButtonColor, iPtr);
            RoundRects_Designed(iPtr, iCenter - iWidth / 2 + 1, iPos + 1, iWidth - 2, iButWidth - 2, iRadios, iRadios);
            iMiddle = (int)System.Math.Round(iButWidth / 2d);
            iGap = (int)((iMiddle - iButWidth) / 3d + 0.9);
            Line_Designed(iCenter - iWidth / 2 + 5, iPos + iMiddle - iGap, iCenter + iWidth / 2 - 4, iPos + iMiddle - iGap, iPtr);
            Line_Designed(iCenter - iWidth / 2 + 5, iPos + iMiddle, iCenter + iWidth / 2 - 4, iPos + iMiddle, iPtr);
            Line_Designed(iCenter - iWidth / 2 + 5, iPos + iMiddle + iGap, iCenter + iWidth / 2 - 4, iPos + iMiddle + iGap, iPtr);
        }


        /// <summary>
        /// Rebuilds everything for each call: a bitmap copy of the image, a memory DC and an
        /// HBITMAP. It blits with the top-left pixel as the colour key, restores the DC's previous
        /// bitmap, and deletes the HBITMAP, the DC and the copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawButtonImageDesigned(int iStepX, int iStepY, IntPtr iPtr)
        {
            Bitmap tempB;
            Color transparent;
            IntPtr memoryDc;

            tempB = new Bitmap(buttonImage);
            // The top-left pixel defines the colour treated as transparent, so the image's
            // background must match that corner.
            transparent = tempB.GetPixel(0, 0);
            memoryDc = CreateCompatibleDCDesktop(iPtr);
            IntPtr oldBitmap = SelectObjectDesktop(memoryDc, tempB.GetHbitmap());
            // Masking with 16777215 keeps only the low 24 bits of the COLORREF value.
            TransparentBltDesktop(iPtr, iStepX, iStepY, tempB.Width, tempB.Height, memoryDc,
                            0, 0, tempB.Width, tempB.Height, ToColorRef(transparent) & 16777215);
            // The previous bitmap must go back into the memory DC before the image's HBITMAP can
            // be deleted, because a selected bitmap stays in use.
            IntPtr usedBitmap = SelectObjectDesktop(memoryDc, oldBitmap);
            DeleteObjectDesktop(usedBitmap);
            //clean up
            DeleteDCDesktop(memoryDc);
            tempB.Dispose();
        }
        

        /// <summary>
        /// Draws the button image from a cache built on the first call. The bitmap copy, colour
        /// key, memory DC and locked 24-bit pixel data are kept and reused on later paints.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawButtonImage(int iX, int iY, IntPtr iPtr)
        {
            if (this.transparentBitmap == null)
            {
                this.transparentBitmap = new System.Drawing.Bitmap(this.buttonImage);
                // As in the desktop path, the top-left pixel of the image is the transparent
                // colour.
                this.transparentColor = (this.transparentBitmap.GetPixel(0, 0));
                transparentHdc = CreateCompatibleDCCe(iPtr);
                transparentOldObject = SelectObjectCe(transparentHdc, this.transparentBitmap.GetHbitmap());
                transparentColorValue = ToColorRef(this.transparentColor);
                // The bits stay locked read-only for the control's lifetime, so Scan0 and Stride
                // remain usable for TransparentImageNew on every paint.
                transparentBitmapData = transparentBitmap.LockBits(new System.Drawing.Rectangle(0, 0, transparentBitmap.Width, transparentBitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            }
            // licenseStatus decides between the DC-based TransparentImageCe and the raw-pixel
            // TransparentImageNew.
            if (this.licenseStatus != Licensing.LicenseGuard.LicenseStatus.Valid)
            {
                TransparentImageCe(iPtr, iX, iY, buttonImage.Width, buttonImage.Height, transparentHdc, 0, 0, buttonImage.Width, buttonImage.Height, ToColorRef(transparentColor));
                return;
            }
            TransparentImageNew(iPtr, this.transparentBitmapData.Scan0, iX, iY, transparentBitmap.Height, transparentBitmap.Width, this.transparentColorValue, this.transparentBitmapData.Stride);
        }

        #endregion

        #region "Overrides"
        /// <summary>
        /// On the coredll path each resize gets a fresh buffer bitmap the size of the control. The
        /// old buffer's DC is released before its Graphics is disposed, since a Graphics must get
        /// back its HDC before disposal. The gdi32 path creates no buffer here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnResize(System.EventArgs e)
        {
            if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
            {
                bufferBitmap = new System.Drawing.Bitmap(this.Width, this.Height);
                if (bufferHdc != System.IntPtr.Zero)
                {
                    this.bufferGraphics.ReleaseHdc(bufferHdc);
                }
                if ((this.bufferGraphics != null))
                {
                    this.bufferGraphics.Dispose();
                    this.bufferGraphics = null;
                }
                bufferGraphics = System.Drawing.Graphics.FromImage(this.bufferBitmap);
                bufferHdc = this.bufferGraphics.GetHdc();
            }
            // A default button length is set only while buttonWidth is still 0. Horizontal takes
            // 15 percent of the height, so Height 40 gives 6. Vertical takes 15 percent of the
            // width, or the image size along the axis when there is an image.
            if (this.buttonWidth == 0)
            {
                if (this.orientation == ORIENTATIONTYPE.Horizontal)
                {
                    if (this.buttonImage == null)
                    {
                        this.buttonWidth = (int)(base.Height * 0.15);
                    }
                    else
                    {
                        buttonWidth = buttonImage.Width;
                    }
                    return;
                }
                if (this.buttonImage == null)
                {
                    this.buttonWidth = (int)(base.Width * 0.15);
                    return;
                }
                else
                {
                    buttonWidth = buttonImage.Height;
                    return;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Exact type equality, so a class derived from SmartGroupBox counts as not being a
            // group box.
            if (this.Parent.GetType() == typeof(SmartGroupBox))
            {
                this.parentIsGroupBox = true;
            }
            else
            {
                this.parentIsGroupBox = false;
            }
            // With an image, the cross-axis size is forced to the image size on every paint. When
            // that changes the size it raises OnResize, which rebuilds the buffer.
            if (this.buttonImage != null)
            {
                if (orientation == ORIENTATIONTYPE.Horizontal)
                {
                    base.Height = buttonImage.Height;
                }
                else
                {
                    base.Width = buttonImage.Width;
                }
            }
            // loadResult selects the painting routine: PaintDevice for coredll.dll, PaintDesigned
            // for gdi32.dll.
            if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
            {
                PaintDevice();
            }
            else
            {
                PaintDesigned();
            }
        }


        /// <summary>
        /// Repaints immediately instead of waiting for a paint message. SetValueByStep and
        /// MoveToMouse call it so the button tracks the pointer during a drag. Unlike OnPaint, it
        /// does not resize the control to the button image.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Redraw()
        {
            if (this.Parent.GetType() == typeof(SmartGroupBox))
            {
                this.parentIsGroupBox = true ;
            }
            else
            {
                this.parentIsGroupBox = false;
            }

            if (this.loadResult == Licensing.LicenseGuard.LoadResult.Success)
            {
                this.PaintDevice();
            }
            else
            {
                this.PaintDesigned();
            }


        }

        /// <summary>
        /// Returns a new bitmap of the requested size holding the source region whose top-left
        /// corner is (iX, iY). The caller owns it. PaintDevice and PaintDesigned use it to take the
        /// part of the background that lies under the control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected System.Drawing.Bitmap CopyBitmap(System.Drawing.Image source, int iX, int iY, int iWidth, int iHeight)
        {
            System.Drawing.Bitmap target;
            System.Drawing.Graphics g;
            System.Drawing.Rectangle destRect;


            target = new System.Drawing.Bitmap(iWidth, iHeight);
            g = System.Drawing.Graphics.FromImage(target);
            destRect = new System.Drawing.Rectangle(0, 0, iWidth, iHeight);
            System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(iX, iY, iWidth, iHeight);
            g.DrawImage(source, destRect, srcRect, System.Drawing.GraphicsUnit.Pixel);
            g.Dispose();

            return target;
        }


        /// <summary>
        /// Builds the frame in bufferHdc. It lays down either a background region or a BackColor
        /// fill, then the bar and the button, and finally copies the buffer to the screen through
        /// screenGraphics. With coredll imports throughout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PaintDevice()
        {
            int iLeft;
            int iTop;

            if (this.backPicture != null && this.backPicture.Image != null)
            {
                // Outside a group box, the offset is the control's position relative to the
                // picture box, so a control at (50, 40) over a picture box at (10, 10) copies from
                // (40, 30).
                if (!this.parentIsGroupBox)
                {
                    iTop = this.Top - this.backPicture.Top;
                    iLeft = this.Left - this.backPicture.Left;
                }
                else if (!this.groupBoxImage)
                {
                    // In a group box without its own image, the group box's position is added so
                    // the region is read from the parent's background.
                    iTop = this.Top + this.Parent.Top;
                    iLeft = this.Left + this.Parent.Left;
                }
                else
                {
                    // In a group box with its own image, the control's own position inside the
                    // group box indexes that image directly.
                    iTop = this.Top;
                    iLeft = this.Left;
                }
                if (this.backBitmap == null)
                {
                    this.backBitmap = CopyBitmap(this.backPicture.Image, iLeft, iTop, this.Width, this.Height);
                    if (this.backGraphics != null)
                    {
                        this.backGraphics.Dispose();
                        this.backGraphics = null;
                    }
                    // Handles left over from a setter or an earlier paint are deleted before new
                    // ones replace them.
                    if (this.oldBackObject != System.IntPtr.Zero)
                    {
                        DeleteObjectCe(this.oldBackObject);
                        DeleteObjectCe(backHBitmap);
                        DeleteDCCe(backHdc);
                    }
                    backGraphics = System.Drawing.Graphics.FromImage(backBitmap);
                    backHdc = backGraphics.GetHdc();
                    backHBitmap = backBitmap.GetHbitmap();
                    oldBackObject = SelectObjectCe(backHdc, backHBitmap);
                }
                // The background region becomes the bottom layer. The bar and button are drawn
                // over it below.
                BitBltCe(bufferHdc, 0, 0, base.Width, this.Height, backHdc, 0, 0, SrcCopy);
                // The copy and its handles are released right after the blit, so every paint
                // copies the background region again from backPicture.
                backBitmap.Dispose();
                backGraphics.Dispose();
                backBitmap = null;
                backGraphics = null;
                DeleteObjectCe(this.oldBackObject);
                DeleteObjectCe(backHBitmap);
                DeleteDCCe(backHdc);
                oldBackObject = System.IntPtr.Zero;
            }
            else
            {
                // Without a background image, the whole buffer is filled with BackColor using a
                // zero-radius rectangle.
                SetPenStyle(this.BackColor, 1, bufferHdc);
                SetBrushStyle(this.BackColor, bufferHdc);
                RoundRects(bufferHdc, 0, 0, this.Width, this.Height, 0, 0);
            }

            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                // The bar takes the middle third of the height. With Height 30, it starts at row
                // 10 and is 9 pixels thick, while the button spans the full height minus one,
                // centred on row 14.
                int iBarTop = (int)((this.Height) / 3d);
                DrawBar(0, iBarTop, this.Width - 1, iBarTop - 1, this.currentValue, bufferHdc);
                DrawButton(this.currentValue, this.buttonWidth, this.Height - 1, this.Width, (this.Height - 1) / 2, bufferHdc);
            }
            else
            {
                // Vertical uses the same layout on the other axis: the bar takes the middle third
                // of the width and the button spans the width.
                int iBarLeft = (int)((this.Width) / 3d);
                DrawBar(iBarLeft, 0, iBarLeft - 1, this.Height - 1, this.currentValue, bufferHdc);
                DrawButton(this.currentValue, this.buttonWidth, this.Height - 1, this.Width - 1, (this.Width - 1) / 2, bufferHdc);
            }
            // The finished frame reaches the control in a single copy.
            this.screenGraphics.DrawImage(this.bufferBitmap, 0, 0);
        }


        /// <summary>
        /// gdi32.dll version of PaintDevice. It composes background, bar and button into bufferHdc
        /// with the same offsets and per-paint background copy.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PaintDesigned()
        {
            int iLeft = 0;
            int iTop = 0;

            if (this.backPicture != null && this.backPicture.Image != null)
            {
                if (!this.parentIsGroupBox)
                {
                    iTop = this.Top - this.backPicture.Top;
                    iLeft = this.Left - this.backPicture.Left;
                }
                else if (!this.groupBoxImage)
                {
                    iTop = this.Top + this.Parent.Top;
                    iLeft = this.Left + this.Parent.Left;
                }
                else
                {
                    iTop = this.Top;
                    iLeft = this.Left;
                }
                if (this.backBitmap == null)
                {
                    this.backBitmap = CopyBitmap(this.backPicture.Image, iLeft, iTop, this.Width, this.Height);
                    if (this.backGraphics != null)
                    {
                        this.backGraphics.Dispose();
                        this.backGraphics = null;
                    }
                    if (this.oldBackObject != System.IntPtr.Zero)
                    {
                        DeleteObjectDesktop(this.oldBackObject);
                        DeleteObjectDesktop(backHBitmap);
                        DeleteDCDesktop(backHdc);
                    }
                    backGraphics = System.Drawing.Graphics.FromImage(backBitmap);
                    backHdc = backGraphics.GetHdc();
                    backHBitmap = backBitmap.GetHbitmap();
                    oldBackObject = SelectObjectDesktop(backHdc, backHBitmap);
                }
                BitBltDesktop(bufferHdc, 0, 0, this.Width, this.Height, backHdc, 0, 0, SrcCopy);
                backBitmap.Dispose();
                backGraphics.Dispose();
                backBitmap = null;
                backGraphics = null;
                DeleteObjectDesktop(oldBackObject);
                DeleteObjectDesktop(backHBitmap);
                DeleteDCDesktop(backHdc);
                oldBackObject = System.IntPtr.Zero;
            }
            else
            {
                SetPenStyle_Designed(this.BackColor, 1, bufferHdc);
                SetBrushStyle_Designed(this.BackColor, bufferHdc);
                RoundRects_Designed(bufferHdc, 0, 0, this.Width, this.Height, 0, 0);
            }
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                int iTemp = (int)((this.Height) / 3d);
                DrawBarDesigned(0, iTemp, this.Width - 1, iTemp - 1, this.currentValue, bufferHdc);
                DrawButtonDesigned(this.currentValue, this.buttonWidth, this.Height - 1, this.Width, (this.Height - 1) / 2, bufferHdc);
            }
            else
            {
                int v = (int)((this.Width) / 3d);
                DrawBarDesigned(v, 0, v - 1, this.Height - 1, this.currentValue, bufferHdc);
                DrawButtonDesigned(this.currentValue, this.buttonWidth, this.Height - 1, this.Width - 1, (this.Width - 1) / 2, bufferHdc);
            }
        }


        /// <summary>
        /// Left empty so the base class paints no background. The paint routines cover the whole
        /// surface themselves.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Decides what a press does, in priority order: on the button it starts a drag, next to
        /// the button it takes one small step toward the press, and elsewhere it follows
        /// MoveOnClick. Vertical mode passes Y as the position along the track.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                if (IsOnButton(e.X, e.Y))
                {
                    this.isDragging = true;
                    this.buttonPosition = e.X;
                }
                else if (IsNearButton(e.X, e.Y))
                {
                    MoveStep(e.X, this.smallChange);
                }
                else
                {
                    this.isDragging = false;
                    // A drag is never started by a press away from the button.
                    switch (this.moveOnClick)
                    {
                        case SmartTrackBar.MOVECLICKTYPE.LargeStep:
                            // With largeChangeStep 0 no step is taken, but buttonPosition is still
                            // advanced below.
                            if (this.largeChangeStep != 0)
                            {
                                this.MoveLargeStep(e.X);
                            }
                            // buttonPosition moves by the large change in pixels on top of
                            // MoveStep's own adjustment. With Width 220, buttonWidth 20 and
                            // largeChange 10, that adds another 20.
                            this.buttonPosition += (int)((this.Width - this.buttonWidth) / 100d * this.largeChange);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.Click:
                            MoveToMouse(e);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.SmallStep:
                            MoveStep(e.X, this.smallChange);
                            break;
                    }
                }
            }
            else
            {
                if (IsOnButton(e.Y, e.X))
                {
                    this.isDragging = true;
                    this.buttonPosition = e.Y;
                }
                else if (IsNearButton(e.Y, e.X))
                {
                    MoveStep(e.Y, this.smallChange);
                }
                else
                {
                    this.isDragging = false;
                    switch (this.moveOnClick)
                    {
                        case SmartTrackBar.MOVECLICKTYPE.LargeStep:
                            if (this.largeChangeStep != 0)
                            {
                                this.MoveLargeStep(e.Y);
                            }
                            this.buttonPosition += (int)((this.Height - this.buttonWidth) / 100d * this.largeChange);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.Click:
                            MoveToMouse(e);
                            break;
                        case SmartTrackBar.MOVECLICKTYPE.SmallStep:
                            MoveStep(e.Y, this.smallChange);
                            break;
                    }
                }
            }
            base.OnMouseDown(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            if (this.isDragging)
            {
                MoveToMouse(e);
            }
            base.OnMouseMove(e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // Cleared on every release, which re-enables the Value setter.
            this.isDragging = false;
            base.OnMouseUp(e);
        }


        #endregion End oVerrides

        #region "Functions"

        /// <summary>
        /// A small step and a large step share MoveStep; only the amount differs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveLargeStep(int iValue)
        {
            MoveStep(iValue, this.largeChange);
        }

        /// <summary>
        /// Moves one step toward the press position and always raises ValueChanged, even when
        /// clamping leaves the value unchanged. Positions past the button's leading edge increase
        /// the value; others decrease it. Afterwards currentValue stays within 0..100 and
        /// buttonPosition within 0..Width.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveStep(int iValue, double iStep)
        {
            int iTemp;
            // At value 0 the reference point is the track start, so any press at a position above
            // 0 moves forward even if buttonOffset is stale.
            if (this.currentValue == 0.0)
            {
                iTemp = 0;
            }
            else
            {
                iTemp = this.buttonOffset;
            }

            if (iValue > iTemp)
            {
                this.currentValue += iStep;
                if (this.currentValue >= 100.0)
                {
                    this.currentValue = 100.0;
                }
                this.Invalidate();
                // buttonPosition follows in pixels. With Width 220, buttonWidth 20 and a 5 percent
                // step, it moves by 200 / 100 * 5 = 10.
                this.buttonPosition += (int)((this.Width - this.buttonWidth) / 100d * iStep);
                if (this.buttonPosition > this.Width)
                {
                    this.buttonPosition = this.Width;
                }
            }
            else
            {
                this.currentValue -= iStep;
                if (this.currentValue <= 0.0)
                {
                    this.currentValue = 0.0;
                }
                this.Invalidate();
                this.buttonPosition -= (int)((this.Width - this.buttonWidth) / 100d * iStep);
                if (this.buttonPosition < 0)
                {
                    this.buttonPosition = 0;
                }
            }
            if (this.valueChanged != null)
            {
                this.valueChanged(this, new System.EventArgs());
            }
        }


        /// <summary>
        /// Turns a pointer coordinate into a button start position. Horizontally it subtracts half
        /// the button length so the pointer aims at the button's centre, then clamps to 0..Width;
        /// with buttonWidth 20, X 5 becomes 0. Vertically it only clamps to 0..Height.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int ClampPosition(int iPos)
        {
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                iPos -= this.buttonWidth / 2;
                if (iPos > this.Width)
                {
                    return this.Width;
                }
                if (iPos < 0)
                {
                    return 0;
                }
                return iPos;
            }
            if (iPos > this.Height)
            {
                return this.Height;
            }
            if (iPos < 0)
            {
                return 0;
            }
            return iPos;
        }


        /// <summary>
        /// Sets the value to a whole number of small steps, clamped to 0..100, repaints at once and
        /// always raises ValueChanged. iStep 12 with smallChange 10 gives 120, which is clamped to
        /// 100.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetValueByStep(int iStep)
        {
            this.currentValue = this.smallChange * (double)iStep;
            if (this.currentValue <= 0.0)
            {
                this.currentValue = 0.0;
            }
            if (this.currentValue >= 100.0)
            {
                this.currentValue = 100.0;
            }
            this.Redraw();
            if (this.valueChanged != null)
            {
                this.valueChanged(this, new System.EventArgs());
            }
        }


        /// <summary>
        /// Moves the button to the pointer. With a nonzero smallChange it snaps to whole small
        /// steps through SetValueByStep. With smallChange 0 it sets the exact percentage, repaints
        /// and raises the event. Either way buttonPosition is recomputed from the final value for
        /// the next direction check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void MoveToMouse(System.Windows.Forms.MouseEventArgs e)
        {
            int newValue;
            double fValue;
            int iStep;
            if (this.orientation == ORIENTATIONTYPE.Horizontal)
            {
                if (this.smallChange != 0.0)
                {
                    newValue = ClampPosition(e.X);
                    // Converts the centred start position to a percentage of the free track. With
                    // Width 220, buttonWidth 20 and X 110, ClampPosition gives 100, so fValue =
                    // 100 / 200 * 100 = 50.
                    fValue = ((double)newValue / (double)(this.Width - this.buttonWidth)) * 100.0;
                    // Truncates to whole steps. 50 percent with smallChange 10 gives 5, and 57
                    // percent also gives 5.
                    iStep = (int)(System.Math.Abs(fValue) / this.smallChange);
                    // When the pointer is behind the last tracked position, the step count is
                    // bumped by one unless both it and the position are 0. Moving back from 60 to
                    // an fValue of 57 therefore yields 6 steps, not 5.
                    if (this.buttonPosition > newValue)
                    {
                        if ((iStep != 0) || (newValue != 0))
                        {
                            iStep++;
                        }
                    }
                    SetValueByStep(iStep);
                    // Back to pixels from the snapped value. Five steps of 10 percent on a
                    // 200-pixel track give 100.
                    this.buttonPosition = ((int)((double)(this.Width - this.buttonWidth) / 100 * (this.smallChange * iStep)));
                    if (this.buttonPosition < 0)
                    {
                        this.buttonPosition = 0;
                    }
                    if (this.buttonPosition > this.Width)
                    {
                        this.buttonPosition = this.Width;
                    }
                    return;
                }
                newValue = ClampPosition(e.X);
                // Continuous mode divides the centred start position by the free track length. X
                // 60 with Width 220 and buttonWidth 20 gives 50 / 200 * 100 = 25.
                this.currentValue = (double)newValue / (double)(this.Width - this.buttonWidth) * 100.0;
                if (this.currentValue < 0.0)
                {
                    this.currentValue = 0.0;
                }
                if (this.currentValue > 100.0)
                {
                    this.currentValue = 100.0;
                }
                this.buttonPosition = ((int)((double)(this.Width - this.buttonWidth) / 100 * this.currentValue));
            }
            else
            {
                // Same snapping as horizontal, but ClampPosition applies no centring offset and
                // the track length is Height minus buttonWidth.
                if (this.smallChange != 0.0)
                {
                    newValue = ClampPosition(e.Y);
                    fValue = ((double)newValue / (double)(this.Height - this.buttonWidth)) * 100.0;
                    iStep = (int)(System.Math.Abs(fValue) / this.smallChange);
                    if (this.buttonPosition > newValue)
                    {
                        if ((iStep != 0) || (newValue != 0))
                        {
                            iStep++;
                        }
                    }
                    SetValueByStep(iStep);
                    this.buttonPosition = ((int)((double)(this.Height - this.buttonWidth) / 100 * (this.smallChange * iStep)));
                    if (this.buttonPosition > this.Height)
                    {
                        this.buttonPosition = this.Height;
                    }
                    if (this.buttonPosition < 0)
                    {
                        this.buttonPosition = 0;
                    }
                    return;
                }
                newValue = ClampPosition(e.Y);
                this.currentValue = (double)newValue / (double)(this.Height - this.buttonWidth) * 100.0;
                if (this.currentValue < 0.0)
                {
                    this.currentValue = 0.0;
                }
                if (this.currentValue > 100.0)
                {
                    this.currentValue = 100.0;
                }
                this.buttonPosition = ((int)((double)(this.Height - this.buttonWidth) / 100 * this.currentValue));
            }

            // Only the continuous path reaches here. The snapped paths already repainted and
            // raised the event inside SetValueByStep and returned.
            this.Redraw();
            if (this.valueChanged != null)
            {
                this.valueChanged(this, new System.EventArgs());
            }
        }
        #endregion
    }
}
