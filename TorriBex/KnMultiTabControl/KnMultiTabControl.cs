/*
 * Hosts a strip of drawn tabs above a content panel; each tab may own a child control, which is
 * shown only while its tab is selected. Tabs live in MultiTabs, keyed by display index, with key 0
 * a fixed home tab, and RefreshTabs renumbers the keys to 0..Count-1 after removals and drags.
 * Each tab's rectangles are stored unscrolled: offsetX is added when drawing and subtracted from
 * mouse points. The public methods and the pnlTab mouse handlers edit the dictionary, call
 * JudgeTabsOverWidth to recompute overflow and scrolling, then repaint through DrawTabs, which
 * renders the strip into a bitmap. Paint and mouse handlers are attached only in the Load handler,
 * and isLoaded stops earlier calls from drawing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;

namespace TorriBex.KnMultiTabControl
{
    public partial class KnMultiTabControl : UserControl
    {
        #region Public method

        /// <summary>
        /// 添加一个标签
        /// </summary>
        /// <param name="aimControl">标签对应的控件</param>
        /// <param name="dockStyle">控件填充模式</param>
        /// <param name="text">标签名称，  默认“新标签页”</param>
        /// <returns></returns>
        public KnMultiTab AddTab(Control aimControl, DockStyle dockStyle, string text = null)
        {
            // The new key is the current count, so keys must run 0..Count-1 without gaps;
            // Dictionary.Add below throws if that key is already taken.
            int targetIndex = MultiTabs.Count;
            // X = LeftMargin + HomePageWidth + (index - 1) * TabWidth, which assumes every tab
            // still has its default width. With LeftMargin 10, HomePageWidth 80, TabWidth 150 and
            // index 3 this gives 10 + 450 - 150 + 80 = 390. Y puts the tab on the bottom edge of
            // pnlTab. ReactPositionX keeps the same X as the slot the tab snaps back to while
            // dragged. The close-button rectangle comes from a throwaway tab because
            // GetCloseBtnRange reads only RectRange.
            KnMultiTab tab = new KnMultiTab()
            {
                DisplayIndex = targetIndex,
                CanMove = true,
                CanRemove = true,
                RectRange = new Rectangle(x: style.LeftMargin + targetIndex * style.TabWidth - style.TabWidth + style.HomePageWidth, y: pnlTab.Height - style.TabHeight, width: style.TabWidth, height: style.TabHeight),
                ReactPositionX = style.LeftMargin + targetIndex * style.TabWidth - style.TabWidth + style.HomePageWidth,
                RectCloseBtnRange = GetCloseBtnRange(new KnMultiTab()
                {
                    RectRange = new Rectangle(x: style.LeftMargin + targetIndex * style.TabWidth - style.TabWidth + style.HomePageWidth, y: pnlTab.Height - style.TabHeight, width: style.TabWidth, height: style.TabHeight),
                }),
                IsSelected = false,
                Text = string.IsNullOrEmpty(text) ? string.Format("新标签页") : text,
            };
            // Null is allowed; selecting a tab without a control just hides the other controls.
            tab.AimControl = aimControl;
            if (aimControl != null)
            {
                // The control is parented to pnlShow at once but hidden; SelectTab(KnMultiTab) is
                // what makes it visible.
                pnlShow.Controls.Add(aimControl);
                aimControl.Location = new Point(0, 0);
                aimControl.Dock = dockStyle;
                aimControl.Visible = false;
            }

            // The add button follows the newest tab; GetAddBtnRange clamps it into the right
            // margin once the strip is full.
            addBtn.RectRange = GetAddBtnRange(tab);//刷新新建按钮的位置

            MultiTabs.Add(targetIndex, tab);

            // Recomputes the total width, whether the scroll buttons are needed, and offsetX.
            JudgeTabsOverWidth();

            // Before Load no paint handler is attached, so drawing waits for the first paint.
            if (isLoaded == true)
            {
                DrawTabs(pnlTab.CreateGraphics());
            }

            // The tab comes back unselected; call SelectTab with its DisplayIndex to show its
            // control.
            return tab;
        }

        /// <summary>
        /// 改变一个标签的文字
        /// </summary>
        /// <param name="index">标签索引</param>
        /// <param name="text">文字</param>
        public void SetTitle(int index, string text)
        {
            KnMultiTab searchTab = null;
            // An unknown index is ignored silently; only that one tab is repainted, straight onto
            // the screen.
            if (MultiTabs.ContainsKey(index))
            {
                searchTab = MultiTabs[index];
                searchTab.Text = text;
                DrawTab(pnlTab.CreateGraphics(), searchTab);//刷新显示
            }
        }

        /// <summary>
        /// Maps a screen point, such as a drop position, to the index at which a tab should be
        /// inserted. It returns Count when the point lies right of the last tab, the hovered tab's
        /// index or the one after it depending on which half is hit, and -1 otherwise.
        /// </summary>
        public int GetTabIndexFromPoint(Point point)
        {
            // Converted against the whole control; pnlTab is docked at its top-left corner, so
            // these coordinates match the strip's own.
            Point clientPoint = PointToClient(point);
            // Removing offsetX puts the point into the same unscrolled space as RectRange.
            clientPoint = new Point(clientPoint.X - offsetX, clientPoint.Y);
            // Last() throws on an empty dictionary; the home tab, which RemoveTab refuses to
            // remove, keeps one entry present.
            Rectangle last = MultiTabs.Last().Value.RectRange;
            // A point inside the strip but right of the last tab means append.
            if (pnlTab.DisplayRectangle.Contains(clientPoint) && clientPoint.X > last.X + last.Width)
                return MultiTabs.Count;
            int insertIndex = -1;
            bool insertBeforeNext = false;
            // The lambda always returns true and is there for its side effect: it records whether
            // the point lies right of the tab's midpoint. For a tab at X 390 with width 150 the
            // midpoint is 465, so X 500 gives DisplayIndex + 1 and X 400 gives DisplayIndex;
            // exactly 465 leaves the flag false.
            Func<Rectangle, Point, bool> isAfter = (rt, pt) =>
            {
                float mid = rt.X + rt.Width / 2.0f;
                if (pt.X < mid)
                    insertBeforeNext = false;
                else if (pt.X > mid)
                    insertBeforeNext = true;
                return true;
            };
            // The && short-circuits, so isAfter runs only for the tab that contains the point.
            // With no such tab, the default pair yields a null Value.
            KnMultiTab overTab = MultiTabs.FirstOrDefault(x => x.Value.RectRange.Contains(clientPoint) && isAfter(x.Value.RectRange, clientPoint)).Value;
            if (overTab != null)
            {
                if (insertBeforeNext)
                    insertIndex = overTab.DisplayIndex + 1;
                else
                    insertIndex = overTab.DisplayIndex;
            }
            return insertIndex;
        }

        public KnMultiTab InsertTab(Control aimControl, int tabIndex, string text, DockStyle dockStyle)
        {
            // Index 0 is the home tab and cannot be displaced, and indices beyond Count are
            // refused; both cases return null.
            if (tabIndex == 0 || tabIndex > MultiTabs.Count)
                return null;
            // Inserting at Count is an append, so it is handed to AddTab, whose argument order
            // differs.
            if (tabIndex >= MultiTabs.Count)
                return AddTab(aimControl, dockStyle, text);
            // Uses the same slot formula as AddTab, so the new tab lands exactly where the tab now
            // at tabIndex sits.
            var newTab = new KnMultiTab()
            {
                DisplayIndex = tabIndex,
                CanMove = true,
                CanRemove = true,
                RectRange = new Rectangle(x: style.LeftMargin + tabIndex * style.TabWidth - style.TabWidth + style.HomePageWidth, y: pnlTab.Height - style.TabHeight, width: style.TabWidth, height: style.TabHeight),
                ReactPositionX = style.LeftMargin + tabIndex * style.TabWidth - style.TabWidth + style.HomePageWidth,
                RectCloseBtnRange = GetCloseBtnRange(new KnMultiTab()
                {
                    RectRange = new Rectangle(x: style.LeftMargin + tabIndex * style.TabWidth - style.TabWidth + style.HomePageWidth, y: pnlTab.Height - style.TabHeight, width: style.TabWidth, height: style.TabHeight),
                }),
                IsSelected = false,
                Text = string.IsNullOrEmpty(text) ? string.Format("新标签页") : text,
                AimControl = aimControl
            };
            if (aimControl != null)
            {
                pnlShow.Controls.Add(aimControl);
                aimControl.Location = new Point(0, 0);
                aimControl.Dock = dockStyle;
                aimControl.Visible = false;
            }
            // Rebuilds the dictionary from a snapshot. Keys below tabIndex are kept, the new tab
            // takes tabIndex, and every later tab moves one key up and its own width to the right.
            // With keys 0..3 and tabIndex 2, old 2 becomes 3 and old 3 becomes 4. The new tab is
            // added before the displaced tab is re-keyed, so no key is added twice.
            var tabArray = MultiTabs.ToArray();
            MultiTabs.Clear();
            foreach (var tp in tabArray)
            {
                if (tp.Value.DisplayIndex < tabIndex)
                    MultiTabs.Add(tp.Value.DisplayIndex, tp.Value);
                else
                {
                    if (tp.Value.DisplayIndex == tabIndex)
                        MultiTabs.Add(tp.Value.DisplayIndex, newTab);
                    tp.Value.DisplayIndex = tp.Value.DisplayIndex + 1;
                    tp.Value.RectRange = new Rectangle(tp.Value.RectRange.X + tp.Value.RectRange.Width, tp.Value.RectRange.Y, tp.Value.RectRange.Width, tp.Value.RectRange.Height);
                    // The close button follows the shifted rectangle.
                    tp.Value.RectCloseBtnRange = GetCloseBtnRange(tp.Value);
                    MultiTabs.Add(tp.Value.DisplayIndex, tp.Value);
                }
            }
            // Last() picks the highest key because the rebuild added the keys in ascending order.
            addBtn.RectRange = GetAddBtnRange(MultiTabs.Last().Value);

            JudgeTabsOverWidth();

            if (isLoaded == true)
            {
                DrawTabs(pnlTab.CreateGraphics());
            }

            return newTab;
        }

        /// <summary>
        /// 给主页添加内容控件
        /// </summary>
        public void AddControlToHomePage(Control aimControl, DockStyle dockStyle)
        {
            // Creates the home tab if it is missing, so MultiTabs[0] below exists.
            if (!MultiTabs.ContainsKey(0))
                this.InitHomePage();
            // The previous control is only detached from pnlShow, not disposed; the caller still
            // owns it.
            Control oldControl = MultiTabs[0].AimControl;
            if (oldControl != null)
                pnlShow.Controls.Remove(oldControl);
            MultiTabs[0].AimControl = aimControl;
            if (aimControl != null)
            {
                pnlShow.Controls.Add(aimControl);
                aimControl.Location = new Point(0, 0);
                aimControl.Dock = dockStyle;
                // Shown at once, even if another tab is selected at the moment.
                aimControl.Visible = true;
            }
        }

        /// <summary>
        /// 在指定位置添加内容控件
        /// </summary>
        public bool AddControlAt(Control aimControl, DockStyle dockStyle, int index)
        {
            // Fails, rather than creating a tab, when no tab has this key. The control is shown at
            // once only if its tab is selected; otherwise it is shown when its tab is selected.
            if (!MultiTabs.ContainsKey(index))
                return false;
            // As with the home page, the replaced control is detached, not disposed.
            Control oldControl = MultiTabs[index].AimControl;
            if (oldControl != null)
                pnlShow.Controls.Remove(oldControl);
            MultiTabs[index].AimControl = aimControl;
            if (aimControl != null)
            {
                pnlShow.Controls.Add(aimControl);
                aimControl.Location = new Point(0, 0);
                aimControl.Dock = dockStyle;
                aimControl.Visible = MultiTabs[index].IsSelected;
            }
            return true;
        }

        /// <summary>
        /// Selects by key: exactly the matching tab is marked selected and all others are cleared.
        /// When no key matches, every tab ends up unselected, selectTabIndex keeps its old value
        /// and no event is raised.
        /// </summary>
        public void SelectTab(int selectTab)
        {
            KnMultiTab selectKnTab = null;
            foreach (var tabPair in MultiTabs)
            {
                if (tabPair.Key == selectTab)
                {
                    tabPair.Value.IsSelected = true;
                    selectTabIndex = selectTab;
                    selectKnTab = tabPair.Value;
                }
                else
                    tabPair.Value.IsSelected = false;
            }
            // The strip is repainted before the content controls are swapped.
            DrawTabs(pnlTab.CreateGraphics());
            if (selectKnTab != null)
            {
                SelectTab(selectKnTab);
                // OnSelectTab is raised even when the tab was already selected.
                SendSelectTab(selectKnTab);
            }
        }

        #endregion

        /// <summary>
        /// 选过一个标签
        /// </summary>
        public event selectTab OnSelectTab;
        /// <summary>
        /// Handler signature for OnSelectTab; it receives the tab now stored under the selected
        /// key.
        /// </summary>
        public delegate void selectTab(KnMultiTab tab);

        /// <summary>
        /// 移除一个标签
        /// </summary>
        public event RemoveTabEventHandler OnRemoveTab;
        /// <summary>
        /// Raised only for a close-button click; setting e.Cancel keeps the tab. Dragging a tab out
        /// removes it without this event.
        /// </summary>
        public delegate void RemoveTabEventHandler(KnMultiTab tab, CancelEventArgs e);

        /// <summary>
        /// 交换两个标签的位置
        /// </summary>
        public event SwapTabsEventHandler OnSwapTabs;
        /// <summary>
        /// Raised from TabsInterChange, with the tab now holding the drag first and the tab that
        /// was pushed aside second.
        /// </summary>
        public delegate void SwapTabsEventHandler(KnMultiTab tab1, KnMultiTab tab2);

        /// <summary>
        /// 标签拖出控件
        /// </summary>
        public event ShiftOutTab OnShiftOutTab;
        /// <summary>
        /// Receives a Copy of the dragged tab, taken before the tab is removed.
        /// </summary>
        public delegate void ShiftOutTab(KnMultiTab tab);

        /// <summary>
        /// 标签内部添加不匹配的标签
        /// </summary>
        public event InnerAddTab OnInnerAddTab;
        /// <summary>
        /// Raised only by the add button, not by AddTab or InsertTab called from code.
        /// </summary>
        public delegate void InnerAddTab(KnMultiTab tab);

        /// <summary>
        /// Raised by EditTab after the rename box is shown; the home tab never enters edit mode.
        /// </summary>
        public event System.EventHandler OnEnterEditMode;

        /// <summary>
        /// 退出编辑模式
        /// </summary>
        public event LeaveEditModeHandler OnLeaveEditMode;
        /// <summary>
        /// The tab passed is the one under selectTabIndex, which need not be the tab whose name was
        /// edited.
        /// </summary>
        public delegate void LeaveEditModeHandler(object sender, KnMultiTab knMultiTab);

        /// <summary>
        /// 标签重命名
        /// </summary>
        public event EditTabName OnEditTabName;
        /// <summary>
        /// Raised after a rename has been applied and the tab repainted.
        /// </summary>
        public delegate void EditTabName(KnMultiTab tab);



        #region Property

        /// <summary>
        /// 自增标题索引
        /// </summary>
        int TitleIndex 
        {
            // Every read pre-increments the counter, so with titleIndex starting at 1 the first
            // read returns 2 and the next returns 3.
            get
            {
                return ++titleIndex;
            }
        }

        /// <summary>
        /// Reads 0 after construction, because InitHomePage selects the home tab.
        /// </summary>
        public int SelectTabIndex { get { return selectTabIndex; } }

        /// <summary>
        /// Replaced by SetStyle; the rectangles of tabs that already exist keep the sizes computed
        /// from the old style.
        /// </summary>
        KnMultiTabControlStyle style = new KnMultiTabControlStyle();

        public bool IsAutoWidth { get { return isAutoWidth; } set { isAutoWidth = value; } }

        /// <summary>
        /// 全部标签集合
        /// 不能直接添加、删除、组合
        /// </summary>
        public KnMultiTab[] Tabs { get { return MultiTabs.Values.ToArray(); } }

        /// <summary>
        /// 所有标签集合
        /// </summary>
        Dictionary<int, KnMultiTab> MultiTabs = new Dictionary<int, KnMultiTab>();

        #endregion

        #region Mouse

        /// <summary>
        /// 鼠标是否按下在标签上
        /// </summary>
        bool isMouseDownInTab = false;

        /// <summary>
        /// 新建标签按钮
        /// </summary>
        KnMultiTabAddBtn addBtn = new KnMultiTabAddBtn();

        /// <summary>
        /// 左移标签按钮
        /// </summary>
        KnMultiTabMoveBtn leftBtn = new KnMultiTabMoveBtn();

        /// <summary>
        /// 右移标签按钮
        /// </summary>
        KnMultiTabMoveBtn rightBtn = new KnMultiTabMoveBtn();

        #endregion

        #region Tab

        /// <summary>
        /// 标签总宽度超出范围
        /// </summary>
        bool isOverWidth = false;

        /// <summary>
        /// 标签重命名的文本框
        /// </summary>
        KnEditTabText editText = new KnEditTabText();

        /// <summary>
        /// 标签集合的位置偏移量
        /// </summary>
        int offsetX = 0;

        /// <summary>
        /// 所有标签的总宽度
        /// </summary>
        int tabsAllWidth = 0;

        /// <summary>
        /// 有效控制宽度
        /// </summary>
        int validWidth = 0;

        /// <summary>
        /// 标记标签是否已加载
        /// </summary>
        bool isLoaded = false;

        /// <summary>
        /// 标题索引
        /// </summary>
        int titleIndex = 1;

        /// <summary>
        /// 当前选中的标签索引
        /// </summary>
        int selectTabIndex = -1;

        #endregion

        bool isAutoWidth = false;

        /// <summary>
        /// The home tab is created here, so tabs can be added before the control is loaded; its
        /// rectangle uses the pnlTab height of that moment.
        /// </summary>
        public KnMultiTabControl()
        {
            InitializeComponent();
            this.InitHomePage();//添加主页
        }

        #region Diplay

        /// <summary>
        /// Finishes the layout that needs real sizes, then attaches the paint, mouse, size and
        /// rename handlers.
        /// </summary>
        private void KnMultiTabControl_Load(object sender, EventArgs e)
        {
            // A no-op here, since the constructor already created the home tab.
            this.InitHomePage();
            // GetMoveBtnRegion and ClickMoveBtn test these names to tell the two buttons apart.
            leftBtn.Name = "left";
            rightBtn.Name = "right";
            this.RefreshBtnsLocation();
            this.JudgeTabsOverWidth();
            this.pnlTab.Paint += pnlTab_Paint;
            this.pnlMain.Paint += pnlMain_Paint;
            this.pnlTab.MouseMove += pnlTab_MouseMove;
            this.pnlTab.MouseDown += pnlTab_MouseDown;
            this.pnlTab.MouseUp += pnlTab_MouseUp;
            this.pnlTab.MouseLeave += pnlTab_MouseLeave;
            this.pnlTab.MouseDoubleClick += pnlTab_MouseDoubleClick;
            this.editText.OnEditTabTitle += editText_OnEditTabTitle;
            this.editText.LostFocus += EditText_LostFocus;
            this.pnlTab.SizeChanged += pnlTab_SizeChanged;
            this.pnlMain.SizeChanged += pnlMain_SizeChanged;
            // Set last, so AddTab, InsertTab and SetStyle draw only once the handlers are in
            // place.
            isLoaded = true;
        }

        

        /// <summary>
        /// Stores the style and, once loaded, repaints both panels. Existing tab and button
        /// rectangles are not recomputed here.
        /// </summary>
        public void SetStyle(KnMultiTabControlStyle style)
        {
            this.style = style;
            if (!isLoaded)
                return;
            this.DrawTabs(pnlTab.CreateGraphics());
            this.DrawMain(pnlMain.CreateGraphics());
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Every system paint redraws the whole strip through the bitmap in DrawTabs.
        /// </summary>
        void pnlTab_Paint(object sender, PaintEventArgs e)
        {
            DrawTabs(e.Graphics);
        }

        void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            DrawMain(e.Graphics);
        }

        /// <summary>
        /// Works in two modes. While a tab is held, it drags that tab; otherwise it updates the
        /// hover state of the buttons, repainting only the item that changed.
        /// </summary>
        void pnlTab_MouseMove(object sender, MouseEventArgs e)
        {
            // e.Location is in pnlTab coordinates. The shifted point is used for tab rectangles
            // and the raw one for the add and scroll buttons, which are drawn without offsetX.
            Point mousePoint = new Point(e.Location.X - offsetX, e.Location.Y);//去除偏移量后的坐标
            bool isIn = false;
            if (isMouseDownInTab == true)
            {
                bool isMoved = false;
                foreach (var tabPair in MultiTabs)
                {
                    if (tabPair.Value.IsMouseDown == false)
                        continue;
                    // The held tab follows the mouse horizontally and keeps its grab offset:
                    // grabbed 20 px into the tab, a mouse at X 300 puts its left edge at 280.
                    tabPair.Value.RectRange = new Rectangle(mousePoint.X - tabPair.Value.MouseDownPointLeft, tabPair.Value.RectRange.Y, tabPair.Value.RectRange.Width, tabPair.Value.RectRange.Height);
                    tabPair.Value.RectCloseBtnRange = GetCloseBtnRange(tabPair.Value);
                    // The tear-off test uses the raw position; once the tab is removed, nothing
                    // else is done for this move.
                    if (JudgeTabShiftOut(tabPair.Value, e.Location))
                        return;
                    // May hand the drag to a neighbouring tab; see TabsInterChange.
                    JudgeTabsInterChange(tabPair.Value);
                    isMoved = true;
                    // Only one tab can be held, so the first held tab ends the search.
                    break;
                }
                if (isMoved == true)
                    DrawTabs(pnlTab.CreateGraphics());
                // No hover updates happen while dragging.
                return;
            }

            isIn = addBtn.VerifyPoint(e.Location);
            if (addBtn.IsMouseSelect != isIn)
            {
                addBtn.IsMouseSelect = isIn;
                DrawAddBtn(pnlTab.CreateGraphics());
                // Returning after one change allows at most one hover repaint per move; any other
                // pending change is picked up on the next move event.
                return;
            }
            // Scroll buttons exist only while the tabs overflow.
            if (isOverWidth == true)
            {
                isIn = leftBtn.VerifyPoint(e.Location);
                if (leftBtn.IsMouseSelect != isIn)
                {
                    leftBtn.IsMouseSelect = isIn;
                    DrawMoveBtn(pnlTab.CreateGraphics(), leftBtn);
                    return;
                }
                isIn = rightBtn.VerifyPoint(e.Location);
                if (rightBtn.IsMouseSelect != isIn)
                {
                    rightBtn.IsMouseSelect = isIn;
                    DrawMoveBtn(pnlTab.CreateGraphics(), rightBtn);
                    return;
                }
            }
            // Repaints only the close buttons whose hover state actually changed.
            foreach (var tabPair in MultiTabs)
            {
                isIn = tabPair.Value.RectCloseBtnRange.Contains(mousePoint);
                if (tabPair.Value.IsMouseInCloseBtn == isIn)
                    continue;
                tabPair.Value.IsMouseInCloseBtn = isIn;
                DrawCloseButton(pnlTab.CreateGraphics(), tabPair.Value);
            }
        }

        /// <summary>
        /// The order of tests decides what a click does: the add button, then the scroll buttons,
        /// then a tab's close button, then the tab body, which is both grabbed for dragging and
        /// selected.
        /// </summary>
        void pnlTab_MouseDown(object sender, MouseEventArgs e)
        {
            Point mousePoint = new Point(e.Location.X - offsetX, e.Location.Y);//去除偏移量后的坐标
            // Only the left button acts.
            if (e.Button != MouseButtons.Left)
                return;
            bool isIn = addBtn.VerifyPoint(e.Location);
            if (isIn == true)
            {
                ClickAddBtn();
                return;
            }
            if (isOverWidth == true)
            {
                isIn = leftBtn.VerifyPoint(e.Location);
                if (isIn == true)
                {
                    ClickMoveBtn(leftBtn);
                    return;
                }
                isIn = rightBtn.VerifyPoint(e.Location);
                if (isIn == true)
                {
                    ClickMoveBtn(rightBtn);
                    return;
                }
            }
            // Clicks in the margins are ignored, so scrolled-away parts of tabs under them cannot
            // be hit.
            if (e.Location.X < style.LeftMargin || e.Location.X > pnlTab.Width - style.RightMargin)//超出标签有效区域
                return;
            // A click on empty strip leaves the selection unchanged.
            bool isInTabs = false;
            foreach (var tabPair in MultiTabs)
            {
                isIn = tabPair.Value.RectRange.Contains(mousePoint);
                if (isIn == true)
                    isInTabs = true;
            }
            if (isInTabs == false)
                return;
            bool isSelectChanged = false;
            // The close button lies inside the tab rectangle, so it is tested first. Removing the
            // tab returns at once because RemoveTab rebuilds the dictionary being enumerated.
            foreach (var tabPair in MultiTabs)
            {
                isIn = tabPair.Value.RectCloseBtnRange.Contains(mousePoint);
                if (isIn == true && tabPair.Value.CanRemove == true)//点击关闭按钮
                {
                    isMouseDownInTab = false;
                    RemoveTab(tabPair.Value, true);
                    return;
                }
                isIn = tabPair.Value.RectRange.Contains(mousePoint);
                // The home tab has CanMove false, so it can be selected but never grabbed.
                if (isIn == true && tabPair.Value.CanMove == true)//抓取标签
                {
                    // The grab offset is kept so the tab does not jump under the cursor when it
                    // starts to move.
                    isMouseDownInTab = true;
                    tabPair.Value.IsMouseDown = true;
                    tabPair.Value.MouseDownPointLeft = mousePoint.X - tabPair.Value.RectRange.X;
                }
                // Each tab's selection becomes whether it was hit; only tabs whose state flipped
                // are repainted.
                if (tabPair.Value.IsSelected == isIn)
                    continue;
                tabPair.Value.IsSelected = isIn;
                if (isIn == true)
                {
                    // DisplayIndex equals the key, so it can index MultiTabs below.
                    selectTabIndex = tabPair.Value.DisplayIndex;
                    SelectTab(tabPair.Value);
                    isSelectChanged = true;
                }
                DrawTab(pnlTab.CreateGraphics(), tabPair.Value);
            }
            // Raised once, after all tabs have been updated.
            if (isSelectChanged == true)
                SendSelectTab(MultiTabs[selectTabIndex]);
        }

        /// <summary>
        /// Ends a drag: clears every held flag and lets RefreshTabs pack the tabs back into
        /// contiguous slots with renumbered keys.
        /// </summary>
        void pnlTab_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (isMouseDownInTab == false)
                return;
            isMouseDownInTab = false;
            foreach (var tabPair in MultiTabs)
            {
                tabPair.Value.IsMouseDown = false;
            }
            RefreshTabs();
        }

        /// <summary>
        /// Clears the hover highlights when the cursor leaves the strip.
        /// </summary>
        void pnlTab_MouseLeave(object sender, EventArgs e)
        {
            if (addBtn.IsMouseSelect == true)
            {
                addBtn.IsMouseSelect = false;
                DrawAddBtn(pnlTab.CreateGraphics());
            }
            if (leftBtn.IsMouseSelect == true)
            {
                leftBtn.IsMouseSelect = false;
                DrawMoveBtn(pnlTab.CreateGraphics(), leftBtn);
            }
            if (rightBtn.IsMouseSelect == true)
            {
                rightBtn.IsMouseSelect = false;
                DrawMoveBtn(pnlTab.CreateGraphics(), rightBtn);
            }
            // A held tab is released here, but positions are not repacked in this handler.
            if (isMouseDownInTab == false)
                return;
            isMouseDownInTab = false;
            foreach (var tabPair in MultiTabs)
            {
                tabPair.Value.IsMouseDown = false;
            }
        }

        /// <summary>
        /// Double-clicking a tab body opens the rename box. The margins and the add button are
        /// excluded, and EditTab skips the home tab.
        /// </summary>
        void pnlTab_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (e.Location.X < style.LeftMargin || e.Location.X > pnlTab.Width - style.RightMargin)//超出标签有效区域
                return;
            bool isIn = addBtn.VerifyPoint(e.Location);
            if (isIn == true)
                return;
            Point mousePoint = new Point(e.Location.X - offsetX, e.Location.Y);
            foreach (var tabPair in MultiTabs)
            {
                if (!tabPair.Value.RectRange.Contains(mousePoint))
                    continue;
                EditTab(tabPair.Value);
                break;
            }
        }

        /// <summary>
        /// Acts only when the usable width changed; a change in height alone leaves layout and
        /// drawing as they are.
        /// </summary>
        void pnlTab_SizeChanged(object sender, EventArgs e)
        {
            if (validWidth == pnlTab.Width - style.LeftMargin - style.RightMargin)
                return;
            JudgeTabsOverWidth();
            RefreshBtnsLocation();
            DrawTabs(pnlTab.CreateGraphics());
        }

        /// <summary>
        /// Redraws the content panel background at the new size.
        /// </summary>
        void pnlMain_SizeChanged(object sender, EventArgs e)
        {
            DrawMain(pnlMain.CreateGraphics());
        }

        /// <summary>
        /// Reported only while the rename box is visible; the selected tab is passed, so
        /// selectTabIndex must be a current key.
        /// </summary>
        void EditText_LostFocus(object sender, EventArgs e)
        {
            if (editText.Visible && this.OnLeaveEditMode != null)
                this.OnLeaveEditMode(this, MultiTabs[selectTabIndex]);
        }

        /// <summary>
        /// index is the DisplayIndex handed to ShowDown when editing began; if no tab has that key
        /// any more, the result is dropped. Otherwise the text is set and repainted, OnEditTabName
        /// fires, then OnLeaveEditMode.
        /// </summary>
        void editText_OnEditTabTitle(int index, string title)
        {
            if (!MultiTabs.ContainsKey(index))
                return;
            MultiTabs[index].Text = title;
            DrawTab(pnlTab.CreateGraphics(), MultiTabs[index]);
            SendEditTabName(MultiTabs[index]);
            if (this.OnLeaveEditMode != null)
                this.OnLeaveEditMode(this, MultiTabs[selectTabIndex]);
        }

        #endregion

        #region Private method

        /// <summary>
        /// Does nothing when key 0 exists. The home tab starts at LeftMargin with HomePageWidth,
        /// cannot move or close, and becomes the selection.
        /// </summary>
        private void InitHomePage()
        {
            if (MultiTabs.ContainsKey(0))
                return;
            KnMultiTab homeTab = new KnMultiTab()
            {
                CanMove = false,
                CanRemove = false,
                DisplayIndex = 0,
                RectRange = new Rectangle(x: style.LeftMargin, y: pnlTab.Height - style.TabHeight, width: style.HomePageWidth, height: style.TabHeight),
                ReactPositionX = style.LeftMargin,//刷新标签位置
                RectCloseBtnRange = GetCloseBtnRange(new KnMultiTab()
                {
                    RectRange = new Rectangle(x: style.LeftMargin, y: pnlTab.Height - style.TabHeight, width: style.HomePageWidth, height: style.TabHeight),
                }),
                IsSelected = true,
                Text = "主页",
            };
            selectTabIndex = 0;//初始化时将主页设置为当前选中项
            // With only the home tab present, the add button follows it.
            addBtn.RectRange = GetAddBtnRange(homeTab);
            this.validWidth = this.pnlTab.Width - style.LeftMargin - style.RightMargin;
            // The total width starts as the home tab's width; JudgeTabsOverWidth recomputes it
            // later.
            tabsAllWidth = homeTab.RectRange.Width;
            MultiTabs.Add(0, homeTab);
        }

        /// <summary>
        /// 移除一个标签
        /// </summary>
        /// <param name="tab">目标标签</param>
        /// <param name="invokeRemoveDelegate">手动移除，触发隔离判断委托</param>
        void RemoveTab(KnMultiTab tab, bool invokeRemoveDelegate)
        {
            if (tab.CanRemove == false)//不允许移除
                return;
            // Only a user close asks the listeners; a drag-out passes false and cannot be
            // cancelled.
            if (invokeRemoveDelegate == true)//调用OnRemoveTab隔离移除事件
            {
                if (this.OnRemoveTab != null)
                {
                    CancelEventArgs e = new CancelEventArgs();
                    this.OnRemoveTab(tab, e);
                    if (e.Cancel == true)
                        return;
                }
            }

            // A local copy of the field, which RefreshTabs rewrites later.
            int selectTabIndex = this.selectTabIndex;
            // When the removed tab is selected, or nothing is, the next tab to the right inherits
            // the selection, or the one to the left when the removed tab is last. With keys 0..3,
            // removing selected 3 picks 2, and removing selected 1 picks 2, which RefreshTabs
            // renumbers to 1.
            if (selectTabIndex == -1 || selectTabIndex == tab.DisplayIndex)
            {
                if (tab.DisplayIndex < MultiTabs.Count - 1)
                    selectTabIndex = tab.DisplayIndex + 1;
                else
                    selectTabIndex = MultiTabs.Count - 2;
            }
            // With equal tab widths, the tab now second-to-last ends where the last tab will end
            // after repacking, so the add button lands correctly. Removing any tab of width 150
            // shifts the last tab left by 150, onto that right edge.
            if (MultiTabs.ContainsKey(MultiTabs.Count - 2))
                addBtn.RectRange = GetAddBtnRange(MultiTabs[MultiTabs.Count - 2]);//刷新新建按钮的位置
            // Detached from pnlShow but not disposed.
            if (tab.AimControl != null)
                this.pnlShow.Controls.Remove(tab.AimControl);
            // Leaves a gap in the keys until RefreshTabs renumbers them.
            MultiTabs.Remove(tab.DisplayIndex);


            // The chosen key still refers to its old position here. If the removed tab was not
            // selected, the current selection is applied again and OnSelectTab is raised again.
            if (MultiTabs.ContainsKey(selectTabIndex))
            {
                var tpVal = MultiTabs[selectTabIndex];
                tpVal.IsSelected = true;
                SelectTab(tpVal);
                SendSelectTab(tpVal);
            }
            // Renumbers the keys, recomputes the rectangles and selectTabIndex, and repaints.
            RefreshTabs();
        }

        /// <summary>
        /// 选中一个组件
        /// </summary>
        /// <param name="selectTab"></param>
        void SelectTab(KnMultiTab selectTab)
        {
            if (selectTab.AimControl != null)
            {
                if (selectTab.AimControl != null)
                    selectTab.AimControl.Visible = true;
            }
            foreach (var aTab in MultiTabs)
            {
                if (aTab.Value.DisplayIndex == selectTab.DisplayIndex)
                    continue;
                if (aTab.Value.AimControl != null)
                    aTab.Value.AimControl.Visible = false;
            }
        }

        /// <summary>
        /// 刷新所有标签的位置
        /// 移除标签或者交换位置后，保持标签的连贯性
        /// </summary>
        void RefreshTabs()
        {
            // Rebuilds MultiTabs in enumeration order with keys 0, 1, 2 and so on, packing the
            // tabs left to right from LeftMargin, each with its own width. LeftMargin 10, a home
            // width of 80 and tabs of 150 give X 10, 90 and 240. offsetX is not applied here.
            int index = 0;
            Dictionary<int, KnMultiTab> tabTemp = MultiTabs.ToDictionary(p => p.Key, p => p.Value.Copy());
            MultiTabs.Clear();//清理缓存
            int tabsLeftValue = style.LeftMargin;
            foreach (var kp in tabTemp)
            {
                kp.Value.DisplayIndex = index;
                kp.Value.RectRange = new Rectangle(x: tabsLeftValue, y: pnlTab.Height - style.TabHeight, width: kp.Value.RectRange.Width, height: style.TabHeight);
                kp.Value.ReactPositionX = kp.Value.RectRange.X;
                kp.Value.RectCloseBtnRange = GetCloseBtnRange(kp.Value);
                MultiTabs.Add(index, kp.Value.Copy());
                // The selected index is derived again from the IsSelected flags, which drags may
                // have moved; if no tab is flagged, the old value stays.
                if (kp.Value.IsSelected)
                    selectTabIndex = index;
                index++;
                tabsLeftValue = tabsLeftValue + kp.Value.RectRange.Width;
            }
            // Overflow and offsetX are recomputed for the new total width.
            this.JudgeTabsOverWidth();
            DrawTabs(pnlTab.CreateGraphics());//刷新标签栏
        }

        #region Draw

        void DrawTabs(Graphics graphics)
        {
            // A bitmap cannot have a zero size, so a collapsed panel is skipped.
            if (pnlTab.Width <= 0 || pnlTab.Height <= 0)
                return;
            // The strip is composed off-screen and copied in one DrawImage, so a half-drawn state
            // is never shown.
            Bitmap bitmap = new Bitmap(pnlTab.Width, pnlTab.Height);//新建位图
            Graphics og = Graphics.FromImage(bitmap);//新建位图画布
            og.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            og.Clear(style.TabPanelBackColor);//清空画布
            // Two passes put the held tab last, so it is painted on top of the tabs it overlaps.
            foreach (var tb in MultiTabs)
            {
                if (tb.Value.IsMouseDown == true)
                    continue;
                this.DrawTab(og, tb.Value);
            }
            foreach (var tb in MultiTabs)
            {
                if (tb.Value.IsMouseDown == false)
                    continue;
                this.DrawTab(og, tb.Value);
            }
            // Buttons are drawn after the tabs, so they sit above them.
            DrawAddBtn(og);
            if (isOverWidth == true)
            {
                this.DrawMoveBtn(og, leftBtn);
                this.DrawMoveBtn(og, rightBtn);
            }
            graphics.DrawImage(bitmap, 0, 0);//在目标画布上绘制位图
            og.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// 绘制两个选项卡
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="tab1"></param>
        /// <param name="tab2"></param>
        void DrawTabs(Graphics graphics, KnMultiTab tab1, KnMultiTab tab2)
        {
            // Draws two tabs directly onto the given surface without clearing it first.
            this.DrawTab(graphics, tab1);
            this.DrawTab(graphics, tab2);
        }

        /// <summary>
        /// 绘制主体
        /// </summary>
        /// <param name="graphics"></param>
        void DrawMain(Graphics graphics)
        {
            // The content panel is only filled with the selected-tab background colour, so it
            // reads as one piece with the selected tab.
            if (pnlMain.Width <= 0 || pnlMain.Height <= 0)
                return;
            Bitmap bitmap = new Bitmap(pnlMain.Width, pnlMain.Height);//新建位图
            Graphics og = Graphics.FromImage(bitmap);//新建位图画布
            og.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            //填充背景
            og.Clear(style.TabSelectBackColor);

            graphics.DrawImage(bitmap, 0, 0);//在目标画布上绘制位图
            og.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// 绘制首页
        /// </summary>
        /// <param name="graphics"></param>
        void DrawHomePage(Graphics graphics)
        {
            // Makes sure the home tab exists before painting it.
            if (!MultiTabs.ContainsKey(0))
                this.InitHomePage();
            DrawTab(graphics, MultiTabs[0]);
        }


        /// <summary>
        /// 绘制一个标签
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="tab"></param>
        void DrawTab(Graphics graphics, KnMultiTab tab)
        {
            // Skips tabs that lie entirely outside the visible band between LeftMargin and Width
            // minus RightMargin after scrolling.
            if (tab.RectRange.X + offsetX > pnlTab.Width - style.RightMargin)//超过右边界
                return;
            if (tab.RectRange.X + tab.RectRange.Width + offsetX < style.LeftMargin)//超过左边界
                return;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            int clipLeftValue = tab.RectRange.X + offsetX < style.LeftMargin ? style.LeftMargin : tab.RectRange.X + offsetX;
            int clipWidthValue = tab.RectRange.X + tab.RectRange.Width + offsetX > pnlTab.Width - style.RightMargin ? pnlTab.Width - (style.RightMargin + tab.RectRange.X + offsetX) : tab.RectRange.Width;
            //标签背景
            graphics.SetClip(new Rectangle(style.LeftMargin, 0, validWidth, pnlTab.Height));//设置选中背景显示限制
            // Background and frame share one open polygon, so the bottom edge is not outlined and
            // the tab merges with the area below.
            var drawPoints = GetTabRegion(tab.DisplayIndex == 0, tab);
            Color backColor = tab.IsSelected == true ? style.TabSelectBackColor : style.TabBackColor;
            graphics.FillPolygon(new SolidBrush(backColor), drawPoints);

            //边框
            Color frameColor = tab.IsSelected == true ? style.TabSelectFrameColor : style.TabFrameColor;
            graphics.DrawLines(new Pen(frameColor), drawPoints);
            //非选中状态绘制与框架边线相连线条，遮盖搜索框之间变形
            if (tab.IsSelected == false && drawPoints.Count() > 1)
                graphics.DrawLine(new Pen(style.FrameColor), new Point(drawPoints[0].X, drawPoints[0].Y - 1), new Point(drawPoints[drawPoints.Count() - 1].X, drawPoints[drawPoints.Count() - 1].Y - 1));

            //标签文字
            clipLeftValue = tab.RectRange.X + offsetX < style.LeftMargin ? style.LeftMargin : tab.RectRange.X + offsetX;
            // The text clip ends at the close button's left edge, or at the right margin when the
            // close button is scrolled past it. A tab at X 90 with offsetX 0 and its close button
            // at X 218 gets a clip width of 128.
            clipWidthValue = tab.RectCloseBtnRange.X + offsetX > pnlTab.Width - style.RightMargin ? pnlTab.Width - style.RightMargin - tab.RectRange.X - offsetX : tab.RectCloseBtnRange.X - tab.RectRange.X;

            graphics.SetClip(new Rectangle(clipLeftValue, tab.RectRange.Top, clipWidthValue, tab.RectRange.Height));
            // The text is measured on the current surface, so alignment uses real pixel widths.
            SizeF stringSize = KnFontHelper.CalculateTextSize(graphics, tab.Text, style.TextFont);//计算文本大小
            // Home text is centred over the tab's full width; other tabs align within the part
            // left of the close button. Centred example: X 90, close button at X 218 and text
            // width 60 give 90 + (128 - 60) / 2 = 124.
            int drawTextLeft = 0;//文字初始偏移量
            //对齐方式
            if (tab.DisplayIndex == 0)//主页文字居中
                drawTextLeft = tab.RectRange.X + (int)((tab.RectRange.Width - stringSize.Width) / 2);
            else
            {
                if (style.Alignment == TextAlignment.Left)
                    drawTextLeft = tab.RectRange.X + style.TextMargin;
                else if (style.Alignment == TextAlignment.Center)
                    drawTextLeft = tab.RectRange.X + (int)((tab.RectCloseBtnRange.X - tab.RectRange.X - stringSize.Width) / 2);
                else if (style.Alignment == TextAlignment.Right)
                    drawTextLeft = tab.RectCloseBtnRange.X - style.TextMargin - (int)stringSize.Width;
            }
            Color foreColor = tab.IsSelected == true ? style.TabSelectForeColor : style.TabForeColor;
            // offsetX is added only here because drawTextLeft is in unscrolled coordinates; the +
            // 2 moves the vertically centred text down slightly.
            graphics.DrawString(tab.Text, style.TextFont, new SolidBrush(foreColor), drawTextLeft + offsetX, tab.RectRange.Y + (int)((tab.RectRange.Height - stringSize.Height) / 2) + 2);

            //关闭按钮
            if (tab.CanRemove == true)
                DrawCloseButton(graphics, tab);
        }

        /// <summary>
        /// 绘制标签关闭按钮
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="tab"></param>
        void DrawCloseButton(Graphics graphics, KnMultiTab tab)
        {
            // Tabs that cannot be closed, such as the home tab, get no cross.
            if (tab.CanRemove == false)
                return;
            // Same visibility test as in DrawTab, applied to the button rectangle.
            if (tab.RectCloseBtnRange.X + offsetX > pnlTab.Width - style.RightMargin)//超过右边界
                return;
            if (tab.RectCloseBtnRange.X + tab.RectCloseBtnRange.Width + offsetX < style.LeftMargin)//超过左边界
                return;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            //limit trigger
            graphics.SetClip(new Rectangle(style.LeftMargin, 0, validWidth, pnlTab.Height));
            Color backColor = tab.IsSelected == true ? style.TabSelectBackColor : style.TabBackColor;
            Color foreColor = tab.IsMouseInCloseBtn ? style.CloseBtnSelectForeColor : style.CloseBtnForeColor;

            // The cross is the two diagonals of a 6 px square centred in the button. A 14 px
            // button at X 218 has an inset of (14 - 6) / 2 = 4, so one stroke runs from X 222 to
            // 228. Nothing is cleared first, so a hover repaint draws the new colour over the old
            // cross.
            int poleLength = 6;

            //draw cross
            graphics.DrawLine(new Pen(foreColor, 1.5f),
                new Point(tab.RectCloseBtnRange.X + (tab.RectCloseBtnRange.Width - poleLength) / 2 + offsetX, tab.RectCloseBtnRange.Y + (tab.RectCloseBtnRange.Height - poleLength) / 2),
                new Point(tab.RectCloseBtnRange.X + tab.RectCloseBtnRange.Width - (tab.RectCloseBtnRange.Width - poleLength) / 2 + offsetX, tab.RectCloseBtnRange.Y + tab.RectCloseBtnRange.Height - (tab.RectCloseBtnRange.Height - poleLength) / 2));

            graphics.DrawLine(new Pen(foreColor, 1.5f), new Point(
                tab.RectCloseBtnRange.X + (tab.RectCloseBtnRange.Width - poleLength) / 2 + offsetX,
                tab.RectCloseBtnRange.Y + tab.RectCloseBtnRange.Height - (tab.RectCloseBtnRange.Height - poleLength) / 2), new Point(
                tab.RectCloseBtnRange.X + tab.RectCloseBtnRange.Width - (tab.RectCloseBtnRange.Width - poleLength) / 2 + offsetX,
                tab.RectCloseBtnRange.Y + (tab.RectCloseBtnRange.Height - poleLength) / 2));
        }

        /// <summary>
        /// 绘制新标签按钮
        /// </summary>
        /// <param name="graphics"></param>
        void DrawAddBtn(Graphics graphics)
        {
            // Not drawn when it would stick out past the panel.
            if (addBtn.RectRange.X + addBtn.RectRange.Width > pnlTab.Width)
                return;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            //limit trigger
            graphics.SetClip(addBtn.RectRange);
            // Clearing inside the button clip erases the previous hover look before the button is
            // drawn again.
            graphics.Clear(style.TabPanelBackColor);
            // The outline is in panel coordinates; the add button does not scroll with offsetX.
            var points = GetAddBtnRegion();
            Color backColor = addBtn.IsMouseSelect == true ? style.AddBtnSelectBackColor : style.AddBtnBackColor;
            graphics.FillPolygon(new SolidBrush(backColor), points);
            //边框
            Color frameColor = addBtn.IsMouseSelect == true ? style.AddBtnSelectFrameColor : style.AddBtnFrameColor;
            Pen framePen = new Pen(frameColor);
            graphics.DrawLines(framePen, points);

            // A 10 px plus sign centred in the button: for a 20 by 20 button at X 0, the
            // horizontal stroke runs from X 5 to X 15 at Y 10.
            int acrossLength = 10;//十字架度
            Color foreColor = addBtn.IsMouseSelect == true ? style.AddBtnSelectForeColor : style.AddBtnForeColor;
            Pen crossPen = new Pen(foreColor, 2f);
            graphics.DrawLine(crossPen, new Point(
                addBtn.RectRange.X + (addBtn.RectRange.Width - acrossLength) / 2,
                addBtn.RectRange.Y + (addBtn.RectRange.Height) / 2), new Point(
                addBtn.RectRange.X + addBtn.RectRange.Width - (addBtn.RectRange.Width - acrossLength) / 2,
                addBtn.RectRange.Y + (addBtn.RectRange.Height) / 2));

            graphics.DrawLine(crossPen, new Point(
                addBtn.RectRange.X + (addBtn.RectRange.Width) / 2,
                addBtn.RectRange.Y + (addBtn.RectRange.Height - acrossLength) / 2), new Point(
                addBtn.RectRange.X + (addBtn.RectRange.Width) / 2,
                addBtn.RectRange.Y + addBtn.RectRange.Height - (addBtn.RectRange.Height - acrossLength) / 2));
        }

        /// <summary>
        /// 绘制移动标签按钮
        /// </summary>
        /// <param name="graphics"></param>
        void DrawMoveBtn(Graphics graphics, KnMultiTabMoveBtn moveBtn)
        {
            // Scroll buttons are drawn only while the tabs overflow.
            if (isOverWidth == false)
                return;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            //limit trigger
            graphics.SetClip(moveBtn.RectRange);
            // Only a filled arrow shape is painted, with no frame.
            var points = GetMoveBtnRegion(moveBtn);
            Color backColor = moveBtn.IsMouseSelect == true ? style.MoveBtnSelectBackColor : style.MoveBtnBackColor;
            graphics.FillPolygon(new SolidBrush(backColor), points);
        }

        #endregion

        /// <summary>
        /// 获取一个标签的绘制区域
        /// </summary>
        /// <returns></returns>
        Point[] GetTabRegion(bool isHomePage, KnMultiTab tab)
        {
            // Six points trace the left side, top and right side with 1 px cut corners; the bottom
            // points sit one pixel below the tab. The right side stops OffsetWidth short of the
            // tab's width, leaving a gap between neighbours: X 90, width 150 and OffsetWidth 2 end
            // at 238.
            return new Point[]
            {
                new Point{X=tab.RectRange.X+offsetX,Y=tab.RectRange.Y+tab.RectRange.Height+1},
                new Point{X=tab.RectRange.X+offsetX,Y=tab.RectRange.Y+1},
                new Point{X=tab.RectRange.X+offsetX+ 1,Y=tab.RectRange.Y},
                new Point{X=tab.RectRange.X+tab.RectRange.Width-style.OffsetWidth+offsetX-1,Y=tab.RectRange.Y},
                new Point{X=tab.RectRange.X+tab.RectRange.Width-style.OffsetWidth+offsetX,Y=tab.RectRange.Y+ 1},
                new Point{X=tab.RectRange.X+tab.RectRange.Width-style.OffsetWidth+offsetX,Y=tab.RectRange.Y+tab.RectRange.Height+1},
            };
        }

        /// <summary>
        /// 获取新标签按钮的区域
        /// </summary>
        /// <returns></returns>
        Point[] GetAddBtnRegion()
        {
            // The first point is repeated at the end so DrawLines closes the octagon; each corner
            // is cut by one pixel.
            return new Point[]
            {
                new Point{X=addBtn.RectRange.X,                     Y=addBtn.RectRange.Y+1},
                new Point{X=addBtn.RectRange.X+1,                   Y=addBtn.RectRange.Y},
                new Point{X=addBtn.RectRange.X+addBtn.RectRange.Width-1-1,     Y=addBtn.RectRange.Y},
                new Point{X=addBtn.RectRange.X+addBtn.RectRange.Width-1,       Y=addBtn.RectRange.Y+1},
                new Point{X=addBtn.RectRange.X+addBtn.RectRange.Width-1,       Y=addBtn.RectRange.Y+addBtn.RectRange.Height-1-1},
                new Point{X=addBtn.RectRange.X+addBtn.RectRange.Width-1-1,     Y=addBtn.RectRange.Y+addBtn.RectRange.Height-1},
                new Point{X=addBtn.RectRange.X+1,                   Y=addBtn.RectRange.Y+addBtn.RectRange.Height-1},
                new Point{X=addBtn.RectRange.X,                     Y=addBtn.RectRange.Y+addBtn.RectRange.Height-1-1},
                new Point{X=addBtn.RectRange.X,                     Y=addBtn.RectRange.Y+1},
            };
        }

        /// <summary>
        /// 获取控制按钮的绘制区域
        /// </summary>
        /// <returns></returns>
        PointF[] GetMoveBtnRegion(KnMultiTabMoveBtn moveBtn)
        {
            // Builds a notched arrowhead. For "left" the tip is at the left middle, the back
            // corners are on the right, and the notch is 3 px in from the right edge; "right"
            // mirrors it. Any other name leaves all five points at the origin.
            PointF[] points = new PointF[5];
            if (moveBtn.Name == "left")
            {
                points[0] = new PointF { X = moveBtn.RectRange.X, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
                points[1] = new PointF { X = moveBtn.RectRange.X + moveBtn.RectRange.Width, Y = moveBtn.RectRange.Y };
                points[2] = new PointF { X = moveBtn.RectRange.X + moveBtn.RectRange.Width - 3, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
                points[3] = new PointF { X = moveBtn.RectRange.X + moveBtn.RectRange.Width, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height };
                points[4] = new PointF { X = moveBtn.RectRange.X, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
            }
            else if (moveBtn.Name == "right")
            {
                points[0] = new PointF { X = moveBtn.RectRange.X + moveBtn.RectRange.Width, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
                points[1] = new PointF { X = moveBtn.RectRange.X, Y = moveBtn.RectRange.Y };
                points[2] = new PointF { X = moveBtn.RectRange.X + 3, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
                points[3] = new PointF { X = moveBtn.RectRange.X, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height };
                points[4] = new PointF { X = moveBtn.RectRange.X + moveBtn.RectRange.Width, Y = moveBtn.RectRange.Y + moveBtn.RectRange.Height / 2.0f };
            }
            return points;
        }

        /// <summary>
        /// Recomputes the usable width, the total tab width and the overflow flag, and adjusts
        /// offsetX so the strip scrolls no further than needed.
        /// </summary>
        void JudgeTabsOverWidth()
        {
            this.validWidth = this.pnlTab.Width - style.LeftMargin - style.RightMargin;
            // An empty dictionary resets scrolling.
            if (MultiTabs.Count == 0)
            {
                offsetX = 0;
                tabsAllWidth = 0;
                isOverWidth = false;
                return;
            }
            tabsAllWidth = MultiTabs.Sum(a => a.Value.RectRange.Width);
            isOverWidth = tabsAllWidth > validWidth;//判断是否超出宽度
            // While the tabs overflow, a gap after the last tab is closed and the current scroll
            // is otherwise kept; when everything fits, offsetX goes back to 0. Key Count - 1 must
            // exist, which holds while keys are contiguous.
            if (isOverWidth == true)
            {
                //刷新
                if (MultiTabs[MultiTabs.Count - 1].RectRange.X + MultiTabs[MultiTabs.Count - 1].RectRange.Width + offsetX < pnlTab.Width - style.RightMargin)
                {
                    // Puts the last tab's right edge at Width minus RightMargin: with Width 700,
                    // RightMargin 40 and a last tab at X 840 with width 150, offsetX becomes -330.
                    offsetX = pnlTab.Width - style.RightMargin - MultiTabs[MultiTabs.Count - 1].RectRange.X - MultiTabs[MultiTabs.Count - 1].RectRange.Width;
                }
            }
            else
                offsetX = 0;//收回全部偏移量
        }

        /// <summary>
        /// 判断标签是否南下
        /// </summary>
        /// <param name="tab"></param>
        /// <param name="mousePoint"></param>
        bool JudgeTabShiftOut(KnMultiTab tab, Point mousePoint)
        {
            //南下
            if (mousePoint.Y <= -10 || mousePoint.Y > (pnlTab.Height + 10))
            {
                // Tear-off needs the cursor more than 10 px below pnlTab or at least 10 px above
                // it. The copy is sent before removal, and RemoveTab then skips OnRemoveTab. The
                // method reports a tear-off even if RemoveTab keeps the tab because CanRemove is
                // false.
                KnMultiTab copy = tab.Copy();
                SendShiftOutTab(copy);
                RemoveTab(tab, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断标签是否产生位置改变
        /// </summary>
        /// <param name="mouseDownTab"></param>
        void JudgeTabsInterChange(KnMultiTab mouseDownTab)
        {
            // Only the held tab can trigger swaps.
            if (mouseDownTab.IsMouseDown == false)
                return;
            // mb_toLeft is true when the held tab now lies right of its slot (ReactPositionX). The
            // first branch then checks tabs with higher indices, the second branch tabs with lower
            // ones.
            bool mb_toLeft = mouseDownTab.ReactPositionX < mouseDownTab.RectRange.X ? true : false;//抓取的标签是否向左移动

            // Moving right: the first movable tab to the right is swapped once the held tab's
            // right edge reaches that tab's midpoint plus 10 px. For a neighbour at X 240 with
            // width 150 (midpoint 315) and a held tab of width 150, this happens once the held
            // tab's X reaches 175.
            if (mb_toLeft == true)
            {
                foreach (var tabPair in MultiTabs)
                {
                    if (mouseDownTab.DisplayIndex >= tabPair.Value.DisplayIndex)
                        continue;
                    if (tabPair.Value.CanMove == false)
                        continue;
                    //右边标签
                    if (tabPair.Value.RectRange.X + tabPair.Value.RectRange.Width / 2 + 10 > mouseDownTab.RectRange.X + mouseDownTab.RectRange.Width)
                        continue;
                    //交换整个标签
                    TabsInterChange(mouseDownTab, tabPair.Value);
                    break;
                }
            }
            else
            {
                //判断抓取的标签是否和左边的标签冲突，右边的标签是否冲突
                foreach (var tabPair in MultiTabs)
                {
                    // Moving left: the first movable tab to the left is swapped once the held
                    // tab's left edge reaches that tab's midpoint minus 10 px. A neighbour at X 90
                    // with width 150 gives 155, so a tab from X 240 swaps when dragged to X 155 or
                    // less. The home tab is never swapped because its CanMove is false.
                    if (mouseDownTab.DisplayIndex <= tabPair.Value.DisplayIndex)
                        continue;
                    if (tabPair.Value.CanMove == false)
                        continue;
                    //左边的标签
                    if (tabPair.Value.RectRange.X + tabPair.Value.RectRange.Width / 2 - 10 < mouseDownTab.RectRange.X)
                        continue;
                    //交换整个标签
                    TabsInterChange(mouseDownTab, tabPair.Value);
                    break;
                }
            }
        }

        /// <summary>
        /// 交换两个标签
        /// </summary>
        /// <param name="mouseDownTab">被拖拽的标签</param>
        /// <param name="intechangeTab">冲突的标签</param>
        void TabsInterChange(KnMultiTab mouseDownTab, KnMultiTab intechangeTab)
        {
            // The tab objects keep their keys and slots; instead, text and control are exchanged
            // and the drag state moves over. The other tab takes the held tab's current rectangle,
            // grab offset and selection and becomes the held tab, while the held tab snaps back to
            // its ReactPositionX. Because the other tab's ReactPositionX is its own slot, later
            // swap tests measure from that slot.
            if (mouseDownTab.DisplayIndex == intechangeTab.DisplayIndex)
                return;
            string temp = mouseDownTab.Text;
            mouseDownTab.Text = intechangeTab.Text;
            intechangeTab.Text = temp;

            intechangeTab.IsMouseDown = true;
            mouseDownTab.IsMouseDown = false;
            //交换数据
            intechangeTab.RectRange = mouseDownTab.RectRange;
            intechangeTab.RectCloseBtnRange = mouseDownTab.RectCloseBtnRange;
            intechangeTab.MouseDownPointLeft = mouseDownTab.MouseDownPointLeft;
            intechangeTab.IsSelected = mouseDownTab.IsSelected;
            // MouseDown selects the tab it grabs, so the selection travels with the drag to its
            // new key.
            selectTabIndex = intechangeTab.DisplayIndex;
            //还原被拖拽的标签数据
            mouseDownTab.RectRange = new Rectangle(x: mouseDownTab.ReactPositionX, y: mouseDownTab.RectRange.Y, width: mouseDownTab.RectRange.Width, height: mouseDownTab.RectRange.Height);
            mouseDownTab.RectCloseBtnRange = GetCloseBtnRange(mouseDownTab);
            mouseDownTab.MouseDownPointLeft = 0;
            // Toggled rather than cleared; since the grabbed tab was selected, it ends up
            // unselected.
            mouseDownTab.IsSelected = !mouseDownTab.IsSelected;
            //交换控件
            var temp1 = mouseDownTab.AimControl;
            // The controls trade owners too, so each control follows its title to the new slot.
            mouseDownTab.AimControl = intechangeTab.AimControl;
            intechangeTab.AimControl = temp1;

            //swap code
            if (this.OnSwapTabs != null)
            {
                // The new holder of the drag is passed first.
                this.OnSwapTabs(intechangeTab, mouseDownTab);
            }
        }

        /// <summary>
        /// 点击新标签按钮
        /// </summary>
        void ClickAddBtn()
        {
            // Appends an empty tab with no control.
            KnMultiTab newTab = AddTab(null, DockStyle.Fill);//新建后标签位置定位在最后
            // If the new tab starts beyond the visible right edge, the strip scrolls so its right
            // edge sits at Width minus RightMargin.
            if (newTab.RectRange.X + offsetX >= pnlTab.Width - style.RightMargin)
            {
                offsetX = pnlTab.Width - style.RightMargin - newTab.RectRange.X - newTab.RectRange.Width;//偏移量默认让出最右边添加按钮位置
            }
            if (MultiTabs.ContainsKey(MultiTabs.Count - 1))
                addBtn.RectRange = GetAddBtnRange(MultiTabs[MultiTabs.Count - 1]);
            // The new tab becomes the only selected tab. Selecting it hides every other tab's
            // control, so the content area shows only its background until a control is attached
            // with AddControlAt.
            MultiTabs.ToList().ForEach(a => a.Value.IsSelected = false);
            if (MultiTabs.ContainsKey(MultiTabs.Count - 1))
            {
                MultiTabs[MultiTabs.Count - 1].IsSelected = true;
                selectTabIndex = MultiTabs.Count - 1;
                SelectTab(MultiTabs[MultiTabs.Count - 1]);
            }
            //刷新标签
            DrawTabs(pnlTab.CreateGraphics());
            // OnInnerAddTab lets the host fill the new tab.
            SendAddTab(newTab);
        }

        /// <summary>
        /// 刷新按钮的位置
        /// </summary>
        void RefreshBtnsLocation()
        {
            // The add button follows the last tab. The scroll buttons sit 5 px from the left and
            // 10 px from the right, centred vertically in the tab row.
            if (MultiTabs.Count > 0)
                addBtn.RectRange = GetAddBtnRange(MultiTabs[MultiTabs.Count - 1]);
            // Y is the pnlTab height minus TabHeight, plus half the leftover height: height 30,
            // TabHeight 26 and a button height of 12 give 4 + 7 = 11.
            leftBtn.RectRange = new Rectangle(x: 5, y: pnlTab.Height - style.TabHeight + (style.TabHeight - style.MoveBtnHeight) / 2, width: style.MoveBtnWidth, height: style.MoveBtnHeight);
            rightBtn.RectRange = new Rectangle(x: pnlTab.Width - style.MoveBtnWidth - 10, y: pnlTab.Height - style.TabHeight + (style.TabHeight - style.MoveBtnHeight) / 2, width: style.MoveBtnWidth, height: style.MoveBtnHeight);
        }

        /// <summary>
        /// 点击左右移动按钮
        /// </summary>
        /// <param name="name">控制按钮名字，left,right</param>
        void ClickMoveBtn(KnMultiTabMoveBtn moveBtn)
        {
            // There is nothing to scroll without tabs or without overflow; the next two exits also
            // stop at either end.
            if (MultiTabs.Count == 0)
                return;
            if (isOverWidth == false)//没有超出边界，不移动
                return;
            //已经到最右端
            if (moveBtn.Name == "right" && MultiTabs[0].RectRange.X + offsetX == validWidth - tabsAllWidth)
                return;
            //已经到最左端
            if (moveBtn.Name == "left" && MultiTabs[0].RectRange.X + offsetX == style.LeftMargin)
                return;

            // "left" raises offsetX, so the tabs move right and hidden tabs on the left come into
            // view; "right" lowers it.
            int moveLenth = moveBtn.Name == "left" ? style.MoveLength : -style.MoveLength;
            if (moveBtn.Name == "left")//向左移动
            {
                // The home tab's X is LeftMargin, so this clamps offsetX at 0: with MoveLength 50
                // and offsetX -30 the result is 0, not 20.
                if (MultiTabs[0].RectRange.X + offsetX + moveLenth > style.LeftMargin)//即将左边值越界
                {
                    offsetX = 0;
                }
                else
                {
                    offsetX = offsetX + moveLenth;
                }
            }
            else
            {
                // Clamped so the last tab's right edge never moves left of Width minus
                // RightMargin, the same limit JudgeTabsOverWidth uses.
                if (MultiTabs[MultiTabs.Count - 1].RectRange.X + MultiTabs[MultiTabs.Count - 1].RectRange.Width + offsetX + moveLenth < pnlTab.Width - style.RightMargin)//即将右边值越界
                {
                    offsetX = pnlTab.Width - style.RightMargin - MultiTabs[MultiTabs.Count - 1].RectRange.X - MultiTabs[MultiTabs.Count - 1].RectRange.Width;
                }
                else
                {
                    offsetX = offsetX + moveLenth;
                }
            }
            this.DrawTabs(pnlTab.CreateGraphics());
        }

        /// <summary>
        /// 编辑一个标签
        /// </summary>
        /// <param name="tab"></param>
        void EditTab(KnMultiTab tab)
        {
            // The home tab cannot be renamed.
            if (tab.DisplayIndex == 0)
                return;
            // The 22 px rename box sits inside the text margins and is centred vertically: a tab
            // height of 26 gives an offset of (26 - 22 + 2) / 2 = 3.
            Point pt = new Point(tab.RectRange.X + offsetX + style.TextMargin, tab.RectRange.Y + (tab.RectRange.Height - 22 + 2) / 2);
            // DisplayIndex travels with the box and comes back in OnEditTabTitle to find the tab.
            editText.ShowDown(tab.DisplayIndex, pnlTab, pt, tab.RectRange.Width - 2 * style.TextMargin, 22, tab.Text, style.TextFont);
            if (this.OnEnterEditMode != null)
                this.OnEnterEditMode(this, EventArgs.Empty);
        }
        #endregion

        #region Sub method

        /// <summary>
        /// A square of side CloseBtnSlide, placed CloseBtnRightMargin in from the tab's right edge
        /// and centred in the tab row. A tab at X 90 with width 150, margin 8 and side 14 gives X
        /// 218; pnlTab height 30 and TabHeight 26 give Y 4 + 6 = 10.
        /// </summary>
        Rectangle GetCloseBtnRange(KnMultiTab tab)
        {
            return new Rectangle()
            {
                X = tab.RectRange.X + tab.RectRange.Width - style.CloseBtnRightMargin - style.CloseBtnSlide,
                Y = pnlTab.Height - style.TabHeight + (int)((style.TabHeight - style.CloseBtnSlide) / 2.0f),
                Width = style.CloseBtnSlide,
                Height = style.CloseBtnSlide
            };
        }

        /// <summary>
        /// Places the add button Margin past the last tab, in unscrolled coordinates, and clamps it
        /// into the right margin once it would pass Width minus RightMargin: Width 700, RightMargin
        /// 40 and Margin 5 clamp it to X 665. It is centred vertically in the whole panel, one
        /// pixel lower.
        /// </summary>
        Rectangle GetAddBtnRange(KnMultiTab lastTab)
        {
            Rectangle rect = new Rectangle();
            rect.X = lastTab.RectRange.X + lastTab.RectRange.Width + style.Margin;
            rect.X = rect.X > pnlTab.Width - style.RightMargin ? pnlTab.Width - style.RightMargin + style.Margin : rect.X;
            rect.Y = (pnlTab.Height - style.AddBtnHeight) / 2 + 1;
            rect.Width = style.AddBtnWidth;
            rect.Height = style.AddBtnHeight;
            return rect;
        }

        /// <summary>
        /// Each Send method raises its event only when a handler is attached.
        /// </summary>
        void SendSelectTab(KnMultiTab tab)
        {
            if (this.OnSelectTab == null)
                return;
            this.OnSelectTab(tab);
        }

        /// <summary>
        /// 标签拖拽出控件
        /// </summary>
        void SendShiftOutTab(KnMultiTab tab)
        {
            if (this.OnShiftOutTab == null)
                return;
            this.OnShiftOutTab(tab);
        }

        /// <summary>
        /// 添加一个选项卡
        /// </summary>
        /// <param name="knTab"></param>
        void SendAddTab(KnMultiTab tab)
        {
            if (this.OnInnerAddTab == null)
                return;
            this.OnInnerAddTab(tab);
        }
        /// <summary>
        /// 编辑标签名
        /// </summary>
        void SendEditTabName(KnMultiTab tab)
        {
            if (this.OnEditTabName == null)
                return;
            this.OnEditTabName(tab);
        }
        #endregion
    }

}
