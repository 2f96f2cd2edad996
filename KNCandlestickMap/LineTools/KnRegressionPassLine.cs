/*
 * Draws a linear regression channel over the candles between two anchors. The centre line is
 * fitted by least squares through one body edge of each candle, and two parallel lines are shifted
 * up to the highest high and down to the lowest low. UpdateData does the fitting: it resolves the
 * anchors to candle indices and reads every candle in the inclusive range. It then snaps the
 * anchors' X to the first and last candle, sets their Y from the fitted line and stores the
 * channel offsets in two fields. VerifyInScop and Draw both use those anchors and offsets, so hit
 * testing sees the geometry from the last UpdateData. A missing layer, an unresolved anchor or a
 * missing candle sets valid to false, and Draw then draws nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;

namespace KNCandlestickMap.LineTools
{
    public class KnRegressionPassLine : KnCustomDraw
    {
        /// <summary>
        /// Pixel distance from the centre line up to the highest high, measured at that candle's X.
        /// It is subtracted from the screen Y to place the upper line.
        /// </summary>
        private int hPointyOffset = 0;
        /// <summary>
        /// Pixel distance from the centre line down to the lowest low, measured at that candle's X.
        /// It is added to the screen Y to place the lower line.
        /// </summary>
        private int lPointyOffset = 0;

        public override bool VerifyInScop(Point p)
        {
            // Anchors are tested first. A hit here does not return; it skips the line tests below,
            // because each of them runs only while selected is false.
            cdData[0].selected = selected = (KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y,
                p.X, p.Y) <= 6.5);
            if (!selected)
            {
                cdData[1].selected = selected = (KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y,
                p.X, p.Y) <= 6.5);
            }

            Point A = new Point(0, 0);
            Point B = new Point(0, 0);
            // A is the anchor with the smaller X and B the other, matching the order Draw uses for
            // the same three lines.
            if (cdData[0].virtualPoint.X < cdData[1].virtualPoint.X)
            {
                A = cdData[0].virtualPoint;
                B = cdData[1].virtualPoint;
            }
            else
            {
                A = cdData[1].virtualPoint;
                B = cdData[0].virtualPoint;
            }

            //存在标记收盘线
            if (!selected)
            {
                int i = 0;
                double average = 0E-15;
                bool success = KnFuncHelp.GetPointIsInLine(p, A, B, 5, ref i, ref average);
                // Codes 0 and 2 from GetPointIsInLine are accepted within 5 pixels, the same rule
                // used for the two offset lines.
                selected = success && (i == 2 || i == 0);
            }

            //存在最高线
            if (!selected)
            {
                int i = 0;
                double average = 0E-15;
                // Upper line: both ends are moved up by hPointyOffset.
                bool success = KnFuncHelp.GetPointIsInLine(p, new Point(A.X, A.Y - hPointyOffset), new Point(B.X, B.Y - hPointyOffset), 5, ref i, ref average);
                selected = success && (i == 2 || i == 0);
            }

            //存在最低线
            if (!selected)
            {
                int i = 0;
                double average = 0E-15;
                // Lower line: both ends are moved down by lPointyOffset.
                bool success = KnFuncHelp.GetPointIsInLine(p, new Point(A.X, A.Y + lPointyOffset), new Point(B.X, B.Y + lPointyOffset), 5, ref i, ref average);
                selected = success && (i == 2 || i == 0);
            }

            return selected;
        }

        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            return new KnRegressionPassLine
            {
                cdColor = this.cdColor,
                cdBranchLines = this.cdBranchLines,
                cdData = this.cdData,
                cdID = this.cdID,
                cdIndicatorName = this.cdIndicatorName,
                cdInstrumentID = this.cdInstrumentID,
                cdNameType = this.cdNameType,
                cdPeriod = this.cdPeriod,
                cdSize = this.cdSize,
                cdStyle = this.cdStyle,
                cdType = this.cdType,
                cdUnit = this.cdUnit,
                valid = this.valid,
                layer = this.layer,
                candlestickFactory = this.candlestickFactory,

                isDone = this.isDone,
                isLock = this.isLock,
                cdSpeciality = this.cdSpeciality,
                cdLineProportion = this.cdLineProportion,
                ascent = this.ascent,
                lineStyle = this.lineStyle,
                isAutoExtend = this.isAutoExtend,
                isFill = this.isFill,
                isReversal = this.isReversal,
                isShowFirstPeriodIndex = this.isShowFirstPeriodIndex,
                pen = this.pen,
                ay = this.ay,
                cdFontName = this.cdFontName,
                cdFontSize = this.cdFontSize,
                font=this.font
            };
        }

        public override void Draw(Graphics g)
        {
            if (isDone)
            {
                // UpdateData runs only for finished shapes; the preview branch resolves the first
                // anchor itself.
                UpdateData();

                if (!valid)
                    return;

                Rectangle newRect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                Point p = new Point(0, 0);

                Point A = new Point(0, 0);
                Point B = new Point(0, 0);

                if (cdData[0].virtualPoint.X < cdData[1].virtualPoint.X)
                {
                    A = cdData[0].virtualPoint;
                    B = cdData[1].virtualPoint;
                }
                else
                {
                    A = cdData[1].virtualPoint;
                    B = cdData[0].virtualPoint;
                }

                // Each line is drawn from its left point to the intersection point the helper
                // reports against the layer rectangle. A line is skipped when there is no
                // intersection.
                if (KnFuncHelp.GetRectLineIntersectionPoint(newRect, A, B, ref p))
                {
                    g.DrawLine(pen, A, p);
                }

                if (KnFuncHelp.GetRectLineIntersectionPoint(newRect, new Point(A.X, A.Y - hPointyOffset), new Point(B.X, B.Y - hPointyOffset), ref p))
                {
                    g.DrawLine(pen, new Point(A.X, A.Y - hPointyOffset), p);
                }

                if (KnFuncHelp.GetRectLineIntersectionPoint(newRect, new Point(A.X, A.Y + lPointyOffset), new Point(B.X, B.Y + lPointyOffset), ref p))
                {
                    g.DrawLine(pen, new Point(A.X, A.Y + lPointyOffset), p);
                }

                if (!selected)
                    return;
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 
                    13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 
                    13, cdColor);
            }
            else if (cdData.Count != 0)
            {
                IndicatorEnum tempir = IndicatorEnum.KnIndicatorCandlestick;

                // An indicator name that does not parse stops the preview without drawing.
                if (!System.Enum.TryParse<IndicatorEnum>(cdIndicatorName, out tempir))
                    return;

                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // The first anchor's screen point is recomputed from its time and value on every
                // preview frame, so it reflects the layer's current mapping.
                if (!candlestickFactory.GetPointByData(tempir, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint,
                    ref layer, ref cdData[0].candlestickIndex)) { return; }
                //画一条正在绘制的线段M
                g.DrawLine(pen, cdData[0].virtualPoint, this.virtualPoint);
            }
        }

        public override void UpdateData()
        {
            IndicatorEnum tempir = IndicatorEnum.KnIndicatorCandlestick;
            // An unparsable indicator name returns with valid and the anchors unchanged.
            if (!System.Enum.TryParse<IndicatorEnum>(cdIndicatorName, out tempir))
                return;

            KnMapLayer tempLayer = candlestickFactory.GetLayerByIndicator(tempir);
            if (tempLayer == null)
            {
                valid = false;
                return;
            }
            // The layer is replaced here and can also be updated through the ref arguments below.
            layer = tempLayer;
            // candlestickIsReady caches the lookup, so an anchor is resolved from time and value
            // only until one lookup succeeds.
            if (!cdData[0].candlestickIsReady)
            {
                cdData[0].candlestickIsReady = candlestickFactory.GetPointByData(tempir, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint,
                    ref layer, ref cdData[0].candlestickIndex);
            }

            if (!cdData[1].candlestickIsReady)
            {
                cdData[1].candlestickIsReady = candlestickFactory.GetPointByData(tempir, cdData[1].xTime, cdData[1].yValue, ref cdData[1].virtualPoint,
                    ref layer, ref cdData[1].candlestickIndex);
            }

            // When both anchors are on the same candle, this returns before the fit, leaving valid
            // and the anchor points as they were. A single candle would make the denominator _B
            // zero.
            if (cdData[0].candlestickIndex == cdData[1].candlestickIndex)
                return;

            if (!cdData[0].candlestickIsReady || !cdData[1].candlestickIsReady)
            {
                valid = false;
                return;
            }

            //确保A在B的左边
            int i1 = 0;
            int i2 = 0;
            bool reversal = false;

            // i1..i2 is the inclusive index range in ascending order. reversal records that anchor
            // 1 is the left one, so the snapped X values go back to the right anchors.
            if (cdData[0].candlestickIndex < cdData[1].candlestickIndex)
            {
                i1 = cdData[0].candlestickIndex;
                i2 = cdData[1].candlestickIndex;
            }
            else
            {
                i1 = cdData[1].candlestickIndex;
                i2 = cdData[0].candlestickIndex;
                reversal = true;
            }

            double average_x = 0;
            double average_y = 0;
            Point maxP = new Point(0, 0);
            Point minP = new Point(0, 0);

            List<PointF> pList = new List<PointF>();
            for (int i = i1; i <= i2; i++)
            {
                KNCandlestickData candlestickData = new KNCandlestickData();
                if (candlestickFactory.GetCandlestickDataByIndexValid(i, ref candlestickData))
                {
                    // Each candle adds one point: its high's X, and the body edge bar.position.y
                    // shifted by the body height when open is greater than close.
                    int pointy = candlestickData.bar.position.y;

                    if (KnFuncHelp.CompareDouble(candlestickData.value.open, candlestickData.value.close) == CompareResult.GT)
                        pointy += candlestickData.bar.size.h;

                    average_x += candlestickData.high.x;
                    average_y += pointy;
                    // maxP and minP keep the candle with the largest high.y and the one with the
                    // smallest low.y. A Y of 0 stands for not yet set.
                    if (maxP.Y == 0 || maxP.Y < candlestickData.high.y)
                        maxP = new Point(candlestickData.high.x, candlestickData.high.y);
                    if (minP.Y == 0 || minP.Y > candlestickData.low.y)
                        minP = new Point(candlestickData.low.x, candlestickData.low.y);

                    if (i == i1)
                    {
                        if (reversal)
                            cdData[1].virtualPoint.X = candlestickData.high.x;
                        else
                            cdData[0].virtualPoint.X = candlestickData.high.x;
                    }

                    if (i == i2)
                    {
                        if (reversal)
                            cdData[0].virtualPoint.X = candlestickData.high.x;
                        else
                            cdData[1].virtualPoint.X = candlestickData.high.x;
                    }

                    pList.Add(new Point(candlestickData.high.x, pointy));
                }
                else
                {
                    // One missing candle invalidates the whole channel, even if the others were
                    // found.
                    valid = false;
                    return;
                }
            }

            // Mean over pList; here i1 < i2 and every candle was added, so there are at least two
            // points.
            average_x /= (double)pList.Count;
            average_y /= (double)pList.Count;
            // The slope is _m = Σ(dx·dy)/Σ(dx²) and the intercept is _c = ȳ − _m·x̄. Example:
            // points (0,10), (10,20) and (20,30) give x̄=10, ȳ=20, _A=200 and _B=200, so _m=1 and
            // _c=10.
            double _A = 0, _B = 0;
            double Ty = 0;
            for (int j = 0; j < pList.Count; j++)
            {
                Ty = pList[j].Y - average_y;
                _A += ((pList[j].X - average_x) * Ty);
                _B += ((pList[j].X - average_x) * (pList[j].X - average_x));
            }

            double _m = _A / _B;
            double _c = average_y - (_m * average_x);
            Rectangle offsetRect = tempLayer.GetRelativeRectangle(RectangleFlag.Relative);
            // The fitted value is subtracted from the layer rectangle's bottom edge, so the fit's
            // y axis grows upward from that edge; X then gets the rectangle's left offset.
            // Example: with the line above, offsetRect (5,0,…,300) and anchor X 20, Y becomes
            // 300−30=270 and X becomes 25.
            cdData[0].virtualPoint.Y = offsetRect.Y + offsetRect.Height - (int)(_c + _m * cdData[0].virtualPoint.X);
            cdData[1].virtualPoint.Y = offsetRect.Y + offsetRect.Height - (int)(_c + _m * cdData[1].virtualPoint.X);
            cdData[0].virtualPoint.X += offsetRect.X;
            cdData[1].virtualPoint.X += offsetRect.X;

            // Both offsets are taken in the fit's upward axis before any conversion: the highest
            // high above the line and the lowest low below it. Each is positive when its extreme
            // lies outside the line.
            hPointyOffset = maxP.Y - (int)(_c + _m * maxP.X);
            lPointyOffset = (int)(_c + _m * minP.X) - minP.Y;

            valid = true;
        }
    }
}
