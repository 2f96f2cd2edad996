/*
 * Ratio-level tool. Two points define a diagonal, and horizontal levels are drawn at the 0% end,
 * at each selected branch ratio and at the 100% end, each labelled with its axis value and
 * percentage. isReversal swaps which point is the 0% end, and isAutoExtend runs the levels to the
 * layer's right edge. VerifyInScop records the branch level under the mouse in selectLineIndex,
 * and RateLineMouseMove then rewrites that level's ratio from the mouse Y.
 */
using System;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using System.Linq;
using System.Drawing.Drawing2D;

namespace KNCandlestickMap.LineTools
{
    public class KnRateLine : KnCustomDraw
    {
        /// <summary>
        /// Index into cdBranchLines of the level last hit; -1 means none, and RateLineMouseMove
        /// then does nothing.
        /// </summary>
        private int selectLineIndex = -1;
        /// <summary>
        /// Right-aligned, vertically centred format for level labels, drawn into valueRectangle,
        /// which every label reuses.
        /// </summary>
        private StringFormat sf = new StringFormat();
        private Rectangle valueRectangle = new Rectangle(0, 0, 1, 1);
        public KnRateLine()
        {
            cdSpeciality = 20;
            sf.Alignment = StringAlignment.Far;//靠右
            sf.LineAlignment = StringAlignment.Center;//垂直居中
        }

        /// <summary>
        /// 判断坐标是否在对象范围内
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public override bool VerifyInScop(Point p)
        {
            // Order is handles, then the diagonal (side 0 within 5 px), then an X-range filter,
            // then selected branch levels. A level hit sets rateLineSelected and clears selected,
            // so the two flags separate a whole-tool hit from a level hit.
            foreach (var item in cdData)
            {
                selected=item.selected = KnFuncHelp.GetLineSpace(item.virtualPoint.X, item.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    rateLineSelected = false;
                    return selected;
                }
            }

            #region 处理区间线

            Point ip1 = cdData[0].virtualPoint;
            Point ip2 = cdData[1].virtualPoint;
            int side = 0;
            double existY = 0;
            bool result = KnFuncHelp.GetPointIsInLine(p, ip1, ip2, 5, ref side, ref existY);
            selected = result && side == 0;
            if (selected)
            {
                rateLineSelected = false;
                return selected;
            }
             else if (isAutoExtend && p.X < ip1.X)
            {
                rateLineSelected = false;
                selected = false;
                return false;
            }
            else if (!isAutoExtend && ip2.X < ip1.X)


            {
                if (p.X < ip2.X || p.X > ip1.X)
                {
                    selected=  false;
                    rateLineSelected = false;
                    return false;
                }
            }
            else if (!isAutoExtend && ip2.X > ip1.X)
            {
                if (p.X < ip1.X || p.X > ip2.X)
                {
                    selected = false;
                    rateLineSelected = false;
                    return false;
                }
            }

            #endregion


            Point leftPoint = isReversal ? ip2 : ip1;
            Point rightPoint = isReversal ? ip1 : ip2;
            int height = rightPoint.Y - leftPoint.Y;
            int lineY = 0;
            float proportion = 0;

            for (int i = 0; i < this.cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                    continue;
                proportion = cdBranchLines[i].branchRatio;
                // Same level Y as DrawRateLine. Left Y 100, right Y 300 and ratio 0.5 give 200,
                // which hits for mouse Y 196 to 204.
                lineY = (int)(leftPoint.Y + height * proportion);

                rateLineSelected = p.Y < lineY + 5 && p.Y > lineY - 5;
                if (rateLineSelected)
                {
                    selectLineIndex = i;
                    selected = false;
                    return rateLineSelected;
                }
            }

            return false;
        }

        /// <summary>
        /// 判断当前记录是否完成绘图
        /// </summary>
        public override void CheckedDone()
        {
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            KnRateLine data = new KnRateLine();
            data.cdColor = cdColor;
            data.cdBranchLines = cdBranchLines;
            data.cdData = cdData;
            data.cdID = cdID;
            data.cdIndicatorName = cdIndicatorName;
            data.cdInstrumentID = cdInstrumentID;
            data.cdNameType = cdNameType;
            data.cdPeriod = cdPeriod;
            data.cdSize = cdSize;
            data.cdStyle = cdStyle;
            data.cdType = cdType;
            data.cdUnit = cdUnit;
            data.valid = valid;
            data.layer = layer;
            data.candlestickFactory = candlestickFactory;
            data.isDone = isDone;
            data.isLock = isLock;
            data.cdSpeciality = cdSpeciality;
            data.cdLineProportion = cdLineProportion;
            data.ascent = ascent;
            data.lineStyle = lineStyle;
            data.isAutoExtend = isAutoExtend;
            data.isFill = isFill;
            data.isReversal = isReversal;
            data.isShowFirstPeriodIndex = isShowFirstPeriodIndex;
            data.pen = pen;
            data.ay = ay;
            data.cdFontName = cdFontName;
            data.cdFontSize = cdFontSize;
            data.font = font;
            return data;
        }

