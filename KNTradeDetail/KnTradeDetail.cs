/*
 * Displays executed trades in a custom grid, with a right-click menu for grid style, column setup,
 * clearing the row filter and CSV export. Initialize registers the adapter, subscribes to its
 * events and starts a background thread; the control's Load handler then builds the grid and its
 * columns before starting the adapter. Adapter callbacks only write trades into tradeBuffer, keyed
 * so that a later update for the same key replaces the earlier one. Every 100 ms the thread
 * empties the buffer under the same lock, turns the trades into DataRows through the shared
 * structTable, and pushes them to the grid on the UI thread in batches. Column layout is loaded
 * from a binary file and saved back to it, with built-in defaults used when the saved set does not
 * match the thirteen expected columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeAdapter;
using ElteRio.TradeApi;
using KNPlugin;
using TorriBex.KnMessageBox;
using TorriBex.KnUserGrid;

namespace KNTradeDetail
{
	/// <summary>
	/// 成交明细
	/// </summary>
	public partial class KnTradeDetail : UserControl, KnIPlugin
	{
		/// <summary>
		/// 表格视图
		/// </summary>
		private TorriBex.KnUserGrid.KnUserGrid grid;

		/// <summary>
		/// 表格列属性
		/// </summary>
		private Dictionary<string, DorriVik.KnGridColumnStyle> gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();

		/// <summary>
		/// 适配器
		/// </summary>
		private KnTradeDetailAdapter adapter = new KnTradeDetailAdapter();

		/// <summary>
		/// 成交数据结构
		/// </summary>
		private DataTable structTable = new DataTable();

		/// <summary>
		/// 历史记录样式
		/// </summary>
		KnRecordStyle recordStyle = new KnRecordStyle();

		/// <summary>
		/// 菜单绘制
		/// </summary>
		private KnUserMenuRenderer renderer = new KnUserMenuRenderer();

		/// <summary>
		/// 所有列
		/// </summary>
		private List<string> ColumnList = new List<string>();

		/// <summary>
		/// 成交数据缓存
		/// </summary>
		private Dictionary<string, KNTTradeField> tradeBuffer = new Dictionary<string, KNTTradeField>();

		/// <summary>
		/// 缓存推送
		/// </summary>
		private Thread tradeBufferThread;

		/// <summary>
		/// Batch size for PushData: lists shorter than this go to the grid in one call, and longer
		/// lists are split into chunks of at most this many rows.
		/// </summary>
		private int maxDealCountSingle = 500;

		/// <summary>
		/// 初始化
		/// </summary>
		public KnTradeDetail()
		{
			InitializeComponent();
			// The exact set of column names a saved layout must contain; CheckColumn compares the
			// loaded layout against this list by count and by name.
			ColumnList = new List<string> { "instrumentID",
											"direction",
											"offsetFlag",
											"volume",
											"commission",
											"price",
											"tradeID",
											"orderIndex",
											"tradeDate",
											"tradeTime",
											"tradeType",
											"hedgeFlag",
											"operatorID"
			};
		}

		/// <summary>
		/// 初始化
		/// </summary>
		public void Initialize()
		{
			// The adapter is registered and its events subscribed before the thread starts, so no
			// callback is missed; trades that arrive before the grid exists stay in tradeBuffer.
			KnAdapters.RegisterAdapter(adapter);

			adapter.OnReceiveTradeDetail += adapter_OnReceiveTradeDetail;
			adapter.OnReceiveTradeDetails += adapter_OnReceiveTradeDetails;
			adapter.OnSetRecordGridStyle += adapter_OnSetRecordGridStyle;
			adapter.OnFinishSendCacheData += adapter_OnFinishSendCacheData;
			adapter.OnStartSendCacheData += adapter_OnStartSendCacheData;

			// The thread's loop skips its work until Load has created the grid and its window
			// handle.
			StartTradeDetailThread();
		}

		/// <summary>
		/// 设置参数
		/// </summary>
		/// <param name="param"></param>
		public void SetParam(params object[] param)
		{

		}

		/// <summary>
		/// 释放
		/// </summary>
		public void UnInitialize()
		{
			// Only the adapter is released here; the buffer thread keeps looping until the process
			// ends.
			adapter.Dispose();
		}

		/// <summary>
		/// 获取插件ID
		/// </summary>
		/// <returns></returns>
		public string GetPluginID()
		{
			return Properties.Resources.pluginId;
		}

		/// <summary>
		/// 获取显示控件
		/// </summary>
		/// <returns></returns>
		public object GetControl()
		{
			return this;
		}

		/// <summary>
		/// 获取插件类型
		/// </summary>
		/// <returns></returns>
		public KnPluginType GetPluginType()
		{
			return KnPluginType.TradeDetail;
		}

		/// <summary>
		/// 加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void KnRecord_Load(object sender, EventArgs e)
		{
			// Uses the style held at the moment of Load; a later OnSetRecordGridStyle updates both
			// the background and the grid.
			this.BackColor = recordStyle.PanelBackColor;
			this.Dock = DockStyle.Fill;

			// The grid and its columns are created only once, even if Load runs again.
			if (grid == null)
				IniGrid();

			// Started after the grid exists, so pushed data and cache start/finish events find a
			// grid to update.
			adapter.Start();	// 启动适配器

			btnSetGridStyle.Click += btnSetGridStyle_Click;
			btnSetColumnsStyle.Click += btnSetColumnsStyle_Click;
			btnExportData.Click += btnExportData_Click;
			btnShowAllData.Click += btnShowAllData_Click;

			menuStrip.Font = KnFontHelper.MenuDefaultFont;
		}

		/// <summary>
		/// 启动成交缓存推送
		/// </summary>
		private void StartTradeDetailThread()
		{
			// The loop never returns; IsBackground lets the process exit while it is still
			// running.
			tradeBufferThread = new Thread(tradeBufferThreadFunc);
			tradeBufferThread.IsBackground = true;
			tradeBufferThread.Start();
		}

		/// <summary>
		/// 接收多条成交
		/// </summary>
		/// <param name="datas"></param>
		private void adapter_OnReceiveTradeDetails(List<KNTTradeField> datas)
		{
			// Same lock as the drain in tradeBufferThreadFunc, so a batch cannot be half-copied
			// while the thread clears the buffer.
			lock (tradeBuffer)
			{
				foreach (var item in datas)
				{
					var key = KnDataCenter.GetTradeDetailFieldKey(item);
					// A repeated key overwrites the earlier trade, so within one 100 ms window
					// only the latest version of a trade reaches the grid.
					if (tradeBuffer.ContainsKey(key))
						tradeBuffer[key] = item;
					else
						tradeBuffer.Add(key, item);
				}
			}
		}

		/// <summary>
		/// Example: 1200 trades are sent as 500, 500 and 200 rows; exactly 1000 are sent as 500 and
		/// 500, after which the empty remainder causes a return; 499 go out in one call.
		/// </summary>
		private void PushData(List<KNTTradeField> trades)
		{
			if (trades.Count < maxDealCountSingle)
			{
				PushDataToGrid(StructToDataRows(trades));
			}
			else
			{
				List<KNTTradeField> count = new List<KNTTradeField>();
				foreach (var item in trades)
				{
					count.Add(item);
					if (count.Count >= maxDealCountSingle)
					{
						PushDataToGrid(StructToDataRows(count));

						// Clear rather than a new list is fine because StructToDataRows has
						// already copied the items into a dictionary of rows.
						count.Clear();
					}
				}

				if (count.Count == 0)
					return;

				PushDataToGrid(StructToDataRows(count));
			}
		}

		/// <summary>
		/// Marshals onto the grid's UI thread when called from the buffer thread; PushData then
		/// RefreshBitmap runs as one unit so each batch is drawn after it is added.
		/// </summary>
		private void PushDataToGrid(Dictionary<string, DataRow> datas, GridPushDataType type = GridPushDataType.AddData)
		{
			if (grid.InvokeRequired)
			{
				grid.Invoke(new Action(() =>
				{
					grid.PushData(datas, GridPushDataType.AddData);									/* 推送数据 */
					grid.RefreshBitmap();
				}));
			}
			else
			{
				grid.PushData(datas, GridPushDataType.AddData);									/* 推送数据 */
				grid.RefreshBitmap();
			}
		}

		/// <summary>
		/// 接收单条成交
		/// </summary>
		/// <param name="data"></param>
		void adapter_OnReceiveTradeDetail(KNTTradeField data)
		{
			// Shares the lock and the replace-or-add rule with the multi-trade handler.
			lock (tradeBuffer)
			{
				var key = KnDataCenter.GetTradeDetailFieldKey(data);
				if (tradeBuffer.ContainsKey(key))
					tradeBuffer[key] = data;
				else
					tradeBuffer.Add(key, data);
			}
		}

		/// <summary>
		/// 设置记录表格样式
		/// </summary>
		/// <param name="sendRecordStyle">记录样式结构体</param>
		void adapter_OnSetRecordGridStyle(KnRecordStyle sendRecordStyle)
		{
			// Stored even when the grid does not exist yet, because IniGrid reads recordStyle when
			// it builds the grid later.
			recordStyle = sendRecordStyle;

			this.BackColor = recordStyle.PanelBackColor;
			renderer.SetToolStripType(recordStyle.recordGridStyle.toolStripStyle);

			// Before Load has built the grid only the panel colour and menu renderer change.
			if (grid == null)
				return;

			grid.SetGridUserStyle(recordStyle.recordGridStyle);
			grid.SetGridStyle(recordStyle.recordGridStyle);
		}

		/// <summary>
		/// 结束缓存数据接收
		/// </summary>
		void adapter_OnFinishSendCacheData()
		{
			// Switches to the UI thread before touching the grid and marks the cached-data phase
			// as finished.
			if (InvokeRequired)
			{
				grid.Invoke(new Action(() =>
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
		/// 开始缓存数据接收
		/// </summary>
		void adapter_OnStartSendCacheData()
		{
			// Mirror of the finish handler: resets the grid to the not-finished, not-first-push
			// state before cached trades are replayed.
			if (InvokeRequired)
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
		/// 转换单行记录
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		private DataRow StructToDataRow(KNTTradeField data)
		{
			// Converts one trade by reusing structTable: the table is emptied, one blank row is
			// added, and its cells are filled with display strings.
			KNInstrumentField tempInstrument = new KNInstrumentField();                                            /* 合约临时数据结构 */

			KnDataCenter.GetInstrumentInfo(data.instrumentID, ref tempInstrument);
			// Number format derived from the instrument's price tick, so prices show the number of
			// decimals that tick needs.
			var digit = KnFuncHelp.GetPriceFormat(tempInstrument.dbPriceTick);                                       /* 小数点位 */

			structTable.Rows.Clear();
			// Adding a single empty string gives a new row whose first column is empty; every
			// named column is then overwritten below.
			structTable.Rows.Add(string.Empty);
			var row = structTable.Rows[0];

			row["instrumentID"] = data.instrumentID;
			row["direction"] = KnEnumReflection.ReflectionDirection(data.direction);
			row["offsetFlag"] = KnEnumReflection.ReflectionOffset(data.offsetFlag);
			row["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag);
			row["volume"] = data.volume;
			row["price"] = data.price.ToString(digit);
			// Commission is always shown with two decimals, e.g. 3.456 becomes "3.46".
			row["commission"] = data.commission.ToString("0.00");
			row["tradeDate"] = data.tradeDate;
			row["tradeTime"] = data.tradeTime;
			row["tradeType"] = KnEnumReflection.ReflectionTradeType(data.tradeType);
			row["operatorID"] = data.operatorID;
			row["tradeID"] = data.tradeID;
			row["orderIndex"] = data.orderIndex.ToString("0");

			return row;
		}

		/// <summary>
		/// 转换多行记录
		/// </summary>
		/// <param name="datas"></param>
		/// <returns></returns>
		private Dictionary<string,DataRow> StructToDataRows(List<KNTTradeField> datas)
		{
			// Builds one row per trade in structTable and returns them keyed by the same trade key
			// used for tradeBuffer.
			Dictionary<string, DataRow> gridDatas = new Dictionary<string,DataRow>();
			KNInstrumentField tempInstrument = new KNInstrumentField();                                            /* 合约临时数据结构 */
			string digit = string.Empty;
			string key = string.Empty;

			// Rows from the previous batch are dropped first, so the table holds only this batch.
			structTable.Rows.Clear();

			foreach (var data in datas)
			{
				KnDataCenter.GetInstrumentInfo(data.instrumentID, ref tempInstrument);
				digit = KnFuncHelp.GetPriceFormat(tempInstrument.dbPriceTick);                                       /* 小数点位 */

				structTable.Rows.Add(string.Empty);
				// The row just added is always the last one in the table.
				var row = structTable.Rows[structTable.Rows.Count - 1];

				// Each name here must be a column of structTable, which IniGridColumns takes from
				// the grid; CheckColumn guarantees all thirteen names exist.
				row["instrumentID"] = data.instrumentID;
				row["direction"] = KnEnumReflection.ReflectionDirection(data.direction);
				row["offsetFlag"] = KnEnumReflection.ReflectionOffset(data.offsetFlag);
				row["hedgeFlag"] = KnEnumReflection.ReflectionHedgeFlag(data.hedgeFlag);
				row["volume"] = data.volume;
				row["price"] = data.price.ToString(digit);
				row["commission"] = data.commission.ToString("0.00");
				row["tradeDate"] = data.tradeDate;
				row["tradeTime"] = data.tradeTime;
				row["tradeType"] = KnEnumReflection.ReflectionTradeType(data.tradeType);
				row["operatorID"] = data.operatorID;
				row["tradeID"] = data.tradeID;
				row["orderIndex"] = data.orderIndex;
				// A list drained from tradeBuffer already has unique keys, so Add does not meet a
				// duplicate here.
				key = KnDataCenter.GetTradeDetailFieldKey(data);

				gridDatas.Add(key, row);
			}

			return gridDatas;
		}

		/// <summary>
		/// 初始化表格
		/// </summary>
		private void InitTable()
		{
			// Rebuilds the row layout from the grid's column names, with every column typed as
			// string.
			structTable = new DataTable();                                                                                             /* 成交数据结构 */

			var columnNames = grid.GetColumnNames();
			foreach (var item in columnNames)
				structTable.Columns.Add(item, typeof(string));
		}

		/// <summary>
		/// 初始化表格
		/// </summary>
		private void IniGrid()
		{
			// Builds the grid with the current record style, then its columns and footers,
			// scrollbars and handlers, and finally docks it into pnlMain.
			grid = new TorriBex.KnUserGrid.KnUserGrid();                                                          /* 成交视图 */
			this.grid.Name = "TradeDetail";

			grid.SetGridUserStyle(recordStyle.recordGridStyle);

			// Columns must exist before ResetFooters and the scrollbar setup that follow.
			IniGridColumns();
			grid.ResetFooters();

			grid.SetHScrollBar();
			grid.SetHScrollBarVisible(true);
			grid.SetScrollBarStyle(true, recordStyle.recordGridStyle.GridHScrollBarStyle);
			grid.SetScrollBarStyle(false, recordStyle.recordGridStyle.GridVScrollBarStyle);
			grid.SetToolStripStyle(recordStyle.recordGridStyle.toolStripStyle);

			// Cell colouring, the right-click menu and column-layout persistence are wired here.
			grid.OnCustomColumnDrawCell += grid_OnCustomColumnDrawCell;
			grid.GridMouseClickEvent += grid_GridMouseClickEvent;
			grid.OnChangeGridColumns += grid_OnChangeGridColumns;

			pnlMain.Controls.Add(this.grid);
			grid.BringToFront();
			grid.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// 重设后台缓存表格样式
		/// </summary>
		void grid_OnChangeGridColumns()
		{
			// Called when the user changes columns in the grid; the new layout is cached and saved
			// to the same file IniGridColumns loads.
			gridColumnStyles = grid.GetGridColumnsStyle(); //更新后台缓存样式

			KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Properties.Resources.RecordGridColumnsFilePath);	/* 存储成交表格列 */
		}

		/// <summary>
		/// 绘制列
		/// </summary>
		/// <param name="rowColumn"></param>
		void grid_OnCustomColumnDrawCell(ref KnUserCell rowColumn, Color defaultColor)
		{
			// Resets to the default colour first so columns not handled below keep it.
			rowColumn.TextColor = defaultColor;

			switch (rowColumn.ColumnName)
			{
				case "direction":
					// Compares the displayed text with the display text for Buy: buy rows are red
					// and left-aligned, all other directions green and right-aligned.
					rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? Color.Red : Color.Green;
					rowColumn.ColumnAlignment = rowColumn.Text == KnEnumReflection.ReflectionDirection(KNTDirection.Buy) ? GridColumnAlignment.Left : GridColumnAlignment.Right;
					break;
				case "offsetFlag":
					// Open shows red; any other offset text shows green.
					rowColumn.TextColor = rowColumn.Text == KnEnumReflection.ReflectionOffset(KNTOffset.Open) ? Color.Red : Color.Green;
					break;
			}
		}

		/// <summary>
		/// 显示表格菜单
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <param name="selectRowKey"></param>
		/// <param name="selectColumnName"></param>
		void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
		{
			// Left clicks are ignored; any other button opens the context menu at the click point.
			if (e.Button == MouseButtons.Left)
				return;

			// Renderer is assigned on each show so it reflects the latest SetToolStripType from a
			// style change.
			menuStrip.Renderer = renderer;
			menuStrip.Show(this.PointToScreen(e.Location));
		}

		/// <summary>
		/// 创建默认表格
		/// </summary>
		private void CreateDefaultColume()
		{
			// Starts from an empty dictionary because DealUserGridColumn adds each style with
			// Dictionary.Add.
			gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();

			var columnFont = recordStyle.recordGridStyle.RowUseFont;                                                               /* 列头字体 */

			// Each column's x is the previous x plus the previous width, e.g. direction at 80 = 0
			// + 80 and offsetFlag at 130 = 80 + 50, ending with operatorID at 845.
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "instrumentID", "合约代码", 0, 0, 80, columnFont, true, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "direction", "方向", 1, 80, 50, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "offsetFlag", "开平", 2, 130, 50, columnFont, false, FooterType.Number);
			// Only instrumentID, volume and commission draw a footer: a count for instrumentID,
			// and sums for volume and commission, the latter formatted "0.00".
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "volume", "成交手数", 3, 180, 65, columnFont, true, FooterType.Sum);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "commission", "手续费", 4, 245, 65, columnFont, true, FooterType.Sum, "0.00");
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "price", "成交价", 5, 310, 60, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tradeID", "成交编号", 6, 370, 80, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "orderIndex", "报单编号", 7, 450, 75, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tradeDate", "成交日期", 8, 525, 80, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tradeTime", "成交时间", 9, 605, 80, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "tradeType", "成交类型", 10, 685, 100, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "hedgeFlag", "投保", 11, 785, 60, columnFont, false, FooterType.Number);
			DealUserGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "operatorID", "操作员", 12, 845, 100, columnFont, false, FooterType.Number);
			
		}

		/// <summary>
		/// 初始化表格列属性
		/// </summary>
		public void IniGridColumns()
		{
			// Leaves existing columns alone, so the layout is built only once per grid.
			if (grid.GetColumnCount() != 0)
				return;

			// The saved layout is used only if it holds exactly the thirteen expected names;
			// otherwise defaults are created and written over the file.
			gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(Properties.Resources.RecordGridColumnsFilePath);/* 获取成交表格列属性 */

			if (CheckColumn(gridColumnStyles))
				grid.InitilazeColumns(gridColumnStyles);													/* 按已存配置 */
			else
			{
				CreateDefaultColume();                                  /* 创建默认列 */
				KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Properties.Resources.RecordGridColumnsFilePath);	/* 存储成交表格列 */
			}

			grid.SetColumnWidth();
			grid.UpdateColumnSort();
			// Row layout for StructToDataRow(s) comes from the grid's own columns, keeping row
			// cell names and grid columns in step.
			structTable = grid.GetColumnsTable();
		}

		/// <summary>
		/// 检查表格列头
		/// </summary>
		/// <param name="gridColumns"></param>
		/// <returns></returns>
		private bool CheckColumn(Dictionary<string, KnGridColumnStyle> gridColumns)
		{
			// Null means nothing could be loaded; a different count or any missing name also
			// rejects the layout, so extra or renamed columns trigger defaults.
			if (gridColumns == null)
				return false;

			if (gridColumnStyles.Count != ColumnList.Count)
				return false;

			foreach (var columnName in ColumnList)
			{
				if (!gridColumnStyles.ContainsKey(columnName))
					return false;
			}

			return true;
		}

		/// <summary>
		/// 设置列属性
		/// </summary>
		/// <param name="knGridColumn"></param>
		/// <param name="columnStyle"></param>    
		/// <param name="isDrawFooter"></param>
		/// <param name="footerType"></param>
		/// <param name="footerFormat"></param>
		/// <returns></returns>
		private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string columnName, string caption, int columnIndex, int X, int width, Font columnFont, bool isDrawFooter = false, FooterType footerType = FooterType.Number, string footerFormat = "0")
		{
			// Every default column starts as a left-aligned, left-fixed string column with a
			// minimum width of 40 and colours from the current record grid style.
			KnGridColumnField gridColumn = new KnGridColumnField
			{
				dataType = GridColumnDataType.String,			 /* 数据类型  */
				fixType = GridColumnFixed.FixedLeft,					 /* 停留 */
				name = columnName,                               /* 列名 */
				caption = caption,                               /* 标题 */
				visible = true,                                  /* 是否可见 */          
				isShowInSet = true,								 /* 是否在设置界面显示 */
				isCheckChange = false,                           /* 检查变化 */
				isCheckRiseFall = false,                         /* 检查升跌  */
				isAllowSetColor = false,                         /* 允许设置颜色 */
				isAllowSetAlignment = false,                     /* 允许设置对齐 */
				isPriceData = false,                             /* 是否价格列 */
				isDrawFooter = isDrawFooter,                     /* 状态栏 */
				isSelectToMove = false,                          /* 选中不变 */
				drawChangeColumnIco = false,                     /* 报价推送 */
				columnFont = columnFont,                         /* 列字体 */
				backColor = recordStyle.recordGridStyle.GridBackColor,                         /* 背景色 */
				foreColor = recordStyle.recordGridStyle.GridForeColor,                         /* 前景色 */
				x = X,                                           /* 左边距 */
				columnWidth = width,                             /* 列宽 */
				widthRatio = 1.0f,                               /* 比率 */
				minColumnWidth = 40,							 /* 最小宽度 */
				columnIndex = columnIndex,                       /* 列号 */
				dropList = new List<string>(),					 /* 下拉列表 */
				footerType = footerType,                         /* 状态栏统计类型 */
				footerFormat = footerFormat,                     /* 状态栏统计格式 */
				columnAlignment = GridColumnAlignment.Left,		 /* 列对齐 */
				headerAlignment = GridColumnAlignment.Left		 /* 表头对齐 */
			};

			// Only these two columns allow the user to change colour and alignment, matching the
			// custom drawing in grid_OnCustomColumnDrawCell.
			if (columnName == "direction" || columnName == "offsetFlag")
			{
				gridColumn.isAllowSetColor = true;
				gridColumn.isAllowSetAlignment = true;
			}

			// Numeric and ID columns are right-aligned in both cells and header.
			if (columnName == "volume" || columnName == "commission" || columnName == "price" ||
					columnName == "tradeID" || columnName == "orderIndex" || columnName == "orderIndex")
			{
				gridColumn.columnAlignment = GridColumnAlignment.Right;
				gridColumn.headerAlignment = GridColumnAlignment.Right;
			}

			// The same field fills both the grid column and the persisted style, so the saved file
			// matches what the grid shows.
			knGridColumn.IniUserGridColumn(gridColumn);
			columnStyle.IniUserGridColumn(gridColumn);

			grid.AddColumn(knGridColumn);
			// Keyed by the style's Name; a repeated name would make Add throw.
			gridColumnStyles.Add(columnStyle.Name, columnStyle);

			return gridColumn;
		}

		/// <summary>
		/// 设置列属性
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnSetColumnsStyle_Click(object sender, EventArgs e)
		{
			// Reads the confirmation flag right after sending the show request; when it is false
			// the layout is left unchanged.
			gridColumnStyles = grid.GetGridColumnsStyle();                  /* 获取记录表格列 */
			KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDCOLUMNFORM, grid.GetGridColumnsStyle(), "成交明细");
			var msgState = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);

			if (!msgState)
				return;

			// The edited layout replaces the columns, then widths, index order, footers and
			// drawing are redone before it is saved to file.
			gridColumnStyles = (Dictionary<string, KnGridColumnStyle>)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDCOLUMNSTYLES);
			grid.ResetColumns(gridColumnStyles);
			grid.SetColumnWidth();
			grid.UpdateColumnSortByIndex();
			grid.ResetFooters();
			grid.RefreshBitmap();

			KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Properties.Resources.RecordGridColumnsFilePath);
		}

		/// <summary>
		/// 设置表格样式
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnSetGridStyle_Click(object sender, EventArgs e)
		{
			// Sends Copy() of the current style together with the adapter type; recordStyle is
			// replaced only when the user confirms.
			KnAdapters.SendMessage(KnAdapter.ADAPTERSETGRID, KnOperMessage.SHOWSETGRIDSTYLEFORM, 
				recordStyle.recordGridStyle.Copy(), "成交明细", adapter.GetAdapterType());           /* 发送历史记录类型和表格样式属性 */
			var msgState = (bool)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETISCONFIRMTOSETGRID);                       /* 获取消息状态 */
			if (!msgState)
				return;

			recordStyle.recordGridStyle = (KnGridStyle)KnAdapters.GetAssignData(KnAdapter.ADAPTERSETGRID, KnOperMessage.GETSETGRIDSTYLE);              /* 获取成交表格样式 */

			// The new grid style is applied to all column styles, which are then saved, and copied
			// into the grid's own user style object.
			grid.SetGridColumnsStyle(gridColumnStyles, recordStyle.recordGridStyle, new List<string>());
			KnDealBinaryFile.SaveBinaryFile(gridColumnStyles, Properties.Resources.RecordGridColumnsFilePath);	/* 存储成交表格列 */
			KnClassPropertyHelper.AssignmentClass(recordStyle.recordGridStyle, grid.UserGridStyle);

			grid.SetColumnWidth();
			grid.RefreshBitmap();
		}

		/// <summary>
		/// 显示全部数据
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnShowAllData_Click(object sender, EventArgs e)
		{
			// Clears the grid's row filter so every row is shown again.
			grid.ClearRowFiter();
		}

		/// <summary>
		/// 导出表格数据
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void btnExportData_Click(object sender, EventArgs e)
		{
			if (grid == null)
				return;

			// Export needs an existing directory at the configured ImportPath; otherwise an error
			// dialog is shown and nothing is written.
			if (!System.IO.Directory.Exists(KnDataCenter.IndividualConfig.ImportPath))
			{
				KnMessageShow.ShowDialog("导出数据默认路径未设置，请设置后再导出数据！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Error, null);
				return;
			}

			// Writes the grid contents to "成交数据.csv" in that directory and reports the outcome in
			// a dialog.
			if (grid.ExportDataToExcle(KnDataCenter.IndividualConfig.ImportPath, "成交数据.csv"))
				KnMessageShow.ShowDialog("导出表格数据成功！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information, null);
			else
				KnMessageShow.ShowDialog("导出表格数据失败！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information, null);
		}

		private void tradeBufferThreadFunc()
		{
			while (true)
			{
				// Polls every 100 ms; the checks below skip work until there is data and a grid
				// with a created handle, which Invoke needs.
				Thread.Sleep(100);
				if (tradeBuffer.Count == 0 || grid == null || !grid.IsHandleCreated)
					continue;

				List<KNTTradeField> datas = new List<KNTTradeField>();
				// Copies the values and clears the buffer inside the lock, so a trade arriving
				// meanwhile falls into the next round.
				lock (tradeBuffer)
				{
					foreach (var item in tradeBuffer.Values)
					{
						datas.Add(item);
					}
					tradeBuffer.Clear();
				}

				// Pushing happens outside the lock, so adapter callbacks can keep filling the
				// buffer while the grid draws this batch.
				PushData(datas);
			}
		}
	}
}
