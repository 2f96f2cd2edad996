namespace TorriBex.KnUserDevideLine
{
    partial class KnUserDevideLine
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
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "KnUserDevideLine";
            this.Size = new System.Drawing.Size(149, 10);
            this.Load += new System.EventHandler(this.KnUserDevideLine_Load);
            this.ResumeLayout(false);
        }
    }
}
