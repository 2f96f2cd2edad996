/*
 * Draws a circle centered on the first anchor whose radius is the distance to the second, either
 * filled with the brush ay or outlined with pen. DrawCircleLine stores the radius in side, and
 * VerifyInScop compares the mouse's distance from the center against it, so the hit test uses the
 * radius from the most recent Draw. Only a ring near the edge is hit-testable, even when the
 * circle is filled.
 */
using System;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using System.Windows.Forms;

namespace KNCandlestickMap.LineTools
{
    public class KnCircleLine : KnCustomDraw
    {
        /// <summary>
        /// Radius in whole pixels from the last DrawCircleLine; 0 before any draw.
        /// </summary>
        private int side = 0;

        public KnCircleLine()
        {
        }

        public override bool VerifyInScop(Point p)
        {
            
            foreach (KnCustomData data in cdData)
            {
                // A point within 6.5 of an anchor, as GetLineSpace measures it, selects that
                // handle and returns before the ring test.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // r is p's distance from the center, truncated to an int.
            int r = (int)Math.Sqrt(Math.Pow((double)(p.Y - cdData[0].virtualPoint.Y), 2) + Math.Pow((double)(p.X - cdData[0].virtualPoint.X), 2));
            // The band is strict: with side 50, any r from 46 to 54 selects.
            selected = side + 5 > r && side - 5 < r;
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

            // side is not carried over, so the copy's ring test needs a draw first.
            return new KnCircleLine()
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
                DrawCircleLine(g, cdData[0].virtualPoint, cdData[1].virtualPoint);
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
                DrawCircleLine(g, cdData[0].virtualPoint, virtualPoint);
            }
        }

        private void DrawCircleLine(Graphics g, Point ip1, Point ip2)
        {
            // The distance is truncated: anchors (0,0) and (3,4) give side 5.
            this.side = (int)Math.Sqrt(Math.Pow((double)(ip2.Y - ip1.Y), 2) + Math.Pow((double)(ip2.X - ip1.X), 2));
            if (isFill)
            {
                g.FillEllipse(ay, new Rectangle(new Point(ip1.X - side, ip1.Y - side), new Size(2 * side, 2 * side)));
            }
            else
            {
                g.DrawEllipse(pen, new Rectangle(new Point(ip1.X - side, ip1.Y - side), new Size(2 * side, 2 * side)));
            }
            // The radius line from the center to the second point is drawn only during the
            // preview.
            if (isDone)
            {
                return;
            }
            else g.DrawLine(pen, ip1, ip2);
        }
    }
}
