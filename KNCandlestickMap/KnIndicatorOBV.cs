/*
 * Shows an on-balance volume line and its current value. InitIndicator registers one series under
 * the key "OBV" and creates a title text and a value text. SetIndicatorParam accepts only an empty
 * parameter list. UpdateTextData reads the value at the newest bar, GetPointDataInfo reads it
 * under a pixel column, and ExecuteDraw joins consecutive coordinates with segments coloured from
 * iColors. Destroy releases both texts and the series.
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
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// ON BALANCE VOLUME指标类
    /// </summary>
    public class KnIndicatorOBV : KnIndicator
    {
        /// <summary>
        /// The single key is the name the series is registered under with the manager.
        /// </summary>
        private string[] textKey = new string[] { "OBV" };

        private KnTextElement obvTitle = null;

        private KnTextElement obvText = null;

        /// <summary>
        /// Divisor used by SetMinBarSize, which halves the requested width.
        /// </summary>
        private int coordinateCount = 2;//坐标轴的个数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="governing">指标管理类</param>
        /// <param name="textManagement">文字管理类</param>
        public KnIndicatorOBV(KnIndicatorManager governing, KnTextManagement textManagement)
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

            // The title carries only the label, and the value text has an empty label, so the two
            // are coloured separately.
            obvTitle = new KnTextElement("OBV:", string.Empty);

            obvText = new KnTextElement(string.Empty, "0.0000");

            governing.CreateOBV(textKey[0], factoryHandle, xAxisHandle, yAxisHandle);

            textManagement.CreateText(obvTitle);
            textManagement.CreateText(obvText);
        }

        /// <summary>
        /// 设置指标的参数值
        /// </summary>
        /// <param name="iparams">指标的参数</param>
        public override void SetIndicatorParam(params object[] iparams)
        {
            // Any non-empty parameter list is logged and rejected, leaving iParams as they were.
            if (iparams.Count() != 0)
            {
                IxveZa.Write(IxveZaEnum.ERROR, "ema indicator params error:{0}", iparams);
                return;
            }

            iParams = iparams;
        }

        /// <summary>
        /// 设置指标句柄的最小K线宽度
        /// </summary>
        /// <param name="handle">指标句柄</param>
        /// <param name="value">最小K线宽度</param>
        public override void SetMinBarSize(IntPtr handle, int value)
        {
            // Integer division by 2: a value of 7 gives 3.
            int a = value / coordinateCount;
            KnIChart.KNCoordinateAxisSetMinBarSize(handle, a);
        }

        /// <summary>
        /// 更新指标的图形数据
        /// </summary>
        public override void UpdateTextData()
        {
            IntPtr obvPtr = IntPtr.Zero;
            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                // The newest index is queried again for each series in the collection.
                int lastIndexValue = KnIChart.KNIndicatorGetLastIndex(candlestickHandle);
                obvPtr = KnIChart.KNIndicatorGetOnBalanceVolume(key.Value, lastIndexValue);

                if (obvPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNOnBalanceVolumeData m = (KNOnBalanceVolumeData)Marshal.PtrToStructure(obvPtr, typeof(KNOnBalanceVolumeData));

                // Every series writes to the same value text, so when there are several, the last
                // one with data is shown.
                obvText.UpdateText(string.Empty, m.value.ToString("f4"));

            }
        }

        /// <summary>
        /// 获取指定的横坐标下指标的数据
        /// </summary>
        /// <param name="p">横坐标的位置</param>
        public override void GetPointDataInfo(Point p)
        {
            // A pixel that maps to no coordinate leaves the value text unchanged.
            IntPtr cfPtr = KnIChart.KNCoordinateAxisGetCoordinateByPx(xAxisHandle, p.X);
            if (cfPtr == IntPtr.Zero)
            {
                return;
            }

            KNCoordinateField coordinatefield = (KNCoordinateField)Marshal.PtrToStructure(cfPtr, typeof(KNCoordinateField));

            IntPtr obvPtr = IntPtr.Zero;
            foreach (KeyValuePair<string, IntPtr> key in governing.indicators)
            {
                obvPtr = KnIChart.KNIndicatorGetOnBalanceVolume(key.Value, coordinatefield.index);

                if (obvPtr == IntPtr.Zero)
                {
                    continue;
                }

                KNOnBalanceVolumeData m = (KNOnBalanceVolumeData)Marshal.PtrToStructure(obvPtr, typeof(KNOnBalanceVolumeData));

                obvText.UpdateText(string.Empty, m.value.ToString("f4"));

            }

        }

        /// <summary>
        /// 设置指标的线段样式
        /// </summary>
        /// <param name="colorStyle">颜色样式</param>
        /// <param name="colorIndex">颜色列表的开始位置</param>
        /// <param name="needColorCount">需要颜色的个数</param>
        public override void SetLineStyle(KnColorStyle colorStyle, int colorIndex, int needColorCount)
        {
            // Cleared first so that repeated calls do not append colours to the previous ones.
            iColors.Clear();

            // The title uses the head colour, and the value uses ColorList[colorIndex].
            obvTitle.SetTextColor(colorStyle.ColorHead);
            obvText.SetTextColor(colorStyle.ColorList[colorIndex]);

            // One colour per series is needed by ExecuteDraw, so needColorCount must be at least 1
            // and must stay within ColorList.
            for (int i = 0; i < needColorCount; i++)
            {
                iColors.Add(colorStyle.ColorList[colorIndex + i]);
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

            // indexNum pairs the n-th series with iColors[n].
            int indexNum = 0;
            foreach (KeyValuePair<string, IntPtr> indicator in governing.indicators)
            {
                lineStyle.LineColor = iColors[indexNum];

                indexNum++;

                // Each pass joins coordinate i - 1 to coordinate i, so fewer than two coordinates
                // draw nothing.
                for (int i = 1; i < coordinateSize; i++)
                {
                    IntPtr cafPtr = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i - 1);
                    if (cafPtr == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldOne = (KNCoordinateField)Marshal.PtrToStructure(cafPtr, typeof(KNCoordinateField));
                    IntPtr obvPtrOne = KnIChart.KNIndicatorGetOnBalanceVolume(indicator.Value, coordinatefieldOne.index);
                    if (obvPtrOne == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNOnBalanceVolumeData m1 = (KNOnBalanceVolumeData)Marshal.PtrToStructure(obvPtrOne, typeof(KNOnBalanceVolumeData));

                    // A start point with a negative x or an invalid y is skipped; the end point is
                    // not checked.
                    if (m1.position.x < 0)
                    {
                        continue;
                    }

                    if (!KnFuncHelp.CheckDataValidity(m1.position.y))
                    {
                        continue;
                    }                    

                    // Shifts x into the rectangle and flips the bottom-based y: with Y = 20,
                    // Height = 100 and y = 30, the screen y is 90.
                    m1.position.x += rectangle.X;
                    m1.position.y = rectangle.Height + rectangle.Y - m1.position.y;


                    IntPtr cafPtrTwo = KnIChart.KNCoordinateAxisGetCoordinate(xAxisHandle, i);
                    if (cafPtrTwo == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNCoordinateField coordinatefieldTwo = (KNCoordinateField)Marshal.PtrToStructure(cafPtrTwo, typeof(KNCoordinateField));
                    IntPtr obvPtrTwo = KnIChart.KNIndicatorGetOnBalanceVolume(indicator.Value, coordinatefieldTwo.index);
                    if (obvPtrTwo == IntPtr.Zero)
                    {
                        continue;
                    }

                    KNOnBalanceVolumeData m2 = (KNOnBalanceVolumeData)Marshal.PtrToStructure(obvPtrTwo, typeof(KNOnBalanceVolumeData));

                    m2.position.x += rectangle.X;
                    m2.position.y = rectangle.Height + rectangle.Y - m2.position.y;

                    // The segment is drawn with the shared lineStyle pen.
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
            // Both text elements are removed before the manager releases the series by the factory
            // handle.
            textManagement.Destroy(obvTitle);
            textManagement.Destroy(obvText);

            governing.Destroy(factoryHandle);

            // Returns the number of colours kept by SetLineStyle.
            return iColors.Count();
        }
    }
}
