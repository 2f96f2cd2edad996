/*
 * Holds the look of the about window: its outer frame style, its button style and one text color.
 * The color is kept only in fontColor and is reached two ways: FontColor as a Color for drawing
 * code, and XmlFontColor as text that XmlSerializer writes and reads.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 关于窗口样式
    /// </summary>
    public class KnAboutStyle
    {
        /// <summary>
        /// 外围边框样式
        /// </summary>
        public KnFrameStyle aboutFrameStyle = new KnFrameStyle();

        /// <summary>
        /// 按钮样式
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();

        /// <summary>
        /// 文本颜色
        /// </summary>
        private Color fontColor = Color.White;

        /// <summary>
        /// XmlIgnore keeps the Color itself out of the XML, so the color is saved only through
        /// XmlFontColor.
        /// </summary>
        [XmlIgnore]
        public Color FontColor
        {
            get { return fontColor; }
            set { fontColor = value; }
        }

        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get { return KnXmlHelper.SerializeColor(fontColor); }
            set { fontColor = KnXmlHelper.DeserializeColor(value); }
        }
    }
}
