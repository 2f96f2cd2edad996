/*
 * Draws a ray from two anchor points: a solid segment between them and a dotted extension from the
 * second anchor to the point where the line meets the layer rectangle. VerifyInScop tests both
 * anchors and then the line, and writes the shared selected flags that Draw reads to decide
 * whether to add gauge points. Draw calls UpdateData first. While isDone is false it draws a
 * preview line from the first anchor to the shape's own virtualPoint.
 */
using System;
using System.Linq;
using System.Drawing;

using DorriVik;

namespace KNCandlestickMap.LineTools
{
    public class KnRayLine: KnCustomDraw
    {
        /// <summary>
        /// Dotted pen for the extension only, with 4-unit dashes and 4-unit gaps; the solid part
        /// uses the inherited pen.
        /// </summary>
        private Pen raypen;
        public KnRayLine()
            : base()
        {
            // cdColor is read once here, so Draw sets the colour again before each use to follow
            // later colour changes.
            raypen = new Pen(cdColor);
            raypen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            raypen.DashPattern = new float[] { 4, 4 };
        }

        /// <summary>
        /// Anchors are tested first so that a click near an endpoint marks that anchor's own
        /// selected flag. cdData[1] is only tested and flagged when cdData[0] missed. Two entries
        /// in cdData are required.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            cdData[0].selected = selected = (KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y,
                p.X, p.Y) <= 6.5);
            if (!selected)
            {
                cdData[1].selected = selected = (KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y,
                p.X, p.Y) <= 6.5);
            }
            if (!selected)
            {
                int i = 0;
                double average = 0E-15;
                // Accepts position codes 0 and 2 from GetPointIsInLine within a 5-pixel tolerance;
                // the segment tool accepts only 0.
                selected = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5, ref i, ref average) && (i == 2 || i == 0);
            }
            return selected;
        }

        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        /// <summary>
        /// Builds a new ray with the listed members assigned from this one. raypen is not among
        /// them, so the new instance uses the dotted pen made by its own constructor.
        /// </summary>
        public override KnCustomDraw Copy()
        {
            return new KnRayLine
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

                Rectangle newRect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(newRect);
                Point p = new Point(0, 0);
                // The solid and dotted parts are drawn only when the helper finds an intersection
                // p with the visible rectangle. Gauge points can still be drawn without it.
                if (KnFuncHelp.GetRectLineIntersectionPoint(newRect, cdData[0].virtualPoint, cdData[1].virtualPoint, ref p))
                {
                    g.DrawLine(pen, cdData[0].virtualPoint, cdData[1].virtualPoint);
                    raypen.Color = cdColor;
                    // The dotted part starts at the second anchor, so the anchor order sets the
                    // ray's direction.
                    g.DrawLine(raypen, cdData[1].virtualPoint, p);
                }
                if (!selected)
                    return;
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, cdColor);
            }
            else if (cdData.Count != 0)
            {
                //画一条正在绘制的线段M
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                g.DrawLine(pen, cdData[0].virtualPoint, this.virtualPoint);
            }
        }
    }
}
