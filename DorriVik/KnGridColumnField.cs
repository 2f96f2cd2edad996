/*
 * Describes one grid column: its data type and fixing, name and caption, visibility and behaviour
 * flags, and position and width limits. It also holds font and colors, drop-down choices, footer,
 * alignment, up-down step and range, sorting and editing. It is a struct, so assigning one copies
 * its fields, but the Font, list and dictionary members stay shared between copies. A default
 * instance has null references and empty colors.
 */
using System.Collections.Generic;
using System.Drawing;
using DorriVik.BravaTor;

namespace DorriVik
{
    /// <summary>
    /// 表格列定义
    /// </summary>
    public struct KnGridColumnField
    {
        public GridColumnDataType dataType;
        public GridColumnFixed fixType;
        public string name;
        public string caption;
        public bool visible;
        public bool isShowInSet;
        public bool isCheckChange;
        public bool isCheckRiseFall;
        public bool isAllowSetColor;
        public bool isAllowSetAlignment;
        public bool isPriceData;
        public bool isDrawFooter;
        public bool isSelectToMove;
        public bool drawChangeColumnIco;
        public int columnIndex;
        public int x;
        public int columnWidth;
        public float widthRatio;
        public int minColumnWidth;
        /// <summary>
        /// The font, list and dictionary are references, so copies of the struct refer to the same
        /// objects.
        /// </summary>
        public Font columnFont;
        public Color backColor;
        public Color foreColor;
        public List<string> dropList;
        public Dictionary<string, string> dropDictionary;
        public FooterType footerType;
        public string footerFormat;
        public GridColumnAlignment columnAlignment;
        public GridColumnAlignment headerAlignment;
        /// <summary>
        /// The step and the range for up-down editing are stored as doubles.
        /// </summary>
        public double numberUpDownTick;
        public double upDownMinValue;
        public double upDownMaxValue;
        public bool isAllowColumnSort;
        public GridSortType columnSortType;
        public bool isAllowEdit;
    }
}
