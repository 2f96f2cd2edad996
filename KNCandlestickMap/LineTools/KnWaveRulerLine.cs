/*
 * Draws a wave ruler from three anchors. The move from point 1 to point 2 gives a vertical span,
 * and from point 3 a horizontal level is drawn at point3.Y plus ratio times span for each selected
 * BranchLine. Each level is labeled with the axis value that the layer maps its pixel Y to.
 * Auto-extend is on by default and runs levels from point 2's X to the layer's right edge; without
 * it they stop at point 3's X. Hit-testing mirrors this geometry: anchors first, then the two
 * legs, then the level lines within the same X range. While placing, a two-point or three-point
 * preview follows the mouse.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//K线矩尺
namespace KNCandlestickMap.LineTools
{
    public class KnWaveRulerLine : KnCustomDraw
    {

        /// <summary>
        /// Labels are right-aligned and vertically centered inside valueRectangle.
        /// </summary>
        StringFormat sf = new StringFormat();
        /// <summary>
        /// One label rectangle is reused for every level; each draw sets its position and size.
        /// </summary>
        Rectangle valueRectangle = new Rectangle(0, 0, 1, 1);

        public KnWaveRulerLine()
        {
            this.cdSpeciality = 4;

            // Copy's object initializer runs after this constructor, so a copy keeps the source's
            // isAutoExtend and cdSpeciality rather than these defaults.
            this.isAutoExtend = true;

            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Far;
        }


        #region 重写方法


        public override bool VerifyInScop(Point p)
        {
            foreach (KnCustomData cd in cdData)
            {
                selected = cd.selected = KnFuncHelp.GetLineSpace(cd.virtualPoint.X, cd.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }

            Point point1 = cdData[0].virtualPoint;
            Point point2 = cdData[1].virtualPoint;
            Point point3 = cdData[2].virtualPoint;

            int outMouseArea = 0;
            double outMouseRange = 0;
            bool isInScop = KnFuncHelp.GetPointIsInLine(p, point1, point2, 5, ref outMouseArea, ref outMouseRange);
            selected = isInScop && outMouseArea == 0;
            if (selected)
            {
                return selected;
            }
            isInScop = KnFuncHelp.GetPointIsInLine(p, point2, point3, 5, ref outMouseArea, ref outMouseRange);
            selected = isInScop && outMouseArea == 0;
            if (selected)
            {
                return selected;
            }

            // With auto-extend, levels start at point 2's X and run rightward, so nothing left of
            // point 2 can hit a level.
            if (isAutoExtend && p.X < point2.X)
            {
                return false;
            }

            // Without auto-extend, these two checks reject clicks outside the span between points 2
            // and 3, whichever side point 3 is on.
            if (!isAutoExtend && point2.X < point3.X && (p.X < point2.X || p.X > point3.X))
            {
                return false;
            }

            if (!isAutoExtend && point2.X > point3.X && (p.X > point2.X || p.X < point3.X))
            {
                return false;
            }


            // For p1.Y = 300, p2.Y = 200 and p3.Y = 250, the span is -100. A ratio of 0.618 then
            // gives a level at 250 + (int)(-61.8) = 189, since the cast truncates toward zero,
            // matching the Y drawn in DrawWaveRulerLine.
            int width = point2.Y - point1.Y;
            int newXForSlope = 0;


            foreach (BranchLine branch in cdBranchLines)
            {
                if (!branch.isSelected)
                {
                    continue;
                }

                newXForSlope = point3.Y + (int)(branch.branchRatio * width);
                // The level test is purely vertical, strictly within 5 pixels; the X range was
                // already checked above.
                selected = p.Y < (newXForSlope + 5) && p.Y > (newXForSlope - 5);

                if (selected)
                {
                    return selected;
                }
            }

            return false;
        }


        public override void CheckedDone()
        {
            // The ruler is complete once exactly three anchors exist.
            this.isDone = cdData.Count() == 3;
        }

        public override KnCustomDraw Copy()
        {
            return new KnWaveRulerLine()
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

                DrawWaveRulerLine(g, rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint, cdData[2].virtualPoint);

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
                    Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                    g.SetClip(rectangle);
                    // One placed point previews the two-point form to the mouse, and two placed
                    // points preview the three-point form with the mouse as point 3.
                    if (cdData.Count == 1)
                    {
                        DrawWaveRulerLine(g, rectangle, cdData[0].virtualPoint, this.virtualPoint);
                    }
                    if (cdData.Count == 2)
                    {
                        DrawWaveRulerLine(g, rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint, this.virtualPoint);
                    }
                }
            }

        }


        /// <summary>
        /// 绘制两条点的波浪测量
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        private void DrawWaveRulerLine(Graphics g, Rectangle rectangle, Point ip1, Point ip2)
        {
            // Horizontal guides run across the whole layer at both Y values, plus the connecting
            // leg.
            g.DrawLine(pen, rectangle.X, ip1.Y, rectangle.X + rectangle.Width, ip1.Y);
            g.DrawLine(pen, rectangle.X, ip2.Y, rectangle.X + rectangle.Width, ip2.Y);
            g.DrawLine(pen, ip1, ip2);
        }

        /// <summary>
        /// 绘制三条点的波浪测量,如果第三点比第二点在左边，那么计算比例的时候先把所有点设置和第二点同一方向。
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        /// <param name="ip3"></param>
        private void DrawWaveRulerLine(Graphics g,Rectangle rectangle, Point ip1, Point ip2, Point ip3)
        {
            // The full-width guides at points 1 and 2 appear only during placement; the finished
            // ruler shows just the legs and levels.
            if (!isDone)
            {
                g.DrawLine(pen, rectangle.X, ip1.Y, rectangle.X + rectangle.Width, ip1.Y);
                g.DrawLine(pen, rectangle.X, ip2.Y, rectangle.X + rectangle.Width, ip2.Y);
            }
            g.DrawLine(pen, ip1, ip2);
            g.DrawLine(pen, ip2, ip3);

            //是否自动延长线段
            int exInt = isAutoExtend ? rectangle.X + rectangle.Width : ip3.X;

            int width = ip2.Y - ip1.Y;
            double value = 0.0;
            // This base line at point 3's Y is the zero-ratio level, from point 2's X to the
            // extension end.
            g.DrawLine(pen, ip2.X, ip3.Y, exInt, ip3.Y);
            // The label box is 200 pixels wide and ends at the extension end when point 3 is right
            // of point 2, otherwise at point 2's X. With a layer at X 0 and width 800 and
            // auto-extend on, it spans 600 to 800.
            valueRectangle.X = ip3.X > ip2.X ? exInt - 200 : ip2.X - 200;
            valueRectangle.Width = 200;
            valueRectangle.Height = 20;
           
            Point slopePoint = new Point();
            foreach (BranchLine branch in cdBranchLines)
            {
                if (!branch.isSelected)
                {
                    continue;
                }
                slopePoint = new Point(ip2.X, ip3.Y + (int)(branch.branchRatio * width));
                g.DrawLine(pen, slopePoint, new Point(exInt, slopePoint.Y));

                // The label shows the layer's axis value for this pixel Y, formatted with
                // cdStrFormat.
                value = layer.CoordinateAxisGetValueByPx(slopePoint.Y);
                // The 20-pixel-high box ends at the level line, so the text sits just above it.
                valueRectangle.Y = slopePoint.Y - 20;
                g.DrawString(value.ToString(cdStrFormat), font, ay, valueRectangle, sf);
            }
        }

        #endregion

    }
}
