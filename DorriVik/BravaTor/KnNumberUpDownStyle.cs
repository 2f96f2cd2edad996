/*
 * Holds the settings of a numeric up-down box: a border switch, the text alignment, the icon
 * width, five colours and two fonts. The bool, enum and int settings are plain read/write
 * properties that XmlSerializer writes directly. Each Color and Font is kept in a private field
 * behind an [XmlIgnore] property and is mirrored by an [XmlElement] proxy that converts through
 * KnXmlHelper. KnOrderPlateStyle holds one of these in its KnNumberUpDownStyle field, so it is
 * saved and loaded as part of that style, with field initializers supplying any value the XML
 * omits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;
// ReSharper disable All

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 数字加减框样式
    /// </summary>
    [Serializable]
    public class KnNumberUpDownStyle
    {
        private bool isDrawBorder = true;
        /// <summary>
        /// HorizontalAlignment is the Windows Forms enum. XmlSerializer stores it by member name,
        /// so the default is written as Right.
        /// </summary>
        private HorizontalAlignment textAlign = HorizontalAlignment.Right;

        /// <summary>
        /// 是否绘制边框
        /// </summary>
        public bool IsDrawBorder
        {
            // No XmlElement attribute is needed here, because XmlSerializer already handles bool,
            // enum and int properties under their own names.
            get { return isDrawBorder; }
            set { isDrawBorder = value; }
        }

        /// <summary>
        /// 文本对齐方式
        /// </summary>
        public HorizontalAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        /// <summary>
        /// A plain int with no range check, so zero or negative widths are stored and serialized as
        /// given.
        /// </summary>
        private int imageWidth = 22;

        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        //默认绘制图标区域
        private Color imageBackColor = Color.FromArgb(204, 204, 204);

        /// <summary>
        /// 图标背景
        /// </summary>
        [XmlIgnore]
        public Color ImageBackColor
        {
            get { return imageBackColor; }
            set { imageBackColor = value; }
        }

        /// <summary>
        /// The proxy shares its element name with the ignored Color property, and its getter
        /// converts the field through SerializeColor on every read.
        /// </summary>
        [XmlElement("ImageBackColor")]
        public string XmlImageBackColor
        {
            get { return KnXmlHelper.SerializeColor(imageBackColor); }
            set { imageBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color imageForeColor = Color.FromArgb(68, 68, 68);

        /// <summary>
        /// 按钮前景
        /// </summary>
        [XmlIgnore]
        public Color ImageForeColor
        {
            get { return imageForeColor; }
            set { imageForeColor = value; }
        }
        [XmlElement("ImageForeColor")]
        public string XmlImageForeColor
        {
            // Unlike the other proxies, this pair goes through the public ImageForeColor property
            // instead of the imageForeColor field. The result is the same while that property only
            // reads and writes the field, but anything added to its setter would then also run
            // during XML loading.
            get { return KnXmlHelper.SerializeColor(ImageForeColor); }
            set { ImageForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color textBackColor = Color.FromArgb(230, 230, 230);

        /// <summary>
        /// 文本框背景
        /// </summary>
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

        /// <summary>
        /// textForeColor and textBackColor are separate fields, so the text colours can be changed
        /// independently of the icon colours above.
        /// </summary>
        private Color textForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>
        /// 文本框前景
        /// </summary>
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

        private Color pnlBackColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// 外框背景
        /// </summary>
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

        /// <summary>
        /// borderColor is kept even when IsDrawBorder is false, so turning the border back on
        /// restores the stored colour.
        /// </summary>
        private Color borderColor = Color.FromArgb(170, 170, 170);

        /// <summary>
        /// 边框
        /// </summary>
         [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            get { return KnXmlHelper.SerializeColor(borderColor); }
            set { borderColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Created at construction by GetFont with three string arguments, the third being "False".
        /// The XmlTextFont setter replaces the Font as a whole.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont("宋体", "15", "False");

        /// <summary>
        /// 文本框字体
        /// </summary>
        [XmlIgnore]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }

        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// numberFont is a separate field from textFont, so the XML holds two XmlFont elements,
        /// TextFont and NumberFont.
        /// </summary>
        private Font numberFont = KnFontHelper.GetFont("Calibri", "14", "False");

        /// <summary>
        /// 数字文本框字体
        /// </summary>
         [XmlIgnore]
        public Font NumberFont
        {
            get { return numberFont; }
            set { numberFont = value; }
        }

        [XmlElement("NumberFont")]
        public KnXmlHelper.XmlFont XmlNumberFont
        {
            get { return KnXmlHelper.SerializeFont(numberFont); }
            // The DeserializeFont result is stored without any check, the same as the other font
            // proxy.
            set { numberFont = KnXmlHelper.DeserializeFont(value); }
        }
    }
}
