/*
 * Draws three bias-ratio lines beside the candlestick chart and keeps their text readout current.
 * SetIndicatorParam stores the periods. InitIndicator then reads them to register one native bias
 * series per period with the shared KnIndicatorManager, under the keys BIAS1 to BIAS3, and to
 * create the title and value labels. SetLineStyle must come after InitIndicator because it colours
 * those labels. UpdateTextData and GetPointDataInfo look up each registered series by key and
 * print its value at the last bar or at the bar under the pointer, while ExecuteDraw joins
 * consecutive bars of every series with straight segments, and Destroy releases the labels and the
 * native factory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using IxveZa;
using DorriVik;
using DorriVik.KnCandlestick;
using KNMultiWindow;
using ElteRio;
using ElteRio.ChartApi;
using ChartApi = ElteRio.ChartApi;
using DorriVik.BravaTor;


//BIAS
//1、作用：又称Y值乖离率，用以衡量股价偏离均线的程度，可反应出股票价格在某段时间内的变化情况，是股票技术图表指标曲线中较为实用的一种短线测市指标。其最大的共功效就是让我们能够得出股价的相对偏离程度，以便于我们认清行情，从而能够趋其利而避其害，免遭跌破。
//2、计算公式：N日Y值乖离率=（Y值－N日移动平均值）／N日Y值移动平均值
//3、适用范围：使用时各股同期变化率指标参数最好是一致，方便对比观察。
//BIAS最多4条线

namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnIndciatorBIAS : KnIndicator
    {
        /// <summary>
        /// Indexes 1 to 3 are the keys under which the three series are registered in
        /// governing.indicators, and the text methods compare against them to pick the label to
        /// fill.
        /// </summary>
        String[] textKey = new String[] { "BIAS", "BIAS1", "BIAS2", "BIAS3" };

        KnTextElement biasTitle = null;
        KnTextElement bias1 = null;
        KnTextElement bias2 = null;
        KnTextElement bias3 = null;

        /// <summary>
        /// Divisor used in SetMinBarSize: a value of 10 gives the axis a minimum bar size of 5, and
        /// because of integer division 11 also gives 5.
        /// </summary>
        private Int32 coordinateCount = 2;

        public KnIndciatorBIAS(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement) 
        { 
        }

        /// <summary>
        /// Needs iParams from a successful SetIndicatorParam: entries 0 to 2 are the three periods
        /// shown in the title and passed one per series, and entry 3 is passed unchanged to every
        /// CreateBIAS call.
        /// </summary>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            // The title lists the three periods, for example BIAS(6,12,24), and the value labels
            // show 0.0000 until the first update.
            this.biasTitle = new KnTextElement(string.Format("BIAS({0},{1},{2})",(Int32)this.iParams[0],(Int32)this.iParams[1],(Int32)this.iParams[2]),string.Empty);
            this.bias1 = new KnTextElement("BIAS1:", "0.0000");
            this.bias2 = new KnTextElement("BIAS2:", "0.0000");
            this.bias3 = new KnTextElement("BIAS3:", "0.0000");

            this.governing.CreateBIAS(this.textKey[1],factoryHandle, xAxisHandle, yAxisHandle, (int)this.iParams[0], (Int32)this.iParams[3]);
            this.governing.CreateBIAS(this.textKey[2], factoryHandle, xAxisHandle, yAxisHandle, (int)this.iParams[1], (Int32)this.iParams[3]);
            this.governing.CreateBIAS(this.textKey[3], factoryHandle, xAxisHandle, yAxisHandle, (int)this.iParams[2], (Int32)this.iParams[3]);

            this.textManagement.CreateText(this.biasTitle);
            this.textManagement.CreateText(this.bias1);
            this.textManagement.CreateText(this.bias2);
            this.textManagement.CreateText(this.bias3);
        }

        /// <summary>
        /// Accepts exactly four entries. A different count, or a first or second entry that does
        /// not parse as an integer, is logged and leaves the previous iParams untouched. The
        /// objects are stored as given, so the (Int32) unboxing casts in InitIndicator need them to
        /// be boxed Int32 values.
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
            if (iparams.Count() != 4)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }
            int value = 0;
            if ((!int.TryParse(iparams[0].ToString(), out value)) ||
                (!int.TryParse(iparams[1].ToString(), out value)) )
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}",iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
                return;
            }
            this.iParams = iparams;
        }

        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // Clearing first stops repeated calls from stacking colours. Labels BIAS1 to BIAS3
            // take ColorList entries colorIndex to colorIndex+2, so the list must reach that far
            // even when needColorCount is smaller.
            iColors.Clear();
            
            this.biasTitle.SetTextColor(colorStyle.ColorHead);
            this.bias1.SetTextColor(colorStyle.ColorList[colorIndex]);
            this.bias2.SetTextColor(colorStyle.ColorList[colorIndex+1]);
            this.bias3.SetTextColor(colorStyle.ColorList[colorIndex + 2]);

            // ExecuteDraw indexes iColors once per registered series, so it needs at least as many
            // entries as governing.indicators has.
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        public override void UpdateTextData()
        {
            // Shows values for the last bar reported by the candlestick handle; a series with no
            // data at that index is skipped and its label keeps its previous text.
            Int32 index = ChartApi.KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
            foreach (KeyValuePair<String, IntPtr> node in this.governing.indicators)
            {
                IntPtr handle = ChartApi.KnIChart.KNIndicatorGetBias(node.Value, index);
                if (handle == IntPtr.Zero)
                {
                    continue;
                }
                // The label uses fixed four-decimal formatting, so a value of 0.5 is shown as
                // 0.5000.
                KNBiasData bias = (KNBiasData)Marshal.PtrToStructure(handle, typeof(KNBiasData));
                if (node.Key == this.textKey[1])
                {
                    this.bias1.UpdateText("BIAS1:", bias.value.ToString("f4"));
                }
                else if (node.Key == this.textKey[2])
                {
                    this.bias2.UpdateText("BIAS2:", bias.value.ToString("f4"));
                }
                else if (node.Key == this.textKey[3])
                {
                    this.bias3.UpdateText("BIAS3:", bias.value.ToString("f4"));
                }

            }
        }

        public override void SetMinBarSize(IntPtr handle, Int32 value)
        {
            Int32 barSize = value / this.coordinateCount;
            ChartApi.KnIChart.KNCoordinateAxisSetMinBarSize(handle, barSize);
        }

        /// <summary>
        /// Maps the pointer's x pixel to an axis coordinate and shows each series' value at that
        /// coordinate's bar index; if no coordinate lies under the pixel, no label changes.
        /// </summary>
        public override void GetPointDataInfo(Point p)
        {
            IntPtr handle = ChartApi.KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
            if (handle == IntPtr.Zero)
            {
                return;
            }
            KNCoordinateField coordinate = (KNCoordinateField)Marshal.PtrToStructure(handle, typeof(KNCoordinateField));
            foreach (KeyValuePair<String, IntPtr> node in this.governing.indicators)
            {
                IntPtr indexHandle = ChartApi.KnIChart.KNIndicatorGetBias(node.Value, coordinate.index);
                if (indexHandle == IntPtr.Zero)
                {
                    continue;
                }
                KNBiasData bias = (KNBiasData)Marshal.PtrToStructure(indexHandle, typeof(KNBiasData));
                if (node.Key == this.textKey[1])
                {
                    this.bias1.UpdateText("BIAS1:", bias.value.ToString("f4"));
                }
                else if (node.Key == this.textKey[2])
                {
                    this.bias2.UpdateText("BIAS2:", bias.value.ToString("f4"));
                }
                else if (node.Key == this.textKey[3])
                {
                    this.bias3.UpdateText("BIAS3:", bias.value.ToString("f4"));
                }
            }
        }

        /// <summary>
        /// Each registered series is drawn in the next colour of iColors, in the enumeration order
        /// of governing.indicators. For every adjacent pair of axis coordinates i-1 and i, a
        /// segment is drawn only when both coordinates and both data points exist and the earlier
        /// point has x &gt;= 0 and a y accepted by KnFuncHelp.CheckDataValidity; otherwise the pair
        /// is skipped.
        /// </summary>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            int count = ChartApi.KnIChart.KNCoordinateAxisSize(xAxisHandle);
            int colorIndex = 0;
            foreach (var node in this.governing.indicators.Values)
            {
                this.lineStyle.LineColor = this.iColors[colorIndex];
                colorIndex++;
                for (int i = 1; i < count; i++)
                {
                    //上一根
                    if (ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField foreCoordinate = (KNCoordinateField)Marshal.PtrToStructure(
                        ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));
                    IntPtr forePtr = ChartApi.KnIChart.KNIndicatorGetBias(node, foreCoordinate.index);
                    if (forePtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBiasData foreData = (KNBiasData)Marshal.PtrToStructure(forePtr, typeof(KNBiasData));
                    if (foreData.position.x < 0 || (!KnFuncHelp.CheckDataValidity(foreData.position.y)))
                    {
                        continue;
                    }

                    // Native positions are plot-relative with y growing upward, so x is shifted by
                    // the rectangle's left edge and y is flipped into screen space: with Y=10,
                    // Height=200 and y=50 the result is 10+200-50=160.
                    foreData.position.x += rectangle.X;
                    foreData.position.y = rectangle.Height + rectangle.Y - foreData.position.y;

                    //本根
                    if (ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField nowCoordinate = (KNCoordinateField)Marshal.PtrToStructure(
                        ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                    IntPtr nowPtr = ChartApi.KnIChart.KNIndicatorGetBias(node, nowCoordinate.index);
                    if (nowPtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBiasData nowData = (KNBiasData)Marshal.PtrToStructure(nowPtr, typeof(KNBiasData));
                    // The later point gets the same conversion but no validity check; only the
                    // earlier point is tested.
                    nowData.position.x += rectangle.X;
                    nowData.position.y = rectangle.Height + rectangle.Y - nowData.position.y;

                    graphics.DrawLine(this.lineStyle.LinePen, foreData.position.x, foreData.position.y, nowData.position.x, nowData.position.y);
                }
            }
        }

        /// <summary>
        /// Releases the four labels and the native factory, then returns how many colours
        /// SetLineStyle took from the style list.
        /// </summary>
        public override Int32 Destroy()
        {
            this.textManagement.Destroy(this.biasTitle);
            this.textManagement.Destroy(this.bias1);
            this.textManagement.Destroy(this.bias2);
            this.textManagement.Destroy(this.bias3);
            this.governing.Destroy(this.factoryHandle);
            return this.iColors.Count();
        }
    }
}
