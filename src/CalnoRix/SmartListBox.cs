/*
 * Draws a list of strings into an off-screen bitmap and copies the result onto the control. Touch
 * drags move a vertical pixel offset rather than an item index. OnResize builds the back buffer
 * and row height; refresh repaints background, separators and every row; DrawSelection then draws
 * the selected row over that and copies the buffer again, so the two always run as a pair after a
 * state change. Mouse down, move and up share the touch flags and the last Y to tell a drag from a
 * tap, and a tap's Y is mapped to a row index. When the license extraction result is not Success,
 * refresh replaces the items with ten placeholder rows and does not copy the buffer to the screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LicenseGuard;
using Licensing;


namespace CalnoRix
{
	public class SmartListBox : System.Windows.Forms.Control, SuspendLayoutInitial, App.Imaging.IUserImageSetter
	{
        /// <summary>
        /// FixedSingle draws one line per row boundary in colour 1; Fixed3D adds a second line one
        /// pixel lower in colour 2, and DrawSelection insets its highlight by 2 pixels instead of 1
        /// so that pair stays visible.
        /// </summary>
        public enum SEPARATIONLINETYPES
		{
			None = 0,
			FixedSingle = 1,
			Fixed3D = 2,						// 3D
		};

		/// <summary>
		/// Read only by AddItem: BOTTOMADD appends, anything else inserts at index 0.
		/// </summary>
		public enum ITEMADDORDERS				// Add order
		{
			TOPADD = 1,							// Top
			BOTTOMADD = 2,						// Bottom 
		}

		/// <summary>
		/// Chooses how DrawColumns places each token against its ColumnOffsets entry: starting at
		/// it, centred on it, or ending at it.
		/// </summary>
		public enum COLUMNALIGNS				// Column Align
		{
			LEFT = 0,
			CENTER = 1,
			RIGHT = 2,
		}
        

        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Raised at the end of every refresh with a null sender, including refreshes started by
		/// AddItem and by painting.
		/// </summary>
		public event System.EventHandler OnUpdateEvent;
		#region Property+
        public event System.EventHandler SelectedIndexChanged;
        #endregion

		#region variables
		List< string > m_strItems;
		/// <summary>
		/// Created once in the constructor with CreateGraphics and used only to copy backBuffer
		/// onto the control.
		/// </summary>
		Graphics g;
        /// <summary>
        /// When licensed this draws into backBuffer; otherwise OnResize makes it a screen Graphics,
        /// so drawing lands on the control directly.
        /// </summary>
        Graphics offScreenGraphics;
        Bitmap backBuffer;
		/// <summary>
		/// Added to the row index whenever an item is read; every assignment shown sets it to 0, so
		/// row i shows item i.
		/// </summary>
		int m_iCurrent;
		/// <summary>
		/// Count of whole rows that fit below ItemOffsetY, recomputed by MeasureItems.
		/// </summary>
		int m_iVisible;
		int m_iAddItemCount;
		/// <summary>
		/// Index of the first row whose top lies at or below ItemOffsetY in the last refresh; -1
		/// until a refresh finds one.
		/// </summary>
		int m_iViewSkip;
		/// <summary>
		/// Pixel Y of row 0's top, always rebuilt as touchOffsetY + m_iItemOffsetY; row i's top is
		/// this plus i * (m_iItemHeight + m_iItemOffsetGap).
		/// </summary>
		int m_iViewYOffset;
		/// <summary>
		/// Extra pixels added to each row's height; half of it is placed above the text.
		/// </summary>
		int m_iItemOffsetGap;
		int m_iItemOffsetY;
		int m_iItemHeight;
		int m_iItemOffsetX;
		/// <summary>
		/// Selected row relative to m_iCurrent, or -1 for no selection.
		/// </summary>
		int m_iSelect;
		int m_iCount;
		int m_iViewRemainCount;
		/// <summary>
		/// Minimum vertical movement in pixels before a touch counts as a drag.
		/// </summary>
		int m_iMouseMoveEventSpace;
		/// <summary>
		/// Fixed pixel distance the list moves per drag step, however far the finger moved.
		/// </summary>
		int m_iMouseMoveSpace;
        /// <summary>
        /// Scroll distance, zero or negative while content is pushed upward; touch dragging and
        /// ScrollUp only add to it while it is below zero.
        /// </summary>
        int touchOffsetY;
        /// <summary>
        /// Y of the last touch point that caused a scroll step; it is not updated on smaller moves,
        /// so jitter adds up until it crosses the threshold.
        /// </summary>
        int mLastY;
        SEPARATIONLINETYPES m_iSeparationlineStyle;

		ITEMADDORDERS m_iItemAddOrder;

		/// <summary>
		/// Touch downs alternate between filling m_ptTouchStart and m_ptTouchEnd, so the last two
		/// presses can be compared in OnDoubleClick.
		/// </summary>
		Point m_ptTouchStart;
		Point m_ptTouchEnd;
        bool m_bFirstTouchStart;
		bool m_bTouchStart;
		bool m_bTouchMove;

		/// <summary>
		/// Pixel x position of each column relative to ItemOffsetX; null draws each row as one
		/// unsplit string.
		/// </summary>
		int[] m_arrColumnOffsets;
		/// <summary>
		/// One-element array so String.Split can take it directly; its default value is the '\0'
		/// character.
		/// </summary>
		char[] m_chrColumnDelimiter;
		COLUMNALIGNS m_iColumnAlign;

		/// <summary>
		/// Result of LicenseChecker.ExtractComponents; stays at the enum default if extraction
		/// throws.
		/// </summary>
		LicenseChecker.ExtractResult HW;

        /// <summary>
        /// The flags for BackPictureBox, BackPictureBox1 and BackPictureBox2 make those three
        /// background sources exclusive; m_bXForm is set during painting when the parent is exactly
        /// a SmartGroupBox.
        /// </summary>
        bool m_bBackPictureBoxFlag;
        SmartInnerForm m_BackPictureBox1;
        bool m_bBackPictureBox1;
        SmartGroupBox m_BackPictureBox2;
        bool m_bBackPictureBox2;
        bool m_bXForm;
        /// <summary>
        /// True when the background came from a SmartGroupBox image or UserNotSupported_SetImage,
        /// which changes how refresh offsets the background.
        /// </summary>
        bool m_bUserImage;
        
        System.Windows.Forms.PictureBox m_BackPictureBox;
		Pen m_BackgroundPen_line1;
        Pen m_BackgroundPen_line2;
		SolidBrush m_BackgroundBrush;
		Pen m_BackgroundPen_out;
		
		Color m_clrSelect;
		Color m_clrSelectFont;
		Color m_clrFont;
		Color m_clrSeparationline1;
		Color m_clrSeparationline2;
		bool m_bVisibleTop;
		bool m_bVisibleBottom;
		bool m_bSelectFilled;
		
		private bool m_bFlagInitVisible;
        bool m_bOutLine;
        Image m_BackImage;
        bool m_bOffsetPos;
        /// <summary>
        /// Extra shift added to the background image position once SetLocationOffset has set
        /// m_bOffsetPos.
        /// </summary>
        Point m_iOffsetPos;
        
		#endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing) {
                if (offScreenGraphics != null) offScreenGraphics.Dispose();
                if (backBuffer != null) backBuffer.Dispose();
                if (g != null) g.Dispose();
                m_BackgroundPen_line1.Dispose();
                m_BackgroundPen_line2.Dispose();
                m_BackgroundBrush.Dispose();
                m_BackgroundPen_out.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
		#endregion

		public bool InitVisible
		{
			get { return m_bFlagInitVisible; }
			set { m_bFlagInitVisible = value; }
		}
        
		#region constructor
		public SmartListBox()
		{
			m_bFlagInitVisible = true;
            m_chrColumnDelimiter = new char[1];

			InitializeComponent();

			m_strItems = new List< string >();
			// Obtained once, so every later screen copy reuses this Graphics for the control.
			g				= base.CreateGraphics();

			m_iCurrent		= 0;
			m_iVisible		= 0;
			m_iViewRemainCount = 0;
			m_iAddItemCount	= 0;
			m_iViewYOffset	= 0;
			m_iItemOffsetY	= 0;
			m_iItemOffsetGap= 0;
			m_iItemOffsetX	= 0;
			m_iSelect		= -1;
			m_iCount		= -1;
			m_iViewSkip		= -1;
			m_bSelectFilled			= true;
			m_clrSelect				= System.Drawing.Color.Blue;
			m_clrSelectFont			= Color.DarkBlue;
			m_clrFont				= System.Drawing.Color.Black;
			m_iSeparationlineStyle	= SEPARATIONLINETYPES.FixedSingle;
			m_clrSeparationline1	= System.Drawing.Color.Gray;
			m_clrSeparationline2	= System.Drawing.Color.LightGray;
			m_bVisibleTop			= true;
			m_bVisibleBottom		= true;
            m_BackgroundPen_line1	= new System.Drawing.Pen(m_clrSeparationline1);
            m_BackgroundPen_line2	= new System.Drawing.Pen(m_clrSeparationline2);
            m_BackgroundBrush		= new System.Drawing.SolidBrush(m_clrFont);
            m_BackgroundPen_out		= new System.Drawing.Pen(ForeColor);
			m_iItemAddOrder			= ITEMADDORDERS.BOTTOMADD;

            m_bTouchStart			= false;
            m_bTouchMove			= false;
			m_iMouseMoveEventSpace	= 3;
			m_iMouseMoveSpace		= 10;
            m_bFirstTouchStart		= false;
            m_arrColumnOffsets		= null;
			m_iColumnAlign			= COLUMNALIGNS.CENTER;
			m_bOffsetPos			= false;
			m_bOutLine				= true;
            m_BackImage             = null; 

            
			// A failing extraction is swallowed, leaving HW at its default value.
			try
			{
				HW = LicenseChecker.ExtractComponents();
			}
			catch (Exception e)
			{
				e.ToString();
			}
		}
		#endregion

		#region property
        /// <summary>
        /// Ignored while BackPictureBox1 or BackPictureBox2 is active; a non-null value locks out
        /// those two until null is assigned here.
        /// </summary>
        public System.Windows.Forms.PictureBox BackPictureBox
        {
            get{return m_BackPictureBox;}
            set
            {
                if (m_bBackPictureBox1) return;
                if (m_bBackPictureBox2) return;

                if (value != null)
                    m_bBackPictureBoxFlag = true;
                else
                    m_bBackPictureBoxFlag = false;

                m_BackPictureBox = value;

                Invalidate();
            }
        }

		/// <summary>
		/// Ignored while another background source is active. Copies the form's BackImage into an
		/// internal PictureBox created on demand; assigning null drops that picture box and
		/// releases the lock.
		/// </summary>
		public SmartInnerForm BackPictureBox1
		{
			get{ return m_BackPictureBox1; }
			set 
			{ 
                if (m_bBackPictureBoxFlag) return;
                if (m_bBackPictureBox2) return;

				m_BackPictureBox1 = value;
				try
				{
					if (m_BackPictureBox == null)		
					{
						m_BackPictureBox = new System.Windows.Forms.PictureBox();
					}
                    if (m_BackPictureBox1 != null)		
					{
						m_bBackPictureBox1 = true;
						if (m_BackPictureBox1.BackImage != null)
						{
							m_BackPictureBox.Image = m_BackPictureBox1.BackImage;
						    Invalidate();
						}
                    }
                    else
                    {
                        m_BackPictureBox = null;
                        m_bBackPictureBox1 = false;
                    }
				}
				catch(Exception e)
				{
					e.ToString();
				}
			}
		}

		/// <summary>
		/// Like BackPictureBox1, but takes the group box's Image and records whether one was
		/// present in m_bUserImage, which refresh uses to choose the offset.
		/// </summary>
		public SmartGroupBox BackPictureBox2
		{
			get{return m_BackPictureBox2; }
			set 
			{ 
                if (m_bBackPictureBoxFlag) return;
                if (m_bBackPictureBox1) return;

				m_BackPictureBox2 = value;
				try
				{
                    if (m_BackPictureBox == null)		
					{
						m_BackPictureBox = new System.Windows.Forms.PictureBox();
					}

                    if (m_BackPictureBox2 != null)		
					{
						m_bBackPictureBox2 = true;
						if (m_BackPictureBox2.Image != null)
						{
							m_bUserImage = true;
                            m_BackPictureBox.Image = m_BackPictureBox2.Image;
							Invalidate();
						}
                        else
                            m_bUserImage = false;
                    }
                    else
                    {
                        m_BackPictureBox = null;
                        m_bBackPictureBox2 = false;
                    }
				}
				catch(Exception e)
				{
					e.ToString();
				}
			}
		}

		/// <summary>
		/// Only takes effect while a SmartGroupBox background is set, and does not invalidate, so
		/// the image appears at the next paint.
		/// </summary>
		public void UserNotSupported_SetImage(Image img)
		{			
            if (m_bBackPictureBox2)
            {
                m_BackPictureBox.Image  = img;
                m_bUserImage = true;
            }
		}

		#endregion
         
		#region event rebuilding
		/// <summary>
		/// The parent type must match exactly (a subclass of SmartGroupBox does not count); this
		/// decides which offset formula refresh uses for the background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if (Parent.GetType() == typeof(SmartGroupBox))
			{
                m_bXForm = true;
            }
            else
			{
                m_bXForm = false;
            }

			refresh();
            DrawSelection();

            base.OnPaint(pe);
          }

		/// <summary>
		/// Left empty because refresh paints the whole background itself, which avoids a second,
		/// flickering clear.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		/// <summary>
		/// A licensed control gets a new back buffer matching its size. The old Graphics is
		/// disposed before a new one is made over the new bitmap, and MeasureItems runs last
		/// because it needs that Graphics.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (HW == LicenseChecker.ExtractResult.Success)
			{
                Bitmap oldBuffer = backBuffer;
                backBuffer = new Bitmap(Width, Height);
                if (offScreenGraphics != null)
				{
                    offScreenGraphics.Dispose();
                    offScreenGraphics = null;
				}
                if (oldBuffer != null)
                    oldBuffer.Dispose();
                offScreenGraphics = Graphics.FromImage(backBuffer);
                MeasureItems();
			}
			else
			{
                if (offScreenGraphics != null)
				{
                    offScreenGraphics.Dispose();
                    offScreenGraphics = null;
				}
                // Without a license nothing is buffered; drawing goes straight to the screen, and
                // MeasureItems runs later from refresh.
                offScreenGraphics = CreateGraphics();
			}

			base.OnResize(e);
		}
        		
		#region Mouse Events
		/// <summary>
		/// A tap that was not a drag selects the first row whose bottom edge is below it. Example:
		/// row height 16, gap 4, view offset 0, tap at Y 50: bounds 20 and 40 fail, 60 passes, so
		/// row 2 is selected. Tapping the already selected row changes nothing and raises no event.
		/// </summary>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if (HW == LicenseChecker.ExtractResult.Success)
			{
				if(!m_bTouchMove)
				{
					for(int i=1;i< m_iAddItemCount+1; ++i)
					{
						if(e.Y< (m_iItemHeight + m_iItemOffsetGap)*i + m_iViewYOffset )
						{
							if(m_iSelect!=(i-1))
							{
								m_iSelect=i-1;
                                refresh();
                                DrawSelection();

								if (SelectedIndexChanged != null)
									SelectedIndexChanged(this, System.EventArgs.Empty);
							}
							m_bTouchStart = false;
							base.OnMouseUp(e);
							return;
						}
					}
				}
				// Reached after a drag or a tap below the last row; the selection is cleared
				// without a redraw or SelectedIndexChanged.
				m_iSelect = -1;
				m_bTouchStart = false;
			}
			base.OnMouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			// Forwards the double click only when the last two touch-down points are under 10
			// pixels apart on both axes.
			if(System.Math.Abs(m_ptTouchStart.X-m_ptTouchEnd.X) < 10 && System.Math.Abs(m_ptTouchStart.Y-m_ptTouchEnd.Y) < 10)
			{
				base.OnDoubleClick (e);
			}
		}

		/// <summary>
		/// Every press resets the drag state and records the Y that OnMouseMove measures against.
		/// </summary>
		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
            mLastY = e.Y;
            m_bTouchStart = true;
            m_bTouchMove = false;
			
			if(!m_bFirstTouchStart)
			{
				m_bFirstTouchStart = true;
				m_ptTouchStart.X = e.X;
				m_ptTouchStart.Y = e.Y;
			}
			else
			{
				m_bFirstTouchStart = false;
				m_ptTouchEnd.X = e.X;
				m_ptTouchEnd.Y = e.Y;
			}
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if(HW == LicenseChecker.ExtractResult.Success)
			{
                // Example with a 10 pixel step: dragging down from touchOffsetY -25 gives -15, -5,
                // then 5, and the next step resets it to 0.
                if (m_bTouchStart && System.Math.Abs(mLastY - e.Y) > m_iMouseMoveEventSpace)
				{
					m_bTouchMove = true;

					if(mLastY < e.Y)
					{
						if(touchOffsetY < 0)
						{
                            touchOffsetY += m_iMouseMoveSpace;
						}
						else
						{
							touchOffsetY = 0;
						}
                        m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
                        refresh();
                        DrawSelection();
					}
					else
					{
						// Bottom edge of the last row; dragging up stops once that edge is above
						// Height - 4, so the list cannot be pushed past its end.
						int i = m_iViewYOffset + (m_iItemHeight + m_iItemOffsetGap)* m_strItems.Count;
						if(i < Height-4)
						{
							return;
                        }
                        touchOffsetY -= m_iMouseMoveSpace;
                        m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
                        refresh();
                        DrawSelection();
					}

                    // Updated only when a step was taken, so the next step is measured from here.
                    mLastY = e.Y;
				}
        } 
		}
		#endregion
		#endregion

		#region Internal ta Method

        public int MouseMoveEventSpace
        {
            get{ return m_iMouseMoveEventSpace; }
            set{ m_iMouseMoveEventSpace = value; }
		}

        public int MouseMoveSpace
        {
            get{ return m_iMouseMoveSpace; }
            set{ m_iMouseMoveSpace = value; }
		}


		/// <summary>
		/// Row height comes from measuring a fixed decoded sample string in the current Font.
		/// Example: Height 200, ItemOffsetY 10, height 16 and gap 4 give (200 - 10) / 20 = 9
		/// visible rows.
		/// </summary>
		private void MeasureItems()
		{
			m_iItemHeight = (int)offScreenGraphics.MeasureString(ProtectedAssembly.DecodeString(460), Font).Height;
			m_iVisible = (Height - m_iItemOffsetY) / (m_iItemHeight + m_iItemOffsetGap);
		}
		#endregion
        		
		#region Drawing the list
		/// <summary>
		/// Paints over the row refresh already drew, so it must run after refresh; it then copies
		/// the whole buffer to the screen again.
		/// </summary>
		private void DrawSelection()
		{
			if(m_iSelect == -1) return;

			int	xpos = m_iItemOffsetX;
			int	ypos, ypos2, wide, hei;
			
            // Starting 1 or 2 pixels below the row top keeps the separator drawn by refresh
            // visible above the highlight.
            if (m_iSeparationlineStyle == SEPARATIONLINETYPES.Fixed3D)
                ypos = (m_iViewYOffset + (m_iItemOffsetGap + m_iItemHeight) * m_iSelect) + 2;
            else
                ypos = (m_iViewYOffset + (m_iItemOffsetGap + m_iItemHeight) * m_iSelect) + 1;
            
            if (m_iSeparationlineStyle == SEPARATIONLINETYPES.Fixed3D)
                hei = m_iItemHeight + m_iItemOffsetGap - 2;
            else
                hei = m_iItemHeight + m_iItemOffsetGap - 1;

			// Leaves ItemOffsetX free on both sides, matching the separator lines.
			wide = Width - (m_iItemOffsetX * 2);
			
			if(m_bSelectFilled)
			{
				using (SolidBrush selBrush = new SolidBrush(m_clrSelect))
					offScreenGraphics.FillRectangle(selBrush, xpos, ypos, wide, hei);
			}
			else
			{
				// An unfilled highlight is an outline inset 3 pixels on the left and 7 pixels
				// narrower.
				using (Pen selPen = new Pen(m_clrSelect))
					offScreenGraphics.DrawRectangle(selPen, xpos + 3 , ypos, wide - 7, hei);
			}

			// Recomputed without the inset so the selected text lands exactly where refresh drew
			// the normal text.
			ypos = (m_iViewYOffset + (m_iItemOffsetGap + m_iItemHeight) * m_iSelect);
			ypos2 = ypos + m_iItemOffsetGap / 2;
			
			using (SolidBrush selFontBrush = new SolidBrush(m_clrSelectFont))
			{
				if (m_arrColumnOffsets == null)
					offScreenGraphics.DrawString(m_strItems[(m_iCurrent + m_iSelect)], Font, selFontBrush, xpos, ypos2);
				else
					DrawColumns(m_strItems[(m_iCurrent + m_iSelect)], xpos, ypos2, selFontBrush);
			}
			
			g.DrawImage(backBuffer, 0, 0);
		}
		
		#endregion

		#region Item Method
		public SmartListBox.ITEMADDORDERS ItemAddOrder
		{
			get { return m_iItemAddOrder; }
			set { m_iItemAddOrder = value; }
		}

		public void AddItem(string strItem)
		{
			AddItem( strItem, true );
		}

		/// <summary>
		/// Passing false lets callers add many items and refresh once. m_iSelect is not adjusted,
		/// so after a top insert the same row position stays highlighted, now showing the previous
		/// item.
		/// </summary>
		public void AddItem(string strItem, bool bUpdateFlag)
		{
			if(m_iItemAddOrder==ITEMADDORDERS.BOTTOMADD)
			{
				m_strItems.Add(strItem);
			}
			else
			{
				m_strItems.Insert(0,strItem);
			}
			if(bUpdateFlag) refresh();
		}
		
		/// <summary>
		/// Resets contents, selection and scroll position back to the top, then redraws.
		/// </summary>
		public void ClearAll()
		{
			m_strItems.Clear();
			m_iCurrent = 0;
			m_iVisible = 0;
			m_iAddItemCount = 0;
			m_iViewRemainCount = 0;
			m_iSelect = -1;
			m_iCount = -1;
			m_iViewSkip = -1;
			touchOffsetY = 0;
			m_bFirstTouchStart		= false;
            m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
			refresh();
		}

		/// <summary>
		/// Out-of-range indexes are ignored. Any removal clears the selection and zeroes
		/// touchOffsetY, but m_iViewYOffset is rebuilt only when the list becomes empty, so
		/// otherwise the view keeps its position until the next scroll.
		/// </summary>
		public void RemoveItem(int iItemIndex)
		{
			if(m_strItems.Count > iItemIndex && m_strItems.Count != 0)
			{
				m_strItems.RemoveAt(iItemIndex);
				touchOffsetY = 0;
				
				if(m_strItems.Count == 0)
				{
					m_iCurrent = 0;
					m_iVisible = 0;
					m_iAddItemCount = 0;
					m_iViewRemainCount = 0;
					touchOffsetY = 0;
					m_bFirstTouchStart		= false;
					m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
				}
				
				m_iSelect = -1;
				m_iCount = -1;
				m_iViewSkip = -1;
				refresh();
			}
		}
		
		/// <summary>
		/// Returns the live list; changes made through it are not drawn until something calls
		/// refresh.
		/// </summary>
		public List< string > Items
        {
			get { return m_strItems; }
		}

		public void ModifyItem(int iItemIndex, string strNewValue)
		{
			if(m_strItems.Count > iItemIndex && m_strItems.Count != 0)
			{
				m_strItems[iItemIndex] = strNewValue;
				refresh();
            }
		}

		public int ItemCount
		{
			get { return m_strItems.Count; }
		}

        /// <summary>
        /// Changes the row pitch; m_iVisible is recomputed at the next refresh.
        /// </summary>
        public int ItemOffsetGap
        {
            get { return m_iItemOffsetGap; }
            set
            {
                m_iItemOffsetGap = value;
                Invalidate();
            }
        }

        public int ItemOffsetX
        {
            get { return m_iItemOffsetX; }
            set
            {
                m_iItemOffsetX = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Moves the whole list and the line from which ViewStartItemIndex is counted.
        /// </summary>
        public int ItemOffsetY
        {
            get { return m_iItemOffsetY; }
            set
            {
                m_iItemOffsetY = value;
                m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
                Invalidate();
            }
        }

        public SEPARATIONLINETYPES SeparationLineStyle
		{
			get { return m_iSeparationlineStyle; }
			set 
			{
				m_iSeparationlineStyle	= value; 
				Invalidate();
			}
		}
		
		/// <summary>
		/// This setter, SelectColor and SelectFilled do not invalidate; the new value shows at the
		/// next draw.
		/// </summary>
		public Color SelectFontColor
		{
			get{ return m_clrSelectFont; }
			set{ m_clrSelectFont = value; }
		}

		public Color FontColor
		{
			get{ return m_clrFont; }
            set
            {
                m_clrFont = value;
                m_BackgroundBrush.Color = value;
                Invalidate();
            }
		}

        public Color SelectColor
		{
			get{ return m_clrSelect; }
            set
            {
                m_clrSelect = value;
            }
		}
        
		public bool SelectFilled
		{
			get{ return m_bSelectFilled; }
			set{ m_bSelectFilled = value;	}
		}
		
		public Color SeparationlineColor1
		{
			get{ return m_clrSeparationline1; }
			set 
			{
				m_clrSeparationline1 = value; 
				m_BackgroundPen_line1.Color = m_clrSeparationline1;
				Invalidate();
			}
		}

		public Color SeparationlineColor2
		{
			get{ return m_clrSeparationline2; }
			set 
			{
				m_clrSeparationline2 = value;
				m_BackgroundPen_line2.Color = m_clrSeparationline2;
				Invalidate();
			}
	    }
		/// <summary>
		/// The colour lives only in the pen; the outline is drawn only when there is no background
		/// picture and SetOutLine has not turned it off.
		/// </summary>
		public Color OutLineColor
		{
			get{ return m_BackgroundPen_out.Color; }
			set 
			{
				m_BackgroundPen_out.Color = value;
                Invalidate();
			}
	    }

		public bool SeparationlineVisibleTop
		{
			get{ return m_bVisibleTop; }
			set 
			{ 
				m_bVisibleTop=value; 
				Invalidate();
			}
		}
		
		public bool SeparationlineVisibleBottom
		{
			get{ return m_bVisibleBottom; }
			set 
			{  
				m_bVisibleBottom=value; 
				Invalidate();
			}
		}

		/// <summary>
		/// The getter adds m_iCurrent to the row index and keeps the result in m_iCount. The setter
		/// ignores values at or beyond the item count and -1 on an empty list, does not scroll the
		/// row into view and raises no SelectedIndexChanged.
		/// </summary>
		public int SelectItemIndex
		{
			get
			{
				if(m_iSelect == -1)
				{
					m_iCount=m_iSelect;
				}
				else
				{
                    m_iCount = m_iCurrent + m_iSelect;
				}
				return m_iCount;
			}
			set
			{
				if(m_strItems == null) return;

				if(m_strItems.Count > value)
				{
					if(value==-1 && m_strItems.Count==0)
					{
						return;
					}
					
					m_iCount=value;
					m_iSelect = value;
					refresh();
                    DrawSelection();

				}
	      }
	    }

        /// <summary>
        /// Stays -1 until a refresh finds a row at or below ItemOffsetY.
        /// </summary>
        public int ViewStartItemIndex
        {
            get { return m_iViewSkip; }
        }

		/// <summary>
		/// Items below the visible window. Example: 30 items, view start 12, 9 visible gives 30 -
		/// 21 = 9; fewer items than visible rows gives 0.
		/// </summary>
		public int ViewRemainCount
		{
			get 
			{
				if(m_strItems.Count == 0)
					m_iViewRemainCount = 0;
				else
				{
					if(m_strItems.Count < m_iVisible)
					{
						m_iViewRemainCount = 0;
					}
					else
					{
                        int amtLeft = m_strItems.Count - (m_iViewSkip + m_iVisible);
                        if (amtLeft < 0) amtLeft = 0;
                        m_iViewRemainCount = amtLeft;
					}

				}
				return m_iViewRemainCount;
			}
		}
        		
		#endregion

		#region Method for redrawing
		/// <summary>
		/// Steps run in order: placeholder substitution, measuring, background, back image, rows
		/// and separators, outline, screen copy, then OnUpdateEvent.
		/// </summary>
		private void refresh()
        {
			if(HW != LicenseChecker.ExtractResult.Success)
			{
                // Without a license the item list is replaced on every refresh, discarding
                // anything added.
                m_strItems.Clear();
                for (int i = 0; i < 10; ++i)
				{
                    m_strItems.Add(ProtectedAssembly.DecodeString(4300));
                }
            }
        
            int     x, y;
			bool bFirstView = false;

			MeasureItems();
			m_iAddItemCount = m_strItems.Count; 

			x = m_iItemOffsetX;
			int heightGap = m_iItemOffsetGap / 2;
			
            if (m_BackPictureBox == null || m_BackPictureBox.Image == null)
            {
                offScreenGraphics.Clear(BackColor);
            }
            else
            {
                #region Background
                // Shifts the background image by the control's position so the list shows the part
                // of the image behind it. Example: control at (30, 50) over a picture box at (0,
                // 0) draws the image at (-30, -50). Under a group box without a user image the
                // parent's position is added too.
                int SecondTop, SecondLeft;
                if (!m_bXForm)
                {
                    SecondTop = Top - m_BackPictureBox.Top;
                    SecondLeft = Left - m_BackPictureBox.Left;
                }
                else
                {
                    if (!m_bUserImage)
                    {
                        SecondTop = Top + Parent.Top;
                        SecondLeft = Left + Parent.Left;
                    }
                    else
                    {
                        SecondTop = Top;
                        SecondLeft = Left;
                    }
                }

                if (m_bOffsetPos)
                {
                    SecondLeft += m_iOffsetPos.X;
                    SecondTop += m_iOffsetPos.Y;
                }

                // The whole image is the source and is drawn unscaled at the negative offset, so
                // only the part overlapping the control lands in the buffer.
                Rectangle dest = new Rectangle(0, 0, m_BackPictureBox.Image.Width, m_BackPictureBox.Image.Height);
                Rectangle target = new Rectangle(-SecondLeft, -SecondTop, m_BackPictureBox.Image.Width, m_BackPictureBox.Image.Height);
                offScreenGraphics.DrawImage(m_BackPictureBox.Image, target, dest, GraphicsUnit.Pixel);
                #endregion
            }

            // Drawn unscaled at the origin over whatever background was painted.
            if(m_BackImage != null)
            {
                offScreenGraphics.DrawImage(m_BackImage, 0,0);
            }

            for (int i=0; i< m_iAddItemCount; ++i)
			{                
                y = (m_iViewYOffset + (m_iItemOffsetGap + m_iItemHeight) * i);
                // Rows whose top is up to 100 pixels above the control are still drawn, so partly
                // visible rows at the top appear; the loop stops at the first row whose top is
                // below Height.
                if (y >= -100)
                {

                    if (!bFirstView && y >= m_iItemOffsetY)
                    {
                        bFirstView = true;
                        m_iViewSkip = i + m_iCurrent;
                    }

                    if (y > Height)
                        break;
                
                    int textY = y + heightGap;
                    // Right end of the separator: x + Width - 2 * ItemOffsetX - 1, that is Width -
                    // ItemOffsetX - 1.
                    int thisX = x + (Width - m_iItemOffsetX * 2 - 1);
                    if (m_iSeparationlineStyle == SEPARATIONLINETYPES.FixedSingle)
                    {
                        // Each row's top line also serves as the previous row's bottom line, so
                        // only row 0's top line depends on SeparationlineVisibleTop.
                        if ((m_bVisibleTop && i == 0) || i != 0)
                            offScreenGraphics.DrawLine(m_BackgroundPen_line1, x, y, thisX, y);

                        // Only the last row gets a line below it, and only when
                        // SeparationlineVisibleBottom is set.
                        if (i == m_iAddItemCount - 1 && m_bVisibleBottom == true)
                            offScreenGraphics.DrawLine(m_BackgroundPen_line1, x, y + m_iItemOffsetGap + m_iItemHeight, thisX, y + m_iItemOffsetGap + m_iItemHeight);

                    }
                    else if (m_iSeparationlineStyle == SEPARATIONLINETYPES.Fixed3D)
                    {
                        if ((m_bVisibleTop && i == 0) || i != 0)
                        {
                            offScreenGraphics.DrawLine(m_BackgroundPen_line1, x, y, thisX, y);
                            offScreenGraphics.DrawLine(m_BackgroundPen_line2, x, y + 1, thisX, y + 1);
                        }

                        if (i == m_iAddItemCount - 1)
                        {
                            if (m_bVisibleBottom == true) 
                            {
                                offScreenGraphics.DrawLine(m_BackgroundPen_line1, x, y + m_iItemOffsetGap + m_iItemHeight, thisX, y + m_iItemOffsetGap + m_iItemHeight);
                                offScreenGraphics.DrawLine(m_BackgroundPen_line2, x, y + m_iItemOffsetGap + m_iItemHeight + 1, thisX, y + m_iItemOffsetGap + m_iItemHeight + 1);
                            }
                            else if (Height > y + m_iItemOffsetGap + m_iItemHeight + 1)
                            {
                                offScreenGraphics.DrawLine(m_BackgroundPen_line1, x, y + m_iItemOffsetGap + m_iItemHeight, thisX, y + m_iItemOffsetGap + m_iItemHeight);
                                offScreenGraphics.DrawLine(m_BackgroundPen_line2, x, y + m_iItemOffsetGap + m_iItemHeight + 1, thisX, y + m_iItemOffsetGap + m_iItemHeight + 1);
                            }
                        }
                    }

                    if (m_arrColumnOffsets == null)
                        offScreenGraphics.DrawString(m_strItems[i + m_iCurrent], Font, m_BackgroundBrush, x, textY);
                    else
                        DrawColumns(m_strItems[i + m_iCurrent], x, textY, m_BackgroundBrush);
                }
            }

            // Only drawn without a background picture, so the outline never covers the image.
            if(m_BackPictureBox == null || m_BackPictureBox.Image == null)
            {
                if (m_bOutLine == true)
				    offScreenGraphics.DrawRectangle(m_BackgroundPen_out, new Rectangle(0,0,Width - 1,Height - 1));
            }

			// Without a license the buffer is not copied; OnResize made offScreenGraphics a screen
			// Graphics, so drawing already went to the screen.
			if (HW == LicenseChecker.ExtractResult.Success)
			{
				g.DrawImage(backBuffer,0,0);
			}

			if (OnUpdateEvent != null)
				OnUpdateEvent(null, new System.EventArgs());
        }
        		
		/// <summary>
		/// Adds the step only while touchOffsetY is negative and does not stop at zero: -5 with a
		/// 20 pixel step gives 15.
		/// </summary>
		public void ScrollUp(int iStep)
		{
			if(touchOffsetY < 0)
			{
                touchOffsetY += iStep;
            }
            m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
            refresh();
            DrawSelection();
		}

		/// <summary>
		/// Scrolls by one row pitch, height plus gap.
		/// </summary>
		public void ScrollUp()
		{
			int iStep = m_iItemHeight + m_iItemOffsetGap;
			ScrollUp(iStep);
		}

		/// <summary>
		/// Refuses once the last row's bottom is above Height - 4, the same limit as an upward
		/// drag.
		/// </summary>
		public void ScrollDown(int iStep)
		{
			int i = m_iViewYOffset + (m_iItemHeight + m_iItemOffsetGap)* m_strItems.Count;
			if(i < Height-4)
			{
				return;
            }
            touchOffsetY -= iStep;
            m_iViewYOffset = touchOffsetY + m_iItemOffsetY;
            refresh();
            DrawSelection();
        }
		
		public void ScrollDown()
		{
			int iStep = m_iItemHeight + m_iItemOffsetGap;
			ScrollDown(iStep);
		}

		/// <summary>
		/// Needs at least as many entries as a row has tokens; setting it does not redraw.
		/// </summary>
		public int[] ColumnOffsets
		{
			get	{ return m_arrColumnOffsets; }
			set	{ m_arrColumnOffsets = value; }
		}

		public char ColumnDelimiter
		{
			get	{ return m_chrColumnDelimiter[0]; }
			set	{ m_chrColumnDelimiter[0] = value; }
		}

		public COLUMNALIGNS ColumnAlign
		{
			get	{ return m_iColumnAlign; }
			set	{ m_iColumnAlign = value; }
        }
        
        /// <summary>
        /// Splits the row on the delimiter; zero or one token is drawn as plain text. Otherwise
        /// each token is placed by its own measured width. Example: CENTER, x 5, offset 100, token
        /// 40 pixels wide draws at 105 - 20 = 85.
        /// </summary>
        private void DrawColumns(string usz, int x, int y, SolidBrush col)
        {
			string[]		tokens = usz.Split(m_chrColumnDelimiter);

			if(tokens.Length <= 1)
			{
				offScreenGraphics.DrawString(tokens[0], Font, col, x, y);
				return;
			}
			
			SizeF	fSize;
			int widthGap = 0;

			for(int i = 0; i < tokens.Length; ++i)
			{
				fSize = offScreenGraphics.MeasureString(tokens[i],Font);
				switch(m_iColumnAlign)
				{
					case COLUMNALIGNS.LEFT:		widthGap = 0;								break;
					case COLUMNALIGNS.CENTER:	widthGap = (int)(fSize.Width/2.0f);			break;
					case COLUMNALIGNS.RIGHT:	widthGap = (int)(fSize.Width);				break;
				}
				offScreenGraphics.DrawString(tokens[i], Font, col, (int)((x + m_arrColumnOffsets[i]) - widthGap), y);
			}
        }

        /// <summary>
        /// Once set, the offset stays active; it does not invalidate, so it shows at the next
        /// paint.
        /// </summary>
        public void SetLocationOffset(Point offset)
        {
            m_iOffsetPos = offset;
            m_bOffsetPos = true;
        }
        #endregion


        /// <summary>
        /// Takes effect at the next refresh; no redraw is requested.
        /// </summary>
        public void SetOutLine(bool bOutline)
        {
            m_bOutLine = bOutline;
        }

        /// <summary>
        /// Drawn at the origin over the background at the next refresh; no redraw is requested.
        /// </summary>
        public void SetBackImage(Image img)
        {
            m_BackImage = img;
        }
    }
}
