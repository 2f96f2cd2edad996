/*
 * A plugin user control that draws a vertical strip of tab buttons on pnlTab, swaps which page
 * control is visible in pnlMain, and coordinates the other views by sending adapter messages.
 * Initialize registers a KnTabAdapter and subscribes its events. The Load handler then builds the
 * buttons, starts the adapter, records "Market" as the active tab and paints the strip. A click on
 * a button updates the selection, calls ShiftShowControl to show that tab's page and record the
 * active tab, then calls SendMessageToAdapter to pass an instrument to the chart, tick map and
 * grid views. TabBtns, tabStyle and selectTabName are shared by the event handlers and the drawing
 * code; a full repaint goes through an off-screen bitmap, while a selection change redraws only
 * the affected buttons directly on the panel.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.UI;
using KNMultiTab;
using KNPlugin;
using TorriBex.KnMessageBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace KNTabControl
{
    public partial class KnTabControl : UserControl, KnIPlugin
    {
        /// <summary>
        /// Keyed by button name ("Optional", "Market", "Tick", "Candlestick"). Each button's Tag
        /// holds the page control attached by adapter_OnAppendControl, or an empty string until one
        /// arrives. Dictionary.Add throws on a duplicate key, so IniBtnDictionary clears the
        /// dictionary before rebuilding it.
        /// </summary>
        Dictionary<string, KnTabBtn> TabBtns = new Dictionary<string, KnTabBtn>();
        /// <summary>
        /// Read by GetResources to look up each button's caption by its button name.
        /// </summary>
        ComponentResourceManager resources = new ComponentResourceManager(typeof(KnTabControl));
        /// <summary>
        /// Registered with KnAdapters in Initialize. Its events drive the adapter_* handlers, and
        /// it stores the active tab and the last active grid tab that the switching logic reads
        /// back.
        /// </summary>
        KnTabAdapter adapter = new KnTabAdapter();
        /// <summary>
        /// Drawn at the bottom of the strip. Its Rect is set on load and on every resize to a 23x23
        /// square at LeftMargin, 27 px above the panel's bottom edge.
        /// </summary>
        KnOperButton zoomButton = new KnOperButton();
        /// <summary>
        /// Filled by ResetZoomImage. The names cross over: zoomout is loaded from the "mzoomin" key
        /// and zoomin from the "mzoomout" key. The _m variants are assigned to the button's SImage.
        /// </summary>
        Image zoomin = null;
        Image zoomin_m = null;
        Image zoomout = null;
        Image zoomout_m = null;

        /// <summary>
        /// Replaced as a whole by adapter_OnSetTabStyle. It supplies the margins, widths, fonts and
        /// colours used by layout and drawing.
        /// </summary>
        KnTabStyle tabStyle = new KnTabStyle();

        /// <summary>
        /// The tab last passed to ShiftShowControl. DrawOperHandle draws the header handle only
        /// when this is "Market" or "Optional"; while it is empty, the header area is cleared
        /// instead.
        /// </summary>
        string selectTabName = "";

        public KnTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the strip width from a fresh default style, registers the adapter with KnAdapters,
        /// and subscribes each adapter event to its handler here. The Load handler later calls
        /// Start on this same adapter.
        /// </summary>
        public void Initialize()
        {
            tabStyle = new KnTabStyle();
            pnlTab.Width = tabStyle.TabWidth;
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetTabStyle += new KnTabAdapter.SetTabStyle(adapter_OnSetTabStyle);
            adapter.OnAppendControl += new KnTabAdapter.AppendControl(adapter_OnAppendControl);
            adapter.OnSetTabSelected += new KnTabAdapter.SetTabSelected(adapter_OnSetTabSelected);
            adapter.OnSetBackTabSelected += new KnTabAdapter.SetBackTabSelected(adapter_OnSetBackTabSelected);
            adapter.OnSetAllTabSelected += new KnTabAdapter.SetAllTabSelected(adapter_OnSetAllTabSelected);
            adapter.OnSetHandicapVisible += new KnTabAdapter.SetHandicapVisible(adapter_OnSetHandicapVisible);
            adapter.OnSetTradeVisible += new KnTabAdapter.SetTradeVisible(adapter_OnSetTradeVisible);
            adapter.OnSetProductSizerVisible += new KnTabAdapter.SetProductSizerVisible(adapter_OnSetProductSizerVisible);
            adapter.OnRequestSelectedTabIndex += new KnTabAdapter.RequestSelectedTabIndex(Adapter_OnRequestSelectedTabIndex);
        }

        /// <summary>
        /// Forwards an external request to KNTabPageManager, which selects a page in the multi-tab
        /// control created for "Optional".
        /// </summary>
        void Adapter_OnRequestSelectedTabIndex(int index)
        {
            KNTabPageManager.SetSelectedTabIndex(index);
        }

        public void SetParam(params object[] param)
        {
        }

        /// <summary>
        /// Disposes the adapter whose events Initialize subscribed.
        /// </summary>
        public void UnInitialize()
        {
            adapter.Dispose();
        }

        /// <summary>
        /// 获取插件ID
        /// </summary>
        public string GetPluginID()
        {
            return Properties.Resources.pluginId;
        }

        /// <summary>
        /// 获取控件
        /// </summary>
        public object GetControl()
        {
            return this;
        }

        /// <summary>
        /// 获取插件的类型                                                                                                                                                
        /// </summary>
        /// <returns></returns>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.TabControl;
        }

        /// <summary>
        /// 初始化tab按钮列表
        /// </summary>
        private void IniBtnDictionary()
        {
            // Buttons stack downward from HeaderMargin. Each AppendButton call returns the
            // button's height, so the running sum gives the next y. Example: HeaderMargin 30 and
            // four buttons of height 48 place them at y 30, 78, 126 and 174.
            int height = tabStyle.HeaderMargin;

            TabBtns.Clear();

            // The order of these calls fixes the top-to-bottom order of the tabs. The incoming
            // height argument of 0 is recomputed inside AppendButton.
            height += AppendButton("Optional", GetResources("Optional"), null, tabStyle.LeftMargin, height, tabStyle.TabButtonWidth, 0);
            height += AppendButton("Market", GetResources("Market"), null, tabStyle.LeftMargin, height, tabStyle.TabButtonWidth, 0);
            height += AppendButton("Tick", GetResources("Tick"), null, tabStyle.LeftMargin, height, tabStyle.TabButtonWidth, 0);
            height += AppendButton("Candlestick", GetResources("Candlestick"), null, tabStyle.LeftMargin, height, tabStyle.TabButtonWidth, 0);
        }

        /// <summary>
        /// 在tab按钮上增加一个按钮
        /// </summary>
        private int AppendButton(string name, string text, object tag, int x, int y, int width, int height)
        {
            // The height comes from the caption length: 16 px per character plus the up and down
            // margins. Example: a 3-character caption with margins 10 and 6 gives 48 + 16 = 64.
            height = text.Length * 16 + tabStyle.TabUpMargin + tabStyle.TabDownMargin;
            KnTabBtn btn = new KnTabBtn();
            btn.Name = name;
            btn.Text = text;
            // An empty-string Tag marks a tab that has no page yet. ShiftShowControl skips any Tag
            // that is not a Control.
            btn.Tag = tag == null ? "" : tag;
            btn.X = x;
            btn.Y = y;
            btn.Width = width;
            btn.Height = height;
            // The font is copied here, so a later style change does not reach buttons that already
            // exist.
            btn.useFont = tabStyle.TextFont;
            // Throws if the name is already present. IniBtnDictionary clears the dictionary first
            // to avoid this.
            TabBtns.Add(name, btn);

            return height;
        }

        /// <summary>
        /// 控件开始加载
        /// </summary>
        private void KnTabControl_Load(object sender, EventArgs e)
        {
            // Steps: build the buttons, start the adapter, record "Market" as both the active tab
            // and the last grid tab, place the zoom button, load its images, paint, and only then
            // attach the mouse handlers.
            IniBtnDictionary();
            adapter.Start();
            adapter.SetActivateTab("Market");
            adapter.SetLastActivateGridTab("Market");
            // DrawButton clips at this.Height - 27, so the buttons never paint over this bottom 27
            // px band.
            zoomButton.Rect = new Rectangle(tabStyle.LeftMargin, pnlTab.Height - 27, 23, 23);
            ResetZoomImage();
            zoomButton.Image = zoomout;
            zoomButton.SImage = zoomout_m;
            // Status 0 goes with the zoomout images and Status 1 with the zoomin images, the same
            // pairing adapter_OnSetTradeVisible uses.
            zoomButton.Status = 0;
            DrawTabControl();
            // These handlers are attached here, not in the designer, so the strip reacts to the
            // mouse only after Load.
            pnlTab.MouseClick += new MouseEventHandler(pnlTab_MouseClick);
            pnlTab.MouseMove += new MouseEventHandler(pnlTab_MouseMove);
            pnlTab.MouseLeave += new EventHandler(pnlTab_MouseLeave);
        }

        #region Adapter事件

        /// <summary>
        /// 设置Tab的样式
        /// </summary>
        private void adapter_OnSetTabStyle(KnTabStyle style)
        {

            // Existing buttons keep the positions, sizes and font computed at build time; only the
            // colours, the zoom images and a full repaint follow the new style.
            tabStyle = style;

            this.BackColor = tabStyle.TabBackColor;

            pnlTab.BackColor = tabStyle.TabBackColor;
            pnlMain.BackColor = tabStyle.TabBackColor;
            pnlRight.BackColor = tabStyle.TabBackColor;
            pnlBottom.BackColor = tabStyle.TabBackColor;

            zoomButton.BackColor = tabStyle.TabBackColor;
            ResetZoomImage();

            DrawTabControl();
        }

        /// <summary>
        /// 外部修改了所有Tab是否选定
        /// </summary>
        private void adapter_OnSetAllTabSelected(bool isSelected)
        {
            // Sets every button to the same state and redraws each one on the panel.
            // ShiftShowControl is not called, so the visible page stays the same.
            Graphics g = pnlTab.CreateGraphics();
            //全置为选定或非选定
            foreach (KeyValuePair<string, KnTabBtn> btn in TabBtns)
            {
                btn.Value.IsSelect = isSelected;
                InvokeDrawButton(g, btn.Value);
            }
        }

        /// <summary>
        /// 外部修改了某个Tab是否选定
        /// </summary>
        private void adapter_OnSetTabSelected(string name, bool isSelected)
        {
            // Only the button whose name matches is selected and all others are cleared; only
            // buttons whose state changes are redrawn. ShiftShowControl runs for the selected
            // button even if it was already selected. If no name matches, every button ends up
            // unselected and no page switch happens.
            Graphics g = pnlTab.CreateGraphics();
            foreach (KeyValuePair<string, KnTabBtn> btn in TabBtns)
            {
                if (btn.Value.IsSelect != (btn.Value.Name == name))
                {
                    btn.Value.IsSelect = (btn.Value.Name == name);
                    InvokeDrawButton(g, btn.Value);
                }
                if (!btn.Value.IsSelect) continue;
                ShiftShowControl(btn.Value);
            }
        }

        /// <summary>
        /// 在指定的TAB内部被点击
        /// </summary>
        private void adapter_OnSetBackTabSelected(string name, bool isSelected)
        {
            // Unknown names are ignored. Unlike adapter_OnSetTabSelected, this leaves the other
            // buttons' selection as it is, then switches the page and messages the adapters the
            // same way a click does.
            if (!TabBtns.ContainsKey(name))
            {
                return;
            }
            KnTabBtn btn = TabBtns[name];

            btn.IsSelect = true;
            Graphics g = pnlTab.CreateGraphics();
            InvokeDrawButton(g, btn);
            ShiftShowControl(btn);
            SendMessageToAdapter(btn);
        }

        /// <summary>
        /// 外部请求添加Control
        ///0代表面板tabPage,1代表底部panel,2代表右侧panel
        /// </summary>
        private void adapter_OnAppendControl(int type, object control, string joinTab)
        {
            // Type 0 attaches a page to a tab. For "Optional", the page is wrapped in a new
            // multi-tab control, and KNTabPageManager is given a callback that adds the supplied
            // control to a tab page.
            if (type == 0)
            {
                Control obj = (Control)control;
                if (joinTab == "Optional")
                {
                    TorriBex.KnMultiTabControl.KnMultiTabControl multiTabControl = new TorriBex.KnMultiTabControl.KnMultiTabControl();
                    multiTabControl.Dock = DockStyle.Fill;
                    KNTabPageManager.Initialize(multiTabControl, delegate (Control tabPage)
                    {
                        tabPage.Controls.Add((Control)control);
                    });

                    obj = multiTabControl;
                }

                // The matching button's Tag points to the page and the page's Tag holds the tab
                // name. The page is added to pnlMain even when no button matches.
                foreach (KeyValuePair<string, KnTabBtn> btn in TabBtns)
                {
                    if (btn.Value.Name == joinTab)
                    {
                        btn.Value.Tag = obj;
                        obj.Tag = joinTab;
                    }
                }
                pnlMain.Controls.Add(obj);
            }
            else if (type == 1)
            {
                // Type 1 docks the control to the right inside the bottom panel, sized to that
                // panel's current size.
                Control obj = (Control)control;
                obj.Dock = DockStyle.Right;
                obj.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                obj.Location = new Point(0, 0);
                obj.Size = new Size(pnlBottom.Width, pnlBottom.Height);
                pnlBottom.Controls.Add(obj);
            }
            else if (type == 2)
            {
                // Type 2 adds the control to the right panel unchanged. Any other type value does
                // nothing.
                pnlRight.Controls.Add((Control)control);
            }
        }

        /// <summary>
        /// 设置交易窗口的可见性
        /// </summary>
        void adapter_OnSetTradeVisible(bool visible)
        {
            // Returns before the handle exists, since the redraw below uses CreateGraphics. A
            // visible value of true selects the zoomin images and Status 1.
            if (!IsHandleCreated) return;
            //设置缩放按钮显示的图标
            zoomButton.Image = visible ? zoomin : zoomout;
            zoomButton.SImage = visible ? zoomin_m : zoomout_m;
            zoomButton.Status = visible ? 1 : 0;
            DrawZoomImage(pnlTab.CreateGraphics());
        }

        /// <summary>
        /// 设置盘口
        /// </summary>
        void adapter_OnSetHandicapVisible(bool visible)
        {
            // Flips the right panel's current visibility.
            pnlRight.Visible = !pnlRight.Visible;
        }

        /// <summary>
        /// 设置产品大小
        /// </summary>
        void adapter_OnSetProductSizerVisible(bool visible)
        {
            // The bottom panel is 54 px high when visible and 27 px otherwise.
            pnlBottom.Height = visible ? 54 : 27;
        }

        #endregion

        /// <summary>
        /// 鼠标移动
        /// </summary>
        private void pnlTab_MouseMove(object sender, MouseEventArgs e)
        {
            // The zoom button is redrawn only when its hover state changes, not on every move. The
            // cursor becomes Hand over the zoom button or the handle rectangle and Default
            // everywhere else.
            bool entry = zoomButton.VerfyEnter(e.Location);
            if (entry != zoomButton.Selected)
            {
                zoomButton.Selected = entry;
                DrawZoomImage(pnlTab.CreateGraphics());
            }
            //缩放按钮
            if (entry)
            {
                Cursor = Cursors.Hand;
            }
            //展开柜台
            else if (tabStyle.OpenSetHandleRectangle.Contains(e.Location))
            {
                Cursor = Cursors.Hand;
            }
            //普通按钮
            else if (TabBtns.Where(a => a.Value.VerfyEnter(e.Location)).Count() == 0)
            {
                Cursor = Cursors.Default;
            }
            else Cursor = Cursors.Default;
        }

        /// <summary>
        /// 单击
        /// </summary>
        private void pnlTab_MouseClick(object sender, MouseEventArgs e)
        {
            // Hit-test order: the zoom button first (sends TRADECLICK to the main form), then any
            // point above HeaderMargin (opens column settings), then a miss on every button, which
            // ends the click.
            if (zoomButton.VerfyEnter(e.Location))
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.TRADECLICK);
                return;
            }
            else if (e.Location.Y < tabStyle.HeaderMargin)
            {
                ClickOpenHandle();
                return;
            }
            else if (TabBtns.Where(a => a.Value.VerfyEnter(e.Location)).Count() == 0)
            {
                return;
            }

            // Takes the first button containing the point; the check just above guarantees one
            // exists.
            KnTabBtn button = TabBtns.Where(a => a.Value.VerfyEnter(e.Location)).FirstOrDefault().Value;

            // Before switching to Tick or Candlestick, finds the instrument currently in view:
            // from the tick map or chart if one of those is showing, otherwise from the last grid
            // tab's selected row, falling back to the other grid. If the instrument's field type
            // cannot switch to detail, a dialog is shown and the click is dropped with no change
            // to the selection.
            if (button.Name == "Tick" || button.Name == "Candlestick")
            {
                string instrumentId = string.Empty;
                string selectedTab = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();

                KNInstrumentField insField = new KNInstrumentField();
                if (selectedTab == "Tick")
                {
                    instrumentId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                }
                else if (selectedTab == "Candlestick")
                {
                    instrumentId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                }
                else
                {
                    KnAdapter kAdapter = this.adapter.GetLastActivateGridTab() == "Optional" ? KnAdapter.ADAPTEROPTIONAL : KnAdapter.ADAPTERMARKETGRID;
                    instrumentId = KnAdapters.GetAssignData(kAdapter, KnOperMessage.GETSELECTEDROW) as string;
                    if (string.IsNullOrEmpty(instrumentId))
                    {
                        if (kAdapter == KnAdapter.ADAPTEROPTIONAL)
                            instrumentId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                        else if (kAdapter == KnAdapter.ADAPTERMARKETGRID)
                            instrumentId = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                    }
                }
                KnDataCenter.GetInstrumentInfo(instrumentId, ref insField);
                bool canSwitch = KnDataCenter.CanSwitchToDetailInfo(insField.fieldType);
                if (!canSwitch)
                {
                    KnMessageShow.ShowDialog(string.Format("组合合约暂不支持查看{0}", button.Name == "Tick" ? "分时" : "K线"), "提示");
                    return;
                }
            }

            // Only buttons whose selection actually changes are redrawn and acted on, so clicking
            // the already-selected tab does nothing further.
            Graphics g = pnlTab.CreateGraphics();
            //鼠标点击的按钮选择为选定，其它的都不选定
            foreach (KeyValuePair<string, KnTabBtn> btn in TabBtns)
            {
                bool containMouse = btn.Value.VerfyEnter(e.Location);
                if (btn.Value.IsSelect == containMouse) continue;
                btn.Value.IsSelect = containMouse;
                InvokeDrawButton(g, btn.Value);

                if (!containMouse) continue;


                // Market and Optional clear the operation record. Other tabs record SETTABSELECTED
                // with adapter.GetActivateTab(), which is still the previous tab here because
                // ShiftShowControl runs after this.
                if (btn.Value.Name == "Market" || btn.Value.Name == "Optional")
                {
                    KnDataCenter.ClearOperRecord();
                }
                else
                {
                    KnDataCenter.AddOperRecord(this.adapter.GetAdapterType(), KnOperMessage.SETTABSELECTED, new object[] { adapter.GetActivateTab(), true });
                }
                ShiftShowControl(btn.Value);
                SendMessageToAdapter(btn.Value);
            }
        }

        /// <summary>
        ///鼠标离开柜台
        /// </summary>
        private void pnlTab_MouseLeave(object sender, EventArgs e)
        {
            // Acts only if the zoom button was in its hovered state when the mouse left.
            if (!zoomButton.Selected) return;
            zoomButton.Selected = false;
            this.Cursor = Cursors.Default;
            DrawZoomImage(pnlTab.CreateGraphics());
        }

        /// <summary>
        /// 改变柜台大小
        /// </summary>
        private void pnlTab_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the zoom button pinned to the new bottom edge, then repaints the whole strip.
            zoomButton.Rect = new Rectangle(tabStyle.LeftMargin, pnlTab.Height - 27, 23, 23);
            DrawTabControl();
        }

        /// <summary>
        /// 绘制
        /// </summary>
        private void pnlTab_Paint(object sender, PaintEventArgs e)
        {
            // Repaints through DrawTabControl, which draws on its own CreateGraphics surface
            // rather than on e.Graphics.
            DrawTabControl();
        }

        /// <summary>
        /// 点击展开柜台
        /// </summary>
        private void ClickOpenHandle()
        {
            // The header handle opens column settings for whichever grid tab is active; on Tick or
            // Candlestick the click does nothing.
            if (adapter.GetActivateTab() == "Market")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.OPENSETCOLUMNSTYLE, true);
            }
            else if (adapter.GetActivateTab() == "Optional")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.OPENSETCOLUMNSTYLE, true);
            }
        }

        /// <summary>
        /// 切换到指定按钮的面板
        /// </summary>
        private void ShiftShowControl(KnTabBtn button)
        {
            // Both grids are told the new tab name before any page changes.
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SETMARKETNEEDREFRESH, button.Name);
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETNEEDREFRESH, button.Name);

            if (button.Name == "Optional")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.OPTIONALREFERDATA);
                // For Optional, input handling is enabled only when the multi-tab control's
                // selected page index is not 0.
                bool isOptional = KNTabPageManager.GetSelectTabIndex() != 0;
                InputManager.SetIsHandleMessage(this.FindForm(), isOptional);
                // The tool bar takes the group of the watchlist page in view again.
                KNTabPageManager.EnsureActiveAdapters(this.FindForm(), KNTabPageManager.GetSelectedTabPageConfiguration());
            }
            else
            {
                // For any other tab: input handling is turned off, the tool bar is reset to the
                // default group, and the tick map's custom-line drawing tool is cancelled.
                InputManager.SetIsHandleMessage(this.FindForm(), false);
                // The watchlist pages narrow the tool bar to their own group; the other views use
                // every button.
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLGROUP, ToolGroup.Default);
                //去掉画线
                KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTICKMAP).SendMessage(KnOperMessage.CANCLEDRAWINGCUSTOMLINE, ToolType.DRAWLINETOOL);
            }
            // Shows and focuses only the target's page. pnlRight is made visible only for
            // Candlestick or Tick, and only when the target has a Control page; otherwise pnlRight
            // keeps its current state.
            foreach (KeyValuePair<string, KnTabBtn> para in TabBtns)
            {
                if (para.Value.Tag == null) continue;
                if (!(para.Value.Tag is Control)) continue;

                if (para.Value == button)
                {
                    pnlRight.Visible = (para.Key == "Candlestick" || para.Key == "Tick");
                }

                (para.Value.Tag as Control).Visible = para.Value == button;
                if (para.Value == button)
                {
                    (para.Value.Tag as Control).Focus();
                }
            }
            // A second pass hides the page of every other tab.
            foreach (KeyValuePair<string, KnTabBtn> para in TabBtns.Where(x => x.Value != button))
            {
                Control c = para.Value.Tag as Control;
                if (c != null) c.Visible = false;
            }
            // The last grid tab changes only for Market or Optional. The Tick and Candlestick
            // paths and the click handler read it to decide which grid's selection to use.
            // selectTabName then drives the header redraw.
            adapter.SetActivateTab(button.Name);
            if (button.Name == "Market" || button.Name == "Optional")
            {
                adapter.SetLastActivateGridTab(button.Name);
            }
            selectTabName = button.Name;
            DrawOperHandle(pnlTab.CreateGraphics());
        }

        /// <summary>
        /// 向适配器发送选择消息
        /// </summary>
        private void SendMessageToAdapter(KnTabBtn button)
        {
            // The tick map gets SETMARKETVISIBLE unless the target is Optional and its multi-tab
            // control is on a page other than 0.
            if (button.Name != "Optional" || KNTabPageManager.GetSelectTabIndex() == 0)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETMARKETVISIBLE, button.Name, true);
            }
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RESETFOCUS);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETFOCUSDISPOSE);

            // Market sends CHANGETRENDMENU and SWITCHPORTABLEDISK true; every other tab hides the
            // K-line box and sends SWITCHPORTABLEDISK false.
            if (button.Name != "Market")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEREXPAND, KnOperMessage.KLINEBOXVISIBLE, false);
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEREXPAND, KnOperMessage.CHANGETRENDMENU, "", true, true);
            }

            if (button.Name == "Market")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEREXPAND, KnOperMessage.SWITCHPORTABLEDISK, true);
            }
            else
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEREXPAND, KnOperMessage.SWITCHPORTABLEDISK, false);
            }

            if (button.Name == "Market")  //进入行情
            {
                // If the previous tab was Tick or Candlestick, that view's instrument is carried
                // over; otherwise, or if it is empty, the market grid's selected row is used.
                // Example: moving from Candlestick to Market sends the chart's instrument back to
                // the grid.
                string newInsId = string.Empty;

                if (this.adapter.GetLastActivateTab() == "Tick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                }
                else if (this.adapter.GetLastActivateTab() == "Candlestick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                }

                if (newInsId == string.Empty)
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                }

                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REMOVEAUXCHART);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETFOCUSDISPOSE);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETINSTRUMENT, newInsId);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETINSTRUMENT, newInsId);
            }
            else if (button.Name == "Optional") //进入自选
            {
                // Follows the same carry-over rule as Market, but uses the Optional grid's
                // selected row. If that is also empty, it falls back to KnDataCenter's environment
                // instrument for "Optional".
                string newInsId = string.Empty;

                if (this.adapter.GetLastActivateTab() == "Tick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                }
                else if (this.adapter.GetLastActivateTab() == "Candlestick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                }

                if (newInsId == string.Empty)
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                }
                if (newInsId == string.Empty)
                {
                    newInsId = KnDataCenter.GetEnvironmentIns("Optional");
                }

                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REMOVEAUXCHART);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETFOCUSDISPOSE);

                // ALLOWREFRESHOPTIONAL is sent before the instrument is passed to the Optional
                // grid.
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL);
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, newInsId);
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, newInsId);
            }
            else if (button.Name == "Candlestick")
            {
                // Starts from the selected row of the last grid tab. If the previous tab was Tick,
                // the tick instrument overrides it; if the result is empty, the market grid's row
                // is used. The instrument goes to the handicap and chart views, and the chart's
                // resulting instrument is then read back for the tick map. Unlike the Tick path,
                // no CLEARINSTRUMENT is sent to the chart.
                KnAdapter upAdapter = this.adapter.GetLastActivateGridTab() == "Optional" ? KnAdapter.ADAPTEROPTIONAL : KnAdapter.ADAPTERMARKETGRID;
                string newInsId = KnAdapters.GetAssignData(upAdapter, KnOperMessage.GETSELECTEDROW).ToString();

                if (this.adapter.GetLastActivateTab() == "Tick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                }

                if (newInsId == "")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                }

                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REMOVEAUXCHART);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETFOCUSDISPOSE);

                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, newInsId);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, newInsId);

                string instrumentId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETMARKETVISIBLE, instrumentId, true);
            }
            else if (button.Name == "Tick")
            {
                // Mirrors the Candlestick path: a previous Candlestick tab supplies the chart's
                // instrument, and the result goes to the handicap and the tick map.
                KnAdapter upAdapter = this.adapter.GetLastActivateGridTab() == "Optional" ? KnAdapter.ADAPTEROPTIONAL : KnAdapter.ADAPTERMARKETGRID;
                string newInsId = KnAdapters.GetAssignData(upAdapter, KnOperMessage.GETSELECTEDROW).ToString();

                if (this.adapter.GetLastActivateTab() == "Candlestick")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                }

                if (newInsId == "")
                {
                    newInsId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                }

                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REMOVEAUXCHART);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETFOCUSDISPOSE);

                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, newInsId);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, newInsId);
            }
        }

        /// <summary>
        /// 绘制Tab
        /// </summary>
        private void DrawTabControl()
        {
            // A zero-size panel is skipped, because a Bitmap needs a positive width and height.
            if (pnlTab.Width == 0 || pnlTab.Height == 0) return;
            Bitmap bitmap = new Bitmap(pnlTab.Width, pnlTab.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(tabStyle.TabBackColor);

            // The header handle is drawn first, then the buttons and the zoom button. The finished
            // bitmap is copied to the panel in a single DrawImage call.
            DrawOperHandle(g);
            // 线程锁导致UI卡死，经测试发现画tab会引起死锁
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    foreach (KeyValuePair<string, KnTabBtn> button in TabBtns)
                    {
                        DrawButton(g, button.Value);
                    }
                }));
            }
            else
            {
                foreach (KeyValuePair<string, KnTabBtn> button in TabBtns)
                {
                    DrawButton(g, button.Value);
                }
            }
            DrawZoomImage(g);
            using (Graphics pg = pnlTab.CreateGraphics()) pg.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Redraws one button, marshalled to the UI thread when called from another thread. Callers
        /// pass a Graphics obtained from pnlTab.CreateGraphics.
        /// </summary>
        private void InvokeDrawButton(Graphics g, KnTabBtn button)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { DrawButton(g, button); }));
            }
            else
            {
                DrawButton(g, button);
            }
        }

        /// <summary>
        /// 绘制按钮
        /// </summary>
        private void DrawButton(Graphics g, KnTabBtn btn)
        {
            // The clip leaves out the bottom 27 px where the zoom button sits. It is set before
            // the visibility check, so it stays on g even when the button is hidden.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.SetClip(new Rectangle(0, 0, this.Width, this.Height - 27));
            if (!btn.Visible) return;
            string drawText = btn.Text;
            // A selected button is filled with the select colour and has no border; an unselected
            // one is filled with the back colour and outlined.
            if (btn.IsSelect)
            {
                g.FillPolygon(new SolidBrush(tabStyle.TabButtonSelectColor), curvePoints(btn.X, btn.Y, btn.Width, btn.Height));
                DrawVerticalString(g, btn.useFont, new SolidBrush(tabStyle.TabButtonSelectFontColor),
                                    drawText, btn.X, btn.Y, btn.Width, btn.Height, false);
            }
            else
            {
                g.FillPolygon(new SolidBrush(tabStyle.TabBackColor), curvePoints(btn.X, btn.Y, btn.Width, btn.Height));
                g.DrawLines(new Pen(tabStyle.TabButtonBorderColor), curvePoints(btn.X, btn.Y, btn.Width, btn.Height));
                DrawVerticalString(g, btn.useFont, new SolidBrush(tabStyle.TabButtonFontColor),
                                   drawText, btn.X, btn.Y, btn.Width, btn.Height, false);
            }
        }

        /// <summary>
        /// 获取资源字符串
        /// </summary>
        private string GetResources(string resourceName)
        {
            return resources.GetString(resourceName);
        }

        /// <summary>
        /// 绘制按钮所需要的点
        /// </summary>
        private Point[] curvePoints(int x, int y, int width, int height)
        {
            // The outline starts at the top-right, runs left with a 2 px chamfer, goes down the
            // left edge to 16 px above the nominal bottom, then runs diagonally to the right edge
            // 5 px below it. Example x=4, y=30, w=20, h=48: (26,30) (6,30) (4,32) (4,62) (26,83)
            // (26,30).
            Point a = new Point(x + width + 2, y);
            Point b = new Point(x + 2, y);
            Point c = new Point(x, y + 2);
            Point d = new Point(x, y + height - 16);
            Point e = new Point(x + width + 2, y + height + 5);
            Point f = new Point(x + width + 2, y);

            return new Point[] { a, b, c, d, e, f };
        }

        /// <summary>
        /// 绘制竖排文字
        /// </summary>
        private void DrawVerticalString(Graphics g, Font font, Brush brush, string strTabName, int X, float Y, int Width, int Height, bool UseEn)
        {
            // Draws one character per line, starting at Y plus TabUpMargin and centred within
            // Width offset by LeftMargin. Each ordinary character moves Y down by its measured
            // height minus 1.
            if (strTabName == null) return;

            Y += tabStyle.TabUpMargin;

            SizeF sizef = new SizeF();  //Single一个字符大小;
            String strTemp = "";  //缓冲器显示单字;
            int i = 0;

            for (i = 0; i < strTabName.Length; i++)
            {
                strTemp = strTabName[i].ToString();
                if (strTemp != "K")
                {
                    sizef = g.MeasureString(strTemp, font);
                    //要使横排的字母好看，需要自己偏移位置修正

                    g.DrawString(strTemp, font, brush, tabStyle.LeftMargin + (Width - sizef.Width) / 2f, Y);

                    Y += (sizef.Height - 1);
                }
                else//特殊对待字符K
                {
                    // A 'K' is measured and drawn with TextLetterFont, drawn 6 px higher, and
                    // moves Y down by its height minus 6.
                    sizef = g.MeasureString(strTemp, tabStyle.TextLetterFont);
                    g.DrawString(strTemp, tabStyle.TextLetterFont, brush, tabStyle.LeftMargin + (Width - sizef.Width) / 2f, Y - 6f);

                    Y += (sizef.Height - 6f);
                }
            }
        }

        /// <summary>
        /// 重载底部按钮样式
        /// </summary>
        private void ResetZoomImage()
        {
            // Keys combine an image name with the current SkinFlag. A missing key falls back to a
            // blank 1x1 bitmap, so the zoom button always has an image to draw.
            if (KnDataCenter.ImageMap.ContainsKey("mzoomin" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                zoomout = KnDataCenter.ImageMap["mzoomin" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }
            else
            {
                zoomout = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey("mzoomin_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                zoomout_m = KnDataCenter.ImageMap["mzoomin_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }
            else
            {
                zoomout_m = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey("mzoomout" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                zoomin = KnDataCenter.ImageMap["mzoomout" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }
            else
            {
                zoomin = new Bitmap(1, 1);
            }
            if (KnDataCenter.ImageMap.ContainsKey("mzoomout_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()))
            {
                zoomin_m = KnDataCenter.ImageMap["mzoomout_m" + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            }
            else
            {
                zoomin_m = new Bitmap(1, 1);
            }
        }

        /// <summary>
        /// 绘制缩放按钮
        /// </summary>
        private void DrawZoomImage(Graphics g)
        {
            // Callers pass either the off-screen bitmap's Graphics or one from
            // pnlTab.CreateGraphics.
            zoomButton.Draw(g);
        }

        /// <summary>
        /// 绘制柜台(分时、K线页面)
        /// </summary>
        private void DrawOperHandle(Graphics g)
        {
            // Market and Optional draw the settings handle in OpenSetHandleRectangle. Other tabs
            // clear the header strip above HeaderMargin, and that clip stays on g until DrawButton
            // replaces it.
            if (selectTabName == "Market" || selectTabName == "Optional")
            {
                KNDrawLibrary.DrawSetHandle(g, tabStyle.OpenHandleColor, tabStyle.OpenSetHandleRectangle.X, tabStyle.OpenSetHandleRectangle.Y, tabStyle.OpenSetHandleRectangle.Width, tabStyle.OpenSetHandleRectangle.Height);
            }
            else
            {
                g.SetClip(new Rectangle(0, 0, pnlTab.Width, tabStyle.HeaderMargin));
                g.Clear(tabStyle.TabBackColor);
            }
        }
    }
}
