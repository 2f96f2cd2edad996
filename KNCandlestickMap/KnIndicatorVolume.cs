/*
 * Draws a volume pane: one bar per visible candle for the volume series and two moving-average
 * lines. Each bar is coloured by whether that candle closed above, at or below its open.
 * SetIndicatorParam stores three parameters, and InitIndicator reads them to register three series
 * with the shared manager under "VOL", "VolMA1" and "VolMA2" and to create the info texts. Because
 * of this, parameters must be set before InitIndicator, and InitIndicator must run before
 * SetLineStyle. UpdateTextData shows values at the newest bar and GetPointDataInfo shows values at
 * the hovered bar. In both, the volume value goes into the title text and each average goes into
 * its own text. ExecuteDraw takes line colours from iColors and bar styles from the passed
 * KnCandlestickStyle.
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
    public class KnIndicatorVolume : KnIndicator
    {
        /// <summary>
        /// Only passes the managers to the base class; no native series exist until InitIndicator
        /// runs.
        /// </summary>
        public KnIndicatorVolume(KnIndicatorManager governing, KnTextManagement textManagement)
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
            // Kept for later calls: the x axis drives drawing and hover lookups, and the
            // candlestick handle supplies both the newest index and the open/close data that
            // colours the bars.
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;
            // The title starts with the value "0" and is rewritten with the current volume by the
            // text updates. The entries are unboxed, so they must hold ints; for example, 5 and 10
            // give "VOL(5,10)".
            volTitle = new KnTextElement(string.Format("VOL({0},{1})", (int)iParams[0], (int)iParams[1]), "0");
            volMa1 = new KnTextElement("MA1:", "0.0000");
            volMa2 = new KnTextElement("MA2:", "0.0000");

            // The volume series uses only iParams[2]. Its key "VOL" is the literal that
            // ExecuteDraw tests to draw bars instead of a line.
            governing.CreateVolume(textKey[0], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[2]);
            // The first average uses period iParams[0], and iParams[2] is passed again as its last
            // argument.
            governing.CreateMA(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[2]);
            // The second average is built in the same way with period iParams[1].
            governing.CreateMA(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], (int)iParams[2]);

            textManagement.CreateText(volTitle);
            textManagement.CreateText(volMa1);
            textManagement.CreateText(volMa2);
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // A count other than three is logged, and the stored parameters stay as they were.
            if (iparams.Count() != 3)
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "volume indicator params error:{0}", iparams);
                return;
            }
            int param1 = 0;
            // Only the first entry is checked for integer text; the other two are stored without a
            // check.
            if (!int.TryParse(iparams[0].ToString(), out param1))
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "volume indicator params not is int:{0}", iparams[0].ToString());
                return;
            }
            iParams = iparams;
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
            volTitle.SetTextColor(colorStyle.ColorHead);
            volMa1.SetTextColor(colorStyle.ColorList[colorIndex + 0]);
            volMa2.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        /// <summary>
        /// 设置x轴句柄最小显示比例 
        /// </summary>
        /// <param name="handle">x轴句柄</param>
        /// <param name="value">实际最小显示比例,像素</param>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division over two rows; for example, 9 px gives 4 px.
            int convert = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, convert);
        }

        /// <summary>
        /// 更新最新的图表上信息文本框中的数据
        /// </summary>
        public override void UpdateTextData()
        {
            // Read once before the loop, so all three series are reported at the same latest bar.
            int lastIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)//多个值区域的指标和不区分高低的值只能先进行相应的区分处理
            {
                // The volume entry is read with the volume accessor and the averages with the
                // moving-average accessor. The key decides which native structure layout is
                // marshalled.
                if (item.Key == textKey[0])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetVolume(item.Value, lastIndex);
                    // A series with no data at this index is skipped, and its text keeps the
                    // previous value.
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNVolumeData info = (KNVolumeData)Marshal.PtrToStructure(maHandle, typeof(KNVolumeData));

                    // The title label is rebuilt from the parameters on every update, with the
                    // volume shown to four decimals; for example, 1200 becomes "1200.0000".
                    volTitle.UpdateText(string.Format("VOL({0},{1})", (int)iParams[0], (int)iParams[1]), info.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[1])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetMovingAverage(item.Value, lastIndex);
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNMovingAverageData info = (KNMovingAverageData)Marshal.PtrToStructure(maHandle, typeof(KNMovingAverageData));

                    volMa1.UpdateText("MA1:", info.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[2])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetMovingAverage(item.Value, lastIndex);
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNMovingAverageData info = (KNMovingAverageData)Marshal.PtrToStructure(maHandle, typeof(KNMovingAverageData));

                    volMa2.UpdateText("MA2:", info.value.ToString("f4"));//转double只能用f4
                }
            }
        }

        //由于主图有多个集合指标，和ma等单个指标，故重载
        public override void GetPointDataInfo(Point p)
        {
            // The cursor x is mapped to an axis coordinate, and its index selects the bar. If the
            // x has no coordinate, all texts are left as they were.
            IntPtr coordinateHandle = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);//根据屏幕横坐标获取时间坐标
            if (coordinateHandle == IntPtr.Zero)
                return;
            KNCoordinateField info = (KNCoordinateField)Marshal.PtrToStructure(coordinateHandle, typeof(KNCoordinateField));
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)//多个值区域的指标和不区分高低的值只能先进行相应的区分处理
            {
                // The same key routing as UpdateTextData, applied at the hovered index instead of
                // the newest one.
                if (item.Key == textKey[0])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetVolume(item.Value, info.index);
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNVolumeData maInfo = (KNVolumeData)Marshal.PtrToStructure(maHandle, typeof(KNVolumeData));

                    volTitle.UpdateText(string.Format("VOL({0},{1})", (int)iParams[0], (int)iParams[1]), maInfo.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[1])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetMovingAverage(item.Value, info.index);
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNMovingAverageData maInfo = (KNMovingAverageData)Marshal.PtrToStructure(maHandle, typeof(KNMovingAverageData));
                  
                    volMa1.UpdateText("MA1:", maInfo.value.ToString("f4"));//转double只能用f4
                }
                else if (item.Key == textKey[2])
                {
                    IntPtr maHandle = KnIChart.KNIndicatorGetMovingAverage(item.Value, info.index);
                    if (maHandle == IntPtr.Zero)
                        continue;
                    KNMovingAverageData maInfo = (KNMovingAverageData)Marshal.PtrToStructure(maHandle, typeof(KNMovingAverageData));
                 
                    volMa2.UpdateText("MA2:", maInfo.value.ToString("f4"));//转double只能用f4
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
            // The number of axis coordinates bounds both the line loop and the bar loop.
            int size = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            int lineCount = 0;//线顺序，在外循环外，一种线一个循环
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)//一个线集合一个循环
            {
                // Any key other than "VOL" is drawn as a connected line; the "VOL" entry falls
                // through to the bar branch.
                if (item.Key != "VOL")
                {
                    // lineCount advances only for line series, so the first average gets
                    // iColors[0] wherever the volume entry falls in the enumeration.
                    lineStyle.LineColor = iColors[lineCount];
                    lineCount++;

                    // Starts at 1 because each step joins point i-1 to point i.
                    for (int i = 1; i < size; i++)//一个点一个循环
                    {
                        //取两个相邻的时间坐标点
                        if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                            continue;
                        KNCoordinateField xFieldPre = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));
                        IntPtr ipPre = KnIChart.KNIndicatorGetMovingAverage(item.Value, xFieldPre.index);
                        if (ipPre == IntPtr.Zero)
                            continue;
                        KNMovingAverageData pointPre = (KNMovingAverageData)Marshal.PtrToStructure(ipPre, typeof(KNMovingAverageData));
                        // Only the start point is checked for a negative x and an invalid y. A
                        // failed check drops that segment and leaves a gap.
                        if (pointPre.position.x < 0)
                            continue;
                        if (!KnFuncHelp.CheckDataValidity(pointPre.position.y))
                            continue;
                        // Shifts x into the drawing area and flips y for GDI+; for example, Y=20,
                        // Height=100 and y=40 give 80.
                        pointPre.position.x += rectangle.X;
                        pointPre.position.y = rectangle.Height + rectangle.Y - pointPre.position.y;

                        if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                            continue;
                        KNCoordinateField xFieldNow = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                        IntPtr ipNow = KnIChart.KNIndicatorGetMovingAverage(item.Value, xFieldNow.index);
                        if (ipNow == IntPtr.Zero)
                            continue;
                        KNMovingAverageData pointNow = (KNMovingAverageData)Marshal.PtrToStructure(ipNow, typeof(KNMovingAverageData));
                        pointNow.position.x += rectangle.X;
                        pointNow.position.y = rectangle.Height + rectangle.Y - pointNow.position.y;
                        graphics.DrawLine(lineStyle.LinePen, pointPre.position.x, pointPre.position.y, pointNow.position.x, pointNow.position.y);
                    }
                }
                else
                {
                    // Starts at 0 because each bar is drawn on its own, without a neighbour.
                    for (int i = 0; i < size; i++)//一个点一个循环
                    {
                        if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                            continue;
                        KNCoordinateField xField = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                        IntPtr ipVolume = KnIChart.KNIndicatorGetVolume(item.Value, xField.index);
                        // The candle at the same index decides the bar's colour. If either the
                        // volume or the candle is missing, the bar is skipped.
                        IntPtr ipCandle = KnIChart.KNIndicatorGetCandlestickData(candlestickHandle, xField.index);
                        if (ipVolume == IntPtr.Zero || ipCandle == IntPtr.Zero)
                            continue;
                        KNCandlestickData dataCandle = (KNCandlestickData)Marshal.PtrToStructure(ipCandle, typeof(KNCandlestickData));
                        KNVolumeData data = (KNVolumeData)Marshal.PtrToStructure(ipVolume, typeof(KNVolumeData));
                        // Bars with a negative x are skipped; unlike the line points, their y is
                        // not validated.
                        if (data.bar.position.x < 0)
                            continue;
                        data.bar.position.x += rectangle.X;
                        // The native bar position is its lower edge measured upward, so the top
                        // edge is found from y plus height. For example, Y=0, Height=100, y=10 and
                        // h=30 give a top of 60, and the bar spans 60 to 90 on screen.
                        data.bar.position.y = rectangle.Height + rectangle.Y - (data.bar.position.y + data.bar.size.h);
                        Brush brush = null;
                        Pen pen = null;
                        bool soild = false;
                        // A close above the open takes the up brush, pen and outline flag from the
                        // volume style.
                        if (dataCandle.value.close > dataCandle.value.open)
                        {
                            brush = style.VolumeStyle.RectangleUpBrush;
                            soild = style.VolumeStyle.RectangleUpSolid;
                            pen = style.VolumeStyle.RectangleUpPen;
                        }
                        else if (dataCandle.value.close == dataCandle.value.open)
                        {
                            brush = style.VolumeStyle.RectangleBrush;
                            pen = style.VolumeStyle.RectanglePen;
                            soild = true;
                        }
                        else if (dataCandle.value.close < dataCandle.value.open)
                        {
                            brush = style.VolumeStyle.RectangleLowBrush;
                            soild = style.VolumeStyle.RectangleLowSolid;
                            pen = style.VolumeStyle.RectangleLowPen;
                        }
                        // When the flag is true the bar is only outlined with the pen; otherwise
                        // it is filled with the brush.
                        if (soild)
                        {
                            // DrawRectangle's outline extends one pixel past the given width and
                            // height. Subtracting 1 makes the outline cover the same w×h area as a
                            // filled bar.
                            graphics.DrawRectangle(pen, data.bar.position.x, data.bar.position.y, data.bar.size.w - 1, data.bar.size.h - 1);
                        }
                        else
                        {
                            // Filled bars use the full width and height from the native bar.
                            graphics.FillRectangle(brush, data.bar.position.x, data.bar.position.y, data.bar.size.w, data.bar.size.h);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public override int Destroy()
        {
            // Removes the three texts and then destroys the factory along with its three series.
            // Returns how many colours the last SetLineStyle call stored.
            textManagement.Destroy(volTitle);
            textManagement.Destroy(volMa1);
            textManagement.Destroy(volMa2);
            governing.Destroy(factoryHandle);
            return iColors.Count();
        }

        KnTextElement volTitle = null;
        KnTextElement volMa1 = null;
        KnTextElement volMa2 = null;
        string[] textKey = { "VOL", "VolMA1", "VolMA2" };

        /// <summary>
        /// The divisor used by SetMinBarSize.
        /// </summary>
        int coordinateCount = 2;//至少有一个线集合行，一个tip行 2行
    }
}
