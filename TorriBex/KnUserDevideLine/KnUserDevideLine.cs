/*
 * A divider made of one line, or two adjacent lines in different colors, drawn horizontally or
 * vertically. SetBoundsCore fixes the thickness across the line at 2 pixels. The Paint and
 * SizeChanged handlers attached in Load both go through InvokeDrawControl. It skips drawing before
 * the window handle exists and marshals calls from other threads. DrawControl paints the lines
 * off-screen from the current style and copies the result onto the given Graphics.
 */
using DorriVik;
using DorriVik.BravaTor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorriBex.KnUserDevideLine
{
    /// <summary>
    /// 分隔线，用于美化界面
    /// 此控件不含标题以及边框
    /// </summary>
    public partial class KnUserDevideLine : UserControl
    {
        #region Style Property

        [Category("外观"), Description("获得或设置分隔线的方向")]
        public bool IsHorizon
        {
            get { return isHorizon; }
            // Changing direction does not resize by itself; the thickness rule in SetBoundsCore
            // applies from the next bounds change.
            set { isHorizon = value; }
        }
        bool isHorizon = true;//为true时分割线方向为水平方向

        [Category("外观"), Description("获得或设置分隔线是否使用双线")]
        public bool IsDoubleLine { get { return style.IsDoubleLine; } set { style.IsDoubleLine = value; } }

        /// <summary>
        /// 控件样式
        /// </summary>
        KnUserDevideLineStyle style = new KnUserDevideLineStyle();
        #endregion

        #region KnUserDevideLine

        public KnUserDevideLine()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Region

        /// <summary>
        /// 为控件指定一个样式，使其具有不同的外观
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnUserDevideLineStyle style)
        {
            this.style = style;
            this.BackColor = style.ControlBackColor;

            // A visible control is redrawn at once; a hidden one gets the new look on its next
            // Paint.
            if (!this.Visible) return;
            InvokeDrawControl(this.CreateGraphics());
        }

        protected override void SetBoundsCore(int x, int y, int width, int height,
        BoundsSpecified specified)
        {
            // Horizontal lines keep the requested width and get height 2, vertical ones keep the
            // height and get width 2; e.g. 149x10 becomes 149x2.
            if (isHorizon)
            {
                base.SetBoundsCore(x, y, width, 2, specified);

            }
            else
            { base.SetBoundsCore(x, y, 2, height, specified); }
        }

        private void KnUserDevideLine_Load(object sender, EventArgs e)
        {
            this.Paint += new PaintEventHandler(KnUserDevideLine_Paint);
            this.SizeChanged += new EventHandler(KnUserDevideLine_SizeChanged);

        }

        private void KnUserDevideLine_SizeChanged(object sender, System.EventArgs e)
        {
            // A resize redraws directly so the line stretches without waiting for a Paint message.
            using (Graphics g = this.CreateGraphics()) InvokeDrawControl(g);
        }

        private void KnUserDevideLine_Paint(object sender, PaintEventArgs e)
        {
            InvokeDrawControl(e.Graphics);
        }
        private void InvokeDrawControl(Graphics g)
        {
            if (!this.IsHandleCreated) return;

            if (this.InvokeRequired)
            {
                // Invoke runs DrawControl synchronously on the control's thread, passing the same
                // Graphics object.
                this.Invoke(new Action(() => DrawControl(g)));
            }
            else
            {
                DrawControl(g);
            }
        }

        /// <summary>
        /// 原画绘制
        /// </summary>
        /// <param name="g"></param>
        private void DrawControl(Graphics g)
        {
            if (this.Width <= 0 || this.Height <= 0)
            {
                return;
            }

            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            // Clearing to the style's ControlBackColor fills the pixels the lines leave bare, e.g.
            // the second row or column when IsDoubleLine is off.
            graphics.Clear(style.ControlBackColor);
            if (isHorizon)
            {
                graphics.DrawLine(new Pen(style.LineColorOne), 0, 0, Width, 0);
                if (style.IsDoubleLine)
                {
                    // The second line sits in row 1, directly under the first, so together they
                    // fill the 2-pixel height.
                    graphics.DrawLine(new Pen(style.LineColorTwo), 0, 1, Width, 1);
                }
            }
            else
            {
                graphics.DrawLine(new Pen(style.LineColorOne), 0, 0, 0, Height);
                if (style.IsDoubleLine)
                {
                    graphics.DrawLine(new Pen(style.LineColorTwo), 1, 0, 1, Height);
                }
            }
            g.DrawImage(bitmap, 0, 0);
            graphics.Dispose();
            bitmap.Dispose();
        }
        #endregion

    }
}
