/*
 * Lets a user edit how another grid's columns are shown: visibility, header alignment, cell
 * alignment, freeze side and order. Each column appears as one row of a second KnGrid. IniView
 * copies each entry of the caller's dictionary that has IsShowInSet into dtSource, turning enum
 * values into display text through DictionaryAlign and DictionaryFix, then builds the editor grid
 * and pushes the rows into it. Cell edits, the three apply-to-all drop-downs and the show, hide
 * and shift buttons write straight into the KnGridColumnStyle objects of that dictionary, matched
 * by row key. Call order: SetFormStyle, then IniView, then show the form, since the Load handlers
 * use the grid that IniView creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using System.Data;
using System.Drawing;
using TorriBex.KNGrid;
using TorriBex.KnUserDevideLine;
using TorriBex.KnUserDropDown;


namespace KNSetGrid
{
    public partial class KnSetGridColumns : TorriBex.KnFrameForm.KnFrameForm
    {
        /// <summary>
        /// Holds the styles for the frame, buttons, combos and editor grid; IniFormShow reads it,
        /// so a style set after IniView only reaches the frame and buttons when Load reapplies it.
        /// </summary>
        KnSetGridColumnFormStyle formStyle = new KnSetGridColumnFormStyle();
        /// <summary>
        /// After IniView this is the caller's own dictionary reference, so every change made here
        /// is visible to the caller whether the form ends with OK or not.
        /// </summary>
        public Dictionary<string, KnGridColumnStyle> gridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
        /// <summary>
        /// Column layout of the editor grid itself (not of the edited grid), loaded from or saved
        /// to gridColumnsFilePath.
        /// </summary>
        public Dictionary<string, KnGridColumnStyle> setGridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
        DataTable dtSource = new DataTable();
        /// <summary>
        /// Rows pushed to the grid, keyed by the "名称" cell, which holds the gridColumnStyles key.
        /// </summary>
        Dictionary<string, DataRow> gridDataSource = new Dictionary<string, DataRow>();
        KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// Relative path, so it resolves against the process working directory.
        /// </summary>
        string gridColumnsFilePath = ".\\DataConfig\\SetGridColumns.dat";
        TorriBex.KNGrid.KnGrid grid;
        /// <summary>
        /// Enum-to-text maps used in both directions: enum to text when filling rows, and text back
        /// to enum in the apply-to-all combos.
        /// </summary>
        Dictionary<GridColumnAlignment, string> DictionaryAlign = new Dictionary<GridColumnAlignment, string>();
        Dictionary<GridColumnFixed, string> DictionaryFix = new Dictionary<GridColumnFixed, string>();

        public KnSetGridColumns()
        {
            InitializeComponent();
        }

        public void SetFormStyle(KnSetGridColumnFormStyle style)
        {
            this.formStyle = style;
        }

        /// <summary>
        /// Meant to run once per instance: IniDictionary uses Add and dtSource.Columns.Add rejects
        /// duplicate names, so a second call throws.
        /// </summary>
        public void IniView(Dictionary<string, KnGridColumnStyle> gridColumnStyles, string gridName)
        {
            // An empty gridName gives the bare title; "Main" gives "列表头设置[Main]"; a null gridName
            // passes the != "" test and yields "列表头设置[]".
            this.Text = "列表头设置" + (gridName != "" ? string.Format("[{0}]", gridName) : "");
            IniFormShow();
            IniDictionary();
            IniCombox();
            // Only the reference is stored, so the handlers mutate the caller's KnGridColumnStyle
            // objects in place.
            this.gridColumnStyles = gridColumnStyles;
            dtSource.Columns.Add("名称");
            dtSource.Columns.Add("列名");
            dtSource.Columns.Add("显示", typeof(bool));
            dtSource.Columns.Add("列头对齐");
            dtSource.Columns.Add("单元格对齐");
            dtSource.Columns.Add("冻结方式");
            // Entries with IsShowInSet false get no row, so this form cannot change them.
            foreach (KeyValuePair<string, KnGridColumnStyle> pair in gridColumnStyles)
            {
                if (pair.Value.IsShowInSet)
                {
                    // Rows.Add with one value fills only the first column, "名称", with the
                    // dictionary key; the grid uses it as the row key that the handlers look up.
                    dtSource.Rows.Add(pair.Key);
                    dtSource.Rows[dtSource.Rows.Count - 1]["列名"] = pair.Value.Caption;
                    dtSource.Rows[dtSource.Rows.Count - 1]["显示"] = pair.Value.Visible;
                    // An enum value missing from the map leaves the cell DBNull instead of
                    // throwing.
                    if (DictionaryAlign.ContainsKey(pair.Value.ColumnAlignment))
                    {
                        dtSource.Rows[dtSource.Rows.Count - 1]["单元格对齐"] = DictionaryAlign[pair.Value.ColumnAlignment];
                    }
                    if (DictionaryAlign.ContainsKey(pair.Value.HeaderAlignment))
                    {
                        dtSource.Rows[dtSource.Rows.Count - 1]["列头对齐"] = DictionaryAlign[pair.Value.HeaderAlignment];
                    }
                    if (DictionaryFix.ContainsKey(pair.Value.FixedType))
                    {
                        dtSource.Rows[dtSource.Rows.Count - 1]["冻结方式"] = DictionaryFix[pair.Value.FixedType];
                    }
                }
            }
            // The grid must exist before DealUserGridShow pushes data into it.
            IniGrid();
            DealUserGridShow();
        }

        /// <summary>
        /// Runs from IniView so the grid gets gridStyle before IniGrid, and again from Load to
        /// reapply the frame and control styles.
        /// </summary>
        private void IniFormShow()
        {
            this.gridStyle = this.formStyle.gridStyle;
            SetFrameStyle(this.formStyle.setGridColumnFrameStyle);
            // Each button receives its own Copy() result, while the divider and the three combos
            // share the style objects held by formStyle.
            btnShowAll.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            btnHideAll.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            btnShiftUp.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            btnShiftDown.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            btnConfirm.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            btnClose.SetButtonStyle(this.formStyle.KnButtonStyle.Copy());
            devideLine.SetStyle(this.formStyle.KnUserDevideLineStyle);
            cbCellAlignAll.SetStyle(this.formStyle.comboxStyle);
            cbHeadAlignAll.SetStyle(this.formStyle.comboxStyle);
            cbFixAll.SetStyle(this.formStyle.comboxStyle);
            pnlMain.BackColor = this.formStyle.PnlBackColor;
            pnlMain.ForeColor = this.formStyle.PnlForeColor;
        }

        private void IniDictionary()
        {
            DictionaryAlign.Add(GridColumnAlignment.Left, "左对齐");
            DictionaryAlign.Add(GridColumnAlignment.Middle, "居中");
            DictionaryAlign.Add(GridColumnAlignment.Right, "右对齐");
            DictionaryFix.Add(GridColumnFixed.NoFixed, "不冻结");
            DictionaryFix.Add(GridColumnFixed.FixedLeft, "左冻结");
            DictionaryFix.Add(GridColumnFixed.FixedRight, "右冻结");
        }

        /// <summary>
        /// DropDownList limits the combos to the listed texts, which the SelectedIndexChanged
        /// handlers match back to enum keys.
        /// </summary>
        private void IniCombox()
        {
            cbCellAlignAll.DropDownStyle = DropDownStyle.DropDownList;
            cbHeadAlignAll.DropDownStyle = DropDownStyle.DropDownList;
            cbFixAll.DropDownStyle = DropDownStyle.DropDownList;
            cbCellAlignAll.AddItems(DictionaryAlign.Values.ToList<string>());
            cbHeadAlignAll.AddItems(DictionaryAlign.Values.ToList<string>());
            cbFixAll.AddItems(DictionaryFix.Values.ToList<string>());
        }

        /// <summary>
        /// Handlers are attached here, not in IniView, so none of them fire while IniView fills the
        /// combos and grid.
        /// </summary>
        private void KnSetGridColumns_Load(object sender, EventArgs e)
        {
            IniFormShow();
            btnShowAll.OnButtonMouseClick += btnShowAll_OnButtonMouseClick;//显示所有
            btnHideAll.OnButtonMouseClick += btnHideAll_OnButtonMouseClick;//隐藏所有
            btnShiftUp.OnButtonMouseClick += btnUp_OnButtonMouseClick;//上移
            btnShiftDown.OnButtonMouseClick += btnDown_OnButtonMouseClick;//下移
            btnConfirm.OnButtonMouseClick += btnConfirm_Click;//确认
            btnClose.OnButtonMouseClick += btnClose_Click;//取消
            cbHeadAlignAll.SelectedIndexChanged += cbHeadAlignAll_SelectedIndexChanged;//标题对齐
            cbCellAlignAll.SelectedIndexChanged += cbCellAlignAll_SelectedIndexChanged;//单元格对齐
            cbFixAll.SelectedIndexChanged += cbFixAll_SelectedIndexChanged;//冻结方式
        }

        /// <summary>
        /// Columns are built before footers, scroll bars and the edit handler are set, and the grid
        /// is docked only after being added to pnlGridShow.
        /// </summary>
        private void IniGrid()
        {
            grid = new TorriBex.KNGrid.KnGrid();
            grid.SetGridUserStyle(gridStyle);
            IniGridColumns();
            grid.ResetFooters();
            grid.SetHScrollBar();//设置水平滚动条
            grid.SetHScrollBarVisible(false);//水平滚动条是否可见
            grid.SetFinishReceiveCacheData(true);
            grid.IsDrawForTestShow = true;
            grid.SetScrollBarStyle(true, gridStyle.GridHScrollBarStyle);
            grid.SetScrollBarStyle(false, gridStyle.GridVScrollBarStyle);
            grid.SetToolStripStyle(gridStyle.toolStripStyle);
            grid.OnGridCellValueChanged += grid_OnGridCellValueChanged;
            pnlGridShow.Controls.Add(grid);
            grid.BringToFront();
            grid.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Edits for row keys unknown to gridColumnStyles are ignored. A text outside the listed
        /// choices leaves the property unchanged; the mixed if/else-if and separate if chains still
        /// work because the three texts are mutually exclusive.
        /// </summary>
        void grid_OnGridCellValueChanged(string rowKey, string columnName, string value)
        {
            if (!gridColumnStyles.ContainsKey(rowKey))
            {
                return;
            }
            switch (columnName)
            {
                case "显示":
                    // Any value other than "true", in any letter case, sets Visible to false.
                    gridColumnStyles[rowKey].Visible = value.ToUpper() == "TRUE" ? true : false;
                    break;
                case "列头对齐":
                    if (value == "左对齐")
                    {
                        gridColumnStyles[rowKey].HeaderAlignment = GridColumnAlignment.Left;
                    }
                    else if (value == "右对齐")
                    {
                        gridColumnStyles[rowKey].HeaderAlignment = GridColumnAlignment.Right;

                    }
                    if (value == "居中")
                    {
                        gridColumnStyles[rowKey].HeaderAlignment = GridColumnAlignment.Middle;
                    }
                    break;
                case "单元格对齐":
                    if (value == "左对齐")
                    {
                        gridColumnStyles[rowKey].ColumnAlignment = GridColumnAlignment.Left;
                    }
                    else if (value == "右对齐")
                    {
                        gridColumnStyles[rowKey].ColumnAlignment = GridColumnAlignment.Right;
                    }
                    if (value == "居中")
                    {
                        gridColumnStyles[rowKey].ColumnAlignment = GridColumnAlignment.Middle;
                    }
                    break;
                case "冻结方式":
                    if (value == "不冻结")
                    {
                        gridColumnStyles[rowKey].FixedType = GridColumnFixed.NoFixed;
                    }
                    else if (value == "左冻结")
                    {
                        gridColumnStyles[rowKey].FixedType = GridColumnFixed.FixedLeft;
                    }
                    if (value == "右冻结")
                    {
                        gridColumnStyles[rowKey].FixedType = GridColumnFixed.FixedRight;
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds a row for a new key or replaces the row for an existing one, so a duplicate "名称"
        /// value keeps only the last row.
        /// </summary>
        private void DealUserGridShow()
        {
            string strColumnName = "";
            foreach (DataRow dr in dtSource.Rows)
            {
                strColumnName = dr["名称"].ToString();
                if (gridDataSource.ContainsKey(strColumnName))
                {
                    gridDataSource[strColumnName] = dr;
                }
                else
                {
                    gridDataSource.Add(strColumnName, dr);
                }
            }
            // ToArray().ToDictionary builds a new dictionary, so the grid never holds the
            // gridDataSource instance itself.
            grid.PushData(gridDataSource.ToArray().ToDictionary(p => p.Key, p => p.Value));
            grid.isFirstPushData = false;
        }

        /// <summary>
        /// A null row is ignored; otherwise the entry is added or replaced for key.
        /// </summary>
        private void UpdateDataSource(string key, DataRow dr)
        {
            if (dr == null) return;
            if (gridDataSource.ContainsKey(key))
            {
                gridDataSource[key] = dr;
            }
            else
            {
                gridDataSource.Add(key, dr);
            }
        }

        //用户表格设置
        private void IniGridColumns()
        {
            // A grid that already has columns keeps them, and nothing is loaded or saved.
            if (grid.GetColumnCount() != 0) return;
            setGridColumnStyles = KnDealBinaryFile.LoadBinaryFile<Dictionary<string, KnGridColumnStyle>>(gridColumnsFilePath);
            // When the file gives back a layout, it is used as is and the default columns below
            // are not built.
            if (setGridColumnStyles != null)
            {
                grid.InitilazeColumns(setGridColumnStyles);
            }
            else
            {
                setGridColumnStyles = new Dictionary<string, KnGridColumnStyle>();
                List<string> columnNames = new List<string>();
                columnNames.Add("名称");
                columnNames.Add("列名");
                columnNames.Add("显示");
                columnNames.Add("列头对齐");
                columnNames.Add("单元格对齐");
                columnNames.Add("冻结方式");
                int columnIndex = 0;
                // Columns start after the up/down arrow column when that is drawn. Each added
                // column is placed at the running x, which then grows by its width. Starting at 0,
                // and assuming ColumnWidth takes the widths set in DealUserGridColumn (50, 120,
                // 60, 100, 100, 100), the x values are 0, 50, 170, 230, 330 and 430.
                int x = grid.UserGridStyle.IsDrawUpDownCount ? grid.UserGridStyle.UpDownArrowColumnWidth : 0;
                Font columnFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
                KnGridColumnField knGridColumn;
                foreach (string columnName in columnNames)
                {
                    KnUserGridColumn userGridColumn = new KnUserGridColumn();
                    KnGridColumnStyle gridColumnStyle = new KnGridColumnStyle();
                    knGridColumn = DealUserGridColumn(userGridColumn, gridColumnStyle, columnName, columnIndex, x, columnFont);
                    userGridColumn.IniUserGridColumn(knGridColumn);
                    gridColumnStyle.IniUserGridColumn(knGridColumn);
                    // A name the grid already has is skipped, and neither columnIndex nor x moves,
                    // so indexes stay contiguous.
                    if (!grid.ContainColumn(userGridColumn.Name))
                    {
                        grid.AddColumn(userGridColumn);
                        setGridColumnStyles.Add(gridColumnStyle.Name, gridColumnStyle);
                        columnIndex++;
                        x += userGridColumn.ColumnWidth;
                    }
                }
                // Saving the default layout means later runs take the load path above.
                KnDealBinaryFile.SaveBinaryFile(setGridColumnStyles, gridColumnsFilePath);
            }
            grid.SetColumnWidth();
            grid.UpdateColumnSortByIndex();
        }

        private KnGridColumnField DealUserGridColumn(KnUserGridColumn knGridColumn, KnGridColumnStyle columnStyle, string strColumnName, int columnIndex, int X, Font columnFont)
        {
            // Defaults: left-frozen, visible, left-aligned text columns 100 wide. The switch
            // changes only what differs, and a name outside the six cases keeps an empty name and
            // caption.
            KnGridColumnField gridColumn = new KnGridColumnField() { dataType = GridColumnDataType.String, fixType = GridColumnFixed.FixedLeft, name = "", caption = "", visible = true, isCheckChange = false, isCheckRiseFall = false, isPriceData = false, isDrawFooter = false, isSelectToMove = false, drawChangeColumnIco = false, columnFont = columnFont, backColor = gridStyle.GridBackColor, foreColor = gridStyle.GridForeColor, x = X, columnWidth = Convert.ToInt32(100), widthRatio = 1.0f, minColumnWidth = 40, columnIndex = columnIndex, dropList = new List<string>(), dropDictionary = new Dictionary<string, string>(), footerType = FooterType.Number ,columnAlignment=GridColumnAlignment.Left,headerAlignment=GridColumnAlignment.Left};
            switch (strColumnName)
            {
                case "名称":
                    // The key column stays in the grid but hidden, so rows keep their key without
                    // showing it.
                    gridColumn.visible = false;
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "名称";
                    gridColumn.columnWidth = Convert.ToInt32(50);
                    break;
                case "列名":
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "列名";
                    gridColumn.columnWidth = Convert.ToInt32(120);
                    break;
                case "显示":
                    gridColumn.dataType = GridColumnDataType.Check;
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "显示";
                    gridColumn.columnWidth = Convert.ToInt32(60);
                    break;
                case "列头对齐":
                    gridColumn.dataType = GridColumnDataType.Combox;
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "列头对齐";
                    gridColumn.dropList = new List<string>() { "左对齐", "居中", "右对齐" };
                    // Display text and stored value are the same, so cell edits reach
                    // grid_OnGridCellValueChanged as the texts that it and the combos compare
                    // against.
                    gridColumn.dropDictionary = new Dictionary<string, string>() { { "左对齐", "左对齐" }, { "居中", "居中" }, { "右对齐", "右对齐" } };
                    break;
                case "单元格对齐":
                    gridColumn.dataType = GridColumnDataType.Combox;
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "单元格对齐";
                    gridColumn.dropList = new List<string>() { "左对齐", "居中", "右对齐" };
                    gridColumn.dropDictionary = new Dictionary<string, string>() { { "左对齐", "左对齐" }, { "居中", "居中" }, { "右对齐", "右对齐" } };
                    break;
                case "冻结方式":
                    gridColumn.dataType = GridColumnDataType.Combox;
                    gridColumn.name = strColumnName;
                    gridColumn.caption = "冻结方式";
                    gridColumn.dropList = new List<string>() { "不冻结", "左冻结", "右冻结" };
                    gridColumn.dropDictionary = new Dictionary<string, string>() { { "不冻结", "不冻结" }, { "左冻结", "左冻结" }, { "右冻结", "右冻结" } };
                    break;
            }
            return gridColumn;
        }

        /// <summary>
        /// Finds the enum whose display text matches the combo text; with no match, such as empty
        /// text, nothing changes. For a match, each grid row known to gridColumnStyles gets both
        /// the style value and the cell text.
        /// </summary>
        private void cbFixAll_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var item in DictionaryFix)
            {
                if (item.Value != cbFixAll.Text) continue;
                foreach (var rowKey in grid.GetRowKeys())
                {
                    if (!gridColumnStyles.ContainsKey(rowKey))
                    {
                        continue;
                    }
                    gridColumnStyles[rowKey].FixedType = item.Key;
                    grid.SetRowCellValue("冻结方式", rowKey, cbFixAll.Text);

                }
            }
        }

        /// <summary>
        /// Same matching as cbFixAll, applied to cell alignment.
        /// </summary>
        private void cbCellAlignAll_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var item in DictionaryAlign)
            {
                if (item.Value != cbCellAlignAll.Text) continue;
                foreach (var rowKey in grid.GetRowKeys())
                {
                    if (!gridColumnStyles.ContainsKey(rowKey))
                    {
                        continue;
                    }
                    gridColumnStyles[rowKey].ColumnAlignment = item.Key;
                    grid.SetRowCellValue("单元格对齐", rowKey, cbCellAlignAll.Text);
                }
            }
        }

        /// <summary>
        /// Same matching as cbFixAll, applied to header alignment.
        /// </summary>
        private void cbHeadAlignAll_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (var item in DictionaryAlign)
            {
                if (item.Value != cbHeadAlignAll.Text) continue;
                foreach (var rowKey in grid.GetRowKeys())
                {
                    if (!gridColumnStyles.ContainsKey(rowKey))
                    {
                        continue;
                    }
                    gridColumnStyles[rowKey].HeaderAlignment = item.Key;
                    grid.SetRowCellValue("列头对齐", rowKey, cbHeadAlignAll.Text);
                }
            }
        }

        /// <summary>
        /// The style and the check cell are set together so the grid and gridColumnStyles stay in
        /// agreement.
        /// </summary>
        private void btnShowAll_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            foreach (var rowKey in grid.GetRowKeys())
            {
                if (!gridColumnStyles.ContainsKey(rowKey))
                {
                    continue;
                }
                gridColumnStyles[rowKey].Visible = true;
                grid.SetRowCellValue("显示", rowKey, true);
            }
        }

        private void btnHideAll_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            foreach (var rowKey in grid.GetRowKeys())
            {
                if (!gridColumnStyles.ContainsKey(rowKey))
                {
                    continue;
                }
                gridColumnStyles[rowKey].Visible = false;
                grid.SetRowCellValue("显示", rowKey, false);
            }
        }

        /// <summary>
        /// After the swap, every row's RowIndex is copied into ColumnIndex, so the column order in
        /// gridColumnStyles follows the grid's row order at once.
        /// </summary>
        private void btnDown_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            grid.InterChangeRows(grid.SelectRowKey, false, true);
            foreach (KnUserGridRow row in grid.GetRowValues())
            {
                if (!gridColumnStyles.ContainsKey(row.RowKeyValue))
                {
                    continue;
                }
                gridColumnStyles[row.RowKeyValue].ColumnIndex = row.RowIndex;
            }
        }

        /// <summary>
        /// Mirrors btnDown with the direction flag set to true.
        /// </summary>
        private void btnUp_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            grid.InterChangeRows(grid.SelectRowKey, true, true);
            foreach (KnUserGridRow row in grid.GetRowValues())
            {
                if (!gridColumnStyles.ContainsKey(row.RowKeyValue))
                {
                    continue;
                }
                gridColumnStyles[row.RowKeyValue].ColumnIndex = row.RowIndex;
            }
        }

        /// <summary>
        /// ColumnIndex is synced once more from row order before the form closes with
        /// DialogResult.OK, the result the caller checks to tell confirm from cancel.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            foreach (KnUserGridRow row in grid.GetRowValues())
            {
                if (!gridColumnStyles.ContainsKey(row.RowKeyValue))
                {
                    continue;
                }
                gridColumnStyles[row.RowKeyValue].ColumnIndex = row.RowIndex;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without setting DialogResult; changes already written to gridColumnStyles are not
        /// rolled back.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
