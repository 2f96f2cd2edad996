/*
 * Stateless GDI+ helpers that draw onto the Graphics passed in. Part of it wraps single Graphics
 * calls (lines, rectangles, text, measuring). The rest works out pixel geometry for small widgets:
 * grip dots and stripes, zoom icons, checkbox ticks, combo-box and spin-box triangles, an
 * octagonal rounded-rectangle outline, and arrow or circle markers centred in a rectangle. Integer
 * division in several coordinate formulas rounds odd sizes down.
 */
using System.Drawing;

namespace DorriVik
{
    /// <summary>
    /// 绘图库，提供绘制常用图像的方法
    /// </summary>
    /// <remarks>
    /// Date:2016/12/21
    /// </remarks>
    public static class KNDrawLibrary
    {
        /// <summary>
        /// 绘制线条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">线条颜色</param>
        /// <param name="p1">开始点</param>
        /// <param name="p2">结束点</param>
        public static void DrawLine(Graphics graphics, Pen lineColor, Point p1, Point p2)
        {
            graphics.DrawLine(lineColor, p1, p2);
        }

        /// <summary>
        /// 绘制线条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">绘制颜色画笔</param>
        /// <param name="p1">起始点</param>
        /// <param name="p2">结束点</param>
        public static void DrawLine(Graphics graphics, Pen lineColor, PointF p1, PointF p2)
        {
            graphics.DrawLine(lineColor, p1, p2);
        }

        /// <summary>
        /// 绘制线条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">绘制颜色画笔</param>
        /// <param name="points">线条点集合，如果数量为2那么就是走一段线条；n个点就是n-1个线条，依次连接</param>
        public static void DrawLines(Graphics graphics, Pen lineColor, Point[] points)
        {
            graphics.DrawLines(lineColor, points);
        }

        /// <summary>
        /// 多个点绘制连续线
        /// </summary>
        /// <param name="graphics">画布类</param>
        /// <param name="pen">画笔</param>
        /// <param name="points">点集合</param>
        public static void DrawContinueLines(Graphics graphics, Pen pen, PointF[] points)
        {
            // An empty array returns at once; a single point draws nothing, because the loop's
            // first index is already the last.
            if (points.Length == 0)
            {
                return;
            }
            else
            {
                for (int i = 0; i < points.Length; i++)
                {
                    // Stops before points[i + 1] would run past the end; 4 points give the
                    // segments 0-1, 1-2 and 2-3.
                    if (i == (points.Length - 1))
                    {
                        return;
                    }

                    DrawLine(graphics, pen, points[i], points[i + 1]);
                }
            }
        }

        /// <summary>
        /// 绘制矩形线条
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">线条颜色</param>
        /// <param name="rect">矩形位置</param>
        public static void DrawRectline(Graphics graphics, Pen lineColor, Rectangle rect)
        {
            graphics.DrawRectangle(lineColor, rect);
        }

        /// <summary>
        /// 填充矩形
        /// </summary>
        /// <param name="graphics">Graphics</param>
        /// <param name="lineColor">颜色</param>
        /// <param name="rect">矩形</param>
        public static void DrawRectline(Graphics graphics, SolidBrush lineColor, Rectangle rect)
        {
            // Same name as the pen overload, but a SolidBrush argument selects this one, which
            // fills instead of outlining.
            graphics.FillRectangle(lineColor, rect);
        }

        /// <summary>
        /// 绘制矩形框
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">线条颜色</param>
        /// <param name="rect">绘制区域</param>
        public static void DrawRectanagle(Graphics graphics, Pen lineColor, Rectangle rect)
        {
            graphics.DrawRectangle(lineColor, rect);
        }

        /// <summary>
        /// 绘制蜡烛
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="lineColor">线条颜色</param>
        /// <param name="rect">绘制区域</param>
        public static void DrawCandlestick(Graphics graphics, Pen lineColor, Rectangle rect, Point p1, Point p2, bool isBorder = true)
        {
            if (isBorder)
            {
                // The body outline is drawn first, then the line from p1 to p2 with the same pen.
                graphics.DrawRectangle(lineColor, rect);
                DrawLine(graphics, lineColor, p1, p2);
            }
            else
            {
                graphics.DrawRectangle(lineColor, rect);
                DrawLine(graphics, lineColor, p1, p2);
            }
        }

