namespace KNSystemParams
{
    partial class KnSetShortcut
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlSetShortcut = new System.Windows.Forms.Panel();
            this.cbHook_SellClose = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbHook_BuyClose = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbHook_SellOpen = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbHook_BuyOpen = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbRapidOpenOrderAffirm = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.cbQuickOrderLockPlate = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.txtHook_Close = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHook_Cancel = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHook_SellClose = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHook_BuyClose = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHook_SellOpen = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.txtHook_BuyOpen = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.label14 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label15 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label16 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label17 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label18 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label19 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label20 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label21 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label22 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label23 = new TorriBex.KnUserLabel.KnUserLabel();
            this.label24 = new TorriBex.KnUserLabel.KnUserLabel();
            this.pnlSetShortcut.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSetShortcut
            // 
            this.pnlSetShortcut.Controls.Add(this.cbHook_SellClose);
            this.pnlSetShortcut.Controls.Add(this.cbHook_BuyClose);
            this.pnlSetShortcut.Controls.Add(this.cbHook_SellOpen);
            this.pnlSetShortcut.Controls.Add(this.cbHook_BuyOpen);
            this.pnlSetShortcut.Controls.Add(this.cbRapidOpenOrderAffirm);
            this.pnlSetShortcut.Controls.Add(this.cbQuickOrderLockPlate);
            this.pnlSetShortcut.Controls.Add(this.txtHook_Close);
            this.pnlSetShortcut.Controls.Add(this.txtHook_Cancel);
            this.pnlSetShortcut.Controls.Add(this.txtHook_SellClose);
            this.pnlSetShortcut.Controls.Add(this.txtHook_BuyClose);
            this.pnlSetShortcut.Controls.Add(this.txtHook_SellOpen);
            this.pnlSetShortcut.Controls.Add(this.txtHook_BuyOpen);
            this.pnlSetShortcut.Controls.Add(this.label14);
            this.pnlSetShortcut.Controls.Add(this.label15);
            this.pnlSetShortcut.Controls.Add(this.label16);
            this.pnlSetShortcut.Controls.Add(this.label17);
            this.pnlSetShortcut.Controls.Add(this.label18);
            this.pnlSetShortcut.Controls.Add(this.label19);
            this.pnlSetShortcut.Controls.Add(this.label20);
            this.pnlSetShortcut.Controls.Add(this.label21);
            this.pnlSetShortcut.Controls.Add(this.label22);
            this.pnlSetShortcut.Controls.Add(this.label23);
            this.pnlSetShortcut.Controls.Add(this.label24);
            this.pnlSetShortcut.Location = new System.Drawing.Point(12, 3);
            this.pnlSetShortcut.Name = "pnlSetShortcut";
            this.pnlSetShortcut.Size = new System.Drawing.Size(628, 424);
            this.pnlSetShortcut.TabIndex = 212;
            // 
            // cbHook_SellClose
            // 
            this.cbHook_SellClose.BackColor = System.Drawing.SystemColors.Control;
            this.cbHook_SellClose.DataSource = null;
            this.cbHook_SellClose.DisplayMember = "";
            this.cbHook_SellClose.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbHook_SellClose.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbHook_SellClose.IsFouse = false;
            this.cbHook_SellClose.Location = new System.Drawing.Point(342, 208);
            this.cbHook_SellClose.Name = "cbHook_SellClose";
            this.cbHook_SellClose.SelectIndex = -1;
            this.cbHook_SellClose.ShowText = "";
            this.cbHook_SellClose.Size = new System.Drawing.Size(106, 23);
            this.cbHook_SellClose.TabIndex = 118;
            this.cbHook_SellClose.Value = null;
            this.cbHook_SellClose.ValueMember = "";
            // 
            // cbHook_BuyClose
            // 
            this.cbHook_BuyClose.BackColor = System.Drawing.SystemColors.Control;
            this.cbHook_BuyClose.DataSource = null;
            this.cbHook_BuyClose.DisplayMember = "";
            this.cbHook_BuyClose.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbHook_BuyClose.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbHook_BuyClose.IsFouse = false;
            this.cbHook_BuyClose.Location = new System.Drawing.Point(342, 160);
            this.cbHook_BuyClose.Name = "cbHook_BuyClose";
            this.cbHook_BuyClose.SelectIndex = -1;
            this.cbHook_BuyClose.ShowText = "";
            this.cbHook_BuyClose.Size = new System.Drawing.Size(106, 23);
            this.cbHook_BuyClose.TabIndex = 117;
            this.cbHook_BuyClose.Value = null;
            this.cbHook_BuyClose.ValueMember = "";
            // 
            // cbHook_SellOpen
            // 
            this.cbHook_SellOpen.BackColor = System.Drawing.SystemColors.Control;
            this.cbHook_SellOpen.DataSource = null;
            this.cbHook_SellOpen.DisplayMember = "";
            this.cbHook_SellOpen.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbHook_SellOpen.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbHook_SellOpen.IsFouse = false;
            this.cbHook_SellOpen.Location = new System.Drawing.Point(342, 114);
            this.cbHook_SellOpen.Name = "cbHook_SellOpen";
            this.cbHook_SellOpen.SelectIndex = -1;
            this.cbHook_SellOpen.ShowText = "";
            this.cbHook_SellOpen.Size = new System.Drawing.Size(106, 23);
            this.cbHook_SellOpen.TabIndex = 116;
            this.cbHook_SellOpen.Value = null;
            this.cbHook_SellOpen.ValueMember = "";
            // 
            // cbHook_BuyOpen
            // 
            this.cbHook_BuyOpen.BackColor = System.Drawing.SystemColors.Control;
            this.cbHook_BuyOpen.DataSource = null;
            this.cbHook_BuyOpen.DisplayMember = "";
            this.cbHook_BuyOpen.DropDownStyle = DorriVik.BravaTor.DropDownStyle.DropDownList;
            this.cbHook_BuyOpen.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.cbHook_BuyOpen.IsFouse = false;
            this.cbHook_BuyOpen.Location = new System.Drawing.Point(342, 66);
            this.cbHook_BuyOpen.Name = "cbHook_BuyOpen";
            this.cbHook_BuyOpen.SelectIndex = -1;
            this.cbHook_BuyOpen.ShowText = "";
            this.cbHook_BuyOpen.Size = new System.Drawing.Size(106, 23);
            this.cbHook_BuyOpen.TabIndex = 115;
            this.cbHook_BuyOpen.Value = null;
            this.cbHook_BuyOpen.ValueMember = "";
            // 
            // cbRapidOpenOrderAffirm
            // 
            this.cbRapidOpenOrderAffirm.AutoSize = true;
            this.cbRapidOpenOrderAffirm.BackColor = System.Drawing.SystemColors.Control;
            this.cbRapidOpenOrderAffirm.Checked = false;
            this.cbRapidOpenOrderAffirm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbRapidOpenOrderAffirm.Location = new System.Drawing.Point(284, 23);
            this.cbRapidOpenOrderAffirm.Name = "cbRapidOpenOrderAffirm";
            this.cbRapidOpenOrderAffirm.ShowText = "快捷操作前确认";
            this.cbRapidOpenOrderAffirm.Size = new System.Drawing.Size(114, 20);
            this.cbRapidOpenOrderAffirm.TabIndex = 114;
            // 
            // cbQuickOrderLockPlate
            // 
            this.cbQuickOrderLockPlate.AutoSize = true;
            this.cbQuickOrderLockPlate.BackColor = System.Drawing.SystemColors.Control;
            this.cbQuickOrderLockPlate.Checked = false;
            this.cbQuickOrderLockPlate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbQuickOrderLockPlate.Location = new System.Drawing.Point(52, 23);
            this.cbQuickOrderLockPlate.Name = "cbQuickOrderLockPlate";
            this.cbQuickOrderLockPlate.ShowText = "快捷操作时，锁定下单板";
            this.cbQuickOrderLockPlate.Size = new System.Drawing.Size(163, 20);
            this.cbQuickOrderLockPlate.TabIndex = 113;
            // 
            // txtHook_Close
            // 
            this.txtHook_Close.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_Close.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_Close.IsFouse = false;
            this.txtHook_Close.IsShowBorder = true;
            this.txtHook_Close.Location = new System.Drawing.Point(109, 301);
            this.txtHook_Close.Name = "txtHook_Close";
            this.txtHook_Close.PassWordChar = '\0';
            this.txtHook_Close.ReadOnly = true;
            this.txtHook_Close.ShowText = "";
            this.txtHook_Close.Size = new System.Drawing.Size(100, 24);
            this.txtHook_Close.TabIndex = 112;
            this.txtHook_Close.WaterText = "";
            this.txtHook_Close.WaterTextShow = false;
            // 
            // txtHook_Cancel
            // 
            this.txtHook_Cancel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_Cancel.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_Cancel.IsFouse = false;
            this.txtHook_Cancel.IsShowBorder = true;
            this.txtHook_Cancel.Location = new System.Drawing.Point(109, 253);
            this.txtHook_Cancel.Name = "txtHook_Cancel";
            this.txtHook_Cancel.PassWordChar = '\0';
            this.txtHook_Cancel.ReadOnly = true;
            this.txtHook_Cancel.ShowText = "";
            this.txtHook_Cancel.Size = new System.Drawing.Size(100, 24);
            this.txtHook_Cancel.TabIndex = 111;
            this.txtHook_Cancel.WaterText = "";
            this.txtHook_Cancel.WaterTextShow = false;
            // 
            // txtHook_SellClose
            // 
            this.txtHook_SellClose.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_SellClose.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_SellClose.IsFouse = false;
            this.txtHook_SellClose.IsShowBorder = true;
            this.txtHook_SellClose.Location = new System.Drawing.Point(109, 208);
            this.txtHook_SellClose.Name = "txtHook_SellClose";
            this.txtHook_SellClose.PassWordChar = '\0';
            this.txtHook_SellClose.ReadOnly = true;
            this.txtHook_SellClose.ShowText = "";
            this.txtHook_SellClose.Size = new System.Drawing.Size(100, 24);
            this.txtHook_SellClose.TabIndex = 110;
            this.txtHook_SellClose.WaterText = "";
            this.txtHook_SellClose.WaterTextShow = false;
            // 
            // txtHook_BuyClose
            // 
            this.txtHook_BuyClose.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_BuyClose.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_BuyClose.IsFouse = false;
            this.txtHook_BuyClose.IsShowBorder = true;
            this.txtHook_BuyClose.Location = new System.Drawing.Point(109, 158);
            this.txtHook_BuyClose.Name = "txtHook_BuyClose";
            this.txtHook_BuyClose.PassWordChar = '\0';
            this.txtHook_BuyClose.ReadOnly = true;
            this.txtHook_BuyClose.ShowText = "";
            this.txtHook_BuyClose.Size = new System.Drawing.Size(100, 24);
            this.txtHook_BuyClose.TabIndex = 109;
            this.txtHook_BuyClose.WaterText = "";
            this.txtHook_BuyClose.WaterTextShow = false;
            // 
            // txtHook_SellOpen
            // 
            this.txtHook_SellOpen.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_SellOpen.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_SellOpen.IsFouse = false;
            this.txtHook_SellOpen.IsShowBorder = true;
            this.txtHook_SellOpen.Location = new System.Drawing.Point(109, 112);
            this.txtHook_SellOpen.Name = "txtHook_SellOpen";
            this.txtHook_SellOpen.PassWordChar = '\0';
            this.txtHook_SellOpen.ReadOnly = true;
            this.txtHook_SellOpen.ShowText = "";
            this.txtHook_SellOpen.Size = new System.Drawing.Size(100, 24);
            this.txtHook_SellOpen.TabIndex = 108;
            this.txtHook_SellOpen.WaterText = "";
            this.txtHook_SellOpen.WaterTextShow = false;
            // 
            // txtHook_BuyOpen
            // 
            this.txtHook_BuyOpen.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtHook_BuyOpen.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtHook_BuyOpen.IsFouse = false;
            this.txtHook_BuyOpen.IsShowBorder = true;
            this.txtHook_BuyOpen.Location = new System.Drawing.Point(109, 64);
            this.txtHook_BuyOpen.Name = "txtHook_BuyOpen";
            this.txtHook_BuyOpen.PassWordChar = '\0';
            this.txtHook_BuyOpen.ReadOnly = true;
            this.txtHook_BuyOpen.ShowText = "";
            this.txtHook_BuyOpen.Size = new System.Drawing.Size(100, 24);
            this.txtHook_BuyOpen.TabIndex = 107;
            this.txtHook_BuyOpen.WaterText = "";
            this.txtHook_BuyOpen.WaterTextShow = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.DrawBorder = false;
            this.label14.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label14.DrawUnderLine = false;
            this.label14.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label14.IsLinkLabel = false;
            this.label14.IsRoundRegion = false;
            this.label14.LinkColor = System.Drawing.Color.Red;
            this.label14.Location = new System.Drawing.Point(50, 368);
            this.label14.Name = "label14";
            this.label14.RoundRadius = 2;
            this.label14.ShowText = "快捷键在下单板勾选快速时生效，其操作仅针对下单板锁定合约。";
            this.label14.Size = new System.Drawing.Size(393, 20);
            this.label14.TabIndex = 106;
            this.label14.TextCenter = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.DrawBorder = false;
            this.label15.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label15.DrawUnderLine = false;
            this.label15.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label15.IsLinkLabel = false;
            this.label15.IsRoundRegion = false;
            this.label15.LinkColor = System.Drawing.Color.Red;
            this.label15.Location = new System.Drawing.Point(283, 212);
            this.label15.Name = "label15";
            this.label15.RoundRadius = 2;
            this.label15.ShowText = "卖平价";
            this.label15.Size = new System.Drawing.Size(45, 20);
            this.label15.TabIndex = 99;
            this.label15.TextCenter = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.DrawBorder = false;
            this.label16.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label16.DrawUnderLine = false;
            this.label16.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label16.IsLinkLabel = false;
            this.label16.IsRoundRegion = false;
            this.label16.LinkColor = System.Drawing.Color.Red;
            this.label16.Location = new System.Drawing.Point(283, 162);
            this.label16.Name = "label16";
            this.label16.RoundRadius = 2;
            this.label16.ShowText = "买平价";
            this.label16.Size = new System.Drawing.Size(45, 20);
            this.label16.TabIndex = 98;
            this.label16.TextCenter = false;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.DrawBorder = false;
            this.label17.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label17.DrawUnderLine = false;
            this.label17.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label17.IsLinkLabel = false;
            this.label17.IsRoundRegion = false;
            this.label17.LinkColor = System.Drawing.Color.Red;
            this.label17.Location = new System.Drawing.Point(282, 116);
            this.label17.Name = "label17";
            this.label17.RoundRadius = 2;
            this.label17.ShowText = "卖开价";
            this.label17.Size = new System.Drawing.Size(45, 20);
            this.label17.TabIndex = 97;
            this.label17.TextCenter = false;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.DrawBorder = false;
            this.label18.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label18.DrawUnderLine = false;
            this.label18.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label18.IsLinkLabel = false;
            this.label18.IsRoundRegion = false;
            this.label18.LinkColor = System.Drawing.Color.Red;
            this.label18.Location = new System.Drawing.Point(282, 68);
            this.label18.Name = "label18";
            this.label18.RoundRadius = 2;
            this.label18.ShowText = "买开价";
            this.label18.Size = new System.Drawing.Size(45, 20);
            this.label18.TabIndex = 96;
            this.label18.TextCenter = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.DrawBorder = false;
            this.label19.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label19.DrawUnderLine = false;
            this.label19.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label19.IsLinkLabel = false;
            this.label19.IsRoundRegion = false;
            this.label19.LinkColor = System.Drawing.Color.Red;
            this.label19.Location = new System.Drawing.Point(50, 304);
            this.label19.Name = "label19";
            this.label19.RoundRadius = 2;
            this.label19.ShowText = "清仓";
            this.label19.Size = new System.Drawing.Size(32, 20);
            this.label19.TabIndex = 95;
            this.label19.TextCenter = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.DrawBorder = false;
            this.label20.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label20.DrawUnderLine = false;
            this.label20.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label20.IsLinkLabel = false;
            this.label20.IsRoundRegion = false;
            this.label20.LinkColor = System.Drawing.Color.Red;
            this.label20.Location = new System.Drawing.Point(50, 255);
            this.label20.Name = "label20";
            this.label20.RoundRadius = 2;
            this.label20.ShowText = "撤单";
            this.label20.Size = new System.Drawing.Size(32, 20);
            this.label20.TabIndex = 93;
            this.label20.TextCenter = false;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.DrawBorder = false;
            this.label21.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label21.DrawUnderLine = false;
            this.label21.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label21.IsLinkLabel = false;
            this.label21.IsRoundRegion = false;
            this.label21.LinkColor = System.Drawing.Color.Red;
            this.label21.Location = new System.Drawing.Point(50, 211);
            this.label21.Name = "label21";
            this.label21.RoundRadius = 2;
            this.label21.ShowText = "卖平";
            this.label21.Size = new System.Drawing.Size(32, 20);
            this.label21.TabIndex = 91;
            this.label21.TextCenter = false;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.DrawBorder = false;
            this.label22.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label22.DrawUnderLine = false;
            this.label22.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label22.IsLinkLabel = false;
            this.label22.IsRoundRegion = false;
            this.label22.LinkColor = System.Drawing.Color.Red;
            this.label22.Location = new System.Drawing.Point(50, 161);
            this.label22.Name = "label22";
            this.label22.RoundRadius = 2;
            this.label22.ShowText = "买平";
            this.label22.Size = new System.Drawing.Size(32, 20);
            this.label22.TabIndex = 89;
            this.label22.TextCenter = false;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.DrawBorder = false;
            this.label23.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label23.DrawUnderLine = false;
            this.label23.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label23.IsLinkLabel = false;
            this.label23.IsRoundRegion = false;
            this.label23.LinkColor = System.Drawing.Color.Red;
            this.label23.Location = new System.Drawing.Point(50, 115);
            this.label23.Name = "label23";
            this.label23.RoundRadius = 2;
            this.label23.ShowText = "卖开";
            this.label23.Size = new System.Drawing.Size(32, 20);
            this.label23.TabIndex = 87;
            this.label23.TextCenter = false;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.DrawBorder = false;
            this.label24.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.label24.DrawUnderLine = false;
            this.label24.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label24.IsLinkLabel = false;
            this.label24.IsRoundRegion = false;
            this.label24.LinkColor = System.Drawing.Color.Red;
            this.label24.Location = new System.Drawing.Point(50, 67);
            this.label24.Name = "label24";
            this.label24.RoundRadius = 2;
            this.label24.ShowText = "买开";
            this.label24.Size = new System.Drawing.Size(32, 20);
            this.label24.TabIndex = 85;
            this.label24.TextCenter = false;
            // 
            // KnSetShortcut
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlSetShortcut);
            this.Name = "KnSetShortcut";
            this.Size = new System.Drawing.Size(690, 490);
            this.Load += new System.EventHandler(this.KnSetShortcut_Load);
            this.pnlSetShortcut.ResumeLayout(false);
            this.pnlSetShortcut.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSetShortcut;
        private TorriBex.KnUserDropDown.KnUserDropDown cbHook_SellOpen;
        private TorriBex.KnUserDropDown.KnUserDropDown cbHook_BuyOpen;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbRapidOpenOrderAffirm;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbQuickOrderLockPlate;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_Close;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_Cancel;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_SellClose;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_BuyClose;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_SellOpen;
        private TorriBex.KnUserTextBox.KnUserTextBox txtHook_BuyOpen;
        private TorriBex.KnUserLabel.KnUserLabel label14;
        private TorriBex.KnUserLabel.KnUserLabel label15;
        private TorriBex.KnUserLabel.KnUserLabel label16;
        private TorriBex.KnUserLabel.KnUserLabel label17;
        private TorriBex.KnUserLabel.KnUserLabel label18;
        private TorriBex.KnUserLabel.KnUserLabel label19;
        private TorriBex.KnUserLabel.KnUserLabel label20;
        private TorriBex.KnUserLabel.KnUserLabel label21;
        private TorriBex.KnUserLabel.KnUserLabel label22;
        private TorriBex.KnUserLabel.KnUserLabel label23;
        private TorriBex.KnUserLabel.KnUserLabel label24;
        private TorriBex.KnUserDropDown.KnUserDropDown cbHook_SellClose;
        private TorriBex.KnUserDropDown.KnUserDropDown cbHook_BuyClose;
    }
}
