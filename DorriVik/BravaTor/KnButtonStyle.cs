/*
 * Holds the colours and font used to paint a button control, with defaults set by the field
 * initializers, and lets them round-trip through XmlSerializer. Each Color or Font property is
 * marked XmlIgnore and is paired with a string or KnXmlHelper.XmlFont property that reads and
 * writes the same backing field through KnXmlHelper. The XML therefore holds the surrogate form
 * while code works with the typed value. Copy builds a fresh instance and overwrites each of its
 * seven settings from this one.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 控件样式
    /// </summary>
    [Serializable]
    public class KnButtonStyle
    {
        /// <summary>
        /// 控件背景色
        /// </summary>
        private Color controlBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// XmlIgnore keeps XmlSerializer off the Color itself; the value is written instead through
        /// XmlControlBackColor below, which shares the same backing field.
        /// </summary>
        [XmlIgnore()]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        /// <summary>
        /// Setting this string during deserialization overwrites controlBackColor, so the typed
        /// property sees the loaded value with no extra step.
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 按钮背景色
        /// </summary>
        private Color buttonBackColor = Color.FromArgb(187, 187, 187);
        [XmlIgnore()]
        public Color ButtonBackColor
        {
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }
        [XmlElement("ButtonBackColor")]
        public string XmlButtonBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonBackColor); }
            set { buttonBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 按钮前景色
        /// </summary>
        private Color buttonForeColor = Color.FromArgb(51, 51, 51);
        [XmlIgnore()]
        public Color ButtonForeColor
        {
            get { return buttonForeColor; }
            set { buttonForeColor = value; }
        }
        [XmlElement("ButtonForeColor")]
        public string XmlButtonForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonForeColor); }
            set { buttonForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 移上背景色
        /// </summary>
        private Color buttonMouseBackColor = Color.FromArgb(198, 217, 240);
        [XmlIgnore()]
        public Color ButtonMouseBackColor
        {
            get { return buttonMouseBackColor; }
            set { buttonMouseBackColor = value; }
        }
        [XmlElement("ButtonMouseBackColor")]
        public string XmlButtonMouseBackColor
        {
            get { return KnXmlHelper.SerializeColor(buttonMouseBackColor); }
            set { buttonMouseBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 移上前景色
        /// </summary>
        private Color buttonMouseForeColor = Color.FromArgb(51, 51, 51);
        [XmlIgnore()]
        public Color ButtonMouseForeColor
        {
            get { return buttonMouseForeColor; }
            set { buttonMouseForeColor = value; }
        }
        [XmlElement("ButtonMouseForeColor")]
        public string XmlButtonMouseForeColor
        {
            get { return KnXmlHelper.SerializeColor(buttonMouseForeColor); }
            set { buttonMouseForeColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 按钮边框色
        /// </summary>
        private Color buttonBorderColor = Color.FromArgb(153, 153, 153);
        [XmlIgnore()]
        public Color ButtonBorderColor
        {
            get { return buttonBorderColor; }
            set { buttonBorderColor = value; }
        }
        [XmlElement("ButtonBorderColor")]
        public string XmlButtonBorderColor
        {
            get { return KnXmlHelper.SerializeColor(buttonBorderColor); }
            set { buttonBorderColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 按钮文本字体
        /// </summary>
        private Font buttonTextFont = KnFontHelper.GetFont(new string[] { "宋体", "12"});
        /// <summary>
        /// The font goes to XML through XmlButtonTextFont rather than as a Font object.
        /// </summary>
        [XmlIgnore()]
        public Font ButtonTextFont
        {
            get { return buttonTextFont; }
            set { buttonTextFont = value; }
        }
        [XmlElement("ButtonTextFont")]
        public KnXmlHelper.XmlFont XmlButtonTextFont
        {
            get { return KnXmlHelper.SerializeFont(buttonTextFont); }
            // Assigning here replaces buttonTextFont with the Font that
            // KnXmlHelper.DeserializeFont returns for the given XmlFont.
            set { buttonTextFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 深拷贝自身
        /// </summary>
        public KnButtonStyle Copy()
        {
            // The new instance starts with the field-initializer defaults, including its own
            // default font, and each setting is then overwritten from this one.
            KnButtonStyle style = new KnButtonStyle();
            // Color is a struct, so these assignments copy the value and the two styles do not
            // share colour state.
            style.ControlBackColor = this.ControlBackColor;
            style.ButtonBackColor = this.ButtonBackColor;
            style.ButtonForeColor = this.ButtonForeColor;
            style.ButtonMouseBackColor = this.ButtonMouseBackColor;
            style.ButtonMouseForeColor = this.ButtonMouseForeColor;
            style.ButtonBorderColor = this.ButtonBorderColor;
            // The font is passed through its XmlFont form rather than assigned directly, so the
            // copy's font is the one DeserializeFont builds from that form, not an assignment of
            // this instance's Font reference.
            style.XmlButtonTextFont = this.XmlButtonTextFont;
            return style;
        }
    }
}
