/*
 * Draws a segment between two anchors plus, for each selected branch ratio, a half circle centered
 * on the second anchor whose radius is that ratio times the segment length. Hit testing checks the
 * anchors and then the segment only; the half circles are never tested. While only the first
 * anchor exists, Draw shows just a straight line to the object's own virtualPoint, without arcs.
 */
using System;
using System.Drawing;
using System.Linq;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnArcLine : KnCustomDraw
    {
        public KnArcLine()
        {
        }

        public override bool VerifyInScop(Point p)
        {
            foreach (KnCustomData data in cdData)
            {
                // A point within 6.5 of an anchor, as GetLineSpace measures it, selects that
                // handle and returns before the segment test.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            int index = 0;
            double distance = 0;
            // Tests p against the segment between the two anchors with 5 as the tolerance, so at
            // least two anchors are needed. Selection also requires index to come back as 0.
            bool scope = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5, ref index, ref distance);
            selected = scope && index == 0;
            if (selected)
            {
                return selected;
            }
            return false;
        }

        public override void CheckedDone()
        {
            // The shape is complete once exactly two anchors exist.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            // Carries over the shared drawing settings into a new instance.
            return new KnArcLine()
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
            // UpdateData runs before any virtualPoint is read below.
            base.UpdateData();
            if (isDone)
            {
                if (!valid)
                {
                    return;
                }
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                Point p1 = cdData[0].virtualPoint;
                Point p2 = cdData[1].virtualPoint;
                // The segment is drawn here and again at the start of DrawArcLine.
                g.DrawLine(pen, p1, p2);
                DrawArcLine(g, pen, p1, p2);
                if (!selected)
                {
                    return;
                }
                for (int i = 0; i < cdData.Count; i++)
                {
                    // 13x13 gauge handles mark each anchor, only while selected.
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // The preview draws no arcs, only a line to virtualPoint.
                g.DrawLine(pen, cdData[0].virtualPoint, virtualPoint);
            }
        }

        private void DrawArcLine(Graphics g, Pen mypen, Point ip1, Point ip2)
        {
            g.DrawLine(mypen, ip1, ip2);
            // dlen is the segment's Euclidean length in pixels.
            double dlen = Math.Sqrt(Math.Pow((double)(ip2.Y - ip1.Y), 2) + Math.Pow((double)(ip2.X - ip1.X), 2));
            Rectangle rectangle = new Rectangle();
            int circleAD = 0;
            foreach (BranchLine line in cdBranchLines)
            {
                if (!line.isSelected)
                {
                    continue;
                }
                // The radius is rounded up and made positive: a length of 200 with ratio 0.382
                // gives 76.4, so 77.
                circleAD = (int)Math.Abs(Math.Ceiling(line.branchRatio * dlen));
                // A zero radius, as from ratio 0 or coincident anchors, would give an empty box,
                // so it is skipped.
                if (circleAD == 0)
                {
                    continue;
                }
                // The square of side 2r is centered on the second anchor.
                rectangle = new Rectangle(ip2.X - circleAD, ip2.Y - circleAD, 2 * circleAD, 2 * circleAD);
                // upflag is true when the second anchor is lower on screen than the first.
                DrawHalfCircle(g, mypen, rectangle, (ip2.Y > ip1.Y));
            }
        }

        private void DrawHalfCircle(Graphics g, Pen mypen, Rectangle rectangle, bool upflag)
        {
            // With upflag, start 180 sweep 180 draws the upper half, toward a first anchor above;
            // otherwise the -180 sweep draws the lower half.
            if (upflag)
            {
                g.DrawArc(mypen, rectangle, 180, 180);
            }
            else
            {
                g.DrawArc(mypen, rectangle, -180, -180);
            }
        }
    }
}
