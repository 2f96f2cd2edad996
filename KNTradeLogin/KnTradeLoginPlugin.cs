/*
 * Plugin that hosts the trade-login dialog and links it to a login adapter. Initialize registers
 * the adapter and subscribes to its events. When the adapter asks for the form, a new dialog is
 * styled with the last style received, the adapter is started and the dialog runs modally.
 * Progress callbacks update the status line and close the dialog with OK at 100. Error responses
 * re-enable input. Any other dialog result closes the trade API.
 */
using System;
using System.Windows.Forms;
using KNPlugin;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.TradeAdapter;
using ElteRio.TradeApi;

namespace KNTradeLogin
{
    public class KnTradeLoginPlugin : KnIPlugin
    {
        private KnTradeLoginAdapter adapter = new KnTradeLoginAdapter();

        private KnTradeLogin tradeLogin;

        private KnTradeLoginStyle loginStyle = new KnTradeLoginStyle();


        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);

            adapter.OnShowTradeLoginForm += new KnTradeLoginAdapter.ShowTradeLoginForm(adapter_OnShowTradeLoginForm);
            adapter.OnReceiveLoginStatus += new KnTradeLoginAdapter.ReceiveLoginStatus(adapter_OnReceiveLoginStatus);
            adapter.OnReceiveTradeLogin += new KnTradeLoginAdapter.ReceiveTradeLogin(adapter_OnReceiveTradeLogin);
            adapter.OnSetTradeLoginStyle += adapter_OnSetTradeLoginStyle;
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
            return "KnTradeLogin";
        }

        /// <summary>
        /// Returns the plugin object itself, not the form.
        /// </summary>
        public new object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.常规控件;
        }

        void adapter_OnReceiveLoginStatus(bool isCompleted, double status, string message)
        {
            if(!this.tradeLogin.IsHandleCreated)
            {
                return;
            }

            // Progress text is shown only while not completed; status 42.6 is shown as "43"
            // through the "0" format.
            if(!isCompleted)
            {
                this.tradeLogin.Invoke(new Action(() =>
                {
                    tradeLogin.SetStatusShow(string.Format("交易登陆：（{0}%） {1}", status.ToString("0"), message));
                }));
            }

            // Any status of 100 or more sets DialogResult.OK, which ends ShowDialog in
            // adapter_OnShowTradeLoginForm.
            if (status < 100)
            {
                return;
            }

            this.tradeLogin.DialogResult = DialogResult.OK;
        }

        void adapter_OnReceiveTradeLogin(KNTTradeLoginField loginField, KNTRspInfoField rspInfo)
        {
            if(!this.tradeLogin.IsHandleCreated)
            {
                return;
            }

            // ErrorID 0 means success here and needs no action; completion arrives through the
            // status callback.
            if (rspInfo.ErrorID == 0)
            {
                return;
            }

            // On failure, input is unlocked so the user can retry, and the error text replaces the
            // status.
            this.tradeLogin.Invoke(new Action(() =>
            {
                tradeLogin.SetControlsEnable(true);

                this.tradeLogin.SetStatusShow(string.Format("交易登陆： {0}", rspInfo.ErrorMsg));
            }));
        }

        void adapter_OnSetTradeLoginStyle(KnTradeLoginStyle style)
        {
            loginStyle = style;
        }

        void adapter_OnShowTradeLoginForm()
        {
            tradeLogin = new KnTradeLogin();

            tradeLogin.SetLoginStyle(loginStyle);

            tradeLogin.FormClosing += tradeLogin_FormClosing;

            // Started after the form is built and subscribed, so callbacks find tradeLogin set.
            adapter.Start();

            if (tradeLogin.ShowDialog() == DialogResult.OK)
            {
                return;
            }

            // Reached for every result but OK, such as Cancel from the frame's Close button.
            KnTradeApi.KNTradeClose();
        }

        void tradeLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The adapter is disposed whenever the dialog closes, whether or not the login
            // succeeded.
            adapter.Dispose();
        }
    }
}
