/*
 * Describes one grid column: its identity, caption, colours, alignment, width and position, footer
 * settings, drop-down choices, number range and step, and sort, filter and edit options.
 * IniUserGridColumn fills the instance from a KnGridColumnField and resets the transient UI flags.
 * KnGrid reads these settings when it draws and edits cells. For example, SetColumnUpDownRange
 * writes UpDownMinValue and UpDownMaxValue, and the menu click handler maps display text back to
 * keys through ComboxDropDictionary.
 */
using System.Drawing;
using System.Collections.Generic;
using DorriVik;
using DorriVik.BravaTor;

namespace TorriBex.KNGrid
{
    /// <summary>
    ///     表格列定义类
    /// </summary>
    public class KnUserGridColumn
    {
        /// <summary>
        /// This is the data type of the column, copied from the field definition by
        /// IniUserGridColumn.
        /// </summary>
        public GridColumnDataType ColumnDataType { get; set; }
        /// <summary>
        ///     固定设置类型
        /// </summary>
        public GridColumnFixed FixedType { get; set; }

        /// <summary>
        ///     列名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     列标题
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        ///     是否为价格列
        /// </summary>
        public bool IsPriceData { get; set; }

        /// <summary>
        ///     列前景是否显示升降状态
        /// </summary>
        public bool IsCheckRiseFall { get; set; }

        /// <summary>
        ///     列变化改变颜色
        /// </summary>
        public bool IsCheckChange { get; set; }

        /// <summary>
        ///     是否允许设置改变列颜色
        /// </summary>
        public bool IsAllowSetColor { get; set; }

        /// <summary>
        ///     是否允许设置列中文本对齐方式
        /// </summary>
        public bool IsAllowSetAlignment { get; set; }

        /// <summary>
        ///     是否绘制底部
        /// </summary>
        public bool IsDrawFooter { get; set; }

        /// <summary>
        ///     底部值类型
        /// </summary>
        public FooterType FooterType { get; set; }

        /// <summary>
        ///     底部格式化,当列难于统计,这个属性显示为统计
        /// </summary>
        public string FooterFormat { get; set; }

        /// <summary>
        ///     列是否可见
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        ///     是否显示在设置菜单上边
        /// </summary>
        public bool IsShowInSet { get; set; }

        /// <summary>
        ///     列索引
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        ///     列字体 暂时不支持更改字体
        /// </summary>
        public Font ColumnUseFont { get; set; }

        /// <summary>
        ///     列背景色
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        ///     选中选项颜色时一群存储先前背景色
        /// </summary>
        public Color SelectBackColor { get; set; }

        /// <summary>
        ///     前景色
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        ///     选中单元格时存储上次单元格颜色
        /// </summary>
        public Color SelectForeColor { get; set; }

        /// <summary>
        ///     矩形框的起点,与此列宽度结合形成矩形框
        /// </summary>
        public int X { get; set; }

        /// <summary>
        ///     列宽度
        /// </summary>
        public int ColumnWidth { get; set; }
        /// <summary>
        ///     列宽比例(列宽自动调整)
        /// </summary>
        public float WidthRatio { get; set; }

        /// <summary>
        ///     最小列宽度
        /// </summary>
        public int MinColumnWidth { get; set; }

        /// <summary>
        ///     列对齐方式
        /// </summary>
        public GridColumnAlignment ColumnAlignment { get; set; }

        /// <summary>
        ///     表头对齐方式
        /// </summary>
        public GridColumnAlignment HeaderAlignment { get; set; }

        /// <summary>
        ///     文字距上边距离
        /// </summary>
        public int TextMargin { get; set; }

        /// <summary>
        ///     改变列宽图标是否可画
        /// </summary>
        public bool DrawChangeColumnIco { get; set; }

        /// <summary>
        ///     是否选中移动列宽
        /// </summary>
        public bool IsSelectToMove { get; set; }

        /// <summary>
        ///     是否选中 表示移动列宽 是比较选中列的左边处
        /// </summary>
        public bool IsSelectToAdd { get; set; }

        /// <summary>
        ///     是否选中列左边列
        /// </summary>
        public bool IsSelectColumnInLeft { get; set; }

        /// <summary>
        ///     值下拉列表
        /// </summary>
        public List<string> ComboxDropList { get; set; }        

