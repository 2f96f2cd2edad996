using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;


namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// 单元格元素
    /// </summary>
    public class KnUserCell
    {
        /// <summary>
        /// One cell of a row, keyed in its row by ColumnName. Strings start empty rather than null,
        /// Value starts at 0.0 and both colours start yellow, so a new cell can be read and drawn
        /// before any data arrives. Compare starts at COM_EQUALITY, meaning no rise or fall until a
        /// comparison sets it. ShowImage starts null and stays null unless something assigns it.
        /// All members are plain fields behind pass-through properties; none of them validate or
        /// raise change notifications.
        /// </summary>
        public string RowName { get { return rowName; } set { rowName = value; } }
        /// <summary>
        /// 列名
        /// </summary>
        public string ColumnName { get { return columnName; } set { columnName = value; } }
        /// <summary>
        /// 值
        /// </summary>
        public double Value { get { return value; } set { this.value = value; } }
        /// <summary>
        /// 文本
        /// </summary>
        public string Text { get { return text; } set { text = value; } }
        /// <summary>
        /// 显示文本（设置了千位符等显示方式，普通时文本与显示文本一样）
        /// </summary>
        public string DisplayText { get { return displayText; } set { displayText = value; } }
        /// <summary>
        /// 范围
        /// 同主表头数据项的X
        /// 范围为其对应列的X
        /// </summary>
        public Rectangle RowColumnRange { get { return rowColumnRange; } set { rowColumnRange = value; } }
        /// <summary>
        /// 前景色
        /// </summary>
        public Color TextColor { get { return textColor; } set { textColor = value; } }
        /// <summary>
        /// 数据是否发生期权升降
        /// </summary>
        public bool IsCheckChange { get { return isCheckChange; } set { isCheckChange = value; } }
        /// <summary>
        /// 数据是否发生涨跌变化
        /// 取值范围：正数、负数、相等
        /// </summary>
        public bool IsCheckRiseFall { get { return isCheckRiseFall; } set { isCheckRiseFall = value; } }
        /// <summary>
        /// 列对齐方式
        /// </summary>
        public GridColumnAlignment ColumnAlignment { get { return columnAlignment; } set { columnAlignment = value; } }
        /// <summary>
        /// 页面临时保存改变颜色
        /// </summary>
        public Color TextChangeColor { get { return textChangeColor; } set { textChangeColor = value; } }
        /// <summary>
        /// 文本是否改变
        /// </summary>
        public bool IsTextChange { get { return isTextChange; } set { isTextChange = value; } }
        /// <summary>
        /// true:绘制时使用ChangeColor去画文本
        /// </summary>
        public bool IsDrawByChangeColor { get { return isDrawByChangeColor; } set { isDrawByChangeColor = value; } }

        /// <summary>
        /// 该数据是否 自上张数据 而升降
        /// 取值范围：正数、负数、相等
        /// </summary>
        public CompareResult Compare { get { return compare; } set { compare = value; } }
        /// <summary>
        /// 单元格是否被鼠标勾选
        /// 需要在属性中设置单元格是否可以被勾选才会触发该属性值
        /// 勾中绘制选中的图片，否则绘制未选择的图片
        /// </summary>
        public bool IsChecked { get { return isChecked; } set { isChecked = value; } }
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected { get { return isSelected; } set { isSelected = value; } }
        /// <summary>
        /// 升降是否需要折叠
        /// true:折叠
        /// false:不折叠
        /// </summary>
        public bool IsDroped { get { return isDroped; } set { isDroped = value; } }
        /// <summary>
        /// 鼠标是否选中
        /// </summary>
        public bool IsMouseSelect { get { return isMouseSelect; } set { isMouseSelect = value; } }
        /// <summary>
        /// 显示的背景图片
        /// 目前存储checkbox的两个图片
        /// </summary>
        public Image ShowImage { get { return showImage; } set { showImage = value; } }
        /// <summary>
        /// 根据format去格式化数据项存储的值
        /// 
        /// </summary>
        public string StringFormat { get { return stringFormat; } set { stringFormat = value; } }

        #region 私有数据
        /// <summary>
        /// 单元格显示文本
        /// </summary>
        private string rowName = string.Empty;
        /// <summary>
        /// 数据列名称
        /// </summary>
        private string columnName = string.Empty;
        /// <summary>
        /// 存储数据有为数字的数据项数据
        /// </summary>
        private double value = 0.0;
        /// <summary>
        /// 存储文本的显示文本
        /// </summary>
        private string text = string.Empty;
        /// <summary>
        /// 存储文本显示文本
        /// </summary>
        private string displayText = string.Empty;
        /// <summary>
        /// 表格范围
        /// </summary>
        private Rectangle rowColumnRange = new System.Drawing.Rectangle();
        /// <summary>
        /// 字体颜色
        /// </summary>
        private Color textColor = Color.Yellow;

        /// <summary>
        /// 数据是否发生期权升降,如price
        /// </summary>
        private bool isCheckChange = false;
        /// <summary>
        /// 数据是否发生涨跌变化
        /// 取值范围：正数、负数、相等
        /// </summary>
        private bool isCheckRiseFall = false;
        /// <summary>
        /// 列对齐方式
        /// </summary>
        private GridColumnAlignment columnAlignment = GridColumnAlignment.Left;
        /// <summary>
        /// 单页面双缓冲显示时，保存上次的 文字改变的颜色
        /// </summary>
        private Color textChangeColor = Color.Yellow;
        /// <summary>
        /// 文本是否改变
        /// </summary>
        private bool isTextChange = false;
        /// <summary>
        /// true:绘制时使用ChangeColor去画文本
        /// </summary>
        private bool isDrawByChangeColor = false;
        /// <summary>
        /// 该数据是否自上张数据而升降
        /// 取值范围：正数、负数、相等
        /// </summary>
        private CompareResult compare = CompareResult.EQUALITY;
        /// <summary>
        /// 单元格是否被鼠标勾选
        /// 需要在属性中设置单元格是否可以被勾选才会触发该属性值
        /// 勾中绘制选中的图片，否则绘制未选择的图片
        /// </summary>
        private bool isChecked = false;
        /// <summary>
        /// 是否被选中
        /// </summary>
        private bool isSelected = false;
        /// <summary>
        /// 升降是否需要折叠
        /// true:折叠
        /// false:不折叠
        /// </summary>
        private bool isDroped = false;
        /// <summary>
        /// 鼠标是否选中
        /// </summary>
        private bool isMouseSelect = false;
        /// <summary>
        /// 背景图片
        /// </summary>
        private Image showImage = null;
        /// <summary>
        /// 根据format去格式化数据项存储的值
        /// 
        /// </summary>
        private string stringFormat=string.Empty;
        #endregion


    }
}
