/*
 * Holds the look of a drop-down list: row height, height limits, normal and selected text colours,
 * border, two fonts and a nested scroll bar style. Each colour lives in one private field reached
 * through two properties: a Color property that XmlSerializer ignores, and a string property that
 * converts through KnXmlHelper.SerializeColor and DeserializeColor. XML files therefore carry the
 * text form while code works with Color. Fonts follow the same pattern through
 * KnXmlHelper.XmlFont. Copy builds a new instance by setting each value and calling the scroll bar
 * style's own Copy.
 */
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnDropDownStyle
    {
        /// <summary>
        /// Public field, so XmlSerializer writes it as a nested element named scrollBarStyle. Copy
        /// assigns the result of this object's Copy() rather than the field itself.
        /// </summary>
        public KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();

        /// <summary>
        /// Default row height is 20; the setter stores any value, with no check against zero or
        /// negatives.
        /// </summary>
        int dropItemHeight = 20;

        public int DropItemHeight
        {
            get { return dropItemHeight; }
            set { dropItemHeight = value; }
        }

        /// <summary>
        /// MinHeight (default 5) and MaxHeight (default 300) are stored independently; nothing in
        /// this class keeps MinHeight at or below MaxHeight.
        /// </summary>
        int minHeight = 5;

        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }

        int maxHeight = 300;

        public int MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }

        Color textBackColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// XmlIgnore keeps XmlSerializer off this Color property; the value is written and read
        /// through XmlTextBackColor instead, and both properties share the textBackColor field.
        /// </summary>
        [XmlIgnore]
        public Color TextBackColor
        {
            get { return textBackColor; }
            set { textBackColor = value; }
        }

        /// <summary>
        /// Reading XML runs this setter, which overwrites textBackColor with whatever
        /// DeserializeColor returns for the element text; writing calls SerializeColor on the
        /// current field. The same pairing repeats for every colour below.
        /// </summary>
        [XmlElement("TextBackColor")]
        public string XmlTextBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.textBackColor); }
            set {textBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color textForeColor = Color.FromArgb(51, 51, 51);

        [XmlIgnore]
        public Color TextForeColor
        {
            get { return textForeColor; }
            set { textForeColor = value; }
        }

        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.textForeColor); }
            set { textForeColor=KnXmlHelper.DeserializeColor(value); }
        }



        Color textSelectBackColor = Color.FromArgb(51, 153, 255);
        [XmlIgnore]
        public Color TextSelectBackColor
        {
            get { return textSelectBackColor; }
            set { textSelectBackColor = value; }
        }

        [XmlElement("TextSelectBackColor")]
        public string XmlTextSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.textSelectBackColor); }
            set {textSelectBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color textSelectForeColor = Color.FromArgb(255, 255, 255);

        [XmlIgnore]
        public Color TextSelectForeColor
        {
            get { return textSelectForeColor; }
            set { textSelectForeColor = value; }
        }

        [XmlElement("TextSelectForeColor")]
        public string XmlTextSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.textSelectForeColor); }
            set {textSelectForeColor=KnXmlHelper.DeserializeColor(value); }
        }


        /// <summary>
        /// A plain bool needs no string wrapper, so XmlSerializer writes IsDrawBorder directly; it
        /// defaults to true.
        /// </summary>
        bool isDrawBorder = true;
        public bool IsDrawBorder
        {
            get { return isDrawBorder; }
            set { isDrawBorder = value; }
        }

        Color borderColor = Color.FromArgb(17, 17, 17);
        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(this.borderColor); }
            set {borderColor=KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Field initialisers run on every construction, including the one XmlSerializer performs
        /// before reading, so a missing TextFont element leaves this default font in place.
        /// </summary>
        Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// Exposes the font as a KnXmlHelper.XmlFont so it can be written as XML; the getter
        /// converts textFont on every read.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set { textFont=KnXmlHelper.DeserializeFont(value); }
        }

        Font textSelectFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        [XmlIgnore]
        public Font TextSelectFont
        {
            get { return textSelectFont; }
            set { textSelectFont = value; }
        }

        [XmlElement("TextSelectFont")]
        public KnXmlHelper.XmlFont XmlTextSelectFont
        {
            get { return KnXmlHelper.SerializeFont(this.textSelectFont); }
            set {textSelectFont=KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// Values are set through the public setters after the new instance's field initialisers
        /// have run, so every listed property overwrites its default. The fonts go through
        /// XmlTextFont and XmlTextSelectFont, so the copy's fonts are whatever DeserializeFont
        /// rebuilds from the serialised form.
        /// </summary>
        public KnDropDownStyle Copy()
        {
            return new KnDropDownStyle()
            {
                scrollBarStyle = this.scrollBarStyle.Copy(),
                BorderColor = this.BorderColor,
                DropItemHeight = this.DropItemHeight,
                IsDrawBorder = this.IsDrawBorder,
                MaxHeight = this.MaxHeight,
                MinHeight = this.MinHeight,

                TextBackColor = this.TextBackColor,
                TextSelectBackColor = this.TextSelectBackColor,
                TextForeColor = this.TextForeColor,
                TextSelectForeColor = this.TextSelectForeColor,

                XmlTextFont = this.XmlTextFont,
                XmlTextSelectFont =this.XmlTextSelectFont
                
            };
        }
    }
}
