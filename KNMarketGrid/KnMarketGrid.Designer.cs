namespace KNMarketGrid
{
    partial class KnMarketGrid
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnMarketGrid));
            this.pnlShow = new System.Windows.Forms.Panel();
            this.menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnSetGridStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSetColumnsStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.btnIntoOptional = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveOptional = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemInstrumentsManagement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTickMap = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCandlistickMap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExportData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlShow
            // 
            resources.ApplyResources(this.pnlShow, "pnlShow");
            this.pnlShow.ContextMenuStrip = this.menuStrip;
            this.pnlShow.Name = "pnlShow";
            // 
            // menuStrip
            // 
            resources.ApplyResources(this.menuStrip, "menuStrip");
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSetGridStyle,
            this.btnSetColumnsStyle,
            this.btnIntoOptional,
            this.btnRemoveOptional,
            this.menuItemInstrumentsManagement,
            this.toolStripSeparator2,
            this.btnTickMap,
            this.btnCandlistickMap,
            this.toolStripSeparator1,
            this.btnExportData});
            this.menuStrip.Name = "menuStrip";
            // 
            // btnSetGridStyle
            // 
            resources.ApplyResources(this.btnSetGridStyle, "btnSetGridStyle");
            this.btnSetGridStyle.Name = "btnSetGridStyle";
            this.btnSetGridStyle.Click += new System.EventHandler(this.btnSetGridStyle_Click);
            // 
            // btnSetColumnsStyle
            // 
            resources.ApplyResources(this.btnSetColumnsStyle, "btnSetColumnsStyle");
            this.btnSetColumnsStyle.Name = "btnSetColumnsStyle";
            this.btnSetColumnsStyle.Click += new System.EventHandler(this.btnSetColumnsStyle_Click);
            // 
            // btnIntoOptional
            // 
            resources.ApplyResources(this.btnIntoOptional, "btnIntoOptional");
            this.btnIntoOptional.Name = "btnIntoOptional";
            this.btnIntoOptional.Click += new System.EventHandler(this.btnIntoOptional_Click);
            // 
            // btnRemoveOptional
            // 
            resources.ApplyResources(this.btnRemoveOptional, "btnRemoveOptional");
            this.btnRemoveOptional.Name = "btnRemoveOptional";
            this.btnRemoveOptional.Click += new System.EventHandler(this.btnRemoveOptional_Click);
            // 
            // menuItemInstrumentsManagement
            // 
            resources.ApplyResources(this.menuItemInstrumentsManagement, "menuItemInstrumentsManagement");
            this.menuItemInstrumentsManagement.Name = "menuItemInstrumentsManagement";
            this.menuItemInstrumentsManagement.Click += new System.EventHandler(this.menuItemInstrumentsManagement_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // btnTickMap
            // 
            resources.ApplyResources(this.btnTickMap, "btnTickMap");
            this.btnTickMap.Name = "btnTickMap";
            this.btnTickMap.Click += new System.EventHandler(this.btnTickMap_Click);
            // 
            // btnCandlistickMap
            // 
            resources.ApplyResources(this.btnCandlistickMap, "btnCandlistickMap");
            this.btnCandlistickMap.Name = "btnCandlistickMap";
            this.btnCandlistickMap.Click += new System.EventHandler(this.btnCandlistickMap_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnExportData
            // 
            resources.ApplyResources(this.btnExportData, "btnExportData");
            this.btnExportData.Name = "btnExportData";
            this.btnExportData.Click += new System.EventHandler(this.btnExportData_Click);
            // 
            // KnMarketGrid
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.pnlShow);
            this.Name = "KnMarketGrid";
            this.Load += new System.EventHandler(this.KnChartShowArea_Load);
            this.SizeChanged += new System.EventHandler(this.KnChartShowArea_SizeChanged);
            this.menuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlShow;
        private System.Windows.Forms.ContextMenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem btnSetGridStyle;
        private System.Windows.Forms.ToolStripMenuItem btnSetColumnsStyle;
        private System.Windows.Forms.ToolStripMenuItem btnIntoOptional;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveOptional;
        private System.Windows.Forms.ToolStripMenuItem btnTickMap;
        private System.Windows.Forms.ToolStripMenuItem btnCandlistickMap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem btnExportData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuItemInstrumentsManagement;
    }
}
