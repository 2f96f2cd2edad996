/*
 * Draws four exponential moving average lines in a chart pane, with a title label and one value
 * label per line. SetIndicatorParam stores four periods plus a fifth value that every series
 * shares. InitIndicator creates one EMA series per period under the keys EMA1 to EMA4, and
 * SetLineStyle colors the labels and fills iColors. UpdateTextData and GetPointDataInfo route each
 * series' value to its label by key, either for the newest bar or for the bar under a clicked
 * pixel. ExecuteDraw draws each series as segments between neighbouring axis points, each series
 * in its own color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using ElteRio.ChartApi;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
using System.Runtime.InteropServices;
using IxveZa;

namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnIndicatorEMA : KnIndicator
    {
        /// <summary>
        /// Entries 1 to 4 are the series keys passed to CreateEMA, and they are matched against the
        /// keys in governing.indicators to pick the label a value goes to.
        /// </summary>
        private string[] textKey = { "EMAtitle", "EMA1", "EMA2", "EMA3", "EMA4" };
        private KnTextElement emaTitle = null;
        private KnTextElement ema1 = null;
        private KnTextElement ema2 = null;
        private KnTextElement ema3 = null;
        private KnTextElement ema4 = null;

        /// <summary>
        /// Divisor used by SetMinBarSize.
        /// </summary>
        private int coordinateCount = 3;

        public KnIndicatorEMA(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement)
        {
        }
        /// <summary>
        /// 初使化指标
        /// </summary>
        /// <param name="factoryHandle">指标图形工厂句柄</param>
        /// <param name="xAxisHandle">作画X坐标句柄</param>
        /// <param name="yAxisHandle">作画Y坐标句柄</param>
        /// <param name="candlestickHandle">K线句柄</param>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            // Unboxes the first four parameters as ints; periods 5, 10, 20 and 60 give the title
            // "EXPMA(5,10,20,60)".
            emaTitle = new KnTextElement(string.Format("EXPMA({0},{1},{2},{3})", (int)iParams[0], (int)iParams[1], (int)iParams[2], (int)iParams[3]), string.Empty);
            ema1 = new KnTextElement("MA1:", "0.0000");
            ema2 = new KnTextElement("MA2:", "0.0000");
            ema3 = new KnTextElement("MA3:", "0.0000");
            ema4 = new KnTextElement("MA4:", "0.0000");

            // Each series gets its own period, iParams[0] to iParams[3], and they all share
            // iParams[4] as the last argument.
            governing.CreateEMA(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[4]);
            governing.CreateEMA(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], (int)iParams[4]);
            governing.CreateEMA(textKey[3], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[2], (int)iParams[4]);
            governing.CreateEMA(textKey[4], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[3], (int)iParams[4]);

            textManagement.CreateText(emaTitle);
            textManagement.CreateText(ema1);
            textManagement.CreateText(ema2);
            textManagement.CreateText(ema3);
            textManagement.CreateText(ema4);
        }

        /// <summary>
        /// 设置同屏最小显示K线数
        /// </summary>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division by 3: a value of 100 becomes 33, and any value below 3 becomes 0.
            int minSize = value / this.coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, minSize);
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        /// <param name="iparams">指标参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            //EMA:引数1：EMA1指标周期，引数2：EMA2指标周期，引数3：EMA3指标周期,引数4：EMA4指标周期,引数5：计算基准字段
            if (iparams.Count() != 5)
            {
                // Any count other than five is logged, and iParams keeps its previous value.
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
            }
            else
            {
                int value = 0;
                // iParams[0] and iParams[1] are parsed from their string form as a check. If
                // either fails, the call logs and returns without storing anything.
                if (!int.TryParse(iparams[0].ToString(), out value) ||
                    !int.TryParse(iparams[1].ToString(), out value))
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}", 
                        iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());

                    return;
                }

                this.iParams = iparams;
            }
        }
        /// <summary>
        /// 设置颜色
        /// </summary>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // iColors is rebuilt, so a repeated call replaces the colors instead of appending to
            // them.
            this.iColors.Clear();

            emaTitle.SetTextColor(colorStyle.ColorHead);
            // The labels MA1 to MA4 use ColorList slots colorIndex to colorIndex + 3.
            ema1.SetTextColor(colorStyle.ColorList[colorIndex]);
            ema2.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            ema3.SetTextColor(colorStyle.ColorList[colorIndex + 2]);
            ema4.SetTextColor(colorStyle.ColorList[colorIndex + 3]);


            // ExecuteDraw gives the n-th series it enumerates the color iColors[n], so
            // needColorCount must be at least the number of series in governing.indicators.
            for (int i = 0; i < needColorCount; i++)
            {
                this.iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }
        #region 更新指标值

        /// <summary>
        /// 更新最后K线的值
        /// </summary>
        public override void UpdateTextData()
        {
            // The newest bar index is read once and used for every series.
            int max = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);

            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // A zero pointer means the series has no value at that bar, and its label keeps
                // the old text.
                IntPtr dataPtr = KnIChart.KNIndicatorGetExponentialMovingAverage(item.Value, max);

                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                // The "f4" format prints value with four decimals, so 3.14159 shows as "3.1416".
                KNExponentialMovingAverageData ema = (KNExponentialMovingAverageData)Marshal.PtrToStructure(dataPtr, typeof(KNExponentialMovingAverageData));

                // The key decides which label receives the value; a key not among textKey[1] to
                // textKey[4] is read but shown nowhere.
                if (item.Key == textKey[1])
                {
                    ema1.UpdateText("MA1:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[2])
                {
                    ema2.UpdateText("MA2:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[3])
                {
                    ema3.UpdateText("MA3:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[4])
                {
                    ema4.UpdateText("MA4:", ema.value.ToString("f4"));
                }
            }
        }

        /// <summary>
        /// 获取右键位置信息
        /// </summary>
        public override void GetPointDataInfo(Point p)
        {
            // Converts the clicked X pixel to an axis coordinate. If no bar lies there, every
            // label is left unchanged.
            IntPtr coordinatePtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);

            if (coordinatePtr == IntPtr.Zero)
            {
                return;
            }

            KNCoordinateField coordinate = (KNCoordinateField)Marshal.PtrToStructure(coordinatePtr, typeof(KNCoordinateField));

            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // Each series is read at the clicked bar's index instead of the newest bar.
                IntPtr dataPtr = KnIChart.KNIndicatorGetExponentialMovingAverage(item.Value, coordinate.index);

                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNExponentialMovingAverageData ema = (KNExponentialMovingAverageData)Marshal.PtrToStructure(dataPtr, typeof(KNExponentialMovingAverageData));

                if (item.Key == textKey[1])
                {
                    ema1.UpdateText("MA1:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[2])
                {
                    ema2.UpdateText("MA2:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[3])
                {
                    ema3.UpdateText("MA3:", ema.value.ToString("f4"));
                }
                else if (item.Key == textKey[4])
                {
                    ema4.UpdateText("MA4:", ema.value.ToString("f4"));
                }
            }
        }
        #endregion
        #region 作画指标

        /// <summary>
        /// 执行载图
        /// </summary>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            // Consecutive coordinates are paired starting at index 1, so fewer than 2 coordinates
            // draw nothing.
            int dataSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            // i counts the series in enumeration order. A series' color therefore follows the
            // order of governing.indicators.Values, not its key.
            int i = 0;
            foreach (IntPtr indicatorPtr in this.governing.indicators.Values)
            {
                // LineColor is set once per series, before that series' segments are drawn with
                // LinePen.
                lineStyle.LineColor = iColors[i];
                i+=1;

                for (int j = 1; j < dataSize; j++)
                {
                    // A missing start coordinate skips only this segment, and the next pair is
                    // still tried.
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, j - 1) == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField startCoordinate = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, j - 1), typeof(KNCoordinateField));

                    IntPtr dataStartPtr = KnIChart.KNIndicatorGetExponentialMovingAverage(indicatorPtr, startCoordinate.index);

                    if (dataStartPtr == IntPtr.Zero)
                        continue;

                    KNExponentialMovingAverageData emaStart = (KNExponentialMovingAverageData)Marshal.PtrToStructure(dataStartPtr, typeof(KNExponentialMovingAverageData));

                    // A negative x or an invalid y at the start point skips the segment and leaves
                    // a gap in the line.
                    if (emaStart.position.x < 0)
                    {
                        continue;
                    }

                    if (!DorriVik.KnFuncHelp.CheckDataValidity(emaStart.position.y))
                    {
                        continue;
                    }

                    // x is shifted by rectangle.X, and y is flipped from bottom-up to screen
                    // order. With rectangle X=10, Y=50, Height=200, the point (5, 30) lands at
                    // (15, 220).
                    emaStart.position.x = emaStart.position.x + rectangle.X;
                    emaStart.position.y = rectangle.Height + rectangle.Y - emaStart.position.y;     //需要将Y轴坐标反向转换

                    // The end coordinate is fetched once into pointPtr. Only the start point was
                    // tested for x and validity.
                    IntPtr pointPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, j);
                    if (pointPtr == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField endCoordinate = (KNCoordinateField)Marshal.PtrToStructure(pointPtr, typeof(KNCoordinateField));

                    IntPtr dataEndPtr = KnIChart.KNIndicatorGetExponentialMovingAverage(indicatorPtr, endCoordinate.index);
                    if (dataEndPtr == IntPtr.Zero)
                        continue;

                    KNExponentialMovingAverageData ema = (KNExponentialMovingAverageData)Marshal.PtrToStructure(dataEndPtr, typeof(KNExponentialMovingAverageData));

                    ema.position.x = ema.position.x + rectangle.X;
                    ema.position.y = rectangle.Height + rectangle.Y - ema.position.y;     //需要将Y轴坐标反向转换

                    // Draws one segment from the previous point to the current one.
                    graphics.DrawLine(lineStyle.LinePen, emaStart.position.x, emaStart.position.y, ema.position.x, ema.position.y);
                }
            }
        }
        #endregion

        /// <summary>
        /// 销毁类
        /// </summary>
        /// <returns>图形索引</returns>
        public override int Destroy()
        {

            // The labels are removed before the series is released through factoryHandle.
            textManagement.Destroy(emaTitle);
            textManagement.Destroy(ema1);
            textManagement.Destroy(ema2);
            textManagement.Destroy(ema3);
            textManagement.Destroy(ema4);

            governing.Destroy(factoryHandle);
            // Returns the needColorCount of the last SetLineStyle call.
            return this.iColors.Count();
        }
    }
}
