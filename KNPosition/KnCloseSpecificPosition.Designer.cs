using TorriBex.KnButton;
using TorriBex.KnFrameForm;
using TorriBex.KnUserTextBox;

namespace KNPosition
{
    public partial class KnCloseSpecificPosition : KnFrameForm
    {
        private KnUserTextBox txtPrice;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labVolume = new System.Windows.Forms.Label();
            groupPrice = new System.Windows.Forms.GroupBox();
            txtPrice = new KnUserTextBox();
            rBtnAppoint = new System.Windows.Forms.RadioButton();
            rBtnFollow = new System.Windows.Forms.RadioButton();
            rbtnQukui = new System.Windows.Forms.RadioButton();
            btnOk = new KnButton();
            btnCancel = new KnButton();
            texVolume = new KnUserTextBox();
            pnlMain.SuspendLayout();
            groupPrice.SuspendLayout();
            SuspendLayout();
            pnlMain.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            pnlMain.Controls.Add(texVolume);
            pnlMain.Controls.Add(btnCancel);
            pnlMain.Controls.Add(btnOk);
            pnlMain.Controls.Add(groupPrice);
            pnlMain.Controls.Add(labVolume);
            pnlMain.Size = new System.Drawing.Size(270, 222);
            labVolume.AutoSize = true;
            labVolume.Location = new System.Drawing.Point(23, 30);
            labVolume.Name = "labVolume";
            labVolume.Size = new System.Drawing.Size(29, 12);
            labVolume.TabIndex = 0;
            labVolume.Text = "手数";
            groupPrice.Controls.Add(txtPrice);
            groupPrice.Controls.Add(rBtnAppoint);
            groupPrice.Controls.Add(rBtnFollow);
            groupPrice.Controls.Add(rbtnQukui);
            groupPrice.Location = new System.Drawing.Point(18, 72);
            groupPrice.Name = "groupPrice";
            groupPrice.Size = new System.Drawing.Size(234, 103);
            groupPrice.TabIndex = 2;
            groupPrice.TabStop = false;
            groupPrice.Text = "价格";
            txtPrice.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            txtPrice.Imemode = System.Windows.Forms.ImeMode.Off;
            txtPrice.IsFouse = false;
            txtPrice.Location = new System.Drawing.Point(37, 58);
            txtPrice.Name = "txtPrice";
            txtPrice.PassWordChar = '\0';
            txtPrice.ReadOnly = false;
            txtPrice.ShowText = "";
            txtPrice.Size = new System.Drawing.Size(160, 25);
            txtPrice.TabIndex = 5;
            txtPrice.WaterText = "";
            txtPrice.WaterTextShow = false;
            txtPrice.OnTextKeyPress += txtPrice_OnTextKeyPress;
            rBtnAppoint.AutoSize = true;
            rBtnAppoint.Location = new System.Drawing.Point(158, 21);
            rBtnAppoint.Name = "rBtnAppoint";
            rBtnAppoint.Size = new System.Drawing.Size(47, 16);
            rBtnAppoint.TabIndex = 2;
            rBtnAppoint.TabStop = true;
            rBtnAppoint.Text = "指定";
            rBtnAppoint.UseVisualStyleBackColor = true;
            rBtnAppoint.CheckedChanged += RadioBtnChecked;
            rBtnFollow.AutoSize = true;
            rBtnFollow.Location = new System.Drawing.Point(96, 21);
            rBtnFollow.Name = "rBtnFollow";
            rBtnFollow.Size = new System.Drawing.Size(47, 16);
            rBtnFollow.TabIndex = 1;
            rBtnFollow.TabStop = true;
            rBtnFollow.Text = "跟盘";
            rBtnFollow.UseVisualStyleBackColor = true;
            rBtnFollow.CheckedChanged += RadioBtnChecked;
            rbtnQukui.AutoSize = true;
            rbtnQukui.Location = new System.Drawing.Point(37, 21);
            rbtnQukui.Name = "rbtnQukui";
            rbtnQukui.Size = new System.Drawing.Size(47, 16);
            rbtnQukui.TabIndex = 0;
            rbtnQukui.TabStop = true;
            rbtnQukui.Text = "快速";
            rbtnQukui.UseVisualStyleBackColor = true;
            rbtnQukui.CheckedChanged += RadioBtnChecked;
            btnOk.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            btnOk.ButtonText = "button";
            btnOk.Location = new System.Drawing.Point(35, 185);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(77, 25);
            btnOk.TabIndex = 3;
            btnOk.Click += btnOk_Click;
            btnCancel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            btnCancel.ButtonText = "button";
            btnCancel.Location = new System.Drawing.Point(163, 185);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(77, 25);
            btnCancel.TabIndex = 4;
            btnCancel.Click += btnCancel_Click;
            texVolume.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            texVolume.Imemode = System.Windows.Forms.ImeMode.Off;
            texVolume.IsFouse = false;
            texVolume.Location = new System.Drawing.Point(58, 23);
            texVolume.Name = "texVolume";
            texVolume.PassWordChar = '\0';
            texVolume.ReadOnly = false;
            texVolume.ShowText = "";
            texVolume.Size = new System.Drawing.Size(160, 25);
            texVolume.TabIndex = 5;
            texVolume.WaterText = "";
            texVolume.WaterTextShow = false;
            texVolume.OnTextKeyPress += texVolume_OnTextKeyPress;
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(275, 250);
            Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 134);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(275, 250);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(275, 250);
            Name = "KnCloseSpecificPosition";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "快速平仓";
            Load += KnFlatSelect_Load;
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            groupPrice.ResumeLayout(false);
            groupPrice.PerformLayout();
            ResumeLayout(false);
        }

        private KnButton btnCancel;

        private KnButton btnOk;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox groupPrice;

        private System.Windows.Forms.Label labVolume;

        private System.Windows.Forms.RadioButton rBtnAppoint;

        private System.Windows.Forms.RadioButton rBtnFollow;

        private System.Windows.Forms.RadioButton rbtnQukui;

        private KnUserTextBox texVolume;
    }
}
