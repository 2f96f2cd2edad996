namespace TorriBex.KnUserLabel
{
    partial class KnUserLabel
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
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "KnUserLabel";
            this.Size = new System.Drawing.Size(113, 75);
            this.Load += new System.EventHandler(this.KnUserLabel_Load);
            this.ResumeLayout(false);
        }
    }
}
