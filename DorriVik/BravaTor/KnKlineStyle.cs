/*
 * Holds the colours, fonts, pens, brushes and small layout values used to draw K-line bars, axis
 * labels, high and low marks, the time text and the current-price line, and lets the colours and
 * fonts round-trip through XmlSerializer. Each Color property keeps a private backing field and,
 * when set, creates a fresh Pen and/or SolidBrush from the new colour, so drawing code can read
 * ready-made public pen and brush fields. The matching Xml string properties run the same rebuild
 * when XML is loaded, and the fonts travel as KnXmlHelper.XmlFont surrogates. Copy builds a
 * default instance and replays the listed settings through these setters.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// K线图样式
    /// </summary>
    [Serializable]
    public class KnKlineStyle
    {
        #region 2014-5-6 重构 优化性能
        /// <summary>
        /// k线横坐标的字体
        /// </summary>
        [XmlIgnore()]
        public Font AxisXfont = KnFontHelper.GetFont(new string[] { "微软雅黑", "12"});

        /// <summary>
        /// AxisXfont is a public field marked XmlIgnore, so this property is the only path by which
        /// the axis font reaches or leaves the XML.
        /// </summary>
        [XmlElement("AxisXfont")]
        public KnXmlHelper.XmlFont XmlAxisXfont
        {
            // Each time the serializer reads this property, the current AxisXfont is converted
            // with KnXmlHelper.SerializeFont.
            get { return KnXmlHelper.SerializeFont(AxisXfont); }
            set { AxisXfont = KnXmlHelper.DeserializeFont(value); }
        }


        /// <summary>
        /// k线横坐标的画刷
        /// </summary>
        [XmlIgnore()]
        public Brush AxisXbrush = new SolidBrush(Color.FromArgb(128, 128, 128));

        /// <summary>
        /// k线横坐标的颜色
        /// </summary>
        private Color axisXColor = Color.FromArgb(128, 128, 128);
        /// <summary>
        /// k线横坐标的颜色
        /// </summary>
        [XmlIgnore()]
        public Color AxisXColor
        {
            get { return axisXColor; }
            set
            {
                // The colour and AxisXbrush are updated together; writing AxisXbrush directly
                // instead would leave axisXColor, and so the saved XML, on the old colour.
                axisXColor = value;
                AxisXbrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// k线横坐标的颜色
        /// </summary>
        [XmlElement("AxisXColor")]
        public string XmlAxisXColor
        {
            // Only the colour is written to XML; AxisXbrush is XmlIgnore and is recreated from it
            // by the setter on load.
            get { return KnXmlHelper.SerializeColor(axisXColor); }
            set
            {
                // The colour is stored first so the brush on the next line is built from the
                // deserialized value, not the old one.
                axisXColor = KnXmlHelper.DeserializeColor(value);
                AxisXbrush = new SolidBrush(axisXColor);
            }
        }
        /// <summary>
        /// 当天收盘价大于开盘价矩形的颜色
        /// </summary>
        private Color rectangleUpColor = Color.FromArgb(255, 60, 60);
        /// <summary>
        /// 当天收盘价大于开盘价矩形的颜色
        /// </summary>
        [XmlIgnore()]
        public Color RectangleUpColor
        {
            get { return rectangleUpColor; }
            set
            {
                rectangleUpColor = value;
                // Both the pen (for outlines) and the brush (for fills) are recreated, so they
                // stay the same colour as rectangleUpColor.
                RectangleUpPen = new Pen(value);
                RectangleUpBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// 当天收盘价大于开盘价矩形的颜色
        /// </summary>
        [XmlElement("RectangeleUpColor")]
        public string XmlRectangeleUpColor
        {
            // The element name RectangeleUpColor is what XmlSerializer reads and writes; XML saved
            // under this name only loads back into this property if the name is kept as written.
            get { return KnXmlHelper.SerializeColor(rectangleUpColor); }
            set
            {
                // Deserialization reaches this setter, so loading a style also rebuilds
                // RectangleUpPen and RectangleUpBrush from the stored colour.
                rectangleUpColor = KnXmlHelper.DeserializeColor(value);
                RectangleUpPen = new Pen(rectangleUpColor);
                RectangleUpBrush = new SolidBrush(rectangleUpColor);
            }
        }

        /// <summary>
        /// 收盘价大于开盘价矩形的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen RectangleUpPen = new Pen(Color.FromArgb(255, 60, 60));
        /// <summary>
        /// 收盘价大于开盘价矩形的画刷
        /// </summary>
        [XmlIgnore()]
        public SolidBrush RectangleUpBrush = new SolidBrush(Color.FromArgb(255, 60, 60));
        /// <summary>
        /// 当天收盘价小于开盘价矩形的颜色
        /// </summary>
        private Color rectangleLowColor = Color.FromArgb(0, 240, 240);
        /// <summary>
        /// 当天收盘价小于开盘价矩形的颜色
        /// </summary>
        [XmlIgnore()]
        public Color RectangleLowColor
        {
            get { return rectangleLowColor; }
            set
            {
                rectangleLowColor = value;
                // Each assignment, even with an unchanged colour, allocates a new Pen and
                // SolidBrush and replaces the cached ones.
                RectangleLowPen = new Pen(value);
                RectangleLowBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// 当天收盘价小于开盘价矩形的颜色
        /// </summary>
        [XmlElement("RectangleLowColor")]
        public string XmlRectangleLowColor
        {
            get { return KnXmlHelper.SerializeColor(rectangleLowColor); }
            set
            {
                rectangleLowColor = KnXmlHelper.DeserializeColor(value);
                // As with the up colour, loading the XML value rebuilds RectangleLowPen and
                // RectangleLowBrush, so the down-bar fill and outline follow the saved colour.
                RectangleLowPen = new Pen(rectangleLowColor);
                RectangleLowBrush = new SolidBrush(rectangleLowColor);
            }
        }

        /// <summary>
        /// 收盘价小于开盘价矩形的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen RectangleLowPen = new Pen(Color.FromArgb(0, 240, 240));
        /// <summary>
        /// 收盘价小于开盘价矩形的画刷
        /// </summary>
        [XmlIgnore()]
        public SolidBrush RectangleLowBrush = new SolidBrush(Color.FromArgb(0, 240, 240));

        /// <summary>
        /// k线图矩形的颜色
        /// </summary>
        private Color rectangleColor = Color.White;
        /// <summary>
        /// k线图矩形的颜色
        /// </summary>
        [XmlIgnore()]
        public Color RectangleColor
        {
            get { return rectangleColor; }
            set
            {
                rectangleColor = value;
                RectanglePen = new Pen(value);
                RectangleBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// k线图矩形的颜色
        /// </summary>
        [XmlElement("RectangleColor")]
        public string XmlRectangleColor
        {
            get { return KnXmlHelper.SerializeColor(rectangleColor); }
            set
            {
                rectangleColor = KnXmlHelper.DeserializeColor(value);
                RectanglePen = new Pen(rectangleColor);
                RectangleBrush = new SolidBrush(rectangleColor);
            }
        }

        /// <summary>
        /// K线图矩形的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen RectanglePen = new Pen(Color.White);
        /// <summary>
        /// K线图矩形的画刷
        /// </summary>
        [XmlIgnore()]
        public Brush RectangleBrush = new SolidBrush(Color.White);

        /// <summary>
        /// k线图向上矩形内是否填充颜色 
        /// </summary>
        private bool rectangleUpSolid = true;

        /// <summary>
        /// With no XmlIgnore, XmlSerializer writes this bool as a plain element named after the
        /// property; no pen or brush is tied to it.
        /// </summary>
        public bool RectangleUpSolid
        {
            get { return rectangleUpSolid; }
            set { rectangleUpSolid = value; }
        }

        /// <summary>
        /// k线图向下矩形内是否填充颜色 
        /// </summary>
        private bool rectangleLowSolid = false;

        /// <summary>
        /// Defaults differ: up bars start filled (true) and down bars start hollow (false).
        /// </summary>
        public bool RectangleLowSolid
        {
            get { return rectangleLowSolid; }
            set { rectangleLowSolid = value; }
        }

        /// <summary>
        /// k线图向上矩形的颜色
        /// </summary>
        private Color lineUpColor = Color.Red;
        /// <summary>
        /// k线图向上矩形的颜色
        /// </summary>
        [XmlIgnore()]
        public Color LineUpColor
        {
            get { return lineUpColor; }
            set
            {
                lineUpColor = value;
                // LineUpPen and LineUpBrush are rebuilt here, so after any assignment they match
                // lineUpColor, whatever they held before.
                LineUpPen = new Pen(value);
                LineUpBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// k线图向上矩形的颜色
        /// </summary>
        [XmlElement("LineUpColor")]
        public string XmlLineUpColor
        {
            get { return KnXmlHelper.SerializeColor(lineUpColor); }
            set
            {
                lineUpColor = KnXmlHelper.DeserializeColor(value);
                LineUpPen = new Pen(lineUpColor);
                LineUpBrush = new SolidBrush(lineUpColor);
            }
        }

        /// <summary>
        /// k线图向上部分线的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen LineUpPen = new Pen(Color.FromArgb(255, 60, 60));
        /// <summary>
        /// k线图向上部分线的画刷
        /// </summary>
        [XmlIgnore()]
        public Brush LineUpBrush = new SolidBrush(Color.FromArgb(255, 60, 60));

        /// <summary>
        /// k线图向下矩形的颜色
        /// </summary>
        private Color lineLowColor = Color.FromArgb(0, 255, 255);
        /// <summary>
        /// k线图向下矩形的颜色
        /// </summary>
        [XmlIgnore()]
        public Color LineLowColor
        {
            get { return lineLowColor; }
            set
            {
                lineLowColor = value;
                LineLowPen = new Pen(value);
                LineLowBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// k线图向下矩形的颜色
        /// </summary>
        [XmlElement("LineLowColor")]
        public string XmlLineLowColor
        {
            get { return KnXmlHelper.SerializeColor(lineLowColor); }
            set
            {
                lineLowColor = KnXmlHelper.DeserializeColor(value);
                LineLowPen = new Pen(lineLowColor);
                LineLowBrush = new SolidBrush(lineLowColor);
            }
        }

        /// <summary>
        /// k线图向下的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen LineLowPen = new Pen(Color.FromArgb(0, 240, 240));
        /// <summary>
        /// k线图向下的画刷
        /// </summary>
        [XmlIgnore()]
        public Brush LineLowBrush = new SolidBrush(Color.FromArgb(0, 240, 240));

        /// <summary>
        /// k线图列表线的颜色
        /// </summary>
        private Color lineColor = Color.White;
        /// <summary>
        /// k线图列表线的颜色
        /// </summary>
        [XmlIgnore()]
        public Color LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                // Same pattern for the list-line colour: each assignment allocates a new Pen and
                // SolidBrush for LinePen and LineBrush.
                LinePen = new Pen(value);
                LineBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// k线图列表线的颜色
        /// </summary>
        [XmlElement("LineColor")]
        public string XmlLineColor
        {
            get { return KnXmlHelper.SerializeColor(lineColor); }
            set
            {
                lineColor = KnXmlHelper.DeserializeColor(value);
                LinePen = new Pen(lineColor);
                LineBrush = new SolidBrush(lineColor);
            }
        }

        /// <summary>
        /// K线图的列表线的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen LinePen = new Pen(Color.White);
        /// <summary>
        /// K线图的列表线的画刷
        /// </summary>
        [XmlIgnore()]
        public Brush LineBrush = new SolidBrush(Color.White);

        /// <summary>
        /// 涨时最高文字颜色
        /// </summary>
        [XmlIgnore()]
        public Pen HighTextPen = new Pen(Color.FromArgb(255, 60, 60));
        /// <summary>
        /// 涨时最高文字颜色
        /// </summary>
        [XmlIgnore()]
        public Brush HighTextBrush = new SolidBrush(Color.FromArgb(255, 60, 60));
        /// <summary>
        /// 上涨时最高文字颜色
        /// </summary>
        [XmlElement("highTextColor")]
        private Color highTextColor = Color.FromArgb(255, 60, 60);
        /// <summary>
        /// 上涨时最高文字颜色
        /// </summary>
        [XmlIgnore()]
        public Color HighTextColor
        {
            get { return highTextColor; }
            set
            {
                highTextColor = value;
                // Setting HighTextColor replaces HighTextPen and HighTextBrush; assigning those
                // public fields directly would not change the colour that is saved.
                HighTextPen = new Pen(value);
                HighTextBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// 上涨时最高文字颜色
        /// </summary>
        [XmlElement("HighTextColor")]
        public string XmlHighTextColor
        {
            get { return KnXmlHelper.SerializeColor(highTextColor); }
            set
            {
                highTextColor = KnXmlHelper.DeserializeColor(value);
                HighTextPen = new Pen(highTextColor);
                HighTextBrush = new SolidBrush(highTextColor);
            }
        }
        /// <summary>
        /// 下跌时最低文字颜色
        /// </summary>
        [XmlIgnore()]
        public Pen LowTextPen = new Pen(Color.FromArgb(0, 240, 240));
        /// <summary>
        /// 下跌时最低文字颜色
        /// </summary>
        [XmlIgnore()]
        public Brush LowTextBrush = new SolidBrush(Color.FromArgb(0, 240, 240));
        /// <summary>
        /// 下跌时最低文字颜色
        /// </summary>
        [XmlElement("lowTextColor")]
        private Color lowTextColor = Color.FromArgb(0, 240, 240);
        /// <summary>
        /// 下跌时最低文字颜色
        /// </summary>
        [XmlIgnore()]
        public Color LowTextColor
        {
            get { return lowTextColor; }
            set
            {
                lowTextColor = value;
                // Mirrors the high-text setter for the low-price text: LowTextPen and LowTextBrush
                // are rebuilt from the new colour.
                LowTextPen = new Pen(value);
                LowTextBrush = new SolidBrush(value);
            }
        }
        /// <summary>
        /// 下跌时最低文字颜色
        /// </summary>
        [XmlElement("LowTextColor")]
        public string XmlLowTextColor
        {
            get { return KnXmlHelper.SerializeColor(lowTextColor); }
            set
            {
                lowTextColor = KnXmlHelper.DeserializeColor(value);
                LowTextPen = new Pen(lowTextColor);
                LowTextBrush = new SolidBrush(lowTextColor);
            }
        }

        /// <summary>
        /// 最大最小值的字体
        /// </summary>
        [XmlIgnore()]
        public Font MaxminFont = KnFontHelper.GetFont(new string[] { "Arial", "12"});

        /// <summary>
        /// MaxminFont is serialized through this property; MaxminPen and MaxminBrush below have no
        /// colour property, so they keep their white defaults unless code assigns the fields
        /// directly.
        /// </summary>
        [XmlElement("MaxminFont")]
        public KnXmlHelper.XmlFont XmlMaxminFont
        {
            get { return KnXmlHelper.SerializeFont(MaxminFont); }
            set { MaxminFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// 最大最小值的笔刷
        /// </summary>
        [XmlIgnore()]
        public Pen MaxminPen = new Pen(Color.White);

        /// <summary>
        /// 最大最小值的画刷
        /// </summary>
        [XmlIgnore()]
        public SolidBrush MaxminBrush = new SolidBrush(Color.White);

        /// <summary>
        /// 时间的字体
        /// </summary>
        [XmlIgnore()]
        public Font timeFont = KnFontHelper.GetFont(new string[] { "Arial", "12" });
        /// <summary>
        /// 时间的字体
        /// </summary>
        [XmlIgnore()]
        public Font TimeFont
        {
            // TimeFont and the public timeFont field are the same storage, so code may use either;
            // XML goes through XmlTimeFont.
            get { return timeFont; }
            set { timeFont = value; }
        }
        /// <summary>
        /// 时间的字体
        /// </summary>
        [XmlElement("TimeFont")]
        public KnXmlHelper.XmlFont XmlTimeFont
        {
            get { return KnXmlHelper.SerializeFont(timeFont); }
            set { timeFont = KnXmlHelper.DeserializeFont(value); }
        }
         

        /// <summary>
        /// 时间的画刷
        /// </summary>
        [XmlIgnore()]
        public SolidBrush TimeBrush = new SolidBrush(Color.Red);

        /// <summary>
        /// 字体的颜色
        /// </summary>
        private Color timeColor = Color.Red;
        /// <summary>
        /// 字体的颜色
        /// </summary>
        [XmlIgnore()]
        public Color TimeColor
        {
            get { return timeColor; }
            set
            {
                timeColor = value;
                // Only a brush is cached for the time text; there is no time pen.
                TimeBrush = new SolidBrush(timeColor);
            }
        }
        /// <summary>
        /// 字体的颜色
        /// </summary>
        [XmlElement("TimeColor")]
        public string XmlTimeColor
        {
            get { return KnXmlHelper.SerializeColor(timeColor); }
            set
            {
                timeColor = KnXmlHelper.DeserializeColor(value);
                // Loading from XML rebuilds TimeBrush the same way the TimeColor setter does.
                TimeBrush = new SolidBrush(timeColor);
            }
        }

        /// <summary>
        /// 现价线颜色
        /// </summary>
        [XmlIgnore()]
        public Pen NowPricePen = new Pen(Color.Yellow);
        /// <summary>
        /// 现价线的颜色
        /// </summary>
        private Color nowPriceColor = Color.Yellow;
        /// <summary>
        /// 现价线的颜色
        /// </summary>
        [XmlIgnore()]
        public Color NowPriceColor
        {
            get { return nowPriceColor; }
            set
            {
                nowPriceColor = value;
                // Only a pen is cached for the current-price line; it is created with the default
                // Pen width of one and is not tied to NowPriceWidth.
                NowPricePen = new Pen(nowPriceColor);
            }
        }
        /// <summary>
        /// 现价线的颜色
        /// </summary>
        [XmlElement("NowPriceColor")]
        public string XmlNowPriceColor
        {
            get { return KnXmlHelper.SerializeColor(nowPriceColor); }
            set
            {
                nowPriceColor = KnXmlHelper.DeserializeColor(value);
                // NowPricePen is rebuilt on load, so the current-price line uses the saved colour.
                NowPricePen = new Pen(nowPriceColor);
            }
        }
        /// <summary>
        /// 现价线宽度
        /// </summary>
        private int nowPriceWidth = 20;
        /// <summary>
        /// 现价线宽度
        /// </summary>
        public int NowPriceWidth
        {
            get
            {
                return nowPriceWidth;
            }
            set
            {
                // Any int is accepted, including zero or negatives; the value (default 20) is
                // stored as given.
                nowPriceWidth = value;
            }
        }


        /// <summary>
        /// 箭头Rectangle
        /// </summary>
        private Rectangle arrowRect = new Rectangle(0, 0, 5, 5);

        /// <summary>
        /// 箭头Rectangle
        /// </summary>
        public Rectangle ArrowRect
        {
            // Rectangle is a struct, so the getter returns a copy; changing X or Y on that copy
            // does not move arrowRect, and the whole value must be assigned back.
            get { return arrowRect; }
            set { arrowRect = value; }
        }
        /// <summary>
        /// 压力支撑符号   十字 10  圆圈 12  三角 13
        /// </summary>
        private int symbol = 10;

        /// <summary>
        /// Any int is stored without checking it against the codes in the field's comment; the
        /// default is 10.
        /// </summary>
        public int Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        /// <summary>
        /// 拉出标识框
        /// </summary>
        private string rightSymbol = "→";
        /// <summary>
        /// Being get-only, this property is left out by XmlSerializer; the private field is only
        /// written inside the class, as Copy does.
        /// </summary>
        public string RightSymbol
        {
            get { return rightSymbol; }
        }
        /// <summary>
        /// 缩进标识框
        /// </summary>
        private string leftSymbol = "←";
        public string LeftSymbol
        {
            get { return leftSymbol; }
        }
        #endregion

        /// <summary>
        /// 深拷贝自身
        /// </summary>
        public KnKlineStyle Copy()
        {
            // Starts from the field defaults; each colour below is assigned through its property,
            // so the copy creates its own pens and brushes rather than sharing this style's.
            KnKlineStyle style = new KnKlineStyle();
            // ArrowRect and the other value-type settings (Color, int, bool) are copied by value.
            style.ArrowRect = this.ArrowRect;
            // Setting AxisXColor also gives the copy a new AxisXbrush of that colour.
            style.AxisXColor = this.AxisXColor;
            // Font is a class and this assigns the field directly, so both styles refer to the
            // same Font instance for the axis labels.
            style.AxisXfont = this.AxisXfont;
            style.HighTextColor = this.HighTextColor;
            // LineColor, LineLowColor and LineUpColor are set through their properties, so each
            // one rebuilds its pen and brush on the copy.
            style.LineColor = this.LineColor;
            style.LineLowColor = this.LineLowColor;
            style.LineUpColor = this.LineUpColor;
            style.LowTextColor = this.LowTextColor;
            // MaxminFont and TimeFont are copied through their XmlFont forms, so the copy gets the
            // Font built by KnXmlHelper.DeserializeFont instead of this style's reference.
            style.XmlMaxminFont = this.XmlMaxminFont;
            // NowPriceColor gives the copy a fresh NowPricePen; NowPriceWidth on the next line is
            // a plain int copy.
            style.NowPriceColor = this.NowPriceColor;
            style.NowPriceWidth = this.NowPriceWidth;
            // The three rectangle colours likewise recreate RectanglePen/Brush,
            // RectangleLowPen/Brush and RectangleUpPen/Brush for the copy.
            style.RectangleColor = this.RectangleColor;
            style.RectangleLowColor = this.RectangleLowColor;
            style.RectangleUpColor = this.RectangleUpColor;
            style.Symbol = this.Symbol;
            // Only the fields that are listed here are carried over.
            style.XmlTimeFont = this.XmlTimeFont;
            // The two fill flags have no drawing objects attached, so they are plain value copies.
            style.RectangleUpSolid = this.RectangleUpSolid;
            style.RectangleLowSolid = this.RectangleLowSolid;
            // TimeColor goes through its setter, which builds a new TimeBrush for the copy.
            style.TimeColor = this.TimeColor;
            // The symbol properties have no setters, so the private fields are written directly,
            // which is allowed because Copy is inside the class.
            style.rightSymbol = this.rightSymbol;
            style.leftSymbol = this.leftSymbol;

            return style;
        }

    }
}
