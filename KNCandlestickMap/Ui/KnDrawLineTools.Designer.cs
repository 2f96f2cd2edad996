namespace KNCandlestickMap.Ui
{
    partial class KnDrawLineTools
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.pnlShow = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Location = new System.Drawing.Point(0, 25);
            this.pnlMain.Size = new System.Drawing.Size(177, 179);
            // 
            // pnlShow
            // 
            this.pnlShow.Location = new System.Drawing.Point(2, 2);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new System.Drawing.Size(173, 174);
            this.pnlShow.TabIndex = 37;
            // 
            // KnDrawLineTools
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(177, 204);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(177, 204);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(177, 204);
            this.Name = "KnDrawLineTools";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "";
            this.Load += new System.EventHandler(this.KnDrawLineTools_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlShow;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
