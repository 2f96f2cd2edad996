/*
 * Draws a trend line through two anchors, extended in both directions to the edges of the layer
 * rectangle. KnFuncHelp.GetRectLineIntersectionPoint provides the two border points actually
 * drawn. Hit-testing tries each anchor within 6.5, then nearness to the line through
 * KnFuncHelp.GetPointIsInLine with a tolerance of 5; the outMouseArea result is not checked here,
 * unlike the triangle and wave ruler tools. While placing, the same extension is applied between
 * the first anchor and the mouse point, and anchor gauges appear only when the finished line is
 * selected.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//趋势线
namespace KNCandlestickMap.LineTools
{
    public class KnTendencyLine : KnCustomDraw
    {
        #region 重写方法

        public override bool VerifyInScop(Point p)
        {
            // The first anchor is tested before the second, and each result is stored on that
            // anchor's selected flag.
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!selected)
            {
                selected = cdData[1].selected = KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y, p.X, p.Y) <= 6.5;
            }
            if (!selected)
            {
                int outMouseArea = 0;
                double outMouseRange = 0;
                // The ref outputs are only required by the helper's signature; they are discarded.
                selected = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5, ref outMouseArea, ref outMouseRange);
            }

            return selected;
        }


        public override void CheckedDone()
        {
            // The line is complete once exactly two anchors exist.
            this.isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            return new KnTendencyLine()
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
                Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(rectangle);
                Point ip1 = new Point(0, 0);
                Point ip2 = new Point(0, 0);
                // The line is drawn only when the helper returns true, with ip1 and ip2 filled in
                // through ref as the border points. Otherwise nothing is drawn for the line
                // itself.
                if (KnFuncHelp.GetRectLineIntersectionPoint(rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint, ref ip1, ref ip2))
                {
                    g.DrawLine(pen, ip1, ip2);
                }
                // Gauge points mark both anchors only while the line is selected.
                if (!this.selected)
                {
                    return;
                }
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint,13, 13, cdColor);
                KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, cdColor);
            }
            else
            {
                if (cdData.Count != 0)
                {
                    
                    Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                    g.SetClip(rectangle);
                    Point ip1 = new Point(0, 0);
                    Point ip2 = new Point(0, 0);
                    // The rubber-band preview uses the same extension to the layer edges, with the
                    // mouse point as the second anchor.
                    if (KnFuncHelp.GetRectLineIntersectionPoint(rectangle, cdData[0].virtualPoint, this.virtualPoint, ref ip1, ref ip2))
                    {
                        g.DrawLine(pen, ip1, ip2);
                    }
                }
            }
        }


        #endregion

    }

}
