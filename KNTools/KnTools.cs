/*
 * Draws a toolbar of custom buttons on a single UserControl and turns clicks on them into adapter
 * messages for chart, tick-map, grid and tab components. The buttons live in DictionaryToolBtns,
 * keyed by name. They are either read back from a binary file or built in code, then laid out left
 * to right by CheckAllBtn and painted into an off-screen bitmap by RefrenshAllBtn. Mouse moves set
 * hover flags and the tooltip, and a mouse-down on a button updates the selection and calls
 * ToolClick. ToolClick first tries to act on the form's active adapter and otherwise falls back to
 * broadcasting by the selected tab's name. Initialize must run before Load: it registers the
 * adapter whose events (selection, style, tool group) change the shared dictionary, and Load
 * starts that adapter only after the buttons exist.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.UI;
using KNMultiTab;
using KNMultiWindow;
using TorriBex.KnMessageBox;
using TorriBex.KnUserDrawLineBox;
using KNPlugin;
using KNTools.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace KNTools
{
    /// <summary>
    /// Plugin control that the host reaches through GetControl; it reports itself as a
    /// plugin_knTool plugin and paints every button itself rather than using child controls.
    /// </summary>
    public class KnTools : UserControl, KnIPlugin
    {
        /// <summary>
        /// Maps button name to button; key and Name are the same for code-built buttons. Layout,
        /// painting and the menu all walk this dictionary in its enumeration order, and several
        /// methods index fixed keys such as "Market" directly, so a missing key there throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<string, KnToolBtn> DictionaryToolBtns = new Dictionary<string, KnToolBtn>();

        /// <summary>
        /// Created on demand by ShowDrawLineBox and stays null until the menu's draw-line-box item
        /// is first chosen.
        /// </summary>
        private KnDrawLineBox drawLineBox;
        /// <summary>
        /// Never added to the dictionary; it only supplies the text, name and tag of the last menu
        /// item. IniSelectBtn recreates it.
        /// </summary>
        private KnToolBtn drawLineBoxBtn = new KnToolBtn();
        /// <summary>
        /// Expand button drawn after the last button that fits. Its X plus one button width is the
        /// right edge beyond which MouseMove and MouseDown do nothing, and clicking it opens the
        /// visibility menu.
        /// </summary>
        private KnToolBtn selectBtn = new KnToolBtn();
        /// <summary>
        /// Message endpoint for this toolbar; registered in Initialize, started at the end of Load
        /// and disposed in UnInitialize.
        /// </summary>
        private KnToolsAdapter adapter = new KnToolsAdapter();
        /// <summary>
        /// Supplies every size, margin and colour used for layout and drawing;
        /// adapter_OnSetToolsStyle replaces it.
        /// </summary>
        private KnToolStyle toolStyle = new KnToolStyle();
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();
        /// <summary>
        /// Refresh cooldown flag. RefreshCD clears it and a background thread sets it back about
        /// three seconds later; both refresh paths in ToolClick check it before refreshing.
        /// </summary>
        private bool canRefresh = true;
        /// <summary>
        /// Source of the localised button captions that GetResources reads while building buttons
        /// in code.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(KnTools));

        private IContainer components;
        private ContextMenuStrip menuStrip;
        private ToolTip toolTip;

        /// <summary>
        /// Only creates the designer components; adapter events are hooked later by Initialize.
        /// </summary>
        public KnTools()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registers the adapter under this control and hooks its four events. The handlers read
        /// and write DictionaryToolBtns, which Load fills afterwards.
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter, this);
            adapter.OnSetAllToolsSelected += new KnToolsAdapter.SetAllToolsSelected(adapter_OnSetAllToolsSelected);
            adapter.OnSetToolsSelected += new KnToolsAdapter.SetToolsSelected(adapter_OnSetToolsSelected);
            adapter.OnSetToolsStyle += new KnToolsAdapter.SetToolsStyle(adapter_OnSetToolsStyle);
            adapter.OnSetToolGroupEnabled += Adapter_OnSetToolGroupEnabled;
        }

        /// <summary>
        /// Forwards a tool group from the adapter to SetToolEnableState, which also repaints the
        /// bar.
        /// </summary>
        private void Adapter_OnSetToolGroupEnabled(ToolGroup toolGroup)
        {
            SetToolEnableState(toolGroup);
        }

        /// <summary>
        /// Accepts and ignores any parameters.
        /// </summary>
        public void SetParam(params object[] param) { }

        /// <summary>
        /// Only the adapter is disposed here; the control itself is disposed through Dispose.
        /// </summary>
        public void UnInitialize()
        {
            adapter.Dispose();
        }

        /// <summary>
        /// Plugin id comes from the resource string pluginId.
        /// </summary>
        public string GetPluginID() { return Properties.Resources.pluginId; }

        public object GetControl() { return this; }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.plugin_knTool;
        }

        #region 实体事件

        /// <summary>
        /// Runs the start-up in order: height from the style, buttons, images, enabled state,
        /// tooltip, mouse handlers, then adapter.Start. Start comes last, after the dictionary and
        /// images exist, which the event handlers depend on.
        /// </summary>
        private void KnToolsShow_Load(object sender, EventArgs e)
        {
            // The control height follows the style instead of the designer value.
            this.Height = toolStyle.ToolHeight;

            // Fills DictionaryToolBtns from the saved file or builds it in code, and places
            // selectBtn.
            IniDictionaryToolBtns();

            // Reassigns every button image from the current skin, whether the buttons came from
            // the file or were just built.
            ResetButtonImage();

            // IsEnabled is not stored and starts false, so every button is enabled here until a
            // screen sends its own group.
            SetToolEnableState(ToolGroup.Default);

            // Tooltip timings in milliseconds: shown for 5000, appears after 100, and 300 before
            // another tip replaces it. ShowAlways keeps tips working when the form is not active.
            toolTip.AutoPopDelay = 5000;
            toolTip.InitialDelay = 100;
            toolTip.ReshowDelay = 300;
            toolTip.ShowAlways = true;

            // MouseMove and MouseDown are hooked here, while MouseLeave, Paint and SizeChanged are
            // hooked in InitializeComponent.
            this.MouseMove += new MouseEventHandler(KnToolsShow_MouseMove);
            this.MouseDown += new MouseEventHandler(KnTools_MouseDown);

            adapter.Start();

            // Menu items use the shared default menu font.
            menuStrip.Font = KnFontHelper.MenuDefaultFont;
        }

        /// <summary>
        /// Applies a new style: menu renderer, background colour, a rebuilt selectBtn at its
        /// current X with the new sizes and image, images for the new skin, and a full repaint. An
        /// open draw-line box is restyled as well.
        /// </summary>
        void adapter_OnSetToolsStyle(ref KnToolStyle style)
        {
            toolStyle = style;
            renderer.SetToolStripType(style.toolStripStyle);
            this.BackColor = toolStyle.ToolBackColor;

            // IniSelectBtn also recreates drawLineBoxBtn, so both helper buttons pick up the new
            // style.
            IniSelectBtn(selectBtn.X);

            ResetButtonImage();

            RefrenshAllBtn(this.CreateGraphics());

            // Only a box that exists and is showing is restyled; a closed box gets the style when
            // ShowDrawLineBox opens it again.
            if (drawLineBox != null && drawLineBox.Visible)
                drawLineBox.SetStyle(toolStyle.lineBoxStyle);
        }

        /// <summary>
        /// Single-button selection request from the adapter; SetToolSelect applies the group rules.
        /// </summary>
        void adapter_OnSetToolsSelected(string name, bool isSelected)
        {
            SetToolSelect(name, isSelected);
        }

        /// <summary>
        /// Sets IsSelect on every button, disabled or hidden ones included, without the group rules
        /// of FreshenButtonSelect, then lays out and repaints the whole bar.
        /// </summary>
        void adapter_OnSetAllToolsSelected(bool isSelected)
        {
            foreach (var item in DictionaryToolBtns)
            {
                item.Value.IsSelect = isSelected;
            }

            CheckAllBtn();
            RefrenshAllBtn(this.CreateGraphics());
        }

        /// <summary>
        /// Changes only the first button whose Name matches, and only if its state differs, so a
        /// repeated request does no drawing. An unknown name does nothing. Asking to select an
        /// OPERATE or DRAWLINETOOL button leaves it unselected, because FreshenButtonSelect treats
        /// those as momentary.
        /// </summary>
        private void SetToolSelect(string name, bool isSelected)
        {
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Name == name && item.Value.IsSelect != isSelected)
                {
                    FreshenButtonSelect(item.Value, isSelected);
                    break;
                }
            }
        }

        /// <summary>
        /// Hover tracking. selectBtn gets tooltip and cursor updates, and each eligible button is
        /// redrawn only when its hover state flips.
        /// </summary>
        private void KnToolsShow_MouseMove(object sender, MouseEventArgs e)
        {
            // Past the right edge of selectBtn the tooltip is hidden and the cursor reset. Hover
            // flags are left as they are; MouseLeave clears them.
            if (e.X > selectBtn.X + toolStyle.ToolButtonWidth)
            {
                toolTip.Hide(this);
                Cursor = Cursors.Default;
                return;
            }

            bool isMouseIn = false;
            // selectBtn is not redrawn on hover because its three images are the same.
            isMouseIn = selectBtn.VerfyEnter(e.Location);
            if (selectBtn.IsMouseIn != isMouseIn)
            {
                selectBtn.IsMouseIn = isMouseIn;
                UseToolTip(selectBtn);
                Cursor = isMouseIn ? Cursors.Hand : Cursors.Default;
            }

            // Disabled, hidden and overflowing buttons are skipped, so they never show a hover
            // image or tooltip.
            foreach (var item in DictionaryToolBtns)
            {
                KnToolBtn button = item.Value as KnToolBtn;
                if (button.IsEnabled && button.Visible && !item.Value.OverWidth)
                {
                    isMouseIn = button.VerfyEnter(e.Location);
                    if (button.IsMouseIn != isMouseIn)
                    {
                        button.IsMouseIn = isMouseIn;
                        InvokeShowButton(this.CreateGraphics(), button);
                        UseToolTip(button);
                    }
                }
            }

            // The final cursor depends on whether any button in the whole dictionary still has
            // IsMouseIn set: a hand if so, the default arrow otherwise.
            if (DictionaryToolBtns.ToArray().Where(a => a.Value.IsMouseIn).Count() == 0)
            {
                Cursor = Cursors.Default;
                return;
            }
            Cursor = Cursors.Hand;
        }

        #endregion

        #region UI
        /// <summary>
        /// The tooltip text is the button's Text. When the pointer leaves a button the tip is
        /// hidden instead of cleared, so the next hovered button sets its own text.
        /// </summary>
        private void UseToolTip(KnToolBtn toolBtn)
        {
            if (toolBtn.IsMouseIn)
                toolTip.SetToolTip(this, toolBtn.Text);
            else
                toolTip.Hide(this);
        }

        /// <summary>
        /// Sets enabled and selected flags for a screen state, then repaints. Default enables
        /// everything and keeps the current selection. The tab groups first disable and deselect
        /// every button, then re-enable a fixed set. The tick group, for example, enables the
        /// KLINETIMESET period buttons plus Market, Optional, Tick, Candlestick, DrawLineOrder and
        /// Refresh, and selects Tick. A group with no case only repaints.
        /// </summary>
        public void SetToolEnableState(ToolGroup toolGroup)
        {
            switch (toolGroup)
            {
                case ToolGroup.Default:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = true;
                    }
                    break;
                case ToolGroup.TabNoContent:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = false;
                        item.Value.IsSelect = false;
                    }
                    // Market and Optional are indexed directly, so these keys must exist; for
                    // tab-content-window toolbars built in code they are never added.
                    this.DictionaryToolBtns["Market"].IsEnabled = true;
                    this.DictionaryToolBtns["Optional"].IsEnabled = true;
                    break;
                case ToolGroup.TabTickSelected:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = false;
                        item.Value.IsSelect = false;
                        if (item.Value.ToolType == ToolType.KLINETIMESET)
                            item.Value.IsEnabled = true;
                    }
                    this.DictionaryToolBtns["Market"].IsEnabled = true;
                    this.DictionaryToolBtns["Optional"].IsEnabled = true;
                    this.DictionaryToolBtns["Tick"].IsEnabled = true;
                    this.DictionaryToolBtns["Candlestick"].IsEnabled = true;
                    this.DictionaryToolBtns["DrawLineOrder"].IsEnabled = true;
                    this.DictionaryToolBtns["Tick"].IsSelect = true;
                    this.DictionaryToolBtns["Refresh"].IsEnabled = true;
                    break;
                // The candlestick-chart group is the only tab group that leaves every button
                // enabled; it selects only Candlestick.
                case ToolGroup.TabCandletickChartSelected:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = true;
                        item.Value.IsSelect = false;
                    }
                    this.DictionaryToolBtns["Candlestick"].IsSelect = true;
                    break;
                case ToolGroup.TabOptionalSelected:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = false;
                        item.Value.IsSelect = false;
                    }
                    this.DictionaryToolBtns["Market"].IsEnabled = true;
                    this.DictionaryToolBtns["Optional"].IsEnabled = true;
                    this.DictionaryToolBtns["Optional"].IsSelect = true;
                    break;
                // Same enabled set as TabNoContent; the two cases differ only in the value they
                // are reached by.
                case ToolGroup.TabHandicapSelected:
                    foreach (var item in DictionaryToolBtns)
                    {
                        item.Value.IsEnabled = false;
                        item.Value.IsSelect = false;
                    }
                    this.DictionaryToolBtns["Market"].IsEnabled = true;
                    this.DictionaryToolBtns["Optional"].IsEnabled = true;
                    break;
            }

            // Repaints without CheckAllBtn, so button positions stay the same; only images change
            // with the new flags.
            RefrenshAllBtn(this.CreateGraphics());
        }

        /// <summary>
        /// Click handling in three steps: open the visibility menu when selectBtn is hit, check the
        /// instrument for Tick and Candlestick, then select and run the first button hit.
        /// </summary>
        private void KnTools_MouseDown(object sender, MouseEventArgs e)
        {
            // Uses the same right-edge cut-off as MouseMove.
            if (e.X > selectBtn.X + toolStyle.ToolButtonWidth)
                return;

            // 选择
            if (selectBtn.VerfyEnter(e.Location))
            {
                // Opens the menu at the click's X, one pixel below the bar, in screen coordinates.
                Point point = this.PointToScreen(new Point(e.Location.X, this.Height + 1));

                // The menu is rebuilt on each open so its item images reflect the current
                // visibility.
                IniMenuStripItems();

                menuStrip.Renderer = renderer;
                menuStrip.Show(point.X, point.Y);

                // Opening the menu asks the chart to redraw its lines and cancels any custom line
                // drawing in progress. The method then continues into the button loops.
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REDRAWLINES);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CANCLEDRAWINGCUSTOMLINE);
            }

            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible && !item.Value.OverWidth && item.Value.IsEnabled && item.Value.VerfyEnter(e.Location))
                {
                    // 合法性检查
                    KnAdapter adapterType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString() == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;
                    // Only Tick and Candlestick are checked. The instrument comes from the view on
                    // show (tick map or chart), otherwise from the last grid's selected row,
                    // falling back to the other grid when that row is empty.
                    if (item.Value.Name == "Tick" || item.Value.Name == "Candlestick")
                    {
                        string instId = string.Empty;
                        string statusValue = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();
                        KNInstrumentField insField = new KNInstrumentField();
                        if (statusValue == "Tick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                        else if (statusValue == "Candlestick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                        else
                        {
                            // The "as string" cast turns a non-string result into null, which
                            // IsNullOrEmpty then treats like an empty row.
                            instId = KnAdapters.GetAssignData(adapterType, KnOperMessage.GETSELECTEDROW) as string;
                            if (string.IsNullOrEmpty(instId))
                            {
                                if (adapterType == KnAdapter.ADAPTEROPTIONAL)
                                    instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                                else if (adapterType == KnAdapter.ADAPTERMARKETGRID)
                                    instId = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                            }
                        }
                        // An instrument that GetInstrumentInfo cannot resolve ends the click, with
                        // no selection change and no dispatch.
                        if (!KnDataCenter.GetInstrumentInfo(instId, ref insField))
                            return;
                        // For instrument types that cannot switch to a detail view, a dialog names
                        // the requested view (tick or candlestick) and the click ends.
                        if (!KnDataCenter.CanSwitchToDetailInfo(insField.fieldType))
                        {
                            KnMessageShow.ShowDialog(String.Format("组合合约暂不支持查看{0}！", (item.Value.Name == "Tick" ? "分时" : "K线")), "提示");
                            return;
                        }
                    }
                }
            }

            // Dispatch step. Hover is cleared on each eligible button visited up to the hit one.
            // The break means a single click runs at most one button.
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible && !item.Value.OverWidth && item.Value.IsEnabled)
                {
                    KnToolBtn button = item.Value;
                    button.IsMouseIn = false;
                    if (button.VerfyEnter(e.Location))
                    {
                        // 确保仅该按钮被选中
                        FreshenButtonSelect(button, true);

                        // 调用状态机函数
                        ToolClick(button);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Updates selection for one button and redraws each changed button straight onto the
        /// control. Deselecting always applies. When selecting, OPERATE and DRAWLINETOOL buttons
        /// are reset to unselected because they act once. FUNC buttons behave like radio buttons
        /// among themselves, and KLINETIMESET buttons do the same within their own group. Any other
        /// tool type is left untouched.
        /// </summary>
        private void FreshenButtonSelect(KnToolBtn button, bool isSelected)
        {
            Graphics graphics = this.CreateGraphics();

            if (!isSelected)
            {
                button.IsSelect = false;
                InvokeShowButton(graphics, button);
                return;
            }

            switch (button.ToolType)
            {
                default:
                    return;
                case ToolType.OPERATE:
                    button.IsSelect = false;
                    InvokeShowButton(graphics, button);
                    return;
                case ToolType.DRAWLINETOOL:
                    button.IsSelect = false;
                    InvokeShowButton(graphics, button);
                    return;
                case ToolType.FUNC:
                    // Every FUNC button except Candlestick also clears any selected button of
                    // another type. Selecting Tick while Day and Candlestick are selected
                    // therefore clears Day here and Candlestick in the next loop, while selecting
                    // Candlestick keeps Day selected.
                    if (button.Name != "Candlestick")
                    {
                        foreach (var item in DictionaryToolBtns)
                        {
                            if (item.Value.ToolType != button.ToolType && item.Value.IsSelect == true)
                            {
                                item.Value.IsSelect = false;
                                InvokeShowButton(graphics, item.Value);
                            }
                        }
                    }

                    // Radio step: the clicked button is marked selected and any other selected
                    // button of the same type is cleared.
                    foreach (var item in DictionaryToolBtns)
                    {
                        if (item.Value.ToolType == button.ToolType)
                        {
                            if (item.Value.Name == button.Name)
                            {
                                item.Value.IsSelect = true;
                                InvokeShowButton(graphics, item.Value);
                            }
                            else if (item.Value.IsSelect == true)
                            {
                                item.Value.IsSelect = false;
                                InvokeShowButton(graphics, item.Value);
                            }
                        }
                    }
                    break;
                // Selecting a period clears only other periods, so the selected FUNC button such
                // as Candlestick stays highlighted.
                case ToolType.KLINETIMESET:
                    foreach (var item in DictionaryToolBtns)
                    {
                        if (item.Value.ToolType == button.ToolType)
                        {
                            if (item.Value.Name == button.Name)
                            {
                                item.Value.IsSelect = true;
                                InvokeShowButton(graphics, item.Value);
                            }
                            else if (item.Value.IsSelect == true)
                            {
                                item.Value.IsSelect = false;
                                InvokeShowButton(graphics, item.Value);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Set by the host before Load. When true, the navigation buttons (Back, Optional, Market,
        /// Tick, Candlestick, HandicapVisible) are hidden or never built, and menu or draw-line-box
        /// visibility changes are not saved.
        /// </summary>
        public bool IsTabContentWindowTool { get; set; }

        /// <summary>
        /// Switches the window that hosts the active adapter to the chart or tick-map content,
        /// keeping its InstrumentId. It throws on a null adapter or any other adapter type. It sets
        /// handled to false when the window control is not found, when no window type carries a
        /// description attribute with that adapter type, or when the window has no string
        /// InstrumentId. On success it leaves handled unchanged, so the caller's initial true
        /// stands.
        /// </summary>
        private static void HandleCandlestickOrTickMap(KnIAdapter activeAdapter, KnAdapter adapterType, ref bool handled)
        {
            if (activeAdapter == null)
                throw new ArgumentNullException("activeAdapter");
            if (adapterType != KnAdapter.ADAPTERCHART && adapterType != KnAdapter.ADAPTERTICKMAP)
                throw new ArgumentOutOfRangeException("adapterType只能是K线或分时适配器类型中的一个");

            var winControl = KNWindowManager.GetWindowControl(activeAdapter);
            if (winControl == null)
            {
                handled = false;
                return;
            }

            var windowConfig = winControl.WindowConfiguration;
            // Picks the first registered window type whose KNWindowDescriptionAttribute names the
            // requested adapter type; Item1 is the window's Type.
            var candlestickKvp = KNWindowManager.GetWindowTypes().FirstOrDefault(x => (x.Item1.GetCustomAttributes(false).FirstOrDefault(t => t is KNWindowDescriptionAttribute) as KNWindowDescriptionAttribute).AdapterType == adapterType);
            if (candlestickKvp == null)
            {
                handled = false;
                return;
            }

            // The id is read only when the window's parameters exist, contain "InstrumentId" and
            // hold a string there; anything else gives null.
            var instrumentId = winControl.Window.Parameters == null ? null : (winControl.Window.Parameters.ContainsKey("InstrumentId") ? winControl.Window.Parameters["InstrumentId"] as string : null);
            if (string.IsNullOrEmpty(instrumentId))
            {
                handled = false;
                return;
            }

            // The new content receives only the instrument id; no other parameters from the old
            // window are carried over.
            var parameters = new[] { new KeyValuePair<string, object>("InstrumentId", instrumentId) };
            // Replaces the content inside the same tab, identified by the window configuration's
            // TabGuid.
            KNWindowManager.SetContent(windowConfig.TabGuid, winControl, candlestickKvp.Item1, parameters);
        }

        /// <summary>
        /// Runs the action for a clicked button. On forms that handle messages through
        /// InputManager, the button acts on the active adapter, and the method returns if handled
        /// is still true. Otherwise, or when handled was cleared, it falls through to the block
        /// below, which broadcasts by the selected tab's name. handled starts true and is cleared
        /// only for a missing active adapter, for Market and Optional, or by
        /// HandleCandlestickOrTickMap. A button whose action does not fit the active adapter type,
        /// such as ZoomIn on a tick map, therefore does nothing.
        /// </summary>
        private void ToolClick(KnToolBtn button)
        {
            bool handled = true;
            if (InputManager.GetIsHandleMessage(FindForm()))
            {
                var form = FindForm();
                var activeAdapter = InputManager.GetActiveAdapter(form);
                if (activeAdapter == null)
                {
                    handled = false;
                }
                else
                {
                    var adapterType = activeAdapter.GetAdapterType();
                    // Handles buttons by name first; period, draw-line-order, refresh, clear-line
                    // and draw-tool buttons are then handled by tool type below.
                    switch (button.Name)
                    {
                        // Market and Optional clear handled so the broadcast block performs the
                        // tab switch.
                        case "Market":
                            handled = false;
                            break;
                        case "Optional":
                            handled = false;
                            break;
                        case "Candlestick":
                            HandleCandlestickOrTickMap(activeAdapter, KnAdapter.ADAPTERCHART, ref handled);
                            break;
                        case "Tick":
                            HandleCandlestickOrTickMap(activeAdapter, KnAdapter.ADAPTERTICKMAP, ref handled);
                            break;
                        case "UpChangeInstrument":
                            // Row stepping applies only to the optional grid: -1 moves up a row, 1
                            // moves down.
                            if (adapterType == KnAdapter.ADAPTEROPTIONAL)
                            {
                                activeAdapter.SendMessage(KnOperMessage.CHANGESELECTEDROW, -1);
                            }
                            break;
                        case "DownChangeInstrument":
                            if (adapterType == KnAdapter.ADAPTEROPTIONAL)
                            {
                                activeAdapter.SendMessage(KnOperMessage.CHANGESELECTEDROW, 1);
                            }
                            break;
                        case "TrunLeft":
                            // Scroll and zoom apply only when a chart is active: left sends 500,
                            // right -500, zoom in 5, zoom out -5.
                            if (adapterType == KnAdapter.ADAPTERCHART)
                            {
                                activeAdapter.SendMessage(KnOperMessage.SCROLLCHART, 500);
                            }
                            break;
                        case "TrunRight":
                            if (adapterType == KnAdapter.ADAPTERCHART)
                            {
                                activeAdapter.SendMessage(KnOperMessage.SCROLLCHART, -500);
                            }
                            break;
                        case "ZoomIn":
                            if (adapterType == KnAdapter.ADAPTERCHART)
                            {
                                activeAdapter.SendMessage(KnOperMessage.ZOOMCHART, 5);
                            }
                            break;
                        case "ZoomOut":
                            if (adapterType == KnAdapter.ADAPTERCHART)
                            {
                                activeAdapter.SendMessage(KnOperMessage.ZOOMCHART, -5);
                            }
                            break;
                    }

                    // A period button on a tick map first turns the tick window into a chart
                    // window. The active adapter is then read again so the period messages reach
                    // the new chart rather than the old tick map.
                    if (button.ToolType == ToolType.KLINETIMESET)
                    {
                        if (adapterType == KnAdapter.ADAPTERTICKMAP)
                        {
                            // 当前在分时图画面，切换到K线图
                            KNWindowControl winControl = KNWindowManager.GetWindowControl(activeAdapter);
                            var candlestickKvp = KNWindowManager.GetWindowTypes().FirstOrDefault(x => (x.Item1.GetCustomAttributes(false).FirstOrDefault() as KNWindowDescriptionAttribute).AdapterType == KnAdapter.ADAPTERCHART);
                            KNWindowManager.ChangeContentType(winControl, candlestickKvp.Item1);

                            activeAdapter = InputManager.GetActiveAdapter(form);
                            adapterType = activeAdapter.GetAdapterType();
                        }

                        // Custom asks the chart to open its own period setting; nothing is sent
                        // when the active adapter is not a chart.
                        if (button.Name == "Custom")
                        {
                            if (adapterType == KnAdapter.ADAPTERCHART)
                                activeAdapter.SendMessage(KnOperMessage.CUSTOMCYCLE);
                        }
                        else
                        {
                            // GetUnitPeriod maps the button name, for example "FifteenMinutes" to
                            // unit 1 and period 15, which is then sent as CUTPERIODUNIT(1, 15).
                            int unit = 1, period = 1;
                            GetUnitPeriod(button.Name, out unit, out period);

                            if (adapterType == KnAdapter.ADAPTERCHART)
                            {
                                activeAdapter.SendMessage(KnOperMessage.CUTPERIODUNIT, unit, period);

                                // A detached tab content window keeps its page configuration in
                                // the form's Tag; otherwise the selected tab page of the main tab
                                // control is used. EnsureActiveAdapters then runs for that page
                                // after the period change.
                                var tabPageConfig = ((form is KNTabContentWindow) ? form.Tag as TabPageConfiguration : KNTabPageManager.GetSelectedTabPageConfiguration());
                                if (tabPageConfig != null)
                                    KNTabPageManager.EnsureActiveAdapters(form, tabPageConfig);
                            }
                        }
                    }
                    else if (button.ToolType == ToolType.OPERATE)
                    {
                        // Drawing-line orders need a chart or tick map and at least one connected
                        // account; with no connection the trade login form is shown instead.
                        if (button.Name == "DrawLineOrder")
                        {
                            if (adapterType == KnAdapter.ADAPTERCHART || adapterType == KnAdapter.ADAPTERTICKMAP)
                            {
                                if (KnDataCenter.AccountConnectStatus.Count > 0)
                                {
                                    // 判断合约类型是否支持该功能
                                    var dictionaryObj = activeAdapter.GetAssignData(KnOperMessage.GETINSTRUMENT);
                                    // An active adapter that reports no instrument ends the click
                                    // without a message.
                                    if (dictionaryObj == null)
                                    {
                                        return;
                                    }
                                    var instrumentId = dictionaryObj.ToString();
                                    ElteRio.KNInstrumentField field = new ElteRio.KNInstrumentField();
                                    // AdjustInstrumentId fills field from the id, and its
                                    // fieldType decides whether this instrument type may place
                                    // drawing-line orders.
                                    KnMsApi.AdjustInstrumentId(instrumentId, out field);
                                    if (!KnDataCenter.JudgeTradeAuthority(field.fieldType))
                                    {
                                        KnMessageShow.ShowDialog(string.Format("{0}不支持画线下单！", KnDataCenter.ReflectionInstrumentType(field.fieldType)), "提示");
                                        return;
                                    }

                                    // Unless the user chose not to see it again, the risk tip is
                                    // opened and its result read at once; a false result stops the
                                    // order panel from opening.
                                    if (!KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind)
                                    {
                                        KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, true);
                                        bool dailogResult = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT);
                                        if (!dailogResult)
                                            return;
                                    }

                                    // The draw-line panel gets the skin's line style and the
                                    // owning form, then is shown.
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, KnDataCenter.KnFormSkin.drawLineStyle, this.FindForm());
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.SHOWDRAWLINE);
                                }
                                else
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SHOWTRADELOGINFORM);
                            }
                        }
                        else if (button.Name == "Refresh")
                        {
                            // While the cooldown runs, Refresh is ignored. A tick refresh here
                            // does not start the cooldown; a chart refresh starts it through
                            // HandleRefresh.
                            if (!canRefresh)
                                return;

                            if (adapterType == KnAdapter.ADAPTERTICKMAP)
                                activeAdapter.SendMessage(KnOperMessage.REFRESH);
                            else if (adapterType == KnAdapter.ADAPTERCHART)
                                HandleRefresh(activeAdapter, adapterType);
                        }
                        else if (button.Name == "ClearLine")
                        {
                            // Clearing lines applies to the chart or tick map that is active, and
                            // to nothing else.
                            if (adapterType == KnAdapter.ADAPTERCHART || adapterType == KnAdapter.ADAPTERTICKMAP)
                            {
                                activeAdapter.SendMessage(KnOperMessage.CLEARALLLINES);
                            }
                        }
                    }
                    else if (button.ToolType == ToolType.DRAWLINETOOL)
                    {
                        // Draw tools reach only a chart: line buttons send their lineType and
                        // function buttons send their buttonType.
                        if (adapterType == KnAdapter.ADAPTERCHART)
                        {
                            if (button.type == KnDrawLineBoxType.Line)
                            {
                                activeAdapter.SendMessage(KnOperMessage.RECEIVEDRAWLINETYPE, button.lineType);
                            }
                            else if (button.type == KnDrawLineBoxType.FuncButton)
                            {
                                activeAdapter.SendMessage(KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON, button.buttonType);
                            }
                        }
                    }
                }

                if (handled)
                    return;
            }

            #region 旧代码
            {
                // Older path, steered by two strings from the tab adapter: the last used grid
                // ("Market" or other) and the selected tab's name, which is compared with "Tick"
                // and "Candlestick".
                string adapterStatus = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString();
                KnAdapter currentType = adapterStatus == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;
                string statusValue = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();

                // Every click on this path first redraws chart lines, cancels custom drawing on
                // chart and tick map, and closes the draw-line panel; DrawLineOrder reopens the
                // panel further down.
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.REDRAWLINES);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CANCLEDRAWINGCUSTOMLINE);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CANCLEDRAWINGCUSTOMLINE);
                KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.CLOSEDRAWLINE);

                // 进入分类或周期状态,开启状态处理
                if (button.ToolType == ToolType.FUNC)
                {
                    // FUNC buttons switch the tab. Optional also forces tab index 0 when another
                    // tab is selected, then the tab named after the button is selected.
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETHANDLEBREAK, false);
                    if (KNTabPageManager.GetSelectTabIndex() != 0 && button.Name == "Optional")
                        KNTabPageManager.SetSelectedTabIndex(0);
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, button.Name, true);
                    if (button.Name == "Market" || button.Name == "Optional")
                    {
                        // Because instId starts empty, the environment value for "Optional" is
                        // always taken first. It is then replaced by the tick or chart instrument
                        // when one of those views is showing, and by the optional grid's selected
                        // row if it is still empty.
                        string instId = string.Empty;
                        if (instId == string.Empty)
                            instId = KnDataCenter.GetEnvironmentIns("Optional");
                        if (statusValue == "Tick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                        else if (statusValue == "Candlestick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                        if (instId == string.Empty)
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();

                        // Market and Optional clear the chart, hide the optional panel, point the
                        // optional grid and market at instId, and show the position panel. Every
                        // other FUNC button hides the position panel.
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA);
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.HIDEOPTIONAL);
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SELECTEDCOLUMNCHANGE, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CUTMARKETINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.SHOWPOSITIONPANEL, true);
                    }
                    else
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.SHOWPOSITIONPANEL, false);
                    }

                    if (button.Name == "Candlestick")
                    {
                        // The instrument comes from the last grid's selected row, or from the tick
                        // map when moving from Tick, with the market grid's row as a last
                        // fallback. The chart's current period is read before the instrument
                        // change.
                        string instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();
                        string periodStr = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETPERIODUNIT).ToString();
                        if (statusValue == "Tick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                        if (instId == "")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();

                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instId);
                        // The skin change carries the period unit from the candlestick chart
                        // along with the new chart.
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, periodStr, true);
                    }

                    if (button.Name == "Tick")
                    {
                        // Mirrors the Candlestick case: the chart instrument is used when moving
                        // from Candlestick, then the chart is cleared and the handicap and tick
                        // map switch to instId.
                        string instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();
                        if (statusValue == "Candlestick")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                        if (instId == "")
                            instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();

                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instId);
                    }
                }
                else if (button.ToolType == ToolType.KLINETIMESET)
                {
                    // Works out the instrument from the view on show, the same way MouseDown does.
                    // The non-custom branch reads it again after the period change.
                    string instId = string.Empty;
                    if (statusValue == "Tick")
                        instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                    else if (statusValue == "Candlestick")
                        instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                    else
                    {
                        instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW) as string;
                        if (string.IsNullOrEmpty(instId))
                        {
                            if (currentType == KnAdapter.ADAPTEROPTIONAL)
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                            else if (currentType == KnAdapter.ADAPTERMARKETGRID)
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                        }
                    }
                    if (button.Name == "Custom")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUSTOMCYCLE);
                    }
                    else
                    {
                        int unit = 1, period = 1;
                        GetUnitPeriod(button.Name, out unit, out period);

                        // The period is sent to the chart before the instrument, so the chart
                        // loads the new instrument at the new period.
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTPERIODUNIT, unit, period);
                        instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();

                        // 发送合约代码消息
                        if (statusValue != "Candlestick")
                        {
                            if (statusValue == "Tick")
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                            if (instId == "")
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();

                            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instId);
                        }

                        KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETHANDLEBREAK, false);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Candlestick", true);
                        // Keeps the Candlestick button in step with the tab. Its FUNC rule leaves
                        // the period just chosen selected.
                        SetToolSelect("Candlestick", true);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.SHOWPOSITIONPANEL, false);
                    }
                }
                else if (button.ToolType == ToolType.OPERATE)
                {
                    // Back clears the chart, closes the draw-line panel and steps back through the
                    // data centre's operation record.
                    if (button.Name == "Back")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARCHARTDATA);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.CLOSEDRAWLINE);
                        KnDataCenter.ReturnOperRecord();
                    }
                    else if (button.Name == "DrawLineOrder")
                    {
                        // On this path drawing-line orders also wait for the settlement
                        // confirmation; until it has arrived a dialog explains this and nothing
                        // opens.
                        if (!KnDataCenter.RspSettlementConfirm)
                        {
                            KnMessageShow.ShowDialog("结算单尚未返回，交易功能暂不能使用，请等待结算单返回或重启终端！", "提示");
                            return;
                        }

                        if (KnDataCenter.AccountConnectStatus.Count > 0)
                        {
                            string instId = string.Empty;

                            if (statusValue == "Tick")
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                            else if (statusValue == "Candlestick")
                                instId = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                            else
                                instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();

                            // An empty instrument ends the click quietly, before any authority
                            // check or dialog.
                            if (instId == string.Empty)
                                return;

                            ElteRio.KNInstrumentField field = new ElteRio.KNInstrumentField();
                            KnMsApi.AdjustInstrumentId(instId, out field);
                            if (!KnDataCenter.JudgeTradeAuthority(field.fieldType))
                            {
                                KnMessageShow.ShowDialog(string.Format("{0}不支持画线下单！", KnDataCenter.ReflectionInstrumentType(field.fieldType)), "提示");
                                return;
                            }

                            if (!KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind)
                            {
                                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, true);
                                bool dialogResult = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT);
                                if (!dialogResult)
                                    return;
                            }

                            KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, KnDataCenter.KnFormSkin.drawLineStyle, this.FindForm());
                            KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.SHOWDRAWLINE);

                            // From a grid tab the order panel also switches to the Tick tab and
                            // points the handicap and tick map at the chosen instrument.
                            if (statusValue != "Candlestick" && statusValue != "Tick")
                            {
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETHANDLEBREAK, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Tick", true);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instId);
                            }
                        }
                        else
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SHOWTRADELOGINFORM);
                    }
                    else if (button.Name == "Refresh")
                    {
                        // K线图
                        if (statusValue == "Candlestick" && canRefresh)
                        {
                            var activeAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART);
                            HandleRefresh(activeAdapter, activeAdapter.GetAdapterType());
                        }
                        else if (statusValue == "Tick" && canRefresh)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.REFRESH);
                        }

                        RefreshCD();
                    }
                    else if (button.Name == "ClearLine")
                    {
                        if (statusValue == "Candlestick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARALLLINES);
                        }
                        else if (statusValue == "Tick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARALLLINES);
                        }
                    }

                }
                else if (button.ToolType == ToolType.DRAWLINETOOL)
                {
                    // Draw-tool buttons act only while the Candlestick tab is selected.
                    if (statusValue == "Candlestick")
                    {
                        if (button.type == KnDrawLineBoxType.Line)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RECEIVEDRAWLINETYPE, button.lineType);
                        }
                        else if (button.type == KnDrawLineBoxType.FuncButton)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RECEIVEDRAWLINEFUNCBUTTON, button.buttonType);
                        }
                    }
                }

                // 显示选择窗体
                if (button.Name != "Market")
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.TOOLBUTTONNOVISIBLE, false);
                else
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPOSICOM, KnOperMessage.VISIBLEMARKETWINDOW, "", true, true);

                // Row stepping closes the draw-line panel, moves the selection in the grid used
                // last, then sends that grid's new row to the handicap and the chart or tick map
                // on show. When the last grid is neither "Market" nor "Optional", no row moves.
                if (button.Name == "UpChangeInstrument")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.CLOSEDRAWLINE);
                    if (adapterStatus == "Market")
                        KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGESELECTEDROW, -1);
                    else if (adapterStatus == "Optional")
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CHANGESELECTEDROW, -1);

                    string instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();
                    if (statusValue == "Candlestick")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instId);
                    }
                    else if (statusValue == "Tick")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instId);
                    }
                }

                if (button.Name == "DownChangeInstrument")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.CLOSEDRAWLINE);
                    if (adapterStatus == "Market")
                        KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGESELECTEDROW, 1);
                    else if (adapterStatus == "Optional")
                        KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CHANGESELECTEDROW, 1);

                    string instId = KnAdapters.GetAssignData(currentType, KnOperMessage.GETSELECTEDROW).ToString();
                    if (statusValue == "Candlestick")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instId);
                    }
                    else if (statusValue == "Tick")
                    {
                        KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instId);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instId);
                    }
                }

                // K线操作
                if (button.Name == "TrunLeft" && statusValue == "Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SCROLLCHART, 500);
                }
                if (button.Name == "TrunRight" && statusValue == "Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SCROLLCHART, -500);
                }
                if (button.Name == "ZoomIn" && statusValue == "Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.ZOOMCHART, 5);
                }
                if (button.Name == "ZoomOut" && statusValue == "Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.ZOOMCHART, -5);
                }

                // On the chart or tick tab the handicap is made visible through the tab adapter;
                // the chart also gets its own SETHANDICAPVISIBLE message.
                if (button.Name == "HandicapVisible")
                {
                    if (statusValue == "Candlestick" || statusValue == "Tick")
                    {
                        if (statusValue == "Candlestick")
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETHANDICAPVISIBLE);
                        KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETHANDICAPVISIBLE, true);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Refreshes every chart that shows the same instrument and unit as the given chart. It
        /// covers charts in detached tab content windows, then the selected main tab page if the
        /// tab control is visible, otherwise the default chart adapter. The cooldown starts last.
        /// Only the unit is compared, so charts of one instrument at unit 1 with period 5 and with
        /// period 15 both refresh.
        /// </summary>
        private void HandleRefresh(KnIAdapter activeAdapter, KnAdapter adapterType)
        {
            var curInstId = activeAdapter.GetAssignData(KnOperMessage.GETINSTRUMENT) as string;
            var curUnit = (int)activeAdapter.GetAssignData(KnOperMessage.GETUNIT);

            // Each open KNTabContentWindow keeps its page configuration in Tag; ToArray takes a
            // snapshot of those configurations before any refresh runs.
            foreach (var item in Application.OpenForms.OfType<KNTabContentWindow>().Select(x => x.Tag as TabPageConfiguration).ToArray())
            {
                TryRefreshTabPageCandlestickWindows(curInstId, curUnit, item);
            }

            if (KNTabPageManager.IsTabControlVisible)
            {
                var currentSelectedPageConfiguration = KNTabPageManager.GetSelectedTabPageConfiguration();
                if (currentSelectedPageConfiguration != null)
                {
                    TryRefreshTabPageCandlestickWindows(curInstId, curUnit, currentSelectedPageConfiguration);
                }
            }
            else
            {
                var defaultAdapter = KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTERCHART);
                var defaultCandlestickInstId = defaultAdapter.GetAssignData(KnOperMessage.GETINSTRUMENT) as string;
                var defaultCandlestickUnit = (int)defaultAdapter.GetAssignData(KnOperMessage.GETUNIT);
                // Without a visible tab control, the one default chart refreshes only when it
                // shows the same instrument and unit.
                if (defaultCandlestickInstId == curInstId && defaultCandlestickUnit == curUnit)
                    defaultAdapter.SendMessage(KnOperMessage.REFRESH);
            }

            RefreshCD();
        }

        /// <summary>
        /// Refreshes the matching charts in one tab page. Each window of the page is cast to
        /// KnIPlugin to find its adapter, and windows whose adapter is not a chart are skipped.
        /// </summary>
        private static void TryRefreshTabPageCandlestickWindows(string currentInstrumentId, int currentUnit, TabPageConfiguration tabPageConfig)
        {
            var candlestickWindows = KNWindowManager.GetTabWindows(tabPageConfig.Guid);
            foreach (var item in candlestickWindows)
            {
                var winAdapter = KnAdapters.GetAdapterFromPlugin((KnIPlugin)item);
                if (winAdapter.GetAdapterType() != KnAdapter.ADAPTERCHART)
                    continue;

                var candlestickInstId = winAdapter.GetAssignData(KnOperMessage.GETINSTRUMENT) as string;
                var candlestickUnit = (int)winAdapter.GetAssignData(KnOperMessage.GETUNIT);
                if (candlestickInstId == currentInstrumentId && candlestickUnit == currentUnit)
                {
                    winAdapter.SendMessage(KnOperMessage.REFRESH);
                }
            }
        }

        /// <summary>
        /// Starts the refresh cooldown once; calls made while it runs return at once. A background
        /// thread sleeps one second three times and then sets canRefresh, so a Refresh at t=0 is
        /// accepted again at about t=3s. IsBackground stops the thread from keeping the process
        /// alive.
        /// </summary>
        private void RefreshCD()
        {
            if (canRefresh == false) return;
            canRefresh = false;
            Thread refreshThread = new Thread(new ThreadStart(() =>
            {
                int second = 0;
                while (true)
                {
                    Thread.Sleep(1000);
                    second++;
                    if (second >= 3)
                    {
                        this.canRefresh = true;
                        break;
                    }
                }
            }));
            refreshThread.IsBackground = true;
            refreshThread.Start();
        }

        /// <summary>
        /// Turns a period button name into the unit and period pair sent with CUTPERIODUNIT. Minute
        /// buttons share unit 1 and differ in period, so ThreeMinutes gives (1, 3). OneHour gives
        /// (7, 1) and FourHour (7, 4). OneMinutes and any name not listed both give (1, 1).
        /// </summary>
        private void GetUnitPeriod(string name, out int unit, out int period)
        {
            unit = 1; period = 1;
            switch (name)
            {
                case "Day":
                    unit = 2; period = 1;
                    break;
                case "Week":
                    unit = 3; period = 1;
                    break;
                case "Month":
                    unit = 4; period = 1;
                    break;
                case "Season":
                    unit = 5; period = 1;
                    break;
                case "Year":
                    unit = 6; period = 1;
                    break;
                case "OneMinutes":
                    unit = 1; period = 1;
                    break;
                case "ThreeMinutes":
                    unit = 1; period = 3;
                    break;
                case "FiveMinutes":
                    unit = 1; period = 5;
                    break;
                case "FifteenMinutes":
                    unit = 1; period = 15;
                    break;
                case "ThirtyMinutes":
                    unit = 1; period = 30;
                    break;
                case "OneHour":
                    unit = 7; period = 1;
                    break;
                case "FourHour":
                    unit = 7; period = 4;
                    break;
            }
        }
        #endregion

        #region 内部实现
        /// <summary>
        /// Fills the button dictionary. In the designer it does nothing. If the layout file exists,
        /// the saved buttons are loaded, hover and selection are reset, and selectBtn is placed
        /// after the widths of the visible buttons; that path neither saves nor draws. Otherwise
        /// every button is built in code in a fixed order, selectBtn is placed, images are set, the
        /// set is saved to the file and each button is drawn once.
        /// </summary>
        private void IniDictionaryToolBtns()
        {
            if (this.DesignMode == true) return;

            // Running X position, starting at the style's left margin. With margin 10 and width
            // 30, Back sits at 10, Optional at 40, Market at 70, and so on.
            int btnLocX = toolStyle.ToolButtonLeftMargin;
            if (KnFileHelper.VerifyFilePath(Resources.ToolBtnsFilePath) == true)
            {
                this.DictionaryToolBtns = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnToolBtn>>(Resources.ToolBtnsFilePath);

                // A tab-content-window toolbar hides the navigation buttons of a loaded layout.
                // This change is not saved here, so the shared file keeps them visible.
                if (this.IsTabContentWindowTool && this.DictionaryToolBtns != null)
                {
                    this.DictionaryToolBtns["Back"].Visible = false;
                    this.DictionaryToolBtns["Optional"].Visible = false;
                    this.DictionaryToolBtns["Market"].Visible = false;
                    this.DictionaryToolBtns["Tick"].Visible = false;
                    this.DictionaryToolBtns["Candlestick"].Visible = false;
                    this.DictionaryToolBtns["HandicapVisible"].Visible = false;
                }

                if (this.DictionaryToolBtns != null)
                {
                    // Only visible buttons add width, so selectBtn lands right after the last
                    // visible one. Loaded X values are left as saved until CheckAllBtn runs.
                    this.DictionaryToolBtns.ToList().ForEach(a =>
                    {
                        a.Value.IsMouseIn = false;
                        a.Value.IsSelect = false;
                        if (!a.Value.Visible)
                        {
                            return;
                        }
                        btnLocX += a.Value.Width;
                    });

                    IniSelectBtn(btnLocX);
                    return;
                }
            }

            int ItemWidth = toolStyle.ToolButtonWidth;

            // Toolbars inside tab content windows are built without the navigation buttons.
            if (!this.IsTabContentWindowTool)
            {
                this.AppendButton("Back", GetResources("btn1Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
                btnLocX += ItemWidth;
                this.AppendButton("Optional", GetResources("btn2Tag"), true, null, ToolType.FUNC, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
                btnLocX += ItemWidth;
                this.AppendButton("Market", GetResources("btn3Tag"), true, null, ToolType.FUNC, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
                btnLocX += ItemWidth;
                this.AppendButton("Tick", GetResources("btn4Tag"), true, null, ToolType.FUNC, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
                btnLocX += ItemWidth;
                this.AppendButton("Candlestick", GetResources("btn5Tag"), true, null, ToolType.FUNC, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
                btnLocX += ItemWidth;
            }

            // From here on the buttons are built for every toolbar: drawing-line order, the period
            // buttons, chart operations, handicap, clear and refresh.
            this.AppendButton("DrawLineOrder", GetResources("btn6Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            this.AppendButton("Day", GetResources("btn7Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("Week", GetResources("btn8Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("Month", GetResources("btn9Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("Season", GetResources("btn10Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("Year", GetResources("btn11Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("OneMinutes", GetResources("btn12Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("ThreeMinutes", GetResources("btn13Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("FiveMinutes", GetResources("btn14Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("FifteenMinutes", GetResources("btn15Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("ThirtyMinutes", GetResources("btn16Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("OneHour", GetResources("btn17Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("FourHour", GetResources("btn28Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            this.AppendButton("Custom", GetResources("btn29Tag"), true, null, ToolType.KLINETIMESET, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            this.AppendButton("TrunLeft", GetResources("btn18Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("TrunRight", GetResources("btn19Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("ZoomIn", GetResources("btn20Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("ZoomOut", GetResources("btn21Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("UpChangeInstrument", GetResources("btn22Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;
            this.AppendButton("DownChangeInstrument", GetResources("btn23Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            this.AppendButton("HandicapVisible", GetResources("btn24Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            this.AppendButton("ClearLine", GetResources("btn25Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += toolStyle.ToolButtonWidth;

            this.AppendButton("Refresh", GetResources("btn26Tag"), true, null, ToolType.OPERATE, btnLocX, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight);
            btnLocX += ItemWidth;

            // Each drawing line type becomes a hidden DRAWLINETOOL button named after its enum
            // value and placed one width left of the bar. It is offered only through the draw-line
            // box, which sets its visibility. Add throws if an enum name matches an existing key.
            foreach (KnCustomDrawType lineValue in Enum.GetValues(typeof(KnCustomDrawType)))
            {
                this.AppendButton(lineValue.ToString(), "", false, null, ToolType.DRAWLINETOOL, -toolStyle.ToolButtonWidth, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight, KnDrawLineBoxType.Line, lineValue);
            }

            foreach (KnDrawLineFuncButton lineValue in Enum.GetValues(typeof(KnDrawLineFuncButton)))
            {
                // Function buttons of the draw-line box pass PassWay only to fill the positional
                // lineType parameter. Their behaviour comes from buttonType.
                this.AppendButton(lineValue.ToString(), "", false, null, ToolType.DRAWLINETOOL, -toolStyle.ToolButtonWidth, toolStyle.ToolButtonTopMargin, toolStyle.ToolButtonWidth, toolStyle.ToolButtonHeight, KnDrawLineBoxType.FuncButton, KnCustomDrawType.PassWay, lineValue);
            }

            // selectBtn follows the last code-built button, then images are set before the
            // dictionary is written to the layout file.
            IniSelectBtn(btnLocX);

            ResetButtonImage();

            KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnToolBtn>>(this.DictionaryToolBtns, Properties.Resources.ToolBtnsFilePath);

            // Draws each button straight onto the control right after building; hidden buttons
            // return early in ShowButton.
            Graphics graphics = this.CreateGraphics();
            foreach (var item in this.DictionaryToolBtns.Values)
            {
                InvokeShowButton(graphics, item);
            }
        }

        /// <summary>
        /// Recreates selectBtn at x with the style's top margin and size. All three images are the
        /// skin's "expand" image, so it looks the same when hovered or selected. drawLineBoxBtn is
        /// reset as well and stays invisible.
        /// </summary>
        private void IniSelectBtn(int x)
        {
            this.selectBtn = new KnToolBtn();
            this.selectBtn.Name = "选择";
            this.selectBtn.Text = "选择";
            this.selectBtn.Tag = "选择";
            this.selectBtn.X = x;
            this.selectBtn.Y = toolStyle.ToolButtonTopMargin;
            this.selectBtn.Width = toolStyle.ToolButtonWidth;
            this.selectBtn.Height = toolStyle.ToolButtonHeight;
            this.selectBtn.Visible = true;
            this.selectBtn.ImgDefult = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);
            this.selectBtn.ImgMouseIn = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);
            this.selectBtn.ImgSelect = KnDataCenter.GetImageMap("expand" + KnDataCenter.IndividualConfig.SkinFlag);

            this.drawLineBoxBtn = new KnToolBtn();
            this.drawLineBoxBtn.Name = "drawlinebox";
            this.drawLineBoxBtn.Text = "画线工具箱";
            this.drawLineBoxBtn.Tag = "drawlinebox";
            this.drawLineBoxBtn.Visible = false;
        }

        /// <summary>
        /// Assigns images to each known button by base name; the hover and selected images share
        /// the "_m" name. Draw-tool buttons use their lower-cased enum name, so a value named
        /// ZoomIn would map to "zoomin" and "zoomin_m". Names missing from the dictionary are
        /// skipped.
        /// </summary>
        private void ResetButtonImage()
        {
            InitButtonImage("Back", "rollback", "rollback_m", "rollback_m");
            InitButtonImage("Optional", "optional", "optional_m", "optional_m");
            InitButtonImage("Market", "offer", "offer_m", "offer_m");
            InitButtonImage("Tick", "tick", "tick_m", "tick_m");		// 分时
            InitButtonImage("Candlestick", "candlestick", "candlestick_m", "candlestick_m");		// K线
            InitButtonImage("DrawLineOrder", "dlineorder", "dlineorder_m", "dlineorder_m");		// 画线下单

            InitButtonImage("Day", "dayperiod", "dayperiod_m", "dayperiod_m");
            InitButtonImage("Week", "weekperiod", "weekperiod_m", "weekperiod_m");
            InitButtonImage("Month", "monthperiod", "monthperiod_m", "monthperiod_m");
            InitButtonImage("Season", "seionperiod", "seionperiod_m", "seionperiod_m");
            InitButtonImage("Year", "yearperiod", "yearperiod_m", "yearperiod_m");
            InitButtonImage("OneMinutes", "minute1period", "minute1period_m", "minute1period_m");
            InitButtonImage("ThreeMinutes", "minute3period", "minute3period_m", "minute3period_m");
            InitButtonImage("FiveMinutes", "minute5period", "minute5period_m", "minute5period_m");
            InitButtonImage("FifteenMinutes", "minute15period", "minute15period_m", "minute15period_m");
            InitButtonImage("ThirtyMinutes", "minute30period", "minute30period_m", "minute30period_m");
            InitButtonImage("OneHour", "hour1period", "hour1period_m", "hour1period_m");
            InitButtonImage("FourHour", "hour4period", "hour4period_m", "hour4period_m");

            InitButtonImage("Custom", "customperiod", "customperiod_m", "customperiod_m");

            InitButtonImage("TrunLeft", "scrollleft", "scrollleft_m", "scrollleft_m");
            InitButtonImage("TrunRight", "scrollright", "scrollright_m", "scrollright_m");
            InitButtonImage("ZoomIn", "zoomin", "zoomin_m", "zoomin_m");
            InitButtonImage("ZoomOut", "zoomout", "zoomout_m", "zoomout_m");
            InitButtonImage("UpChangeInstrument", "scrollup", "scrollup_m", "scrollup_m");
            InitButtonImage("DownChangeInstrument", "scrolldown", "scrolldown_m", "scrolldown_m");
            InitButtonImage("HandicapVisible", "handicap", "handicap_m", "handicap_m");

            InitButtonImage("ClearLine", "wipeline", "wipeline_m", "wipeline_m");
            InitButtonImage("Refresh", "cleardata", "cleardata_m", "cleardata_m");

            foreach (KnCustomDrawType lineValue in Enum.GetValues(typeof(KnCustomDrawType)))
            {
                InitButtonImage(lineValue.ToString(), lineValue.ToString().ToLower(), lineValue.ToString().ToLower() + "_m", lineValue.ToString().ToLower() + "_m");
            }

            foreach (KnDrawLineFuncButton buttonValue in Enum.GetValues(typeof(KnDrawLineFuncButton)))
            {
                InitButtonImage(buttonValue.ToString(), buttonValue.ToString().ToLower(), buttonValue.ToString().ToLower() + "_m", buttonValue.ToString().ToLower() + "_m");
            }
        }

        /// <summary>
        /// Every lookup appends the skin flag to the key. A key missing from the image map becomes
        /// a 1x1 bitmap, so ShowButton still runs for that button and leaves its cell almost empty.
        /// The mini images with the "mini_" prefix feed the menu; there is no mini hover image.
        /// </summary>
        private void InitButtonImage(string name, string imgUrlDefult, string imgUrlMouseIn, string imgUrlSelect)
        {
            // Buttons not in the dictionary, such as the navigation buttons of a
            // tab-content-window toolbar, are skipped silently.
            if (!this.DictionaryToolBtns.ContainsKey(name)) return;

            if (KnDataCenter.ImageMap.ContainsKey(imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()) == true)
                this.DictionaryToolBtns[name].ImgSelect = KnDataCenter.ImageMap[imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            else
                this.DictionaryToolBtns[name].ImgSelect = new Bitmap(1, 1);

            if (KnDataCenter.ImageMap.ContainsKey(imgUrlMouseIn + KnDataCenter.IndividualConfig.SkinFlag.ToString()) == true)
                this.DictionaryToolBtns[name].ImgMouseIn = KnDataCenter.ImageMap[imgUrlMouseIn + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            else
                this.DictionaryToolBtns[name].ImgMouseIn = new Bitmap(1, 1);

            if (KnDataCenter.ImageMap.ContainsKey(imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()) == true)
                this.DictionaryToolBtns[name].ImgDefult = KnDataCenter.ImageMap[imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            else
                this.DictionaryToolBtns[name].ImgDefult = new Bitmap(1, 1);

            if (KnDataCenter.ImageMap.ContainsKey("mini_" + imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()) == true)
                this.DictionaryToolBtns[name].MiniImgSelect = KnDataCenter.ImageMap["mini_" + imgUrlSelect + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            else
                this.DictionaryToolBtns[name].MiniImgSelect = new Bitmap(1, 1);

            if (KnDataCenter.ImageMap.ContainsKey("mini_" + imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()) == true)
                this.DictionaryToolBtns[name].MiniImgDefault = KnDataCenter.ImageMap["mini_" + imgUrlDefult + KnDataCenter.IndividualConfig.SkinFlag.ToString()];
            else
                this.DictionaryToolBtns[name].MiniImgDefault = new Bitmap(1, 1);
        }

        /// <summary>
        /// Creates one button and adds it under its name; Add throws on a duplicate name. A null
        /// tag becomes an empty string. Draw-tool buttons get their caption from the enum
        /// reflection helpers instead of text, and the other buttons keep the default type,
        /// lineType and buttonType.
        /// </summary>
        private void AppendButton(string name, string text, bool visible, string tag, ToolType toolType, int x, int y, int width, int height, KnDrawLineBoxType type = KnDrawLineBoxType.Line, KnCustomDrawType lineType = KnCustomDrawType.PassWay, KnDrawLineFuncButton buttonType = KnDrawLineFuncButton.SetLine)
        {
            KnToolBtn button = new KnToolBtn();
            button.Name = name;
            button.Visible = visible;
            button.Tag = tag == null ? "" : tag as string;
            button.ToolType = toolType;
            button.X = x; button.Y = y; button.Width = width; button.Height = height;
            button.type = type;
            button.lineType = lineType;
            button.buttonType = buttonType;
            if (toolType == ToolType.DRAWLINETOOL && type == KnDrawLineBoxType.Line)
            {
                button.Text = KnEnumReflection.ReflectionCustomDrawType(lineType);
            }
            else if (toolType == ToolType.DRAWLINETOOL && type == KnDrawLineBoxType.FuncButton)
            {
                button.Text = KnEnumReflection.ReflectionDrawLineFuncButton(buttonType);
            }
            else
            {
                button.Text = text;
            }
            this.DictionaryToolBtns.Add(name, button);
        }

        /// <summary>
        /// Runs ShowButton on the UI thread; when called from another thread, Invoke blocks until
        /// the drawing finishes.
        /// </summary>
        private void InvokeShowButton(Graphics g, KnToolBtn button)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action(() => { ShowButton(g, button); }));
            else
                ShowButton(g, button);
        }

        /// <summary>
        /// Draws one visible button: selected wins over hovered, which wins over default. The cell
        /// is filled with the background colour, then the image is centred in it. A 30-wide cell
        /// with a 20-wide image draws the image 5 pixels from the cell's left edge, and an image
        /// larger than the cell gets a negative offset.
        /// </summary>
        private void ShowButton(Graphics g, KnToolBtn btn)
        {
            if (btn.Visible == false) return;
            Image img;
            if (btn.IsSelect)
                img = btn.ImgSelect;
            else if (btn.IsMouseIn)
                img = btn.ImgMouseIn;
            else
                img = btn.ImgDefult;

            if (img == null) return;

            int w = btn.Width; int h = btn.Height;
            g.FillRectangle(new SolidBrush(toolStyle.ToolBackColor), new Rectangle(btn.X, btn.Y, w, h));
            g.DrawImage(img, btn.X + (w - img.Width) / 2, btn.Y + (h - img.Height) / 2, img.Width, img.Height);
        }

        /// <summary>
        /// Rebuilds the context menu with one item per non-draw-tool button, except the style's
        /// SizerButtonName, and a final item for the draw-line box. Each item's Tag holds the
        /// button name that menuStrip_ItemClicked looks up. Visible buttons show their mini
        /// selected image and hidden ones their mini default image, which marks the state in the
        /// menu.
        /// </summary>
        private void IniMenuStripItems()
        {
            menuStrip.Items.Clear();

            if (DictionaryToolBtns.Count == 0)
                return;

            foreach (var item in DictionaryToolBtns)
            {
                KnToolBtn button = item.Value as KnToolBtn;
                if (item.Value.ToolType != ToolType.DRAWLINETOOL && button.Name != toolStyle.SizerButtonName)
                {
                    menuStrip.Items.Add(button.Text);
                    menuStrip.Items[menuStrip.Items.Count - 1].Tag = button.Name;
                    Image img;
                    if (button.Visible == true)
                        img = button.MiniImgSelect;
                    else
                        img = button.MiniImgDefault;

                    if (img == null) return;
                    menuStrip.Items[menuStrip.Items.Count - 1].Image = img;
                }
            }

            // Last item opens the draw-line box; its Tag "drawlinebox" is matched first in the
            // click handler.
            menuStrip.Items.Add(this.drawLineBoxBtn.Text);
            menuStrip.Items[menuStrip.Items.Count - 1].Tag = this.drawLineBoxBtn.Name;
            menuStrip.Items[menuStrip.Items.Count - 1].Image = KnDataCenter.GetImageMap("mini_" + this.drawLineBoxBtn.Tag + KnDataCenter.IndividualConfig.SkinFlag);
        }

        /// <summary>
        /// Reads a localised string from the control's own resources; a missing name gives null.
        /// </summary>
        private string GetResources(string resourceName)
        {
            return this.resources.GetString(resourceName);
        }

        private string GetLineName(KnCustomDrawType type)
        {
            return KnEnumReflection.ReflectionCustomDrawType(type);
        }

        /// <summary>
        /// Toggles the clicked button's visibility, re-lays out the bar and saves the layout at
        /// once, so the choice survives a restart. A toolbar in a tab content window does not save.
        /// </summary>
        private void menuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The draw-line-box item only opens the box and changes no visibility.
            if (e.ClickedItem.Tag.ToString() == drawLineBoxBtn.Name)
            {
                ShowDrawLineBox();
                return;
            }

            // Tags that match no button are ignored.
            if (!DictionaryToolBtns.ContainsKey(e.ClickedItem.Tag.ToString())) return;
            KnToolBtn button = DictionaryToolBtns[e.ClickedItem.Tag.ToString()] as KnToolBtn;
            button.Visible = !button.Visible;

            CheckAllBtn();
            RefrenshAllBtn(this.CreateGraphics());

            if (!this.IsTabContentWindowTool)
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnToolBtn>>(this.DictionaryToolBtns, Properties.Resources.ToolBtnsFilePath);
        }

        /// <summary>
        /// Opens a new draw-line box owned by the form, replacing one that is already showing. The
        /// box gets the current style and the whole button dictionary, and its callback sends back
        /// checkbox states that become button visibility.
        /// </summary>
        private void ShowDrawLineBox()
        {
            if (drawLineBox != null && drawLineBox.Visible)
                drawLineBox.Close();

            drawLineBox = new KnDrawLineBox();
            drawLineBox.Owner = this.FindForm();
            drawLineBox.SetStyle(toolStyle.lineBoxStyle);
            drawLineBox.SetDrawLineTools(this.DictionaryToolBtns);
            drawLineBox.OnGetLineToolButtons += new KnDrawLineBox.GetLineToolButtons(drawLineBox_OnGetLineToolButtons);
            drawLineBox.Show();
        }

        /// <summary>
        /// Copies the checkbox state from the draw-line box into visibility for buttons with
        /// matching keys, then re-lays out the bar and saves it, except in a tab content window.
        /// </summary>
        private void drawLineBox_OnGetLineToolButtons(Dictionary<string, LineToolButton> lineToolButtons)
        {
            foreach (var btn in DictionaryToolBtns)
            {
                // Only keys found in both dictionaries, with a different state, are changed.
                if (lineToolButtons.ContainsKey(btn.Key) && btn.Value.Visible != lineToolButtons[btn.Key].isChecked)
                {
                    btn.Value.Visible = lineToolButtons[btn.Key].isChecked;
                }
            }

            CheckAllBtn();
            RefrenshAllBtn(this.CreateGraphics());
            if (!this.IsTabContentWindowTool)
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnToolBtn>>(this.DictionaryToolBtns, Properties.Resources.ToolBtnsFilePath);
        }

        /// <summary>
        /// Gives each button its X from the left margin. A button is marked OverWidth when it would
        /// leave no room for one more button-wide slot, the one kept for selectBtn. Hidden and
        /// overflowing buttons get an X but do not advance it. With margin 10, width 30 and a
        /// 200-wide control, the button at 130 fits (130+30+30=190), the next at 160 overflows
        /// (220&gt;200), and selectBtn goes to 160.
        /// </summary>
        private void CheckAllBtn()
        {
            int btnLocX = toolStyle.ToolButtonLeftMargin;
            foreach (var item in DictionaryToolBtns)
            {
                item.Value.X = btnLocX;
                item.Value.OverWidth = btnLocX + item.Value.Width + toolStyle.ToolButtonWidth > this.Width;
                if (item.Value.Visible == true && item.Value.OverWidth == false)
                {
                    btnLocX += item.Value.Width;
                }
            }

            this.selectBtn.X = btnLocX;
        }

        /// <summary>
        /// Paints the whole bar into an off-screen bitmap: background, every visible button that
        /// fits, selectBtn, the drag handle and the border. It then copies the bitmap to the target
        /// in one DrawImage call. A zero width or height returns first, since a Bitmap cannot be
        /// created with a zero size.
        /// </summary>
        private void RefrenshAllBtn(Graphics graphics)
        {
            if (this.Width == 0 || this.Height == 0)
                return;

            Bitmap bitmap = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(toolStyle.ToolBackColor);
            foreach (var item in DictionaryToolBtns)
            {
                if (item.Value.Visible == true && item.Value.OverWidth == false)
                {
                    InvokeShowButton(g, item.Value);
                }
            }
            InvokeShowButton(g, this.selectBtn);

            // 绘制小方块
            KNDrawLibrary.DrawDragHandle(g, toolStyle.DragImageColor, 5, (toolStyle.ToolHeight - 18) / 2, 2, 6);

            DrawBorder(g);

            graphics.DrawImage(bitmap, 0, 0);
        }

        /// <summary>
        /// When the style asks for a border, one-pixel lines are filled along the top and bottom
        /// rows in the border colour; the sides stay open.
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            if (!toolStyle.IsDrawBorder)
                return;

            // 上下边框
            g.FillRectangle(new SolidBrush(toolStyle.BorderBackColor), 0, 0, this.Width, 1);
            g.FillRectangle(new SolidBrush(toolStyle.BorderBackColor), 0, this.Height - 1, this.Width, 1);
        }

        /// <summary>
        /// Every paint lays the buttons out again before drawing, so a resize or visibility change
        /// never draws with stale positions.
        /// </summary>
        private void KnToolsShow_Paint(object sender, PaintEventArgs e)
        {
            CheckAllBtn();
            RefrenshAllBtn(e.Graphics);
        }

        /// <summary>
        /// Clears every hover flag when the pointer leaves and redraws the visible buttons in their
        /// normal image; MouseMove skips this when the pointer is only past selectBtn.
        /// </summary>
        private void KnTools_MouseLeave(object sender, EventArgs e)
        {
            Graphics graphics = this.CreateGraphics();
            foreach (var item in DictionaryToolBtns.Where(a => a.Value.IsMouseIn))
            {
                item.Value.IsMouseIn = false;
                if (item.Value.Visible == true)
                {
                    InvokeShowButton(graphics, item.Value);
                }
            }
        }

        /// <summary>
        /// OverWidth depends on the control width, so a resize lays out and repaints at once.
        /// </summary>
        private void KnTools_SizeChanged(object sender, EventArgs e)
        {
            CheckAllBtn();
            RefrenshAllBtn(this.CreateGraphics());
        }
        #endregion

        /// <summary>
        /// Disposes the designer components, which include the menu and tooltip, then the base
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the menu and tooltip under components, applies resources, and
        /// hooks ItemClicked, Load, SizeChanged, Paint and MouseLeave. It uses its own local
        /// resource manager, separate from the resources field.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnTools));
            this.menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip_ItemClicked);
            // 
            // KnTools
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnTools";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.KnToolsShow_Load);
            this.SizeChanged += new System.EventHandler(this.KnTools_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnToolsShow_Paint);
            this.MouseLeave += new System.EventHandler(this.KnTools_MouseLeave);
            this.ResumeLayout(false);
        }
    }
}
