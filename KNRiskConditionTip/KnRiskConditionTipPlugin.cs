/*
 * Shows the condition-order and stop-loss risk notice as a modal dialog whenever the adapter asks,
 * in one of two modes. In agree mode the dialog offers 同意, 不同意 and a don't-ask-again box, and its
 * result is passed back with SetIsAgree. In plain mode only a 关闭 button is shown and the result is
 * ignored. The form reports only the clicked button, through DialogResult, and the checkbox,
 * through NextTimeNoMind; the plug-in decides what to store.
 */
using System.Drawing;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using KNPlugin;
using TorriBex.KnFrameForm;
using TorriBex.KnUserCheckBox;

namespace KNRiskConditionTip
{
    /// <summary>
    /// 止损止盈提示书插件: on OPENRISKCONDITIONTIP it shows the risk notice for condition orders
    /// and stop-loss/take-profit settings. With needAgree (before the first condition or risk
    /// setting) the trader agrees or declines, the answer is what GETRISKCONDITIONTIPRESULT
    /// returns, and "下次不再提示" sets KnSystemParams.riskConditionTipNextTimeNoMind; without it
    /// the notice is only shown.
    /// </summary>
    public class KnRiskConditionTipPlugin : KnIPlugin
    {
        private KnRiskConditionTipAdapter adapter = new KnRiskConditionTipAdapter();

        private KnRiskConditionTipStyle style = new KnRiskConditionTipStyle();

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.OnSetRiskConditionTipStyle += adapter_OnSetRiskConditionTipStyle;
            adapter.OnOpenRiskConditionTip += adapter_OnOpenRiskConditionTip;
        }

        private void adapter_OnSetRiskConditionTipStyle(KnRiskConditionTipStyle style)
        {
            this.style = style;
        }

        /// <summary>
        /// ShowDialog blocks until a button sets DialogResult or the window closes; any ending
        /// other than 同意 leaves a result other than OK, which counts as declining.
        /// </summary>
        private void adapter_OnOpenRiskConditionTip(bool needAgree)
        {
            using (KnRiskConditionTipForm form = new KnRiskConditionTipForm(needAgree))
            {
                form.SetStyle(style);
                bool agree = form.ShowDialog() == DialogResult.OK;
                // In plain mode the adapter is told nothing, and the checkbox, hidden in that
                // mode, is never read.
                if (!needAgree)
                {
                    return;
                }
                adapter.SetIsAgree(agree);
                // The checkbox counts only together with 同意: declining with it ticked leaves the
                // setting unchanged. It is read inside the using block, before the form is
                // disposed.
                if (agree && form.NextTimeNoMind)
                {
                    // Saved with the system parameters when the program exits.
                    KnDataCenter.sysConfig.riskConditionTipNextTimeNoMind = true;
                }
            }
        }

        public void SetParam(params object[] param)
        {
        }

        public void UnInitialize()
        {
            adapter.Dispose();
        }

        public string GetPluginID()
        {
            return "KnRiskConditionTip";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.RiskControl;
        }
    }

    /// <summary>
    /// 止损止盈提示书窗体
    /// </summary>
    public class KnRiskConditionTipForm : KnFrameForm
    {
        private Label lblTitle;
        private Panel pnlContent;
        private Label txtTip;
        private KnUserCheckBox chkNoMind;
        private TorriBex.KnButton.KnButton btnAgree;
        private TorriBex.KnButton.KnButton btnDisagree;

        /// <summary>
        /// Meant to be read after ShowDialog returns and before the form is disposed.
        /// </summary>
        public bool NextTimeNoMind
        {
            get { return chkNoMind.Checked; }
        }

        public KnRiskConditionTipForm(bool needAgree)
        {
            lblTitle = new Label();
            pnlContent = new Panel();
            txtTip = new Label();
            chkNoMind = new KnUserCheckBox();
            btnAgree = new TorriBex.KnButton.KnButton();
            btnDisagree = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            pnlContent.SuspendLayout();
            SuspendLayout();
            // The 36 px title and the 344 px content panel below it stack to the full 380 px
            // client height.
            lblTitle.Location = new Point(0, 0);
            lblTitle.Size = new Size(520, 36);
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Text = "止损止盈及条件单风险提示书";
            pnlContent.Location = new Point(0, 36);
            // the buttons sit on the content panel: their white text is drawn on its (grey) back colour
            pnlContent.Size = new Size(520, 344);
            txtTip.Location = new Point(8, 6);
            // The notice is 504 px wide from x 8, leaving an 8 px margin on both sides of the 520
            // px panel.
            txtTip.Size = new Size(504, 220);
            txtTip.Padding = new Padding(6);
            txtTip.Text = "1. 止损止盈与条件单由本客户端在本机监控行情并自动报单，不是交易所或期货公司的委托；客户端关闭、断网、行情中断或计算机故障时不会触发。\r\n"
                + "2. 触发后按设定的价格类型报单，行情剧烈波动、涨跌停或流动性不足时可能无法成交或成交价与触发价偏离。\r\n"
                + "3. 持仓减少时，超出持仓的止损止盈设置会被调整或删除；当日有效的设置在下一交易日失效。\r\n"
                + "4. 请在使用前确认参数设置正确，并自行承担由此产生的交易结果。";
            chkNoMind.Location = new Point(8, 238);
            chkNoMind.Size = new Size(200, 22);
            chkNoMind.ShowText = "下次不再提示";
            chkNoMind.Visible = needAgree;
            pnlContent.Controls.Add(txtTip);
            pnlContent.Controls.Add(chkNoMind);
            btnAgree.ButtonText = needAgree ? "同意" : "关闭";
            // In plain mode the lone 关闭 button moves to x 420, the slot of the hidden 不同意 button,
            // so it sits at the right edge either way.
            btnAgree.Location = new Point(needAgree ? 320 : 420, 280);
            btnAgree.Size = new Size(90, 28);
            // Setting DialogResult on a modal form closes it, so these handlers both record the
            // answer and end ShowDialog.
            btnAgree.OnButtonMouseClick += (s, e) => { DialogResult = DialogResult.OK; };
            btnDisagree.ButtonText = "不同意";
            btnDisagree.Location = new Point(420, 280);
            btnDisagree.Size = new Size(90, 28);
            btnDisagree.Visible = needAgree;
            btnDisagree.OnButtonMouseClick += (s, e) => { DialogResult = DialogResult.Cancel; };
            pnlMain.Controls.Add(lblTitle);
            pnlMain.Controls.Add(pnlContent);
            pnlContent.Controls.Add(btnAgree);
            pnlContent.Controls.Add(btnDisagree);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(520, 380);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "风险提示";
            pnlContent.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        public void SetStyle(KnRiskConditionTipStyle style)
        {
            SetFrameStyle(style.frameStyle);
            lblTitle.Font = style.TitleFont;
            lblTitle.BackColor = style.TitleBackColor;
            lblTitle.ForeColor = style.TitleForeColor;
            pnlContent.BackColor = style.PnlBackColor;
            // The notice text takes its font and colours from the nested richTextStyle, while the
            // panel behind it uses the outer PnlBackColor.
            txtTip.Font = style.richTextStyle.TextFont;
            txtTip.BackColor = style.richTextStyle.PnlBackColor;
            txtTip.ForeColor = style.richTextStyle.PnlForeColor;
            chkNoMind.SetCheckBoxStyle(style.checkStyle);
            btnAgree.ForeColor = style.ButtonForeColor;
            btnDisagree.ForeColor = style.ButtonForeColor;
        }
    }
}
