/*
 * A grid of product buttons shown as a drop-down below an owning drop box, several buttons per
 * row. AddItem fixes each button's rectangle in unscrolled content coordinates from its index and
 * the current layout. Drawing shifts those rectangles up by offsetY, a row count shared with the
 * scroll bar. Mouse hover and arrow keys set the per-item isSelected flag, and every repaint of
 * panelShow clears it. A click or Enter stores the product in SelectValue, raises OnSelectProduct,
 * returns focus to the owner and closes. ParentDropBox must be set before SetStyle or
 * ShowDropDown, since both read its width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ElteRio;

namespace TorriBex.KnInstrumentDropBox
{
    public class KnProductDropdown : ToolStripDropDown
    {
        /// <summary>
        /// Keys are the consecutive indexes AddItem assigns (0 to Count-1), so MoveSelectItem can
        /// treat a key as a position for ElementAt.
        /// </summary>
        private Dictionary<int, KnProductItem> productItems = new Dictionary<int, KnProductItem>();
        public delegate void SelectProduct(KNDtSrvProductField product);
        public event SelectProduct OnSelectProduct;
        /// <summary>
        /// Scroll position in rows, possibly fractional; multiplying by DropItemHeight +
        /// ButtonMargin gives pixels.
        /// </summary>
        private float offsetY = 0;
        /// <summary>
        /// Chosen so ProductNumberPerLine buttons and their margins fill the width: width 200, no
        /// scroll bar, margin 5, 3 per line gives (200 - 5) / 3 - 5 = 60, and 3*60 + 4*5 = 200.
        /// </summary>
        private float buttonWidth = 50;
        /// <summary>
        /// IniScrollBar replaces this instance with the one actually placed in panelShow.
        /// </summary>
        private TorriBex.KNScrollBar.KnScrollBar scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
        private KnInstrumentDropBox parentDropBox = null;
        private DorriVik.BravaTor.KnProductDropDownStyle style = new DorriVik.BravaTor.KnProductDropDownStyle();
        private KNDtSrvProductField selectValue = new KNDtSrvProductField();
        private Panel panel;
        private Panel panelShow;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 按下回车见Tab键保留的值
        /// </summary>
        public KNDtSrvProductField SelectValue
        {
            get { return selectValue; }
            set { selectValue = value; }
        }
        /// <summary>
        /// 绑定的下拉框
        /// </summary>
        public KnInstrumentDropBox ParentDropBox
        {
            set { parentDropBox = value; }
            get { return parentDropBox; }
        }

        public KnProductDropdown()
        {
            InitializeComponent();
            // With AutoClose off, closing happens only through the explicit Close calls on
            // selection or focus loss.
            this.AutoClose = false;
            panel = new Panel();
            panel.Size = new Size(this.Width, style.MinHeight);
            panelShow = new Panel();
            // With a border, panelShow is inset by one pixel on each side, leaving the strip that
            // panel_Paint draws into.
            if (style.IsDrawBorder)
            {
                panelShow.Location = new Point(1, 1);
                panelShow.Size = new Size(panel.Width - 2, panel.Height - 2);
            }
            else
            {
                panelShow.Location = new Point(0, 0);
                panelShow.Size = new Size(panel.Width, panel.Height);
            }
            panel.Controls.Add(panelShow);
            buttonWidth = (this.Width - (scrollBar.Visible ? scrollBar.Width : 0) - style.ButtonMargin) * 1f / style.ProductNumberPerLine - style.ButtonMargin;
            IniScrollBar();
            // Subscribing after IniScrollBar attaches the handler to the scroll bar that is
            // actually on screen.
            scrollBar.OnScrollBarLostFocus += new TorriBex.KNScrollBar.KnScrollBar.ScrollBarLostFocus(scrollBar_OnScrollBarLostFocus);

            // Anchoring on all sides makes panelShow follow panel when ShowDropDown resizes it.
            this.panelShow.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.panelShow.Paint += new PaintEventHandler(this.panelShow_Paint);
            this.panel.Paint += new PaintEventHandler(this.panel_Paint);
            this.panelShow.MouseDown += new MouseEventHandler(this.panelShow_MouseDown);
            this.panelShow.MouseMove += new MouseEventHandler(this.panelShow_MouseMove);
            this.panelShow.MouseWheel += new MouseEventHandler(this.panelShow_MouseWheel);
            this.panelShow.LostFocus += new EventHandler(panelShow_LostFocus);
        }

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(DorriVik.BravaTor.KnProductDropDownStyle style)
        {
            this.style = style;
            this.BackColor = style.PnlBackColor;
            this.panel.BackColor = style.PnlBackColor;
            this.panelShow.BackColor = style.PnlBackColor;
            SetScrollBar();
            scrollBar.SetScrollBarStyle(style.scrollBarStyle);
            // Uses parentDropBox.Width, so ParentDropBox must already be set. Items added earlier
            // keep the rectangles computed from the old width and style.
            this.buttonWidth = (this.parentDropBox.Width - (scrollBar.Visible ? scrollBar.Width : 0) - style.ButtonMargin) * 1f / style.ProductNumberPerLine - style.ButtonMargin;
            // Drawing goes straight to the screen through CreateGraphics, so nothing is drawn
            // while hidden.
            if (!this.Visible)
                return;
            DrawItems();
        }

        public KnProductDropdown(IContainer container)
            : this()
        {
            //Required for Windows.Forms Class Composition Designer support
            container.Add(this);
        }

        public void ShowDropDown()
        {
            // The panel takes the owner's width and the style's maximum height each time it is
            // shown.
            panel.Size = new Size(parentDropBox.Width, style.MaxHeight);
            ToolStripControlHost h = new ToolStripControlHost(panel);
            h.Margin = Padding.Empty;
            h.Padding = Padding.Empty;
            // Zero margin, zero padding and no auto-size let the host keep exactly the panel's
            // size; clearing Items first stops repeated calls from stacking hosts.
            h.AutoSize = false;
            this.Padding = Padding.Empty;
            this.Items.Clear();
            this.Items.Add(h);
            // Offset (0, owner height) places the drop-down directly under the owner.
            this.Show(parentDropBox, 0, parentDropBox.Height);
        }

        /// <summary>
        /// 添加一个产品项
        /// </summary>
        /// <param name="product"></param>
        public void AddItem(KNDtSrvProductField product)
        {
            KnProductItem item = new KnProductItem();
            item.itemIndex = productItems.Count;
            item.isSelected = false;
            item.displayText = product.szProductName;
            item.product = product;
            // With 3 per line, item 4 gets indexInLine 1 and rowIndex 1; with buttonWidth 60 and
            // margin 5 its X is 1 * (60 + 5) + 5 = 70.
            item.indexInLine = item.itemIndex % style.ProductNumberPerLine;
            item.rowIndex = item.itemIndex / style.ProductNumberPerLine;
            item.rectange = new RectangleF(item.indexInLine * (buttonWidth + style.ButtonMargin) + style.ButtonMargin, item.rowIndex * (style.DropItemHeight + style.ButtonMargin) + style.ButtonMargin, buttonWidth, style.DropItemHeight);
            productItems.Add(item.itemIndex, item);
        }

        /// <summary>
        /// 上下移动选择列表
        /// </summary>
        /// <param name="isMoveDown"></param>
        public void MoveSelectItem(bool isMoveDown)
        {
            if (productItems.Count == 0)
                return;
            lock (productItems)
            {
                KnProductItem item;
                Graphics g = panelShow.CreateGraphics();
                // With nothing selected, the first item is selected whatever the direction, and no
                // scrolling is checked.
                if (productItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
                {
                    item = productItems.ElementAt(0).Value;
                    item.isSelected = true;
                    DrawItem(g, item);
                }
                else
                {
                    int selectedIndex = 0;
                    // The loop counts unselected items until it reaches the first selected one; at
                    // the top or bottom edge it returns, leaving the selection where it is.
                    foreach (KeyValuePair<int, KnProductItem> pair in productItems)
                    {
                        if (!pair.Value.isSelected)
                        {
                            selectedIndex++;
                            continue;
                        }
                        if (isMoveDown && selectedIndex == productItems.Count - 1)
                        {
                            return;
                        }
                        if (!isMoveDown && selectedIndex == 0)
                        {
                            return;
                        }
                        pair.Value.isSelected = false;
                        DrawItem(g, pair.Value);
                        break;
                    }
                    // The new index is one step away, clamped to 0..Count-1.
                    selectedIndex = isMoveDown ? Math.Min(selectedIndex + 1, productItems.Count - 1) : Math.Max(selectedIndex - 1, 0);
                    item = productItems.ElementAt(selectedIndex).Value;
                    item.isSelected = true;
                    // First visible index is offsetY * perLine; the last is that plus whole
                    // visible rows * perLine - 1. Panel height 100, item height 25 and margin 5
                    // give 3 rows; with 3 per line at offset 0 that is indexes 0..8, so moving to
                    // 9 scrolls down. ScrollEvent repaints everything, so no separate DrawItem is
                    // needed.
                    if (selectedIndex < offsetY * style.ProductNumberPerLine)
                    {
                        ScrollEvent(false);
                        return;
                    }
                    else if (selectedIndex > offsetY * style.ProductNumberPerLine + Math.Floor(panelShow.Height * 1f / (style.DropItemHeight + style.ButtonMargin)) * style.ProductNumberPerLine - 1)
                    {
                        ScrollEvent(true);
                        return;
                    }
                    DrawItem(g, item);
                }
            }
        }

        /// <summary>
        /// 按下回车键
        /// </summary>
        public void OnPressEnter()
        {
            // Enter with no selection closes the drop-down without raising OnSelectProduct.
            if (productItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
            {
                this.Close();
                return;
            }
            foreach (KeyValuePair<int, KnProductItem> pair in productItems)
            {
                if (!pair.Value.isSelected)
                {
                    continue;
                }
                // Same commit sequence as a mouse click: focus to the owner, store the value,
                // notify, close.
                parentDropBox.Focus();
                selectValue = pair.Value.product;
                SendSelectProduct(pair.Value.product);
                this.Close();
                return;
            }
        }

        private void DrawItems()
        {
            // A Bitmap cannot have a zero dimension, so an unsized panel is skipped.
            if (this.panelShow.Width == 0 || this.panelShow.Height == 0)
            {
                return;
            }
            if (productItems.Count == 0)
                return;

            // Every item is drawn into an off-screen bitmap and copied to the screen once. Items
            // outside the view get coordinates off the bitmap and are clipped.
            Bitmap buffer = new Bitmap(panelShow.Width, panelShow.Height);
            Graphics gBuffer = Graphics.FromImage(buffer);
            gBuffer.Clear(style.PnlBackColor);

            foreach (KeyValuePair<int, KnProductItem> pair in productItems)
            {
                DrawItem(gBuffer, pair.Value);
            }
            Graphics g = panelShow.CreateGraphics();
            g.DrawImage(buffer, 0, 0);
            g.Dispose();
            gBuffer.Dispose();
            buffer.Dispose();
        }

        private void DrawItem(Graphics g, KnProductItem item)
        {
            // The local offsetY shadows the field and holds the offset in pixels: 1.5 rows with
            // height 25 and margin 5 give 45.
            float offsetY = this.offsetY * (style.DropItemHeight + style.ButtonMargin);
            g.FillRectangle(new SolidBrush(item.isSelected ? style.ButtonSelectBackColor : style.ButtonBackColor), new RectangleF(item.rectange.X, item.rectange.Y - offsetY, item.rectange.Width, item.rectange.Height));
            g.DrawLines(new Pen(item.isSelected ? style.ButtonSelectBorderColor : style.BorderColor), DorriVik.KNDrawLibrary.GetRoundedRectangle(new RectangleF(item.rectange.X, item.rectange.Y - offsetY, item.rectange.Width, item.rectange.Height), 2));
            Font f = style.ButtonTextFont;
            SizeF size = DorriVik.KnFontHelper.CalculateTextSize(g, item.displayText, f);
            // Text is centred horizontally in the button; vertical centring uses DropItemHeight
            // with a 2-pixel adjustment.
            g.DrawString(item.displayText, f, new SolidBrush(item.isSelected ? style.ButtonSelectForeColor : style.ButtonForeColor), item.rectange.X + (item.rectange.Width - size.Width) / 2f, item.rectange.Y - offsetY + (style.DropItemHeight - size.Height + 2) / 2f);
        }

        #region 滚动条相关
        private void IniScrollBar()
        {
            // The bar is a 10-pixel vertical strip at panelShow's right edge, hidden, with range
            // 0..1 until SetScrollBar computes the real range.
            scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = 10;
            scrollBar.Location = new Point(panelShow.Width - scrollBar.Width, 0);
            scrollBar.Height = panelShow.Height;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 1;
            panelShow.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(scrollBar_BarValueChangedEvent);
        }

        void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // Skips the repaint when the bar reports the offset already in use.
            if (offsetY == value)
                return;
            offsetY = value;
            DrawItems();
        }

        private void panelShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Taking focus here lets the wheel and arrow keys reach this panel, and lets
            // panelShow_LostFocus close the drop-down later.
            panelShow.Focus();
            if (productItems.Count == 0)
                return;
            bool isSelected = false;
            Graphics g = panelShow.CreateGraphics();
            // Adding the pixel scroll offset converts the mouse point to the content coordinates
            // stored in the item rectangles.
            PointF location = new PointF(e.Location.X, e.Location.Y + offsetY * (style.DropItemHeight + style.ButtonMargin));
            foreach (KeyValuePair<int, KnProductItem> pair in productItems)
            {
                isSelected = pair.Value.rectange.Contains(location);
                // Only items whose state changes are redrawn; a pointer over a gap deselects
                // everything.
                if (isSelected == pair.Value.isSelected)
                    continue;
                pair.Value.isSelected = isSelected;
                DrawItem(g, pair.Value);
            }
        }

        private void panelShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Left and right buttons both select; a click between buttons matches no rectangle and
            // does nothing.
            if (e.Button != System.Windows.Forms.MouseButtons.Left && e.Button != System.Windows.Forms.MouseButtons.Right)
                return;
            if (productItems.Count == 0)
                return;
            //获取选中项
            PointF location = new PointF(e.Location.X, e.Location.Y + offsetY * (style.DropItemHeight + style.ButtonMargin));
            foreach (KeyValuePair<int, KnProductItem> pair in productItems)
            {
                if (!pair.Value.rectange.Contains(location))
                    continue;
                parentDropBox.Focus();
                selectValue = pair.Value.product;
                SendSelectProduct(pair.Value.product);
                this.Close();
                return;
            }
        }

        private void panelShow_MouseWheel(object sender, MouseEventArgs e)
        {
            SetMouseWheel(e.Delta);
        }

        /// <summary>
        /// Public so the owner can forward wheel events. Any negative delta scrolls down one row
        /// and any other delta scrolls up one row, whatever its size.
        /// </summary>
        public void SetMouseWheel(int delta)
        {
            if (!scrollBar.Visible)
                return;
            ScrollEvent(delta < 0);
        }

        /// <summary>
        /// Moves one row, clamped to the bar's range; a fractional Maximum of 2.33 gives the steps
        /// 0, 1, 2, 2.33.
        /// </summary>
        private void ScrollEvent(bool scrollDown)
        {
            if (scrollDown)
            {
                if (offsetY >= scrollBar.Maximum)
                    return;
                offsetY = Math.Min(offsetY + 1, scrollBar.Maximum);
            }
            else
            {
                if (offsetY <= scrollBar.Minimum)
                    return;
                offsetY = Math.Max(offsetY - 1, scrollBar.Minimum);
            }
            scrollBar.SetValue(offsetY);
            DrawItems();
        }

        private void SetScrollBar()
        {
            // Content height is taken as Count / perLine + 1 rows, using integer division. With 9
            // items, 3 per line, rows of 30 and panel 100: 4 * 30 = 120 > 100, so the bar is
            // shown.
            if ((productItems.Count / style.ProductNumberPerLine + 1) * (style.DropItemHeight + style.ButtonMargin) > panelShow.Height)
            {
                scrollBar.Location = new Point(panelShow.Width - scrollBar.Width, 0);
                scrollBar.Height = panelShow.Height;
                scrollBar.Minimum = 0f;
                // Maximum is total rows minus the rows that fit: 4 - (100 - 5) / 30 ≈ 0.83.
                scrollBar.Maximum = productItems.Count / style.ProductNumberPerLine + 1 - (panelShow.Height - style.ButtonMargin) * 1f / (style.DropItemHeight + style.ButtonMargin);
                scrollBar.SetSlide(panelShow.Height, (productItems.Count / style.ProductNumberPerLine + 1) * (style.DropItemHeight + style.ButtonMargin));
                scrollBar.SetValue(0);
                // Either branch resets the scroll position to the top.
                offsetY = 0;
                scrollBar.Visible = true;
            }
            else
            {
                scrollBar.Visible = false;
                scrollBar.SetValue(0);
                offsetY = 0;

            }
        }
        #endregion

        private void panelShow_Paint(object sender, PaintEventArgs e)
        {
            // Each repaint recomputes the bar, clears every selection and redraws all items.
            SetScrollBar();
            productItems.ToList().ForEach(a => a.Value.isSelected = false);
            DrawItems();
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            if (!style.IsDrawBorder)
                return;
            // Draws a one-pixel BorderColor line on all four sides of the outer panel.
            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle, style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1, ButtonBorderStyle.Solid);
        }

        private void SendSelectProduct(KNDtSrvProductField product)
        {
            // With no subscribers the selection is still stored and the drop-down still closes;
            // only the notification is skipped.
            if (OnSelectProduct == null)
                return;
            OnSelectProduct(product);
        }

        private void scrollBar_OnScrollBarLostFocus()
        {
            // ContainsFocus includes child controls, so moving focus between panelShow and its
            // scroll bar keeps the drop-down open; it closes only when focus leaves both.
            if (panelShow.ContainsFocus)
                return;
            this.Close();
        }

        private void panelShow_LostFocus(object sender, EventArgs e)
        {
            if (panelShow.ContainsFocus)
                return;
            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking off modifiers makes Shift+Down and similar keys act like the plain arrow or
            // Enter.
            Keys keyCode = keyData & Keys.KeyCode;
            switch (keyCode)
            {
                case Keys.Down:
                    MoveSelectItem(true);
                    return false;
                case Keys.Up:
                    MoveSelectItem(false);
                    return false;
                case Keys.Enter:
                    OnPressEnter();
                    return false;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #region
        /// <summary>
        /// Disposes the components container created in InitializeComponent before the base class
        /// cleans up.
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
        #endregion
    }
}
