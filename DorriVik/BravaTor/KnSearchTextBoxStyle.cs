/*
 * Holds the settings of a search text box: text alignment, the size of the small search image,
 * five colours and a text font, each with a default. Colours and the font are stored once in a
 * private field and exposed twice. A typed property is skipped by XmlSerializer, while a string or
 * KnXmlHelper.XmlFont property is read and written by it, converting through KnXmlHelper. The
 * alignment and the two image sizes are plain properties that XmlSerializer handles without
 * conversion.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 搜索框配置实体类
    /// </summary>
    public class KnSearchTextBoxStyle
    {
        /// <summary>
        /// 字体的对齐方式
        /// </summary>
        private GridColumnAlignment textAlign = GridColumnAlignment.Left;
        /// <summary>
        /// No XML attribute, so XmlSerializer writes it as a TextAlign element; the default is
        /// Left.
        /// </summary>
        public GridColumnAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        /// <summary>
        /// 搜索框中的小搜索图标的宽度
        /// </summary>
        private int imageWidth = 20;
        /// <summary>
        /// Width of the search image, default 20, paired with ImageHeight below, also 20; both are
        /// stored as given.
        /// </summary>
        public int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        /// <summary>
        /// 搜索框中的小搜索图标的长度
        /// </summary>
        private int imageHeight = 20;
        public int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        /// <summary>
        /// 搜索框控件的背景颜色
        /// </summary>
        private Color controlBackColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// XmlSerializer skips this typed property; XmlControlBackColor below carries the same
        /// field to and from XML.
        /// </summary>
        [XmlIgnoreAttribute]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        /// <summary>
        /// Setting this during deserialization overwrites the default of 240,240,240 held in the
        /// field.
        /// </summary>
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 搜索框背景颜色
        /// </summary>
        private Color textBackColor = Color.FromArgb(255, 255, 255);
        [XmlIgnoreAttribute]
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
        /// 搜索框内字体颜色
        /// </summary>
        private Color textForeColor = Color.FromArgb(0, 0, 0);
        [XmlIgnoreAttribute]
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

        /// <summary>
        /// 搜索框边框颜色
        /// </summary>
        private Color textBorderColor = Color.FromArgb(122, 122, 122);
        [XmlIgnoreAttribute]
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

        /// <summary>
        /// 图章颜色
        /// </summary>
        private Color searchColor = Color.FromArgb(255, 255, 255);
        [XmlIgnoreAttribute]
        public Color SearchColor
        {
            get { return searchColor; }
            set { searchColor = value; }
        }
        [XmlElement("SearchColor")]
        public string XmlSearchColor
        {
            get { return KnXmlHelper.SerializeColor(searchColor); }
            set { searchColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 字体样式
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "13" });
        /// <summary>
        /// The default font is built by KnFontHelper.GetFont from a two-element string array;
        /// XmlSerializer skips this property and uses XmlTextFont instead.
        /// </summary>
        [XmlIgnoreAttribute]
        public Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            // Deserializing replaces the font object held in textFont, so TextFont then returns
            // the rebuilt font.
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }
    }
}
