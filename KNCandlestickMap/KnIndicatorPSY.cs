/*
 * Renders the psychological-line indicator and a moving average of it in a chart pane, reading
 * every value through native chart handles. SetIndicatorParam stores three parameters.
 * InitIndicator then uses them to register two series with the shared KnIndicatorManager under the
 * keys "PSY1" and "PSY2" and to create three info texts, so SetIndicatorParam must run first.
 * InitIndicator must also run before SetLineStyle, which colours those texts and fills iColors for
 * ExecuteDraw. UpdateTextData shows the values at the newest bar and GetPointDataInfo shows the
 * values at the bar under the cursor, each matching manager entries by key. Destroy releases the
 * texts and the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using ElteRio.ChartApi;
using ElteRio;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;

namespace KNCandlestickMap
{
    public class KnIndicatorPSY : KnIndicator
    {
        /// <summary>
        /// Only stores the shared indicator manager and text manager through the base constructor;
        /// no native series or texts exist until InitIndicator runs.
        /// </summary>
        public KnIndicatorPSY(KnIndicatorManager governing, KnTextManagement textManagement)
            :base(governing, textManagement)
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
            // The handles are kept in base fields because every later method reads the x axis
            // through them, and UpdateTextData reads the candlestick handle.
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;
            // The casts unbox the iParams entries, so they must hold boxed ints; for example,
            // parameters 12 and 6 give the title "PSY(12,6)".
            psyTitle = new KnTextElement(string.Format("PSY({0},{1})", (int)iParams[0], (int)iParams[1]), string.Empty);
            psy = new KnTextElement("PSY:", "0.0000");
            psyMa1 = new KnTextElement("PSYMA1:", "0.0000");

            // iParams[0] is passed as this series' period and iParams[2] is passed to both series.
            // The series is stored in the manager's indicators dictionary under "PSY1", which
            // UpdateTextData, GetPointDataInfo and ExecuteDraw match against.
            governing.CreatePSY(textKey[1], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[2]);
            // Registered after the PSY series, with iParams[1] as its period and the PSY key
            // "PSY1" as its last argument.
            governing.CreatePSYMA(textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[1], (int)iParams[2], textKey[1]);

            textManagement.CreateText(psyTitle);
            textManagement.CreateText(psy);
            textManagement.CreateText(psyMa1);
        }

        /// <summary>
        /// 设置指标参数
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Any other count is logged and ignored, leaving the previously stored parameters in
            // place.
            if (iparams.Count() != 3)
            {
                IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }
            int param1 = 0;
            // Only the first two entries are checked for integer text, both into the same
            // throwaway variable. On failure all three entries are logged and the old parameters
            // are kept.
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
            // Integer division spreads the pixel value over three rows and drops the remainder;
            // for example, 14 px gives 4 px.
            int convert = value / coordinateCount;

            KnIChart.KNCoordinateAxisSetMinBarSize(handle, convert);
        }

        /// <summary>
        /// 更新最新的图表上信息文本框中的数据
        /// </summary>
        public override void UpdateTextData()
        {
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)
            {
                // The index comes from the candlestick handle, so every series is read at the
                // latest bar.
                int lastIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
                IntPtr psyHandle = KnIChart.KNIndicatorGetPsychologicalLine(item.Value, lastIndex);
                // A series with no data at that index is skipped, and its text keeps its previous
                // value.
                if (psyHandle == IntPtr.Zero)
                    continue;
                KNPsychologicalLineData info = (KNPsychologicalLineData)Marshal.PtrToStructure(psyHandle, typeof(KNPsychologicalLineData));
                // Entries whose key matches neither value key are read but not shown.
                if (item.Key == textKey[1])
                {
                    psy.UpdateText("PSY:", info.value.ToString(minPriceChange));
                }
                else if (item.Key == textKey[2])
                {
                    psyMa1.UpdateText("PSYMA1:", info.value.ToString(minPriceChange));
                }
            }
        }

        //由于主图有多个集合指标，和ma等单个指标，故重载
        public override void GetPointDataInfo(Point p)
        {
            // The index comes from the axis coordinate under the cursor's x, so the texts show the
            // hovered bar. An x with no coordinate leaves all texts unchanged.
            IntPtr coordinateHandle = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);//根据屏幕横坐标获取时间坐标
            if (coordinateHandle == IntPtr.Zero)
                return;
            KNCoordinateField info = (KNCoordinateField)Marshal.PtrToStructure(coordinateHandle, typeof(KNCoordinateField));
            foreach (KeyValuePair<string, IntPtr> item in governing.indicators)
            {
                IntPtr psyHandle = KnIChart.KNIndicatorGetPsychologicalLine(item.Value, info.index);
                if (psyHandle == IntPtr.Zero)
                    continue;
                KNPsychologicalLineData psyInfo = (KNPsychologicalLineData)Marshal.PtrToStructure(psyHandle, typeof(KNPsychologicalLineData));
                if (item.Key == textKey[1])
                {
                    psy.UpdateText("PSY:", psyInfo.value.ToString(minPriceChange));
                }
                else if (item.Key == textKey[2])
                {
                    psyMa1.UpdateText("PSYMA1:", psyInfo.value.ToString(minPriceChange));
                }
            }
        }

        /// <summary>
        /// 设置指标线的颜色等
        /// </summary>
        /// <param name="colorStyle">颜色文件</param>
        /// <param name="colorIndex">从第几个颜色开始</param>
        /// <param name="needColorCount">需要几个颜色</param>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // Cleared first so that repeated calls replace the colours rather than append to them.
            // colorIndex plus needColorCount must stay within ColorList.
            iColors.Clear();
            psyTitle.SetTextColor(colorStyle.ColorHead);
            // The value texts take the same two colours as the first two lines ExecuteDraw will
            // draw, so each text matches its line.
            psy.SetTextColor(colorStyle.ColorList[colorIndex + 0]);
            psyMa1.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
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
            // Each series takes the next colour in the dictionary's enumeration order, so iColors
            // needs at least as many entries as the manager holds series.
            foreach (IntPtr item in governing.indicators.Values)//一个线集合一个循环
            {
                lineStyle.LineColor = iColors[lineCount];
                lineCount++;
                // Starts at 1 because each step draws the segment from point i-1 to point i.
                for (int i = 1; i < size; i++)//一个点一个循环
                {
                    //取两个相邻的时间坐标点
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                        continue;
                    KNCoordinateField xFieldPre = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));
                    IntPtr ipPre = KnIChart.KNIndicatorGetPsychologicalLine(item, xFieldPre.index);
                    if (ipPre == IntPtr.Zero)
                        continue;
                    KNPsychologicalLineData pointPre = (KNPsychologicalLineData)Marshal.PtrToStructure(ipPre, typeof(KNPsychologicalLineData));
                    // Only the start point is checked for a negative x and an invalid y. A skipped
                    // start leaves a gap for that one segment.
                    if (pointPre.position.x < 0)
                        continue;
                    if (!KnFuncHelp.CheckDataValidity(pointPre.position.y))
                        continue;
                    // Native positions are relative to the drawing area with y growing upward, so
                    // y is flipped for GDI+; for example, Y=10, Height=200 and y=50 give 160.
                    pointPre.position.x += rectangle.X;
                    pointPre.position.y = rectangle.Height + rectangle.Y - pointPre.position.y;

                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                        continue;
                    KNCoordinateField xFieldNow = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                    IntPtr ipNow = KnIChart.KNIndicatorGetPsychologicalLine(item, xFieldNow.index);
                    if (ipNow == IntPtr.Zero)
                        continue;
                    KNPsychologicalLineData pointNow = (KNPsychologicalLineData)Marshal.PtrToStructure(ipNow, typeof(KNPsychologicalLineData));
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
            // Releases the three texts and then the whole factory with its series. Returns how
            // many colours the last SetLineStyle call stored.
            textManagement.Destroy(psyTitle);
            textManagement.Destroy(psy);
            textManagement.Destroy(psyMa1);
            governing.Destroy(factoryHandle);
            return iColors.Count();
        }

        KnTextElement psyTitle = null;
        KnTextElement psy = null;
        KnTextElement psyMa1 = null;
        string[] textKey = { "PSYtitle", "PSY1", "PSY2" };

        /// <summary>
        /// The row count that SetMinBarSize divides by.
        /// </summary>
        int coordinateCount = 3;
    }
}
