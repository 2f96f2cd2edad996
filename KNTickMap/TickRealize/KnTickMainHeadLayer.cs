/*
 * Draws the main area's header captions: the trend-line title and then the average-line title to
 * its right. SetRectange supplies the top-left corner, and each caption takes its own vertical
 * offset from its style's TextGap. Both titles are style text only; no market data is read.
 */
using System.Drawing;
using ElteRio;
using DorriVik.BravaTor;

namespace KNTickMap.TickRealize
{
    public class KnTickMainHeadLayer
    {
        private Rectangle rectangle;

        // 设置绘制区域
        public void SetRectange(Rectangle tempRect)
        {
            this.rectangle = tempRect;
        }

        // 绘制实现
        public void ExecuteDraw(Graphics graphics, KnTickStyle tickStyle)
        {
            KnTickMainStyle style = tickStyle.mainHeadStyle;

            // 计算属性值的绘制坐标并绘制分时线标题
            Point curPoint = new Point(rectangle.X, rectangle.Y + style.capTickTrend.TextGap);
            SizeF textValueSize = graphics.MeasureString(style.capTickTrend.Text, style.capTickTrend.TextFont);
            graphics.DrawString(style.capTickTrend.Text, style.capTickTrend.TextFont,
                style.capTickTrend.TextBrush, curPoint);
            // The second caption starts exactly where the first one ends, with no gap; the width
            // is truncated to int.
            curPoint.X = curPoint.X + (int)textValueSize.Width;

            // 计算属性值的绘制坐标并绘制均价线标题
            curPoint = new Point(curPoint.X, rectangle.Y + style.capAvgLine.TextGap);
            textValueSize = graphics.MeasureString(style.capAvgLine.Text, style.capAvgLine.TextFont);
            graphics.DrawString(style.capAvgLine.Text, style.capAvgLine.TextFont,
                style.capAvgLine.TextBrush , curPoint);
        }

    }
}
