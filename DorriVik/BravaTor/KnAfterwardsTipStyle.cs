/*
 * Holds the look of the after-the-fact market tip window: the frame style, the OK button style,
 * and the background and text colors of its message box. Each color is kept in one private field
 * and exposed twice. A Color property marked XmlIgnore serves code, and a string property,
 * converted through KnXmlHelper, is what XmlSerializer maps to an element of the same name. Both
 * views therefore always read and write the same field.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 行情事后提示窗口样式
    /// </summary>
    public class KnAfterwardsTipStyle
    {
        /// <summary>
        /// 窗体边框样式
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();

        /// <summary>
        /// 确定按钮样式
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        /// <summary>
        /// 消息文本框背景颜色
        /// </summary>
        private Color ritchBackColor = Color.Black;

        [XmlIgnore]
        public Color RitchBackColor
        {
            get { return ritchBackColor; }
            set { ritchBackColor = value; }
        }

        /// <summary>
        /// A value read from the file replaces the Color.Black the field started with.
        /// </summary>
        [XmlElement("RitchBackColor")]
        public string XmlRitchBackColor
        {
            get { return KnXmlHelper.SerializeColor(ritchBackColor); }
            set { ritchBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 消息文本颜色
        /// </summary>
        private Color fontColor = Color.White;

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
