namespace KNRiskConfirm
{
    partial class KnRiskControlParam
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.label1 = new System.Windows.Forms.Label();
            this.upDownStop = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.upDownTraders = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.chkBuy = new System.Windows.Forms.CheckBox();
            this.chkSell = new System.Windows.Forms.CheckBox();
            this.chkEntrust = new System.Windows.Forms.CheckBox();
            this.chkCancel = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.upDownBuy = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.upDownSell = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.upDownCancel = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.upDownEntrust = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.btnOK = new TorriBex.KnButton.KnButton();
            this.comValidity = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comStop = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comTraders = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comStopEntrust = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.comTradersEntrust = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.comTradersEntrust);
            this.pnlMain.Controls.Add(this.comStopEntrust);
            this.pnlMain.Controls.Add(this.comTraders);
            this.pnlMain.Controls.Add(this.comStop);
            this.pnlMain.Controls.Add(this.comValidity);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.label20);
            this.pnlMain.Controls.Add(this.label19);
            this.pnlMain.Controls.Add(this.label18);
            this.pnlMain.Controls.Add(this.label17);
            this.pnlMain.Controls.Add(this.label16);
            this.pnlMain.Controls.Add(this.upDownEntrust);
            this.pnlMain.Controls.Add(this.upDownCancel);
            this.pnlMain.Controls.Add(this.upDownSell);
            this.pnlMain.Controls.Add(this.upDownBuy);
            this.pnlMain.Controls.Add(this.label15);
            this.pnlMain.Controls.Add(this.label14);
            this.pnlMain.Controls.Add(this.label13);
            this.pnlMain.Controls.Add(this.label12);
            this.pnlMain.Controls.Add(this.label11);
            this.pnlMain.Controls.Add(this.label10);
            this.pnlMain.Controls.Add(this.label8);
            this.pnlMain.Controls.Add(this.label9);
            this.pnlMain.Controls.Add(this.label7);
            this.pnlMain.Controls.Add(this.label6);
            this.pnlMain.Controls.Add(this.label5);
            this.pnlMain.Controls.Add(this.chkEntrust);
            this.pnlMain.Controls.Add(this.chkCancel);
            this.pnlMain.Controls.Add(this.chkSell);
            this.pnlMain.Controls.Add(this.chkBuy);
            this.pnlMain.Controls.Add(this.label4);
            this.pnlMain.Controls.Add(this.label3);
            this.pnlMain.Controls.Add(this.upDownTraders);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.upDownStop);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Size = new System.Drawing.Size(485, 349);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "连续";
            // 
            // upDownStop
            // 
            this.upDownStop.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownStop.Location = new System.Drawing.Point(45, 15);
            this.upDownStop.MaxValue = 99999D;
            this.upDownStop.MinValue = 1D;
            this.upDownStop.Name = "upDownStop";
            this.upDownStop.Size = new System.Drawing.Size(75, 24);
            this.upDownStop.TabIndex = 1;
            this.upDownStop.TextChangeValidate = true;
            this.upDownStop.Tick = 1D;
            this.upDownStop.ValueText = "1";
            // 
            // upDownTraders
            // 
            this.upDownTraders.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownTraders.Location = new System.Drawing.Point(45, 47);
            this.upDownTraders.MaxValue = 99999D;
            this.upDownTraders.MinValue = 1D;
            this.upDownTraders.Name = "upDownTraders";
            this.upDownTraders.Size = new System.Drawing.Size(75, 24);
            this.upDownTraders.TabIndex = 3;
            this.upDownTraders.TextChangeValidate = true;
            this.upDownTraders.Tick = 1D;
            this.upDownTraders.ValueText = "1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label2.Location = new System.Drawing.Point(10, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "连续";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label3.Location = new System.Drawing.Point(10, 89);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "止损时按照";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label4.Location = new System.Drawing.Point(10, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 5;
            this.label4.Text = "止盈时按照";
            // 
            // chkBuy
            // 
            this.chkBuy.AutoSize = true;
            this.chkBuy.Enabled = false;
            this.chkBuy.Location = new System.Drawing.Point(12, 148);
            this.chkBuy.Name = "chkBuy";
            this.chkBuy.Size = new System.Drawing.Size(15, 14);
            this.chkBuy.TabIndex = 6;
            this.chkBuy.UseVisualStyleBackColor = true;
            this.chkBuy.CheckedChanged += new System.EventHandler(this.chkBuy_CheckedChanged);
            // 
            // chkSell
            // 
            this.chkSell.AutoSize = true;
            this.chkSell.Enabled = false;
            this.chkSell.Location = new System.Drawing.Point(12, 177);
            this.chkSell.Name = "chkSell";
            this.chkSell.Size = new System.Drawing.Size(15, 14);
            this.chkSell.TabIndex = 7;
            this.chkSell.UseVisualStyleBackColor = true;
            this.chkSell.CheckedChanged += new System.EventHandler(this.chkSell_CheckedChanged);
            // 
            // chkEntrust
            // 
            this.chkEntrust.AutoSize = true;
            this.chkEntrust.Location = new System.Drawing.Point(11, 240);
            this.chkEntrust.Name = "chkEntrust";
            this.chkEntrust.Size = new System.Drawing.Size(15, 14);
            this.chkEntrust.TabIndex = 9;
            this.chkEntrust.UseVisualStyleBackColor = true;
            this.chkEntrust.CheckedChanged += new System.EventHandler(this.chkEntrust_CheckedChanged);
            // 
            // chkCancel
            // 
            this.chkCancel.AutoSize = true;
            this.chkCancel.Location = new System.Drawing.Point(11, 211);
            this.chkCancel.Name = "chkCancel";
            this.chkCancel.Size = new System.Drawing.Size(15, 14);
            this.chkCancel.TabIndex = 8;
            this.chkCancel.UseVisualStyleBackColor = true;
            this.chkCancel.CheckedChanged += new System.EventHandler(this.chkCancel_CheckedChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label5.Location = new System.Drawing.Point(9, 282);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(125, 12);
            this.label5.TabIndex = 10;
            this.label5.Text = "止盈止损默认有效期：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Enabled = false;
            this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label6.Location = new System.Drawing.Point(33, 149);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 12;
            this.label6.Text = "买入调整";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Enabled = false;
            this.label7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label7.Location = new System.Drawing.Point(33, 178);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "卖出调整";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Enabled = false;
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(33, 241);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = "如发出委托";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Enabled = false;
            this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label9.Location = new System.Drawing.Point(33, 212);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 14;
            this.label9.Text = "如发出委托";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label10.Location = new System.Drawing.Point(128, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 12);
            this.label10.TabIndex = 16;
            this.label10.Text = "笔";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label11.Location = new System.Drawing.Point(128, 53);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(17, 12);
            this.label11.TabIndex = 17;
            this.label11.Text = "笔";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label12.Location = new System.Drawing.Point(228, 20);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(197, 12);
            this.label12.TabIndex = 20;
            this.label12.Text = "达到或超过指定价位时，触发止损。";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label13.Location = new System.Drawing.Point(228, 53);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(197, 12);
            this.label13.TabIndex = 21;
            this.label13.Text = "达到或超过指定价位时，触发止盈。";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label14.Location = new System.Drawing.Point(162, 90);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 12);
            this.label14.TabIndex = 24;
            this.label14.Text = "发出委托";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label15.Location = new System.Drawing.Point(162, 116);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 25;
            this.label15.Text = "发出委托";
            // 
            // upDownBuy
            // 
            this.upDownBuy.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownBuy.Enabled = false;
            this.upDownBuy.Location = new System.Drawing.Point(92, 143);
            this.upDownBuy.MaxValue = 99999D;
            this.upDownBuy.MinValue = 1D;
            this.upDownBuy.Name = "upDownBuy";
            this.upDownBuy.Size = new System.Drawing.Size(75, 24);
            this.upDownBuy.TabIndex = 26;
            this.upDownBuy.TextChangeValidate = true;
            this.upDownBuy.Tick = 1D;
            this.upDownBuy.ValueText = "1";
            // 
            // upDownSell
            // 
            this.upDownSell.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownSell.Enabled = false;
            this.upDownSell.Location = new System.Drawing.Point(92, 173);
            this.upDownSell.MaxValue = 99999D;
            this.upDownSell.MinValue = 1D;
            this.upDownSell.Name = "upDownSell";
            this.upDownSell.Size = new System.Drawing.Size(75, 24);
            this.upDownSell.TabIndex = 27;
            this.upDownSell.TextChangeValidate = true;
            this.upDownSell.Tick = 1D;
            this.upDownSell.ValueText = "1";
            // 
            // upDownCancel
            // 
            this.upDownCancel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownCancel.Enabled = false;
            this.upDownCancel.Location = new System.Drawing.Point(104, 207);
            this.upDownCancel.MaxValue = 99999D;
            this.upDownCancel.MinValue = 1D;
            this.upDownCancel.Name = "upDownCancel";
            this.upDownCancel.Size = new System.Drawing.Size(75, 24);
            this.upDownCancel.TabIndex = 28;
            this.upDownCancel.TextChangeValidate = true;
            this.upDownCancel.Tick = 1D;
            this.upDownCancel.ValueText = "1";
            // 
            // upDownEntrust
            // 
            this.upDownEntrust.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.upDownEntrust.Enabled = false;
            this.upDownEntrust.Location = new System.Drawing.Point(104, 237);
            this.upDownEntrust.MaxValue = 99999D;
            this.upDownEntrust.MinValue = 1D;
            this.upDownEntrust.Name = "upDownEntrust";
            this.upDownEntrust.Size = new System.Drawing.Size(75, 24);
            this.upDownEntrust.TabIndex = 29;
            this.upDownEntrust.TextChangeValidate = true;
            this.upDownEntrust.Tick = 1D;
            this.upDownEntrust.ValueText = "1";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Enabled = false;
            this.label16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label16.Location = new System.Drawing.Point(175, 151);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(245, 12);
            this.label16.TabIndex = 30;
            this.label16.Text = "个价位发出委托。（仅对手价、挂单价有效）";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Enabled = false;
            this.label17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label17.Location = new System.Drawing.Point(175, 179);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(245, 12);
            this.label17.TabIndex = 31;
            this.label17.Text = "个价位发出委托。（仅对手价、挂单价有效）";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Enabled = false;
            this.label18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label18.Location = new System.Drawing.Point(186, 213);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(161, 12);
            this.label18.TabIndex = 32;
            this.label18.Text = "秒后仍未全部成交，则撤单。";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Enabled = false;
            this.label19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label19.Location = new System.Drawing.Point(186, 242);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(233, 12);
            this.label19.TabIndex = 33;
            this.label19.Text = "秒后仍未全部成交，则撤单，并重新委托。";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.Location = new System.Drawing.Point(10, 312);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(305, 12);
            this.label20.TabIndex = 35;
            this.label20.Text = "条件前面带复选框的必须勾选复选框后该条件才会生效！";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnOK.ButtonText = "确定";
            this.btnOK.Location = new System.Drawing.Point(372, 301);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 25);
            this.btnOK.TabIndex = 36;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // comValidity
            // 
            this.comValidity.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comValidity.DataSource = null;
            this.comValidity.DisplayMember = "";
            this.comValidity.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comValidity.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comValidity.IsFouse = false;
            this.comValidity.Location = new System.Drawing.Point(137, 276);
            this.comValidity.Name = "comValidity";
            this.comValidity.SelectIndex = -1;
            this.comValidity.ShowText = "";
            this.comValidity.Size = new System.Drawing.Size(119, 24);
            this.comValidity.TabIndex = 38;
            this.comValidity.Value = null;
            this.comValidity.ValueMember = "";
            // 
            // comStop
            // 
            this.comStop.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comStop.DataSource = null;
            this.comStop.DisplayMember = "";
            this.comStop.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comStop.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comStop.IsFouse = false;
            this.comStop.Location = new System.Drawing.Point(147, 15);
            this.comStop.Name = "comStop";
            this.comStop.SelectIndex = -1;
            this.comStop.ShowText = "";
            this.comStop.Size = new System.Drawing.Size(75, 24);
            this.comStop.TabIndex = 39;
            this.comStop.Value = null;
            this.comStop.ValueMember = "";
            // 
            // comTraders
            // 
            this.comTraders.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comTraders.DataSource = null;
            this.comTraders.DisplayMember = "";
            this.comTraders.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comTraders.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comTraders.IsFouse = false;
            this.comTraders.Location = new System.Drawing.Point(147, 47);
            this.comTraders.Name = "comTraders";
            this.comTraders.SelectIndex = -1;
            this.comTraders.ShowText = "";
            this.comTraders.Size = new System.Drawing.Size(75, 24);
            this.comTraders.TabIndex = 40;
            this.comTraders.Value = null;
            this.comTraders.ValueMember = "";
            // 
            // comStopEntrust
            // 
            this.comStopEntrust.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comStopEntrust.DataSource = null;
            this.comStopEntrust.DisplayMember = "";
            this.comStopEntrust.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comStopEntrust.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comStopEntrust.IsFouse = false;
            this.comStopEntrust.Location = new System.Drawing.Point(81, 81);
            this.comStopEntrust.Name = "comStopEntrust";
            this.comStopEntrust.SelectIndex = -1;
            this.comStopEntrust.ShowText = "";
            this.comStopEntrust.Size = new System.Drawing.Size(75, 24);
            this.comStopEntrust.TabIndex = 41;
            this.comStopEntrust.Value = null;
            this.comStopEntrust.ValueMember = "";
            // 
            // comTradersEntrust
            // 
            this.comTradersEntrust.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comTradersEntrust.DataSource = null;
            this.comTradersEntrust.DisplayMember = "";
            this.comTradersEntrust.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comTradersEntrust.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comTradersEntrust.IsFouse = false;
            this.comTradersEntrust.Location = new System.Drawing.Point(81, 111);
            this.comTradersEntrust.Name = "comTradersEntrust";
            this.comTradersEntrust.SelectIndex = -1;
            this.comTradersEntrust.ShowText = "";
            this.comTradersEntrust.Size = new System.Drawing.Size(75, 24);
            this.comTradersEntrust.TabIndex = 42;
            this.comTradersEntrust.Value = null;
            this.comTradersEntrust.ValueMember = "";
            // 
            // KnRiskControlParam
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(492, 376);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(492, 376);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(492, 376);
            this.Name = "KnRiskControlParam";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SetStopLoss";
            this.Load += new System.EventHandler(this.SetStopLoss_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox chkSell;
        private System.Windows.Forms.CheckBox chkBuy;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownTraders;
        private System.Windows.Forms.Label label2;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkEntrust;
        private System.Windows.Forms.CheckBox chkCancel;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownEntrust;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownCancel;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownSell;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownBuy;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private TorriBex.KnButton.KnButton btnOK;
        private TorriBex.KnUserDropDown.KnUserDropDown comValidity;
        private TorriBex.KnUserDropDown.KnUserDropDown comStop;
        private TorriBex.KnUserDropDown.KnUserDropDown comTraders;
        private TorriBex.KnUserDropDown.KnUserDropDown comTradersEntrust;
        private TorriBex.KnUserDropDown.KnUserDropDown comStopEntrust;
    }
}
