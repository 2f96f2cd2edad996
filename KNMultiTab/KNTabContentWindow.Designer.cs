namespace KNMultiTab
{
    partial class KNTabContentWindow
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.panelToolBar = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.pnlMain.Controls.Add(this.panelContent);
            this.pnlMain.Controls.Add(this.panelToolBar);
            // 
            // panelToolBar
            // 
            this.panelToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolBar.Location = new System.Drawing.Point(0, 0);
            this.panelToolBar.Name = "panelToolBar";
            this.panelToolBar.Size = new System.Drawing.Size(1200, 32);
            this.panelToolBar.TabIndex = 0;
            // 
            // panelContent
            // 
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Location = new System.Drawing.Point(0, 32);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(1200, 635);
            this.panelContent.TabIndex = 1;
            // 
            // KNTabContentWindow
            // 
            this.ClientSize = new System.Drawing.Size(1206, 695);
            this.MaximumSize = new System.Drawing.Size(0, 0);
            this.Name = "KNTabContentWindow";
            this.ShowIcon = false;
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelToolBar;
        private System.Windows.Forms.Panel panelContent;
    }
}
