/*
 * Bridges the main window and the rest of the program: commands arriving through SendMessage
 * become the matching public events, and after Start, error replies and market connect and
 * disconnect notices from the static KnReceiveData feed are forwarded as events too. Every
 * forwarding step first checks for a subscriber, so a message with no listener is dropped without
 * error. Start keeps the delegates it registers in fields so that Dispose can remove exactly those
 * instances, which makes Start the call that must precede Dispose. GetAssignData has no data to
 * offer and answers null.
 */
using DorriVik.BravaTor;
using ElteRio.TradeApi;
using IxveZa;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 主界面接口，从中创建分屏窗体等
    /// </summary>
    public class KnMainAdapter : KnIAdapter
    {
        /// <summary>
        /// 响应交易按钮点击事件的委托
        /// </summary>
        public delegate void ReceiveTradeClick();

        /// <summary>
        /// 响应交易按钮点击事件
        /// </summary>
        public event ReceiveTradeClick OnReceiveTradeClick;

        /// <summary>
        /// 响应布局按钮点击事件
        /// </summary>
        public delegate void ReceiveLayoutClick();

        /// <summary>
        /// 响应布局按钮点击事件
        /// </summary>
        public event ReceiveLayoutClick OnReceiveLayoutClick;

        /// <summary>
        /// 收到行情连接状态改变信息委托
        /// </summary>
        /// <param name="connectStatus"></param>
        public delegate void ReceiveMarketConnectedStatus(bool connectStatus);

        /// <summary>
        /// 收到行情连接状态改变信息
        /// </summary>
        public event ReceiveMarketConnectedStatus OnReceiveMarketConnectedStatus;

        /// <summary>
        /// 收到个人设置状态发生改变，保存到本地
        /// </summary>
        /// <param name="config"></param>
        public delegate void ReceiveIndividualConfigChange(KnIndividualConfig config);

        /// <summary>
        /// 收到个人设置状态发生改变，保存到本地
        /// </summary>
        public event ReceiveIndividualConfigChange OnReceiveIndividualConfigChange;

        /// <summary>
        /// 用户请求改变主界面样式
        /// </summary>
        /// <param name="skinFlag"></param>
        public delegate void FormStyleShift(int skinFlag);

        /// <summary>
        /// 用户请求改变主界面样式
        /// </summary>
        public event FormStyleShift OnFormStyleShift;

        /// <summary>
        /// 接受错误信息，需要在主界面中弹出
        /// </summary>
        /// <param name="rspData"></param>
        public delegate void ReveiceRspInfoField(KNTRspInfoField rspData);

        /// <summary>
        /// 接受错误信息，需要在主界面中弹出
        /// </summary>
        public event ReveiceRspInfoField OnReveiceRspInfoField;

        /// <summary>
        /// 收到改变控件属性信息的请求
        /// </summary>
        /// <param name="fromPlugin"></param>
        /// <param name="changeValue"></param>
        public delegate void ChangeControlProprety(string fromPlugin, int changeValue);

        /// <summary>
        /// 收到改变控件属性信息的请求
        /// </summary>
        public event ChangeControlProprety OnChangeControlProprety;

        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter; it is the same for every instance.
            return KnAdapter.ADAPTERMAINFORM;
        }

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // The main form exposes no queryable data, so every message, whatever its parameters,
            // yields null.
            return null;
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Messages not listed below fall through the switch and are ignored without logging.
            switch (message)
            {
                case KnOperMessage.TRADECLICK:
                    // Each case returns quietly when nobody has subscribed, so a message sent
                    // before the main form attaches its handlers is simply lost.
                    if (OnReceiveTradeClick == null)
                        break;
                    OnReceiveTradeClick();
                    break;
                case KnOperMessage.LAYOUTCLICK:
                    if (OnReceiveLayoutClick == null)
                        break;
                    OnReceiveLayoutClick();
                    break;
                case KnOperMessage.INDIVIDUALCONFIGCHANGE:
                    if (OnReceiveIndividualConfigChange == null)
                        break;
                    // The first parameter is cast straight to KnIndividualConfig with no count or
                    // type check, so callers must pass the config object at index 0.
                    OnReceiveIndividualConfigChange((KnIndividualConfig)sendParams[0]);
                    break;
                case KnOperMessage.SHIFTFORMSTYLE:
                    int skinFlag = 0;
                    // The flag goes through ToString before parsing, so both the int 2 and the
                    // string "2" give skinFlag 2. An empty parameter list or text such as "dark"
                    // is logged at Trace level and no event is raised.
                    if (sendParams.Count() == 0 || !int.TryParse(sendParams[0].ToString(), out skinFlag))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnMainAdapter] 切换皮肤样式时出错，参数错误 :{0}", sendParams);
                        break;
                    }
                    if (OnFormStyleShift == null)
                        break;
                    OnFormStyleShift(skinFlag);
                    break;
                case KnOperMessage.CHANGECONTROLPROPRETY:
                    int changeValue = 0;
                    // Two parameters are required: index 0 names the requesting plug-in and index
                    // 1 must parse as an int. For example, ("Tools", "3") raises the event with
                    // "Tools" and 3, while a single parameter is logged and dropped.
                    if (sendParams.Count() < 2 || !int.TryParse(sendParams[1].ToString(), out changeValue))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnMainAdapter] 改变主界面窗体布局时出错，参数错误 :{0}", sendParams);
                        break;
                    }
                    if (OnChangeControlProprety == null)
                        break;
                    OnChangeControlProprety(sendParams[0].ToString(), changeValue);
                    break;
            }
        }

        /// <summary>
        /// 接收数据相关的变量
        /// </summary>
        KnReceiveData.ReceiveRspInfoField recriveRspInfoField = null;
        /// <summary>
        /// These hold the exact delegate instances added in Start, so Dispose can remove the same
        /// ones from the static KnReceiveData events.
        /// </summary>
        KnReceiveData.ReceiveMarketConnected onReceiveMarketConnected = null;
        KnReceiveData.ReceiveMarketDisconnected onReceiveMarketDisconnected = null;

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {
            // Wrapping the handlers in stored delegates is what lets Dispose unsubscribe; until
            // Start runs, the adapter receives nothing from the data feed.
            recriveRspInfoField = new KnReceiveData.ReceiveRspInfoField(KnReceiveData_OnReceiveRspInfoField);
            onReceiveMarketConnected = new KnReceiveData.ReceiveMarketConnected(KnReceiveData_OnReceiveMarketConnected);
            onReceiveMarketDisconnected = new KnReceiveData.ReceiveMarketDisconnected(KnReceiveData_OnReceiveMarketDisconnected);
            KnReceiveData.OnReceiveRspInfoField += recriveRspInfoField;
            KnReceiveData.OnReceiveMarketConnected += onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected += onReceiveMarketDisconnected;

        }
        /// <summary>
        /// Forwards error replies from the data feed unchanged to the main form so it can pop them
        /// up.
        /// </summary>
        private void KnReceiveData_OnReceiveRspInfoField(KNTRspInfoField rspData)
        {
            if (OnReveiceRspInfoField == null)
                return;
            OnReveiceRspInfoField(rspData);
        }

        /// <summary>
        /// Connect and disconnect notices share one outgoing event: this handler passes true and
        /// the disconnect handler passes false.
        /// </summary>
        private void KnReceiveData_OnReceiveMarketConnected()
        {
            if (OnReceiveMarketConnectedStatus == null)
                return;
            OnReceiveMarketConnectedStatus(true);
        }

        private void KnReceiveData_OnReceiveMarketDisconnected()
        {
            if (OnReceiveMarketConnectedStatus == null)
                return;
            OnReceiveMarketConnectedStatus(false);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Removes the delegates added by Start; because KnReceiveData's events are static,
            // leaving them attached would keep this adapter reachable and still raising events.
            KnReceiveData.OnReceiveRspInfoField -= recriveRspInfoField;
            KnReceiveData.OnReceiveMarketConnected -= onReceiveMarketConnected;
            KnReceiveData.OnReceiveMarketDisconnected -= onReceiveMarketDisconnected;
        }


    }
}
