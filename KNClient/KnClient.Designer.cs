namespace KNClient
{
    partial class KnClient
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnClient));
            this.lblSale = new System.Windows.Forms.Label();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.TabUserControl = new TorriBex.KnTabUserControl.KnTabUserControl();
            this.pnlTrade = new System.Windows.Forms.Panel();
            this.pnlDetails = new System.Windows.Forms.Panel();
            this.pnlOrder = new System.Windows.Forms.Panel();
            this.pnlFunds = new System.Windows.Forms.Panel();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.pnlTab = new System.Windows.Forms.Panel();
            this.MyNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlTrade.SuspendLayout();
            this.pnlDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.pnlMain.Controls.Add(this.pnlTab);
            this.pnlMain.Controls.Add(this.pnlTrade);
            this.pnlMain.Controls.Add(this.pnlTools);
            this.pnlMain.Controls.Add(this.pnlStatus);
            // 
            // lblSale
            // 
            resources.ApplyResources(this.lblSale, "lblSale");
            this.lblSale.Name = "lblSale";
            // 
            // pnlTools
            // 
            this.pnlTools.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            resources.ApplyResources(this.pnlTools, "pnlTools");
            this.pnlTools.Name = "pnlTools";
            // 
            // TabUserControl
            // 
            resources.ApplyResources(this.TabUserControl, "TabUserControl");
            ((System.Windows.Forms.Control)this.TabUserControl).Name = "TabUserControl";
            // 
            // pnlTrade
            // 
            this.pnlTrade.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.pnlTrade.Controls.Add(this.pnlDetails);
            this.pnlTrade.Controls.Add(this.pnlOrder);
            this.pnlTrade.Controls.Add(this.pnlFunds);
            resources.ApplyResources(this.pnlTrade, "pnlTrade");
            this.pnlTrade.Name = "pnlTrade";
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.TabUserControl);
            resources.ApplyResources(this.pnlDetails, "pnlDetails");
            this.pnlDetails.Name = "pnlDetails";
            // 
            // pnlOrder
            // 
            this.pnlOrder.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            resources.ApplyResources(this.pnlOrder, "pnlOrder");
            this.pnlOrder.Name = "pnlOrder";
            // 
            // pnlFunds
            // 
            this.pnlFunds.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            resources.ApplyResources(this.pnlFunds, "pnlFunds");
            this.pnlFunds.Name = "pnlFunds";
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            resources.ApplyResources(this.pnlStatus, "pnlStatus");
            this.pnlStatus.Name = "pnlStatus";
            // 
            // pnlTab
            // 
            this.pnlTab.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            resources.ApplyResources(this.pnlTab, "pnlTab");
            this.pnlTab.Name = "pnlTab";
            // 
            // MyNotifyIcon
            // 
            resources.ApplyResources(this.MyNotifyIcon, "MyNotifyIcon");
            // 
            // KnClient
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Name = "KnClient";
            this.Activated += new System.EventHandler(this.KnClient_Activated);
            this.Deactivate += new System.EventHandler(this.KnClient_Deactivate);
            this.Move += new System.EventHandler(this.KnClient_Move);
            this.pnlMain.ResumeLayout(false);
            this.pnlTrade.ResumeLayout(false);
            this.pnlDetails.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblSale;
        private System.Windows.Forms.Panel pnlTools;
        private TorriBex.KnTabUserControl.KnTabUserControl TabUserControl;
        private System.Windows.Forms.Panel pnlTrade;
        private System.Windows.Forms.Panel pnlFunds;
        private System.Windows.Forms.Panel pnlOrder;
        private System.Windows.Forms.Panel pnlDetails;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Panel pnlTab;
        private System.Windows.Forms.NotifyIcon MyNotifyIcon;
    }
}
