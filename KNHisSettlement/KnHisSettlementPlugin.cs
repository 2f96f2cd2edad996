/*
 * Runs the history settlement window and relays its queries. A show request opens one modal
 * window; its OnQuery sends the request to the trade API and sets isQuerying. The settlement
 * answer event turns the returned buffer into text and posts it to the window. The flag is the
 * only link between a request and its answer, so only one answer is taken per query.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using KNPlugin;

namespace KNHisSettlement
{
    /// <summary>
    /// 历史结算单插件: on HISSETTLEMENT (sent by the menu) it shows the window; 查询 asks the
    /// trade server for the chosen day's statement and the answer fills the window.
    /// </summary>
    public class KnHisSettlementPlugin : KnIPlugin
    {
        private KnHisSettlementAdapter adapter = new KnHisSettlementAdapter();

        private KnHistorySettlementStyle style = new KnHistorySettlementStyle();

        private KnHisSettlementForm hisSettlementForm;

        /// <summary>
        /// Set by 查询 and cleared by the answer, so statements asked for by the settlement-confirm
        /// window do not show here.
        /// </summary>
        private volatile bool isQuerying;

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowSettlement += adapter_EventShowSettlement;
            adapter.EventReciveSettlementInfo += adapter_EventReciveSettlementInfo;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }

        private void adapter_OnSetStyle(KnHistorySettlementStyle style)
        {
            this.style = style;
        }

        private void adapter_EventShowSettlement()
        {
            // If a window is already open, it is brought forward instead of opening a second one.
            if (hisSettlementForm != null && !hisSettlementForm.IsDisposed)
            {
                hisSettlementForm.Activate();
                return;
            }
            hisSettlementForm = new KnHisSettlementForm();
            hisSettlementForm.SetStyle(style);
            hisSettlementForm.OnQuery += queryDate =>
            {
                isQuerying = true;
                // A false return clears the flag at once, so a later unrelated answer is still
                // ignored, and the failure text replaces the waiting note.
                if (!KnTradeApi.KNReqQrySettlementInfo(queryDate))
                {
                    isQuerying = false;
                    hisSettlementForm.SetContent("查询结算单失败，请确认交易账户已登录。");
                }
            };
            // ShowDialog blocks until the window closes. Disposing the form and clearing the field
            // afterwards means a late answer finds no form and returns.
            hisSettlementForm.ShowDialog();
            hisSettlementForm.Dispose();
            hisSettlementForm = null;
        }

        private void adapter_EventReciveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            if (!isQuerying)
            {
                return;
            }
            isQuerying = false;
            string text;
            if (rspInfo.ErrorID != 0)
            {
                text = rspInfo.ErrorMsg;
            }
            else if (data.content == IntPtr.Zero || data.contentLength <= 0)
            {
                text = "无结算单信息";
            }
            else
            {
                // contentLength bytes are copied out of the unmanaged buffer and decoded as UTF-8,
                // and any trailing NUL characters are cut off.
                byte[] bytes = new byte[data.contentLength];
                Marshal.Copy(data.content, bytes, 0, data.contentLength);
                text = Encoding.UTF8.GetString(bytes).TrimEnd('\0');
            }
            // The field is read into a local, so the checks and the posted call use the same form
            // even if the field is cleared meanwhile. BeginInvoke needs a created window handle,
            // hence the IsHandleCreated check.
            KnHisSettlementForm form = hisSettlementForm;
            if (form == null || form.IsDisposed || !form.IsHandleCreated)
            {
                return;
            }
            form.BeginInvoke(new Action(() => form.SetContent(text)));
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
            return "KnHisSettlement";
        }

        public object GetControl()
        {
            return this;
        }

        public KnPluginType GetPluginType()
        {
            return KnPluginType.FUNCTION;
        }
    }
}
