/*
 * Draws drop-down menus with colours from a KnToolStripStyle: a plain background, a left image
 * column with an optional watermark and margin line, highlighted selected items, thin separators
 * and coloured arrows. The background, image-margin and item-image overrides customise only strips
 * that are ToolStripDropDown and hand the rest to the base ToolStripRenderer. The style object is
 * set through SetToolStripType and read on every paint. OffsetMargin is the shared width of the
 * left column, and when IsDrawLogo is on, highlights and separators are shifted right by it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DorriVik.BravaTor
{
    public class KnUserMenuRenderer : ToolStripRenderer
    {
        #region variable

        /// <summary>
        /// Width of the left image column in pixels; also the horizontal shift applied to
        /// highlights and separators when IsDrawLogo is set.
        /// </summary>
        private static readonly int OffsetMargin = 24;

        Image watermark = null;
        public Image Watermark
        {
            get { return watermark; }
            set { watermark = value; }
        }
        
        KnToolStripStyle toolStripStyle = new KnToolStripStyle();

        #endregion
        /// <summary>
        /// 样式构造
        /// </summary>
        public KnUserMenuRenderer()
        {
        }
        /// <summary>
        /// Stores the reference, not a copy, so later changes to the style object show on the next
        /// repaint. The text, separator and arrow overrides read it on every call, so it must not
        /// be null.
        /// </summary>
        public void SetToolStripType(KnToolStripStyle style)
        {
            this.toolStripStyle = style;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {

            ToolStrip toolstrip = e.ToolStrip;
            Graphics g = e.Graphics;
            Rectangle rect = e.AffectedBounds;


            // Drop-downs get a solid fill in BackNormalColor; other strips keep the base drawing.
            if (toolstrip is ToolStripDropDown)
            {
                using (SolidBrush sb = new SolidBrush(toolStripStyle.BackNormalColor))
                {
                    g.FillRectangle(sb, rect);
                }
            }
            else
            {
                base.OnRenderToolStripBackground(e);
            }
        }

        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            ToolStrip toolstrip = e.ToolStrip;
            Graphics g = e.Graphics;
            Rectangle rect = e.AffectedBounds;

            if (toolstrip is ToolStripDropDown)
            {
                bool toolLeftRight = toolstrip.RightToLeft == RightToLeft.Yes;
                //计算一条菜单的大小
                Rectangle imgMargin = rect;
                imgMargin.Width = OffsetMargin;

                //计算一条黑色分隔线大小
                Rectangle sepMargin = rect;
                sepMargin.Width = OffsetMargin;
                // Left to right, sepMargin starts 2 px right of the bounds, and imgMargin.X =
                // sepMargin.Right - 24 lands on the same X; bounds at X 0 give a column from 2 to
                // 26. Right to left, sepMargin starts 2 px left and imgMargin sits a further 24 px
                // left; X 0 gives -26 to -2.
                if (toolLeftRight)
                {
                    sepMargin.X -= 2;
                    imgMargin.X = sepMargin.X - OffsetMargin;
                }
                else
                {
                    sepMargin.X += 2;
                    imgMargin.X = sepMargin.Right - OffsetMargin;
                }
                // Trims one pixel from the top and the bottom; the watermark check below compares
                // against this reduced height.
                sepMargin.Y += 1;
                sepMargin.Height -= 2;

                //画一条菜单背景
                using (SolidBrush sb = new SolidBrush(toolStripStyle.LeftImageBackColor))
                {
                    g.FillRectangle(sb, imgMargin);
                }
                // The watermark is drawn only when logos are enabled, an image is set and the
                // image is shorter than the margin. Its position uses only sepMargin's width and
                // height: a 200 px tall margin with a 20x60 image puts it at (4, 140), aligned to
                // the bottom.
                if (toolStripStyle.IsDrawLogo && this.watermark != null && sepMargin.Height>this.watermark.Height)
                {                    
                    g.DrawImage(watermark, sepMargin.Width-this.watermark.Width, sepMargin.Height - this.watermark.Height);
                }

                //画一条边框线
                Point p1, p2;

                // The margin line sits on the column's inner edge: at the left edge X when right
                // to left, otherwise at Right - 1, the last pixel inside the column.
                if (toolLeftRight)
                {
                    p1 = new Point(imgMargin.X, imgMargin.Y);
                    p2 = new Point(imgMargin.X, imgMargin.Bottom);
                }
                else
                {
                    p1 = new Point(imgMargin.Right - 1, imgMargin.Y);
                    p2 = new Point(imgMargin.Right - 1, imgMargin.Bottom);
                }

                if (toolStripStyle.IsDrawMarginLine)
                {
                    using (Pen p = new Pen(this.toolStripStyle.MarginLineColor))
                    {
                        g.DrawLine(p, p1, p2);
                    }
                }

            }
            else
            {
                base.OnRenderImageMargin(e);
            }

        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {

            Graphics g = e.Graphics;
            ToolStrip toolstrip = e.ToolStrip;
            // The text colour is chosen before the highlight is painted, and the base call at the
            // end draws the text over the highlight.
            e.TextColor = e.Item.Selected ? 
                toolStripStyle.ForeSelectColor : toolStripStyle.ForeColor;
            Rectangle rect = e.TextRectangle;
            int offset = toolStripStyle.IsDrawLogo ? OffsetMargin : 0;
            
            if ((toolstrip is ToolStripDropDown) && ((e.Item) is ToolStripMenuItem))
            {
                e.TextRectangle = rect;
            }

            // Items with empty text get no highlight. Otherwise the content rectangle is narrowed
            // by the offset: with logos on, a 0,0,150,22 box becomes 24,0,126,22, leaving the
            // image column unpainted.
            if (e.Item.Selected)
            {
                if (e.Text != "")
                {
                    Rectangle textBox = e.Item.ContentRectangle;
                    g.FillRectangle(new SolidBrush(toolStripStyle.BackSelectColor),
                        new Rectangle(textBox.X + offset, textBox.Y, textBox.Width - offset, textBox.Height));
                    g.DrawRectangle(new Pen(toolStripStyle.SelectBorderColor),
                         new Rectangle(textBox.X + offset, textBox.Y, textBox.Width - offset, textBox.Height));
                }
            }

            base.OnRenderItemText(e);

        }

        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            Graphics g = e.Graphics;
            int offset = toolStripStyle.IsDrawLogo ? OffsetMargin : 0;
            // Draws a one-pixel bar at half the item height instead of calling the base, starting
            // 3 px past the offset; with logos on and a 150 px item, it starts at x 27 and is 126
            // px wide.
            g.FillRectangle(new SolidBrush(toolStripStyle.SeparatorColor), 
                new Rectangle(offset + 3, e.Item.Height / 2, e.Item.Width - offset, 1));

        }

        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            ToolStrip toolstrip = e.ToolStrip;
            Graphics g = e.Graphics;
            if ((toolstrip is ToolStripDropDown) && ((e.Item) is ToolStripMenuItem))
            {
                int offset = toolStripStyle.IsDrawLogo ? OffsetMargin : 0;

                ToolStripMenuItem item = (ToolStripMenuItem)e.Item;
                // Checked items return here, so neither this method nor the base draws their
                // image.
                if (item.Checked)
                {
                    return;
                }

                Rectangle imgRect = e.ImageRectangle;
                
                // The image goes into a fixed 20x20 box at (2, 2) of the item, whatever rectangle
                // the layout computed.
                imgRect = new Rectangle(2, 2, 20, 20);
                ToolStripItemImageRenderEventArgs eimg = new ToolStripItemImageRenderEventArgs(g, e.Item, e.Image, imgRect);
                base.OnRenderItemImage(eimg);


            }
            else
            {
                base.OnRenderItemImage(e);
            }
        }

        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // Arrows take SeparatorColor, and the base then draws them in that colour.
            e.ArrowColor = this.toolStripStyle.SeparatorColor;
            base.OnRenderArrow(e);

        }
    }
}
