/*
 * Draws a market-depth panel into a Graphics surface: the sell levels from the deepest up to the
 * first, then a horizontal bar split by the buy side's share of volume, then the buy levels from
 * the first downward. The setter overrides only store the level count, price format, reference
 * price, depth data and rectangle, and Draw reads all of them on each call. UpdateInstrument
 * clears the format and depth, so the next Draw fills both sides with ten zero-valued levels. Draw
 * indexes both arrays from 0 to leves - 1, so the count passed to SetLeves must not exceed the
 * length of either array.
 */
using System.Drawing;
using System.Windows.Forms;
using DorriVik;
using ElteRio;

namespace DrateBex
{
    public class KnLevelsLayer : KnLayer
    {
        /// <summary>
        /// Number of levels drawn per side; it also picks the bar's height (1, 5 and 10 are
        /// handled) in Draw.
        /// </summary>
        private int leves = 1;

        /// <summary>
        /// Used as the .NET format string for every price, so an empty value gives the default
        /// double formatting.
        /// </summary>
        private string minPriceChange = string.Empty;

        /// <summary>
        /// Reference price each drawn price is compared against to choose its brush.
        /// </summary>
        private double yestodayPrice = 0;

        /// <summary>
        /// Starts with null ask and bid arrays, which Draw replaces with placeholders on first use.
        /// </summary>
        private KNMarketDepthField depthField = new KNMarketDepthField();

        /// <summary>
        /// 更新档位行情
        /// </summary>
        /// <param name="depthData">Depth data.</param>
        public override void UpdateDetphMarketData(KNMarketDepthField depthData)
        {
            // The reference is stored as is; a later Draw that finds a null side overwrites both
            // sides of this same object with placeholders.
            depthField = depthData;
        }

        /// <summary>
        /// 设置昨收
        /// </summary>
        public override void SetYestodayPrice(double yestodayPrice)
        {
            this.yestodayPrice = yestodayPrice;
        }

        /// <summary>
        /// 设置最小单位
        /// </summary>
        /// <param name="minPriceChange">Min price change.</param>
        public override void SetMinPriceChange(string minPriceChange)
        {
            this.minPriceChange = minPriceChange;
        }

        public override void SetLeves(int tempLeves)
        {
            leves = tempLeves;
        }

        /// <summary>
        /// 设置坐标
        /// </summary>
        /// <param name="_rect">Rect.</param>
        public override void SetRectangle(Rectangle _rect)
        {
            rectangle = _rect;
        }

        /// <summary>
        /// 更新行情
        /// </summary>
        /// <param name="instrument">Instrument.</param>
        /// <param name="market">Market.</param>
        public override void UpdateInstrument(KNInstrumentField instrument, KNDtSrvMarketDataField market)
        {
            // The instrument and market arguments are not read; only the previous format and depth
            // are discarded.
            minPriceChange = string.Empty;
            depthField = new KNMarketDepthField();
        }

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="width">Width.</param>
        public override void SetWidth(int width)
        {
            // Only the width changes; position and height keep their last values.
            rectangle.Width = width;
        }

        /// <summary>
        /// 把int转换为汉字
        /// </summary>
        /// <returns>The to string.</returns>
        /// <param name="number">Number.</param>
        private string ToChineseNumeral(int number)
        {
            // Covers 0 through 10, the largest level count handled elsewhere; any other value,
            // including negatives, falls back to its decimal digits, so 12 gives "12".
            switch (number)
            {
                case 0:
                    return "零";
                case 1:
                    return "一";
                case 2:
                    return "二";
                case 3:
                    return "三";
                case 4:
                    return "四";
                case 5:
                    return "五";
                case 6:
                    return "六";
                case 7:
                    return "七";
                case 8:
                    return "八";
                case 9:
                    return "九";
                case 10:
                    return "十";
                default:
                    return number.ToString();
            }
        }


        /// <summary>
        /// 绘图
        /// </summary>
        /// <param name="graphics">Graphics.</param>
        public override void Draw(Graphics graphics)
        {
            // The divider runs along the rectangle's bottom edge and ends at an x equal to
            // rectangle.Width, not X + Width.
            Point leftPoint = new Point(rectangle.X, rectangle.Y + rectangle.Height);
            Point rightPoint = new Point(rectangle.Width, leftPoint.Y);
            graphics.DrawLine(style.levesStyle.splitLinePen, leftPoint, rightPoint);
            Point point = new Point(rectangle.X + style.levesStyle.TextLeftGap, rectangle.Y);
            string str = string.Empty;
            SizeF strSize = new SizeF(0, 0);
            string unit = string.Empty;
            SizeF unitSize = new SizeF(0, 0);
            // Every label starts at x; prices sit after the measured label, and volumes are
            // centred in a column VolumeLeftGap wide ending at the right edge.
            int x = rectangle.X + style.levesStyle.TextLeftGap;
            int priceX = 0;
            int volumeX = rectangle.Width - style.levesStyle.VolumeLeftGap;


            // If either side is missing, both sides are replaced with ten zero levels and depths
            // of 10, so a level count up to 10 can be drawn without indexing a null array.
            if (depthField.ask == null || depthField.bid == null)
            {
                int tempint = 10;
                depthField.askDepth = tempint;
                depthField.bidDepth = tempint;
                depthField.ask = new MarketDepthLevel[]{
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0}
                };
                depthField.bid = new MarketDepthLevel[]{
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0},
                    new MarketDepthLevel(){price=0,volume=0}
                };
            }

