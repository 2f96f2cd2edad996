/*
 * Computes the column layout and the horizontal scroll offset, reorders columns and rows by
 * repeated swaps of neighbours, and reads, writes and repaints single cells through the row and
 * column dictionaries. Single-cell repaints draw straight onto the control through a short-lived
 * Graphics, and fall back to a bitmap redraw when no column is found. A cell's drop-down list, a
 * context menu, passes the chosen cell through its Tag to the click handler, which writes the
 * value back and raises the value-changed event. Row moves change RowIndex and RowRange first and
 * rebuild all ranges only at the end. The selected row index and key follow whichever row was last
 * swapped, and the double-click event reports that key.
 */
using DorriVik;
using TorriBex.KnNumberUpDown;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KNScrollBar;
using System.Data;
using IxveZa;

namespace TorriBex.KnUserGrid
{
    public partial class KnUserGrid : UserControl
    {
        public void SetColumnWidth()
        {
            // The usable width leaves out the vertical scroll bar when it is visible and the
            // up/down arrow column when it is drawn: Width 400, bar 17 and arrow column 20 give
            // 363.
            AllVilidWidth = Width - (KnVScrollBar.Visible ? KnVScrollBarWidth : 0) - (UserGridStyle.IsDrawUpDownCount?UserGridStyle.UpDownArrowColumnWidth:0);
            if (DictionaryGridColumns.Count != 0)
            {
                // With fixed widths, each layout value is a sum of the ColumnWidth of the visible
                // columns. The arrow column width is added to the left fixed block because it sits
                // at the left edge.
                if (UserGridStyle.IsColumnAutoWidth == false)
                {
                    AllColumnWidth = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.ColumnWidth);
                    AllWidthRatio = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.WidthRatio);
                    LeftFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedLeft && b.Value.Visible).Sum(a => a.Value.ColumnWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    RightFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedRight && b.Value.Visible).Sum(a => a.Value.ColumnWidth);
                    // The right fixed block is placed against the right edge, leaving room for the
                    // vertical bar only when the rows are taller than the control.
                    rightFixColumnStartX = Width - (AllRowHeight > Height ? KnVScrollBarWidth : 0) - RightFixColumnWidth;
                    int temp = DictionaryGridColumns.Where(a => a.Value.FixedType != GridColumnFixed.FixedRight && a.Value.Visible).Sum(b => b.Value.ColumnWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    // The start is clamped so that narrow grids keep the right fixed columns right
                    // after the others. For example, Width 500 with right columns of 100 gives
                    // 400, but if the other columns total only 250 the start becomes 250.
                    rightFixColumnStartX = rightFixColumnStartX > temp ? temp : rightFixColumnStartX;
                }
                else
                {
                    // With auto width, the visible columns together fill the whole usable width.
                    // The total is 0 when no column is visible.
                    AllColumnWidth = DictionaryGridColumns.Where(b => b.Value.Visible).ToList().Count==0?0:AllVilidWidth;
                    AllWidthRatio = DictionaryGridColumns.Where(b => b.Value.Visible).Sum(a => a.Value.WidthRatio);
                    // Each block gets its share of the usable width by ratio, rounded down. Left
                    // ratio 1 of a total of 4 on 400 pixels gives 100, plus the arrow column.
                    LeftFixColumnWidth = (int)Math.Floor(DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedLeft && b.Value.Visible).Sum(a => a.Value.WidthRatio) / AllWidthRatio * AllVilidWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    RightFixColumnWidth = (int)Math.Floor(DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.FixedRight && b.Value.Visible).Sum(a => a.Value.WidthRatio) / AllWidthRatio * AllVilidWidth);
                    rightFixColumnStartX = Width - (AllRowHeight > Height ? KnVScrollBarWidth : 0) - RightFixColumnWidth;
                    int temp = (int)Math.Floor(DictionaryGridColumns.Where(a => a.Value.FixedType != GridColumnFixed.FixedRight && a.Value.Visible).Sum(b => b.Value.WidthRatio) / AllWidthRatio * AllVilidWidth) + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0);
                    rightFixColumnStartX = rightFixColumnStartX > temp ? temp : rightFixColumnStartX;
                }
            }
            // The scroll value as a fraction of the bar's range, times the overflow, which is the
            // column width (plus the arrow column) beyond what is visible. Value 50 of range 100,
            // columns 800 and visible 400 give 200.
            float doubleValue = (HScrollBarValue*1.0f/(KnHScrollBar.Maximum - KnHScrollBar.Minimum)*(AllColumnWidth + (UserGridStyle.IsDrawUpDownCount ? UserGridStyle.UpDownArrowColumnWidth : 0) - (Width - (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) > Height ? KnVScrollBarWidth : 0))));
            // A negative overflow means the columns fit, so the offset is clamped to 0.
            HScrollBarOffset = Math.Max(0, (int) Math.Floor(doubleValue));
            NoFixColumnWidth = DictionaryGridColumns.Where(b => b.Value.FixedType == GridColumnFixed.NoFixed && b.Value.Visible).Sum(a => a.Value.ColumnWidth);
            // Once the control is wider than all the columns, horizontal scrolling is reset so no
            // column stays shifted off to the left.
            if (Width>AllColumnWidth)
            {
                KnHScrollBar.SetValue(0f);
                HScrollBarValue = 0;
                HScrollBarOffset = 0;
            }
            // Reports the scrollable middle band, between the left fixed block and the start of
            // the right fixed block, together with the total width of the unfixed columns.
            if (Visible) GridSetWidthValid(rightFixColumnStartX - LeftFixColumnWidth, NoFixColumnWidth);
        }
        #region Move Cell
        /// <summary>
        /// Moves a column by swapping neighbours step by step. For selectIndex 2 and target 5 it
        /// swaps (2,3), (3,4) and (4,5). The flag, not a comparison of the indices, chooses the
        /// direction. The sort order is rebuilt from the indices once at the end.
        /// </summary>
        private void MoveColumn(bool IsSelectColumnInLeft, KnUserGridColumn selectColumn, KnUserGridColumn addColumn)
        {
            int selectIndex = selectColumn.ColumnIndex;
            int addrange = addColumn.ColumnIndex;
            if (IsSelectColumnInLeft == true)
            {
                for (int i = selectIndex; i < addrange; i++)
                {
                    InterChangeColumns(i, i + 1);
                }
            }
            else
            {
                for (int i = selectIndex; i > addrange; i--)
                {
                    InterChangeColumns(i - 1, i);
                }
            }
            UpdateColumnSortByIndex();
        }

        /// <summary>
        /// Lookup is by index, and each swap gives the moved row the next index, so every pass
        /// finds the same row again. Moving from 1 to 3, pass 1 swaps it with row 2 and pass 2
        /// swaps it with row 3. No swap draws anything, and the row ranges are rebuilt once
        /// afterwards.
        /// </summary>
        public void MoveRow(KnUserGridRow selectRow, KnUserGridRow addRow)
        {
            KnUserGridRow gridRow;
            if (selectRow.RowIndex < addRow.RowIndex)
            {
                for (int i = selectRow.RowIndex; i < addRow.RowIndex; i++)
                {
                    gridRow = SearchGridRowByRowIndex(i);
                    InterChangeRows(gridRow, false, false);
                }
            }
            else
            {
                for (int i = selectRow.RowIndex; i > addRow.RowIndex; i--)
                {
                    gridRow = SearchGridRowByRowIndex(i);
                    InterChangeRows(gridRow, true, false);
                }
            }
            UpdateRowsRangesByRowIndex();
        }

        /// <summary>
        /// An unknown key is ignored.
        /// </summary>
        public void InterChangeRows(string rowKey, bool moveUp, bool drawRows)
        {
            KnUserGridRow selectRow = SearchGridRowByKey(rowKey);
            if (selectRow == null) return;
            InterChangeRows(selectRow, moveUp, drawRows);
        }

        /// <summary>
        /// Swaps a row with the neighbour above it (moveUp) or below it, exchanging their indices
        /// and rectangles. It returns without a change for a null row or when no neighbour exists
        /// at the grid's edge.
        /// </summary>
        public void InterChangeRows(KnUserGridRow gridRow, bool moveUp, bool drawRows)
        {
            if (gridRow == null) return;
            int temp = moveUp ? -1 : 1;
            KnUserGridRow nearRow = SearchGridRowByRowIndex(gridRow.RowIndex + temp);
            if (nearRow == null) return;
            Rectangle tempRowRange = gridRow.RowRange;
            temp = gridRow.RowIndex;
            gridRow.RowRange = nearRow.RowRange;
            nearRow.RowRange = tempRowRange;
            gridRow.RowIndex = nearRow.RowIndex;
            // The parity is based on zero-based indices: index 0 is odd (true), index 1 is not.
            gridRow.IsOddRow = (gridRow.RowIndex + 1) % 2 == 1;
            nearRow.RowIndex = temp;
            nearRow.IsOddRow = (nearRow.RowIndex + 1) % 2 == 1;
            // Each cell keeps its X and size but takes the new row top, so hit tests and drawing
            // follow the swap.
            foreach (KnUserCell cell in gridRow.ColumnNameList.Values)
            {
                cell.RowColumnRange = new Rectangle(cell.RowColumnRange.X, gridRow.RowRange.Y,
                    cell.RowColumnRange.Width, cell.RowColumnRange.Height);
            }
            foreach (KnUserCell cell in nearRow.ColumnNameList.Values)
            {
                cell.RowColumnRange = new Rectangle(cell.RowColumnRange.X, nearRow.RowRange.Y,
                    cell.RowColumnRange.Width, cell.RowColumnRange.Height);
            }
            // The selection follows the moved row, so later key or mouse actions act on it at its
            // new position.
            SelectRowIndex = gridRow.RowIndex;
            SelectRowKey = gridRow.RowKeyValue;
            // With drawRows set, only the two swapped rows are repainted directly on the control.
            if (drawRows == false) return;
            Dictionary<string, KnUserGridRow> needChangeDictionary = new Dictionary<string, KnUserGridRow>();
            needChangeDictionary.Add(gridRow.RowKeyValue, gridRow);
            needChangeDictionary.Add(nearRow.RowKeyValue, nearRow);
            Graphics tg = CreateGraphics();
            tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawRows(tg, needChangeDictionary, false);
            tg.Dispose();
        }

        #endregion
        #region Event Send
        public delegate void SetWidthValid(object sender, int valid, int width);
        public delegate void RowVisibleRangeChange(string rowKey, bool inRange);
        public delegate void ChangeGridColumns();
        public delegate void GridDoubleMouseClick(object sender, MouseEventArgs e, string selectRowKey);
        public delegate void SelectRowChanged(object sender, int selectIndex, string instrumentId, MouseEventArgs e, string selectColumn);
        public delegate void GridMouseClick(object sender, MouseEventArgs e, string selectRowKey, string selectColumnName);
        public delegate void ColumnMoved(object sender, string columnName, int nowColumnIndex);
        public delegate void CustomColumnDrawCell(ref KnUserCell rowColumn, Color defaultColor);
        public delegate void TextEditChange(string rowkey, string columnName, string text);
        public delegate void GridCellValueChanged(string rowKey, string columnName, string value);
        /// <summary>
        /// Raised with a null sender. The arguments are the visible scrollable width and the full
        /// unfixed width.
        /// </summary>
        private void GridSetWidthValid(int valid, int allLength)
        {
            if (SetWidthValidEvent == null)
                return;
            SetWidthValidEvent(null, valid, allLength);
        }

        /// <summary>
        /// Passes the visible and total lengths to whichever scroll bar isHorizon selects, so the
        /// bar can size its slider.
        /// </summary>
        private void GridSetValid(bool isHorizon, int valid, int allLength)
        {
            if (isHorizon)
                KnHScrollBar.SetSlide(valid, allLength);
            else
                KnVScrollBar.SetSlide(valid, allLength);
        }
        #endregion
        #region Basic Function
        /// <summary>
        /// Inverts each channel and returns an opaque color: (10, 200, 255) becomes (245, 55, 0).
        /// </summary>
        private Color GetReverseColor(Color color)
        {
            return Color.FromArgb(255 - color.R, 255 - color.G, 255 - color.B);
        }

        /// <summary>
        /// Repaints every column's cell of the row straight onto the control. An unknown key draws
        /// nothing.
        /// </summary>
        public void RefreshRowByKey(string key)
        {
            if (!DictionaryGridRows.ContainsKey(key)) return;
            Graphics tg = CreateGraphics();
            tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            foreach (KeyValuePair<string, KnUserGridColumn> column in DictionaryGridColumns)
            {
                KnUserCell row = DictionaryGridRows[key].SearchFromColumnNameList(column.Value.Name);
                DrawValueCell(tg, DictionaryGridRows[key], row, column.Value, true);
            }
            tg.Dispose();
        }

        #endregion
        #region Set Cell Value
        /// <summary>
        /// Only stores the color on the cell; this method itself paints nothing. Unknown rows or
        /// cells are ignored.
        /// </summary>
        public void SetRowColumnColor(string columnName, string rowKey, Color changeColor)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return;
            item.TextChangeColor = changeColor;
        }

        public void SetRowColumnColor(KnUserGridColumn gridColumn, KnUserGridRow gridRow, Color changeColor)
        {
            KnUserCell item = gridRow.SearchFromColumnNameList(gridColumn.Name);
            if (item == null) return;
            item.TextChangeColor = changeColor;
        }

        /// <summary>
        /// Stores the value, then repaints only that cell when its column is known. Otherwise it
        /// redraws the whole row through the bitmap path. Unknown rows or cells change nothing.
        /// </summary>
        public void SetRowCellValue(string columnName, string rowKey, object value)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return;
            SetRowCellValue(item, value);
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column != null)
            {
                Graphics tg = CreateGraphics();
                tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(tg, DictionaryGridRows[rowKey], item, column, true);
                tg.Dispose();
            }
            else
            {
                Dictionary<string, KnUserGridRow> tempDic = new Dictionary<string, KnUserGridRow>();
                tempDic.Add(rowKey, DictionaryGridRows[rowKey]);
                DrawBitmap(tempDic, true, false);
            }
        }

        /// <summary>
        /// Same repaint as SetRowCellValue, without changing the value.
        /// </summary>
        public void RedrawRowCellValue(string columnName, string rowKey)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName); 
            if (item == null) return;
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column != null)
            {
                Graphics tg = CreateGraphics();
                tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(tg, DictionaryGridRows[rowKey], item, column, true);
                tg.Dispose();
            }
            else
            {
                Dictionary<string, KnUserGridRow> tempDic = new Dictionary<string, KnUserGridRow>();
                tempDic.Add(rowKey, DictionaryGridRows[rowKey]);
                DrawBitmap(tempDic, true, false);
            }
        }

        /// <summary>
        /// Finds the row and the column from the cell's own RowName and ColumnName. Both must exist
        /// in the dictionaries, or nothing is drawn.
        /// </summary>
        public void RedrawRowCellValue(KnUserCell rowColumn)
        {
            if (!DictionaryGridRows.ContainsKey(rowColumn.RowName))
                return;
            if (!DictionaryGridColumns.ContainsKey(rowColumn.ColumnName))
                return;
            Graphics tg = CreateGraphics();
            tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawValueCell(tg, DictionaryGridRows[rowColumn.RowName], rowColumn,
                DictionaryGridColumns[rowColumn.ColumnName], true);
            tg.Dispose();
        }

        public void SetRowCellTextChange(string columnName, string rowKey, bool isTextChange)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return;
            item.IsTextChange = isTextChange;
        }

        public void SetRowCellTextChange(KnUserCell rowColumn, bool isTextChange)
        {
            if (rowColumn == null)
                return;
            rowColumn.IsTextChange = isTextChange;
        }

        /// <summary>
        /// Returns null when the row or the cell is missing, so a null result does not tell those
        /// cases apart from a null text.
        /// </summary>
        public object GetRowCellText(string columnName, string rowKey)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return null;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return null;
            return GetRowCellText(item);
        }

        public object GetRowCellValue(string columnName, string rowKey)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return null;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return null;
            return GetRowCellValue(item);
        }

        /// <summary>
        /// Rejects an unknown column or min above max; equal bounds are accepted. The new range is
        /// also passed on to an editor that is open.
        /// </summary>
        public bool SetColumnUpDownRange(string columnName, double min, double max)
        {
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null)
                return false;
            if (min > max)
                return false;
            column.UpDownMinValue = min;
            column.UpDownMaxValue = max;
            SetColumnUpDownEdit(column);
            return true;
        }

        private void SetColumnUpDownEdit(KnUserGridColumn gridColumn)
        {
            if (!UserGridStyle.IsAllowEdit)
                return;
            if (gridColumn.IsAllowEdit)
                return;
            if (!numberUpDown.Visible)
                return;
            // The editor's Tag holds the cell it is editing. The range is applied only when that
            // cell belongs to this column.
            KnUserCell numberUpDownTag = (KnUserCell) numberUpDown.Tag;
            if (numberUpDownTag == null)
                return;
            if (numberUpDownTag.ColumnName != gridColumn.Name)
                return;
            numberUpDown.MaxValue = gridColumn.UpDownMaxValue;
            numberUpDown.MinValue = gridColumn.UpDownMinValue;
        }

        /// <summary>
        /// Unknown column names are ignored. The tick is only stored here.
        /// </summary>
        public void SetColumnNumberUpDownTick(string columnName, double tick)
        {
            if (!DictionaryGridColumns.ContainsKey(columnName))
                return;
            DictionaryGridColumns[columnName].NumberUpDownTick = tick;
        }

        public void SetRowColumnAlign(string columnName, string rowKey, GridColumnAlignment alignment)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            KnUserCell item = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (item == null) return;
            item.ColumnAlignment = alignment;
        }
        #endregion
        #region Style Function
        public void SetGridColumnForeColor(string columnName, Color color)
        {
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null) return;
            column.ForeColor = color;
        }
        #endregion
        #region DropList

        /// <summary>
        /// Works as a toggle: calling it for a cell that is already dropped clears the flag and
        /// shows nothing. The menu lists the dictionary's display values and highlights the entry
        /// equal to lastText. Its Tag stores the cell so that the click handler can find it.
        /// </summary>
        private void ShowDropList(Dictionary<string, string> comboxDropDictionary, KnUserCell rowColumn, Point p, string lastText)
        {
            if (rowColumn.IsDroped)
            {
                rowColumn.IsDroped = false;
                return;
            }
            MenuShow.Items.Clear();
            foreach (KeyValuePair<string, string> kv in comboxDropDictionary)
            {
                MenuShow.Items.Add(kv.Value);
            }
            foreach (ToolStripMenuItem item in MenuShow.Items)
            {
                if (item.Text == lastText)
                {
                    item.Select();
                }
            }
            MenuShow.Renderer = renderer;
            MenuShow.Tag = rowColumn;
            MenuShow.Show(p);
            rowColumn.IsDroped = true;
        }

        /// <summary>
        /// Maps the clicked display text back to its dictionary key, which is stored as Text. If
        /// the column is unknown, the display text itself is stored.
        /// </summary>
        private void MenuShow_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (MenuShow.Tag == null)
                return;
            KnUserCell rowColumn = (KnUserCell) MenuShow.Tag;
            KnUserGridColumn gridColumn = SearchColumnByName(rowColumn.ColumnName);
            if (gridColumn != null)
            {
                foreach (KeyValuePair<string, string> kv in gridColumn.ComboxDropDictionary)
                {
                    if (kv.Value == e.ClickedItem.Text)
                    {
                        // When no entry matches, Text keeps its old value.
                        rowColumn.Text = kv.Key;
                        rowColumn.DisplayText = rowColumn.Text;
                        break;
                    }
                }
            }
            else
            {
                rowColumn.Text = e.ClickedItem.Text;
                rowColumn.DisplayText = rowColumn.Text;
            }
            // DisplayText always ends up as the clicked text, overriding the assignments above.
            rowColumn.DisplayText = e.ClickedItem.Text;
            // The Tag is cleared so that a later click without a new drop-down does nothing.
            MenuShow.Tag = null;
            rowColumn.IsDroped = false;
            KnUserGridRow gridRow = SearchGridRowByKey(rowColumn.RowName);
            if (gridRow != null && gridColumn != null)
            {
                Graphics tg = CreateGraphics();
                tg.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(tg, gridRow, rowColumn, gridColumn, true);
                tg.Dispose();
            }
            else
            {
                // Without the row or the column, the single-cell draw is impossible, so the whole
                // bitmap is refreshed.
                RefreshBitmap();
            }
            // The event carries Text, the dictionary key, not the displayed value.
            SendCellValueChanged(rowColumn);
        }

        #endregion

        #region Mouse Event
        /// <summary>
        /// Ignores right-button clicks and clicks in the header and footer bands. The event fires
        /// only when the point lies inside some row's view rectangle, and it reports SelectRowKey,
        /// the current selection, not a key looked up from the point.
        /// </summary>
        private void KnGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;
            if (e.Location.Y < UserGridStyle.HeaderHeight)
                return;
            if (UserGridStyle.IsDrawFooter && e.Location.Y > Height - UserGridStyle.FooterHeight)
                return;
            if (DictionaryGridRows.Count == 0){}
            else
            {
                // With no visible column the width is 0, so the double-click is ignored.
                if (AllColumnWidth == 0)
                {
                    return;
                }
                bool mousePointInRange = false;
                foreach (KeyValuePair<string, KnUserGridRow> item in DictionaryGridRows)
                {
                    KnGridView gridView = GetGridViewByRowKey(item.Value.RowKeyValue);
                    if (gridView == null) continue;
                    if (gridView.ViewRange.Contains(e.Location))
                    {
                        mousePointInRange = true;
                        break;
                    }
                }
                if (mousePointInRange == false)
                {
                    return;
                }
                if (GridDoubleMouseClickEvent != null)
                    GridDoubleMouseClickEvent(this, e, SelectRowKey);
            }
        }
        #endregion
        #region Key Evnet
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Masking with KeyCode strips the modifiers, so Shift+Down scrolls like Down.
            Keys key = (keyData & Keys.KeyCode);
            switch (key)
            {
                case Keys.Down:
                    {
                        // Down passes true and Up passes false. Returning false keeps the key
                        // unmarked as handled, so it still reaches normal processing.
                        VerticalScrollEvent(true);
                       
                    }
                    return false;
                case Keys.Up:
                    {
                        VerticalScrollEvent(false);

                    }
                    return false;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        #region Event
                /// <summary>
        /// 发送行选择改变事件 行号， 行主键，列 鼠标事件SelectColumn
        /// </summary>
        private void SendSelectRowChangeEvent(int rowIndex, string rowKey,MouseEventArgs e,
            KnUserGridColumn gridSelectColumn)
        {
            if (SelectRowChangedEvent == null)
            {
                return;
            }
            // With no column the handler gets an empty name, never null.
            SelectRowChangedEvent(this, rowIndex, rowKey, e, gridSelectColumn==null?"":gridSelectColumn.Name);
        }

        /// <summary>
        /// 发送表格鼠标点击事件
        /// </summary>
        private void SendGridMouseClickEvent(MouseEventArgs e, string rowKey, KnUserGridColumn gridSelectColumn)
        {
            if (GridMouseClickEvent == null)
            {
                return;
            }
            // Same empty-name rule as the row-change event.
            GridMouseClickEvent(this, e, rowKey, gridSelectColumn == null ? "" : gridSelectColumn.Name);
        }

        private void SendCustomColumnDrawCell(ref KnUserCell rowColumn, Color defaultColor)
        {
            if (OnCustomColumnDrawCell == null)
            {
                return;
            }
            // The cell is passed by reference, so a handler that assigns a different cell also
            // changes the caller's variable.
            OnCustomColumnDrawCell(ref rowColumn, defaultColor);
        }

        private void SendTextEditChange(string rowkey, string columnName, string text)
        {
            if (OnTextEditChange == null)
            {
                return;
            }
            OnTextEditChange(rowkey, columnName, text);
        }
        #endregion
        private void SendCellValueChanged(KnUserCell rowColumn)
        {
            if (OnGridCellValueChanged == null)
                return;
            // Reports Text, the stored key, not DisplayText.
            OnGridCellValueChanged(rowColumn.RowName, rowColumn.ColumnName, rowColumn.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both context menus and the save dialog, gives the control a black background and
        /// a 12-pixel font, and wires the load, size and mouse handlers. It is expected to run
        /// before the menus are used.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.MenuShow = new ContextMenuStrip(components);
            this.footSetMenu = new ContextMenuStrip(components);
            this.footSetMenu.ShowCheckMargin = true;

            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // MenuShow
            // 
            this.MenuShow.Name = "MenuShow";
            this.MenuShow.ShowImageMargin = false;
            this.MenuShow.Size = new System.Drawing.Size(36, 4);

            this.footSetMenu.Name = "MenuShow";
            this.footSetMenu.ShowImageMargin = false;
            this.footSetMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // KnUserGrid
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel,
                ((byte)(134)));
            this.Name = "KnUserGrid";
            this.Size = new System.Drawing.Size(404, 202);
            this.Load += new System.EventHandler(this.KnGrid_Load);
            this.SizeChanged += new System.EventHandler(this.KnGrid_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseClick);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseDown);
            this.MouseLeave += new System.EventHandler(this.KnGrid_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnGrid_MouseUp);
            this.ResumeLayout(false);

        }
    }
}
