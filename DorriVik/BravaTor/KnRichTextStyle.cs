/*
 * Holds the settings for a rich-text area: a text padding, a row height, control, panel, text and
 * border colors, a text font, and a nested KnScrollBarStyle. Integer settings are plain
 * properties. Each Color or Font has an XmlIgnore property for code and an Xml-prefixed partner
 * that converts the same field through KnXmlHelper for XmlSerializer.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// KnRiskBookStyle and KnRiskConditionTipStyle each use this class as a nested field and create
    /// their own instance, so a change made through one of them does not reach the other.
    /// </summary>
    public class KnRichTextStyle
    {
        /// <summary>
        /// 文本相对右边的间距
        /// </summary>
        private int textPadding = 10;
        /// <summary>
        /// 文本相对右边的间距
        /// </summary>
        public int TextPadding
        {
            // Defaults to 10; stored without checks, so a negative padding is kept.
            get { return textPadding; }
            set { textPadding = value; }
        }
        /// <summary>
        /// 行高
        /// </summary>
        private int rowHeight = 18;
        /// <summary>
        /// 行高
        /// </summary>
        public int RowHeight
        {
            // Defaults to 18. It has no link to TextFont, so choosing a larger font does not raise
            // the row height by itself.
            get { return rowHeight; }
            set { rowHeight = value; }
        }
        /// <summary>
        /// 控件背景颜色
        /// </summary>
        private Color controlBackColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// 控件背景颜色
        /// </summary>
        [XmlIgnore]
        public Color ControlBackColor
        {
            // Defaults to 240,240,240, while PnlBackColor defaults to pure white, 255,255,255, so
            // the control and its panel differ slightly out of the box.
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        /// <summary>
        /// 控件背景颜色
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 面板背景色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// 面板背景色
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        /// <summary>
        /// 面板背景色
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 面板文本颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 面板文本颜色
        /// </summary>
        [XmlIgnore]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }
        /// <summary>
        /// 面板文本颜色
        /// </summary>
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            // Defaults to 51,51,51, the same dark gray used for text color in several other style
            // classes here.
            get { return KnXmlHelper.SerializeColor(pnlForeColor); }
            set { pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 边框颜色
        /// </summary>
        private Color borderColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(borderColor); }
            set { borderColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "15");
        /// <summary>
        /// 文本字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // The default comes from KnFontHelper.GetFont with the arguments 宋体 and 15, larger
            // than the 12 used by KnRadioButtonStyle. The getter returns the stored Font object
            // itself.
            get { return textFont; }
            set { textFont = value; }
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            // Round-trips textFont through KnXmlHelper.XmlFont; a value written here replaces the
            // font that TextFont returns.
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 滚动条风格
        /// </summary>
        public KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();
    }
}
