namespace TorriBex.KnWebBrowser
{
    partial class KnWebBrowser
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlHead = new System.Windows.Forms.Panel();
            this.pnlCenter = new System.Windows.Forms.Panel();
            this.wbStart = new System.Windows.Forms.WebBrowser();
            this.tpHand = new System.Windows.Forms.ToolTip(this.components);
            this.pnlCenter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHead
            // 
            this.pnlHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHead.BackColor = System.Drawing.Color.White;
            this.pnlHead.Location = new System.Drawing.Point(3, 3);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(994, 28);
            this.pnlHead.TabIndex = 0;
            this.pnlHead.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlHead_Paint);
            this.pnlHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlHead_MouseDown);
            this.pnlHead.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlHead_MouseMove);
            // 
            // pnlCenter
            // 
            this.pnlCenter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCenter.BackColor = System.Drawing.Color.White;
            this.pnlCenter.Controls.Add(this.wbStart);
            this.pnlCenter.Location = new System.Drawing.Point(3, 31);
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Size = new System.Drawing.Size(994, 367);
            this.pnlCenter.TabIndex = 1;
            // 
            // wbStart
            // 
            this.wbStart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbStart.IsWebBrowserContextMenuEnabled = false;
            this.wbStart.Location = new System.Drawing.Point(0, 0);
            this.wbStart.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbStart.Name = "wbStart";
            this.wbStart.ScriptErrorsSuppressed = true;
            this.wbStart.Size = new System.Drawing.Size(994, 367);
            this.wbStart.TabIndex = 0;
            this.wbStart.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.wbStart_Navigated);
            // 
            // KnWebBrowser
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.ClientSize = new System.Drawing.Size(1000, 400);
            this.Controls.Add(this.pnlCenter);
            this.Controls.Add(this.pnlHead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KnWebBrowser";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.WebBrowser_Load);
            this.SizeChanged += new System.EventHandler(this.WebBrowser_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.WebBrowser_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WebBrowser_KeyPress);
            this.pnlCenter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
