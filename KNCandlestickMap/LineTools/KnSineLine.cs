/*
 * Draws a sine wave defined by two anchors. The first anchor's Y is the baseline. The vertical
 * distance between the anchors is the amplitude, and the horizontal distance is a quarter of the
 * wavelength, so the second anchor lands on a peak or trough. The wave is plotted from the left of
 * the layer to its right edge, solid or dashed depending on cdStyle and cdLineProportion. The
 * drawing methods store amplitude, waveLength and xMove in fields that VerifyInScop reuses for
 * curve hit-testing, so curve hits depend on an earlier Draw. While only one point is placed, a
 * straight line runs from it to the current mouse point.
 */
using DorriVik;
using DorriVik.KnCandlestick;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

//正弦线
namespace KNCandlestickMap.LineTools
{
    /// <summary>
    /// 正弦线
    /// </summary>
    public class KnSineLine : KnCustomDraw
    {
        #region 变量定义
        /// <summary>
        /// These three fields are written by DrawSineSolid or DrawSineDot on every draw and read
        /// back by VerifyInScop. They start at 0 until the first complete draw.
        /// </summary>
        private double amplitude = 0;//振幅
        private double waveLength = 0;//合并波长
        private float xMove = 0;//X轴移动量
        #endregion

        #region 重写方法
        public override bool VerifyInScop(Point p)
        {
            // The first anchor is tested, then the second, each against 6.5, and the result is
            // recorded on that anchor's own selected flag. The curve is only tested when neither
            // anchor is hit.
            selected = cdData[0].selected = KnFuncHelp.GetLineSpace(cdData[0].virtualPoint.X, cdData[0].virtualPoint.Y, p.X, p.Y) <= 6.5;
            if (!selected)
            {
                selected = cdData[1].selected = KnFuncHelp.GetLineSpace(cdData[1].virtualPoint.X, cdData[1].virtualPoint.Y, p.X, p.Y) <= 6.5;
            }
            if (!selected)
            {
                // The wave spans the baseline plus or minus the amplitude: the second anchor is
                // one extreme and 2*y0 - y1 is the mirrored one. With y0 = 200 and y1 = 150,
                // points outside 140..260 are rejected at once.
                if (cdData[0].virtualPoint.Y > cdData[1].virtualPoint.Y)
                {
                    //不在搜索基准波浪的有效波段
                    if (p.Y < cdData[1].virtualPoint.Y - 10 || p.Y > 2 * cdData[0].virtualPoint.Y - cdData[1].virtualPoint.Y + 10)
                    {
                        return false;
                    }
                }
                else
                {
                    //不在搜索基准波浪的有效波段
                    if (p.Y > cdData[1].virtualPoint.Y + 10 || p.Y < 2 * cdData[0].virtualPoint.Y - cdData[1].virtualPoint.Y - 10)
                    {
                        return false;
                    }
                }

                // This inverts the drawing mapping x = ii / x_ratio + xMove back to an angle in
                // degrees, so the same phase and wavelength as the last draw are used.
                double x = ((p.X - xMove) * (360.0 / waveLength));
                double y = Math.Sin(x / 180.0 * Math.PI) * amplitude + cdData[0].virtualPoint.Y;
                // Only the vertical distance to the curve at this X is compared, against a
                // tolerance from GetMouseRange.
                selected = Math.Abs(p.Y - y) < GetMouseRange();
            }


            // Returns whether an anchor or the curve itself was hit.
            return selected;
        }

        /// <summary>
        /// 获取鼠标的范围
        /// </summary>
        /// <returns></returns>
        int GetMouseRange()
        {
            // The tolerance grows with the slope between the anchors when that slope exceeds 1.
            // With dy = 60 and dx = 20 the slope is 3, giving 30 pixels. Slopes of 1 or less,
            // including negative ones, give 10. The casts to double keep fractional slopes.
            double lineSlope = (double)(cdData[1].virtualPoint.Y - cdData[0].virtualPoint.Y) / (double)(cdData[1].virtualPoint.X - cdData[0].virtualPoint.X);
            int mouseRange = lineSlope > 1 ? (int)(lineSlope * 10) : 10;
            return mouseRange;
        }

        public override void CheckedDone()
        {
            // The wave is complete once exactly two anchors are placed.
            this.isDone = cdData.Count() == 2;
        }

