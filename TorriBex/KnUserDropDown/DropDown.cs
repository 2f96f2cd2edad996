/*
 * Shows a filterable, scrollable drop-down list below a parent KnUserDropDown control, drawing
 * every item by hand onto a hosted panel. Items are added one at a time or from the parent's
 * DataTable. They are filtered by a case-insensitive substring selector, then painted into an
 * off-screen bitmap that is copied onto panelShow, shifted up by the scroll offset. Mouse moves,
 * clicks, the wheel, arrow keys and Enter update a shared isSelected flag on items, write the
 * chosen text back to the parent's ShowText, and raise SelectedIndexChanged when the chosen index
 * changes. ParentCombox must be set before showing, filtering, selecting or handling keys, since
 * those paths use it directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using TorriBex.KNScrollBar;

namespace TorriBex.KnUserDropDown
{
    /// <summary>
    /// Items live in two maps. cbItems is keyed by insertion order, and that key is also each
    /// item's itemIndex and the index SelectIndex uses. showItems is keyed by position in the
    /// current filtered list. offsetY counts scrolled rows, not pixels, and becomes pixels by
    /// multiplying by DropItemHeight.
    /// </summary>
    public class dropDown : ToolStripDropDown
    {
        /// <summary>
        /// Inner drawing surface that holds the item rows and the scroll bar; its height decides
        /// how many rows fit.
        /// </summary>
        private Panel panelShow;
        /// <summary>
        /// Outer panel handed to the ToolStripControlHost; its height comes from GetHeight, and its
        /// own Paint draws the border around panelShow.
        /// </summary>
        private Panel panel;
        /// <summary>
        /// Vertical bar whose value is kept equal to offsetY, measured in rows.
        /// </summary>
        private KnScrollBar scrollBar;

        /// <summary>
        /// Raised by CheckSelectIndexChange only when a pick lands on a different cbItems key than
        /// the one stored in selectIndex.
        /// </summary>
        public delegate void SelectedIndexChange();
        /// <summary>
        /// 选择序号改变
        /// </summary>
        public event SelectedIndexChange SelectedIndexChanged;

        /// <summary>
        /// Carries messages formatted by SendThrowErrorMessage, such as a DataSource missing the
        /// display or value column.
        /// </summary>
        public delegate void ThrowErrorMessage(string error);
        /// <summary>
        /// 抛出异常
        /// </summary>
        public event ThrowErrorMessage OnThrowErrorMessage;

        /// <summary>
        /// 全部数据项
        /// </summary>
        private Dictionary<int, ComboboxItem> cbItems = new Dictionary<int, ComboboxItem>();

        /// <summary>
        /// 显示数据项
        /// </summary>
        private Dictionary<int, ComboboxItem> showItems = new Dictionary<int, ComboboxItem>();

        /// <summary>
        /// 纵向偏移
        /// </summary>
        private float offsetY = 0;

        /// <summary>
        /// combobox样式
        /// </summary>
        private DorriVik.BravaTor.KnDropDownStyle style = new DorriVik.BravaTor.KnDropDownStyle();

        /// <summary>
        /// 搜索器
        /// </summary>
        private string selector = "";
        /// <summary>
        /// 搜索器
        /// </summary>
        public string Selector
        {
            get
            {
                return selector;
            }
            set
            {
                // Setting the filter rebuilds showItems, resizes panel to the filtered count,
                // resets scrolling to the first row and redraws. ShowDropDown writes the field
                // instead, so it skips the last three steps.
                selector = value;
                SelectItem();
                SetHeight();
                SetScrollBar();
                DrawItems();
            }
        }

        /// <summary>
        /// 选择项索引
        /// </summary>
        private int selectIndex = -1;
        /// <summary>
        /// 获取选择项索引
        /// </summary>
        public int SelectIndex
        {
            get
            {
                return selectIndex;
            }
            set
            {
                // Goes through SetSelectIndex, which ignores negative or unknown keys and
                // otherwise updates the parent's text and SelectValue before raising the change
                // event.
                SetSelectIndex(value);
            }
        }

        /// <summary>
        /// 选择值
        /// </summary>
        private object selectValue = null;
        /// <summary>
        /// 选择值
        /// </summary>
        public object SelectValue
        {
            get
            {
                return selectValue;
            }
            set
            {
                // Assigning here changes neither selectIndex nor the parent's text.
                selectValue = value;
            }
        }

        /// <summary>
        /// 父节点
        /// </summary>
        private KnUserDropDown parentCombox = null;
        /// <summary>
        /// 父节点
        /// </summary>
        public KnUserDropDown ParentCombox
        {
            get
            {
                return parentCombox;
            }
            set
            {
                parentCombox = value;
            }
        }

        /// <summary>
        /// 缓存数据源
        /// </summary>
        private DataTable dtSource = null;

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(DorriVik.BravaTor.KnDropDownStyle style)
        {
            // New colors reach the panels and scroll bar at once, but item rectangles built by
            // AddItem keep the DropItemHeight that was current when each item was added.
            this.style = style;
            panel.BackColor = style.TextBackColor;
            panelShow.BackColor = style.TextBackColor;
            scrollBar.SetScrollBarStyle(style.scrollBarStyle);

            // While hidden the redraw is skipped; panelShow_Paint draws with the new style the
            // next time the list shows.
            if (!Visible) return;
            DrawItems();
        }

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public dropDown()
        {
            InitializeComponent();

            // With AutoClose off the drop-down does not close by itself, so the focus-loss
            // handlers and the pick paths below call Close explicitly.
            this.AutoClose = false;
            panel = new Panel();
            // Initial width is the drop-down's own Width; ShowDropDown and SetWidth later replace
            // it with the parent's width.
            panel.Size = new System.Drawing.Size(Width, style.MinHeight);

            panelShow = new Panel();
            // With a border, panelShow sits one pixel in on each side so the border drawn by
            // panel_Paint stays visible; a 120 by 100 panel gives a 118 by 98 panelShow at (1,1).
            if (style.IsDrawBorder)
            {
                panelShow.Location = new System.Drawing.Point(1, 1);
                panelShow.Size = new System.Drawing.Size(panel.Width - 2, panel.Height - 2);
            }
            else
            {
                panelShow.Location = new System.Drawing.Point(0, 0);
                panelShow.Size = new System.Drawing.Size(panel.Width, panel.Height);
            }

            panel.Controls.Add(panelShow);
            // IniScrollBar reads panelShow's size, so it must run after panelShow is sized and
            // added.
            IniScrollBar();
            scrollBar.OnScrollBarLostFocus += scrollBar_OnScrollBarLostFocus;

            // Anchoring all four sides makes panelShow follow later panel resizes from SetHeight
            // and ShowDropDown while keeping its inset.
            panelShow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelShow.Paint += panelShow_Paint;
            panel.Paint += panel_Paint;
            panelShow.MouseDown += panelShow_MouseDown;
            panelShow.MouseMove += panelShow_MouseMove;
            panelShow.MouseWheel += panelShow_MouseWheel;
            panelShow.LostFocus += panelShow_LostFocus;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="container"></param>
        public dropDown(IContainer container) : this()
        {
            // Adds the drop-down to the designer container, which disposes its components along
            // with it.
            container.Add(this);
        }
        #endregion

        /// <summary>
        /// Show下拉列表
        /// </summary>
        /// <param name="selector"></param>
        public void ShowDropDown(string selector = "")
        {
            // Assigns the field rather than Selector, so only filtering runs here; scroll bar
            // setup and drawing happen in panelShow_Paint once the panel is shown.
            this.selector = selector;
            SelectItem();
            // Height is computed after filtering so it matches the shown count; width follows the
            // parent control.
            panel.Size = new System.Drawing.Size(parentCombox.Width, GetHeight());

            ToolStripControlHost host = new ToolStripControlHost(panel);
            host.Margin = System.Windows.Forms.Padding.Empty;
            host.Padding = System.Windows.Forms.Padding.Empty;
            host.AutoSize = false;

            this.Padding = System.Windows.Forms.Padding.Empty;
            // The host is replaced on every call, so Items holds a single host for panel at a
            // time.
            this.Items.Clear();
            this.Items.Add(host);
            // Opens directly under the parent, aligned with its left edge and starting at its
            // bottom.
            Show(parentCombox, 0, parentCombox.Height);
        }

        /// <summary>
        /// 设置滚动条
        /// </summary>
        private void IniScrollBar()
        {
            scrollBar = new KnScrollBar();
            // Starts hidden with a placeholder range of 0 to 1; SetScrollBar sets the real range
            // and visibility once item counts are known. Its 10-pixel width lies over the right
            // end of rows, which are drawn full width beneath it.
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = 10;
            scrollBar.Location = new System.Drawing.Point(panelShow.Width - scrollBar.Width, 0);
            scrollBar.Height = panelShow.Height;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 1;

            panelShow.Controls.Add(scrollBar);

            // Drags on the bar come back through scrollBar_BarValueChangedEvent, which updates
            // offsetY and redraws.
            scrollBar.BarValueChangedEvent += scrollBar_BarValueChangedEvent;
        }

        /// <summary>
        /// 清空数据项
        /// </summary>
        public void ClearItems()
        {
            // Resetting selectIndex to -1 means the next pick of any index, including 0, raises
            // SelectedIndexChanged; the parent's text and SelectValue are left as they were.
            cbItems.Clear();
            showItems.Clear();
            selectIndex = -1;
        }

        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(string item)
        {
            ComboboxItem cbItem = new ComboboxItem();
            // Key and itemIndex are the count before adding, so keys run 0, 1, 2 in insertion
            // order with no gaps while items are only added or cleared.
            cbItem.itemIndex = cbItems.Count;
            cbItem.displayText = item;
            cbItem.isSelected = false;
            cbItem.isShow = true;
            cbItem.value = null;
            // Rows are stacked without scrolling: item 3 with DropItemHeight 20 starts at Y 60.
            // DrawItem later rewrites Y from the item's position in showItems.
            cbItem.rectange = new Rectangle(0, cbItem.itemIndex * style.DropItemHeight, panelShow.Width, style.DropItemHeight);
            cbItems.Add(cbItem.itemIndex, cbItem);

            // showItems gets a copy keyed by its current count; ShowDropDown and panelShow_Paint
            // rebuild showItems from cbItems through SelectItem before use.
            ComboboxItem showItem = cbItem.Copy();
            showItem.itemIndex = cbItem.itemIndex;
            showItems.Add(showItems.Count, showItem);
        }

        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="text">显示文本</param>
        /// <param name="value">实际值</param>
        public void AddItem(string text, object value)
        {
            // Same steps as the text-only overload, except the value is stored so GetValue,
            // GetDisplayText and SelectValue can map between text and value.
            ComboboxItem cbItem = new ComboboxItem();
            cbItem.itemIndex = cbItems.Count;
            cbItem.displayText = text;
            cbItem.isSelected = false;
            cbItem.isShow = true;
            cbItem.value = value;
            cbItem.rectange = new Rectangle(0, cbItem.itemIndex * style.DropItemHeight, panelShow.Width, style.DropItemHeight);
            cbItems.Add(cbItem.itemIndex, cbItem);

            ComboboxItem showItem = cbItem.Copy();
            showItem.itemIndex = cbItem.itemIndex;
            showItems.Add(showItems.Count, showItem);
        }

        /// <summary>
        /// 获取文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string GetDisplayText(object value)
        {
            foreach (var item in cbItems)
            {
                // object.Equals compares boxed values by content, so a boxed int 5 matches another
                // boxed 5. The first match in insertion order wins, and no match gives an empty
                // string.
                if (!object.Equals(item.Value.value, value)) continue;
                return item.Value.displayText;
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public object GetValue(string text)
        {
            foreach (var item in cbItems)
            {
                // Text must match exactly and case-sensitively, unlike the filter. Null is
                // returned both when nothing matches and when the matching item was added without
                // a value.
                if (item.Value.displayText != text) continue;
                return item.Value.value;
            }
            return null;
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        public void BoundDataSource()
        {
            // Nothing is bound in the designer, without a parent, or while the parent's
            // DataSource, DisplayMember or ValueMember is unset.
            if (this.DesignMode) return;
            if (this.parentCombox == null) return;

            if (parentCombox.DataSource == null) return;
            if (parentCombox.DisplayMember == string.Empty) return;
            if (parentCombox.ValueMember == string.Empty) return;

            dtSource = parentCombox.DataSource;
            // A missing column is reported through OnThrowErrorMessage and no rows are added, even
            // when the other column exists.
            if (!dtSource.Columns.Contains(parentCombox.DisplayMember))
            {
                SendThrowErrorMessage("数据源表内不包含{0}列。", parentCombox.DisplayMember);
                return;
            }

            if (!dtSource.Columns.Contains(parentCombox.ValueMember))
            {
                SendThrowErrorMessage("数据源表内不包含{0}列。", parentCombox.ValueMember);
                return;
            }

            // Rows are appended to the existing items without clearing them first. Display text
            // uses ToString, so a DBNull cell shows as an empty string, while the value keeps the
            // raw cell object.
            foreach (DataRow row in dtSource.Rows)
            {
                AddItem(row[parentCombox.DisplayMember].ToString(), row[parentCombox.ValueMember]);
            }
        }

        #region Item操作
        /// <summary>
        /// 移动选择项
        /// </summary>
        /// <param name="isMoveDown"></param>
        public void MoveSelectItem(bool isMoveDown)
        {
            // Moves the selection one row within showItems, so arrow keys reach only items that
            // pass the current filter.
            if (showItems.Count == 0) return;

            lock (showItems)
            {
                // Paints straight onto the visible panel, redrawing just the rows that change
                // instead of the whole bitmap.
                Graphics graphic = this.panelShow.CreateGraphics();

                //没有选中任何项时
                if (showItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
                {
                    ComboboxItem cbItem = showItems.ElementAt(0).Value;
                    cbItem.isSelected = true;
                    DrawItem(graphic, cbItem, 0);
                    ShowItemText(cbItem);
                    return;
                }

                int index = 0;
                // Walks showItems in key order to find the first selected row. At the top or
                // bottom edge it returns with nothing changed; otherwise it unselects and repaints
                // that row.
                foreach (var item in showItems)
                {
                    if (!item.Value.isSelected)
                    {
                        index++;
                        continue;
                    }

                    //上下边界处，不做处理
                    if (isMoveDown && index == showItems.Count - 1)
                    {
                        return;
                    }
                    if (!isMoveDown && index == 0)
                    {
                        return;
                    }

                    item.Value.isSelected = false;
                    DrawItem(graphic, item.Value, index * style.DropItemHeight);
                    break;
                }

                // Edge cases already returned above, so this just steps one row; row 4 moving down
                // becomes row 5.
                index = isMoveDown ? Math.Min(index + 1, showItems.Count - 1) : Math.Max(index - 1, 0);
                ComboboxItem o = showItems.ElementAt(index).Value;
                o.isSelected = true;

                // offsetY counts rows, so a target above the first visible row scrolls up one.
                // ScrollEvent redraws the whole list, which already shows the new flag.
                if (index < offsetY)
                {
                    ScrollEvent(false);
                    ShowItemText(o);
                    return;
                }

                // panelShow.Height / DropItemHeight is the number of whole rows visible; an index
                // at or past offsetY plus that count lies below the view, so the list scrolls one row
                // instead of drawing off-screen.
                if (index >= offsetY + (panelShow.Height / style.DropItemHeight))
                {
                    ScrollEvent(true);
                    ShowItemText(o);
                    return;
                }

                // The target row is in view, so only it is repainted.
                DrawItem(graphic, o, index * style.DropItemHeight);
                ShowItemText(o);
            }
        }

        /// <summary>
        /// Enter按下以后
        /// </summary>
        public void OnPressEnter()
        {
            // Enter with nothing selected closes the list and keeps the parent's text, value and
            // index unchanged.
            if (showItems.ToList().Where(a => a.Value.isSelected).Count() == 0)
            {
                Close();
                return;
            }

            // Commits the first selected shown item: focus returns to the parent, its text and
            // value are taken, and the change event fires before the list closes.
            foreach (var item in showItems)
            {
                if (!item.Value.isSelected) continue;
                parentCombox.Focus();
                parentCombox.ShowText = item.Value.displayText;
                selectValue = item.Value.value;

                CheckSelectIndexChange(item.Value.itemIndex);
                Close();
                return;
            }
        }

        /// <summary>
        /// 设置选择项文本
        /// </summary>
        public void ShowSelectItemText()
        {
            // Writes the first selected shown item's text into the parent without changing
            // SelectValue or selectIndex; nothing happens if no item is selected.
            foreach (var item in showItems)
            {
                if (!item.Value.isSelected) continue;
                parentCombox.Focus();
                parentCombox.ShowText = item.Value.displayText;
                return;
            }
        }

        /// <summary>
        /// 显示选择项
        /// </summary>
        /// <param name="item"></param>
        public void ShowItemText(ComboboxItem item)
        {
            // Used while arrowing through rows, so the parent's text previews a row without
            // committing its value or index.
            parentCombox.ShowText = item.displayText;
        }
        #endregion

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="width"></param>
        public void SetWidth(int width)
        {
            panel.Width = width;
            // With a border, panelShow keeps a one-pixel inset on each side; its height follows
            // panel's current height.
            panelShow.Size = style.IsDrawBorder ? new Size(panel.Width - 2, panel.Height - 2) : new System.Drawing.Size(panel.Width, panel.Height);

            if (cbItems.Count == 0) return;
            lock (cbItems)
            {
                // Item rectangles are widened to the new width so mouse hit tests reach the right
                // edge; width 150 makes every row 150 wide.
                cbItems.ToList().ForEach(a => a.Value.rectange.Width = width);
            }

            if (showItems.Count == 0) return;
            lock (showItems)
            {
                showItems.ToList().ForEach(a => a.Value.rectange.Width = width);
            }
        }

        #region private
        /// <summary>
        /// 滚动条值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // A bar value equal to the current offset is ignored, so no redraw happens for it.
            if (offsetY == value) return;

            offsetY = value;
            DrawItems();
        }

        /// <summary>
        /// 选择项目
        /// </summary>
        private void SelectItem()
        {
            // With no selector, every item is shown and showItems is rebuilt with the same keys as
            // cbItems.
            if (selector == "")
            {
                lock (cbItems)
                {
                    cbItems.ToList().ForEach(a =>
                    {
                        // An item counts as selected when its text equals the parent's text
                        // ignoring case, so reopening the list highlights the current choice.
                        a.Value.isSelected = a.Value.displayText.ToUpper() == parentCombox.ShowText.ToUpper();
                        a.Value.isShow = true;
                    });

                    showItems = cbItems.ToDictionary(p => p.Key, p => p.Value);
                }
            }
            else
            {
                lock (cbItems)
                {
                    int index = 0;
                    bool isShow = false;
                    // Items whose text contains the selector in any case are kept; selector "ab"
                    // keeps "Cab" and "ABC". Kept items get new keys 0, 1, 2 in showItems, while
                    // itemIndex still holds their cbItems key.
                    string temp = selector.ToUpper();

                    showItems.Clear();
                    cbItems.ToList().ForEach(a =>
                    {
                        a.Value.isSelected = a.Value.displayText.ToUpper() == parentCombox.ShowText.ToUpper();
                        isShow = a.Value.displayText.ToUpper().Contains(temp);
                        a.Value.isShow = isShow;

                        if (!isShow) return;
                        showItems.Add(index, a.Value);
                        index++;
                    });
                }
            }
        }

        /// <summary>
        /// 画出来所有的数据项
        /// </summary>
        private void DrawItems()
        {
            // A zero-sized panel returns here because a bitmap needs a positive size; an empty
            // item list returns without clearing the panel.
            if (panelShow.Width == 0 || panelShow.Height == 0) return;
            if (cbItems.Count == 0) return;

            int row = 0;
            // Rows are drawn into an off-screen bitmap and copied to panelShow with one DrawImage
            // call. Rows shifted above or below the bitmap are clipped.
            Bitmap myBitmap = new Bitmap(panelShow.Width, panelShow.Height);
            Graphics graph = System.Drawing.Graphics.FromImage(myBitmap);
            graph.Clear(style.TextBackColor);

            foreach (var item in showItems)
            {
                // Each row's unscrolled Y is its position times DropItemHeight; DrawItem subtracts
                // the scroll offset.
                DrawItem(graph, item.Value, row * style.DropItemHeight);
                row++;
            }

            using (Graphics panelGraph = panelShow.CreateGraphics())
            {
                panelGraph.DrawImage(myBitmap, 0, 0);
            }
            graph.Dispose();
            myBitmap.Dispose();
        }

        /// <summary>
        /// 画单个数据项
        /// </summary>
        /// <param name="g"></param>
        /// <param name="item"></param>
        /// <param name="startY"></param>
        private void DrawItem(Graphics g, ComboboxItem item, float startY)
        {
            // offsetY is in rows and is turned into pixels here: offsetY 2 with DropItemHeight 20
            // shifts every row up 40 pixels.
            float offset = offsetY * style.DropItemHeight;
            // Storing the unscrolled Y keeps rectange in list coordinates, which the mouse
            // handlers match by adding the same offset to the cursor.
            item.rectange.Y = startY;

            g.FillRectangle(new SolidBrush((item.isSelected ? style.TextSelectBackColor : style.TextBackColor)),
                new RectangleF(0, startY - offset, item.rectange.Width, item.rectange.Height));

            Font textFont = item.isSelected ? style.TextSelectFont : style.TextFont;
            SizeF size = KnFontHelper.CalculateTextSize(g, item.displayText, textFont);
            // Text is vertically centred with a 2-pixel downward nudge: a 20-pixel row and
            // 14-pixel text give (20 - 14 + 2) / 2 = 4 pixels below the row's top.
            g.DrawString(item.displayText, textFont,
                            new SolidBrush((item.isSelected ? style.TextSelectForeColor : style.TextForeColor)),
                            item.rectange.Location.X, startY - offset + (style.DropItemHeight - size.Height + 2) / 2);
        }

        /// <summary>
        /// 获取高度
        /// </summary>
        /// <returns></returns>
        public int GetHeight()
        {
            // An empty list gets MinHeight. Otherwise the height is the rows plus 2 pixels with a
            // border or 1 without, capped at MaxHeight: 5 rows of 20 with a border give 102, while
            // 20 rows would give 402 and be cut to MaxHeight.
            int height = style.MinHeight;
            if (showItems.Count == 0)
            {
                return height;
            }

            height = showItems.Count * style.DropItemHeight + (style.IsDrawBorder ? 2 : 1);
            return height > style.MaxHeight ? style.MaxHeight : height;
        }

        /// <summary>
        /// 设置高度
        /// </summary>
        private void SetHeight()
        {
            // panelShow follows this height change through its anchors.
            panel.Height = GetHeight();
        }

        /// <summary>
        /// 设置选择序号
        /// </summary>
        /// <param name="index"></param>
        private void SetSelectIndex(int index)
        {
            // Index is a cbItems key, not a filtered row. Negative indexes, unknown keys and an
            // empty list all return without changing anything.
            if (index < 0) return;
            if (cbItems.Count == 0) return;
            if (!cbItems.ContainsKey(index)) return;

            ComboboxItem item = cbItems[index];
            parentCombox.ShowText = item.displayText;
            selectValue = item.value;
            CheckSelectIndexChange(item.itemIndex);
        }

        /// <summary>
        /// 设置滚动条
        /// </summary>
        private void SetScrollBar()
        {
            // The bar appears only when the rows' total height exceeds panelShow. Each call, with
            // or without the bar, puts the view back at the first row.
            if (showItems.Count * style.DropItemHeight > panelShow.Height)
            {
                scrollBar.Location = new System.Drawing.Point(panelShow.Width - scrollBar.Width, 0);
                scrollBar.Height = panelShow.Height;
                scrollBar.Minimum = 0;
                // Maximum is the number of rows that do not fit, as a fraction: 20 rows of 20
                // pixels in a 198-pixel view give 20 - 9.9 = 10.1, so the last row meets the
                // bottom edge at full scroll.
                scrollBar.Maximum = showItems.Count - panelShow.Height * 1.0f / style.DropItemHeight;
                // Receives the visible and total pixel heights, 198 and 400 in the example above.
                scrollBar.SetSlide(panelShow.Height, showItems.Count * style.DropItemHeight);
                scrollBar.SetValue(0);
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

        /// <summary>
        /// 检查选择项是否改变
        /// </summary>
        /// <param name="index">所选择项的序号</param>
        private void CheckSelectIndexChange(int index)
        {
            // Only a real change fires the event, so picking the current item again is silent.
            if (selectIndex == index) return;
            selectIndex = index;
            if (SelectedIndexChanged == null) return;
            SelectedIndexChanged();
        }

        /// <summary>
        /// 鼠标在panelShow控件内部移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering gives panelShow focus, which lets it receive wheel messages and makes
            // panelShow_LostFocus able to close the list later.
            panelShow.Focus();

            if (showItems.Count == 0) return;
            bool isContain = false;
            int index = 0;
            Graphics graphic = panelShow.CreateGraphics();

            //鼠标x坐标为当前屏幕x坐标，y坐标为当前实际坐标
            PointF p = new PointF(e.Location.X, e.Location.Y + offsetY * style.DropItemHeight);
            // Each row's flag is set to whether the cursor lies inside it, and only rows whose
            // flag flips are repainted, so hover and arrow keys share one selection. Cursor Y 35
            // with offsetY 2 and 20-pixel rows maps to list Y 75, inside the row spanning 60 to
            // 80.
            foreach (var item in showItems)
            {
                isContain = item.Value.rectange.Contains(p);
                if (isContain == item.Value.isSelected)
                {
                    index++;
                    continue;
                }

                item.Value.isSelected = isContain;
                DrawItem(graphic, item.Value, index * style.DropItemHeight);
                index++;
            }
            graphic.Dispose();
        }

        /// <summary>
        /// 鼠标点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Left and right clicks both pick an item; a click below the last row picks nothing
            // and leaves the list open.
            if (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right) return;
            if (showItems.Count == 0) return;

            // Adds the same rows-to-pixels offset as the move handler to turn the click into list
            // coordinates.
            PointF p = new PointF(e.Location.X, e.Location.Y + offsetY * style.DropItemHeight);
            foreach (var item in showItems)
            {
                if (!item.Value.rectange.Contains(p)) continue;
                parentCombox.Focus();
                parentCombox.ShowText = item.Value.displayText;
                selectValue = item.Value.value;

                CheckSelectIndexChange(item.Value.itemIndex);
                Close();
                return;
            }
        }

        /// <summary>
        /// 鼠标滑轮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelShow_MouseWheel(object sender, MouseEventArgs e)
        {
            SetMouseWheel(e.Delta);
        }

        public void SetMouseWheel(int delta)
        {
            if (!scrollBar.Visible) return;
            // A negative delta, the wheel turned toward the user, scrolls down; each event moves
            // exactly one row, whatever its size.
            ScrollEvent(delta < 0 ? true : false);
        }

        private void ScrollEvent(bool scrollDown)
        {
            if (scrollDown)
            {
                // Steps one row and clamps to the bar's range, so with Maximum 10.1 the offsets
                // run 9, 10, then 10.1 and stop.
                if (offsetY >= scrollBar.Maximum) return;
                offsetY = Math.Min(offsetY + 1, scrollBar.Maximum);
            }
            else
            {
                if (offsetY <= scrollBar.Minimum) return;
                offsetY = Math.Max(offsetY - 1, scrollBar.Minimum);
            }

            // The bar is moved to match, then the whole list is redrawn at the new offset.
            scrollBar.SetValue(offsetY);
            DrawItems();
        }

        /// <summary>
        /// 显示列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelShow_Paint(object sender, PaintEventArgs e)
        {
            // Every repaint reruns the filter and the scroll bar setup before drawing, so the view
            // restarts at the first row whenever panelShow is repainted.
            SelectItem();
            SetScrollBar();
            DrawItems();
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // The border is drawn on panel, in the one-pixel strip that panelShow's inset leaves
            // uncovered.
            if (!style.IsDrawBorder) return;

            ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle, style.BorderColor, 1, ButtonBorderStyle.Solid,
                                     style.BorderColor, 1, ButtonBorderStyle.Solid, style.BorderColor, 1,
                                    ButtonBorderStyle.Solid, style.BorderColor, 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// 发送抛异常信息
        /// </summary>
        /// <param name="error"></param>
        /// <param name="param"></param>
        private void SendThrowErrorMessage(string error, params object[] param)
        {
            // string.Format fills the {0} placeholders from param; with no subscribers nothing is
            // formatted.
            if (OnThrowErrorMessage == null) return;
            OnThrowErrorMessage(string.Format(error, param));
        }

        private void scrollBar_OnScrollBarLostFocus()
        {
            // Focus that moves between panelShow and its child scroll bar keeps the list open.
            // Otherwise the list closes and RefreshButtonStatus is called on the parent.
            if (panelShow.ContainsFocus) return;
            Close();
            parentCombox.RefreshButtonStatus();
        }

        private void panelShow_LostFocus(object sender, EventArgs e)
        {
            // Same rule as the scroll bar handler, applied when focus leaves panelShow itself.
            if (panelShow.ContainsFocus) return;
            Close();
            parentCombox.RefreshButtonStatus();
        }
        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking with KeyCode drops the modifier bits, so Shift+Down still moves the
            // selection.
            Keys keyCode = (keyData & Keys.KeyCode);
            switch (keyCode)
            {
                case Keys.Down:
                    MoveSelectItem(true);
                    // Arrow and Enter keys return false after being handled here; all other keys
                    // go to the base handling.
                    return false;
                case Keys.Up:
                    MoveSelectItem(false);
                    return false;
                case Keys.Enter:
                    OnPressEnter();
                    // The parent's button state is refreshed after Enter whether or not an item
                    // was committed.
                    parentCombox.RefreshButtonStatus();
                    return false;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #region Cleanup

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Follows the designer pattern: the components container is disposed only on an
            // explicit Dispose, not during finalization.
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
        #endregion
    }
}
