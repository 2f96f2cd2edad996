/*
 * Draws a half ellipse between two anchor points on a chart layer and decides whether a mouse
 * point hits it. The first anchor sits at one end of the horizontal axis and the second at the top
 * or bottom vertex, so the center is (second.X, first.Y). DrawArcCircle stores the center and both
 * semi-axes in fields that VerifyInScop later reads, so a hit test reflects the most recent Draw.
 * While only one anchor exists, Draw previews the arc toward the object's own virtualPoint.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnArcCircleLine : KnCustomDraw
    {
        /// <summary>
        /// Padding in pixels added on every side of the hit-test box.
        /// </summary>
        private int validGap = 5;

        /// <summary>
        /// Ellipse center, written by DrawArcCircle and read by VerifyInScop; it stays (0,0) until
        /// the first draw.
        /// </summary>
        private Point centerPoint = new Point(0, 0);
        /// <summary>
        /// After DrawArcCircle, flagA holds the longer semi-axis and flagB the shorter one, in
        /// pixels.
        /// </summary>
        private int flagA = 0;
        private int flagB = 0;

        public KnArcCircleLine()
        {
        }

        public override bool VerifyInScop(Point p)
        {
            // A point within 6.5 of an anchor, as GetLineSpace measures it, selects that anchor's
            // handle and returns before the curve test; anchors checked up to the hit have their
            // selected flag rewritten.
            foreach (KnCustomData data in cdData)
            {
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // The curve test indexes two anchors, so cdData must hold at least two here.
            Point p1 = cdData[0].virtualPoint;
            Point p2 = cdData[1].virtualPoint;
            // The box covers only the drawn half: the full ellipse width but just one vertical
            // half-axis, grown by validGap on every side. If the anchors share an X or a Y, no
            // branch runs and the 1x1 box at the origin remains.
            Rectangle rectangle = new Rectangle(0, 0, 1, 1);
            if (p1.X < p2.X && p1.Y < p2.Y)
            {
                rectangle = new Rectangle(new Point(p1.X - validGap, p1.Y - validGap), new Size(2 * (p2.X - p1.X) + 2 * validGap, p2.Y - p1.Y + 2 * validGap));
            }
            else if (p1.X > p2.X && p1.Y > p2.Y)
            {
                rectangle = new Rectangle(new Point(p2.X - (p1.X - p2.X) - validGap, p2.Y - validGap), new Size(2 * (p1.X - p2.X) + 2 * validGap, p1.Y - p2.Y + 2 * validGap));
            }
            else if (p1.X > p2.X && p1.Y < p2.Y)
            {
                rectangle = new Rectangle(new Point(p2.X - (p1.X - p2.X) - validGap, p1.Y - validGap), new Size(2 * (p1.X - p2.X) + 2 * validGap, p2.Y - p1.Y + 2 * validGap));
            }
            else if (p1.X < p2.X && p1.Y > p2.Y)
            {
                rectangle = new Rectangle(new Point(p1.X - validGap, p2.Y - validGap), new Size(2 * (p2.X - p1.X) + 2 * validGap, p1.Y - p2.Y + 2 * validGap));
            }
            if (!rectangle.Contains(p))
            {
                selected = false;
                return false;
            }
            else
            {
                // Picks which semi-axis lies on x. Example: anchors (100,100) and (140,130) give
                // dx 40 and dy 30, a box 90 wide and 40 high, so this branch runs with flagA 40
                // and flagB 30. For p (140,128), a1 = sqrt(1·900) = 30 and a2 = 28, a gap of 2,
                // which selects.
                if (rectangle.Width > 2 * rectangle.Height)
                {
                    // a1 is the ellipse's vertical distance from the center at p.X, with flagA as
                    // the horizontal semi-axis. Past the ends of the axis the root's argument is
                    // negative, Math.Sqrt returns NaN and the comparison below fails.
                    double a1 = Math.Sqrt((1.0 - (double)(p.X - centerPoint.X) * (double)(p.X - centerPoint.X) / (flagA * flagA)) * (flagB * flagB));
                    double a2 = Math.Abs(p.Y - centerPoint.Y);
                    if (Math.Abs(a1 - a2) <= 6)
                    {
                        selected = true;
                        return selected;
                    }
                }
                else
                {
                    // Here the ellipse is at least as tall as it is wide, so flagB (the horizontal
                    // half-width) divides the x offset and flagA scales the vertical result.
                    double a1 = Math.Sqrt((1.0 - (double)(p.X - centerPoint.X) * (double)(p.X - centerPoint.X) / (flagB * flagB)) * (flagA * flagA));
                    double a2 = Math.Abs(p.Y - centerPoint.Y);
                    if (Math.Abs(a1 - a2) <= 6)
                    {
                        selected = true;
                        return selected;
                    }
                }
                // The point is inside the box but more than 6 pixels off the curve vertically.
                return false;
            }
        }

        public override void CheckedDone()
        {
            // The shape is complete once exactly two anchors exist.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            // Carries over the shared drawing settings. centerPoint, flagA and flagB are not set,
            // so the copy must draw once before its curve hit test means anything.
            return new KnArcCircleLine()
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
                // An invalid finished shape draws nothing, handles included.
                if (!valid)
                {
                    return;
                }
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                DrawArcCircle(g, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (!selected)
                {
                    return;
                }
                // 13x13 gauge handles mark each anchor, only while the shape is selected.
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // Preview uses the object's own virtualPoint as the second anchor.
                DrawArcCircle(g, cdData[0].virtualPoint, virtualPoint);
            }
        }

        private void DrawArcCircle(Graphics g, Point ip1, Point ip2)
        {
            Rectangle rectangle = new Rectangle();
            // The center lies straight above or below the second anchor, on the first anchor's
            // row.
            centerPoint = new Point(ip2.X, ip1.Y);
            // GDI+ angles run clockwise on screen. A second anchor below the first gets start -180
            // sweep -180, the lower half; one above gets start 180 sweep 180, the upper half.
            if (ip1.X < ip2.X && ip1.Y < ip2.Y)
            {
                // Example: ip1 (100,100) and ip2 (140,130) give the box (100,70) sized 80x60 and
                // the center (140,100), so ip1 is the left end and ip2 the bottom point.
                rectangle = new Rectangle(new Point(ip1.X, ip1.Y - (ip2.Y - ip1.Y)), new Size(2 * (ip2.X - ip1.X), 2 * (ip2.Y - ip1.Y)));
                g.DrawArc(pen, rectangle, -180, -180);
            }
            else if (ip1.X > ip2.X && ip1.Y > ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip2.X - (ip1.X - ip2.X), ip2.Y), new Size(2 * (ip1.X - ip2.X), 2 * (ip1.Y - ip2.Y)));
                g.DrawArc(pen, rectangle, 180, 180);
            }
            else if (ip1.X > ip2.X && ip1.Y < ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip2.X - (ip1.X - ip2.X), ip1.Y - (ip2.Y - ip1.Y)), new Size(2 * (ip1.X - ip2.X), 2 * (ip2.Y - ip1.Y)));
                g.DrawArc(pen, rectangle, -180, -180);
            }
            else if (ip1.X < ip2.X && ip1.Y > ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip1.X, ip2.Y), new Size(2 * (ip2.X - ip1.X), 2 * (ip1.Y - ip2.Y)));
                g.DrawArc(pen, rectangle, 180, 180);
            }

            // Subtracting the box origin from the center gives dx on x and dy on y; the branch
            // order keeps the longer one in flagA.
            if (rectangle.Width > rectangle.Height)
            {
                flagA = centerPoint.X - rectangle.X;
                flagB = centerPoint.Y - rectangle.Y;
            }
            else
            {
                flagB = centerPoint.X - rectangle.X;
                flagA = centerPoint.Y - rectangle.Y;
            }
        }
    }
}
