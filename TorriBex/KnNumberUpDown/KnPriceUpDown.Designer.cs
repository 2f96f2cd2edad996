namespace TorriBex.KnNumberUpDown
{
    public partial class KnPriceUpDown : System.Windows.Forms.UserControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtShow = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.SuspendLayout();
            // 
            // txtShow
            // 
            this.txtShow.BackColor = System.Drawing.Color.White;
            this.txtShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtShow.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtShow.Location = new System.Drawing.Point(1, 3);
            this.txtShow.Name = "txtShow";
            this.txtShow.Size = new System.Drawing.Size(180, 18);
            this.txtShow.TabIndex = 0;
            this.txtShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // KnPriceUpDown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.txtShow);
            this.Name = "KnPriceUpDown";
            this.Size = new System.Drawing.Size(200, 24);
            this.Load += new System.EventHandler(this.KnNumberUpDown_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Drawing.Point mouseDownPoint;
        private TorriBex.KnTextBox.KnOriginalText txtShow;
        /// <summary>
        /// 鼠标按下时 弹出菜单之前时 触发的事件
        /// </summary>
        public event MouseClickEvent OnMouseClickEvent;
        /// <summary>
        /// 选择按钮时触发的事件
        /// </summary>
        public event SelectPriceType OnSelectPriceType;
        /// <summary>
        /// 数值发生改变时 触发的事件
        /// </summary>
        public event TextValueChanged OnValueChanged;
        /// <summary>
        /// 输入数值有误时触发的事件
        /// </summary>
        public event ErrorImput OnErrorImput;
        /// <summary>
        /// 鼠标按下 选择价格时触发的委托
        /// </summary>
        public delegate void MouseClickEvent();
        /// <summary>
        /// 选择新的价格类型时 触发的委托
        /// </summary>
        /// <param name="prictType">选择的价格类型</param>
        public delegate void SelectPriceType(DorriVik.BravaTor.KNTPriceType prictType);
        /// <summary>
        /// 数值发生改变时 触发的委托
        /// </summary>
        public delegate void TextValueChanged();
        /// <summary>
        /// 输入数值有误时触发的事件
        /// </summary>
        public delegate void ErrorImput();
        private string stringFormat = "0";
        private int textRightMargin = 5;//文本框与右边的间距
        public string priceText = "0";
        public double data = 0;
        private int imageLocationX = 0;//右侧按钮 X坐标
        public bool isUpdate = false;
        DorriVik.BravaTor.KnNumberUpDownStyle style = new DorriVik.BravaTor.KnNumberUpDownStyle();
        DorriVik.BravaTor.KnUserMenuRenderer tsrMenu = new DorriVik.BravaTor.KnUserMenuRenderer();//右键菜单
        private System.Collections.Generic.Dictionary<string, DorriVik.BravaTor.KNTPriceType> priceTypes = new System.Collections.Generic.Dictionary<string, DorriVik.BravaTor.KNTPriceType>();
        private DorriVik.BravaTor.KNTPriceType priceType = DorriVik.BravaTor.KNTPriceType.LimitPrice;
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private bool isMouseDown = false;
        private bool isMouseInButton = false;
        KnPriceDropDown dropDown = new KnPriceDropDown();
        /// <summary>
        /// 获得或设置按下右侧按钮时是否弹出菜单以供选择
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ShowSelect
        {
            get { return showSelect; }
            set { showSelect = value; }
        }
        private bool showSelect = true;
        /// <summary>
        /// 获得或设置数字编辑框的最小变动数
        /// </summary>
        [System.ComponentModel.Category("行为"), System.ComponentModel.Description("获得或设置数字编辑框的最小变动数"), System.ComponentModel.DefaultValue(1.0)]
        public double Tick
        {
            get { return tick; }
            set
            {
                if (value == 0)
                {
                    tick = 1;
                }
                else
                {
                    tick = value;
                }
                stringFormat = DorriVik.KnFuncHelp.GetPriceFormat(tick);
            }
        }
        private double tick = 1.0;
        /// <summary>
        /// 获得或设置输入框限定的最小值
        /// </summary>
        [System.ComponentModel.Category("行为"), System.ComponentModel.Description("获得或设置输入框限定的最小值"), System.ComponentModel.DefaultValue(1)]
        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }
        private double minValue = 1.0;
        /// <summary>
        /// 获得或设置输入框限定的最大值
        /// </summary>
        [System.ComponentModel.Category("行为"), System.ComponentModel.Description("获得或设置输入框限定的最大值"), System.ComponentModel.DefaultValue(1)]
        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
        private double maxValue = 99999.0;
        /// <summary>
        /// 获得或设置是否限定为仅能输入数字
        /// </summary>
        [System.ComponentModel.Category("行为"), System.ComponentModel.Description("获得或设置是否限定为仅能输入数字"), System.ComponentModel.DefaultValue(false)]
        public bool LimitNumber
        {
            get { return limitNumber; }
            set { limitNumber = value; }
        }
        private bool limitNumber = false;

        private bool isFocus = false;
        /// <summary>
        /// 获得或设置 控件是否获得焦点
        /// </summary>
        public bool IsFocus
        {
            get { return isFocus; }
            set { isFocus = value; }
        }
        /// <summary>
        /// 获得或设置获得焦点时 是否选中所有的文本内容
        /// </summary>
        [System.ComponentModel.Category("行为"), System.ComponentModel.Description("获得焦点时 是否选中所有的文本内容"), System.ComponentModel.DefaultValue(false)]
        public bool SelectAllText
        {
            get { return selectAllText; }
            set { selectAllText = value; }
        }
        private bool selectAllText = false;

        public KnPriceUpDown()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// 设置数字编辑框样式
        /// </summary>
        public void SetNumberUpDownStyle(DorriVik.BravaTor.KnNumberUpDownStyle style)
        {
            this.style = style;
            this.BackColor = style.PnlBackColor;
            txtShow.SetBackColor(style.TextBackColor);
            txtShow.ForeColor = style.TextForeColor;
            txtShow.Font = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? style.NumberFont : style.TextFont;
            txtShow.Location = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2 + 0) : new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2);
            DrawImage(this.CreateGraphics());
        }
        /// <summary>
        /// 设置控件的样式
        /// </summary>
        public void SetDropDownStyle(DorriVik.BravaTor.KnDropDownStyle style)
        {
            dropDown.SetStyle(style);
        }
        /// <summary>
        /// 设置显示文本的对齐方式
        /// </summary>
        public void SetTextAlign(System.Windows.Forms.HorizontalAlignment align)
        {
            txtShow.TextAlign = align;
        }
        /// <summary>
        /// 设置最小变动数 及精度
        /// </summary>
        public void SetTick(double tick)
        {
            this.tick = tick;
            stringFormat = DorriVik.KnFuncHelp.GetPriceFormat(tick);
        }
        /// <summary>
        /// 制定显示文本
        /// </summary>
        public void SetShowText(string text)
        {
            txtShow.Text = text;
            priceText = txtShow.Text;
            txtShow.Font = style.TextFont;
        }
        /// <summary>
        /// 指定显示文本
        /// </summary>
        public void SetShowText(double text)
        {
            if (!DorriVik.KnFuncHelp.CheckDataValidity(text))
            {
                text = 0;
            }
            if (text > maxValue)
            {
                text = maxValue;
            }
            else if (text < minValue)
            {
                text = minValue;
            }
            txtShow.Text = text.ToString(stringFormat);
            txtShow.Font = style.NumberFont;
            priceText = txtShow.Text;
            data = text;
        }
        /// <summary>
        /// 设置价格类型 市价、限价等
        /// </summary>
        public void SetPriceType(DorriVik.BravaTor.KNTPriceType priceType, double price)
        {
            this.priceType = priceType;
            data = price;
            priceText = price.ToString();
            txtShow.Font = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? style.NumberFont : style.TextFont;
            txtShow.Location = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2 + 1) : new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2 + 1);
            if (priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice)
            {
                SetShowText(price);
            }
            else
            {
                SetShowText(DorriVik.KnEnumReflection.ReflectionPriceType(priceType));
            }
        }
        /// <summary>
        /// 设置价格类型 市价、限价等
        /// </summary>
        public void SetPriceType(DorriVik.BravaTor.KNTPriceType priceType)
        {
            if (OnSelectPriceType != null)
            {
                OnSelectPriceType(priceType);
            }
        }
        /// <summary>
        /// 由控件内部触发修改数值的操作
        /// </summary>
        /// <param name="plus">是否是加数值 true为加数值 false为减数值</param>
        public void ExecuteNumberChange(bool plus)
        {
            double d_value;
            if (!double.TryParse(txtShow.Text, out d_value))
            {
                d_value = data;
            }
            if (plus)
            {
                data = (d_value + tick > MaxValue ? MaxValue : d_value + tick);
                txtShow.Text = ((decimal)data).ToString(stringFormat);
            }
            else
            {
                data = (d_value - tick);
                data = data < MinValue ? MinValue : data;
                txtShow.Text = ((decimal)data).ToString(stringFormat);
            }
            SetSelect();
            bool isNormal = priceType != DorriVik.BravaTor.KNTPriceType.LimitPrice;
            priceType = DorriVik.BravaTor.KNTPriceType.LimitPrice;
            isUpdate = true;
            if (isNormal && OnSelectPriceType != null)
            {
                OnSelectPriceType(priceType);
            }
        }
        /// <summary>
        /// 设置控件是否获得光标
        /// </summary>
        /// <param name="isFocus">True 获得光标  False 丧失光标</param>
        public void SetFocus(bool isFocus)
        {
            this.isFocus = isFocus;
            if (isFocus)
            {
                txtShow.Focus();
                SetSelect();
            }
            else LeaveFocus();
        }
        /// <summary>
        /// 获得当前控件的价格类型
        /// </summary>
        public DorriVik.BravaTor.KNTPriceType GetPriceType()
        {
            return priceType;
        }

        /// <summary>
        /// 指定可选择的价格类型
        /// </summary>
        /// <param name="useType">可以被选择的价格类型</param>
        public void SetPriceType(System.Collections.Generic.Dictionary<string, DorriVik.BravaTor.KNTPriceType> useType)
        {
            priceTypes = useType;
            dropDown.ClearItems();
            foreach (System.Collections.Generic.KeyValuePair<string, DorriVik.BravaTor.KNTPriceType> key in priceTypes)
            {
                dropDown.AddItem(key.Key, key.Value);
            }
        }


        protected override void SetBoundsCore(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, 25, specified);
        }


        private void KnNumberUpDown_Load(object sender, System.EventArgs e)
        {
            dropDown.ParentCombox = this;
            dropDown.Width = this.Width;
            dropDown.SetWidth(this.Width);
            txtShow.SetBackColor(style.TextBackColor);
            txtShow.Text = ((decimal)data).ToString();
            txtShow.Font = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? style.NumberFont : style.TextFont;
            txtShow.Location = priceType == DorriVik.BravaTor.KNTPriceType.LimitPrice ? new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2 + 1) : new System.Drawing.Point(1, (this.Height - txtShow.Height) / 2 + 1);
            txtShow.Width = this.Width - style.ImageWidth - textRightMargin - 1;
            imageLocationX = txtShow.Width + txtShow.Location.X + textRightMargin;
            this.MouseDown += KnPriceUpDown_MouseDown;
            this.MouseUp += KnPriceUpDown_MouseUp;
            this.MouseMove += KnPriceUpDown_MouseMove;
            this.MouseLeave += KnPriceUpDown_MouseLeave;
            txtShow.KeyPress += txtShow_KeyPress;
            txtShow.TextChanged += txtShow_TextChanged;
            txtShow.Leave += txtShow_Leave;
            this.SizeChanged += KnPriceUpDown_SizeChanged;
            this.Paint += KnPriceUpDown_Paint;
            txtShow.MouseClick += txtShow_MouseClick;
            timer.Interval = 125;
            timer.Tick += timer_Tick;
            timer.Enabled = false;
        }

        private void KnPriceUpDown_SizeChanged(object sender, System.EventArgs e)
        {
            txtShow.Width = this.Width - style.ImageWidth - textRightMargin - 1;
            imageLocationX = txtShow.Width + txtShow.Location.X + textRightMargin;
            DrawImage(this.CreateGraphics());
        }
        private void txtShow_Leave(object sender, System.EventArgs e)
        {
            LeaveFocus();
            isMouseDown = false;
        }

        private void txtShow_TextChanged(object sender, System.EventArgs e)
        {
            priceText = txtShow.Text;
            if (priceType != DorriVik.BravaTor.KNTPriceType.LimitPrice) return;
            double d_text = 0;
            if (!double.TryParse(txtShow.Text, out d_text))
            {
            }
            else
            {
                if (d_text > maxValue)
                {
                    d_text = maxValue;
                    priceText = maxValue.ToString(stringFormat);
                    txtShow.Text = priceText;
                    SetSelect();
                }
                if (d_text < minValue && !txtShow.Focused)
                {
                    d_text = minValue;
                    priceText = minValue.ToString(stringFormat);
                    txtShow.Text = priceText;
                    SetSelect();
                }
                data = d_text;
                if (OnValueChanged != null)
                {
                    OnValueChanged();
                }
            }
        }
        private void txtShow_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!LimitNumber && priceType != DorriVik.BravaTor.KNTPriceType.LimitPrice)
            {
                //非仅限数字类型输入且价格是特定类型
                e.Handled = true;
                return;
            }
            if (!(!char.IsNumber(e.KeyChar) && e.KeyChar != 8) || e.KeyChar == '.')
            {
                e.Handled = false;
                return;
            }
            else e.Handled = true;
        }

        private void KnPriceUpDown_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool mouseInImage = e.Location.X > imageLocationX;
            if (isMouseInButton == mouseInImage) return;
            this.Cursor = mouseInImage ? System.Windows.Forms.Cursors.Hand : System.Windows.Forms.Cursors.Default;
            isMouseInButton = mouseInImage;
        }
        private void KnPriceUpDown_MouseLeave(object sender, System.EventArgs e)
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
            isMouseInButton = false;
        }

        private void KnPriceUpDown_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            IsFocus = true;
            txtShow.Focus();
            if (e.Location.X < imageLocationX) return;//未选中 右侧按钮时
            if (OnMouseClickEvent != null)
            {
                OnMouseClickEvent();
            }
            isMouseDown = true;
            mouseDownPoint = e.Location;
            if (!timer.Enabled)
            {
                timer.Enabled = true;
            }
            timer.Start();
            bool plus = mouseDownPoint.Y < this.Height / 2 ? true : false;
            ExecuteNumberChange(plus);
        }
        
        private void KnPriceUpDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isMouseDown = false;
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (!isMouseDown)
            {
                timer.Stop();
                timer.Enabled = false;
            }
            else
            {
                bool plus = mouseDownPoint.Y < this.Height / 2 ? true : false;
                ExecuteNumberChange(plus);
            }
        }
        /// <summary>
        /// 选择文本
        /// </summary>
        private void SetSelect()
        {
            if (priceType != DorriVik.BravaTor.KNTPriceType.LimitPrice) return;
            int length = SelectAllText ? txtShow.Text.Length : GetSelectLength();
            if (txtShow.Text.Length < length) return;
            txtShow.Select(txtShow.Text.Length - length, length);
        }
        /// <summary>
        /// 获得选择文本的长度
        /// </summary>
        private int GetSelectLength()
        {
            string str = ((decimal)tick).ToString();
            if (!str.Contains("."))
            {
                return str.Length;
            }
            else
            {
                int selectLength = str.Length - str.IndexOf('.') - 1;
                return selectLength;
            }
        }

        private void txtShow_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (OnMouseClickEvent != null)
            {
                OnMouseClickEvent();
            }
            IsFocus = true;
            txtShow.Focus();
            SetSelect();
            DealMenuShow();
        }

        private void DealMenuShow()
        {
            if (!showSelect) return;
            if (dropDown.Visible)
            {
                dropDown.Close();
            }
            else dropDown.ShowDropDown("");
        }

        /// <summary>
        /// 控件失去选中状态调用的方法
        /// </summary>
        private void LeaveFocus()
        {
            if (priceType != DorriVik.BravaTor.KNTPriceType.LimitPrice) return;
            double d_text = 0;
            if (!double.TryParse(txtShow.Text, out d_text))
            {
                if (OnErrorImput != null)
                {
                    OnErrorImput();
                }
            }
            else
            {
                if (d_text > maxValue)
                {
                    txtShow.Text = maxValue.ToString(stringFormat);
                }
                else if (d_text < minValue)
                {
                    txtShow.Text = minValue.ToString(stringFormat);
                }
                else
                {
                    txtShow.Text = ((decimal)(int)((decimal)d_text / (decimal)Tick) * (decimal)Tick).ToString(stringFormat);
                }
                IsFocus = false;
                SetSelect();
            }
        }

        private void KnPriceUpDown_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawImage(e.Graphics);
        }

        private void DrawImage(System.Drawing.Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            //画左半部分
            System.Drawing.PointF[] points = DorriVik.KNDrawLibrary.GetRoundedRectangle(new System.Drawing.Rectangle(0, 0, this.Width - 1, this.Height - 1), 2);
            g.FillPolygon(new System.Drawing.SolidBrush(style.TextBackColor), points);
            //画右半部分
            System.Drawing.RectangleF rFram = new System.Drawing.RectangleF(imageLocationX, 0, style.ImageWidth, this.Height);
            System.Drawing.PointF[] pBackPoint = GetPoints("upDownBorder", rFram, true);
            g.FillPolygon(new System.Drawing.SolidBrush(style.ImageBackColor), pBackPoint);
            System.Drawing.PointF[] pUp = GetPoints("upDownButton", rFram, true);
            System.Drawing.PointF[] pDown = GetPoints("upDownButton", rFram, false);
            g.FillPolygon(new System.Drawing.SolidBrush(style.ImageForeColor), pUp);
            g.FillPolygon(new System.Drawing.SolidBrush(style.ImageForeColor), pDown);
            System.Drawing.Pen borderPen = new System.Drawing.Pen(style.BorderColor);
            //画外边框
            g.DrawLines(borderPen, points);
            g.DrawLines(borderPen, pBackPoint);
            g.DrawLine(borderPen, imageLocationX, this.Height / 2f, this.Width, this.Height / 2f);
        }
        public System.Drawing.PointF[] GetPoints(string type, System.Drawing.RectangleF rectangle, bool up)
        {
            if (type == "upDownButton")
            {
                //绘制上下按钮 向上或向下的三角形
                float length = 4f;
                float left = 10f;
                float right = (style.ImageWidth - left) / 2f;
                if (up)
                {
                    return new System.Drawing.PointF[] { new System.Drawing.PointF(rectangle.X + rectangle.Width / 2, length), new System.Drawing.PointF(rectangle.X + right, rectangle.Height / 2 - length), new System.Drawing.PointF(rectangle.X + rectangle.Width - right, rectangle.Height / 2 - length) };
                }
                else
                {
                    return new System.Drawing.PointF[] { new System.Drawing.PointF(imageLocationX + rectangle.Width / 2,  rectangle.Height - length), new System.Drawing.PointF(rectangle.X + right,  rectangle.Height / 2 + length), new System.Drawing.PointF(rectangle.X + style.ImageWidth - right,  rectangle.Height / 2 + length) };
                }
            }
            else if (type == "upDownBorder")
            {
                int edgeWidth = 2;
                return new System.Drawing.PointF[] { new System.Drawing.PointF(rectangle.X, rectangle.Y), new System.Drawing.PointF(rectangle.X, rectangle.Y + rectangle.Height), new System.Drawing.PointF(rectangle.X + rectangle.Width - edgeWidth, rectangle.Y + rectangle.Height), new System.Drawing.PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height - edgeWidth), new System.Drawing.PointF(rectangle.X + rectangle.Width, rectangle.Y + edgeWidth), new System.Drawing.PointF(rectangle.X + rectangle.Width - edgeWidth, rectangle.Y), new System.Drawing.PointF(rectangle.X, rectangle.Y) };
            }
            else return null;
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
        }
    }
}
