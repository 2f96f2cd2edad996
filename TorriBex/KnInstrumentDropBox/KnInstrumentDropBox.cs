/*
 * Combines a text box with two popup lists, one of products and one of instruments, and lets the
 * user pick an instrument or type one in. A mouse press in the text box closes whichever list is
 * open, or opens the product list when neither is open. Choosing a product raises OnSelectProduct,
 * closes that list and opens the instrument list for the product. Choosing an instrument writes
 * its ID into the text and raises OnSelectInstrument. Typing opens the instrument list filtered by
 * the text, unless the showSelectText flag is set while code itself assigns the text. Arrow keys,
 * Enter and the mouse wheel go to whichever list is visible, and the first open hooks MouseDown
 * across the top-level form so that clicks elsewhere close the lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Linq;

using DorriVik;
using DorriVik.BravaTor;
using ElteRio;
using TorriBex.KnTextBox;

namespace TorriBex.KnInstrumentDropBox
{
    public partial class KnInstrumentDropBox : UserControl
    {
        //委托类事件
        public delegate void SelectProduct(KNDtSrvProductField product);
        /// <summary>
        /// Each delegate below types one of the public events, and the events are raised only
        /// through the Send helpers or directly from the text box handlers.
        /// </summary>
        public delegate void SelectInstrument(KNInstrumentField instrument);
        public delegate void TextValueChanged(object sender, EventArgs e);
        public delegate void TextKeyDown(object sender, KeyEventArgs e);
        public delegate void TextKeyUp(object sender, KeyEventArgs e);
        public delegate void UserMouseClick(object sender, MouseEventArgs e);
        public delegate void TextKeyPress(object sender, KeyPressEventArgs e);

        /// <summary>
        /// Every event is checked for null before it is raised, so with no handler attached nothing
        /// happens.
        /// </summary>
        public event SelectProduct OnSelectProduct;
        public event SelectInstrument OnSelectInstrument;
        public event TextValueChanged OnTextValueChanged;
        public event TextKeyDown OnTextKeyDown;
        public event TextKeyUp OnTextKeyUp;
        public event TextKeyPress OnTextKeyPress;
        public event UserMouseClick OnMouseClick;

        //相关联的参数类
        KnProductDropdown productDropdown = new KnProductDropdown();
        KnInstrumentDropdown instrumentDropdown = new KnInstrumentDropdown();

        KnInstrumentDropBoxStyle style = new KnInstrumentDropBoxStyle();

        /// <summary>
        /// True only while ShowText or InsturmentField assigns the text from code. While it is set,
        /// txtBoxShow_TextChanged still updates showText and notifies the host, but it returns
        /// before opening the instrument list.
        /// </summary>
        bool showSelectText = false;//当用户改变Text的时候，不显示下拉框
        /// <summary>
        /// BoundEvents checks this flag and clears it on its first run, so the outside-click
        /// handlers are attached at most once per control instance.
        /// </summary>
        bool firstOpen = true;

        #region External Params
        private string name = "";
        /// <summary>
        /// This property declares its own field and hides the inherited Control.Name, so reads and
        /// writes through this type, including the designer's assignment, use the field and not the
        /// base property.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        //值
        private string showText = "";      
        /// <summary>
        /// Setting this property never opens a list and never raises OnSelectInstrument; it only
        /// syncs the text, the caret and InsturmentField.
        /// </summary>
        [Category("外观"), Description("获得或设置文本框的显示文本")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                // The flag must be set before the text is assigned, because assigning
                // txtBoxShow.Text raises TextChanged at once and the handler reads the flag.
                showSelectText = true;
                showText = value;
                txtBoxShow.Text = value;
                // showText has already been updated here, so SetSelect's range check passes and
                // the caret moves to the end of the new text. The value must not be null, because
                // its Length is read.
                this.SetSelect(value.Length, 0);
                // A result whose szInstrumentID is null counts as no match and clears
                // InsturmentField; a match is stored without notifying the host.
                KNInstrumentField field = instrumentDropdown.GetValue(value);
                if (field.szInstrumentID == null)
                {
                    insturmentField = null;
                }
                else
                {
                    insturmentField = field;
                }
                showSelectText = false;
            }
        }

        private object insturmentField = null;
        [Browsable(false)]
        public object InsturmentField
        {
            get { return insturmentField; }
            // A KNInstrumentField copies its ID into the text. Any other value, including null,
            // clears both the text and the stored field, and the caret position is left as it was.
            set 
            {
                showSelectText = true;
                if (value is KNInstrumentField)
                {
                    insturmentField = value;
                    KNInstrumentField field = (KNInstrumentField)value;
                    showText = field.szInstrumentID;
                    txtBoxShow.Text = field.szInstrumentID;
                }
                else
                {
                    insturmentField = null;
                    showText = "";
                    txtBoxShow.Text = "";
                }
                showSelectText = false;
            }
        }

        /// <summary>
        /// True while either popup list is visible, so a host can check before handling arrow or
        /// Enter keys itself.
        /// </summary>
        public bool IsShowDropDown
        {
            get { return productDropdown.Visible || instrumentDropdown.Visible; }
        }

        /// <summary>
        /// IME模式，设置文本框的输入方式
        /// </summary>
        public ImeMode Imemode
        {
            get { return txtBoxShow.ImeMode; }
            set { txtBoxShow.ImeMode = value; }
        }

        /// <summary>
        /// This flag is tracked rather than read from the text box. It is set on Enter and after an
        /// instrument is chosen, and cleared by lost focus and outside clicks; the IsFocus setter
        /// only stores the value.
        /// </summary>
        bool isFocus = false;
        [Category("外观"), Description("获得或设置文本框是否获得焦点")]
        public bool IsFocus
        {
            get { return isFocus; }
            set { isFocus = value; }
        }
        #endregion

        /// <summary>
        /// 设置样式
        /// </summary>
        /// <param name="style"></param>
        public void SetStyle(KnInstrumentDropBoxStyle style)
        {
            this.style = style;
            IniControlShow();
        }

        public KnInstrumentDropBox()
        {
            // AllPaintingInWmPaint together with DoubleBuffer makes the custom rounded border
            // paint off-screen and in a single pass.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();

            // The back-references let each list position itself against this control and route
            // selections back to it through the two handlers wired next.
            this.productDropdown.ParentDropBox = this;
            this.instrumentDropdown.ParentCombox = this;
            this.productDropdown.OnSelectProduct += productDropdown_OnSelectProduct;
            this.instrumentDropdown.OnSelectedInstrument += instrumentDropdown_OnSelectedInstrument;
            // The wheel is hooked in the constructor, while the other text box events are hooked
            // only in Load.
            this.txtBoxShow.MouseWheel += new MouseEventHandler(txtBoxShow_MouseWheel);
        }

        #region 外部与内部的操作函数
        public void SetFocus(bool isFocus)
        {
            this.isFocus = isFocus;
            // Passing false only clears the flag; it does not move focus away from the text box.
            if (isFocus) this.txtBoxShow.Focus();
        }

        /// <summary>
        /// 选择当前文本中的所有内容
        /// </summary>
        public void SelectedAllText()
        {
            this.txtBoxShow.SelectAll();
        }

        /// <summary>
        /// 设置文本框中的文本,同时弹出下拉菜单
        /// </summary>
        /// <param name="text">需要显示的文本</param>
        public void SetTextAddDropDown(string text)
        {
            // Unlike ShowText, this does not set showSelectText, so the assignment below fires
            // TextChanged, which closes the product list and opens the instrument list filtered by
            // the text.
            showText = text;
            txtBoxShow.Text = text;
            this.SetSelect(text.Length, 0);
            // When the text matches an instrument, the field is stored and OnSelectInstrument is
            // raised; with no match, the field is cleared and no event is raised. A null text
            // throws when its Length is read.
            KNInstrumentField field = instrumentDropdown.GetValue(text);
            if (field.szInstrumentID == null)
            {
                insturmentField = null;
            }
            else
            {
                insturmentField = field;
                this.SendSelectInstrument(field);
            }

        }

        public void SetImeMode(ImeMode mode)
        {
            txtBoxShow.ImeMode = mode;
        }

        /// <summary>
        /// 设置选择区域
        /// </summary>
        /// <param name="startLength">选择的起始位置</param>
        /// <param name="length">选择区域的长度</param>
        public void SetSelect(int startLength, int length)
        {
            // A negative length, or a range that runs past ShowText, is ignored. For example, with
            // the six-character text "abcdef", SetSelect(6, 0) puts the caret at the end, while
            // SetSelect(4, 3) does nothing because 4 + 3 = 7 exceeds 6.
            if (length < 0)
            {
                return;
            }
            else if (ShowText.Length < startLength + length)
            {
                return;
            }
            else
            {
                // A negative startLength is not checked here, and TextBox.Select throws
                // ArgumentOutOfRangeException for it.
                txtBoxShow.Select(startLength, length);
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // With AutoSize on, any requested height is replaced by 23 while x, y and width pass
            // through; with it off, all four values pass through unchanged.
            if (this.AutoSize)
            {
                base.SetBoundsCore(x, y, width, 23, specified);
            }
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }
        #endregion
        /// <summary>
        /// 控件加载完毕之后为文本框注册相关事件
        /// </summary>
        private void KnInstrumentDropBox_Load(object sender, EventArgs e)
        {
            #region 窗体控件的刷新设置
            // Runs again here because Parent is normally set by Load, so the parent's background
            // color can now be adopted.
            IniControlShow();

            this.Paint += KnUserTextBox_Paint;

            // The text box handlers are attached only at Load, so text changes and keys before
            // Load reach none of these handlers.
            this.txtBoxShow.TextChanged += txtBoxShow_TextChanged;
            this.txtBoxShow.KeyDown += txtBoxShow_KeyDown;
            this.txtBoxShow.KeyUp += txtBoxShow_KeyUp;
            this.txtBoxShow.KeyPress += txtBoxShow_KeyPress;
            this.txtBoxShow.LostFocus += txtBoxShow_LostFocus;
            this.txtBoxShow.Enter += txtBoxShow_Enter;
            this.txtBoxShow.MouseDown += txtBoxShow_MouseDown;
            #endregion
        }

        /// <summary>
        /// 刷新文本框
        /// </summary>
        private void IniControlShow()
        {
            #region 控件的刷新代码
            // A parent's background color wins and is also written into the shared style, so later
            // Paint calls, DrawBorder and ParentChanged all see the same color.
            if (this.Parent != null)
            {
                this.BackColor = this.Parent.BackColor;
                this.style.KnUserTextBoxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else
            {
                this.BackColor = this.style.KnUserTextBoxStyle.ControlBackColor;
            }
            this.txtBoxShow.SetBackColor(style.KnUserTextBoxStyle.TextBackColor);
            this.txtBoxShow.ForeColor = style.KnUserTextBoxStyle.TextForeColor;
            this.txtBoxShow.Font = style.KnUserTextBoxStyle.TextFont;

            // The text box is centered vertically at x = 5. For example, a control 24 high with a
            // text box 14 high gives y = (24 - 14) / 2 = 5.
            this.txtBoxShow.Location = new Point(5, (this.Height - this.txtBoxShow.Height) / 2);
            // The width leaves a 12-pixel margin, so a control 100 wide gets an 88-wide text box.
            this.txtBoxShow.Width = this.Width - 12;
            // Left, Middle and Right map to HorizontalAlignment; any other alignment value leaves
            // the current TextAlign unchanged.
            if (this.style.KnUserTextBoxStyle.TextAlign == GridColumnAlignment.Left)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Left;
            else if (this.style.KnUserTextBoxStyle.TextAlign == GridColumnAlignment.Middle)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Center;
            else if (this.style.KnUserTextBoxStyle.TextAlign == GridColumnAlignment.Right)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Right;
            // The border is drawn at once on a new Graphics, so a style change shows before the
            // next Paint.
            DrawBorder(this.CreateGraphics());

            this.ParentChanged += KnUserTextBox_ParentChanged;
            #endregion

            // Each list receives its own sub-style, so SetStyle restyles the text box and both
            // lists together.
            productDropdown.SetStyle(style.KnProductDropDownStyle);
            instrumentDropdown.SetStyle(style.KnDropDownStyle);
        }


        #region 操作下拉菜单的函数
        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="products">需要添加的产品集合</param>
        public void AddProducts(Dictionary<string, KNDtSrvProductField> products)
        {
            // Only the dictionary values are added, in the dictionary's enumeration order, and the
            // keys are ignored.
            foreach (var i in products)
            {
                AddProduct(i.Value);
            }
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="products">需要添加的产品集合</param>
        public void AddProducts(List<KNDtSrvProductField> products)
        {
            foreach (var i in products)
            {
                AddProduct(i);
            }
        }

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="product"></param>
        public void AddProduct(KNDtSrvProductField product)
        {
            productDropdown.AddItem(product);
        }

        /// <summary>
        /// 清除所有的合约代码
        /// </summary>
        public void ClearInstrument()
        {
            // Only the instrument list is cleared; this control offers no call that clears
            // products.
            instrumentDropdown.ClearItems();
        }

        public void AddInstruments(List<KNInstrumentField> instruments)
        {
            foreach (var i in instruments)
            {
                AddInstrument(i);
            }
        }

        public void AddInstrument(KNInstrumentField instrument)
        {
            instrumentDropdown.AddItem(instrument);
        }
        #endregion

        /// <summary>
        /// 当产品选择发生时，关闭当前的下拉选择，弹出该产品的合约
        /// </summary>
        /// <param name="product"></param>
        void productDropdown_OnSelectProduct(KNDtSrvProductField product)
        {
            // The host hears about the product first, then the product list closes and the
            // instrument list opens for that product, so handlers run before the second list
            // appears.
            SendSelectProduct(product);
            productDropdown.Close();
            instrumentDropdown.ShowDropDown(product);
        }

        /// <summary>
        /// 当合约选择发生时，下拉选择关闭
        /// </summary>
        /// <param name="instrument"></param>
        void instrumentDropdown_OnSelectedInstrument(KNInstrumentField instrument)
        {
            // The text is written through ShowText so that TextChanged does not reopen the
            // instrument list for the text that was just chosen.
            ShowText = instrument.szInstrumentID;
            SendSelectInstrument(instrument);
            // Selecting all the text means the next keystroke replaces the chosen ID instead of
            // appending to it, and focus comes back to the text box in case the click moved it to
            // the list.
            SelectedAllText();
            txtBoxShow.Focus();
            isFocus = true;
        }

        #region 绑定在文本框上的相关事件
        //当文本框获得焦点
        void txtBoxShow_Enter(object sender, EventArgs e)
        {
            this.isFocus = true;
        }

        /// <summary>
        /// txt失去焦点相关的事件
        /// </summary>
        void txtBoxShow_LostFocus(object sender, EventArgs e)
        {
            // A list that holds focus stays open. Clicking into a list moves focus there, and
            // closing it at that moment would lose the selection in progress.
            this.isFocus = false;
            if (productDropdown.Visible && !productDropdown.ContainsFocus)
            {
                productDropdown.Close();
            }
            if (instrumentDropdown.Visible && !instrumentDropdown.ContainsFocus)
            {
                instrumentDropdown.Close();
            }
        }

        void txtBoxShow_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are marked handled only while a list is open, so with no list open the text
            // box's default handling runs for keys passed on to the host.
            e.Handled = productDropdown.Visible || instrumentDropdown.Visible;
            // KeyData includes the modifiers, so Shift+Down or Ctrl+Enter match none of these
            // branches and go to the host through the final else.
            if (e.KeyData == Keys.Down || e.KeyData == Keys.Right)
            {
                if (productDropdown.Visible)
                {
                    productDropdown.MoveSelectItem(true);
                }
                else if (instrumentDropdown.Visible)
                {
                    instrumentDropdown.MoveSelectItem(true);
                }
                else
                {
                    SendKeyDown(this, e);
                }
            }
            else if (e.KeyData == Keys.Up || e.KeyData == Keys.Left)
            {
                if (productDropdown.Visible)
                {
                    productDropdown.MoveSelectItem(false);
                }
                else if (instrumentDropdown.Visible)
                {
                    instrumentDropdown.MoveSelectItem(false);
                }
                else
                {
                    SendKeyDown(this, e);
                }
            }
            else if (e.KeyData == Keys.Enter)
            {
                // Enter commits the highlighted item through the visible list's own OnPressEnter,
                // which then reaches the selection handlers above.
                if (productDropdown.Visible)
                {
                    productDropdown.OnPressEnter();
                }
                else if (instrumentDropdown.Visible)
                {
                    instrumentDropdown.OnPressEnter();
                }
                else
                {
                    SendKeyDown(this, e);
                }
            }
            else
            {
                // Other keys are forwarded even while a list is open; e.Handled is already true in
                // that case, so the host sees them as handled.
                SendKeyDown(this, e);

            }
        }

        void txtBoxShow_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up and key-press events are forwarded directly with this control as the sender
            // and are not routed to the lists.
            if (OnTextKeyUp != null)
            {
                OnTextKeyUp(this, e);
            }
        }

        void txtBoxShow_MouseDown(object sender, MouseEventArgs e)
        {
            // The host is notified before the toggle and before the outside-click hooks are
            // attached.
            SendMouseClick(this, e);
            BoundEvents();
            // Only one list changes per press: an open list closes, and only when neither list is
            // visible does the full product list open.
            if (productDropdown.Visible)
            {
                productDropdown.Close();
            }
            else if (instrumentDropdown.Visible)
            {
                instrumentDropdown.Close();
            }
            else
                productDropdown.ShowDropDown();
        }

        void txtBoxShow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (OnTextKeyPress != null)
            {
                OnTextKeyPress(this, e);
            }
        }

        /// <summary>
        /// 文本框的Text属性发送改变时，首先触发用户的控件TextChanged函数
        /// 同时搜索符合的合约集合，并弹出下拉菜单
        /// </summary>
        void txtBoxShow_TextChanged(object sender, EventArgs e)
        {
            // showText is updated and the host is notified before the showSelectText check, so the
            // host hears every change, including changes made from code.
            showText = txtBoxShow.Text;
            if (OnTextValueChanged != null) OnTextValueChanged(this, e);

            if (showSelectText) return;

            // The product list closes first, so that only the instrument list, filtered by the
            // current text, is shown; empty text is passed through as well.
            if (productDropdown.Visible)
            {
                productDropdown.Close();
            }

            BoundEvents();
            instrumentDropdown.ShowDropDown(txtBoxShow.Text);

        }
        #endregion

        /// <summary>
        /// 绘制控件
        /// </summary>
        private void KnUserTextBox_Paint(object sender, PaintEventArgs e)
        {
            this.txtBoxShow.BackColor = style.KnUserTextBoxStyle.TextBackColor;
            // The whole control is cleared to the text background color, and then the rounded
            // border is drawn over it.
            e.Graphics.Clear(style.KnUserTextBoxStyle.TextBackColor);
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// 绘制边界
        /// </summary>
        /// <param name="g">需要绘制的图形</param>
        private void DrawBorder(Graphics g)
        {
            // This is the same color rule as IniControlShow, applied again on every paint so that
            // a later change to the parent's color is picked up.
            if (this.Parent != null)
            {
                this.BackColor = this.Parent.BackColor;
                this.style.KnUserTextBoxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else
            {
                this.BackColor = this.style.KnUserTextBoxStyle.ControlBackColor;
            }
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // For a 100 by 24 control the outline rectangle is 98 by 23 with a corner radius of 2,
            // which keeps the right and bottom strokes inside the client area.
            PointF[] points = KNDrawLibrary.GetRoundedRectangle(
                new Rectangle(0, 0, this.Width - 2, this.Height - 1), 2);

            //绘制区域
            g.FillPolygon(new SolidBrush(style.KnUserTextBoxStyle.TextBackColor), points);
            // The polygon is filled first and then outlined, so the border line stays on top of
            // the fill.
            g.DrawLines(new Pen(style.KnUserTextBoxStyle.TextBorderColor), points);
        }

        void KnUserTextBox_ParentChanged(object sender, EventArgs e)
        {
            // Keeps BackColor and the style's ControlBackColor matching whichever parent the
            // control is moved to.
            if (this.Parent != null)
            {
                this.BackColor = this.Parent.BackColor;
                this.style.KnUserTextBoxStyle.ControlBackColor = this.Parent.BackColor;
            }
            else
            {
                this.BackColor = this.style.KnUserTextBoxStyle.ControlBackColor;
            }
        }

        /// <summary>
        /// 将文本框的聚焦状态设置为true
        /// </summary>
        void KnUserTextBox_Click(object sender, EventArgs e)
        {
            isFocus = true;
        }

        /// <summary>
        /// 将文本框的聚焦状态设置为true
        /// </summary>
        void txtBoxShow_Click(object sender, EventArgs e)
        {
            isFocus = true;
        }

        #region 绑定父窗体的鼠标事件
        void BoundEvents()
        {
            // Controls added to the form after this first call are not hooked, so clicks on them
            // do not close the lists.
            if (!firstOpen) return;
            firstOpen = false;

            // The handler is attached to the top-level control found and to every descendant, so a
            // press anywhere on the form can close the lists.
            Control control = getParent(this);
            control.MouseDown += new MouseEventHandler(control_MouseDown);
            BoundEvent(control);
        }
        #endregion

        #region 窗体失去焦点的时候，将焦点带到收起的控件上
        /// <summary>
        /// 窗体失去焦点的时候，将焦点带到收起的控件上
        /// </summary>
        void KnUserDropDown_Deactivate(object sender, EventArgs e)
        {
            isFocus = false;
            if (productDropdown.Visible && !productDropdown.ContainsFocus) productDropdown.Close();
            if (instrumentDropdown.Visible && !instrumentDropdown.ContainsFocus) instrumentDropdown.Close();
        }

        /// <summary>
        /// 获得最上的父亲对象
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private Control getParent(Control c)
        {
            // The walk goes up until it reaches a Form or a control with no parent. A control not
            // yet placed on a form returns the highest ancestor it has, or itself.
            while (!(c is Form))
            {
                if (c.Parent == null) return c;
                else c = c.Parent;
            }
            return c;
        }

        /// <summary>
        /// 绑定控件或者窗体的事件
        /// </summary>
        /// <param name="control"></param>
        void BoundEvent(Control control)
        {
            // Traversal is depth first. This control is skipped along with its own children, so
            // presses on its text box are handled by txtBoxShow_MouseDown and do not close the
            // lists.
            foreach (Control i in control.Controls)
            {
                if (i == this) continue;
                i.MouseDown += new MouseEventHandler(control_MouseDown);
                if (i.Controls.Count != 0) BoundEvent(i);
            }
        }

        //关闭下拉列表
        void control_MouseDown(object sender, MouseEventArgs e)
        {
            // A list that holds focus is left open, which is the same rule used on lost focus.
            isFocus = false;
            if (productDropdown.Visible && !productDropdown.ContainsFocus) productDropdown.Close();
            if (instrumentDropdown.Visible && !instrumentDropdown.ContainsFocus) instrumentDropdown.Close();
        }
        #endregion

        #region 触发用户定义的事件
        //触发用户定义的选择事件
        void SendSelectProduct(KNDtSrvProductField product)
        {
            // Each helper returns early when no handler is attached.
            if (OnSelectProduct == null) return;
            OnSelectProduct(product);
        }

        //触发用户定义的选择事件
        void SendSelectInstrument(KNInstrumentField instrument)
        {
            if (OnSelectInstrument == null) return;
            OnSelectInstrument(instrument);
        }

        //触发按下键盘事件
        void SendKeyDown(object sender, KeyEventArgs e)
        {
            // The host receives this control as the sender regardless of the sender passed in;
            // SendMouseClick forwards the sender it is given, which its caller sets to this.
            if (OnTextKeyDown == null) return;
            OnTextKeyDown(this, e);
        }

        void SendMouseClick(object sender, MouseEventArgs e)
        {
            if (OnMouseClick == null) return;
            OnMouseClick(sender, e);
        }

        #endregion

        void txtBoxShow_MouseWheel(object sender, MouseEventArgs e)
        {
            // The raw wheel delta, usually a multiple of 120 per notch, goes only to the visible
            // list, and nothing is forwarded to the host when no list is open.
            if (productDropdown.Visible)
            {
                productDropdown.SetMouseWheel(e.Delta);
            }
            else if (instrumentDropdown.Visible)
            {
                instrumentDropdown.SetMouseWheel(e.Delta);
            }
        }

    }
}
