/*
 * Draws the quote block: seven rows of label/value pairs in two columns, taken from the last
 * market snapshot and the current volume passed to UpdateMarketData. Most prices are coloured by
 * comparing them with the pre-settlement price through style.GetULBrush, and are formatted by
 * KnFuncHelp.CheckEffectiveData with the minPriceChange format. The x positions of the four
 * columns are worked out on the first row and reused for every row below.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using System;
using System.Drawing;

namespace DrateBex
{
    /// <summary>
    /// 信息
    /// </summary>
    public class KnInfoLayer : KnLayer
    {
        /// <summary>
        /// Latest snapshot, replaced whole on each UpdateMarketData call.
        /// </summary>
        KNDtSrvMarketDataField dataField = new KNDtSrvMarketDataField();

        /// <summary>
        /// Current volume shown on the fifth row. The factory passes 0 when the instrument
        /// switches.
        /// </summary>
        int nowHands = 0;
        string minPriceChange = string.Empty;

        public override void UpdateMarketData(KNDtSrvMarketDataField market, int nowHands)
        {
            this.nowHands = nowHands;
            dataField = market;
        }

        public override void SetWidth(int width)
        {
            rectangle.Width = width;
        }

        public override void SetMinPriceChange(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }



        public override void SetRectangle(Rectangle _rect)
        {
            rectangle = _rect;
        }



        public override void Draw(Graphics graphics)
        {
            Brush ulBrush = null;
            SizeF sizeF = new SizeF();


            StringFormat stringFormat = new StringFormat();
            // ValueBerth 1 right-aligns values so each ends at its column x. Labels are always
            // drawn left-aligned, without this format.
            if (style.handicapStyle.ValueBerth == 1)
            {
                stringFormat.Alignment = StringAlignment.Far;
            }
            else
            {
                stringFormat.Alignment = StringAlignment.Near;
            }


            int beginIndex = rectangle.X + style.handicapStyle.LeftGap;

            int price = 0;
            int settlement = 0;
            int settlementValue = 0;

            Point point = new Point(rectangle.X, rectangle.Y);


            string value = string.Empty;


            point = new Point(rectangle.X + style.handicapStyle.LeftGap, rectangle.Y + style.handicapStyle.TopGap);
            sizeF = graphics.MeasureString(style.handicapStyle.LastPriceText, style.handicapStyle.TextFont);
            graphics.DrawString(style.handicapStyle.LastPriceText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            // Left label column, LeftGap in from the layer's X.
            beginIndex = point.X;

            // First value column: the last-price label width plus ValueWidth. For example, a label
            // 30 wide and ValueWidth 90 give x 120. Neither rectangle.X nor LeftGap is added.
            point = new Point((int)sizeF.Width + style.handicapStyle.ValueWidth, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nLastPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nLastPrice,minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            // Reused as the left value column on every row.
            price = point.X;

            // Right label column, ColumeGap to the right of the left value x. With the numbers
            // above and ColumeGap 20, this is x 140.
            point = new Point(point.X + style.handicapStyle.ColumeGap, point.Y);
            sizeF = graphics.MeasureString(style.handicapStyle.SettlementText, style.handicapStyle.TextFont);
            graphics.DrawString(style.handicapStyle.SettlementText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);


            settlement = point.X;

            // Right value column, anchored LeftGap in from the layer width. For example, width 300
            // and LeftGap 10 give 290; with right alignment, values end there.
            point = new Point(rectangle.Width - style.handicapStyle.LeftGap, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nSettlementPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nSettlementPrice,minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            
            settlementValue = point.X;

            //坐标重置

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            // Each following row moves down by RowHeight and draws its left label at beginIndex,
            // left value at price, right label at settlement and right value at settlementValue.
            graphics.DrawString(style.handicapStyle.RisingText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            // If there is no positive last price, "--" is shown with the brush that
            // CompareDouble(0, 0) selects.
            if (dataField.nLastPrice <= 0)
            {
                value = "--";
                ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(0, 0));
            }
            else
            {
                // Change is last price minus pre-settlement price, for example 105 - 100 = 5,
                // coloured by its sign.
                value = KnFuncHelp.CheckEffectiveData(dataField.nLastPrice - dataField.nPreSettlementPrice, minPriceChange);
                ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nLastPrice - dataField.nPreSettlementPrice, 0));
            }
            graphics.DrawString(value, style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.YestodayText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            // The pre-settlement price is compared with itself, so it always gets the same brush
            // as an equal comparison.
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nPreSettlementPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nPreSettlementPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            graphics.DrawString(style.handicapStyle.RangeText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            if (dataField.nLastPrice <= 0)
            {
                ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(0, 0));
                value = "--";
            }
            else
            {
                // Percent change is relative to the absolute pre-settlement price: 105 against 100
                // gives 5, shown as "5.00%". A zero pre-settlement price makes the quotient
                // infinite or NaN.
                double changePercent =  ((dataField.nLastPrice - dataField.nPreSettlementPrice)/ Math.Abs(dataField.nPreSettlementPrice)) * 100;
                // The string form is checked with KnFuncHelp.IsNumeric, and the value is replaced
                // by 0 when the check rejects it.
                if(!KnFuncHelp.IsNumeric(changePercent.ToString()))
                {
                    changePercent = 0;
                }
                ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(changePercent, 0));
                value = changePercent.ToString("f2") + "%";
            }
            graphics.DrawString(value, style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.YestodayPreText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            // This value is not coloured; it uses the plain text brush.
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nPreClosePrice, minPriceChange), style.handicapStyle.ValueFont, style.handicapStyle.textFontBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            graphics.DrawString(style.handicapStyle.TotalHandsText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            // Total volume and open interest use their own brushes rather than a price comparison.
            graphics.DrawString(dataField.Volume.ToString(), style.handicapStyle.ValueFont, style.handicapStyle.volumeFontBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.OpenText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nOpenPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nOpenPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            graphics.DrawString(style.handicapStyle.NowHandsText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            // Shows the volume handed in through UpdateMarketData, not a field of the snapshot.
            graphics.DrawString(nowHands.ToString(), style.handicapStyle.ValueFont, style.handicapStyle.nowVolumeFontBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.HigestText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nHighestPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nHighestPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            graphics.DrawString(style.handicapStyle.LimitText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.UpperLimitPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData( dataField.UpperLimitPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.LowText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.nLowestPrice, dataField.nPreSettlementPrice));
            graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.nLowestPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

            point = new Point(beginIndex, point.Y + style.handicapStyle.RowHeight);
            graphics.DrawString(style.handicapStyle.PositionText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(price, point.Y);
            graphics.DrawString(dataField.OpenInterest.ToString(), style.handicapStyle.ValueFont, style.handicapStyle.positionFontBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);



            //底部绘制分割线
            graphics.DrawLine(style.handicapStyle.splitLinePen, new Point(0, rectangle.Y + rectangle.Height), new Point(rectangle.Width, rectangle.Y + rectangle.Height));

            // Seventh row, right side: the lower limit price, coloured against the pre-settlement
            // price.
            point = new Point(settlement, point.Y);
            graphics.DrawString(style.handicapStyle.LimiDownText, style.handicapStyle.TextFont, style.handicapStyle.textFontBrush, point);

            point = new Point(settlementValue, point.Y);
            ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(dataField.LowerLimitPrice, dataField.nPreSettlementPrice));
           graphics.DrawString(KnFuncHelp.CheckEffectiveData(dataField.LowerLimitPrice, minPriceChange), style.handicapStyle.ValueFont, ulBrush, point.X, point.Y + style.handicapStyle.ValueTopGap, stringFormat);

        }

    }
}
