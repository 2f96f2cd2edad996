/*
 * Lets the user edit stop-loss and take-profit point settings for each instrument and trade
 * direction, with a grid of saved entries on the left and an editor panel on the right. On load
 * the form styles its controls and builds the grid columns, either from a saved layout file or by
 * reflecting the public fields of KnAutoRiskControl. It then fills the instrument dropdown with
 * tradable instruments and loads the current list from KnRiskControlCenter into both the grid and
 * the shared controlList field. Grid clicks, row selection and dropdown changes call
 * ChangeShowKey, which copies a matching entry into the editors. Submit and Delete change the grid
 * and controlList together, keyed by InstrumentID plus the direction's enum name. Only the OK
 * button passes controlList to KnRiskControlCenter.SetAutoRiskList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorriBex.KnFrameForm;
using TorriBex.KnButton;
using TorriBex.KnUserGroupBox;
using TorriBex.KnNumberUpDown;
using ElteRio;
using DorriVik;
using System.Reflection;
using TorriBex.KnUserDropDown;
using TorriBex.KnUserDevideLine;
using DorriVik.BravaTor;
using ElteRio.RiskControl;
using TorriBex.KNGrid;
using System.Linq;

namespace KNRiskConfirm
{
    public class KnRiskControlSet : KnFrameForm
    {
        private IContainer components;
        private Label labFlag;
        private Label labUpPoint;
        private Label labDownPoint;
        private Label labDirection;
        private Label labInstrument;
        private KnButton btnCancel;
        private KnButton btnOk;
        private KnButton btnSubmit;
        private KnButton btnDel;

        private TorriBex.KNGrid.KnGrid grid;                        //表格
        private Dictionary<string, KnGridColumnStyle> gridColumnStyles;  //所有表头
        /// <summary>
        /// Despite its name, SendData clears this before every push, so it holds at most one row at
        /// a time, keyed by InstrumentID plus the direction name.
        /// </summary>
        private Dictionary<string, DataRow> gridDataSource = new Dictionary<string, DataRow>();//用来保存所有行信息
        /// <summary>
        /// The constructor replaces this with the caller's style; Load reads many of its members.
        /// </summary>
        private KnRiskPointStyle style = new KnRiskPointStyle();
        /// <summary>
        /// IniGridColums replaces this with an empty table shaped like the grid's columns, and
        /// StructToDataRow reuses its single row for every record.
        /// </summary>
        private DataTable structTable = new DataTable();
        private Panel pnlGrid;
        private KnUserDevideLine devideLine;
        private KnUserGroupBox gbControl;
        private KnUserDropDown comInstrument;
        private KnUserDropDown comDirection;
        private KnUserDropDown comFlag;
        private KnNumberUpDown upDownStop;
        private KnNumberUpDown upDownPorfit;

        // 合约列表
        private List<string> InstrumentList = new List<string>();

        /// <summary>
        /// The style argument must be non-null, because Load dereferences its members.
        /// </summary>
        public KnRiskControlSet(KnRiskPointStyle style)
        {
            InitializeComponent();

            // InitializeComponent does not create the grid, so it is built here and placed in
            // pnlGrid; Load later docks it to fill the panel.
            if (grid == null)
            {
                grid = new TorriBex.KNGrid.KnGrid();
            }
            this.pnlGrid.Controls.Add(grid);

            this.style = style;
        }

        /// <summary>
        /// The order matters here. IniGrid must come before IniColumsData, because StructToDataRow
        /// needs structTable's columns. The dropdowns must be filled before the selection handlers
        /// are attached.
        /// </summary>
        private void PointSet_Load(object sender, EventArgs e)
        {
            this.Text = "止盈止损点数设置";

            this.SetFrameStyle(this.style.fromStyle);
            this.labInstrument.ForeColor = this.style.TypeFaceColor;
            this.labUpPoint.ForeColor = this.style.TypeFaceColor;
            this.labFlag.ForeColor = this.style.TypeFaceColor;
            this.labDownPoint.ForeColor = this.style.TypeFaceColor;
            this.labDirection.ForeColor = this.style.TypeFaceColor;
            this.upDownStop.SetNumberUpDownStyle(this.style.numberStyle);
            this.upDownPorfit.SetNumberUpDownStyle(this.style.numberStyle);
            this.btnSubmit.SetButtonStyle(style.btnStyle);
            this.btnDel.SetButtonStyle(style.btnStyle);
            this.btnOk.SetButtonStyle(style.btnStyle);
            this.btnCancel.SetButtonStyle(style.btnStyle);
            this.devideLine.SetStyle(style.devideLineStyle);
            this.gbControl.SetStyle(style.groupBoxStyle);

            this.comInstrument.SetStyle(style.comboxStyle);
            this.comDirection.SetStyle(style.comboxStyle);
            this.comFlag.SetStyle(style.comboxStyle);
            this.grid.Dock = DockStyle.Fill;

            IniGrid();

            // The instrument box accepts typed text, so btnSubmit_Click checks the value against
            // InstrumentList. The other two boxes only offer their fixed items, which
            // DirectionToEnum and FlagToEnum map back to enums.
            this.comInstrument.DropDownStyle = DropDownStyle.DropDown;
            this.comDirection.DropDownStyle = DropDownStyle.DropDownList;
            this.comFlag.DropDownStyle = DropDownStyle.DropDownList;

            InitInstruments();

            this.comDirection.AddItems(new List<string>() { "买", "卖" });
            this.comDirection.SelectIndex = 0;

            this.comFlag.AddItems(new List<string>() { "生效", "停止" });
            this.comFlag.SelectIndex = 0;

            // Loads the stored settings into controlList and pushes each one into the grid.
            IniColumsData();
            // Lowers the designer's maximum of 99999 to 1000 for both point editors.
            this.upDownStop.MaxValue = 1000;
            this.upDownStop.MinValue = 0;
            this.upDownStop.ValueText = "0";

            this.upDownPorfit.MaxValue = 1000;
            this.upDownPorfit.MinValue = 0;
            this.upDownPorfit.ValueText = "0";

            // The handlers are attached after the initial selections are set, so those assignments
            // do not reach ChangeShowKey; the explicit call below runs it once for the starting
            // selection instead.
            this.comInstrument.SelectedIndexChanged += new KnUserDropDown.SelectedIndexChange(comInstrument_SelectedIndexChanged);
            this.comDirection.SelectedIndexChanged += new KnUserDropDown.SelectedIndexChange(comDirection_SelectedIndexChanged);

            if (this.comInstrument.Value != null&& this.comInstrument.Value.ToString() != string.Empty)
            {
                ChangeShowKey(this.comInstrument.Value.ToString(),
                        DirectionToEnum(this.comDirection.Text));
            }
        }

        /// <summary>
        /// 初始化合约码列表
        /// </summary>
        private void InitInstruments()
        {
            // Clearing the list first keeps InstrumentList in step with the dropdown if this runs
            // again.
            InstrumentList.Clear();

            DataTable dt = new DataTable();
            dt.Columns.Add("display", typeof(string));
            dt.Columns.Add("value", typeof(string));

            foreach (KNInstrumentField instrumentInfo in KnDataCenter.GetAllInstrumentInfo())
            {
                // Only instruments that pass JudgeTradeAuthority are offered. Each row shows
                // "ID(name)" and carries the plain ID as its value.
                if (KnDataCenter.JudgeTradeAuthority(instrumentInfo.fieldType))
                {
                    InstrumentList.Add(instrumentInfo.szInstrumentID);
                    dt.Rows.Add(new object[] { instrumentInfo.szInstrumentID + "(" + instrumentInfo.szInstrumentName + ")", instrumentInfo.szInstrumentID });
                }
            }

            this.comInstrument.DataSource = dt;
            this.comInstrument.DisplayMember = "display";
            this.comInstrument.ValueMember = "value";

            // With no tradable instruments, nothing is selected; the handlers and Submit check
            // comInstrument.Value before using it.
            if (dt.Rows.Count == 0)
            {
                return;
            }

            // 初值选择第一个
            this.comInstrument.SelectIndex = 0;
        }

        /// <summary>
        /// A direction change reloads the editors for the same instrument with the new direction.
        /// </summary>
        private void comDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comInstrument.Value== null || this.comInstrument.Value.ToString() == string.Empty)
            {
                return;
            }
            ChangeShowKey(this.comInstrument.Value.ToString(),
                       DirectionToEnum(this.comDirection.Text));
        }

        private void comInstrument_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.comInstrument.Value == null || this.comInstrument.Value.ToString() == string.Empty)
            {
                return;
            }
            ChangeShowKey(this.comInstrument.Value.ToString(),
                        DirectionToEnum(this.comDirection.Text));
        }

        private void IniColumsData()
        {
            // controlList is still null on the first call; it is replaced by whatever
            // GetAutoRiskList returns, and each entry is then pushed to the grid one at a time.
            controlList = KnRiskControlCenter.GetAutoRiskList(controlList);
            foreach(KnAutoRiskControl info in controlList.autoRiskControlList)
            {
                SendData(info);
            }
        }

        private void IniGridColums()
        {
            // If the saved layout loads, it defines the columns; otherwise the columns are
            // generated from KnAutoRiskControl's public fields and saved.
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(".\\DataConfig\\StopLossPointSetColumns.dat");
            if (gridColumnStyles != null)
                grid.InitilazeColumns(gridColumnStyles);
            else
            {
                gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
                int nColumnIndex = 0;
                int x = 0;
                Font columnFont = KnFontHelper.GetFont("宋体", "13");
                // Each generated column is 100 wide, and x accumulates the widths, so the first
                // three columns start at x = 0, 100 and 200.
                FieldInfo[] fieldinfos = typeof(KnAutoRiskControl).GetFields();
                foreach (FieldInfo fieldInfo in fieldinfos)
                {
                    KnUserGridColumn userGridColumn = new KnUserGridColumn();
                    KnGridColumnStyle columnStyle = new KnGridColumnStyle();
                    KnGridColumnField knGridColumn = DealUserPositionGridColumn(userGridColumn, columnStyle, fieldInfo.Name, nColumnIndex, x, columnFont);
                    userGridColumn.IniUserGridColumn(knGridColumn);
                    columnStyle.IniUserGridColumn(knGridColumn);
                    // Duplicate names are skipped; the column index and x only advance for columns
                    // that are actually added.
                    if (!grid.ContainColumn(userGridColumn.Name))
                    {
                        grid.AddColumn(userGridColumn);
                        gridColumnStyles.Add(columnStyle.Name, columnStyle);

                        ++nColumnIndex;
                        x += userGridColumn.ColumnWidth;
                    }
                }

                // Writing the generated layout means the next load takes the file branch instead.
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, ".\\DataConfig\\StopLossPointSetColumns.dat");
            }

            // StructToDataRow writes cells by field name, so every public field of
            // KnAutoRiskControl needs a column of the same name in this table.
            structTable = grid.GetColumnsTable();
        }

        /// <summary>
        /// 设置列头信息
        /// </summary>
        private KnGridColumnField DealUserPositionGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle,
                                                string strColumnName, int columnIndex, int X, Font columnFont)
        {
            // Every column starts as a visible, unfixed string column, 100 wide with a minimum of
            // 40, using the grid style's colors and an empty caption.
            KnGridColumnField knGridColumnField = new KnGridColumnField()
            {
                dataType = GridColumnDataType.String,
                fixType = GridColumnFixed.NoFixed,
                name = strColumnName,
                caption = "",
                visible = true,
                isCheckChange = false,
                isCheckRiseFall = false,
                isPriceData = false,
                isDrawFooter = false,
                isSelectToMove = false,
                drawChangeColumnIco = false,
                columnFont = columnFont,
                backColor = style.gridStyle.GridBackColor,
                foreColor = style.gridStyle.GridForeColor,
                x = X,
                columnWidth = 100,
                widthRatio = 1f,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType = FooterType.Number,
                columnAlignment = GridColumnAlignment.Middle
            };

            // Only these five field names get captions; any other field keeps the empty caption.
            switch (strColumnName)
            {

                case "InstrumentID":
                    knGridColumnField.caption = "合约";
                    break;
                case "Direction":
                    knGridColumnField.caption = "方向";
                    break;
                case "LossPoint":
                    knGridColumnField.caption = "止损点数";
                    break;
                case "ProfitPoint":
                    knGridColumnField.caption = "止盈点数";
                    break;
                case "Status":
                    knGridColumnField.caption = "状态";
                    break;
            }

            return knGridColumnField;
        }

        /// <summary>
        /// 初始化Grid
        /// </summary>
        private void IniGrid()
        {
            // Copies the style's grid settings onto the grid before the columns are built.
            KnClassPropertyHelper.AssignmentClass<KnGridStyle, KnUserGridStyle>(style.gridStyle, this.grid.UserGridStyle);
            IniGridColums();
            this.grid.SetHScrollBar();
            this.grid.SetHScrollBarVisible(false);
            this.grid.SetFinishReceiveCacheData(true);
            this.grid.SetColumnWidth();
            // The column-moved, width and double-click handlers are empty; only the click and
            // row-selection handlers act.
            this.grid.ColumnMovedEvent += new KnGrid.ColumnMoved(positionGrid_ColumnMovedEvent);
            this.grid.SetWidthValidEvent += new KnGrid.SetWidthValid(positionGrid_SetWidthValidEvent);
            this.grid.GridMouseClickEvent += new KnGrid.GridMouseClick(this.gridview_GridMouseClickEvent);
            this.grid.SelectRowChangedEvent += new KnGrid.SelectRowChanged(positionGrid_SelectRowChangedEvent);
            this.grid.GridDoubleMouseClickEvent += new KnGrid.GridDoubleMouseClick(this.positionGrid_GridDoubleMouseClickEvent);
        }

        /// <summary>
        /// 鼠标点击Grid事件
        /// </summary>
        private void gridview_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            // Cells are read back as displayed text, so Direction comes back as "买" or "卖", which
            // DirectionToEnum maps to Buy or Sell.
            object instrument = this.grid.GetRowCellText("InstrumentID", selectRowKey);
            if(instrument==null)
            {
                return;
            }
            object Direction = this.grid.GetRowCellText("Direction", selectRowKey);
            if (Direction == null)
            {
                return;
            }
            ChangeShowKey(instrument.ToString(),
                DirectionToEnum(Direction.ToString()));
        }

        /// <summary>
        /// The row key is the instrument plus the direction's enum name, for example "X1" + Buy
        /// gives "X1Buy". If that row exists and controlList has a matching entry, the editors show
        /// its values. Otherwise they reset to 0, 0 and "生效".
        /// </summary>
        private void ChangeShowKey(string selectRowKey,KNTDirection direction)
        {
            if (this.grid.ContainRow(selectRowKey+direction.ToString()))
            {
                KnAutoRiskControl info = controlList.autoRiskControlList.Find(
                    (KnAutoRiskControl data) => { return (data.InstrumentID == selectRowKey && data.Direction == direction); });
                if (info == null)
                {
                    this.upDownStop.ValueText = "0";
                    this.upDownPorfit.ValueText = "0";
                    this.comFlag.ShowText = "生效";
                    return;
                }
                // Also moves the instrument and direction boxes to the entry, so a grid click
                // lines the editor up with the clicked row.
                this.comInstrument.Value = info.InstrumentID;
                this.comDirection.ShowText = (info.Direction == KNTDirection.Buy ? "买" : "卖");
                this.upDownStop.ValueText = info.LossPoint.ToString();
                this.upDownPorfit.ValueText = info.ProfitPoint.ToString();
                this.comFlag.ShowText = (info.Status == KnRiskPointSetFlag.TakeEffect ? "生效" : "停止");
            }
            else
            {
                this.upDownStop.ValueText = "0";
                this.upDownPorfit.ValueText = "0";
                this.comFlag.ShowText = "生效";
            }
        }

        /// <summary>
        /// 添加数据
        /// </summary>
        private void SendData  (KnAutoRiskControl data)
        {
            // Clearing first means PushData receives only this record. A new dictionary is built
            // for each call.
            gridDataSource.Clear();
            DataRow dr = StructToDataRow(typeof(KnAutoRiskControl), data);
            UpdateDataSource(data.InstrumentID + data.Direction.ToString(), dr);
            this.grid.PushData(gridDataSource.ToArray().ToDictionary(p => p.Key, p => p.Value));
        }

        /// <summary>
        /// 更新需要添加的数据
        /// </summary>
        private void UpdateDataSource(string key, DataRow dr)
        {
            // A null row is ignored, and an existing key has its row replaced rather than added
            // again.
            if (dr == null)
            {
                return;
            }

            if (gridDataSource.ContainsKey(key))
            {
                gridDataSource[key] = dr;
            }
            else
            {
                gridDataSource.Add(key, dr);
            }
        }


        /// <summary>
        /// Clears structTable, adds one row, and fills each column from the field of the same name.
        /// The enum names Buy, Sell, Stop and TakeEffect become "买", "卖", "停止" and "生效"; a
        /// LossPoint of 5 becomes "5". Every field value must be non-null, because ToString is
        /// called on it. The same table row object is returned on every call.
        /// </summary>
        private DataRow StructToDataRow(Type type, object data)
        {
            FieldInfo[] fieldInfos = type.GetFields();

            structTable.Rows.Clear();
            structTable.Rows.Add(new[] { "" });

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                string str = fieldInfo.GetValue(data).ToString();
                if(str== "Buy")
                {
                    str = "买";
                }
                else if(str == "Sell")
                {
                    str = "卖";
                }
                else if(str == "Stop")
                {
                    str = "停止";
                }
                else if(str == "TakeEffect")
                {
                    str = "生效";
                }
                structTable.Rows[0][fieldInfo.Name] = str;
            }

            return structTable.Rows[0];
        }

        /// <summary>
        /// Registered in IniGrid; double-clicks have no effect.
        /// </summary>
        private void positionGrid_GridDoubleMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey)
        {

        }

        /// <summary>
        /// 选择改变
        /// </summary>
        private void positionGrid_SelectRowChangedEvent(object sender, int selectIndex, string instrumentId, MouseEventArgs e, string selectColumn)
        {

            // instrumentId here is the grid row key and is used just like selectRowKey in the
            // click handler.
            object instrument = this.grid.GetRowCellText("InstrumentID", instrumentId);
            if (instrument == null)
            {
                return;
            }
            object Direction = this.grid.GetRowCellText("Direction", instrumentId);
            if (Direction == null)
            {
                return;
            }
            ChangeShowKey(instrument.ToString(),
                DirectionToEnum(Direction.ToString()));
        }

        private void positionGrid_SetWidthValidEvent(object sender, int valid, int width)
        {

        }

        private void positionGrid_ColumnMovedEvent(object sender, string columnName, int nowColumnIndex)
        {

        }

        /// <summary>
        /// 提交
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // The null checks guard each editor before the record is built; a blank instrument
            // value still passes here but fails the InstrumentList check below.
            if (this.comInstrument.Value == null)
            {
                MessageBox.Show("合约不能为空！", "系统提示");
                return;
            }
            if (this.comFlag.Text == null)
            {
                MessageBox.Show("状态不能为空！", "系统提示");
                return;
            }
            if (this.comDirection.Text == null)
            {
                MessageBox.Show("方向不能为空！", "系统提示");
                return;
            }

            // The instrument box is editable, so typed text is rejected unless it is one of the
            // tradable IDs loaded in InitInstruments.
            if(!InstrumentList.Contains(this.comInstrument.Value.ToString()))
            {
                MessageBox.Show("合约代码不存在！", "系统提示");
                return;
            }

            KnAutoRiskControl param = new KnAutoRiskControl();
            param.InstrumentID = this.comInstrument.Value.ToString();
            param.Direction = DirectionToEnum(this.comDirection.Text);
            // Convert.ToInt32 needs whole-number text; text such as "1.5" throws FormatException.
            param.LossPoint = Convert.ToInt32(this.upDownStop.ValueText);
            param.ProfitPoint = Convert.ToInt32(this.upDownPorfit.ValueText);
            param.Status = FlagToEnum(this.comFlag.Text);
            // The grid is updated first; controlList is then brought in line with it below.
            SendData(param);

            KnAutoRiskControl source = controlList.autoRiskControlList.Find((KnAutoRiskControl i) => {
                return (i.InstrumentID == param.InstrumentID && i.Direction == param.Direction); });
            // controlList holds at most one entry for each instrument and direction pair;
            // replacing an entry removes the old one and appends the new one, so it moves to the
            // end of the list.
            if (source==null)
            {
                controlList.autoRiskControlList.Add(param);
            }
            else
            {
                controlList.autoRiskControlList.Remove(source);
                controlList.autoRiskControlList.Add(param);
            }
        }

        /// <summary>
        /// Any text other than "生效", including empty text, maps to Stop.
        /// </summary>
        private KnRiskPointSetFlag FlagToEnum(string str)
        {
            if (str == "生效")
            {
                return KnRiskPointSetFlag.TakeEffect;
            }
            else
            {
                return KnRiskPointSetFlag.Stop;
            }
        }

        /// <summary>
        /// Any text other than "买" maps to Sell; this handles both the dropdown text and grid cell
        /// text.
        /// </summary>
        private KNTDirection DirectionToEnum(string str)
        {
            if (str == "买")
            {
                return KNTDirection.Buy;
            }
            else
            {
                return KNTDirection.Sell;
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            // Delete acts on the editor's instrument and direction, not on the grid selection. The
            // grid row and the list entry are removed independently, and a missing list entry is
            // simply skipped.
            if (this.comInstrument.Value == null||this.comInstrument.Value.ToString()==string.Empty)
                return;
            string instrument = this.comInstrument.Value.ToString();
            KNTDirection direction = DirectionToEnum(this.comDirection.Text);
            grid.RemoveRow(instrument + direction.ToString());
            KnAutoRiskControl source = controlList.autoRiskControlList.Find((KnAutoRiskControl data) => { return
                    (data.InstrumentID == instrument && data.Direction == direction); });
            if (source != null)
                controlList.autoRiskControlList.Remove(source);
        }
        /// <summary>
        /// Null until IniColumsData fills it. The grid handlers, Submit, Delete and OK all read or
        /// change this one list.
        /// </summary>
        KnAutoRiskControlList controlList;
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The only place the edited list is handed back to KnRiskControlCenter.
            KnRiskControlCenter.SetAutoRiskList(controlList);
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without passing controlList to KnRiskControlCenter.
            this.Close();
        }


        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when disposing and only if it was created, then
            // lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSubmit = new TorriBex.KnButton.KnButton();
            this.btnDel = new TorriBex.KnButton.KnButton();
            this.labFlag = new System.Windows.Forms.Label();
            this.labUpPoint = new System.Windows.Forms.Label();
            this.labDownPoint = new System.Windows.Forms.Label();
            this.labDirection = new System.Windows.Forms.Label();
            this.labInstrument = new System.Windows.Forms.Label();
            this.btnOk = new TorriBex.KnButton.KnButton();
            this.btnCancel = new TorriBex.KnButton.KnButton();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.upDownStop = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.gbControl = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.upDownPorfit = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.comFlag = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comDirection = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comInstrument = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.gbControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.gbControl);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.pnlGrid);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.btnOk);
            this.pnlMain.Size = new System.Drawing.Size(748, 483);
            // 
            // btnSubmit
            // 
            this.btnSubmit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSubmit.ButtonText = "提交";
            this.btnSubmit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnSubmit.Location = new System.Drawing.Point(20, 361);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(93, 25);
            this.btnSubmit.TabIndex = 16;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnDel
            // 
            this.btnDel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDel.ButtonText = "删除";
            this.btnDel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnDel.Location = new System.Drawing.Point(130, 361);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(93, 25);
            this.btnDel.TabIndex = 16;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // labFlag
            // 
            this.labFlag.AutoSize = true;
            this.labFlag.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labFlag.Location = new System.Drawing.Point(16, 278);
            this.labFlag.Name = "labFlag";
            this.labFlag.Size = new System.Drawing.Size(29, 12);
            this.labFlag.TabIndex = 8;
            this.labFlag.Text = "状态";
            // 
            // labUpPoint
            // 
            this.labUpPoint.AutoSize = true;
            this.labUpPoint.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labUpPoint.Location = new System.Drawing.Point(16, 213);
            this.labUpPoint.Name = "labUpPoint";
            this.labUpPoint.Size = new System.Drawing.Size(53, 12);
            this.labUpPoint.TabIndex = 6;
            this.labUpPoint.Text = "止盈点数";
            // 
            // labDownPoint
            // 
            this.labDownPoint.AutoSize = true;
            this.labDownPoint.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labDownPoint.Location = new System.Drawing.Point(16, 148);
            this.labDownPoint.Name = "labDownPoint";
            this.labDownPoint.Size = new System.Drawing.Size(53, 12);
            this.labDownPoint.TabIndex = 4;
            this.labDownPoint.Text = "止损点数";
            // 
            // labDirection
            // 
            this.labDirection.AutoSize = true;
            this.labDirection.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labDirection.Location = new System.Drawing.Point(16, 83);
            this.labDirection.Name = "labDirection";
            this.labDirection.Size = new System.Drawing.Size(29, 12);
            this.labDirection.TabIndex = 2;
            this.labDirection.Text = "方向";
            // 
            // labInstrument
            // 
            this.labInstrument.AutoSize = true;
            this.labInstrument.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labInstrument.Location = new System.Drawing.Point(16, 18);
            this.labInstrument.Name = "labInstrument";
            this.labInstrument.Size = new System.Drawing.Size(53, 12);
            this.labInstrument.TabIndex = 0;
            this.labInstrument.Text = "合约代码";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOk.ButtonText = "确定";
            this.btnOk.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(534, 449);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(93, 25);
            this.btnOk.TabIndex = 14;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancel.ButtonText = "取消";
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(644, 449);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 25);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlGrid
            // 
            this.pnlGrid.Location = new System.Drawing.Point(3, 3);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(486, 431);
            this.pnlGrid.TabIndex = 16;
            // 
            // upDownStop
            // 
            this.upDownStop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.upDownStop.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.upDownStop.Location = new System.Drawing.Point(18, 165);
            this.upDownStop.MaxValue = 99999D;
            this.upDownStop.MinValue = 0D;
            this.upDownStop.Name = "upDownStop";
            this.upDownStop.Size = new System.Drawing.Size(201, 25);
            this.upDownStop.TabIndex = 31;
            this.upDownStop.TextChangeValidate = true;
            this.upDownStop.Tick = 1D;
            this.upDownStop.ValueText = "0";
            // 
            // devideLine
            // 
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.devideLine.IsDoubleLine = true;
            this.devideLine.IsHorizon = true;
            this.devideLine.Location = new System.Drawing.Point(3, 440);
            this.devideLine.Name = "devideLine";
            this.devideLine.Size = new System.Drawing.Size(761, 2);
            this.devideLine.TabIndex = 40;
            // 
            // gbControl
            // 
            this.gbControl.Controls.Add(this.upDownPorfit);
            this.gbControl.Controls.Add(this.upDownStop);
            this.gbControl.Controls.Add(this.comFlag);
            this.gbControl.Controls.Add(this.comDirection);
            this.gbControl.Controls.Add(this.comInstrument);
            this.gbControl.Controls.Add(this.btnSubmit);
            this.gbControl.Controls.Add(this.labInstrument);
            this.gbControl.Controls.Add(this.btnDel);
            this.gbControl.Controls.Add(this.labDirection);
            this.gbControl.Controls.Add(this.labFlag);
            this.gbControl.Controls.Add(this.labDownPoint);
            this.gbControl.Controls.Add(this.labUpPoint);
            this.gbControl.GroupName = "";
            this.gbControl.IsBorderDrawDoubleLine = false;
            this.gbControl.IsRounderRegion = false;
            this.gbControl.Location = new System.Drawing.Point(495, 3);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new System.Drawing.Size(244, 431);
            this.gbControl.TabIndex = 0;
            // 
            // upDownPorfit
            // 
            this.upDownPorfit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.upDownPorfit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.upDownPorfit.Location = new System.Drawing.Point(18, 230);
            this.upDownPorfit.MaxValue = 99999D;
            this.upDownPorfit.MinValue = 0D;
            this.upDownPorfit.Name = "upDownPorfit";
            this.upDownPorfit.Size = new System.Drawing.Size(201, 25);
            this.upDownPorfit.TabIndex = 32;
            this.upDownPorfit.TextChangeValidate = true;
            this.upDownPorfit.Tick = 1D;
            this.upDownPorfit.ValueText = "0";
            // 
            // comFlag
            // 
            this.comFlag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.comFlag.DataSource = null;
            this.comFlag.DisplayMember = "";
            this.comFlag.Imemode = System.Windows.Forms.ImeMode.Off;
            this.comFlag.IsFouse = false;
            this.comFlag.Location = new System.Drawing.Point(20, 296);
            this.comFlag.Name = "comFlag";
            this.comFlag.SelectIndex = -1;
            this.comFlag.ShowText = "";
            this.comFlag.Size = new System.Drawing.Size(201, 26);
            this.comFlag.TabIndex = 30;
            this.comFlag.Value = null;
            this.comFlag.ValueMember = "";
            // 
            // comDirection
            // 
            this.comDirection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.comDirection.DataSource = null;
            this.comDirection.DisplayMember = "";
            this.comDirection.Imemode = System.Windows.Forms.ImeMode.Off;
            this.comDirection.IsFouse = false;
            this.comDirection.Location = new System.Drawing.Point(18, 100);
            this.comDirection.Name = "comDirection";
            this.comDirection.SelectIndex = -1;
            this.comDirection.ShowText = "";
            this.comDirection.Size = new System.Drawing.Size(201, 26);
            this.comDirection.TabIndex = 29;
            this.comDirection.Value = null;
            this.comDirection.ValueMember = "";
            // 
            // comInstrument
            // 
            this.comInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.comInstrument.DataSource = null;
            this.comInstrument.DisplayMember = "";
            this.comInstrument.DropDownStyle = default(DorriVik.BravaTor.DropDownStyle);
            this.comInstrument.Imemode = System.Windows.Forms.ImeMode.Off;
            this.comInstrument.IsFouse = false;
            this.comInstrument.Location = new System.Drawing.Point(18, 34);
            this.comInstrument.Name = "comInstrument";
            this.comInstrument.SelectIndex = -1;
            this.comInstrument.ShowText = "";
            this.comInstrument.Size = new System.Drawing.Size(201, 26);
            this.comInstrument.TabIndex = 28;
            this.comInstrument.Value = null;
            this.comInstrument.ValueMember = "";
            // 
            // KnRiskControlSet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(754, 510);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(754, 510);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(754, 510);
            this.Name = "KnRiskControlSet";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PointSet";
            this.Load += new System.EventHandler(this.PointSet_Load);
            this.pnlMain.ResumeLayout(false);
            this.gbControl.ResumeLayout(false);
            this.gbControl.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
