/*
 * Holds the look of notice content: a nested frame style and scroll-bar style, a panel background
 * colour, and a text colour and font, with XmlIgnore on the typed values and string or XmlFont
 * surrogates for XML. Setting the text colour by either route also rebuilds fontBrush, the
 * ready-made brush for drawing the text.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 布局公告所属 - 公告内容样式
    /// </summary>
    public class KnNoticeCoentntStyle
    {
        /// <summary>
        /// Both nested styles are created with their defaults here and, as public fields, are
        /// serialized as part of this object.
        /// </summary>
        public KnFrameStyle fromStyle = new KnFrameStyle();
        public KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle(); 
        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color panelBackColor = Color.Black;

        [XmlIgnore()]
        public Color PanelBackColor
        {
            // No brush is cached for the background colour; only the text colour has one.
            get { return panelBackColor; }
            set { panelBackColor = value; }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            get { return KnXmlHelper.SerializeColor(panelBackColor); }
            set { panelBackColor = KnXmlHelper.DeserializeColor(value); }
        }

        /// <summary>
        /// 文本前颜色
        /// </summary>
        private Color foreColor = Color.White;
        [XmlIgnore()]
        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                foreColor = value;
                fontBrush = new SolidBrush(value);
            }
        }

        /// <summary>
        /// 文本前颜色
        /// </summary>
        [XmlElement("ForeColor")]
        public string XmlForeColor
        {
            get { return KnXmlHelper.SerializeColor(foreColor); }
            set
            {
                // The colour is stored before the brush is built, so fontBrush uses the loaded
                // colour, not the previous one.
                foreColor = KnXmlHelper.DeserializeColor(value);
                fontBrush = new SolidBrush(foreColor);
            }
        }

        /// <summary>
        /// 文本前字体
        /// </summary>
        [XmlIgnore()]
        public Font foreFont = KnFontHelper.GetFont(new string[] { "微软雅黑", "12"});

        /// <summary>
        /// 文本前字体
        /// </summary>
        [XmlElement("ForeFont")]
        public KnXmlHelper.XmlFont XmlForeFont
        {
            get { return KnXmlHelper.SerializeFont(foreFont); }
            set { foreFont = KnXmlHelper.DeserializeFont(value); }
        }
         

        /// <summary>
        /// 文本画刷
        /// </summary>
        [XmlIgnore()]
        public Brush fontBrush = new SolidBrush(Color.White);
    }
}
