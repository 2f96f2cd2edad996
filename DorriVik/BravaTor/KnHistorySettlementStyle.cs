/*
 * Stores the colors and nested control styles for a history settlement panel in a form
 * XmlSerializer can save and load. Each color lives in a private field behind a Color property
 * marked XmlIgnore and a string property that KnXmlHelper converts to and from, so only the string
 * form appears in XML under the given element names.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnHistorySettlementStyle
    {
        private Color fontColor = Color.FromArgb(0, 0, 0);
        [XmlIgnore]
        public Color FontColor
        {
            get { return fontColor; }
            set { fontColor = value; }
        }
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(fontColor);
            }
            set
            {
                fontColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        private Color pnlBackColor = Color.FromArgb(255, 255, 255);
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(pnlBackColor);
            }
            set
            {
                pnlBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        private Color borderColor = Color.FromArgb(200, 200, 200);
        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(borderColor);
            }
            set
            {
                borderColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        /// <summary>
        /// These nested styles are public fields created with their defaults, so they are non-null
        /// on a new instance; XmlSerializer writes them as child elements named after the fields,
        /// so renaming a field changes the saved XML.
        /// </summary>
        public KnFrameStyle hisSettlementFrameStyle = new KnFrameStyle();
        public KnButtonStyle buttonStyle = new KnButtonStyle();
        public KnUserTimeEditStyle timeEditStyle = new KnUserTimeEditStyle();
        public KnRichTextStyle richTextStyle = new KnRichTextStyle();
    }
}
