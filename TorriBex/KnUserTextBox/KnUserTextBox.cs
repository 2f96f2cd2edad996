/*
 * A UserControl that wraps a borderless TextBox inside a painted rounded rectangle, taking its
 * colors, font and alignment from a KnUserTextBoxStyle, with a transparent Label placed inside the
 * TextBox as a watermark. ShowText and the inner TextBox stay in step both ways: the setter writes
 * into the TextBox, and the TextBox's TextChanged handler writes back through ShowText, which also
 * decides whether the watermark shows. Key, click and text-change events of the inner TextBox are
 * raised again through this control's own events, with the control as sender. The Load handler
 * applies the style and attaches most of these handlers, so text set before Load raises no
 * OnTextValueChanged. Focus is tracked by a flag that clicks set and the inner TextBox's LostFocus
 * clears, and Focused reports that flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DorriVik.BravaTor;
using DorriVik;

namespace TorriBex.KnUserTextBox
{
    /// <summary>
    /// 自定义控件,使用方法和TextBox相似，自定义了控件的边框、背景色、文本框的背景色字体颜色
    /// </summary>
    public partial class KnUserTextBox : UserControl
    {
        /// <summary>
        /// Replaced by SetTextBoxStyle. DrawBorder reads its colors on every paint, but the inner
        /// TextBox's colors, font and alignment change only when IniControlShow runs.
        /// </summary>
        public KnUserTextBoxStyle textBoxStyle = new KnUserTextBoxStyle();

        #region 事件
        /// <summary>
        /// 代理键盘 keydown 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void TextKeyDown(object sender, KeyEventArgs e);
        /// <summary>
        /// 文本框下的keydown 事件
        /// </summary>
        public event TextKeyDown OnTextKeyDown;

        /// <summary>
        /// 代理鼠标 MouseClick事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void UserMouseClick(object sender, MouseEventArgs e);
        /// <summary>
        /// 鼠标 MouseClick事件
        /// </summary>
        public event UserMouseClick OnMouseClick;

        /// <summary>
        /// 代理文本值得改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void TextValueChanged(object sender, EventArgs e);
        /// <summary>
        /// 文本值的改变的事件
        /// </summary>
        public event TextValueChanged OnTextValueChanged;

        /// <summary>
        /// Raised from txtBoxShow_KeyPress with the same KeyPressEventArgs, so a subscriber that
        /// sets Handled or changes KeyChar affects what the inner TextBox receives.
        /// </summary>
        public delegate void TextKeyPress(object sender, KeyPressEventArgs e);
        public event TextKeyPress OnTextKeyPress;
        #endregion 事件

        /// <summary>
        /// 控件的名称，唯一标识
        /// </summary>
        private string name = "";
        /// <summary>
        /// Declared without override, so it hides Control.Name: code that sees the control as
        /// KnUserTextBox, including the this.Name assignment in InitializeComponent, reads and
        /// writes this field, while code holding a Control reference uses the base property.
        /// </summary>
        public string Name
        {
            set
            {
                name = value;
            }
            get
            {
                return name;
            }
        }

        /// <summary>
        /// 获得或设置文本框是否显示边框
        /// </summary>
        private bool isShowBorder = true;
        /// <summary>
        /// Read only by DrawBorder, so a change shows at the next paint and does not repaint by
        /// itself.
        /// </summary>
        public bool IsShowBorder
        {
            get { return isShowBorder; }
            set { isShowBorder = value; }
        }

        /// <summary>
        /// 文本框的显示的值
        /// </summary>
        private string showText = "";
        /// <summary>
        /// 文本框的显示的值
        /// </summary>
        [Category("外观")]
        [Description("获得或设置文本框的显示文本")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                // An empty value shows the watermark only when the inner TextBox is not focused,
                // so clearing the text while the user edits does not put the hint over the caret.
                // The visibility here ignores WaterTextShow; with that flag off, the WaterText
                // setter keeps the label text empty.
                if (value != string.Empty)
                    lblwaterText.Visible = false;
                else if (!this.txtBoxShow.Focused)
                    lblwaterText.Visible = true;
                showText = value;
                // Once Load has wired TextChanged, a change of text here raises
                // txtBoxShow_TextChanged, which calls back into this setter with the TextBox's
                // text and then raises OnTextValueChanged, so setting ShowText from code also
                // notifies subscribers.
                this.txtBoxShow.Text = value;
            }
        }

        /// <summary>
        /// 设置水印是否显示
        /// </summary>
        private bool waterTextShow = false;
        /// <summary>
        /// 设置水印是否显示
        /// </summary>
        [Category("外观")]
        [Description("设置是否显示水印")]
        public bool WaterTextShow
        {
            // Consulted only by the WaterText setter, so it must be set before WaterText; turning
            // it on later does not bring back a hint that was already cleared.
            get { return waterTextShow; }
            set { waterTextShow = value; }
        }
        /// <summary>
        /// 设置水印的文本，设置自动再显不
        /// </summary>
        private readonly Label lblwaterText = new Label();
        /// <summary>
        /// With WaterTextShow off, the setter empties and hides the label, so after WaterText =
        /// "Search" the getter returns an empty string.
        /// </summary>
        [Category("外观")]
        [Description("设置或者获取水印文本")]
        public string WaterText
        {
            get { return this.lblwaterText.Text; }
            set {
                if (this.waterTextShow)
                    this.lblwaterText.Text = value;
                else
                {
                    this.lblwaterText.Text = "";
                    this.lblwaterText.Visible = false;
                }
            }
        }

        /// <summary>
        /// 获得或设置文本框是否只读
        /// </summary>
        private bool readOnly = false;
        /// <summary>
        ///  设置文本框是否只读
        /// </summary>
        [Category("外观")]
        [Description("获得或设置文本框是否只读")]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                this.txtBoxShow.ReadOnly = value;
            }
        }


        /// <summary>
        /// 设置密码显示为暗码
        /// </summary>
        private char passWordChar = '\0';
        /// <summary>
        /// 设置密码显示为暗码
        /// </summary>
         [Category("外观")]
        [Description("设置密码显示为暗码")]
        public char PassWordChar
        {
            // The default '\0' leaves the TextBox showing plain text; any other character masks
            // each typed character.
            get { return passWordChar; }
            set
            {
                passWordChar = value;
                txtBoxShow.PasswordChar = value;
            }
        }

        /// <summary>
        /// 文本框的输入的语言
        /// </summary>
        public ImeMode Imemode
        {
            // Goes straight to the inner TextBox, as SetImeMode does; the designer starts it at
            // ImeMode.Off.
            get { return this.txtBoxShow.ImeMode; }
            set { this.txtBoxShow.ImeMode = value; }
        }

        /// <summary>
        /// Set by a click on the control or the inner TextBox and cleared when the TextBox loses
        /// focus; entering by Tab does not set it.
        /// </summary>
        private bool isFouse = false;
        [Category("外观")]
        [Description("获得或设置文本框是否只读")]
        public bool IsFouse
        {
            get { return isFouse; }
            set { isFouse = value; }
        }
        /// <summary>
        /// 设置语言
        /// </summary>
        /// <param name="mode"></param>
        public void SetImeMode(ImeMode mode)
        {
            this.txtBoxShow.ImeMode = mode;
        }
        /// <summary>
        /// 改写文本框是否含有焦点，供鼠标单击事件判断用
        /// </summary>
        public override bool Focused
        {
            // Reports the click-tracked flag instead of real keyboard focus, so after tabbing in
            // this stays false until a click.
            get
            {
                return IsFouse;
            }
        }
        /// <summary>
        /// 配置界面样式
        /// </summary>
        /// <param name="style"></param>
        public void SetTextBoxStyle(KnUserTextBoxStyle style)
        {
            textBoxStyle = style;
            // Reapplies the new style and draws the border at once instead of waiting for a paint.
            IniControlShow();
        }
        /// <summary>
        /// 设置文本焦点末班
        /// </summary>
        /// <param name="startLength"></param>
        /// <param name="length"></param>
        public void SetSelect(int startLength,int length)
        {
            // Bounds are checked against ShowText, which TextChanged keeps equal to the TextBox
            // text. With "abcdef", SetSelect(2, 3) selects "cde", while SetSelect(4, 3) needs 7
            // characters and does nothing.
            if (length < 0)
            {
                return;
            }
            if (this.ShowText.Length < startLength + length)
            {
                return;
            }
            this.txtBoxShow.Select(startLength, length);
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
            // With AutoSize on, any requested height becomes 23: SetBounds(0, 0, 200, 40) gives a
            // 200×23 control, width untouched.
            if (this.AutoSize)
            {
                base.SetBoundsCore(x, y, width, 23, specified);
            }
            else
                base.SetBoundsCore(x, y, width, height, specified);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            // The label is sized from the outer control but lives inside the TextBox; a vertical
            // scroll bar gets 20 px of room, otherwise 5. A 149-wide control gives a 144-wide
            // label.
            if (this.txtBoxShow.Multiline && (this.txtBoxShow.ScrollBars == ScrollBars.Vertical
                || this.txtBoxShow.ScrollBars == ScrollBars.Both ))
                this.lblwaterText.Width = this.Width - 20;
            else
                this.lblwaterText.Width = this.Width - 5;
            this.lblwaterText.Height = this.Height - 5;
        
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 文本框的焦点获得，用于隐藏水印文本框
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            // Entering hides the hint regardless of text so typing starts on a clean field.
            this.lblwaterText.Visible = false;
            base.OnEnter(e);
        }
        /// <summary>
        /// 文本框的焦点损失用于判断是否需要显示水印文本框
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            // Checks the field that TextChanged keeps current; the hint returns only when the text
            // is empty.
            if (this.showText == string.Empty)
                this.lblwaterText.Visible = true;
            base.OnLeave(e);
        }

        public KnUserTextBox()
        {
            // The label goes into the TextBox's own Controls, not the UserControl's, so it draws
            // over the text area; being disabled, it paints its text grayed.
            InitializeComponent();
            this.lblwaterText.BorderStyle = BorderStyle.None;
            this.lblwaterText.Enabled = false;
            this.lblwaterText.BackColor = Color.Transparent;
            this.lblwaterText.AutoSize = false;
            this.lblwaterText.Top = 2;
            this.lblwaterText.Left =2;
            this.lblwaterText.Font = KnFontHelper.GetFont(new string[] { "宋体", "12" });
            this.txtBoxShow.Controls.Add(lblwaterText);
            // Wired in the constructor, unlike KeyDown, KeyPress and TextChanged, which wait for
            // Load.
            this.txtBoxShow.MouseClick += new MouseEventHandler(this.txtBoxShow_MouseClick);

        }

      
        private void KnUserTextBox_Load(object sender, EventArgs e)
        {
           
            // Style is applied before the TextChanged hook is attached, so nothing here raises
            // OnTextValueChanged.
            IniControlShow();
            this.Paint+=new PaintEventHandler(KnUserTextBox_Paint);
            this.txtBoxShow.TextChanged += new EventHandler(txtBoxShow_TextChanged);
            this.txtBoxShow.KeyDown += new KeyEventHandler(txtBoxShow_KeyDown);
            this.txtBoxShow.KeyPress += new KeyPressEventHandler(txtBoxShow_KeyPress);
            this.txtBoxShow.LostFocus += new EventHandler(txtBoxShow_LostFocus);
          
        }

        
         /// <summary>
         /// The only place the focus flag is cleared.
         /// </summary>
         void txtBoxShow_LostFocus(object sender, EventArgs e)
        {
            isFouse = false;
        }

        /// <summary>
        /// Places the inner TextBox with a 6 px margin each side (a 149-wide control gives a
        /// 137-wide TextBox at (6, 3)) and maps the style's alignment; any GridColumnAlignment
        /// other than Left, Middle or Right leaves the current alignment.
        /// </summary>
        private void IniControlShow()
        {
            this.BackColor = textBoxStyle.ControlBackColor;
            txtBoxShow.BackColor = textBoxStyle.TextBackColor;
            txtBoxShow.ForeColor = textBoxStyle.TextForeColor;
            txtBoxShow.Font = textBoxStyle.TextFont;
            txtBoxShow.Location = new Point(6, 3);
            txtBoxShow.Width = this.Width - 12;
            if (this.textBoxStyle.TextAlign == GridColumnAlignment.Left)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Left;
            else if (textBoxStyle.TextAlign == GridColumnAlignment.Middle)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Center;
            else if (textBoxStyle.TextAlign == GridColumnAlignment.Right)
                this.txtBoxShow.TextAlign = HorizontalAlignment.Right;
            DrawBorder(this.CreateGraphics());
        }

        private void txtBoxShow_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key is left unhandled before the subscriber runs; a subscriber can set Handled
            // to true.
            e.Handled = false;
            if (this.OnTextKeyDown != null)
            {
                this.OnTextKeyDown(this, e);
            }
        } 
        /// <summary>
        /// Coordinates in e are relative to the inner TextBox, not to this control, even though the
        /// sender passed on is this control.
        /// </summary>
        private void txtBoxShow_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.OnMouseClick == null)
                return;
            this.OnMouseClick(this, e);
        }
        private void txtBoxShow_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.OnTextKeyPress != null)
            {
                this.OnTextKeyPress(this, e);
            }
        }
        private void txtBoxShow_TextChanged(object sender, EventArgs e)
        {
          // Routing through ShowText keeps showText and the watermark state in step with what the
          // user typed before subscribers are told.
          ShowText = txtBoxShow.Text;
            if (OnTextValueChanged == null)
                return;
            this.OnTextValueChanged(this, e);
        }
        private void KnUserTextBox_Paint(object sender, PaintEventArgs e)
        {
            DrawBorder(e.Graphics);

        }
        /// <summary>
        /// Clears the whole surface with ControlBackColor, then fills a rounded rectangle in
        /// TextBackColor so the borderless TextBox blends into it; for a 149×49 control the
        /// rectangle is 147×48 with radius 2. The outline is drawn over the fill only when
        /// IsShowBorder is true.
        /// </summary>
        private void DrawBorder(Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.Clear(textBoxStyle.ControlBackColor);
            PointF[] borderPoints = KNDrawLibrary.GetRoundedRectangle(new RectangleF(0, 0, this.Width - 2, this.Height-1), 2F);
            g.FillPolygon(new SolidBrush(textBoxStyle.TextBackColor), borderPoints);
            if (isShowBorder)
            {
                g.DrawLines(new Pen(textBoxStyle.TextBorderColor), borderPoints);
            }

        }

        /// <summary>
        /// A click on the padding around the TextBox counts as focus as well.
        /// </summary>
        private void KnUserTextBox_Click(object sender, EventArgs e)
        {
            isFouse = true;
        }

        private void txtBoxShow_Click(object sender, EventArgs e)
        {
            isFouse = true;
        }

       


    }
}
