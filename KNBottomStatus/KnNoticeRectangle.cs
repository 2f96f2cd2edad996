/*
 * Paints the notice area of the status bar by clearing its rectangle to the background colour and
 * drawing the trumpet image near the left edge at the size given by the style. Callers can move
 * the area, read its bounds back, and replace the image or flicker flag between repaints.
 */
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace KNBottomStatus
{
    public class KnNoticeRectangle
    {
        private Rectangle rectangle;
        private KNTNoticeField notice;
        private bool needFlicker = false;
        private Image trumpetImage;

        public KnNoticeRectangle(Rectangle tempRect, Image tempImage)
        {
            rectangle = tempRect;
            trumpetImage = tempImage;
        }

        public void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;
        }

        public Rectangle GetRectangle()
        {
            return rectangle;
        }

        public void SettrumpetImage(Image trumpetImage)
        {
            this.trumpetImage = trumpetImage;
        }

        public void SetFlicker(bool flicker)
        {
            needFlicker = flicker;
        }

        public void Draw(Graphics g, KnBottomStatusStyle style)
        {
            g.SetClip(rectangle);
            g.Clear(style.BottomStatusBackColor);
            Color color = needFlicker ? style.BottomNoticeFlickerForeColor : style.BottomNoticeForeColor;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            // The image sits 3 px from the left edge and is centred vertically with a small
            // downward shift: Height 25 and image height 16 give Y + (25 - 16 + 3) / 2 = Y + 6.
            g.DrawImage(trumpetImage, rectangle.X + 3, rectangle.Y + (rectangle.Height - style.NoticeImageHeight + 3) / 2, style.NoticeImageWidth, style.NoticeImageHeight);
            format.Dispose();
        }
    }
}
