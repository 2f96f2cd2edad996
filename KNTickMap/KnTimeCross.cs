/*
 * Draws a crosshair overlay for a tick chart, with a time label under the chart area, a price
 * label to its right and a data board at the left. SetRectange and SetInstrument must run before
 * ExecuteDraw, because drawing reads the rectangle, the price format and the prior settlement
 * price they set. Mouse clicks toggle whether the crosshair lines and board are shown. CrossUpdate
 * stores the cursor point and the data under it, and decides whether anything is drawn at all.
 * ExecuteDraw then paints from that shared state.
 */
using System;
using System.Linq;
using ElteRio;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;

namespace KNTickMap
{    
    /// <summary>
    /// Holds the cursor state between input calls and paint calls, so a paint uses whatever the
    /// most recent CrossUpdate accepted.
    /// </summary>
    public class KnTimeCross
    {

        /// <summary>
        /// Chart plot area; the cursor must fall inside it, and the labels are placed just outside
        /// its bottom and right edges.
        /// </summary>
        Rectangle rectangle;
        /// <summary>
        /// The data point under the cursor, with its time, price, average price, volume and open
        /// interest; it is replaced only when CrossUpdate accepts a point.
        /// </summary>
        KNTimeAxisField timeAxisField = new KNTimeAxisField();
        bool timeAxisFieldExists = false;
        /// <summary>
        /// Price at the cursor's vertical position, shown in the right-hand label; it is separate
        /// from the data point's own price.
        /// </summary>
        double yPrice = 0;
                
        /// <summary>
        /// Its prior settlement price is the base for the colour, change and percentage on the
        /// board.
        /// </summary>
        KNDtSrvMarketDataField dataField;
        KNInstrumentField instrumentField;
        /// <summary>
        /// Numeric format string derived from the instrument's price tick; every price on the
        /// overlay is formatted with it.
        /// </summary>
        string format;

        /// <summary>
        /// When false, only the two axis labels are drawn; when true, the crosshair lines and the
        /// data board are drawn as well.
        /// </summary>
        bool drawStatus = false;//十字显示状态
        /// <summary>
        /// Set by CrossUpdate; while false, ExecuteDraw draws nothing.
        /// </summary>
        bool resultFlag = false;//十字显示结果
        /// <summary>
        /// Last accepted cursor point, which CrossUpdate reuses when it is handed the origin.
        /// </summary>
        PointF point;

        public void SetRectange(Rectangle rect)
        {
            this.rectangle = rect;
        }

        /// <summary>
        /// instrumentField must be non-null here, because its price tick is read at once to build
        /// the format.
        /// </summary>
        public void SetInstrument(KNInstrumentField inst,KNDtSrvMarketDataField market)
        {   
            instrumentField = inst;
            dataField = market;

            format = KnFuncHelp.GetPriceFormat(instrumentField.dbPriceTick);
        }


        /// <summary>
        /// A click toggles the crosshair only if it is a single press with a flag other than 1 and
        /// falls inside the plot area. The point is stored so that a later CrossUpdate at the
        /// origin can reuse it.
        /// </summary>
        public void AreaMouseDownSignal(Point point, int count, int flag)
        {
            // A count of 2 is also rejected, so a double click does not toggle the crosshair
            // twice.
            if (flag == 1 || count ==2)
            {
                return;//过滤右键信号
            }

            if (!rectangle.Contains(point))
            {
                return;
            }
            this.point = point;

            // Flips the state: two accepted clicks return it to where it began.
            drawStatus = drawStatus == true ? false : true;
        }

        /// <summary>
        /// Toggles the same state as a click does, but with no point or area check.
        /// </summary>
        public void ShowCross()
        {
            drawStatus = drawStatus == true ? false : true;
        }

        /// <summary>
        /// An isDraw of false hides the overlay at once. Otherwise the point must fall inside the
        /// plot area, with its coordinates truncated to int for the test, before the point, data,
        /// existence flag and price are stored together. A point outside the area hides the overlay
        /// but keeps the old stored values.
        /// </summary>
        public void CrossUpdate(PointF _point, bool exists, KNTimeAxisField _timeAxisField, double _yPrice, bool isDraw)
        {
            // The origin means "no new position", so the last stored point is used, for example
            // the one saved by a click.
            if (_point == new PointF(0, 0))
            {
                _point = point;
            }

            if (!isDraw)
            {
                resultFlag = false;
                return;
            }

            if (this.rectangle.Contains(new Point((int)_point.X, (int)_point.Y)))
            {
                resultFlag = true;
                point = _point;
                this.timeAxisFieldExists = exists;
                this.timeAxisField = _timeAxisField;
                this.yPrice = _yPrice;
            }
            else
            {
                resultFlag = false;
            }
        }

