/*
 * Draws a horizontal line across the full width of the view at the Y of a single placed point. The
 * axis value at that Y is shown right-aligned at the right edge, just above the line. Drawing is
 * the same whether or not placement is complete, and a handle appears on the point while selected.
 * Hit testing accepts either the handle or anywhere along the full-width line.
 */
using System;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 水平线
    /// </summary>
    public class KnHorizontalLine : KnCustomDraw
    {
        /// <summary>
        /// Right-aligned, vertically centred layout for the value label.
        /// </summary>
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// Label box reused on each Draw, which sets its size and position.
        /// </summary>
        private Rectangle valueRectangle = new Rectangle(0, 0, 1, 1);
        public KnHorizontalLine()
            : base()
        {
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;
        }
        public override bool VerifyInScop(Point p)
        {
            // Assumes at least one point. A handle hit within 6.5 px is tried first.
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!selected)
            {
                int tempIndex = 0;
                double tempD = 0;
                var tempRectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                // Tests the full-width segment at the point's Y with a 5 px tolerance, not only
                // the area near the point. The out index must be 0.
                bool state = KnFuncHelp.GetPointIsInLine(p, new Point(tempRectangle.X, cdData[0].virtualPoint.Y), new Point(tempRectangle.X + tempRectangle.Width, cdData[0].virtualPoint.Y), 5, ref tempIndex, ref tempD);
                selected = state && tempIndex == 0;
            }
            return selected;
        }
        public override void CheckedDone()
        {
            // One placed point completes the tool.
            isDone = cdData.Count() == 1;
        }
        public override KnCustomDraw Copy()
        {
            return new KnHorizontalLine()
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
            // Draw may run before any point is placed, and with none there is nothing to draw.
            if (cdData.Count == 0)
                return;
            base.UpdateData();
            if (!valid)
                return;
            var viewrect = layer.GetRelativeRectangle(RectangleFlag.Relative);
            g.SetClip(viewrect);
            int tempy = cdData[0].virtualPoint.Y;
            g.DrawLine(pen, new Point(viewrect.X, tempy), new Point(viewrect.X + viewrect.Width, tempy));
            // The value is read from the axis at the line's pixel Y, not from the stored point
            // data.
            double tempvalue = layer.CoordinateAxisGetValueByPx(tempy);
            // The label box is 200 × 20 px, ends at the view's right edge and has its bottom on
            // the line. Centred text therefore sits about 10 px above the line.
            valueRectangle.Y = tempy - 20;
            valueRectangle.X = viewrect.X + viewrect.Width - 200;
            valueRectangle.Height = 20;
            valueRectangle.Width = 200;
            g.DrawString(tempvalue.ToString(this.cdStrFormat), font, ay, valueRectangle, sf);
            if (!selected)
                return;
           
            KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, this.cdColor);
        }
    }
}
