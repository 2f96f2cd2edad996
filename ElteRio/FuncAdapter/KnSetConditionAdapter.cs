/*
 * Connects the conditional-order setup window with the code that opens it. SendMessage passes in a
 * style or a ten-value order description. The window hands back its outcome through
 * SetConditionSetResult and SetKnCondition, and callers read these with GETSETCONDITIONRESULT and
 * GETSETCONDITIONDATA. Both values persist in the instance until overwritten, so a read returns
 * whatever was stored last, or false and null before anything is set.
 */
using DorriVik.BravaTor;
using ElteRio.Condition;
using IxveZa;
using System.Linq;

namespace ElteRio.FuncAdapter
{
    using IxveZa = global::IxveZa.IxveZa;
    /// <summary>
    /// 设置条件单界面接口
    /// </summary>
    public class KnSetConditionAdapter : KnIAdapter
    {
        /// <summary>
        /// 设置条件单界面的常在弹出框显示的内容以及弹框的位置样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetConditionStyle(KnSetConditionStyle style);

        /// <summary>
        /// 设置条件单界面的常在弹出框显示的内容以及弹框的位置样式事件
        /// </summary>
        public event SetConditionStyle OnSetConditionStyle;

        /// <summary>
        /// 设置条件单界面数据的委托
        /// </summary>
        public delegate void SetConditionData(string user, string instrument, KNTDirection direction, KNTOffset offset, KNTHedgeFlag hedeg, KNTPriceType priceType, double price, int overPrice, int volume, double minTick);

        /// <summary>
        /// 设置条件单界面数据的事件
        /// </summary>
        public event SetConditionData OnSetConditionData;

        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERSETCONDITION;
        }

        #region 变量参数::::

        /// <summary>
        /// The outcome flag read back through GETSETCONDITIONRESULT; it starts false.
        /// </summary>
        bool ConditionSetResult = false;
        /// <summary>
        /// 条件单对象，需要用参数的形式传过去
        /// </summary>
        KnCondition condition = null;
        /// <summary>
        /// 设置条件单界面的设置结果参数
        /// </summary>
        /// <param name="result"></param>
        public void SetConditionSetResult(bool result)
        {
            ConditionSetResult = result;
        }

        /// <summary>
        /// 设置条件单对象
        /// </summary>
        /// <param name="condition"></param>
        public void SetKnCondition(KnCondition condition)
        {
            // Stores the reference as given; passing null clears the stored condition.
            this.condition = condition;
        }




        #endregion

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            // The flag is returned boxed and the condition as the stored reference; any other
            // message gives null.
            if (message == KnOperMessage.GETSETCONDITIONRESULT)
                return ConditionSetResult;
            else if (message == KnOperMessage.GETSETCONDITIONDATA)
                return condition;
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
                case KnOperMessage.SENDSETCONDITIONSTYLE:
                    // An empty list is logged at Trace level and nothing is raised.
                    if (sendParams.Count() == 0)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnSetConditionAdapter] 发送的设置条件单窗口样式类出错", sendParams);
                        break;
                    }
                    KnSetConditionStyle style = (KnSetConditionStyle)sendParams[0];
                    // A null at index 0 passes the cast, so this check is what keeps it from
                    // subscribers.
                    if (style == null)
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnSetConditionAdapter] 发送的设置条件单窗口样式类出错", sendParams);
                        break;
                    }
                    if (OnSetConditionStyle == null)
                        break;
                    OnSetConditionStyle(style);
                    break;
                case KnOperMessage.SENDSETCONDITIONDATA:
                    double minTick = 0;
                    int overPrice = 0;
                    int volume = 0;
                    double price = 0;
                    // At least ten values are required, and indices 6 to 9 must parse through
                    // ToString into minTick, overPrice, volume and price, in that order. For
                    // example, "0.2", "1", "5", "3500.4" give minTick 0.2, overPrice 1, volume 5
                    // and price 3500.4, while "5.5" at index 8 fails the int parse and the message
                    // is logged and dropped. double.TryParse uses the current culture's decimal
                    // separator.
                    if (sendParams.Count() < 10 || !double.TryParse(sendParams[6].ToString(), out minTick) || !int.TryParse(sendParams[7].ToString(), out overPrice) || !int.TryParse(sendParams[8].ToString(), out volume) || !double.TryParse(sendParams[9].ToString(), out price))
                    {
                        IxveZa.Write(IxveZaEnum.Trace, "[KnSetConditionAdapter] 发送的设置条件单窗口数据出错", sendParams);
                        break;
                    }
                    // Indices 2 to 5 must already hold KNTDirection, KNTOffset, KNTHedgeFlag and
                    // KNTPriceType values; these are casts, not parses, so a string in any of them
                    // throws InvalidCastException.
                    KNTDirection direction = (KNTDirection)sendParams[2];
                    KNTOffset offset = (KNTOffset)sendParams[3];
                    KNTHedgeFlag hedge = (KNTHedgeFlag)sendParams[4];
                    KNTPriceType priceType = (KNTPriceType)sendParams[5];
                    if (OnSetConditionData == null)
                        break;
                    OnSetConditionData(sendParams[0].ToString(), sendParams[1].ToString(), direction, offset, hedge, priceType, minTick, overPrice, volume, price);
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
