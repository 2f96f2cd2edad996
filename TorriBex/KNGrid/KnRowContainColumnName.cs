/*
 * A mutable record for one grid cell. RowName and ColumnName identify the cell, and the record
 * carries its numeric Value, the stored Text, the shown DisplayText, its drawing rectangle,
 * colours, alignment, rise/fall comparison and UI flags. KnGrid finds a cell through a row's
 * SearchFromColumnNameList and changes it in place. The drop-down, for example, writes a
 * dictionary key to Text and the display string to DisplayText. IsDroped holds the open state of
 * that drop-down between ShowDropList and the menu click.
 */
using System.Drawing;
using DorriVik.BravaTor;
namespace TorriBex.KNGrid
{
    //行数据容器
    /*此类包含行名,列名,列值成员
     利用此类在行数据字典列表中查找相关行列数据,在用其中的行列值画列*/
    public class KnRowContainColumnName
    {
        //行名
        private string rowName = string.Empty;
        /// <summary>
        /// This is the key of the owning row in the grid's row dictionary. The menu click handler
        /// looks the row up again with SearchGridRowByKey and this name.
        /// </summary>
        public string RowName
        {
            get { return rowName; }
            set { rowName = value; }
        }
        //列名
        private string columnName = string.Empty;
        /// <summary>
        /// This must match the column's Name. The menu click handler finds the column definition
        /// again by this value.
        /// </summary>
        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }
        //列值
        private double value = 0;
        public double Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
        //列文本
        private string text = string.Empty;
        /// <summary>
        /// Text is the stored value: for a drop-down cell it holds the dictionary key, and it is
        /// what OnGridCellValueChanged reports.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        private string displayText = string.Empty;
        /// <summary>
        /// DisplayText is what is shown, and it can differ from Text. After a drop-down choice, it
        /// holds the dictionary value while Text holds the key.
        /// </summary>
        public string DisplayText
        {
            get { return displayText; }
            set { displayText = value; }
        }
        //此列在网格中的矩形范围
        private Rectangle rowColumnRange = new Rectangle();
        /// <summary>
        /// This rectangle starts empty at (0,0,0,0) and is filled in when the cell is laid out.
        /// </summary>
        public Rectangle RowColumnRange
        {
            get { return rowColumnRange; }
            set { rowColumnRange = value; }
        }
        //此列在网格中的文本颜色
        private Color textColor = Color.Yellow;
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
            }
        }
        private bool isCheckChange = false;
        public bool IsCheckChange
        {
            get { return isCheckChange; }
            set { isCheckChange = value; }
        }
        private bool isCheckRiseFall = false;
        public bool IsCheckRiseFall
        {
            get { return isCheckRiseFall; }
            set { isCheckRiseFall = value; }
        }
        //单元格对齐方式
        private GridColumnAlignment columnAlignment = GridColumnAlignment.Middle;
        public GridColumnAlignment ColumnAlignment
        {
            get { return columnAlignment; }
            set { columnAlignment = value; }
        }
        //文件变化时颜色
        private Color textChangeColor = Color.Yellow;
        public Color TextChangeColor
        {
            get
            {
                return textChangeColor;
            }
            set
            {
                textChangeColor = value;
            }
        }
        private bool isTextChange = false;
        public bool IsTextChange
        {
            get
            {
                return isTextChange;
            }
            set
            {
                isTextChange = value;
            }
        }
        //变化颜色时,画后面列
        private bool isDrawByChangeColor = false;
        public bool IsDrawByChangeColor
        {
            get
            {
                return isDrawByChangeColor;

            }
            set
            {
                isDrawByChangeColor = value;
            }
        }
        //行列的数值与行列数值树立的大小
        private CompareResult compare = CompareResult.EQUALITY;
        /// <summary>
        /// This starts as EQUALITY. Passed to KnUserGridStyle.GetULColor, it selects the rise, fall
        /// or equal text colour.
        /// </summary>
        public CompareResult Compare
        {
            get { return compare; }
            set { compare = value; }
        }
        //是否勾上的,主要针对标识列
        private bool isChecked = false;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
            }
        }
        //是否被选中,与选中行绑定
        private bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }
        //列下拉列表是否在显示中
        private bool isDroped = false;
        /// <summary>
        /// A true value means the drop-down was opened for this cell. ShowDropList resets the flag
        /// to false when it sees true, and MenuShow_ItemClicked resets it after a choice.
        /// </summary>
        public bool IsDroped
        {
            get { return isDroped; }
            set { isDroped = value; }
        }
        private bool isMouseSelect = false;
        public bool IsMouseSelect
        {
            get { return isMouseSelect; }
            set { isMouseSelect = value; }
        }
        //定制列图标
        private Image showImage = null;
        public Image ShowImage
        {
            get { return showImage; }
            set { showImage = value; }
        }
        private string stringFormat = string.Empty;
        /// <summary>
        /// This is empty by default. It holds a format string kept with the cell for turning its
        /// value into text.
        /// </summary>
        public string StringFormat
        {
            get
            {
                return stringFormat;
            }
            set
            {
                stringFormat = value;
            }
        }
    }
}
