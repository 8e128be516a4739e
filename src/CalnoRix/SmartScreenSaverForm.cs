/*
 * Shows a borderless, topmost, black form that redraws a configured message on each timer tick,
 * either at random spots or bouncing diagonally. SetTextDrawInfo must run before the form loads,
 * because Load reads every setting from the stored info. Load sizes the form, measures the
 * message, builds one brush per configured colour, picks starting values and starts the timer.
 * Each tick invalidates the form, Paint hands the Graphics to the chosen mover, and a mouse-up
 * stops the timer and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms ;

namespace CalnoRix
{
	/// <summary>
	/// SmartScreenSaverForm の概要の説明です。
	/// </summary>
    public class SmartScreenSaverForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Timer timer1 ;
        private System.Random indexRandom ;
        /// <summary>
        /// Last drawn position; -1 means nothing has been drawn yet, which Random_Move checks
        /// before outlining the old spot.
        /// </summary>
        private int drawX ;
        private int drawY ;
        /// <summary>
        /// Measured message height, doubled in diagonal mode; eOfs is the measured width.
        /// </summary>
        private int sOfs ;
        private int eOfs ;
        private Font drawFont ;
        private Pen clearPen ;
        private Brush[] eBrushs ;
        private int eIndex ;
        /// <summary>
        /// Signed per-tick step on each axis, with the sign giving the direction of travel.
        /// </summary>
        private int sxOfs ;
        private int syOfs ;
        /// <summary>
        /// Counts bounces so that step sizes are re-randomised only every third one.
        /// </summary>
        private int sxyIndex ;
        private SmartScreenSaver.TEXTDRAWINFOS info ;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		public SmartScreenSaverForm()
		{
			InitializeComponent();
			indexRandom = new Random();
		}
		
		/// <summary>
		/// Only stores the settings; nothing is applied until Load runs.
		/// </summary>
		public void SetTextDrawInfo(SmartScreenSaver.TEXTDRAWINFOS infos)
		{
			info = infos ;
		}

        private void SmartScreenSaverForm_Load(object sender, System.EventArgs e)
        {
            this.Left = 0;
            this.Top = 0;
            this.Width = this.info.iDisplayWidth;
            this.Height = this.info.iDisplayHeight;
            this.TopMost = true;
            this.BackColor = Color.Black;

            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

            if (timer1 == null)
            {
                timer1 = new Timer();
            }
            drawFont = new Font(info.strFontName, info.iFontSize, 
                info.bFontBold ? FontStyle.Bold:FontStyle.Regular );
            clearPen = new Pen(Color.Black);
            eBrushs = new Brush[info.cFontColors.Count];
            for (int i = 0; i < info.cFontColors.Count; i++)
            {
                eBrushs[i] = new SolidBrush((Color)info.cFontColors[i]);
            }

            drawX = -1;
            drawY = -1;
            SizeF sz;
            using (Graphics mg = CreateGraphics())
            {
                sz = mg.MeasureString(info.strMessage, drawFont);
            }
            sOfs = (int)sz.Height;
            eOfs = (int)sz.Width;

            switch (info.eMoveType)
            {
                case SmartScreenSaver.TEXTDRAWMOVETYPECODE.FLICKER_RANDOM:
                    break;
                case SmartScreenSaver.TEXTDRAWMOVETYPECODE.DIAGONAL_MOVE:
                    {
                        // Next(1, max) excludes max, so each step falls in 1..max-1, or is exactly
                        // 1 when max is 1; a max below 1 throws.
                        sxOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                        syOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                        // Throws if the message is wider or taller than the display, since the
                        // upper bound would fall below zero.
                        drawX = indexRandom.Next(0, info.iDisplayWidth - eOfs);
                        drawY = indexRandom.Next(0, info.iDisplayHeight - sOfs);
                        // From here on, the bottom edge is tested against twice the measured
                        // height, so the text turns back that much earlier.
                        sOfs *= 2;
                    }
                    break;
            }
            eIndex = 0;
            sxyIndex = 0;
            timer1.Tick += new System.EventHandler(this.timer1_Tick);

            timer1.Interval = info.iRefreshInterval;
            timer1.Enabled = true;
        }

        private void SmartScreenSaverForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            switch (info.eMoveType )
            {
                case SmartScreenSaver.TEXTDRAWMOVETYPECODE.DIAGONAL_MOVE :
                    SxY_Move(e.Graphics);
                    break;
                case SmartScreenSaver.TEXTDRAWMOVETYPECODE.FLICKER_RANDOM :
                    Random_Move(e.Graphics);
                    break;
            }
        }

        private void SmartScreenSaverForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (timer1 != null)
            {
                timer1.Enabled = false;
            }
            this.Close();
        }

        private void Random_Move(Graphics g)
        {
            int x;
            int y;

            // Ｘ軸用のRandom
            x = indexRandom.Next(info.iDisplayWidth - eOfs);
            // Ｙ軸用のRandom
            y = indexRandom.Next(info.iDisplayHeight - sOfs);
            // Keeps the top strip one text-height tall empty: with height 600 and sOfs 20, y ends
            // up in 20..579.
            if (y < sOfs)
            {
                y = sOfs;
            }

            if (drawX != -1)
            {
                g.DrawRectangle(clearPen, drawX, drawY, eOfs, sOfs);
            }
            // Advances the colour before drawing, so with three brushes the index runs 1, 2, 0, 1
            // and so on; with one brush it stays 0.
            g.DrawString(info.strMessage, drawFont, eBrushs[eIndex < eBrushs.Length - 1 ? (++eIndex) : (eIndex = 0)], x, y);
            drawX = x;
            drawY = y;
        }

        // 共有部分を一括調整
        private void CommonRndPos()
        {
            // Changes the colour on every bounce, wrapping to 0 after the last brush.
            eIndex = eIndex < eBrushs.Length - 1 ? eIndex + 1 : 0;
            sxyIndex++;
            // On the third bounce the counter resets and both step sizes are redrawn, keeping each
            // axis's current sign so the direction doesn't flip.
            if (sxyIndex < 3)
            {
                // 何もしない
            }
            else
            {
                sxyIndex = 0;
                // Ｘ軸
                if (sxOfs < 0)
                {
                    sxOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                    sxOfs = -sxOfs;
                }
                else
                {
                    sxOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                }
                // Ｙ軸
                if (syOfs < 0)
                {
                    syOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                    syOfs = -syOfs;
                }
                else
                {
                    syOfs = indexRandom.Next(1, info.iMoveSpeedStepMax);
                }
            }
        }

        // Ｘ軸とＹ軸移動
        private void SxY_Move(Graphics g)
        {
            // Ｘ軸
            drawX += sxOfs;
            // Each axis is tested separately, so a corner hit calls CommonRndPos twice and counts
            // as two bounces.
            if (drawX < 0)
            {
                sxOfs = -sxOfs;
                CommonRndPos();
            }
            else if (drawX + eOfs > this.Width)
            {
                sxOfs = -sxOfs;
                CommonRndPos();
            }

            // Ｙ軸
            drawY += syOfs;
            if (drawY < 0)
            {
                syOfs = -syOfs;
                CommonRndPos();
            }
            else if (drawY + sOfs > this.Height)
            {
                syOfs = -syOfs;
                CommonRndPos();
            }

            // Clamps the position after the move, since a step can carry the text past an edge; a
            // box 40 wide at x 790 on an 800-wide form is pulled back to x 760.
            if (drawX + eOfs >= this.Width)
            {
                drawX = this.Width - eOfs;
            }
            if (drawX < 0)
            {
                drawX = 0;
            }
            if (drawY + sOfs >= this.Height)
            {
                drawY = this.Height - sOfs;
            }
            if (drawY < 0)
            {
                drawY = 0;
            }
            g.DrawString(info.strMessage, drawFont
                , eBrushs[eIndex], drawX, drawY);
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Only requests a repaint; the move itself happens in Paint, so the text advances one
            // step per iRefreshInterval milliseconds.
            Invalidate();
        }

        /// <summary>
        /// Releases the timer, font, pen and brushes made in Load, and disables the timer first so
        /// no tick arrives during teardown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
			    if (components != null)
			    {
			        components.Dispose();
			    }
			    if (timer1 != null)
			    {
			        timer1.Enabled = false;
			        timer1.Dispose();
			    }
			    if (drawFont != null)
			    {
			        drawFont.Dispose();
			    }
			    if (clearPen != null)
			    {
			        clearPen.Dispose();
			    }
			    if (eBrushs != null)
			    {
			        foreach (Brush b in eBrushs)
			        {
			            if (b != null)
			            {
			                b.Dispose();
			            }
			        }
			    }
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(358, 130);
            //
            // SmartScreenSaverForm
            //
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "SmartScreenSaverForm";
            this.Text = "SmartScreenSaverForm";
            this.TopMost = true;
            this.Load += new EventHandler(this.SmartScreenSaverForm_Load);
            this.MouseUp += new MouseEventHandler(this.SmartScreenSaverForm_MouseUp);
            this.Paint += new PaintEventHandler(this.SmartScreenSaverForm_Paint);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
