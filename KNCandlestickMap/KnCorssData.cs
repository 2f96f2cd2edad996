/*
 * Draws a crosshair overlay for a candlestick chart: a price label at the pointer's height, a
 * period label below the plot and, while switched on, cross lines plus a panel listing the hovered
 * bar's date, time, open, high, low, close, volume and change. State flows through fields.
 * SetRelativeRectangle and SetPriceTick fix the plot bounds and number format. UpdataCross or
 * MouseMove store the bar data and the formatted axis texts, and MouseMove also stores the pointer
 * position. CallCross(Graphics, style) then paints from those fields. In the data array, index 0
 * is the bar under the cursor and index 1 is the bar before it, whose close is the baseline for
 * change and colouring.
 */
using System;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using System.Windows.Forms;

namespace KNCandlestickMap
{
    /// <summary>
    /// 十字光标图形对象生成类
    /// </summary>
    public class KnCorssData
    {
        #region 共有变量
        /// <summary>
        /// When true, CallCross(Graphics, style) also draws the cross lines and the detail panel;
        /// the price and time labels are painted whatever its value.
        /// </summary>
        public bool drawFlag = false;
        #endregion

        #region 私有变量
        /// <summary>
        /// 十字光标在K线图上Y轴对应的价格矩形
        /// </summary>
        private Rectangle rightRect = new Rectangle();
        /// <summary>
        /// 十字光标在K线图上X轴对应的日期矩形
        /// </summary>
        private Rectangle timeRect = new Rectangle();
        /// <summary>
        /// 显示交实数据图框的矩形
        /// </summary>
        private Rectangle rectangle;
        /// <summary>
        /// 当前K线对象数据集
        /// </summary>
        private KNCandlestickData[] candlestickData;
        /// <summary>
        /// Y轴上的价格值
        /// </summary>
        private string yAxisValue;
        /// <summary>
        /// X轴上的时间值
        /// </summary>
        private string xAxisValue;
        /// <summary>
        /// 当前最小变动价格的小数位数
        /// </summary>
        private string minPriceChange = string.Empty;
        /// <summary>
        /// 显示交实数据图框的间距
        /// </summary>
        private int crossWidth = 0;

        /// <summary>
        /// Last pointer position passed to MouseMove; it places both axis labels and the cross
        /// lines, and its containment in rectangle decides whether the time label and panel are
        /// drawn.
        /// </summary>
        private Point mPoint;
        #endregion

        #region 对象方法
        /// <summary>
        /// 设置相对信息
        /// </summary>
        /// <param name="tempRect">表格矩形信息</param>
        /// <param name="crossWidth">表格右边框到坐标轴的距离</param>
        public void SetRelativeRectangle(Rectangle tempRect, int crossWidth)
        {
            // Plot bounds used for hit-testing the pointer, for the vertical line's extent and for
            // placing the time label beneath the plot.
            rectangle = tempRect;
            // Offset from rectangle.X to the price axis: the price label's right edge sits 5
            // pixels short of crossWidth + rectangle.X, and the right half of the horizontal line
            // ends there too.
            this.crossWidth = crossWidth;
        }

        /// <summary>
        /// 设置最小变动价格的小数位数
        /// </summary>
        /// <param name="minPriceChange">最小变动价格的小数位数</param>
        public void SetPriceTick(string minPriceChange)
        {
            // Used as a .NET numeric format string for prices; left empty, double.ToString("")
            // falls back to general formatting.
            this.minPriceChange = minPriceChange;
        }

        /// <summary>
        /// Toggles the crosshair and returns the new state, so two calls in a row restore the
        /// original setting.
        /// </summary>
        public bool CallCross()
        {
            this.drawFlag = !drawFlag;

            return drawFlag;
        }


