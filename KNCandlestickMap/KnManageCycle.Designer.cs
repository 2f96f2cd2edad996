namespace KNCandlestickMap
{
    partial class KnManageCycle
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
            this.btnLeft = new TorriBex.KnButton.KnButton();
            this.btnRight = new TorriBex.KnButton.KnButton();
            this.btnDelete = new TorriBex.KnButton.KnButton();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.lisCycle = new System.Windows.Forms.ListBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.lisCycle);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.btnDelete);
            this.pnlMain.Controls.Add(this.btnRight);
            this.pnlMain.Controls.Add(this.btnLeft);
            this.pnlMain.Size = new System.Drawing.Size(249, 273);
            // 
            // btnLeft
            // 
            this.btnLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnLeft.ButtonText = "左移";
            this.btnLeft.Location = new System.Drawing.Point(142, 31);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(80, 25);
            this.btnLeft.TabIndex = 5;
            // 
            // btnRight
            // 
            this.btnRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnRight.ButtonText = "右移";
            this.btnRight.Location = new System.Drawing.Point(142, 73);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(80, 25);
            this.btnRight.TabIndex = 6;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnDelete.ButtonText = "删除";
            this.btnDelete.Location = new System.Drawing.Point(142, 115);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 25);
            this.btnDelete.TabIndex = 7;
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Location = new System.Drawing.Point(142, 207);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(80, 25);
            this.btnConfirm.TabIndex = 8;
            // 
            // lisCycle
            // 
            this.lisCycle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lisCycle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lisCycle.FormattingEnabled = true;
            this.lisCycle.ItemHeight = 16;
            this.lisCycle.Location = new System.Drawing.Point(4, 16);
            this.lisCycle.Name = "lisCycle";
            this.lisCycle.Size = new System.Drawing.Size(120, 242);
            this.lisCycle.TabIndex = 9;
            // 
            // KnManageCycle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(255, 300);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(255, 300);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(255, 300);
            this.Name = "KnManageCycle";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "管理自定义周期";
            this.Load += new System.EventHandler(this.KnManageCycle_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TorriBex.KnButton.KnButton btnRight;
        private TorriBex.KnButton.KnButton btnLeft;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnButton.KnButton btnDelete;
        private System.Windows.Forms.ListBox lisCycle;


    }
}
