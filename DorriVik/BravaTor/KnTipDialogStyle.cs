/*
 * Holds the look of a tip dialog: a frame style, panel back and border colours, the message font
 * and its text colour, a button style and a checkbox style. Colours sit behind XmlIgnore Color
 * properties and are serialized through Xml* string properties, and the font goes through
 * KnXmlHelper's XmlFont wrapper. Unlike the chart styles, the panel colours have no drawing object
 * behind them; only the text colour keeps a SolidBrush in step.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace DorriVik.BravaTor
{
    public class KnTipDialogStyle
    {
        public KnFrameStyle fromStyle = new KnFrameStyle();

        /// <summary>
        /// panel的背景颜色
        /// </summary>
        private Color panelBackColor = Color.FromArgb(255, 255, 255);

        [XmlIgnore()]
        public Color PanelBackColor
        {
            get
            {
                return panelBackColor;
            }
            set
            {
                panelBackColor = value;
            }
        }
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(panelBackColor);
            }
            set
            {
                panelBackColor = KnXmlHelper.DeserializeColor(value);
            }
        }
        /// <summary>
        /// panel的边框颜色
        /// </summary>
        private Color panelBorderColor = Color.FromArgb(187, 187, 187);

        [XmlIgnore()]
        public Color PanelBorderColor
        {
            get
            {
                return panelBorderColor;
            }
            set
            {
                panelBorderColor = value;
            }
        }
        [XmlElement("PanelBorderColor")]
        public string XmlPanelBorderColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(panelBorderColor);
            }
            set
            {
                panelBorderColor = KnXmlHelper.DeserializeColor(value);
            }
        }

        /// <summary>
        /// 消息框字体
        /// </summary>
        [XmlIgnore()]
        public Font messageFont = KnFontHelper.GetFont("微软雅黑", "12");

        /// <summary>
        /// 消息框字体
        /// </summary>
        [XmlElement("MessageFont")]
        public KnXmlHelper.XmlFont XmlMessageFont
        {
            // Converts the Font to an XmlFont on every read, so the XML holds that wrapper rather
            // than the XmlIgnore GDI+ Font.
            get
            {
                return KnXmlHelper.SerializeFont(messageFont);
            }
            set
            {
                // Replaces messageFont with a Font rebuilt from the wrapper.
                messageFont = KnXmlHelper.DeserializeFont(value);
            }
        }
        /// <summary>
        /// 消息字体画笔
        /// </summary>
        [XmlIgnore()]
        public Brush FontBrush = new SolidBrush(Color.FromArgb(77, 77, 77));

        /// <summary>
        /// 消息字体颜色
        /// </summary>
        private Color fontColor = Color.FromArgb(77, 77, 77);

        [XmlIgnore()]
        public Color FontColor
        {
            get
            {
                return fontColor;
            }
            set
            {
                // No equality check: every set, even of the same colour, allocates a new
                // SolidBrush so FontBrush follows fontColor.
                fontColor = value;
                FontBrush = new SolidBrush(fontColor);
            }
        }
        [XmlElement("FontColor")]
        public string XmlFontColor
        {
            get
            {
                return KnXmlHelper.SerializeColor(fontColor);
            }
            set
            {
                // Same brush rebuild as FontColor, applied when the colour is read from XML.
                fontColor = KnXmlHelper.DeserializeColor(value);
                FontBrush = new SolidBrush(fontColor);
            }
        }

        /// <summary>
        /// 按钮风格
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();

        public KnUserCheckBoxStyle checkBoxStyle = new KnUserCheckBoxStyle();
    }
}
