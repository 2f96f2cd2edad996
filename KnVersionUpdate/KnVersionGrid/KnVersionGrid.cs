/*
 * Shows pending version updates as a titled three-column grid with a custom vertical scroll bar.
 * AddItem stores one KnVersionItem per version string, then creates or reuses a KnVersionGridItem
 * row for it. The rows are stacked in pnlItems, which sits inside the clipping panel pnlShow.
 * Scrolling works by moving pnlItems to a negative Y (offsetY). SetScrollBar recomputes the height
 * of pnlItems from all rows and must run after any row changes height, which rows signal through
 * OnZoomStatusChanged. Download progress reaches a row by its version string through
 * SetGridItemPrograss.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using KnVersionUpdate.KnVersionScrollBar;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnVersionGrid : UserControl
    {
        /// <summary>
        /// Column bounds for the title bar, in pnlTitle coordinates; IniLayout replaces the 1x1
        /// placeholders on Load and whenever pnlTitle is resized.
        /// </summary>
        private RectangleF contentRectangle = new RectangleF(0, 0, 1, 1);
        private RectangleF versionRectangle = new RectangleF(0, 0, 1, 1);
        private RectangleF statusRectangle = new RectangleF(0, 0, 1, 1);
        private KnGridStyle style = new KnGridStyle();
        /// <summary>
        /// Both dictionaries are keyed by the version string, so adding a version twice updates the
        /// existing entry and row instead of adding a second one.
        /// </summary>
        private Dictionary<string, KnVersionItem> versionItems = new Dictionary<string, KnVersionItem>();
        private Dictionary<string, KnVersionGridItem> versionGridItems = new Dictionary<string, KnVersionGridItem>();
        private KnVersionUpdate.KnVersionScrollBar.KnScrollBar scrollBar = new KnScrollBar();
        /// <summary>
        /// Current vertical position of pnlItems inside pnlShow; it is zero or negative, the
        /// negated scroll value.
        /// </summary>
        private int offsetY = 0;

        public KnVersionGrid()
        {
            InitializeComponent();
            IniScrollBar();
        }

        #region ScrollBar

        /// <summary>
        /// 初始化滚动条
        /// </summary>
        private void IniScrollBar()
        {
            // Replaces the instance from the field initializer; the bar stays hidden until
            // SetScrollBar finds the rows taller than pnlShow.
            scrollBar = new KnScrollBar();
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = 10;
            scrollBar.Location = new Point(0, 0);
            scrollBar.Height = pnlScroll.Height;
            scrollBar.Minimum = 0;
            // Maximum starts at 1 so that the first value rescale in SetScrollBar divides by 1,
            // not by 0.
            scrollBar.Maximum = 1;
            scrollBar.SetScrollBarStyle(style.scrollStyle);
            pnlScroll.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += new KnScrollBar.BarValueChanged(scrollBar_BarValueChangedEvent);
        }
        #endregion
        #region 操作接口

        /// <summary>
        /// 添加升级内容
        /// </summary>
        public void AddItem(VersionDescription version)
        {
            KnVersionItem versionItem = new KnVersionItem();
            // A repeated version keeps its original index and only refreshes its text and content
            // and resets progress and status; a new one gets the count before it as index, giving
            // 0, 1, 2 in add order.
            if (versionItems.ContainsKey(version.version))
            {
                versionItem = versionItems[version.version];
                versionItem.text = KnVersionGridHelper.GetVersionText(version.version);
                versionItem.status = false;
                versionItem.progress = 0;
                versionItem.content = version.description;
            }
            else
            {
                versionItem.index = versionItems.Count;
                versionItem.text = KnVersionGridHelper.GetVersionText(version.version);
                versionItem.version = version.version;
                versionItem.status = false;
                versionItem.progress = 0;
                versionItem.content = version.description;
                versionItems.Add(versionItem.version, versionItem);
            }
            AddItemControl(versionItem);
        }

        /// <summary>
        /// 添加升级显示列
        /// </summary>
        private void AddItemControl(KnVersionItem item)
        {
            KnVersionGridItem gridItem = new KnVersionGridItem();
            // An existing row is rebound and collapsed; its OnZoomStatusChanged handler is already
            // attached, so the collapse refreshes the scroll bar through
            // gridItem_OnZoomStatusChanged.
            if (versionGridItems.ContainsKey(item.version))
            {
                gridItem = versionGridItems[item.version];
                gridItem.SetVersionItem(item);
                gridItem.SetContentShow(false);
            }
            else
            {
                // A new row is collapsed before its handlers are attached, so no zoom event fires
                // here; SetScrollBar is called directly below instead.
                gridItem.SetVersionItem(item);
                gridItem.SetContentShow(false);
                versionGridItems.Add(item.version, gridItem);

                gridItem.Dock = DockStyle.Top;
                gridItem.SetStyle(style.gridItemStyle);
                pnlItems.Controls.Add(gridItem);
                // With Dock Top, controls nearer the front of the z-order are docked later and so
                // sit lower; bringing each new row to the front lists rows top to bottom in the
                // order they were added.
                gridItem.BringToFront();
                SetScrollBar();

                gridItem.OnZoomStatusChanged += new KnVersionGridItem.ZoomStatusChanged(gridItem_OnZoomStatusChanged);
                gridItem.OnMouseWheelEvent += new KnVersionGridItem.MouseWheelEvent(gridItem_OnMouseWheelEvent);
            }
        }

        /// <summary>
        /// 下载进度
        /// </summary>
        public void SetGridItemPrograss(string version, double prograss)
        {
            // Unknown versions are ignored; progress is a percentage, and 100 or more marks the
            // row finished.
            if (!versionGridItems.ContainsKey(version))
                return;
            versionGridItems[version].SetProgress(prograss);
        }
        #endregion

        #region 控件处理

        private void KnVersionGrid_Load(object sender, EventArgs e)
        {
            // Column layout needs the final Width and pnlTitle height, so it runs here rather than
            // in the constructor, and the paint handlers are attached only after that layout
            // exists.
            IniLayout();
            pnlScroll.Visible = false;
            SetScrollBar();
            pnlItems.BackColor = this.style.MainBackColor;
            pnlShow.BackColor = this.style.MainBackColor;
            pnlItems.Location = new Point(0, offsetY);
            Paint += new PaintEventHandler(KnVersionGrid_Paint);
            pnlTitle.Paint += new PaintEventHandler(pnlTitle_Paint);
            pnlTitle.SizeChanged += new EventHandler(pnlTitle_SizeChanged);
        }

        private void IniLayout()
        {
            float x = 0;
            // Widths are fractions of the whole control width: at Width 400 the columns span
            // Content 0–240, Version 240–340 and Status 340–400.
            float width = KnVersionGridHelper.GetColumnWidth(Width, "Content");
            contentRectangle = new RectangleF(x, 0, width, pnlTitle.Height);
            x += width;
            width = KnVersionGridHelper.GetColumnWidth(Width, "Version");
            versionRectangle = new RectangleF(x, 0, width, pnlTitle.Height);
            x += width;
            width = KnVersionGridHelper.GetColumnWidth(Width, "Status");
            statusRectangle = new RectangleF(x, 0, width, pnlTitle.Height);
        }
        #endregion
        #region 事件委托
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // A scroll value of v pixels shifts the rows up by v.
            offsetY = -(int)Math.Ceiling(value);
            pnlItems.Location = new Point(0, offsetY);
        }

        private void gridItem_OnMouseWheelEvent(bool isScrollDown, KnVersionGridItem gridItem)
        {
            // Wheel input is ignored while everything fits and the bar is hidden; each notch moves
            // 10 pixels, downward when isScrollDown is true.
            if (!scrollBar.Visible)
                return;
            scrollBar.SetValue(scrollBar.BarValue + (isScrollDown ? 0x0a : (-10)));
            offsetY = (int)Math.Ceiling(-scrollBar.BarValue);
            pnlItems.Location = new Point(0, offsetY);
        }

        private void gridItem_OnZoomStatusChanged(string version, KnVersionGridItem gridItem)
        {
            SetScrollBar();
        }

        /// <summary>
        /// 刷新滚动条
        /// </summary>
        private void SetScrollBar()
        {
            // Total row height; for example, ten collapsed rows of 34 pixels give 340.
            int allHeight = 0;
            foreach (KeyValuePair<string, KnVersionGridItem> item in this.versionGridItems)
            {
                allHeight += item.Value.Height;
            }
            this.pnlItems.Height = allHeight;
            // Scrolling is needed only when rows overflow pnlShow; with pnlShow 244 high and 340
            // pixels of rows, Maximum becomes 96 and SetSlide receives the visible 244 and the
            // total 340.
            if (allHeight > pnlShow.Height)
            {
                pnlScroll.Visible = true;
                scrollBar.Location = new Point(pnlScroll.Width - scrollBar.Width, 0);
                scrollBar.Height = pnlScroll.Height;
                scrollBar.Minimum = 0;

                float oldValue = scrollBar.Maximum;
                scrollBar.Maximum = allHeight - pnlShow.Height;
                scrollBar.SetSlide(pnlShow.Height, allHeight);
                // Keeps the same relative position when the range changes: a value of 48 out of 96
                // becomes 100 when Maximum grows to 200.
                scrollBar.SetValue(scrollBar.BarValue / oldValue * scrollBar.Maximum);
                offsetY = (int)Math.Ceiling(-scrollBar.BarValue);
                // One small step is a tenth of the range, rounded up: a Maximum of 96 gives 10.
                scrollBar.SmallChange = (int)Math.Ceiling((scrollBar.Maximum / 10.0f));
                scrollBar.Visible = true;
            }
            else
            {
                // Everything fits, so the bar is hidden and reset and the rows return to the top.
                pnlScroll.Visible = false;
                scrollBar.Visible = false;
                scrollBar.SetValue(0);
                offsetY = 0;
            }
            // Applied in both branches so that pnlItems always matches the recomputed offset.
            pnlItems.Location = new Point(0, offsetY);
        }

        #endregion
        #region 样式绘制
        private void KnVersionGrid_Paint(object sender, PaintEventArgs e)
        {
            DrawBorder(e.Graphics);
        }
        private void pnlTitle_SizeChanged(object sender, EventArgs e)
        {
            IniLayout();
        }

        private void pnlTitle_Paint(object sender, PaintEventArgs e)
        {
            DrawColumns(e.Graphics);
        }

        private void DrawBorder(Graphics graphics)
        {
            // A zero-size bitmap cannot be created, so painting is skipped while the control has
            // no area.
            if (Width == 0 || Height == 0)
                return;
            // The whole control is filled and given a one-pixel border; pnlMain sits at (1,1) and
            // is two pixels smaller than the control, so only that outer ring stays visible.
            using (Bitmap bitmap = new Bitmap(Width, Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen borderPen = new Pen(style.BorderColor))
            {
                g.Clear(style.ColumnBackColor);
                g.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
                graphics.DrawImage(bitmap, 0, 0);
            }
        }
        private void DrawColumns(Graphics graphics)
        {
            if (pnlTitle.Width == 0 || pnlTitle.Height == 0)
                return;
            // The titles are drawn into an offscreen bitmap and copied in one step, after which
            // the brush, graphics and bitmap are released.
            Bitmap bitmap = new Bitmap(pnlTitle.Width, pnlTitle.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(style.ColumnBackColor);
            string message = KnVersionGridHelper.GetColumnText("Content");
            SizeF size = g.MeasureString(message, style.ColumnFont);
            SolidBrush foreTex = new SolidBrush(style.ColumnForeColor);
            // Each title is centred in its column: with a Version column at X 240 and 100 wide, a
            // 30-pixel title starts at 240 + (100 - 30) / 2 = 275.
            g.DrawString(message, style.ColumnFont, foreTex, contentRectangle.X + (contentRectangle.Width - size.Width) / 2, contentRectangle.Y + (contentRectangle.Height - size.Height) / 2);

            message = KnVersionGridHelper.GetColumnText("Version");
            size = g.MeasureString(message, style.ColumnFont);
            g.DrawString(message, style.ColumnFont, foreTex, versionRectangle.X + (versionRectangle.Width - size.Width) / 2, versionRectangle.Y + (versionRectangle.Height - size.Height) / 2);

            message = KnVersionGridHelper.GetColumnText("Status");
            size = g.MeasureString(message, style.ColumnFont);
            g.DrawString(message, style.ColumnFont, foreTex, statusRectangle.X + (statusRectangle.Width - size.Width) / 2, statusRectangle.Y + (statusRectangle.Height - size.Height) / 2);

            //绘制分割线
            using (Pen linePen = new Pen(style.TitleLineColor))
                g.DrawLine(linePen, 0, pnlTitle.Height - 1, pnlTitle.Width, pnlTitle.Height - 1);
            graphics.DrawImage(bitmap, 0, 0);//将图形绘制到指定区域内
            foreTex.Dispose();
            g.Dispose();
            bitmap.Dispose();
        }
        #endregion

        #region 组件设计器生成的代码

        private IContainer components = null;
        private Panel pnlTitle;
        private Panel pnlShow;
        private Panel pnlMain;
        private Panel pnlScroll;
        private Panel pnlItems;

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
            this.pnlTitle = new Panel();
            this.pnlShow = new Panel();
            this.pnlMain = new Panel();
            this.pnlScroll = new Panel();
            this.pnlItems = new Panel();
            this.pnlShow.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Location = new Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(420, 36);
            this.pnlTitle.TabIndex = 0;
            // 
            // pnlShow
            // 
            this.pnlShow.Controls.Add(this.pnlItems);
            this.pnlShow.Dock = DockStyle.Fill;
            this.pnlShow.Location = new Point(0, 36);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new Size(409, 244);
            this.pnlShow.TabIndex = 1;
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Controls.Add(this.pnlScroll);
            this.pnlMain.Controls.Add(this.pnlTitle);
            this.pnlMain.Location = new Point(1, 1);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(420, 280);
            this.pnlMain.TabIndex = 2;
            // 
            // pnlScroll
            // 
            this.pnlScroll.Dock = DockStyle.Right;
            this.pnlScroll.Location = new Point(409, 36);
            this.pnlScroll.Name = "pnlScroll";
            this.pnlScroll.Size = new Size(11, 244);
            this.pnlScroll.TabIndex = 2;
            // 
            // pnlItems
            // 
            this.pnlItems.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.pnlItems.Location = new Point(0, 0);
            this.pnlItems.Name = "pnlItems";
            this.pnlItems.Size = new Size(409, 244);
            this.pnlItems.TabIndex = 0;
            // 
            // KnVersionGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Name = "KnVersionGrid";
            this.Size = new Size(422, 282);
            this.Load += new EventHandler(this.KnVersionGrid_Load);
            this.pnlShow.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
