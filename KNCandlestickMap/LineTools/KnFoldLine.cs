/*
 * Draws a polyline through any number of placed vertices. While placing, it draws each segment
 * between placed vertices plus a rubber-band segment from the last vertex to the cursor. After
 * completion it draws only the segments, with gauge handles on each vertex while selected.
 * VerifyInScop tests the vertex handles first and then every segment.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnFoldLine : KnCustomDraw
    {
        public override bool VerifyInScop(Point p)
        {
            foreach (var item in cdData)
            {
                // A vertex handle within 6.5 px takes priority over a segment hit.
                selected = item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            int tempIndex = 0;
            double tempD = 0;
            for (int i = 0; i < cdData.Count - 1; i++)
            {
                // Each consecutive pair of vertices forms a segment tested with a 5 px tolerance.
                // A hit also requires the helper's out index to be 0.
                bool state1 = KnFuncHelp.GetPointIsInLine(p, cdData[i].virtualPoint, cdData[i + 1].virtualPoint, 5, ref tempIndex, ref tempD);
                selected = state1 && tempIndex == 0;
                if (selected)
                {
                    return selected;
                }
            }
            return false;
        }
        public override void RightDownComplement()
        {
            // Completion needs at least two vertices, so a single placed point leaves the tool
            // open.
            isDone = cdData.Count > 1;
        }
        public override KnCustomDraw Copy()
        {
            return new KnFoldLine()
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
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // N vertices give N - 1 segments, so zero or one vertex draws nothing.
                for (int i = 0; i < cdData.Count - 1; i++)
                {
                    g.DrawLine(pen, cdData[i].virtualPoint, cdData[i + 1].virtualPoint);
                }
                // Handles are drawn only while the line is selected.
                if (!selected)
                    return;
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else
            {
                // There is nothing to preview until the first vertex exists.
                if (cdData.Count == 0)
                    return;
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                for (int i = 0; i < cdData.Count; i++)
                {
                    if (i < cdData.Count - 1)
                    {
                        g.DrawLine(pen, cdData[i].virtualPoint, cdData[i + 1].virtualPoint);
                    }
                    else
                    {
                        // The last placed vertex connects to the cursor position, so the next
                        // segment follows the mouse.
                        g.DrawLine(pen, cdData[i].virtualPoint, this.virtualPoint);
                    }
                }
            }
        }
    }
}
