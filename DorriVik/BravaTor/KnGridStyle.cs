/*
 * Holds the look and behaviour settings for a grid: colors, fonts, row, header and footer sizes,
 * and feature switches, plus nested styles for the filter form, the two scroll bars and a tool
 * strip. Each Color and Font sits in a private field behind a property marked XmlIgnore. A
 * companion Xml-prefixed property converts it through KnXmlHelper, so XmlSerializer reads and
 * writes it under the original property's element name. Ints, bools, the float, the enum and the
 * string go through their own properties with no proxy. GetULColor maps a CompareResult to one of
 * the data text colors, and Copy builds a new instance setting by setting, sharing some nested
 * style objects and duplicating others.
 */
using System;
using System.Drawing;

namespace DorriVik.BravaTor
{
    [Serializable]
    public class KnGridStyle
    {
        /// <summary>
        /// This field and toolStripStyle are public fields, so XmlSerializer writes them as nested
        /// elements. Copy hands both over by reference, so a copied style and its source share the
        /// same two objects.
        /// </summary>
        public KnUserFitersStyle fiterFormStyle = new KnUserFitersStyle();
        /// <summary>
        /// The two scroll bar styles are the only nested objects that Copy duplicates through their
        /// own Copy method. Changing a copy's scroll bar settings therefore leaves the source
        /// untouched.
        /// </summary>
        public KnScrollBarStyle GridHScrollBarStyle = new KnScrollBarStyle();
        public KnScrollBarStyle GridVScrollBarStyle = new KnScrollBarStyle();
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();

