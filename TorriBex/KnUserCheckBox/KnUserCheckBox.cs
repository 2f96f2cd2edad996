/*
 * A hand-drawn check box with a square tick box on the left and text to its right. The control is
 * painted into an off-screen bitmap and copied to the surface in one call. The Paint handler and
 * the mouse enter and leave handlers all call Draw, which reads isMouseIn, isChecked and the
 * current style object to pick colors. The ShowText and Checked setters invalidate, which leads
 * back to Draw. The handlers are attached in the Load handler, and SetBoundsCore pins the height
 * at 20 pixels.
 */
using DorriVik;
using DorriVik.BravaTor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorriBex.KnUserCheckBox
{
    public partial class KnUserCheckBox : UserControl
    {
        /// <summary>
        /// 复选框样式
        /// </summary>
        KnUserCheckBoxStyle checkBoxStyle = new KnUserCheckBoxStyle();

        /// <summary>
        /// 复选框勾选区域
        /// </summary>
        Rectangle tickBoxRange = new Rectangle(0, 0, 1, 1);

        /// <summary>
        /// 鼠标是否停留在控件上
        /// </summary>
        bool isMouseIn = false;

        #region Attribute Property

        [Category("外观"), Description("获得或设置复选框的显示文本")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                // Invalidate queues a repaint, so the new text appears through the Paint handler
                // rather than at once.
                showText = value;
                this.Invalidate();
            }
        }
        string showText = "CheckBox";

        /// <summary>
        /// 检查复选框是否被勾选
        /// </summary>
        [Category("外观"), Description("获得或设置复选框的勾选状态")]
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                // Setting Checked in code only repaints; CheckedChanged is raised solely from the
                // mouse-down handler.
                isChecked = value;
                this.Invalidate();
            }
        }
        bool isChecked = false;

        /// <summary>
        /// The font lives in the style object, so a style passed to SetCheckBoxStyle also changes
        /// what this returns; base.Font is kept in step as well.
        /// </summary>
        public override Font Font
        {
            get
            {
                return checkBoxStyle.TextFont;
            }
            set
            {
                checkBoxStyle.TextFont = value;
                base.Font = value;
            }
        }

        /// <summary>
        /// Draw uses TextForeColor only while the pointer is outside and the control is enabled;
        /// hover uses TextSelectForeColor and a disabled control always draws gray text.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return checkBoxStyle.TextForeColor;
            }
            set
            {
                checkBoxStyle.TextForeColor = value;
                base.ForeColor = value;
            }
        }
        #endregion
        #region KnUserCheckBox

        public KnUserCheckBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Region

        /// <summary>
        /// 为控件指定一个样式，使其具有不同的外观
        /// </summary>
        /// <param name="style"></param>
        public void SetCheckBoxStyle(KnUserCheckBoxStyle style)
        {
            // BackColor is taken from the style here, but the Paint handler overwrites both with
            // the parent's BackColor whenever a parent exists.
            this.checkBoxStyle = style;
            this.BackColor = checkBoxStyle.ControlBackColor;

            // A hidden control skips the repaint request.
            if (!this.Visible) return;
            this.Invalidate();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height,
        BoundsSpecified specified)
        {
            // Every bounds change, including the Width set by AutoSize in Draw, keeps x, y and
            // width but forces a height of 20; e.g. the designer's 118x50 becomes 118x20.
            base.SetBoundsCore(x, y, width, 20, specified);
        }

        private void KnUserCheckBox_Load(object sender, System.EventArgs e)
        {
            // Because the handlers are attached here and not in the constructor, the control
            // neither draws its own look nor toggles on click before Load has fired.
            this.Paint += new PaintEventHandler(KnUserCheckBox_Paint);
            this.MouseDown += new MouseEventHandler(KnUserCheckBox_MouseDown);
            this.MouseEnter += new EventHandler(KnUserCheckBox_MouseEnter);
            this.MouseLeave += new EventHandler(KnUserCheckBox_MouseLeave);
        }

        private void KnUserCheckBox_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Hand;
            isMouseIn = true;
            // Hover redraws at once onto a temporary Graphics instead of invalidating, so colors
            // switch as soon as the pointer crosses the edge.
            using (Graphics g = this.CreateGraphics()) Draw(g);
        }

        private void KnUserCheckBox_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
            isMouseIn = false;
            using (Graphics g = this.CreateGraphics()) Draw(g);
        }

        private void KnUserCheckBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Every button except the right one toggles the check.
            if (e.Button == MouseButtons.Right) return;

            // Going through the Checked property invalidates before listeners are told.
            Checked = !Checked;

            // With no subscribers the event is null, so raising it is skipped.
            if (CheckedChanged == null) return;

            CheckedChanged(this, new EventArgs());
        }

        public delegate void CheckedStatusChanged(object sender, System.EventArgs e);
        public event CheckedStatusChanged CheckedChanged;

        private void KnUserCheckBox_Paint(object sender, PaintEventArgs e)
        {
            if (this.Parent != null)
            {
                // Copying the parent's color into BackColor and the style on each paint makes the
                // control blend into its container.
                this.BackColor = this.Parent.BackColor;
                checkBoxStyle.ControlBackColor = this.Parent.BackColor;
            }

            Draw(e.Graphics);
        }

        private void Draw(Graphics gs)
        {
            // A bitmap cannot be created with a zero dimension, so drawing stops here.
            if (this.Width == 0 || this.Height == 0) return;

            // All parts are composed off-screen and shown by one DrawImage at the end.
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);

            // The tick box is a TickBoxWidth square at the left edge, centered vertically; e.g.
            // Height 20 and TickBoxWidth 14 give Y = (20 - 14) / 2 = 3, so the box is 0,3,14,14.
            tickBoxRange = new System.Drawing.Rectangle(0, (Height - checkBoxStyle.TickBoxWidth) / 2, checkBoxStyle.TickBoxWidth, checkBoxStyle.TickBoxWidth);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.Clear(BackColor);//清空背景色


            //绘画复选框
            Color color = isMouseIn ? checkBoxStyle.TickSelectBackColor : checkBoxStyle.TickBackColor;
            g.FillRectangle(new SolidBrush(color), tickBoxRange);//填充勾选区域

            color = isMouseIn ? checkBoxStyle.TickBoxSelectBorderColor : checkBoxStyle.TickBoxBorderColor;
            g.DrawRectangle(new Pen(color), tickBoxRange);//勾选区域边框

            if (Checked)
            {
                // The tick is two 2-pixel lines meeting at a shared bottom point; for the box
                // 0,3,14,14 the short stroke runs (1,9) to (5,15) and the long one (12,5) to
                // (5,15).
                color = isMouseIn ? checkBoxStyle.TickSelectForeColor : checkBoxStyle.TickForeColor;

                //绘制勾
                g.DrawLine(new Pen(color, 2),
                    new Point(tickBoxRange.X + 1, tickBoxRange.Y + tickBoxRange.Height / 2 - 1),
                    new Point(tickBoxRange.X + tickBoxRange.Width / 2 - 2, tickBoxRange.Y + tickBoxRange.Height - 2));

                g.DrawLine(new Pen(color, 2),
                    new Point(tickBoxRange.X + tickBoxRange.Width - 2, tickBoxRange.Y + 2),
                    new Point(tickBoxRange.X + tickBoxRange.Width / 2 - 2, tickBoxRange.Y + tickBoxRange.Height - 2));
            }

            //文字
            SizeF showTextSize = KnFontHelper.CalculateTextSize(g, ShowText, checkBoxStyle.TextFont);
            if (AutoSize)
            {
                // The width adds the tick box, TickBoxMargin twice (before and after the text) and
                // the text width rounded up; e.g. 14 + 4 * 2 + ceil(40.3) = 63.
                this.Width = tickBoxRange.Width + checkBoxStyle.TickBoxMargin * 2 + (int)System.Math.Ceiling(showTextSize.Width);
            }

            if (!Enabled)
            {
                color = Color.Gray;
            }
            else
            {
                color = isMouseIn ? checkBoxStyle.TextSelectForeColor : checkBoxStyle.TextForeColor;
            }

            // Text starts one margin right of the tick box and is centered vertically, nudged down
            // 1 pixel; e.g. Height 20 and text height 14 give y = 3 + 1 = 4.
            g.DrawString(ShowText, checkBoxStyle.TextFont, new SolidBrush(color), tickBoxRange.X + tickBoxRange.Width + checkBoxStyle.TickBoxMargin, (Height - showTextSize.Height) / 2 + 1);

            // The bitmap goes to whichever surface was passed, either the Paint event's Graphics
            // or a temporary one from a hover handler.
            gs.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }
        #endregion
    }
}
