using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using KnVersionUpdate.KnVersionGrid;

namespace KnVersionUpdate.KnVersionScrollBar
{
    /// <summary>
    /// 自定义滑动条控件（升级程序用，样式为 KnVersionScrollStyle）。
    /// The same control as TorriBex.KNScrollBar.KnScrollBar in the main program, with the members
    /// KnVersionGrid uses: the value runs from Minimum to Maximum, the thumb length is set by
    /// SetSlide, dragging the thumb or clicking the arrows/track moves the value and raises
    /// BarValueChangedEvent.
    /// </summary>
    public class KnScrollBar : UserControl
    {
        #region 成员变量

        /// <summary>拖动开始时的值</summary>
        private float lastMouseSelectValue = 0f;

        private bool isHorizon = true;

        private bool isSelect = false;

        private float minimum = 0;

        private float maximum = 100;

        private int smallChange = 1;

        /// <summary>滑块长度</summary>
        private float slideLength = 0;

        private float barValue = 0;

        /// <summary>拖动开始时的鼠标位置</summary>
        private Point mouseSelectPoint = new Point(0, 0);

        private RectangleF slideRect = new RectangleF(0, 0, 1, 1);

        private RectangleF leftBtnRect = new RectangleF(0, 0, 1, 1);

        private RectangleF rightBtnRect = new RectangleF(0, 0, 1, 1);

        /// <summary>滑块与按钮之间的最小距离</summary>
        private int marginSildeWithButton = 3;

        /// <summary>滑块的宽度</summary>
        private int slideWidth = 7;

        private bool isMouseInSlide = false;

        private bool isMouseInLeftButton = false;

        private bool isMouseInRightButton = false;

        private KnVersionScrollStyle scrollBarStyle = new KnVersionScrollStyle();

        #endregion

        #region 属性

        public delegate void BarValueChanged(object sender, float value);

        /// <summary>滑动条改变事件</summary>
        public event BarValueChanged BarValueChangedEvent;

        /// <summary>滑动条为左右滚动,false为上下滚动</summary>
        public bool IsHorizon
        {
            get { return isHorizon; }
            set { isHorizon = value; }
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

        /// <summary>左右按钮小变动幅度</summary>
        public int SmallChange
        {
            get { return smallChange; }
            set { smallChange = value; }
        }

        /// <summary>滑动条值</summary>
        public float BarValue
        {
            get { return barValue; }
            set { barValue = value; }
        }

        #endregion

        public KnScrollBar()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "KnScrollBar";
            this.Size = new Size(335, 17);
            this.Paint += new PaintEventHandler(this.KnScrollBar_Paint);
            this.MouseClick += new MouseEventHandler(this.KnScrollBar_MouseClick);
            this.MouseDown += new MouseEventHandler(this.KnScrollBar_MouseDown);
            this.MouseLeave += new EventHandler(this.KnScrollBar_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.KnScrollBar_MouseMove);
            this.MouseUp += new MouseEventHandler(this.KnScrollBar_MouseUp);
            this.ResumeLayout(false);
        }

        #region 公共方法

        /// <summary>
        /// 滑动条改变值（限制在 Minimum..Maximum 之间）
        /// </summary>
        public void SetValue(float value)
        {
            this.BarValue = value;
            this.BarValue = this.BarValue > this.Maximum ? this.Maximum : this.BarValue;
            this.BarValue = this.BarValue < this.Minimum ? this.Minimum : this.BarValue;
            this.RefreshScrollBar();
        }

        /// <summary>
        /// 设置滑块长度：可见部分 valid 占总长 allLength 的比例（至少 10 像素）
        /// </summary>
        public void SetSlide(float valid, float allLength)
        {
            if (allLength == 0) return;
            float track = (this.IsHorizon ? this.Width : this.Height) - 2 * scrollBarStyle.ButtonWidth;
            this.slideLength = Math.Max(10, track * (valid / allLength));
            this.RefreshScrollBar();
        }

        /// <summary>
        /// 设置滚动条样式结构
        /// </summary>
        public void SetScrollBarStyle(KnVersionScrollStyle style)
        {
            this.scrollBarStyle = style;
            this.RefreshScrollBar();
        }

        #endregion

        #region 私有方法

        private void RefreshScrollBar()
        {
            if (!this.IsHandleCreated) return;
            using (Graphics graphics = this.CreateGraphics())
                this.DrawScrollBar(graphics);
        }

