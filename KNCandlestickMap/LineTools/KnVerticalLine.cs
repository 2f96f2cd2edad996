/*
 * Draws a vertical line at the single anchor's X, spanning the full height of the layer rectangle.
 * Hit-testing accepts the anchor within 6.5, or any point near that full-height segment where
 * GetPointIsInLine reports outMouseArea 0 with a tolerance of 5. Draw does not check isDone: the
 * line is drawn as soon as one point exists, so there is no separate preview.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//垂直线
namespace KNCandlestickMap.LineTools
{
    public class KnVerticalLine : KnCustomDraw
    {
        #region 重写方法

        public override bool VerifyInScop(Point p)
        {
            // The anchor result is also stored on cdData[0].selected.
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!selected)
            {
                int outMouseArea = 0;
                double outMouseRange = 0;
                // The tested segment runs from the top to the bottom of the layer, the same one
                // Draw strokes, so a click anywhere along the visible line can select it.
                Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                bool isInScop = KnFuncHelp.GetPointIsInLine(p, 
                    new Point(cdData[0].virtualPoint.X, rectangle.Y), 
                    new Point(cdData[0].virtualPoint.X, rectangle.Y + rectangle.Height), 
                    5, ref outMouseArea, ref outMouseRange);
                
                selected = isInScop && outMouseArea == 0;
            }
            return selected;
        }

        public override void CheckedDone()
        {
            // The line is complete once exactly one point is placed.
            this.isDone = cdData.Count() == 1;
        }

        public override KnCustomDraw Copy()
        {
            return new KnVerticalLine()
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
            // With no points there is nothing to draw. With one point, the full line is drawn
            // whether or not isDone has been set.
            if (cdData.Count != 0)
            {
                base.UpdateData();

                if (!this.valid) { return; }
                Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(rectangle);
                g.DrawLine(pen, new Point(cdData[0].virtualPoint.X, rectangle.Y), new Point(cdData[0].virtualPoint.X, rectangle.Y + rectangle.Height));
                if (!this.selected)
                {
                    return;
                }
                // A gauge point marks the anchor only while the line is selected.
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
            }
        }


        #endregion

    }
}
