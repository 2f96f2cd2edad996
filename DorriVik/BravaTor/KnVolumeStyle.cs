/*
 * Styles volume bars with three colours, for up, down and other bars, and two flags on whether up
 * or down bars are solid. Each colour has a typed property and a string property that
 * XmlSerializer reads and writes through KnXmlHelper. Both setters store the colour and then
 * rebuild a Pen and a Brush from it, so outline and fill stay in step with the colour. The initial
 * Pen and Brush objects repeat the default colours, so they agree before any setter runs.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 成交量样式
    /// </summary>
    [Serializable]
    public class KnVolumeStyle
    {
        private Color rectangleUpColor = Color.FromArgb(255, 60, 60);

        /// <summary>
        /// Replaces the up pen and brush together; code that draws either an outline or a fill gets
        /// the same colour.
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
        /// Runs when XmlSerializer loads a style, after the parameterless constructor, so the
        /// loaded colour replaces the default pen and brush.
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
        /// Same pairing for down bars: one value rebuilds both drawing objects.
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

        private bool rectangleUpSolid = true;

        /// <summary>
        /// Saved to XML under its own name, since it carries no XmlIgnore; it defaults to true.
        /// </summary>
        public bool RectangleUpSolid
        {
            get { return rectangleUpSolid; }
            set { rectangleUpSolid = value; }
        }

        private bool rectangleLowSolid = false;

        /// <summary>
        /// Defaults to false and is saved the same way as RectangleUpSolid.
        /// </summary>
        public bool RectangleLowSolid
        {
            get { return rectangleLowSolid; }
            set { rectangleLowSolid = value; }
        }

        /// <summary>
        /// Each colour passes through its typed setter, so the copy holds its own new pens and
        /// brushes rather than sharing this object's.
        /// </summary>
        public KnVolumeStyle Copy()
        {
            return new KnVolumeStyle()
            {
                RectangleColor = this.RectangleColor,
                RectangleLowColor = this.RectangleLowColor,
                RectangleUpColor = this.RectangleUpColor
            };
        }

        /// <summary>
        /// Public fields. Replacing one directly is not reflected in the colour field or in the
        /// XML, which both take their value from the colour setters only.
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
    }
}
