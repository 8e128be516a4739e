/*
 * Draws one or two parallel lines with two pens and keeps the control's thin side equal to the sum
 * of both pen widths. The thickness setters, the direction setter and OnResize all recompute that
 * size, so only the length along the line can be changed freely. OnPaint places the second line
 * right after the first. The summed size still includes the Line2 width when Line2 is hidden.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalnoRix
{
	public class SmartSeparatorLine : System.Windows.Forms.Control ,SuspendLayoutInitial
	{
		private System.ComponentModel.IContainer components = null;

		private bool boolInitVisible;
		/// <summary>
		/// pBlack draws Line1 and pGray draws Line2, whatever colours are set.
		/// </summary>
		private Pen pBlack;
		private Pen pGray;
		private DIR linedirection;
        private bool boolLine2Visible;
		

		#region SYS_LIB_CODE
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				if(pBlack != null)
					pBlack.Dispose();
				if(pGray != null)
					pGray.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion

		public SmartSeparatorLine()
		{
			// 이 호출은 Windows.Forms 폼 디자이너에 필요합니다.
			boolInitVisible = true;
			InitializeComponent();
			pBlack = new Pen(Color.DimGray);
			pGray = new Pen(Color.LightGray);
			linedirection = DIR.Horizontal;
            boolLine2Visible = true;
		}

		#region 고급설정
		/// <summary> 
		/// 개체의 초기 가시성
		/// </summary>
		public bool InitVisible
		{
			get
			{
				return boolInitVisible;
			}
			set
			{
				boolInitVisible = value;
			}
		}

		public DIR LineDirection
		{
			get
			{
				return linedirection;
			}
			set
			{
				// The old value is kept so that the size is only swapped on a real change; setting
				// the same direction again leaves the size alone.
				DIR dir = linedirection;
				linedirection = value;
				if(dir!=linedirection)
				{
					if(linedirection==DIR.Horizontal )
					{
						// The previous long side becomes the new width: a 3x100 vertical control
						// with widths 2 and 1 becomes 100x3.
						this.Width = this.Height;
						this.Height = (int)(pBlack.Width+pGray.Width);
					}
					else
					{
						Height = this.Width;
						this.Width = (int)(pBlack.Width+pGray.Width);
					}
				}

			}
		}

		/// <summary> 
		/// Line1의 색상
		/// </summary>
		public Color Line1Color
		{
			get
			{
				return pBlack.Color;
			}
			set
			{
				pBlack.Color = value;
			}
		}
		/// <summary> 
		/// Line2의 색상
		/// </summary>
		public Color Line2Color
		{
			get
			{
				return pGray.Color;
			}
			set
			{
				pGray.Color = value;
			}
		}
		/// <summary> 
		/// Line1의 두께
		/// </summary>
		public float Line1Width
		{
			get
			{
				return pBlack.Width;
			}
			set
			{
				pBlack.Width = value;
				if(linedirection==DIR.Horizontal )
				{
					// The cast truncates the sum: widths 1.5 and 1.5 give 3, while 1.5 and 1.2
					// give 2.
					Height = (int)(pBlack.Width+pGray.Width);
				}
				else
				{
					Width = (int)(pBlack.Width+pGray.Width);
				}
			}
		}
		/// <summary> 
		/// Line2의 두께
		/// </summary>
		public float Line2Width
		{
			get
			{
				return pGray.Width;
			}
			set
			{
				pGray.Width = value;
				if(linedirection==DIR.Horizontal )
				{
					Height = (int)(pBlack.Width+pGray.Width);
				}
				else
				{
					Width = (int)(pBlack.Width+pGray.Width);
				}
			}
		}
        /// <summary>
        /// Line2의 가시성
        /// </summary>
        public bool Line2Visible
        {
            get
            {
                return boolLine2Visible;
            }
            set
            {
                boolLine2Visible = value;
            }
        }

		#endregion
		/// <summary>
		/// 적절한 선 방향에 따른 Line 그리기
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			if(linedirection==DIR.Horizontal )
			{
				// Line1 is centred at half its width, truncated, so a width of 3 puts it at y=1.
				pe.Graphics.DrawLine(pBlack,
					0,
					(int)(pBlack.Width/2),
					Width,
					(int)(pBlack.Width/2));
                // Line2 starts after Line1's truncated width, plus half its own: widths 2 and 3
                // put it at 2+1=3.
                if(boolLine2Visible)
				pe.Graphics.DrawLine(pGray,
					0,
                    (int)pBlack.Width + (int)(pGray.Width / 2),
					Width,
                    (int)pBlack.Width + (int)(pGray.Width / 2));
			}
			else
			{
				// The vertical case mirrors the horizontal one, with x and y swapped.
				pe.Graphics.DrawLine(pBlack,
					(int)(pBlack.Width/2),
					0,
					(int)(pBlack.Width/2),
					Height);
                if (boolLine2Visible)
				pe.Graphics.DrawLine(pGray,
                    (int)pBlack.Width + (int)(pGray.Width / 2),
					0,
                    (int)pBlack.Width + (int)(pGray.Width / 2),
					Height);
			}
			base.OnPaint(pe);
		}

		/// <summary>
		/// Resize에 따른 Line 두께 유지하기
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			if(linedirection==DIR.Horizontal )
			{
				// Any requested thickness is forced back to the pen sum, so stretching only works
				// along the line's length.
				Height = (int)(pBlack.Width+pGray.Width);
			}
			else
			{
				Width = (int)(pBlack.Width+pGray.Width);
			}
			base.OnResize(e);
		}
        /// <summary>
        /// Horizontal is 1 and Vertical is 2; the constructor sets Horizontal explicitly.
        /// </summary>
        public enum DIR { Horizontal = 1, Vertical } 
	}
}
