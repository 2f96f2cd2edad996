namespace TorriBex.KnRadioButton
{
    partial class KnRadioButton
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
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
            this.SuspendLayout();
            // 
            // KnRadioButton
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnRadioButton";
            this.Size = new System.Drawing.Size(129, 36);
            this.Load += new System.EventHandler(this.KnRadioButton_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
