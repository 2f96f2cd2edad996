/*
 * A column filter popup: ShowDropDown stores the column, rebuilds one check box per distinct value
 * through IniView, and hosts a bordered panel inside the drop-down. A "show all" box and the value
 * boxes drive each other's checked state, and a vertical scroll bar or the mouse wheel moves every
 * box by whole item heights through scrollValue. Confirm gathers the checked value texts into
 * fiterValues, closes the popup and raises OnFinishFiter with the column. WndProc lets the user
 * resize the popup from its edges and drag it with the left button.
 */
using DorriVik.BravaTor;
using TorriBex.KnButton;
using TorriBex.KnUserCheckBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TorriBex.KNGrid
{
    public class KnFiterDropDown : ToolStripDropDown
    {
        /// <summary>
        /// Column passed to ShowDropDown and handed back unchanged in OnFinishFiter.
        /// </summary>
        private KnUserGridColumn gridColumn;
        private Panel pnlShow;
        private Panel pnlBody;
        private Panel pnlFiter;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnButton.KnButton btnCancle;
        private KnUserFitersStyle fiterStyle = new KnUserFitersStyle();
        /// <summary>
        /// Keyed by the value text, so duplicate values in the list passed to IniView are listed once.
        /// Entries are cleared at the start of every IniView call on the same instance.
        /// </summary>
        private Dictionary<string, TorriBex.KnUserCheckBox.KnUserCheckBox> rbFiters = new Dictionary<string, TorriBex.KnUserCheckBox.KnUserCheckBox>();
        /// <summary>
        /// Single "show all" box, reused across IniView calls rather than recreated.
        /// </summary>
        private TorriBex.KnUserCheckBox.KnUserCheckBox AllFiter = new TorriBex.KnUserCheckBox.KnUserCheckBox();
        /// <summary>
        /// Result list; Confirm adds checked keys to it and replaces it with a sorted copy.
        /// </summary>
        private List<string> fiterValues = new List<string>();
        private System.ComponentModel.IContainer components = null;

        public delegate void FinishFiter(KnUserGridColumn gridColumn, List<string> fiterValues);
        public event FinishFiter OnFinishFiter;

        #region 调整光标
        /// <summary>
        /// Win32 hit-test codes returned from WM_NCHITTEST; HTLEFT's value 10 is also reused as the
        /// pixel padding and scroll bar width in the layout.
        /// </summary>
        private const int HTLEFT = 10;
        private const int HTRIGHT = 11;
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        private const int HTBOTTOM = 15;
        private const int HTBOTTOMLEFT = 16;
        private const int HTBOTTOMRIGHT = 17;
        #endregion
        #region 滚动条
        TorriBex.KNScrollBar.KnScrollBar scrollBar = new KNScrollBar.KnScrollBar();
        /// <summary>
        /// Scroll offset counted in item heights, not pixels; 0 is the top.
        /// </summary>
        float scrollValue = 0;
        #endregion


        public KnFiterDropDown()
        {
            InitializeComponent();
            pnlBody = new Panel();
            pnlShow = new Panel();
            pnlFiter = new Panel();
            btnConfirm = new TorriBex.KnButton.KnButton();
            btnCancle = new TorriBex.KnButton.KnButton();

            // pnlShow is 266x206 and pnlBody sits inset by 3 pixels on each side, so a 3-pixel
            // frame of pnlShow's BackColor (the style's border colour) shows around the body.
            pnlShow.Location = new Point(0, 0);
            pnlShow.Size = new Size(266, 206);
            pnlShow.Controls.Add(pnlBody);
            pnlBody.Location = new Point(3, 3);
            pnlBody.Size = new Size(260, 200);
            pnlBody.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            pnlBody.Controls.Add(pnlFiter);
            // The value list fills the top 165 pixels; the buttons sit below it at y 170.
            pnlFiter.Dock = DockStyle.Top;
            pnlFiter.Size = new Size(260, 165);
            pnlFiter.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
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

            // Must follow the pnlFiter sizing above, because the scroll bar takes its position and
            // height from pnlFiter.
            IniScrollBar();

            btnConfirm.OnButtonMouseClick += btnConfirm_OnButtonMouseClick;
            btnCancle.OnButtonMouseClick += btnCancle_OnButtonMouseClick;
            pnlShow.Paint += pnlShow_Paint;
            pnlFiter.MouseWheel += pnlFiter_MouseWheel;
        }

        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
        }

        public KnFiterDropDown(System.ComponentModel.IContainer container) : this()
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
        }

        /// <summary>
        /// 设置筛选器样式
        /// </summary>
        /// <param name="style"></param>
        public void SetFiterStyle(DorriVik.BravaTor.KnUserFitersStyle style)
        {
            // The stored style also feeds the item height and check box style that IniView reads,
            // so it should be set before ShowDropDown to affect the value boxes.
            fiterStyle = style;
            this.pnlShow.BackColor = fiterStyle.BorderColor;
            this.pnlBody.BackColor = fiterStyle.PnlBackColor;
            this.pnlFiter.BackColor = fiterStyle.FiterBackColor;
            this.pnlFiter.ForeColor = fiterStyle.PnlForeColor;
            btnConfirm.SetButtonStyle(fiterStyle.KnButtonStyle);
            btnCancle.SetButtonStyle(fiterStyle.KnButtonStyle);
            scrollBar.SetScrollBarStyle(fiterStyle.KnScrollBarStyle);
        }

        public List<string> GetFiterValues()
        {
            // Returns the field's list itself, so callers see the same object until the next
            // Confirm swaps in a new sorted list.
            return fiterValues;
        }

        /// <summary>
        /// 显示筛选器
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="gridColumn">表头</param>
        /// <param name="values">数据源的值</param>
        /// <param name="fiters">过滤的值</param>
        /// <param name="point"></param>
        public void ShowDropDown(KnGrid parent, KnUserGridColumn gridColumn, List<string> values, List<string> fiters, Point point)
        {
            // The view is rebuilt first, then any previous host is cleared so the drop-down holds
            // a single item wrapping pnlShow.
            this.gridColumn = gridColumn;
            IniView(values, fiters);
            this.Items.Clear();
            this.pnlShow.Size = new Size(266, 206);
            ToolStripControlHost host = new ToolStripControlHost(this.pnlShow);
            // Zero margins and padding, with AutoSize off, keep the host exactly the 266x206 panel
            // size.
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.AutoSize = false;
            this.Padding = Padding.Empty;
            this.Items.Add(host);
            this.Show(parent, point);
            // Focus goes to the value panel so its MouseWheel handler receives wheel input.
            pnlFiter.Focus();
        }

        private void IniScrollBar()
        {
            scrollBar = new TorriBex.KNScrollBar.KnScrollBar();
            scrollBar.Visible = false;
            scrollBar.IsHorizon = false;
            // Width of 10 pixels, right-aligned inside pnlFiter and as tall as it.
            scrollBar.Width = HTLEFT;
            scrollBar.Location = new Point(pnlFiter.Width - scrollBar.Width, 0);
            scrollBar.Height = pnlFiter.Height;
            scrollBar.Minimum = 0;
            scrollBar.Maximum = 1;
            pnlFiter.Controls.Add(scrollBar);

            scrollBar.BarValueChangedEvent += scrollBar_BarValueChangedEvent;
        }

        void scrollBar_BarValueChangedEvent(object sender, float value)
        {
            // The bar reports its value in item units, and IniRbFiters converts it to a pixel
            // offset.
            scrollValue = value;
            IniRbFiters();
        }

        public void IniView(List<string> values, List<string> fiters)
        {
            // A null filter list means nothing is pre-checked; values, however, must not be null
            // because it is sorted directly.
            if (fiters == null) fiters = new List<string>();
            foreach (TorriBex.KnUserCheckBox.KnUserCheckBox old in rbFiters.Values)
            {
                pnlFiter.Controls.Remove(old);
                old.Dispose();
            }
            rbFiters.Clear();
            // Sorted before building, so boxes appear in ascending order of the default string
            // comparison.
            values = values.OrderBy(a => a).ToList();
            AllFiter.AutoSize = true;
            AllFiter.ShowText = "(全部显示)";
            AllFiter.Location = new Point(HTLEFT, HTLEFT);
            AllFiter.SetCheckBoxStyle(fiterStyle.KnUserCheckBoxStyle);
            AllFiter.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(AllFiter_CheckedChanged);
            pnlFiter.Controls.Add(AllFiter);
            foreach (string s in values)
            {
                if (rbFiters.ContainsKey(s)) continue;
                TorriBex.KnUserCheckBox.KnUserCheckBox cb = new TorriBex.KnUserCheckBox.KnUserCheckBox();
                cb.AutoSize = true;
                cb.ShowText = s;
                // Row y is (index + 1) * item height + 10, with row 0 taken by the show-all box;
                // with an item height of 20 the show-all box is at y 10 and the first two values
                // at 30 and 50.
                cb.Location = new Point(HTLEFT, (rbFiters.Count + 1) * fiterStyle.FiterItemHeight + HTLEFT);
                // A value starts checked only when it appears in the passed filter list.
                cb.Checked = fiters.Contains(s);
                cb.CheckedChanged += new TorriBex.KnUserCheckBox.KnUserCheckBox.CheckedStatusChanged(rbFiter_CheckedChanged);
                cb.SetCheckBoxStyle(fiterStyle.KnUserCheckBoxStyle);
                rbFiters.Add(s, cb);
                pnlFiter.Controls.Add(cb);
            }
            // Resets scrolling to the top whenever the list is rebuilt.
            SetScrollBar();
        }

        private void AllFiter_CheckedChanged(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, TorriBex.KnUserCheckBox.KnUserCheckBox> kv in rbFiters)
            {
                // Pushes the show-all state onto every value box.
                kv.Value.Checked = AllFiter.Checked;
            }
        }

        private void rbFiter_CheckedChanged(object sender, EventArgs e)
        {
            TorriBex.KnUserCheckBox.KnUserCheckBox rb = (TorriBex.KnUserCheckBox.KnUserCheckBox)sender;
            // Only unchecking a value matters: it clears the show-all box if that is set; checking
            // a value never sets show-all back.
            if (rb.Checked) return;
            if (!AllFiter.Checked) return;
            AllFiter.Checked = false;
        }

        /// <summary>
        /// 筛选器控件的位置更新
        /// </summary>
        private void IniRbFiters()
        {
            int i = 0;
            // Pixel offset is the scroll value times the item height, rounded up; scrollValue 2.75
            // with item height 20 gives 55 pixels.
            int startL = (int)Math.Ceiling(scrollValue * fiterStyle.FiterItemHeight);
            AllFiter.Location = new Point(HTLEFT, HTLEFT - startL);
            foreach (KeyValuePair<string, TorriBex.KnUserCheckBox.KnUserCheckBox> kv in rbFiters)
            {
                // Same row formula as IniView, shifted up by the offset, relying on the dictionary
                // enumerating in insertion order.
                kv.Value.Location = new Point(HTLEFT, (i + 1) * fiterStyle.FiterItemHeight + HTLEFT - startL);
                i++;
            }
        }

        /// <summary>
        /// 滚动条的设置
        /// </summary>
        private void SetScrollBar()
        {
            // Total content height is the rows (values plus the show-all row) times item height
            // plus 10 pixels padding top and bottom; 9 values at height 20 give 10 * 20 + 20 =
            // 220.
            int allH = (rbFiters.Count + 1) * fiterStyle.FiterItemHeight + HTLEFT + HTLEFT;
            if (allH > pnlFiter.Height)
            {
                scrollBar.Location = new Point(pnlFiter.Width - scrollBar.Width, 0);
                scrollBar.Height = pnlFiter.Height;
                scrollBar.Minimum = 0;
                // Maximum is the overflow in item units: 220 / 20 - 165 / 20 = 11 - 8.25 = 2.75,
                // so the last row can be scrolled into the 165-pixel panel.
                scrollBar.Maximum = (float)allH / (float)fiterStyle.FiterItemHeight - (float)pnlFiter.Height / (float)fiterStyle.FiterItemHeight;
                scrollBar.SetSlide(pnlFiter.Height, allH);
                scrollBar.SetValue(0);
                scrollValue = 0;
                scrollBar.Visible = true;
            }
            else
            {
                // Content fits, so the bar is hidden and any earlier offset is dropped.
                scrollBar.Visible = false;
                scrollBar.SetValue(0);
                scrollValue = 0;
            }
        }

        private void pnlFiter_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!scrollBar.Visible)
            {
                return;
            }
            // Each wheel notch moves one item: downward rotation (negative Delta) increases the
            // value, upward decreases it.
            scrollBar.SetValue(scrollValue + (e.Delta < 0 ? 1 : -1));
            // Reads the value back from the bar instead of using the computed sum, so scrollValue
            // follows whatever the bar accepted.
            scrollValue = scrollBar.BarValue;
            IniRbFiters();
        }

        void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            foreach (KeyValuePair<string, TorriBex.KnUserCheckBox.KnUserCheckBox> kv in rbFiters)
            {
                // Only checked value boxes contribute; keys already in the list are not added
                // twice.
                if (!kv.Value.Checked) continue;
                if (fiterValues.Contains(kv.Key)) continue;
                fiterValues.Add(kv.Key);
            }
            fiterValues = fiterValues.OrderBy(a => a).ToList();
            // The popup is closed before the event fires, so handlers run with it already hidden.
            this.Close();
            SendFinishFiter();
        }

        void btnCancle_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 发送筛选回传
        /// </summary>
        private void SendFinishFiter()
        {
            if (OnFinishFiter == null) return;
            OnFinishFiter(gridColumn, GetFiterValues());
        }

        protected override void WndProc(ref Message m)
        {
            // Messages that arrive before the window handle exists are not passed to the base
            // procedure.
            if (!this.IsHandleCreated) return;
            switch (m.Msg)
            {
                // WM_NCHITTEST: the base result is taken first and only replaced when the pointer
                // is within 5 pixels of an edge.
                case (0x0084):    //实现调整光标
                    base.WndProc(ref m);
                    // LParam packs screen x in its low 16 bits and y in the next 16.
                    Point vPoint = new Point((int)m.LParam.ToInt64() & 0xFFFF, (int)m.LParam.ToInt64() >> 16 & 0xFFFF);
                    vPoint = PointToClient(vPoint);
                    // A client coordinate above 0xFFFF is reduced by 0xFFFF.
                    vPoint = new Point(vPoint.X > 0xFFFF ? (vPoint.X - 0xFFFF) : vPoint.X, vPoint.Y > 0xFFFF ? (vPoint.Y - 0xFFFF) : vPoint.Y);
                    // Corners win over sides: within 5 pixels of both the left and top edges
                    // returns HTTOPLEFT; left edge alone returns HTLEFT.
                    if (vPoint.X <= 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOPLEFT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)HTBOTTOMLEFT;
                        else
                            m.Result = (IntPtr)HTLEFT;
                    else if (vPoint.X >= ClientSize.Width - 5)
                        if (vPoint.Y <= 5)
                            m.Result = (IntPtr)HTTOPRIGHT;
                        else if (vPoint.Y >= ClientSize.Height - 5)
                            m.Result = (IntPtr)HTBOTTOMRIGHT;
                        else
                            m.Result = (IntPtr)HTRIGHT;
                    else if (vPoint.Y <= 5)
                        m.Result = (IntPtr)HTTOP;
                    else if (vPoint.Y >= ClientSize.Height - 5)
                        m.Result = (IntPtr)HTBOTTOM;
                    return;
                // WM_ERASEBKGND is swallowed, so the background is not erased before painting.
                case 0x0014: // 禁掉清除背景消息
                    return;
                // A left button press (WM_LBUTTONDOWN) is rewritten as a non-client press on the
                // caption (WM_NCLBUTTONDOWN with HTCAPTION), letting the user drag the popup.
                case 0x201: //窗体【菜单】移动
                    m.Msg = 0xA1;
                    m.LParam = IntPtr.Zero; //鼠标指针位置
                    m.WParam = new IntPtr(2); //消息参数
                    base.WndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; child controls go through the base
            // Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // KnFiterDropDown
            // 
            this.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
