/*
 * Describes how a piece of text is drawn: its colours, fonts, gaps and StringFormat, plus the
 * brush and pen built from those colours. Setting TextColor, BorderColor or FillColor, or loading
 * their Xml companions, rebuilds the matching brush or pen, so drawing code can use TextBrush,
 * BorderPen and RectBrush directly. Brushes and pens are XmlIgnore and are recreated from the
 * saved colours. Copy builds a new style through the same setters.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 文本样式类
    /// </summary>
    [Serializable]
    public class KnTextStyle
    {
        /// <summary>
        /// 文本样式构造器
        /// </summary>
        public KnTextStyle()
        {
            //文本格式
            textFormat.Alignment = StringAlignment.Near;
            // Field initializers run before this body, so textFormat already holds a new
            // StringFormat here. Text starts at the near edge and is centred vertically.
            textFormat.LineAlignment = StringAlignment.Center;
        }

        private int textGap = 0;
        /// <summary>
        /// 文本的间距
        /// </summary>
        public int TextGap
        {
            get { return textGap; }
            set { textGap = value; }
        }

        private int valueGap = 0;
        /// <summary>
        /// 值文本的间距
        /// </summary>
        public int ValueGap
        {
            get { return valueGap; }
            set { valueGap = value; }
        }

        private string text = string.Empty;
        /// <summary>
        /// 文本内容
        /// </summary>
        [XmlIgnore]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private Color textColor = Color.White;
        /// <summary>
        /// 文本颜色
        /// </summary>
        [XmlIgnore]
        public Color TextColor
        {
            get { return textColor; }
            set {
                // Skipping an equal colour avoids creating a new SolidBrush on every redundant
                // assignment. textBrush and textColor change together, so the brush paints the
                // colour this property reports unless TextBrush is replaced directly.
                if (textColor == value) return;
                textBrush = new SolidBrush(value);
                textColor = value; }
        }

        [XmlElement("TextColor")]
        public string XmlTextColor
        {
            // Unlike the TextColor setter, loading always builds a new brush, even when the parsed
            // colour equals the current one.
            set
            {
                textColor = KnXmlHelper.DeserializeColor(value);
                textBrush = new SolidBrush(textColor);
            }
            get { return KnXmlHelper.SerializeColor(textColor); }
        }

        private Color borderColor = Color.Red;
        /// <summary>
        /// 文本边框颜色
        /// </summary>
        [XmlIgnore]
        public Color BorderColor
        {
            get { return borderColor; }
            set{if (borderColor == value) return;borderPen = new Pen(value);borderColor = value;}
        }

        [XmlElement("BorderColor")]
        public string XmlBorderColor
        {
            set 
            { 
                borderColor = KnXmlHelper.DeserializeColor(value);
                borderPen = new Pen(borderColor);
            }
            get { return KnXmlHelper.SerializeColor(borderColor); }
        }

        private Color fillColor = Color.Black;
        /// <summary>
        /// 文本背景填充颜色
        /// </summary>
        [XmlIgnore]
        public Color FillColor
        {
            get { return fillColor; }
            set { if (fillColor == value) return; rectBrush = new SolidBrush(value); fillColor = value; }
        }

        [XmlElement("FillColor")]
        public string XmlFillColor
        {
            set 
            { 
                fillColor = KnXmlHelper.DeserializeColor(value);
                rectBrush = new SolidBrush(fillColor);
            }
            get { return KnXmlHelper.SerializeColor(fillColor); }
        }
        private Font textFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "12" });
        /// <summary>
        /// 文本显示字体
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
            set { textFont = KnXmlHelper.DeserializeFont(value); }
            get { return KnXmlHelper.SerializeFont(textFont); }
        }



        /// <summary>
        /// Stored by reference: assigning TextFormat keeps the given object itself, so two styles
        /// holding the same StringFormat see each other's alignment changes.
        /// </summary>
        private StringFormat textFormat = new StringFormat();
        /// <summary>
        /// 绘制文本格式
        /// </summary>
        public StringFormat TextFormat
        {
            get { return textFormat; }
            set { textFormat = value; }
        }

        /// <summary>
        /// Starts as White to match the textColor default, so the brush and the colour agree before
        /// any setter runs. The same holds for borderPen (Red) and rectBrush (Black).
        /// </summary>
        private Brush textBrush = new SolidBrush(Color.White);
        /// <summary>
        /// 文本字体画刷
        /// </summary>
        [XmlIgnore]
        public Brush TextBrush
        {
            get { return textBrush;}
            set { textBrush = value; }
        }

        private Pen borderPen = new Pen(Color.Red);
        /// <summary>
        /// 文本边框画笔
        /// </summary>
        [XmlIgnore]
        public Pen BorderPen
        {
            get { return borderPen; }
            set { borderPen = value; }
        }

        private Brush rectBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// 文本背景绘制画刷
        /// </summary>
        [XmlIgnore]
        public Brush RectBrush
        {
            get { return rectBrush; }
            set { rectBrush = value; }
        }

        private Font valueFont = KnFontHelper.GetFont(new string[] { "Calibri", "16" });
        /// <summary>
        /// 值文本显示字体
        /// </summary>
        [XmlIgnore]
        public Font ValueFont
        {
            get { return valueFont; }
            set { valueFont = value; }
        }

        [XmlElement("ValueFont")]
        public KnXmlHelper.XmlFont XmlValueFont
        {
            set { valueFont = KnXmlHelper.DeserializeFont(value); }
            get { return KnXmlHelper.SerializeFont(valueFont); }
        }

        /// <summary>
        /// 拷贝自己
        /// </summary>
        public KnTextStyle Copy()
        {
            // The initializer runs the public setters after the constructor, so the brushes and
            // the pen are rebuilt only for colours that differ from the new instance's defaults.
            // For example, BorderColor Blue creates a Pen(Blue), while TextColor White keeps the
            // default white brush. Fonts pass through SerializeFont and DeserializeFont, and
            // TextFormat is the same object as this one's. A brush or pen set directly, rather
            // than through a colour, is not carried over.
            return new KnTextStyle() { BorderColor = this.BorderColor, FillColor = this.FillColor, Text = this.Text, TextColor = this.TextColor, TextFormat = this.TextFormat, TextGap = this.TextGap, ValueGap = this.ValueGap, XmlTextFont = this.XmlTextFont, XmlValueFont = this.XmlValueFont };
        }
    }
}
