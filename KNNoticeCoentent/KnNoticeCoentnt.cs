/*
 * Draws a list of notice texts character by character onto an off-screen bitmap and copies it to
 * the main panel, with a vertical scroll bar shown only when the laid-out text is taller than the
 * panel. The constructor keeps only each notice's text, and Load builds the scroll bar and hooks
 * the wheel and mouse-move events. Each paint redraws, then sizes the scroll bar from the row
 * count that drawing produced. The scroll position offsetY is counted in rows and is shared by the
 * wheel handler, the scroll bar event and the drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using ElteRio.TradeApi;
using TorriBex;
using TorriBex.KnFrameForm;

namespace KNNoticeCoentent
{
    public partial class KnNoticeCoentnt : KnFrameForm
    {
        #region 变量
        /// <summary>
        /// Height in pixels of one text row, set to 18 by each DrawWrappedText call and used to
        /// turn offsetY rows into pixels.
        /// </summary>
        private int messageHeight = 0;
        /// <summary>
        /// Scroll position in rows, not pixels; it can be fractional because the scroll bar reports
        /// a float and its Maximum can be fractional.
        /// </summary>
        private float offsetY = 0;
        /// <summary>
        /// Rows laid out by the last DrawWrappedText call, including two per notice for the gap
        /// after it.
        /// </summary>
        private int rowCount = 0;
        private KnNoticeCoentntStyle style = new KnNoticeCoentntStyle();
        /// <summary>
        /// IniScrollBar creates a new instance on Load, and only that one is added to the panel.
        /// </summary>
        private TorriBex.KNScrollBar.KnScrollBar scrollBar = new TorriBex.KNScrollBar.KnScrollBar();

        private List<string> messageData = new List<string>();
        #endregion


        #region 重写窗口动作
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        public KnNoticeCoentnt(List<KNTNoticeField> data)
        {
            InitializeComponent();
            // A null field list throws here; an empty list leaves nothing to draw.
            messageData = data.Select(e => e.noticeCentent).ToList();
        }

        public void SetStyle(KnNoticeCoentntStyle style)
        {
            this.style = style;
            SetFrameStyle(style.fromStyle);
        }


        /// <summary>
        /// 初始化滚动条
        /// </summary>
        private void IniScrollBar()
        {
            scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = 10; //滚动条宽度
            // Pinned to the panel's right edge at full height; the range 0 to 1 holds until
            // SetScrollBar sets the real one on the first paint.
            scrollBar.Location = new Point(pnlMain.Width - scrollBar.Width, 0);
            scrollBar.Height = pnlMain.Height;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 1;
            pnlMain.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(scrollBar_BarValueChangedEvent);
        }

        /// <summary>
        /// 处理滚动条的值改变时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value">value为滚动条的值</param>
        void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // Skips the redraw when the value is already stored in offsetY, so a repeated value
            // causes no second redraw.
            if (offsetY == value) return;
            offsetY = value;
            Draw();
        }

        private void KnNoticeCoentnt_Load(object sender, EventArgs e)
        {
            IniScrollBar();
            pnlMain.BackColor = style.PanelBackColor;
            pnlMain.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.panelShow_MouseWheel);
            pnlMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseMove);
            scrollBar.SetScrollBarStyle(style.scrollBarStyle);
        }

        private void pnlMain_MouseMove(object sender, MouseEventArgs e)
        {
            // Focusing the panel on mouse movement lets it receive the wheel events hooked in
            // Load.
            pnlMain.Focus();
        }

        private void panelShow_MouseWheel(object sender, MouseEventArgs e)
        {
            SetMouseWheel(e.Delta);
        }

        /// <summary>
        ///  设置滚动条，这里主要是设置滚动条的最大最小值 和具体的尺寸
        /// </summary>
        private void SetScrollBar()
        {
            // rowCount and messageHeight are only set by DrawWrappedText, so Draw must run
            // before this check.
            if (rowCount * messageHeight > pnlMain.Height)
            {
                scrollBar.Location = new Point(pnlMain.Width - scrollBar.Width, 0);
                scrollBar.Height = pnlMain.Height;
                scrollBar.Minimum = 0;
                // Maximum is the number of rows beyond one panel height: a 477-pixel panel with
                // 18-pixel rows holds 26.5 rows, so 40 rows give Maximum 13.5, letting the last
                // row reach the bottom.
                scrollBar.Maximum = rowCount - (pnlMain.Height * 1.0f / messageHeight);
                // Passes the visible height and the total text height, 477 and 720 pixels in the
                // 40-row example.
                scrollBar.SetSlide(pnlMain.Height, rowCount * messageHeight);
                // A repaint keeps the current position, clamped to the new range.
                if (offsetY > scrollBar.Maximum)
                {
                    offsetY = scrollBar.Maximum;
                    // Redraws at once, since the text was just drawn with the larger offset.
                    Draw();
                }
                scrollBar.SetValue(offsetY);
                scrollBar.Visible = true;
            }
            else
            {
                // The text fits in the panel, so the bar is hidden and the offset returns to the
                // top.
                scrollBar.Visible = false;
                scrollBar.SetValue(0);
                offsetY = 0;
            }
        }

        /// <summary>
        /// 鼠标滚动事件
        /// </summary>
        /// <param name="delta"></param>
        public void SetMouseWheel(int delta)
        {
            //滚动条不可见，则直接放回
            if (!scrollBar.Visible) return;
            // Only the sign of the delta counts: any wheel step, whatever its size, moves one row.
            if (delta < 0)        //向下滚
            {
                ScrollEvent(true);
            }
            else
            {
                ScrollEvent(false);
            }
        }

        /// <summary>
        /// 滚动条滚动的响应
        /// </summary>
        /// <param name="scrollDown"></param>
        private void ScrollEvent(bool scrollDown)
        {
            if (scrollDown)
            {
                if (offsetY >= scrollBar.Maximum) return;
                // Steps one row and clamps: an offset of 13 with Maximum 13.5 moves to 13.5, not
                // 14.
                offsetY = Math.Min(offsetY + 1, scrollBar.Maximum);
            }
            else
            {
                if (offsetY <= scrollBar.Minimum) return;
                // Steps one row up, stopping at Minimum, so an offset of 0.5 goes to 0.
                offsetY = Math.Max(offsetY - 1, scrollBar.Minimum);
            }
            scrollBar.SetValue(offsetY);
            Draw();
        }

        private void DrawWrappedText(Graphics g)
        {
            SizeF temSizeF;
            string tempCharacter = "";
            // The first row starts 15 pixels down and 35 in; rows begun by a wrap or carriage
            // return start 15 in, and each new notice starts again at 35.
            int resultY = 15;
            int resultX = 35;
            // Row height is fixed at 18 pixels whatever the font, and the row count restarts from
            // zero on each pass.
            messageHeight = 18;
            tempCharacter = "";
            rowCount = 0;
            foreach (string data in messageData)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    tempCharacter = data[i].ToString();
                    // A carriage return only moves to a new row and is not drawn or measured.
                    if (tempCharacter == "\r")
                    {
                        resultY += messageHeight;
                        resultX = 15;
                        rowCount++;
                    }
                    else
                    {
                        temSizeF = KnFontHelper.CalculateTextSize(g, tempCharacter, style.foreFont);
                        // Each character advances by its measured width (Mono's MeasureString adds
                        // no padding around the glyph, so none is taken off); the row wraps once
                        // that would pass 35 pixels short of the panel's right edge.
                        if ((resultX + temSizeF.Width) > (pnlMain.Width - 35))
                        {
                            resultY += messageHeight;
                            resultX = 15;
                            rowCount++;
                            // Drawn at the start of the new row; y is shifted up by offsetY rows,
                            // so an offset of 2 moves everything 36 pixels up.
                            g.DrawString(tempCharacter, style.foreFont, style.fontBrush, resultX, resultY - offsetY * messageHeight);
                        }
                        else
                        {
                            g.DrawString(tempCharacter, style.foreFont, style.fontBrush, resultX, resultY - offsetY * messageHeight);
                        }
                        // Width is rounded up, so a 7.2-pixel glyph advances 8 pixels.
                        resultX = resultX + (int)Math.Ceiling(temSizeF.Width);
                    }
                }
                // The next notice starts two rows down, leaving one blank row between notices, and
                // both rows count toward the scroll range.
                resultY += messageHeight * 2;
                resultX = 35;
                rowCount += 2;
            }
        }

        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            Draw();
            SetScrollBar();
        }

        private void Draw()
        {
            // A zero-size bitmap cannot be created, so drawing is skipped while the panel has no
            // area.
            if (pnlMain.Width == 0 || pnlMain.Height == 0) return;
            // The whole frame is drawn off-screen first, so the panel receives it finished in one
            // copy.
            using (Bitmap objBitmap = new Bitmap(pnlMain.Width, pnlMain.Height))  //设置图片的长和宽
            using (Graphics g = Graphics.FromImage(objBitmap))    //初始化g
            {
                g.Clear(style.PanelBackColor);
                DrawWrappedText(g);
                // Uses CreateGraphics rather than the paint event's Graphics, so Draw also works
                // when called from the scroll and wheel handlers outside a paint.
                using (Graphics panelGraphics = pnlMain.CreateGraphics())
                {
                    panelGraphics.DrawImage(objBitmap, 0, 0);
                }
            }
        }
    }
}
