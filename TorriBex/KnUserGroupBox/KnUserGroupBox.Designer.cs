namespace TorriBex.KnUserGroupBox
{
    partial class KnUserGroupBox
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
            this.Name = "KnUserGroupBox";
            this.ResumeLayout(false);
        }
    }
}
