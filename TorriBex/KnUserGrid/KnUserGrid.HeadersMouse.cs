/*
 * Draws the grid's header strip and handles mouse input on the control. The header drawing covers
 * column captions with sort marks, filter triangles, the insertion marker shown while a column is
 * dragged, and the border. The mouse handling covers wheel scrolling, column resizing, column
 * drag-and-drop, row dragging, row selection, header-click sorting, and edits by cell type: check
 * toggle, combo drop list and number editor. IsChangeColumnWidth acts as a small state: MouseDown
 * moves it from 1 to 2 to start a resize, MouseMove resizes while it is 2, and MouseUp resets it
 * to 0. The column flags IsSelectToMove (the column being dragged) and IsSelectToAdd (the drop
 * target) are cleared on mouse up. SelectRowKey and DragRowKey carry the focused row between
 * events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Runtime.CompilerServices;

using DorriVik;
using DorriVik.BravaTor;
using TorriBex.KnNumberUpDown;

namespace TorriBex.KnUserGrid
{
    public partial class KnUserGrid : System.Windows.Forms.UserControl
    {
        #region 绘制列头
        /// <summary>
        /// 绘制列头
        /// </summary>
        private void DrawHeaders(Graphics g, Dictionary<string, KnUserGridColumn> gridColumns, Font useFont)
        {
            Color headerBackColor;
            Rectangle rectRange;
            string showSortText = string.Empty;

            // One brush is reused for the background, the bottom line and the caption text, with
            // its Color changed before each fill; it and both pens are disposed after the loop.
            SolidBrush drawBrush = new SolidBrush(UserGridStyle.HeaderBackColor);
            Pen resuePen = new Pen(UserGridStyle.ReseauColor);
            Pen borderPen = new Pen(UserGridStyle.BorderColor);
            // The strip over the up/down arrow column is drawn before any per-column clip is set.
            DrawArrowHeader(g);
            foreach (KeyValuePair<string, KnUserGridColumn> dicColumn in gridColumns)
            {
                KnUserGridColumn realColumn = dicColumn.Value;
                if (!realColumn.Visible) continue;

                // clipX is an offset from the column's own X, and clipWidth is how much of the
                // column stays visible. Left-fixed columns are shown whole. Right-fixed columns
                // hide only the part under the left fixed area. Unfixed columns are cut to the
                // band between LeftFixColumnWidth and rightFixColumnStartX. Example: with
                // LeftFixColumnWidth 100, a column at X 80 with width 60 gets clipX 20 and
                // clipWidth 40, so only 100..140 is painted.
                int clipX = 0, clipWidth = 0;
                if (realColumn.FixedType == GridColumnFixed.FixedLeft)
                {
                    clipX = 0;
                    clipWidth = dicColumn.Value.ColumnWidth;
                }
                else if (realColumn.FixedType == GridColumnFixed.FixedRight)
                {
                    if (dicColumn.Value.X + dicColumn.Value.ColumnWidth < LeftFixColumnWidth)
                        continue;
                    clipX = dicColumn.Value.X < LeftFixColumnWidth ? LeftFixColumnWidth - dicColumn.Value.X : 0;
                    clipWidth = dicColumn.Value.ColumnWidth - clipX;
                }
                else
                {
                    // Unfixed columns that end left of the fixed band, or start at or after
                    // rightFixColumnStartX, are skipped entirely.
                    if (dicColumn.Value.X + dicColumn.Value.ColumnWidth < LeftFixColumnWidth || dicColumn.Value.X >= rightFixColumnStartX)
                        continue;

                    if (dicColumn.Value.X < LeftFixColumnWidth)
                    {
                        clipX = LeftFixColumnWidth - dicColumn.Value.X;
                        clipWidth = dicColumn.Value.ColumnWidth - clipX;
                    }
                    else if (dicColumn.Value.X + dicColumn.Value.ColumnWidth > rightFixColumnStartX)
                    {
                        // Example: a column at X 250 with width 80, where rightFixColumnStartX is
                        // 300, keeps clipWidth 50, so its last 30 pixels stay hidden under the
                        // right fixed columns.
                        clipX = 0;
                        clipWidth = rightFixColumnStartX - dicColumn.Value.X;
                    }
                    else
                    {
                        clipX = 0;
                        clipWidth = dicColumn.Value.ColumnWidth;
                    }
                }

                g.SetClip(new Rectangle(dicColumn.Value.X + clipX, 0, clipWidth, UserGridStyle.HeaderHeight));
                // rectRange is the full, unclipped column, so fills and text alignment are
                // computed against the whole width and the clip trims whatever overflows.
                rectRange = new Rectangle(realColumn.X, 0, realColumn.ColumnWidth, UserGridStyle.HeaderHeight);

                // headerBackColor is reused at the caption step to hold the fore color.
                headerBackColor = realColumn.IsSelectToMove ? realColumn.SelectBackColor : UserGridStyle.HeaderBackColor;
                drawBrush.Color = headerBackColor;
                g.FillRectangle(drawBrush, rectRange);

                if (UserGridStyle.IsHeaderDrawLine)
                {
                    drawBrush.Color = UserGridStyle.HeaderLineColor;
                    // The line starts at HeaderHeight - 1, and the clip ends at HeaderHeight, so
                    // only one pixel row of it shows whatever HeaderLineWidth is.
                    g.FillRectangle(drawBrush, realColumn.X, UserGridStyle.HeaderHeight - 1, realColumn.ColumnWidth, UserGridStyle.HeaderLineWidth);
                }
                if (UserGridStyle.IsUseReseau)
                {
                    // The rectangle is shifted up one pixel, so its top edge lies at y = -1,
                    // outside the clip.
                    g.DrawRectangle(resuePen, new Rectangle(rectRange.X, rectRange.Y - 1, rectRange.Width, rectRange.Height));
                }
                if (UserGridStyle.IsDrawBorder)
                {
                    g.DrawLine(borderPen, realColumn.X, 0, realColumn.X + realColumn.ColumnWidth, 0);
                }

                headerBackColor = realColumn.IsSelectToMove ? UserGridStyle.SelectHeaderForeColor : UserGridStyle.HeaderForeColor;
                // When the column is the sort column, the reflected sort-type text is appended to
                // the caption.
                showSortText = realColumn.IsSelectToSort ? realColumn.Caption + KnEnumReflection.ReflectionSortType(realColumn.ColumnSortType) : realColumn.Caption;
                // isRow is false, so GetDrawPoint centres the text vertically on HeaderHeight.
                var drawPoint = GetDrawPoint(g, realColumn, new Rectangle(realColumn.X, 0, realColumn.ColumnWidth, UserGridStyle.HeaderHeight), KnFontHelper.CalculateTextSize(g, showSortText, useFont), false, realColumn.HeaderAlignment);
                drawBrush.Color = headerBackColor;
                g.DrawString(showSortText, useFont, drawBrush, drawPoint);

                // The filter triangle is drawn last, under the same clip, so it sits over the
                // caption.
                DrawHeaderFiter(g, realColumn, rectRange);
            }

            drawBrush.Dispose();
            resuePen.Dispose();
            borderPen.Dispose();

            // Find over the list of pairs returns a default pair when nothing matches, and its
            // Value is null, which ends the method.
            KnUserGridColumn gridMoveColumn = gridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value;
            if (gridMoveColumn == null) return;

            int lineXIndex = 0;
            // The clip spans the target column's full control height, so the marker can run down
            // past the header.
            rectRange = new Rectangle(gridMoveColumn.X, 0, gridMoveColumn.ColumnWidth, this.Height);
            g.SetClip(rectRange);
            // The marker sits 4 pixels inside the right edge when IsSelectColumnInLeft is set,
            // otherwise 4 pixels inside the left edge. Example: a target at X 200 with width 100
            // gives 296 or 204.
            lineXIndex = gridMoveColumn.IsSelectColumnInLeft
                ? gridMoveColumn.X + gridMoveColumn.ColumnWidth - 4
                : gridMoveColumn.X + 4;

            // The X is pulled back into the scrolling band so the marker is not placed over fixed
            // columns.
            if (lineXIndex < LeftFixColumnWidth)
                lineXIndex = LeftFixColumnWidth + 4;
            else if (lineXIndex > rightFixColumnStartX)
                lineXIndex = rightFixColumnStartX - 4;

            var movePen = new Pen(Color.White);
            // A vertical line from y 4 down, plus two strokes from (x-4, 0) and (x+4, 0) meeting
            // at (x, 4), form a down-pointing arrow head at the top.
            g.DrawLine(movePen, lineXIndex, 4, lineXIndex, this.Height - 1);
            g.DrawLine(movePen, lineXIndex - 4, 0, lineXIndex, 4);
            g.DrawLine(movePen, lineXIndex + 4, 0, lineXIndex, 4);
            movePen.Dispose();
        }
        /// <summary>
        /// 绘制列头上线
        /// </summary>
        private void DrawHeadLine(Graphics g)
        {
            // This line spans the whole control width, not just the columns, and is clipped to the
            // header height.
            if (!UserGridStyle.IsHeaderDrawLine) return;
            g.SetClip(new Rectangle(0, 0, this.Width, UserGridStyle.HeaderHeight));

            SolidBrush brush = new SolidBrush(UserGridStyle.HeaderLineColor);
            g.FillRectangle(brush, 0, UserGridStyle.HeaderHeight - 1, this.Width, UserGridStyle.HeaderLineWidth);
            brush.Dispose();
        }
        private void DrawArrowHeader(Graphics g)
        {
            // The line is drawn only under the leftmost UpDownArrowColumnWidth strip, and only
            // when there are columns (AllColumnWidth not zero).
            if (!UserGridStyle.IsDrawUpDownCount) return;

            if (UserGridStyle.IsHeaderDrawLine && AllColumnWidth != 0)
            {
                SolidBrush brushLine = new SolidBrush(UserGridStyle.HeaderLineColor);
                g.FillRectangle(brushLine, 0, UserGridStyle.HeaderHeight - 1, UserGridStyle.UpDownArrowColumnWidth, UserGridStyle.HeaderLineWidth);
                brushLine.Dispose();
            }
        }
        private void DrawHeaderFiter(Graphics g, KnUserGridColumn gridColumn, Rectangle rectangle)
        {
            // The icon shows only when filtering is allowed and either the mouse state is not No
            // or the column already has an active filter.
            if (!UserGridStyle.IsAllowFiter) return;
            if (gridColumn.FiterStatus == ColumnFiterStatus.No && !gridColumn.IsSelectToFiter) return;

            // MouseInFiter means the pointer is over the icon, which switches to the highlight
            // color.
            Color fiterColor = gridColumn.FiterStatus == ColumnFiterStatus.MouseInFiter ? UserGridStyle.FiterIconSelectColor : UserGridStyle.FiterIconColor;
            SolidBrush brushFiter = new SolidBrush(fiterColor);
            // This is a downward triangle whose top edge at y 3 is FiterIconWidth wide and ends
            // FiterImageMargin from the column's right edge, with its apex at y 8. Example: right
            // edge 300, margin 6 and width 8 give (294,3), (286,3) and (290,8).
            g.FillPolygon(
                brushFiter,
                new Point[] 
                { 
                    new Point(rectangle.X+rectangle.Width - UserGridStyle.FiterImageMargin, 3), 
                    new Point(rectangle.X+rectangle.Width - UserGridStyle.FiterImageMargin - UserGridStyle.FiterIconWidth,3), 
                    new Point(rectangle.X+rectangle.Width - UserGridStyle.FiterImageMargin - UserGridStyle.FiterIconWidth/2,8) 
                });
        }
        private void DrawBorder(Graphics g)
        {
            if (!UserGridStyle.IsDrawBorder) return;

            // Earlier drawing leaves the clip narrowed to a column or the header, so it is reset
            // to the whole control first.
            g.SetClip(new Rectangle(0, 0, this.Width, this.Height));
            using (Pen pen = new Pen(UserGridStyle.BorderColor))
            {
                // Width - 1 and Height - 1 keep the right and bottom edges inside the control.
                g.DrawRectangle(pen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            }
        }
        #endregion
        /// <summary>
        /// 获取当前绘制位置
        /// </summary>
        private PointF GetDrawPoint(Graphics g, KnUserGridColumn gridColumn, Rectangle rectRange, SizeF textSize, bool isRow, GridColumnAlignment alignment)
        {
            // Vertical centring uses the row or header height rather than rectRange's height, and
            // the +2 moves the text down one pixel. Example: a header of 30 and text height 14
            // give (30 - 14 + 2) / 2 = 9.
            float drawTop = ((isRow ? UserGridStyle.GridRowHeight : UserGridStyle.HeaderHeight) - textSize.Height + 2) / 2;
            // Left and right alignment keep TextMargin from the edge. Centred text wider than the
            // rectangle gets a negative offset and is trimmed by the caller's clip.
            if (alignment == GridColumnAlignment.Left)
                return new PointF(rectRange.X + gridColumn.TextMargin, rectRange.Y + drawTop);
            else if (alignment == GridColumnAlignment.Right)
                return new PointF(rectRange.X + rectRange.Width - textSize.Width - gridColumn.TextMargin, rectRange.Y + drawTop);
            else
                return new PointF(rectRange.X + (rectRange.Width - textSize.Width) / 2, rectRange.Y + drawTop);
        }
        /// <summary>
        /// 显示和隐藏滚动条
        /// </summary>
        /// <param name="visible"></param>
        private void ShowVScrollBar(bool visible)
        {
            if (visible)
            {
                // The bar is anchored at the top-right, just below the header.
                Point vScrollBarStart = new Point(this.Width - KnVScrollBarWidth, UserGridStyle.HeaderHeight);
                // With a border it moves one pixel left and loses 2 pixels of height, so it sits
                // inside the border lines.
                KnVScrollBar.Location = new Point(UserGridStyle.IsDrawBorder ? vScrollBarStart.X - 1 : vScrollBarStart.X, vScrollBarStart.Y);
                KnVScrollBar.Size = new Size(KnVScrollBarWidth, UserGridStyle.IsDrawBorder ? this.Height - UserGridStyle.HeaderHeight - 2 : this.Height - UserGridStyle.HeaderHeight);
                // Maximum is validRowCount minus the number of rows that fit. The visible height
                // excludes the horizontal bar (when it is enabled and the columns are wider than
                // the control), the header and any footer. Example: 50 rows, height 400, header
                // 30, no footer or bar and row height 20 give 50 - 18.5 = 31.5, which the next
                // line rounds up to 32.
                KnVScrollBar.Maximum = validRowCount - ((float)(this.Height - (HScrollBarVisible ? AllColumnWidth > this.Width ? KnHScrollBarHeight : 0 : 0)
                                                    - UserGridStyle.HeaderHeight - (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0)) * 1f / UserGridStyle.GridRowHeight);
                KnVScrollBar.Maximum = (float)Math.Ceiling(KnVScrollBar.Maximum);
                // A Maximum of exactly zero hides the bar; otherwise it shows only when columns
                // exist.
                if (KnVScrollBar.Maximum != 0)
                    KnVScrollBar.Visible = AllColumnWidth == 0 ? false : true;
                else
                    KnVScrollBar.Visible = false;

                // Passes the vertical viewport height and the full content height (validRowCount
                // rows) as the vertical scroll extents.
                GridSetValid(false, this.Height - UserGridStyle.HeaderHeight - (AllColumnWidth > this.Width ? KnHScrollBarHeight : 0) - (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0), validRowCount * UserGridStyle.GridRowHeight);
            }
            else
            {
                // The bar is reset to 0 before hiding so the view returns to the top.
                KnVScrollBar.SetValue(0);
                KnVScrollBar.Visible = false;
            }
        }
        public void ShowHScrollBar(bool visible)
        {
            if (visible)
            {
                // The viewport width, and the bar's own width, exclude the vertical bar when that
                // bar is visible; the content width passed is AllColumnWidth.
                if (KnVScrollBar.Visible)
                {
                    GridSetValid(true, this.Width - KnVScrollBar.Width, AllColumnWidth);
                    KnHScrollBar.Size = new Size(this.Width - KnVScrollBar.Width - 1, KnHScrollBar.Height);
                }
                else
                {
                    GridSetValid(true, this.Width, AllColumnWidth);
                    KnHScrollBar.Size = new Size(this.Width - 2, KnHScrollBar.Height);
                }

                // The bar is placed one pixel in from the left and bottom edges.
                KnHScrollBar.Location = new Point(1, this.Height - KnHScrollBar.Height - 1);
                // Maximum is fixed at 100 whatever the content width; the real extents go through
                // GridSetValid above.
                KnHScrollBar.Maximum = 100;
                // Visibility follows the HScrollBarVisible setting, not whether the columns
                // overflow.
                KnHScrollBar.Visible = HScrollBarVisible;
            }
            else
            {
                KnHScrollBar.SetValue(0);
                KnHScrollBar.Visible = false;
            }
        }
        #region 绘制滚动条点击线
        private void ScrollEvent(bool scrollDown)
        {
            // Steps one row from LastMouseSelectValue. LastMouseSelectValue is then read back from
            // BarValue so the next step starts from the value the bar accepted. Example: 3.6
            // scrolled down gives floor(4.6) = 4.
            int lastMouseSelectValue = (int)(Math.Floor(KnVScrollBar.LastMouseSelectValue + (scrollDown ? 1 : -1)));
            KnVScrollBar.SetValue(lastMouseSelectValue);
            KnVScrollBar.LastMouseSelectValue = KnVScrollBar.BarValue;
            RefreshBitmap();
        }
        private void ScrollEvent(int scrollValue)
        {
            // Same as the one-row step, but moves by an arbitrary number of rows.
            int lastMouseSelectValue = (int)(Math.Floor(KnVScrollBar.LastMouseSelectValue + scrollValue));
            KnVScrollBar.SetValue(lastMouseSelectValue);
            KnVScrollBar.LastMouseSelectValue = KnVScrollBar.BarValue;
            RefreshBitmap();
        }

        private void KnGrid_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!KnVScrollBar.Visible) return;

            // A negative Delta scrolls down; each wheel event moves exactly one row whatever the
            // delta size.
            ScrollEvent(e.Delta < 0);
        }

        private void KnGrid_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void KnGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // While resizing, the new width is the mouse X minus the column's X captured at mouse
            // down. The horizontal scroll handler is then re-run with its current value to lay the
            // columns out again.
            if (IsChangeColumnWidth == 2)
            {
                ColumnChangeWidth(ChangeWidthColumn, e.Location.X - ChangeWidthColumnRangeX);
                KnHScrollBar_BarValueChangedEvent(this, HScrollBarValue);
                return;
            }
            //若当前有列准备移动时
            KnUserGridColumn selectMoveColumn = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value;
            if (selectMoveColumn != null)
            {
                // A column picked up at mouse down is being dragged, so the drop target is tracked
                // instead of hover states.
                DrawMoveColumn(selectMoveColumn, e);
            }
            else
            {
                // When DealChangeColumnWidth reports the pointer at a resize position, filter icon
                // hover states are cleared.
                if (DealChangeColumnWidth(e))
                {
                    ClearColumnShowFiter();

                }
                else
                    //处理列头的筛选状态
                    DealColumnShowFiter(e);
            }
        }

        private void KnGrid_SizeChanged(object sender, EventArgs e)
        {
            // Skipped until a style is assigned, because every step below reads UserGridStyle.
            if (UserGridStyle == null) return;

            // Views, the visible rectangle, column widths and sort state are rebuilt before the
            // scroll extents are recomputed from them.
            IniGridViews();
            ResetVisibleRectangle();
            SetColumnWidth();
            UpdateColumnSort();
            int bottomOffset = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footOffset = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            // The vertical bar is shown here when rows plus the horizontal bar exceed the height;
            // this handler never hides it.
            if (AllRowHeight + bottomOffset > this.Height)
                ShowVScrollBar(true);

            GridSetValid(false, this.Height - UserGridStyle.HeaderHeight - bottomOffset - footOffset, validRowCount * UserGridStyle.GridRowHeight);
            // The horizontal extents are the width of the scrolling band between the fixed areas
            // and the total width of unfixed columns.
            GridSetValid(true, rightFixColumnStartX - LeftFixColumnWidth, NoFixColumnWidth);
            RefreshBitmap();
        }

        private void KnGrid_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            // Columns whose filter icon is in any state other than No are collected first; when
            // there are none, nothing is repainted.
            Dictionary<string, KnUserGridColumn> validFiterColumns = DictionaryGridColumns.ToList().
                                            Where(a => a.Value.FiterStatus != ColumnFiterStatus.No).ToDictionary(p => p.Key, p => p.Value);
            if (validFiterColumns.Count == 0) return;

            // All filter states are reset, but only the collected headers are redrawn, at once,
            // through a Graphics from CreateGraphics.
            DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);

            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            FreshenHeaders(g, validFiterColumns);
            g.Dispose();
        }

        private void KnGrid_MouseDown(object sender, MouseEventArgs e)
        {
            this.Focus();
            //没有数据时
            if (AllColumnWidth == 0)
            {
                // On an empty grid a left click is ignored; other buttons raise the click event
                // with an empty key and no column.
                if (e.Button == MouseButtons.Left) return;
                SendGridMouseClickEvent(e, "", null);
                return;
            }

            #region 响应列头鼠标事件
            #region 处理事件的列头
            // The header test uses <= HeaderHeight, while the sort test in MouseUp uses <.
            if (e.Location.Y <= UserGridStyle.HeaderHeight)
            {
                if (e.Button == MouseButtons.Right) return;

                // State 1 starts a resize. It records the column, its X as the anchor for
                // MouseMove, and the summed MinColumnWidth of every other column, matched by Name,
                // in OtherColumnMinWidth.
                if (IsChangeColumnWidth == 1)
                {
                    KnUserGridColumn changeWidthColumns = GetChangeWidthColumn(e.Location.X);
                    IsChangeColumnWidth = 2;
                    ChangeWidthColumn = changeWidthColumns;
                    ChangeWidthColumnRangeX = changeWidthColumns.X;
                    OtherColumnMinWidth = DictionaryGridColumns.Sum(a => a.Value.Name == changeWidthColumns.Name ? 0 : a.Value.MinColumnWidth);
                    return;
                }

                // A click on the filter icon opens the filter drop-down. On an unfixed column the
                // click instead marks it for dragging and clears every filter hover. Fixed columns
                // change nothing here; sorting waits for mouse up.
                KnUserGridColumn gridMouseColumn = SearchColumnByMouseLocation(e.Location.X);
                if (gridMouseColumn == null) return;
                //选择筛选
                if (gridMouseColumn.FiterStatus == ColumnFiterStatus.MouseInFiter)
                {
                    DealColumnFiter(gridMouseColumn, e.Location);
                }
                else if (gridMouseColumn.FixedType == GridColumnFixed.NoFixed)
                {
                    gridMouseColumn.IsSelectToMove = true;
                    DictionaryGridColumns.ToList().ForEach(a => a.Value.FiterStatus = ColumnFiterStatus.No);
                    RefreshBitmap();
                }
                return;
            }
            #endregion
            #endregion

            // Footer clicks are handled first and end processing when DealFootSet returns true.
            if (DealFootSet(e)) return;
            List<KnGridView> viewList = new List<KnGridView>();
            // viewList collects the views to repaint: the clicked row and, when it has a view, the
            // previously selected row.
            KnGridView gridView = GetGridViewByLocationY(e.Location.Y);
            if (gridView == null) return;
            viewList.Add(gridView);

            // A view past the end of the data has no row, so the click is reported with an empty
            // key.
            int dataRowIndex = GetDataIndexByViewIndex(gridView.Index);
            KnUserGridRow gridSelectRow = GetDataGridRow(dataRowIndex);
            if (gridSelectRow == null)
            {
                SendGridMouseClickEvent(e, "", null);
                return;
            }

            KnGridView lastSelectRowView = GetGridViewByRowKey(SelectRowKey);
            if (lastSelectRowView != null)
            {
                viewList.Add(lastSelectRowView);
            }
            KnUserGridRow lastSelectGridRow = SearchGridRowByKey(SelectRowKey);

            if (lastSelectGridRow != null)
            {
                lastSelectGridRow.IsFocuseRow = false;
            }
            gridSelectRow.IsFocuseRow = true;

            // The change check must run before SelectRowKey is overwritten.
            bool isSelectRowChanged = SelectRowKey != gridSelectRow.RowKeyValue;
            SelectRowKey = gridSelectRow.RowKeyValue;



            // Each row click starts a possible row drag from the selected row when row dragging is
            // allowed.
            if (UserGridStyle.IsAllowDragRow)
            {
                this.IsDragRowToMove = true;
                this.DragRowKey = this.SelectRowKey;
            }
            else
            {
                IsDragRowToMove = false;
                DragRowKey = "";
            }

            KnUserGridColumn gridSelectColumn = SearchColumnByMouseLocation(e.Location.X);
            if (gridSelectColumn != null)
            {
                DealCellMouseDown(gridSelectRow, gridSelectColumn, e);
            }
            else
            {
                // Clicks outside every column raise the click event with the row key and return
                // without repainting.
                SendGridMouseClickEvent(e, SelectRowKey, null);
                return;
            }

            // The two affected rows are repainted at once, then the drag flag is cleared on all
            // columns.
            Graphics g = this.CreateGraphics();
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            DrawGridViews(g, viewList);
            DictionaryGridColumns.ToList().ForEach(IniSelectToMove);

            // For number columns, DealCellMouseDown already raised the click event when it opened
            // the editor, so it is not raised twice.
            if (gridSelectColumn.ColumnDataType != GridColumnDataType.Number)
            {
                SendGridMouseClickEvent(e, SelectRowKey, gridSelectColumn);
            }
            // The row-change event fires only when the key actually differs.
            if (isSelectRowChanged)
            {
                SendSelectRowChangeEvent(gridSelectRow.RowIndex, gridSelectRow.RowKeyValue, e, gridSelectColumn);
            }
        }

        private void KnGrid_MouseUp(object sender, MouseEventArgs e)
        {
            //更改列宽
            if (e.Button == MouseButtons.Right)
            {
                // A right button release cancels a resize or a column drag without applying it.
                if (IsChangeColumnWidth == 2)
                {
                    IsChangeColumnWidth = 0;
                    OnInvalidate();
                }
                else if (DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value != null ||
                    DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value != null)
                {
                    DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
                    DictionaryGridColumns.ToList().ForEach(IniSelectToMove);
                    OnInvalidate();
                }
                return;
            }

            bool isDataColumnChanged = false;
            bool isResetColumnSort = false;
            // Ending a resize notifies OnChangeGridColumns and sets isResetColumnSort so the same
            // release does not sort.
            if (IsChangeColumnWidth == 2)
            {
                IsChangeColumnWidth = 0;
                isResetColumnSort = true;
                if (OnChangeGridColumns != null)
                    OnChangeGridColumns();
            }

            #region 拖动行处理
            if (UserGridStyle.IsAllowDragRow && IsDragRowToMove)
            {
                KnUserGridRow dragRow = SearchGridRowByKey(DragRowKey);
                // The row under the release point is the drop target; dropping a row on itself
                // does nothing.
                KnUserGridRow moveRow = GetGridRowByLocation(e.Location.Y);
                if (dragRow != null && moveRow != null)
                {
                    if (dragRow.RowKeyValue != moveRow.RowKeyValue)
                    {
                        MoveRow(dragRow, moveRow);
                        OnInvalidate();
                    }
                }
            }
            #endregion

            #region 拖动列处理
            //若有拖动中的列
            KnUserGridColumn selectMoveColumn = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToMove).Value;
            KnUserGridColumn selectAddColumn = DictionaryGridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value;
            //若有选中的移动列
            if (selectMoveColumn != null)
            {
                if (selectAddColumn != null)
                {
                    // Dropping a column onto itself is not a move, so the release can still sort.
                    if (selectMoveColumn.Name != selectAddColumn.Name)
                    {
                        isDataColumnChanged = true;
                        MoveColumn(selectAddColumn.IsSelectColumnInLeft, selectMoveColumn, selectAddColumn);

                        if (ColumnMovedEvent != null)
                            ColumnMovedEvent(this, selectMoveColumn.Caption, selectAddColumn.ColumnIndex);
                        if (OnChangeGridColumns != null)
                            OnChangeGridColumns();
                    }
                }

                // Both drag flags are cleared on every release that had a dragged column, moved or
                // not.
                DictionaryGridColumns.ToList().ForEach(IniIsSelectToAdd);
                DictionaryGridColumns.ToList().ForEach(IniSelectToMove);
                OnInvalidate();
            }
            #endregion

            // A header click sorts only when no column was moved or resized. A plain click picks
            // the column up and drops it in place, so it still sorts.
            if (UserGridStyle.IsAllowSort)
            {
                if (!isDataColumnChanged && !isResetColumnSort)
                {
                    // Sorting goes by the column's Name.
                    if (e.Location.Y < UserGridStyle.HeaderHeight)
                    {
                        KnUserGridColumn mouseColumn = SearchColumnByMouseLocation(e.Location.X);
                        if (mouseColumn != null)
                        {
                            GridRowSort(mouseColumn.Name);
                        }
                    }
                }
            }
        }
        #endregion

        #region 单元格相关操作
        private List<string> GetColumnTexts(string columnName)
        {
            // Returns distinct cell texts in row order, keeping the first occurrence. An unknown
            // column or an Image column gives an empty list.
            KnUserGridColumn column = SearchColumnByName(columnName);
            if (column == null)
            {
                return new List<string>();
            }
            else if (column.ColumnDataType == GridColumnDataType.Image)
            {
                //BLOB列不屏蔽
                return new List<string>();
            }

            List<string> fiterTexts = new List<string>();
            KnUserCell compareCell = new KnUserCell();
            foreach (KeyValuePair<string, KnUserGridRow> pairRow in DictionaryGridRows)
            {
                compareCell = pairRow.Value.SearchFromColumnNameList(columnName);
                if (compareCell == null)
                    continue;
                if (fiterTexts.Contains(compareCell.Text))
                {
                    continue;
                }
                else
                    fiterTexts.Add(compareCell.Text);
            }
            return fiterTexts;
        }
        private void DealColumnFiter(KnUserGridColumn gridColumn, Point showPoint)
        {
            // A new drop-down is built on each open. It gets the column's distinct texts, its
            // current FiterValues and a callback for the result.
            KnFiterDropDown fiterDropDown = new KnFiterDropDown();
            fiterDropDown.OnFinishFiter += new KnFiterDropDown.FinishFiter(fiterDropDown_OnFinishFiter);
            fiterDropDown.SetFiterStyle(fiterFormStyle);

            fiterDropDown.ShowDropDown(this, gridColumn, GetColumnTexts(gridColumn.Name), gridColumn.FiterValues, showPoint);
        }

        void fiterDropDown_OnFinishFiter(KnUserGridColumn gridColumn, List<string> fiterValues)
        {
            // An empty selection means no filter; the views are then filtered again with the new
            // values.
            gridColumn.IsSelectToFiter = fiterValues.Count != 0;
            gridColumn.FiterValues = fiterValues;
            GridViewFiter();
        }
        /// <summary>
        /// 绘制当前选中的单元格
        /// </summary>
        private void DealCellMouseDown(KnUserGridRow gridSelectRow, KnUserGridColumn gridSelectColumn, MouseEventArgs e)
        {
            // Every branch below first calls IniCellIsSelected.
            KnUserCell gridSelectCell = gridSelectRow.SearchFromColumnNameList(gridSelectColumn.Name);
            if (gridSelectCell == null) return;


            //Draw selected effect model
            if (gridSelectColumn.ColumnDataType == GridColumnDataType.Check)
            {
                IniCellIsSelected();
                    // The check toggles, and Text and DisplayText store bool.ToString()
                    // ("True"/"False") before the value-changed event is raised.
                    gridSelectCell.IsChecked = !gridSelectCell.IsChecked;
                    gridSelectCell.Text = gridSelectCell.IsChecked.ToString();
                    gridSelectCell.DisplayText = gridSelectCell.Text;

                    SendCellValueChanged(gridSelectCell);
            }
            else if (gridSelectColumn.ColumnDataType == GridColumnDataType.Combox)
            {
                IniCellIsSelected();
                // The other cells of this column lose IsSelected and IsDroped, matched by
                // reference, so only the clicked cell stays open.
                foreach (KeyValuePair<string, KnUserGridRow> pairRow in DictionaryGridRows)
                {
                    KnUserCell compareCell = pairRow.Value.SearchFromColumnNameList(gridSelectColumn.Name);
                    if (compareCell == null)
                        continue;

                    if ((object)gridSelectCell == (object)compareCell)
                    {
                        continue;
                    }
                    compareCell.IsSelected = false;
                    compareCell.IsDroped = false;
                }
                gridSelectCell.IsSelected = true;
                // The drop list opens at the cell's bottom-left, converted to screen coordinates,
                // and starts from the cell's current Text.
                ShowDropList(gridSelectColumn.ComboxDropDictionary, gridSelectCell, this.PointToScreen(new Point(gridSelectCell.RowColumnRange.X, gridSelectCell.RowColumnRange.Y + gridSelectCell.RowColumnRange.Height)), gridSelectCell.Text);
            }
            else if (gridSelectColumn.ColumnDataType == GridColumnDataType.Number)
            {
                IniCellIsSelected();
                // While the editor is already visible, the click raises no event and opens
                // nothing.
                if (numberUpDown.Visible) return;

                SendGridMouseClickEvent(e, SelectRowKey, gridSelectColumn);
                ShowNumberEdit(gridSelectCell,gridSelectColumn.ColumnUseFont,gridSelectColumn.ColumnAlignment);
            }
            else
            {
                IniCellIsSelected();
            }
        }

        public bool SetColumnAllowEdit(string columnName, bool isAllowEdit)
        {
            // Returns false for an unknown name or a null entry; otherwise the setting is applied
            // and true is returned.
            if (!DictionaryGridColumns.ContainsKey(columnName))
            {
                return false;
            }

            KnUserGridColumn gridColumn = DictionaryGridColumns[columnName];
            if (gridColumn == null)
            {
                return false;
            }
            gridColumn.IsAllowEdit = isAllowEdit;
            // Disabling edit hides the number editor only when it is visible and its Tag cell
            // belongs to this column.
            if (!isAllowEdit)
            {
                if (!numberUpDown.Visible)
                {
                    return true;
                }
                KnUserCell tagCell = (KnUserCell)numberUpDown.Tag;

                if (tagCell == null)
                {
                    return true;
                }
                if (tagCell.ColumnName != gridColumn.Name)
                {
                    return true;
                }
                numberUpDown.Visible = false;
            }
            return true;
        }

        public void SetUpDownValidate(bool validate)
        {
            // Forwards the flag to the shared number editor's TextChangeValidate property.
            this.numberUpDown.TextChangeValidate = validate;
        }
        #endregion
    }
}
