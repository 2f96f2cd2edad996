/*
 * Shows order records in a custom grid hosted by a plugin user control, and buffers the order
 * pushes that arrive from the adapter until a background thread applies them. The
 * adapter_OnReceiveOrder and adapter_OnReceiveOrders handlers write the latest record per order
 * key into orderBuffer, or a removal key into deleteList, while holding a lock on orderBuffer.
 * OrderDetailThreadFunc wakes every 100 ms, copies and clears both collections, and passes them to
 * PushData. PushData turns the orders into DataRows in batches and marshals the grid updates onto
 * the UI thread. SetParam sets the adapter type, the grid style and the column file path, which
 * Load and IniGrid then read. The adapter type decides whether the cancel buttons go on the parent
 * tab control or are drawn on the right-hand panel, and whether finished statuses are filtered
 * out.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using DorriVik;
using DorriVik.BravaTor;
using KNPlugin;
using ElteRio;
using ElteRio.TradeAdapter;
using TorriBex.KnUserGrid;
using TorriBex.KnTabUserControl;
using TorriBex.KnDialog;
using TorriBex.KnMessageBox;
using ElteRio.TradeApi;
using IxveZa;

namespace KNOrderDetail
{
    using IxveZa = global::IxveZa.IxveZa;
    public partial class KnOrderDetail : UserControl, KnIPlugin
    {
        #region 私有成员

        /// <summary>
        /// Source of the order callbacks and style messages. Its type, set in SetParam, switches
        /// between two layouts, two style sets and two column files.
        /// </summary>
        private KnOrderDetailAdapter adapter = new KnOrderDetailAdapter();

        /// <summary>表格以及表格列数据表格式（只用于取出列名和类型）</summary>
        private DataTable structTable = new DataTable();

        /// <summary>
        /// Created by IniGrid during the first Load and null until then.
        /// adapter_OnSetDelegateGridStyle skips its grid updates while this is still null.
        /// </summary>
        private KnUserGrid grid;

        /// <summary>委托风格信息（工具/行情/表格/右侧按钮）</summary>
        private KnTradeDelegeteStyle delegateStyle = new KnTradeDelegeteStyle();

        /// <summary>表格风格信息（表格）</summary>
        private KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// Column styles keyed by column name. They are loaded from or saved to columnsFilePath,
        /// and replaced from the grid after each column change.
        /// </summary>
        private Dictionary<string, KnGridColumnStyle> gridColumnStyles;
        /// <summary>
        /// Right-panel buttons keyed by name. The count at insertion time sets each new button's
        /// vertical position.
        /// </summary>
        private Dictionary<string, KnFuncButton> funcButtons = new Dictionary<string, KnFuncButton>();
        /// <summary>
        /// Order statuses whose orders are removed from the grid instead of shown. Only the keys
        /// are consulted; the display-string values are not read anywhere here.
        /// </summary>
        private Dictionary<KNTOrderStatus, string> LimitTradeStatusList = new Dictionary<KNTOrderStatus, string> { };

        /// <summary>
        /// Set when the pointer comes within the top 10 pixels of pnlGrid, and cleared only when it
        /// leaves the panel.
        /// </summary>
        private bool isMouseInEdge;
        /// <summary>
        /// True between a left press that started on the top edge and the release. While true,
        /// mouse moves are sent on as resize requests.
        /// </summary>
        private bool isMouseDown;

        //用于自定义右键菜单
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        //列样式文件
        private string columnsFilePath = string.Empty;

        //保存所有列标题
        private List<string> ColumnList = new List<string>();

        #region 数据缓冲（用于推送数据）
        /// <summary>
        /// Drain thread that runs OrderDetailThreadFunc in an endless loop. It is marked as a
        /// background thread so it does not keep the process alive.
        /// </summary>
        private Thread orderBufferThread;

        //暂存委托数据的字典
        private Dictionary<string, KNTOrderField> orderBuffer = new Dictionary<string, KNTOrderField>();

        private Dictionary<string, KNTOrderField> deleterBuffer = new Dictionary<string, KNTOrderField>();

        //暂存待删除的委托数据
        private List<string> deleteList = new List<string>();

        //单词推送最大数据
        private int maxDealCountSingle = 500;

        #endregion

        #endregion

        #region 插件方法

        public KnOrderDetail()
        {
            InitializeComponent();

            // These 15 names match the columns CreateDefaultColumn builds and the fields
            // StructToDataRow fills. CheckColumn rejects a saved column file unless it holds
            // exactly these keys.
            ColumnList = new List<string> { "instrumentID", "direction", "offsetFlag", "orderStatus", "limitPrice", "volumeTotalOriginal", "volumeTraded", "volumeTotal", "frozenCommission", "frozenMargin", "orderStatusMsg", "hedgeFlag", "insertTime", "orderIndex", "operatorID" };
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this method expects a single call. It fills
        /// the status filter, hooks up the adapter callbacks and starts the drain thread.
        /// </summary>
        public void Initialize()
        {

            LimitTradeStatusList.Add(KNTOrderStatus.AllTraded, KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.AllTraded));
            LimitTradeStatusList.Add(KNTOrderStatus.Canceled, KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Canceled));
            LimitTradeStatusList.Add(KNTOrderStatus.Error, KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Error));
            LimitTradeStatusList[KNTOrderStatus.Canceled] = KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Canceled);
            LimitTradeStatusList.Add(KNTOrderStatus.Touched, KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Touched));

            LimitTradeStatusList.Add(KNTOrderStatus.Unknown, KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Unknown));

            // The adapter is registered with KnAdapters before its events are subscribed and
            // before the thread starts.
            KnAdapters.RegisterAdapter(adapter);

            adapter.OnReceiveOrder += new KnOrderDetailAdapter.ReceiveOrder(adapter_OnReceiveOrder);

            adapter.OnReceiveOrders += new KnOrderDetailAdapter.ReceiveOrders(adapter_OnReceiveOrders);
            adapter.OnReceiveOrderInsert += new KnOrderDetailAdapter.ReceiveOrderInsert(adapter_OnReceiveOrderInsert);
            adapter.OnSetDelegateGridStyle += new KnOrderDetailAdapter.SetDelegateGridStyle(adapter_OnSetDelegateGridStyle);
            adapter.OnFinishSendCacheData += new KnOrderDetailAdapter.FinishSendCacheData(adapter_OnFinishSendCacheData);
            adapter.OnStartSendCacheData += new KnOrderDetailAdapter.StartSendCacheData(adapter_OnStartSendCacheData);

            // The thread starts before any grid exists. It only reaches the grid once the buffer
            // or the delete list holds something.
            StartOrderDetailThread();
        }

        /// <summary>
        /// param[0] must be a KnAdapter value; another type makes the cast throw. An empty array
        /// returns at once and keeps the earlier settings.
        /// </summary>
        public void SetParam(params object[] param)
        {
            if (param.Count() == 0) return;
            adapter.SetAdapterType((KnAdapter)param[0]);

            //设置对于适配器的样式
            gridStyle = adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL ? delegateStyle.delegateGridStyle : delegateStyle.positionDelegateGridStyle;
            // Each adapter type reads and writes its own column file, so the two views keep
            // separate column layouts.
            columnsFilePath = adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL ? Properties.Resources.DelegateGridColumnsFilePath : Properties.Resources.PositionDelegateGridColumnsFilePath;
        }

        public void UnInitialize()
        {
            // Only the adapter is disposed here.
            adapter.Dispose();
        }

        /// <summary>
        /// 返回插件ID
        /// </summary>
        /// <returns>插件ID</returns>
        public string GetPluginID()
        {
            return Properties.Resources.pluginId;
        }

        /// <summary>
        /// 返回自定义UserControl
        /// </summary>
        /// <returns>用户控件</returns>
        public object GetControl()
        {
            return this;
        }

        /// <summary>
        /// 返回插件类型
        /// </summary>
        /// <returns>插件类型</returns>
        public KNPlugin.KnPluginType GetPluginType()
        {
            return KnPluginType.KnOrderDetail;
        }

        /// <summary>
        /// Applies the panel colors, places the cancel buttons according to the adapter type,
        /// builds the grid once, starts the adapter and attaches the menu and panel handlers.
        /// </summary>
        private void KnTradeDelegate_Load(object sender, EventArgs e)
        {
            //设置样式
            this.BackColor = delegateStyle.GridPanelBackColor;
            pnlRight.BackColor = delegateStyle.GridPanelBackColor;
            // Three pixels wider than the configured button panel width, which leaves a margin
            // next to the buttons.
            pnlRight.Width = delegateStyle.ButtonPanelWidth + 3;

            #region 自定义标签操作注册

            // In order-detail mode the cancel buttons are added to the parent tab control and the
            // status filter is emptied, so finished orders stay visible. In the other mode the
            // buttons are drawn on the right panel and finished statuses are still removed.
            if (adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL)
            {
                // Requires this control to sit exactly three parents below a KnTabUserControl. Any
                // other nesting makes this cast throw.
                KnTabUserControl tabControl = (KnTabUserControl)Parent.Parent.Parent;
                tabControl.OnFuncControlCheckChange += new KnTabUserControl.FuncControlCheckChange(tabControl_OnFuncControlCheckChange);
                tabControl.OnFuncControlClick += new KnTabUserControl.FuncControlClick(tabControl_OnFuncControlClick);

                // The names "AllCancel" and "Cancel" must match the cases in
                // tabControl_OnFuncControlClick.
                FuncControl funcButton = tabControl.NewFuncControl("AllCancel", "全撤", ControlType.Button, this, false);
                tabControl.AddFuncControl(funcButton);

                funcButton = tabControl.NewFuncControl("Cancel", "撤单", ControlType.Button, this, false);
                tabControl.AddFuncControl(funcButton);

                //设置右边panel看不到
                pnlRight.Visible = false;
                //设置显示的 假死等委托状态 清空
                LimitTradeStatusList.Clear();

            }
            else
            {
                // These names must match the checks in pnlButton_MouseDown. The first button added
                // takes slot 0 and the second takes slot 1.
                this.AddFuncButton("AllCancel", "全撤", false);
                this.AddFuncButton("Cancel", "撤单", false);

                //开启右边panel
                pnlRight.Visible = true;
                pnlRight.BackColor = delegateStyle.GridPanelBackColor;
                pnlButton.BackColor = delegateStyle.ButtonPanelBackColor;

            }

            #endregion

            // The grid and its columns are built only on the first Load.
            if (grid == null)
            {
                IniGrid();
            }

            #region Adapter相关

                // The adapter is started only after the grid exists.
                adapter.Start();

            #endregion

            #region 事件
            btnSetGridStyle.Click += new EventHandler(btnSetGridStyle_Click);
            btnSetColumnsStyle.Click += new EventHandler(btnSetColumnsStyle_Click);
            btnExportData.Click += new EventHandler(btnExportData_Click);

            pnlButton.Paint += new PaintEventHandler(pnlButton_Paint);
            pnlButton.MouseMove += new MouseEventHandler(pnlButton_MouseMove);
            pnlButton.MouseLeave += new EventHandler(pnlButton_MouseLeave);

            btnShowAllData.Click += new EventHandler(btnShowAllData_Click);
            btnCancle.Click += new EventHandler(btnCancle_Click);
            btnAllCancle.Click += new EventHandler(btnAllCancle_Click);

            // These four pnlGrid handlers let the user drag the panel's top edge. The drag is
            // passed to the main form as a height change.
            pnlGrid.MouseUp += new MouseEventHandler(pnlGrid_MouseUp);
            pnlGrid.MouseDown += new MouseEventHandler(pnlGrid_MouseDown);
            pnlGrid.MouseLeave += new EventHandler(pnlGrid_MouseLeave);
            pnlGrid.MouseMove += new MouseEventHandler(pnlGrid_MouseMove);
            #endregion

            // Replaces the designer's 12-pixel font with the shared menu font.
            menuStrip.Font = KnFontHelper.MenuDefaultFont;
        }

        /// <summary>
        /// 启动委托数据缓冲推送线程
        /// </summary>
        private void StartOrderDetailThread()
        {
            orderBufferThread = new Thread(OrderDetailThreadFunc);
            orderBufferThread.IsBackground = true;
            orderBufferThread.Start();
        }

        /// <summary>
        /// 缓存数据用于推送
        /// </summary>
        /// <param name="datas"></param>
        private void adapter_OnReceiveOrders(List<KNTOrderField> datas)
        {
            // This lock on orderBuffer guards both orderBuffer and deleteList, and
            // OrderDetailThreadFunc takes the same lock when it drains them.
            lock (orderBuffer)
            {
                foreach (var item in datas)
                {
                    string key = KnDataCenter.GetOrderFieldKey(item);
                    // An order in a filtered status drops any pending update for its key and
                    // queues the key for removal from the grid.
                    if (LimitTradeStatusList.ContainsKey(item.orderStatus))
                    {
                        if (orderBuffer.ContainsKey(key))
                            orderBuffer.Remove(key);
                        deleteList.Add(key);
                        continue;
                    }
                    // The latest record per key wins. For example, two updates for the same key
                    // within one 100 ms window reach the grid as one row holding the second
                    // update.
                    if (orderBuffer.ContainsKey(key))
                    {
                        orderBuffer[key] = item;
                        continue;
                    }
                    orderBuffer.Add(key, item);
                }
            }
        }

        /// <summary>
        /// 推送缓存数据
        /// </summary>
        /// <param name="orders"></param>
        /// <param name="tempList"></param>
        private void PushData(List<KNTOrderField> orders, List<string> tempList)
        {
            // Orders are sent to the grid in batches of at most maxDealCountSingle. With 1,200
            // orders and a limit of 500 the batches are 500, 500 and 200. The same removal list
            // goes with every batch. An empty order list with pending removals still takes the
            // first branch.
            if (orders.Count < this.maxDealCountSingle)
            {
                PushDataToGrid(StructToDataRow(orders), tempList);
            }
            else
            {
                List<KNTOrderField> tempOrders = new List<KNTOrderField>();
                foreach (KNTOrderField order in orders)
                {
                    tempOrders.Add(order);
                    if (tempOrders.Count >= maxDealCountSingle)
                    {
                        PushDataToGrid(StructToDataRow(tempOrders), tempList);
                        tempOrders.Clear();
                    }
                }
                // When the count is an exact multiple of the batch size, the loop has already
                // pushed everything. For example, 1,000 orders are sent inside the loop as 500 and
                // 500.
                if (tempOrders.Count == 0) return;
                PushDataToGrid(StructToDataRow(tempOrders), tempList);

            }
        }

        /// <summary>
        /// 推送数据到表格
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="type"></param>
        private void PushDataToGrid(Dictionary<string, DataRow> datas, List<string> tempList, GridPushDataType type = GridPushDataType.AddData)
        {
            // Returns only when there is nothing to add and nothing to remove. A call with
            // removals but no rows still goes to the grid.
            if (datas.Count == 0 && tempList.Count == 0) return;
            // Invoke blocks the drain thread until the UI thread has finished. Removals are
            // applied before additions, so a key present in both lists ends up shown with its new
            // row.
            if (grid.InvokeRequired)
            {
                grid.Invoke(new Action(delegate ()
                {
                    grid.RemoveRows(tempList);
                    grid.PushData(datas, type);
                    grid.RefreshBitmap();
                }));

            }
            else
            {
                grid.RemoveRows(tempList);
                grid.PushData(datas);
                grid.RefreshBitmap();

            }
        }
        private void DeleteData(List<string> tempList)
        {
            if (tempList.Count == 0) return;
            if (grid.InvokeRequired)
            {
                grid.Invoke(new Action(delegate ()
                {
                    grid.RemoveRows(tempList);

                }));

            }
            else
            {
                grid.RemoveRows(tempList);
            }
        }
        //结构体转成dataRow然后用于推送
        private Dictionary<string, DataRow> StructToDataRow(List<KNTOrderField> datas)
        {
            // structTable is shared scratch space. Each call clears it and adds one row per kept
            // order, so returned rows belong to the table only until the next call.
            Dictionary<string, DataRow> dict_DataRow = new Dictionary<string, DataRow>();
            string priceformat = string.Empty;
            string dataRowkey = string.Empty;

            structTable.Rows.Clear();
            KNInstrumentField instrumentField = new KNInstrumentField();
            foreach (KNTOrderField orderField in datas)
            {
                // Orders in a filtered status never become rows here, even if they reached the
                // list.
                if (LimitTradeStatusList.ContainsKey(orderField.orderStatus)) continue;

                KnDataCenter.GetInstrumentInfo(orderField.instrumentID, ref instrumentField);
                // The display format for the limit price is derived from the instrument's price
                // tick.
                priceformat = KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick);

                #region 赋值调用

                #region 赋值

                // Adds a row whose first column is empty, then overwrites every column by name.
                // Each name must exist in structTable, which IniGridColumns takes from the grid; a
                // missing name makes the indexer throw.
                structTable.Rows.Add("");

                DataRow data = structTable.Rows[structTable.Rows.Count - 1];
                data["instrumentID"] = orderField.instrumentID;
                data["direction"] = KnEnumReflection.ReflectionDirection(orderField.direction);
                data["offsetFlag"] = KnEnumReflection.ReflectionOffset(orderField.offsetFlag);
                data["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(orderField.hedgeFlag);
                // Orders priced as AnyPrice show the text 市价 instead of a formatted limit price.
                data["limitPrice"] = orderField.orderPriceType == KNTRspOrderPriceType.AnyPrice ? "市价" : orderField.limitPrice.ToString(priceformat);
                data["volumeTotalOriginal"] = orderField.volumeTotalOriginal;
                data["volumeTraded"] = orderField.volumeTraded;
                data["volumeTotal"] = orderField.volumeTotal;
                data["orderStatus"] = KnEnumReflection.ReflectionOrderStatus(orderField.orderStatus);
                // Frozen commission and margin are shown with two decimals; for example, 12.5
                // becomes "12.50".
                data["frozenCommission"] = orderField.frozenCommission.ToString("0.00");
                data["frozenMargin"] = orderField.frozenMargin.ToString("0.00");
                data["insertTime"] = orderField.insertTime;
                data["orderStatusMsg"] = orderField.orderStatusMsg;
                data["orderIndex"] = orderField.orderIndex;
                data["operatorID"] = orderField.operatorID;
                #endregion

                dataRowkey = KnDataCenter.GetOrderFieldKey(orderField);

                // Dictionary.Add would throw on a repeated key. The keys are unique here because
                // the orders came from orderBuffer, which is keyed the same way.
                dict_DataRow.Add(dataRowkey, data);
                #endregion
            }

            return dict_DataRow;
        }

        /// <summary>
        /// OnReceiveOrder接收到一笔接数据放入缓冲字典中
        /// </summary>
        /// <param name="order"></param>
        private void adapter_OnReceiveOrder(KNTOrderField order)
        {
            // Applies the same buffering rules as adapter_OnReceiveOrders to a single order.
            lock (orderBuffer)
            {
                string key = KnDataCenter.GetOrderFieldKey(order);
                if (LimitTradeStatusList.ContainsKey(order.orderStatus))
                {
                    if (orderBuffer.ContainsKey(key))
                        orderBuffer.Remove(key);
                    deleteList.Add(key);
                    return;
                }
                if (orderBuffer.ContainsKey(key))
                {
                    orderBuffer[key] = order;
                    return;
                }
                orderBuffer.Add(key, order);
            }
        }

        private DataRow StructToDataRow(KNTOrderField data)
        {
            KNInstrumentField instrumentField = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(data.instrumentID, ref instrumentField);
            string priceformat = KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick);

            structTable.Rows.Clear();
            #region 赋值调用
            #region 赋值

            structTable.Rows.Add("");
            DataRow dataRow = structTable.Rows[0];
            dataRow["instrumentID"] = data.instrumentID;
            dataRow["direction"] = KnEnumReflection.ReflectionDirection(data.direction);
            dataRow["offsetFlag"] = KnEnumReflection.ReflectionOffset(data.offsetFlag);
            dataRow["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag);
            dataRow["limitPrice"] = data.orderPriceType == KNTRspOrderPriceType.AnyPrice ? "市价" : data.limitPrice.ToString(priceformat);
            dataRow["volumeTotalOriginal"] = data.volumeTotalOriginal;
            dataRow["volumeTraded"] = data.volumeTraded;
            dataRow["volumeTotal"] = data.volumeTotal;
            dataRow["orderStatus"] = KnEnumReflection.ReflectionOrderStatus(data.orderStatus);
            dataRow["frozenCommission"] = data.frozenCommission.ToString("0.00");
            dataRow["frozenMargin"] = data.frozenMargin.ToString("0.00");
            dataRow["insertTime"] = data.insertTime;
            dataRow["orderStatusMsg"] = data.orderStatusMsg;
            dataRow["orderIndex"] = data.orderIndex;
            dataRow["operatorID"] = data.operatorID;
            #endregion
            #endregion

            return dataRow;
        }

        private void adapter_OnReceiveOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo)
        {
        }

        /// <summary>
        /// 接收委托风格信息并更新样式
        /// </summary>
        /// <param name="sendDelegateStyle"></param>
        private void adapter_OnSetDelegateGridStyle(KnTradeDelegeteStyle sendDelegateStyle)
        {
            // Replaces the whole style object and picks the grid style for the current adapter
            // type. It then recolors the panels, resizes the right panel, updates the menu
            // renderer and redraws the buttons.
            delegateStyle = sendDelegateStyle;
            gridStyle = adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL ? delegateStyle.delegateGridStyle : delegateStyle.positionDelegateGridStyle;

            this.BackColor = delegateStyle.GridPanelBackColor;
            pnlRight.Width = delegateStyle.ButtonPanelWidth + 3;
            pnlRight.BackColor = delegateStyle.GridPanelBackColor;
            pnlButton.BackColor = delegateStyle.ButtonPanelBackColor;

            if (adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL)
                renderer.SetToolStripType(delegateStyle.delegateGridStyle.toolStripStyle);
            else
                renderer.SetToolStripType(delegateStyle.positionDelegateGridStyle.toolStripStyle);

            // Does nothing when no right-panel buttons exist, as in order-detail mode.
            DrawFuncPanel();

            // Styles can be applied before Load; in that case only gridStyle is kept, and IniGrid
            // uses it later.
            if (grid == null) return;
            grid.SetGridUserStyle(gridStyle);
            grid.SetGridStyle(gridStyle);
        }

        /// <summary>
        /// 开始接收缓存数据
        /// </summary>
        private void adapter_OnStartSendCacheData()
        {
            // Called at the start of a cache replay. It marks the grid as not finished and clears
            // isFirstPushData until adapter_OnFinishSendCacheData sets both back to true.
            if (this.InvokeRequired)
            {
                grid.Invoke(new Action(delegate ()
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
        /// 缓存数据接收完成
        /// </summary>
        private void adapter_OnFinishSendCacheData()
        {
            // Ends the replay window opened by adapter_OnStartSendCacheData.
            if (this.InvokeRequired)
            {
                grid.Invoke(new Action(delegate ()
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

        #endregion

        #region 列设置操作

        /// <summary>
        /// 初始化表格列
        /// </summary>
        public void IniGridColumns()
        {
            // Columns are set up only on an empty grid. A valid saved file is applied as it is;
            // otherwise defaults are built and written back. Afterward widths and sort order are
            // refreshed, and structTable is replaced with the grid's column layout.
            if (grid.GetColumnCount() != 0) return;

            #region 获取列样式配置并表格添加列
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(columnsFilePath);
            // CheckColumn treats a null load result as invalid, which sends it to the default
            // branch.
            if (CheckColumn(gridColumnStyles))
            {
                grid.InitilazeColumns(gridColumnStyles);
            }
            else
            {

                // CreateDefaultColumn adds each column to the grid directly through
                // DealUserGridColumn, so this branch does not call InitilazeColumns.
                CreateDefaultColumn();
                KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, columnsFilePath);
            }

            #endregion

            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            // StructToDataRow fills rows of this table by column name, so it must match the grid's
            // columns.
            structTable = grid.GetColumnsTable();
        }

        /// <summary>
        /// Passes only when the style set holds exactly as many entries as ColumnList and every
        /// listed name is present. A file with 14 columns, or with 15 where one is renamed, fails
        /// and is replaced by the defaults.
        /// </summary>
        private bool CheckColumn(Dictionary<string, KnGridColumnStyle> gridColumns)
        {
            if (gridColumns == null) return false;
            if (gridColumnStyles.Count != ColumnList.Count) return false;
            foreach (string columnname in ColumnList)
            {
                if (!gridColumnStyles.ContainsKey(columnname))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 生成默认列样式
        /// </summary>
        private void CreateDefaultColumn()
        {
            // Starts from an empty dictionary, so anything loaded from the file is discarded.
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            // Takes the row font from positionDelegateGridStyle whatever the adapter type.
            Font viewNameFont = delegateStyle.positionDelegateGridStyle.RowUseFont;

            #region 合约代码
            KnUserGridColumn gridCcolumn = new KnUserGridColumn();
            KnGridColumnStyle columnStyle = new KnGridColumnStyle();
            // The arguments are the column name, caption, index, x offset, width, font, whether a
            // footer is drawn, and the footer type. The x offsets do not follow index order; for
            // example, orderStatus is index 3 at x 570 and hedgeFlag is index 11 at x 180.
            DealUserGridColumn(gridCcolumn, columnStyle, "instrumentID", "合约代码", 0, 0, 80, viewNameFont, true, FooterType.Number);
            #endregion

            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "direction", "买卖", 1, 80, 50, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "offsetFlag", "开平", 2, 130, 50, viewNameFont, false, FooterType.Number);

            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "orderStatus", "委托状态", 3, 570, 70, viewNameFont, false, FooterType.Number);

            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "limitPrice", "委托价", 4, 230, 66, viewNameFont, false, FooterType.Number);
            // The volume and frozen-amount columns draw summed footers. The frozen amounts use the
            // "0.00" footer format and the rest keep the default "0".
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volumeTotalOriginal", "委托手数", 5, 330, 70, viewNameFont, true, FooterType.Sum);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volumeTraded", "成交手数", 6, 410, 73, viewNameFont, true, FooterType.Sum);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volumeTotal", "剩余手数", 7, 490, 72, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "frozenCommission", "冻结手续费", 8, 650, 87, viewNameFont, true, FooterType.Sum, "0.00");
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "frozenMargin", "冻结保证金", 9, 750, 83, viewNameFont, true, FooterType.Sum, "0.00");
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "orderStatusMsg", "状态信息", 10, 950, 100, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "hedgeFlag", "投保", 11, 180, 46, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "insertTime", "委托时间", 12, 850, 82, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "orderIndex", "报单编号", 13, 1050, 100, viewNameFont, false, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "operatorID", "操作员", 14, 1150, 80, viewNameFont, false, FooterType.Number);
        }

        /// <summary>
        /// 生成表格列并添加到表格和列样式中
        /// </summary>
        private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string columnName, string caption, int columnIndex, int X, int width, Font columnFont, bool isDrawFooter = false, FooterType footerType = FooterType.Number, string footerFormat = "0")
        {
            // Every column starts as a visible, left-aligned string column with a minimum width of
            // 40, colored from positionDelegateGridStyle. The checks below then change individual
            // fields by column name.
            KnGridColumnField columnField = new KnGridColumnField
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
                backColor = delegateStyle.positionDelegateGridStyle.GridBackColor,
                foreColor = delegateStyle.positionDelegateGridStyle.GridForeColor,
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

            // In order-detail mode the grid's scroll bar styles are set again on each column add.
            if (adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL)
            {
                grid.SetScrollBarStyle(true, delegateStyle.delegateGridStyle.GridHScrollBarStyle);
                grid.SetScrollBarStyle(false, delegateStyle.delegateGridStyle.GridVScrollBarStyle);
            }

            // Only these three columns let the user set color and alignment. They are also the
            // columns grid_OnCustomColumnDrawCell colors.
            if (columnName == "direction" || columnName == "offsetFlag" || columnName == "orderStatus")
            {
                columnField.isAllowSetColor = true;
                columnField.isAllowSetAlignment = true;
            }

            // Numeric columns and the order index are right-aligned, in both the cells and the
            // header.
            if (columnName == "limitPrice" || columnName == "volumeTotalOriginal" || columnName == "volumeTraded" || columnName == "volumeTotal" || columnName == "frozenCommission" || columnName == "frozenMargin" || columnName == "orderIndex")
            {
                columnField.columnAlignment = GridColumnAlignment.Right;
                columnField.headerAlignment = GridColumnAlignment.Right;
            }

            // The same field description initializes both the grid column and its saved style.
            knGridColumn.IniUserGridColumn(columnField);
            columnStyle.IniUserGridColumn(columnField);
            grid.AddColumn(knGridColumn);
            // The style is stored under its Name, and gridColumnStyles is what IniGridColumns
            // saves.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
            return columnField;
        }

        /// <summary>
        /// 初始化表格
        /// </summary>
        private void IniGrid()
        {
            // The grid object must be assigned before IniGridColumns runs, because that method and
            // DealUserGridColumn both use it.
            grid = new KnUserGrid();
            // The grid is named after the adapter type.
            grid.Name = adapter.GetAdapterType().ToString();
            grid.SetGridUserStyle(gridStyle);

            #region 初始化列
            IniGridColumns();
            // Footers are reset after the columns exist, because the footer settings come from the
            // columns.
            grid.ResetFooters();
            #endregion

            grid.SetHScrollBar();
            grid.SetHScrollBarVisible(true);
            grid.SetScrollBarStyle(true, gridStyle.GridHScrollBarStyle);
            grid.SetScrollBarStyle(false, gridStyle.GridVScrollBarStyle);
            grid.SetToolStripStyle(gridStyle.toolStripStyle);

            #region 事件
            grid.OnCustomColumnDrawCell += new KnUserGrid.CustomColumnDrawCell(grid_OnCustomColumnDrawCell);
            grid.GridDoubleMouseClickEvent += new KnUserGrid.GridDoubleMouseClick(grid_GridDoubleMouseClickEvent);
            grid.GridMouseClickEvent += new KnUserGrid.GridMouseClick(grid_GridMouseClickEvent);
            grid.OnChangeGridColumns += new KnUserGrid.ChangeGridColumns(grid_OnChangeGridColumns);
            #endregion

            //初始化表格
            pnlMain.Controls.Add(grid);
            grid.BringToFront();
            // The grid fills pnlMain, which is anchored inside pnlGrid.
            grid.Dock = DockStyle.Fill;
        }

        private void grid_OnChangeGridColumns()
        {
            // Every column change in the grid is written straight to the column file.
            gridColumnStyles = grid.GetGridColumnsStyle();
            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, columnsFilePath);
        }

        private void grid_GridDoubleMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey)
        {
            // Double-click cancels the selected order only when the lDoubleClickCancel setting is
            // on.
            if (KnDataCenter.sysConfig.lDoubleClickCancel)
                ExCancel();
        }

        private void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            // Any button other than the left one opens the context menu with the custom renderer.
            if (e.Button != MouseButtons.Left)
            {
                menuStrip.Renderer = renderer;
                menuStrip.Show(PointToScreen(e.Location));
            }
        }

        private void grid_OnCustomColumnDrawCell(ref KnUserCell rowColumn, Color defaultColor)
        {
            // The color is reset to the default first, so columns not listed below keep it.
            rowColumn.TextColor = defaultColor;
            switch (rowColumn.ColumnName)
            {
                case "direction":
                    // Compares the cell's display text with the Buy display string. Buy is red and
                    // left-aligned; anything else is green and right-aligned.
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? Color.Red : Color.Green;
                    rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
                    break;
                case "offsetFlag":
                    // Open is red; every other offset is green.
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionOffset(KNTOffset.Open) ? Color.Red : Color.Green;
                    break;
                case "orderStatus":
                    rowColumn.TextColor = GetOrderStatusColor(rowColumn.Text);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 获取订单状态颜色
        /// </summary>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        private Color GetOrderStatusColor(string orderStatus)
        {
            // Matches the displayed text against each status's display string, and the first match
            // wins. AllTraded is green, Canceled purple, PartTradedNotQueueing blue, NotTouched
            // and Touched use RGB 64,64,0, and Error and any other text red.
            if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.AllTraded))
                return Color.Green;
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Canceled))
                return Color.Purple;
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.PartTradedNotQueueing))
                return Color.Blue;
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.NotTouched))
                return Color.FromArgb(64, 64, 0);
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Touched))
                return Color.FromArgb(64, 64, 0);
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Canceled))
                return Color.FromArgb(64, 64, 0);
            else if (orderStatus == KnEnumReflection.ReflectionOrderStatus(KNTOrderStatus.Error))
                return Color.Red;
            else
                return Color.Red;
        }
        #endregion

        #region 右侧按钮操作

        /// <summary>
        /// 添加右侧的功能按钮
        /// </summary>
        /// <param name="name"></param>
        /// <param name="text"></param>
        /// <param name="isHorizon"></param>
        private void AddFuncButton(string name, string text, bool isHorizon)
        {
            // An existing name only gets new text and orientation; its rectangle keeps its slot.
            if (funcButtons.ContainsKey(name))
            {
                funcButtons[name].ButtonText = text;
                funcButtons[name].IsHorizon = isHorizon;
                return;
            }
            KnFuncButton button = new KnFuncButton();
            button.ButtonName = name;
            button.ButtonText = text;
            button.IsHorizon = isHorizon;
            // Slots stack downward. y = 2·margin + (height + 2·margin)·count, so with margin 4 and
            // height 60 the first button sits at y 8 and the second at y 76.
            button.ButtonRectangle = new Rectangle(delegateStyle.ButtonMargin, delegateStyle.ButtonMargin * 2 + (delegateStyle.ButtonHeight + delegateStyle.ButtonMargin * 2) * funcButtons.Count, delegateStyle.ButtonWidth, delegateStyle.ButtonHeight);
            funcButtons.Add(button.ButtonName, button);
        }

        //右侧按钮绘制事件
        private void pnlButton_Paint(object sender, PaintEventArgs e)
        {
            // Every paint redraws all buttons.
            DrawFuncPanel();
        }

        private void DrawFuncPanel()
        {
            if (funcButtons.Count == 0) return;
            // Draws through a Graphics object taken from the panel rather than the paint
            // arguments, over a snapshot of the buttons.
            Graphics g = pnlButton.CreateGraphics();
            foreach (var button in funcButtons.ToArray())
            {
                InvokeDrawButton(g, button.Value);
            }
        }

        /// <summary>
        /// Redraws only the buttons whose hover state changed, then shows a hand cursor if any
        /// button is hovered.
        /// </summary>
        private void pnlButton_MouseMove(object sender, MouseEventArgs e)
        {
            Graphics g = pnlButton.CreateGraphics();
            bool isMouseIn = false;
            foreach (var button in funcButtons.ToArray())
            {
                isMouseIn = button.Value.ButtonRectangle.Contains(e.Location);
                if (button.Value.IsMouseIn == isMouseIn)
                    continue;
                button.Value.IsMouseIn = isMouseIn;
                InvokeDrawButton(g, button.Value);
            }
            if (funcButtons.ToArray().Where(a => a.Value.IsMouseIn).Count() == 0)
                this.Cursor = Cursors.Default;
            else
                this.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Clears the hover state and redraws each button that was highlighted.
        /// </summary>
        private void pnlButton_MouseLeave(object sender, EventArgs e)
        {
            foreach (var button in funcButtons.ToArray())
            {
                if (!button.Value.IsMouseIn)
                    continue;
                button.Value.IsMouseIn = false;
                InvokeDrawButton(pnlButton.CreateGraphics(), button.Value);
            }
        }

        private void InvokeDrawButton(Graphics g, KnFuncButton button)
        {
            // Drawing is marshaled to the UI thread when this is called from another thread.
            if (this.InvokeRequired)
                this.Invoke(new Action(delegate ()
                {
                    DrawButton(g, button);
                }));
            else
                DrawButton(g, button);
        }

        private void DrawButton(Graphics g, KnFuncButton button)
        {
            // Fills a rounded rectangle with corner size 2, in the selected or normal color
            // depending on hover.
            g.FillPolygon(new SolidBrush(button.IsMouseIn ? delegateStyle.ButtonSelectBackColor : delegateStyle.ButtonBackColor), KNDrawLibrary.GetRoundedRectangle(button.ButtonRectangle, 2));
            SizeF textSize = KnFontHelper.CalculateTextSize(g, button.ButtonText, delegateStyle.ButtonTextFont);
            Brush brush = new SolidBrush(button.IsMouseIn ? delegateStyle.ButtonSelectForeColor : delegateStyle.ButtonForeColor);
            float y = 6;
            // Draws the text vertically, one character per line. Each character is centered across
            // ButtonWidth and starts 6 pixels below the top. For "全撤" the first character sits at
            // Y+6 and the second at Y+6+h, where h is the second character's measured height.
            for (int i = 0; i < button.ButtonText.Length; i++)
            {
                textSize = KnFontHelper.CalculateTextSize(g, button.ButtonText[i].ToString(), delegateStyle.ButtonTextFont);
                g.DrawString(button.ButtonText[i].ToString(), delegateStyle.ButtonTextFont, brush, button.ButtonRectangle.X + (delegateStyle.ButtonWidth - textSize.Width) / 2, button.ButtonRectangle.Y + y + i * textSize.Height);
            }
        }

        /// <summary>
        /// 自定义标签菜单功能按钮
        /// </summary>
        /// <param name="senderName">名称</param>
        /// <param name="sender">触发控件</param>
        private void tabControl_OnFuncControlClick(string senderName, object sender)
        {
            // Receives clicks from the buttons added to the tab control in order-detail mode.
            // Unknown names are ignored.
            switch (senderName)
            {
                case "AllCancel":
                    ExAllCancel();
                    break;
                case "Cancel":
                    ExCancel();
                    break;
                default:
                    break;
            }
        }

        private void tabControl_OnFuncControlCheckChange(string senderName, object sender, bool controlChecked)
        {
        }

        /// <summary>
        /// 全撤，用于右侧按钮调用和自定义标签菜单功能按钮调用
        /// </summary>
        private void ExAllCancel()
        {
            // The confirmation dialog appears only when lOperationalAffirm is set, and declining
            // it stops the cancel-all request.
            if (KnDataCenter.sysConfig.lOperationalAffirm && !KnShowDialog.ShowDialog(delegateStyle.dialogStyle, KnOperationEnum.OperationOrder, KnOrderInsterType.OperationCancel))
                return;
            KnTradeApi.KNCancelAllOrder();
        }

        /// <summary>
        /// 撤单 用于右侧按钮调用和自定义标签菜单功能按钮调用
        /// </summary>
        private void ExCancel()
        {
            // Looks up the selected row's key in KnDataCenter. With no matching order, it asks the
            // user to select one and stops.
            KNTOrderField orderRef = new KNTOrderField();
            if (!KnDataCenter.GetOrder(grid.SelectRowKey, ref orderRef))
            {
                KnMessageShow.ShowDialog("请选择一笔委托进行撤单！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, null);
                return;
            }

            //之前的状态将触发警告和分别写半手动的撤单情况
            if (!KnDataCenter.DetectionOrderStatus(orderRef))
            {
                return;
            }

            // When confirmation is on, the dialog shows the order's instrument, side, offset,
            // hedge flag, volume, price and time before the cancel is sent.
            if (KnDataCenter.sysConfig.lOperationalAffirm && !KnShowDialog.ShowDialog(delegateStyle.dialogStyle, KnOperationEnum.OperationOrder, KnOrderInsterType.OperationCancel, orderRef.instrumentID, orderRef.direction, orderRef.offsetFlag, orderRef.hedgeFlag, orderRef.volumeTotalOriginal, orderRef.limitPrice.ToString(), orderRef.insertTime))
                return;
            IxveZa.Write(IxveZaEnum.INFO, "[Order] 撤单按钮撤单。");
            // The cancel request is sent by the order's orderIndex.
            KnTradeApi.KNReqCancelOrderAction(orderRef.orderIndex);
        }
        #endregion

        #region 用于自定义右键菜单的点击事件
        private void btnSetColumnsStyle_Click(object sender, EventArgs e)
        {
            // If the user cancels the dialog, gridColumnStyles still holds the grid's current
            // styles.
            gridColumnStyles = grid.GetGridColumnsStyle();

            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, new object[] { grid.GetGridColumnsStyle(), adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL ? "委托信息" : "挂单" });

            // The confirm flag and the edited styles are read from the settings adapter after
            // SendMessage returns.
            bool result = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
            if (!result)
            {
                return;
            }

            gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
            // New columns are applied first; then widths, sort by index, footers and the redraw
            // follow, and the result is saved.
            grid.ResetColumns(gridColumnStyles);
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            grid.ResetFooters();
            grid.RefreshBitmap();

            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, columnsFilePath);
        }

        private void btnSetGridStyle_Click(object sender, EventArgs e)
        {
            // Sends gridStyle.Copy(), the view's caption and the adapter type to the grid settings
            // form.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDSTYLEFORM, new object[] { gridStyle.Copy(), adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL ? "委托信息" : "挂单", adapter.GetAdapterType() });

            bool result = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);
            if (!result)
            {
                return;
            }
            // The confirmed style is applied to the grid with the current column styles, and the
            // column file is saved again.
            gridStyle = (KnGridStyle)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDSTYLE);
            grid.SetGridColumnsStyle(gridColumnStyles, gridStyle, new List<string> { });
            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, columnsFilePath);

            //为了及时保存
            if (adapter.GetAdapterType() == KnAdapter.ADAPTERORDERDETAIL)
            {
                delegateStyle.delegateGridStyle = gridStyle;
            }
            else
            {
                delegateStyle.positionDelegateGridStyle = gridStyle;
            }

            // Copies the confirmed style's properties into the grid's own style object before the
            // widths are recalculated and the grid redrawn.
            KnClassPropertyHelper.AssignmentClass(gridStyle, grid.UserGridStyle);
            grid.SetColumnWidth();
            grid.RefreshBitmap();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            ExCancel();
        }

        private void btnShowAllData_Click(object sender, EventArgs e)
        {
            // Removes the grid's row filter so all rows show again.
            grid.ClearRowFiter();
        }

        private void btnAllCancle_Click(object sender, EventArgs e)
        {
            ExAllCancel();
        }

        private void pnlGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, each move sends the name "KnOrderDetail" and the pointer's Y to the
            // main form, which changes this control's height.
            if (isMouseDown)
            {
                this.Cursor = Cursors.SizeNS;
                KnAdapters.SendMessage(KnAdapter.ADAPTERMAINFORM, KnOperMessage.CHANGECONTROLPROPRETY, new object[] { "KnOrderDetail", e.Location.Y });
            }
            else if (e.Location.Y <= 10)
            {
                isMouseInEdge = true;
                this.Cursor = Cursors.SizeNS;
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void pnlGrid_MouseLeave(object sender, EventArgs e)
        {
            isMouseInEdge = false;
            isMouseDown = false;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A drag starts only with the left button, and only once the pointer has been marked as on
        /// the edge.
        /// </summary>
        private void pnlGrid_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (!isMouseInEdge)
                return;
            isMouseDown = true;
        }

        private void pnlGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag and restores the default cursor.
            if (!isMouseDown)
                return;
            isMouseDown = false;
            this.Cursor = Cursors.Default;
        }

        private void btnExportData_Click(object sender, EventArgs e)
        {
            if (grid == null) return;

            // Export requires the configured ImportPath folder to exist. The file is written there
            // as 委托数据.csv.
            if (!System.IO.Directory.Exists(KnDataCenter.IndividualConfig.ImportPath))
            {
                KnMessageShow.ShowDialog("导出数据默认路径未设置，请设置后再导出数据！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (grid.ExportDataToExcle(KnDataCenter.IndividualConfig.ImportPath, "委托数据.csv"))
            {
                KnMessageShow.ShowDialog("导出表格数据成功！", "系统提示");
            }
            else
            {
                KnMessageShow.ShowDialog("导出表格数据失败！", "系统提示");
            }
        }
        #endregion

        #region 委托缓冲数据推送线程方法

        /// <summary>
        /// 缓冲数据线程推送方法
        /// </summary>
        private void OrderDetailThreadFunc()
        {
            // Runs for the life of the process. Each pass sleeps 100 ms, so updates reach the grid
            // about ten times per second at most.
            while (true)
            {
                Thread.Sleep(100);
                // The counts are read outside the lock as a quick test; the copy and clear below
                // run under the lock.
                if (orderBuffer.Count == 0 && deleteList.Count == 0) continue;
                List<KNTOrderField> orders = new List<KNTOrderField>();
                List<string> delete_tempList = new List<string>();

                // Copying and clearing under the same lock as the adapter handlers means no update
                // lands between the copy and the clear.
                lock (orderBuffer)
                {
                    foreach (KNTOrderField order in orderBuffer.Values)
                    {
                        orders.Add(order);
                    }
                    orderBuffer.Clear();

                    foreach (var item in deleteList)
                    {
                        delete_tempList.Add(item);
                    }
                    deleteList.Clear();
                }

                // The push runs outside the lock, so adapter callbacks are not blocked while the
                // UI thread applies the rows.
                PushData(orders, delete_tempList);
            }
        }

        /// <summary>
        /// Acts on the first button under the pointer. It clears that button's hover highlight,
        /// redraws it, then runs the cancel action matching its name.
        /// </summary>
        private void pnlButton_MouseDown(object sender, MouseEventArgs e)
        {
            foreach (KnFuncButton button in funcButtons.Values)
            {
                if (!button.ButtonRectangle.Contains(e.Location))
                    continue;
                button.IsMouseIn = false;
                InvokeDrawButton(pnlButton.CreateGraphics(), button);
                if (button.ButtonName == "AllCancel")
                {
                    ExAllCancel();
                    return;
                }
                if (button.ButtonName == "Cancel")
                {
                    ExCancel();
                    return;
                }
                return;
            }
        }
        #endregion
    }
}
