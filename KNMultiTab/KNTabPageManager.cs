/*
 * Manages the pages of a multi-tab strip whose tab 0 is a fixed home page and whose other tabs
 * each carry a TabPageConfiguration in their content control's Tag, persisted as an XML array at a
 * relative path. Initialize must run first: it wires the strip's events, builds the home page,
 * loads the saved configurations and adds one empty tab shell per configuration, whose windows are
 * created on first selection. Each selection change releases the market-data subscriptions of the
 * previously selected tab, held in lastSelectedTab, takes them for the new tab and sets the
 * toolbar group from that tab's active adapter. A tab can be dragged out into a floating
 * KNTabContentWindow that follows the cursor from a polling thread, and goes back into the strip
 * when moved over it or closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.UI;
using KNMultiWindow;
using TorriBex;
using TorriBex.KnMessageBox;
using KNPlugin;
using TorriBex.KnMultiTabControl;

namespace KNMultiTab
{
    public static class KNTabPageManager
    {
        /// <summary>
        /// Set once in Initialize; nearly every member reads it without a null check, so calling
        /// them before Initialize throws.
        /// </summary>
        private static KnMultiTabControl tabControl;

        /// <summary>
        /// Holds one entry per non-home tab, including tabs floated into a KNTabContentWindow. It
        /// is matched to tabs by Guid or by Tag reference, and written out whole by SaveConfig.
        /// </summary>
        private static List<TabPageConfiguration> tabPageConfigurations;

        /// <summary>
        /// Relative, so File.Exists and ReadAllText resolve it against the process's current
        /// directory.
        /// </summary>
        private const string configRelativePath = @"DataConfig/TabPageConfiguration.xml";

        /// <summary>
        /// Only used by TabControl_VisibleChanged, to seed lastSelectedTab the first time the strip
        /// is shown with the home tab selected.
        /// </summary>
        private static bool hasInitialized = false;

        public static bool IsTabControlVisible
        {
            get { return tabControl.Visible; }
        }



        public static int GetSelectTabIndex()
        {
            return tabControl.SelectTabIndex;
        }

        /// <summary>
        /// Returns null for the home tab (index 0). For any other index it returns the
        /// configuration stored in the tab control's Tag.
        /// </summary>
        public static TabPageConfiguration GetSelectedTabPageConfiguration()
        {
            if (GetSelectTabIndex() == 0)
                return null;
            else
                return tabControl.Tabs[tabControl.SelectTabIndex].AimControl.Tag as TabPageConfiguration;
        }

        public static void SetSelectedTabIndex(int index)
        {
            tabControl.SelectTab(index);
        }

        /// <summary>
        /// Yields Guid.Empty when the selected tab's Tag is not a TabPageConfiguration, which is
        /// the case for the home page.
        /// </summary>
        public static Guid GetCurrentTabGuid()
        {
            Guid guid = Guid.Empty;
            var configuration = tabControl.Tabs[tabControl.SelectTabIndex].AimControl.Tag as TabPageConfiguration;
            if (configuration != null)
                guid = configuration.Guid;

            return guid;
        }

        /// <summary>
        /// A floating KNTabContentWindow carries its own configuration in Tag, so its adapters are
        /// found without looking at the strip. For the main form the selected tab is used, and the
        /// home tab gives an empty array.
        /// </summary>
        public static KnIAdapter[] GetCurrentTabAdapters(Form form)
        {
            Guid guid = Guid.Empty;
            TabPageConfiguration configuration = null;
            if (form is KNTabContentWindow)
            {
                configuration = (form as KNTabContentWindow).Tag as TabPageConfiguration;
            }
            else
            {
                if (tabControl.SelectTabIndex == 0)
                    return new KnIAdapter[] { };

                KnMultiTab selectedTab = tabControl.Tabs[tabControl.SelectTabIndex];

                configuration = selectedTab.AimControl.Tag as TabPageConfiguration;
            }

            if (configuration == null)
                return new KnIAdapter[] { };

            guid = configuration.Guid;

            // Each window of the tab, as listed by KNWindowManager for the configuration's Guid,
            // is cast to a plugin and mapped to its adapter.
            return KNWindowManager.GetTabWindows(guid).Select(x => KnAdapters.GetAdapterFromPlugin((KnIPlugin)x)).ToArray();
        }

        /// <summary>
        /// The steps run in a fixed order. Handlers are attached before any tab is added, and the
        /// home page is built and passed to the callback before the saved tabs are appended after
        /// it. KNWindowManager.LoadConfig runs before this class's own load, so window layouts
        /// exist before a tab's windows are loaded on selection. The window-content events are
        /// subscribed last, because their handlers look up entries in tabPageConfigurations.
        /// </summary>
        public static void Initialize(KnMultiTabControl tabControl, Action<Control> homePageInitCallback)
        {
            if (tabControl == null)
                throw new ArgumentNullException("tabControl");
            if (homePageInitCallback == null)
                throw new InvalidOperationException("主页初始化回调没有赋值");
            // Lets a period change on a chart refresh the toolbar's period selection through
            // HandleCutPeriodUnitMessage.
            KnAdapters.RegisterEventHandler(KnOperMessage.CUTPERIODUNIT, (KnIAdapter adapter) => HandleCutPeriodUnitMessage(adapter));

            InputManager.QueryActiveMarketGridAdapter = (form) => GetActiveMarketGridAdapter(form);

            KNTabPageManager.tabControl = tabControl;
            KNTabPageManager.tabControl.OnRemoveTab += TabControl_OnRemoveTab;
            KNTabPageManager.tabControl.OnSwapTabs += TabControl_OnSwapTabs;
            KNTabPageManager.tabControl.OnInnerAddTab += TabControl_OnInnerAddTab;
            KNTabPageManager.tabControl.OnSelectTab += TabControl_OnSelectTab;
            KNTabPageManager.tabControl.OnShiftOutTab += TabControl_OnShiftOutTab;
            KNTabPageManager.tabControl.OnEnterEditMode += TabControl_OnEnterEditMode;
            KNTabPageManager.tabControl.OnLeaveEditMode += TabControl_OnLeaveEditMode;
            tabControl.Disposed += TabControl_Disposed;
            // 初始化Tab：0是首页
            KNTabPageManager.tabControl.SetTitle(0, "自选列表");

            tabControl.VisibleChanged += TabControl_VisibleChanged;

            tabPageConfigurations = new List<TabPageConfiguration>();
            // home page
            Control homePage = new Control();
            // The home page control takes its text from the title just set on tab 0.
            homePage.Text = tabControl.Tabs[0].Text;
            tabControl.AddControlToHomePage(homePage, DockStyle.Fill);
            homePageInitCallback(homePage);

            KNWindowManager.LoadConfig();

            LoadConfig();

            InitializeUIFromConfig();

            KNWindowManager.OnSetWindowContentType += KNWindowManager_OnSetWindowContentType;
            KNWindowManager.OnRemoveWindowContentType += KNWindowManager_OnRemoveWindowContentType;
        }

        /// <summary>
        /// Finds the form that hosts the adapter's window and picks the configuration from the
        /// floating window's Tag or from the selected tab. The toolbar is refreshed only when this
        /// adapter is the form's active one, so a period change on a chart that is not focused
        /// leaves the toolbar alone.
        /// </summary>
        private static void HandleCutPeriodUnitMessage(KnIAdapter adapter)
        {
            var wndctl = KNWindowManager.GetWindowControl(adapter);

            if (wndctl == null)
                return;

            Form form = wndctl.FindForm();
            TabPageConfiguration configuration = null;
            if (form is KNTabContentWindow)
            {
                configuration = (form.Tag as TabPageConfiguration);
            }
            else
            {
                configuration = tabControl.Tabs[GetSelectTabIndex()].AimControl.Tag as TabPageConfiguration;
            }
            if (adapter == InputManager.GetActiveAdapter(form))
            {
                EnsureActiveAdapters(form, configuration);
            }
        }

        /// <summary>
        /// Calls UnInitialize on every plugin window of every configured tab. Each call's
        /// exceptions are swallowed so one failing plugin cannot stop the rest from being shut
        /// down.
        /// </summary>
        private static void TabControl_Disposed(object sender, EventArgs e)
        {
            foreach (var item in tabPageConfigurations)
            {
                foreach (var window in KNWindowManager.GetTabWindows(item.Guid))
                {
                    try
                    {
                        ((KnIPlugin)window).UnInitialize();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first window of the relevant tab whose adapter type is ADAPTEROPTIONAL, or
        /// null if the tab has none. The tab is the floating window's own for a KNTabContentWindow,
        /// otherwise the selected tab; on the home tab the Guid is Empty.
        /// </summary>
        public static KnIAdapter GetActiveMarketGridAdapter(Form activeForm)
        {
            if (activeForm == null)
                throw new ArgumentNullException("activeForm");

            Guid tabGuid = Guid.Empty;
            if (activeForm is KNTabContentWindow)
            {
                tabGuid = (((activeForm as KNTabContentWindow).Tag) as TabPageConfiguration).Guid;
            }
            else
            {
                tabGuid = GetCurrentTabGuid();
            }
            IKNWindow[] wnds = KNWindowManager.GetTabWindows(tabGuid);
            foreach (var item in wnds)
            {
                KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)item);
                if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
                {
                    return adapter;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the title edited in place on the strip into the tab's configuration.
        /// </summary>
        private static void TabControl_OnLeaveEditMode(object sender, KnMultiTab knMultiTab)
        {
            var form = (sender as Control).FindForm();

            TabPageConfiguration configuration = knMultiTab.AimControl.Tag as TabPageConfiguration;

            configuration.Text = knMultiTab.Text;

            // 因为涉及到配置Text属性的修改，所以调用保存
            SaveConfig();
        }

        private static void TabControl_OnEnterEditMode(object sender, EventArgs e)
        {
            var form = (sender as Control).FindForm();
        }

        /// <summary>
        /// Raised when a tab is pulled off the strip; the floating window opens at the cursor's
        /// current screen position.
        /// </summary>
        private static void TabControl_OnShiftOutTab(KnMultiTab tab)
        {
            DragoutTabPage(Control.MousePosition, tab);
        }

        /// <summary>
        /// Moves the tab's content control (Controls[0]) into a new top-most KNTabContentWindow.
        /// The window gets the same configuration object as its Tag, which is how later handlers
        /// find the tab's Guid.
        /// </summary>
        private static void DragoutTabPage(Point startLocation, KnMultiTab knMultiTab)
        {
            Control tabPageToDrag = knMultiTab.AimControl;

            if (tabPageToDrag == null)
                return;

            TabPageConfiguration configuration = tabPageToDrag.Tag as TabPageConfiguration;
            configuration.Text = knMultiTab.Text;

            KNTabContentWindow kNTabContentWindow = new KNTabContentWindow();
            kNTabContentWindow.StartPosition = FormStartPosition.Manual;
            kNTabContentWindow.TopMost = true;
            kNTabContentWindow.Location = startLocation;
            kNTabContentWindow.Text = configuration.Text;
            kNTabContentWindow.FormClosed += KNTabContentWindow_FormClosed;
            kNTabContentWindow.LocationChanged += KNTabContentWindow_LocationChanged;

            Control control = tabPageToDrag.Controls[0];

            // Renumbers and saves the configurations from the strip's current order before the
            // content moves into the window.
            UpdateTabPageDisplayIndex();

            kNTabContentWindow.Tag = tabPageToDrag.Tag;
            kNTabContentWindow.Attach(control);
            kNTabContentWindow.Show();

            // Polls every 10 ms while the left button is held and moves the window to the cursor
            // each time. After release it calls EndDrag once. The thread is a background thread,
            // so it does not keep the process alive.
            Thread thread = new Thread(() =>
            {
                while (MouseButtonNotRelease(MouseButtons.Left))
                {
                    TrackMousePosition(kNTabContentWindow);

                    Thread.Sleep(10);
                }

                EndDrag(kNTabContentWindow);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Called from the polling thread, so the move is marshalled to the window's UI thread. A
        /// window already closed is skipped so that Invoke is not called on a disposed control.
        /// </summary>
        private static void TrackMousePosition(KNTabContentWindow kNTabContentWindow)
        {
            if (kNTabContentWindow.IsDisposed)
                return;
            kNTabContentWindow.Invoke(new Action(() =>
            {
                // 让窗口跟随鼠标移动
                kNTabContentWindow.Location = Control.MousePosition;
            }));
        }

        /// <summary>
        /// Reads Control.MouseButtons on the UI thread through the first open form. The equality
        /// test means it also returns false if another button is held together with the given one,
        /// which ends the drag.
        /// </summary>
        private static bool MouseButtonNotRelease(MouseButtons mouseButton)
        {
            return (bool)Application.OpenForms[0].Invoke(new Func<bool>(() => Control.MouseButtons == mouseButton));
        }

        /// <summary>
        /// Detaching first stops a move during closing from trying to dock the window. If content
        /// is still attached, WindowToTab without location detection appends the page at the end of
        /// the strip.
        /// </summary>
        private static void KNTabContentWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            var kNTabContentWindow = sender as KNTabContentWindow;
            kNTabContentWindow.LocationChanged -= KNTabContentWindow_LocationChanged;

            if (kNTabContentWindow.HasContent())
            {
                // 用户直接关闭KNTabContentWindow
                WindowToTab(kNTabContentWindow, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread once the button is released. It drops TopMost, re-arms docking by
        /// clearing IsWindowToTabHandled, and turns crosshair handling on for the window.
        /// </summary>
        private static void EndDrag(KNTabContentWindow tabContentWindow)
        {
            if (tabContentWindow.IsDisposed)
                return;

            tabContentWindow.Invoke(new Action(() =>
            {
                tabContentWindow.TopMost = false;
                tabContentWindow.IsWindowToTabHandled = false;

                // 强制重绘
                KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, KnDataCenter.KnFormSkin.drawLineStyle, tabContentWindow);

                InputManager.SetIsHandleMessage(tabContentWindow, true);

                TabPageConfiguration configuration = tabContentWindow.Tag as TabPageConfiguration;

                // Gives the floating window's own toolbar the tool group of the tab's active
                // adapter.
                EnsureActiveAdapters(tabContentWindow, configuration);

                // The drawing-line tool and custom-period forms are found by type-name substring.
                // Each one is re-owned by the floating window and hidden then shown again, so it
                // stays above its new owner.
                Form drawLineToolForm = Application.OpenForms.OfType<Form>().FirstOrDefault(x => x.GetType().Name.Contains("KnDrawLineTools"));
                //画线工具
                if (drawLineToolForm != null)
                {
                    drawLineToolForm.Hide();
                    drawLineToolForm.Owner = tabContentWindow;
                    drawLineToolForm.Show();
                }

                Form customCycleToolWndForm = Application.OpenForms.OfType<Form>().FirstOrDefault(x => x.GetType().Name.Contains("KnCustomCycle"));
                //自定义周期
                if (customCycleToolWndForm != null)
                {
                    customCycleToolWndForm.Hide();
                    customCycleToolWndForm.Owner = tabContentWindow;
                    customCycleToolWndForm.Show();
                }
            }));
        }

        private static void KNTabContentWindow_LocationChanged(object sender, EventArgs e)
        {
            var kNTabContentWindow = sender as KNTabContentWindow;

            WindowToTab(kNTabContentWindow, true);
        }

        /// <summary>
        /// The IsWindowToTabHandled flag makes a window dock at most once, while LocationChanged
        /// keeps firing during the same move. With detectLocation false the index stays
        /// Tabs.Length, so the page is appended after the last tab.
        /// </summary>
        static void WindowToTab(KNTabContentWindow kNTabContentWindow, bool detectLocation = false)
        {
            if (kNTabContentWindow.IsWindowToTabHandled)
                return;

            // 拖回Tab控件中
            bool matchLocation = false;
            int tabIndex = tabControl.Tabs.Length;
            if (detectLocation)
            {
                // Only a position over a non-home tab counts; any other position leaves the window
                // floating.
                ComputeTabIndex(kNTabContentWindow, out tabIndex, out matchLocation);
                if (!matchLocation)
                    return;

                kNTabContentWindow.IsWindowToTabHandled = true;
            }

            DetachContentAndCloseWindow(kNTabContentWindow, tabIndex);
        }

        /// <summary>
        /// Wraps the detached content in a new tab control with the same Tag and inserts it at the
        /// computed index. It selects that tab, refreshes the main form's toolbar, renumbers all
        /// pages and saves.
        /// </summary>
        private static void DetachContentAndCloseWindow(KNTabContentWindow tabContentWindow, int computedDisplayIndex)
        {
            string tabControlText = tabContentWindow.Text;
            TabPageConfiguration configuration = tabContentWindow.Tag as TabPageConfiguration;
            // ResetTabState checks this flag on the next selection; it clears the flag and skips
            // resubscribing the tab's windows once.
            configuration.IsWindowToTab = true;
            Control wndControl = tabContentWindow.Detach();
            Control tabWndControl = new Control();
            tabWndControl.Controls.Add(wndControl);
            tabWndControl.Text = tabControlText;
            tabWndControl.Tag = tabContentWindow.Tag;

            KnMultiTab knMultiTab = tabControl.InsertTab(tabWndControl, computedDisplayIndex, configuration.Text, DockStyle.Fill);

            tabControl.SelectTab(computedDisplayIndex);

            Form form = tabControl.FindForm();
            EnsureActiveAdapters(form, configuration);

            UpdateTabPageDisplayIndex();

            // NOTE: 因为窗口正在移动，在窗口移动过程中不能关闭窗口(即调用窗口的Close方法)
            Thread thread = new Thread(CloseContentWindow);
            thread.IsBackground = true;
            thread.Start(tabContentWindow);
        }

        /// <summary>
        /// When the strip becomes visible, the selected tab's instruments are referenced again.
        /// Quote refresh for the optional list is allowed on the home tab, and on another tab only
        /// if that tab holds an ADAPTEROPTIONAL window. When the strip is hidden, a non-home
        /// selection gives up its subscriptions through lastSelectedTab.
        /// </summary>
        private static void TabControl_VisibleChanged(object sender, EventArgs e)
        {
            int index = GetSelectTabIndex();
            if (tabControl.Visible)
            {
                SubSelectedTab();

                if (index == 0)
                {
                    if (!hasInitialized)
                    {
                        lastSelectedTab = tabControl.Tabs[tabControl.SelectTabIndex];
                        hasInitialized = true;
                    }
                    // INFO: 切换到首页TAB,刷新下自选商品报价
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL, true);
                }
                else
                {
                    KnMultiTab knTab = tabControl.Tabs.ElementAtOrDefault(index);
                    if (knTab != null)
                    {
                        TabPageConfiguration config = knTab.AimControl == null ? null : (knTab.AimControl.Tag as TabPageConfiguration);
                        bool haveMarket = KNWindowManager.GetTabWindows(config.Guid).Any(x => KnAdapters.GetAdapterFromPlugin((KnIPlugin)x).GetAdapterType() == KnAdapter.ADAPTEROPTIONAL);
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL, haveMarket);
                    }
                    EnsureActiveAdapters((sender as Control).FindForm(), knTab.AimControl.Tag as TabPageConfiguration);
                }
            }
            else
            {
                // 如果当前不是自选列表，那么关闭Tab控件的时候，需要取消订阅
                if (index != 0)
                {
                    UnsubLastSelectedTabWindows(lastSelectedTab);
                }
            }
        }

        /// <summary>
        /// On the home tab it adds a reference to the optional list's instrument. On another tab it
        /// adds a reference for each window's instrument and sends SUB to charts and handicap
        /// windows; tick-map windows get only the reference.
        /// </summary>
        private static void SubSelectedTab()
        {
            KnMultiTab selectedTab = tabControl.Tabs[tabControl.SelectTabIndex];
            if (tabControl.SelectTabIndex == 0)
            {
                Guid instrumentId = (Guid)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL).GetAssignData(KnOperMessage.GETGUID);
                KnDataCenter.AddRefInstrumentsl(instrumentId);
            }
            else
            {
                TabPageConfiguration tabPageConfiguration = selectedTab.AimControl.Tag as TabPageConfiguration;
                foreach (var item in KNWindowManager.GetTabWindows(tabPageConfiguration.Guid))
                {
                    KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)item);
                    if (adapter != null)
                    {
                        Guid id = (Guid)adapter.GetAssignData(KnOperMessage.GETGUID);
                        KnDataCenter.AddRefInstrumentsl(id);
                        switch (adapter.GetAdapterType())
                        {
                            case KnAdapter.ADAPTERCHART:
                                adapter.SendMessage(KnOperMessage.SUB);
                                break;
                            case KnAdapter.ADAPTERTICKMAP:
                                break;
                            case KnAdapter.ADAPTERHANDICAP:
                                adapter.SendMessage(KnOperMessage.SUB);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a background thread started by DetachContentAndCloseWindow and marshals back to
        /// the UI thread through the first open form. The custom-period form is re-owned by the
        /// main form first, because WinForms closes owned forms along with their owner.
        /// </summary>
        private static void CloseContentWindow(object param)
        {
            Application.OpenForms[0].Invoke(new Action(() =>
            {
                KNTabContentWindow tabContentWindow = param as KNTabContentWindow;
                Form customCycleToolWndForm = Application.OpenForms.OfType<Form>().FirstOrDefault(x => x.GetType().Name.Contains("KnCustomCycle"));
                //自定义周期
                if (customCycleToolWndForm != null)
                {
                    customCycleToolWndForm.Hide();
                    customCycleToolWndForm.Owner = Application.OpenForms[0];
                    customCycleToolWndForm.Show();
                }
                tabContentWindow.Close();
            }));
        }

        /// <summary>
        /// The probe point is 20 pixels below the window's top-left corner. A window at (300, 100)
        /// tests (300, 120) against the strip. matchLocation is true only for an index above 0, so
        /// a page cannot be dropped onto the home tab's position.
        /// </summary>
        static void ComputeTabIndex(KNTabContentWindow kNTabContentWindow, out int computedDisplayIndex, out bool matchLocation)
        {
            Point point = kNTabContentWindow.Location;
            point.Offset(0, 20);
            computedDisplayIndex = tabControl.GetTabIndexFromPoint(point);
            matchLocation = computedDisplayIndex > 0;
        }

        /// <summary>
        /// The crosshair is handled only when a non-home tab is selected. lastSelectedTab is
        /// updated after ResetTabState, so that ResetTabState can still release the previous tab.
        /// </summary>
        private static void TabControl_OnSelectTab(KnMultiTab tab)
        {
            // 设置是否显示十字光标
            InputManager.SetIsHandleMessage(tabControl.FindForm(), GetSelectTabIndex() != 0);

            ResetTabState(tab);

            lastSelectedTab = tab;
        }

        /// <summary>
        /// The tab whose subscriptions are currently held. It is updated on select and on inner
        /// add, and read when the selection changes or the strip is hidden.
        /// </summary>
        private static KnMultiTab lastSelectedTab = null;

        /// <summary>
        /// A tab with no configuration in Tag is treated as the home tab when its DisplayIndex is
        /// 0. Home gets quote refresh, a reference on the optional instrument and the optional
        /// toolbar group with the "Optional" item selected.
        /// </summary>
        private static void ResetTabState(KnMultiTab tab)
        {
            // 如果有最后选中的KnMultiTab，那么就要取消窗口的订阅
            // NOTE: 从自选切换到各个选项卡
            UnsubLastSelectedTabWindows(lastSelectedTab);

            Form form = tab.AimControl.FindForm();

            if (tab.AimControl == null || tab.AimControl.Tag == null)
            {
                // NOTE: 切换到自选列表
                // 自选
                if (tab.DisplayIndex == 0)
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL, true);
                    Guid insId = (Guid)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL).GetAssignData(KnOperMessage.GETGUID);
                    KnDataCenter.AddRefInstrumentsl(insId);

                    KnIAdapter toolAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTOOLS);
                    if (toolAdapter != null)
                    {
                        toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabOptionalSelected);
                        toolAdapter.SendMessage(KnOperMessage.SETTOOLITEMSELECTED, "Optional", true);
                    }
                    return;
                }
            }
            else
            {
                TabPageConfiguration tabPageConfiguration = tab.AimControl.Tag as TabPageConfiguration;

                // Remembers the form's active adapter before clearing it; it is restored below
                // only if it belongs to one of the tab's windows.
                KnIAdapter lastActiveAdapter = InputManager.GetActiveAdapter(form);
                InputManager.SetActiveAdapter(form, null);

                // NOTE: 从其它TAB切换到当前被选择的TAB
                if (tabPageConfiguration.IsLoaded == false)
                {
                    tabPageConfiguration.IsLoaded = true;
                    //  使用原始记录的状态初始存在的周期控件
                    if (!KNWindowManager.LoadTabPageWindows(tabPageConfiguration.Guid, tab.AimControl, tabPageConfiguration.RootLayoutInfoGuid))
                    {
                        CreateDefaultTabPageControl(tabPageConfiguration, tab.AimControl);
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL, false);
                    }
                }
                else
                {
                    // A page just docked back from a floating window consumes the flag here and
                    // skips the SUB loop below.
                    if (tabPageConfiguration.IsWindowToTab)
                    {
                        tabPageConfiguration.IsWindowToTab = false;
                    }
                    else
                    {
                        foreach (var item in KNWindowManager.GetTabWindows(tabPageConfiguration.Guid))
                        {
                            KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)item);
                            if (adapter != null)
                            {
                                if (adapter == lastActiveAdapter)
                                {
                                    InputManager.SetActiveAdapter(form, adapter);
                                }
                                Guid id = (Guid)adapter.GetAssignData(KnOperMessage.GETGUID);
                                KnDataCenter.AddRefInstrumentsl(id);

                                switch (adapter.GetAdapterType())
                                {
                                    case KnAdapter.ADAPTERCHART:
                                        adapter.SendMessage(KnOperMessage.SUB);
                                        break;
                                    case KnAdapter.ADAPTERTICKMAP:
                                        adapter.SendMessage(KnOperMessage.SUB);
                                        break;
                                    case KnAdapter.ADAPTERHANDICAP:
                                        adapter.SendMessage(KnOperMessage.SUB);
                                        break;
                                }
                            }
                        }
                    }
                }

                // Quote refresh for the optional list follows whether this tab holds an
                // ADAPTEROPTIONAL window, whichever branch ran above.
                bool haveMarket = KNWindowManager.GetTabWindows(tabPageConfiguration.Guid).Any(x => KnAdapters.GetAdapterFromPlugin((KnIPlugin)x).GetAdapterType() == KnAdapter.ADAPTEROPTIONAL);
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ALLOWREFRESHOPTIONAL, haveMarket);
                EnsureActiveAdapters(form, tabPageConfiguration);
            }
        }

        /// <summary>
        /// Does nothing if the tab is gone from the strip, matched by AimControl, for example after
        /// it was removed or floated out. Otherwise each instrument reference taken on selection is
        /// released, and UNSUB is sent to charts and handicap windows.
        /// </summary>
        private static void UnsubLastSelectedTabWindows(KnMultiTab lastSelectedTab)
        {
            // NOTE: 切换Tab时如果最后选择的Tab仍然存在
            if (lastSelectedTab == null ||
                !tabControl.Tabs.Any(x => x.AimControl == lastSelectedTab.AimControl))
                return;

            if (lastSelectedTab.DisplayIndex == 0)
            {
                Guid mid = (Guid)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL).GetAssignData(KnOperMessage.GETGUID);
                KnDataCenter.ReleaseInstruments(mid, false);
            }
            else
            {
                if (lastSelectedTab != null && lastSelectedTab.AimControl != null)
                {
                    TabPageConfiguration configuration = lastSelectedTab.AimControl.Tag as TabPageConfiguration;
                    if (configuration != null)
                    {
                        foreach (var item in KNWindowManager.GetTabWindows(configuration.Guid))
                        {
                            KnIAdapter adapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)item);
                            if (adapter != null)
                            {
                                Guid id = (Guid)adapter.GetAssignData(KnOperMessage.GETGUID);
                                KnDataCenter.ReleaseInstruments(id, false);

                                switch (adapter.GetAdapterType())
                                {
                                    case KnAdapter.ADAPTERCHART:
                                        adapter.SendMessage(KnOperMessage.UNSUB);
                                        break;
                                    case KnAdapter.ADAPTERTICKMAP:
                                        break;
                                    case KnAdapter.ADAPTERHANDICAP:
                                        adapter.SendMessage(KnOperMessage.UNSUB);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the strip itself creates a new tab. The previous tab is released, a
        /// configuration with default content is created for the new tab, and it becomes
        /// lastSelectedTab.
        /// </summary>
        private static void TabControl_OnInnerAddTab(KnMultiTab tab)
        {
            // 设置是否显示十字光标
            InputManager.SetIsHandleMessage(tabControl.FindForm(), GetSelectTabIndex() != 0);

            UnsubLastSelectedTabWindows(lastSelectedTab);
            AddTabPage(tab);

            lastSelectedTab = tab;
        }

        private static void TabControl_OnSwapTabs(KnMultiTab tab1, KnMultiTab tab2)
        {
            // The strip has already swapped the two tabs' contents. The configurations are
            // renumbered from the strip's order rather than looked up by display index, because a
            // deleted or floated tab leaves the saved indexes out of step with the strip's keys.
            UpdateTabPageDisplayIndex();
        }

        /// <summary>
        /// RemoveTabPage sets result to true when the user does not confirm. Mapping it to e.Cancel
        /// keeps the tab on the strip in that case.
        /// </summary>
        private static void TabControl_OnRemoveTab(KnMultiTab tab, CancelEventArgs e)
        {
            object tag = tab.AimControl.Tag;
            bool result = false;
            RemoveTabPage(tag, ref result);
            e.Cancel = result;
        }

        /// <summary>
        /// Stops tracking selection for the window whose content was removed and clears the owning
        /// tab's active adapter. The toolbar is then recomputed for the form.
        /// </summary>
        private static void KNWindowManager_OnRemoveWindowContentType(Form form, KNWindowConfiguration windowConfig, Type type)
        {
            if (form == null || windowConfig == null || windowConfig.Instance == null)
                return;

            if (type == null)
                return;

            windowConfig.IsSelectedChanged -= KNWindowConfiguration_IsSelectedChanged;

            TabPageConfiguration t = tabPageConfigurations.FirstOrDefault(x => (x.Guid == windowConfig.TabGuid));

            t.ActiveAdapter = null;
            KNTabPageManager.EnsureActiveAdapters(form, t);
        }

        /// <summary>
        /// Tracks selection for the new content, makes its adapter the owning tab's active adapter
        /// and updates the form's toolbar. The owning tab is found by matching windowConfig.TabGuid
        /// against the configurations.
        /// </summary>
        private static void KNWindowManager_OnSetWindowContentType(Form form, KNWindowConfiguration windowConfig, Type type)
        {
            if (form == null || windowConfig == null || windowConfig.Instance == null)
                return;

            if (type == null)
                return;

            windowConfig.IsSelectedChanged += KNWindowConfiguration_IsSelectedChanged;

            TabPageConfiguration t = tabPageConfigurations.FirstOrDefault(x => (x.Guid == windowConfig.TabGuid));
            t.ActiveAdapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)windowConfig.Instance);

            KNTabPageManager.EnsureActiveAdapters(form, t);
        }

        /// <summary>
        /// Only a window becoming selected changes anything; deselection leaves the tab's
        /// ActiveAdapter as it was. The form is the one hosting the window, so a floating window
        /// updates its own toolbar.
        /// </summary>
        private static void KNWindowConfiguration_IsSelectedChanged(KNWindowConfiguration kNWindowConfiguration, bool selected)
        {
            if (selected)
            {
                // 这里不会为NULL
                TabPageConfiguration t = tabPageConfigurations.FirstOrDefault(x => (x.Guid == kNWindowConfiguration.TabGuid));
                t.ActiveAdapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)kNWindowConfiguration.Instance);
                KNTabPageManager.EnsureActiveAdapters(((kNWindowConfiguration.Instance as Control).FindForm() as Form), t);
            }
        }

        /// <summary>
        /// A missing file leaves the list empty. The file is read as text and deserialized with
        /// Unicode encoding into an array of configurations.
        /// </summary>
        private static void LoadConfig()
        {
            if (System.IO.File.Exists(configRelativePath))
            {
                string xml = System.IO.File.ReadAllText(configRelativePath);
                TabPageConfiguration[] configArray = KnFileHelper.XmlDeserialize<TabPageConfiguration[]>(xml, System.Text.Encoding.Unicode);
                tabPageConfigurations.AddRange(configArray);
            }
        }

        /// <summary>
        /// Tabs are added in saved DisplayIndex order, each as an empty control whose Tag is the
        /// configuration. Renumbering afterwards closes gaps: saved indexes 1, 3 and 4 become 1, 2
        /// and 3.
        /// </summary>
        private static void InitializeUIFromConfig()
        {
            VerifyInitialization();
            foreach (var tabPageConfig in tabPageConfigurations.OrderBy(x => x.DisplayIndex))
            {
                Control tabPage = new Control();
                tabPage.Tag = tabPageConfig;
                tabControl.AddTab(tabPage, DockStyle.Fill, tabPageConfig.Text);
            }
            UpdateTabPageDisplayIndex();
        }

        /// <summary>
        /// A floating window always uses its own ToolAdapter. The main form uses the default tools
        /// adapter, and on the home tab it sets only the optional tool group and returns.
        /// </summary>
        public static void EnsureActiveAdapters(Form form, TabPageConfiguration tabPageConfiguration)
        {
            KnIAdapter toolAdapter = null;
            // 如果是分离出来的Tab，必然不是自选列表
            if (form is KNTabContentWindow)
            {
                KNTabContentWindow subTab = form as KNTabContentWindow;
                toolAdapter = subTab.ToolAdapter;
            }
            else
            {
                toolAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERTOOLS);
                if (GetSelectTabIndex() == 0)
                {
                    toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabOptionalSelected);
                    return;
                }
            }


            if (toolAdapter == null)
            {
                throw new Exception("无法找到工具条适配器");
            }

            EnsureToolState(form, tabPageConfiguration, toolAdapter);

        }
        /// <summary>
        /// If the tab has no windows, the form's active adapter is cleared and the empty-content
        /// group is shown. Otherwise the tab's ActiveAdapter becomes the form's active one and
        /// picks the group by its type. A null ActiveAdapter leaves the toolbar group unchanged.
        /// </summary>
        private static void EnsureToolState(Form form, TabPageConfiguration tabPageConfiguration, KnIAdapter toolAdapter)
        {
            if (toolAdapter == null)
                throw new ArgumentNullException("toolAdapter");

            if (toolAdapter.GetAdapterType() != KnAdapter.ADAPTERTOOLS)
                throw new ArgumentException("toolAdapter必须是ADAPTERTOOLS");

            if (KNWindowManager.GetTabWindows(tabPageConfiguration.Guid).Length == 0)
            {
                // NOTE: 如果子窗口被清空了，那么就设置为空
                InputManager.SetActiveAdapter(form, null);

                toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabNoContent);
            }
            else
            {
                InputManager.SetActiveAdapter(form, tabPageConfiguration.ActiveAdapter);

                var currentActiveAdapter = tabPageConfiguration.ActiveAdapter;

                if (currentActiveAdapter != null)
                {
                    switch (currentActiveAdapter.GetAdapterType())
                    {
                        case KnAdapter.ADAPTERTICKMAP:
                            toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabTickSelected);
                            break;
                        case KnAdapter.ADAPTERCHART:
                            toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabCandletickChartSelected);
                            // NOTE: 更新下变化
                            string periodStr = (currentActiveAdapter.GetAssignData(KnOperMessage.GETPERIODUNIT)).ToString();
                            toolAdapter.SendMessage(KnOperMessage.SETTOOLITEMSELECTED, periodStr, true);
                            break;
                        case KnAdapter.ADAPTERHANDICAP:
                            toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabHandicapSelected);
                            break;
                        case KnAdapter.ADAPTEROPTIONAL:
                            toolAdapter.SendMessage(KnOperMessage.SETTOOLGROUP, ToolGroup.TabOptionalSelected);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private static void VerifyInitialization()
        {
            if (tabControl == null || tabPageConfigurations == null)
                throw new InvalidOperationException(@"需要先初始化");
        }

        /// <summary>
        /// Always rewrites the whole file from the full list, including configurations of floating
        /// tabs.
        /// </summary>
        private static void SaveConfig()
        {
            VerifyInitialization();
            KnFileHelper.XmlSerializeToFile(tabPageConfigurations.ToArray(), configRelativePath);
        }

        /// <summary>
        /// Numbers the non-home tabs 1, 2, 3 and so on in strip order and saves. For a strip of
        /// home, A, B and C, A gets 1, B gets 2 and C gets 3. Every tab after the home tab must
        /// carry a configuration in its Tag.
        /// </summary>
        public static void UpdateTabPageDisplayIndex()
        {
            int displayIndex = 1;
            foreach (KnMultiTab multiTab in tabControl.Tabs.Skip(1))
            {
                TabPageConfiguration config = multiTab.AimControl.Tag as TabPageConfiguration;
                config.DisplayIndex = displayIndex++;
            }

            SaveConfig();
        }

        public static void AddTabPage(KnMultiTab tab)
        {
            VerifyInitialization();

            // IsLoaded is true because default content is created right away; that keeps
            // ResetTabState from loading the page again.
            TabPageConfiguration config = new TabPageConfiguration() { DisplayIndex = tab.DisplayIndex, Guid = Guid.NewGuid(), Text = tab.Text, IsLoaded = true };
            tabPageConfigurations.Add(config);

            Control tabPage = new Control();
            tabPage.Tag = config;

            CreateDefaultTabPageControl(config, tabPage);

            // The content is placed at the new tab's own display index.
            tabControl.AddControlAt(tabPage, DockStyle.Fill, tab.DisplayIndex);

            Form form = tab.AimControl.FindForm();
            InputManager.SetActiveAdapter(form, null);

            SaveConfig();
        }

        /// <summary>
        /// Gives the page a new RootLayoutInfoGuid and builds a full-size KNWindowControl, without
        /// a title bar, from the default layout. Saving here stores the new root Guid.
        /// </summary>
        private static void CreateDefaultTabPageControl(TabPageConfiguration tabPageConfig, Control tabPage)
        {
            tabPageConfig.RootLayoutInfoGuid = Guid.NewGuid();
            KNWindowLayoutInfo info = KNWindowManager.GetDefaultLayoutInfo(tabPageConfig.Guid, tabPageConfig.RootLayoutInfoGuid);
            KNWindowControl control = new KNWindowControl(info.Value1);
            control.Dock = DockStyle.Fill;
            control.IsTitlebarVisible = false;
            tabPage.Controls.Add(control);
            SaveConfig();
        }

        /// <summary>
        /// result reports cancellation: true when the dialog is not confirmed with OK, in which
        /// case nothing is removed. On OK, the page's windows are removed through its Guid and root
        /// layout Guid, and its configuration is dropped and saved.
        /// </summary>
        public static void RemoveTabPage(object tag, ref bool result)
        {
            result = false;
            DialogResult dialogResult = KnMessageShow.ShowDialog("确认要删除此选项卡？", "示例终端", MessageBoxButtons.OKCancel);
            if (dialogResult != DialogResult.OK)
            {
                result = true;
                return;
            }

            VerifyInitialization();
            TabPageConfiguration config = tag as TabPageConfiguration;

            KNWindowManager.RemoveTabPageWindows(config.Guid, config.RootLayoutInfoGuid);

            // 修改配置
            tabPageConfigurations.Remove(config);
            SaveConfig();
        }

        /// <summary>
        /// Exchanges the stored indexes of two pages found by their current DisplayIndex. Swapping
        /// 2 and 4 gives the page at 2 the index 4 and the page at 4 the index 2. Requests naming
        /// the home index 0, or the same index twice, are ignored.
        /// </summary>
        public static void SwapDisplayIndex(int tabPageIndex1, int tabPageIndex2)
        {
            VerifyInitialization();
            if (tabPageIndex1 == 0 || tabPageIndex2 == 0)
                return;

            if (tabPageIndex1 == tabPageIndex2)
                return;

            var config1 = GetConfigurationFromDisplayIndex(tabPageIndex1);
            var config2 = GetConfigurationFromDisplayIndex(tabPageIndex2);

            config1.DisplayIndex = tabPageIndex2;
            config2.DisplayIndex = tabPageIndex1;

            SaveConfig();
        }
        /// <summary>
        /// Returns the first configuration with that index, or null if none has it.
        /// </summary>
        public static TabPageConfiguration GetConfigurationFromDisplayIndex(int displayIndex)
        {
            VerifyInitialization();
            return tabPageConfigurations.FirstOrDefault(x => x.DisplayIndex == displayIndex);
        }


    }
}
