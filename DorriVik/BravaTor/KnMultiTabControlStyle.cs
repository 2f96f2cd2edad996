/*
 * Holds the sizes, colors, font and alignment for a multi-tab strip. These cover margins and
 * spacing, add and move button sizes, tab widths and height, the tab text font, and the colors of
 * tabs and the close, add and move buttons in normal and selected states. Each value sits in a
 * private field whose initializer is its default, and the properties store whatever they are
 * given. For XML, every Color property and the Font property are XmlIgnore and paired with an
 * Xml-prefixed property that converts the same value through KnXmlHelper. The int properties and
 * Alignment are serialized directly.
 */
#region using

using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 类：多标签样式设置
    /// </summary>
    public class KnMultiTabControlStyle
    {
        /// <summary>
        /// 左边距
        /// </summary>
        public int LeftMargin
        {
            // Defaults to 16; stored unchecked, like every int setting in this class.
            get => leftMargin;
            // Any int is accepted, including zero or negative values.
            set => leftMargin = value;
        }

        /// <summary>
        /// 右边距
        /// </summary>
        public int RightMargin
        {
            // Defaults to 55, much wider than the 16 on the left.
            get => rightMargin;
            set => rightMargin = value;
        }

        /// <summary>
        /// 间距
        /// </summary>
        public int Margin
        {
            // Defaults to 5; OffsetWidth also defaults to 5 but is a separate setting.
            get => margin;
            set => margin = value;
        }

        /// <summary>
        /// 添加加好按钮的宽度
        /// </summary>
        public int AddBtnWidth
        {
            // Defaults to 22, matching the default AddBtnHeight, so the add button's default size
            // is square.
            get => addBtnWidth;
            set => addBtnWidth = value;
        }

        /// <summary>
        /// 添加加好按钮的高度
        /// </summary>
        public int AddBtnHeight
        {
            // Defaults to 22.
            get => addBtnHeight;
            set => addBtnHeight = value;
        }

        /// <summary>
        /// 向左移动按钮的宽度
        /// </summary>
        public int MoveBtnWidth
        {
            // Defaults to 8.
            get => moveBtnWidth;
            set => moveBtnWidth = value;
        }

        /// <summary>
        /// 向左移动按钮的高度
        /// </summary>
        public int MoveBtnHeight
        {
            // Defaults to 10, so the move button's default size is 8 wide by 10 high.
            get => moveBtnHeight;
            set => moveBtnHeight = value;
        }

        /// <summary>
        /// 左右按钮每次移动的距离
        /// </summary>
        public int MoveLength
        {
            // Defaults to 60.
            get => moveLength;
            set => moveLength = value;
        }

        /// <summary>
        /// 主页的宽度
        /// </summary>
        public int HomePageWidth
        {
            // Defaults to 95, narrower than the default TabWidth of 125.
            get => homePageWidth;
            set => homePageWidth = value;
        }

        /// <summary>
        /// 页标签的宽度
        /// </summary>
        public int TabWidth
        {
            // Defaults to 125. The setter does not compare it with MinTabWidth, so a value below
            // 40 is stored as given.
            get => tabWidth;
            set => tabWidth = value;
        }

        /// <summary>
        /// 页标签的最小宽度
        /// </summary>
        public int MinTabWidth
        {
            // Defaults to 40.
            get => minTabWidth;
            set => minTabWidth = value;
        }

        /// <summary>
        /// 偏移量，间距
        /// </summary>
        public int OffsetWidth
        {
            // Defaults to 5.
            get => offsetWidth;
            set => offsetWidth = value;
        }

        /// <summary>
        /// 标签的高度
        /// </summary>
        public int TabHeight
        {
            // Defaults to 25, which is 3 more than the default add button height of 22.
            get => tabHeight;
            set => tabHeight = value;
        }

        #region 背景颜色
        /// <summary>
        /// 用来填充标签与标签之间的距离的颜色
        /// </summary>
        [XmlIgnore]
        public Color TabPanelBackColor
        {
            // Defaults to 51, 51, 51, the same as TabBackColor, so with defaults the gaps between
            // tabs match unselected tabs.
            get => tabPanelBackColor;
            set => tabPanelBackColor = value;
        }

        /// <summary>
        /// XML用来填充标签与标签之间的距离的颜色
        /// </summary>
        [XmlElement("TabPanelBackColor")]
        public string XmlTabPanelBackColor
        {
            // String form of TabPanelBackColor under its own element name.
            get => KnXmlHelper.SerializeColor(tabPanelBackColor);
            // The field is assigned only after DeserializeColor returns, so a throwing call leaves
            // the previous color.
            set => tabPanelBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 整体的框框颜色
        /// </summary>
        [XmlIgnore]
        public Color FrameColor
        {
            // Defaults to black, 0, 0, 0.
            get => frameColor;
            set => frameColor = value;
        }

        /// <summary>
        /// XML整体的框框颜色
        /// </summary>
        [XmlElement("FrameColor")]
        public string XmlFrameColor
        {
            // Unlike its neighbours, this goes through the FrameColor property rather than the
            // field. FrameColor is a plain pass-through, so the result is the same, but any logic
            // put into FrameColor would also run on save and load.
            get => KnXmlHelper.SerializeColor(FrameColor);
            // Stores into frameColor by way of the FrameColor setter.
            set => FrameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 标签框框的颜色
        /// </summary>
        [XmlIgnore]
        public Color TabFrameColor
        {
            // Defaults to black, as does TabSelectFrameColor, so with defaults a selected tab's
            // frame color equals an unselected one's.
            get => tabFrameColor;
            set => tabFrameColor = value;
        }

        /// <summary>
        /// XML标签框框的颜色
        /// </summary>
        [XmlElement("TabFrameColor")]
        public string XmlTabFrameColor
        {
            // String form of TabFrameColor.
            get => KnXmlHelper.SerializeColor(tabFrameColor);
            set => tabFrameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 标签被选中时的框框颜色
        /// </summary>
        [XmlIgnore]
        public Color TabSelectFrameColor
        {
            // Defaults to black, 0, 0, 0.
            get => tabSelectFrameColor;
            set => tabSelectFrameColor = value;
        }

        /// <summary>
        /// XML标签被选中时的框框颜色
        /// </summary>
        [XmlElement("TabSelectFrameColor")]
        public string XmlTabSelectFrameColor
        {
            // String form of TabSelectFrameColor.
            get => KnXmlHelper.SerializeColor(tabSelectFrameColor);
            set => tabSelectFrameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 页标签的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabBackColor
        {
            // Defaults to 51, 51, 51.
            get => tabBackColor;
            set => tabBackColor = value;
        }

        /// <summary>
        /// XML页标签的背景颜色
        /// </summary>
        [XmlElement("TabBackColor")]
        public string XmlTabBackColor
        {
            // String form of TabBackColor; the value lives only in tabBackColor, so this and
            // TabBackColor always agree.
            get => KnXmlHelper.SerializeColor(tabBackColor);
            set => tabBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 被选中时页标签的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabSelectBackColor
        {
            // Defaults to 17, 17, 17, darker than the 51, 51, 51 of TabBackColor.
            get => tabSelectBackColor;
            set => tabSelectBackColor = value;
        }

        /// <summary>
        /// XML被选中时页标签的背景颜色
        /// </summary>
        [XmlElement("TabSelectBackColor")]
        public string XmlTabSelectBackColor
        {
            // String form of TabSelectBackColor.
            get => KnXmlHelper.SerializeColor(tabSelectBackColor);
            set => tabSelectBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 页标签字体背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabForeColor
        {
            // Defaults to 170, 170, 170, the same as CloseBtnForeColor and AddBtnForeColor.
            get => tabForeColor;
            set => tabForeColor = value;
        }

        /// <summary>
        /// XML页标签字体背景颜色
        /// </summary>
        [XmlElement("TabForeColor")]
        public string XmlTabForeColor
        {
            // String form of TabForeColor.
            get => KnXmlHelper.SerializeColor(tabForeColor);
            set => tabForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 被选中时页标签字体背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TabSelectForeColor
        {
            // Defaults to 95, 188, 255, which CloseBtnSelectForeColor and AddBtnSelectForeColor
            // also use.
            get => tabSelectForeColor;
            set => tabSelectForeColor = value;
        }

        /// <summary>
        /// XML被选中时页标签字体背景颜色
        /// </summary>
        [XmlElement("TabSelectForeColor")]
        public string XmlTabSelectForeColor
        {
            // String form of TabSelectForeColor.
            get => KnXmlHelper.SerializeColor(tabSelectForeColor);
            set => tabSelectForeColor = KnXmlHelper.DeserializeColor(value);
        }
        #endregion

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // Returns the stored Font reference itself. The default is built by
            // KnFontHelper.GetFont when the style is constructed.
            get => textFont;
            set => textFont = value;
        }

        /// <summary>
        /// XML字体
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            // On save, the serializer writes the XmlFont made by SerializeFont under TextFont. On
            // load, the setter replaces the stored Font with the one DeserializeFont returns.
            get => KnXmlHelper.SerializeFont(textFont);
            // If DeserializeFont throws, the earlier Font stays in place.
            set => textFont = KnXmlHelper.DeserializeFont(value);
        }

        /// <summary>
        /// 文本对齐的方式
        /// </summary>
        public TextAlignment Alignment
        {
            // Defaults to TextAlignment.Left; it has no XmlIgnore twin and is serialized as is.
            get => alignment;
            set => alignment = value;
        }

        /// <summary>
        /// 文本右间距
        /// </summary>
        public int TextMargin
        {
            // Defaults to 10.
            get => textMargin;
            set => textMargin = value;
        }

        /// <summary>
        /// 关闭按钮有边距
        /// </summary>
        public int CloseBtnRightMargin
        {
            // Defaults to 8.
            get => closeBtnRightMargin;
            set => closeBtnRightMargin = value;
        }

        /// <summary>
        /// 关闭按钮滑动边距
        /// </summary>
        public int CloseBtnSlide
        {
            // Defaults to 13.
            get => closeBtnSlide;
            set => closeBtnSlide = value;
        }

        /// <summary>
        /// 关闭按钮前景颜色
        /// </summary>
        [XmlIgnore]
        public Color CloseBtnForeColor
        {
            // Defaults to 170, 170, 170.
            get => closeBtnForeColor;
            set => closeBtnForeColor = value;
        }

        /// <summary>
        /// XML关闭按钮前景颜色
        /// </summary>
        [XmlElement("CloseBtnForeColor")]
        public string XmlCloseBtnForeColor
        {
            // String form of CloseBtnForeColor.
            get => KnXmlHelper.SerializeColor(closeBtnForeColor);
            set => closeBtnForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 关闭按钮选中背景颜色
        /// </summary>
        [XmlIgnore]
        public Color CloseBtnSelectBackColor
        {
            // Defaults to 51, 51, 51, the same as TabBackColor.
            get => closeBtnSelectBackColor;
            set => closeBtnSelectBackColor = value;
        }

        /// <summary>
        /// XML关闭按钮选中背景颜色
        /// </summary>
        [XmlElement("CloseBtnSelectBackColor")]
        public string XmlCloseBtnSelectBackColor
        {
            // String form of CloseBtnSelectBackColor.
            get => KnXmlHelper.SerializeColor(closeBtnSelectBackColor);
            set => closeBtnSelectBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 关闭按钮选中前景颜色
        /// </summary>
        [XmlIgnore]
        public Color CloseBtnSelectForeColor
        {
            // Defaults to 95, 188, 255.
            get => closeBtnSelectForeColor;
            set => closeBtnSelectForeColor = value;
        }

        /// <summary>
        /// XML关闭按钮选中前景颜色
        /// </summary>
        [XmlElement("CloseBtnSelectForeColor")]
        public string XmlCloseBtnSelectForeColor
        {
            // String form of CloseBtnSelectForeColor.
            get => KnXmlHelper.SerializeColor(closeBtnSelectForeColor);
            set => closeBtnSelectForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮框框颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnFrameColor
        {
            // Defaults to black; AddBtnSelectFrameColor has the same default.
            get => addBtnFrameColor;
            set => addBtnFrameColor = value;
        }

        /// <summary>
        /// XML添加按钮框框颜色
        /// </summary>
        [XmlElement("AddBtnFrameColor")]
        public string XmlAddBtnFrameColor
        {
            // String form of AddBtnFrameColor.
            get => KnXmlHelper.SerializeColor(addBtnFrameColor);
            set => addBtnFrameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮选中框框颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnSelectFrameColor
        {
            // Defaults to black, 0, 0, 0.
            get => addBtnSelectFrameColor;
            set => addBtnSelectFrameColor = value;
        }

        /// <summary>
        /// XML添加按钮选中框框颜色
        /// </summary>
        [XmlElement("AddBtnSelectFrameColor")]
        public string XmlAddBtnSelectFrameColor
        {
            // String form of AddBtnSelectFrameColor.
            get => KnXmlHelper.SerializeColor(addBtnSelectFrameColor);
            set => addBtnSelectFrameColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnBackColor
        {
            // Defaults to 51, 51, 51.
            get => addBtnBackColor;
            set => addBtnBackColor = value;
        }

        /// <summary>
        /// XML添加按钮的背景颜色
        /// </summary>
        [XmlElement("AddBtnBackColor")]
        public string XmlAddBtnBackColor
        {
            // String form of AddBtnBackColor.
            get => KnXmlHelper.SerializeColor(addBtnBackColor);
            set => addBtnBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮的前景颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnForeColor
        {
            // Defaults to 170, 170, 170.
            get => addBtnForeColor;
            set => addBtnForeColor = value;
        }

        /// <summary>
        /// XML添加按钮的前景颜色
        /// </summary>
        [XmlElement("AddBtnForeColor")]
        public string XmlAddBtnForeColor
        {
            // String form of AddBtnForeColor.
            get => KnXmlHelper.SerializeColor(addBtnForeColor);
            set => addBtnForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮被选中的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnSelectBackColor
        {
            // Defaults to black, 0, 0, 0, darker than the 51, 51, 51 of AddBtnBackColor.
            get => addBtnSelectBackColor;
            set => addBtnSelectBackColor = value;
        }

        /// <summary>
        /// XML添加按钮被选中的背景颜色
        /// </summary>
        [XmlElement("AddBtnSelectBackColor")]
        public string XmlAddBtnSelectBackColor
        {
            // String form of AddBtnSelectBackColor.
            get => KnXmlHelper.SerializeColor(addBtnSelectBackColor);
            set => addBtnSelectBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 添加按钮被选中的前景颜色
        /// </summary>
        [XmlIgnore]
        public Color AddBtnSelectForeColor
        {
            // Defaults to 95, 188, 255.
            get => addBtnSelectForeColor;
            set => addBtnSelectForeColor = value;
        }

        /// <summary>
        /// XML添加按钮被选中的前景颜色
        /// </summary>
        [XmlElement("AddBtnSelectForeColor")]
        public string XmlAddBtnSelectForeColor
        {
            // String form of AddBtnSelectForeColor.
            get => KnXmlHelper.SerializeColor(addBtnSelectForeColor);
            set => addBtnSelectForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 移动按钮的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color MoveBtnBackColor
        {
            // Defaults to 102, 102, 102.
            get => moveBtnBackColor;
            set => moveBtnBackColor = value;
        }

        /// <summary>
        /// XML移动按钮的背景颜色
        /// </summary>
        [XmlElement("MoveBtnBackColor")]
        public string XmlMoveBtnBackColor
        {
            // String form of MoveBtnBackColor.
            get => KnXmlHelper.SerializeColor(moveBtnBackColor);
            set => moveBtnBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 按钮被选中的背景颜色
        /// </summary>
        [XmlIgnore]
        public Color MoveBtnSelectBackColor
        {
            // Defaults to 153, 153, 153, lighter than the 102, 102, 102 of MoveBtnBackColor.
            get => moveBtnSelectBackColor;
            set => moveBtnSelectBackColor = value;
        }

        /// <summary>
        /// XML按钮被选中的背景颜色
        /// </summary>
        [XmlElement("MoveBtnSelectBackColor")]
        public string XmlMoveBtnSelectBackColor
        {
            // String form of MoveBtnSelectBackColor, written under its own element name like the
            // other colors.
            get => KnXmlHelper.SerializeColor(moveBtnSelectBackColor);
            set => moveBtnSelectBackColor = KnXmlHelper.DeserializeColor(value);
        }
        //左边距
        private int leftMargin = 16;
        //右边距
        private int rightMargin = 55;
        //标签之间的间距
        private int margin = 5;
        //添加加好按钮的宽度
        private int addBtnWidth = 22;
        //添加加好按钮的高度
        private int addBtnHeight = 22;
        //向左移动按钮的宽度
        private int moveBtnWidth = 8;
        //向左移动按钮的高度
        private int moveBtnHeight = 10;
        //左右按钮每次移动的距离
        private int moveLength = 60;
        //主页的宽度
        private int homePageWidth = 95;
        //页标签的宽度
        private int tabWidth = 125;
        //页标签的最小宽度
        private int minTabWidth = 40;
        //偏移量，间距
        private int offsetWidth = 5;
        //标签的高度
        private int tabHeight = 25;
        //用来填充标签与标签之间的距离的颜色
        private Color tabPanelBackColor = Color.FromArgb(51, 51, 51);
        //整体的框框颜色
        private Color frameColor = Color.FromArgb(0, 0, 0);
        //标签框框的颜色
        private Color tabFrameColor = Color.FromArgb(0, 0, 0);
        //标签被选中时的框框颜色
        private Color tabSelectFrameColor = Color.FromArgb(0, 0, 0);
        //页标签的背景颜色
        private Color tabBackColor = Color.FromArgb(51, 51, 51);
        //被选中时页标签的背景颜色
        private Color tabSelectBackColor = Color.FromArgb(17, 17, 17);
        //页标签字体背景颜色
        private Color tabForeColor = Color.FromArgb(170, 170, 170);
        //被选中时页标签字体背景颜色
        private Color tabSelectForeColor = Color.FromArgb(95, 188, 255);
        //页标签的内容字体
        private Font textFont = KnFontHelper.GetFont("宋体", "12");
        //文本对齐的方式
        private TextAlignment alignment = TextAlignment.Left;
        //文本右间距
        private int textMargin = 10;
        //关闭按钮有边距
        private int closeBtnRightMargin = 8;
        //关闭按钮滑动边距
        private int closeBtnSlide = 13;
        //关闭按钮前景颜色
        private Color closeBtnForeColor = Color.FromArgb(170, 170, 170);
        //关闭按钮选中背景颜色
        private Color closeBtnSelectBackColor = Color.FromArgb(51, 51, 51);
        //关闭按钮选中前景颜色
        private Color closeBtnSelectForeColor = Color.FromArgb(95, 188, 255);

        //添加按钮框框颜色
        private Color addBtnFrameColor = Color.FromArgb(0, 0, 0);
        //添加按钮选中框框颜色
        private Color addBtnSelectFrameColor = Color.FromArgb(0, 0, 0);
        //添加按钮的背景颜色
        private Color addBtnBackColor = Color.FromArgb(51, 51, 51);
        //添加按钮的前景颜色
        private Color addBtnForeColor = Color.FromArgb(170, 170, 170);
        //添加按钮被选中的背景颜色
        private Color addBtnSelectBackColor = Color.FromArgb(0, 0, 0);
        //添加按钮被选中的前景颜色
        private Color addBtnSelectForeColor = Color.FromArgb(95, 188, 255);

        //移动按钮的背景颜色
        private Color moveBtnBackColor = Color.FromArgb(102, 102, 102);
        //按钮被选中的背景颜色
        private Color moveBtnSelectBackColor = Color.FromArgb(153, 153, 153);        
    }
}