        /// <summary>
        /// The field initializer gives each new instance a black background. It stays in place when
        /// XML being read has no GridBackColor element.
        /// </summary>
        private Color gridBackColor = Color.Black;
        /// <summary>
        /// XmlSerializer skips this Color property. The value is persisted only through
        /// XmlGridBackColor below, so each Color property needs its Xml proxy beside it, or the
        /// color is silently left out of saved files.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Color GridBackColor
        {
            get { return this.gridBackColor; }
            set { this.gridBackColor = value; }
        }
        /// <summary>
        /// The element name equals the Color property's name, so the XML reads as if the color were
        /// written directly. If the name changes, XmlSerializer ignores the old element in existing
        /// files and the default color remains.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GridBackColor")]
        public string XmlGridBackColor
        {
            get
            {
                // The getter runs at save time and returns KnXmlHelper's text form of the current
                // field value.
                return KnXmlHelper.SerializeColor(this.gridBackColor);
            }
            set
            {
                // At load time the stored text is converted back and replaces the default from the
                // field initializer.
                this.gridBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        /// <summary>
        /// The default fore color is yellow. It follows the same field, XmlIgnore property and
        /// string proxy pattern as the back color.
        /// </summary>
        private Color gridForeColor = Color.Yellow;
        [System.Xml.Serialization.XmlIgnore]
        public Color GridForeColor
        {
            get { return this.gridForeColor; }
            set { this.gridForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("GridForeColor")]
        public string XmlGridForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.gridForeColor);
            }
            set
            {
                this.gridForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        /// <summary>
        /// Row height and header height are plain ints, so XmlSerializer writes them as they are.
        /// No range is enforced, and zero or negative values are accepted.
        /// </summary>
        private int gridRowHeight = 28;
        public int GridRowHeight
        {
            get { return this.gridRowHeight; }
            set { this.gridRowHeight = value; }
        }
        
        private int headerHeight = 30;         
        public int HeaderHeight
        {
            get { return this.headerHeight; }
            set { this.headerHeight = value; }
        }
        
        private Color headerBackColor = Color.Black;
        [System.Xml.Serialization.XmlIgnore]
        public Color HeaderBackColor
        {
            get { return this.headerBackColor; }
            set { this.headerBackColor = value; }
        }
        /// <summary>
        /// Same proxy pattern. The element name HeaderBackColor is what ties saved files to
        /// headerBackColor.
        /// </summary>
        [System.Xml.Serialization.XmlElement("HeaderBackColor")]
        public string XmlHeaderBackColor        {
            get
            {
                return KnXmlHelper.SerializeColor(this.headerBackColor);
            }
            set
            {
                this.headerBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        /// <summary>
        /// The header text color defaults to an RGB value rather than a named color. It is saved
        /// through XmlHeaderForeColor like the others.
        /// </summary>
        private Color headerForeColor = Color.FromArgb(0, 220, 220);
        [System.Xml.Serialization.XmlIgnore]
        public Color HeaderForeColor
        {
            get { return this.headerForeColor; }
            set { this.headerForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("HeaderForeColor")]
        public string XmlHeaderForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.headerForeColor);
            }
            set
            {
                this.headerForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        private Color selectHeaderForeColor = Color.Red;
        [System.Xml.Serialization.XmlIgnore]
        public Color SelectHeaderForeColor
        {
            get { return this.selectHeaderForeColor; }
            set { this.selectHeaderForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("SelectHeaderForeColor")]
        public string XmlSelectHeaderForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.selectHeaderForeColor);
            }
            set
            {
                this.selectHeaderForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// This is a plain int margin with no proxy. The setter accepts any value.
        /// </summary>
        private int headerMargin = 8;
        public int HeaderMargin
        {
            get { return this.headerMargin; }
            set { this.headerMargin = value; }
        }
        
        /// <summary>
        /// The header line switch defaults to on. HeaderLineColor and HeaderLineWidth are kept and
        /// saved even when it is off.
        /// </summary>
        private bool isHeaderDrawLine = true;
        public bool IsHeaderDrawLine
        {
            get { return this.isHeaderDrawLine; }
            set { this.isHeaderDrawLine = value; }
        }
        
        private Color headerLineColor = Color.Red;
        [System.Xml.Serialization.XmlIgnore]
        public Color HeaderLineColor
        {
            get { return this.headerLineColor; }
            set { this.headerLineColor = value; }
        }
        [System.Xml.Serialization.XmlElement("HeaderLineColor")]
        public string XmlHeaderLineColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.headerLineColor);
            }
            set
            {
                this.headerLineColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// The width is a float defaulting to 0.5, and XmlSerializer writes it as a decimal number.
        /// </summary>
        private float headerLineWidth = 0.5f;
        public float HeaderLineWidth
        {
            get { return this.headerLineWidth; }
            set { this.headerLineWidth = value; }
        }
        
        /// <summary>
        /// Each instance builds its own Font through KnFontHelper.GetFont, with a family name and a
        /// size given as a string. RowUseFont and UpDownArrowFont use the same call and size, and
        /// FooterUserFont uses "13".
        /// </summary>
        private Font headerUseFont = KnFontHelper.GetFont("宋体", "16");
        /// <summary>
        /// XmlSerializer skips the Font property. XmlHeaderUseFont carries it instead as a
        /// KnXmlHelper.XmlFont object rather than a string.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Font HeaderUseFont
        {
            get { return this.headerUseFont; }
            set { this.headerUseFont = value; }
        }
        /// <summary>
        /// Unlike the color proxies, this element is a nested XmlFont object. The getter calls
        /// SerializeFont on every read, and the setter rebuilds the Font with DeserializeFont.
        /// </summary>
        [System.Xml.Serialization.XmlElement("HeaderUseFont")] 
        public KnXmlHelper.XmlFont XmlHeaderUseFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.headerUseFont);
            }
            set
            {
                this.headerUseFont = KnXmlHelper.DeserializeFont(value);
            }
        }	
        
