namespace KNSystemParams
{
    partial class KnSystem
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlCondition;
        private System.Windows.Forms.Label label1;
        private TorriBex.KnUserTextBox.KnUserTextBox txtImputPath;
        private TorriBex.KnUserCheckBox.KnUserCheckBox cbShowPositionLine;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel3;
        private TorriBex.KnRadioButton.KnRadioButton rbDockRight;
        private TorriBex.KnRadioButton.KnRadioButton rbDockLeft;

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
            this.pnlCondition = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbDockRight = new TorriBex.KnRadioButton.KnRadioButton();
            this.rbDockLeft = new TorriBex.KnRadioButton.KnRadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbShowPositionLine = new TorriBex.KnUserCheckBox.KnUserCheckBox();
            this.txtImputPath = new TorriBex.KnUserTextBox.KnUserTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlCondition.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlCondition
            // 
            this.pnlCondition.Controls.Add(this.panel3);
            this.pnlCondition.Controls.Add(this.label2);
            this.pnlCondition.Controls.Add(this.cbShowPositionLine);
            this.pnlCondition.Controls.Add(this.txtImputPath);
            this.pnlCondition.Controls.Add(this.label1);
            this.pnlCondition.Location = new System.Drawing.Point(20, 3);
            this.pnlCondition.Name = "pnlCondition";
            this.pnlCondition.Size = new System.Drawing.Size(563, 425);
            this.pnlCondition.TabIndex = 213;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.rbDockRight);
            this.panel3.Controls.Add(this.rbDockLeft);
            this.panel3.Location = new System.Drawing.Point(158, 77);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(290, 34);
            this.panel3.TabIndex = 237;
            // 
            // rbDockRight
            // 
            this.rbDockRight.AutoSize = true;
            this.rbDockRight.BackColor = System.Drawing.SystemColors.Control;
            this.rbDockRight.ButtonText = "靠右";
            this.rbDockRight.Checked = false;
            this.rbDockRight.IsFocus = false;
            this.rbDockRight.Location = new System.Drawing.Point(103, 7);
            this.rbDockRight.Name = "rbDockRight";
            this.rbDockRight.Size = new System.Drawing.Size(56, 20);
            this.rbDockRight.TabIndex = 11;
            // 
            // rbDockLeft
            // 
            this.rbDockLeft.AutoSize = true;
            this.rbDockLeft.BackColor = System.Drawing.SystemColors.Control;
            this.rbDockLeft.ButtonText = "靠左";
            this.rbDockLeft.Checked = false;
            this.rbDockLeft.IsFocus = false;
            this.rbDockLeft.Location = new System.Drawing.Point(11, 7);
            this.rbDockLeft.Name = "rbDockLeft";
            this.rbDockLeft.Size = new System.Drawing.Size(56, 20);
            this.rbDockLeft.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(40, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 236;
            this.label2.Text = "下单板停靠位置";
            // 
            // cbShowPositionLine
            // 
            this.cbShowPositionLine.AutoSize = true;
            this.cbShowPositionLine.BackColor = System.Drawing.SystemColors.Control;
            this.cbShowPositionLine.Checked = false;
            this.cbShowPositionLine.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbShowPositionLine.Location = new System.Drawing.Point(40, 149);
            this.cbShowPositionLine.Name = "cbShowPositionLine";
            this.cbShowPositionLine.ShowText = "是否展示持仓线";
            this.cbShowPositionLine.Size = new System.Drawing.Size(114, 20);
            this.cbShowPositionLine.TabIndex = 234;
            // 
            // txtImputPath
            // 
            this.txtImputPath.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtImputPath.Imemode = System.Windows.Forms.ImeMode.Off;
            this.txtImputPath.IsFouse = false;
            this.txtImputPath.IsShowBorder = true;
            this.txtImputPath.Location = new System.Drawing.Point(156, 22);
            this.txtImputPath.Name = "txtImputPath";
            this.txtImputPath.PassWordChar = '\0';
            this.txtImputPath.ReadOnly = false;
            this.txtImputPath.ShowText = "";
            this.txtImputPath.Size = new System.Drawing.Size(313, 25);
            this.txtImputPath.TabIndex = 1;
            this.txtImputPath.WaterText = "";
            this.txtImputPath.WaterTextShow = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "数据导出路径";
            // 
            // KnSystem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pnlCondition);
            this.Name = "KnSystem";
            this.Size = new System.Drawing.Size(678, 478);
            this.Load += new System.EventHandler(this.KnSystem_Load);
            this.pnlCondition.ResumeLayout(false);
            this.pnlCondition.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
