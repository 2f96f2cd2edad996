/*
 * Holds only a background colour and a text colour for a combo box, starting as near-black (30,
 * 30, 30) behind white text. Each colour is stored once and exposed both as an XmlIgnore Color and
 * as a string element converted by KnXmlHelper.
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnComBoxStyle
    {
        #region 背景颜色

        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color backColor = Color.FromArgb(30, 30, 30);

        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        /// <summary>
        /// The string property is the only path by which BackColor reaches or leaves the XML, under
        /// the element name BackColor.
        /// </summary>
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            get { return KnXmlHelper.SerializeColor(backColor); }
            set { backColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 文本颜色

        /// <summary>
        /// 文本颜色
        /// </summary>
        private Color foreColor = Color.FromArgb(255, 255, 255);

        [XmlIgnore]
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        /// <summary>
        /// ForeColor follows the same pairing; loading replaces the field with whatever
        /// DeserializeColor returns.
        /// </summary>
        [XmlElement("ForeColor")]
        public string XmlForeColor
        {
            get { return KnXmlHelper.SerializeColor(foreColor); }
            set { foreColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion
    }
}
