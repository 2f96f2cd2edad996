/*
 * Keeps an ordered list of text elements and lays them out on one line, each placed right after
 * the one before. SetPoint must run after the list or any text changes, because positions are
 * fixed only there; Draw just asks each element to draw itself.
 */
using System.Collections.Generic;
using System.Drawing;
using DorriVik.BravaTor;
using DorriVik;

namespace KNCandlestickMap
{
    public class KnTextManagement
    {
        public List<KnTextElement> textList = new List<KnTextElement>();
        public int textHeight = 20;

        /// <summary>
        /// Running x offset from the anchor point, rebuilt from 0 on each SetPoint.
        /// </summary>
        private int textEndPoint = 0;

        private KnTextStyle style = new KnTextStyle();


        public void CreateText(KnTextElement text)
        {
            textList.Add(text);
        }

        /// <summary>
        /// 销毁文本
        /// </summary>
        /// <param name="text"></param>
        public void Destroy(KnTextElement text)
        {
            textList.Remove(text);
        }

        public void DestroyAllText()
        {
            textList.Clear();
            textEndPoint = 0;
        }

        /// <summary>
        /// 当十字光标坐标改变时外部调用
        /// </summary>
        /// <param name="point"></param>
        public void SetPoint(Point point)
        {
            // Widths are measured with this manager's own style font. For example, widths of 40
            // and 55 place the first element at point.X, the second at point.X+40, and leave the
            // end offset at 95.
            textEndPoint = 0;
            foreach (KnTextElement text in textList)
            {

                // A new bitmap and Graphics are created for every text on every cursor move just
                // to measure width, and both are disposed once measured.
                SizeF size;
                using (Bitmap measureBitmap = new Bitmap(100, 100))
                using (Graphics measureGraphics = Graphics.FromImage(measureBitmap))
                {
                    size = KnFontHelper.CalculateTextSize(measureGraphics, text.tempText, style.TextFont);
                }
                text.SetTextPoint(new Point(point.X + textEndPoint, point.Y));
                // The width is truncated to int, so each fractional part is lost before the next
                // element is placed.
                textEndPoint += (int)size.Width;
            }
        }

        public void Draw(Graphics g)
        {
            foreach (KnTextElement text in textList)
            {
                text.ExecuteDraw(g,true);
            }
        }
    }
}
