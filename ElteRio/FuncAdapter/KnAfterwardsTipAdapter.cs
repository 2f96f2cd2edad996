/*
 * Relays trade events to an after-the-fact tip popup. Start subscribes four handlers to static
 * KnReceiveData and KnConditionCenter events, and Dispose removes those same delegate instances.
 * Order and trade-detail events are dropped while the last login status reports the data load as
 * incomplete. An order is raised once when first seen, and again if a known order later turns
 * canceled. Triggered conditions pass straight through without the load check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRio.TradeApi;
using System.Windows.Forms;
using ElteRio.Condition;

namespace ElteRio.FuncAdapter
{
    public class KnAfterwardsTipAdapter : KnIAdapter
    {
        /// <summary>
        /// Holds the KnDataCenter.GetOrderFieldKey value of each order already announced. Entries
        /// are only ever added, so later reports for a known order stay silent unless they carry
        /// the Canceled status.
        /// </summary>
        List<string> existsOrderKey = new List<string>();
        public delegate void ReceiveOrder(ElteRio.TradeApi.KNTOrderField data, bool isCancelOrder);
        public event ReceiveOrder OnReceiveOrder;

        public delegate void ReceiveTradeDetail(ElteRio.TradeApi.KNTTradeField data);
        public event ReceiveTradeDetail OnReceiveTradeDetail;

        public delegate void ReceiveTriggerCondition(ElteRio.Condition.KnCondition data);
        public event ReceiveTriggerCondition OnReceiveTriggerCondition;

        public delegate void ReceiveStyle(DorriVik.BravaTor.KnAfterwardsTipStyle style,Form owenForm);
        public event ReceiveStyle OnReceiveStyle;

        /// <summary>
        /// Starts true, so events pass before any login status arrives. After that it follows the
        /// latest login-status callback.
        /// </summary>
        bool dataCompleted = true;

        #region KnIAdapter 成员

        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERAFTERWARDSTIP;
        }

        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            if (message == KnOperMessage.SETAFTERWARDSTIPSTYLE)
                if (OnReceiveStyle != null)
                    OnReceiveStyle((DorriVik.BravaTor.KnAfterwardsTipStyle)sendParams[0], (Form)sendParams[1]);            
        }

        /// <summary>
        /// The delegate instances are stored so Dispose can remove exactly the objects that Start
        /// added.
        /// </summary>
        KnReceiveData.ReceiveOrder onReceiveOrder = null;
        KnReceiveData.ReceiveTradeDetail onReceiveTradeDetail = null;
        KnConditionCenter.ReceiveTriggerCondition onReceiveTriggerCondition = null;
        KnReceiveData.ReceiveTradeLoginStatus onReceiveTradeLoginStatus = null;
        public void Start()
        {
            onReceiveOrder = new KnReceiveData.ReceiveOrder(KnReceiveData_OnReceiveOrder);
            onReceiveTradeDetail = new KnReceiveData.ReceiveTradeDetail(KnReceiveData_OnReceiveTradeDetail);
            onReceiveTriggerCondition = new KnConditionCenter.ReceiveTriggerCondition(KnConditionCenter_OnReceiveTriggerCondition);
            onReceiveTradeLoginStatus = new KnReceiveData.ReceiveTradeLoginStatus(KnReceiveData_OnReceiveTradeLoginStatus);
            KnReceiveData.OnReceiveOrder += onReceiveOrder;
            KnReceiveData.OnReceiveTradeDetail += onReceiveTradeDetail;
            KnConditionCenter.OnReceiveTriggerCondition += onReceiveTriggerCondition;
            KnReceiveData.OnReceiveTradeLoginStatus += onReceiveTradeLoginStatus;
        }

        void KnReceiveData_OnReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            dataCompleted = isCompleted;
        }

        /// <summary>
        /// Example: the first report for an order raises OnReceiveOrder with isCancelOrder false. A
        /// later report with status Canceled raises it again with true. Any other later status for
        /// the same key is ignored.
        /// </summary>
        public void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            if (!dataCompleted)
                return;
            bool isCancelOrder = false;
            if (existsOrderKey.Contains(KnDataCenter.GetOrderFieldKey(data)))
            {
                if(data.orderStatus==DorriVik.BravaTor.KNTOrderStatus.Canceled)
                {
                      if (OnReceiveOrder != null)
                        OnReceiveOrder(data, true);
                }
            }
            else
            {
                existsOrderKey.Add(KnDataCenter.GetOrderFieldKey(data));
                if (OnReceiveOrder != null)
                    OnReceiveOrder(data, isCancelOrder); 
            } 
        }

        public void KnReceiveData_OnReceiveTradeDetail(KNTTradeField data)
        {
            if (!dataCompleted)
                return;
            if (OnReceiveTradeDetail != null)
                OnReceiveTradeDetail(data);
        }

        /// <summary>
        /// Conditions are forwarded even while dataCompleted is false, unlike orders and trades.
        /// </summary>
        public void KnConditionCenter_OnReceiveTriggerCondition(KnCondition condition)
        {
            if (OnReceiveTriggerCondition != null)
                OnReceiveTriggerCondition(condition);
        }

        public void Dispose()
        {
            KnReceiveData.OnReceiveOrder -= onReceiveOrder;
            KnReceiveData.OnReceiveTradeDetail -= onReceiveTradeDetail;
            KnConditionCenter.OnReceiveTriggerCondition -= onReceiveTriggerCondition;
            KnReceiveData.OnReceiveTradeLoginStatus -= onReceiveTradeLoginStatus;
        }

        #endregion
    }
}
