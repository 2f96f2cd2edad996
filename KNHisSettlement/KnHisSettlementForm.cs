/*
 * Window for asking for one day's settlement statement. The date picker starts at today; 查询
 * replaces the text box with a waiting note and raises OnQuery with the date. The owner later
 * writes the answer or an error through SetContent, and applies SetStyle after construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using TorriBex.KnFrameForm;
using TorriBex.KnUserTimeEdit;

namespace KNHisSettlement
{
    /// <summary>
    /// 历史结算单窗体: pick a day, 查询 asks for that day's settlement statement, the answer is
    /// shown below.
    /// </summary>
    public class KnHisSettlementForm : KnFrameForm
    {
        private Label lblDate;
        private KnDateEdit dateEdit;
        private TorriBex.KnButton.KnButton btnQuery;
        private RichTextBox ritchBoxData;
        private TorriBex.KnButton.KnButton btnClose;

        /// <summary>Raised by 查询 with the chosen day as yyyyMMdd.</summary>
        public event Action<string> OnQuery;

        public KnHisSettlementForm()
        {
            lblDate = new Label();
            dateEdit = new KnDateEdit();
            btnQuery = new TorriBex.KnButton.KnButton();
            ritchBoxData = new RichTextBox();
            btnClose = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            SuspendLayout();
            lblDate.AutoSize = false;
            lblDate.BackColor = Color.Transparent;
            lblDate.Location = new Point(8, 12);
            lblDate.Size = new Size(70, 18);
            lblDate.Text = "结算日期:";
            dateEdit.Location = new Point(80, 8);
            dateEdit.Size = new Size(140, 25);
            dateEdit.DateTimeFormat = DateTimeEditFormat.Date;
            // Because the picker starts on the current day, pressing 查询 without changing it asks
            // for today's statement.
            dateEdit.TimeValue = DateTime.Today;
            btnQuery.ButtonText = "查询";
            btnQuery.Location = new Point(230, 8);
            btnQuery.Size = new Size(80, 25);
            btnQuery.OnButtonMouseClick += btnQuery_OnButtonMouseClick;
            ritchBoxData.BorderStyle = BorderStyle.FixedSingle;
            // Read-only: the box shows only the placeholder, the waiting note and whatever
            // SetContent passes in.
            ritchBoxData.ReadOnly = true;
            ritchBoxData.Location = new Point(4, 40);
            ritchBoxData.Size = new Size(712, 364);
            ritchBoxData.Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            ritchBoxData.Text = "请选择日期后点击查询。";
            btnClose.ButtonText = "关闭";
            // Placed under the text box, which ends at 40 + 364 = 404, inside the 480-pixel client
            // height.
            btnClose.Location = new Point(620, 412);
            btnClose.Size = new Size(90, 28);
            btnClose.OnButtonMouseClick += (s, e) => Close();
            pnlMain.Controls.Add(lblDate);
            pnlMain.Controls.Add(dateEdit);
            pnlMain.Controls.Add(btnQuery);
            pnlMain.Controls.Add(ritchBoxData);
            pnlMain.Controls.Add(btnClose);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(720, 480);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "历史结算单";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void SetStyle(KnHistorySettlementStyle style)
        {
            SetFrameStyle(style.hisSettlementFrameStyle);
            pnlMain.BackColor = style.PnlBackColor;
            lblDate.ForeColor = style.FontColor;
            dateEdit.SetStyle(style.timeEditStyle);
            btnQuery.SetButtonStyle(style.buttonStyle);
            btnClose.SetButtonStyle(style.buttonStyle);
            // The text box takes its colours from the nested rich-text style, not from the panel
            // colours above.
            ritchBoxData.BackColor = style.richTextStyle.PnlBackColor;
            ritchBoxData.ForeColor = style.richTextStyle.PnlForeColor;
        }

        public void SetContent(string text)
        {
            // Replaces the whole text. The plug-in calls this on the UI thread through BeginInvoke
            // when the answer comes back.
            ritchBoxData.Text = text;
        }

        private void btnQuery_OnButtonMouseClick(object sender, MouseEventArgs e)
        {
            // The note is written before the event fires, so a handler that fails at once and
            // calls SetContent overwrites it. With no subscriber, the note stays.
            ritchBoxData.Text = "正在查询结算单...";
            if (OnQuery != null)
            {
                // The format gives eight digits: four for the year, then two each for the month
                // and the day, with leading zeros.
                OnQuery(dateEdit.TimeValue.ToString("yyyyMMdd"));
            }
        }
    }
}
