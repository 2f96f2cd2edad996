namespace KNTradeDetail
{
	partial class KnTradeDetail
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
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.btnShowAllData = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnSetGridStyle = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSetColumnsStyle = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnExportData = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.menuStrip.SuspendLayout();
			this.SuspendLayout();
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
            this.btnExportData});
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(149, 104);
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
			// btnExportData
			// 
			this.btnExportData.Name = "btnExportData";
			this.btnExportData.Size = new System.Drawing.Size(148, 22);
			this.btnExportData.Text = "导出表格数据";
			// 
			// pnlMain
			// 
			this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMain.Location = new System.Drawing.Point(3, 3);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(1470, 373);
			this.pnlMain.TabIndex = 1;
			// 
			// KnTradeDetail
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.pnlMain);
			this.Name = "KnTradeDetail";
			this.Size = new System.Drawing.Size(1476, 379);
			this.Load += new System.EventHandler(this.KnRecord_Load);
			this.menuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ContextMenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem btnSetGridStyle;
		private System.Windows.Forms.ToolStripMenuItem btnSetColumnsStyle;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.ToolStripMenuItem btnExportData;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem btnShowAllData;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	}
}
