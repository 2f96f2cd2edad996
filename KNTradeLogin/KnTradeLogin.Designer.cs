namespace KNTradeLogin
{
    partial class KnTradeLogin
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

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlImage2 = new System.Windows.Forms.Panel();
            this.txtTradePassword = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.lblTradeNet = new System.Windows.Forms.Label();
            this.lblTradeId = new System.Windows.Forms.Label();
            this.lblTradePassword = new System.Windows.Forms.Label();
            this.btnTradeLogin = new TorriBex.KnButton.KnButton();
            this.cbRemerber = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.pnlImage1 = new System.Windows.Forms.Panel();
            this.txtTradeId = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.cmbTradingFunds = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlMain.Controls.Add(this.cmbTradingFunds);
            this.pnlMain.Controls.Add(this.pnlImage1);
            this.pnlMain.Controls.Add(this.lblStatus);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.lblTradeId);
            this.pnlMain.Controls.Add(this.cbRemerber);
            this.pnlMain.Controls.Add(this.btnTradeLogin);
            this.pnlMain.Controls.Add(this.lblTradePassword);
            this.pnlMain.Controls.Add(this.lblTradeNet);
            this.pnlMain.Controls.Add(this.txtTradePassword);
            this.pnlMain.Controls.Add(this.txtTradeId);
            this.pnlMain.Controls.Add(this.pnlImage2);
            this.pnlMain.Size = new System.Drawing.Size(559, 323);
            // 
            // pnlImage2
            // 
            this.pnlImage2.Location = new System.Drawing.Point(340, 3);
            this.pnlImage2.Name = "pnlImage2";
            this.pnlImage2.Size = new System.Drawing.Size(215, 317);
            this.pnlImage2.TabIndex = 23;
            // 
            // txtTradePassword
            // 
            this.txtTradePassword.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtTradePassword.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtTradePassword.IsFouse = false;
            this.txtTradePassword.Location = new System.Drawing.Point(120, 185);
            this.txtTradePassword.Name = "txtTradePassword";
            this.txtTradePassword.PassWordChar = '*';
            this.txtTradePassword.ReadOnly = false;
            this.txtTradePassword.ShowText = "";
            this.txtTradePassword.Size = new System.Drawing.Size(180, 24);
            this.txtTradePassword.TabIndex = 25;
            this.txtTradePassword.WaterText = "";
            this.txtTradePassword.WaterTextShow = false;
            // 
            // lblTradeNet
            // 
            this.lblTradeNet.AutoSize = true;
            this.lblTradeNet.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTradeNet.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.lblTradeNet.Location = new System.Drawing.Point(52, 106);
            this.lblTradeNet.Name = "lblTradeNet";
            this.lblTradeNet.Size = new System.Drawing.Size(59, 13);
            this.lblTradeNet.TabIndex = 26;
            this.lblTradeNet.Text = "交易网关";
            // 
            // lblTradeId
            // 
            this.lblTradeId.AutoSize = true;
            this.lblTradeId.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTradeId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.lblTradeId.Location = new System.Drawing.Point(52, 150);
            this.lblTradeId.Name = "lblTradeId";
            this.lblTradeId.Size = new System.Drawing.Size(59, 13);
            this.lblTradeId.TabIndex = 27;
            this.lblTradeId.Text = "交易账号";
            // 
            // lblTradePassword
            // 
            this.lblTradePassword.AutoSize = true;
            this.lblTradePassword.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTradePassword.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.lblTradePassword.Location = new System.Drawing.Point(52, 190);
            this.lblTradePassword.Name = "lblTradePassword";
            this.lblTradePassword.Size = new System.Drawing.Size(59, 13);
            this.lblTradePassword.TabIndex = 28;
            this.lblTradePassword.Text = "交易密码";
            // 
            // btnTradeLogin
            // 
            this.btnTradeLogin.AutoHeight = false;
            this.btnTradeLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.btnTradeLogin.ButtonText = "登 录";
            this.btnTradeLogin.Location = new System.Drawing.Point(55, 259);
            this.btnTradeLogin.Name = "btnTradeLogin";
            this.btnTradeLogin.Size = new System.Drawing.Size(245, 31);
            this.btnTradeLogin.TabIndex = 29;
            // 
            // cbRemerber
            // 
            this.cbRemerber.AutoSize = true;
            this.cbRemerber.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cbRemerber.Checked = true;
            this.cbRemerber.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(131)))), ((int)(((byte)(131)))), ((int)(((byte)(131)))));
            this.cbRemerber.Location = new System.Drawing.Point(120, 224);
            this.cbRemerber.Name = "cbRemerber";
            this.cbRemerber.ShowText = "记住账号";
            this.cbRemerber.Size = new System.Drawing.Size(77, 20);
            this.cbRemerber.TabIndex = 32;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblStatus.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(0)))));
            this.lblStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStatus.Location = new System.Drawing.Point(0, 302);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(559, 21);
            this.lblStatus.TabIndex = 117;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblStatus.Visible = false;
            // 
            // devideLine
            // 
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.devideLine.IsDoubleLine = false;
            this.devideLine.IsHorizon = true;
            this.devideLine.Location = new System.Drawing.Point(55, 80);
            this.devideLine.Name = "devideLine";
            this.devideLine.Size = new System.Drawing.Size(245, 2);
            this.devideLine.TabIndex = 118;
            // 
            // pnlImage1
            // 
            this.pnlImage1.Location = new System.Drawing.Point(114, 27);
            this.pnlImage1.Name = "pnlImage1";
            this.pnlImage1.Size = new System.Drawing.Size(135, 35);
            this.pnlImage1.TabIndex = 24;
            // 
            // txtTradeId
            // 
            this.txtTradeId.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtTradeId.Imemode = System.Windows.Forms.ImeMode.NoControl;
            this.txtTradeId.IsFouse = false;
            this.txtTradeId.Location = new System.Drawing.Point(120, 144);
            this.txtTradeId.Name = "txtTradeId";
            this.txtTradeId.PassWordChar = '\0';
            this.txtTradeId.ReadOnly = false;
            this.txtTradeId.ShowText = "";
            this.txtTradeId.Size = new System.Drawing.Size(180, 24);
            this.txtTradeId.TabIndex = 24;
            this.txtTradeId.WaterText = "";
            this.txtTradeId.WaterTextShow = false;
            // 
            // cmbTradingFunds
            // 
            this.cmbTradingFunds.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cmbTradingFunds.DataSource = null;
            this.cmbTradingFunds.DisplayMember = "";
            this.cmbTradingFunds.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cmbTradingFunds.IsFouse = false;
            this.cmbTradingFunds.Location = new System.Drawing.Point(119, 100);
            this.cmbTradingFunds.Name = "cmbTradingFunds";
            this.cmbTradingFunds.SelectIndex = -1;
            this.cmbTradingFunds.ShowText = "";
            this.cmbTradingFunds.Size = new System.Drawing.Size(180, 26);
            this.cmbTradingFunds.TabIndex = 119;
            this.cmbTradingFunds.Value = null;
            this.cmbTradingFunds.ValueMember = "";
            // 
            // KnTradeLogin
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(565, 350);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(565, 350);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(565, 350);
            this.Name = "KnTradeLogin";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "交易登录";
            this.Load += new System.EventHandler(this.KnTradeLogin_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlImage2;
        private TorriBex.KnUserTextBox.KnUserTextBox txtTradePassword;
        private System.Windows.Forms.Label lblTradeNet;
        private System.Windows.Forms.Label lblTradePassword;
        private System.Windows.Forms.Label lblTradeId;
        private TorriBex.KnButton.KnButton btnTradeLogin;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbRemerber;
        private System.Windows.Forms.Label lblStatus;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLine;
        private System.Windows.Forms.Panel pnlImage1;
        private TorriBex.KnUserTextBox.KnUserTextBox txtTradeId;
        private TorriBex.KnUserDropDown.KnUserDropDown cmbTradingFunds;


    }
}
