/*
 * Keeps the latest 50 trades and draws a header row plus as many of the newest trades as fit,
 * showing time, price coloured against a reference price, and volume. SetRectangle works out
 * visibleCount. Both SetRectangle and UpdateTradeDetail derive drawIndex, the first trade drawn,
 * so the last rows show the newest trades. Connected and UpdateInstrument empty the list.
 */
using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using System.Collections.Generic;

using System.Drawing;

namespace DrateBex
{
    /// <summary>
    /// 成交明细图层
    /// </summary>
    public class KnDetailLayer : KnLayer
    {
        List<KNDtSrvRtnTradeDetailField> detailField = new List<KNDtSrvRtnTradeDetailField>();

        /// <summary>
        /// Reference price for colouring, supplied by the factory as the pre-settlement price.
        /// </summary>
        double yestodayPrice = 0;
        /// <summary>
        /// 可视范围
        /// </summary>
        int visibleCount = 0;
        /// <summary>
        /// Index of the first trade drawn.
        /// </summary>
        int drawIndex = 0;

        /// <summary>
        /// Numeric format string for prices; empty until SetMinPriceChange is called.
        /// </summary>
        string minPriceChange = string.Empty;

        public override void SetYestodayPrice(double yestodayPrice)
        {
            this.yestodayPrice = yestodayPrice;

        }

        public override void SetMinPriceChange(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }

        public override void SetWidth(int width)
        {
            rectangle.Width = width;
        }

        public override void UpdateTradeDetail(KNDtSrvRtnTradeDetailField data)
        {
            detailField.Add(data);

            // The list is capped at 50, and the oldest trade is dropped first.
            if (detailField.Count > 50)
            {
                detailField.RemoveAt(0);
            }
            // With 50 trades and 10 visible rows, drawIndex is 40, so rows 40 to 49 are drawn.
            if (detailField.Count - visibleCount > 0) //不够显示 默认下标从零开始
            {
                drawIndex = detailField.Count - visibleCount;
            }
            else
            {
                drawIndex = 0;
            }

        }



        /// <summary>
        /// Clears the list but leaves drawIndex as it is. Draw shows no rows until the next trade
        /// recomputes it.
        /// </summary>
        public override void Connected()
        {
            detailField.Clear();
        }


        public override void SetRectangle(Rectangle tempRect)
        {
            rectangle = tempRect;

            Bitmap bitmap1 = new Bitmap(30, 30);
            Graphics graphics = Graphics.FromImage(bitmap1);
            double height = graphics.MeasureString("GetFontHeiht", style.detailStyle.HeadFont).Height;
            // One row is kept for the header: Height 120 and RowGap 20 give 6 - 1 = 5 trade rows.
            // RowGap must be non-zero. A height below RowGap gives -1, which pushes drawIndex past
            // the end, so no rows are drawn.
            visibleCount = rectangle.Height / style.detailStyle.RowGap - 1;

            if (detailField.Count - visibleCount > 0) //不够显示 默认下标从零开始
            {
                drawIndex = detailField.Count - visibleCount;
            }
            else
            {
                drawIndex = 0;
            }
        }


        public override void UpdateInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        {
            detailField.Clear();
        }

        public override void Draw(Graphics graphics)
        {
            Point point = new Point(rectangle.X, rectangle.Y);
            SizeF sizeF = new SizeF(0, 0);

            StringFormat stringFormat = new StringFormat();
            if (style.detailStyle.Align == 1)
            {
                // Align 1 right-aligns the volume header and the price and volume values, so each
                // ends at its given x.
                stringFormat.Alignment = StringAlignment.Far;
            }
            else
            {
                stringFormat.Alignment = StringAlignment.Near;
            }

            int beginIndex = point.X + style.detailStyle.LeftGap;
            int priceRow = 0;
            int nowHandsRow = 0;

            point = new Point(beginIndex, point.Y + style.detailStyle.TopGap);
            sizeF = graphics.MeasureString(style.detailStyle.TimeText, style.detailStyle.HeadFont);
            graphics.DrawString(style.detailStyle.TimeText, style.detailStyle.HeadFont, style.detailStyle.headFontBrush, point);
            // The price header sits at a fixed x of 120, regardless of rectangle.X and the width.
            point = new Point(120, point.Y);
            sizeF = graphics.MeasureString(style.detailStyle.PriceText, style.detailStyle.HeadFont);
            graphics.DrawString(style.detailStyle.PriceText, style.detailStyle.HeadFont, style.detailStyle.headFontBrush, point);

            // Price values use the right end of the price header as their x, so with right
            // alignment they line up under it.
            priceRow = (int)(point.X + sizeF.Width);

            // The volume column is anchored LeftGap in from the right edge.
            point = new Point(rectangle.Width - style.detailStyle.LeftGap, point.Y);
            sizeF = graphics.MeasureString(style.detailStyle.NowHandsText, style.detailStyle.HeadFont);
            graphics.DrawString(style.detailStyle.NowHandsText, style.detailStyle.HeadFont, style.detailStyle.headFontBrush, point, stringFormat);

            nowHandsRow = point.X;

            Brush ulBrush = null;

            Point valuePoint = new Point(beginIndex, point.Y);
            // Since drawIndex is Count - visibleCount, this draws at most visibleCount rows, each
            // RowGap below the one before, starting under the header.
            for (int i = drawIndex; i < detailField.Count; i++)
            {
                valuePoint = new Point(beginIndex, valuePoint.Y + style.detailStyle.RowGap);

                graphics.DrawString(KnTimeHelper.StampToDateTime(detailField[i].lTime).ToString("HH:mm:ss"), style.detailStyle.TimeFont, style.detailStyle.timeFontBrush, valuePoint);

                valuePoint = new Point(priceRow, valuePoint.Y);
                // The colour comes from comparing the trade price with the reference price.
                ulBrush = style.GetULBrush(KnFuncHelp.CompareDouble(detailField[i].dbPrice, yestodayPrice));
                graphics.DrawString(detailField[i].dbPrice.ToString(minPriceChange), style.detailStyle.TimeFont, ulBrush, valuePoint, stringFormat);

                valuePoint = new Point(nowHandsRow, valuePoint.Y);
                string value = "--";
                // A negative volume is shown as "--".
                if (!(detailField[i].nVolume < 0))
                {
                    value = detailField[i].nVolume.ToString();
                }
                graphics.DrawString(value, style.detailStyle.TimeFont, style.detailStyle.timeFontBrush, valuePoint, stringFormat);
            }
        }
    }
}
