/*
 * Draws an axis-aligned rectangle whose opposite corners are the two anchors. It is either filled
 * with the brush ay or outlined with pen, depending on isFill. VerifyInScop tests the anchors and
 * then walks the four edges, setting the shared selected flag that Draw reads to show gauge
 * points. The finished shape and the preview while drawing both go through DrawRectanagleLine,
 * which turns any two corners into a rectangle with a positive size.
 */
using System;
using System.Linq;
using System.Drawing;

using DorriVik;

namespace KNCandlestickMap.LineTools
{
    public class KnRectangleLine : KnCustomDraw
    {
        public KnRectangleLine()
            : base()
        {
            base.cdSpeciality = 8;
        }

        /// <summary>
        /// Each anchor's own selected flag is written until one is hit, and the first hit returns
        /// at once. Two anchors are required below.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            foreach (var t in cdData)
            {
                t.selected = selected = (KnFuncHelp.GetLineSpace(t.virtualPoint.X, t.virtualPoint.Y,
                p.X, p.Y) <= 6.5);
                if (selected)
                    return selected;
            }
            int i = 0;
            double average = 0E-15;
            Point A, B;
            bool success;
            A = cdData[0].virtualPoint;
            // Edges are tested in order around the corners:
            // (x0,y0)→(x0,y1)→(x1,y1)→(x1,y0)→(x0,y0), where anchor 0 is (x0,y0) and anchor 1 is
            // (x1,y1). Each B becomes the next A.
            B = new Point(cdData[0].virtualPoint.X, cdData[1].virtualPoint.Y);
            success = KnFuncHelp.GetPointIsInLine(p, A, B, 5, ref i, ref average);
            // Only position code 0 from GetPointIsInLine counts, within a 5-pixel tolerance.
            selected = success && i == 0;
            if (selected)
                return selected;

            A = B;
            B = cdData[1].virtualPoint;
            if (!selected)
            {
                success = KnFuncHelp.GetPointIsInLine(p, A, B, 5, ref i, ref average);
                selected = success && i == 0;
                if (selected)
                    return selected;
            }
            

            A = B;
            B = new Point(cdData[1].virtualPoint.X, cdData[0].virtualPoint.Y);
            if (!selected)
            {
                success = KnFuncHelp.GetPointIsInLine(p, A, B, 5, ref i, ref average);
                selected = success && i == 0;
                if (selected)
                    return selected;
            }
            A = B;
            B = cdData[0].virtualPoint;
            if (!selected)
            {
                success = KnFuncHelp.GetPointIsInLine(p, A, B, 5, ref i, ref average);
                selected = success && i == 0;
                if (selected)
                    return selected;
            }
            // No edge matched, and selected is already false from the last test.
            return false;
        }

        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            return new KnRectangleLine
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
            UpdateData();

            if (isDone)
            {
                if (!valid)
                    return;

                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                // The preview and the finished shape share this routine; the finished one is
                // clipped to the layer first.
                DrawRectanagleLine(g, cdData[0].virtualPoint, cdData[1].virtualPoint);

                if (!selected)
                    return;

                // Gauge points go on every anchor in cdData, not just the first two.
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint,
                        13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                //画一条正在绘制的线段
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                DrawRectanagleLine(g, cdData[0].virtualPoint, this.virtualPoint);
            }
        }

        private void DrawRectanagleLine(Graphics g, Point ip1, Point ip2)
        {
            // Normalises two corners to a top-left origin and a positive size. Example: ip1
            // (50,80) and ip2 (20,100) match the third case, giving origin (20,80) and size 30×20.
            // When the two X values or the two Y values are equal, no case matches, and the 1×1
            // rectangle at (0,0) set here is used.
            Rectangle newRect = new Rectangle(0,0,1,1);
            if (ip1.X < ip2.X && ip1.Y < ip2.Y)
                newRect = new Rectangle(ip1, new Size(ip2.X - ip1.X, ip2.Y - ip1.Y));
            else if (ip1.X > ip2.X && ip1.Y > ip2.Y)
                newRect = new Rectangle(ip2, new Size(ip1.X - ip2.X, ip1.Y - ip2.Y));
            else if (ip1.X > ip2.X && ip1.Y < ip2.Y)
                newRect = new Rectangle(new Point(ip2.X, ip1.Y), new Size(ip1.X - ip2.X, ip2.Y - ip1.Y));
            else if (ip1.X < ip2.X && ip1.Y > ip2.Y)
                newRect = new Rectangle(new Point(ip1.X, ip2.Y), new Size(ip2.X - ip1.X, ip1.Y - ip2.Y));
            // isFill chooses one of two renderings: fill with ay, or outline with pen through
            // KNDrawLibrary.
            if (isFill)
            {
                g.FillRectangle(ay, newRect);
            }
            else
                KNDrawLibrary.DrawRectanagle(g, pen, newRect);
        }
    }
}
