/*
 * Draws a chart annotation tied to an anchor point, either as plain text or, when useFrame is set,
 * as text in a framed box with a pointer back to the anchor. The anchor is cdData[0], and
 * DoneFollowUp adds cdData[1] to hold the text position, so VerifyInScop's frame branch and
 * DrawLabel depend on that second entry. SetText fills in the open, high, low and close of the
 * candle under the anchor when it is given empty text. Each Draw measures the text again, then
 * resizes and places textRectangle. In frame mode GetIntersectionType and GetPoints build the
 * outline and record the pointer ends gap1 and gap2, which later hit tests read.
 */
using System;
using System.Linq;
using System.Drawing;
using DorriVik;
using DorriVik.BravaTor;
using DorriVik.KnCandlestick;

namespace KNCandlestickMap.LineTools
{
    public class KnLabel : KnCustomDraw
    {
        /// <summary>
        /// Screen bounds of the text, including the margins in frame mode. SetTextRectangle resizes
        /// it, and DoneFollowUp and DrawLabel move it.
        /// </summary>
        private Rectangle textRectangle;
        /// <summary>
        /// Text size measured by the most recent DrawLabel. SetTextRectangle and the vertical
        /// centring of the text read it.
        /// </summary>
        private SizeF sf;
        /// <summary>
        /// Offsets from the anchor to the framed box, set in the constructor. The box starts 16 px
        /// left of the anchor and either 24 px below it or 24 px plus rowHeight above it.
        /// </summary>
        private int distanceX = 0;
        private int distanceY = 0;
        /// <summary>
        /// Box height that GetTextPoint assumes when deciding whether the box fits below the
        /// anchor. It is also the starting textRectangle height.
        /// </summary>
        private int rowHeight = 0;
        /// <summary>
        /// Frame padding: it is added on both sides horizontally and once vertically, and the text
        /// is centred within the resulting height.
        /// </summary>
        private int textMargin = 15;
        /// <summary>
        /// Width of the opening in the frame edge through which the pointer passes.
        /// </summary>
        private int gapWidth = 15;
        /// <summary>
        /// Distance from the corner of the chosen half-edge to the start of that opening.
        /// </summary>
        private int leftGap = 10;
        /// <summary>
        /// Ends of the frame opening last chosen by GetPoints. VerifyInScop tests the two pointer
        /// segments that run from the anchor to these points.
        /// </summary>
        private Point gap1 = new Point();
        private Point gap2 = new Point();

        public KnLabel()
        {
            distanceX = 16;
            distanceY = 24;
            rowHeight = 40;
            // The box starts one pixel wide and rowHeight high, so it has a size before any text
            // has been measured.
            textRectangle = new Rectangle(0, 0, 1, rowHeight);
        }

        /// <summary>
        /// In plain mode only the text bounds count as a hit. In frame mode it checks the anchor
        /// handle, then the box, then the two pointer segments, and sets the selected flag of the
        /// data entry that was hit.
        /// </summary>
        public override bool VerifyInScop(Point p)
        {
            if (!useFrame)
            {
                selected = textRectangle.Contains(p);
                return selected;
            }
            else
            {
                // A click within 6.5 px of the anchor selects the anchor itself, through
                // cdData[0].selected.
                selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected) return selected;
                // A hit on the box marks cdData[1], the text-position entry added by DoneFollowUp.
                selected = cdData[1].selected = textRectangle.Contains(p);
                if (selected) return selected;                

                int type = 0;
                double angle = 0d;
                // Pointer segments use a 5 px tolerance and count only when the helper reports
                // type 0. gap1 and gap2 come from the last Draw, so before any draw both are
                // (0,0).
                selected = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, gap1, 5d, ref type, ref angle) && type == 0;
                if (selected) return selected;

