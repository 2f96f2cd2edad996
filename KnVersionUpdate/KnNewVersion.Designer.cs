namespace KnVersionUpdate
{
    partial class KnNewVersion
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.btnIgnore = new System.Windows.Forms.Panel();
            this.btnUpgrade = new System.Windows.Forms.Panel();
            this.pnlBrand = new System.Windows.Forms.Panel();
            this.pnlClose = new System.Windows.Forms.Panel();
            this.knVersionGrid1 = new KnVersionUpdate.KnVersionGrid.KnVersionGrid();
            this.pnlMain.SuspendLayout();
            this.pnlBrand.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.pnlMain.Controls.Add(this.btnIgnore);
            this.pnlMain.Controls.Add(this.btnUpgrade);
            this.pnlMain.Controls.Add(this.knVersionGrid1);
            this.pnlMain.Controls.Add(this.pnlBrand);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(529, 438);
            this.pnlMain.TabIndex = 0;
            // 
            // btnIgnore
            // 
            this.btnIgnore.Location = new System.Drawing.Point(149, 384);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(90, 38);
            this.btnIgnore.TabIndex = 11;
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(262, 384);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(122, 38);
            this.btnUpgrade.TabIndex = 10;
            // 
            // pnlBrand
            // 
            this.pnlBrand.Controls.Add(this.pnlClose);
            this.pnlBrand.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlBrand.Location = new System.Drawing.Point(0, 0);
            this.pnlBrand.Name = "pnlBrand";
            this.pnlBrand.Size = new System.Drawing.Size(529, 140);
            this.pnlBrand.TabIndex = 6;
            // 
            // pnlClose
            // 
            this.pnlClose.Location = new System.Drawing.Point(484, 0);
            this.pnlClose.Name = "pnlClose";
            this.pnlClose.Size = new System.Drawing.Size(36, 25);
            this.pnlClose.TabIndex = 0;
            // 
            // knVersionGrid1
            // 
            this.knVersionGrid1.Location = new System.Drawing.Point(9, 149);
            this.knVersionGrid1.Name = "knVersionGrid1";
            this.knVersionGrid1.Size = new System.Drawing.Size(511, 220);
            this.knVersionGrid1.TabIndex = 8;
            // 
            // KnNewVersion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 438);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KnNewVersion";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "版本升级";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KnNewVersion_FormClosing);
            this.Load += new System.EventHandler(this.KnNewVersion_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlBrand.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBrand;
        private System.Windows.Forms.Panel pnlClose;
        private KnVersionUpdate.KnVersionGrid.KnVersionGrid knVersionGrid1;
        private System.Windows.Forms.Panel btnUpgrade;
        private System.Windows.Forms.Panel btnIgnore;
    }
}
