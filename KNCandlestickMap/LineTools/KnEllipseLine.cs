/*
 * Draws a full ellipse, outlined or filled when isFill is set, from two anchors. The first anchor
 * lies at one end of the horizontal axis and the second at the top or bottom vertex, so the center
 * is (second.X, first.Y). DrawArcCircle stores the center, both semi-axes and which axis is longer
 * in fields that VerifyInScop reads, so hit testing depends on a prior Draw. The hit test checks
 * the anchors, then compares p's vertical distance from the center with the ellipse's at p.X,
 * which covers both halves.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnEllipseLine : KnCustomDraw
    {
        /// <summary>
        /// True when the horizontal semi-axis is the longer one; it picks the formula in
        /// VerifyInScop.
        /// </summary>
        private bool isFocusInXAxis = true;

        private Point centerPoint = new Point(0, 0);
        /// <summary>
        /// flagA holds the longer semi-axis and flagB the shorter one, in pixels.
        /// </summary>
        private int flagA = 0;
        private int flagB = 0;

        public KnEllipseLine()
        {
        }

        public override bool VerifyInScop(Point p)
        {
            foreach (KnCustomData data in cdData)
            {
                // A point within 6.5 of an anchor, as GetLineSpace measures it, selects that
                // handle and returns before the curve test.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // Example: anchors (100,100) and (130,160) give dx 30 and dy 60, a box at (100,40)
            // sized 60x120 and the center (130,100), so flagB is 30, flagA is 60 and this flag is
            // false. For p (130,158), a1 = sqrt(1·3600) = 60 and a2 = 58, a gap of 2, which
            // selects.
            if (isFocusInXAxis)
            {
                // a1 is the ellipse's vertical distance from the center at p.X. Beyond the
                // ellipse's x range the root's argument is negative, Math.Sqrt returns NaN and the
                // comparison fails.
                double a1 = Math.Sqrt((1.0 - (double)(p.X - centerPoint.X) * (double)(p.X - centerPoint.X) / (flagA * flagA)) * (flagB * flagB));
                double a2 = Math.Abs(p.Y - centerPoint.Y);
                if (Math.Abs(a1-a2) <= 6)
                {
                    selected = true;
                    return selected;
                }
            }
            else
            {
                // Here flagB is the horizontal half-width, so it divides the x offset.
                double a1 = Math.Sqrt((1.0 - (double)(p.X - centerPoint.X) * (double)(p.X - centerPoint.X) / (flagB * flagB)) * (flagA * flagA));
                double a2 = Math.Abs(p.Y - centerPoint.Y);
                if (Math.Abs(a1-a2) <= 6)
                {
                    selected = true;
                    return selected;
                }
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
            // centerPoint, flagA, flagB and isFocusInXAxis are not carried over, so the copy needs
            // a draw before its curve test.
            return new KnEllipseLine()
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
                DrawArcCircle(g, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (!selected)
                {
                    return;
                }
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
            centerPoint = new Point(ip2.X, ip1.Y);
            // Each branch builds a box centered on centerPoint with half-width |dx| and
            // half-height |dy|. If the anchors share an X or a Y, no branch runs and nothing is
            // drawn.
            if (ip1.X < ip2.X && ip1.Y < ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip1.X, ip1.Y - (ip2.Y - ip1.Y)), new Size(2 * (ip2.X - ip1.X), 2 * (ip2.Y - ip1.Y)));
                DrawEllipse(g, rectangle);
            }
            else if (ip1.X > ip2.X && ip1.Y > ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip2.X - (ip1.X - ip2.X), ip2.Y), new Size(2 * (ip1.X - ip2.X), 2 * (ip1.Y - ip2.Y)));
                DrawEllipse(g, rectangle);
            }
            else if (ip1.X > ip2.X && ip1.Y < ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip2.X - (ip1.X - ip2.X), ip1.Y - (ip2.Y - ip1.Y)), new Size(2 * (ip1.X - ip2.X), 2 * (ip2.Y - ip1.Y)));
                DrawEllipse(g, rectangle);
            }
            else if (ip1.X < ip2.X && ip1.Y > ip2.Y)
            {
                rectangle = new Rectangle(new Point(ip1.X, ip2.Y), new Size(2 * (ip2.X - ip1.X), 2 * (ip1.Y - ip2.Y)));
                DrawEllipse(g, rectangle);
            }

            // Equal width and height take the else branch, marking x as not the longer axis.
            if (rectangle.Width > rectangle.Height)
            {
                // Subtracting the box origin from the center gives the half-width and half-height.
                flagA = centerPoint.X - rectangle.X;
                flagB = centerPoint.Y - rectangle.Y;
                isFocusInXAxis = true;
            }
            else
            {
                flagB = rectangle.Width / 2;
                flagA = rectangle.Height / 2;
                isFocusInXAxis = false;
            }
        }

        private void DrawEllipse(Graphics g, Rectangle rectangle)
        {
            // A fill uses the brush ay; an outline uses pen.
            if (isFill)
            {
                g.FillEllipse(ay,rectangle);
            }
            else
            {
                g.DrawEllipse(pen,rectangle);
            }
        }
    }
}
