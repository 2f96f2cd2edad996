namespace KNCandlestickMap
{
    partial class KnSetParameters
    {
        private System.Windows.Forms.Panel pnlBottom;
        private TorriBex.KnButton.KnButton btnDefault;
        private TorriBex.KnButton.KnButton btnCancle;
        private TorriBex.KnButton.KnButton btnOk;
        private TorriBex.KnRichText.KnRichTextBox richTextShow;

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
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.richTextShow = new TorriBex.KnRichText.KnRichTextBox();
            this.btnCancle = new TorriBex.KnButton.KnButton();
            this.btnOk = new TorriBex.KnButton.KnButton();
            this.btnDefault = new TorriBex.KnButton.KnButton();
            this.pnlMain.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.pnlBottom);
            this.pnlMain.Size = new System.Drawing.Size(324, 301);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.richTextShow);
            this.pnlBottom.Controls.Add(this.btnCancle);
            this.pnlBottom.Controls.Add(this.btnOk);
            this.pnlBottom.Controls.Add(this.btnDefault);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 126);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(324, 175);
            this.pnlBottom.TabIndex = 4;
            // 
            // richTextShow
            // 
            this.richTextShow.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextShow.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.richTextShow.Location = new System.Drawing.Point(20, 10);
            this.richTextShow.Margin = new System.Windows.Forms.Padding(0);
            this.richTextShow.Name = "richTextShow";
            this.richTextShow.Size = new System.Drawing.Size(284, 108);
            this.richTextShow.TabIndex = 15;
            // 
            // btnCancle
            // 
            this.btnCancle.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnCancle.ButtonText = "取消";
            this.btnCancle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnCancle.Location = new System.Drawing.Point(236, 135);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(70, 25);
            this.btnCancle.TabIndex = 14;
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnOk.ButtonText = "确定";
            this.btnOk.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(157, 135);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(70, 25);
            this.btnOk.TabIndex = 13;
            // 
            // btnDefault
            // 
            this.btnDefault.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnDefault.ButtonText = "恢复默认值";
            this.btnDefault.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnDefault.Location = new System.Drawing.Point(16, 135);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(83, 25);
            this.btnDefault.TabIndex = 12;
            // 
            // KnSetParameters
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(330, 328);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(330, 328);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 328);
            this.Name = "KnSetParameters";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KnSetParameters";
            this.Load += new System.EventHandler(this.KnSetParameters_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
