/*
 * Holds the settings for a risk confirmation view: a font, a text color and a prompt color, plus
 * nested frame, grid, group box and button styles created per instance. The font and colors are
 * each stored once and exposed to XmlSerializer through Xml-prefixed partners that KnXmlHelper
 * converts.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnRiskConfirmStyle
    {
        /// <summary>
        /// 风险告知书字体
        /// </summary>
        private Font confirmFont = KnFontHelper.GetFont("宋体", "12");
        /// <summary>
        /// 风险告知书字体
        /// </summary>
        [XmlIgnore]
        public Font ConfirmFont
        {
            // The default comes from KnFontHelper.GetFont with 宋体 and 12; the getter returns the
            // stored Font object itself.
            get { return confirmFont; }
            set { confirmFont = value; }
        }
        /// <summary>
        /// 风险告知书字体
        /// </summary>
        [XmlElement("ConfirmFont")]
        public KnXmlHelper.XmlFont XmlConfirFont
        {
            // The property is named XmlConfirFont, but the XmlElement attribute fixes the element
            // name as ConfirmFont. Renaming the property leaves the XML unaffected. Changing the
            // attribute string would make XML saved under the old name load with the default font
            // instead.
            get { return KnXmlHelper.SerializeFont(confirmFont); }
            set { confirmFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 风险告知书字体颜色
        /// </summary>
        private Color fontColor = Color.FromArgb(156, 156, 156);
        /// <summary>
        /// 风险告知书字体颜色
        /// </summary>
        [XmlIgnore]
        public Color FontColor
        {
            get { return fontColor; }
            set { fontColor = value; }
        }
        /// <summary>
        /// 风险告知书字体颜色
        /// </summary>
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get { return KnXmlHelper.SerializeColor(fontColor); }
            set { fontColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 风险告知书提示字颜色
        /// </summary>
        private Color promptColor = Color.Red;
        /// <summary>
        /// 风险告知书提示字颜色
        /// </summary>
        [XmlIgnore]
        public Color PromptColor
        {
            // Defaults to Color.Red, against a gray of 156,156,156 for FontColor.
            get { return promptColor; }
            set { promptColor = value; }
        }
        /// <summary>
        /// 风险告知书提示字颜色
        /// </summary>
        [XmlElement("PromptColor")]
        public string XmlPromptColor
        {
            get { return KnXmlHelper.SerializeColor(promptColor); }
            set { promptColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 外部风格
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();
        /// <summary>
        /// 列表框风格
        /// </summary>
        public KnGridStyle gridStyle = new KnGridStyle();
        /// <summary>
        /// 组合框风格
        /// </summary>
        public KnUserGroupBoxStyle KnUserGroupBoxStyle = new KnUserGroupBoxStyle();
        /// <summary>
        /// 按钮风格
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
    }
}
