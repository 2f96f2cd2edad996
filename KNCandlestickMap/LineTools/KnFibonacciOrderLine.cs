/*
 * Draws a time study anchored at one chart point: vertical lines go on candles whose offset from
 * the anchor candle is a Fibonacci number (0, 1, 2, 3, 5, 8, ...), and each line is labelled with
 * that offset. Draw walks the visible candle range once and advances a Fibonacci pair in step with
 * it. Each matching index goes to DrawLineByCandlestickIndex, which draws the line and records it
 * in fLine. VerifyInScop hit-tests against those records, so selection reflects the most recent
 * Draw. While the tool is still being placed, only a vertical guide that follows the cursor is
 * drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 斐波那契时钟线
    /// </summary>
    public class KnFibonacciOrderLine : KnCustomDraw
    {
        /// <summary>
        /// Counts the lines produced by the current Draw pass. It is reset to zero at the start of
        /// each finished-state draw and may pass 14, but only slots 0 to 14 are stored.
        /// </summary>
        private int useIndex = 0;
        /// <summary>
        /// Line records from the last drawing, used for hit testing. Slots are reused between
        /// passes and marked invalid before each redraw, so stale entries are skipped.
        /// </summary>
        private KnLineData[] fLine = new KnLineData[15];

        public override bool VerifyInScop(Point p)
        {
            foreach (var item in cdData)
            {
                // A point within 6.5 px of the anchor handle wins before any line test below.
                selected = item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // Every line lies at or right of the anchor, so a point more than 5 px left of it
            // cannot hit any line.
            if (cdData[0].virtualPoint.X - 5 > p.X)
            {
                return false;
            }
            else
            {
                foreach (var item in fLine)
                {
                    if (item == null || !item.valid)
                        continue;
                    // The lines are vertical, so only the horizontal distance to the line's X
                    // matters.
                    selected = Math.Abs(item.p1.X - p.X) <= 5;
                    if (selected)
                    {
                        return selected;
                    }
                }
            }
            return false;
        }
        public override void CheckedDone()
        {
            // One placed point completes the tool.
            isDone = cdData.Count() == 1;
        }
        public override KnCustomDraw Copy()
        {
            return new KnFibonacciOrderLine()
            {
                cdColor = cdColor,
                cdBranchLines = cdBranchLines,
                cdData = cdData,
                cdID = cdID,
                cdIndicatorName = cdIndicatorName,
                cdInstrumentID = cdInstrumentID,
                cdNameType = cdNameType,
                cdPeriod = cdPeriod,
                cdSize = cdSize,
                cdStyle = cdStyle,
                cdType = cdType,
                cdUnit = cdUnit,
                valid = valid,
                layer = layer,
                candlestickFactory = candlestickFactory,
                isDone = isDone,
                isLock = isLock,
                cdSpeciality = cdSpeciality,
                cdLineProportion = cdLineProportion,
                ascent = ascent,
                lineStyle = lineStyle,
                isAutoExtend = isAutoExtend,
                isFill = isFill,
                isReversal = isReversal,
                isShowFirstPeriodIndex = isShowFirstPeriodIndex,
                pen = pen,
                ay = ay,
                cdFontName = cdFontName,
                cdFontSize = cdFontSize,
                font = font,
            };
        }
        public override void Draw(Graphics g)
        {
            base.UpdateData();
            if (isDone)
            {
                foreach (var item in fLine)
                {
                    if (item != null)
                    {
                        // Invalidate the last pass's records so VerifyInScop ignores lines that
                        // are no longer drawn.
                        item.valid = false;
                    }
                }
                useIndex = 0;
                if (!valid)
                    return;
                var viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(viewrect);
                int si = 0, ei = 0;
                if (!candlestickFactory.GetVisibleAreaIndexSpoce(ref si, ref ei))
                {
                    return;
                }
                // Convert the visible index range into offsets from the anchor candle. Example:
                // anchor index 100 and visible 95..110 give si = -5 and ei = 10, which clamp to 0
                // and 10.
                si -= cdData[0].candlestickIndex;
                ei -= cdData[0].candlestickIndex;
                if (si < 0) si = 0;
                if (ei < 0) ei = 0;
                // Both offsets clamped to zero, for example when the whole visible range lies left
                // of the anchor, so nothing is drawn.
                if (si == 0 && ei == 0) return;
                int max = si, first = 0, second = 1;
                // Advance the pair (first, second) from (0, 1) until second reaches si, and draw
                // si itself if it is a Fibonacci number. In the example si = 0 equals first, so
                // the anchor line labelled 0 is drawn and the pair stays (0, 1).
                if (IndexInFibonacci(ref first, ref second, max))
                {
                    DrawLineByCandlestickIndex(max + cdData[0].candlestickIndex, g, viewrect);
                }
                // The pair advances only when i passes second. Continuing the example, i = 1, 2,
                // 3, 5 and 8 are drawn, while 4, 6, 7, 9 and 10 are skipped.
                for (int i = si + 1; i <= ei; i++)
                {
                    // Between two Fibonacci numbers nothing is drawn.
                    if (i < second)
                    {

                    }
                    else if (i == second)
                    {
                        DrawLineByCandlestickIndex(i + cdData[0].candlestickIndex, g, viewrect);
                    }
                    else if (i > second)
                    {
                        int temp = first + second;
                        first = second;
                        second = temp;
                        if (second < i)
                        {
                            FibonacciIncrease(ref first, ref second, i);
                        }
                        if (i == second)
                        {
                            DrawLineByCandlestickIndex(i + cdData[0].candlestickIndex, g, viewrect);
                        }
                    }
                }
            }
            else
            {
                if (cdData.Count == 0)
                {
                    long id = 0;
                    double value = 0;
                    IndicatorEnum ie = IndicatorEnum.KnIndicatorCandlestick;
                    // Before the point is placed, the guide is drawn only when the cursor maps to
                    // chart data. That call also sets layer to the panel found.
                    if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref ie, ref id, ref value))
                    {
                        return;
                    }
                    var viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                    g.SetClip(viewrect);
                    g.DrawLine(pen, new Point(virtualPoint.X, viewrect.Y), new Point(virtualPoint.X, viewrect.Y + viewrect.Height));
                }
            }
        }
        /// <summary>
        /// 获取下一斐波那契值
        /// </summary>
        /// <param name="first">传入两个斐波那契数，传出其中较大的值与下一个斐波那契数值</param>
        /// <param name="second"></param>
        /// <param name="value">下一个斐波那契数上限</param>
        private void FibonacciIncrease(ref int first, ref int second, int value)
        {
            // Steps the pair until second is at least value. For example, (2, 3) with value 7
            // becomes (3, 5) and then (5, 8).
            int temp = first + second;
            first = second;
            second = temp;
            if (temp < value)
            {
                FibonacciIncrease(ref first, ref second, value);
            }
        }

        private void DrawLineByCandlestickIndex(int index, Graphics g, Rectangle rect)
        {
            KNCandlestickData candle = new KNCandlestickData();
            candlestickFactory.GetCandlestickDataByIndexValid(index, ref candle);
            KnLineData line = new KnLineData();
            // candle.high.x is shifted by the view rectangle's X, so it is used as relative to
            // that rectangle. The line spans the view's full height.
            line.p1 = new Point(candle.high.x + rect.X, rect.Y);
            line.p2 = new Point(candle.high.x + rect.X, rect.Y + rect.Height);
            line.valid = true;
            g.DrawLine(pen, line.p1, line.p2);
            // The label is the candle offset from the anchor, drawn 15 px above the bottom of the
            // view.
            g.DrawString(Math.Abs(index - cdData[0].candlestickIndex).ToString(), font, ay, line.p2.X, line.p2.Y - 15);
            // Only the first 15 lines of a pass are kept for hit testing. Later lines are still
            // drawn.
            if (useIndex <= 14)
                fLine[useIndex] = line;
            useIndex++;
        }
        /// <summary>
        /// 判断intdex是否是斐波那契数
        /// </summary>
        /// <param name="first">传入两个斐波那契数，传出其中较大的值与下一个斐波那契数值</param>
        /// <param name="second"></param>
        /// <param name="value">需要判断的值</param>
        private bool IndexInFibonacci(ref int first, ref int second, int value)
        {
            // The pair comes in as the caller's current pair. A value equal to either member
            // returns true without advancing.
            if (value == first || value == second)
            {
                return true;
            }
            for (int i = 0; i < 100; i++)
            {
                int temp = first + second;
                first = second;
                second = temp;
                // Going past value means it is not a Fibonacci number. The pair is left with
                // second just above value, which Draw's loop continues from.
                if (temp > value)
                {
                    return false;
                }
                else if (temp == value)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Holds the endpoints of one drawn vertical line and whether it belongs to the latest Draw
    /// pass.
    /// </summary>
    public class KnLineData
    {
        public Point p1;
        public Point p2;
        public bool valid = false;
    }
}
