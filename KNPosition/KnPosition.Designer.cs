namespace KNPosition
{
    partial class KnPosition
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
            this.menuStrip = new System.Windows.Forms.ContextMenuStrip();
            this.tsmiShowAllData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiStyleSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiColumeSet = new System.Windows.Forms.ToolStripMenuItem();
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiClosePosition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReversePosition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLockPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClearPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRiskSet = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiImputData = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowAllData,
            this.toolStripSeparator1,
            this.tsmiStyleSet,
            this.tsmiColumeSet,
            this.aToolStripMenuItem,
            this.tsmiClosePosition,
            this.tsmiReversePosition,
            this.tsmiLockPosition,
            this.tsmiClearPosition,
            this.toolStripSeparator2,
            this.tsmiRiskSet,
            this.toolStripSeparator3,
            this.tsmiImputData});
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(149, 226);
            // 
            // tsmiShowAllData
            // 
            this.tsmiShowAllData.Name = "tsmiShowAllData";
            this.tsmiShowAllData.Size = new System.Drawing.Size(148, 22);
            this.tsmiShowAllData.Text = "显示所有数据";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(145, 6);
            // 
            // tsmiStyleSet
            // 
            this.tsmiStyleSet.Name = "tsmiStyleSet";
            this.tsmiStyleSet.Size = new System.Drawing.Size(148, 22);
            this.tsmiStyleSet.Text = "表格样式配置";
            // 
            // tsmiColumeSet
            // 
            this.tsmiColumeSet.Name = "tsmiColumeSet";
            this.tsmiColumeSet.Size = new System.Drawing.Size(148, 22);
            this.tsmiColumeSet.Text = "表格列头配置";
            // 
            // aToolStripMenuItem
            // 
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            this.aToolStripMenuItem.Size = new System.Drawing.Size(145, 6);
            // 
            // tsmiClosePosition
            // 
            this.tsmiClosePosition.Name = "tsmiClosePosition";
            this.tsmiClosePosition.Size = new System.Drawing.Size(148, 22);
            this.tsmiClosePosition.Text = "快速平仓";
            // 
            // tsmiReversePosition
            // 
            this.tsmiReversePosition.Name = "tsmiReversePosition";
            this.tsmiReversePosition.Size = new System.Drawing.Size(148, 22);
            this.tsmiReversePosition.Text = "快速反手";
            // 
            // tsmiLockPosition
            // 
            this.tsmiLockPosition.Name = "tsmiLockPosition";
            this.tsmiLockPosition.Size = new System.Drawing.Size(148, 22);
            this.tsmiLockPosition.Text = "快速锁仓";
            // 
            // tsmiClearPosition
            // 
            this.tsmiClearPosition.Name = "tsmiClearPosition";
            this.tsmiClearPosition.Size = new System.Drawing.Size(148, 22);
            this.tsmiClearPosition.Text = "全部清仓";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(145, 6);
            // 
            // tsmiRiskSet
            // 
            this.tsmiRiskSet.Name = "tsmiRiskSet";
            this.tsmiRiskSet.Size = new System.Drawing.Size(148, 22);
            this.tsmiRiskSet.Text = "止损止盈";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(145, 6);
            // 
            // tsmiImputData
            // 
            this.tsmiImputData.Name = "tsmiImputData";
            this.tsmiImputData.Size = new System.Drawing.Size(148, 22);
            this.tsmiImputData.Text = "导出表格数据";
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Location = new System.Drawing.Point(3, 3);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1242, 334);
            this.pnlMain.TabIndex = 1;
            // 
            // KnPosition
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlMain);
            this.Name = "KnPosition";
            this.Size = new System.Drawing.Size(1248, 340);
            this.Load += new System.EventHandler(this.KnPosition_Load);
            this.menuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.ContextMenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem tsmiStyleSet;
        private System.Windows.Forms.ToolStripMenuItem tsmiColumeSet;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowAllData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator aToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiClosePosition;
        private System.Windows.Forms.ToolStripMenuItem tsmiReversePosition;
        private System.Windows.Forms.ToolStripMenuItem tsmiLockPosition;
        private System.Windows.Forms.ToolStripMenuItem tsmiClearPosition;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiRiskSet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiImputData;
    }
}
