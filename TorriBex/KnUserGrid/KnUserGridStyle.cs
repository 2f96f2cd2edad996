using System.Drawing;

using DorriVik;
using DorriVik.BravaTor;
using IxveZa;

namespace TorriBex.KnUserGrid
{
    /// <summary>
    /// Look settings for the whole table, with dark-theme defaults: black background, rows 28 high,
    /// header 30 high and footer 30 high. All three fonts are built when the object is created, so
    /// every new instance makes its own Font objects. Nothing here disposes those fonts, and a
    /// property setter does not dispose the font it replaces. The setters do not validate anything,
    /// so a zero or negative height, margin or width is stored as given.
    /// </summary>
    public class KnUserGridStyle
    {
        #region 属性
        /// <summary>
        /// 自绘表格行区域背景色
        /// </summary>
        public Color GridBackColor { get { return gridBackColor; } set { gridBackColor =value; } }
        /// <summary>
        /// 自绘表格前景色
        /// </summary>
        public Color GridForeColor { get { return gridForeColor; } set { gridForeColor = value; } }
        /// <summary>
        /// 自绘表格行区域的基准行高
        /// </summary>
        public int GridRowHeight { get { return gridRowHeight; } set { gridRowHeight = value; } }
        /// <summary>
        /// 自绘表格区域的抬头高度
        /// </summary>
        public int HeaderHeight { get { return  headerHeight; } set { headerHeight = value; } }
        /// <summary>
        /// 自绘表格区域的抬头背景色
        /// </summary>
        public Color HeaderBackColor { get { return headerBackColor; } set { headerBackColor = value; } }
        /// <summary>
        /// 自绘表格区域的抬头前景色（即列字的颜色）
        /// </summary>
        public Color HeaderForeColor { get { return headerForeColor; } set { headerForeColor = value; } }
        /// <summary>
        /// 选中的表头前景色
        /// </summary>
        public Color SelectHeaderForeColor { get { return selectHeaderForeColor; } set{ selectHeaderForeColor=value;} }
        /// <summary>
        /// 自绘表格区域的抬头列边缘值
        /// </summary>
        public int HeaderMargin { get { return headerMargin; } set { headerMargin = value; } }
        /// <summary>
        /// 是否在表头区域绘线
        /// </summary>
        public bool IsHeaderDrawLine { get { return isHeaderDrawLine; } set { isHeaderDrawLine = value; } }
        /// <summary>
        /// 绘制表头的线条颜色
        /// </summary>
        public Color HeaderLineColor { get { return headerLineColor; } set { headerLineColor  =value; } }
        /// <summary>
        /// 表头线条的宽度
        /// </summary>
        public float HeaderLineWidth { get { return headerLineWidth; } set { headerLineWidth = value; } }
        /// <summary>
        /// 自绘表格表头的基准字体(未实现单列使用自有字体）
        /// </summary>
        public Font HeaderUseFont { get { return headerUseFont; } set { headerUseFont = value; } }
        /// <summary>
        /// 自绘表格行区域普通数据区的基准字体(未实现单列使用自有字体）
        /// </summary>
        public Font RowUseFont { get { return rowUseFont; } set { rowUseFont = value; } }
        /// <summary>
        /// 行区域正生涨跌的数据显示颜色
        /// </summary>
        public Color RiseDataForeColor { get { return riseDataForeColor; } set { riseDataForeColor = value; } }
        /// <summary>
        /// 行区域负生涨跌的数据显示颜色
        /// </summary>
        public Color FallDataForeColor { get { return fallDataForeColor; } set { fallDataForeColor = value; } }
        /// <summary>
        /// 行区域相等涨跌的数据显示颜色
        /// </summary>
        public Color EqualityDataForeColor { get { return equalityDataForeColor; } set { equalityDataForeColor = value; } }
        /// <summary>
        /// 行区域   期权升降时的数据显示颜色
        /// </summary>
        public Color ChangeDataForeColor { get { return changeDataForeColor; } set { changeDataForeColor = value; } }
        /// <summary>
        /// 根据涨跌趋势查找相应的数据显示颜色
        /// </summary>
        public Color GetULColor(CompareResult type)
        {
            // Each trend value maps to its own colour: COM_RISE to red and COM_FALL to blue by
            // default. Any other value falls through to the equality colour, so a CompareResult
            // added later shows as unchanged instead of throwing.
            if (type == CompareResult.GT) return this.riseDataForeColor;
            else if (type == CompareResult.LT) return this.fallDataForeColor;
            else if (type == CompareResult.EQUALITY) return this.equalityDataForeColor;
            // Fallback for values other than COM_RISE, COM_FALL and COM_EQUALITY; it returns the
            // same colour as COM_EQUALITY.
            return equalityDataForeColor;
        }
        /// <summary>
        /// 是否使用奇偶行的颜色
        /// </summary>
        public bool IsUseOddEvenRowColor { get { return isUseOddEvenRowColor; } set { isUseOddEvenRowColor = value; } }
        /// <summary>
        /// 使用奇偶行时，奇数行的背景色
        /// </summary>
        public Color OddRowBackColor { get { return oddRowBackColor; } set { oddRowBackColor = value; } }
        /// <summary>
        /// 使用奇偶行时，偶数行的背景色
        /// </summary>
        public Color EvenRowBackColor { get { return evenRowBackColor; } set { evenRowBackColor = value; } }
        /// <summary>
        /// 是否在行区域绘制网格线
        /// </summary>
        public bool IsUseReseau { get { return isUseReseau; } set { isUseReseau = value; } }
        /// <summary>
        /// 绘制的网格颜色
        /// </summary>
        public Color ReseauColor { get { return reseauColor; } set { reseauColor = value; } }
        /// <summary>
        /// 焦点行鼠标移动时的绘制类型
        /// </summary>
        public DrawFocuseRowType DrawFocuseRow { get { return drawFocuseRow; } set { drawFocuseRow = value; } }
        /// <summary>
        /// 绘制方式为背景时的背景色填充
        /// </summary>
        public Color FocuseRowBackColor { get { return focuseRowBackColor; } set { focuseRowBackColor = value; } }
        /// <summary>
        /// 绘制方式为方框时的方框颜色
        /// </summary>
        public Color FocuseRowRectangleColor { get { return focuseRowRectangleColor; } set { focuseRowRectangleColor = value; } }
        /// <summary>
        /// 是否在自绘表格中 使用  箭头（升降箭头）来代替  箭头的数量
        /// 箭头数量绘制的列名为： upDownCount
        /// </summary>
        public bool IsDrawUpDownCount { get { return isDrawUpDownCount; } set { isDrawUpDownCount = value; } }
        /// <summary>
        /// 箭头数量绘制的列名
        /// </summary>
        public string UpDownCountColumnName { get { return upDownCountColumnName; } set { upDownCountColumnName = value; } }
        /// <summary>
        /// 箭头绘制列宽
        /// </summary>
        public int UpDownArrowColumnWidth { get { return upDownArrowColumnWidth; } set { upDownArrowColumnWidth = value; } }
        /// <summary>
        /// 箭头绘制字体
        /// </summary>
        public Font UpDownArrowFont { get { return upDownArrowFont; } set { upDownArrowFont = value; } }
        /// <summary>
        /// 是否绘制脚项
        /// </summary>
        public bool IsDrawFooter { get { return isDrawFooter; } set { isDrawFooter = value; } }
        /// <summary>
        /// 脚项高度
        /// </summary>
        public int FooterHeight { get { return footerHeight; } set { footerHeight = value; } }
        /// <summary>
        /// 脚项边缘
        /// </summary>
        public int FooterMargin { get { return footerMargin; } set { footerMargin = value; } }
        /// <summary>
        /// 脚项文字背景色
        /// </summary>
        public Color FooterBackColor { get { return footerBackColor; } set { footerBackColor = value; } }
        /// <summary>
        /// 脚项计算值背景色
        /// </summary>
        public Color FooterDataBackColor { get { return footerDataBackColor; } set { footerDataBackColor = value; } }
        /// <summary>
        /// 脚项计算值字体前景色
        /// </summary>
        public Color FooterDataForeColor { get { return footerDataForeColor; } set { footerDataForeColor = value; } }
        /// <summary>
        /// 脚项字体
        /// </summary>
        public Font FooterUserFont { get { return footerUserFont; } set { footerUserFont = value; } }
        /// <summary>
        /// 自动调整列宽时，距离窗体右边缘的距离
        /// </summary>
        public int ChangeWidthMargin { get { return changeWidthMargin; } set { changeWidthMargin = value; } }
        /// <summary>
        /// 调整列宽时，敏感边缘区域宽度
        /// </summary>
        public int ChangeWidthAreaWidth { get { return changeWidthAreaWidth; } set { changeWidthAreaWidth = value; } }
        /// <summary>
        /// 是否允许被拖拽
        /// </summary>
        public bool IsAllowDragRow { get { return isAllowDragRow; } set { isAllowDragRow = value; } }
        /// <summary>
        /// 是否允许排序
        /// </summary>
        public bool IsAllowSort { get { return isAllowSort; } set { isAllowSort = value; } }
        /// <summary>
        /// 过滤小图标 距离过滤器屏幕右边缘的距离
        /// </summary>
        public int FiterImageMargin { get { return fiterIconMargin; } set { fiterIconMargin = value; } }
        /// <summary>
        /// 过滤小图标 宽度
        /// </summary>
        public int FiterIconWidth { get { return fiterIconWidth; } set { fiterIconWidth = value; } }
        /// <summary>
        /// 是否允许被过滤
        /// </summary>
        public bool IsAllowFiter { get { return isAllowFiter; } set { isAllowFiter = value; } }
        /// <summary>
        /// 单色小图片 正常颜色
        /// </summary>
        public Color FiterIconColor { get { return fiterIconColor; } set { fiterIconColor = value; } }
        /// <summary>
        /// 单色小图片 选中颜色
        /// </summary>
        public Color FiterIconSelectColor { get { return fiterIconSelectColor; } set { fiterIconSelectColor = value; } }
        /// <summary>
        /// 编辑时整数、浮点数型输入框右侧上下按钮的宽度
        /// </summary>
        public int NumberUpDownWidth { get { return numberUpDownWidth; } set { numberUpDownWidth = value; } }
        /// <summary>
        /// 绘制表格周边 矩形框表示表格区域
        /// </summary>
        public bool IsDrawBorder { get { return isDrawBorder; } set { isDrawBorder = value; } }
        /// <summary>
        /// 绘制的矩形框颜色
        /// </summary>
        public Color BorderColor { get { return borderColor; } set { borderColor = value; } }
        /// <summary>
        /// 自动列宽
        /// </summary>
        public bool IsColumnAutoWidth { get { return isColumnAutoWidth; } set { isColumnAutoWidth = value; } }
        /// <summary>
        /// 是否 新行 插入到第一行 ，默认为插入最后一行
        /// </summary>
        public bool IsAddRowAtFirst { get { return isAddRowAtFirst; } set { isAddRowAtFirst = value; } }
        /// <summary>
        /// 焦点行是否改变前景色
        /// </summary>
        public bool IsFocusRowChangeColor { get { return isFocusRowChangeColor; } set { isFocusRowChangeColor = value; } }
        /// <summary>
        /// 焦点行要填充的前景色
        /// </summary>
        public Color FocusRowForeColor { get { return focusRowForeColor; } set { focusRowForeColor = value; } }
        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool IsAllowEdit { get { return isAllowEdit; } set { isAllowEdit = value; } }
        /// <summary>
        /// 功能按钮的颜色
        /// </summary>
        public Color FuncControlColor { get { return funcControlColor; } set { funcControlColor = value; } }
        #endregion

