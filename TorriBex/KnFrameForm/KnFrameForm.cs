using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DorriVik.BravaTor;

namespace TorriBex.KnFrameForm
{
    /// <summary>
    /// 无边框窗体基类：自绘标题、图标和最小化/最大化/关闭按钮，可拖动、拉边缩放、圆角和投影。
    /// 子窗体把控件放进pnlMain。
    /// </summary>
    public class KnFrameForm : Form
    {
        #region DLL

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int GetClassLong(IntPtr hwnd, int nIndex);

        private const int HTLEFT = 10;
        private const int HTRIGHT = 11;
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        private const int HTBOTTOM = 15;
        private const int HTBOTTOMLEFT = 16;
        private const int HTBOTTOMRIGHT = 17;

        private const int CS_DROPSHADOW = 0x20000;
        private const int GCL_STYLE = (-26);

        #endregion

        public static void SetFormShadow(IntPtr hwnd)
        {
            // This ORs CS_DROPSHADOW into the window class style. The class style is shared by
            // every window of that class, and the bit is never cleared here, so turning
            // IsShowShadow off later does not remove a shadow that was already set.
            SetClassLong(hwnd, GCL_STYLE, GetClassLong(hwnd, GCL_STYLE) | CS_DROPSHADOW);
        }

        /// <summary>
        /// 设置界面样式。
        /// </summary>
        /// <param name="style"></param>
        public void SetFrameStyle(KnFrameStyle style)
        {
            // The style has to be stored before IniOperButton and the draw calls, because all of
            // them read frameStyle.
            frameStyle = style;
            // Requesting Handle here creates the window if it does not exist yet.
            if (style.IsShowShadow)
            {
                SetFormShadow(Handle);
            }
            BackColor = frameStyle.BackColor;
            pnlMain.BackColor = frameStyle.MainBackColor;

            IniOperButton();
            // These repaint right away through CreateGraphics instead of waiting for a paint
            // message, so the new colours show up at once.
            DrawFrame(this.CreateGraphics());
            DrawFunc(pnlFunc.CreateGraphics());
        }

        public void AddControl(Control control,Point location)
        {
            Controls.Add(control);
            control.Location = location;
        }


         #region 属性

        [Category("行为")]
        [Description("窗体是否允许通过双击实现最大化功能。")]
        public bool IsAllowMaximized
        {
            get { return isAllowMaximized; }
            set { isAllowMaximized = value; }
        }

 
        #endregion

        #region 数据成员

        /// <summary>
        /// 操作最小化按钮。
        /// </summary>
        KnFuncButton MinButton = new KnFuncButton();
        /// <summary>
        /// 操作最大化按钮。
        /// </summary>
        KnFuncButton MaxButton = new KnFuncButton();
        /// <summary>
        /// 操作关闭按钮。
        /// </summary>
        KnFuncButton CloseButton = new KnFuncButton();

        bool isAllowMaximized = true;

        /// <summary>
        /// 记录配色样式。
        /// </summary>
        KnFrameStyle frameStyle = new KnFrameStyle();

        bool isSetMaxSize=false;

        /// <summary>
        /// 记录新生成时的屏幕。
        /// </summary>
        Screen nowScreen;

        #endregion

        #region 绘制按钮

        /// <summary>
        /// The panel holds one button slot for Close plus one each for Max and Min when enabled.
        /// With the 38x25 default and both enabled, the panel is 114x25 and is right-aligned, inset
        /// by OperRightGap.
        /// </summary>
        private void IniOperButton()
        {
            pnlFunc.Size = new Size(frameStyle.OperSize.Width * (1 + (MaximizeBox ? 1 : 0) + (MinimizeBox ? 1 : 0)), frameStyle.OperSize.Height);
            pnlFunc.Location = new Point(Width - pnlFunc.Width - frameStyle.OperRightGap, frameStyle.OperTopGap);
            

            CloseButton.ButtonName = "Close";
            // Button rectangles are in pnlFunc coordinates, since they are hit-tested against
            // pnlFunc mouse positions. Close always takes the rightmost slot.
            CloseButton.ButtonRange = new Rectangle(pnlFunc.Width - frameStyle.OperSize.Width, frameStyle.OperTopGap, frameStyle.OperSize.Width, frameStyle.OperSize.Height);

            MaxButton.ButtonName = "Max";
            // When a box is disabled its X offset is 0, so it shares the slot to its right. Clicks
            // and hover then fall through to the later checks and drawing returns early, so the
            // slot overlap does no harm.
            MaxButton.ButtonRange = new Rectangle(CloseButton.ButtonRange.X - (MaximizeBox ? frameStyle.OperSize.Width : 0), frameStyle.OperTopGap, frameStyle.OperSize.Width, frameStyle.OperSize.Height);
           

            MinButton.ButtonName = "Min";
            MinButton.ButtonRange = new Rectangle(MaxButton.ButtonRange.X - (MinimizeBox ? frameStyle.OperSize.Width : 0), frameStyle.OperTopGap, frameStyle.OperSize.Width, frameStyle.OperSize.Height);
            
        }
       
