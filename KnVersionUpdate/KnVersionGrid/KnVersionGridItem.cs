/*
 * One row of the update grid: a fixed-height header panel (pnlItem) draws the expand icon, version
 * text, version and download status over a progress bar, and a content panel (pnlContent) below it
 * shows the wrapped description. Clicking the header toggles the content panel, resizes the whole
 * control to header plus measured text height, and raises OnZoomStatusChanged so the owning list
 * can re-layout. Mouse wheel input is passed on through OnMouseWheelEvent. SetVersionItem keeps
 * the caller's KnVersionItem reference, so SetProgress writes progress and status straight into
 * it. All drawing goes to an offscreen bitmap that is then copied onto the panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnVersionGridItem : UserControl
    {
        #region 事件委托

        /// <summary>
        /// 内容区状态发生改变
        /// </summary>
        public delegate void ZoomStatusChanged(string version, KnVersionGridItem gridItem);

        /// <summary>
        /// Raised after every height change made by SetContentShow, carrying the bound version
        /// string.
        /// </summary>
        public event ZoomStatusChanged OnZoomStatusChanged;

        /// <summary>
        /// isScrollDown is true when the wheel delta is negative.
        /// </summary>
        public delegate void MouseWheelEvent(bool isScrollDown, KnVersionGridItem gridItem);
        /// <summary>
        /// 当出现滚动事件时触发
        /// </summary>
        public event MouseWheelEvent OnMouseWheelEvent;
        #endregion
        /// <summary>
        /// Replaced by SetVersionItem; until then the row draws empty strings with no progress.
        /// </summary>
        private KnVersionItem versionItem = new KnVersionItem();
        private KnGridItemStyle style = new KnGridItemStyle();
        /// <summary>
        /// Bounds of the expand icon, set by IniLayout; a click anywhere on the header toggles the
        /// content, not just one inside this area.
        /// </summary>
        private Rectangle zoomArea = new Rectangle(0, 0, 1, 1);
        private RectangleF contentRectangle = new RectangleF(0, 0, 1, 1);
        private RectangleF versionRectangle = new RectangleF(0, 0, 1, 1);
        private RectangleF statusRectangle = new RectangleF(0, 0, 1, 1);
        /// <summary>
        /// zoomImage1 is drawn while the content is collapsed and zoomImage2 while it is shown;
        /// download_finish replaces download_default once status is true.
        /// </summary>
        private Image zoomImage1 = null;
        private Image zoomImage2 = null;
        private Image download_default = null;
        private Image download_finish = null;

        public KnVersionGridItem()
        {
            InitializeComponent();
        }

        #region 控制委托
        public void SetStyle(KnGridItemStyle style)
        {
            this.style = style;
            RefreshImage();
        }
        #endregion
        #region 公共处理

        /// <summary>
        /// 对版本实例赋值
        /// </summary>
        public void SetVersionItem(KnVersionItem item)
        {
            this.versionItem = item;
        }
        /// <summary>
        /// 对升级设置进度
        /// </summary>
        public void SetProgress(double progress)
        {
            // Reaching 100 sets status, and nothing here clears it again; the header is redrawn at
            // once through a fresh Graphics rather than waiting for a Paint.
            versionItem.progress = progress;
            if (progress >= 100)
            {
                versionItem.status = true;
            }
            using (Graphics graphics = pnlItem.CreateGraphics()) InvokeDrawItem(graphics);
        }

        /// <summary>
        /// 设置升级内容是否显示
        /// </summary>
        public void SetContentShow(bool isShow)
        {
            // Expanded height is the header plus the measured text: a 34-pixel header and 47
            // pixels of text give 81.
            if (isShow)
            {
                int contentHeight;
                using (Graphics graphics = pnlContent.CreateGraphics()) contentHeight = GetContentHeight(graphics);
                Height = pnlItem.Height + contentHeight;
                pnlContent.Visible = true;
            }
            else
            {
                Height = pnlItem.Height;
                pnlContent.Visible = false;
            }
            // Fires for both expanding and collapsing, so the owner can recompute the total
            // height.
            if (OnZoomStatusChanged == null)
                return;
            OnZoomStatusChanged(this.versionItem.version, this);
        }

        public void SetContentShow()
        {
            // Toggles the content, then redraws the header so the expand icon matches the new
            // state.
            SetContentShow(!pnlContent.Visible);
            using (Graphics graphics = pnlItem.CreateGraphics()) InvokeDrawItem(graphics);
        }
        #endregion

        #region 控件处理
        private void KnVersionGridItem_Load(object sender, EventArgs e)
        {
            // Layout and images must exist before the first Paint, so they are prepared before the
            // handlers are attached; the content starts collapsed.
            IniLayout();
            RefreshImage();
            pnlContent.Visible = false;
            pnlItem.Paint += new PaintEventHandler(pnlItem_Paint);
            pnlContent.Paint += new PaintEventHandler(pnlContent_Paint);
            pnlItem.MouseDown += new MouseEventHandler(pnlItem_MouseDown);
            pnlItem.SizeChanged += new EventHandler(pnlItem_SizeChanged);
            pnlItem.MouseWheel += new MouseEventHandler(pnlItem_MouseWheel);
            pnlItem.MouseMove += new MouseEventHandler(pnlItem_MouseMove);
            pnlContent.MouseWheel += new MouseEventHandler(pnlContent_MouseWheel);
            pnlContent.MouseMove += new MouseEventHandler(pnlContent_MouseMove);
            pnlContent.SizeChanged += new EventHandler(pnlContent_SizeChanged);
        }

        private void IniLayout()
        {
            // The 16x16 expand icon sits 6 pixels from the left, vertically centred with a 2-pixel
            // downward nudge: a 34-pixel header gives Y = (34 - 16 + 4) / 2 = 11.
            zoomArea = new Rectangle(6, (pnlItem.Height - 16 + 4) / 2, 16, 16);
            float x = 0;
            float width = KnVersionGridHelper.GetColumnWidth(Width, "Content");
            contentRectangle = new RectangleF(x, 0, width, pnlItem.Height);
            x += width;
            width = KnVersionGridHelper.GetColumnWidth(Width, "Version");
            versionRectangle = new RectangleF(x, 0, width, pnlItem.Height);
            x += width;
            width = KnVersionGridHelper.GetColumnWidth(Width, "Status");
            statusRectangle = new RectangleF(x, 0, width, pnlItem.Height);
        }

        private void RefreshImage()
        {
            zoomImage1 = KnVersionImage.GetImage("zoom_1");
            zoomImage2 = KnVersionImage.GetImage("zoom_2");
            download_default = KnVersionImage.GetImage("download_default");
            download_finish = KnVersionImage.GetImage("download_finish");
        }
        #endregion

        #region 事件响应
        private void pnlContent_SizeChanged(object sender, EventArgs e)
        {
            // Skips the redraw while the row is hidden; otherwise the content is redrawn right
            // after a resize.
            if (!this.Visible)
                return;
            using (Graphics graphics = pnlContent.CreateGraphics()) DrawContent(graphics);
        }

        private void pnlContent_MouseMove(object sender, MouseEventArgs e)
        {
            // Taking focus on hover lets the panel receive wheel events without a click.
            pnlContent.Focus();
        }

        private void pnlContent_MouseWheel(object sender, MouseEventArgs e)
        {
            if (OnMouseWheelEvent == null)
                return;
            // A negative delta is a downward wheel turn.
            OnMouseWheelEvent(e.Delta < 0, this);
        }

        private void pnlItem_MouseMove(object sender, MouseEventArgs e)
        {
            pnlItem.Focus();
        }

        private void pnlItem_MouseWheel(object sender, MouseEventArgs e)
        {
            if (OnMouseWheelEvent == null)
                return;
            OnMouseWheelEvent(e.Delta < 0, this);
        }

        private void pnlContent_Paint(object sender, PaintEventArgs e)
        {
            DrawContent(e.Graphics);
        }

        private void pnlItem_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawItem(e.Graphics);
        }

        private void pnlItem_MouseDown(object sender, MouseEventArgs e)
        {
            SetContentShow();
        }

        private void pnlItem_SizeChanged(object sender, EventArgs e)
        {
            IniLayout();
        }

        #endregion
        #region 内容绘制

        private void InvokeDrawItem(Graphics g)
        {
            Action del = delegate
            {
                DrawItem(g);
            };
            // When the caller is not on the control's thread, the drawing is marshalled to that
            // thread through Invoke.
            if (InvokeRequired)
            {
                Invoke(del);
            }
            else
            {
                DrawItem(g);
            }
        }
        /// <summary>
        /// 绘制单行内容
        /// </summary>
        private void DrawItem(Graphics graphics)
        {
            // A zero-size bitmap cannot be created, so nothing is drawn while the header has no
            // area.
            if (pnlItem.Width == 0 || pnlItem.Height == 0)
                return;
            Bitmap bitmap = new Bitmap(pnlItem.Width, pnlItem.Height);
            Graphics g = Graphics.FromImage(bitmap);
            SolidBrush foreTex = new SolidBrush(style.ItemForeColor);
            g.Clear(style.ItemBackColor);
            // The bar width scales with the control width: 380 pixels at 50 percent fills 190, and
            // a width that rounds up to 0 draws no bar.
            double prograssWidth = (this.Width / 100f) * versionItem.progress;
            if ((int)Math.Ceiling(prograssWidth) > 0)
                using (SolidBrush prograssBrush = new SolidBrush(style.ItemPrograssColor)) g.FillRectangle(prograssBrush, 0, 0, (int)Math.Ceiling(prograssWidth), this.Height);
            g.DrawImage(pnlContent.Visible ? zoomImage2 : zoomImage1, zoomArea);
            SizeF size = g.MeasureString(versionItem.text, style.ItemFont);
            // The text starts right after the icon, at X 22 for the default icon area, and sits
            // 1.5 pixels below the vertical centre.
            g.DrawString(versionItem.text, style.ItemFont, foreTex, zoomArea.X + zoomArea.Width, (pnlItem.Height - size.Height + 3) / 2);

            size = g.MeasureString(versionItem.version, style.ItemFont);
            g.DrawString(versionItem.version, style.ItemFont, foreTex, versionRectangle.X + (versionRectangle.Width - size.Width) / 2, (pnlItem.Height - size.Height) / 2);
            // Both status images are centred using download_default's size.
            g.DrawImage(versionItem.status ? download_finish : download_default, statusRectangle.X + (statusRectangle.Width - download_default.Width) / 2, (pnlItem.Height - download_default.Height + 2) / 2);
            using (Pen pen = new Pen(style.ItemBorderColor)) g.DrawRectangle(pen, 0, 0, pnlItem.Width - 1, pnlItem.Height - 1);
            graphics.DrawImage(bitmap, 0, 0);//将图形绘制到指定区域内
            foreTex.Dispose();
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Must follow the same wrapping rules as DrawContent so the expanded height fits the drawn
        /// text: spaces advance 6 pixels, each \r or \n starts a new row (so \r\n counts as two),
        /// and a glyph that would pass pnlItem.Width wraps to a new row starting at X 20.
        /// </summary>
        private int GetContentHeight(Graphics graphics)
        {
            SizeF size;
            // Layout starts 5 pixels from the top with a 20-pixel left margin; each glyph advances
            // by its measured width (Mono's MeasureString adds no padding, so none is taken off).
            int height = 5;
            float sumWidth = 20;          
            int bWidth = 6;
            //计算文字的真实高度
            string strContent = "";
            for (int i = 0; i < versionItem.content.Length; i++)
            {
                strContent = versionItem.content[i].ToString();
                if (strContent == " ")
                {
                    sumWidth += bWidth;
                    continue;
                }
                else if (strContent == "\r")
                {
                    height += style.ContentRowHeight;
                    sumWidth = 20;
                    continue;
                }
                else if (strContent == "\n")
                {
                    height += style.ContentRowHeight;
                    sumWidth = 20;
                    continue;
                }
                else
                {
                    //当前要绘制的文字宽度
                    size = graphics.MeasureString(strContent, style.ContentFont);
                    //本身加上测量宽度大于绘制矩形宽度
                    if (sumWidth + size.Width > pnlItem.Width)
                    {
                        height += style.ContentRowHeight;
                        sumWidth = 20;
                    }
                    // Advances by the width rounded up to whole pixels, exactly as DrawContent
                    // does.
                    sumWidth += (int)Math.Ceiling(size.Width);
                    continue;
                }
            }
            // The last row is counted here, plus a 2-pixel margin: content "ab\ncd" with a row
            // height of 20 gives 5 + 20 + 20 + 2 = 47.
            return height + style.ContentRowHeight + 2;
        }

        /// <summary>
        /// 绘制升级内容
        /// </summary>
        private void DrawContent(Graphics graphics)
        {
            // Row height, wrap width and start positions repeat GetContentHeight; changing one
            // without the other makes the text run past the panel or leaves a gap below it.
            if (pnlContent.Width == 0 || pnlContent.Height == 0)
                return;
            SizeF size;
            int height = 5;//刚开始的 确定第一行的行头.+rowHeight进行换行
            float sumWidth = 20;//刚开始的坐标:来确定第一个字的起始位置 +size.Width来确定下一个字的位置
            int bWidth = 6;//当值是" "时,加上一个 空格
            SolidBrush foreTex = new SolidBrush(style.ContentForeColor);
            Bitmap bitmap = new Bitmap(pnlContent.Width, pnlContent.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(style.ContentBackColor);
            string strContent = "";
            for (int i = 0; i < versionItem.content.Length; i++)
            {
                strContent = versionItem.content[i].ToString();
                if (strContent == " ")
                {
                    sumWidth += bWidth;
                    continue;
                }
                else if (strContent == "\r")
                {
                    height += style.ContentRowHeight;
                    sumWidth = 20;
                    continue;
                }
                else if (strContent == "\n")
                {
                    height += style.ContentRowHeight;
                    sumWidth = 20;
                    continue;
                }
                else
                {
                    //当前要绘制的文字宽度
                    size = g.MeasureString(strContent, style.ContentFont);
                    //本身加上测量宽度大于绘制矩形宽度
                    if (sumWidth + size.Width > pnlItem.Width)
                    {
                        //换行
                        height += style.ContentRowHeight;
                        // A wrapped glyph is drawn at the start of the new row.
                        sumWidth = 20;
                        g.DrawString(strContent, style.ContentFont, foreTex, sumWidth, height);
                    }
                    else
                    {
                        g.DrawString(strContent, style.ContentFont, foreTex, sumWidth, height);
                    }
                    sumWidth += (int)Math.Ceiling(size.Width);
                    continue;
                }
            }

            // The border and the copy to the screen follow the same offscreen pattern as DrawItem.
            using (Pen pen = new Pen(style.ContentBorderColor)) g.DrawRectangle(pen, 0, 0, pnlContent.Width - 1, pnlContent.Height - 1);
            graphics.DrawImage(bitmap, 0, 0);//将图形绘制到指定区域内
            foreTex.Dispose();
            g.Dispose();
            bitmap.Dispose();
        }

        #endregion

        #region 组件设计器生成的代码

        private IContainer components = null;
        private Panel pnlItem;
        private Panel pnlContent;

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
            this.pnlItem = new Panel();
            this.pnlContent = new Panel();
            this.SuspendLayout();
            // 
            // pnlItem
            // 
            this.pnlItem.Dock = DockStyle.Top;
            this.pnlItem.Location = new Point(0, 0);
            this.pnlItem.Name = "pnlItem";
            this.pnlItem.Size = new Size(381, 34);
            this.pnlItem.TabIndex = 0;
            // 
            // pnlContent
            // 
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(0, 34);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(381, 110);
            this.pnlContent.TabIndex = 1;
            // 
            // KnVersionGridItem
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.pnlItem);
            this.Name = "KnVersionGridItem";
            this.Size = new Size(381, 144);
            this.Load += new EventHandler(this.KnVersionGridItem_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// 版本实例
    /// </summary>
    public class KnVersionItem
    {
        /// <summary>
        /// index is the insertion order assigned by the grid; progress is a percentage, status
        /// turns true once progress reaches 100, and content is the description wrapped in the
        /// content panel.
        /// </summary>
        public int index = 0;
        public string text = string.Empty;
        public string version = string.Empty;
        public string content = string.Empty;
        public double progress = 0;
        public bool status = false;
    }
}
