using System.Collections.Generic;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;

namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 装入列表中，用于表头绘制
    /// </summary>
    public class KnUserGridColumn
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        public GridColumnDataType ColumnDataType { get; set; }
        /// <summary>
        /// 固定列
        /// </summary>
        public GridColumnFixed FixedType { get; set; }
        /// <summary>
        /// 数据项名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 数据项标题
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 数据项是否为真实的价格数据
        /// 只有为价格数据时，判断涨跌才有意义
        /// </summary>
        public bool IsPriceData { get; set; }
        /// <summary>
        /// 数据项是否需要判断涨跌
        /// </summary>
        public bool IsCheckRiseFall { get; set; }
        /// <summary>
        /// 数据项是否需要判断期权升降
        /// </summary>
        public bool IsCheckChange { get; set; }
        /// <summary>
        /// 列是否可以设置颜色
        /// </summary>
        public bool IsAllowSetColor { get; set; }
        /// <summary>
        /// 列是否可以设置对齐位置
        /// </summary>
        public bool IsAllowSetAlignment { get; set; }
        /// <summary>
        /// 数据项是否需要绘制结尾项
        /// </summary>
        public bool IsDrawFooter { get; set; }
        /// <summary>
        /// 数据项脚项绘制类型
        /// </summary>
        public FooterType FooterType { get; set; }
        /// <summary>
        /// 数据项脚项绘制格式
        /// </summary>
        public string FooterFormat { get; set; }
        /// <summary>
        /// 列是否可视
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// 列是否可以在右键彩设
        /// </summary>
        public bool IsShowInSet { get; set; }
        /// <summary>
        /// 列位置索引
        /// </summary>
        public int ColumnIndex { get; set; }
        /// <summary>
        /// 自定义单元格行的字体
        /// </summary>
        public Font ColumnUseFont { get; set; }
        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackColor { get; set; }
        /// <summary>
        /// 被选中背景色
        /// </summary>
        public Color SelectBackColor { get; set; }
        /// <summary>
        /// 前景颜色
        /// </summary>
        public Color ForeColor { get; set; }
        /// <summary>
        /// 被选中前景颜色
        /// </summary>
        public Color SelectForeColor { get; set; }
        /// <summary>
        /// 列的起始横坐标位置
        /// </summary>
        public int X { get; set; }
        /// <summary>
        /// 列宽
        /// </summary>
        public int ColumnWidth { get; set; }
        /// <summary>
        /// 占总体宽度的比例
        /// </summary>
        public float WidthRatio { get; set; }
        /// <summary>
        /// 最小列宽
        /// </summary>
        public int MinColumnWidth { get; set; }
        /// <summary>
        /// 列对齐方式
        /// </summary>
        public GridColumnAlignment ColumnAlignment { get; set; }
        /// <summary>
        /// 列头对齐方式
        /// </summary>
        public GridColumnAlignment HeaderAlignment { get; set; }
        /// <summary>
        /// 文本边缘
        /// </summary>
        public int TextMargin { get; set; }
        /// <summary>
        /// 绘制列自动增加缩小的图标
        /// </summary>
        public bool DrawChangeColumnIco { get; set; }
        /// <summary>
        /// 是否被绘制选中状态
        /// </summary>
        public bool IsSelectToMove { get; set; }
        /// <summary>
        /// 将该列的显示绘制状态加入
        /// </summary>
        public bool IsSelectToAdd { get; set; }
        /// <summary>
        /// 被选中为列左移选项
        /// </summary>
        public bool IsSelectColumnInLeft { get; set; }
        /// <summary>
        /// 编辑类型为下拉框  的 下拉项
        /// </summary>
        public List<string> ComboxDropList { get; set; }
        /// <summary>
        /// 编辑类型为下拉框  的 下拉项
        /// </summary>
        public Dictionary<string, string> ComboxDropDictionary { get; set; }
        /// <summary>
        /// 当编辑类型为整数/浮点数输入框(有锁扣计算）时，按键上升/下降 增加/减少 的 步长
        /// </summary>
        public double NumberUpDownTick { get; set; }
        /// <summary>
        /// 当编辑类型为整数/浮点数输入框(有锁扣计算）时，数值的最小值
        /// </summary>
        public double UpDownMinValue { get; set; }
        /// <summary>
        /// 当编辑类型为整数/浮点数输入框(有锁扣计算）时，数值的最大值
        /// </summary>
        public double UpDownMaxValue { get; set; }
        /// <summary>
        /// 列允许相应按键排序
        /// </summary>
        public bool IsAllowColumnSort { get; set; }
        /// <summary>
        /// 列排序方式
        /// </summary>
        public GridSortType ColumnSortType { get; set; }
        /// <summary>
        /// 被选中 要根据列排序
        /// </summary>
        public bool IsSelectToSort { get; set; }
        /// <summary>
        /// 被选中 要根据列过滤
        /// </summary>
        public bool IsSelectToFiter { get; set; }
        /// <summary>
        /// 根据列过滤状态
        /// </summary>
        public ColumnFiterStatus FiterStatus { get; set; }
        /// <summary>
        /// 当前列上的所有行的值
        /// </summary>
        public List<string> FiterValues { get; set; }
        /// <summary>
        /// 列是否允许编辑
        /// </summary>
        public bool IsAllowEdit { get; set; }
        /// <summary>
        /// 根据字段信息去初始化列
        /// </summary>
        /// <param name="columnField"></param>
        public void IniUserGridColumn(KnGridColumnField columnField)
        {
            // Copies every field-driven setting from columnField in one pass, so columnField must
            // not be null. ComboxDropList, ComboxDropDictionary and ColumnUseFont are assigned by
            // reference, so the column shares those objects with the field and a later change on
            // either side shows up in both. SelectBackColor and SelectForeColor are not read from
            // the field; they are always reset to white and black below.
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
            // X and ColumnWidth are taken as given, with no check against MinColumnWidth or
            // WidthRatio; a width below the minimum passes through unchanged.
            X = columnField.x;
            ColumnUseFont = columnField.columnFont;
            BackColor = columnField.backColor;
            ForeColor = columnField.foreColor;
            ColumnWidth = columnField.columnWidth;
            WidthRatio = columnField.widthRatio;
            ColumnAlignment = columnField.columnAlignment;
            HeaderAlignment = columnField.headerAlignment;
            DrawChangeColumnIco = columnField.drawChangeColumnIco;
            IsSelectToMove = columnField.isSelectToMove;
            MinColumnWidth = columnField.minColumnWidth;
            ComboxDropList = columnField.dropList;
            ComboxDropDictionary = columnField.dropDictionary;
            // NumberUpDownTick, UpDownMinValue and UpDownMaxValue are copied unchecked, so a
            // minimum above the maximum or a zero or negative step reaches the editor exactly as
            // the field supplied it.
            NumberUpDownTick = columnField.numberUpDownTick;
            UpDownMinValue = columnField.upDownMinValue;
            UpDownMaxValue = columnField.upDownMaxValue;
            IsAllowColumnSort = columnField.isAllowColumnSort;
            ColumnSortType = columnField.columnSortType;
            IsAllowEdit = columnField.isAllowEdit;
            //默认的左边距
            TextMargin = 5;
            //是否被选中来增加列
            IsSelectToAdd = false;
            //被选中为列左移选项
            IsSelectColumnInLeft = false;
            //是否被绘制为已经被选中排序的列
            IsSelectToSort = false;
            //是否被绘制为被选中过滤器的列
            IsSelectToFiter = false;
            // The selection, sort and filter flags below are always reset, so calling this again
            // on an existing column also clears its current sort and filter marks.
            FiterStatus = ColumnFiterStatus.No;
            //被选中的背景色和前景色
            SelectBackColor = Color.White;
            SelectForeColor = Color.Black;
            // A new list on every call, which drops any collected filter values and ensures
            // FiterValues is never null after initialisation.
            FiterValues = new List<string>();
        }

    }
}
