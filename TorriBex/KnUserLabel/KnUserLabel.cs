/*
 * A hand-drawn label with an optional filled border, either square or rounded, and text placed at
 * the left or centered. It can also draw an underline, and in link mode the text turns LinkColor
 * while a mouse button is held. The Text, ShowText, DrawUnderLine and DrawBorderColor setters
 * redraw at once through CreateGraphics. The Paint handler goes through InvokeDrawLabel, which
 * skips controls without a handle and marshals across threads. With AutoSize on, SetWidthByText
 * fits the control to the measured text, both when Text is set and when the size changes. The
 * handlers are attached in Load, and the style supplies font, colors and a fallback background.
 */
using DorriVik;
using DorriVik.BravaTor;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorriBex.KnUserLabel
{
    public partial class KnUserLabel : UserControl
    {
        /// <summary>
        /// Label样式
        /// </summary>
        KnUserLabelStyle labelStyle = new KnUserLabelStyle();

        /// <summary>
        /// 鼠标是否按下
        /// </summary>
        bool isMouseDown = false;

        #region Style Property

        [Category("外观"), Description("获得或设置标签的显示文本")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                showText = value;
                // Forwarding to Text runs that setter's resize and redraw; Text in turn writes
                // showText, so either property keeps both fields in step.
                Text = value;
            }
        }
        string showText = "label";

        [Category("外观"), Description("获得或设置标签的显示文本")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                showText = value;
                SetWidthByText();
                // The new text is drawn immediately onto a temporary Graphics instead of waiting
                // for Paint.
                using (Graphics graphics = this.CreateGraphics()) DrawLabel(graphics);
            }
        }

        /// <summary>
        /// The setter only stores the value; alignment changes on the next draw.
        /// </summary>
        public bool TextCenter
        {
            get { return textCenter; }
            set { textCenter = value; }
        }
        bool textCenter = false;

        /// <summary>
        /// 是否显示下划线
        /// </summary>
        public bool DrawUnderLine
        {
            get { return drawUnderLine; }
            set
            {
                drawUnderLine = value;
                using (Graphics graphics = this.CreateGraphics()) DrawLabel(graphics);
            }
        }
        bool drawUnderLine = false;


        [Category("外观"), Description("标签是否显示边框")]
        public bool DrawBorder
        {
            get { return drawBorder; }
            // DrawBorder, like TextCenter, LinkColor, IsLinkLabel, IsRoundRegion and RoundRadius,
            // only stores its value, so the next paint picks it up.
            set { drawBorder = value; }
        }
        bool drawBorder = false;

        public Color DrawBorderColor
        {
            get { return drawBorderColor; }
            set
            {
                drawBorderColor = value;
                // This setter goes through InvokeDrawLabel, so it draws nothing until the handle
                // exists.
                using (Graphics graphics = this.CreateGraphics()) InvokeDrawLabel(graphics);
            }
        }
        Color drawBorderColor = Color.FromArgb(63, 158, 14);

        public override Color ForeColor
        {
            get { return labelStyle.LabelForeColor; }
            set
            {
                // LabelForeColor colors both text and underline whenever link mode is not showing
                // a press.
                labelStyle.LabelForeColor = value;
            }
        }

        public Color LinkColor
        {
            get { return linkColor; }
            set { linkColor = value; }
        }
        Color linkColor = Color.Red;

        public bool IsLinkLabel
        {
            get { return isLinkLabel; }
            set { isLinkLabel = value; }
        }
        bool isLinkLabel = false;

        public bool IsRoundRegion
        {
            get { return isRoundRegion; }
            set { isRoundRegion = value; }
        }
        bool isRoundRegion = false;

        public int RoundRadius
        {
            get { return roundRadius; }
            set { roundRadius = value; }
        }
        int roundRadius = 2;

        #endregion
        #region KnUserLabel

        public KnUserLabel()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Region

        /// <summary>
        /// 为控件指定一个样式，使其具有不同的外观
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnUserLabelStyle style)
        {
            labelStyle = style;
            this.Invalidate();
        }

        private void KnUserLabel_Load(object sender, System.EventArgs e)
        {
            this.Paint += new PaintEventHandler(KnUserLabel_Paint);
            this.MouseDown += new MouseEventHandler(KnUserLabel_MouseDown);
            this.MouseUp += new MouseEventHandler(KnUserLabel_MouseUp);
            this.SizeChanged += new System.EventHandler(KnUserLabel_SizeChanged);
        }

        private void KnUserLabel_SizeChanged(object sender, System.EventArgs e)
        {
            // Setting Width or Height here raises SizeChanged again, but on that second pass the
            // sizes already match, so no further resize happens.
            SetWidthByText();
        }

        private void SetWidthByText()
        {
            if (!AutoSize) return;

            SizeF size;
            // The style's TextFont is measured, the same font DrawLabel uses for the text.
            using (Graphics graphics = this.CreateGraphics()) size = graphics.MeasureString(Text, labelStyle.TextFont);

            // e.g. a measured 41.2 x 12.6 gives Width 42 and Height ceil(12.6) + 3 = 16.
            int width = (int)System.Math.Ceiling(size.Width);
            if (this.Width != width)
            {
                this.Width = width;
            }

            int height = (int)System.Math.Ceiling(size.Height);
            if (this.Height != (height + 3))
            {
                this.Height = height + 3;
            }
        }

        private void KnUserLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // Press and release only matter in link mode, where isMouseDown switches the text and
            // underline to linkColor.
            if (!IsLinkLabel) return;

            isMouseDown = true;

            using (Graphics graphics = this.CreateGraphics()) DrawLabel(graphics);
        }

        private void KnUserLabel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!IsLinkLabel) return;
            
            isMouseDown = false;

            using (Graphics graphics = this.CreateGraphics()) DrawLabel(graphics);
        }

        private void KnUserLabel_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawLabel(e.Graphics);
        }

        private void InvokeDrawLabel(Graphics g)
        {
            // Without a window handle there is nothing to draw on, so painting is skipped.
            if (!this.IsHandleCreated) return;

            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action(() => DrawLabel(g)));
            }
            else
            {
                DrawLabel(g);
            }
        }

        private void DrawLabel(Graphics gs)
        {
            if (this.Width == 0 || this.Height == 0) return;

            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            // The parent's color fills the area outside a rounded border so it blends in;
            // ControlBackColor is used only without a parent.
            Color backColor = this.Parent != null ? this.Parent.BackColor : labelStyle.ControlBackColor;
            g.Clear(backColor);//清空背景色为父控件的背景色颜色

            if (drawBorder)
            {
                if (isRoundRegion)
                {
                    // KNDrawLibrary.GetRoundedRectangle supplies one outline that is both filled
                    // with LabelBackColor and stroked with drawBorderColor.
                    PointF[] borderPoints = KNDrawLibrary.GetRoundedRectangle(new Rectangle(0, 0, Width - 1, Height - 1), (float)roundRadius);
                    using (SolidBrush brush = new SolidBrush(labelStyle.LabelBackColor)) g.FillPolygon(brush, borderPoints);
                    using (Pen pen = new Pen(drawBorderColor)) g.DrawLines(pen, borderPoints);
                }
                else
                {
                    // The rectangle is one pixel smaller than the control so the right and bottom
                    // border strokes fall inside the bitmap.
                    Rectangle borderPoints = new Rectangle(0, 0, Width - 1, Height - 1);
                    using (SolidBrush brush = new SolidBrush(labelStyle.LabelBackColor)) g.FillRectangle(brush, borderPoints);
                    using (Pen pen = new Pen(drawBorderColor)) g.DrawRectangle(pen, borderPoints);
                }
            }

            // With null Text the method returns before DrawImage, so the bitmap, border included,
            // never reaches the screen.
            if (Text == null)
            {
                g.Dispose();
                bitmap.Dispose();
                return;
            }
            
            //文字
            SizeF textSize = KnFontHelper.CalculateTextSize(g, Text, labelStyle.TextFont);
            // Left-aligned text starts at x = 0; centered text takes half the spare space, e.g.
            // Width 113 and a 41-pixel text give x = 36, and both cases center vertically.
            PointF textPoint = TextCenter ? new PointF((Width - textSize.Width) / 2, (Height - textSize.Height) / 2) : new PointF(0, (Height - textSize.Height) / 2);//textpoint为字符串相对画布的位置
            using (SolidBrush textBrush = new SolidBrush(isMouseDown ? linkColor : labelStyle.LabelForeColor)) g.DrawString(Text, labelStyle.TextFont, textBrush, textPoint);

            if (DrawUnderLine)
            {
                // The underline sits 4 pixels above the bottom of the measured text box and stops
                // 2 pixels short of its right end; e.g. a 16-pixel text height puts it at
                // textPoint.Y + 12.
                using (Pen linePen = new Pen(isMouseDown ? linkColor : labelStyle.LabelForeColor)) g.DrawLine(linePen, textPoint.X, textPoint.Y + textSize.Height - 4, textPoint.X + textSize.Width - 2, textPoint.Y + textSize.Height - 4);
            }

            // The finished bitmap is copied in one call onto the Paint Graphics or a temporary one
            // from a setter or mouse handler.
            gs.DrawImage(bitmap, 0, 0);
            g.Dispose();
            bitmap.Dispose();
        }

        #endregion
    }
}
