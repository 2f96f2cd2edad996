/*
 * Draws Bollinger bands, a middle, an upper and a lower line, and shows their values for a chosen
 * bar. SetIndicatorParam stores four integer parameters. InitIndicator uses them to register one
 * native series under the key BOLL with the shared KnIndicatorManager and to create a title plus
 * MID, TOP and BOTTOM labels, after which SetLineStyle colours those labels and fills iColors.
 * Each data point carries all three bands, so the text methods fill three labels from one lookup
 * and ExecuteDraw draws three segments per bar pair with three separate pens. Destroy frees the
 * labels and the native factory.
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

//BOLL
//1、作用：布林线指标,其英文全称是"Bol linger Bands"。
//2、公式：BOLL:MA(CLOSE,M); 
//           UB:BOLL+2*STD(CLOSE,M); 
//           LB:BOLL-2*STD(CLOSE,M); 
//3、适用范围：
//    1）股价波动在上线和下线之间是一种常态，这是由股价的心理波动线所决定的，而一旦远远超出这个波动范围就仍然会向常态回归。 
//    2）这条曲线的波动状态从另一个方面反映了股价目前的状况是处于超买还是超卖状态。 
//     3）BOLL最主要的作用是提供对价格走势预期的参照。 
//     4）如果股价在其日线BOLL图上处在下线附近或在其周线图上处于低位，就是“白捡黄金”的机会；如果个股处于BOLL图上的上线附近或周线图上的高位，而日K线图上出现五黑，“黑透底”现象，那就是出逃的时候了。 
//    5）BOLL在股票实战中技巧分析：布林(Bollinger Bands)线路的运用要点是，如果股价由下向上突破下轨线，一般表明行情即将上涨；如果股价是向上运行突然带量突破布林线上轨线，投资者应坚决持股待涨。一旦收盘价跌破布林线中轨线，则表明涨势即将完结，应考虑卖出。如果股价是向下突破布林线下轨压力线，投资者应坚决持币观望或看空，同时切记快速杀跌，可卖空交易。如果股价运行突然又突破下轨线支撑线，投资者应坚决持币待机。

namespace KNCandlestickMap
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnIndicatorBOLL : KnIndicator
    {
        /// <summary>
        /// Entry 0 is the key under which the single series is registered and then matched in the
        /// text methods.
        /// </summary>
        String[] textKey = new String[] { "BOLL", "MID", "TOP", "BOTTOM" };

        KnTextElement bollTitle = null;
        KnTextElement mid = null;
        KnTextElement top = null;
        KnTextElement bottom = null;

        /// <summary>
        /// Divisor for SetMinBarSize: 10 becomes a minimum bar size of 3 through integer division.
        /// </summary>
        private Int32 coordinateCount = 3;

        public KnIndicatorBOLL(KnIndicatorManager governing, KnTextManagement textManagement)
            : base(governing, textManagement)
        { }

        /// <summary>
        /// Entries 0 to 2 of iParams appear in the title, and together with entry 3 they are all
        /// passed to CreateBOLL, so SetIndicatorParam must have stored them first.
        /// </summary>
        public override void InitIndicator(IntPtr factoryHandle, IntPtr xAxisHandle, IntPtr yAxisHandle, IntPtr candlestickHandle)
        {
            this.factoryHandle = factoryHandle;
            this.xAxisHandle = xAxisHandle;
            this.yAxisHandle = yAxisHandle;
            this.candlestickHandle = candlestickHandle;

            this.bollTitle = new KnTextElement(string.Format("BOLL({0},{1},{2})", (Int32)this.iParams[0], (Int32)this.iParams[1], (Int32)this.iParams[2]), string.Empty);
            this.mid = new KnTextElement("MID:", "0.0000");
            this.top = new KnTextElement("TOP:", "0.0000");
            this.bottom = new KnTextElement("BOTTOM:", "0.0000");

            governing.CreateBOLL(this.textKey[0],factoryHandle, xAxisHandle, yAxisHandle, (int)this.iParams[0], (int)this.iParams[1], (int)this.iParams[2], (int)this.iParams[3]);

            this.textManagement.CreateText(this.bollTitle);
            this.textManagement.CreateText(this.mid);
            this.textManagement.CreateText(this.top);
            this.textManagement.CreateText(this.bottom);
        }

        /// <summary>
        /// Requires exactly four integer-parsable entries; on failure the error is logged and
        /// iParams keeps its prior value. The original objects are kept, so they must be boxed
        /// Int32 values for the casts in InitIndicator.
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
                (!int.TryParse(iparams[1].ToString(), out value)) ||
                (!int.TryParse(iparams[2].ToString(), out value)) ||
                (!int.TryParse(iparams[3].ToString(), out value)) )
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params not is int:{0},{1},{2}",iparams[0].ToString(), iparams[1].ToString(), iparams[2].ToString());
                return;
            }
            this.iParams = iparams;
        }

        /// <summary>
        /// The three band labels take consecutive colours starting at colorIndex, so ColorList must
        /// extend to colorIndex+2. ExecuteDraw reads iColors[0] to iColors[2] directly, so
        /// needColorCount has to be at least three.
        /// </summary>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            iColors.Clear();
            
            this.bollTitle.SetTextColor(colorStyle.ColorHead);
            this.mid.SetTextColor(colorStyle.ColorList[colorIndex]);
            this.top.SetTextColor(colorStyle.ColorList[colorIndex+1]);
            this.bottom.SetTextColor(colorStyle.ColorList[colorIndex + 2]);

            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
            }
        }

        public override void SetMinBarSize(IntPtr handle, Int32 value)
        {
            Int32 barSize = value / this.coordinateCount;
            ChartApi.KnIChart.KNCoordinateAxisSetMinBarSize(handle, barSize);
        }

        /// <summary>
        /// Shows the bands at the last bar reported by the candlestick handle; missing data leaves
        /// the labels as they were.
        /// </summary>
        public override void UpdateTextData()
        {
            Int32 index = ChartApi.KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
            foreach (KeyValuePair<String, IntPtr> node in this.governing.indicators)
            {
                IntPtr handle = ChartApi.KnIChart.KNIndicatorGetBollingerBands(node.Value, index);
                if (handle == IntPtr.Zero)
                {
                    continue;
                }
                // This lookup reads the pointer as KNBollingerBandsField for band values, while
                // ExecuteDraw reads the same lookup's result as KNBollingerBandsData for pixel
                // positions.
                KNBollingerBandsField boll = (KNBollingerBandsField)Marshal.PtrToStructure(handle, typeof(KNBollingerBandsField));
                if (node.Key == this.textKey[0])
                {
                    // Values use the minPriceChange format string: up feeds TOP and down feeds
                    // BOTTOM.
                    this.mid.UpdateText("MID:", boll.mid.ToString(this.minPriceChange));
                    this.top.UpdateText("TOP:", boll.up.ToString(this.minPriceChange));
                    this.bottom.UpdateText("BOTTOM:", boll.down.ToString(this.minPriceChange));
                }
            }
        }

        /// <summary>
        /// Maps the pointer's x pixel to an axis coordinate and fills all three labels from that
        /// bar; no coordinate under the pixel means no change.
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
                IntPtr handleIndex = ChartApi.KnIChart.KNIndicatorGetBollingerBands(node.Value, coordinate.index);
                if (handleIndex == IntPtr.Zero)
                {
                    continue;
                }
                KNBollingerBandsField boll = (KNBollingerBandsField)Marshal.PtrToStructure(handleIndex, typeof(KNBollingerBandsField));
                if (node.Key == this.textKey[0])
                {
                    this.mid.UpdateText("MID:", boll.mid.ToString(this.minPriceChange));
                    this.top.UpdateText("TOP:", boll.up.ToString(this.minPriceChange));
                    this.bottom.UpdateText("BOTTOM:", boll.down.ToString(this.minPriceChange));
                }
            }
        }

        /// <summary>
        /// Every registered series uses the first three colours regardless of its position, so for
        /// the series registered in InitIndicator mid, up and down get iColors 0, 1 and 2.
        /// </summary>
        public override void ExecuteDraw(Graphics graphics, KnCandlestickStyle style, Rectangle rectangle)
        {
            int count = ChartApi.KnIChart.KNCoordinateAxisSize(xAxisHandle);
            foreach (var node in this.governing.indicators.Values)
            {
                this.lineStyle.LineColorOne = this.iColors[0];
                this.lineStyle.LineColorTwo = this.iColors[1];
                this.lineStyle.LineColorThree = this.iColors[2];
                for (int i = 1; i < count; i++)
                {
                    //上一根
                    if (ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1) == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField foreCoordinate = (KNCoordinateField)Marshal.PtrToStructure(ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1), typeof(KNCoordinateField));
                    IntPtr forePtr = ChartApi.KnIChart.KNIndicatorGetBollingerBands(node, foreCoordinate.index);
                    if (forePtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBollingerBandsData foreData = (KNBollingerBandsData)Marshal.PtrToStructure(forePtr, typeof(KNBollingerBandsData));
                    // A bar pair is skipped unless the earlier point's lower band has x >= 0 and
                    // all three of its y values pass CheckDataValidity; the later point is not
                    // checked.
                    if ((foreData.down.x < 0) ||
                        (!KnFuncHelp.CheckDataValidity(foreData.down.y)) ||
                        (!KnFuncHelp.CheckDataValidity(foreData.mid.y)) ||
                        (!KnFuncHelp.CheckDataValidity(foreData.up.y)))
                    {
                        continue;
                    }

                    // Each band point is shifted right by rectangle.X and its y is flipped from
                    // upward-growing plot space to screen space: with Y=20, Height=100 and y=30
                    // the result is 90.
                    foreData.down.x += rectangle.X;
                    foreData.down.y = rectangle.Height + rectangle.Y - foreData.down.y;

                    foreData.mid.x += rectangle.X;
                    foreData.mid.y = rectangle.Height + rectangle.Y - foreData.mid.y;

                    foreData.up.x += rectangle.X;
                    foreData.up.y = rectangle.Height + rectangle.Y - foreData.up.y;

                    //本根
                    if (ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i) == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNCoordinateField nowCoordinate = (KNCoordinateField)Marshal.PtrToStructure(
                        ChartApi.KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i), typeof(KNCoordinateField));
                    IntPtr nowPtr = ChartApi.KnIChart.KNIndicatorGetBollingerBands(node, nowCoordinate.index);
                    if (nowPtr == IntPtr.Zero)
                    {
                        continue;
                    }
                    KNBollingerBandsData nowData = (KNBollingerBandsData)Marshal.PtrToStructure(nowPtr, typeof(KNBollingerBandsData));
                    nowData.down.x += rectangle.X;
                    nowData.down.y = rectangle.Height + rectangle.Y - nowData.down.y;

                    nowData.mid.x += rectangle.X;
                    nowData.mid.y = rectangle.Height + rectangle.Y - nowData.mid.y;

                    nowData.up.x += rectangle.X;
                    nowData.up.y = rectangle.Height + rectangle.Y - nowData.up.y;

                    // Mid, upper and lower segments use pens one, two and three, whose colours
                    // LineColorOne to LineColorThree were set from iColors before the loop.
                    graphics.DrawLine(this.lineStyle.LinePenOne, foreData.mid.x, foreData.mid.y, nowData.mid.x, nowData.mid.y);
                    graphics.DrawLine(this.lineStyle.LinePenTwo, foreData.up.x, foreData.up.y, nowData.up.x, nowData.up.y);
                    graphics.DrawLine(this.lineStyle.LinePenThree, foreData.down.x, foreData.down.y, nowData.down.x, nowData.down.y);
                }
            }
        }

        /// <summary>
        /// Frees the title, the three band labels and the native factory, and returns how many
        /// colours SetLineStyle consumed.
        /// </summary>
        public override Int32 Destroy()
        {
            this.textManagement.Destroy(this.bollTitle);
            this.textManagement.Destroy(this.mid);
            this.textManagement.Destroy(this.top);
            this.textManagement.Destroy(this.bottom);
            this.governing.Destroy(this.factoryHandle);
            return this.iColors.Count();
        }
    }
}
