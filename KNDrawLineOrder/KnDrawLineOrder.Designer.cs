namespace KNDrawLineOrder
{
    partial class KnDrawLineOrder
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
            this.btnBuyOpen = new TorriBex.KnButton.KnButton();
            this.upDownVolume = new TorriBex.KnNumberUpDown.KnNumberUpDown();
            this.btnSellOpen = new TorriBex.KnButton.KnButton();
            this.btnSellflat = new TorriBex.KnButton.KnButton();
            this.btnBuyFlat = new TorriBex.KnButton.KnButton();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.btnBuyFlat);
            this.pnlMain.Controls.Add(this.btnSellflat);
            this.pnlMain.Controls.Add(this.btnSellOpen);
            this.pnlMain.Controls.Add(this.upDownVolume);
            this.pnlMain.Controls.Add(this.btnBuyOpen);
            this.pnlMain.Location = new System.Drawing.Point(0, 25);
            this.pnlMain.Size = new System.Drawing.Size(533, 72);
            // 
            // btnBuyOpen
            // 
            this.btnBuyOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnBuyOpen.ButtonText = "button";
            this.btnBuyOpen.Location = new System.Drawing.Point(150, 23);
            this.btnBuyOpen.Name = "btnBuyOpen";
            this.btnBuyOpen.Size = new System.Drawing.Size(69, 25);
            this.btnBuyOpen.TabIndex = 0;
            this.btnBuyOpen.Click += new System.EventHandler(this.BtnClick);
            // 
            // upDownVolume
            // 
            this.upDownVolume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.upDownVolume.Location = new System.Drawing.Point(53, 23);
            this.upDownVolume.MaxValue = 1000;
            this.upDownVolume.MinValue = 1;
            this.upDownVolume.Name = "upDownVolume";
            this.upDownVolume.Size = new System.Drawing.Size(74, 24);
            this.upDownVolume.TabIndex = 1;
            this.upDownVolume.TextChangeValidate = true;
            this.upDownVolume.Tick = 1;
            this.upDownVolume.ValueText = "1";
            // 
            // btnSellOpen
            // 
            this.btnSellOpen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSellOpen.ButtonText = "button";
            this.btnSellOpen.Location = new System.Drawing.Point(250, 23);
            this.btnSellOpen.Name = "btnSellOpen";
            this.btnSellOpen.Size = new System.Drawing.Size(69, 25);
            this.btnSellOpen.TabIndex = 2;
            this.btnSellOpen.Click += new System.EventHandler(this.BtnClick);
            // 
            // btnSellflat
            // 
            this.btnSellflat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnSellflat.ButtonText = "button";
            this.btnSellflat.Location = new System.Drawing.Point(341, 23);
            this.btnSellflat.Name = "btnSellflat";
            this.btnSellflat.Size = new System.Drawing.Size(69, 25);
            this.btnSellflat.TabIndex = 3;
            this.btnSellflat.Click += new System.EventHandler(this.BtnClick);
            // 
            // btnBuyFlat
            // 
            this.btnBuyFlat.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnBuyFlat.ButtonText = "button";
            this.btnBuyFlat.Location = new System.Drawing.Point(434, 23);
            this.btnBuyFlat.Name = "btnBuyFlat";
            this.btnBuyFlat.Size = new System.Drawing.Size(69, 25);
            this.btnBuyFlat.TabIndex = 4;
            this.btnBuyFlat.Click += new System.EventHandler(this.BtnClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "label1";
            // 
            // KnDrawLineOrder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(533, 97);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(533, 97);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(533, 97);
            this.Name = "KnDrawLineOrder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "画线下单";
            this.Load += new System.EventHandler(this.KnDrawLineOrder_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private TorriBex.KnButton.KnButton btnBuyFlat;
        private TorriBex.KnButton.KnButton btnSellflat;
        private TorriBex.KnButton.KnButton btnSellOpen;
        private TorriBex.KnNumberUpDown.KnNumberUpDown upDownVolume;
        private TorriBex.KnButton.KnButton btnBuyOpen;
        private System.Windows.Forms.Label label1;
    }
}