        #region 私有数据
        /// <summary>
        /// 表格背景色
        /// </summary>
        private Color gridBackColor = Color.Black;
        /// <summary>
        /// 表格字体前景色
        /// </summary>
        private Color gridForeColor = Color.White;
        /// <summary>
        /// 基准行高
        /// </summary>
        private int gridRowHeight = 28;
        /// <summary>
        /// 表头高度
        /// </summary>
        private int headerHeight = 30;
        /// <summary>
        /// 表头背景色
        /// </summary>
        private Color headerBackColor = Color.Black;
        /// <summary>
        /// 表头前景色
        /// </summary>
        private Color headerForeColor = Color.FromArgb(0, 220, 220);
        /// <summary>
        /// 选中的列名颜色
        /// </summary>
        private Color selectHeaderForeColor = Color.Red;
        /// <summary>
        /// 列名距离各自边缘的边距
        /// </summary>
        private int headerMargin = 5;
        /// <summary>
        /// 是否在表头区域绘线
        /// </summary>
        private bool isHeaderDrawLine = true;
        /// <summary>
        /// 表头线的颜色
        /// </summary>
        private Color headerLineColor = Color.Red;
        /// <summary>
        /// 表头线的宽度
        /// </summary>
        private float headerLineWidth = 0.5f;
        /// <summary>
        /// 表头字体
        /// </summary>
        private Font headerUseFont = KnFontHelper.GetFont(new string[] { "宋体", "16" });
        /// <summary>
        /// 行字体
        /// </summary>
        private Font rowUseFont = KnFontHelper.GetFont(new string[] { "宋体", "16" });
        /// <summary>
        /// 行正升时的前景色
        /// </summary>
        private Color riseDataForeColor = Color.Red;
        /// <summary>
        /// 行负升时的前景色
        /// </summary>
        private Color fallDataForeColor = Color.Blue;
        /// <summary>
        /// 行值相等时的颜色显示
        /// </summary>
        private Color equalityDataForeColor = Color.White;
        /// <summary>
        /// 期权升降时的相应颜色显示
        /// </summary>
        private Color changeDataForeColor = Color.Green;
        /// <summary>
        /// 是否使用奇偶行的颜色模式
        /// </summary>
        private bool isUseOddEvenRowColor = true;
        /// <summary>
        /// 奇数行的颜色
        /// </summary>
        private Color oddRowBackColor = Color.FromArgb(17,17,17);
        /// <summary>
        /// 偶数行的颜色
        /// </summary>
        private Color evenRowBackColor = Color.Black;
        /// <summary>
        /// 是否绘制网格色
        /// </summary>
        private bool isUseReseau = false;
        /// <summary>
        /// 绘制网格色
        /// </summary>
        private Color reseauColor = Color.FromArgb(217, 218, 224);