        private void DrawScrollBar(Graphics graphics)
        {
            if (this.Parent != null && !this.Parent.IsHandleCreated) return;
            if (this.IsDisposed || !this.Visible) return;
            if (this.Width <= 0 || this.Height <= 0) return;
            // Maximum is the divisor for the thumb position.
            if (this.Maximum <= 0) return;

            using (Bitmap bm = new Bitmap(this.Width, this.Height))
            using (Graphics g = Graphics.FromImage(bm))
            using (SolidBrush sb = new SolidBrush(scrollBarStyle.ScrollBarBackColor))
            using (Pen pen = new Pen(scrollBarStyle.ScrollBarBorderColor))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(scrollBarStyle.ScrollBarBackColor);
                int button = scrollBarStyle.ButtonWidth;
                // Length and thickness along and across the bar; the thumb travels over the track
                // between the two arrow buttons.
                float length = this.IsHorizon ? this.Width : this.Height;
                float thick = this.IsHorizon ? this.Height : this.Width;
                float slideMaxLength = length - slideLength - 2 * button;
                float slideValue = (this.BarValue / this.Maximum) * slideMaxLength + button;
                // The thumb is shortened so it never draws over the far arrow button.
                float slideLen = slideValue + slideLength > length - button ? length - button - slideValue : slideLength;
                slideRect = Along(slideValue, 0, slideLen, thick);
                leftBtnRect = Along(0, 0, button, thick);
                rightBtnRect = Along(length - button, 0, button, thick);

                sb.Color = isSelect || isMouseInSlide ? scrollBarStyle.ScrollBarSelectForeColor : scrollBarStyle.ScrollBarForeColor;
                PointF[] outline = SlideOutline(slideValue, slideLen, thick);
                g.FillPolygon(sb, outline);
                g.DrawLines(pen, outline);

                float wLen = (thick - slideWidth) / 2.0f - 0.5f;
                sb.Color = isMouseInLeftButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                g.FillPolygon(sb, new PointF[] { At(6, thick / 2.0f), At(button - marginSildeWithButton, wLen), At(button - marginSildeWithButton, thick - wLen) });
                sb.Color = isMouseInRightButton ? scrollBarStyle.ButtonSelectColor : scrollBarStyle.ButtonColor;
                g.FillPolygon(sb, new PointF[] { At(length - 6, thick / 2.0f), At(length - button + marginSildeWithButton, wLen), At(length - button + marginSildeWithButton, thick - wLen) });

                graphics.DrawImage(bm, 0, 0);
            }
        }

        /// <summary>Point at distance a along the bar and b across it.</summary>
        private PointF At(float a, float b)
        {
            return this.IsHorizon ? new PointF(a, b) : new PointF(b, a);
        }

        private RectangleF Along(float a, float b, float len, float thick)
        {
            return this.IsHorizon ? new RectangleF(a, b, len, thick) : new RectangleF(b, a, thick, len);
        }

        /// <summary>
        /// Outline of a slideWidth-thick band with 2-pixel chamfered corners; the last point repeats
        /// the first so DrawLines closes the shape.
        /// </summary>
        private PointF[] SlideOutline(float start, float len, float thick)
        {
            float wLen = (thick - slideWidth) / 2.0f;
            return new PointF[]{At(start + 2, wLen), At(start, wLen + 2), At(start, thick - wLen - 2), At(start + 2, thick - wLen),
                At(start + len - 2, thick - wLen), At(start + len, thick - wLen - 2), At(start + len, wLen + 2), At(start + len - 2, wLen), At(start + 2, wLen)};
        }

        private void KnScrollBar_Paint(object sender, PaintEventArgs e)
        {
            this.DrawScrollBar(e.Graphics);
        }

        private void KnScrollBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Dragging starts only on the thumb; each move is measured from the press point.
            if (!slideRect.Contains(e.Location))
            {
                isSelect = false;
                return;
            }
            isSelect = true;
            mouseSelectPoint = e.Location;
            lastMouseSelectValue = this.BarValue;
            this.RefreshScrollBar();
        }

        private void KnScrollBar_MouseUp(object sender, MouseEventArgs e)
        {
            isSelect = false;
            mouseSelectPoint = e.Location;
            lastMouseSelectValue = this.BarValue;
            this.RefreshScrollBar();
        }

        private void KnScrollBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isSelect)
            {
                if (isMouseInSlide != slideRect.Contains(e.Location))
                    isMouseInSlide = slideRect.Contains(e.Location);
                else if (isMouseInLeftButton != leftBtnRect.Contains(e.Location))
                    isMouseInLeftButton = leftBtnRect.Contains(e.Location);
                else if (isMouseInRightButton != rightBtnRect.Contains(e.Location))
                    isMouseInRightButton = rightBtnRect.Contains(e.Location);
                else
                    return;
                this.RefreshScrollBar();
                return;
            }

            // Pixel offset to value units: the drag distance over the bar length minus the thumb.
            float deltaValue = IsHorizon
                ? ((e.Location.X - mouseSelectPoint.X) * 1.0f / (Width - slideLength)) * (Maximum - Minimum)
                : ((e.Location.Y - mouseSelectPoint.Y) * 1.0f / (Height - slideLength)) * (Maximum - Minimum);

            // Truncated toward zero, so the value moves only after a full unit.
            int intTemp = deltaValue > 0 ? (int)Math.Floor(deltaValue) : -(int)Math.Floor(-deltaValue);
            if (intTemp == 0) return;

            SetValue((float)Math.Floor(lastMouseSelectValue) + intTemp);

            if (BarValueChangedEvent != null)
                BarValueChangedEvent(this, BarValue);
        }

        private void KnScrollBar_MouseClick(object sender, MouseEventArgs e)
        {
            // The arrow buttons and the track on either side of the thumb step by SmallChange.
            if (isSelect) return;
            int pos = IsHorizon ? e.X : e.Y;
            int length = IsHorizon ? Width : Height;
            float slideStart = IsHorizon ? slideRect.X : slideRect.Y;
            int selectValue;
            if (pos < scrollBarStyle.ButtonWidth)
                selectValue = -smallChange;
            else if (pos > length - scrollBarStyle.ButtonWidth)
                selectValue = smallChange;
            else if (pos < slideStart)
                selectValue = -smallChange;
            else
                selectValue = smallChange;

            if (selectValue == 0) return;
            SetValue((float)Math.Floor(lastMouseSelectValue) + selectValue);

            if (BarValueChangedEvent != null)
                BarValueChangedEvent(this, BarValue);
        }

        private void KnScrollBar_MouseLeave(object sender, EventArgs e)
        {
            if (!(isMouseInSlide || isMouseInLeftButton || isMouseInRightButton))
                return;
            isMouseInSlide = isMouseInLeftButton = isMouseInRightButton = false;
            this.RefreshScrollBar();
        }

        #endregion
    }
}
