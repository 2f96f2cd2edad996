/*
 * Holds the settings for a risk parameter view: a font, a text color and an error color, plus
 * nested frame, drop-down, number box and button styles. Each Font or Color field is exposed
 * twice: as an XmlIgnore property for code, and as an Xml-prefixed partner that KnXmlHelper
 * converts for XmlSerializer.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Carries no [Serializable] attribute; XmlSerializer does not need one and works from the
    /// public members and the attributes on them.
    /// </summary>
    public class KnRiskParamStyle
    {
        /// <summary>
        /// 风控参数字体
        /// </summary>
        private Font riskParamFont = KnFontHelper.GetFont("宋体", "12");
        /// <summary>
        /// 风控参数字体
        /// </summary>
        [XmlIgnore]
        public Font RiskParamFont
        {
            // The default comes from KnFontHelper.GetFont with 宋体 and 12; the getter returns the
            // shared Font object.
            get { return riskParamFont; }
            set { riskParamFont = value; }
        }
        /// <summary>
        /// 风控参数字体
        /// </summary>
        [XmlElement("RiskParamFont")]
        public KnXmlHelper.XmlFont XmlRiskParamFont
        {
            get { return KnXmlHelper.SerializeFont(riskParamFont); }
            set { riskParamFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 字体颜色
        /// </summary>
        private Color fontColor = Color.White;
        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlIgnore]
        public Color FontColor
        {
            // Defaults to Color.White, and WarningColor defaults to Color.Red; the two are
            // separate fields.
            get { return fontColor; }
            set { fontColor = value; }
        }
        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get { return KnXmlHelper.SerializeColor(fontColor); }
            set { fontColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 出错时的颜色
        /// </summary>
        private Color warningColor = Color.Red;
        /// <summary>
        /// 出错时的颜色
        /// </summary>
        [XmlIgnore]
        public Color WarningColor
        {
            get { return warningColor; }
            set { warningColor = value; }
        }
        /// <summary>
        /// 出错时的颜色
        /// </summary>
        [XmlElement("WarningColor")]
        public string XmlWarningColor
        {
            // Writes whatever KnXmlHelper.SerializeColor returns for warningColor under the
            // element name WarningColor; loading replaces the field.
            get { return KnXmlHelper.SerializeColor(warningColor); }
            set { warningColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 外部风格
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();
        /// <summary>
        /// 下拉框的风格
        /// </summary>
        public KnUserDropDownStyle comboxStyle = new KnUserDropDownStyle();
        /// <summary>
        /// 浮点框的风格
        /// </summary>
        public KnNumberUpDownStyle KnNumberUpDownStyle = new KnNumberUpDownStyle();
        /// <summary>
        /// 按钮风格
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();
    }
}