        #endregion


        #region 事件

        /// <summary>
        /// 点击标题栏功能按钮时弹出。
        /// </summary>
        public event ClickFuncButton OnClickFuncButton;

        /// <summary>
        /// 屏幕分辨率改变时弹出。
        /// </summary>
        public event DisplayChanged OnDisplayChanged;

        /// <summary>
        /// 任一窗体移到另一个屏幕时弹出，sender为该窗体。
        /// </summary>
        public static event EventHandler OnScreenChanged;

        #endregion

        #region 委托

        public delegate void ClickFuncButton(object sender,string flag);

        public delegate void DisplayChanged();

        #endregion

        #region 窗体对象

        public System.Windows.Forms.Panel pnlMain;
        public System.Windows.Forms.Panel pnlFunc;

        #endregion

        #region 窗体方法

        private System.ComponentModel.IContainer components = null;

        public KnFrameForm()
        {
            InitializeComponent();

            ///  BackGround image Effect
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        }


        private void KnMdiForm_Load(object sender, EventArgs e)
        {
          
            // The monitor the form first shows on is recorded so that LocationChanged can tell
            // when the form crosses to another screen.
            nowScreen = Screen.FromControl(this);

            // A MaximumSize that is not zero at load time is treated as set by the caller, and
            // from then on it is only clamped to the screen, never widened.
            isSetMaxSize = this.MaximumSize != new Size(0, 0);

            SetMaxSize();

            // This placement is overwritten by IniOperButton just below, which applies
            // OperRightGap and OperTopGap.
            pnlFunc.Location = new Point(Width-pnlFunc.Width, 0);
           

            IniOperButton();
            BackColor = frameStyle.BackColor;
            pnlMain.BackColor = frameStyle.MainBackColor;


            //改变屏幕时修改最大化区域。
            LocationChanged += new EventHandler(KnFrameForm_LocationChanged);
        }
       

        private void pnlFunc_Paint(object sender, PaintEventArgs e)
        {
            DrawFunc(e.Graphics);
        }

        private void pnlFunc_MouseClick(object sender, MouseEventArgs e)
        {
            // The box flags are checked as well, because a disabled button's rectangle overlaps
            // the slot to its right.
            if (MinButton.ButtonRange.Contains(e.Location) && MinimizeBox)
            {
                SendClickButtonEvent("Min");
                WindowState = FormWindowState.Minimized;
            }
            else if (MaxButton.ButtonRange.Contains(e.Location) && MaximizeBox)
            {
                SendClickButtonEvent("Max");
                SetMaximized();  
                // The Max glyph depends on WindowState, so it is redrawn after the toggle.
                InvokeDrawFuncButton(pnlFunc.CreateGraphics(), MaxButton);
            }
            else if (CloseButton.ButtonRange.Contains(e.Location))
            {
                SendClickButtonEvent("Close");
                Close();
            }

        }

        private void pnlFunc_MouseMove(object sender, MouseEventArgs e)
        {
            bool b = false;

            //最小化
            b = MinButton.ButtonRange.Contains(e.Location) && MinimizeBox;
            if (MinButton.IsMouseIn != b)
            {
                MinButton.IsMouseIn = b;
                InvokeDrawFuncButton(pnlFunc.CreateGraphics(), MinButton);
            }

            //最大化
            b = MaxButton.ButtonRange.Contains(e.Location) && MaximizeBox;
            if (MaxButton.IsMouseIn != b)
            {
                MaxButton.IsMouseIn = b;
                InvokeDrawFuncButton(pnlFunc.CreateGraphics(), MaxButton);
            }

            //关闭
            b = CloseButton.ButtonRange.Contains(e.Location);
            if (CloseButton.IsMouseIn != b)
            {
                CloseButton.IsMouseIn = b;
                InvokeDrawFuncButton(pnlFunc.CreateGraphics(), CloseButton);
            }
        }

