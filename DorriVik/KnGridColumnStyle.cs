/*
 * Serializable settings for one grid column: data type, fixing, caption, display flags, colours
 * and font, width, alignment, footer, drop-down and spin-box options, sorting, and filter state.
 * IniUserGridColumn fills it from a KnGridColumnField, copies the configured values and resets the
 * selection, sort and filter state. Copy builds a new instance with every property carried over,
 * but the reference members are shared rather than duplicated. These are the font, the drop-down
 * list and dictionary, and the filter list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using DorriVik;
using System.Windows.Forms;

namespace DorriVik
{
    /// <summary>
    /// 用户自定义的表格样式
    /// </summary>
    [Serializable]
    public class KnGridColumnStyle
    {
        /// <summary>
        /// 列的数据类型
        /// </summary>
        public BravaTor.GridColumnDataType ColumnDataType { get; set; }

        /// <summary>
        /// 是否固定列在左边
        /// </summary>
        public BravaTor.GridColumnFixed FixedType { get; set; }

        /// <summary>
        /// 字段名
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 列头显示
        /// </summary>
        public String Caption { get; set; }

        /// <summary>
        /// 是否股价数据
        /// </summary>
        public Boolean IsPriceData { get; set; }

        /// <summary>
        /// 是否要画升跌颜色
        /// </summary>
        public Boolean IsCheckRiseFall { get; set; }

        /// <summary>
        /// 是否画变化数量
        /// </summary>
        public Boolean IsCheckChange { get; set; }

        /// <summary>
        /// 是否允许设置颜色
        /// </summary>
        public Boolean IsAllowSetColor { get; set; }

        /// <summary>
        /// 是否允许设置对齐方式
        /// </summary>
        public Boolean IsAllowSetAlignment { get; set; }

        /// <summary>
        /// 是否绘制页脚
        /// </summary>
        public Boolean IsDrawFooter { get; set; }

        /// <summary>
        /// 页脚类型
        /// </summary>
        public BravaTor.FooterType FooterType { get; set; }

        /// <summary>
        /// 页脚类型格式
        /// </summary>
        public String FooterFormat { get; set; }

        /// <summary>
        /// 列是否可见
        /// </summary>
        public Boolean Visible { get; set; }

        /// <summary>
        /// 是否显示在列设置中
        /// </summary>
        public Boolean IsShowInSet { get; set; }

        /// <summary>
        /// 列的序号
        /// </summary>
        public int ColumnIndex { get; set; }

        /// <summary>
        /// 字段使用的字体
        /// </summary>
        public Font ColumnUseFont { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// 选择的背景色
        /// </summary>
        public Color SelectBackColor { get; set; }

        /// <summary>
        /// 字体色
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// 选择的字体色
        /// </summary>
        public Color SelectForeColor { get; set; }

        /// <summary>
        /// 表格坐标
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// 列宽
        /// </summary>
        public int ColumnWidth { get; set; }

        /// <summary>
        /// 宽度比列
        /// </summary>
        public float WidthRatio { get; set; }

        /// <summary>
        /// 列最小宽度
        /// </summary>
        public int MinColumnWidth { get; set; }

        /// <summary>
        /// 列对齐方式
        /// </summary>
        public BravaTor.GridColumnAlignment ColumnAlignment { get; set; }

        /// <summary>
        /// 列头对齐方式
        /// </summary>
        public BravaTor.GridColumnAlignment HeaderAlignment { get; set; }

        /// <summary>
        /// 文本对齐时候的边距
        /// </summary>
        public int TextMargin { get; set; }

        /// <summary>
        /// 增减变化颜色图标
        /// </summary>
        public Boolean DrawChangeColumnIco { get; set; }

        /// <summary>
        /// 选择移动的位置
        /// </summary>
        public Boolean IsSelectToMove { get; set; }

        /// <summary>
        /// 是否选择添加行
        /// </summary>
        public Boolean IsSelectToAdd { get; set; }

        /// <summary>
        /// 是否选择左边的列
        /// </summary>
        public Boolean IsSelectColumnInLeft { get; set; }

        /// <summary>
        /// 下拉菜单内容
        /// </summary>
        public List<String> ComboxDropList { get; set; }

        /// <summary>
        /// 下拉菜单选择项 备选项
        /// </summary>
        public Dictionary<string, string> ComboxDropDictionary { get; set; }

        /// <summary>
        /// 数字，每改变一下的增加数
        /// </summary>
        public Double NumberUpDownTick { get; set; }

        /// <summary>
        /// 数字，最小值
        /// </summary>
        public Double UpDownMinValue { get; set; }

        /// <summary>
        /// 数字，最大值
        /// </summary>
        public Double UpDownMaxValue { get; set; }

        /// <summary>
        /// 是否允许排序
        /// </summary>
        public Boolean IsAllowColumnSort { get; set; }

        /// <summary>
        /// 列排序方式
        /// </summary>
        public BravaTor.GridSortType ColumnSortType { get; set; }

        /// <summary>
        /// 是否选择到排序标识
        /// </summary>
        public Boolean IsSelectToSort { get; set; }

        /// <summary>
        /// 是否选择到筛选标识
        /// </summary>
        public Boolean IsSelectToFiter { get; set; }

        /// <summary>
        /// 筛选状态
        /// </summary>
        public BravaTor.ColumnFiterStatus FiterStatus { get; set; }

        /// <summary>
        /// 筛选值
        /// </summary>
        public List<String> FiterValues { get; set; }

        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool IsAllowEdit { get; set; }

        /// <summary>
        /// 用户设置的字段属性载入
        /// </summary>
        /// <param name="columnField">KN字段</param>
        public void IniUserGridColumn(KnGridColumnField columnField)
        {
            //初始化对象
            ColumnDataType = columnField.dataType;
            FixedType = columnField.fixType;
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
            // The same Font object as columnField, not a new one.
            ColumnUseFont = columnField.columnFont;
            BackColor = columnField.backColor;
            ForeColor = columnField.foreColor;
            ColumnWidth = columnField.columnWidth;
            WidthRatio = columnField.widthRatio;
            ColumnAlignment = columnField.columnAlignment;
            HeaderAlignment = columnField.headerAlignment;
            DrawChangeColumnIco = columnField.drawChangeColumnIco;
            // This is the only selection flag read from columnField; the others are reset below.
            IsSelectToMove = columnField.isSelectToMove;
            MinColumnWidth = columnField.minColumnWidth;
            // The list and dictionary are taken by reference, so later changes made through either
            // object show in both.
            ComboxDropList = columnField.dropList;
            ComboxDropDictionary = columnField.dropDictionary;
            NumberUpDownTick = columnField.numberUpDownTick;
            UpDownMinValue = columnField.upDownMinValue;
            UpDownMaxValue = columnField.upDownMaxValue;
            IsAllowColumnSort = columnField.isAllowColumnSort;
            ColumnSortType = columnField.columnSortType;
            IsAllowEdit = columnField.isAllowEdit;
            // The margin is always 5 and is not read from columnField.
            TextMargin = 5;
            // Each initialization clears these flags to false, whatever their earlier values were.
            IsSelectToAdd = false;
            IsSelectColumnInLeft = false;
            IsSelectToSort = false;
            IsSelectToFiter = false;
            // Filtering starts off, with an empty value list made at the end.
            FiterStatus = BravaTor.ColumnFiterStatus.No;
            // Selection colours are fixed to a white background and black text on every
            // initialization.
            SelectBackColor = Color.White;
            SelectForeColor = Color.Black;
            // A new list for each call, so styles set up from the same field never share filter
            // values.
            FiterValues = new List<string>();
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public KnGridColumnStyle Copy()
        {
            // Unlike IniUserGridColumn, Copy keeps the current selection, sort and filter state
            // instead of resetting it. ColumnUseFont, ComboxDropList, ComboxDropDictionary and
            // FiterValues are the same objects in both instances, so adding a filter value to the
            // copy also changes the original. Every other property is a value type, an enum or an
            // immutable string, so the copy can change them independently.
            return new KnGridColumnStyle
                {
                    ColumnDataType = ColumnDataType,
                    FixedType = FixedType,
                    Name = Name,
                    Caption = Caption,
                    IsCheckChange = IsCheckChange,
                    IsCheckRiseFall = IsCheckRiseFall,
                    IsAllowSetColor = IsAllowSetColor,
                    IsAllowSetAlignment = IsAllowSetAlignment,
                    IsPriceData = IsPriceData,
                    IsDrawFooter = IsDrawFooter,
                    FooterType = FooterType,
                    Visible = Visible,
                    IsShowInSet = IsShowInSet,
                    ColumnIndex = ColumnIndex,
                    X = X,
                    ColumnUseFont = ColumnUseFont,
                    BackColor = BackColor,
                    ForeColor = ForeColor,
                    ColumnWidth = ColumnWidth,
                    ColumnAlignment = ColumnAlignment,
                    HeaderAlignment = HeaderAlignment,
                    DrawChangeColumnIco = DrawChangeColumnIco,
                    IsSelectToMove = IsSelectToMove,
                    MinColumnWidth = MinColumnWidth,
                    ComboxDropList = ComboxDropList,
                    ComboxDropDictionary = ComboxDropDictionary,
                    NumberUpDownTick = NumberUpDownTick,
                    UpDownMinValue = UpDownMinValue,
                    UpDownMaxValue = UpDownMaxValue,
                    IsAllowColumnSort = IsAllowColumnSort,
                    ColumnSortType = ColumnSortType,
                    TextMargin = TextMargin,
                    IsSelectToAdd = IsSelectToAdd,
                    IsSelectColumnInLeft = IsSelectColumnInLeft,
                    IsSelectToSort = IsSelectToSort,
                    IsSelectToFiter = IsSelectToFiter,
                    FiterStatus = FiterStatus,
                    SelectBackColor = SelectBackColor,
                    SelectForeColor = SelectForeColor,
                    FiterValues = FiterValues,
                    WidthRatio = WidthRatio,
                    IsAllowEdit = IsAllowEdit,
                    FooterFormat = FooterFormat
                };
        }
    }
}
