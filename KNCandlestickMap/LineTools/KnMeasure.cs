/*
 * Implements a two-point measuring tool for the candlestick chart. Between the two points it
 * reports bar count, day span, the price range of the bars, the rise of the connecting line, total
 * and average volume, and position change. Draw first refreshes positions through UpdateData, then
 * has CalculateData write the statistics into shared fields. DrawTipMessage reads those fields and
 * fills tipsList through GetMaxWidth. While only one point is placed, Draw builds a temporary data
 * point from virtualPoint and measures against it. MouseMove records the cursor position that the
 * tip box follows once the finished tool is selected.
 */
using DorriVik;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using DorriVik.KnCandlestick;
using DorriVik.BravaTor;
namespace KNCandlestickMap.LineTools
{
    public class KnMeasure : KnCustomDraw
    {
        /// <summary>
        /// Dotted pen for the two right-angle legs; its colour and width are reassigned from
        /// cdColor and cdSize on every draw.
        /// </summary>
        private Pen mypen = null;
        private SolidBrush brush = null;
        /// <summary>
        /// 控制字符串宽度大小
        /// </summary>
        private SizeF sf;
        /// <summary>
        /// 虚线定义
        /// </summary>
        private float[] dashArray = new[] { 6.0f, 6.0f };
        /// <summary>
        /// 鼠标当前屏幕坐标
        /// </summary>
        private Point mousePoint = new Point();
        /// <summary>
        /// 提示信息行高
        /// </summary>
        private int tipRowHeight = 20;
        /// <summary>
        /// 提示框距离左，右，上的空隙
        /// </summary>
        private int margin = 10;
        /// <summary>
        /// 提示信息集合
        /// </summary>
        private List<string> tipsList = new List<string>();
        /// <summary>
        /// 提示信息框的背景色
        /// </summary>
        Color tipBackColor = Color.FromArgb(240, 240, 240);
        /// <summary>
        /// 提示信息框的前景色
        /// </summary>
        Color tipForeColor = Color.FromArgb(16, 16, 16);

        /// <summary>
        /// 数据是否已经全部计算就绪
        /// </summary>
        private bool dataReady = false;
        /// <summary>
        /// 经历K线根数，计算公式===结束位置差+1
        /// </summary>
        private int periodCount = 0;
        /// <summary>
        /// 经历的时间长度
        /// </summary>
        private int timeDiff = 0;
        /// <summary>
        /// Y轴差值
        /// </summary>
        private double yValueDiff = 0;
        /// <summary>
        /// 两点之间K线，最高价和最低价的差值
        /// </summary>
        private double priceDiff = 0;
        /// <summary>
        /// 两点之间K线，成交总量累计值
        /// </summary>
        private int volumeTotal = 0;
        /// <summary>
        /// 两点之间K线，最后结束位置持仓 - 起始位置持仓
        /// </summary>
        private int posiDiff = 0;
        /// <summary>
        /// 两点之间K线：平均成交量
        /// </summary>
        private int avgVolume = 0;

        public KnMeasure()
        {
            // The pen takes cdColor and cdSize as they are at construction, so Draw must reset
            // both before use for later changes to show.
            mypen = new Pen(this.cdColor, cdSize);
            mypen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // The 6-on, 6-off dash pattern is measured in multiples of the pen width.
            mypen.DashPattern = dashArray;

            // Text brush for the tip lines; the tip background is filled with a separate brush
            // built from tipBackColor.
            brush = new SolidBrush(tipForeColor);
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
                // An endpoint counts as hit within 6.5 px; the flag is set on both the tool and
                // the point, and the loop stops at the first hit.
                selected = data.selected = KnFuncHelp.GetLineSpace(data.virtualPoint.X, data.virtualPoint.Y, p.X, p.Y) <= 6.5;
                if (selected)
                {
                    return selected;
                }
            }
            //通过线段两点进行鼠标靠近判断，
            Point sp = cdData[0].virtualPoint;
            // Indexing the first two points requires at least two entries in cdData.
            Point ep = cdData[1].virtualPoint;
            int isInID = 0;
            double iRatio = 0;
            // The segment hit-test uses a 5 px tolerance, and it counts only when GetPointIsInLine
            // also reports isInID of 0.
            bool isInLine = KnFuncHelp.GetPointIsInLine(p, sp, ep, 5d, ref isInID, ref iRatio);
            selected = isInLine && isInID == 0;
            if (selected)
            {
                return selected;
            }
            return false;
        }
        /// <summary>
        /// 检查完成状态
        /// </summary>
        public override void CheckedDone()
        {
            // The tool is complete exactly when two points exist.
            isDone = cdData.Count() == 2;
        }

