namespace KNOrderInsert
{
    partial class KnOrderInsert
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlChannel = new System.Windows.Forms.Panel();
            this.TabUserControl = new TorriBex.KnTabUserControl.KnTabUserControl();
            this.SuspendLayout();
            // 
            // pnlChannel
            // 
            this.pnlChannel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlChannel.BackColor = System.Drawing.Color.Transparent;
            this.pnlChannel.Location = new System.Drawing.Point(4, 28);
            this.pnlChannel.Name = "pnlChannel";
            this.pnlChannel.Size = new System.Drawing.Size(382, 216);
            this.pnlChannel.TabIndex = 86;
            // 
            // TabUserControl
            // 
            this.TabUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabUserControl.Location = new System.Drawing.Point(0, 0);
            this.TabUserControl.Name = "TabUserControl";
            this.TabUserControl.Size = new System.Drawing.Size(391, 248);
            this.TabUserControl.TabIndex = 82;
            // 
            // KnOrderInsert
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlChannel);
            this.Controls.Add(this.TabUserControl);
            this.Name = "KnOrderInsert";
            this.Size = new System.Drawing.Size(391, 248);
            this.Load += new System.EventHandler(this.KnOrder_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnOrder_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        private TorriBex.KnTabUserControl.KnTabUserControl TabUserControl;
        private System.Windows.Forms.Panel pnlChannel;
    }
}
