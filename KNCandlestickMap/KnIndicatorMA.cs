/*
 * Shows five moving-average lines and their current values on a candlestick chart. InitIndicator
 * registers five series with the indicator manager under the keys MA1 to MA5, each using the
 * period from iParams, and creates one text element per series. SetIndicatorParam must store at
 * least five boxed ints before InitIndicator runs. SetLineStyle must run after InitIndicator,
 * because it colours those text elements, and it also fills iColors, which ExecuteDraw reads once
 * per series. UpdateTextData shows the values at the newest bar, and GetPointDataInfo shows the
 * values under a pixel column. Destroy releases the texts and the series.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio.ChartApi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace KNCandlestickMap
{
    /// <summary>
    /// 移动平均线指标类
    /// </summary>
    public class KnIndicatorMA : KnIndicator
    {
        /// <summary>
        /// These keys are both the names given to CreateMA and the values compared with the
        /// manager's indicator keys, so that each series updates its own text element.
        /// </summary>
        private string[] textKey = new string[] { "MA1", "MA2", "MA3", "MA4", "MA5" };

        private KnTextElement ma1 = null;

        private KnTextElement ma2 = null;

        private KnTextElement ma3 = null;

        private KnTextElement ma4 = null;

        private KnTextElement ma5 = null;

        /// <summary>
        /// Divisor used by SetMinBarSize to split the requested minimum bar width.
        /// </summary>
        private int coordinateCount = 3;//坐标轴的个数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="governing">指标管理类</param>
        /// <param name="textManagement">文字管理类</param>
        public KnIndicatorMA(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement)
        {
        }

        /// <summary>
        /// 初始化指标句柄
        /// </summary>
        /// <param name="factoryHandle">工厂句柄</param>
        /// <param name="xAxisHandle">水平坐标轴句柄</param>
        /// <param name="yAxisHandle">垂直坐标轴句柄</param>
        /// <param name="candlestickHandle">蜡烛图句柄</param>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            // The label carries the period: iParams[0] = 5 gives "MA5:" with a placeholder value
            // "0.000". The (int) cast unboxes, so each parameter must be a boxed int; any other
            // boxed type throws InvalidCastException.
            ma1 = new KnTextElement(string.Format("MA{0}:", (int)iParams[0]), "0.000");
            ma2 = new KnTextElement(string.Format("MA{0}:", (int)iParams[1]), "0.000");
            ma3 = new KnTextElement(string.Format("MA{0}:", (int)iParams[2]), "0.000");
            ma4 = new KnTextElement(string.Format("MA{0}:", (int)iParams[3]), "0.000");
            ma5 = new KnTextElement(string.Format("MA{0}:", (int)iParams[4]), "0.000");

            // Registers one series per key with the same factory and axis handles, so the
            // manager's collection ends up with entries MA1 to MA5.
            governing.CreateMA(textKey[0], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], 1);
            governing.CreateMA(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], 1);
            governing.CreateMA(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[2], 1);
            governing.CreateMA(textKey[3], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[3], 1);
            governing.CreateMA(textKey[4], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[4], 1);

            textManagement.CreateText(ma1);
            textManagement.CreateText(ma2);
            textManagement.CreateText(ma3);
            textManagement.CreateText(ma4);
            textManagement.CreateText(ma5);
        }

        /// <summary>
        /// 设置指标的参数值
        /// </summary>
        /// <param name="iparams">指标的参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Stored without checks; InitIndicator and the text updates later read five entries
            // from this array.
            iParams = iparams;
        }

        /// <summary>
        /// 设置指标的线段样式
        /// </summary>
        /// <param name="colorStyle">颜色样式</param>
        /// <param name="colorIndex">颜色列表的开始位置</param>
        /// <param name="needColorCount">需要颜色的个数</param>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // Cleared first so that repeated calls replace the colours instead of appending to
            // them.
            iColors.Clear();

            // Needs ColorList entries colorIndex to colorIndex + 4; with colorIndex 2, the five
            // texts use entries 2, 3, 4, 5 and 6.
            ma1.SetTextColor(colorStyle.ColorList[colorIndex]);
            ma2.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            ma3.SetTextColor(colorStyle.ColorList[colorIndex + 2]);
            ma4.SetTextColor(colorStyle.ColorList[colorIndex + 3]);
            ma5.SetTextColor(colorStyle.ColorList[colorIndex + 4]);

            // ExecuteDraw reads one entry per series, so needColorCount should be at least the
            // number of series and must stay within ColorList.
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        /// <summary>
        /// 设置指标句柄的最小K线宽度
        /// </summary>
        /// <param name="handle">指标句柄</param>
        /// <param name="value">最小K线宽度</param>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division: a value of 10 gives 3, and any value below 3 gives 0.
            int a = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, a);
        }

        /// <summary>
        /// 更新指标的图形数据
        /// </summary>
        public override void UpdateTextData()
        {
            IntPtr movingAveragePtr = IntPtr.Zero;
            // Each series is read separately, and the newest index is queried again for every
            // series.
            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                int lastIndexValue = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
                movingAveragePtr = KnIChart.KNIndicatorGetMovingAverage(key.Value, lastIndexValue);

                // A zero pointer means there is no value at that index, so that text keeps its
                // previous content.
                if (movingAveragePtr == IntPtr.Zero)
                {
                    continue;
                }

                // Copies the native structure into a managed value before its fields are read.
                KNMovingAverageData m = (KNMovingAverageData)Marshal.PtrToStructure(movingAveragePtr, typeof(KNMovingAverageData));

                // The key decides which text element receives the value; keys that match none of
                // the five are ignored.
                if (key.Key == textKey[0])
                {
                    // "f4" prints four decimals, for example 12.3 becomes "12.3000".
                    ma1.UpdateText(string.Format("MA{0}:", (int)iParams[0]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[1])
                {
                    ma2.UpdateText(string.Format("MA{0}:", (int)iParams[1]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[2])
                {
                    ma3.UpdateText(string.Format("MA{0}:", (int)iParams[2]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[3])
                {
                    ma4.UpdateText(string.Format("MA{0}:", (int)iParams[3]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[4])
                {
                    ma5.UpdateText(string.Format("MA{0}:", (int)iParams[4]), m.value.ToString("f4"));
                }
            }
        }

        /// <summary>
        /// 获取指定的横坐标下指标的数据
        /// </summary>
        /// <param name="p">横坐标的位置</param>
        public override void GetPointDataInfo(Point p)
        {
            // Converts the pixel X into an axis coordinate. Zero means the pixel maps to no
            // coordinate, and the texts are left unchanged.
            IntPtr cfPtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
            if (cfPtr == IntPtr.Zero)
            {
                return;
            }

            KNCoordinateField coordinatefield = (KNCoordinateField)Marshal.PtrToStructure(cfPtr, typeof(KNCoordinateField));

            IntPtr movingAveragePtr = IntPtr.Zero;

            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                // Looks the value up by the coordinate's data index, not by pixel, so all five
                // texts describe the same bar.
                movingAveragePtr = KnIChart.KNIndicatorGetMovingAverage(key.Value, coordinatefield.index);

                if (movingAveragePtr == IntPtr.Zero)
                {
                    continue;
                }

                KNMovingAverageData m = (KNMovingAverageData)Marshal.PtrToStructure(movingAveragePtr, typeof(KNMovingAverageData));

                if (key.Key == textKey[0])
                {
                    ma1.UpdateText(string.Format("MA{0}:", (int)iParams[0]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[1])
                {
                    ma2.UpdateText(string.Format("MA{0}:", (int)iParams[1]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[2])
                {
                    ma3.UpdateText(string.Format("MA{0}:", (int)iParams[2]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[3])
                {
                    ma4.UpdateText(string.Format("MA{0}:", (int)iParams[3]), m.value.ToString("f4"));
                }
                else if (key.Key == textKey[4])
                {
                    ma5.UpdateText(string.Format("MA{0}:", (int)iParams[4]), m.value.ToString("f4"));
                }

            }
        }

        /// <summary>
        /// 执行绘制指标的操作
        /// </summary>
        /// <param name="graphics">图形类</param>
        /// <param name="style">蜡烛图样式</param>
        /// <param name="rectangle">矩形框</param>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            // The number of coordinates on the horizontal axis bounds the segments drawn for each
            // series.
            int coordinateSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            int indexNum = 0;
            // indexNum pairs the n-th series with iColors[n]; if there are fewer colours than
            // series, the indexer throws ArgumentOutOfRangeException.
            foreach (KeyValuePair<string, IntPtr> indicator in governing.indicators)
            {
                lineStyle.LineColor = iColors[indexNum];

                indexNum++;

                // Starting at 1, each pass joins coordinate i - 1 to coordinate i, so an axis with
                // 0 or 1 coordinates draws nothing.
                for (int i = 1; i < coordinateSize; i++)
                {
                    IntPtr cafPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1);
                    if (cafPtr == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldOne = (KNCoordinateField)Marshal.PtrToStructure(cafPtr, typeof(KNCoordinateField));

                    IntPtr movingAveragePtrOne = KnIChart.KNIndicatorGetMovingAverage(indicator.Value, coordinatefieldOne.index);

                    if (movingAveragePtrOne == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNMovingAverageData m1 = (KNMovingAverageData)Marshal.PtrToStructure(movingAveragePtrOne, typeof(KNMovingAverageData));

                    // A start point with a negative x is skipped, so no segment starts from it.
                    if (m1.position.x < 0)
                    {
                        continue;
                    }

                    // Only the start point's y goes through KnFuncHelp.CheckDataValidity before
                    // drawing.
                    if (!KnFuncHelp.CheckDataValidity(m1.position.y))
                    {
                        continue;
                    }                    

                    // Moves the point into the drawing rectangle and flips y, which is measured
                    // from the rectangle's bottom: with Y = 100, Height = 200 and y = 50, the
                    // screen y is 250.
                    m1.position.x += rectangle.X;
                    m1.position.y = rectangle.Height + rectangle.Y - m1.position.y;

                    IntPtr cafPtrTwo = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i);
                    if (cafPtrTwo == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldTwo = (KNCoordinateField)Marshal.PtrToStructure(cafPtrTwo, typeof(KNCoordinateField));

                    IntPtr movingAveragePtrTwo = KnIChart.KNIndicatorGetMovingAverage(indicator.Value, coordinatefieldTwo.index);
                    if (movingAveragePtrTwo == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNMovingAverageData m2 = (KNMovingAverageData)Marshal.PtrToStructure(movingAveragePtrTwo, typeof(KNMovingAverageData));

                    m2.position.x += rectangle.X;
                    m2.position.y = rectangle.Height + rectangle.Y - m2.position.y;

                    // Each segment is drawn with the pen held by the shared lineStyle.
                    graphics.DrawLine(lineStyle.LinePen, m1.position.x, m1.position.y, m2.position.x, m2.position.y);

                }
            }
        }

        /// <summary>
        /// 销毁指标
        /// </summary>
        /// <returns>销毁个数</returns>
        public override int Destroy()
        {
            // Removes the five text elements from the text manager before the series are released.
            textManagement.Destroy(ma1);
            textManagement.Destroy(ma2);
            textManagement.Destroy(ma3);
            textManagement.Destroy(ma4);
            textManagement.Destroy(ma5);

            // The manager releases its indicators by the factory handle stored in InitIndicator.
            governing.Destroy(factoryHandle);

            // The returned count is the number of colours SetLineStyle kept, not a count of
            // released objects.
            return iColors.Count();
        }
    }
}
