namespace KNCandlestickMap.Ui
{
    partial class KnLineLocation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.knUserLabel1 = new TorriBex.KnUserLabel.KnUserLabel();
            this.knUserLabel2 = new TorriBex.KnUserLabel.KnUserLabel();
            this.txtPrice = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.btnOpen = new TorriBex.KnButton.KnButton();
            this.btnClose = new TorriBex.KnButton.KnButton();
            this.btnHeight = new TorriBex.KnButton.KnButton();
            this.btnLow = new TorriBex.KnButton.KnButton();
            this.timeEdit = new TorriBex.KnUserTimeEdit.KnUserTimeEdit();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.timeEdit);
            this.pnlMain.Controls.Add(this.btnLow);
            this.pnlMain.Controls.Add(this.btnHeight);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.Controls.Add(this.btnOpen);
            this.pnlMain.Controls.Add(this.txtPrice);
            this.pnlMain.Controls.Add(this.knUserLabel2);
            this.pnlMain.Controls.Add(this.knUserLabel1);
            this.pnlMain.Size = new System.Drawing.Size(254, 93);
            // 
            // knUserLabel1
            // 
            this.knUserLabel1.DrawBorder = false;
            this.knUserLabel1.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel1.DrawUnderLine = false;
            this.knUserLabel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel1.IsLinkLabel = false;
            this.knUserLabel1.IsRoundRegion = false;
            this.knUserLabel1.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel1.Location = new System.Drawing.Point(6, 11);
            this.knUserLabel1.Name = "knUserLabel1";
            this.knUserLabel1.RoundRadius = 2;
            this.knUserLabel1.ShowText = "时间";
            this.knUserLabel1.Size = new System.Drawing.Size(34, 27);
            this.knUserLabel1.TabIndex = 0;
            this.knUserLabel1.TextCenter = false;
            // 
            // knUserLabel2
            // 
            this.knUserLabel2.DrawBorder = false;
            this.knUserLabel2.DrawBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(63)))), ((int)(((byte)(158)))), ((int)(((byte)(14)))));
            this.knUserLabel2.DrawUnderLine = false;
            this.knUserLabel2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.knUserLabel2.IsLinkLabel = false;
            this.knUserLabel2.IsRoundRegion = false;
            this.knUserLabel2.LinkColor = System.Drawing.Color.Red;
            this.knUserLabel2.Location = new System.Drawing.Point(6, 49);
            this.knUserLabel2.Name = "knUserLabel2";
            this.knUserLabel2.RoundRadius = 2;
            this.knUserLabel2.ShowText = "价格";
            this.knUserLabel2.Size = new System.Drawing.Size(34, 27);
            this.knUserLabel2.TabIndex = 2;
            this.knUserLabel2.TextCenter = false;
            // 
            // txtPrice
            // 
            this.txtPrice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.txtPrice.Imemode = System.Windows.Forms.ImeMode.Disable;
            this.txtPrice.IsFouse = false;
            this.txtPrice.Location = new System.Drawing.Point(42, 49);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.PassWordChar = '\0';
            this.txtPrice.ReadOnly = true;
            this.txtPrice.ShowText = "";
            this.txtPrice.Size = new System.Drawing.Size(89, 24);
            this.txtPrice.TabIndex = 3;
            this.txtPrice.WaterText = "";
            this.txtPrice.WaterTextShow = false;
            // 
            // btnOpen
            // 
            this.btnOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnOpen.ButtonText = "开";
            this.btnOpen.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOpen.Location = new System.Drawing.Point(137, 49);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(21, 25);
            this.btnOpen.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnClose.ButtonText = "收";
            this.btnClose.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnClose.Location = new System.Drawing.Point(164, 49);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(21, 25);
            this.btnClose.TabIndex = 5;
            // 
            // btnHeight
            // 
            this.btnHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnHeight.ButtonText = "高";
            this.btnHeight.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnHeight.Location = new System.Drawing.Point(192, 49);
            this.btnHeight.Name = "btnHeight";
            this.btnHeight.Size = new System.Drawing.Size(21, 25);
            this.btnHeight.TabIndex = 6;
            // 
            // btnLow
            // 
            this.btnLow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnLow.ButtonText = "低";
            this.btnLow.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnLow.Location = new System.Drawing.Point(219, 49);
            this.btnLow.Name = "btnLow";
            this.btnLow.Size = new System.Drawing.Size(21, 25);
            this.btnLow.TabIndex = 7;
            // 
            // timeEdit
            // 
            this.timeEdit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.timeEdit.Location = new System.Drawing.Point(43, 12);
            this.timeEdit.Name = "timeEdit";
            this.timeEdit.Size = new System.Drawing.Size(197, 24);
            this.timeEdit.StringFormat = "yyyy-MM-dd HH:mm";
            this.timeEdit.TabIndex = 8;
            this.timeEdit.Value = new System.DateTime(2018, 3, 15, 13, 46, 6, 746);
            // 
            // KnLineLocation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(260, 120);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(260, 120);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(260, 120);
            this.Name = "KnLineLocation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "定位点";
            this.Load += new System.EventHandler(this.KnLineLocation_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TorriBex.KnUserLabel.KnUserLabel knUserLabel1;
        private TorriBex.KnButton.KnButton btnLow;
        private TorriBex.KnButton.KnButton btnHeight;
        private TorriBex.KnButton.KnButton btnClose;
        private TorriBex.KnButton.KnButton btnOpen;
        private TorriBex.KnUserTextBox.KnUserTextBox txtPrice;
        private TorriBex.KnUserLabel.KnUserLabel knUserLabel2;
        private TorriBex.KnUserTimeEdit.KnUserTimeEdit timeEdit;
    }
}