        /// <summary>
        /// 焦点行的绘制方式
        /// </summary>
        private DrawFocuseRowType drawFocuseRow = DrawFocuseRowType.DrawRectangle;
        /// <summary>
        /// Used when DrawFocuseRow is set to the background style: the fill colour of the focus
        /// row.
        /// </summary>
        private Color focuseRowBackColor= Color.FromArgb(40, 100, 150);
        /// <summary>
        /// Used when DrawFocuseRow is Rectangle, which is the default: the outline colour drawn
        /// around the focus row.
        /// </summary>
        private Color focuseRowRectangleColor= Color.Yellow;
        /// <summary>
        /// 绘制箭头数量来代替使用x个箭头
        /// </summary>
        private bool isDrawUpDownCount = false;
        /// <summary>
        /// 列名 特殊定义
        /// </summary>
        private string upDownCountColumnName = "upDownCount";
        /// <summary>
        /// 箭头列的列宽
        /// </summary>
        private int upDownArrowColumnWidth = 20;
        /// <summary>
        /// 用于绘制升降箭头的字体
        /// </summary>
        private Font upDownArrowFont = KnFontHelper.GetFont(new string[] { "宋体", "16" });
        /// <summary>
        /// 是否 绘制脚
        /// </summary>
        private bool isDrawFooter = false;
        /// <summary>
        /// 脚的高度
        /// </summary>
        private int footerHeight = 30;
        /// <summary>
        /// 脚的边距
        /// </summary>
        private int footerMargin = 3;
        /// <summary>
        /// 脚字段 背景色
        /// </summary>
        private Color footerBackColor = Color.FromArgb(68, 68, 68);
        /// <summary>
        /// 脚 数据的背景色
        /// </summary>
        private Color footerDataBackColor = Color.FromArgb(34, 34, 34);
        /// <summary>
        /// 脚 数据的前景色
        /// </summary>
        private Color footerDataForeColor = Color.FromArgb(101, 101, 101);
        /// <summary>
        /// 脚 基准字体
        /// </summary>
        private Font footerUserFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// 自动伸缩列宽度时，右边的边距
        /// </summary>
        private int changeWidthMargin = 15;
        /// <summary>
        ///伸 缩列宽时，列右边缘敏感区域的宽度
        /// </summary>
        private int changeWidthAreaWidth = 15;
        /// <summary>
        /// 行拖拽 标识
        /// </summary>
        private bool isAllowDragRow = false;
        /// <summary>
        /// 是否允许排序
        /// </summary>
        private bool isAllowSort = false;
        /// <summary>
        /// 用于过滤的小图标相对于列右边界的边距
        /// </summary>
        private int fiterIconMargin = 1;
        /// <summary>
        /// 用于过滤的小图标 宽度
        /// </summary>
        private int fiterIconWidth = 8;
        /// <summary>
        /// 是否允许过滤
        /// </summary>
        private bool isAllowFiter = false;
        /// <summary>
        /// 正常颜色
        /// </summary>
        private Color fiterIconColor = Color.Blue;
        /// <summary>
        /// 已被选中的小图标颜色
        /// </summary>
        private Color fiterIconSelectColor = Color.Red;
        /// <summary>
        /// 编辑 时，整数、浮点数的编辑框右侧上下箭头的宽度
        /// </summary>
        private int numberUpDownWidth = 18;
        /// <summary>
        /// 是否绘制表格边缘的矩形框轮廓
        /// </summary>
        private bool isDrawBorder = false;
        /// <summary>
        /// 绘制的矩形框的颜色
        /// </summary>
        private Color borderColor = Color.FromArgb(170, 170, 170);
        /// <summary>
        /// 是否自动调整列宽
        /// </summary>
        private bool isColumnAutoWidth=false;
        /// <summary>
        /// 是否 新行 插入到第一行 ，默认为插入最后一行
        /// </summary>
        private bool isAddRowAtFirst = false;
        /// <summary>
        /// 焦点行,鼠标点选缩填充的前景色，表示被选中
        /// </summary>
        private bool isFocusRowChangeColor = false;
        /// <summary>
        /// 焦点行的颜色
        /// </summary>
        private Color focusRowForeColor=Color.FromArgb(255,255,255);
        /// <summary>
        /// 表格是否允许编辑
        /// </summary>
        private bool isAllowEdit = false;
        /// <summary>
        /// 表格功能按钮的颜色
        /// </summary>
        private Color funcControlColor = Color.FromArgb(51, 51, 51);

        #endregion
    }
}
