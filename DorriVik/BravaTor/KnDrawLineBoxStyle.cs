/*
 * Holds the colours, font and nested button and frame styles of a line-drawing tool box, and Copy
 * gives a separate duplicate of them. Each Color and Font lives in a private field that is exposed
 * twice. An [XmlIgnore] property serves code. An [XmlElement] proxy with the same element name
 * lets XmlSerializer store the value as text or an XmlFont through KnXmlHelper. Every field has an
 * initializer, so an instance that XmlSerializer builds keeps these defaults for any element the
 * XML lacks.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 画线工具框样式
    /// </summary>
    public class KnDrawLineBoxStyle
    {
        //需要用到按钮皮肤
        public KnButtonStyle buttonStyle = new KnButtonStyle();
        /// <summary>
        /// buttonStyle and FrameStyle come from their own Copy methods, so a change made to the
        /// copy's button or frame leaves the original alone. The Color values are structs and are
        /// copied by value.
        /// </summary>
        public KnDrawLineBoxStyle Copy()
        {
            // new KnDrawLineBoxStyle() first runs every field initializer, which makes a fresh
            // KnButtonStyle and KnFrameStyle and calls GetFont, and the initializer list then
            // overwrites each one. The font is carried over through XmlNameTypeFont rather than
            // nameTypeFont. It therefore goes through SerializeFont on the source and
            // DeserializeFont on the copy instead of being assigned directly. Copy calls
            // buttonStyle.Copy and FrameStyle.Copy without a check, so a null in either field
            // makes Copy throw.
            KnDrawLineBoxStyle style = new KnDrawLineBoxStyle()
            {
                buttonStyle = buttonStyle.Copy(),
                FrameStyle = FrameStyle.Copy(),
                CheckColor = CheckColor,
                CheckSelectColor =CheckSelectColor,
                NameTypeColor =NameTypeColor,
                PanelBorderColor =PanelBorderColor,
                PanelColor =PanelColor,
                XmlNameTypeFont = XmlNameTypeFont
            };
            return style;
        }
        /// <summary>
        /// This field is declared after Copy but is still set before any constructor body runs,
        /// because C# runs all field initializers first.
        /// </summary>
        public KnFrameStyle FrameStyle = new KnFrameStyle();
        private Color panelColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// 工具框背景
        /// </summary>
        [XmlIgnore]
        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; }
        }

        /// <summary>
        /// The element is named PanelColor, the same as the ignored Color property, so the XML
        /// reads as if the Color were stored itself. The setter puts whatever DeserializeColor
        /// returns straight into the field.
        /// </summary>
        [XmlElement("PanelColor")]
        public string XmlPanelColor
        {
            get { return KnXmlHelper.SerializeColor(panelColor); }
            set { panelColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color panelBorderColor = Color.FromArgb(187, 187, 187);

        /// <summary>
        /// 边框
        /// </summary>
        [XmlIgnore]
        public Color PanelBorderColor
        {
            get { return panelBorderColor; }
            set { panelBorderColor = value; }
        }
        /// <summary>
        /// The same field-and-proxy pattern as PanelColor. Because the element name is given
        /// explicitly, renaming the C# property keeps existing XML readable.
        /// </summary>
        [XmlElement("PanelBorderColor")]
        public string XmlPanelBorderColor
        {
            get { return KnXmlHelper.SerializeColor(panelBorderColor); }
            set { panelBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color nameTypeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 文本颜色
        /// </summary>
        
        [XmlIgnore]
        public Color NameTypeColor
        {
            get { return nameTypeColor; }
            set { nameTypeColor = value; }
        }
        [XmlElement("NameTypeColor")]
        public string XmlNameTypeColor
        {
            get { return KnXmlHelper.SerializeColor(nameTypeColor); }
            set { nameTypeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Built once per instance by KnFontHelper.GetFont from two string arguments. Copy and XML
        /// loading both replace this Font object as a whole rather than changing it.
        /// </summary>
        private Font nameTypeFont = KnFontHelper.GetFont("宋体", "13");

        /// <summary>
        /// 工具框的字体
        /// </summary>
        [XmlIgnore]
        public Font NameTypeFont
        {
            get { return nameTypeFont; }
            set { nameTypeFont = value; }
        }
        [XmlElement("NameTypeFont")]
        public KnXmlHelper.XmlFont XmlNameTypeFont
        {
            // SerializeFont runs on every read, so the returned XmlFont reflects nameTypeFont as
            // it is at that moment. Copy reads it through here as well.
            get { return KnXmlHelper.SerializeFont(nameTypeFont); }
            set { nameTypeFont = KnXmlHelper.DeserializeFont(value); }
        }

        private Color checkColor = Color.FromArgb( 51, 51, 51);

        /// <summary>
        /// 选中背景
        /// </summary>
         [XmlIgnore]
        public Color CheckColor
        {
            get { return checkColor; }
            set { checkColor = value; }
        }
        [XmlElement("CheckColor")]
        public string XmlCheckColor
        {
            get { return KnXmlHelper.SerializeColor(checkColor); }
            set { checkColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color checkSelectColor = Color.FromArgb( 0, 120, 215);

        /// <summary>
        /// 悬浮背景
        /// </summary>
        [XmlIgnore]
        public Color CheckSelectColor
        {
            get { return checkSelectColor; }
            set { checkSelectColor = value; }
        }
        /// <summary>
        /// The last Color pair of the class. Any Color added later needs both halves, the ignored
        /// property and an XmlElement proxy, or it will not survive a save and load.
        /// </summary>
        [XmlElement("CheckSelectColor")]
        public string XmlCheckSelectColor
        {
            get { return KnXmlHelper.SerializeColor(checkSelectColor); }
            set { checkSelectColor = KnXmlHelper.DeserializeColor(value); }
        }

        
    }
}
