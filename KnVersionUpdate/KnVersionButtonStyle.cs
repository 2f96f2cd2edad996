/*
 * Holds the colours and font that KnVersionButton reads on every paint, each kept in a field that
 * already has its default value. The button stores an instance by reference, and its ParentChanged
 * handler writes to ControlBackColor and ButtonBackColor. Any button sharing one instance
 * therefore sees the same changes.
 */
using System.Drawing;

namespace KnVersionUpdate
{
    /// <summary>
    /// 指定 KnVersionButton 控件的样式
    /// </summary>
    public class KnVersionButtonStyle
    {
        /// <summary>
        /// 获得或指定控件背景底色
        /// </summary>
        public Color ControlBackColor
        {
            // Used as the background outside the cut corners only when the button has no parent.
            get { return controlBackColor; }
            set { controlBackColor = value; }
        }
        /// <summary>
        /// 获得或指定按钮时背景色
        /// </summary>
        public Color ButtonBackColor
        {
            get { return buttonBackColor; }
            set { buttonBackColor = value; }
        }
        /// <summary>
        /// 获得或指定按钮正常的前景色
        /// </summary>
        public Color ButtonForeColor
        {
            get { return buttonForeColor; }
            set { buttonForeColor = value; }
        }
        /// <summary>
        /// 获得或指定鼠标移动的背景色
        /// </summary>
        public Color ButtonMouseBackColor
        {
            // Swapped in for ButtonBackColor while the mouse is over the button.
            get { return buttonMouseBackColor; }
            set { buttonMouseBackColor = value; }
        }
        /// <summary>
        /// 获得或指定鼠标移动时的前景色
        /// </summary>
        public Color ButtonMouseForeColor
        {
            get { return buttonMouseForeColor; }
            set { buttonMouseForeColor = value; }
        }
        /// <summary>
        /// 获得或指定按钮边框的颜色
        /// </summary>
        public Color ButtonBorderColor
        {
            get { return buttonBorderColor; }
            set { buttonBorderColor = value; }
        }
        /// <summary>
        /// 获得或指定按钮按钮文本显示的字体，默认宋体 11号
        /// </summary>
        public Font ButtonTextFont
        {
            get { return buttonTextFont; }
            set { buttonTextFont = value; }
        }

        /// <summary>
        /// The defaults are greys, except the pale blue hover fill. The normal and hover text
        /// colours are the same, so by default only the fill changes on hover.
        /// </summary>
        Color controlBackColor = Color.FromArgb(240, 240, 240);
        Color buttonBackColor = Color.FromArgb(187, 187, 187);
        Color buttonForeColor = Color.FromArgb(51, 51, 51);
        Color buttonMouseBackColor = Color.FromArgb(198, 217, 240);
        Color buttonMouseForeColor = Color.FromArgb(51, 51, 51);
        Color buttonBorderColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Size 11 in the Font constructor's default unit, points.
        /// </summary>
        Font buttonTextFont = new Font("宋体", 11);
    }
}
