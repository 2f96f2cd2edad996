namespace TorriBex.KnNumberUpDown {
    partial class KnNumberUpDown {
        #region 组件设计器生成的代码

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtShow = new TorriBex.KnTextBox.KnOriginalText(this.components);
            this.SuspendLayout();
            // 
            // txtShow
            // 
            this.txtShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShow.BackColor = System.Drawing.Color.White;
            this.txtShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtShow.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.txtShow.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtShow.Location = new System.Drawing.Point(1, 3);
            this.txtShow.Name = "txtShow";
            this.txtShow.Size = new System.Drawing.Size(149, 18);
            this.txtShow.TabIndex = 0;
            this.txtShow.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // KnNumberUpDown
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtShow);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "KnNumberUpDown";
            this.Size = new System.Drawing.Size(175, 25);
            this.Load += new System.EventHandler(this.KnNumberUpDown_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TorriBex.KnTextBox.KnOriginalText txtShow;

    }
}
