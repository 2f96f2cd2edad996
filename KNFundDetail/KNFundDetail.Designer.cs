namespace KNFundDetail
{
    partial class KnFundDetail
    {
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // KnFundDetail
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnFundDetail";
            this.Size = new System.Drawing.Size(993, 38);
            this.Load += new System.EventHandler(this.KnShowTips_Load);
            this.SizeChanged += new System.EventHandler(this.KnFundDetail_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.KnFundDetail_MouseClick);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnFundDetail_MouseMove);
            this.ResumeLayout(false);
        }
    }
}
