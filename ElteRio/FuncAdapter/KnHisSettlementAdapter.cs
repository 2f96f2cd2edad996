/*
 * Connects the history settlement window to adapter messages. HISSETTLEMENT asks the host to show
 * the window, and SETHISTORYSETTLEMENTSTYLE applies a style. After Start, settlement query
 * responses from KnReceiveData are passed on together with their response info. Dispose removes
 * the one handler that Start added.
 */
using ElteRio.TradeApi;

namespace ElteRio.FuncAdapter
{
    public class KnHisSettlementAdapter : KnIAdapter
    {
        #region KnIAdapter 成员
        /// <summary>
        /// 获取适配器类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERHISSETTLEMENT;
        }

        public delegate void ShowSettlement();
        public event ShowSettlement EventShowSettlement;

        public delegate void ReciveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo);
        public event ReciveSettlementInfo EventReciveSettlementInfo;

        public delegate void SetStyle(DorriVik.BravaTor.KnHistorySettlementStyle style);
        public event SetStyle OnSetStyle;


        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendParams"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.HISSETTLEMENT:
                    if (EventShowSettlement == null)
                        break;
                    EventShowSettlement();
                    break;  
                case KnOperMessage.SETHISTORYSETTLEMENTSTYLE:
                    // The type check only writes a log entry. The cast below still runs whenever a
                    // style listener is attached, so slot 0 must hold a KnHistorySettlementStyle.
                    if (!(sendParams[0] is DorriVik.BravaTor.KnHistorySettlementStyle))
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "设置历史结算单窗口样式参数错误！");
                    if (OnSetStyle != null)
                        OnSetStyle((DorriVik.BravaTor.KnHistorySettlementStyle)sendParams[0]);
                    break;
            }
        }

        /// <summary>
        /// Kept so Dispose removes the same delegate instance that Start subscribed.
        /// </summary>
        KnReceiveData.ReceiveSettlementInfo onReceiveSettlementInfo = null;
        public void Start()
        {
            onReceiveSettlementInfo = new KnReceiveData.ReceiveSettlementInfo(KnReceiveData_OnReceiveSettlementInfo);
            KnReceiveData.OnReceiveSettlementInfo += onReceiveSettlementInfo;
        }

        /// <summary>
        /// Data and rspInfo are forwarded unchanged. The error code is not checked here, so
        /// listeners must inspect rspInfo themselves.
        /// </summary>
        void KnReceiveData_OnReceiveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            if (EventReciveSettlementInfo == null)
                return;
            EventReciveSettlementInfo(data, rspInfo);
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            KnReceiveData.OnReceiveSettlementInfo -= onReceiveSettlementInfo;
        }
        #endregion
    }
}
