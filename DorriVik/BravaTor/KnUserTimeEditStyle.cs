/*
 * Collects the look of a time editor: a nested calendar style, the width and colours of its image
 * area, text and selection colours, panel background, border colour and font. Every colour is a
 * private field offered as a Color, which XmlSerializer skips, and as a string that
 * KnXmlHelper.SerializeColor and DeserializeColor convert. The font is exposed the same way
 * through KnXmlHelper.XmlFont. Copy builds a new instance, calls the calendar style's own Copy and
 * sets every other value through its property.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// [Serializable] is for runtime serialization; XmlSerializer relies on the public
    /// parameterless constructor further down.
    /// </summary>
    [System.Serializable]
    public class KnUserTimeEditStyle
    {
        /// <summary>
        /// Public field, so XmlSerializer writes it as a nested calendarStyle element and fills it
        /// on load; it starts non-null at construction.
        /// </summary>
        public KnUserCalendarStyle calendarStyle = new KnUserCalendarStyle();

        /// <summary>
        /// Width of the image area in pixels, default 22; the setter accepts any value without
        /// checks.
        /// </summary>
        int imageWidth = 22;
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        /// <summary>
        /// The image area defaults to a background of 204 grey and a foreground of 68 grey;
        /// ImageSelectForeColor below is its selected foreground.
        /// </summary>
        Color imageBackColor = Color.FromArgb(204, 204, 204);
        [XmlIgnore]
        public Color ImageBackColor
        {
            get { return imageBackColor; }
            set { imageBackColor = value; }
        }

        [XmlElement("ImageBackColor")]
        public string XmlImageBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.imageBackColor); }
            set { imageBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color imageForeColor = Color.FromArgb(68, 68, 68);
        [XmlIgnore]
        public Color ImageForeColor
        {
            get { return imageForeColor; }
            set { imageForeColor = value; }
        }

        [XmlElement("ImageForeColor")]
        public string XmlImageForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.imageForeColor); }
            set {imageForeColor=KnXmlHelper.DeserializeColor(value); }
        }


        /// <summary>
        /// The selected image foreground defaults to a blue (57, 182, 247).
        /// </summary>
        Color imageSelectForeColor = Color.FromArgb(57, 182, 247);
        [XmlIgnore]
        public Color ImageSelectForeColor
        {
            get { return imageSelectForeColor; }
            set { imageSelectForeColor = value; }
        }

        [XmlElement("ImageSelectForeColor")]
        public string XmlImageSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.imageSelectForeColor); }
            set {imageSelectForeColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color textBackColor = Color.FromArgb(230, 230, 230);
        [XmlIgnore]
        public Color TextBackColor
        {
            get { return textBackColor; }
            set { textBackColor = value; }
        }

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


        /// <summary>
        /// The selection colours start from the named Color.Blue and Color.White rather than
        /// FromArgb values; both still go through SerializeColor when saved.
        /// </summary>
        Color selectBackColor = Color.Blue;
        [XmlIgnore]
        public Color SelectBackColor
        {
            get { return selectBackColor; }
            set { selectBackColor = value; }
        }

        [XmlElement("SelectBackColor")]
        public string XmlSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.selectBackColor); }
            set { selectBackColor=KnXmlHelper.DeserializeColor(value); }
        }


        Color selectForeColor = Color.White;
        [XmlIgnore]
        public Color SelectForeColor
        {
            get { return selectForeColor; }
            set { selectForeColor = value; }
        }

        [XmlElement("SelectForeColor")]
        public string XmlSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(this.selectForeColor); }
            set { selectForeColor=KnXmlHelper.DeserializeColor(value); }
        }


        /// <summary>
        /// The panel background defaults to light grey (240), and the border below defaults to grey
        /// (170).
        /// </summary>
        Color pnlBackColor = Color.FromArgb(240, 240, 240);
        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }

        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(this.pnlBackColor); }
            set { pnlBackColor=KnXmlHelper.DeserializeColor(value); }
        }

        Color borderColor = Color.FromArgb(170, 170, 170);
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
            set { borderColor=KnXmlHelper.DeserializeColor(value); }
        }

        Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }


        /// <summary>
        /// The getter converts textFont on every read; the setter, which also runs while loading
        /// XML, replaces it, so an absent TextFont element keeps the initialiser's font.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(this.textFont); }
            set {textFont=KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// Inside the object initialiser, the calendarStyle on the left is the new instance's field
        /// and the one on the right is this instance's, so the copy gets the result of this
        /// calendar style's Copy. The remaining eleven values then overwrite the new instance's
        /// defaults, the font through XmlTextFont.
        /// </summary>
        public KnUserTimeEditStyle Copy()
        {
            return new KnUserTimeEditStyle()
            {
                calendarStyle=calendarStyle.Copy(),

                BorderColor = this.BorderColor,
                ImageBackColor = this.ImageBackColor,
                ImageForeColor = this.ImageForeColor,
                ImageSelectForeColor = this.ImageSelectForeColor,
                ImageWidth = this.ImageWidth,
                PnlBackColor = this.PnlBackColor,
                SelectBackColor = this.SelectBackColor,
                SelectForeColor = this.SelectForeColor,
                TextBackColor = this.TextBackColor,
                TextForeColor = this.TextForeColor,
                XmlTextFont=this.XmlTextFont
                
            };
        }

        /// <summary>
        /// 样式构造
        /// </summary>
        public KnUserTimeEditStyle()
        {
        }
    }
}
