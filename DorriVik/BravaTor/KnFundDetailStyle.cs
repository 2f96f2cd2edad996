/*
 * Holds the look of the fund detail panel: its height, margins, background, border and divider
 * colours, fonts, drag handle colour, and the colours for figures that rose, fell or stayed equal.
 * Colours and fonts follow the same pattern as the other style classes: an XmlIgnore typed
 * property plus a KnXmlHelper string or XmlFont twin. The three trend colours also keep a cached
 * SolidBrush and Pen, which their setters rebuild. GetULBrush and GetULPen pick among those by
 * comparison result, so callers reuse one brush and pen per colour instead of creating their own.
 */
using System;

using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 资金详情风格
    /// </summary>
    [Serializable]
    public class KnFundDetailStyle
    {
        /// <summary>
        /// 资金面板的高度
        /// </summary>
        private int height = 30;
        /// <summary>
        /// The panel height defaults to 30 and is stored unchecked.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// 资金详情面板背景色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(200, 220, 240);


        [XmlIgnore()]
        public Color PnlBackColor
        {
            get
            {
                return pnlBackColor;
            }
            set
            {
                pnlBackColor = value;
            }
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



        /// <summary>
        /// 资金详情中 数据上涨的颜色
        /// </summary>
        private Color upperColor = Color.FromArgb(255, 60, 57);


        /// <summary>
        /// The setter returns early when the new value Equals the current one, which keeps the
        /// cached brush and pen. Color.Equals also compares the colour's name and known-colour
        /// state, so setting Color.Red over an existing Color.FromArgb(255,0,0) still counts as a
        /// change and rebuilds both objects.
        /// </summary>
        [XmlIgnore()]
        public Color UpperColor
        {
            get
            {
                return upperColor;
            }
            set
            {
                if (upperColor.Equals(value))
                {
                    return;
                }

                // The field must be assigned before the brush and pen are rebuilt, because both
                // constructors read upperColor; reversing the order would cache the old colour.
                upperColor = value;
                upperBrush = new SolidBrush(upperColor);
                upperPen = new Pen(upperColor);
            }
        }

        /// <summary>
        /// Unlike UpperColor, this setter has no equality check and always rebuilds the brush and
        /// pen. XmlSerializer calls it after construction, so a loaded colour replaces the brush
        /// and pen made by the field initializers.
        /// </summary>
        [XmlElement("UpperColor")]
        public string XmlUpperColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(upperColor);
            }
            set
            {
                upperColor = KnXmlHelper.DeserializeColor(value);
                upperBrush = new SolidBrush(upperColor);
                upperPen = new Pen(upperColor);
            }
        }

        /// <summary>
        /// 资金详情中 数据下跌的颜色
        /// </summary>
        private Color lowerColor = Color.FromArgb(0, 231, 0);


        /// <summary>
        /// Same early-return rule as UpperColor: a value that Equals the current one leaves
        /// lowerBrush and lowerPen untouched.
        /// </summary>
        [XmlIgnore()]
        public Color LowerColor
        {
            get
            {
                return lowerColor;
            }
            set
            {
                if (lowerColor.Equals(value))
                {
                    return;
                }

                lowerColor = value;
                lowerBrush = new SolidBrush(lowerColor);
                lowerPen = new Pen(lowerColor);
            }
        }


        /// <summary>
        /// Loading from XML always rebuilds lowerBrush and lowerPen from the parsed colour, even if
        /// it matches the current one.
        /// </summary>
        [XmlElement("LowerColor")]
        public string XmlLowerColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(lowerColor);
            }
            set
            {
                lowerColor = KnXmlHelper.DeserializeColor(value);
                lowerBrush = new SolidBrush(lowerColor);
                lowerPen = new Pen(lowerColor);
            }
        }


        /// <summary>
        /// 资金详情中 数据相等的颜色
        /// </summary>
        private Color equalityColor = Color.White;


        /// <summary>
        /// The same caching rule as UpperColor applies, here to equalityBrush and equalityPen,
        /// which GetULBrush and GetULPen also return for unmatched comparison values.
        /// </summary>
        [XmlIgnore()]
        public Color EqualityColor
        {
            get
            {
                return equalityColor;
            }
            set
            {
                if (equalityColor.Equals(value))
                {
                    return;
                }

                equalityColor = value;
                equalityBrush = new SolidBrush(equalityColor);
                equalityPen = new Pen(equalityColor);
            }
        }

        [XmlElement("EqualityColor")]
        public string XmlEqualityColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(equalityColor);
            }
            set
            {
                equalityColor = KnXmlHelper.DeserializeColor(value);
                equalityBrush = new SolidBrush(equalityColor);
                equalityPen = new Pen(equalityColor);
            }
        }

        /// <summary>
        /// Cached drawing objects handed out by GetULBrush and GetULPen. They start from the
        /// literal colours given here and change only when a trend-colour setter or its XML twin
        /// runs.
        /// </summary>
        private Brush upperBrush = new SolidBrush(Color.Red);
        private Brush lowerBrush = new SolidBrush(Color.FromArgb(0, 220, 0));
        private Brush equalityBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Callers receive these shared instances rather than copies, so a caller that disposes of
        /// one or alters it affects every later draw that uses it.
        /// </summary>
        private Pen upperPen = new Pen(Color.Red);
        private Pen lowerPen = new Pen(Color.FromArgb(0, 220, 0));
        private Pen equalityPen = new Pen(Color.White);

        /// <summary>
        /// Maps a comparison result to a brush: GT gives upperBrush, LT gives lowerBrush, and
        /// EQUALITY or any other CompareResult value gives equalityBrush. For example, after
        /// UpperColor is set to blue, GetULBrush(CompareResult.GT) returns a blue SolidBrush.
        /// </summary>
        public Brush GetULBrush(CompareResult type)
        {
            if (type==CompareResult.GT)
            {
                return upperBrush;
            }
            else if (type==CompareResult.LT)
            {
                return lowerBrush;
            }
            else if (type==CompareResult.EQUALITY)
            {
                return equalityBrush;
            }
            return equalityBrush;
        }
        /// <summary>
        /// Uses the same mapping as GetULBrush but returns the cached Pen, and unmatched values
        /// also fall back to equalityPen.
        /// </summary>
        public Pen GetULPen(CompareResult type)
        {
            if (type == CompareResult.GT)
            {
                return upperPen;
            }
            else if (type == CompareResult.LT)
            {
                return lowerPen;
            }
            else if (type == CompareResult.EQUALITY)
            {
                return equalityPen;
            }
            return equalityPen ;
        }
        /// <summary>
        /// 上部距离
        /// </summary>
        private int topMargin = 6;
        /// <summary>
        /// TopMargin defaults to 6 and LeftMargin to 4. Both are stored without range checks.
        /// </summary>
        public int TopMargin
        {
            get
            {
                return topMargin;
            }
            set
            {
                topMargin = value;
            }
        }
        /// <summary>
        /// text距离左边距离
        /// </summary>
        private int leftMargin = 4;

        public int LeftMargin
        {
            get
            {
                return leftMargin;
            }
            set
            {
                leftMargin = value;
            }
        }

        /// <summary>
        /// 拖动手柄前景色
        /// </summary>
        private Color dragHandleForeColor = Color.FromArgb(80, 127, 175);

        [XmlIgnore()]
        public Color DragHandleForeColor
        {
            get
            {
                return dragHandleForeColor;
            }
            set
            {
                dragHandleForeColor = value;
            }
        }

        [XmlElement("DragHandleForeColor")]
        public string XmlDragHandleForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(dragHandleForeColor);
            }
            set
            {
                dragHandleForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// 总资金的宽度
        /// </summary>
        private int fundsItemWidth = 140;

        /// <summary>
        /// Defaults to 140 and is saved as a plain int element.
        /// </summary>
        public int FundsItemWidth
        {
            get
            {
                return fundsItemWidth;
            }
            set
            {
                fundsItemWidth = value;
            }
        }

        /// <summary>
        /// 浮动盈亏的文字颜色
        /// </summary>
        private Color pnlForeColor = Color.Black;

        [XmlIgnore()]
        public Color PnlForeColor
        {
            get
            {
                return pnlForeColor;
            }
            set
            {
                pnlForeColor = value;
            }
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

        /// <summary>
        /// 默认的资金详情中的数据颜色(红色 或者绿色 是相对昨收)
        /// </summary>
        private Color defaultDataColor = Color.FromArgb(0, 0, 0);
        /// <summary>
        /// Independent of the cached trend brushes: changing this colour does not touch upperBrush,
        /// lowerBrush or equalityBrush.
        /// </summary>
        [XmlIgnore()]
        public Color DefaultDataColor
        {
            get
            {
                return defaultDataColor;
            }
            set
            {
                defaultDataColor = value;
            }
        }

        [XmlElement("DefaultDataColor")]
        public string XmlDefaultDataColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(defaultDataColor);
            }
            set
            {
                defaultDataColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// 资金数据的文字(和类型的文字)的字体
        /// </summary>
        private Font fundsDataFont = KnFontHelper.GetFont("Arial", 13);


        /// <summary>
        /// Defaults to Arial at 13 from KnFontHelper. It is persisted through XmlFundsDataFont
        /// under the element FundsDataFont.
        /// </summary>
        [XmlIgnore()]
        public Font FundsDataFont
        {
            get
            {
                return fundsDataFont;
            }
            set
            {
                fundsDataFont = value;
            }
        }


        [XmlElement("FundsDataFont")]
        public KnXmlHelper.XmlFont XmlFundsDataFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(fundsDataFont);
            }
            set
            {
                fundsDataFont = KnXmlHelper.DeserializeFont(value);
            }
        }


        /// <summary>
        /// 资金数据的类型的文字的字体
        /// </summary>
        private Font typeNameFont = KnFontHelper.GetFont("宋体", 12, false);


        /// <summary>
        /// The default is built by KnFontHelper.GetFont with a third argument of false, and it is
        /// persisted through XmlTypeNameFont.
        /// </summary>
        [XmlIgnore()]
        public Font TypeNameFont
        {
            get
            {
                return typeNameFont;
            }
            set
            {
                typeNameFont = value;
            }
        }

        [XmlElement("TypeNameFont")]
        public KnXmlHelper.XmlFont XmlTypeNameFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(typeNameFont);
            }
            set
            {
                typeNameFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// 缩放图片的区域
        /// </summary>
        private Rectangle zoomImageRectangle = new Rectangle(5, 3, 12, 12);
        /// <summary>
        /// Rectangle is a struct. The default (5,3,12,12) spans x 5 to 17 and y 3 to 15, and
        /// changing it means assigning a whole new Rectangle.
        /// </summary>
        public Rectangle ZoomImageRectangle
        {
            get
            {
                return zoomImageRectangle;
            }
            set
            {
                zoomImageRectangle = value;
            }
        }
        /// <summary>
        /// 是否显示界面边框
        /// </summary>
        private bool isDrawBorder = true;
        /// <summary>
        /// The border is drawn by default. BorderBackColor is saved whether this switch is on or
        /// off.
        /// </summary>
        public bool IsDrawBorder
        {
            get
            {
                return isDrawBorder;
            }
            set
            {
                isDrawBorder = value;
            }
        }
        /// <summary>
        /// 资金详情中 Border背景色
        /// </summary>
        private Color borderBackColor = Color.FromArgb(163, 189, 220);


        [XmlIgnore()]
        public Color BorderBackColor
        {
            get
            {
                return borderBackColor;
            }
            set
            {
                borderBackColor = value;
            }
        }

        [XmlElement("BorderBackColor")]
        public string XmlBorderBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(borderBackColor);
            }
            set
            {
                borderBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }


        /// <summary>
        /// 资金详情中 divisionLeftColor
        /// </summary>
        private Color divisionLeftColor = Color.FromArgb(0, 0, 0);


        /// <summary>
        /// The left and right divider colours default to black and (72,114,157). Each is saved
        /// under its own element, so one can change without the other.
        /// </summary>
        [XmlIgnore()]
        public Color DivisionLeftColor
        {
            get
            {
                return divisionLeftColor;
            }
            set
            {
                divisionLeftColor = value;
            }
        }

        [XmlElement("DivisionLeftColor")]
        public string XmlDivisionLeftColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(divisionLeftColor);
            }
            set
            {
                divisionLeftColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// 资金详情中 divisionRightColor
        /// </summary>
        private Color divisionRightColor = Color.FromArgb(72, 114, 157);


        [XmlIgnore()]
        public Color DivisionRightColor
        {
            get
            {
                return divisionRightColor;
            }
            set
            {
                divisionRightColor = value;
            }
        }

        [XmlElement("DivisionRightColor")]
        public string XmlDivisionRightColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(divisionRightColor);
            }
            set
            {
                divisionRightColor = KnXmlHelper.DeserializeColor(value);
            }
        }


    }
}
