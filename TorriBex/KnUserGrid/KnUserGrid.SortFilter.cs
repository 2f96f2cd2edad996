/*
 * Sorts, filters and exports the rows of a custom-drawn grid, pushes new or changed data into it,
 * and repaints it. Rows live in DictionaryGridRows and columns in DictionaryGridColumns. Sorting
 * rebuilds the row dictionary in the new order, and filtering sets each row's Visible flag. After
 * a sort, filter or insert, validRowCount and AllRowHeight are recomputed and the vertical scroll
 * bar goes back to the top. Repainting then goes through RefreshBitmap, a buffered full redraw, or
 * DrawBitmap, which draws only the changed rows. The push methods build new rows through
 * BuildNewGridRow and send existing keys to DrawChangeValues.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.BravaTor;
using IxveZa;
using TorriBex.KNScrollBar;

namespace TorriBex.KnUserGrid
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 实时表格
    /// </summary>
    public partial class KnUserGrid : UserControl
    {
        #region 涉及的区分取值的模块

        /// <summary>
        /// Picks the value that stands for a cell's displayed content, based on its column's data
        /// type. String and Number cells give Text, Check cells give IsChecked and Image cells give
        /// ShowImage. Any other type gives null.
        /// </summary>
        private object GetRowCellText(KnUserCell rowColumn)
        {
            switch (GetColumnDataType(rowColumn.ColumnName))
            {
                case GridColumnDataType.String:
                    return rowColumn.Text;
                case GridColumnDataType.Check:
                    return rowColumn.IsChecked;
                case GridColumnDataType.Image:
                    return rowColumn.ShowImage;
                case GridColumnDataType.Number:
                    return rowColumn.Text;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same type switch as GetRowCellText, except that String and Number cells give the cell's
        /// Value instead of its Text.
        /// </summary>
        private object GetRowCellValue(KnUserCell rowColumn)
        {
            switch (GetColumnDataType(rowColumn.ColumnName))
            {
                case GridColumnDataType.String:
                    return rowColumn.Value;
                case GridColumnDataType.Check:
                    return rowColumn.IsChecked;
                case GridColumnDataType.Image:
                    return rowColumn.ShowImage;
                case GridColumnDataType.Number:
                    return rowColumn.Value;
                default:
                    return null;
            }
        }

        /// <summary>
        /// value must not be null for the text types, must be a number for the Double columns and
        /// must be a bool or an Image for the Boolean and image columns, or the cast or ToString
        /// throws.
        /// </summary>
        private void SetRowCellValue(KnUserCell rowColumn, object value)
        {
            switch (GetColumnDataType(rowColumn.ColumnName))
            {
                case GridColumnDataType.String:
                    // DisplayText is set straight to the raw text. No StringFormat is applied at
                    // this point.
                    rowColumn.Text = value.ToString();
                    rowColumn.DisplayText = rowColumn.Text;
                    break;
                case GridColumnDataType.Check:
                    rowColumn.IsChecked = (bool)value;
                    break;
                case GridColumnDataType.Image:
                    rowColumn.ShowImage = (Image)value;
                    break;
                case GridColumnDataType.Number:
                    // The conversion runs before Text is touched, so if it throws the cell keeps
                    // its old Text. For example, a double 3.5 gives Value 3.5, Text "3.5" and
                    // DisplayText "3.5".
                    rowColumn.Value = Convert.ToDouble(value);
                    rowColumn.Text = value.ToString();
                    rowColumn.DisplayText = rowColumn.Text;
                    break;
            }
        }
        #endregion

        #region 加载样式

        /// <summary>
        /// 设置滚动条样式
        /// </summary>
        /// <param name="isHorizon">指定scrollbar水平还是垂直</param>
        /// <param name="scrollBarStyle"></param>
        public void SetScrollBarStyle(bool isHorizon, KnScrollBarStyle scrollBarStyle)
        {
            if (isHorizon)
                KnHScrollBar.SetScrollBarStyle(scrollBarStyle);
            else
                KnVScrollBar.SetScrollBarStyle(scrollBarStyle);
        }

        #endregion

        #region 通过接口操作内部的方法
        /// <summary>
        /// 执行排序
        /// </summary>
        /// <param name="columnName">列名</param>
        public void GridRowSort(string columnName)
        {
            var gridColumn = SearchColumnByName(columnName);

            if (gridColumn == null)
                return;
            // Toggles the sort direction. An unsorted or ascending column is sorted descending,
            // and a descending one ascending, so the first sort of a column is descending. Any
            // other ColumnSortType value does nothing.
            switch (gridColumn.ColumnSortType)
            {
                case GridSortType.No:
                    GridRowSort(gridColumn, GridSortType.Descend);
                    break;
                case GridSortType.Ascend:
                    GridRowSort(gridColumn, GridSortType.Descend);
                    break;
                case GridSortType.Descend:
                    GridRowSort(gridColumn, GridSortType.Ascend);
                    break;
            }
        }
        /// <summary>
        /// 执行排序
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="sortType">排序类型</param>
        public void GridRowSort(string columnName, GridSortType sortType)
        {
            var gridColumn = SearchColumnByName(columnName);

            // An unknown column name is ignored silently, with no sort and no repaint.
            if (gridColumn == null)
                return;
            GridRowSort(gridColumn, sortType);
        }
        /// <summary>
        /// 执行排序
        /// </summary>
        /// <param name="gridColumn">列名</param>
        /// <param name="sortType">排序类型</param>
        public void GridRowSort(KnUserGridColumn gridColumn, GridSortType sortType)
        {
            // Returns before ColumnSortType changes, so a column that disallows sorting keeps its
            // previous sort state.
            if (!gridColumn.IsAllowColumnSort)
                return;
            gridColumn.ColumnSortType = sortType;

            Dictionary<string, KnUserGridRow> orderBy;
            // Number columns compare the cell Value and all others compare Text. Text order would
            // put "10" before "9" when ascending. The cell is fetched through the ColumnNameList
            // indexer, unlike the filter code, which uses SearchFromColumnNameList and allows a
            // missing cell.
            if (gridColumn.ColumnDataType == GridColumnDataType.Number)
            {
                // ToDictionary copies the sorted sequence into a new dictionary right away.
                // OrderBy is deferred, so without this copy the later Clear would empty the source
                // before it was read.
                orderBy = sortType == GridSortType.Ascend ? DictionaryGridRows.OrderBy(a => a.Value.ColumnNameList[gridColumn.Name].Value).ToDictionary(p => p.Key, p => p.Value) : DictionaryGridRows.OrderByDescending(a => a.Value.ColumnNameList[gridColumn.Name].Value).ToDictionary(p => p.Key, p => p.Value);
            }
            else
            {
                orderBy = sortType == GridSortType.Ascend ? DictionaryGridRows.OrderBy(a => a.Value.ColumnNameList[gridColumn.Name].Text).ToDictionary(p => p.Key, p => p.Value) : DictionaryGridRows.OrderByDescending(a => a.Value.ColumnNameList[gridColumn.Name].Text).ToDictionary(p => p.Key, p => p.Value);
            }

            // The rows are removed and added back one by one in sorted order. Every later walk
            // over DictionaryGridRows in this file, including export and filtering, then sees the
            // sorted sequence.
            DictionaryGridRows.Clear();

            foreach (var item in orderBy)
            {
                AddRow(item.Key, item.Value);
            }
            // Every column first gets IniIsSelectToSort, and then only the sorted column is marked
            // IsSelectToSort. The column list is copied with ToList before the loop.
            foreach (var column in DictionaryGridColumns.ToList())
            {
                IniIsSelectToSort(column);
            }
            gridColumn.IsSelectToSort = true;

            RefreshBitmap();
        }
         /// <summary>
        /// 执行筛选的窗口
        /// </summary>
        public void GridRowFiter()
        {
            #region 先将全部行设置为不可见
            // Every row starts hidden, and only rows that pass every filter are shown again.
            // Unlike GridViewFiter, this path neither rebuilds DataIndexBlindKeys nor recomputes
            // IsOddRow.
            DictionaryGridRows.ToList().ForEach(a => a.Value.Visible = false);
            #endregion

            #region 先过滤第一次判断出来的非筛选列
            // Starts from the full row dictionary and narrows it once per filtering column. Each
            // pass builds a new dictionary, so DictionaryGridRows itself is not modified. If no
            // column filters, the variable still points to DictionaryGridRows and every row
            // becomes visible.
            var RowIndexBlindKees = DictionaryGridRows;
            foreach (var gridColumn in DictionaryGridColumns)
            {
                if (!gridColumn.Value.IsSelectToFiter)
                    continue;
                RowIndexBlindKees =
                    RowIndexBlindKees.Where(a =>
                                            {
                                                // A row passes only if it has a cell for the column
                                                // and that cell's Text is in FiterValues. For
                                                // example, with column A filtered to {"x"} and
                                                // column B to {"1","2"}, a row with A="x" and B="3"
                                                // is dropped at B.
                                                KnUserCell result = a.Value.SearchFromColumnNameList(gridColumn.Value.Name);
                                                if (result == null)
                                                    return false;
                                                return gridColumn.Value.FiterValues.Contains(result.Text);
                                            })
                                     .ToDictionary(p => p.Key, p => p.Value);
            }
            #endregion

            #region 设置新获取的切片行为可用的
            foreach (var index in RowIndexBlindKees)
            {
                if (!DictionaryGridRows.ContainsKey(index.Key))
                    continue;
                DictionaryGridRows[index.Key].Visible = true;
            }
            #endregion

            #region 重新设置图形会获取到的数据区域
            // Only rows marked visible count toward the scrollable height.
            validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
            // Total height is visible rows times row height, plus the header, plus the footer when
            // one is drawn. For example, 10 rows of 20 px, a 30 px header and a 25 px footer give
            // 10*20+30+25 = 255.
            AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);

            #endregion

            #region 重置垂直滚动条
            // The scroll position goes back to the top because the filtered content may be much
            // shorter than the old scroll offset.
            KnVScrollBar.SetValue(0);
            KnVScrollBar.LastMouseSelectValue = 0f;
            #endregion
            UpdateRowsRanges();

            #region 打开图形
            int bottomScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            // Passes the viewport height next to the content height. For example, Height 300 minus
            // a 30 px header, a 17 px horizontal bar and a 25 px footer leaves 228 px of viewport
            // for 200 px of rows.
            GridSetValid(false, (Height - UserGridStyle.HeaderHeight - bottomScrollHeight - footerHeight), (validRowCount) * UserGridStyle.GridRowHeight);

            RefreshBitmap();
            #endregion
        }
        /// <summary>
        /// 普通筛选调用的代码
        /// </summary>
        private void GridViewFiter()
        {
            // If no column is filtering, every row is shown without calling RowCheckoutFiter.
            bool hasFilter = false;
            foreach (var gridColumn in DictionaryGridColumns)
            {
                if (gridColumn.Value.IsSelectToFiter)
                {
                    hasFilter = true;
                    break;
                }
            }

            // DataIndexBlindKeys is rebuilt from scratch and ends up holding only visible rows, in
            // dictionary order.
            DataIndexBlindKeys.Clear();

            foreach (var dicRow in DictionaryGridRows)
            {
                bool needShow = true;
                if (hasFilter)
                {
                    needShow = RowCheckoutFiter(dicRow.Value);
                }
                dicRow.Value.Visible = needShow;
                // Striping is based on how many visible rows were added so far, so stripes
                // alternate over visible rows only. For example, if A is shown, B hidden and C
                // shown, A is odd (count 0) and B and C are both even (count 1). A hidden row
                // takes the flag of the next visible position.
                dicRow.Value.IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1;
                if (!needShow)
                    continue;
                // The count has not changed since the row's own flag was set, so the index entry
                // gets the same IsOddRow as the row.
                DataIndexBlindKeys.Add(new KnBlindData { Key = dicRow.Key, IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1 });
            }

            validRowCount = DataIndexBlindKeys.Count;
            AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
            KnVScrollBar.SetValue(0);
            KnVScrollBar.LastMouseSelectValue = 0f;
            int bottomScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            GridSetValid(false, (Height - UserGridStyle.HeaderHeight - bottomScrollHeight - footerHeight), (validRowCount) * UserGridStyle.GridRowHeight);

            RefreshBitmap();

        }
        /// <summary>
        /// 清除所有列的筛选
        /// </summary>
        public void ClearRowFiter()
        {
            // Each column gets a fresh empty FiterValues list, and its filtering flag is turned
            // off.
            DictionaryGridColumns.ToList().ForEach(a =>
                                                       {
                                                           a.Value.FiterValues = new List<string>();
                                                           a.Value.IsSelectToFiter = false;
                                                       });

            DataIndexBlindKeys.Clear();

            foreach (var dicRow in DictionaryGridRows)
            {
                dicRow.Value.Visible = true;
                // Every row is shown and stripes strictly alternate: the first row is odd, the
                // second even, and so on.
                dicRow.Value.IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1;
                DataIndexBlindKeys.Add(new KnBlindData { Key = dicRow.Key, IsOddRow = (DataIndexBlindKeys.Count + 1) % 2 == 1 });
            }

            validRowCount = DataIndexBlindKeys.Count;
            AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);

            KnVScrollBar.SetValue(0);
            KnVScrollBar.LastMouseSelectValue = 0f;
            int bottomScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            GridSetValid(false, (Height - UserGridStyle.HeaderHeight - bottomScrollHeight - footerHeight), (validRowCount) * UserGridStyle.GridRowHeight);
            RefreshBitmap();
        }
        /// <summary>
        /// 设置行的格式
        /// </summary>
        /// <param name="rowKey"></param>
        /// <param name="stringFormat"></param>
        public void SetGridRowStringFormat(string rowKey, string stringFormat)
        {
            // An unknown row key is ignored. Otherwise the format goes on every cell of the row.
            if (!DictionaryGridRows.ContainsKey(rowKey))
                return;
            foreach (var rowColumn in DictionaryGridRows[rowKey].ColumnNameList)
            {
                rowColumn.Value.StringFormat = stringFormat;
            }
        }
        /// <summary>
        /// 设置单元格格式
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="rowKey"></param>
        /// <param name="stringFormat"></param>
        public void SetGridRowCellStringFormat(string columnName, string rowKey, string stringFormat)
        {
            if (!DictionaryGridRows.ContainsKey(rowKey))
                return;
            var result = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            // A missing row or column leaves everything unchanged. Neither setter repaints.
            if (result == null)
                return;
            result.StringFormat = stringFormat;
        }
        /// <summary>
        /// 导出数据到指定路径的文件中
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool ExportDataToExcle(string filePath, string fileName)
        {
            // An empty column set returns false and sets ErrorMessage, and no file is created.
            if (DictionaryGridColumns.Count == 0)
            {
                ErrorMessage = "调用ExportDataToExcle时，当前表格的列对象数量为0，无法进行导出数据操作。";
                IxveZa.Write(IxveZaEnum.INFO, "[KnGrid] 调用ExportDataToExcle时，当前表格的列对象数量为0，无法进行导出数据操作。");
                return false;
            }
            // Writes one file per entry in saveFileEncodings, with the encoding's BodyName in
            // parentheses before the file name. For example, "out" and "a.csv" with UTF-8 give
            // "out\(utf-8)a.csv". FileMode.Create overwrites any existing file. IO exceptions are
            // not caught, so true means every file was written.
            foreach (var encoding in saveFileEncodings)
            {
                string newFile = filePath + "\\(" + encoding.BodyName +
                                 ")" + fileName;
                using (FileStream fs = new FileStream(newFile, FileMode.Create, FileAccess.Write))
                {
                    StreamWriter sw = new StreamWriter(fs, encoding);

                    foreach (var column in DictionaryGridColumns)
                    {
                        // Column captions form the header line. Every field, including the last,
                        // is followed by a comma, so each line ends with a comma.
                        sw.Write(column.Value.Caption);
                        sw.Write(",");
                    }
                    sw.WriteLine("");
                    // Every row is exported, including rows hidden by a filter, in the current
                    // dictionary order.
                    foreach (var rowColumns in DictionaryGridRows) //向excle文件中写数据集信息
                    {
                        foreach (var column in DictionaryGridColumns)
                        {
                            var cell = rowColumns.Value.SearchFromColumnNameList(column.Value.Name);
                            // A row without a cell for a column gets an empty field, so the
                            // columns stay aligned. Cells give their DisplayText, not their Value.
                            object tempV = cell == null ? "" : cell.DisplayText;
                            sw.Write(tempV);
                            sw.Write(",");
                        }
                        sw.WriteLine("");
                    }
                    // The writer is flushed and closed inside the using block, before the
                    // FileStream is disposed.
                    sw.Flush();
                    sw.Close();
                }
            }
            return true;
        }
        /// <summary>
        /// 设置为允许绘制
        /// </summary>
        public void SetAllowPaint(bool allowPaint)
        {
            // RefreshBitmap returns without drawing while firstPaint is false.
            firstPaint = allowPaint;
        }
        #endregion

        public void DealEditControl()
        {
            EnterNumberText();
        }
        /// <summary>
        /// 设置表格样式
        /// </summary>
        /// <param name="style"></param>
        public void SetGridUserStyle(KnGridStyle style)
        {
            // After the style is copied in, BackColor is read from UserGridStyle, so the control's
            // background follows it.
            KnClassPropertyHelper.AssignmentClass(style, UserGridStyle);
            BackColor = UserGridStyle.GridBackColor;
        }
        /// <summary>
        /// 设置表格列的记载样式属性
        /// </summary>
        /// <param name="style"></param>
        public void SetGridStyle(KnGridStyle style)
        {
            // Only ForeColor is changed on the columns. The scroll bars, tool strip and filter
            // form get their own parts of the style, and then OnInvalidate asks for a repaint.
            foreach (var column in DictionaryGridColumns)
            {
                column.Value.ForeColor = style.GridForeColor;
            }
            SetScrollBarStyle(true, style.GridHScrollBarStyle);
            SetScrollBarStyle(false, style.GridVScrollBarStyle);
            SetToolStripStyle(style.toolStripStyle);
            SetFiterFormStyle(style.fiterFormStyle);
            OnInvalidate();
        }
        /// <summary>
        /// 设置指定的列的样式
        /// </summary>
        /// <param name="gridColumnStyles"></param>
        public void SetGridColumnsStyle( Dictionary<string, KnGridColumnStyle> gridColumnStyles, KnGridStyle style, List<string> noEffectFontColumnsList)
        {
            // Keys that do not name an existing grid column are skipped. ForeColor is set both on
            // the grid column and on the passed style entry. Columns whose style Name is in
            // noEffectFontColumnsList keep their font. Nothing here repaints.
            foreach (var column in gridColumnStyles)
            {
                if (!DictionaryGridColumns.ContainsKey(column.Key))
                    continue;
                DictionaryGridColumns[column.Key].ForeColor = style.GridForeColor;
                column.Value.ForeColor = style.GridForeColor;
                if(noEffectFontColumnsList.Contains(column.Value.Name))
                    continue;
                DictionaryGridColumns[column.Key].ColumnUseFont = style.RowUseFont;
                column.Value.ColumnUseFont = style.RowUseFont;
            }
        }
        /// <summary>
        /// 设置DEMO样式
        /// </summary>
        /// <param name="style"></param>
        public void SetDemoStyle(KnGridStyle style)
        {
            // The column font is set inside the row loop, so it is assigned once per row. With no
            // rows, neither colors nor fonts change.
            foreach (var rowColumns in DictionaryGridRows)
            {
                foreach (var column in DictionaryGridColumns)
                {
                    SetRowColumnColor(column.Value, rowColumns.Value, style.GridForeColor);
                    column.Value.ColumnUseFont = style.RowUseFont;
                }
            }
        }
        /// <summary>
        /// 获取当前表格的所有列的名称集合
        /// </summary>
        /// <returns></returns>
        public List<string> GetColumnNames()
        {
            List<string> result = new List<string>();
            // Returns a new list, so later column changes do not alter it.
            result = DictionaryGridColumns.Values.Select(a => a.Name).ToList();
            return result;
        }
        /// <summary>
        /// Returns a snapshot of the row keys in current dictionary order, which after GridRowSort
        /// is the sorted order.
        /// </summary>
        public List<string> GetRowKeys()
        {
            List<string> result = new List<string>();
            result = DictionaryGridRows.Keys.ToList();
            return result;
        }
        /// <summary>
        /// The list is new, but it holds the grid's own row objects, so changes to them affect the
        /// grid.
        /// </summary>
        public List<KnUserGridRow> GetRowValues()
        {
            List<KnUserGridRow> result = new List<KnUserGridRow>();
            result = DictionaryGridRows.Values.ToList();
            return result;
        }
        /// <summary>
        /// 获取当前表格的列的数量
        /// </summary>
        /// <returns></returns>
        public int GetColumnCount()
        {
            int x = 0;
            x = DictionaryGridColumns.Count;
            return x;
        }
        /// <summary>
        /// 获取当前列的样式集合
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, KnGridColumnStyle> GetGridColumnsStyle()
        {
            // Each column's properties are copied into a fresh KnGridColumnStyle under the same
            // key. The result can be passed back to SetGridColumnsStyle.
            Dictionary<string, KnGridColumnStyle> x = new Dictionary<string, KnGridColumnStyle>();
            foreach (var column in DictionaryGridColumns)
            {
                KnGridColumnStyle newColumnStyle = new KnGridColumnStyle();
                KnClassPropertyHelper.AssignmentClass(column.Value, newColumnStyle);
                x.Add(column.Key, newColumnStyle);
            }
            return x;
        }
        /// <summary>
        /// 获取一个DataTable，内部的数据只包含列的定义
        /// </summary>
        /// <returns></returns>
        public DataTable GetColumnsTable()
        {
            // Builds an empty table with one string column per grid column name, in GetColumnNames
            // order.
            DataTable table = new DataTable();
            foreach (var column in GetColumnNames())
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }
        #region 私有方法

        /// <summary>
        /// 绘制部分数据
        /// </summary>
        /// <param name="ChangedRows"></param>
        private void DrawBitmap(Dictionary<string, KnUserGridRow> ChangedRows,bool isDrawHeader, bool isRefreshFooter)
        {
            // Partial repaint. Nothing happens when there are no changed rows, no window handle
            // yet, or FinishReceiveCacheData is false.
            if (ChangedRows.Count == 0)
                return;
            //解决当窗体关闭产生操作异常
            if (!IsHandleCreated)
            {
                return;
            }
            if (!FinishReceiveCacheData)
                return;
            int bottomScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            // Scroll bars are hidden here when the content fits, but never shown here.
            if (AllRowHeight + bottomScrollHeight <= Height)
            {
                ShowVScrollBar(false);
            }
            if (AllColumnWidth <= Width)
            {
                ShowHScrollBar(false);
            }
            // Draws straight onto the control's surface without an off-screen buffer. The rows are
            // clipped above the footer and horizontal bar, and then the footer strip is clipped
            // and drawn.
            Graphics g = CreateGraphics();
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.SetClip(new Rectangle(0, 0, Width + 1, Height - footerHeight - bottomScrollHeight));
            DrawRows(g, ChangedRows, isDrawHeader);
            g.SetClip(new Rectangle(0, Height - footerHeight - bottomScrollHeight, Width + 1, UserGridStyle.FooterHeight));
            DrawFooters(g, DictionaryGridFooter, isRefreshFooter, false, bottomScrollHeight);
            DrawBorder(g);
            g.Dispose();
        }

        /// <summary>
        /// 绘制数据
        /// </summary>
        public void RefreshBitmap()
        {
            // Full repaint. It returns early for a zero size, painting not yet allowed, no handle,
            // data not ready, or a hidden control.
            if (Width == 0 || Height == 0)
                return;

            if (!firstPaint)
            {
                return;
            }
            if (!IsHandleCreated)
            {
                return;
            }
            if (!FinishReceiveCacheData)
            {
                return;
            }
            if (!Visible)
            {
                return;
            }

            int bottomScrollHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footerHeight = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            if (AllRowHeight + bottomScrollHeight <= Height)
            {
                ShowVScrollBar(false);
            }
            if (AllColumnWidth <= Width)
            {
                ShowHScrollBar(false);
                // Once the columns fit, the horizontal offset is reset to 0 so that no stale
                // scroll offset stays applied.
                HScrollBarValue = 0;
            }
            Graphics g = CreateGraphics();
            // Everything is drawn into an off-screen buffer and copied to the screen in one Render
            // call.
            BufferedGraphicsContext currentContext = new BufferedGraphicsContext();
            BufferedGraphics myBuffer = currentContext.Allocate(g, new Rectangle(new Point(0, 0), Size));
            Graphics graphics = myBuffer.Graphics;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            graphics.Clear(UserGridStyle.GridBackColor);
            //设置裁剪区域并绘制相关信息
            graphics.SetClip(new Rectangle(0, 0, Width + 1, Height - footerHeight - bottomScrollHeight));
            DrawGridViews(graphics);


            graphics.SetClip(
                new Rectangle(0, Height - footerHeight - bottomScrollHeight, Width + 1, UserGridStyle.FooterHeight));
            // All footers are drawn first. Footers of fixed columns are then drawn again with
            // different flags, on top of the first pass.
            DrawFooters(graphics, DictionaryGridFooter, true, false, bottomScrollHeight);
            DrawFooters(graphics, DictionaryGridFooter.Where(a => a.Value.RefrenceGridColumn.FixedType!=GridColumnFixed.NoFixed).ToDictionary(p => p.Key, p => p.Value),false, true, bottomScrollHeight);

            DrawBorder(graphics);
            // The buffer is rendered before any object is disposed. The buffer's Graphics, the
            // context and the screen Graphics are then released.
            myBuffer.Render(g);
            myBuffer.Dispose();
            graphics.Dispose();
            currentContext.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// 主线中推送数据
        /// </summary>
        /// <param name="data"></param>
        public void PushData(Dictionary<string, DataRow> data)
        {
            // DicChangedRows ends up with only the rows created by this call. Updated rows are
            // handled by DrawChangeValues and are not added.
            DicChangedRows.Clear();

            foreach (var item in data)
            {
                DataRow row = item.Value;
                if (!DictionaryGridRows.ContainsKey(item.Key))
                {
                    KnUserGridRow gridRow = new KnUserGridRow();
                    BuildNewGridRow(gridRow, item.Key, row, "");
                    DicChangedRows.Add(item.Key, gridRow);

                    // The visible-row count is recounted after each new row, so the heights stay
                    // current during the loop.
                    validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                    AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                }
                else
                {
                    DrawChangeValues(DictionaryGridRows[item.Key], item.Value);
                }

            }
            // If every key already existed, the method returns here. isFirstPushData stays set,
            // and there is no redraw beyond DrawChangeValues.
            if (DicChangedRows.Count == 0)
                return;
            // When new rows go first, row ranges are recomputed by index and the whole grid is
            // redrawn. Otherwise only the new rows are drawn, and the header is drawn too on the
            // first push.
            if (UserGridStyle.IsAddRowAtFirst)
            {
                UpdateRowsRangesByRowIndex();
                RefreshBitmap();
            }
            else
            {
                DrawBitmap(DicChangedRows, isFirstPushData, true);
            }
            //加载进来
            if (isFirstPushData)
                isFirstPushData = false;
        }

        /// <summary>
        /// 任意线程推送数据
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="type"></param>
        public void PushData(Dictionary<string, DataRow> datas, GridPushDataType type)
        {
            // Same insert-or-update split as the other overload, but with no drawing at all, so
            // the caller must repaint.
            foreach (var item in datas)
            {
                DataRow row = item.Value;
                if (!DictionaryGridRows.ContainsKey(item.Key))
                {
                    KnUserGridRow gridRow = new KnUserGridRow();
                    BuildNewGridRow(gridRow, item.Key, row, "");

                    // Unlike the other overloads, the row count comes from DataIndexBlindKeys
                    // instead of from counting visible rows.
                    validRowCount =  DataIndexBlindKeys.Count;
                    AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                }
                else
                {
                    DrawChangeValues(DictionaryGridRows[item.Key], item.Value);
                }
            }
            // Here isFirstPushData is cleared even when every key already existed.
            if (isFirstPushData)
                isFirstPushData = false;
        }
        /// <summary>
        /// 推送单行数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        public void PushData(string key, DataRow data)
        {
            // A single row: a new key gets a row built and the heights recomputed, and an existing
            // key only gets DrawChangeValues.
            DicChangedRows.Clear();
            if (!DictionaryGridRows.ContainsKey(key))
            {
                KnUserGridRow gridRow = new KnUserGridRow();
                BuildNewGridRow(gridRow, key, data, "");
                validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                AllRowHeight = validRowCount*UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                // Inserting at the top recomputes ranges and asks for a full repaint through
                // OnInvalidate. Otherwise only the new row is drawn, with the header drawn too on
                // the first push.
                if (UserGridStyle.IsAddRowAtFirst)
                {
                    UpdateRowsRangesByRowIndex();
                    OnInvalidate();
                }
                else
                {
                    DicChangedRows.Add(key, gridRow);
                    DrawBitmap(DicChangedRows, isFirstPushData, true);
                }
                if (isFirstPushData)
                    isFirstPushData = false;
            }
            else
            {
                // Updating an existing row leaves isFirstPushData and the row heights unchanged.
                DrawChangeValues(DictionaryGridRows[key], data);
            }
        }
        #endregion
    }
}
