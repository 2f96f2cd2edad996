namespace KNProductParam
{
    partial class KnProduct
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDelete = new TorriBex.KnButton.KnButton();
            this.btnCommit = new TorriBex.KnButton.KnButton();
            this.txtProductShortcutKey = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblShortcut = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.btnCancel = new TorriBex.KnButton.KnButton();
            this.btnSave = new TorriBex.KnButton.KnButton();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.gbControl = new TorriBex.KnUserGroupBox.KnUserGroupBox();
            this.upDownOverPrice = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.upDownDefaultVolume = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.cbPriceScop = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbPriceDirection = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbProductID = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.gbControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.gbControl);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.btnSave);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.pnlGrid);
            this.pnlMain.Size = new System.Drawing.Size(747, 531);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDelete.ButtonText = "删除";
            this.btnDelete.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnDelete.Location = new System.Drawing.Point(128, 427);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(93, 25);
            this.btnDelete.TabIndex = 26;
            // 
            // btnCommit
            // 
            this.btnCommit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCommit.ButtonText = "提交";
            this.btnCommit.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCommit.Location = new System.Drawing.Point(18, 427);
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.Size = new System.Drawing.Size(93, 25);
            this.btnCommit.TabIndex = 26;
            // 
            // txtProductShortcutKey
            // 
            this.txtProductShortcutKey.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtProductShortcutKey.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtProductShortcutKey.IsFouse = false;
            this.txtProductShortcutKey.IsShowBorder = true;
            this.txtProductShortcutKey.Location = new System.Drawing.Point(18, 100);
            this.txtProductShortcutKey.Name = "txtProductShortcutKey";
            this.txtProductShortcutKey.PassWordChar = '\0';
            this.txtProductShortcutKey.ReadOnly = true;
            this.txtProductShortcutKey.ShowText = "";
            this.txtProductShortcutKey.Size = new System.Drawing.Size(205, 27);
            this.txtProductShortcutKey.TabIndex = 19;
            this.txtProductShortcutKey.WaterText = "";
            this.txtProductShortcutKey.WaterTextShow = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 343);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(113, 12);
            this.label4.TabIndex = 18;
            this.label4.Text = "品种超价适用操作：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 278);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 12);
            this.label3.TabIndex = 18;
            this.label3.Text = "品种超价适用方向：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 213);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "品种超价点数：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 148);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "品种默认手数：";
            // 
            // lblShortcut
            // 
            this.lblShortcut.AutoSize = true;
            this.lblShortcut.Location = new System.Drawing.Point(16, 83);
            this.lblShortcut.Name = "lblShortcut";
            this.lblShortcut.Size = new System.Drawing.Size(77, 12);
            this.lblShortcut.TabIndex = 17;
            this.lblShortcut.Text = "品种快捷键：";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(16, 18);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(95, 12);
            this.lblName.TabIndex = 15;
            this.lblName.Text = "品种/合约代码：";
            // 
            // pnlGrid
            // 
            this.pnlGrid.Location = new System.Drawing.Point(3, 3);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(486, 476);
            this.pnlGrid.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnCancel.ButtonText = "取消";
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(645, 499);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 25);
            this.btnCancel.TabIndex = 25;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSave.ButtonText = "保存";
            this.btnSave.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnSave.Location = new System.Drawing.Point(534, 499);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(93, 25);
            this.btnSave.TabIndex = 25;
            // 
            // devideLine
            // 
            this.devideLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.devideLine.IsDoubleLine = true;
            this.devideLine.IsHorizon = true;
            this.devideLine.Location = new System.Drawing.Point(0, 490);
            this.devideLine.Name = "devideLine";
            this.devideLine.Size = new System.Drawing.Size(744, 2);
            this.devideLine.TabIndex = 39;
            // 
            // gbControl
            // 
            this.gbControl.Controls.Add(this.upDownOverPrice);
            this.gbControl.Controls.Add(this.upDownDefaultVolume);
            this.gbControl.Controls.Add(this.cbPriceScop);
            this.gbControl.Controls.Add(this.cbPriceDirection);
            this.gbControl.Controls.Add(this.cbProductID);
            this.gbControl.Controls.Add(this.btnDelete);
            this.gbControl.Controls.Add(this.lblName);
            this.gbControl.Controls.Add(this.label4);
            this.gbControl.Controls.Add(this.btnCommit);
            this.gbControl.Controls.Add(this.txtProductShortcutKey);
            this.gbControl.Controls.Add(this.label3);
            this.gbControl.Controls.Add(this.lblShortcut);
            this.gbControl.Controls.Add(this.label2);
            this.gbControl.Controls.Add(this.label1);
            this.gbControl.GroupName = "";
            this.gbControl.IsBorderDrawDoubleLine = false;
            this.gbControl.IsRounderRegion = false;
            this.gbControl.Location = new System.Drawing.Point(495, 3);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new System.Drawing.Size(244, 476);
            this.gbControl.TabIndex = 27;
            // 
            // upDownOverPrice
            // 
            this.upDownOverPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.upDownOverPrice.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.upDownOverPrice.Location = new System.Drawing.Point(18, 233);
            this.upDownOverPrice.MaxValue = 99999D;
            this.upDownOverPrice.MinValue = 0D;
            this.upDownOverPrice.Name = "upDownOverPrice";
            this.upDownOverPrice.Size = new System.Drawing.Size(203, 24);
            this.upDownOverPrice.TabIndex = 31;
            this.upDownOverPrice.TextChangeValidate = true;
            this.upDownOverPrice.Tick = 1D;
            this.upDownOverPrice.ValueText = "0";
            // 
            // upDownDefaultVolume
            // 
            this.upDownDefaultVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.upDownDefaultVolume.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.upDownDefaultVolume.Location = new System.Drawing.Point(18, 166);
            this.upDownDefaultVolume.MaxValue = 99999D;
            this.upDownDefaultVolume.MinValue = 0D;
            this.upDownDefaultVolume.Name = "upDownDefaultVolume";
            this.upDownDefaultVolume.Size = new System.Drawing.Size(201, 24);
            this.upDownDefaultVolume.TabIndex = 30;
            this.upDownDefaultVolume.TextChangeValidate = true;
            this.upDownDefaultVolume.Tick = 1D;
            this.upDownDefaultVolume.ValueText = "0";
            // 
            // cbPriceScop
            // 
            this.cbPriceScop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPriceScop.DataSource = null;
            this.cbPriceScop.DisplayMember = "";
            this.cbPriceScop.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbPriceScop.IsFouse = false;
            this.cbPriceScop.Location = new System.Drawing.Point(18, 361);
            this.cbPriceScop.Name = "cbPriceScop";
            this.cbPriceScop.SelectIndex = -1;
            this.cbPriceScop.ShowText = "";
            this.cbPriceScop.Size = new System.Drawing.Size(203, 26);
            this.cbPriceScop.TabIndex = 29;
            this.cbPriceScop.Value = null;
            this.cbPriceScop.ValueMember = "";
            // 
            // cbPriceDirection
            // 
            this.cbPriceDirection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbPriceDirection.DataSource = null;
            this.cbPriceDirection.DisplayMember = "";
            this.cbPriceDirection.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbPriceDirection.IsFouse = false;
            this.cbPriceDirection.Location = new System.Drawing.Point(18, 296);
            this.cbPriceDirection.Name = "cbPriceDirection";
            this.cbPriceDirection.SelectIndex = -1;
            this.cbPriceDirection.ShowText = "";
            this.cbPriceDirection.Size = new System.Drawing.Size(203, 26);
            this.cbPriceDirection.TabIndex = 28;
            this.cbPriceDirection.Value = null;
            this.cbPriceDirection.ValueMember = "";
            // 
            // cbProductID
            // 
            this.cbProductID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.cbProductID.DataSource = null;
            this.cbProductID.DisplayMember = "";
            this.cbProductID.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbProductID.IsFouse = false;
            this.cbProductID.Location = new System.Drawing.Point(18, 34);
            this.cbProductID.Name = "cbProductID";
            this.cbProductID.SelectIndex = -1;
            this.cbProductID.ShowText = "";
            this.cbProductID.Size = new System.Drawing.Size(203, 26);
            this.cbProductID.TabIndex = 27;
            this.cbProductID.Value = null;
            this.cbProductID.ValueMember = "";
            // 
            // KnProduct
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(754, 560);
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(754, 560);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(754, 560);
            this.Name = "KnProduct";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "品种参数设置";
            this.Load += new System.EventHandler(this.KnProduct_Load);
            this.pnlMain.ResumeLayout(false);
            this.gbControl.ResumeLayout(false);
            this.gbControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Label lblName;

        private System.Windows.Forms.Label lblShortcut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private TorriBex.KnUserTextBox.KnUserTextBox txtProductShortcutKey;
        private TorriBex.KnButton.KnButton btnCancel;
        private TorriBex.KnButton.KnButton btnSave;
        private TorriBex.KnButton.KnButton btnDelete;
        private TorriBex.KnButton.KnButton btnCommit;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLine;
        private TorriBex.KnUserGroupBox.KnUserGroupBox gbControl;
        private TorriBex.KnUserDropDown.KnUserDropDown cbProductID;
        private TorriBex.KnUserDropDown.KnUserDropDown cbPriceDirection;
        private TorriBex.KnUserDropDown.KnUserDropDown cbPriceScop;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownOverPrice;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownDefaultVolume;
    }
}
