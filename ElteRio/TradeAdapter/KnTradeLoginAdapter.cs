/*
 * Passes trade-login traffic between KnReceiveData's login callbacks and this adapter's own
 * subscribers, and turns UI commands into events for whoever handles the login form. Start wraps
 * two private callbacks in delegates, stores them in fields and attaches them to KnReceiveData.
 * Each callback re-raises the matching public event only when something listens. Dispose detaches
 * the same stored delegates. SendMessage maps SETTRADELOGINSTYLE and SHOWTRADELOGINFORM to the
 * style and show-form events. LoginTradeServer starts a login through TradeApi.KnTradeApi.
 */
using DorriVik.BravaTor;
using IxveZa;
using System.Linq;

namespace ElteRio.TradeAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    public class KnTradeLoginAdapter : KnIAdapter
    {
        #region //变量定义

        /// <summary>
        /// 接收交易账号登陆状态事件处理
        /// </summary>
        /// <param name="isCompleted">是否全部登陆完成（连接交易接口服务器,加载合约,资金,持仓等全部信息）</param>
        /// <param name="status">登陆进度百分比</param>
        /// <param name="message">登陆信息</param>
        public delegate void ReceiveLoginStatus(bool isCompleted, double status, string message);

        /// <summary>
        /// 接收交易账号登陆状态事件处理
        /// </summary>
        public event ReceiveLoginStatus OnReceiveLoginStatus;

        /// <summary>
        /// 设置交易登录界面样式
        /// </summary>
        public delegate void SetTradeLoginStyle(KnTradeLoginStyle style);

        /// <summary>
        /// 设置交易登录界面样式
        /// </summary>
        public event SetTradeLoginStyle OnSetTradeLoginStyle;

        /// <summary>
        /// 显示交易登录界面
        /// </summary>
        public delegate void ShowTradeLoginForm();

        /// <summary>
        /// 显示交易登录界面
        /// </summary>
        public event ShowTradeLoginForm OnShowTradeLoginForm;


        /// <summary>
        /// 接收交易登陆返回处理
        /// </summary>
        public delegate void ReceiveTradeLogin(TradeApi.KNTTradeLoginField loginField, TradeApi.KNTRspInfoField rspInfo);

        /// <summary>
        /// 接收交易登陆返回处理
        /// </summary>
        public event ReceiveTradeLogin OnReceiveTradeLogin;


        /// <summary>
        /// Hold the handlers that Start builds, so that Dispose removes the very delegates that
        /// were added; both stay null until Start runs.
        /// </summary>
        KnReceiveData.ReceiveTradeLoginStatus receiveTradeLoginStatus = null;
        KnReceiveData.ReceiveTradeLogin receiveTradeLogin = null;
        #endregion

        #region //IAdapter接口

        /// <summary>
        /// 获取适配器类型
        /// </summary>
        public KnAdapter GetAdapterType()
        {
            // Marks this adapter as the trade-login one; the account-total adapter reports
            // ADAPTERTRADETOTAL instead.
            return KnAdapter.ADAPTERTRADELOGIN;
        }

        /// <summary>
        /// 适配器接收数据
        /// </summary>
        /// <param name="message">命令字</param>
        /// <param name="sendParams">传递参数</param>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // This adapter answers no data queries: every message yields null, whatever the
            // parameters.
            return null;
        }

        /// <summary>
        /// 适配器发送数据
        /// </summary>
        /// <param name="message">命令字</param>
        /// <param name="sendParams">传递参数</param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Only the two commands below are handled; any other message falls through and is
            // ignored without logging.
            switch (message)
            {
                case KnOperMessage.SETTRADELOGINSTYLE:
                    {
                        // An empty parameter list is logged as an error and dropped, so the cast
                        // below never indexes an empty array.
                        if (sendParams.Count() == 0)
                        {
                            IxveZa.Write(IxveZaEnum.ERROR, "[KnTradeLoginAdapter] 设置交易登录界面样式错误:{0}", sendParams);
                            return;
                        }

                        // The first parameter must be a KnTradeLoginStyle, or this cast throws;
                        // any extra parameters are ignored.
                        KnTradeLoginStyle style = (KnTradeLoginStyle)sendParams[0];
                        // With no subscriber the style is dropped without error, after the cast
                        // has already run.
                        if (OnSetTradeLoginStyle == null)
                            return;

                        OnSetTradeLoginStyle(style);
                    }
                    break;
                case KnOperMessage.SHOWTRADELOGINFORM:
                    // This command needs no parameters and does nothing when nobody listens.
                    if (OnShowTradeLoginForm == null)
                        return;

                    OnShowTradeLoginForm();
                    break;
            }
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            // The delegates are kept in fields rather than attached inline, so that Dispose can
            // detach exactly these instances.
            receiveTradeLoginStatus = new KnReceiveData.ReceiveTradeLoginStatus(KnReceiveData_OnReceiveTradeLoginStatus);
            receiveTradeLogin = new KnReceiveData.ReceiveTradeLogin(KnReceiveData_OnReceiveTradeLogin);

            KnReceiveData.OnReceiveTradeLoginStatus += receiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeLogin += receiveTradeLogin;
        }

        /// <summary>
        /// 回调接收交易服务状态
        /// </summary>
        /// <param name="isCompleted">是否全部登陆完成（连接交易接口服务器,加载合约,资金,持仓等全部信息）</param>
        /// <param name="percent">登陆进度百分比</param>
        /// <param name="statusMessage">状态信息</param>
        public void KnReceiveData_OnReceiveTradeLoginStatus(bool isCompleted, double percent, string statusMessage)
        {
            // The status is re-raised unchanged, so a call of (false, 50, text) reaches
            // subscribers as (false, 50, text); without a subscriber it is dropped.
            if (OnReceiveLoginStatus == null)
            {
                return;
            }
            OnReceiveLoginStatus(isCompleted, percent, statusMessage);
        }

        /// <summary>
        /// 回调接收交易服务登陆信息
        /// </summary>
        /// <param name="loginField">登陆信息</param>
        /// <param name="rspInfo">登陆进度状态信息</param>
        void KnReceiveData_OnReceiveTradeLogin(TradeApi.KNTTradeLoginField loginField, TradeApi.KNTRspInfoField rspInfo)
        {
            // The login fields and response info are passed on as they arrive, with no check of
            // the response here.
            if (OnReceiveTradeLogin == null)
            {
                return;
            }

            OnReceiveTradeLogin(loginField, rspInfo);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Detaches the handlers stored by Start, after which these callbacks are no longer
            // wired to KnReceiveData through this adapter.
            KnReceiveData.OnReceiveTradeLoginStatus -= receiveTradeLoginStatus;
            KnReceiveData.OnReceiveTradeLogin -= receiveTradeLogin;
        }
        #endregion

        /// <summary>
        /// 登录交易服务器
        /// </summary>
        /// <param name="address">地址</param>
        /// <param name="port">端口</param>
        /// <param name="account">账号</param>
        /// <param name="password">密码</param>
        public void LoginTradeServer(string address, int port, string account, string password)
        {
            // Address and port are joined with a colon into one string, so port 7001 becomes the
            // suffix ":7001". The account and password go to the trade API as given, and this
            // method neither waits for nor reports the outcome.
            TradeApi.KnTradeApi.KNTradeLogin(address + ":" + port, account, password);
        }
    }


}
