using System;

namespace TorriBex.KnSearchTextBox
{
    /// <summary>
    /// 封装TextBox
    /// </summary>
    public class KnSearchTextBox : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        #region 
        /// <summary>
        /// 搜索框的图片
        /// </summary>
        private System.Drawing.Image searchImage = null;
        public System.Drawing.Image SearchImage
        {
            get { return searchImage; }
            set
            {
                searchImage = value;
                if (isLoad)
                {
                    DrawBorder(CreateGraphics());
                }
            }
        }
        /// <summary>
        /// 选中的搜索框图片
        /// </summary>
        private System.Drawing.Image selectSearchImage = null;
        public System.Drawing.Image SelectSearchImage
        {
            get { return selectSearchImage; }
            set
            {
                selectSearchImage = value;
                if (isLoad)
                {
                    DrawBorder(CreateGraphics());
                }
            }
        }

        #endregion

        #region KnSearchTextBox 事件

        public delegate void TextValueChanged(object sender, EventArgs e);
        public event TextValueChanged OnTextValueChanged;

        public delegate void TextKeyDown(Object sender, System.Windows.Forms.KeyEventArgs e);
        public event TextKeyDown OnTextKeyDown;

        public delegate void UserMouseClick(object sender, System.Windows.Forms.MouseEventArgs e);
        public event UserMouseClick OnMouseClick;

        public delegate void TextKeyPress(Object sender, System.Windows.Forms.KeyPressEventArgs e);
        public event TextKeyPress OnTextKeyPress;
        #endregion

        #region KnSearchTextBox属性

        private System.Windows.Forms.TextBox txtBoxShow;
        public DorriVik.BravaTor.KnSearchTextBoxStyle style = new DorriVik.BravaTor.KnSearchTextBoxStyle();
        private readonly System.Windows.Forms.Label lblwaterText = new System.Windows.Forms.Label();
        /// <summary>
        /// 是否加载
        /// </summary>
        private bool isLoad = false;
        /// <summary>
        /// 是否显示边框
        /// </summary>
        private bool isShowBorder = true;
        public bool IsShowBorder
        {
            get { return isShowBorder; }
            set { isShowBorder = value; }
        }

