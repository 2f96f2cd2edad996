namespace KNOrderDetail
{
    partial class KnOrderDetail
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnShowAllData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetGridStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSetColumnsStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnCancle = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAllCancle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExportData = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlGrid = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.menuStrip.SuspendLayout();
            this.pnlGrid.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButton
            // 
            this.pnlButton.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlButton.Location = new System.Drawing.Point(0, 3);
            this.pnlButton.Name = "pnlButton";
            this.pnlButton.Size = new System.Drawing.Size(45, 298);
            this.pnlButton.TabIndex = 0;
            this.pnlButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlButton_MouseDown);
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1360, 298);
            this.pnlMain.TabIndex = 2;
            // 
            // menuStrip
            // 
            this.menuStrip.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnShowAllData,
            this.toolStripSeparator2,
            this.btnSetGridStyle,
            this.btnSetColumnsStyle,
            this.toolStripSeparator1,
            this.btnCancle,
            this.btnAllCancle,
            this.toolStripSeparator3,
            this.btnExportData});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(149, 154);
            // 
            // btnShowAllData
            // 
            this.btnShowAllData.Name = "btnShowAllData";
            this.btnShowAllData.Size = new System.Drawing.Size(148, 22);
            this.btnShowAllData.Text = "显示所有数据";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(145, 6);
            // 
            // btnSetGridStyle
            // 
            this.btnSetGridStyle.Name = "btnSetGridStyle";
            this.btnSetGridStyle.Size = new System.Drawing.Size(148, 22);
            this.btnSetGridStyle.Text = "表格样式配置";
            // 
            // btnSetColumnsStyle
            // 
            this.btnSetColumnsStyle.Name = "btnSetColumnsStyle";
            this.btnSetColumnsStyle.Size = new System.Drawing.Size(148, 22);
            this.btnSetColumnsStyle.Text = "表格列头配置";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(145, 6);
            // 
            // btnCancle
            // 
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(148, 22);
            this.btnCancle.Text = "撤单";
            // 
            // btnAllCancle
            // 
            this.btnAllCancle.Name = "btnAllCancle";
            this.btnAllCancle.Size = new System.Drawing.Size(148, 22);
            this.btnAllCancle.Text = "全撤";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(145, 6);
            // 
            // btnExportData
            // 
            this.btnExportData.Name = "btnExportData";
            this.btnExportData.Size = new System.Drawing.Size(148, 22);
            this.btnExportData.Text = "导出表格数据";
            // 
            // pnlGrid
            // 
            this.pnlGrid.Controls.Add(this.pnlMain);
            this.pnlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrid.Location = new System.Drawing.Point(0, 0);
            this.pnlGrid.Name = "pnlGrid";
            this.pnlGrid.Size = new System.Drawing.Size(1366, 304);
            this.pnlGrid.TabIndex = 3;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.pnlButton);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Location = new System.Drawing.Point(1366, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(48, 304);
            this.pnlRight.TabIndex = 4;
            // 
            // KnOrderDetail
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlGrid);
            this.Controls.Add(this.pnlRight);
            this.Name = "KnOrderDetail";
            this.Size = new System.Drawing.Size(1414, 304);
            this.Load += new System.EventHandler(this.KnTradeDelegate_Load);
            this.menuStrip.ResumeLayout(false);
            this.pnlGrid.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlButton;
        private System.Windows.Forms.ContextMenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem btnSetGridStyle;
        private System.Windows.Forms.ToolStripMenuItem btnSetColumnsStyle;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem btnExportData;
        private System.Windows.Forms.Panel pnlGrid;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.ToolStripMenuItem btnShowAllData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem btnCancle;
        private System.Windows.Forms.ToolStripMenuItem btnAllCancle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    }
}
