namespace TorriBex.KnInstrumentsSelector
{
    partial class OneInstrumentsDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OneInstrumentsDialog));
            this.BtnCancel = new TorriBex.KnButton.KnButton();
            this.BtnOK = new TorriBex.KnButton.KnButton();
            this.kudLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.txtInstrument = new TorriBex.KnSearchTextBox.KnSearchTextBox();
            this.knListInstrumentSelect = new TorriBex.KnUserListView.KnListView();
            this.knTreeExchange = new TorriBex.KnUserTreeListView.KnTreeListView();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlMain.Controls.Add(this.txtInstrument);
            this.pnlMain.Controls.Add(this.knListInstrumentSelect);
            this.pnlMain.Controls.Add(this.knTreeExchange);
            this.pnlMain.Controls.Add(this.kudLine);
            this.pnlMain.Controls.Add(this.BtnCancel);
            this.pnlMain.Controls.Add(this.BtnOK);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            // 
            // BtnCancel
            // 
            this.BtnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnCancel.ButtonText = "取消";
            resources.ApplyResources(this.BtnCancel, "BtnCancel");
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnOK
            // 
            this.BtnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnOK.ButtonText = "确定";
            resources.ApplyResources(this.BtnOK, "BtnOK");
            this.BtnOK.Name = "BtnOK";
            this.BtnOK.Click += new System.EventHandler(this.BtnOK_Click);
            // 
            // kudLine
            // 
            this.kudLine.IsDoubleLine = true;
            this.kudLine.IsHorizon = true;
            resources.ApplyResources(this.kudLine, "kudLine");
            this.kudLine.Name = "kudLine";
            // 
            // txtInstrument
            // 
            this.txtInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.txtInstrument.Imemode = System.Windows.Forms.ImeMode.Off;
            this.txtInstrument.IsFouse = false;
            this.txtInstrument.IsShowBorder = true;
            resources.ApplyResources(this.txtInstrument, "txtInstrument");
            this.txtInstrument.Name = "txtInstrument";
            this.txtInstrument.PassWordChar = '\0';
            this.txtInstrument.ReadOnly = false;
            this.txtInstrument.SearchImage = null;
            this.txtInstrument.SelectSearchImage = null;
            this.txtInstrument.ShowText = "";
            this.txtInstrument.TabStop = false;
            this.txtInstrument.WaterText = "";
            this.txtInstrument.WaterTextShow = false;
            // 
            // knListInstrumentSelect
            // 
            resources.ApplyResources(this.knListInstrumentSelect, "knListInstrumentSelect");
            this.knListInstrumentSelect.IsMultiChecked = false;
            this.knListInstrumentSelect.Name = "knListInstrumentSelect";
            this.knListInstrumentSelect.SelectItem = null;
            this.knListInstrumentSelect.TabStop = false;
            // 
            // knTreeExchange
            // 
            resources.ApplyResources(this.knTreeExchange, "knTreeExchange");
            this.knTreeExchange.Name = "knTreeExchange";
            this.knTreeExchange.TabStop = false;
            // 
            // OneInstrumentsDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.IsAllowMaximized = false;
            this.KeyPreview = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OneInstrumentsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private TorriBex.KnButton.KnButton BtnCancel;
        private TorriBex.KnButton.KnButton BtnOK;
        private TorriBex.KnUserDevideLine.KnUserDevideLine kudLine;
        private TorriBex.KnSearchTextBox.KnSearchTextBox txtInstrument;
        private TorriBex.KnUserListView.KnListView knListInstrumentSelect;
        private TorriBex.KnUserTreeListView.KnTreeListView knTreeExchange;
    }
}
