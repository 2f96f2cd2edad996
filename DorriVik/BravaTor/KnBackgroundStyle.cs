/*
 * Holds the colours, font and one width that style a chart background, and keeps a ready-made
 * drawing object for each colour. Every colour has two public doors: a typed Color property for
 * code and a string property that XmlSerializer reads and writes through KnXmlHelper. Both setters
 * store the colour and then build a fresh pen or brush from it, so the drawing objects follow the
 * colours after a change or after loading from XML. The drawing objects start from field
 * initializers that repeat the default colours, so they already agree before any setter runs.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 背景图样式
    /// </summary>
    [Serializable]
    public class KnBackgroundStyle
    {
        /// <summary>
        /// 背景色
        /// </summary>
        private Color backgroundColor = Color.Black;

        /// <summary>
        /// XmlIgnore keeps the raw Color out of the XML; the string property below carries it
        /// instead. Setting the colour also replaces BackgroundBrush, so drawing code gets the new
        /// colour without another call.
        /// </summary>
        [XmlIgnore]
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                this.BackgroundBrush = new SolidBrush(backgroundColor);
            }
        }
        /// <summary>
        /// XmlSerializer builds the object with the parameterless constructor and then calls this
        /// setter, so a loaded style has a brush in the loaded colour rather than the default
        /// black.
        /// </summary>
        [XmlElement("BackgroundColor")]
        public string XmlBackgroundColor
        {
            get { return KnXmlHelper.SerializeColor(backgroundColor); }
            set 
            {
                backgroundColor = KnXmlHelper.DeserializeColor(value);
                this.BackgroundBrush = new SolidBrush(backgroundColor);
            }
        }
        /// <summary>
        /// 背景网格线颜色
        /// </summary>

        private Color dottedColor = Color.FromArgb(132, 0, 0);

        /// <summary>
        /// A new Pen draws solid lines, so both setters of this colour set DashStyle.Dot again
        /// after building the pen; without that line the grid would lose its dots on every colour
        /// change.
        /// </summary>
        [XmlIgnore]
        public Color DottedColor
        {
            get { return dottedColor; }
            set
            {
                dottedColor = value;
                this.DottedLine = new Pen(value);
                this.DottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            }
        }
        [XmlElement("DottedColor")]
        public string XmlDottedColor
        {
            get { return KnXmlHelper.SerializeColor(dottedColor); }
            set 
            {
                dottedColor = KnXmlHelper.DeserializeColor(value);
                this.DottedLine = new Pen(dottedColor);
                this.DottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            }
        }

        /// <summary>
        /// Drives FrameLingPen; both setters below rebuild that pen from the stored colour.
        /// </summary>
        private Color frameLineColor = Color.FromArgb(190, 20, 10);

        [XmlIgnore]
        public Color FrameLineColor
        {
            get { return frameLineColor; }
            set 
            { 
                frameLineColor = value;
                this.FrameLingPen = new Pen(value);
            }
        }
        [XmlElement("FrameLineColor")]
        public string XmlFrameLineColor
        {
            get { return KnXmlHelper.SerializeColor(frameLineColor); }
            set 
            {
                frameLineColor = KnXmlHelper.DeserializeColor(value);
                this.FrameLingPen = new Pen(frameLineColor);
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont = KnFontHelper.GetFont("微软雅黑", "12");
        /// <summary>
        /// Carries TextFont in XML as a KnXmlHelper.XmlFont; getting serializes the current font,
        /// and setting replaces TextFont with the deserialized one.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(TextFont); }
            set { TextFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        private Color textColor = Color.Gray;

        [XmlIgnore]
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                this.TextBrush = new SolidBrush(textColor);
            }
        }
        [XmlElement("TextColor")]
        public string XmlTextColor
        {
            get { return KnXmlHelper.SerializeColor(textColor); }
            set
            {
                textColor = KnXmlHelper.DeserializeColor(value);
                this.TextBrush = new SolidBrush(textColor);
            }
        }

        private Color dragColor = Color.White;

        [XmlIgnore]
        public Color DragColor
        {
            get { return dragColor; }
            set 
            { 
                dragColor = value;
                this.DragPen = new Pen(value);
            }
        }
        [XmlElement("DragColor")]
        public string XmlDragColor
        {
            get { return KnXmlHelper.SerializeColor(dragColor); }
            set
            {
                dragColor = KnXmlHelper.DeserializeColor(value);
                this.DragPen = new Pen(dragColor);
            }
        }

        /// <summary>
        /// Has no XmlIgnore, so XmlSerializer saves it under its own name as a plain int; the
        /// setter stores any value, including zero or negative, without a check.
        /// </summary>
        private int dataReserveWidth = 60;
        public int DataReserveWidth
        {
            get { return dataReserveWidth; }
            set { dataReserveWidth = value; }
        }

        private Color maskColor = Color.FromArgb(30, 30, 30);

        [XmlIgnore]
        public Color MaskColor
        {
            get { return maskColor; }
            set
            {
                maskColor = value;
                this.MaskBrush = new SolidBrush(maskColor);
            }
        }
        [XmlElement("MaskColor")]
        public string XmlMaskColor
        {
            get { return KnXmlHelper.SerializeColor(maskColor); }
            set
            {
                maskColor = KnXmlHelper.DeserializeColor(value);
                this.MaskBrush = new SolidBrush(maskColor);
            }
        }

        /// <summary>
        /// Field initializers run before this body, so DottedLine already exists here. Its
        /// initializer gives only colour and width 1, and this line adds the dotted style the
        /// DottedColor setters would also set.
        /// </summary>
        public KnBackgroundStyle()
        {
            this.DottedLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
        }

        /// <summary>
        /// 复制背景图样式
        /// </summary>
        /// <returns></returns>
        public KnBackgroundStyle Copy()
        {
            // Each colour passes through its setter, so the copy builds its own pens and brushes
            // instead of sharing this object's. The font goes through its XML form, so the copy
            // holds whatever KnXmlHelper.DeserializeFont returns for this font.
            return new KnBackgroundStyle()
            {
                BackgroundColor = this.BackgroundColor,
                DottedColor = this.DottedColor,
                DragColor = this.DragColor,
                FrameLineColor = this.FrameLineColor,
                MaskColor = this.MaskColor,
                TextColor = this.TextColor,
                XmlTextFont = this.XmlTextFont,
                DataReserveWidth = this.DataReserveWidth
            };
        }

        /// <summary>
        /// 背景色
        /// </summary>
        [XmlIgnore]
        public SolidBrush BackgroundBrush = new SolidBrush(Color.Black);

        /// <summary>
        /// 背景图网格线
        /// </summary>
        [XmlIgnore]
        public Pen DottedLine = new Pen(Color.FromArgb(132, 0, 0), 1);

        /// <summary>
        /// 背景图外边框线
        /// </summary>
        [XmlIgnore]
        public Pen FrameLingPen = new Pen(Color.FromArgb(190, 20, 10));

        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlIgnore]
        public SolidBrush TextBrush = new SolidBrush(Color.Gray);

        /// <summary>
        /// These public pen and brush fields can be assigned directly, but then the matching colour
        /// field and its XML string keep the old colour, since only the colour setters link the
        /// two.
        /// </summary>
        [XmlIgnore]
        public Pen DragPen = new Pen(Color.White, 1);

        /// <summary>
        /// 遮照层
        /// </summary>
        [XmlIgnore]
        public SolidBrush MaskBrush = new SolidBrush(Color.FromArgb(30, 30, 30));
    }
}
