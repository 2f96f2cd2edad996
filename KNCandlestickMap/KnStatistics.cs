/*
 * Tracks a horizontal span selected over the chart area and reports the candlesticks inside it.
 * IntervalStatistics records the start point (flag 0) and the moving point while dragging; a call
 * with isStart false finishes the selection through GetData. StaticsMove shifts either edge by one
 * bar width and recomputes the result. GetData asks the layer set by SetContainer for the candle
 * under each x in the span, snaps both edges to the first and last candle found, and raises
 * EventShowStatics. ExecuteDraw shades the span and draws its two edge lines; CloseStatics turns
 * this off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DorriVik.KnCandlestick;
using System.Linq;
using DorriVik.BravaTor;
using DorriVik;

namespace KNCandlestickMap
{
    /// <summary>
    /// 框数统计
    /// </summary>
    public class KnStatistics
    {
        /// <summary>
        /// 统计事件
        /// </summary>
        /// <param name="data"></param>
        public delegate void ShowStatics(List<KNCandlestickData> data);

        /// <summary>
        /// 统计事件
        /// </summary>
        public event ShowStatics EventShowStatics;

        /// <summary>
        /// The chart area: its X and width bound edge moves, and its Y and height set the drawn
        /// band. GetData also adds its X to candle x values.
        /// </summary>
        private Rectangle rectangle;

        private bool isDraw = false;
        private Point startPoint = new Point();
        private Point movePoint = new Point();

        /// <summary>
        /// Step for StaticsMove, in pixels, per edge move.
        /// </summary>
        private int barsize = 0;

        private KnMapLayer layer = null;

        public void SetRectangle(Rectangle rect)
        {
            rectangle = rect;
        }

        /// <summary>
        /// 获取框数标记
        /// </summary>
        public bool GetFlag()
        {
            return this.isDraw;
        }

        public void SetBarsize(int barsize)
        {
            this.barsize = barsize;
        }

        public void SetContainer(KnMapLayer layer)
        {
            this.layer = layer;
        }

        /// <summary>
        /// 关闭框数及统计功能
        /// </summary>
        public void CloseStatics()
        {            
            isDraw = false;
            startPoint = new Point(0,0);
            movePoint = new Point(0,0);
        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <param name="isStart"></param>
        /// <param name="flag"></param>
        /// <param name="point"></param>
        public void IntervalStatistics(bool isStart,int flag,Point point)
        {
            // Any call turns drawing on, including the finishing call.
            this.isDraw = true;

            if (isStart)
            {
                if (flag == 0)
                {
                    startPoint = point;
                    movePoint = point;
                }
                else
                {
                    movePoint = point;
                }
            }
            else
            {               
                GetData();
            }
        }

        /// <summary>
        /// 框数位置移动
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="value"></param>
        public void StaticsMove(int direction,int value)
        {
            // Direction 1 moves startPoint, any other value moves movePoint. Value 1 moves right,
            // any other value moves left. For example, with rectangle.X 50, width 400 and barsize
            // 8, a startPoint.X of 445 stays put, because 453 >= 450.
            if (direction == 1)
            {
                if (value == 1)
                {
                    if (startPoint.X + barsize >= rectangle.Width + rectangle.X) return;
                    startPoint = new Point(startPoint.X + barsize, startPoint.Y);
                }
                else
                {
                    if (startPoint.X - barsize <= rectangle.X) return;
                    startPoint = new Point(startPoint.X - barsize, startPoint.Y);
                }
            }
            else
            {
                if (value == 1)
                {
                    if (movePoint.X + barsize >= rectangle.Width + rectangle.X) return;
                    movePoint = new Point(movePoint.X + barsize, movePoint.Y);
                }
                else
                {
                    if (movePoint.X - barsize <= rectangle.X) return;
                    movePoint = new Point(movePoint.X - barsize, movePoint.Y);
                }
            }

            // Recomputes even when the edge did not move past the bounds check; an early return
            // skips this.
            GetData();
        }

        /// <summary>
        /// 获得统计框数的结果
        /// </summary>
        private void GetData()
        {
            List<KNCandlestickData> dataList = new List<KNCandlestickData>();
            int number = Math.Abs(startPoint.X - movePoint.X);

            if (startPoint.X > movePoint.X)
            {
                // Every pixel column between the two edges is probed, both ends included, at the Y
                // of the left-hand point. Adjacent columns usually hit the same candle, hence the
                // Contains check.
                for (int i = movePoint.X; i <= startPoint.X; i++)
                {
                    object ob = layer.GetCandlestickData(new Point(i, movePoint.Y));
                    if (ob == null) continue;
                    KNCandlestickData data = (KNCandlestickData)ob;
                    if (dataList.Contains(data)) continue;
                    dataList.Add(data);
                }
            }
            else
            {
                for (int i = startPoint.X; i <= movePoint.X; i++)
                {
                    object ob = layer.GetCandlestickData(new Point(i, startPoint.Y));
                    if (ob == null) continue;
                    KNCandlestickData data = (KNCandlestickData)ob;
                    if (dataList.Contains(data)) continue;
                    dataList.Add(data);
                }
            }



            // With fewer than 3 candles, the points are left unsnapped and no event is raised.
            if (dataList.Count < 3) return;

            // Candles were collected left to right, so startPoint becomes the left edge and
            // movePoint the right, even if the user dragged right to left. high.x is offset by
            // rectangle.X to get screen coordinates.
            startPoint.X = dataList.Select(data => data.high.x).First() + rectangle.X;
            movePoint.X = dataList.Select(data => data.high.x).Last() + rectangle.X;      

            if (EventShowStatics != null)
            {
                EventShowStatics(dataList);
            }
        }

        /// <summary>
        /// 绘制统计框
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="style"></param>
        public void ExecuteDraw(Graphics graphics, KnStaticsStyle style)
        {
            // CloseStatics resets movePoint to (0,0), so that value also means nothing to draw.
            if (!isDraw || movePoint == new Point(0, 0)) return;

            // The band always covers the full height of the chart area, whichever point is further
            // left.
            Rectangle areaRect = new Rectangle();
            if (movePoint.X > startPoint.X)
            {
                areaRect = new Rectangle(startPoint.X, rectangle.Y,
                    movePoint.X - startPoint.X, rectangle.Height);
            }
            else
            {
                areaRect = new Rectangle(movePoint.X, rectangle.Y,
                    startPoint.X - movePoint.X, rectangle.Height);
            }

            graphics.FillRectangle(style.MaskBrush, areaRect);


            graphics.DrawLine(style.FramePen, new Point(startPoint.X, rectangle.Y),
                     new Point(startPoint.X, rectangle.Y + rectangle.Height));
            graphics.DrawLine(style.FramePen, new Point(movePoint.X, rectangle.Y),
                    new Point(movePoint.X, rectangle.Y + rectangle.Height));
        }
    }
}
