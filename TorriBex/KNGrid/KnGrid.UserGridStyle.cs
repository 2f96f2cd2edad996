/*
 * Holds the grid's look and behaviour settings as plain properties with defaults. These cover
 * colours for the body, header, footer, focus row and rise/fall data, the row, header and footer
 * heights, fonts and margins, and switches for editing, sorting, filtering, row drag, borders and
 * auto width. No setter checks its value or raises a notification; each only stores the value in
 * its backing field. GetULColor is the one method, and it turns a comparison result into one of
 * the data colours. KnGrid reads these values when it lays out, draws and hit-tests. For example,
 * the double-click handler uses HeaderHeight, IsDrawFooter and FooterHeight, and the number editor
 * checks IsAllowEdit.
 */
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using IxveZa;
namespace TorriBex.KNGrid
{
    /// <summary>
    /// 网格样式
    /// </summary>
    public class KnUserGridStyle
    {
        /// <summary>
        /// This is the default body background. Black matches the default EvenRowBackColor, so the
        /// even rows blend into the empty area.
        /// </summary>
        private Color gridBackColor = Color.Black;
        /// <summary>
        ///     网格背景颜色
        /// </summary>
        public Color GridBackColor
        {
            get { return this.gridBackColor; }
            set { this.gridBackColor = value; }
        }
        private Color gridForeColor = Color.White;
        /// <summary>
        ///     网格前景颜色
        /// </summary>
        public Color GridForeColor
        {
            get
            {
                return this.gridForeColor;
            }
            set
            {
                gridForeColor = value;
            }
        }
        /// <summary>
        /// This is the height of every data row in pixels. It is a single value for the whole grid,
        /// with no per-row override in this class.
        /// </summary>
        int gridRowHeight = 28;
        /// <summary>
        ///     网格行高
        /// </summary>
        public int GridRowHeight
        {
            get { return this.gridRowHeight; }
            set { this.gridRowHeight = value; }
        }
        /// <summary>
        /// This is the header height in pixels. KnGrid_MouseDoubleClick ignores any click with a Y
        /// below this value, so changing it also moves the clickable area.
        /// </summary>
        private int headerHeight = 30;
        /// <summary>
        ///     列头高度
        /// </summary>
        public int HeaderHeight
        {
            // No lower bound is enforced. A zero or negative value removes the header band from
            // the double-click hit test.
            set { this.headerHeight = value; }
            get { return this.headerHeight; }
        }
        private Color headerBackColor = Color.Black;
        /// <summary>
        ///     列头背景色
        /// </summary>
        public Color HeaderBackColor
        {
            set { this.headerBackColor = value; }
            get { return this.headerBackColor; }
        }
        /// <summary>
        /// The default header text colour is cyan-like (RGB 0, 220, 220), set apart from the white
        /// body text.
        /// </summary>
        private Color headerForeColor = Color.FromArgb(0, 220, 220);
        /// <summary>
        ///     列头前景色
        /// </summary>
        public Color HeaderForeColor
        {
            get { return this.headerForeColor; }
            set { this.headerForeColor = value; }
        }
        private Color selectHeaderForeColor = Color.Red;
        /// <summary>
        ///     选中列头字体颜色
        /// </summary>
        public Color SelectHeaderForeColor
        {
            get { return this.selectHeaderForeColor; }
            set { this.selectHeaderForeColor = value; }
        }
        /// <summary>
        /// This is the gap in pixels between the header text and the bottom edge of the header.
        /// </summary>
        private int headerMargin = 5;
        /// <summary>
        ///     列头底部(左侧文字或者右侧文字距最下方)
        /// </summary>
        public int HeaderMargin
        {
            get { return this.headerMargin; }
            set { this.headerMargin = value; }
        }
        private bool isHeaderDrawLine = true;
        /// <summary>
        ///     列头底部画线
        /// </summary>
        public bool IsHeaderDrawLine
        {
            get { return this.isHeaderDrawLine; }
            set { this.isHeaderDrawLine = value; }
        }
        private Color headerLineColor = Color.Red;
        /// <summary>
        ///     列头画线颜色
        /// </summary>
        public Color HeaderLineColor
        {
            get { return this.headerLineColor; }
            set { this.headerLineColor = value; }
        }
        /// <summary>
        /// Being a float, the header line width allows a sub-pixel width; the default is half a
        /// pixel.
        /// </summary>
        private float headerLineWidth = 0.5f;
        /// <summary>
        ///     列头线条宽度
        /// </summary>
        public float HeaderLineWidth
        {
            get { return this.headerLineWidth; }
            set { this.headerLineWidth = value; }
        }
        /// <summary>
        /// Each style instance asks KnFontHelper for its own header font when it is constructed.
        /// The size is passed as the string "16".
        /// </summary>
        private Font headerUseFont = KnFontHelper.GetFont("宋体", "16");
        /// <summary>
        ///     列头字体
        /// </summary>
        public Font HeaderUseFont
        {
            get { return this.headerUseFont; }
            set { this.headerUseFont = value; }
        }
        /// <summary>
        /// The row font is requested separately from the header font, so changing one property
        /// leaves the other font unchanged.
        /// </summary>
        private Font rowUseFont = KnFontHelper.GetFont("宋体", "16");
        /// <summary>
        ///     行数据字体
        /// </summary>
        public Font RowUseFont
        {
            get { return this.rowUseFont; }
            set { this.rowUseFont = value; }
        }
        private Color riseDataForeColor = Color.Red;
        /// <summary>
        ///     升数据前景色
        /// </summary>
        public Color RiseDataForeColor
        {
            get { return this.riseDataForeColor; }
            set { this.riseDataForeColor = value; }
        }
        private Color fallDataForeColor = Color.Blue;
        /// <summary>
        ///     跌数据前景色
        /// </summary>
        public Color FallDataForeColor
        {
            get { return this.fallDataForeColor; }
            set { this.fallDataForeColor = value; }
        }
        private Color equalityDataForeColor = Color.White;
        /// <summary>
        ///     平数据前景色
        /// </summary>
        public Color EqualityDataForeColor
        {
            get
            {
                return this.equalityDataForeColor;
            }
            set
            {
                equalityDataForeColor = value;
            }
        }
        private Color changeDataForeColor = Color.Green;
        /// <summary>
        ///     变化数据前景色
        /// </summary>
        public Color ChangeDataForeColor
        {
            get { return this.changeDataForeColor; }
            set { this.changeDataForeColor = value; }
        }

