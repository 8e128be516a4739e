/*
 * Draws a one- or two-stroke separator as a WinForms control, either horizontal or vertical. The
 * thin side of the control is kept equal to the truncated sum of both pen widths. The direction
 * setter, the width setters and OnResize all reapply that sum, so any resize snaps the thin side
 * back. OnPaint draws the first stroke along the top or left edge and, when Line2Visible is set,
 * draws the second stroke right after it. Each of these paths reads pen1 and pen2, so both pens
 * must exist before any of them runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace CalnoRix
{
    /// <summary>
    /// 分割线
    /// </summary>

    public class SmartSeparatorLine : Control, SuspendLayoutInitial
    {
        private IContainer components;
        private bool _visible = false;
        private Pen pen1;
        private Pen pen2;
        private DIR _lineDirection;
        private bool _isDoubleLine = false;

        /// <summary>
        /// Disposes the container created by InitializeComponent, if there is one, before the base
        /// control cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// 设置为可视状态
        /// </summary>
        public bool InitVisible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public enum DIR { Horizontal = 1, Vertical = 2 };
        /// <summary>
        /// Switching direction moves the old length onto the new long side, then sets the thin side
        /// to the pen sum. For example, a vertical 3x100 line becomes a horizontal 100x3 line.
        /// Setting the same direction again changes nothing.
        /// </summary>
        public SmartSeparatorLine.DIR LineDirection
        {
            get { return _lineDirection; }
            set
            {
                if (_lineDirection != value)
                {
                    _lineDirection = value;
                    if (_lineDirection == SmartSeparatorLine.DIR.Horizontal)
                    {
                        this.Width = this.Height;
                        this.Height = (int)(pen1.Width + pen2.Width);
                    }
                    else
                    {
                        this.Height = this.Width;
                        this.Width = (int)(pen1.Width + pen2.Width);
                    }
                }
    
            }
        }

        public Color Line1Color
        {
            get { return pen1.Color; }
            set { pen1.Color = value; }
        }

        public Color Line2Color
        {
            get { return pen2.Color; }
            set { pen2.Color = value; }
        }

        public float Line1Width
        {
            get { return pen1.Width; }
            set
            {
                pen1.Width = value;
                if (_lineDirection == SmartSeparatorLine.DIR.Horizontal)
                {
                    // The thickness includes pen2 even when Line2Visible is false, so a hidden
                    // second line still takes up space.
                    this.Height = (int)(pen1.Width + pen2.Width);
                }
                else
                {
                    this.Width = (int)(pen1.Width + pen2.Width);
                }
            }
        }

        public float Line2Width
        {
            get { return pen2.Width; }
            set
            {
                pen2.Width = value;
                if (_lineDirection == SmartSeparatorLine.DIR.Horizontal)
                {
                    this.Height = (int)(pen1.Width + pen2.Width);
                }
                else
                {
                    this.Width = (int)(pen1.Width + pen2.Width);
                }
            }
        }

        /// <summary>
        /// This only turns drawing of the second stroke on or off. It neither resizes nor
        /// invalidates the control, so the change appears at the next repaint.
        /// </summary>
        public bool Line2Visible
        {
            get { return _isDoubleLine; }
            set { _isDoubleLine = value; }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (_lineDirection == SmartSeparatorLine.DIR.Horizontal)
            {
                // Each stroke is centered at half its own width, truncated. With a pen1 width of 3
                // and a pen2 width of 2, the first line sits at 1 and the second at 3 + 1 = 4,
                // inside a thickness of 5.
                pe.Graphics.DrawLine(pen1, 0, (int)(pen1.Width / 2), this.Width, (int)(pen1.Width / 2));
                if (_isDoubleLine)
                {
                    pe.Graphics.DrawLine(pen2, 0, (int)pen1.Width + (int)(pen2.Width / 2), this.Width, (int)pen1.Width + (int)(pen2.Width / 2));
                }

            }
            else
            {
                pe.Graphics.DrawLine(pen1, (int)(pen1.Width / 2), 0, (int)(pen1.Width / 2), this.Height);
                if (_isDoubleLine)
                {
                    pe.Graphics.DrawLine(pen2, (int)pen1.Width + (int)(pen2.Width / 2), 0, (int)pen1.Width + (int)(pen2.Width / 2), this.Height);
                }

            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Runs after every size change, including those made by the setters above. Any other value
        /// given to the thin side is replaced by the pen sum.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (_lineDirection == SmartSeparatorLine.DIR.Horizontal)
            {
                this.Height = (int)(pen1.Width + pen2.Width);
            }
            else
            {
                this.Width = (int)(pen1.Width + pen2.Width);
            }
            base.OnResize(e);
        }
    }
}
