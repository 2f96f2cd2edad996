namespace KNSearchEngine
{
    partial class KnContractFrom
    {
        private System.ComponentModel.IContainer components = null;

        private TorriBex.KnUserListView.KnListView knListInstruments;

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
            this.knListInstruments = new TorriBex.KnUserListView.KnListView();
            this.SuspendLayout();
            // 
            // knListInstruments
            // 
            this.knListInstruments.IsMultiChecked = false;
            this.knListInstruments.Location = new System.Drawing.Point(2, 2);
            this.knListInstruments.Name = "knListInstruments";
            this.knListInstruments.SelectItem = null;
            this.knListInstruments.Size = new System.Drawing.Size(177, 153);
            this.knListInstruments.TabIndex = 1;
            // 
            // KnContractFrom
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(181, 157);
            this.Controls.Add(this.knListInstruments);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "KnContractFrom";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KnContractFrom";
            this.ResumeLayout(false);
        }
    }
}
