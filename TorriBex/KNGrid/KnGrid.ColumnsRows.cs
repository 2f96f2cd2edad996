/*
 * Handles grid column and row layout: it finds the column edge under the mouse for resizing,
 * tracks hover state over header filter icons, swaps and moves columns and rows, and recalculates
 * column widths and the fixed-column regions. Moving a column is done by a chain of adjacent swaps
 * through InterChangeColumns, which update each column's X and each row cell's RowColumnRange
 * together. Moving a row steps through InterChangeRows and then rebuilds row ranges.
 * SetColumnWidth derives AllVilidWidth, the fixed-region widths, rightFixColumnStartX and the
 * horizontal scroll offset, which GetChangeWidthColumn later reads. The public cell setters change
 * one cell's value, color or text-change flag, and some repaint at once with a temporary Graphics.
 */
using TorriBex.KNScrollBar;
using DorriVik.BravaTor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using ElteRio;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Data;
namespace TorriBex.KNGrid
{
    public partial class KnGrid : UserControl
    {
        #region ChangeColumnWidth当前鼠标位置列

        /// <summary>
        /// ChangeColumnWidth当前鼠标位置列
        /// </summary>
        /// <param name="locationX"></param>
        /// <returns></returns>
        private KnUserGridColumn GetChangeWidthColumn(int locationX)
        {
            // The resize zone is a strip ChangeWidthAreaWidth wide that ends ChangeWidthMargin
            // pixels before the column's right edge, and both bounds are strict. For example, with
            // X=100, ColumnWidth=80, margin 2 and area 4, only 174<x<178 matches, so x is 175 to
            // 177.
            List<KnUserGridColumn> userGridColumns = DictionaryGridColumns.Values.Where(a => (a.X + a.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth < locationX && a.X + a.ColumnWidth - UserGridStyle.ChangeWidthMargin > locationX)).ToList();
            if (userGridColumns.Count == 0) return null;
            else
            {
                // A matching left- or right-fixed column is returned first, in dictionary
                // enumeration order, without the region bounds check applied below.
                foreach (KnUserGridColumn u in userGridColumns)
                {
                    if (u.FixedType == GridColumnFixed.FixedLeft) return u;
                    if (u.FixedType == GridColumnFixed.FixedRight) return u;
                }
                // Only the first unfixed match is checked. The start of its resize zone must lie
                // between LeftFixColumnWidth and rightFixColumnStartX; otherwise it is not
                // resizable here and null is returned.
                KnUserGridColumn userGridColumn = userGridColumns[0];
                if (userGridColumn.X + userGridColumn.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth < LeftFixColumnWidth) return null;
                if (userGridColumn.X + userGridColumn.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth > rightFixColumnStartX) return null;
                else return userGridColumn;

            }

        }
        #endregion
        #region 清理筛选状态

        /// <summary>
        /// 清理筛选状态
        /// </summary>
        private void ClearColumnShowFiter()
        {
            // Takes a snapshot of the headers that are highlighted before the reset, so only those
            // are repainted; if there are none, nothing is drawn.
            Dictionary<string, KnUserGridColumn> beFreshHeaders = DictionaryGridColumns.ToList().Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            if (beFreshHeaders.Count == 0) return;
            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
            // Draws straight onto the control through a Graphics created for this call, which is
            // disposed once the headers are drawn.
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(g, beFreshHeaders);
            g.Dispose();
        }
        #endregion
        #region 处理过滤按键

