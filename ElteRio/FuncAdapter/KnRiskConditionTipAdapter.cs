/*
 * Links the stop-loss/take-profit notice window to its callers. SendMessage passes the window a
 * style, or an open request carrying whether the user must agree. The window reports the user's
 * choice back through SetIsAgree, and callers read it with GETRISKCONDITIONTIPRESULT. The
 * agreement flag lives only in this instance, starts false and is never reset here, so a later
 * read returns the last value set.
 */
using DorriVik.BravaTor;
using IxveZa;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 止损止盈提示书的接口
    /// </summary>
    public class KnRiskConditionTipAdapter : KnIAdapter
    {
        /// <summary>
        /// 设置止损止盈提示书样式的委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetRiskConditionTipStyle(KnRiskConditionTipStyle style);

        /// <summary>
        /// 设置止损止盈提示书样式的事件
        /// </summary>
        public event SetRiskConditionTipStyle OnSetRiskConditionTipStyle;

        /// <summary>
        /// 打开止损止盈提示书的委托
        /// </summary>
        /// <param name="needAgree"></param>
        public delegate void OpenRiskConditionTip(bool needAgree);

        /// <summary>
        /// 打开止损止盈提示书的事件
        /// </summary>
        public event OpenRiskConditionTip OnOpenRiskConditionTip;

        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERRISKCONDITIONTIP;
        }

        /// <summary>
        /// IsAgree的默认值为False
        /// </summary>
        bool IsAgree = false;

        /// <summary>
        /// 设置是否同意协议的值
        /// </summary>
        /// <param name="isAgree"></param>
        public void SetIsAgree(bool isAgree)
        {
            // Overwrites the flag; with repeated calls only the latest answer is kept.
            IsAgree = isAgree;
        }

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // Returned as a boxed bool, so callers unbox it with a (bool) cast; any other message
            // gives null.
            if (message == KnOperMessage.GETRISKCONDITIONTIPRESULT)
                return IsAgree;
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
                case KnOperMessage.SENDRISKCONDITIONTIPSTYLE:
                    // An empty list is logged at Trace level and nothing is raised.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnRiskConditionTipAdapter] 设置止损止盈提示书界面样式类出错", sendParams);
                        break;
                    }
                    KnRiskConditionTipStyle style = (KnRiskConditionTipStyle)sendParams[0];
                    // A null at index 0 passes the cast without error, so this check is what stops
                    // a null style from reaching subscribers.
                    if (style == null)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnRiskConditionTipAdapter] 设置止损止盈提示书界面样式类出错", sendParams);
                        break;
                    }
                    if (OnSetRiskConditionTipStyle == null)
                        break;
                    OnSetRiskConditionTipStyle(style);
                    break;
                case KnOperMessage.OPENRISKCONDITIONTIP:
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnRiskConditionTipAdapter] 设置止损止盈提示书界面样式类出错", sendParams);
                        break;
                    }
                    // The value at index 0 must be a boxed bool; a string such as "true" fails
                    // this unboxing cast.
                    bool needAgree = (bool)sendParams[0];
                    if (OnOpenRiskConditionTip == null)
                        break;
                    OnOpenRiskConditionTip(needAgree);
                    break;

            }
        }

        /// <summary>
        /// 启动接口
        /// </summary>
        public void Start()
        {

        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {

        }
    }
}
