/*
 * A 24 px high control that shows a DateTime, formatted by StringFormat, in a read-only TextBox
 * and paints an up/down button strip at its right edge. The Value and StringFormat setters both
 * rebuild the text from the stored DateTime. The strip's left edge, imageLocationX, is recomputed
 * on SizeChanged and Paint from the TextBox width and the style's ImageWidth. The MouseDown
 * handler uses that edge to tell a press on the strip and raises OnMouseClickButton with which
 * half was hit; the control never changes Value itself.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;
namespace TorriBex.KnUserTimeEdit
{
    public partial class KnUserTimeEdit : UserControl
    {
        /// <summary>
        /// SetTimeEditStyle only stores this; Paint reapplies its colors, font and widths each
        /// time, so a new style shows at the next paint.
        /// </summary>
        KnUserTimeEditStyle timeEditStyle = new KnUserTimeEditStyle();
        /// <summary>
        /// A standard DateTime format string passed to DateTime.ToString; an invalid one makes
        /// ToString throw FormatException from either setter.
        /// </summary>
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
        /// assigned, because the designer sets no text.
        /// </summary>
        DateTime textValue = DateTime.Now;
        /// <summary>
        /// Stays 0 until the first SizeChanged or Paint, so before that every press on the control
        /// counts as a press on the strip. With Width 193 and ImageWidth 16, Paint gives a TextBox
        /// 174 wide at x 1 and an edge of 177; SizeChanged subtracts 2 instead of 3 and gives 178
        /// until the next paint.
        /// </summary>
        int imageLocationX = 0;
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
        /// <param name="sender"></param>
        /// <param name="isClickUp"></param>
        public delegate void MouseClickButton(object sender, bool isClickUp);

        /// <summary>
        /// 鼠标调用TimeBox+-
        /// </summary>
        public event MouseClickButton OnMouseClickButton;

        #endregion 事件

        /// <summary>
        /// 配置界面样式
        /// </summary>
        /// <param name="style"></param>
        public void SetTimeEditStyle(KnUserTimeEditStyle style)
        {
            this.timeEditStyle = style;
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
            // Every height request becomes 24, whatever the designer or caller asks for.
            base.SetBoundsCore(x, y, width, 24, specified);
        }

        public KnUserTimeEdit()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 设置文本框的只读或者可用
        /// </summary>
        /// <param name="readOnly"></param>
        public void SetReadOnly(bool readOnly)
        {
            // Only the inner TextBox is affected; the designer starts it read-only and out of the
            // tab order.
            this.txtShow.ReadOnly = readOnly;
        }
        private void KnUserTimeEdit_Load(object sender, EventArgs e)
        {
           
            // Handlers are attached only on Load, so size changes and presses before Load are not
            // tracked.
            this.Paint += new PaintEventHandler(KnUserTimeEdit_Paint);
            this.SizeChanged += new EventHandler(KnUserTimeEdit_SizeChanged);
          
            this.txtShow.MouseDown += new MouseEventHandler(txtShow_MouseDown);
            this.MouseDown += new MouseEventHandler(KnUserTimeEdit_MouseDown);
        }

   
        private void KnUserTimeEdit_MouseDown(object sender, MouseEventArgs e)
        {
            // Only presses on the UserControl surface arrive here; with a height of 24, a press at
            // Y below 12 reports the up half.
            if (e.Location.X < imageLocationX)
            {
                return;
            }
            if (this.OnMouseClickButton == null)
                return;
            // isClickUp is true for the upper half here, as in KnUserTimeShow.
            this.OnMouseClickButton(this, (e.Location.Y < this.Height / 2f));
        }
        private void txtShow_MouseDown(object sender, MouseEventArgs e)
        {
        }
        private void KnUserTimeEdit_SizeChanged(object sender, EventArgs e)
        {
            txtShow.Width = this.Width - timeEditStyle.ImageWidth - 2;
            imageLocationX = txtShow.Width + txtShow.Location.X + 2;
        }
        private void KnUserTimeEdit_Paint(object sender, PaintEventArgs e)
        {
            this.BackColor = timeEditStyle.PnlBackColor;

            txtShow.BackColor = timeEditStyle.TextBackColor;
            txtShow.ForeColor = timeEditStyle.TextForeColor;
            txtShow.Font = timeEditStyle.TextFont;
            txtShow.Location = new Point(1, 5);
            // Paint moves the TextBox to (1, 5) and sizes it so the strip fits to its right, then
            // updates the edge that MouseDown uses.
            txtShow.Width = this.Width - timeEditStyle.ImageWidth - 3;
            imageLocationX = txtShow.Width + txtShow.Location.X + 2;
            // Draws on a Graphics from CreateGraphics, disposed by the using block, rather than on
            // e.Graphics.
            using (Graphics g = this.CreateGraphics())
            {
                DrawImage(g);
            }
        }
        /// <summary>
        /// Paints over what is already there without clearing: rounded rectangle in TextBackColor,
        /// strip background, both triangles, then outlines on top and a divider at mid-height
        /// across the strip.
        /// </summary>
        private void DrawImage(Graphics g)
        {
            this.BackColor = timeEditStyle.PnlBackColor;

            txtShow.BackColor = timeEditStyle.TextBackColor;
            txtShow.ForeColor = timeEditStyle.TextForeColor;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            PointF[] borderPoints = KNDrawLibrary.GetRoundedRectangle(new RectangleF(0, 0, this.Width - 1, this.Height - 1), 2F);
            
            g.FillPolygon(new SolidBrush(timeEditStyle.TextBackColor),borderPoints);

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
        public PointF[] GetPoints(string type, RectangleF rectangle,bool up)
        {
            if (type == "upDownButton")
            {

                // Triangles are 8 px wide and centered: ImageWidth 16 gives paginButton 4. With
                // height 24 and X 177, the up triangle has apex (185, 3) and base at y 9 from 181
                // to 189; the down one has apex (185, 21) and base at y 15.
                float pagin = 3 ;  //上下按钮在上下背景图片的位置 和上下候背景图片位置有关系
                float width = 8;
                float paginButton = (this.timeEditStyle.ImageWidth-width) / 2;
                // These points assume rectangle.Y is 0 and rectangle.X equals imageLocationX,
                // which is how DrawImage builds the rectangle.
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
                // Seven points, ending where they start, so DrawLines closes the outline; the left
                // side is square and both right corners are cut by 2 px.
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
            // Callers must pass one of the two type strings above, or they receive null.
            return null;
        }
    }
}
