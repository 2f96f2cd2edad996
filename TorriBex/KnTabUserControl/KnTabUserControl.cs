/*
 * A user control that draws its own tab strip. Tab headers sit on the left of the top panel,
 * pnlTab, and function items (buttons or check boxes) are stacked from the right edge. Each tab's
 * target control is docked inside pnlShow and is visible only while its tab is selected. Callers
 * build items with NewTabButton and NewFuncControl, then register them by name with AddTabButton
 * and AddFuncControl. Tab rectangles are fixed at creation from the current style and strip
 * height, while function rectangles are recomputed on every DrawTabs. Mouse handlers hit-test the
 * stored rectangles to set hover, toggle check boxes, select tabs and raise the three events,
 * redrawing single items straight onto the panel.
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

namespace TorriBex.KnTabUserControl
{
    /// <summary>
    /// 自定义标签页控件
    /// </summary>
    public class KnTabUserControl : UserControl
    {
        /// <summary>
        /// pnlMain fills the body and holds pnlShow, which receives the tab targets; pnlTab is the
        /// hand-drawn strip docked at the top.
        /// </summary>
        private Panel pnlMain;
        private Panel pnlTab;
        private Panel pnlShow;
        private IContainer components = null;

        /// <summary>
        /// Raised from SelectTab with the name of each tab that has just become selected.
        /// </summary>
        public event ChangeSelectTab OnChangeSelectTab;
        /// <summary>
        /// Raised when a click lands inside a visible button's rectangle, with the button's name
        /// and target object.
        /// </summary>
        public event FuncControlClick OnFuncControlClick;
        /// <summary>
        /// Raised after a click has toggled a visible check box, with the new checked state.
        /// </summary>
        public event FuncControlCheckChange OnFuncControlCheckChange;

        /// <summary>
        /// 标签页，功能按钮的样式
        /// </summary>
        KnTabUserControlStyle tabStyle = new KnTabUserControlStyle();
        /// <summary>
        /// 标签按钮列表
        /// </summary>
        Dictionary<string, TabButton> TabButtons = new Dictionary<string, TabButton>();
        /// <summary>
        /// 功能按钮列表
        /// </summary>
        Dictionary<string, FuncControl> FuncControls = new Dictionary<string, FuncControl>();
        public KnTabUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        private void KnTabUserControl_Load(object sender, EventArgs e)
        {
            // Handlers are attached in Load, so painting and hit-testing of the panels only work
            // once the control has loaded; before that, drawing happens only through explicit
            // calls.
            pnlMain.Paint += pnlMain_Paint;
            pnlTab.MouseClick += pnlTab_MouseClick;
            pnlTab.MouseMove += pnlTab_MouseMove;
            pnlTab.Paint += pnlTab_Paint;
            pnlTab.MouseLeave += pnlTab_MouseLeave;
            // On resize, both areas are redrawn at once through CreateGraphics instead of waiting
            // for a Paint.
            SizeChanged +=KnTabUserControl_SizeChanged;
        }

        #region 基本功能

        #region 一般地方
        /// <summary>
        /// 设置标签页的格式
        /// </summary>
        /// <param name="style"></param>
        public void SetTabStyle(KnTabUserControlStyle style)
        {
            tabStyle = style;

            // Only the strip height changes here; tabs that already exist keep the rectangles
            // computed in NewTabButton.
            SetTabHeight(style.TabHeight);

            DrawTabs(pnlTab.CreateGraphics());
            DrawMain(pnlMain.CreateGraphics());
        }

        /// <summary>
        ///设置标签页高度
        /// </summary>
        /// <param name="height"></param>
        public void SetTabHeight(int height)
        {
            tabStyle.TabHeight = height;
            // The strip is TabHeight plus TabMargin tall, and tabs are placed at pnlTab.Height -
            // TabHeight, so the margin becomes the gap above them. For example, 22 + 3 gives a
            // 25-pixel strip with tabs starting at Y 3.
            pnlTab.Height = height + tabStyle.TabMargin;
        }

        /// <summary>
        /// 设置标签颜色
        /// </summary>
        /// <param name="normalColor"></param>
        /// <param name="selectColor"></param>
        public void SetTabColor(Color normalColor, Color selectColor)
        {
            // Nothing is redrawn here; the colours take effect the next time the tabs are drawn.
            tabStyle.TabBackColor = normalColor;
            tabStyle.TabSelectBackColor = selectColor;
        }

        /// <summary>
        /// 设置功能区可视状态
        /// </summary>
        /// <param name="name">功能区名称</param>
        /// <param name="visible">可视</param>
        public void SetFuncVisible(string name, bool visible)
        {
            if (!FuncControls.ContainsKey(name))return;
            // IsFuncVisible is the caller's switch. IsVisible is the effective state, recomputed
            // from it and the owner tab's selection in SelectTab and DrawTabs. Nothing is redrawn
            // here.
            FuncControls[name].IsFuncVisible = visible;
            FuncControls[name].IsVisible = visible;
        }

        /// <summary>
        /// 设置选中的标签页
        /// </summary>
        /// <param name="name"></param>
        public void SetSelectTab(string name)
        {
            // An unknown name is ignored.
            if (!TabButtons.ContainsKey(name)) return;
            SelectTab(TabButtons[name]);
        }
        #endregion

        #region 事件绑定
        private void pnlTab_MouseMove(object sender, MouseEventArgs e)
        {
            // Each visible item is hit-tested, and only items whose hover state changed are
            // redrawn.
            bool isIn=false;
            #region 功能按钮
            foreach (var funcControl1 in FuncControls.ToArray())
            {
                if (!funcControl1.Value.IsVisible)
                {
                    continue;
                }

                // A check box reacts only to its tick square, ControlCheckRectangle, not to its
                // text.
                if (funcControl1.Value.ControlType == ControlType.Button)
                    isIn = funcControl1.Value.ControlRectangle.Contains(e.Location);
                else if (funcControl1.Value.ControlType == ControlType.CheckBox)
                    isIn = funcControl1.Value.ControlCheckRectangle.Contains(e.Location);
                else
                {
                    continue;
                }

                if (funcControl1.Value.IsMouseIn == isIn)
                {
                    continue;
                }
                funcControl1.Value.IsMouseIn = isIn;
                InvokeDrawControl(pnlTab.CreateGraphics(), funcControl1.Value);
            }
            // The hand cursor shows over any hovered function item or any tab header; elsewhere
            // the default cursor is restored.
            if (FuncControls.ToArray().Where(a => a.Value.IsMouseIn).Count() != 0)
            {
                Cursor = Cursors.Hand;
            }
            else if (TabButtons.ToArray().Where(a => a.Value.TabRectangle.Contains(e.Location)).Count() != 0)
            {
                Cursor = Cursors.Hand;
            }
            else Cursor = Cursors.Default;
            #endregion
        }

        private void pnlTab_MouseClick(object sender, MouseEventArgs e)
        {
            #region 标签按钮
            // Every tab whose rectangle contains the click is selected. Tabs are laid out side by
            // side, so normally only one matches.
            foreach (var tabButton in TabButtons)
            {
                if (!tabButton.Value.TabRectangle.Contains(e.Location))
                {
                    continue;
                }

                SelectTab(tabButton.Value);
            }
            #endregion
            #region 功能按钮
            foreach (var funcControl1 in FuncControls)
            {
                if (!funcControl1.Value.IsVisible)
                {
                    continue;
                }

                if (funcControl1.Value.ControlType == ControlType.Button)
                {
                    if (!funcControl1.Value.ControlRectangle.Contains(e.Location))
                    {
                        continue;
                    }

                    if (OnFuncControlClick != null)
                        OnFuncControlClick.Invoke(funcControl1.Value.ControlName, funcControl1.Value.ControlAimControl);
                }
                else
                {
                    if (!funcControl1.Value.ControlCheckRectangle.Contains(e.Location))
                    {
                        continue;
                    }

                    // The order is toggle, redraw, then raise the event, so handlers see the new
                    // state already drawn.
                    funcControl1.Value.IsChecked = !funcControl1.Value.IsChecked;
                    InvokeDrawControl(pnlTab.CreateGraphics(), funcControl1.Value);

                    if (OnFuncControlCheckChange != null)
                        OnFuncControlCheckChange.Invoke(funcControl1.Value.ControlName, funcControl1.Value.ControlAimControl,
                                                        funcControl1.Value.IsChecked);
                }
            }
            #endregion
        }

        private void pnlTab_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            // Only buttons lose hover here; a check box keeps the IsMouseIn value last set by
            // MouseMove.
            FuncControls.ToList().ForEach(a =>
                                              {
                                                  if (!a.Value.IsVisible)
                                                      return;
                                                  if (a.Value.ControlType != ControlType.Button)
                                                      return;
                                                  if (!a.Value.IsMouseIn)
                                                      return;
                                                  a.Value.IsMouseIn = false;
                                                  InvokeDrawControl(pnlTab.CreateGraphics(), a.Value);
                                              });
        }
        #endregion

        #region 标签页功能

        /// <summary>
        /// 设置选中的标签
        /// </summary>
        /// <param name="tab"></param>
        private void SelectTab(TabButton tab)
        {
            // Only tabs whose selection actually changes are redrawn, have their target shown or
            // hidden, and raise the event. Selecting the tab that is already selected raises
            // nothing, but the function area is still refreshed below.
            foreach (var tabButton in TabButtons)
            {
                if (tabButton.Value.IsSelect == (tab.TabName == tabButton.Key)) continue;
                tabButton.Value.IsSelect = tab.TabName == tabButton.Key;
                
                DrawTab(pnlTab.CreateGraphics(),tabButton.Value);
                if (tabButton.Value.TabAimControl != null)
                {
                    // The target is cast to Control, so a non-null target of another type throws
                    // here.
                    var a = (Control)tabButton.Value.TabAimControl;
                    a.Visible = tabButton.Value.IsSelect;
                }
                if (!tabButton.Value.IsSelect)
                {
                    continue;
                }
                if (OnChangeSelectTab == null)
                {
                    continue;
                }

                // The event fires while the loop is still running, so tabs later in the
                // enumeration may not have been updated yet.
                OnChangeSelectTab.Invoke(tabButton.Value.TabName);
            }

            //更新功能区
            RefreshFuncArea(pnlTab.CreateGraphics());
            //更新功能按钮
            foreach (var funcControl1 in FuncControls)
            {
                bool b = false;
                // A function control is shown only while its owner tab is selected. A target whose
                // ToString is "All" is always shown. Either way a control hidden through
                // IsFuncVisible stays hidden. Owner must be non-null, otherwise this throws.
                if (funcControl1.Value.Owner.TabName != null && TabButtons.ContainsKey(funcControl1.Value.Owner.TabName))
                {
                    b = TabButtons[funcControl1.Value.Owner.TabName].IsSelect;
                }
                funcControl1.Value.IsVisible = funcControl1.Value.IsFuncVisible && (funcControl1.Value.ControlAimControl.ToString() == "All" ? true : b);
                // DrawControl skips hidden items; their old pixels were already wiped by the
                // RefreshFuncArea call above.
                InvokeDrawControl(pnlTab.CreateGraphics(), funcControl1.Value);
            }
        }

        /// <summary>
        /// 创建新的标签页
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="text">显示的文本</param>
        /// <param name="aimControl">指向的控件</param>
        /// <param name="isSelect">默认选中</param>
        /// <returns></returns>
        public TabButton NewTabButton(string name, string text, object aimControl, bool isSelect)
        {
            // The tab width is the measured text width, rounded up, plus TextMargin on each side.
            // For example, text 40.3 wide with a margin of 8 gives TabTextWidth 41 and a tab 57
            // wide.
            SizeF sizeF = KnFontHelper.CalculateTextSize(pnlTab.CreateGraphics(), text, tabStyle.TabTextFont);

            TabButton temp = new TabButton();
            temp.TabName = name;
            temp.TabText = text;
            temp.TabTextWidth = (int)Math.Ceiling(sizeF.Width);
            // The first tab starts one pixel left of pnlShow, lining up with the body border that
            // DrawMain draws at pnlShow.X - 1.
            if (TabButtons.Count == 0)
            {
                temp.TabRectangle = new Rectangle(pnlShow.Location.X - 1, (pnlTab.Height) - tabStyle.TabHeight,
                                                  temp.TabTextWidth + 2 * tabStyle.TextMargin, tabStyle.TabHeight);
            }
            else
            {
                // Later tabs start TabMargin to the right of the rightmost registered tab, so only
                // tabs already added through AddTabButton affect the position.
                temp.TabRectangle = new Rectangle(TabButtons.Max(a => a.Value.TabRectangle.X + a.Value.TabRectangle.Width) + tabStyle.TabMargin, (pnlTab.Height) - tabStyle.TabHeight,
                                                  temp.TabTextWidth + 2 * tabStyle.TextMargin, tabStyle.TabHeight);
            }
            temp.TabAimControl = aimControl;
            // isSelect is only stored: it does not deselect other tabs or raise OnChangeSelectTab,
            // as SetSelectTab does.
            temp.IsSelect = isSelect;
            return temp;
        }

        /// <summary>
        /// 添加标签页到窗体
        /// </summary>
        /// <param name="tab"></param>
        public void AddTabButton(TabButton tab)
        {
            // A duplicate name is ignored, and the first tab registered with it is kept.
            if (TabButtons.ContainsKey(tab.TabName)) return;
            TabButtons.Add(tab.TabName,tab);

            if (tab.TabAimControl == null) return;
            Control control = (Control)tab.TabAimControl;
            // Adding the control to pnlShow.Controls afterwards makes pnlShow its parent.
            control.Parent = this;
            control.Visible = tab.IsSelect;
            control.Dock = DockStyle.Fill;
            pnlShow.Controls.Add(control);
        }

        /// <summary>
        /// 创建功能按钮
        /// </summary>
        /// <param name="name">名称，未知冲突</param>
        /// <param name="text">显示文字</param>
        /// <param name="aimControl">指向的控件名称</param>
        /// <param name="type">按钮类型</param>
        /// <param name="isChecked">是否选中(checkbox有效)</param>
        /// <returns></returns>
        public FuncControl NewFuncControl(string name, string text, ControlType type, object aimControl, bool isChecked)
        {
            FuncControl temp = new FuncControl();
            int controlwidth = type == ControlType.Button ? tabStyle.FuncButtonWidth : tabStyle.FuncCheckWidth;
            temp.ControlName = name;
            temp.ControlText = text;
            temp.ControlType = type;
            temp.ControlAimControl = aimControl;

            // Items whose target is the same object reference, or whose target's ToString is
            // "All", form one stack growing leftward. The new item's right margin is the largest
            // margin in that stack plus its own width and FuncButtonMargin. For example, widths of
            // 60 and a margin of 5 give 65, 130 and 195.
            List<KeyValuePair<string, FuncControl>> funcControls = FuncControls.ToArray().Where(a => a.Value.ControlAimControl == aimControl || a.Value.ControlAimControl.ToString() == "All").ToList();
            if (funcControls.Count == 0)
            {
                temp.ControlRightMargin = controlwidth + tabStyle.FuncButtonMargin;
            }
            else temp.ControlRightMargin = (funcControls.Max(b => b.Value.ControlRightMargin)) + controlwidth + tabStyle.FuncButtonMargin;

            // The item is centred vertically in the strip, TabHeight + TabMargin tall. For
            // example, (22 + 3 - 19) / 2 gives Y 3.
            temp.ControlRectangle = new Rectangle(Width - temp.ControlRightMargin,
                                                                 (tabStyle.TabHeight + tabStyle.TabMargin -
                                                                  tabStyle.FuncButtonHeight) / 2,
                                                                 controlwidth, tabStyle.FuncButtonHeight);
            temp.IsChecked = isChecked;
            temp.IsMouseIn = false;
            temp.ControlFont = tabStyle.TabTextFont;
            if (type == ControlType.CheckBox)
            {
                // The tick square sits at the item's top-left corner and is what mouse handling
                // hit-tests.
                temp.ControlCheckRectangle = new Rectangle(temp.ControlRectangle.X, temp.ControlRectangle.Y,
                                                           tabStyle.FuncCheckBoxTickBoxWidth,
                                                           tabStyle.FuncCheckBoxTickBoxWidth);
            }
            return temp;
        }

        /// <summary>
        /// 添加功能按钮到窗体
        /// </summary>
        /// <param name="control"></param>
        public void AddFuncControl(FuncControl control)
        {
            if (FuncControls.ContainsKey(control.ControlName)) return;

            // Owner is linked only from tabs already registered whose target is the same object
            // reference, with the last match winning, so a tab must be added before its function
            // items.
            foreach(var a in TabButtons.Values)
            {
                if (a.TabAimControl == control.ControlAimControl)
                {
                    control.Owner = a;
                }
            }
            FuncControls.Add(control.ControlName, control);
        }
        #endregion

        #endregion

        #region 绘制方法

        private void pnlTab_Paint(object sender, PaintEventArgs e)
        {
            DrawTabs(e.Graphics);
        }

        private void KnTabUserControl_SizeChanged(object sender, EventArgs e)
        {
            DrawTabs(pnlTab.CreateGraphics());
            DrawMain(pnlMain.CreateGraphics());
        }

        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
            DrawMain(e.Graphics);
        }

        /// <summary>
        /// 绘制标签区
        /// </summary>
        /// <param name="graphics"></param>
        public void DrawTabs(Graphics graphics)
        {
            // Drawing stops when there is no area, because a Bitmap cannot be created with a zero
            // size.
            if (Width == 0 || pnlTab.Height == 0) return;
            pnlTab.BackColor = tabStyle.TabPanelBackColor;
            pnlMain.BackColor = tabStyle.TabPanelBackColor;
            pnlShow.BackColor = tabStyle.TabPanelBackColor;
            // The strip is drawn off-screen into a bitmap and then blitted in one step, which
            // avoids flicker. The bitmap and its Graphics are disposed after the blit.
            Bitmap bmp = new Bitmap(Width, pnlTab.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(tabStyle.TabPanelBackColor);
            // The baseline runs along the strip's bottom row across pnlShow; unselected tabs
            // redraw their own bottom line over it.
            g.DrawLine(new Pen(tabStyle.TabBorderColor), pnlShow.Location.X, pnlTab.Height - 1, pnlShow.Location.X + pnlShow.Width, pnlTab.Height - 1);
            {
                foreach (var tabButton in TabButtons)
                {
                    InvokeDrawButton(g, tabButton.Value);
                }
                //绘制多余区
                RefreshFuncArea(g);
                //绘制功能按钮
                foreach (var funcControl1 in FuncControls)
                {
                    bool b = false;
                    if (funcControl1.Value.Owner.TabName != null && TabButtons.ContainsKey(funcControl1.Value.Owner.TabName))
                    {
                        b = TabButtons[funcControl1.Value.Owner.TabName].IsSelect;
                    }
                    funcControl1.Value.IsVisible = funcControl1.Value.IsFuncVisible && (funcControl1.Value.ControlAimControl.ToString() == "All" ? true : b);

                    // Rectangles are rebuilt from the current Width on every draw, so items stay
                    // right-aligned after a resize. Here the width is FuncButtonWidth for both
                    // item types.
                    funcControl1.Value.ControlRectangle = new Rectangle(Width - funcControl1.Value.ControlRightMargin,
                                                                 (tabStyle.TabHeight + tabStyle.TabMargin - tabStyle.FuncButtonHeight) / 2,
                                                                 tabStyle.FuncButtonWidth, tabStyle.FuncButtonHeight);
                    if (funcControl1.Value.ControlType == ControlType.CheckBox)
                        funcControl1.Value.ControlCheckRectangle = new Rectangle(funcControl1.Value.ControlRectangle.X, funcControl1.Value.ControlRectangle.Y,
                                                                                 tabStyle.FuncCheckBoxTickBoxWidth, tabStyle.FuncCheckBoxTickBoxWidth);
                    InvokeDrawControl(g, funcControl1.Value);
                }
            }
            graphics.DrawImage(bmp, 0, 0);
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// 绘制窗体区
        /// </summary>
        /// <param name="graphics"></param>
        public void DrawMain(Graphics graphics)
        {
            // The check uses pnlShow's height, while the bitmap takes pnlMain's size.
            if (Width == 0 || pnlShow.Height == 0) return;
            Bitmap bmp = new Bitmap(pnlMain.Width, pnlMain.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(tabStyle.TabPanelBackColor);
            // The rectangle encloses pnlShow from one pixel to its left and extends to the bottom
            // of pnlMain's bitmap, framing the page area under the strip.
            g.DrawRectangle(new Pen(tabStyle.TabBorderColor), pnlShow.Location.X - 1, pnlShow.Location.Y, pnlShow.Width + 2, pnlShow.Height + 1);
            graphics.DrawImage(bmp, 0, 0);
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// 重刷功能区
        /// </summary>
        public void RefreshFuncArea(Graphics g)
        {
            if (TabButtons.ToArray().Count() == 0) return;
            // The rightmost tab edge bounds the area that belongs to function items.
            var maxX = TabButtons.ToArray().Max(a => a.Value.TabRectangle.X + a.Value.TabRectangle.Width);
            // Everything right of the last tab is cleared and then the baseline is restored, so
            // hidden or moved function items leave no trace.
            g.FillRectangle(new SolidBrush(tabStyle.TabPanelBackColor), maxX + 1, 0, Width, pnlTab.Height);
            g.DrawLine(new Pen(tabStyle.TabBorderColor), maxX, pnlTab.Height - 1, pnlShow.Location.X + pnlShow.Width, pnlTab.Height - 1);
        }

        /// <summary>
        /// 绘制标签按钮
        /// </summary>
        /// <param name="g"></param>
        /// <param name="button"></param>
        private void InvokeDrawButton(Graphics g, TabButton button)
        {
            // Called from another thread, the drawing is marshalled to the UI thread with Invoke,
            // which blocks until it finishes.
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    DrawTab(g, button);
                }));
            }
            else
            {
                DrawTab(g, button);
            }
        }

        /// <summary>
        /// 绘制标签
        /// </summary>
        /// <param name="g"></param>
        /// <param name="tab"></param>
        public void DrawTab(Graphics g, TabButton tab)
        {
            SizeF sizeF = KnFontHelper.CalculateTextSize(g, tab.TabText, tabStyle.TabTextFont);
            // A selected tab gets no bottom line, so it opens into the body below; an unselected
            // tab is closed by a line on its bottom row.
            if (tab.IsSelect)
            {
                g.FillPolygon(new SolidBrush(tabStyle.TabSelectBackColor), GetTabRange(tab.TabRectangle));
                // The text starts TextMargin in from the left and is centred vertically, then
                // shifted down one pixel.
                g.DrawString(tab.TabText, tabStyle.TabTextFont, new SolidBrush(tabStyle.TabSelectForeColor), tab.TabRectangle.X + tabStyle.TextMargin, tab.TabRectangle.Y + (tab.TabRectangle.Height - sizeF.Height) / 2 + 1);
                g.DrawLines(new Pen(tabStyle.TabBorderColor), GetTabRange(tab.TabRectangle));
            }
            else
            {
                g.FillPolygon(new SolidBrush(tabStyle.TabBackColor), GetTabRange(tab.TabRectangle));
                g.DrawString(tab.TabText, tabStyle.TabTextFont, new SolidBrush(tabStyle.TabForeColor), tab.TabRectangle.X + tabStyle.TextMargin, tab.TabRectangle.Y + (tab.TabRectangle.Height - sizeF.Height) / 2 + 1);
                g.DrawLines(new Pen(tabStyle.TabBorderColor), GetTabRange(tab.TabRectangle));
                g.DrawLine(new Pen(tabStyle.TabBorderColor), tab.TabRectangle.X, tab.TabRectangle.Y + tab.TabRectangle.Height - 1, tab.TabRectangle.X + tab.TabRectangle.Width,
                           tab.TabRectangle.Y + tab.TabRectangle.Height - 1);
            }
        }

        /// <summary>
        /// 绘制功能按钮
        /// </summary>
        /// <param name="g"></param>
        /// <param name="control"></param>
        private void InvokeDrawControl(Graphics g, FuncControl control)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() =>
                {
                    DrawControl(g, control);
                }));
            }
            else
            {
                DrawControl(g, control);
            }
        }

        /// <summary>
        /// 绘制功能区按钮
        /// </summary>
        /// <param name="g"></param>
        /// <param name="control"></param>
        private void DrawControl(Graphics g, FuncControl control)
        {
            // Hidden items draw nothing, so the caller must clear their old pixels first.
            if (!control.IsVisible) return;

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            switch (control.ControlType)
            {
                case ControlType.Button:
                    PointF[] pointF = KNDrawLibrary.GetRoundedRectangle(control.ControlRectangle, 2.0f);
                    // Hover switches both the fill colour and the text colour of a button.
                    g.FillPolygon(new SolidBrush(control.IsMouseIn ? tabStyle.FuncButtonSelecBackColor : tabStyle.FuncButtonBackColor), pointF);
                    g.DrawLines(new Pen(tabStyle.FuncButtonBorderColor), pointF);
                    SizeF sizeF = KnFontHelper.CalculateTextSize(g, control.ControlText, control.ControlFont);
                    g.DrawString(control.ControlText, control.ControlFont, new SolidBrush(control.IsMouseIn ? tabStyle.FuncButtonSelecForeColor : tabStyle.FuncButtonForeColor),
                                 control.ControlRectangle.X + (control.ControlRectangle.Width - sizeF.Width) / 2,
                                 control.ControlRectangle.Y + (control.ControlRectangle.Height + 4 - sizeF.Height) / 2);
                    break;
                case ControlType.CheckBox:
                    g.FillRectangle(new SolidBrush(tabStyle.FuncCheckBoxBackColor), control.ControlRectangle);
                    // The tick box is centred on the full strip height rather than on
                    // ControlRectangle.Y. For example, a 25-pixel strip and a 13-pixel box give Y
                    // 6.
                    g.DrawRectangle(new Pen(tabStyle.FuncCheckBoxForeColor), control.ControlRectangle.X, (pnlTab.Height - tabStyle.FuncCheckBoxTickBoxWidth) / 2
                                    , tabStyle.FuncCheckBoxTickBoxWidth, tabStyle.FuncCheckBoxTickBoxWidth);
                    if (control.IsChecked)
                    {
                        // The tick is two 2-pixel lines meeting at the box's horizontal middle, 3
                        // pixels below the strip's centre line.
                        g.DrawLine(new Pen(tabStyle.FuncCheckBoxTickColor, 2.0f),
                                    control.ControlRectangle.X + 2, pnlTab.Height / 2,
                                    control.ControlRectangle.X + tabStyle.FuncCheckBoxTickBoxWidth / 2, pnlTab.Height / 2 + 3);
                        g.DrawLine(new Pen(tabStyle.FuncCheckBoxTickColor, 2.0f),
                                    control.ControlRectangle.X + tabStyle.FuncCheckBoxTickBoxWidth - 2, pnlTab.Height / 2 - 3,
                                    control.ControlRectangle.X + tabStyle.FuncCheckBoxTickBoxWidth / 2, pnlTab.Height / 2 + 3);
                    }

                    SizeF sizeF2 = KnFontHelper.CalculateTextSize(g, control.ControlText, control.ControlFont);
                    // The text starts 5 pixels right of the tick box.
                    g.DrawString(control.ControlText, control.ControlFont,
                                 new SolidBrush(tabStyle.FuncCheckBoxForeColor),
                                 control.ControlRectangle.X + tabStyle.FuncCheckBoxTickBoxWidth + 5,
                                 control.ControlRectangle.Y + (control.ControlRectangle.Height + 4 - sizeF2.Height) / 2);
                    break;
            }
        }

        #endregion

        #region 绘制辅助函数
        /// <summary>
        /// The outline starts at bottom-left and ends at bottom-right with the top corners cut by 3
        /// pixels, so DrawLines leaves the bottom edge open while FillPolygon still fills the whole
        /// shape.
        /// </summary>
        private Point[] GetTabRange(Rectangle rectangle)
        {
            Point leftBottom = new Point(rectangle.X, rectangle.Y + rectangle.Height);
            Point rightBottom = new Point(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height);
            Point p1 = new Point(rectangle.X, rectangle.Y + 3);
            Point p2 = new Point(rectangle.X + 3, rectangle.Y);
            Point p3 = new Point(rectangle.X + rectangle.Width - 3, rectangle.Y);
            Point p4 = new Point(rectangle.X + rectangle.Width, rectangle.Y + 3);
            return new Point[] { leftBottom, p1, p2, p3, p4, rightBottom };
        }
        #endregion


        #region 事件
        /// <summary> 委托函数 改变选择的TAB </summary> 
        public delegate void ChangeSelectTab(string selectTabName);

        /// <summary>委托函数 功能区按钮被单击事件 </summary> 
        public delegate void FuncControlClick(string senderName, object sender);

        /// <summary> 委托函数 功能区CHECKBOX状态变化 </summary> 
        public delegate void FuncControlCheckChange(string senderName, object sender, bool controlChecked);
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlTab is added last, so its Top dock is laid out first and pnlMain fills the rest.
        /// pnlShow is anchored on all sides with a 4-pixel left inset that the tab and border
        /// positions depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlShow = new System.Windows.Forms.Panel();
            this.pnlTab = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 25);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(595, 332);
            this.pnlMain.TabIndex = 0;
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlShow.Location = new System.Drawing.Point(4, 0);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(586, 327);
            this.pnlShow.TabIndex = 0;
            // 
            // pnlTab
            // 
            this.pnlTab.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTab.Location = new System.Drawing.Point(0, 0);
            this.pnlTab.Name = "pnlTab";
            this.pnlTab.Size = new System.Drawing.Size(595, 25);
            this.pnlTab.TabIndex = 1;
            // 
            // KnTabUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlTab);
            this.Name = "KnTabUserControl";
            this.Size = new System.Drawing.Size(595, 357);
            this.Load += new System.EventHandler(this.KnTabUserControl_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
