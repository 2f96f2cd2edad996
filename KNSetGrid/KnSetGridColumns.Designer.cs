namespace KNSetGrid
{
    partial class KnSetGridColumns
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KnSetGridColumns));
            this.label3 = new System.Windows.Forms.Label();
            this.pnlGridShow = new System.Windows.Forms.Panel();
            this.btnShiftUp = new TorriBex.KnButton.KnButton();
            this.btnShiftDown = new TorriBex.KnButton.KnButton();
            this.btnConfirm = new TorriBex.KnButton.KnButton();
            this.btnClose = new TorriBex.KnButton.KnButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnHideAll = new TorriBex.KnButton.KnButton();
            this.btnShowAll = new TorriBex.KnButton.KnButton();
            this.devideLine = new TorriBex.KnUserDevideLine.KnUserDevideLine();
            this.cbHeadAlignAll = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbCellAlignAll = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.cbFixAll = new TorriBex.KnUserDropDown.KnUserDropDown();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.cbFixAll);
            this.pnlMain.Controls.Add(this.cbCellAlignAll);
            this.pnlMain.Controls.Add(this.cbHeadAlignAll);
            this.pnlMain.Controls.Add(this.devideLine);
            this.pnlMain.Controls.Add(this.btnHideAll);
            this.pnlMain.Controls.Add(this.btnShowAll);
            this.pnlMain.Controls.Add(this.label4);
            this.pnlMain.Controls.Add(this.label2);
            this.pnlMain.Controls.Add(this.label1);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.btnShiftDown);
            this.pnlMain.Controls.Add(this.btnShiftUp);
            this.pnlMain.Controls.Add(this.pnlGridShow);
            this.pnlMain.Controls.Add(this.label3);
            resources.ApplyResources(this.pnlMain, "pnlMain");
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Name = "label3";
            // 
            // pnlGridShow
            // 
            resources.ApplyResources(this.pnlGridShow, "pnlGridShow");
            this.pnlGridShow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlGridShow.Name = "pnlGridShow";
            // 
            // btnShiftUp
            // 
            resources.ApplyResources(this.btnShiftUp, "btnShiftUp");
            this.btnShiftUp.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnShiftUp.ButtonText = "上 移";
            this.btnShiftUp.Name = "btnShiftUp";
            // 
            // btnShiftDown
            // 
            resources.ApplyResources(this.btnShiftDown, "btnShiftDown");
            this.btnShiftDown.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnShiftDown.ButtonText = "下 移";
            this.btnShiftDown.Name = "btnShiftDown";
            // 
            // btnConfirm
            // 
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Name = "btnConfirm";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnClose.ButtonText = "取消";
            this.btnClose.Name = "btnClose";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnHideAll
            // 
            resources.ApplyResources(this.btnHideAll, "btnHideAll");
            this.btnHideAll.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnHideAll.ButtonText = "隐藏所有";
            this.btnHideAll.Name = "btnHideAll";
            // 
            // btnShowAll
            // 
            resources.ApplyResources(this.btnShowAll, "btnShowAll");
            this.btnShowAll.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.btnShowAll.ButtonText = "显示所有";
            this.btnShowAll.Name = "btnShowAll";
            // 
            // devideLine
            // 
            this.devideLine.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.devideLine.IsDoubleLine = true;
            this.devideLine.IsHorizon = true;
            resources.ApplyResources(this.devideLine, "devideLine");
            this.devideLine.Name = "devideLine";
            // 
            // cbHeadAlignAll
            // 
            this.cbHeadAlignAll.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbHeadAlignAll.DataSource = null;
            this.cbHeadAlignAll.DisplayMember = "";
            this.cbHeadAlignAll.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbHeadAlignAll.IsFouse = false;
            resources.ApplyResources(this.cbHeadAlignAll, "cbHeadAlignAll");
            this.cbHeadAlignAll.Name = "cbHeadAlignAll";
            this.cbHeadAlignAll.SelectIndex = -1;
            this.cbHeadAlignAll.ShowText = "";
            this.cbHeadAlignAll.Value = null;
            this.cbHeadAlignAll.ValueMember = "";
            // 
            // cbCellAlignAll
            // 
            this.cbCellAlignAll.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbCellAlignAll.DataSource = null;
            this.cbCellAlignAll.DisplayMember = "";
            this.cbCellAlignAll.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbCellAlignAll.IsFouse = false;
            resources.ApplyResources(this.cbCellAlignAll, "cbCellAlignAll");
            this.cbCellAlignAll.Name = "cbCellAlignAll";
            this.cbCellAlignAll.SelectIndex = -1;
            this.cbCellAlignAll.ShowText = "";
            this.cbCellAlignAll.Value = null;
            this.cbCellAlignAll.ValueMember = "";
            // 
            // cbFixAll
            // 
            this.cbFixAll.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.cbFixAll.DataSource = null;
            this.cbFixAll.DisplayMember = "";
            this.cbFixAll.Imemode = System.Windows.Forms.ImeMode.Off;
            this.cbFixAll.IsFouse = false;
            resources.ApplyResources(this.cbFixAll, "cbFixAll");
            this.cbFixAll.Name = "cbFixAll";
            this.cbFixAll.SelectIndex = -1;
            this.cbFixAll.ShowText = "";
            this.cbFixAll.Value = null;
            this.cbFixAll.ValueMember = "";
            // 
            // KnSetGridColumns
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.IsAllowMaximized = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KnSetGridColumns";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.KnSetGridColumns_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlGridShow;
        private TorriBex.KnButton.KnButton btnShiftUp;
        private TorriBex.KnButton.KnButton btnShiftDown;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnButton.KnButton btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private TorriBex.KnButton.KnButton btnHideAll;
        private TorriBex.KnButton.KnButton btnShowAll;
        private TorriBex.KnUserDevideLine.KnUserDevideLine devideLine;
        private TorriBex.KnUserDropDown.KnUserDropDown cbHeadAlignAll;
        private TorriBex.KnUserDropDown.KnUserDropDown cbFixAll;
        private TorriBex.KnUserDropDown.KnUserDropDown cbCellAlignAll;
    }
}
