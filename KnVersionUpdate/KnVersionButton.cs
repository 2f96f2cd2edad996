/*
 * A custom-drawn WinForms button that paints its own outline with cut corners, its fill and
 * centred text, and switches to hover colours while the mouse is over it. All colours and the font
 * come from a KnVersionButtonStyle instance held by reference, so style changes show at the next
 * repaint. Its event handlers are attached only when Load fires. Clicks are forwarded through
 * OnButtonMouseClick. Height is fixed at 25 pixels while AutoHeight is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace KnVersionUpdate
{
    public class KnVersionButton : UserControl
    {
        /// <summary>
        /// Shared with callers by reference: SetButtonStyle stores the caller's instance, and
        /// ParentChanged writes colours into it.
        /// </summary>
        private KnVersionButtonStyle buttonStyle = new KnVersionButtonStyle();
        private string buttonText = "button";
        /// <summary>
        /// Set by the first MouseMove and cleared by MouseLeave, so each hover causes only one
        /// repaint on entry and one on exit.
        /// </summary>
        private bool isMouseIn = false;
        private bool isAutoHeight = true;
        private IContainer components = null;
        public delegate void ButtonMouseClick(object sender, MouseEventArgs e);
        public event ButtonMouseClick OnButtonMouseClick;
        [Category("外观")]
        [Description("获得或设置按钮的显示文本")]
        [DefaultValue("Button")]
        public string ButtonText
        {
            get
            {
                return buttonText;
            }
            set
            {
                buttonText = value;
                Invalidate();
            }
        }
        [DefaultValue(true)]
        [Description("指定控件是否自动调整高度")]
        [Category("外观")]
        public bool AutoHeight
        {
            get
            {
                return isAutoHeight;
            }
            set
            {
                isAutoHeight = value;
                // Reapplies the current bounds so that a change takes effect at once: turning
                // AutoHeight on snaps the height to 25.
                SetBoundsCore(Location.X, Location.Y,Size.Width,Size.Height, BoundsSpecified.All);
            }
        }
        public override Color BackColor
        {
            set
            {
                buttonStyle.ButtonBackColor = value;
                base.BackColor = value;
            }
            get
            {
                // Returns the style's fill colour rather than the base value, which Draw
                // overwrites with the parent's colour on every paint.
                return buttonStyle.ButtonBackColor;
            }
        }
        public override Color ForeColor
        {
            set
            {
                buttonStyle.ButtonForeColor = value;
                base.ForeColor = value;
            }
            get
            {
                return buttonStyle.ButtonForeColor;
            }
        }

        public KnVersionButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 指定控件的样式
        /// </summary>
        public void SetButtonStyle(KnVersionButtonStyle style)
        {
            buttonStyle = style;
            Invalidate();
        }

        public void SetButtonColor(Color backColor)
        {
            buttonStyle.ButtonBackColor = backColor;
        }

        private void KnButton_Load(object sender, EventArgs e)
        {
            // Painting, hover tracking and click forwarding start only once Load has fired.
            Paint += KnButton_Paint;
            MouseMove += KnButton_MouseMove;
            MouseEnter += KnButton_MouseEnter;
            MouseLeave += KnButton_MouseLeave;
            MouseClick += KnButton_MouseClick;
            ParentChanged += KnButton_ParentChanged;
        }

        void KnButton_MouseClick(object sender, MouseEventArgs e)
        {
            // With no subscribers the click is dropped.
            if (OnButtonMouseClick == null) return;
            OnButtonMouseClick(sender, e);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (AutoHeight)
            {
                // Any requested height is replaced by 25, including the 73 set in
                // InitializeComponent, so a new button starts 138 by 25.
                base.SetBoundsCore(x, y, width, 25, specified);
            }
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }

        private void KnButton_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
            // Skips the repaint when the mouse never triggered MouseMove.
            if (!isMouseIn) return;
            isMouseIn = false;
            Invalidate();
        }

        private void KnButton_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void KnButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseIn) return;
            isMouseIn = true;
            Invalidate();
        }
        private void KnButton_Paint(object sender, PaintEventArgs e)
        {
            Draw(e.Graphics);
        }

        private void Draw(Graphics g)
        {
            // Takes the parent's colour as the background so the cut corners blend in. Without a
            // parent, the style's ControlBackColor is used. The base colour is set, so the style's
            // ButtonBackColor stays the button's fill.
            base.BackColor = Parent != null ? Parent.BackColor : buttonStyle.ControlBackColor;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.Clear(base.BackColor);

            // The rectangle is one pixel smaller than the control so the right and bottom border
            // lines fall inside the client area.
            PointF[] pts = GetRoundedRectangle(new Rectangle(0, 0, Width - 1, Height - 1), 1.5f);
            g.FillPolygon(new SolidBrush(isMouseIn ? buttonStyle.ButtonMouseBackColor : buttonStyle.ButtonBackColor), pts);
            g.DrawLines(new Pen(buttonStyle.ButtonBorderColor), pts);

            SizeF textSize = g.MeasureString(buttonText, buttonStyle.ButtonTextFont);
            // Text is centred horizontally; the +4 moves it down 2 pixels. For example, with
            // height 25 and a text height of 17 the top is (25 - 17 + 4) / 2 = 6.
            g.DrawString(buttonText, buttonStyle.ButtonTextFont, new SolidBrush(isMouseIn ? buttonStyle.ButtonMouseForeColor : buttonStyle.ButtonForeColor), (Width - textSize.Width) / 2, (Height - textSize.Height + 4) / 2);

        }

        /// <summary>
        /// 得到圆角矩形
        /// </summary>
        public static PointF[] GetRoundedRectangle(RectangleF rectangle, float round)
        {
            // Builds a closed octagon by cutting each corner diagonally by round. The ninth point
            // repeats the first so DrawLines closes the outline. For (0, 0, 99, 24) with round 1.5
            // the points are (1.5,0), (0,1.5), (0,22.5), (1.5,24), (97.5,24), (99,22.5), (99,1.5),
            // (97.5,0), (1.5,0).
            return new PointF[9] {  new PointF(rectangle.X + round, rectangle.Y), 
                                    new PointF(rectangle.X, rectangle.Y + round),
                                    new PointF(rectangle.X, rectangle.Y + rectangle.Height - round),
                                    new PointF(rectangle.X + round, rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width - round, rectangle.Y + rectangle.Height),
                                    new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height-round),
                                    new PointF(rectangle.X + rectangle.Width, rectangle.Y + round),
                                    new PointF(rectangle.X + rectangle.Width - round, rectangle.Y),
                                    new PointF(rectangle.X + round, rectangle.Y)};
        }

        private void KnButton_ParentChanged(object sender, EventArgs e)
        {
            if (Parent == null) return;
            buttonStyle.ControlBackColor = Parent.BackColor;
            // Because BackColor is overridden, this also writes the parent's colour into the
            // style's ButtonBackColor, so the fill takes that colour too.
            BackColor = Parent.BackColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "KnButton";
            Size = new Size(138, 73);
            Load += KnButton_Load;
            ResumeLayout(false);
        }

    }
}
