namespace TorriBex.KnInstrumentDropBox
{
    partial class KnInstrumentDropBox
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtBoxShow = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.SuspendLayout();
            // 
            // txtBoxShow
            // 
            this.txtBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxShow.BackColor = System.Drawing.Color.White;
            this.txtBoxShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxShow.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.txtBoxShow.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtBoxShow.Location = new System.Drawing.Point(1, 3);
            this.txtBoxShow.Name = "txtBoxShow";
            this.txtBoxShow.Size = new System.Drawing.Size(94, 14);
            this.txtBoxShow.TabIndex = 1;
            // 
            // KnInstrumentDropBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtBoxShow);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "KnInstrumentDropBox";
            this.Size = new System.Drawing.Size(100, 24);
            this.Load += new System.EventHandler(this.KnInstrumentDropBox_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TorriBex.KnTextBox.KnOriginalText txtBoxShow;
    }
}