        /// <summary>
        /// GT gives the rise colour and LT gives the fall colour. EQUALITY, and any other enum
        /// value, give the equal colour, so there is always a colour to return.
        /// </summary>
        public Color GetULColor(CompareResult type)
        {
            if (type == CompareResult.GT)
                return riseDataForeColor;
            else if (type == CompareResult.LT)
                return fallDataForeColor;
            else if (type == CompareResult.EQUALITY)
                return equalityDataForeColor;
            else
                return equalityDataForeColor;
        }
        /// <summary>
        /// When true, rows alternate between OddRowBackColor and EvenRowBackColor. When false,
        /// those two colours are not meant to be used.
        /// </summary>
        private bool isUseOddEvenRowColor = true;
        /// <summary>
        ///     是否使用单双行背景颜色区别
        /// </summary>
        public bool IsUseOddEvenRowColor
        {
            get { return this.isUseOddEvenRowColor; }
            set { this.isUseOddEvenRowColor = value; }
        }
        /// <summary>
        /// The odd rows are very dark grey (17, 17, 17) and the even rows are black, a small
        /// contrast on the default black grid.
        /// </summary>
        private Color oddRowBackColor = Color.FromArgb(17, 17, 17);
        /// <summary>
        ///     单数行背景色
        /// </summary>
        public Color OddRowBackColor
        {
            set { this.oddRowBackColor = value; }
            get { return this.oddRowBackColor; }
        }
        private Color evenRowBackColor = Color.Black;
        /// <summary>
        ///     双数行背景色
        /// </summary>
        public Color EvenRowBackColor
        {
            set { this.evenRowBackColor = value; }
            get { return this.evenRowBackColor; }
        }
        /// <summary>
        /// Grid lines are off by default. The light grey ReseauColor only matters once this is set
        /// to true.
        /// </summary>
        private bool isUseReseau = false;
        /// <summary>
        ///     是否使用网格线
        /// </summary>
        public bool IsUseReseau
        {
            set { this.isUseReseau = value; }
            get { return this.isUseReseau; }
        }
        private Color reseauColor = Color.FromArgb(217, 218, 224);
        /// <summary>
        ///     网格线颜色
        /// </summary>
        public Color ReseauColor
        {
            set { this.reseauColor = value; }
            get { return this.reseauColor; }
        }
        /// <summary>
        /// Selects how the focused row is marked. The default draws a rectangle in
        /// FocuseRowRectangleColor; FocuseRowBackColor is the fill colour option.
        /// </summary>
        private DrawFocuseRowType drawFocuseRow = DrawFocuseRowType.DrawRectangle;
        /// <summary>
        ///     绘制选中行样式
        /// </summary>
        public DrawFocuseRowType DrawFocuseRow
        {
            set { this.drawFocuseRow = value; }
            get { return this.drawFocuseRow; }
        }
        private Color focuseRowBackColor = Color.FromArgb(40, 100, 150);
        /// <summary>
        ///     行背景色,焦点行颜色
        /// </summary>
        public Color FocuseRowBackColor
        {
            set { this.focuseRowBackColor = value; }
            get { return this.focuseRowBackColor; }
        }
        private Color focuseRowRectangleColor = Color.Yellow;
        /// <summary>
        ///     焦点行选中矩形框颜色
        /// </summary>
        public Color FocuseRowRectangleColor
        {
            set { this.focuseRowRectangleColor = value; }
            get { return this.focuseRowRectangleColor; }
        }
        /// <summary>
        /// Off by default. When on, the column named in UpDownCountColumnName shows the up/down
        /// count.
        /// </summary>
        private bool isDrawUpDownCount = false;
        /// <summary>
        ///     是否绘制计算上下位数
        /// </summary>
        public bool IsDrawUpDownCount
        {
            get
            {
                return isDrawUpDownCount;
            }
            set
            {
                isDrawUpDownCount = value;
            }
        }
        /// <summary>
        /// The name is matched as a column name, so it has to equal the Name of a real column to
        /// take effect.
        /// </summary>
        private string upDownCountColumnName = "upDownCount";
        /// <summary>
        ///     计算上下增减幅列名
        /// </summary>
        public string UpDownCountColumnName
        {
            get { return this.upDownCountColumnName; }
            set { this.upDownCountColumnName = value; }
        }
        /// <summary>
        /// This is the width in pixels of the up/down arrow column, drawn with UpDownArrowFont.
        /// </summary>
        private int upDownArrowColumnWidth = 20;
        /// <summary>
        ///     价格变化显示上下位数的列宽度
        /// </summary>
        public int UpDownArrowColumnWidth
        {
            get { return this.upDownArrowColumnWidth; }
            set { this.upDownArrowColumnWidth = value; }
        }
        private Font upDownArrowFont = KnFontHelper.GetFont("宋体", "16");
        /// <summary>
        ///     价格变化显示上下位数的大小字体
        /// </summary>
        public Font UpDownArrowFont
        {
            get { return this.upDownArrowFont; }
            set { this.upDownArrowFont = value; }
        }

