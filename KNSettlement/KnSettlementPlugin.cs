using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using DorriVik.BravaTor;
using ElteRio;
using ElteRio.FuncAdapter;
using ElteRio.TradeApi;
using KNPlugin;

namespace KNSettlement
{
    /// <summary>
    /// 结算单确认插件: on SETTLEMENT (sent by the main window after a trade login, and by the
    /// menu) it queries the day's statement and shows it; 确认 sends the confirmation. Closing the
    /// window signals the adapter's wait handle, which the main window's login worker waits on.
    /// </summary>
    public class KnSettlementPlugin : KnIPlugin
    {
        private KnSettlementAdapter adapter = new KnSettlementAdapter();

        private KnSettlementStyle style = new KnSettlementStyle();

        private Form mainForm;

        private KnSettlementForm settlementForm;

        public void Initialize()
        {
            KnAdapters.RegisterAdapter(adapter);
            adapter.EventShowSettlement += adapter_EventShowSettlement;
            adapter.EventReciveSettlementInfo += adapter_EventReciveSettlementInfo;
            adapter.OnSetStyle += adapter_OnSetStyle;
            adapter.Start();
        }

        private void adapter_OnSetStyle(KnSettlementStyle style, Form owenForm)
        {
            this.style = style;
            mainForm = owenForm;
        }

        private void adapter_EventShowSettlement()
        {
            // A signal left over from a window opened from the menu must not release the next
            // waiting worker early.
            adapter.SetAutoReset();
            // Without the main window there is nothing to show the statement over; the waiting
            // worker is released at once.
            if (mainForm == null || !mainForm.IsHandleCreated)
            {
                adapter.SetAutoSet();
                return;
            }
            mainForm.BeginInvoke(new Action(() =>
            {
                if (settlementForm != null && !settlementForm.IsDisposed)
                {
                    settlementForm.Activate();
                    return;
                }
                settlementForm = new KnSettlementForm(KnDataCenter.RspSettlementConfirm);
                settlementForm.SetStyle(style);
                settlementForm.OnConfirm += (s, e) => KnTradeApi.KNReqConfirmSettlementInfo();
                settlementForm.FormClosed += (s, e) => adapter.SetAutoSet();
                KnTradeApi.KNReqQrySettlementInfo(string.Empty);
                settlementForm.Show(mainForm);
            }));
        }

        private void adapter_EventReciveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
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
                byte[] bytes = new byte[data.contentLength];
                Marshal.Copy(data.content, bytes, 0, data.contentLength);
                text = Encoding.UTF8.GetString(bytes).TrimEnd('\0');
            }
            KnSettlementForm form = settlementForm;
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
            return "KnSettlement";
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