        private void pnlFunc_MouseLeave(object sender, EventArgs e)
        {
            MinButton.IsMouseIn = false;
            MaxButton.IsMouseIn = false;
            CloseButton.IsMouseIn = false;

            // Every button goes back to its normal colours when the pointer leaves the panel,
            // because MouseMove stops firing outside it.
            DrawFunc(pnlFunc.CreateGraphics());
        }

        private void KnFrameForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void KnFrameForm_Paint(object sender, PaintEventArgs e)
        {
            DrawFrame(e.Graphics);
        }

        
        #endregion


        #region 绘制

        private void DrawFrame(Graphics g)
        {
            // A Bitmap cannot have a zero width or height, so drawing is skipped until the form
            // and panel have a size.
            if (this.Width == 0 || pnlFunc.Height==0)
            { }
            else
            {
                // The title strip is drawn off-screen first and then copied in one step. Its
                // height follows pnlFunc, not TitleHeight.
                Bitmap oldImg = new Bitmap(this.Width, pnlFunc.Height);
                Graphics g1 = Graphics.FromImage(oldImg);

                g1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                //图标
                if (ShowIcon)
                {
                    g1.DrawIcon(this.Icon, new Rectangle(frameStyle.IconLocation, frameStyle.IconSize));
                }

                //标题
                g1.DrawString(Text, frameStyle.TextFont, new SolidBrush(frameStyle.TextColor), frameStyle.TextLocation);

                

                g.DrawImage(oldImg, 0, 0);

                oldImg.Dispose();
            }
        }

        /// <summary>
        /// 绘制控件所有的按钮状态。
        /// </summary>
        private void DrawFunc(Graphics g)
        {
            if (pnlFunc.Width == 0 || pnlFunc.Height == 0)
            {
            }
            else
            {
                Bitmap oldImg = new Bitmap(pnlFunc.Width, pnlFunc.Height);
                Graphics g1 = Graphics.FromImage(oldImg);

                g1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                //绘制最小化按钮。
                InvokeDrawFuncButton(g1, MinButton);

                //绘制最大化按钮。
                InvokeDrawFuncButton(g1, MaxButton);

                //绘制关闭按钮。
                InvokeDrawFuncButton(g1, CloseButton);

                g.DrawImage(oldImg, 0, 0);

                oldImg.Dispose();
            }
        }

        //委托绘制按钮
        private void InvokeDrawFuncButton(Graphics g, KnFuncButton button)
        {
            // Drawing is marshalled to the UI thread when this is called from another thread. The
            // Graphics passed in must stay valid until Invoke returns.
            if (this.InvokeRequired)
            {
                this.Invoke((Action)(() => DrawFuncButton(g, button)));
            }
            else
            {
                DrawFuncButton(g, button);
            }
        }


        /// <summary>
        /// This is the side length in pixels of the square the button glyphs are drawn in, and it
        /// is centred in each button. With a 38x25 button the glyph starts 14 pixels from the left
        /// and 8 from the top.
        /// </summary>
        private int radius=9;

