/*
 * Holds the settings for a message window: an outer frame style, one button style for all its
 * buttons, width limits, margins, the image area, panel colors and the message font. Integers and
 * the image Rectangle are serialized directly. Each Color and the Font are XmlIgnore properties
 * shadowed by Xml-prefixed properties that convert the same private fields through KnXmlHelper.
 * Defaults come from the field initializers, and Copy returns a new style with the nested styles
 * copied and the remaining fields assigned.
 */
#region using

using System.Drawing;
using System.Xml.Serialization;

#endregion

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 类：消息窗口样式配置
    /// </summary>
    public class KnMessageBoxStyle
    {
        /// <summary>
        /// 外围边框样式
        /// </summary>
        public KnFrameStyle frameStyle = new KnFrameStyle();

        /// <summary>
        /// 所有按钮样式
        /// </summary>
        public KnButtonStyle buttonStyle = new KnButtonStyle();

        #region 宽度
        /// <summary>
        /// 最小宽度
        /// </summary>
        public int MinWidth
        {
            // Defaults to 250; the setter stores any int and does not compare it with MaxWidth.
            get => minWidth;
            set => minWidth = value;
        }

        /// <summary>
        /// 最大宽度
        /// </summary>
        public int MaxWidth
        {
            // Defaults to 500, twice the default MinWidth, and is stored without checks.
            get => maxWidth;
            set => maxWidth = value;
        }
        #endregion

        /// <summary>
        /// 左间距
        /// </summary>
        public int LeftMargin
        {
            // Defaults to 30.
            get => leftMargin;
            set => leftMargin = value;
        }

        /// <summary>
        /// 文本右间距
        /// </summary>
        public int TextMargin
        {
            // Defaults to 10.
            get => textMargin;
            set => textMargin = value;
        }

        /// <summary>
        /// 图片区域
        /// </summary>
        public Rectangle ImageRectangle
        {
            // Rectangle is a struct, so the getter hands back a copy: changing the members of a
            // held result, such as its Width, does not alter the stored area until the whole
            // Rectangle is assigned back. Defaults to X 10, Y 10, width 40, height 40.
            get => imageRectangle;
            set => imageRectangle = value;
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelBackColor
        {
            // Defaults to white, 255, 255, 255.
            get => panelBackColor;
            set => panelBackColor = value;
        }

        /// <summary>
        /// XML背景颜色
        /// </summary>
        [XmlElement("PanelBackColor")]
        public string XmlPanelBackColor
        {
            // Written to XML under PanelBackColor; setting it replaces the same field that
            // PanelBackColor reads.
            get => KnXmlHelper.SerializeColor(panelBackColor);
            set => panelBackColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 前景颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelForeColor
        {
            // Defaults to 51, 51, 51.
            get => panelForeColor;
            set => panelForeColor = value;
        }

        /// <summary>
        /// XML前景颜色
        /// </summary>
        [XmlElement("PanelForeColor")]
        public string XmlPanelForeColor
        {
            // String form of PanelForeColor.
            get => KnXmlHelper.SerializeColor(panelForeColor);
            set => panelForeColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 边框颜色
        /// </summary>
        [XmlIgnore]
        public Color PanelBorderColor
        {
            // Defaults to a light gray of 187, 187, 187.
            get => panelBorderColor;
            set => panelBorderColor = value;
        }

        /// <summary>
        /// XML边框颜色
        /// </summary>
        [XmlElement("PanelBorderColor")]
        public string XmlPanelBorderColor
        {
            // String form of PanelBorderColor.
            get => KnXmlHelper.SerializeColor(panelBorderColor);
            set => panelBorderColor = KnXmlHelper.DeserializeColor(value);
        }

        /// <summary>
        /// 字体
        /// </summary>
        [XmlIgnore]
        public Font MessageFont
        {
            // Returns the held Font reference. Copy passes this same reference to the new style,
            // so both styles then point at one Font object.
            get => messageFont;
            set => messageFont = value;
        }

        /// <summary>
        /// XML字体
        /// </summary>
        [XmlElement("MessageFont")]
        public KnXmlHelper.XmlFont XmlMessageFont
        {
            // On load, the setter swaps in the Font built by DeserializeFont; if that call throws,
            // the field keeps its earlier Font.
            get => KnXmlHelper.SerializeFont(messageFont);
            set => messageFont = KnXmlHelper.DeserializeFont(value);
        }
               
        /// <summary>
        /// 消息窗口最小宽度
        /// </summary>
        private int minWidth = 250;

        /// <summary>
        /// 消息窗口最大宽度
        /// </summary>
        private int maxWidth = 500;

        /// <summary>
        /// 左间距
        /// </summary>
        private int leftMargin = 30;

        /// <summary>文本右间距
        /// </summary>
        private int textMargin = 10;

        /// <summary>
        /// 图片区域
        /// </summary>
        private Rectangle imageRectangle = new Rectangle(10, 10, 40, 40);

        /// <summary>面板背景颜色
        /// </summary>
        private Color panelBackColor = Color.FromArgb(255, 255, 255);

        /// <summary>面板前景颜色
        /// </summary>
        private Color panelForeColor = Color.FromArgb(51, 51, 51);

        /// <summary>面板边线颜色
        /// </summary>
        private Color panelBorderColor = Color.FromArgb(187, 187, 187);

        /// <summary>消息字体
        /// </summary>
        private Font messageFont = KnFontHelper.GetFont("宋体", "12");

        /// <summary>
        /// Copy
        /// </summary>
        /// <returns></returns>
        public KnMessageBoxStyle Copy()
        {
            #region 代码
            // The object initializer sets every field of the result from this instance; the frame
            // and button styles are copies of their own.
            return new KnMessageBoxStyle
            {
                frameStyle = frameStyle.Copy(),
                buttonStyle = buttonStyle.Copy(),
                minWidth = minWidth,
                maxWidth = maxWidth,
                leftMargin = leftMargin,
                textMargin = textMargin,
                imageRectangle = imageRectangle,
                messageFont = messageFont,
                panelBackColor = panelBackColor,
                panelForeColor = panelForeColor,
                panelBorderColor = panelBorderColor
            };
            #endregion
        }

    }
}
