/*
 * Feeds the position grid from KnReceiveData and keeps KnDataCenter's index of instruments with
 * open positions in step with each position push. Style, system and product parameters from the UI
 * are forwarded as events, and a full replay of cached positions, bracketed by
 * OnStartSendCacheData and OnFinishSendCacheData, runs on Start and after a sub-account rename.
 * The dataCompleted flag drives a buffer: from a disconnect until login reports completion,
 * non-zero positions are kept in disConnectData by position key and are then replayed to
 * OnReceivePosition. Attach subscribers before Start, since its replay fires at once.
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
    /// 持仓适配器
    /// </summary>
    public class KnPositionAdapter : KnIAdapter
    {
        #region 事件和委托
        /// <summary>
        /// 接收持仓消息
        /// </summary>
        public event ReceivePosition OnReceivePosition;

        /// <summary>
        /// 设置持仓表格样式
        /// </summary>
        public event SetPositonGridStyle OnSetPositonGridStyle;

        /// <summary>
        /// 接收系统参数
        /// </summary>
        public event ReceiveSystemParam OnReceiveSystemParam;

        /// <summary>
        /// 重现合约品种参数
        /// </summary>
        public event SetProductParams OnSetProductParams;

        /// <summary>
        /// 传递数据结束
        /// </summary>
        public event FinishSendCacheData OnFinishSendCacheData;

        /// <summary>
        /// 开始传递数据
        /// </summary>
        public event StartSendCacheData OnStartSendCacheData;

        /// <summary>
        /// 接收持仓消息委托
        /// </summary>
        /// <param name="data"></param>
        public delegate void ReceivePosition(KNTPositionTotalField data);

        /// <summary>
        /// 设置持仓表格结构委托
        /// </summary>
        /// <param name="positionStyle"></param>
        public delegate void SetPositonGridStyle(KnPositionStyle positionStyle);

        /// <summary>
        /// 接收系统参数委托
        /// </summary>
        /// <param name="systemParams"></param>
        public delegate void ReceiveSystemParam(KnSystemParams systemParams);

        /// <summary>
        /// 重现合约品种参数
        /// </summary>
        /// <param name="productParams"></param>
        public delegate void SetProductParams(KnProductParams productParams);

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
        /// 当前数据是否完成
        /// </summary>
        private bool dataCompleted = true;

        /// <summary>
        /// 断线期间数据
        /// </summary>
        private Dictionary<string, KNTPositionTotalField> disConnectData = new Dictionary<string, KNTPositionTotalField>();

        /// <summary>
        /// 账户初始化回调
        /// </summary>
        private KnReceiveData.ReceivePositionTotal onReceivePositionTotal = null;

        /// <summary>
        /// 交易账户初始化状态回调
        /// </summary>
        private KnReceiveData.ReceiveTradeLoginStatus onReceiveTradeLoginStatus = null;

        /// <summary>
        /// 交易服务器连接成功回调
        /// </summary>
        private KnReceiveData.ReceiveTradeConnected onReceiveTradeConnected = null;

        /// <summary>
        /// 交易服务器连接断开回调
        /// </summary>
        private KnReceiveData.ReceiveTradeDisConnected onReceiveTradeDisConnected = null;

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
            // Fixed tag for the position adapter.
            return KnAdapter.ADAPTERPOSITION;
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
            // skin's position grid style; every other message returns null.
            if (message == KnOperMessage.GETDEFAULTSKINSTYLE)
            {
                return KnDataCenter.KnDefaultSkin.positionStyle.positionGridStyle.Copy();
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
            // Each case needs at least one item and casts sendParams[0] to the type its event
            // takes; an empty list is logged at Trace and the message is dropped.
            switch (message)
            {
                case KnOperMessage.SETPOSITIONSTYLE://设置持仓样式
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnPositionAdapter] 设置持仓样式失败  :{0}", sendParams);
                        break;
                    }

                    if (OnSetPositonGridStyle != null)
                    {
                        OnSetPositonGridStyle((KnPositionStyle)sendParams[0]);
                    }
                    break;
                case KnOperMessage.SETSYSTEMPARAMS://系统参数
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnPositionAdapter] 更新持仓交易参数失败:{0}", sendParams);
                        break;
                    }

                    if (OnReceiveSystemParam != null)
                    {
                        OnReceiveSystemParam((KnSystemParams)sendParams[0]);
                    }
                    break;
                case KnOperMessage.SETPRODUCTPARAMS://设置合约品种参数
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace,"[KnPositionAdapter] 设置合约品种参数失败:{0}", sendParams);
                        break;
                    }

                    KnProductParams productParams = (KnProductParams)sendParams[0];
                    if (OnSetProductParams != null)
                    {
                        OnSetProductParams(productParams);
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
            // 回调申请
            onReceivePositionTotal = KnReceiveData_OnReceivePositionTotal;
            onReceiveTradeLoginStatus = KnReceiveData_OnReceiveTradeLoginStatus;
            onReceiveTradeConnected = KnReceiveData_OnReceiveTradeConnected;
            onReceiveTradeDisConnected = KnReceiveData_OnReceiveTradeDisConnected;
            onReceiveSubAccountInfo = KnReceiveData_OnReceiveSubAccountInfo;

            // The handlers are attached before the replay below, and the delegates stored in the
            // fields are the ones Dispose removes.
            KnReceiveData.OnReceivePositionTotal += onReceivePositionTotal;
            KnReceiveData.OnReceiveTradeLoginStatus += onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeConnected += onReceiveTradeConnected;
            KnReceiveData.OnReceiveTradeDisConnected += onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveSubAccountInfo += onReceiveSubAccountInfo;

            // 通知数据开始
            if (OnStartSendCacheData != null) OnStartSendCacheData();

            // 执行持仓更新动作
            if (OnReceivePosition != null)
            {
                // The replay goes through the live handler, so it also refreshes the data-center
                // index and, while dataCompleted is false, the disconnect buffer. It is skipped
                // when nobody listens to OnReceivePosition, but the start and finish events still
                // fire.
                lock (KnDataCenter.PositionField)
                {
                    foreach (KNTPositionTotalField info in KnDataCenter.PositionField.Values)
                    {
                        KnReceiveData_OnReceivePositionTotal(info);
                    }
                }
            }

            // 通知数据结束
            if (OnFinishSendCacheData != null) OnFinishSendCacheData();
        }

        /// <summary>
        /// 子账户信息变化
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceiveSubAccountInfo(KNTSubAccountInfoChangedField data)
        {
            // 更新子账户信息
            KnDataCenter.SetPositionSubAccountName(data.subAccountID, data.subAccountName);

            // 通知数据开始
            if (OnStartSendCacheData != null) OnStartSendCacheData();

            // 执行持仓更新动作
            if (OnReceivePosition != null)
            {
                // Runs after SetPositionSubAccountName has been given the new name, so the grid is
                // sent the full set of cached positions again, bracketed like the Start replay.
                lock (KnDataCenter.PositionField)
                {
                    foreach (KNTPositionTotalField info in KnDataCenter.PositionField.Values)
                    {
                        KnReceiveData_OnReceivePositionTotal(info);
                    }
                }
            }

            // 通知数据结束
            if (OnFinishSendCacheData != null) OnFinishSendCacheData();
        }

        /// <summary>
        /// 接收交易服务器连接委托
        /// </summary>
        private void KnReceiveData_OnReceiveTradeConnected()
        {
            // 设置数据为完成
            dataCompleted = true;
        }

        /// <summary>
        ///  交易服务器连接断开回调
        /// </summary>
        private void KnReceiveData_OnReceiveTradeDisConnected()
        {
            // 设置数据为未完成
            dataCompleted = false;

            // 断线重连时，清除所有断线数据
            disConnectData.Clear();
        }

        /// <summary>
        /// 接收交易账户登录状态委托
        /// </summary>
        /// <param name="isCompleted">账户资金初始化结果</param>
        /// <param name="percent">账户资金初始化进度</param>
        /// <param name="statusMessage">账户资金初始化信息</param>
        private void KnReceiveData_OnReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            // On completion, the positions buffered since the disconnect are sent again between
            // the start and finish events; the buffer is cleared only by the next disconnect, not
            // here. dataCompleted is set last, so a status that is not yet complete turns
            // buffering back on even after the connected event set the flag to true.
            if (isCompleted)
            {
                // 断线重连情况下，只有账户登录完毕后，立即执行缓存消息的回调
                if (OnStartSendCacheData != null) OnStartSendCacheData();
                if (OnReceivePosition != null)
                {
                    // Buffered entries go straight to OnReceivePosition without re-running the
                    // handler, so the data-center index is not touched again.
                    foreach (KNTPositionTotalField info in disConnectData.Values)
                    {
                        OnReceivePosition(info);
                    }
                }
                if (OnFinishSendCacheData != null) OnFinishSendCacheData();
            }

            // 设置数据完成状态
            dataCompleted = isCompleted;
        }

        /// <summary>
        /// 接收持仓数据委托
        /// </summary>
        /// <param name="data"></param>
        public void KnReceiveData_OnReceivePositionTotal(KNTPositionTotalField data)
        {
            // 合约有持仓的时候，将合约动作加入到已有持仓集合
            string key = KnDataCenter.GetPositionFieldKey(data);
            // A position whose today and yesterday volumes sum to zero counts as closed:
            // tdPosition 0 and ydPosition 0 drop it from the buffer and the index, while
            // tdPosition 2 and ydPosition 1 (sum 3) keep it. Either way the push still reaches
            // OnReceivePosition below.
            if ((data.tdPosition + data.ydPosition) == 0)
            {
                // 判断是否是断线期间数据
                if (!dataCompleted && disConnectData.ContainsKey(key))
                {
                    // The buffer is touched only while dataCompleted is false; a closed position
                    // removes any earlier buffered state for its key.
                    disConnectData.Remove(key);
                }

                // 如果不存在当前合约的持仓，移除合约索引
                KnDataCenter.RemovePositionInstrument(key, data.instrumentID);
            }
            else
            {
                // 判断是否是断线期间数据
                if (!dataCompleted && disConnectData.ContainsKey(key))
                {
                    // The latest non-zero state for each key replaces the older one, so the replay
                    // after login sends one entry per position.
                    disConnectData[key] = data;
                }
                else if (!dataCompleted && !disConnectData.ContainsKey(key))
                {
                    disConnectData.Add(key, data);
                }

                // The index is updated whether or not the push was also buffered.
                KnDataCenter.AddPositionInstrument(key, data.instrumentID);
            }

            // A push is forwarded live even when it was also buffered, so after login the
            // subscriber receives it a second time from the replay.
            if (OnReceivePosition == null)
            {
                return;
            }

            OnReceivePosition(data);
        }

        /// <summary>
        /// 释放所有需要释放的资源
        /// </summary>
        public void Dispose()
        {
            // 删除回调
            KnReceiveData.OnReceivePositionTotal -= onReceivePositionTotal;
            // Removes the five delegates Start attached; disConnectData and dataCompleted keep
            // their current values.
            KnReceiveData.OnReceiveTradeLoginStatus -= onReceiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeConnected -= onReceiveTradeConnected;
            KnReceiveData.OnReceiveTradeDisConnected -= onReceiveTradeDisConnected;
            KnReceiveData.OnReceiveSubAccountInfo -= onReceiveSubAccountInfo;
        }

        #endregion 公共方法
    }
}
