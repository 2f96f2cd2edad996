namespace KNTickMap
{
    partial class KnTickMap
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnTickMap));
            this.cmsOperational = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCandlestick = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMarket = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOptional = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiRelateOptional = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsOperational.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsOperational
            // 
            resources.ApplyResources(this.cmsOperational, "cmsOperational");
            this.cmsOperational.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCandlestick,
            this.tsmiMarket,
            this.tsmiOptional,
            this.toolStripSeparator1,
            this.tsmiRelateOptional,
            this.menuItemSelectInstrument});
            this.cmsOperational.Name = "cmsOperational";
            this.cmsOperational.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.cmsOperational_Closed);
            // 
            // tsmiCandlestick
            // 
            this.tsmiCandlestick.Name = "tsmiCandlestick";
            resources.ApplyResources(this.tsmiCandlestick, "tsmiCandlestick");
            this.tsmiCandlestick.Click += new System.EventHandler(this.tsmiCandlestick_Click);
            // 
            // tsmiMarket
            // 
            this.tsmiMarket.Name = "tsmiMarket";
            resources.ApplyResources(this.tsmiMarket, "tsmiMarket");
            this.tsmiMarket.Click += new System.EventHandler(this.tsmiMarket_Click);
            // 
            // tsmiOptional
            // 
            this.tsmiOptional.Name = "tsmiOptional";
            resources.ApplyResources(this.tsmiOptional, "tsmiOptional");
            this.tsmiOptional.Click += new System.EventHandler(this.tsmiOptional_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsmiRelateOptional
            // 
            this.tsmiRelateOptional.Name = "tsmiRelateOptional";
            resources.ApplyResources(this.tsmiRelateOptional, "tsmiRelateOptional");
            this.tsmiRelateOptional.Click += new System.EventHandler(this.tsmiRelateOptional_Click);
            // 
            // menuItemSelectInstrument
            // 
            this.menuItemSelectInstrument.Name = "menuItemSelectInstrument";
            resources.ApplyResources(this.menuItemSelectInstrument, "menuItemSelectInstrument");
            this.menuItemSelectInstrument.Click += new System.EventHandler(this.menuItemSelectInstrument_Click);
            // 
            // KnTickMap
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ContextMenuStrip = this.cmsOperational;
            this.Name = "KnTickMap";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.KnTickMap_Load);
            this.SizeChanged += new System.EventHandler(this.KnTickMap_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnTickMap_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.KnTickMap_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnTickMap_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnTickMap_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnTickMap_MouseUp);
            this.cmsOperational.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip cmsOperational;
        private System.Windows.Forms.ToolStripMenuItem tsmiCandlestick;
        private System.Windows.Forms.ToolStripMenuItem tsmiMarket;
        private System.Windows.Forms.ToolStripMenuItem tsmiOptional;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRelateOptional;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectInstrument;
    }
}
