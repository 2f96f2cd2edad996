namespace TorriBex.KnUserTextBox
{
    partial class KnUserTextBox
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
            this.txtBoxShow = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtBoxShow
            // 
            this.txtBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBoxShow.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtBoxShow.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBoxShow.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtBoxShow.Location = new System.Drawing.Point(1, 2);
            this.txtBoxShow.Name = "txtBoxShow";
            this.txtBoxShow.Size = new System.Drawing.Size(144, 18);
            this.txtBoxShow.TabIndex = 0;
            this.txtBoxShow.Click += new System.EventHandler(this.txtBoxShow_Click);
            // 
            // KnUserTextBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.txtBoxShow);
            this.Name = "KnUserTextBox";
            this.Size = new System.Drawing.Size(149, 49);
            this.Load += new System.EventHandler(this.KnUserTextBox_Load);
            this.Click += new System.EventHandler(this.KnUserTextBox_Click);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtBoxShow;
    }
}
