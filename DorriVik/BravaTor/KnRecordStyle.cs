/*
 * Holds the settings for the playback view: one panel background color, serialized as a string
 * through the XmlPanelBackColor pair, and a public KnGridStyle field that XmlSerializer writes as
 * a nested recordGridStyle element.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 回放样式
    /// </summary>
    public class KnRecordStyle
    {
        /// <summary>
        /// 面板背景颜色
        /// </summary>
        private Color panelBackColor = Color.FromArgb(246, 246, 246);
        /// <summary>
        /// 面板背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelBackColor
        {
            get { return panelBackColor; }
            set { panelBackColor = value; }
        }
        /// <summary>
        /// 面板背景颜色
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            // Each read reformats panelBackColor through KnXmlHelper, and each write replaces that
            // field.
            get { return KnXmlHelper.SerializeColor(panelBackColor); }
            set { panelBackColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 列表框样式
        /// </summary>
        public KnGridStyle recordGridStyle = new KnGridStyle();
    }
}
