using System.Drawing;

namespace TorriBex.KnInstrumentsSelector
{
    partial class BrowseInstrumentsDialog
    {
        /// <summary>
        /// 设计器所需的变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private KnButton.KnButton BtnSelectAll;
        private KnButton.KnButton BtnRemove;
        private KnButton.KnButton BtnAdd;
        private KnButton.KnButton BtnCancel;
        private KnButton.KnButton BtnOK;
        private KnButton.KnButton BtnMainInstrument;
        private KnButton.KnButton btnCancleAll;
        private KnButton.KnButton BtnInstrument;
        private KnButton.KnButton BtnMoveDown;
        private KnButton.KnButton BtnMoveUp;
        private KnButton.KnButton BtnMainContinue;
        private TorriBex.KnUserListView.KnListView listInstrumentSelect;
        private TorriBex.KnUserListView.KnListView listInstrument;
        private TorriBex.KnUserTreeListView.KnTreeListView knTreeExchange;
        private TorriBex.KnUserDevideLine.KnUserDevideLine kudLine;
        private TorriBex.KnSearchTextBox.KnSearchTextBox txtInstrument;
 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseInstrumentsDialog));
            this.BtnSelectAll = new TorriBex.KnButton.KnButton();
            this.BtnRemove = new TorriBex.KnButton.KnButton();
            this.BtnAdd = new TorriBex.KnButton.KnButton();
            this.BtnCancel = new TorriBex.KnButton.KnButton();
            this.BtnOK = new TorriBex.KnButton.KnButton();
            this.BtnMainInstrument = new TorriBex.KnButton.KnButton();
            this.btnCancleAll = new TorriBex.KnButton.KnButton();
            this.BtnInstrument = new TorriBex.KnButton.KnButton();
            this.BtnMoveUp = new TorriBex.KnButton.KnButton();
            this.BtnMoveDown = new TorriBex.KnButton.KnButton();
            this.BtnMainContinue = new TorriBex.KnButton.KnButton();
            this.knTreeExchange = new TorriBex.KnUserTreeListView.KnTreeListView();
            this.listInstrument = new TorriBex.KnUserListView.KnListView();
            this.listInstrumentSelect = new TorriBex.KnUserListView.KnListView();
            this.kudLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.txtInstrument = new TorriBex.KnSearchTextBox.KnSearchTextBox();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.pnlMain.Controls.Add(this.txtInstrument);
            this.pnlMain.Controls.Add(this.kudLine);
            this.pnlMain.Controls.Add(this.listInstrumentSelect);
            this.pnlMain.Controls.Add(this.listInstrument);
            this.pnlMain.Controls.Add(this.knTreeExchange);
            this.pnlMain.Controls.Add(this.BtnMainContinue);
            this.pnlMain.Controls.Add(this.BtnMoveDown);
            this.pnlMain.Controls.Add(this.BtnMoveUp);
            this.pnlMain.Controls.Add(this.BtnInstrument);
            this.pnlMain.Controls.Add(this.btnCancleAll);
            this.pnlMain.Controls.Add(this.BtnSelectAll);
            this.pnlMain.Controls.Add(this.BtnRemove);
            this.pnlMain.Controls.Add(this.BtnAdd);
            this.pnlMain.Controls.Add(this.BtnCancel);
            this.pnlMain.Controls.Add(this.BtnOK);
            this.pnlMain.Controls.Add(this.BtnMainInstrument);
            // 
            // BtnSelectAll
            // 
            this.BtnSelectAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnSelectAll.ButtonText = "全部选择>>";
            resources.ApplyResources(this.BtnSelectAll, "BtnSelectAll");
            this.BtnSelectAll.Name = "BtnSelectAll";
            this.BtnSelectAll.Click += new System.EventHandler(this.BtnSelectAll_Click);
            // 
            // BtnRemove
            // 
            this.BtnRemove.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnRemove.ButtonText = "<<取消选择";
            resources.ApplyResources(this.BtnRemove, "BtnRemove");
            this.BtnRemove.Name = "BtnRemove";
            this.BtnRemove.Click += new System.EventHandler(this.BtnRemove_Click);
            // 
            // BtnAdd
            // 
            this.BtnAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnAdd.ButtonText = "选    择>>";
            resources.ApplyResources(this.BtnAdd, "BtnAdd");
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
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
            // BtnMainInstrument
            // 
            this.BtnMainInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnMainInstrument.ButtonText = "主力合约>>";
            resources.ApplyResources(this.BtnMainInstrument, "BtnMainInstrument");
            this.BtnMainInstrument.Name = "BtnMainInstrument";
            this.BtnMainInstrument.Click += new System.EventHandler(this.BtnMainInstrument_Click);
            // 
            // btnCancleAll
            // 
            this.btnCancleAll.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.btnCancleAll.ButtonText = "<<全部取消";
            resources.ApplyResources(this.btnCancleAll, "btnCancleAll");
            this.btnCancleAll.Name = "btnCancleAll";
            this.btnCancleAll.Click += new System.EventHandler(this.BtnCancleAll_Click);
            // 
            // BtnInstrument
            // 
            this.BtnInstrument.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnInstrument.ButtonText = "非主力合约>>";
            resources.ApplyResources(this.BtnInstrument, "BtnInstrument");
            this.BtnInstrument.Name = "BtnInstrument";
            this.BtnInstrument.Click += new System.EventHandler(this.BtnInstrument_Click);
            // 
            // BtnMoveUp
            // 
            this.BtnMoveUp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnMoveUp.ButtonText = "上移";
            resources.ApplyResources(this.BtnMoveUp, "BtnMoveUp");
            this.BtnMoveUp.Name = "BtnMoveUp";
            // 
            // BtnMoveDown
            // 
            this.BtnMoveDown.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnMoveDown.ButtonText = "下移";
            resources.ApplyResources(this.BtnMoveDown, "BtnMoveDown");
            this.BtnMoveDown.Name = "BtnMoveDown";
            // 
            // BtnMainContinue
            // 
            this.BtnMainContinue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BtnMainContinue.ButtonText = "主力连续>>";
            resources.ApplyResources(this.BtnMainContinue, "BtnMainContinue");
            this.BtnMainContinue.Name = "BtnMainContinue";
            this.BtnMainContinue.Click += new System.EventHandler(this.BtnMainContinue_Click);
            // 
            // knTreeExchange
            // 
            resources.ApplyResources(this.knTreeExchange, "knTreeExchange");
            this.knTreeExchange.Name = "knTreeExchange";
            // 
            // listInstrument
            // 
            this.listInstrument.IsMouseRowChangeColor = true;
            this.listInstrument.IsMultiChecked = false;
            resources.ApplyResources(this.listInstrument, "listInstrument");
            this.listInstrument.Name = "listInstrument";
            this.listInstrument.SelectItem = null;
            // 
            // listInstrumentSelect
            // 
            this.listInstrumentSelect.IsMouseRowChangeColor = true;
            this.listInstrumentSelect.IsMultiChecked = false;
            resources.ApplyResources(this.listInstrumentSelect, "listInstrumentSelect");
            this.listInstrumentSelect.Name = "listInstrumentSelect";
            this.listInstrumentSelect.SelectItem = null;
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
            this.txtInstrument.WaterText = "";
            this.txtInstrument.WaterTextShow = false;
            // 
            // BrowseInstrumentsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseInstrumentsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #endregion
    }
}
