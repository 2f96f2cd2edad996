/*
 * Default look and layout values for KnMessageBox: nested frame and button styles, width bounds,
 * margin, icon box, panel colours and message font. KnMessageBox creates one with these defaults
 * and reads it when styling, sizing and painting.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace KnVersionUpdate.KnVersionMessageBox
{
    /// <summary>
    /// KnMessageBox样式
    /// </summary>
    public class KnMessageBoxStyle
    {
        public KnVersionFrameStyle frameStyle = new KnVersionFrameStyle();
        public KnVersionButtonStyle buttonStyle = new KnVersionButtonStyle();

        /// <summary>
        /// With the defaults, GetClientWidth keeps the window between 300 and 600 pixels wide.
        /// </summary>
        private int minWidth = 300;
        public int MinWidth
        {
            get { return this.minWidth; }
            set { this.minWidth = value; }
        }

        private int maxWidth = 600;
        public int MaxWidth
        {
            get { return this.maxWidth; }
            set { this.maxWidth = value; }
        }

        /// <summary>
        /// Used as the icon's left offset and counted three times in the width sum, so raising it
        /// by 1 widens an unclamped box by 3.
        /// </summary>
        private int margin = 15;
        /// <summary>
        /// 边距
        /// </summary>
        public int Margin
        {
            get { return this.margin; }
            set { this.margin = value; }
        }

        /// <summary>
        /// KnMessageBox reads only Width and Height, for the text offset and icon centring.
        /// </summary>
        private Rectangle imageRectangle = new Rectangle(10, 10, 40, 40);
        /// <summary>
        /// 图片大小
        /// </summary>
        public Rectangle ImageRectangle
        {
            get { return this.imageRectangle; }
            set { this.imageRectangle = value; }
        }

        private Color panelBackColor = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// 面板背景色
        /// </summary>
        public Color PanelBackColor
        {
            get { return this.panelBackColor; }
            set { this.panelBackColor = value; }
        }

        private Color panelForeColor = Color.FromArgb(51, 51, 51);
        /// <summary>
        /// 面板前景色
        /// </summary>
        public Color PanelForeColor
        {
            get { return this.panelForeColor; }
            set { this.panelForeColor = value; }
        }

        /// <summary>
        /// Marked XmlIgnore, as is MessageFont, so XmlSerializer neither writes nor reads it and a
        /// deserialized style keeps this default.
        /// </summary>
        private Color panelBorderColor = Color.FromArgb(187, 187, 187);
        /// <summary>
        /// 面板边框色
        /// </summary>
        [XmlIgnore]
        public Color PanelBorderColor
        {
            get { return this.panelBorderColor; }
            set { this.panelBorderColor = value; }
        }

        private Font messageFont = new Font("宋体", 9f);
        /// <summary>
        /// 消息文字字体
        /// </summary>
        [XmlIgnore]
        public Font MessageFont
        {
            get { return this.messageFont; }
            set { this.messageFont = value; }
        }

        /// <summary>
        /// 返回Style的复本
        /// </summary>
        public KnMessageBoxStyle Copy()
        {
            // Only these five fields carry over. The copy's widths, margin, icon box and font are
            // its own initializer defaults, not the source's values.
            return new KnMessageBoxStyle
                   {
                        frameStyle = this.frameStyle,
                        buttonStyle = this.buttonStyle,
                        panelBackColor = this.panelBackColor,
                        panelForeColor = this.panelForeColor,
                        panelBorderColor = this.panelBorderColor,
                   };
        }
    }
}
