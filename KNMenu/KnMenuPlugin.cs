/*
 * Builds the main menu bar and turns clicks into adapter messages. Initialize fills the drop-down
 * table, adds the top items, sizes the bar and hides the trade-only items, then wires the menu and
 * adapter events. A top item with an entry in showLists opens its drop-down. Any other top item,
 * and every drop-down choice, goes through DoMenu, which maps the name to one SendMessage or, for
 * Exit, closes the hosting form.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;
using TorriBex.KnMenu;

namespace KNMenu
{
    /// <summary>
    /// 主菜单插件: the menu bar at the right of the main window's tool panel. Each entry sends the
    /// message its receiving adapter handles (trade login and layout to the main window, the
    /// settings dialogs, settlement, password, about); the settlement and password entries show
    /// once the trade panel opens (SHOWTRADEMENU).
    /// </summary>
    public class KnMenuPlugin : KnIPlugin
    {
        private KnMenuAdapter adapter = new KnMenuAdapter();

        /// <summary>
        /// The control the main window hosts; GetControl returns it.
        /// </summary>
        private KnUserMenu menu = new KnUserMenu();

        /// <summary>Drop-down entries of the items that open a list, by item name.</summary>
        private Dictionary<string, Dictionary<string, string>> showLists = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>Items shown only after a trade login.</summary>
        private readonly string[] tradeItems = { "Settlement", "ModifyPwd" };

        public void Initialize()
        {
            menu.Name = "KnMenu";
            // The inner keys are the names DoMenu switches on, and the values are the Chinese
            // texts shown. A top item listed here never reaches DoMenu itself, so Layout,
            // Settings, Settlement, Skin and Help need no case there.
            showLists.Add("Layout", new Dictionary<string, string> { { "TradePanel", "交易面板" }, { "OrderLeft", "下单板靠左" }, { "OrderRight", "下单板靠右" } });
            showLists.Add("Settings", new Dictionary<string, string> { { "SystemParams", "系统参数" }, { "ProductParams", "品种参数" }, { "RiskParamSet", "止损止盈参数" }, { "RiskPointSet", "预警点设置" } });
            showLists.Add("Settlement", new Dictionary<string, string> { { "TodaySettlement", "当日结算单" }, { "HisSettlement", "历史结算单" } });
            showLists.Add("Skin", new Dictionary<string, string> { { "Skin1", "皮肤一" }, { "Skin2", "皮肤二" } });
            showLists.Add("Help", new Dictionary<string, string> { { "About", "关于" } });

            // Items are laid out from the right edge, so the last one added is the leftmost.
            string[,] items = { { "Exit", "退出" }, { "Help", "帮助" }, { "Skin", "皮肤" }, { "ModifyPwd", "修改密码" },
                                { "Settlement", "结算单" }, { "Settings", "设置" }, { "Layout", "布局" }, { "Trade", "交易" } };
            // items has eight rows, and GetLength(0) walks them in order, passing the name, the
            // label and the name again for each.
            for (int i = 0; i < items.GetLength(0); i++)
            {
                menu.AddMenuItem(items[i, 0], items[i, 1], items[i, 0]);
            }
            // The width is measured only after all eight items exist, and then the items are laid
            // out.
            menu.Width = menu.GetMenuWidth();
            menu.UpdateMenuItem();
            // These items are hidden after layout. adapter_OnShowTradeMenu shows them again when
            // the trade panel opens, and nothing in this class hides them later.
            foreach (string name in tradeItems)
            {
                menu.SetMenuVisible(name, false);
            }

            menu.OnMenuMouseClick += menu_OnMenuMouseClick;
            menu.OnMenuStripSelectItem += menu_OnMenuStripSelectItem;

            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetMenuStyle += adapter_OnSetMenuStyle;
            adapter.OnShowTradeMenu += adapter_OnShowTradeMenu;
            adapter.Start();
        }

        private void adapter_OnSetMenuStyle(KnFormStyle style)
        {
            menu.SetMenuStyle(style.menuStyle);
        }

        private void adapter_OnShowTradeMenu()
        {
            foreach (string name in tradeItems)
            {
                menu.SetMenuVisible(name, true);
            }
        }

        /// <summary>
        /// Example: clicking Settlement opens its two entries at showPoint. Picking 历史结算单 returns
        /// "HisSettlement" through OnMenuStripSelectItem, and DoMenu sends it to the history
        /// settlement adapter.
        /// </summary>
        private void menu_OnMenuMouseClick(string selectMenu, Point showPoint)
        {
            if (showLists.ContainsKey(selectMenu))
            {
                menu.ShowMenuStrip(showLists[selectMenu], showPoint);
                return;
            }
            DoMenu(selectMenu);
        }

        private void menu_OnMenuStripSelectItem(string selectMenuStripItem)
        {
            DoMenu(selectMenuStripItem);
        }

        /// <summary>
        /// A name with no case, such as a top item that owns a list, falls through the switch and
        /// sends nothing.
        /// </summary>
        private void DoMenu(string name)
        {
            switch (name)
            {
                case "Trade":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.TRADECLICK);
                    break;
                case "TradePanel":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.LAYOUTCLICK);
                    break;
                case "OrderLeft":
                case "OrderRight":
                    // OrderLeft stores 0 and OrderRight stores 1, and then the whole
                    // IndividualConfig object is passed with the message.
                    KnDataCenter.IndividualConfig.TradingToolLayout = name == "OrderLeft" ? 0 : 1;
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.INDIVIDUALCONFIGCHANGE, KnDataCenter.IndividualConfig);
                    break;
                case "Skin1":
                    // The number passed is the skin index: 1 for Skin1 and 2 for Skin2, matching
                    // the .\Skin\Skin plus number plus .xml naming of the client's skin files.
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.SHIFTFORMSTYLE, 1);
                    break;
                case "Skin2":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.SHIFTFORMSTYLE, 2);
                    break;
                case "SystemParams":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SHOWSYSTEMPARAMS);
                    break;
                case "ProductParams":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPRODUCTPARAM, KnOperMessage.OPENFORM);
                    break;
                case "RiskParamSet":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSS, KnOperMessage.STOPLOSSPARAMSET);
                    break;
                case "RiskPointSet":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERPOINTSET, KnOperMessage.STOPLOSSPOINNTSET);
                    break;
                case "TodaySettlement":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETTLEMENT);
                    break;
                case "HisSettlement":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHISSETTLEMENT, KnOperMessage.HISSETTLEMENT);
                    break;
                case "ModifyPwd":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMODIFYPWS, KnOperMessage.MODIFYPWD);
                    break;
                case "About":
                    KnAdapters.SendMessage(KnAdapter.ADAPTERABOUT, KnOperMessage.SHOWABOUT);
                    break;
                case "Exit":
                    // FindForm walks up the parent chain. When the menu is not inside a form it
                    // returns null, and Exit does nothing.
                    Form mainForm = menu.FindForm();
                    if (mainForm != null)
                    {
                        mainForm.Close();
                    }
                    break;
            }
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "KnMenu";
        }

        public object GetControl()
        {
            return menu;
        }

        public KnPluginType GetPluginType()
        {
            // Reported as a tool control; GetControl hands back the menu itself rather than this
            // plug-in.
            return KnPluginType.ToolCtrl;
        }
    }
}
