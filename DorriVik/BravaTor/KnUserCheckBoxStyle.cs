/*
 * Holds the colours, font and tick-box sizes for a custom check box, each with a default, in a
 * shape XmlSerializer can read and write. Each colour and the font sit in a private field behind
 * an XmlIgnore typed property for code. An XmlElement twin converts that field through
 * KnXmlHelper, so both views edit one value. Copy produces a second instance that carries each
 * setting.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 用户自定义复选框的样式
    /// </summary>
    public class KnUserCheckBoxStyle
    {
        /// <summary>
        /// Three-argument FromArgb gives an opaque colour, and only the string twin below appears
        /// in the XML.
        /// </summary>
        private Color controlBackColor = Color.FromArgb(240, 240, 240); //控件的背景色
        [XmlIgnore]
        public Color ControlBackColor
        {
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        [XmlElement("ControlBackColor")]
        public string XmlControlBackColor
        {
            // The getter formats the field with SerializeColor on each read. The setter parses
            // text with DeserializeColor straight into the same field.
            get { return KnXmlHelper.SerializeColor(controlBackColor); }
            set { controlBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color textForeColor = Color.FromArgb(0, 0, 0);//文字的前景色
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

        /// <summary>
        /// The default (0, 0, 0) equals textForeColor, so selected and unselected text look the
        /// same until one of them is changed.
        /// </summary>
        private Color textSelectForeColor = Color.FromArgb(0, 0, 0);//文字选择时的前景色
        [XmlIgnore]
        public Color TextSelectForeColor
        {
            get { return textSelectForeColor; }
            set { textSelectForeColor = value; }
        }
        [XmlElement("TextSelectForeColor")]
        public string XmlTextSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(textSelectForeColor); }
            set { textSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// Each instance builds its own default Font through KnFontHelper.GetFont, from a family
        /// name and size passed as strings.
        /// </summary>
        private Font textFont = KnFontHelper.GetFont(new string[] { "宋体", "12" });
        /// <summary>
        /// 文字的字体
        /// </summary>
        [XmlIgnore]
        public System.Drawing.Font TextFont
        {
            get { return textFont; }
            set { textFont = value; }
        }
        /// <summary>
        /// The getter builds an XmlFont from textFont on every read. The setter stores whatever
        /// DeserializeFont returns.
        /// </summary>
        [XmlElement("TextFont")]
        public KnXmlHelper.XmlFont XmlTextFont
        {
            get { return KnXmlHelper.SerializeFont(textFont); }
            set { textFont = KnXmlHelper.DeserializeFont(value); }
        }

        /// <summary>
        /// The two int sizes carry no XmlIgnore, so XmlSerializer writes them under their property
        /// names. No range check is applied.
        /// </summary>
        private int tickBoxWidth = 13;//选择框的宽度
        public int TickBoxWidth
        {
            get { return tickBoxWidth; }
            set { tickBoxWidth = value; }
        }

        private int tickBoxMargin = 5;//选择框的边距

        public int TickBoxMargin
        {
            get { return tickBoxMargin; }
            set { tickBoxMargin = value; }
        }

        private Color tickBackColor = Color.FromArgb(255, 255, 255);//选择框的背景色
        [XmlIgnore]
        public Color TickBackColor
        {
            get { return tickBackColor; }
            set { tickBackColor = value; }
        }
        [XmlElement("TickBackColor")]
        public string XmlTickBackColor
        {
            get { return KnXmlHelper.SerializeColor(tickBackColor); }
            set { tickBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color tickSelectBackColor = Color.FromArgb(255, 255, 255);//选择框选择时的背景色
        [XmlIgnore]
        public Color TickSelectBackColor
        {
            get { return tickSelectBackColor; }
            set { tickSelectBackColor = value; }
        }
        [XmlElement("TickSelectBackColor")]
        public string XmlTickSelectBackColor
        {
            get { return KnXmlHelper.SerializeColor(tickSelectBackColor); }
            set { tickSelectBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color tickForeColor = Color.FromArgb(0, 0, 0);//选择框的前景色
        [XmlIgnore]
        public Color TickForeColor
        {
            get { return tickForeColor; }
            set { tickForeColor = value; }
        }
        [XmlElement("TickForeColor")]
        public string XmlTickForeColor
        {
            get { return KnXmlHelper.SerializeColor(tickForeColor); }
            set { tickForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// The default (95, 188, 255) matches tickBoxSelectBorderColor, so by default the selected
        /// tick and its border share one colour.
        /// </summary>
        private Color tickSelectForeColor = Color.FromArgb(95, 188, 255);//选择框选择时的前景色
        [XmlIgnore]
        public Color TickSelectForeColor
        {
            get { return tickSelectForeColor; }
            set { tickSelectForeColor = value; }
        }
        [XmlElement("TickSelectForeColor")]
        public string XmlTickSelectForeColor
        {
            get { return KnXmlHelper.SerializeColor(tickSelectForeColor); }
            set { tickSelectForeColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color tickBoxBorderColor = Color.FromArgb(51, 51, 51);//选择框的边框色
        [XmlIgnore]
        public Color TickBoxBorderColor
        {
            get { return tickBoxBorderColor; }
            set { tickBoxBorderColor = value; }
        }
        [XmlElement("TickBoxBorderColor")]
        public string XmlTickBoxBorderColor
        {
            get { return KnXmlHelper.SerializeColor(tickBoxBorderColor); }
            set { tickBoxBorderColor = KnXmlHelper.DeserializeColor(value); }
        }

        private Color tickBoxSelectBorderColor = Color.FromArgb(95, 188, 255);//选择框选择时的边框色
        [XmlIgnore]
        public Color TickBoxSelectBorderColor
        {
            get { return tickBoxSelectBorderColor; }
            set { tickBoxSelectBorderColor = value; }
        }
        [XmlElement("TickBoxSelectBorderColor")]
        public string XmlTickBoxSelectBorderColor
        {
            get { return KnXmlHelper.SerializeColor(tickBoxSelectBorderColor); }
            set { tickBoxSelectBorderColor = KnXmlHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// Returns a new instance with all twelve settings transferred from this one.
        /// </summary>
        public KnUserCheckBoxStyle Copy()
        {
            KnUserCheckBoxStyle target = new KnUserCheckBoxStyle();
            // Colours are structs, so these assignments copy the values.
            target.ControlBackColor = this.ControlBackColor;
            target.TextForeColor = this.TextForeColor;
            target.TextSelectForeColor = this.TextSelectForeColor;
            // Font is a reference type and is assigned directly here, so the source and the copy
            // hold the same Font object. The calendar style's Copy instead sends its fonts through
            // the Xml twins.
            target.TextFont = this.TextFont;
            target.TickBoxWidth = this.TickBoxWidth;
            target.TickBoxMargin = this.TickBoxMargin;
            target.TickBackColor = this.TickBackColor;
            target.TickSelectBackColor = this.TickSelectBackColor;
            target.TickForeColor = this.TickForeColor;
            target.TickSelectForeColor = this.TickSelectForeColor;
            target.TickBoxBorderColor = this.TickBoxBorderColor;
            target.TickBoxSelectBorderColor = this.TickBoxSelectBorderColor;
            return target;
        }
    }
}
