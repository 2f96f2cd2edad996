/*
 * Implements a drop-down list of trading instruments that appears beneath its parent
 * KnInstrumentDropBox, drawn by hand onto a panel hosted in a ToolStripDropDown. Instruments are
 * loaded with AddItem into a master list, and SelectProduct or InputInstrument narrows them into a
 * visible list that drawing, scrolling, hit testing and keyboard moves all read. The scroll
 * position offsetY is kept in rows and turned into pixels when drawing and hit testing, so the
 * scroll bar, mouse wheel and arrow keys all move the same value. A pick made by mouse click or by
 * Enter is stored in SelectValue, raised through OnSelectedInstrument, and closes the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using System.Linq;

namespace TorriBex.KnInstrumentDropBox
{
    /// <summary>
    /// Both the mouse and the keyboard drive the selection; keys reach it through ProcessCmdKey and
    /// the parent box (parentCombox) receives the text of the highlighted row.
    /// </summary>
    public class KnInstrumentDropdown : ToolStripDropDown
    {
        public delegate void SelectedInstrument(ElteRio.KNInstrumentField instrument);
        /// <summary>
        /// Raised after a row is clicked, after Enter on a highlighted row, and from
        /// SetSelectIndex; nothing happens when no handler is attached.
        /// </summary>
        public event SelectedInstrument OnSelectedInstrument;

        public delegate void ThrowErrorMessage(string error);
        public event ThrowErrorMessage OnThrowErrorMessage;

        /// <summary>
        /// Every added instrument, keyed by insertion order 0..n-1; the filters rebuild showItems
        /// from this list.
        /// </summary>
        private Dictionary<int, KnInstrumentItem> cbItems = new Dictionary<int, KnInstrumentItem>();
        /// <summary>
        /// Rows currently listed, keyed by display position 0..m-1; drawing, scrolling and hit
        /// testing enumerate this dictionary.
        /// </summary>
        private Dictionary<int, KnInstrumentItem> showItems = new Dictionary<int, KnInstrumentItem>();
        /// <summary>
        /// Scroll position in rows, not pixels; it can be fractional because the scroll bar maximum
        /// is count minus visible rows, e.g. 15.1.
        /// </summary>
        private float offsetY = 0;
        private KnDropDownStyle style = new KnDropDownStyle();
        private ElteRio.KNDtSrvProductField chooseProduct = new ElteRio.KNDtSrvProductField();   //当前选择的品种
        private ElteRio.KNInstrumentField selectValue = new ElteRio.KNInstrumentField();
        private Panel panelShow;    //绘图区域
        private Panel panel;
        private TorriBex.KNScrollBar.KnScrollBar scrollBar;    //滚动条

        /// <summary>
        /// 当前展示的产品
        /// </summary>
        public ElteRio.KNDtSrvProductField ChooseProduct
        {
            get
            {
                return this.chooseProduct;
            }
            // Order matters: filter first, then size the panel from the filtered count, then
            // rebuild the scroll bar, and only then draw.
            set
            {
                this.chooseProduct = value;
                this.SelectProduct(this.chooseProduct);
                this.SetHeight();
                this.SetScrollBar();
                this.DrawItems();
            }
        }

        public ElteRio.KNInstrumentField SelectValue
        {
            get { return selectValue; }
            set { selectValue = value; }
        }

        private KnInstrumentDropBox parentCombox = null;
        /// <summary>
        /// 设置或获得父窗口
        /// </summary>
        public KnInstrumentDropBox ParentCombox
        {
            get { return parentCombox; }
            set { parentCombox = value; }
        }

        /// <summary>
        /// Colours are applied at once, but items are redrawn only while the list is visible; a
        /// hidden list is drawn on its next show or paint.
        /// </summary>
        public void SetStyle(KnDropDownStyle style)
        {
            this.style = style;

            this.panel.BackColor = this.style.TextBackColor;
            this.panelShow.BackColor = this.style.TextBackColor;
            this.scrollBar.SetScrollBarStyle(style.scrollBarStyle);

            if (!this.Visible)
                return;

            this.DrawItems();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public KnInstrumentDropdown()
        {
            // AutoClose is turned off, so the drop-down does not close on outside clicks by
            // itself; the focus-loss handlers and the selection paths call Close instead.
            InitializeComponent();

            this.AutoClose = false;
            this.panel = new Panel();
            // The outer panel takes the border; its starting height is the style minimum until
            // ShowDropDown resizes it.
            this.panel.Size = new Size(this.Width, this.style.MinHeight);

            this.panelShow = new Panel();
            // With a border, the drawing panel is inset 1 pixel on every side so the 1-pixel frame
            // drawn in panel_Paint stays visible.
            if (this.style.IsDrawBorder)
            {
                this.panelShow.Location = new Point(1, 1);
                this.panelShow.Size = new Size(this.panel.Width-2, this.panel.Height-2);
            }
            else
            {
                this.panelShow.Location = new Point(0, 0);
                this.panelShow.Size = new Size(this.panel.Width, this.panel.Height);
            }
            this.panel.Controls.Add(this.panelShow);
            // Must run after panelShow is sized, because the scroll bar is placed against
            // panelShow's right edge and takes its height.
            this.IniScrollBar();
            this.scrollBar.OnScrollBarLostFocus += scrollBar_OnScrollBarLostFocus;

            // Anchored on all sides so the drawing panel follows later resizes of the outer panel.
            this.panelShow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelShow.Paint += this.panelShow_Paint;
            this.panel.Paint += this.panel_Paint;
            this.panelShow.MouseDown += this.panelShow_MouseDown;
            this.panelShow.MouseMove += this.panelShow_MouseMove;
            this.panelShow.MouseWheel += this.panelShow_MouseWheel;
            this.panelShow.LostFocus += this.panelShow_LostFocus;
        }

        public KnInstrumentDropdown(IContainer container) : this()
        {
            ///<summary>
            /// Required for Windows.Forms Class Composition Designer support
            ///</summary>
            container.Add(this);
        }

        /// <summary>
        /// 产品下拉列表
        /// </summary>
        /// <param name="product"></param>
        public void ShowDropDown(ElteRio.KNDtSrvProductField product)
        {
            this.SelectProduct(product);
            this.panel.Size = new Size(this.parentCombox.Width, this.GetHeight());
            // The panel is wrapped in a host with zero margin and padding and no auto-size, so the
            // hosted area matches the panel size exactly.
            ToolStripControlHost host = new ToolStripControlHost(this.panel);

            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.AutoSize = false;
            this.Padding = Padding.Empty;

            // Replaces any earlier host, so repeated calls never stack panels.
            this.Items.Clear();
            this.Items.Add(host);
            this.SetScrollBar();
            this.DrawItems();

            // Opens the list directly below the parent box (y equals the parent's height).
            this.Show(this.parentCombox, 0, this.parentCombox.Height);
        }

        /// <summary>
        /// Same steps as the product overload, but filters by typed text; the empty default lists
        /// every instrument.
        /// </summary>
        public void ShowDropDown(string selector = "")
        {
            this.InputInstrument(selector);
            this.panel.Size = new Size(this.parentCombox.Width, this.GetHeight());
            ToolStripControlHost host = new ToolStripControlHost(this.panel);

            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.AutoSize = false;
            this.Padding = Padding.Empty;

            this.Items.Clear();
            this.Items.Add(host);
            this.SetScrollBar();
            this.DrawItems();

            this.Show(this.parentCombox, 0, this.parentCombox.Height);
        }

        private void IniScrollBar()
        {
            this.scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
            this.scrollBar.Visible = false;
            this.scrollBar.IsHorizon = false;
            // A 10-pixel vertical bar laid over the right edge of panelShow; it stays hidden until
            // SetScrollBar finds more rows than fit.
            this.scrollBar.Width = 10;
            this.scrollBar.Location = new Point(this.panelShow.Width - this.scrollBar.Width, 0);
            this.scrollBar.Height = this.panelShow.Height;
            this.scrollBar.Minimum = 0;
            this.scrollBar.Maximum = 1;
            this.panelShow.Controls.Add(this.scrollBar);
            this.scrollBar.BarValueChangedEvent += this.scrollBar_BarValueChangedEvent;
        }

        public void ClearItems()
        {
            // Both lists must be cleared together, because showItems keys are positions and the
            // next AddItem reuses Count as a key.
            this.cbItems.Clear();
            this.showItems.Clear();
        }

        public void AddItem(ElteRio.KNInstrumentField instrument)
        {
            KnInstrumentItem item = new KnInstrumentItem();
            // The next insertion index doubles as the dictionary key and as the row number in the
            // starting rectangle.
            item.itemIndex = this.cbItems.Count;
            // Display text is the instrument ID followed by its name in parentheses, e.g. ID "A1"
            // and name "B" give "A1(B)".
            item.displayText = string.Format("{0}({1})", instrument.szInstrumentID, instrument.szInstrumentName);
            item.isSelected = false;
            item.isShow = true;
            item.instrument = instrument;
            // Starting row position is index times item height; DrawItem later overwrites Y with
            // the row's position in the visible list.
            item.rectange = new Rectangle(0, item.itemIndex * this.style.DropItemHeight, this.panelShow.Width, this.style.DropItemHeight);
            this.cbItems.Add(item.itemIndex, item);

            // The visible list gets the object returned by Copy, keyed by its own position among
            // visible rows.
            KnInstrumentItem showItem = item.Copy();
            showItem.itemIndex = this.showItems.Count;
            this.showItems.Add(showItem.itemIndex, showItem);
        }

        public void SelectProduct(ElteRio.KNDtSrvProductField product)
        {
            // The same item objects from cbItems go into showItems, so selection flags and
            // rectangles are shared between the two lists.
            this.showItems.Clear();

            int index = 0;
            lock (this.cbItems)
            {
                // Every highlight is cleared first, so no stale selection survives a change of
                // product.
                this.cbItems.ToList().ForEach(a => a.Value.isSelected = false);
                foreach (KeyValuePair<int, KnInstrumentItem> i in this.cbItems)
                {
                    // Both product ID and exchange ID must match; an instrument of the same
                    // product on another exchange is left out.
                    if (i.Value.instrument.szProductID != product.szProductID || i.Value.instrument.szExchangeID != product.szExchangeID) continue;

                    this.showItems.Add(index, i.Value);
                    index++;
                }
            }
        }

        /// <summary>
        /// Unlike the overload above, this matches on product ID alone, across every exchange.
        /// </summary>
        public void SelectProduct(string productId)
        {
            this.showItems.Clear();

            int index = 0;
            lock (this.cbItems)
            {
                this.cbItems.ToList().ForEach(a => a.Value.isSelected = false);
                foreach (KeyValuePair<int, KnInstrumentItem> i in this.cbItems)
                {
                    if (i.Value.instrument.szProductID != productId) continue;

                    this.showItems.Add(index, i.Value);
                    index++;
                }
            }
        }

        public void InputInstrument(string selector)
        {
            // Empty input lists everything: each item is marked shown and unselected, and
            // showItems becomes a new dictionary keyed like cbItems.
            if (selector == "")
            {
                lock (this.cbItems)
                {
                    this.cbItems.ToList().ForEach(a =>
                    {
                        a.Value.isSelected = false;
                        a.Value.isShow = true;
                    });
                    this.showItems = this.cbItems.ToDictionary(p => p.Key, p => p.Value);
                }
            }
            else
            {
                lock (this.cbItems)
                {
                    int index = 0;
                    bool isShow = false;
                    // Both the input and each display text are upper-cased, so the match is a
                    // case-insensitive substring test on "ID(Name)".
                    string selected = selector.ToUpper();
                    this.showItems.Clear();
                    this.cbItems.ToList().ForEach(a =>
                    {
                        a.Value.isSelected = false;
                        isShow = a.Value.displayText.ToUpper().Contains(selected);
                        // isShow is written on every item, matched or not; GetDisplayText and
                        // GetValue later skip items hidden by the last filter.
                        a.Value.isShow = isShow;
                        if (!isShow) return;

                        this.showItems.Add(index, a.Value);
                        index++;
                    });
                }
            }
        }

        /// <summary>
        /// Searches only items left shown by the last text filter and returns an empty string when
        /// none matches.
        /// </summary>
        public string GetDisplayText(ElteRio.KNInstrumentField instrument)
        {
            foreach (KeyValuePair<int, KnInstrumentItem> i in this.cbItems)
            {
                if (!i.Value.isShow) continue;
                if (!i.Value.instrument.Equals(instrument)) continue;

                return i.Value.displayText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Accepts either the full display text or the bare instrument ID; with no match it returns
        /// a new, default instrument field rather than null.
        /// </summary>
        public ElteRio.KNInstrumentField GetValue(string text)
        {
            foreach (KeyValuePair<int, KnInstrumentItem> i in this.cbItems)
            {
                if (!i.Value.isShow) continue;
                if (i.Value.displayText != text && i.Value.instrument.szInstrumentID != text) continue;

                return i.Value.instrument;
            }

            return new ElteRio.KNInstrumentField();
        }

        /// <summary>
        /// Arrow-key navigation over the visible rows: the first press selects row 0, later presses
        /// move the highlight one row and scroll when it leaves the window.
        /// </summary>
        public void MoveSelectItem(bool isMoveDown)
        {
            if (this.showItems.Count == 0) return;

            lock (this.showItems)
            {
                KnInstrumentItem item;
                Graphics g = this.panelShow.CreateGraphics();

                //当没有选择时
                if (this.showItems.ToList().Where(a => a.Value.isSelected == true).Count() == 0)
                {
                    // With nothing highlighted, either direction picks the first visible row.
                    item = this.showItems.ElementAt(0).Value;
                    item.isSelected = true;
                    this.DrawItem(g, item, 0);
                    ShowItemText(item.instrument);
                    return;
                }

                int index = 0;
                // Finds the position of the highlighted row; at the top going up, or at the bottom
                // going down, nothing changes.
                foreach (KeyValuePair<int, KnInstrumentItem> k in this.showItems)
                {
                    if (!k.Value.isSelected)
                    {
                        index++;
                        continue;
                    }

                    if (isMoveDown)
                    {
                        if (index == this.showItems.Count - 1) return;
                    }
                    else
                    {
                        if (index == 0) return;
                    }

                    k.Value.isSelected = false;
                    DrawItem(g, k.Value, index * this.style.DropItemHeight);
                    break;
                }

                // Clamped again so the new position always stays inside 0..Count-1.
                index = isMoveDown ? Math.Min(index + 1, this.showItems.Count - 1) : Math.Max(index - 1, 0);
                item = this.showItems.ElementAt(index).Value;
                item.isSelected = true;

                // Scroll one row up when the new row is above the window, one row down when it is
                // past it; e.g. a 200-pixel panel with 20-pixel rows shows 10 rows, so at offsetY
                // 0 row 10 triggers a scroll.
                if (index < this.offsetY)
                {
                    this.ScrollEvent(false);
                    ShowItemText(item.instrument);
                }
                else if (index >= this.offsetY + this.panelShow.Height / this.style.DropItemHeight)
                {
                    this.ScrollEvent(true);
                    ShowItemText(item.instrument);
                }
                else
                {
                    DrawItem(g, item, index * this.style.DropItemHeight);
                    ShowItemText(item.instrument);
                }
            }
        }

        /// <summary>
        /// Enter with no highlighted row just closes the list; otherwise the first highlighted row
        /// is committed exactly like a mouse click.
        /// </summary>
        public void OnPressEnter()
        {
            if (this.showItems.ToList().Where(a => a.Value.isSelected == true).Count() == 0)
            {
                this.Close();
                return;
            }

            foreach (KeyValuePair<int, KnInstrumentItem> i in this.showItems)
            {
                if (!i.Value.isSelected) continue;

                // Focus goes back to the parent box before the event is raised and the list
                // closes.
                this.parentCombox.Focus();
                this.selectValue = i.Value.instrument;
                SendSelectInstrument(i.Value.instrument);
                this.Close();
                break;
            }
        }

        /// <summary>
        /// Copies the highlighted row's full "ID(Name)" text to the parent without committing a
        /// selection.
        /// </summary>
        public void ShowSelectItemText()
        {
            foreach (KeyValuePair<int, KnInstrumentItem> i in this.showItems)
            {
                if (!i.Value.isSelected) continue;

                this.parentCombox.Focus();
                this.parentCombox.ShowText = i.Value.displayText;
                break;
            }
        }

        /// <summary>
        /// Shows only the instrument ID, not the full display text, and selects all of it so the
        /// next keystroke replaces it.
        /// </summary>
        public void ShowItemText(ElteRio.KNInstrumentField instrument)
        {
            this.parentCombox.ShowText = instrument.szInstrumentID;
            this.parentCombox.SelectedAllText();
        }

        /// <summary>
        /// Keeps the drawing panel inset by 2 pixels when a border is drawn, and widens every row
        /// rectangle so hit testing matches the new width.
        /// </summary>
        public void SetWidth(int width)
        {
            this.panel.Width = width;
            this.panelShow.Size = this.style.IsDrawBorder ? new Size(this.panel.Width - 2, this.panel.Height - 2) : new Size(this.panel.Width, this.panel.Height);
            if (this.cbItems.Count == 0) return;

            lock (this.cbItems)
            {
                this.cbItems.ToList().ForEach(a => a.Value.rectange.Width = width);
            }

            if (this.showItems.Count == 0) return;

            lock (this.showItems)
            {
                this.showItems.ToList().ForEach(a => a.Value.rectange.Width = width);
            }
        }

        /// <summary>
        /// 滚动条滑动值更新,显示内容的更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // Values are in rows; an unchanged value is ignored to avoid a needless redraw.
            if (this.offsetY == value) return;

            this.offsetY = value;
            this.DrawItems();
        }

        /// <summary>
        /// Draws every visible row into an off-screen bitmap and copies it to the panel in one
        /// step.
        /// </summary>
        private void DrawItems()
        {
            // A zero-sized panel cannot back a Bitmap, so drawing is skipped until the panel has a
            // size.
            if (this.panelShow.Width == 0 || this.panelShow.Height == 0) return;

            if (this.cbItems.Count == 0) return;

            int index = 0;
            using (Bitmap bitmap = new Bitmap(this.panelShow.Width, this.panelShow.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Clearing to the background first means an empty filter result still shows a
                // blank list.
                g.Clear(this.style.TextBackColor);
                foreach (KeyValuePair<int, KnInstrumentItem> i in this.showItems)
                {
                    DrawItem(g, i.Value, index * this.style.DropItemHeight);
                    index++;
                }
                using (Graphics screen = this.panelShow.CreateGraphics())
                {
                    screen.DrawImage(bitmap, 0, 0);
                }
            }
        }

        /// <summary>
        /// 绘制单个元素
        /// </summary>
        /// <param name="g"></param>
        /// <param name="item"></param>
        /// <param name="startY"></param>
        private void DrawItem(Graphics g, KnInstrumentItem item, float startY)
        {
            // Converts the scroll position from rows to pixels, e.g. offsetY 2.5 with 20-pixel
            // rows shifts everything up 50 pixels.
            float offset = this.offsetY * this.style.DropItemHeight;

            // Y is stored unscrolled; the mouse handlers add the scroll offset to the pointer
            // instead of moving rectangles.
            item.rectange.Y = startY;
            g.FillRectangle(new SolidBrush(item.isSelected ? this.style.TextSelectBackColor : this.style.TextBackColor),
                new RectangleF(0.0f, startY - offset, this.Width, item.rectange.Height));

            Font font = item.isSelected ? this.style.TextSelectFont : this.style.TextFont;
            //获得字符串宽高

            SizeF size = KnFontHelper.CalculateTextSize(g, item.displayText, font);
            // Text is centred vertically: with 20-pixel rows and 14-pixel text, (20 - 14 + 2) / 2
            // puts the text 4 pixels below the row top.
            g.DrawString(item.displayText,font,new SolidBrush(item.isSelected ? this.style.TextSelectForeColor : this.style.TextForeColor),
                item.rectange.Location.X, startY - offset + (this.style.DropItemHeight - size.Height + 2) / 2 );
        }

        /// <summary>
        /// The index is a cbItems key (insertion order), not a visible-row position; out-of-range
        /// indexes are ignored without raising the event.
        /// </summary>
        private void SetSelectIndex(int index)
        {
            if (index < 0) return;
            if (this.cbItems.Count == 0) return;
            if (!this.cbItems.ContainsKey(index)) return;

            KnInstrumentItem item = this.cbItems[index];
            this.selectValue = item.instrument;
            SendSelectInstrument(item.instrument);
        }

        private void SetScrollBar()
        {
            // A scroll bar is needed only when the rows' total height exceeds the panel; e.g. 30
            // rows of 20 pixels in a 298-pixel panel give Maximum 30 - 14.9 = 15.1.
            if (this.showItems.Count * this.style.DropItemHeight > this.panelShow.Height)
            {
                this.scrollBar.Location = new Point(this.panelShow.Width - this.scrollBar.Width, 0);
                this.scrollBar.Height = this.panelShow.Height;
                this.scrollBar.Minimum = 0;
                this.scrollBar.Maximum = this.showItems.Count - this.panelShow.Height * 1.0f / this.style.DropItemHeight;
                // The slider is sized from the ratio of visible height to total content height.
                this.scrollBar.SetSlide(this.panelShow.Height, this.showItems.Count * this.style.DropItemHeight);
                this.scrollBar.SetValue(0.0f);
                // Each rebuild returns the view to the top row.
                this.offsetY = 0;
                this.scrollBar.Visible = true;
            }
            else
            {
                this.scrollBar.Visible = false;
                this.scrollBar.SetValue(0.0f);
                this.offsetY = 0;
            }
        }

        /// <summary>
        /// 获得Panel的高度
        /// </summary>
        /// <returns></returns>
        public int GetHeight()
        {
            // An empty list still gets the style's minimum height.
            int height = this.style.MinHeight;
            if (this.showItems.Count == 0)
            {
                return height;
            }

            // The extra 2 pixels with a border, or 1 without, keep the last row fully visible;
            // e.g. 5 rows of 20 pixels with a border give 102, while 30 rows give 602 and are cut
            // to MaxHeight.
            height = this.showItems.Count * this.style.DropItemHeight + (this.style.IsDrawBorder ? 2 : 1); //控件有余量，最后一个产品能完全显示
            return height > this.style.MaxHeight ? this.style.MaxHeight : height;
        }

        private void SetHeight()
        {
            this.panel.Height = GetHeight();
        }

        private void panelShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Taking focus here lets panelShow_LostFocus close the list when focus later leaves
            // it.
            this.panelShow.Focus();
            if (this.showItems.Count == 0) return;

            bool isSelected = false;
            int index = 0;
            Graphics g = this.panelShow.CreateGraphics();
            // Adds the scroll offset in pixels so the pointer is compared with the unscrolled row
            // rectangles.
            PointF mouse = new PointF(e.Location.X, e.Location.Y + this.offsetY * this.style.DropItemHeight);
            foreach (KeyValuePair<int, KnInstrumentItem> i in this.showItems)
            {
                isSelected = i.Value.rectange.Contains(mouse);
                // Only rows whose hover state changes are redrawn, which avoids repainting the
                // whole list on every move.
                if (isSelected == i.Value.isSelected)
                {
                    index++;
                    continue;
                }

                i.Value.isSelected = isSelected;
                DrawItem(g, i.Value, index * this.style.DropItemHeight);
                index++;
            }
        }

        private void panelShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Left and right clicks both commit a row; other buttons are ignored.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
            if (this.showItems.Count == 0) return;

            PointF mouse = new PointF(e.Location.X, e.Location.Y + this.offsetY * this.style.DropItemHeight);
            foreach (KeyValuePair<int, KnInstrumentItem> i in this.showItems)
            {
                // Both edges count as inside, so a pointer exactly on a boundary matches the upper
                // row, which is enumerated first.
                if (i.Value.rectange.Y > mouse.Y || i.Value.rectange.Y + i.Value.rectange.Height < mouse.Y) continue;

                this.parentCombox.Focus();
                this.selectValue = i.Value.instrument;
                SendSelectInstrument(i.Value.instrument);
                this.Close();
                break;
            }
        }

        private void panelShow_MouseWheel(object sender, MouseEventArgs e)
        {
            SetMouseWheel(e.Delta);
        }

        /// <summary>
        /// Negative wheel deltas scroll down; a hidden scroll bar means everything fits, so the
        /// wheel does nothing.
        /// </summary>
        public void SetMouseWheel(int delta)
        {
            if (!this.scrollBar.Visible) return;
            
            this.ScrollEvent(delta < 0 ? true : false);
        }

        /// <summary>
        /// Moves one row at a time, clamped to the scroll bar range, so the last step can be
        /// fractional (15 to 15.1), then updates the bar and redraws.
        /// </summary>
        private void ScrollEvent(bool scrollDown)
        {
            if (scrollDown)
            {
                if (this.offsetY >= this.scrollBar.Maximum) return;
                this.offsetY = Math.Min(this.offsetY + 1, this.scrollBar.Maximum);
            }
            else
            {
                if (this.offsetY <= this.scrollBar.Minimum) return;
                this.offsetY = Math.Max(this.offsetY - 1, this.scrollBar.Minimum);
            }

            this.scrollBar.SetValue(this.offsetY);
            this.DrawItems();
        }

        /// <summary>
        /// Each repaint of panelShow rebuilds the scroll bar, which puts offsetY back to 0, and
        /// then redraws the rows.
        /// </summary>
        private void panelShow_Paint(object sender, PaintEventArgs e)
        {
            this.SetScrollBar();
            this.DrawItems();
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            if (!this.style.IsDrawBorder) return;

            // A 1-pixel solid frame on all four sides in the style's border colour, covering the
            // 1-pixel inset around panelShow.
            ControlPaint.DrawBorder(
                    e.Graphics, this.panel.ClientRectangle,
                    this.style.BorderColor, 1, ButtonBorderStyle.Solid,
                    this.style.BorderColor, 1, ButtonBorderStyle.Solid,
                    this.style.BorderColor, 1, ButtonBorderStyle.Solid,
                    this.style.BorderColor, 1, ButtonBorderStyle.Solid
                   );
        }

        /// <summary>
        /// Formats the message with string.Format before raising it; with no subscriber the message
        /// is dropped.
        /// </summary>
        private void SendThrowErrorMessage(string error, params object[] param)
        {
            if (OnThrowErrorMessage == null) return;

            this.OnThrowErrorMessage(string.Format(error, param));
        }

        private void SendSelectInstrument(ElteRio.KNInstrumentField instrument)
        {
            if (OnSelectedInstrument == null) return;

            this.OnSelectedInstrument(instrument);
        }

        private IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }



        #endregion

        /// <summary>
        /// The scroll bar is a child of panelShow, so focus moving between them keeps the list
        /// open; any other focus loss closes it.
        /// </summary>
        private void scrollBar_OnScrollBarLostFocus()
        {
            if (this.panelShow.ContainsFocus) return;

            this.Close();
        }

        private void panelShow_LostFocus(object sender, EventArgs e)
        {
            if (this.panelShow.ContainsFocus)
                return;

            this.Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Modifier bits are masked off, so Shift+Down still moves the highlight down.
            Keys key = (keyData & Keys.KeyCode);

            if (key == Keys.Down)
            {
                this.MoveSelectItem(true);
                // Returning false leaves the key unmarked as handled, so normal key processing
                // still runs after the highlight moves.
                return false;
            }
            else if (key == Keys.Up)
            {
                this.MoveSelectItem(false);
                return false;
            }
            else if (key == Keys.Return)
            {
                this.OnPressEnter();
                return false;
            }

            // Every other key goes through the default ToolStripDropDown handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