        /// <summary>
        /// 获取当前K线的相关信息
        /// </summary>
        /// <param name="data">对应的交实数据</param>
        public void UpdataCross(KNCandlestickData[] data , KNPeriodUnit fUnit)
        {
            // Stored even when empty so the later paint sees Length 0 and skips the cross and
            // panel.
            candlestickData = data;

            if (data.Length == 0)
            {
                return;
            }
            else
            {


                // Both ends of the period come from the first record, the bar under the cursor;
                // the label reads start～end.
                DateTime startTime = KnTimeHelper.StampToDateTime(data[0].value.beginTimeOfPeriod);
                DateTime endTime = KnTimeHelper.StampToDateTime(data[0].value.endTimeOfPeriod);
                string timeFormat = "MM-dd HH:mm";
                // The weekday is wrapped in full-width parentheses, for example a start and end on
                // the same day give "MM-dd HH:mm（day）～MM-dd HH:mm（day）".
                string startDayOfWeek = "（" + KnTimeHelper.DayOfWeekToString(startTime.DayOfWeek) + "）";
                string endDayOfWeek = "（" + KnTimeHelper.DayOfWeekToString(endTime.DayOfWeek) + "）";

                // Units not listed keep the default "MM-dd HH:mm" with weekdays; daily bars add
                // the year, and second bars add seconds but drop the weekday to keep the label
                // short.
                switch (fUnit)
                {
                    case KNPeriodUnit.KN_PERIOD_MIN:
                        timeFormat = "MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_HOUR:
                        timeFormat = "MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_DAY:
                        timeFormat = "yyyy-MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_SECOND:
                        timeFormat = "MM-dd HH:mm:ss";
                        startDayOfWeek = string.Empty;
                        endDayOfWeek = string.Empty;
                        break;
                }


                xAxisValue = startTime.ToString(timeFormat) + startDayOfWeek + "～" + endTime.ToString(timeFormat) + endDayOfWeek;

                // A zero updateTime on both the hovered bar and its predecessor blanks the time
                // label, which makes the paint skip it.
                if (data[0].value.updateTime == 0 && data[1].value.updateTime == 0)
                {
                    xAxisValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// 鼠标坐标
        /// </summary>
        /// <param name="data">对应的交实数据</param>
        /// <param name="yAxisValue">Y轴上的价格值</param>
        /// <param name="fUnit">K线周期单位</param>
        /// <param name="point">鼠标坐标点</param>
        public void MouseMove(KNCandlestickData[] data, double yAxisValue, KNPeriodUnit fUnit, Point point)
        {
            // Same formatting as UpdataCross, but it also records the price under the pointer and
            // the pointer position itself.
            candlestickData = data;
            // A price of exactly 0 becomes an empty string, which suppresses the price label;
            // otherwise the tick format applies, so 12.5 with "f2" gives "12.50".
            this.yAxisValue = yAxisValue == 0 ? string.Empty : yAxisValue.ToString(minPriceChange);

            mPoint = point;

            if (data.Length == 0)
            {
                return;
            }
            else
            {


                DateTime startTime = KnTimeHelper.StampToDateTime(data[0].value.beginTimeOfPeriod);
                DateTime endTime = KnTimeHelper.StampToDateTime(data[0].value.endTimeOfPeriod);
                string timeFormat = "MM-dd HH:mm";
                string startDayOfWeek = "（" + KnTimeHelper.DayOfWeekToString(startTime.DayOfWeek) + "）";
                string endDayOfWeek = "（" + KnTimeHelper.DayOfWeekToString(endTime.DayOfWeek) + "）";

                switch (fUnit)
                {
                    case KNPeriodUnit.KN_PERIOD_MIN:
                        timeFormat = "MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_HOUR:
                        timeFormat = "MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_DAY:
                        timeFormat = "yyyy-MM-dd HH:mm";
                        break;
                    case KNPeriodUnit.KN_PERIOD_SECOND:
                        timeFormat = "MM-dd HH:mm:ss";
                        startDayOfWeek = string.Empty;
                        endDayOfWeek = string.Empty;
                        break;
                }


                xAxisValue = startTime.ToString(timeFormat) + startDayOfWeek + "～" + endTime.ToString(timeFormat) + endDayOfWeek;

                if (data[0].value.updateTime == 0 && data[1].value.updateTime == 0)
                {
                    xAxisValue = string.Empty;
                }
            }
        }


        /// <summary>
        /// 获取涨跌样式
        /// </summary>
        /// <param name="firstData">当前K线的收盘价</param>
        /// <param name="lastData">上一K线的收盘价</param>
        /// <param name="style">图形对象样式</param>
        /// <returns>涨跌样式</returns>
        private SolidBrush GetBrush(double firstData, double lastData, KnCrossStyle style)
        {
            // Returns the rise brush above the baseline, the default brush when equal and the fall
            // brush below.
            if (firstData > lastData)
            {
                return style.RiseBrush;
            }
            else if (firstData == lastData)
            {
                return style.DefautleBrush;
            }
            else if (firstData < lastData)
            {
                return style.FallBrush;
            }
            else
            {
                // Reached only when a comparison involves NaN, since every comparison with NaN is
                // false; such values get the neutral brush.
                return style.DefautleBrush;
            }
        }

        /// <summary>
        /// 获取涨跌样式
        /// </summary>
        /// <param name="tempData">涨跌值或涨跌幅文本</param>
        /// <param name="style">图形对象样式</param>
        /// <returns>涨跌样式</returns>
        private SolidBrush GetBrush(string tempData, KnCrossStyle style)
        {
            // The text is parsed at most twice, once per branch; a value of exactly zero, such as
            // "0.00", picks the neutral brush.
            double value = 0;

            // Text that does not parse, such as "- -", falls through to the fall brush.
            if (double.TryParse(tempData, out value) && value > 0)
            {
                return style.RiseBrush;
            }
            else if (double.TryParse(tempData, out value) && value == 0)
            {
                return style.DefautleBrush;
            }
            else
            {
                return style.FallBrush;
            }
        }

        /// <summary>
        /// Paints in three stages: the price label, then the time label if the pointer is inside
        /// the plot, then the cross lines and detail panel when the cross is on and data exists.
        /// </summary>
        public void CallCross(Graphics graphics, KnCandlestickStyle style)
        {
            //横线-纵坐标值
            if (yAxisValue != string.Empty)
            {
                // The label box is sized from the measured text so longer prices widen it
                // leftwards from the axis.
                SizeF size = KnFontHelper.CalculateTextSize(graphics, yAxisValue, style.CrossStyle.CrossFont);

                // Example: crossWidth 600, rectangle.X 40 and a text width of 50 put the box at x
                // 580 with width 55, ending 5 pixels before the axis at 640.
                graphics.FillRectangle(style.BackgroundStyle.BackgroundBrush, crossWidth + rectangle.X - (int)size.Width - 10, mPoint.Y, (int)size.Width + 5, (int)size.Height);

                graphics.DrawRectangle(style.CrossStyle.CrossPen, crossWidth + rectangle.X - (int)size.Width - 10, mPoint.Y, (int)size.Width + 5, (int)size.Height);

                // The text rectangle is one pixel wider and taller than the outlined box so the
                // string is not clipped against the border.
                rightRect = new Rectangle(crossWidth + rectangle.X - (int)size.Width - 10, mPoint.Y, (int)size.Width + 6, (int)size.Height + 1);

                graphics.DrawString(yAxisValue, style.CrossStyle.CrossFont, style.CrossStyle.DefautleBrush, rightRect);
            }


            // The time label appears only while the pointer is inside the plot, while the price
            // label above is drawn wherever the pointer is.
            if (rectangle.Contains(mPoint))
            {
                //竖线-横坐标值
                if (xAxisValue != string.Empty)
                {
                    string currentTimeText = xAxisValue;

                    SizeF size = KnFontHelper.CalculateTextSize(graphics, currentTimeText, style.CrossStyle.CrossFont);
                    // Keeps the label inside the plot: with rectangle.X 50 and Width 500 the right
                    // edge is 550, so a pointer at 480 with text width 100 overflows (582 > 550)
                    // and the label moves to x 448.
                    if (mPoint.X + (int)size.Width + 2 > rectangle.X + rectangle.Width)
                    {
                        // The label's top sits ButtonHeight below the plot's bottom edge, the same
                        // height used in both branches.
                        timeRect = new Rectangle(rectangle.X + rectangle.Width - ((int)size.Width + 2), rectangle.Height + rectangle.Y + style.ButtonStyle.ButtonHeight, (int)size.Width + 2, (int)size.Height + 2);

                    }
                    else
                    {
                        timeRect = new Rectangle(mPoint.X, rectangle.Height + rectangle.Y + style.ButtonStyle.ButtonHeight, (int)size.Width + 2, (int)size.Height + 2);
                    }


                    //交实数据时间图形对象
                    graphics.FillRectangle(style.BackgroundStyle.BackgroundBrush, timeRect.X, rectangle.Height + rectangle.Y + style.ButtonStyle.ButtonHeight, (int)size.Width, (int)size.Height);

                    graphics.DrawRectangle(style.CrossStyle.CrossPen, timeRect.X, rectangle.Height + rectangle.Y + style.ButtonStyle.ButtonHeight, (int)size.Width, (int)size.Height);


                    graphics.DrawString(currentTimeText, style.CrossStyle.CrossFont, style.CrossStyle.DefautleBrush, timeRect);
                }
            }

            

            //绘制十字光标
            if (!drawFlag || candlestickData.Length == 0)
            {
                return;
            }

            else if (rectangle.Contains(mPoint)&&drawFlag)
            {
                // Placeholder shown for every field when the hovered bar has no open price.
                string noValue = "- -";

                string stockName = noValue;
                string date = noValue;
                string time = noValue;
                string openText = noValue;
                string volume = noValue;
                string high = noValue;
                string low = noValue;
                string close = noValue;
                string rise = noValue;
                string rang = noValue;
                double change = 0;
                double rising = 0;

                // An open of 0 marks a bar without trade data, leaving every text at the
                // placeholder.
                if (candlestickData[0].value.open != 0)
                {
                    // Change figures need a non-zero previous close to divide by; otherwise both
                    // stay 0. Example: close 105 against 100 gives rising 5 and change 5, shown as
                    // "5.00%".
                    if (candlestickData[1].value.close != 0)
                    {
                        // 计算涨跌值
                        rising = (candlestickData[0].value.close - candlestickData[1].value.close);
                        // 计算涨跌幅
                        change = rising / candlestickData[1].value.close * 100;
                    }
                    // updateTime is passed as text to the timestamp converter; the date is shown
                    // as eight digits, while the time uses the current culture's long time format.
                    date = KnTimeHelper.StampToDateTime(candlestickData[0].value.updateTime.ToString()).ToString("yyyyMMdd");
                    time = KnTimeHelper.StampToDateTime(candlestickData[0].value.updateTime.ToString()).ToLongTimeString();
                    openText = candlestickData[0].value.open.ToString(minPriceChange);
                    volume = candlestickData[0].value.volume.ToString();
                    high = candlestickData[0].value.high.ToString(minPriceChange);
                    low = candlestickData[0].value.low.ToString(minPriceChange);
                    close = candlestickData[0].value.close.ToString(minPriceChange);
                    rise = rising.ToString(minPriceChange);
                    // Rise and percent text are parsed back to numbers in GetBrush(string), so
                    // they must stay parseable; the "%" suffix is trimmed before rang is parsed.
                    rang = change.ToString("f2") + "%";
                }

                // The panel sits left of the plot at its top, starting as wide as the gap from x 0
                // to rectangle.X.
                Rectangle textRect = new Rectangle(0, rectangle.Y, rectangle.X, style.CrossStyle.DetailHeight);

                SizeF labelSize = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, openText, style.CrossStyle.CrossFont);
                SizeF labelSizeHigh = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, high, style.CrossStyle.CrossFont);
                SizeF labelSizeLow = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, low, style.CrossStyle.CrossFont);
                SizeF labelSizeClose = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, close, style.CrossStyle.CrossFont);
                SizeF labelSizeVolume = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, volume, style.CrossStyle.CrossFont);
                SizeF labelSizeRising = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, rise, style.CrossStyle.CrossFont);
                SizeF labelSizeRange = DorriVik.KNDrawLibrary.CalculateTextSize(graphics, rang, style.CrossStyle.CrossFont);

