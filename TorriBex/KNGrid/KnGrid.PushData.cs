/*
 * Takes keyed DataRow pushes and turns them into row models, each holding per-cell raw text,
 * display text, a number and a client rectangle. A new key builds a row, while a known key updates
 * that row's cells and paints them straight onto the control. Columns are laid out as left-fixed,
 * then scrolling, then right-fixed, and only the scrolling ones are shifted by the horizontal
 * offset. Rows are stacked under the header and lifted by the vertical bar value. The column
 * dictionary, row dictionary, scroll offsets and visibleRectangle are shared state, and column
 * layout must run before row layout because row widths and cell X come from column positions.
 * Column filters, checked through RowCheckoutFiter, decide whether a row is visible, both when it
 * is created and on each update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using TorriBex.KNScrollBar;
using DorriVik.BravaTor;

namespace TorriBex.KNGrid
{
    /// <summary>
    /// 网格控件
    /// </summary>
    public partial class KnGrid : UserControl
    {
        /// <summary>
        /// 推送数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void PushData(string key, DataRow data)
        {
            // DicChangedRows is the set handed to DrawBitmap, so clearing it first means only the
            // row created by this call is drawn; updating an existing key leaves it empty.
            DicChangedRows.Clear();
            // A new key builds and registers a row; a known key only refreshes that row's cells in
            // place.
            if (!DictionaryGridRows.ContainsKey(key))
            {
                KnUserGridRow _newGridRow = new KnUserGridRow();
                BuildNewGridRow(_newGridRow, key, data,"");
                AddRow(key, _newGridRow);

                validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                // Content height counts only visible rows plus header and, when drawn, footer;
                // e.g. 10 visible rows of 20 px, a 25 px header and a 22 px footer give 247.
                AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                // When rows are added on top, BuildNewGridRow has already shifted every existing
                // row down, so the dictionary is re-sorted by index and the whole control
                // invalidated instead of drawing one row.
                if (UserGridStyle.IsAddRowAtFirst)
                {
                    UpdateRowsRangesByRowIndex();
                    OnInvalidate();
                }
                else
                {
                    DicChangedRows.Add(key, _newGridRow);
                    // DrawBitmap reads isFirstPushData before the next line clears it, so only the
                    // first new row pushed while the flag is set is drawn with it true.
                    DrawBitmap(DicChangedRows, isFirstPushData, true);
                }
                if (isFirstPushData) isFirstPushData = false;
            }
            else
            {
                DrawChangeValues(DictionaryGridRows[key], data);
            }
        }
        /// <summary>
        /// 推送数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <param name="rowStringFormat">行字符串格式化</param>
        public void PushData(string key, DataRow data,string rowStringFormat)
        {
            DicChangedRows.Clear();
            if (!DictionaryGridRows.ContainsKey(key))
            {
                KnUserGridRow _newGridRow = new KnUserGridRow();
                BuildNewGridRow(_newGridRow, key, data,rowStringFormat);
                AddRow(key, _newGridRow);

                validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                if (UserGridStyle.IsAddRowAtFirst)
                {
                    UpdateRowsRangesByRowIndex();
                    OnInvalidate();
                }
                else
                {
                    // Indexer assignment behaves like Add here because the dictionary was just
                    // cleared.
                    DicChangedRows[key] = _newGridRow;
                    DrawBitmap(DicChangedRows, isFirstPushData, true);
                }
                if (isFirstPushData) isFirstPushData = false;
            }
            else
            {
                DrawChangeValues(DictionaryGridRows[key], data);
            }
        }
        //插入的行之后的所有行顺延
        private bool RefreshRowRangeForAddRow(int index)
        {
            // Returns false and changes nothing when no row holds the given index, e.g. on an
            // empty grid; otherwise shifts every visible row at or after the index down one slot
            // and returns true.
            if (DictionaryGridRows.Values.Where(a => a.RowIndex == index).ToList().Count == 0)
            {
                return false;
            }
            else
            {
                // The selection moves at most once: after SelectRowIndex is bumped, a later row
                // whose old index equals the new value would bump it again. Example: rows 0,1,2
                // with row 1 selected, inserting at 0, end as 1,2,3 with selection 2.
                bool needChangeSelectedRowIndex = true;
                foreach (var kv in DictionaryGridRows)
                {
                    if (!kv.Value.Visible) continue;

                    //需要处理的索引：1、当前行索引 2、单元格的行范围 3、单元格的设置范围 4、选中行

                    if (kv.Value.RowIndex < index) continue;
                    if (SelectRowIndex == kv.Value.RowIndex && needChangeSelectedRowIndex)
                    {
                        SelectRowIndex++;
                        needChangeSelectedRowIndex = false;
                    }
                    // Index, row rectangle and every cell rectangle move together by one row
                    // height; X, width and height are kept.
                    kv.Value.RowIndex++;
                    kv.Value.RowRange = new Rectangle(kv.Value.RowRange.X,
                        kv.Value.RowRange.Y + UserGridStyle.GridRowHeight,
                        kv.Value.RowRange.Width,
                        kv.Value.RowRange.Height);
                    if (kv.Value.ColumnNameList.Count == 0) continue;
                    kv.Value.ColumnNameList.ToList().ForEach(a => a.Value.RowColumnRange = new Rectangle(a.Value.RowColumnRange.X,
                        a.Value.RowColumnRange.Y + UserGridStyle.GridRowHeight,
                        a.Value.RowColumnRange.Width,
                        a.Value.RowColumnRange.Height));
                }
                return true;
            }
        }
        //建立新行
        //source：类型为DataRow
        private KnUserGridRow BuildNewGridRow(KnUserGridRow gridRow, string rowKey, DataRow rowSource,string stringFormat)
        {
            // On the first row, column widths are computed (auto-width mode only) before any cell
            // rectangle copies a column width.
            if (DictionaryGridRows.Count() == 0)
            {
                UpdateColumnWidth();
            }
            int _rowIndex = 0;
            int _countRowIndex = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
            // The row spans to the right edge of the furthest column but never less than the
            // control width; Max throws on an empty sequence, so at least one column must exist
            // before a row is pushed.
            var _rowWidth = DictionaryGridColumns.Max(a => a.Value.X + a.Value.ColumnWidth);
            _rowWidth = _rowWidth < Width ? Width : _rowWidth;
            //验证筛选
            gridRow.RowKeyValue = rowKey;
            // Visibility is decided by the column filters on the incoming data before any position
            // is chosen.
            gridRow.Visible = RowCheckoutFiter(rowSource);

            gridRow.RowHeight = UserGridStyle.GridRowHeight;
            if (gridRow.Visible)
            {
                int _graphicDrawHeight = 0;
                if (!UserGridStyle.IsAddRowAtFirst)
                {
                    // Appending: the index equals the count of visible rows and Y lies just below
                    // them; e.g. 3 visible rows of 20 px under a 30 px header give index 3 and Y
                    // 90. No scroll offset is subtracted here.
                    _graphicDrawHeight = _countRowIndex * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight;
                    _rowIndex = _countRowIndex;
                } //某行创建时的Y坐标
                else
                {
                    _graphicDrawHeight = UserGridStyle.HeaderHeight;
                    _rowIndex = 0;
                    // Adding on top: the new row takes index 0 at the header line after existing
                    // rows are shifted; it is not in the dictionary yet, so it is not shifted
                    // itself.
                    RefreshRowRangeForAddRow(0);
                }
                gridRow.RowIndex = _rowIndex;
                gridRow.RowRange = new Rectangle(0, _graphicDrawHeight, _rowWidth, UserGridStyle.GridRowHeight);
            }
            else
            {
                // A filtered-out row gets index -1 and a rectangle one row height above the client
                // area.
                gridRow.RowIndex = -1;
                gridRow.RowRange = new Rectangle(0, -UserGridStyle.GridRowHeight, _rowWidth, UserGridStyle.GridRowHeight);
            }
            // Index 0 counts as the first, odd row; hidden rows also come out odd because
            // _rowIndex stays 0 for them.
            gridRow.IsOddRow = (_rowIndex + 1) % 2 == 1;

            KnUserGridColumn _newGridColumn = new KnUserGridColumn();
            KnRowContainColumnName _newCell;
            //配置move行集合中的列数据
            foreach (var kvColumn in DictionaryGridColumns)
            {
                _newGridColumn = kvColumn.Value;
                _newCell = new KnRowContainColumnName();
                _newCell.RowName = rowKey;
                _newCell.ColumnName = _newGridColumn.Name;

                // Number columns keep a parsed double in Value; text that does not parse leaves
                // Value at its default. The DataRow indexer requires every grid column to exist in
                // the row's table.
                if (_newGridColumn.ColumnDataType == GridColumnDataType.Number)
                {
                    double _temp;
                    if (Double.TryParse(rowSource[_newGridColumn.Name].ToString(), out _temp))
                    {
                        _newCell.Value = _temp;
                    }
                }

                // Text always keeps the raw source string, which later updates compare against.
                _newCell.Text = rowSource[_newGridColumn.Name].ToString();
                // Up-down columns display the parsed number in the column tick's price format;
                // text that fails to parse displays as 0 in that format.
                if (_newGridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
                {
                    double _tempPrice = 0;
                    double.TryParse(rowSource[_newGridColumn.Name].ToString(), out _tempPrice);
                    _newCell.DisplayText = _tempPrice.ToString(_newGridColumn.NumberUpDownTick.GetPriceFormat());
                }
                else
                {
                    _newCell.DisplayText = rowSource[_newGridColumn.Name].ToString();
                }
                // Column X (already shifted by the horizontal offset for unfixed columns) and the
                // row's Y.
                _newCell.RowColumnRange = new Rectangle(_newGridColumn.X, gridRow.RowRange.Y, _newGridColumn.ColumnWidth,
                                                               UserGridStyle.GridRowHeight);//in客户区
                _newCell.IsCheckChange = _newGridColumn.IsCheckChange;
                _newCell.IsCheckRiseFall = _newGridColumn.IsCheckRiseFall;
                _newCell.TextColor = _newGridColumn.ForeColor;
                _newCell.TextChangeColor = _newGridColumn.ForeColor;
                _newCell.ColumnAlignment = _newGridColumn.ColumnAlignment;
                
                // Every state flag of the new cell starts cleared, and its change color starts
                // equal to the normal fore color.
                _newCell.IsDrawByChangeColor = false;
                _newCell.IsChecked = false;
                _newCell.IsSelected = false;
                _newCell.IsDroped = false;
                _newCell.IsTextChange = false;
                _newCell.IsMouseSelect = false;
                _newCell.StringFormat = stringFormat;

                gridRow.ColumnNameList.Add(_newGridColumn.Name, _newCell);
            }
            // The visible-range event fires for every new row with its current state, unlike
            // UpdateRowsRanges, which fires it only on transitions.
            gridRow.IsVisibleRange = visibleRectangle.IntersectsWith(gridRow.RowRange);
            if (OnRowVisibleRangeChange != null)
            {
                OnRowVisibleRangeChange(rowKey,gridRow.IsVisibleRange);
            }

            return gridRow;
        }
        /// <summary>
        /// 值改变重绘
        /// </summary>
        /// <param name="gridRow"></param>
        /// <param name="rowSource"></param>
        private void DrawChangeValues(KnUserGridRow gridRow,DataRow rowSource)
        {
            // Drawing straight to the screen needs a window handle: before the handle exists the
            // stored row values and filter state are still updated, and nothing is drawn.
            bool _isEqual = false;
            Graphics _curG = IsHandleCreated ? CreateGraphics() : null;          //用于直接绘制
            if (_curG != null) _curG.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            KnUserGridColumn _column = new KnUserGridColumn();
            // The filter is evaluated once on the new data and applied only after the cells below
            // have been updated.
            var _rowFiterFlag = RowCheckoutFiter(rowSource);
            foreach (var val in gridRow.ColumnNameList)
            {
                // Cells whose column cannot be found by name are skipped untouched.
                _column = SearchColumnByName(val.Value.ColumnName);
                if (_column == null) continue;
                // Change detection compares raw text; an equal cell only has its change flag
                // cleared and is not redrawn here.
                _isEqual = val.Value.Text == rowSource[val.Value.ColumnName].ToString();
                if (_isEqual)
                {
                    val.Value.IsTextChange = false;
                    continue;
                }

                if (_column.ColumnDataType == GridColumnDataType.NumberUpDown)
                {
                    double _tempPrice = 0;
                    double.TryParse(rowSource[_column.Name].ToString(), out _tempPrice);
                    val.Value.DisplayText = _tempPrice.ToString(_column.NumberUpDownTick.GetPriceFormat());
                }
                else
                {
                    val.Value.DisplayText = rowSource[_column.Name].ToString();
                }
                // Text keeps the raw source text, as for a new row, so that the next comparison
                // against it finds an unchanged price cell equal.
                val.Value.Text = rowSource[_column.Name].ToString();
                val.Value.IsTextChange = true;
                if (_column.ColumnDataType == GridColumnDataType.Number)
                {
                    double _value = 0;
                    if (Double.TryParse(rowSource[_column.Name].ToString(),out _value))
                    {
                        // For the up/down count column, the comparison uses the previous Value
                        // because the new one is stored only afterwards; the arrow is redrawn only
                        // when the result differs from the cell's stored Compare and a Graphics
                        // exists.
                        if (_column.Name == UserGridStyle.UpDownCountColumnName)
                        {
                            CompareResult _currentCR = val.Value.Value.CompareDouble(0);
                            if (val.Value.Compare != _currentCR && _curG != null)
                            {
                                DrawUpDownArrow(_curG, gridRow, true);
                            }
                        }
                        val.Value.Value =_value;
                    }
                    
                }
                // The changed cell is painted directly onto the control; cells in hidden columns
                // are updated but not painted.
                if (_curG != null && DictionaryGridColumns[val.Value.ColumnName].Visible)
                {
                    DrawValueCell(_curG, gridRow, gridRow.SearchFromColumnNameList(val.Value.ColumnName), DictionaryGridColumns[val.Value.ColumnName], true);
                }

                if (DictionaryGridFooter.ContainsKey(val.Value.ColumnName)
                    && DictionaryGridColumns[val.Value.ColumnName].Visible
                    && DictionaryGridColumns[val.Value.ColumnName].IsDrawFooter)
                {
                    // Footer totals are recounted even without a handle, so they are current for
                    // later drawing; the bottom offset is 0 in auto-width mode, otherwise the
                    // horizontal bar height when that bar shows.
                    CountFooter(val.Value.ColumnName);
                    if (_curG != null) DrawFooter(_curG, DictionaryGridFooter[val.Value.ColumnName],
                        (UserGridStyle.IsColumnAutoWidth ? 0 :(KnHScrollBar.Visible ? KnHScrollBarHeight : 0)));

                }
            }
            if (_curG != null) DrawArrowHeader(_curG);
            // If the new data changes the filter outcome, Visible is updated and GridRowFiter is
            // run.
            if (gridRow.Visible != _rowFiterFlag)
            {
                gridRow.Visible = _rowFiterFlag;
                GridRowFiter();
            }
            if (_curG != null) _curG.Dispose();

            // Scroll bars are only shown here, never hidden, once rows or columns outgrow the
            // control.
            if (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBarHeight : 0) > Height)
            {
                if (!KnVScrollBar.Visible) ShowVScrollBar(true);
            }
            if (AllColumnWidth > Width)
            {
                if (!KnHScrollBar.Visible) ShowHScrollBar(true);
            }

        }

        /// <summary>
        /// Works against a caller's Graphics and column set, visible columns only; unlike
        /// DrawChangeValues, it redraws a cell that returns to its stored text while still flagged
        /// as changed, clearing the flag.
        /// </summary>
        private void DrawChangeValue(Graphics g, KnUserGridRow gridRow, Dictionary<string, KnUserGridColumn> gridColumns, DataRow rowSource)
        {
            KnRowContainColumnName _tempRow;
            bool _isEqual = false;
            foreach (var kv in gridColumns)
            {
                if (!kv.Value.Visible) continue;
                _tempRow = gridRow.SearchFromColumnNameList(kv.Value.Name);
                if (_tempRow == null) continue;
                // The same raw-text comparison is used as for new rows.
                _isEqual = _tempRow.Text == rowSource[kv.Value.Name].ToString();
                if (_isEqual)
                {
                    if (_tempRow.IsTextChange)
                    {
                        _tempRow.IsTextChange = false;
                        if (!DictionaryGridColumns[_tempRow.ColumnName].Visible) continue;
                        DrawValueCell(g, gridRow, _tempRow, kv.Value, true);
                    }
                    continue;
                }
                if (kv.Value.ColumnDataType == GridColumnDataType.Number)
                {
                    double _temp;
                    if (Double.TryParse(rowSource[kv.Value.Name].ToString(),out _temp))
                    {
                        _tempRow.Value = _temp;
                    }
                    
                }
                _tempRow.IsTextChange = true;
                _tempRow.Text = rowSource[kv.Value.Name].ToString();
                // Display text is the raw text here, with no price formatting for up-down columns.
                _tempRow.DisplayText = _tempRow.Text;
                if (DictionaryGridColumns[_tempRow.ColumnName].Visible)
                {
                    DrawValueCell(g, gridRow, _tempRow, kv.Value, true);
                }
                if (_isEqual) continue;

                // The footer is recounted for every changed cell, but drawn only when the column
                // has a footer entry and is visible, offset by the horizontal bar height.
                CountFooter(_tempRow.ColumnName);

                if (!DictionaryGridFooter.ContainsKey(_tempRow.ColumnName)) continue;
                if (!DictionaryGridColumns[_tempRow.ColumnName].Visible) continue;

                DrawFooter(g, DictionaryGridFooter[_tempRow.ColumnName], KnHScrollBar.Visible ? KnHScrollBarHeight : 0);
            }
        }
        /// <summary>
        /// 验证行是否满足筛选条件
        /// </summary>
        /// <param name="rowSource"></param>
        /// <returns></returns>
        private bool RowCheckoutFiter(DataRow rowSource)
        {
            // A row passes when, for each filtering column present in its table, its text is among
            // the allowed values. Columns missing from the table are ignored, and with no
            // filtering columns the result is true. A filter allowing only "A" rejects a row whose
            // value is "B".
            foreach (var kv in DictionaryGridColumns)
            {
                if (!kv.Value.IsSelectToFiter) continue;
                if (!rowSource.Table.Columns.Contains(kv.Value.Name)) continue;
                if (!kv.Value.FiterValues.Contains(rowSource[kv.Value.Name].ToString())) return false;
            }
            return true;
        }
        public void SetHScrollBar()
        {
            // A fixed 0–100 range is set only when the columns overflow, and nothing changes
            // otherwise; the horizontal scroll handler maps this range onto a pixel offset.
            if (AllColumnWidth > this.Width)
            {
                KnHScrollBar.Maximum = 100;
                KnHScrollBar.Minimum = 0;
                KnHScrollBar.SmallChange = 1;
            }
        }
        /// <summary>
        ///网格列排序
        /// </summary>
        public void UpdateColumnSort()
        {
            // Sorting on a bool in descending order puts left-fixed columns first, then unfixed
            // ones, then right-fixed ones; LINQ sorting is stable, so columns keep their relative
            // order within each group.
            DictionaryGridColumns = DictionaryGridColumns.OrderByDescending
                (b => b.Value.FixedType == GridColumnFixed.FixedLeft)
                .ThenBy(b => b.Value.FixedType == GridColumnFixed.FixedRight)
                .ToDictionary(p => p.Key, p => p.Value);

            int _index = 0;                     //序号计数
            int _graphicStartX = 0;         //下一列X
            // Right-fixed columns are placed from rightFixColumnStartX onward, independently of
            // the others.
            int _rightGraphicStartX = rightFixColumnStartX;//下一列X
            // The left cursor starts after the up/down arrow column when that column is drawn.
            if (UserGridStyle.IsDrawUpDownCount) _graphicStartX = UserGridStyle.UpDownArrowColumnWidth;
            // Auto widths are recalculated before positions, since positions accumulate widths.
            UpdateColumnWidth();
            foreach (var kv in DictionaryGridColumns)
            {
                kv.Value.ColumnIndex = _index;
                kv.Value.X = kv.Value.FixedType == GridColumnFixed.FixedRight
                    ? _rightGraphicStartX : _graphicStartX;
                // Only unfixed columns move with HScrollBarOffset. Example: arrow column 20,
                // left-fixed A 80 wide, unfixed B 100 and C 60, offset 30: A at 20, B at 70, C at
                // 170.
                kv.Value.X = kv.Value.FixedType == GridColumnFixed.NoFixed ? kv.Value.X - HScrollBarOffset : kv.Value.X;

                // The minimum width is applied before the width is added to the cursor, so the
                // clamped width is what gets laid out.
                if (kv.Value.ColumnWidth < kv.Value.MinColumnWidth)
                {
                    kv.Value.ColumnWidth = kv.Value.MinColumnWidth;
                }

                _index++;
                if (!kv.Value.Visible)
                {
                    // Hidden columns still get a ColumnIndex, but sit just left of the client area
                    // and take no space.
                    kv.Value.X = -kv.Value.ColumnWidth;
                    continue;
                }

                _graphicStartX += kv.Value.FixedType == GridColumnFixed.FixedRight ? 0 : kv.Value.ColumnWidth;
                _rightGraphicStartX += kv.Value.FixedType == GridColumnFixed.FixedRight ? kv.Value.ColumnWidth : 0;
            }
        }
        /// <summary>
        /// 按顺序列序号重排序
        /// </summary>
        public void UpdateColumnSortByIndex()
        {
            // Like UpdateColumnSort, except that ColumnIndex orders columns within each fixed
            // group, so callers can reorder by setting indices; indices are then renumbered from 0
            // and no minimum width is applied.
            DictionaryGridColumns = DictionaryGridColumns.OrderByDescending
                (b => b.Value.FixedType == GridColumnFixed.FixedLeft)
                .ThenBy(b => b.Value.FixedType == GridColumnFixed.FixedRight)
                .ThenBy(c => c.Value.ColumnIndex)
                .ToDictionary(p => p.Key, p => p.Value);

            int _index = 0;                     //序号计数
            int _graphicStartX = 0;         //下一列X
            int _rightGraphicStartX = rightFixColumnStartX;//下一列X
            if (UserGridStyle.IsDrawUpDownCount) _graphicStartX = UserGridStyle.UpDownArrowColumnWidth;
            UpdateColumnWidth();
            foreach (var kv in DictionaryGridColumns)
            {
                kv.Value.ColumnIndex = _index;
                kv.Value.X = kv.Value.FixedType == GridColumnFixed.FixedRight
                    ? _rightGraphicStartX : _graphicStartX;
                kv.Value.X = kv.Value.FixedType == GridColumnFixed.NoFixed ? kv.Value.X - HScrollBarOffset : kv.Value.X;

                _index++;
                if (!kv.Value.Visible)
                {
                    kv.Value.X = -kv.Value.ColumnWidth;
                    continue;
                }

                _graphicStartX += kv.Value.FixedType == GridColumnFixed.FixedRight ? 0 : kv.Value.ColumnWidth;
                _rightGraphicStartX += kv.Value.FixedType == GridColumnFixed.FixedRight ? kv.Value.ColumnWidth : 0;
            }
        }
        /// <summary>
        /// 更新列宽
        /// </summary>
        private void UpdateColumnWidth()
        {
            // Widths are computed only in auto-width mode; otherwise they stay as set.
            if (!UserGridStyle.IsColumnAutoWidth) return;
            var _columnCount = DictionaryGridColumns.Where(a => a.Value.Visible).ToList().Count;
            foreach (var kv in DictionaryGridColumns)
            {
                if (!kv.Value.Visible)
                {
                    continue;
                }
                // With no ratios, visible columns share the width equally, e.g. 500 px over 3
                // columns gives 166 each, leaving 2 px after flooring. The division runs only for
                // a visible column, so the count is at least 1.
                if (AllWidthRatio == 0)
                {
                    kv.Value.WidthRatio = 1;
                    kv.Value.ColumnWidth = (int)Math.Floor(AllVilidWidth * 1.0f / _columnCount);
                    continue;
                }
                // Otherwise widths are proportional: 500 px with ratios 1, 2, 2 (sum 5) gives 100,
                // 200, 200.
                kv.Value.ColumnWidth = (int)Math.Floor(AllVilidWidth * 1.0f * kv.Value.WidthRatio / AllWidthRatio);
            }
        }

        private void ResetVisibleRectangle()
        {
            // Row rectangles are tested against this full-control rectangle to decide
            // IsVisibleRange.
            visibleRectangle = new Rectangle(0, 0, Width, Height);
        }
        /// <summary>
        /// 更新行范围
        /// </summary>
        public void UpdateRowsRanges()
        {
            //修改行区域值
            int _opH = (int)Math.Floor((KnVScrollBar.Visible ? KnVScrollBar.BarValue : 0) * UserGridStyle.GridRowHeight);
            // The vertical bar value counts rows: a value of 3 with 20 px rows lifts every row by
            // 60 px.
            var _saveRectangle = new Rectangle(0, 0, 0, 0);
            KnRowContainColumnName _saveHiddeRowName;
            int _graphicDrawHeight = UserGridStyle.HeaderHeight;      //某行创建时某一列的Y坐标
            int _rowCount = 0;
            int _dictionaryRowLength = 0;
            // The row width is the furthest column's right edge, or 0 when there are no columns.
            if (DictionaryGridColumns.Count != 0)
                _dictionaryRowLength = DictionaryGridColumns.Max(a => a.Value.X + a.Value.ColumnWidth);
            //修改每一行的值
            foreach (var val in DictionaryGridRows)
            {
                // Visible rows are renumbered in dictionary order and stacked from the header
                // line; hidden rows get -1 and sit one row height above the client area.
                if (val.Value.Visible)
                {
                    val.Value.RowIndex = _rowCount;
                    val.Value.IsOddRow = (_rowCount + 1) % 2 == 1;
                    _rowCount++;
                    val.Value.RowRange = new Rectangle(0, _graphicDrawHeight - _opH, _dictionaryRowLength, UserGridStyle.GridRowHeight);
                }
                else
                {
                    val.Value.RowIndex = -1;
                    val.Value.RowRange = new Rectangle(0, -UserGridStyle.GridRowHeight, _dictionaryRowLength, UserGridStyle.GridRowHeight);
                }

                //修改此行中每一列的值
                foreach (var col in DictionaryGridColumns)
                {
                    // Cells of hidden columns keep their old rectangles; Rectangle is a struct, so
                    // the local copy is edited and stored back.
                    if (!col.Value.Visible) continue;
                    _saveHiddeRowName = val.Value.SearchFromColumnNameList(col.Value.Name);
                    if(_saveHiddeRowName == null) continue;
                    _saveRectangle = _saveHiddeRowName.RowColumnRange;
                    _saveRectangle.X = col.Value.X;
                    _saveRectangle.Y = val.Value.RowRange.Y;
                    _saveRectangle.Height = UserGridStyle.GridRowHeight;
                    _saveHiddeRowName.RowColumnRange = new Rectangle(_saveRectangle.X, _saveRectangle.Y,
                        col.Value.ColumnWidth, _saveRectangle.Height);
                    _saveHiddeRowName.ColumnAlignment = col.Value.ColumnAlignment;
                }
                // Only visible rows advance the Y cursor.
                _graphicDrawHeight += val.Value.Visible ? UserGridStyle.GridRowHeight : 0;
                // IsVisibleRange is tracked only while a handler is attached, and the event fires
                // only when a row enters or leaves the visible rectangle.
                if (OnRowVisibleRangeChange!=null)
                {
                    bool _isVisible = visibleRectangle.IntersectsWith(val.Value.RowRange);
                    if (_isVisible && !val.Value.IsVisibleRange)
                    {
                        OnRowVisibleRangeChange(val.Key, true);
                        val.Value.IsVisibleRange = true;
                    }
                    else if (!_isVisible && val.Value.IsVisibleRange)
                    {
                        OnRowVisibleRangeChange(val.Key, false);
                        val.Value.IsVisibleRange = false;
                    }
                }

            }
            // The edit box follows its cell's updated rectangle last.
            UpdateUpDownEditRange();

        }
        //修改输入框范围
        private void UpdateUpDownEditRange()
        {
            // This runs only when editing is allowed, the editor is shown and its Tag holds the
            // edited cell.
            if (!UserGridStyle.IsAllowEdit)
            {
                return;
            }
            if (!numberUpDown.Visible)
            {
                return;
            }
            KnRowContainColumnName _tagRow = (KnRowContainColumnName)numberUpDown.Tag;
            if (_tagRow == null)
            {
                return;
            }
            Point _locaPoint = _tagRow.RowColumnRange.Location;
            //y状态是否小于等于存放行头的Y坐标,小于就隐藏
            if (_locaPoint.Y < UserGridStyle.HeaderHeight)
            {
                // The editor is parked off-screen when its cell's top has scrolled under the
                // header.
                numberUpDown.Location = new Point(0, -100);
                return;
            }
            //----可见行之上下点判斷--  比较绘制时终点与编辑行坐标
            var _opH = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            var _footHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            // It is also parked when its bottom would pass the area above the footer and
            // horizontal bar; e.g. Height 300, bar 17 and footer 22 leave 261, so a 20 px editor
            // at Y 245 is hidden.
            if (_locaPoint.Y + numberUpDown.Height > Height - _opH - _footHeight)
            {
                numberUpDown.Location = new Point(0, -100);
                return;
            }
            numberUpDown.Location = _locaPoint;
        }
        /// <summary>
        /// 根据行序号更新像素范围
        /// </summary>
        public void UpdateRowsRangesByRowIndex()
        {
            // Hidden rows (-1) sort first; only the order and the odd flags change, and rectangles
            // stay as they are.
            DictionaryGridRows = DictionaryGridRows.OrderBy
                (a => a.Value.RowIndex)
                .ToDictionary(p => p.Key, p => p.Value);
            foreach (var kv in DictionaryGridRows)
            {
                kv.Value.IsOddRow = (kv.Value.RowIndex + 1) % 2 == 1;
            }
        }


        #region 控件事件
        
        private void KnGrid_Load(object sender, EventArgs e)
        {
            BackColor = UserGridStyle.GridBackColor;
            // The edit box is created here, so code that reads numberUpDown, such as
            // UpdateUpDownEditRange via OnPaint, relies on Load having run.
            numberUpDown = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            numberUpDown.AutoSize = false;
            numberUpDown.Visible = false;
            numberUpDown.TextChangeFormating = false;
            Controls.Add(numberUpDown);
            numberUpDown.OnTextKeyDown += numberUpDown_OnTextKeyDown;
            numberUpDown.OnTextLostFocus += numberUpDown_OnTextLostFocus;
            // Both bars start hidden; DrawChangeValues shows them when the content outgrows the
            // control.
            KnHScrollBar.Visible = false;
            KnVScrollBar.Visible = false;
            Controls.Add(KnVScrollBar);
            Controls.Add(KnHScrollBar);
            MouseWheel += KnGrid_MouseWheel;
            this.MenuShow.ItemClicked += MenuShow_ItemClicked;
            this.footSetMenu.ItemClicked += footSetMenu_ItemClicked;
        }

        private void KnHScrollBar_BarValueChangedEvent(object sender, float value)
        {
            HScrollBarValue = (int)value;
            // The offset is the bar fraction times the overflow width; e.g. 50 of 0–100 with 900
            // px of columns, a 20 px arrow column, 600 px width and a 17 px bar gives floor(0.5 ×
            // 337) = 168.
            float _temp = HScrollBarValue * 1.0f / (KnHScrollBar.Maximum - KnHScrollBar.Minimum)
                 * (AllColumnWidth
                  + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0)
                  - (Width - (KnVScrollBar.Visible ? KnVScrollBarWidth : 0)));
            // A negative overflow, when the columns fit, clamps the offset to 0.
            HScrollBarOffset =Math.Max(0, (int) Math.Floor(_temp));

            // Columns are laid out before rows because row width and cell X come from column
            // positions.
            UpdateColumnSort();     //更新列
            UpdateRowsRanges();     //更新行
            RefreshBitmap();
        }
        private void KnVScrollBar_BarValueChangedEvent(object sender, float value)
        {
            // UpdateRowsRanges reads the new bar value itself; columns do not move.
            UpdateRowsRanges();      //更新行
            RefreshBitmap();
        }
        /// <summary>
        /// 控件显示事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(UserGridStyle.GridBackColor);      //客户区背景         
            // Each paint recomputes widths, column positions and row positions from scratch before
            // the bitmap is refreshed.
            SetColumnWidth();
            UpdateColumnSort(); //更新列
            UpdateRowsRanges();     //更新行
            // The first call gets the height below the header and the height of every row in the
            // dictionary, hidden ones included; the second gets the space between fixed columns
            // and the unfixed width.
            GridSetValid(false, Height - UserGridStyle.HeaderHeight, DictionaryGridRows.Count * UserGridStyle.GridRowHeight);
            GridSetValid(true, rightFixColumnStartX - LeftFixColumnWidth, NoFixColumnWidth);

            RefreshBitmap();
        }
        #endregion
    }
}
