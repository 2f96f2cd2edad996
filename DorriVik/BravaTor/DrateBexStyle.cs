/*
 * Holds the layout and drawing settings for a panel of text labels and values: fonts, colours with
 * matching GDI+ brushes and a pen, gap and size numbers, and label strings. XmlSerializer skips
 * the Font and Color properties and instead writes and reads string or XmlFont proxy properties,
 * which convert through KnXmlHelper. Every colour setter, plain or XML, keeps its brush or pen
 * matched to the stored colour. The label texts are not serialized and are carried only by Copy,
 * which builds a new instance from the current values.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class DrateBexStyle
    {
        /// <summary>
        /// Serialized as a plain element under the property name, like the other int properties
        /// without XmlIgnore.
        /// </summary>
        private int height = 140;

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        /// <summary>
        /// Field initializer, so each new instance starts with this font, including ones
        /// XmlSerializer creates before it assigns properties.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "15");
        /// <summary>
        /// Font is kept out of XML; XmlTextFont below is the only persisted form of this value.
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// The getter builds a new XmlFont from the current font on every read, and the setter
        /// replaces the font with one rebuilt by KnXmlHelper, so serialization and Copy both
        /// round-trip the font through this proxy.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(textFont);
            }
            set
            {
                textFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// Same value as the initial textFontBrush, so colour and brush agree before any setter
        /// runs.
        /// </summary>
        private Color textFontColor = Color.FromArgb(0xe7, 0xe7, 0xe7);
        [XmlIgnore]
        public Color TextFontColor
        {
            get { return textFontColor; }
            set
            {
                // Returning early on an equal colour avoids a new SolidBrush; this holds only
                // because the brush already matches, which the initializers and every setter keep
                // true.
                if (textFontColor == value) return;
                textFontBrush = new SolidBrush(value);
                textFontColor = value;

            }
        }

        /// <summary>
        /// String form of the colour for XML, converted both ways by KnXmlHelper.
        /// </summary>
        [XmlElement("TextFontColor")]
        public string XmlTextFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(textFontColor);
            }
            set
            {
                // Unlike TextFontColor there is no equality check here, so every deserialized
                // value builds a new brush from whatever DeserializeColor returned.
                textFontColor = KnXmlHelper.DeserializeColor(value);
                textFontBrush = new SolidBrush(textFontColor);
            }
        }

        /// <summary>
        /// Separate font from TextFont, round-tripped through XmlValueFont in the same way.
        /// </summary>
        private Font valueFont = KnFontHelper.GetFont("Calibri", "17");
        [XmlIgnore]
        public Font ValueFont
        {
            get { return valueFont; }
            set { valueFont = value; }
        }

        [XmlElement("ValueFont")]
        public KnXmlHelper.XmlFont XmlValueFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(valueFont);
            }
            set
            {
                valueFont = KnXmlHelper.DeserializeFont(value);
            }
        }
        /// <summary>
        /// VolumeFontColor, NowVolumeFontColor and PositionFontColor share this default, and each
        /// of their brush fields starts with the same colour.
        /// </summary>
        private Color volumeFontColor = Color.FromArgb(255, 255, 0);

        [XmlIgnore]
        public Color VolumeFontColor
        {
            get { return volumeFontColor; }
            set
            {
                // Same early return as TextFontColor; relies on volumeFontBrush already matching
                // the stored colour.
                if (volumeFontColor == value) return;
                volumeFontBrush = new SolidBrush(value);
                volumeFontColor = value;

            }
        }

        [XmlElement("VolumeFontColor")]
        public string XmlVolumeFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(volumeFontColor);
            }
            set
            {
                volumeFontColor = KnXmlHelper.DeserializeColor(value);
                volumeFontBrush = new SolidBrush(volumeFontColor);
            }
        }
        private Color nowVolumeFontColor = Color.FromArgb(255, 255, 0);

        [XmlIgnore]
        public Color NowVolumeFontColor
        {
            get { return nowVolumeFontColor; }
            set
            {
                if (nowVolumeFontColor == value) return;
                nowVolumeFontBrush = new SolidBrush(value);
                nowVolumeFontColor = value;

            }
        }

        [XmlElement("NowVolumeFontColor")]
        public string XmlNowVolumeFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(nowVolumeFontColor);
            }
            set
            {
                nowVolumeFontColor = KnXmlHelper.DeserializeColor(value);
                nowVolumeFontBrush = new SolidBrush(nowVolumeFontColor);
            }
        }
        private Color positionFontColor = Color.FromArgb(255, 255, 0);

        [XmlIgnore]
        public Color PositionFontColor
        {
            get { return positionFontColor; }
            set
            {
                if (positionFontColor == value) return;
                positionFontBrush = new SolidBrush(value);
                positionFontColor = value;

            }
        }

        [XmlElement("PositionFontColor")]
        public string XmlPositionFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(positionFontColor);
            }
            set
            {
                positionFontColor = KnXmlHelper.DeserializeColor(value);
                positionFontBrush = new SolidBrush(positionFontColor);
            }
        }

        /// <summary>
        /// Drawing code can read these brushes directly because they are public fields; XmlIgnore
        /// is needed because XmlSerializer would otherwise try to write public fields. Each initial
        /// colour repeats the default of its colour field, so changing one default without the
        /// other leaves that brush out of step until a setter runs.
        /// </summary>
        [XmlIgnore]
        public Brush textFontBrush = new SolidBrush(Color.FromArgb(0xe7, 0xe7, 0xe7));
        [XmlIgnore]
        public Brush volumeFontBrush = new SolidBrush(Color.FromArgb(255, 255, 0));
        [XmlIgnore]
        public Brush nowVolumeFontBrush = new SolidBrush(Color.FromArgb(255, 255, 0));
        [XmlIgnore]
        public Brush positionFontBrush = new SolidBrush(Color.FromArgb(255, 255, 0));

        /// <summary>
        /// Default matches the initial splitLinePen colour below.
        /// </summary>
        private Color splitLineColor = Color.FromArgb(0xbe, 0x14, 0x0a);

        [XmlIgnore]
        public Color SplitLineColor
        {
            get { return splitLineColor; }
            set
            {
                if (splitLineColor == value) return;
                // The new pen takes the default width of one, whatever splitLineSize holds.
                splitLinePen = new System.Drawing.Pen(value);
                splitLineColor = value;
            }
        }

        [XmlElement("SplitLineColor")]
        public string XmlSplitLineColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(splitLineColor);
            }
            set
            {
                splitLineColor = KnXmlHelper.DeserializeColor(value);
                splitLinePen = new System.Drawing.Pen(splitLineColor);
            }
        }

        /// <summary>
        /// Built with the default width; splitLineSize is a separate number and is not applied to
        /// this pen here.
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Pen splitLinePen = new System.Drawing.Pen(Color.FromArgb(0xbe, 0x14, 0x0a));
        /// <summary>
        /// Public field without XmlIgnore, so XmlSerializer writes and reads it as an element named
        /// splitLineSize.
        /// </summary>
        public int splitLineSize = 1;

        /// <summary>
        /// Layout numbers from here on are stored as given with no range checks, so zero or
        /// negative values pass straight through to whatever code reads them.
        /// </summary>
        private int leftGap = 10;
        public int LeftGap
        {
            get { return leftGap; }
            set { leftGap = value; }
        }

        private int topGap = 3;
        public int TopGap
        {
            get { return topGap; }
            set
            {
                topGap = value;
            }
        }

        private int rowHeight = 22;
        public int RowHeight
        {
            get { return rowHeight; }
            set
            {
                rowHeight = value;
            }
        }

        private int bottomGap = 3;
        public int BottomGap
        {
            get { return bottomGap; }
            set { bottomGap = value; }
        }

        private int columeGap = 3;
        public int ColumeGap
        {
            get { return columeGap; }
            set { columeGap = value; }
        }

        private int rowGap = 2;
        public int RowGap
        {
            get { return rowGap; }
            set { rowGap = value; }
        }

        /// <summary>
        /// The default is negative, so this offset is meant to allow values below zero.
        /// </summary>
        private int valueTopGap = -3;
        public int ValueTopGap
        {
            get { return valueTopGap; }
            set { valueTopGap = value; }
        }

        private int valueWidth = 100;
        public int ValueWidth
        {
            get { return valueWidth; }
            set { valueWidth = value; }
        }

        private int valueBerth = 1;
        public int ValueBerth
        {
            get { return valueBerth; }
            set { valueBerth = value; }
        }

        /// <summary>
        /// Label texts start empty and are XmlIgnore, so after deserialization they stay empty
        /// until code sets them; Copy is the only path in this class that carries them to another
        /// instance.
        /// </summary>
        private string lastPriceText = string.Empty;
        [XmlIgnore]
        public string LastPriceText
        {
            get { return lastPriceText; }
            set { lastPriceText = value; }
        }

        private string risingText = string.Empty;
        [XmlIgnore]
        public string RisingText
        {
            get { return risingText; }
            set { risingText = value; }
        }

        private string rangeText = string.Empty;
        [XmlIgnore]
        public string RangeText
        {
            get { return rangeText; }
            set { rangeText = value; }
        }

        private string totalHandsText = string.Empty;
        [XmlIgnore]
        public string TotalHandsText
        {
            get { return totalHandsText; }
            set { totalHandsText = value; }
        }

        private string nowHandsText = string.Empty;
        [XmlIgnore]
        public string NowHandsText
        {
            get { return nowHandsText; }
            set { nowHandsText = value; }
        }

        private string limitText = string.Empty;
        [XmlIgnore]
        public string LimitText
        {
            get { return limitText; }
            set { limitText = value; }
        }

        private string positionText = string.Empty;
        [XmlIgnore]
        public string PositionText
        {
            get { return positionText; }
            set { positionText = value; }
        }

        private string settlementText = string.Empty;
        [XmlIgnore]
        public string SettlementText
        {
            get { return settlementText; }
            set { settlementText = value; }
        }

        private string yestodayText = string.Empty;
        [XmlIgnore]
        public string YestodayText
        {
            get { return yestodayText; }
            set { yestodayText = value; }
        }

        private string yestodayPreText = string.Empty;
        [XmlIgnore]
        public string YestodayPreText
        {
            get { return yestodayPreText; }
            set { yestodayPreText = value; }
        }

        private string openText = string.Empty;
        [XmlIgnore]
        public string OpenText
        {
            get { return openText; }
            set { openText = value; }
        }

        private string higestText = string.Empty;
        [XmlIgnore]
        public string HigestText
        {
            get { return higestText; }
            set { higestText = value; }
        }

        private string lowText = string.Empty;
        [XmlIgnore]
        public string LowText
        {
            get { return lowText; }
            set { lowText = value; }
        }

        private string limiDownText = string.Empty;
        [XmlIgnore]
        public string LimiDownText
        {
            get { return limiDownText; }
            set { limiDownText = value; }
        }

        /// <summary>
        /// The new instance first runs its field initializers, giving default fonts, brushes and
        /// pen, and the initializer list then overwrites them. Colours go through the guarded
        /// setters: if TextFontColor still holds its default, the setter returns early and the copy
        /// keeps its own default brush, which already matches; otherwise a new SolidBrush is built.
        /// So the copy never holds the same brush or pen objects as the source. Fonts are passed
        /// through XmlValueFont and XmlTextFont, so the copy receives fonts rebuilt by KnXmlHelper
        /// rather than the source's Font objects.
        /// </summary>
        public DrateBexStyle Copy()
        {
            DrateBexStyle tmp = new DrateBexStyle()
            {
                BottomGap = this.BottomGap,
                ColumeGap = this.ColumeGap,
                Height = this.Height,
                HigestText = this.HigestText,
                LastPriceText = this.LastPriceText,
                LeftGap = this.LeftGap,
                LimiDownText = this.LimiDownText,
                LimitText = this.LimitText,
                LowText = this.LowText,
                NowHandsText = this.NowHandsText,
                NowVolumeFontColor = this.NowVolumeFontColor,
                OpenText = this.OpenText,
                PositionFontColor = this.PositionFontColor,
                PositionText = this.PositionText,
                RangeText = this.RangeText,
                RisingText = this.RisingText,
                RowGap = this.RowGap,
                RowHeight = this.RowHeight,
                SettlementText = this.SettlementText,
                SplitLineColor = this.SplitLineColor,
                splitLineSize = this.splitLineSize,
                TextFontColor = this.TextFontColor,
                TopGap = this.TopGap,
                TotalHandsText = this.TotalHandsText,
                ValueBerth = this.ValueBerth,
                ValueTopGap = this.ValueTopGap,
                ValueWidth = this.ValueWidth,
                VolumeFontColor = this.VolumeFontColor,
                YestodayPreText = this.YestodayPreText,
                YestodayText = this.YestodayText,
                XmlValueFont = this.XmlValueFont,
                XmlTextFont = this.XmlTextFont,
            };

            return tmp;
        }

    }
}
