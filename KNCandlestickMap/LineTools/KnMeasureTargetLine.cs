/*
 * Draws a target-measurement tool: horizontal lines at the two picked points' heights, plus chosen
 * branch levels repeated at the same pixel spacing. Each line is labelled at its right end with
 * the axis value at that height. Draw delegates to DrawMeasureLine, which labels each line through
 * DrawValue; while only one point exists, virtualPoint serves as the second. VerifyInScop
 * hit-tests the same level geometry, so both must compute the levels alike. isAutoExtend stretches
 * the lines across the layer rectangle instead of spanning only the points' X range.
 */
using DorriVik;
using System;
using System.Linq;
using System.Drawing;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnMeasureTargetLine : KnCustomDraw
    {
        /// <summary>
        /// Right-aligns each label horizontally and centres it vertically in valueRectangle.
        /// </summary>
        private StringFormat sf = new StringFormat();
        /// <summary>
        /// One rectangle is reused and repositioned for every label.
        /// </summary>
        private Rectangle valueRectangle = new Rectangle(0, 0, 1, 1);

        public KnMeasureTargetLine()
            : base()
        {
            cdSpeciality = (int)DrawSpecialityEnum.目标线段;
            sf.Alignment = StringAlignment.Far;
            sf.LineAlignment = StringAlignment.Center;
        }
        /// <summary>
        /// 检查鼠标是否在区间内
        /// </summary>
        /// <param name="p">屏幕坐标</param>
        public override bool VerifyInScop(Point p)
        {
            //通过全部VirtualPoints进行鼠标靠近判断，
            foreach (KnCustomData data in cdData)
            {
                // An endpoint counts as hit within 6.5 px, and the first hit returns at once.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }

            if (!isAutoExtend)
            {
                // When the lines are not extended, any X outside the span between the two points
                // misses, whichever point is on the left; equal X values apply no restriction.
                if (cdData[0].virtualPoint.X < cdData[1].virtualPoint.X && (cdData[0].virtualPoint.X > p.X || cdData[1].virtualPoint.X < p.X))
                {
                    selected = false;
                    return false;
                }
                else if (cdData[0].virtualPoint.X > cdData[1].virtualPoint.X && (cdData[0].virtualPoint.X < p.X || cdData[1].virtualPoint.X > p.X))
                {
                    selected = false;
                    return false;
                }
            }

            // A level counts as hit within 5 px vertically.
            selected = Math.Abs(p.Y - cdData[0].virtualPoint.Y) <= 5;
            if (selected)
            {
                return selected;
            }

            selected = Math.Abs(p.Y - cdData[1].virtualPoint.Y) <= 5;
            if (selected)
            {
                return selected;
            }

            // Branch line i lies at the first point's Y plus i times this spacing: with points at
            // 100 and 140, branch 2 lies at 180.
            int height = cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y;
            for (int i = 0; i < cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                {
                    continue;
                }
                selected = Math.Abs(p.Y - (cdData[0].virtualPoint.Y + height * i)) <= 5;
                if (selected)
                {
                    break;
                }
            }
            // If no selected branch is near, the last comparison left selected false.
            return selected;
        }
        /// <summary>
        /// 检查完成状态
        /// </summary>
        public override void CheckedDone()
        {
            // The tool is complete exactly when two points exist.
            isDone = cdData.Count() == 2;
        }
        /// <summary>
        /// 复制出一个画线工具
        /// </summary>
        public override KnCustomDraw Copy()
        {
            KnMeasureTargetLine line = new KnMeasureTargetLine();
            line.cdColor = this.cdColor;
            line.cdBranchLines = this.cdBranchLines;
            line.cdData = this.cdData;
            line.cdID = this.cdID;
            line.cdIndicatorName = this.cdIndicatorName;
            line.cdInstrumentID = this.cdInstrumentID;
            line.cdNameType = this.cdNameType;
            line.cdPeriod = this.cdPeriod;
            line.cdSize = this.cdSize;
            line.cdStyle = this.cdStyle;
            line.cdType = this.cdType;
            line.cdUnit = this.cdUnit;
            line.valid = this.valid;
            line.layer = this.layer;
            line.candlestickFactory = this.candlestickFactory;
            line.isDone = this.isDone;
            line.isLock = this.isLock;
            line.cdSpeciality = this.cdSpeciality;
            line.cdLineProportion = this.cdLineProportion;
            line.ascent = this.ascent;
            line.lineStyle = this.lineStyle;
            line.isAutoExtend = this.isAutoExtend;
            line.isFill = this.isFill;
            line.isReversal = this.isReversal;
            line.isShowFirstPeriodIndex = this.isShowFirstPeriodIndex;
            line.pen = this.pen;
            // The copy shares the label brush ay along with the other reference fields.
            line.ay = this.ay;
            line.cdFontName = this.cdFontName;
            line.cdFontSize = this.cdFontSize;
            line.font = this.font;
            return line;
        }
        /// <summary>
        /// 画自己
        /// </summary>
        public override void Draw(Graphics g)
        {
            //每次画图之前，先要更新自己的相关位置信息
            base.UpdateData();
            //判断画图状态
            if (isDone)
            {
                //判断数据是否有效
                if (!valid)
                {
                    // An invalid tool draws nothing, not even its selection handles.
                    return;
                }
                /*点线面都画在可画矩形*/
                Rectangle rect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(rect);
                DrawMeasureLine(g, rect, cdData[0].virtualPoint, cdData[1].virtualPoint);
                //绘制选择框缓冲区域
                if (selected)
                {
                    //两端的选择标记点KnDrawLibrary.DrawGaugePoint
                    for (int i = 0; i < cdData.Count; i++)
                    {
                        // Handles are drawn on every point while the tool is selected.
                        KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, this.cdColor);
                    }
                }
            }
            else
            {
                //此时没有点数据
                if (cdData.Count == 0)
                {
                    return;
                }
                else
                {
                    //只有一个点数据，画跟随鼠标的虚拟关系点
                    Rectangle rect = layer.GetRelativeRectangle(RectangleFlag.Relative);
                    g.SetClip(rect);
                    // In the preview the second level follows virtualPoint, so the spacing changes
                    // as the mouse moves.
                    DrawMeasureLine(g, rect, cdData[0].virtualPoint, virtualPoint);
                }
            }
        }

        private void DrawMeasureLine(Graphics g, Rectangle rect, Point p1, Point p2)
        {
            int height = p2.Y - p1.Y;
            // Extended lines run across the full layer rectangle; otherwise they run from the
            // first point's X to the second's.
            int startX = isAutoExtend ? rect.X : p1.X;
            int endX = isAutoExtend ? rect.X + rect.Width : p2.X;
            g.DrawLine(pen, startX, p1.Y, endX, p1.Y);
            DrawValue(g, p1.Y, endX);

            g.DrawLine(pen, startX, p2.Y, endX, p2.Y);
            DrawValue(g, p2.Y, endX);

            for (int i = 0; i < cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                {
                    continue;
                }
                // Uses the same height × i formula as VerifyInScop, so the drawn branches and the
                // hit-tested ones coincide.
                g.DrawLine(pen, startX, p1.Y + height * i, endX, p1.Y + height * i);
                DrawValue(g, p1.Y + height * i, endX);
            }
        }

        private void DrawValue(Graphics g, int y, int endX)
        {
            // The label shows the axis value at that pixel height, not a stored price.
            double value = layer.CoordinateAxisGetValueByPx(y);


            // The label box is 200×20 px, ends at endX and sits directly above the line, so
            // right-aligned text ends at the line's end.
            valueRectangle.X = endX - 200;
            valueRectangle.Y = y - 20;
            valueRectangle.Width = 200;
            valueRectangle.Height = 20;

            // The value is formatted with cdStrFormat.
            g.DrawString(value.ToString(cdStrFormat), font, ay, valueRectangle, sf);
        }
    }
}
