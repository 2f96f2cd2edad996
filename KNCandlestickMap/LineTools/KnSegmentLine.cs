/*
 * Draws a straight segment between two anchors, with gauge points at both ends when selected.
 * VerifyInScop tests each anchor and then the segment within 5 pixels, storing the result in the
 * shared selected flags that Draw reads. Draw calls UpdateData on every call. While isDone is
 * false it draws a preview from the first anchor to base.virtualPoint.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using DorriVik;

namespace KNCandlestickMap.LineTools
{
    public class KnSegmentLine : KnCustomDraw
    {
        public override bool VerifyInScop(Point p)
        {
            // cdData[1] is tested and flagged only when cdData[0] missed; both entries must exist.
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
                bool success = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5, ref i, ref average);
                // Only position code 0 from GetPointIsInLine counts here, where the ray also
                // accepts 2.
                selected = success && i == 0;
            }

            return selected;
        }

        public override void CheckedDone()
        {
            // The shape counts as finished only with exactly two anchors.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            // Builds a new segment with each listed member assigned from this one.
            return new KnSegmentLine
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

                // Drawn between the anchors as they stand after UpdateData, clipped to the layer
                // rectangle.
                g.DrawLine(pen, cdData[0].virtualPoint, cdData[1].virtualPoint);

                if (!selected)
                    return;

                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, cdColor);
            }
            else if (cdData.Count != 0)
            {
                //画一条正在绘制的线段
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                g.DrawLine(pen, cdData[0].virtualPoint, base.virtualPoint);
            }
        }
    }
}
