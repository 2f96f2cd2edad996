/*
 * Paints the grid control with GDI+. DrawRows walks a dictionary of changed rows; for each row
 * still present in DictionaryGridRows it paints the row background, then its cells, then its
 * rise/fall arrow. It can then repaint the header band, and it draws the selected row's focus
 * rectangle last. Each painter narrows the Graphics clip first, so content stays between the left
 * fixed columns (ending at LeftFixColumnWidth), the right fixed columns (starting at
 * rightFixColumnStartX), the header band and the footer band. Several painters call
 * Graphics.Clear, which fills the current clip, so the clip must be set before each clear. Footers
 * are painted separately by DrawFooters, and GetDrawPoint turns an alignment and a measured text
 * size into a text origin.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorriBex.KNScrollBar;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KNGrid
{
    public partial class KnGrid : UserControl
    {
        #region Private Functions

        #region 輸出 用到 套件

        #region 顯示區

        /// <summary>
        /// 輸出 行
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="isDrawHeader">是否 輸出 表頭</param>
        private void DrawRows(Graphics g, Dictionary<string, KnUserGridRow> ChangedRows, bool isDrawHeader)
        {
            //回執上下箭頭.
            #region 畫行數據.
            if ((this.AllRowHeight + (this.KnHScrollBar.Visible ? KnHScrollBarHeight : 0)) > this.Height)
                this.ShowVScrollBar(true);

            // This method only turns scroll bars on and never hides them. The vertical test above
            // adds the horizontal bar's height while that bar is visible. For example, rows
            // totalling 380 px plus a 20 px bar in a 390 px tall control still bring up the
            // vertical bar.
            if (this.AllColumnWidth > this.Width)
                this.ShowHScrollBar(true);

            #region 新增的寫法
            // Only the rows in ChangedRows are painted. Each one is looked up again in
            // DictionaryGridRows by its RowKeyValue, so the row that is drawn is the grid's
            // current entry, and a key that has since left the grid is skipped.
            foreach (KeyValuePair<string, KnUserGridRow> row in ChangedRows)
            {
                // A row whose top edge is below the control's bottom is off screen and is skipped.
                // A row with Y exactly equal to Height still passes, and the later clipping
                // removes it.
                if (row.Value.RowRange.Y > this.Height)
                    continue;

                //由於 整體 的 高度,會先把 標題高度算到, 必須用這句保護才可執行, 因為 索引 的 -1 已經被標題文字佔用.
                if (row.Value.RowRange.Y < 0)
                    continue;

                if (!DictionaryGridRows.ContainsKey(row.Value.RowKeyValue)) continue;
                // The order matters. DrawRowGround clears the row's clip strip to its background
                // colour, which would erase any cell drawn before it. DrawValues then paints the
                // cells, and DrawUpDownArrow paints the arrow strip over the row's left edge.
                this.DrawRowGround(g, DictionaryGridRows[row.Value.RowKeyValue]);
                this.DrawValues(g, DictionaryGridRows[row.Value.RowKeyValue], DictionaryGridColumns);
                this.DrawUpDownArrow(g, DictionaryGridRows[row.Value.RowKeyValue], false);
            }
            #endregion

            // The header is painted after the rows. DrawHeaderGround clears the top HeaderHeight
            // pixels, so the band is repainted over whatever lies there before the captions and
            // rules go on.
            if (isDrawHeader)
            {
                this.DrawHeaderGround(g);
                this.DrawHeaders(g, this.DictionaryGridColumns, this.UserGridStyle.HeaderUseFont);
                this.DrawArrowHeader(g);
                this.DrawHeadLine(g);
            }

            // The focus rectangle is drawn last so it sits on top of the row backgrounds. As a
            // side effect, the selected row's key is stored in SelectRowKey, so SelectRowKey
            // follows SelectRowIndex whenever rows are painted. If no row has that index, nothing
            // is drawn and SelectRowKey is left unchanged.
            if (this.SelectRowIndex >= 0)
            {
                //直接找到此行 的 行號.
                KnUserGridRow selectGridRow = this.SearchGridRowByRowIndex(this.SelectRowIndex);

                if (selectGridRow != null)
                {
                    this.SelectRowKey = selectGridRow.RowKeyValue;
                    this.DrawFouseRowRectangle(g, selectGridRow);
                }
            }
            #endregion
        }

        /// <summary>
        /// 輸出 資料內容
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="gridColumns">字典的 欄位 集合</param>
        private void DrawValues(Graphics g, KnUserGridRow gridRow, Dictionary<string, KnUserGridColumn> gridColumns)
        {
            KnRowContainColumnName rowColumn;
            // Columns are taken in the dictionary's enumeration order and matched to the row's
            // cell by column name. A column with no cell in this row is skipped. CountFooter is
            // called with the column name once for every cell handed to DrawValueCell.
            foreach (KeyValuePair<string, KnUserGridColumn> column in gridColumns)
            {
                rowColumn = gridRow.SearchFromColumnNameList(column.Value.Name);
                if (rowColumn == null) continue;
                //輸出數據.
                this.DrawValueCell(g, gridRow, rowColumn, column.Value, false);
                //計算總值.
                this.CountFooter(column.Value.Name);
            }
        }

        /// <summary>
        /// 輸出 數據
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="rowColumn">列物件</param>
        /// <param name="gridColumn">欄位 物件</param>
        /// <param name="isUpdateData"> 是否用Update打開輸出</param>
        private void DrawValueCell(Graphics g, KnUserGridRow gridRow, KnRowContainColumnName rowColumn, KnUserGridColumn gridColumn, bool isUpdateData)
        {
            // Nothing is drawn in these cases: before the window handle exists, when any argument
            // is null, for a hidden row or column, or while firstPaint is still false. Cells that
            // start below the footer's top edge are also skipped, or below the control's bottom
            // when no footer is drawn.
            if (!this.IsHandleCreated) return;
            if (rowColumn == null || gridColumn == null || gridRow == null) return;
            if (!gridRow.Visible) return;
            if (!gridColumn.Visible) return;

            //首次輸出保護.
            if (!this.firstPaint) return;

            //超出顯示高度, ( 輸出 範圍 )
            if (rowColumn.RowColumnRange.Y > (UserGridStyle.IsDrawFooter ? this.Height - UserGridStyle.FooterHeight : this.Height))
                return;

            #region 設置 畫線區域
            // Horizontal clip. clipTotalOffsetX counts the hidden pixels on the cell's left side,
            // and clipDrawWidth counts the pixels left visible. Left-fixed cells are never
            // trimmed. Right-fixed cells are trimmed only where they run under the left fixed
            // block. Scrolling cells are trimmed on both sides, and are skipped when they lie
            // wholly outside the band from LeftFixColumnWidth to rightFixColumnStartX.
            int clipTotalOffsetX;
            int clipYAdjustHeader;
            int clipDrawWidth;
            //清除 垂直 超出 Header 底線外 的 部分
            if (gridColumn.FixedType == GridColumnFixed.FixedLeft)
            {
                clipTotalOffsetX = 0;
                clipDrawWidth = rowColumn.RowColumnRange.Width;
            }
            else if (gridColumn.FixedType == GridColumnFixed.FixedRight)
            {
                //超過    左邊-固定列結束 或 右邊-固定列開始
                if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width < this.LeftFixColumnWidth) return;

                //左邊剩下 顯示 部份
                clipTotalOffsetX = rowColumn.RowColumnRange.X < this.LeftFixColumnWidth ? this.LeftFixColumnWidth - rowColumn.RowColumnRange.X : 0;
                // Example: with LeftFixColumnWidth 120, a right-fixed cell at X 80 that is 100
                // wide gets an offset of 40 and a width of 60. Its clip therefore runs from x 120
                // to x 180.
                clipDrawWidth = rowColumn.RowColumnRange.Width - clipTotalOffsetX;
            }
            else //NoFixed
            {
                //超過 左邊-固定列結束 或 右邊-固定列開始
                if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width < this.LeftFixColumnWidth ||
                    rowColumn.RowColumnRange.X >= this.rightFixColumnStartX) return;

                //左邊剩下 顯示 部份
                if (rowColumn.RowColumnRange.X < this.LeftFixColumnWidth)
                {
                    // Example: with LeftFixColumnWidth 150, a cell at X 110 that is 90 wide gets
                    // an offset of 40 and a visible width of 50. It is clipped to x 150 through
                    // 200, so it cannot paint over the left fixed columns.
                    clipTotalOffsetX = this.LeftFixColumnWidth - rowColumn.RowColumnRange.X;
                    clipDrawWidth = rowColumn.RowColumnRange.Width - clipTotalOffsetX;
                }
                //右邊剩下 顯示 部分
                else if (rowColumn.RowColumnRange.X + rowColumn.RowColumnRange.Width > this.rightFixColumnStartX)
                {
                    clipTotalOffsetX = 0;
                    // Example: with rightFixColumnStartX 600, a cell at X 560 that is 80 wide
                    // keeps a width of 40. It is clipped to x 560 through 600, stopping at the
                    // right fixed block.
                    clipDrawWidth = this.rightFixColumnStartX - rowColumn.RowColumnRange.X;
                }
                else //內部
                {
                    clipTotalOffsetX = 0;
                    clipDrawWidth = rowColumn.RowColumnRange.Width;
                }
            }

            #region Footer Value Area

            // Vertical clip. A cell in the last row slot above the footer is cut at the footer's
            // top edge. For example, with Height 400, FooterHeight 30 and GridRowHeight 24, a cell
            // at Y 360 gets a clip 10 px tall. Any other cell that starts above the header's
            // bottom has its clip shifted down by the overlap. For example, with HeaderHeight 30,
            // a cell at Y 22 that is 24 tall is clipped from Y 30 with height 16.
            if (this.UserGridStyle.IsDrawFooter &&
               rowColumn.RowColumnRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
            {
                g.SetClip(new Rectangle(rowColumn.RowColumnRange.X + clipTotalOffsetX, rowColumn.RowColumnRange.Y,
                                    clipDrawWidth, this.Height - UserGridStyle.FooterHeight - rowColumn.RowColumnRange.Y));
            }
            else
            {
                clipYAdjustHeader = rowColumn.RowColumnRange.Y < UserGridStyle.HeaderHeight
                                    ? UserGridStyle.HeaderHeight - rowColumn.RowColumnRange.Y : 0;
                g.SetClip(new Rectangle(rowColumn.RowColumnRange.X + clipTotalOffsetX, rowColumn.RowColumnRange.Y + clipYAdjustHeader,
                            clipDrawWidth, rowColumn.RowColumnRange.Height - clipYAdjustHeader));
            }

            #endregion
            #endregion

            //防止後來 修改 column 資料
            if (!this.DictionaryGridRows.ContainsKey(gridRow.RowKeyValue)) return;
            // The cell is fetched again from the row now stored under the same key, so the text,
            // colours and flags used below come from the grid's current data. The clip set above
            // still comes from the rectangle of the cell that was passed in.
            rowColumn = this.DictionaryGridRows[gridRow.RowKeyValue].SearchFromColumnNameList(rowColumn.ColumnName);

            //1.先畫背景色 輸出區域.
            Color drawBackColor;

            //如果此欄 要被支出,是別的顏色.
            if (gridColumn.IsSelectToMove)
            {
                // Background precedence: a column flagged IsSelectToMove uses its SelectBackColor.
                // Next comes the selected row, when focus is shown as a background colour. Then
                // odd/even row colours, if enabled. Last is the plain GridBackColor.
                drawBackColor = gridColumn.SelectBackColor;
            }
            else
            {
                //焦點行為矩型,文字才要反色.
                if (this.UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor && gridRow.RowIndex == this.SelectRowIndex)
                    drawBackColor = this.UserGridStyle.FocuseRowBackColor;
                //單雙行改變Backcolor.
                else if (this.UserGridStyle.IsUseOddEvenRowColor)
                {
                    drawBackColor = gridRow.IsOddRow ? this.UserGridStyle.OddRowBackColor : this.UserGridStyle.EvenRowBackColor;
                }
                else
                {
                    drawBackColor = this.UserGridStyle.GridBackColor;
                }
            }

            SolidBrush drawBrush = new SolidBrush(drawBackColor);
            // With grid lines (IsUseReseau), the fill is followed by an outline raised one pixel,
            // so neighbouring cells share border lines. When isUpdateData is true, the fill is
            // inset so the existing lines survive a value update. The inset is one pixel on every
            // side with grid lines, and one pixel on the left, top and bottom only without them.
            if (this.UserGridStyle.IsUseReseau)
            {
                g.FillRectangle(drawBrush,
                    isUpdateData
                    ? new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1,
                        rowColumn.RowColumnRange.Width - 2, rowColumn.RowColumnRange.Height - 2)
                    : rowColumn.RowColumnRange);
                using (Pen p = new Pen(this.UserGridStyle.ReseauColor))
                {
                    g.DrawRectangle(p, new Rectangle(rowColumn.RowColumnRange.X, rowColumn.RowColumnRange.Y - 1,
                        rowColumn.RowColumnRange.Width, rowColumn.RowColumnRange.Height));
                }
            }
            else
            {
                g.FillRectangle(drawBrush,
                    isUpdateData
                    ? new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1,
                        rowColumn.RowColumnRange.Width - 1, rowColumn.RowColumnRange.Height - 2)
                    : rowColumn.RowColumnRange);
            }

            //如果是要顯示 test 案例
            if (this.isDrawForTestShow)
            {
                // In test-show mode the custom-draw hook is not called. Otherwise
                // SendCustomColumnDrawCell gets the cell by reference plus a default text colour.
                // That colour is FocusRowForeColor for the selected row when focus is a background
                // colour and IsFocusRowChangeColor is on; otherwise it is the column's ForeColor.
                drawBackColor = rowColumn.TextChangeColor;
            }
            else
            {
                //程式開發時期可輸出此行為特定顏色.
                this.SendCustomColumnDrawCell(ref rowColumn,
                    this.UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor && this.UserGridStyle.IsFocusRowChangeColor &&
                        gridRow.RowIndex == this.SelectRowIndex
                    ? this.UserGridStyle.FocusRowForeColor
                    : gridColumn.ForeColor);
            }

            #region 繪製文字
            //如果此欄要被移動,是反色
            drawBackColor = gridColumn.IsSelectToMove ? GetReverseColor(rowColumn.TextColor) : rowColumn.TextColor;
            // The same brush is reused for the text. Its colour is the cell's TextColor, inverted
            // through GetReverseColor while the column is flagged IsSelectToMove.
            drawBrush.Color = drawBackColor;
            // String and Number cells are positioned by GetDrawPoint. It uses the cell's own
            // ColumnAlignment and the text size measured with the column's font.
            if (gridColumn.ColumnDataType == GridColumnDataType.String ||
                gridColumn.ColumnDataType == GridColumnDataType.Number)
            {
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont,
                    drawBrush, this.GetDrawPoint(g,
                    gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Combox)
            {
                //是否被 已選中
                if (rowColumn.IsSelected)
                {
                    // A selected combo cell gets a dotted outline inset one pixel, in
                    // FuncControlColor. KNDrawLibrary.DrawComboBox then draws over the same cell
                    // rectangle, and the text is placed exactly as for string cells.
                    using (Pen p = new Pen(this.UserGridStyle.FuncControlColor))
                    {
                        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        g.DrawRectangle(p,
                            new Rectangle(rowColumn.RowColumnRange.X + 1, rowColumn.RowColumnRange.Y + 1,
                            rowColumn.RowColumnRange.Width - 2, rowColumn.RowColumnRange.Height - 2));
                    }
                    KNDrawLibrary.DrawComboBox(g, rowColumn.RowColumnRange, this.UserGridStyle.FuncControlColor, true);
                }
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont,
                    drawBrush, this.GetDrawPoint(g,
                    gridColumn, rowColumn.RowColumnRange, KnFontHelper.CalculateTextSize(g, rowColumn.DisplayText, gridColumn.ColumnUseFont), true, rowColumn.ColumnAlignment));
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Check)
            {
                // A check cell takes its state from its text on every paint. "true" in any letter
                // case checks the box, and any other text leaves it unchecked. The result is
                // written back into the cell's IsChecked before KNDrawLibrary.DrawCheckBox is
                // called.
                rowColumn.IsChecked = rowColumn.Text.ToUpper() == "TRUE";
                KNDrawLibrary.DrawCheckBox(g, rowColumn.IsChecked, rowColumn.RowColumnRange, 13, this.UserGridStyle.FuncControlColor, this.UserGridStyle.FuncControlColor);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.NumberUpDown)
            {
                KNDrawLibrary.DrawNumberUpDown(g, rowColumn.RowColumnRange, Color.Black, rowColumn.IsMouseSelect);
                // Number up/down text is not aligned through GetDrawPoint. It is drawn 5 px from
                // the cell's left edge and TextMargin pixels below its top, after KNDrawLibrary
                // draws the control over the cell.
                g.DrawString(rowColumn.DisplayText, gridColumn.ColumnUseFont,
                    drawBrush, rowColumn.RowColumnRange.X + 5, rowColumn.RowColumnRange.Y + gridColumn.TextMargin);
            }
            else if (gridColumn.ColumnDataType == GridColumnDataType.Image)
            {
                // An image is stretched to fill the whole cell rectangle. A cell with no image
                // keeps only the background painted above.
                if (rowColumn.ShowImage != null)
                {
                    g.DrawImage(rowColumn.ShowImage, rowColumn.RowColumnRange);
                }
            }
            #endregion
            
            drawBrush.Dispose();

            //加入欄中間線
            if (!gridColumn.IsSelectToAdd) return;
            // For a column flagged IsSelectToAdd, a white marker line is drawn down through the
            // cell. It sits 4 px inside the column's right edge when IsSelectColumnInLeft is set,
            // otherwise 4 px inside its left edge. It is then pulled back inside the scrolling
            // band. Example: a column at X 200 that is 100 wide, with IsSelectColumnInLeft set,
            // gets the line at x 296. The cell clip still applies.
            float lineX = 0;
            Pen linePen = new Pen(Color.White);
            lineX = gridColumn.IsSelectColumnInLeft ? gridColumn.X + gridColumn.ColumnWidth - 4 : gridColumn.X + 4;
            if (lineX < this.LeftFixColumnWidth) lineX = this.LeftFixColumnWidth + 4;
            else if (lineX > this.rightFixColumnStartX) lineX = this.rightFixColumnStartX - 4;
            g.DrawLine(linePen, lineX, rowColumn.RowColumnRange.Y,
                lineX, rowColumn.RowColumnRange.Y + rowColumn.RowColumnRange.Height);
            linePen.Dispose();
        }

        /// <summary>
        /// 輸出 數據
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="rowColumn">列物件</param>
        /// <param name="isUpdateData"> 是否用Update打開輸出</param>
        private void DrawValueCell(Graphics g, KnRowContainColumnName rowColumn, bool isUpdateData)
        {
            // This overload resolves the row by RowName and the column by ColumnName from the
            // grid's dictionaries. If either is missing, nothing is drawn.
            if (!this.DictionaryGridRows.ContainsKey(rowColumn.RowName)) return;
            if (!this.DictionaryGridColumns.ContainsKey(rowColumn.ColumnName)) return;

            this.DrawValueCell(g, this.DictionaryGridRows[rowColumn.RowName],
                                rowColumn, this.DictionaryGridColumns[rowColumn.ColumnName], isUpdateData);
        }

        /// <summary>
        /// 輸出 行的 背景色
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="gridRow">欄位 物件</param>
        private void DrawRowGround(Graphics g, KnUserGridRow gridRow)
        {
            //選中行 景色
            Color drawBackColor;
            //設置 畫線區域
            if (this.UserGridStyle.IsDrawFooter &&
                gridRow.RowRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
            {
                // The vertical clip follows the same rules as DrawValueCell but spans the full
                // control width. The Clear below therefore repaints the whole row strip, including
                // any part with no cells. This is why the background must come before the row's
                // cells.
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y, this.Width, this.Height - this.UserGridStyle.FooterHeight - gridRow.RowRange.Y));
            }
            else
            {
                int clipYAdjustHeader = gridRow.RowRange.Y < this.UserGridStyle.HeaderHeight
                                        ? this.UserGridStyle.HeaderHeight - gridRow.RowRange.Y : 0;
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y + clipYAdjustHeader, this.Width, gridRow.RowRange.Height - clipYAdjustHeader));
            }
            

            //1.先畫背景色 輸出區域.
            
            //焦點行為矩型,文字才要反色.
            if (gridRow.RowIndex == this.SelectRowIndex && this.UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor)
                drawBackColor = this.UserGridStyle.FocuseRowBackColor;
            //單雙行改變Backcolor.
            else if (this.UserGridStyle.IsUseOddEvenRowColor)
            {
                // The colour order matches the cell background in DrawValueCell, except that the
                // row has no moving-column case.
                drawBackColor = gridRow.IsOddRow ? this.UserGridStyle.OddRowBackColor : this.UserGridStyle.EvenRowBackColor;
            }
            else
            {
                drawBackColor = this.UserGridStyle.GridBackColor;
            }

            g.Clear(drawBackColor);
            
        }

        /// <summary>
        /// 輸出 上下箭頭
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="gridRow">欄位 物件</param>
        private void DrawUpDownArrow(Graphics g, KnUserGridRow gridRow, bool isUpdateData)
        {
            // Draws a rise/fall marker in a strip UpDownArrowColumnWidth pixels wide at x 0 of the
            // row, fixed regardless of horizontal scrolling. The marker is driven by the cell
            // named UpDownCountColumnName. Its clip is set like DrawRowGround's.
            if (!this.UserGridStyle.IsDrawUpDownCount) return;
            if (this.UserGridStyle.UpDownCountColumnName == null) return;
            if (!gridRow.Visible) return;

            KnRowContainColumnName rowColumnName = gridRow.SearchFromColumnNameList(this.UserGridStyle.UpDownCountColumnName);
            if (rowColumnName == null) return;

            #region 設置 畫線區域
            //設置 畫線區域
            if (this.UserGridStyle.IsDrawFooter &&
                gridRow.RowRange.Y > this.Height - UserGridStyle.FooterHeight - UserGridStyle.GridRowHeight)
            {
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y, this.Width, this.Height - UserGridStyle.FooterHeight - gridRow.RowRange.Y));
            }
            else
            {
                int clipYAdjustHeader = gridRow.RowRange.Y < this.UserGridStyle.HeaderHeight
                                        ? this.UserGridStyle.HeaderHeight - gridRow.RowRange.Y : 0;
                g.SetClip(new Rectangle(0, gridRow.RowRange.Y + clipYAdjustHeader,
                           this.Width, gridRow.RowRange.Height - clipYAdjustHeader));
            }

            #endregion

            //上下箭頭 列.
            Rectangle arrowColumnRange = new Rectangle(0, rowColumnName.RowColumnRange.Y,
                                                        this.UserGridStyle.UpDownArrowColumnWidth, rowColumnName.RowColumnRange.Height);
            
            // When there are no columns (AllColumnWidth is 0), the whole row clip is cleared to
            // GridBackColor and no arrow is drawn.
            if (this.AllColumnWidth == 0)
            {
                g.Clear(this.UserGridStyle.GridBackColor);
            }
            else
            {
                Color drawBackColor;
                //焦點行為矩型,文字才要反色.
                if (gridRow.RowIndex == this.SelectRowIndex && this.UserGridStyle.DrawFocuseRow == DrawFocuseRowType.DrawBackColor)
                    drawBackColor = this.UserGridStyle.FocuseRowBackColor;
                //單雙行改變Backcolor.
                else if (this.UserGridStyle.IsUseOddEvenRowColor)
                {
                    drawBackColor = gridRow.IsOddRow ? this.UserGridStyle.OddRowBackColor : this.UserGridStyle.EvenRowBackColor;
                }
                else
                {
                    drawBackColor = this.UserGridStyle.GridBackColor;
                }

                SolidBrush drawBrush = new SolidBrush(drawBackColor);
                g.FillRectangle(drawBrush,
                    isUpdateData
                    ? new Rectangle(arrowColumnRange.X + 1, arrowColumnRange.Y + 1,
                        arrowColumnRange.Width - 1, arrowColumnRange.Height - 2)
                    : arrowColumnRange);

                #region 比較現在的數字和過去的數字
                double nowValue;
                // The cell text is parsed with double.TryParse, which uses the current culture.
                // Unparseable text or a value of zero leaves only the strip background just
                // filled. A positive value shows an up arrow in RiseDataForeColor, and a negative
                // value a down arrow in FallDataForeColor.
                if (!double.TryParse(rowColumnName.Text, out nowValue)) return;
                if (nowValue == 0) return;
                //數值大於原值, 使用紅色上升箭頭.
                string text = "";
                if (nowValue > 0)
                {
                    text = "↑";
                    drawBackColor = this.UserGridStyle.RiseDataForeColor;
                }
                //數值小於原值, 使用綠色下降箭頭.
                else if (nowValue < 0)
                {
                    text = "↓";
                    drawBackColor = this.UserGridStyle.FallDataForeColor;
                }
                #endregion


                SizeF textSize = KnFontHelper.CalculateTextSize(g, text, this.UserGridStyle.UpDownArrowFont);
                drawBrush.Color = drawBackColor;
                //繪製數字上下升幅
                g.DrawString(text, this.UserGridStyle.UpDownArrowFont, drawBrush,
                                   (this.UserGridStyle.UpDownArrowColumnWidth - textSize.Width) / 2,
                                   gridRow.RowRange.Y + (gridRow.RowRange.Height - textSize.Height) / 2);
                drawBrush.Dispose();
            }
        }

        /// <summary>
        /// 繪製 焦點行 矩型
        /// </summary>
        /// <param name="g">影像</param>
        /// <param name="gridRow">格物件</param>
        private void DrawFouseRowRectangle(Graphics g, KnUserGridRow gridRow)
        {
            // This applies only when focus is shown as a rectangle and the given row is the
            // selected one. The clip excludes the header band and, when drawn, the footer band.
            // The rectangle spans the control width minus the vertical scroll bar when it is
            // visible. It is one pixel short on the right and bottom so both edges land inside the
            // row.
            if (this.UserGridStyle.DrawFocuseRow != DrawFocuseRowType.DrawRectangle) return;

            if (gridRow == null) return;
            if (!gridRow.Visible) return;

            if (this.AllColumnWidth == 0) return;
            if (gridRow.RowIndex == this.SelectRowIndex)
            {
                if (this.UserGridStyle.IsDrawFooter)
                    g.SetClip(new Rectangle(0, this.UserGridStyle.HeaderHeight, this.Width, this.Height - this.UserGridStyle.HeaderHeight - this.UserGridStyle.FooterHeight));
                else
                    g.SetClip(new Rectangle(0, this.UserGridStyle.HeaderHeight, this.Width, this.Height - this.UserGridStyle.HeaderHeight));

                using (Pen p = new Pen(this.UserGridStyle.FocuseRowRectangleColor))
                {
                    g.DrawRectangle(p, 0, gridRow.RowRange.Y, 
                        this.Width - 1 - (this.KnVScrollBar.Visible ? this.KnVScrollBar.Width : 0), gridRow.RowRange.Height - 1);
                }
            }
        }

        /// <summary>
        /// 輸出 合計總和 ~ Footer
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawFooters(Graphics g, Dictionary<string,KnUserGridFooter> gridFooters, bool isRefreshFooter, bool isDrawFixed, int hScrollBarHeight)
        {
            // hScrollBarHeight lifts the whole footer band above the horizontal scroll bar. When
            // isRefreshFooter is true, the full band background is repainted and then every footer
            // is drawn. The part of the band under the arrow strip is repainted whenever arrows
            // are enabled.
            if (!this.UserGridStyle.IsDrawFooter) return;

            SolidBrush drawBrush = new SolidBrush(this.UserGridStyle.FooterBackColor);
            //Refresh 的要重繪所有Footer, 但只要有變化的就好了.
            if (isRefreshFooter)
            {
                //1.先畫背景色 輸出區域.
                g.FillRectangle(drawBrush,
                        0, this.Height - UserGridStyle.FooterHeight - hScrollBarHeight,
                        this.Width, UserGridStyle.FooterHeight);
            }

            if(this.UserGridStyle.IsDrawUpDownCount)
                //1.先畫背景色 輸出區域.
                g.FillRectangle(drawBrush,
                        0, this.Height - UserGridStyle.FooterHeight - hScrollBarHeight,
                        this.UserGridStyle.UpDownArrowColumnWidth, UserGridStyle.FooterHeight);
            drawBrush.Dispose();
            
            foreach (KeyValuePair<string,KnUserGridFooter> gridFooter in gridFooters)
            {
                //重繪所有Footer時, 或 有FixCountData, 就要重畫所有,  但只要有數據改變 才需要 重畫.
                if (!isRefreshFooter && !isDrawFixed && (!gridFooter.Value.IsChange || gridFooter.Value.FooterCacheValue == gridFooter.Value.FooterValue)) continue;

                //輸出footer數值 與 快取值 若一樣就不做任何動作 (因為每次輸出整個, 會導致重複畫一樣).
                this.DrawFooter(g, gridFooter.Value, hScrollBarHeight);
            }
        }

        /// <summary>
        /// 輸出 合計總和 ~ Footer
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawFooter(Graphics g, KnUserGridFooter gridFooter, int hScrollBarHeight)
        {
            if (!this.UserGridStyle.IsDrawFooter) return;

            // A footer is matched to the column whose key equals FooterName, and a missing column
            // draws nothing. The clip is that column's slice of the footer band. The slice is
            // filled with FooterBackColor, then a rounded panel is drawn inset by FooterMargin on
            // every side.
            if (!this.DictionaryGridColumns.ContainsKey(gridFooter.FooterName)) return;
            KnUserGridColumn gridColumn = this.DictionaryGridColumns[gridFooter.FooterName];
            //設置 畫線區域
            SolidBrush drawBrush = new SolidBrush(this.UserGridStyle.FooterBackColor);
            g.SetClip(new Rectangle(
                gridColumn.X, this.Height - UserGridStyle.FooterHeight - hScrollBarHeight,
                gridColumn.ColumnWidth, UserGridStyle.FooterHeight));

            //1.先畫背景色 輸出區域.
            g.FillRectangle(drawBrush,
                    gridColumn.X, this.Height - UserGridStyle.FooterHeight - hScrollBarHeight,
                    gridColumn.ColumnWidth, UserGridStyle.FooterHeight);

            
            //欄位 子 背景色
            drawBrush.Color = this.UserGridStyle.FooterDataBackColor;
            // Example: a column at X 100 that is 80 wide, with FooterMargin 3, gets a panel from x
            // 103 that is 74 wide. The panel is also 6 px shorter than FooterHeight.
            g.FillPolygon(drawBrush, KNDrawLibrary.GetRoundedRectangle(new Rectangle(
                                    gridColumn.X + this.UserGridStyle.FooterMargin,
                                    this.Height - UserGridStyle.FooterHeight - hScrollBarHeight + this.UserGridStyle.FooterMargin,
                                    gridColumn.ColumnWidth - this.UserGridStyle.FooterMargin * 2,
                                    UserGridStyle.FooterHeight - this.UserGridStyle.FooterMargin * 2), 1));

            string shownText = "";
            string titleText = "";

            //Symbol 使用符號, 
            //Count 使用計數, 
            //Total 使用合計, 

            //標題 文字
            titleText = KnEnumReflection.ReflectionFootType(gridFooter.FooterType, false);
            //內容 文字
            shownText = gridFooter.FooterValue.ToString(gridColumn.FooterFormat);

            //文字 顏色 
            drawBrush.Color = this.UserGridStyle.FooterDataForeColor;

            //輸出標題文字
            SizeF textSize = KnFontHelper.CalculateTextSize(g, titleText, this.UserGridStyle.HeaderUseFont);
            // The title is left-aligned 5 px inside the column, and the value is right-aligned 2
            // px from the column's right edge. Both are centred vertically in the band, with a 4
            // px downward bias.
            g.DrawString(titleText, this.UserGridStyle.FooterUserFont, drawBrush,
                gridColumn.X + 5, this.Height - UserGridStyle.FooterHeight - hScrollBarHeight +
                        (this.UserGridStyle.FooterHeight - textSize.Height + 4) / 2);
            //輸出文字
            textSize = KnFontHelper.CalculateTextSize(g, shownText, this.UserGridStyle.HeaderUseFont);
            // After drawing, FooterCacheValue is set to FooterValue. This lets DrawFooters skip
            // this footer until its value changes again.
            g.DrawString(shownText, this.UserGridStyle.FooterUserFont, drawBrush,
                gridColumn.X + gridColumn.ColumnWidth - textSize.Width - 2,
                this.Height - UserGridStyle.FooterHeight - hScrollBarHeight +
                     (this.UserGridStyle.FooterHeight - textSize.Height + 4) / 2);

            //防止下一次 同樣 的 footer 次序相同 (ex:第三次搜尋 後 又變成第一次搜尋).
            gridFooter.FooterCacheValue = gridFooter.FooterValue;

            drawBrush.Dispose();
        }

        /// <summary>
        /// 輸出 表頭 背景
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawHeaderGround(Graphics g)
        {
            //設置 畫線區域
            g.SetClip(new Rectangle(0, 0, this.Width,
                this.UserGridStyle.HeaderHeight));
            // Clears the whole header band to HeaderBackColor, limited by the clip set just
            // before. DrawRows calls this ahead of DrawHeaders so column captions land on a fresh
            // band.
            g.Clear(this.UserGridStyle.HeaderBackColor);
        }

        /// <summary>
        /// 輸出 表頭
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawHeaders(Graphics g, Dictionary<string, KnUserGridColumn> gridColumns, Font useFont)
        {
            //輸出色.
            Color drawBackColor;
            Rectangle drawRectangle;
            string titleText = string.Empty;

            // One brush and two pens are created and reused for every column. The brush colour is
            // switched between the fill, the header rule and the caption.
            SolidBrush drawBrush = new SolidBrush(this.UserGridStyle.HeaderBackColor);
            Pen drawReseauPen = new Pen(this.UserGridStyle.ReseauColor);
            Pen drawBorderPen = new Pen(this.UserGridStyle.BorderColor);



            this.DrawArrowHeader(g);

            // Hidden columns are skipped. Each visible column gets the same horizontal trimming as
            // the cells in DrawValueCell, clipped vertically to the header band, so scrolled
            // captions never cover the fixed columns' headers.
            foreach (KeyValuePair<string, KnUserGridColumn> column in gridColumns)
            {
                KnUserGridColumn gridColumn = column.Value;
                if (!gridColumn.Visible) continue;

                int clipTotalOffsetX;
                int clipDrawWidth;

                if (gridColumn.FixedType == GridColumnFixed.FixedLeft)
                {
                    clipTotalOffsetX = 0;
                    clipDrawWidth = column.Value.ColumnWidth;
                }
                else if (gridColumn.FixedType == GridColumnFixed.FixedRight)
                {
                    //超過    左邊-固定列結束 或 右邊-固定列開始
                    if (column.Value.X + column.Value.ColumnWidth < this.LeftFixColumnWidth) continue;

                    //左邊剩下 顯示 部份
                    clipTotalOffsetX = column.Value.X < this.LeftFixColumnWidth ? this.LeftFixColumnWidth - column.Value.X : 0;
                    clipDrawWidth = column.Value.ColumnWidth - clipTotalOffsetX;
                }
                else //不固定列.
                {
                    //超過 左邊-固定列結束 或 右邊-固定列開始
                    if (column.Value.X + column.Value.ColumnWidth < this.LeftFixColumnWidth ||
                        column.Value.X >= this.rightFixColumnStartX) continue;

                    //左邊剩下 顯示 部份
                    if (column.Value.X < this.LeftFixColumnWidth)
                    {
                        clipTotalOffsetX = this.LeftFixColumnWidth - column.Value.X;
                        clipDrawWidth = column.Value.ColumnWidth - clipTotalOffsetX;
                    }
                    //右邊剩下 顯示 部分
                    else if (column.Value.X + column.Value.ColumnWidth > this.rightFixColumnStartX)
                    {
                        clipTotalOffsetX = 0;
                        clipDrawWidth = this.rightFixColumnStartX - column.Value.X;
                    }
                    else //內部
                    {
                        clipTotalOffsetX = 0;
                        clipDrawWidth = column.Value.ColumnWidth;
                    }
                }

                //清除 垂直 超出 Header 底線外 的 部分
                g.SetClip(new Rectangle(column.Value.X + clipTotalOffsetX, 0,
                            clipDrawWidth, this.UserGridStyle.HeaderHeight));

                // drawRectangle is the column's full, untrimmed header rectangle. The clip set
                // above decides which part of it actually shows.
                drawRectangle = new Rectangle(gridColumn.X, 0,
                            gridColumn.ColumnWidth, this.UserGridStyle.HeaderHeight);
                
                //1.先畫背景色 輸出區域.
                drawBackColor = gridColumn.IsSelectToMove ? gridColumn.SelectBackColor : this.UserGridStyle.HeaderBackColor;
                drawBrush.Color = drawBackColor;
                g.FillRectangle(drawBrush, drawRectangle);

                //畫頭底線
                if (this.UserGridStyle.IsHeaderDrawLine)
                {
                    drawBrush.Color = this.UserGridStyle.HeaderLineColor;
                    g.FillRectangle(drawBrush, gridColumn.X, this.UserGridStyle.HeaderHeight - 1,
                        gridColumn.ColumnWidth, this.UserGridStyle.HeaderLineWidth);
                }

                //輸出 網格線 or 邊框
                if (this.UserGridStyle.IsUseReseau)
                {
                    // The grid-line outline is raised one pixel, like the cell outlines, so header
                    // and row lines meet. With a border enabled, only a top edge line is drawn for
                    // each column.
                    g.DrawRectangle(drawReseauPen, new Rectangle(drawRectangle.X, drawRectangle.Y - 1,
                        drawRectangle.Width, drawRectangle.Height));
                }
                if (this.UserGridStyle.IsDrawBorder)
                {
                    g.DrawLine(drawBorderPen, gridColumn.X, 0, gridColumn.X + gridColumn.ColumnWidth, 0);
                }

                //如果此欄 要被支出,是別的顏色.
                drawBackColor = gridColumn.IsSelectToMove ? this.UserGridStyle.SelectHeaderForeColor : this.UserGridStyle.HeaderForeColor;
                //判斷此欄是否有排序顯示
                titleText = gridColumn.IsSelectToSort ? gridColumn.Caption + KnEnumReflection.ReflectionSortType(gridColumn.ColumnSortType) : gridColumn.Caption;
                //表頭顯示 
                PointF drawPoint = this.GetDrawPoint(g, gridColumn, new Rectangle(gridColumn.X, 0,
                            gridColumn.ColumnWidth, this.UserGridStyle.HeaderHeight),
                            KnFontHelper.CalculateTextSize(g, titleText, useFont), false, gridColumn.HeaderAlignment);
                // When IsSelectToSort is set, the caption gets the sort marker from
                // ReflectionSortType appended. GetDrawPoint is called with isRow false, so
                // vertical centring uses HeaderHeight. The filter icon is then drawn into the same
                // rectangle.
                drawBrush.Color = drawBackColor;
                g.DrawString(titleText, useFont, drawBrush,
                    drawPoint);


                //繪製 列篩選 標示符號, 以表示 此列被 篩選中.
                this.DrawHeaderFiter(g, gridColumn, drawRectangle);

            }

            drawBrush.Dispose();
            drawReseauPen.Dispose();
            drawBorderPen.Dispose();

            #region 畫標題 將要加入的線.

            // After all captions, the first column in dictionary order flagged IsSelectToAdd gets
            // an insert marker. When no column matches, List.Find returns a default KeyValuePair,
            // whose Value is null, so nothing more is drawn.
            KnUserGridColumn gridMoveColumn = gridColumns.ToList().Find(a => a.Value.IsSelectToAdd).Value;
            if (gridMoveColumn == null) return;

            int leftX = 0;
            drawRectangle = new Rectangle(gridMoveColumn.X, 0, gridMoveColumn.ColumnWidth, this.Height);
            // The clip is the column's full width over the whole control height, so the marker
            // runs down through the rows. Its x position follows the same 4 px rule and clamping
            // as the cell marker. The two short diagonals form a downward point at the top of the
            // line.
            g.SetClip(drawRectangle);

            leftX = gridMoveColumn.IsSelectColumnInLeft ? gridMoveColumn.X + gridMoveColumn.ColumnWidth - 4 : gridMoveColumn.X + 4;
            if (leftX < this.LeftFixColumnWidth) leftX = this.LeftFixColumnWidth + 4;
            else if (leftX > this.rightFixColumnStartX) leftX = this.rightFixColumnStartX - 4;
            Pen linePen = new Pen(Color.White);
            g.DrawLine(linePen, leftX, 4, leftX, this.Height - 1);
            g.DrawLine(linePen, leftX - 4, 0, leftX, 4);
            g.DrawLine(linePen, leftX + 4, 0, leftX, 4);
            linePen.Dispose();
            #endregion
        }

        /// <summary>
        /// 畫頭底線
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawHeadLine(Graphics g)
        {
            // Draws a rule across the full control width at the bottom of the header, starting at
            // HeaderHeight minus one. It is clipped to the header band.
            if (!this.UserGridStyle.IsHeaderDrawLine) return;

            g.SetClip(new Rectangle(0, 0, this.Width,
                this.UserGridStyle.HeaderHeight));

            SolidBrush drawBrush = new SolidBrush(this.UserGridStyle.HeaderLineColor);
            g.FillRectangle(drawBrush, 0, this.UserGridStyle.HeaderHeight - 1,
                this.Width, this.UserGridStyle.HeaderLineWidth);
            drawBrush.Dispose();
        }

        /// <summary>
        /// 划上下箭头区的表头
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawArrowHeader(Graphics g)
        {
            // Extends the header rule under the arrow strip at the left. It is drawn only when
            // arrows and the header rule are both enabled and at least one column has width.
            if (!this.UserGridStyle.IsDrawUpDownCount) return;

            if (this.UserGridStyle.IsHeaderDrawLine && this.AllColumnWidth != 0)
            {
                SolidBrush drawBrush = new SolidBrush(this.UserGridStyle.HeaderLineColor);
                g.FillRectangle(drawBrush, 0, this.UserGridStyle.HeaderHeight - 1,
                    this.UserGridStyle.UpDownArrowColumnWidth, this.UserGridStyle.HeaderLineWidth);
                drawBrush.Dispose();
            }
        }

        private void DrawHeaderFiter(Graphics g, KnUserGridColumn gridColumn, Rectangle rectangle)
        {
            // The filter marker appears when filtering is allowed and the column either has a
            // filter status or is flagged IsSelectToFiter. It uses the highlight colour while the
            // mouse is over the filter.
            if (!this.UserGridStyle.IsAllowFiter) return;
            if (gridColumn.FiterStatus == ColumnFiterStatus.No && !gridColumn.IsSelectToFiter) return;

            Color iconColor = gridColumn.FiterStatus == ColumnFiterStatus.MouseInFiter ?
                this.UserGridStyle.FiterIconSelectColor : this.UserGridStyle.FiterIconColor;

            SolidBrush drawBrush = new SolidBrush(iconColor);
            // The triangle points downward. Example: a rectangle at X 100 that is 80 wide, with
            // FiterImageMargin 6 and FiterIconWidth 8, gives the points (174,3), (166,3) and
            // (170,8). It is drawn within whatever clip the caller has set.
            g.FillPolygon(drawBrush,new Point[] { new Point(rectangle.X + rectangle.Width - this.UserGridStyle.FiterImageMargin, 3),
                    new Point(rectangle.X + rectangle.Width - this.UserGridStyle.FiterImageMargin - this.UserGridStyle.FiterIconWidth, 3),
                    new Point(rectangle.X + rectangle.Width - this.UserGridStyle.FiterImageMargin - this.UserGridStyle.FiterIconWidth / 2, 8)});
        }

        /// <summary>
        /// 划边框
        /// </summary>
        /// <param name="g">影像</param>
        private void DrawBorder(Graphics g)
        {
            // Resets the clip to the whole control, then outlines it using Width and Height minus
            // one. Otherwise the right and bottom lines would fall one pixel outside the control.
            if (!this.UserGridStyle.IsDrawBorder) return;

            //設置 畫線區域
            g.SetClip(new Rectangle(0, 0, this.Width, this.Height));

            using (Pen drawBorderPen = new Pen(this.UserGridStyle.BorderColor))
            {
                g.DrawRectangle(drawBorderPen, new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            }
        }

        #endregion

        #region 輸出高度 寬度

        #region 計算位置 

        /// <summary>
        /// 取得文字繪製座標
        /// </summary>
        /// <param name="gridColumn">欄位 物件</param>
        /// <param name="rectRange">物件 外框</param>
        /// <param name="textSize">文字 總長度</param>
        /// <param name="isRow">是否在 行 區域 繪製</param>
        /// <returns></returns>
        private PointF GetDrawPoint(Graphics g, KnUserGridColumn gridColumn, Rectangle rectRange, SizeF textSize, bool isRow, GridColumnAlignment alignment)
        {
            //實際要繪製的座標 值.
            float y = ((isRow ? this.UserGridStyle.GridRowHeight : this.UserGridStyle.HeaderHeight) - textSize.Height + 2) / 2;
            // The vertical offset is based on GridRowHeight for rows or HeaderHeight for headers,
            // not on rectRange's height. Example: with row height 24 and text 14 px tall, y is (24
            // - 14 + 2) / 2 = 6. Left alignment adds TextMargin, right alignment subtracts the
            // text width and TextMargin from the right edge, and centre alignment ignores
            // TextMargin.
            if (alignment == GridColumnAlignment.Left)
                return new PointF(rectRange.X + gridColumn.TextMargin, rectRange.Y + y);
            else if (alignment == GridColumnAlignment.Right)
                return new PointF(rectRange.X + rectRange.Width - textSize.Width - gridColumn.TextMargin, rectRange.Y + y);
            else
                return new PointF(rectRange.X + (rectRange.Width - textSize.Width) / 2, rectRange.Y + y);
        }

        #endregion


        #endregion
        #endregion
        #endregion
    }
}
