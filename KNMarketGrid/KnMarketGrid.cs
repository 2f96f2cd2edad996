/*
 * Shows quote rows for either the optional-instrument list or the instruments that the current
 * exchange or product allows, as a plug-in user control that can also run in its own window. The
 * adapter type must be set through SetParam before Initialize. Initialize wires the adapter
 * callbacks, reads the optional list from its file and starts a background thread. The Load
 * handler then builds the grid. Market data goes through a permission check and becomes a DataRow
 * on the UI thread. It is pushed into the grid, and the rise/fall compare flags are set for the
 * custom-draw handler, which formats and colours each cell. Changed price cells are registered in
 * CheckChangeDataLists, a locked list that the background thread ages and clears. Menu actions
 * talk to other panels through KnAdapters messages and save column styles and the optional list to
 * files.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.CacheFile;
using ElteRio.MarketAdapter;
using KNMarketGrid.Properties;
using TorriBex;
using TorriBex.KnInstrumentsSelector;
using TorriBex.KnMessageBox;
using KNMultiWindow;
using KNPlugin;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace KNMarketGrid
{
    /// <summary>
    /// 行情区域
    /// </summary>
    [KNWindowDescription("自选", WindowType = KNWindowType.MarketGrid, AdapterType = KnAdapter.ADAPTEROPTIONAL, HasInstanceLimit = true, Icon = "addoptional", IconHover = "addoptional_m")]
    public partial class KnMarketGrid : UserControl, IKNWindow, KnIPlugin
    {
        /// <summary>
        /// 行情列表
        /// </summary>
        TorriBex.KNGrid.KnGrid grid;

        /// <summary>
        /// 表格样式
        /// </summary>
        KnGridStyle gridStyle;

        /// <summary>
        /// 表格的列样式
        /// </summary>
        Dictionary<string, KnGridColumnStyle> gridColumnStyles;

        /// <summary>
        /// 当前数据
        /// </summary>
        private Dictionary<string, KNDtSrvMarketDataField> gridData;

        /// <summary>
        /// 界面资源
        /// </summary>
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(KnMarketGrid));

        /// <summary>
        /// 合约信息
        /// </summary>
        Dictionary<string, KNInstrumentField> InstrumentInfo = new Dictionary<string, KNInstrumentField>();

        /// <summary>
        /// 行情适配器
        /// </summary>
        private KnMarketAdapter adapter = new KnMarketAdapter();

        /// <summary>
        /// 合约ID和最小变动价位匹配[用于格式化行情数据价格]
        /// </summary>
        private Dictionary<string, string> InstrumentPriceTick = new Dictionary<string, string>();

        /// <summary>
        /// 自选合约
        /// </summary>
        private List<string> OptionalInstruments = new List<string>();

        /// <summary>
        /// 选中行的Key
        /// </summary>
        string SelectRowKey = "";

        /// <summary>
        /// 行情数据的数据库
        /// </summary>
        DataTable structTable = new DataTable();

        /// <summary>
        /// 表格样式文件存储路径
        /// </summary>
        string gridStyleFilePath = string.Empty;

        /// <summary>
        /// 表格列的样式文件存储路径
        /// </summary>
        string gridColumnsFilePath = string.Empty;

        /// <summary>
        /// 表格样式弹出窗体样式
        /// </summary>
        KnSetGridStyleFormStyle setGridStyleFormStyle = new KnSetGridStyleFormStyle();

        /// <summary>
        /// 检查推送定时器集合
        /// </summary>
        List<RowCellTimer> CheckChangeDataLists = new List<RowCellTimer>();

        /// <summary>
        /// 菜单渲染器
        /// </summary>
        KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        /// <summary>
        /// 支持的合约数据集合
        /// </summary>
        Dictionary<string, KNInstrumentField> PermitInstrumentList = new Dictionary<string, KNInstrumentField>();

        /// <summary>
        /// 标记是否刷新（用于自动切交易所时的判断）
        /// </summary>
        private bool isNeedRefresh = true;

        /// <summary>
        /// 表格列名列表
        /// </summary>
        List<string> ColumnList = new List<string>();

        /// <summary>
        /// 推送报价的检查线程
        /// </summary>
        Thread CheckChangeDataThread;

        Dictionary<string, KnIPlugin> mapping = new Dictionary<string, KnIPlugin>();

        /// <summary>
        /// 在窗口模式下初始化
        /// </summary>
        private bool isWindowModeInitialized = false;


        /// <summary>
        /// Sets up only in-memory state. Adapter wiring, file reads and the checking thread wait
        /// for Initialize, and the grid itself waits for the Load handler.
        /// </summary>
        public KnMarketGrid()
        {
            InitializeComponent();

            // The "Instruments" key is added up front with a null value. Later reads through the
            // indexer then never throw KeyNotFoundException, and the ContainsKey test in
            // CreateInstance is always true.
            this.Parameters = new Dictionary<string, object>();
            Parameters.Add("Instruments", null);

            gridData = new Dictionary<string, KNDtSrvMarketDataField>();
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            // These 22 names are the fixed column schema. CheckColumn accepts a saved style set
            // only if it has exactly these keys. CreateDefaultColume builds columns with the same
            // names, and StructToDataRow writes a value for every one of them, so all three must
            // change together.
            this.ColumnList = new List<string>{ "instrumentName","lastPrice","bidPrice","bidVolume",
                "askPrice","askVolume","ulValue","ulRange",
                "preSettlementPrice","tradeVolume","openInterest",
                "upperLimitPrice","lowerLimitPrice","openPrice",
                "highestPrice","lowestPrice",
                "preClosePrice","preOpenInterest",
                "settlementPrice","exchangeID","updateTime",
                "instrumentID"
            };
        }

        /// <summary>
        /// Hovered is raised before the base handler runs. Grid_MouseHover routes hovers over the
        /// child grid here, so hovering anywhere over the control raises the event.
        /// </summary>
        protected override void OnMouseHover(EventArgs e)
        {
            if (Hovered != null)
            {
                Hovered(this, EventArgs.Empty);
            }
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Works like OnMouseHover: Leaved is raised first, and Grid_MouseLeave forwards leaves
        /// from the child grid to this method.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (Leaved != null)
            {
                Leaved(this, EventArgs.Empty);
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// This must run before the control loads. It fixes the style file paths that the Load
        /// handler reads through IniGrid and IniGridColumns, and it starts the thread that
        /// UnInitialize later aborts.
        /// </summary>
        public void Initialize()
        {
            // An adapter without a type cannot be registered or tell the grid modes apart, so a
            // missing SetParam call fails here with an exception instead of later with wrong
            // behaviour.
            if (adapter.GetAdapterType() == KnAdapter.UNKNOWNADAPTER)
            {
                throw new InvalidOperationException("在调用Initialize前，适配器类型必须设置");
            }

            // The adapter is registered under this control, so other panels can reach it through
            // KnAdapters by adapter type.
            KnAdapters.RegisterAdapter(adapter, this);

            // Subscriptions are added with +=, so calling Initialize twice on one instance would
            // attach every handler twice. The grid handlers below that can be reached from another
            // thread marshal onto the UI thread themselves.
            adapter.OnReceiveExhcangeData += new KnMarketAdapter.ReceiveExhcangeData(adapter_OnReceiveExhcangeData);
            adapter.OnReceiveMarketData += new KnMarketAdapter.ReceiveMarketData(adapter_OnReceiveMarketData);

            adapter.OnHScrollValueChange += new KnMarketAdapter.HScrollValueChange(adapter_OnHScrollValueChange);
            adapter.OnChangeExchange += new KnMarketAdapter.ChangeExchange(adapter_OnChangeExchange);
            adapter.OnChangeProduct += new KnMarketAdapter.ChangeProduct(adapter_OnChangeProduct);
            adapter.OnReceiveInstrument += new KnMarketAdapter.ReceiveInstrument(adapter_OnReceiveInstrument);
            adapter.OnChangeSelectedRow += new KnMarketAdapter.ChangeSelectedRow(adapter_OnChangeSelectedRow);
            adapter.OnDealInstrumentOptional += new KnMarketAdapter.DealInstrumentOptional(adapter_OnDealInstrumentOptional);
            adapter.OnChangeSelectedRowKey += new KnMarketAdapter.ChangeSelectedRowKey(adapter_OnChangeSelectedRowKey);
            adapter.OnChangeSelectedRow0 += new KnMarketAdapter.ChangeSelectedRow0(adapter_OnChangeSelectedRow0);
            adapter.OnSetMarketGridStyle += new KnMarketAdapter.SetMarketGridStyle(this.SetStyle);
            adapter.OnSetGridStyleFormStyle += new KnMarketAdapter.SetGridStyleFormStyle(adapter_OnSetGridStyleFormStyle);
            adapter.OnStartSendCacheData += new KnMarketAdapter.StartSendCacheData(adapter_OnStartSendCacheData);
            adapter.OnFinishSendCacheData += new KnMarketAdapter.FinishSendCacheData(adapter_OnFinishSendCacheData);
            adapter.OnOpenSetColumnStyle += new KnMarketAdapter.OpenSetColumnStyle(adapter_OnOpenSetColumnStyle);
            adapter.OnCutTabToSetOrderInsert += new KnMarketAdapter.CutTabToSetOrderInsert(adapter_OnCutTabToSetOrderInsert);
            adapter.OnClearRowFiter += new KnMarketAdapter.ClearRowFiter(adapter_OnClearRowFiter);
            adapter.OnAllowRefreshMarketGrid += new KnMarketAdapter.AllowRefreshMarketGrid(adapter_OnAllowRefreshMarketGrid);
            adapter.OnSetNeedRefresh += new KnMarketAdapter.SetNeedRefresh(adapter_OnSetNeedRefresh);
            adapter.OnRequestDefaultRow += new KnMarketAdapter.RequestDefaultRow(Adapter_OnRequestDefaultRow);
            adapter.OnRequestSelectRow += new KnMarketAdapter.RequestSelectRow(adapter_OnRequestSelectRow);
            adapter.OnRequestInstruments += new KnMarketAdapter.RequestInstruments(Adapter_OnRequestInstruments);

            
            // The optional list is read for every adapter type. In market mode it is used only to
            // decide whether the right-click menu offers "add" or "remove" for the clicked row.
            ReadInstrumentsFromTxt();//将本地自选数据读取到自选列表中
            adapter.SetOptionalInstruments(OptionalInstruments);

            //设置表格样式文件路径
            if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
            {
                // In optional mode these paths name the optional grid's style files, and otherwise
                // the market grid's. WindowModeInitialize sets them to the optional paths again.
                this.gridStyleFilePath = Resources.optionalGridStyleFilePath;
                this.gridColumnsFilePath = Resources.optionalGridColumnsFilePath;
            }
            else
            {
                this.gridStyleFilePath = Resources.marketGridStyleFilePath;
                this.gridColumnsFilePath = Resources.marketGridColumnsFilePath;
            }

            // The thread loops until it is aborted. It skips each pass while the grid is null, so
            // starting it before the Load handler builds the grid is harmless.
            StartCheckChangeData();
        }

        /// <summary>
        /// This returns the live list, not a copy. Callers see, and could change, the same object
        /// that CheckInstrumentPermit reads.
        /// </summary>
        private List<string> Adapter_OnRequestInstruments()
        {
            return this.OptionalInstruments;
        }

        /// <summary>
        /// This reads grid.SelectRowKey with no null check, so it needs the grid that the Load
        /// handler creates.
        /// </summary>
        private string adapter_OnRequestSelectRow()
        {
            return this.grid.SelectRowKey;
        }

        /// <summary>
        /// An empty string stands for "no row" both when the grid has not been built yet and when
        /// the grid has no default row.
        /// </summary>
        private string Adapter_OnRequestDefaultRow()
        {
            if (grid == null)
                return string.Empty;
            TorriBex.KNGrid.KnUserGridRow defaultRow = grid.GetDefaultRow();
            if (defaultRow == null)
                return string.Empty;
            else
                return defaultRow.RowKeyValue;
        }

        /// <summary>
        /// Only the first argument is read and cast to KnAdapter. An empty call leaves the adapter
        /// type unchanged, and extra arguments are ignored.
        /// </summary>
        public void SetParam(params object[] param)
        {
            if (param.Count() == 0)
                return;
            this.adapter.SetAdapterType((KnAdapter)param[0]);
        }

        /// <summary>
        /// Abort raises a ThreadAbortException inside the checking loop. The catch (Exception)
        /// there swallows it and the thread ends. The adapter is disposed afterwards. Initialize
        /// must have run first, or the thread field is null.
        /// </summary>
        public void UnInitialize()
        {
            this.CheckChangeDataThread.Abort();
            this.adapter.Dispose();
        }

        public string GetPluginID()
        {
            return Resources.pluginId;
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.KnPluginGrid;
        }

        private void KnChartShowArea_Load(object sender, EventArgs e)
        {
            // This is Control.SetStyle(ControlStyles, bool). It is a different overload from the
            // private SetStyle(KnGridStyle) further down, which the adapter's style callback uses.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();

            // The instruments-management item is hidden by default. Only WindowModeInitialize
            // makes it visible.
            this.menuItemInstrumentsManagement.Visible = false;            
            this.menuItemInstrumentsManagement.Text = "合约管理";

            // The grid is built only once. If Load runs again, the existing grid, its columns and
            // its event handlers are kept.
            if (grid == null)
            {
                IniGrid();
            }

            // The adapter is started only after IniGrid has produced the grid, so the grid exists
            // from this point on.
            adapter.Start();

            // These captions come from the resource manager at load time and replace whatever the
            // designer applied. GetString returns null for a missing resource name, which would
            // leave the item with no text.
            this.btnIntoOptional.Text = GetResources("IntoOptional");
            this.btnRemoveOptional.Text = GetResources("RemoveOptional");
            this.btnSetGridStyle.Text = GetResources("SetGridStyle");
            this.btnSetColumnsStyle.Text = GetResources("SetColumnsStyle");
            this.btnExportData.Text= GetResources("ExportData");
            this.btnTickMap.Text = GetResources("TickMap");
            this.btnCandlistickMap.Text = GetResources("CandlistickMap");

            menuStrip.Font = KnFontHelper.MenuDefaultFont;

            // Loaded fires last, after the grid exists, the adapter has started and the menu
            // captions are set.
            if (Loaded != null)
            {
                Loaded(this, EventArgs.Empty);
            }

        }

        /// <summary>
        /// 开启检查报价点变化线程
        /// </summary>
        private void StartCheckChangeData()
        {
            // Ages the highlight on changed cells. Each pass sleeps 10 ms, then adds 10 to every
            // entry below 200. Entries at 200 or more are collected in temp and removed. Trace: a
            // cell added with TimeTick 0 reaches 200 after 20 passes and is collected on the 21st,
            // so it is cleared roughly 210 ms after its last change, plus the time the loop
            // spends.
            CheckChangeDataThread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // The 10 ms sleep matches the +10 step below, which makes TimeTick roughly
                        // count milliseconds.
                        System.Threading.Thread.Sleep(10);
                        if (grid == null)
                            continue;
                        if (CheckChangeDataLists.Count == 0)
                            continue;

                        List<RowCellTimer> temp = new List<RowCellTimer>();

                        // The UI thread locks the same list object in DealCheckChangeData. Entries
                        // are collected into temp under the lock, so the drawing below runs
                        // without holding the lock.
                        lock (CheckChangeDataLists)
                        {
                            foreach (var p in CheckChangeDataLists)
                            {
                                // The threshold is 200, so an entry that has just reached 200 is
                                // collected on the next pass, not on the pass that brought it
                                // there.
                                if (p.TimeTick >= 200)
                                {
                                    temp.Add(p);
                                    // Marked cells are removed below. A cell that
                                    // is seen again later starts over with a new timer entry.
                                    p.RemoveFlag = true;
                                }
                                else
                                {
                                    p.TimeTick += 10;
                                }
                            }

                            // The expired entries are removed from the same list once the foreach
                            // has finished walking it, so every lock uses one object.
                            CheckChangeDataLists.RemoveAll(a => a.RemoveFlag);
                        }

                        // Invoke needs a window handle. Before the grid's handle exists, expired
                        // entries are still removed from the list, but their cells are not
                        // redrawn.
                        if (!grid.IsHandleCreated)
                            continue;

                        // When isNeedRefresh is false because another tab is showing, expired
                        // entries are dropped from the list and no reset is sent to the grid on
                        // that pass.
                        if (isNeedRefresh && temp.Count() != 0)
                        {
                            // Invoke blocks until the UI thread has run the delegate. Calling it
                            // only after the lock is released means the UI thread never waits on
                            // the lock while this thread waits on the UI thread.
                            grid.Invoke((Action)(() =>
                            {
                                temp.ForEach(b =>
                                {
                                    // The change flag is cleared before the redraw. The
                                    // custom-draw handler then picks the rise/fall colour instead
                                    // of ChangeDataForeColor, and because IsTextChange is now
                                    // false it does not register the cell again.
                                    grid.SetRowCellTextChange(b.RowCell, false);
                                    grid.RedrawRowCellValue(b.RowCell);
                                });
                            }));
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
            // As a background thread it does not keep the process alive when the UI exits.
            CheckChangeDataThread.IsBackground = true;
            CheckChangeDataThread.Start();
        }

        /// <summary>
        /// 接收合约行情
        /// </summary>
        /// <param name="data"></param>
        private void adapter_OnReceiveMarketData(KNDtSrvMarketDataField data)
        {
            // Data that arrives before the Load handler has built the grid is dropped, not queued.
            if (grid == null)
                return;
            // This check runs on the caller's thread, before any marshalling. PushData checks
            // again on the UI thread.
            if (!CheckInstrumentPermit(data.szInstrumentID))
                return;

            // The return value of the lookup is not tested. For an unknown ID the struct keeps its
            // default values, so the name cell comes out empty and the price format is built from
            // a default tick.
            var instrument = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(data.szInstrumentID, ref instrument);

            //添加数据
            var priceTick = KnFuncHelp.GetPriceFormat(instrument.dbPriceTick);
            // Invoke and the grid's drawing both need a handle, so data that arrives before the
            // handle is created is dropped.
            if (!grid.IsHandleCreated)
                return;
            // Both branches build the row and push it on the UI thread. StructToDataRow clears and
            // reuses the shared structTable, and PushData touches the grid, so all of that stays
            // on one thread. Invoke is synchronous, so this method returns only after the row has
            // been pushed.
            if (grid.InvokeRequired)
            {
                grid.Invoke((Action)(() =>
                {
                    System.Data.DataRow dr = StructToDataRow(data, instrument);
                    PushData(data, priceTick, dr);
                }));
            }
            else
            {
                System.Data.DataRow dr = StructToDataRow(data, instrument);
                PushData(data, priceTick, dr);
            }
        }

        /// <summary>
        /// Permission is checked again here because the permitted set can change between the first
        /// check and the Invoke.
        /// </summary>
        private void PushData(KNDtSrvMarketDataField data, string priceTick, DataRow dr)
        {
            if (!CheckInstrumentPermit(data.szInstrumentID))
                return;

            string key = data.szInstrumentID;
            // For a new instrument the row is pushed first, because UpdateGridColor needs an
            // existing row, and then the row is refreshed. For a known row the compare flags are
            // set first, so the push that follows draws with them already in place.
            if (!grid.ContainRow(key))
            {
                grid.PushData(key, dr, priceTick);
                UpdateGridColor(key, dr);
                grid.RefreshRowByKey(key);
                return;
            }
            UpdateGridColor(key, dr);
            grid.PushData(key, dr, priceTick);
        }

        /// <summary>
        /// Optional mode tests the optional list, which is read here without a lock. Market mode
        /// tests PermitInstrumentList, which the exchange and product handlers rebuild under the
        /// same lock.
        /// </summary>
        private bool CheckInstrumentPermit(string instrumentID)
        {
            if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
            {
                //自选表格，则是判断当前合约是否在自选表格中
                return OptionalInstruments.Contains(instrumentID);
            }
            else
            {
                //行情列表，则是判断当前的行情列表
                lock (PermitInstrumentList)
                {
                    // The instrument is allowed only if its ID is a key of the permitted set. An
                    // empty set therefore rejects every ID.
                    if (!PermitInstrumentList.ContainsKey(instrumentID))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// 接收交易所行情
        /// </summary>
        /// <param name="data"></param>
        private void adapter_OnReceiveExhcangeData(KNDtSrvExchangeField data)
        {
            // The exchange ID is only echoed back to the adapter as SETEXCHANGERECEIVED. The other
            // exchange fields are not used.
            adapter.SendMessage(KnOperMessage.SETEXCHANGERECEIVED, new object[] { data.szExchangeID });
        }

        /// <summary>
        /// 更改报价表格颜色
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dr"></param>
        private void UpdateGridColor(string key, DataRow dr)
        {
            // The compare results are stored on the row's column entries. The custom-draw handler
            // later reads them through rowColumn.Compare to choose the colour.
            if (!grid.ContainRow(key))
                return;
            // value is the value being judged, and reference is what it is compared against.
            double value, reference;
            foreach (var p in grid.SearchGridRowByKey(key).ColumnNameList)
            {
                // Only columns flagged IsCheckRiseFall get a compare result. The rest keep
                // whatever value they had.
                if (!p.Value.IsCheckRiseFall) continue;

                var columnName = p.Value.ColumnName;
                // A cell that does not parse as a double is skipped, so its previous compare
                // result stays in place.
                if (!double.TryParse(dr[columnName].ToString(), out value))
                    continue;
                // Change and change-percent are signed values, so they are compared with 0.
                // Example: ulValue -3 against 0 gives the fall result.
                if (columnName == "ulValue" || columnName == "ulRange")
                {
                    reference = 0;
                }
                else if (columnName == "preClosePrice" || columnName == "settlementPrice")
                {
                    // The previous close and the settlement price always take the EQUALITY result,
                    // whatever their value.
                    p.Value.Compare = CompareResult.EQUALITY;
                    continue;
                }
                else if (
                    columnName == "openPrice" ||
                    columnName == "highestPrice" ||
                    columnName == "lowestPrice")
                {
                    // The open, high and low cells are not compared by their own value. The value
                    // is replaced by lastPrice and the reference by preSettlementPrice, so all
                    // three take the same colour as the last price. Example: last 3510 against a
                    // previous settlement of 3500 gives the rise result on all three.
                    reference = 0;
                    if (!double.TryParse(dr["lastPrice"].ToString(), out value)) continue;
                    if (!double.TryParse(dr["preSettlementPrice"].ToString(), out reference)) continue;
                }
                else
                {
                    // All other flagged columns, such as lastPrice, bid, ask and the limit prices,
                    // compare their own value with the previous settlement. If that does not
                    // parse, the column is skipped.
                    if (!double.TryParse(dr["preSettlementPrice"].ToString(), out reference)) continue;
                }

                // CompareDouble is an extension whose result is stored as the column's Compare and
                // later turned into a colour by gridStyle.GetULColor.
                p.Value.Compare = value.CompareDouble(reference);
            }
        }

        /// <summary>
        /// 将行情结构体转换为行数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private DataRow StructToDataRow(KNDtSrvMarketDataField data, KNInstrumentField instrument)
        {
            // Example: last 3510 and previous settlement 3500 give ulValue 10 and ulRange 10 × 100
            // / 3500 ≈ 0.2857, stored as "0.29". Math.Abs keeps the sign of the change when the
            // reference is negative: last -5 and previous settlement -10 give 5 and "50.00".
            double UlValue = data.nLastPrice - data.nPreSettlementPrice;
            double UlRange = 0;
            // If the helper judges the previous settlement to be zero, the range stays 0 and is
            // written as "0.00", which avoids a division by zero.
            if (!KnFuncHelp.CheckDoubleZero(data.nPreSettlementPrice))
                UlRange = (UlValue * 100) / Math.Abs(data.nPreSettlementPrice);

            // NewRow gives a row with structTable's schema, which IniGridColumns took from
            // grid.GetColumnsTable. The row is never added to the table. Clearing the table only
            // drops rows that were added to it, and never this new one.
            var dr = structTable.NewRow();
            structTable.Clear();

            dr["instrumentName"] = instrument.szInstrumentName;
            dr["lastPrice"] = data.nLastPrice;
            dr["bidPrice"] = data.BidPrice1;
            dr["bidVolume"] = data.BidVolume1;
            dr["askPrice"] = data.AskPrice1;
            dr["askVolume"] = data.AskVolume1;
            dr["ulValue"] = UlValue;
            dr["ulRange"] = UlRange.ToString("0.00");
            dr["preSettlementPrice"] = data.nPreSettlementPrice;
            // The feed uses negative volume and open interest to mean "no data", and these are
            // shown as 0 in place of a negative count.
            dr["tradeVolume"] = data.Volume < 0 ? 0 : data.Volume; //为负表示没有数据
            dr["openInterest"] = data.OpenInterest < 0 ? 0 : data.OpenInterest; //为负表示没有数据
            dr["upperLimitPrice"] = data.UpperLimitPrice;
            dr["lowerLimitPrice"] = data.LowerLimitPrice;
            dr["openPrice"] = data.nOpenPrice;
            dr["highestPrice"] = data.nHighestPrice;
            dr["lowestPrice"] = data.nLowestPrice;
            dr["preClosePrice"] = data.nPreClosePrice;
            dr["preOpenInterest"] = data.nPreOpenInterest;
            dr["settlementPrice"] = data.nSettlementPrice;
            dr["exchangeID"] = data.szExchangeID;
            // The update stamp is converted by KnTimeHelper and keeps only the time of day. The
            // date is dropped.
            dr["updateTime"] = KnTimeHelper.StampToDateTime(data.szUpdateTime).ToString("HH:mm:ss");
            // The ID cell is filled from the instrument lookup, not from the feed record. For an
            // unknown instrument it takes the struct's default.
            dr["instrumentID"] = instrument.szInstrumentID;

            return dr;
        }

        /// <summary>
        /// 初始化表格
        /// </summary>
        private void IniGrid()
        {
            // A style set earlier through the adapter's SetMarketGridStyle callback is kept. Only
            // when none exists is the skin's optional-grid style used, in both adapter modes.
            if (gridStyle == null)
            {
                gridStyle = KnDataCenter.KnFormSkin.optionalGridStyle;
            }
            grid = new TorriBex.KNGrid.KnGrid();
            // The grid starts with isFirstPushData set. The cache start and finish handlers later
            // turn the flag off and on again.
            grid.isFirstPushData = true;
            // The grid is named after the adapter type, so an optional grid and a market grid get
            // different names.
            grid.Name = adapter.GetAdapterType().ToString();
            grid.SetGridUserStyle(gridStyle);

            //传入列头信息
            IniGridColumns();
            // ulValue is the column the grid uses for its up/down count. The same call is made
            // again after every style or column change.
            grid.SetUpDownCountColumnName("ulValue");
            //刷新底部行数据
            grid.ResetFooters();

            // The horizontal scrollbar is set up and then hidden. The size-changed handler calls
            // SetHScrollBar again whenever the control is resized.
            grid.SetHScrollBar();
            grid.SetHScrollBarVisible(false);

            grid.SetScrollBarStyle(true, gridStyle.GridHScrollBarStyle);
            grid.SetScrollBarStyle(false, gridStyle.GridVScrollBarStyle);

            grid.SetToolStripStyle(gridStyle.toolStripStyle);

            // All the grid callbacks are attached here, once per grid, because IniGrid runs only
            // once.
            grid.ColumnMovedEvent += new TorriBex.KNGrid.KnGrid.ColumnMoved(grid_ColumnMovedEvent);
            grid.SetWidthValidEvent += new TorriBex.KNGrid.KnGrid.SetWidthValid(grid_SetWidthValidEvent);
            grid.OnChangeGridColumns += new TorriBex.KNGrid.KnGrid.ChangeGridColumns(grid_OnChangeGridColumns);
            grid.GridMouseClickEvent += new TorriBex.KNGrid.KnGrid.GridMouseClick(grid_GridMouseClickEvent);
            grid.SelectRowChangedEvent += new TorriBex.KNGrid.KnGrid.SelectRowChanged(grid_SelectRowChangedEvent);
            grid.GridDoubleMouseClickEvent += new TorriBex.KNGrid.KnGrid.GridDoubleMouseClick(grid_GridDoubleMouseClickEvent);
            grid.OnCustomColumnDrawCell += new TorriBex.KNGrid.KnGrid.CustomColumnDrawCell(grid_OnCustomColumnDrawCell);
            grid.OnRowVisibleRangeChange += new TorriBex.KNGrid.KnGrid.RowVisibleRangeChange(grid_OnRowVisibleRangeChange);
            //行情列表添加到自己的容器中
            pnlShow.Controls.Add(grid);
            // The grid fills pnlShow and is brought in front of the panel's other children.
            // pnlShow carries the right-click menu that was assigned in the designer.
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
            // Mouse events on the child grid are forwarded, so clicks raise Actived and hovers or
            // leaves over the grid raise Hovered and Leaved for the whole control.
            grid.MouseDown += Grid_MouseDown;
            grid.MouseHover += Grid_MouseHover;
            grid.MouseLeave += Grid_MouseLeave;
        }

        private void Grid_MouseDown(object sender, MouseEventArgs e)
        {
            if (Actived != null)
                Actived(this, EventArgs.Empty);
        }

        private void Grid_MouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void Grid_MouseHover(object sender, EventArgs e)
        {
            this.OnMouseHover(e);
        }

        /// <summary>
        /// 初始化表格列头
        /// </summary>
        private void IniGridColumns()
        {
            // This does nothing once the grid already has columns, so structTable is only replaced
            // the first time columns are created.
            if (grid.GetColumnCount() != 0)
                return;

            // Loading from gridColumnsFilePath means Initialize must already have set that path. A
            // missing or unreadable file is expected to return null, which CheckColumn rejects.
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnsFilePath);
            // A saved set that passes CheckColumn is used as it is. Anything else is replaced by
            // the built-in default, and that default overwrites the file, so a damaged file is
            // corrected on the next load.
            if (CheckColumn(gridColumnStyles))
            {
                grid.InitilazeColumns(gridColumnStyles);
            }
            else
            {
                CreateDefaultColume();
                KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, gridColumnsFilePath);
            }
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            // structTable is built from the grid's columns. From this point NewRow in
            // StructToDataRow has a column for every name it writes.
            structTable = grid.GetColumnsTable();
        }

        /// <summary>
        /// 检查列定义是否完整
        /// </summary>
        /// <param name="gridColumns"></param>
        /// <returns></returns>
        private bool CheckColumn(Dictionary<string, KnGridColumnStyle> gridColumns)
        {
            // A null argument means no style file could be loaded.
            if (gridColumns == null)
            {
                return false;
            }

            // This tests the field gridColumnStyles, not the parameter. At its one call site the
            // field was just assigned the same dictionary, so the two agree. A set with any extra
            // or missing column fails this count test, and a set with one name swapped for another
            // fails the loop below.
            if (gridColumnStyles.Count != ColumnList.Count)
            {
                return false;
            }

            foreach (var p in ColumnList)
            {
                if (!gridColumnStyles.ContainsKey(p))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 创建默认的表格数据
        /// </summary>
        private void CreateDefaultColume()
        {
            // Columns are placed one after another from x = 0. instrumentName is 100 wide, and
            // every later column is 80 wide starting at 100 + 80 × (index − 1). Trace: lastPrice
            // at 100, bidPrice at 180, and instrumentID, index 21, at 1700. gridStyle must already
            // be set, because every field takes its colours from it.
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            Font _columnFont = gridStyle.RowUseFont;
            Font _columnFont2 = KnFontHelper.GetFont(new string[] { "宋体", "16" });

            int width = 100;
            int X = 0;

            // The name column and the hidden ID column use a separately built font. The name
            // column is pinned to the left edge.
            KnGridColumnField columnField_1 = DealUserGridColumn("instrumentName", "合约名称", 0, X, width, _columnFont2);
            columnField_1.fixType = GridColumnFixed.FixedLeft;
            columnField_1.columnAlignment = GridColumnAlignment.Left;
            columnField_1.headerAlignment = GridColumnAlignment.Left;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_1);

            X += width; width = 80;
            // lastPrice, bidPrice and askPrice are the only columns with isCheckChange. Those are
            // the cells that get a short change highlight through DealCheckChangeData. lastPrice
            // and ulValue are the only sortable defaults.
            KnGridColumnField columnField_2 = DealUserGridColumn("lastPrice", "最新价", 1, X, width, _columnFont);
            columnField_2.columnAlignment = GridColumnAlignment.Left;
            columnField_2.headerAlignment = GridColumnAlignment.Left;
            columnField_2.dataType = GridColumnDataType.Number;
            columnField_2.isCheckChange = true;
            columnField_2.isCheckRiseFall = true;
            columnField_2.isAllowColumnSort = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_2);

            X += width; width = 80;
            KnGridColumnField columnField_3 = DealUserGridColumn("bidPrice", "买一价", 2, X, width, _columnFont);
            columnField_3.columnAlignment = GridColumnAlignment.Left;
            columnField_3.headerAlignment = GridColumnAlignment.Left;
            columnField_3.dataType = GridColumnDataType.Number;
            columnField_3.isCheckChange = true;
            columnField_3.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_3);

            X += width; width = 80;
            // The volume columns get neither a change highlight nor a rise/fall colour. The
            // custom-draw handler has no case for them either, so they keep the default colour.
            KnGridColumnField columnField_4 = DealUserGridColumn("bidVolume", "买一量", 3, X, width, _columnFont);
            columnField_4.columnAlignment = GridColumnAlignment.Left;
            columnField_4.headerAlignment = GridColumnAlignment.Left;
            columnField_4.dataType = GridColumnDataType.Number;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_4);

            X += width; width = 80;
            KnGridColumnField columnField_5 = DealUserGridColumn("askPrice", "卖一价", 4, X, width, _columnFont);
            columnField_5.columnAlignment = GridColumnAlignment.Left;
            columnField_5.headerAlignment = GridColumnAlignment.Left;
            columnField_5.dataType = GridColumnDataType.Number;
            columnField_5.isCheckChange = true;
            columnField_5.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_5);

            X += width; width = 80;
            KnGridColumnField columnField_6 = DealUserGridColumn("askVolume", "卖一量", 5, X, width, _columnFont);
            columnField_6.columnAlignment = GridColumnAlignment.Left;
            columnField_6.headerAlignment = GridColumnAlignment.Left;
            columnField_6.dataType = GridColumnDataType.Number;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_6);


            X += width; width = 80;
            KnGridColumnField columnField_7 = DealUserGridColumn("ulValue", "涨跌", 6, X, width, _columnFont);
            columnField_7.columnAlignment = GridColumnAlignment.Left;
            columnField_7.headerAlignment = GridColumnAlignment.Left;
            columnField_7.dataType = GridColumnDataType.Number;
            columnField_7.isCheckRiseFall = true;
            columnField_7.isAllowColumnSort = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_7);

            X += width; width = 80;
            KnGridColumnField columnField_8 = DealUserGridColumn("ulRange", "幅度%", 7, X, width, _columnFont);
            columnField_8.columnAlignment = GridColumnAlignment.Left;
            columnField_8.headerAlignment = GridColumnAlignment.Left;
            columnField_8.dataType = GridColumnDataType.Number;
            columnField_8.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_8);

            X += width; width = 80;
            KnGridColumnField columnField_9 = DealUserGridColumn("preSettlementPrice", "昨结", 8, X, width, _columnFont);
            columnField_9.columnAlignment = GridColumnAlignment.Left;
            columnField_9.headerAlignment = GridColumnAlignment.Left;
            columnField_9.dataType = GridColumnDataType.Number;
            columnField_9.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_9);

            X += width; width = 80;
            KnGridColumnField columnField_10 = DealUserGridColumn("tradeVolume", "成交量", 9, X, width, _columnFont);
            columnField_10.columnAlignment = GridColumnAlignment.Left;
            columnField_10.headerAlignment = GridColumnAlignment.Left;
            columnField_10.dataType = GridColumnDataType.Number;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_10);

            X += width; width = 80;
            KnGridColumnField columnField_11 = DealUserGridColumn("openInterest", "持仓量", 10, X, width, _columnFont);
            columnField_11.columnAlignment = GridColumnAlignment.Left;
            columnField_11.headerAlignment = GridColumnAlignment.Left;
            columnField_11.dataType = GridColumnDataType.Number;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_11);

            X += width; width = 80;
            KnGridColumnField columnField_12 = DealUserGridColumn("upperLimitPrice", "涨停", 11, X, width, _columnFont);
            columnField_12.columnAlignment = GridColumnAlignment.Left;
            columnField_12.headerAlignment = GridColumnAlignment.Left;
            columnField_12.dataType = GridColumnDataType.Number;
            columnField_12.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_12);

            X += width; width = 80;
            KnGridColumnField columnField_13 = DealUserGridColumn("lowerLimitPrice", "跌停", 12, X, width, _columnFont);
            columnField_13.columnAlignment = GridColumnAlignment.Left;
            columnField_13.headerAlignment = GridColumnAlignment.Left;
            columnField_13.dataType = GridColumnDataType.Number;
            columnField_13.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_13);

            X += width; width = 80;
            KnGridColumnField columnField_14 = DealUserGridColumn("openPrice", "今开", 13, X, width, _columnFont);
            columnField_14.columnAlignment = GridColumnAlignment.Left;
            columnField_14.headerAlignment = GridColumnAlignment.Left;
            columnField_14.dataType = GridColumnDataType.Number;
            columnField_14.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_14);

            X += width; width = 80;
            KnGridColumnField columnField_15 = DealUserGridColumn("highestPrice", "最高", 14, X, width, _columnFont);
            columnField_15.columnAlignment = GridColumnAlignment.Left;
            columnField_15.headerAlignment = GridColumnAlignment.Left;
            columnField_15.dataType = GridColumnDataType.Number;
            columnField_15.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_15);

            X += width; width = 80;
            KnGridColumnField columnField_16 = DealUserGridColumn("lowestPrice", "最低", 15, X, width, _columnFont);
            columnField_16.columnAlignment = GridColumnAlignment.Left;
            columnField_16.headerAlignment = GridColumnAlignment.Left;
            columnField_16.dataType = GridColumnDataType.Number;
            columnField_16.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_16);

            X += width; width = 80;
            KnGridColumnField columnField_17 = DealUserGridColumn("preClosePrice", "昨收", 16, X, width, _columnFont);
            columnField_17.columnAlignment = GridColumnAlignment.Left;
            columnField_17.headerAlignment = GridColumnAlignment.Left;
            columnField_17.dataType = GridColumnDataType.Number;
            columnField_17.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_17);

            X += width; width = 80;
            KnGridColumnField columnField_18 = DealUserGridColumn("preOpenInterest", "昨持仓量", 17, X, width, _columnFont);
            columnField_18.columnAlignment = GridColumnAlignment.Left;
            columnField_18.headerAlignment = GridColumnAlignment.Left;
            columnField_18.dataType = GridColumnDataType.Number;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_18);

            X += width; width = 80;
            KnGridColumnField columnField_19 = DealUserGridColumn("settlementPrice", "结算价", 18, X, width, _columnFont);
            columnField_19.columnAlignment = GridColumnAlignment.Left;
            columnField_19.headerAlignment = GridColumnAlignment.Left;
            columnField_19.dataType = GridColumnDataType.Number;
            columnField_19.isCheckRiseFall = true;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_19);

            X += width; width = 80;
            KnGridColumnField columnField_20 = DealUserGridColumn("exchangeID", "交易所", 19, X, width, _columnFont);
            columnField_20.columnAlignment = GridColumnAlignment.Left;
            columnField_20.headerAlignment = GridColumnAlignment.Left;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_20);

            X += width; width = 80;
            KnGridColumnField columnField_21 = DealUserGridColumn("updateTime", "更新时间", 20, X, width, _columnFont);
            columnField_21.columnAlignment = GridColumnAlignment.Left;
            columnField_21.headerAlignment = GridColumnAlignment.Left;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_21);

            X += width; width = 80;
            // The ID column is hidden from the view and from the settings dialog.
            // ChangeOrderInsertInstrument still reads the row's ID from it by name.
            KnGridColumnField columnField_22 = DealUserGridColumn("instrumentID", "合约ID", 21, X, width, _columnFont2);
            columnField_22.visible = false;
            columnField_22.isShowInSet = false;
            AddDefaultColumn(new TorriBex.KNGrid.KnUserGridColumn(), new KnGridColumnStyle(), columnField_22);
        }

        private KnGridColumnField DealUserGridColumn(string columnName, string caption, int columnIndex,
            int X, int width, Font columnFont)
        {
            // Builds a column description with every flag off and left alignment. The callers then
            // turn on only what each column needs. Colours come from the current gridStyle, and
            // the minimum width is 40.
            return new KnGridColumnField()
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
                isAllowColumnSort = false,
                isPriceData = false,
                isDrawFooter = false,
                isSelectToMove = false,
                drawChangeColumnIco = false,
                columnFont = columnFont,
                backColor = gridStyle.GridBackColor,
                foreColor = gridStyle.GridForeColor,
                x = X,
                columnWidth = width,
                widthRatio = 1,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType = FooterType.Number,
                columnAlignment = GridColumnAlignment.Left,
                headerAlignment = GridColumnAlignment.Left,
            };
        }

        private void AddDefaultColumn(TorriBex.KNGrid.KnUserGridColumn knGridColumn,
            KnGridColumnStyle columnStyle, KnGridColumnField columnField)
        {
            // The grid column and the stored style are both filled from the same field
            // description, so the live grid and the style dictionary saved to disk start out the
            // same.
            knGridColumn.IniUserGridColumn(columnField);
            columnStyle.IniUserGridColumn(columnField);
            grid.AddColumn(knGridColumn);
            // The style is keyed by columnStyle.Name. Dictionary.Add throws if two columns produce
            // the same name.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
        }

        /// <summary>
        /// 自定义绘制列数据
        /// </summary>
        /// <param name="rowColumn"></param>
        private void grid_OnCustomColumnDrawCell(ref TorriBex.KNGrid.KnRowContainColumnName rowColumn, Color defaultColor)
        {
            KNInstrumentField instrumentField = new KNInstrumentField();

            // If the row's instrument is unknown, the cell is left as the grid prepared it, with
            // no text change and no colour change.
            if (!KnDataCenter.GetInstrumentInfo(rowColumn.RowName, ref instrumentField))
            {
                return;
            }

            // The default colour is the fallback for every column without a case below, such as
            // the volumes, exchange and update time.
            rowColumn.TextColor = defaultColor;
            switch (rowColumn.ColumnName)
            {
                // For the three price columns, a recent change shows ChangeDataForeColor, and
                // otherwise the colour follows the compare result set in UpdateGridColor. A
                // changed cell is handed to the ageing list, so the background thread resets it
                // later.
                case "lastPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = rowColumn.IsTextChange ? gridStyle.ChangeDataForeColor : gridStyle.GetULColor(rowColumn.Compare);
                    DealCheckChangeData(rowColumn);
                    break;
                case "bidPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = rowColumn.IsTextChange ? gridStyle.ChangeDataForeColor : gridStyle.GetULColor(rowColumn.Compare);
                    DealCheckChangeData(rowColumn);
                    break;
                case "askPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = rowColumn.IsTextChange ? gridStyle.ChangeDataForeColor : gridStyle.GetULColor(rowColumn.Compare);
                    DealCheckChangeData(rowColumn);
                    break;
                case "ulValue":
                    // Change and change-percent are coloured by their sign compared with 0, as set
                    // in UpdateGridColor. The percentage always uses a fixed two-decimal format,
                    // whatever format its column carries.
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "ulRange":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, "0.00", instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "preSettlementPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "upperLimitPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    // The upper limit always takes the rise (GT) colour and the lower limit the fall (LT) one,
                    // not a computed comparison.
                    rowColumn.TextColor = gridStyle.GetULColor(CompareResult.GT);
                    break;
                case "lowerLimitPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(CompareResult.LT);
                    break;
                case "openPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "highestPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "lowestPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "preClosePrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
                case "preOpenInterest":
                    // Open interest is passed with isPrice false, so even on combination
                    // instruments the general validity and non-zero test applies. It is printed as
                    // a whole number and keeps the default colour.
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, "0", instrumentField, false);
                    break;
                case "settlementPrice":
                    rowColumn.DisplayText = DealDataValidity(rowColumn.Value, rowColumn.StringFormat, instrumentField);
                    rowColumn.TextColor = gridStyle.GetULColor(rowColumn.Compare);
                    break;
            }
        }

        /// <summary>
        /// Registers a changed cell with the background thread, or restarts its timer if it is
        /// already listed. Cells that are not marked as changed are ignored.
        /// </summary>
        private void DealCheckChangeData(TorriBex.KNGrid.KnRowContainColumnName rowColumn)
        {
            if (!rowColumn.IsTextChange)
                return;
            // This lock runs on the UI thread and guards the same list object that the checking
            // thread locks while ageing entries.
            lock (CheckChangeDataLists)
            {
                if (CheckChangeDataLists.Count == 0)
                {
                    CheckChangeDataLists.Add(new RowCellTimer() { RowCell = rowColumn, TimeTick = 0, RemoveFlag = false });
                    return;
                }
                // An existing entry is found by comparing RowCell with == against the cell being
                // drawn.
                var res = CheckChangeDataLists.Find(a => a.RowCell == rowColumn);
                if (res == null)
                {
                    CheckChangeDataLists.Add(new RowCellTimer() { RowCell = rowColumn, TimeTick = 0, RemoveFlag = false });
                }
                else
                {
                    // Resetting the tick to 0 on every new change keeps the highlight on while
                    // updates keep coming. It clears about 210 ms after the last one.
                    res.TimeTick = 0;
                }
            }
        }

        /// <summary>
        /// 改变了列头信息时触发此事件
        /// </summary>
        private void grid_OnChangeGridColumns()
        {
            // Whenever the grid reports a column change, the current styles are taken from the
            // grid and written straight to the column style file.
            gridColumnStyles = grid.GetGridColumnsStyle();
            KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, gridColumnsFilePath);
        }

        /// <summary>
        /// 鼠标双击表格
        /// </summary>
        private void grid_GridDoubleMouseClickEvent(object sender, MouseEventArgs e, string instrumentId)
        {
            // In window mode, double-clicking a row does nothing.
            if (this.isWindowModeInitialized)
                return;
            var instrumentField = new KNInstrumentField();
            if (!KnDataCenter.GetInstrumentInfo(instrumentId, ref instrumentField))
            {
                return;
            }
            // Instruments whose type cannot switch to the detail view only get a notice. Nothing
            // is sent to other panels.
            if (!(KnDataCenter.CanSwitchToDetailInfo(instrumentField.fieldType)))
            {
                KnMessageShow.ShowDialog(string.Format("组合合约暂不支持查看分时"), "提示");
                return;
            }

            // The sizer's selection and scrollbar are turned off, the "Tick" tab and tool item are
            // selected, and only then do the handicap and tick-map panels get the new instrument.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSCROLLBARVISIBLE, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Tick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Tick", true });

            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrumentId);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instrumentId);
        }

        private void grid_SetWidthValidEvent(object sender, int valid, int width)
        {
            // Width validity is forwarded only while the tab selector reports "Market" or
            // "Optional", or reports nothing. On any other tab the sizer's scrollbar is hidden.
            object selectedTable = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETSELECTEDTAB);
            if (selectedTable != null &&
                selectedTable.ToString() != "Market" &&
                selectedTable.ToString() != "Optional")
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSCROLLBARVISIBLE, new object[] { false });
                return;
            }

            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSCROLLWIDTHVALID, new object[] { width, valid });
        }

        private void grid_ColumnMovedEvent(object sender, string columnName, int nowColumnIndex)
        {
        }

        private void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            // A left click only updates the order-entry panel, using the clicked column to pick
            // side and price. Any other button prepares the context menu for the clicked row.
            if (e.Button == MouseButtons.Left) //点击表格
            {
                ChangeOrderInsertInstrument(selectRowKey, selectColumnName);
            }
            else
            {
                // The right-clicked row key is kept in SelectRowKey, and the menu's add, remove
                // and chart actions all work on that key.
                SelectRowKey = selectRowKey;
                if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
                {
                    // In optional mode every listed row can be removed and none can be added. An
                    // empty key, where no row was hit, hides the row-based items.
                    this.btnRemoveOptional.Visible = selectRowKey == "" ? false : true;
                    this.btnIntoOptional.Visible = false;
                    this.btnTickMap.Visible = selectRowKey == "" ? false : true;
                    this.btnCandlistickMap.Visible = selectRowKey == "" ? false : true;
                }
                else
                {
                    // In market mode the clicked instrument's presence in the optional list
                    // decides whether "add" or "remove" is offered.
                    if (OptionalInstruments.Contains(selectRowKey))
                    {
                        this.btnRemoveOptional.Visible = selectRowKey == "" ? false : true;
                        this.btnIntoOptional.Visible = false;
                    }
                    else
                    {
                        this.btnRemoveOptional.Visible = false;
                        this.btnIntoOptional.Visible = selectRowKey == "" ? false : true;
                    }
                    this.btnTickMap.Visible = selectRowKey == "" ? false : true;
                    this.btnCandlistickMap.Visible = selectRowKey == "" ? false : true;
                }
                if (!btnTickMap.Visible && !btnCandlistickMap.Visible)
                {
                    this.toolStripSeparator2.Visible = false;
                }
                // The renderer is attached again on every right click, so a change made by
                // SetStyle through SetToolStripType takes effect on the next menu.
                this.MyContextMenuStrip.Renderer = renderer;
            }
            // In window mode the chart items stay hidden whatever the click.
            if (this.isWindowModeInitialized)
            {
                this.btnTickMap.Visible = false;
                this.btnCandlistickMap.Visible = false;
            }
        }

        /// <summary>
        /// 表格选中的行改变时触发此事件
        /// </summary>
        private void grid_SelectRowChangedEvent(object sender,
            int selectIndex, string rowKey, MouseEventArgs e, string selectColumnName)
        {
            // An empty key means no row, and nothing is changed or sent.
            if (rowKey == "")
                return;
            // The adapter is told the active row first. Then the row is selected locally, which
            // also updates the order-entry panel.
            adapter.SetActivateRow(rowKey);
            SelectInstrument(rowKey, selectColumnName);
            // In window mode the tab's GUID comes from the hosting tab window's configuration, or
            // from the tab manager if the form is something else. Every adapter checked for that
            // tab then gets CUTINSTRUMENT with the new key.
            if (isWindowModeInitialized)
            {
                var form = this.FindForm();
                Guid tabGuid = Guid.Empty;
                if (form is KNMultiTab.KNTabContentWindow)
                {
                    tabGuid = ((form as KNMultiTab.KNTabContentWindow).Tag as KNMultiTab.TabPageConfiguration).Guid;
                }
                else
                {
                    tabGuid = KNMultiTab.KNTabPageManager.GetCurrentTabGuid();
                }
                var adapters = KNWindowManager.GetCheckedAdapters(tabGuid);
                if (adapters != null)
                {
                    foreach (var item in adapters)
                    {
                        item.SendMessage(KnOperMessage.CUTINSTRUMENT, new object[] { rowKey });
                    }
                }
            }
        }

        private void grid_OnRowVisibleRangeChange(string rowKey, bool inRange)
        {
            // The grid's visible state is passed along, so the adapter knows both whether the row
            // is in view and whether the grid is shown.
            adapter.SetVisbleRangeInstrument(rowKey, inRange, Visible);
        }

        /// <summary>
        /// 检查行情数据的有效性
        /// </summary>
        private string DealDataValidity(double data, string stringFormat, KNInstrumentField instrumentField, bool isPrice = true)
        {
            // Price cells of combination instruments use CheckDataValidity2 only. The non-zero
            // test is not applied on that branch.
            if (instrumentField.fieldType == KNInstrumentFieldType.Combination && isPrice) //组合合约中的单腿合约
            {
                if (KnFuncHelp.CheckDataValidity2(data))
                {
                    return data.ToString(stringFormat);
                }
                else
                {
                    return "--";
                }
            }
            else
            {
                // Other cells, and non-price cells of combination instruments, need both a valid
                // value and a non-zero value. Example: a last price of 0 on an ordinary instrument
                // prints "--".
                if (KnFuncHelp.CheckDataValidity(data) && !KnFuncHelp.CheckDoubleZero(data))
                {
                    return data.ToString(stringFormat);
                }
                else
                {
                    return "--";
                }
            }
        }

        /// <summary>
        /// 选中合约
        /// </summary>
        /// <param name="rowKey"></param>
        private void SelectInstrument(string rowKey, string selectColumn)
        {
            // A non-empty key is kept as SelectRowKey before the order-entry update, so the menu
            // actions work on the same row.
            if (rowKey == "")
            {
                return;
            }
            else
            {
                SelectRowKey = rowKey;
                ChangeOrderInsertInstrument(rowKey, selectColumn);
            }
        }

        /// <summary>
        /// 改变下单界面上的合约信息[点击表格时和切换窗口时调用]
        /// </summary>
        /// <param name="rowKey"></param>
        private void ChangeOrderInsertInstrument(string rowKey, string selectColumn)
        {
            // The instrument ID is read from the hidden instrumentID cell. Nothing is sent if the
            // row or that cell is missing.
            if (!grid.ContainRow(rowKey))
                return;
            var instrumentId = grid.GetRowCellText("instrumentID", rowKey);
            if (instrumentId == null)
                return;

            KNTDirection direction = KNTDirection.Buy;
            double price = 0;
            bool isClick = false, isPriceChange = true;

            // Clicking the ask side means Sell at the ask price. Clicking the bid side means Buy
            // at the bid price. Both set isClick. Clicking lastPrice means Buy at the last price
            // without isClick. Any other column sends price 0 with isPriceChange false, so the
            // order panel keeps its own price.
            if (selectColumn == "askPrice" || selectColumn == "askVolume")
            {
                direction = KNTDirection.Sell;
                isClick = true;
                // The value is cast straight to double, so the cell must hold a boxed double. A
                // null cell leaves the price at 0.
                if (grid.GetRowCellValue("askPrice", rowKey) != null)
                    price = (double)grid.GetRowCellValue("askPrice", rowKey);
            }
            else if (selectColumn == "bidPrice" || selectColumn == "bidVolume")
            {
                direction = KNTDirection.Buy;
                isClick = true;
                if (grid.GetRowCellValue("bidPrice", rowKey) != null)
                    price = (double)grid.GetRowCellValue("bidPrice", rowKey);
            }
            else if (selectColumn == "lastPrice")
            {
                if (grid.GetRowCellValue("lastPrice", rowKey) != null)
                    price = (double)grid.GetRowCellValue("lastPrice", rowKey);
            }
            else
            {
                isPriceChange = false;
            }

            // The order-entry adapter receives the instrument ID, isClick, isPriceChange, an Open
            // offset, the direction after user settings, Speculation as hedge flag, the price and
            // the source name "Market", in that order, together with three fixed false flags.
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT,
                KnOperMessage.CUTINSTRUMENTTOSETORDERINSERT,
                new object[] { instrumentId.ToString(), false, isClick, false, isPriceChange, KNTOffset.Open, GetOrderDiretion(direction), KNTHedgeFlag.Speculation, price, "Market" });
        }

        /// <summary>
        /// 获取由行情交易设置而修改过交易方向的下单方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private KNTDirection GetOrderDiretion(KNTDirection direction)
        {
            // Two independent flips. Trace: an ask click gives Sell. With tClickMarketDirection
            // equal to 1 it becomes Buy. If tClickMarketCtlNegation is set and exactly Control is
            // held, it flips back to Sell. Ctrl together with Shift does not equal Keys.Control
            // and so does not flip.
            direction = KnDataCenter.sysConfig.tClickMarketDirection == 1 ? GetOppositeDirection(direction) : direction;
            direction = KnDataCenter.sysConfig.tClickMarketCtlNegation && (ModifierKeys == Keys.Control) ? GetOppositeDirection(direction) : direction;
            return direction;
        }

        /// <summary>
        /// 获取相反的买卖方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        private KNTDirection GetOppositeDirection(KNTDirection direction)
        {
            return direction == KNTDirection.Buy ? KNTDirection.Sell : KNTDirection.Buy;
        }

        /// <summary>
        /// 设置行情表格样式
        /// </summary>
        /// <param name="style"></param>
        private void SetStyle(KnGridStyle style)
        {
            // The style is stored and the menu renderer updated even before the grid exists, so
            // IniGrid later starts from this style and not from the skin default.
            gridStyle = style;
            this.renderer.SetToolStripType(style.toolStripStyle);
            if (grid == null)
                return;
            grid.SetGridUserStyle(gridStyle);
            grid.SetGridStyle(style);
        }

        /// <summary>
        /// 接收到弹出表格样式窗口的主题样式时
        /// </summary>
        /// <param name="style"></param>
        private void adapter_OnSetGridStyleFormStyle(KnSetGridStyleFormStyle style)
        {
            setGridStyleFormStyle = style;
        }

        /// <summary>
        /// 改变选中行[每次使用需判断grid是否为空]
        /// </summary>
        /// <param name="instrumentId"></param>
        private void adapter_OnChangeSelectedRowKey(string instrumentId)
        {
            // InvokeRequired is read on the control and the call is made on the grid. The grid is
            // a child of the control, so both are on the same UI thread. Invoke waits, so the
            // SetActivateRow after it already sees the new key.
            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() => { grid.SetSelectRowKey(instrumentId); }));
            }
            else
            {
                grid.SetSelectRowKey(instrumentId);
            }
            adapter.SetActivateRow(grid.SelectRowKey);
        }

        /// <summary>
        /// 改变选中行[每次使用需判断grid是否为空]
        /// </summary>
        private void adapter_OnChangeSelectedRow0()
        {
            // Works like the row-key handler, but selects row 0 and then reports that row's key as
            // the active one.
            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() => { grid.SetSelectIndex(0, true); }));
            }
            else
            {
                grid.SetSelectIndex(0, true);
            }
            adapter.SetActivateRow(grid.SelectRowKey);
        }

        /// <summary>
        /// 增删自选合约时
        /// </summary>
        /// <param name="instrumentId"></param>
        /// <param name="isAdd">true:添加;false:删除</param>
        private void adapter_OnDealInstrumentOptional(string instrumentId, bool isAdd)
        {
            // Adding to the list in optional mode appends one line to the file. Removing rewrites
            // the whole file from the list, because single lines cannot be dropped in place.
            if (isAdd)
            {
                OptionalInstruments.Add(instrumentId);
                if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
                {
                    WriteIntoTxt(instrumentId);
                }
            }
            else
            {
                // List.Remove drops only the first matching entry. The optional grid also drops
                // the row, unless the grid has not been built yet.
                OptionalInstruments.Remove(instrumentId);
                if (adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
                {
                    WriteAllIntoTxt(OptionalInstruments);

                    if (grid == null)
                        return;

                    grid.RemoveRow(instrumentId);
                }
            }
        }

        /// <summary>
        /// 改变选中的行
        /// </summary>
        /// <param name="rowIndex"></param>
        private void adapter_OnChangeSelectedRow(int rowIndex)
        {
            // Only whether the index is above 0 reaches the grid. Index 0 scrolls one way, and 1
            // or 12 both scroll the other.
            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() =>
                {
                    //不是第一行
                    grid.VerticalScrollEvent(rowIndex > 0);
                }));
            }
            else
            {//不是第一行
                grid.VerticalScrollEvent(rowIndex > 0);
            }
        }

        /// <summary>
        /// 开始接收合约缓存数据时
        /// </summary>
        private void adapter_OnStartSendCacheData()
        {
            // While cached data is streaming, the grid is told the cache is unfinished and
            // isFirstPushData is cleared. The finish handler restores both and repaints once.
            if (grid == null)
                return;

            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() =>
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
        /// 刷新表格所有数据
        /// </summary>
        private void adapter_OnFinishSendCacheData()
        {
            // Invoke waits, so the repaint has been queued before the active row is reported back
            // to the adapter.
            if (grid == null)
                return;
            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() =>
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
            adapter.SetActivateRow(grid.SelectRowKey);
        }

        /// <summary>
        /// 震荡结束后，重新开启数据传输
        /// </summary>
        private void adapter_OnAllowRefreshMarketGrid()
        {
            // This sets the same two grid flags as the cache-finish handler, but does not repaint
            // and does not report the active row.
            if (this.InvokeRequired)
            {
                grid.Invoke((Action)(() =>
                {
                    grid.SetFinishReceiveCacheData(true);
                    grid.isFirstPushData = true;
                }));
            }
            else
            {
                grid.SetFinishReceiveCacheData(true);
                grid.isFirstPushData = true;
            }
        }

        /// <summary>
        /// 设置表格列的样式
        /// </summary>
        private void adapter_OnOpenSetColumnStyle()
        {
            // The wait cursor covers the column dialog, which runs inside the click handler and
            // returns only after it closes.
            Cursor = Cursors.WaitCursor;
            btnSetColumnsStyle_Click(null, null);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// 自选行情切换到下单表格
        /// </summary>
        /// <param name="instrumentId"></param>
        private void adapter_OnCutTabToSetOrderInsert(string instrumentId)
        {
            // An empty column name makes ChangeOrderInsertInstrument send the instrument with
            // isPriceChange false and price 0.
            SelectInstrument(instrumentId, "");
        }

        /// <summary>
        /// 切换交易所时，清除表格的过滤条件
        /// </summary>
        /// <param name="refreshGridFlag"></param>
        private void adapter_OnClearRowFiter(bool refreshGridFlag)
        {
            if (grid == null)
                return;
            // The filter is always cleared. The repaint happens only when refreshGridFlag is true.
            grid.ClearRowFiter();
            if (refreshGridFlag)
            {
                grid.OnInvalidate();
            }
        }

        /// <summary>
        /// 接收合约信息
        /// </summary>
        /// <param name="instrument"></param>
        private void adapter_OnReceiveInstrument(KNInstrumentField instrument)
        {
            // Both maps are upserts keyed by instrument ID, so a repeated instrument replaces its
            // earlier tick format and information.
            if (InstrumentPriceTick == null)
            {
                InstrumentPriceTick = new Dictionary<string, string>();
            }

            if (InstrumentPriceTick.ContainsKey(instrument.szInstrumentID))
            {
                InstrumentPriceTick[instrument.szInstrumentID] = KnFuncHelp.GetPriceFormat(instrument.dbPriceTick);
            }
            else
            {
                InstrumentPriceTick.Add(instrument.szInstrumentID, KnFuncHelp.GetPriceFormat(instrument.dbPriceTick));
            }

            if (InstrumentInfo.ContainsKey(instrument.szInstrumentID))
            {
                InstrumentInfo[instrument.szInstrumentID] = instrument;
            }
            else
            {
                InstrumentInfo.Add(instrument.szInstrumentID, instrument);
            }
        }

        /// <summary>
        /// 交易所发生改变时，初始化行情表格
        /// </summary>
        /// <param name="exchangeID"></param>
        /// <param name="activeSelectExchange"></param>
        private void adapter_OnChangeExchange(string exchangeID, string activeSelectExchange, ExchangeSizerType sizerType)
        {
            // The permitted set is rebuilt under the same lock that CheckInstrumentPermit takes,
            // so incoming data never sees a half-filled set. Exchange mode loads that exchange's
            // instruments, and any other sizer type loads the combination instruments.
            // Dictionary.Add throws on a repeated ID.
            lock (PermitInstrumentList)
            {
                this.PermitInstrumentList.Clear();
                if (sizerType == ExchangeSizerType.Exchange)
                {
                    var instruments = KnDataCenter.GetInstrumentInfoByExchange(exchangeID);
                    foreach (var p in instruments)
                    {
                        PermitInstrumentList.Add(p.szInstrumentID, p);
                    }
                }
                else
                {
                    var instruments = KnDataCenter.GetCombinaInstrumentInfo();
                    foreach (var p in instruments)
                    {
                        PermitInstrumentList.Add(p.szInstrumentID, p);
                    }
                }
            }
            // The text is compared in upper case, so "true" and "True" both pass. Any other value,
            // including an empty string, changes the permitted set without clearing the grid.
            if (activeSelectExchange.ToUpper() != "TRUE")
                return;
            // Old rows are cleared, then the layout, sort and row ranges are rebuilt, and
            // isFirstPushData is set again. After that the grid takes focus.
            grid.ClearRowDatas();
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            grid.UpdateRowsRanges();
            grid.isFirstPushData = true;
            grid.Focus();
        }

        /// <summary>
        /// 产品发生变化时
        /// </summary>
        /// <param name="instruments"></param>
        private void adapter_OnChangeProduct(List<KNInstrumentField> instruments)
        {
            // Same lock and rebuild as the exchange handler, except that the list comes from the
            // caller and the grid is always reset.
            lock (PermitInstrumentList)
            {
                PermitInstrumentList.Clear();
                foreach (var p in instruments)
                {
                    PermitInstrumentList.Add(p.szInstrumentID, p);
                }
            }

            grid.ClearRowDatas();
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            grid.UpdateRowsRanges();
            grid.isFirstPushData = true;
            grid.Focus();
        }

        /// <summary>
        /// 水平滚动条发生改变时
        /// </summary>
        /// <param name="value"></param>
        private void adapter_OnHScrollValueChange(float value)
        {
            if (grid == null)
                return;
            // The value is floored, not rounded. 12.7 becomes 12 and -0.5 becomes -1.
            grid.SetScrollBarValue((int)Math.Floor(value));
        }

        private void adapter_OnSetNeedRefresh(string tabName)
        {
            // Drawing is allowed only when the named tab matches this grid's type. Trace: the
            // optional grid with "Optional" gives true, and the market grid with "Optional" gives
            // false. Any other adapter type always gives false.
            if (this.adapter.GetAdapterType() == KnAdapter.ADAPTEROPTIONAL)
            {
                if (tabName == "Optional")
                {
                    this.isNeedRefresh = true;
                    return;
                }
            }
            else if (this.adapter.GetAdapterType() == KnAdapter.ADAPTERMARKETGRID)
            {
                if (tabName == "Market")
                {
                    this.isNeedRefresh = true;
                    return;
                }
            }
            this.isNeedRefresh = false;
        }

        #region 成员定义

        public event EventHandler Loaded;
        public event EventHandler Actived;
        public event EventHandler Hovered;
        public event EventHandler Leaved;
        public event EventHandler WindowModeInitialized;

        private void KnChartShowArea_SizeChanged(object sender, EventArgs e)
        {
            // Resizing refreshes the horizontal scrollbar once the grid exists.
            if (grid == null)
                return;
            grid.SetHScrollBar();
        }

        [Browsable(false)]
        public bool Removable
        {
            get { return false; }
        }

        [Browsable(false)]
        public bool IsActive
        {
            // The parent must be a ContainerControl. With any other parent the cast gives null and
            // this getter throws.
            get { return (this.Parent as ContainerControl).ActiveControl == this; }
        }

        [Browsable(false)]
        public ContextMenuStrip MyContextMenuStrip { get { return menuStrip; }}

        /// <summary>
        /// Only the "Instruments" key is used in the code shown. It holds whatever SetParameter,
        /// the add and remove actions or the instruments dialog put there.
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; }

        /// <summary>
        /// 表头标题
        /// </summary>
        public string Title
        {
            get
            {
                // Every adapter type other than optional gets the market title.
                if (this.adapter.GetAdapterType() != KnAdapter.ADAPTEROPTIONAL)
                {
                    return "行情列表";
                }
                else
                {
                    return "自选行情列表";
                }
            }
        }
        /// <summary>
        /// NeedSaveCount is only incremented here. The add and remove actions, the window-mode
        /// instruments dialog and CreateInstance each add one.
        /// </summary>
        public int NeedSaveCount { get; set; }
        #endregion

        #region   右键菜单

        private void btnSetGridStyle_Click(object sender, EventArgs e)
        {
            // The dialog works on gridStyle. After OK, the style is applied to the column styles
            // and copied into the grid's own style object, then layout, sort, row ranges and the
            // repaint are rebuilt in that order.
            KnSetMarketGridStyle form = new KnSetMarketGridStyle();
            form.Text = "表格样式设置[行情数据]";

            form.SetFormStyle(setGridStyleFormStyle);

            form.IniView(gridStyle);
            if (form.ShowDialog() != DialogResult.OK)
                return;
            // instrumentName is passed in a separate list to the call that applies the grid style
            // to every column style.
            grid.SetGridColumnsStyle(gridColumnStyles, gridStyle, new List<string> { "instrumentName" });
            KnClassPropertyHelper.AssignmentClass<KnGridStyle, TorriBex.KNGrid.KnUserGridStyle>(gridStyle, grid.UserGridStyle);
            grid.SetUpDownCountColumnName("ulValue");
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            grid.UpdateRowsRanges();
            grid.OnInvalidate();

            // Only the column styles are written. gridStyleFilePath is not written by this action.
            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, gridColumnsFilePath);
        }

        private void btnSetColumnsStyle_Click(object sender, EventArgs e)
        {
            // The current styles are taken from the grid before the dialog opens, so it starts
            // from the live layout.
            gridColumnStyles.Clear();
            gridColumnStyles = grid.GetGridColumnsStyle();

            // The dialog gets copies made with Copy(), so nothing it changes touches the styles in
            // use until the user confirms.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM,
                new object[] { gridColumnStyles.ToArray().ToDictionary(p => p.Key, p => p.Value.Copy()), "行情数据" });

            // The set-grid adapter reports the dialog result as a boxed bool. Anything else makes this
            // cast throw.
            if (!(bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID))
                return;

            // After confirmation the edited set replaces the current one, and the grid rebuilds
            // its columns, width, sort by index, footers, up/down column and row ranges.
            gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
            grid.ResetColumns(gridColumnStyles);

            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            grid.ResetFooters();
            grid.SetUpDownCountColumnName("ulValue");
            grid.UpdateRowsRanges();

            // The cache-finished flag is set before the repaint, so the rebuilt grid is drawn at
            // once.
            grid.SetFinishReceiveCacheData(true);
            grid.OnInvalidate();

            // What is saved is read back from the grid after the reset, not the dialog's
            // dictionary.
            KnDealBinaryFile.SaveBinaryFile(grid.GetGridColumnsStyle(), gridColumnsFilePath);
        }

        #endregion

        private string GetResources(string resourceName)
        {
            // ResourceManager.GetString returns null for a name that is not in the resources.
            return resources.GetString(resourceName);
        }

        #region 合约文件的读取和存储

        public void WriteIntoTxt(string key)
        {
            // The file is created empty if it is missing, then one ID is appended as a new line.
            // Existing lines are kept.
            if (!File.Exists(Resources.optionalInstrumentFilePath))
            {
                File.Create(Resources.optionalInstrumentFilePath).Close();
            }
            using (FileStream fs = new FileStream(Resources.optionalInstrumentFilePath, FileMode.Append))
            {
                StreamWriter writer = new StreamWriter(fs);
                writer.WriteLine(key);
                writer.Flush();
                writer.Close();
                fs.Close();
            }
        }

        public void WriteAllIntoTxt(List<string> instrumentList)
        {
            // In window mode the instrument list lives in Parameters, so the shared file is left
            // untouched.
            if (this.isWindowModeInitialized)
                return;
            if (!File.Exists(Resources.optionalInstrumentFilePath))
            {
                File.Create(Resources.optionalInstrumentFilePath).Close();
            }

            // FileMode.Create truncates an existing file, so the file ends up holding exactly the
            // current list, one ID per line.
            using (FileStream fs = new FileStream(Resources.optionalInstrumentFilePath, FileMode.Create))
            {
                StreamWriter writer = new StreamWriter(fs);
                foreach (var p in instrumentList)
                {
                    writer.WriteLine(p);
                }
                writer.Flush();
                writer.Close();
                fs.Close();
            }
        }

        public void ReadInstrumentsFromTxt()
        {
            // A missing file leaves the list as it was.
            if (!File.Exists(Resources.optionalInstrumentFilePath))
                return;

            using (StreamReader sr = new StreamReader(Resources.optionalInstrumentFilePath, Encoding.Default))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    // Repeated lines in the file are added once. IDs already in the list, for
                    // example from SetParameter, are not added again.
                    if (!OptionalInstruments.Contains(line.ToString()))
                        OptionalInstruments.Add(line.ToString());
                }
            }
        }

        /// <summary>
        /// The menu adds the right-clicked row, not the selected one. The optional panel is told
        /// through ADDMARKETOPTIONAL, and NeedSaveCount marks the layout as changed.
        /// </summary>
        private void btnIntoOptional_Click(object sender, EventArgs e)
        {
            // An ID already in the list makes this a no-op. Parameters is pointed at the live
            // list, so later changes to the list also show through Parameters.
            if (OptionalInstruments.Contains(SelectRowKey))
                return;
            OptionalInstruments.Add(SelectRowKey);
            adapter.SetOptionalInstruments(OptionalInstruments);
            this.Parameters["Instruments"] = this.OptionalInstruments;
            this.NeedSaveCount++;
            KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.ADDMARKETOPTIONAL, new object[] { SelectRowKey });
        }

        private void btnRemoveOptional_Click(object sender, EventArgs e)
        {
            // The instrument is first removed from the data center under an optional adapter's
            // GUID: this adapter's own GUID in optional mode, or the default optional adapter's
            // GUID in market mode. That removal runs even when the local list does not contain the
            // ID.
            string instrumentID = SelectRowKey;
            KnAdapter adapterType = this.adapter.GetAdapterType();
            if (adapterType == KnAdapter.ADAPTEROPTIONAL)
            {
                KnDataCenter.RemoveOptionalInstrument((Guid)this.adapter.GetAssignData(KnOperMessage.GETGUID),
                    instrumentID);
            }
            else if (adapterType == KnAdapter.ADAPTERMARKETGRID)
            {
                KnDataCenter.RemoveOptionalInstrument((Guid)KnAdapters.GetDefaultAdapter(KnAdapter.ADAPTEROPTIONAL).GetAssignData(KnOperMessage.GETGUID),
                    instrumentID);
            }
            // The rest runs only if the ID is in this control's list.
            if (!OptionalInstruments.Contains(SelectRowKey))
                return;
            OptionalInstruments.Remove(SelectRowKey);
            adapter.SetOptionalInstruments(OptionalInstruments);
            this.Parameters["Instruments"] = this.OptionalInstruments;
            this.NeedSaveCount++;

            // A market grid only tells the optional panel. The optional grid rewrites its file,
            // tells the market grid unless it is in window mode, and drops the row.
            if (adapter.GetAdapterType() == KnAdapter.ADAPTERMARKETGRID)
            {
                KnAdapters.SendMessage(KnAdapter.ADAPTEROPTIONAL, KnOperMessage.REMOVEMARKETOPTIONAL, new object[] { SelectRowKey });
            }
            else
            {
                WriteAllIntoTxt(OptionalInstruments);
                if (!this.isWindowModeInitialized)
                    KnAdapters.SendMessage(KnAdapter.ADAPTERMARKETGRID, KnOperMessage.REMOVEMARKETOPTIONAL, new object[] { SelectRowKey });
                grid.RemoveRow(SelectRowKey);
            }
        }

        private void WriteWeight(string instrumentID, bool isAdd)
        {
            KNInstrumentField instrument = new KNInstrumentField();
            if (isAdd)
            {
                if (KnDataCenter.GetInstrumentInfo(instrumentID, ref instrument))
                {
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 1))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 1, 100);
                    }
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 7))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 7, 100);
                    }
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 2))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 2, 100);
                    }
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 3))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 3, 100);
                    }
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 4))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 4, 100);
                    }
                    if (KnCacheCenter.WeightAdjustExists(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 6))
                    {
                        KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 6, 100);
                    }
                }
            }
            else
            {
                if (KnDataCenter.GetInstrumentInfo(instrumentID, ref instrument))
                {
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 1, -100);
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 7, -100);
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 2, -100);
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 3, -100);
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 4, -100);
                    KnCacheCenter.WeightAdjust(instrument.szExchangeID, instrument.szProductID, instrument.szInstrumentID, 6, -100);
                }
            }
        }

        #endregion

        /// <summary>
        /// Tick图
        /// </summary>
        private void btnTickMap_Click(object sender, EventArgs e)
        {
            // Resets and shows the chart area, clears any earlier instrument from the chart and
            // tick map, and selects the "Tick" tab and tool item before sending the new
            // instrument.
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.RESETSPACECONFIGURATION, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETFOCUSPNL, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SHOWCHARTWINDOW, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CLEARINSTRUMENT, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARINSTRUMENT, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSCROLLBARVISIBLE, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Tick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Tick", true });
            // The instrument is the selected row of whichever grid the tab selector reports as
            // last selected, "Market" or otherwise optional. That may not be the row that was
            // right-clicked in this grid.
            var instrument = KnAdapters.GetAssignData(KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString() == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL,
                KnOperMessage.GETSELECTEDROW).ToString();
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrument);
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CUTINSTRUMENT, instrument);
        }

        /// <summary>
        /// K线图
        /// </summary>
        private void btnCandlistickMap_Click(object sender, EventArgs e)
        {
            // Same steps as the tick action, but for the "Candlestick" tab. The chart window is
            // shown and the tick map is cleared without resetting the chart's space configuration.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERALLSELECTED, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERSIZER, KnOperMessage.SETSIZERSCROLLBARVISIBLE, new object[] { false });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTAB, KnOperMessage.SETTABSELECTED, new object[] { "Candlestick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { "Candlestick", true });
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.SHOWCHARTWINDOW, new object[] { });
            KnAdapters.SendMessage(KnAdapter.ADAPTERTICKMAP, KnOperMessage.CLEARINSTRUMENT, new object[] { });
            var instrument = KnAdapters.GetAssignData(KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString() == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL,
             KnOperMessage.GETSELECTEDROW).ToString();
            KnAdapters.SendMessage(KnAdapter.ADAPTERHANDICAP, KnOperMessage.CUTINSTRUMENT, instrument);
            KnAdapters.SendMessage(KnAdapter.ADAPTERCHART, KnOperMessage.CUTINSTRUMENT, instrument);

            // The tool bar is then synced to the chart's current period, so the period item is
            // highlighted next to "Candlestick".
            var periodUnit = KnAdapters.GetAssignData(KnAdapter.ADAPTERCHART, KnOperMessage.GETPERIODUNIT).ToString();
            KnAdapters.SendMessage(KnAdapter.ADAPTERTOOLS, KnOperMessage.SETTOOLITEMSELECTED, new object[] { periodUnit, true });
        }

        private void btnExportData_Click(object sender, EventArgs e)
        {
            // Exporting needs a grid to read from.
            if (grid == null)
                return;
            
            string tempPath = KnDataCenter.IndividualConfig.ImportPath;

            // The configured ImportPath is used if the folder exists. Otherwise the user picks a
            // folder, and cancelling ends the export without a message.
            if (!Directory.Exists(KnDataCenter.IndividualConfig.ImportPath))
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    tempPath = folderBrowserDialog.SelectedPath;
                }
                else
                {
                    return;
                }
            }

            // The output always has the same CSV file name inside the chosen folder, and the
            // dialog reports only success or failure.
            if (grid.ExportDataToExcle(tempPath, "行情数据.csv"))
            {
                KnMessageShow.ShowDialog("导出表格数据成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                KnMessageShow.ShowDialog("导出表格数据失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }           
        }

        public static IKNWindow CreateInstance(Form form, KeyValuePair<string, object>[] parameters)
        {
            // The form is only checked for null. The new instance does not use it.
            if (form == null) { throw new ArgumentNullException("form"); }
            KnMarketGrid instance = new KnMarketGrid();
            // Instances built here are always optional grids. Initialize has already read the
            // optional file into the list before the parameters are applied.
            instance.SetParam(KnAdapter.ADAPTEROPTIONAL);
            instance.Initialize();

            // Each parameter goes through SetParameter. An "Instruments" value replaces the list
            // read from the file.
            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    instance.SetParameter(p);
                }
            }

            //无效的合约列表，则需要打开合约选择窗
            if (instance.Parameters.ContainsKey("Instruments"))
            {
                // If no usable list was given, the file contents are discarded as well and the
                // user must choose instruments in the dialog. Example: parameters null leaves the
                // value null, so the list is cleared and the dialog opens.
                var instruments = instance.Parameters["Instruments"] as List<string>;
                if (instruments == null || instruments.Count == 0)
                {
                    instance.OptionalInstruments.Clear();
                    instance.ShowSelectInstrumentsDialog(true);
                }
                else
                {
                    instance.adapter.SendMessage(KnOperMessage.OPTIONALREFERDATA);
                }
            }

            // If the list is still empty, for example because the dialog was cancelled, the
            // instance is uninitialized and null is returned, so no window is built.
            if (instance.OptionalInstruments == null || instance.OptionalInstruments.Count == 0)
            {
                // Something wrong, terminate initializing.
                instance.UnInitialize();
                return null;
            }

            // A successful instance starts with NeedSaveCount raised by one.
            instance.NeedSaveCount++;
            return instance;
        }

        public void WindowModeInitialize()
        {
            // Window mode needs a non-empty instrument list, because the window shows only those
            // instruments.
            if (this.OptionalInstruments == null || this.OptionalInstruments.Count == 0)
            {
                throw new ArgumentNullException("在调用WindowModeInitialize前，必须确保合约有效");
            }
            this.btnTickMap.Visible = false;
            this.btnCandlistickMap.Visible = false;
            // From here on, double-click navigation, chart menu items and writes to the shared
            // optional file are turned off for this instance.
            this.isWindowModeInitialized = true;
            // The window gets its own copy of the skin's optional style, so style changes here do
            // not go through the shared skin object.
            SetStyle(KnDataCenter.KnFormSkin.optionalGridStyle.Copy());
            grid.HandleCmdKey = false;
            // The style paths are set to the optional files again, the management item is shown,
            // and the current list's data is requested from the adapter.
            this.gridStyleFilePath = Resources.optionalGridStyleFilePath;
            this.gridColumnsFilePath = Resources.optionalGridColumnsFilePath;
            this.MyContextMenuStrip.Renderer = renderer;
            this.menuItemInstrumentsManagement.Visible = true;
            this.menuItemInstrumentsManagement.Text = "合约管理";

            var instruments = Parameters["Instruments"];
            adapter.SendMessage(KnOperMessage.OPTIONALREFERDATA);
            if (WindowModeInitialized != null)
                WindowModeInitialized(this, EventArgs.Empty);
        }

        /// <summary>
        /// 结合Xml配置文件进行进行窗口模式初始化
        /// </summary>
        /// <param name="parameter"></param>
        public void SetParameter(KeyValuePair<string, object> parameter)
        {
            // Unknown keys are ignored.
            switch (parameter.Key)
            {
                case "Instruments":
                    if (parameter.Value != null)
                    {
                        this.OptionalInstruments.Clear();
                        // The value must be a sequence of strings. Any other type makes the
                        // as-cast give null and AddRange throw. Parameters keeps the original
                        // object, so it may be a different object from OptionalInstruments.
                        this.OptionalInstruments.AddRange(parameter.Value as IEnumerable<string>);
                        this.Parameters["Instruments"] = parameter.Value;
                        this.adapter.SetOptionalInstruments(this.OptionalInstruments);
                    }
                    break;
                case "AdapterType":
                    if (parameter.Value != null)
                    {
                        // Any non-null value sets the optional adapter type. The value itself is
                        // not read.
                        this.adapter.SetAdapterType(KnAdapter.ADAPTEROPTIONAL);
                    }
                    break;
                default:
                    break;
            }

        }

        private void menuItemInstrumentsManagement_Click(object sender, EventArgs e)
        {
            // The dialog follows the current mode: Parameters in window mode, and the list with
            // its file otherwise.
            ShowSelectInstrumentsDialog(this.isWindowModeInitialized);
        }

        private void ShowSelectInstrumentsDialog(bool windowModeInitialized)
        {
            BrowseInstrumentsDialog dialog = new BrowseInstrumentsDialog();
            dialog.SetStyle(KnDataCenter.KnFormSkin.instrumentManageStyle);
            var instruments = this.Parameters["Instruments"];
            // In window mode the preselection comes from Parameters["Instruments"], which must be
            // a List<string> or null. Otherwise it comes from the live list. Each entry is shown
            // as "ID name", and ToDictionary throws if an ID appears twice.
            if (windowModeInitialized)
            {
                dialog.dicSelectItems = instruments == null ? null : (instruments as List<string>).Select(x =>
                {
                    var instrument = new KNInstrumentField();
                    KnDataCenter.GetInstrumentInfo(x, ref instrument);
                    return new Tuple<string, string>(x, x + " " + instrument.szInstrumentName);
                }).ToDictionary(o => o.Item1, o => o.Item2);
            }
            else
            {
                dialog.dicSelectItems = this.OptionalInstruments.Select(x =>
                {
                    var instrument = new KNInstrumentField();
                    KnDataCenter.GetInstrumentInfo(x, ref instrument);
                    return new Tuple<string, string>(x, x + " " + instrument.szInstrumentName);
                }).ToDictionary(o => o.Item1, o => o.Item2);
            }

            // On OK, this adapter's optional set in the data center is cleared and the local list
            // is replaced by the dialog's choice. Window mode stores the choice in Parameters and
            // marks the layout changed, and otherwise the file is rewritten.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                KnDataCenter.ClearOptionalInstrument((Guid)this.adapter.GetAssignData(KnOperMessage.GETGUID));
                this.OptionalInstruments.Clear();
                this.OptionalInstruments.AddRange(dialog.SelectedInstrumentsId);
                if (windowModeInitialized)
                {
                    this.Parameters["Instruments"] = new List<string>(dialog.SelectedInstrumentsId);
                    this.NeedSaveCount++;
                }
                else
                {
                    WriteAllIntoTxt(this.OptionalInstruments);
                }
                if (grid != null)
                {
                    grid.ClearRowDatas();
                    grid.OnInvalidate();
                }
                // A blank record with only exchange and instrument IDs is pushed for each known
                // instrument. Every chosen row then appears at once, before real data arrives. The
                // local list was updated first, so these records pass the permission check.
                foreach (var id in this.OptionalInstruments)
                {
                    var instrument = new KNInstrumentField();
                    if (KnDataCenter.GetInstrumentInfo(id, ref instrument))
                    {
                        KNDtSrvMarketDataField data = new KNDtSrvMarketDataField();
                        data.szExchangeID = instrument.szExchangeID;
                        data.szInstrumentID = instrument.szInstrumentID;
                        this.adapter_OnReceiveMarketData(data);
                    }
                }
                // The adapter gets the new list only after the placeholder rows are in.
                adapter.SetOptionalInstruments(OptionalInstruments);
            }
            // Data for the current list is requested whether the dialog was confirmed or
            // cancelled.
            this.adapter.SendMessage(KnOperMessage.OPTIONALREFERDATA);

        }

        /// <summary>
        /// 在新窗口打开选中的合约
        /// </summary>
        private void OpenInNewWindow()
        {
            var adapterType = KnAdapters.GetAssignData(KnAdapter.ADAPTERTAB, KnOperMessage.GETLASTSELECTGRID).ToString() == "Market" ? KnAdapter.ADAPTERMARKETGRID : KnAdapter.ADAPTEROPTIONAL;
            string instrumentID = KnAdapters.GetAssignData(adapterType, KnOperMessage.GETSELECTEDROW).ToString();

            if (this.mapping.ContainsKey(instrumentID))
            {
                KnAdapters.GetAdapterFromPlugin(mapping[instrumentID]).SendMessage(KnOperMessage.SWITHTOTHISWINDOW);
            }
            else
            {
                KnIPlugin plugin = KnPlugins.GetNewPlugin("KNMultiView");
                if (plugin != null)
                {
                    plugin.Initialize();
                    Control child = plugin.GetControl() as Control;
                    child.Disposed += (s, ee) =>
                    {
                        mapping.Remove(instrumentID);
                        plugin.UnInitialize();
                    };
                    child.Show();
                    plugin.SetParam(this.SelectRowKey);
                }
                this.mapping.Add(instrumentID, plugin);
            }
        }

        /// <summary>
        /// Grid painting is enabled after the control's first paint. This uses the grid without a
        /// null check, so it relies on the Load handler having built the grid.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.grid.SetAllowPaint(true);
        }
    }
}
