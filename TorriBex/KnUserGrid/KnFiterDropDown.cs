/*
 * Shows a pop-up filter list for one grid column, with a "(全部显示)" box that sets every value box at
 * once, a vertical scroll bar and confirm and cancel buttons. ShowDropDown rebuilds the boxes from
 * the values passed in through IniView, puts pnlShow into a ToolStripControlHost and opens the
 * drop-down. Confirm merges the checked values into fiterValues, closes the drop-down and raises
 * OnFinishFiter with the column. The scroll position is kept in rows and turned into pixel offsets
 * when the boxes are moved. WndProc lets the pop-up's edges resize it and lets a left-button drag
 * move it.
 */
using DorriVik.BravaTor;
using TorriBex.KNScrollBar;
using TorriBex.KnButton;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorriBex.KnUserGrid
{
    public class KnFiterDropDown : ToolStripDropDown
    {
        /// <summary>
        /// Set by ShowDropDown and handed back unchanged to OnFinishFiter, so handlers know which
        /// column the values belong to.
        /// </summary>
        KnUserGridColumn gridColumn;

        /// <summary>
        /// Standard Windows hit-test codes returned from WM_NCHITTEST in WndProc; HTLEFT (10) is
        /// also used as the 10-pixel list margin and as the scroll bar width.
        /// </summary>
        const int HTLEFT = 10;
        const int HTRIGHT = 11;
        const int HTTOP = 12;
        const int HTTOPLEFT = 13;
        const int HTTOPRIGHT = 14;
        const int HTBOTTOM = 15;
        const int HTBOTTOMLEFT = 16;
        const int HTBOTTOMRIGHT = 17;
        #region 控件

        Panel pnlShow;
        Panel pnlBody;
        Panel pnlFiter;
        TorriBex.KnButton.KnButton btnConfirm;
        TorriBex.KnButton.KnButton btnCancle;
        #endregion
        #region 外观
        /// <summary>
        /// Handlers get the column and the whole sorted list of checked values, not only the
        /// changes from this opening.
        /// </summary>
        public delegate void FinishFiter(KnUserGridColumn gridColumn, List<string> fiterValues);
        /// <summary>
        /// 过滤完事件处理
        /// </summary>
        public event FinishFiter OnFinishFiter;
        #endregion
        #region 属性
        KnUserFitersStyle fiterStyle = new KnUserFitersStyle();

        /// <summary>
        /// Keyed by the value text, so a values list with duplicates makes Dictionary.Add in
        /// IniView throw.
        /// </summary>
        Dictionary<string, TorriBex.KnUserCheckBox.KnUserCheckBox> rbFiters = new Dictionary<string, TorriBex.KnUserCheckBox.KnUserCheckBox>();
        TorriBex.KnUserCheckBox.KnUserCheckBox AllFiter = new TorriBex.KnUserCheckBox.KnUserCheckBox();
        /// <summary>
        /// Kept across openings and only changed on confirm; cancel leaves it as it was.
        /// </summary>
        List<string> fiterValues = new List<string>();
        /// <summary>
        /// 滚动条
        /// </summary>
        TorriBex.KNScrollBar.KnScrollBar scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
        /// <summary>
        /// Measured in rows of FiterItemHeight, not pixels; IniRbFiters converts it.
        /// </summary>
        float scrollValue = 0f;

        #endregion
        #region 构造
        /// <summary>
        /// 入口函数
        /// </summary>
        public KnFiterDropDown()
        {
            InitializeComponent();
            pnlBody = new Panel();
            pnlShow = new Panel();
            pnlFiter = new Panel();
            btnConfirm = new TorriBex.KnButton.KnButton();
            btnCancle = new TorriBex.KnButton.KnButton();
            // pnlShow is 6 pixels larger than pnlBody, which sits at (3,3), so a 3-pixel frame in
            // pnlShow's BorderColor stays visible around the body.
            pnlShow.Location = new System.Drawing.Point(0, 0);
            pnlShow.Size = new System.Drawing.Size(266, 206);
            pnlShow.Controls.Add(pnlBody);
            pnlBody.Location = new System.Drawing.Point(3, 3);
            pnlBody.Size = new System.Drawing.Size(260, 200);
            pnlBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlBody.Controls.Add(pnlFiter);
            pnlFiter.Dock = DockStyle.Top;
            // The list area is 165 high, and the buttons at y=170 sit below it; btnCancle ends at
            // x=255, inside the 260-wide body.
            pnlFiter.Size = new System.Drawing.Size(260, 165);
            pnlFiter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlBody.Controls.Add(btnConfirm);
            pnlBody.Controls.Add(btnCancle);
            btnConfirm.Width = 65;
            btnCancle.Width = 65;
            btnConfirm.ButtonText = "确定";
            btnCancle.ButtonText = "取消";
            btnCancle.Location = new Point(190, 170);
            btnConfirm.Location = new Point(115, 170);
            btnConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancle.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // Runs after pnlFiter is sized, because the scroll bar takes its x position and height
            // from pnlFiter.
            IniScrollBar();
            btnConfirm.OnButtonMouseClick += btnConfirm_OnButtonMouseClick;
            btnCancle.OnButtonMouseClick += btnCancle_OnButtonMouseClick;
            pnlShow.Paint += pnlShow_Paint;
            // Wheel events only reach pnlFiter while it has focus, which is why ShowDropDown
            // focuses it.
            pnlFiter.MouseWheel += pnlFiter_MouseWheel;
        }

        void pnlShow_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// This overload builds the panels, buttons and scroll bar through the default constructor
        /// and registers with the container.
        /// </summary>
        public KnFiterDropDown(System.ComponentModel.IContainer container) : this()
        {
            container.Add(this);
        }
        #endregion
        #region 外观
        /// <summary>
        /// 设置过滤样式
        /// </summary>
        /// <param name="style"></param>
        public void SetFiterStyle(KnUserFitersStyle style)
        {
            fiterStyle = style;
            // Check boxes take their style and FiterItemHeight only when IniView builds them, so
            // this must be called before ShowDropDown for those to apply.
            pnlShow.BackColor = fiterStyle.BorderColor;
            pnlBody.BackColor = fiterStyle.PnlBackColor;
            pnlFiter.BackColor = fiterStyle.FiterBackColor;
            pnlFiter.ForeColor = fiterStyle.PnlForeColor;
            btnConfirm.SetButtonStyle(fiterStyle.KnButtonStyle);
            btnCancle.SetButtonStyle(fiterStyle.KnButtonStyle);
            scrollBar.SetScrollBarStyle(fiterStyle.KnScrollBarStyle);
        }
        #endregion
        #region 属性
        /// <summary>
        /// Returns the live list; a caller that changes it changes the filter state. Confirm
        /// replaces it with a new sorted list, so a reference taken earlier won't see later
        /// results.
        /// </summary>
        public List<string> GetFiterValues()
        {
            return fiterValues;
        }
        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="values">值</param>
        /// <param name="point">点</param>
        public void ShowDropDown(KnUserGrid parent, KnUserGridColumn gridColumn, List<string> values, List<string> fiters, Point point)
        {
            this.gridColumn = gridColumn;
            // Builds the boxes before the host is added, so the list is already laid out when the
            // drop-down shows.
            IniView(values, fiters);
            this.Items.Clear();
            // Resets the size each time, since an earlier opening may have resized the pop-up
            // through its edges.
            pnlShow.Size = new Size(266, 206);
            ToolStripControlHost item = new ToolStripControlHost(pnlShow);
            item.Margin = Padding.Empty;
            item.Padding = Padding.Empty;
            item.AutoSize = false;
            Padding = Padding.Empty;
            Items.Add(item);
            // This Show overload takes the point relative to parent, not in screen coordinates.
            Show(parent, point);
            pnlFiter.Focus();
        }
        /// <summary>
        /// 初始化滚动条
        /// </summary>
        private void IniScrollBar()
        {
            // Replaces the instance made at field initialization, so only this one is added to
            // pnlFiter; the maximum of 1 is a placeholder until SetScrollBar sets the real range.
            scrollBar = new KNScrollBar.KnScrollBar();
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            scrollBar.Width = HTLEFT;
            scrollBar.Location = new Point(pnlFiter.Width - scrollBar.Width, 0);
            scrollBar.Height = pnlFiter.Height;
            scrollBar.Minimum = 0f;
            scrollBar.Maximum = 1f;
            pnlFiter.Controls.Add(scrollBar);
            scrollBar.BarValueChangedEvent += new KNScrollBar.KnScrollBar.BarValueChanged(scrollBar_BarValueChangedEvent);
        }

        void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // The bar reports a value in rows; IniRbFiters moves every box to match it.
            scrollValue = value;
            IniRbFiters();
        }
        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="values"></param>
        public void IniView(List<string> values, List<string> fiters)
        {
            // A null fiters list leaves every value box unchecked.
            if (fiters == null)
                fiters = new List<string>();
            // Sorts with the default string comparer, so the boxes appear in the same order as the
            // confirmed list.
            values = values.OrderBy(a => a).ToList();
            AllFiter.AutoSize = true;
            AllFiter.ShowText = "(全部显示)";
            AllFiter.Location = new Point(HTLEFT, HTLEFT);
            AllFiter.SetCheckBoxStyle(fiterStyle.KnUserCheckBoxStyle);
            AllFiter.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(AllFiter_CheckedChanged);
            pnlFiter.Controls.Add(AllFiter);
            // Old boxes are removed and disposed before rebuilding, so repeated openings don't
            // stack controls in pnlFiter.
            foreach (var old in rbFiters.Values)
            {
                pnlFiter.Controls.Remove(old);
                old.Dispose();
            }
            rbFiters.Clear();
            foreach (var item in values)
            {
                TorriBex.KnUserCheckBox.KnUserCheckBox curRadioBox = new TorriBex.KnUserCheckBox.KnUserCheckBox();
                curRadioBox.AutoSize = true;
                curRadioBox.ShowText = item;
                // Row 0 belongs to AllFiter, so the first value box goes in row 1; with a
                // FiterItemHeight of 20 it sits at y = 20 + 10 = 30.
                curRadioBox.Location = new Point(HTLEFT, (rbFiters.Count + 1) * fiterStyle.FiterItemHeight + HTLEFT);
                // The checked state is set before the handler is attached, so the initial state
                // doesn't run rbFiter_CheckedChanged.
                curRadioBox.Checked = fiters.Contains(item);
                curRadioBox.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(rbFiter_CheckedChanged);
                curRadioBox.SetCheckBoxStyle(fiterStyle.KnUserCheckBoxStyle);
                rbFiters.Add(item, curRadioBox);
                pnlFiter.Controls.Add(curRadioBox);
            }
            // Recomputes the scroll range for the new item count and returns to the top.
            SetScrollBar();
        }

        void AllFiter_CheckedChanged(object sender, EventArgs e)
        {
            foreach (var item in rbFiters)
            {
                item.Value.Checked = AllFiter.Checked;
            }
        }

        void rbFiter_CheckedChanged(object sender, EventArgs e)
        {
            TorriBex.KnUserCheckBox.KnUserCheckBox cur = (TorriBex.KnUserCheckBox.KnUserCheckBox)sender;
            // Only unchecking a value box matters: it clears AllFiter if AllFiter is checked.
            if (cur.Checked) return;
            if (!AllFiter.Checked) return;
            AllFiter.Checked = false;
        }

        private void IniRbFiters()
        {
            int i = 0;
            // Example with FiterItemHeight 20 and scrollValue 3.75: the offset is ceil(75.0) = 75,
            // AllFiter moves to y = -65 and the tenth box (i=9) to 200 + 10 - 75 = 135.
            int value = (int)Math.Ceiling(scrollValue * fiterStyle.FiterItemHeight);
            AllFiter.Location = new Point(HTLEFT, HTLEFT - value);
            foreach (var item in rbFiters)
            {
                item.Value.Location = new Point(HTLEFT, (i + 1) * fiterStyle.FiterItemHeight + HTLEFT - value);
                i++;
            }
        }

        private void SetScrollBar()
        {
            // One row per value, one for AllFiter, and a 10-pixel margin at top and bottom; with
            // 10 values of height 20 this gives 11 * 20 + 20 = 240.
            int allHeight = (rbFiters.Count + 1) * fiterStyle.FiterItemHeight + HTLEFT + HTLEFT;

            if (allHeight > pnlFiter.Height)
            {
                scrollBar.Location = new Point(pnlFiter.Width - scrollBar.Width, 0);
                scrollBar.Height = pnlFiter.Height;
                scrollBar.Minimum = 0f;
                // The range is in rows: total rows minus visible rows. For 240 pixels in a
                // 165-pixel panel at a height of 20, that is 12 - 8.25 = 3.75.
                scrollBar.Maximum = (allHeight * 1f / fiterStyle.FiterItemHeight) - pnlFiter.Height * 1f / fiterStyle.FiterItemHeight;
                // Passes the visible and total pixel heights to the bar.
                scrollBar.SetSlide(pnlFiter.Height, allHeight);
                scrollBar.SetValue(0f);
                scrollValue = 0f;
                scrollBar.Visible = true;
            }
            else
            {
                scrollBar.Visible = false;
                scrollBar.SetValue(0f);
                scrollValue = 0f;
            }
        }
        #endregion
        #region 事件
        private void pnlFiter_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!scrollBar.Visible) return;
            // A negative Delta (wheel toward the user) moves one row down, a positive one moves
            // one row up.
            scrollBar.SetValue(scrollValue + (e.Delta < 0 ? 1 : -1));
            // Reads the value back from the bar rather than using the requested value, so
            // scrollValue follows whatever value the bar kept.
            scrollValue = scrollBar.BarValue;
            IniRbFiters();
        }

        private void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Checked keys are appended to the values already held; unchecked boxes remove their
            // value if it was kept from an earlier confirm.
            foreach (var item in rbFiters)
            {
                if (!item.Value.Checked) { fiterValues.Remove(item.Key); continue; }
                if (fiterValues.Contains(item.Key)) continue;
                fiterValues.Add(item.Key);
            }
            // Sorting makes a new list, so the order doesn't depend on the order in which boxes
            // were checked.
            fiterValues = fiterValues.OrderBy(a => a).ToList();
            // The drop-down is closed before handlers run, so they see it already hidden.
            Close();
            SendFinishFiter();
        }

        private void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }
        #endregion
        #region 自定义函数
        private void SendFinishFiter()
        {
            // With no handler attached, confirming only updates fiterValues.
            if (OnFinishFiter == null) return;
            OnFinishFiter(gridColumn, GetFiterValues());
        }

        protected override void WndProc(ref Message m)
        {
            // Messages that come before the window handle exists are dropped, not passed to the
            // base class.
            if (!this.IsHandleCreated)
                return;
            switch (m.Msg)
            {
                // WM_NCHITTEST: the base class answers first, then a 5-pixel band along each edge
                // and corner replaces that answer with a resize code.
                case 0x84://鼠标拖动尺寸
                    base.WndProc(ref m);
                    // LParam holds screen coordinates, x in the low 16 bits and y in the next 16,
                    // and they are turned into client coordinates.
                    Point vPoint = new Point((int)m.LParam.ToInt64() & 0xFFFF, (int)m.LParam.ToInt64() >> 16 & 0xFFFF);
                    vPoint = this.PointToClient(vPoint);
                    vPoint = new Point(vPoint.X > 0xFFFF ? vPoint.X - 0xFFFF : vPoint.X, vPoint.Y > 0xFFFF ? vPoint.Y - 0xFFFF : vPoint.Y);
                    // Example with a client width of 266: x of 5 or less is the left band, x of
                    // 261 or more the right band, and anything in between is the middle column.
                    if (vPoint.X <= 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOPLEFT;
                        else if (vPoint.Y < ClientSize.Height - 5)
                            m.Result = (IntPtr)HTLEFT;
                        else
                            m.Result = (IntPtr)HTBOTTOMLEFT;
                    else if (vPoint.X < ClientSize.Width - 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOP;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)HTBOTTOM;
                        else
                            return;
                    else
                        if (vPoint.Y <= 5)
                        m.Result = (IntPtr)HTTOPRIGHT;
                    else if (vPoint.Y < ClientSize.Height - 5)
                        m.Result = (IntPtr)HTRIGHT;
                    else
                        m.Result = (IntPtr)HTBOTTOMRIGHT;
                    // In the middle column, a point away from the top and bottom bands returns
                    // earlier with the base class's answer unchanged.
                    return;
                // WM_ERASEBKGND is swallowed, so no background is erased before painting.
                case 0x14://禁用Form的背景填充消息      
                    return;
                // WM_LBUTTONDOWN is rewritten as a non-client button-down on the caption (hit code
                // 2), so that the system drags the pop-up as if by a title bar.
                case 0x0201://鼠标左键按下的消息      
                    m.Msg = 0x00A1;//更改消息为非客户区按下鼠标      
                    m.LParam = IntPtr.Zero;//默认值      
                    m.WParam = new IntPtr(2);//鼠标放在标题栏内      
                    base.WndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }
        #endregion

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
