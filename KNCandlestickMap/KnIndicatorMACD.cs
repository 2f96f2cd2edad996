/*
 * Shows a MACD panel, with a histogram bar and DIF and DEA lines for each coordinate, plus text
 * for the current values. SetIndicatorParam accepts exactly four parameters that parse as
 * integers, and InitIndicator passes all four to the manager's CreateMACD under the key "MACD"
 * while the title text shows the first three. SetLineStyle colours the texts and fills iColors,
 * whose first two entries ExecuteDraw uses as the line colours. UpdateTextData shows the values at
 * the newest bar and GetPointDataInfo shows those under a pixel column, both giving the MACD
 * figure as twice DIF minus DEA. Destroy releases the texts and the series.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
using ElteRio.ChartApi;
using IxveZa;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace KNCandlestickMap
{    /// <summary>
    using IxveZa = global::IxveZa.IxveZa;
     /// MACD指标类
     /// </summary>
    public class KnIndicatorMACD : KnIndicator
    {
        private string[] textKey = new string[] { "MACDtitle", "DIFF", "DEA", "MACD" };

        private KnTextElement macdTitle = null;

        private KnTextElement diff = null;

        private KnTextElement dea = null;

        private KnTextElement macd = null;

        /// <summary>
        /// Divisor used by SetMinBarSize, which halves the requested width.
        /// </summary>
        private int coordinateCount = 2;//坐标轴的个数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="governing">指标管理类</param>
        /// <param name="textManagement">文字管理类</param>
        public KnIndicatorMACD(KnIndicatorManager governing, KnTextManagement textManagement)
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

            // The title shows the first three parameters: 12, 26 and 9 give "MACD(12,26,9)". The
            // (int) casts unbox, so each entry must be a boxed int.
            macdTitle = new KnTextElement(string.Format("MACD({0},{1},{2})", (int)iParams[0], (int)iParams[1], (int)iParams[2]), string.Empty);

            // The value texts start at a placeholder of "0.0000" until the first update.
            diff = new KnTextElement("DIFF:", "0.0000");
            dea = new KnTextElement("DEA:", "0.0000");
            macd = new KnTextElement("MACD:", "0.0000");

            // All four parameters go to the manager, although the title shows only three of them.
            governing.CreateMACD("MACD", factoryHandle, xAxisHandle, yAxisHandle, (int)iParams[0], (int)iParams[1], (int)iParams[2], (int)iParams[3]);

            textManagement.CreateText(macdTitle);

            textManagement.CreateText(diff);
            textManagement.CreateText(dea);
            textManagement.CreateText(macd);
        }

        /// <summary>
        /// 设置指标的参数值
        /// </summary>
        /// <param name="iparams">指标的参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // A list that does not have exactly four entries is logged and rejected, and the
            // previous iParams stay in place.
            if (iparams.Count() != 4)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "macd indicator params error:{0}", iparams);
                return;
            }

            int result = 0;
            // TryParse only checks that each entry's text is an integer, and the parsed result is
            // thrown away. If any check fails, the first parameter is logged and iParams is not
            // replaced.
            if (!int.TryParse(iparams[0].ToString(), out result) || !int.TryParse(iparams[1].ToString(), out result) || !int.TryParse(iparams[3].ToString(), out result)
                || !int.TryParse(iparams[2].ToString(), out result))
            {
                IxveZa.Write(IxveZaEnum.ERROR, "macd indicator params not is int:{0}", iparams[0].ToString());
                return;
            }

            iParams = iparams;
        }

        /// <summary>
        /// 设置指标的线段样式
        /// </summary>
        /// <param name="colorStyle">颜色样式（蜡烛图画刷、颜色列表、文字颜色）</param>
        /// <param name="colorIndex">颜色列表的开始位置</param>
        /// <param name="needColorCount">需要颜色的个数，指标不同个数可以不同</param>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            iColors.Clear();

            // The title takes the head colour, and the three values take ColorList entries
            // colorIndex to colorIndex + 2.
            macdTitle.SetTextColor(colorStyle.ColorHead);
            diff.SetTextColor(colorStyle.ColorList[colorIndex]);
            dea.SetTextColor(colorStyle.ColorList[colorIndex + 1]);
            macd.SetTextColor(colorStyle.ColorList[colorIndex + 2]);


            // ExecuteDraw reads iColors[0] and iColors[1], so needColorCount must be at least 2
            // and must stay within ColorList.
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
            // Integer division by 2: a value of 9 gives 4.
            int a = value / coordinateCount;

            KnIChart.KNCoordinateAxisSetMinBarSize(handle, a);
        }

        /// <summary>
        /// 更新指标的图形数据
        /// </summary>
        public override void UpdateTextData()
        {
            // The newest index is fetched once and shared by every series in the loop.
            int lastIndexValue = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);

            IntPtr macdPtr = IntPtr.Zero;
            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                macdPtr = KnIChart.KNIndicatorGetMovingAverageConvergenceDivergence(key.Value, lastIndexValue);

                // A zero pointer means there is no value at that index, so the texts keep their
                // previous content.
                if (macdPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNMovingAverageConvergenceDivergenceData m = (KNMovingAverageConvergenceDivergenceData)Marshal.PtrToStructure(macdPtr, typeof(KNMovingAverageConvergenceDivergenceData));

                // DIF and DEA are formatted with the base class's minPriceChange format string, so
                // their decimal places follow that setting.
                diff.UpdateText("DIFF:", m.value.dif.ToString(minPriceChange));
                dea.UpdateText("DEA:", m.value.dea.ToString(minPriceChange));
                // The MACD value is twice the gap between the lines: DIF 0.5 and DEA 0.3 give 0.4.
                macd.UpdateText("MACD:", ((m.value.dif - m.value.dea) * 2).ToString(minPriceChange));
            }
        }

        /// <summary>
        /// 获取指定的横坐标下指标的数据
        /// </summary>
        /// <param name="p">横坐标的位置</param>
        public override void GetPointDataInfo(Point p)
        {
            IntPtr cfPtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
            if (cfPtr == IntPtr.Zero)
            {
                return;
            }

            // The pixel's coordinate supplies the data index used for the lookup below.
            KNCoordinateField coordinatefield = (KNCoordinateField)Marshal.PtrToStructure(cfPtr, typeof(KNCoordinateField));

            IntPtr macdPtr = IntPtr.Zero;
            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                macdPtr = KnIChart.KNIndicatorGetMovingAverageConvergenceDivergence(key.Value, coordinatefield.index);

                if (macdPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNMovingAverageConvergenceDivergenceData m = (KNMovingAverageConvergenceDivergenceData)Marshal.PtrToStructure(macdPtr, typeof(KNMovingAverageConvergenceDivergenceData));

                diff.UpdateText("DIFF:", m.value.dif.ToString(minPriceChange));
                dea.UpdateText("DEA:", m.value.dea.ToString(minPriceChange));
                macd.UpdateText("MACD:", ((m.value.dif - m.value.dea) * 2).ToString(minPriceChange));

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
            int coordinateSize = KnIChart.KNCoordinateAxisSize(xAxisHandle);

            foreach (KeyValuePair<string, IntPtr> indicator in governing.indicators)
            {
                // The line colours come from the first two entries of iColors for every series.
                lineStyle.LineColorOne = iColors[0];
                lineStyle.LineColorTwo = iColors[1];

                // Starts at 0, because every coordinate draws its own bar; line segments to the
                // previous coordinate are drawn only from i = 1 on.
                for (int i = 0; i < coordinateSize; i++)
                {
                    IntPtr cafPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i);
                    if (cafPtr == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldTwo = (KNCoordinateField)Marshal.PtrToStructure(cafPtr, typeof(KNCoordinateField));

                    IntPtr macdPtr = KnIChart.KNIndicatorGetMovingAverageConvergenceDivergence(indicator.Value, coordinatefieldTwo.index);
                    if (macdPtr == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNMovingAverageConvergenceDivergenceData M = (KNMovingAverageConvergenceDivergenceData)Marshal.PtrToStructure(macdPtr, typeof(KNMovingAverageConvergenceDivergenceData));

                    // The point is skipped when the DIF or DEA x is negative.
                    if (M.dea.x < 0 || M.dea.x < 0 || M.dif.x < 0)
                    {
                        continue;
                    }

                    // The DIF, DEA and bar y values must all pass CheckDataValidity before
                    // anything is drawn for this coordinate.
                    if (!KnFuncHelp.CheckDataValidity(M.dif.y) || !KnFuncHelp.CheckDataValidity(M.dea.y) || !KnFuncHelp.CheckDataValidity(M.bar.position.y))
                    {
                        continue;
                    }

                    // Flips y from bottom-based to screen coordinates, one pixel lower: with Y =
                    // 0, Height = 200 and y = 40, the screen y is 161.
                    M.dif.x += rectangle.X;
                    M.dif.y = rectangle.Height + rectangle.Y - M.dif.y + 1;

                    M.dea.x += rectangle.X;
                    M.dea.y = rectangle.Height + rectangle.Y - M.dea.y + 1;

                    // Moves the bar to its centre line: x = 10, rect.X = 50 and width 6 give 63.
                    // The width is then set to 1, so the bar is drawn one pixel wide.
                    M.bar.position.x = M.bar.position.x + rectangle.X + M.bar.size.w / 2;
                    // The bar's bottom-based y plus its height gives its top, which is then
                    // flipped: Height = 200, y = 20 and h = 30 give 151.
                    M.bar.position.y = rectangle.Height + rectangle.Y - (M.bar.position.y + M.bar.size.h) + 1;
                    M.bar.size.w = 1;

                    Brush showBrush = null;
                    Brush otherBrush = null;
                    bool solid = false;

                    Pen difLinePen = style.MacdStyle.DifLinePen;
                    Pen deaLinePen = style.MacdStyle.DeaLinePen;

                    // The sign of DIF minus DEA chooses the brushes. A positive gap uses the up
                    // brush if RectangleUpSolid is set, otherwise the low brush. A zero gap always
                    // uses the neutral brush. A negative gap uses the low brush either way.
                    if (M.value.dif - M.value.dea > 0)
                    {
                        showBrush = style.MacdStyle.RectangleUpBrush;
                        solid = style.MacdStyle.RectangleUpSolid;

                        otherBrush = style.MacdStyle.RectangleLowBrush;
                    }
                    else if (M.value.dif - M.value.dea == 0)
                    {
                        showBrush = style.MacdStyle.RectangleBrush;
                        solid = false;

                        otherBrush = style.MacdStyle.RectangleBrush;
                    }
                    else if (M.value.dif - M.value.dea < 0)
                    {
                        showBrush = style.MacdStyle.RectangleLowBrush;
                        solid = style.MacdStyle.RectangleLowSolid;

                        otherBrush = style.MacdStyle.RectangleLowBrush;
                    }

                    if (solid)
                    {
                        graphics.FillRectangle(showBrush, M.bar.position.x, M.bar.position.y, M.bar.size.w, M.bar.size.h);
                    }
                    else
                    {
                        graphics.FillRectangle(otherBrush, M.bar.position.x, M.bar.position.y, M.bar.size.w, M.bar.size.h);
                    }

                    // The first coordinate has no predecessor, so only its bar is drawn.
                    if (i == 0)
                    {
                        continue;
                    }

                    // The previous coordinate's data is fetched again so that the lines can join
                    // it to the current point.
                    IntPtr cafPtrOne = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1);
                    if (cafPtrOne == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldOne = (KNCoordinateField)Marshal.PtrToStructure(cafPtrOne, typeof(KNCoordinateField));                    

                    IntPtr macdPtrOne = KnIChart.KNIndicatorGetMovingAverageConvergenceDivergence(indicator.Value, coordinatefieldOne.index);
                    if (macdPtrOne == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNMovingAverageConvergenceDivergenceData M1 = (KNMovingAverageConvergenceDivergenceData)Marshal.PtrToStructure(macdPtrOne, typeof(KNMovingAverageConvergenceDivergenceData));

                    // The previous point is skipped when its DIF or DEA x is negative; its y
                    // values are not checked.
                    if (M1.dea.x < 0 || M1.dea.x < 0 || M1.dif.x < 0)
                    {
                        continue;
                    }                  

                    // The previous point's DIF and DEA are flipped with the same one-pixel offset
                    // as the current point, so the segments meet.
                    M1.dif.x += rectangle.X;
                    M1.dif.y = rectangle.Height + rectangle.Y - M1.dif.y + 1;

                    M1.dea.x += rectangle.X;
                    M1.dea.y = rectangle.Height + rectangle.Y - M1.dea.y + 1;

                    M1.bar.position.x += rectangle.X;
                    M1.bar.position.y = rectangle.Height + rectangle.Y - (M1.bar.position.y + M1.bar.size.h) + 1;
                    M1.bar.size.w = 1;

                    // The DIF segment uses LinePenOne and the DEA segment uses LinePenTwo, each
                    // drawn from the previous point to the current one.
                    graphics.DrawLine(lineStyle.LinePenOne, M1.dif.x, M1.dif.y, M.dif.x, M.dif.y);
                    graphics.DrawLine(lineStyle.LinePenTwo, M1.dea.x, M1.dea.y, M.dea.x, M.dea.y);
                }
            }
        }

        /// <summary>
        /// 销毁指标
        /// </summary>
        /// <returns>销毁个数</returns>
        public override int Destroy()
        {
            // Removes all four text elements before the manager releases the series.
            textManagement.Destroy(macdTitle);
            textManagement.Destroy(diff);
            textManagement.Destroy(dea);
            textManagement.Destroy(macd);

            governing.Destroy(factoryHandle);

            // Returns the number of colours kept by SetLineStyle.
            return iColors.Count();
        }
    }
}
