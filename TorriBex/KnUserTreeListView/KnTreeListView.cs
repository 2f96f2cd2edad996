/*
 * Draws a collapsible tree of KnTreeListViewItem nodes on an inner panel, with its own vertical
 * and horizontal scroll bars. Top-level entries hang under a hidden rootItem at level -1. Every
 * repaint and mouse action runs the same sequence: RefreshItems lays out row rectangles in
 * depth-first order through expanded nodes, SetHScrollBar and SetScrollBar size the bars from that
 * layout, and DrawItem renders each visible node into an off-screen bitmap that is copied to the
 * panel. offsetY counts rows and offsetX counts pixels; both are subtracted when drawing. Clicks
 * change isSelect and isExpend and raise OnTreeListViewItems for items that were not already
 * selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;

namespace TorriBex.KnUserTreeListView
{
    /// <summary>
    /// KN-Treelist列表框
    /// (DOSE NOT SUPPORT MULTI_THREAD)
    /// </summary>
    public class KnTreeListView : UserControl
    {
        #region 公开属性/公开方法/委托事件
        /// <summary>
        /// 选中的ListItem
        /// </summary>
        public KnTreeListViewItem SelectItem
        {
            get
            {
                return selectItem;
            }
        }
        /// <summary>
        /// KnListViewItem集合
        /// </summary>
        public List<KnTreeListViewItem> KnTreeListViewItems
        {
            get
            {
                // This returns rootItem's live child list, which holds only the top level. Items
                // added straight to this list do not advance rootItem.childrenCount, and
                // childrenCount is what NextNode and SetItemRange rely on.
                return rootItem.Children;
            }
        }
        /// <summary>
        /// 添加节点
        /// </summary>
        /// <param name="text"></param>
        public KnTreeListViewItem Add(string text)
        {
            KnTreeListViewItem item = new KnTreeListViewItem();
            // The index is taken before childrenCount is incremented below, so the first item gets
            // 0. NextNode later finds the sibling at itemIndex + 1.
            item.itemIndex = rootItem.childrenCount;
            item.Level = rootItem.Level + 1;
            item.Parent = rootItem;
            item.value = text;
            item.displayText = text;
            item.isVisible = true;
            // Text-only top-level items start expanded, while the overload that takes a value
            // starts its items collapsed.
            item.isExpend = true;
            rootItem.Children.Add(item);

            rootItem.childrenCount++;

            return item;
        }
        /// <summary>
        /// 添加带对象节点
        /// </summary>
        /// <param name="text"></param>
        /// <param name="value"></param>
        public KnTreeListViewItem Add(string text, object value)
        {
            KnTreeListViewItem item = new KnTreeListViewItem();
            item.itemIndex = rootItem.childrenCount;
            item.Level = rootItem.Level + 1;
            item.Parent = rootItem;
            item.value = value;
            item.displayText = text;
            item.isVisible = true;
            item.isExpend = false;
            rootItem.Children.Add(item);

            rootItem.childrenCount++;

            return item;
        }
        /// <summary>
        /// 选中行的ListItems事件
        /// </summary>
        /// <param name="ListTreeListViewItems"></param>
        public delegate void DeSelectListItems(KnTreeListViewItem ListTreeListViewItems);
        /// <summary>
        /// 选中行的ListItems事件
        /// </summary>
        public event DeSelectListItems OnTreeListViewItems;
        #endregion
        #region private properties
        //垂直滚动偏移量
        private float offsetY = 0f;
        //水平方向滚动偏移量
        private float offsetX = 0f;
        //载入中
        private bool isLoaded = false;
        private KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();
        /// <summary>
        /// This is the hidden root. Drawing and layout start at its children, so the root itself
        /// never gets a row. Its Level of -1 makes top-level items level 0.
        /// </summary>
        private KnTreeListViewItem rootItem = new KnTreeListViewItem();
        private KnTreeListViewStyle treeListViewStyle = new KnTreeListViewStyle();
        //表示当前用户鼠标选择的结点(即为最新选中值存储)
        private KnTreeListViewItem selectItem = new KnTreeListViewItem();
        #endregion

        #region 控件
        private TorriBex.KNScrollBar.KnScrollBar scrollBar;
        private TorriBex.KNScrollBar.KnScrollBar scrollBarHorizon;
        private Panel pnlShow;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region 初始化
        public KnTreeListView()
        {
            // InitializeComponent must run before IniScrollBar, because the bars are sized and
            // placed from pnlShow's dimensions.
            InitializeComponent();
            rootItem.itemIndex = 0;
            rootItem.Level = -1;
            rootItem.Parent = null;
            rootItem.value = null;
            rootItem.displayText = null;
            rootItem.isVisible = false;
            rootItem.isExpend = true;

            IniScrollBar();
        }
        private void KnTreeListView_Load(object sender, EventArgs e)
        {
            // The paint, click and wheel handlers are attached only once the control loads, so
            // nothing is custom-drawn or hit-tested before then.
            this.Paint += new PaintEventHandler(KnTreeListView_Paint);
            pnlShow.Paint += new PaintEventHandler(PnlShow_Paint);
            pnlShow.MouseDown += new MouseEventHandler(PnlShow_MouseDown);
            pnlShow.MouseDoubleClick += new MouseEventHandler(PnlShow_MouseDoubleClick);
            pnlShow.MouseWheel += new MouseEventHandler(PnlShow_MouseWheel);
        }
        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetTreeListViewStyle(KnTreeListViewStyle style)
        {
            // No layout or redraw runs here; new heights, margins and fonts take effect the next
            // time RefreshItems and DrawItems run.
            treeListViewStyle = style;
            this.BackColor = treeListViewStyle.TreeListViewBackGroundColor;
            scrollBar.SetScrollBarStyle(treeListViewStyle.KnScrollBarStyle);
            scrollBarHorizon.SetScrollBarStyle(treeListViewStyle.KnScrollBarStyle);
        }
        #endregion

        #region paint/draw
        /// <summary>
        /// Layout must come first, because the bars and drawing read the rectangles it sets. The
        /// horizontal bar is set before the vertical one because SetScrollBar's Maximum depends on
        /// whether scrollBarHorizon is visible. SetHScrollBar also sets offsetX back to 0, so each
        /// panel repaint starts at the left edge.
        /// </summary>
        private void PnlShow_Paint(object sender, PaintEventArgs e)
        {
            RefreshItems();
            SetHScrollBar();
            SetScrollBar();
            // This returns before a Bitmap is created, because a zero width or height would make
            // the Bitmap constructor throw.
            if (this.Width == 0 || this.Height == 0) return;
            if (KnTreeListViewItems.Count == 0) return;

            //重绘
            Bitmap image = new Bitmap(pnlShow.Width, pnlShow.Height);
            Graphics g = Graphics.FromImage(image);
            g.Clear(treeListViewStyle.TreeListViewBackGroundColor);
            // Each top-level row is drawn first and then its expanded subtree, which is the same
            // order SetItemRange uses to assign rows.
            foreach (var item in KnTreeListViewItems)
            {
                DrawItem(g, item);
                GetNode(item, g);
            }
            using (Graphics panelGraphics = pnlShow.CreateGraphics()) panelGraphics.DrawImage(image, 0, 0);
            e.Graphics.DrawImage(image, 0, 0);
            g.Dispose();
            image.Dispose();
        }
        /// <summary>
        /// 结点变化
        /// </summary>
        /// <param name="value"></param>
        public void FoucsItemExchage(string value)
        {
            // The instrument is looked up by ID, and its product ID is then matched against the
            // children of an expanded top-level entry. Those children must hold
            // KNDtSrvProductField values, or the cast below throws InvalidCastException.
            KNInstrumentField pInstrument = KnDataCenter.GetAllInstrumentInfo().FirstOrDefault(x => x.szInstrumentID == value);
            RefreshItems();
            // Searches only the first expanded top-level entry, and returns if no top-level entry
            // is expanded. An unknown instrument ID gives a default KNInstrumentField whose
            // szProductID is null, which matches no entry, so nothing scrolls.
            KnTreeListViewItem expandedItem = rootItem.Children.FirstOrDefault(o => o.isExpend == true);
            if (expandedItem == null) return;
            foreach (var item in expandedItem.Children)
            {
                if (((KNDtSrvProductField)item.value).szProductID != pInstrument.szProductID) continue;

                // This tests whether the row's bottom, in scrolled panel coordinates, reaches the
                // panel's bottom edge; the height of a visible horizontal bar is taken off.
                // Example with a row height of 20, offsetY 3, Y 400, panel height 296 and no
                // horizontal bar: 400 + 20 - 60 = 360, which is at least 296, so the view scrolls
                // down.
                bool isScrollDown = item.rectangle.Y + treeListViewStyle.TreeListViewItemHeight - offsetY * treeListViewStyle.TreeListViewItemHeight - (scrollBarHorizon.Visible ? scrollBarHorizon.Height : 0) >= pnlShow.Height;
                // This tests whether the row's bottom lies above the top edge, meaning the row has
                // been scrolled out of view upward.
                bool isScrollUp = item.rectangle.Y + treeListViewStyle.TreeListViewItemHeight - (offsetY * treeListViewStyle.TreeListViewItemHeight) - (scrollBarHorizon.Visible ? scrollBarHorizon.Height : 0) < 0;
                if (isScrollDown)
                {
                    // This brings the row near the bottom of the view. Continuing the example,
                    // (400 - 296) / 20 in integer division is 5, plus 2 gives 7. The row's top
                    // then sits at 400 - 140 = 260, so it is fully inside the 296-pixel panel.
                    offsetY = (item.rectangle.Y - pnlShow.Height) / treeListViewStyle.TreeListViewItemHeight + 2;

                    scrollBar.Visible = true;
                    offsetY = offsetY < 0 ? 0 : offsetY;
                    scrollBar.SetValue(offsetY);
                    scrollBar.LastMouseSelectValue = scrollBar.BarValue;
                }
                else if (isScrollUp)
                {
                    // Scrolling up goes all the way to the first row, not to the matched row.
                    scrollBar.SetValue(0f);
                    offsetY = 0;
                }

                // SetScrollBar clamps offsetY to the bar's Maximum, so a value from the step above
                // that overshoots is pulled back before drawing.
                SetScrollBar();
                DrawItems();
            }
        }

        /// <summary>
        /// This draws only descendants. The node itself is drawn by the caller, and the children of
        /// collapsed nodes are skipped along with their whole subtrees.
        /// </summary>
        private void GetNode(KnTreeListViewItem item, Graphics g)
        {
            if (!item.isExpend) return;
            foreach (var inItem in item.Children)
            {
                DrawItem(g, inItem);
                GetNode(inItem, g);
            }
        }
        public void Clear()
        {
            // Emptying the root leaves zero rows, so SetScrollBar below hides the vertical bar and
            // resets offsetY to 0. DrawItems then returns early because there are no items.
            rootItem.ClearChildren();
            RefreshItems();
            SetHScrollBar();
            SetScrollBar();
            DrawItems();
        }
        private void KnTreeListView_Paint(object sender, PaintEventArgs e)
        {
            // This paints the outer control, which shows only as the 2-pixel strip around pnlShow,
            // and draws a one-pixel frame on its outer edge.
            e.Graphics.Clear(treeListViewStyle.RowBackGroundColor);
            e.Graphics.DrawRectangle(new Pen(treeListViewStyle.TreeListViewFrameColor), new Rectangle(0, 0, this.Width - 1, this.Height - 1));
        }
        #endregion

        #region 鼠标事件相关
        /// <summary>
        /// Only top-level rows are tested here. The MouseDown that precedes a double click has
        /// already run getIsSelect over the whole tree.
        /// </summary>
        private void PnlShow_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Mouse Y is turned into content coordinates by adding the scrolled pixels. Example
            // with offsetY 2 and a row height of 20: a click at y 15 becomes 55, which falls in
            // the row at index 2 (40 to 59).
            int scrollYValue = (int)(offsetY * treeListViewStyle.TreeListViewItemHeight);
            Point mouseLocation = new Point(e.X, e.Y + scrollYValue);
            foreach (var item in KnTreeListViewItems)
            {
                if (item.rectangle.Contains(mouseLocation))
                {
                    item.isExpend = !item.isExpend;
                    item.isSelect = true;
                }
            }
            // Every rectangle is wiped before layout. Nodes hidden by a collapse are not visited
            // by RefreshItems, so this stops them keeping an old hit area.
            RefreshIRange(rootItem);
            RefreshItems();
            SetHScrollBar();
            SetScrollBar();
            DrawItems();
        }
        private void PnlShow_MouseDown(object sender, MouseEventArgs e)
        {
            int scrollYValue = (int)(offsetY * treeListViewStyle.TreeListViewItemHeight);
            Point mouseLocation = new Point(e.X, e.Y + scrollYValue);
            //是否选中
            getIsSelect(rootItem, mouseLocation);
            RefreshIRange(rootItem);
            RefreshItems();
            SetHScrollBar();
            SetScrollBar();
            DrawItems();
        }
        private void SendExchangeOrProduct(KnTreeListViewItem item)
        {
            if (OnTreeListViewItems == null) return;
            OnTreeListViewItems(item);
        }
        private void PnlShow_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel does nothing unless the vertical bar is showing, meaning the content is
            // taller than the panel.
            if (!scrollBar.Visible) return;
            float factValue = offsetY;
            // A negative Delta moves down one row, clamped to Maximum, which can be fractional.
            // Example: with Maximum 5.2 and offsetY 5, the result is 6, which is clamped to 5.2.
            if (e.Delta < 0)
            {
                offsetY++;
                offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
            }
            if (e.Delta > 0)
            {
                offsetY--;
                offsetY = offsetY < 0 ? 0f : offsetY;
            }
            // No redraw is done when the value is already at a limit. offsetY is updated before
            // SetValue, so if SetValue raises BarValueChangedEvent, scrollBar_BarValueChangedEvent
            // sees an equal value and returns without a second redraw.
            if (factValue == offsetY) return;
            scrollBar.SetValue(offsetY);
            scrollBar.LastMouseSelectValue = scrollBar.BarValue;

            DrawItems();
        }
        /// <summary>
        /// This walks every descendant, collapsed or not. An item ends up selected if the point is
        /// in its row rectangle, or in its expand box when it has children; every other item
        /// visited is deselected. The event fires only when an item goes from unselected to
        /// selected, so clicking a row that is already selected raises nothing.
        /// </summary>
        private void getIsSelect(KnTreeListViewItem KnTreeListViewItems, Point p)
        {
            bool isExpend = false;
            //清除所有选择!isSelected
            bool isSelectThis = false;
            foreach (var item in KnTreeListViewItems.Children)
            {
                isExpend = false;
                if (item.childrenCount != 0)
                {
                    // isExpend is reset for every entry and only set for entries that have
                    // children, which feeds the isSelect rule below.
                    isExpend = item.expendRectangle.Contains(p);
                    // Clicking the box toggles expansion. The box sits just left of the row
                    // rectangle, so one click cannot hit both, and the event is raised at most
                    // once per item.
                    if (isExpend)
                    {
                        item.isExpend = !item.isExpend;
                    }
                    if (!item.isSelect & isExpend)
                    {
                        selectItem = item;
                        SendExchangeOrProduct(item);
                    }
                }
                isSelectThis = item.rectangle.Contains(p);
                if (!item.isSelect & isSelectThis)
                {
                    selectItem = item;
                    SendExchangeOrProduct(item);
                }
                item.isSelect = ((isSelectThis) || (!isSelectThis & isExpend)) ? true : false;
                // Children are checked against the rectangles from the last layout, even when this
                // click has just changed their parent's expansion.
                getIsSelect(item, p);
            }
        }

        #endregion

        #region 设置结点范围（刷新树控件）
        //刷新控件（针对扩展子树形结构）
        private void RefreshItems()
        {
            // The row counter starts at -1 because SetItemRange increments it before use, so the
            // first visible row is row 0.
            int index = -1;
            SetItemRange(rootItem, ref index);
        }
        /// <summary>
        /// 设置每个item的范围(两个范围矩形都以TreeListView原点计算)
        /// </summary>
        /// <param name="item"></param>
        private void SetItemRange(KnTreeListViewItem item, ref int index)
        {
            // Rows are numbered in depth-first order through expanded nodes only. Nodes under
            // collapsed parents are skipped and keep whatever rectangles they had. All rectangles
            // are content coordinates, without scroll offsets.
            if ((item.childrenCount != 0) && (item.isExpend))
            {
                foreach (var inItem in item.Children)
                {
                    index++;
                    // The box X is LeftMargin + Level × (ExpandWidth + 2 × LeftMargin), and the
                    // box is centred vertically in the row. Example with ExpandWidth 9, LeftMargin
                    // 5 and a row height of 20: a level-1 item in row 3 has its box at (24, 65),
                    // size 9×9.
                    inItem.expendRectangle = new Rectangle(
                        inItem.Level * treeListViewStyle.ExpandWidth + treeListViewStyle.LeftMargin + treeListViewStyle.LeftMargin * inItem.Level * 2
                        , index * treeListViewStyle.TreeListViewItemHeight + ((treeListViewStyle.TreeListViewItemHeight - treeListViewStyle.ExpandWidth) / 2)
                        , treeListViewStyle.ExpandWidth
                        , treeListViewStyle.ExpandWidth);

                    // The row starts exactly one ExpandWidth right of the box and spans the panel
                    // width. In the example it is at (33, 60), with a height of 20.
                    inItem.rectangle = new Rectangle(
                        (inItem.Level + 1) * treeListViewStyle.ExpandWidth + treeListViewStyle.LeftMargin + treeListViewStyle.LeftMargin * inItem.Level * 2
                        , index * treeListViewStyle.TreeListViewItemHeight
                        , pnlShow.Width
                        , treeListViewStyle.TreeListViewItemHeight);

                    SetItemRange(inItem, ref index);
                }
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="item"></param>
        private void RefreshIRange(KnTreeListViewItem item)
        {
            if (item.childrenCount != 0)
            {
                foreach (var inItem in item.Children)
                {
                    // A width and height of -1 mean Rectangle.Contains can never be true, because
                    // x ≤ px < x - 1 is impossible. A wiped node therefore cannot be clicked until
                    // SetItemRange lays it out again.
                    inItem.expendRectangle = new Rectangle(0, 0, -1, -1);
                    inItem.rectangle = new Rectangle(0, 0, -1, -1);

                    RefreshIRange(inItem);
                }
            }
        }

        #endregion

        #region 绘图方法
        //绘图(对每个Item的绘图操作)
        private void DrawItem(Graphics g, KnTreeListViewItem item)
        {
            // The vertical scroll is converted from rows to pixels. Each drawn coordinate has this
            // and offsetX subtracted, so the layout rectangles themselves are never shifted.
            float scrollOffset = offsetY * treeListViewStyle.TreeListViewItemHeight;
            int excludeWidth = 2;
            Pen dotPen = new Pen(treeListViewStyle.ConnetColor, 1);
            dotPen.DashStyle = DashStyle.Dot;
            SizeF sizeFontTemp = KnFontHelper.CalculateTextSize(g, item.displayText, treeListViewStyle.TextFont);
            // NextNode reads Parent.Children. Top-level items have rootItem as Parent, and the
            // root itself is never drawn.
            KnTreeListViewItem nextNode = item.NextNode;
            // The highlight covers only the text width plus TextMargin, not the whole row
            // rectangle.
            g.FillRectangle(new SolidBrush(
                item.isSelect ? treeListViewStyle.SelectRowBackGroundColor : treeListViewStyle.RowBackGroundColor)
                          , new RectangleF(item.rectangle.X + treeListViewStyle.TextMargin - offsetX
                          , item.rectangle.Y - scrollOffset
                          , sizeFontTemp.Width + treeListViewStyle.TextMargin, item.rectangle.Height));
            //画扩展按钮_+
            if (item.isExpend && item.childrenCount != 0)
            {

                // Expanded nodes get a box with a single horizontal stroke. excludeWidth insets
                // the stroke 2 pixels from each side of the box.
                g.DrawRectangles(new Pen(treeListViewStyle.ExpandColor),
                    new RectangleF[]
                        {
                            new RectangleF(item.expendRectangle.X-offsetX
                                , item.expendRectangle.Y - scrollOffset
                                , treeListViewStyle.ExpandWidth
                                , treeListViewStyle.ExpandWidth)
                        });
                g.DrawLine(new Pen(treeListViewStyle.ExpandColor),
                    item.expendRectangle.X + excludeWidth - offsetX
                    , item.expendRectangle.Y - scrollOffset + treeListViewStyle.ExpandWidth / 2
                    , item.expendRectangle.X + treeListViewStyle.ExpandWidth - excludeWidth - (int)offsetX
                    , item.expendRectangle.Y - scrollOffset + treeListViewStyle.ExpandWidth / 2);

                //连线
                g.DrawLine(dotPen,
                    new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2)
                    , new Point(item.rectangle.X + treeListViewStyle.LeftMargin + 1 - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2));
                    // The dotted line runs down to the next sibling's box. That sibling is laid
                    // out after this node's whole expanded subtree, so the line spans the subtree.
                    // The last sibling gets no line below it.
                    if (nextNode != null) g.DrawLine(dotPen,
                            new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2-(int)offsetX
                                , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth)
                            , new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2-(int)offsetX
                                , nextNode.expendRectangle.Y - (int)scrollOffset));
            }
            //画扩展按钮_-
            if (!item.isExpend && item.childrenCount != 0)
            {
                // Collapsed nodes get the same box and horizontal stroke, plus a vertical stroke
                // through the centre.
                g.DrawRectangles(new Pen(treeListViewStyle.ExpandColor),
                    new RectangleF[]
                        {
                            new RectangleF(item.expendRectangle.X-offsetX
                                , item.expendRectangle.Y - scrollOffset
                                , treeListViewStyle.ExpandWidth
                                , treeListViewStyle.ExpandWidth)
                        });
                g.DrawLine(new Pen(treeListViewStyle.ExpandColor),
                    item.expendRectangle.X + excludeWidth - (int)offsetX
                    , item.expendRectangle.Y - scrollOffset + treeListViewStyle.ExpandWidth / 2
                    , item.expendRectangle.X + treeListViewStyle.ExpandWidth - excludeWidth - (int)offsetX
                    , item.expendRectangle.Y - scrollOffset + treeListViewStyle.ExpandWidth / 2);
                g.DrawLine(new Pen(treeListViewStyle.ExpandColor),
                    item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                    , item.expendRectangle.Y - scrollOffset + excludeWidth
                    , item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                    , item.expendRectangle.Y - scrollOffset + treeListViewStyle.ExpandWidth - excludeWidth);
                //连线
                g.DrawLine(dotPen,
                    new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2)
                    , new Point(item.rectangle.X + treeListViewStyle.LeftMargin + 1 - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2));
                // The next sibling sits in the row straight after this collapsed node, so this
                // line covers only the short gap between the two boxes.
                if (nextNode != null) 
                    g.DrawLine(dotPen,
                        new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                            , item.rectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth)
                        , new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                            , nextNode.expendRectangle.Y - (int)scrollOffset));
            }
            //画"扩展/闭合两种情况"_选中事件的线连接
            if (item.childrenCount == 0)
            {
                // Leaf nodes have no box. A dotted vertical line passes through the box position;
                // it is shorter for the last sibling and extends a little past the box otherwise.
                // A horizontal stub reaches from the centre to the text start.
                if (nextNode == null) //最后一个线
                    g.DrawLine(dotPen,
                        new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                            , item.expendRectangle.Y - (int)scrollOffset - treeListViewStyle.ExpandWidth / 2 - excludeWidth)
                        , new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                            , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth - treeListViewStyle .LeftMargin));
                else g.DrawLine(dotPen,
                    new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset - treeListViewStyle.ExpandWidth / 2 - excludeWidth)
                    , new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth + excludeWidth ));
                g.DrawLine(dotPen,
                    new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth / 2 - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2)
                    , new Point(item.expendRectangle.X + treeListViewStyle.ExpandWidth + treeListViewStyle.LeftMargin - (int)offsetX
                        , item.expendRectangle.Y - (int)scrollOffset + treeListViewStyle.ExpandWidth / 2));
            }
            //画文字
            g.DrawString(item.displayText, treeListViewStyle.TextFont
                , new SolidBrush(item.isSelect ? treeListViewStyle.SelectFontColor : treeListViewStyle.FontColor)
                , item.rectangle.X + treeListViewStyle.TextMargin - offsetX
                , item.rectangle.Y - scrollOffset + (treeListViewStyle.TreeListViewItemHeight - sizeFontTemp.Height) / 2f + 2);
        }

        #endregion

        #region 滚动条配置(含水平滚动条)
        private void IniScrollBar()
        {
            // Both bars start hidden with a range of 0 to 1 and are added as children of pnlShow,
            // so they sit on top of the drawn picture. SetScrollBar and SetHScrollBar later set
            // their real size and range.
            scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
            //默认不可见
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = 10;
            scrollBar.Location = new Point(pnlShow.Width - scrollBar.Width, 0);
            scrollBar.Height = pnlShow.Height;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 1;
            pnlShow.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(scrollBar_BarValueChangedEvent);

            scrollBarHorizon = new TorriBex.KNScrollBar.KnScrollBar();
            //默认不可见
            scrollBarHorizon.Visible = false;
            scrollBarHorizon.IsHorizon = true;
            scrollBarHorizon.Width = pnlShow.Width;
            scrollBarHorizon.Location = new Point(1, pnlShow.Height - scrollBarHorizon.Height - 1);
            scrollBarHorizon.Height = 10;
            scrollBarHorizon.Minimum = 0;
            scrollBarHorizon.Maximum = 1;
            pnlShow.Controls.Add(scrollBarHorizon);
            scrollBarHorizon.BarValueChangedEvent += new TorriBex.KNScrollBar.KnScrollBar.BarValueChanged(ScrollBarHorizon_BarValueChangedEvent);
        }
        private void ScrollBarHorizon_BarValueChangedEvent(object sender, float value)
        {
            // Returning early when the value is unchanged avoids a redraw; that happens when the
            // change came from this control setting the value itself.
            if (offsetX == value) return;
            offsetX = value;
            DrawItems();
        }
        private void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            if (offsetY == value) return;
            offsetY = value;
            DrawItems();
        }

        //绘制的item,计算item高度等
        private void DrawItems()
        {
            // This draws only from the current rectangles and offsets. Callers that change items
            // or expansion must run RefreshItems and the bar setup first, as the mouse handlers
            // and Clear do.
            if (this.Width == 0 || this.Height == 0) return;
            if (KnTreeListViewItems.Count == 0) return;

            //重绘
            Bitmap image = new Bitmap(pnlShow.Width, pnlShow.Height);
            Graphics g = Graphics.FromImage(image);
            g.Clear(treeListViewStyle.TreeListViewBackGroundColor);
            foreach (var item in KnTreeListViewItems)
            {
                DrawItem(g, item);
                GetNode(item, g);
            }
            using (Graphics panelGraphics = pnlShow.CreateGraphics()) panelGraphics.DrawImage(image, 0, 0);
            g.Dispose();
            image.Dispose();

        }

        /// <summary>
        /// 设置垂直
        /// </summary>
        private void SetScrollBar()
        {
            // The top-level count is the seed, and TreeListViewItemsCount adds the children of
            // every expanded node. The total equals the number of rows SetItemRange lays out.
            int count = KnTreeListViewItems.Count;
            TreeListViewItemsCount(rootItem, ref count);
            if (count * treeListViewStyle.TreeListViewItemHeight > pnlShow.Height)
            {
                scrollBar.Location = new Point(pnlShow.Width - scrollBar.Width, 0);
                scrollBar.Height = pnlShow.Height;
                scrollBar.Minimum = 0;
                // Maximum is the total row count minus the number of rows that fit, as a float.
                // Example with 20 rows, a 296-pixel panel and a row height of 20: 20 - 14.8 = 5.2,
                // or 20 - 14.3 = 5.7 when the horizontal bar takes 10 pixels.
                scrollBar.Maximum = count - (scrollBarHorizon.Visible ? (pnlShow.Height - scrollBarHorizon.Height) : pnlShow.Height) * 1f / treeListViewStyle.TreeListViewItemHeight;
                scrollBar.SetSlide(pnlShow.Height, count * treeListViewStyle.TreeListViewItemHeight);
                // A bar that was hidden starts at the top. A bar that was already showing keeps
                // offsetY, clamped to the new Maximum, for example after a collapse shortens the
                // list.
                if (!scrollBar.Visible)
                {
                    scrollBar.SetValue(0);
                    offsetY = 0;
                }
                offsetY = offsetY > scrollBar.Maximum ? scrollBar.Maximum : offsetY;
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
        /// 设置水平
        /// </summary>
        private void SetHScrollBar()
        {
            // maxLength comes from text widths plus LeftMargin only; the indentation of deeper
            // levels is not added.
            int maxLength = 0;
            TreeListViewItemsMaxLength(rootItem, ref maxLength);
            if (maxLength > pnlShow.Width)
            {
                scrollBarHorizon.Height = 10;
                scrollBarHorizon.Width = pnlShow.Width;
                scrollBarHorizon.Location = new Point(1, pnlShow.Height - scrollBarHorizon.Height - 1);
                scrollBarHorizon.Minimum = 0;
                // The range is in pixels, with 10 pixels of slack beyond the overflow. SetValue(0)
                // and offsetX = 0 reset the horizontal scroll every time this runs.
                scrollBarHorizon.Maximum = maxLength - pnlShow.Width + 10;
                scrollBarHorizon.SetSlide(pnlShow.Width, maxLength);
                scrollBarHorizon.SetValue(0);
                scrollBarHorizon.LastMouseSelectValue = 0;
                offsetX = 0;
                scrollBarHorizon.Visible = true;
            }
            else
            {
                scrollBarHorizon.Visible = false;
                scrollBarHorizon.SetValue(0);
                scrollBarHorizon.LastMouseSelectValue = 0;
                offsetX = 0;
            }
        }

        /// <summary>
        /// 获取树形结构下的节点数
        /// </summary>
        /// <param name="KnTreeListViewItem"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public int TreeListViewItemsCount(KnTreeListViewItem KnTreeListViewItem, ref int count)
        {
            // This adds Children.Count for each expanded node and recurses only into expanded
            // nodes. The result is accumulated into count, which is also returned.
            foreach (var inNode in KnTreeListViewItem.Children)
            {
                if (inNode.isExpend)
                {
                    count += inNode.Children.Count;
                    TreeListViewItemsCount(inNode, ref count);
                }
            }
            return count;
        }
        /// <summary>
        /// 获取树形最大长度
        /// </summary>
        /// <param name="KnTreeListViewItem"></param>
        /// <param name="maxLength"></param>
        /// <returns></returns>
        public int TreeListViewItemsMaxLength(KnTreeListViewItem KnTreeListViewItem, ref int maxLength)
        {
            // Every child of the given node is measured, each with its own Graphics from pnlShow,
            // but the walk descends only into expanded children.
            foreach (var inNode in KnTreeListViewItem.Children)
            {
                int textWidth;
                using (Graphics measureGraphics = pnlShow.CreateGraphics())
                    textWidth = (int)Math.Ceiling(KnFontHelper.CalculateTextSize(measureGraphics, inNode.displayText, treeListViewStyle.TextFont).Width);
                if (inNode.isExpend)
                {
                    maxLength = maxLength > textWidth + treeListViewStyle.LeftMargin * 2
                        ? maxLength : textWidth + treeListViewStyle.LeftMargin;
                    TreeListViewItemsMaxLength(inNode, ref maxLength);
                }
                else maxLength = maxLength > textWidth + treeListViewStyle.LeftMargin * 2
                    ? maxLength : textWidth + treeListViewStyle.LeftMargin;
            }
            return maxLength;
        }
        #endregion

        #region 组件设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is inset 2 pixels inside the 190×300 control and anchored on all sides, so it
        /// resizes with the control and leaves the frame strip visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlShow = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlShow.Location = new System.Drawing.Point(2, 2);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(186, 296);
            this.pnlShow.TabIndex = 0;
            // 
            // KnTreeListView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlShow);
            this.Name = "KnTreeListView";
            this.Size = new System.Drawing.Size(190, 300);
            this.Load += new System.EventHandler(this.KnTreeListView_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