        /// <summary>
        /// 计算文本的长度
        /// </summary>
        /// <param name="graphics">画布</param>
        /// <param name="text">文本</param>
        /// <param name="font">绘制字体</param>
        /// <returns>尺寸</returns>
        public static SizeF CalculateTextSize(Graphics graphics, string text, Font font)
        {
            // The returned SizeF carries both width and height for this font.
            return graphics.MeasureString(text, font);
        }

        /// <summary>
        /// 绘制文本
        /// </summary>
        public static void DrawString(Graphics graphics, string text, Font font, Brush brush, Point point)
        {
            graphics.DrawString(text, font, brush, point);
        }

        /// <summary>
        /// 绘制文本
        /// </summary>
        public static float DrawStringCalculateSize(Graphics graphics, string text, Font font, Brush brush, Point point)
        {
            graphics.DrawString(text, font, brush, point);
            // Measures after drawing and returns only the width, in the Graphics' current units.
            return graphics.MeasureString(text, font).Width;
        }

        /// <summary>
        /// 绘制拖动柄
        /// </summary>
        public static void DrawDragHandle(Graphics graphics, Color color, int x, int y, int vCount = 2, int hCount = 10)
        {
            // vCount sets the columns and hCount the rows of 2x2 dots spaced 3 px apart; dot (j,
            // i) sits at (x + 3j, y + 3i). With the defaults the grip covers 5 by 29 pixels.
            Brush brush = new SolidBrush(color);
            for (int i = 0; i < hCount; i++)
            {
                for (int j = 0; j < vCount; j++)
                {
                    graphics.FillRectangle(brush, j * 3 + x, i * 3 + y, 2, 2);
                }
            }
        }

        /// <summary>
        /// 绘制设置手柄
        /// </summary>
        public static void DrawSetHandle(Graphics graphics, Color color, int x, int y, int width, int height)
        {
            Pen pen = new Pen(color);
            pen.Width = 2;
            // Each stripe is a short dash from x to x + 3 and a long one from x + 5 to x + width,
            // leaving a 2 px gap.
            for (int i = y; i < (y + height); i++)
            {
                graphics.DrawLine(pen, new Point(x, i), new Point(x + 3, i));
                graphics.DrawLine(pen, new Point(x + 5, i), new Point(x + width, i));
                // Together with the loop's own ++ this moves 5 px per stripe; for y = 0 and height
                // = 12 the stripes fall at 0, 5 and 10.
                i = i + 4;
            }
        }

        /// <summary>
        /// 绘制放大缩小手柄
        /// </summary>
        public static void DrawZoomHandle(Graphics graphics, Color color, int x, int y, int width, int height, bool zoomIn)
        {
            Pen pen = new Pen(color);
            pen.Width = 1;
            // Both icons are a square outline with two 3 px gaps and a diagonal. With width =
            // height = 13, (13 - 3) / 2 = 5, so the gaps span 5 to 8 px along their edges. Zoom-in
            // leaves the gaps in the bottom and left edges, and its diagonal runs from (x, y + 13)
            // to (x + 8, y + 5).
            if (zoomIn)
            {
                graphics.DrawLine(pen, new Point(x, y), new Point(x + width, y));
                graphics.DrawLine(pen, new Point(x + width, y), new Point(x + width, y + height));
                graphics.DrawLine(pen, new Point(x + width, y + height), new Point(x + (width - 3) / 2 + 3, y + height));
                graphics.DrawLine(pen, new Point(x + (width - 3) / 2, y + height), new Point(x, y + height));
                graphics.DrawLine(pen, new Point(x, y + height), new Point(x, y + (height - 3) / 2 + 3));
                graphics.DrawLine(pen, new Point(x, y + (height - 3) / 2), new Point(x, y));
                graphics.DrawLine(pen, new Point(x, y + height), new Point(x + (width - 3) / 2 + 3, y + (height - 3) / 2));
            }
            else
            {
                // Zoom-out moves the gaps to the top and right edges; with 13 px sides the
                // diagonal runs from (x + 13, y) to (x + 5, y + 8).
                graphics.DrawLine(pen, new Point(x, y), new Point(x, y + height));
                graphics.DrawLine(pen, new Point(x, y + height), new Point(x + width, y + height));
                graphics.DrawLine(pen, new Point(x, y), new Point(x + (width - 3) / 2, y));
                graphics.DrawLine(pen, new Point(x + (width - 3) / 2 + 3, y), new Point(x + width, y));
                graphics.DrawLine(pen, new Point(x + width, y), new Point(x + width, y + (height - 3) / 2));
                graphics.DrawLine(pen, new Point(x + width, y + (height - 3) / 2 + 3), new Point(x + width, y + height));
                graphics.DrawLine(pen, new Point(x + width, y), new Point(x + (width - 3) / 2, y + (height - 3) / 2 + 3));
            }
        }

