/*
 * Holds toolbar appearance settings: bar height, background and border colours, button size and
 * margins, the arrow button's name and the drag image colour, plus two nested style objects for
 * strip pens and line drawing. Each Color has an XML-ignored property and a string twin that
 * KnXmlHelper converts, so XmlSerializer writes colours as text under fixed element names. Copy
 * produces a new instance that carries the same values.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 工具栏样式描述类
    /// </summary>
    [Serializable()]
    public class KnToolStyle
    {
        #region 属性

        /// <summary>
        /// 指定工具条的画笔颜色集合属性
        /// </summary>
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();

        /// <summary>
        /// 指定工具条的画线颜色、样式集合属性
        /// </summary>
        public KnDrawLineBoxStyle lineBoxStyle = new KnDrawLineBoxStyle();

        /// <summary>
        /// Default bar height is 30 pixels. The default top margin of 2 plus the button height of
        /// 27 is 29, which leaves one pixel below a default button.
        /// </summary>
        private int toolHeight = 30;

        /// <summary>
        /// 工具类按钮背景颜色
        /// </summary>
        private Color toolBackColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// 默认按钮上边间隔距离
        /// </summary>
        private int toolButtonTopMargin = 2;

        /// <summary>
        /// 默认按钮左边间隔距离
        /// </summary>
        private int toolButtonLeftMargin = 5;

        /// <summary>
        /// 默认按钮的宽度
        /// </summary>
        private int toolButtonWidth = 30;

        /// <summary>
        /// 默认按钮的高度
        /// </summary>
        private int toolButtonHeight = 27;

        /// <summary>
        /// 箭头按钮名称
        /// </summary>
        private string sizerButtonName = "选择";

        /// <summary>
        /// 拖动图片颜色 100%
        /// </summary>
        private Color dragImageColor = Color.FromArgb(121, 121, 121);

        /// <summary>
        /// Off by default. BorderBackColor is stored separately and does not change this flag.
        /// </summary>
        private bool isDrawBorder = false;

        /// <summary>
        /// 上下分割线背景色
        /// </summary>
        private Color borderBackColor = Color.FromArgb(0, 0, 0);

        #endregion 属性

        #region 方法

        public int ToolHeight
        {
            get { return this.toolHeight; }
            set { this.toolHeight = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the Color out of XML. The string property below reads and writes the
        /// same field, so either route changes the value.
        /// </summary>
        [XmlIgnore]
        public Color ToolBackColor
        {
            get { return this.toolBackColor; }
            set { this.toolBackColor = value; }
        }

        /// <summary>
        /// The element name ToolBackColor is what appears in saved XML. Renaming the property keeps
        /// existing files readable; renaming the element does not.
        /// </summary>
        [XmlElement("ToolBackColor")]
        public string XmlToolBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.toolBackColor); }
            set { this.toolBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        public int ToolButtonTopMargin
        {
            get { return this.toolButtonTopMargin; }
            set { this.toolButtonTopMargin = value; }
        }

        public int ToolButtonLeftMargin
        {
            get { return this.toolButtonLeftMargin; }
            set { this.toolButtonLeftMargin = value; }
        }

        public int ToolButtonWidth
        {
            get { return this.toolButtonWidth; }
            set { this.toolButtonWidth = value; }
        }

        public int ToolButtonHeight
        {
            get { return this.toolButtonHeight; }
            set { this.toolButtonHeight = value; }
        }

        public string SizerButtonName
        {
            get { return this.sizerButtonName; }
            set { this.sizerButtonName = value; }
        }

        [XmlIgnore]
        public Color DragImageColor
        {
            get { return this.dragImageColor; }
            set { this.dragImageColor = value; }
        }

        [XmlElement("DragImageColor")]
        public string XmlDragImageColor
        {
            get { return KnXmlHelper.SerializeColor(this.dragImageColor); }
            set { this.dragImageColor = KnXmlHelper.DeserializeColor(value); }
        }

        public bool IsDrawBorder
        {
            get { return this.isDrawBorder; }
            set { this.isDrawBorder = value; }
        }

        [XmlIgnore]
        public Color BorderBackColor
        {
            get { return this.borderBackColor; }
            set { this.borderBackColor = value; }
        }

        [XmlElement("BorderBackColor")]
        public string XmlBorderBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.borderBackColor); }
            set { this.borderBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Scalar and colour values are copied, but lineBoxStyle and toolStripStyle are assigned by
        /// reference. The copy and the original therefore share those two nested objects, and a
        /// change to either one's nested style shows in both. The nested objects created by the
        /// field initializers are replaced by these assignments.
        /// </summary>
        public KnToolStyle Copy()
        {
            return new KnToolStyle
            {
                lineBoxStyle = lineBoxStyle,
                toolStripStyle = toolStripStyle,
                BorderBackColor = BorderBackColor,
                DragImageColor = DragImageColor,
                IsDrawBorder = IsDrawBorder,
                SizerButtonName = SizerButtonName,
                ToolBackColor = ToolBackColor,
                ToolButtonHeight = ToolButtonHeight,
                ToolButtonLeftMargin = ToolButtonLeftMargin,
                ToolButtonTopMargin = ToolButtonTopMargin,
                ToolButtonWidth = ToolButtonWidth,
                ToolHeight = ToolHeight
            };

        }

        #endregion 方法
    }
}
