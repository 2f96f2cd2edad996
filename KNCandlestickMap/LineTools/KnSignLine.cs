/*
 * Draws a single-point marker symbol on a chart layer. The one placed point is its anchor.
 * Hit-testing accepts a click inside a 21 by 21 pixel box around the anchor's screen position.
 * Drawing places a 25 by 25 symbol of sysbolType roughly centered on that position, filled with
 * foreColor and outlined with lineColor. Nothing is drawn until the single point has been placed.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//记号标题
namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 记号线
    /// </summary>
    public class KnSignLine : KnCustomDraw
    {
        /// <summary>
        /// One rectangle is reused on every draw; only its Location changes, and its 25 by 25 size
        /// stays fixed.
        /// </summary>
        Rectangle rectangle = new Rectangle(0,0,25,25);
        Color foreColor = Color.Red;
        Color lineColor = Color.Black;



        #region 重写方法

        /// <summary>
        /// The check is inclusive: a point up to 10 pixels off on each axis counts as a hit. It
        /// also sets selected as a side effect, and it reads cdData[0], so at least one point must
        /// exist.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            Point p1 = cdData[0].virtualPoint;
            if (p.X > p1.X + 10 || p.X < p1.X - 10)
            {
                this.selected = false;
                return false;
            }

            if (p.Y > p1.Y + 10 || p.Y < p1.Y - 10)
            {
                this.selected = false;
                return false;
            }

            this.selected = true;
            return true;
        }

        public override void CheckedDone()
        {
            // The marker is complete as soon as exactly one point is placed.
            this.isDone = cdData.Count() == 1;
        }

        public override KnCustomDraw Copy()
        {
            // Besides the shared base fields, sysbolType, foreColor and lineColor are assigned
            // here, so the copy draws the same symbol in the same colors.
            return new KnSignLine()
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
                font = this.font,

                sysbolType = this.sysbolType,
                foreColor = this.foreColor,
                lineColor = this.lineColor
            };
        }

        /// <summary>
        /// The first argument is taken as foreColor and the second as lineColor. With fewer than
        /// two arguments the colors stay unchanged. An argument that is not a Color fails the
        /// unboxing cast.
        /// </summary>
        public override void SetLineStyle(params Object[] paramsList)
        {
            if(paramsList.Count() < 2)
            {
                return;
            }

            foreColor = (Color)paramsList[0];
            lineColor = (Color)paramsList[1];

        }

        public override void Draw(Graphics g)
        {
            if (isDone)
            {
                base.UpdateData();
                if (!this.valid) { return; }

                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                // Subtracting 12 from each coordinate centers the 25 pixel box: an anchor at (100,
                // 50) gives a box from (88, 38) to (113, 63).
                rectangle.Location = new Point( cdData[0].virtualPoint.X - 12,cdData[0].virtualPoint.Y - 12);

                KNDrawLibrary.DrawSysbol(g, sysbolType, rectangle, 5, this.foreColor,this.lineColor, Color.Transparent);

            }
        }



        #endregion
    }


}
