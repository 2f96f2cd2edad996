/*
 * Draws a straight arrow between two chart points, with cdData[0] as the tail and cdData[1] as the
 * head. Hit testing covers both ends and the shaft. Until both points exist, Draw shows a plain
 * line from the first point to virtualPoint.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DorriVik;

namespace KNCandlestickMap.LineTools
{
    public class KnLeadLine : KnCustomDraw
    {
        /// <summary>
        /// Tests the tail handle and then the head handle within 6.5 px, marking which data entry
        /// was hit. It then tests the shaft within 5 px, counting it only when the helper reports
        /// type 0. It reads cdData[1], so two points must be present.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (selected == false) selected = cdData[1].selected = KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (selected == false)
            {
                int type = 0;
                double angle = 0d;
                bool flag = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, cdData[1].virtualPoint, 5d, ref type, ref angle);
                selected = flag && type == 0;
            }
           
            return selected;
        }

        public override void CheckedDone()
        {
            // The arrow is complete at exactly two points.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            KnLeadLine newKn = new KnLeadLine();
            newKn.cdColor = this.cdColor;
            newKn.cdBranchLines = this.cdBranchLines;
            newKn.cdData = this.cdData;
            newKn.cdID = this.cdID;
            newKn.cdIndicatorName = this.cdIndicatorName;
            newKn.cdInstrumentID = this.cdInstrumentID;
            newKn.cdNameType = this.cdNameType;
            newKn.cdPeriod = this.cdPeriod;
            newKn.cdSize = this.cdSize;
            newKn.cdStyle = this.cdStyle;
            newKn.cdType = this.cdType;
            newKn.cdUnit = this.cdUnit;
            newKn.valid = this.valid;
            newKn.layer = this.layer;
            newKn.candlestickFactory = this.candlestickFactory;
            newKn.isDone = this.isDone;
            newKn.isLock = this.isLock;
            newKn.cdSpeciality = this.cdSpeciality;
            newKn.cdLineProportion = this.cdLineProportion;
            newKn.ascent = this.ascent;
            newKn.lineStyle = this.lineStyle;
            newKn.isAutoExtend = this.isAutoExtend;
            newKn.isFill = this.isFill;
            newKn.isReversal = this.isReversal;
            newKn.isShowFirstPeriodIndex = this.isShowFirstPeriodIndex;
            newKn.pen = this.pen;
            newKn.ay = this.ay;
            newKn.cdFontName = this.cdFontName;
            newKn.cdFontSize = this.cdFontSize;
            newKn.font = this.font;
            return newKn;
        }

        public override void Draw(Graphics g)
        {
            // UpdateData runs before the isDone check, so positions are refreshed on every draw.
            base.UpdateData();
            if (isDone)
            {
                if (this.valid == false)
                {
                    return;
                }
                g.SetClip(this.layer.GetRelativeRectangle(RectangleFlag.Relative));
                // The arrowhead is an unfilled 10 by 10 cap set on the pen's end, so it appears at
                // cdData[1]. The cap stays on that pen object.
                pen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
                pen.CustomEndCap = new AdjustableArrowCap(10, 10, false);
                g.DrawLine(this.pen, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (selected == true)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, this.cdColor);
                    KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, this.cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                g.SetClip(this.layer.GetRelativeRectangle(RectangleFlag.Relative));
                g.DrawLine(pen, cdData[0].virtualPoint, virtualPoint);
            }
        }

        public KnLeadLine()
        {
        }
    }
}