        /// <summary>
        /// 获取圆角矩形
        /// </summary>
        public static PointF[] GetRoundedRectangle(RectangleF rectangle, float round)
        {
            // Nine points that go round an octagon whose corners are cut by round along both
            // edges. The start point comes back at the end, so DrawLines closes the outline. For
            // (0, 0, 100, 50) and round 5: (5,0), (0,5), (0,45), (5,50), (95,50), (100,45),
            // (100,5), (95,0), (5,0).
            return new[]
                                   {
                                       new PointF(rectangle.X + round, rectangle.Y),
                                       new PointF(rectangle.X, rectangle.Y + round),
                                       new PointF(rectangle.X, rectangle.Y+rectangle.Height-round), 
                                       new PointF(rectangle.X + round, rectangle.Y + rectangle.Height),
                                       new PointF(rectangle.X+rectangle.Width-round,rectangle.Y+rectangle.Height),
                                       new PointF(rectangle.X + rectangle.Width,rectangle.Y+rectangle.Height-round),
                                       new PointF(rectangle.X + rectangle.Width, rectangle.Y + round),
                                       new PointF(rectangle.X + rectangle.Width - round, rectangle.Y),
                                       new PointF(rectangle.X + round, rectangle.Y)
                                   };
        }

        /// <summary>
        /// 绘制CheckBox
        /// </summary>
        public static void DrawCheckBox(Graphics graphics, bool isChecked, RectangleF rectangle, int boxSide, Color rColor, Color tColor)
        {
            // Centres the box in the cell; a 40x20 cell at the origin with boxSide 12 puts the box
            // at (14, 4).
            RectangleF boxRectangle = new RectangleF(rectangle.X + (rectangle.Width - boxSide) / 2, rectangle.Y + (rectangle.Height - boxSide) / 2, boxSide, boxSide);

            graphics.DrawRectangles(new Pen(rColor), new[]
                                                             {
                                                                 boxRectangle
                                                             });
            if (isChecked)
            {
                // The two strokes of the tick meet at the bottom centre. boxSide / 2 is integer
                // division, so for the box above the strokes run from (16, 10) and from (24, 6) to
                // (19, 14).
                graphics.DrawLine(new Pen(tColor, 2), boxRectangle.X + 2, boxRectangle.Y + boxSide / 2, boxRectangle.X + boxSide / 2 - 1, boxRectangle.Y + boxSide - 2);
                graphics.DrawLine(new Pen(tColor, 2), boxRectangle.X + boxSide - 2, boxRectangle.Y + 2, boxRectangle.X + boxSide / 2 - 1, boxRectangle.Y + boxSide - 2);
            }
        }

