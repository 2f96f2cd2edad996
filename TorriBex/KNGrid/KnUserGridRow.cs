/*
 * Holds the state of one grid row: its key, index, height, drawing rectangle, display flags and a
 * dictionary of the columns it contains, keyed by column name. The constructor starts with an
 * empty dictionary. IniUserGridRow later replaces that dictionary wholesale with the caller's.
 * SearchFromColumnNameList looks a column up in whichever dictionary is current at the time.
 */
using System.Collections.Generic;

namespace TorriBex.KNGrid
{
    public class KnUserGridRow
    {
        public KnUserGridRow()
        {
            // Lets SearchFromColumnNameList run before IniUserGridRow is called; until then every
            // lookup returns null.
            ColumnNameList = new Dictionary<string, KnRowContainColumnName>();
        }
        public string  RowKeyValue { get; set; }
        public bool Visible { get; set; }
        public int RowIndex { get; set; }
        public int RowHeight { get; set; }
        public System.Drawing.Rectangle RowRange { get; set; }
        //此行下标是否为奇数行  
        public bool IsOddRow{get;set;}
        //此行是否被选中
        public bool IsFocuseRow{get;set;}
        //此行是否此刻可见
        public bool IsVisibleRange { get; set; }
        //此行所包含的列名key为列名value列的信息
        public Dictionary<string, KnRowContainColumnName> ColumnNameList { get; set; }//key is columnName,value RowContainColumnName
        
       /// <summary>
       /// 通过指定行，寻找所含列的列信息
       /// </summary>
       /// <param name="columnName">列的name名称</param>
       /// <returns>返回指定列的列信息</returns>
        public KnRowContainColumnName SearchFromColumnNameList(string columnName)
        {
            // An unknown name gives null rather than an exception, but a null columnName makes
            // Dictionary.ContainsKey throw.
            if (ColumnNameList.ContainsKey(columnName))
                return ColumnNameList[columnName];
            else
                return null;
        }

        /// <summary>
        /// 初始化行数据，搭配第一次粗略加载的数据构造出行数据
        /// </summary>
        /// <param name="RowKeyValue">关键key值</param>
        /// <param name="RowIndex">行号</param>
        /// <param name="RowHeight">行高度</param>
        /// <param name="RowRange">行rect范围</param>
        /// <param name="ColumnNameList">包含的列信息</param>
        public void IniUserGridRow(string RowKeyValue, int RowIndex, int RowHeight, System.Drawing.Rectangle RowRange,
            Dictionary<string, KnRowContainColumnName> ColumnNameList) 
        { 
            // Only these five members are set here; Visible and the three flags keep their current
            // values.
            this.RowKeyValue = RowKeyValue;
            this.RowIndex = RowIndex;
            this.RowHeight = RowHeight;
            this.RowRange = RowRange;
            // Keeps a reference to the caller's dictionary rather than copying it, so later
            // changes the caller makes to it show up in this row.
            this.ColumnNameList = ColumnNameList;

        }
        
    }




}
