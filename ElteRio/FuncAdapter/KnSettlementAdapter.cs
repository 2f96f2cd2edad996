/*
 * Connects the settlement window to the trade data feed and to a waiting caller. SendMessage opens
 * or restyles the window. Start subscribes to settlement-info and settlement-confirmation replies
 * on KnReceiveData and relays each to the window's events, and Dispose removes both subscriptions.
 * GetAssignData with GETAUTORESULT gives out a shared AutoResetEvent that a caller can clear with
 * SetAutoReset and then wait on until SetAutoSet signals it.
 */
using System.Threading;
using DorriVik.BravaTor;
using ElteRio.TradeApi;
using System.Windows.Forms;

namespace ElteRio.FuncAdapter
{
    /// <summary>
    /// 结算信息窗口接口
    /// </summary>
    public class KnSettlementAdapter : KnIAdapter
    {
        /// <summary>
        /// Non-signaled at creation; each Set releases one waiting thread and then resets itself.
        /// </summary>
        AutoResetEvent autoReset = new AutoResetEvent(false);
        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERSETTLEMENT;
        }

        /// <summary>
        /// 显示结算信息窗口委托
        /// </summary>
        public delegate void ShowSettlement();

        /// <summary>
        /// 显示结算信息窗口事件
        /// </summary>
        public event ShowSettlement EventShowSettlement;

        /// <summary>
        /// 接受结算信息返回数据委托
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        public delegate void ReciveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo);

        /// <summary>
        /// 接受结算信息返回数据事件
        /// </summary>
        public event ReciveSettlementInfo EventReciveSettlementInfo;

        /// <summary>
        /// 接受确认结算信息返回数据委托
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        public delegate void ReciveConfirmSettlementInfo(KNTQryConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo);

        /// <summary>
        /// 接受确认结算信息返回数据事件
        /// </summary>
        public event ReciveConfirmSettlementInfo EventReciveConfirmSettlementInfo;

        /// <summary>
        /// 设置结算信息窗体样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetStyle(KnSettlementStyle style, Form owenForm);

        /// <summary>
        /// 设置结算信息窗体样式
        /// </summary>
        public event SetStyle OnSetStyle;


        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            if (KnOperMessage.GETAUTORESULT == message)
            {
                // The event instance itself is returned, so every caller waits on the same object.
                return autoReset;
            }
            return null;
        }

        /// <summary>
        /// 设置自动事件为无信号
        /// </summary>
        public void SetAutoReset()
        {
            // Discards a signal no waiter has consumed, so the next wait blocks.
            autoReset.Reset();
        }


        /// <summary>
        /// 设置自动事件为有信号，释放一个等待线程
        /// </summary>
        public void SetAutoSet()
        {
            // If no thread is waiting, the signal stays set until a wait consumes it or
            // SetAutoReset clears it.
            autoReset.Set();
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.SETTLEMENT:
                    // With no subscriber, the request to show the window is dropped silently.
                    if (EventShowSettlement == null)
                        break;
                    EventShowSettlement();
                    break;
                case KnOperMessage.SETSETTLEMENTSTYLE:
                    if (OnSetStyle != null)
                    {
                        // Expects the style at index 0 and the owner Form at index 1, with no
                        // count or type check.
                        OnSetStyle((KnSettlementStyle)sendParams[0], (Form)sendParams[1]);
                    }
                    break;
            }
        }

        /// <summary>
        /// 接受结算信息返回数据的委托，当接收到数据后，将数据传入
        /// 这个类进行处理
        /// </summary>
        KnReceiveData.ReceiveSettlementInfo onReceiveSettlementInfo = null;

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {
            //监听结算信息数据
            onReceiveSettlementInfo = new KnReceiveData.ReceiveSettlementInfo(KnReceiveData_OnReceiveSettlementInfo);
            // The settlement delegate is kept in a field so Dispose can remove the same instance.
            KnReceiveData.OnReceiveSettlementInfo += onReceiveSettlementInfo;
            // This handler is subscribed as a method group. Dispose removes it the same way, which
            // works because two delegates for the same method and target compare equal.
            KnReceiveData.OnReceiveQryConfirmSettlementInfo += KnReceiveData_OnReceiveQryConfirmSettlementInfo;
        }

        /// <summary>
        /// 监听接受到的数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        private void KnReceiveData_OnReceiveQryConfirmSettlementInfo(KNTQryConfirmSettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            // Replies with no subscriber are dropped; otherwise data and rspInfo pass through
            // unchanged.
            if (EventReciveConfirmSettlementInfo == null)
                return;
            EventReciveConfirmSettlementInfo(data, rspInfo);
        }

        /// <summary>
        /// 监听接受到的数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        private void KnReceiveData_OnReceiveSettlementInfo(KNTQrySettlementInfoRespField data, KNTRspInfoField rspInfo)
        {
            // Same relay as for confirmations, but for the settlement-info reply and its own
            // event.
            if (EventReciveSettlementInfo == null)
                return;
            EventReciveSettlementInfo(data, rspInfo);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Removing both handlers stops the static events from calling into this instance after
            // the window is released.
            KnReceiveData.OnReceiveSettlementInfo -= onReceiveSettlementInfo;
            KnReceiveData.OnReceiveQryConfirmSettlementInfo -= KnReceiveData_OnReceiveQryConfirmSettlementInfo;
        }
    }
}
