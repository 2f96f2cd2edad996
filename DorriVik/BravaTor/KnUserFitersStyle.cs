/*
 * Keeps the panel and fiter colours, the border colour, the item height, and nested scroll bar,
 * button and check box styles. Each colour is a private field with a Color property that
 * XmlSerializer ignores and a string twin that round-trips through KnXmlHelper. Saved XML
 * therefore carries text while code works with Color.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// [Serializable] serves runtime serialization; XmlSerializer uses the public properties and
    /// fields whether or not it is present.
    /// </summary>
    [System.Serializable]
    public class KnUserFitersStyle
    {
        Color pnlBackColor = Color.FromArgb(240, 240, 240);
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }

        /// <summary>
        /// The XML element PnlBackColor holds the SerializeColor text; loading it calls
        /// DeserializeColor and replaces pnlBackColor.
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.pnlBackColor); }
            set { pnlBackColor=KnXmlHelper.DeserializeColor(value); }
        }



        Color fiterBackColor = Color.FromArgb(255, 255, 255);
        [XmlIgnore]
        public Color FiterBackColor
        {
            get { return fiterBackColor; }
            set { fiterBackColor = value; }
        }

        [XmlElement("FiterBackColor")]
        public string XmlFiterBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.fiterBackColor); }
            set { fiterBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color pnlForeColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }

        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.pnlForeColor); }
            set { pnlForeColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color borderColor = Color.FromArgb(187, 187, 187);

        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(this.borderColor); }
            set { borderColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The three nested styles are public fields created at construction. XmlSerializer writes
        /// each one as a child element named after the field and fills it in on load.
        /// </summary>
        public KnScrollBarStyle KnScrollBarStyle = new KnScrollBarStyle();
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        public KnUserCheckBoxStyle KnUserCheckBoxStyle = new KnUserCheckBoxStyle();

        //内容高度
        int fiterItemHeight = 18;
        public int FiterItemHeight
        {
            get { return fiterItemHeight; }
            set { fiterItemHeight = value; }
        }
    }
}
