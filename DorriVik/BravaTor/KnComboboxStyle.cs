/*
 * Styles a combobox drawn from a panel, a text area and an image area, with colours for each, an
 * image width, a text font and a nested tool strip style. The colours and the font use the usual
 * KnXmlHelper surrogates, the image width is written as a plain int, and toolStripStyle becomes a
 * nested element. Each colour starts from its own initializer, from a white panel (255, 255, 255)
 * to a dark grey image foreground (68, 68, 68).
 */
using DorriVik.BravaTor;
using System.Drawing;
using System.Xml.Serialization;
namespace DorriVik.BravaTor
{
    public class KnComboboxStyle
    {
        #region 

        /// <summary>
        /// The image width starts at 22 and has no XmlIgnore, so it is serialized directly as an
        /// ImageWidth element.
        /// </summary>
        private int imageWidth = 22;

        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        #endregion

        #region 

        private Color pnlBackColor = Color.FromArgb(255, 255, 255);

        [XmlIgnore]
        public Color PnlBackColor
        {
            get { return pnlBackColor; }
            set { pnlBackColor = value; }
        }
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            get { return KnXmlHelper.SerializeColor(pnlBackColor); }
            set { pnlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The text background (230, 230, 230) and text border (122, 122, 122) are separate fields
        /// from the panel colour, so the text area can be styled apart from its panel.
        /// </summary>
        private Color textBackColor = Color.FromArgb(230, 230, 230);

        [XmlIgnore]
        public Color TextBackColor
        {
            get { return textBackColor; }
            set { textBackColor = value; }
        }
        [XmlElement("TextBackColor")]
        public string XmlTextBackColor
        {
            get { return KnXmlHelper.SerializeColor(textBackColor); }
            set { textBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region

        private Color textForeColor = Color.FromArgb(0, 0, 0);

        [XmlIgnore]
        public Color TextForeColor
        {
            get { return textForeColor; }
            set { textForeColor = value; }
        }
        [XmlElement("TextForeColor")]
        public string XmlTextForeColor
        {
            get { return KnXmlHelper.SerializeColor(textForeColor); }
            set { textForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color textBorderColor = Color.FromArgb(122, 122, 122);

        [XmlIgnore]
        public Color TextBorderColor
        {
            get { return textBorderColor; }
            set { textBorderColor = value; }
        }
        [XmlElement("TextBorderColor")]
        public string XmlTextBorderColor
        {
            get { return KnXmlHelper.SerializeColor(textBorderColor); }
            set { textBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color imageBackColor = Color.FromArgb(204, 204, 204);

        [XmlIgnore]
        public Color ImageBackColor
        {
            get { return imageBackColor; }
            set { imageBackColor = value; }
        }
        [XmlElement("ImageBackColor")]
        public string XmlImageBackColor
        {
            get { return KnXmlHelper.SerializeColor(imageBackColor); }
            set { imageBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        private Color imageForeColor = Color.FromArgb(68, 68, 68);

        [XmlIgnore]
        public Color ImageForeColor
        {
            get { return imageForeColor; }
            set { imageForeColor = value; }
        }
        /// <summary>
        /// Unlike the other surrogates, this one reads and writes through the ImageForeColor
        /// property rather than the field; that property only assigns imageForeColor, so the effect
        /// is the same.
        /// </summary>
        [XmlElement("ImageForeColor")]
        public string XmlImageForeColor
        {
            get { return KnXmlHelper.SerializeColor(ImageForeColor); }
            set { ImageForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        #endregion

        #region 

        /// <summary>
        /// The array passed to KnFontHelper.GetFont has "13" as its second entry, where the other
        /// font arrays in these files have "12".
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });

        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        /// <summary>
        /// The font is written as an XmlFont element named TextFont, and reading one replaces
        /// textFont with the Font built by DeserializeFont.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }

        #endregion

        /// <summary>
        /// Because this is a public field, the nested tool strip style is serialized as a child
        /// element named toolStripStyle, and each combobox style gets its own.
        /// </summary>
        public KnToolStripStyle toolStripStyle = new KnToolStripStyle();
    }
}
