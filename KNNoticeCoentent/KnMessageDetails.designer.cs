namespace KNNoticeCoentent
{
    partial class KnMessageDetails
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tTextMessage = new System.Windows.Forms.RichTextBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.pnlMain.Controls.Add(this.tTextMessage);
            this.pnlMain.Size = new System.Drawing.Size(912, 477);
            // 
            // tTextMessage
            // 
            this.tTextMessage.Location = new System.Drawing.Point(4, 4);
            this.tTextMessage.Name = "tTextMessage";
            this.tTextMessage.ReadOnly = true;
            this.tTextMessage.Size = new System.Drawing.Size(905, 470);
            this.tTextMessage.TabIndex = 0;
            this.tTextMessage.Text = "";
            // 
            // KnMessageDetails
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(918, 505);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.MinimumSize = new System.Drawing.Size(918, 505);
            this.Name = "KnMessageDetails";
            this.MaximumSize = new System.Drawing.Size(918, 505);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "消息正文";
            this.Load += new System.EventHandler(this.KnMessageDetails_Load);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RichTextBox tTextMessage;
    }
}
