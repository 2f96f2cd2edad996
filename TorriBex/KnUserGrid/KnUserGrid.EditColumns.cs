/*
 * Handles in-place number editing, footer aggregation choice, column resizing, filter-icon hover
 * and column drag targets for the grid. A single shared numberUpDown control is placed over a cell
 * by ShowNumberEdit, carries that cell in its Tag, and is committed by EnterNumberText on lost
 * focus or Return; the commit writes the cell, repaints it and raises notifications. Per-column
 * flags on the KnUserGridColumn objects in DictionaryGridColumns (filter status, select-to-add,
 * sort, move) hold the hover and drag state. Several methods paint at once through a Graphics from
 * CreateGraphics, redrawing only the affected cell, footer or headers. The small Ini helpers take
 * one dictionary entry so they can be passed to ForEach, as DrawMoveColumn does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;
using System.Drawing.Drawing2D;
using TorriBex.KnNumberUpDown;
using TorriBex.KNScrollBar;
using IxveZa;

namespace TorriBex.KnUserGrid
{
    public partial class KnUserGrid : UserControl
    {

        //FUNCTION
        //NUMBERUPDOWN
        private void ShowNumberEdit(KnUserCell rowColumn, Font font, GridColumnAlignment align)
        {
            if (!UserGridStyle.IsAllowEdit) return;

            // Commit any edit still open on another cell before the one editor is reused, because
            // the Tag and text set below would otherwise overwrite it and lose the typed value.
            if (numberUpDown.Visible)
            {
                EnterNumberText();
            }

            // A missing or null column or row, or a column that forbids editing, silently abandons
            // the edit; any earlier edit has already been committed by then.
            if (!DictionaryGridColumns.ContainsKey(rowColumn.ColumnName)) return;
            KnUserGridColumn gridColumn = DictionaryGridColumns[rowColumn.ColumnName];
            if (gridColumn == null) return;
            if (!gridColumn.IsAllowEdit) return;
            if (!DictionaryGridRows.ContainsKey(rowColumn.RowName)) return;
            KnUserGridRow gridRow = DictionaryGridRows[rowColumn.RowName];
            if (gridRow == null) return;

            // The editor takes its step, range and width from the column and is laid exactly over
            // the cell rectangle at row height.
            numberUpDown.Tick = gridColumn.NumberUpDownTick;
            numberUpDown.MaxValue = gridColumn.UpDownMaxValue;
            numberUpDown.MinValue = gridColumn.UpDownMinValue;
            numberUpDown.Width = gridColumn.ColumnWidth;
            numberUpDown.Height = UserGridStyle.GridRowHeight;
            numberUpDown.Location = rowColumn.RowColumnRange.Location;
            // EnterNumberText reads this Tag back to know which cell to write into.
            numberUpDown.Tag = rowColumn;
            numberUpDown.ValueText = rowColumn.DisplayText;
            numberUpDown.Visible = true;
            Color backColor;
            // Background precedence: a column selected for moving, then the focused row when focus
            // is drawn as a back colour, then odd/even striping, then the plain grid colour.
            if (gridColumn.IsSelectToMove)
            {
                backColor = gridColumn.SelectBackColor;
            }
            else
            {
                if (gridRow.RowIndex == SelectRowIndex && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor)
                    backColor = UserGridStyle.FocuseRowBackColor;
                else if (UserGridStyle.IsUseOddEvenRowColor)
                {
                    backColor = gridRow.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
                }
                else
                {
                    backColor = UserGridStyle.GridBackColor;
                }
            }
            // Middle maps to Center and Right to Right; any other alignment falls back to Left.
            HorizontalAlignment horAlign = HorizontalAlignment.Left;
            if (align == GridColumnAlignment.Middle) horAlign = HorizontalAlignment.Center;
            else if (align == GridColumnAlignment.Right) horAlign = HorizontalAlignment.Right;
            numberUpDown.SetStyle(backColor, rowColumn.TextColor, gridColumn.ColumnUseFont, horAlign, false);
            numberUpDown.Focus();
            numberUpDown.SetSelectLast();
        }

        /// <summary>
        /// Losing focus commits just like Return; the Visible guard in EnterNumberText makes a
        /// second call for the same edit do nothing.
        /// </summary>
        private void numberUpDown_OnTextLostFocus()
        {
            EnterNumberText();
        }

        private void numberUpDown_OnTextKeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifier flags, so only an unmodified Return commits; Shift+Return
            // does not.
            if (e.KeyData == Keys.Return)
            {
                EnterNumberText();
            }
        }

        private void EnterNumberText()
        {
            // Hiding before doing any work means a re-entrant call, such as one raised while the
            // editor is hidden, returns at the Visible check and the cell is written once.
            if (!numberUpDown.Visible) return;
            numberUpDown.Visible = false;
            // Tag must hold a KnUserCell or null; any other object makes this cast throw.
            KnUserCell rowColumn = (KnUserCell)numberUpDown.Tag;
            if (rowColumn == null) return;

            // Text keeps the raw editor string, while DisplayText is re-formatted from the parsed
            // number; unparsable text leaves Text as typed but shows 0 in the format derived from
            // the step.
            rowColumn.Text = numberUpDown.ValueText;
            double displayNumber = 0.0;
            double.TryParse(rowColumn.Text, out displayNumber);
            rowColumn.DisplayText = displayNumber.ToString(KnFuncHelp.GetPriceFormat(numberUpDown.Tick));

            Graphics graphics = this.CreateGraphics();
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // Only this cell is repainted, straight onto the control surface.
            DrawValueCell(graphics, rowColumn, true);
            // Listeners get the text-edit notice with row name, column name and raw text first,
            // then the cell-value notice.
            SendTextEditChange(rowColumn.RowName, rowColumn.ColumnName, rowColumn.Text);
            SendCellValueChanged(rowColumn);
            graphics.Dispose();
        }

        /// <summary>
        /// Returns true when the mouse event falls in the footer band and is consumed, false
        /// otherwise. With Height 300, a visible 17-pixel horizontal bar and FooterHeight 25, the
        /// band is Y 258 to 283.
        /// </summary>
        private bool DealFootSet(MouseEventArgs e)
        {
            if (!UserGridStyle.IsDrawFooter) return false;

            if (e.Location.Y < this.Height - (KnHScrollBar.Visible ? KnHScrollBar.Height : 0) - UserGridStyle.FooterHeight)
            {
                return false;
            }
            if (e.Location.Y > this.Height - (KnHScrollBar.Visible ? KnHScrollBar.Height : 0))
            {
                return false;
            }

            // Clicks in the footer other than the right button are still consumed but do nothing.
            if (e.Button != MouseButtons.Right)
            {
                return true;
            }

            KnUserGridColumn gridColumn = SearchColumnByMouseLocation(e.Location.X);
            if (gridColumn == null) return true;
            if (!gridColumn.IsDrawFooter) return true;

            // The menu is filled once, on first use, with Sum, Number and Average; indices 0 to 2
            // hold because the menu was empty, and each Tag keeps the enum value for the click
            // handler.
            if (footSetMenu.Items.Count == 0)
            {
                footSetMenu.Items.Add(KnEnumReflection.ReflectionFootType(FooterType.Sum, true));
                footSetMenu.Items[0].Tag = FooterType.Sum;
                footSetMenu.Items.Add(KnEnumReflection.ReflectionFootType(FooterType.Number, true));
                footSetMenu.Items[1].Tag = FooterType.Number;
                footSetMenu.Items.Add(KnEnumReflection.ReflectionFootType(FooterType.Average, true));
                footSetMenu.Items[2].Tag = FooterType.Average;
            }

            // The current footer type is found by comparing display text, and the matching item is
            // selected.
            foreach (ToolStripMenuItem menuItem in footSetMenu.Items)
            {
                if (menuItem.Text == KnEnumReflection.ReflectionFootType(gridColumn.FooterType, true))
                {
                    menuItem.Select();
                }
            }

            // The column name rides in the menu Tag so footSetMenu_ItemClicked knows which column
            // the choice applies to.
            footSetMenu.Tag = gridColumn.Name;
            footSetMenu.Show(this.PointToScreen(e.Location));
            return true;
        }

        /// <summary>
        /// Applies the chosen FooterType to the column stored in the menu Tag, recounts that footer
        /// and repaints only it, if a footer entry exists for that column name.
        /// </summary>
        private void footSetMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (footSetMenu.Tag == null) return;
            string columnName = footSetMenu.Tag.ToString();
            KnUserGridColumn gridColumn = SearchColumnByName(columnName);
            if (gridColumn == null) return;
            if (e.ClickedItem.Tag == null) return;
            gridColumn.FooterType = (FooterType)e.ClickedItem.Tag;
            SetFooterType(gridColumn.Name, gridColumn.FooterType);
            CountFooter(columnName);
            if (!DictionaryGridFooter.ContainsKey(columnName)) return;
            Graphics graphics = this.CreateGraphics();
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            DrawFooter(graphics, DictionaryGridFooter[columnName], KnHScrollBar.Visible ? KnHScrollBarHeight : 0);
            graphics.Dispose();
        }

        /// <summary>
        /// Steps the cell value one tick up or down and clamps it to the column range. Text "9.5",
        /// tick 1, max 10 and up give 10.5, clamped to 10, then formatted; unparsable text starts
        /// from 0.
        /// </summary>
        private void SetNumberUpDownText(KnUserGridColumn gridColumn, KnUserCell rowColumn, bool isUp)
        {
            double number = 0.0;
            if (!double.TryParse(rowColumn.Text, out number))
            {
                number = 0.00;
            }
            number += (isUp ? 1 : -1) * gridColumn.NumberUpDownTick;
            number = number < gridColumn.UpDownMinValue ? gridColumn.UpDownMinValue : number;
            number = number > gridColumn.UpDownMaxValue ? gridColumn.UpDownMaxValue : number;
            // Converting to decimal before formatting makes Text and DisplayText the same string
            // here, unlike EnterNumberText. This method fires the value-change notice but does not
            // repaint.
            rowColumn.Text = ((decimal)number).ToString(KnFuncHelp.GetPriceFormat(gridColumn.NumberUpDownTick));
            rowColumn.DisplayText = rowColumn.Text;
            SendCellValueChanged(rowColumn);
        }

        /// <summary>
        /// While a column is dragged, marks the non-fixed column under the pointer as the drop
        /// target. The source column itself and a column already marked are ignored, so repeated
        /// mouse moves over the same target do not repaint.
        /// </summary>
        private void DrawMoveColumn(KnUserGridColumn sourceColumn, MouseEventArgs e)
        {
            KnUserGridColumn gridColumn = SearchColumnByMouseLocation(e.Location.X);
            if (gridColumn == null) return;
            if (gridColumn.FixedType != GridColumnFixed.NoFixed) return;
            if (gridColumn.IsSelectToAdd) return;
            if (sourceColumn.Name == gridColumn.Name) return;
            // Clear every other target first so at most one column carries IsSelectToAdd after
            // this call.
            DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
            gridColumn.IsSelectToAdd = true;
            // True when the source lies left of the target by index, i.e. the drag moves
            // rightward.
            gridColumn.IsSelectColumnInLeft = sourceColumn.ColumnIndex < gridColumn.ColumnIndex;

            RefreshBitmap();
        }

        /// <summary>
        /// A value of 2 in IsChangeColumnWidth keeps the resize cursor and returns true without
        /// checking the position; hovering a resize handle sets it to 1, and anything else sets it
        /// to 0. Below the header it returns true with the default cursor; it returns false only
        /// inside the header away from a handle.
        /// </summary>
        private bool DealChangeColumnWidth(MouseEventArgs e)
        {
            if (IsChangeColumnWidth == 2)
            {
                this.Cursor = Cursors.SizeWE;
                return true;
            }

            if (e.Location.Y > UserGridStyle.HeaderHeight)
            {
                this.Cursor = Cursors.Default;
                IsChangeColumnWidth = 0;
                return true;
            }
            KnUserGridColumn changeWidthColumn = GetChangeWidthColumn(e.Location.X);
            if (changeWidthColumn == null)
            {
                this.Cursor = Cursors.Default;
                IsChangeColumnWidth = 0;
                return false;
            }
            this.Cursor = Cursors.SizeWE;
            IsChangeColumnWidth = 1;
            return true;
        }

        /// <summary>
        /// A column's handle is the open interval (right edge - Margin - AreaWidth, right edge -
        /// Margin). With X 100, width 80, margin 2 and area 4, that is 174 &lt; x &lt; 178.
        /// </summary>
        private KnUserGridColumn GetChangeWidthColumn(int locationX)
        {
            List<KnUserGridColumn> changeWidthColumns = DictionaryGridColumns.Values.Where(a => a.X + a.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth < locationX && a.X + a.ColumnWidth - UserGridStyle.ChangeWidthMargin > locationX).ToList();
            if (changeWidthColumns.Count == 0) return null;
            // Fixed-left or fixed-right columns win over any other column whose handle also
            // contains the point.
            foreach (KnUserGridColumn column in changeWidthColumns)
            {
                if (column.FixedType == GridColumnFixed.FixedLeft) return column;
                if (column.FixedType == GridColumnFixed.FixedRight) return column;
            }
            // Otherwise the first match in dictionary order is used, and it is rejected when its
            // handle starts inside the left fixed area or past rightFixColumnStartX.
            KnUserGridColumn minChangeWidthColumn = changeWidthColumns[0];
            if (minChangeWidthColumn.X + minChangeWidthColumn.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth < LeftFixColumnWidth)
                return null;
            if (minChangeWidthColumn.X + minChangeWidthColumn.ColumnWidth - UserGridStyle.ChangeWidthMargin - UserGridStyle.ChangeWidthAreaWidth > rightFixColumnStartX)
                return null;
            return minChangeWidthColumn;
        }

        /// <summary>
        /// Snapshots the columns that had any filter hover state, resets all of them to No, then
        /// repaints only the snapshot, and returns without drawing if none had one.
        /// </summary>
        private void ClearColumnShowFiter()
        {
            Dictionary<string, KnUserGridColumn> festresColumns = DictionaryGridColumns.ToList().Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            if (festresColumns.Count == 0) return;
            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
            Graphics graphics = this.CreateGraphics();
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(graphics, festresColumns);
            graphics.Dispose();
        }

        private void DealColumnShowFiter(MouseEventArgs e)
        {
            // Only the header row left of a visible vertical scrollbar is hit-tested for filter
            // hover.
            if (!UserGridStyle.IsAllowFiter) return;
            if (e.Location.Y > UserGridStyle.HeaderHeight) return;
            if (KnVScrollBar.Visible && e.Location.X > KnVScrollBar.Location.X) return;

            KnUserGridColumn gridColumn = SearchColumnByMouseLocation(e.Location.X);
            if (gridColumn == null) return;

            // The filter-icon zone is the last FiterIconWidth + FiterImageMargin pixels of the
            // column: with X 100, width 80, icon 16 and margin 4, x > 160 is MouseInFiter.
            ColumnFiterStatus fiterStatus = e.Location.X > gridColumn.X + gridColumn.ColumnWidth - UserGridStyle.FiterIconWidth - UserGridStyle.FiterImageMargin ? ColumnFiterStatus.MouseInFiter : ColumnFiterStatus.MouseInColumn;
            // Skipping an unchanged state avoids repainting headers on every mouse move.
            if (gridColumn.FiterStatus == fiterStatus) return;
           
            // The repaint set is every header that had a state before the reset, plus the one now
            // hovered, so old highlights are erased and the new one drawn.
            Dictionary<string, KnUserGridColumn> festresColumns = DictionaryGridColumns.ToList().Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
            gridColumn.FiterStatus = fiterStatus;
            if (!festresColumns.ContainsKey(gridColumn.Name))
            {
                festresColumns.Add(gridColumn.Name, gridColumn);
            }
            Graphics graphics = this.CreateGraphics();
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(graphics, festresColumns);
            graphics.Dispose();
        }

        /// <summary>
        /// Draws the given headers with the header font, then the arrow header.
        /// </summary>
        private void FreshenHeaders(Graphics g, Dictionary<string, KnUserGridColumn> gridColumns)
        {
            DrawHeaders(g, gridColumns, UserGridStyle.HeaderUseFont);
            DrawArrowHeader(g);
        }

        private void IniSelectToMove(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            gridColumn.Value.IsSelectToMove = false;
        }

        private void IniIsSelectToAdd(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            if (!gridColumn.Value.IsSelectToAdd) return;
            gridColumn.Value.IsSelectToAdd = false;
        }

        private void IniIsSelectToSort(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            if (!gridColumn.Value.IsSelectToSort)
            {
                return;
            }
            gridColumn.Value.IsSelectToSort = false;
        }

        /// <summary>
        /// Only sortable columns have their sort direction reset; others keep theirs.
        /// </summary>
        private void IniColumnSortType(KeyValuePair<string, KnUserGridColumn> gridColumn)
        {
            if (!gridColumn.Value.IsAllowColumnSort) return;
            gridColumn.Value.ColumnSortType = GridSortType.No;
        }

        /// <summary>
        /// Clears the mouse, selected and dropped flags of every cell in Check and Combox columns
        /// across all rows; cells of other column types are left alone.
        /// </summary>
        private void IniCellIsSelected()
        {
            foreach (KeyValuePair<string, KnUserGridColumn> gridColumn in DictionaryGridColumns)
            {
                if (gridColumn.Value.ColumnDataType != GridColumnDataType.Check
                    && gridColumn.Value.ColumnDataType != GridColumnDataType.Combox)
                {
                    continue;
                }

                foreach (KeyValuePair<string, KnUserGridRow> gridRow in DictionaryGridRows)
                {
                    KnUserCell rowColumn = gridRow.Value.SearchFromColumnNameList(gridColumn.Value.Name);
                    if (rowColumn == null) continue;
                    rowColumn.IsMouseSelect = false;
                    rowColumn.IsSelected = false;
                    rowColumn.IsDroped = false;
                }
            }
        }

        /// <summary>
        /// Swaps two columns by index and shifts positions: the source moves right by the
        /// destination width and the destination takes the source's old X. With source X 100 and
        /// destination X 180 width 60, the destination goes to 100 and the source to 160, correct
        /// when the source sits directly left of the destination.
        /// </summary>
        private void InterChangeColumns(int fromColumnIndex, int toColumnIndex)
        {
            KnUserGridColumn sourceGridColumn = SearchColumnNameByColumnIndex(fromColumnIndex);
            if (sourceGridColumn == null) return;
            KnUserGridColumn destGridColumn = SearchColumnNameByColumnIndex(toColumnIndex);
            if (destGridColumn == null) return;

            sourceGridColumn.ColumnIndex = toColumnIndex;
            destGridColumn.ColumnIndex = fromColumnIndex;
            int x = sourceGridColumn.X;
            sourceGridColumn.X = x + destGridColumn.ColumnWidth;
            destGridColumn.X = x;

            // Every row's cell rectangles get the same shift; rows lacking either cell are
            // skipped.
            foreach (KeyValuePair<string, KnUserGridRow> gridRow in DictionaryGridRows)
            {
                KnUserCell sourceColumn = gridRow.Value.SearchFromColumnNameList(sourceGridColumn.Name);
                if (sourceColumn == null) continue;
                KnUserCell destColumn = gridRow.Value.SearchFromColumnNameList(destGridColumn.Name);
                if (destColumn == null) continue;

                Rectangle sourceColumnRange = sourceColumn.RowColumnRange;
                sourceColumn.RowColumnRange = new Rectangle(sourceColumnRange.X + destColumn.RowColumnRange.Width, sourceColumnRange.Y, sourceColumnRange.Width, sourceColumnRange.Height);
                destColumn.RowColumnRange = new Rectangle(sourceColumnRange.X, sourceColumnRange.Y, destColumn.RowColumnRange.Width, destColumn.RowColumnRange.Height);
            }
        }

        /// <summary>
        /// Clamps the new width to MinColumnWidth and then calls SetColumnWidth. In auto-width mode
        /// WidthRatio scales by the new-to-old width ratio: 0.2 going from 100 to 150 becomes 0.3.
        /// </summary>
        private void ColumnChangeWidth(KnUserGridColumn gridColumn, int columnWidth)
        {
            if (!UserGridStyle.IsColumnAutoWidth)
            {
                columnWidth = columnWidth < gridColumn.MinColumnWidth ? gridColumn.MinColumnWidth : columnWidth;
                gridColumn.ColumnWidth = columnWidth;
            }
            else
            {
                columnWidth = columnWidth < gridColumn.MinColumnWidth ? gridColumn.MinColumnWidth : columnWidth;
                gridColumn.WidthRatio = gridColumn.WidthRatio * ((float)columnWidth / gridColumn.ColumnWidth);
                gridColumn.ColumnWidth = columnWidth;
                // A width beyond what the other columns' minimums leave is capped, every other
                // column drops to its minimum, and the resize state ends.
                if (columnWidth > (this.AllVilidWidth - this.OtherColumnMinWidth))
                {
                    gridColumn.ColumnWidth = (this.AllVilidWidth - this.OtherColumnMinWidth);
                    foreach (KeyValuePair<string, KnUserGridColumn> p in this.DictionaryGridColumns)
                    {
                        if (p.Value.Name == gridColumn.Name)
                        {
                            continue;
                        }
                        p.Value.ColumnWidth = p.Value.MinColumnWidth;
                    }
                    this.IsChangeColumnWidth = 0;
                }
            }
            SetColumnWidth();
        }

        /// <summary>
        /// Caps the column's current width at AllVilidWidth minus the sum of the other columns'
        /// minimum widths and returns true when it had to cap. With 500 available and 320 needed by
        /// the others, the cap is 180.
        /// </summary>
        private bool CheckColumnWidthOverLimit(KnUserGridColumn gridColumn, int columnWidth)
        {
            int otherColumnMinWidth =
                this.DictionaryGridColumns.Sum(a =>
                {
                    if (a.Value.Name == gridColumn.Name) return 0;
                    return a.Value.MinColumnWidth;
                });
            if (gridColumn.ColumnWidth > (this.AllVilidWidth - otherColumnMinWidth))
            {
                gridColumn.ColumnWidth = (this.AllVilidWidth - otherColumnMinWidth);
                return true;
            }
            return false;
        }
    }
}