        /// <summary>
        /// 处理过滤按键
        /// </summary>
        /// <param name="e"></param>
        private void DealColumnShowFiter(MouseEventArgs e)
        {
            // Hover tracking only applies inside the header band and to the left of a visible
            // vertical scrollbar.
            if (!UserGridStyle.IsAllowFiter) return;
            if (e.Location.Y > UserGridStyle.HeaderHeight) return;
            if (KnVScrollBar.Visible && e.Location.X > KnVScrollBar.Location.X) return;
            KnUserGridColumn gridColumn = SearchColumnByMouseLocation(e.Location.X);
            if (gridColumn == null) return;
            // The filter zone is the rightmost FiterIconWidth + FiterImageMargin pixels of the
            // column. For example, with X=100, width 80, icon 16 and margin 4, any x above 160
            // gives MouseInFiter.
            ColumnFiterStatus columnFiterStatus = e.Location.X > gridColumn.X + gridColumn.ColumnWidth - UserGridStyle.FiterIconWidth - UserGridStyle.FiterImageMargin ? ColumnFiterStatus.MouseInFiter : ColumnFiterStatus.MouseInColumn;
            // When the column is already in this state, nothing changes, so moving the mouse
            // within one zone causes no repaint.
            if (gridColumn.FiterStatus == columnFiterStatus) return;
            // The repaint set holds every previously highlighted header plus the current column,
            // so old highlights are cleared on screen and the new one is drawn in the same pass.
            Dictionary<string, KnUserGridColumn> beFreshHeaders = DictionaryGridColumns.ToList().Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
            gridColumn.FiterStatus = columnFiterStatus;
            if (!beFreshHeaders.ContainsKey(gridColumn.Name))
            {
                beFreshHeaders.Add(gridColumn.Name, gridColumn);
            }
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(g, beFreshHeaders);
            g.Dispose();
        }
        #endregion
        #region 刷新标题

        /// <summary>
        /// 刷新标题
        /// </summary>
        /// <param name="g"></param>
        /// <param name="gridColumns"></param>
        private void FreshenHeaders(Graphics g, Dictionary<string, KnUserGridColumn> gridColumns)
        {
            // Redraws the given headers with the header font, then draws the arrow header.
            DrawHeaders(g, gridColumns, UserGridStyle.HeaderUseFont);
            DrawArrowHeader(g);
        }
        #endregion
        #region DictionaryGridColumns拖动IsSelectToMove

        /// <summary>
        /// Each reset helper takes a dictionary entry, the element type of DictionaryGridColumns.
        /// </summary>
        private void IniSelectToMove(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            gridColumn.Value.IsSelectToMove = false;
        }
        #endregion
        #region IsSelectToAdd

        private void IniIsSelectToAdd(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            // The early return only skips a write that would leave the flag false anyway.
            if (!gridColumn.Value.IsSelectToAdd) return;
            gridColumn.Value.IsSelectToAdd = false;
        }
        #endregion
        #region IsSelectToSort

        private void IniIsSelectToSort(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            if (!gridColumn.Value.IsSelectToSort) return;
            gridColumn.Value.IsSelectToSort = false;
        }
        #endregion
        #region ColumnSortType

        private void IniColumnSortType(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            // Only columns that allow sorting have their sort type reset; other columns keep their
            // ColumnSortType.
            if (!gridColumn.Value.IsAllowColumnSort) return;
            gridColumn.Value.ColumnSortType = GridSortType.No;
        }
        #endregion
        #region 从存储选中行列中清理

        /// <summary>
        /// 从存储选中行列中清理
        /// </summary>
        private void IniCellIsSelected()
        {
            // For every row, clears the mouse, selected and dropped flags, but only on cells in
            // Combox or Image columns. A row without that cell is skipped.
            foreach (KeyValuePair<string, KnUserGridRow> row in DictionaryGridRows)
            {
                foreach (KeyValuePair<string, KnUserGridColumn> gridColumn in DictionaryGridColumns)
                {
                    if (gridColumn.Value.ColumnDataType != GridColumnDataType.Combox && gridColumn.Value.ColumnDataType != GridColumnDataType.Image) continue;
                    KnRowContainColumnName rowContainColumnName = row.Value.SearchFromColumnNameList(gridColumn.Value.Name);
                    if (rowContainColumnName == null) continue;
                    rowContainColumnName.IsMouseSelect = false;
                    rowContainColumnName.IsSelected = false;
                    rowContainColumnName.IsDroped = false;


                }
            }

        }
        #endregion
        #region 交换列

