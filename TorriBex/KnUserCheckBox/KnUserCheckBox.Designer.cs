namespace TorriBex.KnUserCheckBox
{
    partial class KnUserCheckBox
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
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Name = "KnUserCheckBox";
            this.Size = new System.Drawing.Size(118, 50);
            this.Load += new System.EventHandler(this.KnUserCheckBox_Load);
            this.ResumeLayout(false);
        }
    }
}
