/*
 * A WinForms user control that plugs into the host as a position panel. It shows one grid row per
 * open position, with a context menu and tab buttons for quick close, reverse, lock, clear-all,
 * stop-loss/take-profit setup, grid style and column setup, and CSV export. Position updates
 * arrive from adapter events on any thread and are merged by position key into a shared buffer
 * under a lock. A background thread drains that buffer every 500 ms and marshals the rows onto the
 * grid. Initialize registers the adapter and starts that thread; the Load handler builds the grid
 * and menus and only then calls adapter.Start(). The column layout is saved to and loaded from a
 * binary file, and product parameters are loaded from another one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ElteRio;
using ElteRio.RiskControl;
using ElteRio.TradeApi;
using ElteRio.TradeAdapter;
using KNPlugin;
using DorriVik;
using DorriVik.BravaTor;
using IxveZa;
using KNPosition.Properties;
using TorriBex.KNGrid;
using TorriBex.KnDialog;
using TorriBex.KnMessageBox;
using System.Threading;
using System.IO;
using System.Timers;
using TorriBex.KnTabUserControl;

namespace KNPosition
{
    using IxveZa = global::IxveZa.IxveZa;
    public partial class KnPosition : UserControl, KnIPlugin
    {
        /// <summary>
        /// Created by IniGrid during Load and null until then. Rows are keyed by
        /// KnDataCenter.GetPositionFieldKey, so the buffer, the risk lookups and the grid all use
        /// the same key.
        /// </summary>
        private KnGrid grid;
        /// <summary>
        /// 持仓交易适配器**
        /// </summary>
        private KnPositionAdapter adapter = new KnPositionAdapter();
        /// <summary>
        /// 结构数据表**
        /// </summary>
        private DataTable structTable = new DataTable();
        /// <summary>
        /// 持仓表格样式**
        /// </summary>
        private KnPositionStyle gridStyle = new KnPositionStyle()
        {
        };
        /// <summary>
        /// 列头格式**
        /// </summary>
        private Dictionary<string, KnGridColumnStyle> gridColumnStyles;
        /// <summary>
        /// 右键菜单样式**
        /// </summary>
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();
        /// <summary>
        /// 产品下合约的参数配置**
        /// </summary>
        KnProductParams productParams = new KnProductParams();

        /// <summary>
        /// The 14 column names the panel expects. CheckColumn accepts a saved column file only if
        /// it has exactly these names, and both StructToData methods write to these names.
        /// </summary>
        private List<string> ColumnList = new List<string>();
        /// <summary>
        /// 每次接收持仓回报会立即刷新到界面，如果遇到服务器流量很大时会卡，因此只有用一个新线程定时去刷新。
        /// </summary>
        private Thread positionBufferThread;
        /// <summary>
        /// Set when the cursor moves into the bottom 10 pixels, and it lets a left MouseDown start
        /// a resize drag. Only MouseLeave clears it.
        /// </summary>
        private bool isMouseInEdge = false;
        /// <summary>
        /// True while a resize drag is in progress. While it is set, MouseMove sends height changes
        /// to the main form.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// Holds the latest update for each position key. adapter_OnReceivePosition writes to it
        /// and the polling thread drains it. Both lock on this dictionary, and that lock also
        /// guards deleteList. Several updates for the same key within one 500 ms cycle collapse
        /// into the last one.
        /// </summary>
        private Dictionary<string, KNTPositionTotalField> positionBuffer = new Dictionary<string, KNTPositionTotalField>();
        /// <summary>
        /// Keys whose total position dropped to zero and whose rows should be removed on the next
        /// cycle. A later non-zero update for the same key takes the key back out. The list can
        /// hold the same key more than once.
        /// </summary>
        private List<string> deleteList = new List<string>();

        /// <summary>
        /// InitializeComponent only builds the context menu and the panel. The grid itself is
        /// created on Load.
        /// </summary>
        public KnPosition()
        {
            InitializeComponent();
            // The order of these names matches the column indexes 0 to 13 given in
            // CreateDefaultColume.
            ColumnList = new List<string>()
            { 
               "instrumentID","side" ,"volume" ,"tdVolume" ,"closeVolume" ,"positionProfit","traitProfit","margin",
               "avgPrice","openAvgPrice","lastPrice","lossMsg","profitMsg","hedgeFlag"
            };
        }

        #region KnIPlugin 成员 
        /// <summary>
        /// Subscribes every adapter handler here, while Load calls adapter.Start() later. As a
        /// result, the handlers are in place before the adapter is started.
        /// </summary>
        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnReceivePosition += new KnPositionAdapter.ReceivePosition(adapter_OnReceivePosition);//接收持仓信息
            adapter.OnSetPositonGridStyle += new KnPositionAdapter.SetPositonGridStyle(adapter_OnSetPositonGridStyle);//接收单列面板表格样式设置
            adapter.OnReceiveSystemParam += new KnPositionAdapter.ReceiveSystemParam(adapter_OnReceiveSystemParam);//接收系统参数设置
            // The start and finish cache events bracket the first replay of cached data. Their
            // handlers switch the grid's finish-receive flag off and back on.
            adapter.OnFinishSendCacheData += new KnPositionAdapter.FinishSendCacheData(adapter_OnFinishSendCacheData);
            adapter.OnStartSendCacheData += new KnPositionAdapter.StartSendCacheData(adapter_OnStartSendCacheData);

            adapter.OnSetProductParams += new KnPositionAdapter.SetProductParams(adapter_OnSetProductParams);

            // The thread starts before the grid exists. It stays idle while both buffers are
            // empty, and it calls grid methods once either buffer holds data.
            StartPositionThread();
        }

        /// <summary>
        /// Ignores every argument it receives.
        /// </summary>
        public void SetParam(params object[] param)
        {

        }

        /// <summary>
        /// Disposes only the adapter. The polling thread is a background thread, so it does not
        /// keep the process alive.
        /// </summary>
        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            // The same "KnPosition" string is sent as the control name in the resize message from
            // KnPosition_MouseMove.
            return "KnPosition";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnPosition;
        }

        #endregion

        #region 事件处理
        /// <summary>
        /// Runs in this order: load the product parameters, apply the back color, add the tab
        /// buttons, build the grid, wire the menu and mouse handlers, subscribe to risk changes,
        /// and last start the adapter. Starting the adapter last means the grid and its columns
        /// exist before any data arrives.
        /// </summary>
        private void KnPosition_Load(object sender, EventArgs e)
        {
            ReadProductParamsFile();
            this.BackColor = gridStyle.PanelBackColor;
            // The control expects a KnTabUserControl exactly five parents up. A different
            // hierarchy makes the cast throw, and too few parents causes a NullReferenceException.
            TorriBex.KnTabUserControl.KnTabUserControl tabControl = (TorriBex.KnTabUserControl.KnTabUserControl)this.Parent.Parent.Parent.Parent.Parent;
            // The tab control raises this event for its function buttons. The handler ignores any
            // click whose owner is not this.Parent.Parent, which is the owner passed to
            // NewFuncControl below.
            tabControl.OnFuncControlClick += new TorriBex.KnTabUserControl.KnTabUserControl.FuncControlClick(tabControl_OnFuncControlClick);

            // Lock and reverse follow the sysConfig switches, both as tab buttons and as the
            // matching menu items. Quick close and clear-all are added without any visibility
            // setting here.
            TorriBex.KnTabUserControl.FuncControl control = tabControl.NewFuncControl("lockPosition", "快速锁仓", TorriBex.KnTabUserControl.ControlType.Button, this.Parent.Parent, false);
            control.IsFuncVisible = KnDataCenter.sysConfig.lLockPosition;
            tsmiLockPosition.Visible = KnDataCenter.sysConfig.lLockPosition;
            tabControl.AddFuncControl(control);

            control = tabControl.NewFuncControl("backHand", "快速反手", TorriBex.KnTabUserControl.ControlType.Button, this.Parent.Parent, false);
            control.IsFuncVisible = KnDataCenter.sysConfig.lReversePosition;
            tsmiReversePosition.Visible = KnDataCenter.sysConfig.lReversePosition;
            tabControl.AddFuncControl(control);

            control = tabControl.NewFuncControl("quickClose", "快速平仓", TorriBex.KnTabUserControl.ControlType.Button, this.Parent.Parent, false);
            tabControl.AddFuncControl(control);

            control = tabControl.NewFuncControl("clearPosition", "全部清仓", TorriBex.KnTabUserControl.ControlType.Button, this.Parent.Parent, false);
            tabControl.AddFuncControl(control);

            // IniGrid runs only while grid is null, so a second Load does not create a second
            // grid.
            if (grid == null)
            {
                IniGrid();
            }

            #region 右键菜单
            // The menu item click handlers are attached here and not in the designer file.
            tsmiStyleSet.Click += new EventHandler(btnSetGridStyle_Click);
            tsmiColumeSet.Click += new EventHandler(btnSetColumnsStyle_Click);
            tsmiShowAllData.Click += new EventHandler(tsmiShowAllData_Click);
            tsmiClearPosition.Click += new EventHandler(tsmiClearPosition_Click);
            tsmiClosePosition.Click += new EventHandler(tsmiClosePosition_Click);
            tsmiImputData.Click += new EventHandler(tsmiImputData_Click);
            tsmiLockPosition.Click += new EventHandler(tsmiLockPosition_Click);
            tsmiReversePosition.Click += new EventHandler(tsmiReversePosition_Click);
            tsmiRiskSet.Click += new EventHandler(tsmiRiskSet_Click);
            #endregion

            // These four handlers let the user drag-resize the panel from its bottom edge.
            this.MouseUp += new MouseEventHandler(KnPosition_MouseUp);
            this.MouseDown += new MouseEventHandler(KnPosition_MouseDown);
            this.MouseMove += new MouseEventHandler(KnPosition_MouseMove);
            this.MouseLeave += new EventHandler(KnPosition_MouseLeave);

            // A static risk-center event that refreshes the stop-loss and take-profit cells of the
            // matching row.
            KnRiskControlCenter.OnRiskLatelyChange += new KnRiskControlCenter.RiskLatelyChange(KnRiskControlCenter_OnRiskLatelyChange);
            adapter.Start();
            // Replaces the designer font with the shared menu font.
            menuStrip.Font = KnFontHelper.MenuDefaultFont;
        }

        /// <summary>
        /// Loads the product parameters that GetOpenDefaultVolume reads. If the path check fails,
        /// the method creates an empty file and keeps the empty default parameters. If the loader
        /// returns null, an empty KnProductParams takes its place, so productParams is never left
        /// null here.
        /// </summary>
        private void ReadProductParamsFile()
        {
            string path = Resources.ProductParamsFilePath;
            if (!KnFileHelper.VerifyFilePath(path))
            {
                // File.Create returns an open stream. Closing it releases the handle at once, so
                // the file can be read later.
                File.Create(path).Close();
                return;
            }
            productParams = KnDealBinaryFile.LoadBinaryFile<KnProductParams>(path);
            if (productParams == null)
            {
                productParams = new KnProductParams();
            }
        }

        /// <summary>
        /// The key is a position key. The method formats the messages with the instrument's price
        /// format on the calling thread, then updates the two cells through grid.Invoke. A change
        /// for a key that has no row is dropped.
        /// </summary>
        private void KnRiskControlCenter_OnRiskLatelyChange(string key, KnRiskLately riskLately)
        {
            KNInstrumentField instrumentField = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(riskLately.InstrumentID, ref instrumentField);
            string priceTick = KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick);

            string profitMsg = string.Empty;
            string lossMsg = string.Empty;
            GetRiskLatelyMessage(riskLately, priceTick, out lossMsg, out profitMsg);
            grid.Invoke(new Action(() =>
            {
                if (grid.ContainRow(key))
                {
                    grid.SetRowCellValue("lossMsg", key, lossMsg);
                    grid.SetRowCellValue("profitMsg", key, profitMsg);
                }
            }));

        }

        /// <summary>
        /// Builds "price/volume" texts. For example, a take-profit price of 3521.5 with format
        /// "0.0" and volume 2 gives "3521.5/2". A side stays empty when its volume is 0 or its
        /// price counts as zero under CheckDoubleZero.
        /// </summary>
        private void GetRiskLatelyMessage(KnRiskLately riskLately, string priceTick, out string lossMsg, out string profitMsg)
        {
            profitMsg = string.Empty;
            lossMsg = string.Empty;

            if (riskLately.LatelyProfitVolume != 0 && !KnFuncHelp.CheckDoubleZero(riskLately.LatelyProfitPrice))
            {
                profitMsg = riskLately.LatelyProfitPrice.ToString(priceTick) + "/" + riskLately.LatelyProfitVolume.ToString();
            }
            if (riskLately.LatelyLossVolume != 0 && !KnFuncHelp.CheckDoubleZero(riskLately.LatelyLossPrice))
            {
                lossMsg = riskLately.LatelyLossPrice.ToString(priceTick) + "/" + riskLately.LatelyLossVolume.ToString();
            }
        }

        /// <summary>
        /// Maps the tab button names to the same actions the context menu uses. Any other name does
        /// nothing.
        /// </summary>
        void tabControl_OnFuncControlClick(string senderName, object sender)
        {
            if (sender != this.Parent.Parent)
                return;
            switch (senderName)
            {
                case "lockPosition":
                    ExLockPosition();
                    break;
                case "quickClose":
                    ExClosePosition();
                    break;
                case "backHand":
                    ExReversePosition();
                    break;
                case "clearPosition":
                    ExClearPosition();
                    break;
                default:
                    break;
            }
        }

        #region 开启接收持仓数据线程
        /// <summary>
        /// Throttles grid refreshes to one batch every 500 ms. The buffers are copied under the
        /// lock and pushed after the lock is released, so the grid.Invoke wait never holds the lock
        /// that adapter callbacks need.
        /// </summary>
        private void StartPositionThread()
        {
            //开启接收持仓数据线程
            positionBufferThread = new Thread(new ThreadStart(() =>
            {
                //轮询缓存区
                while (true)
                {
                    Thread.Sleep(500);
                    // This check reads the counts without the lock, but it only skips idle cycles.
                    // The real snapshot below is taken under the lock.
                    if (positionBuffer.Count == 0 && deleteList.Count == 0)
                    {
                        continue;
                    }

                    List<KNTPositionTotalField> datas = new List<KNTPositionTotalField>();

                    List<string> temp_deleteList = new List<string>();
                    // Copying and clearing happen under one lock. An update that arrives during
                    // the copy therefore waits for the lock and lands in the next cycle instead of
                    // being lost.
                    lock (positionBuffer)
                    {
                        foreach (KNTPositionTotalField data in positionBuffer.Values)
                        {
                            datas.Add(data);
                        }
                        positionBuffer.Clear();
                        foreach (string key in deleteList)
                        {
                            temp_deleteList.Add(key);
                        }
                        deleteList.Clear();
                    }
                    // Rows are built on this background thread. Only the grid calls inside
                    // PushData are marshaled to the UI thread.
                    PushData(StructToDataRows(datas), temp_deleteList);
                }
            }));

            // As a background thread it ends with the process and needs no shutdown.
            positionBufferThread.IsBackground = true;
            positionBufferThread.Start();
        }
        #endregion
        #endregion

        #region 适配器事件
        /// <summary>
        /// 持仓信息接收触发：将持仓信息放入缓存区。
        /// </summary>
        /// <param name="data"></param>
        void adapter_OnReceivePosition(KNTPositionTotalField data)
        {
            // Uses the same key function as the grid rows and the risk lookups, so the buffer
            // entries line up with the displayed rows.
            string key = KnDataCenter.GetPositionFieldKey(data);
            lock (positionBuffer)
            {
                //如果持仓为0则删除那一行。
                if (((data.ydPosition + data.tdPosition) == 0))
                {
                    // A stale non-zero entry for this key can still sit in positionBuffer. In that
                    // case the thread pushes it and then removes the row in the same batch,
                    // because PushData adds before it removes, so the deletion wins.
                    deleteList.Add(key);
                }
                else
                {
                    // Cancels a pending deletion. For example, if a position closes to 0 and
                    // reopens within one cycle, the key leaves deleteList and the new data stays
                    // buffered, so the row survives.
                    deleteList.RemoveAll(k => k == key);
                    // A newer update replaces the earlier one for the same key.
                    if (positionBuffer.ContainsKey(key))
                    {
                        positionBuffer[key] = data;
                    }
                    else
                    {
                        positionBuffer.Add(key, data);
                    }
                }
            }
        }

        /// <summary>
        /// 批量推送持仓数据
        /// </summary>
        /// <param name="positions"></param>
        private void PushData(Dictionary<string, DataRow> positions, List<string> deleteList)
        {
            // Adds or updates the rows first, then removes the deleted keys, which is the order
            // that lets a deletion win over a stale update. The deleteList parameter hides the
            // field of the same name and is the thread's own copy. Calls from the polling thread
            // take the Invoke branch.
            if (grid.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    grid.PushData(positions, GridPushDataType.AddData);
                    grid.RemoveRows(deleteList);
                }));
            }
            else
            {
                grid.PushData(positions, GridPushDataType.AddData);
                grid.RemoveRows(deleteList);
            }
        }

        /// <summary>
        /// 持仓变化
        /// </summary>
        /// <param name="data"></param>
        private void PushData(KNTPositionTotalField data)
        {
            // Single-position variant. It removes the row when the total reaches zero and the row
            // exists, and pushes the row when the total is non-zero. A zero total with no row does
            // nothing.
            string key = KnDataCenter.GetPositionFieldKey(data);

            // The row is built on the calling thread, before any marshaling.
            DataRow dtRow = StructToDataRow(data);
            if (grid.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    if (((data.ydPosition + data.tdPosition) == 0) && grid.ContainRow(key))
                    {
                        grid.RemoveRow(key);
                    }
                    else if (((data.ydPosition + data.tdPosition) != 0))
                    {
                        grid.PushData(key, dtRow);
                    }
                }));
            }
            else
            {
                if (((data.ydPosition + data.tdPosition) == 0) && grid.ContainRow(key))
                {
                    grid.RemoveRow(key);
                }
                else if (((data.ydPosition + data.tdPosition) != 0))
                {
                    grid.PushData(key, dtRow);
                }
            }
        }

        /// <summary>
        /// 结构转换成数据列
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        private Dictionary<string, DataRow> StructToDataRows(List<KNTPositionTotalField> datas)
        {
            // Clears structTable, then appends one row per position and returns the rows keyed by
            // position key. The list comes from a dictionary keyed by that same key, so rows.Add
            // never sees a duplicate key.
            Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
            KNInstrumentField field = new KNInstrumentField();

            string priceTick = string.Empty;
            string profitMsg = string.Empty;
            string lossMsg = string.Empty;
            string key = string.Empty;

            structTable.Clear();
            foreach (KNTPositionTotalField data in datas)
            {
                KnDataCenter.GetInstrumentInfo(data.instrumentID, ref field);
                priceTick = KnFuncHelp.GetPriceFormat(field.dbPriceTick);
                KnRiskLately riskLately = KnRiskControlCenter.GetRiskLatelyData(KnDataCenter.GetPositionFieldKey(data));
                GetRiskLatelyMessage(riskLately, priceTick, out lossMsg, out profitMsg);
                // The total is today plus yesterday: for example, 3 today and 2 yesterday gives a
                // volume of 5.
                int volume = data.tdPosition + data.ydPosition;
                // Adds a row with an empty first cell and then takes it as the last row. Every
                // column is overwritten below.
                structTable.Rows.Add("");

                DataRow row = structTable.Rows[structTable.Rows.Count - 1];
                row["instrumentID"] = data.instrumentID;
                row["side"] = KnEnumReflection.ReflectionSide(data.side);
                row["volume"] = volume;
                row["tdVolume"] = data.tdPosition;
                // The close volume is the sum of today's and yesterday's closable volumes.
                row["closeVolume"] = data.tdClosableVolume + data.ydClosableVolume;
                // Money columns always use two decimals. The price columns below use the
                // instrument's price format.
                row["positionProfit"] = data.positionProfit.ToString("0.00");
                row["traitProfit"] = data.traitProfit.ToString("0.00");
                row["margin"] = data.useMargin.ToString("0.00");
                row["avgPrice"] = data.avgPrice.ToString(priceTick);
                row["openAvgPrice"] = data.openAvgPrice.ToString(priceTick);
                row["lastPrice"] = data.lastPrice.ToString(priceTick);
                row["profitMsg"] = profitMsg;
                row["lossMsg"] = lossMsg;
                row["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag);

                key = KnDataCenter.GetPositionFieldKey(data);
                rows.Add(key, row);
            }
            return rows;
        }

        /// <summary>
        /// 结构转换成数据列
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private DataRow StructToDataRow(KNTPositionTotalField data)
        {
            // Same column mapping as StructToDataRows, but for a single position.
            KNInstrumentField field = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(data.instrumentID, ref field);
            string priceTick = KnFuncHelp.GetPriceFormat(field.dbPriceTick);
            KnRiskLately riskLately = KnRiskControlCenter.GetRiskLatelyData(KnDataCenter.GetPositionFieldKey(data));
            string profitMsg = string.Empty;
            string lossMsg = string.Empty;
            GetRiskLatelyMessage(riskLately, priceTick, out lossMsg, out profitMsg);

            int volume = data.tdPosition + data.ydPosition;
            // NewRow creates a detached row with the table's columns. Because it is not in the
            // Rows collection, the Clear that follows does not touch it.
            DataRow row = structTable.NewRow();
            structTable.Clear();
            row["instrumentID"] = data.instrumentID;
            row["side"] = KnEnumReflection.ReflectionSide(data.side);
            row["volume"] = volume;
            row["tdVolume"] = data.tdPosition;
            row["closeVolume"] = data.tdClosableVolume + data.ydClosableVolume;
            row["positionProfit"] = data.positionProfit.ToString("0.00");
            row["traitProfit"] = data.traitProfit.ToString("0.00");
            row["margin"] = data.useMargin.ToString("0.00");
            row["avgPrice"] = data.avgPrice.ToString(priceTick);
            row["openAvgPrice"] = data.openAvgPrice.ToString(priceTick);
            row["lastPrice"] = data.lastPrice.ToString(priceTick);
            row["profitMsg"] = profitMsg;
            row["lossMsg"] = lossMsg;
            row["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag);
            return row;
        }

        /// <summary>
        /// 持仓列面板表格样式
        /// </summary>
        /// <param name="sendPositonStyle"></param>
        void adapter_OnSetPositonGridStyle(KnPositionStyle sendPositonStyle)
        {
            // Replaces the whole style object and sets the menu renderer even before the grid
            // exists. If the grid is not built yet, IniGrid later styles it from this new
            // gridStyle.
            gridStyle = sendPositonStyle;
            this.BackColor = gridStyle.PanelBackColor;
            renderer.SetToolStripType(gridStyle.positionGridStyle.toolStripStyle);
            if (grid == null)
                return;

            // Both the user style and the drawing style come from the same positionGridStyle.
            grid.SetGridUserStyle(gridStyle.positionGridStyle);
            grid.SetGridStyle(gridStyle.positionGridStyle);
        }

        /// <summary>
        /// 系统配置参数
        /// </summary>
        /// <param name="tempParam"></param>
        void adapter_OnReceiveSystemParam(KnSystemParams tempParam)
        {
            // Uses the same five-parent cast as Load. Keeps the lock and reverse tab buttons and
            // menu items in step with the new parameters.
            TorriBex.KnTabUserControl.KnTabUserControl tabControl = (TorriBex.KnTabUserControl.KnTabUserControl)Parent.Parent.Parent.Parent.Parent;
            tabControl.SetFuncVisible("lockPosition", tempParam.lLockPosition);
            tabControl.SetFuncVisible("backHand", tempParam.lReversePosition);
            tsmiReversePosition.Visible = tempParam.lReversePosition;
            tsmiLockPosition.Visible = tempParam.lLockPosition;
        }
        /// <summary>
        /// 初始化完成数据推送
        /// </summary>
        private void adapter_OnFinishSendCacheData()
        {
            // Checks InvokeRequired on the control but invokes on the grid. Both belong to the UI
            // thread. It sets the flags and repaints once the cached replay ends.
            if (this.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    grid.SetFinishReceiveCacheData(true);
                    grid.isFirstPushData = true;
                    grid.OnInvalidate();
                }));
            }
            else
            {
                grid.SetFinishReceiveCacheData(true);
                grid.isFirstPushData = true;
                grid.OnInvalidate();
            }
        }

        /// <summary>
        /// 开始推送数据
        /// </summary>
        private void adapter_OnStartSendCacheData()
        {
            // Clears the flags when the cached replay begins. Unlike the finish handler, it does
            // not repaint.
            if (this.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    grid.SetFinishReceiveCacheData(false);
                    grid.isFirstPushData = false;
                }));
            }
            else
            {
                grid.SetFinishReceiveCacheData(false);
                grid.isFirstPushData = false;
            }
        }

        /// <summary>
        /// 接受到产品下合约参数的回调
        /// </summary>
        /// <param name="productParams"></param>
        void adapter_OnSetProductParams(KnProductParams productParams)
        {
            // Replaces the parameters that GetOpenDefaultVolume reads. Nothing is written to the
            // parameter file here.
            this.productParams = productParams;
        }

        #endregion

        #region 表格事件
        /// <summary>
        /// 初始化持仓表格
        /// </summary>
        private void IniGrid()
        {
            // Order matters: the user style is set before the columns because CreateDefaultColume
            // reads fonts and colors from gridStyle. The columns must exist before the footers and
            // scroll bars are set up.
            grid = new KnGrid();
            grid.Name = "Position";

            grid.SetGridUserStyle(gridStyle.positionGridStyle);
            IniGridColumns();

            grid.ResetFooters();
            grid.SetHScrollBar();

            grid.SetScrollBarStyle(true, gridStyle.positionGridStyle.GridHScrollBarStyle);
            grid.SetScrollBarStyle(false, gridStyle.positionGridStyle.GridVScrollBarStyle);

            grid.SelectRowChangedEvent += new KnGrid.SelectRowChanged(grid_SelectRowChangedEvent);
            grid.GridDoubleMouseClickEvent += new KnGrid.GridDoubleMouseClick(grid_GridDoubleMouseClickEvent);
            grid.GridMouseClickEvent += new KnGrid.GridMouseClick(grid_GridMouseClickEvent);
            grid.OnCustomColumnDrawCell += new KnGrid.CustomColumnDrawCell(grid_OnCustomColumnDrawCell);
            // Fires when the user changes the columns in the grid. The handler saves the new
            // layout to the column file.
            grid.OnChangeGridColumns += new KnGrid.ChangeGridColumns(grid_OnChangeGridColumns);

            pnlMain.Controls.Add(grid);
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
        }

        void grid_OnChangeGridColumns()
        {
            // Keeps gridColumnStyles in step with the grid, so later style changes start from the
            // current layout.
            gridColumnStyles = grid.GetGridColumnsStyle();
            KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.PositionGridColumnsFilePath);
        }

        /// <summary>
        /// Acts only when double-click close is switched on. It sends a close order in the opposite
        /// direction for the selected position, after an optional confirmation dialog.
        /// </summary>
        void grid_GridDoubleMouseClickEvent(object sender, MouseEventArgs e, string instrumentId)
        {
            if (KnDataCenter.sysConfig.lDoubleClickClose)//如果是双击平仓。
            {
                KNTPositionTotalField field = new KNTPositionTotalField();
                if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref field))
                {
                    KnMessageShow.ShowDialog("请选择一笔持仓进行平仓！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Uses the closable volume when lCloseDefaultVolume is 0, and the default order
                // volume otherwise.
                int volume = KnDataCenter.sysConfig.lCloseDefaultVolume == 0 ? field.closableVolume : GetOpenDefaultVolume(field.instrumentID);
                // Caps the volume at the total position. For example, a default of 10 on a 3+2
                // position closes 5.
                if (volume > (field.tdPosition + field.ydPosition))
                {
                    volume = field.tdPosition + field.ydPosition;
                }

                // Closing a Bull position sends a Bear-side direction, and the reverse for Bear.
                KNTDirection direction = KnFuncHelp.GetDirectionBySide(field.side == KNTSide.Bull ? KNTSide.Bear : KNTSide.Bull);
                List<int> requestIDs = new List<int>();

                if (KnDataCenter.sysConfig.lOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(gridStyle.dialogStyle,
                    KnOperationEnum.OperationQuick,
                    KnOrderInsterType.OperationClosePosition,
                    field.instrumentID,
                    direction,
                    KNTOffset.Close,
                    field.hedgeFlag,
                    volume, KnDataCenter.sysConfig.lClosePriceType))
                    {
                        return;
                    }
                }
                IxveZa.Write(IxveZaEnum.Trace, "[Position] 双击持仓平仓。");
                KnTradeApi.KNReqOrderInsertAuto(field.instrumentID, direction, KNTOffset.Close, field.hedgeFlag, volume, KnDataCenter.sysConfig.lClosePriceType, 0.0001, 0, out requestIDs);
            }
        }

        /// <summary>
        /// 获取默认下单手数
        /// </summary>
        /// <returns></returns>
        public int GetOpenDefaultVolume(string instrumentID)
        {
            // Returns 0 when the id is null or the instrument is unknown. Otherwise the precedence
            // is: the instrument's own item with a non-zero defaultVolume, then the product item
            // looked up by szProductID, then sysConfig.tOpenVolume. Item values are capped at
            // tIOrderMaxVolume; for example, a default of 50 with a max of 20 gives 20. The
            // tOpenVolume fallback is not capped.
            if (instrumentID == null)
            {
                return 0;
            }
            KNInstrumentField instrument = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(instrumentID, ref instrument))
            {
                return 0;
            }
            int defaultOrderVolume = KnDataCenter.sysConfig.tOpenVolume;

            KnProductParamItem paramItem = null;
            KnProductParamItem totalParamItem = null;
            if (productParams.productParamItems.ContainsKey(instrumentID))
            {
                paramItem = productParams.productParamItems[instrumentID];
            }

            if (productParams.productParamItems.ContainsKey(instrument.szProductID))
            {
                totalParamItem = productParams.productParamItems[instrument.szProductID];
            }

            if (paramItem != null && paramItem.defaultVolume != 0)
            {

                if (paramItem.defaultVolume > KnDataCenter.sysConfig.tIOrderMaxVolume)
                {
                    defaultOrderVolume = KnDataCenter.sysConfig.tIOrderMaxVolume;
                }
                else
                {
                    defaultOrderVolume = paramItem.defaultVolume;
                }
            }
            else if (totalParamItem != null && totalParamItem.defaultVolume != 0)
            {
                if (totalParamItem.defaultVolume > KnDataCenter.sysConfig.tIOrderMaxVolume)
                {
                    defaultOrderVolume = KnDataCenter.sysConfig.tIOrderMaxVolume;
                }
                else
                {
                    defaultOrderVolume = totalParamItem.defaultVolume;
                }
            }
            else
            {
                defaultOrderVolume = KnDataCenter.sysConfig.tOpenVolume;
            }
            return defaultOrderVolume;
        }

        /// <summary>
        /// A left click on a row switches the instrument in the other panels and prefills the order
        /// panel. Clicking a stop-loss or take-profit cell then also opens the risk setup. Any
        /// other button shows the context menu.
        /// </summary>
        void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)//左键切换K线
            {
                // An empty key means the click hit no row.
                if (selectRowKey == "")//判断选择了表格中的那一行数据
                    return;

                string instrumentId = grid.GetRowCellText("instrumentID", selectRowKey).ToString();
                // The market grid is used only when the tab adapter reports "Market" as the last
                // selected grid. Any other value goes to the optional list.
                string openPriceType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID, null).ToString();
                if (openPriceType == "Market")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.POSITIONCUTINSTRUMENT, new object[] { instrumentId });
                }
                else
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.POSITIONCUTINSTRUMENT, new object[] { instrumentId });
                }
                // For "Candlestick" the chart and the handicap panel switch. For "Tick" the chart
                // and the tick map switch. Other values switch neither.
                string kchartOrTick = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB, null).ToString();
                //分时走势线
                if (kchartOrTick == "Candlestick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrumentId });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrumentId });
                }
                else if (kchartOrTick == "Tick")
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, new object[] { instrumentId });
                    KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, new object[] { instrumentId });
                }
                //设置下单面板的选项信息
                object sideobj = grid.GetRowCellText("side", selectRowKey);
                if (sideobj == null)
                {
                    return;
                }
                string side = sideobj.ToString();
                object hedgeFlag = grid.GetRowCellText("hedgeFlag", selectRowKey);
                if (hedgeFlag == null)
                {
                    return;
                }
                KNTHedgeFlag deFlag = KnFuncHelp.GetHedgeFlagByHedgeName(hedgeFlag.ToString());
                // Prefills the order panel with an Open offset and the direction opposite to the
                // row's side: a Bull row gives a Bear-side direction.
                KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT,
                    new object[] { instrumentId, true, true, true, false, KNTOffset.Open, KnFuncHelp.GetDirectionBySide(side == KnEnumReflection.ReflectionSide(KNTSide.Bull) ? KNTSide.Bear : KNTSide.Bull), deFlag, 0, "Position" });

                // Only the two risk message columns go on to open the stop-loss/take-profit setup.
                if (selectColumnName != "profitMsg" && selectColumnName != "lossMsg")
                {
                    return;
                }

                KNTPositionTotalField pf = new KNTPositionTotalField();
                if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref pf))
                {
                    KnMessageShow.ShowDialog("请选择一笔持仓设置止损止盈！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // Shows the tip unless the user opted out of it. A false result from the tip stops
                // here.
                if (!KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind)
                {
                    KnAdapters.SendMessage(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.OPENRISKCONDITIONTIP, new object[] { true });
                    bool showFlag = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERRISKCONDITIONTIP, KnOperMessage.GETRISKCONDITIONTIPRESULT);
                    if (showFlag == false)
                    {
                        return;
                    }
                }
                //选中条件单标签
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.POSITIONINFO, new object[] { KnDataCenter.GetFirstTradeLoginInfoKey(), pf.instrumentID, pf.side, pf.hedgeFlag });
                KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.RISKSET, new object[] { });

            }
            else//右键打开menu设置
            {
                menuStrip.Renderer = renderer;
                menuStrip.Show(this.PointToScreen(e.Location));
            }
        }

        /// <summary>
        /// Subscribed in IniGrid but does nothing.
        /// </summary>
        void grid_SelectRowChangedEvent(object sender, int selectIndex, string instrumentId, MouseEventArgs e, string selectColumn)
        {
        }

        /// <summary>
        /// 自定义列样式
        /// </summary>
        /// <param name="rowColumn"></param>
        /// <param name="defaultColor"></param>
        private void grid_OnCustomColumnDrawCell(ref KnRowContainColumnName rowColumn, Color defaultColor)
        {
            // Every cell starts with the default color, so only the two columns below change. A
            // Bull side is drawn red and left-aligned, any other side green and right-aligned. The
            // hedge flag works the same way, with Speculation in red.
            rowColumn.TextColor = defaultColor;
            switch (rowColumn.ColumnName)
            {
                case "side":
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionSide(KNTSide.Bull) ? Color.Red : Color.Green;
                    rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionSide(KNTSide.Bull) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
                    break;
                case "hedgeFlag":
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation) ? Color.Red : Color.Green;
                    rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
                    break;
                default:
                    break;
            }
        }

        #region 列头配置
        /// <summary>
        /// 初始化表格列头
        /// </summary>
        private void IniGridColumns()
        {
            // Columns are built only once. A grid that already has columns is left as it is.
            if (grid.GetColumnCount() != 0)
            {
                return;
            }
            // The saved file is used only if CheckColumn accepts it. Otherwise the 14 default
            // columns are built and the file is overwritten with them.
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(Resources.PositionGridColumnsFilePath);
            if (CheckColumn(gridColumnStyles))
            {
                grid.InitilazeColumns(gridColumnStyles);//文件的列头
            }
            else
            {
                #region 创建列        
                CreateDefaultColume();
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.PositionGridColumnsFilePath);
                #endregion
            }
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            // Takes the schema from the grid's columns, so rows built later carry exactly the
            // grid's column names.
            structTable = grid.GetColumnsTable();
        }

        /// <summary>
        /// 检查列名该列是否合法
        /// </summary>
        /// <param name="gridColumns"></param>
        /// <returns></returns>
        private bool CheckColumn(Dictionary<string, KnGridColumnStyle> gridColumns)
        {
            // A missing or unreadable file gives null, which falls back to the defaults.
            if (gridColumns == null)
            {
                return false;
            }
            // A saved dictionary with, say, 15 entries fails here before any names are compared.
            if (gridColumnStyles.Count != ColumnList.Count)
            {
                return false;
            }
            foreach (string columnName in ColumnList)
            {
                if (!gridColumnStyles.ContainsKey(columnName))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Starts from an empty dictionary that DealUserPositionGridColumn fills. Each x value is
        /// the sum of the earlier widths: side at 80, volume at 160, tdVolume at 224 (160+64),
        /// closeVolume at 296 (224+72), then steps of 80. Footers sum the volume, the two profit
        /// columns and margin.
        /// </summary>
        private void CreateDefaultColume()
        {
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            Font columnFont = gridStyle.positionGridStyle.RowUseFont;
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "instrumentID", "合约代码", 0, 0, 80, 1.0f, columnFont, true, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "side", "买卖", 1, 80, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volume", "总持仓", 2, 160, 64, 0.8f, columnFont, true, FooterType.Sum, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tdVolume", "今持仓", 3, 224, 72, 0.9f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "closeVolume", "可平量", 4, 296, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "positionProfit", "逐日盈亏", 5, 376, 80, 1.0f, columnFont, true, FooterType.Sum, "0.00");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "traitProfit", "逐笔盈亏", 6, 456, 80, 1.0f, columnFont, true, FooterType.Sum, "0.00");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "margin", "保证金", 7, 536, 80, 1.0f, columnFont, true, FooterType.Sum, "0.00");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "avgPrice", "持仓均价", 8, 616, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "openAvgPrice", "开仓均价", 9, 696, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "lastPrice", "最新价", 10, 776, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "lossMsg", "止损", 11, 856, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "profitMsg", "止盈", 12, 936, 80, 1.0f, columnFont, false, FooterType.Number, "0");
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "hedgeFlag", "投保", 13, 1016, 80, 1.0f, columnFont, false, FooterType.Number, "0");
        }

        /// <summary>
        /// 创建持仓表格列
        /// </summary>
        private KnGridColumnField DealUserPositionGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string columnName, string caption, int columnIndex, int X, int width, float ratio, Font columnFont, bool isDrawFooter = false, FooterType footerType = FooterType.Number, string footerFormat = "0")
        {
            // Every column is a left-aligned string column. widthRatio is always 1f and
            // minColumnWidth is 40.
            KnGridColumnField columnField = new KnGridColumnField()
            {
                dataType = GridColumnDataType.String,
                fixType = GridColumnFixed.NoFixed,
                name = columnName,
                caption = caption,
                visible = true,
                isShowInSet = true,
                isCheckChange = false,
                isCheckRiseFall = false,
                isAllowSetColor = false,
                isAllowSetAlignment = false,
                isPriceData = false,
                isDrawFooter = isDrawFooter,
                isSelectToMove = false,
                drawChangeColumnIco = false,
                columnFont = columnFont,
                backColor = gridStyle.positionGridStyle.GridBackColor,
                foreColor = gridStyle.positionGridStyle.GridForeColor,
                x = X,
                columnWidth = width,
                widthRatio = 1f,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType = footerType,
                footerFormat = footerFormat,
                columnAlignment = GridColumnAlignment.Left,
                headerAlignment = GridColumnAlignment.Left
            };
            // These two columns are custom-drawn with colors and alignment in
            // grid_OnCustomColumnDrawCell, so users may also set their color and alignment.
            if (columnName == "side" || columnName == "hedgeFlag")
            {
                columnField.isAllowSetColor = true;
                columnField.isAllowSetAlignment = true;
            }
            // Numeric columns are right-aligned, in both the header and the cells.
            if (columnName == "volume" || columnName == "tdVolume" || columnName == "closeVolume" || columnName == "positionProfit"
                || columnName == "margin" || columnName == "avgPrice" || columnName == "openAvgPrice" || columnName == "lastPrice"
                || columnName == "traitProfit")
            {
                columnField.columnAlignment = GridColumnAlignment.Right;
                columnField.headerAlignment = GridColumnAlignment.Right;
            }
            // The same field describes both the grid column and its saved style, so the two stay
            // consistent.
            knGridColumn.IniUserGridColumn(columnField);
            columnStyle.IniUserGridColumn(columnField);
            grid.AddColumn(knGridColumn);
            // Keyed by the style's Name. A repeated name would make Dictionary.Add throw.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
            return columnField;
        }

        /// <summary>
        /// Sends the current column styles to the settings form with the caption "持仓信息" and reads
        /// back the confirmation flag. If the user confirmed, it applies the returned styles,
        /// rebuilds the layout and saves it to the column file.
        /// </summary>
        private void btnSetColumnsStyle_Click(object sender, EventArgs e)
        {
            gridColumnStyles.Clear();
            gridColumnStyles = grid.GetGridColumnsStyle();
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, new object[] { grid.GetGridColumnsStyle(), "持仓信息" });
            bool result = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
            if (!result)
            {
                return;
            }
            gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
            // The layout is rebuilt in a fixed order: columns, widths, index order, footers, row
            // ranges, then the redraw.
            grid.ResetColumns(gridColumnStyles);
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            grid.ResetFooters();
            grid.UpdateRowsRanges();
            grid.RefreshBitmap();
            KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.PositionGridColumnsFilePath);
        }
        #endregion

        #region 表格样式配置
        /// <summary>
        /// Sends gridStyle.positionGridStyle.Copy() instead of the live object together with the
        /// adapter type. The current style is replaced only when the user confirms.
        /// </summary>
        private void btnSetGridStyle_Click(object sender, EventArgs e)
        {
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDSTYLEFORM, new object[] { gridStyle.positionGridStyle.Copy(), "持仓信息", adapter.GetAdapterType() });
            bool result = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
            if (!result)
            {
                return;
            }
            gridStyle.positionGridStyle = (KnGridStyle)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDSTYLE);
            // Reapplies the column styles under the new grid style and saves the column file. The
            // user style properties are then copied into grid.UserGridStyle before the relayout.
            grid.SetGridColumnsStyle(gridColumnStyles, gridStyle.positionGridStyle, new List<string>());
            KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.PositionGridColumnsFilePath);
            KnClassPropertyHelper.AssignmentClass<KnGridStyle, KnUserGridStyle>(gridStyle.positionGridStyle, grid.UserGridStyle);
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            grid.UpdateRowsRanges();
            grid.RefreshBitmap();
        }

        #endregion
        private void tsmiRiskSet_Click(object sender, EventArgs e)
        {
            RiskSet();
        }

        /// <summary>
        /// Same messages as the cell-click path in grid_GridMouseClickEvent, but without the tip
        /// check.
        /// </summary>
        public void RiskSet()
        {
            KNTPositionTotalField pf = new KNTPositionTotalField();
            if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref pf))
            {
                KnMessageShow.ShowDialog("请选择一笔持仓设置止损止盈！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.POSITIONINFO, new object[] { KnDataCenter.GetFirstTradeLoginInfoKey(), pf.instrumentID, pf.side, pf.hedgeFlag });
            KnAdapters.SendMessage(KnAdapter.ADAPTERRISKSET, KnOperMessage.RISKSET, new object[] { });
        }

        void KnPosition_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, it sends the offset from the bottom edge. For example, a height of
            // 340 with the mouse at Y 360 sends 20, and a mouse above the edge sends a negative
            // value.
            if (isMouseDown)
            {
                Cursor = Cursors.SizeNS;
                KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.CHANGECONTROLPROPRETY, new object[] { "KnPosition", e.Location.Y - Height });
            }
            else
            {
                // The resize band is the bottom 10 pixels: at a height of 340, that is Y from 330
                // up. Leaving the band resets the cursor but does not clear isMouseInEdge.
                if (e.Location.Y < this.Height - 10)
                {
                    Cursor = Cursors.Default;
                }
                else
                {
                    isMouseInEdge = true;
                    Cursor = Cursors.SizeNS;
                }
            }

        }

        /// <summary>
        /// Leaving the control ends any drag and disarms the edge.
        /// </summary>
        void KnPosition_MouseLeave(object sender, EventArgs e)
        {
            isMouseInEdge = false;
            isMouseDown = false;
            Cursor = Cursors.Default;
        }

        void KnPosition_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press inside the edge band starts a drag.
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
            if (!isMouseInEdge) return;

            isMouseDown = true;
        }

        void KnPosition_MouseUp(object sender, MouseEventArgs e)
        {

            // Ends the drag. Any size change has already been sent during MouseMove.
            if (!isMouseDown) return;
            isMouseDown = false;
            Cursor = Cursors.Default;
        }

        void tsmiReversePosition_Click(object sender, EventArgs e)
        {
            ExReversePosition();
        }

        void tsmiLockPosition_Click(object sender, EventArgs e)
        {
            ExLockPosition();
        }

        void tsmiImputData_Click(object sender, EventArgs e)
        {
            if (grid == null)
                return;
            // Export needs an existing ImportPath. It writes "持仓数据.csv" there and reports success
            // or failure in a dialog.
            if (!Directory.Exists(KnDataCenter.IndividualConfig.ImportPath))
            {
                KnMessageShow.ShowDialog("导出数据默认路径未设置，请设置后再导出数据！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            bool state = grid.ExportDataToExcle(KnDataCenter.IndividualConfig.ImportPath, "持仓数据.csv");
            if (state)
            {
                KnMessageShow.ShowDialog("导出表格数据成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                KnMessageShow.ShowDialog("导出表格数据失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        void tsmiClosePosition_Click(object sender, EventArgs e)
        {
            ExClosePosition();
        }

        void tsmiClearPosition_Click(object sender, EventArgs e)
        {
            ExClearPosition();
        }

        void tsmiShowAllData_Click(object sender, EventArgs e)
        {
            // Removes any row filter so all positions show again.
            grid.ClearRowFiter();
        }

        /// <summary>
        /// Locks the selected position. The price type comes from sysConfig, but becomes LimitPrice
        /// when the first trade login is a CFD account. The confirmation shows the total position,
        /// and KNLockPosition gets the direction from pf.side.
        /// </summary>
        private void ExLockPosition()
        {
            KNTPositionTotalField pf = new KNTPositionTotalField();
            if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref pf))
            {
                KnMessageShow.ShowDialog("请选择一笔持仓进行锁仓！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            KNTPriceType type = KnDataCenter.sysConfig.lLPositionPriceType;
            KNTTradeLoginField tlf = new KNTTradeLoginField();
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tlf) && tlf.accountType == (KNTAccountType.CFD))
            {
                type = KNTPriceType.LimitPrice;
            }

            if (KnDataCenter.sysConfig.lOperationalAffirm)
            {
                if (!KnShowDialog.ShowDialog(gridStyle.dialogStyle,
                   KnOperationEnum.OperationQuick,
                   KnOrderInsterType.OperationLockOrder,
                   pf.instrumentID,
                   KnFuncHelp.GetDirectionSide(pf.side),
                    pf.hedgeFlag,
                   pf.tdPosition + pf.ydPosition, type))
                {
                    return;
                }
            }
            KnTradeApi.KNLockPosition(pf.instrumentID, KnFuncHelp.GetDirectionBySide(pf.side), pf.hedgeFlag, type, 0);
        }

        /// <summary>
        /// For a CFD account on the first login, it sends a limit close order for the full total
        /// volume in the opposite direction. Any other account, or a failed login lookup, opens the
        /// KnCloseSpecificPosition dialog instead.
        /// </summary>
        private void ExClosePosition()
        {
            KNTPositionTotalField pf = new KNTPositionTotalField();
            if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref pf))
            {
                KnMessageShow.ShowDialog("请选择一笔持仓进行平仓！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            KNTTradeLoginField tlf = new KNTTradeLoginField();
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tlf) && tlf.accountType == (KNTAccountType.CFD))
            {
                KNTDirection side = KnFuncHelp.GetDirectionBySide(pf.side == KNTSide.Bull ? KNTSide.Bear : KNTSide.Bull);
                List<int> orderIDList = new List<int>();
                // The trace is written before the optional confirmation, so it is logged even when
                // the user cancels.
                IxveZa.Write(IxveZaEnum.Trace, "[Position] 快速平仓按钮平仓。");
                if (KnDataCenter.sysConfig.lOperationalAffirm)
                {
                    if (!KnShowDialog.ShowDialog(gridStyle.dialogStyle,
                    KnOperationEnum.OperationQuick,
                    KnOrderInsterType.OperationClosePosition,
                    pf.instrumentID,
                    KnFuncHelp.GetDirectionSide(pf.side),
                    pf.hedgeFlag,
                    pf.ydPosition + pf.tdPosition, KNTPriceType.LimitPrice))
                    {
                        return;
                    }
                }
                KnTradeApi.KNReqOrderInsertAuto(pf.instrumentID, side, KNTOffset.Close, pf.hedgeFlag, (pf.tdPosition + pf.ydPosition), KNTPriceType.LimitPrice, 0.00, 0, out orderIDList);
            }
            else
            {
                KnCloseSpecificPosition closePositionDlg = new KnCloseSpecificPosition(pf);
                closePositionDlg.SetStyle(gridStyle.flatSelectStyle);
                closePositionDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Reverses the selected position. It uses the same CFD price-type override as lock, and
        /// the confirmation shows the total volume.
        /// </summary>
        private void ExReversePosition()
        {
            KNTPositionTotalField pf = new KNTPositionTotalField();
            if (!KnDataCenter.GetPositionField(grid.SelectRowKey, ref pf))
            {
                KnMessageShow.ShowDialog("请选择一笔持仓进行反手！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            KNTPriceType type = KnDataCenter.sysConfig.lRPositionPriceType;
            KNTTradeLoginField tlf = new KNTTradeLoginField();
            if (KnDataCenter.GetTradeLoginField(KnDataCenter.GetFirstTradeLoginInfoKey(), ref tlf) && tlf.accountType == (KNTAccountType.CFD))
            {
                type = KNTPriceType.LimitPrice;
            }
            if (KnDataCenter.sysConfig.lOperationalAffirm)
            {
                if (!KnShowDialog.ShowDialog(gridStyle.dialogStyle,
                    KnOperationEnum.OperationQuick,
                    KnOrderInsterType.OperationBackHand,
                pf.instrumentID,
                KnFuncHelp.GetDirectionSide(pf.side),
                pf.hedgeFlag,
                pf.ydPosition + pf.tdPosition,
                type))
                {
                    return;
                }
            }
            bool result = KnTradeApi.KNBankHandPosition(pf.instrumentID, KnFuncHelp.GetDirectionBySide(pf.side), pf.hedgeFlag, type, 0);
            // KNBankHandPosition answers false when the reverse could not be sent; the user is told
            // so.
            if (!result)
            {
                KnMessageShow.ShowDialog("反手失败，可平量不足或者持仓不存在！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ExClearPosition()
        {
            // Any answer other than OK cancels. Otherwise it clears all positions at limit price.
            if (KnMessageShow.ShowDialog("是否要清全部仓位?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            KnTradeApi.KNClearAllPosition(KNTPriceType.LimitPrice, 0);
        }
        #endregion
    }
}
