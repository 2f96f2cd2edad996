/*
 * Shows a settlement statement that starts as a placeholder and is later filled through
 * SetContent, in a window closed by its single button. The confirmed flag passed to the
 * constructor sets the button caption and decides whether pressing it raises OnConfirm before
 * closing. SetStyle applies the frame, button and text colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;

namespace KNSettlement
{
    /// <summary>
    /// 结算单窗体: shows the day's settlement statement; the button confirms it (or only closes
    /// the window once the statement is confirmed).
    /// </summary>
    public class KnSettlementForm : KnFrameForm
    {
        private RichTextBox ritchBoxData;
        private TorriBex.KnButton.KnButton btnOk;

        /// <summary>Raised when the user presses 确认 on an unconfirmed statement.</summary>
        public event EventHandler OnConfirm;

        /// <summary>
        /// Fixed at construction; while false the button reads 确认 and a press raises OnConfirm once
        /// before the window closes.
        /// </summary>
        private bool confirmed;

        public KnSettlementForm(bool confirmed)
        {
            this.confirmed = confirmed;
            ritchBoxData = new RichTextBox();
            btnOk = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            SuspendLayout();
            ritchBoxData.BorderStyle = BorderStyle.FixedSingle;
            ritchBoxData.ReadOnly = true;
            ritchBoxData.Location = new Point(4, 4);
            ritchBoxData.Size = new Size(712, 400);
            ritchBoxData.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            // Placeholder until SetContent replaces the whole text.
            ritchBoxData.Text = "正在查询结算单...";
            btnOk.ButtonText = confirmed ? "关闭" : "确认";
            btnOk.Location = new Point(620, 412);
            btnOk.Size = new Size(90, 28);
            btnOk.OnButtonMouseClick += btnOk_OnButtonMouseClick;
            pnlMain.Controls.Add(ritchBoxData);
            pnlMain.Controls.Add(btnOk);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(720, 480);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "结算单";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void SetStyle(KnSettlementStyle style)
        {
            SetFrameStyle(style.frameStyle);
            btnOk.SetButtonStyle(style.btnStyle);
            ritchBoxData.BackColor = style.RitchBoxColor;
            ritchBoxData.ForeColor = style.TypeFaceColor;
        }

        /// <summary>
        /// Replaces the text outright; as with any WinForms control, it has to be called on the
        /// form's thread.
        /// </summary>
        public void SetContent(string text)
        {
            ritchBoxData.Text = text;
        }

        private void btnOk_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Raised only for an unconfirmed statement and only when there is a subscriber; the
            // window closes in every case.
            if (!confirmed && OnConfirm != null)
            {
                OnConfirm(this, EventArgs.Empty);
            }
            Close();
        }
    }
}
