using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;

namespace TorriBex.KnDialog
{
    /// <summary>
    /// 操作确认框：标题为操作名称，内容为要确认的委托，"确定"返回DialogResult.OK，"取消"或关闭返回Cancel。
    /// </summary>
    public class KnTipDialog : KnFrameForm.KnFrameForm
    {
        private System.Windows.Forms.Panel pnlShow;
        private KnButton.KnButton btnOK;
        private KnButton.KnButton btnCancel;
        private System.ComponentModel.IContainer components = null;

        private KnTipDialogStyle style = new KnTipDialogStyle();
        private string typeText = string.Empty;
        private string content = string.Empty;
        private StringFormat stringFormat = new StringFormat();

        /// <summary>
        /// 创建确认框
        /// </summary>
        /// <param name="typeText">委托类型文本，如"下单"、"撤单"</param>
        /// <param name="op">发起确认的操作界面</param>
        /// <param name="content">确认内容</param>
        /// <param name="opText">操作界面文本，显示在标题上</param>
        public KnTipDialog(string typeText, KnOperationEnum op, string content, string opText)
        {
            InitializeComponent();
            this.typeText = typeText;
            this.content = content;
            this.Text = string.IsNullOrEmpty(opText) ? typeText + "确认" : opText + " - " + typeText + "确认";
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// 指定确认框样式
        /// </summary>
        public void SetStyle(KnTipDialogStyle style)
        {
            this.style = style;
            SetFrameStyle(style.fromStyle);
            pnlShow.BackColor = style.PanelBackColor;
            btnOK.SetButtonStyle(style.KnButtonStyle);
            btnCancel.SetButtonStyle(style.KnButtonStyle);
            pnlShow.Invalidate();
        }

        private void pnlShow_Paint(object sender, PaintEventArgs e)
        {
            if (pnlShow.Width == 0 || pnlShow.Height == 0)
                return;
            Graphics g = e.Graphics;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            g.Clear(style.PanelBackColor);
            g.DrawRectangle(new Pen(style.PanelBorderColor), 0, 0, pnlShow.Width - 1, pnlShow.Height - 1);
            string text = "确认" + typeText + "？" + Environment.NewLine + content;
            g.DrawString(text, style.messageFont, style.FontBrush, new Rectangle(10, 0, pnlShow.Width - 20, pnlShow.Height), stringFormat);
        }

        private void btnOK_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void KnTipDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                btnOK_OnButtonMouseClick(btnOK, null);
            else if (e.KeyCode == Keys.Escape)
                btnCancel_OnButtonMouseClick(btnCancel, null);
        }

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
            this.pnlShow = new System.Windows.Forms.Panel();
            this.btnOK = new KnButton.KnButton();
            this.btnCancel = new KnButton.KnButton();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.FromArgb(255, 255, 255);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.pnlShow);
            this.pnlMain.Size = new Size(393, 153);
            // 
            // pnlShow
            // 
            this.pnlShow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlShow.Location = new Point(5, 5);
            this.pnlShow.Name = "pnlShow";
            this.pnlShow.Size = new Size(383, 111);
            this.pnlShow.TabIndex = 0;
            this.pnlShow.Paint += new PaintEventHandler(this.pnlShow_Paint);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.BackColor = Color.FromArgb(255, 255, 255);
            this.btnOK.ButtonText = "确定";
            this.btnOK.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.btnOK.Location = new Point(256, 122);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(64, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.OnButtonMouseClick += new KnButton.KnButton.ButtonMouseClick(this.btnOK_OnButtonMouseClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.BackColor = Color.FromArgb(255, 255, 255);
            this.btnCancel.ButtonText = "取消";
            this.btnCancel.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.btnCancel.Location = new Point(324, 122);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(64, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.OnButtonMouseClick += new KnButton.KnButton.ButtonMouseClick(this.btnCancel_OnButtonMouseClick);
            // 
            // KnTipDialog
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(400, 180);
            this.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 134);
            this.IsAllowMaximized = false;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(400, 180);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(400, 180);
            this.Name = "KnTipDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Text = "确认";
            this.KeyDown += new KeyEventHandler(this.KnTipDialog_KeyDown);
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
