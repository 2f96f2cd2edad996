/*
 * Holds the settings for a risk point view: one text color, serialized as a string through its Xml
 * partner, and seven nested styles for the frame, button, number input, drop-down, grid, divider
 * line and group box. Each nested style is a public field that XmlSerializer writes as its own
 * element.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Each nested style field starts as its own new instance, so two KnRiskPointStyle objects
    /// share none of them unless code assigns one.
    /// </summary>
    public class KnRiskPointStyle
    {
        /// <summary>
        /// 文字颜色
        /// </summary>
        private Color typeFaceColor = Color.Black;
        /// <summary>
        /// 文字颜色
        /// </summary>
        [XmlIgnore]
        public Color TypeFaceColor
        {
            get { return typeFaceColor; }
            set { typeFaceColor = value; }
        }
        /// <summary>
        /// 文字颜色
        /// </summary>
        [XmlElement("TypeFaceColor")]
        public string XmlTypeFaceColor
        {
            // Reads format typeFaceColor through KnXmlHelper. Writes replace that field, so
            // TypeFaceColor then returns the loaded color.
            get { return KnXmlHelper.SerializeColor(typeFaceColor); }
            set { typeFaceColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 外部风格
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();
        /// <summary>
        /// 按钮风格
        /// </summary>
        public KnButtonStyle btnStyle = new KnButtonStyle();
        /// <summary>
        /// 输入框风格
        /// </summary>
        public KnNumberUpDownStyle numberStyle = new KnNumberUpDownStyle();
        /// <summary>
        /// 下拉框风格
        /// </summary>
        public KnUserDropDownStyle comboxStyle = new KnUserDropDownStyle();
        /// <summary>
        /// 列表框风格
        /// </summary>
        public KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// 分隔线的风格
        /// </summary>
        public KnUserDevideLineStyle devideLineStyle = new KnUserDevideLineStyle();
        /// <summary>
        /// 组合框风格
        /// </summary>
        public KnUserGroupBoxStyle groupBoxStyle = new KnUserGroupBoxStyle();
    }
}
