/*
 * Relays trade account totals from KnReceiveData to this adapter's own subscribers. Start wraps
 * KnReceiveData_OnReceiveTradeTotal in a delegate, keeps it in a field and attaches it. Each
 * callback re-raises OnReceiveTradeTotal with the same data, or does nothing when no listener is
 * attached. Dispose detaches the stored delegate. The adapter answers no queries, and SendMessage
 * ignores every command.
 */
using DorriVik.BravaTor;
using IxveZa;

namespace ElteRio.TradeAdapter
{
    public class KnTradeTotalAdapter : KnIAdapter
    {
        #region //变量定义

        /// <summary>
        /// 接收交易账户信息事件处理
        /// </summary>
        public delegate void ReceiveTradeTotal(TradeApi.KNTTradeTotalField data);

        /// <summary>
        /// 接收交易账户信息事件
        /// </summary>
        public event ReceiveTradeTotal OnReceiveTradeTotal;

        /// <summary>
        /// Set by Start so that Dispose removes the same delegate; it stays null until Start runs.
        /// </summary>
        KnReceiveData.ReceiveTradeTotal onReceiveTradeTotal = null;
        #endregion

        #region //IAdapter接口

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        public KnAdapter GetAdapterType()
        {
            return KnAdapter.ADAPTERTRADETOTAL;
        }

        /// <summary>
        /// 适配器接收数据
        /// </summary>
        /// <param name="message">命令字</param>
        /// <param name="sendParams">传递参数</param>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Every query yields null, whatever message or parameters are passed.
            return null;
        }

        /// <summary>
        /// 适配器发送数据
        /// </summary>
        /// <param name="message">命令字</param>
        /// <param name="sendParams">传递参数</param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            onReceiveTradeTotal = new KnReceiveData.ReceiveTradeTotal(KnReceiveData_OnReceiveTradeTotal);
            KnReceiveData.OnReceiveTradeTotal += onReceiveTradeTotal;
        }

        /// <summary>
        /// 回调交易账户信息
        /// </summary>
        /// <param name="data">交易账户信息</param>
        public void KnReceiveData_OnReceiveTradeTotal(TradeApi.KNTTradeTotalField data)
        {
            // The data object is passed on unchanged; with no subscriber it is dropped.
            if (OnReceiveTradeTotal == null)
            {
                return;
            }

            OnReceiveTradeTotal(data);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Undoes the attachment made in Start.
            KnReceiveData.OnReceiveTradeTotal -= onReceiveTradeTotal;
        }
        #endregion
    }

}