        /// <summary>
        /// When true, KnGrid_MouseDoubleClick also ignores clicks in the bottom FooterHeight pixels
        /// of the control.
        /// </summary>
        private bool isDrawFooter = false;
        /// <summary>
        /// 是否绘制底部
        /// </summary>
        public bool IsDrawFooter
        {
            get
            {
                return isDrawFooter;
            }
            set
            {
                isDrawFooter = value;
            }
        }
        /// <summary>
        /// This only affects hit-testing and layout while IsDrawFooter is true. With the default of
        /// 30 and a control height of 202, the footer band starts below Y 172.
        /// </summary>
        private int footerHeight = 30;
        /// <summary>
        /// 尾部高度
        /// </summary>
        public int FooterHeight
        {
            get
            {
                return footerHeight;
            }
            set
            {
                footerHeight = value;
            }
        }

        private int footerMargin = 3;
        /// <summary>
        ///     底部文字距最上方
        /// </summary>
        public int FooterMargin
        {
            get { return this.footerMargin; }
            set { this.footerMargin = value; }
        }
        /// <summary>
        /// The footer uses three shades of grey: 68 for the frame, 34 for the data area and 101 for
        /// the text.
        /// </summary>
        private Color footerBackColor = Color.FromArgb(68, 68, 68);
        /// <summary>
        ///     底部背景色,左侧中间背景为灰色
        /// </summary>
        public Color FooterBackColor
        {
            set { this.footerBackColor = value; }
            get { return this.footerBackColor; }
        }
        private Color footerDataBackColor = Color.FromArgb(34, 34, 34);
        /// <summary>
        ///     底部数据区域背景色
        /// </summary>
        public Color FooterDataBackColor
        {
            set { this.footerDataBackColor = value; }
            get { return this.footerDataBackColor; }
        }
        private Color footerDataForeColor = Color.FromArgb(101, 101, 101);
        /// <summary>
        ///     底部数据区域文字颜色
        /// </summary>
        public Color FooterDataForeColor
        {
            set { this.footerDataForeColor = value; }
            get { return this.footerDataForeColor; }
        }
        /// <summary>
        /// The footer font is smaller than the row and header fonts, passed as size "13".
        /// </summary>
        private Font footerUserFont = KnFontHelper.GetFont("宋体", "13");
        /// <summary>
        ///     底部数据字体
        /// </summary>
        public Font FooterUserFont
        {
            set { this.footerUserFont = value; }
            get { return this.footerUserFont; }
        }