        /// <summary>
        /// 交换列
        /// </summary>
        /// <param name="fromColumnIndex"></param>
        /// <param name="toColumnIndex"></param>
        private void InterChangeColumns(int fromColumnIndex, int toColumnIndex)
        {
            // Swaps the ColumnIndex values of the columns at the two indices. If either index has
            // no column, nothing changes.
            KnUserGridColumn fromColumn = SearchColumnNameByColumnIndex(fromColumnIndex);
            if (fromColumn == null) return;
            KnUserGridColumn toColumn = SearchColumnNameByColumnIndex(toColumnIndex);
            if (toColumn == null) return;
            fromColumn.ColumnIndex = toColumnIndex;
            toColumn.ColumnIndex = fromColumnIndex;

            // The X values are rebuilt as two adjacent columns with the to-column first. For
            // example, from X=100 width 80 and to width 50 gives to X=100 and from X=150.
            int originalX = fromColumn.X;
            fromColumn.X = originalX + toColumn.ColumnWidth;
            toColumn.X = originalX;

            // The same shift is applied to each row's cell rectangles. A row missing either cell
            // keeps its rectangles unchanged.
            foreach (KeyValuePair<string, KnUserGridRow> row in DictionaryGridRows)
            {
                KnRowContainColumnName fromRowColumn = row.Value.SearchFromColumnNameList(fromColumn.Name);
                if (fromRowColumn == null) continue;
                KnRowContainColumnName toRowColumn = row.Value.SearchFromColumnNameList(toColumn.Name);
                if (toRowColumn == null) continue;

                Rectangle rowColumnRange;
                rowColumnRange = fromRowColumn.RowColumnRange;
                // Both new positions come from the from-cell's old X; each cell keeps its own
                // width and height.
                fromRowColumn.RowColumnRange = new Rectangle(rowColumnRange.X + toRowColumn.RowColumnRange.Width, rowColumnRange.Y, rowColumnRange.Width, rowColumnRange.Height);
                toRowColumn.RowColumnRange = new Rectangle(rowColumnRange.X, rowColumnRange.Y, toRowColumn.RowColumnRange.Width, toRowColumn.RowColumnRange.Height);

            }
        }
        #endregion
        #region 列宽

