namespace KNCandlestickMap
{
    partial class KnCandlestickMap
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
            this.KnCandlestickMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Optionallist = new System.Windows.Forms.ToolStripMenuItem();
            this.Quotationlist = new System.Windows.Forms.ToolStripMenuItem();
            this.tickMap = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSelectInstrument = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SwitchCycleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WeekMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MonthMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SeasonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.YearsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OneMinuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ThreeMinuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FiveMinuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FifteemMinuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ThrityMinuteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OneHoursMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FourHoursMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.customMenuitem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.DelLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.SetPar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.AddOrCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.DrawLins = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsCustomDrawMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAttribute = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLockLine = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCopyLine = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLineDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDeleteAllLine = new System.Windows.Forms.ToolStripMenuItem();
            this.KnCandlestickMenu.SuspendLayout();
            this.cmsCustomDrawMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // KnCandlestickMenu
            // 
            this.KnCandlestickMenu.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.KnCandlestickMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Optionallist,
            this.Quotationlist,
            this.tickMap,
            this.menuItemSelectInstrument,
            this.toolStripSeparator1,
            this.SwitchCycleItem,
            this.AddLayer,
            this.DelLayer,
            this.SetPar,
            this.toolStripSeparator2,
            this.AddOrCancel,
            this.DrawLins});
            this.KnCandlestickMenu.Name = "KnCandlestickMenu";
            this.KnCandlestickMenu.Size = new System.Drawing.Size(186, 236);
            this.KnCandlestickMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.KnCandlestickMenu_Closed);
            this.KnCandlestickMenu.Opening += new System.ComponentModel.CancelEventHandler(this.KnCandlestickMenu_Opening);
            this.KnCandlestickMenu.Opened += new System.EventHandler(this.KnCandlestickMenu_Opened);
            // 
            // Optionallist
            // 
            this.Optionallist.Name = "Optionallist";
            this.Optionallist.Size = new System.Drawing.Size(185, 22);
            this.Optionallist.Text = "自选列表";
            this.Optionallist.Click += new System.EventHandler(this.Optionallist_Click);
            // 
            // Quotationlist
            // 
            this.Quotationlist.Name = "Quotationlist";
            this.Quotationlist.Size = new System.Drawing.Size(185, 22);
            this.Quotationlist.Text = "报价列表";
            this.Quotationlist.Click += new System.EventHandler(this.QuotationlistClick);
            // 
            // tickMap
            // 
            this.tickMap.Name = "tickMap";
            this.tickMap.Size = new System.Drawing.Size(185, 22);
            this.tickMap.Text = "分时图";
            this.tickMap.Click += new System.EventHandler(this.tickMap_Click);
            // 
            // menuItemSelectInstrument
            // 
            this.menuItemSelectInstrument.Name = "menuItemSelectInstrument";
            this.menuItemSelectInstrument.Size = new System.Drawing.Size(185, 22);
            this.menuItemSelectInstrument.Text = "选择合约";
            this.menuItemSelectInstrument.Visible = false;
            this.menuItemSelectInstrument.Click += new System.EventHandler(this.menuItemSelectInstrument_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
            // 
            // SwitchCycleItem
            // 
            this.SwitchCycleItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DayMenuItem,
            this.WeekMenuItem,
            this.MonthMenuItem,
            this.SeasonMenuItem,
            this.YearsMenuItem,
            this.OneMinuteMenuItem,
            this.ThreeMinuteMenuItem,
            this.FiveMinuteMenuItem,
            this.FifteemMinuteMenuItem,
            this.ThrityMinuteMenuItem,
            this.OneHoursMenuItem,
            this.FourHoursMenuItem,
            this.toolStripSeparator3,
            this.customMenuitem});
            this.SwitchCycleItem.Name = "SwitchCycleItem";
            this.SwitchCycleItem.Size = new System.Drawing.Size(185, 22);
            this.SwitchCycleItem.Text = "周期设置";
            // 
            // DayMenuItem
            // 
            this.DayMenuItem.Name = "DayMenuItem";
            this.DayMenuItem.Size = new System.Drawing.Size(136, 22);
            this.DayMenuItem.Text = "日";
            this.DayMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // WeekMenuItem
            // 
            this.WeekMenuItem.Name = "WeekMenuItem";
            this.WeekMenuItem.Size = new System.Drawing.Size(136, 22);
            this.WeekMenuItem.Text = "周";
            this.WeekMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // MonthMenuItem
            // 
            this.MonthMenuItem.Name = "MonthMenuItem";
            this.MonthMenuItem.Size = new System.Drawing.Size(136, 22);
            this.MonthMenuItem.Text = "月";
            this.MonthMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // SeasonMenuItem
            // 
            this.SeasonMenuItem.Name = "SeasonMenuItem";
            this.SeasonMenuItem.Size = new System.Drawing.Size(136, 22);
            this.SeasonMenuItem.Text = "季";
            this.SeasonMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // YearsMenuItem
            // 
            this.YearsMenuItem.Name = "YearsMenuItem";
            this.YearsMenuItem.Size = new System.Drawing.Size(136, 22);
            this.YearsMenuItem.Text = "年";
            this.YearsMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // OneMinuteMenuItem
            // 
            this.OneMinuteMenuItem.Name = "OneMinuteMenuItem";
            this.OneMinuteMenuItem.Size = new System.Drawing.Size(136, 22);
            this.OneMinuteMenuItem.Text = "1分钟";
            this.OneMinuteMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // ThreeMinuteMenuItem
            // 
            this.ThreeMinuteMenuItem.Name = "ThreeMinuteMenuItem";
            this.ThreeMinuteMenuItem.Size = new System.Drawing.Size(136, 22);
            this.ThreeMinuteMenuItem.Text = "3分钟";
            this.ThreeMinuteMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // FiveMinuteMenuItem
            // 
            this.FiveMinuteMenuItem.Name = "FiveMinuteMenuItem";
            this.FiveMinuteMenuItem.Size = new System.Drawing.Size(136, 22);
            this.FiveMinuteMenuItem.Text = "5分钟";
            this.FiveMinuteMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // FifteemMinuteMenuItem
            // 
            this.FifteemMinuteMenuItem.Name = "FifteemMinuteMenuItem";
            this.FifteemMinuteMenuItem.Size = new System.Drawing.Size(136, 22);
            this.FifteemMinuteMenuItem.Text = "15分钟";
            this.FifteemMinuteMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // ThrityMinuteMenuItem
            // 
            this.ThrityMinuteMenuItem.Name = "ThrityMinuteMenuItem";
            this.ThrityMinuteMenuItem.Size = new System.Drawing.Size(136, 22);
            this.ThrityMinuteMenuItem.Text = "30分钟";
            this.ThrityMinuteMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // OneHoursMenuItem
            // 
            this.OneHoursMenuItem.Name = "OneHoursMenuItem";
            this.OneHoursMenuItem.Size = new System.Drawing.Size(136, 22);
            this.OneHoursMenuItem.Text = "1小时";
            this.OneHoursMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // FourHoursMenuItem
            // 
            this.FourHoursMenuItem.Name = "FourHoursMenuItem";
            this.FourHoursMenuItem.Size = new System.Drawing.Size(136, 22);
            this.FourHoursMenuItem.Text = "4小时";
            this.FourHoursMenuItem.Click += new System.EventHandler(this.SwitchCycleItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(133, 6);
            // 
            // customMenuitem
            // 
            this.customMenuitem.Name = "customMenuitem";
            this.customMenuitem.Size = new System.Drawing.Size(136, 22);
            this.customMenuitem.Text = "自定义周期";
            this.customMenuitem.Click += new System.EventHandler(this.customMenuitem_Click);
            // 
            // AddLayer
            // 
            this.AddLayer.Name = "AddLayer";
            this.AddLayer.Size = new System.Drawing.Size(185, 22);
            this.AddLayer.Text = "增加副图（Insert）";
            this.AddLayer.Click += new System.EventHandler(this.AddLayer_Click);
            // 
            // DelLayer
            // 
            this.DelLayer.Name = "DelLayer";
            this.DelLayer.Size = new System.Drawing.Size(185, 22);
            this.DelLayer.Text = "删除副图（Delete）";
            this.DelLayer.Click += new System.EventHandler(this.DelLayer_Click);
            // 
            // SetPar
            // 
            this.SetPar.Name = "SetPar";
            this.SetPar.Size = new System.Drawing.Size(185, 22);
            this.SetPar.Text = "设置参数";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
            // 
            // AddOrCancel
            // 
            this.AddOrCancel.Name = "AddOrCancel";
            this.AddOrCancel.Size = new System.Drawing.Size(185, 22);
            this.AddOrCancel.Text = "加入自选";
            this.AddOrCancel.Click += new System.EventHandler(this.AddOrCancel_Click);
            // 
            // DrawLins
            // 
            this.DrawLins.Name = "DrawLins";
            this.DrawLins.Size = new System.Drawing.Size(185, 22);
            this.DrawLins.Text = "画线工具";
            this.DrawLins.Click += new System.EventHandler(this.DrawLins_Click);
            // 
            // cmsCustomDrawMenu
            // 
            this.cmsCustomDrawMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAttribute,
            this.tsmiLockLine,
            this.tsmiCopyLine,
            this.toolStripMenuItem2,
            this.tsmiLineDelete,
            this.tsmiDeleteAllLine});
            this.cmsCustomDrawMenu.Name = "cmsCustomDrawMenu";
            this.cmsCustomDrawMenu.Size = new System.Drawing.Size(125, 120);
            this.cmsCustomDrawMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmsCustomDrawMenu_Opening);
            // 
            // tsmiAttribute
            // 
            this.tsmiAttribute.Name = "tsmiAttribute";
            this.tsmiAttribute.Size = new System.Drawing.Size(124, 22);
            this.tsmiAttribute.Text = "画线属性";
            this.tsmiAttribute.Click += new System.EventHandler(this.tsmiAttribute_Click);
            // 
            // tsmiLockLine
            // 
            this.tsmiLockLine.Name = "tsmiLockLine";
            this.tsmiLockLine.Size = new System.Drawing.Size(124, 22);
            this.tsmiLockLine.Text = "锁定画线";
            this.tsmiLockLine.Click += new System.EventHandler(this.tsmiLockLine_Click);
            // 
            // tsmiCopyLine
            // 
            this.tsmiCopyLine.Name = "tsmiCopyLine";
            this.tsmiCopyLine.Size = new System.Drawing.Size(124, 22);
            this.tsmiCopyLine.Text = "复制画线";
            this.tsmiCopyLine.Click += new System.EventHandler(this.tsmiCopyLine_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(121, 6);
            // 
            // tsmiLineDelete
            // 
            this.tsmiLineDelete.Name = "tsmiLineDelete";
            this.tsmiLineDelete.Size = new System.Drawing.Size(124, 22);
            this.tsmiLineDelete.Text = "删除画线";
            this.tsmiLineDelete.Click += new System.EventHandler(this.tsmiLineDelete_Click);
            // 
            // tsmiDeleteAllLine
            // 
            this.tsmiDeleteAllLine.Name = "tsmiDeleteAllLine";
            this.tsmiDeleteAllLine.Size = new System.Drawing.Size(124, 22);
            this.tsmiDeleteAllLine.Text = "全部删除";
            this.tsmiDeleteAllLine.Click += new System.EventHandler(this.tsmiDeleteAllLine_Click);
            // 
            // KnCandlestickMap
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "KnCandlestickMap";
            this.Size = new System.Drawing.Size(744, 483);
            this.Load += new System.EventHandler(this.KnCandlestickMap_Load);
            this.SizeChanged += new System.EventHandler(this.KnCandlestickMap_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.KnCandlestickMap_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.KnCandlestickMap_MouseDown);
            this.MouseEnter += new System.EventHandler(this.KnCandlestickMap_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.KnCandlestickMap_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.KnCandlestickMap_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.KnCandlestickMap_MouseUp);
            this.KnCandlestickMenu.ResumeLayout(false);
            this.cmsCustomDrawMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip KnCandlestickMenu;
        private System.Windows.Forms.ToolStripMenuItem SwitchCycleItem;
        private System.Windows.Forms.ToolStripMenuItem DayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem WeekMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MonthMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SeasonMenuItem;
        private System.Windows.Forms.ToolStripMenuItem YearsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OneMinuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ThreeMinuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FiveMinuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FifteemMinuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ThrityMinuteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem OneHoursMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FourHoursMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Optionallist;
        private System.Windows.Forms.ToolStripMenuItem Quotationlist;
        private System.Windows.Forms.ToolStripMenuItem tickMap;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem AddLayer;
        private System.Windows.Forms.ToolStripMenuItem DelLayer;
        private System.Windows.Forms.ToolStripMenuItem SetPar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem AddOrCancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem customMenuitem;
        private System.Windows.Forms.ToolStripMenuItem DrawLins;
        private System.Windows.Forms.ContextMenuStrip cmsCustomDrawMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiAttribute;
        private System.Windows.Forms.ToolStripMenuItem tsmiLockLine;
        private System.Windows.Forms.ToolStripMenuItem tsmiCopyLine;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiLineDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiDeleteAllLine;
        private System.Windows.Forms.ToolStripMenuItem menuItemSelectInstrument;
    }
}
