/*
 * Draws a scroll bar by hand, mapping a float value between Minimum and Maximum onto a thumb that
 * moves between two end buttons, either horizontally or vertically. Every redraw goes through
 * RefreshScrollBar into DrawScrollBar. DrawScrollBar paints into an off-screen bitmap and also
 * recomputes the thumb and button rectangles that the mouse handlers later hit-test against.
 * Public setters such as SetValue, SetSlide, SetSize and SetScrollBarStyle change state and then
 * repaint at once through CreateGraphics. The mouse handlers track hover flags and handle drags
 * that start on the thumb, measured from the press point and value saved in MouseDown. Clicks on
 * the buttons or track step the value by SmallChange, and both drags and clicks then raise
 * BarValueChangedEvent.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using DorriVik.BravaTor;

namespace TorriBex.KNScrollBar
{
    /// <summary>
    /// 自定义滑动条控件
    /// </summary>
    public partial class KnScrollBar : UserControl
    {
        #region 成员变量
        /// <summary>选择处上次拖动时的值（注意：最大滑动范围减去滑条长度时的值）</summary>
        private float lastMouseSelectValue = 0f;

        /// <summary>
        /// 滑动条为左右滚动,false为上下滚动
        /// </summary>
        private bool isHorizon = true;

        /// <summary>
        /// 滑动条是否被选择
        /// </summary>
        private bool isSelect = false;

        /// <summary>
        /// 滑动条取值范围
        /// </summary>
        private RectangleF rectRange = new RectangleF(0, 0, 100, 10);

        /// <summary> 滑动范围最小值</summary>
        private float minimum = 0;

        /// <summary> 滑动范围最大值</summary>
        private float maximum = 100;

        /// <summary> 小变动幅度</summary>
        public int smallChange = 1;

        /// <summary> 滑条表示的有效范围的扩展</summary>
        private float slideLength = 0;

        /// <summary> 滑动值 </summary>
        private float barValue = 0;

        /// <summary> 当前鼠标选择时的位置 </summary>
        private Point mouseSelectPoint = new Point(0, 0);

        /// <summary> 滑块矩形 </summary>
        private RectangleF slideRect = new RectangleF(0, 0, 1, 1);

        /// <summary> 左侧按钮矩形 </summary>
        private RectangleF leftBtnRect = new RectangleF(0, 0, 1, 1);

        /// <summary> 右侧按钮矩形 </summary>
        private RectangleF rightBtnRect = new RectangleF(0, 0, 1, 1);

        /// <summary> 滑块与按钮之间的最小距离 </summary>
        public int marginSildeWithButton = 3;

        /// <summary> 滑块的宽度 </summary>
        private int slideWidth = 7;

        /// <summary> 鼠标是否在滑块上悬浮 </summary>
        private bool isMouseInSlide = false;

        /// <summary> 鼠标是否在左侧按钮上悬浮 </summary>
        private bool isMouseInLeftButton = false;

        /// <summary> 鼠标是否在右侧按钮上悬浮 </summary>
        private bool isMouseInRightButton = false;

        /// <summary> 滑动栏样式(背景颜色、背景图片、文字阴影、两侧间隔边、滑块颜色) </summary>
        private KnScrollBarStyle scrollBarStyle = new KnScrollBarStyle();


        #endregion

        #region 属性

        /// <summary>滑动条改变事件</summary>
        public event BarValueChanged BarValueChangedEvent;

        /// <summary>选择处上次拖动时的值（注意：最大滑动范围减去滑条长度时的值）</summary>
        public float LastMouseSelectValue
        {
            // Baseline for a drag: MouseMove adds its offset to this value rather than to the live
            // BarValue, so the thumb follows the total distance from the press point.
            get { return lastMouseSelectValue; }
            set { lastMouseSelectValue = value; }
        }

        /// <summary>
        /// 滑动条为左右滚动,false为上下滚动
        /// </summary>
        public bool IsHorizon
        {
            get { return isHorizon; }
            set { isHorizon = value; }
        }

        /// <summary>
        /// 滑动条是否被选择
        /// </summary>
        public bool IsSelect
        {
            get { return isSelect; }
            set { isSelect = value; }
        }


        /// <summary>
        /// 滑动条取值范围
        /// </summary>
        public RectangleF RectRange
        {
            get { return rectRange; }
            set { rectRange = value; }
        }

        public float Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }

        public float Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        /// <summary>
        /// 左右按钮小变动幅度
        /// </summary>
        public int SmallChange
        {
            get { return smallChange; }
            set { smallChange = value; }
        }


        /// <summary> 滑条表示的有效范围的扩展（拖动块的长度）</summary>
        public float SlideLength
        {
            // Thumb length in pixels along the bar's axis; setting it here neither clamps nor
            // repaints, unlike SetSlide.
            get { return slideLength; }
            set { slideLength = value; }
        }

        /// <summary>
        /// 滑动条值
        /// </summary>
        public float BarValue
        {
            // Raw setter with no clamping to Minimum and Maximum and no repaint; SetValue does
            // both.
            get { return barValue; }
            set { barValue = value; }
        }

        public Point MouseSelectPoint
        {
            get { return mouseSelectPoint; }
            set { mouseSelectPoint = value; }
        }

        /// <summary>
        /// The mouse handlers raise this only after SetValue, so the value passed is already
        /// clamped to the range.
        /// </summary>
        public delegate void BarValueChanged(object sender, float value);

        ///<summary>【lost focus事件触发委托】</summary>
        public delegate void ScrollBarLostFocus();
        public event ScrollBarLostFocus OnScrollBarLostFocus;

        #endregion

        #region 公共方法

        /// <summary>
        /// 滑动条改变值
        /// </summary>
        /// <param name="value"></param>
        public void SetValue(float value)
        {
            // Assigns first, then clamps to Maximum and then to Minimum; if Minimum exceeds
            // Maximum the later clamp wins and the value ends at Minimum. Example: range 0 to 100,
            // input 130 gives 100 and input -5 gives 0.
            this.BarValue = value;
            this.BarValue = this.BarValue > this.Maximum ? this.Maximum : this.BarValue;
            this.BarValue = this.BarValue < this.Minimum ? this.Minimum : this.BarValue;
            // Paints immediately instead of waiting for a Paint message, and raises no
            // BarValueChangedEvent; callers that need the event raise it themselves.
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        /// <summary>
        /// 设置滑动条滑块有效范围
        /// </summary>
        /// <param name="value">滑块比例值 （比如有效值 总长度）</param>
        public void SetSlide(float valid, float allLength)
        {
            // A zero total would divide by zero in the ratio below, so the call does nothing.
            if (allLength == 0) return;
            if (this.IsHorizon)
            {
                // Thumb length is the track between the two buttons scaled by valid/allLength,
                // with a minimum of 10 pixels. Example: width 335 with buttons 17 wide leaves a
                // 301 track, and 25 of 100 gives 75.25. When the computed length already equals
                // SlideLength, the repaint is skipped.
                if ((this.Width - 2 * scrollBarStyle.ButtonWidth) * (valid / allLength) == this.SlideLength) return;
                this.SlideLength = Math.Max(10, (this.Width - 2 * scrollBarStyle.ButtonWidth) * (valid / allLength));
            }
            else
            {
                if ((this.Height - 2 * scrollBarStyle.ButtonWidth) * (valid / allLength) == this.SlideLength) return;
                this.SlideLength = Math.Max(10, (this.Height - 2 * scrollBarStyle.ButtonWidth) * (valid / allLength));
            }
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        /// <summary>
        /// 设置水平滚动条宽度
        /// </summary>
        /// <param name="width"></param>
        public void SetSize(int width, int height)
        {
            if (this.IsHorizon)
            {
                // Rescales the thumb by new track over old track so it keeps the same share of the
                // track. This reads the old Width, so it must run before Width changes. Example:
                // buttons 17, width 335 to 619 turns a 301 track into 585 and a 75 thumb into
                // about 145.8.
                SlideLength = ((float)(width - 2 * scrollBarStyle.ButtonWidth)) / (this.Width - 2 * scrollBarStyle.ButtonWidth) * SlideLength;
                this.Width = width;
            }
            else
            {
                SlideLength = ((float)(height - 2 * scrollBarStyle.ButtonWidth)) / (this.Height - 2 * scrollBarStyle.ButtonWidth) * SlideLength;
                this.Height = height;
            }
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        /// <summary>
        /// 设置滑动条背景色
        /// </summary>
        /// <param name="backColor"></param>
        public void SetBackColor(Color backColor)
        {
            // Only updates the style; the new colour appears on the next paint, since nothing here
            // repaints.
            this.scrollBarStyle.ScrollBarBackColor = backColor;
        }

        /// <summary>
        /// 设置滚动条样式结构
        /// </summary>
        /// <param name="style">滚动条样式结构</param>
        public void SetScrollBarStyle(KnScrollBarStyle style)
        {
            // Replaces the whole style object, so button width and all colours change together
            // before the repaint.
            this.scrollBarStyle = style;
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }



        #endregion

        #region 构造函数

        public KnScrollBar()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 初始化滑动条
        /// </summary>
        /// <param name="barWidth">滑动条宽度</param>
        /// <param name="barHeight">滑动条高度</param>
        /// <param name="minimum">最小值</param>
        /// <param name="maximum">最大值</param>
        /// <param name="barLength">滑动条滑块长度</param>
        /// <param name="barValue">可滑动长度值</param>
        /// <param name="isHorizon">是否水平</param>
        public void IniScrollBar(int xLoction, int yLoction, int barWidth, int barHeight, float minimum, float maximum, float barLength, float barValue, bool isHorizon,
            Color scrollBarBackColor, Color scrollBarForeColor, Color scrollBarSelectForeColor, int smallChange)
        {
            // Sets geometry, range, value, step and colours without clamping or repainting, so the
            // first Paint event draws the result. LastMouseSelectValue is reset so no old drag
            // baseline carries over.
            this.Size = new System.Drawing.Size(barWidth, barHeight);
            this.Location = new System.Drawing.Point(xLoction, yLoction);

            this.Minimum = minimum;
            this.Maximum = maximum;
            this.SlideLength = barLength;
            this.BarValue = barValue;
            this.IsHorizon = isHorizon;
            this.LastMouseSelectValue = 0f;
            this.SmallChange = smallChange;
            this.scrollBarStyle.ScrollBarBackColor = scrollBarBackColor;
            this.scrollBarStyle.ScrollBarForeColor = scrollBarForeColor;
            this.scrollBarStyle.ScrollBarSelectForeColor = scrollBarSelectForeColor;
        }


        #endregion

        #region 私有方法


        /// <summary>
        /// 刷新滑动条
        /// </summary>
        private void RefreshScrollBar(Graphics graphics)
        {
            this.DrawScrollBar(graphics);
        }

        private void DrawScrollBar(Graphics graphics)
        {
            // Drawing needs a live window: it stops when the parent's handle does not exist yet,
            // when the control is disposed or hidden, or when it has no area.
            if (this.Parent != null)
            {
                if (!this.Parent.IsHandleCreated)
                {
                    return;
                }
            }

            if (this.IsDisposed) return;
            if (!this.Visible) return;
            if (this.Width <= 0 || this.Height <= 0) return;
            // The range width is the divisor for thumb position, so an empty or inverted range
            // skips drawing entirely.
            if (this.Maximum <= this.Minimum) return;

            // Everything is painted into this bitmap and copied to the target in one DrawImage
            // call, so the screen never shows a half-drawn bar.
            Bitmap bm = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(bm);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            g.Clear(this.scrollBarStyle.ScrollBarBackColor);
            SolidBrush sb = new SolidBrush(this.scrollBarStyle.ScrollBarBackColor);
            Pen pen = new Pen(this.scrollBarStyle.ScrollBarBorderColor);

            if (this.IsHorizon)
            {
                // slideMaxLength is the distance the thumb's leading edge can travel. Position is
                // (BarValue-Minimum)/(Maximum-Minimum) of that distance. Example: width 335, buttons
                // 17, thumb 75 gives travel 226; value 50 in 0 to 100 puts the thumb at 113+17 = 130.
                float slideMaxLength = this.Width - SlideLength - 2 * scrollBarStyle.ButtonWidth;
                float slideValue = ((this.BarValue - this.Minimum) / (this.Maximum - this.Minimum)) * slideMaxLength + scrollBarStyle.ButtonWidth;
                // These three rectangles live in fields because MouseDown, MouseMove and
                // MouseClick hit-test against them; they change only when the bar is drawn.
                this.slideRect = new RectangleF(slideValue, 0, SlideLength, this.Height);
                leftBtnRect = new RectangleF(0, 0, scrollBarStyle.ButtonWidth, this.Height);
                rightBtnRect = new RectangleF(this.Width - scrollBarStyle.ButtonWidth, 0, scrollBarStyle.ButtonWidth, this.Height);

                // The thumb uses the selected colour both while it is dragged and while the mouse
                // hovers over it.
                sb.Color = isSelect || isMouseInSlide ? scrollBarStyle.ScrollBarSelectForeColor : scrollBarStyle.ScrollBarForeColor;
                g.FillPolygon(sb, HorizonSlideRange(slideRect));
                g.DrawLines(pen, HorizonSlideRange(slideRect));

                // Centres the arrow base across the bar's thickness. Example: height 17 and
                // slideWidth 7 give 4.5, so the base runs from y 4.5 to 12.5, which is 8 pixels.
                float wLen = (this.Height - slideWidth) / 2.0f - 0.5f;

                sb.Color = isMouseInLeftButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                // Left arrow: the tip sits 6 pixels in from the edge, and the base sits
                // marginSildeWithButton pixels short of the button's inner edge.
                g.FillPolygon(sb, new PointF[]{new PointF(6, this.Height / 2.0f), new PointF(scrollBarStyle.ButtonWidth-marginSildeWithButton, wLen),
                new PointF(scrollBarStyle.ButtonWidth-marginSildeWithButton, this.Height-wLen)});

                sb.Color = isMouseInRightButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                // Mirror of the left arrow, measured from the right edge.
                g.FillPolygon(sb, new PointF[]{new PointF(this.Width-6, this.Height / 2.0f), new PointF(this.Width-scrollBarStyle.ButtonWidth+marginSildeWithButton, wLen),
                new PointF(this.Width-scrollBarStyle.ButtonWidth+marginSildeWithButton, this.Height-wLen)});
            }
            else
            {
                float slideMaxLength = this.Height - SlideLength - 2 * scrollBarStyle.ButtonWidth;
                float slideValue = ((this.BarValue - this.Minimum) / (this.Maximum - this.Minimum)) * slideMaxLength + scrollBarStyle.ButtonWidth;
                // Example: height 200, buttons 17 and a 50 thumb starting at y 150 would end at
                // 200, past 183, so the drawn height is cut to 33.
                float slideHeight = slideValue + SlideLength > this.Height - scrollBarStyle.ButtonWidth ? this.Height - scrollBarStyle.ButtonWidth - slideValue : SlideLength;//判断当前滑块绘制的最大y值是否大于范围值
                this.slideRect = new RectangleF(0, slideValue, this.Width, slideHeight);
                leftBtnRect = new RectangleF(0, 0, this.Width, scrollBarStyle.ButtonWidth);
                rightBtnRect = new RectangleF(0, this.Height - scrollBarStyle.ButtonWidth, this.Width, scrollBarStyle.ButtonWidth);

                sb.Color = isSelect || isMouseInSlide ? scrollBarStyle.ScrollBarSelectForeColor : scrollBarStyle.ScrollBarForeColor;
                // The outline uses the clipped slideHeight rather than SlideLength, so the drawn
                // thumb matches the hit rectangle set just above.
                g.FillPolygon(sb, VerticalSlideRange(slideRect, slideHeight));
                g.DrawLines(pen, VerticalSlideRange(slideRect, slideHeight));

                float wLen = (this.Width - slideWidth) / 2.0f - 0.5f;

                sb.Color = isMouseInLeftButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                g.FillPolygon(sb, new PointF[]{new PointF(this.Width/2.0f, 6), new PointF(wLen, scrollBarStyle.ButtonWidth-marginSildeWithButton),
                new PointF(this.Width-wLen, scrollBarStyle.ButtonWidth-marginSildeWithButton)});

                sb.Color = isMouseInRightButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                g.FillPolygon(sb, new PointF[]{new PointF(this.Width/2.0f, this.Height-6) , new PointF(wLen, this.Height-scrollBarStyle.ButtonWidth+marginSildeWithButton),
                new PointF(this.Width-wLen , this.Height-scrollBarStyle.ButtonWidth+marginSildeWithButton)});
            }

            // The temporary bitmap, graphics, brush and pen are disposed only after this copy.
            graphics.DrawImage(bm, 0, 0);

            g.Dispose();
            bm.Dispose();
            sb.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Builds the horizontal thumb outline: a band slideWidth thick, centred across the bar,
        /// with 2-pixel corner cuts, while slideRect itself covers the full height for hit-testing.
        /// Nine points are used, the last repeating the first so DrawLines closes the shape; the
        /// length comes from the slideLength field, not the rectangle width.
        /// </summary>
        private PointF[] HorizonSlideRange(RectangleF slideRect)
        {
            float wLen = (this.Height - slideWidth) / 2.0f;
            return new PointF[]{new PointF(slideRect.X + 2, wLen),new PointF(slideRect.X, wLen + 2),new PointF(slideRect.X, slideRect.Height-wLen-2),new PointF(slideRect.X+2,slideRect.Height-wLen),
            new PointF(slideRect.X+slideLength-2,slideRect.Height-wLen),new PointF(slideRect.X+slideLength,slideRect.Height-wLen-2),
            new PointF(slideRect.X+slideLength,wLen+2),new PointF(slideRect.X+slideLength-2,wLen),new PointF(slideRect.X + 2,wLen)};
        }

        /// <summary>
        /// Vertical counterpart: the band is centred across the width, and its length is the passed
        /// slideHeight, which may be clipped near the bottom button.
        /// </summary>
        private PointF[] VerticalSlideRange(RectangleF slideRect, float slideHeight)
        {
            float wLen = (this.Width - slideWidth) / 2.0f;
            return new PointF[]{new PointF(wLen + 2, slideRect.Y),new PointF(wLen, slideRect.Y + 2),new PointF(wLen, slideHeight+slideRect.Y - 2),new PointF(wLen + 2, slideHeight+slideRect.Y),
            new PointF(slideRect.Width-wLen-2,slideHeight+slideRect.Y ),new PointF(slideRect.Width-wLen,slideHeight+slideRect.Y-2),
            new PointF(slideRect.Width-wLen,slideRect.Y+2),new PointF(slideRect.Width-wLen-2,slideRect.Y),new PointF(wLen + 2,slideRect.Y)};
        }

        /// <summary>
        /// 滑动条绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnScrollBar_Paint(object sender, PaintEventArgs e)
        {
            // Paint messages and direct refreshes share one drawing path; only the target Graphics
            // differs.
            this.RefreshScrollBar(e.Graphics);
        }

        /// <summary>
        /// 滑块选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KnScrollBar_MouseDown(object sender, MouseEventArgs e)
        {
            // A press outside the thumb clears the selection without repainting, leaving presses
            // on buttons or track to MouseClick.
            if (!slideRect.Contains(e.Location))
            {
                this.IsSelect = false;
                return;
            }
            this.IsSelect = true;
            // Saves the press point and current value as the baseline that MouseMove measures
            // from.
            this.MouseSelectPoint = e.Location;
            this.LastMouseSelectValue = this.BarValue;
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        private void KnScrollBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag and moves the baseline to where the thumb stopped.
            isSelect = false;
            this.MouseSelectPoint = e.Location;
            this.LastMouseSelectValue = this.BarValue;
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        private void KnScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsSelect)
            {
                // Without a drag, only hover state changes. The else-if chain flips at most one
                // hover flag per event and repaints only when a flag flips.
                if (isMouseInSlide != slideRect.Contains(e.Location))
                {
                    isMouseInSlide = slideRect.Contains(e.Location);
                    using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
                }
                else if (isMouseInLeftButton != leftBtnRect.Contains(e.Location))
                {
                    isMouseInLeftButton = leftBtnRect.Contains(e.Location);
                    using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
                }
                else if (isMouseInRightButton != rightBtnRect.Contains(e.Location))
                {
                    isMouseInRightButton = rightBtnRect.Contains(e.Location);
                    using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
                }
                return;
            }

            float deltaValue = 0;
            // The pixel offset from the press point is converted to value units over Width minus
            // SlideLength. Example: width 335, thumb 75 and range 0 to 100, with the mouse 13
            // pixels right of the press, gives 13/260*100 = 5.
            if (IsHorizon)
                deltaValue = ((e.Location.X - MouseSelectPoint.X) * 1.0f / (Width - SlideLength)) * (Maximum - Minimum);
            else
                deltaValue = ((e.Location.Y - MouseSelectPoint.Y) * 1.0f / (Height - SlideLength)) * (Maximum - Minimum);

            if (deltaValue == 0)
            {
                return;
            }

            int intTemp;
            // The delta is cut to a whole number toward zero, so 5.7 becomes 5 and -5.7 becomes
            // -5; offsets under one unit change nothing.
            if (deltaValue > 0)
            {
                intTemp = (int)Math.Floor(deltaValue);
                if (intTemp == 0) return;
            }
            else
            {
                intTemp = -1 * (int)Math.Floor(-deltaValue);
                if (intTemp == 0) return;
            }
            // Adds to the MouseDown baseline rather than the current value, so successive move
            // events do not accumulate; SetValue clamps the result.
            SetValue(DealSelecValue(this.LastMouseSelectValue) + intTemp);

            if (BarValueChangedEvent == null) return;
            BarValueChangedEvent(this, BarValue);
        }

        private void KnScrollBar_MouseClick(object sender, MouseEventArgs e)
        {
            // Ignores the click while a thumb drag is marked active.
            if (this.IsSelect) return;
            int selectValue = 0;
            // A press on the left or top button, or on the track before the thumb, steps down by
            // smallChange; a press on the other button or the track after the thumb steps up.
            if (this.IsHorizon)
            {
                //缩减按钮位置
                if (e.X < scrollBarStyle.ButtonWidth)
                    selectValue = -smallChange;
                else if (e.X > this.Width - scrollBarStyle.ButtonWidth)
                    selectValue = smallChange;
                else if (e.X < slideRect.X)
                    selectValue = -smallChange;
                else
                    selectValue = smallChange;
            }
            else
            {
                //缩减按钮位置
                if (e.Y < scrollBarStyle.ButtonWidth)
                    selectValue = -smallChange;
                else if (e.Y > this.Height - scrollBarStyle.ButtonWidth)
                    selectValue = smallChange;
                else if (e.Y < slideRect.Y)
                    selectValue = -smallChange;
                else
                    selectValue = smallChange;
            }

            // This is zero only when smallChange is zero.
            if (selectValue == 0) return;
            // Steps from the current value.
            this.SetValue(DealSelecValue(this.BarValue) + selectValue);

            if (BarValueChangedEvent == null) return;
            this.BarValueChangedEvent(this, BarValue);
        }

        private void KnScrollBar_MouseLeave(object sender, EventArgs e)
        {
            // Repaints only if some hover highlight was on, and clears all three flags together.
            if (!(isMouseInSlide || isMouseInLeftButton || isMouseInRightButton))
            {
                return;
            }
            this.isMouseInSlide = this.isMouseInLeftButton = this.isMouseInRightButton = false;
            using (Graphics cg = this.CreateGraphics()) this.RefreshScrollBar(cg);
        }

        /// <summary>
        /// 处理滑块带入滑动值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private float DealSelecValue(float value)
        {
            // Keeps a value that is already whole and floors any other, so 7 stays 7, 7.6 becomes
            // 7 and -2.5 becomes -3. The whole-number test formats the value as a decimal and
            // tries to parse that text as an int.
            int intTemp = 0;
            if (int.TryParse(((decimal)value).ToString(), out intTemp))
            {
                return value;
            }

            return (int)Math.Floor(value);
        }

        #endregion

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Raises the parameterless lost-focus event after base handling, and only when a
            // handler is attached.
            if (null != OnScrollBarLostFocus)
            {
                this.OnScrollBarLostFocus();
            }
        }
        #region 事件


        private void KnScrollBar_Load(object sender, EventArgs e)
        {
        }


        #endregion
    }
}