                selected = KnFuncHelp.GetPointIsInLine(p, cdData[0].virtualPoint, gap2, 5d, ref type, ref angle) && type == 0;
                if (selected) return selected;
            }
            return false;
        }

        public override void CheckedDone()
        {
            // The label counts as complete once exactly one anchor has been placed and the text is
            // not empty. SendOpenLabelSet is called whether or not that holds.
            isDone = cdData.Count() == 1 && text!=string.Empty;
            this.SendOpenLabelSet();
        }

        /// <summary>
        /// Runs after placement and adds cdData[1], the text position, so the anchor and the text
        /// box are tracked as separate data entries.
        /// </summary>
        public override void DoneFollowUp()
        {
            if (!useFrame)
            {
                // Plain mode: the text sits on the anchor, so a copy of the anchor is used, with
                // allowReveiceAdjustByForm cleared on the copy.
                KnCustomData cdCopy = cdData[0].Copy();
                cdCopy.allowReveiceAdjustByForm = false;
                cdData.Add(cdCopy);
                textRectangle.Location = cdCopy.virtualPoint;
            }
            else
            {
                // Frame mode: GetTextPoint supplies the box position, which is turned into time
                // and value through the indicator named by cdIndicatorName. If that name does not
                // parse, no second entry is added.
                Point textPoint = this.GetTextPoint();
                IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
                if (Enum.TryParse(cdIndicatorName, out indicatorEnum) == false) return;

                KnCustomData cdData2 = new KnCustomData();
                cdData2.virtualPoint = textPoint;
                cdData2.allowReveiceAdjustByForm = false;
                candlestickFactory.GetDataByPoint(cdData2.virtualPoint, layer, indicatorEnum, ref cdData2.xTime, ref cdData2.yValue);
                cdData.Add(cdData2);
                textRectangle.Location = textPoint;
            }
        }

        /// <summary>
        /// Sets the text and marks the label done. Empty text is replaced by the candle's open,
        /// close, high and low, each formatted with cdStrFormat. If any lookup fails, it returns
        /// and the text stays empty.
        /// </summary>
        public override void SetText(string text)
        {            
            this.isDone = true;
            this.text = text;
            if (text == string.Empty)
            {
                IndicatorEnum indicatorEnum = IndicatorEnum.KnIndicatorCandlestick;
                if (Enum.TryParse(cdIndicatorName, out indicatorEnum) == false) return;
                // Converts the anchor to time and value, then back to a screen point and candle
                // index. This moves the anchor onto the candle that was found, and the index is
                // then used to fetch that candle's values.
                if (candlestickFactory.GetDataByPoint(cdData[0].virtualPoint, layer, indicatorEnum, ref cdData[0].xTime, ref cdData[0].yValue) == false) return;
                if (candlestickFactory.GetPointByData(indicatorEnum, cdData[0].xTime, cdData[0].yValue, ref cdData[0].virtualPoint, ref layer, ref cdData[0].candlestickIndex) == false) return;
                KNCandlestickData var = new KNCandlestickData();
                if (candlestickFactory.GetCandlestickDataByIndex(cdData[0].candlestickIndex, ref var) == false) return;
                this.text = string.Format("开盘：{0}\r\n收盘：{1}\r\n最高：{2}\r\n最低：{3}", var.value.open.ToString(cdStrFormat), var.value.close.ToString(cdStrFormat), var.value.high.ToString(cdStrFormat), var.value.low.ToString(cdStrFormat));
            }
        }

        /// <summary>
        /// 设置文本外框的大小
        /// </summary>
        private void SetTextRectangle()
        {
            // Example in frame mode: text measured at 100.2 by 18.4 gives a box of 101 + 30 = 131
            // by 19 + 15 = 34 pixels. Plain mode uses only the rounded-up text size.
            if (!useFrame)
            {
                textRectangle.Width = (int)Math.Ceiling(sf.Width);
                textRectangle.Height = (int)Math.Ceiling(sf.Height);
                return;
            }
            textRectangle.Width = (int)Math.Ceiling(sf.Width) + textMargin * 2;
            textRectangle.Height = (int)Math.Ceiling(sf.Height) + textMargin;
        }

        /// <summary>
        /// Builds a label with the same settings. cdData is assigned rather than duplicated, so
        /// both labels refer to one list. textRectangle is a struct, so the copy gets its own
        /// value. sf and the gap points are not carried over.
        /// </summary>
        public override KnCustomDraw Copy()
        {
            KnLabel newKn = new KnLabel();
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
            newKn.cdFontBold = this.cdFontBold;
            newKn.cdFontItalic = this.cdFontItalic;
            newKn.font = this.font;
            newKn.text = this.text;
            newKn.textRectangle = this.textRectangle;
            newKn.useFrame = this.useFrame;

            return newKn;
        }

        public override void Draw(Graphics g)
        {
            // Nothing is drawn until the label is done. UpdateData refreshes positions and may
            // clear valid, and all drawing is clipped to the layer's rectangle.
            if (this.isDone == false)
            {
                return;
            }
            this.UpdateData();
            if (this.valid == false) return;
            g.SetClip(this.layer.GetRelativeRectangle(RectangleFlag.Relative));

            DrawLabel(g);
            // Only frame mode shows a selection handle, and it sits on the anchor.
            if (this.useFrame == false) return;
            if (this.selected)
            {
                KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, cdColor);
            }
        }


        /// <summary>
        /// 绘制注释
        /// </summary>
        /// <param name="g"></param>
        private void DrawLabel(Graphics g)
        {
            // The text is measured on every draw, so the box follows any change to the text or
            // font.
            sf = KnFontHelper.CalculateTextSize(g, text, font);
            SetTextRectangle();
            if (!useFrame)
            {
                textRectangle.Location = cdData[0].virtualPoint;
                g.DrawString(text, this.font, this.ay, cdData[0].virtualPoint);
            }
            else
            {
                // Frame mode places the box at cdData[1] and starts the text textMargin in from
                // the left, centred vertically. With a box height of 34 and a text height of 18.4,
                // the text starts 7.8 px below the top.
                textRectangle.Location = cdData[1].virtualPoint;
                g.DrawString(text, this.font, new SolidBrush(cdColor), textRectangle.X + textMargin, textRectangle.Y + (textRectangle.Height - sf.Height) / 2);
                // The outline is the box with a pointer spliced into whichever half-edge faces the
                // anchor.
                int intersectionType = this.GetIntersectionType();
                g.DrawPolygon(this.pen, this.GetPoints(intersectionType, cdData[0].virtualPoint));
            }
        }



        /// <summary>
        /// 获取注释源数据点的数据坐标点
        /// </summary>
        /// <returns></returns>
        private Point GetTextPoint()
        {
            Point dataPoint = new Point();
            // Plain mode uses the anchor itself as the text position.
            if (useFrame == false)
            {
                return cdData[0].virtualPoint;
            }

            Rectangle layerRect = layer.GetRelativeRectangle(RectangleFlag.Relative);

            Point point = cdData[0].virtualPoint;
            // The box fits below only if the anchor Y plus 24 plus 40 stays under the layer
            // height. Otherwise it goes 64 px above. Example: an anchor at Y 300 in a 350 px layer
            // gives 364, so the box top is at 236.
            if (point.Y + distanceY + rowHeight < layerRect.Height)
            {
                dataPoint.X = point.X - distanceX;
                dataPoint.Y = point.Y + distanceY;

            }
            else
            {
                dataPoint.X = point.X - distanceX;
                dataPoint.Y = point.Y - distanceY - rowHeight;
            }
            return dataPoint;
        }

        /// <summary>
        /// 获取注释矩形框与连线的交点类型
        /// </summary>
        /// <returns></returns>
        private int GetIntersectionType()
        {
            // Classifies where the line from the anchor to the box centre leaves the box. It
            // returns 0 when the anchor is inside or no crossing is found. Otherwise it returns 1
            // to 8 going clockwise: top left 1, top right 2, right upper 3, right lower 4, bottom
            // right 5, bottom left 6, left lower 7, left upper 8.
            Point point = cdData[0].virtualPoint;
            if (textRectangle.Contains(point))
            {
                return 0;
            }
            Point intersectionPoint = new Point();
            bool hasIntersection = KnFuncHelp.GetRectSegementLineIntersectionPoint(textRectangle, point, new Point(textRectangle.X + textRectangle.Width / 2, textRectangle.Y + textRectangle.Height / 2), ref intersectionPoint);
            if (!hasIntersection)
            {
                return 0;
            }
            // 获取交点类型
            if (intersectionPoint.Y == textRectangle.Y)
            {
                // A crossing up to and including an edge's midpoint counts as its first half.
                // Edges are tested top, right, bottom, left using exact equality, so a corner
                // crossing takes the first edge that matches, and a point that lies on no edge
                // falls through to 0.
                if (intersectionPoint.X >= textRectangle.X && intersectionPoint.X <= textRectangle.X + textRectangle.Width / 2)
                    return 1;
                else
                    return 2;

            }
            if (intersectionPoint.X == textRectangle.X + textRectangle.Width)
            {
                if (intersectionPoint.Y >= textRectangle.Y && intersectionPoint.Y <= textRectangle.Y + textRectangle.Height / 2)
                    return 3;
                else
                    return 4;

            }
            if (intersectionPoint.Y == textRectangle.Y + textRectangle.Height)
            {
                if (intersectionPoint.X >= textRectangle.X && intersectionPoint.X <= textRectangle.X + textRectangle.Width / 2)
                    return 6;
                else
                    return 5;
            }
            if (intersectionPoint.X == textRectangle.X)
            {
                if (intersectionPoint.Y >= textRectangle.Y && intersectionPoint.Y <= textRectangle.Y + textRectangle.Height / 2)
                    return 8;
                else
                    return 7;

            }
            return 0;
        }


        /// <summary>
        /// Returns the frame as a polygon with 2 px cut corners, traced down the left edge, along
        /// the bottom, up the right and back along the top. For types 1 to 8 it splices three
        /// points into the matching edge: the near end of a gapWidth-wide opening, the anchor ip,
        /// and the far end. gap1 and gap2 store the two ends of the opening.
        /// </summary>
        private Point[] GetPoints(int intersectionType, Point ip)
        {
            Point[] pps = new Point[0];
            Point tiL = new Point(textRectangle.X + 2, textRectangle.Y);
            Point tiR = new Point(textRectangle.X + textRectangle.Width - 2, textRectangle.Y);
            Point toL = new Point(textRectangle.X, textRectangle.Y + 2);
            Point toR = new Point(textRectangle.X + textRectangle.Width, textRectangle.Y + 2);
            Point boL = new Point(textRectangle.X, textRectangle.Y + textRectangle.Height - 2);
            Point boR = new Point(textRectangle.X + textRectangle.Width, textRectangle.Y + textRectangle.Height - 2);
            Point biL = new Point(textRectangle.X + 2, textRectangle.Y + textRectangle.Height);
            Point biR = new Point(textRectangle.X + textRectangle.Width - 2, textRectangle.Y + textRectangle.Height);

            // Example for type 1 with the box at (100,200): the top edge is traced right to left,
            // so the spliced points are (125,200), the anchor, then (110,200).
            Point top = new Point(textRectangle.X + gapWidth + leftGap, textRectangle.Y);
            Point right = new Point(textRectangle.X + textRectangle.Width, textRectangle.Y + gapWidth + leftGap);

            switch (intersectionType)
            {
                // Type 0 draws the plain box and leaves gap1 and gap2 unchanged.
                case 0:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,biR,boR,toR,tiR,
                };
                    break;
                case 1:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,biR,boR,toR,tiR,top,ip,new Point(textRectangle.X + leftGap , textRectangle.Y),
                };
                    gap1 = pps[8];
                    gap2 = pps[10];

                    break;
                case 2:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,biR,boR,toR,tiR,new Point(textRectangle.X + textRectangle.Width - leftGap , textRectangle.Y),ip,new Point(textRectangle.X + textRectangle.Width - leftGap-gapWidth , textRectangle.Y),
                };
                    gap1 = pps[8];
                    gap2 = pps[10];
                    break;
                // The right edge is traced upward, so the lower end at Y + 25 comes before the
                // anchor and the upper end at Y + 10 comes after it.
                case 3:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,biR,boR,right,ip,new Point(textRectangle.X + textRectangle.Width, textRectangle.Y + leftGap),toR,tiR,
                };
                    gap1 = pps[6];
                    gap2 = pps[8];

                    break;
                case 4:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,biR,boR,new Point(textRectangle.X + textRectangle.Width, textRectangle.Y + textRectangle.Height - leftGap),ip,new Point(textRectangle.X + textRectangle.Width,textRectangle.Y+textRectangle.Height - leftGap-gapWidth),toR,tiR,
                };
                    gap1 = pps[6];
                    gap2 = pps[8];
                    break;
                case 5:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,new Point(textRectangle.X + textRectangle.Width-leftGap-gapWidth , textRectangle.Y+textRectangle.Height),ip,new Point(textRectangle.X + textRectangle.Width-leftGap , textRectangle.Y+textRectangle.Height),biR,boR,toR,tiR,
                };
                    gap1 = pps[4];
                    gap2 = pps[6];

                    break;
                case 6:
                    pps = new Point[]
                {
                    tiL,toL,boL,biL,new Point(textRectangle.X + leftGap , textRectangle.Y+textRectangle.Height),ip,new Point(textRectangle.X + leftGap+gapWidth , textRectangle.Y+textRectangle.Height),biR,boR,toR,tiR,
                };
                    gap1 = pps[4];
                    gap2 = pps[6];
                    break;
                case 7:
                    pps = new Point[]
                {
                    tiL,toL,new Point(textRectangle.X , textRectangle.Y+textRectangle.Height - leftGap-gapWidth),ip,new Point(textRectangle.X , textRectangle.Y + textRectangle.Height - leftGap),boL,biL,biR,boR,toR,tiR,
                };
                    gap1 = pps[2];
                    gap2 = pps[4];

                    break;
                case 8:
                    pps = new Point[]
                {
                    tiL,toL,new Point(textRectangle.X , textRectangle.Y+leftGap),ip,new Point(textRectangle.X,textRectangle.Y+leftGap+gapWidth),boL,biL,biR,boR,toR,tiR,
                };
                    gap1 = pps[2];
                    gap2 = pps[4];
                    break;
            }
            return pps;
        }
    }
}
