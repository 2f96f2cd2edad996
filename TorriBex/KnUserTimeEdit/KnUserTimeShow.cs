/*
 * A 24 px high display of a DateTime in a read-only TextBox with the same painted up/down strip as
 * KnUserTimeEdit, but with larger triangles and a background that follows the parent's BackColor.
 * SetTimeEditStyle applies colors, layout and drawing at once, and Paint repeats the same layout
 * before drawing on e.Graphics. A press right of the TextBox raises OnMouseClickEvent with the
 * original MouseEventArgs and which half was hit. Every handler is attached in Load, and only when
 * the control already has a parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;
namespace TorriBex.KnUserTimeEdit
{
    public partial class KnUserTimeShow : UserControl
    {
        KnUserTimeEditStyle timeEditStyle = new KnUserTimeEditStyle();
        /// <summary>
        /// Works out to Width − ImageWidth − 1: Width 130 and ImageWidth 16 give a 108-wide TextBox
        /// at x 3 and an edge of 113.
        /// </summary>
        int imageLocationX = 0;

        string stringFormat = "HH:mm:ss";
        public string StringFormat
        {
            get { return stringFormat; }
            set {
                stringFormat = value;
                txtShow.Text = textValue.ToString(this.StringFormat);
            }
        }
        /// <summary>
        /// Taken when the control is built; the TextBox stays empty until Value or StringFormat is
        /// assigned.
        /// </summary>
        DateTime textValue = DateTime.Now;
        public DateTime Value
        {
            get { return textValue; }
            set
            {
             
                textValue = value;
                txtShow.Text = textValue.ToString(this.StringFormat);
            }
        }

        #region 事件
        /// <summary>
        /// 实现鼠标调用TimeBox+-ching事件代理
        /// </summary>
        /// <param name="e"></param>
        /// <param name="isClickUp"></param>
        public delegate void MouseClickEvent(object sender,MouseEventArgs e, bool isClickUp);

        /// <summary>
        /// 鼠标调用TimeBox+-
        /// </summary>
        public event MouseClickEvent OnMouseClickEvent;
        #endregion 事件

        public KnUserTimeShow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 配置界面样式
        /// </summary>
        /// <param name="style"></param>
        public void SetTimeEditStyle(KnUserTimeEditStyle style)
        {
            // Keeps the reference, so the Load and ParentChanged handlers later write the parent's
            // color into this same style object, which other holders of it also see.
            this.timeEditStyle = style;
            this.BackColor = timeEditStyle.PnlBackColor;

            txtShow.BackColor = timeEditStyle.TextBackColor;
            txtShow.ForeColor = timeEditStyle.TextForeColor;
            txtShow.Font = timeEditStyle.TextFont;
            // Centers the TextBox vertically: height 24 and a TextBox height of 18 give y = (24 −
            // 18) / 2 + 1 = 4.
            this.txtShow.Location = new Point(3, (this.Height - txtShow.Height) / 2 + 1);
            txtShow.Width = this.Width - timeEditStyle.ImageWidth - 6;
            imageLocationX = txtShow.Width + txtShow.Location.X + 2;
            DrawImage(this.CreateGraphics());
        }
        /// <summary>
        /// 固定文本框大小
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="specified"></param>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Height is pinned at 24, so the designer's 130×77 becomes 130×24.
            base.SetBoundsCore(x, y, width, 24, specified);
        }

        private void KnUserDateTimeEdit_Load(object sender, EventArgs e)
        {
            // Without a parent at Load the method returns before attaching Paint, SizeChanged,
            // MouseDown and ParentChanged, so the control then neither paints its strip nor raises
            // OnMouseClickEvent.
            if (this.Parent == null)
                return;
            this.BackColor = this.Parent.BackColor;
            // Keeps the style in step with the background, since Paint sets BackColor from
            // PnlBackColor on every paint.
            this.timeEditStyle.PnlBackColor = this.Parent.BackColor;

            this.txtShow.ReadOnly = true;
            this.Paint += new PaintEventHandler(KnUserTimeEdit_Paint);
            this.SizeChanged += new EventHandler(KnUserTimeEdit_SizeChanged);
            this.MouseDown += new MouseEventHandler(KnUserDateTimeEdit_MouseDown);
            this.ParentChanged += new EventHandler(KnUserTimeShow_ParentChanged);
        }


        private void KnUserDateTimeEdit_MouseDown(object sender, MouseEventArgs e)
        {
            // Tested against the TextBox's right edge, not imageLocationX, so with the numbers
            // above presses from x 111 on count, two pixels before the strip's drawn edge.
            if (e.Location.X < txtShow.Location.X + txtShow.Width)
            {
                return;
            }
            if (this.OnMouseClickEvent == null)
                return;
            // isClickUp is true for a press in the upper half, where the up triangle is drawn, as
            // in KnUserTimeEdit.
            this.OnMouseClickEvent(sender,e, e.Location.Y < this.Height / 2);
        }
        /// <summary>
        /// Uses the TextBox's current x, which becomes 3 once SetTimeEditStyle or Paint has run.
        /// </summary>
        private void KnUserTimeEdit_SizeChanged(object sender, EventArgs e)
        {
            txtShow.Width = this.Width - timeEditStyle.ImageWidth - 6;
            imageLocationX = txtShow.Width + txtShow.Location.X + 2;
        }
        /// <summary>
        /// Layout is redone on every paint so a style or size change shows even when SizeChanged
        /// did not run.
        /// </summary>
        private void KnUserTimeEdit_Paint(object sender, PaintEventArgs e)
        {
            this.BackColor = timeEditStyle.PnlBackColor;

            txtShow.BackColor = timeEditStyle.TextBackColor;
            txtShow.ForeColor = timeEditStyle.TextForeColor;
            txtShow.Font = timeEditStyle.TextFont;
            this.txtShow.Location = new Point(3, (this.Height - txtShow.Height) / 2 + 1);
            txtShow.Width = this.Width - timeEditStyle.ImageWidth - 6;
            imageLocationX = txtShow.Width + txtShow.Location.X + 2;
            DrawImage(e.Graphics);
        }
        /// <summary>
        /// Clears with BackColor, which follows the parent, before drawing so the rounded corners,
        /// radius 1.5, blend into the parent.
        /// </summary>
        private void DrawImage(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.Clear(this.BackColor);
            PointF[] borderPoints = KNDrawLibrary.GetRoundedRectangle(
                new RectangleF(0, 0, this.Width - 1, this.Height - 1), 1.5f);
            g.FillPolygon(new SolidBrush(timeEditStyle.TextBackColor), borderPoints);

            RectangleF upDownRectangle = new RectangleF(imageLocationX, 0, timeEditStyle.ImageWidth, this.Height);
            //绘制上下背景图片
            PointF[] upDownBorder = GetPoints("upDownBorder", upDownRectangle, true);
            g.FillPolygon(new SolidBrush(timeEditStyle.ImageBackColor),
                upDownBorder);
            //绘制上下按钮三角形
            g.FillPolygon(new SolidBrush(timeEditStyle.ImageForeColor),
                GetPoints("upDownButton", upDownRectangle, true));
            g.FillPolygon(new SolidBrush(timeEditStyle.ImageForeColor),
                GetPoints("upDownButton", upDownRectangle, false));

            Pen borderPen = new Pen(timeEditStyle.BorderColor);
            //绘制主要轮廓
            g.DrawLines(borderPen, borderPoints);
            //绘制上下按钮的轮廓
            g.DrawLines(borderPen, upDownBorder);
            g.DrawLine(borderPen, imageLocationX, this.Height / 2f, this.Width, this.Height / 2f);

        }
        /// <summary>
        /// 得到绘制焦点框的点集合，适合执行g.FillPolygon;
        /// </summary>
        /// <param name="type"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public PointF[] GetPoints(string type, RectangleF rectangle, bool up)
        {
            if (type == "upDownButton")
            {

                // Triangles are 10 px wide: ImageWidth 16 gives paginButton 3. With height 24, the
                // up triangle spans y 4 to 8 and the down one y 16 to 20.
                float pagin = 4;  //上下按钮在上下背景图片的位置 和上下候背景图片位置有关系
                float width = 10;
                float paginButton = (this.timeEditStyle.ImageWidth - width) / 2;
                // Like KnUserTimeEdit, these points assume rectangle.Y is 0 and rectangle.X equals
                // imageLocationX.
                if (up)
                {
                    return new PointF[]{
                              new PointF( rectangle.X + rectangle.Width/2, pagin),
                              new PointF(rectangle.X+paginButton,rectangle.Height /2-pagin),
                              new PointF(rectangle.X + rectangle.Width-paginButton,rectangle.Height /2-pagin),
                                };
                }
                else
                {
                    return new PointF[]{
                              new PointF(imageLocationX + rectangle.Width/2, rectangle.Height-pagin),
                              new PointF(rectangle.X+paginButton, rectangle.Height/2 + pagin),
                              new PointF(rectangle.X + timeEditStyle.ImageWidth-paginButton, rectangle.Height/2 + pagin)
                                };
                }

            }

            if (type == "upDownBorder")
            {
                // Same seven-point closed outline as KnUserTimeEdit, square on the left with both
                // right corners cut by 2 px.
                int trape = 2;
                return new PointF[]{
                              new PointF(rectangle.X, rectangle.Y),
                              new PointF(rectangle.X,rectangle.Y+ rectangle.Height),
                new PointF(rectangle.X+ rectangle.Width-trape,rectangle.Y+ rectangle.Height),
                              new PointF(rectangle.X+ rectangle.Width,rectangle.Y+rectangle.Height-trape),
                              new PointF(rectangle.X+ rectangle.Width,rectangle.Y+trape),
                              new PointF(rectangle.X+ rectangle.Width-trape,rectangle.Y),
                              new PointF(rectangle.X, rectangle.Y)
                                };
            }
            // Any other type string yields null, which the drawing calls above cannot take.
            return null;
        }

        /// <summary>
        /// Moving the control to another parent recolors it and the shared style object to that
        /// parent's BackColor.
        /// </summary>
        private void KnUserTimeShow_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null)
                return;
            this.BackColor = this.Parent.BackColor;
            timeEditStyle.PnlBackColor = this.Parent.BackColor;
        }    
    }
}
