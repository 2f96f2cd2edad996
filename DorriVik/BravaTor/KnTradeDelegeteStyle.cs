/*
 * Holds appearance settings for a trade query panel: grid styles for its lists, a tip dialog
 * style, the grid panel background, and colours, font and sizes for a column of buttons on the
 * left. Colours and the font are hidden from XmlSerializer and exposed through string or XmlFont
 * twins that KnXmlHelper converts. XML files therefore store text while code works with Color and
 * Font. The nested style objects are public fields, so XmlSerializer writes them as child
 * elements.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 交易查询面板样式描述类
    /// </summary>
    [Serializable()]
    public class KnTradeDelegeteStyle
    {
        #region 属性

        /// <summary>
        /// Each grid field starts with its own new KnGridStyle, so changing delegateGridStyle
        /// leaves positionDelegateGridStyle untouched.
        /// </summary>
        public KnGridStyle delegateGridStyle = new KnGridStyle();
        public KnTipDialogStyle dialogStyle = new KnTipDialogStyle();

        /// <summary>
        /// 指定持仓明细交易查询列表的表格样式集合属性
        /// </summary>
        public KnGridStyle positionDelegateGridStyle = new KnGridStyle();

        /// <summary>
        /// Background of the panel that holds the grids. It is stored separately from
        /// buttonPanelBackColor.
        /// </summary>
        private Color gridPanelBackColor = Color.FromArgb(246, 246, 246);

        /// <summary>
        /// 存储按钮层的背景色
        /// </summary>
        private Color buttonPanelBackColor = Color.FromArgb(230, 230, 230);

        /// <summary>
        /// 存储按钮背景色
        /// </summary>
        private Color buttonBackColor = Color.FromArgb(187, 187, 187);

        /// <summary>
        /// 存储按钮选中背景色
        /// </summary>
        private Color buttonSelectBackColor = Color.FromArgb(187, 187, 187);

        /// <summary>
        /// 存储按钮文本颜色
        /// </summary>
        private Color buttonForeColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// 存储按钮选中文本颜色
        /// </summary>
        private Color buttonSelectForeColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// 存储按钮文本字体
        /// </summary>
        private Font buttonTextFont = KnFontHelper.GetFont("宋体", "13");

        /// <summary>
        /// 存储左侧按钮宽度
        /// </summary>
        private int buttonPanelWidth = 30;

        /// <summary>
        /// Button size in pixels is 24 wide by 40 tall, inside a button panel 30 wide, so at the
        /// defaults 6 pixels of panel width remain beside each button.
        /// </summary>
        private int buttonWidth = 24;
        private int buttonHeight = 40;
        private int buttonMargin = 3;

        #endregion 属性

        #region 方法

        /// <summary>
        /// XmlIgnore keeps the Color out of XML. XmlGridPanelBackColor below is the serialized form
        /// and writes the same field.
        /// </summary>
        [XmlIgnore]
        public Color GridPanelBackColor
        {
            get { return this.gridPanelBackColor; }
            set { this.gridPanelBackColor = value; }
        }

        /// <summary>
        /// Saved files match on the element name, so keep it stable when the property is renamed.
        /// </summary>
        [XmlElement("GridPanelBackColor")]
        public string XmlGridPanelBackColor
        {
            get
            { return KnXmlHelper.SerializeColor(this.gridPanelBackColor); }
            set { this.gridPanelBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color ButtonPanelBackColor
        {
            get { return this.buttonPanelBackColor; }
            set { this.buttonPanelBackColor = value; }
        }

        [XmlElement("ButtonPanelBackColor")]
        public string XmlButtonPanelBackColor
        {
            get
            { return KnXmlHelper.SerializeColor(this.buttonPanelBackColor); }
            set { this.buttonPanelBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color ButtonBackColor
        {
            get { return this.buttonBackColor; }
            set { this.buttonBackColor = value; }
        }

        [XmlElement("ButtonBackColor")]
        public string XmlButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.buttonBackColor); }
            set { this.buttonBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default equals buttonBackColor, so selected and unselected buttons share a
        /// background until one of the two is changed. The two fore colours below are also equal at
        /// their defaults.
        /// </summary>
        [XmlIgnore]
        public Color ButtonSelectBackColor
        {
            get { return this.buttonSelectBackColor; }
            set { this.buttonSelectBackColor = value; }
        }

        [XmlElement("ButtonSelectBackColor")]
        public string XmlButtonSelectBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.buttonSelectBackColor);
            }
            set
            {
                this.buttonSelectBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore]
        public Color ButtonForeColor
        {
            get { return this.buttonForeColor; }
            set { this.buttonForeColor = value; }
        }

        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            get
            { return KnXmlHelper.SerializeColor(this.buttonForeColor); }
            set { this.buttonForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        [XmlIgnore]
        public Color ButtonSelectForeColor
        {
            get { return this.buttonSelectForeColor; }
            set { this.buttonSelectForeColor = value; }
        }

        [XmlElement("ButtonSelectForeColor")]
        public string XmlButtonSelectForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.buttonSelectForeColor);
            }
            set
            {
                this.buttonSelectForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        [XmlIgnore]
        public Font ButtonTextFont
        {
            get { return this.buttonTextFont; }
            set { this.buttonTextFont = value; }
        }

        /// <summary>
        /// XmlFont stands in for Font in XML. Its getter and setter convert through KnXmlHelper,
        /// and both routes read or write buttonTextFont.
        /// </summary>
        [XmlElement("ButtonTextFont")]
        public KnXmlHelper.XmlFont XmlButtonTextFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.buttonTextFont);
            }
            set
            {
                this.buttonTextFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// These are plain pixel values with no range checks. Zero or negative values are stored as
        /// given.
        /// </summary>
        public int ButtonPanelWidth
        {
            get { return this.buttonPanelWidth; }
            set { this.buttonPanelWidth = value; }
        }

        public int ButtonWidth
        {
            get { return this.buttonWidth; }
            set { this.buttonWidth = value; }
        }

        public int ButtonHeight
        {
            get { return this.buttonHeight; }
            set { this.buttonHeight = value; }
        }

        public int ButtonMargin
        {
            get { return this.buttonMargin; }
            set { this.buttonMargin = value; }
        }
        #endregion 方法
    }
}