        /// <summary>
        /// 绘制具有下拉框图标的Rectangele
        /// </summary>
        public static void DrawComboBox(Graphics graphics, RectangleF rectangle, Color color, bool drawDotRectangle)
        {
            // The triangle is widdth wide and height tall, with its right corner footerSide pixels
            // in from the right edge.
            int footerSide = 5;
            int widdth = 8;
            int height = 4;

            // The dotted frame is inset 1 px on every side.
            if (drawDotRectangle)
            {
                Pen pen = new Pen(color);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                graphics.DrawRectangles(pen, new[]
                                                            {
                                                                new RectangleF(rectangle.X+1,rectangle.Y+1,rectangle.Width-2,rectangle.Height-2)
                                                            });
            }
            // The triangle points down. For a 100x20 cell at the origin its corners are (95, 8),
            // (91, 12) and (87, 8).
            graphics.FillPolygon(new SolidBrush(color), new[]
                                                            {
                                                                new PointF(rectangle.X+rectangle.Width-footerSide,
                                                                    rectangle.Y+(rectangle.Height-height)/2),
                                                                new PointF(rectangle.X+rectangle.Width-footerSide-widdth/2,
                                                                    rectangle.Y+(rectangle.Height+height)/2),
                                                                new PointF(rectangle.X+rectangle.Width-footerSide-widdth,
                                                                    rectangle.Y+(rectangle.Height-height)/2)
                                                            });
        }

        /// <summary>
        /// 绘制NumberUpDown
        /// </summary>
        public static void DrawNumberUpDown(Graphics graphics, RectangleF rectangle, Color color, bool drawUpDownButton)
        {
            int footerSide = 5;
            int height = 8;
            int width = 6;
            // When drawUpDownButton is false nothing is drawn. Here the local height is a
            // horizontal span and width a vertical one.
            if (drawUpDownButton)
            {
                // The up triangle sits above the middle. For a 100x30 cell at the origin its
                // corners are (95, 12.5), (91, 6) and (87, 12.5); height / 2 is integer division,
                // giving 4.
                graphics.FillPolygon(new SolidBrush(color), new[]
                                                        {
                                                            new PointF(rectangle.X+rectangle.Width-footerSide,
                                                                rectangle.Y+rectangle.Height/ 2-footerSide/2f),
                                                            new PointF(rectangle.X+rectangle.Width-footerSide-height/2,
                                                                rectangle.Y+ (rectangle.Height-2*width)/3),
                                                           new PointF(rectangle.X+rectangle.Width-footerSide-height,
                                                                rectangle.Y+rectangle.Height/ 2-footerSide/2f)
                                                        });
                // The down triangle mirrors it below the middle; for the same cell its corners are
                // (95, 17.5), (91, 24) and (87, 17.5).
                graphics.FillPolygon(new SolidBrush(color), new[]
                                                        {
                                                            new PointF(rectangle.X+rectangle.Width-footerSide,
                                                                rectangle.Y+rectangle.Height/ 2+footerSide/2f),
                                                            new PointF(rectangle.X+rectangle.Width-footerSide-height/2,
                                                                rectangle.Y+ rectangle.Height-(rectangle.Height-2*width)/3),
                                                           new PointF(rectangle.X+rectangle.Width-footerSide-height,
                                                                rectangle.Y+rectangle.Height/ 2+footerSide/2f)
                                                        });
            }
        }

        /// <summary>
        /// 绘制K线上指标点
        /// </summary>
        /// <param name="graphics">绘图画板</param>
        /// <param name="p">中心点</param>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="color">颜色</param>
        public static void DrawGaugePoint(Graphics graphics, Point p, int width, int height, Color color)
        {
            // p is the centre; with an odd width such as 7, width / 2 rounds to 3, so the ellipse
            // starts at p.X - 3.
            graphics.DrawEllipse(new Pen(color), p.X - width / 2, p.Y - height / 2, width, height);
        }

