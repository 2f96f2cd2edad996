/*
 * A fixed-size message box built on KnFrameForm. The constructor stores the message, and the Load
 * handler puts it into the centered label and wires the confirm button to close the form. Escape
 * also closes it. SetStyle restyles the frame, the button and the panel from a KnPromptBoxStyle.
 */
namespace KNCandlestickMap.Ui
{
    using DorriVik.KnCandlestick;
    using DorriVik.BravaTor;
    using TorriBex.KnButton;
    using TorriBex.KnFrameForm;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class KnPromptBox : KnFrameForm
    {
        private KnButton btnConfirm;
        private System.ComponentModel.IContainer components = null;
        private Label labText;
        private KnPromptBoxStyle style = new KnPromptBoxStyle();
        private string strText = string.Empty;

        public KnPromptBox(string strText)
        {
            this.InitializeComponent();
            // The text is only stored here; it reaches labText in KnPromptBox_Load, so it is shown
            // once the form loads.
            this.strText = strText;
        }

        private void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labText = new Label();
            this.btnConfirm = new KnButton();
            this.pnlMain.SuspendLayout();
            base.SuspendLayout();
            this.pnlMain.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.pnlMain.Controls.Add(this.btnConfirm);
            this.pnlMain.Controls.Add(this.labText);
            this.pnlMain.Size = new Size(250, 0x85);
            this.labText.Location = new Point(9, 0x29);
            this.labText.Name = "labText";
            this.labText.Size = new Size(0xe9, 0x1d);
            this.labText.TabIndex = 1;
            this.labText.TextAlign = ContentAlignment.MiddleCenter;
            this.btnConfirm.BackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.btnConfirm.ButtonText = "确定";
            this.btnConfirm.Location = new Point(0x98, 0x5b);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(0x43, 0x19);
            this.btnConfirm.TabIndex = 2;
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(0x100, 160);
            this.Font = new Font("宋体", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0x86);
            base.IsAllowMaximized = false;
            base.MaximizeBox = false;
            this.MaximumSize = new Size(0x100, 160);
            base.MinimizeBox = false;
            this.MinimumSize = new Size(0x100, 160);
            base.Name = "KnPromptBox";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.Load += new EventHandler(this.KnPromptBox_Load);
            this.pnlMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void KnPromptBox_Load(object sender, EventArgs e)
        {
            this.labText.Text = this.strText;
            this.btnConfirm.OnButtonMouseClick += new KnButton.ButtonMouseClick(this.btnConfirm_OnButtonMouseClick);
        }

        /// <summary>
        /// Escape on a key-down or system key-down message closes the form; returning false leaves
        /// every key, Escape included, to normal processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 260;
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        base.Close();
                        break;
                }
            }
            return false;
        }

        public void SetStyle(KnPromptBoxStyle style)
        {
            this.style = style;
            base.SetFrameStyle(style.KnPromptBoxFrameStyle);
            this.btnConfirm.SetButtonStyle(style.KnButtonStyle);
            // The label also takes PnlForeColor, so the message text matches the panel's fore
            // color.
            this.pnlMain.BackColor = style.PnlBackColor;
            this.pnlMain.ForeColor = style.PnlForeColor;
            this.labText.ForeColor = style.PnlForeColor;
        }
    }
}
