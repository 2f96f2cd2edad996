/*
 * Holds the look of a prompt box: panel background and text colors, plus a nested frame style and
 * button style. Each color is a private field behind an XmlIgnore Color property, with an
 * Xml-prefixed string property converted by KnXmlHelper for serialization. The two public style
 * fields serialize as nested elements. Copy builds a new style from the current one.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace DorriVik.BravaTor
{
    /// <summary>
    /// 提示框样式
    /// </summary>
    public class KnPromptBoxStyle
    {
        #region Public属性
        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlIgnore]
        public Color PnlBackColor
        {
            set
            {
                // The color is only stored; no brush is cached from it.
                pnlBackColor = value;
            }
            get
            {
                return pnlBackColor;
            }
        }

        /// <summary>
        /// 背景颜色
        /// </summary>
        [XmlElement("PnlBackColor")]
        public string XmlPnlBackColor
        {
            set
            {
                // Loading the PnlBackColor element writes the same field, so PnlBackColor returns
                // the loaded color.
                pnlBackColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(pnlBackColor);
            }
        }
        /// <summary>
        /// 文本颜色
        /// </summary>
        [XmlIgnore]
        public Color PnlForeColor
        {
            set
            {
                // Panel text color, (51,51,51) by default.
                pnlForeColor = value;
            }
            get
            {
                return pnlForeColor;
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        [XmlElement("PnlForeColor")]
        public string XmlPnlForeColor
        {
            set
            {
                pnlForeColor = KnXmlHelper.DeserializeColor(value);
            }
            get
            {
                return KnXmlHelper.SerializeColor(pnlForeColor);
            }
        }

        /// <summary>
        /// 框样式
        /// </summary>
        public KnFrameStyle KnPromptBoxFrameStyle = new KnFrameStyle();

        /// <summary>
        /// 按钮样式
        /// </summary>
        public KnButtonStyle KnButtonStyle = new KnButtonStyle();
        #endregion

        #region Private属性
        /// <summary>
        /// 背景颜色
        /// </summary>
        private Color pnlBackColor = Color.FromArgb(240, 240, 240);

        /// <summary>
        /// 文本颜色
        /// </summary>
        private Color pnlForeColor = Color.FromArgb(51, 51, 51);
        #endregion

        /// <summary>
        /// Returns a new style. The frame and button styles come from their own Copy methods, not
        /// shared references. The two colors are copied by value, since Color is a struct.
        /// </summary>
        public KnPromptBoxStyle Copy()
        {
            // The initializer replaces the default frame and button style instances that the new
            // object's field initializers created.
            return new KnPromptBoxStyle()
            {
                KnButtonStyle = this.KnButtonStyle.Copy(),
                KnPromptBoxFrameStyle = this.KnPromptBoxFrameStyle.Copy(),
                PnlBackColor = this.PnlBackColor,
                PnlForeColor = this.PnlForeColor
            };
        }
    }
}