        private void DrawFuncButton(Graphics g, KnFuncButton button)
        {
            switch (button.ButtonName)
            {
                case "Close":
                    {
                        //绘制该按钮背景。
                        g.FillRectangle(new SolidBrush(button.IsMouseIn ? frameStyle.OperSelectColor : frameStyle.BackColor), button.ButtonRange);

                        //画符号
                        g.DrawLine(new Pen(button.IsMouseIn ? frameStyle.OperSelectMapColor : frameStyle.OperMapColor, 1.7F), button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y + (button.ButtonRange.Height - radius) / 2, button.ButtonRange.X + button.ButtonRange.Width - (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y + button.ButtonRange.Height - (button.ButtonRange.Height - radius) / 2);

                        g.DrawLine(new Pen(button.IsMouseIn ? frameStyle.OperSelectMapColor : frameStyle.OperMapColor, 1.7F), button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y + button.ButtonRange.Height - (button.ButtonRange.Height - radius) / 2, button.ButtonRange.X + button.ButtonRange.Width - (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y + (button.ButtonRange.Height - radius) / 2);

                        if (frameStyle.IsDrawButtonBorder)
                        {
                            // 绘制左侧和下部分隔线
                            g.DrawLine(new Pen(frameStyle.OperBorderColor), button.ButtonRange.Location, new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height));
                            g.DrawLine(new Pen(frameStyle.OperBorderColor), new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height), new Point(button.ButtonRange.X + button.ButtonRange.Width, button.ButtonRange.Y + button.ButtonRange.Height));
                        }
                    }
                    break;

                case "Max":
                    {
                        // Returning when the box is disabled stops the button's rectangle, which
                        // overlaps the Close slot, from painting over Close.
                        if (!MaximizeBox)
                            return;

                        //绘制该按钮背景。
                        g.FillRectangle(new SolidBrush(button.IsMouseIn ? frameStyle.OperSelectColorNormal : frameStyle.BackColor), button.ButtonRange);

                            //绘制符号。
                            if (WindowState != FormWindowState.Maximized)
                            {
                                g.DrawRectangle(new Pen(button.IsMouseIn ?frameStyle.OperSelectMapColorNormal : frameStyle.OperMapColor),
                                    button.ButtonRange.X+ (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y +(button.ButtonRange.Height - radius) / 2,
                                    radius,radius);
                            }
                            else
                            {
                                
                                // The maximized state draws two offset squares, each one pixel
                                // smaller. The fill in between hides the part of the back square
                                // that lies under the front one.
                                g.DrawRectangle(new Pen(button.IsMouseIn ? frameStyle.OperSelectMapColorNormal : frameStyle.OperMapColor),
                                        button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2+1,
                                        button.ButtonRange.Y + (button.ButtonRange.Height - radius) / 2-1,
                                        radius-1 , radius-1 );

                                g.FillRectangle(new SolidBrush(button.IsMouseIn ? frameStyle.OperSelectColorNormal : frameStyle.BackColor),
                                         button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2 - 1,
                                        button.ButtonRange.Y + (button.ButtonRange.Height - radius) / 2 + 1,
                                        radius - 1, radius - 1 );

                                g.DrawRectangle(new Pen(button.IsMouseIn ? frameStyle.OperSelectMapColorNormal : frameStyle.OperMapColor),
                                         button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2 - 1,
                                        button.ButtonRange.Y + (button.ButtonRange.Height - radius) / 2 + 1,
                                        radius - 1, radius - 1);
                            }

                            //绘制分隔线
                            if (frameStyle.IsDrawButtonBorder)
                            {
                                // 绘制左侧和下部分隔线
                                g.DrawLine(new Pen(frameStyle.OperBorderColor), button.ButtonRange.Location, new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height));
                                g.DrawLine(new Pen(frameStyle.OperBorderColor), new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height), new Point(button.ButtonRange.X + button.ButtonRange.Width, button.ButtonRange.Y + button.ButtonRange.Height));
                            }
                        }

                        break;
                case "Min":

                        if (!MinimizeBox)
                            return;

                            //绘制该按钮背景。
                            g.FillRectangle(new SolidBrush(button.IsMouseIn ? frameStyle.OperSelectColorNormal : frameStyle.BackColor), button.ButtonRange);

                            //绘制符号。
                            g.FillRectangle(new SolidBrush(button.IsMouseIn ? frameStyle.OperSelectMapColorNormal : frameStyle.OperMapColor), button.ButtonRange.X + (button.ButtonRange.Width - radius) / 2, button.ButtonRange.Y + (button.ButtonRange.Height) / 2, radius, 1.5F);

                            //绘制分隔线
                            if (frameStyle.IsDrawButtonBorder )
                            {
                                // 绘制左侧和下部分隔线
                                g.DrawLine(new Pen(frameStyle.OperBorderColor), button.ButtonRange.Location, new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height));
                                g.DrawLine(new Pen(frameStyle.OperBorderColor), new Point(button.ButtonRange.X, button.ButtonRange.Y + button.ButtonRange.Height), new Point(button.ButtonRange.X + button.ButtonRange.Width, button.ButtonRange.Y + button.ButtonRange.Height));
                            }
                        break;
            }
        }


        private void KnFrameForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only double-clicks on the form's own client area get here. The panels handle their
            // own mouse events, and a single press is turned into a caption drag in WndProc.
            if (IsAllowMaximized)
            {
                SetMaximized();
                InvokeDrawFuncButton(pnlFunc.CreateGraphics(), MaxButton);
            }
        }

        private void SetMaximized()
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
            }
            else
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        #endregion


        #region 窗体形状

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!frameStyle.IsRounderRegion)
                return;

            // The old region is cleared before the rounded one is rebuilt for the new size, so the
            // corners follow the current Width and Height.
            Region = null;
            SetWindowRegion();
          
        }

        

        /// <summary>
        /// 设置窗体圆角。
        /// </summary>
        public void SetWindowRegion()
        {
            GraphicsPath FormPath = new GraphicsPath();
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            FormPath = GetRoundedRectPath(rect, frameStyle.RounderRegionRadius);
            this.Region = new Region(FormPath);
        }

        private GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            // The radius is used as the arc's bounding size, so the visible corner radius is half
            // of RounderRegionRadius. The default of 10 gives 5-pixel corners.
            int diameter = radius;
            Rectangle arcRect = new Rectangle(rect.Location, new Size(diameter, diameter));
            GraphicsPath path = new GraphicsPath();

            // 左上角
            path.AddArc(arcRect, 180, 90);

            // 右上角
            arcRect.X = rect.Right - diameter;
            path.AddArc(arcRect, 270, 90);

            // 右下角
            arcRect.Y = rect.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // 左下角
            arcRect.X = rect.Left;
            path.AddArc(arcRect, 90, 90);

            path.CloseFigure();

            return path;
        }

        #endregion

        #region 边界移动大小

        private void KnFrameForm_LocationChanged(object sender, EventArgs e)
        {
            // MaximumSize is recalculated only when the form's screen device changes, not on every
            // move.
            if (nowScreen.DeviceName == Screen.FromControl(this).DeviceName)
            { }
            else
            {
                nowScreen = Screen.FromControl(this);

                SetMaxSize();

                if (OnScreenChanged != null)
                    OnScreenChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Zero means no limit in WinForms. An unset or automatic limit takes the current screen's
        /// working area, which keeps the taskbar visible when maximized. A limit the caller set is
        /// clamped to that area one dimension at a time.
        /// </summary>
        private void SetMaxSize()
        {
            Size size = nowScreen.WorkingArea.Size;

            if (this.MaximumSize == new Size(0,0))
            {
                this.MaximumSize = size;
            }
            else
            {
                // For example, with a caller limit of 1600x900 on a 1366x728 working area, the
                // result is 1366x728. Moving back to a larger screen does not grow it again.
                if (isSetMaxSize)
                    this.MaximumSize = new Size(this.MaximumSize.Width > size.Width ? size.Width : this.MaximumSize.Width, this.MaximumSize.Height > size.Height ? size.Height : this.MaximumSize.Height);
                else
                {
                    this.MaximumSize = size;
                }
            }
        }

        #endregion

        #region  Helper Custom Event

        private void SendClickButtonEvent(string flag)
        {
            // The event is raised before the action itself, so handlers run while the form is
            // still open or not yet minimized.
            if (OnClickFuncButton == null)
                return;

            OnClickFuncButton(this, flag);
        }

        #endregion


        #region 窗体

        /// <summary>
        /// ShowIcon = false adds WS_EX_DLGMODALFRAME, which would give the borderless form a
        /// dialog frame and shrink its client area; the frame is drawn by this form itself.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (FormBorderStyle == FormBorderStyle.None)
                    cp.ExStyle &= ~0x00000001;   // WS_EX_DLGMODALFRAME
                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Messages that arrive before the handle exists are dropped entirely, without even
            // base processing.
            if (!IsHandleCreated)
                return;
            switch (m.Msg)
            {
                case 0x0084:        //响应拖动，缩放窗体。
                    // Base processing has to run first so that m.Result already holds a default
                    // hit code, which the edge checks then overwrite only near the border.
                    base.WndProc(ref m);
                    // WM_NCHITTEST's lParam carries screen coordinates as two signed 16-bit
                    // values, low word X and high word Y. Masking each with 0xFFFF makes a
                    // negative coordinate, as on a monitor left of or above the primary, come out
                    // near 65535 instead.
                    Point vPoint = new Point((int)(m.LParam.ToInt64() & 0xFFFF), (int)(m.LParam.ToInt64() >> 16 & 0xFFFF));
                    vPoint = PointToClient(vPoint);
                    // This maps the masked values back toward their real offsets. For example, a
                    // screen X of -10 masks to 65526, and if the form's left edge sits at -200 the
                    // client X is 65726, which becomes 191 here.
                    vPoint = new Point(vPoint.X > 65535 ? vPoint.X - 65535 : vPoint.X, vPoint.Y > 65535 ? vPoint.Y - 65535 : vPoint.Y);
                    // Only the outer 5 pixels of the client area report resize hit codes; corners
                    // win over sides. Points further in keep whatever base.WndProc returned, so
                    // the caption and client behaviour stays as it was.
                    if (vPoint.X <= 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOPLEFT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)HTBOTTOMLEFT;
                        else m.Result = (IntPtr)HTLEFT;
                    else if (vPoint.X >= ClientSize.Width - 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOPRIGHT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)HTBOTTOMRIGHT;
                        else m.Result = (IntPtr)HTRIGHT;
                    else if (vPoint.Y <= 5)
                        m.Result = (IntPtr)HTTOP;
                    else if (vPoint.Y >= ClientSize.Height - 5)
                        m.Result = (IntPtr)HTBOTTOM;

                    break;
                // WM_ERASEBKGND is swallowed so the background is not cleared before the
                // double-buffered paint, which avoids flicker.
                case 0x0014: // 禁掉清除背景消息
                    break;
                case 0x007E: // WM_DISPLAYCHANGE，屏幕分辨率改变
                    base.WndProc(ref m);
                    if (OnDisplayChanged != null)
                        OnDisplayChanged();
                    break;
                case 0x0201://鼠标左键按下的消息
                    // A left button press in the client area is turned into a non-client press on
                    // the caption (wParam 2), so the system drags the window itself. This is what
                    // lets a borderless form be moved from any blank spot.
                    m.Msg = 0x00A1;//更改消息为非客户区按下鼠标
                    m.LParam = IntPtr.Zero;//默认值
                    m.WParam = new IntPtr(2);//鼠标放在标题栏内
                    // OnMouseDown is raised by hand because the rewritten message no longer
                    // reaches the normal client mouse handling, so subscribers would otherwise
                    // never see the press.
                    this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, Control.MousePosition.X,Control.MousePosition.Y, 0));
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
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

        #endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlFunc = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(3, 25);
            this.pnlMain.Size = new System.Drawing.Size(294, 272);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlFunc
            // 
            this.pnlFunc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFunc.Location = new System.Drawing.Point(186, 0);
            this.pnlFunc.Size = new System.Drawing.Size(114, 25);
            this.pnlFunc.TabIndex = 1;
            this.pnlFunc.Cursor = System.Windows.Forms.Cursors.Default;
            this.pnlFunc.Name = "pnlFunc";
            this.pnlFunc.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFunc_Paint);
            this.pnlFunc.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlFunc_MouseClick);
            this.pnlFunc.MouseLeave += new System.EventHandler(this.pnlFunc_MouseLeave);
            this.pnlFunc.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlFunc_MouseMove);
            // 
            // KnFrameForm
            // 
            this.ClientSize = new System.Drawing.Size(300, 300);
            // pnlMain fills the form inside a 3-pixel border under the 25-pixel caption strip.
            this.Padding = new System.Windows.Forms.Padding(3, 25, 3, 3);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlFunc);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            // Subclasses handle Enter and hot keys in the form's own KeyDown/KeyUp (KnTradeLogin,
            // KnClient); OneInstrumentsDialog's designer turns this back off.
            this.KeyPreview = true;
            this.Name = "KnFrameForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KnFrameForm_FormClosing);
            this.Load += new System.EventHandler(this.KnMdiForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnFrameForm_Paint);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.KnFrameForm_MouseDoubleClick);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
