/*
 * Groups the background and text colours of a client area's panels with a nested frame style and
 * tab style, using the same pairing of a private field, an XmlIgnore Color property and a string
 * XML surrogate as the other style classes. Seven panel background colours all start at the same
 * light grey (240, 240, 240) but are stored separately, so each panel can be restyled on its own;
 * only the text colour starts darker, at (51, 51, 51). Both style fields are public and are
 * written as nested XML elements named clientFrameStyle and clientTabStyle.
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnClientStyle
    {
        #region 

        /// <summary>
        /// Every panel background in this class repeats this value in its own initializer, so
        /// changing it here leaves the other six untouched.
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        /// <summary>
        /// The serializer reads and writes the PnlBackColor element through this property; the
        /// getter turns the current field into text on each call.
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color pnlForeColor = Color.FromArgb(51, 51, 51);

        [XmlIgnore]
        public Color PnlForeColor
        {
            get { return pnlForeColor; }
            set { pnlForeColor = value; }
        }
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            get { return KnXmlHelper.SerializeColor(pnlForeColor); }
            set { pnlForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        /// <summary>
        /// Although it is declared between the colour regions, this is a public field, so the
        /// serializer includes it as a child element named clientFrameStyle, and each client style
        /// starts with a fresh KnFrameStyle.
        /// </summary>
        public KnFrameStyle clientFrameStyle = new KnFrameStyle();

        #region 

        private Color pnlToolsBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlToolsBackColor
        {
            get { return pnlToolsBackColor; }
            set { pnlToolsBackColor = value; }
        }
        [XmlElement("PnlToolsBackColor")]
        public string XmlPnlToolsBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlToolsBackColor); }
            set { pnlToolsBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color pnlTabBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlTabBackColor
        {
            get { return pnlTabBackColor; }
            set { pnlTabBackColor = value; }
        }
        [XmlElement("PnlTabBackColor")]
        public string XmlPnlTabBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlTabBackColor); }
            set { pnlTabBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color pnlFundsBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlFundsBackColor
        {
            get { return pnlFundsBackColor; }
            set { pnlFundsBackColor = value; }
        }
        [XmlElement("PnlFundsBackColor")]
        public string XmlPnlFundsBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlFundsBackColor); }
            set { pnlFundsBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color pnlOrderBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlOrderBackColor
        {
            get { return pnlOrderBackColor; }
            set { pnlOrderBackColor = value; }
        }
        [XmlElement("PnlOrderBackColor")]
        public string XmlPnlOrderBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlOrderBackColor); }
            set { pnlOrderBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color pnlDetailBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlDetailBackColor
        {
            get { return pnlDetailBackColor; }
            set { pnlDetailBackColor = value; }
        }
        [XmlElement("PnlDetailBackColor")]
        public string XmlPnlDetailBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlDetailBackColor); }
            set { pnlDetailBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The status panel background is kept apart from the other panels even though it starts at
        /// the same grey.
        /// </summary>
        private Color pnlStatusBackColor = Color.FromArgb(240, 240, 240);

        [XmlIgnore]
        public Color PnlStatusBackColor
        {
            get { return pnlStatusBackColor; }
            set { pnlStatusBackColor = value; }
        }
        [XmlElement("PnlStatusBackColor")]
        public string XmlPnlStatusBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlStatusBackColor); }
            set { pnlStatusBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        /// <summary>
        /// Unlike the colours, the tab style has no property wrapper, so callers can replace the
        /// whole object as well as change its members; it is serialized as a child element named
        /// clientTabStyle.
        /// </summary>
        public KnTabUserControlStyle clientTabStyle = new KnTabUserControlStyle();
    }
}