        /// <summary>
        ///     值下拉字典 key 为实际值 value 为列表值
        /// </summary>
        public Dictionary<string, string> ComboxDropDictionary { get; set; }
        /// <summary>
        ///     数字选择上下空间中数字间隔数值
        /// </summary>
        public double NumberUpDownTick { get; set; }
        /// <summary>
        ///     数字选择空间中数值范围-最小值
        /// </summary>
        public double UpDownMinValue { get; set; }
        /// <summary>
        ///     数字选择空间中数值范围-最大值
        /// </summary>
        public double UpDownMaxValue { get; set; }
        /// <summary>
        ///     是否允许列排序
        /// </summary>
        public bool IsAllowColumnSort { get; set; }
        /// <summary>
        ///     列排序类型
        /// </summary>
        public GridSortType ColumnSortType { get; set; }
        /// <summary>
        ///     列排序需要
        /// </summary>
        public bool IsSelectToSort { get; set; }
        /// <summary>
        ///     列过滤需要
        /// </summary>
        public bool IsSelectToFiter { get; set; }
        /// <summary>
        ///     列过滤状态
        /// </summary>
        public ColumnFiterStatus FiterStatus { get; set; }
        /// <summary>
        ///     过滤成员列表,不存储列表中的隐藏列
        /// </summary>
        public List<string> FiterValues { get; set; }
        /// <summary>
        ///     表示用户可编辑单元格
        /// </summary>
        public bool IsAllowEdit { get; set; }
        /// <summary>
        /// This must run before the column is used, because nothing else here sets these
        /// properties, leaving nulls and zeros until it does. Calling it again overwrites every
        /// property and resets all UI state.
        /// </summary>
        public void IniUserGridColumn(KnGridColumnField columnField)
        {
            ColumnDataType = columnField.dataType;
            Name = columnField.name;
            Caption = columnField.caption;
            IsCheckChange = columnField.isCheckChange;
            IsCheckRiseFall = columnField.isCheckRiseFall;
            IsAllowSetColor = columnField.isAllowSetColor;
            IsAllowSetAlignment = columnField.isAllowSetAlignment;            
            IsPriceData = columnField.isPriceData;
            IsDrawFooter = columnField.isDrawFooter;
            FooterType = columnField.footerType;
            FooterFormat = columnField.footerFormat;
            Visible = columnField.visible;
            IsShowInSet = columnField.isShowInSet;
            ColumnIndex = columnField.columnIndex;
            X = columnField.x;
            ColumnUseFont = columnField.columnFont;
            BackColor = columnField.backColor;
            ForeColor = columnField.foreColor;
            // ColumnWidth and WidthRatio are both copied here. Which of the two applies depends on
            // the grid style's IsColumnAutoWidth.
            ColumnWidth = columnField.columnWidth;
            WidthRatio = columnField.widthRatio;
            ColumnAlignment = columnField.columnAlignment;
            HeaderAlignment = columnField.headerAlignment;
            DrawChangeColumnIco = columnField.drawChangeColumnIco;
            IsSelectToMove = columnField.isSelectToMove;            
            MinColumnWidth = columnField.minColumnWidth;
            // The list and dictionary are reference types, so the column and the field share the
            // same collection objects. Changing them through either one changes both.
            ComboxDropList = columnField.dropList;
            ComboxDropDictionary = columnField.dropDictionary;
            NumberUpDownTick = columnField.numberUpDownTick;
            // These are copied without any check of their order. Only SetColumnUpDownRange rejects
            // a minimum greater than the maximum.
            UpDownMinValue = columnField.upDownMinValue;
            UpDownMaxValue = columnField.upDownMaxValue;
            IsAllowColumnSort = columnField.isAllowColumnSort;
            ColumnSortType = columnField.columnSortType;
            IsAllowEdit = columnField.isAllowEdit;
            // The text margin is always set to 5 here, whatever the field holds.
            TextMargin = 5;
            IsSelectToAdd = false;
            IsSelectColumnInLeft = false;
            IsSelectToSort = false;
            IsSelectToFiter = false;
            // The filter starts at No, and the select and sort flags above start false, so a
            // re-initialised column starts with no drag, sort or filter in progress.
            FiterStatus = ColumnFiterStatus.No;
            SelectBackColor = Color.White;
            SelectForeColor = Color.Black;
            // A new empty list is created on each call, so any earlier filter selection for this
            // column is dropped.
            FiterValues = new List<string>();
        }
    }
}
