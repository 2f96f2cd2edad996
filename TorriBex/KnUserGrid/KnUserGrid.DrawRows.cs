/*
 * Paints the grid body of the control: row backgrounds, cell contents by column data type, an
 * up/down arrow gutter, a focus-row frame, footers and the header background. DrawRows is the
 * batch entry point. It shows scroll bars when content overflows, then paints background, cell
 * values and arrow for each changed row before optionally painting the header. Cells take one of
 * two routes: DrawGridViewValues and DrawGridViewValueCell build each cell's RowColumnRange from a
 * KnGridView's ViewRange, while DrawValues and DrawValueCell draw from the range already stored on
 * the cell. Every painting step sets the Graphics clip itself and no method here resets it, so a
 * call that sets none draws under the clip left by the previous one. DrawFooter records
 * FooterCacheValue, which DrawFooters compares on later partial redraws to skip unchanged footers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using TorriBex.KNScrollBar;

namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 用户表格控件
    /// </summary>
    public partial class KnUserGrid : UserControl
    {
        /// <summary>
        /// 绘制视图下单元格文本值
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridView">视图信息</param>
        /// <param name="gridRow">行</param>
        /// <param name="gridColumns">列</param>
        private void DrawGridViewValues(Graphics g, KnGridView gridView, KnUserGridRow gridRow, Dictionary<string, KnUserGridColumn> gridColumns)
        {
            //绘制行列值
            foreach (KeyValuePair<string, KnUserGridColumn> keyValuePair in gridColumns)
            {
                // The cell is found by the column's Name, so a row holding no cell for a column
                // simply leaves that column unpainted for this row.
                KnUserCell cell = gridRow.SearchFromColumnNameList(keyValuePair.Value.Name);
                if (cell == null) continue;                                                                              //检测空
                // Passing false for isUpdateData makes the background fill cover the whole
                // RowColumnRange instead of the 1-pixel inset rectangle.
                DrawGridViewValueCell(g, gridView, gridRow, cell, keyValuePair.Value, false);       //绘制列
                // CountFooter runs for every cell that was found, even when the draw call above
                // returned early without painting anything.
                CountFooter(keyValuePair.Value.Name);                                                               //总计表尾
            }
            // The focus frame is drawn only after all cells, so it is painted over them; rows
            // whose RowKeyValue is not SelectRowKey stop here.
            if (gridRow.RowKeyValue != SelectRowKey) return;                                          //如果当前行是选中行
            DrawFouseRowRectangle(g, gridView, gridRow);                                                  //画焦点行框
        }                   
        /// <summary>
        /// 绘制视图下单元格文本值
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridView">视图信息</param>
        /// <param name="gridRow">行</param>
        /// <param name="rowColumn">单个列</param>
        /// <param name="gridColumn">列</param>
        /// <param name="isUpdateData">是否更新数据，如果更新数据将修改绘图区</param>
        private void DrawGridViewValueCell(Graphics g, KnGridView gridView, KnUserGridRow gridRow, KnUserCell rowColumn, KnUserGridColumn gridColumn, bool isUpdateData)
        {
            // Any failed guard leaves the cell unpainted and its RowColumnRange unchanged, because
            // the range is only assigned after all of these checks pass.
            if (!this.IsHandleCreated) return;                                                                          //当本句柄未创建时不执行代码
            if (rowColumn == null || gridColumn == null) return;                                          //检测空
            if (gridRow == null) return;                                                                                    //检测空
            if (!gridRow.Visible) return;                                                                                    //不可见不绘制
            if (!gridColumn.Visible) return;                                                                                //不可见不绘制
            // While firstPaint is still false, no cell is drawn through this method.
            if (!firstPaint) return;                                                                                           //如果已经执行了第一次绘制，则绘制行列值

            // The cell rectangle takes its horizontal extent from the column and its vertical band
            // from the view. For example, column X 120 and width 80 with view Y 60 and height 24
            // give (120, 60, 80, 24). Text, combo, checkbox and image drawing below all use this
            // rectangle.
            rowColumn.RowColumnRange = new Rectangle(gridColumn.X, gridView.ViewRange.Y, gridColumn.ColumnWidth, gridView.ViewRange.Height);
            // fixXadd is the number of pixels cut from the left of the column, fixColumnWidth is
            // the width that stays visible, and fixYadd is the number of pixels cut from the top
            // by the header.
            int fixXadd = 0, fixYadd = 0, fixColumnWidth = 0;

            //得到参数
            if (gridColumn.FixedType == GridColumnFixed.FixedLeft)
            {
                // Left-fixed columns are never trimmed horizontally and are clipped at their full
                // width.
                fixXadd = 0;
                fixColumnWidth = gridColumn.ColumnWidth;
            }
            else if (gridColumn.FixedType == GridColumnFixed.FixedRight)
            {
                // A right-fixed column that lies entirely to the left of the left-fixed area is
                // hidden behind the fixed columns, so nothing is drawn for it.
                if (gridColumn.X + gridColumn.ColumnWidth < LeftFixColumnWidth) return;
                // When a right-fixed column is partly under the left-fixed area, the clip starts at
                // the fixed edge. For example, with LeftFixColumnWidth 100, X 80 and width 50,
                // fixXadd is 20 and the visible width is 30.
                fixXadd = gridColumn.X < LeftFixColumnWidth ? LeftFixColumnWidth - gridColumn.X : 0;
                fixColumnWidth = gridColumn.ColumnWidth - fixXadd;
            }
            else
            {
                // A non-fixed column is bounded on both sides. It
                // must lie between the left-fixed area and rightFixColumnStartX, otherwise it is
                // skipped.
                if (gridColumn.X + gridColumn.ColumnWidth < LeftFixColumnWidth || gridColumn.X >= rightFixColumnStartX) return;
                // A column that starts under the left-fixed area is cut at its edge. With
                // LeftFixColumnWidth 100, X 90 and width 60, fixXadd is 10 and 50 pixels stay
                // visible.
                if (gridColumn.X < LeftFixColumnWidth)
                {
                    fixXadd = LeftFixColumnWidth - gridColumn.X;
                    fixColumnWidth = gridColumn.ColumnWidth - fixXadd;
                }
                else
                    if (gridColumn.X + gridColumn.ColumnWidth > rightFixColumnStartX)
                {
                    // A column that runs into the right-fixed area is cut at rightFixColumnStartX.
                    // With a start of 500, X 450 and width 80, the visible width is 50.
                    fixXadd = 0;
                    fixColumnWidth = rightFixColumnStartX - gridColumn.X;
                }
                else
                {
                    // The column lies wholly between the two fixed areas and is clipped at its
                    // full width.
                    fixXadd = 0;
                    fixColumnWidth = gridColumn.ColumnWidth;
                }
            }
            // This height also feeds the clip test below. When footers are drawn and the view's
            // top is below Height - FooterHeight - GridRowHeight - hScrollBarHeight, the clip is
            // shortened so it ends at the footer's top. For example, Height 400, FooterHeight 30,
            // row height 24, bar 17 and Y 340 pass the test (340 > 329) and give a clip height of
            // 13.
            int hScrollBarHeight = KnHScrollBar.Visible ? KnHScrollBar.Height : 0;//获取水平滚动条高度，如果显示则为当前值，如果不显示为0防止挡住表尾

            //绘制选择框架
            if (UserGridStyle.IsDrawFooter &&
                gridView.ViewRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight - hScrollBarHeight)
                g.SetClip(new Rectangle(gridColumn.X + fixXadd, gridView.ViewRange.Y, fixColumnWidth, this.Height - UserGridStyle.FooterHeight - gridView.ViewRange.Y - hScrollBarHeight));
            else
            {
                // Outside the footer zone, a row partly under the header is clipped from the
                // header's bottom edge. With HeaderHeight 30 and Y 20, fixYadd is 10, so the clip
                // starts at 30 and is 10 pixels shorter.
                fixYadd = gridView.ViewRange.Y < UserGridStyle.HeaderHeight ? UserGridStyle.HeaderHeight - gridView.ViewRange.Y : 0;
                g.SetClip(new Rectangle(gridColumn.X + fixXadd, gridView.ViewRange.Y + fixYadd, fixColumnWidth, gridView.ViewRange.Height - fixYadd));
            }

            // Background colour is chosen in this order: a column selected to move uses its
            // SelectBackColor; otherwise the focused row in back-colour mode uses
            // FocuseRowBackColor; otherwise odd/even colours apply if enabled; otherwise
            // GridBackColor is used.
            Color backColor;
            if (gridColumn.IsSelectToMove)
                backColor = gridColumn.SelectBackColor;
            else
            {
                // On this route the focused row is matched by RowKeyValue against SelectRowKey.
                if (gridRow.RowKeyValue == SelectRowKey && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor) backColor = UserGridStyle.FocuseRowBackColor;
                else
                    if (UserGridStyle.IsUseOddEvenRowColor)
                    backColor = gridRow.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
                else
                {
                    backColor = UserGridStyle.GridBackColor;
                }
            }
            // A single brush serves first for the background and is then recoloured for the text;
            // it is disposed after the data-type branches.
            SolidBrush backBrush = new SolidBrush(backColor);

            if (UserGridStyle.IsUseReseau)
            {
                // With grid lines on, an update fill is inset by one pixel on every side. The
                // outline is then drawn one pixel above the view's top, over the column's full
                // width and the view's height.
                g.FillRectangle(backBrush, isUpdateData ? new Rectangle(gridColumn.X + 1, gridView.ViewRange.Y + 1, gridColumn.ColumnWidth - 2, gridView.ViewRange.Height - 2) : rowColumn.RowColumnRange);
                using (Pen reseauPen = new Pen(UserGridStyle.ReseauColor))
                {
                    g.DrawRectangle(reseauPen, new Rectangle(gridColumn.X, gridView.ViewRange.Y - 1, gridColumn.ColumnWidth, gridView.ViewRange.Height));
                }
            }
            else
            {
                // Without grid lines, the update fill is inset by one pixel at the left, top and
                // bottom, but still reaches the column's right edge (X + 1 with width - 1).
                g.FillRectangle(backBrush, isUpdateData ? new Rectangle(gridColumn.X + 1, gridView.ViewRange.Y + 1, gridColumn.ColumnWidth - 1, gridView.ViewRange.Height - 2) : rowColumn.RowColumnRange);
            }

            // Outside test-show mode, SendCustomColumnDrawCell receives the cell by ref together
            // with a default text colour. That colour is FocusRowForeColor for the focused row
            // when back-colour focus and IsFocusRowChangeColor are both on, and the column's
            // ForeColor otherwise. Because the cell is passed by ref, the code after the call
            // works with whatever cell reference it returns.
            if (isDrawForTestShow)
                backColor = rowColumn.TextChangeColor;
            else
                SendCustomColumnDrawCell(ref rowColumn, UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor && UserGridStyle.IsFocusRowChangeColor && gridRow.RowKeyValue == SelectRowKey ? UserGridStyle.FocusRowForeColor : gridColumn.ForeColor);

            //绘制文本
            backColor = gridColumn.IsSelectToMove ? GetReverseColor(rowColumn.TextColor) : rowColumn.TextColor;
            // The text colour is the inverse of TextColor (via GetReverseColor) for a column
            // selected to move, and TextColor otherwise.
            backBrush.Color = backColor;
            // String and Number cells share the same placement: GetDrawPoint receives the measured
            // text size and the cell's ColumnAlignment.
            if (gridColumn.ColumnDataType == GridColumnDataType.String || gridColumn.ColumnDataType == GridColumnDataType.Number)
            {
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush,
                             GetDrawPoint(g, gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Combox)
            {
                // A selected combo cell also gets a dotted frame inset by one pixel plus a
                // combo-box glyph in FuncControlColor. Its text is drawn whether or not it is
                // selected.
                if (rowColumn.IsSelected)
                {
                    Pen pen = new Pen(UserGridStyle.FuncControlColor);
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawRectangle(pen, new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1, rowColumn.RowColumnRange.Width - 2, rowColumn.RowColumnRange.Height - 2));
                    KNDrawLibrary.DrawComboBox(g, rowColumn.RowColumnRange, UserGridStyle.FuncControlColor, true);
                    pen.Dispose();
                }
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush,
                                  GetDrawPoint(g, gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Check)
            {
                // IsChecked is recomputed from Text on every paint. Only text equal to "TRUE" in
                // upper case ("true", "True" and so on) draws checked; "1" or "yes" draw
                // unchecked.
                rowColumn.IsChecked = (rowColumn.Text.ToUpper() == "TRUE");
                KNDrawLibrary.DrawCheckBox(g, rowColumn.IsChecked, rowColumn.RowColumnRange, 13, UserGridStyle.FuncControlColor, UserGridStyle.FuncControlColor);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
            {
                // NumberUpDown text is not aligned. It always sits 5 pixels from the cell's left
                // edge and TextMargin pixels below its top.
                KNDrawLibrary.DrawNumberUpDown(g, rowColumn.RowColumnRange, Color.Black, rowColumn.IsMouseSelect);
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush, rowColumn.RowColumnRange.X + 5, rowColumn.RowColumnRange.Y + gridColumn.TextMargin);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Image)
            {
                // The image is stretched to the whole cell rectangle; with no image, only the
                // background is left.
                if (rowColumn.ShowImage != null)
                {
                    g.DrawImage(rowColumn.ShowImage, rowColumn.RowColumnRange);
                }
            }
            backBrush.Dispose();

            //绘制是否远程排序框架
            if (!gridColumn.IsSelectToAdd) return;
            // For a column with IsSelectToAdd, a white vertical marker is placed 4 pixels inside
            // the column's right edge when IsSelectColumnInLeft is set, and 4 pixels inside its
            // left edge otherwise.
            float bx = 0;
            Pen adjustPen = new Pen(Color.White);
            bx = gridColumn.IsSelectColumnInLeft ? gridColumn.X + gridColumn.ColumnWidth - 4 : gridColumn.X + 4;   //获得位置
            // The marker is pushed back into the scrollable band. For example, X 80 and width 50
            // without IsSelectColumnInLeft give bx 84; with LeftFixColumnWidth 100 it moves to
            // 104.
            if (bx < LeftFixColumnWidth) bx = LeftFixColumnWidth + 4;
            else
                if (bx > rightFixColumnStartX) bx = rightFixColumnStartX - 4;
            // The marker spans the cell's full height and is still limited by the clip set
            // earlier.
            g.DrawLine(adjustPen, bx, rowColumn.RowColumnRange.Y, bx, rowColumn.RowColumnRange.Y + rowColumn.RowColumnRange.Height);
            adjustPen.Dispose();
        }
        /// <summary>
        /// 添加的行集合填充到GridRow集合中
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="ChangedRows">改变的行集合</param>
        /// <param name="isDrawHeader">是否绘制表头</param>
        private void DrawRows(Graphics g, Dictionary<string, KnUserGridRow> ChangedRows, bool isDrawHeader)
        {
            // Scroll bars are only ever shown here, never hidden. The vertical bar appears when
            // the total row height, plus the horizontal bar's height if that bar is visible,
            // exceeds Height. For example, 390 + 17 > 400 shows it.
            if (AllRowHeight + (KnHScrollBar.Visible ? KnHScrollBarHeight : 0) > Height) ShowVScrollBar(true);
            if (AllColumnWidth > Width) ShowHScrollBar(true);

            // Each changed row is painted in a fixed order: background first, then cell values,
            // then the arrow, so each later layer covers the earlier one.
            foreach (KeyValuePair<string, KnUserGridRow> keyValuePair in ChangedRows)
            {
                // Only rows whose top edge lies between 0 and Height are repainted. A row scrolled
                // partly above the top (negative Y) is skipped entirely.
                if (keyValuePair.Value.RowRange.Y > Height) continue;
                if (keyValuePair.Value.RowRange.Y < 0) continue;
                // The passed collection only selects keys and positions. Drawing always uses the
                // row stored in DictionaryGridRows under the same key, and keys missing there are
                // skipped.
                if (!DictionaryGridRows.ContainsKey(keyValuePair.Value.RowKeyValue)) continue;
                DrawRowGround(g, DictionaryGridRows[keyValuePair.Value.RowKeyValue]);
                DrawValues(g, DictionaryGridRows[keyValuePair.Value.RowKeyValue], DictionaryGridColumns);
                DrawUpDownArrow(g, DictionaryGridRows[keyValuePair.Value.RowKeyValue], false);
            }
            // The header is painted after all rows: its background clears the header band, then
            // headers, the arrow header and the header line follow.
            if (isDrawHeader)
            {
                DrawHeaderGround(g);
                DrawHeaders(g, DictionaryGridColumns, UserGridStyle.HeaderUseFont);//添加表头
                DrawArrowHeader(g);
                DrawHeadLine(g);
            }
        }
        /// <summary>
        /// 绘制行单元格文本值
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridRow">行</param>
        /// <param name="gridColumns">列</param>
        private void DrawValues(Graphics g, KnUserGridRow gridRow, Dictionary<string, KnUserGridColumn> gridColumns)
        {
            //绘制行列值
            foreach (KeyValuePair<string, KnUserGridColumn> keyValuePair in gridColumns)
            {
                // Works like DrawGridViewValues but uses each cell's stored range and draws no
                // focus frame.
                KnUserCell cell = gridRow.SearchFromColumnNameList(keyValuePair.Value.Name);
                if (cell == null) continue;                                                                              //检测空
                // Passing false for isUpdateData makes each background fill cover the whole stored
                // RowColumnRange.
                DrawValueCell(g, gridRow, cell, keyValuePair.Value, false);                                   //绘制列
                CountFooter(keyValuePair.Value.Name);                                                               //总计表尾
            }
        }
        /// <summary>
        /// 绘制行单元格文本值
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridRow">行</param>
        /// <param name="rowColumn">单个列</param>
        /// <param name="gridColumn">列</param>
        /// <param name="isUpdateData">是否更新数据，如果更新数据将修改绘图区，用于行</param>
        private void DrawValueCell(Graphics g, KnUserGridRow gridRow, KnUserCell rowColumn, KnUserGridColumn gridColumn, bool isUpdateData)
        {
            if (!this.IsHandleCreated) return;                                                                          //当本句柄未创建时不执行代码
            if (rowColumn == null || gridColumn == null) return;                                          //检测空
            if (gridRow == null) return;                                                                                    //检测空
            if (!gridRow.Visible) return;                                                                                     //不可见不绘制
            if (!gridColumn.Visible) return;                                                                                  //不可见不绘制
            if (!firstPaint) return;                                                                                             //如果已经执行了第一次绘制，则绘制行列值
            // Cells whose top edge lies below the footer's top (or below Height when there are no
            // footers) are not drawn.
            if (rowColumn.RowColumnRange.Y > (UserGridStyle.IsDrawFooter ? this.Height - UserGridStyle.FooterHeight : this.Height)) return;           //绘制范围超出，则不绘制

            // Same horizontal trimming as in DrawGridViewValueCell, but computed from the cell's
            // stored RowColumnRange rather than from the column's X and ColumnWidth.
            int fixXadd = 0, fixYadd = 0, fixColumnWidth = 0;            
            if (gridColumn.FixedType == GridColumnFixed.FixedLeft)
            {
                fixXadd = 0;
                fixColumnWidth = rowColumn.RowColumnRange.Width;
            }
            else if (gridColumn.FixedType == GridColumnFixed.FixedRight)
            {
                // A right-fixed cell ending left of the left-fixed area is not drawn; one that
                // starts inside it is trimmed by the overlap.
                if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width < LeftFixColumnWidth) return;
                fixXadd = rowColumn.RowColumnRange.X < LeftFixColumnWidth ? LeftFixColumnWidth - rowColumn.RowColumnRange.X : (0);
                fixColumnWidth = rowColumn.RowColumnRange.Width - fixXadd;
            }
            else
            {
                // A non-fixed cell must overlap the band between LeftFixColumnWidth and
                // rightFixColumnStartX, otherwise it is skipped.
                if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width < LeftFixColumnWidth || rowColumn.RowColumnRange.X >= rightFixColumnStartX) return;
                if (rowColumn.RowColumnRange.X < LeftFixColumnWidth)
                {
                    fixXadd = LeftFixColumnWidth - rowColumn.RowColumnRange.X;
                    fixColumnWidth = rowColumn.RowColumnRange.Width - fixXadd;
                }
                else
                    if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width > rightFixColumnStartX)
                {
                    fixXadd = 0;
                    fixColumnWidth = rightFixColumnStartX - rowColumn.RowColumnRange.X;
                }
                else
                {
                    fixXadd = 0;
                    fixColumnWidth = rowColumn.RowColumnRange.Width;
                }
            }
            //绘制选择框架
            if (UserGridStyle.IsDrawFooter &&
                rowColumn.RowColumnRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
                g.SetClip(new Rectangle(rowColumn.RowColumnRange.X + fixXadd, rowColumn.RowColumnRange.Y, fixColumnWidth, this.Height - UserGridStyle.FooterHeight - rowColumn.RowColumnRange.Y));
            else
            {
                // Unlike DrawGridViewValueCell, neither the footer test nor the clip height here
                // subtracts a horizontal scroll bar height.
                fixYadd = rowColumn.RowColumnRange.Y < UserGridStyle.HeaderHeight ? UserGridStyle.HeaderHeight - rowColumn.RowColumnRange.Y : 0;
                g.SetClip(new Rectangle(rowColumn.RowColumnRange.X + fixXadd, rowColumn.RowColumnRange.Y + fixYadd, fixColumnWidth, rowColumn.RowColumnRange.Height - fixYadd));
            }

            // The clip has already been set when this guard returns. After it, the cell is looked
            // up again in the stored row by ColumnName, so all further drawing uses the stored
            // cell object.
            if (!DictionaryGridRows.ContainsKey(gridRow.RowKeyValue)) return;
            rowColumn = DictionaryGridRows[gridRow.RowKeyValue].SearchFromColumnNameList(rowColumn.ColumnName);    //获得已经存在的单元格
            Color backColor;
            if (gridColumn.IsSelectToMove)
                backColor = gridColumn.SelectBackColor;
            else
            {
                // On this route the focused row is matched by RowIndex against SelectRowIndex, not
                // by key.
                if (gridRow.RowIndex == SelectRowIndex && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor) backColor = UserGridStyle.FocuseRowBackColor;
                else
                    if (UserGridStyle.IsUseOddEvenRowColor)
                    backColor = gridRow.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
                else
                {
                    backColor = UserGridStyle.GridBackColor;
                }
            }
            SolidBrush backBrush = new SolidBrush(backColor);

            if (UserGridStyle.IsUseReseau)
            {
                // Fill and outline follow the same inset rules as in DrawGridViewValueCell,
                // applied to the stored cell range.
                g.FillRectangle(backBrush, isUpdateData ? new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1, rowColumn.RowColumnRange.Width - 2, rowColumn.RowColumnRange.Height - 2) : rowColumn.RowColumnRange);
                using (Pen reseauPen = new Pen(UserGridStyle.ReseauColor))
                {
                    g.DrawRectangle(reseauPen, new Rectangle(rowColumn.RowColumnRange.X, rowColumn.RowColumnRange.Y - 1, rowColumn.RowColumnRange.Width, rowColumn.RowColumnRange.Height));
                }
            }
            else
            {
                g.FillRectangle(backBrush, isUpdateData ? new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1, rowColumn.RowColumnRange.Width - 1, rowColumn.RowColumnRange.Height - 2) : rowColumn.RowColumnRange);
            }

            if (isDrawForTestShow)
                backColor = rowColumn.TextChangeColor;
            else
                SendCustomColumnDrawCell(ref rowColumn, UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor && UserGridStyle.IsFocusRowChangeColor && gridRow.RowIndex == SelectRowIndex ? UserGridStyle.FocusRowForeColor : gridColumn.ForeColor);

            backColor = gridColumn.IsSelectToMove ? GetReverseColor(rowColumn.TextColor) : rowColumn.TextColor;
            backBrush.Color = backColor;
            if (gridColumn.ColumnDataType == GridColumnDataType.String || gridColumn.ColumnDataType == GridColumnDataType.Number)
            {
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush,
                             GetDrawPoint(g, gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Combox)
            {
                if (rowColumn.IsSelected)
                {
                    Pen pen = new Pen(UserGridStyle.FuncControlColor);
                    pen.DashStyle = DashStyle.Dot;
                    g.DrawRectangle(pen, new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1, rowColumn.RowColumnRange.Width - 2, rowColumn.RowColumnRange.Height - 2));
                    KNDrawLibrary.DrawComboBox(g, rowColumn.RowColumnRange, UserGridStyle.FuncControlColor, true);
                    pen.Dispose();
                }
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush,
                                  GetDrawPoint(g, gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Check)
            {
                // As on the view route, the checked state is rebuilt from the text on every paint.
                rowColumn.IsChecked = (rowColumn.Text.ToUpper() == "TRUE");
                KNDrawLibrary.DrawCheckBox(g, rowColumn.IsChecked, rowColumn.RowColumnRange, 13, UserGridStyle.FuncControlColor, UserGridStyle.FuncControlColor);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
            {
                KNDrawLibrary.DrawNumberUpDown(g, rowColumn.RowColumnRange, Color.Black, rowColumn.IsMouseSelect);
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont, backBrush, rowColumn.RowColumnRange.X + 5, rowColumn.RowColumnRange.Y + gridColumn.TextMargin);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Image)
            {
                if (rowColumn.ShowImage != null)
                {
                    g.DrawImage(rowColumn.ShowImage, rowColumn.RowColumnRange);
                }
            }
            backBrush.Dispose();

            if (!gridColumn.IsSelectToAdd) return;
            //绘制是否远程排序框架
            float bx = 0;
            Pen adjustPen = new Pen(Color.White);
            // The marker's position comes from the column's X and ColumnWidth, not from the cell's
            // stored range.
            bx = gridColumn.IsSelectColumnInLeft ? gridColumn.X + gridColumn.ColumnWidth - 4 : gridColumn.X + 4;   //获得位置
            if (bx < LeftFixColumnWidth) bx = LeftFixColumnWidth + 4;
            else
                if (bx > rightFixColumnStartX) bx = rightFixColumnStartX - 4;
            g.DrawLine(adjustPen, bx, rowColumn.RowColumnRange.Y, bx, rowColumn.RowColumnRange.Y + rowColumn.RowColumnRange.Height);
            adjustPen.Dispose();
        }
        /// <summary>
        /// 根据行键和列名查询，绘制单个单元格
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="rowColumn">集合中已存在的某个列单元格</param>
        /// <param name="isUpdateData">是否更新数据，如果更新数据将修改绘图区，用于行</param>
        private void DrawValueCell(Graphics g, KnUserCell rowColumn, bool isUpdateData)
        {
            // The row is resolved from the cell's RowName and the column from its ColumnName; if
            // either is missing, nothing is drawn and no clip is set.
            if (!DictionaryGridRows.ContainsKey(rowColumn.RowName)) return;
            if (!DictionaryGridColumns.ContainsKey(rowColumn.ColumnName)) return;
            DrawValueCell(g, DictionaryGridRows[rowColumn.RowName], rowColumn, DictionaryGridColumns[rowColumn.ColumnName], isUpdateData);
        }
        /// <summary>
        /// 绘制行背景
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridRow">行</param>
        private void DrawRowGround(Graphics g, KnUserGridRow gridRow)
        {
            Color backColor;
            // The clip limits the whole-row fill to this row's band. Near the footer it is cut at
            // the footer's top; otherwise the part under the header is trimmed off.
            if (UserGridStyle.IsDrawFooter && gridRow.RowRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y, this.Width, this.Height - UserGridStyle.FooterHeight - gridRow.RowRange.Y));
            else
            {
                int fix = gridRow.RowRange.Y < UserGridStyle.HeaderHeight ? UserGridStyle.HeaderHeight - gridRow.RowRange.Y : 0;
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y + fix, this.Width, gridRow.RowRange.Height - fix));
            }

            // Same colour order as the cells, minus the move-selection case; the focused row is
            // matched by RowIndex.
            if (gridRow.RowIndex == SelectRowIndex && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor) backColor = UserGridStyle.FocuseRowBackColor;
            else
                if (UserGridStyle.IsUseOddEvenRowColor)
                backColor = gridRow.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
            else
            {
                backColor = UserGridStyle.GridBackColor;
            }
            // Graphics.Clear is bounded by the clip set above, so it fills only this row's visible
            // band across the full width.
            g.Clear(backColor);
        }
        /// <summary>
        /// 绘制增幅箭头
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridRow">行</param>
        /// <param name="isUpdateData">是否更新数据，如果更新数据将修改绘图区，用于行</param>
        private void DrawUpDownArrow(Graphics g, KnUserGridRow gridRow, bool isUpdateData)
        {
            // The arrow is drawn only when the feature is on, a column name is configured, the row
            // is visible and the row holds that column's cell.
            if (!UserGridStyle.IsDrawUpDownCount) return;
            if (UserGridStyle.UpDownCountColumnName == null) return;
            if (!gridRow.Visible) return;
            KnUserCell upDownCell = gridRow.SearchFromColumnNameList(UserGridStyle.UpDownCountColumnName);
            if (upDownCell == null) return;

            //绘制选择框架
            if (UserGridStyle.IsDrawFooter && gridRow.RowRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y, this.Width, this.Height - UserGridStyle.FooterHeight - gridRow.RowRange.Y));
            else
            {
                int fix = gridRow.RowRange.Y < UserGridStyle.HeaderHeight ? UserGridStyle.HeaderHeight - gridRow.RowRange.Y : 0;
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y + fix, this.Width, gridRow.RowRange.Height - fix));
            }

            // The arrow cell sits at x 0 with width UpDownArrowColumnWidth and takes its vertical
            // extent from the named cell's range.
            Rectangle adjustRectangle = new Rectangle(0, upDownCell.RowColumnRange.Y, UserGridStyle.UpDownArrowColumnWidth, upDownCell.RowColumnRange.Height);
            // With no columns at all, the row's whole clipped band is cleared to GridBackColor and
            // no arrow is drawn.
            if (AllColumnWidth == 0) //没有添加列
            {
                g.Clear(UserGridStyle.GridBackColor);
                return;
            }

            Color backColor;
            if (gridRow.RowIndex == SelectRowIndex && UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor) backColor = UserGridStyle.FocuseRowBackColor;
            else
                if (UserGridStyle.IsUseOddEvenRowColor)
                backColor = gridRow.IsOddRow ? UserGridStyle.OddRowBackColor : UserGridStyle.EvenRowBackColor;
            else
            {
                backColor = UserGridStyle.GridBackColor;
            }
            SolidBrush backBrush = new SolidBrush(backColor);
            // The arrow cell's background is filled before the value is parsed, so a cell whose
            // text cannot be used still gets a background.
            g.FillRectangle(backBrush, isUpdateData ? new Rectangle(adjustRectangle.X + 1, adjustRectangle.Y + 1, adjustRectangle.Width - 1, adjustRectangle.Height - 2) : adjustRectangle);

            double upDownValue;
            // Text that is not a number, such as "abc", or a value of zero leaves the filled
            // background without an arrow.
            if (!double.TryParse(upDownCell.Text, out upDownValue)) return;
            if (upDownValue == 0) return;
            string upDownString = "";
            // Positive values draw ↑ in RiseDataForeColor and negative values draw ↓ in
            // FallDataForeColor.
            if (upDownValue > 0)
            {
                upDownString = "↑";
                backColor = UserGridStyle.RiseDataForeColor;
            }
            else
                if (upDownValue < 0)
            {
                upDownString = "↓";
                backColor = UserGridStyle.FallDataForeColor;
            }
            SizeF textSize = KnFontHelper.CalculateTextSize(g, upDownString, UserGridStyle.UpDownArrowFont);
            backBrush.Color = backColor;
            // The arrow is centred in the gutter and in the row. For example, gutter width 20 and
            // text width 8 give x = 6.
            g.DrawString(upDownString, UserGridStyle.UpDownArrowFont, backBrush, (UserGridStyle.UpDownArrowColumnWidth - textSize.Width) / 2f, gridRow.RowRange.Y + (gridRow.RowRange.Height - textSize.Height) / 2f);
            backBrush.Dispose();
        }
        /// <summary>
        /// 绘制焦点行框架
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridView">视图信息</param>
        /// <param name="gridRow">行</param>
        private void DrawFouseRowRectangle(Graphics g, KnGridView gridView, KnUserGridRow gridRow)
        {
            // The frame is drawn only in DrawRectangle focus mode, for a visible row, when columns
            // exist and the row's key equals SelectRowKey.
            if (UserGridStyle.DrawFocuseRow != DrawFocuseRowType.DrawRectangle) return;
            if (gridRow == null) return;
            if (!gridRow.Visible) return;
            if (AllColumnWidth == 0) return;                                                             //没有添加列
            if (gridRow.RowKeyValue == SelectRowKey)
            {
                // The clip covers the body between the header and the footer, or down to the
                // bottom edge when no footers are drawn.
                if (UserGridStyle.IsDrawFooter) g.SetClip(new Rectangle(0, UserGridStyle.HeaderHeight, Width, Height - UserGridStyle.HeaderHeight - UserGridStyle.FooterHeight));
                else
                    g.SetClip(new Rectangle(0, UserGridStyle.HeaderHeight, Width, Height - UserGridStyle.HeaderHeight));
                using (Pen fousePen = new Pen(UserGridStyle.FocuseRowRectangleColor))
                {
                    // Width and height are reduced by one because a GDI+ rectangle outline covers
                    // width + 1 pixels. The width also excludes a visible vertical scroll bar.
                    g.DrawRectangle(fousePen, 0, gridView.ViewRange.Y, Width - 1 - (KnVScrollBar.Visible ? KnVScrollBar.Width : 0), gridView.ViewRange.Height - 1);
                }
            }
        }
        /// <summary>
        /// 绘制表尾
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridFooters">表尾集合</param>
        /// <param name="isRefreshFooter">整体刷新新位置</param>
        /// <param name="isDrawFixed">绘制固定列表尾</param>
        /// <param name="hScrollBarHeight">表尾相对位置的高度</param>
        private void DrawFooters(Graphics g, Dictionary<string, KnUserGridFooter> gridFooters, bool isRefreshFooter, bool isDrawFixed, int hScrollBarHeight)
        {
            // DrawFooters sets no clip of its own, so its band fills are limited by whatever clip
            // the previous call left.
            if (!UserGridStyle.IsDrawFooter) return;
            SolidBrush backBrush = new SolidBrush(UserGridStyle.FooterBackColor);
            if (isRefreshFooter)
            {
                // A full refresh repaints the whole footer band, which sits hScrollBarHeight above
                // the control's bottom edge.
                g.FillRectangle(backBrush, 0, Height - UserGridStyle.FooterHeight - hScrollBarHeight, Width, UserGridStyle.FooterHeight);
            }
            // The arrow gutter's part of the footer band is filled on every call while the up/down
            // feature is on.
            if (UserGridStyle.IsDrawUpDownCount) g.FillRectangle(backBrush, 0, Height - UserGridStyle.FooterHeight - hScrollBarHeight, UserGridStyle.UpDownArrowColumnWidth, UserGridStyle.FooterHeight);
            backBrush.Dispose();

            foreach (KeyValuePair<string, KnUserGridFooter> footer in gridFooters)
            {
                // In partial mode (neither refresh nor fixed), a footer is redrawn only if it is
                // marked changed and its cached value differs. For example, cache 10 and value 12
                // redraw it, after which DrawFooter sets the cache to 12.
                if (!isRefreshFooter && !isDrawFixed)
                {
                    if (!footer.Value.IsChange) continue;
                    if (footer.Value.FooterCacheValue == footer.Value.FooterValue) continue;
                }
                DrawFooter(g, footer.Value, hScrollBarHeight);
            }
        }
        /// <summary>
        /// 绘制表尾
        /// </summary>
        /// <param name="g">绘图坐标</param>
        /// <param name="gridFooter">表尾</param>
        /// <param name="hScrollBarHeight">表尾相对位置的高度</param>
        private void DrawFooter(Graphics g, KnUserGridFooter gridFooter, int hScrollBarHeight)
        {
            if (!UserGridStyle.IsDrawFooter) return;
            // Footers are matched to columns by FooterName; a footer with no matching column draws
            // nothing.
            if (!DictionaryGridColumns.ContainsKey(gridFooter.FooterName)) return;
            KnUserGridColumn column = DictionaryGridColumns[gridFooter.FooterName];

            SolidBrush keyBrush = new SolidBrush(UserGridStyle.FooterBackColor);
            // The clip is the column's footer cell. It gets a FooterBackColor fill, then a rounded
            // rectangle in FooterDataBackColor inset by FooterMargin on each side.
            g.SetClip(new Rectangle(column.X, Height - UserGridStyle.FooterHeight - hScrollBarHeight, column.ColumnWidth, UserGridStyle.FooterHeight));
            g.FillRectangle(keyBrush, column.X, Height - UserGridStyle.FooterHeight - hScrollBarHeight, column.ColumnWidth, UserGridStyle.FooterHeight);
            keyBrush.Color = UserGridStyle.FooterDataBackColor;
            g.FillPolygon(keyBrush, KNDrawLibrary.GetRoundedRectangle(new Rectangle(column.X + UserGridStyle.FooterMargin,
                                                                                    Height - UserGridStyle.FooterHeight - hScrollBarHeight + UserGridStyle.FooterMargin,
                                                                                    column.ColumnWidth - UserGridStyle.FooterMargin * 2,
                                                                                    UserGridStyle.FooterHeight - UserGridStyle.FooterMargin * 2), 1));

            string textShow = "";
            string textKey = "";
            // The label comes from the footer type through KnEnumReflection, and the value is
            // formatted with the column's FooterFormat.
            textKey = KnEnumReflection.ReflectionFootType(gridFooter.FooterType, false);
            textShow = gridFooter.FooterValue.ToString(column.FooterFormat);

            keyBrush.Color = UserGridStyle.FooterDataForeColor;
            // The sizes are measured with HeaderUseFont, while both strings are drawn with
            // FooterUserFont.
            SizeF textSize = KnFontHelper.CalculateTextSize(g, textKey, UserGridStyle.HeaderUseFont);
            // The label sits 5 pixels in from the left, and the vertical offset is (FooterHeight -
            // text height + 4) / 2. For example, 30 and 14 give 10.
            g.DrawString(textKey, UserGridStyle.FooterUserFont, keyBrush, column.X + 5, Height - UserGridStyle.FooterHeight - hScrollBarHeight + (UserGridStyle.FooterHeight - textSize.Height + 4) / 2f);

            textSize = KnFontHelper.CalculateTextSize(g, textShow, UserGridStyle.HeaderUseFont);
            // The value is right-aligned, ending 2 pixels inside the column's right edge.
            g.DrawString(textShow, UserGridStyle.FooterUserFont, keyBrush, column.X + column.ColumnWidth - textSize.Width - 2, Height - UserGridStyle.FooterHeight - hScrollBarHeight + (UserGridStyle.FooterHeight - textSize.Height + 4) / 2f);

            // The cache is updated only after drawing, which is what lets DrawFooters skip this
            // footer until its value changes again.
            gridFooter.FooterCacheValue = gridFooter.FooterValue;
            keyBrush.Dispose();
        }
        /// <summary>
        /// 绘制标题背景
        /// </summary>
        /// <param name="g">绘图坐标</param>
        private void DrawHeaderGround(Graphics g)
        {
            // The clip is left on the header band, and Clear fills only that band with
            // HeaderBackColor.
            g.SetClip(new Rectangle(0, 0, Width, UserGridStyle.HeaderHeight));
            g.Clear(UserGridStyle.HeaderBackColor);
        }

    }
}
