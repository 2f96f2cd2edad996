/*
 * Draws two relative-strength-index lines with different periods in a chart pane and keeps their
 * values in info texts, reading all data through native chart handles. The parameters stored by
 * SetIndicatorParam are read by InitIndicator, so SetIndicatorParam must be called first.
 * InitIndicator registers both series with the shared manager under "RSI1" and "RSI2" and creates
 * the texts, which SetLineStyle later colours, so InitIndicator must precede SetLineStyle.
 * UpdateTextData reads the newest bar and GetPointDataInfo reads the hovered bar, and both route
 * each value to its text by key. ExecuteDraw connects adjacent points of each series with the
 * colours stored in iColors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio.ChartApi;

namespace KNCandlestickMap
{
    public class KnIndicatorRSI : KnIndicator
    {
        /// <summary>
        /// Only hands the managers to the base class; native series and texts are created later by
        /// InitIndicator.
        /// </summary>
        public KnIndicatorRSI(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement)
        {
        }

        /// <summary>
        /// 初始化指标factory
        /// </summary>
        /// <param name="factoryHandle">工厂句柄</param>
        /// <param name="xAxisHandle">X轴时间句柄</param>
        /// <param name="yAxisHandle">y轴句柄</param>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            // Stored for later calls: the x axis drives drawing and hover lookups, and the
            // candlestick handle supplies the newest index.
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;
            // The entries are unboxed, so they must be boxed ints; for example, 6 and 12 give the
            // title "RSI(6,12)".
            rsiTitle = new KnTextElement(string.Format("RSI({0},{1})", (int)iParams[0], (int)iParams[1]), string.Empty);
            rsi1 = new KnTextElement("RSI1:", "0.0000");
            rsi2 = new KnTextElement("RSI2:", "0.0000");

            // The first line uses period iParams[0]. Its key "RSI1" is what the text updates and
            // drawing match against.
            governing.CreateRSI(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[2]);
            // The second line is built in the same way but with period iParams[1]; iParams[2] is
            // passed to both lines.
            governing.CreateRSI(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], (int)iParams[2]);

            textManagement.CreateText(rsiTitle);
            textManagement.CreateText(rsi1);
            textManagement.CreateText(rsi2);
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Wrong counts are logged and ignored, so the earlier parameters remain.
            if (iparams.Count() != 3)
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }
            int param1 = 0;
            // The first two entries must parse as integers, and both parse into the same throwaway
            // variable. The third entry is only logged if parsing fails.
            if (!int.TryParse(iparams[0].ToString(), out param1)
                || !int.TryParse(iparams[1].ToString(), out param1))
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}", iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
                return;
            }
            iParams = iparams;
        }

        /// <summary>
        /// 设置x轴句柄最小显示比例 
        /// </summary>
        /// <param name="handle">x轴句柄</param>
        /// <param name="value">实际最小显示比例,像素</param>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division by four rows; for example, 20 px gives 5 px and 22 px also gives 5
            // px.
            int convert = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, convert);
        }

        /// <summary>
        /// 设置指标线的颜色等
        /// </summary>
        /// <param name="colorStyle">颜色文件</param>
        /// <param name="colorIndex">从第几个颜色开始</param>
        /// <param name="needColorCount">需要几个颜色</param>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            iColors.Clear();
            rsiTitle.SetTextColor(colorStyle.ColorHead);
            rsi1.SetTextColor(colorStyle.ColorList[colorIndex + 0]);
            rsi2.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        /// <summary>
        /// 更新最新的图表上信息文本框中的数据
        /// </summary>
        public override void UpdateTextData()
        {
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)
            {
                // Read from the candlestick handle, so both lines report the latest bar.
                int lastIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
                IntPtr rsiHandle = KnIChart.KNIndicatorGetRelativeStrengthIndex(item.Value, lastIndex);
                // A line with no data at that index is skipped, and its text keeps its old value.
                if (rsiHandle == IntPtr.Zero)
                    continue;
                KNRelativeStrengthIndexData info = (KNRelativeStrengthIndexData)Marshal.PtrToStructure(rsiHandle, typeof(KNRelativeStrengthIndexData));
                if (item.Key == textKey[1])
                {
                    // Fixed four decimals; for example, 63.25 is shown as "63.2500".
                    rsi1.UpdateText("RSI1:", info.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[2])
                {
                    rsi2.UpdateText("RSI2:", info.value.ToString("f4"));//转double只能用f4
                }
            }
        }

        //由于主图有多个集合指标，和ma等单个指标，故重载
        public override void GetPointDataInfo(Point p)
        {
            // Maps the cursor x to an axis coordinate, whose index selects the bar to report. If
            // no coordinate exists there, nothing is updated.
            IntPtr coordinateHandle = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);//根据屏幕横坐标获取时间坐标
            if (coordinateHandle == IntPtr.Zero)
                return;
            KNCoordinateField info = (KNCoordinateField)Marshal.PtrToStructure(coordinateHandle, typeof(KNCoordinateField));
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)
            {
                IntPtr rsiHandle = KnIChart.KNIndicatorGetRelativeStrengthIndex(item.Value, info.index);
                if (rsiHandle == IntPtr.Zero)
                    continue;
                KNRelativeStrengthIndexData rsiInfo = (KNRelativeStrengthIndexData)Marshal.PtrToStructure(rsiHandle, typeof(KNRelativeStrengthIndexData));
                if (item.Key == textKey[1])
                {
                    rsi1.UpdateText("RSI1:", rsiInfo.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[2])
                {
                    rsi2.UpdateText("RSI2:", rsiInfo.value.ToString("f4"));//转double只能用f4
                }
            }
        }

        /// <summary>
        /// 根据参数画线
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="style">k线风格</param>
        /// <param name="rectangle">绘图区</param>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            int lineCount = 0;//线顺序，在外循环外，一种线一个循环
            // Colours are assigned in dictionary enumeration order, one per series, so iColors
            // must hold at least one entry per series.
            foreach (IntPtr item in governing.indicators.Values)//一个线集合一个循环
            {
                lineStyle.LineColor = iColors[lineCount];
                lineCount++;

                // Starts at 1 because each step joins point i-1 to point i.
                for (int i = 1; i < size; i++)//一个点一个循环
                {
                    //取两个相邻的时间坐标点
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                        continue;
                    KNCoordinateField xFieldPre = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));
                    IntPtr ipPre = KnIChart.KNIndicatorGetRelativeStrengthIndex(item, xFieldPre.index);
                    if (ipPre == IntPtr.Zero)
                        continue;
                    KNRelativeStrengthIndexData pointPre = (KNRelativeStrengthIndexData)Marshal.PtrToStructure(ipPre, typeof(KNRelativeStrengthIndexData));
                    // Only the start point is validated; if it is skipped, that segment is left
                    // out and a gap appears.
                    if (pointPre.position.x < 0)
                        continue;
                    if (!KnFuncHelp.CheckDataValidity(pointPre.position.y))
                        continue;
                    // Shifts x into the drawing area and turns y, which grows upward, into a GDI+
                    // y; for example, Y=0, Height=100 and y=30 give 70.
                    pointPre.position.x += rectangle.X;
                    pointPre.position.y = rectangle.Height + rectangle.Y - pointPre.position.y;

                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                        continue;
                    KNCoordinateField xFieldNow = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                    IntPtr ipNow = KnIChart.KNIndicatorGetRelativeStrengthIndex(item, xFieldNow.index);
                    if (ipNow == IntPtr.Zero)
                        continue;
                    KNRelativeStrengthIndexData pointNow = (KNRelativeStrengthIndexData)Marshal.PtrToStructure(ipNow, typeof(KNRelativeStrengthIndexData));
                    pointNow.position.x += rectangle.X;
                    pointNow.position.y = rectangle.Height + rectangle.Y - pointNow.position.y;
                    graphics.DrawLine(lineStyle.LinePen, pointPre.position.x, pointPre.position.y, pointNow.position.x, pointNow.position.y);
                }
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override int Destroy()
        {
            // Removes the three texts and then destroys the factory with its series. The return
            // value is the count of colours the last SetLineStyle call stored.
            textManagement.Destroy(rsiTitle);
            textManagement.Destroy(rsi1);
            textManagement.Destroy(rsi2);
            governing.Destroy(factoryHandle);
            return iColors.Count();
        }

        KnTextElement rsiTitle = null;
        KnTextElement rsi1 = null;
        KnTextElement rsi2 = null;
        string[] textKey = { "RSItitle", "RSI1", "RSI2" };

        int coordinateCount = 4;//至少有 1个高基本线， 1个tip行， 2个数据行  4行
    }
}
