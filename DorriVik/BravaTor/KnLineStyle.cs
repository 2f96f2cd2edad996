/*
 * Styles curve lines with one main colour and four numbered colours, each paired with a Pen built
 * from it. The colour setters, typed or XML, store the colour and then build a new pen, so the pen
 * follows the colour. Each numbered pen also has a public setter of its own. A pen set that way is
 * not tied to the stored colour, so the XML string and Copy still use the old colour. Colours
 * travel in XML as strings through KnXmlHelper, and every Color and Pen member is excluded from
 * the XML.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 曲线整体样式
    /// </summary>
    [Serializable]
    public class KnLineStyle
    {
        private Color lineColor = Color.White;

        /// <summary>
        /// Setting the colour replaces LinePen, so later drawing picks up the new colour.
        /// </summary>
        [XmlIgnore]
        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                this.LinePen = new Pen(lineColor);
            }
        }
        [XmlElement("LineColor")]
        public string XmlLineColor
        {
            get { return KnXmlHelper.SerializeColor(lineColor); }
            set
            {
                lineColor = KnXmlHelper.DeserializeColor(value);
                this.LinePen = new Pen(lineColor);
            }
        }

        /// <summary>
        /// Its initial colour matches the default lineColor, so pen and colour agree before any
        /// setter runs.
        /// </summary>
        [XmlIgnore]
        public Pen LinePen = new Pen(Color.White);

        private Pen linePenOne = new Pen(Color.White);
        private Color lineColorOne = Color.White;

        /// <summary>
        /// Replacing the pen here leaves lineColorOne alone, so LineColorOne and the saved XML can
        /// then differ from what the pen draws.
        /// </summary>
        [XmlIgnore]
        public Pen LinePenOne
        {
            get { return linePenOne; }
            set { linePenOne = value; }
        }

        /// <summary>
        /// Builds the pen from a SolidBrush while the XML setter uses the colour directly; both
        /// give a pen of the same colour.
        /// </summary>
        [XmlIgnore]
        public Color LineColorOne
        {
            get { return lineColorOne; }
            set
            {
                lineColorOne = value;
                linePenOne = new Pen(new SolidBrush(lineColorOne));
            }
        }
        [XmlElement("LineColorOne")]
        public string XmlLineColorOne
        {
            // Reads through the LineColorOne property while its siblings read the field; both
            // return lineColorOne.
            get { return KnXmlHelper.SerializeColor(LineColorOne); }
            set
            {
                lineColorOne = KnXmlHelper.DeserializeColor(value);
                this.LinePenOne = new Pen(lineColorOne);
            }
        }

        private Pen linePenTwo = new Pen(Color.Yellow);
        private Color lineColorTwo = Color.Yellow;

        [XmlIgnore]
        public Pen LinePenTwo
        {
            get { return linePenTwo; }
            set { linePenTwo = value; }
        }

        [XmlIgnore]
        public Color LineColorTwo
        {
            get { return lineColorTwo; }
            set
            {
                lineColorTwo = value;
                linePenTwo = new Pen(new SolidBrush(lineColorTwo));
            }
        }
        [XmlElement("LineColorTwo")]
        public string XmlLineColorTwo
        {
            get { return KnXmlHelper.SerializeColor(lineColorTwo); }
            set
            {
                lineColorTwo = KnXmlHelper.DeserializeColor(value);
                this.LinePenTwo = new Pen(lineColorTwo);
            }
        }

        private Pen linePenThree = new Pen(Color.FromArgb(205, 0, 102));
        private Color lineColorThree = Color.FromArgb(205, 0, 102);

        [XmlIgnore]
        public Pen LinePenThree
        {
            get { return linePenThree; }
            set { linePenThree = value; }
        }

        [XmlIgnore]
        public Color LineColorThree
        {
            get { return lineColorThree; }
            set
            {
                lineColorThree = value;
                linePenThree = new Pen(new SolidBrush(lineColorThree));
            }
        }
        [XmlElement("LineColorThree")]
        public string XmlLineColorThree
        {
            get { return KnXmlHelper.SerializeColor(lineColorThree); }
            set
            {
                lineColorThree = KnXmlHelper.DeserializeColor(value);
                // Writes the field rather than the LinePenThree property, with the same effect,
                // since that property's setter only stores its value.
                this.linePenThree = new Pen(lineColorThree);
            }
        }

        private Pen linePenFour = new Pen(Color.FromArgb(0, 255, 0));
        private Color lineColorFour = Color.FromArgb(0, 255, 0);

        [XmlIgnore]
        public Pen LinePenFour
        {
            get { return linePenFour; }
            set { linePenFour = value; }
        }

        [XmlIgnore]
        public Color LineColorFour
        {
            get { return lineColorFour; }
            set
            {
                lineColorFour = value;
                linePenFour = new Pen(new SolidBrush(lineColorFour));
            }
        }
        [XmlElement("LineColorFour")]
        public string XmlLineColorFour
        {
            get { return KnXmlHelper.SerializeColor(lineColorFour); }
            set
            {
                lineColorFour = KnXmlHelper.DeserializeColor(value);
                this.LinePenFour = new Pen(lineColorFour);
            }
        }

        /// <summary>
        /// Copies the five colours through their setters, so the copy gets new pens in those
        /// colours. A pen set straight through a LinePen property is not carried over; its colour
        /// field is copied instead.
        /// </summary>
        public KnLineStyle Copy()
        {
            return new KnLineStyle()
            {
                LineColor = this.LineColor,
                LineColorFour = this.LineColorFour,
                LineColorThree = this.LineColorThree,
                LineColorTwo = this.LineColorTwo,
                LineColorOne = this.LineColorOne
            };
        }
    }
}