        public override KnCustomDraw Copy()
        {
            // The computed amplitude, waveLength and xMove are not carried over; the copy
            // recomputes them on its first Draw.
            return new KnSineLine()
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

                // A single dash entry cannot alternate between drawn and skipped, so fewer than
                // two entries fall back to the solid curve, as does style 0.
                if ((int)cdStyle == 0 || cdLineProportion.Count() < 2)
                {
                    DrawSineSolid(g, rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint);
                }
                else
                {
                    DrawSineDot(g, rectangle, cdData[0].virtualPoint, cdData[1].virtualPoint);
                }

                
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
                    g.SetClip(layer.GetRelativeRectangle(RectangleFlag.Relative));

                    // While placing, a straight preview line joins the first anchor to the mouse
                    // point.
                    g.DrawLine(pen, cdData[0].virtualPoint, this.virtualPoint);
                }
            }
        }


        /// <summary>
        /// 画实线的正弦线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        private void DrawSineSolid(Graphics g,Rectangle rect, Point ip1, Point ip2)
        {
            // For ip1 = (100, 200) and ip2 = (130, 150), the amplitude is 50 and the wavelength is
            // 4 * 30 = 120 pixels, so x_ratio is 3 degrees per pixel.
            amplitude = Math.Abs(ip2.Y - ip1.Y);
            waveLength = Math.Abs(ip2.X - ip1.X) * 4;

            double x_ratio = (360.0 / waveLength);
            // The start offset is ip1.X % waveLength - waveLength, which is at most 0 for a
            // non-negative ip1.X, so plotting starts at or left of the origin with phase 0 lined
            // up on ip1.X. In the example this gives -(120 - 100) = -20.
            xMove = -(float)(waveLength - ip1.X % waveLength);
            // Screen Y grows downward, so when ip2 is above ip1 to its right (or below it to its
            // left), the phase is shifted by half a wave. In the example xMove becomes -80: x =
            // 100 maps to 540 degrees (baseline), and x = 130 maps to 630 degrees, where sin is
            // -1, giving y = 150, which is ip2.
            if ((cdData[0].virtualPoint.Y > ip2.Y && ip1.X < ip2.X) || (cdData[0].virtualPoint.Y < ip2.Y && ip1.X > ip2.X))
            {
                xMove -= (float)(waveLength / 2);
            }
            
            // This is the number of one-degree steps needed to reach the layer's right edge. With
            // rect.X = 0 and width 600 in the example, it is (600 + 80) * 3 = 2040 steps, each 1/3
            // pixel wide.
            int loopValue = (int)((rect.Width - xMove + rect.X) * x_ratio);
            float lastX = 0;
            float lastY = 0;
            // The first sample has no predecessor, so the flag suppresses a line from (0, 0).
            bool isDraw = false;
            for (double ii = 1; ii < loopValue; ii++)
            {
                double y = Math.Sin(ii / 180.0 * Math.PI) * amplitude;//得到对应角度值的Y值
                float x = (float)(ii / x_ratio) + xMove;//x / x_ratio就得到了画的点
                float y1 = (float)y + ip1.Y;
                //如果是画的就是第一个点就不如何绘制
                if (isDraw)
                {
                    //画线
                    g.DrawLine(pen, lastX, lastY, x, y1);
                }
                isDraw = true;
                lastX = x;
                lastY = y1;
            }
        }

        /// <summary>
        /// 画虚线的正弦线
        /// </summary>
        /// <param name="g"></param>
        /// <param name="ip1"></param>
        /// <param name="ip2"></param>
        private void DrawSineDot(Graphics g, Rectangle rect, Point ip1, Point ip2)
        {
            amplitude = Math.Abs(ip2.Y - ip1.Y);
            waveLength = Math.Abs(ip2.X - ip1.X) * 4;

            double x_ratio = (360.0 / waveLength);
            xMove = -(float)(waveLength - ip1.X % waveLength);
            if ((cdData[0].virtualPoint.Y > ip2.Y && ip1.X < ip2.X) || (cdData[0].virtualPoint.Y < ip2.Y && ip1.X > ip2.X))
            {
                xMove -= (float)(waveLength / 2);
            }

            int loopValue = (int)((rect.Width - xMove + rect.X) * x_ratio);
            float lastX = 0;
            float lastY = 0;
            bool isDraw = true;//是否画线
            // Dash lengths are counted in one-degree samples, not pixels, so each dash is
            // waveLength / 360 pixels per unit and scales with the wave. Entries alternate between
            // drawn and skipped, and after the last entry the pattern restarts in the drawn state.
            // For [5, 3], 5 steps are drawn and 3 skipped. For [4, 2, 6], the 6 drawn steps run
            // straight into the next 4.
            float number_temp = cdLineProportion[0];//点的长度计算
            int arrayCount = cdLineProportion.Count();//数组数量
            int number_count = 0;//数组索引


            // This plays the same role as isDraw in DrawSineSolid; isDraw itself is used here for
            // the dash on/off state.
            bool isBeginDraw = false;
            for (double ii = 1; ii < loopValue; ii++)
            {
                double y = Math.Sin(ii / 180.0 * Math.PI) * amplitude;//得到对应角度值的Y值
                float x = (float)(ii / x_ratio) + xMove;//x / x_ratio就得到了画的点
                float y1 = (float)y + ip1.Y;

                //如果是画的就是第一个点就不如何绘制
                if (isBeginDraw && isDraw)
                {
                    //画线
                    g.DrawLine(pen, lastX, lastY, x, y1);
                }

                isBeginDraw = true;
                lastX = x;
                lastY = y1;

                number_temp--;
                if(number_temp <= 0)
                {
                    if (number_count + 1 < arrayCount)
                    {
                        number_count++;
                        number_temp = cdLineProportion[number_count];
                    }
                    else
                    {
                        number_count = 0;
                        number_temp = cdLineProportion[number_count];
                        isDraw = true;
                        continue;
                    }

                    isDraw = !isDraw;
                }
            }
        }


        #endregion

    }
}
