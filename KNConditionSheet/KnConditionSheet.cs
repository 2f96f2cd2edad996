/*
 * Shows conditional orders in a grid inside a tab host. Users can send, delete or remove all of
 * them, restyle the grid and export it as CSV. As a plugin, Initialize registers the adapter and
 * listens for style and cache-complete events. The Load handler then hooks the parent tab's
 * function buttons, builds the grid, subscribes to the static add and edit condition events, and
 * starts the adapter. StructToDataRow turns each received condition into a display row, using the
 * grid's own column table as a one-row scratch table, and the row is pushed to the grid by
 * condition ID on the UI thread. Column layout lives in a binary file: it is loaded only if it has
 * exactly the fifteen expected columns, otherwise defaults are built and written back, and the
 * column and style dialogs and grid column changes save it again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.Condition;
using ElteRio.TradeAdapter;
using TorriBex.KNGrid;
using TorriBex.KnMessageBox;
using KNConditionSheet.Properties;
using ElteRio;
using TorriBex.KnTabUserControl;
using KNPlugin;

namespace KNConditionSheet
{
    public partial class KnConditionSheet : UserControl, KnIPlugin
    {
        /// <summary>
        /// Registered with KnAdapters in Initialize, started in the Load handler and disposed in
        /// UnInitialize; its instance events carry style changes and the end of cached data.
        /// </summary>
        private KnConditionAdapter adapter = new KnConditionAdapter();
        /// <summary>
        /// Stays null until IniGrid runs from the Load handler; adapter_OnSetConditionGridStyle
        /// checks for that, while the other handlers assume the grid exists.
        /// </summary>
        private KnGrid grid;
        /// <summary>
        /// Starts with no columns and is replaced at the end of IniGridColumns by the grid's column
        /// table, so StructToDataRow can fill its scratch row by column name only after that.
        /// </summary>
        private DataTable structTable = new DataTable();

        /// <summary>
        /// Default style until the adapter sends one through OnSetConditionGridStyle; IniGrid and
        /// CreateDefaultColumn read colors, fonts and scroll bar styles from it.
        /// </summary>
        private KnConditionSheetStyle conditionStyle = new KnConditionSheetStyle();
        /// <summary>
        /// Column layout keyed by column name; it is what gets written to
        /// ConditionGridColumnsFilePath and what CheckColumn validates after loading.
        /// </summary>
        private Dictionary<string, KnGridColumnStyle> gridColumnStyles;
        /// <summary>
        /// Shared context menu renderer, assigned to the menu each time it is shown and retyped
        /// when a new grid style arrives.
        /// </summary>
        private KnUserMenuRenderer renderer = new KnUserMenuRenderer();

        private List<string> ColumnList = new List<string>();

        public KnConditionSheet()
        {
            InitializeComponent();

            // Must match the names built in CreateDefaultColumn and filled by StructToDataRow; a
            // saved layout whose names differ from this set is discarded in favor of the defaults.
            ColumnList = new List<string> { "instrumentID", "direction", "offsetFlag", "status", "overPrice", "volume",
                "price", "tiggerType", "cancel", "againInsert", "priceType", "time", "tiggerTime", "hedgeFlag", "id" };
        }

        #region KnIPlugin 成员
        /// <summary>
        /// 初始化插件
        /// </summary>
        public void Initialize()
        {
            // Registers the adapter before hooking its events; Start is left to the Load handler,
            // after the grid exists.
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetConditionGridStyle += new KnConditionAdapter.SetConditionGridStyle(adapter_OnSetConditionGridStyle);

            // Lets the grid know the cached conditions have all been pushed; see
            // adapter_OnFinishSendCacheData.
            adapter.OnFinishSendCacheData += new KnConditionAdapter.FinishSendCacheData(adapter_OnFinishSendCacheData);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="param"></param>
        public void SetParam(params object[] param)
        {
        }

        /// <summary>
        /// 释放插件
        /// </summary>
        public void UnInitialize()
        {
            // Disposes the adapter and detaches the static add and edit handlers that the Load
            // handler attached, so the adapter type no longer calls into this control.
            this.adapter.Dispose();
            KnConditionAdapter.OnReceiveAddCondition -= new KnConditionAdapter.ReceiveAddCondition(KnConditionAdapter_OnReceiveAddCondition);
            KnConditionAdapter.OnReceiveEditCondition -= new KnConditionAdapter.ReceiveEditCondition(KnConditionAdapter_OnReceiveEditCondition);
        }

        /// <summary>
        /// 获取插件ID
        /// </summary>
        /// <returns></returns>
        public string GetPluginID()
        {
            return "KnConditionSheet";
        }

        /// <summary>
        /// 获取插件对象
        /// </summary>
        /// <returns></returns>
        public object GetControl()
        {
            return this;
        }

        /// <summary>
        /// 功能类型
        /// </summary>
        public KnPluginType GetPluginType()
        {
            return KnPluginType.ContitionSheet;
        }
        #endregion

        #region 事件
        private void KnConditionSheet_Load(object sender, EventArgs e)
        {
            // Applies the panel color of the current style, which is the default one unless the
            // adapter has already sent a style.
            BackColor = this.conditionStyle.PanelBackColor;

            // Requires this control to sit exactly three parents below a KnTabUserControl; other
            // nesting makes the cast throw, and a missing parent makes the property access throw.
            KnTabUserControl ucParent = (KnTabUserControl)this.Parent.Parent.Parent;
            // Tab buttons report back here by name, so the names given to NewFuncControl below
            // must match the cases in tabControl_OnFuncControlClick.
            ucParent.OnFuncControlClick += new KnTabUserControl.FuncControlClick(tabControl_OnFuncControlClick);

            // Adds three buttons, all delete, delete and send, in that order, mirroring the same
            // three context menu commands.
            FuncControl func = ucParent.NewFuncControl("allDelete", "全删", ControlType.Button, this, false);
            ucParent.AddFuncControl(func);
            func = ucParent.NewFuncControl("delete", "删除", ControlType.Button, this, false);
            ucParent.AddFuncControl(func);
            func = ucParent.NewFuncControl("send", "发送", ControlType.Button, this, false);
            ucParent.AddFuncControl(func);

            // Prevents building a second grid if the Load handler runs again.
            if (grid == null)
            {
                IniGrid();
            }

            // These are static events, so the handlers stay subscribed through the adapter type
            // itself rather than through this instance, until UnInitialize removes them.
            KnConditionAdapter.OnReceiveAddCondition += new KnConditionAdapter.ReceiveAddCondition(KnConditionAdapter_OnReceiveAddCondition);
            KnConditionAdapter.OnReceiveEditCondition += new KnConditionAdapter.ReceiveEditCondition(KnConditionAdapter_OnReceiveEditCondition);
            // Started last, so any condition the adapter raises afterwards finds both the handlers
            // and the grid ready.
            adapter.Start();

            btnSetGridStyle.Click += new EventHandler(btnSetGridStyle_Click);
            btnSetColumnsStyle.Click += new EventHandler(btnSetColumnsStyle_Click);
            btnExportData.Click += new EventHandler(btnExportData_Click);

            btnShowAllData.Click += new EventHandler(btnShowAllData_Click);
            btnSend.Click += new EventHandler(btnSend_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnAllDelete.Click += new EventHandler(btnAllDelete_Click);

            // Replaces the font set in InitializeComponent with the shared menu font.
            menuStrip.Font = KnFontHelper.MenuDefaultFont;
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            this.SendCondition();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            this.DeleteCondition();
        }

        private void btnAllDelete_Click(object sender, EventArgs e)
        {
            // Removes every condition in the center; no confirmation is asked here.
            KnConditionCenter.RemoveAllCondition();
        }

        private void btnShowAllData_Click(object sender, EventArgs e)
        {
            // Clears only the row filter; the rows themselves are untouched.
            grid.ClearRowFiter();
        }

        private void tabControl_OnFuncControlClick(string senderName, object sender)
        {
            // senderName is the name given to NewFuncControl in the Load handler; unknown names
            // fall through and do nothing.
            switch (senderName)
            {
                case "send": this.SendCondition(); break;
                case "delete": this.DeleteCondition(); break;
                case "allDelete": KnConditionCenter.RemoveAllCondition(); break;
                default: break;
            }
        }

        private void SendCondition()
        {
            // Reads the id column of the selected row, which StructToDataRow filled from
            // conditionID, and uses it as the key into KnConditionCenter.
            object conditionID = grid.GetRowCellText("id", grid.SelectRowKey);

            // A null cell means there is nothing to send, so the method returns silently.
            if (conditionID == null)
            {
                return;
            }

            KnConditionCenter.ExecuteCondition(conditionID.ToString());
        }

        private void DeleteCondition()
        {
            // Same lookup as SendCondition; the id text is passed on as the removal key.
            object conditionID = grid.GetRowCellText("id", grid.SelectRowKey);

            if (conditionID == null)
            {
                return;
            }

            KnConditionCenter.RemoveCondition(conditionID.ToString());
        }

        private void KnConditionAdapter_OnReceiveAddCondition(KnCondition condition)
        {
            // Adds and edits both go through PushConditionData with the same row key, so an edit
            // arrives under the key its add used.
            PushConditionData(condition);
        }

        private void KnConditionAdapter_OnReceiveEditCondition(KnCondition condition)
        {
            PushConditionData(condition);
        }

        private void PushConditionData(KnCondition condition)
        {
            // The condition ID is the row key, so an edited condition targets the row its add
            // created.
            string rowKey = condition.conditionID.ToString();

            // Built on the calling thread before any marshalling; the row belongs to structTable
            // and is overwritten by the next call.
            DataRow dtRow = StructToDataRow(condition);

            // Covers handlers raised off the UI thread; Invoke runs PushData on the grid's thread
            // and waits for it, so the shared scratch row is consumed before this method returns.
            if (grid.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    grid.PushData(rowKey, dtRow);
                }));
            }
            else
            {
                grid.PushData(rowKey, dtRow);
            }
        }

        private void adapter_OnSetConditionGridStyle(KnConditionSheetStyle sendConditionStyle)
        {
            // The whole style object is replaced, not merged.
            this.conditionStyle = sendConditionStyle;
            BackColor = this.conditionStyle.PanelBackColor;
            // The renderer is updated even before the grid exists, so the menu gets the new look
            // the first time it is shown.
            renderer.SetToolStripType(conditionStyle.conditionGridStyle.toolStripStyle);

            // Without a grid the new style is only stored; IniGrid reads conditionStyle when it
            // later builds the grid.
            if (grid == null)
            {
                return;
            }

            // User style and grid style are both taken from the same conditionGridStyle.
            grid.SetGridUserStyle(this.conditionStyle.conditionGridStyle);
            grid.SetGridStyle(this.conditionStyle.conditionGridStyle);
        }

        private void adapter_OnFinishSendCacheData()
        {
            // Checks this control's thread but marshals through grid, so the grid must already
            // exist when the adapter finishes sending its cache.
            if (this.InvokeRequired)
            {
                grid.Invoke(new Action(() =>
                {
                    // Marks cache loading finished, flags the next push as the first one and
                    // repaints.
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

        private DataRow StructToDataRow(KnCondition data)
        {
            // Looks up the instrument for its price tick; the tick picks the number format for
            // both the order price and the trigger value.
            KNInstrumentField ins = new KNInstrumentField();
            KnDataCenter.GetInstrumentInfo(data.ai_InstrumentID, ref ins);
            string priceFormat = KnFuncHelp.GetPriceFormat(ins.dbPriceTick);

            // Reuses one row: the table is cleared, then a row is added whose first column is ""
            // and the rest defaults, so structTable must already hold the grid's columns (see
            // IniGridColumns).
            structTable.Rows.Clear();
            structTable.Rows.Add("");
            DataRow drow = structTable.Rows[0];

            // Stays empty when the trigger is none of the five kinds checked below.
            string conditionTrigger = string.Empty;

            if (data.conditionTrigger == KnTrigger.CallAuction)
            {
                conditionTrigger = "集合竞价时";
            }
            else if (data.conditionTrigger == KnTrigger.Manual)
            {
                conditionTrigger = "预埋，手动发出";
            }
            else if (data.conditionTrigger == KnTrigger.OnExchange)
            {
                conditionTrigger = "交易所开盘时";
            }
            else if (data.conditionTrigger == KnTrigger.Time)
            {
                conditionTrigger = string.Format("时间达到{0}", data.ti_Time.ToString());
            }
            else if (data.conditionTrigger == KnTrigger.Price)
            {
                // Price triggers build their text in three parts: price source, repeat count with
                // comparison, then the threshold.
                if (data.ti_mPriceType == KNTMarketPrice.AskPrice)
                {
                    conditionTrigger = "卖一价";
                }
                else if (data.ti_mPriceType == KNTMarketPrice.BidPrice)
                {
                    conditionTrigger = "买一价";
                }
                else if (data.ti_mPriceType == KNTMarketPrice.LastPrice)
                {
                    conditionTrigger = "最新价";
                }

                // Trace: AskPrice, ti_Continuous 3, GTEQUALITY and ti_Value 3500 give "卖一价 连续 3 次
                // 大于等于 3500", with the value text set by priceFormat; an unmatched price source
                // leaves the first part empty.
                conditionTrigger = string.Format("{0} 连续 {1} 次 ", conditionTrigger, data.ti_Continuous.ToString());

                // An unmatched comparison adds nothing, leaving only the trailing space before the
                // value.
                if (data.ti_Judge == CompareResult1.GTEQUALITY)
                {
                    conditionTrigger += "大于等于";
                }
                else if (data.ti_Judge == CompareResult1.LTEQUALITY)
                {
                    conditionTrigger += "小于等于";
                }
                else if (data.ti_Judge == CompareResult1.EQUALITY)
                {
                    conditionTrigger += "等于";
                }

                conditionTrigger = string.Format("{0} {1}", conditionTrigger, data.ti_Value.ToString(priceFormat));
            }

            drow["instrumentID"] = data.ai_InstrumentID;
            // Enums become display text through the reflection helpers;
            // grid_OnCustomColumnDrawCell compares cell text against the same helpers' output to
            // pick colors, so both sides must stay in step.
            drow["direction"] = KnEnumReflection.ReflectionDirection(data.ai_Direction);
            drow["offsetFlag"] = KnEnumReflection.ReflectionOffset(data.ai_Offset);
            drow["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.ai_HedgeFlag);
            drow["status"] = KnConditionEnumReflection.ReflectionConditionStatus(data.conditionStatus);
            drow["volume"] = data.ai_Volume;
            // Converted to an integer and stored as text.
            drow["overPrice"] = Convert.ToInt32(data.ai_OverPrice).ToString();
            drow["priceType"] = KnEnumReflection.ReflectionPriceType(data.ai_PriceType);
            drow["price"] = data.ai_Price.ToString(priceFormat);
            drow["tiggerType"] = conditionTrigger;
            // Boolean flags show a check mark when true and an empty cell when false.
            drow["cancel"] = data.fu_Cancel ? "√" : "";
            drow["againInsert"] = data.fu_AnewOrder ? "√" : "";
            // Only the time of day is shown.
            drow["time"] = data.conditionTime.ToString("HH:mm:ss");
            drow["tiggerTime"] = data.conditionTriggerTime.ToString("HH:mm:ss");
            // SendCondition and DeleteCondition read this cell back as the command key.
            drow["id"] = data.conditionID;

            return drow;
        }

        private void IniGrid()
        {
            grid = new KnGrid();
            grid.Name = "ConditionSheet";
            // User style is applied before the columns are built and the footers reset.
            grid.SetGridUserStyle(this.conditionStyle.conditionGridStyle);
            // Creates the columns and replaces structTable; this must happen before any condition
            // is converted.
            IniGridColumns();
            grid.ResetFooters();
            grid.SetHScrollBar();
            grid.SetHScrollBarVisible(true);
            // true selects the horizontal bar and false the vertical one, each with its own style.
            grid.SetScrollBarStyle(true, conditionStyle.conditionGridStyle.GridHScrollBarStyle);
            grid.SetScrollBarStyle(false, conditionStyle.conditionGridStyle.GridVScrollBarStyle);

            grid.SetToolStripStyle(conditionStyle.conditionGridStyle.toolStripStyle);
            grid.OnCustomColumnDrawCell += new KnGrid.CustomColumnDrawCell(grid_OnCustomColumnDrawCell);
            grid.GridMouseClickEvent += new KnGrid.GridMouseClick(grid_GridMouseClickEvent);
            // Layout changes made directly in the grid are saved straight to the column file.
            grid.OnChangeGridColumns += new KnGrid.ChangeGridColumns(grid_OnChangeGridColumns);

            // Docked to fill pnlMain, which is anchored on all four sides and so follows this
            // control's size.
            this.pnlMain.Controls.Add(grid);
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
        }

        private void grid_OnChangeGridColumns()
        {
            // Takes the grid's current column styles and overwrites the file, so the next load
            // restores them.
            this.gridColumnStyles = grid.GetGridColumnsStyle();
            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Resources.ConditionGridColumnsFilePath);
        }

        private void grid_OnCustomColumnDrawCell(ref KnRowContainColumnName rowColumn, Color defaultColor)
        {
            // Every cell starts with the default color; only the cases below override it.
            rowColumn.TextColor = defaultColor;

            switch (rowColumn.ColumnName)
            {
                case "direction":
                    // Buy text is red and left aligned; any other direction text is green and
                    // right aligned.
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? Color.Red : Color.Green;
                    rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
                    break;

                case "offsetFlag":
                    // Open is red; every other offset is green.
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionOffset(KNTOffset.Open) ? Color.Red : Color.Green;
                    break;

                case "hedgeFlag":
                    // Speculation is red and left aligned; other hedge flags are green and right
                    // aligned.
                    rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation) ? Color.Red : Color.Green;
                    rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionHedgeFlag(KNTHedgeFlag.Speculation) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
                    break;

                case "status":
                    // Status colors: complete blue, waiting to complete green, waiting for order
                    // reply magenta, error red; any other status uses the grid's fore color.
                    if (rowColumn.Text == KnConditionEnumReflection.ReflectionConditionStatus(KnConditionStatus.Complete))
                    {
                        rowColumn.TextColor = Color.Blue;
                    }
                    else if (rowColumn.Text == KnConditionEnumReflection.ReflectionConditionStatus(KnConditionStatus.WaitComplete))
                    {
                        rowColumn.TextColor = Color.Green;
                    }
                    else if (rowColumn.Text == KnConditionEnumReflection.ReflectionConditionStatus(KnConditionStatus.WaitRspOrder))
                    {
                        rowColumn.TextColor = Color.Magenta;
                    }
                    else if (rowColumn.Text == KnConditionEnumReflection.ReflectionConditionStatus(KnConditionStatus.Error))
                    {
                        rowColumn.TextColor = Color.Red;
                    }
                    else
                    {
                        rowColumn.TextColor = conditionStyle.conditionGridStyle.GridForeColor;
                    }
                    break;
            }
        }

        private void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            // Left clicks do nothing here; any other button opens the context menu.
            if (e.Button == MouseButtons.Left)
            {
                return;
            }

            this.menuStrip.Renderer = renderer;
            // The click point is mapped to screen coordinates through this control, and the menu
            // is shown there.
            menuStrip.Show(this.PointToScreen(e.Location));
        }

        public void IniGridColumns()
        {
            // Columns are built once; later calls keep the existing layout.
            if (grid.GetColumnCount() != 0)
            {
                return;
            }

            // Loads the saved layout; CheckColumn treats a null result as invalid.
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(Resources.ConditionGridColumnsFilePath);

            // Example: a saved file with fourteen columns fails the count check, so defaults are
            // rebuilt and the file is overwritten with all fifteen.
            if (CheckColumn(gridColumnStyles))
            {
                grid.InitilazeColumns(gridColumnStyles);
            }
            else
            {
                CreateDefaultColumn();
                KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Resources.ConditionGridColumnsFilePath);
            }

            // Widths and sort order are settled before the column table is taken.
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            // structTable now mirrors the grid's columns and serves as the scratch table for
            // StructToDataRow.
            structTable = grid.GetColumnsTable();
        }

        private bool CheckColumn(Dictionary<string, KnGridColumnStyle> gridColumns)
        {
            // Rejects null, a count other than ColumnList's fifteen, or any missing name; with
            // equal counts and every name present, the key sets are identical.
            if (gridColumns == null)
            {
                return false;
            }

            if (gridColumnStyles.Count != ColumnList.Count)
            {
                return false;
            }

            foreach (var colName in ColumnList)
            {
                if (!gridColumnStyles.ContainsKey(colName))
                {
                    return false;
                }
            }

            return true;
        }

        private void CreateDefaultColumn()
        {
            // Starts a fresh dictionary that DealUserGridColumn fills, adding each column to the
            // grid as well.
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            Font columnFont = conditionStyle.conditionGridStyle.RowUseFont;
            // Each X is the previous X plus the previous width: 0+80=80, 80+50=130, up to
            // 1020+50=1070 for id; indexes run 0 to 14, and only instrumentID and status draw a
            // footer.
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "instrumentID", "合约代码", 0, 0, 80, columnFont, true, FooterType.Number, "0");
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "direction", "买卖", 1, 80, 50, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "offsetFlag", "开平", 2, 130, 50, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "status", "状态", 3, 180, 80, columnFont, true, FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "overPrice", "超价", 4, 260, 40, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volume", "手数", 5, 300, 50, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "price", "价格", 6, 350, 70, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tiggerType", "触发条件", 7, 420, 210, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "cancel", "自动撤单", 8, 630, 80, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "againInsert", "重新下单", 9, 710, 80, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "priceType", "价格类型", 10, 790, 80, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "time", "预埋时间", 11, 870, 75, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tiggerTime", "触发时间", 12, 945, 75, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "hedgeFlag", "投保", 13, 1020, 50, columnFont, footerType: FooterType.Number);
            DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "id", "编号", 14, 1070, 100, columnFont, footerType: FooterType.Number);
        }

        private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string columnName, string caption, int columnIndex, int X,
            int width, Font columnFont, bool isDrawFooter = false, FooterType footerType = FooterType.Number, string footerFormat = "0")
        {
            // All columns are string typed, not fixed, visible and listed in the settings dialog,
            // with a minimum width of 40.
            KnGridColumnField field = new KnGridColumnField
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
                backColor = this.conditionStyle.conditionGridStyle.GridBackColor,
                foreColor = this.conditionStyle.conditionGridStyle.GridForeColor,
                x = X,
                columnWidth = width,
                widthRatio = 1f,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType = footerType,
                footerFormat = footerFormat,
                columnAlignment = GridColumnAlignment.Left,
                headerAlignment = GridColumnAlignment.Left,
            };

            // The numeric columns are right aligned, cells and header alike.
            if (columnName == "overPrice" || columnName == "volume" || columnName == "price")
            {
                field.columnAlignment = GridColumnAlignment.Right;
                field.headerAlignment = GridColumnAlignment.Right;
            }

            // The grid column and its style entry are initialized from the same field, so they
            // start out identical.
            knGridColumn.IniUserGridColumn(field);
            columnStyle.IniUserGridColumn(field);
            grid.AddColumn(knGridColumn);
            // Keyed by the style's Name; a repeated column name makes Dictionary.Add throw.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
            return field;
        }

        private void btnSetColumnsStyle_Click(object sender, EventArgs e)
        {
            gridColumnStyles = grid.GetGridColumnsStyle();
            // Sends the grid's current column styles to the shared grid settings dialog with the
            // text 条件预埋, then asks the same adapter whether the user confirmed.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, grid.GetGridColumnsStyle(), "条件预埋");

            // Without confirmation nothing changes and nothing is saved.
            if (!(bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID))
            {
                return;
            }

            gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
            // Columns are reset, widths and index order recomputed, footers and row ranges rebuilt
            // and the grid redrawn; the file is written last.
            grid.ResetColumns(gridColumnStyles);
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            grid.ResetFooters();
            grid.UpdateRowsRanges();
            grid.RefreshBitmap();

            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Resources.ConditionGridColumnsFilePath);
        }

        private void btnSetGridStyle_Click(object sender, EventArgs e)
        {
            // Sends the current grid style, together with this adapter's type, to the style
            // dialog.
            KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDSTYLEFORM,
                  conditionStyle.conditionGridStyle.Copy(), "条件预埋", this.adapter.GetAdapterType());

            if (!(bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID))
            {
                return;
            }

            // The confirmed style replaces the grid style inside conditionStyle.
            this.conditionStyle.conditionGridStyle = (KnGridStyle)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDSTYLE);
            // Applies the new style to all column styles, then saves only the column dictionary to
            // the file.
            grid.SetGridColumnsStyle(gridColumnStyles, this.conditionStyle.conditionGridStyle, new List<string>());
            KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Resources.ConditionGridColumnsFilePath);
            // Copies property values into grid.UserGridStyle, then recalculates widths, sort and
            // row ranges before redrawing.
            KnClassPropertyHelper.AssignmentClass(this.conditionStyle.conditionGridStyle, grid.UserGridStyle);
            grid.SetColumnWidth();
            grid.UpdateColumnSort();
            grid.UpdateRowsRanges();
            grid.RefreshBitmap();
        }

        private void btnExportData_Click(object sender, EventArgs e)
        {
            if (grid == null)
            {
                return;
            }

            // Export needs the configured ImportPath directory to exist; otherwise an error dialog
            // is shown and nothing is written.
            if (!System.IO.Directory.Exists(KnDataCenter.IndividualConfig.ImportPath))
            {
                KnMessageShow.ShowDialog("导出数据默认路径未设置，请设置后再导出数据！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Writes the grid to 条件单数据.csv in that directory; the returned flag decides which
            // message is shown.
            bool pass = grid.ExportDataToExcle(KnDataCenter.IndividualConfig.ImportPath, "条件单数据.csv");

            if (pass)
            {
                KnMessageShow.ShowDialog("导出表格数据成功！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                KnMessageShow.ShowDialog("导出表格数据失败！", "系统提示",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
    }
}
