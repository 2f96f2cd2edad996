/*
 * Lists every stop-loss/take-profit item held by KnRiskControlCenter in one read-only window owned
 * by the main form, or releases the waiting step at once when there is nothing to show. Initialize
 * registers the adapter and hooks its events before Start. The owner form arrives with the style
 * through OnSetStyle, and a show request before that is answered directly with SetAutoSet. In the
 * shown case SetAutoSet is called only when the user closes the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.RiskControl;
using KNPlugin;
using TorriBex.KnFrameForm;

namespace KNRiskConfirm
{
    /// <summary>
    /// 止损止盈确认插件: on STOPLOSSCONFIRM (sent by the main window when the risk centre starts
    /// after a trade login) it lists the stop-loss/take-profit items loaded for the accounts, so
    /// the user sees what the client will act on; with none it shows nothing. The adapter's wait
    /// handle is signalled when the step is done.
    /// </summary>
    public class KnRiskConfirmPlugin : KnIPlugin
    {
        /// <summary>
        /// Registered in Initialize; every show request ends in one SetAutoSet call on this
        /// adapter, either immediately or when the window closes.
        /// </summary>
        private KnRiskConfirmAdapter adapter = new KnRiskConfirmAdapter();

        private KnRiskConfirmStyle style = new KnRiskConfirmStyle();

        /// <summary>
        /// Owner of the confirm window and the thread it is built on; null until OnSetStyle runs,
        /// and while null nothing is shown.
        /// </summary>
        private Form mainForm;

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowStopLossConfirm += adapter_EventShowStopLossConfirm;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }

        /// <summary>
        /// Replaces the whole style object, so later windows use the new one.
        /// </summary>
        private void adapter_OnSetStyle(KnRiskConfirmStyle style, Form owenFom)
        {
            this.style = style;
            mainForm = owenFom;
        }

        private void adapter_EventShowStopLossConfirm()
        {
            StringBuilder text = new StringBuilder();
            // The outer dictionary holds groups (one per position key) and the inner one holds
            // items. The shared outer object is locked for the whole two-level walk, and the text
            // is shown only after the lock is released.
            Dictionary<string, Dictionary<string, KnRiskControl>> all = KnRiskControlCenter.GetAllRiskControlDic();
            lock (all)
            {
                foreach (Dictionary<string, KnRiskControl> group in all.Values)
                {
                    foreach (KnRiskControl item in group.Values)
                    {
                        // One CRLF-ended line per item; e.g. volume 2, loss 3500 and profit 3600
                        // give "<instrument>  <side>  2手  止损:3500  止盈:3600".
                        text.AppendFormat("{0}  {1}  {2}手  止损:{3}  止盈:{4}\r\n", item.InstrumentID, DorriVik.KnEnumReflection.ReflectionSide(item.Side), item.Volume, item.LossPrice, item.ProfitPrice);
                    }
                }
            }
            // No items, no owner, or an owner without a window handle (BeginInvoke needs one):
            // release the waiting step now and show nothing.
            if (text.Length == 0 || mainForm == null || !mainForm.IsHandleCreated)
            {
                adapter.SetAutoSet();
                return;
            }
            // The request may arrive off the UI thread, so the window is created on the owner's
            // thread; the StringBuilder is captured and read there after this method has returned.
            mainForm.BeginInvoke(new Action(() =>
            {
                KnRiskConfirmForm form = new KnRiskConfirmForm(text.ToString());
                form.SetStyle(style);
                // Signalling on close keeps the waiting step pending until the user presses 确认 or
                // closes the window.
                form.FormClosed += (s, e) => adapter.SetAutoSet();
                form.Show(mainForm);
            }));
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
            return "KnRiskConfirm";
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
    /// 止损止盈确认窗体
    /// </summary>
    public class KnRiskConfirmForm : KnFrameForm
    {
        private Label lblPrompt;
        private RichTextBox txtItems;
        private TorriBex.KnButton.KnButton btnOk;

        /// <summary>
        /// Builds a fixed 520x330 dialog in code: a prompt, a read-only box holding the item text
        /// as given, and a 确认 button that only closes the form.
        /// </summary>
        public KnRiskConfirmForm(string items)
        {
            lblPrompt = new Label();
            txtItems = new RichTextBox();
            btnOk = new TorriBex.KnButton.KnButton();
            pnlMain.SuspendLayout();
            SuspendLayout();
            lblPrompt.Location = new Point(8, 6);
            lblPrompt.Size = new Size(500, 20);
            lblPrompt.Text = "以下止损止盈设置将继续生效：";
            txtItems.BorderStyle = BorderStyle.FixedSingle;
            txtItems.ReadOnly = true;
            txtItems.Location = new Point(4, 30);
            txtItems.Size = new Size(512, 220);
            txtItems.Text = items;
            btnOk.ButtonText = "确认";
            btnOk.Location = new Point(426, 258);
            btnOk.Size = new Size(90, 28);
            btnOk.OnButtonMouseClick += (s, e) => Close();
            pnlMain.Controls.Add(lblPrompt);
            pnlMain.Controls.Add(txtItems);
            pnlMain.Controls.Add(btnOk);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(520, 330);
            IsAllowMaximized = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "止损止盈确认";
            pnlMain.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Called after construction; replaces frame, button and prompt colours and the list's font
        /// and text colour.
        /// </summary>
        public void SetStyle(KnRiskConfirmStyle style)
        {
            SetFrameStyle(style.fromStyle);
            btnOk.SetButtonStyle(style.KnButtonStyle);
            lblPrompt.ForeColor = style.PromptColor;
            txtItems.Font = style.ConfirmFont;
            txtItems.ForeColor = style.FontColor;
        }
    }
}