                // Each value text is measured and the panel widened to the widest one; the row
                // captions are not part of this measurement.
                if ((int)labelSize.Width > textRect.Width)
                    textRect.Width = (int)labelSize.Width;

                if ((int)labelSizeHigh.Width > textRect.Width)
                    textRect.Width = (int)labelSizeHigh.Width;

                if ((int)labelSizeLow.Width > textRect.Width)
                    textRect.Width = (int)labelSizeLow.Width;

                if ((int)labelSizeClose.Width > textRect.Width)
                    textRect.Width = (int)labelSizeClose.Width;

                if ((int)labelSizeVolume.Width > textRect.Width)
                    textRect.Width = (int)labelSizeVolume.Width;

                if ((int)labelSizeRising.Width > textRect.Width)
                    textRect.Width = (int)labelSizeRising.Width;

                if ((int)labelSizeRange.Width > textRect.Width)
                    textRect.Width = (int)labelSizeRange.Width;


                //绘制横纵辅助线
                graphics.DrawLine(style.CrossStyle.CrossPen, new Point(rectangle.X, mPoint.Y), new Point(mPoint.X - 5, mPoint.Y));
                // The right half of the horizontal line ends 5 pixels before the price axis at
                // crossWidth + rectangle.X.
                graphics.DrawLine(style.CrossStyle.CrossPen, new Point(mPoint.X + 5, mPoint.Y), new Point(crossWidth + rectangle.X - 5, mPoint.Y));
                graphics.DrawLine(style.CrossStyle.CrossPen, new Point(mPoint.X, rectangle.Y), new Point(mPoint.X, mPoint.Y - 5));
                // The vertical line spans from the plot's top edge to its bottom edge.
                graphics.DrawLine(style.CrossStyle.CrossPen, new Point(mPoint.X, mPoint.Y + 5), new Point(mPoint.X, rectangle.Height + rectangle.Y));


