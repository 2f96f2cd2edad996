/*
 * Groups the colors and nested styles for a view built from a frame and a rich-text area: text
 * background and foreground colors, a button text color, a KnFrameStyle and a KnRichTextStyle.
 * Each nested style is created fresh per instance. Colors use the XmlIgnore property plus string
 * partner pair, so XmlSerializer writes TextBackColor, TextForeColor and ButtonForeColor elements.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// [Serializable] marks the class for the runtime's field-based serialization. XmlSerializer
    /// ignores this attribute and works from the public members and Xml attributes instead.
    /// </summary>
    [Serializable]
    public class KnRiskBookStyle
    {
        /// <summary>
        /// 文本背景颜色
        /// </summary>
        private Color textBackColor = Color.FromArgb(187, 187, 187);
        /// <summary>
        /// 文本背景颜色
        /// </summary>
        [XmlIgnore]
        public Color TextBackColor
        {
            get { return textBackColor; }
            set { textBackColor = value; }
        }
        /// <summary>
        /// 文本背景颜色
        /// </summary>
        [XmlElement("TextBackColor")]
        public string XmlTextBackColor
        {
            get { return KnXmlHelper.SerializeColor(textBackColor); }
            set { textBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 文本前景颜色
        /// </summary>
        private Color textForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 文本前景颜色
        /// </summary>
        [XmlIgnore]
        public Color TextForeColor
        {
            get { return textForeColor; }
            set { textForeColor = value; }
        }
        /// <summary>
        /// 文本前景颜色
        /// </summary>
        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(textForeColor); }
            set { textForeColor = KnXmlHelper.DeserializeColor(value); }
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
            // Defaults to pure white, 255,255,255, against a text background default of
            // 187,187,187.
            get { return buttonForeColor; }
            set { buttonForeColor = value; }
        }
        /// <summary>
        /// 按钮文本颜色
        /// </summary>
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            // Loading replaces buttonForeColor with the KnXmlHelper result; a missing element
            // keeps the white default.
            get { return KnXmlHelper.SerializeColor(buttonForeColor); }
            set { buttonForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 外部风格
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();
        /// <summary>
        /// 风险揭示书样式
        /// </summary>
        public KnRichTextStyle richTextStyle = new KnRichTextStyle();
    }
}
