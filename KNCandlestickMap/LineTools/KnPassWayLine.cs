/*
 * Draws a parallel-channel tool on a candlestick layer. Two clicks set a main line (points 0 and
 * 1) and a third click sets a point on the parallel line (point 2). DoneFollowUp then appends
 * points 3 and 4, the parallel line's ends at the X positions of points 0 and 1. DataPointChange
 * keeps that line at the main line's slope when a point moves, and PassWayLineMouseMove drags it
 * through point 2. Draw stores the main line's left and right ends in maplPoint and maprPoint, and
 * VerifyInScop reuses them to hit-test branch lines, which are the main line shifted down by a
 * ratio of the gap between the two lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnPassWayLine : KnCustomDraw
    {
        /// <summary>
        /// Left and right ends, by X, of the main line. Only the finished branch of Draw writes
        /// them, and VerifyInScop reads them to place branch lines, so both stay (0,0) until the
        /// first finished Draw.
        /// </summary>
        private Point maplPoint = new Point(0, 0);
        private Point maprPoint = new Point(0, 0);

        public KnPassWayLine()
        {
            cdSpeciality = 1;
        }

        /// <summary>
        /// 判断坐标是否在对象范围内
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool VerifyInScop(Point p)
        {
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!this.selected)
                selected = cdData[1].selected = KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!this.selected)
                selected = cdData[2].selected = KnFuncHelp.GetLineSpace(cdData[2].virtualPoint.X, cdData[2].virtualPoint.Y, p.X, p.Y) <= 6.5;
            // Points 3 and 4 exist only after DoneFollowUp, hence the count check. A hit here also
            // sets passWayLineSelected, which PassWayLineMouseMove requires before it drags.
            if (!this.selected && cdData.Count >= 5)
                selected = passWayLineSelected = CheckPointInPassWayLine(cdData[3].virtualPoint, cdData[4].virtualPoint, p);
            if (!this.selected)
                selected = CheckPointInPassWayLine(cdData[0].virtualPoint, cdData[1].virtualPoint, p);

            //是否选中某条比率线
            if (selected || cdData.Count < 5) return selected;
            Point a, b;
            // a is the parallel line's left end. Pairing it with maplPoint works because point 3
            // shares point 0's X and point 4 shares point 1's X.
            if (cdData[3].virtualPoint.X < cdData[4].virtualPoint.X)
            {
                a = cdData[3].virtualPoint;
                b = cdData[4].virtualPoint;
            }
            else
            {
                a = cdData[4].virtualPoint;
                b = cdData[3].virtualPoint;
            }
            Point branchIp1 = new Point(), branchIp2 = new Point();
            foreach (BranchLine branchLine in cdBranchLines)
            {
                if (!branchLine.isSelected) continue;

                // Each branch is the main line moved down by ratio times the gap a.Y -
                // maplPoint.Y. For example, maplPoint (100,200), a.Y 260 and ratio 0.5 give a
                // branch starting at (100,230).
                GetBranchLinePoints(this.maplPoint, this.maprPoint, a.Y - this.maplPoint.Y, branchLine.branchRatio, ref branchIp1,
                    ref branchIp2);

                this.selected = CheckPointInPassWayLine(branchIp1, branchIp2, p);
                if (this.selected) return selected;
            }

            return selected;
        }

        /// <summary>
        /// 判断当前记录是否完成绘图
        /// </summary>
        public override void CheckedDone()
        {
            // Becomes true only at exactly three points, the count reached by the third click
            // before DoneFollowUp appends the parallel-line ends.
            isDone = cdData.Count() == 3;
        }

        public override bool GetPointIsNeedCheck()
        {
            if (cdData.Count() != 3) return false;
            return true;
        }

        /// <summary>
        /// 完成绘图需要做的后续功能:当鼠标绘制第3下的时候调用该函数,此时数据不完整,固需要进行后续处理(添加最后两个点)
        /// </summary>
        public override void DoneFollowUp()
        {
            // Snaps point 2 to chart data: pixel to time/value and back, which also fills its
            // candle index. It then builds points 3 and 4 on the line through point 2 with the
            // main line's slope. For example, points 0 (100,300) and 1 (200,200) give slope -1,
            // and point 2 (150,350) yields point 3 (100,400) and point 4 (200,300).
            IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
            // If cdIndicatorName does not parse as an IndicatorEnum, nothing is snapped or added
            // and the list stays at three points.
            if (!Enum.TryParse(cdIndicatorName, out indicatorEnum))
            {
                return;
            }
            candlestickFactory.GetDataByPoint(cdData[2].virtualPoint, layer, indicatorEnum, ref cdData[2].xTime,
                ref cdData[2].yValue);
            cdData[2].candlestickIsReady = candlestickFactory.GetPointByData(indicatorEnum, cdData[2].xTime,
                cdData[2].yValue, ref cdData[2].virtualPoint, ref layer, ref cdData[2].candlestickIndex);
            double curPeriodRate = (double)(cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y) / (double)(cdData[1].virtualPoint.X - cdData[0].virtualPoint.X);
            // A zero X difference between points 0 and 1 makes the slope infinite or NaN. If
            // CheckDataValidity rejects the slope, points 3 and 4 are never added and every
            // five-point path stays inactive.
            if (!KnFuncHelp.CheckDataValidity(curPeriodRate)) return;
            KnCustomData knCustomData = new KnCustomData();
            knCustomData.xTime = cdData[0].xTime;
            knCustomData.virtualPoint.X = cdData[0].virtualPoint.X;
            // Steps back along the slope from point 2 to point 0's X. The int cast truncates
            // toward zero, so the point can sit up to a pixel off the exact line.
            knCustomData.virtualPoint.Y = cdData[2].virtualPoint.Y - (int)((cdData[2].virtualPoint.X - knCustomData.virtualPoint.X) * curPeriodRate);
            candlestickFactory.GetDataByPoint(knCustomData.virtualPoint, layer, indicatorEnum, ref knCustomData.xTime,
                ref knCustomData.yValue);

            // Append order matters: this must land at index 3 (under point 0) and the next one at
            // index 4 (under point 1).
            cdData.Add(knCustomData);

            KnCustomData knCustomData2 = new KnCustomData();
            knCustomData2.virtualPoint.X = cdData[1].virtualPoint.X;
            knCustomData2.virtualPoint.Y = cdData[2].virtualPoint.Y - (int)((cdData[2].virtualPoint.X - knCustomData2.virtualPoint.X) * curPeriodRate);
            candlestickFactory.GetDataByPoint(knCustomData2.virtualPoint, layer, indicatorEnum, ref knCustomData2.xTime,
                ref knCustomData2.yValue);
            cdData.Add(knCustomData2);
        }

        /// <summary>
        /// Re-snaps the moved point from its stored time and value, then restores parallelism with
        /// the main line's current slope. Moving point 0 or 1 gives the matching parallel end the
        /// same X and recomputes it from the other, unmoved end, then drops point 2 vertically onto
        /// that line. Moving point 2 recomputes both ends through it. Any other index only
        /// re-snaps.
        /// </summary>
        public override void DataPointChange(int index)
        {
            // Needs the parallel-line ends, so nothing happens before DoneFollowUp has run.
            if (cdData.Count < 5) return;
            IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
            if (!Enum.TryParse(cdIndicatorName, out indicatorEnum))
            {
                return;
            }
            cdData[index].candlestickIsReady = candlestickFactory.GetPointByData(indicatorEnum, cdData[index].xTime,
    cdData[index].yValue, ref cdData[index].virtualPoint, ref layer, ref cdData[index].candlestickIndex);

            double curPeriodRate = (double)(cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y) / (double)(cdData[1].virtualPoint.X - cdData[0].virtualPoint.X);
            if (!KnFuncHelp.CheckDataValidity(curPeriodRate)) return;

            if (index == 0)
            {
                cdData[3].virtualPoint.X = cdData[0].virtualPoint.X;
                // Point 4 is the anchor. With slope -1, point 4 at (200,300) and point 0 moved to
                // X 80, point 3 becomes (80,420).
                cdData[3].virtualPoint.Y = cdData[4].virtualPoint.Y - (int)((cdData[4].virtualPoint.X - cdData[3].virtualPoint.X) * curPeriodRate);
                var res=candlestickFactory.GetDataByPoint(cdData[3].virtualPoint, layer, indicatorEnum, ref cdData[3].xTime,
   ref cdData[3].yValue);
                cdData[3].candlestickIsReady = false;
                cdData[2].virtualPoint.Y = cdData[4].virtualPoint.Y - (int)((cdData[4].virtualPoint.X - cdData[2].virtualPoint.X) * curPeriodRate);
                candlestickFactory.GetDataByPoint(cdData[2].virtualPoint, layer, indicatorEnum, ref cdData[2].xTime,
                    ref cdData[2].yValue);
                cdData[2].candlestickIsReady = false;
            }
            else if (index == 1)
            {
                 cdData[4].virtualPoint.X = cdData[1].virtualPoint.X;
                cdData[4].virtualPoint.Y = cdData[3].virtualPoint.Y - (int)((cdData[3].virtualPoint.X - cdData[4].virtualPoint.X) * curPeriodRate);
                candlestickFactory.GetDataByPoint(cdData[4].virtualPoint, layer, indicatorEnum, ref cdData[4].xTime,
                    ref cdData[4].yValue);
                cdData[4].candlestickIsReady = false;

                cdData[2].virtualPoint.Y = cdData[3].virtualPoint.Y - (int)((cdData[3].virtualPoint.X - cdData[2].virtualPoint.X) * curPeriodRate);
                candlestickFactory.GetDataByPoint(cdData[2].virtualPoint, layer, indicatorEnum, ref cdData[2].xTime,
                    ref cdData[2].yValue);
                cdData[2].candlestickIsReady = false;
            }
            else if (index == 2)
            {
                cdData[3].virtualPoint.Y = cdData[2].virtualPoint.Y - (int)((cdData[2].virtualPoint.X - cdData[3].virtualPoint.X) * curPeriodRate);
                candlestickFactory.GetDataByPoint(cdData[3].virtualPoint, layer, indicatorEnum, ref cdData[3].xTime,
                    ref cdData[3].yValue);
                cdData[3].candlestickIsReady = false;
                cdData[4].virtualPoint.Y = cdData[2].virtualPoint.Y - (int)((cdData[2].virtualPoint.X - cdData[4].virtualPoint.X) * curPeriodRate);
                candlestickFactory.GetDataByPoint(cdData[4].virtualPoint, layer, indicatorEnum, ref cdData[4].xTime,
                    ref cdData[4].yValue);
                cdData[4].candlestickIsReady = false;
            }
        }

        /// <summary>
        /// Only acts after VerifyInScop hit the parallel line. The mouse position becomes point 2
        /// and is stored as time and value. DataPointChange(2) then re-snaps it from that data and
        /// moves points 3 and 4 onto the line through it.
        /// </summary>
        public override void PassWayLineMouseMove(Point point)
        {
            if (cdData.Count < 5) return;
            if (!passWayLineSelected) return;
            IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
            if (!Enum.TryParse(cdIndicatorName, out indicatorEnum))
            {
                return;
            }

            cdData[2].virtualPoint = point;
            bool res = candlestickFactory.GetDataByPoint(cdData[2].virtualPoint, layer, indicatorEnum, ref cdData[2].xTime,
                    ref cdData[2].yValue);
            cdData[2].candlestickIsReady = false;
            DataPointChange(2);
        }

        /// <summary>
        /// Copies base settings field by field. cdData and cdBranchLines are assigned, not rebuilt,
        /// and maplPoint and maprPoint stay (0,0) in the copy until its first finished Draw.
        /// </summary>
        public override KnCustomDraw Copy()
        {
            KnPassWayLine data = new KnPassWayLine();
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
            // Finished: draws the main line, the relevant part of the parallel line, selected
            // branch lines and, when selected, handles. Unfinished: draws a preview of what the
            // next click creates.
            if (isDone)//完成绘制,画取完图
            {
                UpdateData();
                if (!valid) return;
                Rectangle r1 = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(r1);
                double curRate = (double)(cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y) /
                                    (double)(cdData[1].virtualPoint.X - cdData[0].virtualPoint.X);
                // With a slope that fails the check, for example when points 0 and 1 share an X,
                // only the main line is drawn. Parallel and branch lines need a finite slope.
                if (!KnFuncHelp.CheckDataValidity(curRate))
                {
                    DrawLine(g, r1, cdData[0].virtualPoint, cdData[1].virtualPoint);
                    return;
                }
                DrawLine(g, r1, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (cdData[1].virtualPoint.X > cdData[0].virtualPoint.X)
                {
                    // VerifyInScop reads these later, so branch hit-testing uses the positions
                    // from this draw.
                    maplPoint = cdData[0].virtualPoint;
                    maprPoint = cdData[1].virtualPoint;
                }
                else
                {
                    maplPoint = cdData[1].virtualPoint;
                    maprPoint = cdData[0].virtualPoint;
                }

                Point subLinePoint1 = new Point(), subLinePoint2 = new Point();
                // Draws between points 3 and 4 when point 2 lies within the main line's X span.
                // Otherwise it draws from point 2 to the far end, so the segment stretches out to
                // point 2. For example, with the main line from X 100 to 200, point 3 on the left
                // and point 2 at X 50, it draws from point 2 to point 4.
                if (cdData[2].virtualPoint.X >= maplPoint.X && cdData[2].virtualPoint.X <= maprPoint.X)
                {
                    subLinePoint1 = cdData[3].virtualPoint;
                    subLinePoint2 = cdData[4].virtualPoint;
                }
                else if ((cdData[2].virtualPoint.X < maplPoint.X && cdData[3].virtualPoint.X < cdData[4].virtualPoint.X) ||
                    (cdData[2].virtualPoint.X > maprPoint.X && cdData[3].virtualPoint.X > cdData[4].virtualPoint.X))
                {
                    subLinePoint1 = cdData[2].virtualPoint;
                    subLinePoint2 = cdData[4].virtualPoint;
                }
                else if ((cdData[2].virtualPoint.X < maplPoint.X && cdData[3].virtualPoint.X > cdData[4].virtualPoint.X) ||
                    (cdData[2].virtualPoint.X > maprPoint.X && cdData[3].virtualPoint.X < cdData[4].virtualPoint.X))
                {
                    subLinePoint1 = cdData[3].virtualPoint;
                    subLinePoint2 = cdData[2].virtualPoint;
                }
                DrawLine(g, r1, subLinePoint1, subLinePoint2);

                Point leftPoint, rightPoint;
                if (cdData[3].virtualPoint.X < cdData[4].virtualPoint.X)
                {
                    leftPoint = cdData[3].virtualPoint;
                    rightPoint = cdData[4].virtualPoint;
                }
                else
                {
                    leftPoint = cdData[4].virtualPoint;
                    rightPoint = cdData[3].virtualPoint;
                }

                Point branchLeftPoint = new Point(), branchRightPoint = new Point();
                foreach (BranchLine branchLine in cdBranchLines)
                {
                    if (!branchLine.isSelected) continue;

                    GetBranchLinePoints(this.maplPoint, this.maprPoint, leftPoint.Y - this.maplPoint.Y, branchLine.branchRatio, ref branchLeftPoint,
                        ref branchRightPoint);
                    DrawLine(g, r1, branchLeftPoint, branchRightPoint);
                }

                // Handles are drawn for points 0 to 3.
                if (!selected) return;
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[2].virtualPoint, 13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[3].virtualPoint, 13, 13, cdColor);
            }
            else//未绘制完成,画预画线
            {
                // One point: a line from it to the current cursor position virtualPoint.
                if (cdData.Count == 1)
                {
                    g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                    g.DrawLine(pen, cdData[0].virtualPoint, virtualPoint);
                    return;
                }
                // Two points: the main line plus a preview of the parallel line through the
                // cursor, using the same slope formula as DoneFollowUp.
                if (cdData.Count == 2)
                {
                    g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                    g.DrawLine(pen, cdData[0].virtualPoint, cdData[1].virtualPoint);
                    double curRate = (double)(cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y) /
                                        (double)(cdData[1].virtualPoint.X - cdData[0].virtualPoint.X);
                    if (!KnFuncHelp.CheckDataValidity(curRate)) return;
                    Point leftPoint = new Point(0, 0), rightPoint = new Point(0, 0);
      
                        if (cdData[1].virtualPoint.X > cdData[0].virtualPoint.X)
                        {
                            leftPoint = cdData[0].virtualPoint;
                            rightPoint = cdData[1].virtualPoint;
                        }
                        else
                        {
                            leftPoint = cdData[1].virtualPoint;
                            rightPoint = cdData[0].virtualPoint;
                        }
                    // Between the ends, the preview spans both end X values; outside them, it runs
                    // from the cursor to the far end. For example, ends at X 100 and 200, slope -1
                    // and cursor (50,400) give a line to (200,250). A cursor exactly on an end X
                    // draws no preview.
                    if (virtualPoint.X > leftPoint.X && virtualPoint.X < rightPoint.X)
                    {
                        Point point = new Point(leftPoint.X, 0);
                        point.Y = virtualPoint.Y - (int)((virtualPoint.X - point.X) * curRate);
                        Point point2 = new Point(rightPoint.X, 0);
                        point2.Y = virtualPoint.Y - (int)((virtualPoint.X - point2.X) * curRate);
                        g.DrawLine(pen, point, point2);
                    }
                    else if (virtualPoint.X < leftPoint.X)
                    {
                        Point point = new Point(rightPoint.X, 0);
                        point.Y = virtualPoint.Y - (int)((virtualPoint.X - point.X) * curRate);
                        g.DrawLine(pen, virtualPoint, point);
                    }
                    else if (virtualPoint.X > rightPoint.X)
                    {
                        Point point = new Point(leftPoint.X, 0);
                        point.Y = virtualPoint.Y - (int)((virtualPoint.X - point.X) * curRate);
                        g.DrawLine(pen, virtualPoint, point);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts both ends vertically by height * branchRatio, truncated to whole pixels. X values
        /// are kept, so the branch keeps the main line's slope.
        /// </summary>
        private void GetBranchLinePoints(Point ip1, Point ip2, int height, float branchRatio, ref Point branchIp1,
            ref Point branchIp2)
        {
            branchIp1.X = ip1.X;
            branchIp1.Y = ip1.Y + (int)(height * branchRatio);
            branchIp2.X = ip2.X;
            branchIp2.Y = ip2.Y + (int)(height * branchRatio);
        }

        /// <summary>
        /// Tendency draws just ip1 to ip2. Ray draws from ip1 to the rectangle point found by
        /// KnFuncHelp. Segment draws between the two rectangle points it finds. No intersection, or
        /// any other style, draws nothing.
        /// </summary>
        private void DrawLine(Graphics g, Rectangle rectangle, Point ip1, Point ip2)
        {
            if (lineStyle == LineStyle.Tendency)
            {
                g.DrawLine(pen, ip1, ip2);
            }
            else if (lineStyle == LineStyle.Ray)
            {
                Point tempPoint = new Point();

                if (KnFuncHelp.GetRectLineIntersectionPoint(rectangle, ip1, ip2, ref tempPoint))
                {
                    g.DrawLine(pen, ip1, tempPoint);
                }
            }
            else if (lineStyle == LineStyle.Segment)
            {
                Point tempPoint1 = new Point();
                Point tempPoint2 = new Point();
                if (KnFuncHelp.GetRectLineIntersectionPoint(rectangle, ip1, ip2, ref tempPoint1, ref tempPoint2))
                {
                    g.DrawLine(pen, tempPoint1, tempPoint2);
                }
            }
        }

        /// <summary>
        /// Accepts p when GetPointIsInLine finds it within 5 px of the line through ip1 and ip2,
        /// then filters on the side it reports: 0 for Tendency, 2 for Ray, any side for Segment.
        /// Other styles never hit.
        /// </summary>
        private bool CheckPointInPassWayLine(Point ip1, Point ip2, Point p)
        {
            int side = 0;
            double existY = 0;
            if (!KnFuncHelp.GetPointIsInLine(p, ip1, ip2, 5, ref side, ref existY)) return false;

            if (lineStyle == LineStyle.Tendency)
            {
                return side == 0 ? true : false;
            }
            if (lineStyle == LineStyle.Ray)
            {
                return side == 2 ? true : false;
            }
            else if (lineStyle == LineStyle.Segment)
            {
                return true;
            }
            return false;
        }
    }
}
