/*
 * Relays fund-related events from KnReceiveData to a fund detail control, and applies style
 * commands coming from the control side. Start subscribes six handlers, then replays every
 * sub-account fund cached in KnDataCenter.SubFundDetailInfo and, when one is stored, the monitor
 * line for the first trade login. Most handlers forward to the matching public event only when it
 * has a subscriber. The sub-account info and trade login handlers first write the new sub-account
 * name into the cached fund record. Dispose removes the handlers that Start stored.
 */
using System;
using System.Linq;

using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace ElteRio.TradeAdapter
{
    /// <summary>
    /// 作用:负责资金详细信息控件和原始数据的适配工作,因此该类只是负责数据的接收发送,不操作API，数据缓存，自身不负责计算
    /// </summary>
    public class KnFundDetailAdapter : KnIAdapter
    {
        //回调函数
        private KnReceiveData.ReceiveSubFundDetail onReceiveSubFundDetail = null;
        private KnReceiveData.ReceiveMonitorLine onReceiveMonitorLine = null;
        private KnReceiveData.ReceiveRspSubAccountFund onReceiveRspSubAccountFund = null;
        private KnReceiveData.ReceiveExchangeRate onReceiveExchangeRate = null;
        private KnReceiveData.ReceiveSubAccountInfo onReceiveSubAccountInfo = null;
        private KnReceiveData.ReceiveTradeLogin onReceiveTradeLogin = null;

        #region 外部命令


        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERFUNDDETAIL;
        }

        /// <summary>
        /// No query message is handled here; every call returns null.
        /// </summary>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETFUNDDETAILSTYLE:    //设置资金详细信息样式
                    {
                        // Two parameters are required: the first is cast to KnFundDetailStyle and
                        // the second to KnCapitalStyle. Fewer are logged and ignored, and any
                        // extra ones are not read.
                        if (sendParams.Count() < 2)
                        {
                            IxveZa.IxveZa.Write(IxveZa.IxveZaEnum.INFO, "[KnFundDetailAdapter] 设置资金详细信息样式失败:{0}", sendParams);
                            return;
                        }
                        KnFundDetailStyle fundDetailStyle = (KnFundDetailStyle)sendParams[0];
                        if (OnSetFundDetailStyle != null)
                        {
                            OnSetFundDetailStyle(fundDetailStyle, (KnCapitalStyle)sendParams[1]);
                        }

                        // After the style is applied, every cached fund record is sent again so
                        // the control can redraw with it; this resend runs even when
                        // OnSetFundDetailStyle has no subscriber.
                        if (OnReceiveSubFundDetail != null)
                        {

                            // The lock is held while each subscriber runs, so a slow handler keeps
                            // any other code that locks SubFundDetailInfo waiting.
                            lock (KnDataCenter.SubFundDetailInfo)
                            {
                                foreach (KNTTradingAccountField info in KnDataCenter.SubFundDetailInfo.Values)
                                {
                                    OnReceiveSubFundDetail(info);
                                }
                            }
                        }
                    }
                    break;
            }
        }
        #endregion // 外部命令

        public void Start()
        {
            onReceiveSubFundDetail = new KnReceiveData.ReceiveSubFundDetail(KnReceiveData_OnReceiveSubFundDetail);
            onReceiveMonitorLine = new KnReceiveData.ReceiveMonitorLine(KnReceiveData_OnReceiveMonitorLine);
            onReceiveRspSubAccountFund = new KnReceiveData.ReceiveRspSubAccountFund(KnReceiveData_OnReceiveRspSubAccountFund);
            onReceiveExchangeRate = new KnReceiveData.ReceiveExchangeRate(KnReceiveData_OnReceiveTradeRate);
            onReceiveSubAccountInfo = new KnReceiveData.ReceiveSubAccountInfo(KnReceiveData_OnReceiveSubAccountInfo);
            onReceiveTradeLogin = new KnReceiveData.ReceiveTradeLogin(KnReceiveData_OnReceiveTradeLogin);
            KnReceiveData.OnReceiveSubFundDetail += onReceiveSubFundDetail;
            KnReceiveData.OnReceiveMonitorLine += onReceiveMonitorLine;
            KnReceiveData.OnReceiveRspSubAccountFund += onReceiveRspSubAccountFund;
            KnReceiveData.OnReceiveExchangeRate += onReceiveExchangeRate;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;
            KnReceiveData.OnReceiveTradeLogin += onReceiveTradeLogin;

            //发送所有已缓存的资金和保证金监控
            if (OnReceiveSubFundDetail != null)
            {
                lock (KnDataCenter.SubFundDetailInfo)
                {
                    foreach (KNTTradingAccountField info in KnDataCenter.SubFundDetailInfo.Values)
                    {
                        OnReceiveSubFundDetail(info);
                    }
                }
            }

            // GetMonitorLine fills monitorLine by ref and reports whether an entry exists for the
            // key from GetFirstTradeLoginInfoKey. Because of the &&, it is not called when
            // OnReceiveMonitorLine has no subscriber, and nothing is sent when it returns false.
            KNTMonitorLineField monitorLine = new KNTMonitorLineField();
            if (OnReceiveMonitorLine != null && KnDataCenter.GetMonitorLine(KnDataCenter.GetFirstTradeLoginInfoKey(),ref monitorLine))
            {
                OnReceiveMonitorLine(monitorLine);
            }
        }

        #region 数据接收处理
        /// <summary>
        /// The new name is written back and the record forwarded only when the fund is cached; an
        /// unknown sub-account's fund reaches the control when it arrives.
        /// </summary>
        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            KNTTradingAccountField subAccountInfo = new KNTTradingAccountField();
            if (KnDataCenter.GetSubAccountFund(data.subAccountID, ref subAccountInfo))
            {
                subAccountInfo.subAccountName = data.subAccountName;
                KnDataCenter.SetSubAccountFund(subAccountInfo.subAccountID, subAccountInfo);
                if (OnReceiveSubFundDetail != null)
                {
                    OnReceiveSubFundDetail(subAccountInfo);
                }
            }
        }

        /// <summary>
        /// Any non-zero ErrorID returns before the cache is read, so only a successful login can
        /// rename a cached sub-account.
        /// </summary>
        public void KnReceiveData_OnReceiveTradeLogin(KNTTradeLoginField loginField,KNTRspInfoField rspInfo)
        {
            if(rspInfo.ErrorID!=0)
                return;

            // Same pattern as the sub-account info handler: the cache is updated and the record
            // forwarded only when the entry exists.
            KNTTradingAccountField subAccountInfo = new KNTTradingAccountField();
            if (KnDataCenter.GetSubAccountFund(loginField.subAccountID, ref subAccountInfo))
            {
                subAccountInfo.subAccountName = loginField.subAccountName;
                KnDataCenter.SetSubAccountFund(subAccountInfo.subAccountID, subAccountInfo);
                if (OnReceiveSubFundDetail != null)
                {
                    OnReceiveSubFundDetail(subAccountInfo);
                }
            }
        }

        /// <summary>
        /// Subscribed to KnReceiveData.OnReceiveExchangeRate in Start; the response info is passed
        /// on unchanged along with the rate.
        /// </summary>
        public void KnReceiveData_OnReceiveTradeRate(KNTExchangeRateField data, KNTRspInfoField rspRidInfo)
        {
            if (OnReceiveTradeRate == null)
                return;
            OnReceiveTradeRate(data, rspRidInfo);
        }

        /// <summary>
        /// Response records go to OnReceiveRspSubFundDetail, an event separate from
        /// OnReceiveSubFundDetail, so a control subscribed to only one of them never sees the
        /// other's records.
        /// </summary>
        public void KnReceiveData_OnReceiveRspSubAccountFund(KNTTradingAccountField data)
        {
            if (OnReceiveRspSubFundDetail == null)
                return;
            OnReceiveRspSubFundDetail(data);
        }

        public void KnReceiveData_OnReceiveMonitorLine(KNTMonitorLineField data)
        {
            if (OnReceiveMonitorLine == null)
                return;
            OnReceiveMonitorLine(data);
        }

        /// <summary>
        /// Pushed fund changes are forwarded as they arrive; this handler does not update the
        /// cache.
        /// </summary>
        public void KnReceiveData_OnReceiveSubFundDetail(KNTTradingAccountField data)
        {
            if (OnReceiveSubFundDetail == null)
                return;
            OnReceiveSubFundDetail(data);
        }

        #endregion // 数据接收处理

        #region 释放资源
        /// <summary>
        /// Removes the delegate instances stored by Start, undoing all six subscriptions.
        /// </summary>
        public void Dispose()
        {
            KnReceiveData.OnReceiveSubFundDetail -= onReceiveSubFundDetail;
            KnReceiveData.OnReceiveMonitorLine -= onReceiveMonitorLine;
            KnReceiveData.OnReceiveRspSubAccountFund -= onReceiveRspSubAccountFund;
            KnReceiveData.OnReceiveExchangeRate -= onReceiveExchangeRate;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;
            KnReceiveData.OnReceiveTradeLogin -= onReceiveTradeLogin;
        }
        #endregion // 释放资源

        //事件
        public event ReceiveMonitorLine OnReceiveMonitorLine;               //接收到保证金监控资金改变
        /// <summary>
        /// Raised by Start's replay, by the resend after a style change, by both renaming handlers
        /// and by pushed updates, so one record can reach a subscriber several times.
        /// </summary>
        public event ReceiveSubFundDetail OnReceiveSubFundDetail;           //接收到子帐户资金改变
        public event ReceiveRspSubFundDetail OnReceiveRspSubFundDetail;
        public event ReceiveTradeRate OnReceiveTradeRate;            //接收到交易报价汇率    
        public event SetFundDetailStyle OnSetFundDetailStyle;        //设置组件皮肤样式

        //委托
        public delegate void ReceiveMonitorLine(KNTMonitorLineField data);
        public delegate void ReceiveSubFundDetail(KNTTradingAccountField data);
        public delegate void ReceiveRspSubFundDetail(KNTTradingAccountField data);
        public delegate void ReceiveTradeRate(KNTExchangeRateField data, ElteRio.TradeApi.KNTRspInfoField pRspInfo);    
        public delegate void SetFundDetailStyle(KnFundDetailStyle fundStyle, KnCapitalStyle capitalStyle);


    }
}
