/*
 * Relays order reports and order insert responses from KnReceiveData to an order grid control, and
 * passes style and system-parameter commands to it. Cached orders from KnDataCenter.OrderField are
 * sent as lists at Start, after a sub-account rename, and when a login status reports completion.
 * The first two of these sends are bracketed by OnStartSendCacheData and OnFinishSendCacheData.
 * Single order reports are forwarded only while dataCompleted is true, and connection and
 * login-status events switch that flag. While the flag is false, reports are kept in
 * disConnectData when OnReceiveOrder has a subscriber. Dispose removes the six handlers Start
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace ElteRio.TradeAdapter
{
    /// <summary>
    /// 作用:负责委托详细信息控件和原始数据的适配工作,因此该类只是负责数据的接收发送,不操作API，数据缓存，自身不负责计算
    /// </summary>
    public class KnOrderDetailAdapter : KnIAdapter
    {
        /// <summary>
        /// Starts as ADAPTERORDERDETAIL and can be changed by SetAdapterType; GetAssignData uses it
        /// to pick the default grid style.
        /// </summary>
        KnAdapter adapterType = KnAdapter.ADAPTERORDERDETAIL;
        /// <summary>
        /// Stays true until a disconnect or an incomplete login status clears it; while it is
        /// false, KnReceiveData_OnReceiveOrder holds reports in disConnectData.
        /// </summary>
        bool dataCompleted = true;
        /// <summary>
        /// Keyed by KnDataCenter.GetOrderFieldKey and holds only the latest report for each key; it
        /// is emptied on every disconnect.
        /// </summary>
        Dictionary<string, KNTOrderField> disConnectData = new Dictionary<string, KNTOrderField>();

        //回调函数
        private KnReceiveData.ReceiveOrder onReceiveOrder = null;
        private KnReceiveData.ReceiveOrderInsert onReceiveOrderInsert = null;
        private KnReceiveData.ReceiveTradeLoginStatus onReceiveTradeLoginStatus = null;
        private KnReceiveData.ReceiveTradeConnected onReceiveTradeConnected = null;
        private KnReceiveData.ReceiveTradeDisConnected onReceiveTradeDisConnected = null;
        private KnReceiveData.ReceiveSubAccountInfo onReceiveSubAccountInfo = null;

        #region 外部命令


        public KnAdapter GetAdapterType()
        {
            return adapterType;
        }

        public void SetAdapterType(KnAdapter _adapterType)
        {
            adapterType = _adapterType;
        }

        public object GetAssignData(KnOperMessage message,params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.GETDEFAULTSKINSTYLE:    //获取默认皮肤样式
                    {
                        // ADAPTERORDERDETAIL selects delegateGridStyle; any other adapter type
                        // selects positionDelegateGridStyle.
                        return adapterType == KnAdapter.ADAPTERORDERDETAIL ? KnDataCenter.KnDefaultSkin.delegateStyle.delegateGridStyle.Copy() : KnDataCenter.KnDefaultSkin.delegateStyle.positionDelegateGridStyle.Copy();
                    }
            }
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETDELEGATESTYLE:      //设置外观样式
                    {
                        // This command and SETSYSTEMPARAMS both need at least one parameter. Only
                        // the first parameter is read, and it is cast to the type the command
                        // expects.
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "[KnOrderDetailAdapter] 设置交易委托样式失败 :{0}", sendParams);
                            return;
                        }
                        KnTradeDelegeteStyle delegateStyle = (KnTradeDelegeteStyle)sendParams[0];
                        if (OnSetDelegateGridStyle == null) return;
                        OnSetDelegateGridStyle(delegateStyle);
                    }
                    break;
                case KnOperMessage.SETSYSTEMPARAMS:         //更新持仓交易参数
                    {
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "[KnOrderDetailAdapter] 更新持仓交易参数失败:{0}", sendParams);
                            return;
                        }
                        if (OnReceiveSystemParam == null) return;
                        OnReceiveSystemParam((KnSystemParams)sendParams[0]);
                    }
                    break;
            }
        }
        #endregion // 外部命令

        public void Start()
        {

            onReceiveOrder = new KnReceiveData.ReceiveOrder(KnReceiveData_OnReceiveOrder);
            onReceiveOrderInsert = new KnReceiveData.ReceiveOrderInsert(KnReceiveData_OnReceiveOrderInsert);
            onReceiveTradeLoginStatus = new KnReceiveData.ReceiveTradeLoginStatus(KnReceiveData_OnReceiveTradeLoginStatus);
            onReceiveTradeConnected = new KnReceiveData.ReceiveTradeConnected(KnReceiveData_OnReceiveTradeConnected);
            onReceiveTradeDisConnected = new KnReceiveData.ReceiveTradeDisConnected(KnReceiveData_OnReceiveTradeDisConnected);
            onReceiveSubAccountInfo = new KnReceiveData.ReceiveSubAccountInfo(KnReceiveData_OnReceiveSubAccountInfo);
            KnReceiveData.OnReceiveOrder += onReceiveOrder;
            KnReceiveData.OnReceiveOrderInsert += onReceiveOrderInsert;
            KnReceiveData.OnReceiveTradeLoginStatus += onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeConnected += onReceiveTradeConnected;
            KnReceiveData.OnReceiveTradeDisConnected += onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;

            // Subscribers are told a bulk send is starting, then get every cached order as one
            // list, then get the finish signal. When the cache is empty the list is skipped, but
            // both signals still fire.
            if (OnStartSendCacheData != null)
                OnStartSendCacheData();

            //数据发送
            if (OnReceiveOrders != null)
            {
                List<KNTOrderField> orders = new List<KNTOrderField>();
                // The snapshot is taken under the lock and the event is raised after the lock is
                // released, so subscribers run without holding OrderField.
                lock (KnDataCenter.OrderField)
                {
                    foreach (KNTOrderField info in KnDataCenter.OrderField.Values.ToList())
                    {
                        orders.Add(info);
                    }
                }
                if (orders.Count != 0)
                {
                    OnReceiveOrders(orders);
                }
            }
            
            if (OnFinishSendCacheData != null)
                OnFinishSendCacheData();
        }

        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            // The name is updated in the cache first, so the full resend that follows carries the
            // new sub-account name.
            KnDataCenter.SetOrderSubAccountName(data.subAccountID, data.subAccountName);
            if (OnStartSendCacheData != null)
                OnStartSendCacheData();

            //数据发送
            if (OnReceiveOrders != null)
            {
                List<KNTOrderField> orders = new List<KNTOrderField>();
                lock (KnDataCenter.OrderField)
                {
                    foreach (KNTOrderField info in KnDataCenter.OrderField.Values)
                    {
                        orders.Add(info);
                    }
                }
                if (orders.Count != 0)
                {
                    OnReceiveOrders(orders);
                }
            }
            if (OnFinishSendCacheData != null)
                OnFinishSendCacheData();
        }

        #region 数据接收处理
        private void KnReceiveData_OnReceiveTradeConnected()
        {
            // Reconnecting only restores forwarding for reports that arrive afterwards;
            // disConnectData is left as it is.
            dataCompleted = true;
        }

        private void KnReceiveData_OnReceiveTradeDisConnected()
        {
            // Clearing here means the buffer only holds reports received since the latest
            // disconnect.
            dataCompleted = false;
            disConnectData.Clear();
        }

        /// <summary>
        /// A completed login raises OnFinishSendCacheData before any orders are resent. The orders
        /// then go out in batches of up to 200 while OrderField stays locked; for example, 450
        /// cached orders give lists of 200, 200 and 50.
        /// </summary>
        private void KnReceiveData_OnReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            if (isCompleted)
            {
                if (OnFinishSendCacheData != null)
                    OnFinishSendCacheData();
                if (OnReceiveOrders != null)
                {
                    lock (KnDataCenter.OrderField)
                    {
                        List<KNTOrderField> orders = new List<KNTOrderField>();
                        foreach (KNTOrderField info in KnDataCenter.OrderField.Values.ToList())
                        {
                            orders.Add(info);
                            if (orders.Count >= 200)
                            {
                                OnReceiveOrders(orders);
                                orders.Clear();
                            }
                        }
                        if (orders.Count > 0)
                        {
                            OnReceiveOrders(orders);
                        }
                    }
                }
            }
            // The flag is set after any replay. A status with isCompleted false clears it, so
            // later order reports are buffered instead of forwarded.
            dataCompleted = isCompleted;
        }

        private void KnReceiveData_OnReceiveOrder(KNTOrderField data)
        {
            // With no subscriber, the report is dropped before any buffering.
            if (OnReceiveOrder == null)
                return;

            //处理数据缓存时期没有及时发过去的问题
            if (!dataCompleted)
            {
                // A later report with the same key replaces the earlier one, so the buffer holds
                // one entry per order.
                string key = KnDataCenter.GetOrderFieldKey(data);
                if (disConnectData.ContainsKey(key))
                {
                    disConnectData[key] = data;
                }
                else
                {
                    disConnectData.Add(key, data);
                }
                return;
            }

            OnReceiveOrder(data);

        }
        
        /// <summary>
        /// Insert responses ignore dataCompleted and are forwarded whenever there is a subscriber.
        /// </summary>
        private void KnReceiveData_OnReceiveOrderInsert(KNTOrderField data,KNTRspInfoField rspInfo)
        {
            if (OnReceiveOrderInsert == null)
                return;

            OnReceiveOrderInsert(data, rspInfo);
        }

        #endregion // 数据接收处理

        #region 释放资源
        /// <summary>
        /// Undoes all six subscriptions made in Start, using the stored delegates.
        /// </summary>
        public void Dispose()
        {
            KnReceiveData.OnReceiveOrder -= onReceiveOrder;
            KnReceiveData.OnReceiveOrderInsert -= onReceiveOrderInsert;
            KnReceiveData.OnReceiveTradeLoginStatus -= onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeConnected -= onReceiveTradeConnected;
            KnReceiveData.OnReceiveTradeDisConnected -= onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;
        }
        #endregion // 释放资源

        //事件
        public event ReceiveOrder OnReceiveOrder;                    //接收到委托回报
        public event ReceiveOrders OnReceiveOrders;
        public event ReceiveOrderInsert OnReceiveOrderInsert;        //接收到委托应答   
        public event SetDelegateGridStyle OnSetDelegateGridStyle;    //设置组件皮肤样式
        public event FinishSendCacheData OnFinishSendCacheData;      //完成发送缓存数据
        public event StartSendCacheData OnStartSendCacheData;
        public event ReceiveSystemParam OnReceiveSystemParam;

        //委托
        public delegate void ReceiveOrder(KNTOrderField data);
        public delegate void ReceiveOrders(List<KNTOrderField> datas);
        public delegate void ReceiveOrderInsert(KNTOrderField data, KNTRspInfoField rspInfo);
        public delegate void FinishSendCacheData();    
        public delegate void SetDelegateGridStyle(DorriVik.BravaTor.KnTradeDelegeteStyle delegateStyle);
        public delegate void StartSendCacheData();
        public delegate void ReceiveSystemParam(KnSystemParams systemParams);
    }
}