        /// <summary>
        /// Together with ChangeWidthAreaWidth, this sets the header zone in which a drag resizes a
        /// column. Both default to 15 pixels.
        /// </summary>
        private int changeWidthMargin = 15;
        /// <summary>
        ///     改变列宽时距下方距离
        /// </summary>
        public int ChangeWidthMargin
        {
            get { return this.changeWidthMargin; }
            set { this.changeWidthMargin = value; }
        }
        /// <summary>
        /// This is the horizontal reach in pixels around a column edge within which a drag is taken
        /// as a width change.
        /// </summary>
        private int changeWidthAreaWidth = 15;
        /// <summary>
        ///     左右拖动有效距离
        /// </summary>
        public int ChangeWidthAreaWidth
        {
            get { return this.changeWidthAreaWidth; }
            set { this.changeWidthAreaWidth = value; }
        }
        /// <summary>
        /// Row dragging is off by default and is enabled only by setting this switch.
        /// </summary>
        private bool isAllowDragRow = false;
        /// <summary>
        ///     是否允许拖动行
        /// </summary>
        public bool IsAllowDragRow
        {
            get { return this.isAllowDragRow; }
            set { this.isAllowDragRow = value; }
        }

        private bool isAllowSort = false;
        /// <summary>
        ///     是否允许点击列排序
        /// </summary>
        public bool IsAllowSort
        {
            get { return this.isAllowSort; }
            set { this.isAllowSort = value; }
        }
        /// <summary>
        /// This is the gap in pixels between the filter icon and the bottom of the header. Together
        /// with FiterIconWidth, it places the icon.
        /// </summary>
        private int fiterIconMargin = 1;
        /// <summary>
        /// 过滤距下边距离
        /// </summary>
        public int FiterImageMargin
        {
            get
            {
                return fiterIconMargin;
            }
            set
            {
                fiterIconMargin = value;
            }
        }
        private int fiterIconWidth = 8;
        /// <summary>
        /// 过滤宽度
        /// </summary>
        public int FiterIconWidth
        {
            get
            {
                return fiterIconWidth;
            }
            set
            {
                fiterIconWidth = value;
            }
        }
        /// <summary>
        /// Filtering is off by default. A column keeps its filter state in its own FiterStatus and
        /// FiterValues.
        /// </summary>
        private bool isAllowFiter = false;
        /// <summary>
        /// 是否允许列过滤(建议不与列排序功能同时打开)
        /// </summary>
        public bool IsAllowFiter
        {
            get
            {
                return isAllowFiter;
            }
            set
            {
                isAllowFiter = value;
            }
        }
        private Color fiterIconColor = Color.Blue;
        /// <summary>
        /// 过滤图标颜色
        /// </summary>
        public Color FiterIconColor
        {
            get
            {
                return fiterIconColor;
            }
            set
            {
                fiterIconColor = value;
            }
        }
        private Color fiterIconSelectColor = Color.Red;
        /// <summary>
        /// 过滤图标选中颜色
        /// </summary>
        public Color FiterIconSelectColor
        {
            get
            {
                return fiterIconSelectColor;
            }
            set
            {
                fiterIconSelectColor = value;
            }
        }
        /// <summary>
        /// This is the width in pixels of the number up/down buttons attached to an editable cell.
        /// </summary>
        private int numberUpDownWidth = 18;
        /// <summary>
        /// 单元格附加数值选择按钮宽度
        /// </summary>
        public int NumberUpDownWidth
        {
            get
            {
                return numberUpDownWidth;
            }
            set
            {
                numberUpDownWidth = value;
            }
        }

