/*
 * Draws a Gann angle tool from two points: a box spanning them and the diagonal from the first
 * point through the second. For every selected branch ratio it adds one line from the first point
 * to a fraction of the box width along its horizontal edge, and one to a fraction of its height
 * along its vertical edge. Each line ends where a helper intersects it with the view rectangle.
 * DataPointChange keeps the second point at or after the first in time, and Draw skips drawing
 * when it lies left on screen, which the hit tests rely on. A label to the left of the first point
 * shows the angle, the candle count and the value change.
 */
using System.Drawing;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;
using System;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 江恩角度线
    /// </summary>
    public class KnGannLine : KnCustomDraw
    {
        public override bool VerifyInScop(Point p)
        {
            foreach (var item in cdData)
            {
                // A point within 6.5 px of either handle is tested first.
                selected = item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // Requires two points. The box edges are tested next, then the angle lines.
            if (CheckPointInRectangle(p, cdData[0].virtualPoint, cdData[1].virtualPoint))
                return selected;
            if (CheckPointInGannProportionLine(p))
                return selected;
            return false;
        }
        public override void CheckedDone()
        {
            // Two placed points complete the tool.
            isDone = cdData.Count() == 2;
        }
        public override KnCustomDraw Copy()
        {
            return new KnGannLine()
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
        /// <summary>
        /// Completion triggers no follow-up step here, and the base implementation is not called.
        /// </summary>
        public override void DoneFollowUp() { }
        public override void DataPointChange(int index)
        {
            if (cdData.Count < 2)
                return;
            // If the first point is later in time than the second, the second is pulled back to
            // the first's time and X, and its candle data is marked not ready. This stops the box
            // from extending backwards.
            if (cdData[0].xTime > cdData[1].xTime)
            {
                cdData[1].virtualPoint.X = cdData[0].virtualPoint.X;
                cdData[1].xTime = cdData[0].xTime;
                cdData[1].candlestickIsReady = false;
            }
        }
        public override void Draw(Graphics g)
        {
            if (isDone)
            {
                base.UpdateData();
                if (!valid)
                    return;
               
                Point ip1 = cdData[0].virtualPoint;
                Point ip2 = cdData[1].virtualPoint;
                // A second point left of the first is not drawn, because the box and ratio
                // arithmetic assume ip2.X >= ip1.X.
                if (ip2.X < ip1.X)
                    return;
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                  
                this.DrawGannLine(g, ip1, ip2);

                this.DrawLabel(g, ip1, ip2);

                // Handles are shown only while selected.
                if (!selected)
                    return;
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, this.cdColor);
                }
            }
            else
            {
                if (cdData.Count == 0)
                {
                    return;
                }
                else if(cdData.Count > 0)
                {
                    Point ip1 = cdData[0].virtualPoint;
                    Point ip2 = virtualPoint;
                    // beforeFirst decides below whether to preview the full tool or only a
                    // straight line.
                    bool beforeFirst = ip2.X < ip1.X;
                    if (beforeFirst)
                    {
                        //如果当前坐标的X比第一个顶点的X小则对齐到第一个顶点的X
                        virtualPoint.X = cdData[0].virtualPoint.X;
                        ip2.X = cdData[0].virtualPoint.X;
                    }
                    Rectangle viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                    g.SetClip(viewrect);
                    long id = 0;
                    double value = 0;
                    IndicatorEnum ie = IndicatorEnum.KnIndicatorCandlestick;
                    // A cursor above or below the view is pulled 5 px inside so it can still be
                    // resolved to data. Horizontal overshoot is not clamped here.
                    if (!viewrect.Contains(virtualPoint))
                    {
                        if (virtualPoint.Y < viewrect.Y)
                        {
                            virtualPoint.Y = viewrect.Y + 5;
                        }
                        else if (virtualPoint.Y > viewrect.Y + viewrect.Height)
                        {
                            virtualPoint.Y = viewrect.Y + viewrect.Height - 5;
                        }
                    }
                    // Map the cursor to its indicator, data id and value. layer is updated to the
                    // panel found.
                    if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref ie, ref id, ref value))
                    {
                        return;
                    }
                    // ey receives the cursor's candle index and ip2 the snapped screen point.
                    int ey = 0;
                    //获取当前坐标对应的K线索引
                    if (!candlestickFactory.GetPointByData(ie, id, value, ref ip2, ref layer, ref ey))
                    {
                        return;
                    }
                    int idex = 0;
                    //获取第一个数据对应的K线索引
                    if (!candlestickFactory.GetPointByData(ie, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint, ref layer, ref idex))
                    {
                        return;
                    }
                    // The first point is re-projected on each preview frame and its candle index
                    // is stored, so the period count uses current indexes.
                    ip1 = cdData[0].virtualPoint;
                    cdData[0].candlestickIndex = idex;
                    if (!beforeFirst)
                    {
                        this.DrawGannLine(g, ip1, ip2);
                    }
                    else
                    {
                        g.DrawLine(pen, ip1, ip2);
                    }
                    // The preview label uses ey - idex and the cursor's value because the second
                    // point does not exist yet. For example, the first point at index 40 and the
                    // cursor at 45 show 6 periods.
                    DrawLabel(g, ip1, ip2, false, ey - idex, value - cdData[0].yValue);
                }

            }
        }
        private void DrawGannLine(Graphics g, Point ip1, Point ip2)
        {
            // p1 and p2 are the other two box corners. p1 is the top-left corner when ip2 is above
            // ip1.
            Point p1 = new Point(ip1.X, ip2.Y);
            Point p2 = new Point(ip2.X, ip1.Y);
            // Screen Y grows downward, so the point with the smaller Y supplies the rectangle's
            // top. Width is positive given ip2.X >= ip1.X.
            if (ip2.Y > ip1.Y)
            {
                g.DrawRectangle(pen, new Rectangle(ip1, new Size(ip2.X - ip1.X, ip2.Y - ip1.Y)));
            }
            else
            {
                g.DrawRectangle(pen, new Rectangle(p1, new Size(ip2.X - ip1.X, ip1.Y - ip2.Y)));
            }
            // Ratio 1 gives the diagonal through ip2.
            this.DrawProportionHorizen(g, pen, ip1, ip2, 1);
            foreach (var item in base.cdBranchLines)
            {
                if (!item.isSelected)
                    continue;
                // Each selected ratio adds one line ending on the box's horizontal edge and one
                // ending on its vertical edge.
                this.DrawProportionHorizen(g, pen, ip1, ip2, item.branchRatio);
                this.DrawProportionVertical(g, pen, ip1, ip2, item.branchRatio);
            }
        }
        /// <summary>
        /// 绘制标签
        /// </summary>
        /// <param name="g"></param>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="data1isReady">第一个数据是否已经生成，如果是false则则使用下面的参数计算X轴周期数及Y轴价格变动</param>
        /// <param name="tempPeriodCount"></param>
        /// <param name="yDiff"></param>
        private void DrawLabel(Graphics g,Point p1,Point p2,bool data1isReady = true,int tempPeriodCount = 0, double yDiff = 0)
        {
            Rectangle rect = new Rectangle(p1.X - 150, p1.Y - 27, 150, 15);      //计算线段角度
            // Angle of p1→p2 in degrees, taken as an absolute value so it ranges from 0 to 180.
            // For example, dx = 100 and dy = -100 give 45.00.
            double a = Math.Abs(180 * Math.Atan2((p2.Y - p1.Y), (p2.X - p1.X)) / Math.PI);
            int cyc = 0;
            double diff = 0;
            if (data1isReady)
            {
                // The +1 counts both end candles, so indexes 10 to 14 give 5.
                cyc = cdData[1].candlestickIndex - cdData[0].candlestickIndex + 1;//计算线段覆盖了多少个周期
                diff = cdData[1].yValue - cdData[0].yValue;//计算线段Y轴差值
            }
            else
            {
                cyc = tempPeriodCount + 1;
                diff = yDiff;
            }
            // Both labels are right-aligned in boxes ending at p1.X, one 27 px and one 10 px above
            // p1.
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Far;
            g.DrawString("角度(" + a.ToString("0.00") + "°)", font, ay, rect, sf);
            rect = new Rectangle(p1.X - 200, p1.Y - 10, 200, 15);
            g.DrawString("周期(" + cyc.ToString() + ") 价位变动(" + diff.ToString(cdStrFormat) + ")", font, ay, rect, sf);
        }
        private void DrawProportionHorizen(Graphics g,Pen mypen, Point ip1, Point ip2, float average)
        {
            // The endpoint moves along y = ip2.Y by the ratio of the box width, and Ceiling rounds
            // a fractional X up. Example: ip1 = (100, 200), ip2 = (300, 100) and ratio 0.5 give
            // (200, 100).
            Point tempEnd = new Point((int)Math.Ceiling(ip1.X + (ip2.X - ip1.X) * average), ip2.Y);
            Point tempIntersectionPoint = new Point();
            // The line runs from ip1 to the point the helper returns for this segment and the view
            // rectangle. It is skipped when the helper reports none.
            bool state = KnFuncHelp.GetRectLineIntersectionPoint(layer.GetRelativeRectangle(RectangleFlag.Relative), ip1, tempEnd, ref tempIntersectionPoint);
            if (state)
            {
                g.DrawLine(mypen, ip1, tempIntersectionPoint);
            }
        }
        private void DrawProportionVertical(Graphics g,Pen mypen, Point ip1, Point ip2, float average)
        {
            // Same as the horizontal case, but along x = ip2.X. The example above gives (300,
            // 150).
            Point tempEnd = new Point(ip2.X, (int)Math.Ceiling(ip1.Y + (ip2.Y - ip1.Y) * average));
            Point tempIntersectionPoint = new Point();
            bool state = KnFuncHelp.GetRectLineIntersectionPoint(layer.GetRelativeRectangle(RectangleFlag.Relative), ip1, tempEnd, ref tempIntersectionPoint);
            if (state)
            {
                g.DrawLine(mypen, ip1, tempIntersectionPoint);
            }
        }
        private bool CheckPointInGannProportionLine(Point p)
        {
            Point ip1 = cdData[0].virtualPoint;
            Point ip2 = cdData[1].virtualPoint;
            // The diagonal (ratio 1) is always tested, and branch ratios only when selected,
            // matching DrawGannLine.
            if (CheckPointInGannHorizenProportionLine(p, ip1, ip2, 1))
                return selected;
            foreach (var item in cdBranchLines)
            {
                if (!item.isSelected)
                    continue;
                if(CheckPointInGannHorizenProportionLine(p, ip1, ip2, item.branchRatio))
                {
                    return selected;
                }
                if (CheckPointInGannVerticalProportionLine(p, ip1, ip2, item.branchRatio))
                {
                    return selected;
                }
            }
            return false;
        }
        private bool CheckPointInGannHorizenProportionLine(Point p, Point ip1, Point ip2, float average)
        {
            int tempIndex = 0;
            double tempD = 0;
            // Rebuilds the endpoint used by DrawProportionHorizen but tests the segment
            // ip1→tempEnd with a 5 px tolerance. An out index of 0 or 2 counts as a hit.
            Point tempEnd = new Point((int)Math.Ceiling(ip1.X + (ip2.X - ip1.X) * average), ip2.Y);
            selected = KnFuncHelp.GetPointIsInLine(p, ip1, tempEnd, 5, ref tempIndex, ref tempD)
                      && (tempIndex == 2 || tempIndex == 0);
            if (selected)
            {
                return selected;
            }
            return false;
        }
        private bool CheckPointInGannVerticalProportionLine(Point p, Point ip1, Point ip2, float average)
        {
            int tempIndex = 0;
            double tempD = 0;
            // The vertical counterpart, with the endpoint on x = ip2.X.
            Point tempEnd = new Point(ip2.X, (int)Math.Ceiling(ip1.Y + (ip2.Y - ip1.Y) * average));
            selected = KnFuncHelp.GetPointIsInLine(p, ip1, tempEnd, 5, ref tempIndex, ref tempD)
                       && (tempIndex == 2 || tempIndex == 0);
            if (selected)
            {
                return selected;
            }
            return false;
        }
        private bool CheckPointInRectangle(Point p, Point ip1, Point ip2)
        {
            // Within 5 px of the top or bottom edge, the point hits only when its X lies between
            // the two points; this assumes ip1.X <= ip2.X.
            if(Math.Abs(p.Y - ip1.Y) < 5 || Math.Abs(p.Y - ip2.Y) < 5)
            {
                selected = p.X >= ip1.X && p.X <= ip2.X;
            }
            if (selected)
                return selected;
            // Within 5 px of the left or right edge, Y must fall between the two points in either
            // order.
            if (Math.Abs(p.X - ip1.X) < 5 || Math.Abs(p.X - ip2.X) < 5)
            {
                selected = ip1.Y < ip2.Y ? p.Y >= ip1.Y && p.Y <= ip2.Y : p.Y >= ip2.Y && p.Y <= ip1.Y;
            }
            if (selected)
                return selected;
            return false;
        }
    }
}
