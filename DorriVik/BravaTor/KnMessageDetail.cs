/*
 * Holds two colors and an outer frame style for a message detail box. PanelBackColor and ForeColor
 * are XmlIgnore Color properties, each serialized through an Xml-prefixed string property that
 * converts the same private field with KnXmlHelper. The public field fromStyle starts as a new
 * frame style and is serialized as a nested element named fromStyle.
 */
#region using

using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 消息详细框框样式设置
    /// </summary>
    public class KnMessageDetail
    {
        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelBackColor
        {
            // Defaults to Color.Black, the same default as ForeColor.
            get => panelBackColor;
            set => panelBackColor = value;
        }

        /// <summary>
        /// XML背景颜色
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            // String form of PanelBackColor under the element PanelBackColor.
            get => KnXmlHelper.SerializeColor(panelBackColor);
            set => panelBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 前景颜色
        /// </summary>
        [XmlIgnore]
        public Color ForeColor
        {
            // Defaults to Color.Black.
            get => foreColor;
            set => foreColor = value;
        }

        /// <summary>
        /// XML前景颜色
        /// </summary>
        [XmlElement("ForeColor")]
        public string XmlForeColor
        {
            // String form of ForeColor; the text is rebuilt from the field on each read.
            get => KnXmlHelper.SerializeColor(foreColor);
            set => foreColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 外围边框
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();

        /// <summary>
        /// panel背景颜色
        /// </summary>
        private Color panelBackColor = Color.Black;

        /// <summary>panel前景颜色
        /// </summary>
        private Color foreColor = Color.Black;
    }
}
