/*
 * Feeds the bottom status bar from trading events and lets the host query the bar. Start
 * subscribes nine handlers to static KnReceiveData events. It then pushes the current trade and
 * market connection states and every stored notice to the listeners already attached, so
 * subscribers must be added before Start. Order reports and order inserts both go out through
 * OnReceiveOrderMessage and are held back while the login data load is incomplete. Cancel
 * responses are forwarded only when their ErrorID is nonzero. Key input and style changes arrive
 * through SendMessage.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElteRio.TradeApi;

namespace ElteRio.FuncAdapter
{
    /// <summary>
    /// 底部状态栏适配器
    /// </summary>
    public class KnBottomStatusAdapter:KnIAdapter
    {
        KnAdapter adapterType = KnAdapter.ADAPTERBOTTOMSTATUS;

        #region Event

        public delegate void ReceiveOrderMessage(KNTOrderField order);
        public event ReceiveOrderMessage OnReceiveOrderMessage;

        public delegate void ReceiveMarketConnectedStatus(bool connectStatus);
        public event ReceiveMarketConnectedStatus OnReceiveMarketConnectedStatus;

        public delegate void ReceiveTradeConnectedStatus(bool connectStatus);
        public event ReceiveTradeConnectedStatus OnReceiveTradeConnectedStatus;

        public delegate void SetBottomStatusStyle(DorriVik.BravaTor.KnBottomStatusStyle style);
        public event SetBottomStatusStyle OnSetBottomStatusStyle;

        public delegate void InstitutionalNotice(KNTNoticeField data, bool isHistory);
        public event InstitutionalNotice EventInstitutionalNotice;

        public delegate void ReceiveKeyValue(Keys key);
        public event ReceiveKeyValue OnReceiveKeyValue;

        public delegate void ReciveBackSpace();
        public event  ReciveBackSpace OnReciveBackSpace;

        public delegate string GetKeyBoardValue();
        public event GetKeyBoardValue OnGetKeyBoardValue;

        public delegate int GetBottomStatusHeight();
        public event GetBottomStatusHeight OnGetBottomStatusHeight;

        public delegate void ReveiceCancelOrderAction(KNTCancelOrderRespField data, KNTRspInfoField rspInfo, int requestID);
        public event ReveiceCancelOrderAction OnReveiceCancelOrderAction;
        #endregion

        #region KnIAdapter 成员
        public KnAdapter GetAdapterType()
        {
            return this.adapterType;
        }

        /// <summary>
        /// Returns the answer of the matching host callback. It returns null for other messages or
        /// when no callback is attached, so callers must check for null before unboxing the height
        /// as an int.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            if (message == KnOperMessage.GETKEYBOARDTEXTVALUE)
            {
                if (OnGetKeyBoardValue != null)
                    return OnGetKeyBoardValue();
            }
            else if (message == KnOperMessage.GETBOTTOMSTATUSHEIGHT)
            {
                if (OnGetBottomStatusHeight != null)
                    return OnGetBottomStatusHeight();
            }
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETBOTTOMSTATUSSTYLE:
                    // An empty parameter array is only logged. Otherwise slot 0 must hold a
                    // KnBottomStatusStyle, or the cast throws.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "[KnBottomStatusAdapter] 设置底部状态栏样式失败 :{0}", sendParams);
                    }
                    else
                    {
                        DorriVik.BravaTor.KnBottomStatusStyle enumValue = (DorriVik.BravaTor.KnBottomStatusStyle)sendParams[0];

                        if (OnSetBottomStatusStyle != null)
                            OnSetBottomStatusStyle(enumValue);
                    }
                    break;

                // LETTERKEYDOWN expects a Keys value in slot 0. BACKSPACE takes no parameters.
                // Other messages fall through and are ignored.
                case KnOperMessage.LETTERKEYDOWN:
                    if(OnReceiveKeyValue!=null)
                        OnReceiveKeyValue((Keys)sendParams[0]);
                    break;
                case KnOperMessage.BACKSPACE:
                    if (OnReciveBackSpace != null)
                        OnReciveBackSpace();
                    break;
            }
        }

        /// <summary>
        /// The handler instances are kept so Dispose removes exactly the delegates that Start
        /// added.
        /// </summary>
        KnReceiveData.ReceiveOrder onReceiveOrder = null;
        KnReceiveData.ReceiveOrderInsert onReceiveOrderInsert = null;
        KnReceiveData.ReceiveTradeConnected onReceiveTradeConnected = null;
        KnReceiveData.ReceiveTradeDisConnected onReceiveTradeDisConnected = null;
        KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;
        KnReceiveData.ReceiveNotice onReceiveNotice = null;
        KnReceiveData.ReceiveTradeLoginStatus onReceiveTradeLoginStatus = null;
        KnReceiveData.ReceiveCancelOrderAction onReceiveCancelOrderAction = null;
       
        /// <summary>
        /// 开始响应委托、成交、成功撤单
        /// </summary>
        public void Start()
        {
            onReceiveOrder = new KnReceiveData.ReceiveOrder(KnReceiveData_OnReceiveOrder);
            onReceiveOrderInsert = new KnReceiveData.ReceiveOrderInsert(KnReceiveData_OnReceiveOrderInsert);
            onReceiveTradeConnected = new KnReceiveData.ReceiveTradeConnected(KnReceiveData_OnReceiveTradeConnected);
            onReceiveTradeDisConnected=new KnReceiveData.ReceiveTradeDisConnected (KnReceiveData_OnReceiveTradeDisConnected);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(KnReceiveData_OnReceiveMarketConnected);
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(KnReceiveData_OnReceiveMarketDisconnected);
            onReceiveNotice = new KnReceiveData.ReceiveNotice(KnReceiveData_OnReceiveNotice);
            onReceiveTradeLoginStatus = new KnReceiveData.ReceiveTradeLoginStatus(KnReceiveData_OnReceiveTradeLoginStatus);
            onReceiveCancelOrderAction = new KnReceiveData.ReceiveCancelOrderAction(KnReceiveData_ReceiveCancelOrderAction);

            KnReceiveData.OnReceiveOrder += onReceiveOrder;
            KnReceiveData.OnReceiveOrderInsert += onReceiveOrderInsert;
            KnReceiveData.OnReceiveTradeConnected+=onReceiveTradeConnected;
          KnReceiveData.OnReceiveTradeDisConnected+=onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveNotice += onReceiveNotice;
            KnReceiveData.OnReceiveTradeLoginStatus += onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveCancelOrderAction += onReceiveCancelOrderAction;

            // The initial trade state comes from the first stored trade login key. An empty key
            // means there is no login, so false is reported. Otherwise that account's own
            // connection status is used.
            if (OnReceiveTradeConnectedStatus != null)
            {
                string keyValue = KnDataCenter.GetFirstTradeLoginInfoKey();
                if (keyValue == "")
                    OnReceiveTradeConnectedStatus(false);
                else
                    OnReceiveTradeConnectedStatus(KnDataCenter.GetAccountConnectStatus(keyValue));
            }
            // The market state is read from KnDataCenter, so a late-opened bar still shows the
            // right status without waiting for the next connect event.
            if (OnReceiveMarketConnectedStatus != null)
                OnReceiveMarketConnectedStatus(KnDataCenter.MarketConnectStatus);

            // Stored notices are replayed with isHistory false, which is the same flag live
            // notices carry.
            if (EventInstitutionalNotice != null)
            {
                foreach (KNTNoticeField item in KnDataCenter.GetNoticeField())
                {
                    EventInstitutionalNotice(item, false);
                }
            }
        }

        void KnReceiveData_OnReceiveNotice(KNTNoticeField data)
        {
            if (EventInstitutionalNotice == null)
                return;
            EventInstitutionalNotice(data, false);
        }

        /// <summary>
        /// True until a login-status callback says otherwise. Both order handlers check it to drop
        /// reports during the initial data load.
        /// </summary>
        bool dataCompleted = true;
        void KnReceiveData_OnReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            dataCompleted = isCompleted;
        }

        /// <summary>
        /// 接收委托回报
        /// </summary>
        /// <param name="data"></param>
        void KnReceiveData_OnReceiveOrderInsert(KNTOrderField data,KNTRspInfoField rspInfo)
        {
            // Only the order field of an insert response is passed on and rspInfo is dropped, so
            // listeners cannot tell inserts from ordinary order reports.
            if (OnReceiveOrderMessage == null)
                return;
            if (!dataCompleted)
                return;
            OnReceiveOrderMessage(data);
        }

        void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            if (OnReceiveOrderMessage == null)
                return;
            if (!dataCompleted)
                return;
            OnReceiveOrderMessage(data);
        }

        void KnReceiveData_ReceiveCancelOrderAction(KNTCancelOrderRespField data, KNTRspInfoField rspInfo, int requestID)
        {
            // A response with ErrorID 0 is dropped, so only cancel responses with a nonzero error
            // code reach OnReveiceCancelOrderAction, with all three values unchanged.
            if (rspInfo.ErrorID == 0)
                return;
            if (OnReveiceCancelOrderAction == null)
            {
                return;
            }
            OnReveiceCancelOrderAction(data, rspInfo, requestID);
            
        }
        /// <summary>
        /// 交易连接
        /// </summary>
        void KnReceiveData_OnReceiveTradeConnected()
        {
            // Trade connect and disconnect map straight to true and false. The market handlers
            // below do the same for OnReceiveMarketConnectedStatus.
            if (OnReceiveTradeConnectedStatus == null)
                return;

            OnReceiveTradeConnectedStatus(true);
        }

        /// <summary>
        /// 交易断开
        /// </summary>
        void KnReceiveData_OnReceiveTradeDisConnected()
        {
            if (OnReceiveTradeConnectedStatus == null)
                return;

            OnReceiveTradeConnectedStatus(false);
        }

        /// <summary>
        /// 行情连接
        /// </summary>
        void KnReceiveData_OnReceiveMarketConnected()
        {
            if (OnReceiveMarketConnectedStatus == null)
                return;

            OnReceiveMarketConnectedStatus(true);
        }

        /// <summary>
        /// 行情断开
        /// </summary>
        void KnReceiveData_OnReceiveMarketDisconnected()
        {
            if (OnReceiveMarketConnectedStatus == null)
                return;
            OnReceiveMarketConnectedStatus(false);
        }

        /// <summary>
        /// Removes the nine handler instances stored by Start, in the same grouping as they were
        /// added.
        /// </summary>
        public void Dispose()
        {
            KnReceiveData.OnReceiveOrder -= onReceiveOrder;
            KnReceiveData.OnReceiveOrderInsert -= onReceiveOrderInsert;
            KnReceiveData.OnReceiveTradeConnected-=onReceiveTradeConnected;
           KnReceiveData.OnReceiveTradeDisConnected-=onReceiveTradeDisConnected;
           KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
            KnReceiveData.OnReceiveNotice -= onReceiveNotice;
            KnReceiveData.OnReceiveTradeLoginStatus -= onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveCancelOrderAction -= onReceiveCancelOrderAction;
        }

        #endregion
    }
}
