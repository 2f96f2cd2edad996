/*
 * Sorts, filters, exports, restyles and draws the grid's rows, and takes new data rows pushed in
 * from outside. Rows live in DictionaryGridRows under string keys, and columns live in
 * DictionaryGridColumns. Sorting rebuilds the row dictionary in the new order, and filtering only
 * switches each row's Visible flag. After either change, the code recounts the visible rows,
 * recomputes AllRowHeight, recalculates the row ranges and calls RefreshBitmap. RefreshBitmap
 * repaints everything through an off-screen buffer, while DrawBitmap paints only a given set of
 * rows straight onto the control. PushData adds unseen keys as new rows and hands known keys to
 * DrawChangeValues.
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
using TorriBex.KNScrollBar;
using IxveZa;

namespace TorriBex.KNGrid
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 自定义表格类
    /// </summary>
    public partial class KnGrid : UserControl
    {
        #region 私有方法
        /// <summary>
        /// 根据单元格对象的数据类型,以及格式化字符串，返回转换成对应实际类型的格式化数据
        /// </summary>
        /// <param name="rowColumn">单元格对象</param>
        /// <returns>对应实际类型的格式化数据</returns>
        private object GetRowCellText(KnRowContainColumnName rowColumn)
        {
            // Number cells return their Text here, and null is returned for any type not listed.
            GridColumnDataType dataType = GetColumnDataType(rowColumn.ColumnName);
            switch (dataType)
            {
                case GridColumnDataType.String:
                    return rowColumn.Text;
                // Check and Image cells give the same objects here as in GetRowCellValue, so the
                // two getters differ only for String and Number cells.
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
        /// 根据单元格对象的数据类型,返回转换成对应实际类型值
        /// </summary>
        /// <param name="rowColumn">单元格对象</param>
        /// <returns>返回对应实际类型的未格式化数据的值</returns>
        private object GetRowCellValue(KnRowContainColumnName rowColumn)
        {
            // Only text and number cells return the raw Value.
            GridColumnDataType dataType =GetColumnDataType(rowColumn.ColumnName);
            switch (dataType)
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
        /// 根据单元格对象的数据类型,赋值参数类型的值
        /// </summary>
        /// <param name="rowColumn">单元格对象</param>
        /// <param name="value">要赋值到单元格的值</param>
        private void SetRowCellValue(KnRowContainColumnName rowColumn, object value)
        {
            GridColumnDataType dataType = GetColumnDataType(rowColumn.ColumnName);
            // The column's declared data type, not the runtime type of value, picks the
            // conversion. A value that does not fit that type makes the conversion throw.
            switch (dataType)
            {
                case GridColumnDataType.String:
                    // A null value throws on ToString. Text is copied to DisplayText, so a String
                    // cell shows the raw text without applying StringFormat.
                    rowColumn.Text = value.ToString();
                    rowColumn.DisplayText = rowColumn.Text;
                    break;
                case GridColumnDataType.Check:
                    // This is an unboxing cast, so value must be a boxed bool. Any other type, or
                    // null, throws InvalidCastException.
                    rowColumn.IsChecked = (bool)value;
                    break;
                case GridColumnDataType.Image:
                    rowColumn.ShowImage = (Image)value;
                    break;
                // Number cells take the number as Value and its text as Text and DisplayText.
                case GridColumnDataType.Number:
                    rowColumn.Value = Convert.ToDouble(value);
                    rowColumn.Text = value.ToString();
                    rowColumn.DisplayText = rowColumn.Text;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 设置滚动条样式
        /// </summary>
        /// <param name="isHorizon">是否水平</param>
        /// <param name="scrollBarStyle">滚动条样式</param>
        public void SetScrollBarStyle(bool isHorizon, KnScrollBarStyle scrollBarStyle)
        {
            // True targets KnHScrollBar and false targets KnVScrollBar. Only the scroll bar's
            // style changes here, and nothing is redrawn.
            if (isHorizon) { KnHScrollBar.SetScrollBarStyle(scrollBarStyle); }
            else { KnVScrollBar.SetScrollBarStyle(scrollBarStyle); }
        }

        /// <summary>
        /// 更改表格行排序的排序模式
        /// </summary>
        /// <param name="columnName">排序的列名</param>
        public void GridRowSort(string columnName)
        {

            // An unknown column name is ignored without any error.
            KnUserGridColumn gridColumn = SearchColumnByName(columnName);
            if (gridColumn == null) return;

            // This cycles the sort on repeated calls. An unsorted column goes to Descend first,
            // and after that each call swaps between Descend and Ascend. An enum value not listed
            // here leaves the sort as it is.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// 设置某列的排序模式
        /// </summary>
        /// <param name="columnName">排序的列名</param>
        /// <param name="sortType">排序模式</param>
        public void GridRowSort(string columnName, GridSortType sortType)
        {
            KnUserGridColumn gridColumn = SearchColumnByName(columnName);
            // This overload only resolves the name, and an unknown name makes the call do nothing.
            if (gridColumn == null) return;
            GridRowSort(gridColumn, sortType);
        }

        /// <summary>
        /// 进行排序
        /// </summary>
        /// <param name="gridColumn">某列</param>
        /// <param name="sortType">排序模式</param>
        public void GridRowSort(KnUserGridColumn gridColumn, GridSortType sortType)
        {
            // A column that does not allow sorting keeps its previous ColumnSortType, and the rows
            // stay in their current order.
            if (!gridColumn.IsAllowColumnSort)
                return;

            // The requested mode is stored before sorting. Any sortType other than Ascend,
            // including GridSortType.No, goes down the descending branch below.
            gridColumn.ColumnSortType = sortType;
            Dictionary<string, KnUserGridRow> dict;
            if (gridColumn.ColumnDataType == GridColumnDataType.Number)
            {
                // Number columns sort by the cell's Value and every other type sorts by its Text,
                // so a numeric text in a String column is ordered as strings: "10" sorts before "9" when
                // ascending. Rows whose cell is missing from ColumnNameList make the key lookup
                // throw.
                dict = sortType == GridSortType.Ascend ? DictionaryGridRows.OrderBy(a => a.Value.ColumnNameList[gridColumn.Name].Value).ToDictionary(p => p.Key, p => p.Value) : DictionaryGridRows.OrderByDescending(a => a.Value.ColumnNameList[gridColumn.Name].Value).ToDictionary(p => p.Key, p => p.Value);
            }
            else
            {
                // ToDictionary copies the ordered rows into a new dictionary before
                // DictionaryGridRows is cleared. Without that copy, the re-add loop would read
                // from the collection being emptied.
                dict = sortType == GridSortType.Ascend ? DictionaryGridRows.OrderBy(a => a.Value.ColumnNameList[gridColumn.Name].Text).ToDictionary(p => p.Key, p => p.Value) : DictionaryGridRows.OrderByDescending(a => a.Value.ColumnNameList[gridColumn.Name].Text).ToDictionary(p => p.Key, p => p.Value);
            }
            // Every row is removed and then re-added through AddRow in the sorted sequence, under
            // its original key.
            DictionaryGridRows.Clear();

            //重新添加行到表格
            foreach (var item in dict)
            {
                AddRow(item.Key, item.Value);
            }

            // Every column is passed to IniIsSelectToSort before the sorted column's flag is set,
            // so this column's IsSelectToSort=true is the last write.
            DictionaryGridColumns.ToList().ForEach(IniIsSelectToSort);
            gridColumn.IsSelectToSort = true;

            // Row positions depend on the new order, so the ranges must be recomputed before the
            // repaint, or rows would be drawn at their old places.
            UpdateRowsRanges();
            RefreshBitmap();

        }

        /// <summary>
        /// 筛选行
        /// </summary>
        public void GridRowFiter()
        {
            //先设置所有行不可见，通过筛选条件，选择需要显示的行
            DictionaryGridRows.ToList().ForEach(a => a.Value.Visible = false);
            // This starts from the live row dictionary. Each active filter column then narrows it
            // into a new dictionary, so the conditions combine with AND. If no column has
            // IsSelectToFiter set, every row stays in the set.
            var insertRows = DictionaryGridRows;
            foreach (var gridColumn in DictionaryGridColumns)
            {
                if (!gridColumn.Value.IsSelectToFiter) continue;
                insertRows = insertRows.Where(a =>
                {
                    // A row without a cell for this column fails the filter. A row with the cell
                    // passes only if its Text, not its DisplayText, exactly matches an entry in
                    // FiterValues.
                    KnRowContainColumnName rowColumnValue = a.Value.SearchFromColumnNameList(gridColumn.Value.Name);
                    if (rowColumnValue == null)
                        return false;
                    return gridColumn.Value.FiterValues.Contains(rowColumnValue.Text);
                }).ToDictionary(p => p.Key, p => p.Value);
            }

            foreach (var kItem in insertRows)
            {
                // Only rows still present in DictionaryGridRows are turned back on. All the others
                // stay hidden from the earlier step.
                if (!DictionaryGridRows.ContainsKey(kItem.Key)) continue;
                DictionaryGridRows[kItem.Key].Visible = true;
            }

            // Hidden rows take no height. For example, 10 visible rows at GridRowHeight 25, with
            // HeaderHeight 30 and a drawn footer of 20, give AllRowHeight 10*25+30+20=300.
            validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
            AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
            // Scrolling goes back to the top, because the previous offset may be past the end of
            // the shorter filtered list.
            KnVScrollBar.SetValue(0.0f);
            KnVScrollBar.LastMouseSelectValue = 0.0f;
            UpdateRowsRanges();
            int knHScrollBarHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footer = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            // The first size is the height left for rows once the header, the visible horizontal
            // bar and the footer are taken out, for example 400-30-17-20=333. The second size is
            // the height of the visible rows alone.
            GridSetValid(false, Height - UserGridStyle.HeaderHeight - knHScrollBarHeight - footer, validRowCount * UserGridStyle.GridRowHeight);
            RefreshBitmap();
        }
        /// <summary>
        /// 清空行筛选
        /// </summary>
        public void ClearRowFiter()
        {
            // Every column loses its filter values and its filter flag. Each column gets a fresh
            // empty list rather than having its old list cleared.
            DictionaryGridColumns.ToList().ForEach(a =>
            {
                a.Value.FiterValues = new List<string>();
                a.Value.IsSelectToFiter = false;
            });
            foreach (var item in DictionaryGridRows)
            {
                item.Value.Visible = true;
            }
            // After the reset every row is visible, so this count equals the total number of rows.
            validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
            AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
            // As after filtering, the vertical scroll returns to the top before the ranges are
            // rebuilt and the grid is repainted.
            KnVScrollBar.SetValue(0.0f);
            KnVScrollBar.LastMouseSelectValue = 0.0f;
            UpdateRowsRanges();
            RefreshBitmap();
        }

        /// <summary>
        /// 设置指定行中所有单元格的自定义格式化字符串
        /// </summary>
        /// <param name="rowKey">行索引</param>
        /// <param name="stringFormat">自定义格式化字符串</param>
        public void SetGridRowStringFormat(string rowKey, string stringFormat)
        {
            // An unknown row key is ignored. The format goes onto every cell of the row, but
            // nothing is redrawn here.
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            foreach (var item in DictionaryGridRows[rowKey].ColumnNameList)
            {
                item.Value.StringFormat = stringFormat;
            }
        }

        /// <summary>
        /// 设置指定的某行某列的自定义格式化字符串
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <param name="rowKey">行索引</param>
        /// <param name="stringFormat">自定义格式化字符串</param>
        public void SetGridRowCellStringFormat(string columnName, string rowKey, string stringFormat)
        {
            // Both an unknown row key and a column the row has no cell for end the call without a
            // change.
            if (!DictionaryGridRows.ContainsKey(rowKey)) return;
            var findRow = DictionaryGridRows[rowKey].SearchFromColumnNameList(columnName);
            if (findRow == null) return;
            findRow.StringFormat = stringFormat;
        }


        /// <summary>
        /// 导出数据到Excle
        /// </summary>
        /// <param name="filePath">保存的路径</param>
        /// <param name="fileName">保存的文件名</param>
        public bool ExportDataToExcle(string filePath, string fileName)
        {
            // This is the only case that returns false. Any file error from FileStream or the
            // writer propagates as an exception, and the files already written stay on disk.
            if (DictionaryGridColumns.Count == 0)
            {
                ErrorMessage = "调用ExportDataToExcle时，当前表格的列对象数量为0，无法进行导出数据操作。";
                IxveZa.Write(IxveZaEnum.ERROR, "[KnGrid] 调用ExportDataToExcle时，当前表格的列对象数量为0，无法进行导出数据操作。");
                return false;
            }
            // Each entry in saveFileEncodings produces its own file. With an encoding whose
            // BodyName is "utf-8" and a fileName of "a.csv", the path is filePath\(utf-8)a.csv.
            // FileMode.Create overwrites a file of that name.
            foreach (var da in saveFileEncodings)
            {
                //获取保存的路径
                string fileStr = filePath + @"\" + "(" + da.BodyName + ")" + fileName;

                //创建路径
                using (FileStream fs = new FileStream(fileStr, FileMode.Create, FileAccess.Write))
                {
                    //创建文件流
                    StreamWriter sw = new StreamWriter(fs, da);
                    KnRowContainColumnName rowColumn;
                    string value;

                    //循环写列标题
                    foreach (var gridColumn in DictionaryGridColumns)
                    {
                        // The header line uses each column's Caption, not its Name. Every field,
                        // including the last one, is followed by a comma.
                        sw.Write(gridColumn.Value.Caption);
                        sw.Write(",");
                    }
                    sw.WriteLine("");

                    //循环写行内容
                    value = "";
                    // Rows are written in dictionary order. Visible is not checked, so rows hidden
                    // by a filter are exported too.
                    foreach (var gridRow in DictionaryGridRows)
                    {
                        foreach (var gridColumn in DictionaryGridColumns)
                        {
                            rowColumn = gridRow.Value.SearchFromColumnNameList(gridColumn.Value.Name);
                            // A missing cell writes an empty field, which keeps the later columns
                            // aligned. Cells write their formatted DisplayText as is.
                            value = rowColumn == null ? "" : rowColumn.DisplayText;
                            sw.Write(value);
                            sw.Write(",");
                        }
                        sw.WriteLine("");
                    }

                    //提交文件流
                    sw.Flush();
                    sw.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// 绘制格子前先做的数据预处理
        /// </summary>
        public void SetAllowPaint(bool allowPaint)
        {
            // This value is stored in firstPaint, which RefreshBitmap checks first. Passing false
            // makes every full repaint return without drawing.
            firstPaint = allowPaint;
        }

        /// <summary>
        /// 处理编辑控件
        /// </summary>
        public void DealEditControl()
        {
            // The work is handed to EnterNumberText.
            EnterNumberText();
        }

        /// <summary>
        /// 根据表格通用样式，获取对应类型的BravaTor类中的表格样式类，设置对象值
        /// </summary>
        /// <param name="style">要进行转换的表格通用样式对象</param>
        public void SetGridUserStyle(KnGridStyle style)
        {
            // The properties are copied into UserGridStyle before BackColor is read from it, so
            // the control picks up the new background color.
            KnClassPropertyHelper.AssignmentClass(style, UserGridStyle);
            BackColor = UserGridStyle.GridBackColor;
        }

        /// <summary>
        /// 使用表格通用样式对象设置控件表格样式
        /// </summary>
        /// <param name="style">表格通用样式对象</param>
        public void SetGridStyle(KnGridStyle style)
        {
            // Only the column foreground colors change here. After that the scroll bars, tool
            // strip and filter form are restyled, and OnInvalidate is called once at the end.
            foreach (var item in DictionaryGridColumns)
            {
                item.Value.ForeColor = style.GridForeColor;
            }
            SetScrollBarStyle(true, style.GridHScrollBarStyle);
            SetScrollBarStyle(false, style.GridVScrollBarStyle);
            SetToolStripStyle(style.toolStripStyle);
            SetFiterFormStyle(style.fiterFormStyle);
            OnInvalidate();
        }

        /// <summary>
        /// 使用表格通用样式列类集合，刷新控件里的样式
        /// </summary>
        /// <param name="gridColumnStyles">表格通用样式列类集合</param>
        /// <param name="style">表格通用样式</param>
        /// <param name="noEffectFontColumnsList">不受行样式影响的字体列集合</param>
        public void SetGridColumnsStyle(Dictionary<string, KnGridColumnStyle> gridColumnStyles, KnGridStyle style, List<string> noEffectFontColumnsList)
        {
            foreach (var item in gridColumnStyles)
            {
                // Style entries whose key matches no grid column are skipped. The color goes onto
                // both the grid column and the style object passed in.
                if (!DictionaryGridColumns.ContainsKey(item.Key)) continue;
                DictionaryGridColumns[item.Key].ForeColor = style.GridForeColor;
                item.Value.ForeColor = style.GridForeColor;
                // The exclusion list is checked against the style's Name, not the dictionary key.
                // Columns listed there keep their font, but they still get the new foreground
                // color.
                if (noEffectFontColumnsList.Contains(item.Value.Name))
                {
                    continue;
                }
                DictionaryGridColumns[item.Key].ColumnUseFont = style.RowUseFont;
                item.Value.ColumnUseFont = style.RowUseFont;
            }
        }

        /// <summary>
        /// 按目标样式，改变表格以及创建新表格
        /// </summary>
        /// <param name="style">目标样式</param>
        public void SetDemoStyle(KnGridStyle style)
        {
            // The font is set once per row for every column. With no rows the loop body never
            // runs, so no colors or fonts are applied at all.
            foreach (var row in DictionaryGridRows)
            {
                foreach (var column in DictionaryGridColumns)
                {
                    SetRowColumnColor(column.Value, row.Value, style.GridForeColor);
                    column.Value.ColumnUseFont = style.RowUseFont;
                }
            }
        }

        /// <summary>
        /// 获取所有列名集合
        /// </summary>
        /// <returns>所有列名集合</returns>
        public List<string> GetColumnNames()
        {
            List<string> names = new List<string>();
            // The result is a new list of the column Name values, in dictionary order.
            names = DictionaryGridColumns.Values.Select(a => a.Name).ToList();
            return names;
        }

        /// <summary>
        /// 获取所有行索引集合
        /// </summary>
        /// <returns>所有行索引集合</returns>
        public List<string> GetRowKeys()
        {
            List<string> names = new List<string>();
            // The keys are copied into a new list, so adding or removing entries in the returned
            // list does not change the grid's rows.
            names = DictionaryGridRows.Keys.ToList();
            return names;
        }

        /// <summary>
        /// 获取所有行的对象集合
        /// </summary>
        /// <returns>所有行的对象集合</returns>
        public List<KnUserGridRow> GetRowValues()
        {
            List<KnUserGridRow> gridRows = new List<KnUserGridRow>();
            gridRows = DictionaryGridRows.Values.ToList();
            return gridRows;
        }

        /// <summary>
        /// 获取列数
        /// </summary>
        /// <returns>列数</returns>
        public int GetColumnCount()
        {
            int columnCount = 0;
            columnCount = DictionaryGridColumns.Count;
            return columnCount;
        }

        /// <summary>
        /// 获取表格通用样式类，列类集合
        /// </summary>
        /// <returns>表格通用样式类，列类集合</returns>
        public Dictionary<string, KnGridColumnStyle> GetGridColumnsStyle()
        {
            // Each column's properties are copied into a new KnGridColumnStyle under the same key,
            // so the returned styles are separate objects from the columns.
            Dictionary<string, KnGridColumnStyle> columnStyles = new Dictionary<string, KnGridColumnStyle>();
            foreach (var item in DictionaryGridColumns)
            {
                var style = new KnGridColumnStyle();
                KnClassPropertyHelper.AssignmentClass(item.Value, style);
                columnStyles.Add(item.Key, style);
            }
            return columnStyles;
        }

        /// <summary>
        /// 根据控件内表格列集合，生成DataTable
        /// </summary>
        /// <returns>控件列 生成DataTable</returns>
        public DataTable GetColumnsTable()
        {
            DataTable dataTable = new DataTable();
            foreach (var c in GetColumnNames())
            {
                // Each grid column becomes a string-typed DataTable column named after the
                // column's Name. The table has no rows.
                dataTable.Columns.Add(c, typeof(string));
            }
            return dataTable;
        }

        /// <summary>
        /// 获取一个默认的行
        /// </summary>
        /// <returns>返回一个默认的行</returns>
        public KnUserGridRow GetDefaultRow()
        {
            // This returns the first entry in dictionary order. When there are no rows,
            // FirstOrDefault yields a default KeyValuePair, and its Value is the default for
            // KnUserGridRow.
            return DictionaryGridRows.FirstOrDefault().Value;
        }
        #endregion

        #region 绘制表格

        /// <summary>
        /// 绘制读取中提示
        /// </summary>
        private void DrawLoading()
        {
            // A Graphics object cannot be created before the window handle exists, so the method
            // returns early.
            if (!IsHandleCreated) return;
            var graphics = CreateGraphics();

            //抗锯齿使做出来的文字更平滑，但是有损性能
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

        }
        
        /// <summary>
        /// 根据指定行集合绘制表格
        /// </summary>
        /// <param name="ChangedRows">指定行集合</param>
        private void DrawBitmap(Dictionary<string, KnUserGridRow> ChangedRows, bool isDrawHeader, bool isRefreshFooter)
        {
            // This draws only the given rows, straight onto the control without an off-screen
            // buffer or a background clear. It returns early when the set is empty, when there is
            // no handle yet, or before the cached data has finished arriving.
            if (ChangedRows.Count == 0) return;
            if (!IsHandleCreated)
            {
                return;
            }

            if (!FinishReceiveCacheData) return;
            int knHScrollBarHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footer = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;

            // A scroll bar is hidden once its content fits. For example, AllRowHeight 300 plus a
            // 17-pixel horizontal bar gives 317, which is no more than a Height of 400, so the
            // vertical bar is hidden.
            if (AllRowHeight + knHScrollBarHeight <= Height)
            {
                ShowVScrollBar(false);
            }
            
            if (AllColumnWidth <= Width)
            {
                ShowHScrollBar(false);
            }

            var graphics = CreateGraphics();

            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            // Row drawing is clipped above the footer and the horizontal bar, so rows cannot paint
            // over them. The extra pixel of width keeps the right-most edge inside the clip.
            graphics.SetClip(new Rectangle(0, 0, Width + 1, Height - footer - knHScrollBarHeight));
            DrawRows(graphics, ChangedRows, isDrawHeader);

            // The clip then moves to the footer band that sits just above the horizontal scroll
            // bar.
            graphics.SetClip(new Rectangle(0, Height - footer - knHScrollBarHeight, Width + 1, UserGridStyle.FooterHeight));
            DrawFooters(graphics, DictionaryGridFooter, isRefreshFooter, false, knHScrollBarHeight);

            DrawBorder(graphics);
            graphics.Dispose();
        }

        /// <summary>
        /// 刷新整个图像
        /// </summary>
        public void RefreshBitmap()
        {
            // A full repaint needs a non-zero size, painting enabled through SetAllowPaint, a
            // window handle, finished cached data and a visible control. If any of these is
            // missing, nothing is drawn.
            if (Width == 0 || Height == 0) return;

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
            int knHScrollBarHeight = KnHScrollBar.Visible ? KnHScrollBarHeight : 0;
            int footer = UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0;
            if(AllRowHeight + knHScrollBarHeight <= Height)
            {
                ShowVScrollBar(false);
            }

            // When all columns fit, the horizontal offset is also reset to 0, so the content is
            // not left scrolled out of view once the bar is gone.
            if(AllColumnWidth <= Width)
            {
                ShowHScrollBar(false);
                HScrollBarValue = 0;
            }

            var graphics = CreateGraphics();
            var context = new BufferedGraphicsContext();
            // The whole frame is drawn into a buffer the size of the control. It is then copied to
            // the screen in one Render call, so partial drawing never shows.
            var _buffGraphics = context.Allocate(graphics, new Rectangle(new Point(0, 0), Size));
            var g = _buffGraphics.Graphics;

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The buffer is cleared first, so rows that were removed or hidden since the last
            // frame leave no leftover pixels.
            g.Clear(UserGridStyle.GridBackColor);//屏幕图像用GridBackColor刷底衬

            g.SetClip(new Rectangle(0, 0, Width + 1, Height - footer - knHScrollBarHeight));
            DrawRows(g, DictionaryGridRows, true);
            g.SetClip(new Rectangle(0, Height - footer - knHScrollBarHeight, Width + 1, UserGridStyle.FooterHeight));
            DrawFooters(g, DictionaryGridFooter, true, false, knHScrollBarHeight);
            // This second footer pass takes only the footers whose referenced column is fixed,
            // with the last two flags reversed. Because it runs after the full pass, these footers
            // are painted last over that area.
            DrawFooters(g, DictionaryGridFooter.Where(a => a.Value.RefrenceGridColumn.FixedType != GridColumnFixed.NoFixed).ToDictionary(p => p.Key, p => p.Value), false, true, knHScrollBarHeight);

            DrawBorder(g);
            _buffGraphics.Render(graphics);
            _buffGraphics.Dispose();
            g.Dispose();
            context.Dispose();
            graphics.Dispose();
        }

        #endregion

        #region 数据推送

        /// <summary>
        /// 推送数据到控件
        /// </summary>
        /// <param name="data">行索引-数据行 字典</param>
        public void PushData(Dictionary<string, DataRow> data)
        {
            // DicChangedRows is cleared on every call, so it ends up holding only the rows created
            // by this push.
            DicChangedRows.Clear();

            DataRow row;
            foreach (var item in data)
            {
                row = item.Value;
                if (!DictionaryGridRows.ContainsKey(item.Key))
                {
                    KnUserGridRow gridRow = new KnUserGridRow();
                    BuildNewGridRow(gridRow, item.Key, row, "");
                    // An unseen key is turned into a new row and added. Its visible count and
                    // AllRowHeight are recomputed right away, once for each new row.
                    AddRow(item.Key, gridRow);

                    DicChangedRows.Add(item.Key, gridRow);
                    validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                    AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                }
                else
                {
                    // For a key that already exists, DrawChangeValues handles the update, and that
                    // row is not put into DicChangedRows.
                    DrawChangeValues(DictionaryGridRows[item.Key], item.Value);
                }
            }

            // A push that only updated existing rows stops here. In that case isFirstPushData
            // keeps its value, so the header is still drawn on a later push that adds rows.
            if (DicChangedRows.Count == 0)
                return;
            // When new rows go at the top, every existing row shifts down. So all row ranges are
            // recalculated by index and the whole grid is repainted.
            if (UserGridStyle.IsAddRowAtFirst)
            {
                UpdateRowsRangesByRowIndex();
                RefreshBitmap();
            }
            else
            {
                // Otherwise only the new rows are drawn. The header is drawn only on the first
                // push that adds rows, and the footer is refreshed each time.
                DrawBitmap(DicChangedRows, isFirstPushData, true);
            }

            if (isFirstPushData) isFirstPushData = false;
        }

        /// <summary>
        /// 推送数据到控件
        /// </summary>
        /// <param name="datas">行索引-数据行 字典</param>
        /// <param name="type">两种方式：记录集 = 1；单条更新  =2</param>
        public void PushData(Dictionary<string, DataRow> datas, GridPushDataType type)
        {
            // This follows the same path as the single-argument overload: it creates and adds
            // unseen keys, updates known keys, and draws in the same way.
            DicChangedRows.Clear();

            DataRow row;
            foreach (var item in datas)
            {
                row = item.Value;
                if (!DictionaryGridRows.ContainsKey(item.Key))
                {
                    KnUserGridRow gridRow = new KnUserGridRow();
                    BuildNewGridRow(gridRow, item.Key, row, "");
                    AddRow(item.Key, gridRow);

                    // DicChangedRows was cleared at the start of this call. This check adds a key
                    // or replaces the entry already stored under it, so the Add call never meets
                    // an existing key.
                    if (DicChangedRows.ContainsKey(item.Key))
                    {
                        DicChangedRows[item.Key] = gridRow;
                    }
                    else
                    {
                        DicChangedRows.Add(item.Key, gridRow);
                    }

                    validRowCount = DictionaryGridRows.Where(a => a.Value.Visible).ToList().Count;
                    AllRowHeight = validRowCount * UserGridStyle.GridRowHeight + UserGridStyle.HeaderHeight + (UserGridStyle.IsDrawFooter ? UserGridStyle.FooterHeight : 0);
                }
                else
                {
                    DrawChangeValues(DictionaryGridRows[item.Key], item.Value);
                }
            }

            if (DicChangedRows.Count == 0)
                return;
            // As in the other overload, rows inserted at the top force a full recalculation and
            // repaint, while rows added at the end are drawn incrementally.
            if (UserGridStyle.IsAddRowAtFirst)
            {
                UpdateRowsRangesByRowIndex();
                RefreshBitmap();
            }
            else
            {
                DrawBitmap(DicChangedRows, isFirstPushData, true);
            }

            if (isFirstPushData) isFirstPushData = false;
        }
        #endregion
    }
}
