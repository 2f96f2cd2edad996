/*
 * Holds the display settings of a rolling label as plain properties with defaults: two background
 * colours, a foreground colour for new text and one for text already read, a text font, and two
 * float ratios. Each Color and the Font live in one private field reached through two properties.
 * One is a typed property that XmlSerializer skips. The other is a string or KnXmlHelper.XmlFont
 * property that XmlSerializer writes under the element name, converting through KnXmlHelper on
 * every get and set. Because both properties share the field, a value read from XML is what the
 * typed property then returns.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 滚动标签Style样式的配置实体
    /// </summary>
    [Serializable]
    public class KnRollingLabelStyle
    {
        /// <summary>
        /// 滚动条控件的背景颜色
        /// </summary>
        private Color controlBackColor = Color.Red;
        /// <summary>
        /// XmlSerializer skips this typed property, so the colour reaches XML only through
        /// XmlControlBackColor below.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        /// <summary>
        /// Converts on each access rather than caching, so the XML text always reflects the current
        /// field; deserializing a value replaces the colour that ControlBackColor returns.
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 滚动条中Label的背景颜色
        /// </summary>
        private Color labelBackColor = Color.Red;
        [XmlIgnoreAttribute]
        public Color LabelBackColor
        {
            get { return labelBackColor; }
            set { labelBackColor = value; }
        }
        [XmlElement("LabelBackColor")]
        public string XmlLabelBackColor
        {
            get { return KnXmlHelper.SerializeColor(labelBackColor); }
            set { labelBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        #region 文本

        /// <summary>
        /// 文本新出现  的前景色
        /// </summary>
        private Color newForeColor = Color.Red;
        [XmlIgnoreAttribute]
        public Color NewForeColor
        {
            get { return newForeColor; }
            set { newForeColor = value; }
        }
        [XmlElement("NewForeColor")]
        public string XmlNewForeColor
        {
            get { return KnXmlHelper.SerializeColor(newForeColor); }
            set { newForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 读过之后文本的前景色
        /// </summary>
        private Color readForeColor = Color.Blue;
        [XmlIgnoreAttribute]
        public Color ReadForeColor
        {
            get { return readForeColor; }
            set { readForeColor = value; }
        }
        [XmlElement("ReadForeColor")]
        public string XmlReadForeColor
        {
            get { return KnXmlHelper.SerializeColor(readForeColor); }
            set { readForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 系统消息显示的字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });
        /// <summary>
        /// The default font comes from KnFontHelper.GetFont with a two-element string array. The
        /// same two-property pattern as the colours applies, with KnXmlHelper.XmlFont as the
        /// serialized form.
        /// </summary>
        [XmlIgnoreAttribute]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }
        #endregion


        /// <summary>
        /// 出现新消息时  当label1(label2)显示的消息占其宽度的StartRatio比例时  启动另一个动态Label
        /// </summary>
        private float startRatio = 0.5f;
        /// <summary>
        /// Has no XML attribute, so XmlSerializer writes it directly as a StartRatio element; the
        /// default is 0.5 and any float is stored as given.
        /// </summary>
        public float StartRatio
        {
            get { return startRatio; }
            set { startRatio = value; }
        }

        /// <summary>
        /// 滚动速度  当OverLoadRatio占第一行显示的消息占其宽度的StartRatio比例时   加快第一条消息的速度
        /// </summary>
        private float overLoadRatio = 0.5f;
        public float OverLoadRatio
        {
            get { return overLoadRatio; }
            set { overLoadRatio = value; }
        }

    }
}