                graphics.FillRectangle(style.BackgroundStyle.BackgroundBrush, textRect);

                // The outline is drawn one pixel narrower and two shorter than the fill so its
                // right and bottom edges stay inside the filled area.
                graphics.DrawRectangle(style.CrossStyle.CrossPen, textRect.X, textRect.Y, textRect.Width - 1, textRect.Height - 2);

                // Rows are stacked from the panel's top at x 0: captions and values alternate over
                // 17 rows, each RowHeight apart, with separate top gaps for captions and values.
                Point point = new Point(0, rectangle.Y);
                int intervalHeight = style.CrossStyle.RowHeight;
                SolidBrush brush = null;



                brush = style.CrossStyle.DefautleBrush;

                graphics.DrawString(style.CrossStyle.TimeText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(date, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(time, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.OpenText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                // Open, high, low and close are each coloured by comparing them with the previous
                // bar's close, not with the bar's own open.
                brush = GetBrush(candlestickData[0].value.open, candlestickData[1].value.close, style.CrossStyle);
                graphics.DrawString(openText, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.HighestText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                brush = GetBrush(candlestickData[0].value.high, candlestickData[1].value.close, style.CrossStyle);
                graphics.DrawString(high, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.LowText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                brush = GetBrush(candlestickData[0].value.low, candlestickData[1].value.close, style.CrossStyle);
                graphics.DrawString(low, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.CloseText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                brush = GetBrush(candlestickData[0].value.close, candlestickData[1].value.close, style.CrossStyle);
                graphics.DrawString(close, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.VolumeText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                // Volume always uses its own fixed brush, independent of the price direction.
                brush = style.CrossStyle.VolumeBrush;
                graphics.DrawString(volume, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);


                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.RisingText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                // The rise text is parsed back to decide its colour, so a positive change is drawn
                // with the rise brush and "0" with the neutral one.
                brush = GetBrush(rise, style.CrossStyle);
                graphics.DrawString(rise, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);

                point.Y += intervalHeight;
                brush = style.CrossStyle.DefautleBrush;
                graphics.DrawString(style.CrossStyle.RangeText, style.CrossStyle.TextFont, brush, point.X, point.Y + style.CrossStyle.TextTopGap);

                point.Y += intervalHeight;
                // The percent sign is stripped only for colour selection; the displayed text keeps
                // it.
                brush = GetBrush(rang.TrimEnd('%'), style.CrossStyle);
                graphics.DrawString(rang, style.CrossStyle.ValueFont, brush, point.X, point.Y + style.CrossStyle.ValueTopGap);



            }


            
        }



        #endregion
    }
}
