/*
 * Draws full-height vertical lines on a chart layer: one at each anchor and one at each selected
 * branch ratio of the bar-index span between them, measured from the first anchor. Each line is
 * recorded in fLine, with useIndex counting them, so VerifyInScop can hit-test them until the next
 * Draw clears them. Draw resets the records first. It then draws either from the two anchors'
 * candlestick indices or, while only one anchor exists, converts virtualPoint to chart data and
 * back to get a bar index and a snapped point.
 */
using System;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.KnCandlestick;
using System.Windows.Forms;

namespace KNCandlestickMap.LineTools
{
    public class KnFibonacciExtrandLine : KnCustomDraw
    {
        /// <summary>
        /// Next free slot in fLine; each Draw resets it to 0, and it may count past the array's
        /// end.
        /// </summary>
        private int useIndex = 0;
        /// <summary>
        /// Lines from the latest draw: the anchors take slots 0 and 1 and branch lines start at
        /// slot 2. Slots filled by earlier draws keep their objects but are marked invalid at the
        /// start of each Draw.
        /// </summary>
        private KnLineData[] fLine = new KnLineData[15];

        public KnFibonacciExtrandLine()
        {
            
        }

        public override bool VerifyInScop(Point p)
        {
            foreach (KnCustomData data in cdData)
            {
                // A point within 6.5 of an anchor, as GetLineSpace measures it, selects that
                // handle and returns first.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            // The lines span the layer's full height, so only the x distance matters: p within 5
            // pixels of a valid line's x selects. Null slots have never been filled.
            foreach (KnLineData data in fLine)
            {
                if (data == null || !data.valid)
                {
                    continue;
                }
                selected = Math.Abs(data.p1.X - p.X) <= 5;
                if (selected)
                {
                    return selected;
                }
            }
            return false;
        }

        public override void CheckedDone()
        {
            // The shape is complete once exactly two anchors exist.
            isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            // fLine and useIndex are not carried over, so the copy's line hit test needs a draw
            // first.
            return new KnFibonacciExtrandLine()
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
            // UpdateData runs before any virtualPoint is read below.
            base.UpdateData();
            if (isDone)
            {
                //清除选中的信息
                foreach (KnLineData data in fLine)
                {
                    if (data != null)
                    {
                        data.valid = false;
                    }
                }
                // The reset comes before the valid check, so an invalid shape leaves no
                // hit-testable lines.
                useIndex = 0;
                if (!valid)
                {
                    return;
                }

                Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(rectangle);
                // The anchors' bar indices set the span; their points set the first two x
                // positions.
                DrawExtrandLine(cdData[0].candlestickIndex, cdData[1].candlestickIndex, g, rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint);
                if (!selected)
                {
                    return;
                }
                for (int i = 0; i < cdData.Count; i++)
                {
                    KNDrawLibrary.DrawGaugePoint(g, cdData[i].virtualPoint, 13, 13, cdColor);
                }
            }
            else if (cdData.Count != 0)
            {
                //清除选中的信息
                foreach (KnLineData data in fLine)
                {
                    if (data != null)
                    {
                        data.valid = false;
                    }
                }
                useIndex = 0;

                Rectangle rectangle = layer.GetRelativeRectangle(RectangleFlag.Relative);
                g.SetClip(rectangle);

                long itrading_time = 0;
                double price = 0;
                IndicatorEnum Indicator_name = IndicatorEnum.KnIndicatorCandlestick;
                // Converts the preview point to a time and price on the indicator it falls on; if
                // that fails, nothing is previewed.
                if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref Indicator_name, ref itrading_time, ref price))
                {
                    return;
                }
                int index = 0;
                // Converts back, which writes a bar index and rewrites virtualPoint by ref to the
                // matching position; if that fails, nothing is drawn.
                if (!candlestickFactory.GetPointByData(Indicator_name, itrading_time, price, ref virtualPoint, ref layer, ref index))
                {
                    return;
                }
                DrawExtrandLine(cdData[0].candlestickIndex, index, g, rectangle, cdData[0].virtualPoint, virtualPoint);
            }
        }

        public void DrawExtrandLine(int firstIndex, int secondIndex, Graphics g, Rectangle rect, Point p1, Point p2)
        {
            KnLineData lineData = new KnLineData();
            // The first anchor's line runs from the top to the bottom of rect.
            lineData.p1 = new Point(p1.X, rect.Y);
            lineData.p2 = new Point(p1.X, rect.Y + rect.Height);
            lineData.valid = true;
            // index is the bar count between the anchors and is printed 15 pixels above the bottom
            // of the first line; it is negative when the second anchor comes earlier.
            int index = secondIndex - firstIndex;
            g.DrawLine(pen, lineData.p1, lineData.p2);
            g.DrawString(index.ToString(), font, ay, lineData.p2.X, lineData.p2.Y - 15);
            fLine[useIndex] = lineData;
            useIndex += 1;

            //绘制第二节点
            KnLineData sd_line = new KnLineData();
            sd_line.p1 = new Point(p2.X, rect.Y);
            sd_line.p2 = new Point(p2.X, rect.Y + rect.Height);
            sd_line.valid = true;

            g.DrawLine(pen, sd_line.p1, sd_line.p2);
            // The second anchor's line is labelled 1.
            g.DrawString("1", font, ay, sd_line.p2.X, sd_line.p2.Y - 15);
            fLine[useIndex] = sd_line;
            useIndex += 1;


            //绘制中间节点
            for (int i = 0; i < cdBranchLines.Count; i++)
            {
                if (!cdBranchLines[i].isSelected)
                {
                    continue;
                }
                // The ratio times the span, truncated toward zero, is offset from the first
                // anchor: first 100, second 120 and ratio 1.618 give 100 + 32, bar 132.
                int indexPoint = firstIndex + (int)(index * cdBranchLines[i].branchRatio);
                KNCandlestickData data = new KNCandlestickData();
                // Bars without valid data draw no line.
                if (!candlestickFactory.GetCandlestickDataByIndexValid(indexPoint, ref data))
                {
                    continue;
                }
                KnLineData sp_line = new KnLineData();
                // The bar's high.x plus rect.X gives the line's x position.
                sp_line.p1 = new Point(data.high.x + rect.X, rect.Y);
                sp_line.p2 = new Point(data.high.x + rect.X, rect.Y + rect.Height);
                sp_line.valid = true;
                g.DrawLine(pen, sp_line.p1, sp_line.p2);
                g.DrawString(cdBranchLines[i].branchRatio.ToString(), font, ay, sp_line.p2.X, sp_line.p2.Y - 15);
                // Only slots up to 14 are stored, so at most 13 branch lines become hit-testable.
                // Later ones are drawn but not recorded, while useIndex keeps counting.
                if (useIndex <= 14)
                {
                    fLine[useIndex] = sp_line;
                }
                useIndex += 1;
            }

        }
    }
}