        /// <summary>
        /// 绘制当前图形
        /// </summary>
        /// <param name="g"></param>
        public override void Draw(Graphics g)
        {
            UpdateData();
            if (isDone)//完成绘制,画取完图
            {
                if (!valid) return;
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                DrawRateLine(g, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (!selected && !rateLineSelected) return;
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);//辅助占位点
                }
            }
            else//未绘制完成,画预画线
            {
                if (cdData.Count == 0) return;
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                DrawRateLine(g, cdData[0].virtualPoint, virtualPoint);
            }
        }
        /// <summary>
        /// The new ratio is the mouse's position between the 0% and 100% ends, rounded to three
        /// decimals through a string round-trip. Left Y 100, right Y 300 and mouse Y 161 give
        /// 0.305. Nothing happens when selectLineIndex is -1 or past the end of cdBranchLines.
        /// </summary>
        public override void RateLineMouseMove(Point point)
        {
            if (selectLineIndex == -1) return;
            if (cdBranchLines.Count <= selectLineIndex) return;
            Point ip1 = cdData[0].virtualPoint;
            Point ip2 = cdData[1].virtualPoint;
            Point leftPoint = isReversal ? ip2 : ip1;
            Point rightPoint = isReversal ? ip1 : ip2;
            int height = rightPoint.Y - leftPoint.Y;
            //修改比率
            float proportion = (point.Y - leftPoint.Y) * 1.0f / height;
           float.TryParse( proportion.ToString("0.000"),out proportion);
            cdBranchLines[selectLineIndex].branchRatio = proportion;
        }

        /// <summary>
        /// Draws the diagonal, then the 0% level at the left point's Y, each selected branch level,
        /// and the 100% level at the right point's Y. Each level runs from ip1.X to endX: the
        /// layer's right edge with auto-extend, otherwise ip2.X.
        /// </summary>
        private void DrawRateLine(Graphics g, Point ip1, Point ip2)
        {
            Rectangle r = layer.GetRelativeRectangle(RectangleFlag.Relative);
            Point leftPoint = isReversal ? ip2 : ip1;
            Point rightPoint = isReversal ? ip1 : ip2;
            int height = rightPoint.Y - leftPoint.Y;
            int endX = isAutoExtend ? r.X + r.Width : ip2.X;
            int lineY = 0;
            g.DrawLine(pen, ip1, ip2);//主线
            DrawLine(g, ip1, ip2, endX, leftPoint.Y, 0);
            //画比率线
            for (int i = 0; i < this.cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                    continue;
                lineY = (int)(leftPoint.Y + height * cdBranchLines[i].branchRatio);
                DrawLine(g, ip1, ip2, endX, lineY, cdBranchLines[i].branchRatio);
            }
            DrawLine(g, ip1, ip2, endX, rightPoint.Y, 1);
        }

        /// <summary>
        /// The label is the axis value at proportionY in cdStrFormat plus the ratio as a
        /// percentage, so 0.618 shows 61.8%. It sits in a 200x20 box just above the line, right
        /// edge at endX when ip2 is right of ip1, otherwise at ip1.X.
        /// </summary>
        private void DrawLine(Graphics g, Point ip1, Point ip2, int endX, int proportionY, float proportion)
        {
            g.DrawLine(pen, ip1.X, proportionY, endX, proportionY);

            string valueStr = layer.CoordinateAxisGetValueByPx(proportionY).ToString(cdStrFormat)+
                " " +(proportion * 100).ToString("0.0")+"%";

            valueRectangle.X = ip2.X > ip1.X ? endX - 200 : ip1.X - 200;
            valueRectangle.Y = proportionY - 20;
            valueRectangle.Width = 200;
            valueRectangle.Height = 20;
            g.DrawString(valueStr, font, ay, valueRectangle, sf);
        }
    }
}
