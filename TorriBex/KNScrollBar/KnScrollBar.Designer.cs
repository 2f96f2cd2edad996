namespace TorriBex.KNScrollBar
{
    partial class KnScrollBar
    {
        /// <summary>必需的设计器变量</summary>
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
            // KnScrollBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnScrollBar";
            this.Size = new System.Drawing.Size(335, 17);
            this.Load += new System.EventHandler(this.KnScrollBar_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnScrollBar_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.KnScrollBar_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnScrollBar_MouseDown);
            this.MouseLeave += new System.EventHandler(this.KnScrollBar_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnScrollBar_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnScrollBar_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