        private void ColumnChangeWidth(KnUserGridColumn gridColumn, int columnWidth)
        {
            if (!UserGridStyle.IsColumnAutoWidth)
            {
                // Clamps to MinColumnWidth; in fixed-width mode there is no upper limit here.
                columnWidth = columnWidth < gridColumn.MinColumnWidth ? gridColumn.MinColumnWidth : columnWidth;
                gridColumn.ColumnWidth = columnWidth;
            }
            else
            {
                columnWidth = columnWidth < gridColumn.MinColumnWidth ? gridColumn.MinColumnWidth : columnWidth;
                // In auto-width mode the width is kept as a ratio, scaled by new width over old
                // width, so it must run before ColumnWidth is overwritten. For example, ratio 2
                // going from width 100 to 150 becomes ratio 3.
                gridColumn.WidthRatio = gridColumn.WidthRatio * (columnWidth * 1.0f / gridColumn.ColumnWidth);
                gridColumn.ColumnWidth = columnWidth;
                // If the width exceeds the available width minus OtherColumnMinWidth, it is
                // capped, every other column drops to its minimum width, and IsChangeColumnWidth
                // is reset to 0.
                if (columnWidth > AllVilidWidth - OtherColumnMinWidth)
                {
                    gridColumn.ColumnWidth = AllVilidWidth - OtherColumnMinWidth;
                    foreach (KeyValuePair<string, KnUserGridColumn> column in DictionaryGridColumns)
                    {
                        if (column.Value.Name == gridColumn.Name) continue;
                        column.Value.ColumnWidth = column.Value.MinColumnWidth;
                    }
                    IsChangeColumnWidth = 0;
                }
            }
            // Recalculates the totals and fixed-region bounds from the new widths.
            SetColumnWidth();
        }
        private bool CheckColumnWidthOverLimit(KnUserGridColumn gridColumn, int columnWidth)
        {
            // Sums the minimum widths of all other columns, hidden ones included, and caps the
            // column's current ColumnWidth to what remains. Returns true only when it capped. For
            // example, AllVilidWidth 500 with others' minimum 300 caps the column at 200.
            int otherPreMinWidth = DictionaryGridColumns.Sum(a => a.Value.Name == gridColumn.Name ? 0 : a.Value.MinColumnWidth);
            if (gridColumn.ColumnWidth > AllVilidWidth - otherPreMinWidth)
            {
                gridColumn.ColumnWidth = AllVilidWidth - otherPreMinWidth;
                return true;
            }
            else
                return false;

        }
        public void SetColumnWidth()
        {
            // The usable width leaves out the vertical scrollbar when it is visible and the
            // up/down arrow column when it is drawn.
            AllVilidWidth = this.Width - (KnVScrollBar.Visible ? KnVScrollBarWidth : 0) - (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
            if (DictionaryGridColumns.Count != 0)
            {
                #region 按固定宽度设置格式
                if (!UserGridStyle.IsColumnAutoWidth)
                {
                    // In fixed-width mode the totals use the real pixel widths of visible columns,
                    // and the left fixed width includes the arrow column.
                    AllColumnWidth = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.ColumnWidth);
                    AllWidthRatio = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.WidthRatio);
                    LeftFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedLeft && b.Value.Visible).Sum(a => a.Value.ColumnWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    RightFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedRight && b.Value.Visible).Sum(a => a.Value.ColumnWidth);



                    // The right fixed region starts at the control's right edge, less the
                    // scrollbar width when rows are taller than the control, less the right fixed
                    // width.
                    rightFixColumnStartX = this.Width - (AllRowHeight > this.Height ? KnVScrollBarWidth : 0) - RightFixColumnWidth;
                    int leftFixColumnEndX = DictionaryGridColumns.Where(a => a.Value.FixedType != GridColumnFixed.FixedRight && a.Value.Visible).Sum(b => b.Value.ColumnWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    // Clamps the start so it never falls right of where the other columns end. For
                    // example, Width 600 with right fixed 100 gives 500, but if the other columns
                    // end at 350, the start becomes 350.
                    rightFixColumnStartX = rightFixColumnStartX > leftFixColumnEndX ? leftFixColumnEndX : rightFixColumnStartX;

                }
                #endregion
                #region 按比例计算格式宽度
                else
                {

                    // In auto-width mode the total width equals the usable width whenever any
                    // column is visible. The fixed widths are ratio shares, floored; for example,
                    // left ratio 1 of total 4 over 800 pixels gives 200.
                    AllColumnWidth = DictionaryGridColumns.ToList().Where(b => b.Value.Visible).Count() == 0 ? 0 : AllVilidWidth;
                    AllWidthRatio = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.WidthRatio);

                    LeftFixColumnWidth = (int)Math.Floor(DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedLeft && b.Value.Visible).Sum(a => a.Value.WidthRatio) / AllWidthRatio * AllVilidWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    RightFixColumnWidth = (int)Math.Floor(DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedRight && b.Value.Visible).Sum(a => a.Value.WidthRatio) / AllWidthRatio * AllVilidWidth);
                    rightFixColumnStartX = this.Width - (AllRowHeight > this.Height ? KnVScrollBarWidth : 0) - RightFixColumnWidth;
                    int leftFixColumnEndX = (int)Math.Floor(DictionaryGridColumns.Where(a => a.Value.FixedType != GridColumnFixed.FixedRight && a.Value.Visible).Sum(b => b.Value.WidthRatio) / AllWidthRatio * AllVilidWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    rightFixColumnStartX = rightFixColumnStartX > leftFixColumnEndX ? leftFixColumnEndX : rightFixColumnStartX;
                }
                #endregion
            }
            // Maps the scroll value onto the overflow width, which is the columns plus the arrow
            // column minus the visible width. For example, value 50 of a range of 100 with 400
            // pixels of overflow gives an offset of 200, and a negative result is floored to 0.
            float offsetValue = HScrollBarValue * 1.0f / (KnHScrollBar.Maximum - KnHScrollBar.Minimum) * (AllColumnWidth + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0) - (this.Width - (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) > this.Height ? KnVScrollBarWidth : 0)));
            HScrollBarOffset = Math.Max(0, (int)Math.Floor(offsetValue));
            // Sums the pixel widths of visible unfixed columns in both modes.
            NoFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.NoFixed && b.Value.Visible).Sum(a => a.Value.ColumnWidth);
            // When the control is wider than all columns, the horizontal scroll position and
            // offset are reset to 0.
            if (this.Width > AllColumnWidth)
            {
                KnHScrollBar.SetValue(0);
                HScrollBarValue = 0;
                HScrollBarOffset = 0;
            }
            if (this.Visible)
            {
                // Reports the width of the scrolling band and the unfixed content width, but only
                // while the control is visible.
                GridSetWidthValid(rightFixColumnStartX - LeftFixColumnWidth, NoFixColumnWidth);
            }
        }
        #endregion
        #region 移动列

        /// <summary>
        /// Carries selectColumn to addColumn's index by adjacent swaps, shifting the columns
        /// between by one place. For example, moving index 1 to 4 swaps (1,2), (2,3), (3,4), with
        /// the moved column at i+1 after each swap. Column order is then rebuilt from the indices.
        /// </summary>
        private void MoveColumn(bool IsSelectColumnInLeft, KnUserGridColumn selectColumn, KnUserGridColumn addColumn)
        {
            int selectIndex = selectColumn.ColumnIndex;
            int addIndex = addColumn.ColumnIndex;
            if (IsSelectColumnInLeft)
            {
                for (int i = selectIndex; i < addIndex; i++)
                {

                    InterChangeColumns(i, i + 1);

                }
            }
            else
            {
                // When moving left, the swaps (i-1,i) walk down from selectIndex to addIndex.
                for (int i = selectIndex; i > addIndex; i--)
                {
                    InterChangeColumns(i - 1, i);
                }
            }
            //重新排序Column
            UpdateColumnSortByIndex();
        }
        #endregion
        #region 移动行

        /// <summary>
        /// Each pass fetches the row now at index i, which is the moved row, and swaps it one step
        /// without repainting. For example, index 2 to 5 swaps it down three times. Row ranges are
        /// then rebuilt from the final indices.
        /// </summary>
        public void MoveRow(KnUserGridRow selectRow, KnUserGridRow addRow)
        {
            if (selectRow.RowIndex < addRow.RowIndex)
            {
                KnUserGridRow interchangeRow;
                for (int i = selectRow.RowIndex; i < addRow.RowIndex; i++)
                {
                    interchangeRow = SearchGridRowByRowIndex(i);
                    InterChangeRows(interchangeRow, false, false);

                }
            }
            else
            {

                KnUserGridRow interchangeRow;
                for (int i = selectRow.RowIndex; i > addRow.RowIndex; i--)
                {
                    interchangeRow = SearchGridRowByRowIndex(i);
                    InterChangeRows(interchangeRow, true, false);

                }
            }
            UpdateRowsRangesByRowIndex();

        }
        #endregion
        #region 交换行

        /// <summary>
        /// Looks up the row by key; an unknown key does nothing.
        /// </summary>
        public void InterChangeRows(string rowKey, bool moveUp, bool drawRows)
        {
            KnUserGridRow row = SearchGridRowByKey(rowKey);
            if (row == null) return;
            InterChangeRows(row, moveUp, drawRows);
        }
        /// <summary>
        /// Swaps the row with the neighbour above when moveUp is true, or below otherwise. At the
        /// top or bottom edge no neighbour is found, so nothing changes.
        /// </summary>
        public void InterChangeRows(KnUserGridRow gridRow, bool moveUp, bool drawRows)
        {
            if (gridRow == null) return;
            int moveIndex = moveUp ? -1 : 1;
            KnUserGridRow fromRow = SearchGridRowByRowIndex(gridRow.RowIndex + moveIndex);
            if (fromRow == null) return;

            // moveIndex is reused here to hold the row's original index.
            Rectangle originalRowRange = gridRow.RowRange;
            moveIndex = gridRow.RowIndex;

            gridRow.RowRange = fromRow.RowRange;
            fromRow.RowRange = originalRowRange;

            gridRow.RowIndex = fromRow.RowIndex;
            // IsOddRow counts from 1, so index 0 is odd and index 1 is even.
            gridRow.IsOddRow = (gridRow.RowIndex + 1) % 2 == 1;
            fromRow.RowIndex = moveIndex;
            fromRow.IsOddRow = (fromRow.RowIndex + 1) % 2 == 1;


            // Each cell keeps its X, width and height and takes the Y of its row's new range.
            foreach (KnRowContainColumnName rowContainColumn in gridRow.ColumnNameList.Values)
            {
                rowContainColumn.RowColumnRange = new Rectangle(rowContainColumn.RowColumnRange.X, gridRow.RowRange.Y, rowContainColumn.RowColumnRange.Width, rowContainColumn.RowColumnRange.Height);
            }
            foreach (KnRowContainColumnName rowContainColumn in fromRow.ColumnNameList.Values)
            {
                rowContainColumn.RowColumnRange = new Rectangle(rowContainColumn.RowColumnRange.X, fromRow.RowRange.Y, rowContainColumn.RowColumnRange.Width, rowContainColumn.RowColumnRange.Height);
            }
            // The selection follows the moved row.
            SelectRowIndex = gridRow.RowIndex;
            SelectRowKey = gridRow.RowKeyValue;
            // Only the two swapped rows are repainted, and only when drawRows is true.
            if (!drawRows) return;
            Dictionary<string, KnUserGridRow> refreshRows = new Dictionary<string, KnUserGridRow>();
            refreshRows.Add(gridRow.RowKeyValue, gridRow);
            refreshRows.Add(fromRow.RowKeyValue, fromRow);
            Graphics graphics = this.CreateGraphics();
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawRows(graphics, refreshRows, false);
            graphics.Dispose();
        }
        #endregion
        #region GridSetWidthValid设置有效宽度

        private void GridSetWidthValid(int valid, int allLength)
        {
            // Does nothing without a subscriber; the sender passed is null.
            if (SetWidthValidEvent == null) return;
            SetWidthValidEvent.Invoke(null, valid, allLength);
        }
        #endregion
        #region GridSetValid设置滚动条滑块

        /// <param name="isHorizon"></param>
        /// <param name="valid"></param>
        /// <param name="allLength"></param>
        private void GridSetValid(bool isHorizon, int valid, int allLength)
        {
            // Sends the slide size to the horizontal or vertical scrollbar, as chosen by
            // isHorizon.
            if (isHorizon) KnHScrollBar.SetSlide(valid, allLength);
            else KnVScrollBar.SetSlide(valid, allLength);
        }
        #endregion
        #region GetReverseColor获取反转色

        /// <summary>
        /// GetReverseColor获取反转色
        /// </summary>
        /// <param name="color"></param>
        private Color GetReverseColor(Color color)
        {
            // Inverts each RGB channel and sets alpha to 255. For example, (10,200,255) becomes
            // (245,55,0).
            return Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
        }
        #endregion
        #region 刷新指定行

        /// <summary>
        /// Redraws the row's cell for every column in DictionaryGridColumns.
        /// </summary>
        public void RefreshRowByKey(string key)
        {
            if (!DictionaryGridRows.ContainsKey(key)) return;
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            foreach (KeyValuePair<string, KnUserGridColumn> column in DictionaryGridColumns)
            {
                KnRowContainColumnName currentVaule = DictionaryGridRows[key].SearchFromColumnNameList(column.Value.Name);
                DrawValueCell(g, DictionaryGridRows[key], currentVaule, column.Value, true);
            }
            g.Dispose();
        }
        #endregion
        #region 设置指定列行颜色

        public void SetRowColumnColor(string columnName, string rowKey, Color changeColor)
        {
            // Only stores the color; nothing is repainted until a later redraw.
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnRowContainColumnName toRowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (toRowColumn == null) return;
            toRowColumn.TextChangeColor = changeColor;
        }
        public void SetRowColumnColor(KnUserGridColumn gridColumn, KnUserGridRow gridRow, Color changeColor)
        {
            KnRowContainColumnName toRowColumn = gridRow.SearchFromColumnNameList(gridColumn.Name);
            if (toRowColumn == null) return;
            toRowColumn.TextChangeColor = changeColor;
        }
        #endregion
        #region 设置指定列行值

        /// <summary>
        /// Stores the value, then repaints just that cell if the column is found by name. Otherwise
        /// it redraws the whole row through DrawBitmap.
        /// </summary>
        public void SetRowCellValue(string columnName, string rowKey, object value)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnRowContainColumnName toRowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (toRowColumn == null) return;
            SetRowCellValue(toRowColumn, value);
            KnUserGridColumn gridColumn = SearchColumnByName(columnName);
            if (gridColumn != null)
            {
                Graphics g = this.CreateGraphics();
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(g, DictionaryGridRows[rowKey], toRowColumn, gridColumn, true);
                g.Dispose();
            }
            else
            {
                Dictionary<string, KnUserGridRow> refreshRows = new Dictionary<string, KnUserGridRow>();
                refreshRows.Add(rowKey, DictionaryGridRows[rowKey]);
                DrawBitmap(refreshRows, true, false);
            }
        }
        #endregion
        #region 刷新单元格值

        /// <summary>
        /// Repaints the cell the same way as SetRowCellValue, without changing its value.
        /// </summary>
        public void RedrawRowCellValue(string columnName, string rowKey)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnRowContainColumnName toRowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (toRowColumn == null) return;
            KnUserGridColumn gridColumn = SearchColumnByName(columnName);
            if (gridColumn != null)
            {
                Graphics g = this.CreateGraphics();
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(g, DictionaryGridRows[rowKey], toRowColumn, gridColumn, true);
                g.Dispose();
            }
            else
            {
                Dictionary<string, KnUserGridRow> refreshRows = new Dictionary<string, KnUserGridRow>();
                refreshRows.Add(rowKey, DictionaryGridRows[rowKey]);
                DrawBitmap(refreshRows, true, false);
            }
        }
        public void RedrawRowCellValue(KnRowContainColumnName rowColumn)
        {
            // The cell's RowName and ColumnName must both be present as keys; otherwise nothing is
            // drawn.
            if (!DictionaryGridRows.ContainsKey(rowColumn.RowName)) return;
            if (!DictionaryGridColumns.ContainsKey(rowColumn.ColumnName)) return;
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawValueCell(g, DictionaryGridRows[rowColumn.RowName], rowColumn, DictionaryGridColumns[rowColumn.ColumnName], true);
            g.Dispose();
        }
        #endregion
        #region 设置指定列文本改变状态

        public void SetRowCellTextChange(string columnName, string rowKey, bool isTextChange)
        {
            // Only sets the flag; nothing is repainted here.
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnRowContainColumnName toRowColumn = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (toRowColumn == null) return;
            toRowColumn.IsTextChange = isTextChange;
        }
        public void SetRowCellTextChange(KnRowContainColumnName rowColumn, bool isTextChange)
        {
            if (rowColumn == null) return;
            rowColumn.IsTextChange = isTextChange;
        }
        #endregion
    }
}
