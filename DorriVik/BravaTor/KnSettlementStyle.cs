/*
 * Holds frame, button and rich text sub-styles plus two colors that default to white and black.
 * Each color is exposed twice: as a Color for code, and as a string property that XmlSerializer
 * reads and writes in its place.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnSettlementStyle
    {
        #region 变量与属性
        //样式设置
        public KnFrameStyle frameStyle = new KnFrameStyle();
        public KnButtonStyle btnStyle = new KnButtonStyle();
        public KnRichTextStyle richTextStyle = new KnRichTextStyle();
        //文本设置
        [XmlIgnore]
        public Color RitchBoxColor 
        { 
            get { return ritchBoxColor; }
            set { ritchBoxColor = value; }
        }
        /// <summary>
        /// XmlSerializer uses this string under the element name RitchBoxColor, and KnXmlHelper
        /// converts it to and from the same private field, so both properties always show one
        /// value.
        /// </summary>
        [XmlElement("RitchBoxColor")]
        public string XmlRitchBoxColor 
        { 
            get { return KnXmlHelper.SerializeColor(ritchBoxColor); }
            set { ritchBoxColor = KnXmlHelper.DeserializeColor(value); }
        }
        [XmlIgnore]
        public Color TypeFaceColor 
        {
            get { return typeFaceColor; }
            set { typeFaceColor = value; }
        }
        [XmlElement("TypeFaceColor")]
        public string XmlTypeFaceColor 
        { 
            get { return KnXmlHelper.SerializeColor(typeFaceColor); }
            set { typeFaceColor = KnXmlHelper.DeserializeColor(value); }
        }

        //颜色
        private Color ritchBoxColor = Color.White;
        private Color typeFaceColor = Color.Black;

        #endregion
    }
}
