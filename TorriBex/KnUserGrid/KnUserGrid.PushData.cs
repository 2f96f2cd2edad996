/*
 * Turns pushed data rows into owner-drawn grid rows and keeps their layout and on-screen values
 * current. PushData is the entry point: an unknown key builds a new row from the columns and
 * filters, then recounts heights and either reorders and invalidates or draws only that row; a
 * known key goes to DrawChangeValues, which compares each cell's text and redraws changed cells,
 * footers and filter visibility. The column sort methods and UpdateRowsRanges turn column order,
 * widths and scroll positions into rectangles. OnPaint runs widths, column sort and scroll ranges
 * before drawing the pool of view slots built by IniGridViews. All of these share the row and
 * column dictionaries and the style settings.
 */
#region using

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;

using TorriBex.KnNumberUpDown;

#endregion


namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 通过定时刷新自绘控件
    /// </summary>
    public partial class KnUserGrid : UserControl
    {
        #region 推送数据

        /// <summary>
        /// Keys decide the path: a key not yet in DictionaryGridRows creates a row, and any later
        /// push with the same key only updates that row's cells. rowStringFormat is copied onto
        /// every new cell; updates ignore it.
        /// </summary>
        public void PushData(string key, DataRow data, string rowStringFormat)
        {
            #region
            
            
            // Cleared on every push, so DrawBitmap below receives at most the single row added by
            // this call.
            DicChangedRows.Clear();
            if (!DictionaryGridRows.ContainsKey(key))
            {
                KnUserGridRow gridrow=new KnUserGridRow();
                BuildNewGridRow(gridrow, key, data, rowStringFormat);
                // Counts every visible row, including the one just built if AddRow stored it,
                // because AllRowHeight below drives the vertical scroll bar checks.
                validRowCount = DictionaryGridRows
                .Where(a => a.Value.Visible)
                .ToList()
                .Count;
                // Example: 10 visible rows of 20 px, a 25 px header and a 20 px footer that is
                // drawn give 10*20+25+20 = 245.
                AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight +
                               (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                #region 增加行时
                // Inserting at the top changes the order of the existing rows, so rows are
                // re-sorted by RowIndex and the whole control is repainted instead of drawing the
                // new row alone.
                if (UserGridStyle.IsAddRowAtFirst)
                {
                    
                    UpdateRowsRangesByRowIndex();
                    OnInvalidate();
                }
                else
                {
                    DicChangedRows.Add(key,gridrow);
                    // isFirstPushData is passed before it is cleared below, so DrawBitmap sees
                    // true only for the first new key ever pushed.
                    DrawBitmap(DicChangedRows, isFirstPushData, true);
                }
                #endregion
                if (isFirstPushData)
                    isFirstPushData = false;
            }
            else
            {
                // An existing key changes no row count or total height here; DrawChangeValues only
                // updates cells, footers and filter visibility.
                DrawChangeValues(DictionaryGridRows[key], data);
            }
            #endregion

        }


     
        /// <summary>
        /// Moves every visible row whose RowIndex is at or after index down by one row: index plus
        /// one and both the row and cell rectangles shifted by GridRowHeight. Returns false,
        /// changing nothing, when no row currently has that index.
        /// </summary>
        private bool RefreshRowRangeForAddRow(int index)
        {
            #region
            
            
            
            
            if (DictionaryGridRows.Values.Where(a => a.RowIndex == index).ToList().Count == 0)
            {
                return false;
            }
            var first = true;

            foreach (var item in DictionaryGridRows)
            {
                if (!item.Value.Visible) continue;
                if (item.Value.RowIndex<index) continue;
                // The first flag limits the selection bump to one. Example: selection 3, rows 3
                // and 4: row 3 matches and selection becomes 4; without the flag, row 4, whose
                // index is still 4, would match too and push the selection to 5.
                if (SelectRowIndex == item.Value.RowIndex && first)
                {

                    SelectRowIndex++;
                    first = false;
                }
                item.Value.RowIndex++;
                item.Value.RowRange = new Rectangle(item.Value.RowRange.X,
                    item.Value.RowRange.Y + UserGridStyle.GridRowHeight, item.Value.RowRange.Width,
                    item.Value.RowRange.Height);
                if (item.Value.ColumnNameList.Count == 0) continue;
                // Only the cells' rectangles change, not the dictionary itself; each cell moves
                // down by the same row height as its row.
                item.Value.ColumnNameList.ToList().ForEach(a => a.Value.RowColumnRange = new Rectangle(a.Value.RowColumnRange.X, a.Value.RowColumnRange.Y + UserGridStyle.GridRowHeight, a.Value.RowColumnRange.Width, a.Value.RowColumnRange.Height));
            }
            return true;
            #endregion
        }

        #endregion

        #region 创建行

        /// <summary>
        /// Builds one cell per column in DictionaryGridColumns, so a row only has cells for columns
        /// defined at the time it is created. rowSource must contain every column name, because it
        /// is indexed by name without a check.
        /// </summary>
        private void BuildNewGridRow(KnUserGridRow gridRow, string rowKey, DataRow rowSource, string stringFormat)
        {
            #region
            
            
            
            
            try
            {
                // Column widths are computed only when the first row arrives; later rows reuse
                // whatever widths exist then.
                if (DictionaryGridRows.Count() == 0)
                {
                    UpdateColumnWidth();
                }
                var maxc =
                DictionaryGridColumns.Max(a => a.Value.X + a.Value.ColumnWidth);
                maxc = maxc < this.Width ? this.Width : maxc;
                gridRow.RowKeyValue = rowKey;
                // A row failing the column filters is still stored, but hidden; UpdateRowsRanges
                // later gives hidden rows index -1.
                gridRow.Visible = RowCheckoutFiter(rowSource);
                gridRow.RowHeight = UserGridStyle.GridRowHeight;

                // Parity comes from the number of rows that passed the filter so far: with 0
                // entries, (0+1)%2 == 1, so the first shown row is odd.
                gridRow.IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1;



                KnUserGridColumn gridColumn = new KnUserGridColumn();
                foreach (var item in DictionaryGridColumns)
                {
                    gridColumn = item.Value;
                    KnUserCell gridCell = new KnUserCell();
                    gridCell.RowName = rowKey;
                    gridCell.ColumnName = gridColumn.Name;
                    // For Number columns Value is set only when the text parses; otherwise Value
                    // keeps its default while Text still holds the raw string.
                    if (gridColumn.ColumnDataType == GridColumnDataType.Number)
                    {
                        double value1;
                        if (double.TryParse(rowSource[gridColumn.Name].ToString(), out value1))
                        {
                            gridCell.Value = value1;
                        }
                    }
                    gridCell.Text = rowSource[gridColumn.Name].ToString();
                    // NumberUpDown cells show the parsed number in the price format derived from
                    // the column's tick; text that does not parse is shown as 0 in that format.
                    if (gridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
                    {
                        double value1=0;
                        double.TryParse(rowSource[gridColumn.Name].ToString(),out value1);
                        gridCell.DisplayText = value1.ToString(KnFuncHelp.GetPriceFormat(gridColumn.NumberUpDownTick));
                    }else
                    {
                        gridCell.DisplayText = rowSource[gridColumn.Name].ToString();
                    }
                    
                    gridCell.IsCheckChange = gridColumn.IsCheckChange;
                    gridCell.IsCheckRiseFall = gridColumn.IsCheckRiseFall;
                    gridCell.TextColor = gridColumn.ForeColor;
                    // The change colour starts equal to the normal text colour, and every flag
                    // below starts false, so a new cell is drawn as unchanged.
                    gridCell.TextChangeColor = gridColumn.ForeColor;
                    gridCell.ColumnAlignment = gridColumn.ColumnAlignment;
                    gridCell.IsDrawByChangeColor = false;
                    gridCell.IsChecked = false;
                    gridCell.IsSelected = false;
                    gridCell.IsDroped = false;
                    gridCell.IsTextChange = false;
                    gridCell.IsMouseSelect = false;
                    gridCell.StringFormat = stringFormat;
                    gridRow.ColumnNameList.Add(gridColumn.Name, gridCell);
                }
                // Visibility is tested against RowRange as it stands before any layout pass, and
                // the handler is told this initial state.
                gridRow.IsVisibleRange = visibleRectangle.IntersectsWith(gridRow.RowRange);
                if (OnRowVisibleRangeChange != null)
                {
                    OnRowVisibleRangeChange(rowKey, gridRow.IsVisibleRange);
                }
                // Only rows passing the filter get a blind key entry, and its parity uses the same
                // count as the row's IsOddRow above, so both agree.
                if (RowCheckoutFiter(rowSource))
                {
                    DataIndexBlindKeys.Add(new KnBlindData()
                    {
                        Key = rowKey,
                        IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1
                    });
                }



                // AddRow is reached only if every step above succeeded; an exception before it
                // leaves the key absent, so the next push with that key tries to build the row
                // again.
                AddRow(rowKey, gridRow);
            }
            catch (Exception ex)
            {
                // The exception is written to the console and not rethrown, so PushData continues
                // with its height and draw steps.
                Console.WriteLine(ex.ToString());
            }
            #endregion
        }
        /// <summary>
        /// 如果值改变则绘禸值
        /// </summary>
        /// <param name="gridRow"></param>
        /// <param name="rowSource"></param>
        private void DrawChangeValues(KnUserGridRow gridRow, DataRow rowSource)
        {
            #region


            // Without a window handle CreateGraphics cannot be used, so the whole update is
            // dropped, including the cell Text; the next push then compares against the older
            // text.
            if (!IsHandleCreated) return;
            var result = false;

            var g = CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            var isFiter = RowCheckoutFiter(rowSource);
            var visibleGridView = false;

            // A null view means the row is not currently in a view slot; its cells are still
            // updated below, just not drawn.
            var gridView = GetGridViewByRowKey(gridRow.RowKeyValue);
            visibleGridView = gridView != null;
            foreach (var item in gridRow.ColumnNameList)
            {
                var gridColumn = SearchColumnByName(item.Value.ColumnName);
                if (gridColumn == null) continue;
                // Change detection compares raw strings, so "1.0" and "1" count as a change even
                // when the number is equal.
                result = item.Value.Text == rowSource[item.Value.ColumnName].ToString();
                if (result)
                {
                    item.Value.IsTextChange = false;
                    continue;
                }
                if (gridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
                {
                    double value1 = 0;
                    double.TryParse(rowSource[gridColumn.Name].ToString(), out value1);
                    item.Value.DisplayText = value1.ToString(KnFuncHelp.GetPriceFormat(gridColumn.NumberUpDownTick));
                }else
                {
                    item.Value.DisplayText = rowSource[gridColumn.Name].ToString();
                }
                item.Value.Text = rowSource[gridColumn.Name].ToString();
                item.Value.IsTextChange = true;
               
                if (gridColumn.ColumnDataType == GridColumnDataType.Number)
                {
                    double result1 = 0;
                    if (double.TryParse(rowSource[gridColumn.Name].ToString(), out result1))
                    {
                        // The sign of the previous Value against 0 is compared with the cell's
                        // stored Compare before Value is overwritten below, and the arrow is
                        // redrawn only when they differ.
                        if (gridColumn.Name == UserGridStyle.UpDownCountColumnName && visibleGridView)
                        {
                            CompareResult result2 = KnFuncHelp.CompareDouble(item.Value.Value, 0);
                            if (item.Value.Compare != result2)
                            {

                                DrawUpDownArrow(g, gridRow, true);

                            }
                        }
                        item.Value.Value = result1;
                    }
                }
                if (visibleGridView)
                {
                    DrawGridViewValueCell(g, gridView, gridRow,
                        gridRow.SearchFromColumnNameList(item.Value.ColumnName),
                        DictionaryGridColumns[item.Value.ColumnName], true);
                }
                // A footer is recounted and redrawn only for a changed column that has a footer
                // entry, is visible and draws its footer.
                if (!DictionaryGridFooter.ContainsKey(item.Value.ColumnName)) continue;
                if (!DictionaryGridColumns[item.Value.ColumnName].Visible) continue;
                if (!DictionaryGridColumns[item.Value.ColumnName].IsDrawFooter) continue;
                CountFooter(item.Value.ColumnName);
                // The footer is offset by the horizontal scroll bar height only when columns are
                // not auto-sized and that bar is visible.
                DrawFooter(g, DictionaryGridFooter[item.Value.ColumnName],
                    UserGridStyle.IsColumnAutoWidth ? 0 : KnHScrollBar.Visible ? KnHScrollBarHeight : 0);
            }
            DrawArrowHeader(g);
            // The filter is re-run on the new data; a row crossing the filter boundary triggers
            // GridViewFiter so the visible set is rebuilt.
            if (gridRow.Visible != isFiter)
            {
                gridRow.Visible = isFiter;
                GridViewFiter();
            }
            
        
            g.Dispose();
            // Scroll bars are only shown here, never hidden, once the content outgrows the
            // control.
            if (AllRowHeight+(KnHScrollBar.Visible? KnHScrollBarHeight:0) > Height)
            {
                if (!KnVScrollBar.Visible)
                ShowVScrollBar(true);
            }
         
            if (AllColumnWidth > Width)
            {
                if(!KnHScrollBar.Visible)
                ShowHScrollBar(true);
            }



            #endregion
        }
        /// <summary>
        /// 单值刷新导致绘禸值改变
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridRow"></param>
        /// <param name="rowSource"></param>
        private void DrawChangeValue(Graphics g, KnUserGridRow gridRow,
            Dictionary<string, KnUserGridColumn> gridColumns, DataRow rowSource)
        {
            #region
            
            
            // Unlike DrawChangeValues, this variant draws through DrawValueCell with a
            // caller-supplied Graphics and column set, and sets DisplayText to the raw text with
            // no price formatting.
            KnUserCell cell;
            var result = false;
            foreach (var item in gridColumns)
            {
                // Only visible columns of the supplied set are checked; cells of hidden columns
                // keep their old text.
                if (!item.Value.Visible) continue;
                cell = gridRow.SearchFromColumnNameList(item.Value.Name);
                if (cell == null) continue;
                result = cell.Text == rowSource[item.Value.Name].ToString();
                if (result)
                {
                    // An unchanged cell still flagged as changed is redrawn once with the flag
                    // cleared, so a changed look lasts one refresh.
                    if (cell.IsTextChange)
                    {
                        cell.IsTextChange = false;
                        if (!DictionaryGridColumns[cell.ColumnName].Visible) continue;
                        DrawValueCell(g, gridRow, cell, item.Value, true);
                    }
                    continue;
                }
                
                if (item.Value.ColumnDataType == GridColumnDataType.Number)
                {
                    double value;
                    if (double.TryParse(rowSource[item.Value.Name].ToString(), out value))
                    {
                        cell.Value = value;
                    }
                }
                cell.IsTextChange = true;
                cell.Text = rowSource[item.Value.Name].ToString();
                cell.DisplayText = cell.Text;
                if (DictionaryGridColumns[cell.ColumnName].Visible)
                {
                    DrawValueCell(g, gridRow, cell, item.Value, true);
                }
                if (result) continue;
                // CountFooter runs for any changed column before the footer-exists and visibility
                // checks, so totals stay current even when nothing is drawn.
                CountFooter(cell.ColumnName);
                if (!DictionaryGridFooter.ContainsKey(cell.ColumnName)) continue;
                if (!DictionaryGridColumns[cell.ColumnName].Visible) continue;
                DrawFooter(g, DictionaryGridFooter[cell.ColumnName], KnHScrollBar.Visible ? KnHScrollBarHeight : 0);
            }
            #endregion
        }

        #endregion

        #region 行价码相加筛选

        /// <summary>
        /// A row passes when, for every column marked IsSelectToFiter, its value text is one of
        /// that column's FiterValues; with no filter columns every row passes.
        /// </summary>
        private bool RowCheckoutFiter(DataRow rowSource)
        {
            #region
            
            
            
            
            foreach (var item in DictionaryGridColumns)
            {
                if (!item.Value.IsSelectToFiter) continue;
                // Filter columns missing from the source table do not exclude the row.
                if (!rowSource.Table.Columns.Contains(item.Value.Name)) continue;
                if (!item.Value.FiterValues.Contains(rowSource[item.Value.Name].ToString())) return false;
            }
            return true;
            #endregion
        }

        /// <summary>
        /// Same rule as the DataRow overload, applied to cells already stored in the row; columns
        /// the row has no cell for are skipped.
        /// </summary>
        private bool RowCheckoutFiter(KnUserGridRow gridRow)
        {
            #region
            
            
            
            
            foreach (var item in DictionaryGridColumns)
            {
                if (!item.Value.IsSelectToFiter) continue;
                if (!gridRow.ColumnNameList.ContainsKey(item.Value.Name)) continue;
                // This overload checks the stored cell Text, so for price columns the filter sees
                // the raw pushed text.
                if (!item.Value.FiterValues.Contains(gridRow.SearchFromColumnNameList(item.Value.Name).Text)) return false;
            }
            return true;
            #endregion
        }

        #endregion


        #region

        /// <summary>
        /// 设置滚动条值
        /// </summary>
        public void SetHScrollBar()
        {
            #region
            
            
            
            
            // Sets a 0 to 100 range with step 1 only when columns are wider than the control;
            // otherwise the bar's settings are left unchanged.
            if (AllColumnWidth > Width)
            {
                KnHScrollBar.Maximum = 100;
                KnHScrollBar.Minimum = 0;
                KnHScrollBar.SmallChange = 1;
            }

            #endregion
        }

        /// <summary>
        /// 自动更新列的排序按照列的Visible属性,之前先要调用UpdateColumnWidth();
        /// 将处于固定模式的列放在前列
        /// </summary>
        public void UpdateColumnSort()
        {
            #region

            // Sorting the bool descending puts fixed-left columns first, and the ascending
            // FixedRight key puts fixed-right columns last; the sort is stable, so the existing
            // order is kept within each group. The dictionary is rebuilt in that order for the
            // loop below.
            this.DictionaryGridColumns =
                this.DictionaryGridColumns.OrderByDescending(b=>b.Value.FixedType == GridColumnFixed.FixedLeft)
                    .ThenBy(b=>b.Value.FixedType == GridColumnFixed.FixedRight)
                    .Select(p => p)
                    .ToDictionary(k => k.Key, v => v.Value);

            // The left run starts after the up/down arrow column when it is drawn; fixed-right
            // columns start at rightFixColumnStartX.
            int leftscrollX = 0;
            int rightFixX = this.rightFixColumnStartX;
            if (UserGridStyle.IsDrawUpDownCount)
                leftscrollX = UserGridStyle.UpDownArrowColumnWidth;
            UpdateColumnWidth();
            int columnIndex = 0;
            foreach (var item in DictionaryGridColumns)
            {
                item.Value.ColumnIndex = columnIndex;
                // Only non-fixed columns move with horizontal scrolling. Example: arrow width 20,
                // a fixed-left column of 100 gets X 20; the next non-fixed column of 80 with
                // offset 30 gets X 120-30 = 90.
                item.Value.X = item.Value.FixedType == GridColumnFixed.FixedRight ? rightFixX : leftscrollX;
                item.Value.X = item.Value.FixedType == GridColumnFixed.NoFixed
                    ? item.Value.X - HScrollBarOffset
                    : item.Value.X;
                // The minimum width is enforced here, after UpdateColumnWidth, so auto-sizing
                // cannot shrink a column below it.
                if (item.Value.ColumnWidth < item.Value.MinColumnWidth)
                {
                    item.Value.ColumnWidth = item.Value.MinColumnWidth;
                }
                columnIndex++;
                if (!item.Value.Visible)
                {
                    // Hidden columns are parked just off the left edge and do not advance either X
                    // run, but still take a ColumnIndex.
                    item.Value.X = -item.Value.ColumnWidth;
                    continue;
                }
                //如果是默认列，则修改默认列宽，累加X坐标
                leftscrollX += item.Value.FixedType == GridColumnFixed.FixedRight ? 0 : item.Value.ColumnWidth;
                //如果是右边列，则往右累加
                rightFixX += item.Value.FixedType == GridColumnFixed.FixedRight ? item.Value.ColumnWidth : 0;
            }
            #endregion
        }

        /// <summary>
        /// 自动更新列的排序按照列的索引值进行排序,之前先要调用UpdateColumnWidth();
        /// 将处于固定模式的列放在前列
        /// </summary>
        public void UpdateColumnSortByIndex()
        {
            #region
            
            
            
            
            // Same layout as UpdateColumnSort, but within each fixed group columns are ordered by
            // their existing ColumnIndex, and no minimum width is applied.
            DictionaryGridColumns =
                DictionaryGridColumns.OrderByDescending(b =>b.Value.FixedType== GridColumnFixed.FixedLeft)
                    .ThenBy(b => b.Value.FixedType == GridColumnFixed.FixedRight)
                    .ThenBy(c=>c.Value.ColumnIndex)
                    .Select(p => p)
                    .ToDictionary(k => k.Key, v => v.Value);
            int leftscrollX = 0;
            int rightFixX = rightFixColumnStartX;
            if (UserGridStyle.IsDrawUpDownCount)
                leftscrollX = UserGridStyle.UpDownArrowColumnWidth;
            UpdateColumnWidth();
            var columnIndex = 0;
            foreach (var item in DictionaryGridColumns)
            {
                // ColumnIndex is renumbered 0..n-1 in the new order, so gaps or duplicate indexes
                // from before are removed.
                item.Value.ColumnIndex = columnIndex;
                item.Value.X = item.Value.FixedType == GridColumnFixed.FixedRight ? rightFixX : leftscrollX;
                item.Value.X = item.Value.FixedType == GridColumnFixed.NoFixed
                    ? item.Value.X - HScrollBarOffset
                    : item.Value.X;
                columnIndex++;
                if (!item.Value.Visible)
                {
                    item.Value.X = -item.Value.ColumnWidth;
                    continue;
                }
                //如果是默认列，则修改默认列宽，累加X坐标
                leftscrollX += item.Value.FixedType == GridColumnFixed.FixedRight ? 0 : item.Value.ColumnWidth;
                //如果是右边列，则往右累加
                rightFixX += item.Value.FixedType == GridColumnFixed.FixedRight ? item.Value.ColumnWidth : 0;
            }

            #endregion
        }
        /// <summary>
        /// 更新列宽,需要在调用此函数之前更新AllVilidWidth;
        /// </summary>
        private void UpdateColumnWidth()
        {
            #region
            
            
            
            
            // Does nothing unless auto width is on; fixed-width columns keep their set widths.
            if (!UserGridStyle.IsColumnAutoWidth) return;
            var visbleNum = DictionaryGridColumns.Where(a => a.Value.Visible).ToList().Count;
            foreach (var item in DictionaryGridColumns)
            {
                if (!item.Value.Visible) continue;
                // With no ratios set, visible columns share the width equally: 1000 px over 3
                // columns gives floor(333.3) = 333 each. With ratios, a column of ratio 2 out of 5
                // gets 400. With no visible columns the loop body never runs, so nothing divides
                // by zero.
                if (AllWidthRatio == 0)
                {
                    item.Value.WidthRatio = 1;
                    item.Value.ColumnWidth = (int)Math.Floor(AllVilidWidth * 1.0f / visbleNum);
                }
                else
                    item.Value.ColumnWidth =
                       (int)Math.Floor(AllVilidWidth * 1.0f * item.Value.WidthRatio / AllWidthRatio);
            }

            #endregion
        }

        /// <summary>
        /// 更新可视范围
        /// </summary>
        private void ResetVisibleRectangle()
        {
            // Covers the whole control from its top-left corner; rows are tested against it for
            // the visible-range event.
            visibleRectangle = new Rectangle(0, 0, Width, Height);
        }
        /// <summary>
        /// 行的X 宽度  Y高度设置
        /// </summary>
        public void UpdateRowsRanges()
        {
            #region
            
            
            
            
            // BarValue is scaled by the row height. Example: BarValue 3 with 20 px rows moves
            // every row up 60 px, so the first visible row starts at header height minus 60.
            var hOffset = (int)Math.Floor((KnVScrollBar.Visible ? KnVScrollBar.BarValue : 0) * UserGridStyle.GridRowHeight);
            int pY = UserGridStyle.HeaderHeight;
            Rectangle rectNoFixed;

            KnUserCell cell;
            var rowNumber = 0;
            // Every row is as wide as the right edge of the farthest column, or 0 when there are
            // no columns.
            var maxc =DictionaryGridColumns.Count==0?0:DictionaryGridColumns.Max(a => a.Value.X + a.Value.ColumnWidth);
            foreach (var item in DictionaryGridRows)
            {
                if (item.Value.Visible)
                {
                    // Visible rows are renumbered consecutively in dictionary order, and their
                    // parity follows that new position.
                    item.Value.RowIndex = rowNumber;
                    item.Value.IsOddRow = (rowNumber + 1) % 2 == 1;
                    rowNumber++;
                    item.Value.RowRange = new Rectangle(0, pY - hOffset, maxc, UserGridStyle.GridRowHeight);
                }
                else
                {
                    // Hidden rows get index -1 and a rectangle just above the top, and they do not
                    // advance pY.
                    item.Value.RowIndex = -1;
                    item.Value.RowRange = new Rectangle(0, -UserGridStyle.GridRowHeight, maxc, UserGridStyle.GridRowHeight);
                }
                foreach (var netItem in DictionaryGridColumns)
                {
                    if (!netItem.Value.Visible) continue;
                    cell = item.Value.SearchFromColumnNameList(netItem.Value.Name);
                    if (cell == null) continue;
                    rectNoFixed = cell.RowColumnRange;
                    rectNoFixed.X = netItem.Value.X;
                    rectNoFixed.Y = item.Value.RowRange.Y;
                    rectNoFixed.Height = UserGridStyle.GridRowHeight;
                    // Each cell takes its column's X and width and its row's Y, so this must run
                    // after the column sort has set column positions.
                    cell.RowColumnRange =new Rectangle(rectNoFixed.X,rectNoFixed.Y, netItem.Value.ColumnWidth,rectNoFixed.Height);
                    cell.ColumnAlignment = netItem.Value.ColumnAlignment;
                }
                pY += item.Value.Visible ? UserGridStyle.GridRowHeight : 0;

                // The event fires only when a row's visibility changes, and IsVisibleRange is only
                // tracked while a handler is attached.
                if (OnRowVisibleRangeChange != null)
                {
                    var iRowVisiable = visibleRectangle.IntersectsWith(item.Value.RowRange);
                    if (iRowVisiable && !item.Value.IsVisibleRange)
                    {
                        OnRowVisibleRangeChange(item.Key, true);
                        item.Value.IsVisibleRange = true;
                    }
                    else if (!iRowVisiable && item.Value.IsVisibleRange)
                    {
                        OnRowVisibleRangeChange(item.Key, false);
                        item.Value.IsVisibleRange = false;
                    }
                }
            }
            UpdateUpDownEditRange();


            #endregion
        }

        private void UpdateUpDownEditRange()
        {
            #region
            
            
            
            
            // The editor follows its cell only when editing is allowed, the editor is shown and it
            // holds a cell in Tag.
            if (!UserGridStyle.IsAllowEdit)
                return; //如果用户设置为不允许编辑
            if (!numberUpDown.Visible)//如果编辑框没有显示
                return;
            var tagCell = (KnUserCell)numberUpDown.Tag;
            if (tagCell == null)
                return;
            // The editor is parked at (0,-100) when its cell scrolls under the header or past the
            // bottom. Example: Height 300, a 17 px bar and a 20 px footer leave 263; a cell at Y
            // 250 with a 20 px editor gives 270 > 263, so it is parked.
            var p = tagCell.RowColumnRange.Location;
            if (p.Y < UserGridStyle.HeaderHeight)
            {
                numberUpDown.Location = new Point(0, -100);
                return;
            }
            var hScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            var footScrollHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            if (p.Y + numberUpDown.Height > Height - hScrollHeight - footScrollHeight)
            {
                numberUpDown.Location = new Point(0, -100);
                return;
            }
            numberUpDown.Location = p;

            #endregion
        }
        /// <summary>
        /// 重新设置表的行索引对应的范围
        /// </summary>
        public void UpdateRowsRangesByRowIndex()
        {
            #region
            
            
            
            
            // Rows are re-ordered by RowIndex; hidden rows with index -1 sort first and get
            // (-1+1)%2 == 0, so they are marked even.
            DictionaryGridRows =
                DictionaryGridRows.OrderBy(a => a.Value.RowIndex)
                    .Select(p => p)
                    .ToDictionary(k => k.Key, v => v.Value);
            foreach (var item in DictionaryGridRows)
            {
                item.Value.IsOddRow = (item.Value.RowIndex + 1) % 2 == 1;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// View slots are built before the editor and scroll bars are added; both bars start hidden
        /// and are shown later by the size checks.
        /// </summary>
        private void KnGrid_Load(object sender, EventArgs e)
        {
            BackColor = UserGridStyle.GridBackColor;
            IniGridViews();

            //添加编辑器
            numberUpDown = new KnNumberUpDown.KnNumberUpDown();
            numberUpDown.AutoSize = false;
            numberUpDown.Visible = false;//添加编辑器 
            // The editor is added as a child control, hidden, and is moved over the edited cell by
            // UpdateUpDownEditRange.
            Controls.Add(numberUpDown);
            numberUpDown.OnTextKeyDown += numberUpDown_OnTextKeyDown;
            numberUpDown.OnTextLostFocus += numberUpDown_OnTextLostFocus;
            KnHScrollBar.Visible = false;
            KnVScrollBar.Visible = false;
            Controls.Add(KnVScrollBar);
            Controls.Add(KnHScrollBar);
            MouseWheel += KnGrid_MouseWheel;
            MenuShow.ItemClicked += MenuShow_ItemClicked;
            footSetMenu.ItemClicked += footSetMenu_ItemClicked;
        }

        #region 生成可视范围内的分解子行

        /// <summary>
        /// 构造可视区域的分解行
        /// </summary>
        private void IniGridViews()
        {
            #region
            // The existing slots are kept while they reach the bottom but not more than one row
            // past it. Example: Height 300, header 25, rows 20: 14 slots cover 305, which is kept.
            int refreshRowCount = GridViewList.Count * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight;
            if (refreshRowCount < Height || refreshRowCount > Height + UserGridStyle.GridRowHeight)
            {
                GridViewList.Clear();
                var pY = UserGridStyle.HeaderHeight;
                var index = 0;
                var validWidth = this.Width;
                // One slot per row position from the header down: with the numbers above pY runs
                // 25, 45 … 285, giving 14 slots, each as wide as the control.
                while (pY < Height)
                {
                    var gridView = new KnGridView();
                    gridView.Index = index;
                    gridView.ViewRange = new Rectangle(0, pY, validWidth, UserGridStyle.GridRowHeight);
                    GridViewList.Add(gridView);
                    index++;
                    pY += UserGridStyle.GridRowHeight;
                    
                }
                


            }
            #endregion
        }

        #endregion



        #region 滚动条相关
        private void KnHScrollBar_BarValueChangedEvent(object sender, float value)
        {
            #region
            
            
            
            
            // The offset is the scroll fraction of the overflow width. Example: value 50 of 100,
            // columns 900 plus a 20 px arrow, Width 700 minus a 17 px vertical bar gives
            // 0.5*(920-683) = 118.5, floored to 118. Narrower content clamps to 0.
            HScrollBarValue = (int)value;
            var offSet = (HScrollBarValue * 1.0f) / (KnHScrollBar.Maximum - KnHScrollBar.Minimum) * (AllColumnWidth + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth:0)  -
                                                        (Width - (KnVScrollBar.Visible ? KnVScrollBarWidth : 0)));
            HScrollBarOffset = Math.Max(0, (int)Math.Floor(offSet));
            // Columns are re-laid out so non-fixed X values subtract the new offset before
            // redrawing.
            UpdateColumnSort();
            RefreshBitmap();

            #endregion
        }
        #endregion


        private void KnVScrollBar_BarValueChangedEvent(object sender, float value)
        {
            // Only redraws; the scroll value is read during drawing, so no layout is changed here.
            RefreshBitmap();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Widths and column order are set before the scroll ranges are computed from them. The
            // first GridSetValid call gets the height below the header and the height of all rows;
            // the second gets the non-fixed span and the non-fixed column width.
            SetColumnWidth();
            UpdateColumnSort();
            GridSetValid(false, Height - UserGridStyle.HeaderHeight, DictionaryGridRows.Count * UserGridStyle.GridRowHeight);
            GridSetValid(true, rightFixColumnStartX - LeftFixColumnWidth, NoFixColumnWidth);
            RefreshBitmap();
        }
        #region 绘制表
        private void DrawGridViews(Graphics g)
        {
            #region
            // With no view slots nothing is drawn and the scroll bar checks are skipped.
            if (GridViewList.Count == 0)
                return;
            if (AllRowHeight+ (KnHScrollBar.Visible? KnHScrollBarHeight:0) > Height)
                ShowVScrollBar(true);
            if (AllColumnWidth > Width)
                ShowHScrollBar(true);
            // Rows are drawn first, then the header and its arrow cell, so the header stays on top
            // of any row drawn under it.
            foreach (var gridView in GridViewList)
            {
                DrawGridView(g, gridView);
            }
            DrawHeaderGround(g);
            DrawHeaders(g, DictionaryGridColumns, UserGridStyle.HeaderUseFont);
            DrawArrowHeader(g);
            DrawHeadLine(g);
            #endregion

        }
        
        /// <summary>
        /// 绘制指定行集合
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridRows"></param>
        private void DrawGridRows(Graphics g, List<KnUserGridRow> gridRows)
        {
            // Rows without a view slot are off screen and are skipped.
            if (gridRows.Count == 0) return;
            foreach (var gridRow in gridRows)
            {
                KnGridView view = GetGridViewByRowKey(gridRow.RowKeyValue);
                if (view == null) continue;
                DrawGridView(g, view);
            }

        }
        /// <summary>
        /// 绘制指定行
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridRow1"></param>
        /// <param name="gridRow2"></param>
        private void DrawGridRows(Graphics g, KnUserGridRow gridRow1, KnUserGridRow gridRow2)
        {
            // Both rows are drawn one after the other; either one is skipped when it has no view
            // slot.
            DrawGridRow(g, gridRow1);
            DrawGridRow(g, gridRow2);
        }


        /// <summary>
        /// 绘制指定视图集合
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridViews"></param>
        private void DrawGridViews(Graphics g, List<KnGridView> gridViews)
        {
            if (gridViews.Count == 0) return;
            foreach (var view in gridViews)
            {
                DrawGridView(g, view);
            }
        }
        /// <summary>
        /// 绘制指定行
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridRow"></param>
        private void DrawGridRow(Graphics g, KnUserGridRow gridRow)
        {
            // Does nothing when the row is not in any view slot.
            KnGridView view = GetGridViewByRowKey(gridRow.RowKeyValue);
            if (view == null) return;

            DrawGridView(g, view);
        }


        /// <summary>
        /// 绘制gridview表格
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridView"></param>
        private void DrawGridView(Graphics g, KnGridView gridView)
        {
            #region
            // The slot's position maps to a data index and then to a row, so scrolling changes
            // which row a slot shows. With no row there, the slot is not redrawn and keeps its old
            // KeyValue.
            KnUserGridRow gridRow = GetDataGridRow(GetDataIndexByViewIndex(gridView.Index));
            if (gridRow == null)
            {
                return;
            }
            // Records which row key the slot now shows before its values are drawn.
            gridView.KeyValue = gridRow.RowKeyValue;
            DrawGridViewValues(g, gridView, gridRow, DictionaryGridColumns);
            #endregion
        }
        #endregion
    }
}
