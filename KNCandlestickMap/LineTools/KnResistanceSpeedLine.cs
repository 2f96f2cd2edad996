/*
 * Draws a resistance speed figure from two anchors. It has the rectangle the anchors span, a line
 * from the first anchor through the second and one more line from the first anchor for each
 * selected branch ratio. Each line ends where it meets the layer rectangle, and text shows the
 * angle, candle count and price change. The figure assumes the second anchor is not left of the
 * first. DataPointChange pulls the end point back to the start's X and time, Draw skips a finished
 * shape that still breaks this, and the preview clamps the pointer. VerifyInScop tests the
 * anchors, the rectangle edges and then the ratio lines, and these helpers report through the
 * shared selected field.
 */
using System;
using System.Linq;

using DorriVik;
using DorriVik.KnCandlestick;
using System.Drawing;

namespace KNCandlestickMap.LineTools
{
    public class KnResistanceSpeedLine:KnCustomDraw
    {
        public KnResistanceSpeedLine()
            : base()
        {
            base.cdSpeciality = 2;
        }

        public override bool VerifyInScop(Point p)
        {
            // Anchors first. A loop that finds no hit leaves selected false, which
            // CheckPointInRectangle depends on.
            foreach (var t in cdData)
            {
                t.selected = selected = (KnFuncHelp.GetLineSpace(t.virtualPoint.X, t.virtualPoint.Y,
                p.X, p.Y) <= 6.5);
                if (selected)
                    return selected;
            }
            // Both helpers return the selected field they have just set.
            if (CheckPointInRectangle(p, cdData[0].virtualPoint, cdData[1].virtualPoint))
                return selected;
            else if (CheckPointInGannProportionLine(p))
                return selected;
            else
                return false;
        }

        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            return new KnResistanceSpeedLine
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

        /// <summary>
        /// 由点改变时触发
        /// </summary>
        /// <param name="index">0：起始点，1：终点</param>
        public override void DataPointChange(int index)
        {
            // Runs only once both anchors exist.
            if (cdData.Count < 2)
                return;

            //终点在起始点左边
            if (cdData[0].xTime > cdData[1].xTime)
            {
                //只改变X轴
                cdData[1].virtualPoint.X = cdData[0].virtualPoint.X;
                cdData[1].xTime = cdData[0].xTime;
                // Marking the end point not ready makes it be resolved again from the copied time.
                cdData[1].candlestickIsReady = false;
            }
        }

        public override void Draw(Graphics g)
        {
            if (isDone)
            {
                //通过两点绘制一条竖直对角制作阻力速度线
                UpdateData();

                if (!valid)
                    return;

                Point tempP1 = cdData[0].virtualPoint, tempP2 = cdData[1].virtualPoint;

                // A finished shape is skipped while its end anchor is left of the start.
                if (tempP2.X < tempP1.X)
                    return;

                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                DrawResistanceSpeedLine(g, tempP1, tempP2);

                DrawLabel(g, tempP1, tempP2);

                if (!selected)
                    return;

                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                Point tempP1 = cdData[0].virtualPoint, tempP2 = virtualPoint;

                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                // When the pointer is left of the start, its X is clamped to the start's X in both
                // the local copy and the shape's virtualPoint. Only a plain line is drawn then.
                bool reversal = tempP2.X < tempP1.X;
                if (reversal)
                {
                    tempP2.X = cdData[0].virtualPoint.X;
                    virtualPoint.X = cdData[0].virtualPoint.X;
                }

                //画一条正在绘制的线段M
                long xTime = 0;
                double yValue = 0;
                IndicatorEnum index = IndicatorEnum.KnIndicatorCandlestick;

                // The pointer makes a round trip through the data: it is converted to a time and
                // value, then back to a screen point. tempP2 therefore lands on a candle position
                // and gives that candle's index.
                if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref index, ref xTime, ref yValue))
                    return;

                int nowCandlestickIndex = 0;
                if (!candlestickFactory.GetPointByData(index, xTime, yValue, ref tempP2, ref layer, ref nowCandlestickIndex))
                    return;

                int c1index = 0;
                // The first anchor is resolved again and its candle index stored. DrawLabel's
                // finished-shape path also reads that index.
                if (!candlestickFactory.GetPointByData(index, cdData[0].xTime, cdData[0].yValue, 
                    ref cdData[0].virtualPoint, ref layer, ref c1index))
                    return;
                tempP1 = cdData[0].virtualPoint;
                cdData[0].candlestickIndex = c1index;
                if (reversal)
                {
                    g.DrawLine(pen, tempP1, tempP2);
                }
                else
                {
                    DrawResistanceSpeedLine(g, tempP1, tempP2);
                }

