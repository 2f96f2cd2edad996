/*
 * Holds one text string, built by joining a head and a data part, and draws it at the point last
 * given to SetTextPoint, using this element's own KnTextStyle.
 */
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace KNCandlestickMap
{
    /// <summary>
    /// 对单个文本属性以及绘制模块的定义
    /// </summary>
    public class KnTextElement
    {
        private Rectangle rectangle;
        public string tempText = string.Empty;

        private KnTextStyle style = new KnTextStyle();

        private Point textPoint = new Point();

        public KnTextElement(string textHead, string textData)
        {
            // UpdateText rebuilds the string the same way, so later draws show the new text; the
            // next layout pass places it by its new width.
            tempText = textHead + textData;
        }

        public void SetTextPoint(Point point)
        {
            textPoint = point;
            rectangle.X = point.X;
            rectangle.Y = point.Y;
        }

        /// <summary>
        /// 设置文本颜色
        /// </summary>
        /// <param name="color"></param>
        public void SetTextColor(Color color)
        {
            style.TextColor = color;
        }

        /// <summary>
        /// 更新文本内容
        /// </summary>
        /// <param name="textHead"></param>
        /// <param name="textData"></param>
        public void UpdateText(string textHead,string textData)
        {
            tempText = textHead + textData;
        }

        /// <summary>
        /// 执行绘制
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="isDrawCross"></param>
        public void ExecuteDraw(Graphics graphics,bool isDrawCross)
        {
            // Draws at textPoint, which is (0,0) until SetTextPoint is called.
            graphics.DrawString(tempText, style.TextFont, style.TextBrush, textPoint);
        }
    }
}
