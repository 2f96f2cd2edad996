/*
 * A self-drawn WinForms list: rows live in dicShowListItems, keyed by row index, and each row
 * carries a rectangle in content coordinates (Y = index × ListViewItemHeight). DrawItems paints
 * the visible ones onto pnlShow, shifted up by offsetY rows and left by offsetX pixels. The data
 * methods rebuild indices and rectangles, then recompute both scroll bars and redraw. Mouse
 * handlers add offsetY × row height to the pointer position, hit-test the row rectangles, update
 * hover and selection flags and raise events. Keyboard and programmatic focus moves go through
 * ScrollEventMore, which keeps the focused row in view, clamps offsetY to the bar range and
 * redraws. All of them share selectItem (focus), selecListItems (selection) and the two offsets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using TorriBex.KNScrollBar;

namespace TorriBex.KnUserListView
{
    /// <summary>
    /// 列表控件
    /// </summary>
    public partial class KnListView : UserControl
    {
        #region 事件

        /// <summary>
        /// Signature for OnSelectItem. SendSelectItem raises it with the row hit by a plain left
        /// click, one with no Ctrl or Shift handling.
        /// </summary>
        public delegate void ClickItem(KnListViewItems listViewItem);

        public event ClickItem OnSelectItem;

        /// <summary>
        /// Signature for OnClickEnter. ProcessCmdKey raises it when Enter is pressed while a row
        /// has focus.
        /// </summary>
        public delegate void ClickEnter();

        /// <summary>
        /// When a handler is attached, Enter is reported here and base.ProcessCmdKey is not called;
        /// with no handler, Enter falls through to the base class.
        /// </summary>
        public event ClickEnter OnClickEnter;

        /// <summary>
        /// Signature for OnDoubleClickItem. Besides the row, it passes the row's dictionary key,
        /// which equals its itemIndex.
        /// </summary>
        public delegate void DoubleClickItem(KnListViewItems listViewItem, int index);

        /// <summary>
        /// Raised from PnlShow_MouseDoubleClick for the row under the pointer, after that row has
        /// been marked selected and made the focus.
        /// </summary>
        public event DoubleClickItem OnDoubleClickItem;

        public delegate void DeSelectListItems(List<KnListViewItems> ListViewItems);

        public event DeSelectListItems OnSelectListItems;
        #endregion

        #region 公有属性
        /// <summary>
        /// List控件的展示数据源
        /// TKey 行数
        /// TValue 列表单元
        /// </summary>
        public Dictionary<int, KnListViewItems> DicShowListItems
        {
            get { return dicShowListItems; }
        }

        /// <summary>
        /// 已选择的列表集合
        /// </summary>
        public Dictionary<string, string> DicSelectedListItems
        {
            get { return dicSelectedListItems; }
        }

        /// <summary>
        /// Each method that fills this dictionary assigns keys 0..Count-1 in order and sets
        /// itemIndex to the key. Neighbour lookups such as dicShowListItems[itemIndex ± 1] rely on
        /// there being no gaps.
        /// </summary>
        private Dictionary<int, KnListViewItems> dicShowListItems = new Dictionary<int, KnListViewItems>();

        private Dictionary<string, string> dicSelectedListItems = new Dictionary<string, string>();

        /// <summary>
        /// When true, Ctrl+click toggles a single row and Shift+click selects a range in
        /// PnlShow_MouseDown. When false, every click acts as a plain single select.
        /// </summary>
        private bool isSelectMutli = true;

        public bool IsSelectMutli
        {
            set { this.isSelectMutli = value; }
        }

        /// <summary>
        /// When false, PnlShow_MouseMove and PnlShow_MouseLeave return at once, and DrawItem
        /// ignores isMouseSelect, so rows are highlighted only by selection.
        /// </summary>
        private bool isMouseRowChangeColor = true;

        /// <summary>
        /// 鼠标滑过选中行变色
        /// </summary>
        public bool IsMouseRowChangeColor
        {
            get { return this.isMouseRowChangeColor; }
            set { this.isMouseRowChangeColor = value; }
        }

        /// <summary>
        /// Becomes true at the end of KnListView_Load, after the paint and mouse handlers are
        /// attached. Before that, AddItems only stores data, and the first panel paint sizes the
        /// bars.
        /// </summary>
        private bool isLoaded = false;
        #endregion

        #region 类属性
        /// <summary>
        /// The focused row. It is the anchor for Up/Down keys, for Shift-range clicks and for
        /// MoveItem. ProcessCmdKey does nothing while it is null.
        /// </summary>
        private KnListViewItems selectItem = null;
        /// <summary>
        /// 当前Focuse选项
        /// </summary>
        public KnListViewItems SelectItem
        {
            set { selectItem = value; }
            get { return selectItem; }
        }

        /// <summary>
        /// Rows whose isSelected flag is set. Mouse clicks, MoveItem and Remove rebuild it from the
        /// dictionary. MoveSelectItem and AddItems reduce it to the focused row only.
        /// </summary>
        private List<KnListViewItems> selecListItems = new List<KnListViewItems>();
        /// <summary>
        /// 当前选择行集合
        /// </summary>
        [Browsable(false)]
        public List<KnListViewItems> SelectListItems
        {
            // Returns the current list object. Several methods assign a new list to the field, so
            // a reference kept by a caller is not updated after those calls.
            get { return selecListItems; }
        }

        /// <summary>
        /// 滚动条垂直偏差值
        /// </summary>
        private float offsetY = 0f;
        /// <summary>
        /// Horizontal scroll in pixels, subtracted from the text X position. offsetY, by contrast,
        /// counts rows. For example, offsetY 2.5 with a row height of 20 shifts the content up 50
        /// px.
        /// </summary>
        private float offsetX = 0f;

        private bool isMultiChecked = false;

        /// <summary>
        /// 多选框被选中状态
        /// </summary>
        public bool IsMultiChecked
        {
            get { return isMultiChecked; }
            set { isMultiChecked = value; }
        }

        #endregion 类属性


        private KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();

        /// <summary>
        /// Supplies row height, colours, font, margins and checkbox sizes. Row rectangles are
        /// computed from ListViewItemHeight when rows are added or renumbered, so replacing the
        /// style does not move rows that already exist.
        /// </summary>
        private KnListViewStyle listViewStyle = new KnListViewStyle();

        /// <summary>
        /// Vertical bar, created in IniScrollBar as a child of pnlShow. Its value is measured in
        /// rows, the same units as offsetY.
        /// </summary>
        private KnScrollBar scrollBar;

        /// <summary>
        /// Horizontal bar, also a child of pnlShow. Its value is measured in pixels, the same units
        /// as offsetX.
        /// </summary>
        private KnScrollBar scrollBarHorizon;
        #region 构造
        /// <summary>
        /// 列表控件构造函数
        /// </summary>
        public KnListView()
        {
            // IniScrollBar runs after InitializeComponent because it reads pnlShow's size and adds
            // both bars to pnlShow.Controls.
            InitializeComponent();
            IniScrollBar();
        }
        #endregion

        #region 列表载入事件
        /// <summary>
        /// 设置控件
        /// </summary>
        private void KnListView_Load(object sender, EventArgs e)
        {
            // The handlers are attached here, not in the constructor, so the panel neither paints
            // items nor reacts to the mouse until the control has loaded.
            this.pnlShow.Paint += PnlShow_Paint;
            this.Paint += KnListView_Paint;
            pnlShow.MouseMove += PnlShow_MouseMove;
            pnlShow.MouseLeave += PnlShow_MouseLeave;
            pnlShow.MouseDown += PnlShow_MouseDown;
            pnlShow.MouseWheel += PnlShow_MouseWheel;
            pnlShow.MouseDoubleClick += PnlShow_MouseDoubleClick;
            isLoaded = true;
        }


        #endregion

        #region 移动焦点
        /// <summary>
        /// 上下键移动焦点
        /// </summary>
        public void MoveSelectItem(int flag)
        {
            // flag is the step, for example -1 or +1. When there is no focus, or the target index
            // falls outside 0..Count-1, the focus stays put and the view only jumps to the top
            // (flag < 0) or the bottom.
            if (selectItem == null || selectItem.itemIndex + flag < 0 || selectItem.itemIndex + flag >= DicShowListItems.Count)
            {
                if (scrollBar.Visible)
                {
                    offsetY = flag < 0 ? 0 : scrollBar.Maximum;

                    scrollBar.SetValue(offsetY);
                    // Keeps LastMouseSelectValue in step with the bar, because ScrollEvent
                    // computes the next wheel step from it.
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;

                    DrawItems(this.pnlShow.CreateGraphics());
                }
                else
                {

                }

                return;
            }

            // ScrollEventMore is given the row being left, before focus moves, because its
            // visibility checks are based on that row's rectangle.
            selectItem.isSelected = false;

            ScrollEventMore(flag, selectItem);
            // Example: the focus is at itemIndex 3 and flag is -1, so the new focus is the row
            // with key 2.
            selectItem = dicShowListItems[selectItem.itemIndex + flag];
            selectItem.isSelected = true;
            // Keyboard movement collapses any multi-selection to the single focused row.
            selecListItems.Clear();
            selecListItems.Add(SelectItem);
            DrawItems(pnlShow.CreateGraphics());
        }

        /// <summary>
        /// 移动选定项
        /// </summary>
        public void MoveItem(int flag)
        {
            // Shifts the selected rows by flag by swapping displayText and value with their
            // neighbours. The row objects keep their index and rectangle; only their contents
            // move.
            if (dicShowListItems == null || dicShowListItems.Count == 0)
                return;
            string selectItemKey = string.Empty;
            string nextSelectItemKey = string.Empty;
            //上下移动
            if (selecListItems == null || selecListItems.Count == 0)
            {
                return;
            }

            // A single selected row already at the first or last index: nothing is swapped and the
            // view is only scrolled to that end.
            if (selecListItems.Count == 1 && (selectItem.itemIndex + flag < 0 || selectItem.itemIndex + flag >= DicShowListItems.Count))
            {
                if (scrollBar.Visible)
                {
                    offsetY = flag < 0 ? 0 : scrollBar.Maximum;

                    scrollBar.SetValue(offsetY);
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;

                    DrawItems(this.pnlShow.CreateGraphics());
                }
                else
                {

                }
                return;
            }
            else if (selecListItems.Min(o => o.itemIndex) + flag < 0 || selecListItems.Max(o => o.itemIndex) + flag >= DicShowListItems.Count)
            {
                if (scrollBar.Visible)
                {
                    offsetY = flag < 0 ? 0 : scrollBar.Maximum;

                    scrollBar.SetValue(offsetY);
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;

                    DrawItems(this.pnlShow.CreateGraphics());
                }
                else
                {

                }
                return;
            }
            // Moving down, rows are visited from the highest index. For example, with rows 2 and 3
            // selected and flag +1, row 3 swaps into 4 first, then row 2 swaps into 3. In
            // ascending order, row 2's text would be pushed into 3 and then carried on to 4.
            // Moving up, the dictionary is used as stored, and its keys were inserted in ascending
            // order.
            foreach (KeyValuePair<int, KnListViewItems> data in (flag < 0 ? dicShowListItems : dicShowListItems.OrderByDescending(o => o.Value.itemIndex).ToDictionary(o => o.Key, o => o.Value)))
            {
                if (!data.Value.isSelected)
                    continue;
                // These two temporaries hold this row's text and value while the neighbour's
                // contents are copied in. They are written to the neighbour afterwards, which
                // completes the swap.
                nextSelectItemKey = data.Value.displayText;
                selectItemKey = data.Value.value;
                data.Value.displayText = dicShowListItems[data.Key + flag].displayText;
                data.Value.value = dicShowListItems[data.Key + flag].value;
                data.Value.isSelected = false;

                dicShowListItems[data.Key + flag].value = selectItemKey;
                dicShowListItems[data.Key + flag].displayText = nextSelectItemKey;
                dicShowListItems[data.Key + flag].isSelected = true;
                // Refreshed after every swap, so after the loop it lists exactly the rows that now
                // carry isSelected.
                selecListItems = dicShowListItems.Values.Where(o => o.isSelected).ToList();
            }
            // The focus follows the moved content by one step of flag.
            selectItem = dicShowListItems[selectItem.itemIndex + flag];

            // ScrollEventMore expects the row being left. For a single selection that is the row
            // at itemIndex - flag. For a block, the first selected row is passed if it sits above
            // the viewport, otherwise the last one.
            if (selecListItems.Count == 1)
                ScrollEventMore(flag, dicShowListItems[selecListItems.FirstOrDefault().itemIndex - flag]);
            else if (selecListItems.OrderBy(o => o.itemIndex).FirstOrDefault().rectRange.Y - offsetY * listViewStyle.ListViewItemHeight < 0)
                ScrollEventMore(flag, selecListItems.OrderBy(o => o.itemIndex).FirstOrDefault());
            else
                ScrollEventMore(flag, selecListItems.OrderBy(o => o.itemIndex).LastOrDefault());
        }

        /// <summary>
        /// 上下键浏览框内内容
        /// </summary>
        private void ScrollEventMore(int scrollDown, KnListViewItems item)
        {

            // Chooses a new offsetY, in rows, so the row after item in the scrollDown direction
            // becomes visible. The result is then clamped to the vertical bar's range.
            if (scrollDown < 0)
            {
                // Example: row height 20, panel height 296, item Y 400, offsetY 0. Since 400 ≥
                // 296, the single-selection branch gives offsetY = (400 - 296) / 20 = 5.2.
                if (item.rectRange.Y - offsetY * listViewStyle.ListViewItemHeight >= pnlShow.Height)
                    offsetY = selecListItems.Count > 1 ? (selecListItems.OrderBy(o => o.itemIndex).LastOrDefault().rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1 :
                        (item.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight;
                // Example: offsetY 3 and item Y 40 (row 2). Since 40 - 60 ≤ 0, the
                // single-selection branch gives offsetY = 3 - (60 - 40) / 20 - 1 = 1, which puts
                // the new focus, row 1, at the top.
                if (item.rectRange.Y - offsetY * listViewStyle.ListViewItemHeight <= 0)
                    offsetY = selecListItems.Count > 1 ? offsetY - (offsetY * listViewStyle.ListViewItemHeight - item.rectRange.Y) / listViewStyle.ListViewItemHeight :
                        offsetY - (offsetY * listViewStyle.ListViewItemHeight - item.rectRange.Y) / listViewStyle.ListViewItemHeight - 1;
            }

            if (scrollDown > 0)
            {
                // The row lies above the viewport. The view snaps to it using the literal 20 as
                // the row pitch. For example, with a single selection, Y 100 gives offsetY 6.
                if (item.rectRange.Y < offsetY * listViewStyle.ListViewItemHeight)
                    offsetY = selecListItems.Count > 1 ? selecListItems.OrderBy(o => o.itemIndex).FirstOrDefault().rectRange.Y / 20 : (item.rectRange.Y / 20) + 1;
                // Checks whether the row's bottom, plus the horizontal bar if shown, reaches the
                // panel bottom. Example: Y 280, height 20, offset 0, no bar, so 300 ≥ 296 and
                // offsetY = (280 - 296) / 20 + 2 = 1.2. Row 15 then ends exactly at 296.
                if (item.rectRange.Y + listViewStyle.ListViewItemHeight - offsetY * listViewStyle.ListViewItemHeight + (scrollBarHorizon.Visible ? scrollBarHorizon.Height : 0) >= pnlShow.Height)
                {
                    offsetY = selecListItems.Count > 1 ? (item.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1 :
                        (item.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight +2;
                }

            }

            // When the bar is hidden, all rows fit, so the offset is forced back to 0 whatever the
            // arithmetic above produced.
            if (scrollBar.Visible)
            {
                offsetY = offsetY < 0 ? 0 : offsetY;
                offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
                scrollBar.SetValue(offsetY);
                scrollBar.LastMouseSelectValue = scrollBar.BarValue;
            }
            else
            {
                scrollBar.SetValue(0);
                offsetY = 0;
            }
            DrawItems(this.pnlShow.CreateGraphics());
        }

        /// <summary>
        /// Focuses the row with this key. It looks at DicShowListItems[selectItem.itemIndex], so
        /// selectItem must be set. Both ternary branches give the same value. The view scrolls only
        /// when the row is below the visible area. selecListItems is left unchanged.
        /// </summary>
        public void FoucsItem(int index)
        {
            if (!DicShowListItems.ContainsKey(index))
                return;
            KnListViewItems itemTemp = DicShowListItems[index];
            DicShowListItems[selectItem.itemIndex].isSelected = false;
            // The focus is found again by value. AddItems skips values that already exist, so
            // normally this returns the same row as itemTemp.
            selectItem = DicShowListItems.Values.FirstOrDefault(o => o.value == itemTemp.value);
            selectItem.isSelected = true;
            // Example: Y 400, height 20, panel 296, offsetY 0. Since 420 ≥ 296, offsetY = (400 -
            // 296) / 20 + 1 = 6.2, and the row's bottom lands at 296.
            if (selectItem.rectRange.Y + listViewStyle.ListViewItemHeight - offsetY * listViewStyle.ListViewItemHeight >= pnlShow.Height)
                offsetY = selecListItems.Count > 1 ? (selectItem.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1 :
                    (selectItem.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1;

            if (scrollBar.Visible)
            {
                offsetY = offsetY < 0 ? 0 : offsetY;
                offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
                scrollBar.SetValue(offsetY);
                scrollBar.LastMouseSelectValue = scrollBar.BarValue;

            }
            else
            {
                scrollBar.SetValue(0);
                offsetY = 0;
            }

            DrawItems(this.pnlShow.CreateGraphics());

        }

        /// <summary>
        /// Clears isSelected on every row whose value differs and focuses each matching row in
        /// turn, scrolling and redrawing for each, so the last match wins. If nothing matches, the
        /// flags are cleared but nothing is redrawn.
        /// </summary>
        public void FoucsItem(string value)
        {
            bool isExist = false;
            foreach (KeyValuePair<int, KnListViewItems> keyValuePair in DicShowListItems)
            {
                isExist = keyValuePair.Value.value == value;
                if (!isExist)
                {
                    keyValuePair.Value.isSelected = false;
                    continue;
                }
                keyValuePair.Value.isSelected = isExist;
                selectItem = keyValuePair.Value;
                if (selectItem.rectRange.Y + listViewStyle.ListViewItemHeight - offsetY * listViewStyle.ListViewItemHeight >= pnlShow.Height)
                {
                    offsetY = selecListItems.Count > 1 ? (selectItem.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1 :
                        (selectItem.rectRange.Y - pnlShow.Height) / listViewStyle.ListViewItemHeight + 1;
                }

                if (scrollBar.Visible)
                {
                    offsetY = offsetY < 0 ? 0 : offsetY;
                    offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
                    scrollBar.SetValue(offsetY);
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;
                    DrawItems(this.pnlShow.CreateGraphics());
                }
                else
                {
                    scrollBar.SetValue(0);
                    offsetY = 0;
                    DrawItems(this.pnlShow.CreateGraphics());
                }
            }
        }

        /// <summary>
        /// 重写包括WM_KEYDOWN的消息,回车选中
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up and Down move the focus by one row and scroll through ScrollEventMore. They
            // return false without calling the base class. At the first or last row they only jump
            // the view to that end.
            if (selectItem == null)
                return false;
            if (keyData == Keys.Up)
            {
                // Pressing Up on the top row with the bar scrolled down resets the view to row 0
                // and leaves the focus where it is.
                if (selectItem.itemIndex == 0)
                {
                    if (!scrollBar.Visible)
                        return false;
                    if (scrollBar.BarValue == 0)
                    {
                        return false;
                    }
                    else
                    {
                        offsetY = 0;

                        scrollBar.SetValue(offsetY);
                        scrollBar.LastMouseSelectValue = scrollBar.BarValue;

                        DrawItems(this.pnlShow.CreateGraphics());
                        return false;
                    }
                }
                selectItem.isSelected = false;
                // The lookup by value returns the focused row itself when values are unique, so
                // the row being left is what is passed on.
                ScrollEventMore(-1, dicShowListItems.FirstOrDefault(x => x.Value.value == selectItem.value).Value);
                selectItem = dicShowListItems[selectItem.itemIndex - 1];
                selectItem.isSelected = true;
                DrawItems(this.pnlShow.CreateGraphics());
                return false;
            }
            else if (keyData == Keys.Down)
            {
                // Pressing Down on the last row jumps the view to the bar's Maximum, so the end of
                // the list is shown.
                if (selectItem.itemIndex == dicShowListItems.Count - 1)
                {
                    if (!scrollBar.Visible)
                        return false;
                    offsetY = scrollBar.Maximum;
                    scrollBar.SetValue(offsetY);
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;

                    DrawItems(this.pnlShow.CreateGraphics());
                    return false;
                }
                selectItem.isSelected = false;
                ScrollEventMore(1, selectItem);
                selectItem = dicShowListItems[selectItem.itemIndex + 1];
                selectItem.isSelected = true;
                DrawItems(this.pnlShow.CreateGraphics());
                return false;
            }
            else if (keyData == Keys.Enter)
            {
                if (OnClickEnter != null)
                {
                    OnClickEnter();
                    return false;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region 重置列表控件样式
        /// <summary>
        /// 设置表格样式
        /// </summary>
        public void SetListViewStyle(KnListViewStyle style)
        {
            // Applies the colours and both bars' styles immediately. Existing row rectangles and
            // the current drawing stay as they are until the next rebuild or paint.
            listViewStyle = style;
            this.BackColor = listViewStyle.ListViewBackGroundColor;
            scrollBar.SetScrollBarStyle(listViewStyle.KnScrollBarStyle);
            scrollBarHorizon.SetScrollBarStyle(listViewStyle.KnScrollBarStyle);
        }
        #endregion

        #region 功能代码
        /// <summary>
        /// 添加列表数据源
        /// </summary>
        public void AddItems(Dictionary<string, string> dicDataSource)
        {
            // Appends rows, with the key as value and the dictionary value as displayed text. Keys
            // that match an existing row's value are skipped. The focus moves to the row whose
            // value equals the last input key, even if that key was a duplicate. For example, with
            // rows A(0) and B(1), input {C, B} adds C at index 2 and focuses B.
            if (dicDataSource == null || dicDataSource.Count == 0)
                return;
            selecListItems.Clear();
            string firstValue = string.Empty;
            foreach (KeyValuePair<string, string> data in dicDataSource)
            {
                firstValue = data.Key;
                if (dicShowListItems.Values.Where(o => o.value == data.Key).Count() > 0)
                    continue;
                KnListViewItems item = new KnListViewItems();
                // The new row takes the next free index, so keys stay contiguous.
                item.itemIndex = dicShowListItems.Count();
                item.displayText = data.Value;
                item.value = data.Key;
                item.isMouseSelect = false;
                item.isSelected = false;
                item.rectRange = new RectangleF(0, item.itemIndex * listViewStyle.ListViewItemHeight, this.pnlShow.Width, listViewStyle.ListViewItemHeight);
                dicShowListItems.Add(item.itemIndex, item);
            }
            // Only the previous focus row loses its flag. Other rows that were selected keep
            // isSelected, even though selecListItems now holds only the new focus.
            if (selectItem != null && dicShowListItems.ContainsKey(selectItem.itemIndex))
                dicShowListItems[selectItem.itemIndex].isSelected = false;
            selectItem = dicShowListItems.FirstOrDefault(o => o.Value.value == firstValue).Value;
            selectItem.isSelected = true;
            selecListItems.Add(selectItem);
            // Before Load, the bars and the drawing are left for the first PnlShow_Paint.
            if (isLoaded)
            {
                SetHScrollBar();
                SetScrollBar();
                DrawItems(this.pnlShow.CreateGraphics());
            }

        }

        /// <summary>
        /// 添加列表数据源
        /// </summary>
        public void AddItemsSerach(Dictionary<string, string> dicDataSource)
        {
            // Replaces the whole list. Row 0 becomes the only selected row and the focus. An empty
            // source leaves selectItem null and the list empty.
            selectItem = null;
            selecListItems.Clear();
            dicShowListItems.Clear();
            foreach (KeyValuePair<string, string> data in dicDataSource)
            {

                KnListViewItems item = new KnListViewItems();
                item.itemIndex = dicShowListItems.Count();
                item.displayText = data.Value;
                item.value = data.Key;
                item.isMouseSelect = false;
                item.rectRange = new RectangleF(0, item.itemIndex * listViewStyle.ListViewItemHeight, this.pnlShow.Width, listViewStyle.ListViewItemHeight);
                dicShowListItems.Add(item.itemIndex, item);
                // Only the first row gets isSelected, so the dictionary enumeration order does not
                // affect which row is focused.
                if (item.itemIndex != 0)
                    continue;
                item.isSelected = true;
                selectItem = item;
                selecListItems.Add(item);
            }
            SetHScrollBar();
            SetScrollBar();
            DrawItems(this.pnlShow.CreateGraphics());
        }
        /// <summary>
        /// 添加列表数据源
        /// </summary>
        public void MoveItems(Dictionary<string, string> dicDataSource, Dictionary<int, KnListViewItems> dicSendDataSource)
        {
            // Rebuilds from dicDataSource and copies each row's isSelected from the row with the
            // same value in dicSendDataSource. Each key must appear there, because FirstOrDefault
            // on no match yields a pair whose Value is null.
            selecListItems.Clear();
            dicShowListItems.Clear();
            foreach (KeyValuePair<string, string> data in dicDataSource)
            {

                KnListViewItems item = new KnListViewItems();
                item.itemIndex = dicShowListItems.Count();
                item.displayText = data.Value;
                item.value = data.Key;
                item.isSelected = dicSendDataSource.Where(o => o.Value.value == data.Key).FirstOrDefault().Value.isSelected;
                item.rectRange = new RectangleF(0, item.itemIndex * listViewStyle.ListViewItemHeight, pnlShow.Width, listViewStyle.ListViewItemHeight);
                dicShowListItems.Add(item.itemIndex, item);
                if (item.isSelected)
                    selecListItems.Add(item);
            }
            // The focus is updated only when exactly one row comes back selected. The scroll bars
            // are not recomputed here.
            if (dicShowListItems.Where(o => o.Value.isSelected).Count() == 1)
                selectItem = dicShowListItems.Where(o => o.Value.isSelected).FirstOrDefault().Value;
            DrawItems(this.pnlShow.CreateGraphics());
        }
        /// <summary>
        /// Removes the row with this key, then renumbers the survivors from 0 in their stored order
        /// and rebuilds their rectangles, so later rows move up one slot. The focus and the
        /// selection list are left as they were.
        /// </summary>
        public void RemoveAt(int index)
        {
            Dictionary<int, KnListViewItems> tempDic = new Dictionary<int, KnListViewItems>();
            dicShowListItems.Remove(index);
            tempDic = dicShowListItems.ToDictionary(o => o.Key, o => o.Value);
            dicShowListItems.Clear();
            foreach (KeyValuePair<int, KnListViewItems> dicTemp in tempDic)
            {
                dicTemp.Value.itemIndex = dicShowListItems.Count;
                dicTemp.Value.rectRange = new RectangleF(0, dicTemp.Value.itemIndex * listViewStyle.ListViewItemHeight, this.pnlShow.Width, listViewStyle.ListViewItemHeight);
                dicShowListItems.Add(dicTemp.Value.itemIndex, dicTemp.Value);
            }
            SetScrollBar();
            DrawItems(this.pnlShow.CreateGraphics());
        }

        /// <summary>
        /// Removes every row whose value equals text, renumbers the rest and makes the new row 0
        /// the only selected and focused row. Nothing is redrawn here; RefDrawItems does that.
        /// </summary>
        public void Remove(string text)
        {
            if (dicShowListItems.Count == 0)
            {
                selectItem = null;
                return;
            }
            Dictionary<int, KnListViewItems> tempDic = new Dictionary<int, KnListViewItems>();
            tempDic = dicShowListItems.Where(o => o.Value.value != text).ToDictionary(o => o.Key, o => o.Value);
            dicShowListItems.Clear();
            int index = 0;
            foreach (KeyValuePair<int, KnListViewItems> dicTemp in tempDic)
            {
                dicTemp.Value.itemIndex = index;
                dicTemp.Value.rectRange = new RectangleF(0, dicTemp.Value.itemIndex * listViewStyle.ListViewItemHeight, this.pnlShow.Width, listViewStyle.ListViewItemHeight);
                dicTemp.Value.isSelected = index == 0;
                if (index == 0)
                {
                    selectItem = dicTemp.Value;
                }
                dicShowListItems.Add(dicTemp.Value.itemIndex, dicTemp.Value);
                index++;
            }
            if (dicShowListItems.Count == 0)
                selectItem = null;
            selecListItems = dicShowListItems.Values.Where(o => o.isSelected).ToList();
        }
        /// <summary>
        /// 刷新绘制
        /// </summary>
        public void RefDrawItems()
        {
            // The horizontal bar is set first because SetScrollBar reads scrollBarHorizon.Visible
            // for its height and Maximum. Both calls reset the offsets to 0, so the view returns
            // to the top-left.
            SetHScrollBar();
            SetScrollBar();
            DrawItems(this.pnlShow.CreateGraphics());
        }

        /// <summary>
        /// 清空列表控件数据源
        /// </summary>
        public void Clear()
        {
            // After clearing, SetHScrollBar hides the horizontal bar and SetScrollBar hides the
            // vertical one, so DrawItems paints only the background.
            dicShowListItems.Clear();
            selectItem = null;
            selecListItems.Clear();
            SetHScrollBar();
            SetScrollBar();
            DrawItems(this.pnlShow.CreateGraphics());
        }
        #endregion


        #region 列表背景绘制
        /// <summary>
        /// 列表背景绘制
        /// </summary>
        void KnListView_Paint(object sender, PaintEventArgs e)
        {
            // pnlShow sits at (2,2) with size 186×296 inside the 190×300 control. What is painted
            // here shows only as a 2-pixel frame, with a 1-pixel border line drawn on top.
            e.Graphics.Clear(listViewStyle.FrameColor);
            e.Graphics.DrawRectangle(new Pen(listViewStyle.ListViewFrameColor), new Rectangle(0, 0, Width - 1, Height - 1));
        }
        #endregion

        #region 绘制事件
        /// <summary>
        /// 主列表绘制事件
        /// </summary>
        void PnlShow_Paint(object sender, PaintEventArgs e)
        {
            // The bars are recomputed on every panel paint. SetScrollBar and SetHScrollBar set both
            // offsets to 0, so the scroll position is put back afterwards, within the new ranges.
            float lastOffsetY = offsetY, lastOffsetX = offsetX;
            SetHScrollBar();
            SetScrollBar();
            if (scrollBar.Visible)
            {
                scrollBar.SetValue(lastOffsetY);
                scrollBar.LastMouseSelectValue = offsetY = scrollBar.BarValue;
            }
            if (scrollBarHorizon.Visible)
            {
                scrollBarHorizon.SetValue(lastOffsetX);
                scrollBarHorizon.LastMouseSelectValue = offsetX = scrollBarHorizon.BarValue;
            }
            // With no rows the bitmap pass is skipped, so the panel is left with its own
            // background.
            if (dicShowListItems.Count == 0)
                return;
            DrawItems(e.Graphics);
        }

        /// <summary>
        /// pnlShow鼠标滑动事件，显示滑过，选中色
        /// </summary>
        void PnlShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover is tracked in content coordinates. For example, offsetY 3, height 20 and
            // pointer Y 10 give 70, which falls in row 3. Only rows whose hover flag changes and
            // that are not selected are repainted, because selected rows look the same either way.
            if (!this.isMouseRowChangeColor) return;
            bool isMouseSelect = false;
            int deltX = (int)(offsetY * listViewStyle.ListViewItemHeight);
            Point p = new Point(e.X, e.Y + deltX);
            foreach (KeyValuePair<int, KnListViewItems> keyValuePair in dicShowListItems)
            {
                isMouseSelect = keyValuePair.Value.rectRange.Contains(p);
                if (keyValuePair.Value.isMouseSelect == isMouseSelect)
                    continue;
                keyValuePair.Value.isMouseSelect = isMouseSelect;
                if (keyValuePair.Value.isSelected)
                    continue;
                DrawItem(pnlShow.CreateGraphics(), keyValuePair.Value);
            }
        }
        /// <summary>
        /// pnlShow双击事件
        /// </summary>
        void PnlShow_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            bool isSelected = false;
            int deltX = (int)(offsetY * listViewStyle.ListViewItemHeight);
            Point p = new Point(e.X, e.Y + deltX);
            // A click below the last row is ignored and selection stays as it was.
            if (p.Y > dicShowListItems.Count * listViewStyle.ListViewItemHeight)
                return;
            // Rows before the hit row are deselected. The loop returns at the hit row, so rows
            // after it keep their flags. selecListItems is not refreshed here.
            foreach (KeyValuePair<int, KnListViewItems> keyValuePair in dicShowListItems.ToDictionary(o => o.Key, o => o.Value))
            {
                isSelected = keyValuePair.Value.rectRange.Contains(p);
                if (keyValuePair.Value.isSelected != isSelected)
                {
                    keyValuePair.Value.isSelected = isSelected;
                    DrawItem(pnlShow.CreateGraphics(), keyValuePair.Value);
                }
                if (isSelected)
                {
                    selectItem = keyValuePair.Value;
                    if (OnDoubleClickItem == null)
                        return;
                    this.OnDoubleClickItem(keyValuePair.Value, keyValuePair.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// pnlShow鼠标左键点击事件
        /// </summary>
        void PnlShow_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus moves to button2, which is placed at Y 347 inside the 296-pixel-high panel,
            // below its visible area. This keeps keyboard focus within the control so
            // ProcessCmdKey receives Up, Down and Enter.
            this.button2.Focus();
            bool isSelected = false;
            int deltX = (int)(offsetY * listViewStyle.ListViewItemHeight);
            Point p = new Point(e.X, e.Y + deltX);
            if (p.Y > dicShowListItems.Count * listViewStyle.ListViewItemHeight)
                return;
            foreach (KeyValuePair<int, KnListViewItems> keyValuePair in dicShowListItems)
            {
                if (!this.IsHandleCreated)
                {
                    return;
                }
                isSelected = keyValuePair.Value.rectRange.Contains(p);
                // Ctrl+click toggles only the hit row. The focus stays where it is and no event is
                // raised.
                if (isSelectMutli && ModifierKeys == Keys.Control)
                {
                    if (!isSelected)
                        continue;
                    keyValuePair.Value.isSelected = !keyValuePair.Value.isSelected;
                    DrawItem(pnlShow.CreateGraphics(), keyValuePair.Value);
                }
                else if (isSelectMutli && ModifierKeys == Keys.Shift)
                {
                    if (!isSelected)
                        continue;
                    // Shift+click selects every row between the focus and the clicked row,
                    // inclusive, and deselects all others. For example, focus 2 and a click on 5
                    // select rows 2 to 5. The focus itself does not move, so it must be set.
                    int startKey = selectItem.itemIndex > keyValuePair.Key ? keyValuePair.Key : selectItem.itemIndex;
                    int endKey = selectItem.itemIndex < keyValuePair.Key ? keyValuePair.Key : selectItem.itemIndex;
                    foreach (KeyValuePair<int, KnListViewItems> item in dicShowListItems)
                    {
                        if (item.Value.isSelected == (item.Key >= startKey && item.Key <= endKey))
                            continue;
                        item.Value.isSelected = item.Key >= startKey && item.Key <= endKey;
                        DrawItem(pnlShow.CreateGraphics(), item.Value);
                    }
                }
                else
                {
                    // A plain click selects the hit row, makes it the focus and raises
                    // OnSelectItem, even if the row was already selected. Every other row is
                    // deselected, and only changed rows are redrawn.
                    if (keyValuePair.Value.isSelected == isSelected)
                    {
                        if (!isSelected)
                            continue;
                        selectItem = keyValuePair.Value;
                        SendSelectItem(selectItem, keyValuePair.Key);
                        continue;
                    }
                    keyValuePair.Value.isSelected = isSelected;
                    DrawItem(pnlShow.CreateGraphics(), keyValuePair.Value);
                    if (!isSelected)
                        continue;
                    selectItem = keyValuePair.Value;
                    SendSelectItem(selectItem, keyValuePair.Key);
                }
            }
            // After any kind of click, the list is rebuilt from the flags so it matches what was
            // drawn.
            selecListItems = dicShowListItems.Values.Where(a => a.isSelected).ToList();
        }


        /// <summary>
        /// pnlShow离开事件，清楚Hover样式
        /// </summary>
        void PnlShow_MouseLeave(object sender, EventArgs e)
        {
            if (!isMouseRowChangeColor)
                return;
            // Clears any hover highlight when the pointer leaves the panel and repaints those
            // rows.
            foreach (KeyValuePair<int, KnListViewItems> keyValuePair in dicShowListItems)
            {
                if (!keyValuePair.Value.isMouseSelect)
                    continue;
                keyValuePair.Value.isMouseSelect = false;
                DrawItem(pnlShow.CreateGraphics(), keyValuePair.Value);
            }
        }

        /// <summary>
        /// 鼠标滚轮事件
        /// </summary>
        void PnlShow_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel does nothing while everything fits. A negative Delta scrolls one row down
            // per event, a positive one scrolls one row up.
            if (!scrollBar.Visible)
                return;
            ScrollEvent(e.Delta < 0);
        }

        #endregion

        #region 支撑方法
        /// <summary>
        /// 滚轮事件之后滚动条重绘
        /// </summary>
        private void ScrollEvent(bool scrollDown)
        {
            // Steps from the last bar value and snaps to whole rows. For example, from 2.4,
            // scrolling down gives floor(3.4) = 3 and scrolling up gives floor(1.4) = 1. The
            // result is then clamped to 0..Maximum.
            offsetY = (int)Math.Floor(scrollBar.LastMouseSelectValue + (scrollDown ? 1 : -1));
            offsetY = offsetY < 0 ? 0 : offsetY;
            offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
            scrollBar.SetValue(offsetY);
            scrollBar.LastMouseSelectValue = scrollBar.BarValue;
            DrawItems(this.pnlShow.CreateGraphics());
        }

        private void SendSelectItem(KnListViewItems item, int index)
        {
            // OnSelectItem is raised only when a handler is attached.
            if ((OnSelectItem == null))
                return;
            this.OnSelectItem(item);
        }

        #endregion

        #region 滚动条设置
        /// <summary>
        /// 滚动条设置
        /// </summary>
        private void IniScrollBar()
        {
            // Runs in the constructor, while pnlShow still has its designer size of 186×296. It
            // places a 10-pixel vertical bar at the right edge and a horizontal bar along the
            // bottom, both hidden. The Maximum of 1 stays until SetScrollBar or SetHScrollBar sets
            // real ranges.
            scrollBar = new KnScrollBar();
            this.scrollBar.Visible = false;
            this.scrollBar.IsHorizon = false;
            this.scrollBar.Width = 10;
            scrollBar.Location = new Point(pnlShow.Width - scrollBar.Width, 0);
            this.scrollBar.Height = pnlShow.Height;
            this.scrollBar.Minimum = 0;
            this.scrollBar.Maximum = 1;
            this.pnlShow.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += scrollBar_BarValueChangedEvent;

            this.scrollBarHorizon = new KnScrollBar();
            this.scrollBarHorizon.Visible = false;
            this.scrollBarHorizon.IsHorizon = true;
            this.scrollBarHorizon.Width = pnlShow.Width;
            scrollBarHorizon.Location = new Point(0, pnlShow.Height- scrollBarHorizon.Height -1);
            this.scrollBarHorizon.Height = 10;
            this.scrollBarHorizon.Minimum = 0;
            this.scrollBarHorizon.Maximum = 1;
            this.pnlShow.Controls.Add(scrollBarHorizon);
            this.scrollBarHorizon.BarValueChangedEvent += ScrollBarHorizon_BarValueChangedEvent;
        }

        /// <summary>
        /// Called when the horizontal bar's value changes. It redraws only if the value differs
        /// from the current offsetX.
        /// </summary>
        private void ScrollBarHorizon_BarValueChangedEvent(object sender, float value)
        {
            if (offsetX == value)
                return;
            this.offsetX = value;
            DrawItems(pnlShow.CreateGraphics());
        }

        /// <summary>
        /// Called when the vertical bar's value changes. The value is in rows and becomes offsetY
        /// directly, and a redraw happens only when it differs.
        /// </summary>
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            if (offsetY == value)
                return;
            this.offsetY = value;
            DrawItems(pnlShow.CreateGraphics());
        }
        #endregion

        #region 绘制子列表

        /// <summary>
        /// 重绘所有选项
        /// </summary>
        private void DrawItems(Graphics graphics)
        {
            // Rows are painted into an off-screen bitmap the size of pnlShow and copied to the
            // target in one DrawImage call. This avoids flicker from drawing row by row.
            if (this.Width == 0 || this.Height == 0)
                return;
            using (Bitmap b = new Bitmap(pnlShow.Width, pnlShow.Height))
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(listViewStyle.ListViewBackGroundColor);
                foreach (KeyValuePair<int, KnListViewItems> item in dicShowListItems)
                {
                    DrawItem(g, item.Value);
                }
                graphics.DrawImage(b, 0, 0);
            }
        }

        /// <summary>
        /// 绘制单个项
        /// </summary>
        private void DrawItem(Graphics g, KnListViewItems item)
        {
            // A row is skipped if its top lies above row (int)offsetY or its top is below the
            // panel. For example, offsetY 2.5 and height 20 skip rows with Y < 40, while row 2 (Y
            // 40) is drawn at -10 and shows partly.
            float deltX = offsetY * listViewStyle.ListViewItemHeight;
            if (item.rectRange.Y < (int)offsetY * listViewStyle.ListViewItemHeight || item.rectRange.Y - offsetY * listViewStyle.ListViewItemHeight > this.pnlShow.Height)
                return;
            bool isSelected = isMouseRowChangeColor ? item.isMouseSelect || item.isSelected : item.isSelected;
            // The row background spans the full control width, so it reaches under the vertical
            // bar area.
            g.FillRectangle(new SolidBrush(isSelected ? listViewStyle.SelectRowBackGroundColor : listViewStyle.RowBackGroundColor), new RectangleF(0, item.rectRange.Y - deltX, this.Width, item.rectRange.Height));
            // The text is centred vertically in the row, moved down 2 px, and shifted left by
            // offsetX for horizontal scrolling.
            SizeF textSize = KnFontHelper.CalculateTextSize(g, item.displayText, listViewStyle.TextFont);
            g.DrawString(item.displayText, listViewStyle.TextFont, new SolidBrush(isSelected ? listViewStyle.SelectFontColor : listViewStyle.FontColor),
                item.rectRange.X + listViewStyle.LeftMargin-offsetX, item.rectRange.Y - deltX + 2 + (listViewStyle.ListViewItemHeight - textSize.Height) / 2);
        }

        /// <summary>
        /// 设置滚动条
        /// </summary>
        private void SetScrollBar()
        {
            // Shows the bar only when the total row height exceeds the panel. Maximum is counted
            // in rows: for 20 rows of 20 px, a 296-pixel panel and no horizontal bar, it is 20 -
            // 14.8 = 5.2. The offset is reset to 0, which is why PnlShow_Paint restores it
            // afterwards.
            if (dicShowListItems.Count * listViewStyle.ListViewItemHeight > this.pnlShow.Height)
            {

                this.scrollBar.Location = new System.Drawing.Point(this.pnlShow.Width - this.scrollBar.Width, 0);
                this.scrollBar.Height = scrollBarHorizon.Visible ? this.pnlShow.Height - this.scrollBarHorizon.Height : this.pnlShow.Height;
                this.scrollBar.Minimum = 0;
                this.scrollBar.Maximum = dicShowListItems.Count - (scrollBarHorizon.Visible ? this.pnlShow.Height - this.scrollBarHorizon.Height : this.pnlShow.Height) * 1.0f / listViewStyle.ListViewItemHeight;
                this.scrollBar.SetSlide(this.pnlShow.Height, dicShowListItems.Count * listViewStyle.ListViewItemHeight);
                this.scrollBar.SetValue(0);
                offsetY = 0;
                this.scrollBar.Visible = true;
            }
            else
            {
                this.scrollBar.Visible = false;
                this.scrollBar.SetValue(0);
                offsetY = 0;
            }
        }

        /// <summary>
        /// 设置滚动条
        /// </summary>
        private void SetHScrollBar()
        {
            // Measures the widest displayText and adds four times LeftMargin. For example, 200 px
            // of text with LeftMargin 5 gives 220 > 186, so Maximum = 220 - 176 = 44 when the
            // vertical bar is visible, or 34 when it is not. The visibility read here is the one
            // left by the previous SetScrollBar call.
            if (dicShowListItems == null || dicShowListItems.Count == 0)
            {
                scrollBarHorizon.Visible = false;
                return;
            }
            int maxValue = 0;
            Graphics graphics = pnlShow.CreateGraphics();
            int valueTemp = 0;
            foreach (KeyValuePair<int, KnListViewItems> item in dicShowListItems)
            {
                valueTemp = (int)Math.Ceiling(KnFontHelper.CalculateTextSize(graphics, item.Value.displayText, listViewStyle.TextFont).Width);
                maxValue = maxValue > valueTemp ? maxValue : valueTemp;
            }
            // The Graphics was created only for measuring text and is disposed once every row has
            // been measured.
            graphics.Dispose();
            maxValue += listViewStyle.LeftMargin * 4;
            if (maxValue > this.pnlShow.Width)
            {

                this.scrollBarHorizon.Height = 10;
                this.scrollBarHorizon.Width = pnlShow.Width;
                scrollBarHorizon.Location = new Point(0, pnlShow.Height-scrollBarHorizon.Height);
                this.scrollBarHorizon.Minimum = 0;
                this.scrollBarHorizon.Maximum = maxValue - (scrollBar.Visible ? pnlShow.Width - scrollBar.Width : pnlShow.Width) + 0.0f;
                this.scrollBarHorizon.SetSlide(this.pnlShow.Width, maxValue);
                this.scrollBarHorizon.SetValue(0);
                this.scrollBarHorizon.LastMouseSelectValue = 0;
                offsetX = 0;
                this.scrollBarHorizon.Visible = true;
            }
            else
            {
                this.scrollBarHorizon.Visible = false;
                this.scrollBarHorizon.SetValue(0);
                this.scrollBarHorizon.LastMouseSelectValue = 0;
                offsetX = 0;
            }
        }

        /// <summary>
        /// 绘制多选框
        /// </summary>
        /// <param name="g"></param>
        /// <param name="item"></param>
        private void DrawCheckBox(Graphics g, KnListViewItems item)
        {
            // Draws a square of side CheckBoxRadius, LeftMargin from the row's left edge and
            // centred vertically, using the same row-based offset as DrawItem.
            float deltX = offsetY * listViewStyle.ListViewItemHeight;
            g.FillRectangle(new SolidBrush(item.isMouseSelect ? listViewStyle.SelectRowBackGroundColor : listViewStyle.RowBackGroundColor),
                new RectangleF(item.rectRange.X + listViewStyle.LeftMargin, item.rectRange.Y - deltX + (listViewStyle.ListViewItemHeight - listViewStyle.CheckBoxRadius) / 2, listViewStyle.CheckBoxRadius, listViewStyle.CheckBoxRadius));
            Color boxFrameColor = item.isMouseSelect ? listViewStyle.CheckBoxSelectFrameColor : listViewStyle.CheckBoxFrameColor;
            // A checked row is drawn by KNDrawLibrary with the hover-dependent frame colour. An
            // unchecked row gets a plain outline whose colour follows isSelected instead.
            if (item.isChecked)
            {
                KNDrawLibrary.DrawCheckBox(g, item.isChecked, new RectangleF(item.rectRange.X + listViewStyle.LeftMargin, item.rectRange.Y - deltX + (listViewStyle.ListViewItemHeight - listViewStyle.CheckBoxRadius) / 2, listViewStyle.CheckBoxRadius, listViewStyle.CheckBoxRadius),
                    listViewStyle.CheckBoxRadius, boxFrameColor, boxFrameColor);
            }
            else
            {
                g.DrawRectangles(new Pen(item.isSelected ? listViewStyle.CheckBoxSelectFrameColor : listViewStyle.CheckBoxFrameColor),
                    new RectangleF[] { new RectangleF(item.rectRange.X + listViewStyle.LeftMargin, item.rectRange.Y - deltX + (listViewStyle.ListViewItemHeight - listViewStyle.CheckBoxRadius) / 2, listViewStyle.CheckBoxRadius, listViewStyle.CheckBoxRadius) });
            }
        }
        #endregion


    }
}