                // The preview label uses the live index difference and value difference instead of
                // cdData[1].
                DrawLabel(g, tempP1, tempP2, false, nowCandlestickIndex - c1index, yValue - cdData[0].yValue);
            }
        }

        private void DrawLabel(Graphics g, Point p1, Point p2, bool data1isReady = true, int tempPeriodCount = 0, double yDiff = 0.0)
        {
            Rectangle tempR = new Rectangle(p1.X - 150, p1.Y - 27, 150, 15);

            // Angle in degrees of the p1→p2 line, without sign. Example: p1 (0,0) and p2
            // (100,-100) give atan2 = −45°, shown as 45.00°.
            double a = Math.Abs(180.0 * Math.Atan2((double)(p2.Y - p1.Y), (double)(p2.X - p1.X)) / Math.PI);

            int candlestickCount = 0;
            double priceDiff = 0.0;
            if (data1isReady)
            {
                // The count is inclusive: indices 10 and 14 give 5 candles.
                candlestickCount = cdData[1].candlestickIndex - cdData[0].candlestickIndex + 1;
                priceDiff = cdData[1].yValue - cdData[0].yValue;
            }
            else
            {
                candlestickCount = tempPeriodCount + 1;
                priceDiff = yDiff;
            }

            StringFormat CenterOfAlignment = new StringFormat();
            CenterOfAlignment.Alignment = StringAlignment.Far;
            g.DrawString("角度(" + a.ToString("0.00") + "°)", font, ay, tempR, CenterOfAlignment);

            tempR = new Rectangle(p1.X - 200, p1.Y - 10, 200, 15);
            g.DrawString("周期(" + candlestickCount.ToString() + ") 价位变动(" + priceDiff.ToString(cdStrFormat) + ")", font, ay, tempR, CenterOfAlignment);
        }

        /// <summary>
        /// 通过两点绘制一条竖直对角制作阻力速度线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        private void DrawResistanceSpeedLine(Graphics g, Point ip1, Point ip2)
        {
            Point vertexP1 = new Point(ip1.X, ip2.Y);
            Point vertexP2 = new Point(ip2.X, ip1.Y);

            // The rectangle origin is the upper corner on ip1's X. The width ip2.X − ip1.X assumes
            // ip2 is not left of ip1.
            if (ip2.Y > ip1.Y)
            {
                g.DrawRectangle(pen, new Rectangle(ip1, new Size(ip2.X - ip1.X, ip2.Y - ip1.Y)));
            }
            else
            {
                g.DrawRectangle(pen, new Rectangle(vertexP1, new Size(ip2.X - ip1.X, ip1.Y - ip2.Y)));
            }

            //P1vertexP2 - P1P2
            DrawProportionVertical(g, ip1, ip2, 1.0f);

            // Ratio 1.0 above is the line through ip2 itself. Further lines are drawn only for
            // branch lines whose isSelected is set.
            foreach (var t in cdBranchLines)
            {
                if (!t.isSelected)
                    continue;

                DrawProportionVertical(g, ip1, ip2, t.branchRatio);
            }
        }

        private void DrawProportionVertical(Graphics g, Point ip1, Point ip2, float average)
        {
            // The target lies on ip2's vertical at ip1.Y + (ip2.Y − ip1.Y)·ratio, rounded up.
            // Example: ip1 (100,200), ip2 (300,100) and ratio 0.5 give (300,150).
            Point p = new Point(ip2.X, (int)Math.Ceiling(ip1.Y + ((ip2.Y - ip1.Y) * average)));
            Point intersection = new Point(0, 0);

            bool success = KnFuncHelp.GetRectLineIntersectionPoint(layer.GetRelativeRectangle(RectangleFlag.Relative), ip1, p, ref intersection);
            
            if (success)
            {
                // Drawn from ip1 to the intersection the helper reports with the layer rectangle;
                // no line is drawn when it finds none.
                g.DrawLine(pen, ip1, intersection);
            }
        }

        private bool CheckPointInGannProportionLine(Point p)
        {
            Point ip1 = cdData[0].virtualPoint;
            Point ip2 = cdData[1].virtualPoint;

            // Tests the same ratios that are drawn: 1.0 and every selected branch ratio.
            if (CheckPointInGannVerticalProportionLine(p, ip1, ip2, 1.0f))
                return selected;

            foreach (var t in cdBranchLines)
            {
                if (!t.isSelected)
                    continue;

                if (CheckPointInGannVerticalProportionLine(p, ip1, ip2, t.branchRatio)) { return selected; }
            }

            return false;
        }

        private bool CheckPointInGannVerticalProportionLine(Point p, Point ip1, Point ip2, float average)
        {
            int pointInr = 0;
            double ave = 0E-15;
            //P1P2 - P1vertexP2
            Point vertexP = new Point(ip2.X, (int)Math.Ceiling(ip1.Y + ((ip2.Y - ip1.Y) * average)));
            // Uses the same vertex formula as DrawProportionVertical, so hit tests match the drawn
            // lines. Codes 0 or 2 are accepted within 5 pixels.
            selected = KnFuncHelp.GetPointIsInLine(p, ip1, vertexP, 5, ref pointInr, ref ave) && (pointInr == 2 || pointInr == 0);
            if (selected)
                return selected;
            return false;
        }

        private bool CheckPointInRectangle(Point p, Point ip1, Point ip2)
        {
            // Horizontal edges: the point must be within 5 pixels of either anchor's Y and between
            // the anchors' X values, which assumes ip1.X ≤ ip2.X.
            if (Math.Abs(p.Y - ip1.Y) < 5 || Math.Abs(p.Y - ip2.Y) < 5)
            {
                selected = p.X >= ip1.X && p.X <= ip2.X;
            }
            if (selected)
                return selected;

            //选中subP2BRect的两条竖边
            if (Math.Abs(p.X - ip1.X) < 5 || Math.Abs(p.X - ip2.X) < 5)
            {
                // Vertical edges: the point must be within 5 pixels of either anchor's X and
                // between the two Y values, in either order.
                selected = (ip1.Y < ip2.Y) ? p.Y >= ip1.Y && p.Y <= ip2.Y : p.Y >= ip2.Y && p.Y <= ip1.Y;
            }
            if (selected)
                return selected;
            return false;
        }
    }
}
