/*
 * Keeps a dashed-line colour, a font and a background colour for drawing condition lines, and
 * caches a Pen and SolidBrush built from each colour so drawing code can use them directly. The
 * cache stays in step because every path that changes a colour rebuilds the matching Pen or Brush:
 * the Color property setters, and the string setters the serializer calls. The pens, brushes and
 * font are all XmlIgnore, so only the two colours reach the XML. Copy relies on those setters to
 * give the new instance its own drawing objects.
 */
using DorriVik.BravaTor;
using System;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnConditionLineStyle
    {
        #region 单行文本划线颜色

        /// <summary>
        /// The default of White matches the colour the initial pen and brushes below are built
        /// with, so a fresh instance is consistent before any setter runs.
        /// </summary>
        private Color drawLineSingleColor = Color.White;

        /// <summary>
        /// Always created as a dashed pen. The constructor sets the dash on this initial Pen, and
        /// the colour setters give their new Pens the same dash pattern.
        /// </summary>
        [XmlIgnore]
        public Pen DrawLineSinglePen = new Pen(new SolidBrush(Color.White));

        [XmlIgnore]
        public SolidBrush DrawLineSingBrush = new SolidBrush(Color.White);
        [XmlIgnore]
        public Color DrawLineSingleColor
        {
            get { return drawLineSingleColor; }
            set
            {
                drawLineSingleColor = value;
                // A new Pen replaces the old one instead of having its colour changed, so the dash
                // settings must be applied again on the next two lines or the line would draw
                // solid.
                DrawLineSinglePen = new Pen(new SolidBrush(value));
                DrawLineSinglePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                // Dash and gap are each 3, measured in multiples of the pen width, which is 1 for
                // a Pen made from a brush alone.
                DrawLineSinglePen.DashPattern = new float[2] { 3, 3 };
                DrawLineSingBrush = new SolidBrush(value);
            }
        }

        [XmlElement("DrawLineSingleColor")]
        public string XmlDrawLineSingColor
        {
            get { return KnXmlHelper.SerializeColor(drawLineSingleColor); }
            set
            {
                // This repeats the rebuild done by the Color setter, so a colour loaded from XML
                // also gets a dashed pen and a matching brush.
                drawLineSingleColor = KnXmlHelper.DeserializeColor(value);
                DrawLineSinglePen = new Pen(new SolidBrush(drawLineSingleColor));
                DrawLineSinglePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                DrawLineSinglePen.DashPattern = new float[2] { 3, 3 };
                DrawLineSingBrush = new SolidBrush(drawLineSingleColor);
            }
        }

        #endregion

        #region 字体

        /// <summary>
        /// TextFont has no XML surrogate, so after loading the font always comes from this
        /// initializer; Copy passes it on by reference.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "12" });

        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        #endregion

        #region 背景颜色

        /// <summary>
        /// The background starts as black, matching the initial BackBrush, and either setter below
        /// replaces BackBrush with a brush of the new colour.
        /// </summary>
        private Color backColor = Color.Black;

        [XmlIgnore]
        public SolidBrush BackBrush = new SolidBrush(Color.Black);

        [XmlIgnore]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                BackBrush = new SolidBrush(value);
            }
        }
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            get { return KnXmlHelper.SerializeColor(backColor); }
            set
            {
                backColor = KnXmlHelper.DeserializeColor(value);
                BackBrush = new SolidBrush(backColor);
            }
        }

        #endregion

        /// <summary>
        /// The initializer creates the first pen without a dash, so the constructor adds one; any
        /// change to the dash here should match the two setters, which repeat these lines.
        /// </summary>
        public KnConditionLineStyle()
        {
            DrawLineSinglePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            DrawLineSinglePen.DashPattern = new float[2] { 3, 3 };
        }

        /// <summary>
        /// The initializer first copies the three private fields, then assigns BackColor and
        /// DrawLineSingleColor, whose setters build a fresh brush and dashed pen for the copy;
        /// textFont is copied by reference, so both instances hold the same Font object.
        /// </summary>
        public KnConditionLineStyle Copy()
        {
            KnConditionLineStyle knConditionLineStyle = new KnConditionLineStyle()
            {
                backColor = backColor,
                textFont = textFont,
                drawLineSingleColor = drawLineSingleColor,
                BackColor = BackColor,
                DrawLineSingleColor = DrawLineSingleColor
            };

            return knConditionLineStyle;
        }
    }
}
