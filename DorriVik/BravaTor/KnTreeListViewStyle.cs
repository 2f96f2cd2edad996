/*
 * Holds settings for drawing a tree list view: frame, row, selection, text, expand-icon and
 * connecting-line colours, item sizes and margins in pixels, a text font, and a nested scroll bar
 * style. Each Color and the Font has an XML-ignored property and a twin that KnXmlHelper converts,
 * so XmlSerializer stores text or an XmlFont while code works with drawing types. Unlike the
 * neighbouring style classes, it has no Serializable attribute. XmlSerializer does not need one,
 * but runtime binary serialization does.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnTreeListViewStyle
    {
        #region 字段

        /// <summary>
        /// 指定用户树形列表框的滚动条颜色和样式集合属性
        /// </summary>
        public KnScrollBarStyle KnScrollBarStyle = new KnScrollBarStyle();

        #endregion 字段

        #region 属性
        /// <summary>
        /// 是否画边框
        /// </summary>
        bool isFram = true;
        /// <summary>
        /// Defaults to true. TreeListViewFrameColor holds the colour that goes with this flag.
        /// </summary>
        public bool IsFram
        {
            get { return this.isFram; }
            set { this.isFram = value; }
        }

        /// <summary>
        /// 边框色彩
        /// </summary>
        Color treeListViewFrameColor = Color.FromArgb(122, 122, 122);
        [XmlIgnore]
        public Color TreeListViewFrameColor
        {
            get { return this.treeListViewFrameColor; }
            set { this.treeListViewFrameColor = value; }
        }

        /// <summary>
        /// Converts through KnXmlHelper and sets the same field as TreeListViewFrameColor, so
        /// either property changes the stored colour.
        /// </summary>
        [XmlElement("TreeListViewFrameColor")]
        public string XmlTreeListViewFrameColor
        {
            get { return KnXmlHelper.SerializeColor(this.treeListViewFrameColor); }
            set { this.treeListViewFrameColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 图标是否为圆形
        /// </summary>
        bool isFillet = false;
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool IsFillet
        {
            get { return this.isFillet; }
            set { this.isFillet = value; }
        }
        /// <summary>
        /// 板块列宽
        /// </summary>
        int treeListViewItemWidth = 15;
        /// <summary>
        /// Pixel sizes: at the defaults a row is 20 high and the item column 15 wide. No range
        /// checks apply, so zero or negative values are stored as given.
        /// </summary>
        public int TreeListViewItemWidth
        {
            get { return this.treeListViewItemWidth; }
            set { this.treeListViewItemWidth = value; }
        }

        /// <summary>
        /// 板块列表项高度
        /// </summary>
        int treeListViewItemHeight = 20;
        public int TreeListViewItemHeight
        {
            get { return this.treeListViewItemHeight; }
            set { this.treeListViewItemHeight = value; }
        }

        /// <summary>
        /// 图表距离左边边距
        /// </summary>
        int leftMargin = 5;
        /// <summary>
        /// Horizontal offsets in pixels: LeftMargin 5, ExpandWidth 10 and TextMargin 5 at the
        /// defaults. Laid end to end they add up to 20.
        /// </summary>
        public int LeftMargin
        {
            get { return this.leftMargin; }
            set { this.leftMargin = value; }
        }
        /// <summary>
        /// 展开宽度
        /// </summary>
        int expandWidth = 10;
        public int ExpandWidth
        {
            get { return this.expandWidth; }
            set { this.expandWidth = value; }
        }
        /// <summary>
        /// 文本距离左边边距
        /// </summary>
        int textMargin = 5;
        public int TextMargin
        {
            get { return this.textMargin; }
            set { this.textMargin = value; }
        }
        /// <summary>
        /// 背景色
        /// </summary>
        Color rowBackGroundColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// This row background and TreeListViewBackGroundColor below both default to (255, 255,
        /// 255), but they are separate fields and change independently.
        /// </summary>
        [XmlIgnore]
        public Color RowBackGroundColor
        {
            get { return this.rowBackGroundColor; }
            set { this.rowBackGroundColor = value; }
        }

        [XmlElement("RowBackGroundColor")]
        public string XmlRowBackGroundColor
        {
            get { return KnXmlHelper.SerializeColor(this.rowBackGroundColor); }
            set { this.rowBackGroundColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 选中色
        /// </summary>
        Color selectRowBackGroundColor = Color.FromArgb(0, 0, 205);
        /// <summary>
        /// The default selection background is (0, 0, 205) and the default SelectFontColor is (255,
        /// 255, 255). Each of these can be changed without the other.
        /// </summary>
        [XmlIgnore]
        public Color SelectRowBackGroundColor
        {
            get { return this.selectRowBackGroundColor; }
            set { this.selectRowBackGroundColor = value; }
        }

        /// <summary>
        /// The XML element is named SelectRowBackGroundColor while the property is
        /// XmlCheckRowBackGroundColor. Files match on the element name, so the property can be
        /// renamed freely but the element name must stay.
        /// </summary>
        [XmlElement("SelectRowBackGroundColor")]
        public string XmlCheckRowBackGroundColor
        {
            get { return KnXmlHelper.SerializeColor(this.selectRowBackGroundColor); }
            set { this.selectRowBackGroundColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 字体色
        /// </summary>
        Color fontColor = Color.FromArgb(51, 51, 51);
        [XmlIgnore]
        public Color FontColor
        {
            get { return this.fontColor; }
            set { this.fontColor = value; }
        }

        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get { return KnXmlHelper.SerializeColor(this.fontColor); }
            set { this.fontColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 选中的字体色
        /// </summary>
        Color selectFontColor = Color.FromArgb(255, 255, 255);
        [XmlIgnore]
        public Color SelectFontColor
        {
            get { return this.selectFontColor; }
            set { this.selectFontColor = value; }
        }

        [XmlElement("SelectFontColor")]
        public string XmlSelectFontColor
        {
            get { return KnXmlHelper.SerializeColor(this.selectFontColor); }
            set { this.selectFontColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 背景色
        /// </summary>
        Color treeListViewBackGroundColor = Color.FromArgb(255, 255, 255);
        [XmlIgnore]
        public Color TreeListViewBackGroundColor
        {
            get { return this.treeListViewBackGroundColor; }
            set { this.treeListViewBackGroundColor = value; }
        }

        [XmlElement("TreeListViewBackGroundColor")]
        public string XmlTreeListViewBackGroundColor
        {
            get { return KnXmlHelper.SerializeColor(this.treeListViewBackGroundColor); }
            set { this.treeListViewBackGroundColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        Font textFont = KnFontHelper.GetFont("宋体", "12");
        [XmlIgnore]
        public Font TextFont
        {
            get { return this.textFont; }
            set { this.textFont = value; }
        }

        /// <summary>
        /// XmlFont stands in for Font in XML. Both routes read or write textFont through
        /// KnXmlHelper.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set { this.textFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 展开图标色
        /// </summary>
        Color expandColor = Color.FromArgb(51, 51, 51);
        [XmlIgnore]
        public Color ExpandColor
        {
            get { return this.expandColor; }
            set { this.expandColor = value; }
        }

        [XmlElement("ExpandColor")]
        public string XmlExpandColor
        {
            get { return KnXmlHelper.SerializeColor(this.expandColor); }
            set { this.expandColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 树连接线色
        /// </summary>
        Color connetColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Defaults to (255, 255, 255), the same as the row background default, so the two are
        /// equal until either is changed.
        /// </summary>
        [XmlIgnore]
        public Color ConnetColor
        {
            get { return this.connetColor; }
            set { this.connetColor = value; }
        }

        [XmlElement("ConnetColor")]
        public string XmlConnetColor
        {
            get { return KnXmlHelper.SerializeColor(this.connetColor); }
            set { this.connetColor = KnXmlHelper.DeserializeColor(value); }
        }
        #endregion 属性
    }
}
