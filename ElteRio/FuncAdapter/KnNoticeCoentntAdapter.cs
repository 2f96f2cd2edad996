/*
 * Hands notice content and window styling to the notice window. SendMessage casts the first
 * parameter to a list of KNTNoticeField or to KnNoticeCoentntStyle and raises the matching event,
 * skipping it when nobody listens. The adapter holds no state: Start and Dispose do nothing, and
 * GetAssignData always returns null.
 */
using System.Collections.Generic;
using DorriVik.BravaTor;
using ElteRio.TradeApi;

namespace ElteRio.FuncAdapter
{
    /// <summary>
    /// 公告内容窗口接口
    /// </summary>
    public class KnNoticeCoentntAdapter : KnIAdapter
    {
        /// <summary>
        /// 得到接口所属的类型
        /// </summary>
        /// <returns></returns>
        public KnAdapter GetAdapterType()
        {
            // The fixed type tag for this adapter.
            return KnAdapter.ADAPTERNOTICECOENTNT;
        }

        /// <summary>
        /// 公告内容委托
        /// </summary>
        public delegate void ShowNoticeCoentnt(List<KNTNoticeField> data);

        /// <summary>
        /// 公告内容事件
        /// </summary>
        public event ShowNoticeCoentnt OnShowNoticeCoentnt;

        /// <summary>
        /// 设置公告内容窗体样式委托
        /// </summary>
        /// <param name="style"></param>
        public delegate void SetStyle(KnNoticeCoentntStyle style);

        /// <summary>
        /// 设置公告内容窗体样式
        /// </summary>
        public event SetStyle OnSetStyle;

        /// <summary>
        /// 获取相应接口的返回数据
        /// </summary>
        /// <returns></returns>
        public object GetAssignData(KnOperMessage message, params object[] sendParams)
        {
            return null;
        }

        /// <summary>
        /// 向相应的插件发送消息
        /// </summary>
        /// <param name="message"></param>
        public void SendMessage(KnOperMessage message, params object[] sendParams)
        {
            // Only SHOWNOTICECOENTNT and SETNOTICECOENTNT are handled; any other message is
            // ignored.
            if (message == KnOperMessage.SHOWNOTICECOENTNT)
            {
                if (OnShowNoticeCoentnt != null)
                {
                    // There is no count check, so callers must supply the notice list at index 0;
                    // with a subscriber attached, an empty parameter array throws
                    // IndexOutOfRangeException here.
                    OnShowNoticeCoentnt((List<KNTNoticeField>)sendParams[0]);
                }
            }
            else if (message == KnOperMessage.SETNOTICECOENTNT)
            {
                if (OnSetStyle != null)
                {
                    // Same precondition as above: the style object must be at index 0.
                    OnSetStyle((KnNoticeCoentntStyle)sendParams[0]);
                }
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
