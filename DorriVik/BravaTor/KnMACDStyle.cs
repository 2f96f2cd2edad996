/*
 * Styles a MACD chart: five colours for up bars, down bars, other bars and the DEA and DIF lines,
 * plus two flags on whether up or down bars are solid. Each colour feeds both a Pen and a Brush.
 * Its typed setter and its XML string setter both store the colour and then rebuild the pair, so
 * the drawing objects match after a change or after XmlSerializer loads a style. The Pen and Brush
 * fields start from initializers that repeat the default colours, so all agree before any setter
 * runs. Colours are saved as strings through KnXmlHelper, and the two flags are saved as plain
 * bools.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// MACD样式
    /// </summary>
    [Serializable]
    public class KnMACDStyle
    {
        private Color rectangleUpColor = Color.FromArgb(255, 60, 60);

        /// <summary>
        /// Rebuilds both the outline pen and the fill brush, since drawing may use either one for
        /// an up bar.
        /// </summary>
        [XmlIgnore]
        public Color RectangleUpColor
        {
            get { return rectangleUpColor; }
            set
            {
                rectangleUpColor = value;
                this.RectangleUpPen = new Pen(value);
                this.RectangleUpBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// XmlSerializer calls this after the parameterless constructor, so loaded up bars draw in
        /// the loaded colour rather than the default.
        /// </summary>
        [XmlElement("RectangleUpColor")]
        public string XmlRectangleUpColor
        {
            get { return KnXmlHelper.SerializeColor(rectangleUpColor); }
            set
            {
                rectangleUpColor = KnXmlHelper.DeserializeColor(value);
                this.RectangleUpPen = new Pen(rectangleUpColor);
                this.RectangleUpBrush = new SolidBrush(rectangleUpColor);
            }
        }

        private Color rectangleLowColor = Color.FromArgb(0, 240, 240);

        /// <summary>
        /// Same pairing as the up colour: the pen and the brush are replaced together from one
        /// value.
        /// </summary>
        [XmlIgnore]
        public Color RectangleLowColor
        {
            get { return rectangleLowColor; }
            set
            {
                rectangleLowColor = value;
                this.RectangleLowPen = new Pen(value);
                this.RectangleLowBrush = new SolidBrush(value);
            }
        }
        [XmlElement("RectangleLowColor")]
        public string XmlRectangleLowColor
        {
            get { return KnXmlHelper.SerializeColor(rectangleLowColor); }
            set
            {
                rectangleLowColor = KnXmlHelper.DeserializeColor(value);
                this.RectangleLowPen = new Pen(rectangleLowColor);
                this.RectangleLowBrush = new SolidBrush(rectangleLowColor);
            }
        }

        private Color rectangleColor = Color.White;

        /// <summary>
        /// Drives RectanglePen and RectangleBrush.
        /// </summary>
        [XmlIgnore]
        public Color RectangleColor
        {
            get { return rectangleColor; }
            set
            {
                rectangleColor = value;
                this.RectanglePen = new Pen(value);
                this.RectangleBrush = new SolidBrush(value);
            }
        }
        [XmlElement("RectangleColor")]
        public string XmlRectangleColor
        {
            get { return KnXmlHelper.SerializeColor(rectangleColor); }
            set
            {
                rectangleColor = KnXmlHelper.DeserializeColor(value);
                this.RectanglePen = new Pen(rectangleColor);
                this.RectangleBrush = new SolidBrush(rectangleColor);
            }
        }

        private Color deaLineColor = Color.White;

        /// <summary>
        /// The DEA line gets a brush as well as a pen, and both setters rebuild the two together.
        /// </summary>
        [XmlIgnore]
        public Color DeaLineColor
        {
            get { return deaLineColor; }
            set 
            {
                deaLineColor = value;
                this.DeaLinePen = new Pen(deaLineColor);
                this.DeaLineBrush = new SolidBrush(deaLineColor);
            }
        }
        [XmlElement("DeaLineColor")]
        public string XmlDeaLineColor
        {
            get { return KnXmlHelper.SerializeColor(deaLineColor); }
            set
            {
                deaLineColor = KnXmlHelper.DeserializeColor(value);
                this.DeaLinePen = new Pen(deaLineColor);
                this.DeaLineBrush = new SolidBrush(deaLineColor);
            }
        }

        private Color difLineColor = Color.Yellow;

        /// <summary>
        /// Same pattern for the DIF line, whose default colour of yellow matches the DifLinePen and
        /// DifLineBrush initializers.
        /// </summary>
        [XmlIgnore]
        public Color DifLineColor
        {
            get { return difLineColor; }
            set 
            { 
                difLineColor = value; 
                this.DifLinePen = new Pen(difLineColor);
                this.DifLineBrush = new SolidBrush(difLineColor);
            }
        }
        [XmlElement("DifLineColor")]
        public string XmlDifLineColor
        {
            get { return KnXmlHelper.SerializeColor(difLineColor); }
            set
            {
                difLineColor = KnXmlHelper.DeserializeColor(value);
                this.DifLinePen = new Pen(difLineColor);
                this.DifLineBrush = new SolidBrush(difLineColor);
            }
        }

        /// <summary>
        /// Has no XmlIgnore, so XmlSerializer saves it by its own name; it defaults to true.
        /// </summary>
        private bool rectangleUpSolid = true;

        public bool RectangleUpSolid
        {
            get { return rectangleUpSolid; }
            set { rectangleUpSolid = value; }
        }

        /// <summary>
        /// Defaults to false and is saved to XML the same way as RectangleUpSolid.
        /// </summary>
        private bool rectangleLowSolid = false;

        public bool RectangleLowSolid
        {
            get { return rectangleLowSolid; }
            set { rectangleLowSolid = value; }
        }

        /// <summary>
        /// Copies the five colours through their setters, so each drawing object is new. The two
        /// solid flags are copied as well.
        /// </summary>
        public KnMACDStyle Copy()
        {
            return new KnMACDStyle()
            {
                DeaLineColor = this.DeaLineColor,
                DifLineColor = this.DifLineColor,
                RectangleColor = this.RectangleColor,
                RectangleLowColor = this.RectangleLowColor,
                RectangleUpColor = this.RectangleUpColor,
                RectangleUpSolid = this.RectangleUpSolid,
                RectangleLowSolid = this.RectangleLowSolid
            };
        }

        /// <summary>
        /// These fields are public and can be replaced directly, but then the colour field and the
        /// saved XML keep the old colour, since only the colour setters link them. The Brush fields
        /// are typed as Brush and hold SolidBrush objects.
        /// </summary>
        [XmlIgnore]
        public Pen RectangleUpPen = new Pen(Color.FromArgb(255, 60, 60));

        [XmlIgnore]
        public Brush RectangleUpBrush = new SolidBrush(Color.FromArgb(255, 60, 60));


        [XmlIgnore]
        public Pen RectangleLowPen = new Pen(Color.FromArgb(0, 240, 240));

        [XmlIgnore]
        public Brush RectangleLowBrush = new SolidBrush(Color.FromArgb(0, 240, 240));

        [XmlIgnore]
        public Pen RectanglePen = new Pen(Color.White);

        [XmlIgnore]
        public Brush RectangleBrush = new SolidBrush(Color.White);

        [XmlIgnore]
        public Pen DeaLinePen = new Pen(Color.White);

        [XmlIgnore]
        public Brush DeaLineBrush = new SolidBrush(Color.White);

        [XmlIgnore]
        public Pen DifLinePen = new Pen(Color.Yellow);

        [XmlIgnore]
        public Brush DifLineBrush = new SolidBrush(Color.Yellow);
    }
}
