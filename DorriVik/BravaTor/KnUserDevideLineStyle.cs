/*
 * Holds the settings for a divider line control: whether it draws one line or two, a background
 * colour, and two line colours, each with a default. The colours sit in fields behind an XmlIgnore
 * typed property and an XmlElement string twin that converts through KnXmlHelper. XmlSerializer
 * therefore saves the text form while code works with Color.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 用户自定义分割线的样式
    /// </summary>
    public class KnUserDevideLineStyle
    {
        /// <summary>
        /// A plain bool with no XmlIgnore, so XmlSerializer writes it under its own name.
        /// </summary>
        private bool isDoubleLine = true; //是否是双线
        public bool IsDoubleLine
        {
            get { return isDoubleLine; }
            set { isDoubleLine = value; }
        }

        private Color controlBackColor = Color.FromArgb(240, 240, 240); //控件的背景色
        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }


        private Color lineColorOne = Color.FromArgb(163, 189, 220);//第一条线的颜色
        [XmlIgnore]
        public Color LineColorOne
        {
            get { return lineColorOne; }
            set { lineColorOne = value; }
        }
        /// <summary>
        /// The getter formats lineColorOne with SerializeColor on every read. The setter parses
        /// text into the same field with DeserializeColor.
        /// </summary>
        [XmlElement("LineColorOne")]
        public string XmlLineColorOne
        {
            get { return KnXmlHelper.SerializeColor(lineColorOne); }
            set { lineColorOne = KnXmlHelper.DeserializeColor(value); }
        }

        private Color lineColorTwo = Color.FromArgb(255, 255, 255);//第二条线的颜色
        [XmlIgnore]
        public Color LineColorTwo
        {
            get { return lineColorTwo; }
            set { lineColorTwo = value; }
        }
        [XmlElement("LineColorTwo")]
        public string XmlLineColorTwo
        {
            get { return KnXmlHelper.SerializeColor(lineColorTwo); }
            set { lineColorTwo = KnXmlHelper.DeserializeColor(value); }
        }
    }
}