        /// <summary>
        /// 绘制特殊符号
        /// </summary>
        public static void DrawSysbol(Graphics g, KnCandlestick.SysbolToolType type, Rectangle rect, int side, Color fillColor, Color lineColor, Color backColor)
        {
            // The centre of rect, rounded down by integer division.
            Point point = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            if (type == KnCandlestick.SysbolToolType.RedCircle || type == KnCandlestick.SysbolToolType.BlueCircle)
            {
                // Transparent skips the background fill, so whatever is already under the
                // rectangle stays visible.
                if (backColor != Color.Transparent)
                {
                    g.FillRectangle(new SolidBrush(backColor), rect);
                }
                //根据点集合绘制背景色
                g.FillEllipse(new SolidBrush(fillColor), point.X - side, point.Y - side, 2 * side, 2 * side);
                // side is the radius: the circle's bounding square is 2 * side wide and centred on
                // the point.
                g.DrawEllipse(new Pen(lineColor), point.X - side, point.Y - side, 2 * side, 2 * side);
            }
            else
            {
                // The empty default makes any type without a case below draw nothing.
                Point[] points = new Point[0];
                switch (type)
                {
                    case KnCandlestick.SysbolToolType.Up:
                        // Up arrow: the tip is 6 px above the centre, the head is 12 px wide, and
                        // the 4 px shaft ends 6 px below. The last point repeats the first to
                        // close the outline.
                        points = new Point[] { 
                                    new Point(point.X,point.Y-6),new Point(point.X-6,point.Y),
                                    new Point(point.X-2,point.Y),new Point(point.X-2,point.Y+6),
                                    new Point(point.X+2,point.Y+6),new Point(point.X+2,point.Y),
                                    new Point(point.X+6,point.Y),new Point(point.X,point.Y-6)
                        };
                        break;
                    case KnCandlestick.SysbolToolType.UpRight:
                        // Diagonal arrow with its head at the upper right; UpLeft mirrors it left
                        // to right, and the Down variants mirror Up ones top to bottom.
                        points = new Point[] { 
                                    new Point(point.X+6,point.Y-5),new Point(point.X-1,point.Y-5),
                                    new Point(point.X+1,point.Y-2),new Point(point.X-6,point.Y+5),
                                    new Point(point.X-4,point.Y+7),new Point(point.X+4,point.Y-1),
                                    new Point(point.X+6,point.Y+2),new Point(point.X+6,point.Y-5)
                        };
                        break;
                    case KnCandlestick.SysbolToolType.UpLeft:
                        points = new Point[] { 
                                    new Point(point.X-6,point.Y-5),new Point(point.X+1,point.Y-5),
                                    new Point(point.X-1,point.Y-2),new Point(point.X+6,point.Y+5),
                                    new Point(point.X+4,point.Y+7),new Point(point.X-4,point.Y-1),
                                    new Point(point.X-6,point.Y+2),new Point(point.X-6,point.Y-5)
                        };
                        break;
                    case KnCandlestick.SysbolToolType.Down:
                        points = new Point[] { 
                                    new Point(point.X,point.Y+6),new Point(point.X-6,point.Y),
                                    new Point(point.X-2,point.Y),new Point(point.X-2,point.Y-6),
                                    new Point(point.X+2,point.Y-6),new Point(point.X+2,point.Y),
                                    new Point(point.X+6,point.Y),new Point(point.X,point.Y+6)
                        };
                        break;
                    case KnCandlestick.SysbolToolType.DownRight:
                        points = new Point[] { 
                                    new Point(point.X+6,point.Y+5),new Point(point.X-1,point.Y+5),
                                    new Point(point.X+1,point.Y+2),new Point(point.X-6,point.Y-5),
                                    new Point(point.X-4,point.Y-7),new Point(point.X+4,point.Y+1),
                                    new Point(point.X+6,point.Y-2),new Point(point.X+6,point.Y+5)
                        };
                        break;
                    case KnCandlestick.SysbolToolType.DownLeft:
                        points = new Point[] { 
                                    new Point(point.X-6,point.Y+5),new Point(point.X+1,point.Y+5),
                                    new Point(point.X-1,point.Y+2),new Point(point.X+6,point.Y-5),
                                    new Point(point.X+4,point.Y-7),new Point(point.X-4,point.Y+1),
                                    new Point(point.X-6,point.Y-2),new Point(point.X-6,point.Y+5)
                        };
                        break;
                    default:
                        break;
                }
                // Returns before the background fill, so an unmatched type leaves rect untouched.
                if (points.Length == 0)
                {
                    return;
                }
                if (backColor != Color.Transparent)
                {
                    g.FillRectangle(new SolidBrush(backColor), rect);
                }
                //根据点集合绘制背景色
                g.FillPolygon(new SolidBrush(fillColor), points);
                // Draws the outline over the fill with the same points; the repeated closing point
                // makes it a closed shape.
                g.DrawLines(new Pen(lineColor), points);
            }
        }
    }
}
