/*
 * Holds the panel colors and nested control styles for an interval statistics view. Each color has
 * a Color property that XmlSerializer skips and a string twin that KnXmlHelper converts, so XML
 * holds only the string form. Copy builds an independent duplicate by calling Copy on each nested
 * style.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using DorriVik;

namespace DorriVik.BravaTor
{
    public class KnIntervalStatisticsStyle
    {
        private Color pnlBackColor = Color.FromArgb(240, 240, 240);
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
            get
            {
                return KnXmlHelper.SerializeColor(pnlForeColor);
            }
            set
            {
                pnlForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        public KnFrameStyle KnIntervalStatisticsFrameStyle = new KnFrameStyle();
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        public KnUserTimeEditStyle KnUserTimeEditStyle = new KnUserTimeEditStyle();
        public KnUserTextBoxStyle KnUserTextBoxStyle = new KnUserTextBoxStyle();

        /// <summary>
        /// Each nested style is duplicated through its own Copy, so editing the copy's styles
        /// leaves this instance untouched; the two colors are value types and are simply assigned.
        /// </summary>
        public KnIntervalStatisticsStyle Copy()
        {
            KnIntervalStatisticsStyle tmp = new KnIntervalStatisticsStyle()
            {
                KnButtonStyle = this.KnButtonStyle.Copy(),
                KnIntervalStatisticsFrameStyle = this.KnIntervalStatisticsFrameStyle.Copy(),
                KnUserTextBoxStyle = this.KnUserTextBoxStyle.Copy(),
                KnUserTimeEditStyle = this.KnUserTimeEditStyle.Copy(),
                PnlBackColor = this.PnlBackColor,
                PnlForeColor = this.PnlForeColor
            };

            return tmp;
        }
    }
}