        private bool isDrawBorder = false;
        /// <summary>
        /// 是否画边框
        /// </summary>
        public bool IsDrawBorder
        {
            get { return this.isDrawBorder; }
            set { this.isDrawBorder = value; }
        }
        /// <summary>
        /// The border colour is used only while IsDrawBorder is true, which is off by default.
        /// </summary>
        private  Color borderColor=Color.FromArgb(170,170,170);
        /// <summary>
        /// 边框颜色
        /// </summary>
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }
        /// <summary>
        /// When true, column widths are meant to follow each column's WidthRatio instead of a fixed
        /// ColumnWidth.
        /// </summary>
        private bool isColumnAutoWidth = false;
        /// <summary>
        /// 是否自动列宽
        /// </summary>
        public bool IsColumnAutoWidth
        {
            set { this.isColumnAutoWidth = value; }
            get { return this.isColumnAutoWidth; }
        }
        /// <summary>
        ///     是否从第一行开始添加
        /// </summary>
        private bool isAddRowAtFirst = false;
        /// <summary>
        /// When true, new rows are meant to be inserted at the top instead of appended. The default
        /// is false.
        /// </summary>
        public bool IsAddRowAtFirst
        {
            set
            {
                this.isAddRowAtFirst = value;
            }
            get { return this.isAddRowAtFirst; }
        }
        /// <summary>
        /// When true, the focused row's text uses FocusRowForeColor, which is white by default.
        /// </summary>
        private bool isFocusRowChangeColor = false;
        /// <summary>
        ///     焦点行是否改变前景色
        /// </summary>
        public bool IsFocusRowChangeColor
        {
            set { this.isFocusRowChangeColor = value; }
            get { return this.isFocusRowChangeColor; }
        }
        private Color focusRowForeColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        ///     焦点行前景颜色
        /// </summary>
        public Color FocusRowForeColor
        {
            set { this.focusRowForeColor = value; }
            get { return this.focusRowForeColor; }
        }

        /// <summary>
        /// This is a grid-wide editing switch. SetColumnUpDownEdit returns without touching the
        /// number editor while it is false.
        /// </summary>
        private bool isAllowEdit = false;
        /// <summary>
        ///     表格是否允许编辑
        /// </summary>
        public bool IsAllowEdit
        {
            set { this.isAllowEdit = value; }
            get { return this.isAllowEdit; }
        }
        /// <summary>
        /// This is the background of the function area at the bottom, a darker grey than the footer
        /// frame.
        /// </summary>
        private Color funcControlColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        ///     底部功能区的背景色
        /// </summary>
        public Color FuncControlColor
        {
            get { return this.funcControlColor; }
            set { this.funcControlColor = value; }
        }
    }
}