            // Sell levels run from index leves - 1 down to 0, putting the deepest at the top and
            // the first just above the bar.
            for (int index = leves - 1; index >= 0; index--)
            {
                point = new Point(x, point.Y);
                // The label number is index + 1, so with leves = 5 the top row gets "五" and the
                // last row "一".
                graphics.DrawString(style.levesStyle.SellText + ToChineseNumeral(index + 1), style.levesStyle.TextFont, style.levesStyle.textFontBrush, point.X, point.Y + style.levesStyle.TextTopGap);
                // The price column's x comes from ButText plus the numeral for index measured in
                // TextFont, then ValueLeftGap is added.
                strSize = graphics.MeasureString(style.levesStyle.ButText + ToChineseNumeral(index), style.levesStyle.TextFont);        
                priceX = x + (int)strSize.Width + style.levesStyle.ValueLeftGap;
                point = new Point(priceX, point.Y);
                str = depthField.ask[index].price.ToString(minPriceChange);
                // CompareDouble's result against yestodayPrice goes to GetULBrush, so a row's
                // price colour follows its relation to that price.
                Brush tempBrush = style.GetULBrush(KnFuncHelp.CompareDouble(depthField.ask[index].price, yestodayPrice));
                // The first level (index 0) uses the larger OnePriceFont and is raised by
                // OnePriceTopGap.
                graphics.DrawString(str, index == 0 ? style.levesStyle.OnePriceFont : style.levesStyle.PriceFont, tempBrush, point.X, point.Y + style.levesStyle.PriceTopGap - (index == 0 ? style.levesStyle.OnePriceTopGap : 0));
                strSize = graphics.MeasureString(str, style.levesStyle.TextFont);   
                // Volumes over 100000 are shown in units of 万; the division is on integers, so
                // 123456 shows as "12".
                if (depthField.ask[index].volume>100000)
                {
                    str = (depthField.ask[index].volume / 10000).ToString();
                    unit = "万";
                    strSize = graphics.MeasureString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont);
                    unitSize = graphics.MeasureString(unit, style.levesStyle.VolumeFont);
                    // Centres number plus unit in the volume column, with 6 added back for each of
                    // the two 6-pixel overlaps; e.g. gap 80, number 20 wide, unit 16 wide gives
                    // (80 - 20 + 6 - 16 + 6) / 2 = 28 from volumeX.
                    point = new Point(volumeX + (int)(style.levesStyle.VolumeLeftGap - strSize.Width + 6 - unitSize.Width + 6) / 2, point.Y);
                    graphics.DrawString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X, point.Y + style.levesStyle.PriceTopGap - (index == 0 ? style.levesStyle.OnePriceTopGap : 0));
                    // The unit is drawn 6 pixels into the number's measured width and is not
                    // raised on the first level.
                    graphics.DrawString(unit, style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X + strSize.Width - 6, point.Y + style.levesStyle.PriceTopGap);
                    }
                else
                {
                    str = depthField.ask[index].volume.ToString();
                    strSize = graphics.MeasureString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont);
                    point = new Point(volumeX + (int)(style.levesStyle.VolumeLeftGap - strSize.Width) / 2, point.Y);
                    graphics.DrawString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X, point.Y + style.levesStyle.PriceTopGap - (index == 0 ? style.levesStyle.OnePriceTopGap : 0));
                }
                // The next row starts below the volume text just measured plus ValueGap; the x set
                // here is replaced at the top of the next pass.
                point = new Point(style.levesStyle.VolumePoint, point.Y + (int)strSize.Height + style.levesStyle.ValueGap);
            }

            int buyVolume = 0;  //买档位总数量
            int sellVolume = 0;  //卖档位总数量
            // Totals cover only the levels drawn, not the whole arrays.
            for (int i = 0; i < leves; i++)
            {
                buyVolume += depthField.bid[i].volume;
                sellVolume += depthField.ask[i].volume;
            }
            // With both totals zero this is 0/0, NaN; the buyVolume == 0 branch below never uses
            // the width derived from it.
            double buyPercent = (double)buyVolume / (buyVolume + sellVolume);  //买档位总数量占比
            // Rising part of the bar, e.g. width 200 with buy 300 and sell 100 gives 0.75 and 150
            // pixels.
            int risewidth = (int)(rectangle.Width * buyPercent);

            // The bar sits half the configured panel height below the rectangle top; a level count
            // other than 1, 5 or 10 leaves it at 0, on the top edge.
            int newY = 0;
            if (leves == 1)
            {
                newY = style.levesStyle.OneLevesHeight / 2;
            }
            else if (leves == 5)
            {
                newY = style.levesStyle.FiveLevesHeight / 2;
            }
            else if (leves == 10)
            {
                newY = style.levesStyle.TenLevesHeight / 2;
            }
            // With no buy volume the whole bar is drawn in one pen, FallPen when there is sell
            // volume and RisePen otherwise, rather than split by the ratio.
            if (buyVolume == 0)
            {
                graphics.DrawLine(sellVolume > 0 ? style.levesStyle.FallPen : style.levesStyle.RisePen, new Point(rectangle.X, newY + rectangle.Y), new Point(rectangle.Width, newY + rectangle.Y));
            }
            else
            {
                // Rise pen covers the buy share from the left edge and fall pen the rest, so the
                // colour change marks the buy/sell split.
                graphics.DrawLine(style.levesStyle.RisePen, new Point(rectangle.X, newY + rectangle.Y), new Point(rectangle.X + risewidth, newY + rectangle.Y));
                graphics.DrawLine(style.levesStyle.FallPen, new Point(rectangle.X + risewidth, newY + rectangle.Y), new Point(rectangle.Width, newY + rectangle.Y));
            }

            // Buy rows restart just under the bar, independent of where the sell rows ended.
            point = new Point(point.X, newY + rectangle.Y + style.levesStyle.TextTopGap);
            x = rectangle.X + style.levesStyle.TextLeftGap;
            priceX = 0;
            volumeX = rectangle.Width - style.levesStyle.VolumeLeftGap;
            // Buy levels run from index 0 downward, so the first bid sits nearest the bar.
            for (int index = 0; index < leves; index++)
            {
                point = new Point(x, point.Y);
                // Buy labels are raised by a fixed 2 pixels rather than by TextTopGap.
                graphics.DrawString(style.levesStyle.ButText + ToChineseNumeral(index + 1), style.levesStyle.TextFont, style.levesStyle.textFontBrush, point.X, point.Y - 2);
                strSize = graphics.MeasureString(style.levesStyle.ButText + ToChineseNumeral(index), style.levesStyle.TextFont);        
                priceX = x + (int)strSize.Width + style.levesStyle.ValueLeftGap;
                point = new Point(priceX, point.Y);
                Brush tempBrush = style.GetULBrush(KnFuncHelp.CompareDouble(depthField.bid[index].price, yestodayPrice));
                // Unlike the sell side, bid prices are not shifted by PriceTopGap; the first level
                // is still raised by OnePriceTopGap.
                graphics.DrawString(depthField.bid[index].price.ToString(minPriceChange), index == 0 ? style.levesStyle.OnePriceFont : style.levesStyle.PriceFont, tempBrush, point.X, point.Y - (index == 0 ? style.levesStyle.OnePriceTopGap : 0));
                strSize = graphics.MeasureString(depthField.bid[index].price.ToString(minPriceChange), style.levesStyle.TextFont);
                // Same 万 scaling and integer truncation as on the sell side.
                if (depthField.bid[index].volume > 100000)
                {
                    str = (depthField.bid[index].volume / 10000).ToString();
                    unit = "万";
                    strSize = graphics.MeasureString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont);
                    unitSize = graphics.MeasureString(unit, style.levesStyle.VolumeFont);
                    point = new Point(volumeX + (int)(style.levesStyle.VolumeLeftGap - strSize.Width + 6 - unitSize.Width + 6) / 2, point.Y);
                    // Levels other than the first are raised by 2 pixels here, where the sell side
                    // adds PriceTopGap instead.
                    graphics.DrawString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X, point.Y - (index == 0 ? style.levesStyle.OnePriceTopGap : 2));


                    // The unit keeps the row's y without the 2-pixel or first-level raise applied
                    // to the number.
                    graphics.DrawString(unit, style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X + strSize.Width - 6, point.Y);
                }
                else
                {
                    str = depthField.bid[index].volume.ToString();
                    strSize = graphics.MeasureString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont);
                    point = new Point(volumeX + (int)(style.levesStyle.VolumeLeftGap - strSize.Width) / 2, point.Y);
                    graphics.DrawString(str, index == 0 ? style.levesStyle.OneVolumeFont : style.levesStyle.VolumeFont, style.levesStyle.volumeFontBrush, point.X, point.Y - (index == 0 ? style.levesStyle.OnePriceTopGap : 2));
                }
                // Advances by the measured volume height plus ValueGap, as on the sell side.
                point = new Point(style.levesStyle.VolumePoint, point.Y + (int)strSize.Height + style.levesStyle.ValueGap);
            }
        }
    }
}
