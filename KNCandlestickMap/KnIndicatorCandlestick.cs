/*
 * Draws a candlestick chart through a native charting library and answers position and data
 * queries about its bars. InitIndicator stores the factory, axis and series handles that the draw
 * and query methods read. Each query maps a pixel X to an axis coordinate, reads that coordinate's
 * index, and copies the bar record at that index out of unmanaged memory with
 * Marshal.PtrToStructure. Native bar positions are measured from the bottom of the plot, so
 * methods that return screen points add rectangle.X and flip Y against rectangle.Y +
 * rectangle.Height. ExecuteDraw paints bodies, wicks, time labels, the current-price line and the
 * highest and lowest price markers in one pass.
 */
using System;
using DorriVik;
using ElteRio;
using ElteRio.ChartApi;
using System.Drawing;
using System.Runtime.InteropServices;
using DorriVik.BravaTor;
using System.Windows.Forms;
using TorriBex;

namespace KNCandlestickMap
{
    /// <summary>
    /// Candlestick indicator; coordinateCount is the divisor SetMinBarSize applies to the requested
    /// minimum unit size.
    /// </summary>
    public class KnIndicatorCandlestick :KnIndicator
    {
        //坐标轴单位数量最小值
        int coordinateCount = 3;
        /// <summary>
        /// Passes the manager and text manager to the base class and sets up nothing else, so
        /// InitIndicator must run before any drawing or querying.
        /// </summary>
        public KnIndicatorCandlestick(KnIndicatorManager governing,KnTextManagement textManagement)
            : base(governing,textManagement)
        { 
        
        }
        /*
         * 函数名：InitIndicator
         * 创建日期：2015/08/17
         * 功能描述：指标初始化参数
         * 参数：handles:句柄集合
         * 返回值：void
        */
        public override void InitIndicator(IntPtr factoryHandle,IntPtr xAxisHandle,IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            // The four handles are kept in base-class fields; the draw and query methods read
            // xAxisHandle, yAxisHandle or candlestickHandle, so these must be set before any of
            // them is called.
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;
            // The governing manager creates the series named "Candlestick", bound to the given
            // factory and axes.
            governing.CreateCandlestick("Candlestick",factoryHandle,xAxisHandle,yAxisHandle);
        }

