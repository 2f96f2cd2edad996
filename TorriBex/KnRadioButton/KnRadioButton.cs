/*
 * A radio button control that draws its own circle, check dot, label and optional dotted focus
 * rectangle. Each pass is drawn into a bitmap and then copied to the target Graphics, on the UI
 * thread. When a button becomes checked, SetParentControls unchecks every other KnRadioButton in
 * the same Panel or GroupBox, which makes them act as one group. The control height is always
 * forced to the style's ControlHeight. The background follows the parent's BackColor on load, on
 * paint and when the parent changes. Clicking an unchecked button raises CheckedChanged; clicking
 * an already checked one raises OnMouseClickEvent instead.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnRadioButton
{
    /// <summary>
    /// 无边框的radioButton，原控件设计复杂，无法控制radioButton和文字框分离
    /// </summary>
    public partial class KnRadioButton : UserControl
    {
        /// <summary>
        /// 选中状态改变委托
        /// </summary>
        /// <param name="sender">控件名</param>
        /// <param name="e">鼠标事件参数</param>
        public delegate void CheckedStatusChanged(object sender, MouseEventArgs e);

        /// <summary>
        /// 鼠标点击委托
        /// </summary>
        /// <param name="sender">控件名</param>
        /// <param name="e">鼠标事件参数</param>
        public delegate void MouseClickEvent(object sender, MouseEventArgs e);

        /// <summary>
        /// Raised only when a mouse click turns an unchecked button on; setting Checked from code
        /// does not raise it.
        /// </summary>
        public event CheckedStatusChanged CheckedChanged;
        /// <summary>
        /// Raised only when the user clicks a button that is already checked.
        /// </summary>
        public event MouseClickEvent OnMouseClickEvent;

        /// <summary>
        /// 单选框无参构造参数
        /// </summary>
        public KnRadioButton()
        {
            InitializeComponent();
        }
        //目前KnRadioButtonStyle中不包含按下背景色
        private KnRadioButtonStyle style = new KnRadioButtonStyle();
        /// <summary>
        /// Every new button starts checked. Several buttons added to one container all show as
        /// checked until one of them is checked by code or by a click.
        /// </summary>
        private bool isChecked = true;
        private string buttonName = string.Empty;
        private String buttonText = "Radio";
        private bool isFocus = false;
        private bool isMouseIn = false;

        /// <summary>
        /// 代码级设置新驾驭风格单选按钮
        /// </summary>
        /// <param name="style">按钮风格</param>
        public void SetRadioButtonStyle(KnRadioButtonStyle style)
        {
            this.style = style;
            // Whenever there is a parent, the load, paint and parent-changed handlers overwrite
            // this with the parent's color. The style's background therefore only lasts while the
            // button has no parent.
            BackColor = style.ButtonBackColor;
            // A hidden button skips the repaint; the new style is used the next time it is
            // painted.
            if(!this.Visible) return;
            Invalidate();
        }

        /// <summary>
        /// 代码级前景色设置
        /// </summary>
        /// <param name="foreColor">文字前景色</param>
        public void SetForeColor(Color foreColor)
        {
            // Only the style's text color changes; base.ForeColor keeps its old value, unlike the
            // ForeColor setter.
            style.TextForeColor = foreColor;
            Invalidate();
        }

        /// <summary>
        /// 设置激活状态
        /// </summary>
        /// <param name="isFocus">是否激活</param>
        public void SetFocus(bool isFocus)
        {
            // Passing false hides the dotted focus rectangle but does not move keyboard focus
            // away.
            if(isFocus) Focus();
            this.isFocus = isFocus;
            DrawOnControlGraphics();
        }

        /// <summary>
        /// 检查单选框是否处于选中状态
        /// </summary>
        /// <returns>是否处于选中状态</returns>
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // The button redraws at once. When set to true, it then unchecks its siblings.
                // Each sibling's setter runs with false, so its own SetParentControls returns at
                // once and the unchecking does not cascade.
                isChecked = value;
                DrawOnControlGraphics();
                SetParentControls();
            }
        }

        /// <summary>
        /// 设置按钮显示文字
        /// </summary>
        public string ButtonText
        {
            get { return buttonText; }
            // Does not redraw. The new text, and the AutoSize width derived from it, appear on the
            // next draw.
            set { buttonText = value; }
        }

        /// <summary>
        /// 获取设置新驾驭单选按钮前景色
        /// </summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                style.TextForeColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 设置是否显示选中焦距框
        /// </summary>
        /// <returns>是否显示</returns>
        public bool IsFocus
        {
            get { return isFocus; }
            // Does not redraw; use SetFocus to show or hide the rectangle immediately.
            set { isFocus = value; }
        }
        #region 方法

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Any requested height is replaced, so the designer's 36 becomes style.ControlHeight.
            // Swapping the style does not resize the control until its bounds are set again.
            base.SetBoundsCore(x, y, width, style.ControlHeight, specified);
        }

        /// <summary>
        /// 单选框加载事件
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_Load(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                BackColor = Parent.BackColor;
                style.ButtonBackColor = Parent.BackColor;
            }
            Paint += KnRadioButton_Paint;
            MouseEnter += KnRadioButton_MouseEnter;
            MouseLeave += KnRadioButton_MouseLeave;
            MouseClick += KnRadioButton_MouseClick;
            MouseMove += KnRadioButton_MouseMove;
            ParentChanged += KnRadioButton_ParentChanged;
        }

        /// <summary>
        /// 鼠标按键响应事件
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_MouseClick(object sender, MouseEventArgs e)
        {
            isFocus = true;
            Focus();
            // A checked radio button cannot be cleared by clicking it. The click only repaints,
            // re-applies the group rule and raises OnMouseClickEvent.
            if (Checked)
            {
                DrawOnControlGraphics();
                SetParentControls();
                if(OnMouseClickEvent != null)
                {
                    OnMouseClickEvent(sender,e);
                }
                return;
            }
            // Checks the button. The setter already redraws and unchecks the siblings before
            // CheckedChanged is raised.
            Checked = !Checked;
            DrawOnControlGraphics();
            SetParentControls();
            if (CheckedChanged == null) return;
            CheckedChanged(sender, e);
        }

        /// <summary>
        /// 鼠标离开响应事件
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_MouseLeave(object sender, EventArgs e)
        {
            // The flag guard skips redundant redraws if Windows sends repeated leave or enter
            // messages.
            if (!isMouseIn) return;
            isMouseIn = false;
            Cursor = Cursors.Default;
            DrawOnControlGraphics();
        }

        /// <summary>
        /// 鼠标进入响应事件
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_MouseEnter(object sender, EventArgs e)
        {
            if (isMouseIn) return;
            isMouseIn = true;
            Cursor = Cursors.Hand;
            DrawOnControlGraphics();
        }

        /// <summary>
        /// 绘制单选框重绘事件
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_Paint(object sender, PaintEventArgs e)
        {
            // Picking up the parent's color on every paint keeps the background matching even if
            // the parent's color changes after load.
            if (Parent != null)
            {
                BackColor = Parent.BackColor;
                style.ButtonBackColor = Parent.BackColor;
            }
            InvokeDrawImage(e.Graphics);
        }

        private void KnRadioButton_MouseMove(object sender, MouseEventArgs e)
        {
        }


        /// <summary>
        /// Draws immediately on a Graphics obtained from CreateGraphics, outside the normal Paint
        /// cycle, so state changes show without waiting for a repaint.
        /// </summary>
        private void DrawOnControlGraphics()
        {
            using (var g = CreateGraphics())
            {
                InvokeDrawImage(g);
            }
        }

        private void InvokeDrawImage(Graphics g)
        {
            // Invoke runs the drawing on the UI thread and blocks the caller until it is done.
            if (this.InvokeRequired)
                this.Invoke(new Action(() => DrawImage(g)));
            else
                DrawImage(g);
        }

        private void DrawImage(Graphics uiGraphics)
        {
            // A Bitmap cannot have zero width or height, so nothing is drawn while the control is
            // collapsed.
            if(this.Width==0|| this.Height==0)
                return;

            var image = new Bitmap(Width, Height);
            var g = Graphics.FromImage(image);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.Clear(style.ButtonBackColor);
            Color backColor;
            SizeF textSize = KnFontHelper.CalculateTextSize(g, ButtonText, style.TextFont);
            if (this.AutoSize)
                Width = style.RadioMargin * 3 + style.RadioRadius * 2 + (int) Math.Ceiling(textSize.Width);
            // Centers the circle vertically: Height 36 and radius 6 give (36 - 12) / 2 = 12.
            int y = (Height - style.RadioRadius*2)/2;
            //绘制背景
            backColor = isMouseIn ? style.RadioSelectBackColor : style.RadioBackColor;
            g.FillEllipse(new SolidBrush(backColor), style.RadioMargin, y, style.RadioRadius*2, style.RadioRadius*2);

            //绘制边框轮廓
            backColor = isMouseIn ? style.RadioMouseForeColor : style.RadioForeColor;
            var pen = new Pen(backColor);
            g.DrawEllipse(pen, style.RadioMargin, y, style.RadioRadius*2, style.RadioRadius*2);
            //是否绘制中间选中图形
            if (Checked)
            {
                backColor = isMouseIn ? style.CheckMouseForeColor : style.CheckForeColor;
                // Centers the dot inside the circle. With margin 5, radius 6 and a dot radius of
                // 3, the dot starts at x 8, is 6 wide, and so has its center at 11 = margin +
                // radius.
                g.FillEllipse(new SolidBrush(backColor), style.RadioMargin + style.RadioRadius - style.RadioCheckedRadius,
                    y + style.RadioRadius - style.RadioCheckedRadius, style.RadioCheckedRadius*2, style.RadioCheckedRadius*2);
            }


            // The text starts one margin after the circle; with the numbers above, x = 10 + 12 =
            // 22. Its vertical position uses style.ControlHeight, which equals Height because
            // SetBoundsCore forces it.
            g.DrawString(ButtonText, style.TextFont, new SolidBrush(style.TextForeColor),
                style.RadioMargin*2 + style.RadioRadius*2, (style.ControlHeight - textSize.Height+2)/2);

            if (style.IsDrawFocus && isFocus)
            {
                pen = new Pen(style.FocusRectangleColor);
                pen.DashStyle = DashStyle.Dot;
                pen.DashPattern = new float[] {2.0f, 2.0f};
                // The rectangle starts half a margin before the text and ends half a margin after
                // it, spanning almost the full height. With margin 5 and radius 6, x = 7.5 + 12 =
                // 19.5.
                g.DrawRectangle(pen, style.RadioMargin * 1.5f + style.RadioRadius * 2
                    , 1, textSize.Width + style.RadioMargin, Height - 2);
            }
            // Unlike DrawOnControlGraphics, this copies onto the Graphics passed in, which during
            // Paint is the one from the PaintEventArgs.
            uiGraphics.DrawImage(image, 0, 0);
            g.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// 作用于同一组件的一组radioButton单选操作
        /// </summary>
        private void SetParentControls()
        {
            // Only a checked button clears the others. The rule works only when the parent is a
            // Panel (including its subclasses) or a GroupBox; buttons placed directly on a Form or
            // another container are not grouped.
            if (!Checked) return;
            if (Parent == null) return;
            if (Parent is Panel)
            {
                var parentTemp = (Panel)Parent;
                foreach (Control control in parentTemp.Controls)
                {
                    if (control == this)
                    {
                        continue;
                    }
                    if (!(control is KnRadioButton))
                    {
                        continue;
                    }
                    var buttonTemp = (KnRadioButton)control;
                    if (!buttonTemp.Checked)
                    {
                        continue;
                    }
                    // Each sibling redraws itself through its own setter as it is unchecked.
                    buttonTemp.Checked = false;
                }
            }

            else if (Parent is GroupBox)
            {
                var parentTemp = (GroupBox)Parent;
                foreach (Control control in parentTemp.Controls)
                {
                    if (control == this)
                    {
                        continue;
                    }
                    if (!(control is KnRadioButton))
                    {
                        continue;
                    }
                    var buttonTemp = (KnRadioButton)control;
                    if (!buttonTemp.Checked)
                    {
                        continue;
                    }
                    buttonTemp.Checked = false;
                }
            }
        }

        /// <summary>
        /// 父类更改时背景框随着更改
        /// </summary>
        /// <param name="sender">事件响应队列</param>
        /// <param name="e">系统级事件参数</param>
        private void KnRadioButton_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Keeps the background matching when the control is moved to a new container.
                BackColor = Parent.BackColor;
                style.ButtonBackColor = Parent.BackColor;
            }
        }
        #endregion
    }
}
