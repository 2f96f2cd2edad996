/*
 * Describes drawing styles for a row-based panel and a condition sheet, and keeps them loadable
 * from and savable to XML through XmlSerializer. Each colour sits in a private field. It is
 * reached through an XmlIgnore Color property and through a string property that KnXmlHelper
 * converts to and from the colour under a fixed XmlElement name. Colours that are drawn with also
 * have a SolidBrush, and sometimes a Pen, that a setter rebuilds from the stored colour. The rise,
 * fall and equal colours are kept private together with their brushes and pens, which callers get
 * from GetULBrush and GetULPen by passing a CompareResult.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// Holds one row's texts, a flag and three margins as public fields. They start as empty
    /// strings, false or zero, and the class has no logic of its own.
    /// </summary>
    public class KnRows
    {
       public string key = string.Empty;

       public string centerValue = string.Empty;
       public  string value = string.Empty;
       public bool enableULColor = false;
       public int leftMargin = 0;
       public int centerMargin = 0;
       public int rightMargin = 0;
    }


    /// <summary>
    /// Public fields such as rowHeight, rowsXkeyStart and rowsYstart are written by XmlSerializer
    /// as they are. Brushes and Font objects are marked XmlIgnore and reach XML only through their
    /// string or XmlFont companions.
    /// </summary>
    [Serializable]
    public class KnCapitalStyle
    {
        /// <summary>
        /// Both nested styles are public fields, so XmlSerializer writes them as child elements
        /// named after the fields.
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        private Color borderColor = Color.FromArgb(153, 153, 153);
        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        /// <summary>
        /// The element name comes from this attribute and not from the property name, so changing
        /// the attribute changes which XML element is read and written.
        /// </summary>
        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(borderColor);
            }
            set
            {
                borderColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        public int rowHeight = 24;
        /// <summary>
        /// Starts with the same colour as oddRowsColor. Both the OddRowsColor setter and the XML
        /// setter replace it with a brush built from the new colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush oddRowsBrush = new SolidBrush(Color.FromArgb(18,18,18));

        private Color oddRowsColor =Color.FromArgb(18,18,18);
        [XmlIgnore]
        public Color OddRowsColor
        {
            get { return oddRowsColor; }
            set
            {
                oddRowsColor = value;
                oddRowsBrush = new SolidBrush(value);
            }
        }
        [XmlElement("OddRowsColor")]
        public string XmOddRowsColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(oddRowsColor);
            }
            set
            {
                // The colour is stored first and the brush is then built from the stored value, so
                // the brush shows exactly what DeserializeColor returned.
                oddRowsColor = KnXmlHelper.DeserializeColor(value);
                oddRowsBrush = new SolidBrush(oddRowsColor);
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush evenRowsBrush = new SolidBrush(Color.FromArgb(32, 32, 32));

        private Color evenRowsColor = Color.FromArgb(32,32,32);
        [XmlIgnore]
        public Color EvenRowsColor
        {
            get { return evenRowsColor; }
            set { evenRowsColor = value; }
        }
        [XmlElement("EvenRowsColor")]
        public string XmlEvenRowsColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(evenRowsColor);
            }
            set
            {
                evenRowsColor = KnXmlHelper.DeserializeColor(value);
                evenRowsBrush = new SolidBrush(evenRowsColor);
            }
        }
        
        public int rowsXkeyStart = 10;
        public int rowsYstart = 10;

        /// <summary>
        /// The same Font is reachable both as this public field and through RowsTextFont. Both are
        /// XmlIgnore, so the font reaches XML only through XmlRowsTextFont.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Font rowsTextFont = KnFontHelper.GetFont("微软雅黑", "12");

        [XmlIgnore]
        public Font RowsTextFont
        {
            get { return rowsTextFont; }
            set { rowsTextFont = value; }
        }


        /// <summary>
        /// Each read builds a fresh XmlFont from the current font, and each write replaces
        /// rowsTextFont with the font rebuilt from the XmlFont.
        /// </summary>
        [XmlElement ("RowsTextFont")]
        public KnXmlHelper.XmlFont XmlRowsTextFont
        {
            get { return KnXmlHelper.SerializeFont(rowsTextFont); }
            set { rowsTextFont= KnXmlHelper.DeserializeFont(value);}
        }

        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush keyFontBrush = new SolidBrush(Color.FromArgb(116,116, 116));

        private Color keyFontColor = Color.FromArgb(116,116,116);
        [XmlIgnore]
        public Color KeyFontColor
        {
            get { return keyFontColor; }
            set { keyFontColor = value; }
        }
        [XmlElement("KeyFontColor")]
        public string XmlKeyFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(keyFontColor);
            }
            set
            {
                // Loading from XML sets the colour and then rebuilds keyFontBrush from it.
                keyFontColor = KnXmlHelper.DeserializeColor(value);
                keyFontBrush = new SolidBrush(keyFontColor);

            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush valueFontBrush = new SolidBrush(Color.FromArgb(168,168,168));

        private Color valueFontColor = Color.FromArgb(168,168,168);
        [XmlIgnore]
        public Color ValueFontColor
        {
            get { return valueFontColor; }
            set
            {
                valueFontColor = value;
                
            }
        }
        [XmlElement("ValueFontColor")]
        public string XmlValueFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(valueFontColor);
            }
            set
            {
                // Loading from XML sets the colour and then rebuilds valueFontBrush from it.
                valueFontColor = KnXmlHelper.DeserializeColor(value);
                valueFontBrush = new SolidBrush(valueFontColor);
            }
        }
        /// <summary>
        /// The rise, fall and equal colours and their brushes and pens are private. Drawing code
        /// reaches the brushes and pens only through GetULBrush and GetULPen.
        /// </summary>
        private Color upperColor = Color.FromArgb(255,60,57);

        private Color lowerColor = Color.FromArgb(0, 231, 0);

        private Color equalityColor = Color.White;

        private Brush upperBrush = new SolidBrush(Color.Red);
        private Brush lowerBrush = new SolidBrush(Color.FromArgb(0, 220, 0));
        private Brush equalityBrush = new SolidBrush(Color.White);

        private Pen upperPen = new Pen(Color.Red);
        private Pen lowerPen = new Pen(Color.FromArgb(0, 220, 0));
        private Pen equalityPen = new Pen(Color.White);

        /// <summary>
        /// 涨跌平颜色   该属性同时设置 相对应的 刷子
        /// </summary>
        [XmlIgnore]
        public Color UpperColor
        {
            get { return upperColor; }
            set
            {
                // Assigning the colour already held returns at once, so no new brush or pen is
                // created.
                if (upperColor == value)
                {
                    return;
                }
                else
                {
                    upperBrush = new SolidBrush(value);

                    upperPen = new Pen(value);
                    upperColor = value;
                }
            }
        }
        [XmlElement("UpperColor")]
        public string XmlUpperColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(upperColor);
            }
            set
            {
                // Unlike UpperColor, this setter has no equality check. Every XML load stores the
                // colour and rebuilds both the brush and the pen.
                upperColor = KnXmlHelper.DeserializeColor(value);
                upperBrush = new SolidBrush(upperColor);

                upperPen = new Pen(upperColor);
            }
        }
        /// <summary>
        /// 涨跌平颜色   该属性同时设置 相对应的 刷子
        /// </summary>
        [XmlIgnore]
        public Color LowerColor
        {
            get { return lowerColor; }
            set
            {
                if (lowerColor == value)
                {
                    return;
                }
                else
                {
                    lowerBrush = new SolidBrush(value);

                    lowerPen = new Pen(value);
                    lowerColor = value;
                }
            }
        }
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
        /// 涨跌平颜色   该属性同时设置 相对应的 刷子
        /// </summary>
        [XmlIgnore]
        public Color EqualityColor
        {
            get { return equalityColor; }
            set
            {
                if (equalityColor == value)
                {
                    return;
                }
                else
                {
                    equalityBrush = new SolidBrush(value);

                    equalityPen = new Pen(value);
                    equalityColor = value;
                }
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
        /// Maps GT to the upper brush and LT to the lower brush. EQUALITY, and any other
        /// CompareResult value, gets the equality brush, so the method never returns null.
        /// </summary>
        public Brush GetULBrush(CompareResult type)
        {
            if (type == CompareResult.GT)
            {
                return upperBrush;
            }
            else if (type == CompareResult.LT)
            {
                return lowerBrush;
            }
            else if (type == CompareResult.EQUALITY)
            {
                return equalityBrush;
            }
            else return equalityBrush;
        }

        /// <summary>
        /// Uses the same mapping as GetULBrush but returns pens. For example, CompareResult.LT
        /// gives lowerPen, and any value that is neither GT nor LT gives equalityPen.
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
            else return equalityPen;
        }
    }

    /// <summary>
    /// Holds the style for a condition sheet: a nested grid style and a panel background colour
    /// that is saved as a string element.
    /// </summary>
    [Serializable]
    public class KnConditionSheetStyle
    {
        /// <summary>
        /// A public field, so XmlSerializer writes it as a nested element named conditionGridStyle.
        /// </summary>
        public KnGridStyle conditionGridStyle = new KnGridStyle();
        private Color panelBackColor = Color.FromArgb(246,246,246);
        [XmlIgnore]
        public Color PanelBackColor
        {
            get { return panelBackColor; }
            set
            {
                panelBackColor = value;
                
            }
        }
        /// <summary>
        /// PanelBackColor has no brush, so this setter only stores the colour that KnXmlHelper
        /// decodes.
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(panelBackColor);
            }
            set
            {
                panelBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }
    }
}
