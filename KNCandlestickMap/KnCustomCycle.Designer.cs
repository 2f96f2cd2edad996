namespace KNCandlestickMap
{
    partial class KnCustomCycle
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lbleft = new System.Windows.Forms.Label();
            this.lbright = new System.Windows.Forms.Label();
            this.btnOK = new TorriBex.KnButton.KnButton();
            this.btnCollection = new TorriBex.KnButton.KnButton();
            this.btnAdmin = new TorriBex.KnButton.KnButton();
            this.txtPeriod = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.comUnit = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.comUnit);
            this.pnlMain.Controls.Add(this.txtPeriod);
            this.pnlMain.Controls.Add(this.lbleft);
            this.pnlMain.Controls.Add(this.lbright);
            this.pnlMain.Controls.Add(this.btnAdmin);
            this.pnlMain.Controls.Add(this.btnCollection);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Size = new System.Drawing.Size(385, 93);
            // 
            // lbleft
            // 
            this.lbleft.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lbleft.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lbleft.Location = new System.Drawing.Point(6, 11);
            this.lbleft.Name = "lbleft";
            this.lbleft.Size = new System.Drawing.Size(14, 24);
            this.lbleft.TabIndex = 5;
            this.lbleft.Visible = false;
            this.lbleft.Click += new System.EventHandler(this.lbleft_Click);
            // 
            // lbright
            // 
            this.lbright.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lbright.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lbright.Location = new System.Drawing.Point(366, 10);
            this.lbright.Name = "lbright";
            this.lbright.Size = new System.Drawing.Size(13, 24);
            this.lbright.TabIndex = 6;
            this.lbright.Visible = false;
            this.lbright.Click += new System.EventHandler(this.lbright_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnOK.ButtonText = "应用";
            this.btnOK.Location = new System.Drawing.Point(161, 50);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 25);
            this.btnOK.TabIndex = 5;
            // 
            // btnCollection
            // 
            this.btnCollection.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCollection.ButtonText = "收藏";
            this.btnCollection.Location = new System.Drawing.Point(231, 50);
            this.btnCollection.Name = "btnCollection";
            this.btnCollection.Size = new System.Drawing.Size(65, 25);
            this.btnCollection.TabIndex = 6;
            // 
            // btnAdmin
            // 
            this.btnAdmin.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnAdmin.ButtonText = "管理";
            this.btnAdmin.Location = new System.Drawing.Point(301, 50);
            this.btnAdmin.Name = "btnAdmin";
            this.btnAdmin.Size = new System.Drawing.Size(65, 25);
            this.btnAdmin.TabIndex = 7;
            // 
            // txtPeriod
            // 
            this.txtPeriod.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.txtPeriod.Imemode = System.Windows.Forms.ImeMode.NoControl;
            ((System.Windows.Forms.Control)this.txtPeriod).ImeMode = System.Windows.Forms.ImeMode.On;
            this.txtPeriod.IsFouse = false;
            this.txtPeriod.Location = new System.Drawing.Point(20, 50);
            this.txtPeriod.Name = "txtPeriod";
            this.txtPeriod.PassWordChar = '\0';
            this.txtPeriod.ReadOnly = false;
            this.txtPeriod.ShowText = "";
            this.txtPeriod.Size = new System.Drawing.Size(65, 25);
            this.txtPeriod.TabIndex = 8;
            this.txtPeriod.WaterText = "";
            this.txtPeriod.WaterTextShow = false;
            // 
            // comUnit
            // 
            this.comUnit.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.comUnit.DataSource = null;
            this.comUnit.DisplayMember = "";
            this.comUnit.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.comUnit.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.comUnit.IsFouse = false;
            this.comUnit.Location = new System.Drawing.Point(90, 50);
            this.comUnit.Name = "comUnit";
            this.comUnit.SelectIndex = -1;
            this.comUnit.ShowText = "";
            this.comUnit.Size = new System.Drawing.Size(64, 24);
            this.comUnit.TabIndex = 40;
            this.comUnit.Value = null;
            this.comUnit.ValueMember = "";
            // 
            // KnCustomCycle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(391, 120);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(391, 120);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(391, 120);
            this.Name = "KnCustomCycle";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自定义周期";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KnCustomCycle_FormClosing);
            this.Load += new System.EventHandler(this.KnCustomCycle_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lbleft;
        private System.Windows.Forms.Label lbright;
        private TorriBex.KnButton.KnButton btnOK;
        private TorriBex.KnButton.KnButton btnAdmin;
        private TorriBex.KnButton.KnButton btnCollection;
        private TorriBex.KnUserTextBox.KnUserTextBox txtPeriod;
        private TorriBex.KnUserDropDown.KnUserDropDown comUnit;
    }
}