        public override void DataPointChange(int index)
        {
            // With fewer than two points no recalculation happens, so the statistic fields keep
            // their last values.
            if (cdData.Count < 2)
            {
                return;
            }
            else
            {
                CalculateData(cdData[0], cdData[1]);
                return;
            }
        }
        /// <summary>
        /// 复制出一个画线工具
        /// </summary>
        public override KnCustomDraw Copy()
        {
            // The copy shares this instance's brush object, while its mypen is a fresh pen made by
            // the constructor.
            KnMeasure line = new KnMeasure();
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
            line.brush = this.brush;
            line.cdFontName = this.cdFontName;
            line.cdFontSize = this.cdFontSize;
            line.font = this.font;
            line.text = this.text;
            line.useFrame = this.useFrame;
            return line;
        }

        public override void MouseMove(System.Drawing.Point point)
        {
            base.MouseMove(point);
            // Stored so that DrawTipMessage can anchor the tip box at the cursor while the
            // finished tool is selected.
            mousePoint = point;
        }
        /// <summary>
        /// 画自己
        /// </summary>
        public override void Draw(System.Drawing.Graphics g)
        {
            //每次画图之前，先要更新自己的相关位置信息
            base.UpdateData();
            //判断画图状态
            if (isDone)
            {
                //判断数据是否有效
                CalculateData(cdData[0], cdData[1]);
                // The statistics are recalculated before the valid check, so they are current even
                // when nothing is drawn.
                if (!valid)
                {
                    return;
                }
                /*点线面都画在可画矩形*/
                g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                Point p1 = cdData[0].virtualPoint;
                Point p2 = cdData[1].virtualPoint;
                // p3 is the right-angle corner: the leg p1–p3 is vertical and p3–p2 is horizontal,
                // showing the price and time spans separately.
                Point p3 = new Point(p1.X, p2.Y);
                mypen.Color = this.cdColor;
                mypen.Width = this.cdSize;
                // The diagonal uses the base pen; only the legs use the dotted mypen.
                g.DrawLine(pen, p1, p2);
                g.DrawLine(mypen, p1, p3);
                g.DrawLine(mypen, p2, p3);
                //绘制选择框缓冲区域
                if (selected)
                {
                    //两端的选择标记点KnDrawLibrary.DrawGaugePoint
                    KNDrawLibrary.DrawGaugePoint(g, cdData[0].virtualPoint, 13, 13, this.cdColor);
                    // Both handles are drawn whenever the tool is selected, not only the endpoint
                    // that was hit.
                    KNDrawLibrary.DrawGaugePoint(g, cdData[1].virtualPoint, 13, 13, this.cdColor);
                    //提示信息
                    DrawTipMessage(g, mousePoint);
                }
            }
            else
            {//此时没有点数据
                // Draw reaches this branch whenever isDone is false, which CheckedDone sets for
                // any count other than two; with no points there is nothing to preview.
                if (cdData.Count == 0)
                {
                    return;
                }
                else
                { //只有一个点数据，画跟随鼠标的虚拟关系点
                    g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));
                    long time = 0;
                    double starValue = 0;
                    IndicatorEnum ie = IndicatorEnum.KnIndicatorCandlestick;
                    // Converts the rubber-band position to a time and a value; if it maps to no
                    // data, nothing is drawn.
                    if (!candlestickFactory.GetDataByPoint(virtualPoint, ref layer, ref ie, ref time, ref starValue))
                    {
                        return;
                    }
                    int starIndex = 0;
                    // Maps the time and value back to the screen, which snaps virtualPoint onto
                    // the chart and yields the bar index.
                    if (!candlestickFactory.GetPointByData(ie, time, starValue, ref virtualPoint, ref layer, ref starIndex))
                    {
                        return;
                    }
                    KnCustomData virtualData = new KnCustomData();
                    virtualData.xTime = time;
                    virtualData.yValue = starValue;
                    virtualData.candlestickIndex = starIndex;
                    virtualData.virtualPoint = virtualPoint;
                    // A third lookup sets candlestickIsReady, and CalculateData needs that flag on
                    // both points or it returns early.
                    virtualData.candlestickIsReady = candlestickFactory.GetPointByData(ie, virtualData.xTime, virtualData.yValue, ref virtualData.virtualPoint, ref layer, ref virtualData.candlestickIndex);
                    g.DrawLine(pen, cdData[0].virtualPoint, virtualPoint);
                    CalculateData(cdData[0], virtualData);
                    // The preview tip is anchored at the snapped rubber-band point rather than at
                    // mousePoint.
                    DrawTipMessage(g, virtualPoint);
                }
            }
        }

        private void CalculateData(KnCustomData data1, KnCustomData data2)
        {
            // If either point has no bar, every statistic and dataReady keep their previous
            // values.
            if (!data1.candlestickIsReady || !data2.candlestickIsReady)
            {
                return;
            }
            // The count is inclusive and order-independent: indices 14 and 10 give |14−10|+1 = 5
            // bars.
            periodCount = Math.Abs(data1.candlestickIndex - data2.candlestickIndex) + 1;
            // The day span comes from DateDiff, which also counts inclusively.
            timeDiff = DateDiff(KnTimeHelper.StampToDateTime(data1.xTime), KnTimeHelper.StampToDateTime(data2.xTime));
            // Signed as second minus first, so it is negative when the second point lies below the
            // first.
            yValueDiff = data2.yValue - data1.yValue;
            int startIndex = 0; int endIndex = 0;
            // Orders the indices so the loop always runs upward from the earlier bar.
            if (data1.candlestickIndex > data2.candlestickIndex)
            {
                startIndex = data2.candlestickIndex;
                endIndex = data1.candlestickIndex;
            }
            else
            {
                startIndex = data1.candlestickIndex;
                endIndex = data2.candlestickIndex;
            }
            int tempVolumeTotal = 0;
            int tempPosiStart = 0;
            // Zero doubles as "not yet set" through CheckDoubleZero, so the first bar read seeds
            // both extremes.
            double tempMaxPrice = 0; //用于获取最大值（最小值）
            double tempMinPrice = 0;  //用于获取最小值（最大值）
            KNCandlestickData cData = default(KNCandlestickData);
            for (int i = startIndex; i <= endIndex; i++)
            {
                // Bars the factory cannot return are skipped; they add no volume and are ignored
                // for the extremes.
                if (candlestickFactory.GetCandlestickDataByIndex(i, ref cData))
                {
                    tempVolumeTotal = tempVolumeTotal + cData.value.volume;
                    if (KnFuncHelp.CheckDoubleZero(tempMaxPrice) || KnFuncHelp.CompareDouble(tempMaxPrice, cData.value.high) == CompareResult.LT)
                    {
                        tempMaxPrice = cData.value.high;
                    }
                    if (KnFuncHelp.CheckDoubleZero(tempMaxPrice) || KnFuncHelp.CompareDouble(tempMaxPrice, cData.value.low) == CompareResult.LT)
                    {
                        tempMaxPrice = cData.value.low;
                    }
                    if (KnFuncHelp.CheckDoubleZero(tempMinPrice) || KnFuncHelp.CompareDouble(tempMinPrice, cData.value.high) == CompareResult.GT)
                    {
                        tempMinPrice = cData.value.high;
                    }
                    if (KnFuncHelp.CheckDoubleZero(tempMinPrice) || KnFuncHelp.CompareDouble(tempMinPrice, cData.value.low) == CompareResult.GT)
                    {
                        tempMinPrice = cData.value.low;
                    }

                    if (i == startIndex)
                    {
                        // Position at the earliest bar; it stays 0 if that bar cannot be read.
                        tempPosiStart = cData.value.position;
                    }
                    if (i == endIndex)
                    {
                        // posiDiff is set only when the last bar is read; otherwise it keeps its
                        // previous value.
                        posiDiff = cData.value.position - tempPosiStart;
                    }
                }
            }
            priceDiff = tempMaxPrice - tempMinPrice;
            volumeTotal = tempVolumeTotal;
            if (periodCount != 0)
            {
                // Integer division truncates: 1000 lots over 3 bars gives 333.
                avgVolume = tempVolumeTotal / periodCount;
            }
            dataReady = true;
        }

        /// <summary>
        /// Returns the absolute difference in whole days plus one, so the same day gives 1 and 36
        /// hours apart gives 2.
        /// </summary>
        private int DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            TimeSpan dateDiff = new TimeSpan(DateTime1.Ticks);
            TimeSpan dateDiff1 = new TimeSpan(DateTime2.Ticks);
            TimeSpan ts = dateDiff.Subtract(dateDiff1).Duration();
          
            return ts.Days + 1;
        }

        /// <summary>
        /// 在鼠标周围，绘制相关的信息提示
        /// </summary>
        private void DrawTipMessage(Graphics g, Point mousePoint)
        {
            int width = 0;
            // The box height is fixed for six rows: 2×10 + 6×20 = 140 px.
            int height = 2 * margin + 6 * tipRowHeight;
            string strPrint = string.Empty;
            // Cleared first so each call lists exactly the six lines built below, in this order.
            tipsList.Clear();

            strPrint = string.Format("时间跨度：{0}根/{1}天", periodCount, timeDiff);
            width = GetMaxWidth(g, strPrint, width);

            strPrint = string.Format("K线价格跨度：{0}", priceDiff.ToString("0.00"));
            width = GetMaxWidth(g, strPrint, width);

            strPrint = string.Format("连线幅度：{0}", yValueDiff.ToString("0.00"));
            width = GetMaxWidth(g, strPrint, width);

            strPrint = string.Format("总成交量：{0}手", volumeTotal);
            width = GetMaxWidth(g, strPrint, width);

            strPrint = string.Format("平均成交量：{0}手", avgVolume);
            width = GetMaxWidth(g, strPrint, width);

            strPrint = string.Format("增仓：{0}手", posiDiff);
            width = GetMaxWidth(g, strPrint, width);

            // The box starts 10 px right of and below the anchor, and its width is the widest line
            // plus a margin on each side.
            g.FillRectangle(new SolidBrush(tipBackColor), mousePoint.X + 10, mousePoint.Y + 10, width + 2 * margin, height);
            int tempY = mousePoint.Y + 10 + margin;
            int tempX = mousePoint.X + 10 + margin;
            foreach (string _strPrint in tipsList)
            {
                g.DrawString(_strPrint, this.font, brush, tempX, tempY);
                tempY = tempY + tipRowHeight;
            }
        }

        /// <summary>
        /// Measures a line, appends it to tipsList and returns the larger of the measured width
        /// (truncated to int) and the running width, so the call order sets the line order.
        /// </summary>
        private int GetMaxWidth(Graphics g, string strPrint, int width)
        {
            sf = g.MeasureString(strPrint, font);
            int temp = (int)sf.Width;
            tipsList.Add(strPrint);
            if (temp > width)
            {
                width = temp;
            }
            return width;
        }

    }
}
