/*
 * Lays out the grid's scroll bars and handles its mouse, wheel and keyboard input. Wheel and step
 * scrolling move the vertical bar, recompute row ranges, then redraw. Mouse down, move and up
 * share a few flags. IsChangeColumnWidth is 0 when idle, 1 when the pointer is over a resizable
 * column edge, and 2 while a resize drag runs. Column IsSelectToMove and IsSelectToAdd mark a
 * dragged column and its drop target, and DragRowKey holds a dragged row. Numeric cells are edited
 * through the shared numberUpDown editor: its Tag holds the edited cell and EnterNumberText writes
 * the value back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using TorriBex.KNScrollBar;
using DorriVik.BravaTor;

namespace TorriBex.KNGrid
{
    public partial class KnGrid
    {
        #region 显示控件

        /// <summary>
        /// 设置垂直滚动条的显示
        /// </summary>
        /// <param name="visible"></param>
        private void ShowVScrollBar(bool visible)
        {
            // When shown, the bar is pinned to the right edge below the header. Its range counts
            // row steps, not pixels.
            if (visible)
            {
                Point p = new Point(this.Width - KnVScrollBarWidth, UserGridStyle.HeaderHeight);
                // With a border drawn, the bar moves 1 pixel left and loses 2 pixels of height so
                // it stays inside the border.
                KnVScrollBar.Location = new Point(UserGridStyle.IsDrawBorder ? p.X - 1 : p.X, p.Y);
                KnVScrollBar.Size = new Size(KnVScrollBarWidth, UserGridStyle.IsDrawBorder ? this.Height - UserGridStyle.HeaderHeight - 2 : this.Height - UserGridStyle.HeaderHeight);
                // Maximum is the total row count minus the rows that fit in the viewport. The
                // viewport is the height left after the header, the footer and a needed horizontal
                // bar. Example: Height 300, header 30, no footer or horizontal bar, rows 27 high
                // gives 270/27 = 10 rows, so 25 rows give 15.
                KnVScrollBar.Maximum = validRowCount - ((this.Height - (HScrollBarVisible ? (AllColumnWidth > this.Width) ? KnHScrollBarHeight : 0 : 0) - UserGridStyle.HeaderHeight - (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0)) * 1.0f / UserGridStyle.GridRowHeight);
                // Rounding up adds one more step for a partly visible row: 25 - 260/27 = 15.37
                // becomes 16, so the last row can scroll fully into view.
                KnVScrollBar.Maximum = (float)Math.Ceiling(KnVScrollBar.Maximum);

                // The bar is hidden when Maximum is zero or when there are no columns
                // (AllColumnWidth 0).
                if (KnVScrollBar.Maximum != 0) KnVScrollBar.Visible = (AllColumnWidth == 0) ? false : true;
                else KnVScrollBar.Visible = false;
                // Passes GridSetValid the vertical visible height and the total row height (rows
                // times row height), using false for the vertical axis.
                GridSetValid(false
                    , this.Height - UserGridStyle.HeaderHeight - ((AllColumnWidth > this.Width) ? KnHScrollBarHeight : 0) - (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0)
                    , validRowCount * UserGridStyle.GridRowHeight);
            }
            else
            {
                // Hiding the bar resets it to 0 so the first row is shown again.
                KnVScrollBar.SetValue(0);
                KnVScrollBar.Visible = false;
            }

        }

        /// <summary>
        /// 设置横向滚动条的显示
        /// </summary>
        /// <param name="visible"></param>
        public void ShowHScrollBar(bool visible)
        {
            // When the vertical bar is visible, the horizontal bar and the scrollable width leave
            // room for it.
            if (visible)
            {
                if (KnVScrollBar.Visible)
                {
                    // true selects the horizontal axis: the visible width and the summed column
                    // width go to GridSetValid.
                    GridSetValid(true, this.Width - KnVScrollBar.Width, AllColumnWidth);
                    KnHScrollBar.Size = new Size(this.Width - KnVScrollBar.Width - 1, KnHScrollBar.Height);
                }
                else
                {
                    GridSetValid(true, this.Width, AllColumnWidth);
                    // The 2 pixels trimmed here, with the X of 1 below, keep the bar inside a
                    // 1-pixel frame on each side.
                    KnHScrollBar.Size = new Size(this.Width - 2, KnHScrollBar.Height);
                }

                KnHScrollBar.Location = new Point(1, this.Height - KnHScrollBar.Height - 1);
                // Maximum stays at 100 whatever the content width; the pixel extents go to
                // GridSetValid instead.
                KnHScrollBar.Maximum = 100;
                // Even when asked to show, the bar appears only if the HScrollBarVisible setting
                // allows it.
                KnHScrollBar.Visible = HScrollBarVisible;

            }
            else
            {
                KnHScrollBar.SetValue(0);
                KnHScrollBar.Visible = false;
            }
        }

        #endregion


        #region 事件响应

        /// <summary>
        /// 鼠标滚动
        /// </summary>
        private void KnGrid_MouseWheel(object sender, MouseEventArgs e)
        {
            // The wheel does nothing when there is no vertical bar to move.
            if (!KnVScrollBar.Visible) return;
            // A negative Delta means the wheel turned toward the user, which scrolls down one row.
            ScrollEvent(e.Delta < 0);
        }

        /// <summary>
        /// 滚动条滚动事件
        /// </summary>
        /// <param name="scrollDown"></param>
        private void ScrollEvent(bool scrollDown)
        {
            // Steps from the last stored position and floors the result, so 3.6 becomes 4 going
            // down and 2 going up.
            int changeIndex = (int)Math.Floor(KnVScrollBar.LastMouseSelectValue + (scrollDown ? 1 : -1)); //1->1.0 0->0.0
            KnVScrollBar.SetValue(changeIndex);
            // The stored position is read back from BarValue, so the next step starts from the
            // value the bar actually took.
            KnVScrollBar.LastMouseSelectValue = KnVScrollBar.BarValue;
            // Row ranges are recomputed before the bitmap is redrawn, so painting uses the new
            // scroll offset.
            UpdateRowsRanges();
            RefreshBitmap();
        }

        /// <summary>
        /// 滚动条滚动事件
        /// </summary>
        /// <param name="scrollValue"></param>
        private void ScrollEvent(int scrollValue)
        {
            // Same as the one-row step, but moves by any signed count of rows; -3 from 5.0 gives
            // 2.
            int changeIndex = (int)Math.Floor(KnVScrollBar.LastMouseSelectValue + scrollValue); //1->1.0 0->0.0
            KnVScrollBar.SetValue(changeIndex);
            KnVScrollBar.LastMouseSelectValue = KnVScrollBar.BarValue;
            UpdateRowsRanges();
            RefreshBitmap();
        }

        /// <summary>
        /// 鼠标单击事件
        /// </summary>
        private void KnGrid_MouseClick(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        private void KnGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // State 2 is a resize drag. The new width is the pointer X minus the column's left
            // edge captured at mouse down, so X 200 with the edge at 120 gives 80.
            if (IsChangeColumnWidth == 2)
            {
                ColumnChangeWidth(ChangeWidthColumn, e.Location.X - ChangeWidthColumnRangeX);
                // Re-applies the current horizontal scroll value so the columns are laid out again
                // after the width change.
                KnHScrollBar_BarValueChangedEvent(this, HScrollBarValue);
                return;
            }
            // Find on the pair list returns a default pair whose Value is null when no column is
            // being dragged.
            KnUserGridColumn changedColumn = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value;
            if (changedColumn != null)
            {
                // While a column is dragged, moving the pointer only updates the drop target.
                DrawMoveColumn(changedColumn, e);
            }
            else
            {
                // A true result means a resize is running, the pointer is on a column edge, or the
                // pointer is below the header. In those cases any filter hover is cleared;
                // otherwise header hover is passed to the filter handling.
                if (DealChangeColumnWidth(e))
                {
                    ClearColumnShowFiter();
                }
                else
                    DealColumnShowFiter(e);
            }

        }

        /// <summary>
        /// 尺寸发生改变发生改变
        /// </summary>
        private void KnGrid_SizeChanged(object sender, EventArgs e)
        {
            // Before a style is assigned there is nothing to lay out.
            if (UserGridStyle == null)
            {
                return;
            }
            // The visible area, column widths, sort order and row ranges are updated before the
            // scroll bars are sized against them.
            ResetVisibleRectangle();

            SetColumnWidth();

            UpdateColumnSort();

            UpdateRowsRanges();

            // Uses the horizontal bar's current visibility to decide how much height the rows
            // lose.
            int hScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            //显示垂直滚动条
            if (AllRowHeight + hScrollHeight > Height)
                ShowVScrollBar(true);

            // Vertical extent: the height between header and footer/scroll bar against the full
            // height of the valid rows.
            GridSetValid(false
                , Height - UserGridStyle.HeaderHeight - hScrollHeight - footerHeight
                , validRowCount * UserGridStyle.GridRowHeight);
            // Horizontal extent: only the band between the fixed columns scrolls. With left fixed
            // columns 100 wide and right fixed ones starting at 600, 500 pixels show the non-fixed
            // columns.
            GridSetValid(true
                , rightFixColumnStartX - LeftFixColumnWidth
                , NoFixColumnWidth);
            RefreshBitmap();
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        private void KnGrid_MouseLeave(object sender, EventArgs e)
        {
            //鼠标指针光标的样式
            this.Cursor = Cursors.Default;

            //判断表格是否已有筛选的列，判断是否已经处理了图片
            Dictionary<string, KnUserGridColumn> DicFiterGridColumns = DictionaryGridColumns.ToList().Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            // When no column shows a filter hover state, the headers need no redraw.
            if (DicFiterGridColumns.Count == 0) return;

            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
            // Redraws only the headers that had a filter state, straight onto the control, instead
            // of rebuilding the whole bitmap.
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(g, DicFiterGridColumns);
            g.Dispose();
        }

        /// <summary>
        /// 鼠标按下事件
        /// </summary>
        private void KnGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Takes focus on any press, so keys go to the grid.
            this.Focus();
            // With no columns, a left press is ignored; other buttons report a click with an empty
            // row key and no column.
            if (AllColumnWidth == 0)
            {
                if (e.Button == MouseButtons.Left) return;
                SendGridMouseClickEvent(e, "", null);
            }
            else if (e.Location.Y <= UserGridStyle.HeaderHeight)
            {
                // Right presses in the header are ignored.
                if (e.Button == MouseButtons.Right) return;
                // State 1 means the last move found the pointer on a column edge, so this press
                // starts a resize drag.
                if (IsChangeColumnWidth == 1)
                {
                    // Looks the edge up again at the press point and gives up if the pointer is no
                    // longer on one.
                    KnUserGridColumn searchColumn = GetChangeWidthColumn(e.Location.X);
                    if (searchColumn == null)
                    {
                        return;
                    }
                    IsChangeColumnWidth = 2;
                    ChangeWidthColumn = searchColumn;
                    // The column's left X is the origin that MouseMove subtracts from the pointer
                    // X to get the new width.
                    ChangeWidthColumnRangeX = searchColumn.X;
                    // Sums the minimum widths of every other column, matched by Name. Minimums 20,
                    // 30 and 40 while resizing the 30 one give 60.
                    OtherColumnMinWidth = DictionaryGridColumns.Sum(a =>
                    {
                        if (a.Value.Name == searchColumn.Name) return 0;
                        return a.Value.MinColumnWidth;
                    });
                    return;
                }
                // A header press outside any column does nothing.
                KnUserGridColumn column = SearchColumnByMouseLocation(e.Location.X);
                if (column == null) return;
                //列带筛选时处理筛选事件
                if (column.FiterStatus == ColumnFiterStatus.MouseInFiter)
                {
                    // A press on a column's filter area opens its filter drop-down instead of
                    // starting a drag.
                    DealColumnFiter(column, e.Location);
                    return;
                }
                //处理选中列信号,固定列不允许选择
                if (column.FixedType == GridColumnFixed.NoFixed)
                {
                    // Only non-fixed columns can be dragged. Starting a drag clears every filter
                    // hover state.
                    column.IsSelectToMove = true;
                    DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
                    RefreshBitmap();
                }

            }
            else
            {
                // A press inside the footer band is handled there and stops here.
                if (DealFootSet(e))
                {
                    return;
                }
                // A press below the last row reports a click with an empty row key.
                KnUserGridRow row = SearchGridRowByLocation(e.Location.Y);
                if (row == null)
                {
                    SendGridMouseClickEvent(e, "", null);
                }
                else
                {
                    KnUserGridColumn column = SearchColumnByMouseLocation(e.Location.X);

                    // Gathers the old selected row and the clicked row. Both lose focus, then the
                    // clicked one gets it, and only these rows are redrawn below.
                    Dictionary<string, KnUserGridRow> drawRows = SearchDicRowByRowIndex(new int[] { SelectRowIndex, row.RowIndex });
                    foreach (KeyValuePair<string, KnUserGridRow> drawRow in drawRows)
                    {
                        drawRow.Value.IsFocuseRow = false;
                    }

                    row.IsFocuseRow = true;

                    // Compared before SelectRowKey is overwritten, so the selection-change event
                    // fires only for a different row.
                    bool isSelectRowDif = SelectRowKey != row.RowKeyValue;
                    SelectRowIndex = row.RowIndex;
                    SelectRowKey = row.RowKeyValue;
                    // Remembers the pressed row's key as the drag source; MouseUp moves it to the
                    // row under the release point.
                    if (UserGridStyle.IsAllowDragRow)
                    {
                        IsDragRowToMove = true;
                        DragRowKey = SelectRowKey;
                    }
                    else
                    {
                        IsDragRowToMove = false;
                        DragRowKey = "";
                    }
                    // A press right of the last column reports a click without a column, redraws
                    // and returns. No selection-change event is sent in that case.
                    if (column != null)
                    {
                        DealCellMouseDown(row, column, e);
                    }
                    else
                    {
                        SendGridMouseClickEvent(e, SelectRowKey, null);
                        DrawBitmap(drawRows, false, false);
                        return;
                    }
                    DrawBitmap(drawRows, false, false);
                    // A press on a cell cancels any column marked as a drag source.
                    DictionaryGridColumns.ToList().ForEach(IniSelectToMove);
                    // NumberUpDown cells are skipped because DealCellMouseDown already sends their
                    // click event before opening the editor.
                    if (column.ColumnDataType != GridColumnDataType.NumberUpDown)
                    {
                        SendGridMouseClickEvent(e, SelectRowKey, column);
                    }
                    if (isSelectRowDif)
                    {
                        SendSelectRowChangeEvent(row.RowIndex, row.RowKeyValue, e, column);
                    }
                }

            }
        }

        /// <summary>
        /// 鼠标按键弹起事件
        /// </summary>
        private void KnGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the right button cancels a running resize, or clears both column drag
            // flags, without applying either.
            if (e.Button == MouseButtons.Right)
            {
                if (IsChangeColumnWidth == 2)
                {
                    IsChangeColumnWidth = 0;
                    OnInvalidate();
                    return;
                }

                // Either a dragged column or a drop target counts as an unfinished column move.
                if (DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value != null
                    || DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value != null)
                {
                    DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
                    DictionaryGridColumns.ToList().ForEach(IniSelectToMove);
                    OnInvalidate();
                    return;
                }
            }
            else
            {
                bool isMoveColumn = false;
                bool isFocusColumnIndex = false;
                // Finishing a resize raises OnChangeGridColumns and sets isFocusColumnIndex, so
                // this release does not also sort.
                if (IsChangeColumnWidth == 2)
                {
                    IsChangeColumnWidth = 0;
                    isFocusColumnIndex = true;
                    if (OnChangeGridColumns != null) OnChangeGridColumns();
                }
                // Rows move only when the release lands on a different row from the pressed one.
                if (UserGridStyle.IsAllowDragRow && IsDragRowToMove)
                {
                    KnUserGridRow dragRow = SearchGridRowByKey(DragRowKey);
                    KnUserGridRow moveRow = SearchGridRowByLocation(e.Location.Y);
                    if (dragRow != null && moveRow != null)
                    {
                        if (dragRow.RowKeyValue != moveRow.RowKeyValue)
                        {
                            MoveRow(dragRow, moveRow);
                            OnInvalidate();
                        }
                    }
                }
                //判断表格是否已add到移动变量
                KnUserGridColumn source = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value;
                // The source comes from the header press in MouseDown; the target comes from
                // DrawMoveColumn during the drag.
                KnUserGridColumn destination = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value;
                // Dropping with no target, or onto the source itself, moves nothing and leaves
                // isMoveColumn false, so that release can still sort.
                if (source != null)
                {
                    if (destination != null)
                    {
                        if (source.Name != destination.Name)
                        {
                            isMoveColumn = true;
                            // IsSelectColumnInLeft, set in DrawMoveColumn, tells MoveColumn which
                            // side of the target the source lands on.
                            MoveColumn(destination.IsSelectColumnInLeft, source, destination);
                            if (ColumnMovedEvent != null) ColumnMovedEvent(this, source.Caption, destination.ColumnIndex);
                            if (OnChangeGridColumns != null) OnChangeGridColumns();
                        }

                    }
                    // The drag flags are cleared whether or not a move happened.
                    DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
                    DictionaryGridColumns.ToList().ForEach(IniSelectToMove);
                    OnInvalidate();
                }
                //处理排序
                if (UserGridStyle.IsAllowSort)
                {
                    // A header release sorts only when it did not finish a column move.
                    // isFocusColumnIndex is set true when the release finishes a column resize.
                    if (!isMoveColumn && !isFocusColumnIndex)
                        if (e.Location.Y < UserGridStyle.HeaderHeight)
                        {
                            // Sorts by the column under the release point, not the one pressed.
                            KnUserGridColumn column = SearchColumnByMouseLocation(e.Location.X);
                            if (column != null)
                            {
                                GridRowSort(column.Name);
                            }
                        }
                }
            }

        }

        /// <summary>
        /// 获取列的列值
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <returns></returns>
        private List<string> GetColumnTexts(string columnName)
        {
            // Gives the filter drop-down its choice list: an empty list for an unknown column or
            // an image column.
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null)
            {
                return new List<string>();
            }
            if (column.ColumnDataType == GridColumnDataType.Image)
            {
                return new List<string>();
            }
            List<string> display = new List<string>();
            KnRowContainColumnName findRow = new KnRowContainColumnName();
            // Keeps each text once, in the order first met in DictionaryGridRows. Rows without
            // this column are skipped.
            foreach (KeyValuePair<string, KnUserGridRow> dic in DictionaryGridRows)
            {
                findRow = dic.Value.SearchFromColumnNameList(columnName);
                if (findRow == null) continue;
                if (display.Contains(findRow.Text)) continue;
                display.Add(findRow.Text);
            }
            return display;
        }

        /// <summary>
        /// 处理列筛选
        /// </summary>
        /// <param name="showPoint"></param>
        /// <param name="gridColumn"></param>
        private void DealColumnFiter(KnUserGridColumn gridColumn, Point showPoint)
        {
            // A new drop-down is made on each open. It gets the column's distinct texts and its
            // current filter values, and reports back through fiterDropDown_OnFinishFiter.
            KnFiterDropDown fiterDropDown = new KnFiterDropDown();
            fiterDropDown.OnFinishFiter += new KnFiterDropDown.FinishFiter(fiterDropDown_OnFinishFiter);
            fiterDropDown.SetFiterStyle(fiterFormStyle);
            fiterDropDown.ShowDropDown(this, gridColumn, GetColumnTexts(gridColumn.Name), gridColumn.FiterValues, showPoint);
        }

        /// <summary>
        /// 完成筛选
        /// </summary>
        /// <param name="fiterValues"></param>
        void fiterDropDown_OnFinishFiter(KnUserGridColumn gridColumn, List<string> fiterValues)
        {
            // An empty selection turns the column's filter off; the row filter is then run again
            // with the new values.
            gridColumn.IsSelectToFiter = fiterValues.Count != 0;
            gridColumn.FiterValues = fiterValues;
            GridRowFiter();
        }

        /// <summary>
        /// 处理单元格鼠标按下
        /// </summary>
        /// <param name="gridSelectRow"></param>
        /// <param name="gridSelectColumn"></param>
        /// <param name="e"></param>
        private void DealCellMouseDown(KnUserGridRow gridSelectRow, KnUserGridColumn gridSelectColumn, MouseEventArgs e)
        {

            // A row with no cell for the column ignores the press.
            KnRowContainColumnName rowColumn = gridSelectRow.SearchFromColumnNameList(gridSelectColumn.Name);
            if (rowColumn == null) return;
            //处理CheckBox
            if (gridSelectColumn.ColumnDataType == GridColumnDataType.Check)
            {
                IniCellIsSelected();
                // Flips the check and stores it as text through bool.ToString, so the cell holds
                // "True" or "False".
                rowColumn.IsChecked = !rowColumn.IsChecked;
                rowColumn.Text = rowColumn.IsChecked.ToString();
                rowColumn.DisplayText = rowColumn.Text;
                SendCellValueChanged(rowColumn);
                return;
            }
            //处理下拉菜单
            if (gridSelectColumn.ColumnDataType == GridColumnDataType.Combox)
            {
                IniCellIsSelected();
                // Clears the selected and dropped flags on every other cell in this column. The
                // reference check skips the clicked cell.
                foreach (KeyValuePair<string, KnUserGridRow> dic in DictionaryGridRows)
                {
                    KnRowContainColumnName findRow = dic.Value.SearchFromColumnNameList(gridSelectColumn.Name);
                    if (findRow == null) continue;
                    if ((object)rowColumn == (object)findRow) continue;//过滤掉已经选择的
                    findRow.IsSelected = false;
                    findRow.IsDroped = false;
                }
                rowColumn.IsSelected = true;
                // The list opens in screen coordinates at the cell's bottom-left corner, with the
                // cell's text as the current value.
                ShowDropList(gridSelectColumn.ComboxDropDictionary, rowColumn, this.PointToScreen(new Point(rowColumn.RowColumnRange.X, rowColumn.RowColumnRange.Y + rowColumn.RowColumnRange.Height)), rowColumn.Text);
            }
            else if (gridSelectColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
            {
                IniCellIsSelected();
                // While the editor is open, another press on a number cell leaves it where it is.
                if (numberUpDown.Visible) return;
                SendGridMouseClickEvent(e, SelectRowKey, gridSelectColumn);
                ShowNumberEdit(rowColumn, gridSelectColumn.ColumnUseFont, gridSelectColumn.ColumnAlignment);
            }
            else
            {
                IniCellIsSelected();
            }
        }
        /// <summary>
        /// Returns false for an unknown column name or a null entry, and true after the flag is
        /// set.
        /// </summary>
        public bool SetColumnAllowEdit(string columnName, bool isAllowEdit)
        {
            if (!DictionaryGridColumns.ContainsKey(columnName))
            {
                return false;
            }
            KnUserGridColumn column = DictionaryGridColumns[columnName];
            if (column == null)
            {
                return false;
            }
            column.IsAllowEdit = isAllowEdit;
            // Turning editing off hides the editor only when it is editing a cell of this column,
            // found through its Tag.
            if (!isAllowEdit)
            {
                if (!numberUpDown.Visible)
                {
                    return true;
                }
                KnRowContainColumnName fre = (KnRowContainColumnName)numberUpDown.Tag;
                if (fre == null)
                {
                    return true;
                }
                if (fre.ColumnName != column.Name)
                {
                    return true;
                }
                numberUpDown.Visible = false;
            }
            return true;
        }
        /// <summary>
        /// Passes the text-change validation switch straight to the shared editor.
        /// </summary>
        public void SetUpDownValidate(bool validate)
        {
            numberUpDown.TextChangeValidate = validate;
        }
        /// <summary>
        /// 显示数字编辑框
        /// </summary>
        /// <param name="rowColumn"></param>
        /// <param name="font"></param>
        /// <param name="align"></param>
        private void ShowNumberEdit(KnRowContainColumnName rowColumn, Font font, GridColumnAlignment align)
        {
            // The grid-wide edit switch must be on before any column setting is checked.
            if (!UserGridStyle.IsAllowEdit) return;
            // An open edit is committed first, because the same editor is reused for the new cell.
            if (numberUpDown.Visible)
            {
                EnterNumberText();
            }
            // The column and row must both still exist and the column must allow editing.
            if (!DictionaryGridColumns.ContainsKey(rowColumn.ColumnName))
            {
                return;
            }
            KnUserGridColumn column = DictionaryGridColumns[rowColumn.ColumnName];
            if (column == null)
            {
                return;
            }
            if (!column.IsAllowEdit)
            {
                return;
            }
            if (!DictionaryGridRows.ContainsKey(rowColumn.RowName))
            {
                return;
            }
            KnUserGridRow row = DictionaryGridRows[rowColumn.RowName];
            if (row == null)
            {
                return;
            }
            // Step, range and size come from the column, so the editor covers exactly one cell.
            numberUpDown.Tick = column.NumberUpDownTick;
            numberUpDown.MaxValue = column.UpDownMaxValue;
            numberUpDown.MinValue = column.UpDownMinValue;
            numberUpDown.Width = column.ColumnWidth;
            numberUpDown.Height = UserGridStyle.GridRowHeight;
            numberUpDown.Location = rowColumn.RowColumnRange.Location;
            // EnterNumberText reads the edited cell back from Tag.
            numberUpDown.Tag = rowColumn;
            numberUpDown.ValueText = rowColumn.DisplayText;
            numberUpDown.Visible = true;
            // Matches the colour the cell would paint with. The drag-source colour comes first,
            // then the focus-row colour when focus is drawn as back colour, then odd/even colours,
            // then the grid colour.
            Color back;
            if (column.IsSelectToMove)
            {
                back = column.SelectBackColor;
            }
            else
            {
                if (row.RowIndex == SelectRowIndex && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor)
                    back = UserGridStyle.FocuseRowBackColor;
                else if (UserGridStyle.IsUseOddEvenRowColor)
                {
                    back = row.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
                }
                else
                {
                    back = UserGridStyle.GridBackColor;
                }
            }
            // Left is the default; only Middle and Right map to other alignments.
            HorizontalAlignment alignStyle = HorizontalAlignment.Left;
            if (align == GridColumnAlignment.Middle)
                alignStyle = HorizontalAlignment.Center;
            else if (align == GridColumnAlignment.Right)
                alignStyle = HorizontalAlignment.Right;
            numberUpDown.SetStyle(back, rowColumn.TextColor, column.ColumnUseFont, alignStyle, false);
            // Focuses the editor and puts the caret after the text.
            numberUpDown.Focus();
            numberUpDown.SetSelectLast();
        }

        /// <summary>
        /// 编辑文本框失去焦点事件
        /// </summary>
        private void numberUpDown_OnTextLostFocus()
        {
            EnterNumberText();
        }

        /// <summary>
        /// 编辑文本框键盘按下
        /// </summary>
        private void numberUpDown_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                EnterNumberText();
            }
        }

        /// <summary>
        /// 编辑结束处理
        /// </summary>
        private void EnterNumberText()
        {
            // Both Enter and losing focus call this. Hiding the editor first makes the second call
            // return, so one edit commits once.
            if (!numberUpDown.Visible)
            {
                return;
            }
            numberUpDown.Visible = false;
            KnRowContainColumnName rowColumn = (KnRowContainColumnName)numberUpDown.Tag;
            if (rowColumn == null) return;
            {
                // Text keeps the typed string. DisplayText is the parsed number formatted for the
                // step, and unparsable text displays as 0.
                rowColumn.Text = numberUpDown.ValueText;
                double countValue = 0;
                double.TryParse(rowColumn.Text, out countValue);
                rowColumn.DisplayText = countValue.ToString(DorriVik.KnFuncHelp.GetPriceFormat(numberUpDown.Tick));
                // Redraws only this cell straight onto the control, then raises the text-edit and
                // value-changed events.
                Graphics g = this.CreateGraphics();
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                DrawValueCell(g, rowColumn, true);
                SendTextEditChange(rowColumn.RowName, rowColumn.ColumnName, rowColumn.Text);
                SendCellValueChanged(rowColumn);
                g.Dispose();
            }
        }

        /// <summary>
        /// 处理脚注
        /// </summary>
        /// <param name="e"></param>
        private bool DealFootSet(MouseEventArgs e)
        {
            // The footer band lies just above the horizontal bar. With Height 400, a 17-pixel bar
            // and a 25-pixel footer, only Y from 358 to 383 counts.
            if (!UserGridStyle.IsDrawFooter) return false;
            //滚动条可能出现在页脚，判断下滚动条在Y轴是否被点击到了
            if (e.Location.Y < Height - (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) - UserGridStyle.FooterHeight)
                return false;

            if (e.Location.Y > Height - (KnHScrollBar.Visible ? KnHScrollBar.Height : 0))
                return false;

            // Any press in the band returns true, but only a right press on a column that draws a
            // footer opens the menu.
            if (e.Button == MouseButtons.Right)
            {
                KnUserGridColumn column = SearchColumnByMouseLocation(e.Location.X);
                if (column == null) return true;
                if (!column.IsDrawFooter) return true;
                // Menu items are built once, on first use, and each item's Tag holds its
                // FooterType.
                if (footSetMenu.Items.Count == 0)
                {
                    footSetMenu.Items.Add(DorriVik.KnEnumReflection.ReflectionFootType(FooterType.Number, true));
                    footSetMenu.Items[0].Tag = FooterType.Number;
                    footSetMenu.Items.Add(DorriVik.KnEnumReflection.ReflectionFootType(FooterType.Sum, true));
                    footSetMenu.Items[1].Tag = FooterType.Sum;
                    footSetMenu.Items.Add(DorriVik.KnEnumReflection.ReflectionFootType(FooterType.Average, true));
                    footSetMenu.Items[2].Tag = FooterType.Average;
                }
                // Marks the column's current footer type by matching item text.
                foreach (ToolStripMenuItem item in footSetMenu.Items)
                {
                    if (item.Text == DorriVik.KnEnumReflection.ReflectionFootType(column.FooterType, true))
                    {
                        item.Select();
                    }
                }

                // The column name rides on the menu's Tag so footSetMenu_ItemClicked knows which
                // column to change.
                footSetMenu.Tag = column.Name;
                footSetMenu.Show(this.PointToScreen(e.Location));
            }
            return true;
        }

        /// <summary>
        /// 点击脚注菜单
        /// </summary>
        /// <param name="e"></param>
        private void footSetMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Gets the column from the menu's Tag and the footer type from the clicked item's Tag,
            // ignoring clicks missing either.
            if (footSetMenu.Tag == null) return;
            string columnName = footSetMenu.Tag.ToString();
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null) return;
            if (e.ClickedItem.Tag == null) return;
            column.FooterType = (FooterType)e.ClickedItem.Tag;
            // Stores the type, recounts the footer value, then redraws only that footer cell above
            // the horizontal bar.
            SetFooterType(column.Name, column.FooterType);
            CountFooter(columnName);
            if (!DictionaryGridFooter.ContainsKey(columnName)) return;
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            DrawFooter(g, DictionaryGridFooter[columnName], KnHScrollBar.Visible ? KnHScrollBarHeight : 0);
            g.Dispose();
        }

        /// <summary>
        /// 设置数字上线 
        /// </summary>
        /// <param name="gridColumn"></param>
        /// <param name="rowColumn"></param>
        /// <param name="isUp"></param>
        private void SetNumberUpDownText(KnUserGridColumn gridColumn, KnRowContainColumnName rowColumn, bool isUp)
        {
            // Unparsable text counts as 0 before stepping.
            double countValue = 0;
            if (!double.TryParse(rowColumn.Text, out countValue))
            {
                countValue = 0;
            }
            // Steps by the column's tick, then clamps to its range: "9.5" stepping up by 1 with
            // max 10 gives 10.
            countValue = countValue + (isUp ? 1 : -1) * gridColumn.NumberUpDownTick;
            countValue = countValue < gridColumn.UpDownMinValue ? gridColumn.UpDownMinValue : countValue;
            countValue = countValue > gridColumn.UpDownMaxValue ? gridColumn.UpDownMaxValue : countValue;
            // Converting to decimal before formatting uses the same step-based format as the
            // editor.
            rowColumn.Text = ((decimal)countValue).ToString(DorriVik.KnFuncHelp.GetPriceFormat(gridColumn.NumberUpDownTick));
            rowColumn.DisplayText = rowColumn.Text;
            SendCellValueChanged(rowColumn);
        }

        /// <summary>
        /// 拖动列表
        /// </summary>
        /// <param name="sourceColumn"></param>
        /// <param name="e"></param>
        private void DrawMoveColumn(KnUserGridColumn sourceColumn, MouseEventArgs e)
        {
            // The drop target must be a different, non-fixed column. Returning when it is already
            // the target skips redraws while the pointer stays in one column.
            KnUserGridColumn column = SearchColumnByMouseLocation(e.Location.X);
            if (column == null) return;
            if (column.FixedType != GridColumnFixed.NoFixed) return;
            if (column.IsSelectToAdd) return;
            if (sourceColumn.Name == column.Name) return;
            DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
            column.IsSelectToAdd = true;
            // True when the source sits left of the target: source index 2 over target 5 gives
            // true.
            column.IsSelectColumnInLeft = sourceColumn.ColumnIndex < column.ColumnIndex;
            RefreshBitmap();
        }

        /// <summary>
        /// 处理是否可调整列宽
        /// </summary>
        private bool DealChangeColumnWidth(MouseEventArgs e)
        {
            // During a resize drag the resize cursor stays and filter hover is not touched.
            if (IsChangeColumnWidth == 2)
            {
                this.Cursor = Cursors.SizeWE;
                return true;
            }

            // Below the header there is nothing to resize. State goes to 0, but true is returned
            // so MouseMove clears filter hover.
            if (e.Location.Y > UserGridStyle.HeaderHeight)
            {
                this.Cursor = Cursors.Default;
                IsChangeColumnWidth = 0;
                return true;
            }
            // On a resizable edge, state 1 primes the next press to start a resize.
            KnUserGridColumn column = GetChangeWidthColumn(e.Location.X);
            if (column != null)
            {
                this.Cursor = Cursors.SizeWE;
                IsChangeColumnWidth = 1;
                return true;
            }
            // Anywhere else in the header, false lets MouseMove handle filter hover.
            this.Cursor = Cursors.Default;
            IsChangeColumnWidth = 0;
            return false;
        }


        #endregion
    }
}
