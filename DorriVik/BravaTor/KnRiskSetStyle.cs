/*
 * Holds the settings for a risk setup view: two fonts, one for condition text and one for
 * instrument text, each with its own color. It also has a rise color, a fall color, two dark
 * grays, and nested frame, grid, button and group box styles. Every Font and Color field has an
 * XmlIgnore property for code and an Xml-prefixed partner that KnXmlHelper converts for
 * XmlSerializer, and both read and write the same field.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// [Serializable] concerns the runtime's field-based serialization; the XML shape comes from
    /// the attributes on the properties.
    /// </summary>
    [Serializable]
    public class KnRiskSetStyle
    {
        /// <summary>
        /// 设置条件字体
        /// </summary>
        private Font riskeSetFont = KnFontHelper.GetFont("宋体", "12");
        /// <summary>
        /// 设置条件字体
        /// </summary>
        [XmlIgnore]
        public Font RiskeSetFont
        {
            // The default comes from KnFontHelper.GetFont with 宋体 and 12. The getter returns the
            // stored Font object, which is then shared with the caller.
            get { return riskeSetFont; }
            set { riskeSetFont = value; }
        }
        /// <summary>
        /// 设置条件字体
        /// </summary>
        [XmlElement("RiskeSetFont")]
        public KnXmlHelper.XmlFont XmlRiskeSetFont
        {
            get { return KnXmlHelper.SerializeFont(riskeSetFont); }
            set { riskeSetFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 设置条件字体颜色
        /// </summary>
        private Color riskeSetColor = Color.FromArgb(163, 163, 163);
        /// <summary>
        /// 设置条件字体颜色
        /// </summary>
        [XmlIgnore]
        public Color RiskeSetColor
        {
            // Defaults to 163,163,163, slightly darker than InstrumentColor's 193,193,193.
            get { return riskeSetColor; }
            set { riskeSetColor = value; }
        }
        /// <summary>
        /// 设置条件字体颜色
        /// </summary>
        [XmlElement("RiskeSetColor")]
        public string XmlRiskeSetColor
        {
            get { return KnXmlHelper.SerializeColor(riskeSetColor); }
            set { riskeSetColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 品种风控字体
        /// </summary>
        private Font instrumentFont = KnFontHelper.GetFont("宋体", "18");
        /// <summary>
        /// 品种风控字体
        /// </summary>
        [XmlIgnore]
        public Font InstrumentFont
        {
            // Its default size argument is 18, larger than the 12 used for RiskeSetFont.
            get { return instrumentFont; }
            set { instrumentFont = value; }
        }
        /// <summary>
        /// 品种风控字体
        /// </summary>
        [XmlElement("InstrumentFont")]
        public KnXmlHelper.XmlFont XmlInstrument
        {
            // The property is named XmlInstrument, but the attribute names the element
            // InstrumentFont, and that is the name the XML uses. A file whose element carries a
            // different name would leave the 18 default in place.
            get { return KnXmlHelper.SerializeFont(instrumentFont); }
            set { instrumentFont = KnXmlHelper.DeserializeFont(value); }
        }
        /// <summary>
        /// 品种风控字体颜色
        /// </summary>
        private Color instrumentColor = Color.FromArgb(193, 193, 193);
        /// <summary>
        /// 品种风控字体颜色
        /// </summary>
        [XmlIgnore]
        public Color InstrumentColor
        {
            get { return instrumentColor; }
            set { instrumentColor = value; }
        }
        /// <summary>
        /// 品种风控字体颜色
        /// </summary>
        [XmlElement("InstrumentColor")]
        public string XmlInstrumentColor
        {
            get { return KnXmlHelper.SerializeColor(instrumentColor); }
            set { instrumentColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 红色
        /// </summary>
        private Color riseColor = Color.Red;
        /// <summary>
        /// 红色
        /// </summary>
        [XmlIgnore]
        public Color RiseColor
        {
            // Defaults to Color.Red. FallColor defaults to 0,220,0, a brighter green than the
            // named Color.Green.
            get { return riseColor; }
            set { riseColor = value; }
        }
        /// <summary>
        /// 红色
        /// </summary>
        [XmlElement("RiseColor")]
        public string XmlRiseColor
        {
            // Saved under the element name RiseColor; loading replaces riseColor with the
            // KnXmlHelper result.
            get { return KnXmlHelper.SerializeColor(riseColor); }
            set { riseColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 绿色
        /// </summary>
        private Color fallColor = Color.FromArgb(0, 220, 0);
        /// <summary>
        /// 绿色
        /// </summary>
        [XmlIgnore]
        public Color FallColor
        {
            // Separate from RiseColor, and nothing here keeps the two distinct, so both may be set
            // to the same color.
            get { return fallColor; }
            set { fallColor = value; }
        }
        /// <summary>
        /// 绿色
        /// </summary>
        [XmlElement("FallColor")]
        public string XmlFallColor
        {
            get { return KnXmlHelper.SerializeColor(fallColor); }
            set { fallColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 极深灰色
        /// </summary>
        private Color topColor = Color.FromArgb(19, 19, 19);
        /// <summary>
        /// 极深灰色
        /// </summary>
        [XmlIgnore]
        public Color TopColor
        {
            // Defaults to 19,19,19, and DownColor to 71,71,71; both are grays with equal red,
            // green and blue.
            get { return topColor; }
            set { topColor = value; }
        }
        /// <summary>
        /// 极深灰色
        /// </summary>
        [XmlElement("TopColor")]
        public string XmlTopColor
        {
            get { return KnXmlHelper.SerializeColor(topColor); }
            set { topColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// 极评灰色
        /// </summary>
        private Color downColor = Color.FromArgb(71, 71, 71);
        /// <summary>
        /// 极评灰色
        /// </summary>
        [XmlIgnore]
        public Color DownColor
        {
            get { return downColor; }
            set { downColor = value; }
        }
        /// <summary>
        /// 极评灰色
        /// </summary>
        [XmlElement("DownColor")]
        public string XmlDownColor
        {
            // Uses the same string round trip as the other color pairs. If the DownColor element
            // is missing on load, 71,71,71 is kept, because XmlSerializer only calls setters for
            // the elements it finds.
            get { return KnXmlHelper.SerializeColor(downColor); }
            set { downColor = KnXmlHelper.DeserializeColor(value); }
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
        /// 按钮风格
        /// </summary>
        public KnButtonStyle btnStyle = new KnButtonStyle();
        /// <summary>
        /// 组合框风格
        /// </summary>
        public KnUserGroupBoxStyle groupBoxStyle = new KnUserGroupBoxStyle();
    }
}
