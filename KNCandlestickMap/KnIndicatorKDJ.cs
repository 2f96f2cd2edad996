/*
 * Draws the KDJ indicator in a chart pane as three lines, K, D and J, with a title label and three
 * value labels. SetIndicatorParam checks and stores the three periods. InitIndicator uses them to
 * build the title and create one KDJ series through the indicator manager, and SetLineStyle colors
 * the labels and fills iColors. UpdateTextData writes the newest bar's values, GetPointDataInfo
 * writes the values at a clicked pixel, and ExecuteDraw joins neighbouring axis points with three
 * segments; Destroy removes the labels and the series.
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
    public class KnIndicatorKDJ : KnIndicator
    {
        private string[] textKey = { "KDJtitle", "K", "D", "J" };
        private KnTextElement kdjTitle = null;
        /// <summary>
        /// The labels stay null until InitIndicator runs, and SetLineStyle and both update methods
        /// call into them.
        /// </summary>
        private KnTextElement k = null;
        private KnTextElement d = null;
        private KnTextElement j = null;

        /// <summary>
        /// SetMinBarSize divides by 4 here: a value of 100 sets a minimum of 25 bars.
        /// </summary>
        private int coordinateCount = 4;

        public KnIndicatorKDJ(KnIndicatorManager governing, KnTextManagement textManagement)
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

            // Unboxes the three stored periods; for example, 9, 3 and 3 give the title
            // "KDJ(9,3,3)".
            kdjTitle = new KnTextElement(string.Format("KDJ({0},{1},{2})", (int)iParams[0], (int)iParams[1], (int)iParams[2]), string.Empty);
            k = new KnTextElement("K:", "0.0000");
            d = new KnTextElement("D:", "0.0000");
            j = new KnTextElement("J:", "0.0000");

            // A single series keyed "KDJ" holds all three lines and takes the three periods in
            // order.
            governing.CreateKDJ("KDJ", factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[1], (int)iParams[2]);

            textManagement.CreateText(kdjTitle);
            textManagement.CreateText(k);
            textManagement.CreateText(d);
            textManagement.CreateText(j);
        }

        /// <summary>
        /// 设置同屏最小显示K线数
        /// </summary>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            int minSize = value / this.coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, minSize);
        }
        /// <summary>
        /// 设置颜色
        /// </summary>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // iColors is rebuilt, so a repeated call replaces the earlier colors.
            this.iColors.Clear();


            kdjTitle.SetTextColor(colorStyle.ColorHead);
            // K, D and J use ColorList slots colorIndex, colorIndex + 1 and colorIndex + 2.
            k.SetTextColor(colorStyle.ColorList[colorIndex]);
            d.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            j.SetTextColor(colorStyle.ColorList[colorIndex + 2]);



            // ExecuteDraw reads iColors[0] to iColors[2], so needColorCount must be at least 3.
            for (int i = 0; i < needColorCount; i++)
            {
                this.iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }
        /// <summary>
        /// 设置指标参数
        /// </summary>
        /// <param name="iparams">指标参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Any count other than three is logged, and the previous iParams is kept.
            if (iparams.Count() != 3)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
            }
            else
            {
                int value = 0;
                // All three values are parsed from their string form. The first failure logs all
                // three values and returns without storing them.
                if (!int.TryParse(iparams[0].ToString(), out value) ||
                    !int.TryParse(iparams[1].ToString(), out value) ||
                    !int.TryParse(iparams[2].ToString(), out value))
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}",
                        iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());

                    return;
                }

                this.iParams = iparams;
            }
        }
        #region 更新指标值

        /// <summary>
        /// 更新最后K线的值
        /// </summary>
        public override void UpdateTextData()
        {
            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // The newest bar index is read again on each pass of the loop.
                int max =KnIChart.KNIndicatorGetLastIndex(candlestickHandle);

                IntPtr dataPtr = KnIChart.KNIndicatorGetKDJ(item.Value, max);

                // If there is no KDJ value at that bar, the labels keep their previous text.
                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNKDJData kd = (KNKDJData)Marshal.PtrToStructure(dataPtr, typeof(KNKDJData));

                // The values are formatted with the format string held in minPriceChange. With
                // several series, the last one that returns data is what the labels show.
                k.UpdateText("K:", kd.value.k.ToString(minPriceChange));
                d.UpdateText("D:", kd.value.d.ToString(minPriceChange));
                j.UpdateText("J:", kd.value.j.ToString(minPriceChange));
            }
        }

        /// <summary>
        /// 获取右键位置信息
        /// </summary>
        public override void GetPointDataInfo(Point p)
        {
            // Maps the clicked pixel to an axis coordinate, and does nothing if there is no bar
            // under it.
            IntPtr coordinatePtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);

            if (coordinatePtr == IntPtr.Zero)
            {
                return;
            }

            KNCoordinateField coordinate = (KNCoordinateField)Marshal.PtrToStructure(coordinatePtr, typeof(KNCoordinateField));

            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // Reads the series at the clicked bar's index instead of the newest bar.
                IntPtr dataPtr = KnIChart.KNIndicatorGetKDJ(item.Value, coordinate.index);

                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNKDJData kd = (KNKDJData)Marshal.PtrToStructure(dataPtr, typeof(KNKDJData));

                k.UpdateText("K:", kd.value.k.ToString(minPriceChange));
                d.UpdateText("D:", kd.value.d.ToString(minPriceChange));
                j.UpdateText("J:", kd.value.j.ToString(minPriceChange));
            }
        }
        #endregion
        #region 作画指标

        /// <summary>
        /// 执行载图
        /// </summary>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            // Pairs of neighbouring coordinates form the segments, so N coordinates give at most
            // N-1 of them.
            int dataSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            foreach (IntPtr indicatorPtr in this.governing.indicators.Values)
            {
                // These are the same ColorList slots that K, D and J take for their labels.
                lineStyle.LineColorOne = iColors[0];
                lineStyle.LineColorTwo = iColors[1];
                lineStyle.LineColorThree = iColors[2];

                for (int i = 1; i < dataSize; i++)
                {

                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField startCoordinate = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));

                    IntPtr dataStartPtr = KnIChart.KNIndicatorGetKDJ(indicatorPtr, startCoordinate.index);

                    if (dataStartPtr == IntPtr.Zero)
                        continue;

                    KNKDJData kdjStart = (KNKDJData)Marshal.PtrToStructure(dataStartPtr, typeof(KNKDJData));

                    // A negative D x, or an invalid y on any of K, D or J, skips the segment for
                    // all three lines.
                    if (kdjStart.d.x < 0 ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(kdjStart.d.y) ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(kdjStart.j.y) ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(kdjStart.k.y))
                    {
                        continue;
                    }

                    // x is shifted by rectangle.X, and y is flipped as Height + Y - y. With
                    // rectangle X=10, Y=50, Height=200, the point (5, 30) becomes (15, 220).
                    kdjStart.d.x = kdjStart.d.x + rectangle.X;
                    kdjStart.d.y = rectangle.Height + rectangle.Y - kdjStart.d.y;     //需要将Y轴坐标反向转换

                    kdjStart.j.x = kdjStart.j.x + rectangle.X;
                    kdjStart.j.y = rectangle.Height + rectangle.Y - kdjStart.j.y;     //需要将Y轴坐标反向转换

                    kdjStart.k.x = kdjStart.k.x + rectangle.X;
                    kdjStart.k.y = rectangle.Height + rectangle.Y - kdjStart.k.y;     //需要将Y轴坐标反向转换

                    // The end point is only offset and flipped; the x and validity tests are
                    // applied to the start point.
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField endCoordinate = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));

                    IntPtr dataEndPtr = KnIChart.KNIndicatorGetKDJ(indicatorPtr, endCoordinate.index);
                    if (dataEndPtr == IntPtr.Zero)
                        continue;

                    KNKDJData kdjEnd = (KNKDJData)Marshal.PtrToStructure(dataEndPtr, typeof(KNKDJData));

                    kdjEnd.d.x = kdjEnd.d.x + rectangle.X;
                    kdjEnd.d.y = rectangle.Height + rectangle.Y - kdjEnd.d.y;     //需要将Y轴坐标反向转换

                    kdjEnd.j.x = kdjEnd.j.x + rectangle.X;
                    kdjEnd.j.y = rectangle.Height + rectangle.Y - kdjEnd.j.y;     //需要将Y轴坐标反向转换

                    kdjEnd.k.x = kdjEnd.k.x + rectangle.X;
                    kdjEnd.k.y = rectangle.Height + rectangle.Y - kdjEnd.k.y;     //需要将Y轴坐标反向转换


                    // K is drawn with LinePenOne, D with LinePenTwo and J with LinePenThree.
                    graphics.DrawLine(lineStyle.LinePenOne, kdjStart.k.x, kdjStart.k.y, kdjEnd.k.x, kdjEnd.k.y);
                    graphics.DrawLine(lineStyle.LinePenTwo, kdjStart.d.x, kdjStart.d.y, kdjEnd.d.x, kdjEnd.d.y);
                    graphics.DrawLine(lineStyle.LinePenThree, kdjStart.j.x, kdjStart.j.y, kdjEnd.j.x, kdjEnd.j.y);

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
            textManagement.Destroy(kdjTitle);
            textManagement.Destroy(k);
            textManagement.Destroy(d);
            textManagement.Destroy(j);

            governing.Destroy(factoryHandle);
            // Returns the needColorCount of the last SetLineStyle call.
            return this.iColors.Count();
        }
    }
}
