/*
 * Draws a linear regression channel over the candles between two chosen points. It consists of a
 * least-squares line fitted to one sample point per candle's bar, plus two parallel lines shifted
 * so they pass through the highest high and the lowest low. UpdateData runs the fit and rewrites
 * both endpoints' screen positions, snapping their X to the first and last candles. VerifyInScop
 * and Draw then use those endpoints together with hPointyOffset and lPointyOffset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnLinearRegressionLine : KnCustomDraw
    {
        /// <summary>
        /// Checks the two handles within 6.5 px, then the middle, upper and lower lines within 5
        /// px. The upper line sits hPointyOffset pixels higher on screen and the lower line
        /// lPointyOffset pixels lower.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (selected == false) selected = cdData[1].selected = KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (selected == false)
            {
                int type = 0;
                double angle = 0d;
                bool flag = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5d, ref type, ref angle);
                selected = flag && type == 0;
            }
            if (selected == false)
            {
                int type = 0;
                double angle = 0d;
                bool flag = KnFuncHelp.GetPointIsInLine(p, new Point(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y - hPointyOffset), new Point(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y - hPointyOffset), 5d, ref type, ref angle);
                selected = flag && type == 0;
            }
            if (selected == false)
            {
                int type = 0;
                double angle = 0d;
                bool flag = KnFuncHelp.GetPointIsInLine(p, new Point(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y + lPointyOffset), new Point(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y + lPointyOffset), 5d, ref type, ref angle);
                selected = flag && type == 0;
            }
            return selected;
        }

        public override void CheckedDone()
        {
            // The channel is complete at exactly two points.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            KnLinearRegressionLine newKn = new KnLinearRegressionLine();
            newKn.cdColor = this.cdColor;
            newKn.cdBranchLines = this.cdBranchLines;
            newKn.cdData = this.cdData;
            newKn.cdID = this.cdID;
            newKn.cdIndicatorName = this.cdIndicatorName;
            newKn.cdInstrumentID = this.cdInstrumentID;
            newKn.cdNameType = this.cdNameType;
            newKn.cdPeriod = this.cdPeriod;
            newKn.cdSize = this.cdSize;
            newKn.cdStyle = this.cdStyle;
            newKn.cdType = this.cdType;
            newKn.cdUnit = this.cdUnit;
            newKn.valid = this.valid;
            newKn.layer = this.layer;
            newKn.candlestickFactory = this.candlestickFactory;
            newKn.isDone = this.isDone;
            newKn.isLock = this.isLock;
            newKn.cdSpeciality = this.cdSpeciality;
            newKn.cdLineProportion = this.cdLineProportion;
            newKn.ascent = this.ascent;
            newKn.lineStyle = this.lineStyle;
            newKn.isAutoExtend = this.isAutoExtend;
            newKn.isFill = this.isFill;
            newKn.isReversal = this.isReversal;
            newKn.isShowFirstPeriodIndex = this.isShowFirstPeriodIndex;
            newKn.pen = this.pen;
            newKn.ay = this.ay;
            newKn.cdFontName = this.cdFontName;
            newKn.cdFontSize = this.cdFontSize;
            newKn.font = this.font;
            return newKn;
        }

        public override void Draw(Graphics g)
        {
            if (this.isDone)
            {
                this.UpdateData();
                if (this.valid == false) return;
                g.SetClip(this.layer.GetRelativeRectangle(RectangleFlag.Relative));
                // Draws three segments: the fitted line, a copy shifted up by hPointyOffset and a
                // copy shifted down by lPointyOffset.
                g.DrawLine(this.pen, cdData[0].virtualPoint, cdData[1].virtualPoint);
                g.DrawLine(this.pen, new Point(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y - hPointyOffset), new Point(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y - hPointyOffset));
                g.DrawLine(this.pen, new Point(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y + lPointyOffset), new Point(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y + lPointyOffset));
                if (selected == true)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
                    KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                // While the channel is being placed, the first point is converted from time and
                // value to screen coordinates and joined to the base class's virtualPoint.
                IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
                if (Enum.TryParse(cdIndicatorName, out indicatorEnum) == false)
                {
                    return;
                }
                g.SetClip(this.layer.GetRelativeRectangle(RectangleFlag.Relative));
                if (candlestickFactory.GetPointByData(indicatorEnum, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint, ref layer, ref cdData[0].candlestickIndex) == false) return;
                g.DrawLine(pen, cdData[0].virtualPoint, virtualPoint);
            }
        }

        /// <summary>
        /// Recomputes the channel. It sets valid to false if the layer, either endpoint, or any
        /// candle in between cannot be resolved.
        /// </summary>
        public override void UpdateData()
        {
            IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
            if (Enum.TryParse(cdIndicatorName, out indicatorEnum) == false) return;
            KnMapLayer linkLayer = candlestickFactory.GetLayerByIndicator(indicatorEnum);
            if (linkLayer == null)
            {
                this.valid = false;
                return;
            }
            this.layer = linkLayer;
            // Each endpoint is converted from time and value only until a conversion succeeds.
            // After that, candlestickIsReady keeps the stored screen point and index.
            if (cdData[0].candlestickIsReady == false) cdData[0].candlestickIsReady = candlestickFactory.GetPointByData(indicatorEnum, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint, ref layer, ref cdData[0].candlestickIndex);
            if (cdData[1].candlestickIsReady == false) cdData[1].candlestickIsReady = candlestickFactory.GetPointByData(indicatorEnum, cdData[1].xTime, cdData[1].yValue, ref cdData[1].virtualPoint, ref layer, ref cdData[1].candlestickIndex);
            // When both points fall on the same candle, it returns at once and leaves valid and
            // the earlier endpoints as they are.
            if (cdData[0].candlestickIndex == cdData[1].candlestickIndex) return;
            if (!cdData[0].candlestickIsReady || !cdData[1].candlestickIsReady)
            {
                this.valid = false;
                return;
            }
            int beginIndex = 0;
            int endIndex = 0;
            // reverse records that cdData[1] is the earlier candle, so the X snapping below writes
            // to the correct entry.
            bool reverse = false;
            if (cdData[0].candlestickIndex < cdData[1].candlestickIndex)
            {
                beginIndex = cdData[0].candlestickIndex;
                endIndex = cdData[1].candlestickIndex;
            }
            else
            {
                beginIndex = cdData[1].candlestickIndex;
                endIndex = cdData[0].candlestickIndex;
                reverse = true;
            }

            double x = 0;
            double y = 0;
            Point h = new Point(0, 0);
            Point l = new Point(0, 0);
            List<PointF> points = new List<PointF>();
            for (int i = beginIndex; i <= endIndex; i++)
            {
                KNCandlestickData candlestickData = new KNCandlestickData();
                if (candlestickFactory.GetCandlestickDataByIndexValid(i, ref candlestickData))
                {
                    int top = candlestickData.bar.position.y;
                    // The sample Y is the bar's y, increased by the bar height when the open is
                    // above the close. The running sums of X and Y feed the means.
                    if (KnFuncHelp.CompareDouble(candlestickData.value.open, candlestickData.value.close) == CompareResult.GT) top += candlestickData.bar.size.h;
                    x = x + candlestickData.high.x;
                    y = y + top;
                    // Fitted values are later measured up from the layer's bottom, so a larger y
                    // is higher. h keeps the high with the largest y and l keeps the low with the
                    // smallest y, and a y of 0 is treated as not yet set.
                    if (h.Y == 0 || h.Y < candlestickData.high.y) h = new Point(candlestickData.high.x, candlestickData.high.y);
                    if (l.Y == 0 || l.Y > candlestickData.low.y) l = new Point(candlestickData.low.x, candlestickData.low.y);
                    // Endpoint X is snapped to the high's x of the first and last candles in the
                    // range.
                    if (i == beginIndex)
                    {
                        if (reverse)
                            cdData[1].virtualPoint.X = candlestickData.high.x;
                        else
                            cdData[0].virtualPoint.X = candlestickData.high.x;
                    }
                    if (i == endIndex)
                    {
                        if (reverse)
                            cdData[0].virtualPoint.X = candlestickData.high.x;
                        else
                            cdData[1].virtualPoint.X = candlestickData.high.x;
                    }

                    points.Add(new Point(candlestickData.high.x, top));
                }
                else
                {
                    // A single candle that fails to load makes the whole channel invalid.
                    this.valid = false;
                    return;
                }
            }

            #region 计算平均数
            // The means are taken over at least two samples, because the two indices differ and
            // every candle in the range had to load.
            x = x / points.Count;
            y = y / points.Count;
            #endregion
            #region 计算Σ(xi-x)(yi-y)与Σ(xi-x)²
            double _beginIndex = 0;
            double _y = 0;
            for (int i = 0; i < points.Count; i++)
            {
                _beginIndex = _beginIndex + (points[i].X - x) * (points[i].Y - y);
                _y = _y + (points[i].X - x) * (points[i].X - x);
            }
            #endregion
            #region 计算a和b
            // Slope a = Σ(xi−x̄)(yi−ȳ) / Σ(xi−x̄)² and intercept b = ȳ − a·x̄. For example,
            // samples (0,10), (10,20) and (20,30) give x̄ 10, ȳ 20 and both sums 200, so a = 1 and
            // b = 10.
            double a = _beginIndex / _y;
            double b = y - a * x;
            #endregion
            #region 换算成坐标数值
            Rectangle rect = linkLayer.GetRelativeRectangle(RectangleFlag.Relative);
            // Screen Y is the layer's bottom minus the fitted value. Continuing the example, a
            // layer at Y 0 that is 100 high puts x = 20 at 100 − 30 = 70. X is moved into screen
            // space by adding the layer's left edge.
            cdData[0].virtualPoint.Y = rect.Y + rect.Height - (int)(b + a * cdData[0].virtualPoint.X);
            cdData[1].virtualPoint.Y = rect.Y + rect.Height - (int)(b + a * cdData[1].virtualPoint.X);
            cdData[0].virtualPoint.X = cdData[0].virtualPoint.X + rect.X;
            cdData[1].virtualPoint.X = cdData[1].virtualPoint.X + rect.X;

            // Each offset is the vertical distance from the fitted line to the highest high, or
            // down to the lowest low, measured at that point's own x. This makes the shifted lines
            // pass through those two points.
            hPointyOffset = h.Y - (int)(b + a * h.X);
            lPointyOffset = (int)(b + a * l.X) - l.Y;
            #endregion

            this.valid = true;
        }

        /// <summary>
        /// Pixel shifts for the upper and lower channel lines. They stay zero until UpdateData
        /// first reaches the fit, and Copy does not carry them over.
        /// </summary>
        private int hPointyOffset = 0;
        private int lPointyOffset = 0;

        public KnLinearRegressionLine()
        {
        }
    }
}
