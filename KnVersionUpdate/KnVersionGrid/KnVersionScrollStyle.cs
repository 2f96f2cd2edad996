/*
 * Holds the default colours and button width for the update grid's scroll bar. The colour
 * properties carry XmlIgnore, so XmlSerializer writes and reads only ButtonWidth. The colours
 * therefore come only from these defaults or from code that sets them.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace KnVersionUpdate.KnVersionGrid
{
    public class KnVersionScrollStyle
    {
        private Color scrollBarBackColor = Color.FromArgb(245, 245, 247);
        /// <summary>
        /// 滚动条背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ScrollBarBackColor
        {
            get { return scrollBarBackColor; }
            set { scrollBarBackColor = value; }
        }
        private Color scrollBarForeColor = Color.FromArgb(227, 227, 231);
        /// <summary>
        /// 滚动条颜色
        /// </summary>
        [XmlIgnore]
        public Color ScrollBarForeColor
        {
            get { return scrollBarForeColor; }
            set { scrollBarForeColor = value; }
        }
        private Color scrollBarBorderColor = Color.FromArgb(169, 172, 181);
        /// <summary>
        /// 滚动条边缘线颜色
        /// </summary>
        [XmlIgnore]
        public Color ScrollBarBorderColor
        {
            get { return scrollBarBorderColor; }
            set { scrollBarBorderColor = value; }
        }
        private Color scrollBarSelectForeColor = Color.FromArgb(213, 224, 252);
        /// <summary>
        /// 当前滚动条所在背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ScrollBarSelectForeColor
        {
            get { return scrollBarSelectForeColor; }
            set { scrollBarSelectForeColor = value; }
        }
        /// <summary>
        /// The only value that round-trips through XML; it is a plain int with no range check, so 0
        /// or negative values pass through unchanged.
        /// </summary>
        private int buttonWidth = 12; 
        /// <summary>
        /// 按钮刻度
        /// </summary>
        public int ButtonWidth
        {
            get { return buttonWidth; }
            set { buttonWidth = value; }
        }
        private Color buttonColor = Color.FromArgb(121, 138, 141);
        /// <summary>
        /// 按钮颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonColor
        {
            get { return buttonColor; }
            set { buttonColor = value; }
        }
        private Color buttonSelectColor = Color.FromArgb(32, 31, 53);
        /// <summary>
        /// 选中按钮颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectColor
        {
            get { return buttonSelectColor; }
            set { buttonSelectColor = value; }
        }
    }
}
