/*
 * Holds the look of the change-password window: an outer frame style, a button style and a text
 * box style as public fields with fresh instances, plus a label color. The label color is an
 * XmlIgnore Color property and an Xml-prefixed string property that share one field.
 */
#region using

using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 类：修改密码窗口样式配置
    /// </summary>
    public class KnModifyPwdStyle
    {
        /// <summary>
        /// 外围边框样式
        /// </summary>
        public KnFrameStyle modifyPwdFrameStyle = new KnFrameStyle();

        /// <summary>
        /// 按钮样式
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();

        /// <summary>
        /// 文本框样式
        /// </summary>
        public KnUserTextBoxStyle textBoxStyle = new KnUserTextBoxStyle();

        /// <summary>
        /// 标签颜色
        /// </summary>
        [XmlIgnore]
        public Color FontColor
        {
            // Defaults to black, 0, 0, 0.
            get => fontColor;
            set => fontColor = value;
        }

        /// <summary>
        /// XML标签颜色
        /// </summary>
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            // Converts fontColor to and from text through KnXmlHelper under the element FontColor.
            get => KnXmlHelper.SerializeColor(fontColor);
            set => fontColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>标签字体颜色
        /// </summary>
        private Color fontColor = Color.FromArgb(0, 0, 0);

    }
}
