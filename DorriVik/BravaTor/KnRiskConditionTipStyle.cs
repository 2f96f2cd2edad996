/*
 * Holds the look of a risk condition tip: a title font, title background and foreground colors, a
 * content panel background, a button text color, and three nested styles for the frame, the rich
 * text and the check box. Each font and color pairs an XmlIgnore property with an Xml-prefixed
 * partner that converts the same field through KnXmlHelper. XmlSerializer therefore stores text
 * while code works with Font and Color. Every nested style field starts as its own new instance.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// [Serializable] only concerns field-based runtime serialization; the XML layout comes from
    /// the XmlIgnore and XmlElement attributes below.
    /// </summary>
    [Serializable]
    public class KnRiskConditionTipStyle
    {
        /// <summary>
        /// 标题文本字体
        /// </summary>
        private Font titleFont = KnFontHelper.GetFont("宋体", "16");
        /// <summary>
        /// 标题文本字体
        /// </summary>
        [XmlIgnore]
        public Font TitleFont
        {
            // The default comes from KnFontHelper.GetFont with 宋体 and 16. The getter hands out the
            // stored object, so callers share it.
            get { return titleFont; }
            set { titleFont = value; }
        }
        /// <summary>
        /// 标题文本字体
        /// </summary>
        [XmlElement("TitleFont")]
        public KnXmlHelper.XmlFont XmlTitleFont
        {
            // Each read builds a fresh XmlFont from titleFont; a write replaces titleFont, which
            // TitleFont then returns.
            get { return KnXmlHelper.SerializeFont(titleFont); }
            set { titleFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 标题文本背景颜色
        /// </summary>
        private Color titleBackColor = Color.FromArgb(187, 187, 187);
        /// <summary>
        /// 标题文本背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TitleBackColor
        {
            // Defaults to 187,187,187, the same gray as PnlBackColor; the two are separate fields
            // and change independently.
            get { return titleBackColor; }
            set { titleBackColor = value; }
        }
        /// <summary>
        /// 标题文本背景颜色
        /// </summary>
        [XmlElement("TitleBackColor")]
        public string XmlTitleBackColor
        {
            get { return KnXmlHelper.SerializeColor(titleBackColor); }
            set { titleBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 标题文本前景颜色
        /// </summary>
        private Color titleForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 标题文本前景颜色
        /// </summary>
        [XmlIgnore]
        public Color TitleForeColor
        {
            // Defaults to 51,51,51, a dark gray against the lighter title background.
            get { return titleForeColor; }
            set { titleForeColor = value; }
        }
        /// <summary>
        /// 标题文本前景颜色
        /// </summary>
        [XmlElement("TitleForeColor")]
        public string XmlTitleForeColor
        {
            get { return KnXmlHelper.SerializeColor(titleForeColor); }
            set { titleForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 内容面板背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(187, 187, 187);
        /// <summary>
        /// 内容面板背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        /// <summary>
        /// 内容面板背景颜色
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 按钮文本颜色
        /// </summary>
        private Color buttonForeColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// 按钮文本颜色
        /// </summary>
        [XmlIgnore]
        public Color ButtonForeColor
        {
            // Defaults to white, 255,255,255.
            get { return buttonForeColor; }
            set { buttonForeColor = value; }
        }
        /// <summary>
        /// 按钮文本颜色
        /// </summary>
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonForeColor); }
            set { buttonForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 外部风格
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();
        /// <summary>
        /// 风控提示的风格
        /// </summary>
        public KnRichTextStyle richTextStyle = new KnRichTextStyle();
        /// <summary>
        /// 选择框的风格
        /// </summary>
        public KnUserCheckBoxStyle checkStyle = new KnUserCheckBoxStyle();
    }
}
