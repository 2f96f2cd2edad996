using System.Collections.Generic;
using System.Drawing;

namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 行实体
    /// </summary>
    public class KnUserGridRow
    {
        /// <summary>
        /// The constructor creates an empty cell dictionary so SearchFromColumnNameList can be
        /// called on a new row without a null check. IniUserGridRow later replaces this dictionary
        /// with the caller's.
        /// </summary>
        public KnUserGridRow()
        {
            ColumnNameList = new Dictionary<string, KnUserCell>();
        }
        /// <summary>
        ///行关键字的值
        /// </summary>
        public string RowKeyValue { get; set; }
        /// <summary>
        /// 是否可视
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// 行序号
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 行高
        /// </summary>
        public int RowHeight { get; set; }
        /// <summary>
        /// Unlike RowHeight, RowRange is not tied to any other member; nothing here keeps
        /// RowRange.Height equal to RowHeight.
        /// </summary>
        public Rectangle RowRange { get; set; }
        /// <summary>
        /// 是否为奇数行
        /// </summary>
        public bool IsOddRow { get; set; }
        /// <summary>
        /// 被鼠标选中的焦点行
        /// </summary>
        public bool IsFocuseRow { get; set; }
        /// <summary>
        /// 绘制上次的显示缓存行
        /// </summary>
        public bool IsVisibleRange { get; set; }
        /// <summary>
        /// 列名 对应 数据项
        /// </summary>
        public Dictionary<string, KnUserCell> ColumnNameList { get; set; }
        /// <summary>
        /// 从列字典中查找与列对应的数据项
        /// </summary>
        /// <param name="columnName">列名</param>
        /// <returns></returns>
        public KnUserCell SearchFromColumnNameList(string columnName)
        {
            // A missing column name gives null instead of an exception, so callers must check for
            // null. Like any Dictionary lookup, a null columnName still throws
            // ArgumentNullException. Using ContainsKey and then the indexer looks the key up
            // twice.
            if (this.ColumnNameList.ContainsKey(columnName))
                return ColumnNameList[columnName];
            else
                return null;
        }

        /// <summary>
        /// 给相应的单行数据赋空值
        /// </summary>
        /// <param name="RowKeyValue">行关键字的值</param>
        /// <param name="RowIndex">行号</param>
        /// <param name="RowHeight">行高</param>
        /// <param name="RowRange">行范围</param>
        /// <param name="ColumnNameList">某行单元格对应的列名</param>
        public void IniUserGridRow(string RowKeyValue, int RowIndex, int RowHeight, Rectangle RowRange, Dictionary<string, KnUserCell> ColumnNameList
        )
        {
            // Keeps the caller's dictionary by reference rather than copying it, so later changes
            // the caller makes to it also change this row's cells. A null argument replaces the
            // dictionary made in the constructor, and SearchFromColumnNameList will then throw.
            this.RowKeyValue = RowKeyValue;
            this.RowIndex = RowIndex;
            this.RowHeight = RowHeight;
            this.RowRange = RowRange;
            this.ColumnNameList = ColumnNameList;
        }
    }
}
