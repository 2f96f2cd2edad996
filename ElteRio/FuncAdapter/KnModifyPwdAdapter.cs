/*
 * Connects the change-password window to the rest of the program: SendMessage asks the window to
 * open or restyle itself. Start pushes the first trade login key from KnDataCenter to the window
 * as its account ID, then relays password-change replies from the KnReceiveData feed through
 * EventReciveModifyPwd. Handlers for EventReciveAccountID must be attached before Start, because
 * with none attached Start returns before subscribing to the reply feed. Dispose detaches the
 * stored reply delegate.
 */
using DorriVik.BravaTor;
using ElteRio.TradeApi;
using IxveZa;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 修改密码窗口接口
    /// </summary>
    public class KnModifyPwdAdapter : KnIAdapter
    {
        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERMODIFYPWS;
        }

        /// <summary>
        /// 显示修改密码窗口委托
        /// </summary>
        public delegate void ShowModifyPwd();

        /// <summary>
        /// 显示修改密码窗口事件
        /// </summary>
        public event ShowModifyPwd EventShowModifyPwd;

        /// <summary>
        /// 发送账户代码委托
        /// </summary>
        /// <param name="accountID"></param>
        public delegate void ReciveAccountID(string accountID);

        /// <summary>
        /// 发送账户代码至修改窗口事件
        /// </summary>
        public event ReciveAccountID EventReciveAccountID;

        /// <summary>
        /// 接受修改密码返回信息委托
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        public delegate void ReciveModifyPwd(KNTUserPasswordUpdateField data, KNTRspInfoField rspInfo);

        /// <summary>
        /// 接受修改密码返回信息事件
        /// </summary>
        public event ReciveModifyPwd EventReciveModifyPwd;

        /// <summary>
        /// 设置修改密码窗体样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetStyle(KnModifyPwdStyle style);

        /// <summary>
        /// 设置修改密码窗体样式
        /// </summary>
        public event SetStyle OnSetStyle;

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Nothing is exposed for querying, so null is returned for every message.
            return null;
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            switch (message)
            {
                case KnOperMessage.MODIFYPWD:
                    // With no subscriber the open request is dropped silently.
                    if (EventShowModifyPwd == null)
                        break;
                    EventShowModifyPwd();
                    break;
                case KnOperMessage.SETMODIFYPWDSTYLE:
                    // A parameter that is not a KnModifyPwdStyle is reported at Trace level.
                    if (!(sendParams[0] is KnModifyPwdStyle))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "设置修改密码窗口样式参数错误！");
                    }
                    if (OnSetStyle != null)
                    {
                        OnSetStyle((KnModifyPwdStyle)sendParams[0]);
                    }
                    break;
            }
        }

        #region 启动::::

        /// <summary>
        /// 存储账户ID
        /// </summary>
        string accountID = string.Empty;

        /// <summary>
        /// 接受修改密码返回数据的委托，当接收到数据后，将数据传入
        ///这个类进行处理
        /// </summary>
        KnReceiveData.ReceiveModifyPassword onReceiveModifyPassword = null;

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {
            // The account sent to the window is whichever key KnDataCenter reports as the first
            // trade login; it is also kept in the field.
            accountID = KnDataCenter.GetFirstTradeLoginInfoKey();
            // Returning here also skips the subscription below, so the window must register for
            // the account ID before Start in order to receive password-change replies.
            if (EventReciveAccountID == null)
                return;
            EventReciveAccountID(accountID);
            // Keeping the delegate in a field lets Dispose remove the same instance from the
            // static event.
            onReceiveModifyPassword = new KnReceiveData.ReceiveModifyPassword(KnReceiveData_OnReceiveModifyPassword);
            KnReceiveData.OnReceiveModifyPassword += onReceiveModifyPassword;
        }

        /// <summary>
        /// 监听接受到的数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rspInfo"></param>
        private void KnReceiveData_OnReceiveModifyPassword(KNTUserPasswordUpdateField data, KNTRspInfoField rspInfo)
        {
            // Replies that arrive with no subscriber are discarded; otherwise data and rspInfo are
            // passed on unchanged.
            if (EventReciveModifyPwd == null)
                return;
            EventReciveModifyPwd(data, rspInfo);
        }

        #endregion

        #region 释放::::

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            KnReceiveData.OnReceiveModifyPassword -= onReceiveModifyPassword;
        }

        #endregion
    }
}