        /// <summary>
        /// 搜索框的显示文字
        /// </summary>
        private string showText = "";
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("获得或设置文本框的显示文本")]
        public string ShowText
        {
            get { return showText; }
            set
            {
                if (value != string.Empty)
                    lblwaterText.Visible = false;
                else if (!txtBoxShow.Focused)
                    lblwaterText.Visible = true;
                showText = value;
                txtBoxShow.Text = value;
            }
        }
        /// <summary>
        /// 水印是否显示
        /// </summary>
        private bool waterTextShow = false;
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("设置是否显示水印")]
        public bool WaterTextShow
        {
            get
            {
                return waterTextShow;
            }
            set
            {
                waterTextShow = value;
            }
        }

        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("设置或者获取水印文本")]
        public string WaterText
        {
            get
            {
                return lblwaterText.Text;
            }
            set
            {
                if (waterTextShow)
                    lblwaterText.Text = value;
                else
                {
                    lblwaterText.Text = "";
                    lblwaterText.Visible = false;
                }
            }
        }

        /// <summary>
        /// 该文本框是否是只读的
        /// </summary>
        private bool readOnly = false;
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("获得或设置文本框是否只读")]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                txtBoxShow.ReadOnly = value;
            }
        }
        /// <summary>
        /// 密码显示属性
        /// </summary>
        private char passWordChar = '\0';
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("设置密码显示为暗码")]
        public char PassWordChar
        {

            get { return passWordChar; }
            set
            {
                passWordChar = value;
                txtBoxShow.PasswordChar = value;
            }
        }

        public System.Windows.Forms.ImeMode Imemode
        {
            get
            {
                return txtBoxShow.ImeMode;
            }
            set
            {
                txtBoxShow.ImeMode = value;
            }
        }

        private bool isFouse = false;
        [System.ComponentModel.Category("外观")]
        [System.ComponentModel.Description("获得或设置文本框是否只读")]
        public bool IsFouse
        {
            get { return isFouse; }
            set { isFouse = value; }
        }
        public override bool Focused
        {
            get
            {
                return IsFouse;
            }
        }

        #endregion

        public KnSearchTextBox()
        {
            InitializeComponent();
            lblwaterText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblwaterText.Enabled = false;
            lblwaterText.BackColor = System.Drawing.Color.Transparent;
            lblwaterText.AutoSize = false;

            lblwaterText.Top = 2;
            lblwaterText.Left = 2;
            lblwaterText.Font = DorriVik.KnFontHelper.GetFont(new string[] { "宋体", "12" });
            this.txtBoxShow.Controls.Add(this.lblwaterText);
            this.txtBoxShow.MouseClick += new System.Windows.Forms.MouseEventHandler(txtBoxShow_MouseClick);
        }

        #region KnSearchTextBox 公共方法
        public void SetImeMode(System.Windows.Forms.ImeMode mode)
        {
            txtBoxShow.ImeMode = mode;
        }
        public void SetTextBoxStyle(DorriVik.BravaTor.KnSearchTextBoxStyle style)
        {
            this.style = style;
            IniControlShow();
        }

        public void SetSelect(int startLength, int length)
        {
            if (length < 0)
            {
                return;
            }
            if (ShowText.Length < startLength + length)
            {
                return;
            }
            txtBoxShow.Select(startLength, length);
        }
        #endregion

        #region KnSearchTextBox 保护方法

        protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            if (this.AutoSize)
            {
                base.SetBoundsCore(x, y, width, 23, specified);
            }
            else base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (txtBoxShow.Multiline && (txtBoxShow.ScrollBars == System.Windows.Forms.ScrollBars.Vertical || txtBoxShow.ScrollBars == System.Windows.Forms.ScrollBars.Both))
                lblwaterText.Width = this.Width - 30;
            else
                lblwaterText.Width = this.Width - 30;

            lblwaterText.Height = this.Height - 5;

            base.OnSizeChanged(e);
        }
        protected override void OnEnter(EventArgs e)
        {
            lblwaterText.Visible = false;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            if (showText == string.Empty)
                lblwaterText.Visible = true;
            base.OnLeave(e);
        }
        #endregion

        #region KnSearchTextBox 私有方法


        void KnSearchTextBox_Load(object sender, EventArgs e)
        {
            IniControlShow();
            this.Paint += new System.Windows.Forms.PaintEventHandler(KnSearchTextBox_Paint);
            txtBoxShow.TextChanged += new EventHandler(txtBoxShow_TextChanged);
            txtBoxShow.KeyDown += new System.Windows.Forms.KeyEventHandler(txtBoxShow_KeyDown);
            txtBoxShow.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtBoxShow_KeyPress);
            txtBoxShow.LostFocus += new EventHandler(txtBoxShow_LostFocus);
            txtBoxShow.GotFocus += new EventHandler(txtBoxShow_Click);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(KnSearchTextBox_MouseMove);
            this.MouseLeave += new EventHandler(KnSearchTextBox_MouseLeave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(KnSearchTextBox_MouseDown);
            isLoad = true;
        }

        void txtBoxShow_LostFocus(object sender, EventArgs e)
        {
            isFouse = false;
        }
        /// <summary>
        /// 显示控件
        /// </summary>
        private void IniControlShow()
        {
            txtBoxShow.BackColor = style.TextBackColor;
            txtBoxShow.ForeColor = style.TextForeColor;
            txtBoxShow.Font = style.TextFont;
            txtBoxShow.Location = new System.Drawing.Point(6, 7);
            txtBoxShow.Width = this.Width - 30;
            if (style.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Left)
                txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            else if (style.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Middle)
                txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            else if (style.TextAlign == DorriVik.BravaTor.GridColumnAlignment.Right)
                txtBoxShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        }

        private void txtBoxShow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = false;
            if (OnTextKeyDown != null)
            {
                OnTextKeyDown(this, e);
            }
        }

        private void txtBoxShow_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        private void txtBoxShow_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (OnTextKeyPress != null)
            {
                OnTextKeyPress(this, e);
            }

        }

        void txtBoxShow_TextChanged(object sender, EventArgs e)
        {
            ShowText = txtBoxShow.Text;
            if (OnTextValueChanged != null)
                OnTextValueChanged(this, e);
        }
        void KnSearchTextBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawBorder(e.Graphics);
        }

        /// <summary>
        /// 绘制背景边框
        /// </summary>
        /// <param name="g"></param>
        private void DrawBorder(System.Drawing.Graphics g)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.SetClip(this.DisplayRectangle);
            g.Clear(style.ControlBackColor);
            System.Drawing.PointF[] pts = DorriVik.KNDrawLibrary.GetRoundedRectangle(new System.Drawing.Rectangle(0, 0, this.Width - 1, this.Height - 1), 2);
            g.FillPolygon(new System.Drawing.SolidBrush(style.TextBackColor), pts);
            if (isShowBorder)
            {
                g.DrawLines(new System.Drawing.Pen(style.TextBorderColor), pts);
                g.DrawLines(new System.Drawing.Pen(style.TextBorderColor), pts);
            }
            DrawImage(g);
        }

        private void DrawImage(System.Drawing.Graphics g)
        {
            System.Drawing.Image img = isMouseInImage ? selectSearchImage : searchImage;
            if (img == null)
            {
                return;
            }
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(this.Width - img.Width - 5, (this.Height - img.Height) / 2, img.Width, img.Height);
            g.SetClip(r);
            g.Clear(style.TextBackColor);
            g.DrawImage(img, r);
        }

        /// <summary>
        /// 搜索框textbox单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtBoxShow_Click(object sender, EventArgs e)
        {
            isFouse = true;
        }

        /// <summary>
        /// 控件单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KnSearchTextBox_Click(object sender, EventArgs e)
        {
            isFouse = true;
        }
        void KnSearchTextBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (selectSearchImage == null)
            {
                return;
            }
            if (e.X < this.Width - selectSearchImage.Width - 10)
            {
                return;
            }
            if (isMouseInImage)
            {
                return;
            }
            isMouseInImage = true;
            DrawImage(this.CreateGraphics());
        }

        private bool isMouseInImage = false;
        /// <summary>
        /// 鼠标离开控件监听事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KnSearchTextBox_MouseLeave(object sender, EventArgs e)
        {
            if (!isMouseInImage)
            {
                return;
            }
            isMouseInImage = false;
            DrawImage(this.CreateGraphics());
        }
        /// <summary>
        /// 鼠标点击控件监听事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void KnSearchTextBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Drawing.Image img = isMouseInImage ? selectSearchImage : searchImage;
            if (img == null)
            {
                return;
            }
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(this.Width - img.Width - 5, (this.Height - img.Height) / 2, img.Width, img.Height);
            if (r.Contains(e.Location) && OnMouseClick != null)
                OnMouseClick(sender, e);
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtBoxShow = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtBoxShow
            // 
            this.txtBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxShow.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBoxShow.ImeMode = System.Windows.Forms.ImeMode.Off;            
            this.txtBoxShow.Location = new System.Drawing.Point(0, 0);
            this.txtBoxShow.Name = "txtBoxShow";
            this.txtBoxShow.Size = new System.Drawing.Size(80, 18);
            this.txtBoxShow.TabIndex = 1;
            // 
            // KnSearchTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtBoxShow);
            this.Name = "KnSearchTextBox";
            this.Size = new System.Drawing.Size(165, 27);
            this.Load += new System.EventHandler(this.KnSearchTextBox_Load);
            this.Click += new System.EventHandler(this.KnSearchTextBox_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
