/*
 * Holds an open position: volume, profit or loss, average price, direction and hedge flag. It
 * draws the position's line and a two-part label from a KnPositionLineStyle. Buy positions use the
 * buy pen. The label box sits above the anchor for buys and below it for sells. The profit or loss
 * text is colored by its sign.
 */
using System;
using System.Drawing;
using DorriVik.BravaTor;

namespace DorriVik.KnCandlestick
{
    /// <summary>
    /// 持仓线数据及画法
    /// </summary>
    public class KnPositionLine
    {
        public int volume;
        public double profitLoss;
        public double avgPrice;
        public KNTDirection direction;
        public KNTHedgeFlag hedgeFlag;
        /// <summary>
        /// 加入持仓线的样式配置
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnPositionLineStyle style)
        {
            this.style = style;
        }
        /// <summary>
        /// 画线
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        public void DrawLine(Graphics graphics,Point p1, Point p2)
        {
            // Any exception raised while drawing is caught and ignored, so the line is simply not
            // drawn.
            try
            {
                Pen drawPen ;
                // Only Buy takes the buy pen; every other direction uses the sell pen.
                if (direction == KNTDirection.Buy)
                {
                    drawPen = style.BuyPen;
                }
                else
                {
                    drawPen = style.SellPen; 
                }
                graphics.DrawLine(drawPen,p1,p2);
            }
            catch(Exception)
            {}
        }
        public void DrawString(Graphics graphics,Point p,string minPrice)
        {
            Brush drawBrush;
            Pen pen;
            // The first part is 持, then the direction, then two spaces, then the hedge flag and
            // the volume.
            string t1 = "持 " + KnEnumReflection.ReflectionDirection(direction) + "  " + KnEnumReflection.ReflectionHedgeFlag(hedgeFlag) + volume.ToString();
            // minPrice serves as the numeric format string for the profit or loss.
            string t2 = profitLoss.ToString(minPrice);
            SizeF s1 = KNDrawLibrary.CalculateTextSize(graphics, t1, style.TextFont);
            SizeF s2 = KNDrawLibrary.CalculateTextSize(graphics, t2, style.TextFont);
            // The width fits both texts plus a 20 px gap, and the height comes from the second
            // text only. Both branches below rebuild the box at p.X.
            Rectangle rect = new Rectangle(p.X + 1, p.Y, (int)s1.Width + (int)s2.Width + 20, (int)s2.Height);
            // A sell label hangs below the point, with its top at p.Y. Any other direction sits
            // above it, with its bottom at p.Y.
            if (direction == KNTDirection.Sell)
            {
                rect = new Rectangle(p.X, p.Y, rect.Width, rect.Height);  
                pen = style.SellPen;
            }
            else
            {
                rect = new Rectangle(p.X, p.Y - rect.Height, rect.Width, rect.Height);  
                pen = style.BuyPen;
            }
            graphics.FillRectangle(style.BackBrush, rect);
            graphics.DrawRectangle(pen, rect);
            // The first text starts at the box's top-left corner.
            graphics.DrawString(  t1 
                                , style.TextFont
                                , style.TextBrush
                                ,new Point(rect.X,rect.Y) );
            // A profit above zero uses the buy brush; zero or a loss uses the sell brush.
            if(profitLoss>0){
                drawBrush = style.BuyBrush;
            }
            else{
                 drawBrush = style.SellBrush;
            }
            // The second text starts 20 px after the first one ends. With s1.Width 60, it begins
            // at rect.X + 80 and ends at the box's right edge.
            graphics.DrawString(  t2
                                , style.TextFont
                                , drawBrush
                                , new Point(rect.X+(int)s1.Width+20,rect.Y));
        }
        /// <summary>
        /// Created up front so that drawing works before SetStyle is called.
        /// </summary>
        private KnPositionLineStyle style = new KnPositionLineStyle();
    }
}