        public PointF GetCrossPoint()
        {
            return point;
        }

        public bool GetDrawStatus()
        {
            return drawStatus;
        }

        /// <summary>
        /// The time and price labels are drawn whenever resultFlag is set. The lines and the board
        /// need drawStatus as well.
        /// </summary>
        public void ExecuteDraw(Graphics graphics,KnTickStyle style)
        {
            if (!resultFlag)
            {
                return;
            }

            string time = "--";           
            // Without a data point the time label shows "--"; otherwise the timestamp is shown as
            // hours and minutes.
            if (timeAxisFieldExists)
            {
                time = KnTimeHelper.StampToDateTime(timeAxisField.time).ToString("HH:mm");
            }

            float xOffset = point.X;
            // Keeps the time label inside the right edge. For example, with X=50, Width=400 and
            // label width 60, a cursor at X=420 gives 480 >= 450, so the label starts at
            // 450-59=391.
            if ((point.X + style.corssStyle.vTextSize.Width) >= (rectangle.X + rectangle.Width))
            {
                xOffset = rectangle.X + rectangle.Width - (style.corssStyle.vTextSize.Width - 1);
            }

            RectangleF timeTextRect = new RectangleF(xOffset,
                rectangle.Y + rectangle.Height + 1,
                style.corssStyle.vTextSize.Width,
                style.corssStyle.vTextSize.Height
                );            
            // The border is drawn first, then the fill is inset by one pixel on each side, so the
            // border stays visible around the fill.
            graphics.DrawRectangle(style.corssStyle.vText.BorderPen,
                timeTextRect.X,
                timeTextRect.Y,
                timeTextRect.Width,
                timeTextRect.Height
                );
            graphics.FillRectangle(
                style.corssStyle.vText.RectBrush,
                new RectangleF(
                    timeTextRect.X + 1,
                    timeTextRect.Y + 1,
                    timeTextRect.Width - 2,
                    timeTextRect.Height - 2
                    )
                );
            graphics.DrawString(time,
                style.corssStyle.vText.TextFont,
                style.corssStyle.vText.TextBrush,
                timeTextRect,
                style.corssStyle.vText.TextFormat);
            
            // The price label sits one pixel to the right of the plot area, with its top at the
            // cursor's Y; it is not clamped vertically.
            RectangleF priceTextRect = new RectangleF(rectangle.X + rectangle.Width + 1, point.Y,
                style.corssStyle.hTextSize.Width, style.corssStyle.hTextSize.Height);
            graphics.DrawRectangle(style.corssStyle.hText.BorderPen,
                priceTextRect.X,
                priceTextRect.Y,
                priceTextRect.Width,
                priceTextRect.Height
                );
            graphics.FillRectangle(
                style.corssStyle.hText.RectBrush,
                new RectangleF(
                    priceTextRect.X + 1,
                    priceTextRect.Y + 1,
                    priceTextRect.Width - 2,
                    priceTextRect.Height - 2
                    )
                );
            graphics.DrawString(yPrice.ToString(format),
                style.corssStyle.hText.TextFont,
                style.corssStyle.hText.TextBrush,
                priceTextRect,
                style.corssStyle.hText.TextFormat);

            // Everything below is drawn only when the crosshair has been toggled on.
            if (!drawStatus)
            {
                return;
            }

            graphics.DrawLine(style.corssStyle.crossPen, rectangle.X, point.Y, rectangle.X + rectangle.Width, point.Y);
            graphics.DrawLine(style.corssStyle.crossPen, point.X, rectangle.Y, point.X, rectangle.Y + rectangle.Height);
            
            // The colour starts at the "equal" brush and becomes up or down only when the data
            // price is valid. It is then used for price, change, percentage and average price, but
            // not for volume or open interest.
            Brush valueBursh = style.GetULBrush(CompareResult.EQUALITY);
            string price = "--";
            if (KnFuncHelp.CheckDataValidity(this.timeAxisField.price))
            {
                valueBursh = style.GetULBrush(
                        KnFuncHelp.CompareDouble(this.timeAxisField.price, dataField.nPreSettlementPrice)
                    );
                if (timeAxisFieldExists)
                {
                    price = this.timeAxisField.price.ToString(format);
                }
            }

            string upLow = "--";
            // Change equals the data price minus the prior settlement. Example: 3520 against 3500
            // gives 20 in the price format.
            if (KnFuncHelp.CheckDataValidity(this.timeAxisField.price - this.dataField.nPreSettlementPrice))
            {
                if (timeAxisFieldExists)
                {
                    upLow = (this.timeAxisField.price - this.dataField.nPreSettlementPrice).ToString(format);
                }
            }

            string range = "--";
            // Percentage is measured against the absolute prior settlement. Example:
            // (3520-3500)/3500*100 gives "0.57%". Whether it is shown depends on the result
            // passing CheckDataValidity.
            double tmp = (this.timeAxisField.price - this.dataField.nPreSettlementPrice) / Math.Abs(this.dataField.nPreSettlementPrice) * 100;
            if (KnFuncHelp.CheckDataValidity(tmp))
            {
                if (timeAxisFieldExists)
                {
                    range = tmp.ToString("f2") + "%";
                }
            }

            string volume = "--";
            if (timeAxisFieldExists)
            {
                volume = timeAxisField.volume.ToString();
            }

            string pricingAverage = "--";
            if (KnFuncHelp.CheckDataValidity(this.timeAxisField.avgPrice))
            {
                if (timeAxisFieldExists)
                {
                    pricingAverage = this.timeAxisField.avgPrice.ToString(format);
                } 
            }            

            string hold = "--";
            if (timeAxisFieldExists)
            {
                hold = timeAxisField.openInterest.ToString();
            }

            //木板
            Rectangle bord = new Rectangle(0, style.titleStyle.rectangle.Height + 1, style.leftTextWidth - 2, 235);

            // Each value string is measured in its own font, so the board can widen to fit the
            // widest one.
            SizeF timeTextSize = KNDrawLibrary.CalculateTextSize(graphics, time, style.corssStyle.timeValue.TextFont);
            SizeF priceTextSize = KNDrawLibrary.CalculateTextSize(graphics, price, style.corssStyle.priceValue.TextFont);
            SizeF upLowTextSize = KNDrawLibrary.CalculateTextSize(graphics, upLow, style.corssStyle.upLowValue.TextFont);
            SizeF rangeTextSieze = KNDrawLibrary.CalculateTextSize(graphics, range, style.corssStyle.rangeValue.TextFont);
            SizeF tradeTextSize = KNDrawLibrary.CalculateTextSize(graphics, volume, style.corssStyle.tradeValue.TextFont);
            SizeF pricingAvgTextSize = KNDrawLibrary.CalculateTextSize(graphics, pricingAverage, style.corssStyle.avgPriceValue.TextFont);
            SizeF holdTextSize = KNDrawLibrary.CalculateTextSize(graphics, hold, style.corssStyle.positionValue.TextFont);

            // Each step keeps the larger of the current width and one text width, so the board
            // ends at least leftTextWidth-2 wide. The row rectangles below keep leftTextWidth-1,
            // whatever width the board ends up with.
            bord.Width = bord.Width >(int) timeTextSize.Width ? bord.Width : (int)timeTextSize.Width;
            bord.Width = bord.Width > (int)priceTextSize.Width ? bord.Width : (int)priceTextSize.Width;
            bord.Width = bord.Width > (int)upLowTextSize.Width ? bord.Width : (int)upLowTextSize.Width;
            bord.Width = bord.Width > (int)rangeTextSieze.Width ? bord.Width : (int)rangeTextSieze.Width;
            bord.Width = bord.Width > (int)tradeTextSize.Width ? bord.Width : (int)tradeTextSize.Width;
            bord.Width = bord.Width > (int)pricingAvgTextSize.Width ? bord.Width : (int)pricingAvgTextSize.Width;
            bord.Width = bord.Width > (int)holdTextSize.Width ? bord.Width : (int)holdTextSize.Width;

            // The board is filled before its outline and its text, so the fill does not cover
            // them.
            graphics.FillRectangle(style.corssStyle.dataBorderBrush,
                bord
                );
            graphics.DrawRectangle(style.corssStyle.dataBorderPen,
                bord
                );

            //状态栏
            Rectangle timeLabelRect = new Rectangle(1, style.titleStyle.rectangle.Height + 1, style.leftTextWidth - 1, 16);            
            // Rows are stacked from the top of the board: a 16-pixel label, a 26-pixel time value,
            // then twelve rows of 16 each. That totals 234 pixels, which fits in the board's
            // height of 235.
            graphics.DrawString(style.corssStyle.timeText.Text,
                style.corssStyle.timeText.TextFont,
                style.corssStyle.timeText.TextBrush,
                timeLabelRect,
                style.corssStyle.timeText.TextFormat);
            
            // The time value row is taller (26) than the others, so the next row starts at an
            // offset of 26, not 16.
            Rectangle timeValueRect = new Rectangle(1, timeLabelRect.Y + 16, style.leftTextWidth - 1, 26);
            graphics.DrawString(time,
                style.corssStyle.timeValue.TextFont,
                style.corssStyle.timeValue.TextBrush,
                timeValueRect,
                style.corssStyle.timeValue.TextFormat);

            Rectangle priceLabelRect = new Rectangle(1, timeValueRect.Y + 26, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.priceText.Text,
                style.corssStyle.priceText.TextFont,
                style.corssStyle.priceText.TextBrush,
                priceLabelRect,
                style.corssStyle.priceText.TextFormat);

            Rectangle priceValueRect = new Rectangle(1, priceLabelRect.Y + 16, style.leftTextWidth - 1, 16);
            // The price and the following coloured values use valueBursh in place of their style
            // brush, so up or down against the prior settlement shows in their colour.
            graphics.DrawString(price,
                style.corssStyle.priceValue.TextFont,
                valueBursh,
                priceValueRect,
                style.corssStyle.priceValue.TextFormat);

            Rectangle upLowTextRect = new Rectangle(1, priceValueRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.upLowText.Text,
                style.corssStyle.upLowText.TextFont,
                style.corssStyle.upLowText.TextBrush,
                upLowTextRect,
                style.corssStyle.upLowText.TextFormat);

            Rectangle upLowValueRect = new Rectangle(1, upLowTextRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(upLow,
                style.corssStyle.upLowValue.TextFont,
                valueBursh,
                upLowValueRect,
                style.corssStyle.upLowValue.TextFormat);

            Rectangle rangeTextrect = new Rectangle(1, upLowValueRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.rangeText.Text,
                style.corssStyle.rangeText.TextFont,
                style.corssStyle.rangeText.TextBrush,
                rangeTextrect,
                style.corssStyle.rangeText.TextFormat);

            Rectangle rangeValueRect = new Rectangle(1, rangeTextrect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(range,
                style.corssStyle.rangeValue.TextFont,
                valueBursh,
                rangeValueRect,
                style.corssStyle.rangeValue.TextFormat);

            Rectangle tradeTextRect = new Rectangle(1, rangeValueRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.tradeText.Text,
                style.corssStyle.tradeText.TextFont,
                style.corssStyle.tradeText.TextBrush,
                tradeTextRect,
                style.corssStyle.tradeText.TextFormat);

            Rectangle tradeValueRect = new Rectangle(1, tradeTextRect.Y + 16, style.leftTextWidth - 1, 16);
            // Volume keeps its style brush and is printed with default integer formatting, not the
            // price format.
            graphics.DrawString(volume,
                style.corssStyle.tradeValue.TextFont,
                style.corssStyle.tradeValue.TextBrush,
                tradeValueRect,
                style.corssStyle.tradeValue.TextFormat);

            Rectangle pricingAvgTextRect = new Rectangle(1, tradeValueRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.avgPriceText.Text,
                style.corssStyle.avgPriceText.TextFont,
                style.corssStyle.avgPriceText.TextBrush,
                pricingAvgTextRect,
                style.corssStyle.avgPriceText.TextFormat);

            Rectangle pricingAvgValueRect = new Rectangle(1, pricingAvgTextRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(pricingAverage,
                style.corssStyle.avgPriceValue.TextFont,
                valueBursh,
                pricingAvgValueRect,
                style.corssStyle.avgPriceValue.TextFormat);

            Rectangle holdTextRect = new Rectangle(1, pricingAvgValueRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(style.corssStyle.positionText.Text,
                style.corssStyle.positionText.TextFont,
                style.corssStyle.positionText.TextBrush,
                holdTextRect,
                style.corssStyle.positionText.TextFormat);

            // Open interest, the last row, likewise keeps its style brush and default formatting.
            // It shows "--" when no data point exists.
            Rectangle holdAvgValueRect = new Rectangle(1, holdTextRect.Y + 16, style.leftTextWidth - 1, 16);
            graphics.DrawString(hold,
                style.corssStyle.positionValue.TextFont,
                style.corssStyle.positionValue.TextBrush,
                holdAvgValueRect,
                style.corssStyle.positionValue.TextFormat);
        }
    }
}
