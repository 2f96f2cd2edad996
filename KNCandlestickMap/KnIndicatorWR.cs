/*
 * Draws a Williams %R indicator line on a candlestick chart and shows its value as chart text.
 * SetIndicatorParam stores the two integer parameters, and InitIndicator later uses them to ask
 * the indicator manager to create the native WR indicator and to build the title and value texts.
 * Values are read through KnIChart by data index, marshalled into KNWilliamsRateData, and used
 * either as text (the last bar, or the bar under a pixel) or as line segments in ExecuteDraw.
 * SetLineStyle must run before ExecuteDraw, because drawing takes one entry of iColors per managed
 * indicator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using ElteRio.ChartApi;
using DorriVik;
using IxveZa;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;
namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnIndicatorWR : KnIndicator
    {
        private string[] textKey = new string[]{"WRtitle", "WR"};
        private KnTextElement wrTitle = null;
        private KnTextElement wr = null;
        //一个数据点分的份数
        private int coordinateCount = 1;
        public KnIndicatorWR(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement)
        {

        }
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;
            // The title shows the first parameter as a whole number, so parameters 14 and 6 give
            // "WR(14)".
            wrTitle    = new KnTextElement(string.Format("WR({0})",(int)iParams[0]), string.Empty);
            wr         = new KnTextElement("WR:","0.0000");
            // Both parameters go to the native indicator, which the manager registers under the
            // key "WR".
            governing.CreateWR(textKey[1],factoryHandle,xAxisHandle,yAxisHandle,(int)iParams[0],(int)iParams[1]);
            textManagement.CreateText(wrTitle);
            textManagement.CreateText(wr);
        }
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // With coordinateCount at 1 the value passes through unchanged; for example, 8 stays
            // 8.
            int count = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, count);
        }
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Exactly two parameters are required. On any rejection the method logs and returns,
            // so the previously stored iParams stay in place.
            if (iparams.Count() != 2)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }
            int iTemp = 0;
            if (!int.TryParse(iparams[0].ToString(), out iTemp)
            || !int.TryParse(iparams[1].ToString(), out iTemp))
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1}", iparams[0].ToString(), iparams[1].ToString());
                return;
            }
            // The original objects are stored, not the parsed integers.
            this.iParams = iparams;
        }
		public override void UpdateTextData()
        {
			// Every managed indicator writes into the same value text, so the last one with data
			// at the final index decides what is shown.
			foreach(KeyValuePair<string,IntPtr> item in governing.indicators)
			{
                int iLastIndex = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
                IntPtr data = KnIChart.KNIndicatorGetWilliamsRate(item.Value, iLastIndex);
                if (data == IntPtr.Zero)
                    continue;
                KNWilliamsRateData indicatorData = (KNWilliamsRateData)Marshal.PtrToStructure(data, typeof(KNWilliamsRateData));
                wr.UpdateText("WR:", indicatorData.value.ToString("f4"));
            }
        }
        public override void GetPointDataInfo(Point p)
        {
            // This maps the pixel column to an axis coordinate. If the pixel hits no coordinate,
            // the text keeps its previous value.
            IntPtr xCoord = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
            if (xCoord == IntPtr.Zero)
                return;
            KNCoordinateField coordinate = (KNCoordinateField)Marshal.PtrToStructure(xCoord, typeof(KNCoordinateField));
			foreach(KeyValuePair<string,IntPtr> item in governing.indicators)
			{
                IntPtr data = KnIChart.KNIndicatorGetWilliamsRate(item.Value, coordinate.index);
                if (data == IntPtr.Zero)
                    continue;
                KNWilliamsRateData indicatorData = (KNWilliamsRateData)Marshal.PtrToStructure(data, typeof(KNWilliamsRateData));
                wr.UpdateText("WR:", indicatorData.value.ToString("f4"));
            }
        }
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // Colors are rebuilt on each call, so iColors ends up with exactly needColorCount
            // entries.
            iColors.Clear();
            wrTitle.SetTextColor(colorStyle.ColorHead);
            wr.SetTextColor(colorStyle.ColorList[colorIndex]);
            for (int stepPos = 0; stepPos < needColorCount; stepPos++)
            {
                // This takes consecutive palette entries from colorIndex onward; for example,
                // colorIndex 2 and needColorCount 1 yields only ColorList[2].
                iColors.Add(colorStyle.ColorList[colorIndex + stepPos]);
            }
        }
        public override void ExecuteDraw(Graphics graphics,KnCandlestickStyle style, Rectangle rectangle)
        {
            int xCount = KnIChart.KNCoordinateAxisSize(xAxisHandle);
            int iPos = 0;
            foreach (var item in governing.indicators.Values)
            {
                // Indicators are paired with colors in enumeration order, so iColors needs at
                // least as many entries as governing.indicators.
                lineStyle.LineColor = iColors[iPos];
                iPos++;
                // Each step joins the value at coordinate posX-1 to the one at posX. A missing
                // coordinate or value skips only that segment, and the loop goes on.
                for (int posX = 1; posX < xCount; posX++)
                {
                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle,posX-1) == IntPtr.Zero)
                        continue;
                    KNCoordinateField p1 = (KNCoordinateField)Marshal.PtrToStructure(
                            KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, posX-1), typeof(KNCoordinateField));
                    IntPtr p1ptr = KnIChart.KNIndicatorGetWilliamsRate(item, p1.index);
                    if (p1ptr == IntPtr.Zero)
                        continue;
                    KNWilliamsRateData p1pos = (KNWilliamsRateData)Marshal.PtrToStructure(
                            p1ptr, typeof(KNWilliamsRateData));
                    // The start point is skipped when it lies left of the axis or fails
                    // CheckDataValidity.
                    if (p1pos.position.x < 0) continue;

                    if (!KnFuncHelp.CheckDataValidity(p1pos.position.y))
                        continue;
                    p1pos.position.x += rectangle.X;
                    // This flips y from chart space, where it grows upward, to screen space inside
                    // the rectangle; for example, Y=10, Height=200 and y=50 gives 160.
                    p1pos.position.y = rectangle.Height + rectangle.Y - p1pos.position.y;

                    if (KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle,posX) == IntPtr.Zero)
                        continue;
                    KNCoordinateField p2 = (KNCoordinateField)Marshal.PtrToStructure(KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, posX), typeof(KNCoordinateField));
                    IntPtr p2ptr = KnIChart.KNIndicatorGetWilliamsRate(item, p2.index);
                    if (p2ptr == IntPtr.Zero)
                        continue;
                    KNWilliamsRateData p2pos = (KNWilliamsRateData)Marshal.PtrToStructure(p2ptr, typeof(KNWilliamsRateData));
                    p2pos.position.x += rectangle.X;
                    p2pos.position.y = rectangle.Height + rectangle.Y - p2pos.position.y;
                    graphics.DrawLine(lineStyle.LinePen, p1pos.position.x, p1pos.position.y, p2pos.position.x, p2pos.position.y);
                }
            }
        }
        public override int Destroy()
        {
            textManagement.Destroy(wrTitle);
            textManagement.Destroy(wr);
            governing.Destroy(factoryHandle);
            // The returned count is the number of colors this indicator took from the palette.
            return iColors.Count();
        }
    }
}
