/*
 * Draws the DMI indicator in a chart pane as four lines, PDI, MDI, ADX and ADXR, and keeps a title
 * label and four value labels up to date. SetIndicatorParam stores the two periods. InitIndicator
 * reads those periods to build the title and asks the indicator manager to create one DMI series.
 * SetLineStyle then colors the labels and fills iColors for drawing. UpdateTextData shows the
 * values at the newest bar, GetPointDataInfo shows the values under a clicked pixel, and
 * ExecuteDraw joins each pair of neighbouring axis points with four segments; Destroy removes the
 * labels and the series.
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
    public class KnIndicatorDMI : KnIndicator
    {
        private string[] textKey = { "DMItitle", "PDI", "MDI", "ADX", "ADXR" };
        /// <summary>
        /// The label fields stay null until InitIndicator assigns them, so SetLineStyle,
        /// UpdateTextData and GetPointDataInfo need InitIndicator to run first.
        /// </summary>
        private KnTextElement dmiTitle = null;
        private KnTextElement pdi = null;
        private KnTextElement mdi = null;
        private KnTextElement adx = null;
        private KnTextElement adxr = null;

        /// <summary>
        /// Divisor used by SetMinBarSize: the bar count passed in is split by 3 before it reaches
        /// the axis.
        /// </summary>
        private int coordinateCount = 3;

        public KnIndicatorDMI(KnIndicatorManager governing, KnTextManagement textManagement)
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
            // The handles are kept in base fields. xAxisHandle drives pixel-to-bar lookups and
            // drawing, candlestickHandle gives the newest bar index, and factoryHandle is what
            // Destroy releases.
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            // The (int) casts unbox iParams[0] and iParams[1], so the stored parameters must be
            // boxed ints; for example, periods 14 and 6 give the title "DMI(14,6)".
            dmiTitle = new KnTextElement(string.Format("DMI({0},{1})", (int)iParams[0], (int)iParams[1]), string.Empty);
            // Each value label shows "0.0000" until UpdateTextData or GetPointDataInfo writes a
            // real value.
            pdi = new KnTextElement("PDI:", "0.0000");
            mdi = new KnTextElement("MDI:", "0.0000");
            adx = new KnTextElement("ADX:", "0.0000");
            adxr = new KnTextElement("ADXR:", "0.0000");

            // A single series keyed "DMI" carries all four lines; the update and draw methods find
            // it again through governing.indicators.
            governing.CreateDMI("DMI", factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[1]);

            textManagement.CreateText(dmiTitle);
            textManagement.CreateText(pdi);
            textManagement.CreateText(mdi);
            textManagement.CreateText(adx);
            textManagement.CreateText(adxr);
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        /// <param name="iparams">指标参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Any count other than two is logged, and iParams keeps its previous value.
            if (iparams.Count() != 2)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
            }
            else
            {
                int value = 0;
                // Each value is parsed from its string form only as a check: the parsed number in
                // value is discarded and the original objects are stored.
                if (!int.TryParse(iparams[0].ToString(), out value) ||
                    !int.TryParse(iparams[1].ToString(), out value))
                {
                    IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1}",
                    iparams[0].ToString(), iparams[1].ToString());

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
            // iColors is rebuilt from scratch, so a repeated call replaces the colors instead of
            // appending to them.
            this.iColors.Clear();

            dmiTitle.SetTextColor(colorStyle.ColorHead);

            // The labels take four consecutive ColorList slots starting at colorIndex, in the
            // order PDI, MDI, ADX, ADXR; with colorIndex 2 they use slots 2 to 5.
            pdi.SetTextColor(colorStyle.ColorList[colorIndex]);
            mdi.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            adx.SetTextColor(colorStyle.ColorList[colorIndex + 2]);
            adxr.SetTextColor(colorStyle.ColorList[colorIndex + 3]);

            // needColorCount slots are copied from the same start. ExecuteDraw reads iColors[0] to
            // iColors[3], so needColorCount must be at least 4, and ColorList must reach index
            // colorIndex + needColorCount - 1.
            for (int i = 0; i < needColorCount; i++)
            {
                this.iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        /// <summary>
        /// 设置同屏最小显示K线数
        /// </summary>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division: a value of 100 sets a minimum of 33 bars, and any value below 3
            // sets 0.
            int minSize = value / this.coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, minSize);
        }
        #region 更新指标值

        /// <summary>
        /// 更新最后K线的值
        /// </summary>
        public override void UpdateTextData()
        {
            // Every series in governing.indicators writes to the same four labels, so when there
            // is more than one series, the last one that returns data is what stays on screen.
            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // The index of the newest bar, read from the candlestick handle on each pass of
                // the loop.
                int max = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);

                IntPtr dataPtr = KnIChart.KNIndicatorGetDirectionalMovementIndex(item.Value, max);

                // A zero pointer means there is no DMI value at that index, and the labels keep
                // their previous text.
                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                // Copies the native struct into a managed value. The "f4" format prints four
                // decimals, so 23.456789 shows as "23.4568".
                KNDirectionalMovementIndexData dira = (KNDirectionalMovementIndexData)Marshal.PtrToStructure(dataPtr, typeof(KNDirectionalMovementIndexData));

                pdi.UpdateText("PDI:", dira.value.pdi.ToString("f4"));
                mdi.UpdateText("MDI:", dira.value.mdi.ToString("f4"));
                adx.UpdateText("ADX:", dira.value.adx.ToString("f4"));
                adxr.UpdateText("ADXR:", dira.value.adxr.ToString("f4"));
            }
        }

        /// <summary>
        /// 获取右键位置信息
        /// </summary>
        public override void GetPointDataInfo(Point p)
        {
            // Converts the clicked X pixel to an axis coordinate. A zero pointer means no bar lies
            // under the click, and the labels are left unchanged.
            IntPtr coordinatePtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);

            if (coordinatePtr == IntPtr.Zero)
            {
                return;
            }

            KNCoordinateField coordinate = (KNCoordinateField)Marshal.PtrToStructure(coordinatePtr, typeof(KNCoordinateField));

            foreach (KeyValuePair<string, IntPtr> item in this.governing.indicators)
            {
                // coordinate.index is the bar at the click; it takes the place of the newest bar
                // used in UpdateTextData.
                IntPtr dataPtr = KnIChart.KNIndicatorGetDirectionalMovementIndex(item.Value, coordinate.index);

                if (dataPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNDirectionalMovementIndexData dira = (KNDirectionalMovementIndexData)Marshal.PtrToStructure(dataPtr, typeof(KNDirectionalMovementIndexData));


                pdi.UpdateText("PDI:", dira.value.pdi.ToString("f4"));
                mdi.UpdateText("MDI:", dira.value.mdi.ToString("f4"));
                adx.UpdateText("ADX:", dira.value.adx.ToString("f4"));
                adxr.UpdateText("ADXR:", dira.value.adxr.ToString("f4"));
            }
        }
        #endregion
        #region 作画指标

        /// <summary>
        /// 执行载图
        /// </summary>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            // The loop starts at 1 and pairs each coordinate with the one before it. N coordinates
            // give at most N-1 segments, and fewer than 2 coordinates draw nothing.
            int dataSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            foreach (IntPtr indicatorPtr in this.governing.indicators.Values)
            {
                // iColors[0] to iColors[3] come from the same ColorList slots as the PDI, MDI, ADX
                // and ADXR labels, and the pens One to Four below are used for the lines in that
                // same order.
                lineStyle.LineColorOne = iColors[0];
                lineStyle.LineColorTwo = iColors[1];
                lineStyle.LineColorThree = iColors[2];
                lineStyle.LineColorFour = iColors[3];

                for (int i = 1; i < dataSize; i++)
                {
                    // The coordinate is fetched twice: once to test for zero, then again to
                    // marshal it.
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField startCoordinate = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));

                    IntPtr dataStartPtr = KnIChart.KNIndicatorGetDirectionalMovementIndex(indicatorPtr, startCoordinate.index);

                    if (dataStartPtr == IntPtr.Zero)
                        continue;

                    KNDirectionalMovementIndexData dmiStart = (KNDirectionalMovementIndexData)Marshal.PtrToStructure(dataStartPtr, typeof(KNDirectionalMovementIndexData));

                    // A negative ADX x skips the segment for all four lines, not only the ADX
                    // line.
                    if (dmiStart.adx.x < 0)
                    {
                        continue;
                    }

                    // If any of the four y values fails CheckDataValidity, the start point is
                    // dropped, so a gap in one line becomes a gap in all four.
                    if (!DorriVik.KnFuncHelp.CheckDataValidity(dmiStart.adx.y) ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(dmiStart.adxr.y) ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(dmiStart.mdi.y) ||
                        !DorriVik.KnFuncHelp.CheckDataValidity(dmiStart.pdi.y))
                    {
                        continue;
                    }

                    // Native positions are relative to the pane. x is shifted by rectangle.X, and
                    // y is flipped as Height + Y - y because it counts up from the bottom. With
                    // rectangle X=10, Y=50, Height=200, the point (5, 30) is drawn at (15, 220).
                    dmiStart.adx.x = dmiStart.adx.x + rectangle.X;
                    dmiStart.adx.y = rectangle.Height + rectangle.Y - dmiStart.adx.y;     //需要将Y轴坐标反向转换

                    dmiStart.adxr.x = dmiStart.adxr.x + rectangle.X;
                    dmiStart.adxr.y = rectangle.Height + rectangle.Y - dmiStart.adxr.y;     //需要将Y轴坐标反向转换

                    dmiStart.mdi.x = dmiStart.mdi.x + rectangle.X;
                    dmiStart.mdi.y = rectangle.Height + rectangle.Y - dmiStart.mdi.y;     //需要将Y轴坐标反向转换

                    dmiStart.pdi.x = dmiStart.pdi.x + rectangle.X;
                    dmiStart.pdi.y = rectangle.Height + rectangle.Y - dmiStart.pdi.y;     //需要将Y轴坐标反向转换

                    // The x and validity tests are applied to the start point; the end point only
                    // goes through the same offset and flip.
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField endCoordinate = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));

                    IntPtr dataEndPtr = KnIChart.KNIndicatorGetDirectionalMovementIndex(indicatorPtr, endCoordinate.index);
                    if (dataEndPtr == IntPtr.Zero)
                        continue;

                    KNDirectionalMovementIndexData dmiEnd = (KNDirectionalMovementIndexData)Marshal.PtrToStructure(dataEndPtr, typeof(KNDirectionalMovementIndexData));


                    dmiEnd.adx.x = dmiEnd.adx.x + rectangle.X;
                    dmiEnd.adx.y = rectangle.Height + rectangle.Y - dmiEnd.adx.y;     //需要将Y轴坐标反向转换

                    dmiEnd.adxr.x = dmiEnd.adxr.x + rectangle.X;
                    dmiEnd.adxr.y = rectangle.Height + rectangle.Y - dmiEnd.adxr.y;     //需要将Y轴坐标反向转换

                    dmiEnd.mdi.x = dmiEnd.mdi.x + rectangle.X;
                    dmiEnd.mdi.y = rectangle.Height + rectangle.Y - dmiEnd.mdi.y;     //需要将Y轴坐标反向转换

                    dmiEnd.pdi.x = dmiEnd.pdi.x + rectangle.X;
                    dmiEnd.pdi.y = rectangle.Height + rectangle.Y - dmiEnd.pdi.y;     //需要将Y轴坐标反向转换


                    // PDI uses LinePenOne, MDI LinePenTwo, ADX LinePenThree and ADXR LinePenFour.
                    graphics.DrawLine(lineStyle.LinePenOne, dmiStart.pdi.x, dmiStart.pdi.y, dmiEnd.pdi.x, dmiEnd.pdi.y);
                    graphics.DrawLine(lineStyle.LinePenTwo, dmiStart.mdi.x, dmiStart.mdi.y, dmiEnd.mdi.x, dmiEnd.mdi.y);
                    graphics.DrawLine(lineStyle.LinePenThree, dmiStart.adx.x, dmiStart.adx.y, dmiEnd.adx.x, dmiEnd.adx.y);
                    graphics.DrawLine(lineStyle.LinePenFour, dmiStart.adxr.x, dmiStart.adxr.y, dmiEnd.adxr.x, dmiEnd.adxr.y);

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
            // The labels are removed first, and then the series is released through factoryHandle.
            textManagement.Destroy(dmiTitle);
            textManagement.Destroy(pdi);
            textManagement.Destroy(mdi);
            textManagement.Destroy(adx);
            textManagement.Destroy(adxr);

            governing.Destroy(factoryHandle);
            // Returns the number of colors taken by the last SetLineStyle call, which is its
            // needColorCount.
            return this.iColors.Count();
        }
    }
}
