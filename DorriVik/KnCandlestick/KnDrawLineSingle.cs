/*
 * Holds the data of one conditional order line: direction, price, offset, volume and condition ID.
 * It draws that line and its label using a KnConditionLineStyle. The caller supplies the end
 * points, the label anchor and the price format. SetStyle swaps the style, and a default style is
 * used until then.
 */
using System.Drawing;
using DorriVik.BravaTor;

namespace DorriVik.KnCandlestick
{
    public class KnDrawLineSingle
    {
        public KNTDirection direction;
        public double price;
        public KNTOffset offset;
        public int volume;
        public string conditionID;
        /// <summary>
        /// 初始话Line线风格
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnConditionLineStyle style)
        {
            this.style = style;
        }
        /// <summary>
        /// 画图
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public void DrawLine(Graphics graphics,Point p1, Point p2)
        {
            // Uses the same style pen that later outlines the label box.
            graphics.DrawLine(style.DrawLineSinglePen, p1, p2);
        }
        /// <summary>
        /// 画文字区域
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="point"></param>
        /// <param name="minPrice"></param>
        public void DrawString(Graphics graphics,Point point,string minPrice)
        {
            // The label is 画, then the direction and open/close texts from KnEnumReflection, then
            // the volume followed by 手. The price is appended only when this is not a start or end
            // line.
            string text = "画 "+KnEnumReflection.ReflectionDirection(direction)+KnEnumReflection.ReflectionOpenClose(offset)+volume.ToString()+"手";
            // minPrice is used as the numeric format string for the price.
            string priceText="  "+price.ToString(minPrice);
            if (!isStartOrEnd)
            {
               text=text+priceText ; 
            }
            SizeF textSize = KNDrawLibrary.CalculateTextSize(graphics, text, style.TextFont);
            // The box starts 1 px right of the point, with its bottom edge at point.Y, and is 20
            // px wider than the text. For an 80×14 text at (100, 50), the box is at (101, 36),
            // size 100×14.
            Rectangle rect = new Rectangle(point.X + 1, point.Y - (int)textSize.Height, (int)textSize.Width + 20, (int)textSize.Height);
            graphics.FillRectangle(style.BackBrush,rect );
            graphics.DrawRectangle(style.DrawLineSinglePen, rect);
            // The text is laid out inside the box rectangle.
            graphics.DrawString(text, style.TextFont, style.DrawLineSingBrush,rect);
        }
        public bool isStartOrEnd = false;
        /// <summary>
        /// Created up front so that drawing works before SetStyle is called.
        /// </summary>
        private KnConditionLineStyle style=new KnConditionLineStyle();
    }
}
