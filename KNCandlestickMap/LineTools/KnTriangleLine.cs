/*
 * Draws a triangle from three anchors, either as a closed outline with pen or filled with the ay
 * brush when isFill is set. Hit-testing checks every placed anchor within 6.5, then the edges 0 to
 * 1, 1 to 2 and 2 to 0 in that order. An edge counts only when KnFuncHelp.GetPointIsInLine reports
 * a hit and outMouseArea is 0. While placing, preview lines join the placed points and close back
 * through the mouse point.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//三角形
namespace KNCandlestickMap.LineTools
{
    public class KnTriangleLine : KnCustomDraw
    {
        public KnTriangleLine()
        {
            // The constructor sets cdSpeciality to 8; Copy carries it to the new instance.
            this.cdSpeciality = 8;
        }


        #region 重写方法

        public override bool VerifyInScop(Point p)
        {
            foreach (KnCustomData cd in cdData)
            {
                // Each anchor's selected flag is overwritten in order until the first hit, so
                // anchors before the hit end up false and those after it are left untouched.
                selected = cd.selected = KnFuncHelp.GetLineSpace(cd.virtualPoint.X, cd.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }

            int outMouseArea = 0;
            double outMouseRange = 0;
            // The edge tests index cdData[0] to cdData[2], so they need all three points placed.
            Point point1 = cdData[0].virtualPoint;
            Point point2 = cdData[1].virtualPoint;
            bool isInScop = KnFuncHelp.GetPointIsInLine(p, point1, point2, 5, ref outMouseArea, ref outMouseRange);
            // An edge is accepted only when the helper also reports outMouseArea 0.
            selected = isInScop && outMouseArea == 0;
            if (selected)
            {
                return selected;
            }

            point1 = cdData[1].virtualPoint;
            point2 = cdData[2].virtualPoint;
            if (!selected)
            {
                isInScop = KnFuncHelp.GetPointIsInLine(p, point1, point2, 5, ref outMouseArea, ref outMouseRange);
                selected = isInScop && outMouseArea == 0;
                if (selected)
                {
                    return selected;
                }
            }

            point1 = cdData[2].virtualPoint;
            point2 = cdData[0].virtualPoint;
            if (!selected)
            {
                isInScop = KnFuncHelp.GetPointIsInLine(p, point1, point2, 5, ref outMouseArea, ref outMouseRange);
                selected = isInScop && outMouseArea == 0;
                if (selected)
                {
                    return selected;
                }
            }

            return false;
        }


        public override void CheckedDone()
        {
            // The triangle is complete once exactly three anchors exist.
            this.isDone = cdData.Count() == 3;
        }

        public override KnCustomDraw Copy()
        {
            return new KnTriangleLine()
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
                font = this.font
            };
        }


        public override void Draw(Graphics g)
        {
            base.UpdateData();
            if (this.isDone)
            {
                if (!this.valid) { return; }

               
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // Repeating the first point at the end makes DrawLines close the outline back to
                // the start.
                Point[] points = new Point[] { cdData[0].virtualPoint, cdData[1].virtualPoint, cdData[2].virtualPoint, cdData[0].virtualPoint };
                

                // The fill and the outline are exclusive: a filled triangle gets no border stroke.
                if(isFill)
                    g.FillPolygon(ay, points);
                else
                    g.DrawLines(pen, points);

                if (!this.selected)
                {
                    return;
                }

                for (int ii = 0; ii < cdData.Count; ii++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[ii].virtualPoint, 13, 13, cdColor);
                }
            }
            else
            {
                if (cdData.Count != 0)
                {
                    g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                    //绘制第一个点到当前鼠标可选点的趋势线
                    g.DrawLine(pen, cdData[0].virtualPoint, this.virtualPoint);

                    // With one point, both this loop and the line above draw the same segment to
                    // the mouse. With two points, the lines drawn are 0 to the mouse, 0 to 1, and
                    // 1 to the mouse, which previews the closed triangle.
                    for (int ii = 0; ii < cdData.Count; ii++)
                    {
                        if (ii < cdData.Count - 1)
                        {
                            g.DrawLine(pen, cdData[ii].virtualPoint, cdData[ii + 1].virtualPoint);
                        }
                        else
                        {
                            g.DrawLine(pen, cdData[ii].virtualPoint, this.virtualPoint);
                        }
                    }

                }
            }
        }

        #endregion

    }
}
