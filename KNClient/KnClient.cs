/*
 * Main trading window. On Load it restores the saved size and position, loads the active skin,
 * creates each plugin through KnPlugins, sends it a style through KnAdapters and docks its control
 * into the designer panels: the tools strip, the tab area, the trade panel (order entry, funds and
 * detail tabs) and the status bar. After start-up, almost all traffic with plugins goes through
 * KnAdapters.SendMessage and GetAssignData, keyed by KnAdapter ids, while the registered
 * KnMainAdapter raises events back to this form for login results, skin switches, layout changes
 * and resize requests. The shared state is formStyle, layoutInfo and a set of panel heights that
 * the resize handlers keep above fixed minimums. Keyboard input goes to the order-insert plugin or
 * to the grid, chart and search plugins, depending on which tagged panel holds focus. Closing asks
 * for confirmation unless it is forced, then saves layout, skin and configuration and shuts down
 * plugins, worker threads and logging.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorriBex.KnFrameForm;
using TorriBex.KnMessageBox;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using ElteRio.RiskControl;
using ElteRio.Condition;
using ElteRio.UI;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using System.Threading;
using DorriVik;
using KNClient;
using IxveZa;
using KNPlugin;

namespace KNClient
{
    public partial class KnClient : KnFrameForm
    {
        #region 1 参数区

        /// <summary>
        /// The form's own adapter. KnClient_Load registers it with KnAdapters, and it raises the
        /// adapter_* events handled below.
        /// </summary>
        KnMainAdapter adapter = new KnMainAdapter();

        /// <summary>
        /// The active skin. It starts as a fresh KnFormStyle and is replaced by
        /// LoadSkinSetFormStyle; its fields are the style objects sent to each plugin.
        /// </summary>
        KnFormStyle formStyle = new KnFormStyle();//界面风格

        /// <summary>
        /// Saved window size, location, maximized flag and lock time. SetClient replaces it with
        /// the file contents, and KnClient_FormClosing fills it from the window and writes it back
        /// to the same file.
        /// </summary>
        KnLayoutInfo layoutInfo = new KnLayoutInfo();

        /// <summary>
        /// The window state to return to when leaving the minimized state. It is stored before
        /// minimizing (Min button or tray icon) and read when restoring from the tray and at the
        /// start of closing.
        /// </summary>
        FormWindowState windowState = FormWindowState.Normal;

        /// <summary>
        /// When true, KnClient_FormClosing skips the Yes/No exit question; only
        /// adapter_OnReveiceRspInfoField sets it, after showing a login error.
        /// </summary>
        Boolean ForceCloseFlag = false; //是否强制退出

        /// <summary>
        /// Smallest height for either of the two stacked grids in the position tab: pnlPosition on
        /// top and pnlDelegate below it.
        /// </summary>
        int minGridHeight    = 30;
        /// <summary>
        /// Growth of the funds plugin never pushes pnlTrade below this height.
        /// </summary>
        int minTradeHeight = 200;//交易模块最小高度
        /// <summary>
        /// Height kept free for the market area above pnlTrade, that is, pnlMain.Height minus
        /// pnlTrade.Height never goes below this after a clamp.
        /// </summary>
        int minMarketHeight = 300;

        /// <summary>
        /// MyPosition height at the last proportional resize; it is the divisor of the ratio in
        /// pnlTrade_SizeChanged, so it is set before that handler is attached.
        /// </summary>
        int lastTradeHeight = 0;//上次的成交高度

        /// <summary>
        /// Page shown under the "Position" detail tab; IniUserControl docks pnlPosition (position
        /// summary) to its top and lets pnlDelegate (second order-detail grid) fill the rest.
        /// </summary>
        Panel MyPosition=new Panel();
        Panel pnlPosition = new Panel();
        Panel pnlDelegate = new Panel();

        /// <summary>
        /// Kept current by the Activated and Deactivate handlers; KnClient_KeyUp ignores every key
        /// while this is false.
        /// </summary>
        Boolean isActivate = true;//当前窗口是否是当前活动窗口

        #endregion

        public KnClient()
        {
            Control.CheckForIllegalCrossThreadCalls = false;
            // User painting, painting only in WM_PAINT and double buffering together reduce
            // flicker when the many docked plugin controls repaint.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // InitializeComponent builds the panels and the tray icon; the icon and handler wiring
            // below refer to those fields, so they must follow this call.
            InitializeComponent();

            // The window icon is replaced only when the icon file exists; either way the tray icon
            // reuses whatever icon the form ends up with.
            if (File.Exists(Properties.Resources.IconFilePath))
            {
                this.Icon = new Icon(Properties.Resources.IconFilePath);
            }
            this.MyNotifyIcon.Icon = this.Icon;

            // The title is set now so that it shows the market connection state before Load runs.
            SetClientText();

            // Only handlers are attached here; plugin creation and layout restore wait for
            // KnClient_Load.
            this.FormClosing += KnClient_FormClosing;
            this.KeyDown += KnClient_KeyDown;
            this.KeyUp += KnClient_KeyUp;
            this.SizeChanged += KnClient_SizeChanged;
            this.Load += KnClient_Load;
            this.MyNotifyIcon.MouseDoubleClick += MyNotifyIcon_MouseDoubleClick;
            this.pnlTrade.VisibleChanged+=pnlTrade_VisibleChanged;
            // These two events come from the KnFrameForm base: its own title-bar buttons and
            // display changes.
            base.OnClickFuncButton += KnClient_OnClickFuncButton;
            base.OnDisplayChanged += KnClient_OnDisplayChanged;
        }

        /// <summary>
        /// 屏幕大小改变
        /// </summary>
        void KnClient_OnDisplayChanged()
        {
            // Repaints the whole form after the screen configuration changes.
            this.Invalidate();
        }

        private void  SetClientText()
        {
            // An empty key means no trade account is logged in; the same empty-string test is used
            // across this form.
            String tradeAccount = KnDataCenter.GetFirstTradeLoginInfoKey();
            // The server name is shown only while the market connection is up; otherwise a
            // disconnected notice takes its place.
            String marketText = KnDataCenter.MarketConnectStatus ? KnDataCenter.MarketServerName : "行情已断连";
            if (tradeAccount != "")
            {
                // Example: with an account key present the title reads "SoftName - ServerName -
                // [account]"; without one, the bracketed part is dropped.
                this.Text = KnDataCenter.AppConfig.SoftName + " - " + marketText + " - [" + tradeAccount + "]";
            }
            else
            {
                this.Text =KnDataCenter.AppConfig.SoftName + " - " + marketText;
            }
            // The tray tooltip mirrors the window title, so every title refresh also updates the
            // tray.
            MyNotifyIcon.Text = this.Text;

        }

        /// <summary>
        /// 初始化窗口1
        /// </summary>
        private void IniView()
        {
            // The saved layout is applied only when its file exists. SetClient runs before the
            // monitor thread starts, so the thread captures layoutInfo.LockTime from the file and
            // not the default object.
            if (KnFileHelper.VerifyFilePath(Properties.Resources.LayoutFilePath))
            {
                //尝试修改config
                SetClient();
            }

            // Delegate over KnClientHelper.GetLastInputTime; the monitor thread calls it once a
            // second and compares the result with the lock time.
            Entrust entrust = KnClientHelper.GetLastInputTime;
            //启动线程
            Thread Moniter = new Thread(() => StartMoniterMouse(entrust, layoutInfo.LockTime));
            // StartMoniterMouse never returns, so the thread is marked background so it does not
            // keep the process alive after the form closes.
            Moniter.IsBackground = true;
            Moniter.Start();
        }

        private void KnClient_Load(object sender, EventArgs e)
        {
            // A TradingToolLayout of 0 docks the order panel on the left and any other value docks
            // it on the right; adapter_OnReceiveIndividualConfigChange repeats this rule when the
            // configuration changes.
            if (KnDataCenter.IndividualConfig.TradingToolLayout == 0)
            {
                pnlOrder.Dock = DockStyle.Left;
            }
            else
            {
                pnlOrder.Dock = DockStyle.Right;
            }

            // IniView restores size and position and starts the lock monitor; IniUserControl then
            // loads the skin and builds every plugin into the panels.
            IniView();
            IniUserControl();

            // These tags are what GetTag returns when walking up from the focused control; both
            // key handlers compare against these exact strings.
            pnlTab.Tag = "KnClientTab";
            pnlTrade.Tag = "KnClientTrade";
            pnlOrder.Tag = "KnOrderInsert";

            String tradeAccount = KnDataCenter.GetFirstTradeLoginInfoKey();
            // If an account is already logged in at start-up, the settlement and risk sequence in
            // Process starts now; otherwise OpenTradeLogin starts it after a login.
            if(tradeAccount!=String.Empty)
            {
                //如果进系统时输密码，则启动风控和chunk线程
                ThreadProcess();
            }
          
            // The adapter is registered with KnAdapters and all its handlers are attached before
            // adapter.Start() is called.
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnReceiveLayoutClick += adapter_OnReceiveLayoutClick;
            adapter.OnReceiveTradeClick += adapter_OnReceiveTradeClick;
            adapter.OnReceiveIndividualConfigChange += adapter_OnReceiveIndividualConfigChange;
            adapter.OnFormStyleShift += adapter_OnFormStyleShift;
            adapter.OnReveiceRspInfoField += adapter_OnReveiceRspInfoField;
            adapter.OnReceiveMarketConnectedStatus += adapter_OnReceiveMarketConnectedStatus;
            adapter.OnChangeControlProprety += adapter_OnChangeControlProprety;
            adapter.Start();

            // Both settlement handlers make their UI changes through Invoke, so they work
            // whichever thread raises them.
            KnReceiveData.OnReceiveConfirmSettlementInfo += KnReceiveData_OnReceiveConfirmSettlementInfo;
            KnReceiveData.OnReceiveQryConfirmSettlementInfo += KnReceiveData_OnReceiveQryConfirmSettlementInfo;
        }

        void KnReceiveData_OnReceiveQryConfirmSettlementInfo(KNTQryConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            // Only an isConfirm of '1' shows the trade panel and the trade menu; any other value
            // leaves the panel as it is.
            if (data.isConfirm == '1') //已经确认
            {
                // Invoke runs the block on the UI thread and blocks the raising thread until it
                // has finished.
                this.Invoke(new Action(() =>
                {
                    pnlTrade.Visible = true;
                    //开启策略面板
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMENU, KnOperMessage.SHOWTRADEMENU);
                }));
            }
        }
        //收到结算单
        void KnReceiveData_OnReceiveConfirmSettlementInfo(KNTConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            //不必先去查询结算单确认情况，直接开
            this.Invoke(new Action(() =>
            {
                // Every confirmation response shows the trade panel and the trade menu; rspInfo is
                // not examined.
                pnlTrade.Visible = true;
                //打开策略速览风控界面
                KnAdapters.SendMessage(KnAdapter.ADAPTERMENU, KnOperMessage.SHOWTRADEMENU);
            }));
        }

        /// <summary>
        /// 初始化插件
        /// </summary>
        private void IniUserControl()
        {
            // The default skin and the runtime skin are loaded first because every style message
            // below reads formStyle; building plugins before this would send them the initial,
            // empty-constructed styles.
            LoadDefaultSkin();
            LoadSkinSetFormStyle();
            SetFrameStyle(formStyle.clientStyle.clientFrameStyle);
            // The chart line style loaded here is written back by
            // KnCustomLineStyle.SaveDefaultLineStyle during closing.
            KnCustomLineStyle.LoadDefaultLineStyle();
            KnDataCenter.SetMessageBoxStyle(formStyle.messageBoxStyle);

            #region 1、菜单
            //菜单
            KnIPlugin menuPlugin = KnPlugins.GetPlugin("KnMenu");
            // Most plugins follow the same pattern: GetPlugin by name, Initialize, send the style
            // to its adapter key, then take its control and dock it.
            menuPlugin.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERMENU, KnOperMessage.SETMENUSTYLE, formStyle);
            // The menu is docked to the right of pnlTools; the tools plugin added later fills the
            // space left over.
            Control c = (menuPlugin.GetControl()) as Control;
            pnlTools.Controls.Add(c);
            c.BringToFront();
            c.Dock = DockStyle.Right;
            #endregion

            #region 2、断线提示
            KnIPlugin disconnect = KnPlugins.GetPlugin("Disconect");
            disconnect.Initialize();
            // Several plugins receive FindForm(), which is this form, as an extra argument after
            // their style.
            KnAdapters.SendMessage(KnAdapter.ADAPTERDISCONNECT, KnOperMessage.SETDISCONNECTSTYLE, formStyle.disconnectStyle, FindForm());
            #endregion

            #region 3、公告
            KnIPlugin notice = KnPlugins.GetPlugin("NoticeCoentnt");
            notice.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERNOTICECOENTNT, KnOperMessage.SETNOTICECOENTNT, formStyle.noticeCoentntStyle);
            #endregion

            #region 4、风险风险提示
            KnIPlugin riskPlugin = KnPlugins.GetPlugin("RiskBook");
            riskPlugin.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKBOOK, KnOperMessage.SETRISKBOOKSTYLE, formStyle.riskBookStyle, FindForm());
            #endregion

            #region 5、风控提示
            KnIPlugin riskConfirm = KnPlugins.GetPlugin("KnRiskConfirm");
            riskConfirm.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSSCONFIRM, KnOperMessage.SETRISKSETSTYLE, formStyle.confirmStyle, FindForm());
            #endregion

            #region 6、收盘提示
            KnIPlugin afterwards = KnPlugins.GetPlugin("AfterwardsTip");
            afterwards.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERAFTERWARDSTIP, KnOperMessage.SETAFTERWARDSTIPSTYLE, formStyle.afterwardsTipStyle, FindForm());
            #endregion

            #region 7、搜索引擎
            KnIPlugin search = KnPlugins.GetPlugin("KnSearchEngine");
            search.Initialize();
            // The search plugin takes its arguments as form first, then style;
            // adapter_OnFormStyleShift sends them in the same order.
            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.SETKEYBOARDSTYLE, FindForm(), formStyle.serchEnginStyle);
            #endregion

            #region 9、工具面板
            KnIPlugin tools = KnPlugins.GetPlugin("KnTools");
            tools.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLSTYLE,  formStyle.toolStyle);
            Control c1 = (tools.GetControl()) as Control;
            pnlTools.Controls.Add(c1);
            c1.BringToFront();
            c1.Dock = DockStyle.Fill;
            #endregion

            #region 10、多标签
            KnIPlugin multipleTab = KnPlugins.GetPlugin("KnTabControl");
            multipleTab.Initialize();
            Control tabControl = (multipleTab.GetControl()) as Control;
            // Every tab page below is added to this plugin control, and the tab control is itself
            // docked to fill pnlTab at the end of this region.
            pnlTab.Controls.Add(tabControl);
            #endregion

            #region 11、报价插件
            // 行情报价表
            KnIPlugin mianBoardGrid = KnPlugins.GetPlugin("KnMarketGrid");
            // For this plugin GetControl is called before SetParam and Initialize; the order of
            // these calls differs between plugins and is kept as written.
            Control mianBoard = (mianBoardGrid.GetControl()) as Control;
            // SetParam receives the adapter key to which this grid's style messages below are
            // addressed.
            mianBoardGrid.SetParam(KnAdapter.ADAPTERMARKETGRID);
            mianBoardGrid.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETGRIDSTYLE, formStyle.marketGridStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETGRIDFORMSTYLE, formStyle.setGridStyleFormStyle);
            tabControl.Controls.Add(mianBoard);
            mianBoard.BringToFront();
            mianBoard.Dock = DockStyle.Fill;
            // The tab names appended here, "Market", "Optional", "Candlestick" and "Tick", are the
            // strings later returned by GETSELECTEDTAB and compared in KnClient_KeyUp and
            // KnClient_KeyDown; renaming one silently changes keyboard routing.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 0, mianBoard, "Market");
            // 自选行情表
            KnIPlugin optionalGrid = KnPlugins.GetNewPlugin("KnMarketGrid");
            Control optional = (optionalGrid.GetControl()) as Control;
            optionalGrid.SetParam(KnAdapter.ADAPTEROPTIONAL);
            optionalGrid.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SETMARKETGRIDSTYLE, formStyle.optionalGridStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL,KnOperMessage.SETMARKETGRIDFORMSTYLE, formStyle.setGridStyleFormStyle);
            optional.BringToFront();
            optional.Dock = DockStyle.Fill;
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 0, optional, "Optional");

            // K线图
            KnIPlugin kLine = KnPlugins.GetPlugin("KnCandlestick");
            kLine.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETCANDLESTICKSTYLE, formStyle.candlestickStyle);
            // The chart receives the results of Copy() on the line styles; the tick chart below is
            // sent its own Copy() results.
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETPOSITIONLINESTYLE, formStyle.positionLineStyle.Copy());
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETCONDITIONLINESTYLE, formStyle.conditionLineStyle.Copy());
            Control kLineChart = (kLine.GetControl()) as Control;
            kLineChart.BringToFront();
            kLineChart.Dock = DockStyle.Fill;
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 0, kLineChart, "Candlestick");

            //TICK图
            KnIPlugin tick = KnPlugins.GetPlugin("KnTick");
            Control tickChart = (tick.GetControl()) as Control;
            tick.SetParam(KnAdapter.ADAPTEROPTIONAL);
            tick.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETTICKSTYLE, formStyle.tickStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETPOSITIONLINESTYLE, formStyle.positionLineStyle.Copy());
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETCONDITIONLINESTYLE, formStyle.conditionLineStyle.Copy());
            tickChart.BringToFront();
            tickChart.Dock = DockStyle.Fill;
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 0, tickChart, "Tick");

            //买卖报价表
            KnIPlugin handicap = KnPlugins.GetPlugin("DrateBex");
            Control handicapTable = (handicap.GetControl()) as Control;
            handicap.Initialize();
            handicapTable.BringToFront();
            handicapTable.Dock = DockStyle.Fill;
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.SETHANDICAPSTYLE, formStyle.handicapStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 2, handicapTable, "");

            // The tab style is sent only after every page has been appended.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSTYLE, formStyle.tabStyle);
            tabControl.BringToFront();
            tabControl.Dock = DockStyle.Fill;
            #endregion

            #region 12、分类面板
            KnIPlugin sizer = KnPlugins.GetPlugin("KnSizerTool");
            sizer.Initialize();
            Control sizerTool = sizer.GetControl() as Control;
            sizerTool.BringToFront();
            sizerTool.Dock = DockStyle.Fill;
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSTYLE, formStyle.sizerToolStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.APPENDCONTROL, 1, sizerTool, "");

            // The Market tab and the Market tool item are selected together so that tab area and
            // toolbar start out matching.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true);

            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS,KnOperMessage.SETTOOLITEMSELECTED ,"Market",true);
            #endregion
        
            #region 13、资金明细
            KnIPlugin fundDetail = KnPlugins.GetPlugin("KnFundDetail");
            fundDetail.Initialize();
            Control fundDetailTable = (fundDetail.GetControl()) as Control;
            pnlFunds.Controls.Add(fundDetailTable);
            fundDetailTable.BringToFront();
            fundDetailTable.Dock = DockStyle.Fill;
            // The fund detail plugin takes two styles in one message: the detail style and the
            // capital style.
            KnAdapters.SendMessage(KnAdapter.ADAPTERFUNDDETAIL, KnOperMessage.SETFUNDDETAILSTYLE, formStyle.fundDetailStyle, formStyle.capitalStyle);
            #endregion

            #region 14、报单模块
            KnIPlugin orderInsert = KnPlugins.GetPlugin("KnOrderInsert");
            orderInsert.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETORDERPLATESTYLE, formStyle.orderPlateStyle);
            Control orderInsertTable = (orderInsert.GetControl()) as Control;
            // The order plugin goes into pnlOrder, whose dock side KnClient_Load has already set
            // before this method runs.
            pnlOrder.Controls.Add(orderInsertTable);
            orderInsertTable.BringToFront();
            orderInsertTable.Dock = DockStyle.Fill;
            #endregion
          
            #region 18、持仓汇总
            KnIPlugin myPosition = KnPlugins.GetPlugin("KnPosition");
            myPosition.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETPOSITIONSTYLE, formStyle.positionStyle);
            // The position, trade-record, order-detail and condition controls are not docked here;
            // they become detail-tab pages in the region below.
            Control myPositionTable = (myPosition.GetControl()) as Control;

            #endregion

            #region 21、成交记录
            KnIPlugin myTurnover = KnPlugins.GetPlugin("KnTradeDetail");
            myTurnover.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTRADEDETAIL, KnOperMessage.SETRECORDSTYLE, formStyle.recordStyle);
            Control myTurnoverTable = (myTurnover.GetControl()) as Control;
            #endregion

            #region 安全报单面板
            KnIPlugin orderDel = KnPlugins.GetPlugin("KnOrderDetail");
            orderDel.SetParam(KnAdapter.ADAPTERORDERDETAIL);
            orderDel.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERDETAIL, KnOperMessage.SETDELEGATESTYLE, formStyle.delegateStyle);
            Control myOrderDel = orderDel.GetControl() as Control;
            #endregion

            #region 快速报单
            // A second KnOrderDetail, obtained through GetNewPlugin and keyed
            // ADAPTERPOSITIONORDERDETAIL, is shown under the position tab; the first one is the
            // "Trade" tab page.
            KnIPlugin fRDisplay = KnPlugins.GetNewPlugin("KnOrderDetail");
            fRDisplay.SetParam(KnAdapter.ADAPTERPOSITIONORDERDETAIL);
            fRDisplay.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITIONORDERDETAIL, KnOperMessage.SETDELEGATESTYLE, formStyle.delegateStyle);
            Control fRDisplayTable = fRDisplay.GetControl() as Control;
          
            #endregion

            #region 条件单
            KnIPlugin condition = KnPlugins.GetPlugin("KnConditionSheet");
            condition.Initialize();         
            KnAdapters.SendMessage(KnAdapter.ADAPTERCONDITION, KnOperMessage.SETCONDITIONSTYLE, formStyle.conditionStyle);
            Control conditionTable = condition.GetControl() as Control;
            #endregion

            #region 成交明细多了一个委托视图
            TabUserControl.SetTabStyle(formStyle.clientStyle.clientTabStyle);
            // Only the Position button is created with true as its last argument; the other three
            // detail tabs pass false.
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("Position", "我的持仓", MyPosition, true));
            MyPosition.Controls.Add(pnlPosition);
            pnlPosition.Dock=DockStyle.Top;
            // pnlPosition starts at half of MyPosition's height using integer division, for
            // example 301 gives 150.
            pnlPosition.Height = MyPosition.Height / 2;
            
            MyPosition.Controls.Add(pnlDelegate);
            // pnlDelegate is brought to the front before taking DockStyle.Fill, so WinForms lays
            // it out in the space left under the top-docked pnlPosition.
            pnlDelegate.BringToFront();
            pnlDelegate.Dock = DockStyle.Fill;

            pnlPosition.Controls.Add(myPositionTable);
            myPositionTable.Dock=DockStyle.Fill;
            pnlDelegate.Controls.Add(fRDisplayTable);
            fRDisplayTable.Dock=DockStyle.Fill;

            // The baseline for pnlTrade_SizeChanged is recorded before that handler is attached,
            // so the first resize is measured against the initial height.
            lastTradeHeight = MyPosition.Height;
            pnlTrade.SizeChanged += pnlTrade_SizeChanged;


            TabUserControl.AddTabButton(TabUserControl.NewTabButton("Record", "成交记录", myTurnoverTable, false));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("Trade", "交易委托", myOrderDel, false));
            TabUserControl.AddTabButton(TabUserControl.NewTabButton("Condition", "我的条件单", conditionTable, false));
            #endregion

            #region 底部状态面板
            KnIPlugin bottom = KnPlugins.GetPlugin("KnBottomStatus");
            bottom.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETBOTTOMSTATUSSTYLE, formStyle.bottomStatusStyle);
            Control bottomTable = (bottom.GetControl()) as Control;
            pnlStatus.Controls.Add(bottomTable);
            bottomTable.BringToFront();
            bottomTable.Dock = DockStyle.Fill;
            
            #endregion

            //列名
            KnIPlugin setGrid = KnPlugins.GetPlugin("KnSetGrid");
            // The plugins from here on place no control in the main window; they are only
            // initialized and styled, and they open their own windows when their messages arrive.
            setGrid.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SETGRIDSTYLEFORMSTYLE, formStyle.setGridStyleFormStyle);
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SETGRIDCOLUMNFORMSTYLE, formStyle.setGridColumnFormStyle);

            //账户登录
            KnIPlugin loginPlugin = KnPlugins.GetPlugin("KnTradeLogin");
            loginPlugin.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SETTRADELOGINSTYLE,  formStyle.tradeLoginStyle);

            // 条件单设置界面
            KnIPlugin setConditionPlugin = KnPlugins.GetPlugin("KnSetCondition");
            setConditionPlugin.Initialize();

            KnIPlugin knRiskConditionTip = KnPlugins.GetPlugin("KnRiskConditionTip");
            knRiskConditionTip.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.SENDRISKCONDITIONTIPSTYLE,  formStyle.riskConditionTipStyle);

            //重新加载参数面板
            KnIPlugin loadPByRisk = KnPlugins.GetPlugin("KnRiskParamSet");
            loadPByRisk.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSS, KnOperMessage.SETRISKSETSTYLE, formStyle.riskParamStyle);


            //预警点设置   
            KnIPlugin knRiskPointSet = KnPlugins.GetPlugin("KnRiskPointSet");
            knRiskPointSet.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERPOINTSET, KnOperMessage.RISKPOINTSTYLE, formStyle.riskPointStyle);

            //强平设置
            KnIPlugin knRiskSet = KnPlugins.GetPlugin("KnRiskSet");
            knRiskSet.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.SETRISKSETSTYLE, formStyle.riskSetStyle);

            //历史结算单
            KnIPlugin hisSettlement = KnPlugins.GetPlugin("KnHisSettlement");
            hisSettlement.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERHISSETTLEMENT, KnOperMessage.SETHISTORYSETTLEMENTSTYLE, formStyle.historySettlementStyle);

            //本次结算单
            KnIPlugin toDaysettlement = KnPlugins.GetPlugin("KnSettlement");
            toDaysettlement.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETSETTLEMENTSTYLE, formStyle.settlementStyle,FindForm());

            //关于
            KnIPlugin about = KnPlugins.GetPlugin("About");
            about.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERABOUT, KnOperMessage.ABOUTSTYLE, formStyle.aboutStyle);

            // 修改密码
            KnIPlugin modifyPwd = KnPlugins.GetPlugin("ModifyPwd");
            modifyPwd.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERMODIFYPWS, KnOperMessage.SETMODIFYPWDSTYLE,  formStyle.modifyPwdStyle);

            //委托线
            KnIPlugin drawLineOrder = KnPlugins.GetPlugin("DrawLineOrder");
            drawLineOrder.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, formStyle.drawLineStyle, FindForm());

            //品种参数
            KnIPlugin KnProductParams = KnPlugins.GetPlugin("KnProductParams");
            KnProductParams.Initialize();
            KnAdapters.SendMessage(KnAdapter.ADAPTERPRODUCTPARAM, KnOperMessage.SETSTYLE, formStyle.productParamStyle);

            //系统参数
            KnIPlugin SystemParams = KnPlugins.GetPlugin("KnSystemParams");
            SystemParams.Initialize();          
            KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SETSYSTEMPARAMSSTYLE, formStyle.systemParamsStyle);
        }

        /// <summary>
        /// Keeps the position summary's share of the position tab when the trade panel is resized,
        /// clamping it so that both stacked grids stay at least minGridHeight high.
        /// </summary>
        private void pnlTrade_SizeChanged(object sender, EventArgs e)
        {

            // Changes smaller than 5 pixels against the stored lastTradeHeight are ignored, so
            // small layout jitter does not rescale.
            if(Math.Abs(lastTradeHeight - pnlTrade.Height)<5)
            {
                return;
            }
            // The ratio is computed in integers: with MyPosition.Height 400, pnlPosition.Height
            // 150 and lastTradeHeight 300, the new height is 400*150/300 = 200.
            int newTradeHeight = MyPosition.Height * pnlPosition.Height / lastTradeHeight;

            // In that example, 200 is at least 30 and 400-200 = 200 is at least 30, so the else
            // branch sets pnlPosition to 200. A result of 20 would become 30, and one of 390 would
            // become 400-30 = 370.
            if ( newTradeHeight< minGridHeight)
            {
                pnlPosition.Height = minGridHeight;
            }
            else if (MyPosition.Height - newTradeHeight < minGridHeight)
            {
                pnlPosition.Height = MyPosition.Height - minGridHeight;
            }
            else
            {
                pnlPosition.Height = newTradeHeight;
            }
            // The new baseline is stored so the next resize scales from the current height.
            lastTradeHeight = MyPosition.Height;

        }

        /// <summary>
        /// 从皮肤文件中装载默认皮肤
        /// </summary>
        private void LoadDefaultSkin()
        {
            // The default skin directory is created when it is missing.
            if (!KnFileHelper.VerifyDirectoryPath(Properties.Resources.DefaultSkinFilePath))
            {
                Directory.CreateDirectory(Properties.Resources.DefaultSkinFilePath);
            }
            // Example: with SkinFlag 2, the path is DefaultSkinFilePath, a backslash,
            // DefaultSkinFileName, "2" and ".xml".
            String skinFile = Properties.Resources.DefaultSkinFilePath + "\\" + Properties.Resources.DefaultSkinFileName + KnDataCenter.IndividualConfig.SkinFlag.ToString() +
                 ".xml";
            KnDataCenter.GetDefaultSkin(skinFile);
        }

        /// <summary>
        /// 从皮肤文件中获取运行时的界面风格
        /// </summary>
        private bool LoadSkinSetFormStyle()
        {
            // The runtime skin file uses SkinFileName plus the flag plus ".xml", the same scheme
            // SaveFormStyle uses, so load and save always refer to the file of the current
            // SkinFlag.
            String skinFile = Properties.Resources.SkinFileName + KnDataCenter.IndividualConfig.SkinFlag.ToString() + ".xml";
            if (!KnFileHelper.VerifyFilePath(skinFile))
            {
                // When the runtime skin file is missing, a new KnFormStyle becomes the active skin
                // and is written to that file, so the next start finds it.
                formStyle = new KnFormStyle();
                KnFileHelper.XmlSerializeToFile(formStyle, skinFile);
            }
            else
            {
                KnDataCenter.GetFormSkin(skinFile);
                // formStyle and KnDataCenter.KnFormSkin now refer to the same object, so style
                // changes made through either are seen by both.
                formStyle = KnDataCenter.KnFormSkin;
            }
            // Returns true in both branches.
            return true;
        }

        /// <summary>
        /// 收到切换皮肤通知，重新加载皮肤并通知各插件
        /// </summary>
        /// <param name="skinFlag"></param>
        void adapter_OnFormStyleShift(int skinFlag)
        {
            // Only skin numbers 1 and 2 are accepted; any other value is logged and ignored.
            if (skinFlag != 1 && skinFlag != 2)
            {
                IxveZa.IxveZa.Write(default(IxveZaEnum), "切换皮肤风格时出错：异常的皮肤编号{0}", skinFlag);
                return;
            }
            // Asking for the skin already in use does nothing.
            if (skinFlag == KnDataCenter.IndividualConfig.SkinFlag)
            {
                return;
            }
            //保存当前皮肤
            SaveFormStyle();
            KnDataCenter.IndividualConfig.SkinFlag = skinFlag;
            // The default and runtime skins are then loaded for the new flag, the same two steps
            // IniUserControl takes at start-up.
            LoadDefaultSkin();
            LoadSkinSetFormStyle();
            KnDataCenter.SetMessageBoxStyle(formStyle.messageBoxStyle);

            // The restyling broadcast runs on a background thread, so the handler returns at once;
            // the message list mirrors the one in IniUserControl and adds ADAPTERFLATSELECT.
            Thread skinThread = new Thread(() =>
            {
                SetClientSkin();
                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLSTYLE, formStyle.toolStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMENU, KnOperMessage.SETMENUSTYLE, formStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETBOTTOMSTATUSSTYLE, formStyle.bottomStatusStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSTYLE, formStyle.tabStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETORDERPLATESTYLE, formStyle.orderPlateStyle);
                // The detail tabs of TabUserControl are not a plugin, so they are restyled through
                // a direct call.
                TabUserControl.SetTabStyle(formStyle.clientStyle.clientTabStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSTYLE, formStyle.sizerToolStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITIONORDERDETAIL, KnOperMessage.SETDELEGATESTYLE, formStyle.delegateStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETPOSITIONSTYLE, formStyle.positionStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTRADEDETAIL, KnOperMessage.SETRECORDSTYLE, formStyle.recordStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERORDERDETAIL, KnOperMessage.SETDELEGATESTYLE, formStyle.delegateStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCONDITION, KnOperMessage.SETCONDITIONSTYLE, formStyle.conditionStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERFUNDDETAIL, KnOperMessage.SETFUNDDETAILSTYLE, formStyle.fundDetailStyle, formStyle.capitalStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETGRIDSTYLE, formStyle.marketGridStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.SETMARKETGRIDFORMSTYLE, formStyle.setGridStyleFormStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SETMARKETGRIDSTYLE, formStyle.optionalGridStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.SETMARKETGRIDFORMSTYLE, formStyle.setGridStyleFormStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETCANDLESTICKSTYLE, formStyle.candlestickStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETPOSITIONLINESTYLE, formStyle.positionLineStyle.Copy());
                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SETCONDITIONLINESTYLE, formStyle.conditionLineStyle.Copy());
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETTICKSTYLE, formStyle.tickStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETPOSITIONLINESTYLE, formStyle.positionLineStyle.Copy());
                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SETCONDITIONLINESTYLE, formStyle.conditionLineStyle.Copy());
                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.SETHANDICAPSTYLE, formStyle.handicapStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SETGRIDSTYLEFORMSTYLE, formStyle.setGridStyleFormStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SETGRIDCOLUMNFORMSTYLE, formStyle.setGridColumnFormStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SETTRADELOGINSTYLE, formStyle.tradeLoginStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERDISCONNECT, KnOperMessage.SETDISCONNECTSTYLE, formStyle.disconnectStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERFLATSELECT, KnOperMessage.SETFLATSELECTSTYLE, formStyle.flatSelectStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERNOTICECOENTNT, KnOperMessage.SETNOTICECOENTNT, formStyle.noticeCoentntStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSS, KnOperMessage.SETRISKSETSTYLE, formStyle.riskParamStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.SETRISKSETSTYLE, formStyle.riskSetStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERDRAWLINE, KnOperMessage.DRAWLINESTYLE, formStyle.drawLineStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERSYSTEMPARAMS, KnOperMessage.SETSYSTEMPARAMSSTYLE, formStyle.systemParamsStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSSCONFIRM, KnOperMessage.SETRISKSETSTYLE, formStyle.confirmStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERMODIFYPWS, KnOperMessage.SETMODIFYPWDSTYLE, formStyle.modifyPwdStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERABOUT, KnOperMessage.ABOUTSTYLE, formStyle.aboutStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERAFTERWARDSTIP, KnOperMessage.SETAFTERWARDSTIPSTYLE, formStyle.afterwardsTipStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERHISSETTLEMENT, KnOperMessage.SETHISTORYSETTLEMENTSTYLE, formStyle.historySettlementStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.SETKEYBOARDSTYLE, FindForm(), formStyle.serchEnginStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERPOINTSET, KnOperMessage.RISKPOINTSTYLE, formStyle.riskPointStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETSETTLEMENTSTYLE, formStyle.settlementStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKBOOK, KnOperMessage.SETRISKBOOKSTYLE, formStyle.riskBookStyle, FindForm());
                KnAdapters.SendMessage(KnAdapter.ADAPTERPRODUCTPARAM, KnOperMessage.SETSTYLE, formStyle.productParamStyle);
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.SENDRISKCONDITIONTIPSTYLE, formStyle.riskConditionTipStyle);

                //通知所有多开的图表和报价
                foreach (KnIAdapter candlestickAdapter in KnAdapters.GetAdapters(KnAdapter.ADAPTERCHART))
                {
                    candlestickAdapter.SendMessage(KnOperMessage.SETCANDLESTICKSTYLE, KnDataCenter.KnFormSkin.candlestickStyle.Copy());
                }
                foreach (KnIAdapter optionalAdapter in KnAdapters.GetAdapters(KnAdapter.ADAPTEROPTIONAL))
                {
                    optionalAdapter.SendMessage(KnOperMessage.SETMARKETGRIDSTYLE, KnDataCenter.KnFormSkin.optionalGridStyle.Copy());
                }
                foreach (KnIAdapter handicapAdapter in KnAdapters.GetAdapters(KnAdapter.ADAPTERHANDICAP))
                {
                    handicapAdapter.SendMessage(KnOperMessage.SETHANDICAPSTYLE, KnDataCenter.KnFormSkin.handicapStyle.Copy());
                }
                foreach (KnIAdapter tickAdapter in KnAdapters.GetAdapters(KnAdapter.ADAPTERTICKMAP))
                {
                    tickAdapter.SendMessage(KnOperMessage.SETTICKSTYLE, KnDataCenter.KnFormSkin.tickStyle.Copy());
                }
            });
            skinThread.IsBackground = true;
            skinThread.Start();
        }
      
        /// <summary>
        /// 收到交易菜单点击事件
        /// </summary>
        void adapter_OnReceiveTradeClick()
        {
            // The trade-menu click and the layout-menu click both go to OpenTradeLogin.
            OpenTradeLogin();
        }
        /// <summary>
        /// 用户在布局菜单中点击时触发
        /// </summary>
        void adapter_OnReceiveLayoutClick()
        {
            OpenTradeLogin();
        }

        //收到配置文件改变通知
        void adapter_OnReceiveIndividualConfigChange(KnIndividualConfig config)
        {
            // The same dock rule as in KnClient_Load, read from KnDataCenter.IndividualConfig.
            if (KnDataCenter.IndividualConfig.TradingToolLayout == 0)
            {
                pnlOrder.Dock = DockStyle.Left;
            }
            else
            {
                pnlOrder.Dock = DockStyle.Right;
            }
        }
        /// <summary>
        /// 收到登录信息
        /// </summary>
        /// <param name="rspData"></param>
        void adapter_OnReveiceRspInfoField(KNTRspInfoField rspData)
        {
            // An ErrorID of 0 means success and needs no action.
            if (rspData.ErrorID == 0) 
            {
              //登录成功直接返回
                return;
            }
            String tradeAccount = KnDataCenter.GetFirstTradeLoginInfoKey();

            // Errors that arrive while no account key exists are ignored, so a failed first login
            // does not close the program.
            if (tradeAccount == "")
            {
                //没登录过，直接跳过
                return;
            }

            //退出系统
            String showMsg = string.Format("错误信息：{0}\r\n确认后将退出系统！", rspData.ErrorMsg);
            // The modal error dialog is shown first; then the window is closed.
            KnMessageShow.ShowDialog(showMsg, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
            // ForceCloseFlag is set before Close so that KnClient_FormClosing skips its Yes/No
            // question and goes straight to saving and shutdown.
            ForceCloseFlag = true;
            this.Close();
        }

        /// <summary>
        /// 收到行情连接状态改变通知
        /// </summary>
        void adapter_OnReceiveMarketConnectedStatus(bool connectStatus)
        {
            // Rebuilds the title, which reflects KnDataCenter.MarketConnectStatus and the server
            // name.
            SetClientText();
        }

     
        /// <summary>
        /// 更新控件属性
        /// </summary>
        /// <param name="fromPlugin"></param>
        /// <param name="changeValue"></param>
        void adapter_OnChangeControlProprety(string fromPlugin, int changeValue)
        {
            //行情列表
            if (!pnlTrade.Visible)
            {
                return;
            }
            if (Math.Abs(changeValue) < 5)
            {
                return;
            }
            //资金变动
            if (fromPlugin == "KnFundDetail")
            {
                // Funds, positive value: pnlTrade shrinks by that amount but not below
                // minTradeHeight. Example: height 260 and change 50 gives 210; height 230 and
                // change 50 would give 180, so it is set to 200.
                if (changeValue > 0)
                {
                    if (pnlTrade.Height - changeValue < minTradeHeight)
                    {
                        pnlTrade.Height = minTradeHeight;
                    }
                    else
                    {
                        pnlTrade.Height = pnlTrade.Height -changeValue;
                    }
                }
                else
                {
                    // Funds, negative value: pnlTrade grows by its size while leaving the market
                    // area at least minMarketHeight. Example: pnlMain 700, pnlTrade 380 and change
                    // -40 leave 700-380-40 = 280, which is under 300, so pnlTrade becomes 700-300
                    // = 400.
                    if (pnlMain.Height - pnlTrade.Height + changeValue < minMarketHeight)
                    { 
                        pnlTrade.Height = pnlMain.Height - minMarketHeight;
                    }
                    else
                    {
                        pnlTrade.Height = pnlTrade.Height - changeValue;
                    }
                }

            }
            //持仓汇总
            else if (fromPlugin == "KnPosition")
            {
                // Position summary, positive value: pnlPosition grows, but at least minGridHeight
                // stays for pnlDelegate below. Example: MyPosition 400, pnlPosition 300 and change
                // 80 leave 20, which is under 30, so pnlPosition becomes 370.
                if (changeValue > 0)
                {
                    if (MyPosition.Height - pnlPosition.Height - changeValue < minGridHeight)
                    {
                        pnlPosition.Height = MyPosition.Height - minGridHeight;
                    }
                    else
                    {
                        pnlPosition.Height = pnlPosition.Height + changeValue;
                    }
                }
                else
                {
                    // Position summary, negative value: pnlPosition shrinks but not below
                    // minGridHeight. Example: 50 with change -30 gives 20, so it becomes 30.
                    if (pnlPosition.Height + changeValue < minGridHeight)
                    {
                        pnlPosition.Height = minGridHeight;
                    }
                    else
                    {
                        pnlPosition.Height = pnlPosition.Height + changeValue;
                    }
                }
               
            }//安全报单面板
            else if (fromPlugin == "KnOrderDetail")
            {
                // Resize requests from the order-detail plugin follow exactly the same rules as
                // those from the position plugin.
                if (changeValue > 0)
                {
                    if (MyPosition.Height - pnlPosition.Height - changeValue < minGridHeight)
                    {
                        pnlPosition.Height = MyPosition.Height - minGridHeight;
                    }
                    else
                    {
                        pnlPosition.Height = pnlPosition.Height + changeValue;
                    }
                }
                else
                {
                    if (pnlPosition.Height + changeValue < minGridHeight)
                    {
                        pnlPosition.Height = minGridHeight;
                    }
                    else
                    {
                        pnlPosition.Height = pnlPosition.Height +changeValue;
                    }
                }
            }
        }
        /// <summary>
        /// 载入布局信息
        /// </summary>
        private void SetClient()
        {
            // A null result leaves the default layoutInfo and the designer size and position
            // unchanged.
            KnLayoutInfo loadInfo = KnDealBinaryFile.LoadBinaryFile<KnLayoutInfo>(Properties.Resources.LayoutFilePath);
            if (loadInfo == null)
            {
                return;
            }
            layoutInfo = loadInfo;
            //客户端大小位置设置
            this.Size = layoutInfo.FormSize;
            Rectangle realRctangle = Screen.FromControl(this).WorkingArea;
            // Only the saved top-left point is tested against the working area of the screen that
            // holds the form.
            if (!realRctangle.Contains(layoutInfo.FormLocation))
            {
                Size realSize = realRctangle.Size;
                // Example: with a 1920x1040 working area and a 1200x800 window, the location
                // becomes ((1920-1200)/2, (1040-800)/2) = (360, 120). The centred point is also
                // stored back into layoutInfo.
                layoutInfo.FormLocation = new Point((realRctangle.Width - this.Width) / 2, (realRctangle.Height - this.Height) / 2);

            }
            this.Location = layoutInfo.FormLocation;

        }

        /// <summary>
        /// 设置整个客户端风格
        /// </summary>
        private void SetClientSkin()
        {
           
            // The frame style is applied, then the skin is put in the AppDomain data slot
            // "FormStyle", where any code in the domain can read it through GetData, and then the
            // panel colours are set from clientStyle.
            SetFrameStyle(formStyle.clientStyle.clientFrameStyle);
            AppDomain.CurrentDomain.SetData("FormStyle", formStyle);//skin是全局的
            //各面板
            pnlTools.BackColor = formStyle.clientStyle.PnlToolsBackColor;
            pnlTab.BackColor = formStyle.clientStyle.PnlTabBackColor;
            pnlFunds.BackColor = formStyle.clientStyle.PnlFundsBackColor;
            pnlOrder.BackColor = formStyle.clientStyle.PnlOrderBackColor;
            pnlDetails.BackColor = formStyle.clientStyle.PnlDetailBackColor;
            pnlStatus.BackColor = formStyle.clientStyle.PnlStatusBackColor;
        }

        /// <summary>
        /// 当账户登录和行情登录后启动线程来进行
        /// </summary>
        public void ThreadProcess()
        {
            // Process runs on a new thread that is not marked background.
            Thread thread = new Thread(Process);
            thread.Start();
        }

        /// <summary>
        /// 当账户登录和行情登录成功后执行的动作
        /// </summary>
        public void Process()
        {
            //结算单
            AutoResetEvent SettlementReset = (AutoResetEvent)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.GETAUTORESULT);
            // Each step fetches the plugin's AutoResetEvent through GETAUTORESULT, sends the
            // trigger message and blocks on WaitOne, so the settlement step ends before the risk
            // book is shown.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETTLEMENT, KnOperMessage.SETTLEMENT);
            SettlementReset.WaitOne();

            //登录风控
            AutoResetEvent RiskReset = (AutoResetEvent)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKBOOK, KnOperMessage.GETAUTORESULT);
            // The risk book step is handled the same way; the risk control centre starts only
            // after both waits have returned.
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKBOOK, KnOperMessage.SHOWRISKBOOK);
            RiskReset.WaitOne();

            //开启风控中心
            KnRiskControlCenter.StartRiskControlCenter();

            //提前开启
            AutoResetEvent RiskConfirmReset = (AutoResetEvent)KnAdapters.GetAssignData(KnAdapter.ADAPTERSTOPLOSSCONFIRM, KnOperMessage.GETAUTORESULT);
            // The stop-loss confirmation is triggered, then the risk centre is marked as running.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSTOPLOSSCONFIRM, KnOperMessage.STOPLOSSCONFIRM);
            KnRiskControlCenter.SetRiskCenterRuning(true);

            // When the settlement was already confirmed, the trade panel is shown here; otherwise
            // the settlement confirmation handlers above show it once a response arrives.
            if (KnDataCenter.RspSettlementConfirm)
            {
                //已经确认过
                this.Invoke(new Action(() =>
                {
                    pnlTrade.Visible = true;
                    //开启策略面板
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMENU, KnOperMessage.SHOWTRADEMENU);

                }));
            }
            
        }

        /// <summary>
        /// 打开并隐藏交易界面
        /// </summary>
        private void OpenTradeLogin()
        {
            // There are three cases. Logged in but settlement unconfirmed: the trade panel is
            // hidden. No account: the login form is shown. Logged in and confirmed: the trade
            // panel's visibility is toggled.
            String tradeAccount = KnDataCenter.GetFirstTradeLoginInfoKey();
            if (!KnDataCenter.RspSettlementConfirm && tradeAccount != "")
            {
                this.Invoke(new Action(() =>
                {
                    pnlTrade.Visible = false;
                }));
            }
            else if (tradeAccount == "")
            {
                //弹出登录框，这时里面没有用户，绝不可能自动登录
                KnAdapters.SendMessage(KnAdapter.ADAPTERTRADELOGIN, KnOperMessage.SHOWTRADELOGINFORM);
                SetClientText();
                //重新计算风控
                tradeAccount = KnDataCenter.GetFirstTradeLoginInfoKey();
                if (tradeAccount != String.Empty)
                {
                    //如果出系统重输密码，则启动风控和chunk线程
                    ThreadProcess();
                }
               
            }
            else
            {
                // Each call in this case flips the panel, which raises pnlTrade_VisibleChanged.
                pnlTrade.Visible = !pnlTrade.Visible;
            }
        }

        #region 自动锁屏
        //自动锁屏
        delegate Int32 Entrust();

        /// <summary>
        /// 循环处理
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="LockTime"></param>
        private void StartMoniterMouse(Object obj, Int32 LockTime)
        {
            // The obj argument is cast back to the Entrust delegate. LockTime was captured once
            // when the thread started, so later changes to layoutInfo.LockTime do not reach this
            // loop.
            Entrust entrust = obj as Entrust;
            while (true)
            {
                Thread.Sleep(1000);//每隔1000毫秒执行一次
                // A LockTime of 0 turns locking off; the loop keeps sleeping but never checks
                // input time.
                if (LockTime == 0)
                {
                    continue;
                }
                else
                {
                    // Example: with LockTime 300, a returned 299 does nothing and 300 minimizes
                    // the window; the window is minimized again every second for as long as the
                    // value stays at or above LockTime.
                    if (LockTime <= entrust())
                    {
                        this.WindowState = FormWindowState.Minimized;
                    }
                }
            }
        }

        #endregion

        #region 事件消息
        /// <summary>
        /// 交易界面的发生变化，则通知各界面相应的变化
        /// </summary>
        void pnlTrade_VisibleChanged(object sender, EventArgs e)
        {
            // The tab plugin and the order-insert plugin are both told the new trade-panel
            // visibility on every change.
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB,KnOperMessage.SETTRADEVISIBLE, pnlTrade.Visible);
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT,KnOperMessage.SETTRADEVISIBLE, pnlTrade.Visible);
        }

        /// <summary>
        /// 按下窗口的按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="flag"></param>
        void KnClient_OnClickFuncButton(object sender, string flag)
        {
            // Only the base form's "Min" button matters here; other flags are ignored.
            if (flag != "Min")
            {
                return;
            }
            //储存前一个窗口状态
            windowState = this.WindowState;

        }
        /// <summary>
        /// 双击托盘上的图片，进行最小化和还原的操作
        /// </summary>
        void MyNotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            //这时前一个状态不用记录
            if (this.WindowState == FormWindowState.Minimized)
            {
                // Example: a maximized window double-clicked in the tray becomes minimized with
                // Maximized stored; a second double-click restores Maximized and activates the
                // window.
                this.WindowState = windowState;
                Activate();
            }
            else
            {
                //储存效果
                windowState = this.WindowState;
                this.WindowState = FormWindowState.Minimized;
            }

        }

        /// <summary>
        /// 处理Esc键，返回上一操作记录
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Int32 KeyDown = 0x0100;
            Int32 KeyDown2 = 0x0104;
            // Only the two key-down message kinds held in these locals are checked, so Escape acts
            // once per press and not on key release.
            if (msg.Msg == KeyDown || msg.Msg == KeyDown2)
            {
                switch (keyData)
                {
                    case Keys.Escape://退回到原来的操作记录中
                        // Escape goes back to the previous operation record kept by KnDataCenter.
                        ElteRio.KnDataCenter.ReturnOperRecord();
                        break;
                }
            }
            // Returning false always lets the key continue into normal processing, so KeyDown and
            // KeyUp still fire for Escape.
            return false;
        }

        /// <summary>
        /// 按下键盘
        /// </summary>
        void KnClient_KeyUp(object sender, KeyEventArgs e)
        {
            Keys value = e.KeyCode;

            // Keys released while another window is active are dropped; isActivate is kept by
            // KnClient_Activated and KnClient_Deactivate.
            if (!isActivate)
            {
                //该窗口非活动窗口
                return;
            }
            // F11 is handled before InputManager, so it always reaches OpenTradeLogin while this
            // window is active.
            if (value == Keys.F11)
            {
                //打开账户登录窗口
                OpenTradeLogin();
                return;
            }

            bool result = false;
            // InputManager gets first refusal; when it sets result to true, nothing else in this
            // handler runs.
            InputManager.HandleKeyEvents(this, e, false, ref result);

            if (result)
            {
                return;
            }

            bool IsTrading = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.ORDERINSERTQUICK);
            String tag = GetTag(ActiveControl);

            // Keys go to the order-insert plugin when focus is in the trade panel or order panel,
            // or when quick order mode is on, but never for Return. Example: focus tagged
            // "KnOrderInsert" and key A gives true.
            bool transfer = ((tag == "KnClientTrade" || tag == "KnOrderInsert") || IsTrading) && (value != Keys.Return);

            // Routing to the order plugin is also skipped for focus under "KnBottom" and for any
            // key held with Ctrl.
            if (tag != "KnBottom" && transfer && !e.Control)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SHORTCUTTOSETORDERINSERT, "KeyUp", sender, e);
            }
            else
            {
                // The last selected grid decides which grid adapter arrow and page keys move:
                // "Market" selects the main grid, and any other value selects the optional grid.
                String chartType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString();
                KnAdapter adapter = (chartType == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL);
                String chartSelect = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB).ToString();

                //是否是搜索列表
                Boolean IsSearchEngine = (Boolean)KnAdapters.GetAssignData(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.GETKEYBOARDFLAG);

                //是否输入关键字【bottom用】
                object IsEnterKeyword = KnAdapters.GetAssignData(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.GETKEYBOARDTEXTVALUE);
                String EnterKeyword = string.Empty;
                if (IsEnterKeyword != null)
                {
                    EnterKeyword = IsEnterKeyword.ToString();
                }

                switch (value)
                {
                    case Keys.Back:
                        //搜索+输入关键字
                        if (IsSearchEngine || EnterKeyword != string.Empty)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.BACKSPACE);
                        }
                        break;
                    case Keys.Up:
                        if (IsSearchEngine)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYUP);
                        }
                        else
                        {
                            // Up moves the selected grid row by -1 unless focus is on the tab
                            // control or menu; with the Candlestick tab shown it also loads the
                            // previous instrument into the chart.
                            if (ActiveControl.Name != "KnTabControl" && ActiveControl.Name != "KnMenu")
                            {
                                KnAdapters.SendMessage(adapter, KnOperMessage.CHANGESELECTEDROW, -1);
                            }
                            #region K线切合约
                            if (chartSelect == "Candlestick")
                            {
                                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.LOADOTHERINSTRUMENT, KNDataType.LoadOtherType.Candlestick_PrePage);
                            }
                            #endregion
                        }
                        break;
                    case Keys.Down:
                        if (IsSearchEngine)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYDOWN);  
                        }
                        else
                        {
                            // Down is the mirror of Up: the row moves by +1 and the chart loads
                            // the next instrument.
                            if (ActiveControl.Name != "KnTabControl" && ActiveControl.Name != "KnMenu")
                            {
                                KnAdapters.SendMessage(adapter, KnOperMessage.CHANGESELECTEDROW, 1);
                            }
                            #region K线切合约
                            if (chartSelect == "Candlestick")
                            {
                                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.LOADOTHERINSTRUMENT, KNDataType.LoadOtherType.Candlestick_NextPage);
                            }
                            #endregion
                        }
                        break;
                    case Keys.Left:
                        // Left and Right scroll whichever chart tab is shown, with 0 for left and
                        // 1 for right; on grid tabs they do nothing here.
                        if (chartSelect == "Candlestick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SCROLLCHART, 0);
                        }
                        else if (chartSelect == "Tick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SCROLLCHARTSCROLL, 0);
                        }
                        break;
                    case Keys.Right:
                        if (chartSelect == "Candlestick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SCROLLCHART, 1);
                        }
                        else if (chartSelect == "Tick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.SCROLLCHARTSCROLL, 1);
                        }
                        break;
                    case Keys.PageUp:
                        //上一组
                        if (adapter == KnAdapter.ADAPTEROPTIONAL)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CHANGESELECTEDROW, -1);
                        }
                        else if (adapter == KnAdapter.ADAPTERMARKETGRID)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGESELECTEDROW, -1);
                        }
                        String pageUpInstrument = KnAdapters.GetAssignData(adapter, KnOperMessage.GETSELECTEDROW).ToString();

                        if (chartSelect == "Candlestick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.KEYBOARDEVENT, e, false);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETCONTINUECODE, pageUpInstrument);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, pageUpInstrument);
                        }
                        else if (chartSelect == "Tick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.KEYBOARDEVENT, e, false);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETCONTINUECODE, pageUpInstrument);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, pageUpInstrument);
                        }
                        break;
                    case Keys.PageDown:
                        //下一组
                        if (adapter == KnAdapter.ADAPTEROPTIONAL)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.CHANGESELECTEDROW, 1);
                        }
                        else if (adapter == KnAdapter.ADAPTERMARKETGRID)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CHANGESELECTEDROW, 1);
                        }
                        String pageDownInstrument = KnAdapters.GetAssignData(adapter, KnOperMessage.GETSELECTEDROW).ToString();
                        if (chartSelect == "Candlestick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.KEYBOARDEVENT, e, false);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETCONTINUECODE, pageDownInstrument);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, pageDownInstrument);
                        }
                        else if (chartSelect == "Tick")
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.KEYBOARDEVENT, e, false);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.SETCONTINUECODE, pageDownInstrument);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, pageDownInstrument);
                        }
                        break;
                    // Keys.Enter and Keys.Return are the same value; Enter reaches this switch
                    // because the routing rule above never sends Return to the order plugin, and
                    // with order-panel focus it is then ignored.
                    case Keys.Enter:
                        if (tag == "KnOrderInsert")
                        {
                            break;
                        }

                        // In the bottom bar with a search open or a keyword typed, Enter confirms
                        // the search item instead of switching views.
                        if (ActiveControl.Name == "KnBottomStatus" && (IsSearchEngine || EnterKeyword.ToString() != string.Empty))
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.KEYENTER);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)value);
                        }
                        else 
                        {
                            // Otherwise Enter cycles views: Market or Optional opens Tick for the
                            // selected row, Tick opens Candlestick for the same instrument, and
                            // Candlestick returns to the grid named by chartType.
                            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETFOCUSPNL, false);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SHOWCHARTWINDOW);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RESETEXITORDER);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RESETCONDITIONORDER);
                            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CANCLEDRAWINGCUSTOMLINE);
                            if (chartSelect == "Optional")
                            {
                                String instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.GETSELECTEDROW).ToString();
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERBUTTONSTATUSCHART, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Tick", true);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Tick", true);
                            }
                            else if (chartSelect == "Market")
                            {
                                String instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.GETSELECTEDROW).ToString();
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERBUTTONSTATUSCHART, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Tick", true);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Tick", true);
                            }
                            else if (chartSelect == "Tick")
                            {
                                String instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTERTICKMAP, KnOperMessage.GETTICKINSTRUMENT).ToString();
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERBUTTONSTATUSCHART, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Candlestick", true);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instrumentID);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Candlestick", true);
                                // After switching to Candlestick, the tool item matching the
                                // chart's current period is highlighted.
                                String periodNum = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETPERIODUNIT).ToString();
                                KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, periodNum, true);
                            }
                            else if (chartSelect == "Candlestick")
                            {
                                String instrumentID = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETCANDLESTICKINSTRUMENT).ToString();
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, false);
                                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERBUTTONSTATUSCHART, true);
                                // Leaving the candlestick chart, the Market path selects the
                                // instrument in the main grid, while the Optional path hands
                                // selection to KnDataCenter.SizerChangeSetInstrument.
                                if (chartType == "Market")
                                {
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Market", true);
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.CUTMARKETINSTRUMENT, instrumentID);
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Market", true);
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSELECTED, "", true, true);
                                }
                                else
                                {
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, "Optional", true);
                                    KnDataCenter.SizerChangeSetInstrument("Optional", KnAdapter.ADAPTEROPTIONAL);
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, "Optional", true);
                                }
                            }                          
                        }
                        break;
                    case Keys.Insert:
                        // Insert sends 0 and Delete sends 1 to the chart's layer message, but only
                        // when focus is outside the trade panel and the focused control has a tag
                        // other than "KnBottom".
                        if (GetTag(ActiveControl) != "KnClientTrade")
                        {
                            if (ActiveControl.Tag != null && ActiveControl.Tag.ToString() != "KnBottom")
                            {
                                //非搜索找点和委托线插入
                                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.ADDORDELLAYER, 0);
                            }

                        }
                        break;
                    case Keys.Delete:
                        if (GetTag(ActiveControl) != "KnClientTrade")
                        {
                            if (ActiveControl.Tag != null && ActiveControl.Tag.ToString() != "KnBottom")
                            {
                                //非搜索找点和委托线删除
                                KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.ADDORDELLAYER, 1);
                            }

                        }
                        break;
                    case Keys.Tab:
                        // Tab moves within the search list while it is open; otherwise it steps
                        // through the category panel's buttons.
                        if (IsSearchEngine)
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.TABVALUECHANGE);
                        }
                        else
                        {
                            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.TABBINGBYBUTTON);
                        }
                        break;
                    // Releasing Shift on the candlestick tab ends the interval statistics that
                    // KnClient_KeyDown starts when Shift is pressed.
                    case Keys.ShiftKey:
                        switch (chartSelect)
                        {
                            case "Candlestick":
                                {
                                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.INTERVALSTATISTICS, false);
                                }
                                break;
                          
                        }
                        break;
                }
               
                //主要是字母和数字
                if (KnFuncHelp.KeyLetter(value) && !e.Control)
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERBOTTOMSTATUS, KnOperMessage.LETTERKEYDOWN, (int)value);
                }

            }
        }

        /// <summary>
        /// 键盘按下
        /// </summary>
        void KnClient_KeyDown(object sender, KeyEventArgs e)
        {
            Keys value = e.KeyCode;

            bool result = false;
            // On key-down InputManager is called with true, where the key-up handler passes false;
            // if it handles the key, nothing else runs.
            InputManager.HandleKeyEvents(this, e, true, ref result);
            if (result)
            {
                return;
            }

            // With focus in the trade panel, key-down is left entirely to the focused controls,
            // including the Ctrl shortcuts below.
            if (GetTag(ActiveControl) =="KnClientTrade" )
            {
                return;
            }
            String chartSelect = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB,KnOperMessage.GETSELECTEDTAB).ToString(); 
            // Pressing Shift on the candlestick tab starts interval statistics; the matching
            // release in KnClient_KeyUp stops them.
            if (chartSelect == "Candlestick" && value == Keys.ShiftKey)
            { KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.INTERVALSTATISTICS, true); }
            
            // Everything below needs Ctrl held down.
            if (!e.Control)
            {
                return;
            }

            switch (value)
            {
                case Keys.Q:
                    // Ctrl+Q minimizes and Ctrl+S maximizes; neither one stores windowState first.
                    this.WindowState = FormWindowState.Minimized;
                    break;
                case Keys.S:
                    this.WindowState = FormWindowState.Maximized;
                    break;

                case Keys.W:
                    // Ctrl+W goes through KnClient_FormClosing, so the exit question is still
                    // asked.
                    this.Close();
                    break;
            }

        }
    
        /// <summary>
        /// 获取当前tab
        /// </summary>
        /// <param name="activeControl"></param>
        /// <returns></returns>
        private string GetTag(Control activeControl)
        {
            string result = "";
            // The focused control's own tag is used if it is set to any non-empty text; parents
            // count only when they carry one of the four known tags.
            if (activeControl.Tag != null && activeControl.Tag.ToString() != string.Empty)
            {
                return activeControl.Tag.ToString();
            }
            int index = 0;
            Control parent = activeControl;
            while (index < 10)
            {
                // The walk goes up the parent chain until it reaches a null parent or a matching
                // tag.
                parent = parent.Parent;
                if (parent == null)
                {
                    break;
                }
                if (parent.Tag == null)
                {
                    // Parents without a tag are passed over, and the walk continues with the next
                    // parent.
                    continue;
                }
                if (parent.Tag.ToString() == "KnClientTab" || parent.Tag.ToString() == "KnClientTrade" || parent.Tag.ToString() == "KnOrderInsert" || parent.Tag.ToString() == "KnBottom")
                {
                    return parent.Tag.ToString();
                }
            }
            // An empty string means no tagged ancestor was found.
            return result;
        }

        /// <summary>
        /// 窗体大小发生改变时，如果最小化了，则不触发改变的事件
        /// </summary>
        void KnClient_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                // A negative top for pnlTrade means it has grown past the top of pnlMain, so it is
                // cut back to leave minMarketHeight above it.
                if (this.pnlTrade.Location.Y < 0)
                {
                    this.pnlTrade.Height = this.pnlMain.Height - minMarketHeight;
                }
                // Example: pnlMain 800 high and pnlTrade 600 high leave 200 for the market, which
                // is under 300, so pnlTrade becomes 500.
                if (this.pnlTrade.Height > this.pnlMain.Height - minMarketHeight)
                {
                    this.pnlTrade.Height = this.pnlMain.Height - minMarketHeight;
                }
            }
            // Null means the keyboard plugin returned no flag; when the search popup is open, it
            // is told to reposition against the resized window.
            object IsFocusPop = KnAdapters.GetAssignData(KnAdapter.ADAPTERKEYBOARD,KnOperMessage.GETKEYBOARDFLAG);
            if (IsFocusPop == null)
            {
                return;
            }
            if ((bool)IsFocusPop)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD,KnOperMessage.POPUPCONTROL);
            }
        }

        private void KnClient_Move(object sender, EventArgs e)
        {
            // Moving the window repositions an open search popup in the same way as a resize does.
            object IsFocusPop = KnAdapters.GetAssignData(KnAdapter.ADAPTERKEYBOARD,KnOperMessage.GETKEYBOARDFLAG);
            if (IsFocusPop == null)
            {
                return;
            }
            if ((bool)IsFocusPop)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD,KnOperMessage.POPUPCONTROL);
            }
        }
        /// <summary>
        /// 保存客户端风格设置
        /// </summary>
        private void KnClient_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A minimized window is restored to windowState first, so the exit question is visible
            // and the saved Location and Size are not those of the minimized state.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = windowState;
                Activate();
            }
            // Unless ForceCloseFlag is set, a No answer cancels the close and nothing is saved.
            if (!ForceCloseFlag)
            {
                if (KnMessageShow.ShowDialog("是否退出" + KnDataCenter.AppConfig.SoftName + "？", "系统提示", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question, this) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            
            // The log thread is closed here, and logging is fully shut down as the last step of
            // this handler.
            IxveZa.IxveZa.CloseLogThread();
           
            // The tray icon is disposed so it does not remain in the notification area after exit.
            this.MyNotifyIcon.Dispose();
            layoutInfo.FormLocation = this.Location;
            layoutInfo.FormSize = this.Size;
            // The maximized flag is stored together with location and size in the same binary
            // layout file that SetClient reads.
            layoutInfo.MaxStatus =( this.WindowState == FormWindowState.Maximized ? true : false);
            // After the layout, the chart line styles, the current skin and the individual
            // configuration are written, before any worker or plugin is stopped.
            KnDealBinaryFile.SaveBinaryFile<KnLayoutInfo>(layoutInfo, Properties.Resources.LayoutFilePath);
            //画线样式保存
            KnCustomLineStyle.SaveDefaultLineStyle();          
            //保存当前皮肤
            SaveFormStyle();
            //保存个性化配置
            KnDealBinaryFile.SaveBinaryFile<KnIndividualConfig>(KnDataCenter.IndividualConfig, ".\\DataConfig\\IndividualConfig.dat");
            //结束设置线程
            KnMsCallback.tSyncData.Abort();
            // The sync threads of the trade callback class are stopped; then the risk and
            // condition centres are destroyed and all plugins are uninitialized.
            KnTradeCallBack.tSyncData.Abort();
            KnTradeCallBack.tSyncStatusData.Abort();
            //停止风控
            KnRiskControlCenter.DestoryRiskControlCenter();
            //终止条件单
            KnConditionCenter.DestoryConditionCenter();

            //卸载所有插件
            KnPlugins.UnInitialize();
            //停止写日志
            IxveZa.IxveZa.UnInitializeLog();
            
        }

        /// <summary>
        /// Saves the skin in KnDataCenter to the runtime skin file of the current SkinFlag, the
        /// same name scheme LoadSkinSetFormStyle reads.
        /// </summary>
        private void SaveFormStyle()
        {
            String skinFile = Properties.Resources.SkinFileName + KnDataCenter.IndividualConfig.SkinFlag.ToString() + ".xml";
            KnDataCenter.SaveFormSkin(skinFile);
        }

        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                // The minimize-box bit is ORed into the base style, so the styles KnFrameForm sets
                // are kept.
                System.Windows.Forms.CreateParams Params = base.CreateParams;
                //带最小化按钮样式
                Params.Style |= 0x00020000;
                return Params;
            }
        }

        private void KnClient_Activated(object sender, EventArgs e)
        {
            // Read by KnClient_KeyUp, which handles keys only while this form is the active
            // window.
            isActivate = true;
        }

        private void KnClient_Deactivate(object sender, EventArgs e)
        {
            isActivate = false;
        }

        #endregion


    }
}
