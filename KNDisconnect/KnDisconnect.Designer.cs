namespace KNDisconnect
{
    partial class KnDisconnect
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
            this.labDisconnect = new System.Windows.Forms.Label();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.pnlImage);
            this.pnlMain.Controls.Add(this.labDisconnect);
            this.pnlMain.Size = new System.Drawing.Size(294, 222);
            // 
            // labDisconnect
            // 
            this.labDisconnect.AutoSize = true;
            this.labDisconnect.Location = new System.Drawing.Point(53, 142);
            this.labDisconnect.Name = "labDisconnect";
            this.labDisconnect.Size = new System.Drawing.Size(0, 12);
            this.labDisconnect.TabIndex = 0;
            // 
            // pnlImage
            // 
            this.pnlImage.Location = new System.Drawing.Point(90, 34);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new System.Drawing.Size(105, 80);
            this.pnlImage.TabIndex = 25;
            // 
            // KnDisconnect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(300, 250);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0x86)));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 250);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 250);
            this.Name = "KnDisconnect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "KnDisconnect";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KnDisconnect_FormClosing);
            this.Load += new System.EventHandler(this.KnDisconnect_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);



        }

        #endregion

        private System.Windows.Forms.Label labDisconnect;
        private System.Windows.Forms.Panel pnlImage;
    }
}
