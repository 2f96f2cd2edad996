/*
 * Draws the volume caption for the assist area at the stored rectangle's left edge, 2 pixels below
 * its top, using the caption text, font and brush from the style. SetRectange must run first so
 * that the position is not the default empty rectangle.
 */
using System.Drawing;
using ElteRio;
using DorriVik.BravaTor;

namespace KNTickMap.TickRealize
{
    public class KnTickAssistHeadLayer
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
            KnTickAssistStyle style = tickStyle.assistHeadStyle;

            // 计算属性值的绘制坐标并绘制成交量标题
            Point curPoint = new Point(rectangle.X, rectangle.Y + 2);
            SizeF textValueSize = graphics.MeasureString(style.capVolume.Text, style.capVolume.TextFont);
            graphics.DrawString(style.capVolume.Text, style.capVolume.TextFont,
                style.capVolume.TextBrush, curPoint);
        }
    }
}
