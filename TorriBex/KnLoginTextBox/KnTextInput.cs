/*
 * A TextBox subclass that shows a hint inside itself using a transparent, disabled child Label,
 * and draws its own FixedSingle border. The label is hidden while the box has focus or holds text,
 * and shown again on leaving it empty. Its size follows the control in OnSizeChanged. After the
 * base painting of two window messages, WndProc draws the border on the whole-window DC. The
 * border uses HotColor when hot tracking is on and the box is focused or the mouse has moved over
 * it. Mouse movement sets the hover flag, and MouseLeave clears it and repaints.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace TorriBex.KnLoginTextBox
{
    /// <summary>
    /// 文本框
    /// </summary>
    public class KnTextInput : TextBox
    {
        /// <summary>
        /// 水印标签
        /// </summary>
        private readonly Label lblwaterText = new Label();
        /// <summary>
        /// 水印文字
        /// </summary>
        public string WaterText
        { 
            get
            {
                return lblwaterText.Text;
            }
            set
            {
                // Setting the hint text does not change whether the label is visible; Text,
                // OnEnter and OnLeave decide that.
                lblwaterText.Text = value;
            }
        }
        /// <summary>
        /// 鼠标经过时边框是否变化
        /// </summary>
        private bool _HotTrack = true;
        /// <summary>
        /// 获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效
        /// </summary>
        [Category("行为"), Description("获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效"), DefaultValue(true)]
        public bool HotTrack
        {
            set
            {
                _HotTrack = value;
                // Invalidate queues a repaint, so WndProc redraws the border with the new setting.
                Invalidate();
            }
            get
            {
                return _HotTrack;
            }
        }
        /// <summary>
        /// 边框颜色
        /// </summary>
        private Color _BorderColor = Color.FromArgb(167, 166, 170);
        /// <summary>
        /// 获得或设置控件的边框颜色
        /// </summary>
        [Category("外观"), Description("获得或设置控件的边框颜色"), DefaultValue(typeof(Color), "#A7A6AA")]
        public Color BorderColor
        {
            set
            {
                _BorderColor = value;
                Invalidate();
            }
            get
            {
                return _BorderColor;
            }
        }
        /// <summary>
        /// 鼠标经过的颜色
        /// </summary>
        private Color _HotColor = Color.FromArgb(51, 94, 168);
        /// <summary>
        /// 获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效
        /// </summary>
        [Category("外观"), Description("获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效"), DefaultValue(typeof(Color), "#335EA8")]
        public Color HotColor
        {
            set
            {
                _HotColor = value;
                Invalidate();
            }
            get
            {
                return _HotColor;
            }
        }
        /// <summary>
        /// GetWindowDC gives a DC for the whole window, not only the client area, so the border can
        /// be drawn over the outer edge; the DC must be released with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        /// <summary>
        /// Set on every mouse move and cleared only in OnMouseLeave; it is read only when choosing
        /// the border colour.
        /// </summary>
        private bool _IsMouseOver = false;

        private IContainer components = null;

        /// <summary> 构造函数，初始化组件。</summary>
        public KnTextInput()
        {
            InitializeComponent();

            lblwaterText.BorderStyle = BorderStyle.None;
            // A disabled label draws its text greyed, so the hint looks different from typed text.
            lblwaterText.Enabled = false;
            lblwaterText.BackColor = Color.Transparent;
            lblwaterText.AutoSize = false;
            
            // This is a fixed offset inside the client area; the label's width and height are set
            // in OnSizeChanged.
            lblwaterText.Top = 3;
            lblwaterText.Left = 2;
            this.Controls.Add(lblwaterText);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Non-empty text always hides the hint. Empty text shows it only when the box is
                // not focused, so the hint never covers the caret while typing.
                if (value != string.Empty)
                    lblwaterText.Visible = false;
                else
                    if (!Focused)
                        lblwaterText.Visible = true;
                base.Text = value;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            
            // With vertical scroll bars, 20 pixels stay free so the label does not cover the bar;
            // otherwise 5. For example, Width 200 gives 180 or 195.
            if (Multiline && (ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both))
                lblwaterText.Width = Width - 20;
            else
                lblwaterText.Width = Width - 5;
            lblwaterText.Height = Height - 5;

            base.OnSizeChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            // The hint is hidden on entry whatever the text is.
            lblwaterText.Visible = false;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // The hint comes back on leave only when nothing was typed.
            if (Text == string.Empty)
                lblwaterText.Visible = true;
            base.OnLeave(e);
        }

        /// <summary> 鼠标进入控件范围</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // No repaint here; the hot colour appears on the next paint of the control.
            _IsMouseOver = true;
            base.OnMouseMove(e);
        }

        /// <summary> 鼠标离开控件范围</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            // The flag is cleared and a repaint is queued only when hot tracking is on and the
            // flag was set, which avoids repeated repaints.
            if (_HotTrack)
            {
                if (_IsMouseOver)
                {
                    _IsMouseOver = false;
                    Invalidate();
                }
            }
            base.OnMouseLeave(e);
        }

        /// <summary> 重写控制句柄接收和响应消息方法</summary>
        /// <param name="m">参数</param>
        protected override void WndProc(ref Message m)
        {
            // The base handling runs first, so the custom border is painted over the standard
            // drawing.
            base.WndProc(ref m);
            //重绘边框       
            if (m.Msg == 0xF || m.Msg == 0x133)
            {
                IntPtr dc = GetWindowDC(m.HWnd);
                // If no DC is returned, the message ends without a border being drawn.
                if (dc.ToInt32() == 0)
                {
                    return;
                }

                //通过这种方式最简单的方式绘制边线（线条会消失掉一个像素），而且是按照边框类型绘制
                if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    Pen p = new Pen(_BorderColor, 2);
                    // With HotTrack off, the pen keeps _BorderColor even while focused or hovered.
                    if (_HotTrack)
                    {
                        if (Focused)
                        {
                            p.Color = _HotColor;
                        }
                        else
                        {
                            if (_IsMouseOver)
                            {
                                p.Color = _HotColor;
                            }
                            else
                            {
                                p.Color = _BorderColor;
                            }
                        }
                    }
                    Graphics g = Graphics.FromHdc(dc);
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // The rectangle from (0,0) to (Width-1, Height-1) in window coordinates covers
                    // the control's outer edge.
                    g.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                    g.Dispose();
                    p.Dispose();
                }

                // The result is zeroed for both messages, whatever the border style.
                m.Result = IntPtr.Zero;

                ReleaseDC(m.HWnd, dc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