        /// <summary>
        /// Takes no parameters; any values passed in are ignored.
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
        }
        /*
         * 函数名：SetMinBarSize
         * 创建日期：2015/08/13
         * 功能描述：设置指标图坐标轴单位尺寸的最小值
         * 参数：handle：指标axis句柄  
                 value：坐标轴单位尺寸的最小值
         * 返回值：
         * 修改时间：2015/09/16
         * 修改原因：坐标轴首尾之间的距离变大（上一次的两倍），
                    导致当数据少于图表的显示范围时，数据反方向离开（底部或尾部）
        */
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division by coordinateCount (3): a requested size of 20 gives a minimum bar
            // size of 6, and any value below 3 gives 0.
            int barSize = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle,barSize);
        }


        /*
         * 函数名：
         * 创建日期：2015/11/26
         * 功能描述：判断是否需要更改X轴显示
         * 参数：
         * 返回值：
        */
        bool TimeAxisUpdate(long frontTime, long afterTime)
        {
            // Decides whether a new time label is due. frontTime is the bar being drawn and
            // afterTime is the bar that last received a label; ExecuteDraw passes them in that
            // order. Each branch tests a spacing rule for one period unit, and units not listed
            // fall through and return false.
            DateTime time = KnTimeHelper.StampToDateTime(frontTime);
            DateTime time1 = KnTimeHelper.StampToDateTime(afterTime);
            if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MIN && this.period == 1)
            {
                // One-minute bars: a label falls on every bar whose minute is a multiple of 30,
                // such as 10:00 or 10:30, whatever the previous label was.
                if (time.Minute % 30 == 0)
                {
                    return true;
                }
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MIN && this.period > 1)
            {
                // Multi-minute bars: true when the previous label's day-of-month equals the
                // current day minus 1 or minus 3. For a bar on day 12, a previous label on day 11
                // or day 9 passes. Only the day-of-month is compared, not the month or the year.
                if (time.AddDays(-1).Day == time1.Day ||// 超过1日
                    time.AddDays(-3).Day == time1.Day) //超过3日
                {
                    return true;
                }
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_WEEK && this.period == 1)
            {
                // Weekly bars: true when the day-of-month 14 days before the current bar lies
                // within 2 days of the previous label's day. A bar on day 20 looks back to day 6,
                // so a previous label on days 4 to 8 passes.
                if ((time.AddDays(-14).Day >= time1.Day - 2 &&
                    time.AddDays(-14).Day <= time1.Day + 2))
                {
                    return true;
                }
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_WEEK && this.period > 1)
            {
                // Multi-week bars: the date 44 days back must fall in the previous label's month
                // and within 2 days of its day. The current bar's minute must also be a multiple
                // of 30.
                if ((time.AddDays(-44).Day >= time1.Day - 2 &&
                    time.AddDays(-44).Month == time1.Month &&
                    time.AddDays(-44).Day <= time1.Day + 2 &&
                    time.AddDays(-44).Month == time1.Month) &&
                    time.Minute % 30 == 0)
                {
                    return true;
                }
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MONTH)
            {
                // Monthly bars: true when the month two months before the current bar equals the
                // previous label's month, so labels appear every second month.
                if (time.AddMonths(-2).Month == time1.Month)// 超过2个月
                {
                    return true;
                }
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_QUARTER ||
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_QUARTER || //半年月
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_YEAR ||// 年
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_YEAR)
            {
                // Quarter and year units: true when the previous label is in the year before the
                // current bar.
                if (time.AddYears(-1).Year == time1.Year)// 超过1年
                {
                    return true;
                }
            }
            // No rule matched, so no label is drawn for this bar.
            return false;
        }

        /*
         * 函数名：CalculationTime
         * 创建日期：2015/11/26
         * 功能描述：计算坐标轴上时间的显示格式
         * 参数：time:时标
         * 返回值：返回坐标轴时间显示格式
        */
        public string CalculationTime(Int64 time)
        {
            // Picks the axis label format for the current period unit; it pairs with
            // TimeAxisUpdate, which decides which bars get a label. One-minute bars show time of
            // day, multi-minute bars show month/day, weekly units show the full date, and month,
            // quarter and year units show year/month.
            DateTime times = KnTimeHelper.StampToDateTime(time);
            if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MIN && this.period == 1)
            {
                return times.ToString("HH:mm");
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MIN && this.period > 1)
            {
                return times.ToString("MM/dd");
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_WEEK && this.period == 1)
            {
                return times.ToString("yyyy/MM/dd");
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_WEEK && this.period > 1)
            {
                return times.ToString("yyyy/MM/dd");
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_MONTH)// 超过2个月
            {
                return times.ToString("yyyy/MM");
            }
            else if (this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_QUARTER ||
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_QUARTER || //半年月
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_YEAR ||// 年
                this.unit == DorriVik.KnCandlestick.KNPeriodUnit.KN_PERIOD_YEAR)// 超过1年
            {
                return times.ToString("yyyy/MM");
            }

            // Any unit without a branch yields an empty label.
            return string.Empty;
        }
        /*
         * 函数名：ExecuteDraw
         * 创建日期：2015/08/13
         * 功能描述：绘制指标图
         * 参数：graphics:对象
                dataSet：绘制数据
                style：绘制样式
         * 返回值：
        */
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style,Rectangle rectangle)
        {
            //绘制最大、最小值
            int num = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            // maxPrice and minPrice start as default structs whose prices are 0, and 0 acts as
            // "not yet set". A high only replaces maxPrice when it is above 0, and the first valid
            // low always replaces minPrice. timeUpdate holds the last bar that received a time
            // label; an updateTime of 0 means no bar has been seen yet.
            DorriVik.KnCandlestick.KNCandlestickData maxPrice = new DorriVik.KnCandlestick.KNCandlestickData();
            DorriVik.KnCandlestick.KNCandlestickData minPrice = new DorriVik.KnCandlestick.KNCandlestickData();
            DorriVik.KnCandlestick.KNCandlestickData timeUpdate = new DorriVik.KnCandlestick.KNCandlestickData();
            //绘制蜡烛图
            foreach (IntPtr iIndicator in governing.indicators.Values)
            {
                // Walks every visible x-axis coordinate of this.xAxisHandle for the current
                // indicator. Coordinates or bars that the native side does not return are skipped.
                for (int i = 0; i < num; i++)
                {
                    //根据坐标系取出源坐标点
                    if (KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, i) == IntPtr.Zero)
                    { continue; }
                    // The coordinate record is copied out of unmanaged memory, and its index, not
                    // the loop counter i, selects the bar in the indicator's series.
                    DorriVik.KnCandlestick.KNCoordinateField Coordinate = (DorriVik.KnCandlestick.KNCoordinateField)
                        Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, i),typeof(DorriVik.KnCandlestick.KNCoordinateField));
                    IntPtr codlestickHandle = KnIChart.KNIndicatorGetCandlestickData(iIndicator, Coordinate.index);
                    if (codlestickHandle == IntPtr.Zero)
                    {
                        continue;
                    }
                    DorriVik.KnCandlestick.KNCandlestickData dataSet =
                        (DorriVik.KnCandlestick.KNCandlestickData)Marshal.PtrToStructure(codlestickHandle, typeof(DorriVik.KnCandlestick.KNCandlestickData));

                    // A bar is drawn only if open, close, high and low all pass CheckDataValidity
                    // and its body has a non-negative x and a valid y. A bar that fails is also
                    // left out of the time labels and the high/low search.
                    if (!DorriVik.KnFuncHelp.CheckDataValidity(dataSet.value.open))
                    {
                        continue;
                    }
                    if (!DorriVik.KnFuncHelp.CheckDataValidity(dataSet.value.close))
                    {
                        continue;
                    }
                    if (!DorriVik.KnFuncHelp.CheckDataValidity(dataSet.value.high))
                    {
                        continue;
                    }
                    if (!DorriVik.KnFuncHelp.CheckDataValidity(dataSet.value.low))
                    {
                        continue;
                    }
                    if (dataSet.bar.position.x < 0 ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(dataSet.bar.position.y))
                    {
                        continue;
                    }
                   
                    //绘制时间坐标轴
                    if (timeUpdate.value.updateTime != 0)
                    {
                        // The current bar is labelled only when TimeAxisUpdate says enough time
                        // has passed since the last labelled bar; the labelled bar then becomes
                        // the new reference.
                        if (TimeAxisUpdate(dataSet.value.updateTime, timeUpdate.value.updateTime))
                        {
                            timeUpdate = dataSet;
                            // The label is drawn only if its measured width plus its left edge
                            // stays below rectangle.Width, so labels near the right edge are
                            // dropped. When drawn, it sits 20 pixels above the bottom of
                            // totalRange.
                            if ((KnFontHelper.CalculateTextSize(graphics, CalculationTime(dataSet.value.updateTime),
                                KnFontHelper.GetFont(new string[] { "微软雅黑", "12" })).Width + dataSet.high.x
                                + rectangle.X) < rectangle.Width)//计算绘制数据包含文字的长度
                            {
                                graphics.DrawString(CalculationTime(dataSet.value.updateTime),
                                KnFontHelper.GetFont(new string[] { "微软雅黑", "12" }),
                                style.CandlestickStyle.AxisXbrush,
                                dataSet.high.x + rectangle.X, totalRange.Height - 20);
                            }
                        }
                    }
                    else
                    {
                        // The first valid bar only seeds the reference time and gets no label, so
                        // the first label appears once a later bar satisfies the spacing rule.
                        timeUpdate = dataSet;
                    }

                    //计算最大、最小值
                    if (dataSet.value.high > maxPrice.value.high)
                    {
                        // maxPrice and minPrice are struct copies taken here, before the offset
                        // and flip below. The marker code after the loop therefore applies
                        // rectangle.X and the Y flip itself.
                        maxPrice = dataSet;
                    }
                    if (dataSet.value.low < minPrice.value.low ||minPrice.value.low == 0)
                    {
                        minPrice = dataSet;
                    }
                    // Converts native positions, whose origin is the plot's bottom-left, to screen
                    // coordinates: X is shifted by rectangle.X and Y is mirrored. With rectangle.Y
                    // = 10 and Height = 200, a high at native y 50 lands at screen y 160.
                    dataSet.high.x += rectangle.X;
                    dataSet.high.y = rectangle.Y + rectangle.Height - dataSet.high.y;
                    dataSet.low.x += rectangle.X;
                    dataSet.low.y = rectangle.Y + rectangle.Height - dataSet.low.y;
                    dataSet.bar.position.x += rectangle.X;
                    // The body's native y is its bottom edge, so its top is y + h before
                    // mirroring. A body at native y 40 with height 20 gets a screen top of 10 +
                    // 200 - 60 = 150 and extends down to 170.
                    dataSet.bar.position.y = rectangle.Y + rectangle.Height -
                        (dataSet.bar.position.y + dataSet.bar.size.h);
                    //绘制蜡烛图
                    Pen linePen = null;//画笔
                    Brush fillBrush = null;//填充样式
                    Pen fillPen = null;//填充内部样式
                    bool isDrawBrush = false;//填充外部
                    // Equal open and close use the neutral style. Close above open uses the "Up"
                    // set and close below open uses the "Low" set.
                    CompareResult result = KnFuncHelp.CompareDouble(dataSet.value.open, dataSet.value.close);
                    if (result == CompareResult.EQUALITY)//开=收
                    {
                        linePen = style.CandlestickStyle.LinePen;
                        fillBrush = style.CandlestickStyle.RectangleBrush;
                        fillPen = style.CandlestickStyle.RectanglePen;
                        isDrawBrush = false;
                    }
                    else if (result == CompareResult.GT)
                    {
                        linePen = style.CandlestickStyle.LineLowPen;
                        fillBrush = style.CandlestickStyle.RectangleLowBrush;
                        isDrawBrush = style.CandlestickStyle.RectangleLowSolid;
                        fillPen = style.CandlestickStyle.RectangleLowPen;
                    }
                    else if (result == CompareResult.LT)//开<收
                    {
                        linePen = style.CandlestickStyle.LineUpPen;
                        fillBrush = style.CandlestickStyle.RectangleUpBrush;
                        isDrawBrush = style.CandlestickStyle.RectangleUpSolid;
                        fillPen = style.CandlestickStyle.RectangleUpPen;
                    }
                    // A zero-height body is drawn as a horizontal line as wide as the body, using
                    // the wick pen.
                    if (dataSet.bar.size.h == 0)//如果Bar的高度为0，那么就画一条线
                    {
                        graphics.DrawLine(
                            linePen,
                            dataSet.bar.position.x,
                            dataSet.bar.position.y,
                            dataSet.bar.position.x + dataSet.bar.size.w,
                            dataSet.bar.position.y);
                    }
                    else//正常的情况
                    {
                        // When the style's solid flag for the direction is set, the body is drawn
                        // as an outline with fillPen; otherwise it is filled with fillBrush. When
                        // open equals close the flag stays false, so the body is filled with
                        // RectangleBrush.
                        if (isDrawBrush)
                        {
                            graphics.DrawRectangle(
                                fillPen,
                                dataSet.bar.position.x,
                                dataSet.bar.position.y,
                                dataSet.bar.size.w,
                                dataSet.bar.size.h);
                        }
                        else
                        {
                            graphics.FillRectangle(
                                fillBrush,
                                dataSet.bar.position.x,
                                dataSet.bar.position.y,
                                dataSet.bar.size.w,
                                dataSet.bar.size.h);
                        }
                    }
                    
                    // The upper wick runs from the high down to the body's top, and the lower wick
                    // runs from the body's bottom (top + h) to the low. Both are drawn at the
                    // high's X.
                    graphics.DrawLine(
                        linePen,
                        dataSet.high.x,
                        dataSet.high.y,
                        dataSet.high.x,
                        dataSet.bar.position.y);
                    graphics.DrawLine(
                        linePen,
                        dataSet.high.x,
                        dataSet.bar.position.y + dataSet.bar.size.h,
                        dataSet.high.x,
                        dataSet.low.y);
                }
                //绘制当前价格
                int lastIndex = KnIChart.KNIndicatorGetLastIndex(iIndicator);
                // After an indicator's bars, the current-price line is drawn at the close of its
                // last bar, mapped to pixels through the y axis and mirrored like the bars. If
                // that bar is missing, the whole method returns here, so the high and low markers
                // are not drawn either.
                IntPtr ptr = ElteRio.ChartApi.KnIChart.KNIndicatorGetCandlestickData(iIndicator, lastIndex);
                if (ptr == IntPtr.Zero)
                { return; }
                DorriVik.KnCandlestick.KNCandlestickData panerNowPrice =
                    (DorriVik.KnCandlestick.KNCandlestickData)Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                int nowPriceY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle,
                    panerNowPrice.value.close);
                // The line runs NowPriceWidth pixels leftward from the rectangle's right edge.
                // Both points share the mirrored Y, so the line is horizontal.
                Point beginPoint = new Point(rectangle.Width + rectangle.X - style.CandlestickStyle.NowPriceWidth, rectangle.Y + rectangle.Height - nowPriceY);
                Point endPoint = new Point(rectangle.Width + rectangle.X, rectangle.Y + rectangle.Height - nowPriceY);
                // A start point outside the rectangle skips this indicator's line and moves on to
                // the next indicator.
                if (!rectangle.Contains(beginPoint) )
                { continue; }
                graphics.DrawLine(style.CandlestickStyle.NowPricePen,
                    beginPoint,
                    endPoint);
                // The loop stops after the first line that is drawn, so later indicators in
                // governing.indicators are neither drawn nor searched for highs and lows.
                break;
            }
            //绘制最大值
            if (maxPrice.value.high == 0)
            { return; }
            // If no valid bar with a high above 0 was found, the check just above ends the method.
            // Far alignment makes text end at its point; it is used for labels placed left of
            // their marker.
            StringFormat numFormat = new StringFormat();
            numFormat.Alignment = StringAlignment.Far;
            // Prices are formatted with the base class's minPriceChange format string, and the
            // measured height is used to centre the label vertically on the high.
            SizeF measureText = graphics.MeasureString(
                maxPrice.value.high.ToString(minPriceChange),
                style.CandlestickStyle.MaxminFont);
            // textPoint is the label's right end, left of the high by the arrow width plus the
            // Symbol line length. arrowPoint is the matching left start for a label placed to the
            // right.
            Point textPoint = new Point(
                rectangle.X + maxPrice.high.x - style.CandlestickStyle.ArrowRect.Width - style.CandlestickStyle.Symbol,
                rectangle.Y + rectangle.Height - maxPrice.high.y - (int)measureText.Height / 2);
            Point arrowPoint = new Point(
                rectangle.X + maxPrice.high.x + style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol,
                rectangle.Y + rectangle.Height - maxPrice.high.y - (int)measureText.Height / 2);
            // symbolg is how far the arrow would reach below the rectangle's bottom, and marker Y
            // values are raised by it. For example, textPoint.Y 195, ArrowRect.Height 10 and a
            // bottom of 200 give symbolg 5.
            int symbolg = 0;               //防止数据右边顶出画布代码
            if (textPoint.Y + style.CandlestickStyle.ArrowRect.Height > rectangle.Height + rectangle.Y)
            {
                symbolg = textPoint.Y + style.CandlestickStyle.ArrowRect.Height - (rectangle.Height + rectangle.Y);
            }
            //用于防止横Y值标挤入左侧仓位信息导致视觉不良和命中点无法获取
            //2016年2月19日
            if (textPoint.X - (measureText.Width + style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol) < rectangle.X)
            {
                // If the label would cross the rectangle's left edge, the marker is mirrored to
                // the right of the high. The triangle's tip is at the high and its base is
                // ArrowRect.Width to the right, followed by a line Symbol pixels long and
                // left-aligned text at arrowPoint.
                graphics.FillPolygon(
                        style.CandlestickStyle.MaxminBrush,
                        new Point[]
                        {
                            new Point(rectangle.X + maxPrice.high.x + style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y + style.CandlestickStyle.ArrowRect.Height - symbolg),
                            new Point(rectangle.X  + maxPrice.high.x,rectangle.Y + rectangle.Height - maxPrice.high.y - symbolg),
                            new Point(rectangle.X + maxPrice.high.x + style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y - style.CandlestickStyle.ArrowRect.Height - symbolg)
                        });
                graphics.DrawLine(
                    style.CandlestickStyle.MaxminPen,
                    new Point(rectangle.X + maxPrice.high.x + style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y),
                    new Point(rectangle.X + maxPrice.high.x + style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol,
                            rectangle.Y + rectangle.Height - maxPrice.high.y));
                graphics.DrawString(
                    maxPrice.value.high.ToString(minPriceChange),
                    style.CandlestickStyle.MaxminFont,
                    style.CandlestickStyle.MaxminBrush,
                    arrowPoint);
            }
            else
            {
                // Default placement: the tip is at the high and the base is ArrowRect.Width to the
                // left, followed by the line and the right-aligned text ending at textPoint.
                graphics.FillPolygon(
                        style.CandlestickStyle.MaxminBrush,
                        new Point[]
                        {
                            new Point(rectangle.X + maxPrice.high.x - style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y + style.CandlestickStyle.ArrowRect.Height - symbolg),
                            new Point(rectangle.X  + maxPrice.high.x,rectangle.Y + rectangle.Height - maxPrice.high.y - symbolg),
                            new Point(rectangle.X + maxPrice.high.x - style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y - style.CandlestickStyle.ArrowRect.Height - symbolg)
                        });
                graphics.DrawLine(
                    style.CandlestickStyle.MaxminPen,
                    new Point(rectangle.X + maxPrice.high.x - style.CandlestickStyle.ArrowRect.Width,
                            rectangle.Y + rectangle.Height - maxPrice.high.y - symbolg),
                    new Point(rectangle.X + maxPrice.high.x - style.CandlestickStyle.ArrowRect.Width - style.CandlestickStyle.Symbol,
                            rectangle.Y + rectangle.Height - maxPrice.high.y - symbolg));
                graphics.DrawString(
                    maxPrice.value.high.ToString(minPriceChange),
                    style.CandlestickStyle.MaxminFont,
                    style.CandlestickStyle.MaxminBrush,
                    textPoint,numFormat);
            }


            //绘制最小值
            SizeF measureText1 = graphics.MeasureString(
                minPrice.value.low.ToString(minPriceChange),
                style.CandlestickStyle.MaxminFont);
            // For the lowest price, textPoint1 is the low itself in screen coordinates, not the
            // text position. The text point arrowPoint1 is derived from it in each branch by
            // subtracting half the text height.
            Point textPoint1 = new Point(
                rectangle.X + minPrice.low.x,
                rectangle.Y + rectangle.Height - minPrice.low.y);
            Point arrowPoint1 =new Point(0,0);
            // symbol plays the same role as symbolg: the overflow of the arrow below the
            // rectangle's bottom, subtracted from the low marker's Y values.
            int symbol = 0;               //防止数据右边顶出画布代码
            if (textPoint1.Y + style.CandlestickStyle.ArrowRect.Height > rectangle.Height + rectangle.Y)
            {
                symbol = textPoint1.Y + style.CandlestickStyle.ArrowRect.Height - (rectangle.Height + rectangle.Y);
            }
            //用于防止横Y值标挤入左侧仓位信息导致视觉不良和命中点无法获取
            //2016年2月19日
            if (textPoint1.X - (measureText1.Width + style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol) < rectangle.X)
            { arrowPoint1 = new Point(
                textPoint1.X +   style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol,
                (int)(textPoint1.Y - measureText1.Height / 2f) - symbol);
            // This uses the same left-edge test as the high marker. When the text would cross
            // rectangle.X, the arrow points left from the low and the text follows on its right,
            // left-aligned.
            graphics.FillPolygon(
                    style.CandlestickStyle.MaxminBrush,
                    new Point[]
                        {
                            new Point(textPoint1.X + style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y + style.CandlestickStyle.ArrowRect.Height - symbol),
                            new Point(textPoint1.X,textPoint1.Y - symbol),
                            new Point(textPoint1.X + style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y - style.CandlestickStyle.ArrowRect.Height - symbol)
                        });

                graphics.DrawLine(
                    style.CandlestickStyle.MaxminPen,
                    new Point(textPoint1.X + style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y - symbol),
                    new Point(textPoint1.X + style.CandlestickStyle.ArrowRect.Width + style.CandlestickStyle.Symbol,
                            textPoint1.Y - symbol));

                graphics.DrawString(
                    minPrice.value.low.ToString(minPriceChange),
                    style.CandlestickStyle.MaxminFont,
                    style.CandlestickStyle.MaxminBrush,
                    arrowPoint1);
            }
            else
            {
                // Default placement: the text ends ArrowRect.Width + Symbol pixels left of the
                // low, right-aligned with numFormat, vertically centred and raised by symbol.
                arrowPoint1 = new Point(
                textPoint1.X - style.CandlestickStyle.ArrowRect.Width - style.CandlestickStyle.Symbol,
                (int)(textPoint1.Y - measureText1.Height / 2f) - symbol);
                graphics.FillPolygon(
                    style.CandlestickStyle.MaxminBrush,
                    new Point[]
                        {
                            new Point(textPoint1.X - style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y + style.CandlestickStyle.ArrowRect.Height - symbol),
                            new Point(textPoint1.X,rectangle.Y + rectangle.Height - minPrice.low.y - symbol),
                            new Point(textPoint1.X - style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y - style.CandlestickStyle.ArrowRect.Height - symbol)
                        });
                graphics.DrawLine(
                    style.CandlestickStyle.MaxminPen,
                    new Point(rectangle.X + minPrice.low.x - style.CandlestickStyle.ArrowRect.Width,
                            textPoint1.Y - symbol),
                    new Point(textPoint1.X - style.CandlestickStyle.ArrowRect.Width - style.CandlestickStyle.Symbol,
                            textPoint1.Y - symbol));

                graphics.DrawString(
                    minPrice.value.low.ToString(minPriceChange),
                    style.CandlestickStyle.MaxminFont,
                    style.CandlestickStyle.MaxminBrush,
                    arrowPoint1,numFormat);
            }


        }

        /*
         * 函数名：GetPointDataInfo
         * 创建日期：2015/08/14
         * 功能描述：获取命中点相关数据信息
         * 参数：p：命中点
         * 返回值：无
        */
        public override void GetPointDataInfo(Point p)
        {
        }

        /*
         * 函数名：GetPointData
         * 创建日期：2015/08/14
         * 功能描述：确定绘制最高点位置坐标
         * 参数：
        */
        public override Point GetPointData(Point point,Rectangle rect,int barsize)
        {
            // Maps pixel X to an axis coordinate, then reads that bar from the candlestickHandle
            // series. It returns the screen point of the bar's close at the high's X, mirrored and
            // lifted one more pixel. A miss at either lookup returns Point.Empty.
            IntPtr iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X);
            if (iIndexValue == IntPtr.Zero)
            { return Point.Empty; }
            DorriVik.KnCandlestick.KNCoordinateField pCoordinate = (DorriVik.KnCandlestick.KNCoordinateField)Marshal.PtrToStructure(iIndexValue, typeof(DorriVik.KnCandlestick.KNCoordinateField));//根据源坐标点取坐标系
            IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, pCoordinate.index);
            if (iData == IntPtr.Zero)
            { return Point.Empty; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                    Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));//通过坐标系点源坐取蜡烛图数据
            int CoordinateY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle,
                pCandlestickData.value.close);
            return new Point(pCandlestickData.high.x + rect.X,
                rect.Y + rect.Height - CoordinateY - 1);
        }
        /// <summary>
        /// Works like GetPointData but for a neighbouring bar: flag 0 probes barsize pixels left of
        /// the point, and flag 1 probes barsize pixels right. If that probe finds no coordinate,
        /// the lookup falls back to point.X; for flag 1 it also steps one index forward, so the
        /// next data index is still reached past the last visible bar. Any other flag goes straight
        /// to the point.X fallback with no index step.
        /// </summary>
        public override Point GetPoint(Point point, Rectangle rect, int barsize, int flag)
        {
            IntPtr iIndexValue = IntPtr.Zero;
            int currentIndex = 0;
            if (flag == 0)
            {
                iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X - barsize);//传递源坐标点取坐标系
            }
            else if (flag == 1)
            {
                iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X+ barsize);//传递源坐标点取坐标系
            }
            if (iIndexValue == IntPtr.Zero)
            { 
                iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X);
                if (flag == 1)
                {
                    currentIndex = 1;
                }
                if (iIndexValue == IntPtr.Zero)
                {
                    return Point.Empty;
                }
            }
            
            DorriVik.KnCandlestick.KNCoordinateField pCoordinate = (DorriVik.KnCandlestick.KNCoordinateField)Marshal.PtrToStructure(
                iIndexValue, typeof(DorriVik.KnCandlestick.KNCoordinateField));//根据源坐标点取坐标系
            // currentIndex is 1 only in the flag 1 fallback, which moves to the bar after the one
            // under the pointer.
            IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, pCoordinate.index+ currentIndex);//根据坐标系点源坐取蜡烛图数据
            if (iData == IntPtr.Zero)
            { return Point.Empty; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                    Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
            int CoordinateY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle,
                pCandlestickData.value.close);
            return new Point(pCandlestickData.high.x + rect.X,
                rect.Y + rect.Height - CoordinateY - 1);
        }

        /// <summary>
        /// Formats the time left in an interval of seconds, where surplus = interval - the current
        /// second. Under two minutes it shows seconds only: interval 60 at second 15 gives 45秒.
        /// From 120 seconds up it shows minutes and seconds: interval 300 at second 15 gives 285,
        /// shown as 4分钟45秒.
        /// </summary>
        private string GetSurplusTimes(Int64 nowtime,int interval)
        {
            DateTime time = KnTimeHelper.StampToDateTime(nowtime);
            int surplus = interval - time.Second;
            int m = surplus / 60;
            if (m <= 1)
            {
                return surplus.ToString() + "秒";
            }
            else if (m > 1)
            {
                return m.ToString() + "分钟" + (surplus % 60).ToString() + "秒";
            }
			return string.Empty;
        }

        /*
         * 函数名：GetCandlestickData
         * 创建日期：2015/09/1
         * 功能描述：获取蜡烛图数据
         * 参数：
        */
        public override object GetCandlestickData(int pointX)
        {
            // Returns the bar under pixel X as a boxed KNCandlestickData copy with native
            // positions, neither shifted nor mirrored. Returns null when either lookup misses.
            IntPtr iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, pointX);//传递源坐标点取坐标系
            if (iIndexValue == IntPtr.Zero)
            { return null; }
            DorriVik.KnCandlestick.KNCoordinateField pCoordinate = (DorriVik.KnCandlestick.KNCoordinateField)Marshal.PtrToStructure(
                iIndexValue, typeof(DorriVik.KnCandlestick.KNCoordinateField));//根据源坐标点取坐标系
            IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, pCoordinate.index);//根据坐标系点源坐取蜡烛图数据
            if (iData == IntPtr.Zero)
            { return null; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                    Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
            return pCandlestickData;
        }

        /*
         * 函数名：GetXaxisValue
         * 创建日期：2015/09/15
         * 功能描述：获取蜡烛图时间数据
         * 参数：
        */
        public override long GetXaxisValue(Point point)
        {
            // Returns the update time of the bar under point.X, or 0 when no coordinate or bar is
            // found there.
            IntPtr iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X);
            if (iIndexValue == IntPtr.Zero)
            { return 0; }
            DorriVik.KnCandlestick.KNCoordinateField pCoordinate = (DorriVik.KnCandlestick.KNCoordinateField)Marshal.PtrToStructure(
                iIndexValue, typeof(DorriVik.KnCandlestick.KNCoordinateField));
            IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, pCoordinate.index);
            if (iData == IntPtr.Zero)
            { return 0; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                    Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
            return pCandlestickData.value.updateTime;
        }

        /*
         * 函数名：GetLastCandlestickPoint
         * 创建日期：2015/09/1
         * 功能描述：获取最后一根蜡烛图点
         * 参数：
        */
        public override Point GetLastCandlestickPoint(Rectangle rectangle)
        {
            // Takes the last visible x-axis coordinate and returns the screen point of that bar's
            // close for the first indicator that yields one. Unlike GetPointData, the Y is not
            // lifted by a pixel. Returns (0, 0) when no indicator gives data.
            foreach (IntPtr indicator in governing.indicators.Values)
            {
                int num = KnIChart.KNCoordinateAxisSize(xAxisHandle);
                //根据坐标系取出源坐标点
                if (KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, num - 1) == IntPtr.Zero)
                { continue; }
                DorriVik.KnCandlestick.KNCoordinateField Coordinate = (DorriVik.KnCandlestick.KNCoordinateField)
                    Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, num - 1), typeof(DorriVik.KnCandlestick.KNCoordinateField));
                // If the last visible coordinate has no bar, the indicator's last data index is
                // used instead.
                IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(indicator, Coordinate.index);//根据坐标系点源坐取蜡烛图数据
                // 如果数据为空时使用最后一个时间点
                if (iData == IntPtr.Zero)
                {
                    int iIndex = KnIChart.KNIndicatorGetLastIndex(indicator);
                    IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(indicator, iIndex);//根据坐标系点源坐取蜡烛图数据
                    if (ptr == IntPtr.Zero)
                    { continue; }
                    DorriVik.KnCandlestick.KNCandlestickData ptrCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                    int ptrCoordinateY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle,
                        ptrCandlestickData.value.close);
                    return new Point(ptrCandlestickData.high.x + rectangle.X,
                        rectangle.Y + rectangle.Height - ptrCoordinateY);
                }
                DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                        Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                int CoordinateY = KnIChart.KNCoordinateAxisGetPxByValue(yAxisHandle,
                    pCandlestickData.value.close);
                return new Point(pCandlestickData.high.x + rectangle.X,
                    rectangle.Y + rectangle.Height - CoordinateY);
            }
            return new Point(0, 0);
        }

        /*
         * 函数名：GetFirstCandlestickData
         * 创建日期：2015/08/20
         * 功能描述：获取最前一根蜡烛图数据
         * 参数：
        */
        public override object GetFirstCandlestickData(Rectangle rectangle)
        {
            // Returns a copy of the first visible bar for the first indicator that has one; if
            // coordinate 0 has no data, it falls back to the indicator's begin index. Returns null
            // if no indicator gives data. Only X values are shifted by rectangle.X; Y values stay
            // in native bottom-up form.
            foreach (IntPtr indicator in governing.indicators.Values)
            {
                //根据坐标系取出源坐标点
                int num = KnIChart.KNCoordinateAxisSize(xAxisHandle);
                if (KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, 0) == IntPtr.Zero)
                { continue; }
                DorriVik.KnCandlestick.KNCoordinateField Coordinate = (DorriVik.KnCandlestick.KNCoordinateField)
                    Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, 0), typeof(DorriVik.KnCandlestick.KNCoordinateField));
                IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(indicator, Coordinate.index);//根据坐标系点源坐取蜡烛图数据
                // 如果数据为空时使用第一个时间点
                if (iData == IntPtr.Zero)
                {
                    int iIndex = KnIChart.KNIndicatorGetBeginIndex(indicator);
                    IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(indicator, iIndex);//根据坐标系点源坐取蜡烛图数据
                    if (ptr == IntPtr.Zero)
                    { continue; }
                    DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                    pCandlestickData.high.x += rectangle.X;
                    pCandlestickData.low.x += rectangle.X;
                    pCandlestickData.bar.position.x += rectangle.X;
                    return pCandlestickData;
                }
                DorriVik.KnCandlestick.KNCandlestickData pCandlestickData1 = (DorriVik.KnCandlestick.KNCandlestickData)
                        Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                pCandlestickData1.high.x += rectangle.X;
                pCandlestickData1.low.x += rectangle.X;
                pCandlestickData1.bar.position.x += rectangle.X;
                return pCandlestickData1;
            }
            return null; 
        }
        /*
         * 函数名：GetLastCandlestickData
         * 创建日期：2015/08/20
         * 功能描述：获取最后一根蜡烛图数据
         * 参数：
        */
        public override object GetLastCandlestickData(Rectangle rectangle)
        {
            // Mirrors GetFirstCandlestickData for the last visible coordinate (size - 1), falling
            // back to the indicator's last index. As there, only X values are shifted by
            // rectangle.X.
            foreach (IntPtr indicator in governing.indicators.Values)
            {
                int num = KnIChart.KNCoordinateAxisSize(xAxisHandle);
                //根据坐标系取出源坐标点
                if (KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle, num-1) == IntPtr.Zero)
                { continue; }
                DorriVik.KnCandlestick.KNCoordinateField Coordinate = (DorriVik.KnCandlestick.KNCoordinateField)
                    Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(this.xAxisHandle,num-1), typeof(DorriVik.KnCandlestick.KNCoordinateField));
                IntPtr iData = KnIChart.KNIndicatorGetCandlestickData(indicator, Coordinate.index);//根据坐标系点源坐取蜡烛图数据
                // 如果数据为空时使用最后一个时间点
                if (iData == IntPtr.Zero)
                {
                    int iIndex = KnIChart.KNIndicatorGetLastIndex(indicator);
                    IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(indicator, iIndex);//根据坐标系点源坐取蜡烛图数据
                    if (ptr == IntPtr.Zero)
                    { continue; }
                    DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                    pCandlestickData.high.x += rectangle.X;
                    pCandlestickData.low.x += rectangle.X;
                    pCandlestickData.bar.position.x += rectangle.X;
                    return pCandlestickData;
                }
                DorriVik.KnCandlestick.KNCandlestickData pCandlestickData1 = (DorriVik.KnCandlestick.KNCandlestickData)
                        Marshal.PtrToStructure(iData, typeof(DorriVik.KnCandlestick.KNCandlestickData));
                pCandlestickData1.high.x += rectangle.X;
                pCandlestickData1.low.x += rectangle.X;
                pCandlestickData1.bar.position.x += rectangle.X;
                return pCandlestickData1;
            }
            return null; 
        }

        /*
         * 函数名：GetDataIndex
         * 创建日期：2015/08/17
         * 功能描述：获取指定位置的数据索引
         * 参数：
        */
        public override int  GetDataIndex(Point point)
        {
            // Returns the data index behind pixel X, or 0 when the axis has no coordinate there.
            IntPtr iIndexValue = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, point.X);//传递源坐标点取坐标系
            if (iIndexValue == IntPtr.Zero)
            { return 0; }
            DorriVik.KnCandlestick.KNCoordinateField coo = (DorriVik.KnCandlestick.KNCoordinateField)Marshal.PtrToStructure(
                iIndexValue, typeof(DorriVik.KnCandlestick.KNCoordinateField));//根据源坐标点取坐标系
            return coo.index;
        }
        
        
        /// <summary>
        /// Finds the bar whose update time matches time. The native call writes the index into a
        /// shared unmanaged int buffer, KnDataCenter.MemoryExchange, which is allocated on first
        /// use and reused afterwards; the value is then copied into index. If the native call
        /// reports failure, index is left unchanged and null is returned. Index is still set when
        /// the bar lookup that follows fails.
        /// </summary>
        public override object KNIndicatorGetCandlestickIndexByUpdateTime(long time, ref int index)
        {
            if (KnDataCenter.MemoryExchange == IntPtr.Zero)
            {
                KnDataCenter.MemoryExchange = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(int)));
            }
            if (!KnIChart.KNIndicatorGetCandlestickIndexByUpdateTime(candlestickHandle, time, KnDataCenter.MemoryExchange))
            { return null; }
            index = (int)Marshal.PtrToStructure(KnDataCenter.MemoryExchange, typeof(int));
            IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, index);//根据坐标系点源坐取蜡烛图数据
            if (ptr == IntPtr.Zero)
            { return null; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                     Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));//通过坐标系点源坐取蜡烛图数据
            return pCandlestickData;
        }

        /// <summary>
        /// Returns a copy of the bar at dataIndex in the candlestickHandle series, or null when the
        /// native side returns no data.
        /// </summary>
        public override object GetCandlestickDataByIndex(int dataIndex)
        {
            IntPtr ptr = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, dataIndex);//根据坐标系点源坐取蜡烛图数据
            if (ptr == IntPtr.Zero)
            { return null; }
            DorriVik.KnCandlestick.KNCandlestickData pCandlestickData = (DorriVik.KnCandlestick.KNCandlestickData)
                     Marshal.PtrToStructure(ptr, typeof(DorriVik.KnCandlestick.KNCandlestickData));//通过坐标系点源坐取蜡烛图数据
            return pCandlestickData;
        }

    }
}
