/*
 * Builds the password-change dialog in code and checks its three masked entries before handing the
 * old and new password to whoever subscribed to OnModify. The constructor lays out a column of
 * labels at x 20 and a column of boxes at x 110 through two small factory helpers. SetStyle
 * restyles the frame and every control afterwards. The 确定 handler validates in a fixed order and
 * never closes the window itself, leaving that to the subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;
using TorriBex.KnMessageBox;
using TorriBex.KnUserTextBox;

namespace KNModifyPwd
{
    /// <summary>
    /// 修改密码窗体: old password, new password twice; 确定 checks the entries and raises
    /// OnModify, the window stays open until the trade server answers.
    /// </summary>
    public class KnModifyPwdForm : KnFrameForm
    {
        /// <summary>
        /// All controls are created in the constructor; NewLabel and NewTextBox give the labels and
        /// password boxes matching x positions and sizes row by row.
        /// </summary>
        private Label lblAccount;
        private Label lblAccountValue;
        private Label lblOldPwd;
        private Label lblNewPwd;
        private Label lblConfirmPwd;
        private KnUserTextBox txtOldPwd;
        private KnUserTextBox txtNewPwd;
        private KnUserTextBox txtConfirmPwd;
        private TorriBex.KnButton.KnButton btnConfirm;
        private TorriBex.KnButton.KnButton btnCancel;

        /// <summary>Raised by 确定 with the old and the new password once the entries check out.</summary>
        public event Action<string, string> OnModify;

        /// <summary>
        /// accountID is only displayed, never checked; an empty value leaves the account label
        /// blank.
        /// </summary>
        public KnModifyPwdForm(string accountID)
        {
            lblAccount = NewLabel("资金账号:", 20);
            lblAccountValue = NewLabel(accountID, 20);
            // NewLabel puts every label in the left column, so the account value is moved to the
            // box column and widened to the boxes' 160 px to line up with the entries below it.
            lblAccountValue.Location = new Point(110, 20);
            lblAccountValue.Size = new Size(160, 18);
            lblOldPwd = NewLabel("原密码:", 55);
            lblNewPwd = NewLabel("新密码:", 90);
            lblConfirmPwd = NewLabel("确认新密码:", 125);
            // Each box sits 3 px above its label row so the 24 px box and the 18 px label share a
            // centre: for row 55 the label centre is 55 + 9 = 64 and the box centre is 52 + 12 =
            // 64.
            txtOldPwd = NewTextBox(52);
            txtNewPwd = NewTextBox(87);
            txtConfirmPwd = NewTextBox(122);
            btnConfirm = new TorriBex.KnButton.KnButton();
            btnCancel = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            SuspendLayout();
            btnConfirm.ButtonText = "确定";
            btnConfirm.Location = new Point(60, 165);
            btnConfirm.Size = new Size(80, 25);
            btnConfirm.OnButtonMouseClick += btnConfirm_OnButtonMouseClick;
            btnCancel.ButtonText = "取消";
            btnCancel.Location = new Point(160, 165);
            btnCancel.Size = new Size(80, 25);
            btnCancel.OnButtonMouseClick += (s, e) => Close();
            pnlMain.Controls.AddRange(new Control[] { lblAccount, lblAccountValue, lblOldPwd, lblNewPwd, lblConfirmPwd,
                txtOldPwd, txtNewPwd, txtConfirmPwd, btnConfirm, btnCancel });
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(306, 238);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "修改密码";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        private static Label NewLabel(string text, int y)
        {
            return new Label { AutoSize = false, BackColor = Color.Transparent, Location = new Point(20, y), Size = new Size(88, 18), Text = text };
        }

        private static KnUserTextBox NewTextBox(int y)
        {
            return new KnUserTextBox { Location = new Point(110, y), Size = new Size(160, 24), PassWordChar = '*' };
        }

        public void SetStyle(KnModifyPwdStyle style)
        {
            SetFrameStyle(style.modifyPwdFrameStyle);
            foreach (Label label in new[] { lblAccount, lblAccountValue, lblOldPwd, lblNewPwd, lblConfirmPwd })
            {
                label.ForeColor = style.FontColor;
            }
            txtOldPwd.SetTextBoxStyle(style.textBoxStyle);
            txtNewPwd.SetTextBoxStyle(style.textBoxStyle);
            txtConfirmPwd.SetTextBoxStyle(style.textBoxStyle);
            btnConfirm.SetButtonStyle(style.buttonStyle);
            btnCancel.SetButtonStyle(style.buttonStyle);
        }

        private void btnConfirm_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // Emptiness is checked first, so an empty new password reports that rather than a
            // mismatch. The confirmation box needs no test of its own here, because a non-empty
            // new password with an empty confirmation already fails the next test.
            if (txtOldPwd.ShowText == string.Empty || txtNewPwd.ShowText == string.Empty)
            {
                KnMessageShow.ShowDialog("原密码和新密码不能为空！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The comparison is ordinal and case-sensitive: "abc" against "abC" shows the mismatch
            // warning and raises nothing.
            if (txtNewPwd.ShowText != txtConfirmPwd.ShowText)
            {
                KnMessageShow.ShowDialog("两次输入的新密码不一致！", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // With no subscriber, a click that passes validation does nothing.
            if (OnModify != null)
            {
                OnModify(txtOldPwd.ShowText, txtNewPwd.ShowText);
            }
        }
    }
}
