/*
 * Keeps a list of strings and draws them into an off-screen bitmap, then copies that bitmap to the
 * screen. drawBackGround paints the backdrop, the separator lines and every visible row.
 * paintConrol then draws the selected row's highlight and its text in the selected color on top,
 * and copies the bitmap again. Scrolling is one vertical offset, member_tempY; adding
 * MEMBER_LIST_OFFSET to it gives member_localControlBeginY, the Y of row 0, which drags,
 * ScrollUp/ScrollDown, ClearAll and RemoveItem change before redrawing. OnResize must run before
 * any drawing, because it builds member_MyImage and doubleGraphics and measures the row height.
 * The backdrop comes from nosupport_PictureBox, which only one of the three BackPictureBox setters
 * can fill at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Licensing;
using CalnoRix.UserInterface;

namespace CalnoRix
{
    public class SmartListBox : System.Windows.Forms.Control, SuspendLayoutInitial, IImageSetter
    {
        /// <summary>
        /// Sets where a column's text sits against its ColumnOffsets entry: LEFT starts at the
        /// offset, CENTER is centred on it and RIGHT ends at it.
        /// </summary>
        public enum COLUMNALIGNS
        {
            LEFT,
            CENTER,
            RIGHT
        }

        /// <summary>
        /// AddItem appends only for BOTTOMADD; TOPADD and any other value, including the unnamed
        /// default 0, insert at index 0.
        /// </summary>
        public enum ITEMADDORDERS
        {
            TOPADD = 1,
            BOTTOMADD = 2
        }

        /// <summary>
        /// None draws no lines. FixedSingle draws one line in the top color. Fixed3D draws a pair
        /// of lines one pixel apart in the top and bottom colors, and it moves the highlight 2
        /// pixels down instead of 1.
        /// </summary>
        public enum SEPARATIONLINETYPES
        {
            None,
            FixedSingle,
            Fixed3D
        }

        #region Fields

        /// <summary>
        /// Rows of the list, read from index member_listIndex onward; Items hands out this same
        /// list.
        /// </summary>
        private List<string> array_contents;
        /// <summary>
        /// Target of all row drawing: a graphics over member_MyImage when doubleSurface is FULL,
        /// otherwise the control itself; OnResize rebuilds it.
        /// </summary>
        private Graphics doubleGraphics;
        /// <summary>
        /// Receives a copy of member_MyImage at position 0,0 after each buffered draw.
        /// </summary>
        private Graphics screenGraphics;
        private Bitmap member_MyImage;
        /// <summary>
        /// Added to a row's position to get its index in array_contents; ClearAll and an emptying
        /// RemoveItem reset it to 0.
        /// </summary>
        private int member_listIndex;
        /// <summary>
        /// Number of whole rows that fit below the list offset, recomputed by resizingAction.
        /// </summary>
        private int member_viewMaxCount;
        /// <summary>
        /// Row count taken at the start of each drawBackGround; OnMouseUp hit-tests against it.
        /// </summary>
        private int member_itemCount;
        /// <summary>
        /// Vertical padding per row. Row pitch is MEMBER_GAP + member_maxFontHeight, and text sits
        /// MEMBER_GAP / 2 below the row top.
        /// </summary>
        private int MEMBER_GAP;
        private int MEMBER_ITEM_OFFSETX;
        /// <summary>
        /// Y of row 0 in control coordinates; wherever it is set, it equals member_tempY +
        /// MEMBER_LIST_OFFSET.
        /// </summary>
        private int member_localControlBeginY;
        private int MEMBER_LIST_OFFSET;
        private int member_maxFontHeight;
        /// <summary>
        /// -1 means no selection; otherwise a row position counted from member_listIndex.
        /// </summary>
        private int member_selectedIndex;
        private Color selectedColor;
        private Color penSelectTextColor;
        private Color penTextColor;
        private bool member_selectedIsFill;
        private Color penTopSeparationColor;
        private Color penBottomSeparationColor;
        private bool member_isLineByTop;
        private bool member_isLineByBottom;
        private Pen penSeparationTopPen;
        private Pen penSeparaltionBottomPen;
        private Pen penDefaultLine;
        private int member_findIndex;
        /// <summary>
        /// Index of the first row whose top is at or below MEMBER_LIST_OFFSET, set during
        /// drawBackGround; -1 after ClearAll or RemoveItem until the next draw.
        /// </summary>
        private int member_viewCount;
        private int member_viewRemainCount;
        private PictureBox nosupport_PictureBox;
        private SEPARATIONLINETYPES separationLineType;
        private ITEMADDORDERS ItemAddOrderMember;
        /// <summary>
        /// Vertical travel in pixels that a drag must exceed before one scroll step happens.
        /// </summary>
        private int iMoveDistance;
        /// <summary>
        /// Pixels that each qualifying mouse move scrolls the list.
        /// </summary>
        private int step;
        /// <summary>
        /// Scroll offset: 0 at the top and negative once the content has moved up.
        /// </summary>
        private int member_tempY;
        /// <summary>
        /// OnMouseDown fills startPnt and endPnt on alternate presses; OnDoubleClick compares them.
        /// </summary>
        private Point startPnt;
        private Point endPnt;
        private bool isMyPictureParent;
        /// <summary>
        /// X offset of each column from the row's X; null draws every row as one string.
        /// </summary>
        private int[] array_columnOffset;
        /// <summary>
        /// One-element delimiter array passed to Split; ColumnDelimiter reads and writes element 0.
        /// </summary>
        private char[] arrayEmpty;
        private COLUMNALIGNS member_columnAlign;
        /// <summary>
        /// FULL turns on bitmap buffering, drag scrolling and tap selection; any other value makes
        /// drawBackGround swap in fixed rows and draw straight to the control.
        /// </summary>
        private LicenseGuard.LoadResult doubleSurface;
        private bool isInitVisible;
        private bool isNoSupport;
        private bool isNoSupportDialog;
        private SmartInnerForm mySmartInnerForm;
        private bool isGroupBoxSet;
        private bool isNoSupportControl;
        private SmartGroupBox mySmartGroupBox;
        /// <summary>
        /// Flips on every press, so presses alternate between filling startPnt and endPnt.
        /// </summary>
        private bool isMouseDown;
        private bool isMouseTracking;
        private bool isMouseMoved;
        /// <summary>
        /// Y where the current drag was last measured; reset on each press and after each scroll
        /// step.
        /// </summary>
        private int selectedIndexionY;
        private Point Offset;
        private bool isLocationOffset;
        private bool isDebugging;
        /// <summary>
        /// Overlay drawn unscaled at 0,0 above the backdrop and below the rows.
        /// </summary>
        private Image member_BackImage;

        #endregion

        #region Events

        /// <summary>
        /// Raised with a null sender at the end of every drawBackGround.
        /// </summary>
        public event EventHandler OnUpdateEvent;
        /// <summary>
        /// Raised only when a tap in OnMouseUp selects a different row, not by the SelectItemIndex
        /// setter.
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (doubleGraphics != null) doubleGraphics.Dispose();
                if (member_MyImage != null) member_MyImage.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// 현재 콘트롤에 적용되어있는 다른 CalnoRix 프로젝트의 콘트롤을 NoSupport 처리 시킨 콘트롤.
        /// </summary>
        public bool InitVisible { get { return isInitVisible; } set { isInitVisible = value; } }

        /// <summary>
        /// SmartX에서 자동지원하지 지원하지 않는 O/S에서 사용시 해당 속성으로 컨트롤에 적용되는 이미지를 Setting합니다.
        /// </summary>
        public PictureBox BackPictureBox
        {
            get
            {
                return nosupport_PictureBox;
            }
            // Ignored while a SmartInnerForm or SmartGroupBox backdrop is active. A non-null value
            // sets isNoSupport, which then blocks the other two setters.
            set
            {
                if (isNoSupportDialog)
                {
                    return;
                }
                if (isGroupBoxSet)
                {
                    return;
                }
                if (value != null)
                {
                    isNoSupport = true;
                }
                else
                {
                    isNoSupport = false;
                }
                nosupport_PictureBox = value;
                Invalidate();
            }
        }

        public SmartInnerForm BackPictureBox1
        {
            // Ignored while BackPictureBox or a group box is in use. A non-null form turns on
            // dialog mode and copies its BackImage into a PictureBox created on demand; null drops
            // the PictureBox and leaves dialog mode.
            set
            {
                if (isNoSupport)
                {
                    return;
                }
                if (isGroupBoxSet)
                {
                    return;
                }
                mySmartInnerForm = value;
                // Any exception in this block is caught and discarded, so this setter does not
                // throw from it.
                try
                {
                    if (nosupport_PictureBox == null)
                    {
                        nosupport_PictureBox = new PictureBox();
                    }
                    if (mySmartInnerForm != null)
                    {
                        isNoSupportDialog = true;
                        // A form without a BackImage still turns on dialog mode but leaves the
                        // PictureBox empty, so drawBackGround clears to BackColor instead.
                        if (mySmartInnerForm.BackImage != null)
                        {
                            nosupport_PictureBox.Image = mySmartInnerForm.BackImage;
                            Invalidate();
                        }
                    }
                    else
                    {
                        nosupport_PictureBox = null;
                        isNoSupportDialog = false;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
            get
            {
                return mySmartInnerForm;
            }
        }
        public SmartGroupBox BackPictureBox2
        {
            get
            {
                return mySmartGroupBox;
            }
            // Mirrors BackPictureBox1 for group boxes. isNoSupportControl records whether the box
            // had an image, and drawBackGround uses it to choose how to offset the backdrop.
            set
            {
                if (isNoSupport)
                {
                    return;
                }
                if (isNoSupportDialog)
                {
                    return;
                }
                mySmartGroupBox = value;
                try
                {
                    if (nosupport_PictureBox == null)
                    {
                        nosupport_PictureBox = new PictureBox();
                    }
                    if (mySmartGroupBox != null)
                    {
                        isGroupBoxSet = true;
                        if (mySmartGroupBox.Image != null)
                        {
                            isNoSupportControl = true;
                            nosupport_PictureBox.Image = mySmartGroupBox.Image;
                            Invalidate();
                        }
                        else
                        {
                            isNoSupportControl = false;
                        }
                    }
                    else
                    {
                        nosupport_PictureBox = null;
                        isGroupBoxSet = false;
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Has an effect only while a group box is set: it swaps the backdrop image and makes
        /// drawBackGround offset it by the control's own Top and Left. It does not repaint.
        /// </summary>
        public void UserNotSupported_SetImage(System.Drawing.Image img)
        {
            if (isGroupBoxSet)
            {
                nosupport_PictureBox.Image = img;
                isNoSupportControl = true;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Parent must be set before painting, because its exact type is read here; a class derived
        /// from SmartGroupBox does not count as a match.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (typeof(SmartGroupBox) == base.Parent.GetType())
            {
                isMyPictureParent = true;
            }
            else
            {
                isMyPictureParent = false;
            }

            // The full redraw comes first, so the highlight drawn next stays on top of the row it
            // covers.
            drawBackGround();
            paintConrol();
        }

        /// <summary>
        /// Left empty so the control is never erased before painting; drawBackGround covers every
        /// pixel with the backdrop image or BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 그리지 않도록.
        }

        /// <summary>
        /// When doubleSurface is FULL, this makes a new bitmap the size of the control. The old
        /// graphics is always disposed; a new one is made over the bitmap, or over the control when
        /// not FULL.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            Bitmap oldImage = null;
            if (doubleSurface == LicenseGuard.LoadResult.FULL)
            {
                oldImage = member_MyImage;
                member_MyImage = new Bitmap(this.Width, this.Height);
            }
            if (doubleGraphics != null)
            {
                doubleGraphics.Dispose();
                doubleGraphics = null;
            }
            if (oldImage != null)
                oldImage.Dispose();

            if (doubleSurface == LicenseGuard.LoadResult.FULL) // Draw All.
            {
                doubleGraphics = Graphics.FromImage(member_MyImage);
                // Must follow the graphics creation, because resizingAction measures text with
                // doubleGraphics.
                resizingAction();
            }
            else
            {
                doubleGraphics = this.CreateGraphics();
            }
        }

        /// <summary>
        /// A tap with no drag selects the first row whose bottom edge lies below the tap. Example:
        /// with gap 10, font height 16 and list top 0, a tap at Y 60 tests bottoms 26, 52 and 78,
        /// so row 2 is selected.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            int j = 0;
            if (doubleSurface == LicenseGuard.LoadResult.FULL)
            {
                if (isMouseMoved == false)
                {
                    for (int i = 1; i < member_itemCount + 1; i++)
                    {
                        j = (MEMBER_GAP + member_maxFontHeight) * i + member_localControlBeginY;
                        if (e.Y < j)
                        {
                            if (member_selectedIndex != i - 1)
                            {
                                member_selectedIndex = i - 1;
                                drawBackGround();
                                paintConrol();
                                if (SelectedIndexChanged != null)
                                {
                                    SelectedIndexChanged(this, EventArgs.Empty);
                                }
                            }
                            // Returns early, so a tap on the already selected row keeps it
                            // selected and raises no event.
                            isMouseTracking = false;
                            base.OnMouseUp(e);
                            return;
                        }
                    }
                }
                // Reached after a drag or a tap below the last row: the selection is cleared
                // without a repaint here.
                member_selectedIndex = -1;
                isMouseTracking = false;
            }
            base.OnMouseUp(e);
        }

        SolidBrush solidForeBrush;
        /// <summary>
        /// Passes the double-click on only if the last two presses landed within 10 pixels of each
        /// other on both axes.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (Math.Abs(startPnt.X - endPnt.X) < 10 && Math.Abs(startPnt.Y - endPnt.Y) < 10)
            {
                base.OnDoubleClick(e);
            }
        }
        /// <summary>
        /// Each press starts a new drag reference and clears the moved flag, so OnMouseUp treats it
        /// as a tap unless OnMouseMove scrolls.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            selectedIndexionY = e.Y;
            isMouseTracking = true;
            isMouseMoved = false;
            if (isMouseDown == false)
            {
                isMouseDown = true;
                startPnt.X = e.X;
                startPnt.Y = e.Y;
            }
            else
            {
                isMouseDown = false;
                endPnt.X = e.X;
                endPnt.Y = e.Y;
            }
        }
        /// <summary>
        /// Each move whose travel exceeds iMoveDistance scrolls by step. Moving up scrolls the
        /// content up, but only while the list's bottom is at or below Height - 4. Moving down
        /// scrolls back while member_tempY is negative and otherwise pins it at 0. Example: with a
        /// threshold of 5 and a reference at Y 100, a move to 103 is ignored and a move to 90
        /// scrolls.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (doubleSurface != LicenseGuard.LoadResult.FULL)
            {
                return;
            }

            if (isMouseTracking == false || Math.Abs(selectedIndexionY - e.Y) <= iMoveDistance)
            {
                return;
            }
            isMouseMoved = true;

            if (selectedIndexionY - e.Y >= 0)
            {
                int i = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * array_contents.Count;
                if (i >= Height - 4)
                {

                    member_tempY -= step;
                    member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                    drawBackGround();
                    paintConrol();
                }
                else
                {
                    // Leaves early without resetting selectedIndexionY, so a short list keeps the
                    // original drag reference.
                    return;
                }
            }
            else
            {
                if (member_tempY < 0)
                {
                    member_tempY += step;
                    member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                    drawBackGround();
                    paintConrol();
                }
                else
                {
                    member_tempY = 0;
                    member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                    drawBackGround();
                    paintConrol();
                }
            }
            // A new reference means the next step needs another full threshold of travel.
            selectedIndexionY = e.Y;
        }
        #region Properties談

        /// <summary>
        /// 마우스 이벤트를 마우스가 얼마나 이동해야 방생시킬지 결정하는 속성.
        /// </summary>
        public int MouseMoveEventSpace
        {
            get { return iMoveDistance; }
            set { iMoveDistance = value; }
        }

        /// <summary>
        /// 화면을 움직일 단위 설정.
        /// </summary>
        public int MouseMoveSpace
        {
            get { return step; }
            set { step = value; }
        }

        #endregion
        #region Privates
        private void resizingAction()
        {
            // The height of "1" in the current font is used as the height of every row. Example:
            // Height 200, list offset 4, font height 16 and gap 10 give 196 / 26 = 7 rows that
            // fit.
            member_maxFontHeight = (int)doubleGraphics.MeasureString("1", Font).Height;
            member_viewMaxCount = (Height - MEMBER_LIST_OFFSET) / (member_maxFontHeight + MEMBER_GAP);
        }

        private void paintConrol()
        {
            // With no selection there is nothing to highlight and nothing is copied to the screen.
            if (member_selectedIndex == -1)
            {
                return;
            }

            int iItemX = -1;
            int iItemY = -1;
            int i1ItemWidth = -1;
            int i1ItemHeight = -1;
            iItemX = MEMBER_ITEM_OFFSETX;
            if (separationLineType == SEPARATIONLINETYPES.Fixed3D)
            {
                // The highlight starts 1 pixel, or 2 for Fixed3D, below the row top so it sits
                // under the separator. Example: list top 4, pitch 26 and row 2 give Y 57 and
                // height 25 for FixedSingle.
                iItemY = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * member_selectedIndex + 2;
                i1ItemHeight = member_maxFontHeight + MEMBER_GAP - 2;
            }
            else
            {
                iItemY = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * member_selectedIndex + 1;
                i1ItemHeight = member_maxFontHeight + MEMBER_GAP - 1;
            }

            i1ItemWidth = Width - MEMBER_ITEM_OFFSETX * 2;
            if (member_selectedIsFill == true)
            {
                using (SolidBrush selBrush = new SolidBrush(selectedColor))
                    doubleGraphics.FillRectangle(selBrush, (int)iItemX, (int)iItemY, i1ItemWidth, i1ItemHeight);
            }
            else
            {
                // In outline mode the frame is moved 3 pixels in and made 7 pixels narrower than
                // the filled bar.
                using (Pen selPen = new Pen(selectedColor))
                    doubleGraphics.DrawRectangle(selPen, iItemX + 3, iItemY, i1ItemWidth - 7, i1ItemHeight);
            }

            // The text Y is taken from the bare row top so the selected text lands where
            // drawBackGround drew it, only in the selected color.
            iItemY = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * member_selectedIndex;
            int iItemStringY = iItemY + MEMBER_GAP / 2;

            using (SolidBrush selFontBrush = new SolidBrush(penSelectTextColor))
            {
                if (array_columnOffset == null)
                {
                    doubleGraphics.DrawString(array_contents[member_listIndex + member_selectedIndex], Font, selFontBrush, iItemX, iItemStringY);
                }
                else
                {
                    String strItem = array_contents[member_listIndex + member_selectedIndex];
                    DrawMultiColumnString(strItem, (int)iItemX, iItemStringY, selFontBrush);
                }
            }
            screenGraphics.DrawImage(member_MyImage, 0, 0);
        }

        public SmartListBox.ITEMADDORDERS ItemAddOrder
        {
            get
            {
                return ItemAddOrderMember;
            }
            set
            {
                ItemAddOrderMember = value;
            }
        }
        #endregion

        /// <summary>
        /// ListBox에 Item을 추가 합니다.
        /// </summary>
        /// <param name="strItem">추가할 Item</param>
        public void AddItem(String strItem)
        {
            AddItem(strItem, true);
        }
        /// <summary>
        /// ListBox에 Item을 추가 합니다.
        /// </summary>
        /// <param name="strItem">추가할 Item</param>
        /// <param name="bUpdateFlag">Update를 즉시 시킬지 결정.</param>
        public void AddItem(String strItem, bool bUpdateFlag)
        {
            if (ItemAddOrderMember == SmartListBox.ITEMADDORDERS.BOTTOMADD)
            {
                array_contents.Add(strItem);
            }
            else
            {
                array_contents.Insert(0, strItem);
            }
            // Passing false lets callers add many rows and draw once; even when true, only the
            // rows are redrawn, not the highlight.
            if (bUpdateFlag)
            {
                drawBackGround();
            }
        }

        /// <summary>
        /// ListBox의 Item을 모두 삭제합니다.
        /// </summary>
        public void ClearAll()
        {
            // Returns the list to its empty, scrolled-to-top state with no selection;
            // ViewStartItemIndex reads -1 until the next draw.
            array_contents.Clear();
            member_listIndex = 0;
            member_viewMaxCount = 0;
            member_itemCount = 0;
            member_viewRemainCount = 0;
            member_selectedIndex = -1;
            member_findIndex = -1;
            member_viewCount = -1;
            member_tempY = 0;
            isMouseDown = false;
            member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
            drawBackGround();
        }

        /// <summary>
        /// ListBox Item중 iItemIndex 삭제합니다.
        /// </summary>
        /// <param name="iItemIndex"></param>
        public void RemoveItem(int iItemIndex)
        {
            // An index at or past Count is ignored without effect.
            if (array_contents.Count > iItemIndex && array_contents.Count != 0)
            {
                array_contents.RemoveAt(iItemIndex);
                // Any removal scrolls back to the top and clears the selection, whichever row was
                // removed.
                member_tempY = 0;
                if (array_contents.Count == 0)
                {
                    member_listIndex = 0;
                    member_viewMaxCount = 0;
                    member_itemCount = 0;
                    member_viewRemainCount = 0;
                    member_tempY = 0;
                    isMouseDown = false;
                    member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                }
                member_selectedIndex = -1;
                member_findIndex = -1;
                member_viewCount = -1;
                drawBackGround();
            }
        }

        /// <summary>
        /// ListBox의 현재 Item 장을 가져옵니다.
        /// </summary>
        public List<String> Items
        {
            // Returns the live list: changes made through it show only at the next redraw, which
            // it does not start.
            get { return array_contents; }
        }
        /// <summary>
        /// ListBox에 동록된 Item을 수정합니다.
        /// </summary>
        /// <param name="iItemIndex">Item Index</param>
        /// <param name="strNewValue">변경할 Item String</param>
        public void ModifyItem(int iItemIndex, String strNewValue)
        {
            // Uses the same bounds check as RemoveItem and redraws rows only, without the
            // highlight.
            if (array_contents.Count > iItemIndex && array_contents.Count != 0)
            {
                array_contents[iItemIndex] = strNewValue;
                drawBackGround();
            }
        }


        public int ItemCount
        {
            get { return array_contents.Count; }
        }
        public int ItemOffsetGap
        {
            get { return MEMBER_GAP; }
            // Invalidate leads to OnPaint, which re-measures rows and redraws with the new gap.
            set { MEMBER_GAP = value; Invalidate(); }
        }

        public int ItemOffsetX
        {
            get { return MEMBER_ITEM_OFFSETX; }
            set { MEMBER_ITEM_OFFSETX = value; Invalidate(); }
        }

        public int ItemOffsetY
        {
            get { return MEMBER_LIST_OFFSET; }
            set
            {
                // Keeps the current scroll offset and moves row 0 by the new list offset.
                MEMBER_LIST_OFFSET = value;
                member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                Invalidate();
            }
        }

        public SmartListBox.SEPARATIONLINETYPES SeparationLineStyle
        {
            get { return separationLineType; }
            set { separationLineType = value; Invalidate(); }
        }

        /// <summary>
        /// Used only by paintConrol, and takes effect at the next highlight draw since it does not
        /// repaint.
        /// </summary>
        public Color SelectFontColor
        {
            get { return penSelectTextColor; }
            set { penSelectTextColor = value; }
        }

        public Color FontColor
        {
            get { return penTextColor; }
            set
            {
                penTextColor = value;
                // Also updates the shared brush that drawBackGround uses for unselected rows.
                solidForeBrush.Color = value;
                Invalidate();
            }
        }

        public Color SelectColor
        {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        public bool SelectFilled
        {
            get { return member_selectedIsFill; }
            set { member_selectedIsFill = value; }
        }

        public Color SeparationlineColor1
        {
            get { return penTopSeparationColor; }
            set
            {
                penTopSeparationColor = value;
                // This pen draws the single lines, the upper line of each 3D pair and the top of
                // the closing line.
                penSeparationTopPen.Color = penTopSeparationColor;
                Invalidate();
            }
        }

        public Color SeparationlineColor2
        {
            get { return penBottomSeparationColor; }
            set
            {
                penBottomSeparationColor = value;
                penSeparaltionBottomPen.Color = penBottomSeparationColor;
                Invalidate();
            }
        }

        public Color OutLineColor
        {
            get { return penDefaultLine.Color; }
            set
            {
                // The pen draws only the frame that SetOutLine enables.
                penDefaultLine.Color = value;
                Invalidate();
            }
        }

        public bool SeparationlineVisibleTop
        {
            get { return member_isLineByTop; }
            set { member_isLineByTop = value; Invalidate(); }
        }

        public bool SeparationlineVisibleBottom
        {
            get { return member_isLineByBottom; }
            set { member_isLineByBottom = value; Invalidate(); }
        }

        /// <summary>
        /// 선택한 Item Index를 가져오거나 설정함.
        /// </summary>
        public int SelectItemIndex
        {
            get
            {
                // Converts the relative selection to an index in the list, or returns -1 when
                // nothing is selected.
                if (member_selectedIndex == -1)
                    member_findIndex = member_selectedIndex;
                else
                    member_findIndex = member_listIndex + member_selectedIndex;
                return member_findIndex;
            }
            set
            {
                // Values at or past Count are rejected; -1 clears the selection only when the list
                // has rows.
                if (array_contents == null)
                    return;
                if (array_contents.Count <= value)
                    return;
                if (value == -1 && array_contents.Count == 0)
                    return;

                member_findIndex = value;
                // The value is also stored as the relative row position, and no
                // SelectedIndexChanged is raised.
                member_selectedIndex = value;

                drawBackGround();
                paintConrol();
            }
        }
        /// <summary>
        /// 현재 View화면의 첫번째 아이템의 Index를 구함.
        /// </summary>
        public int ViewStartItemIndex
        {
            // Holds the value set during the last drawBackGround.
            get { return member_viewCount; }
        }

        /// <summary>
        /// Rows after the last fully visible one. Example: 20 rows, first visible row 3 and 7 rows
        /// fitting gives 10; a list shorter than the view, or a negative result, gives 0.
        /// </summary>
        public int ViewRemainCount
        {
            get
            {
                int iResult;
                if (array_contents.Count != 0)
                {
                    if (array_contents.Count < member_viewMaxCount)
                        iResult = 0;
                    else
                        iResult = array_contents.Count - (member_viewCount + member_viewMaxCount);

                    if (iResult < 0)
                        iResult = 0;
                    member_viewRemainCount = iResult;
                }
                else
                {
                    member_viewRemainCount = 0;
                }

                return member_viewRemainCount;
            }
        }


        #region ItemDoubleBuffer로 그리기.
        private void drawBackGround()
        {
            int iBeginY;
            int iBeginX;
            int iX;
            int iY;
            bool isLastDrawing = false;
            int iHalfSize = 0;
            int i = 0;
            int iEndX = 0;

            // Without a FULL result, the content is replaced by ten fixed rows before every draw.
            if (doubleSurface != LicenseGuard.LoadResult.FULL)
            {
                array_contents.Clear();
                for (i = 0; i < 10; i++)
                {
                    array_contents.Add(" SmartListBox ");
                }
            }

            isLastDrawing = false;
            // Row metrics are re-measured on every draw, so font changes take effect without a
            // resize.
            resizingAction();
            member_itemCount = array_contents.Count;
            iBeginX = MEMBER_ITEM_OFFSETX;
            iHalfSize = MEMBER_GAP / 2;

            // Draws the whole backdrop image shifted back by the control's position, so the part
            // of the image behind the control lines up. Example: control at Top 50, Left 10 and
            // picture at Top 20, Left 0 draw the image at (-10, -30).
            if (nosupport_PictureBox != null && nosupport_PictureBox.Image != null)
            {
                // A parent that is not a SmartGroupBox is offset from the picture box; a group box
                // without its own image adds the parent's position; otherwise the control's own
                // Top and Left are used.
                if (isMyPictureParent == false)
                {
                    iY = this.Top - nosupport_PictureBox.Top;
                    iX = this.Left - nosupport_PictureBox.Left;
                }
                else if (isNoSupportControl == false)
                {
                    iY = Top + Parent.Top;
                    iX = Left + Parent.Left;
                }
                else
                {
                    iY = Top;
                    iX = Left;
                }

                if (isLocationOffset)
                {
                    iX += Offset.X;
                    iY += Offset.Y;
                }
                Rectangle srcRect = new Rectangle(0, 0, nosupport_PictureBox.Image.Width, nosupport_PictureBox.Image.Height);
                Rectangle destRect = new Rectangle(-iX, -iY, nosupport_PictureBox.Image.Width, nosupport_PictureBox.Image.Height);
                doubleGraphics.DrawImage(nosupport_PictureBox.Image, destRect, srcRect, GraphicsUnit.Pixel);
            }
            else
            {
                doubleGraphics.Clear(BackColor);
            }

            if (member_BackImage != null)
            {
                doubleGraphics.DrawImage(member_BackImage, 0, 0);
            }

            // Item Value을 그림.
            for (i = 0; i < member_itemCount; i++)
            {
                // Rows more than 100 pixels above the top are skipped without being drawn.
                iBeginY = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * i;
                if (iBeginY < -100)
                {
                    continue;
                }
                // 보여지는 리스트중 View할 Item Index.
                if (isLastDrawing == false && iBeginY >= MEMBER_LIST_OFFSET)
                {
                    isLastDrawing = true;
                    member_viewCount = i + member_listIndex;
                }
                // Stops after the first row whose top passes the bottom edge; the row that
                // straddles the edge is still drawn and clipped.
                if (iBeginY > Height)
                {
                    break;
                }
                /* 텍스트 Y Pos */
                iY = iBeginY + iHalfSize;
                // Equals Width - MEMBER_ITEM_OFFSETX - 1. Example: Width 200 and offset 5 give a
                // line from X 5 to 194.
                iEndX = iBeginX + (Width - MEMBER_ITEM_OFFSETX * 2 - 1);

                if (separationLineType == SEPARATIONLINETYPES.FixedSingle)
                {
                    // A line above row 0 needs SeparationlineVisibleTop; every other row's top
                    // line also closes the row above it.
                    if (member_isLineByTop && i == 0)
                    {
                        doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY, iEndX, iBeginY);
                    }
                    else if (i != 0)
                    {
                        doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY, iEndX, iBeginY);
                    }

                    // Only the last row can get a closing line under it.
                    if (i == member_itemCount - 1)
                    {
                        if (member_isLineByBottom)
                        {
                            doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY + MEMBER_GAP + member_maxFontHeight, iEndX, iBeginY + MEMBER_GAP + member_maxFontHeight);
                        }
                    }
                }
                else if (separationLineType == SEPARATIONLINETYPES.Fixed3D)
                {
                    // && binds tighter than ||, so this reads (top visible and row 0) or any row
                    // after 0.
                    if (member_isLineByTop && i == 0 || i != 0)
                    {
                        doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY, iEndX, iBeginY);
                        doubleGraphics.DrawLine(penSeparaltionBottomPen, iBeginX, iBeginY + 1, iEndX, iBeginY + 1);
                    }
                    if (i == member_itemCount - 1)
                    {
                        if (member_isLineByBottom)
                        {
                            doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY + MEMBER_GAP + member_maxFontHeight, iEndX, iBeginY + MEMBER_GAP + member_maxFontHeight);
                            doubleGraphics.DrawLine(penSeparaltionBottomPen, iBeginX, iBeginY + MEMBER_GAP + member_maxFontHeight + 1, iEndX, iBeginY + MEMBER_GAP + member_maxFontHeight + 1);
                        }
                        else if (Height > iBeginY + MEMBER_GAP + member_maxFontHeight + 1)
                        {
                            doubleGraphics.DrawLine(penSeparationTopPen, iBeginX, iBeginY + MEMBER_GAP + member_maxFontHeight, iEndX, iBeginY + MEMBER_GAP + member_maxFontHeight);
                            doubleGraphics.DrawLine(penSeparaltionBottomPen, iBeginX, iBeginY + MEMBER_GAP + member_maxFontHeight + 1, iEndX, iBeginY + MEMBER_GAP + member_maxFontHeight + 1);
                        }
                    }
                }

                if (array_columnOffset == null)
                {
                    doubleGraphics.DrawString(array_contents[i + member_listIndex], Font, solidForeBrush, iBeginX, iY);
                }
                else
                {
                    DrawMultiColumnString(array_contents[i + member_listIndex], iBeginX, iY, solidForeBrush);
                }
            }

            // The debug frame is drawn only when no backdrop image is shown.
            if (nosupport_PictureBox == null || nosupport_PictureBox.Image == null)
            {
                if (isDebugging == true)
                {
                    doubleGraphics.DrawRectangle(penDefaultLine, new Rectangle(0, 0, Width - 1, Height - 1));
                }
            }

            // Copies to the screen only in buffered mode; otherwise the drawing already went
            // straight to the control.
            if (doubleSurface == LicenseGuard.LoadResult.FULL)
            {
                screenGraphics.DrawImage(member_MyImage, 0, 0);
            }
            if (OnUpdateEvent != null)
            {
                OnUpdateEvent(null, new EventArgs());
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Moves the content down only while it is scrolled; it always re-applies the list offset
        /// and redraws.
        /// </summary>
        public void ScrollUp(int iStep)
        {
            if (member_tempY < 0)
            {
                member_tempY = member_tempY + iStep;
            }
            member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
            drawBackGround();
            paintConrol();
        }

        public void ScrollUp()
        {
            // The default step is one row pitch, the font height plus the gap.
            int iGab = MEMBER_GAP + member_maxFontHeight;
            ScrollUp(iGab);
        }

        /// <summary>
        /// Scrolls only while the list's bottom is at or below Height - 4. Example: 10 rows with
        /// pitch 26 from Y 4 end at 264, so a 200-pixel control scrolls.
        /// </summary>
        public void ScrollDown(int iStep)
        {
            int iHeight;
            iHeight = member_localControlBeginY + (MEMBER_GAP + member_maxFontHeight) * array_contents.Count;
            if (iHeight >= Height - 4)
            {
                member_tempY = member_tempY - iStep;
                member_localControlBeginY = member_tempY + MEMBER_LIST_OFFSET;
                drawBackGround();
                paintConrol();
            }
        }

        public void ScrollDown()
        {
            int iGab = MEMBER_GAP + member_maxFontHeight;
            ScrollDown(iGab);
        }

        public int[] ColumnOffsets
        {
            // Each entry is a column's X offset from the row start, and it needs as many entries
            // as the most columns in any row. Setting it does not repaint.
            get { return array_columnOffset; }
            set { array_columnOffset = value; }
        }

        public char ColumnDelimiter
        {
            get { return arrayEmpty[0]; }
            // Changes the separator used by every later Split.
            set { arrayEmpty[0] = value; }
        }

        public COLUMNALIGNS ColumnAlign
        {
            get { return member_columnAlign; }
            set { member_columnAlign = value; }
        }

        /// <summary>
        /// A row with no delimiter is drawn plain at the row X, ignoring offsets. Otherwise each
        /// part is drawn at row X plus its offset, minus an alignment shift. Example: offset 80 and
        /// a CENTER part 30 pixels wide give row X + 65.
        /// </summary>
        private void DrawMultiColumnString(String strItem, int iBeginX, int iBeginY, SolidBrush solidFontBrush)
        {
            String[] arrayData;
            arrayData = strItem.Split(arrayEmpty);
            if (arrayData.Length <= 1)
            {
                doubleGraphics.DrawString(arrayData[0], Font, solidFontBrush, iBeginX, iBeginY);
                return;
            }

            int iAlignedValue = 0;
            String strDrawItem;

            for (int i = 0; i < arrayData.Length; i++)
            {
                strDrawItem = arrayData[i];
                SizeF fSieze = doubleGraphics.MeasureString(strDrawItem, Font);
                switch (member_columnAlign)
                {
                    case COLUMNALIGNS.RIGHT:
                        iAlignedValue = (int)fSieze.Width;
                        break;
                    case COLUMNALIGNS.LEFT:
                        iAlignedValue = 0;
                        break;
                    case COLUMNALIGNS.CENTER:
                        iAlignedValue = (int)fSieze.Width / 2;
                        break;
                }
                doubleGraphics.DrawString(arrayData[i], Font, solidFontBrush, (int)iBeginX + array_columnOffset[i] - iAlignedValue, iBeginY);
            }
        }

        #region Devekoper



        /// <summary>
        /// The offset is added to the backdrop position on every draw; nothing here switches it off
        /// again.
        /// </summary>
        public void SetLocationOffset(Point offset)
        {
            isLocationOffset = true;
            Offset = offset;
        }
        /// <summary>
        /// Turns on a 1-pixel frame in OutLineColor, shown only without a backdrop image, at the
        /// next draw.
        /// </summary>
        public void SetOutLine(bool bOutline)
        {
            isDebugging = bOutline;
        }

        /// <summary>
        /// Takes effect at the next draw; nothing is repainted here.
        /// </summary>
        public void SetBackImage(Image img)
        {
            member_BackImage = img;
        }

        #endregion
    }
}
