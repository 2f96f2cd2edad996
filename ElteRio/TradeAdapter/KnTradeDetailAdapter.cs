/*
 * Feeds the trade-record grid: single trades from KnReceiveData are forwarded as they arrive,
 * while Start and each sub-account rename send every cached trade from
 * KnDataCenter.TradeDetailField as one list between OnStartSendCacheData and
 * OnFinishSendCacheData. The list is filled under a lock on that cache and handed over after the
 * lock is released. The record-grid style from the UI is forwarded as an event, and GetAssignData
 * supplies the default style from the default skin.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IxveZa;

using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace ElteRio.TradeAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 成交记录适配器
    /// </summary>
    public class KnTradeDetailAdapter : KnIAdapter
    {
        #region 事件和委托
        /// <summary>
        /// 接收成交记录
        /// </summary>
        public event ReceiveTradeDetail OnReceiveTradeDetail;

        /// <summary>
        /// 接收成交记录列表
        /// </summary>
        public event ReceiveTradeDetails OnReceiveTradeDetails;

        /// <summary>
        /// 设置成交记录表格样式
        /// </summary>
        public event SetRecordGridStyle OnSetRecordGridStyle;

        /// <summary>
        /// 传递数据结束
        /// </summary>
        public event FinishSendCacheData OnFinishSendCacheData;

        /// <summary>
        /// 开始传递数据
        /// </summary>
        public event StartSendCacheData OnStartSendCacheData;

        /// <summary>
        /// 接收成交记录
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceiveTradeDetail(KNTTradeField data);

        /// <summary>
        /// 接收成交记录列表
        /// </summary>
        /// <param name="datas"></param>
        public delegate void ReceiveTradeDetails(List<KNTTradeField> datas);

        /// <summary>
        /// 设置成交记录表格结构委托
        /// </summary>
        /// <param name="recordStyle"></param>
        public delegate void SetRecordGridStyle(KnRecordStyle recordStyle);

        /// <summary>
        /// 开始传递数据通知
        /// </summary>
        public delegate void StartSendCacheData();

        /// <summary>
        /// 结束传递数据通知
        /// </summary>
        public delegate void FinishSendCacheData();
        #endregion 事件和委托

        #region 变量定义

        /// <summary>
        /// 成交记录回调
        /// </summary>
        private KnReceiveData.ReceiveTradeDetail onReceiveTradeDetail = null;

        /// <summary>
        /// 子账户信息变化回调
        /// </summary>
        private KnReceiveData.ReceiveSubAccountInfo onReceiveSubAccountInfo = null;

        #endregion 变量定义

        #region 公共方法

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // Fixed tag for the trade-detail adapter.
            return KnAdapter.ADAPTERTRADEDETAIL;
        }

        /// <summary>
        /// 获取适配器数据
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendParams"></param>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Only GETDEFAULTSKINSTYLE is answered, with what Copy() returns for the default
            // skin's record grid style; every other message returns null.
            if (message == KnOperMessage.GETDEFAULTSKINSTYLE)
            {
                return KnDataCenter.KnDefaultSkin.recordStyle.recordGridStyle.Copy();
            }

            return null;
        }

        /// <summary>
        /// 接收UI传入的消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendParams"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETRECORDSTYLE://设置成交记录样式
                    // A single KnRecordStyle is expected at [0]; an empty list is logged at Trace
                    // and ignored.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnTradeDetailAdapter] 设置成交记录样式失败  :{0}", sendParams);
                        break;
                    }

                    KnRecordStyle recordStyle = (KnRecordStyle)sendParams[0];
                    if (OnSetRecordGridStyle != null)
                    {
                        OnSetRecordGridStyle(recordStyle);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 适配器开始动作
        /// </summary>
        public void Start()
        {
            onReceiveTradeDetail = KnReceiveData_OnReceiveTradeDetail;
            onReceiveSubAccountInfo = KnReceiveData_OnReceiveSubAccountInfo;

            // The handlers are attached before the snapshot is taken, and the delegates stored in
            // the fields are the ones Dispose removes.
            KnReceiveData.OnReceiveTradeDetail += onReceiveTradeDetail;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;

            // 通知数据开始
            if (OnStartSendCacheData != null) OnStartSendCacheData();

            // 执行成交记录更新动作
            if (OnReceiveTradeDetails != null)
            {
                // The snapshot is built only when someone listens to OnReceiveTradeDetails, though
                // the start and finish events fire either way; with an empty cache the subscriber
                // gets an empty list, not null.
                List<KNTTradeField> datas = new List<KNTTradeField>();
                lock (KnDataCenter.TradeDetailField)
                {
                    foreach (KNTTradeField info in KnDataCenter.TradeDetailField.Values)
                    {
                        datas.Add(info);
                    }
                }
                // Raised after the lock is released, so the subscriber does not run while
                // TradeDetailField is locked.
                OnReceiveTradeDetails(datas);
            }

            // 通知数据结束
            if (OnFinishSendCacheData != null) OnFinishSendCacheData();
        }

        /// <summary>
        /// 接收子账户信息变化委托
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            // 更新子账户信息
            KnDataCenter.SetTradeDetailSubAccountName(data.subAccountID, data.subAccountName);

            // 通知数据开始
            if (OnStartSendCacheData != null) OnStartSendCacheData();

            // 执行成交记录更新动作
            if (OnReceiveTradeDetails != null)
            {
                // Rebuilt in full after SetTradeDetailSubAccountName, so the grid gets the whole
                // cache again and not just the renamed entries.
                List<KNTTradeField> datas = new List<KNTTradeField>();
                lock (KnDataCenter.TradeDetailField)
                {
                    foreach (KNTTradeField info in KnDataCenter.TradeDetailField.Values)
                    {
                        datas.Add(info);
                    }
                }
                OnReceiveTradeDetails(datas);
            }

            // 通知数据结束
            if (OnFinishSendCacheData != null) OnFinishSendCacheData();
        }

        /// <summary>
        /// 接收成交记录委托
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveTradeDetail(KNTTradeField data)
        {
            // Live trades are passed on unfiltered, with no instrument or visibility check, unlike
            // the order-insert adapter.
            if (OnReceiveTradeDetail == null)
            {
                return;
            }

            OnReceiveTradeDetail(data);
        }

        /// <summary>
        /// 释放所有需要释放的资源
        /// </summary>
        public void Dispose()
        {
            // Removes only the two delegates Start attached.
            KnReceiveData.OnReceiveTradeDetail -= onReceiveTradeDetail;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;
        }

        #endregion 公共方法
    }
}