        /// <summary>
        /// The row font is handled exactly like the header font and saved under the RowUseFont
        /// element.
        /// </summary>
        private Font rowUseFont = KnFontHelper.GetFont("宋体", "16");
        [System.Xml.Serialization.XmlIgnore]
        public Font RowUseFont
        {
            get { return this.rowUseFont; }
            set { this.rowUseFont = value; }
        }
        [System.Xml.Serialization.XmlElement("RowUseFont")]
        public KnXmlHelper.XmlFont XmlRowUseFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.rowUseFont);
            }
            set
            {
                this.rowUseFont = KnXmlHelper.DeserializeFont(value);
            }
        }	
         
        /// <summary>
        /// The rise, fall and equality colors are the three values GetULColor can return.
        /// ChangeDataForeColor is stored and copied but is not returned by GetULColor.
        /// </summary>
        private Color riseDataForeColor = Color.FromArgb(255, 60, 60);
        [System.Xml.Serialization.XmlIgnore]
        public Color RiseDataForeColor
        {
            get { return this.riseDataForeColor; }
            set { this.riseDataForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("RiseDataForeColor")]
        public string XmlRiseDataForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.riseDataForeColor);
            }
            set
            {
                this.riseDataForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color fallDataForeColor = Color.FromArgb(0, 220, 0);
        [System.Xml.Serialization.XmlIgnore]
        public Color FallDataForeColor
        {
            get { return this.fallDataForeColor; }
            set { this.fallDataForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FallDataForeColor")]
        public string XmlFallDataForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.fallDataForeColor);
            }
            set
            {
                this.fallDataForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// This color is saved and copied like the others. Within this class nothing reads it apart
        /// from its own property pair and Copy.
        /// </summary>
        private Color changeDataForeColor = Color.FromArgb(116, 176, 41);
        [System.Xml.Serialization.XmlIgnore]
        public Color ChangeDataForeColor
        {
            get { return this.changeDataForeColor; }
            set { this.changeDataForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("ChangeDataForeColor")]
        public string XmlChangeDataForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.changeDataForeColor);
            }
            set
            {
                this.changeDataForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color equalityDataForeColor = Color.White;
        [System.Xml.Serialization.XmlIgnore]
        public Color EqualityDataForeColor
        {
            get { return this.equalityDataForeColor; }
            set { this.equalityDataForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("EqualityDataForeColor")]
        public string XmlEqualityDataForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.equalityDataForeColor);
            }
            set
            {
                this.equalityDataForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }     

        /// <summary>
        /// GT returns riseDataForeColor, LT returns fallDataForeColor, and EQUALITY or any other
        /// value returns equalityDataForeColor. With the defaults, GT gives (255, 60, 60), LT gives
        /// (0, 220, 0) and anything else gives white. The method reads the fields directly, so it
        /// reflects colors set through either the Color properties or the Xml proxies.
        /// </summary>
        public Color GetULColor(CompareResult type)
        {
            if (type == CompareResult.GT)
            {
                return this.riseDataForeColor;
            }
            else if (type == CompareResult.LT)
            {
                return this.fallDataForeColor;
            }
            else if (type == CompareResult.EQUALITY)
            {
                return this.equalityDataForeColor;
            }

            // This is the fallback for any CompareResult value not matched above, and it returns
            // the same color as EQUALITY.
            return this.equalityDataForeColor;
        }	
      
        /// <summary>
        /// Odd/even row coloring defaults to on. OddRowBackColor defaults to (17, 17, 17) and
        /// EvenRowBackColor to black.
        /// </summary>
        private bool isUseOddEvenRowColor = true;
        public bool IsUseOddEvenRowColor
        {
            get { return this.isUseOddEvenRowColor; }
            set { this.isUseOddEvenRowColor = value; }
        }
        
        private Color oddRowBackColor = Color.FromArgb(17, 17, 17);
        [System.Xml.Serialization.XmlIgnore]
        public Color OddRowBackColor
        {
            get { return this.oddRowBackColor; }
            set { this.oddRowBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("OddRowBackColor")]
        public string XmlOddRowBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.oddRowBackColor);
            }
            set
            {
                this.oddRowBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color evenRowBackColor = Color.Black;
        [System.Xml.Serialization.XmlIgnore]
        public Color EvenRowBackColor
        {
            get { return this.evenRowBackColor; }
            set { this.evenRowBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("EvenRowBackColor")]
        public string XmlEvenRowBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.evenRowBackColor);
            }
            set
            {
                this.evenRowBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// This switch defaults to off. ReseauColor is still kept and saved separately whatever the
        /// switch holds.
        /// </summary>
        private bool isUseReseau = false;
        public bool IsUseReseau
        {
            get { return this.isUseReseau; }
            set { this.isUseReseau = value; }
        }
        
        private Color reseauColor = Color.FromArgb(217, 218, 224);
        [System.Xml.Serialization.XmlIgnore]
        public Color ReseauColor
        {
            get { return this.reseauColor; }
            set { this.reseauColor = value; }
        }
        [System.Xml.Serialization.XmlElement("ReseauColor")]
        public string XmlReseauColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.reseauColor);
            }
            set
            {
                this.reseauColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// The enum property has no proxy. XmlSerializer writes the enum member's name, so renaming
        /// a DrawFocuseRowType member would stop existing saved values from loading.
        /// </summary>
        private DrawFocuseRowType drawFocuseRow = DrawFocuseRowType.DrawRectangle;
        public DrawFocuseRowType DrawFocuseRow
        {
            get { return this.drawFocuseRow; }
            set { this.drawFocuseRow = value; }
        }
        
        /// <summary>
        /// The focus row back color and rectangle color are both saved through string proxies like
        /// the other colors.
        /// </summary>
        private Color focuseRowBackColor = Color.FromArgb(0, 0, 0);
        [System.Xml.Serialization.XmlIgnore]
        public Color FocuseRowBackColor
        {
            get { return this.focuseRowBackColor; }
            set { this.focuseRowBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FocuseRowBackColor")]
        public string XmlFocuseRowBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.focuseRowBackColor);
            }
            set
            {
                this.focuseRowBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color focuseRowRectangleColor = Color.Yellow;
        [System.Xml.Serialization.XmlIgnore]
        public Color FocuseRowRectangleColor
        {
            get { return this.focuseRowRectangleColor; }
            set { this.focuseRowRectangleColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FocuseRowRectangleColor")]
        public string XmlFocuseRowRectangleColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.focuseRowRectangleColor);
            }
            set
            {
                this.focuseRowRectangleColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        
        /// <summary>
        /// This switch defaults to off. The column name, arrow column width and arrow font below
        /// are stored whatever its value.
        /// </summary>
        private bool isDrawUpDownCount = false;
        public bool IsDrawUpDownCount
        {
            get { return this.isDrawUpDownCount; }
            set { this.isDrawUpDownCount = value; }
        }
        
        /// <summary>
        /// This is a plain string with no null or empty check, so any value, including null, can be
        /// assigned.
        /// </summary>
        private string upDownCountColumnName = "upDownCount";
        public string UpDownCountColumnName
        {
            get { return this.upDownCountColumnName; }
            set { this.upDownCountColumnName = value; }           
        }
        
        /// <summary>
        /// The arrow column width is a plain int, default 20, with no range check.
        /// </summary>
        private int upDownArrowColumnWidth = 20;
        public int UpDownArrowColumnWidth
        {
            get { return this.upDownArrowColumnWidth; }
            set { this.upDownArrowColumnWidth = value; }
        }

        /// <summary>
        /// The arrow font is built per instance like the header and row fonts. It is saved through
        /// XmlUpDownArrowFont as an XmlFont object.
        /// </summary>
        private Font upDownArrowFont = KnFontHelper.GetFont("宋体", "16");
        [System.Xml.Serialization.XmlIgnore]
        public Font UpDownArrowFont
        {
            get { return this.upDownArrowFont; }
            set { this.upDownArrowFont = value; }
        }
        [System.Xml.Serialization.XmlElement("UpDownArrowFont")]
        public KnXmlHelper.XmlFont XmlUpDownArrowFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.upDownArrowFont);
            }
            set
            {
                this.upDownArrowFont = KnXmlHelper.DeserializeFont(value);
            }
        }	

        /// <summary>
        /// The footer defaults to off. Its height, margin, colors and font are still kept and
        /// saved, and Copy copies them all.
        /// </summary>
        private bool isDrawFooter = false;
        public bool IsDrawFooter
        {
            get { return this.isDrawFooter; }
            set { this.isDrawFooter = value; }
        }
        
        private int footerHeight = 30;
        public int FooterHeight
        {
            get { return this.footerHeight; }
            set { this.footerHeight = value; }
        }
        
        private int footerMargin = 3;
        public int FooterMargin
        {
            get { return this.footerMargin; }
            set { this.footerMargin = value; }
        }
        
        /// <summary>
        /// The footer has three separate colors, each with its own string proxy: back (68, 68, 68),
        /// data back (34, 34, 34) and data fore (101, 101, 101).
        /// </summary>
        private Color footerBackColor = Color.FromArgb(68, 68, 68);
        [System.Xml.Serialization.XmlIgnore]
        public Color FooterBackColor
        {
            get { return this.footerBackColor; }
            set { this.footerBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FooterBackColor")]
        public string XmlFooterBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.footerBackColor);
            }
            set
            {
                this.footerBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color footerDataBackColor = Color.FromArgb(34, 34, 34);
        [System.Xml.Serialization.XmlIgnore]
        public Color FooterDataBackColor
        {
            get { return this.footerDataBackColor; }
            set { this.footerDataBackColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FooterDataBackColor")]
        public string XmlFooterDataBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.footerDataBackColor);
            }
            set
            {
                this.footerDataBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        private Color footerDataForeColor = Color.FromArgb(101, 101, 101);
        [System.Xml.Serialization.XmlIgnore]
        public Color FooterDataForeColor
        {
            get { return this.footerDataForeColor; }
            set { this.footerDataForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FooterDataForeColor")]
        public string XmlFooterDataForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.footerDataForeColor);
            }
            set
            {
                this.footerDataForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	
        
        /// <summary>
        /// The footer font passes size "13" to KnFontHelper.GetFont, where the header, row and
        /// arrow fonts use "16". It is saved through XmlFooterUserFont.
        /// </summary>
        private Font footerUserFont = KnFontHelper.GetFont("宋体", "13");
        [System.Xml.Serialization.XmlIgnore]
        public Font FooterUserFont
        {
            get { return this.footerUserFont; }
            set { this.footerUserFont = value; }
        } 
        [System.Xml.Serialization.XmlElement("FooterUserFont")]
        public KnXmlHelper.XmlFont XmlFooterUserFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(this.footerUserFont);
            }
            set
            {
                this.footerUserFont = KnXmlHelper.DeserializeFont(value);
            }
        }	
        
        /// <summary>
        /// ChangeWidthMargin and ChangeWidthAreaWidth are plain ints defaulting to 5 and 15.
        /// Neither is checked against the other or against any range.
        /// </summary>
        private int changeWidthMargin = 5;
        public int ChangeWidthMargin
        {
            get { return this.changeWidthMargin; }
            set { this.changeWidthMargin = value; }
        }
        
        private int changeWidthAreaWidth = 15;
        public int ChangeWidthAreaWidth
        {
            get { return this.changeWidthAreaWidth; }
            set { this.changeWidthAreaWidth = value; }
        }
        
        /// <summary>
        /// The drag, sort, filter, edit, auto-width and add-at-first switches all default to off
        /// and are plain bools with no proxy.
        /// </summary>
        private bool isAllowDragRow = false;
        public bool IsAllowDragRow
        {
            get { return this.isAllowDragRow; }
            set { this.isAllowDragRow = value; }
        }

        private bool isAllowSort = false;
        public bool IsAllowSort
        {
            get { return this.isAllowSort; }
            set { this.isAllowSort = value; }
        }

        /// <summary>
        /// The field is named fiterIconMargin but the property is FiterImageMargin. The XML element
        /// and the name Copy uses both follow the property name.
        /// </summary>
        private int fiterIconMargin = 1;
        public int FiterImageMargin
        {
            get { return this.fiterIconMargin; }
            set { this.fiterIconMargin = value; }
        }

        private int fiterIconWidth = 8;
        public int FiterIconWidth
        {
            get { return this.fiterIconWidth; }
            set { this.fiterIconWidth = value; }
        }

        private bool isAllowFiter = false;
        public bool IsAllowFiter
        {
            get { return this.isAllowFiter; }
            set { this.isAllowFiter = value; }
        }

        /// <summary>
        /// The filter icon has a normal color (blue) and a separate select color (red), each saved
        /// through its own string proxy.
        /// </summary>
        private Color fiterIconColor = Color.Blue;
        [System.Xml.Serialization.XmlIgnore]
        public Color FiterIconColor
        {
            get { return this.fiterIconColor; }
            set { this.fiterIconColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FiterIconColor")]
        public string XmlFiterIconColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.fiterIconColor);
            }
            set
            {
                this.fiterIconColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        private Color fiterIconSelectColor = Color.Red;
        [System.Xml.Serialization.XmlIgnore]
        public Color FiterIconSelectColor
        {
            get { return this.fiterIconSelectColor; }
            set { this.fiterIconSelectColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FiterIconSelectColor")]
        public string XmlFiterIconSelectColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.fiterIconSelectColor);
            }
            set
            {
                this.fiterIconSelectColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// This is a plain int width, default 18, with no range check.
        /// </summary>
        private int numberUpDownWidth = 18;
        public int NumberUpDownWidth
        {
            get { return this.numberUpDownWidth; }
            set { this.numberUpDownWidth = value; }
        }
        
        /// <summary>
        /// The border switch defaults to off. BorderColor defaults to (170, 170, 170) and is saved
        /// through XmlBorderColor.
        /// </summary>
        private bool isDrawBorder = false ;
        public bool IsDrawBorder
        {
            get { return this.isDrawBorder; }
            set { this.isDrawBorder = value; }
        }
        
        private Color borderColor = Color.FromArgb(170,170,170);
        [System.Xml.Serialization.XmlIgnore]
        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; }
        }
        [System.Xml.Serialization.XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.borderColor);
            }
            set
            {
                this.borderColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        private bool isColumnAutoWidth = false;
        public bool IsColumnAutoWidth
        {
            get { return this.isColumnAutoWidth; }
            set { this.isColumnAutoWidth = value; }
        }

        private bool isAddRowAtFirst = false;
        public bool IsAddRowAtFirst
        {
            get { return this.isAddRowAtFirst; }
            set { this.isAddRowAtFirst = value; }
        }

        /// <summary>
        /// This switch defaults to off, while FocusRowForeColor, default white, is kept and saved
        /// on its own.
        /// </summary>
        private bool isFocusRowChangeColor = false;
        public bool IsFocusRowChangeColor
        {
            get { return this.isFocusRowChangeColor; }
            set { this.isFocusRowChangeColor = value; }
        }

        private Color focusRowForeColor = Color.FromArgb(255, 255, 255);
        [System.Xml.Serialization.XmlIgnore]
        public Color FocusRowForeColor
        {
            get { return this.focusRowForeColor; }
            set { this.focusRowForeColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FocusRowForeColor")]
        public string XmlFocusRowForeColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.focusRowForeColor);
            }
            set
            {
                this.focusRowForeColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        private bool isAllowEdit = false;
        public bool IsAllowEdit
        {
            get { return this.isAllowEdit; }
            set { this.isAllowEdit = value; }
        }

        /// <summary>
        /// The default is (51, 51, 51), saved under the FuncControlColor element like the other
        /// colors.
        /// </summary>
        private Color funcControlColor = Color.FromArgb(51, 51, 51);
        [System.Xml.Serialization.XmlIgnore]
        public Color FuncControlColor
        {
            get { return this.funcControlColor; }
            set { this.funcControlColor = value; }
        }
        [System.Xml.Serialization.XmlElement("FuncControlColor")]
        public string XmlFuncControlColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(this.funcControlColor);
            }
            set
            {
                this.funcControlColor = KnXmlHelper.DeserializeColor(value);
            }
        }	

        /// <summary>
        /// Creates a fresh instance, whose constructor builds default fonts and nested styles, and
        /// then overwrites every setting. When a setting is added to the class, a matching line
        /// must be added here too, or copies fall back to the field default for it.
        /// </summary>
        public KnGridStyle Copy()
        { 
            KnGridStyle style = new KnGridStyle();
            style.GridBackColor = this.GridBackColor;
            style.GridForeColor = this.GridForeColor;
            style.GridRowHeight = this.GridRowHeight;
            style.HeaderHeight = this.HeaderHeight;
            style.HeaderBackColor = this.HeaderBackColor;
            style.HeaderForeColor = this.HeaderForeColor;
            style.SelectHeaderForeColor = this.SelectHeaderForeColor;
            style.HeaderMargin = this.HeaderMargin;
            style.IsHeaderDrawLine = this.IsHeaderDrawLine;
            style.HeaderLineColor = this.HeaderLineColor;
            style.HeaderLineWidth = this.HeaderLineWidth;
            style.RiseDataForeColor = this.RiseDataForeColor;
            style.FallDataForeColor = this.FallDataForeColor;
            style.ChangeDataForeColor = this.ChangeDataForeColor;
            style.EqualityDataForeColor = this.EqualityDataForeColor;
            style.IsUseOddEvenRowColor = this.IsUseOddEvenRowColor;
            style.OddRowBackColor = this.OddRowBackColor;
            style.EvenRowBackColor = this.EvenRowBackColor;
            style.IsUseReseau = this.IsUseReseau;
            style.ReseauColor = this.ReseauColor;
            style.DrawFocuseRow = this.DrawFocuseRow;
            style.FocuseRowBackColor = this.FocuseRowBackColor;
            style.FocuseRowRectangleColor = this.FocuseRowRectangleColor;
            style.IsDrawUpDownCount = this.IsDrawUpDownCount;
            style.UpDownCountColumnName = this.UpDownCountColumnName;
            style.UpDownArrowColumnWidth = this.UpDownArrowColumnWidth;
            style.IsDrawFooter = this.IsDrawFooter;
            style.FooterHeight = this.FooterHeight;
            style.FooterMargin = this.FooterMargin;
            style.FooterBackColor = this.FooterBackColor;
            style.FooterDataBackColor = this.FooterDataBackColor;
            style.FooterDataForeColor = this.FooterDataForeColor;
            style.ChangeWidthMargin = this.ChangeWidthMargin;
            style.ChangeWidthAreaWidth = this.ChangeWidthAreaWidth;
            style.IsAllowDragRow = this.IsAllowDragRow;
            style.IsAllowSort = this.IsAllowSort;
            style.FiterImageMargin = this.FiterImageMargin;
            style.FiterIconWidth = this.FiterIconWidth;
            style.IsAllowFiter = this.IsAllowFiter;
            style.FiterIconColor = this.FiterIconColor;
            style.FiterIconSelectColor = this.FiterIconSelectColor;
            style.NumberUpDownWidth = this.NumberUpDownWidth;
            style.IsDrawBorder = this.IsDrawBorder;
            style.BorderColor = this.BorderColor;
            style.IsColumnAutoWidth = this.IsColumnAutoWidth;
            style.IsFocusRowChangeColor = this.IsFocusRowChangeColor;
            style.FocusRowForeColor = this.FocusRowForeColor;
            style.IsAllowEdit = this.IsAllowEdit;
            style.FuncControlColor = this.FuncControlColor;
            style.IsAddRowAtFirst = this.IsAddRowAtFirst;
 
            // This assigns the same object, so a later change to fiterFormStyle through either the
            // copy or the source shows in both.
            style.fiterFormStyle = this.fiterFormStyle;

            // Fonts are copied through the XmlFont proxies instead of their Font properties. Each
            // one therefore goes through SerializeFont and then DeserializeFont rather than having
            // its Font reference assigned.
            style.XmlFooterUserFont = this.XmlFooterUserFont;
            style.XmlHeaderUseFont = this.XmlHeaderUseFont;
            style.XmlRowUseFont = this.XmlRowUseFont;
            style.XmlUpDownArrowFont = this.XmlUpDownArrowFont;

            // KnScrollBarStyle.Copy gives the new grid style its own scroll bar style objects, in
            // place of the defaults the constructor created.
            style.GridHScrollBarStyle = this.GridHScrollBarStyle.Copy();
            style.GridVScrollBarStyle = this.GridVScrollBarStyle.Copy();

            // The tool strip style is shared by reference, like fiterFormStyle, so the copy and
            // the source point at the same object.
            style.toolStripStyle = this.toolStripStyle;
            return style;
        }

    }
}
