/*
 * Holds the layout sizes, fonts, colors and current text for a detail view laid out in time, price
 * and volume columns. Each color and font has a Color or Font property that XmlSerializer skips
 * and an Xml-prefixed twin that KnXmlHelper converts, so saved XML carries only the converted
 * forms. Both font colors are paired with public SolidBrush fields that the color setters rebuild,
 * keeping brush and color in step. Copy rebuilds a full instance through the public setters.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnDetail
    {

        private int leftGap = 10;
        public int LeftGap
        {
            get { return leftGap; }
            set { leftGap = value; }
        }

        private int topGap = 3;
        public int TopGap
        {
            get { return topGap; }
            set { topGap = value; }
        }

        private int timeWidth = 70;
        public int TimeWidth
        {
            get { return timeWidth; }
            set { timeWidth = value; }
        }

        private int priceWidth = 70;
        public int PriceWidth
        {
            get { return priceWidth; }
            set { priceWidth = value; }
        }

        private int volumeWidth = 70;
        public int VolumeWidth
        {
            get { return volumeWidth; }
            set { volumeWidth = value; }
        }

        private int rowGap = 20;
        public int RowGap
        {
            get { return rowGap; }
            set { rowGap = value; }
        }

        private int align = 1;
        public int Align
        {
            get { return align; }
            set { align = value; }
        }

        private Color headFontColor = Color.FromArgb(0x80, 0x80, 0x80);
        [XmlIgnore]
        public Color HeadFontColor
        {
            get { return headFontColor; }
            set
            {
                // An equal color returns before any brush is built, so reassigning the current
                // color allocates nothing; a different color first replaces headFontBrush, then
                // the field.
                if (headFontColor == value) return;
                headFontBrush = new SolidBrush(value);
                headFontColor = value;

            }
        }

        [XmlElement("HeadFontColor")]
        public string XmlHeadFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(headFontColor);
            }
            // Deserialization writes through here, and unlike HeadFontColor this setter rebuilds
            // the brush unconditionally, so a loaded color always gets a matching brush, even one
            // equal to the default.
            set
            {
                headFontColor = KnXmlHelper.DeserializeColor(value);
                headFontBrush = new SolidBrush(headFontColor);
            }
        }

        private Font headFont = KnFontHelper.GetFont("宋体", "15");
        [XmlIgnore]
        public Font HeadFont
        {
            get { return headFont; }
            set { headFont = value; }
        }

        /// <summary>
        /// Each get builds a fresh XmlFont from headFont, and each set replaces headFont with the
        /// font KnXmlHelper rebuilds from the given XmlFont.
        /// </summary>
        [XmlElement("HeadFont")]
        public KnXmlHelper.XmlFont XmlHeadFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(headFont);
            }
            set
            {
                headFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        private Color timeFontColor = Color.FromArgb(0xe7, 0xe7, 0xe7);
        [XmlIgnore]
        public Color TimeFontColor
        {
            get { return timeFontColor; }
            set
            {
                // Same rule as HeadFontColor: an unchanged color keeps the existing timeFontBrush.
                if (timeFontColor == value) return;
                timeFontBrush = new SolidBrush(value);
                timeFontColor = value;

            }
        }

        [XmlElement("TimeFontColor")]
        public string XmlTimeFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(timeFontColor);
            }
            set
            {
                timeFontColor = KnXmlHelper.DeserializeColor(value);
                timeFontBrush = new SolidBrush(timeFontColor);
            }
        }

        private Font timeFont = KnFontHelper.GetFont("Arial", "15");
        [XmlIgnore]
        public Font TimeFont
        {
            get { return timeFont; }
            set { timeFont = value; }
        }

        [XmlElement("TimeFont")]
        public KnXmlHelper.XmlFont XmlTimeFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(timeFont);
            }
            set
            {
                timeFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// These brushes start with the same colors as the default color fields; the match matters
        /// because the color setters skip rebuilding on an unchanged color, so a mismatch here
        /// would persist until a different color is set.
        /// </summary>
        [XmlIgnore]
        public Brush headFontBrush = new SolidBrush(Color.FromArgb(0x80, 0x80, 0x80));
        [XmlIgnore]
        public Brush timeFontBrush = new SolidBrush(Color.FromArgb(0xe7, 0xe7, 0xe7));

        /// <summary>
        /// The three text values are XmlIgnore, so they hold display state only and are neither
        /// written to nor read from XML.
        /// </summary>
        private string timeText = string.Empty;
        [XmlIgnore]
        public string TimeText
        {
            get { return timeText; }
            set { timeText = value; }
        }

        private string priceText = string.Empty;
        [XmlIgnore]
        public string PriceText
        {
            get { return priceText; }
            set { priceText = value; }
        }

        private string nowHandsText = string.Empty;
        [XmlIgnore]
        public string NowHandsText
        {
            get { return nowHandsText; }
            set { nowHandsText = value; }
        }

        /// <summary>
        /// Colors go through the Color setters, so the copy keeps its own default brush when a
        /// color equals the default (0x80,0x80,0x80 for the head) and builds a new one otherwise;
        /// fonts go through the Xml* properties and are rebuilt by KnXmlHelper.DeserializeFont.
        /// </summary>
        public KnDetail Copy()
        {
            KnDetail tmp = new KnDetail()
            {
                Align = this.Align,
                HeadFontColor = this.HeadFontColor,
                LeftGap = this.LeftGap,
                NowHandsText = this.NowHandsText,
                PriceText = this.PriceText,
                PriceWidth = this.PriceWidth,
                RowGap = this.RowGap,
                TimeFontColor = this.TimeFontColor,
                TimeText = this.TimeText,
                TimeWidth = this.TimeWidth,
                TopGap = this.TopGap,
                VolumeWidth = this.VolumeWidth,
                XmlHeadFont = this.XmlHeadFont,
                XmlTimeFont = this.XmlTimeFont,
            };

            return tmp;
        }

    }
}
