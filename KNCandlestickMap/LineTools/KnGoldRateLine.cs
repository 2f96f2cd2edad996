/*
 * Draws a golden-ratio tool from two points: the segment between them, horizontal lines at each
 * point's Y, and a horizontal line at each selected branch ratio of the vertical distance between
 * them. Each horizontal line is labelled with the axis value at its Y. isReversal swaps which
 * point the ratios are measured from, and isAutoExtend runs every horizontal line to the view's
 * right edge. VerifyInScop repeats the same level arithmetic to hit-test the lines. While placing,
 * the cursor acts as the second point.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 黄金线
    /// </summary>
    public class KnGoldRateLine : KnCustomDraw
    {
        /// <summary>
        /// Right-aligned layout shared by all value labels, set in the constructor.
        /// </summary>
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// Label box shared by every DrawLine call and overwritten each time.
        /// </summary>
        private Rectangle tempRectDrawString = new Rectangle();
        

        public KnGoldRateLine()
            : base()
        {
            this.cdSpeciality = 20;
            sf.Alignment = StringAlignment.Far;
        }
        public override bool VerifyInScop(Point p)
        {
            foreach (var item in cdData)
            {
                selected = item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // Requires two placed points.
            Point ip1 = cdData[0].virtualPoint;
            Point ip2 = cdData[1].virtualPoint;
            int tempIndex = 0;
            double tempD = 0;
            bool state1 = KnFuncHelp.GetPointIsInLine(p, ip1, ip2, 5, ref tempIndex, ref tempD);
            // The segment between the two points is tested with a 5 px tolerance and needs out
            // index 0.
            selected = state1 && tempIndex == 0;
            if (selected)
            {
                return selected;
            }
            // Horizontal range filter. With auto-extend the lines run from ip1 to the right edge,
            // so points left of ip1 miss; otherwise the point must lie between the two X values in
            // either order.
            if (isAutoExtend && p.X < ip1.X)
            {
                selected = false;
                return false;
            }
            else if (!isAutoExtend && (ip2.X < ip1.X && (p.X < ip2.X || p.X > ip1.X)))
            {
                selected = false;
                return false;
            }
            else if (!isAutoExtend && (ip2.X > ip1.X && (p.X < ip1.X || p.X > ip2.X)))
            {
                selected = false;
                return false;
            }
            // Levels are measured from tempip1 toward tempip2, matching DrawGoldRateLine.
            Point tempip1 = isReversal ? ip2 : ip1;
            Point tempip2 = isReversal ? ip1 : ip2;

            int tempDiff = tempip2.Y - tempip1.Y;
            int tempY = 0;
            for (int i = 0; i < cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                    continue;
                // Y of one level. For example, base Y 100, other Y 300 and ratio 0.618 give 100 +
                // (int)123.6 = 223.
                tempY = ((int)(tempip1.Y + (tempDiff * cdBranchLines[i].branchRatio)));
                // The hit band is strictly within 5 px above or below the level.
                selected = p.Y < tempY + 5 && p.Y > tempY - 5;
                if (selected)
                {
                    return selected;
                }
            }
            return false;
        }
        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }
        public override KnCustomDraw Copy()
        {
            return new KnGoldRateLine()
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
                if (!valid)
                    return;
                var viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(viewrect);
                DrawGoldRateLine(g, cdData[0].virtualPoint, cdData[1].virtualPoint, viewrect);
                if (!selected)
                    return;
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else
            {
                if (cdData.Count == 0)
                    return;
                var viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(viewrect);
                // The preview uses the cursor as the second point before it is placed.
                DrawGoldRateLine(g, cdData[0].virtualPoint, virtualPoint, viewrect);
            }
        }
        private void DrawGoldRateLine(Graphics g, Point ip1, Point ip2,Rectangle rectangle)
        {
            // With isReversal the base is ip2 and the offset points toward ip1, so ty = ip2.Y +
            // (ip1.Y - ip2.Y) * ratio.
            int ydiff = isReversal ? ip1.Y - ip2.Y : ip2.Y - ip1.Y;
            g.DrawLine(pen, ip1, ip2);//绘制两个顶点之间的线段
            DrawLine(g,pen, rectangle, ip1.X, ip2.Y, ip2.X, ip2.Y);//绘制黄金线终点所在的Y轴垂直线
            foreach (var item in cdBranchLines)
            {
                if (!item.isSelected)
                    continue;
                int ty = (isReversal ? ip2.Y : ip1.Y) + (int)(ydiff * item.branchRatio);
                DrawLine(g, pen, rectangle, ip1.X, ty, ip2.X, ty);
            }
            DrawLine(g, pen, rectangle, ip1.X, ip1.Y, ip2.X, ip1.Y);//绘制黄金线起点所在的Y轴垂直线
        }

        private void DrawLine(Graphics g,Pen mypen, Rectangle rectangle, int sx, int sy, int ex, int ey)
        {
            // Auto-extend ignores the given end and runs the line horizontally to the view's right
            // edge.
            if (isAutoExtend)
            {
                ex = rectangle.X + rectangle.Width;
                ey = sy;
            }
            g.DrawLine(mypen, sx, sy, ex, ey);
            // The label ends at the line's end X, 13 px above it. Its text is the axis value at
            // the start Y; every call here passes equal start and end Y.
            tempRectDrawString.X = ex - 200;
            tempRectDrawString.Y = ey - 13;
            tempRectDrawString.Width = 200;
            tempRectDrawString.Height = 15;
            double AxisValue = layer.CoordinateAxisGetValueByPx(sy);
            g.DrawString(AxisValue.ToString(cdStrFormat), font, ay, tempRectDrawString, sf);
        }
    }
}
