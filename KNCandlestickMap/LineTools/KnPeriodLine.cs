/*
 * Period-line tool. Two clicks on candles set a start index and a spacing. Vertical lines are
 * drawn across the layer at every multiple of that spacing from the start, only on the second
 * click's side. Drawing, hit-testing and the live preview all work in candle indices from
 * candlestickFactory, and lines can carry labels of their offset from the start.
 */
using System;
using System.Drawing;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 分周期线
    /// </summary>
    public class KnPeriodLine : KnCustomDraw
    {
        public KnPeriodLine()
        {
            cdSpeciality = 32;
        }

        /// <summary>
        /// 判断坐标是否在对象范围内
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool VerifyInScop(Point p)
        {
            // Checks handles first (6.5 px). Then the mouse must be on the second point's side of
            // the first point, with 5 px slack, and counts as on a line when its pixel distance
            // from the first point, modulo the spacing in pixels, is at most 5. With GetBarsize()
            // 8 and an index gap of 5, spacing is 40: 83 px leaves 3 (hit) while 78 px leaves 38
            // (miss).
            foreach (KnCustomData item in cdData)
            {
                selected = item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected) return selected;
            }

            int isLeft = cdData[1].candlestickIndex - cdData[0].candlestickIndex;
            int isMouseLeft = p.X - cdData[0].virtualPoint.X + 5;
            if (isLeft > 0 && isMouseLeft <= 0 || isLeft <= 0 && isMouseLeft > 0) return false;
            int space = candlestickFactory.GetBarsize() * Math.Abs(cdData[1].candlestickIndex - cdData[0].candlestickIndex);
            // Two points on the same candle give zero spacing, so only the handles can hit.
            if (space == 0) return false;
            int space2 = Math.Abs(p.X - cdData[0].virtualPoint.X);
            selected = space2 % space <= 5;
            return selected;
        }

        /// <summary>
        /// 判断当前记录是否完成绘图
        /// </summary>
        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            KnPeriodLine data = new KnPeriodLine();
            data.cdColor = cdColor;
            data.cdBranchLines = cdBranchLines;
            data.cdData = cdData;
            data.cdID = cdID;
            data.cdIndicatorName = cdIndicatorName;
            data.cdInstrumentID = cdInstrumentID;
            data.cdNameType = cdNameType;
            data.cdPeriod = cdPeriod;
            data.cdSize = cdSize;
            data.cdStyle = cdStyle;
            data.cdType = cdType;
            data.cdUnit = cdUnit;
            data.valid = valid;
            data.layer = layer;
            data.candlestickFactory = candlestickFactory;
            data.isDone = isDone;
            data.isLock = isLock;
            data.cdSpeciality = cdSpeciality;
            data.cdLineProportion = cdLineProportion;
            data.ascent = ascent;
            data.lineStyle = lineStyle;
            data.isAutoExtend = isAutoExtend;
            data.isFill = isFill;
            data.isReversal = isReversal;
            data.isShowFirstPeriodIndex = isShowFirstPeriodIndex;
            data.pen = pen;
            data.ay = ay;
            data.cdFontName = cdFontName;
            data.cdFontSize = cdFontSize;
            data.font = font;
            return data;
        }
        /// <summary>
        /// 绘制当前图形
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            UpdateData();
            if (isDone)//完成绘制,画取完图
            {
                if (!valid) return;
                Rectangle r1 = layer.GetRelativeRectangle(RectangleFlag.Relative);//是个能绘制的范围
                g.SetClip(r1);
                DrawExtrandLine(cdData[0].candlestickIndex, cdData[1].candlestickIndex, g, r1, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (!selected) return;
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else//未绘制完成,画预画线
            {
                // The preview snaps the cursor to a candle (pixel to data and back, rewriting
                // virtualPoint) and draws the lines the next click would give. If either
                // conversion fails, nothing is drawn.
                if (cdData.Count == 0) return;
                Rectangle r1 = layer.GetRelativeRectangle(RectangleFlag.Relative);//是个能绘制的范围
                g.SetClip(r1);
                long xtime = 0;
                double yvalue = 0;
                IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
                if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref indicatorEnum, ref xtime, ref yvalue))
                {
                    return;
                }
                Int32 candlestickIndex = 0;
                if (!candlestickFactory.GetPointByData(indicatorEnum, xtime, yvalue, ref virtualPoint, ref layer,
                ref candlestickIndex))
                {
                    return;
                }
                DrawExtrandLine(cdData[0].candlestickIndex, candlestickIndex, g, r1, cdData[0].virtualPoint, virtualPoint);
            }

        }
        /// <summary>
        /// 由两个点x坐标之差,绘制,竖线,包括开始和结束的线
        /// </summary>
        /// <param name="firstIndex">开始图形索引</param>
        /// <param name="secondIndex">结束图形索引</param>
        /// <param name="g"></param>
        /// <param name="rect">可画的矩形</param>
        /// <param name="p1">开始索引的x位置,未使用</param>
        /// <param name="p2">结束索引的x位置</param>
        public void DrawExtrandLine(int firstIndex, int secondIndex, Graphics g, Rectangle rect, Point p1, Point p2)
        {
            // Walks every visible candle index and draws a full-height line where the distance
            // from firstIndex is a multiple of the spacing, on secondIndex's side. For example,
            // first 10, second 15 and visible 0..30 draw at 10, 15, 20, 25 and 30, labelled 0, 5,
            // 10, 15 and 20. With isShowFirstPeriodIndex, only index 10 is labelled, and it shows
            // 5.
            int space = secondIndex - firstIndex;
            if (space == 0) return;
            int leftIndex = 0, rightIndex = 0;
            if (!candlestickFactory.GetVisibleAreaIndexSpoce(ref leftIndex, ref rightIndex))
            {
                return;
            }
            // Both bounds zero is treated as no visible candles.
            if (leftIndex == 0 && rightIndex == 0) return;
            bool isRight = firstIndex < secondIndex ? true : false;
            for (int i = leftIndex; i <= rightIndex; i++)
            {
                if (Math.Abs(i - firstIndex) % space != 0) continue;
                if (isRight && i < firstIndex)//划线方向向右,而索引向左,继续
                    continue;
                else if (!isRight && i > firstIndex)
                    continue;
                KNCandlestickData candlestickData = new KNCandlestickData();
                if (!candlestickFactory.GetCandlestickDataByIndexValid(i, ref candlestickData))
                    continue;
                // X is the candle's high point offset by the rectangle's left edge; the label sits
                // 15 px above the bottom.
                int x = candlestickData.high.x + rect.X;
                int y2 = rect.Y + rect.Height;
                g.DrawLine(pen, candlestickData.high.x + rect.X, rect.Y, x, y2);
                // k is signed, so leftward lines get negative labels.
                int k = i - firstIndex;
                if (isShowFirstPeriodIndex)
                {
                    k = space;
                    if (i != firstIndex) continue;
                }
                g.DrawString(k.ToString(), font, ay, x, y2 - 15);
            }
        }
    }
}
