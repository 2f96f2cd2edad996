/*
 * A settings form for per-product order parameters: shortcut key, default volume, over-price
 * points, over-price direction and over-price scope, each keyed by a product or instrument ID. On
 * load it builds the grid, reads the saved parameters from a binary file into the `productParams`
 * dictionary, shows one grid row per entry, then fills the drop-downs and wires the events.
 * Choosing an ID in the drop-down or the grid copies its saved entry into the editors. Commit and
 * Delete change only the in-memory dictionary and the grid. Save writes the dictionary to the
 * file, sends it to three adapters and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ElteRio;
using KNPlugin;
using TorriBex.KnFrameForm;
using TorriBex.KnButton;
using TorriBex.KnUserDevideLine;
using TorriBex.KnUserDropDown;
using TorriBex.KnUserTextBox;
using TorriBex.KnUserGroupBox;
using TorriBex.KnNumberUpDown;
using TorriBex.KNGrid;
using TorriBex.KnMessageBox;
using DorriVik;
using DorriVik.BravaTor;
using KNProductParam.Properties;
namespace KNProductParam
{
    public partial class KnProduct : KnFrameForm
    {
        /// <summary>
        /// Created in the Load handler rather than the designer, so it is null until Load runs;
        /// `InitFormStyle` checks for this.
        /// </summary>
        private KnGrid grid;

        /// <summary>
        /// Column styles keyed by column name. They are loaded from or saved to the column file by
        /// `IniGridColumns`.
        /// </summary>
        public Dictionary<string, KnGridColumnStyle> gridColumnStyles = new Dictionary<string, KnGridColumnStyle>(); //列样式信息 
        private Dictionary<string, DataRow> gridDataSource = new Dictionary<string, DataRow>();//行数据列表（key:品种/合约代码）
        private KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// Replaced in `IniGridColumns` by the grid's own column table. `PushData` adds rows to it,
        /// so its column order must match the six values passed there.
        /// </summary>
        private DataTable dataSource = new DataTable();
        /// <summary>
        /// The one parameter collection that Commit, Delete, the editors and Save all read and
        /// write. It is replaced only when the saved file loads.
        /// </summary>
        private KnProductParams productParams = new KnProductParams();

        public KnProduct()
        {
            this.InitializeComponent();
        }


        /// <summary>
        /// 窗体加载时初始化
        /// </summary>
        private void KnProduct_Load(object sender, EventArgs e)
        {
            // The grid must exist and `IniGrid` must run before `ReadProductParamsFile`, because
            // `PushData` needs the column table that `IniGridColumns` assigns to `dataSource`.
            this.grid = new KnGrid();
            this.grid.Dock = DockStyle.Fill;
            this.pnlGrid.Controls.Add(this.grid);
            IniGrid();
            ReadProductParamsFile();
            cbProductID.DropDownStyle = DropDownStyle.DropDown;
            cbPriceDirection.DropDownStyle = DropDownStyle.DropDownList;
            cbPriceScop.DropDownStyle = DropDownStyle.DropDownList;
            InitProductInstruments();
            InitOverPirceDirection();
            InitOverPirceScop();
            // The handlers are attached only after the drop-downs are filled, so the initial
            // `SelectIndex = 0` does not reach `ChangeShowKey`. The first product's values are
            // loaded by hand at the end of this method instead.
            cbProductID.SelectedIndexChanged += new KnUserDropDown.SelectedIndexChange(cbProductID_SelectedIndexChanged);
            grid.GridMouseClickEvent += new KnGrid.GridMouseClick(grid_GridMouseClickEvent);
            grid.SelectRowChangedEvent += new KnGrid.SelectRowChanged(grid_SelectRowChangedEvent);

            btnCommit.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnCommit_OnButtonMouseClick);
            btnDelete.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnDelete_OnButtonMouseClick);
            btnCancel.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnCancel_OnButtonMouseClick);
            btnSave.OnButtonMouseClick += new KnButton.ButtonMouseClick(btnSave_OnButtonMouseClick);
            txtProductShortcutKey.OnTextKeyDown += new KnUserTextBox.TextKeyDown(txtProductShortcutKey_KeyDown);
            upDownDefaultVolume.OnValueChanged += new KnNumberUpDown.TextValueChanged(upDownDefaultVolume_OnValueChanged);
            upDownOverPrice.OnValueChanged += new KnNumberUpDown.TextValueChanged(upDownOverPrice_OnValueChanged);
            // These limits override the designer's maximum of 99999 for both spinners: at most
            // 10000 lots and at most 100 over-price points.
            upDownDefaultVolume.MaxValue = 10000;
            upDownOverPrice.MaxValue = 100;
            upDownDefaultVolume.MinValue = 0;
            upDownOverPrice.MinValue = 0;
            upDownDefaultVolume.ValueText = "0";
            upDownOverPrice.ValueText = "0";
            if(cbProductID.Value!=null)
            {
                ChangeShowKey(cbProductID.Value.ToString());
            }
        }

        /// <summary>
        /// 品种选项改变时
        /// </summary>
        void cbProductID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected value can be null, for example when the list is empty or the typed text
            // matches no item, since the drop-down allows free text.
            if(cbProductID.Value==null)
            {
                return;
            }
            ChangeShowKey(cbProductID.Value.ToString());
        }


        void upDownOverPrice_OnValueChanged(object sender, EventArgs e)
        {
              
        }

        void upDownDefaultVolume_OnValueChanged(object sender, EventArgs e)
        {
        }



        #region 重新设置样式，重新绘制
        /// <summary>
        /// 设置样式
        /// </summary>
        public void InitFormStyle(KnProductParamsStyle style)
        {
            // Applies one style object to every custom control. Labels in the group box only get
            // the font colour.
            this.SetFrameStyle(style.frameStyle);
            this.btnCancel.SetButtonStyle(style.bottonStyle);
            this.btnCommit.SetButtonStyle(style.bottonStyle);
            this.btnDelete.SetButtonStyle(style.bottonStyle);
            this.btnSave.SetButtonStyle(style.bottonStyle);
            this.txtProductShortcutKey.SetTextBoxStyle(style.textStyle);
            this.upDownOverPrice.SetNumberUpDownStyle(style.upDownStyle);
            this.upDownDefaultVolume.SetNumberUpDownStyle(style.upDownStyle);
            this.devideLine.SetStyle(style.devideLineStyle);
            this.gbControl.SetStyle(style.groupBoxStyle);
            this.cbProductID.SetStyle(style.comboxStyle);
            this.cbPriceDirection.SetStyle(style.comboxStyle);
            this.cbPriceScop.SetStyle(style.comboxStyle);
            foreach (Control control in gbControl.Controls)
            {
                if(control is Label)
                {
                    control.ForeColor = style.FontColor;
                }
            }
            // The grid style is kept even when the grid does not exist yet, so a call made before
            // Load still takes effect when `IniGrid` applies `gridStyle`.
            this.gridStyle = style.gridStyle;
            if (null != this.grid)
            {
                this.grid.SetGridUserStyle(gridStyle);
                this.grid.SetGridStyle(gridStyle);
            }
        }
        #endregion

        #region 按钮
        /// <summary>
        /// 保存
        /// </summary>
        private void btnSave_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // The file is written before the adapters are notified and before the form closes.
            // Commits and deletes that are never saved are lost on Cancel.
            KnDealBinaryFile.SaveBinaryFile<KnProductParams>(productParams, Resources.ProductParamsFilePath);
            // The trade modules (order panel, positions) and the keyboard module each get the same
            // KnProductParams instance.
            KnAdapters.SendMessage(KnAdapter.ADAPTERORDERINSERT, KnOperMessage.SETPRODUCTPARAMS, new object[]{productParams});
            KnAdapters.SendMessage(KnAdapter.ADAPTERPOSITION, KnOperMessage.SETPRODUCTPARAMS, new object[] { productParams });
            KnAdapters.SendMessage(KnAdapter.ADAPTERKEYBOARD, KnOperMessage.SETPRODUCTPARAMS, new object[] { productParams });
            this.Close();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 数据验证
        /// </summary>
        private void txtProductOverPrice_KeyPress(object sender, KeyPressEventArgs e)
        {
            int i = 0;
            // Backspace always passes. Any other character that does not parse as a single digit
            // is suppressed; for example '7' is kept and '.' is dropped.
            if (e.KeyChar.ToString() == "\b")
            {
                return;
            }
            if(!int.TryParse(e.KeyChar.ToString(),out i))
            {
                e.Handled = true;
            }
        }

        private void txtProductDefaultVolume_KeyPress(object sender, KeyPressEventArgs e)
        {
            int i = 0;
            if (e.KeyChar.ToString() == "\b")
            {
                return;
            }
            if (!int.TryParse(e.KeyChar.ToString(), out i))
            {
                e.Handled = true;
            }
        }

        private void txtProductShortcutKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (cbProductID.Value == null)
            {
                return;
            }
            // Accepted keys by `Keys` value: F1–F12 except F11 (112–123 without 122), digits 0–7
            // (48–55), letters A–Z (65–90), and Backspace. Any other key is ignored without a
            // message.
            bool KeyVerify = (e.KeyValue >= 112 && e.KeyValue <= 123 && e.KeyValue != 122) || (e.KeyValue >= 48 && e.KeyValue <= 55) || (e.KeyValue >= 65 && e.KeyValue <= 90)||e.KeyCode==Keys.Back;//控制输入键
            if (!KeyVerify)
            {
                return;
            }
            // Backspace only clears the box. The stored entry keeps its old key until Commit.
            if (e.KeyCode == Keys.Back)//删除键
            {
                txtProductShortcutKey.ShowText = "";
                return;
            }
            // Counts other IDs that already use this key name. The current ID is excluded, so
            // giving a product the key it already has is not treated as a duplicate.
            int times = productParams.productParamItems.Values.Where(i=>i.productID!=cbProductID.Value.ToString()&&i.shortcutKey==e.KeyCode.ToString()).Count();
            if (times > 0)
            {
                KnMessageShow.ShowDialog("快捷键重复，请检查！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Hand, null);
                return;
            }
            // The key is stored as the `Keys` name, for example "F5", "A" or "D3". The duplicate
            // check above compares against that same form.
            txtProductShortcutKey.ShowText = e.KeyCode.ToString().ToUpper();
            txtProductShortcutKey.SetSelect(txtProductShortcutKey.ShowText.Length, 0);
        }
        /// <summary>
        /// 删除
        /// </summary>
        private void btnDelete_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (cbProductID.Value == null)
            {
                return;
            }
            // Deleting an ID that has no saved entry does nothing, including leaving the grid
            // unchanged.
            if (!productParams.productParamItems.ContainsKey(cbProductID.Value.ToString()))
            {
                return;
            }
            productParams.productParamItems.Remove(cbProductID.Value.ToString());
            // Grid rows are keyed by the same ID string that `PushData` uses.
            grid.RemoveRow(cbProductID.Value.ToString());
        }
        /// <summary>
        /// 提交
        /// </summary>
        private void btnCommit_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            if (cbProductID.Value == null)
            {
                return;
            }
            KnProductParamItem item = new KnProductParamItem();
            item.productID = cbProductID.Value.ToString();
            item.shortcutKey = txtProductShortcutKey.ShowText;
            // `ValueText` is converted to int, so the spinners must hold whole numbers here.
            item.defaultVolume = Convert.ToInt32(upDownDefaultVolume.ValueText);
            item.overPoint = Convert.ToInt32(upDownOverPrice.ValueText);
            // The direction is the character code of the drop-down value. For example, 买 has value
            // '0', so "0"[0] is '0', which is byte 48 and is cast to `KNProductParamDirection`.
            // `ChangeShowKey` reverses this with a (char) cast.
            item.direction = (KNProductParamDirection)(byte)cbPriceDirection.Value.ToString()[0];
            item.scop = (KnOverPriceScop)Convert.ToInt32(cbPriceScop.Value);
            // Commit inserts a new entry or replaces the existing one for that ID, so each ID has
            // at most one item.
            if (!productParams.productParamItems.ContainsKey(cbProductID.Value.ToString()))
            {
                productParams.productParamItems.Add(item.productID, item);
            }
            else
            {
                productParams.productParamItems[item.productID] = item;
            }
            // The row is pushed after the dictionary is updated, so the grid shows what Save would
            // write.
            PushData(item);
        }
        void grid_GridMouseClickEvent(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName)
        {
            // Both grid events pass the clicked row's key, which is the product or instrument ID,
            // to the same refresh routine.
            ChangeShowKey(selectRowKey);
        }

        void grid_SelectRowChangedEvent(object sender, int selectIndex, string instrumentId, MouseEventArgs e, string selectColumn)
        {
            ChangeShowKey(instrumentId);
        }
        #endregion
        #region 刷新界面
        /// <summary>
        /// Copies a saved entry into the editors. If the key has no entry, it resets them to an
        /// empty key, volume 0, points 0, direction '0' (买) and scope 1 (下单板下单).
        /// </summary>
        private void ChangeShowKey(string selectRowKey)
        {
            if (!productParams.productParamItems.ContainsKey(selectRowKey))
            {
                txtProductShortcutKey.ShowText = "";
                upDownDefaultVolume.ValueText = "0";
                upDownOverPrice.ValueText = "0";
                cbPriceDirection.Value = '0';
                cbPriceScop.Value = 1;
                return;
            }
            KnProductParamItem item = productParams.productParamItems[selectRowKey];
            cbProductID.Value = item.productID;
            txtProductShortcutKey.ShowText = item.shortcutKey;
            upDownDefaultVolume.ValueText = item.defaultVolume.ToString();
            upDownOverPrice.ValueText = item.overPoint.ToString();
            // The (char) cast turns the stored code back into the drop-down value. For example, 49
            // becomes '1', which is 卖.
            cbPriceDirection.Value = (char)item.direction;
            cbPriceScop.Value = (int)item.scop;
        }
        #endregion
        #region 下拉框控件初始化
        /// <summary>
        /// 初始化品种初始化数据源
        /// </summary>
        private DataTable InitCombSource()
        {
            // An empty table with the same display/value column layout that the drop-down
            // initialisers below build by hand.
            return new DataTable()
            {
                Columns = { { "display", typeof(string) }, { "value", typeof(string) } }
            };
        }
        /// <summary>
        /// 初始化品种合约
        /// </summary>
        private void InitProductInstruments()
        {
            DataTable table = new DataTable();
            table.Columns.Add("display", typeof(string));
            table.Columns.Add("value", typeof(string));
            // Products are listed first, then only the instruments that pass
            // `JudgeTradeAuthority`. Each row displays "ID(name)" and has the bare ID as its
            // value, which is the key used in `productParams`.
            foreach (KNDtSrvProductField field in KnDataCenter.GetAllProductInfo())
            {
                table.Rows.Add(field.szProductID + "(" + field.szProductName + ")", field.szProductID);
            }
            foreach (KNInstrumentField field in KnDataCenter.GetAllInstrumentInfo())
            {
                if (KnDataCenter.JudgeTradeAuthority(field.fieldType))
                {
                    table.Rows.Add(field.szInstrumentID + "(" + field.szInstrumentName + ")", field.szInstrumentID);
                }
            }
            cbProductID.DataSource = table;
            cbProductID.DisplayMember = "display";
            cbProductID.ValueMember = "value";
            // The first row is selected only when the list is not empty, so an empty list leaves
            // `Value` null and the handlers return early.
            if (table.Rows.Count > 0)
            {
                cbProductID.SelectIndex = 0;
            }
        }

        /// <summary>
        /// 初始化超价方向
        /// </summary>
        private void InitOverPirceDirection()
        {
            DataTable table = new DataTable();
            table.Columns.Add("display", typeof(string));
            table.Columns.Add("value", typeof(char));
            // The values are chars because Commit converts them through the first character of
            // their string form.
            table.Rows.Add("买", '0');
            table.Rows.Add("卖", '1');
            table.Rows.Add("全部", '2');
            cbPriceDirection.DataSource = table;
            cbPriceDirection.DisplayMember = "display";
            cbPriceDirection.ValueMember = "value";
            if (table.Rows.Count > 0)
            {
                cbPriceDirection.SelectIndex = 0;
            }
        }

        /// <summary>
        /// 初始化超价范围
        /// </summary>
        private void InitOverPirceScop()
        {
            DataTable table = new DataTable();
            table.Columns.Add("display", typeof(string));
            table.Columns.Add("value", typeof(int));
            // The int values are converted straight to `KnOverPriceScop` in Commit.
            table.Rows.Add("快速下单", 0);
            table.Rows.Add("下单板下单", 1);
            table.Rows.Add("全部适用", 2);
            cbPriceScop.DataSource = table;
            cbPriceScop.DisplayMember = "display";
            cbPriceScop.ValueMember = "value";
            if (table.Rows.Count > 0)
            {
                cbPriceScop.SelectIndex = 0;
            }
        }
        #endregion
        #region 列表界面方法
        /// <summary>
        /// 创建默认列
        /// </summary>
        private void CreateDefaultColume()
        {
            // Each column's x is the previous column's x plus its width. For example, 0+110 = 110
            // and 110+45 = 155, up to 350 for the last column.
            gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
            Font columnFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "productID", "品种/合约代码", 0, 0, 110, columnFont, 1.5f);
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "defaultVolume", "默认量", 1, 110, 45, columnFont, 1f);
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "shortcutKey", "快捷键", 2, 155, 45, columnFont, 1f);
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "overPoint", "超价点数", 3, 200, 50, columnFont, 1f);
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "overDirection", "超价适用方向", 4, 250, 100, columnFont, 1.5f);
            DealUserPositionGridColumn(new KnUserGridColumn(), new KnGridColumnStyle(), "overScop", "超价适用范围", 4, 350, 100, columnFont, 1.5f);
        }
        /// <summary>
        /// 添加UserGridColumn信息
        /// </summary>
        private KnGridColumnField DealUserPositionGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string columnName, string caption, int columnIndex, int X, int width, Font columnFont, float columnRate)
        {
            // Every column here is a non-fixed, visible string column with a minimum width of 40.
            // Only name, caption, index, position, width, font and width ratio differ between
            // calls.
            KnGridColumnField item = new KnGridColumnField()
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
                isDrawFooter = false,
                isSelectToMove = false,
                drawChangeColumnIco = false,
                columnFont = columnFont,
                backColor = gridStyle.GridBackColor,
                foreColor = gridStyle.GridForeColor,
                x = X,
                columnWidth = width,
                widthRatio = columnRate,
                minColumnWidth = 40,
                columnIndex = columnIndex,
                dropList = new List<string>(),
                footerType =  FooterType.Number,
                columnAlignment = GridColumnAlignment.Middle,
                headerAlignment = GridColumnAlignment.Middle
            };
            if (columnName == "side" || columnName == "hedgeFlag")
            {
                item.isAllowSetColor = true;
                item.isAllowSetAlignment = true;
            }
            // The same field set configures both the grid column and the style object that is
            // saved.
            knGridColumn.IniUserGridColumn(item);
            columnStyle.IniUserGridColumn(item);
            grid.AddColumn(knGridColumn);
            // Uses `Dictionary.Add`, so two columns whose styles have the same `Name` would throw.
            // The six names used here are all different.
            gridColumnStyles.Add(columnStyle.Name, columnStyle);
            return item;
        }
        /// <summary>
        /// 初始化列表
        /// </summary>
        private void IniGridColumns()
        {
            // Returns early when the grid already has columns, so calling this again does not add
            // columns twice.
            if (grid.GetColumnCount() > 0)
            {
                return;
            }
            //加载列信息
            gridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(Resources.GridColumnsFilePath);
            if (null != gridColumnStyles)
            {
                grid.InitilazeColumns(gridColumnStyles);
            }
            else
            {
                CreateDefaultColume();
                KnDealBinaryFile.SaveBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnStyles, Resources.GridColumnsFilePath);//保存列信息
            }
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
            // Taken after the columns are set, so the table's columns follow the grid's current
            // column layout.
            dataSource = grid.GetColumnsTable();
        }

        /// <summary>
        /// 初始化表
        /// </summary>
        private void IniGrid()
        {
            // The stored `gridStyle` is applied before the columns are created, because
            // `DealUserPositionGridColumn` reads its back and fore colours.
            this.grid.SetGridUserStyle(gridStyle);
            IniGridColumns();
            this.grid.ResetFooters();
            this.grid.SetHScrollBar();
            this.grid.SetScrollBarStyle(false, this.gridStyle.GridHScrollBarStyle);
            this.grid.SetScrollBarStyle(false, this.gridStyle.GridVScrollBarStyle);
            this.grid.SetFinishReceiveCacheData(true);
            this.grid.isFirstPushData = true;
            this.grid.RefreshBitmap();
        }
        #endregion
        #region 品种参数文件
        /// <summary>
        /// 读取报单品种参数信息文件
        /// </summary>
        private void ReadProductParamsFile()
        {
            string filePath = Resources.ProductParamsFilePath;
            // When the path check fails, an empty file is created and the method returns.
            // `productParams` stays the empty instance from the field initialiser, so the grid
            // starts with no rows.
            if(!KnFileHelper.VerifyFilePath(filePath))
            {
                File.Create(filePath).Close();
                return;
            }
            productParams = KnDealBinaryFile.LoadBinaryFile<KnProductParams>(filePath);
            // A load that yields nothing falls back to an empty collection, so later code can
            // always use `productParamItems`.
            if (null == productParams)
            {
                productParams = new KnProductParams();
            }
            // Both lists are cleared before rows are pushed again, so reading the file twice does
            // not duplicate rows.
            gridDataSource.Clear();
            this.dataSource.Rows.Clear();
            foreach (var productParam in productParams.productParamItems)
            {
                PushData(productParam.Value);
            }
        }

        private void PushData(KnProductParamItem item)
        {
            // A value of 0 is shown as "--". When `overPoint` is 0, the direction and scope
            // columns also show "--". For example, volume 5 with points 0 displays "5", the key,
            // "--", "--", "--".
            DataRow row = dataSource.Rows.Add(item.productID, item.defaultVolume==0?"--":item.defaultVolume.ToString(), item.shortcutKey, item.overPoint == 0 ? "--" : item.overPoint.ToString(), item.overPoint == 0 ? "--" : KnEnumReflection.ReflectionProductParamDirection(item.direction), item.overPoint == 0 ? "--" : KnEnumReflection.ReflectionOverPriceScop(item.scop));
            grid.PushData(item.productID, row);
        }
        #endregion
    }
}
