/*
 * Describes a title strip: vertical gaps, three fonts, a text spacing, a default text colour, rise
 * and fall colours, and five price caption texts. Fonts and colours reach XML through XmlFont and
 * string companions. Each colour setter rebuilds its SolidBrush, and the caption texts are
 * XmlIgnore. Copy sets every backing field on a new instance through these setters.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// The three gap ints are public read/write properties and are saved as elements. The setters
    /// accept any value, including negatives.
    /// </summary>
    [Serializable]
    public class KnTieleStyle
    {
        private int titleTopGap = 0;

        public int TitleTopGap
        {
            get { return titleTopGap; }
            set { titleTopGap = value; }
        }
        private int textTopGap = 0;

        public int TextTopGap
        {
            get { return textTopGap; }
            set { textTopGap = value; }
        }

        private int valueTopGap = 0;

        public int ValueTopGap
        {
            get { return valueTopGap; }
            set { valueTopGap = value; }
        }


        /// <summary>
        /// The TitleFont property is XmlIgnore, so this font is saved only through XmlTitleFont.
        /// </summary>
        private Font titleFont = KnFontHelper.GetFont("微软雅黑", "15");

        [System.Xml.Serialization.XmlIgnore]
        public Font TitleFont
        {
            get { return titleFont; }
            set { titleFont = value; }
        }
        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("TitleFont")]
        public KnXmlHelper.XmlFont XmlTitleFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(titleFont);
            }
            set
            {
                titleFont = KnXmlHelper.DeserializeFont(value);
            }
        }

       
        /// <summary>
        /// Unlike the title and value fonts, this one is a public field with no wrapping property.
        /// It is still XmlIgnore and is saved through XmlTextFont.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Font TextFont = KnFontHelper.GetFont("宋体", "12");

        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get
            {
                return KnXmlHelper.SerializeFont(TextFont);
            }
            set
            {
                TextFont = KnXmlHelper.DeserializeFont(value);
            }
        }

        private Font valueFont = KnFontHelper.GetFont("Calibri", "15");

        [XmlIgnore]
        public Font ValueFont
        {
            get { return valueFont; }
            set { valueFont = value; }
        }


        /// <summary>
        /// 序列化后用的Font对象
        /// </summary>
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
        /// TextSpacing is get-only, so XmlSerializer does not save it and it stays 5 after loading.
        /// Copy transfers it by writing this field directly.
        /// </summary>
        private int textSpacing = 5;

        public int TextSpacing
        {
            get { return textSpacing; }
        }


        /// <summary>
        /// Starts white like textDefaultColor and is rebuilt by both setters of that colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush TextDefaultBrush = new SolidBrush(Color.White);

        private Color textDefaultColor = Color.White;

        [System.Xml.Serialization.XmlIgnore]
        public Color TextDefaultColor
        {
            get { return textDefaultColor; }
            set
            {
                textDefaultColor = value;
                TextDefaultBrush = new SolidBrush(textDefaultColor);
            }
        }
        [XmlElement("TextDefaultColor")]
        public string XmlTextDefaultColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(textDefaultColor);
            }
            set
            {
                textDefaultColor = KnXmlHelper.DeserializeColor(value);
                TextDefaultBrush = new SolidBrush(textDefaultColor);
            }
        }

        /// <summary>
        /// Starts red like riseColor. RiseColor and XmlRiseColor each replace it with a brush of
        /// the new colour.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush RiseBrush = new SolidBrush(Color.Red);

        private Color riseColor = Color.Red;

        [XmlIgnore]
        public Color RiseColor
        {
            get { return riseColor; }
            set
            {
                riseColor = value;
                RiseBrush = new SolidBrush(riseColor);
            }
        }
        [XmlElement("RiseColor")]
        public string XmlRiseColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(riseColor);
            }
            set
            {
                riseColor = KnXmlHelper.DeserializeColor(value);
                RiseBrush = new SolidBrush(riseColor);
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public SolidBrush FallBrush = new SolidBrush(Color.FromArgb(0, 220, 0));

        /// <summary>
        /// The fall colour is exposed as FllColor and saved under the element name FllColor. Both
        /// of its setters rebuild FallBrush.
        /// </summary>
        private Color fallCorlor = Color.FromArgb(0, 220, 0);
        [XmlIgnore]
        public Color FllColor
        {
            get { return fallCorlor; }
            set
            {
                fallCorlor = value;
                FallBrush = new SolidBrush(fallCorlor);

            }
        }
        [XmlElement("FllColor")]
        public string XmlFllColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(fallCorlor);
            }
            set
            {
                fallCorlor = KnXmlHelper.DeserializeColor(value);
                FallBrush = new SolidBrush(fallCorlor);
            }
        }


       /// <summary>
       /// This and the four captions after it start empty and are XmlIgnore. Only code or Copy
       /// gives them values.
       /// </summary>
       private   string lastPriceText = string.Empty;
       [XmlIgnore]
       public string LastPriceText
       {
           get { return lastPriceText; }
           set { lastPriceText = value; }
       }

       private string openPriceText = string.Empty;
       [XmlIgnore]
       public string OpenPriceText
       {
           get { return openPriceText; }
           set { openPriceText = value; }
       }

       private string highestPriceText = string.Empty;
       [XmlIgnore]
       public string HighestPriceText
       {
           get { return highestPriceText; }
           set { highestPriceText = value; }
       }

       private string lowestPriceText = string.Empty;
       [XmlIgnore]
       public string LowsestPriceText
       {
           get { return lowestPriceText; }
           set { lowestPriceText = value; }
       }

       private string yestodayPriceText = string.Empty;
       [XmlIgnore]
       public string YestodatPriceText
       {
           get { return yestodayPriceText; }
           set { yestodayPriceText = value; }
       }



       /// <summary>
       /// Sets colours through their properties so the copy gets new brushes, and copies the fonts
       /// through their XmlFont forms. textSpacing is written to the field because its property has
       /// no setter.
       /// </summary>
       public KnTieleStyle Copy()
       {
           return new KnTieleStyle()
           {
               FllColor = this.FllColor,
               HighestPriceText = this.HighestPriceText,
               LastPriceText = this.LastPriceText,
               LowsestPriceText = this.LowsestPriceText,
               OpenPriceText = this.OpenPriceText,
               RiseColor = this.RiseColor,
               TextDefaultColor = this.TextDefaultColor,
               TextTopGap = this.TextTopGap,
               TitleTopGap = this.TitleTopGap,
               ValueTopGap = this.ValueTopGap,
               XmlTextFont = this.XmlTextFont,
               XmlTitleFont = this.XmlTitleFont,
               XmlValueFont = this.XmlValueFont,
               YestodatPriceText = this.YestodatPriceText,
               textSpacing = this.textSpacing,
           };
       }
    }
}
