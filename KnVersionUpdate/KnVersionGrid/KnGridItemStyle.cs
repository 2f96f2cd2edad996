/*
 * Holds the colours, row height and fonts for grid rows and their content lines, with defaults set
 * on each new instance. Each property reads and writes its field directly with no checks, so a
 * setter takes any value, including null for the fonts.
 */
using System.Drawing;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnGridItemStyle
    {
        #region 字段
        Color itemBackColor = Color.FromArgb(255, 255, 255);
        Color itemForeColor = Color.FromArgb(0, 0, 0);
        Color itemBorderColor = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Colours for the row itself: background, text, border and the colour named for progress.
        /// </summary>
        Color itemPrograssColor = Color.FromArgb(216, 250, 215);

        /// <summary>
        /// Default height of one content line.
        /// </summary>
        int contentRowHeight = 18;

        /// <summary>
        /// Content lines have their own background, text and border colours, separate from the row
        /// colours above.
        /// </summary>
        Color contentBackColor = Color.FromArgb(246, 246, 246);
        Color contentForeColor = Color.FromArgb(102, 102, 102);
        Color contentBorderColor = Color.FromArgb(238, 238, 238);

        /// <summary>
        /// Each instance creates its own Font objects, so two styles never share a font unless a
        /// caller assigns the same one.
        /// </summary>
        Font itemFont = new Font("微软雅黑", 10);
        Font contentFont = new Font("宋体", 10);

        #endregion

        #region 属性
        public Color ItemBackColor
        {
            get { return itemBackColor; }
            set { itemBackColor = value; }
        }

        public Color ItemForeColor
        {
            get { return itemForeColor; }
            set { itemForeColor = value; }
        }

        public Color ItemBorderColor
        {
            get { return itemBorderColor; }
            set { itemBorderColor = value; }
        }

        public Color ItemPrograssColor
        {
            get { return itemPrograssColor; }
            set { itemPrograssColor = value; }
        }

        public int ContentRowHeight
        {
            get { return contentRowHeight; }
            set { contentRowHeight = value; }
        }

        public Color ContentBackColor
        {
            get { return contentBackColor; }
            set { contentBackColor = value; }
        }

        public Color ContentForeColor
        {
            get { return contentForeColor; }
            set { contentForeColor = value; }
        }

        public Color ContentBorderColor
        {
            get { return contentBorderColor; }
            set { contentBorderColor = value; }
        }

        public Font ItemFont
        {
            get { return itemFont; }
            set { itemFont = value; }
        }

        public Font ContentFont
        {
            get { return contentFont; }
            set { contentFont = value; }
        }

        #endregion
    }
}
