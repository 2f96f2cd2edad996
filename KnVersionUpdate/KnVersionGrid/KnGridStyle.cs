/*
 * Groups the grid's look: header border, background, text colour, font and divider line, the body
 * background, a row style and a scrollbar style. Properties pass straight through to their fields
 * with no checks.
 */
using System.Drawing;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnGridStyle
    {
        #region 字段

        #region 标题样式
        //标题边框颜色
        Color borderColor = Color.FromArgb(200, 200, 200);
        //标题背景色
        Color columnBackColor = Color.FromArgb(240, 240, 240);
        //标题字体颜色
        Color columnForeColor = Color.FromArgb(0, 0, 0);
        //标题字体样式
        Font columnFont = new Font("微软雅黑", 11);

        //标题区分线颜色
        Color titleLineColor = Color.FromArgb(220, 220, 220);
        #endregion

        #region 主体样式

        //主体背景色
        Color mainBackColor = Color.FromArgb(255, 255, 255);

        #endregion

        #region 行样式
        //行样式对象
        public KnGridItemStyle gridItemStyle = new KnGridItemStyle();
        #endregion
        //滚动条样式
        public KnVersionScrollStyle scrollStyle = new KnVersionScrollStyle();
        #endregion

        #region 属性

        #region 标题属性

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public Color ColumnBackColor
        {
            get { return columnBackColor; }
            set { columnBackColor = value; }
        }

        public Color ColumnForeColor
        {
            get { return columnForeColor; }
            set { columnForeColor = value; }
        }

        public Color TitleLineColor
        {
            get { return titleLineColor; }
            set { titleLineColor = value; }
        }

        public Font ColumnFont
        {
            get { return columnFont; }
            set { columnFont = value; }
        }
        #endregion

        #region 主体属性

        public Color MainBackColor
        {
            get { return mainBackColor; }
            set { mainBackColor = value; }
        }
        #endregion
        #endregion
    }
}
