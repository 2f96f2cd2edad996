/*
 * Draws the bull-and-bear index as a single line and keeps its value label current.
 * SetIndicatorParam stores five integer parameters. InitIndicator reads them to register one
 * native series under the key BBI with the shared KnIndicatorManager and to create a title and a
 * value label, and SetLineStyle colours those labels afterwards. UpdateTextData refreshes the
 * value label for the last bar and GetPointDataInfo for the bar under the pointer, both formatting
 * with minPriceChange. ExecuteDraw connects consecutive bars with straight segments, and Destroy
 * frees the labels and the native factory.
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

//BBI
//1、作用：多空指数，将不同日数的四条移动平均线加以平均
//2、公式：BBI：（3日均价+6日均价+12日均价+24日均价）/4
//3、适用范围：多空指数，属于价格动向分析系统，科学性不及成交量动向分析系统；是中期分析，分析取向受计算日数的影响。
//判断：当价格从下向上穿越BBI 线时，行情即由空转多；当价格从上向下穿越BBI线时，行情即由多转空。

namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnIndicatorBBI : KnIndicator
    {
        /// <summary>
        /// The only key: it names the registered series and is matched when the value label is
        /// updated.
        /// </summary>
        String[] textKey = new String[] { "BBI"};

        KnTextElement biasTitle = null;
        KnTextElement biasValue = null;
        
        /// <summary>
        /// Divisor for SetMinBarSize: a value of 10 gives a minimum bar size of 3 through integer
        /// division.
        /// </summary>
        private Int32 coordinateCount = 3;

        public KnIndicatorBBI(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement) { }

        /// <summary>
        /// Entries 0 to 3 of iParams are the four periods shown in the title and passed to
        /// CreateBBI, and entry 4 is passed as the last argument, so a successful SetIndicatorParam
        /// must come first.
        /// </summary>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle,IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            this.biasTitle = new KnTextElement(string.Format("BBI({0},{1},{2},{3})", new object[] { (Int32)this.iParams[0], (Int32)this.iParams[1], (Int32)this.iParams[2], (Int32)this.iParams[3] }), string.Empty);
            // The empty caption means only the number appears next to the title.
            this.biasValue = new KnTextElement(string.Empty, "0.0000");

            this.governing.CreateBBI(this.textKey[0],factoryHandle, xAxisHandle, yAxisHandle, (int)this.iParams[0], (int)this.iParams[1], (int)this.iParams[2], (int)this.iParams[3], (Int32)this.iParams[4]);

            this.textManagement.CreateText(this.biasTitle);
            this.textManagement.CreateText(this.biasValue);
        }

        /// <summary>
        /// Exactly five entries, each parsing as an integer, are required; otherwise the error is
        /// logged and iParams stays as it was. The objects are stored as given, so InitIndicator's
        /// unboxing casts need them to be boxed Int32 values.
        /// </summary>
        public override void SetIndicatorParam(params object[] iparams)
        {
            if (iparams.Count() != 5)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }
            int value = 0;
            if ((!int.TryParse(iparams[0].ToString(), out value)) ||
                (!int.TryParse(iparams[1].ToString(), out value)) ||
                (!int.TryParse(iparams[2].ToString(), out value)) ||
                (!int.TryParse(iparams[3].ToString(), out value)) ||
                (!int.TryParse(iparams[4].ToString(), out value)))
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}",iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
                return;
            }
            this.iParams = iparams;
        }

        public override void SetMinBarSize(IntPtr handle, Int32 value)
        {
            Int32 barSize = value / this.coordinateCount;
            ChartApi.KnIChart.KNCoordinateAxisSetMinBarSize(handle, barSize);
        }

        /// <summary>
        /// After the old colours are cleared, the value label takes ColorList[colorIndex], and
        /// iColors collects needColorCount colours starting there; ExecuteDraw needs one of them
        /// per registered series.
        /// </summary>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            iColors.Clear();
            this.biasTitle.SetTextColor(colorStyle.ColorHead);
            this.biasValue.SetTextColor(colorStyle.ColorList[colorIndex]);
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        /// <summary>
        /// Reads the last bar's index from the candlestick handle; if the series has no data there,
        /// the label keeps its previous text.
        /// </summary>
        public override void UpdateTextData()
        {
            Int32 index = ChartApi.KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
            foreach (KeyValuePair<String, IntPtr> node in this.governing.indicators)
            {
                IntPtr handle = ChartApi.KnIChart.KNIndicatorGetBullAndBearIndex(node.Value, index);
                if (handle == IntPtr.Zero)
                {
                    continue;
                }
                KNBullAndBearIndexData bias = (KNBullAndBearIndexData)Marshal.PtrToStructure(handle, typeof(KNBullAndBearIndexData));
                if (node.Key == this.textKey[0])
                {
                    // minPriceChange is used as the numeric format string, so the number of
                    // decimals follows that format rather than a fixed four.
                    this.biasValue.UpdateText(string.Empty, bias.value.ToString(this.minPriceChange));
                }
            }
        }

        /// <summary>
        /// Converts the pointer's x pixel to an axis coordinate and shows the value at that
        /// coordinate's bar; a pixel with no coordinate returns without touching the label.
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
                IntPtr handleIndex = ChartApi.KnIChart.KNIndicatorGetBullAndBearIndex(node.Value, coordinate.index);
                if (handleIndex == IntPtr.Zero)
                {
                    continue;
                }
                KNBullAndBearIndexData bias = (KNBullAndBearIndexData)Marshal.PtrToStructure(handleIndex, typeof(KNBullAndBearIndexData));
                if (node.Key == this.textKey[0])
                {
                    this.biasValue.UpdateText(string.Empty, bias.value.ToString(this.minPriceChange));
                }
            }
        }

        /// <summary>
        /// Walks adjacent coordinate pairs and draws a segment only when both coordinates and both
        /// data points exist and the earlier point has x &gt;= 0 and a valid y; the later point is
        /// converted without that check.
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
                    IntPtr forePtr = ChartApi.KnIChart.KNIndicatorGetBullAndBearIndex(node, foreCoordinate.index);
                    if (forePtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBullAndBearIndexData foreData = (KNBullAndBearIndexData)Marshal.PtrToStructure(forePtr, typeof(KNBullAndBearIndexData));
                    if (foreData.position.x < 0 || (!KnFuncHelp.CheckDataValidity(foreData.position.y)))
                    {
                        continue;
                    }

                    // Shifts x by the rectangle's left edge and flips y because native y grows
                    // upward: with Y=0, Height=300 and y=120 the screen y is 180.
                    foreData.position.x += rectangle.X;
                    foreData.position.y = rectangle.Height + rectangle.Y - foreData.position.y;

                    //本根
                    if (ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField nowCoordinate = (KNCoordinateField)Marshal.PtrToStructure(
                        ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                    IntPtr nowPtr = ChartApi.KnIChart.KNIndicatorGetBullAndBearIndex(node, nowCoordinate.index);
                    if (nowPtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBullAndBearIndexData nowData = (KNBullAndBearIndexData)Marshal.PtrToStructure(nowPtr, typeof(KNBullAndBearIndexData));
                    nowData.position.x += rectangle.X;
                    nowData.position.y = rectangle.Height + rectangle.Y - nowData.position.y;

                    graphics.DrawLine(this.lineStyle.LinePen, foreData.position.x, foreData.position.y, nowData.position.x, nowData.position.y);
                }
            }
        }

        /// <summary>
        /// Frees both labels and the native factory; the return value is the number of colours
        /// taken in SetLineStyle.
        /// </summary>
        public override Int32 Destroy()
        {
            this.textManagement.Destroy(this.biasTitle);
            this.textManagement.Destroy(this.biasValue);
            this.governing.Destroy(this.factoryHandle);
            return this.iColors.Count();
        }
    }
}
