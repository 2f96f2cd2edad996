/*
 * Paints a status-bar area with two connection indicators, each an image plus a fixed label, split
 * by a vertical divider, and maps a mouse X coordinate to the indicator under it. Callers set the
 * bounds or swap either image through the setters, then call Draw on each repaint.
 * VerifyMousePosition reuses the X offsets 5, 90 and 110 that Draw lays out with, so moving an
 * element in Draw needs the matching change there.
 */
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;

namespace KNBottomStatus
{
    public class KnConnRectangle
    {
        private Rectangle rectangle;
        private Image tradeImage;
        private Image marketImage;

        public KnConnRectangle(Rectangle tempRect, Image tempTradeImage, Image tempMarketImage)
        {
            rectangle = tempRect;
            tradeImage = tempTradeImage;
            marketImage = tempMarketImage;
        }

        public void SetTradeImage(Image tempTradeImage)
        {
            tradeImage = tempTradeImage;
        }

        public void SetMarketImage(Image tempMarketImage)
        {
            marketImage = tempMarketImage;
        }

        public void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        public Rectangle GetRectangle()
        {
            return rectangle;
        }

        public void Draw(Graphics g, KnBottomStatusStyle style)
        {
            // Clipping first limits the following Clear to this rectangle, so the rest of the
            // status bar keeps its pixels.
            g.SetClip(rectangle);
            g.Clear(style.BottomStatusBackColor);
            g.DrawImage(tradeImage, rectangle.X + 5, rectangle.Y + 5, style.BottomStatusConnectedImageWidth, style.BottomStatusConnectedImageHeight);
            using (SolidBrush brush = new SolidBrush(style.BottomStatusForeColor)) g.DrawString("交易主机", style.BottomStatusConnectedFont, brush, rectangle.X + style.BottomStatusConnectedImageWidth + 5, 8);
            using (Pen pen = new Pen(style.DivisionLeftColor)) g.DrawLine(pen, new Point(rectangle.X + 90, rectangle.Y + 5), new Point(rectangle.X + 90, rectangle.Height - 5));
            using (Pen pen = new Pen(style.DivisionRightColor)) g.DrawLine(pen, new Point(rectangle.X + 90, rectangle.Y + 5), new Point(rectangle.X + 90, rectangle.Height - 5));
            g.DrawImage(marketImage, rectangle.X + 110, rectangle.Y + 5, style.BottomStatusConnectedImageWidth, style.BottomStatusConnectedImageHeight);
            using (SolidBrush brush = new SolidBrush(style.BottomStatusForeColor)) g.DrawString("行情主机", style.BottomStatusConnectedFont, brush, rectangle.X + style.BottomStatusConnectedImageWidth + 110, 8);
        }

        public int VerifyMousePosition(Point point)
        {
            // Only X is tested, against bounds that exclude their ends: with rectangle.X = 200, X
            // 250 gives 1, X 300 (between the divider at 290 and the second image at 310) gives 0,
            // and X 320 or anything further right gives 2.
            if ((point.X > rectangle.X + 5) && (point.X < rectangle.X + 90)) return 1;
            if (point.X > rectangle.X + 110) return 2;
            return 0;
        }
    }
}
