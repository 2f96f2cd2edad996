/*
 * Keeps the colors and font for drawing position lines, together with ready-made GDI+ pens and
 * brushes that match them. Each color lives in a private field. A Color property and an
 * Xml-prefixed string property both write that field and rebuild the matching Pen or SolidBrush,
 * so drawing code can read the public drawing fields directly. XmlSerializer sees only the string
 * properties, under the element names BuyLineColor, SellColor, TextColor and BackColor. The pens,
 * brushes and font are excluded, so after a load the font and FramePen keep their initializer
 * values. The constructor and every buy or sell color setter leave those pens dashed.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace DorriVik.BravaTor
{
    /// <summary>
    /// 持仓线样式
    /// </summary>
    [Serializable]
    public class KnPositionLineStyle
    {
        #region Public属性
        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlIgnore]
        public Pen FramePen = new Pen(new SolidBrush(Color.White));
        
        /// <summary>
        /// 买方颜色
        /// </summary>
        private Color buyColor = Color.Red;
        /// <summary>
        /// Pen for the buy line. A buy color change replaces this object rather than recoloring it,
        /// so a reference taken before the change still draws the old color.
        /// </summary>
        [XmlIgnore]
        public Pen BuyPen = new Pen(new SolidBrush(Color.Red));
        /// <summary>
        /// Fill for buy-side drawing. It is rebuilt from buyColor in the same setters that rebuild
        /// BuyPen, so the two stay the same color.
        /// </summary>
        [XmlIgnore]
        public SolidBrush BuyBrush = new SolidBrush(Color.Red);

        /// <summary>
        /// 卖方颜色
        /// </summary>
        private Color sellColor = Color.Green;
        /// <summary>
        /// Sell-side counterpart of BuyPen. SellColor and XmlSellColor replace it with a new pen
        /// carrying the same dash settings.
        /// </summary>
        [XmlIgnore]
        public Pen SellPen = new Pen(new SolidBrush(Color.Green));
        /// <summary>
        /// Fill for sell-side drawing, kept in step with SellPen by the same setters.
        /// </summary>
        [XmlIgnore]
        public SolidBrush SellBrush = new SolidBrush(Color.Green);

        /// <summary>
        /// 字体颜色
        /// </summary>
        private Color textColor = Color.Yellow;
        /// <summary>
        /// Rebuilt from textColor by TextColor and XmlTextColor.
        /// </summary>
        [XmlIgnore]
        public Brush TextBrush = new SolidBrush(Color.Yellow);

        /// <summary>
        /// 字体
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "12" });

        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color backColor = Color.Black;
        /// <summary>
        /// Background fill. It starts black to match backColor, and BackColor and XmlBackColor
        /// rebuild it.
        /// </summary>
        [XmlIgnore]
        public SolidBrush BackBrush = new SolidBrush(Color.Black);
        #endregion

        #region 构造函数
        /// <summary>
        /// 初始化持仓线样式
        /// </summary>
        public KnPositionLineStyle()
        {
            //初始化自定义类型
            BuyPen.DashStyle = DashStyle.Dash;
            // The initializers build solid pens, and these lines make both of them dashed. The
            // pattern is a dash of 3 and a gap of 3 in units of the pen width, so at the default
            // width of 1 each is 3 pixels long.
            BuyPen.DashPattern = new float[] { 3, 3 };
            SellPen.DashStyle = DashStyle.Dash;
            SellPen.DashPattern = new float[] { 3, 3 };
        }
        #endregion


        #region XML序列化属性
        /// <summary>
        /// 买方颜色
        /// </summary>
        [XmlIgnore]
        public Color BuyColor
        {
            // A new Pen starts solid, so the dash style and pattern must be applied again here.
            // Without this, the buy line would turn solid after any color change.
            set 
            { 
                buyColor = value;
                BuyPen = new Pen(new SolidBrush(value));
                BuyPen.DashStyle = DashStyle.Dash;
                BuyPen.DashPattern = new float[] { 3, 3 };
                BuyBrush = new SolidBrush(value);
            }
            get 
            {
                return buyColor;
            }
        }

        /// <summary>
        /// 买方颜色
        /// </summary>
        [XmlElement("BuyLineColor")]
        public string XmlBuyColor
        {
            // XmlSerializer calls this when it reads the BuyLineColor element.
            // KnXmlHelper.DeserializeColor converts the text, and the pen and brush are rebuilt
            // exactly as in BuyColor, so a loaded style draws dashed in the saved color.
            set
            {
                buyColor = KnXmlHelper.DeserializeColor(value);
                BuyPen = new Pen(new SolidBrush(buyColor));
                BuyPen.DashStyle = DashStyle.Dash;
                BuyPen.DashPattern = new float[] { 3, 3 };
                BuyBrush = new SolidBrush(buyColor);
            }
            get
            {
                // On save, the current buyColor is written in the string form that
                // KnXmlHelper.SerializeColor produces.
                return KnXmlHelper.SerializeColor(buyColor);
            }
        }

        /// <summary>
        /// 卖方颜色
        /// </summary>
        [XmlIgnore]
        public Color SellColor
        {
            // Sell-side mirror of BuyColor. It stores the color, builds a fresh pen with the
            // 3-and-3 dash and builds a fresh brush.
            set 
            { 
                sellColor = value;
                SellPen = new Pen(new SolidBrush(value));
                SellPen.DashStyle = DashStyle.Dash;
                SellPen.DashPattern = new float[] { 3, 3 };
                SellBrush = new SolidBrush(value);
            }
            get 
            {
                return sellColor;
            }
        }

        /// <summary>
        /// 卖方颜色
        /// </summary>
        [XmlElement("SellColor")]
        public string XmlSellColor
        {
            // Bound to the element named SellColor. The Color property with that name is
            // XmlIgnore, so only this string form reaches the XML.
            set
            {
                sellColor = KnXmlHelper.DeserializeColor(value);
                SellPen = new Pen(new SolidBrush(sellColor));
                SellPen.DashStyle = DashStyle.Dash;
                SellPen.DashPattern = new float[] { 3, 3 };
                SellBrush = new SolidBrush(sellColor);
            }
            get
            {
                return KnXmlHelper.SerializeColor(sellColor);
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlIgnore]
        public Color TextColor
        {
            // The field changes and TextBrush is rebuilt from it.
            set
            {
                textColor = value;
                TextBrush = new SolidBrush(value);
            }
            get
            {
                return textColor;
            }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        [XmlElement("TextColor")]
        public string XmlTextColor
        {
            set
            {
                textColor = KnXmlHelper.DeserializeColor(value);
                TextBrush = new SolidBrush(textColor);
            }
            get
            {
                return KnXmlHelper.SerializeColor(textColor);
            }
        }

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            // Only the field is replaced, because no cached drawing object depends on the font.
            // The font has no XML form, so a value set here is not written when the style is
            // saved.
            set
            {
                textFont = value;
            }
            get
            {
                return textFont;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color BackColor
        {
            set 
            { 
                // Rebuilds BackBrush so background fills use the new color. No pen depends on
                // backColor, so nothing else needs rebuilding.
                backColor = value;
                BackBrush = new SolidBrush(value);
            }
            get 
            {
                return backColor;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlElement("BackColor")]
        public string XmlBackColor
        {
            set
            {
                // Loading the BackColor element goes through the same field, so BackColor and
                // BackBrush both reflect the saved value afterwards.
                backColor = KnXmlHelper.DeserializeColor(value);
                BackBrush = new SolidBrush(backColor);
            }
            get
            {
                return KnXmlHelper.SerializeColor(backColor);
            }
        }
        #endregion

        /// <summary>
        /// 复制
        /// </summary>
        public KnPositionLineStyle Copy()
        {
            // The initializer first sets the five fields and then assigns the four Color
            // properties. Their setters store the same values again and build new pens and
            // brushes, so the copy owns its drawing objects, with dashed buy and sell pens,
            // instead of sharing them with the source. textFont is copied as a reference, so both
            // styles point to one Font object. FramePen is not assigned here, so the copy keeps
            // the white pen from its own initializer.
            return new KnPositionLineStyle()
            {
                backColor = this.backColor,
                buyColor = this.buyColor,
                sellColor = this.sellColor,
                textColor = this.textColor,
                textFont = this.textFont,
                SellColor = this.SellColor,
                TextColor = this.TextColor,
                BackColor = this.BackColor,
                BuyColor = this.BuyColor
            };
        }
    }
}
