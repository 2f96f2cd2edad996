/*
 * Has the same shape as the disconnect style, a text font, a red font colour and a fromStyle
 * frame, plus a nested button style, btnStyle. The font and colour use KnXmlHelper surrogates, and
 * both nested styles are public fields written as child elements.
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnFlatSelectStyle
    {
        #region 字体

        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });

        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }

        #endregion

        #region 字体颜色

        private Color fontColor = Color.Red;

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

        #endregion

        public KnFrameStyle fromStyle = new KnFrameStyle();

        /// <summary>
        /// Each instance creates its own button style; with no property wrapper, assigning to
        /// btnStyle replaces the whole object.
        /// </summary>
        public KnButtonStyle btnStyle = new KnButtonStyle();
    }
}
